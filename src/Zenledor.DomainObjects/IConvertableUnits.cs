using System;
using System.Collections.Generic;

namespace Zenledor.DomainObjects
{
	/// <summary>
	/// Tells which units a value can be converted between.
	/// </summary>
	public interface IConvertableUnits
	{
		bool IsUnitsConvertable(UnitTypes srcUnit, UnitTypes dstUnit);

		void ListOfConvertableUnits(UnitTypes srcUnit, out List<UnitTypes> unitsList);
	}
}
