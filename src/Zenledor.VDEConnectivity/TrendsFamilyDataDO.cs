using System;
using System.Collections.Generic;
using Zenledor.DomainObjects;
using Zenledor.TagConversionUtilsLib;
using Zenledor.VDEFacade;

namespace Zenledor.VDEConnectivity
{
    /// <summary>
    /// This class implements a datatype that handles the data of a trendsfamily
    /// </summary>
    [Serializable]
    public class TrendsFamilyDataDO
    {
        /// <summary>
        /// Is the family data.
        /// </summary>
        protected List<TrendDataDO> m_Data = new List<TrendDataDO>();
        /// <summary>
        /// Contains a list of distinct <c>TrendHandlerDO</c>s.
        /// </summary>
        protected List<TrendHandlerDO> m_Handlers = new List<TrendHandlerDO>();
        protected Guid m_MachineId = Guid.Empty;
        protected Guid m_FamilyId = Guid.Empty;
        protected Guid m_SubFamilyId = Guid.Empty;
        /// <summary>
        /// Each instance creates its own ShaftCentralLineDO, so this is never null unless it is
        /// overwritten.
        /// </summary>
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

        /// <summary>
        /// No setter. Callers change the list in place, and serialization carries whatever it
        /// holds.
        /// </summary>
        public List<TrendDataDO> Data
        {
            get { return m_Data; }
        }

        public List<TrendHandlerDO> Handlers
        {
            get { return m_Handlers; }
        }

        public ShaftCentralLineDO ShaftCentralLine
        {
            get { return m_ShaftCentralLine; }
            set { m_ShaftCentralLine = value; }
        }


    }//class TrendsFamilyDataDO




    /// <summary>
    /// This class implements the data objekt for the trenddata.
    /// </summary>
    [Serializable]
    public class TrendDataDO
    {
        private DateTime m_TimeStamp = new DateTime(); // Time of the measurement
        private Guid m_eventId = Guid.Empty;           // eventid of the measurement

        private readonly List<float> m_Values = new List<float>();
        /// <summary>
        /// Each entry is the absolute line position of a trend value within Values, so the two
        /// lists are meant to line up by index.
        /// </summary>
        private List<short> m_Indexes = new List<short>(); // absolute lineposition of the trenddata in m_Values

        public DateTime TimeStamp
        {
            get { return m_TimeStamp; }
            set { m_TimeStamp = value; }
        }

        public Guid EventID
        {
            get { return m_eventId; }
            set { m_eventId = value; }
        }

        public List<float> Values
        {
            get { return m_Values; }
        }

        public List<short> Indexes
        {
            get { return m_Indexes; }
            set { m_Indexes = value; }
        }
    }//end class TrendDataDO




    /// <summary>
    /// Implements a class that handles all necessary information about a trend 
    /// (<c>SignalType</c>, <c>DataIdentifierDO</c>, <c>ParameterProperties</c>)
    /// </summary>
    [Serializable]
    public class TrendHandlerDO : IComparable<TrendHandlerDO>
    {
        #region member  
        private SignalTypes m_SignalType;
        private ParameterProperties m_Parameter;
        private ParamRegionProperties m_ParamRegion;
        private DataIdentifierDO m_DIdentifier;
        private uint m_TrendValueCount;
        #endregion


        #region public properties
        public SignalTypes SignalType
        {
            get { return m_SignalType; }
            set { m_SignalType = value; }
        }

        public DataIdentifierDO DIdentifier
        {
            get { return m_DIdentifier; }
            set { m_DIdentifier = value; }
        }

        public ParameterProperties Parameter
        {
            get { return m_Parameter; }
            set { m_Parameter = value; }
        }

        public ParamRegionProperties ParamRegion
        {
            get { return m_ParamRegion; }
            set { m_ParamRegion = value; }
        }

        public uint TrendValueCount
        {
            get { return m_TrendValueCount; }
            set { m_TrendValueCount = value; }
        }
        #endregion


        #region public methods
        ///<summary>compares two TrendHandlers.</summary>
        public int CompareTo(TrendHandlerDO th)
        {
            // Ordering depends entirely on DataIdentifierDO. If DIdentifier is null this throws,
            // and TrendsFamilyAPFDataDO uses this as the key order.
            return m_DIdentifier.CompareTo(th.m_DIdentifier);
        }
        #endregion

    }//end class TrendHandlerDO




    /// <summary>
    /// Defines a class for CM GRINDING applications considering (MD) trends. It contains additionaly to the inherited
    /// attributes a collection of APF trend handlers
    /// </summary>
    [Serializable]
    public class TrendsFamilyAPFDataDO : TrendsFamilyDataDO
    {
        /// <summary>
        /// Sorted by TrendHandlerDO.CompareTo. Two handlers with equal identifiers collide as one
        /// key, and a handler with a null identifier cannot be inserted.
        /// </summary>
        private readonly SortedDictionary<TrendHandlerDO, APFTrendHandlers> m_APFLinks = new SortedDictionary<TrendHandlerDO, APFTrendHandlers>(); 


        /// <summary>
        /// Gets pair of trend handlers, the key being the MD trend handler
        /// </summary>
        /// <value>Key = MD handler, value = pair containing both APF frequency and APF phase trend handlers</value>
        public SortedDictionary<TrendHandlerDO, APFTrendHandlers> APFLinks
        {
            get { return m_APFLinks; }
        }


    }//end class TrendsFamilyAPFDataDO




    /// <summary>
    /// Container class to store the pair of frequency and phase handlers
    /// </summary>
    [Serializable]
    public class APFTrendHandlers
    {
        private readonly TrendHandlerDO m_FreqTrendHandler;
        private readonly TrendHandlerDO m_PhaseTrendHandler;

        /// <summary>
        /// Creates an object with frequency and phase trend handlers
        /// </summary>
        /// <param name="thFreqHandler">The frequency trend handler</param>
        /// <param name="thPhaseHandler">The phase trend handler</param>
        public APFTrendHandlers(TrendHandlerDO thFreqHandler, TrendHandlerDO thPhaseHandler)
        {
            // Either handler may be null. Nothing here checks them.
            m_FreqTrendHandler = thFreqHandler;
            m_PhaseTrendHandler = thPhaseHandler;

        }

        /// <summary>
        /// Gets frequency trend handler
        /// </summary>
        /// <value>TrendHandlerDO instance for the APF frequency trends</value>
        public TrendHandlerDO FreqTrendHandler
        {
            get { return m_FreqTrendHandler; }
        }

        /// <summary>
        /// Gets phase trend handler
        /// </summary>
        /// <value>TrendHandlerDO instance for the APF phase trends</value>
        public TrendHandlerDO PhaseTrendHandler
        {
            get { return m_PhaseTrendHandler; }
        }
    }//class APFTrendHandlers




    /// <summary>
    /// Defines a base class for trends families that use the data identifier, for output purpose less sensitive.
    /// </summary>
    [Serializable]
    public class DataIdentifierTrendsFamilyDataDO : TrendsFamilyDataDO
    {
        /// <summary>
        /// Contains all distinct <c>DataPathDO</c>s.
        /// </summary>
        protected SortedDictionary<Guid, DataPathDO> m_MachinePathes = new SortedDictionary<Guid, DataPathDO>();
        /// <summary>
        /// Read-only reference. The contents are changed in place, ordered and kept unique by Guid.
        /// </summary>
        public SortedDictionary<Guid, DataPathDO> MachinePathes
        {
            get { return m_MachinePathes; }
        }

    }//end class DataIdentifierTrendsFamilyDataDO
}
