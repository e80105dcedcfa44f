/*
 * Keeps a client-side cache of periodic commands, keyed by operation ID, in step with a server
 * provider. Commands enter through CreateOrModifyOperation, which sends them to the provider and
 * caches them only if that call does not throw VDSrvException. CommunicateWithServer is meant to
 * be called repeatedly: it drops commands the server no longer reports (at most once per sync
 * period), pulls results, keeps those that match the cached command version, and raises
 * OnResultsReceived with their IDs. Callers then read commands and results by ID, and every cache
 * read or write takes m_ThreadLocker.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zenledor.VDEConnectivity;
using Zenledor.VDEFacade;

namespace Zenledor.VDEAppControllers
{
    /// <summary>
    /// класс-диспетчер, отвечающий за периодический обмен данными между клиентком и верхним уровнем
    /// </summary>
    public class RealTimeClientDispatcher
    {
        #region свойства и поля

        /// <summary>
        /// период синхрониации, мс
        /// </summary>
        private const int SINCHRONIZATION_QUERY_PERIOD = 40000;
        
        /// <summary>
        /// минимальный период синхрониации, период синхрониации для команд меньше данного подгоняется по это число, мс
        /// </summary>
        private const int MIN_SINCHRONIZATION_QUERY_PERIOD = 500;

        /// <summary>
        /// список, в котором находятся загруженные маркерные запросы и полученные к ним результаты
        /// </summary>
        private readonly Dictionary<Guid, PeriodicDataItem> m_PeriodicDataCache;

        /// <summary>
        /// ссылка на провайдера серверной части
        /// </summary>
        private readonly IClientServerPeriodicOperationsProvider m_ServerProvider;

        /// <summary>
        /// флаг активации работы диспетчера, если деактивирован, то все переданные ему команды игнорируются
        /// </summary>
        private bool m_Activated;

        /// <summary>
        /// блокирующий объект диспетчера
        /// </summary>
        readonly object m_ThreadLocker;

        /// <summary>
        /// время последней синхрониации с сервером
        /// </summary>
        DateTime LastServerSinchronizeConnectionTime;

        /// <summary>
        /// ID результатов, актуальных с точки зрения того, что посылающий их объект не изменялся со времени начала выполнения последней операции
        /// </summary>
        readonly List<Guid> m_LastValidResultIDs;

        /// <summary>
        /// флаг активации диспетчера AC стороны
        /// </summary>
        public bool IsServerProviderActivated { get; private set; }

        /// <summary>
        /// запросить у AC активацию диспетчера на серверной стороне
        /// </summary>
        public void ActivateServerDispatcher()
        {
            // The flag simply mirrors the provider's return value, so a false answer leaves the
            // server side marked inactive.
            IsServerProviderActivated = m_ServerProvider.ActivateServerDispatcher();
        }

        /// <summary>
        /// запросить у AC деактивацию диспетчера на серверной стороне
        /// </summary>
        public void DeActivateServerDispatcher()
        {
            // The provider's answer is negated: a true result (deactivated) sets the flag to
            // false, and a false result sets it to true.
            IsServerProviderActivated = !m_ServerProvider.DeActivateServerDispatcher();
        }

        #endregion

        #region методы

        

        /// <summary>
        /// конструктор
        /// </summary>
        /// <param name="serverProvider">ссылка на провайдер серверной части</param>
        internal RealTimeClientDispatcher(IClientServerPeriodicOperationsProvider serverProvider)
        {
            // A null provider is rejected at construction, so the rest of the class calls
            // m_ServerProvider without null checks.
            if (serverProvider == null)
            {
                throw new ArgumentNullException("RealTimeClientDispatcher: Ссылка на провайдер серверной части не может быть null.");
            }

            m_ServerProvider = serverProvider;

            m_ThreadLocker = new object();
            m_PeriodicDataCache = new Dictionary<Guid, PeriodicDataItem>();

            // With MinValue the elapsed time in _SinchronizeCommads is huge, so the first check
            // passes unless a command insert has already set this time.
            LastServerSinchronizeConnectionTime = DateTime.MinValue;
            m_LastValidResultIDs = new List<Guid>();

            // The dispatcher starts active, so commands are accepted right after construction
            // without calling Activate.
            m_Activated = true;
        }

        /// <summary>
        /// активировать работу диспетчера
        /// </summary>
        public void Activate()
        {
            m_Activated = true;
        }
        
        /// <summary>
        /// деактивировать работу диспетчера
        /// </summary>
        public void DeActivate()
        {
            m_Activated = false;
        }

        /// <summary>
        /// Sends a new or changed command to the server and caches it; calls are silently ignored
        /// while deactivated or for a null command.
        /// </summary>
        public void CreateOrModifyOperation(PeriodicCommandDO periodicCommandDO)
        {
            if (!m_Activated)
            {
                return;
            }

            if (periodicCommandDO == null)
            {
                return;
            }

            lock (m_ThreadLocker)
            {
                if (m_PeriodicDataCache.ContainsKey(periodicCommandDO.OperationID))
                {
                    // An incoming command whose LastModifiedTime is not later than the cached one
                    // is dropped, so an equal timestamp counts as a duplicate and never reaches
                    // the server.
                    if (m_PeriodicDataCache[periodicCommandDO.OperationID].Comand.LastModifiedTime >= periodicCommandDO.LastModifiedTime)
                      return;
                }
                // The time is stamped before the server call, so an insert pushes the next
                // missing-key check back by a full sync period, even when the insert throws.
                LastServerSinchronizeConnectionTime = DateTime.Now;
                try
                {
                    // The server call comes first: if it throws VDSrvException the exception is
                    // swallowed and the cache keeps its previous entry, or none.
                    m_ServerProvider.InsertPeriodicCommandDO(periodicCommandDO);

                    if (!m_PeriodicDataCache.ContainsKey(periodicCommandDO.OperationID))
                    {
                        m_PeriodicDataCache.Add(periodicCommandDO.OperationID, new PeriodicDataItem(periodicCommandDO));
                    }
                    else
                    {
                        // Replacing the whole item resets CurrentResult to null, so a result for
                        // the older command version is discarded and the next accepted result must
                        // match the new LastModifiedTime.
                        m_PeriodicDataCache[periodicCommandDO.OperationID] = new PeriodicDataItem(periodicCommandDO);
                    }
                }
                catch (VDSrvException) { }
            }
        }

        public PeriodicCommandDO GetCommandByID(Guid commandID)
        {
            PeriodicCommandDO tmpPeriodicCommandDO;
            lock (m_ThreadLocker)
            {
                // Syncing first can remove commandID if the server no longer has it, giving null
                // here; the nested lock is allowed because Monitor locks are re-entrant for the
                // same thread.
                _SinchronizeCommads();
                tmpPeriodicCommandDO = m_PeriodicDataCache.ContainsKey(commandID) ? m_PeriodicDataCache[commandID].Comand : null;
            }
            return tmpPeriodicCommandDO;
        }

        /// <summary>
        /// сбросить все
        /// </summary>
        public void ResetAll()
        {
            // Activation is switched off during the clear and server reset, and its previous value
            // is restored afterwards, so ResetAll does not change whether the dispatcher is
            // active.
            bool IsActive;
            lock (m_ThreadLocker)
            {
                IsActive = m_Activated;
                m_Activated = false;
                m_PeriodicDataCache.Clear();
                m_ServerProvider.ResetServerDispatcher();
                m_Activated = IsActive;
            }
        }

        /// <summary>
        /// осуществить обмен данными с компонентами верхнего уровня
        /// </summary>
        public void CommunicateWithServer()
        {
            if (!m_Activated)
            {
                return;
            }

            // Missing commands are removed before results are requested, so results are fetched
            // only for keys still cached, and the event fires only for results accepted in this
            // pass.
            _SinchronizeCommads();

            _GetExistingResultsFromServer();

            _SendMessageResultsReceived();
        }

        /// <summary>
        /// Returns the latest accepted result for a command, or null if the command is not cached
        /// or has no result yet.
        /// </summary>
        public PeriodicCommandDO.PeriodicResultDO GetResultFor(Guid commandID)
        {
            PeriodicCommandDO.PeriodicResultDO tmpResult;
            lock (m_ThreadLocker)
            {
                if (!m_PeriodicDataCache.ContainsKey(commandID))
                {
                    return null;
                }

                tmpResult = m_PeriodicDataCache[commandID].CurrentResult;
                if (tmpResult != null)
                {
                    if (tmpResult.HasErrors)
                    {
                        // A result with errors is handed out once and its command is dropped from
                        // the cache, so later calls for the same ID return null.
                        m_PeriodicDataCache.Remove(commandID);
                    }
                }

                return tmpResult;
            }
        }

        #endregion

        #region служебные методы

        /// <summary>
        /// вычислить период синхронизации
        /// </summary>
        private Int32 _SinchronizationQueryPeriod
        {
            // Picks the shortest command ExecutingPeriod between 500 and 40000 ms; shorter periods
            // are ignored. Example: periods 200, 1000 and 60000 give 1000, and an empty cache
            // gives 40000.
            get
            {
                int tmpSinchronizationPeriod = SINCHRONIZATION_QUERY_PERIOD;

                foreach (PeriodicDataItem tmpDataItem in m_PeriodicDataCache.Values)
                {
                    if ((tmpDataItem.Comand.ExecutingPeriod >= MIN_SINCHRONIZATION_QUERY_PERIOD) && (tmpDataItem.Comand.ExecutingPeriod < tmpSinchronizationPeriod))
                    {
                        tmpSinchronizationPeriod = tmpDataItem.Comand.ExecutingPeriod;
                    }
                }

                return tmpSinchronizationPeriod;
            }
        }

        /// <summary>
        /// Asks the server which cached keys it no longer has and removes them, but only when the
        /// cache is non-empty and more than one sync period has passed since the last contact.
        /// </summary>
        private void _SinchronizeCommads()
        {
            lock (m_ThreadLocker)
            {
                if (m_PeriodicDataCache.Count.Equals(0))
                {
                    return;
                }

                // Example: with a computed period of 1000 ms and the last contact 800 ms ago, the
                // method returns without calling the server.
                if ((DateTime.Now - LastServerSinchronizeConnectionTime).TotalMilliseconds <= _SinchronizationQueryPeriod)
                {
                    return;
                }

                List<Guid> tmpListCommandKeys = new List<Guid>(m_PeriodicDataCache.Count);
                tmpListCommandKeys.AddRange(m_PeriodicDataCache.Keys);
                // The keys are copied into a new list before the call, so the provider never
                // receives a live view of the dictionary's keys.
                IEnumerable<Guid> tmpMissingKeys = m_ServerProvider.GetMissingOperationKeysFor(tmpListCommandKeys);

                foreach (Guid tmpMissingKey in tmpMissingKeys)
                {
                    m_PeriodicDataCache.Remove(tmpMissingKey);
                }

                LastServerSinchronizeConnectionTime = DateTime.Now;
            }
        }

        private void _GetExistingResultsFromServer()
        {
            lock (m_ThreadLocker)
            {
                // The list is cleared on every call, so after an empty cache or no accepted
                // results it is empty and _SendMessageResultsReceived raises nothing.
                m_LastValidResultIDs.Clear();
                if (m_PeriodicDataCache.Count.Equals(0))
                {
                    return;
                }

                List<Guid> tmpListCommandKeys = new List<Guid>(m_PeriodicDataCache.Count);
                tmpListCommandKeys.AddRange(m_PeriodicDataCache.Keys);

                Dictionary<Guid, PeriodicCommandDO.PeriodicResultDO> tmpResults = m_ServerProvider.GetResultsForPeriodicOperations(tmpListCommandKeys);

                foreach (KeyValuePair<Guid, PeriodicCommandDO.PeriodicResultDO> tmpResultForCommand in tmpResults)
                {
                    if (m_PeriodicDataCache.ContainsKey(tmpResultForCommand.Key) && (tmpResultForCommand.Value != null))
                    {
                        // A result is accepted only if it was produced for the cached command
                        // version, matched by exact LastModifiedTime equality.
                        if (m_PeriodicDataCache[tmpResultForCommand.Key].Comand.LastModifiedTime.Equals(tmpResultForCommand.Value.CommandLastModifiedTime))
                        {
                            // A result replaces the stored one only if none is stored or its
                            // ExecutingStartTime is strictly later, so re-fetching the same result
                            // does not add its ID again.
                            if ((m_PeriodicDataCache[tmpResultForCommand.Key].CurrentResult == null) ||
                                (m_PeriodicDataCache[tmpResultForCommand.Key].CurrentResult.ExecutingStartTime < tmpResultForCommand.Value.ExecutingStartTime))
                            {
                                m_PeriodicDataCache[tmpResultForCommand.Key].CurrentResult = tmpResultForCommand.Value;
                                m_LastValidResultIDs.Add(tmpResultForCommand.Key);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Raises OnResultsReceived with the IDs accepted by the last _GetExistingResultsFromServer
        /// pass; nothing is raised if that list is empty or there are no subscribers.
        /// </summary>
        private void _SendMessageResultsReceived()
        {
            if (m_LastValidResultIDs.Count.Equals(0))
            {
                return;
            }

            if (OnResultsReceived != null)
            {
                OnResultsReceived(this, new ValidResultKeysEventArgs(m_LastValidResultIDs));
            }
        }

        #endregion

        #region Проверочные классы

        /// <summary>
        /// Cache entry pairing a command with the last result accepted for it; the command
        /// reference can never be null, through either the constructor or the setter.
        /// </summary>
        internal class PeriodicDataItem : IEquatable<PeriodicDataItem>
        {
            private PeriodicCommandDO m_PeriodicCommandDO;

            public PeriodicDataItem(PeriodicCommandDO periodicCommandDO)
            {
                _TestPeriodicCommandDO(periodicCommandDO);

                m_PeriodicCommandDO = periodicCommandDO;
                CurrentResult = null;
            }

            public PeriodicCommandDO Comand
            {
                get { return m_PeriodicCommandDO; }
                set
                {
                    _TestPeriodicCommandDO(value);

                    m_PeriodicCommandDO = value;
                }
            }

            /// <summary>
            /// Set only by _GetExistingResultsFromServer, and null until a matching result has been
            /// accepted.
            /// </summary>
            public PeriodicCommandDO.PeriodicResultDO CurrentResult { get; set; }

            public Guid OperationID
            {
                get { return m_PeriodicCommandDO.OperationID; }
            }

            public PeriodicCommandDO.OperationStatuses CurrentOperationStatus
            {
                get { return m_PeriodicCommandDO.OperationStatus; }
            }

            public PeriodicCommandDO.OperationTypes CurrentOperationType
            {
                get { return m_PeriodicCommandDO.OperationType; }
            }

            private void _TestPeriodicCommandDO(PeriodicCommandDO commandToTest)
            {
                if (commandToTest == null)
                {
                    throw new ArgumentNullException("PeriodicDataItem: Ссылка на объект \"команда\" не может быть null.");
                }
            }

            /// <summary>
            /// Equality depends only on the commands, so CurrentResult plays no part in it.
            /// </summary>
            public bool Equals(PeriodicDataItem other)
            {
                return m_PeriodicCommandDO.Equals(other.m_PeriodicCommandDO);
            } 

        }

        #endregion

        #region Использование событий

        public class ValidResultKeysEventArgs : EventArgs
        {
            readonly List<Guid> m_LastValidResultIDs;

            public ValidResultKeysEventArgs(List<Guid> lastValidResultIDs)
            {
                // A null list is replaced by an empty one, so KeysOFCommandWithResult always
                // returns a collection.
                if (lastValidResultIDs == null)
                {
                    m_LastValidResultIDs = new List<Guid>();
                    return;
                }

                m_LastValidResultIDs = lastValidResultIDs;
            }

            public System.Collections.ObjectModel.ReadOnlyCollection<Guid> KeysOFCommandWithResult
            {
                get
                {
                    // Subscribers get a read-only wrapper and cannot add or remove IDs through
                    // this property.
                    return m_LastValidResultIDs.AsReadOnly();
                }
            }


        }

        /// <summary>
        /// сообщение о том, что есть полученные результаты
        /// </summary>
        public event EventHandler<ValidResultKeysEventArgs> OnResultsReceived;

        #endregion



    }
}
