/*
 * Uploads one file from the client into a temporary cache through TransferFileToServerOperation,
 * then imports it with DatabaseStructureExporterImporter in the way chosen by m_ImportMode.
 * Afterwards it runs the restore_vde-xml-struct.meta script through DBScriptor. Receiving reports
 * progress in the 1..50 band, and the import maps its percentage into 50..100. Whatever the
 * outcome, the received file is deleted and Complete is called.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Threading;
using Zenledor.VDECommon;
using Zenledor.VDEDatabaseStructXml;
using Zenledor.VDEFacade;
using Zenledor.VDEConnectivity;

namespace Zenledor.VDESrv
{
    /// <summary>
    /// ²Ù×÷ÀàÐÍ - µ¼ÈëÊý¾Ý¿â½á¹¹»òÉè±¸ÐÍºÅÄ£°å
    /// </summary>
    internal class ImportDBStructureOperation : BaseOperation
    {
        #region Import Mode

        /// <summary>
        /// Chooses the importer method in DoOperation; a value not handled by the switch imports
        /// nothing, but the script still runs.
        /// </summary>
        protected readonly Zenledor.VDEFacade.ImportDBStructMode m_ImportMode;

        #endregion Import Mode

        #region Import Operation Members
        /// <summary>
        /// Ö´ÐÐ¿Í»§¶Ë²Ù×÷Ê±Ê¹ÓÃ
        /// </summary>
        protected AsyncOperation m_Operation;
        /// <summary>
        /// ÎÄ¼þ½ÓÊÕÍê³É
        /// </summary>
        protected readonly ManualResetEvent m_ReceiveDoneEvent;
        /// <summary>
        /// ´«ÊäÐÅÏ¢£¬¿Í»§¶Ë
        /// </summary>
        protected TransferFileToServerOperation m_TransferOperation;

        #endregion Import Operation Members

        public ImportDBStructureOperation(BaseOperation parentOperation, IDCObject_MainProperties contextObject, ImportDBStructMode importMode)
            : base(parentOperation, contextObject)
        {
            m_OperationName = ResourceLoaderStr.GetString("OpImportDBStructureName");
            m_ImportMode = importMode;
            m_ActivityName = ResourceLoaderStr.GetString("OpImportDBStructureName");
            m_ReceiveDoneEvent = new ManualResetEvent(false);
            m_OperationAction = OperationActionType.StructWrite;
            // A structure write, so it requests a structure-write block and E rights rather than a
            // data-write lock.
            m_CurrentHandler.RequestedBlockState = BlockState.BlockForStructWrite;
            m_CurrentHandler.Rights = ReqRights.E;
            m_UseSQL = true;
        }

        protected override void DoOperation(int numberToCheck, AsyncOperation asyncOp)
        {
            m_Operation = asyncOp;
            Exception error = null;
            string fileName = "";
            try
            {
                // Reports the start of receiving at 1%.
                SendProgress(1, m_Operation, ResourceLoaderStr.GetString("OpImportDBStructureDBGetFile"));

                #region ÎÄ¼þ½Ó¿Ú»ñÈ¡Ñùº¯Êý

                {
                    //Get FileCache
                    FileCache cache = new FileCache(CacheMode.Temporar);
                    // Expects exactly one file, with the 1..50 band for transfer progress.
                    m_TransferOperation = new TransferFileToServerOperation(this, m_ContextObject, cache.CachePath, 1, m_ReceiveDoneEvent, 1, 50);
                    m_TransferOperation.ProgressChanged += ReportProgress;
                    m_TransferOperation.OnProgressReportDelegate = ReportProgress;

                    m_TransferOperation.Initialize(m_Dispatcher, this.CurrentClientHandler);
                    m_TransferOperation.Start(null);

                    while (!m_ReceiveDoneEvent.WaitOne(300, true))
                    {
                        // On stop the transfer is cancelled and the loop breaks; execution
                        // continues to the error and file-count checks instead of returning.
                        if (IsStopped())
                        {
                            m_TransferOperation.Cancel();
                            break;
                        }
                    }
                    m_TransferOperation.ProgressChanged -= ReportProgress;

                    if (m_TransferOperation.OperationResult.Error != null)
                    {
                        throw new VDSrvException(m_TransferOperation.OperationResult.Error);
                    }
                }
                #endregion ÎÄ¼þ½Ó¿Ú»ñÈ¡Ñùº¯Êý

                // Nothing received ends the operation with a Fatal VDSrvException.
                if (m_TransferOperation.ReceivedFileNames.Count == 0)
                {
                    throw new VDSrvException(
                        m_CurrentHandler.CurrentClientHandler.ClientName, m_CurrentHandler.CurrentClientHandler.DBName,
                        m_OperationName, MessageType.Fatal, -1, m_OperationName,
                        ResourceLoaderStr.GetString("OpImportDBStructureDBErrorGetFile"), "", "", ReportType.MFL);
                }
                // Only the first received file is imported.
                fileName = m_TransferOperation.ReceivedFileNames[0];

                // The database's event log is passed to the importer as its log writer.
                IVDEventLog log = VDEventLogsProvider.EventLogs.OpenLog(m_ContextObject.DBName);
                DatabaseStructureExporterImporter importer = new DatabaseStructureExporterImporter(m_SQLConnection, m_ContextObject.DBName, (Zenledor.VDECommonSrv.IVDEventLogWriter)log);
                // The handler maps import progress into the upper half of the bar for the duration
                // of the import.
                importer.ProgressChanged += ImportProgressChanged;
                switch (m_ImportMode)
                {
                    case ImportDBStructMode.Database:
                        m_ActivityName = ResourceLoaderStr.GetString("OpImportDBStructureActivityDatabase");
                        importer.ImportDatabase(fileName);
                        break;
                    case ImportDBStructMode.ElementModels:
                        m_ActivityName = ResourceLoaderStr.GetString("OpImportDBStructureActivityElementModels");
                        importer.ImportElementModels(fileName);
                        break;
                    case ImportDBStructMode.MachineModels:
                        m_ActivityName = ResourceLoaderStr.GetString("OpImportDBStructureActivityMachineModels");
                        importer.ImportMachineModels(fileName);
                        break;
                    case ImportDBStructMode.PDModels:
                        m_ActivityName = ResourceLoaderStr.GetString("OpImportDBStructureActivityPortableDevices");
                        importer.ImportPortableDevices(fileName);
                        break;
                }
                importer.ProgressChanged -= ImportProgressChanged;

                DBScriptor scriptor = new DBScriptor(m_SQLConnection, "restore_vde-xml-struct.meta");
                // Steps through the script: ExecuteFirst, then ExecuteNext until it returns false.
                bool result = scriptor.ExecuteFirst();
                while (result)
                {
                    result = scriptor.ExecuteNext();
                }
            }
            catch (Exception ex)
            {
                error = ex;
                VDException.Report(error, m_CurrentHandler.CurrentClientHandler.ClientName, m_ContextObject.DBName);
            }
            finally
            {
                try
                {
                    // Deletion errors are swallowed, including the ArgumentException that
                    // File.Delete throws when no file was received and fileName is still empty.
                    File.Delete(fileName);
                }
                catch (Exception)
                {
                }
                // Complete runs last in every path, with the captured error or null.
                Complete(error, asyncOp);
            }
        }

        public override bool NextData(object userData)
        {
            // Data requests are handled by the transfer operation.
            return m_TransferOperation.NextData(userData);
        }

        #region ProgressReport
        private void ImportProgressChanged(object sender, ProgressEventArgs e)
        {
            // Maps the import's percentage into 50..100; for example, 60 gives 80.
            SendProgress(50 + e.Percent / 2, m_Operation, this.m_ActivityName);
        }
        /// <summary>
        /// Transfer progress is forwarded without rescaling, only renamed so the client sees this
        /// operation's name.
        /// </summary>
        protected void ReportProgress(object state)
        {
            OperationProgressChangedEventArgs e = state as OperationProgressChangedEventArgs;
            if (e != null)
            {
                e.Operation.OperationName = this.m_OperationName;
            }
            this.OnProgressChanged(e);
        }
        #endregion ProgressReport
    }
}
