using System;
using System.Collections.Generic;

namespace Zenledor.VDEFacade
{
    /// <summary>
    /// Methodic for data transfer to server:
    /// Client                        	                                            Server 
    /// [transfer.ClientQueue]
    ///                         —— Request to announce the beginning of the operation——>
    ///                                                        [transfer.ClientQueue, transfer.m_transferCollection initialization ]
    ///                                                        [Epmty block checking: block transfer count == 0?]
    /// 
    ///                            <—— Message about beginning of transfer ————	           [two transfers containing initialization of parameters  COUNT_FILES ]
    ///  
    /// 
    ///                         —— Loop of transfer of transfer.blocks ——>   
    ///                                                        [MainLoop]
    ///                         ———— Cancel the operation in progress, request for its definition before each data reading operation———>
    ///                                                        [cancel current working]
    ///                            <—— continue, request for its definition before each data reading operation ————
    ///                                                        [obtain data for inserting to БД]
    /// 
    ///                                                        [ processing(3-parameters)]
    ///                         —— For synchronous conversation ——>
    /// 
    ///                         —— Stop operation in progress ——>
    ///                                                        [ storing result ]
    ///                                                        [Breaking the data transfer upon its receival confirmation]
    ///                                                        [Default Exit OR Exit by out of memory OR Exit by error]
    ///                                                        [Disposing of collection]
    ///                                                        [storing result ]
    /// </summary>
    internal sealed class AOCImportAPFRunUpCoastDownFilesController : AsyncOperationController
    {
        private List<ImportFileResultDO> m_OperationResult;
        private Exception m_OpException;

        private FileTransferCollection m_TransferCollection;

        public AOCImportAPFRunUpCoastDownFilesController(ConnectionController ccontroller, System.Collections.Generic.List<String> DataFileNames, bool isHaveManualData, InspectionsSource inspectionsSource)
            : base(ccontroller)
        {
            // Built before the server call because the announced file count comes from this
            // collection.
            m_TransferCollection = new FileTransferCollection(DataFileNames);
                IVDEFileOperations remInterface = ccontroller.RemoteType;
            // The server is told the file count when the controller is constructed, before any
            // blocks are sent.
            remInterface.ImportAPFRunUpCoastDownPointsDataToDB(m_TransferCollection.TransferFilesCount, inspectionsSource);
        }

        #region Discriptions
        /// <summary>
        /// Результат выполнения операции
        /// </summary>
        public List<ImportFileResultDO> OperationResult
        { get { return m_OperationResult; } }

        public Exception Error
        { get { return m_OpException; } }

        /// <summary>
        /// The result stays null if the server reports no result.
        /// </summary>
        protected override void GetOperationResult()
        {
            object opRes;

            if (m_AsyncOperation.GetOperationResult(out opRes))
                m_OperationResult = (List<ImportFileResultDO>)opRes;
        }

        /// <summary>
        /// Считывет очередной фрагмент из 3 файлов и отсылает загрузчику БД.
        /// </summary>
        protected override void PutNexData()
        {
            // Each call sends one block read from the transfer collection; the base class decides
            // when to call it.
            FileTransfersBlocksCollection nextBlock = m_TransferCollection.ReadBlock();

            m_AsyncOperation.NextData(nextBlock);
        }

        /// <summary>
        /// Контролирует правильность окончания операции
        /// </summary>
        /// <param name="e">Состояние операции</param>
        protected override void OnStateChanged(ServerStateArgs e)
        {
            // Error takes the error carried by the final state before the base handling tells the
            // listeners.
            if (e.OperationSt.IsFinalised)
                m_OpException = e.OperationSt.Error;
            base.OnStateChanged(e);

        }

        #endregion
    }
}
