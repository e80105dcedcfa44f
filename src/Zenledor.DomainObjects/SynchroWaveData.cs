using System;

namespace Zenledor.DomainObjects
{
	/// <summary>
	/// The marks of a tacho channel (synchronous wave): their resolution and their positions, as
	/// the server reads them from the database and the viewers load them.
	/// </summary>
	[Serializable]
	public class SynchroWaveData : ISynchroWaveData
	{
		private uint m_Resolution;
		private uint[] m_Values;

		public uint Resolution
		{
			get { return m_Resolution; }
			set { m_Resolution = value; }
		}

		public uint[] Values
		{
			get { return m_Values; }
			set { m_Values = value; }
		}
	}
}
