/*
 * Serializable containers for a set of device trends: handler descriptions, timestamped value
 * records and links keyed by a uint ID, each link holding three parameter IDs. DeviceTrendFamilyDO
 * creates its three collections when constructed and exposes them only through getters, so callers
 * fill them in place rather than replacing them. DeviceTrendDataDO keeps its timestamp in UTC and
 * converts on every read and write.
 */
using System;
using System.Collections.Generic;
using Zenledor.DomainObjects;

namespace Zenledor.VDEConnectivity
{
    [Serializable]
    public class DeviceTrendFamilyDO
    {
        protected List<DeviceTrendHandlerDO> m_Handlers = new List<DeviceTrendHandlerDO>();
        protected List<DeviceTrendDataDO> m_Data = new List<DeviceTrendDataDO>();
        /// <summary>
        /// Sorted by the uint key, so enumeration runs in ascending key order; each value carries
        /// the phase, frequency and band parameter IDs.
        /// </summary>
        protected SortedDictionary<uint, DeviceAPFData> m_APFLinks = new SortedDictionary<uint, DeviceAPFData>();

        public List<DeviceTrendHandlerDO> Handlers { get { return m_Handlers; } }
        public List<DeviceTrendDataDO> Data { get { return m_Data; } }
        public SortedDictionary<uint, DeviceAPFData> APFLinks { get { return m_APFLinks; } }
    }
    /// <summary>
    /// Данные об одном обработчике тренда
    /// Класс содержит дополнительные поля по сравнению с TrendHandlerDO
    /// </summary>
    [Serializable]
    public class DeviceTrendHandlerDO
    {
        private ParameterProperties m_Parameter;                //Параметр, для которого был создан тренд
        private ParamRegionProperties m_ParamRegion;            //Регион vдля которого был создан тренд   
        private uint m_TrendValueCount;                         //Количество зафиксированных значений тренда

        #region Публичные свойства
        public ParameterProperties Parameter { get { return m_Parameter; } set { m_Parameter = value; } }
        public ParamRegionProperties ParamRegion { get { return m_ParamRegion; } set { m_ParamRegion = value; } }
        public uint TrendValueCount { get { return m_TrendValueCount; } set { m_TrendValueCount = value; } }
        #endregion
    }

    /// <summary>
    /// Одна запись в наборе трендов
    /// </summary>
    [Serializable]
    public class DeviceTrendDataDO
    {
        /// <summary>
        /// Starts as DateTime.MinValue; after any set the field holds a UTC-kind value.
        /// </summary>
        private DateTime m_TimeStamp = DateTime.MinValue;       //Время получения данных (UTC)
        private readonly List<float> m_Values = new List<float>();  //Массив данных
        private List<ushort> m_Indexes = null;              //Массив индексов

        #region Публичные свойства
        /// <summary>
        /// The getter returns local time and the setter stores UTC. A value whose Kind is
        /// Unspecified is treated as local by ToUniversalTime, so pass UTC-kind values to avoid a
        /// shift.
        /// </summary>
        public DateTime TimeStamp
        {
            get { return m_TimeStamp.ToLocalTime(); }
            set { m_TimeStamp = value.ToUniversalTime(); }
        }

        /// <summary>
        /// The list is readonly and created once, so callers add values to it instead of assigning
        /// a new list.
        /// </summary>
        public List<float> Values { get { return m_Values; } }

        /// <summary>
        /// Starts as null, unlike Values, so readers must check it before use; it can be replaced
        /// as a whole.
        /// </summary>
        public List<ushort> Indexes { get { return m_Indexes; } set { m_Indexes = value; } }
        #endregion
    }

    [Serializable]
    public class DeviceAPFData
    {
        private uint m_PhaseParameterID;
        private uint m_FreqParameterID;
        private uint m_BandParameterID;

        public uint PhaseParameterID
        {
            get { return m_PhaseParameterID; }
            set { m_PhaseParameterID = value; }
        }
        public uint FreqParameterID
        {
            get { return m_FreqParameterID; }
            set { m_FreqParameterID = value; }
        }
        public uint BandParameterID
        {
            get { return m_BandParameterID; }
            set { m_BandParameterID = value; }
        }
    }
}
