/*
 * Named positions 0 to 5, from device type through compatible number, valued by declaration order.
 */
namespace Zenledor.VDESrv.Operations.StoreInspection2DB
{
    enum DevChanneIndexes
    {
        DeviceTypeID,
        DeviceModelID,
        PointID,
        ChannelID,
        ChannelNumber,
        CompatibleNumber,
    }
}
