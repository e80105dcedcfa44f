/*
 * Reference-table IDs; the two misspelled names are aliases of MachineRegime and MachineState.
 */
namespace Zenledor.VDEConnectivity
{
	public enum DiscreteTrendRefTableIDs
	{
		Undefined,
		MachineRegime,
		MachineState,
		ChannelValidity,
		MachinRegime = MachineRegime,
		MachinState = MachineState
	}
}
