/*
 * Keeps a sliding window of tachometer frequency and two vibration channel averages, keyed by
 * device time, and turns it into a ShaftCentralLineDO. Add reads the three values from an
 * IShaftCLED_DO sample, drops entries older than the window relative to that sample's time, then
 * stores it. GetShaftCLDO copies the window into parallel arrays in time order. Reset empties the
 * window and switches the unit types reported with it.
 */
using System;
using System.Collections.Generic;
using Zenledor.DomainObjects;
using Zenledor.VDEConnectivity;

namespace Zenledor.VDERealtime
{
	/// <summary>
	///  класс для хранения будевой истории значений о-ти подшипника
	/// </summary>
    internal class ShaftCLCache
    {
        /// <summary>
        /// Sorted ascending by device time, so index 0 is always the oldest entry, which eviction
        /// in Add relies on.
        /// </summary>
        private SortedList<DateTime, ShaftCLCache_DO> m_Values; 
        private UnitTypes m_FrequencyUnitType;
        private UnitTypes m_AverageUnitType;

        /// <summary>
        /// Width of the window, measured back from the device time of each sample being added; it
        /// is fixed for the life of the instance.
        /// </summary>
        private TimeSpan m_CacheTimeSpan;

        public ShaftCLCache(TimeSpan cacheTimeSpan, UnitTypes frequencyUnitType, UnitTypes averageUnitType)
        {
            m_CacheTimeSpan = cacheTimeSpan;
            m_FrequencyUnitType = frequencyUnitType;
            m_AverageUnitType = averageUnitType;
            m_Values = new SortedList<DateTime, ShaftCLCache_DO>();
        }

        /// <summary>
        /// Discards all stored samples before taking the new units, so earlier values are not
        /// reported under the new unit types.
        /// </summary>
        public void Reset(UnitTypes frequencyUnitType, UnitTypes averageUnitType)
        {
            Clear();
            m_FrequencyUnitType = frequencyUnitType;
            m_AverageUnitType = averageUnitType;
        }

        private void Clear()
        {
            m_Values.Clear();
        }

        public void Add(ParamsED_DO paramsED, IShaftCLED_DO shaftCLED)
        {
            // A sample whose device time is already stored is ignored, so the first sample for
            // that time is kept.
            if (m_Values.ContainsKey(paramsED.DeviceTime))
                return;

            float ch1Average;
            shaftCLED.getVibroChannel1Value(out ch1Average);

            float ch2Average;
            shaftCLED.getVibroChannel2Value(out ch2Average);

            float frequency;
            shaftCLED.getTachoChannelValue(out frequency);

            // For example, with a 10-minute window and a sample at 12:00, an entry at 11:45 is
            // removed and one at 11:55 is kept. Eviction happens only here, so the history is not
            // trimmed between calls.
            while (m_Values.Count > 0 && paramsED.DeviceTime - m_CacheTimeSpan > 
                m_Values.Values[0].Time)                              
                m_Values.RemoveAt(0);

            double dateValue = paramsED.DeviceTime.ToOADate();

            ShaftCLCache_DO resValue = new ShaftCLCache_DO();
            resValue.DateValue = dateValue;
            resValue.Channel1Average = ch1Average;
            resValue.Channel2Average = ch2Average;
            resValue.Frequency = frequency;

            m_Values.Add(paramsED.DeviceTime, resValue);
        }

        public ShaftCentralLineDO GetShaftCLDO()
        {
            ShaftCentralLineDO historyDO = new ShaftCentralLineDO();

            historyDO.Date = new double[m_Values.Count];
            historyDO.Frequency = new float[m_Values.Count];
            historyDO.Channel1Average = new float[m_Values.Count];
            historyDO.Channel2Average = new float[m_Values.Count];

            // The arrays are filled in the list's ascending time order, so index i of each array
            // describes the same sample; with no samples, all four arrays are empty.
            for (int index = 0; index < m_Values.Count; index++)
            {
                historyDO.Date[index] = m_Values.Values[index].DateValue;
                historyDO.Frequency[index] = m_Values.Values[index].Frequency;
                historyDO.Channel1Average[index] = m_Values.Values[index].Channel1Average;
                historyDO.Channel2Average[index] = m_Values.Values[index].Channel2Average;
            }

            historyDO.FrequencyUnitType = m_FrequencyUnitType;
            historyDO.AverageUnitType = m_AverageUnitType;

            return historyDO;
        }

        /// <summary>
        /// Returns zero-length arrays with the current units and leaves the stored samples
        /// untouched.
        /// </summary>
        public ShaftCentralLineDO GetEmptyShaftCLDO()
        {
            ShaftCentralLineDO resValue = new ShaftCentralLineDO();
            
            resValue.Date = new double[0];
            resValue.Frequency = new float[0];
            resValue.Channel1Average = new float[0];
            resValue.Channel2Average = new float[0];

            resValue.FrequencyUnitType = m_FrequencyUnitType;
            resValue.AverageUnitType = m_AverageUnitType;

            return resValue;
        }
    }
    internal class ShaftCLCache_DO
    {
        private double m_DateValue;

        public double DateValue
        {
            get { return m_DateValue; }
            set { m_DateValue = value; }
        }

        /// <summary>
        /// Rebuilt from the stored OLE Automation date; the eviction loop in ShaftCLCache.Add
        /// compares against this value.
        /// </summary>
        public DateTime Time
        {
            get { return DateTime.FromOADate(m_DateValue); }
        }

        private float m_Frequency;

        public float Frequency
        {
            get { return m_Frequency; }
            set { m_Frequency = value; }
        }

        private float m_Channel1Average;

        public float Channel1Average
        {
            get { return m_Channel1Average; }
            set { m_Channel1Average = value; }
        }

        private float m_Channel2Average;

        public float Channel2Average
        {
            get { return m_Channel2Average; }
            set { m_Channel2Average = value; }
        }
    }
}
