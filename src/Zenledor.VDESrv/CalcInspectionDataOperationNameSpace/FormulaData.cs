/*
 * A formula record tied to a parameter setting GUID. It holds an order number, a name and the
 * formula text.
 */
using System;

namespace Zenledor.VDESrv.CalcInspectionDataOperationNameSpace
{
	struct FormulaData
	{
		public int OrderNumber;
		public Guid ParameterSettingID;
		public string Name;
		public string Formula;
	}
}
