using System;
using System.Collections.Generic;

namespace Zenledor.VDEFacade
{
	/// <summary>
	/// Asynchronous operation controller for importing ASTD..bb files
	/// </summary>
	sealed class AOCImportASTD2BBFileController : AsyncOperationController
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
		public AOCImportASTD2BBFileController(ConnectionController ccontroller, List<string> fileNames)
			: base(ccontroller)
		{
			// The block source is created before the server operation starts, so the first
			// ReadyForNext poll can already read from it.
			m_TransferCollection = new FileTransferCollection(fileNames);
			// Assumes the connection's remote object also implements IImportASTD2BBFile; otherwise
			// the cast throws in the constructor.
			IImportASTD2BBFile iasync = (IImportASTD2BBFile)(ccontroller.RemoteType);
			//Begin async operation
			iasync.BeginImportASTD2BBFile(fileNames.Count);
		}

		#region Interface

		/// <summary>
		/// Returns a server operation error
		/// </summary>
		public Exception Error
		{
			get
			{
				// Recorded only once the operation is finalised; stays null while it runs and
				// after a clean finish.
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
		/// Ruturns next data block
		/// </summary>
		protected override void PutNexData()
		{
			// Called once for each ReadyForNext state the poll reports, sending a single block per
			// call.
			FileTransfersBlocksCollection dataBlock = m_TransferCollection.ReadBlock();
			m_AsyncOperation.NextData(dataBlock);
		}

		/// <summary>
		/// Gets operation result (import results)
		/// </summary>
		protected override void GetOperationResult()
		{
			Object importRes;
			if (m_AsyncOperation.GetOperationResult(out importRes))
			{
				// Stays null if the server never reports data or GetOperationResult returns false.
				m_OperationResult = (List<ImportFileResultDO>)importRes;
			}
		}

		/// <summary>
		/// StateChanged event handler
		/// </summary>
		/// <param name="e"></param>
		protected override void OnStateChanged(ServerStateArgs e)
		{
			// The error is stored before the base wraps non-VDException errors and tells the
			// listeners, so the stored error is the one the final state carried.
			if (e.OperationSt.IsFinalised)
			{
				m_OpException = e.OperationSt.Error;
			}
			base.OnStateChanged(e);
		}
		#endregion
	}
}
