/*
 * Runs an inspection import as three child operations in sequence, then mails the resulting
 * events. The steps are: read the inspection data into a file, store that file to the database,
 * and calculate over the machine events that the store step returned. Each step creates its child,
 * hooks its completion and progress events, starts it, and blocks on its own ManualResetEvent. The
 * wait polls every WAIT_INTERVAL ms so that a stop request can cancel the child.
 * m_CurrentOperation tells the shared progress handler which band of the overall percentage a
 * child's progress maps to. The error flags from the steps are merged into m_fErrorExists, which
 * GetResult reports inverted as the success value.
 */
#region Using directives.
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading;
using System.ComponentModel;
using System.IO;

using Zenledor.VDEFacade;
using Zenledor.VDESrv.Operations.StoreInspection2DB;
using Zenledor.DomainObjects;
#endregion

namespace Zenledor.VDESrv.RT
{
	/// <summary>
	/// Summary description for GetInspectionOperation.
	/// </summary>
	internal	class	GetInspectionOperation	:	BaseOperation
	{		
		#region Constants.
		/// <summary>
		/// Poll period in milliseconds for waiting on a child's completion event; the stop state is
		/// checked between polls.
		/// </summary>
		private	const	int	WAIT_INTERVAL = 250;
		/// <summary>
		/// Band boundaries of overall progress: Read maps to 0–33.33, Store to 33.33–66.66, and
		/// Calc to 66.66–100.
		/// </summary>
		private	const	float	BASE_PROGRESS_STORE = 33.33f;		
		private	const	float	BASE_PROGRESS_CALC = 66.66f;					
		#endregion

		#region Private members.
		/// <summary>
		/// Kept from DoOperation so that child progress can be forwarded through SendProgress on
		/// the same async operation.
		/// </summary>
		private AsyncOperation	m_AsyncOperation;
		/// <summary>
		/// Sticky error flag: once any step reports an error, it stays true for the rest of the
		/// run.
		/// </summary>
		private bool	m_fErrorExists;
						
		private enum	CurrentOperationEnum	{	Undefined, Read, Store, Calc };
		/// <summary>
		/// Set at the start of each step, before its child starts, so OnChildProgressChanged scales
		/// that child's events into the right band.
		/// </summary>
		private	CurrentOperationEnum	m_CurrentOperation;
		
		/// <summary>
		/// Each step pairs an event with the completion args captured by its handler. The handler
		/// stores the args before setting the event, so the waiting loop can read them once the
		/// wait succeeds.
		/// </summary>
		private ManualResetEvent	m_ReadInspectionDataEvent;
		private	OperationAsyncCompletedEventArgs	m_ReadInspectionCompletedEventArgs;	
		private ManualResetEvent	m_StoreInspectionDataEvent;
		private	OperationAsyncCompletedEventArgs	m_StoreInspectionCompletedEventArgs;	
		private ManualResetEvent	m_CalcInspectionDataEvent;
		private OperationAsyncCompletedEventArgs	m_CalcInspectionCompletedEventArgs;
		InspectionsSource	m_InspectionsSource;
		/// <summary>
		/// Machine event IDs taken from the store step's result and handed to the e-mail operation.
		/// </summary>
		private	List<Guid>	m_EventsToSend;
		#endregion

		#region Constructors.
		/// <summary>
		/// Requests a write block and W rights on the current handler for the whole run, including
		/// the database store step.
		/// </summary>
		public GetInspectionOperation(BaseOperation parentOperation, 
			IDCObject_MainProperties contextObject, InspectionsSource inspectionsSource		
			) : base(parentOperation, contextObject)
		{			
			m_InspectionsSource = inspectionsSource;
			
			m_OperationName = ResourceLoaderStr.GetString("RTOpName_GetInspectionData");
			
			m_ActivityName = this.m_OperationName;

			m_OperationAction = OperationActionType.DataWrite;
			this.m_CurrentHandler.RequestedBlockState = BlockState.BlockForWrite;
			this.m_CurrentHandler.Rights = ReqRights.W;

		}
		#endregion

		#region Public properties
		#endregion
	
		#region Public methods
		/// <summary>
		/// Builds a VDSrvException of MessageType.Operation and reports it without throwing; a null
		/// client handler gives an empty client name.
		/// </summary>
		private	void	_ReportMessage(string message, 
			string reason, string recommendation, 
			string source, ClientHandler clientHandler, DetailType detailType)
		{
			string clientName = clientHandler == null ? "" : clientHandler.ClientName;
			
			VDSrvException e = new VDSrvException(
				clientName, 
				this.m_ContextObject.DBName, 
				m_OperationName, 
				MessageType.Operation, 0, 
				source, 
				message, reason, recommendation, 
				ReportType.Message, detailType);
			VDException.Report(e);
		}

		/// <summary>
		/// Builds the same exception as _ReportMessage but with the caller's message type, and
		/// throws it so control leaves the current step.
		/// </summary>
		private	void	_ThrowError(string message, 
			string reason, string recommendation, 			
			string source, ClientHandler clientHandler, 
			MessageType messageType, DetailType detailType)
		{
			string clientName = clientHandler == null ? "" : clientHandler.ClientName;
			
			VDSrvException e = new VDSrvException(		
				clientName, 
				this.m_ContextObject.DBName, 
				m_OperationName, messageType, 0, source, 
				message, reason, recommendation, ReportType.Message, detailType);						
			throw	e;
		}

		/// <summary>
		/// Every path ends in Complete, called with the caught exception or null, so the caller is
		/// notified whether the run succeeds, fails or is stopped.
		/// </summary>
		protected	override	void	DoOperation(		
			int numberToCheck, 
			AsyncOperation asyncOp		
			)
		{			
			Exception exception = null;			
			m_AsyncOperation = asyncOp;			

			m_fErrorExists = false;			
			
			try
			{					
				DBMetaProvider metaProvider = m_ContextDataManage.MetaDataForInspections;
				// Cleared before the run and again in the inner finally, so no metadata carries
				// over between runs.
				metaProvider.Clear();
				
				m_IsHaveResults = false;
				
				bool	fErrorExists;
				//Read data from file
				string message = string.Format(ResourceLoaderStr.GetString("RTMsg_GetInspectionData_BeginOperation"));
				this._ReportMessage(message, "", "", m_OperationName, this.m_CurrentHandler.CurrentClientHandler, 					
					DetailType.All);

				// Returns an empty file name when the read child was cancelled.
				string	fileName = ReadInspectionData(out fErrorExists);

				try
				{
					if	(!IsStopped())
					{
						// A step's flag is merged only while not stopped. Example: read reports
						// true and store reports false, so the flag is true after the first merge
						// and stays true after the second.
						m_fErrorExists = m_fErrorExists ? true : fErrorExists;
						List<Guid> machineEventIDList1 = StoreInspectionData(fileName, out fErrorExists);
					
						if	(!IsStopped())
						{
							m_fErrorExists = m_fErrorExists ? true : fErrorExists;
							// The calculation works on the machine event IDs returned by the store
							// step.
							CalcInspectionData(machineEventIDList1, out fErrorExists);
							if	(!IsStopped())
							{
								m_fErrorExists = m_fErrorExists ? true : fErrorExists;
								m_IsHaveResults = true;
							}
							//Now send events by mail
							try
							{
								// The mail step runs whenever the store step finished without a
								// stop, even if the calc step was then stopped. Any exception it
								// raises is caught and dropped, so it never reaches the outer
								// catch or changes m_fErrorExists.
								SendInspectionsByEMail op = new SendInspectionsByEMail(this, 
									m_ContextObject, m_EventsToSend, m_InspectionsSource);
								op.Initialize(m_Dispatcher, this.m_CurrentHandler.CurrentClientHandler);
								op.ExecuteOperation(null);
							}
							catch(Exception)
							{
							}
						}
					}
				}
				finally
				{
					// The temporary file is removed whether the later steps succeed, fail or are
					// stopped. An empty name from a cancelled read fails File.Exists, so nothing
					// is deleted.
					if ( File.Exists(fileName) )
					{
						File.Delete(fileName);						
					}

					if	(metaProvider != null)
					{
						metaProvider.Clear();
					}
				}

				// The end or cancel message is chosen by the stop state after cleanup.
				if	(!IsStopped())
				{
					message = string.Format(ResourceLoaderStr.GetString("RTMsg_GetInspectionData_EndOperation"));
					this._ReportMessage(message, "", "", m_OperationName, this.m_CurrentHandler.CurrentClientHandler, 					
						DetailType.All);
				}
				else
				{
					message = string.Format(ResourceLoaderStr.GetString("RTMsg_GetInspectionData_CancelOperation"));
					this._ReportMessage(message, "", "", m_OperationName, this.m_CurrentHandler.CurrentClientHandler, 					
						DetailType.All);
				}
			}
			catch	(Exception ex)
			{
				exception = ex;
				// The exception is kept for Complete and also reported with the client and
				// database names.
				VDException.Report(ex, 
					this.m_CurrentHandler.CurrentClientHandler.ClientName,
					this.m_ContextObject.DBName);
			}
			finally
			{
				Complete(exception, asyncOp);
			}		
		}
		
		public	override	bool	GetResult(	
			out object Result	
			)
		{
			// Success is the inverse of the accumulated error flag.
			Result = !m_fErrorExists;
			return	false;
		}

		#endregion
		
		#region Private methods
		private	void	OnChildProgressChanged(	
			OperationProgressChangedEventArgs e		
			)
		{
			int	progressPercentage = 0;
			
				float	fCurrProgress = Convert.ToSingle(e.ProgressPercentage);

				// Worked example at 50% child progress: Read gives 0.5*33.33 = 16.665, which
				// rounds to 17. Store gives 16.665+33.33 = 49.995, which rounds to 50. Calc gives
				// 0.5*33.34+66.66 = 83.33, which rounds to 83.
				switch	(m_CurrentOperation)
				{
				case CurrentOperationEnum.Read:
					progressPercentage = Convert.ToInt32(((fCurrProgress / 100.0f) * BASE_PROGRESS_STORE));
					break;
				case CurrentOperationEnum.Store:
					progressPercentage = Convert.ToInt32(((fCurrProgress / 100.0f) * BASE_PROGRESS_STORE) + BASE_PROGRESS_STORE);										
					break;
				case CurrentOperationEnum.Calc:
					progressPercentage = Convert.ToInt32(((fCurrProgress / 100.0f) * (100.0f - BASE_PROGRESS_CALC)) + BASE_PROGRESS_CALC);					
					break;
				}

				// Clamps the mapped value to 0–100 before forwarding it under the child's activity
				// name.
				progressPercentage = Math.Min(Math.Max(progressPercentage, 0), 100);
				
			SendProgress(progressPercentage, m_AsyncOperation, e.ActivityName);			
		}

		private	void	OnReadInspectionDataCompleted(	
			object sender, 
			OperationAsyncCompletedEventArgs e		
			)
		{
			m_ReadInspectionCompletedEventArgs = e;
			// The args are stored first because the waiting loop reads them as soon as the event
			// is signalled.
			m_ReadInspectionDataEvent.Set();
		}

		private	string	ReadInspectionData(	
			out	bool fErrorExists	
			)
		{
			string	fileName = "";
			fErrorExists = false;

			m_CurrentOperation = CurrentOperationEnum.Read;
			
			ReadInspectionDataOperation	op = new ReadInspectionDataOperation(
				this, m_ContextObject);
								
			// The handlers are held in locals so the finally block detaches the same delegate
			// instances it attached.
			OperationCompletedEventHandler hndComplete = 
				new OperationCompletedEventHandler(
				OnReadInspectionDataCompleted);
			ProgressChangedEventHandler hndProgress = 
				new ProgressChangedEventHandler(
				OnChildProgressChanged);
			try
			{				
				op.Initialize(this.m_Dispatcher, this.m_CurrentHandler.CurrentClientHandler);
				op.OperationCompleted += hndComplete;
				op.ProgressChanged += hndProgress;
				
				// Created before Start, so a completion raised right after the start has an event
				// to set.
				m_ReadInspectionDataEvent = new ManualResetEvent(false);
				OperationHandler	handler = op.Start(null);
				// A null handler means the child did not start; _ThrowError throws a Warning, and
				// the finally block still detaches and disposes the child.
				if	(handler == null)
				{
					string message = string.Format(ResourceLoaderStr.GetString("RTMsg_CannotPerformOperationEx"), 
						ResourceLoaderStr.GetString("RTOpName_ReadInspectionData"));
					string source = m_OperationName;
					this._ThrowError(message, "", "", source, 
						this.m_CurrentHandler.CurrentClientHandler, MessageType.Warning, DetailType.All);					
				}

				// The loop exits only when the completion event is set. While stopped, Cancel is
				// called on each poll until the child completes.
				while	(!m_ReadInspectionDataEvent.WaitOne(WAIT_INTERVAL, true))
				{
					if	(IsStopped())
						op.Cancel();
				}
			
				// A child error is rethrown wrapped in VDSrvException and lands in DoOperation's
				// catch.
				if	(m_ReadInspectionCompletedEventArgs.Error != null)
				{					
					throw new VDSrvException(
						this.m_ReadInspectionCompletedEventArgs.Error);
				}

				// A cancelled child leaves fileName empty and fErrorExists false.
				if	(!m_ReadInspectionCompletedEventArgs.Cancelled)
				{
					object Result;
					op.GetResult(out Result);
					ReadInspectionDataOperationResult	result = (ReadInspectionDataOperationResult)Result;
					fileName = result.FileName;
					fErrorExists = result.ErrorExists;
				}
			}
			finally
			{
				op.ProgressChanged -= hndProgress;
				op.OperationCompleted -= hndComplete;
				op.Dispose();
			}
			
			return	fileName;			
		}

		private	void	OnStoreInspectionDataCompleted(	
			object sender, 
			OperationAsyncCompletedEventArgs e		
			)
		{
			m_StoreInspectionCompletedEventArgs = e;
			m_StoreInspectionDataEvent.Set();
		}

		private	List<Guid>	StoreInspectionData(	
			string fileName, 
			out	bool fErrorExists
			)
		{		
			List<Guid> machineEventIDList = null;
			fErrorExists = false;
			
			m_CurrentOperation = CurrentOperationEnum.Store;

			// The constructor also hands back an ID list through its out parameter; that list is
			// what gets returned if the child is cancelled.
			StoreInspection2DBOperation op = new StoreInspection2DBOperation(
				this, m_ContextObject, fileName, "", out machineEventIDList, 0, 0);			

			OperationCompletedEventHandler hndComplete = 
				new OperationCompletedEventHandler(
				OnStoreInspectionDataCompleted);
			ProgressChangedEventHandler hndProgress = 
				new ProgressChangedEventHandler(
				OnChildProgressChanged);
			try
			{				
				op.Initialize(this.m_Dispatcher, this.m_CurrentHandler.CurrentClientHandler);
				op.OperationCompleted += hndComplete;
				op.ProgressChanged += hndProgress;
				
				m_StoreInspectionDataEvent = new ManualResetEvent(false);
				OperationHandler	handler = op.Start(null);
				if	(handler == null)
				{
					string message = string.Format(ResourceLoaderStr.GetString("RTMsg_CannotPerformOperationEx"), 
						ResourceLoaderStr.GetString("StoreInspectionDataOperation"));
					string source = m_OperationName;
					this._ThrowError(message, "", "", source, 
						this.m_CurrentHandler.CurrentClientHandler, MessageType.Warning, DetailType.All);		
				}
				
				while	(!m_StoreInspectionDataEvent.WaitOne(WAIT_INTERVAL, true))
				{
					if	(IsStopped())
						op.Cancel();
				}
			
				if	(m_StoreInspectionCompletedEventArgs.Error != null)
				{					
					throw new VDSrvException(
						this.m_StoreInspectionCompletedEventArgs.Error);
				}

				// On normal completion, the result's list is both returned to the caller and kept
				// in m_EventsToSend for mailing.
				if	(!m_StoreInspectionCompletedEventArgs.Cancelled)
				{
					object Result;
					op.GetResult(out Result);
					StoreInspectionResult	result = (StoreInspectionResult)Result;					
					machineEventIDList = result.MachineEventIDListForSend;
					fErrorExists = result.ErrorExists;
					m_EventsToSend = result.MachineEventIDListForSend;
				}
			}
			finally
			{
				op.ProgressChanged -= hndProgress;
				op.OperationCompleted -= hndComplete;
				op.Dispose();
			}

			return	machineEventIDList;
		}

		private	void	OnCalcInspectionDataCompleted(	
			object sender, 
			OperationAsyncCompletedEventArgs e		
			)
		{
			m_CalcInspectionCompletedEventArgs = e;
			m_CalcInspectionDataEvent.Set();
		}

		private	void	CalcInspectionData(	
			List<Guid> machineEventIDList,
			out	bool fErrorExists
			)
		{
			fErrorExists = false;
			m_CurrentOperation = CurrentOperationEnum.Calc;

			CalcInspectionDataOperation op = new CalcInspectionDataOperation(		
				this, m_ContextObject, machineEventIDList, true);

			OperationCompletedEventHandler hndComplete = 
				new OperationCompletedEventHandler(
				OnCalcInspectionDataCompleted);
			ProgressChangedEventHandler hndProgress = 
				new ProgressChangedEventHandler(
				OnChildProgressChanged);
			try
			{				
				op.Initialize(this.m_Dispatcher, this.m_CurrentHandler.CurrentClientHandler);
				op.OperationCompleted += hndComplete;
				op.ProgressChanged += hndProgress;
				
				m_CalcInspectionDataEvent = new ManualResetEvent(false);
				OperationHandler	handler = op.Start(null);
				if	(handler == null)
				{
					string message = string.Format(ResourceLoaderStr.GetString("RTMsg_CannotPerformOperationEx"), 
						ResourceLoaderStr.GetString("CalcInspectionDataOperation"));
					string source = m_OperationName;
					this._ThrowError(message, "", "", source, 
						this.m_CurrentHandler.CurrentClientHandler, MessageType.Warning, DetailType.All);		

				}
				
				while	(!m_CalcInspectionDataEvent.WaitOne(WAIT_INTERVAL, true))
				{
					if	(IsStopped())
						op.Cancel();
				}
			
				if	(m_CalcInspectionCompletedEventArgs.Error != null)
				{					
					throw new VDSrvException(
						this.m_CalcInspectionCompletedEventArgs.Error);
				}

				if	(!m_CalcInspectionCompletedEventArgs.Cancelled)
				{
					object Result;
					op.GetResult(out Result);
					// The child's result is a bool success flag, so it is inverted into an error
					// flag.
					fErrorExists = !(bool)Result;
				}
			}
			finally
			{
				op.ProgressChanged -= hndProgress;
				op.OperationCompleted -= hndComplete;
				op.Dispose();
			}
		}		
		#endregion
	}
}
