/*
 * Named positions 0 to 23: point fields take 0 to 5, channel fields 6 to 10 and long-signal fields
 * 11 to 23. Because values follow declaration order, adding a member to one group moves all later
 * groups.
 */
namespace Zenledor.VDESrv.Operations.StoreInspection2DB
{
    enum LSPtChParamMetaIndexes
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

        LSIdentifier,
        LSOrderNumer,
        LSName,
        LSComments,
        LSDataSize,
        LSDataType,
        LSLowFrequency,
        LSHighFrequency,
        LSSamples,
        LSParameterValueType,
        LSSignalType,
        LSUnitType,
        LSIsCalculated
    }
}
