/*
 * Opens one Ethernet device connection per topology item and closes it again, for use by the base
 * dispatcher's port map. Creation builds an EthernetDriver from the item's DNS name and ports,
 * then opens its TCP side. A COM failure during that is rethrown as an RTPortAccessException with
 * localized text. Release closes only the TCP driver.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

using Zenledor.VDECommon;
using Zenledor.VDFObjects;
using Zenledor.OnlineDevices;

namespace Zenledor.VDESrv.RT
{
    internal class EthernetPortAccessObjectDispatcher : PortAccessObjectDispatcher
    {
        #region .ctor

		public EthernetPortAccessObjectDispatcher(List<DeviceTopologyItem> portIdentifierList):base(portIdentifierList)
		{
		}

        #endregion

        protected override object CreatePortAccessObject(DeviceTopologyItem portIdentifier)
        {
            EthernetDriver eDriver =null;
            try
            {
                eDriver = new EthernetDriver();
                // The DNS name is used as the TCP address and as the FTP host. For example, name
                // "host1", TCP_Port 502 and FTP_Port 21 give TCP address "host1" with port 502,
                // and FTP host "host1:21".
                eDriver.TcpDriver.IpAddress = portIdentifier.DNS_Name;

                // The TCP port is narrowed to ushort, the TCP port-number range.
                eDriver.TcpDriver.Port = (ushort)portIdentifier.TCP_Port;
                eDriver.FtpDriver.Host = portIdentifier.DNS_Name + ":" + portIdentifier.FTP_Port;
                // Only the TCP channel is opened here. The FTP driver is configured but not
                // opened.
                eDriver.TcpDriver.Open();
            }
            catch (COMException ex)
            {
                // The target is inserted as "name, port" into the localized opening-error text.
                // The Windows message and HRESULT go into the separate reason text.
                string message = String.Format(ResourceLoaderStr.GetString("RTMsg_EthernetPortOpeningError"), portIdentifier.DNS_Name + ", " + portIdentifier.TCP_Port);
                string reason = String.Format(ResourceLoaderStr.GetString("RTMsg_WinError"), ex.Message, ex.ErrorCode);
                // No recommendation is offered for this failure, so the field is left empty.
                string recommendation = "";

                RTPortAccessException outEx = new RTPortAccessException(ex, message, reason, recommendation);
                
                throw outEx;
            }
            
            return eDriver;
        }

        protected override void ReleasePortAccessObject(object port)
        {
            // A null port is ignored, so releasing a slot whose creation never stored a driver
            // does nothing.
            if (port != null)
            {
                EthernetDriver driver = ((EthernetDriver)port);
                driver.TcpDriver.Close();
            }
        }
    }
}
