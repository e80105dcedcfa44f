using System;

using Zenledor.DomainObjects;

namespace Zenledor.VDEFacade
{
	/// <summary>
	/// Describes an element model domain object.
	/// </summary>
	[Serializable]
	public class ElementModelDO : BaseDO
	{
		/// <summary>
		/// The data source type is cast from -1, a value outside the named enumeration members, so
		/// a new model starts with no device type.
		/// </summary>
		private ElementModel m_Properties = new ElementModel(DataSourceTypes.Unknown, true, true);

		/// <summary>
		/// True if element model has attached elements or attached devices
		/// </summary>
		bool m_bIsLinked = true;

		#region Interface

		/// <summary>
		/// Element model properties
		/// </summary>
		public ElementModel Properties
		{
			get { return m_Properties; }
			set
			{
				m_Properties = value;
			}
		}

		/// <summary>
		/// Gets a value indcating whether this model can be deleted
		/// </summary>
		public bool IsCanDelete
		{
			// Returns the linked flag directly, which starts true, so a new record reports true
			// until the setter is called.
			get { return m_bIsLinked; }
			set
			{
				m_bIsLinked = value;
			}
		}

		#endregion
	}
}
