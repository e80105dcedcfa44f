/*
 * Stores a parameter's name, its own id and a unit id, and owns one ParameterRegionsImpl created
 * with the instance. Regions has no setter, so callers change levels on the returned object in
 * place.
 */
using System;

namespace Zenledor.ApfTrendView
{
	[Serializable]
	[System.Runtime.InteropServices.Guid("CF96B7AB-E472-4343-930D-DE3F9E96A9B4")]
	[System.Runtime.InteropServices.ComVisible(true)]
	public sealed class ParameterDescriptorImpl : IApftvParameterDescriptor, System.ICloneable
	{
		private string m_Name;
		private uint m_ParameterId = 0;
		private uint m_UnitId = 0;
		/// <summary>
		/// Created with the instance, so Regions is never null on a new descriptor.
		/// </summary>
		private IApftvParameterRegions m_Regions = new ParameterRegionsImpl();

		#region IApftvParameterDescriptor-Members
		string IApftvParameterDescriptor.Name
		{
			get { return (m_Name); }
			set { m_Name = value; }
		}

		uint IApftvParameterDescriptor.ParameterId
		{
			get { return (m_ParameterId); }
			set { m_ParameterId = value; }
		}

		uint IApftvParameterDescriptor.UnitId
		{
			get { return (m_UnitId); }
			set { m_UnitId = value; }
		}
		
		IApftvParameterRegions IApftvParameterDescriptor.Regions
		{
			get { return (m_Regions); }
		}
		#endregion

		#region ICloneable-Members
		object ICloneable.Clone()
		{
			ParameterDescriptorImpl neu = new ParameterDescriptorImpl();

			neu.m_Name = m_Name;
			neu.m_ParameterId = m_ParameterId;
			neu.m_UnitId = m_UnitId;
			// Cloning the regions object gives the copy its own levels; copying the reference
			// would let a change to one descriptor's levels show in the other.
			neu.m_Regions = (m_Regions as ICloneable).Clone() as IApftvParameterRegions;

			return (neu);
		}
		#endregion
	}
}
