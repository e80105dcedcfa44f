/*
 * Builds a trend-data operation for one SCADA device. It turns an XML device configuration into a
 * sorted table of numbered trend tags, requests those tags from a SCADA facade asynchronously, and
 * packs the returned samples into a device trend data object. OnInitialize takes the data object,
 * XML and converter configuration from a ConverterTrends and calls ParseCfg. OnRequestData resets
 * the collected state and starts the request over the contiguous tag intervals. Repeated OnGetData
 * calls poll the state, gather time stamps and per-tag values, and report progress until the
 * facade finishes; then the data object is filled and missing tags are reported. OnFinalize
 * cancels a running request and waits for it to stop.
 */
namespace Zenledor.VDESrv.RT.SCADADrivers
{
    using System;
    using System.Collections.Generic;
    using System.Threading;
    using System.Xml;
    using Zenledor.DeviceDataConverters;
    using Zenledor.DomainObjects;
    using Zenledor.OnlineDevices;
    using Zenledor.VD_SCADA_Facade;
    using Zenledor.VDEConnectivity;
    using Zenledor.VDEFacade;
    using OperationState = Zenledor.VD_SCADA_Facade.OperationState;
    using ResourceLoaderStr = Zenledor.VDESrv.ResourceLoaderStr;

    /// <summary>
    /// Operation that keeps one tag table, built from the device configuration, and reuses it for
    /// every collection cycle. OnInitialize must run before OnRequestData, and OnRequestData before
    /// OnGetData, because ParseCfg fills the tag list and intervals that the later calls read and
    /// send.
    /// </summary>
    class OperationTrends : BaseOperation
    {

        #region private constants

        /// <summary>
        /// Fixed band limits shown in the name of the overall RMS tag, giving names of the form
        /// "&lt;code&gt;&lt;RMS text&gt; 10 - 1000".
        /// </summary>
        private const uint OVERALL_RMS_LOW_BAND_RANGE = 10;// Hz
        private const uint OVERALL_RMS_HIGH_BAND_RANGE = 1000;// Hz

        /// <summary>
        /// XPath expressions evaluated relative to the root element of the device configuration in
        /// ParseCfg.
        /// </summary>
        const string VIBRO_CHANNEL_NODES = @"VibroChannels/VibroChannel";
        const string TACHO_CHANNEL_NODES = @"TachoChannels/TachoChannel";
        const string PARAM_UNIT_NODES = @"ParameterUnitTypes/Parameter";
        const string MODBUS_NODE_NAME = @"Modbus";

        //node names
        const string PARAMS_INFO_NAME = "param";
        const string AVERAGE_NODE_NAME = "Average";
        const string PEAKPEAK_NODE_NAME = "PeakPeak";
        const string PEAK_NODE_NAME = "Peak";
        const string CREST_NODE_NAME = "Crest";
        const string CUTTING_REL_BANDS_NODE_NAME = "cutting_rel_bands";
        const string OVERALLRMS_NODE_NAME = "Overall_RMS";
        const string PHASE_NODE_NAME = "phase";
        const string ABS_BAND_NODES = @"Absolute_bands/band";
        const string REL_BAND_NODES = @"Relative_bands/band";
        const string ABS_LEVEL_REGION_NODE_NAME = @"abs_level_region";
        //attribute names
        const string NUMBER_ATTR_NAME = "number";
        const string UNIT_ATTR_NAME = "unit";
        const string VALUETYPE_ATTR_NAME = "value_type";
        const string ABS_BAND_LOW_FREQ_ATTR_NAME = "low_freq";
        const string ABS_BAND_HIGH_FREQ_ATTR_NAME = "high_freq";
        const string REL_BAND_LOWER_BOUND_ATTR_NAME = "lower_bound";
        const string REL_BAND_UPPER_BOUND_ATTR_NAME = "upper_bound";
        const string REL_BAND_SHAFT_ATTR_NAME = "shaft";
        const string REL_BAND_FACTOR_ATTR_NAME = "factor";
        const string REL_BAND_RANGES_TYPE_ATTR_NAME = "ranges_type";
        const string HIGH_ALARM_ATTR_NAME = "high_alarm_level";
        const string HIGH_WARNING_ATTR_NAME = "high_warning_level";
        const string LOW_WARNING_ATTR_NAME = "low_warning_level";
        const string LOW_ALARM_ATTR_NAME = "low_alarm_level";

        /// <summary>
        /// Tacho channels 1 to 3 map to tags 205 to 207, and GetTagName uses the same range to tell
        /// tacho tags apart.
        /// </summary>
        private const uint TAG_TACHO_BEGIN = 205; //trend tag for 1st rpm. Other tachos are 205 + n - 1
        /// <summary>
        /// SAU parameters 1 to 100 map to tags 400 to 499, which lie between the tacho and vibro
        /// ranges.
        /// </summary>
        private const uint TAG_SAU_BEGIN = 400; //trend tag for 1st sau. Other saus are 400 + n - 1
        private const uint TAG_VIBRO_BEGIN = 20000; //trend tag for 1st Average RMS acceleration. Other tags are assigned
        /// <summary>
        /// Worked example: channel 2, parameter number 3 gives 20000 + 1000 * (2 - 1) + 3 = 21003,
        /// and GetTagName recovers channel (21003 - 20000) / 1000 + 1 = 2.
        /// </summary>
        private const uint TAG_VIBRO_DELTA = 1000; //if channel number is m then bias = TAG_VIBRO_DELTA * (m - 1)
        //with step 1 to next tags of analog channel according to the interruption structure

        private const string TAGNAME_VIBRO_AVERAGE = "{0}{1}"; // Point1 + Ave
        private const string TAGNAME_VIBRO_PEAKPEAK = "{0}{1}"; // Point1 + "P-P" RMS
        private const string TAGNAME_VIBRO_ABSBAND = "{0}{1} {2} - {3}"; // Point1 + AccRMS + 1 - 10 Hz
        private const string TAGNAME_VIBRO_RELBAND = "{0}{1}x{2}"; // Point1 + Factor x Shaft name
        private const string TAGNAME_VIBRO_PHASE = "{0}{1} {2}x{3}"; // Point1 + Phase + Factor * Shaft name

        /// <summary>
        /// These counts bound the tag ranges: vibro tags run from 20000 up to 20000 + 16 * 1000 - 1
        /// = 35999. The SAU loop in ParseCfg runs SAU_COUNT times.
        /// </summary>
        private const uint VIBROIN_COUNT = 16;
        private const uint TACHOIN_COUNT = 3;
        private const uint SAU_COUNT = 100;

        #endregion

        #region private readonly fields

        /// <summary>
        /// Facade used to start, poll, read and cancel the asynchronous trend request.
        /// </summary>
        private readonly ITrend m_FacadeTrends;

        #endregion

        #region private non - readonly fields

        /// <summary>
        /// Output object supplied by the converter in OnInitialize. It is cleared on each
        /// COLLECT_DATA step and returned by OnGetData once the request has finished.
        /// </summary>
        private DeviceTrendFamilyCOM_DO m_DataObject;
        /// <summary>
        /// Per-channel unit overrides, keyed by channel number and then parameter number. ParseCfg
        /// fills this map before it builds the vibro tags, and MakeTag reads it.
        /// </summary>
        private readonly Dictionary<uint, Dictionary<uint, UnitTypes>> m_OverloadedParamUnits = new Dictionary<uint, Dictionary<uint, UnitTypes>>();
        private string m_DeviceCfg;
        private ITrendConverterCfg m_TrendConverterCfg;
        /// <summary>
        /// Once true, OnGetData returns null without polling until the next COLLECT_DATA step sets
        /// it back to false.
        /// </summary>
        private bool m_HasFinished; //marks what data object is ready
        /// <summary>
        /// Runs of consecutive tag numbers built at the end of ParseCfg. They are passed to
        /// GetTrendsAsync as the request.
        /// </summary>
        private readonly List<TagInterval> m_TagIntervals;
        /// <summary>
        /// Set when the facade has delivered the time stamps. This keeps OnGetData from fetching
        /// them again in the same cycle.
        /// </summary>
        private bool m_TimeValuesReceived;
        /// <summary>
        /// Sorted by tag number, so enumeration yields ascending keys. The interval building in
        /// ParseCfg depends on that order.
        /// </summary>
        private readonly SortedDictionary<uint, TagInfo> m_TagList;
        /// <summary>
        /// Time axis of the trend. It is replaced by the out argument of GetTrendTimeValues, and
        /// each tag's value list is indexed by the same position.
        /// </summary>
        private List<DateTime> m_TimeValues;
        /// <summary>
        /// Holds one received value set per tag. OnGetData keeps only the first set that arrives
        /// for each tag.
        /// </summary>
        private readonly List<TagTrendDO> m_DataValues;

        #endregion

        #region private methods

        /// <summary>
        /// construct tag name for vibro/tacho characteristics
        /// </summary>
        /// <param name="tagID">current tag</param>
        /// <param name="valueType">function type</param>
        /// <param name="lowBandRange"></param>
        /// <param name="highBandRange"></param>
        /// <param name="tachoChannelNumber"></param>
        /// <param name="multiplier"></param>
        /// <param name="bandType"></param>
        /// <returns>tag name</returns>
        private string GetTagName(uint tagID, ValueTypes valueType, float lowBandRange, float highBandRange,
                                 ushort tachoChannelNumber, float multiplier, BandTypes bandType)
        {
            // Tags outside both the tacho and vibro ranges, such as SAU tags 400 to 499, get this
            // empty name. ParseCfg names SAU tags from the converter configuration instead.
            string tagName = "";

            // tacho channel
            if (tagID >= TAG_TACHO_BEGIN && tagID < (TAG_TACHO_BEGIN + TACHOIN_COUNT))
            {
                // Converts the tag back to a 1-based tacho number, for example 206 - 205 + 1 = 2.
                uint tachoNumber = tagID - TAG_TACHO_BEGIN + 1;

                m_TrendConverterCfg.GetTachoPointName(tachoNumber, out tagName);

                return tagName;
            }

            //vibro channel
            if (tagID >= TAG_VIBRO_BEGIN && tagID < TAG_VIBRO_BEGIN + VIBROIN_COUNT * TAG_VIBRO_DELTA)
            {
                string channelcode;
                // Integer division drops the parameter offset within the channel, for example
                // (20512 - 20000) / 1000 + 1 = 1.
                uint vibroChannelNumber = (tagID - TAG_VIBRO_BEGIN) / TAG_VIBRO_DELTA + 1;

                //get vibrochannel code
                m_TrendConverterCfg.GetVibroPointCode(vibroChannelNumber, out channelcode);

                //average
                if (valueType == ValueTypes.Average)
                {
                    // Each value type gets its own localized text appended directly to the channel
                    // code. Only one of the following branches can match a given valueType.
                    string getTrendTagNameAverage = ResourceLoaderStr.GetString("RTName_TrendParameter_Average");
                    tagName = string.Format(TAGNAME_VIBRO_AVERAGE,
                                            channelcode,
                                            getTrendTagNameAverage);
                }

                //PeakPeak
                if (valueType == ValueTypes.PeakPeak)
                {
                    string getTrendTagNamePeakPeak = ResourceLoaderStr.GetString("RTName_TrendParameter_PeakPeak");
                    tagName = string.Format(TAGNAME_VIBRO_PEAKPEAK, channelcode, getTrendTagNamePeakPeak);
                }

                //Peak
                if (valueType == ValueTypes.Peak)
                {
                    string getTrendTagNamePeak = ResourceLoaderStr.GetString("RTName_TrendParameter_Peak");
                    tagName = string.Format(TAGNAME_VIBRO_PEAKPEAK, channelcode, getTrendTagNamePeak);
                }

                // Crest
                if (valueType == ValueTypes.Crest)
                {
                    string getTrendTagNameCrest = ResourceLoaderStr.GetString("RTName_TrendParameter_Crest");
                    tagName = string.Format(TAGNAME_VIBRO_PEAKPEAK, channelcode, getTrendTagNameCrest);
                }

                //rms all time
                if (valueType == ValueTypes.RMS && bandType == BandTypes.UNDEFINED)
                {
                    // UNDEFINED band type means the channel-wide RMS. It is named with the fixed
                    // 10 to 1000 Hz range rather than the band arguments.
                    string getTrendTagNameOverallRMS = ResourceLoaderStr.GetString("RTName_TrendParameter_RMS");

                    tagName = string.Format(TAGNAME_VIBRO_ABSBAND, channelcode, getTrendTagNameOverallRMS,
                                            OVERALL_RMS_LOW_BAND_RANGE, OVERALL_RMS_HIGH_BAND_RANGE);
                }

                //rms abs band
                if (valueType == ValueTypes.RMS && bandType != BandTypes.UNDEFINED)
                {
                    // Absolute and cutting bands are named by their frequency limits. For example,
                    // code "P1", RMS text "RMS" and limits 1 and 10 give "P1RMS 1 - 10".
                    if (bandType == BandTypes.BandAbsolute || bandType == BandTypes.BandCutting)
                    {
                        string getTrendTagNameRMS = ResourceLoaderStr.GetString("RTName_TrendParameter_RMS");

                        tagName = string.Format(TAGNAME_VIBRO_ABSBAND, channelcode, getTrendTagNameRMS, lowBandRange,
                                                highBandRange);
                    }
                    else if (bandType == BandTypes.BandRelative || bandType == BandTypes.BandPhase)
                    {
                        string shaftName;

                        // Relative and phase bands are named by the multiplier and the shaft's
                        // tacho point name, for example "P12x" followed by the shaft name for
                        // factor 2. Other band types leave the name empty.
                        m_TrendConverterCfg.GetTachoPointName(tachoChannelNumber, out shaftName);

                        tagName = string.Format(TAGNAME_VIBRO_RELBAND, channelcode, multiplier, shaftName);
                    }
                }

                // Phase
                if (valueType == ValueTypes.Phase)
                {
                    string shaftName;

                    // The phase tag name also uses the shaft name and the factor, with the
                    // localized phase text in front of them.
                    m_TrendConverterCfg.GetTachoPointName(tachoChannelNumber, out shaftName);

                    string trendTagNamePhase = ResourceLoaderStr.GetString("RTName_TrendParameter_Phase");

                    tagName = string.Format(TAGNAME_VIBRO_PHASE, channelcode, trendTagNamePhase, multiplier,
                                            shaftName);
                }
            }

            return tagName;
        }

        /// <summary>
        /// get tag thresholds
        /// </summary>
        /// <param name="node"></param>
        /// <returns></returns>
        private static ParamRegionProperties GetRegion(XmlNode node)
        {
            ParamRegionProperties regProps = new ParamRegionProperties();

            // Only the abs_level_region child is read. If it is absent, the returned properties
            // keep their defaults.
            XmlNode highBoundsNode = node.SelectSingleNode(ABS_LEVEL_REGION_NODE_NAME);

            if (highBoundsNode != null)
            {
                // Each of the four thresholds is optional. A missing attribute leaves its value
                // and Have flag untouched, so a consumer can tell an absent limit from a zero
                // limit.
                XmlAttribute highAlarm = highBoundsNode.Attributes[HIGH_ALARM_ATTR_NAME];
                XmlAttribute highWarning = highBoundsNode.Attributes[HIGH_WARNING_ATTR_NAME];
                XmlAttribute lowWarning = highBoundsNode.Attributes[LOW_WARNING_ATTR_NAME];
                XmlAttribute lowAlarm = highBoundsNode.Attributes[LOW_ALARM_ATTR_NAME];

                if (highAlarm != null)
                {
                    // float.Parse uses the current culture, so the decimal separator in the XML
                    // must match it, or a FormatException is thrown.
                    regProps.HighAlarmLevel = float.Parse(highAlarm.Value);
                    regProps.HaveHighAlarmLevel = true;
                }

                if (highWarning != null)
                {
                    regProps.HighWarningLevel = float.Parse(highWarning.Value);
                    regProps.HaveHighWarningLevel = true;
                }

                if (lowWarning != null)
                {
                    regProps.LowWarningLevel = float.Parse(lowWarning.Value);
                    regProps.HaveLowWarningLevel = true;
                }

                if (lowAlarm != null)
                {
                    regProps.LowAlarmLevel = float.Parse(lowAlarm.Value);
                    regProps.HaveLowAlarmLevel = true;
                }
            }

            return regProps;
        }

        /// <summary>
        /// cfg parsing
        /// </summary>
        private void ParseCfg()
        {
            // Clears the tag table and intervals first, so calling ParseCfg again rebuilds them
            // instead of adding duplicate keys, which SortedDictionary.Add rejects with an
            // ArgumentException.
            m_TagList.Clear();
            m_TagIntervals.Clear();

            XmlDocument xmldoc = new XmlDocument();

            // Throws an XmlException if the configuration is not well-formed XML, and a null
            // m_DeviceCfg also fails here. No tags are built in either case.
            xmldoc.LoadXml(m_DeviceCfg);

            XmlNodeList vibroChannelNodes = xmldoc.DocumentElement.SelectNodes(VIBRO_CHANNEL_NODES);

            XmlNodeList tachoChannelNodes = xmldoc.DocumentElement.SelectNodes(TACHO_CHANNEL_NODES);

            // overloaded params units
            XmlNodeList paramsUnitsNodesList = xmldoc.DocumentElement.SelectNodes(PARAM_UNIT_NODES);

            XmlNode modbusNode = xmldoc.DocumentElement.SelectSingleNode(MODBUS_NODE_NAME);

            // The unit overrides must be parsed before the vibro loop, because MakeTag looks them
            // up while the channel tags are created.
            m_OverloadedParamUnits.Clear();

            foreach (XmlNode node in paramsUnitsNodesList)
            {
                // channel_number, parameter_number and unit are required; a missing attribute
                // causes a NullReferenceException. A repeated channel and parameter pair keeps the
                // unit from the last entry.
                uint channelNumber = uint.Parse(node.Attributes["channel_number"].Value);

                if (!m_OverloadedParamUnits.ContainsKey(channelNumber))
                {
                    m_OverloadedParamUnits.Add(channelNumber, new Dictionary<uint, UnitTypes>());
                }

                uint paramNumber = uint.Parse(node.Attributes["parameter_number"].Value);
                // The unit attribute holds the integer value of a UnitTypes member.
                UnitTypes unitType = (UnitTypes)(int.Parse(node.Attributes[UNIT_ATTR_NAME].Value));

                m_OverloadedParamUnits[channelNumber][paramNumber] = unitType;
            }

            // vibro channel range
            foreach (XmlNode channelNode in vibroChannelNodes)
            {
                XmlNodeList paramsList;
                XmlNode moreParamsNode;
                XmlNode lessParamsNode;
                XmlNode node1;
                XmlNode node2;

                XmlNode peakNode;
                XmlNode crestNode;
                XmlNode rmsUnitNode;

                uint channelNumber; ;

                UnitTypes paramsUnitType;
                UnitTypes channelUnitType;

                uint baseTagIndex;

                channelNumber = uint.Parse(channelNode.Attributes[NUMBER_ATTR_NAME].Value);
                // Every tag of this channel is an offset from this base. Parameter and band
                // numbers within one channel must differ, or m_TagList.Add throws.
                baseTagIndex = TAG_VIBRO_BEGIN + (channelNumber - 1) * TAG_VIBRO_DELTA;

                // The first "param" child is required. Its unit is used for the band tags of the
                // channel.
                moreParamsNode = channelNode.SelectSingleNode(PARAMS_INFO_NAME);
                // single parameter with max quantity
                paramsUnitType = (UnitTypes)(int.Parse(moreParamsNode.Attributes[UNIT_ATTR_NAME].Value));

                // single parameter with min quantity
                lessParamsNode = channelNode;
                // The channel element's own unit attribute is the default unit for the Average,
                // PeakPeak, Peak, Crest and overall RMS tags, which MakeTag may override per
                // parameter.
                channelUnitType = (UnitTypes)(int.Parse(lessParamsNode.Attributes[UNIT_ATTR_NAME].Value));

                node1 = channelNode.SelectSingleNode(AVERAGE_NODE_NAME);
                node2 = channelNode.SelectSingleNode(PEAKPEAK_NODE_NAME);
                peakNode = channelNode.SelectSingleNode(PEAK_NODE_NAME);
                crestNode = channelNode.SelectSingleNode(CREST_NODE_NAME);
                rmsUnitNode = channelNode.SelectSingleNode(OVERALLRMS_NODE_NAME);

                // MakeTag skips any of these five nodes that is absent, so a channel may define
                // only some of them.
                MakeTag(channelUnitType, channelNumber, ValueTypes.Average, node1, baseTagIndex);
                MakeTag(channelUnitType, channelNumber, ValueTypes.PeakPeak, node2, baseTagIndex);
                MakeTag(channelUnitType, channelNumber, ValueTypes.Peak, peakNode, baseTagIndex);
                MakeTag(channelUnitType, channelNumber, ValueTypes.Crest, crestNode, baseTagIndex);
                MakeTag(channelUnitType, channelNumber, ValueTypes.RMS, rmsUnitNode, baseTagIndex);

                paramsList = channelNode.SelectNodes(ABS_BAND_NODES);

                foreach (XmlNode node in paramsList)
                {
                    uint bandNumber;
                    float lowFreq;
                    float highFreq;
                    bool cuttingBand;
                    ValueTypes valueType;
                    uint bandIndex;
                    string tagName;
                    ParamRegionProperties prps;

                    bandNumber = uint.Parse(node.Attributes[NUMBER_ATTR_NAME].Value);
                    lowFreq = float.Parse(node.Attributes[ABS_BAND_LOW_FREQ_ATTR_NAME].Value);
                    highFreq = float.Parse(node.Attributes[ABS_BAND_HIGH_FREQ_ATTR_NAME].Value);
                    // A band that has a cutting_rel_bands child is named as a cutting band. The
                    // name format is the same as for an absolute band.
                    cuttingBand = (node.SelectSingleNode(CUTTING_REL_BANDS_NODE_NAME) != null);
                    // The stored value type comes from the value_type attribute. The name is
                    // always built as an RMS band name.
                    valueType = (ValueTypes)uint.Parse(node.Attributes[VALUETYPE_ATTR_NAME].Value);
                    bandIndex = baseTagIndex + bandNumber;

                    // Absolute bands have no shaft or factor, so zeros are passed for those
                    // arguments.
                    tagName = GetTagName(bandIndex, ValueTypes.RMS, lowFreq, highFreq, 0, 0, cuttingBand ? BandTypes.BandCutting : BandTypes.BandAbsolute);

                    //property on abs levels
                    prps = GetRegion(node);

                    m_TagList.Add(bandIndex, new TagInfo(tagName, valueType, paramsUnitType, prps));
                }

                paramsList = channelNode.SelectNodes(REL_BAND_NODES);

                foreach (XmlNode node in paramsList)
                {
                    //property on rel tag
                    uint bandNumber;
                    float lowBound;
                    float upperBound;
                    UInt16 shaftNumber;
                    float factor;
                    BandTypes rangetype;
                    uint bandIndex;
                    string tagName;

                    //property for phase tag
                    ParamRegionProperties prps;

                    TagInfo currentTag;
                    XmlNode phaseNode;

                    bandNumber = uint.Parse(node.Attributes[NUMBER_ATTR_NAME].Value);
                    lowBound = float.Parse(node.Attributes[REL_BAND_LOWER_BOUND_ATTR_NAME].Value);
                    upperBound = float.Parse(node.Attributes[REL_BAND_UPPER_BOUND_ATTR_NAME].Value);
                    shaftNumber = UInt16.Parse(node.Attributes[REL_BAND_SHAFT_ATTR_NAME].Value);
                    factor = float.Parse(node.Attributes[REL_BAND_FACTOR_ATTR_NAME].Value);
                    // ranges_type picks the naming branch in GetTagName. Relative or phase types
                    // give the factor-times-shaft name, absolute or cutting types give the
                    // bound-range name, and UNDEFINED gives the overall RMS name.
                    rangetype = (BandTypes)int.Parse(node.Attributes[REL_BAND_RANGES_TYPE_ATTR_NAME].Value);
                    bandIndex = baseTagIndex + bandNumber;

                    tagName = GetTagName(bandIndex, ValueTypes.RMS, lowBound, upperBound, shaftNumber, factor, rangetype);

                    //property on rel levels
                    prps = GetRegion(node);

                    // The TagInfo is kept in a local so that a phase child, if present, can attach
                    // its link data to this band tag.
                    currentTag = new TagInfo(tagName, ValueTypes.RMS, paramsUnitType, prps);

                    m_TagList.Add(bandIndex, currentTag);

                    // An optional phase child adds a second tag, in degrees, at its own number
                    // within the same channel.
                    phaseNode = node.SelectSingleNode(PHASE_NODE_NAME);

                    if (phaseNode != null)
                    {
                        uint phaseNumber;
                        uint phaseIndex;

                        phaseNumber = Convert.ToUInt32(phaseNode.Attributes[NUMBER_ATTR_NAME].Value);
                        phaseIndex = baseTagIndex + phaseNumber;

                        tagName = GetTagName(phaseIndex, ValueTypes.Phase, lowBound, upperBound,
                                             shaftNumber, factor, BandTypes.UNDEFINED);

                        //property on phase levels
                        prps = GetRegion(phaseNode);

                        m_TagList.Add(phaseIndex, new TagInfo(tagName, ValueTypes.Phase, UnitTypes.ANGLE_DEG_TYPE, prps));

                        Zenledor.VDEConnectivity.DeviceAPFData ad = new Zenledor.VDEConnectivity.DeviceAPFData();
                        // Links the band to the tacho tag of its shaft, for example shaft 2 gives
                        // frequency tag 206. FillUpDataObject only sends this link when both
                        // linked tags are in m_TagList.
                        ad.FreqParameterID = TAG_TACHO_BEGIN + shaftNumber - 1;
                        ad.PhaseParameterID = phaseIndex;
                        currentTag.APFData = ad;
                    }
                }
            }

            //tacho range

            foreach (XmlNode shaftnode in tachoChannelNodes)
            {
                uint channelNumber;
                UnitTypes rpmUnitType;
                uint rpmIndex;
                string tagName;
                ParamRegionProperties prps;

                channelNumber = uint.Parse(shaftnode.Attributes[NUMBER_ATTR_NAME].Value);
                rpmUnitType = (UnitTypes)(int.Parse(shaftnode.Attributes[UNIT_ATTR_NAME].Value));
                // Tacho channel numbers 1 to 3 give tags 205 to 207. Numbers outside that range
                // produce a tag that GetTagName does not treat as tacho, so its name stays empty.
                rpmIndex = TAG_TACHO_BEGIN + channelNumber - 1;

                // For tacho tags GetTagName uses only the tag number, so the value type and band
                // arguments are placeholders.
                tagName = GetTagName(rpmIndex, ValueTypes.UNDEFINED, 0, 0, 0, 0, BandTypes.UNDEFINED);

                //property on rel levels
                prps = GetRegion(shaftnode);

                m_TagList.Add(rpmIndex, new TagInfo(tagName, ValueTypes.UNDEFINED, rpmUnitType, prps));
            }

            //SAU
            if (modbusNode != null)
            {
                for (int nsau = 0; nsau < SAU_COUNT; nsau++)
                {
                    byte nIsParamOn;
                    string paramName;
                    float fLowLimit;
                    float fHighLimit;
                    int paramUnit;
                    float fhighAlarm;
                    byte chighAlarmOn;
                    float fhighWarning;
                    byte chighWarningOn;
                    float flowWarning;
                    byte clowWarningOn;
                    float flowAlarm;
                    byte clowAlarmOn;
                    ParamRegionProperties prps;
                    uint sauTag;

                    // The converter uses 1-based SAU numbers, while the loop counter is 0-based.
                    // This is why nsau + 1 is passed here and TAG_SAU_BEGIN + nsau is used below.
                    m_TrendConverterCfg.GetSAUParamCfg((uint)(nsau + 1), out nIsParamOn, out paramName, out fLowLimit, out fHighLimit, out paramUnit, out fhighAlarm, out chighAlarmOn, out fhighWarning, out chighWarningOn, out flowWarning, out clowWarningOn, out flowAlarm, out clowAlarmOn);

                    // Parameters that are switched off get no tag, which leaves gaps in the 400 to
                    // 499 range that split the tag intervals.
                    if (nIsParamOn == 0)
                    {
                        continue;
                    }

                    // level indicators
                    prps = new ParamRegionProperties();

                    // Each byte flag becomes a boolean: any non-zero value enables the matching
                    // threshold.
                    prps.HighAlarmLevel = fhighAlarm;
                    prps.HaveHighAlarmLevel = (chighAlarmOn != 0);

                    prps.HighWarningLevel = fhighWarning;
                    prps.HaveHighWarningLevel = (chighWarningOn != 0);

                    prps.LowWarningLevel = flowWarning;
                    prps.HaveLowWarningLevel = (clowWarningOn != 0);

                    prps.LowAlarmLevel = flowAlarm;
                    prps.HaveLowAlarmLevel = (clowAlarmOn != 0);

                    sauTag = (uint)(TAG_SAU_BEGIN + nsau);

                    m_TagList.Add(sauTag, new TagInfo(paramName, ValueTypes.UNDEFINED, (UnitTypes)paramUnit, prps));
                }
            }


            //adding params to data object
            if (m_TagList.Count > 0)
            {
                bool bFirst = true;
                uint intervalBeginTag = 0;
                uint intervalEndTag = 0;

                foreach (uint tag in m_TagList.Keys)
                {
                    if (bFirst)
                    {
                        intervalBeginTag = tag;
                        intervalEndTag = tag;
                        bFirst = false;
                    }
                    else if (tag - intervalEndTag > 1)
                    {
                        m_TagIntervals.Add(new TagInterval(intervalBeginTag, intervalEndTag));
                        intervalBeginTag = tag;
                        intervalEndTag = tag;
                    }
                    else
                    {
                        intervalEndTag++;
                    }
                }

                // The last open run is never closed inside the loop, so it is added here.
                m_TagIntervals.Add(new TagInterval(intervalBeginTag, intervalEndTag));
            }

        }

        /// <summary>
        /// makes tag for vibro or tacho, adds it to the list  
        /// </summary>
        /// <param name="paramsUnitType"></param>
        /// <param name="channelNumber"></param>
        /// <param name="valueType"></param>
        /// <param name="paramXmlNode"></param>
        /// <param name="baseTagIndex"></param>
        private void MakeTag(UnitTypes paramsUnitType, uint channelNumber, ValueTypes valueType, XmlNode paramXmlNode, uint baseTagIndex)
        {
            // Configuration nodes that are absent simply produce no tag.
            if (paramXmlNode == null)
            {
                return;
            }

            UnitTypes singleParamUnitType;

            //default for channel
            singleParamUnitType = paramsUnitType;

            //single parameter

            uint paramNumber = Convert.ToUInt32(paramXmlNode.Attributes[NUMBER_ATTR_NAME].Value);

            // An override in the Parameter units list for this channel and parameter number
            // replaces the channel's default unit.
            if (m_OverloadedParamUnits.ContainsKey(channelNumber))
            {
                // if current parameter's unit type is overloaded then single parameter type will be override unit type
                if (m_OverloadedParamUnits[channelNumber].ContainsKey(paramNumber))
                {
                    singleParamUnitType = m_OverloadedParamUnits[channelNumber][paramNumber];
                }
            }

            // The tag number is the channel base plus the parameter's number attribute, for
            // example channel 1, number 1 gives 20001.
            uint tagIndex = baseTagIndex + paramNumber;

            string tagName = GetTagName(tagIndex, valueType, 0, 0, 0, 0, BandTypes.UNDEFINED);

            //property on rel levels
            ParamRegionProperties prps = GetRegion(paramXmlNode);

            m_TagList.Add(tagIndex, new TagInfo(tagName, valueType, singleParamUnitType, prps));
        }

        /// <summary>
        /// Orders received values by ascending tag number. Handlers and sample columns are then
        /// added in the same order, and index j refers to the same tag in both loops of
        /// FillUpDataObject.
        /// </summary>
        private static int CompareTagTrendDOByTagNumber(TagTrendDO x, TagTrendDO y)
        {
            return x.tagNumber.CompareTo(y.tagNumber);
        }

        /// <summary>
        /// data object filling up
        /// </summary>
        private void FillUpDataObject()
        {
            // Sorting first makes position j stable, so the per-tag scale lists, the handler order
            // and the sample columns all line up.
            m_DataValues.Sort(CompareTagTrendDOByTagNumber);

            List<float> multiplier = new List<float>();
            List<float> base1 = new List<float>();

            for (int j = 0; j < m_DataValues.Count; j++)
            {
                TagTrendDO dataValue = m_DataValues[j];
                // Every received tag number must be in m_TagList, otherwise the indexer throws
                // KeyNotFoundException. A name sent with the data takes precedence over the
                // configured name.
                TagInfo tag = m_TagList[dataValue.tagNumber];
                string tagName = dataValue.tagName ?? tag.Parameter.Name;

                ((IDeviceTrendFamilyCOM_DO)m_DataObject).AddHandler(dataValue.tagNumber, tagName,
                                        (uint)tag.Parameter.ParameterValueType,
                                        (uint)tag.Parameter.UnitType,
                                        tag.Regions.HighAlarmLevel,
                                        tag.Regions.HaveHighAlarmLevel ? (byte)0x01 : (byte)0x00,
                                        tag.Regions.HighWarningLevel,
                                        tag.Regions.HaveHighWarningLevel ? (byte)0x01 : (byte)0x00,
                                        tag.Regions.LowWarningLevel,
                                        tag.Regions.HaveLowWarningLevel ? (byte)0x01 : (byte)0x00,
                                        tag.Regions.LowAlarmLevel,
                                        tag.Regions.HaveLowAlarmLevel ? (byte)0x01 : (byte)0x00);

                // Builds the linear map from the raw integer range to the engineering range, value
                // = multiplier * raw + base. For example, MinInt 200, MaxInt 1000, MinFloat 0 and
                // MaxFloat 40 give multiplier 0.05 and base -10, so raw 200 maps to 0 and raw 1000
                // maps to 40.
                int deltaInt = (dataValue.MaxInt - dataValue.MinInt);
                if (deltaInt != 0)
                {
                    multiplier.Add((dataValue.MaxFloat - dataValue.MinFloat) / Convert.ToSingle(deltaInt));
                    base1.Add((dataValue.MinFloat * Convert.ToSingle(dataValue.MaxInt) -
                               dataValue.MaxFloat * Convert.ToSingle(dataValue.MinInt)) / Convert.ToSingle(deltaInt));
                }
                else
                {
                    // A zero integer span would divide by zero, so both factors are set to 0 and
                    // every Word or Byte sample of that tag scales to 0.
                    multiplier.Add(0.0f);
                    base1.Add(0.0f);
                }
            }

            // Each time stamp becomes one sample row. Every tag's value list must have at least as
            // many entries as m_TimeValues, or the index i is out of range.
            for (int i = 0; i < m_TimeValues.Count; i++)
            {
                // The time stamp is treated as local time and converted to a UTC file time
                // (100-nanosecond intervals since 1601) for AddData.
                DateTime time = DateTime.SpecifyKind(m_TimeValues[i], DateTimeKind.Local);

                Int64 fileTimeValue = time.ToFileTimeUtc();

                List<float> values = new List<float>();
                // Collects the column positions of the valid values. The list is passed only when
                // some value in the row is invalid, so that AddData can match the shortened values
                // array to its columns.
                List<ushort> nanValues = new List<ushort>();
                bool aTrendIsNaN = false;

                for (int j = 0; j < m_DataValues.Count; j++)
                {
                    TagTrendDO tagValue = m_DataValues[j];
                    float floatValue;
                    bool isValid;

                    switch (tagValue.tagType)
                    {
                        case TagTypes.Float:
                            {
                                List<FloatParam> floatParams = tagValue.values as List<FloatParam>;
                                // Float samples are used as received, and they are valid only when
                                // their validity is OK.
                                floatValue = floatParams[i].Value;
                                isValid = (floatParams[i].Validity == ValidityDataTypes.OK);
                                break;
                            }
                        case TagTypes.ArtificialTacho:
                            {
                                // Artificial tacho values are plain floats with no validity flag,
                                // so they are always treated as valid.
                                List<float> floatParams = tagValue.values as List<float>;
                                floatValue = floatParams[i];
                                isValid = true;
                                break;
                            }
                        case TagTypes.Word:
                            {
                                List<WordParam> wordParams = tagValue.values as List<WordParam>;
                                float value = Convert.ToSingle(wordParams[i].Value);

                                // Word and Byte samples are raw integers that are scaled with this
                                // tag's factors from the first loop.
                                floatValue = multiplier[j] * value + base1[j];
                                isValid = (wordParams[i].Validity == ValidityDataTypes.OK);
                            }
                            break;
                        case TagTypes.Byte:
                            {
                                List<ushort> wordParams = tagValue.values as List<ushort>;
                                float value = Convert.ToSingle(wordParams[i]);

                                floatValue = multiplier[j] * value + base1[j];
                                isValid = true;
                            }
                            break;
                        default:
                            string strTagName = m_TagList[tagValue.tagNumber].Parameter.Name;
                            string strMessage = string.Format(ResourceLoaderStr.GetString("RTMsg_IncorrectSCADATrendDataParameterType"), tagValue.tagType, strTagName, tagValue.tagNumber);
                            // Any other tag type stops the whole fill with a localized error that
                            // names the type, the tag and its number.
                            throw new SCADADriverException(null, strMessage, "");
                    }
                    // Invalid samples are left out of the values array and only set the flag, so
                    // the row then lists the columns that are present.
                    if (isValid)
                    {
                        values.Add(floatValue);
                        nanValues.Add(Convert.ToUInt16(j));
                    }
                    else
                    {
                        aTrendIsNaN = true;
                    }
                }

                ((IDeviceTrendFamilyCOM_DO)m_DataObject).AddData(fileTimeValue, values.ToArray(), aTrendIsNaN ? nanValues.ToArray() : null);
            }

            // process phase links

            foreach (KeyValuePair<uint, TagInfo> pair in m_TagList)
            {
                // The APF data, if set, belongs to a relative band that has a phase child. The
                // link is added only when both the phase tag and the frequency tag were
                // configured.
                if (pair.Value.APFData != null)
                {
                    uint phaseParameterID = pair.Value.APFData.PhaseParameterID;
                    uint freqParameterID = pair.Value.APFData.FreqParameterID;

                    if (m_TagList.ContainsKey(phaseParameterID) && m_TagList.ContainsKey(freqParameterID))
                    {
                        ((IDeviceTrendFamilyCOM_DO)m_DataObject).AddAPFLink(pair.Key, phaseParameterID, freqParameterID);
                    }
                }
            }
        }

        /// <summary>
        /// Looking for loss of data and inform user about this
        /// </summary>
        private void ReportErrors()
        {
            // Called after FillUpDataObject. Each configured tag that received no values in this
            // cycle gets its own error report, and the other tags are still used.
            foreach (KeyValuePair<uint, TagInfo> pair in m_TagList)
            {
                if (pair.Value.IsValuesReceived)
                {
                    continue;
                }

                // An operation without a client handler reports with an empty client name.
                string clientName = m_ClientHandler == null ? "" : m_ClientHandler.ClientName;
                string strWorkSession = ResourceLoaderStr.GetString("RTOpName_WorkSession");

                string strMessage = string.Format(ResourceLoaderStr.GetString("RTMsg_CannotGetTrendDataFromSCADA"),
                                                  pair.Value.Parameter.Name, pair.Key, m_DeviceName);

                VDSrvException exp = new VDSrvException(null, clientName, m_DBName, strWorkSession,
                                                        Zenledor.VDEFacade.MessageType.ERROR, 0,
                                                        m_SCADAOperationName, strMessage,
                                                        "", "", ReportType.DURING_OPERATION, DetailType.NONE);

                VDException.Report(exp);
            }
        }

        #endregion

        #region ctor

        public OperationTrends(string dbName,
                               ClientHandler clientHandler, string deviceName, VDScadaFacade facade, uint deviceIndex)
            : base(dbName, clientHandler, deviceName, deviceIndex)
        {
            // The facade instance serves as the trend interface for every SCADA call of this
            // operation.
            m_FacadeTrends = facade;

            m_DataObject = null;
            m_DeviceCfg = null;
            m_TrendConverterCfg = null;
            m_HasFinished = false;
            // The base class uses this localized name in error reports; ReportErrors passes it as
            // the operation name.
            m_SCADAOperationName = ResourceLoaderStr.GetString("RTName_SCADAOperation_Trends");
            m_TagIntervals = new List<TagInterval>();
            m_TimeValuesReceived = false;
            m_TagList = new SortedDictionary<uint, TagInfo>();
            m_TimeValues = new List<DateTime>();
            m_DataValues = new List<TagTrendDO>();
        }

        #endregion

        #region base override methods

        protected override void OnInitialize(IAstdDevConverter pIAstdDevConverter, object varParams)
        {
            // The converter must be a ConverterTrends. With any other type the cast yields null
            // and the next line throws.
            ConverterTrends convertor = pIAstdDevConverter as ConverterTrends;

            m_DataObject = convertor.DataObject;
            m_DeviceCfg = convertor.DeviceCfg;
            m_TrendConverterCfg = convertor.TrendConverterCfg;
            // Must come after the three assignments above, because ParseCfg reads m_DeviceCfg and
            // calls into m_TrendConverterCfg through GetTagName.
            ParseCfg();
        }

        protected override void OnFinalize()
        {
            // If the first state query fails and ProcessException returns, this default state is
            // used for the running check.
            OperationState os = new OperationState();

            try
            {
                os = m_FacadeTrends.GetTrendsOperationState();
            }
            catch (Exception e)
            {
                ProcessException(e);
            }

            if (os.ExecutionState == ExecutionState.STATE_SCADASERVER_RUNNING)
            {
                try
                {
                    // Only a request that is still running is cancelled. A finished or idle one is
                    // left alone.
                    m_FacadeTrends.CancelTrendsAsync();
                }
                catch (Exception e)
                {
                    ProcessException(e);
                }
            }

            // Polls every 100 ms. Since the counter advances by 100 per pass, the wait lasts about
            // WAIT_FOR_CANCEL_INTERVAL milliseconds at most, and it ends early once the state
            // leaves RUNNING.
            for (int i = 0; i < WAIT_FOR_CANCEL_INTERVAL; i += 100)
            {
                try
                {
                    os = m_FacadeTrends.GetTrendsOperationState();
                }
                catch (Exception e)
                {
                    ProcessException(e);
                }

                if (os.ExecutionState != ExecutionState.STATE_SCADASERVER_RUNNING)
                {
                    break;
                }

                Thread.Sleep(100);
            }
        }

        /// <summary>
        /// Only the COLLECT_DATA step does work here; other steps are ignored.
        /// </summary>
        protected override void OnRequestData(E_ASTDDEV_CMD_STEP_TYPE eCmdStep)
        {
            switch (eCmdStep)
            {
                case E_ASTDDEV_CMD_STEP_TYPE.V_step_COLLECT_DATA:
                    {
                        // reset data object
                        ((IDeviceTrendFamilyCOM_DO)m_DataObject).Clear();
                        // Every per-cycle flag and buffer is reset before the new request, so
                        // values from an earlier cycle cannot be mixed into this one.
                        m_TimeValuesReceived = false;

                        foreach (uint key in m_TagList.Keys)
                        {
                            m_TagList[key].IsValuesReceived = false;
                        }

                        m_TimeValues.Clear();
                        m_DataValues.Clear();

                        m_HasFinished = false;

                        try
                        {
                            // Starts the asynchronous read over the intervals built by ParseCfg.
                            // The results are collected by later OnGetData calls.
                            m_FacadeTrends.GetTrendsAsync(m_DeviceIndex, m_TagIntervals);
                        }
                        catch (Exception e)
                        {
                            ProcessException(e);
                        }
                    }
                    break;
            }
        }

        protected override void OnGetData(out object ppUnk)
        {
            // Null is also the result after the data object has already been returned in this
            // cycle.
            ppUnk = null;  // failure

            if (m_HasFinished)
            {
                return;
            }

            OperationState os = new OperationState();

            try
            {
                os = m_FacadeTrends.GetTrendsOperationState();
            }
            catch (Exception e)
            {
                ProcessException(e);
            }

            // Data is read both while the request runs and once it has finished. In the finished
            // state this still reads any values that arrived after the last poll.
            if (os.ExecutionState == ExecutionState.STATE_SCADASERVER_RUNNING
                || os.ExecutionState == ExecutionState.STATE_SCADASERVER_FINISHED)
            {
                if (!m_TimeValuesReceived)
                {
                    //timevalues
                    try
                    {
                        // Time stamps are requested until the facade reports success. The out
                        // argument replaces m_TimeValues even on a failed call.
                        m_TimeValuesReceived = m_FacadeTrends.GetTrendTimeValues(out m_TimeValues);
                    }
                    catch (Exception e)
                    {
                        ProcessException(e);
                    }
                }

                List<TagTrendDO> tmpDataTrendTag = null;
                bool bRes = false;

                // trend pieces
                try
                {
                    // Each successful call returns the tag value sets available so far. Only the
                    // first set for each tag is kept, and a tag number not in m_TagList throws.
                    bRes = m_FacadeTrends.GetTrendDataValues(out tmpDataTrendTag);
                }
                catch (Exception e)
                {
                    ProcessException(e);
                }

                if (bRes)
                {
                    foreach (TagTrendDO tagValueItem in tmpDataTrendTag)
                    {
                        if (!m_TagList[tagValueItem.tagNumber].IsValuesReceived)
                        {
                            m_DataValues.Add(tagValueItem);
                            m_TagList[tagValueItem.tagNumber].IsValuesReceived = true;
                        }
                    }
                }
            }

            // The fill happens only in the poll that sees FINISHED. The time and value reads above
            // run first, so the final data is included.
            m_HasFinished = (os.ExecutionState == ExecutionState.STATE_SCADASERVER_FINISHED);

            if (m_HasFinished)
            {
                // FillUpDataObject runs before ReportErrors, and both run once per cycle because
                // m_HasFinished makes later calls return early.
                FillUpDataObject();
                ReportErrors();
                ppUnk = m_DataObject;
            }
            else
            {
                // While the request is not finished, the caller receives a progress object instead
                // of data.
                ppUnk = new Percent(os.ProgressValue);
            }
        }

        #endregion
    }
}
