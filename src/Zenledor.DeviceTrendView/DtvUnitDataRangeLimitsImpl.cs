/*
 * Holds a data range minimum and maximum plus a DtvUnitDataRangeLimits mask of which ends are
 * fixed. Nothing checks that the minimum is below the maximum, and setting a bound does not set
 * its flag. Clone copies the three value fields.
 */
using System;
using System.Runtime.InteropServices;


namespace Zenledor.DeviceTrendView
{
    [Serializable()]
    [Guid("6EB426A3-659B-4a8d-BEEA-83322C0F2CD7")]
    [ComVisible(true)]
    public sealed class DtvUnitDataRangeLimitsImpl : IDtvUnitDataRangeLimits, ICloneable
    {
        float m_DataRangeMin;

        float IDtvUnitDataRangeLimits.DataRangeMin
        {
            get { return m_DataRangeMin; }
            set { m_DataRangeMin = value; }
        }


        float m_DataRangeMax;

        float IDtvUnitDataRangeLimits.DataRangeMax
        {
            get { return m_DataRangeMax; }
            set { m_DataRangeMax = value; }
        }


        /// <summary>
        /// Starts at 0, with no end fixed. FixedMax alone (0x0002) flags only DataRangeMax.
        /// </summary>
        DtvUnitDataRangeLimits m_ActiveDataRangeLimits;

        DtvUnitDataRangeLimits IDtvUnitDataRangeLimits.ActiveDataRangeLimits
        {
            get { return m_ActiveDataRangeLimits; }
            set { m_ActiveDataRangeLimits = value; }
        }




		#region IClonable Members

        object ICloneable.Clone()
        {
            DtvUnitDataRangeLimitsImpl udrl = new DtvUnitDataRangeLimitsImpl();
            udrl.m_DataRangeMin = this.m_DataRangeMin;
            udrl.m_DataRangeMax = this.m_DataRangeMax;
            udrl.m_ActiveDataRangeLimits = this.m_ActiveDataRangeLimits;

            return udrl;
        }

        #endregion
    }
}
