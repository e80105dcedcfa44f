/*
 * Serializable data holder for wave and orbit transfer: a time stamp, the machine point with its
 * path, and a list of rotation entries, plus nested types for wave and channel data. Most
 * reference fields start as new objects, so a fresh instance is filled by mutating nested
 * properties. Getter-only properties such as Point, Wave, MachinePath and RotationInfoCollection
 * can't be replaced. WaveData, SynchroWaveData and the strings start null. OVODataLoader reads the
 * machine point, model point properties, DateTime and rotation list when filling the orbit view.
 */
namespace Zenledor.VDECompare {
	using System;
	using VD1 = Zenledor.DomainObjects;
	using System.Collections.Generic;

	/// <summary>
	/// Summary description for WaveOrbitTransferBaseDO.
	/// </summary>
	[Serializable]
	public class WaveOrbitTransferBaseDO {
		/// <summary>
		/// Wave Info request between initalize and finalize
		/// </summary>
		[Serializable]
		public class WaveInfo  {
			private VD1.WaveProperties m_WaveProperties = new VD1.WaveProperties();
			public VD1.WaveProperties Properties {
				get { return m_WaveProperties; }
				set { m_WaveProperties = value; }
			}

			/// <summary>
			/// Stays null until set. OVODataLoader reads its AsFloat data for both orbit channels.
			/// </summary>
			private VD1.IWaveData m_WaveData;

			public VD1.IWaveData WaveData {
				get { return m_WaveData; }
				set { m_WaveData = value; }
			}

		}
	
		/// <summary>
		/// Channel Info between initalize and finalize
		/// </summary>
		[Serializable]
		public class ChannelInfo {
			private WaveInfo m_Wave = new WaveInfo();
			public WaveInfo Wave {
				get { return m_Wave; }
			}

			private VD1.ChannelProperties m_ChannelProperties = new VD1.ChannelProperties();

			public VD1.ChannelProperties Properties {
				get { return m_ChannelProperties; }
				set { m_ChannelProperties = value; }
			}
		}

		//date time
		private DateTime m_DateTime;
		
		/// <summary>
		/// Defaults to DateTime.MinValue until set. OVODataLoader stamps each wave array with it.
		/// </summary>
		public DateTime DateTime {
			get { return m_DateTime; }
			set { m_DateTime = value; }
		}

		private MachinePointInfo m_Point = new MachinePointInfo();
		/// <summary>
		/// Machine point info
		/// </summary>
		public MachinePointInfo Point {
			get { return m_Point; }
		}

		/// <summary>
		/// machine point info between initalize and finalize
		/// </summary>
		[Serializable]
		public class MachinePointInfo {
			private  VD1.Machine m_Machine = new VD1.Machine();
			public  VD1.Machine Machine {
				get { return m_Machine; }
				set { m_Machine = value; }
			}
			private  VD1.MachineElement m_MachineElement = new VD1.MachineElement();
			public  VD1.MachineElement MachineElement {
				get { return m_MachineElement; }
				set { m_MachineElement = value; }
			}

			private VD1.MachinePoint m_MachinePoint = new VD1.MachinePoint();
			public VD1.MachinePoint MachinePoint {
				get { return m_MachinePoint; }
				set { m_MachinePoint = value; }
			}
			private VD1.ModelPointProperties  m_ModelPointProperties = new VD1.ModelPointProperties();
			public VD1.ModelPointProperties  ModelPointProperties {
				get { return m_ModelPointProperties; }
				set { m_ModelPointProperties = value; }
			}

			private MachinePath m_MachinePath = new MachinePath();		
			public MachinePath MachinePath{
				get{ return m_MachinePath;}
			}

		}
		/// <summary>
		/// path used for create machine point info
		/// </summary>
		[Serializable]
		public class MachinePath{
			private string m_WorkShopFullName;
			public string WorkShopFullName{
				get{return m_WorkShopFullName;}
				set{m_WorkShopFullName = value;}
			}

			/// <summary>
			/// The three numbers default to 0 until set.
			/// </summary>
			private uint m_OrganizationNumber;
			public uint OrganizationNumber{
				get{return m_OrganizationNumber;}
				set{m_OrganizationNumber = value;}
			}

			private uint m_PlantNumber;
			public uint PlantNumber{
				get{return m_PlantNumber;}
				set{m_PlantNumber = value;}
			}
			private uint m_WorkShopNumber;
			public uint WorkShopNumber{
				get{return m_WorkShopNumber;}
				set{m_WorkShopNumber = value;}
			}
		}

		///serialization class
		[Serializable]
		public class RotationInfo {
			private string m_RotationName;
			public string RotationName {
				get { return m_RotationName; }
				set { m_RotationName = value; }
			}

			/// <summary>
			/// Set true only by the RotationValue setter and never cleared, so assigning 0 still
			/// counts as a value. The default false means no value was ever assigned.
			/// </summary>
			private bool m_HasValue;
			public bool HasValue() {
				return m_HasValue;
			}

			private float m_RotationValue;
			public float RotationValue {
				get { return m_RotationValue; }
				set { m_HasValue = true;  m_RotationValue = value; }
			}

			/// <summary>
			/// OVODataLoader uses this as the description ident and, for rotations with sync data,
			/// as the tacho number.
			/// </summary>
			private int m_RotationNumber;
			public int RotationNumber {
				get  { return m_RotationNumber; }
				set { m_RotationNumber = value; }
			}

			/// <summary>
			/// Null means OVODataLoader adds no sync data slot for this rotation.
			/// </summary>
			private VD1.ISynchroWaveData m_SynchroWaveData;
			public VD1.ISynchroWaveData SynchroWaveData {
				get { return m_SynchroWaveData; }
				set { m_SynchroWaveData = value; }
			}
		}

		/// <summary>
		/// List order is the order in which OVODataLoader numbers sync slots and adds run-speed
		/// parameters.
		/// </summary>
		private List<RotationInfo> m_RotationInfoCollection = new List<RotationInfo>();
		public List<RotationInfo> RotationInfoCollection {
			get { return m_RotationInfoCollection; }
		}

	}
}
