/*
 * Holds one direction entry as a type code plus full, abbreviated and symbol names.
 */
using System;
using Zenledor.DomainObjects;
namespace Zenledor.VDEFacade
{
	[Serializable]
	public class RefTableDirection
	{
		/// <summary>
		/// Stored as a raw int; the TypeID property converts it to DirectionTypes on every read
		/// through EnumerationConverter.
		/// </summary>
		private int m_TypeID;

		public DirectionTypes TypeID
		{
			get { return (DirectionTypes)EnumerationConverter.ConvertToEnumValue( typeof( DirectionTypes ), m_TypeID); }
			set { m_TypeID = (int)value; }
		}

		public string NameFull;
		public string NameAbbrev;
		public string NameSymbol;

		/// <summary>
		/// Copies the raw int rather than the converted value, so a clone keeps the exact stored
		/// code.
		/// </summary>
		public virtual object Clone()
		{
			RefTableDirection result = new RefTableDirection();
			result.m_TypeID		= m_TypeID;
			result.NameFull		= NameFull;
			result.NameAbbrev	= NameAbbrev;
			result.NameSymbol	= NameSymbol;
			return result;
		}
	}
}
