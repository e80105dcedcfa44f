/*
 * Turns device configuration into descriptors used to build trend families for one vibration
 * channel. DeviceXMLConfigParser keeps the last XML string given to LoadConfig and, on each
 * GetBands call, reparses it to list the bands configured for one channel.
 * TrendFamilyHandlerParser sorts the handlers of a device trend family into a FamilyHandlers tree.
 * That tree holds per-channel slots and dictionaries plus tacho and SAU dictionaries, each entry
 * paired with the handler's position in the family. VibroChannelFamilyParser then takes one
 * channel's entries from that tree, adds the tacho entries, and collects them into a
 * VibroChannelFamily under fixed limits on trend and unit counts.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;
using Zenledor.DomainObjects;

#endregion

namespace Zenledor.VDESrv.RT.Cache
{
    /// <summary>
    /// Holds one configuration string shared by all callers, so LoadConfig must run before GetBands
    /// reads it.
    /// </summary>
    static class DeviceXMLConfigParser
    {
        #region Private Members

        /// <summary>
        /// Last string passed to LoadConfig; GetBands parses it anew on every call, so a later
        /// LoadConfig changes what all later calls return.
        /// </summary>
        private static string m_CurrentConfig = "";

        #endregion

        #region Public Methods

        /// <summary>
        /// Loads the configuration.
        /// </summary>
        /// <param name="config">The config.</param>
        public static void LoadConfig(string config)
        {
            m_CurrentConfig = config;
        }

        /// <summary>
        /// Collects band descriptors for the first VibroChannel element whose number attribute,
        /// minus one, equals deviceChannelNumber. They come in the order WaveRMS, Overall_RMS,
        /// Absolute_bands, Relative_bands. Returns an empty list when no channel matches.
        /// </summary>
        public static IEnumerable<FamilyParameterDescriptor> GetBands(int deviceChannelNumber)
        {
            var bands = new List<FamilyParameterDescriptor>();
            var xmlFile = new XmlDocument();
            // The XML is parsed again on each call, and LoadXml throws if the stored string is not
            // well-formed XML.
            xmlFile.LoadXml(m_CurrentConfig);
            var vibroChannelsList = xmlFile.DocumentElement.SelectNodes("VibroChannels/VibroChannel");

            for (int i = 0; i < vibroChannelsList.Count; i++)
            {
                XmlNode vibroChannel = vibroChannelsList[i];
                // The XML numbers channels from one. Example: number="3" gives channelNumber 2,
                // which matches a deviceChannelNumber of 2, and the stored ChannelNumber is this
                // zero-based value.
                var channelNumber = Convert.ToInt32(vibroChannel.Attributes["number"].Value) - 1;

                if (channelNumber == deviceChannelNumber)
                {
                    XmlNodeList waveRmsList = vibroChannel.SelectNodes("WaveRMS");
                    // Indexing an XmlNodeList past its end returns null, so a channel without
                    // WaveRMS adds nothing here; only the first WaveRMS element is read.
                    if (waveRmsList != null && waveRmsList[0]!=null)
                    {
                        var waveRms = waveRmsList[0];
                        var bandNumber = Convert.ToInt32(waveRms.Attributes["number"].Value);
                        // The WaveRMS band gets a fixed 10 to 1000 range rather than one read from
                        // the XML.
                        var desc = new FamilyParameterDescriptor
                            {
                                BandNumber = bandNumber,
                                BandType= BandTypes.OverallRMS,
                                ChannelNumber = channelNumber,
                                LowBandRange = 10f,
                                HighBandRange = 1000f
                            };
                        bands.Add(desc);
                    }
                    // Every Overall_RMS child becomes its own descriptor.
                    XmlNodeList vibroChannelOverallRMS = vibroChannel.SelectNodes("Overall_RMS");
                    if (vibroChannelOverallRMS != null)
                    {
                        for (var j = 0; j < vibroChannelOverallRMS.Count; j++)
                        {
                            XmlNode waveRms = vibroChannelOverallRMS[j];
                            // Overall_RMS entries carry no band number in this form, so each one
                            // gets BandNumber -1.
                            var desc = new FamilyParameterDescriptor {BandNumber = -1, BandType = BandTypes.OverallRMS, ChannelNumber = channelNumber};
                            // Throughout this method, -1 marks a missing or unparsable numeric
                            // attribute. float.TryParse reads with the invariant culture, so the
                            // decimal separator is a dot regardless of the service's locale.
                            if (waveRms.Attributes["low_freq"] != null)
                            {
                                if (!float.TryParse(waveRms.Attributes["low_freq"].Value, NumberStyles.Float, CultureInfo.InvariantCulture, out desc.LowBandRange))
                                    desc.LowBandRange = -1f;
                            }
                            else
                                desc.LowBandRange = -1f;
                            if (waveRms.Attributes["high_freq"] != null)
                            {
                                if (!float.TryParse(waveRms.Attributes["high_freq"].Value, NumberStyles.Float, CultureInfo.InvariantCulture, out desc.HighBandRange))
                                    desc.HighBandRange = -1f;
                            }
                            else
                                desc.HighBandRange = -1f;
                            // value_type is read with Convert.ToInt32, so a non-numeric value
                            // raises an exception rather than falling back; only a missing
                            // attribute defaults to Float.
                            if (waveRms.Attributes["value_type"] != null)
                                desc.ValueType = (ValueTypes)Convert.ToInt32(waveRms.Attributes["value_type"].Value);
                            else
                                desc.ValueType = ValueTypes.Float;
                            bands.Add(desc);
                        }
                    }

                    // Each band under Absolute_bands becomes one descriptor, starting as
                    // OverallRMS.
                    XmlNodeList vibroChannelAbsoluteOverallRMS = vibroChannel.SelectNodes("Absolute_bands/band");
                    if (vibroChannelAbsoluteOverallRMS != null)
                    {
                        for (int j = 0; j < vibroChannelAbsoluteOverallRMS.Count; j++)
                        {
                            XmlNode waveRms = vibroChannelAbsoluteOverallRMS[j];
                            var desc = new FamilyParameterDescriptor();
                            // Absolute bands read their own number attribute, with the same -1
                            // fallback as the frequency bounds.
                            if (waveRms.Attributes["number"] != null)
                            {
                                if (!int.TryParse(waveRms.Attributes["number"].Value, out desc.BandNumber))
                                    desc.BandNumber = -1;
                            }
                            else
                                desc.BandNumber = -1;
                            desc.BandType = BandTypes.OverallRMS;
                            if (waveRms.Attributes["low_freq"] != null)
                            {
                                if (!float.TryParse(waveRms.Attributes["low_freq"].Value, NumberStyles.Float, CultureInfo.InvariantCulture, out desc.LowBandRange))
                                    desc.LowBandRange = -1f;
                            }
                            else
                                desc.LowBandRange = -1f;
                            if (waveRms.Attributes["high_freq"] != null)
                            {
                                if (!float.TryParse(waveRms.Attributes["high_freq"].Value, NumberStyles.Float, CultureInfo.InvariantCulture, out desc.HighBandRange))
                                    desc.HighBandRange = -1f;
                            }
                            else
                                desc.HighBandRange = -1f;
                            if (waveRms.Attributes["value_type"] != null)
                                desc.ValueType = (ValueTypes)Convert.ToInt32(waveRms.Attributes["value_type"].Value);
                            else
                                desc.ValueType = ValueTypes.Float;
                            // Any cutting_band child turns this absolute band into a RelCutting
                            // band and records each child's number, so every cutting_band must
                            // carry a numeric number attribute.
                            XmlNodeList cuttingRelBands = waveRms.SelectNodes("cutting_rel_bands/cutting_band");
                            if (cuttingRelBands != null && cuttingRelBands.Count > 0)
                            {
                                desc.BandType = BandTypes.RelCutting;
                                desc.CuttingRelBandsTags = new List<int>(cuttingRelBands.Count);
                                foreach (var relBand in cuttingRelBands)
                                {
                                    var tag = Convert.ToInt32(((XmlNode) relBand).Attributes["number"].Value);
                                    desc.CuttingRelBandsTags.Add(tag);
                                }
                            }
                            bands.Add(desc);
                        }
                    }
                    // Each band under Relative_bands becomes one descriptor whose type comes from
                    // ranges_type.
                    XmlNodeList vibroChannelRelativeOverallRMS = vibroChannel.SelectNodes("Relative_bands/band");
                    if (vibroChannelRelativeOverallRMS != null)
                    {
                        for (var j = 0; j < vibroChannelRelativeOverallRMS.Count; j++)
                        {
                            XmlNode waveRms = vibroChannelRelativeOverallRMS[j];
                            var desc = new FamilyParameterDescriptor();
                            if (waveRms.Attributes["number"] != null)
                            {
                                if (!int.TryParse(waveRms.Attributes["number"].Value, out desc.BandNumber))
                                    desc.BandNumber = -1;
                            }
                            else
                                desc.BandNumber = -1;
                            // Relative bands add a shaft reference and a factor, each -1 when
                            // missing or unparsable.
                            if (waveRms.Attributes["shaft"] != null)
                            {
                                if (!int.TryParse(waveRms.Attributes["shaft"].Value, out desc.TachoParamReference))
                                    desc.TachoParamReference = -1;
                            }
                            else
                                desc.TachoParamReference = -1;
                            if (waveRms.Attributes["factor"] != null)
                            {
                                if (!float.TryParse(waveRms.Attributes["factor"].Value, NumberStyles.Float, CultureInfo.InvariantCulture, out desc.Koefficient))
                                    desc.Koefficient = -1f;
                            }
                            else
                                desc.Koefficient = -1f;
                            // ranges_type is cast straight to BandTypes, so any integer is
                            // accepted, including ones with no named member; missing or unparsable
                            // text gives Undefined.
                            if (waveRms.Attributes["ranges_type"] != null)
                            {
                                int ranges_type = -1;
                                if (!int.TryParse(waveRms.Attributes["ranges_type"].Value, out ranges_type))
                                    desc.BandType = BandTypes.Undefined;
                                else
                                    desc.BandType = (BandTypes)ranges_type;
                            }
                            else
                                desc.BandType = BandTypes.Undefined;
                            // Relative bands take their range from lower_bound and upper_bound
                            // instead of low_freq and high_freq.
                            if (waveRms.Attributes["lower_bound"] != null)
                            {
                                if (!float.TryParse(waveRms.Attributes["lower_bound"].Value, NumberStyles.Float, CultureInfo.InvariantCulture, out desc.LowBandRange))
                                    desc.LowBandRange = -1f;
                            }
                            else
                                desc.LowBandRange = -1f;
                            if (waveRms.Attributes["upper_bound"] != null)
                            {
                                if (!float.TryParse(waveRms.Attributes["upper_bound"].Value, NumberStyles.Float, CultureInfo.InvariantCulture, out desc.HighBandRange))
                                    desc.HighBandRange = -1f;
                            }
                            else
                                desc.HighBandRange = -1f;

                            if (waveRms.Attributes["value_type"] != null)
                                desc.ValueType = (ValueTypes)Convert.ToInt32(waveRms.Attributes["value_type"].Value);
                            else
                                desc.ValueType = ValueTypes.Float;
                            bands.Add(desc);
                        }
                    }
                    // Stops after the first matching channel, so a later VibroChannel with the
                    // same number is ignored.
                    break;
                }
            }
            return bands;
        }    
        #endregion
    }

    /// <summary>
    /// Result tree built by TrendFamilyHandlerParser. In each KeyValuePair the Key is the handler's
    /// position in the trend family and the Value is the handler. The tacho and SAU dictionaries
    /// are keyed by parameter order number, the vibration dictionary by channel index.
    /// </summary>
    sealed class FamilyHandlers
    {
        public Dictionary<int, KeyValuePair<int, VDEConnectivity.DeviceTrendHandlerDO>> TachoChannelsHandlers { get { return m_TachoChannelsHandlers; } }
        public Dictionary<int, KeyValuePair<int, VDEConnectivity.DeviceTrendHandlerDO>> SAUHandlers { get { return m_SAUHandlers; } }
        public Dictionary<int, VibroChannelHandlers> VibroChannelsHandlers { get { return m_VibroChannelsHandlers; } }

        readonly Dictionary<int, KeyValuePair<int, VDEConnectivity.DeviceTrendHandlerDO>> m_TachoChannelsHandlers = new Dictionary<int, KeyValuePair<int, VDEConnectivity.DeviceTrendHandlerDO>>();
        readonly Dictionary<int, KeyValuePair<int, VDEConnectivity.DeviceTrendHandlerDO>> m_SAUHandlers = new Dictionary<int, KeyValuePair<int, VDEConnectivity.DeviceTrendHandlerDO>>();
        readonly Dictionary<int, VibroChannelHandlers> m_VibroChannelsHandlers = new Dictionary<int,VibroChannelHandlers>();
    }

    /// <summary>
    /// Per-channel slots for one handler of each single kind, plus dictionaries keyed by order
    /// number for user bands, phases and APF links. An unset slot holds a default KeyValuePair
    /// whose Value is null, which VibroChannelFamilyParser.AddHandler skips.
    /// </summary>
    sealed class VibroChannelHandlers
    {
        public KeyValuePair<int, VDEConnectivity.DeviceTrendHandlerDO> AverageHandler { get { return m_AverageHandler; } set { m_AverageHandler = value; } }
        public KeyValuePair<int, VDEConnectivity.DeviceTrendHandlerDO> PeakPeakHandler { get { return m_PeakPeakHandler; } set { m_PeakPeakHandler = value; } }
        public KeyValuePair<int, VDEConnectivity.DeviceTrendHandlerDO> PeakHandler { get { return m_PeakHandler; } set { m_PeakHandler = value; } }
        public KeyValuePair<int, VDEConnectivity.DeviceTrendHandlerDO> CrestHandler { get { return m_CrestHandler; } set { m_CrestHandler = value; } }
        public KeyValuePair<int, VDEConnectivity.DeviceTrendHandlerDO> SKZHandler { get { return m_SKZHandler; } set { m_SKZHandler = value; } }
        public Dictionary<int, KeyValuePair<int, VDEConnectivity.DeviceTrendHandlerDO>> UsersBandsHandlers { get { return m_UsersbandsHandlers; } }
        public Dictionary<int, KeyValuePair<int, VDEConnectivity.DeviceTrendHandlerDO>> PhasesHandlers { get { return m_PhasesHandlers; } }
        public Dictionary<int, VDEConnectivity.DeviceAPFData> APFLinks { get { return m_VibroChannelAPFLinks; } }

        KeyValuePair<int, VDEConnectivity.DeviceTrendHandlerDO> m_AverageHandler;
        KeyValuePair<int, VDEConnectivity.DeviceTrendHandlerDO> m_PeakPeakHandler;
        KeyValuePair<int, VDEConnectivity.DeviceTrendHandlerDO> m_PeakHandler;
        KeyValuePair<int, VDEConnectivity.DeviceTrendHandlerDO> m_CrestHandler;
        KeyValuePair<int, VDEConnectivity.DeviceTrendHandlerDO> m_SKZHandler;

        readonly Dictionary<int, KeyValuePair<int, VDEConnectivity.DeviceTrendHandlerDO>> m_UsersbandsHandlers = new Dictionary<int, KeyValuePair<int, VDEConnectivity.DeviceTrendHandlerDO>>();
        readonly Dictionary<int, KeyValuePair<int, VDEConnectivity.DeviceTrendHandlerDO>> m_PhasesHandlers = new Dictionary<int, KeyValuePair<int, VDEConnectivity.DeviceTrendHandlerDO>>();
        readonly Dictionary<int, VDEConnectivity.DeviceAPFData> m_VibroChannelAPFLinks = new Dictionary<int, VDEConnectivity.DeviceAPFData>();
    }

    /// <summary>
    /// Splits a DeviceTrendFamilyDO into FamilyHandlers; call Parse, then read FamilyHandlers.
    /// </summary>
    sealed class TrendFamilyHandlerParser
    {
        readonly VDEConnectivity.DeviceTrendFamilyDO m_DeviceTrendFamily;
        FamilyHandlers m_FamilyHandlers;

        public TrendFamilyHandlerParser(VDEConnectivity.DeviceTrendFamilyDO deviceTrendFamily)
        {
            m_DeviceTrendFamily = deviceTrendFamily;
        }

        public bool Parse(Guid deviceID, int clientID)
        {
            // Clearing first means a failed Parse leaves FamilyHandlers null rather than holding a
            // result from an earlier call.
            m_FamilyHandlers = null;
            if(m_DeviceTrendFamily==null) return false;
            m_FamilyHandlers = new FamilyHandlers();
            ParseHandlers(deviceID, clientID);
            // Must follow ParseHandlers, because APF links are only attached to channels that
            // ParseHandlers already created.
            ParseAPFLinks();
            return true;
        }

        public FamilyHandlers FamilyHandlers { get { return m_FamilyHandlers; } }

        void ParseHandlers(Guid deviceID, int clientID)
        {
            // offset counts every handler in family order, including ones that match no category,
            // so it stays the handler's index in m_DeviceTrendFamily.Handlers.
            var offset = 0;
            var tc = RTTagConverter.GetInstance(clientID);
            foreach (var handler in m_DeviceTrendFamily.Handlers)
            {
                // Vibration channel parameters go to the per-channel entry for their channel
                // index, created on first use. Tacho and SAU tags go to family-wide dictionaries
                // keyed by order number, and any other tag is skipped.
                if (RTTagConverter.IsTagVibroChannelParam(handler.Parameter.OrderNumer))
                {
                    int ndx = RTTagConverter.VibroChannelNdxByTag(handler.Parameter.OrderNumer);
                    VibroChannelHandlers channelHandlers;
                    if (!m_FamilyHandlers.VibroChannelsHandlers.TryGetValue(ndx, out channelHandlers))
                    {
                        channelHandlers = new VibroChannelHandlers();
                        m_FamilyHandlers.VibroChannelsHandlers.Add(ndx, channelHandlers);
                    }
                    // The first matching test decides the slot. A second handler of a single kind
                    // replaces the earlier one, while the user band, phase, tacho and SAU
                    // dictionaries use Add, which throws on a repeated order number.
                    if(tc.IsOffsetAvg(handler.Parameter.OrderNumer, deviceID))
                        channelHandlers.AverageHandler = new KeyValuePair<int, VDEConnectivity.DeviceTrendHandlerDO>(offset, handler);
                    else if(tc.IsOffsetPeakPeak(handler.Parameter.OrderNumer, deviceID))
                        channelHandlers.PeakPeakHandler = new KeyValuePair<int, VDEConnectivity.DeviceTrendHandlerDO>(offset, handler);
                    else if(tc.IsOffsetPeak(handler.Parameter.OrderNumer, deviceID))
                        channelHandlers.PeakHandler = new KeyValuePair<int, VDEConnectivity.DeviceTrendHandlerDO>(offset, handler);
                    else if(tc.IsOffsetCrest(handler.Parameter.OrderNumer, deviceID))
                        channelHandlers.CrestHandler = new KeyValuePair<int, VDEConnectivity.DeviceTrendHandlerDO>(offset, handler);
                    else if(tc.IsOffsetSKZ(handler.Parameter.OrderNumer, deviceID))
                        channelHandlers.SKZHandler = new KeyValuePair<int, VDEConnectivity.DeviceTrendHandlerDO>(offset, handler);
                    else if(tc.IsOffsetUserBand(handler.Parameter.OrderNumer, deviceID))
                        channelHandlers.UsersBandsHandlers.Add(handler.Parameter.OrderNumer, new KeyValuePair<int, VDEConnectivity.DeviceTrendHandlerDO>(offset, handler));
                    else if (tc.IsOffsetPhase(handler.Parameter.OrderNumer, deviceID))
                        channelHandlers.PhasesHandlers.Add(handler.Parameter.OrderNumer, new KeyValuePair<int, VDEConnectivity.DeviceTrendHandlerDO>(offset, handler));
                }
                else if (RTTagConverter.IsTagTachoChannelParam(handler.Parameter.OrderNumer))
                    m_FamilyHandlers.TachoChannelsHandlers.Add(handler.Parameter.OrderNumer, new KeyValuePair<int, VDEConnectivity.DeviceTrendHandlerDO>(offset, handler));
                else if (RTTagConverter.IsTagSAUParam(handler.Parameter.OrderNumer))
                    m_FamilyHandlers.SAUHandlers.Add(handler.Parameter.OrderNumer, new KeyValuePair<int, VDEConnectivity.DeviceTrendHandlerDO>(offset, handler));
                offset++;
            }
        }

        /// <summary>
        /// Copies each APF link whose key is a vibration channel tag into that channel's APFLinks,
        /// keyed by the same tag; links for channels with no handlers are dropped.
        /// </summary>
        void ParseAPFLinks()
        {
            foreach (var apfLink in m_DeviceTrendFamily.APFLinks)
            {
                if (RTTagConverter.IsTagVibroChannelParam((int)apfLink.Key))
                {
                    int deviceChannelNdx = RTTagConverter.VibroChannelNdxByTag((int)apfLink.Key);
                    VibroChannelHandlers familyHandlers;
                    if (m_FamilyHandlers.VibroChannelsHandlers.TryGetValue(deviceChannelNdx, out familyHandlers))
                        familyHandlers.APFLinks.Add((int)apfLink.Key, apfLink.Value);
                }
            }
        }
    }

    /// <summary>
    /// Flat view of one vibration channel's trends: handlers and APF links keyed by parameter order
    /// number, plus the distinct unit types those handlers use.
    /// </summary>
    sealed class VibroChannelFamily
    {
        public Dictionary<int, KeyValuePair<int, VDEConnectivity.DeviceTrendHandlerDO>> Handlers { get { return m_Handlers; } }
        public Dictionary<int, VDEConnectivity.DeviceAPFData> APFLinks { get { return m_APFLinks; } }
        public List<UnitTypes> Units { get { return m_Units; } }

        readonly Dictionary<int, KeyValuePair<int, VDEConnectivity.DeviceTrendHandlerDO>> m_Handlers = new Dictionary<int, KeyValuePair<int, VDEConnectivity.DeviceTrendHandlerDO>>();
        readonly Dictionary<int, VDEConnectivity.DeviceAPFData> m_APFLinks = new Dictionary<int, VDEConnectivity.DeviceAPFData>();
        readonly List<UnitTypes> m_Units = new List<UnitTypes>();
    }

    sealed class VibroChannelFamilyParser
    {
        /// <summary>
        /// With the checks in AddHandler, these limits admit at most 31 handlers and 5 distinct
        /// units, since each check rejects once the count plus one reaches the limit.
        /// </summary>
        const int s_MaxTrendCount = 32;
        const int s_MaxUnitCount = 6;
        readonly FamilyHandlers m_FamilyHandlers;
        readonly VibroChannelHandlers m_VibroChannelHandlers;
        VibroChannelFamily m_VibroChannelFamily;

        /// <summary>
        /// When familyHandlers is null or lacks channelNdx, m_VibroChannelHandlers stays null and
        /// Parse returns false.
        /// </summary>
        public VibroChannelFamilyParser(FamilyHandlers familyHandlers, int channelNdx)
        {
            m_FamilyHandlers = familyHandlers;
            if(m_FamilyHandlers!=null)
            m_FamilyHandlers.VibroChannelsHandlers.TryGetValue(channelNdx, out m_VibroChannelHandlers);
        }

        public bool Parse()
        {
            m_VibroChannelFamily = null;
            if (m_FamilyHandlers == null) return false;
            if (m_VibroChannelHandlers == null) return false;
            m_VibroChannelFamily = new VibroChannelFamily();
            // The order sets which handlers win once the caps are reached: the five single slots
            // first, then user bands, phases, and finally the tacho handlers shared by all
            // channels. SAU handlers are not included.
            AddHandler(m_VibroChannelHandlers.AverageHandler);
            AddHandler(m_VibroChannelHandlers.PeakPeakHandler);
            AddHandler(m_VibroChannelHandlers.PeakHandler);
            AddHandler(m_VibroChannelHandlers.CrestHandler);
            AddHandler(m_VibroChannelHandlers.SKZHandler);
            AddHandlers(m_VibroChannelHandlers.UsersBandsHandlers.Values);
            AddHandlers(m_VibroChannelHandlers.PhasesHandlers.Values);
            AddHandlers(m_FamilyHandlers.TachoChannelsHandlers.Values);
            return true;
        }

        public VibroChannelFamily VibroChannelFamily { get { return m_VibroChannelFamily; } }

        void AddHandlers(IEnumerable<KeyValuePair<int, VDEConnectivity.DeviceTrendHandlerDO>> tags)
        {
            if (tags == null) return;
            foreach (var tag in tags)
                AddHandler(tag);
        }

        /// <summary>
        /// Registers one handler and skips empty slots. A handler whose unit is new is dropped once
        /// 5 units exist. A new unit is recorded before the trend cap is checked, so it can remain
        /// even when its handler is rejected. Example: with 31 handlers stored, Count+1 is 32 and
        /// the handler is dropped.
        /// </summary>
        void AddHandler(KeyValuePair<int, VDEConnectivity.DeviceTrendHandlerDO> tag)
        {
            var trendHandler = tag.Value;
            if (trendHandler == null) return;
            if (!m_VibroChannelFamily.Units.Contains(trendHandler.Parameter.UnitType))
            {
                if(m_VibroChannelFamily.Units.Count+1>=s_MaxUnitCount)return;
                m_VibroChannelFamily.Units.Add(trendHandler.Parameter.UnitType);
            }
            if(m_VibroChannelFamily.Handlers.Count+1>=s_MaxTrendCount)return;
            // Dictionary.Add throws if two added handlers share an order number, such as a tacho
            // tag that also appears among this channel's entries.
            m_VibroChannelFamily.Handlers.Add(trendHandler.Parameter.OrderNumer, tag);
            VDEConnectivity.DeviceAPFData apfData;
            // APF data is looked up only in this channel's links, so an added tacho handler gets
            // an APF link only if this channel's links hold its order number.
            if (m_VibroChannelHandlers.APFLinks.TryGetValue(trendHandler.Parameter.OrderNumer, out apfData))
                m_VibroChannelFamily.APFLinks.Add(trendHandler.Parameter.OrderNumer, apfData);
        }
    }
}
