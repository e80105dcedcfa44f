/*
 * Stores a unit's name and uint id and owns one UnitDataRangeLimitsImpl created with the instance.
 * DataRangeLimits is read-only, so limits are changed on the returned object.
 */
using System;

namespace Zenledor.ApfTrendView
{
	[Serializable]
	[System.Runtime.InteropServices.Guid("4BBFE54B-2A40-4180-A8C5-75F3E5804C54")]
	[System.Runtime.InteropServices.ComVisible(true)]
	public sealed class UnitDescriptorImpl : IApftvUnitDescriptor, System.ICloneable
	{
		private string m_Name;
		private uint m_Id = 0;
		private IApftvUnitDataRangeLimits m_DataRangeLimits = new UnitDataRangeLimitsImpl();

		#region IApftvUnitDescriptor-Members
		string IApftvUnitDescriptor.Name
		{
			get { return (m_Name); }
			set { m_Name = value; }
		}

		uint IApftvUnitDescriptor.Id
		{
			get { return (m_Id); }
			set { m_Id = value; }
		}

		IApftvUnitDataRangeLimits IApftvUnitDescriptor.DataRangeLimits
		{
			get { return (m_DataRangeLimits); }
		}

		#endregion

		#region ICloneable-Members
		object ICloneable.Clone()
		{
			UnitDescriptorImpl neu = new UnitDescriptorImpl();

			neu.m_Name = m_Name;
			neu.m_Id = m_Id;
			// Cloning the limits gives the copy its own minimum, maximum and flags instead of a
			// shared object.
			neu.m_DataRangeLimits = (m_DataRangeLimits as ICloneable).Clone()
				as IApftvUnitDataRangeLimits;

			return (neu);
		}
		#endregion
	}
}
