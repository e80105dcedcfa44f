/*
 * Named positions 0 to 19. Point fields 0 to 5 and channel fields 6 to 10 match
 * LSPtChParamMetaIndexes; parameter fields then take 11 to 19.
 */
namespace Zenledor.VDESrv.Operations.StoreInspection2DB
{
	enum MachineTachoSAUIndexes
	{
		PtIdentifier,
		PtShortId,
		PtNumber,
		PtName,
		PtSuffix,
		PtComment,

		ChIdentifier,
		ChOrderNumer,
		ChDirection,
		ChSyncroId,
        ChName,

		ParamIdentifier,
		ParamOrderNumer,
		ParamName,
		ParamComments,
		ParamSignalType,
		ParamDataSize,
		ParamDataType,
        ParamIsCalculated,
        ParamUnitType,
	}
}
