/*
 * Holds one batch of oscilloscope waves from a device together with the identifiers of the orbits
 * the batch fully covers, and wraps such a batch as event data for orbit notifications. Each wave
 * key gets its own generated identifier, and two flags hold selection state for signal and orbit
 * lists.
 */
using System;
using System.Collections.Generic;

using Zenledor.VDEConnectivity;
namespace Zenledor.VDERealtime
{
    /// <summary>
    /// Данные осциллограмм, полученные от прибора, и список полных орбит в них.
    /// </summary>
    [Serializable]
    public class OrbitDataItem
    {
        /// <summary>
        /// An orbit is recorded only when every one of its channels has a wave. Waves are keyed by
        /// channel index plus one, so channels 0 and 1 need keys 1 and 2; a missing key breaks out
        /// early and that orbit is skipped.
        /// </summary>
        public OrbitDataItem(OrbitDO orbitsData, RTOrbitNode[] orbits)
        {
            m_OrbitsData = orbitsData;

            bool containsRun;
            foreach (RTOrbitNode orbit in orbits)
            {
                containsRun = true;
                foreach (RTVibroChannelNode channel in orbit.Channels)
                {
                    if (!m_OrbitsData.Wave.ContainsKey((UInt16)(channel.ChannelNdx + 1)))
                    {
                        containsRun = false;
                        break;
                    }
                }

                if (containsRun)
                    m_Orbits.Add(orbit.Identifier);
            }

            // Each wave key gets a fresh Guid, so the same data loaded twice gets different wave
            // ids.
            foreach (KeyValuePair<UInt16, float[]> wave in orbitsData.Wave)
                m_WaveIds.Add(wave.Key, Guid.NewGuid());
        }

        // ------------------------------------------- Data
        private readonly Guid m_Id = Guid.NewGuid();
        /// <summary>
        /// The wave data is held inside the item, so writing the item with BinaryFormatter, as
        /// RTPointNode does for orbit lists, needs OrbitDO to be serializable as well.
        /// </summary>
        private readonly OrbitDO m_OrbitsData;

        /// <summary>
        /// Selection state exposed as SignalChecked and OrbitChecked; this class only stores it.
        /// </summary>
        private bool m_SignalListChecked = false;
        private bool m_OrbitListChecked = false;

        private readonly List<Guid> m_Orbits = new List<Guid>();
        private readonly Dictionary<UInt16, Guid> m_WaveIds = new Dictionary<UInt16, Guid>();

        // ------------------------------------------- Properties
        public Guid DataId
        {
            get
            {
                return this.m_Id;
            }
        }

        public Dictionary<UInt16, Guid> WaveIds
        {
            get
            {
                return this.m_WaveIds;
            }
        }

        /// <summary>
        /// Данные осциллограмм
        /// </summary>
        public OrbitDO OrbitsData
        {
            get
            {
                return this.m_OrbitsData;
            }
        }

        /// <summary>
        /// Определяет наличие орбит
        /// </summary>
        public bool HasOrbits
        {
            get
            {
                return this.m_Orbits.Count > 0;
            }
        }

        public override string ToString()
        {
            // Shows the batch time in the current culture's long time format.
            return m_OrbitsData.DateTime.ToLongTimeString();
        }

        public bool SignalChecked
        {
            get
            {
                return m_SignalListChecked;
            }
            set
            {
                m_SignalListChecked = value;
            }
        }

        public bool OrbitChecked
        {
            get
            {
                return m_OrbitListChecked;
            }
            set
            {
                m_OrbitListChecked = value;
            }
        }
    }//public class OrbitDataItem


    /// <summary>
    /// Описывает аргументы, получения уведомления осциллиграмм от прибора.
    /// </summary>
    public sealed class RTSignalsDataArgs : EventArgs
    {
        /// <summary>
        /// Set once in the constructor; Signals returns this same item.
        /// </summary>
        private readonly OrbitDataItem m_DataItem;

        public RTSignalsDataArgs(OrbitDataItem dataItem)
        {
            this.m_DataItem = dataItem;
        }

        /// <summary>
        /// Сигналы
        /// </summary>
        public OrbitDataItem Signals
        {
            get
            {
                return this.m_DataItem;
            }
        }
    }

}
