/*
 * Fixed after construction: the resolution and the sample array are stored once and exposed
 * read-only, but the array reference is kept as passed, so its elements stay writable.
 */
using System;
using System.Runtime.InteropServices;

namespace Zenledor.VD_SCADA_Facade
{
	[ClassInterface(ClassInterfaceType.AutoDual)]
	[Guid("56AD9AD7-1DB7-42ec-8E76-618CD33438C4")]
	[Serializable]
	public class SyncWaveData
	{
		public SyncWaveData(uint resolution, uint[] data)
		{
			m_Resolution = resolution;
			m_Data = data;
		}

		public uint Resolution
		{
			get { return m_Resolution; }
		}

		public uint[] Data
		{
			get { return m_Data; }
		}

		private readonly uint m_Resolution;
		private readonly uint[] m_Data;
	}
}
