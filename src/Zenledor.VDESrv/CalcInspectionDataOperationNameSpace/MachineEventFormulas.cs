/*
 * Groups a list of formula records under one machine event GUID. The list is null until something
 * assigns it.
 */
using System;
using System.Collections.Generic;

namespace Zenledor.VDESrv.CalcInspectionDataOperationNameSpace
{
	struct MachineEventFormulas
	{
		public Guid MachineEventID;

		public List<FormulaData> Formulas;
	}
}
