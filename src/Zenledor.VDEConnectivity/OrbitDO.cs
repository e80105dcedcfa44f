/*
 * Objects that carry per-channel orbit data, keyed by a ushort channel number: waveforms,
 * synchronous waveforms, rotation frequencies and tacho unit types. OrbitDO holds these.
 * OnlineDeviceInspectionDO adds device and inspection state, and OrbitCOM_DO exposes COM setters
 * that fill the base dictionaries. Each constructor passes a ConversionTypes value down to
 * OrbitDO, which keeps it in m_SuccessorType. Every inspection property then calls
 * TestConversionPossibility, which throws when that stored type ranks below
 * AsOnlineDeviceInspectionDO. An object built as a plain orbit can therefore never use the
 * inspection members, even through a derived class.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Zenledor.DomainObjects;
using System;
using Zenledor.VDEFacade;

namespace Zenledor.VDEConnectivity
{
    [Serializable]
    public class OrbitDO : BaseDO
    {
        /// <summary>
        /// {0} is filled with the full type name in TestConversionPossibility.
        /// </summary>
        protected const string CONVERSION_ERROR = "OrbitDO: Невозможно объект привести к типу {0}.";

        protected SortedDictionary<ushort, float[]> m_Wave;
        protected SortedDictionary<ushort, SyncWaveData> m_SyncWave;
        protected SortedDictionary<ushort, float> m_RotationFrequencies;
        protected Dictionary<ushort, UnitTypes> m_TachoChannelUnitTypes;
        /// <summary>
        /// Set once through the constructor chain; it decides whether the inspection members of
        /// derived classes are usable.
        /// </summary>
        protected readonly ConversionTypes m_SuccessorType;
        /// <summary>
        /// Local time at construction; setDateTime in OrbitCOM_DO replaces it with a UTC-kind
        /// value.
        /// </summary>
        protected DateTime m_DateTime = DateTime.Now;

        /// <summary>
        /// All four dictionaries start empty, so the COM setters can index into them at once. The
        /// public setters below can later replace any of them with null.
        /// </summary>
        protected OrbitDO(ConversionTypes successorType)
        {
            m_SuccessorType = successorType;
            m_Wave = new SortedDictionary<ushort, float[]>();
            m_SyncWave = new SortedDictionary<ushort, SyncWaveData>();
            m_RotationFrequencies = new SortedDictionary<ushort, float>();
            m_TachoChannelUnitTypes = new Dictionary<ushort, UnitTypes>();
        }

        public OrbitDO()
            : this(ConversionTypes.AsOrbitDO)
        {
        }



        public DateTime DateTime
        {
            get { return m_DateTime; }
            set { m_DateTime = value; }
        }

        public SortedDictionary<ushort, float[]> Wave
        {
            get { return m_Wave; }
            set { m_Wave = value; }
        }

        public SortedDictionary<ushort, SyncWaveData> SyncWave
        {
            get { return m_SyncWave; }
            set { m_SyncWave = value; }
        }

        public SortedDictionary<ushort, float> RotationFrequencies
        {
            get { return m_RotationFrequencies; }
            set { m_RotationFrequencies = value; }
        }

        public Dictionary<ushort, UnitTypes> TachoChannelUnitTypes
        {
            get { return m_TachoChannelUnitTypes; }
            set { m_TachoChannelUnitTypes = value; }
        }

        public ConversionTypes SuccessorType
        {
            get { return m_SuccessorType; }
        }


        /// <summary>
        /// Does nothing here, so a plain OrbitDO never throws; OnlineDeviceInspectionDO overrides
        /// it.
        /// </summary>
        protected virtual void TestConversionPossibility()
        {
        }


        /// <summary>
        /// Only three distinct values exist, 0, 1 and 2 in declaration order. Default, Unknown and
        /// OA20OrSCU equal AsOrbitDO, and Device1410 and SKF1410 equal AsOnlineDeviceInspectionDO.
        /// The &gt;= and &lt; checks in OnlineDeviceInspectionDO rely on this order, so inserting a
        /// member would change which objects may use inspection data.
        /// </summary>
        public enum ConversionTypes
        {
            AsOrbitDO,
            AsOnlineDeviceInspectionDO,
            AsOrbitCOM_DO,
            Default = AsOrbitDO,
            Unknown = AsOrbitDO,
            OA20OrSCU = AsOrbitDO,
            Device1410 = AsOnlineDeviceInspectionDO,
            SKF1410 = AsOnlineDeviceInspectionDO
        }
    }


    [Serializable]
    public class SyncWaveData
    {
        /// <summary>
        /// Keeps the array reference it was given, so later changes to the caller's array show
        /// through Data.
        /// </summary>
        private readonly uint m_Resolution;
        private readonly uint[] m_Data;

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
    }


    [Serializable]
    public class OnlineDeviceInspectionDO: OrbitDO
    {
        private DataSourceTypes m_DeviceType;
        private uint m_DeviceNumber;
        private MachineRegimeTypes m_MachineRegime;
        private ushort m_InspectionStatus;
        private ushort m_ConnectionStatus;
        private Dictionary<ushort, ChannelStateTypes> m_VibroChannelStates;
        private Dictionary<ushort, OnlineDeviceInspVibroChannelDO> m_VibroChannels;
        private Dictionary<ushort, ChannelStateTypes> m_TachoChannelStates;

        public OnlineDeviceInspectionDO()
            : this(ConversionTypes.AsOnlineDeviceInspectionDO)
        {
        }

        /// <summary>
        /// Example: new OrbitCOM_DO() passes AsOrbitCOM_DO (2), which is &gt;= 1, so the three
        /// channel dictionaries are created. new OrbitCOM_DO(ConversionTypes.AsOrbitDO) passes 0,
        /// so they stay null and every property below throws. The status fields get their defaults
        /// either way.
        /// </summary>
        protected OnlineDeviceInspectionDO(ConversionTypes successorType)
            : base(successorType)
        {
            m_DeviceType = DataSourceTypes.Unknown;
            m_MachineRegime = MachineRegimeTypes.Unknown;
            m_DeviceNumber = 0;
            m_InspectionStatus = 1;
            m_ConnectionStatus = 0;

            if (successorType >= ConversionTypes.AsOnlineDeviceInspectionDO)
            {
                m_VibroChannelStates = new Dictionary<ushort, ChannelStateTypes>();
                m_VibroChannels = new Dictionary<ushort, OnlineDeviceInspVibroChannelDO>();
                m_TachoChannelStates = new Dictionary<ushort, ChannelStateTypes>();
            }
            else
            {
                m_VibroChannelStates = null;
                m_VibroChannels = null;
                m_TachoChannelStates = null;
            }
        }


        /// <summary>
        /// Every property here checks the successor type on both get and set, so even reading a
        /// default value throws on an object built as a plain orbit.
        /// </summary>
        public DataSourceTypes DeviceType
        {
            get
            {
                TestConversionPossibility();
                return m_DeviceType;
            }
            set
            {
                TestConversionPossibility();
                m_DeviceType = value;
            }
        }

        public uint DeviceNumber
        {
            get
            {
                TestConversionPossibility();
                return m_DeviceNumber;
            }
            set
            {
                TestConversionPossibility();
                m_DeviceNumber = value;
            }
        }

        public MachineRegimeTypes MachineRegime
        {
            get
            {
                TestConversionPossibility();
                return m_MachineRegime;
            }
            set
            {
                TestConversionPossibility();
                m_MachineRegime = value;
            }
        }

        public ushort InspectionStatus
        {
            get
            {
                TestConversionPossibility();
                return m_InspectionStatus;
            }
            set
            {
                TestConversionPossibility();
                m_InspectionStatus = value;
            }
        }

        public ushort ConnectionStatus
        {
            get
            {
                TestConversionPossibility();
                return m_ConnectionStatus;
            }
            set
            {
                TestConversionPossibility();
                m_ConnectionStatus = value;
            }
        }

        /// <summary>
        /// When the successor type allows access, this starts as an empty dictionary; the setter
        /// can replace it with null.
        /// </summary>
        public Dictionary<ushort, ChannelStateTypes> VibroChannelStates
        {
            get
            {
                TestConversionPossibility();
                return m_VibroChannelStates;
            }
            set
            {
                TestConversionPossibility();
                m_VibroChannelStates = value;
            }
        }

        public Dictionary<ushort, OnlineDeviceInspVibroChannelDO> VibroChannels
        {
            get
            {
                TestConversionPossibility();
                return m_VibroChannels;
            }
            set
            {
                TestConversionPossibility();
                m_VibroChannels = value;
            }
        }

        public Dictionary<ushort, ChannelStateTypes> TachoChannelStates
        {
            get
            {
                TestConversionPossibility();
                return m_TachoChannelStates;
            }
            set
            {
                TestConversionPossibility();
                m_TachoChannelStates = value;
            }
        }



        #region Реализация OrbitDO
        /// <summary>
        /// Throws a plain Exception whose message names OnlineDeviceInspectionDO, for any successor
        /// type below AsOnlineDeviceInspectionDO.
        /// </summary>
        protected override void TestConversionPossibility()
        {
            if (m_SuccessorType < ConversionTypes.AsOnlineDeviceInspectionDO)
                throw new Exception(string.Format(CONVERSION_ERROR, typeof(OnlineDeviceInspectionDO).FullName));
        }
        #endregion
    }


    [ComVisible(true), ClassInterface(ClassInterfaceType.None), Guid("448076FD-B92E-4995-91E1-0FBE34D96111")]
    [Serializable]
    public class OrbitCOM_DO: OnlineDeviceInspectionDO, IOrbitCOM_DO
    {
        public OrbitCOM_DO()
            : this(ConversionTypes.AsOrbitCOM_DO)
        {
        }

        /// <summary>
        /// Public, so a caller can pass AsOrbitDO and get a COM object whose inspection members all
        /// throw.
        /// </summary>
        public OrbitCOM_DO(ConversionTypes successorType)
            : base(successorType)
        {
        }


        #region IOrbitCOM_DO Members
        /// <summary>
        /// Resets the time to local now and swaps in new empty wave, sync wave and rotation
        /// frequency dictionaries. TachoChannelUnitTypes and the inspection fields are left as they
        /// are. Dictionaries fetched through the properties before Clear keep the old data.
        /// </summary>
        void IOrbitCOM_DO.Clear()
        {
            m_DateTime = DateTime.Now;
            m_Wave = new SortedDictionary<ushort, float[]>();
            m_SyncWave = new SortedDictionary<ushort, SyncWaveData>();
            m_RotationFrequencies = new SortedDictionary<ushort, float>();
        }

        void IOrbitCOM_DO.setDateTime(long ftValue)
        {
            // The value is a FILETIME, 100 ns ticks since 1601 UTC. The result has Kind Utc,
            // unlike the local DateTime.Now set by Clear and the initializer. A negative or
            // out-of-range value makes FromFileTimeUtc throw ArgumentOutOfRangeException.
            m_DateTime = DateTime.FromFileTimeUtc(ftValue);
        }

        void IOrbitCOM_DO.setWaveData(ushort channelNumber, float[] data)
        {
            // The indexer adds a new channel or overwrites an existing one, keeping the caller's
            // array reference.
            m_Wave[channelNumber] = data;
        }

        void IOrbitCOM_DO.setSyncWaveData(ushort channelNumber, uint resolution, uint[] data)
        {
            // A repeated channel number replaces the earlier entry with a fresh SyncWaveData.
            m_SyncWave[channelNumber] = new SyncWaveData(resolution, data);
        }

        void IOrbitCOM_DO.setRotationFrequencies(ushort channelNumber, float rf)
        {
            m_RotationFrequencies[channelNumber] = rf;
        }
        #endregion
    }


    [Serializable]
    public class OnlineDeviceInspVibroChannelDO
    {
        private IList<KeyValuePair<ParameterProperties, OnlineDeviceParamDO>> m_Params;
        private WaveProperties m_WaveProps;
        private float m_KoeffA;
        private float m_KoeffB;

        public OnlineDeviceInspVibroChannelDO()
        {
            m_WaveProps = new WaveProperties();
            // An empty array behind IList is fixed-size, so Add on Params throws
            // NotSupportedException; assign a new list through the setter instead.
            m_Params = new KeyValuePair<ParameterProperties, OnlineDeviceParamDO>[0];
        }



        public IList<KeyValuePair<ParameterProperties, OnlineDeviceParamDO>> Params
        {
            get { return m_Params; }
            set { m_Params = value; }
        }

        public WaveProperties WaveProps
        {
            get { return m_WaveProps; }
            set { m_WaveProps = value; }
        }

        public float KoeffA
        {
            get { return m_KoeffA; }
            set { m_KoeffA = value; }
        }

        public float KoeffB
        {
            get { return m_KoeffB; }
            set { m_KoeffB = value; }
        }
    }
}
