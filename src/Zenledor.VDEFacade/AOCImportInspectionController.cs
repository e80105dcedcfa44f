/*
 * Drives a stepwise upload of inspection data files to the server as an asynchronous operation.
 * The constructor wraps the file names in a FileTransferCollection. It then asks the remote
 * file-operations object to start ImportInspectionsDataToDB with the manual-data flag, the number
 * of transfer files and the source. It overrides the AsyncOperationController hooks: PutNexData
 * sends the next block read from the collection, GetOperationResult stores the returned list, and
 * OnStateChanged keeps the final error.
 */
using System;
using System.Collections.Generic;

namespace Zenledor.VDEFacade
{
    /// <summary>
    /// Контроллер пошаговых операций импорта ASD-файла
    /// </summary>
    internal sealed class AOCImportInspectionController : AsyncOperationController
    {
        /// <summary>
        /// Stays null until GetOperationResult gets a result from the operation.
        /// </summary>
        List<ImportFileResultDO> m_OperationResult;
        /// <summary>
        /// Set only from a finalised state; null means no error was reported.
        /// </summary>
        Exception m_OpException = null;
        private readonly FileTransferCollection m_TransferCollection;

        public AOCImportInspectionController(ConnectionController ccontroller, List<String> DataFileNames, bool isHaveManualData, InspectionsSource inspectionsSource)
            : base(ccontroller)
        {
            m_TransferCollection = new FileTransferCollection(DataFileNames);

            IVDEFileOperations remote = ccontroller.RemoteType;
            // The server is given the file count before any block is sent through PutNexData.
            remote.ImportInspectionsDataToDB(isHaveManualData, m_TransferCollection.TransferFilesCount, inspectionsSource);
        }

        /// <summary>
        /// Контроллер пошаговых операций результат операции
        /// </summary>
        /// <value></value>
        public List<ImportFileResultDO> OperationResult
        {
            get { return m_OperationResult; }
        }

        public Exception Error
        {
            get { return m_OpException; }
        }

        #region overrided IOperationController interface

        protected override void GetOperationResult()
        {
            object data;
            if (m_AsyncOperation.GetOperationResult(out data))
            {
                m_OperationResult = (List<ImportFileResultDO>)data;
            }
        }


        /// подготовить очередной пакет для передачи
        protected override void PutNexData()
        {
           FileTransfersBlocksCollection trFile = m_TransferCollection.ReadBlock();
           m_AsyncOperation.NextData(trFile);
        }

        protected override void OnStateChanged(ServerStateArgs e)
        {
            // сохраняем ошибку
            if (e.OperationSt.IsFinalised)
                m_OpException = e.OperationSt.Error;

            base.OnStateChanged(e);
        }


        
        #endregion
    }
}
