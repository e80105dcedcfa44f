/*
 * Imports one measurement data file into the database as an asynchronous, write-blocking
 * operation. DoOperation opens a transactional SQL connection, reinitializes the inspection
 * metadata with it, and detects the file format. It then opens the file read-only and hands it to
 * the importer class for that format, and the first route's type further splits route files. Each
 * Import helper logs begin and end messages around the import and replaces m_Result with the
 * importer's result, which GetResult returns. ReportProgress maps the progress values it receives
 * into the band given to the constructor, and the finally blocks close the file, dispose the
 * connection and call Complete.
 */
using System;
using System.Collections.Generic;
using System.Text;

using Astd3DataFileLib;
using Zenledor.AstdFilesCommon;
using Zenledor.AstdFilesCommon.Astd2Inspection;
using Zenledor.Astd3DataFiles;
using Zenledor.DomainObjects;
using Zenledor.VDEConnectivity;
using Zenledor.VDEDataArrayFilesManager;
using Zenledor.VDEFacade;
using Zenledor.VDESrv.Operations.StoreInspection2DB;

namespace Zenledor.VDESrv
{
    internal class StoreInspection2DBOperation : BaseOperation
    {
        private System.ComponentModel.AsyncOperation m_AsyncOperation;
        /// <summary>
        /// Bounds of the overall progress band this operation reports into. The defaults are 20 and
        /// 100, and the constructor overrides each one when given a positive value.
        /// </summary>
        int STORE_INSP_PROGRESS_BEGIN = 20;
        int STORE_INSP_PROGRESS_END = 100;

        /// <summary>
        /// Path of the data file. Its detected type alone selects the importer in DoOperation.
        /// </summary>
        private readonly string m_FileName = "";
        /// <summary>
        /// Used only for regular route files, where it is loaded as extra data for RouteImporter.
        /// </summary>
        private readonly string m_FollowUpFileName = String.Empty;

        private readonly RefTableUnits m_RefTableUnits;
        private readonly RefTableDirections m_RefTableDirections;

        /// <summary>
        /// Starts as an empty result from the constructor and is replaced by the importer's result
        /// after a completed import. The unknown-format branch sets ErrorExists on the initial
        /// instance.
        /// </summary>
        private StoreInspectionResult m_Result;
        private readonly MessageWriter m_MessageWriter;

        /// <summary>
        /// Created at the start of DoOperation and disposed in its finally block. Both the metadata
        /// and the importer share it.
        /// </summary>
        private SQLTransactConnection m_TransactConnection;

        private readonly IFloatDataArrayFileManager m_WaveDataManager;

        /// <summary>
        /// The out parameter machineEventsIDList is always set to null here. Event IDs are
        /// available only through GetResult after the operation runs.
        /// </summary>
        public StoreInspection2DBOperation(BaseOperation parentOperation, IDCObject_MainProperties contextObject,
                                            string inspectionFileName, string followUpFileName,
                                            out System.Collections.Generic.List<Guid> machineEventsIDList, 
                                            int progressLvlBegin, int progressLvlEnd)
            : base(parentOperation, contextObject)
        {
            machineEventsIDList = null;

            m_FileName = inspectionFileName;
            m_FollowUpFileName = followUpFileName;


            // The same wave data manager is passed to every importer that DoOperation builds.
            m_WaveDataManager = m_ContextDataManage.WavesDataManager;

            m_Result = new StoreInspectionResult();

            m_OperationAction = OperationActionType.DataWrite;

            // Together with m_OperationAction and m_UseSQL, this marks the operation as a data
            // write that needs a write block, W rights and an SQL connection.
            m_CurrentHandler.RequestedBlockState = BlockState.BlockForWrite;
            m_CurrentHandler.Rights = ReqRights.W;

            m_UseSQL = true;

            m_RefTableUnits = contextObject.ReferenseTable.UnitsTables;
            m_RefTableDirections = contextObject.ReferenseTable.DirectionTypes;

            m_OperationName = 
                ResourceLoaderStr.GetString("StoreInspection2DBOperation_OpName");


            m_MessageWriter = new MessageWriter(contextObject.DBName);
            m_MessageWriter.OperationName = m_OperationName;
            // The user name comes from the parent operation's client when there is a parent,
            // otherwise from this operation's own handler.
            m_MessageWriter.UserName = (parentOperation != null) ?
                    parentOperation.CurrentClientHandler.ClientName :  m_CurrentHandler.CurrentClientHandler.ClientName;

            // Only positive arguments override a default, and each is capped at 100. The two are
            // set independently, so begin 30 with end 0 gives the band 30 to 100.
            if (progressLvlBegin > 0)
                STORE_INSP_PROGRESS_BEGIN = Math.Min(100, progressLvlBegin);
            if (progressLvlEnd > 0)
                STORE_INSP_PROGRESS_END = Math.Min(100, progressLvlEnd);
        }

        protected override void DoOperation(int numberToCheck, System.ComponentModel.AsyncOperation asyncOp)
        {
            Exception error = null;

            // Stored before any import starts, so every ReportProgress call sends progress through
            // this same AsyncOperation.
            m_AsyncOperation = asyncOp;

            try
            {
                // One transactional connection wraps m_SQLConnection. The metadata and whichever
                // importer runs both use it.
                m_TransactConnection = new SQLTransactConnection(m_SQLConnection);

                var metaData = m_ContextDataManage.MetaDataForInspections;
                // The metadata must be reinitialized with the new connection, handler and writer
                // before an importer receives it.
                metaData.ReInitialize(m_TransactConnection, m_CurrentHandler, m_MessageWriter);

                // A type that has no case below falls to the default branch, which logs an
                // invalid-format error instead of throwing.
                Astd3DataFileTypes fileType = new CheckFileType().GetFileType(m_FileName);

                switch (fileType)
                {
                    // Every case follows the same pattern: create the reader, open it read-only,
                    // build the matching importer, import, and release the reader in finally even
                    // when the import throws.
                    case Astd3DataFileTypes.ASTD3_INSPECTION_FILE:
                        {
                            Astd3InspectionFile od = null;

                            try
                            {
                                od = new Astd3InspectionFile();
                                od.Open(m_FileName, E_ASTD3_FILE_OPEN_MODE.ASTD3_FILE_OPEN_READ_ONLY);

                                var deviceImporter = new DeviceImporter(m_TransactConnection, metaData,
                                                            m_RefTableUnits, m_RefTableDirections, m_MessageWriter,
                                                            this, m_WaveDataManager);
                                ImportDevice(deviceImporter, od);
                            }
                            finally
                            {
                                // The null check covers a failure in the constructor. A failure in
                                // Open still reaches Close.
                                if (od != null) od.Close();
                            }
                        }
                        break;
                    case Astd3DataFileTypes.ASTD2_INSPECTION_FILE:
                        {
                            Astd2Inspection astd2Inspection = null;

                            try
                            {
                                astd2Inspection = new Astd2Inspection();
                                // ASTD2 files are loaded with Load rather than opened, and are
                                // released with UnLoad.
                                astd2Inspection.Load(m_FileName);

                                var importer = new Astd2Importer(m_TransactConnection, metaData,
                                                            m_RefTableUnits, m_RefTableDirections, m_MessageWriter,
                                                            this, m_WaveDataManager);
                                ImportAstd2(importer, astd2Inspection);
                            }
                            finally
                            {
                                if (astd2Inspection != null) astd2Inspection.UnLoad();
                            }
                        }
                        break;
                    case Astd3DataFileTypes.ASTD3_ROUTE_FILE:
                        {
                            Astd3RouteFile rf = null;

                            try
                            {
                                rf = new Astd3RouteFile();
                                rf.Open(m_FileName, E_ASTD3_FILE_OPEN_MODE.ASTD3_FILE_OPEN_READ_ONLY);

                                var rData = rf.Routes;
                                // A route file with no routes imports nothing and raises no error.
                                // Otherwise only the first route's type decides the importer for
                                // the whole file.
                                if (rData != null && rData.Length > 0)
                                {
                                    // RouteType.OurLongSignalsMultiplex falls to the default
                                    // branch, so such files import nothing and raise no error.
                                    switch (ClassifyRoute(rf.Routes[0]))
                                    {
                                        case RouteType.OurLongSignals:
                                            {
                                                var importer = new LSImporter(m_TransactConnection, metaData,
                                                            m_RefTableUnits, m_RefTableDirections, m_MessageWriter,
                                                            this, m_WaveDataManager);
                                                ImportLS(importer, rf);
                                            }
                                            break;
                                        case RouteType.OurRegular:
                                            {
                                                var importer = new RouteImporter(m_TransactConnection, metaData,
                                                            m_RefTableUnits, m_RefTableDirections, m_MessageWriter,
                                                            this, m_WaveDataManager);
                                                // Regular routes are the only case that also
                                                // receives the follow-up file name.
                                                ImportRoute(importer, rf, m_FollowUpFileName);
                                            }
                                            break;
                                        case RouteType.Other:
                                            {
                                                var importer = new ORPImporter(m_TransactConnection, metaData,
                                                            m_RefTableUnits, m_RefTableDirections, m_MessageWriter,
                                                            this, m_WaveDataManager);
                                                ImportORP(importer, rf);
                                            }
                                            break;
                                        default:
                                            break;
                                    }
                                }
                            }
                            finally
                            {
                                if (rf != null) rf.Close();
                            }
                        }
                        break;
                    case Astd3DataFileTypes.ASTD3_VD_INSPECTION_FILE:
                        {
                            Astd3VDInspectionFile inspFile = null;

                            try
                            {
                                inspFile = new Astd3VDInspectionFile();
                                inspFile.Open(m_FileName, E_ASTD3_FILE_OPEN_MODE.ASTD3_FILE_OPEN_READ_ONLY);

                                var importer = new InspImporter(m_TransactConnection, metaData,
                                                            m_RefTableUnits, m_RefTableDirections, m_MessageWriter,
                                                            this, m_WaveDataManager);
                                ImportInspection(importer, inspFile);
                            }
                            finally
                            {
                                if (inspFile != null) inspFile.Close();
                            }
                        }
                        break;
                    case Astd3DataFileTypes.ASTD3_APF_DEVICE_FILE:
                        {
                            Astd3APFDeviceDataFile2 odFile = null;

                            try
                            {
                                odFile = new Astd3APFDeviceDataFile2();
                                odFile.Open(m_FileName, E_ASTD3_FILE_OPEN_MODE.ASTD3_FILE_OPEN_READ_ONLY);

                                // APF and bump-test importers also receive the database catalog,
                                // the client's database name and the data file path.
                                var importer = new APFImporter(m_TransactConnection, metaData,
                                                            m_RefTableUnits, m_RefTableDirections, m_MessageWriter,
                                                            this, m_WaveDataManager,
                                                            m_ContextObject.DBCatalog, m_CurrentHandler.CurrentClientHandler.DBName, m_FileName);
                                ImportAPF(importer, odFile);
                            }
                            finally
                            {
                                if (odFile != null) odFile.Close();
                            }
                        }
                        break;
                    case Astd3DataFileTypes.ASTD3_BUMPTEST_FILE:
                        {
                            Astd3BumpDeviceDataFile odFile = null;

                            try
                            {
                                odFile = new Astd3BumpDeviceDataFile();
                                odFile.Open(m_FileName, E_ASTD3_FILE_OPEN_MODE.ASTD3_FILE_OPEN_READ_ONLY);

                                var importer = new BumpTestImporter(m_TransactConnection, metaData,
                                                            m_RefTableUnits, m_RefTableDirections, m_MessageWriter,
                                                            this, m_WaveDataManager,
                                                            m_ContextObject.DBCatalog, m_CurrentHandler.CurrentClientHandler.DBName, m_FileName);
                                ImportBumpTest(importer, odFile);
                            }
                            finally
                            {
                                if (odFile != null) odFile.Close();
                            }
                        }
                        break;
                    default:
                        {
                            // No exception is thrown here, so Complete later receives a null error
                            // and the caller finds the problem only through ErrorExists in the
                            // result.
                            m_MessageWriter.WriteError(
                                            ResourceLoaderStr.GetString("StoreInspection2DBOperation_InvalidDataFormat"), "", "");
                            m_Result.ErrorExists = true;
                        }
                        break;
                }

                // Sent after whichever branch ran, including those that import nothing. The value
                // passes through ReportProgress's mapping, so the default band 20 to 100 sends
                // 100.
                ReportProgress(STORE_INSP_PROGRESS_END, m_ActivityName);
            }
            catch (Exception exc)
            {
                // The exception is passed to Complete rather than rethrown, so the asynchronous
                // caller receives it.
                error = exc;
            }
            finally
            {
                // The connection is disposed before Complete, whether the import succeeded or
                // failed.
                if (m_TransactConnection != null)
                    m_TransactConnection.Dispose();

                Complete(error, asyncOp);
            }
        }
        /// <summary>
        /// m_Result is non-null from the constructor on. This returns false only when the last
        /// importer's GetImportResults returned null.
        /// </summary>
        public override bool GetResult(out object Result)
        {
            Result = m_Result;
            return (Result != null);
        }

        public void ReportProgress(int nProgress, string activityName)
        {
            // Values outside 0 to 100 are clamped first. With the default band, 150 becomes 100
            // and maps to 100.
            nProgress = Math.Min(100, Math.Max(0, nProgress));

            // Linear mapping into the band, truncated to int by the cast. With begin 20 and end
            // 100, nProgress 50 gives 20 + 80 × 0.5 = 60.
            float dataLoadingProgress = STORE_INSP_PROGRESS_BEGIN + 
                            (STORE_INSP_PROGRESS_END - STORE_INSP_PROGRESS_BEGIN) * (nProgress / 100f);

            SendProgress((int)dataLoadingProgress, m_AsyncOperation, activityName);
        }

        /// <summary>
        /// Maps the device route type to the importer kind. Interpolation routes count as plain
        /// long signals only when OrderNumer is -1. Any other route type counts as Other.
        /// </summary>
        static private RouteType ClassifyRoute(IRouteData route)
        {
            // Every branch of the switch overwrites this, so Undefined is never returned.
            RouteType type = RouteType.Undefined;

            switch (route.RouteType)
            {
                case RouteTypes.OurRouteTypeAsInTachometer:
                    type = RouteType.OurRegular;
                    break;
                case RouteTypes.Interpolation:
                    type = (route.Properties.OrderNumer == -1) ? RouteType.OurLongSignals : RouteType.OurLongSignalsMultiplex;
                    break;
                default:
                    type = RouteType.Other;
                    break;
            }

            return type;
        }
        /// <summary>
        /// Every import helper runs the same order. It sets the message source first so the begin
        /// and end messages carry it, logs begin, imports, takes the importer's result, and logs
        /// end. If Import throws, the end message is not written and m_Result keeps its previous
        /// value.
        /// </summary>
        private void ImportDevice(DeviceImporter importer, Astd3InspectionFile data)
        {
            m_MessageWriter.Source = ResourceLoaderStr.GetString("StoreInspection2DBOperation_OpInspFromOD");

            m_MessageWriter.WriteMessage(
                                ResourceLoaderStr.GetString("StoreInspection2DBOperation_BeginMessage"));

            importer.Import(data);

            m_Result = importer.GetImportResults();

            m_MessageWriter.WriteMessage(
                            ResourceLoaderStr.GetString("StoreInspection2DBOperation_ENDMessage"));
        }

        /// <summary>
        /// Same sequence as ImportDevice for ASTD2 inspection files, with its own message source.
        /// </summary>
        private void ImportAstd2(Astd2Importer importer, Astd2Inspection data)
        {
            m_MessageWriter.Source = ResourceLoaderStr.GetString("StoreInspection2DBOperation_OpInspFromFileASTD2");

            m_MessageWriter.WriteMessage(
                                ResourceLoaderStr.GetString("StoreInspection2DBOperation_BeginMessage"));

            importer.Import(data);

            m_Result = importer.GetImportResults();

            m_MessageWriter.WriteMessage(
                            ResourceLoaderStr.GetString("StoreInspection2DBOperation_ENDMessage"));
        }

        /// <summary>
        /// Same sequence as ImportDevice, except that the follow-up file is loaded first and passed
        /// to the importer with the routes.
        /// </summary>
        private void ImportRoute(RouteImporter importer, Astd3RouteFile data, string extraDataFileName)
        {
            m_MessageWriter.Source = ResourceLoaderStr.GetString("StoreInspection2DBOperation_OpInspFromRoute");

            m_MessageWriter.WriteMessage(
                                ResourceLoaderStr.GetString("StoreInspection2DBOperation_BeginMessage"));

            // extra-data
            IHMDataGroupDO extraData;
            // Any exception while loading the follow-up file is swallowed, and the routes are
            // imported with null extra data, so a load failure never stops the route import.
            try
            {
                HMData h = new HMData();
                h.Load(extraDataFileName);
                extraData = h.DataGroupDO;
            }
            catch { extraData = null; }

            importer.Import(data, extraData);

            m_Result = importer.GetImportResults();

            m_MessageWriter.WriteMessage(
                            ResourceLoaderStr.GetString("StoreInspection2DBOperation_ENDMessage"));
        }

        /// <summary>
        /// Same sequence as ImportDevice for route files whose first route type is not handled by
        /// the other route importers.
        /// </summary>
        private void ImportORP(ORPImporter importer, Astd3RouteFile data)
        {
            m_MessageWriter.Source = ResourceLoaderStr.GetString("StoreInspection2DBOperation_OpOR");

            m_MessageWriter.WriteMessage(
                                ResourceLoaderStr.GetString("StoreInspection2DBOperation_BeginMessage"));

            importer.Import(data);

            m_Result = importer.GetImportResults();

            m_MessageWriter.WriteMessage(
                            ResourceLoaderStr.GetString("StoreInspection2DBOperation_ENDMessage"));
        }

        /// <summary>
        /// Same sequence as ImportDevice for interpolation route files whose first route has
        /// OrderNumer -1.
        /// </summary>
        private void ImportLS(LSImporter importer, Astd3RouteFile data)
        {
            m_MessageWriter.Source = ResourceLoaderStr.GetString("StoreInspection2DBOperation_OpLongSignals");

            m_MessageWriter.WriteMessage(
                                ResourceLoaderStr.GetString("StoreInspection2DBOperation_BeginMessage"));

            importer.Import(data);

            m_Result = importer.GetImportResults();

            m_MessageWriter.WriteMessage(
                            ResourceLoaderStr.GetString("StoreInspection2DBOperation_ENDMessage"));
        }

        /// <summary>
        /// Same sequence as ImportDevice for VD inspection files.
        /// </summary>
        private void ImportInspection(InspImporter importer, Astd3VDInspectionFile data)
        {
            m_MessageWriter.Source = ResourceLoaderStr.GetString("StoreInspection2DBOperation_OpInspFromFile");

            m_MessageWriter.WriteMessage(
                                ResourceLoaderStr.GetString("StoreInspection2DBOperation_BeginMessage"));

            importer.Import(data);

            m_Result = importer.GetImportResults();

            m_MessageWriter.WriteMessage(
                            ResourceLoaderStr.GetString("StoreInspection2DBOperation_ENDMessage"));
        }

        /// <summary>
        /// Same sequence as ImportDevice for APF device files. The importer was built with the
        /// catalog, database name and file path.
        /// </summary>
        private void ImportAPF(APFImporter importer, Astd3APFDeviceDataFile2 data)
        {
            m_MessageWriter.Source = ResourceLoaderStr.GetString("StoreInspection2DBOperation_DeviceAPFFromFile");

            m_MessageWriter.WriteMessage(
                                ResourceLoaderStr.GetString("StoreInspection2DBOperation_BeginMessage"));

            importer.Import(data);

            m_Result = importer.GetImportResults();

            m_MessageWriter.WriteMessage(
                            ResourceLoaderStr.GetString("StoreInspection2DBOperation_ENDMessage"));
        }

        /// <summary>
        /// Same sequence as ImportDevice for bump-test device files. The importer was built with
        /// the catalog, database name and file path.
        /// </summary>
        private void ImportBumpTest(BumpTestImporter importer, Astd3BumpDeviceDataFile data)
        {
            m_MessageWriter.Source = ResourceLoaderStr.GetString("StoreInspection2DBOperation_BumpTestFromFile");

            m_MessageWriter.WriteMessage(
                                ResourceLoaderStr.GetString("StoreInspection2DBOperation_BeginMessage"));

            importer.Import(data);

            m_Result = importer.GetImportResults();

            m_MessageWriter.WriteMessage(
                            ResourceLoaderStr.GetString("StoreInspection2DBOperation_ENDMessage"));
        }
    }
}
