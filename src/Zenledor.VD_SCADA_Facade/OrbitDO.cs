/*
 * Holds one orbit result as a serializable, COM-dual object: a timestamp plus four sorted
 * dictionaries holding float waves, ushort waves, SyncWaveData entries and single floats, each
 * keyed by a ushort. Each dictionary starts empty, and its setter can replace it whole.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Zenledor.VD_SCADA_Facade
{
	[ClassInterface(ClassInterfaceType.AutoDual)]
	[Guid("40E020EC-7705-4621-A095-53191B05389A")]
	[Serializable]
	public class OrbitDO
	{
		#region DateTime
		/// <summary>
		/// Stays DateTime.MinValue until a producer sets it.
		/// </summary>
		private DateTime m_DateTime = DateTime.MinValue;

		public DateTime DateTime
		{
			get {return m_DateTime;}
			set { m_DateTime = value;}
		}
		#endregion

		#region WaveAsFloat
		/// <summary>
		/// SortedDictionary enumerates in ascending key order, so consumers see entries ordered by
		/// their ushort key.
		/// </summary>
		private SortedDictionary<ushort, float[]> m_WaveAsFloat = new SortedDictionary<ushort, float[]>();

		public SortedDictionary<ushort, float[]> WaveAsFloat
		{
			get {return m_WaveAsFloat;}
			set { m_WaveAsFloat = value;}
		}
		#endregion

		#region WaveAsWord
		private SortedDictionary<ushort, ushort[]> m_WaveAsWord = new SortedDictionary<ushort, ushort[]>();

		public SortedDictionary<ushort,ushort[]> WaveAsWord
		{
			get {return m_WaveAsWord;}
			set { m_WaveAsWord = value;}
		}
		#endregion
		
		#region SyncWave
		private SortedDictionary<ushort, SyncWaveData> m_SyncWave = new SortedDictionary<ushort, SyncWaveData>();

		public SortedDictionary<ushort, SyncWaveData> SyncWave
		{
			get {return m_SyncWave;}
			set { m_SyncWave = value;}
		}
		#endregion

		#region RP_Hz
		private SortedDictionary<ushort, float> m_RP_Hz = new SortedDictionary<ushort, float>();

		public SortedDictionary<ushort, float> RP_Hz
		{
			get {return m_RP_Hz;}
			set { m_RP_Hz = value;}
		}
		#endregion
	}
}
