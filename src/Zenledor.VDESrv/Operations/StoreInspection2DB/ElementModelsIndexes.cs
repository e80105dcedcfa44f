/*
 * A single named position, ElementModelId, whose value is 0.
 */
namespace Zenledor.VDESrv.Operations.StoreInspection2DB
{
    enum ElementModelsIndexes
    {
        ElementModelId
    }
}
