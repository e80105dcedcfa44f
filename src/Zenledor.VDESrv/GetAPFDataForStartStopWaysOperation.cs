/*
 * Reads averaged amplitudes, phases and frequencies for each channel of one device APF data file,
 * keyed by the channel's direction. DoExecute first calls ReadFileName, which looks up the file
 * name stored for the given machine, point and machine event and prefixes it with the data
 * directory. ReadDeviceDataFile then opens that file read-only and fills m_Result. If no name is
 * stored, or the file is not on disk, a warning VDException is thrown. Every exception is reported
 * and rethrown, and GetResult returns whatever the dictionary holds.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using Astd3DataFileLib;
using Zenledor.Astd3DataFiles;
using Zenledor.DomainObjects;
using Zenledor.VDEConnectivity;
using Zenledor.VDEFacade;

namespace Zenledor.VDESrv
{
    internal sealed class GetAPFDataForStartStopWaysOperation : BaseOperation
    {
        private readonly Guid m_machineID = Guid.Empty;
        private readonly Guid m_pointID = Guid.Empty;
        private readonly Guid m_eventID = Guid.Empty;
        /// <summary>
        /// There is one entry per channel direction. Add throws if two channels of the file report
        /// the same direction.
        /// </summary>
        private readonly Dictionary<DirectionTypes, TrendsAPFDataDO> m_Result = new Dictionary<DirectionTypes, TrendsAPFDataDO>();

        public GetAPFDataForStartStopWaysOperation(
            BaseOperation parentOperation,
            IDCObject_MainProperties contextObject,
            Guid machineID, Guid pointID, Guid eventID)
            : base(parentOperation, contextObject)
        {
            m_OperationName = ResourceLoaderStr.GetString("GetAPFDataForStartStopWaysOperation");
            m_OperationAction = OperationActionType.DataRead;
            m_CurrentHandler.RequestedBlockState = BlockState.BlockForRead;
            m_CurrentHandler.Rights = ReqRights.R;
            m_UseSQL = true;
            m_machineID = machineID;
            m_pointID = pointID;
            m_eventID = eventID;
        }

        public override bool GetResult(out object Result)
        {
            Result = m_Result;
            return true;
        }

        public override void DoExecute()
        {
            try
            {
                string fileName = ReadFileName();
                // A null or empty name means the query found no file row for this machine, point
                // and event.
                if (!string.IsNullOrEmpty(fileName))
                {
                    if (File.Exists(fileName))
                    {
                        ReadDeviceDataFile(fileName);
                    }
                    else
                    {
                        VDException vde = new VDException(m_OperationName, MessageType.Warning, -1, "DoExecute", ResourceLoaderStr.GetString("OpGetAPFDataForStartStopWaysErrorCannotFindFile"), ReportType.MsgBox);
                        throw vde;
                    }
                }
                else
                {
                    VDException vde = new VDException(m_OperationName, MessageType.Warning, -1, "DoExecute", ResourceLoaderStr.GetString("OpGetAPFDataForStartStopWaysErrorNoDataInDB"), ReportType.MsgBox);
                    throw vde;
                }
            }
            catch (Exception exc)
            {
                // The warning exceptions thrown above also pass through here, so they are reported
                // before being rethrown.
                VDException.Report(exc, m_CurrentHandler.CurrentClientHandler.ClientName, m_ContextObject.DBName);
                throw;
            }
        }

        private string ReadFileName()
        {
            string fileName;
            // The third argument already carries its own separators, so the path has doubled
            // backslashes. For example, catalog "D:\Data" and database "Vib" give
            // "D:\Data\Vib\\DeviceAPF\\". The other APF operations and NotLinkedDataFilesWorker
            // build the same string, so they agree on the folder.
            string directoryName = string.Format("{0}\\{1}\\{2}\\", m_ContextObject.DBCatalog, m_SQLConnection.Database, "\\DeviceAPF\\");
            SqlCommand command = null;
            try
            {
                command = new SqlCommand(
                @"SELECT FI.FILENAME 
                FROM TMEASUREMENT_FILES_INFO FI 
		        JOIN TMEASUREMENTS MS ON FI.MEASUREMENT_ID = MS.MEASUREMENT_ID 
                JOIN TMACHINE_EVENTS ME ON MS.MACHINE_EVENT_ID = ME.MACHINE_EVENT_ID 
                WHERE
                    ME.MACHINE_ID = @MACHINE_ID AND MS.POINT_ID = @POINT_ID 
                    AND ME.MACHINE_EVENT_ID = @MACHINE_EVENT_ID", m_SQLConnection);
                command.Parameters.AddWithValue("@MACHINE_ID", m_machineID);
                command.Parameters.AddWithValue("@POINT_ID", m_pointID);
                command.Parameters.AddWithValue("@MACHINE_EVENT_ID", m_eventID);

                // A CommandTimeout of 0 lets the query run with no time limit.
                command.CommandTimeout = 0;
                // ExecuteScalar returns the first column of the first row, so only one file is
                // used when several rows match. With no rows it returns null, and the cast keeps
                // it null.
                fileName = (string)command.ExecuteScalar();
                if (!string.IsNullOrEmpty(fileName))
                {
                    // The stored name is relative to the DeviceAPF folder of this database.
                    fileName = directoryName + fileName;
                }
            }
            finally
            {
                if (command != null) { command.Dispose(); }
            }
            return fileName;
        }

        private void ReadDeviceDataFile(string FileName)
        {
            Astd3APFDeviceDataFile2 file = null;

            try
            {
                file = new Astd3APFDeviceDataFile2();
                file.Open(FileName, E_ASTD3_FILE_OPEN_MODE.APF_FO_READONLY);

                // The loop builds one TrendsAPFDataDO per channel, and each one copies the
                // file-level first time, unit type and value type.
                for (int i = 0; i < file.ChannelsCount; i++)
                {
                    TrendsAPFDataDO fileData = new TrendsAPFDataDO();
                    fileData.FirstTime = file.FirstTime;
                    fileData.ParamProps = new ParameterProperties();
                    fileData.ParamProps.UnitType = file.UnitType;
                    fileData.ParamProps.ParameterValueType = file.ValueType;
                    fileData.ParamRegionProps = new ParamRegionProperties();

                    // Only averaged values are read. The first index is fixed at 0 and the channel
                    // index is narrowed to ushort.
                    fileData.AvgAmplitudes = file.Data.GetAmpl(APFValueType.vtAveraged, (ushort) 0, (ushort) i);
                    fileData.AvgPhases = file.Data.GetPhase(APFValueType.vtAveraged, (ushort) 0, (ushort) i);

                    fileData.Frequencies = file.Data.GetFrequency((ushort) 0, (ushort) i);
                    m_Result.Add(file.Direction[i], fileData);
                }
            }
            finally
            {
                if (file != null)
                {
                    // Close runs in finally, so the file is released even when reading a channel
                    // throws.
                    file.Close();
                }
            }
        }
    }
}
