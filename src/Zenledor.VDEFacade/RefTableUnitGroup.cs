using System;
using Zenledor.DomainObjects;

namespace Zenledor.VDEFacade
{
	/// <summary>
	/// A unit group, a row of TUNIT_GROUP_TYPES.
	/// </summary>
	[Serializable]
	public class RefTableUnitGroup
	{
		/// <summary>
		/// Stored as an int, like the other reference table rows, and converted back through
		/// EnumerationConverter on every read.
		/// </summary>
		private int m_GroupId = (int)UnitGroups.Undefined;

		public UnitGroups GroupId
		{
			get { return (UnitGroups)EnumerationConverter.ConvertToEnumValue(typeof(UnitGroups), m_GroupId); }
			set { m_GroupId = (int)value; }
		}

		public string UnitGroupName;
		public string UnitGroupNameSymbol;

		/// <summary>
		/// Field copy; the strings are shared.
		/// </summary>
		public virtual object Clone()
		{
			RefTableUnitGroup result = new RefTableUnitGroup();
			result.m_GroupId = m_GroupId;
			result.UnitGroupName = UnitGroupName;
			result.UnitGroupNameSymbol = UnitGroupNameSymbol;
			return result;
		}
	}
}
