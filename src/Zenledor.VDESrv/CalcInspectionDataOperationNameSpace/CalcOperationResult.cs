/*
 * Results of a calculation. Error is a second name for WasErrors, so the two compare equal and
 * both are 0.
 */
namespace Zenledor.VDESrv.CalcInspectionDataOperationNameSpace
{
	enum CalcOperationResult {WasErrors, Calculated, NotCalculated, Error = WasErrors}
}
