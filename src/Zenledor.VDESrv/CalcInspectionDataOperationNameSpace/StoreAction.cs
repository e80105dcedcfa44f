/*
 * Four storage actions. Leave is 0, so a value that was never set means Leave.
 */
namespace Zenledor.VDESrv.CalcInspectionDataOperationNameSpace
{
    enum StoreAction { Leave, Insert, Delete, Update }
}
