using Zenledor.OnlineDevices;


namespace Zenledor.VDESrv.RT.SCADADrivers
{
    // Percent value that implements IAstdDevPercent interface to convert from device native percent type
    internal class Percent : IAstdDevPercent
    {
        /// <summary>
        /// Raw device value, stored as given; no range check or scaling is applied.
        /// </summary>
        byte m_Value;

        public Percent(byte value) { m_Value = value; }
        #region IAstdDevPercent Members

        /// <summary>
        /// Explicit implementation, so the value is reachable only through the IAstdDevPercent
        /// interface.
        /// </summary>
        byte IAstdDevPercent.Value
        {
            get { return m_Value; }
        }

        #endregion
    }
}
