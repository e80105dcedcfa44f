/*
 * Pairs a parameter descriptor with its array of trend samples. Both start null and are set by
 * callers. Clone deep-copies the descriptor through ICloneable and copies the sample array.
 */
using System;
using System.Runtime.InteropServices;


namespace Zenledor.DeviceTrendView
{
    [Serializable()]
    [ComVisible(true)]
    [Guid("9886B8F1-4BE3-43b4-8277-52BCE667B4D6")]
    public sealed class DtvTrendImpl : IDtvTrend, ICloneable
    {
         

        /// <summary>
        /// The array is returned and stored by reference, so a caller that edits it changes this
        /// trend's data.
        /// </summary>
        DtvTrendData[] m_DataArray;

        DtvTrendData[] IDtvTrend.DataArray
        {
            get { return m_DataArray; }
            set { m_DataArray = value; }
        }


        IDtvParameterDescriptor m_ParameterDescriptor;

        IDtvParameterDescriptor IDtvTrend.ParameterDescriptor
        {
            get { return m_ParameterDescriptor; }
            set { m_ParameterDescriptor = value; }
        }





		#region IClonable Members

        object ICloneable.Clone()
        {
            DtvTrendImpl trend = new DtvTrendImpl();
            if (m_ParameterDescriptor != null)
                trend.m_ParameterDescriptor = ((ICloneable)this.m_ParameterDescriptor).Clone()
                    as IDtvParameterDescriptor;
            if (m_DataArray != null)
                trend.m_DataArray = (DtvTrendData[])this.m_DataArray.Clone();


            return trend;
        }

        #endregion
    }
}
