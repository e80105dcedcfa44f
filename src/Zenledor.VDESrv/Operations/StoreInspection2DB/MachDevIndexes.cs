/*
 * Two named positions: DeviceModelID is 0 and LogicalNumber is 1, the reverse of LogicalNumber's
 * place in DevByMachineIndexes.
 */
namespace Zenledor.VDESrv.Operations.StoreInspection2DB
{
    enum MachDevIndexes
    {
        DeviceModelID,
        LogicalNumber,
    }
}
