// Stand-in for the view objects' domain object type library (VO_DomainObjects), whose interop
// assembly is not here: only the members the callers use.
namespace VO_DomainObjects
{
	/// <summary>
	/// An orbit: the point and wave settings, the waves of its channels (slots 1 and 2), the
	/// synchronisation waves (slots from 1) and the run speeds.
	/// </summary>
	public interface IAstdDict_Orbit2
	{
		IAstdDict_PointProp2 Point { get; set; }
		IAstdDict_WaveProp2 WaveProperties { get; set; }
		VO_DataObjects.IAstdCommon_ObjectRefArray RunSpeedsData { get; set; }
		void set_WaveData(int nSlot, IAstdDict_DataArray2 pVal);
		void set_SyncData(int nSlot, IAstdDict_SynhroWave_Data pVal);
	}
}
