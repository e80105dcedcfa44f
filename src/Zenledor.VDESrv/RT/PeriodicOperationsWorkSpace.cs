#region

using System;
using System.Collections.Generic;
using Zenledor.VDEConnectivity;

#endregion

namespace Zenledor.VDESrv.RT
{
	/// <summary>
	/// Runs periodic operations built from client commands. Lock order is always commands, then
	/// operations, then results. Reset and _UpdateOperationCache both take nested locks in that
	/// order, so keep it when adding new nested locks.
	/// </summary>
	internal class PeriodicOperationsWorkSpace : IPeriodicOperationDispatcher, IDisposable
	{
		#region Constructors.
		public PeriodicOperationsWorkSpace(UInt32 maxTotalWeights, IPeriodicOperationsWorkController workController, params object[] interactionData)
		{
			if (workController == null) throw new ArgumentNullException("PeriodicOperationsWorkSpace: ссылка на контроллер не может быть null.");

			m_WorkController=workController;
			m_MaxTotalWeights = maxTotalWeights;
			m_InteractionData = interactionData;

			m_PeriodicCommandsCache = new CommandsCache();
			m_PeriodicOperationsCahce = new OperationsCache();
			m_PeriodicOperationResultsCache = new OperationResultsCache();

			m_ThreadLockerForCommandsCache=new object();
			m_ThreadLockerForOperations = new object();
			m_ThreadLockerForResults = new object();
			m_IsActivated = false;

			// Holds the operations already admitted in the current round. The list is cleared only
			// once a whole pass admits nothing, so every Ready operation gets a turn before any
			// runs twice.
			m_ExecutedOperationsPerPeriod = new List<PeriodicOperation>();
		}
		#endregion

		#region Public members.
		/// <summary>
		/// Gets a value indicating whether this instance is activated.
		/// </summary>
		/// <value><c>true</c> if this instance is activated; otherwise, <c>false</c>.</value>
		public bool IsActivated
		{
			get {return m_IsActivated;}
		}
		/// <summary>
		/// Inserts the periodic command DO.
		/// </summary>
		/// <param name="command">The command.</param>
		/// <returns></returns>
		public bool InsertPeriodicCommandDO(PeriodicCommandDO command)
		{
			// While inactive, commands are refused and false is returned, so callers can tell a
			// dropped command from an accepted one.
			if (!m_IsActivated) return false;
			if (command == null) return false;

			lock (m_ThreadLockerForCommandsCache)
			{
				// A command with the same OperationID and type merges into the queued one, so the
				// queue holds at most one pending command per operation.
				m_PeriodicCommandsCache.AddOrUpdateCommand(command);
			}
			return true;
		}
		/// <summary>
		/// Gets the result for.
		/// </summary>
		/// <param name="operationID">The operation ID.</param>
		/// <returns></returns>
		public PeriodicCommandDO.PeriodicResultDO GetResultFor(Guid operationID)
		{
			if (!m_IsActivated) return null;

			PeriodicCommandDO.PeriodicResultDO foundResult;
			lock (m_ThreadLockerForResults)
			{
				// Collecting a result removes it, so each result is handed out once. A second call
				// for the same ID returns null until a newer result arrives.
				foundResult = m_PeriodicOperationResultsCache.FindFirst(x => x.OperationID.Equals(operationID));
				if (foundResult != null) m_PeriodicOperationResultsCache.Remove(foundResult);
			}
			return foundResult;
		}
		/// <summary>
		/// Gets those keys of operations that missed in the Operation Cache
		/// </summary>
		/// <param name="operationKeysToTest">The operation keys to test.</param>
		/// <returns>List of keys which missed in the Operation Cache.</returns>
		public IEnumerable<Guid> GetMissingOperationKeysFor(IEnumerable<Guid> operationKeysToTest)
		{
			var list = new List<Guid>();
			if (operationKeysToTest == null) return list;

			// A null return from FindFirst means the key is absent from the operation cache.
			// Duplicate keys in the input are reported once per occurrence.
			lock (m_ThreadLockerForOperations)
			{
				foreach (var OperationKey in operationKeysToTest)
				{
					var Operation = m_PeriodicOperationsCahce.FindFirst(x => x.OperationID.Equals(OperationKey));
					if(Operation==null) list.Add(OperationKey);
				}
			}

			return list;
		}
		/// <summary>
		/// Gets the results for.
		/// </summary>
		/// <param name="operationIDs">The operation I ds.</param>
		/// <returns></returns>
		public Dictionary<Guid, PeriodicCommandDO.PeriodicResultDO> GetResultsFor(IEnumerable<Guid> operationIDs)
		{
			// Returns null when inactive, but an empty dictionary when the ID list is null.
			if (!m_IsActivated) return null;

			var returnDictionary = new Dictionary<Guid, PeriodicCommandDO.PeriodicResultDO>();
			if (operationIDs == null) return returnDictionary;

			lock (m_ThreadLockerForResults)
			{
				foreach (var OperationID in operationIDs)
				{
					var Result = m_PeriodicOperationResultsCache.FindFirst(x => x.OperationID.Equals(OperationID));
					if (Result != null)
					{
						m_PeriodicOperationResultsCache.Remove(Result);
						// A repeated ID finds nothing the second time because the first match was
						// removed. Dictionary.Add therefore never sees a duplicate key.
						returnDictionary.Add(OperationID, Result);
					}
				}

				return returnDictionary;
			}
		}
		/// <summary>
		/// Restarts the operations.
		/// </summary>
		/// <param name="currentData">The current data.</param>
		public void RestartOperations(object currentData)
		{
			if (!m_IsActivated) return;
			if (m_WorkController.IsNeedToInterrupt) return;

			// Stored for _ExecuteOperations, which passes it to every operation run in this cycle.
			m_CurrentData = currentData;

			// Pending commands must become operations before the run, so changes sent since the
			// last cycle take effect in this one.
			_UpdateOperationCache();
			_ExecuteOperations();

		}
		/// <summary>
		/// Активирует диспетчер.
		/// Каждый экземпляр класса создается изначально неактивным.
		/// Именно в режиме активности диспетчер принимает команды,
		/// создает, обновляет список операций и выполняет их.
		/// </summary>
		public void Activate()
		{
			m_IsActivated = true;
		}
		/// <summary>
		/// Деактвивирует диспетчер.
		/// Деактивированный диспетчер не принимает команды, не создает, 
		/// не обновляет список операций.
		/// При этом операции обрабатывают свои внутренние очереди пока они не пусты.
		/// </summary>
		public void Deactivate()
		{
			m_IsActivated = false;
		}
		/// <summary>
		/// Сбрасывает состояние диспетчера в первоначальное.
		/// </summary>
		public void Reset()
		{
			// The activation state is saved and restored around the clear. Reset alone leaves
			// activation unchanged, while Dispose clears the flag first and so stays inactive.
			var IsActivated = m_IsActivated;
			m_IsActivated = false;

			lock (m_ThreadLockerForCommandsCache)
			{
				lock (m_ThreadLockerForOperations)
				{
					lock (m_ThreadLockerForResults)
					{
						m_PeriodicCommandsCache.Clear();

						// Handlers are detached before disposal so that a late ResultCreated
						// cannot put a result back into the cleared cache.
						foreach (var Operation in m_PeriodicOperationsCahce.GetDataWhere(x => true))
						{
							Operation.ResultCreated -= _ResultCreated;
							Operation.Dispose();
						}
						m_PeriodicOperationsCahce.Clear();
						// Clearing this list starts a fresh round, so the next cycle can admit any
						// operation again.
						m_ExecutedOperationsPerPeriod.Clear();

						m_PeriodicOperationResultsCache.Clear();
					}
				}
			}

			m_IsActivated = IsActivated;
		}
		public void Dispose() //! реализация IDisposable
		{
			m_IsActivated = false;
			Reset();
		}
		#endregion

		#region Internal members.
		/// <summary>
		/// Обновляет список операций.
		/// </summary>
		private void _UpdateOperationCache()
		{
			//! в любом случае, список операций надо обновить перед запуском.
			//! метод надо запускать каждый раз перед расчетом периодных данных.
			//! только так но не по таймеру:
			//!- если работа будет идти долго, а в таймере сделана проверка на IsReadyToRestart, то измененное задание пропустим.
			//!- если работа будет идти долго, а в таймере проверка не осуществляется, то проваливаемся в объединенный поток,
			//!а это почти фатально.

			//! исключения будут захватываться выше.
			PeriodicCommandDO TheCommand=null;
			// The commands lock is held for the whole drain. A command inserted during the drain
			// waits and is picked up on the next cycle.
			lock (m_ThreadLockerForCommandsCache)
			{
				while (m_PeriodicCommandsCache.Count > 0)
				{
					TheCommand = m_PeriodicCommandsCache[0];
					m_PeriodicCommandsCache.Remove(TheCommand);

					lock (m_ThreadLockerForOperations)
					{
						var operation = m_PeriodicOperationsCahce.CreateOrUpdateOperation(TheCommand, this, m_InteractionData);
						// CreateOrUpdateOperation returns an operation only when it was newly
						// created. Updates return null, so each operation gets exactly one handler
						// subscription.
						if (operation != null) operation.ResultCreated += _ResultCreated;
					}
				}
			}
		}
		/// <summary>
		/// Выполняет созданные операции, за исключением тех, которым не удалось создать новый результат.
		/// </summary>
		private void _ExecuteOperations()
		{
			lock (m_ThreadLockerForOperations)
			{
				var RemoveList = new List<PeriodicOperation>(m_PeriodicOperationsCahce.Count);
				// Operations in Undefined, Done, NeedsToRemove or Error are dropped before
				// anything runs. An operation whose initialization failed has already sent its
				// error result and is removed here on the next cycle.
				foreach (var FoundOperation in m_PeriodicOperationsCahce.GetDataWhere(x=>x.OperationStatus.Equals(PeriodicOperation.OperationStatuses.Undefined) || x.OperationStatus.Equals(PeriodicOperation.OperationStatuses.Done) || x.OperationStatus.Equals(PeriodicOperation.OperationStatuses.NeedsToRemove) || x.OperationStatus.Equals(PeriodicOperation.OperationStatuses.Error)))
					RemoveList.Add(FoundOperation);

				foreach (var OperationToRemove in RemoveList)
				{
					m_PeriodicOperationsCahce.RemoveFirst(x => x.OperationID.Equals(OperationToRemove.OperationID));
					
					OperationToRemove.ResultCreated -= _ResultCreated;
					OperationToRemove.Dispose();
				}

				// The sequence is lazy. Each operation runs before the next one is selected, and
				// all of it happens under the operations lock.
				foreach (var Operation in _GetNotExecutedOperations())
				{
					Operation.CreateNextResult(m_CurrentData);
				}
			}
		}
		/// <summary>
		/// Gets the not executed operations.
		/// </summary>
		/// <returns></returns>
		private IEnumerable<PeriodicOperation> _GetNotExecutedOperations()
		{
			// Picks the Ready operations that still fit in this cycle's weight budget, skipping
			// those already run in the current round. Example with max 10 and weights 6, 5, 3 in
			// cache order: cycle 1 runs 6, skips 5 because 6+5 exceeds 10, then runs 3 for a total
			// of 9. Cycle 2 runs 5. Cycle 3 admits nothing and clears the round list. Cycle 4 runs
			// 6 and 3 again.
			if(!m_PeriodicOperationsCahce.Count.Equals(0))
			{
				var NothingExecuted = true;
				UInt32 TotalWeights = 0;

				foreach (var Operation in m_PeriodicOperationsCahce.GetDataWhere(x => x.OperationStatus.Equals(PeriodicOperation.OperationStatuses.Ready)))
				{
					// Stops admitting operations as soon as the controller asks to interrupt. The
					// round list is kept, so the remaining operations get their turn later.
					if(m_WorkController.IsNeedToInterrupt)
					{
						yield break;
					}

					if (m_ExecutedOperationsPerPeriod.Contains(Operation)) continue;

					// The first operation of a cycle is always admitted, even when its weight
					// alone exceeds the limit. Without this, an operation heavier than the limit
					// would never run.
					if(TotalWeights.Equals(0))
					{
						m_ExecutedOperationsPerPeriod.Add(Operation);
						TotalWeights = Operation.Weight;
						NothingExecuted = false;

						yield return Operation;

						// When the first operation already uses up the budget, the cycle ends
						// after it.
						if (m_MaxTotalWeights <= TotalWeights) yield break;
					}
					else
					{
						// A heavier operation is skipped rather than ending the loop, so lighter
						// operations later in the cache can still fill the remaining budget.
						if (m_MaxTotalWeights < TotalWeights + Operation.Weight)
						{
							continue;
						}

						m_ExecutedOperationsPerPeriod.Add(Operation);
						TotalWeights += Operation.Weight;
						NothingExecuted = false;

						yield return Operation;
					}
				}

				// A pass that admits nothing means every Ready operation has had its turn, so the
				// round starts over next cycle.
				if (NothingExecuted) m_ExecutedOperationsPerPeriod.Clear();
			}
		}
		private void _ResultCreated(object sender, PeriodicOperation.ResultEventArgs e)
		{
			// Results arriving while the dispatcher is inactive are discarded.
			if (!m_IsActivated) return;
			if (e.Result == null) return;

			lock (m_ThreadLockerForResults)
			{
				// Only the latest uncollected result per operation is kept. A newer result
				// replaces one that no client has collected yet.
				m_PeriodicOperationResultsCache.RemoveFirst(x =>(x.OperationID.Equals(e.Result.OperationID)));
				m_PeriodicOperationResultsCache.Add(e.Result);
			}
		}
		#endregion

		#region Private fields.
		private readonly CommandsCache m_PeriodicCommandsCache;
		private readonly OperationsCache m_PeriodicOperationsCahce;
		private readonly OperationResultsCache m_PeriodicOperationResultsCache;

		private readonly Object m_ThreadLockerForCommandsCache;
		private readonly Object m_ThreadLockerForOperations;
		private readonly Object m_ThreadLockerForResults;

		private Object m_CurrentData;
		private readonly Object[] m_InteractionData;

		private Boolean m_IsActivated;

		private readonly UInt32 m_MaxTotalWeights;
		private readonly IPeriodicOperationsWorkController m_WorkController;
		private readonly List<PeriodicOperation> m_ExecutedOperationsPerPeriod;
		#endregion

		#region Internal classes.
		/// <summary>
		/// A list-backed store with its own lock. GetDataWhere, FindFirst, Count and the indexer
		/// read without that lock, so callers serialize access with the workspace locks.
		/// </summary>
		public abstract class Repository<T> where T : class, IEquatable<T>
		{
			public event EventHandler<EventArgs> OnDataChanged;

			protected Repository()
			{
				m_Cache = new List<T>();
				m_ThreadLocker = new Object();
			}

			public virtual IEnumerable<T> GetDataWhere(Predicate<T> Match)
			{
				foreach (var Element in m_Cache)
				{
					// The iterator runs over the live list, so adding or removing elements while
					// it is being enumerated makes List throw.
					if (Match(Element)) yield return Element;
				}
			}

			public virtual void Add(T newElement)
			{
				// Duplicates are detected with the element's Equals. For PeriodicOperation that is
				// reference equality.
				if (m_Cache.Contains(newElement)) return;

				lock (m_ThreadLocker)
				{
					m_Cache.Add(newElement);
					SendMessageDataChanged();
				}
			}
			public virtual void Clear()
			{
				lock (m_ThreadLocker)
				{
					m_Cache.Clear();
					SendMessageDataChanged();
				}
			}
			public virtual void Remove(T elementToRemove)
			{
				if (elementToRemove == null || !m_Cache.Contains(elementToRemove)) return;

				lock (m_ThreadLocker)
				{
					m_Cache.Remove(elementToRemove);
					SendMessageDataChanged();
				}
			}
			public virtual void RemoveFirst(Predicate<T> condition)
			{
				lock (m_ThreadLocker)
				{
					var Element = m_Cache.Find(condition);
					if (Element != null) m_Cache.Remove(Element);
					SendMessageDataChanged();
				}
			}
			public virtual void RemoveAll(Predicate<T> match)
			{
				lock (m_ThreadLocker)
				{
					m_Cache.RemoveAll(match);
				}
			}

			public virtual T FindFirst(Predicate<T> Match)
			{
				return m_Cache.Find(Match);
			}
			protected virtual void SendMessageDataChanged()
			{
				if (OnDataChanged != null) OnDataChanged(this, EventArgs.Empty);
			}
			public Int32 Count
			{
				get { return m_Cache.Count; }
			}
			public T this[int i]
			{
				get
				{
					// Out-of-range indexes return null instead of throwing.
					if (i < 0 || m_Cache.Count.Equals(0) || i >= m_Cache.Count)
						return null;

					return m_Cache[i];
				}
			}

            protected readonly List<T> m_Cache;
			protected readonly Object m_ThreadLocker;
		}
		internal class CommandsCache : Repository<PeriodicCommandDO>
		{
			public void AddOrUpdateCommand(PeriodicCommandDO commandWithNewParameters)
			{
				if (commandWithNewParameters == null) return;

				lock(m_ThreadLocker)
				{
					// An existing command is found by OperationID plus type. The new parameters
					// are copied onto it, so the queued instance stays in place.
					var foundCommand = m_Cache.Find(x => (x.OperationID.Equals(commandWithNewParameters.OperationID) && x.OperationTypeAsInt.Equals(commandWithNewParameters.OperationTypeAsInt)));
					if (foundCommand == null) 
						m_Cache.Add(commandWithNewParameters);
					else
						commandWithNewParameters.SetPropertiesTo(foundCommand);

					SendMessageDataChanged();
				}
			}
		}
		/// <summary>
		/// Base for one scheduled query. Its status drives scheduling: only Ready operations are
		/// run, and Undefined, Done, NeedsToRemove and Error operations are removed.
		/// </summary>
		internal abstract class PeriodicOperation : IEquatable<PeriodicOperation>, IDisposable
		{
			public class ResultEventArgs : EventArgs
			{
				public PeriodicCommandDO.PeriodicResultDO Result { get; private set; }
				public ResultEventArgs(PeriodicCommandDO.PeriodicResultDO result)
				{
					if(result==null) throw new ArgumentNullException("PeriodicOperation.ResultEventArgs: Ссылка на результат не может быть null.");
					Result = result;
				}
			}
			public enum OperationStatuses
			{
				Undefined = -1,
				Error = 0,
				Busy = 1,
				Done = 2,
				Ready = 3,
				Suspended = 4,
				NeedsToRemove = 5,
				Skipped = 6
			}
			/// <summary>
			/// Called on the parent operation when a child's result arrives. The status it returns
			/// becomes the parent's status.
			/// </summary>
			public delegate OperationStatuses ExecuteAfterDoneHandler(PeriodicOperation sender, PeriodicCommandDO.PeriodicResultDO result);

			private EventHandler<ResultEventArgs> m_ResultCreated;
			public event EventHandler<ResultEventArgs> ResultCreated
			{
				add
				{
					m_ResultCreated += value;
					// An error result produced before anyone subscribed is delivered to the new
					// subscriber.
					if (value != null && m_OperationStatus == OperationStatuses.Error && m_Result != null)
						value(this, new ResultEventArgs(m_Result));
				}
				remove { m_ResultCreated -= value; }
			}

			protected const String PERIODIC_COMMAND_IS_NULL = "PeriodicOperation: Ссылка на объект хранения информации по команде не может быть null.";
			protected const String PERIODIC_COMMANDS_NOT_EQUAL = "PeriodicOperation: Входной объект данных параметров операции не совпадает с ОД операции.";

			#region Constructors.
			/// <summary>
			/// Initializes a new instance of the <see cref="PeriodicOperation"/> class.
			/// </summary>
			/// <param name="commandDO">The command DO.</param>
			/// <param name="operationDispatcher">The operation dispatcher.</param>
			/// <param name="interactionData">The interaction data.</param>
			protected PeriodicOperation(PeriodicCommandDO commandDO, IPeriodicOperationDispatcher operationDispatcher, Object[] interactionData)
			{
				if (commandDO == null) throw new ArgumentNullException(PERIODIC_COMMAND_IS_NULL);
				if (operationDispatcher == null) throw new ArgumentNullException("PeriodicOperation: OperationDispatcher is null.");

				m_CommandDO = commandDO;
				m_OperationDispatcher = operationDispatcher;
				m_InteractionData = interactionData;

				m_ThreadLocker = new Object();
				m_QueueThreadLocker = new object();

				m_OperationStatus = OperationStatuses.Undefined;
				m_ErrorText = "";
				m_Result = null;

				m_InnerResultsQueue = new Queue<InnerPeriodicResultDO>();

				// MinValue makes _TimeHasGone true on the first check, so a new operation may run
				// at once.
				m_PreviousStartTime = DateTime.MinValue;
			}
			#endregion

			#region Public members.
			/// <summary>
			/// Gets the status of the operation.
			/// </summary>
			public OperationStatuses OperationStatus
			{
				get
				{
					lock (m_ThreadLocker)
					{
						// An operation that is Ready but whose period has not elapsed and which
						// has no queued inner results reports Busy, so the scheduler does not pick
						// it.
						if ((m_OperationStatus.Equals(OperationStatuses.Ready)) && !_TimeHasGone && m_InnerResultsQueue.Count.Equals(0))	return OperationStatuses.Busy;
						// Queued inner results make a Busy operation report Ready, so it is
						// scheduled to process them.
						if (m_OperationStatus.Equals(OperationStatuses.Busy) && !m_InnerResultsQueue.Count.Equals(0)) return OperationStatuses.Ready;

						return m_OperationStatus;
					}
				}
			}
			/// <summary>
			/// Gets the iteration number.
			/// </summary>
			public UInt64 IterationNumber
			{
				get
				{
					lock (m_ThreadLocker)
					{
						return m_IterationNumber;
					}
				}
			}
			/// <summary>
			/// Gets the operation ID.
			/// </summary>
			public Guid OperationID
			{
				get { return m_CommandDO.OperationID; }
			}
			/// <summary>
			/// Gets the type of the operation.
			/// </summary>
			public PeriodicCommandDO.OperationTypes OperationType
			{
				get { return m_CommandDO.OperationType; }
			}
			/// <summary>
			/// Gets the priority.
			/// </summary>
			public Int32 Priority
			{
				get { return m_CommandDO.Priority; }
			}
			/// <summary>
			/// Gets the last modified time.
			/// </summary>
			public DateTime LastModifiedTime
			{
				get { return m_CommandDO.LastModifiedTime; }
			}
			/// <summary>
			/// Creates the instance for.
			/// </summary>
			/// <param name="commandDO">The command DO.</param>
			/// <param name="operationDispatcher">The operation dispatcher.</param>
			/// <param name="interactionData">The interaction data.</param>
			/// <returns></returns>
			public static PeriodicOperation CreateInstanceFor(PeriodicCommandDO commandDO, IPeriodicOperationDispatcher operationDispatcher, Object[] interactionData)
			{
				if (commandDO == null) return null;

				PeriodicOperation operation=null;
				try
				{
					switch (commandDO.OperationTypeAsInt)
					{
						case (Int32)PeriodicCommandDO.OperationTypes.GetDeviceFileMetaData:
							operation = new GetDeviceFileMetaDataOperation(commandDO, operationDispatcher, interactionData); 
							break;
						case (Int32)PeriodicCommandDO.OperationTypes.GetSeanceMetaDataList:
							operation = new GetSeanceMetaDataListOperation(commandDO, operationDispatcher, interactionData);
							break;
						case (Int32)PeriodicCommandDO.OperationTypes.GetDeviceMemoryInfoData:
							operation = new GetDeviceMemoryInfoDataOperation(commandDO, operationDispatcher, interactionData);
							break;
						case (Int32)PeriodicCommandDO.OperationTypes.GetExecutingSeanceMetaData:
							operation = new GetExecutingSeanceMetaDataOperation(commandDO, operationDispatcher, interactionData);
							break;
						default:
							String ErrorMessage = String.Format( "PeriodicOperation: Not supported operation type: {0}", commandDO.OperationTypeAsInt);
							operation = new ExceptionSubstitutionOperation(commandDO, operationDispatcher, ErrorMessage);
							break;
					}
				}
				catch (Exception exc)
				{
					operation = new ExceptionSubstitutionOperation(commandDO, operationDispatcher, exc.Message);
				}

				// Every branch above yields an operation for a non-null command. Unsupported types
				// and constructor failures become an ExceptionSubstitutionOperation, so this call
				// never sees null.
				operation._TryToInitializeOperation();
				return operation;
			}
			#endregion

			#region Inner doings.
			/// <summary>
			/// Returns true if the "theory" time of the previous execution has gone.
			/// </summary>
			private Boolean _TimeHasGone
			{
				get
				{
					var Time = DateTime.Now;
					// ExecutingPeriod is in milliseconds. For example, a period of 5000 lets the
					// operation run again once more than 5 s have passed since its last start.
					return (Time - m_PreviousStartTime).TotalMilliseconds > m_CommandDO.ExecutingPeriod;
				}
			}
			/// <summary>
			/// Увеличивает счетчик операций, переводя операцию в завершенное состояние при необходимости.
			/// </summary>
			private void _IncreaseIterationNumber()
			{
				m_IterationNumber++;

				// A negative IterationCount means the operation repeats without limit.
				if (m_CommandDO.IterationCount < 0) return;
				// With IterationCount 3, the third increment makes m_IterationNumber 3. Since 2 <
				// 3, the status becomes Done and the operation is removed on the next cycle.
				if ((UInt64)(Int64)(m_CommandDO.IterationCount - 1) < m_IterationNumber) m_OperationStatus = OperationStatuses.Done;
			}
			/// <summary>
			/// Пытается полностью инициализировать операцию.
			/// </summary>
			private Boolean _TryToInitializeOperation()
			{
				try
				{
					switch (m_CommandDO.OperationStatus)
					{
						case PeriodicCommandDO.OperationStatuses.New:
						case PeriodicCommandDO.OperationStatuses.Continued:
							//! пока что разницы между создавать новую или продолжить не делаем.
							m_IterationNumber = 0;
							m_PreviousStartTime = DateTime.MinValue;

							m_OperationStatus = InitializeOperation();
							//! Если операция не готова к созданию (например, не задан ID в параметрах), она должна вернуть Skipped...
							//! переводим операции в Undefined...
							if (m_OperationStatus == OperationStatuses.Skipped) m_OperationStatus = OperationStatuses.Undefined;
							break;
						case PeriodicCommandDO.OperationStatuses.Suspended:
							m_OperationStatus = OperationStatuses.Suspended;
							break;
						case PeriodicCommandDO.OperationStatuses.CancelPending:
							m_OperationStatus = OperationStatuses.NeedsToRemove;
							break;
						case PeriodicCommandDO.OperationStatuses.Started:
							m_OperationStatus = OperationStatuses.Ready;
							break;
						default:
							m_OperationStatus = OperationStatuses.Undefined;
							break;
					}
					return true;
				}
				catch (Exception exc)
				{
					m_OperationStatus = OperationStatuses.Error;
					m_Result = new PeriodicCommandDO.PeriodicResultDO
						(
						m_CommandDO.OperationTypeAsInt,	
						m_CommandDO.OperationID,
						m_CommandDO.LastModifiedTime,
						m_PreviousStartTime,
						DateTime.Now,
						null,
						true,
						exc.Message
						);

					// The error result is published at once, because an Error operation is removed
					// on the next cycle without running.
					_SendResult();

					return false;
				}
			}
			/// <summary>
			/// Sends the result.
			/// </summary>
			private void _SendResult()
			{
				var eventArg = new ResultEventArgs(m_Result);
				// A child operation also forwards its result to the parent's queue, which marks
				// the parent Ready.
				if (m_ResultCreated != null) m_ResultCreated(this, eventArg);

				var TmpInnerCommand = m_CommandDO as InnerPeriodicCommandDO;
				if (TmpInnerCommand != null)
				{
					var NewResult = new InnerPeriodicResultDO(m_Result, TmpInnerCommand.ExecuteAfterDone, this);
					TmpInnerCommand.ParentOperation.EnQueueInnerResult(NewResult);
				}
			}
			#endregion

			/// <summary>
			/// Resets the operation.
			/// </summary>
			/// <param name="commandDO">The command DO.</param>
			public void ResetOperation(PeriodicCommandDO commandDO)
			{
				lock (m_ThreadLocker)
				{
					//! в любом случае - убираем ошибку.
					m_OperationStatus = OperationStatuses.Undefined;
					m_ErrorText = "";

					if (commandDO == null)												m_ErrorText = PERIODIC_COMMAND_IS_NULL; 
					else if (m_CommandDO != null)
					{
						// Only a command with the same OperationID may reset this operation. A
						// mismatch sets Error, and the scheduler then removes the operation.
						if (!m_CommandDO.OperationID.Equals(commandDO.OperationID))		m_ErrorText = PERIODIC_COMMANDS_NOT_EQUAL; 
					}

					if (!String.IsNullOrEmpty(m_ErrorText))
					{
						m_OperationStatus = OperationStatuses.Error;
						return;
					}

					//! необходимость пере-инициализировать возникает только в том случае, если изменилась
					//! либо сама команда, либо материализованные параметры команды.
					if (commandDO.LastModifiedTime < m_CommandDO.LastModifiedTime) return;

					// New parameters are copied into the existing command object, so the
					// properties that read from m_CommandDO reflect them immediately.
					commandDO.SetPropertiesTo(m_CommandDO);

					_TryToInitializeOperation();
				}
			}
			/// <summary>
			/// Creates the next result.
			/// </summary>
			/// <param name="inputData">The input data.</param>
			public void CreateNextResult(Object inputData)
			{
				// Runs only when the period has elapsed or inner results are waiting. Inner
				// results take precedence over a regular Execute.
				if (!_TimeHasGone)
				{
					if (m_InnerResultsQueue.Count.Equals(0)) return;
				}

				lock (m_ThreadLocker)
				{
					//! еще одна запись на всякий случай.
					m_OperationStatus = OperationStatuses.Busy;

					try
					{
						if (!m_InnerResultsQueue.Count.Equals(0))
						{
							lock (m_QueueThreadLocker)
							{
								var TmpInnerResultDO = m_InnerResultsQueue.Dequeue();
								m_OperationStatus = TmpInnerResultDO.ExecuteAfterDone(TmpInnerResultDO.ChildOperation, TmpInnerResultDO.Result);
								// A handler returning Ready discards the rest of the queue, so the
								// parent resumes normal periodic execution.
								if (m_OperationStatus == OperationStatuses.Ready) m_InnerResultsQueue.Clear();
							}
						}
						else m_OperationStatus = Execute(inputData);

						// The start time is recorded only on success. After an exception, the next
						// period is measured from the earlier start.
						m_PreviousStartTime = DateTime.Now;
					}
					catch (Exception exc)
					{
						m_OperationStatus = OperationStatuses.Error;
						m_Result = new PeriodicCommandDO.PeriodicResultDO
							(
							m_CommandDO.OperationTypeAsInt,
							m_CommandDO.OperationID,
							m_CommandDO.LastModifiedTime,
							m_PreviousStartTime,
							DateTime.Now,
							null,
							true,
							exc.Message
							);
					}
					//! это может быть при инициализирующих командах...
					if (m_OperationStatus == OperationStatuses.Skipped)
					{
						// Skipped results are neither counted nor sent, and the operation is made
						// Ready for the next cycle.
						m_OperationStatus = OperationStatuses.Ready;
						return;
					}
					if (m_OperationStatus == OperationStatuses.Ready) _IncreaseIterationNumber();

					// A Busy status means no result is complete yet, so nothing is sent. After
					// sending, m_Result is cleared so the result is not sent twice.
					if (m_OperationStatus != OperationStatuses.Busy) _SendResult();
					m_Result = null;
				}
			}

			private void EnQueueInnerResult(InnerPeriodicResultDO result)
			{
				lock (m_QueueThreadLocker)
				{
					if (result != null) m_InnerResultsQueue.Enqueue(result);
					// Enqueueing, even with a null result, makes the parent Ready so the scheduler
					// will run it.
					m_OperationStatus = OperationStatuses.Ready;
				}
			}

			#region Implementation of IEquatable<PeriodicOperation>.
			/// <summary>
			/// Indicates whether the current object is equal to another object of the same type.
			/// </summary>
			/// <param name="other">An object to compare with this object.</param>
			/// <returns>
			/// true if the current object is equal to the <paramref name="other"/> parameter; otherwise, false.
			/// </returns>
			public bool Equals(PeriodicOperation other)
			{
				// Reference equality keeps two operations for the same command distinct in the
				// cache and in the round list.
				return ReferenceEquals(this, other);
			}

			#region Private fields.
			/// <summary>
			/// Defines the parameters of the operation.
			/// </summary>
			protected readonly PeriodicCommandDO m_CommandDO;
			/// <summary>
			/// Manages execution of the operation.
			/// </summary>
			protected readonly IPeriodicOperationDispatcher m_OperationDispatcher;
			/// <summary>
			/// The way of the execution...
			/// </summary>
			protected readonly Object[] m_InteractionData;
			/// <summary>
			/// Describes the status of the operation.
			/// </summary>
			private OperationStatuses m_OperationStatus;
			/// <summary>
			/// Holds the data on the last result.
			/// </summary>
			protected PeriodicCommandDO.PeriodicResultDO m_Result;
			/// <summary>
			/// Basic thread locker.
			/// </summary>
			protected readonly Object m_ThreadLocker;
			/// <summary>
			/// Describes the error text, if it's present.
			/// </summary>
			protected String m_ErrorText;

			/// <summary>
			/// Internal queue for the inner results.
			/// </summary>
			private readonly Queue<InnerPeriodicResultDO> m_InnerResultsQueue;
			/// <summary>
			/// Root thread locker.
			/// </summary>
			private readonly Object m_QueueThreadLocker;
			/// <summary>
			/// Defines the result's iteration.
			/// </summary>
			private UInt64 m_IterationNumber;
			/// <summary>
			/// Says when was the previous loop creation.
			/// </summary>
			protected DateTime m_PreviousStartTime;
			#endregion

			#region абстрактные методы.
			/// <summary>
			/// Gets the weight of the operation.
			/// </summary>
			public abstract uint Weight { get; }
			/// <summary>
			/// Initializes the operation.
			/// </summary>
			/// <returns></returns>
			protected abstract OperationStatuses InitializeOperation();
			/// <summary>
			/// Executes the specified input data.
			/// </summary>
			/// <param name="inputData">The input data.</param>
			/// <returns></returns>
			protected abstract OperationStatuses Execute(Object inputData);
			#endregion
			#endregion

			private class InnerPeriodicCommandDO : PeriodicCommandDO, IEquatable<InnerPeriodicCommandDO>
			{
				public InnerPeriodicCommandDO(OperationTypes commandType, PeriodicOperation parentOperation, ExecuteAfterDoneHandler executeAfterDone): base(commandType)
				{
					try
					{
						if (parentOperation == null) throw new ArgumentNullException(String.Format("InnerPeriodicCommandDO: Ссылка на родительскую операцию не может быть null."));
						if (executeAfterDone == null) throw new ArgumentNullException(String.Format("InnerPeriodicCommandDO: Ссылка на исполняемый метод родительской операции не может быть null."));
						m_ParentOperation = parentOperation;
						m_ExecuteAfterDone = executeAfterDone;
					}
					catch
					{
						// Invalid arguments do not throw here. The command gets an undefined type
						// instead, and CreateOrUpdateOperation treats the Empty type by refusing
						// it.
						SetUndefinedOperationType();
					}
				}

				private readonly PeriodicOperation m_ParentOperation;
				private readonly ExecuteAfterDoneHandler m_ExecuteAfterDone;

				public PeriodicOperation ParentOperation
				{
					get{ return m_ParentOperation; }
				}
				public ExecuteAfterDoneHandler ExecuteAfterDone
				{
					get{ return m_ExecuteAfterDone;}
				}

				#region Implementation of IEquatable<InnerPeriodicCommandDO>
				public bool Equals(InnerPeriodicCommandDO other)
				{
					return OperationID.Equals(other.OperationID);
				}
				#endregion
			}
			private class InnerPeriodicResultDO : IEquatable<InnerPeriodicResultDO>
			{
				private readonly ExecuteAfterDoneHandler m_ExecuteAfterDone;
				private readonly PeriodicOperation m_ChildOperation;
				private readonly PeriodicCommandDO.PeriodicResultDO m_Result;

				public InnerPeriodicResultDO(PeriodicCommandDO.PeriodicResultDO result, ExecuteAfterDoneHandler executeAfterDone, PeriodicOperation childOperation)
				{
					m_Result = result;
					m_ExecuteAfterDone = executeAfterDone;
					m_ChildOperation = childOperation;
				}

				public PeriodicCommandDO.PeriodicResultDO Result
				{
					get{ return m_Result; }
				}
				public ExecuteAfterDoneHandler ExecuteAfterDone
				{
					get{ return m_ExecuteAfterDone;}
				}
				public PeriodicOperation ChildOperation
				{
					get{ return m_ChildOperation; }
				}

				#region Implementation of IEquatable<InnerPeriodicResultDO>
				public bool Equals(InnerPeriodicResultDO other)
				{
					return (m_Result.Equals(other.m_Result) && m_ExecuteAfterDone.Equals(other.m_ExecuteAfterDone));
				}
				#endregion
			}

			#region Implementation of IDisposable.
			public virtual void Dispose(){}
			#endregion
		}
		internal class OperationsCache : Repository<PeriodicOperation>
		{
			public PeriodicOperation  CreateOrUpdateOperation(PeriodicCommandDO commandDO, IPeriodicOperationDispatcher operationDispatcher, Object[] interactionData)
			{
				if (commandDO == null) return null;

				lock(m_ThreadLocker)
				{
					var CommandOperationType = commandDO.OperationType;
					if (CommandOperationType== PeriodicCommandDO.OperationTypes.Empty) return null;

					// An existing operation is matched by ID and type. Only New, Continued,
					// Suspended or Started commands create a new one, so a cancel for an unknown
					// operation is dropped.
					var foundOperation = m_Cache.Find(x => (x.OperationID.Equals(commandDO.OperationID) && x.OperationType.Equals(CommandOperationType)));
					if (foundOperation == null)
					{
						if(commandDO.OperationStatus.Equals(PeriodicCommandDO.OperationStatuses.New) ||
						   commandDO.OperationStatus.Equals(PeriodicCommandDO.OperationStatuses.Continued) ||
						   commandDO.OperationStatus.Equals(PeriodicCommandDO.OperationStatuses.Suspended)||
						   commandDO.OperationStatus.Equals(PeriodicCommandDO.OperationStatuses.Started)   )
						{
							foundOperation = PeriodicOperation.CreateInstanceFor(commandDO, operationDispatcher, interactionData);
							if (foundOperation != null)
							{
								m_Cache.Add(foundOperation);
								return foundOperation;
							}
						}
					}

					//! если сама команда отличается.
					if (foundOperation != null)
					{
						// Commands older than the operation's current parameters are ignored.
						if(foundOperation.LastModifiedTime <= commandDO.LastModifiedTime)
						{
							foundOperation.ResetOperation(commandDO);
						}
					}

					return null;
				}
			}

			public void RemoveOperation(PeriodicCommandDO commandDO)
			{
				if (commandDO == null) return;
				if (!commandDO.OperationStatus.Equals(PeriodicCommandDO.OperationStatuses.CancelPending)) return;

				var foundOperation = FindFirst(x => (x.OperationID.Equals(commandDO.OperationID) && x.OperationType.Equals(commandDO.OperationType)));
				if (foundOperation != null)
				{
					foundOperation.Dispose();
					Remove(foundOperation);
				}
			}
		}
		internal class OperationResultsCache : Repository<PeriodicCommandDO.PeriodicResultDO>
		{
			public void AddOrReplace(PeriodicCommandDO.PeriodicResultDO result)
			{
				if (result == null) return;

				lock (m_ThreadLocker)
				{
					// A result is matched using the result type's own Equals.
					var FoundResult = m_Cache.Find(x => x.Equals(result));
					if (FoundResult != null)
						m_Cache.Remove(FoundResult);
					m_Cache.Add(result);

					SendMessageDataChanged();
				}
			}
		}
		#endregion
	}
}
