/*
 * Stores six name/id pairs: one for the family itself and one each for its organization, plant,
 * shop, model and machine. Every value is exposed only through the explicit IDtvFamilyDescriptor
 * members. No setter validates its input, and nothing ties a name to its id, so the two can be set
 * independently and need not agree. Clone copies all twelve fields into a new instance.
 */
using System;
using System.Runtime.InteropServices;

namespace Zenledor.DeviceTrendView
{
    [Serializable()]
    [Guid("CA47AEED-9AE1-460e-81E3-86EECAEDE64D")]
    [ComVisible(true)]
    public sealed class DtvFamilyDescriptorImpl : IDtvFamilyDescriptor, ICloneable
    {

        /// <summary>
        /// Name strings stay null until set, so a new descriptor reports null names.
        /// </summary>
        string m_FamilyName;

        string IDtvFamilyDescriptor.FamilyName
        {
            get { return m_FamilyName; }
            set { m_FamilyName = value; }
        }


        /// <summary>
        /// Ids default to 0, so a zero id cannot be told apart from an id that was never assigned.
        /// </summary>
        uint m_FamilyId;

        uint IDtvFamilyDescriptor.FamilyId
        {
            get { return m_FamilyId; }
            set { m_FamilyId = value; }
        }


        string m_OrganizationName;

        string IDtvFamilyDescriptor.OrganizationName
        {
            get { return m_OrganizationName; }
            set { m_OrganizationName = value; }
        }


        uint m_OrganizationId;

        uint IDtvFamilyDescriptor.OrganizationId
        {
            get { return m_OrganizationId; }
            set { m_OrganizationId = value; }
        }


        string m_PlantName;

        string IDtvFamilyDescriptor.PlantName
        {
            get { return m_PlantName; }
            set { m_PlantName = value; }
        }


        uint m_PlantId;

        uint IDtvFamilyDescriptor.PlantId
        {
            get { return m_PlantId; }
            set { m_PlantId = value; }
        }


        string m_ShopName;

        string IDtvFamilyDescriptor.ShopName
        {
            get { return m_ShopName; }
            set { m_ShopName = value; }
        }


        uint m_ShopId;

        uint IDtvFamilyDescriptor.ShopId
        {
            get { return m_ShopId; }
            set { m_ShopId = value; }
        }


        string m_ModelName;

        string IDtvFamilyDescriptor.ModelName
        {
            get { return m_ModelName; }
            set { m_ModelName = value; }
        }


        uint m_ModelId;

        uint IDtvFamilyDescriptor.ModelId
        {
            get { return m_ModelId; }
            set { m_ModelId = value; }
        }


        string m_MachineName;

        string IDtvFamilyDescriptor.MachineName
        {
            get { return m_MachineName; }
            set { m_MachineName = value; }
        }


        uint m_MachineId;

        uint IDtvFamilyDescriptor.MachineId
        {
            get { return m_MachineId; }
            set { m_MachineId = value; }
        }


		#region IClonable Members

		/// <summary>
		/// Strings are immutable, so sharing their references still leaves the copy unaffected by
		/// later changes to the source.
		/// </summary>
		object ICloneable.Clone()
		{
			DtvFamilyDescriptorImpl d = new DtvFamilyDescriptorImpl();
            d.m_FamilyName = m_FamilyName;
            d.m_FamilyId = m_FamilyId;
            d.m_OrganizationName = m_OrganizationName;
            d.m_OrganizationId = m_OrganizationId;
            d.m_PlantName = m_PlantName;
            d.m_PlantId = m_PlantId;
            d.m_ShopName = m_ShopName;
            d.m_ShopId = m_ShopId;
            d.m_ModelName = m_ModelName;
            d.m_ModelId = m_ModelId;
            d.m_MachineName = m_MachineName;
            d.m_MachineId = m_MachineId;

			return d;
		}

		#endregion
	}
}
