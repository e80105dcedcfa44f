/*
 * Describes one parameter by name, parameter id and unit id, and owns a threshold-regions object
 * created along with the descriptor. Regions has only a getter, so callers change thresholds on
 * the returned object rather than replacing it. Clone copies the scalar fields and clones the
 * regions, so the copy's thresholds change independently.
 */
using System;
using System.Runtime.InteropServices;

namespace Zenledor.DeviceTrendView
{
    [Serializable()]
    [Guid("E1EE8953-0F1B-4fa9-BF00-D1067F8E407F")]
    [ComVisible(true)]
    public sealed class DtvParameterDescriptorImpl : IDtvParameterDescriptor, ICloneable
    {

        string m_Name;

        string IDtvParameterDescriptor.Name
        {
            get { return m_Name; }
            set { m_Name = value; }
        }


        uint m_ParameterId;

        uint IDtvParameterDescriptor.ParameterId
        {
            get { return m_ParameterId; }
            set { m_ParameterId = value; }
        }


        uint m_UnitId;

        uint IDtvParameterDescriptor.UnitId
        {
            get { return m_UnitId; }
            set { m_UnitId = value; }
        }


        private IDtvParameterRegions m_Regions =
            new DtvParameterRegionsImpl();

        IDtvParameterRegions IDtvParameterDescriptor.Regions
        {
            get { return m_Regions; }
        }




		#region IClonable Members

        object ICloneable.Clone()
        {
            DtvParameterDescriptorImpl pd = new DtvParameterDescriptorImpl();
            pd.m_Name = this.m_Name;
            pd.m_ParameterId = this.m_ParameterId;
            pd.m_UnitId = this.m_UnitId;
            // The ICloneable cast holds for the DtvParameterRegionsImpl set by the field
            // initializer, which gives each copy its own regions object.
            pd.m_Regions = ((ICloneable)this.m_Regions).Clone() as IDtvParameterRegions;

            return pd;
        }

        #endregion
    }
}
