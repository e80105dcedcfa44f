/*
 * Plain property holders for trend headers: TrendHeader stores a name and ID, and
 * ContinueTrendHeader adds the unit type, value range and threshold levels of a continuous trend.
 * Every setter just stores what it is given, so no range or ordering between values is enforced
 * here.
 */
namespace Zenledor.Astd_TndDO
{
    public class TrendHeader : ITrendHeader
    {
        private string m_Name;
        private uint m_ID;

        public string Name
        {
            set { m_Name = value; }
            get 
            {
                return m_Name;
            }
        }

        public uint ID
        {
            set { m_ID = value; }
            get 
            {
                return m_ID; 
            }
        }
    }

    /// <summary>
    /// Inherits Name and ID from TrendHeader, so one instance satisfies both ITrendHeader and
    /// IContinueTrendHeader and can sit in a TrendsFamilyHeader's TrendHeaders array.
    /// </summary>
    public class ContinueTrendHeader : TrendHeader, IContinueTrendHeader
    {
        private int m_UnitType;

        private float m_MinValue;

        private float m_MaxValue;

        /// <summary>
        /// This is a TrendsThresholdFields flag set; for example, HighWarningLevel | LowAlarmLevel
        /// gives 1 | 8 = 9. The four level fields below are stored whether or not their bit is set.
        /// </summary>
        private TrendsThresholdFields m_ThresholdPresent;

        private float m_HighWarningLevel;

        private float m_LowWarningLevel;

        private float m_HighAlarmLevel;

        private float m_LowAlarmLevel;

        public int UnitType
        {
            get { return m_UnitType; }
            set { m_UnitType = value; }
        }

        public float MinValue
        {
            get { return m_MinValue; }
            set { m_MinValue = value; }
        }

        public float MaxValue
        {
            get{ return m_MaxValue; }
            set{ m_MaxValue = value; }
        }

        public TrendsThresholdFields ThresholdPresent
        {
            get 
            { 
                return m_ThresholdPresent; 
            }
            set 
            { 
                m_ThresholdPresent = value; 
            }
        }

        public float HighWarningLevel
        {
            get { return m_HighWarningLevel; }
            set { m_HighWarningLevel = value; }
        }

        public float LowWarningLevel
        {
            get { return m_LowWarningLevel; }
            set { m_LowWarningLevel = value; }
        }

        public float HighAlarmLevel
        {
            get { return m_HighAlarmLevel; }
            set { m_HighAlarmLevel = value; }
        }

        public float LowAlarmLevel
        {
            get { return m_LowAlarmLevel; }
            set { m_LowAlarmLevel = value; }
        }
    }
}
