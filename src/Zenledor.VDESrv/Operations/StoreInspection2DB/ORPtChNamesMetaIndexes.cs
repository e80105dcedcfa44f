/*
 * A single named position, PtName, whose value is 0.
 */
namespace Zenledor.VDESrv.Operations.StoreInspection2DB
{
    enum ORPtChNamesMetaIndexes
    {
        PtName
    }
}
