/*
 * Named positions 0 to 4 for a point, from PointID to PointComment.
 */
namespace Zenledor.VDESrv.Operations.StoreInspection2DB
{
    enum MachinePointIndexes
    {
        PointID,
        ShortPointID,
        PointSettingID,
        PointNumber,
        PointComment,
    }
}
