using System;
using System.ComponentModel;
using System.Threading;
using Zenledor.VDECommon;
using System.Data.SqlClient;
using Zenledor.VDFObjects;
using Zenledor.VDEFacade;
using Zenledor.VDEConnectivity;
using Zenledor.VDESrv.RT;

namespace Zenledor.VDESrv
{
	/// <summary>
	/// This class designed to allow 
	/// and easy way for asynchronious operations creation.
	/// </summary>
	class BaseOperation: IDisposable
	{

		#region Properties

		/// <summary>
		/// Reads and writes go straight through to the handler, so the handler is the single owner
		/// of the machine id.
		/// </summary>
		public Guid MachineId
		{
			get { return m_CurrentHandler.MachineId; }
			set { m_CurrentHandler.MachineId = value; }
		}
		public ClientHandler CurrentClientHandler
		{
			get { return m_CurrentHandler.CurrentClientHandler; }
			set { m_CurrentHandler.CurrentClientHandler = value; }
		}

		/// <summary>
		/// The same handler instance is given to the dispatcher by ref and returned from Start, so
		/// callers see later state changes on it.
		/// </summary>
		public OperationHandler Handler
		{
			get { return m_CurrentHandler; }
		}
		#endregion

		#region Members

		/// <summary>
		/// Ссылка на родительскую операцию.
		/// </summary>
		private readonly BaseOperation m_ParentOperation;
		/// <summary>
		/// Имя операции показывается в журнале и информирует о выполняемой операции.
		/// </summary>
		protected string m_OperationName = "<None>";
		/// <summary>
		/// Stays "&lt;None&gt;" unless a derived class assigns it.
		/// </summary>
		protected string m_ActivityName = "<None>";
		/// <summary>
		/// Объект операции
		/// </summary>
		protected OperationHandler m_CurrentHandler = new OperationHandler();
		/// <summary>
		/// Event name.
		/// </summary>	
		protected System.Threading.EventWaitHandle m_EventOperationBusy = new System.Threading.EventWaitHandle(true, System.Threading.EventResetMode.ManualReset);		
		/// <summary>
		/// Лок.
		/// </summary>
		protected object m_SyncThis =new object();
		/// <summary>
		/// Если true операция прервана.
		/// </summary>
		private bool m_IstimeoutExpired = false;
		/// <summary>
		/// если успешно отменена истина
		/// </summary>
		private bool m_IsCanceled = false;
		protected bool m_IsHaveResults;
		protected OperationActionType? m_OperationAction = null;
		
		protected IDCObject_MainProperties m_ContextObject = null;
		protected IDCObject_SQLConnection m_ContextSQL = null;
		protected IDCObject_DataManage m_ContextDataManage = null;
		protected IDCObject_ChangeBroadCast m_ContextBroadCasts = null;
		protected IDataDispatcher m_Dispatcher = null;

		protected bool    m_UseSQL = false;

		private int m_TickCount = 0;
		protected SqlConnection m_SQLConnection;
		protected System.Exception m_StartException;

		private SendOrPostCallback onProgressReportDelegate;
		private SendOrPostCallback onCompletedDelegate;
		private AsyncOperation m_asyncOp;
		#endregion

		#region constructor
		//конструктор
		/// <summary>
		/// Конструктор
		/// Объект передающийся в класс обязательно должен пройти первичную инициализацию 
		/// </summary> рабочей сессией
		/// <param name="parentOperation">Ссылка на родительскую операцию.</param>
		public BaseOperation(BaseOperation parentOperation, IDCObject_MainProperties contextObject)
		{
			// Each 'as' cast yields null when the context object lacks that interface; later calls
			// through m_ContextSQL or m_ContextBroadCasts then throw a NullReferenceException.
			m_ContextObject = contextObject;
			m_ContextSQL = contextObject as IDCObject_SQLConnection;
			m_ContextDataManage = contextObject as IDCObject_DataManage;
			m_ContextBroadCasts = contextObject as IDCObject_ChangeBroadCast; 
			// Parent links form the chain that Start and ExecuteOperation walk to decide whether
			// an ancestor still needs the client's SQL connection.
			m_ParentOperation = parentOperation;
			// Kept virtual so a derived class can supply other progress or completion callbacks
			// before any operation runs.
			InitializeDelegates();
		} 

		#endregion constructor

		#region interface Operations

		//Инициализация операции
		public void Initialize(IDataDispatcher dispatcher, ClientHandler currentClientHandler)
		{
			// A derived constructor must set m_OperationAction, RequestedBlockState and Rights
			// before this is called; otherwise it throws before the dispatcher is asked for
			// anything.
			lock(m_SyncThis)
			{
				if (m_OperationAction == null)
				{
					throw new NullReferenceException("m_OperationAction");
				}
				if (m_CurrentHandler.RequestedBlockState == null )
				{
					throw new NullReferenceException("m_CurrentHandler.RequestedBlockState");
				}
				if (m_CurrentHandler.Rights == null )
				{
					throw new NullReferenceException("m_CurrentHandler.Rights");
				}

				// зарегистрируем все сущности
				m_CurrentHandler.CurrentClientHandler = currentClientHandler;
				// The action and name are copied onto the handler before the lock request, because
				// the dispatcher decides on the handler's contents.
				m_CurrentHandler.OperationAction          = m_OperationAction;
				m_CurrentHandler.OperationName            = m_OperationName;

				// Запросили установить диспетчер
				m_Dispatcher = dispatcher;

				// This list is only a placeholder; the dispatcher replaces it through the out
				// parameter with the operations that block this one.
				System.Collections.Generic.List<Zenledor.VDEFacade.ExceptionOperationDescription> overlockOpers = new System.Collections.Generic.List<Zenledor.VDEFacade.ExceptionOperationDescription>();

				//пытаемся запросить операцию у диспетчера на выполнение операции.
				if(!m_Dispatcher.RequestForOperaton(ref m_CurrentHandler, out overlockOpers))
				{
					// Нас уведомляют об изменении структуры.
					currentClientHandler.StructChanged = false;
					// Both staleness flags are cleared even when the lock is refused, so the
					// client's next request is not rejected as stale a second time.
					currentClientHandler.DataChanged = false;

					// exception from locking
					VDESDBLocked ex = new VDESDBLocked(
						"Admin",
						m_ContextObject.DBName,
						m_OperationName, 
						"Initialize",
						ReportType.Event,
						DetailType.Normal,
						overlockOpers);

					// The lock was never granted, so there is nothing to release before throwing.
					VDException.Report(ex, m_CurrentHandler.CurrentClientHandler.ClientName, m_ContextObject.DBName);

					// если произошла ошибка плюсуем её в трекер
					throw ex;
				}

				// Проверим на устаревание структуры или данных 
				if ((m_OperationAction == OperationActionType.StructRead)
					||(m_OperationAction == OperationActionType.StructWrite)
					||(m_OperationAction == OperationActionType.DataRead)
					||(m_OperationAction == OperationActionType.DataWrite))
				{
					// A structure change makes every structure or data read and write stale. The
					// granted lock is released first, then both flags are cleared so that a retry
					// can pass.
					if (currentClientHandler.StructChanged)
					{
						m_Dispatcher.ReleaseOperation(m_CurrentHandler);

						// Нас уведомляют об изменении структуры.
						currentClientHandler.StructChanged = false;
						currentClientHandler.DataChanged = false;

						// exception from locking
						VDESDBStructChanged ex = new VDESDBStructChanged(
							"Admin",
							m_ContextObject.DBName,
							m_OperationName, 
							"InitializeOperation",
							ReportType.Event,
							DetailType.Debug);

						// если произошла ошибка плюсуем её в трекер
						throw ex;
					}
				}

				if ((m_OperationAction == OperationActionType.DataRead)
					||(m_OperationAction == OperationActionType.DataWrite))
				{
					// A data change only matters for data actions, and only the data flag is
					// cleared; a pending structure flag stays set.
					if (currentClientHandler.DataChanged)
					{
						m_Dispatcher.ReleaseOperation(m_CurrentHandler);

						// Нас уведомляют об изменении структуры.
						currentClientHandler.DataChanged = false;

						// exception from locking
						VDESDBDataChanged ex = new VDESDBDataChanged(
							"Admin",
							m_ContextObject.DBName,
							m_OperationName, 
							"InitializeOperation",
							ReportType.Event,
							DetailType.Debug);

						// если произошла ошибка плюсуем её в трекер
						throw ex;
					}
				}

				// проверка клиента на наличие прав выполнения операции
				if (!ClientCheckerProvider.GetInstance().CheckUserRights(currentClientHandler, m_CurrentHandler.Rights))
				{
					// The rights check runs after the lock is granted, so the lock is released
					// before the rights failure is raised.
					m_Dispatcher.ReleaseOperation(m_CurrentHandler);

					// exception from locking
					VDESInsufficientRightsOperExecute ex = new VDESInsufficientRightsOperExecute(
						m_CurrentHandler.CurrentClientHandler.ClientName,
						m_ContextObject.DBName,
						m_CurrentHandler.OperationName, 
						"InitializeOperation",
						ReportType.Event,
						DetailType.Debug);

					VDException.Report(ex);
					throw ex;
				}
			}
		}

		// Только начало! тут собственно выполнение операции.
		public OperationHandler Start(object userData)
		{
			// Start holds the lock until the worker is queued, so anything in the worker that
			// needs m_SyncThis waits until Start returns.
			lock(m_SyncThis)
			{
				// Вывести сообщение о старте операции в системный журнал.
				m_TickCount = Environment.TickCount;
				// The tick count is taken before logging so that it marks the moment the operation
				// started.
				WriteStartInfoInEventLog();

				// если вдруг вылезли ошибки
				// Поставили, что операция начала свое выполнение.
				m_EventOperationBusy.Reset();

				// Ждем пока операция не будет инициализирована и готова выполняться.
				if ((m_CurrentHandler == null)||(m_Dispatcher == null))
				{
					// A null return means nothing was queued and no completion event will follow.
					m_EventOperationBusy.Set();
					return null;
				}
				// Привяжем с события, которое отвечает за то проиошел таймайд или нет.
				m_Dispatcher.TimeoutExpired += new TimeoutExpiredEventHandler(TimeoutExpired);
				// The timeout subscription is made before the worker starts, so a timeout reported
				// while it runs sets the stop flag that IsStopped reads.
				m_CurrentHandler.StateTime = DateTime.Now;

				// Отошлем сообщение, что произошла инициализация операции.
				OperationProgressChangedEventArgs e1 = new OperationProgressChangedEventArgs(
					0, 
					null, 
					false, 
					false,
					m_CurrentHandler,
					ResourceLoaderStr.GetString("OpOperationInit"),
					false);
				// This progress report is raised directly on the calling thread, before the async
				// operation exists, and not posted.
				OnProgressChanged(e1);

				// Создаем асинхронную операцию.
				m_asyncOp = AsyncOperationManager.CreateOperation(null);


				// если есть флаг использовать СУБД, то 

				if(m_UseSQL)
				{	// выделим этой сессии  соединение и положим его в слот
					// класса вьюхи, чтобы читать соединение есть специальное свойство
					// следует обработать особую ситуацию
					// когда соединение отвалилилось, это отлавливается тут
					try
					{
						// The connection is keyed by client id, so every operation for the same
						// client shares it.
						m_SQLConnection = m_ContextSQL.GetDatBConnection(m_CurrentHandler.CurrentClientHandler.ClientId);

					}catch (Exception ex)
					{
						// A failed connection does not abort Start. The worker is still queued,
						// and the saved exception and cancel flag are all that DoOperation has to
						// act on.
						m_StartException = ex;
						Cancel();
					}
				}else
				{	// ДЕвушка больше не нужна, она не пригодится
					// The per-client connection is closed only when no ancestor operation uses
					// SQL, because an ancestor would lose the shared connection otherwise.
					bool inHierarchyUseSQL = false;

					for (BaseOperation operation = m_ParentOperation; operation!=null; operation = operation.m_ParentOperation)
					{
						if (operation.m_UseSQL)
						{
							inHierarchyUseSQL = true;
							
							break;
						}
					}
					
					if (!inHierarchyUseSQL)
					{
						// ДЕвушка свободна
						m_ContextSQL.CloseDatBConnection(m_CurrentHandler.CurrentClientHandler.ClientId);

					}
				}


				// Запускаем процесс выполнения операции асинхронно.
				BaseOperation.WorkerEventHandler workerMethod =
					new BaseOperation.WorkerEventHandler(AsyncDoperation);
				// The delegate runs on a thread-pool thread. Its result is never collected with
				// EndInvoke, so exceptions must be handled inside AsyncDoperation.
				workerMethod.BeginInvoke(0,m_asyncOp , null, null);

				// Возвращается обработчик текущей операции.
				return m_CurrentHandler;
			}
		}

		//собственно выполнение операции но с привязкой мультпотока и без привязки к таймауту
		public void ExecuteOperation(object userData)
		{
			// The synchronous path keeps the lock for the whole run and never subscribes to
			// TimeoutExpired, so IsStopped only becomes true here through Cancel.
			lock(m_SyncThis)
			{
				// Вывести сообщение о старте операции в системный журнал.
				m_TickCount = Environment.TickCount;
				WriteStartInfoInEventLog();

				try
				{
					// если вдруг вылезли ошибки
					// Поставили, что операция начала свое выполнение.
					m_EventOperationBusy.Reset();

					// Ждем пока операция не будет инициализирована и готова выполняться.
					if ((m_CurrentHandler == null)||(m_Dispatcher == null))
					{
						return;
					}

					// The action and name are copied again, for handlers that did not go through
					// Initialize.
					m_CurrentHandler.OperationAction      = m_OperationAction;
					m_CurrentHandler.OperationName        = m_OperationName;

					// если есть флаг использовать СУБД, то 
					if(m_UseSQL)
					{	// выделим этой сессии  соединение и положим его в слот
						// класса вьюхи, чтобы читать соединение есть специальное свойство
						// следует обработать особую ситуацию
						// когда соединение отвалилилось, это отлавливается тут
						m_SQLConnection = m_ContextSQL.GetDatBConnection(m_CurrentHandler.CurrentClientHandler.ClientId);
					}

					// Запускам процесс по выполнению операции.
					DoExecute();
					
					// если это рутовая операция,  т.е. выполняется непосредственно в клиенте (например ProgramLauncher и т.д. транзакции) посылаем броадкасты об изменении данных и структуры
					bool inHierarchyRootIsClient = (m_ParentOperation == null) || (m_ParentOperation is WorkSessionOperation);
					// Only a top-level operation, or one run directly under a work session,
					// broadcasts changes. Nested operations would otherwise send duplicate
					// broadcasts for one client request.
					if (inHierarchyRootIsClient)
					{
						NotificateDataChanged();
						NotificateStructChanged();
					}

					// если был в эту операцию была выделена СУБД то освободим её
					if(m_UseSQL)
					{	// ДЕвушка больше не нужна, она не пригодится
						bool inHierarchyUseSQL = false;

						// This is the same ancestor rule as in Start: the shared connection stays
						// open while any parent still uses SQL.
						for (BaseOperation operation = m_ParentOperation; operation!=null; operation = operation.m_ParentOperation)
						{
							if (operation.m_UseSQL)
							{
								inHierarchyUseSQL = true;
							
								break;
							}
						}
					
						if (!inHierarchyUseSQL)
						{
							// ДЕвушка свободна
							m_ContextSQL.CloseDatBConnection(m_CurrentHandler.CurrentClientHandler.ClientId);
						}
					}
				}
				finally
				{
					// запись в лог
					IVDEventLogs logs = VDEventLogsProvider.EventLogs;
					// The log flush, end message, dispatcher release and busy signal run in
					// finally, so the lock is released and Dispose is unblocked even when
					// DoExecute throws.
					IVDEventLog log = logs.OpenLog(m_ContextObject.DBName);
					log.FlushRecords();

					// Отошлем сообщение о том, что операция завершена.
					WriteEndInfoInEventLog();

					// Обнулим диспетчер.
					if (m_Dispatcher != null)
					{
						m_Dispatcher.ReleaseOperation(m_CurrentHandler);
					}

					// Поставили, что операция прекратила свое выполнение.
					m_EventOperationBusy.Set();
				}
			}
		}

		// Указывает на то, что имеется еще содержательная порция данных
		public virtual bool NextData(object userData)
		{ 
			// The default reports that more data is always available; derived classes that page
			// their results override it.
			return true;
		}

		// По умолчанию определяет выполнение операции.
		public virtual void DoExecute()
		{
			// Synchronous operations must override this; the base throws NotSupportedException.
			throw new NotSupportedException();
		}

		#endregion interface Operations

		#region Operation executing

		protected virtual void InitializeDelegates()
		{
			onProgressReportDelegate = new SendOrPostCallback(ReportProgress);
			onCompletedDelegate = new SendOrPostCallback(ReportOperationCompleted);
		}

		public void Cancel()
		{
			lock (m_SyncThis)
			{
				// Cancel only raises a flag; work stops only where derived code checks IsStopped.
				m_IsCanceled = true;
			}
		}

		/// <summary>
		/// Completion posts through asyncOp, which ends that AsyncOperation, so no progress can be
		/// posted on it afterwards.
		/// </summary>
		protected void Complete(
			System.Exception exception,
			AsyncOperation asyncOp)
		{
			// запись в лог
			IVDEventLogs logs = VDEventLogsProvider.EventLogs;
			IVDEventLog log = logs.OpenLog(m_ContextObject.DBName);
			
			// Only a top-level operation flushes the log, so nested operations leave flushing to
			// their root.
			if (m_ParentOperation == null)
			{
				log.FlushRecords();
			}

			// если это рутовая операция,  т.е. выполняется непосредственно в клиенте (например ProgramLauncher и т.д. транзакции) посылаем броадкасты об изменении данных и структуры
			bool inHierarchyRootIsClient = (m_ParentOperation == null) || (m_ParentOperation is WorkSessionOperation);
			if (inHierarchyRootIsClient)
			{
				NotificateDataChanged();
				NotificateStructChanged();
			}

			OperationAsyncCompletedEventArgs e;
			lock (m_SyncThis)
			{
				// The event args are built under the lock so that the cancel, result and timeout
				// flags are read together as one snapshot.
				e = new OperationAsyncCompletedEventArgs(
					exception,
					m_IsCanceled,
					m_IsHaveResults,
					m_IstimeoutExpired,
					null,
					m_CurrentHandler);
			}

			// Отошлем сообщение о том, что операция завершена.
			WriteEndInfoInEventLog();

			// Обнулим диспетчер.
			m_Dispatcher.ReleaseOperation(m_CurrentHandler);
			m_Dispatcher.TimeoutExpired -= new TimeoutExpiredEventHandler(TimeoutExpired);

			// посылаем сообщение об окончании операции
			asyncOp.PostOperationCompleted(onCompletedDelegate, e);
		}

		/// <summary>
		/// Every exception is caught here because nothing else observes the thread-pool call.
		/// </summary>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
		public void AsyncDoperation(
			int numberToCheck,
			AsyncOperation asyncOp)
		{
			// установим Культуру треда в Локализованную
			if (Zenledor.VDEConnectivity.CryptingServerChannelSinkProvider.Ci != null)
			{
				// Worker threads do not take the culture of the requesting channel, so it is
				// copied here for localized resource strings.
				System.Threading.Thread.CurrentThread.CurrentCulture = Zenledor.VDEConnectivity.CryptingServerChannelSinkProvider.Ci;
				System.Threading.Thread.CurrentThread.CurrentUICulture = Zenledor.VDEConnectivity.CryptingServerChannelSinkProvider.Ci; 
			}
			
			try
			{
				DoOperation(numberToCheck, asyncOp);
			}
			catch (System.Exception e)
			{
				// Complete is called here only on failure. A DoOperation that succeeds must call
				// Complete itself, or the lock is never released and no completion is reported.
				Complete(e, asyncOp);
			} finally
			{
				// Поставили, что операция прекратила свое выполнение.
				m_EventOperationBusy.Set();
			}
		}

		/// <summary>
		/// По умолчанию асинхронные операции выполняются здесь.
		/// </summary>
		/// <param name="numberToCheck"></param>
		/// <param name="asyncOp"></param>
		protected virtual void DoOperation(int numberToCheck, AsyncOperation asyncOp)
		{
			throw new NotSupportedException();
		}

		#endregion

		#region Operation report function

		/// <summary>
		/// The default reports no result; operations that produce data override it to return true.
		/// </summary>
		public virtual bool GetResult(out object Result)
		{
			Result = null;
			return false;
		}

		protected void SendProgress (int progress, AsyncOperation asyncOp, string activityName)
		{
			OperationProgressChangedEventArgs e;
			string trimmedActivityName;

			lock (m_SyncThis)
			{		
				// A null activity name becomes an empty string, which the loop then pads to "...".
				trimmedActivityName = activityName != null ? activityName.Trim() : "";

				// Dots are appended until the text ends with "...". For example, "Loading" becomes
				// "Loading...", "Wait." becomes "Wait..." and "" becomes "...". The loop always
				// stops within three dots.
				for (;!trimmedActivityName.EndsWith("...");trimmedActivityName +=".")
					;

				e = new OperationProgressChangedEventArgs(
					progress,
					null,
					m_IsHaveResults,
					false,
					m_CurrentHandler,
					trimmedActivityName,
					false);

			}

			// Начинаем выполнение делегата.
			asyncOp.Post(onProgressReportDelegate, e);
		}

		private void NotificateDataChanged()
		{
			// Only DataWrite operations broadcast a data change; reads never do.
			if ((m_CurrentHandler.OperationAction==OperationActionType.DataWrite))
			{
				lock (m_SyncThis) 
				{
					m_ContextBroadCasts.DBDataChangedBroadcast(CurrentClientHandler);				
				}
			}
		}

		private void NotificateStructChanged()
		{			
			if (m_CurrentHandler.OperationAction == OperationActionType.StructWrite)
			{
				lock (m_SyncThis) 
				{
					m_ContextBroadCasts.DBStructChangedBroadcast(CurrentClientHandler);				
				}
			}
		}
		#endregion

		#region private handlers

		protected bool IsStopped()
		{
			bool result;
			lock (m_SyncThis) 
			{
				// A stopped operation is either cancelled or timed out; derived work loops poll
				// this.
				result = m_IsCanceled || m_IstimeoutExpired;
			}
			return result;
		}

		/// <summary>
		/// Если выполнение операция останется истинной 
		/// </summary>
		/// <returns></returns>
		public bool IsBusy()
		{
			lock (m_SyncThis)
			{
				// A cancelled or timed-out operation reports itself as not busy even while its
				// worker is still running.
				if (m_IsCanceled || m_IstimeoutExpired)
				{
					return false;
				}
				else
				{
					// WaitOne(0) tests the event without blocking; an unset event means the work
					// is still in progress.
					return (!m_EventOperationBusy.WaitOne(0));
				}
			}
		}

		public void TimeoutExpired(object sender, TimeoutExpiredEventArgs e)
		{
			lock(m_SyncThis)
			{
				// Если ID операций сходятся, то выставляем флаг прерванного выполнения.
				if (e.Operation.OperationID == m_CurrentHandler.OperationID)
				{
					m_IstimeoutExpired = true;
				}
			}
		}

		#region AsynchOpearation stuff

		protected void WriteLogMessage(
			string message,
			string reason,
			string recommendation,
			string source,
			MessageType messageType)
		{
			// The database name is taken from the client handler, which therefore must be set
			// before any log call.
			WriteLogMessage(message, reason, recommendation, source, messageType, 
				m_CurrentHandler.CurrentClientHandler.DBName);
		}

		protected void WriteLogMessage(
			string message,
			string reason,
			string recommendation,
			string source,
			MessageType messageType,
			string dbName)
		{
			VDSrvException ex = new VDSrvException(
				m_CurrentHandler.CurrentClientHandler.ClientName,
				dbName,
				m_OperationName,
				messageType,
				-1,	
				source,
				message,
				reason,
				recommendation,
				ReportType.Log,
				DetailType.Normal);

			VDException.Report(ex);
		}

		// overload function for GSR not set a user name.
		protected void WriteLogMessage(
			string message,
			string reason,
			string recommendation,
			string source,
			MessageType messageType,
			string dbName,
			string userName)
		{
			VDSrvException ex = new VDSrvException(
				userName,
				dbName,
				m_OperationName,
				messageType,
				-1,	
				source,
				message,
				reason,
				recommendation,
				ReportType.Log,
				DetailType.Normal);

			VDException.Report(ex);
		}

		/// <summary>
		/// Запись в системный журнал информации о начале выполнения операции.
		/// </summary>
		private void WriteStartInfoInEventLog()
		{
			if ((m_CurrentHandler.OperationWriteEventLog == OperationWriteEventLogType.WriteStart)||
				(m_CurrentHandler.OperationWriteEventLog == OperationWriteEventLogType.WriteAll))
			{
				// Записываем в лог.
				WriteLogMessage(
					String.Format(ResourceLoaderStr.GetString("OperationWriteEventLogTypeStart"), m_OperationName),
					String.Empty,
					String.Empty,
					m_OperationName,
					MessageType.INFORMATION); 
			}
		}

		/// <summary>
		/// Запись в системный журнал информации о завершении выполнении.
		/// </summary>
		private void WriteEndInfoInEventLog()
		{
			if ((m_CurrentHandler.OperationWriteEventLog == OperationWriteEventLogType.WriteEnd)||
				(m_CurrentHandler.OperationWriteEventLog == OperationWriteEventLogType.WriteAll))
			{
				// Записываем в лог.
				WriteLogMessage(
					String.Format(ResourceLoaderStr.GetString("OperationWriteEventLogTypeEnd"), m_OperationName),
					String.Empty,
					String.Empty,
					m_OperationName,
					MessageType.INFORMATION); 
			}
		}
				
		// Finish time
		public virtual void Dispose()
		{
			// While an operation runs, Dispose blocks with no timeout until the busy event is set
			// by AsyncDoperation or ExecuteOperation.
			m_EventOperationBusy.WaitOne();

			// context orientate on current communication channel.
			m_ContextObject = null;
		}
		#endregion

		#region private handlers

		private delegate void WorkerEventHandler(
			int numberToCheck,
			AsyncOperation asyncOp);

		#region report function caller

		private void ReportOperationCompleted(object operationState)
		{
			OperationAsyncCompletedEventArgs e =
				operationState as OperationAsyncCompletedEventArgs;
			// Completion args travel as object through SendOrPostCallback and are cast back here.
			OnOperationCompleted(e);
		}

		private void ReportProgress(object state)
		{
			OperationProgressChangedEventArgs e =
				state as OperationProgressChangedEventArgs;
			OnProgressChanged(e);
		}

		#endregion
		#endregion private handlers

		#endregion
		#region IBaseOperationTasks Members


		public event ProgressChangedEventHandler ProgressChanged;


		public event OperationCompletedEventHandler OperationCompleted;


		protected void OnOperationCompleted(OperationAsyncCompletedEventArgs e)
		{
			if (OperationCompleted != null)
				OperationCompleted(this, e);
		}

		protected void OnProgressChanged(OperationProgressChangedEventArgs e)
		{
			// ProgressChanged is invoked with the args alone, so its delegate type takes a single
			// parameter.
			if (ProgressChanged != null)
				ProgressChanged(e);
		}
		#endregion
	}
}
