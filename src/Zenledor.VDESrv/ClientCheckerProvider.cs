/*
 * Holds one process-wide IClientChecker, which is created lazily as a ClientChecker using
 * double-checked locking or replaced through SetInstance.
 */
using System.Data.SqlClient;
using Zenledor.VDESrv;
using Zenledor.VDECommon;

namespace Zenledor.VDESrv
{
    class ClientCheckerProvider
    {
        private static volatile IClientChecker m_MyInstance;
        public static IClientChecker GetInstance()
        {
            if (m_MyInstance == null)
            {
                lock(typeof(ClientChecker))
                {
                    if (m_MyInstance == null)
                        m_MyInstance = new ClientChecker();
                }
            }

            return m_MyInstance;
        }

        /// <summary>
        /// A later GetInstance returns whatever is set here; setting null makes the next call
        /// create a new ClientChecker.
        /// </summary>
        public static void SetInstance(IClientChecker instance)
        {
            m_MyInstance = instance;
        }
    }
 }
