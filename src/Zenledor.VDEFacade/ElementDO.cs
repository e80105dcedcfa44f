using System;

using Zenledor.DomainObjects;

namespace Zenledor.VDEFacade
{
	/// <summary>
	/// Describes a machine element domain object.
	/// </summary>
	[Serializable]
	public class ElementDO : BaseDO
	{
		private MachineElement m_Properties = new MachineElement();
		/// <summary>
		/// Elment model id
		/// </summary>
		Guid m_ElementModelId = Guid.Empty;

		#region Interface

		/// <summary>
		/// Element properties
		/// </summary>
		public MachineElement Properties
		{
			get { return m_Properties; }
			set
			{
				// Unlike PlantDO, replacing Properties does not set the change flags; a swap is
				// only seen if the new object reports IsChanged itself.
				m_Properties = value;
			}
		}

		/// <summary>
		/// Element model id
		/// </summary>
		public Guid ElementModelId
		{
			get { return m_ElementModelId; }
			set
			{
				// Setting the model id never marks the object changed.
				m_ElementModelId = value;
			}
		}

		/// <summary>
		/// Determines wheter the current object has been updated
		/// </summary>
		public override bool IsChanged
		{
			get
			{
				// Change state comes from the properties object or the local flag, whichever is
				// set.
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
				return ((Description)m_Properties).IsChanged || m_IsGlobalChanged;
			}
		}

		#endregion
	}
}
