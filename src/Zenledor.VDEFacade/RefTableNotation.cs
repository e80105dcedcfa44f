using System;
using Zenledor.DomainObjects;

namespace Zenledor.VDEFacade
{
	/// <summary>
	/// A notation (system of units), a row of TNOTATION_TYPES.
	/// </summary>
	[Serializable]
	public class RefTableNotation
	{
		/// <summary>
		/// Stored as an int, like the other reference table rows, and converted back through
		/// EnumerationConverter on every read.
		/// </summary>
		private int m_NotationID = (int)CalcNotations.Undefined;

		public CalcNotations NotationID
		{
			get { return (CalcNotations)EnumerationConverter.ConvertToEnumValue(typeof(CalcNotations), m_NotationID); }
			set { m_NotationID = (int)value; }
		}

		public string NotationName;
		public string NotationNameAbbrev;

		/// <summary>
		/// Field copy; the strings are shared.
		/// </summary>
		public virtual object Clone()
		{
			RefTableNotation result = new RefTableNotation();
			result.m_NotationID = m_NotationID;
			result.NotationName = NotationName;
			result.NotationNameAbbrev = NotationNameAbbrev;
			return result;
		}
	}
}
