/*
 * Named positions 0 to 8 for machine fields, from Identifier through MachModelID.
 */
namespace Zenledor.VDESrv.Operations.StoreInspection2DB
{
    enum MachineMetaIndexes
    {
        Identifier,
        OrderNumer,
        Number,
        SerialNumber,
        Name,
        Comments,
        ShortID,
        MustSend,
        MachModelID
    }
}
