using System;
using System.Collections.Generic;

namespace Zenledor.VDEFacade
{
	/// <summary>
	/// Asynchronous operation controller for importing diag. reps.
	/// </summary>
	sealed class AOCImportDiagRepController : AsyncOperationController
	{
		/// <summary>
		/// Operation exception
		/// </summary>
		Exception m_OpException;

		/// <summary>
		/// Description of transfer blocks
		/// </summary>
		readonly FileTransferCollection m_TransferCollection;

		/// <summary>
		/// Import results
		/// </summary>
		List<ImportFileResultDO> m_OperationResult;

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="ccontroller"></param>
		/// <param name="fileNames"></param>
		public AOCImportDiagRepController(ConnectionController ccontroller, List<string> fileNames)
			: base(ccontroller)
		{
			m_TransferCollection = new FileTransferCollection(fileNames);
			// Assumes the connection's remote object also implements IDiagRep; otherwise the cast
			// throws in the constructor.
			IDiagRep iasync = (IDiagRep)(ccontroller.RemoteType);
			//Begin async operation
			iasync.ImportDiagRep(fileNames.Count);
		}

		#region Interface

		/// <summary>
		/// Returns a server operation error
		/// </summary>
		public Exception Error
		{
			get
			{
				// Set only when a finalised state arrives; null while running and after a clean
				// finish.
				return m_OpException;
			}
		}

		/// <summary>
		/// Gets operation result (import results)
		/// </summary>
		public List<ImportFileResultDO> OperationResult
		{
			get
			{
				return m_OperationResult;
			}
		}
		#endregion

		#region Internal

		/// <summary>
		/// Gets operation result (import results)
		/// </summary>
		protected override void GetOperationResult()
		{
			Object importRes;
			if (m_AsyncOperation.GetOperationResult(out importRes))
			{
				// Stays null if the server never reports data or the fetch returns false.
				m_OperationResult = (List<ImportFileResultDO>)importRes;
			}
		}

		/// <summary>
		/// Ruturns next data block
		/// </summary>
		protected override void PutNexData()
		{
			// One block is sent for each ReadyForNext state reported by the poll.
			FileTransfersBlocksCollection dataBlock = m_TransferCollection.ReadBlock();
			m_AsyncOperation.NextData(dataBlock);
		}

		/// <summary>
		/// StateChanged event handler
		/// </summary>
		/// <param name="e"></param>
		protected override void OnStateChanged(ServerStateArgs e)
		{
			// The error is stored before the base wraps foreign errors and tells the listeners, so
			// the stored error is the one the final state carried.
			if (e.OperationSt.IsFinalised)
			{
				m_OpException = e.OperationSt.Error;
			}
			base.OnStateChanged(e);
		}
		#endregion
	}
}
