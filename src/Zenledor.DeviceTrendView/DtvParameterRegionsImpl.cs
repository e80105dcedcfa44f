/*
 * Holds four threshold levels, a high and a low value each for warning and alarm, plus a
 * DtvParameterRegions mask naming which of them are active. The levels and the mask are
 * independent: setting a level does not set its flag. No order between the levels is checked, so a
 * warning level may lie beyond its alarm level. Clone copies all five value fields.
 */
using System;
using System.Runtime.InteropServices;

namespace Zenledor.DeviceTrendView
{
    [Serializable()]
    [Guid("424DD590-B29F-4da1-809C-A23576DB7D86")]
    [ComVisible(true)]
    public sealed class DtvParameterRegionsImpl : IDtvParameterRegions, ICloneable
    {
        float m_WarningLevelHigh;
        float IDtvParameterRegions.WarningLevelHigh
        {
            get { return m_WarningLevelHigh; }
            set { m_WarningLevelHigh = value; }
        }

        float m_AlarmLevelHigh;
        float IDtvParameterRegions.AlarmLevelHigh
        {
            get { return m_AlarmLevelHigh; }
            set { m_AlarmLevelHigh = value; }
        }

        float m_WarningLevelLow;
        float IDtvParameterRegions.WarningLevelLow
        {
            get { return m_WarningLevelLow; }
            set { m_WarningLevelLow = value; }
        }

        float m_AlarmLevelLow;
        float IDtvParameterRegions.AlarmLevelLow
        {
            get { return m_AlarmLevelLow; }
            set { m_AlarmLevelLow = value; }
        }

        /// <summary>
        /// Starts at 0, so no region flag is set until one is assigned. For example, 0x0003 marks
        /// both high levels and leaves both low levels unflagged, though their values are still
        /// stored.
        /// </summary>
        DtvParameterRegions m_ActiveRegions;

        DtvParameterRegions IDtvParameterRegions.ActiveRegions
        {
            get { return m_ActiveRegions; }
            set { m_ActiveRegions = value; }
        }



		#region IClonable Members

        object ICloneable.Clone()
        {
            DtvParameterRegionsImpl pr = new DtvParameterRegionsImpl();
            pr.m_WarningLevelHigh = this.m_WarningLevelHigh;
            pr.m_AlarmLevelHigh = this.m_AlarmLevelHigh;
            pr.m_WarningLevelLow = this.m_WarningLevelLow;
            pr.m_AlarmLevelLow = this.m_AlarmLevelLow;
            pr.m_ActiveRegions = this.m_ActiveRegions;

            return pr;
        }

        #endregion
    }
}
