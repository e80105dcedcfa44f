using System;

namespace Zenledor.VDEConnectivity
{
    /// <summary>
    /// The DO class for storing information on the state of the device. <br />
    /// The current Operation Regime of the device is stored on every
    /// data transmission, which is answered by the device.
    /// </summary>
    [Serializable]
    public class DeviceStateDO
    {
        /// <summary>
        /// The current Operation Mode the device reports back.
        /// </summary>
        private RTOnlineDeviceRegimeStates m_DeviceMode;


        /// <summary>
        /// Gets or sets the device mode.
        /// </summary>
        /// <value>
        ///   the current Operation Mode the device reports back.
        /// </value>
        public RTOnlineDeviceRegimeStates DeviceMode
        {
            // The value is stored as given, with no validation. It defaults to the first enum
            // value until it is set.
            get
            {
                return m_DeviceMode;
            }
            set
            {
                m_DeviceMode = value;
            }
        }
    }//class DeviceStateDO
}
