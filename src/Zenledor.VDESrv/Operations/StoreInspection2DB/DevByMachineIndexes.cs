/*
 * Two named positions: LogicalNumber is 0 and MachineID is 1.
 */
namespace Zenledor.VDESrv.Operations.StoreInspection2DB
{
	enum DevByMachineIndexes
	{
		LogicalNumber, MachineID
	}
}
