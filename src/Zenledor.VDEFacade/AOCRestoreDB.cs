/*
 * Restores a database on the server from one local archive file. The constructor wraps the file in
 * a sending collection and starts the remote restore with the database name, the archive format
 * flag, the calculation notation and the file name. PutNexData then feeds the file to the async
 * operation batch by batch. A finalised state stores the server error for the Error property.
 */
using System;

using Zenledor.DomainObjects;

namespace Zenledor.VDEFacade
{
    internal sealed class AOCRestoreDB : AsyncOperationController
    {
        System.Exception m_OpException = null;
        readonly FileTransferCollection m_TransferCollection;

        #region Public interface
        public AOCRestoreDB(ConnectionController ccontroller, string DBName, bool VDStandartArchiveFormat, CalcNotations VDStandartArchiveCalcNotation, string fileName)
            : base(ccontroller)
		{
            System.Collections.Generic.List<string> MyFiles = new System.Collections.Generic.List<string>(1);
            MyFiles.Add(fileName);
            m_TransferCollection = new FileTransferCollection(MyFiles);
            IDbManager Remoteinterface = (IDbManager)ccontroller.RemoteType;

                // The local path is sent as a string here, while the file content is uploaded
                // separately as blocks.
                Remoteinterface.BeginRestoreDB(DBName, VDStandartArchiveFormat, VDStandartArchiveCalcNotation, fileName);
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
                // Restore DataBase
                m_OpException = e.OperationSt.Error;
            }
            base.OnStateChanged(e);
        }
        #endregion
	}
}
