/*
 * Structure kinds a client views: four base values and an unknown one; the remaining members alias
 * those values, so a switch cannot list an alias beside its base member.
 */
namespace Zenledor.VDEHModel
{
	/// <summary>
	/// Structure which client view now.
	/// </summary>
	public enum CurrentStructure
	{
		UnknownStructure   = -1,
		DevicesStructure   = 1,
		ElementModelsStructure = 2,
		MachineModelsStructure = 3,
		PlantStructure = 4,
		All = PlantStructure,
		AllCurrentStructure = PlantStructure,
		Hierarchy = PlantStructure,
		PLAN_SHOP_MACHINECONFIG = PlantStructure,
		VDETree = PlantStructure,
		CfgMachineModels = MachineModelsStructure,
		EditedActual = ElementModelsStructure,
		VDEDB = DevicesStructure,
		stCount = UnknownStructure,
	}
}
