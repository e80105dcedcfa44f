// Stand-in for the view objects' domain object type library (VO_DomainObjects), whose interop
// assembly is not here: only the members the callers use.
using System.Collections.Generic;

namespace VO_DomainObjects
{
	/// <summary>
	/// Keeps what is set on it, the waves and synchronisation waves by slot.
	/// </summary>
	public class CoAstdDict_OrbitClass : CoAstdDict_Orbit
	{
		private readonly Dictionary<int, IAstdDict_DataArray2> m_WaveData = new Dictionary<int, IAstdDict_DataArray2>();
		private readonly Dictionary<int, IAstdDict_SynhroWave_Data> m_SyncData = new Dictionary<int, IAstdDict_SynhroWave_Data>();

		public IAstdDict_PointProp2 Point { get; set; }
		public IAstdDict_WaveProp2 WaveProperties { get; set; }
		public VO_DataObjects.IAstdCommon_ObjectRefArray RunSpeedsData { get; set; }

		public void set_WaveData(int nSlot, IAstdDict_DataArray2 pVal)
		{
			m_WaveData[nSlot] = pVal;
		}

		public void set_SyncData(int nSlot, IAstdDict_SynhroWave_Data pVal)
		{
			m_SyncData[nSlot] = pVal;
		}

		/// <summary>
		/// The wave in slot nSlot, or null.
		/// </summary>
		public IAstdDict_DataArray2 get_WaveData(int nSlot)
		{
			IAstdDict_DataArray2 wave;
			m_WaveData.TryGetValue(nSlot, out wave);
			return wave;
		}

		/// <summary>
		/// The synchronisation wave in slot nSlot, or null.
		/// </summary>
		public IAstdDict_SynhroWave_Data get_SyncData(int nSlot)
		{
			IAstdDict_SynhroWave_Data wave;
			m_SyncData.TryGetValue(nSlot, out wave);
			return wave;
		}
	}
}
