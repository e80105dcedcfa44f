/*
 * Imports a diagnostic data file that a client has uploaded and stores it in the database's file
 * folders. Older black-box and trend files are rebuilt in the newer file format, and newer files
 * are copied unchanged. DoExecute calls ConvertFile, which unpacks a zip if there is one, detects
 * the file type from its content and sends it to ConvertBBFile, ConvertTrendFile or
 * AppendDataBBTrendFile. Each of these finds the machine from the codes stored in the file, checks
 * the database for measurements in the file's time range, writes the output under the Trends or
 * BlackBox folder and links that file to the database in a SQL transaction. Two fields hold state
 * during a conversion: m_IDS gathers channel-to-tag lists for GenerateIDLinks, and m_DeviceNumber
 * feeds GetTagPrefix, so it must be set before any tag is written.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using ICSharpCode.SharpZipLib.Zip;
using Zenledor.AstdFilesCommon;
using Zenledor.Astd2DataFiles;
using Zenledor.Astd3DataFiles;
using Zenledor.DomainObjects;
using Zenledor.VDECommon;
using Zenledor.VDEFacade;

namespace Zenledor.VDESrv
{
    /// <summary>
    /// An operation run through BaseOperation that writes data. The constructor asks for a write
    /// block, W rights and a SQL connection, and DoExecute works through that connection
    /// (m_SQLConnection). One instance handles one uploaded file. Its result is read back through
    /// GetResult.
    /// </summary>
    internal class StoreASTD2BBFileOperation : BaseOperation
    {
        /// <summary>
        /// The trend type that CopyTrendData treats as continuous, which means its values are
        /// copied in compressed form. The same value is written as the trend type of every
        /// black-box parameter. It is also the fallback type when the source values do not expose
        /// ITndValuesEx.
        /// </summary>
        private const int CONTINUOUS_TREND_TYPE = 2;

        /// <summary>
        /// The target folder for converted or copied trend files. It ends with a backslash so that
        /// GetFileName's result can be appended to it directly.
        /// </summary>
        private readonly string m_TrendsDirectory;
        /// <summary>
        /// The target folder for black-box files. It is built the same way as m_TrendsDirectory,
        /// and both are created on demand by the conversion methods.
        /// </summary>
        private readonly string m_BBDirectory;

        /// <summary>
        /// The object that GetResult hands out. DoExecute sets FileName to the client's name and
        /// sets HasErrors when the operation was stopped.
        /// </summary>
        private readonly ImportFileResultDO m_Result = new ImportFileResultDO();
        /// <summary>
        /// Maps each linked channel to the tag IDs taken for it from the source file. ConvertBBFile
        /// and ConvertTrendFile fill it, and GenerateIDLinks turns it into link records. Both
        /// methods clear it in their finally blocks, so each conversion starts with an empty map.
        /// Because the key is a struct, Add throws if a second channel has all four fields equal to
        /// an existing key.
        /// </summary>
        private readonly Dictionary<LinkedChannelInfo, List<uint>> m_IDS = new Dictionary<LinkedChannelInfo, List<uint>>();

        /// <summary>
        /// The name the client gave the file. It is used only in messages and in the result, never
        /// to open a file.
        /// </summary>
        private readonly string m_ClientFileName;
        /// <summary>
        /// The path of the uploaded copy on the server. This is the file that is actually read, and
        /// DoExecute deletes it at the end.
        /// </summary>
        private readonly string m_ServerFileName;
        /// <summary>
        /// The DeviceID read from an older source file. GetTagPrefix derives every written tag
        /// prefix from it, so it has to be assigned before CopyTrendData, CopyBBData or
        /// GenerateIDLinks run. AppendDataBBTrendFile does not set it.
        /// </summary>
        private int m_DeviceNumber;

        public StoreASTD2BBFileOperation(BaseOperation parentOperation, IDCObject_MainProperties contextObject, string clientFileName, string serverFileName)
            : base(parentOperation, contextObject)
        {
            // The operation name and the activity name come from the same resource string.
            // m_OperationName also serves as the source text of every VDSrvException thrown below.
            m_OperationName = ResourceLoaderStr.GetString("ConvertASTD2OperationName");
            m_ActivityName = ResourceLoaderStr.GetString("ConvertASTD2OperationName");
            m_OperationAction = OperationActionType.DataWrite;
            m_CurrentHandler.RequestedBlockState = BlockState.BlockForWrite;
            m_CurrentHandler.Rights = ReqRights.W;
            m_UseSQL = true;

            // The path is built as catalog, database name and then the subfolder, joined with
            // backslashes. For example, catalog "D:\Cat" and database "Db1" give
            // "D:\Cat\Db1\Trends\".
            m_TrendsDirectory = contextObject.DBCatalog + "\\" + m_ContextObject.DBName + "\\Trends\\";
            m_BBDirectory = contextObject.DBCatalog + "\\" + m_ContextObject.DBName + "\\BlackBox\\";
            m_ClientFileName = clientFileName;
            m_ServerFileName = serverFileName;
        }

        /// <summary>
        /// Runs the import unless the operation has been stopped. ConvertFile either returns true
        /// or throws. A thrown exception therefore leaves this method before the success log and
        /// before the server copy is deleted, and that exception reaches the caller instead of
        /// HasErrors.
        /// </summary>
        public override void DoExecute()
        {
            m_Result.FileName = m_ClientFileName;
            m_Result.HasErrors = false;

            // When the operation is stopped, the file is neither converted nor deleted. The result
            // is only marked as failed.
            if (!IsStopped())
            {
                // The false branch sets HasErrors. The success branch logs the client's file name
                // with a Success message type.
                if (!ConvertFile(m_ServerFileName, m_ClientFileName))
                {
                    m_Result.HasErrors = true;
                }
                else
                {
                    string logString = string.Format(ResourceLoaderStr.GetString("ConvertASTD2TrendFile_SuccefulConvert"), m_ClientFileName);
                    WriteLogMessage(logString, "", "", "", MessageType.Success);
                }

                // Deleting the upload is best effort. A failure is reported and swallowed, so the
                // result stays successful even if the file remains on disk.
                try
                {
                    // The server copy is removed only when a client file name was given.
                    if (!string.IsNullOrEmpty(m_ClientFileName))
                    {
                        // When the upload was a zip, ConvertFile removed only the extracted file,
                        // and this call removes the archive. Otherwise ConvertFile's finally has
                        // already deleted this path, and File.Delete does nothing for a missing
                        // file.
                        File.Delete(m_ServerFileName);
                    }
                }
                catch (Exception exc)
                {
                    VDException.Report(exc);
                }
            }
            else
            {
                m_Result.FileName = m_ClientFileName;
                m_Result.HasErrors = true;
            }
        }

        /// <summary>
        /// Always returns true and passes out the shared ImportFileResultDO instance, boxed as
        /// object.
        /// </summary>
        public override bool GetResult(out object Result)
        {
            Result = m_Result;
            return true;
        }

        /// <summary>
        /// Chooses the conversion route from the file's content, not from its extension. Only a zip
        /// is checked by extension, so it can be unpacked first. The file passed in (or the file
        /// extracted from it) is deleted in the finally block whether conversion succeeds or fails.
        /// Every error leaves this method as a VDSrvException.
        /// </summary>
        private bool ConvertFile(string fileName, string clientFileName)
        {
            try
            {
                // ToUpper makes the check case-insensitive, so ".zip", ".Zip" and ".ZIP" all
                // match.
                if (Path.GetExtension(fileName).ToUpper() == ".ZIP")
                {
                    // From here on, fileName points at the extracted file, so type detection and
                    // the finally delete both act on it. If the archive has no entries, UnpackFile
                    // returns the zip path itself, and the zip is then probed and deleted.
                    fileName = UnpackFile(fileName);
                }

                // CheckFileType reads the file to decide its format. A value not handled by the
                // switch below ends in the default branch.
                Astd3DataFileTypes fileType = new CheckFileType().GetFileType(fileName);
                switch (fileType)
                {
                    // An older black-box file is rebuilt as a new black-box file. A false return
                    // leads to a "not converted" error, although ConvertBBFile as written returns
                    // true or throws.
                    case Astd3DataFileTypes.ASTD2BBFile:
                        if (!ConvertBBFile(fileName, clientFileName))
                        {
                            string message = string.Format(ResourceLoaderStr.GetString("ConvertASTD2TrendFile_FileNotConverted"), clientFileName);
                            throw new VDSrvException(CurrentClientHandler.ClientName, CurrentClientHandler.DBName, m_OperationName, MessageType.Error, -1, m_OperationName, message, ReportType.Trace);
                        }
                        break;
                    // An older trend file is rebuilt as a new trend file through the same pattern
                    // of a boolean check and a thrown error.
                    case Astd3DataFileTypes.ASTD2TrendFile:
                        if (!ConvertTrendFile(fileName, clientFileName))
                        {
                            string message = string.Format(ResourceLoaderStr.GetString("ConvertASTD2TrendFile_FileNotConverted"), clientFileName);
                            throw new VDSrvException(CurrentClientHandler.ClientName, CurrentClientHandler.DBName, m_OperationName, MessageType.Error, -1, m_OperationName, message, ReportType.Trace);
                        }
                        break;
                    // Only these two newer types reach AppendDataBBTrendFile. Other values,
                    // including ASTD3TrendFile and ASTD3BBFile, fall through to the default
                    // branch.
                    case Astd3DataFileTypes.ASTD3TrendFile3:
                    case Astd3DataFileTypes.ASTD3BBFile3:
                        if (!AppendDataBBTrendFile(fileName, clientFileName))
                        {
                            string message = string.Format(ResourceLoaderStr.GetString("AppendDataBBTrendFile_FileNotASTD3"), clientFileName);
                            throw new VDSrvException(CurrentClientHandler.ClientName, CurrentClientHandler.DBName, m_OperationName, MessageType.Error, -1, m_OperationName, message, ReportType.Trace);
                        }
                        break;
                    default:
                        // An unknown format is reported as FatalError, while the conversion
                        // failures above use Error.
                        string errString = string.Format(ResourceLoaderStr.GetString("ConvertASTD2TrendFile_FileNotConvertedwrongFormat"), clientFileName);
                        throw new VDSrvException(CurrentClientHandler.ClientName, CurrentClientHandler.DBName, m_OperationName, MessageType.FatalError, -1, m_OperationName, errString, ReportType.Trace);
                }
            }
            catch (Exception e)
            {
                // A VDSrvException is rethrown as it is, so its message type is kept. Any other
                // exception is wrapped as FatalError and keeps only its message text.
                if (e is VDSrvException)
                    throw;
                else
                    throw new VDSrvException(CurrentClientHandler.ClientName, CurrentClientHandler.DBName, m_OperationName, MessageType.FatalError, -1, m_OperationName, e.Message, ReportType.Trace);
            }
            finally
            {
                // The working input file is deleted even after a failure. After unpacking, this is
                // the extracted file, not the archive.
                File.Delete(fileName);
            }

            return true;
        }

        /// <summary>
        /// Rebuilds an older black-box file in the newer format. The steps run in this order: open
        /// the source, resolve and check the machine, settle time overlaps with stored data,
        /// collect the vibration tags, create the target, copy parameters and records, write the ID
        /// links, copy the families, and then link the closed file in a transaction. If anything
        /// fails before the link, the partly written target is deleted. If the link fails, the
        /// target is deleted and the transaction is rolled back.
        /// </summary>
        private bool ConvertBBFile(string fileName, string clientFileName)
        {
            IBBASTD2File oldFile = null;
            Astd3BBFile newFile = null;
            var trendsID = new List<uint>();
            string newFileName = string.Empty;
            // Declared nullable but always assigned an integer. It is 0 when the source reports a
            // running state and 1 otherwise, and it is passed on to LinkFileToDB.
            int? isComplete;

            try
            {
                oldFile = new Astd2BBFile();
                oldFile.Open(fileName);

                // The cast needs the opened object to implement IBBASTD2FileVersion3. An
                // InvalidCastException is caught below, rethrown, and wrapped by ConvertFile.
                var file = (IBBASTD2FileVersion3)oldFile;
                isComplete = file.HasRunningState ? 0 : 1;

                //определить машину
                Guid machineID;
                bool haveMachine;
                string machineName, machineShopName, machinePlantName, machineOrgName;

                // The overload with the device flag matches the organisation, plant, shop and
                // machine codes stored in the file against the database. An empty Guid means no
                // row matched or MACHINE_ID was null.
                GetMachineInfo(oldFile.SystemID.OrganizationCode, oldFile.SystemID.PlantCode, oldFile.SystemID.WorkShopCode,
                                oldFile.Identifier.MachineID, out machineID, out haveMachine, out machineName,
                                out machineShopName, out machinePlantName, out machineOrgName);
                if (machineID == Guid.Empty)
                {
                    string errMessage = string.Format(ResourceLoaderStr.GetString("ConvertASTD2TrendFile_MachineAbsent"),
                        oldFile.Identifier.MachineID, oldFile.SystemID.WorkShopCode, oldFile.SystemID.PlantCode, oldFile.SystemID.OrganizationCode, clientFileName);
                    throw new VDSrvException(CurrentClientHandler.ClientName, CurrentClientHandler.DBName, m_OperationName,
                                                MessageType.Error, -1, m_OperationName, errMessage, ReportType.Trace);
                }
                // A machine can exist and still be rejected here. haveMachine is true only when
                // the DEVICE_TYPE_ID of the joined device model equals 13.
                if (!haveMachine)
                {
                    string errMessage = string.Format(ResourceLoaderStr.GetString("ConvertASTD2TrendFile_NotExistsMachineShopDevice"),
                        machineName, clientFileName);
                    throw new VDSrvException(CurrentClientHandler.ClientName, CurrentClientHandler.DBName, m_OperationName,
                                                MessageType.Error, -1, m_OperationName, errMessage, ReportType.Trace);
                }

                //определить - нет ли уже измерений в базе, которые расположены в диапазоне файла
                Dictionary<Guid, short> checkResult = new Dictionary<Guid, short>();
                // Both ends of the file's time span are rounded to 10 ms before the lookup. The
                // lookup fills checkResult with a short code for each Guid key, and the switch
                // below acts on that code.
                GetTndBBFileInfo.CheckMeasurementExists(m_SQLConnection, machineID,
                                            MachineEventTypes.BlackBoxMeasurement,
                                            CommonRoutines.RoundTimeTo10Millisecond(oldFile.TmData.FirstTime),
                                            CommonRoutines.RoundTimeTo10Millisecond(oldFile.TmData.LastTime),
                                            checkResult);
                // Code 0 aborts the import. Code 1 only reports a warning. Code 2 reports a
                // warning and deletes the stored slice whose Guid is the key. Any other code is
                // ignored. Entries are handled in dictionary order, so a code 0 met late leaves
                // slices already deleted for earlier code-2 entries deleted.
                foreach (var item in checkResult)
                {
                    switch (item.Value)
                    {
                        // This throw happens before the target file exists, so newFileName is
                        // still empty and the catch below has nothing to delete.
                        case 0:
                            string message = string.Format(ResourceLoaderStr.GetString("AppendDataBBTrendFile_MeasurementExists"),
                                machineName, oldFile.TmData.FirstTime, machineShopName, machinePlantName, machineOrgName, clientFileName);
                            throw new VDSrvException(CurrentClientHandler.ClientName, CurrentClientHandler.DBName, m_OperationName,
                                                        MessageType.Error, -1, m_OperationName, message, ReportType.Trace);
                        // The intersection warning is built with MessageType.Error but is only
                        // reported, so the conversion continues.
                        case 1:
                            message = string.Format(ResourceLoaderStr.GetString("AppendDataBBTrendFile_MeasurementIntersect"), clientFileName);
                            var warningException = new VDSrvException(CurrentClientHandler.ClientName, CurrentClientHandler.DBName, m_OperationName,
                                                            MessageType.Error, -1, m_OperationName, message, ReportType.Trace);
                            VDException.Report(warningException);
                            break;
                        case 2:
                            message = string.Format(ResourceLoaderStr.GetString("AppendDataBBTrendFile_MeasurementExistsLess"), clientFileName);
                            warningException = new VDSrvException(CurrentClientHandler.ClientName, CurrentClientHandler.DBName, m_OperationName,
                                                            MessageType.Error, -1, m_OperationName, message, ReportType.Trace);
                            VDException.Report(warningException);

                            // The child operation shares this operation's dispatcher and client
                            // handler. It runs synchronously and is disposed before the next entry
                            // is checked, so its deletion is done before the new file is created.
                            using (var operation = new DeleteTrendSliceOperation(this, m_ContextObject, item.Key))
                            {
                                operation.Initialize(m_Dispatcher, CurrentClientHandler);
                                operation.ExecuteOperation(null);
                            }
                            break;
                    }
                }

                // GetTagPrefix reads this value, so it is set before any tag is created further
                // down.
                m_DeviceNumber = oldFile.Identifier.DeviceID;

                //считать данные из старого файла
                var linkedChannels = GetLinkedVibroChannels(machineID);
                // A black-box conversion uses only the vibration channel links, so a machine
                // without them is rejected even if it has tacho or SAU links.
                if (linkedChannels.Length == 0)
                {
                    string message = string.Format(ResourceLoaderStr.GetString("ConvertASTD2TrendFile_LinkedChannelsAbsent"),
                                            machineName, clientFileName);
                    throw new VDSrvException(CurrentClientHandler.ClientName, CurrentClientHandler.DBName, m_OperationName,
                                                            MessageType.Error, -1, m_OperationName, message, ReportType.Trace);
                }

                string message1 = string.Format(ResourceLoaderStr.GetString("ConvertASTD2TrendFile_BeginConvertFile"), clientFileName);
                WriteLogMessage(message1, "", "", "ConvertTrendFile", MessageType.Success);

                //создать новый файл
                newFile = new Astd3BBFile();
                // GetFileName uses the file's first record time and the machine's codes. If
                // GetFileName finds no row, it returns an empty string and the path is just the
                // folder.
                newFileName = string.Format("{0}{1}", m_BBDirectory, GetFileName(machineID, oldFile.TmData.FirstTime));
                // The folder is created on demand, so a new database catalog needs no prepared
                // folder structure.
                if (!Directory.Exists(m_BBDirectory))
                {
                    Directory.CreateDirectory(m_BBDirectory);
                }
                newFile.Open(newFileName, Astd3DataFileLib.E_ASTD3_FILE_OPEN_MODE.ASTD_FILE_CREATE_MODE);

                // The codes in SystemID come from the database rows of the resolved machine, not
                // from the source file's header.
                newFile.SystemID = CreateSystemID(machineID);

                // Writes a fresh SliceID, the machine's Guid, its number and its name into the new
                // file's identifier.
                CreateTrendsID(machineID, newFile.Identifier);

                // Only channels whose signal type is VibroAcceleration contribute tags. Other
                // signal types returned by the link query are skipped.
                foreach (var channelInfo in linkedChannels)
                {
                    if (channelInfo.SignalType == SignalTypes.VibroAcceleration)
                    {
                        List<IParamASTD2Data> tagsInfo = GetExistsTrendsForVibroChannels(channelInfo, oldFile.BBMetaData);

                        var fileTagsID = new List<uint>(tagsInfo.Count);
                        foreach (IParamASTD2Data info in tagsInfo)
                        {
                            fileTagsID.Add(info.ParamTag.TagID);
                            // trendsID holds each tag once, in the order first seen. CopyBBData
                            // creates the parameters in this order, so it fixes the column order
                            // of the new file.
                            if (!trendsID.Contains(info.ParamTag.TagID))
                            {
                                trendsID.Add(info.ParamTag.TagID);
                            }
                        }
                        // A separate copy of the channel's tag list is stored. A tag shared by two
                        // channels appears in both lists but only once in trendsID.
                        m_IDS.Add(channelInfo, new List<uint>(fileTagsID));
                    }
                }
                // Parameters and records are copied first. GenerateIDLinks and CopyFamilies then
                // add their sections to the same open file.
                CopyBBData(oldFile, newFile, trendsID);

                GenerateIDLinks(newFile, m_IDS);

                // Keeps only the source families with at least one member in trendsID.
                CopyFamilies(oldFile.Families, newFile, trendsID);
            }
            catch
            {
                // The handles are closed before the delete so that the partly written target can
                // be removed. The finally block then runs and closes them again.
                if (oldFile != null)
                {
                    oldFile.Close();
                }
                if (newFile != null)
                {
                    newFile.Close();
                }

                //удалить файл, который создался
                if (!string.IsNullOrEmpty(newFileName))
                {
                    // newFileName is set only once target creation has started. A failure during
                    // the machine or overlap checks therefore deletes nothing.
                    File.Delete(newFileName);
                }

                throw;
            }
            finally
            {
                // m_IDS is cleared on both success and failure, because the next conversion adds
                // to it with Add.
                m_IDS.Clear();
                if (oldFile != null)
                {
                    oldFile.Close();
                }
                if (newFile != null)
                {
                    newFile.Close();
                }
            }

            //добавить ссылку на файл в базу
            SqlTransaction transaction = m_SQLConnection.BeginTransaction();
            // The link runs only after both files are closed, so the database refers to a finished
            // file. It uses a transaction on the shared connection, and TrendBBFileLinkToDB works
            // inside that transaction.
            try
            {
                var trendBBFileLinker = new TrendBBFileLinkToDB(m_SQLConnection, transaction);
                trendBBFileLinker.LinkFileToDB(newFileName, isComplete);
                transaction.Commit();
            }
            catch (Exception)
            {
                // An error while deleting is swallowed so that the rollback and the rethrow still
                // happen.
                try
                {
                    if (!string.IsNullOrEmpty(newFileName))
                    {
                        File.Delete(newFileName);
                    }
                }
                catch
                {
                    // ignored
                }
                transaction.Rollback();
                throw;
            }

            return true;
        }

        /// <summary>
        /// Rebuilds an older trend file in the newer format. Unlike the black-box path, the time
        /// range is computed from the trend samples and checked against spectrum measurements.
        /// Vibration, tacho and SAU channel links are all used, and each trend is copied as soon as
        /// its tag is first met. The cleanup and the transactional link follow the same pattern as
        /// ConvertBBFile.
        /// </summary>
        private bool ConvertTrendFile(string fileName, string clientFileName)
        {
            ITndASTD2File oldFile = null;
            Astd3TndFile newFile = null;
            var trendsID = new List<uint>();
            string newFileName = string.Empty;
            int? isComplete;

            try
            {
                oldFile = new Astd2TndFile();
                oldFile.Open(fileName);

                var file = (ITndASTD2FileVersion3)oldFile;
                // The cast to ITndASTD2FileVersion3 works like the black-box version. The running
                // state becomes 0, otherwise the value is 1.
                isComplete = file.HasRunningState ? 0 : 1;

                //определить машину
                Guid machineID;
                bool haveMachine;
                string machineName, machineShopName, machinePlantName, machineOrgName;

                GetMachineInfo(oldFile.SystemID.OrganizationCode, oldFile.SystemID.PlantCode, oldFile.SystemID.WorkShopCode,
                                oldFile.Identifier.MachineID, out machineID, out haveMachine, out machineName,
                                out machineShopName, out machinePlantName, out machineOrgName);
                if (machineID == Guid.Empty)
                {
                    string errMessage = string.Format(ResourceLoaderStr.GetString("ConvertASTD2TrendFile_MachineAbsent"),
                        oldFile.Identifier.MachineID, oldFile.SystemID.WorkShopCode, oldFile.SystemID.PlantCode, oldFile.SystemID.OrganizationCode, clientFileName);
                    throw new VDSrvException(CurrentClientHandler.ClientName, CurrentClientHandler.DBName, m_OperationName,
                                                MessageType.Error, -1, m_OperationName, errMessage, ReportType.Trace);
                }
                if (!haveMachine)
                {
                    string errMessage = string.Format(ResourceLoaderStr.GetString("ConvertASTD2TrendFile_NotExistsMachineShopDevice"),
                        machineName, clientFileName);
                    throw new VDSrvException(CurrentClientHandler.ClientName, CurrentClientHandler.DBName, m_OperationName,
                                                MessageType.Error, -1, m_OperationName, errMessage, ReportType.Trace);
                }

                // Starting with FirstTime at DateTime.MaxValue and LastTime at DateTime.MinValue
                // lets the first non-empty trend set both bounds. For example, trends spanning
                // 10:00–10:05 and 09:58–10:03 give a range of 09:58–10:05. If every trend is
                // empty, the range stays inverted.
                var measurement = new MachineEventInfo();
                measurement.MachineID = machineID;
                measurement.FirstTime = DateTime.MaxValue;
                measurement.LastTime = DateTime.MinValue;
                for (int i = 0; i < oldFile.TrendData.Length; i++)
                {
                    try
                    {
                        var trendData = oldFile.TrendData[i];
                        // A trend with no samples has no time bounds, so it is skipped.
                        if (trendData.ValuesCount == 0)
                            continue;

                        // The first and last samples of each trend are taken as its bounds. The
                        // later sample is read at ValuesCount - 1.
                        if (trendData.GetValueTime(0) < measurement.FirstTime)
                            measurement.FirstTime = trendData.GetValueTime(0);
                        if (trendData.GetValueTime(trendData.ValuesCount - 1) > measurement.LastTime)
                            measurement.LastTime = trendData.GetValueTime(trendData.ValuesCount - 1);
                    }
                    catch (Exception e)
                    {
                        // The message takes the tag from TrendMetaData at the same index i, so the
                        // data and metadata arrays are read as parallel arrays.
                        string errMessage = string.Format(ResourceLoaderStr.GetString("ConvertASTD2TrendFile_ReadTrendInfoError"), oldFile.TrendMetaData[i].ParamTag.TagID, clientFileName);
                        throw new VDSrvException(e, CurrentClientHandler.ClientName, CurrentClientHandler.DBName, m_OperationName, MessageType.FatalError, -1, m_OperationName, errMessage, "", "", ReportType.Trace, DetailType.General);
                    }
                }

                // Trend files are checked against SpectrumMeasurement events. Black-box files use
                // BlackBoxMeasurement. The codes 0, 1 and 2 are handled as in ConvertBBFile.
                Dictionary<Guid, short> checkResult = new Dictionary<Guid, short>();
                GetTndBBFileInfo.CheckMeasurementExists(m_SQLConnection, machineID,
                                            MachineEventTypes.SpectrumMeasurement,
                                            CommonRoutines.RoundTimeTo10Millisecond(measurement.FirstTime),
                                            CommonRoutines.RoundTimeTo10Millisecond(measurement.LastTime),
                                            checkResult);
                foreach (var item in checkResult)
                {
                    switch (item.Value)
                    {
                        case 0:
                            string message = string.Format(ResourceLoaderStr.GetString("AppendDataBBTrendFile_MeasurementExists"),
                                machineName, measurement.FirstTime, machineShopName, machinePlantName, machineOrgName, clientFileName);
                            throw new VDSrvException(CurrentClientHandler.ClientName, CurrentClientHandler.DBName, m_OperationName,
                                                        MessageType.Error, -1, m_OperationName, message, ReportType.Trace);
                        case 1:
                            message = string.Format(ResourceLoaderStr.GetString("AppendDataBBTrendFile_MeasurementIntersect"), clientFileName);
                            var warningException = new VDSrvException(CurrentClientHandler.ClientName, CurrentClientHandler.DBName, m_OperationName,
                                                            MessageType.Error, -1, m_OperationName, message, ReportType.Trace);
                            VDException.Report(warningException);
                            break;
                        case 2:
                            message = string.Format(ResourceLoaderStr.GetString("AppendDataBBTrendFile_MeasurementExistsLess"), clientFileName);
                            warningException = new VDSrvException(CurrentClientHandler.ClientName, CurrentClientHandler.DBName, m_OperationName,
                                                            MessageType.Error, -1, m_OperationName, message, ReportType.Trace);
                            VDException.Report(warningException);

                            using (var operation = new DeleteTrendSliceOperation(this, m_ContextObject, item.Key))
                            {
                                operation.Initialize(m_Dispatcher, CurrentClientHandler);
                                operation.ExecuteOperation(null);
                            }
                            break;
                    }
                }

                m_DeviceNumber = oldFile.Identifier.DeviceID;

                //считать данные из старого файла
                var linkedVibroChannels = GetLinkedVibroChannels(machineID);
                // The import stops only when all three link lists are empty. Any single kind of
                // channel is enough to go on.
                var linkedTachoChannels = GetLinkedTachoChannels(machineID);
                var linkedSAUChannels = GetLinkedSAUChannels(machineID);
                if (linkedVibroChannels.Length == 0 && linkedTachoChannels.Length == 0 && linkedSAUChannels.Length == 0)
                {
                    string message = string.Format(ResourceLoaderStr.GetString("ConvertASTD2TrendFile_LinkedChannelsAbsent"),
                                            machineName, clientFileName);
                    throw new VDSrvException(CurrentClientHandler.ClientName, CurrentClientHandler.DBName, m_OperationName,
                                                            MessageType.Error, -1, m_OperationName, message, ReportType.Trace);
                }

                string message1 = string.Format(ResourceLoaderStr.GetString("ConvertASTD2TrendFile_BeginConvertFile"), clientFileName);
                WriteLogMessage(message1, "", "", "ConvertTrendFile", MessageType.Success);

                //создать новый файл
                newFile = new Astd3TndFile();
                // The file is named after the earliest sample time found above, not after a header
                // field.
                newFileName = string.Format("{0}{1}", m_TrendsDirectory, GetFileName(machineID, measurement.FirstTime));
                if (!Directory.Exists(m_TrendsDirectory))
                {
                    Directory.CreateDirectory(m_TrendsDirectory);
                }
                newFile.Open(newFileName, Astd3DataFileLib.E_ASTD3_FILE_OPEN_MODE.ASTD_FILE_CREATE_MODE);

                newFile.SystemID = CreateSystemID(machineID);

                CreateTrendsID(machineID, newFile.Identifier);

                // Of the vibration links, only VibroAcceleration and SAU signal types are acted
                // on, and both use the vibration tag matching.
                foreach (var channelInfo in linkedVibroChannels)
                {
                    switch (channelInfo.SignalType)
                    {
                        // Every matched tag is copied with SignalTypes.Unknown. The trendsID check
                        // copies a tag only once, even when several channels match it, but each
                        // channel's own list still contains it.
                        case SignalTypes.VibroAcceleration:
                            List<IParamASTD2Data> tagsInfo = GetExistsTrendsForVibroChannels(channelInfo, oldFile.TrendMetaData);

                            var fileTagsID = new List<uint>(tagsInfo.Count);
                            foreach (IParamASTD2Data info in tagsInfo)
                            {
                                fileTagsID.Add(info.ParamTag.TagID);
                                if (!trendsID.Contains(info.ParamTag.TagID))
                                {
                                    trendsID.Add(info.ParamTag.TagID);
                                    CopyTrendData(oldFile, newFile, info.ParamTag.TagID, SignalTypes.Unknown);
                                }
                            }
                            m_IDS.Add(channelInfo, new List<uint>(fileTagsID));
                            break;

                        // An SAU-typed vibration channel keeps a single trend instead of all
                        // matches, and that trend is copied with the SAU signal type.
                        case SignalTypes.SAU:
                            tagsInfo = GetExistsTrendsForVibroChannels(channelInfo, oldFile.TrendMetaData);

                            uint rmsTagID = 0, accelerationTagID = 0;
                            // The loop stops at the first G_RMS_Acceleration tag. Before that,
                            // each Wave_Peak_Value tag overwrites accelerationTagID, so the last
                            // peak seen wins. For example, peaks 10 and 12 followed by RMS 15 give
                            // 15, and peaks 10 and 12 alone give 12.
                            foreach (IParamASTD2Data info in tagsInfo)
                            {
                                if (info.PProperties.ParameterValueType == ValueTypes.G_RMS_Acceleration)
                                {
                                    rmsTagID = info.ParamTag.TagID;
                                    break;
                                }
                                if (info.PProperties.ParameterValueType == ValueTypes.Wave_Peak_Value)
                                {
                                    accelerationTagID = info.ParamTag.TagID;
                                }
                            }

                            if ((rmsTagID != 0 || accelerationTagID != 0))
                            {
                                // An RMS tag is preferred over a peak tag. A tag ID of 0 counts as
                                // "not found".
                                uint tagID = rmsTagID != 0 ? rmsTagID : accelerationTagID;
                                // If an earlier channel has already copied this tag, the channel
                                // gets no m_IDS entry and produces no ID links.
                                if (tagID != 0 && !trendsID.Contains(tagID))
                                {
                                    trendsID.Add(tagID);
                                    CopyTrendData(oldFile, newFile, tagID, SignalTypes.SAU);

                                    // A new one-element list is added under this channel. A second
                                    // link row with identical fields would make Add throw.
                                    m_IDS.Add(channelInfo, new List<uint>());
                                    m_IDS[channelInfo].Add(tagID);
                                }
                            }
                            break;
                    }
                }

                // A tacho tag belongs to a channel when its ID minus 205 equals the channel's
                // number. Tags with IDs below 205 wrap around in uint arithmetic and never match.
                foreach (var channelInfo in linkedTachoChannels)
                {
                    // GetExistsTagsForTachoChannels returns a List, so iterating tagsInfo here and
                    // copying it again below reads the same items.
                    IEnumerable<uint> tagsInfo = GetExistsTagsForTachoChannels(channelInfo, oldFile.TrendMetaData);
                    foreach (uint info in tagsInfo)
                    {
                        if (!trendsID.Contains(info))
                        {
                            CopyTrendData(oldFile, newFile, info, SignalTypes.Tacho);
                            trendsID.Add(info);
                        }
                    }
                    // Unlike the SAU branch above, a tacho channel is recorded even when its list
                    // is empty or all its tags were already copied.
                    m_IDS.Add(channelInfo, new List<uint>(tagsInfo));
                }

                // SAU channels match tags by an offset of 400. For example, tag 401 matches a
                // channel whose stored CHANNEL_NUMBER is 2, because the query subtracts 1 to give
                // 1.
                foreach (var channelInfo in linkedSAUChannels)
                {
                    IEnumerable<uint> tagsInfo = GetExistsTagsForSAUChannels(channelInfo, oldFile.TrendMetaData);
                    foreach (uint info in tagsInfo)
                    {
                        if (!trendsID.Contains(info))
                        {
                            CopyTrendData(oldFile, newFile, info, SignalTypes.SAU);

                            // Searches the new file's metadata for the parameter with the copied
                            // tag ID and sets its signal type to SAU. The search stops at the
                            // first match.
                            foreach (IParamASTD3Data parameter in newFile.TrendMetaData)
                            {
                                if (parameter.ParamTag.TagID == info)
                                {
                                    parameter.SignalType = SignalTypes.SAU;
                                    break;
                                }
                            }

                            trendsID.Add(info);
                        }
                    }
                    m_IDS.Add(channelInfo, new List<uint>(tagsInfo));
                }

                // All links are written from m_IDS in one pass, after every trend exists in the
                // new file.
                GenerateIDLinks(newFile, m_IDS);

                CopyFamilies(oldFile.Families, newFile, trendsID);
            }
            catch
            {
                if (oldFile != null)
                {
                    oldFile.Close();
                }
                if (newFile != null)
                {
                    newFile.Close();
                }

                //удалить файл, который создался
                if (!string.IsNullOrEmpty(newFileName))
                {
                    // The target is deleted before the exception is rethrown, so a failed
                    // conversion leaves no half-written trend file behind.
                    File.Delete(newFileName);
                }
                throw;
            }
            finally
            {
                m_IDS.Clear();
                if (oldFile != null)
                {
                    oldFile.Close();
                }
                if (newFile != null)
                {
                    newFile.Close();
                }
            }

            //добавить ссылку на файл в базу
            SqlTransaction transaction = m_SQLConnection.BeginTransaction();
            // The link is made with the same transaction and cleanup as in ConvertBBFile. The
            // isComplete value comes from the source file's running state.
            try
            {
                var trendBBFileLinker = new TrendBBFileLinkToDB(m_SQLConnection, transaction);
                trendBBFileLinker.LinkFileToDB(newFileName, isComplete);
                transaction.Commit();
            }
            catch (Exception)
            {
                try
                {
                    if (!string.IsNullOrEmpty(newFileName))
                    {
                        File.Delete(newFileName);
                    }
                }
                catch
                {
                    // ignored
                }
                transaction.Rollback();
                throw;
            }

            return true;
        }

        /// <summary>
        /// Handles files that are already in the newer format. The file is opened only to read its
        /// header, resolve the machine and check for overlaps, and it is then copied byte for byte
        /// into the target folder under a generated name. There is no device-type check here, and
        /// no tags or links are written, which is why m_DeviceNumber is not needed.
        /// </summary>
        private bool AppendDataBBTrendFile(string fileName, string clientFileName)
        {
            ITndFile3 newFile = null;
            string newFileName = string.Empty;
            int? isComplete;

            try
            {
                // The type is detected again because Astd3TndFile3 is constructed with it. It
                // decides both the event type and the target folder.
                Astd3DataFileTypes fileType = new CheckFileType().GetFileType(fileName);

                newFile = new Astd3TndFile3(fileType);
                newFile.Open(fileName, Astd3DataFileLib.E_ASTD3_FILE_OPEN_MODE.ASTD_FILE_NEW_MODE);

                // The running state is read before the file is closed. It becomes the isComplete
                // value passed to LinkFileToDB.
                isComplete = newFile.HasRunningState ? 0 : 1;

                Guid machineID;
                string machineName, machineShopName, machinePlantName, machineOrgName;
                // The overload without the device flag is used. The machine number in the header
                // is cast to int for the query.
                GetMachineInfo(newFile.SystemID.OrganizationCode, newFile.SystemID.PlantCode, newFile.SystemID.WorkShopCode,
                                (int)newFile.MachineID, out machineID, out machineName,
                                out machineShopName, out machinePlantName, out machineOrgName);
                if (machineID == Guid.Empty)
                {
                    string errMessage = string.Format(ResourceLoaderStr.GetString("AppendDataBBTrendFile_MachineAbsent"),
                        newFile.MachineID.ToString(), newFile.SystemID.WorkShopCode, newFile.SystemID.PlantCode, newFile.SystemID.OrganizationCode, clientFileName);
                    throw new VDSrvException(CurrentClientHandler.ClientName, CurrentClientHandler.DBName, m_OperationName,
                                                MessageType.Error, -1, m_OperationName, errMessage, ReportType.Trace);
                }
                // The machine's Guid and the names from the database are set on the open file
                // object. SystemID is read into a local, changed and assigned back, so the object
                // receives the new names.
                newFile.MachineUniqueID = machineID;
                var systemID = newFile.SystemID;
                systemID.WorkShopName = Astd3DataFilesBase.ConvertCSharpStringToCharArray(machineShopName);
                systemID.PlantName = Astd3DataFilesBase.ConvertCSharpStringToCharArray(machinePlantName);
                systemID.OrganizationName = Astd3DataFilesBase.ConvertCSharpStringToCharArray(machineOrgName);
                newFile.SystemID = systemID;

                var checkResult = new Dictionary<Guid, short>();
                // Only ASTD3TrendFile3 maps to spectrum measurements. Every other type reaching
                // this line is checked as a black-box measurement.
                MachineEventTypes machineEventType = fileType == Astd3DataFileTypes.ASTD3TrendFile3
                    ? MachineEventTypes.SpectrumMeasurement : MachineEventTypes.BlackBoxMeasurement;
                GetTndBBFileInfo.CheckMeasurementExists(m_SQLConnection, machineID,
                                            machineEventType,
                                            CommonRoutines.RoundTimeTo10Millisecond(newFile.BeginTime),
                                            CommonRoutines.RoundTimeTo10Millisecond(newFile.EndTime - TimeSpan.FromTicks(1)),
                                            checkResult);
                foreach (var item in checkResult)
                {
                    switch (item.Value)
                    {
                        case 0:
                            string message = string.Format(ResourceLoaderStr.GetString("AppendDataBBTrendFile_MeasurementExists"),
                                machineName, newFile.BeginTime, machineShopName, machinePlantName, machineOrgName, clientFileName);
                            throw new VDSrvException(CurrentClientHandler.ClientName, CurrentClientHandler.DBName, m_OperationName,
                                                        MessageType.Error, -1, m_OperationName, message, ReportType.Trace);
                        case 1:
                            message = string.Format(ResourceLoaderStr.GetString("AppendDataBBTrendFile_MeasurementIntersect"), clientFileName);
                            var warningException = new VDSrvException(CurrentClientHandler.ClientName, CurrentClientHandler.DBName, m_OperationName,
                                                            MessageType.Error, -1, m_OperationName, message, ReportType.Trace);
                            VDException.Report(warningException);
                            break;
                        case 2:
                            message = string.Format(ResourceLoaderStr.GetString("AppendDataBBTrendFile_MeasurementExistsLess"), clientFileName);
                            warningException = new VDSrvException(CurrentClientHandler.ClientName, CurrentClientHandler.DBName, m_OperationName,
                                                            MessageType.Error, -1, m_OperationName, message, ReportType.Trace);
                            VDException.Report(warningException);

                            using (var operation = new DeleteTrendSliceOperation(this, m_ContextObject, item.Key))
                            {
                                operation.Initialize(m_Dispatcher, CurrentClientHandler);
                                operation.ExecuteOperation(null);
                            }
                            break;
                    }
                }

                // The target folder follows the file type. For a type not listed here, newFileName
                // stays empty.
                switch (fileType)
                {
                    case Astd3DataFileTypes.ASTD3TrendFile:
                    case Astd3DataFileTypes.ASTD3TrendFile3:
                        newFileName = string.Format("{0}{1}", m_TrendsDirectory, GetFileName(machineID, newFile.BeginTime));
                        if (!Directory.Exists(m_TrendsDirectory))
                        {
                            Directory.CreateDirectory(m_TrendsDirectory);
                        }
                        break;

                    case Astd3DataFileTypes.ASTD3BBFile:
                    case Astd3DataFileTypes.ASTD3BBFile3:
                        newFileName = string.Format("{0}{1}", m_BBDirectory, GetFileName(machineID, newFile.BeginTime));
                        if (!Directory.Exists(m_BBDirectory))
                        {
                            Directory.CreateDirectory(m_BBDirectory);
                        }
                        break;
                }

                var tmpFile = new Astd3TndFile3(fileType);

                // The source is closed before File.Copy reads it. The finally block closes it
                // again.
                newFile.Close();

                // A target that already exists is reported and deleted. GetFileName names files by
                // minute, so two files for one machine in the same minute collide here.
                if (File.Exists(newFileName))
                {
                    string message = string.Format(ResourceLoaderStr.GetString("AppendDataBBTrendFile_FileExists"), newFileName);
                    VDException.Report(new VDSrvException(CurrentClientHandler.ClientName, CurrentClientHandler.DBName, m_OperationName,
                                                            MessageType.Error, -1, m_OperationName, message, ReportType.Trace));
                    File.Delete(newFileName);
                }
                // File.Copy is called without overwrite, which is why the existing target was
                // deleted first.
                File.Copy(fileName, newFileName);
            }
            catch
            {
                // A partly copied target is removed. newFileName is empty if the failure came
                // before the folder switch.
                if (!string.IsNullOrEmpty(newFileName))
                {
                    File.Delete(newFileName);
                }
                throw;

            }
            finally
            {
                if (newFile != null)
                {
                    newFile.Close();
                }
            }

            // The copied file is linked to the database inside a transaction. If that fails, the
            // copy is deleted and the transaction rolled back.
            SqlTransaction transaction = m_SQLConnection.BeginTransaction();
            try
            {
                var trendBBFileLinker = new TrendBBFileLinkToDB(m_SQLConnection, transaction);
                trendBBFileLinker.LinkFileToDB(newFileName, isComplete);
                transaction.Commit();
            }
            catch
            {
                try
                {
                    if (!string.IsNullOrEmpty(newFileName))
                    {
                        File.Delete(newFileName);
                    }
                }
                catch
                {
                    // ignored
                }
                transaction.Rollback();
                throw;
            }

            return true;
        }

        /// <summary>
        /// Resolves a machine from four numeric codes with one query across the organisation,
        /// plant, shop and machine tables. It takes the first row and returns the machine's Guid
        /// and the names of all four levels. If no row is found, the Guid is empty and every name
        /// is an empty string. Because the WHERE clause filters on columns of the joined tables,
        /// only complete organisation-to-machine chains match.
        /// </summary>
        private void GetMachineInfo(uint orgCode, uint plantCode, uint shopCode, int machineCode,
                                    out Guid machineID, out string machineName, out string shopName, out string plantName,
                                    out string orgName)
        {
            SqlCommand comm = null;
            SqlDataReader reader = null;
            try
            {
                string commandText = @"
                SELECT TOP 1 
                    MACHINE.NAME AS MACHINE_NAME, MACHINE.MACHINE_ID, 
                    ORG.NAME AS ORG_NAME, PLANT.NAME AS PLANT_NAME, SHOP.NAME AS SHOP_NAME
                FROM TORGANIZATIONS ORG
                LEFT JOIN TPLANTS PLANT ON PLANT.ORGANIZATION_ID = ORG.ORGANIZATION_ID
                LEFT JOIN TSHOPS SHOP ON SHOP.PLANT_ID = PLANT.PLANT_ID
                LEFT JOIN TMACHINES MACHINE ON MACHINE.SHOP_ID = SHOP.SHOP_ID
                WHERE
                    ORG.CODE = @ORG_CODE
                    AND PLANT.CODE = @PLANT_CODE
                    AND SHOP.CODE = @SHOP_CODE
                    AND MACHINE.NUMBER = @MACHINE_CODE";

                comm = new SqlCommand(commandText, m_SQLConnection);
                // A CommandTimeout of 0 lets the query wait with no time limit.
                comm.CommandTimeout = 0;
                // The uint codes are cast to int without a checked context, so a code above
                // int.MaxValue is sent as a negative number. For example, 4294967295 is sent as
                // -1.
                comm.Parameters.AddWithValue("@org_code", (int)orgCode);
                comm.Parameters.AddWithValue("@plant_code", (int)plantCode);
                comm.Parameters.AddWithValue("@shop_code", (int)shopCode);
                comm.Parameters.AddWithValue("@machine_code", machineCode);

                reader = comm.ExecuteReader();
                if (reader.Read())
                {
                    machineName = reader["MACHINE_NAME"] != DBNull.Value ? reader["MACHINE_NAME"].ToString() : string.Empty;
                    // The Guid is built from the column's string form. A null MACHINE_ID gives
                    // Guid.Empty, which the callers treat as "machine absent".
                    machineID = reader["MACHINE_ID"] != DBNull.Value ? new Guid(reader["MACHINE_ID"].ToString()) : Guid.Empty;
                    shopName = reader["SHOP_NAME"] != DBNull.Value ? reader["SHOP_NAME"].ToString() : string.Empty;
                    plantName = reader["PLANT_NAME"] != DBNull.Value ? reader["PLANT_NAME"].ToString() : string.Empty;
                    orgName = reader["ORG_NAME"] != DBNull.Value ? reader["ORG_NAME"].ToString() : string.Empty;
                }
                else
                {
                    machineID = Guid.Empty;
                    machineName = string.Empty;
                    shopName = string.Empty;
                    plantName = string.Empty;
                    orgName = string.Empty;
                }
            }
            finally
            {
                // The command is disposed before the reader is closed. Both run even when
                // ExecuteReader throws.
                if (comm != null)
                {
                    comm.Dispose();
                }
                if (reader != null)
                {
                    reader.Close();
                    reader.Dispose();
                }
            }
        }

        /// <summary>
        /// Works like the other overload but also joins the machine's online devices and their
        /// models. machineHaveScadaDevice is true only when the row's DEVICE_TYPE_ID equals 13. TOP
        /// 1 has no ORDER BY, so when a machine has several device rows, the query does not fix
        /// which one supplies DEVICE_TYPE_ID.
        /// </summary>
        private void GetMachineInfo(uint orgCode, uint plantCode, uint shopCode, int machineCode,
                                    out Guid machineID, out bool machineHaveScadaDevice, out string machineName,
                                    out string shopName, out string plantName, out string orgName)
        {
            SqlCommand comm = null;
            SqlDataReader reader = null;
            try
            {
                string commandText = @"
                SELECT TOP 1 
                    MACHINE.NAME AS MACHINE_NAME, MACHINE.MACHINE_ID, ODM.DEVICE_TYPE_ID,
                    ORG.NAME AS ORG_NAME, PLANT.NAME AS PLANT_NAME, SHOP.NAME AS SHOP_NAME
                FROM TORGANIZATIONS ORG
                LEFT JOIN TPLANTS PLANT ON PLANT.ORGANIZATION_ID = ORG.ORGANIZATION_ID
                LEFT JOIN TSHOPS SHOP ON SHOP.PLANT_ID = PLANT.PLANT_ID
                LEFT JOIN TMACHINES MACHINE ON MACHINE.SHOP_ID = SHOP.SHOP_ID
                LEFT JOIN TONLINE_DEVICES OD ON OD.MACHINE_ID = MACHINE.MACHINE_ID
                LEFT JOIN TONLINE_DEVICE_MODELS ODM ON ODM.ONLINE_DEVICE_MODEL_ID = OD.ONLINE_DEVICE_MODEL_ID
                WHERE
                    ORG.CODE = @ORG_CODE
                    AND PLANT.CODE = @PLANT_CODE
                    AND SHOP.CODE = @SHOP_CODE
                    AND MACHINE.NUMBER = @MACHINE_CODE";
                comm = new SqlCommand(commandText, m_SQLConnection);
                comm.CommandTimeout = 0;
                comm.Parameters.AddWithValue("@org_code", (int)orgCode);
                comm.Parameters.AddWithValue("@plant_code", (int)plantCode);
                comm.Parameters.AddWithValue("@shop_code", (int)shopCode);
                comm.Parameters.AddWithValue("@machine_code", machineCode);

                reader = comm.ExecuteReader();
                if (reader.Read())
                {
                    machineName = reader["MACHINE_NAME"] != DBNull.Value ? reader["MACHINE_NAME"].ToString() : string.Empty;
                    machineID = reader["MACHINE_ID"] != DBNull.Value ? new Guid(reader["MACHINE_ID"].ToString()) : Guid.Empty;
                    // A null DEVICE_TYPE_ID gives false. The value is turned into a string and
                    // parsed before it is compared with 13.
                    machineHaveScadaDevice = reader["DEVICE_TYPE_ID"] != DBNull.Value ? Convert.ToInt32(reader["DEVICE_TYPE_ID"].ToString()) == 13 : false;
                    shopName = reader["SHOP_NAME"] != DBNull.Value ? reader["SHOP_NAME"].ToString() : string.Empty;
                    plantName = reader["PLANT_NAME"] != DBNull.Value ? reader["PLANT_NAME"].ToString() : string.Empty;
                    orgName = reader["ORG_NAME"] != DBNull.Value ? reader["ORG_NAME"].ToString() : string.Empty;
                }
                else
                {
                    machineID = Guid.Empty;
                    machineName = string.Empty;
                    machineHaveScadaDevice = false;
                    shopName = string.Empty;
                    plantName = string.Empty;
                    orgName = string.Empty;
                }
            }
            finally
            {
                if (comm != null)
                {
                    comm.Dispose();
                }
                if (reader != null)
                {
                    reader.Close();
                    reader.Dispose();
                }
            }
        }

        /// <summary>
        /// Returns one entry per row of the machine's vibration channel links, restricted to device
        /// models whose DEVICE_TYPE_ID is 13. There is one row per channel-parameter link, so a
        /// channel can appear several times with different signal types. The query subtracts 1 from
        /// CHANNEL_NUMBER, so a stored 1 becomes 0 when compared with tag-derived channel numbers.
        /// </summary>
        private LinkedChannelInfo[] GetLinkedVibroChannels(Guid machineID)
        {
            SqlCommand command = null;
            try
            {
                string commandText = @"
                SELECT
                 CH_LINKS.POINT_ID,CH_LINKS.CHANNEL_SETTING_ID,CH_LINKS.CHANNEL_NUMBER - 1 AS CHANNEL_NUMBER,
                 PS.SIGNAL_TYPE_ID
                FROM TMACHINES MACHINE
                INNER JOIN TMACHINE_MODEL_SETTINGS MODEL ON MODEL.MACHINE_MODEL_SETTING_ID = MACHINE.MACHINE_MODEL_SETTING_ID
                INNER JOIN TONL_DEV_MODEL_MM_SETTING_LINKS OD_M_LINK ON OD_M_LINK.MACHINE_MODEL_SETTING_ID = MODEL.MACHINE_MODEL_SETTING_ID
                INNER JOIN TONLINE_DEVICE_MODELS ODM ON ODM.ONLINE_DEVICE_MODEL_ID  = OD_M_LINK.ONLINE_DEVICE_MODEL_ID
                INNER JOIN TONL_DEV_VIBRO_CH_LINKS CH_LINKS ON CH_LINKS.ONLINE_DEVICE_MODEL_ID = ODM.ONLINE_DEVICE_MODEL_ID
                INNER JOIN TCHANNEL_PARAMETER_LINKS CPL ON CPL.CHANNEL_SETTING_ID = CH_LINKS.CHANNEL_SETTING_ID
                INNER JOIN TPARAMETER_SETTINGS PS ON PS.PARAMETER_SETTING_ID = CPL.PARAMETER_SETTING_ID
                WHERE
                MACHINE.MACHINE_ID = @MACHINE_ID
                AND ODM.DEVICE_TYPE_ID = 13";

                command = new SqlCommand(commandText, m_SQLConnection);
                command.CommandTimeout = 0;
                command.Parameters.AddWithValue("@MACHINE_ID", machineID);
                // A SqlDataAdapter opens the connection if it is closed and fills a single table.
                // That table is read as Tables[0].
                var adapter = new SqlDataAdapter(command);

                var result = new DataSet();
                adapter.Fill(result);

                DataTable dataTable = result.Tables[0];
                // The array holds structs, so the fields of each element are assigned in place
                // through the index. An empty result gives a zero-length array, which callers test
                // with Length.
                var channelsList = new LinkedChannelInfo[dataTable.Rows.Count];
                for (int i = 0; i < dataTable.Rows.Count; i++)
                {
                    channelsList[i].PointId = (Guid)dataTable.Rows[i]["POINT_ID"];
                    channelsList[i].ChannelSettingsId = (Guid)dataTable.Rows[i]["CHANNEL_SETTING_ID"];
                    // The column is unboxed straight to int, so CHANNEL_NUMBER must come back as
                    // an int column.
                    channelsList[i].DeviceChannelNumber = (int)dataTable.Rows[i]["CHANNEL_NUMBER"];
                    channelsList[i].SignalType = (SignalTypes)dataTable.Rows[i]["SIGNAL_TYPE_ID"];
                }
                return channelsList;
            }
            finally
            {
                if (command != null)
                {
                    command.Dispose();
                }
            }
        }

        /// <summary>
        /// The same query shape as GetLinkedVibroChannels, over the tacho channel link table.
        /// Channel numbers are shifted down by 1 in the same way.
        /// </summary>
        private LinkedChannelInfo[] GetLinkedTachoChannels(Guid machineID)
        {
            SqlCommand command = null;
            try
            {
                string commandText = @"
                SELECT
                 CH_LINKS.POINT_ID,CH_LINKS.CHANNEL_SETTING_ID,CH_LINKS.CHANNEL_NUMBER - 1 AS CHANNEL_NUMBER,
                 PS.SIGNAL_TYPE_ID
                FROM TMACHINES MACHINE
                INNER JOIN TMACHINE_MODEL_SETTINGS MODEL ON MODEL.MACHINE_MODEL_SETTING_ID = MACHINE.MACHINE_MODEL_SETTING_ID
                INNER JOIN TONL_DEV_MODEL_MM_SETTING_LINKS OD_M_LINK ON OD_M_LINK.MACHINE_MODEL_SETTING_ID = MODEL.MACHINE_MODEL_SETTING_ID
                INNER JOIN TONLINE_DEVICE_MODELS ODM ON ODM.ONLINE_DEVICE_MODEL_ID  = OD_M_LINK.ONLINE_DEVICE_MODEL_ID
                INNER JOIN TONL_DEV_TACHO_CH_LINKS CH_LINKS ON CH_LINKS.ONLINE_DEVICE_MODEL_ID = ODM.ONLINE_DEVICE_MODEL_ID
                INNER JOIN TCHANNEL_PARAMETER_LINKS CPL ON CPL.CHANNEL_SETTING_ID = CH_LINKS.CHANNEL_SETTING_ID
                INNER JOIN TPARAMETER_SETTINGS PS ON PS.PARAMETER_SETTING_ID = CPL.PARAMETER_SETTING_ID
                WHERE
                MACHINE.MACHINE_ID = @MACHINE_ID
                AND ODM.DEVICE_TYPE_ID = 13";
                command = new SqlCommand(commandText, m_SQLConnection);
                command.CommandTimeout = 0;
                command.Parameters.AddWithValue("@MACHINE_ID", machineID);
                var adapter = new SqlDataAdapter(command);

                var result = new DataSet();
                adapter.Fill(result);

                DataTable dataTable = result.Tables[0];
                var channelsList = new LinkedChannelInfo[dataTable.Rows.Count];
                for (int i = 0; i < dataTable.Rows.Count; i++)
                {
                    channelsList[i].PointId = (Guid)dataTable.Rows[i]["POINT_ID"];
                    channelsList[i].ChannelSettingsId = (Guid)dataTable.Rows[i]["CHANNEL_SETTING_ID"];
                    channelsList[i].DeviceChannelNumber = (int)dataTable.Rows[i]["CHANNEL_NUMBER"];
                    channelsList[i].SignalType = (SignalTypes)dataTable.Rows[i]["SIGNAL_TYPE_ID"];
                }
                return channelsList;
            }
            finally
            {
                if (command != null)
                {
                    command.Dispose();
                }
            }
        }

        /// <summary>
        /// The same query shape again, over the SAU channel link table. The DEVICE_TYPE_ID filter
        /// is the same.
        /// </summary>
        private LinkedChannelInfo[] GetLinkedSAUChannels(Guid machineID)
        {
            SqlCommand command = null;
            try
            {
                string commandText = @"
                SELECT
                 CH_LINKS.POINT_ID,CH_LINKS.CHANNEL_SETTING_ID,CH_LINKS.CHANNEL_NUMBER - 1 AS CHANNEL_NUMBER,
                 PS.SIGNAL_TYPE_ID
                FROM TMACHINES MACHINE
                INNER JOIN TMACHINE_MODEL_SETTINGS MODEL ON MODEL.MACHINE_MODEL_SETTING_ID = MACHINE.MACHINE_MODEL_SETTING_ID
                INNER JOIN TONL_DEV_MODEL_MM_SETTING_LINKS OD_M_LINK ON OD_M_LINK.MACHINE_MODEL_SETTING_ID = MODEL.MACHINE_MODEL_SETTING_ID
                INNER JOIN TONLINE_DEVICE_MODELS ODM ON ODM.ONLINE_DEVICE_MODEL_ID  = OD_M_LINK.ONLINE_DEVICE_MODEL_ID
                INNER JOIN TONL_DEV_SAU_CH_LINKS CH_LINKS ON CH_LINKS.ONLINE_DEVICE_MODEL_ID = ODM.ONLINE_DEVICE_MODEL_ID
                INNER JOIN TCHANNEL_PARAMETER_LINKS CPL ON CPL.CHANNEL_SETTING_ID = CH_LINKS.CHANNEL_SETTING_ID
                INNER JOIN TPARAMETER_SETTINGS PS ON PS.PARAMETER_SETTING_ID = CPL.PARAMETER_SETTING_ID
                WHERE
                MACHINE.MACHINE_ID = @MACHINE_ID
                AND ODM.DEVICE_TYPE_ID = 13";
                command = new SqlCommand(commandText, m_SQLConnection);
                command.CommandTimeout = 0;
                command.Parameters.AddWithValue("@MACHINE_ID", machineID);
                var adapter = new SqlDataAdapter(command);

                var result = new DataSet();
                adapter.Fill(result);

                DataTable dataTable = result.Tables[0];
                var channelsList = new LinkedChannelInfo[dataTable.Rows.Count];
                for (int i = 0; i < dataTable.Rows.Count; i++)
                {
                    channelsList[i].PointId = (Guid)dataTable.Rows[i]["POINT_ID"];
                    channelsList[i].ChannelSettingsId = (Guid)dataTable.Rows[i]["CHANNEL_SETTING_ID"];
                    channelsList[i].DeviceChannelNumber = (int)dataTable.Rows[i]["CHANNEL_NUMBER"];
                    channelsList[i].SignalType = (SignalTypes)dataTable.Rows[i]["SIGNAL_TYPE_ID"];
                }
                return channelsList;
            }
            finally
            {
                if (command != null)
                {
                    command.Dispose();
                }
            }
        }

        /// <summary>
        /// Collects the source parameters for one vibration channel. A tag qualifies when
        /// IsTagVibroChannelParam accepts it and VibroChannelNdxByTag returns this channel's
        /// number. For a relative-band parameter, the entries named by its phase tag and its tacho
        /// parameter tag are also added, right after it. Each tag ID appears at most once in the
        /// result, and the order is the order of the source list.
        /// </summary>
        private static List<IParamASTD2Data> GetExistsTrendsForVibroChannels(LinkedChannelInfo channelInfo, IEnumerable<IParamASTD2Data> tags)
        {
            var result = new List<IParamASTD2Data>();
            var usingTagID = new List<uint>();

            foreach (var paramInfo in tags)
            {
                if (RT.Cache.RTTagConverter.IsTagVibroChannelParam((int)paramInfo.ParamTag.TagID) &&
                    RT.Cache.RTTagConverter.VibroChannelNdxByTag((int)paramInfo.ParamTag.TagID) == channelInfo.DeviceChannelNumber)
                {
                    // usingTagID is shared by direct matches and by linked tags, so a tag already
                    // pulled in as a phase or tacho link is not added again when it qualifies on
                    // its own.
                    if (!usingTagID.Contains(paramInfo.ParamTag.TagID))
                    {
                        result.Add(paramInfo);
                        usingTagID.Add(paramInfo.ParamTag.TagID);
                    }
                    IRelBandASTD2Data paramInfo2 = paramInfo as IRelBandASTD2Data;
                    if (paramInfo2 != null)
                    {
                        if (paramInfo2.PhaseTag != null)
                        {
                            // The phase tag ID is marked as used before the search. If no
                            // parameter carries that ID, nothing is added and the ID is not
                            // searched for again.
                            if (!usingTagID.Contains(paramInfo2.PhaseTag.TagID))
                            {
                                usingTagID.Add(paramInfo2.PhaseTag.TagID);
                                foreach (var parameter in tags)
                                {
                                    if (parameter.ParamTag.TagID == paramInfo2.PhaseTag.TagID)
                                    {
                                        result.Add(parameter);
                                        break;
                                    }
                                }
                            }
                        }

                        // The tacho parameter tag is handled like the phase tag. The linked entry
                        // is added at most once, even when several relative bands share it.
                        if (paramInfo2.TahcoParameterTag != null)
                        {
                            if (!usingTagID.Contains(paramInfo2.TahcoParameterTag.TagID))
                            {
                                usingTagID.Add(paramInfo2.TahcoParameterTag.TagID);
                                foreach (var parameter in tags)
                                {
                                    if (parameter.ParamTag.TagID == paramInfo2.TahcoParameterTag.TagID)
                                    {
                                        result.Add(parameter);
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Picks the tag IDs that map to a tacho channel by a fixed offset. For example, tag 207
        /// minus 205 gives 2, which matches a channel whose stored CHANNEL_NUMBER is 3. Duplicate
        /// IDs in the source are removed and source order is kept.
        /// </summary>
        private static IEnumerable<uint> GetExistsTagsForTachoChannels(LinkedChannelInfo channelInfo, IEnumerable<IParamASTD2Data> tags)
        {
            var result = new List<uint>();
            foreach (var paramInfo in tags)
            {
                if (paramInfo.ParamTag.TagID - 205 == channelInfo.DeviceChannelNumber)
                {
                    if (!result.Contains(paramInfo.ParamTag.TagID))
                    {
                        result.Add(paramInfo.ParamTag.TagID);
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Works like the tacho matcher with an offset of 400. Tags below 400 wrap around in uint
        /// subtraction and match no channel.
        /// </summary>
        private static IEnumerable<uint> GetExistsTagsForSAUChannels(LinkedChannelInfo channelInfo, IEnumerable<IParamASTD2Data> tags)
        {
            var result = new List<uint>();
            foreach (var paramInfo in tags)
            {
                if (paramInfo.ParamTag.TagID - 400 == channelInfo.DeviceChannelNumber)
                {
                    if (!result.Contains(paramInfo.ParamTag.TagID))
                    {
                        result.Add(paramInfo.ParamTag.TagID);
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// True only for the trend type equal to CONTINUOUS_TREND_TYPE. It decides whether values
        /// are copied in compressed form.
        /// </summary>
        private bool IsContinuousTrend(uint trendType)
        {
            return trendType == CONTINUOUS_TREND_TYPE;
        }

        /// <summary>
        /// Copies one trend, with its metadata and samples, from the older file into a new trend
        /// created in the target. The kind of band parameter is chosen by trying relative, then
        /// remaining, then plain band, so the first interface that matches wins. If none match, a
        /// standard band is used. Common properties, limits and alarm levels follow, and last come
        /// the values, which are copied only when both sides expose ITndValuesEx.
        /// </summary>
        private void CopyTrendData(ITndASTD2File oldFile, IASTD3TndFile newFile, uint tagID, SignalTypes newSignalType)
        {
            // Callers pass only tag IDs read from TrendMetaData, so a match exists. A missing tag
            // would leave -1 and fail on the array access below.
            int srcTrendIndex = -1;
            for (int i = 0; i < oldFile.TrendMetaData.Length; i++)
            {
                if (oldFile.TrendMetaData[i].ParamTag.TagID == tagID)
                {
                    srcTrendIndex = i;
                    break;
                }
            }

            IParamASTD3Data srcParameter;
            ITndValues srcValues;

            var relInfo = oldFile.TrendMetaData[srcTrendIndex] as IRelBandASTD2Data;
            var remainInfo = oldFile.TrendMetaData[srcTrendIndex] as IRemainBandASTD2Data;
            var bandInfo = oldFile.TrendMetaData[srcTrendIndex] as IBandASTD2Data;

            if (relInfo != null)
            {
                // The new trend is created with the band type from RBProperties, and
                // BProperties.BandType is then written into RBProperties. The ranges come from the
                // source's BProperties, and the multiplier from its RBProperties.
                newFile.CreateTrend(relInfo.RBProperties.BandType, out srcParameter, out srcValues);

                var dstParameter = srcParameter as Zenledor.Astd3DataFiles.IRelBandASTD3Data;
                if (dstParameter != null)
                {
                    dstParameter.RBProperties.HighBandRange = relInfo.BProperties.HighBandRange;
                    dstParameter.RBProperties.LowBandRange = relInfo.BProperties.LowBandRange;
                    dstParameter.RBProperties.Multiplier = relInfo.RBProperties.Multiplier;
                    dstParameter.RBProperties.BandType = relInfo.BProperties.BandType;
                    dstParameter.TachoChannelNumber = relInfo.TachoChannelNumber;
                    dstParameter.BProperties.ParameterValueType = relInfo.PProperties.ParameterValueType;
                    dstParameter.PProperties.ParameterValueType = relInfo.PProperties.ParameterValueType;
                    // A phase tag is created on the target only when the source has one. The tacho
                    // parameter tag is copied unconditionally and reads the source's
                    // TahcoParameterTag.
                    if (relInfo.PhaseTag != null)
                    {
                        dstParameter.CreatePhaseTag();
                        dstParameter.PhaseTag.TagID = relInfo.PhaseTag.TagID;
                        // Every tag written into the new file gets the same device prefix from
                        // m_DeviceNumber.
                        dstParameter.PhaseTag.TagPrefix = GetTagPrefix();
                    }
                    dstParameter.TahcoParameterTag.TagID = relInfo.TahcoParameterTag.TagID;
                    dstParameter.TahcoParameterTag.TagPrefix = GetTagPrefix();
                }
            }
            else if (remainInfo != null)
            {
                newFile.CreateTrend(remainInfo.BProperties.BandType, out srcParameter, out srcValues);
                var dstParameter = srcParameter as Zenledor.Astd3DataFiles.IRemainBandASTD3Data;
                if (dstParameter != null)
                {
                    dstParameter.BProperties.HighBandRange = remainInfo.BProperties.HighBandRange;
                    dstParameter.BProperties.LowBandRange = remainInfo.BProperties.LowBandRange;
                    dstParameter.BProperties.BandType = remainInfo.BProperties.BandType;
                    dstParameter.BProperties.ParameterValueType = remainInfo.PProperties.ParameterValueType;
                    dstParameter.PProperties.ParameterValueType = remainInfo.PProperties.ParameterValueType;

                    // Each band tag of a remaining-band parameter adds one relative band entry.
                    // The entry is filled from the source parameter with that tag ID if that
                    // parameter is a relative band. Otherwise the entry keeps its defaults.
                    foreach (Tag tag in remainInfo.BandTags)
                    {
                        var dstRelInfo = dstParameter.AddNewRelBandProperties();

                        foreach (var srcRelInfo in oldFile.TrendMetaData)
                        {
                            if (srcRelInfo.ParamTag.TagID == tag.TagID)
                            {
                                var srcRelInfo2 = srcRelInfo as IRelBandASTD2Data;
                                if (srcRelInfo2 != null)
                                {
                                    dstRelInfo.RelProperties.LowBandRange = srcRelInfo2.RBProperties.LowBandRange;
                                    dstRelInfo.RelProperties.HighBandRange = srcRelInfo2.RBProperties.HighBandRange;
                                    dstRelInfo.RelProperties.Multiplier = srcRelInfo2.RBProperties.Multiplier;
                                    dstRelInfo.RelProperties.BandType = srcRelInfo2.RBProperties.BandType;
                                    dstRelInfo.RelProperties.ParameterValueType = srcRelInfo2.BProperties.ParameterValueType;
                                    // The source tacho channel number is narrowed to ushort for
                                    // the new relative band entry.
                                    dstRelInfo.TachoChannelNumber = (ushort)srcRelInfo2.TachoChannelNumber;
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            else if (bandInfo != null)
            {
                newFile.CreateTrend(bandInfo.BProperties.BandType, out srcParameter, out srcValues);
                var dstParameter = srcParameter as Zenledor.Astd3DataFiles.IBandASTD3Data;
                if (dstParameter != null)
                {
                    dstParameter.BProperties.HighBandRange = bandInfo.BProperties.HighBandRange;
                    dstParameter.BProperties.LowBandRange = bandInfo.BProperties.LowBandRange;
                    dstParameter.BProperties.BandType = bandInfo.BProperties.BandType;
                    dstParameter.BProperties.ParameterValueType = bandInfo.PProperties.ParameterValueType;
                }
            }
            else
            {
                // A parameter that is none of the three band kinds becomes a standard band trend
                // and gets only the common properties below.
                newFile.CreateTrend(BandTypes.StandardBand, out srcParameter, out srcValues);
            }

            // The value copy needs ITndValuesEx on both the new values (extendedValues1) and the
            // old ones (extendedValues2). If either is missing, the trend keeps its metadata but
            // gets no samples.
            var extendedValues1 = srcValues as ITndValuesEx;

            ITndValues oldValues = oldFile.TrendData[srcTrendIndex];
            var extendedValues2 = oldValues as ITndValuesEx;
            var oldParameterInfo = oldFile.TrendMetaData[srcTrendIndex];

            srcParameter.ParamTag.TagID = tagID;
            srcParameter.ParamTag.TagPrefix = GetTagPrefix();
            // The signal type is the caller's argument, not the source's. Vibration channels pass
            // Unknown, while tacho and SAU channels pass their own type.
            srcParameter.SignalType = newSignalType;
            srcParameter.PProperties.Name = oldParameterInfo.ParamTag.Name;
            srcParameter.PProperties.ParameterValueType = oldParameterInfo.PProperties.ParameterValueType;
            srcParameter.PProperties.UnitType = oldParameterInfo.PProperties.UnitType;
            // If the source values expose no trend type, the new trend is marked continuous but no
            // samples are copied, because the ITndValuesEx checks below fail.
            srcParameter.TrendType = extendedValues2 != null ? (int)extendedValues2.TrendType : CONTINUOUS_TREND_TYPE;
            // FAges is created before its limits are set. IAges is written directly, without a
            // create call here.
            srcParameter.CreateFAges();
            srcParameter.FAges.MinFloat = oldParameterInfo.FAges.MinFloat;
            srcParameter.FAges.MaxFloat = oldParameterInfo.FAges.MaxFloat;
            srcParameter.IAges.MinInt = oldParameterInfo.IAges.MinInt;
            srcParameter.IAges.MaxInt = oldParameterInfo.IAges.MaxInt;
            srcParameter.PRegion.HaveHighAlarmLevel = oldParameterInfo.PRegion.HaveHighAlarmLevel;
            srcParameter.PRegion.HaveHighWarningLevel = oldParameterInfo.PRegion.HaveHighWarningLevel;
            srcParameter.PRegion.HaveLowAlarmLevel = oldParameterInfo.PRegion.HaveLowAlarmLevel;
            srcParameter.PRegion.HaveLowWarningLevel = oldParameterInfo.PRegion.HaveLowWarningLevel;
            srcParameter.PRegion.HighAlarmLevel = oldParameterInfo.PRegion.HighAlarmLevel;
            srcParameter.PRegion.HighWarningLevel = oldParameterInfo.PRegion.HighWarningLevel;
            srcParameter.PRegion.LowAlarmLevel = oldParameterInfo.PRegion.LowAlarmLevel;
            srcParameter.PRegion.LowWarningLevel = oldParameterInfo.PRegion.LowWarningLevel;


            // Continuous trends move their compressed words unchanged together with times and
            // validity flags, and the method returns early.
            if (extendedValues1 != null && extendedValues2 != null && IsContinuousTrend(extendedValues2.TrendType))
            {
                DateTime[] timeValues = extendedValues2.TimeValues;
                ValidityDataTypes[] validityValues = extendedValues2.ValidityValues;
                byte[] wordValues = extendedValues2.CompressedWordValues;
                extendedValues1.SetCompressedWordValues(timeValues, validityValues, wordValues);
                return;
            }

            // Other trend types copy their plain word values.
            if (extendedValues1 != null && extendedValues2 != null)
            {
                DateTime[] timeValues = extendedValues2.TimeValues;
                ValidityDataTypes[] validityValues = extendedValues2.ValidityValues;
                var wordValues = extendedValues2.WordValues;
                extendedValues1.SetWordValues(timeValues, validityValues, wordValues);
            }
        }

        /// <summary>
        /// Copies an older black-box file in two phases. First it creates one parameter in the new
        /// file for each tag in tagID, in list order, using the same band kind checks as
        /// CopyTrendData. Then it copies every record, moving only the columns whose tags exist in
        /// the new file. The caller passes tagID without duplicates, because the lookup table built
        /// here rejects repeated tag IDs.
        /// </summary>
        private void CopyBBData(IBBASTD2File oldFile, IASTD3BBFile newFile, IList<uint> tagID)
        {
            IParamASTD3Data newParam = default(IParamASTD3Data);
            for (int i = 0; i < tagID.Count; i++)
            {
                int srcIndex = -1;
                for (int j = 0; j < oldFile.BBMetaData.Length; j++)
                {
                    if (oldFile.BBMetaData[j].ParamTag.TagID == tagID[i])
                    {
                        srcIndex = j;
                        break;
                    }
                }

                // A tag missing from BBMetaData would leave srcIndex at -1. The caller's tags come
                // from BBMetaData, so a match is found.
                var relInfo = oldFile.BBMetaData[srcIndex] as IRelBandASTD2Data;
                var remainInfo = oldFile.BBMetaData[srcIndex] as IRemainBandASTD2Data;
                var bandInfo = oldFile.BBMetaData[srcIndex] as IBandASTD2Data;

                if (relInfo != null)
                {
                    newFile.CreateParameter(relInfo.RBProperties.BandType, out newParam);
                    Zenledor.Astd3DataFiles.IRelBandASTD3Data newRelParam = newParam as Zenledor.Astd3DataFiles.IRelBandASTD3Data;
                    if (newRelParam != null)
                    {
                        newRelParam.RBProperties.HighBandRange = relInfo.BProperties.HighBandRange;
                        newRelParam.RBProperties.LowBandRange = relInfo.BProperties.LowBandRange;
                        newRelParam.RBProperties.Multiplier = relInfo.RBProperties.Multiplier;
                        newRelParam.RBProperties.BandType = relInfo.BProperties.BandType;
                        newRelParam.BProperties.ParameterValueType = relInfo.PProperties.ParameterValueType;
                        newRelParam.PProperties.ParameterValueType = relInfo.PProperties.ParameterValueType;
                        newRelParam.TachoChannelNumber = relInfo.TachoChannelNumber;
                        if (relInfo.PhaseTag != null)
                        {
                            newRelParam.CreatePhaseTag();
                            newRelParam.PhaseTag.TagID = relInfo.PhaseTag.TagID;
                            newRelParam.PhaseTag.TagPrefix = GetTagPrefix();
                        }
                        newRelParam.TahcoParameterTag.TagID = relInfo.TahcoParameterTag.TagID;
                        newRelParam.TahcoParameterTag.TagPrefix = GetTagPrefix();
                    }
                }
                else if (remainInfo != null)
                {
                    newFile.CreateParameter(remainInfo.BProperties.BandType, out newParam);
                    var newRemainParam = newParam as Zenledor.Astd3DataFiles.IRemainBandASTD3Data;
                    if (newRemainParam != null)
                    {
                        newRemainParam.BProperties.HighBandRange = remainInfo.BProperties.HighBandRange;
                        newRemainParam.BProperties.LowBandRange = remainInfo.BProperties.LowBandRange;
                        newRemainParam.BProperties.BandType = remainInfo.BProperties.BandType;
                        // Unlike the trend path, the value type of a remaining band comes from
                        // BProperties, and PProperties gets the same value.
                        newRemainParam.BProperties.ParameterValueType = remainInfo.BProperties.ParameterValueType;
                        newRemainParam.PProperties.ParameterValueType = remainInfo.BProperties.ParameterValueType;
                        foreach (Tag tag in remainInfo.BandTags)
                        {
                            var newRelInfo = newRemainParam.AddNewRelBandProperties();

                            foreach (var relInfo2 in oldFile.BBMetaData)
                            {
                                if (relInfo2.ParamTag.TagID == tag.TagID)
                                {
                                    var relBandInfo = relInfo2 as IRelBandASTD2Data;
                                    if (relBandInfo != null)
                                    {
                                        newRelInfo.RelProperties.LowBandRange = relBandInfo.RBProperties.LowBandRange;
                                        newRelInfo.RelProperties.HighBandRange = relBandInfo.RBProperties.HighBandRange;
                                        newRelInfo.RelProperties.Multiplier = relBandInfo.RBProperties.Multiplier;
                                        newRelInfo.RelProperties.BandType = relBandInfo.RBProperties.BandType;
                                        newRelInfo.TachoChannelNumber = (ushort)relBandInfo.TachoChannelNumber;
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
                else if (bandInfo != null)
                {
                    newFile.CreateParameter(bandInfo.BProperties.BandType, out newParam);
                    var newBandParam = newParam as Zenledor.Astd3DataFiles.IBandASTD3Data;
                    if (newBandParam != null)
                    {
                        newBandParam.BProperties.HighBandRange = bandInfo.BProperties.HighBandRange;
                        newBandParam.BProperties.LowBandRange = bandInfo.BProperties.LowBandRange;
                        newBandParam.BProperties.BandType = bandInfo.BProperties.BandType;
                        newBandParam.BProperties.ParameterValueType = bandInfo.PProperties.ParameterValueType;
                    }
                }
                else
                {
                    // A parameter that is none of the band kinds becomes a standard band
                    // parameter.
                    newFile.CreateParameter(BandTypes.StandardBand, out newParam);
                }

                var srcParameter = oldFile.BBMetaData[srcIndex];
                newParam.ParamTag.TagID = tagID[i];
                newParam.ParamTag.TagPrefix = GetTagPrefix();
                // The source's own signal type is kept here, while CopyTrendData uses the type
                // passed by its caller.
                newParam.SignalType = srcParameter.SignalType;
                newParam.PProperties.Name = srcParameter.ParamTag.Name;
                newParam.PProperties.ParameterValueType = srcParameter.PProperties.ParameterValueType;
                newParam.PProperties.UnitType = srcParameter.PProperties.UnitType;
                // Every black-box parameter is marked continuous, whatever the source held.
                newParam.TrendType = CONTINUOUS_TREND_TYPE;
                newParam.CreateFAges();
                newParam.FAges.MinFloat = srcParameter.FAges.MinFloat;
                newParam.FAges.MaxFloat = srcParameter.FAges.MaxFloat;
                newParam.IAges.MinInt = srcParameter.IAges.MinInt;
                newParam.IAges.MaxInt = srcParameter.IAges.MaxInt;
                newParam.PRegion.HaveHighAlarmLevel = srcParameter.PRegion.HaveHighAlarmLevel;
                newParam.PRegion.HaveHighWarningLevel = srcParameter.PRegion.HaveHighWarningLevel;
                newParam.PRegion.HaveLowAlarmLevel = srcParameter.PRegion.HaveLowAlarmLevel;
                newParam.PRegion.HaveLowWarningLevel = srcParameter.PRegion.HaveLowWarningLevel;
                newParam.PRegion.HighAlarmLevel = srcParameter.PRegion.HighAlarmLevel;
                newParam.PRegion.HighWarningLevel = srcParameter.PRegion.HighWarningLevel;
                newParam.PRegion.LowAlarmLevel = srcParameter.PRegion.LowAlarmLevel;
                newParam.PRegion.LowWarningLevel = srcParameter.PRegion.LowWarningLevel;
            }


            Zenledor.AstdFilesCommon.IDataRecord newRecord = default(Zenledor.AstdFilesCommon.IDataRecord), srcRecord = default(Zenledor.AstdFilesCommon.IDataRecord);

            // Maps each new file's tag ID to its column index. For example, new metadata [t7, t5]
            // gives {7→0, 5→1}.
            var dstTagID = new Dictionary<uint, uint>();
            for (uint i = 0; i < newFile.BBMetaData.Length; i++)
            {
                dstTagID.Add(newFile.BBMetaData[i].ParamTag.TagID, i);
            }

            // A new record is created for each source record and keeps the source's time. With
            // source columns [t5, t9, t7] and the map above, column 0 goes to 1, column 1 is
            // skipped, and column 2 goes to 0.
            for (uint i = 0; i < oldFile.RecordsCount; i++)
            {
                newFile.CreateRecord(out newRecord);
                oldFile.GetRecord(i, out srcRecord);

                newRecord.RecordTime = srcRecord.RecordTime;

                for (uint j = 0; j < oldFile.BBMetaData.Length; j++)
                {
                    if (!dstTagID.ContainsKey(oldFile.BBMetaData[j].ParamTag.TagID))
                        continue;

                    uint dstIndex = dstTagID[oldFile.BBMetaData[j].ParamTag.TagID];

                    // The value, its region and its validity are copied together, so a column in
                    // the new file never mixes data from two source columns.
                    newRecord.SetValue(dstIndex, srcRecord.GetValue(j));
                    newRecord.SetValueRegion(dstIndex, srcRecord.GetValueRegion(j));
                    newRecord.SetValueValidity(dstIndex, srcRecord.GetValueValidity(j));
                }
            }
        }

        /// <summary>
        /// Builds the new file's system identification from the machine's shop, optional division,
        /// plant and organisation. Codes are filled only when the machine row is found. Each name
        /// field gets a new 256-element sbyte array, so no name text is written here. SystemCode is
        /// set to 1 even when no row is found.
        /// </summary>
        private Astd3DataFileLib.ASTD3_SYSTEM_ID CreateSystemID(Guid machineID)
        {
            Astd3DataFileLib.ASTD3_SYSTEM_ID result = new Astd3DataFileLib.ASTD3_SYSTEM_ID();

            SqlCommand command = null;
            SqlDataReader reader = null;
            try
            {
                string commandText = @"SELECT
                SHOP.CODE AS SHOP_CODE, SHOP.NAME AS SHOP_NAME,
                ISNULL(DIVISION.ORDER_NUMBER, 0) AS DIVISION_CODE, ISNULL(DIVISION.NAME, '') AS DIVISION_NAME,
                PLANT.CODE AS PLANT_CODE, PLANT.NAME AS PLANT_NAME,
                ORG.CODE AS ORG_CODE, ORG.NAME AS ORG_NAME
                FROM TMACHINES MACHINE
                INNER JOIN TSHOPS SHOP ON SHOP.SHOP_ID = MACHINE.SHOP_ID
                LEFT JOIN TDIVISIONS DIVISION ON DIVISION.DIVISION_ID = SHOP.DIVISION_ID
                INNER JOIN TPLANTS PLANT ON PLANT.PLANT_ID = SHOP.PLANT_ID
                INNER JOIN TORGANIZATIONS ORG ON ORG.ORGANIZATION_ID = PLANT.ORGANIZATION_ID
                WHERE MACHINE.MACHINE_ID = @MACHINE_ID";

                command = new SqlCommand(commandText, m_SQLConnection);
                command.CommandTimeout = 0;
                command.Parameters.AddWithValue("@MACHINE_ID", machineID);
                reader = command.ExecuteReader();

                if (reader.Read())
                {
                    // Convert.ToUInt32 throws on negative codes. The exception leaves through the
                    // caller's catch, which deletes the new file.
                    result.WorkShopCode = Convert.ToUInt32(reader["SHOP_CODE"]);
                    result.DivisionCode = Convert.ToUInt32(reader["DIVISION_CODE"]);
                    result.PlantCode = Convert.ToUInt32(reader["PLANT_CODE"]);
                    result.OrganizationCode = Convert.ToUInt32(reader["ORG_CODE"]);
                    result.WorkShopName = new sbyte[256];
                    result.DivisionName = new sbyte[256];
                    result.PlantName = new sbyte[256];
                    result.OrganizationName = new sbyte[256];
                }
                result.SystemCode = 1;
                result.SystemName = new sbyte[256];
            }
            finally
            {
                if (command != null)
                {
                    command.Dispose();
                }
                if (reader != null)
                {
                    reader.Close();
                    reader.Dispose();
                }
            }

            return result;
        }

        /// <summary>
        /// Fills the new file's identifier from the machine row: a fresh SliceID for this
        /// conversion, the machine's Guid, its number and its name. If no row is found, the
        /// identifier is left unchanged.
        /// </summary>
        private void CreateTrendsID(Guid machineID, ITndID tndID)
        {
            SqlCommand command = null;

            SqlDataReader reader = null;
            try
            {
                string commandText = @"SELECT NUMBER, NAME 
                FROM TMACHINES WHERE MACHINE_ID = @MACHINE_ID";

                command = new SqlCommand(commandText, m_SQLConnection);
                command.CommandTimeout = 0;
                command.Parameters.AddWithValue("@MACHINE_ID", machineID);

                reader = command.ExecuteReader();
                if (reader.Read())
                {
                    tndID.SliceID = Guid.NewGuid();
                    tndID.MachineUniqID = machineID;
                    // NUMBER is parsed from its string form, so a null number would fail to
                    // convert.
                    tndID.MachineID = Convert.ToInt32(reader["NUMBER"].ToString());
                    tndID.MachineName = reader["NAME"].ToString();
                }
            }
            finally
            {
                if (command != null)
                {
                    command.Dispose();
                }
                if (reader != null)
                {
                    reader.Close();
                    reader.Dispose();
                }
            }
        }

        /// <summary>
        /// Builds the target file name from the machine's organisation, plant and shop codes, the
        /// measurement time down to the minute, and the machine number. The pattern is
        /// C{org}P{plant}W{shop}_{yyyyMMdd}_{HHmm}_{number}.tnd, used for both the trend and the
        /// black-box folders. If no row is found, the result is an empty string.
        /// </summary>
        private string GetFileName(Guid machineID, DateTime measurementTime)
        {
            string result = string.Empty;

            SqlCommand command = null;
            SqlDataReader reader = null;

            try
            {
                string commandText = @"SELECT
                ORGANIZATION.CODE AS ORG_CODE, PLANT.CODE AS PLANT_CODE, SHOP.CODE  AS SHOP_CODE,
                MACHINE.NUMBER AS MACHINE_NUMBER
                FROM TMACHINES MACHINE
                INNER JOIN TSHOPS SHOP ON SHOP.SHOP_ID = MACHINE.SHOP_ID
                INNER JOIN TPLANTS PLANT ON PLANT.PLANT_ID = SHOP.PLANT_ID
                INNER JOIN TORGANIZATIONS ORGANIZATION ON ORGANIZATION.ORGANIZATION_ID = PLANT.ORGANIZATION_ID
                WHERE MACHINE.MACHINE_ID = @MACHINE_ID";

                command = new SqlCommand(commandText, m_SQLConnection);
                command.CommandTimeout = 0;
                command.Parameters.AddWithValue("@MACHINE_ID", machineID);

                reader = command.ExecuteReader();
                if (reader.Read())
                {
                    result = string.Format("C{0}P{1}W{2}_{3}_{4}.tnd",
                                            reader["ORG_CODE"], reader["PLANT_CODE"], reader["SHOP_CODE"],
                                            measurementTime.ToString("yyyyMMdd_HHmm"), reader["MACHINE_NUMBER"]);
                }
            }
            finally
            {
                if (reader != null)
                {
                    reader.Close();
                    reader.Dispose();
                }
                if (command != null)
                {
                    command.Dispose();
                }
            }

            return result;
        }

        /// <summary>
        /// Turns the device number into a tag prefix by adding one. For example, m_DeviceNumber 0
        /// gives "D1" and 3 gives "D4".
        /// </summary>
        private string GetTagPrefix()
        {
            return "D" + (m_DeviceNumber + 1);
        }

        /// <summary>
        /// Turns the channel-to-tag map into ID-to-tag-range link records in the target file. For
        /// each channel, its tags are folded into ranges under its point ID (in tagIDKeys) and
        /// under its channel settings ID (in pointIDKeys). One link record is allocated for each
        /// range, and point ranges are written first, followed by settings ranges. For example, a
        /// channel with point P1, settings S1 and tags 10, 11, 12 and 20 gives P1:[10–12],
        /// P1:[20–20], S1:[10–12] and S1:[20–20], which is four links.
        /// </summary>
        private void GenerateIDLinks(Astd3TndBBFilesBase file, Dictionary<LinkedChannelInfo, List<uint>> IDS)
        {
            var pointIndex = new List<Guid>();
            var methodIndex = new List<Guid>();

            foreach (var channelInfo in IDS.Keys)
            {
                if (!pointIndex.Contains(channelInfo.PointId))
                {
                    pointIndex.Add(channelInfo.PointId);
                }
                if (!methodIndex.Contains(channelInfo.ChannelSettingsId))
                {
                    methodIndex.Add(channelInfo.ChannelSettingsId);
                }
            }

            //формируем промежуточный список соответствий, в котором ID является ключом
            //к нему будут прилеплены ренжи соответствий ID-тэг
            var tagIDKeys = new Dictionary<Guid, List<uint[]>>();
            // Keyed by channel settings ID despite its name, and filled with the same tag ranges
            // as tagIDKeys.
            var pointIDKeys = new Dictionary<Guid, List<uint[]>>();
            foreach (var item in IDS)
            {
                Guid pointID = item.Key.PointId;
                Guid methodID = item.Key.ChannelSettingsId;
                foreach (uint tagID in item.Value)
                {
                    //point to tag
                    AddParameterIDToRanges(tagIDKeys, tagID, pointID);
                    // Each tag is added under both keys, so the two dictionaries hold the same
                    // number of values in total but may split them into different ranges.
                    AddParameterIDToRanges(pointIDKeys, tagID, methodID);
                }
            }

            //определяем колличество нужных IASTDIDTagLink строк
            int linkCount = 0;
            // The link count must equal the total number of ranges, because SaveLinks fills the
            // array by index without checking its length.
            foreach (var ranges in tagIDKeys.Values)
            {
                linkCount += ranges.Count;
            }
            foreach (var ranges in pointIDKeys.Values)
            {
                linkCount += ranges.Count;
            }

            //создаем нужное колличество строк
            var links = file.CreateIDTagLinks((uint)linkCount);

            // SaveLinks advances this shared index, so the second call continues where the first
            // one stopped.
            int linkIndex = 0;

            SaveLinks(tagIDKeys, links, ref linkIndex);
            SaveLinks(pointIDKeys, links, ref linkIndex);
        }

        /// <summary>
        /// Adds a tag ID to the list of inclusive ranges kept for one ID, extending the first range
        /// it touches at either end, or else starting a one-value range. For example, with [10,12],
        /// adding 9 gives [9,12] and adding 13 gives [10,13]. Ranges are not merged afterwards:
        /// [10,10] and [12,12] plus 11 give [10,11] and [12,12]. A value already inside a range
        /// matches neither test and gets its own one-value range.
        /// </summary>
        private static void AddParameterIDToRanges(IDictionary<Guid, List<uint[]>> ranges, uint parameterID, Guid ID)
        {
            //если ключа нет, добавить
            if (!ranges.ContainsKey(ID))
            {
                // A new ID starts with an empty range list, so the first tag always creates a
                // range.
                ranges.Add(ID, new List<uint[]>());
            }

            //если есть диапазон
            // - если найден, изменить его
            // - если не найден, добавить новый
            bool added = false;
            // The left-edge test relies on uint wraparound: parameterID - range[0] equals
            // uint.MaxValue exactly when parameterID is one less than range[0]. For example, 9 -
            // 10 wraps to 4294967295. The arrays are changed in place, so the list sees the new
            // bounds.
            foreach (var range in ranges[ID])
            {
                //расширяем левую границу
                if (parameterID - range[0] == uint.MaxValue)
                {
                    range[0] = parameterID;
                    added = true;
                    break;
                }
                //расширяем правую границу
                if (parameterID - range[1] == 1)
                {
                    range[1] = parameterID;
                    added = true;
                    break;
                }
            }

            //добавляем новый диапазон
            if (!added)
            {
                // A new range starts and ends at the same tag.
                var range = new uint[2];
                range[0] = range[1] = parameterID;
                ranges[ID].Add(range);
            }
        }

        /// <summary>
        /// Writes one link for each range, with the key as ID, the range ends as begin and end
        /// tags, and the device prefix on both. startIndex is passed by reference so the calls can
        /// fill the array one after another. The array must have room for every range.
        /// </summary>
        private void SaveLinks(Dictionary<Guid, List<uint[]>> tags, IASTD3IDTagLink[] links, ref int startIndex)
        {
            foreach (KeyValuePair<Guid, List<uint[]>> item in tags)
            {
                foreach (var range in item.Value)
                {
                    links[startIndex].ID = item.Key;
                    links[startIndex].BeginTag.TagID = range[0];
                    links[startIndex].BeginTag.TagPrefix = GetTagPrefix();
                    links[startIndex].EndTag.TagID = range[1];
                    links[startIndex].EndTag.TagPrefix = GetTagPrefix();
                    startIndex++;
                }
            }
        }

        /// <summary>
        /// Copies only the families that contain at least one converted tag, and keeps their
        /// original order. Such a family is copied with all its members, including tags that were
        /// not converted. For example, families F0{1,2} and F1{7} with converted tags {2} give one
        /// family, F0, with members 1 and 2.
        /// </summary>
        private static void CopyFamilies(IList<IFamily> srcFamilies, Astd3TndBBFilesBase dstFile, ICollection<uint> convertedTags)
        {
            // выбираем только те, которые содержат хоть одно успешное сохраненное значение
            var indices = new List<int>();
            // The inner loop stops at the first converted member, so each family index is added at
            // most once.
            for (int i = 0; i < srcFamilies.Count; i++)
            {
                foreach (Tag member in srcFamilies[i].FamilyMembers)
                {
                    if (convertedTags.Contains(member.TagID))
                    {
                        indices.Add(i);
                        break;
                    }
                }
            }


            // The target families are allocated from the filtered count. Index i in the target
            // matches indices[i] in the source.
            dstFile.CreateFamilies((uint)indices.Count);
            for (int i = 0; i < indices.Count; i++)
            {
                int ndx = indices[i];

                dstFile.Families[i].FamilyProperties.Name = srcFamilies[ndx].FamilyProperties.Name;
                dstFile.Families[i].FamilyProperties.Comments = srcFamilies[ndx].FamilyProperties.Comments;
                dstFile.Families[i].FamilyProperties.Identifier = srcFamilies[ndx].FamilyProperties.Identifier;
                dstFile.Families[i].FamilyProperties.OrderNumer = srcFamilies[ndx].FamilyProperties.OrderNumer;

                dstFile.Families[i].CreateFamilyMembers((uint)srcFamilies[ndx].FamilyMembers.Length);

                for (int j = 0; j < srcFamilies[ndx].FamilyMembers.Length; j++)
                {
                    // Each member is assigned from the source family array at the same position.
                    dstFile.Families[i].FamilyMembers[j] = srcFamilies[ndx].FamilyMembers[j];
                }
            }
        }

        /// <summary>
        /// One row of a channel link query, used as the key of m_IDS. As a struct without its own
        /// equality, it compares all four fields, so two links that differ only in SignalType are
        /// separate keys.
        /// </summary>
        private struct LinkedChannelInfo
        {
            private Guid m_PointID;
            private Guid m_ChannelSettingsID;
            private int m_DeviceChannelNumber;
            private SignalTypes m_SignalType;
            public Guid PointId
            {
                get { return m_PointID; }
                set { m_PointID = value; }
            }
            public Guid ChannelSettingsId
            {
                get { return m_ChannelSettingsID; }
                set { m_ChannelSettingsID = value; }
            }
            public int DeviceChannelNumber
            {
                get { return m_DeviceChannelNumber; }
                set { m_DeviceChannelNumber = value; }
            }
            public SignalTypes SignalType
            {
                get { return m_SignalType; }
                set { m_SignalType = value; }
            }
        }

        /// <summary>
        /// Extracts only the first entry of a zip archive into the archive's folder, keeping the
        /// entry's file name but dropping any folder path inside the archive. File.Create
        /// overwrites a file of the same name. Returns the extracted path, or the zip path itself
        /// when the archive has no entries.
        /// </summary>
        private static string UnpackFile(string zipFileName)
        {
            string fileName = string.Empty;
            using (var zipInputStream = new ZipInputStream(File.OpenRead(zipFileName)))
            {
                ZipEntry entry = zipInputStream.GetNextEntry();
                if (entry != null)
                {
                    // The folder and the entry name are joined with a literal backslash.
                    // Path.GetFileName strips any folders stored in the entry name.
                    fileName = string.Format(@"{0}\{1}", Path.GetDirectoryName(zipFileName), Path.GetFileName(entry.Name));
                    using (FileStream fileStream = File.Create(fileName))
                    {
                        var buff = new byte[65535];
                        int size;
                        // Copies in blocks of up to 65535 bytes until Read returns 0. The final
                        // Write with a size of 0 writes nothing.
                        do
                        {
                            size = zipInputStream.Read(buff, 0, buff.Length);
                            fileStream.Write(buff, 0, size);
                        } while (size > 0);
                    }

                    return fileName;
                }
            }

            return zipFileName;
        }

        /// <summary>
        /// Holds the machine and the earliest and latest sample times that ConvertTrendFile gathers
        /// before it checks for overlaps and names the file.
        /// </summary>
        private struct MachineEventInfo
        {
            private Guid m_MachineID;
            private DateTime m_FirstTime;
            private DateTime m_LastTime;

            public Guid MachineID
            {
                get { return m_MachineID; }
                set { m_MachineID = value; }
            }

            public DateTime FirstTime
            {
                get { return m_FirstTime; }
                set { m_FirstTime = value; }
            }

            public DateTime LastTime
            {
                get { return m_LastTime; }
                set { m_LastTime = value; }
            }
        }
    }
}
