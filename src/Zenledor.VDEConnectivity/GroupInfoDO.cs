using System;

using Zenledor.VDEFacade;
using Zenledor.DomainObjects;

namespace Zenledor.VDEConnectivity
{
	[Serializable]
	// ====================================================================
	// === Group Info Data Object related to data transporting fro      ===
	// === dll to application. It is derived from base DO.              ===
	// ===
	// ====================================================================
	public class GroupInfoDO : BaseDO
	{
		#region Construction

		public GroupInfoDO()
		{
		}

		#endregion // Construction


		#region Public Properties
		/// <summary>
		/// These are public fields, not properties, so assigning them runs no code.
		/// </summary>
		public Guid GroupID;

		public string GroupName;

		public string GroupRights;

		#endregion // Public Properties
	}
}
