/*
 * Holds one sync entry as a raw int type code, converted to SyncTypes on each read, plus a name;
 * Clone copies both fields.
 */
using System;
using Zenledor.DomainObjects;
namespace Zenledor.VDEFacade
{
	[Serializable]
	public class RefTableSync
	{
		private int m_TypeID;

		public SyncTypes TypeID
		{
			get { return (SyncTypes)EnumerationConverter.ConvertToEnumValue( typeof( SyncTypes ), m_TypeID); }
			set { m_TypeID = (int)value; }
		}

		public string Name;

		public virtual object Clone()
		{
			RefTableSync result = new RefTableSync();
			result.m_TypeID		= m_TypeID;
			result.Name			= Name;
			return result;
		}
	}
}
