/*
 * Keeps one dispatcher per element model and per machine model, keyed by the model's DOIdentifier,
 * and caps how many of each kind are held loaded at once. A timer adds a tick to every registered
 * dispatcher every two seconds, so a tick count grows with the time since the dispatcher was
 * created or last reset. When a kind's loaded list is full, the dispatcher with the most ticks is
 * unloaded and dropped before another is added. Every method that touches the dictionaries holds
 * m_SyncThis, as does the timer callback, so loading, lookup, deletion and counting never
 * interleave.
 */
using System;
using System.Collections.Generic;
using Zenledor.VDEFacade;
using Zenledor.DomainObjects;
using System.Threading;

namespace Zenledor.VDEHModel
{
    internal sealed class DataDispatcher : IDisposable
    {
        /// <summary>
        /// Timer period in milliseconds; the first tick fires 200 ms after construction.
        /// </summary>
        private const int m_TimerValue = 2000;
        /// <summary>
        /// Adding to a full list first evicts one entry, so the count stays at 50.
        /// </summary>
        private const int m_MaxElementModelsInMemory = 50; // максимальное число загруженых в память Nodes
        private const int m_MaxMachineModelsInMemory = 50; // максимальное число загруженых в память Nodes
        private readonly object m_SyncThis = new object();

        /// <summary>
        /// The two InMem dictionaries hold the loaded subset of the registries below; every removal
        /// from them is preceded by an Unload call on the removed dispatcher.
        /// </summary>
        private readonly Dictionary<Guid, NodeDispatcher> m_InMemElementModelsList = new Dictionary<Guid, NodeDispatcher>();
        private readonly Dictionary<Guid, NodeDispatcher> m_InMemMachineModelsList = new Dictionary<Guid, NodeDispatcher>();
        /// <summary>
        /// Registries of every dispatcher created for an element or machine model, loaded or not.
        /// In this class, element entries leave only through DeleteElementModelDispatcher, and
        /// machine model entries are not removed.
        /// </summary>
        private readonly Dictionary<Guid, NodeDispatcher> m_ElementNodeDispatchers = new Dictionary<Guid, NodeDispatcher>();
        private readonly Dictionary<Guid, NodeDispatcher> m_MachineModelNodeDispatchers = new Dictionary<Guid, NodeDispatcher>();

        readonly TimerCallback m_CountDelegate;
        /// <summary>
        /// Holding the Timer in a field keeps it reachable; an unreferenced Timer can be garbage
        /// collected and stop firing.
        /// </summary>
        Timer m_CountTimer;

        public DataDispatcher()
        {
            m_CountDelegate = new TimerCallback(DoCounting);
            m_CountTimer = new Timer(m_CountDelegate, null, 200, m_TimerValue);
        }

        /// <summary>
        /// Runs on a thread-pool thread for each tick and takes the same lock as the load and
        /// lookup methods, so the registries cannot change during enumeration. Loaded and unloaded
        /// dispatchers alike gain a tick.
        /// </summary>
        private void DoCounting(Object stateInfo)
        {
            lock (m_SyncThis)
            {
                foreach (KeyValuePair<Guid, NodeDispatcher> nDIP in m_ElementNodeDispatchers) 
					nDIP.Value.IncrementTicks();
                foreach (KeyValuePair<Guid, NodeDispatcher> nDIP in m_MachineModelNodeDispatchers) 
					nDIP.Value.IncrementTicks();
            }
        }

        /// <summary>
        /// Evicts the dispatcher with the highest TicksNumber. Because the comparison is &lt;=,
        /// ties go to the last one enumerated: ticks 3, 7, 7 evict the second 7. Callers invoke
        /// this only when the dictionary is at its cap, so it is not empty here.
        /// </summary>
        private static void RemoveMaxTime(IDictionary<Guid, NodeDispatcher> inMemDict)
        {
            int maxTicks = 0;
            Guid intemDID = Guid.Empty;
            foreach (KeyValuePair<Guid, NodeDispatcher> item in inMemDict)
            {
                if (maxTicks <= item.Value.TicksNumber)
                {
                    maxTicks = item.Value.TicksNumber;
                    intemDID = item.Key;
                }
            }
            inMemDict[intemDID].Unload();
            inMemDict.Remove(intemDID);
        }

        /// <summary>
        /// Called only for a registered dispatcher that is not in memory. It evicts first when the
        /// loaded list is at the cap, then loads the dispatcher and lists it.
        /// </summary>
        private void LoadElemenModel(Guid dispId)
        {
            if (m_InMemElementModelsList.Count == m_MaxElementModelsInMemory) 
				RemoveMaxTime(m_InMemElementModelsList);
            m_ElementNodeDispatchers[dispId].Load();
            m_InMemElementModelsList.Add(dispId, m_ElementNodeDispatchers[dispId]);
        }
        
        private void LoadMachineModel(Guid dispId)
        {
            if (m_InMemMachineModelsList.Count == m_MaxMachineModelsInMemory) 
				RemoveMaxTime(m_InMemMachineModelsList);
            m_MachineModelNodeDispatchers[dispId].Load();
            m_InMemMachineModelsList.Add(dispId, m_MachineModelNodeDispatchers[dispId]);
        }

        /// <summary>
        /// Returns the registered dispatcher for the model, creating it on first request. A new
        /// dispatcher is listed as loaded without a Load call, because NodeDispatcher starts out in
        /// memory; an existing but unloaded one is loaded again. Either way it joins the loaded
        /// list, evicting the most-ticked entry when that list already holds 50.
        /// </summary>
        internal NodeDispatcher GetElementModelDispatcher(ElementModelDO elDO)
        {
            lock (m_SyncThis)
            {
                if (!m_ElementNodeDispatchers.ContainsKey(elDO.DOIdentifier))
                    m_ElementNodeDispatchers.Add(elDO.DOIdentifier, new ElementModelDispatcher(elDO));
                else
                {
                    // Returning early keeps the Add below from running twice for the same key,
                    // which Dictionary.Add would reject.
                    if (m_ElementNodeDispatchers[elDO.DOIdentifier].IsInMemory) // if find node in memory
                        return m_ElementNodeDispatchers[elDO.DOIdentifier];
                    m_ElementNodeDispatchers[elDO.DOIdentifier].Load();
                }
                if (m_InMemElementModelsList.Count == m_MaxElementModelsInMemory) 
					RemoveMaxTime(m_InMemElementModelsList);
                m_InMemElementModelsList.Add(elDO.DOIdentifier, m_ElementNodeDispatchers[elDO.DOIdentifier]);
                return m_ElementNodeDispatchers[elDO.DOIdentifier];
            }
        }

        /// <summary>
        /// Unloads the dispatcher first if it is listed as loaded, then drops it from the registry;
        /// an unknown identifier changes nothing.
        /// </summary>
        internal void DeleteElementModelDispatcher(ElementModelDO elDO)
        {
            lock (m_SyncThis)
            {
                NodeDispatcher inMemDisp;
                if (m_InMemElementModelsList.TryGetValue(elDO.DOIdentifier, out inMemDisp))
                {
                    inMemDisp.Unload();
                    m_InMemElementModelsList.Remove(elDO.DOIdentifier);
                }
                m_ElementNodeDispatchers.Remove(elDO.DOIdentifier);
            }
        }

        /// <summary>
        /// Same flow as GetElementModelDispatcher, but for machine models, with their own registry,
        /// loaded list and cap.
        /// </summary>
        internal NodeDispatcher GetMachineModelDispatcher(MachineModelDO mmDO)
        {
            lock (m_SyncThis)
            {
                if (!m_MachineModelNodeDispatchers.ContainsKey(mmDO.DOIdentifier))
                    m_MachineModelNodeDispatchers.Add(mmDO.DOIdentifier, new MachineModelDispatcher(mmDO));
                else
                {
                    if (m_MachineModelNodeDispatchers[mmDO.DOIdentifier].IsInMemory) // if find node in memory
                        return m_MachineModelNodeDispatchers[mmDO.DOIdentifier];
                    m_MachineModelNodeDispatchers[mmDO.DOIdentifier].Load();
                }
                if (m_InMemMachineModelsList.Count == m_MaxMachineModelsInMemory) 
					RemoveMaxTime(m_InMemMachineModelsList);
                m_InMemMachineModelsList.Add(mmDO.DOIdentifier, m_MachineModelNodeDispatchers[mmDO.DOIdentifier]);
                return m_MachineModelNodeDispatchers[mmDO.DOIdentifier];
            }
        }

        /// <summary>
        /// Builds a fresh dispatcher on every call; it is not registered, counted by the timer or
        /// subject to eviction.
        /// </summary>
        internal NodeDispatcher GetMachinePointsDispatcher()
        {
            return new MachinePointsDispatcher();
        }

        /// <summary>
        /// Reloads a known dispatcher by identifier, checking element models before machine models.
        /// An identifier found in neither registry, or already in memory, is ignored.
        /// </summary>
        public void LoadData(Guid nodeId)
        {
            lock (m_SyncThis)
            {
                if (m_ElementNodeDispatchers.ContainsKey(nodeId))
                {
                    if (m_ElementNodeDispatchers[nodeId].IsInMemory) 
						return;
                    LoadElemenModel(nodeId);
                }
                else if (m_MachineModelNodeDispatchers.ContainsKey(nodeId))
                {
                    if (m_MachineModelNodeDispatchers[nodeId].IsInMemory) 
						return;
                    LoadMachineModel(nodeId);
                }
            }
        }

        public void Dispose()
        {
            throw new Exception("The method or operation is not implemented.");
        }

    }
}
