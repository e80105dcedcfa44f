using System;
using System.Collections.Generic;
using Zenledor.VDEFacade;
using Zenledor.DomainObjects;
using Zenledor.TagConversionUtilsLib;



namespace Zenledor.VDEConnectivity
{
    /// <summary>
    /// This class implements a data identifier that can be used for discrete parameter identification. 
    /// </summary>
    [Serializable]
    public sealed class DiscreteDataIdentifierDO : VDEFacade.DataIdentifierDO, IComparable<DiscreteDataIdentifierDO>, IEquatable<DiscreteDataIdentifierDO>
    {
        /// <summary>
        /// Starts as TagConverter.Invalid_Tag_Value until a tag is assigned.
        /// </summary>
        private long m_DiscreteTrendTag = TagConverter.Invalid_Tag_Value;



        public long DiscreteTrendTag
        {
            get { return m_DiscreteTrendTag; }
            set { m_DiscreteTrendTag = value; }
        }

        /// <summary>
        /// A base identifier of another type becomes null through "as", so it compares as greater,
        /// returning 1.
        /// </summary>
        public override Int32 CompareTo(VDEFacade.DataIdentifierDO other)
        {
            return CompareTo(other as DiscreteDataIdentifierDO);
        }
        public Int32 CompareTo(DiscreteDataIdentifierDO other)
        {
            // "this == other" is a reference comparison here because no operator overload is
            // shown. It is a shortcut for the same instance.
            if (this == other) return (0);
            if (other == null) return (1);
            int result;
            // Ordered by machine, then point, then channel, then tag. This is the same set of
            // fields Equals and GetHashCode use, which keeps sorting and hashing consistent.
            result = MachineId.CompareTo(other.MachineId);
            if (result != 0) return (result);
            result = PointId.CompareTo(other.PointId);
            if (result != 0) return (result);
            result = ChannelId.CompareTo(other.ChannelId);
            if (result != 0) return (result);
            result = m_DiscreteTrendTag.CompareTo(other.m_DiscreteTrendTag);
            return (result);
        }//CompareTo
        public override bool Equals(VDEFacade.DataIdentifierDO other)
        {
            return Equals(other as DiscreteDataIdentifierDO);
        }
        public bool Equals(DiscreteDataIdentifierDO other)
        {
            if (this == other) return (true);
            if (other == null) return (false);
            return (MachineId == other.MachineId &&
                PointId == other.PointId &&
                ChannelId == other.ChannelId &&
                m_DiscreteTrendTag == other.m_DiscreteTrendTag);
        }
        public override Boolean Equals(Object obj)
        {
            return Equals(obj as DiscreteDataIdentifierDO);
        }
        public override int GetHashCode()
        {
            // Combining with XOR lets swapped equal ids cancel out. That is allowed, since equal
            // objects still get equal hashes.
            return MachineId.GetHashCode() ^
                PointId.GetHashCode() ^
                ChannelId.GetHashCode() ^
                m_DiscreteTrendTag.GetHashCode();
        }


    }//DiscreteDataIdentifierDO





    /// <summary>
    /// This class implements a data identifier that can be used for identification continuous parameters. Also
    /// see <c>VDEConnectivity.TrendDataBaseDO</c>
    /// </summary>
    /// <useAs>
    /// The developer has to create a TrendParamBaseDO with a valid ExtendedDataIdentifierDO for the
    /// trend (s)he's interested in: e.g.
    /// ExtendedDataIdentifierDO edi = new ExtendedDataIdentifierDO();
    /// edi.ChannelId = "S1";
    /// edi.PointId = "Fan";
    /// edi.MachineId = "GasPump";
    /// ContinuousTrendParamDO cdo = new ContinuousTrendParamDO();
    /// cdo.DIdentifier = edi;
    /// </useAs>
    /// <Remarks>
    /// The channelnumber is always needed, otherwise 2 Sensors with equal Names (like "Spannung" on a Siemens 823M) wouldnt
    /// be identify-able.
    /// </Remarks> 
    [Serializable]
    public class ExtendedDataIdentifierDO : VDEFacade.DataIdentifierDO, IComparable<ExtendedDataIdentifierDO>, IEquatable<ExtendedDataIdentifierDO>
    {
        public int ChannelNumber 
        { 
            get; set; 
        }
        /// <summary>
        /// -1 marks an unset channel number.
        /// </summary>
        public ExtendedDataIdentifierDO() : base()
        {
            ChannelNumber = -1;
        }//ctor

        public int CompareTo(ExtendedDataIdentifierDO other)
        {
            return CompareTo((VDEFacade.DataIdentifierDO)other);
        }

        public bool Equals(ExtendedDataIdentifierDO other)
        {
            return Equals((VDEFacade.DataIdentifierDO)other);
        }

        public override Int32 CompareTo(VDEFacade.DataIdentifierDO other)
        {
            // Base comparison first. The channel number only breaks ties, so the channel number
            // must come after the base fields.
            int result = base.CompareTo(other);
            ExtendedDataIdentifierDO ext = other as ExtendedDataIdentifierDO;
            if (result != 0 || ext == null)
                return result;
            return ChannelNumber.CompareTo(ext.ChannelNumber);
        }

        public override bool Equals(VDEFacade.DataIdentifierDO other)
        {
            // ChannelNumber is only checked when the base fields already match. A null other is
            // handled by base.Equals.
            bool result = base.Equals(other);
            ExtendedDataIdentifierDO ext = other as ExtendedDataIdentifierDO;
            if (!result || ext == null)
                return result;
            return ChannelNumber.Equals(ext.ChannelNumber);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode() ^ ChannelNumber.GetHashCode();
        }
    }// end class ExtendedDataIdentifierDO





    /// <summary>
    /// Base class for all kind of parameter trend data identifier structures
    /// </summary>
    [Serializable]
    public abstract class TrendParamBaseDO : IEquatable<TrendParamBaseDO>
    {
        private DataIdentifierDO m_DIdentifier = new DataIdentifierDO();
        private readonly ParameterTypes m_ParamType;
        private ParameterProperties m_ParamProps = new ParameterProperties();
        


        protected TrendParamBaseDO(ParameterTypes paramType)
        {
            m_ParamType = paramType;
        }


        /// <summary>
        /// Gets or sets the data identifier
        /// </summary>
        public DataIdentifierDO DIdentifier
        {
            get { return m_DIdentifier; }
            set { m_DIdentifier = value; }
        }

        /// <summary>
        /// Gets or sets the parameter properties those a requested trend should comply with
        /// </summary>
        public ParameterProperties ParamProps
        {
            get { return m_ParamProps; }
            set { m_ParamProps = value; }
        }

        /// <summary>
        /// Gets the trend type
        /// </summary>
        public ParameterTypes ParamType
        {
            get { return m_ParamType; }
        }

        /// <summary>
        /// Indicates whether the current object is equal to another object of the same type.
        /// </summary>
        /// <param name="other">An object to compare with this object.</param>
        /// <returns>true if the current object is equal to the other parameter; otherwise, false.</returns>
        public bool Equals(TrendParamBaseDO other)
        {
            // Throws when other is null. The parameter type is checked only after the identifiers
            // match.
            bool result = DIdentifier.Equals(other.DIdentifier);
            if (!result) return (result);
            return (ParamType.Equals(other.ParamType));
        }
    }//class TrendParamBaseDO




    /// <summary>
    /// Implements an agent used to identify discrete trend data 
    /// </summary>
    [Serializable]
    public sealed class DiscreteTrendParamDO : TrendParamBaseDO
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public DiscreteTrendParamDO() : base(ParameterTypes.Discrete)
        {
            // Replaces the base default with a discrete identifier so that the cast in
            // DiscreteDIdentifier succeeds.
            DIdentifier = new DiscreteDataIdentifierDO();
        }

        
        /// <summary>
        /// Gets or sets the corresponding discrete data identifier
        /// </summary>
        public DiscreteDataIdentifierDO DiscreteDIdentifier
        {
            get
            {
                // If DIdentifier was later set to a non-discrete identifier through the base
                // property, this cast throws.
                return ((DiscreteDataIdentifierDO)(DIdentifier));
            }
            set 
            {
                DIdentifier = value;
            }
        }


    }//class DiscreteTrendParamDO




    /// <summary>
    /// Implements an agent used to identify continuous (analog) trend data
    /// </summary>
    [Serializable]
    public sealed class ContinuousTrendParamDO : TrendParamBaseDO
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public ContinuousTrendParamDO() : base(ParameterTypes.Continuous)
        {
        }

        
        private ParamRegionProperties m_ParamRegion = new ParamRegionProperties();
        /// <summary>
        /// Gets or sets the parameter region properties
        /// </summary>
        public ParamRegionProperties ParamRegion
        {
            get { return m_ParamRegion; }
            set { m_ParamRegion = value; }
        }

        /// <summary>
        /// -1 is a sentinel outside the named values, meaning no signal type has been chosen.
        /// </summary>
        private SignalTypes m_SignalType = SignalTypes.NotSignal;
        /// <summary>
        /// Gets or sets the signal type
        /// </summary>
        public SignalTypes SignalType
        {
            get { return m_SignalType; }
            set { m_SignalType = value; }
        }


    }//class ContinuousTrendParamDO


    /// <summary>
    /// Defines a tripple consisting of the trends machine id as well as family id and subfamily id. 
    /// </summary>
    [Serializable]
    public sealed class TrendsFamilyDO : IEquatable<TrendsFamilyDO>
    {
        private Guid m_MachineId;
        private Guid m_FamilyId;
        private Guid m_SubFamilyId;
        /// <summary>
        /// Starts as an empty array. An IList over an array is fixed-size, so Add throws until the
        /// list is replaced through the setter.
        /// </summary>
        private IList<TrendParamBaseDO> m_Parameters = new TrendParamBaseDO[0];
        private TrendStatisticsDO m_TrendStatistics = new TrendStatisticsDO();
        private ShaftCentralLineDO m_ShaftCentralLine = new ShaftCentralLineDO();

        
        public Guid MachineId
        {
            get { return m_MachineId; }
            set { m_MachineId = value; }
        }

        public Guid FamilyId
        {
            get { return m_FamilyId; }
            set { m_FamilyId = value; }
        }

        public Guid SubFamilyId
        {
            get { return m_SubFamilyId; }
            set { m_SubFamilyId = value; }
        }

        public IList<TrendParamBaseDO> Parameters
        {
            get { return (m_Parameters); }
            set { m_Parameters = value; }
        }

        public TrendStatisticsDO TrendStatistics
        {
            get { return m_TrendStatistics; }
            set { m_TrendStatistics = value; }
        }

        public ShaftCentralLineDO ShaftCentralLine
        {
            get { return m_ShaftCentralLine; }
            set { m_ShaftCentralLine = value; }
        }


        /// <summary>
        /// Equality uses FamilyId only. Machine and subfamily are ignored, and a null other throws.
        /// </summary>
        public bool Equals(TrendsFamilyDO other)
        {
            return (FamilyId.Equals(other.FamilyId));
        }
    }//class TrendsFamilyDO




    /// <summary>
    /// This class implements the prognosis of the parameter.
    /// </summary>
    [Serializable]
    public sealed class TrendPrognosisDO
    {
        private Double m_ShortApproximBegin;
        private Double m_ShortApproximEnd;
        private Double m_ShortPrognosisValidTo;
        private Double m_ShortPrognosisA;
        private Double m_ShortPrognosisB;
        private Double m_LongApproximBegin;
        private Double m_LongApproximEnd;
        private Double m_LongPrognosisValidTo;
        private Double m_LongPrognosisA;
        private Double m_LongPrognosisB;


        public Double ShortApproximBegin
        {
            get { return m_ShortApproximBegin; }
            set { m_ShortApproximBegin = value; }
        }
        public Double ShortApproximEnd
        {
            get { return m_ShortApproximEnd; }
            set { m_ShortApproximEnd = value; }
        }
        public Double ShortPrognosisValidTo
        {
            get { return m_ShortPrognosisValidTo; }
            set { m_ShortPrognosisValidTo = value; }
        }
        public Double ShortPrognosisA
        {
            get { return m_ShortPrognosisA; }
            set { m_ShortPrognosisA = value; }
        }
        public Double ShortPrognosisB
        {
            get { return m_ShortPrognosisB; }
            set { m_ShortPrognosisB = value; }
        }
        public Double LongApproximBegin
        {
            get { return m_LongApproximBegin; }
            set { m_LongApproximBegin = value; }
        }
        public Double LongApproximEnd
        {
            get { return m_LongApproximEnd; }
            set { m_LongApproximEnd = value; }
        }
        public Double LongPrognosisValidTo
        {
            get { return m_LongPrognosisValidTo; }
            set { m_LongPrognosisValidTo = value; }
        }
        public Double LongPrognosisA
        {
            get { return m_LongPrognosisA; }
            set { m_LongPrognosisA = value; }
        }
        public Double LongPrognosisB
        {
            get { return m_LongPrognosisB; }
            set { m_LongPrognosisB = value; }
        }
    }//class TrendPrognosisDO




    /// <summary>
    /// Base class that implements storage attributes for trend data.
    /// </summary>
    [Serializable]
    public abstract class TrendDataBaseDO
    {
        private readonly ParameterTypes m_ParamType;
        /// <summary>
        /// All arrays start empty, not null. Times, Validities and the value arrays of derived
        /// classes are read in parallel, so they should keep the same length.
        /// </summary>
        private long[] m_Times = new long[0];
        private TrendPrognosisDO m_Prognosis = new TrendPrognosisDO();
        private sbyte[] m_Validities = new sbyte[0];

        protected TrendDataBaseDO(ParameterTypes paramType)
        {
            m_ParamType = paramType;
        }

        public long[] Times
        {
            get { return m_Times; }
            set { m_Times = value; }
        }

        public TrendPrognosisDO Prognosis
        {
            get { return m_Prognosis; }
            set { m_Prognosis = value; }
        }

        public sbyte[] Validities
        {
            get { return m_Validities; }
            set { m_Validities = value; }
        }

        public ParameterTypes ParamType
        {
            get { return m_ParamType; }
        }
    }//class TrendDataBaseDO




    /// <summary>
    /// Implements a class for continuous/analog trend data storage
    /// </summary>
    [Serializable]
    public sealed class ContinuousTrendDataDO : TrendDataBaseDO
    {
        /// <summary>
        /// One entry per Times index. An empty array means no samples.
        /// </summary>
        private float[] m_FirstValues = new float[0];
        private float[] m_LastValues = new float[0];
        private float[] m_MaxValues = new float[0];
        private float[] m_MinValues = new float[0];
        private sbyte[] m_States = new sbyte[0];

        /// <summary>
        /// Constructor
        /// </summary>
        public ContinuousTrendDataDO() : base(ParameterTypes.Continuous)
        {
        }

        /// <summary>
        /// Gets or sets the values of the first found time <c>DateTime</c> in time span for the corresponding index
        /// </summary>
        public float[] FirstValues
        {
            get { return m_FirstValues; }
            set { m_FirstValues = value; }
        }

        /// <summary>
        /// Gets or sets the values for the timespan area of the total timespan of the requested trend for the corresponding index
        /// </summary>
        public float[] LastValues
        {
            get { return m_LastValues; }
            set { m_LastValues = value; }
        }


        /// <summary>
        /// Gets or sets the max values for the timespan area of the total timespan of the requested trend for the corresponding index
        /// </summary>
        public float[] MaxValues
        {
            get { return m_MaxValues; }
            set { m_MaxValues = value; }
        }

        /// <summary>
        ///  Gets or sets the min values for the timespan area of the total timespan of the requested trend for the corresponding index
        /// </summary>
        public float[] MinValues
        {
            get { return m_MinValues; }
            set { m_MinValues = value; }
        }

        /// <summary>
        /// Gets or sets the state values
        /// </summary>
        public sbyte[] States
        {
            get { return m_States; }
            set { m_States = value; }
        }
    }//class ContinuousTrendDataDO
}
