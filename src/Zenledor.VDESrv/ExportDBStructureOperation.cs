/*
 * Exports the database structure to a temporary XML file in the service data-transfer cache, then
 * hands that file to a child TransferFileFromServer operation that sends it to the client.
 * Progress is split in two halves: the export reports 0–50 by halving its own percent, and the
 * transfer reports 50–100. DoOperation blocks, polling a ManualResetEvent shared with the
 * transfer, and cancels the transfer if this operation is stopped. The temporary file is deleted
 * in a finally block, and Complete is called with any error. GetResult reads the transfer
 * operation's result, so it only has one after DoOperation has created that transfer.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.ComponentModel;

using System.Threading;
using System.IO;

using Zenledor.VDEFacade;
using Zenledor.VDECommonSrv;
using Zenledor.VDECommon;
using Zenledor.VDEConnectivity;
using Zenledor.VDEDatabaseStructXml;

using Zenledor.VDFObjects;


#endregion

namespace Zenledor.VDESrv
{
    /// <summary>
    /// Represents class that export database structure into XML file.
    /// </summary>
    class ExportDBStructureOperation : BaseOperation
    {
        /// <summary>
        /// The transfer operation signals this event when sending ends; DoOperation resets it
        /// before starting the transfer and then waits on it.
        /// </summary>
        protected readonly ManualResetEvent m_SendDoneEvent;
        protected AsyncOperation m_Operation;
       
        /// <summary>
        /// Name of database structure file
        /// </summary>
        protected readonly string m_XMLFileName;
        /// <summary>
        /// Export database structure mode
        /// </summary>
        protected readonly ExportDBStructMode m_ExportMode;

        /// <summary>
        /// Client-side operation,for transfer database structure file
        /// </summary>
        protected TransferFileFromServer m_TransferOperation;
        

        /// <summary>
        /// Constructor 
        /// </summary>
        /// <param name="parentOperation">Parent operation</param>
        /// <param name="contextObject">Context object</param>
        /// <param name="exportMode"> export mode</param>
        public ExportDBStructureOperation(BaseOperation parentOperation, IDCObject_MainProperties contextObject,ExportDBStructMode exportMode)
            : base(parentOperation, contextObject)
        {
            m_OperationName = ResourceLoaderStr.GetString("OpExportDBStructureName");
            m_ExportMode = exportMode;
            m_ActivityName = ResourceLoaderStr.GetString("OpExportDBStructureToFile");

            // Created unsignalled, so the wait in DoOperation does not pass before a transfer sets
            // it.
            m_SendDoneEvent = new ManualResetEvent(false);

            // A fresh cache file name per operation; DoOperation's finally deletes the file
            // whether export and transfer succeed or fail.
            FileCache cache = new FileCache(CacheMode.ServiceDataTransfer);
            m_XMLFileName = cache.GetTempFileNameInCache;
                   
            m_OperationAction = OperationActionType.StructRead;
            m_CurrentHandler.RequestedBlockState = BlockState.BlockForStructRead;
            m_CurrentHandler.Rights = ReqRights.E;

            // Always use SQL
            m_UseSQL = true;

        }

        #region Overrides

        protected override void DoOperation(int numberToCheck, AsyncOperation asyncOp)
        {
            m_Operation = asyncOp;
            Exception error = null;

            m_IsHaveResults = false;

            try
            {
                //Start export DB
                IVDEventLog eventLog = VDEventLogsProvider.EventLogs.OpenLog(m_ContextObject.DBName);
                DatabaseStructureExporterImporter Exporter = new DatabaseStructureExporterImporter(m_SQLConnection, m_ContextObject.DBName, (IVDEventLogWriter)eventLog);

                Exporter.ProgressChanged += new DatabaseStructureExporterImporter.ProgressChangedDelegate(ExportProgressChanged);

                // Only WholeDatabase performs an export; any other mode falls through without
                // writing the file before the transfer starts.
                switch (m_ExportMode)
                {
                    case ExportDBStructMode.WholeDatabase:
                        m_ActivityName = ResourceLoaderStr.GetString("OpExportDBStructureActivityDatabase");
                        Exporter.ExportDatabase(m_XMLFileName);
                        break;

                }
                // Removing a new delegate works because delegates compare equal by target and
                // method.
                Exporter.ProgressChanged -= new DatabaseStructureExporterImporter.ProgressChangedDelegate(ExportProgressChanged);

                // Reset so that only a signal from the transfer started below ends the wait loop.
                m_SendDoneEvent.Reset();
                
                // Marks the end of the export half at 50 percent.
                SendProgress(50, m_Operation, m_ActivityName);

                List<string> fileNames = new List<string>(1);
                fileNames.Add(m_XMLFileName);
                // The 50 and 100 arguments are the progress range the transfer reports within,
                // continuing from the export half.
                m_TransferOperation = new TransferFileFromServer(this, m_ContextObject, fileNames, m_SendDoneEvent, 50, 100);
                m_TransferOperation.ProgressChanged += ReportProgress;
                m_TransferOperation.Initialize(m_Dispatcher, CurrentClientHandler);
                m_TransferOperation.Start(null);
                // True only while the transfer is running; it is cleared again right after the
                // wait loop.
                m_IsHaveResults = true;
                // Wakes every 300 ms to check IsStopped; on stop, the transfer is cancelled and
                // the loop exits without waiting for the event.
                while (!m_SendDoneEvent.WaitOne(300, true))
                {

                    if (IsStopped())
                    {
                        m_TransferOperation.Cancel();
                        break;
                    }

                }
                m_IsHaveResults = false;

                m_TransferOperation.ProgressChanged -= ReportProgress;

                // A transfer error is wrapped and thrown so that the catch below reports it and
                // passes it to Complete.
                if (m_TransferOperation.OperationResult.Error != null)
                {
                    error = new VDSrvException(m_TransferOperation.OperationResult.Error);
                    throw error;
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
                    // Deletion failures are swallowed so Complete is still reached.
                    File.Delete(m_XMLFileName);
                }
                catch (Exception)
                {
                }

                m_IsHaveResults = false;
                Complete(error, asyncOp);
            }
        }
        #endregion

        #region IVDEServiceProvider Members

        /// <summary>
        /// Get result of this operation
        /// </summary>
        /// <param name="Result">Result object</param>
        /// <returns>True if RxBuffer is correct</returns>
        public override bool GetResult(out object Result)
        {
            return m_TransferOperation.GetResult(out Result);
        }

        #endregion

        #region Private Methods

        private void ReportProgress(object state)
        {
            OperationProgressChangedEventArgs progress = state as OperationProgressChangedEventArgs;
            if (progress != null)
            {
                // The reported operation name is replaced with this export's name, so the client
                // sees the export rather than the child transfer.
                progress.Operation.OperationName = m_OperationName;
            }
            // Called even when state is not OperationProgressChangedEventArgs, in which case null
            // is passed on.
            OnProgressChanged(progress);
        }

        protected void ReportOperationCompleted(object operationState)
        {
            OperationAsyncCompletedEventArgs completedState = operationState as OperationAsyncCompletedEventArgs;
            OnOperationCompleted(completedState);
        }
        private void ExportProgressChanged(object sender, ProgressEventArgs e)
        {
            // Maps export progress into 0–50, e.g. an export percent of 80 is sent as 40.
            SendProgress((int)(e.Percent * 0.5), m_Operation, m_ActivityName);

        }
        #endregion
    }
}
