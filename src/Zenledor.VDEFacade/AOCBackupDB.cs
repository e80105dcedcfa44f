/*
 * Runs a database backup on the server and receives the resulting file at a local path. The
 * constructor empties the target file, prepares a receiving collection in the target's directory
 * and starts the remote backup. Each time a result is available, GetOperationResult writes its
 * blocks into that collection. When a finalised state arrives, OnStateChanged records the server
 * error and moves the first received file over the target path.
 */
using System;
using System.IO;

namespace Zenledor.VDEFacade
{
	/// <summary>
	/// Summary description for AOCBackupDB.
	/// </summary>
    internal sealed class AOCBackupDB : AsyncOperationController
	{
        /// <summary>
        /// Collects the blocks the server sends back and is rooted at the target file's directory.
        /// </summary>
        readonly FileTransferCollection m_TransferCollection;
        readonly string m_FileName;
        readonly string m_Comment;
		System.Exception m_OpException = null;

        #region Public interface
        public AOCBackupDB(ConnectionController ccontroller, string DBName, string fileName, string comment)
			:base(ccontroller)
		{
			// The target is deleted and recreated empty, so if no file is ever received it is left
			// as a zero-length file rather than an older backup.
			m_FileName = fileName;
			// delete old version
			File.Delete(m_FileName);
			// clear file
			FileStream writer = new FileStream(fileName, FileMode.Create);
			writer.Close();
			m_Comment = comment;
            // Created before BeginBackupDB, so the receiving collection already exists when the
            // first result is fetched.
            m_TransferCollection = new FileTransferCollection(Path.GetDirectoryName(fileName));
            IDbManager Remoteinterface = (IDbManager)ccontroller.RemoteType;

            Remoteinterface.BeginBackupDB(DBName, m_Comment, m_FileName);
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
                // Each result is one batch of blocks, written in the order the batch lists them.
                FileTransfersBlocksCollection FilesTransferCollection = (FileTransfersBlocksCollection)obj;
                foreach (FileTransferBlock TransferBlock in FilesTransferCollection.TransfersBlocks)
                {
                    m_TransferCollection.WriteBlock(TransferBlock);
                }
            }
        }

        protected override void OnStateChanged(ServerStateArgs e)
        {
            if (e.OperationSt.IsFinalised)
            {
                // Рестора или Бэкапа Базы Данных
                m_OpException = e.OperationSt.Error;
                System.Collections.Generic.List<string> strFileName = m_TransferCollection.GetReceivedFileNames();
                // Only the first received file is used; with none, the empty file from the
                // constructor stays in place.
                if (strFileName.Count != 0)
                {
                    // The target is removed first because File.Move throws when the destination
                    // already exists.
                    File.Delete(m_FileName);
                    File.Move(strFileName[0], m_FileName);
                }
            }
            base.OnStateChanged(e);
        }
        #endregion
	}
}
