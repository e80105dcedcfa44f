namespace Zenledor.VDECompare {
	using System;
	using VD = Zenledor.DomainObjects;

	/// <summary>
	/// Data transfer object used for store Orbit data.
	/// </summary>
	[Serializable]
	public class OrbitTransferDO : WaveOrbitTransferBaseDO {
		/// <summary>
		/// The descriptor instance is fixed for the object's lifetime; callers change its Waves and
		/// DataSource in place.
		/// </summary>
		private OrbitDescriptor m_OrbitDescriptor = new OrbitDescriptor();
		/// <summary>
		/// Orbit descriptor
		/// </summary>
		public OrbitDescriptor OrbitDescriptor {
			get { return m_OrbitDescriptor; }
		}

		/// <summary>
		/// Channels array of two channels(horizontal, vertical).
		/// </summary>
		private ChannelInfo[] m_Channels = { new ChannelInfo(), new ChannelInfo() };
		/// <summary>
		/// Always two entries; the loader picks the horizontal/vertical roles by each channel's
		/// Direction, not by index.
		/// </summary>
		public ChannelInfo[] Channels {
			get { return m_Channels; }
		}

	}
}
