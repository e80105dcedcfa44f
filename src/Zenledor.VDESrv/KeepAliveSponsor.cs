using System;
using System.Runtime.Remoting.Lifetime;
using System.Runtime.Remoting;
using Zenledor.VDECommon;
using Zenledor.VDEFacade;
using Zenledor.VDEConnectivity;

namespace Zenledor.VDESrv
{
    /// <summary>
    /// Sponsor for a remoted facade; renews its lease while the client keeps calling KeepAlive,
    /// otherwise cancels and disposes the facade.
    /// </summary>
    internal class KeepAliveSponsor: MarshalByRefObject, IKeepAlive, ISponsor
    {
        DateTime m_LastKeepAlive;
        int m_LastKeepAliveFromStartInMs;
        readonly VDEFacadeImpl m_RemoteType;

        public override object InitializeLifetimeService()
        {
            // Lease settings can only be changed while the lease is still in the Initial state.
            ILease lease = (ILease)base.InitializeLifetimeService();
            if (lease.CurrentState == LeaseState.Initial)
            {
                if (VDEService.LifetimeString == "infinity")
                {//отменяем ограничение времени жизни
                    // Returning null gives this object an unlimited lifetime, so Renewal is never
                    // asked.
                    return null;
                }
                // A zero setting keeps the default from the base lease.
                if (VDEService.Lifetime != 0)
                {
                    lease.InitialLeaseTime = TimeSpan.FromMilliseconds(VDEService.Lifetime);
                }
                if (VDEService.RenewOnCallTime != 0)
                {
                    lease.RenewOnCallTime = TimeSpan.FromMilliseconds(VDEService.RenewOnCallTime);
                }
                if (VDEService.SponsorShipTimeout != 0)
                {
                    lease.SponsorshipTimeout = TimeSpan.FromMilliseconds(VDEService.SponsorShipTimeout);
                }
            }
            return lease;
        }

        public KeepAliveSponsor(VDEFacadeImpl remoteType)
        {
            m_LastKeepAlive = DateTime.Now;
            m_LastKeepAliveFromStartInMs = System.Environment.TickCount;
            m_RemoteType = remoteType;
        }

        ~KeepAliveSponsor( )
        {
        }

        public void KeepAlive()
        {
            m_LastKeepAlive = DateTime.Now;
            m_LastKeepAliveFromStartInMs = System.Environment.TickCount;
        }

        /// <summary>
        /// Called by the lease manager when the lease expires; returning TimeSpan.Zero ends the
        /// lease.
        /// </summary>
        public TimeSpan Renewal(ILease lease)
        {
            DateTime now = DateTime.Now;

            // Built from the tick count stored at the last KeepAlive (or at the last renewal for a
            // sleep), so this is time since system start at that moment, not time since the last
            // KeepAlive.
            TimeSpan timeFromKeepAliveInMs = TimeSpan.FromMilliseconds(unchecked((uint)m_LastKeepAliveFromStartInMs));
            TimeSpan timeFromKeepAlive = now.Subtract(m_LastKeepAlive);

            // A client heard from within RenewOnCallTime gets another full RenewOnCallTime.
            if (timeFromKeepAlive.TotalMilliseconds < VDEService.RenewOnCallTime)
            {
                return TimeSpan.FromMilliseconds(VDEService.RenewOnCallTime);
            }

            bool hiberSuspend = false;
            ulong hiberTime;
            PowerUtilites hiber = new PowerUtilites();
            if (hiber.GetLastSleepTicks(out hiberTime))
            {
                TimeSpan hiberTimeSpan = TimeSpan.FromTicks((long)hiberTime);
                // Counts as a sleep only when the last sleep figure is at least the uptime
                // recorded at the last KeepAlive or sleep renewal, so silence caused by sleep does
                // not end the session.
                hiberSuspend = hiberTimeSpan >= timeFromKeepAliveInMs;
            }

            if (hiberSuspend)
            {
                m_LastKeepAliveFromStartInMs = System.Environment.TickCount;
                return TimeSpan.FromMilliseconds(VDEService.RenewOnCallTime);
            }

            // Cancelling is best effort; any failure is ignored so Dispose still runs.
            try
            {
                m_RemoteType.CancelOperation();
            }
            catch (Exception)
            {
            }

            m_RemoteType.Dispose();
            return TimeSpan.Zero;
       }



    }
}
