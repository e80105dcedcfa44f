/*
 * An exception that records the device address, port and session name together with a device mode.
 * All four values are fixed in the constructor and never change afterwards.
 */
using System;


using Zenledor.OnlineDevices.CTD_1410Lib;

namespace Zenledor.OnlineDevices
{
    public class NotRunningSeanceException : System.Exception
    {
        private readonly string m_IpAddress;
        public string IpAddress
        {
            get { return m_IpAddress; }
        }

        private readonly UInt16 m_Port;

        public UInt16 Port
        {
            get { return m_Port; }
        }

        private readonly string m_SessionName;

        public string SessionName
        {
            get { return m_SessionName; }
        }

        private readonly DeviceModes m_DeviceStateMode;

        private DeviceModes DeviceStateMode
        {
            get { return m_DeviceStateMode; }
        }

        /// <summary>
        /// The message goes to the base Exception; the other four arguments are stored unchanged in
        /// readonly fields.
        /// </summary>
        public NotRunningSeanceException(string msg, string ipAddr, UInt16 port, string sessionName, DeviceModes devStateMode)
            : base(msg)
        {
            m_IpAddress = ipAddr;
            m_Port = port;
            m_SessionName = sessionName;
            m_DeviceStateMode = devStateMode;
        }
    }
}
