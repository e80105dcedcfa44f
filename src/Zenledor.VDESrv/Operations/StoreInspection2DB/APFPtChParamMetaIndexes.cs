/*
 * Named positions 0 to 7: four point fields followed by four channel fields, valued by declaration
 * order.
 */
namespace Zenledor.VDESrv.Operations.StoreInspection2DB
{
    enum APFPtChParamMetaIndexes
    {
        PtIdentifier,
        PtShortId,
        PtNumber,
        PtName,

        ChIdentifier,
        ChOrderNumer,
        ChDirection,
        ChSyncroId
    }
}
