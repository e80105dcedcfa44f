/*
 * Keeps one access object per configured device port and lets callers capture and free them one at
 * a time. CreatePorts asks the subclass to create each port and stores it in a map keyed by DNS
 * name or port identifier. CapturePort, FreePort and IsPortCaptured then look ports up by that key
 * under m_Lock. ReleasePorts hands every port back to the subclass and empties the map so the
 * ports can be created again.
 */
using System.Collections.Generic;

using Zenledor.VDECommon;
using Zenledor.VDFObjects;

namespace Zenledor.VDESrv.RT
{
    internal abstract class PortAccessObjectDispatcher
    {
        /// <summary>
        /// Makes CreatePorts run only once until ReleasePorts resets it.
        /// </summary>
        protected bool m_fCreated;
        protected List<DeviceTopologyItem> m_PortIdentifierList;
        /// <summary>
        /// The key is DNS_Name for devices with an IP address and PortIdentifier otherwise. Callers
        /// of CapturePort must use the same key.
        /// </summary>
        protected SortedDictionary<string, PortItem> m_PortMap;
        protected object m_Lock = new object();

        public const string COMM_PORT_TYPE_NAME = "Comm";
        public const string ASTD_PORT_TYPE_NAME = "ASTD";

        #region .ctor

		public PortAccessObjectDispatcher(List<DeviceTopologyItem> portIdentifierList)
		{
            m_fCreated = false;

            m_PortIdentifierList = portIdentifierList;
            m_PortMap = new SortedDictionary<string, PortItem>();
		}

        #endregion

        public void CreatePorts()
        {
            // A second call while ports exist does nothing, so the same devices are not created
            // twice.
            if (m_fCreated)
                return;

            object currentPort = null;
            PortItem portItem = null;
            foreach (DeviceTopologyItem device in m_PortIdentifierList)
            {
                currentPort = CreatePortAccessObject(device);
                portItem = new PortItem(currentPort, false);
                // Add throws ArgumentException when two devices map to the same key, and then
                // m_fCreated stays false.
                m_PortMap.Add(device.HasIpAddress ? device.DNS_Name : device.PortIdentifier, portItem);
            }
            m_fCreated = true;

        }

        public void ReleasePorts()
        {
            try
            {
                PortItem portItem;
                // Releasing stops at the first subclass exception. The finally block still clears
                // the map, so any ports not yet visited are dropped without being released.
                foreach (string key in m_PortMap.Keys)
                {
                    portItem = m_PortMap[key];
                    ReleasePortAccessObject(portItem.Port);
                    portItem.Port = null;
                }
            }
            finally
            {
                // After this, CreatePorts rebuilds every port on its next call.
                m_PortMap.Clear();
                m_fCreated = false;
            }
        }

        protected abstract object CreatePortAccessObject(DeviceTopologyItem PortIdentifier);
        protected abstract void ReleasePortAccessObject(object Port);


        /// <summary>
        /// Returns the port and marks it captured if it was free. If another caller holds it, the
        /// result is null. An unknown key throws KeyNotFoundException.
        /// </summary>
        public object CapturePort(string PortIdentifier)
        {
            PortItem portItem;

            object isCaptured;
            // isCaptured holds the lock object, so the same object is passed to Monitor.Exit in
            // finally.
            System.Threading.Monitor.Enter(isCaptured = m_Lock);

            try
            {
                portItem = m_PortMap[PortIdentifier];
                if (!portItem.IsCaptured)
                {
                    portItem.IsCaptured = true;
                    return portItem.Port;
                }
                else
                   return null;
            }
            finally
            {
                System.Threading.Monitor.Exit(isCaptured);
            }
        }

        /// <summary>
        /// Clears the captured flag with no check of who captured the port, so any caller can free
        /// it.
        /// </summary>
        public void FreePort(string PortIdentifier)
        {
            PortItem portItem;
            object isCaptured;
            System.Threading.Monitor.Enter(isCaptured = m_Lock);

            try
            {
                portItem = m_PortMap[PortIdentifier];

                portItem.IsCaptured = false;

            }
            finally
            {
                System.Threading.Monitor.Exit(isCaptured);
            }

        }

        /// <summary>
        /// The answer is read under the lock but may change as soon as the lock is released.
        /// </summary>
        public bool IsPortCaptured(string portIdentifier)
        {
            bool ret;
            object isCaptured;
            System.Threading.Monitor.Enter(isCaptured = m_Lock);
            try
            {
                ret = m_PortMap[portIdentifier].IsCaptured;
            }
            finally
            {
                System.Threading.Monitor.Exit(isCaptured);
            }

            return ret;
        }
    }
}
