/*
 * Plain data holders that cache one machine's data in memory. A MachineDataItem owns its model
 * description and containers for inspections, arc trends, trends and black boxes. It also keeps
 * flags and file lists that record what has been loaded. Back-references tie the parts together:
 * each inspection item points to its machine, and each wave or envelope item points to its
 * inspection. None of these types has behaviour; every member is a public field with a default
 * value.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;

using Zenledor.DomainObjects;
using Zenledor.VDFObjects;

using VdeMathLib;
using VDFEventValidityTypes = Zenledor.DomainObjects.ValidityDataTypes;

namespace Zenledor.VDESrv.FormulasNS
{
    internal class WaveDataItem
    {
        public InspectionDataItem InspectionDataItem = null;
        public IVdeWaveChannelData2 Data = null;
        /// <summary>
        /// -1 and Undefined mean the point number or direction has not been filled in.
        /// </summary>
        public int PointNumber = -1;
        public DirectionTypes ChannelDirection = DirectionTypes.Undefined;
        public Guid MeasurementID = Guid.Empty;
        /// <summary>
        /// Stays NotExists until a validity is assigned.
        /// </summary>
        public short Validity = (short)VDFEventValidityTypes.NotExists;
    }

    internal class EnvelopeDataItem
    {
        public InspectionDataItem InspectionDataItem = null;
        public IVdeEnvelopeChannelData2 Data = null;
        public int PointNumber = -1;
        public DirectionTypes ChannelDirection = DirectionTypes.Undefined;
        public Guid MeasurementID = Guid.Empty;
        public short Validity = (short)VDFEventValidityTypes.NotExists;
    }

    internal class InspectionDataItem
    {
        public MachineDataItem MachineDataItem = null;

        public Guid MachineEventID = Guid.Empty;
        /// <summary>
        /// -1 means no arc trend slot has been assigned to this inspection.
        /// </summary>
        public int ArcTrendsArrayIndex = -1;
        public VdfInspection Inspection = null;
        /// <summary>
        /// The dictionaries are sorted by their long key, so enumeration follows key order.
        /// </summary>
        public SortedDictionary<long, WaveDataItem> Waves = new SortedDictionary<long, WaveDataItem>();
        public SortedDictionary<long, EnvelopeDataItem> Envelopes = new SortedDictionary<long, EnvelopeDataItem>();
    }

    internal class InspectionsData
    {
        /// <summary>
        /// Keyed by DateTime, so inspections enumerate in time order. Adding a second inspection
        /// with the same time throws.
        /// </summary>
        public SortedDictionary<DateTime, InspectionDataItem> Inspections = new SortedDictionary<DateTime, InspectionDataItem>();
        /// <summary>
        /// Caches inspection lists already fetched, keyed by time range and machine regime.
        /// </summary>
        public Dictionary<Tuple<DateTime, DateTime, MachineRegimeTypes>, VdfInspections> Requests = new Dictionary<Tuple<DateTime, DateTime, MachineRegimeTypes>, VdfInspections>();
    }

    internal class ArcTrendRequestItem
    {
        public MachineDataItem MachineDataItem = null;
        /// <summary>
        /// The defaults form an inverted range, with begin after end, until real times are set.
        /// </summary>
        public DateTime BeginTime = DateTime.MaxValue;
        public DateTime EndTime = DateTime.MinValue;
    }

    internal class ArcTrendParamData
    {
        /// <summary>
        /// Three separate arrays. No code here makes their lengths match each other or the length
        /// of Times.
        /// </summary>
        public float[] Values = null;
        public sbyte[] States = null;
        public sbyte[] Validities = null;
    }

    internal class ArcTrendsData
    {
        public DateTime[] Times = null;
        public ArcTrendParamData[] Data = null;
    }

    internal class TndBBFileLink
    {
        public VdfTndBBFileInfoItem FileInfoItem = null;
        /// <summary>
        /// -1 means no trend index has been resolved for this file link.
        /// </summary>
        public int TrendIndex = -1;
        public int TimeTrendIndex = -1;
    }

    internal class TndRequestParamItem
    {
        public VdfFileParamIdentifier VdfFileParamIdentifier = null;
        public List<TndBBFileLink> Links = new List<TndBBFileLink>();
    }

    internal class TndRequestItem
    {
        public VdfTrends Trends = null;
        /// <summary>
        /// Starts as the same inverted range as ArcTrendRequestItem.
        /// </summary>
        public DateTime BeginTime = DateTime.MaxValue;
        public DateTime EndTime = DateTime.MinValue;
        public List<TndRequestParamItem> Parameters = new List<TndRequestParamItem>();
    }

    internal class TrendsData
    {
        /// <summary>
        /// RequestTimeIdentifier orders keys by end time first, then by begin time, so requests
        /// enumerate by when they end.
        /// </summary>
        public SortedDictionary<RequestTimeIdentifier, TndRequestItem> Requests = new SortedDictionary<RequestTimeIdentifier, TndRequestItem>();
    }

    internal class BlackBoxParamItem
    {
        public VdfFileParamIdentifier VdfFileParamIdentifier = null;
        public TndBBFileLink Link = null;
    }
    internal class BlackBoxItem
    {
        public VdfBlackBox BlackBox = null;
        public List<BlackBoxParamItem> Parameters = new List<BlackBoxParamItem>();
    }

    internal class BlackBoxesData
    {
        /// <summary>
        /// Keyed by DateTime, so each time holds at most one black box request.
        /// </summary>
        public SortedDictionary<DateTime, BlackBoxItem> Requests = new SortedDictionary<DateTime, BlackBoxItem>();
    }

    internal class MachineDataItem
    {
        public Guid MachineID = Guid.Empty;
        public Guid MachineModelID = Guid.Empty;
        public int ShopID = -1;
        public int MachineNumber = -1;
        public MachineModelInfo MachineModelInfo = null;
        /// <summary>
        /// These flags start false and mark which inspection data has been loaded.
        /// </summary>
        public bool fInspWavesLoaded = false;
        public bool fInspEnvelopesLoaded = false;
        public bool fInspParametersLoaded = false;
        public InspectionsData Inspections = new InspectionsData();
        public ArcTrendsData ArcTrends = new ArcTrendsData();
        public TrendsData Trends = new TrendsData();
        public BlackBoxesData BlackBoxes = new BlackBoxesData();

        public bool fTrendFileListCreated = false;
        public bool fBlackBoxFileListCreated = false;
        public List<string> TrendFileNames = new List<string>();
        /// <summary>
        /// Sorted by end time first, then by begin time. Adding a second file with an identical
        /// range throws.
        /// </summary>
        public SortedList<RequestTimeIdentifier, VdfTndBBFileInfoItem> TrendFiles = new SortedList<RequestTimeIdentifier, VdfTndBBFileInfoItem>();
        public List<string> BlackBoxFileNames = new List<string>();
        public SortedList<RequestTimeIdentifier, VdfTndBBFileInfoItem> BlackBoxFiles = new SortedList<RequestTimeIdentifier, VdfTndBBFileInfoItem>();    }
}
