/*
 * Specialises the editor worker for the regime point editor. It creates that ActiveX control and
 * sets initial widths for eleven grid columns.
 */
using System.Windows.Forms;

using Zenledor.VDEHModel;
using Jalveno_MachineEditorLib;
using AxJalveno_MachineEditorLib;

using VdeCommon = Zenledor.VDECommon;

using System.Runtime.InteropServices.ComTypes;
using System.Collections.Generic;

namespace Zenledor.VDEaxME
{
	public class MachineEditorWorkerRegime : MachineEditorWorkerBase
	{
		public MachineEditorWorkerRegime()
		{
		}

		/// <summary>
		/// Called by the base class's CreateActiveX.
		/// </summary>
		protected override AxHost CreateMyActiveX()
		{
			return new AxRegimePointEditor();
		}

		/// <summary>
		/// Uses Grid, so it must run after CreateActiveX.
		/// </summary>
		public override void SetupGridColumns()
		{
			IME_Control iGridControl = Grid.Control();

			// Setup initial column widths
            SortedDictionary<_MACHINE_VW_COL_IDX, int> curCols = new SortedDictionary<_MACHINE_VW_COL_IDX, int>();
            // The SortedDictionary applies the widths in enum key order, not in the order listed.
            // Add throws if a column appears twice.
            curCols.Add(_MACHINE_VW_COL_IDX.MEM_PCHART_TAGNAME, 100);
            curCols.Add(_MACHINE_VW_COL_IDX.MEM_PCHART_SINGLE_VALUED, 25);
            curCols.Add(_MACHINE_VW_COL_IDX.MEM_PCHART_DATA_TYPE, 110);
            curCols.Add(_MACHINE_VW_COL_IDX.MEM_PCHART_DISPLAY_FORMAT, 45);
            curCols.Add(_MACHINE_VW_COL_IDX.MEM_UNITS, 45);
            curCols.Add(_MACHINE_VW_COL_IDX.MEM_PCHART_DEFAULT, 55);
            curCols.Add(_MACHINE_VW_COL_IDX.MEM_GROUP_MEMBER, 70);
            curCols.Add(_MACHINE_VW_COL_IDX.MEM_LOW_ALARM, 50);
            curCols.Add(_MACHINE_VW_COL_IDX.MEM_HIGH_ALARM, 50);
            curCols.Add(_MACHINE_VW_COL_IDX.MEM_LOW_WARNING, 50);
            curCols.Add(_MACHINE_VW_COL_IDX.MEM_HIGH_WARNING, 50);

			foreach (KeyValuePair<_MACHINE_VW_COL_IDX, int> kv in curCols)
				iGridControl.SetColumnWidth((uint)kv.Key, kv.Value);
		}
	}
}
