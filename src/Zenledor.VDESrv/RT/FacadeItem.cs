/*
 * Connects over .NET Remoting to a remote SCADA facade factory and holds the facade it returns.
 * While the item lives, a dedicated thread calls KeepAlive on the facade once per lease period.
 * Dispose signals the thread to stop, waits for it, then disposes the facade and drops all
 * references.
 */
using System;
using System.Net.Sockets;
using System.Runtime.Remoting;
using System.Threading;

using Zenledor.VD_SCADA_Facade;
using Zenledor.VDECommon;

namespace Zenledor.VDESrv.RT
{
    class FacadeItem:IDisposable
    {
        private const string FACADE_CONNECTION_STRING="tcp://{0}/VDScadaFacade";        

        private IFacadeFactory m_FacadeFactory;
        private VDScadaFacade m_Facade;
        private IKeepAlive m_FacadeKeepAlive;
        private Thread m_KeepAliveThread;
        private ManualResetEvent m_KeepAliveEvent;
        /// <summary>
        /// The lease time is in milliseconds. It is used both as the keep-alive interval and,
        /// doubled, as the shutdown wait.
        /// </summary>
        private UInt32 m_LeaseTime;


        public FacadeItem(string portIdentifier, UInt32 leaseTime)
        {
            m_LeaseTime = leaseTime;

            string connectionStr = String.Format(FACADE_CONNECTION_STRING, portIdentifier);            
            // Activator.GetObject only builds a proxy. The first remote call, GetFacade, is the
            // one that actually contacts the server and can fail with a remoting or socket error.
            Object obj = Activator.GetObject(typeof(Zenledor.VD_SCADA_Facade.IFacadeFactory), connectionStr);

            m_FacadeFactory = (IFacadeFactory)obj;
            m_Facade = m_FacadeFactory.GetFacade();
            m_FacadeKeepAlive = m_Facade;

            m_KeepAliveEvent = new ManualResetEvent(false);
            m_KeepAliveThread = new Thread(new ThreadStart(this.SCADAKeepAliveThreadProc));
            m_KeepAliveThread.Name = "SCADAKeepAliveThreadProc";
            // The thread starts only after every field it reads is assigned, so it never sees a
            // null event or keep-alive reference.
            m_KeepAliveThread.Start();
        }


        #region IDispose imp

        public void Dispose()
        {
            // Setting the event ends the wait loop at once, so the thread does not sit out its
            // remaining lease period.
            m_KeepAliveEvent.Set();
            // The thread gets up to twice the lease time to finish, for example 10 s for a 5000 ms
            // lease, and is aborted after that. A second Dispose call finds the thread and facade
            // null and does nothing more.
            if (m_KeepAliveThread != null)
                if (!m_KeepAliveThread.Join((int)(m_LeaseTime * 2)))
                    m_KeepAliveThread.Abort();

            if (m_Facade != null)
                m_Facade.Dispose();

            m_KeepAliveThread = null;
            m_FacadeKeepAlive = null;
            m_Facade = null;
            m_FacadeFactory = null;
        }

        #endregion


        public VDScadaFacade Facade
        {
            get { return m_Facade; }
        }


        private void SCADAKeepAliveThreadProc()
        {
            try
            {
                // WaitOne returns false on timeout, so the loop pings once per lease period and
                // exits as soon as Dispose sets the event.
                while (!m_KeepAliveEvent.WaitOne((int)m_LeaseTime,true))
                {
                    // A failed ping is swallowed so the loop goes on and retries at the next
                    // period.
                    try
                    {
                        m_FacadeKeepAlive.KeepAlive();
                    }
                    catch (SocketException)
                    {}
                    catch (RemotingException)
                    {}
                }
            }
            catch (SocketException)
            {}
            catch (RemotingException)
            {}
        }
    }
}
