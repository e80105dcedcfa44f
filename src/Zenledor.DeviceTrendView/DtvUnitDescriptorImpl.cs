/*
 * Describes a unit by name and id and owns its data range limits object, created with the
 * descriptor. The limits are exposed read-only, so callers edit them in place. Clone copies the
 * name and id and clones the limits.
 */
using System;
using System.Runtime.InteropServices;

namespace Zenledor.DeviceTrendView
{
    [Serializable()]
    [Guid("4317691A-E385-4068-AE03-341DF92AC365")]
	[ComVisible(true)]
    public sealed class DtvUnitDescriptorImpl : IDtvUnitDescriptor, ICloneable
    {

        string m_Name;

        string IDtvUnitDescriptor.Name
        {
            get { return m_Name; }
            set { m_Name = value; }
        }

        uint m_Id;

        uint IDtvUnitDescriptor.Id
        {
            get { return m_Id; }
            set { m_Id = value; }
        }



        private IDtvUnitDataRangeLimits m_DataRangeLimits =
            new DtvUnitDataRangeLimitsImpl();

        IDtvUnitDataRangeLimits IDtvUnitDescriptor.DataRangeLimits
        {
            get { return m_DataRangeLimits; }
        }




		#region IClonable Members

        object ICloneable.Clone()
        {
            DtvUnitDescriptorImpl udi = new DtvUnitDescriptorImpl();
            udi.m_Name = this.m_Name;
            udi.m_Id = this.m_Id;
            // The ICloneable cast holds for the DtvUnitDataRangeLimitsImpl from the field
            // initializer, so the copy gets its own limits.
            udi.m_DataRangeLimits = ((ICloneable)this.m_DataRangeLimits).Clone() as IDtvUnitDataRangeLimits;


            return udi;
        }

        #endregion
    }
}
