using System;
using Zenledor.DomainObjects;
using Zenledor.VDEFacade;

namespace Zenledor.VDEConnectivity
{
    /// <summary>
    /// A Channel Data Object for longsignals
    /// </summary>
    [Serializable]
    public class LongSignalChannelDataDO : SignalChannelDataDO
    {
        /// <summary>
        /// Expand the ChannelData with Sensorstatus
        /// </summary>
        private LongSignalProperties m_LSProperties;


        /// <summary>
        /// This member returns the long signal properties that 
        /// are attached to the object.
        /// </summary>
        public LongSignalProperties LSProperties
        {
            // Plain accessor. Nothing here checks for null, so the value can be unset.
            get
            {
                return m_LSProperties;
            }
            set 
            {
                m_LSProperties = value;
            }
        }
    }
}
