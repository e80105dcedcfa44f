using System;

using Zenledor.DomainObjects;

namespace Zenledor.VDEFacade
{
	/// <summary>
	/// Describes a plant domain object.
	/// </summary>
	[Serializable]
	public class PlantDO : BaseDO
	{
		private Plant m_Properties = new Plant();

		#region Interface

		/// <summary>
		/// Gets the plant properties.
		/// </summary>
		public Plant Properties
		{
			get { return m_Properties; }
			set
			{
				m_Properties = value;
				m_IsChanged = true;
				m_IsGlobalChanged = true;
			}
		}

		/// <summary>
		/// Determines wheter the current object has been updated
		/// </summary>
		public override bool IsChanged
		{
			get
			{
				// The properties object is cast to Description to read its own change flag, so
				// edits made directly on Properties count as changes here.
				return ((Description)m_Properties).IsChanged || m_IsChanged;
			}
		}

		/// <summary>
		/// Determines wheter the current object has been updated
		/// </summary>
		public override bool IsGlobalChanged
		{
			get
			{
				// Global change reuses the same properties flag; there are no sub-objects beyond
				// Properties to consult.
				return ((Description)m_Properties).IsChanged || m_IsGlobalChanged;
			}
		}

		#endregion
	}
}
