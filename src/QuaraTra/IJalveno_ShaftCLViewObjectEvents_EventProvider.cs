/*
 * Each of the five events forwards its add and remove to the provider's own add_ and remove_
 * methods, which keep one sink helper per handler in m_aEventSinkHelpers and share
 * m_ConnectionPoint with the finalizer. The finalizer walks the helpers still listed, unadvises
 * each by its cookie, then releases the connection point.
 */
#pragma warning disable 1591

namespace QuaraTra
{
    using System;
    using System.Runtime.InteropServices;
    
    
    /// <summary>
    /// The rest of the event provider: the events of IJalveno_ShaftCLViewObjectEvents_Event, each
    /// passed to its add_ and remove_ method, and the finalizer that Dispose runs.
    /// </summary>
    internal sealed partial class IJalveno_ShaftCLViewObjectEvents_EventProvider
    {
        event IJalveno_ShaftCLViewObjectEvents_OnCursorChangeEventHandler IJalveno_ShaftCLViewObjectEvents_Event.OnCursorChange
        {
            add { this.add_OnCursorChange(value); }
            remove { this.remove_OnCursorChange(value); }
        }

        event IJalveno_ShaftCLViewObjectEvents_OnDataChangeEventHandler IJalveno_ShaftCLViewObjectEvents_Event.OnDataChange
        {
            add { this.add_OnDataChange(value); }
            remove { this.remove_OnDataChange(value); }
        }

        event IJalveno_ShaftCLViewObjectEvents_OnUserPropChangeEventHandler IJalveno_ShaftCLViewObjectEvents_Event.OnUserPropChange
        {
            add { this.add_OnUserPropChange(value); }
            remove { this.remove_OnUserPropChange(value); }
        }

        event IJalveno_ShaftCLViewObjectEvents_OnViewPropChangeEventHandler IJalveno_ShaftCLViewObjectEvents_Event.OnViewPropChange
        {
            add { this.add_OnViewPropChange(value); }
            remove { this.remove_OnViewPropChange(value); }
        }

        event IJalveno_ShaftCLViewObjectEvents_OnModalStateChangeEventHandler IJalveno_ShaftCLViewObjectEvents_Event.OnModalStateChange
        {
            add { this.add_OnModalStateChange(value); }
            remove { this.remove_OnModalStateChange(value); }
        }

        /// <summary>
        /// Unadvises every sink still listed and releases the connection point. A failure is
        /// dropped, because an exception must not leave a finalizer.
        /// </summary>
        ~IJalveno_ShaftCLViewObjectEvents_EventProvider()
        {
            // Holding the monitor on this keeps the helper list and connection point from changing
            // during the walk, for any code that locks the same object.
            System.Threading.Monitor.Enter(this);
            try
            {
                // Without a connection point nothing is unadvised or released.
                if ((m_ConnectionPoint != null))
                {
                    int tmpCount = m_aEventSinkHelpers.Count;
                    for (int i = 0; (i < tmpCount); i = (i + 1))
                    {
                        IJalveno_ShaftCLViewObjectEvents_SinkHelper tmpSinkHelper = ((IJalveno_ShaftCLViewObjectEvents_SinkHelper)(m_aEventSinkHelpers[i]));
                        // The cookie is the one Advise gave this helper; unadvising it stops the
                        // source from calling that sink.
                        m_ConnectionPoint.Unadvise(tmpSinkHelper.m_dwCookie);
                    }
                    // The connection point is released only after the loop, because every Unadvise
                    // call goes through it.
                    Marshal.ReleaseComObject(m_ConnectionPoint);
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                // Exiting in finally drops the lock even when an Unadvise throws and the empty
                // catch swallows it.
                System.Threading.Monitor.Exit(this);
            }
        }
    }
}
