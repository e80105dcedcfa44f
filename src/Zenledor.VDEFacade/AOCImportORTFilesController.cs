/*
 * Uploads a list of data files to the server for an ORT points import and keeps the per-file
 * results the server returns. The remote call is only told how many files follow and the
 * inspection source. PutNexData then streams the file blocks batch by batch, GetOperationResult
 * stores the returned result list, and a finalised state stores the server error.
 */
using System;
using Zenledor.VDEFacade;
using Zenledor.DomainObjects;

namespace Zenledor.VDEFacade
{
    internal sealed class AOCImportORTFilesController : AsyncOperationController
	{
		System.Exception m_OpException = null;
		private System.Collections.Generic.List<ImportFileResultDO> m_OperationResult;
        readonly FileTransferCollection m_TransferCollection;

        #region Public interface
        public AOCImportORTFilesController(ConnectionController ccontroller, System.Collections.Generic.List<string> DataFileNames, bool isHaveManualData, InspectionsSource inspectionsSource)
            : base(ccontroller)
		{
            m_TransferCollection = new FileTransferCollection(DataFileNames);
            IVDEFileOperations Remoteinterface = (IVDEFileOperations)ccontroller.RemoteType;

            // Only the file count from the collection and the inspection source are sent here;
            // names and contents travel through PutNexData.
            Remoteinterface.ImportORTPointsDataToDB(m_TransferCollection.TransferFilesCount, inspectionsSource);
        }
		
        /// <summary>
        /// Null until GetOperationResult receives a result.
        /// </summary>
        public System.Collections.Generic.List<ImportFileResultDO> OperationResult
        {
            get { return m_OperationResult; }
        }

		public System.Exception Error
		{
			get {return m_OpException;}
		}
		#endregion

        #region overriden methods

        protected override void GetOperationResult()
        {
            object obj;
            if (m_AsyncOperation.GetOperationResult(out obj))
            {
                // A later result replaces an earlier one; nothing is merged.
                m_OperationResult = (System.Collections.Generic.List<ImportFileResultDO>)obj;
            }
        }

        protected override void PutNexData()
        {
            FileTransfersBlocksCollection FilesTransferCollection = m_TransferCollection.ReadBlock();
            m_AsyncOperation.NextData(FilesTransferCollection);
        }

        protected override void OnStateChanged(ServerStateArgs e)
        {
            if (e.OperationSt.IsFinalised)
            {
                m_OpException = e.OperationSt.Error;
            }
            base.OnStateChanged(e);
        }
        #endregion
	}
}
