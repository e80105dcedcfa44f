/*
 * Bundles the reference tables into one serializable object; each table field is public and starts
 * as a new instance, so none is null unless a caller assigns null.
 */
using System;
namespace Zenledor.VDEFacade
{
	[Serializable]
	public class RefTable
	{
		public RefTableDeviceTypes DeviceTypes = new RefTableDeviceTypes();
		public RefTableUnits UnitsTables = new RefTableUnits();
		public RefTableDirections DirectionTypes = new RefTableDirections();
		public RefTableAverages AverageTypes = new RefTableAverages();
		public RefTableSyncs SyncTypes = new RefTableSyncs();
		public RefTableWindows WindowTypes = new RefTableWindows();
		public RefTableMachineRegimes MachineRegimes = new RefTableMachineRegimes();
		public RefTableMachineStates MachineStates = new RefTableMachineStates();
		public RefTrsTypes TrsTypes = new RefTrsTypes();
		public RefTableDataObjects DataObjects = new RefTableDataObjects();
	}
}
