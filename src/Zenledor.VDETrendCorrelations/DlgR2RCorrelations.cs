using System;
using Zenledor.VDEFacade;
using Zenledor.VDEHModel;

namespace Zenledor.VDETrendCorrelations
{
    /// <summary>
    /// The table of correlations between the regime parameters of a machine.
    /// </summary>
    internal class DlgR2RCorrelations : CorrelationsTableForm
    {
        public DlgR2RCorrelations(MachineNode machineNode, RefTableUnits units,
                                  DateTime from, DateTime to)
            : base(machineNode, CorrType.RR, units, from, to, "DlgR2RCorrelations")
        {
        }
    }
}
