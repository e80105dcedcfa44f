/*
 * Exposes parameter descriptions, parameter trends, trend sets and a manager to automation clients
 * through COM. VdfParameterProperties holds a parameter description that Initialize or
 * InitializePhase fills in. It defines an ordering, and an equality and hash based on that
 * ordering: non-word parameters are ordered by tag, and word parameters by their properties and
 * then by their excluded bands. VdfManager and VdfParameterTrend keep an IVdfAdapter given to
 * Initialize and pass their adapter-backed queries to it, so Initialize must run before those
 * members are read.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Runtime.InteropServices;
using Zenledor.DomainObjects;
using Zenledor.TagConversionUtilsLib;

namespace Zenledor.VDFObjects
{
	/// <summary>
	/// Every COM-facing property is read-only. The state changes only through the non-COM methods
	/// Initialize, InitializePhase, SetTachoPointNumber and AddExcludedBand.
	/// </summary>
	[Guid("F22958D5-CDC0-4427-8DB2-39204519B1ED"),
	ClassInterface(ClassInterfaceType.AutoDispatch),
    ComVisible(true)]
	public class VdfParameterProperties : IComparable<VdfParameterProperties>, IEquatable<VdfParameterProperties>
	{
		#region Fields
        private long m_Tag;
		private string m_Name = "";
        private UnitTypes m_UnitType = UnitTypes.utNone;
		private bool m_IsCalculated = false;
        private SignalTypes m_SignalType = SignalTypes.stNone;
        private ValueTypes m_ValueType = ValueTypes.vtNone;
        /// <summary>
        /// The defaults are band type ptWordParam and m_IsWordParam true, so an object that was
        /// never initialized orders and compares as a word parameter.
        /// </summary>
        private BandTypes m_BandType = BandTypes.ptWordParam;
		private float m_LowBandRange = 0.0F;
		private float m_HighBandRange = 0.0F;
        private int m_RotationNumber;
		private float m_RotationCoeff;
		private bool m_IsPhase = false;
        /// <summary>
        /// This stays null until AddExcludedBand accepts its first band. After that the list is
        /// never empty, so null is the only way "no excluded bands" is represented.
        /// </summary>
        private List<object> m_ExcludedBands = null;
		/// <summary>
		/// This is a COM view of m_ExcludedBands. It is built on the first read of ExcludedBands
		/// and then reused for later reads.
		/// </summary>
		private VdfObjectCollection m_ExcludedBandsCollection = null;
        private bool m_IsWordParam = true;
		#endregion

		#region Properties

		public long Tag
		{
			get { return m_Tag; }
		}

        public string StrTag
        {
            get
            {
                string strTag = "";
                // Returns an empty string when the tag equals TagConverter.Invalid_Tag_Value, and
                // the converter's text form of the tag otherwise.
                if (m_Tag != TagConverter.Invalid_Tag_Value)
                {
                    strTag = TagConverter.IntTag2StrTag(m_Tag);
                }
                return strTag;
            }
        }

		public string Name
		{
			[return: MarshalAs(UnmanagedType.BStr)]
			get { return m_Name; }
		}

		public int Unit
		{
            // The enum-valued fields are exposed as int for automation clients. InitializePhase
            // casts these ints back to the enums when it copies another object.
            get { return Convert.ToInt32(m_UnitType); }
		}

		public bool IsCalculated
		{
			get { return m_IsCalculated; }
		}

		public int SignalType
		{
            get { return Convert.ToInt32(m_SignalType); }
		}

		public int ValueType
		{
            get { return Convert.ToInt32(m_ValueType); }
		}

		public int BandType
		{
            get { return Convert.ToInt32(m_BandType); }
		}

		public float LowBandRange
		{
			get { return m_LowBandRange; }
		}

		public float HighBandRange
		{
			get { return m_HighBandRange; }
		}

		public int RotationNumber
		{
			get { return m_RotationNumber; }
		}

		public float RotationCoeff
		{
			get { return m_RotationCoeff; }
		}

		public bool IsPhase
		{
			get { return m_IsPhase; }
		}

		public object ExcludedBands
		{
			// Returns null when no excluded band has been added. Otherwise it returns the
			// collection, marshaled as IDispatch.
			[return: MarshalAs(UnmanagedType.IDispatch)]
			get
			{
				if(m_ExcludedBandsCollection == null && m_ExcludedBands != null)
				{
					m_ExcludedBandsCollection = new VdfObjectCollection();
					m_ExcludedBandsCollection.Initialize(m_ExcludedBands);
				}
				return m_ExcludedBandsCollection;
			}
		}
		#endregion

		// Interface
		[ComVisible(false)]
        public bool Initialize(long tag, string name, UnitTypes unitType, bool isCalculated, SignalTypes signalType, ValueTypes valueType, BandTypes bandType, float lowBandRange, float highBandRange, int rotationNumber, float rotationCoeff, bool isPhase, bool isWordParam)
        {
            // Overwrites every descriptive field from the arguments and sets m_ExcludedBands to
            // null. It always returns true.
            m_Tag = tag;
            m_Name = name;
            m_UnitType = unitType;
            m_IsCalculated = isCalculated;
            m_SignalType = signalType;
            m_ValueType = valueType;
            m_BandType = bandType;
            m_LowBandRange = lowBandRange;
            m_HighBandRange = highBandRange;
            m_RotationNumber = rotationNumber;
            m_RotationCoeff = rotationCoeff;
            m_IsPhase = isPhase;
            m_ExcludedBands = null;
            m_IsWordParam = isWordParam;
            return true;
        }

		[ComVisible(false)]
        public bool SetTachoPointNumber(int tachoPointNumber)
        {
            // Only Fz long and short bands take a tacho point number, and it is stored in
            // m_RotationNumber. Because of that it affects CompareByProperties and GetHashCode.
            // For any other band type the method returns false and changes nothing.
            if (m_BandType != BandTypes.ptFzLongBand && m_BandType != BandTypes.ptFzShortBand) return false;

            m_RotationNumber = tachoPointNumber;
            return true;
        }


		[ComVisible(false)]
        public bool InitializePhase(VdfParameterProperties relBand)
		{
			// Copies the band description from relBand, but keeps this object's tag, name and unit
			// type. The copy is then marked as a phase word parameter with no excluded bands, so
			// IsPhase alone separates it from relBand when their unit types match.
			m_IsCalculated = relBand.IsCalculated;
            m_SignalType = (SignalTypes)relBand.SignalType;
            m_ValueType = (ValueTypes)relBand.ValueType;
            m_BandType = (BandTypes)relBand.BandType;
			m_LowBandRange = relBand.LowBandRange;
			m_HighBandRange = relBand.HighBandRange;
			m_RotationNumber = relBand.RotationNumber;
			m_RotationCoeff = relBand.RotationCoeff;
			m_IsPhase = true;
			m_ExcludedBands = null;
			m_IsWordParam = true;
			return true;
		}

		[ComVisible(false)]
		public bool AddExcludedBand(VdfParameterProperties relBandProps)
		{
            // Only a meta band can hold excluded bands. Only an Fz short or long band that has no
            // excluded bands of its own can be added, which keeps the nesting to one level. A
            // rejected band returns false and leaves the list unchanged.
            if (m_BandType != BandTypes.ptMetaBand) return false;

            if (relBandProps.BandType != (int)BandTypes.ptFzShortBand && relBandProps.BandType != (int)BandTypes.ptFzLongBand) return false;
            if (relBandProps.ExcludedBands != null) return false;

			if(m_ExcludedBands == null)
			{
				m_ExcludedBands = new List<object>();
			}

            m_ExcludedBands.Add(relBandProps);
            // The list is re-sorted by CompareByProperties after each add, so CompareExcludedBands
            // can compare lists position by position. For example, adding two bands that differ
            // only in low range, 50 and then 10, gives the order [10, 50]. Duplicates are kept.
            m_ExcludedBands.Sort(VdfParameterPropertiesComparer.Instance);

            return true;
		}

		/// <summary>
		/// Orders lexicographically by unit type, calculated flag, signal type, value type, band
		/// type, low range, high range, rotation number, rotation coefficient and phase flag, with
		/// false before true. Tag, name, word-param flag and excluded bands are ignored. A NaN
		/// float is neither less nor greater than anything, so that field is treated as equal.
		/// </summary>
		[ComVisible(false)]
		public int CompareByProperties(VdfParameterProperties other)
		{
			if((int)m_UnitType < (int)other.m_UnitType)
			{
				return -1;
			}
            if ((int)m_UnitType > (int)other.m_UnitType)
			{
				return 1;
			}
            if (!m_IsCalculated && other.m_IsCalculated)
			{
				return -1;
			}
            if (m_IsCalculated && !other.m_IsCalculated)
            {
                return 1;
            }
            if ((int)m_SignalType < (int)other.m_SignalType)
			{
				return -1;
			}
            if ((int)m_SignalType > (int)other.m_SignalType)
            {
                return 1;
            }
            if ((int)m_ValueType < (int)other.m_ValueType)
			{
				return -1;
			}
            if ((int)m_ValueType > (int)other.m_ValueType)
            {
                return 1;
            }
            if ((int)m_BandType < (int)other.m_BandType)
			{
				return -1;
			}
            if ((int)m_BandType > (int)other.m_BandType)
			{
				return 1;
			}
			if(m_LowBandRange < other.m_LowBandRange)
			{
				return -1;
			}
			if(m_LowBandRange > other.m_LowBandRange)
			{
				return 1;
			}
			if(m_HighBandRange < other.m_HighBandRange)
			{
				return -1;
			}
			if(m_HighBandRange > other.m_HighBandRange)
			{
				return 1;
			}
			if(m_RotationNumber < other.m_RotationNumber)
			{
				return -1;
			}
			if(m_RotationNumber > other.m_RotationNumber)
			{
				return 1;
			}
			if(m_RotationCoeff < other.m_RotationCoeff)
			{
				return -1;
			}
			if(m_RotationCoeff > other.m_RotationCoeff)
			{
				return 1;
			}
            if (!m_IsPhase && other.m_IsPhase)
			{
				return -1;
			}
            if (m_IsPhase && !other.m_IsPhase)
			{
				return 1;
			}
			return 0;
		}

		[ComVisible(false)]
		public int CompareExcludedBands(List<object> otherExcludedBands)
		{
			// A null list orders before any list, and a shorter list before a longer one. For
			// example, one band against two bands returns -1. Lists of equal length are decided by
			// the first position whose elements differ under CompareByProperties.
			if(m_ExcludedBands == null && otherExcludedBands == null)
			{
				return 0;
			}
			if(m_ExcludedBands == null)
			{
				return -1;
			}
			if(otherExcludedBands == null)
			{
				return 1;
			}
			if(m_ExcludedBands.Count < otherExcludedBands.Count)
			{
				return -1;
			}
			if(m_ExcludedBands.Count > otherExcludedBands.Count)
			{
				return 1;
			}

			int result = 0;
			for(int i = 0; i < m_ExcludedBands.Count; i++)
			{
				// The elements are cast with 'as'. AddExcludedBand puts only
				// VdfParameterProperties into these lists.
				result = (m_ExcludedBands[i] as VdfParameterProperties).CompareByProperties(otherExcludedBands[i] as VdfParameterProperties);
				if(result != 0)
				{
					break;
				}
			}

			return result;
		}

		[ComVisible(false)]
		public bool EqualsExcludedBands(List<object> excludedBandsList)
		{
            // True when both lists are null, or when they have the same length and pairwise equal
            // properties.
            int result = CompareExcludedBands(excludedBandsList);
            return (result == 0);
		}

		#region IComparable<VdfParameterProperties> Members

		[ComVisible(false)]
        int IComparable<VdfParameterProperties>.CompareTo(VdfParameterProperties other)
		{
            // Two non-word parameters are ordered only by tag. A non-word parameter orders before
            // any word parameter. Two word parameters fall through to the property and
            // excluded-band comparison.
            if (!m_IsWordParam && !other.m_IsWordParam) return m_Tag.CompareTo(other.m_Tag);
            if (!m_IsWordParam) return -1;
            if (!other.m_IsWordParam) return 1;

			int result = this.CompareByProperties(other);
            if (result == 0)
            {
                result = this.CompareExcludedBands(other.m_ExcludedBands);
            }
			return result;
		}

		#endregion

		#region IEquatable<VdfParameterProperties> Members

		[ComVisible(false)]
		public override bool Equals(object obj)
		{
			// Equality is defined as CompareTo returning 0. As a result, two word parameters with
			// different tags or names can be equal.
			VdfParameterProperties other = obj as VdfParameterProperties;
			if (other == null) return false;
			int result = (this as IComparable<VdfParameterProperties>).CompareTo(other);
			return (result == 0);
		}

		[ComVisible(false)]
        bool IEquatable<VdfParameterProperties>.Equals(VdfParameterProperties other)
		{
			if (other == null) return false;
			int result = (this as IComparable<VdfParameterProperties>).CompareTo(other);
            return (result == 0);
		}

		#endregion

		#region Overrides of Object

		/// <summary>
		/// The hash is derived from the fields that Equals compares: the tag for non-word
		/// parameters, and the non-float properties plus the excluded band count otherwise.
		/// </summary>
		[ComVisible(false)]
		public override int GetHashCode()
		{
			if (!m_IsWordParam) return m_Tag.GetHashCode();
			int hash = (int)m_UnitType;
			hash = hash * 31 + (m_IsCalculated ? 1 : 0);
			hash = hash * 31 + (int)m_SignalType;
			hash = hash * 31 + (int)m_ValueType;
			hash = hash * 31 + (int)m_BandType;
			hash = hash * 31 + m_RotationNumber;
			hash = hash * 31 + (m_IsPhase ? 1 : 0);
			// A missing list hashes as -1, which differs from any real count because an existing
			// list holds at least one band.
			hash = hash * 31 + (m_ExcludedBands == null ? -1 : m_ExcludedBands.Count);
			return hash;
		}

		#endregion

        /// <summary>
        /// Not exposed to COM. Managed callers use it to tell word parameters from tag-only ones.
        /// </summary>
        [ComVisible(false)]
        public bool IsWordParam
        {
            get { return m_IsWordParam; }
        }
    }

    /// <summary>
    /// Sorts excluded-band lists by CompareByProperties alone, ignoring tag and word-param flag.
    /// Both arguments are expected to be VdfParameterProperties.
    /// </summary>
    public sealed class VdfParameterPropertiesComparer : IComparer<object>
    {
        public static readonly IComparer<object> Instance = new VdfParameterPropertiesComparer();

        #region IComparer<object> Members

        int IComparer<object>.Compare(object value1, object value2)
        {
            VdfParameterProperties valueProps1 = value1 as VdfParameterProperties;
            VdfParameterProperties valueProps2 = value2 as VdfParameterProperties;
            return valueProps1.CompareByProperties( valueProps2);
        }

        #endregion
    }

    /// <summary>
    /// Identifies a single parameter trend by adapter, context, trend type and parameter index. The
    /// trend values are not stored here.
    /// </summary>
    [
        Guid("48230353-F206-4E3D-9BC9-5EC4C4E6EBB9"),
        ClassInterface(ClassInterfaceType.AutoDispatch),
        ComVisible(true)
    ]
    public class VdfParameterTrend
    {
        private IVdfAdapter m_Adapter = null;
        private object m_Context = null;
        private int m_PointNumber;
        private DirectionTypes m_ChannelDirection = DirectionTypes.drUndefined;
        private VdfParameterOwners m_ParameterOwner;
        private VdfParameterProperties m_Properties;
        private VdfTrendTypes m_VdfTrendType;
        /// <summary>
        /// Stays -1 until Initialize runs. It is passed unchanged to the adapter when the data
        /// loads.
        /// </summary>
        private int m_ParamIndex = -1; 

        public int PointNumber
        {
            get { return m_PointNumber; }
        }

        public int ChannelDirection
        {
            get { return (int)m_ChannelDirection; }
        }

        public int Owner
        {
            get { return (int)m_ParameterOwner; }
        }

        public object Properties
        {
            [return: MarshalAs(UnmanagedType.IDispatch)]
            get { return m_Properties; }
        }

        public object Data
        {
            [return: MarshalAs(UnmanagedType.IDispatch)]
            get
            {
                // Each read asks the adapter again and builds a new data object. Reading Data
                // twice therefore performs two loads.
                return LoadParameterTrendData();
            }
        }

        [ComVisible(false)]
        public bool Initialize(IVdfAdapter adapter, object context,
            int pointNumber, DirectionTypes channelDirection, VdfParameterOwners parameterOwner, VdfParameterProperties paramProps, VdfTrendTypes vdfTrendType, int paramIndex)
        {
            // Stores the references as given without checking them. Nothing is loaded until Data
            // is read.
            m_Adapter = adapter;
            m_Context = context;
            m_PointNumber = pointNumber;
            m_ChannelDirection = channelDirection;
            m_ParameterOwner = parameterOwner;
            m_Properties = paramProps;
            m_VdfTrendType = vdfTrendType;
            m_ParamIndex = paramIndex;

            return true;
        }

        [ComVisible(false)]
        private VdfParameterTrendData LoadParameterTrendData()
        {
            List<DateTime> inspTimesList = null;
            List<int> inspShiftUIDList = null;
            List<float> valuesList = null;
            List<int> statusesList = null;
            List<byte> msFreqCodesList = null;
            List<sbyte> relFreqMaxXsList = null;
            List<sbyte> relFreqMaxYsList = null;

            // The adapter fills seven lists that are handed straight to VdfParameterTrendData
            // without being checked or copied here.
            m_Adapter.LoadParameterTrend(m_Context, m_VdfTrendType, m_ParamIndex, out inspTimesList, out inspShiftUIDList, out valuesList,
              out statusesList, out msFreqCodesList, out relFreqMaxXsList, out relFreqMaxYsList);

            VdfParameterTrendData resData = new VdfParameterTrendData();
            resData.Initialize(inspTimesList, inspShiftUIDList, valuesList, statusesList, msFreqCodesList, relFreqMaxXsList, relFreqMaxYsList);
            return resData;
        }
    }

    /// <summary>
    /// Exposes queries to COM clients. MinTime and MaxTime return constants. The other properties
    /// and the Get methods read from or pass their arguments to the adapter set by Initialize.
    /// </summary>
    [System.Runtime.InteropServices.ClassInterfaceAttribute(System.Runtime.InteropServices.ClassInterfaceType.AutoDispatch)]
    [System.Runtime.InteropServices.GuidAttribute("E56CA696-3BDB-48DE-B5E9-625A419BD317")]
    [System.Runtime.InteropServices.ComVisible(true)]
    public class VdfManager
    {
        private IVdfAdapter m_Adapter = null;

        #region Properties

        /// <summary>
        /// The explicit DispId fixes AppID's dispatch id at 1 for late-bound callers.
        /// </summary>
        [System.Runtime.InteropServices.DispId(1)]
        [System.Runtime.InteropServices.ComVisible(true)]
        public int AppID
        {
            get { return m_Adapter.AppID; }
        }

        /// <summary>
        /// Comes from VdfConsts, so it works even before Initialize.
        /// </summary>
        public DateTime MinTime
        {
            get { return VdfConsts.MinDateTime; }
        }

        public DateTime MaxTime
        {
            get { return VdfConsts.MaxDateTime; }
        }

        public DateTime CalcTime
        {
            // Truncates the adapter time to whole seconds, and CalcTimeMSec supplies the
            // milliseconds separately. For example, 12:30:45.678 gives 12:30:45 here and 678
            // there. The new DateTime has Kind Unspecified.
            get { DateTime time = m_Adapter.CalcTime; DateTime resTime = new DateTime(time.Year, time.Month, time.Day, time.Hour, time.Minute, time.Second); return resTime; }
        }

        public int CalcTimeMSec
        {
            get { return m_Adapter.CalcTime.Millisecond; }
        }

        public int CurrentShopID
        {
            get { return m_Adapter.CurrentShopID; }
        }

        public int CurrentMachineNum
        {
            get { return m_Adapter.CurrentMachineNum; }
        }

        public VdfInspection CurrentInspection
        {
            get { return m_Adapter.CurrentInspection; }
        }

        public VdfParameters CurrentParameters
        {
            get { return m_Adapter.CurrentParameters; }
        }

        #endregion

        public VdfInspections GetInspections(int shopID, int machineNum, DateTime beginTime, DateTime endTime, MachineRegimeTypes machineRegime, VdfInspTypes inspType)
        {
            // Returns the adapter's result unchanged.
            VdfInspections resInspections = m_Adapter.GetInspections(shopID, machineNum, beginTime, endTime, machineRegime, inspType);

            return resInspections;
        }

        public VdfInspection GetNearestInspection(int shopID, int machineNum, DateTime time, MachineRegimeTypes machineRegime, VdfInspTypes inspType, VdfSideModes sideMode)
        {
            VdfInspection resInspection = m_Adapter.GetNearestInspection(shopID, machineNum, time, machineRegime, inspType, sideMode);

            return resInspection;
        }

        public Zenledor.VDFObjects.VdfTrends GetTrends(int shopID, int machineNum, DateTime beginTime, DateTime endTime, object rareMode)
        {
            VdfTrends resTrends = m_Adapter.GetTrends(shopID, machineNum, beginTime, endTime, rareMode);

            return resTrends;
        }

        public VdfArcTrends GetArcTrends(int shopID, int machineNum, DateTime beginTime, DateTime endTime)
        {
            VdfArcTrends resArcTrends = m_Adapter.GetArcTrends(shopID, machineNum, beginTime, endTime);

            return resArcTrends;
        }

        public VdfBlackBoxes GetBlackBoxes(int shopID, int machineNum, DateTime beginTime, DateTime endTime)
        {
            VdfBlackBoxes resBBs = m_Adapter.GetBlackBoxes(shopID, machineNum, beginTime, endTime);
            return resBBs;
        }

        public VdfBlackBox GetNearestBlackBox(int shopID, int machineNum, DateTime time, VdfSideModes sideMode)
        {
            VdfBlackBox resBB = m_Adapter.GetNearestBlackBox(shopID, machineNum, time, sideMode);
            return resBB;
        }

        /// <summary>
        /// Must be called before any adapter-backed member. Until then m_Adapter is null and those
        /// members throw NullReferenceException. It always returns true.
        /// </summary>
        [ComVisible(false)]
        public bool Initialize(IVdfAdapter adapter)
        {
            m_Adapter = adapter;
            return true;
        }
    }


    /// <summary>
    /// Groups the parameter trends of one shop and machine for COM clients.
    /// </summary>
    [System.Runtime.InteropServices.GuidAttribute("F49803EF-EE73-448C-8F66-1B8E182D1ED8")]
    [System.Runtime.InteropServices.ComVisible(true)]
	[ClassInterface(ClassInterfaceType.AutoDispatch)]
    public class VdfTrends
    {
        /// <summary>
        /// The shop ID and machine number stay -1 until Initialize sets them.
        /// </summary>
        private int m_ShopID = -1;
        private int m_MachineNum = -1;
        private VdfParameterTrends m_ParameterTrends = null;

        #region Properties

        public int ShopID
        {
            get { return m_ShopID; }
        }

        public int MachineNum
        {
            get { return m_MachineNum; }
        }

        public object ParameterTrends
        {
            // Marshaled as IDispatch. It is null until Initialize supplies a collection.
            [return: MarshalAs(UnmanagedType.IDispatch)]
            get { return m_ParameterTrends; }
        }

        #endregion

        #region Methods
        [ComVisible(false)]
        public bool Initialize(int shopID, int machineNum, VdfParameterTrends parameterTrends)
        {
            // Stores the values as given and always returns true.
            m_ShopID = shopID;
            m_MachineNum = machineNum;

            m_ParameterTrends = parameterTrends;
            return true;
        }
        #endregion
    }
}
