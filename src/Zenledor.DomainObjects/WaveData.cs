using System;

namespace Zenledor.DomainObjects
{
	/// <summary>
	/// The samples of one wave as the client carries them between views (compare windows,
	/// clipboard): it keeps what is set on it.
	/// </summary>
	[Serializable]
	public class WaveData : IWaveData
	{
		private ushort[] m_AsWord;
		private float[] m_AsFloat;
		private float m_A;
		private float m_B;

		public ushort[] AsWord
		{
			get { return m_AsWord; }
			set { m_AsWord = value; }
		}

		public float[] AsFloat
		{
			get { return m_AsFloat; }
			set { m_AsFloat = value; }
		}

		public float A
		{
			get { return m_A; }
			set { m_A = value; }
		}

		public float B
		{
			get { return m_B; }
			set { m_B = value; }
		}
	}
}
