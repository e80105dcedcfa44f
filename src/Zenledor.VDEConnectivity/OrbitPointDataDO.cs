using System;
using System.Collections.Generic;

namespace Zenledor.VDEConnectivity
{
    /// <summary>
    /// This DO holds all orbit data of a shaft.
    /// </summary>
    [Serializable]
    public class OrbitPointDataDO : VDEFacade.BaseDO
    {
        /// <summary>
        /// Dictionary of EventIds and their according longsignal data
        /// <c>SignalChannelDataDO</c>
        /// </summary>
        private readonly Dictionary<Guid, SignalChannelDataDO> m_OrbitData = new Dictionary<Guid, SignalChannelDataDO>();


        /// <summary>
        /// The orbit data.
        /// Has the structure: KEY=EventId of point, VALUE=long signal of point
        /// </summary>
        public Dictionary<Guid, SignalChannelDataDO> OrbitData
        {
            // Read-only reference to the dictionary. Callers fill it directly, and adding an
            // EventId that is already present throws.
            get { return m_OrbitData; }
        }

    }//class OrbitPointDataDO
}
