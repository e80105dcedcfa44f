/*
 * Public-field data object that holds a user's ID, group ID and name.
 */
using System;
using Zenledor.VDEFacade;

namespace Zenledor.VDEConnectivity
{
	[Serializable]
	public class UserInfoDO : BaseDO
	{
		public UserInfoDO()
		{}

		public Guid UserID;
		public Guid GroupID;
		public string Name;
		public bool IsNotLocalPassword;
	}
}
