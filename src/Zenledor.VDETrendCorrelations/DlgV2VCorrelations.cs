using System;
using Zenledor.VDEFacade;
using Zenledor.VDEHModel;

namespace Zenledor.VDETrendCorrelations
{
    /// <summary>
    /// The table of correlations between the vibration parameters of a machine.
    /// </summary>
    internal class DlgV2VCorrelations : CorrelationsTableForm
    {
        public DlgV2VCorrelations(MachineNode machineNode, RefTableUnits units,
                                  DateTime from, DateTime to)
            : base(machineNode, CorrType.VV, units, from, to, "DlgV2VCorrelations")
        {
        }
    }
}
