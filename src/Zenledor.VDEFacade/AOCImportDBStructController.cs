/*
 * Uploads one local file to the server for a database-structure import. The constructor wraps the
 * file in a sending collection and starts the remote import with only the mode. The content
 * reaches the server through PutNexData, which reads the next batch of blocks and hands it to the
 * async operation. When a finalised state arrives, the server error is kept for the Error
 * property.
 */
using System;

namespace Zenledor.VDEFacade
{
	/// <summary>
	/// Summary description for AOCImportDBStructController.
	/// </summary>
    internal sealed class AOCImportDBStructController : AsyncOperationController
	{
		System.Exception m_OpException = null;
        readonly FileTransferCollection m_TransferCollection;

        #region Public Interface
        public AOCImportDBStructController(ConnectionController ccontroller, string fileName, ImportDBStructMode importMode)
            : base(ccontroller)
		{
            System.Collections.Generic.List<string> FileCollection = new System.Collections.Generic.List<string>(1);
            FileCollection.Add(fileName);

            m_TransferCollection = new FileTransferCollection(FileCollection);
            IExportImportDBStructureOperation Remoteinterface = (IExportImportDBStructureOperation)ccontroller.RemoteType;

            // The file name is not passed here; the server gets the file only as uploaded blocks.
            Remoteinterface.BeginImportDBStructure(importMode);
		}

		public System.Exception Error
		{
			get {return m_OpException;}
		}
		#endregion

        #region overriden methods
        protected override void PutNexData()
        {
            FileTransfersBlocksCollection FilesTransferCollection = m_TransferCollection.ReadBlock();
            m_AsyncOperation.NextData(FilesTransferCollection);
        }

        protected override void OnStateChanged(ServerStateArgs e)
        {
            if (e.OperationSt.IsFinalised)
            {
                // Restore DB Structure
                m_OpException = e.OperationSt.Error;
            }
            base.OnStateChanged(e);
        }
        #endregion
	}
}
