/*
 * Three results a calculation can report. WasErrors is 0, so a value that was never set reads as
 * WasErrors.
 */
namespace Zenledor.VDESrv.CalcFastTrendDataOperationNameSpace
{
	enum CalcOperationResult {WasErrors, Calculated, NotCalculated}
}
