/*
 * Tracks whether a node's data is in memory and how many timer ticks it has accumulated, and
 * raises DataLoaded or DataUnloaded whenever Load or Unload runs. The tick counter is guarded by
 * its own lock, so a timer thread can increment it while other threads read it; the in-memory flag
 * is read and written without that lock. Subscribers are invoked synchronously on the thread
 * calling Load or Unload.
 */
using System;
using System.Collections.Generic;
using Zenledor.VDEFacade;
using SD = System.Drawing;

namespace Zenledor.VDEHModel
{
    internal class NodeDispatcher
    {
        private readonly object m_SyncThis = new object();

        #region Data in Memory

        /// <summary>
        /// Starts true, so a dispatcher counts as in memory before Load has ever been called.
        /// </summary>
        private bool m_IsInMemory = true;
        public bool IsInMemory { get { return m_IsInMemory; } }
        
        /// <summary>
        /// Reads, increments and resets all take m_SyncThis, so a read sees a whole value and no
        /// increment is lost.
        /// </summary>
        private int m_TicksNumber;
        public int TicksNumber {
            get { lock (m_SyncThis) { return m_TicksNumber; } }
        }

        public void IncrementTicks()
        {
            lock (m_SyncThis) { ++m_TicksNumber; }
        }

        public void ResetTicks()
        {
            lock (m_SyncThis) { m_TicksNumber = 0; }
        }

        #endregion

        /// <summary>
        /// Sets the flag before raising DataLoaded, so handlers already see IsInMemory as true.
        /// </summary>
        public virtual void Load()
        {
            m_IsInMemory = true;

            DataLoadedEventArgs ea = new DataLoadedEventArgs();
            OnDataLoaded(ea);
        }

        /// <summary>
        /// Likewise clears the flag before DataUnloaded handlers run. Neither Load nor Unload
        /// touches the tick count.
        /// </summary>
        public virtual void Unload()
        {
            m_IsInMemory = false;

            DataUnloadedEventArgs ea = new DataUnloadedEventArgs();
            OnDataUnloaded(ea);
        }

        public class DataLoadedEventArgs : EventArgs
        {
            public DataLoadedEventArgs() : base() { }
        }

        public delegate void DataLoadedEventHandler(object sender, DataLoadedEventArgs e);
        private DataLoadedEventHandler m_DataLoaded;
        public event DataLoadedEventHandler DataLoaded
        {
            // Synchronized add and remove lock on the instance, so concurrent subscriptions cannot
            // lose a delegate when Combine and the assignment interleave.
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add
            {
                this.m_DataLoaded = (DataLoadedEventHandler)Delegate.Combine(this.m_DataLoaded, value);
            }
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove
            {
                this.m_DataLoaded = (DataLoadedEventHandler)Delegate.Remove(this.m_DataLoaded, value);
            }
        }
        /// <summary>
        /// Invokes each subscribed handler in subscription order with this dispatcher as sender,
        /// and does nothing when there are no subscribers.
        /// </summary>
        public virtual void OnDataLoaded(DataLoadedEventArgs e)
        {
            if (m_DataLoaded != null) m_DataLoaded(this, e);
        }

        public class DataUnloadedEventArgs : EventArgs
        {
            public DataUnloadedEventArgs() : base() { }
        }

        public delegate void DataUnloadedEventHandler(object sender, DataUnloadedEventArgs e);
        private DataUnloadedEventHandler m_DataUnloaded;
        public event DataUnloadedEventHandler DataUnloaded
        {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add
            {
                this.m_DataUnloaded = (DataUnloadedEventHandler)Delegate.Combine(this.m_DataUnloaded, value);
            }
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove
            {
                this.m_DataUnloaded = (DataUnloadedEventHandler)Delegate.Remove(this.m_DataUnloaded, value);
            }
        }
        public virtual void OnDataUnloaded(DataUnloadedEventArgs e)
        {
            if (m_DataUnloaded != null) m_DataUnloaded(this, e);
        }
    }
}
