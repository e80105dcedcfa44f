using System;

namespace Zenledor.VDE
{
    /// <summary>
    /// Identity of one realtime measurement handed to SignalTransferDORTHelper: the measurement
    /// (wave) id and its time.
    /// </summary>
    internal class DataAttributes
    {
        private Guid m_DataId;
        public Guid DataId
        {
            get { return m_DataId; }
            set { m_DataId = value; }
        }

        private DateTime m_DateTime;
        public DateTime DateTime
        {
            get { return m_DateTime; }
            set { m_DateTime = value; }
        }
    }
}
