using System;
using Zenledor.DomainObjects;

namespace Zenledor.VDEFacade
{
	/// <summary>
	/// A unit, a row of TUNIT_TYPES.
	/// </summary>
	[Serializable]
	public class RefTableUnit
	{
		/// <summary>
		/// Stored as an int, like the other reference table rows, and converted back through
		/// EnumerationConverter on every read.
		/// </summary>
		private int m_UnitID = (int)UnitTypes.Undefined;

		public UnitTypes UnitID
		{
			get { return (UnitTypes)EnumerationConverter.ConvertToEnumValue(typeof(UnitTypes), m_UnitID); }
			set { m_UnitID = (int)value; }
		}

		public string UnitName;
		public string UnitNameAbbrev;

		/// <summary>
		/// Field copy; the strings are shared.
		/// </summary>
		public virtual object Clone()
		{
			RefTableUnit result = new RefTableUnit();
			result.m_UnitID = m_UnitID;
			result.UnitName = UnitName;
			result.UnitNameAbbrev = UnitNameAbbrev;
			return result;
		}
	}
}
