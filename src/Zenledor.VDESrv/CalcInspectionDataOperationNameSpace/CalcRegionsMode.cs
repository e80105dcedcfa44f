/*
 * Chooses what is calculated: everything, parameters only, or machine formulas only. All is 0.
 */
namespace Zenledor.VDESrv.CalcInspectionDataOperationNameSpace
{
    enum CalcRegionsMode { All, ParametersOnly, MachineFormulasOnly }
}
