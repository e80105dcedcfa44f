/*
 * Plain property bag behind IApftvFamilyDescriptor holding a name and a uint id for each of six
 * levels: family, organization, plant, shop, model and machine. Every getter returns its field and
 * every setter overwrites it without checks, so null names and any id are accepted. Clone copies
 * all twelve fields into a fresh instance.
 */
using System;

namespace Zenledor.ApfTrendView
{
	[Serializable]
	[System.Runtime.InteropServices.Guid("BAFB36EB-2AFA-4e6d-806A-C30650067DF1")]
	[System.Runtime.InteropServices.ComVisible(true)]
	public sealed class FamilyDescriptorImpl : IApftvFamilyDescriptor, System.ICloneable
	{
		/// <summary>
		/// Names start as null and ids as 0 until set; nothing ties a name to its id.
		/// </summary>
		private string m_FamilyName;
		private uint m_FamilyId = 0;
		private string m_OrganizationName;
		private uint m_OrganizationId = 0;
		private string m_PlantName;
		private uint m_PlantId = 0;
		private string m_ShopName;
		private uint m_ShopId = 0;
		private string m_ModelName;
		private uint m_ModelId = 0;
		private string m_MachineName;
		private uint m_MachineId = 0;

		#region IApftvFamilyDescriptor-Members
		string IApftvFamilyDescriptor.FamilyName
		{
			get { return (m_FamilyName); }
			set { m_FamilyName = value; }
		}

		uint IApftvFamilyDescriptor.FamilyId
		{
			get { return (m_FamilyId); }
			set { m_FamilyId = value; }
		}
		
		string IApftvFamilyDescriptor.OrganizationName
		{
			get { return ( m_OrganizationName ); }
			set { m_OrganizationName = value; }
		}

		uint IApftvFamilyDescriptor.OrganizationId
		{
			get { return (m_OrganizationId); }
			set { m_OrganizationId = value; }
		}

		string IApftvFamilyDescriptor.PlantName
		{
			get { return (m_PlantName); }
			set { m_PlantName = value; }
		}

		uint IApftvFamilyDescriptor.PlantId
		{
			get { return (m_PlantId); }
			set { m_PlantId = value; }
		}

		string IApftvFamilyDescriptor.ShopName
		{
			get { return (m_ShopName); }
			set { m_ShopName = value; }
		}

		uint IApftvFamilyDescriptor.ShopId
		{
			get { return (m_ShopId); }
			set { m_ShopId = value; }
		}

		string IApftvFamilyDescriptor.ModelName
		{
			get { return (m_ModelName); }
			set { m_ModelName = value; }
		}

		uint IApftvFamilyDescriptor.ModelId
		{
			get { return (m_ModelId); }
			set { m_ModelId = value; }
		}

		string IApftvFamilyDescriptor.MachineName
		{
			get { return (m_MachineName); }
			set { m_MachineName = value; }
		}

		uint IApftvFamilyDescriptor.MachineId
		{
			get { return (m_MachineId); }
			set { m_MachineId = value; }
		}

		#endregion

		#region ICloneable-Members
		/// <summary>
		/// A field-by-field copy is enough: strings are immutable and ids are values, so sharing
		/// the string references cannot let one copy change the other. A field added to the class
		/// must also be copied here, or clones will carry its default.
		/// </summary>
		object ICloneable.Clone()
		{
			FamilyDescriptorImpl neu = new FamilyDescriptorImpl();

			neu.m_FamilyName = m_FamilyName;
			neu.m_FamilyId = m_FamilyId;
			neu.m_OrganizationName = m_OrganizationName;
			neu.m_OrganizationId = m_OrganizationId;
			neu.m_PlantName = m_PlantName;
			neu.m_PlantId = m_PlantId;
			neu.m_ShopName = m_ShopName;
			neu.m_ShopId = m_ShopId;
			neu.m_ModelName = m_ModelName;
			neu.m_ModelId = m_ModelId;
			neu.m_MachineName = m_MachineName;
			neu.m_MachineId = m_MachineId;

			return (neu);
		}
		#endregion
	}
}
