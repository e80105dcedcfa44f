/*
 * Calculation modes for machine formulas. Undefined is 0 and is therefore the default.
 */
namespace Zenledor.VDESrv.FormulasNS
{
    public enum MachineFormulasCalcModes { Undefined, Real, Test }
}
