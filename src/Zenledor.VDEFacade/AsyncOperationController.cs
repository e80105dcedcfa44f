using System;
using System.Threading;
using System.Globalization;

using Zenledor.VDEFacade;

namespace Zenledor.VDEFacade
{
	/// <summary>
	/// Controller that use server call back function
	/// </summary>
	public class AsyncOperationController : IDisposable
	{

		#region Private:
		/// <summary>
		/// Time interval for calling server[default value].
		/// </summary>
		const long m_SrvCallBackInterval = 1000;

		/// <summary>
		/// Time interval for call server (min value).
		/// </summary>
		const long m_minSrvCallBackInterval = 100;

		/// <summary>
		/// Timer polling the server
		/// </summary>
		Timer m_Timer;
		#endregion

		#region Protected:

		/// <summary>
		/// Synchronization object
		/// </summary>
		private readonly object m_SyncThis = new Object();

		/// <summary>
		/// Controller reference
		/// </summary>
		private readonly ConnectionController m_Controller;

		/// <summary>
		/// Remote asynchronous operation
		/// </summary>
		protected ICommonAsyncOperation m_AsyncOperation;

		/// <summary>
		/// Event indicating that waiting server operation is completed
		/// </summary>
		protected EventWaitHandle m_EventOperationBusy = 
							new EventWaitHandle(false, EventResetMode.ManualReset);
		#endregion

		#region Culture:
		private readonly CultureInfo m_AppCulture;
		#endregion

		#region Interface

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="connectionController"></param>
		public AsyncOperationController(ConnectionController connectionController)
		{
			m_AppCulture = connectionController.AppCulture;
			m_AsyncOperation = connectionController.RemoteType;
			m_Controller = connectionController;
			m_Controller.Disconnected += new ConnectionController.DisconnectedEventHandler(ServerDisconnected);
			m_Controller.Connected += new ConnectionController.ConnectedEventHandler(ServerConnected);

			m_EventOperationBusy.Reset();
		  
			TimerCallback cbAddress = new TimerCallback(CheckServer);
			// Due time 0 makes the first poll run immediately on a thread-pool thread, then every
			// second.
			m_Timer = new Timer(cbAddress, null, 0, m_SrvCallBackInterval);
		}

		/// <summary>
		/// Constructor with user defined callback time
		/// </summary>
		/// <param name="ccontroller"></param>
		/// <param name="srvCallBackInterval">Callback time in ms. (min value 100). 
		/// default value 1000ms.</param>
		public AsyncOperationController(ConnectionController ccontroller, long srvCallBackInterval)
		{
			m_AppCulture = ccontroller.AppCulture;
			m_AsyncOperation = ccontroller.RemoteType;
			m_Controller = ccontroller;
			m_Controller.Disconnected += new ConnectionController.DisconnectedEventHandler(ServerDisconnected);
			m_Controller.Connected += new ConnectionController.ConnectedEventHandler(ServerConnected);

			m_EventOperationBusy.Reset();

			TimerCallback cbAddress = new TimerCallback(CheckServer);
			// Intervals below 100 ms fall back to the 1000 ms default rather than being clamped to
			// 100; for example 50 gives 1000, 150 stays 150.
			long CallBakInterval = srvCallBackInterval >= m_minSrvCallBackInterval ?
											srvCallBackInterval : m_SrvCallBackInterval;
			m_Timer = new Timer(cbAddress, null, 0, CallBakInterval);
		}

		/// <summary>
		/// Waiting the operation completed
		/// </summary>
		public void WaitOperation()
		{
			// Blocks until a poll sees a finalised state or fails, or the server disconnects; the
			// event is manual-reset and never reset after construction, so later calls return at once.
			m_EventOperationBusy.WaitOne();
		}

		Int32 m_MaximalProgress = 0;

		private void CheckServer(Object state)
		{
			// Timer callbacks run on pool threads, so the application culture is applied on every
			// tick for messages and formatting.
			Thread.CurrentThread.CurrentCulture = m_AppCulture;
			Thread.CurrentThread.CurrentUICulture = m_AppCulture;

			// No polling work is done until someone subscribes, so the server is not driven and
			// blocks are not sent before a listener exists.
			if (StateChanged == null)
			{
				return;
			}

			// A tick that finds the previous one still running is skipped instead of queued, so
			// ticks never overlap.
			if (!Monitor.TryEnter(m_SyncThis))
			{
				return;
			}

			try
			{
                // The timer may have been disposed by finalisation, disconnect or error while a
                // queued tick was waiting.
                if (m_Timer == null)
				{
					return;
				}

				OperationState[] arrOpSt;
				m_AsyncOperation.OperationState(out arrOpSt);
				for (int i = 0; i < arrOpSt.Length; i++)
				{
					if (!arrOpSt[i].IsStateValidity)
					{
						continue;
					}

					ServerStateArgs serverArgs = new ServerStateArgs(arrOpSt[i]);

					// Reported progress never goes backwards: a lower server value is raised to
					// the highest seen so far, e.g. 40 after 55 is shown as 55.
					if (arrOpSt[i].ProgressPercentage < this.m_MaximalProgress)
					{
						arrOpSt[i].ProgressPercentage = this.m_MaximalProgress;
					}
					else
					{
						this.m_MaximalProgress = arrOpSt[i].ProgressPercentage;
					}

					if (arrOpSt[i].IsHaveData)
					{
						// Results are fetched before the finalised check below, so a final state
						// carrying data is collected before the operation ends.
						GetOperationResult();
					}

					OnStateChanged(serverArgs);

					if (arrOpSt[i].ReadyForNext)
					{
						PutNexData();
					}

					// EndOperation is called before waiters are released, so WaitOperation returns
					// only after the server side has been closed.
					if (arrOpSt[i].IsFinalised)
					{
						m_AsyncOperation.EndOperation();
						if (m_Timer != null)
						{
							m_Timer.Dispose();
							m_Timer = null;
						}
					}

					if (arrOpSt[i].IsFinalised)
					{
						m_EventOperationBusy.Set();
						// The maximum is cleared so a later operation on this controller starts
						// from 0 progress.
						this.m_MaximalProgress = 0;
						break;
					}

				} // for (int ...
			}
			catch (Exception exp)
			{
				// Any failure, including a server call after disconnect, is reported to listeners
				// as a finalised state carrying the exception, and waiters are released.
				OperationState opSt = new OperationState();
				opSt.IsFinalised = true;
				opSt.IsHaveData = false;
				opSt.Error = exp;

				ServerStateArgs serverArgs = new ServerStateArgs(opSt);
				OnStateChanged(serverArgs);

				m_EventOperationBusy.Set();
				if (m_Timer != null)
				{
					m_Timer.Dispose();
					m_Timer = null;
				}
			}
			finally
			{
				Monitor.Exit(m_SyncThis);
			}
		}

		/// <summary>
		/// Cancels current operation
		/// </summary>
		public void Cancel()
		{
			if (m_AsyncOperation != null)
			{
				m_AsyncOperation.CancelOperation();
			}
		}

		/// <summary>
		/// Gets operation result (if operation is finalized)
		/// </summary>
		protected virtual void GetOperationResult()
		{
		}

		/// <summary>
		/// If asynchronos operation have more blocks - read and send it to server 
		/// </summary>
		protected virtual void PutNexData()
		{
		}

		/// <summary>
		/// Server disconnected
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		public void ServerDisconnected(Object sender, EventArgs e)
		{
			// Takes the same lock as the poll so the timer and operation are not torn down
			// mid-tick.
			lock (m_SyncThis)
			{
				if (m_Timer != null)
				{
					m_Timer.Dispose();
					m_Timer = null;
				}
				m_AsyncOperation = null;
				m_EventOperationBusy.Set();
			}
		}

		/// <summary>
		/// Server connected
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		public void ServerConnected(Object sender, EventArgs e)
		{
		}

		/// <summary>
		/// Server state changed
		/// </summary>
		public event StateChangedEventHandler StateChanged;

		/// <summary>
		/// Raise the event StateChanged
		/// </summary>
		protected virtual void OnStateChanged(ServerStateArgs e)
		{
			if (e.OperationSt.Error != null)
			{
				// Non-VDException errors are wrapped in a plain Exception keeping the original as
				// inner, so listeners see only these two kinds.
				if (e.OperationSt.Error is VDException == false)
				{
					e.OperationSt.Error =
						new Exception(e.OperationSt.Error.Message, e.OperationSt.Error);
				}
			}
			// Invoked without a null check; CheckServer returns early when there are no
			// subscribers.
			StateChanged(this, e);
		}

		/// <summary>
		/// Free resources
		/// </summary>
		public virtual void Dispose()
		{
			lock (m_SyncThis)
			{
				// The reference is not cleared here, so a tick already waiting for the lock still
				// sees a non-null timer.
				if (m_Timer != null)
				{
					m_Timer.Dispose();
				}

				// Removing a newly created delegate works because delegate equality compares
				// target and method.
				m_Controller.Disconnected -= new ConnectionController.DisconnectedEventHandler(ServerDisconnected);
				m_Controller.Connected -= new ConnectionController.ConnectedEventHandler(ServerConnected);
			}
		}

		/// <summary>
		/// Server state changed event handler
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		public delegate void StateChangedEventHandler(Object sender, ServerStateArgs e);
		#endregion
	}
}
