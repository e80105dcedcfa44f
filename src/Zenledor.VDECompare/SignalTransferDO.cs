namespace Zenledor.VDECompare {
	using System;
	using System.Collections.Generic;
	using VD = Zenledor.DomainObjects;

	/// <summary>
	/// Data transfer object used for store Signal (wave) data: one channel's wave with the point's
	/// bands, bearings and gearings, so the signal viewer can show them.
	/// </summary>
	[Serializable]
	public class SignalTransferDO : WaveOrbitTransferBaseDO {
		/// <summary>
		/// Band with its alarm and warning levels.
		/// </summary>
		[Serializable]
		public class BandPropBase {
			private float m_AlarmLevel;
			public float AlarmLevel {
				get { return m_AlarmLevel; }
				set { m_AlarmLevel = value; }
			}

			private float m_WarningLevel;
			public float WarningLevel {
				get { return m_WarningLevel; }
				set { m_WarningLevel = value; }
			}
		}

		/// <summary>
		/// Absolute band.
		/// </summary>
		[Serializable]
		public class AbsBandProp : BandPropBase {
			private VD.BandProperties m_Properties = new VD.BandProperties();
			public VD.BandProperties Properties {
				get { return m_Properties; }
				set { m_Properties = value; }
			}
		}

		/// <summary>
		/// Band relative to a rotation: relative (true) or tachometer (false) band.
		/// </summary>
		[Serializable]
		public class RelBandProp : BandPropBase {
			private VD.RelBandProperties m_Properties = new VD.RelBandProperties();
			public VD.RelBandProperties Properties {
				get { return m_Properties; }
				set { m_Properties = value; }
			}

			private int m_RotationNumber;
			public int RotationNumber {
				get { return m_RotationNumber; }
				set { m_RotationNumber = value; }
			}

			public RelBandProp(bool relative) {
				m_Properties.BandType = relative ? VD.BandTypes.Relative : VD.BandTypes.Tachometer;
			}
		}

		/// <summary>
		/// Rolling bearing with the rotation it turns with.
		/// </summary>
		[Serializable]
		public class RollingBearingProp {
			private VD.RollingBearingProperties m_Properties = new VD.RollingBearingProperties();
			public VD.RollingBearingProperties Properties {
				get { return m_Properties; }
				set { m_Properties = value; }
			}

			private int m_RotationNumber;
			public int RotationNumber {
				get { return m_RotationNumber; }
				set { m_RotationNumber = value; }
			}
		}

		/// <summary>
		/// Gearing with the rotation it turns with.
		/// </summary>
		[Serializable]
		public class GearingProp {
			private VD.GearingProperties m_Properties = new VD.GearingProperties();
			public VD.GearingProperties Properties {
				get { return m_Properties; }
				set { m_Properties = value; }
			}

			private int m_RotationNumber;
			public int RotationNumber {
				get { return m_RotationNumber; }
				set { m_RotationNumber = value; }
			}
		}

		private SignalDescriptor m_SignalDescriptor = new SignalDescriptor();
		/// <summary>
		/// Signal descriptor
		/// </summary>
		public SignalDescriptor SignalDescriptor {
			get { return m_SignalDescriptor; }
		}

		private ChannelInfo m_Channel = new ChannelInfo();
		/// <summary>
		/// Channel of the signal
		/// </summary>
		public ChannelInfo Channel {
			get { return m_Channel; }
		}

		private List<BandPropBase> m_BandPropCollection = new List<BandPropBase>();
		public List<BandPropBase> BandPropCollection {
			get { return m_BandPropCollection; }
		}

		private List<RollingBearingProp> m_BearingPropCollection = new List<RollingBearingProp>();
		public List<RollingBearingProp> BearingPropCollection {
			get { return m_BearingPropCollection; }
		}

		private List<GearingProp> m_GearingPropCollection = new List<GearingProp>();
		public List<GearingProp> GearingPropCollection {
			get { return m_GearingPropCollection; }
		}
	}
}
