/*
 * Loads fast-trend series from trend files in two layouts: one keyed by 32-bit tag IDs
 * (Astd3TndFile) and one keyed by 64-bit tags (Astd3TndFile3). It fills a caller-supplied
 * FastTrendsFamilyDO and FastTrendParametersInfo, and it also builds shaft-central-line series
 * from the same files. The public entry points GetChannelFastTrends, GetFamilyFastTrends and
 * GetShaftCL try each layout with a cast and hand off to a per-layout loader; parameters are
 * chosen by a filter built from tag ranges, from a database point number and direction, or from a
 * family tag set. Each accepted parameter gets an order number equal to the result's parameter
 * count plus one, and that order keys Parameters, RawData, the min/max statistics and the
 * ParamTags map. AddCompressedParamTimes runs after loading and pads queued parameters onto the
 * base timeline that the 32-bit loader records in paramsInfo, using the nested container classes
 * to rebuild their arrays.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data.SqlClient;

using Zenledor.VDEConnectivity;
using Zenledor.VDECommonSrv;
using Zenledor.VDESrv.RT.Cache;
using Zenledor.Astd3DataFiles;
using Zenledor.DomainObjects;
using Zenledor.AstdFilesCommon;
using Zenledor.TagConversionUtilsLib;

namespace Zenledor.VDESrv.TrendsBBFile {
    /// <summary>
    /// Has no fields, so all state between calls lives in the paramsInfo and result objects the
    /// caller passes in; several methods add to those objects in turn, so calling a loader twice on
    /// the same result appends new order numbers after the existing ones.
    /// </summary>
    static class TrendsFileLoad {
        #region TrendsBB file load

        /// <summary>
        /// The two casts are tested separately, so a file of neither layout leaves result
        /// unchanged. For 32-bit files the wanted tag IDs are those inside both the point's and the
        /// channel settings' link ranges. For 64-bit files the database supplies the point number
        /// and direction that the filter matches against. The 64-bit call passes false for
        /// isFormulasFile, so none of its parameters are queued for time-compression padding.
        /// </summary>
        public static void GetChannelFastTrends(Astd3DataFilesBase trendsFile, Guid pointID, Guid channelSettings, SqlConnection m_SqlConnection, FastTrendParametersInfo paramsInfo, FastTrendsFamilyDO result) {
            Astd3TndFile trendsFile32 = trendsFile as Astd3TndFile;
            Astd3TndFile3 trendsFile64 = trendsFile as Astd3TndFile3;

            if (trendsFile32 != null) {
                // Both maps are keyed by the first tag ID of a range, with the last tag ID
                // (inclusive) as the value; sorting keeps the intersections in ascending tag
                // order.
                SortedDictionary<uint, uint> pointTagIDRanges = new SortedDictionary<uint, uint>();
                SortedDictionary<uint, uint> channelTagIDRanges = new SortedDictionary<uint, uint>();
                AddTagRanges(trendsFile32.IDLinks, pointID, pointTagIDRanges);
                AddTagRanges(trendsFile32.IDLinks, channelSettings, channelTagIDRanges);
                // Example: point ranges {10→20} and channel ranges {15→30} leave {15→20}, so only
                // tag IDs 15 through 20 count as this channel's parameters.
                SortedDictionary<uint, uint> intersections = BuildIntersections(pointTagIDRanges, channelTagIDRanges);
                VibroChannelParamFilter32 filter = new VibroChannelParamFilter32(intersections);
                GetFastTrendsFromFile32(trendsFile32, filter, paramsInfo, result);
            }

            if (trendsFile64 != null) {
                // The database is queried only for 64-bit files; the 32-bit branch needs no
                // connection.
                PointNumberAndDirectionDO pointNumberAndDirection_DO = GetPointNumberAndDirection(pointID, channelSettings, m_SqlConnection);
                VibroChannelParamFilter64 filter = new VibroChannelParamFilter64(pointNumberAndDirection_DO);
                GetFastTrendsFromFile64(trendsFile64, false, filter, paramsInfo, result);
            }
        }

        /// <summary>
        /// Collects every link whose ID equals levelID as a begin→end range. When two links share a
        /// begin tag, the larger end wins: links 5–8 and 5–12 leave 5→12. Ranges with different
        /// begin tags are stored separately even when they overlap, and BuildIntersections handles
        /// that overlap later.
        /// </summary>
        static void AddTagRanges(IEnumerable<IASTD3IDTagLink> links, Guid levelID, IDictionary<uint, uint> tagIDRanges) {
            foreach (IASTD3IDTagLink link in links) {
                if (link.ID != levelID) { continue; }
                
                if (tagIDRanges.ContainsKey(link.BeginTag.TagID)) {
                    if (tagIDRanges[link.BeginTag.TagID] < link.EndTag.TagID) {
                        tagIDRanges[link.BeginTag.TagID] = link.EndTag.TagID;
                    }
                } else {
                    tagIDRanges.Add(link.BeginTag.TagID, link.EndTag.TagID);
                }
            }
        }

        /// <summary>
        /// Makes two passes over the metadata. The first pass goes in file order: it updates the
        /// shared base timeline from vibro and tacho channel parameters, accepts filtered
        /// parameters once per tag ID, and converts their data and statistics. The second pass
        /// links relative bands to their tacho and phase parameters. paramIDs maps each accepted
        /// 32-bit tag ID to its order number, and the second pass depends on it.
        /// </summary>
        static void GetFastTrendsFromFile32(Astd3TndFile trendsFile, ParamFilter filter, FastTrendParametersInfo paramsInfo, FastTrendsFamilyDO result) {
            Dictionary<uint, uint> paramIDs = new Dictionary<uint, uint>();

            for (int i = 0; i < trendsFile.TrendMetaData.Length; i++) {
                IParamASTD3Data param = trendsFile.TrendMetaData[i];
                // A tag ID that appears again later in the metadata is ignored completely,
                // including for the base-timeline check, so only its first occurrence counts.
                if (!paramIDs.ContainsKey(param.ParamTag.TagID)) {
                    ITndValuesEx data = null;
                    long[] timeStamps = null;

                    if (RTTagConverter.IsTagVibroChannelParam((int)param.ParamTag.TagID) || RTTagConverter.IsTagTachoChannelParam((int)param.ParamTag.TagID)) {
                        // we collect the list of timestamps for all
                        // vibro and tacho channel samples, in order to deal
                        // with time compressed parameters that would look broken
                        data = (ITndValuesEx)trendsFile.TrendData[i];
                        // SpecifyKind only relabels each time as UTC without shifting it, and
                        // ToFileTimeUtc then gives 100-nanosecond ticks counted from 1601. Every
                        // time array in this class uses that tick scale.
                        DateTime[] times = data.TimeValues;
                        timeStamps = new long[data.TimeValues.Length];
                        for (int z = 0; z < timeStamps.Length; z++) {
                            timeStamps[z] = DateTime.SpecifyKind(times[z], DateTimeKind.Utc).ToFileTimeUtc();
                        }
                        if (timeStamps.Length > 0) {
                            // Despite its name, knownBegin holds the span (last minus first) of
                            // the base times recorded so far. It stays 0 when none are recorded,
                            // and this step requires TimeCompressedParamBaseTimes to already be a
                            // non-null array.
                            long knownBegin = 0;
                            if (paramsInfo.TimeCompressedParamBaseTimes.Length > 0) {
                                knownBegin = paramsInfo.TimeCompressedParamBaseTimes[paramsInfo.TimeCompressedParamBaseTimes.Length - 1] - paramsInfo.TimeCompressedParamBaseTimes[0];
                            }
                            long locBegin = timeStamps[timeStamps.Length - 1] - timeStamps[0];
                            // A channel replaces the base timeline when it covers a longer span,
                            // or the same span with more samples. Example: a base spanning 1000
                            // ticks over 10 samples is replaced by a channel spanning 1000 ticks
                            // over 12 samples, but not by one spanning 900 ticks. An empty base
                            // always gives way to the first non-empty channel.
                            if ((knownBegin < locBegin) || (knownBegin == locBegin && timeStamps.Length > paramsInfo.TimeCompressedParamBaseTimes.Length)) {
                                paramsInfo.TimeCompressedParamBaseTimes = timeStamps;
                            }
                        }
                    }

                    if (filter.IsParameterSuitable(param.ParamTag.TagID)) {
                        // Orders start at 1 and continue after any parameters already in result.
                        // An order is used only when a parameter object is created, so numbering
                        // has no gaps.
                        uint order = (uint)(result.Parameters.Count + 1);
                        FastTrendParamBaseDO paramDO = CreateFastTrendParam32(param, order);

                        if (paramDO != null) {
                            paramIDs.Add(param.ParamTag.TagID, order);
                            paramsInfo.ParamTags.Add(order, param.ParamTag.TagID);
                            // Every parameter accepted from a 32-bit file is queued for
                            // AddCompressedParamTimes, unlike the 64-bit path, which queues only
                            // for formulas files.
                            paramsInfo.CheckForTimeCompressionParams.Add(order);
                            
                            result.Parameters.Add(order, paramDO);

                            // For vibro and tacho parameters the data and converted times from the
                            // base-timeline block are reused; any other parameter has its times
                            // converted here.
                            if (data == null) {
                                data = (ITndValuesEx)trendsFile.TrendData[i];
                                DateTime[] times = data.TimeValues;
                                timeStamps = new long[data.TimeValues.Length];
                                for (int z = 0; z < timeStamps.Length; z++) {
                                    timeStamps[z] = DateTime.SpecifyKind(times[z], DateTimeKind.Utc).ToFileTimeUtc();
                                }
                            }
                            TrendRawDataBaseDO trendRawDataBaseDO = CreateRawDataBaseDO32(param, timeStamps, data);
                            result.RawData.Add(order, trendRawDataBaseDO);

                            if (trendRawDataBaseDO.Times.Length > 0) {
                                long begin = trendRawDataBaseDO.Times[0];
                                // Adding one tick makes the end bound exclusive, so it lies just
                                // after the last sample.
                                long end = trendRawDataBaseDO.Times[trendRawDataBaseDO.Times.Length - 1] + 1;
                                // FromFileTimeUtc gives a UTC time, and SpecifyKind marks it Local
                                // without shifting it. The statistics therefore hold UTC clock
                                // values labelled Local. The comparisons only widen the range, so
                                // the caller's starting BeginTime and EndTime set the initial
                                // bounds.
                                DateTime loctime = DateTime.SpecifyKind(DateTime.FromFileTimeUtc(begin), DateTimeKind.Local);
                                if (loctime < result.TrendStatistics.BeginTime) {
                                    result.TrendStatistics.BeginTime = loctime;
                                }
                                loctime = DateTime.SpecifyKind(DateTime.FromFileTimeUtc(end), DateTimeKind.Local);
                                if (loctime > result.TrendStatistics.EndTime) {
                                    result.TrendStatistics.EndTime = loctime;
                                }
                            }
                            // for discrete type parameters statistics isn't collected
                            if (paramDO.ParamType == ParameterTypes.Continuous) {
                                // Starting from the extreme opposite values means an empty series
                                // leaves Min at float.MaxValue and Max at float.MinValue. NaN
                                // values fail both comparisons and never become a bound.
                                float minVal = float.MaxValue;
                                float maxVal = float.MinValue;

                                // The cast holds because paramDO and the raw data object both take
                                // their type from GetParameterType32 for the same parameter.
                                foreach (float value in ((ContinuousTrendRawDataDO)trendRawDataBaseDO).Values) {
                                    float fltValue = value;
                                    if (fltValue < minVal) { minVal = fltValue; }
                                    if (fltValue > maxVal) { maxVal = fltValue; }
                                }

                                result.TrendStatistics.TrendMinMaxes.Add(order, new TrendMinMax { Min = minVal, Max = maxVal });
                            }
                        }
                    }
                }
            }

            IList<DeviceAPFData> apfLinks = result.ApfLinks;
            // Only relative bands whose own tag and tacho tag were both accepted get an APF link.
            // The phase order stays 0 when there is no phase tag or it was filtered out; 0 is free
            // to mean none because orders start at 1. Example: band order 4, tacho order 2, no
            // loaded phase gives Freq=2, Phase=0, Band=4.
            foreach (IParamASTD3Data param in trendsFile.TrendMetaData) {
                IRelBandASTD3Data relBand = param as IRelBandASTD3Data;
                if (relBand != null && paramIDs.ContainsKey(relBand.ParamTag.TagID)) {
                    bool fftFound = relBand.TahcoParameterTag != null && paramIDs.ContainsKey(relBand.TahcoParameterTag.TagID);
                    if (fftFound) {
                        uint phaseID = 0;
                        if (relBand.PhaseTag != null && paramIDs.ContainsKey(relBand.PhaseTag.TagID)) {
                            phaseID = paramIDs[relBand.PhaseTag.TagID];
                        }

                        DeviceAPFData apfLink = new DeviceAPFData();
                        apfLink.FreqParameterID = paramIDs[relBand.TahcoParameterTag.TagID];
                        apfLink.PhaseParameterID = phaseID;
                        apfLink.BandParameterID = paramIDs[relBand.ParamTag.TagID];

                        apfLinks.Add(apfLink);
                    }
                }
            }
        }

        /// <summary>
        /// Collapses tag variants into one canonical tag. An RMS machine tag with a non-zero
        /// channel becomes its channel-0 form, and an RMS_SIGNAL vibro tag with a non-zero harmonic
        /// becomes harmonic 0; every other tag comes back unchanged. The vibro split is tried only
        /// when the machine split fails. Because GetFastTrendsFromFile64 deduplicates on the
        /// result, only the first variant of each canonical tag in the file is loaded.
        /// </summary>
        static long GetCanonicalParamTag64(long tagID) {
            MachineTagIDs machineTagID = 0;
            ushort chanNumber = 0;
            if (TagConverter.SplitMachineTag(tagID, ref machineTagID, ref chanNumber)) {
                switch (machineTagID) {
                case MachineTagIDs.VIBROSIGNAL_RMS_GENERAL:
                case MachineTagIDs.VIBROSIGNAL_RMS_VIBRO_CHANNEL:
                    if (chanNumber != 0) {
                        return TagConverter.MakeMachineIntTag(machineTagID, 0);
                    } else {
                        return tagID;
                    }
                default:
                    return tagID;
                }
            }
            ParameterTagIDs paramTagID = 0;
            ushort chanNum = 0;
            byte directionID = 0;
            byte harmonicNumber = 0;
            if (TagConverter.SplitVibroParameterTag(tagID, ref chanNum, ref paramTagID, ref directionID, ref harmonicNumber)) {
                switch (paramTagID) {
                case ParameterTagIDs.RMS_SIGNAL:
                    if (harmonicNumber != 0) {
                        // All Signal's harmonic variants are represented by that one named "Signal"
                        return TagConverter.MakeVibroParameterIntTag(chanNum, paramTagID, directionID, 0);
                    } else {
                        return tagID;
                    }
                default:
                    return tagID;
                }
            }
            return tagID;
        }

        /// <summary>
        /// The tag forms are tried in a fixed order, and the first split that succeeds decides the
        /// answer. A tag that splits as a common tag other than TIME returns false without trying
        /// the parameter or device forms.
        /// </summary>
        static bool IsTimeTag(long tagID) {
            CommonTagIDs ctagID = 0;
            if (TagConverter.SplitCommonTag(tagID, ref ctagID)) {
                return ctagID == CommonTagIDs.TIME;
            }
            ParameterTagIDs paramTagID = 0;
            ushort chanNum = 0;
            byte directionID = 0;
            byte harmonicNumber = 0;
            if (TagConverter.SplitVibroParameterTag(tagID, ref chanNum, ref paramTagID, ref directionID, ref harmonicNumber)) {
                return paramTagID == ParameterTagIDs.TIME;
            }
            if (TagConverter.SplitTachoParameterTag(tagID, ref chanNum, ref paramTagID)) {
                return paramTagID == ParameterTagIDs.TIME;
            }
            if (TagConverter.SplitRegimeParameterTag(tagID, ref chanNum, ref paramTagID)) {
                return paramTagID == ParameterTagIDs.TIME;
            }
            DeviceTagIDs deviceTagID = 0;
            if (TagConverter.SplitDeviceDataTag(tagID, ref chanNum, ref deviceTagID)) {
                return deviceTagID == DeviceTagIDs.TIME;
            }
            return false;
        }

        /// <summary>
        /// Works in stages whose order matters. It widens the statistics range from the file
        /// header, loads and time-shifts every written time tag, accepts filtered parameters once
        /// per canonical tag, and then builds APF links. The time arrays must be prepared before
        /// any parameter uses them, because parameters share those arrays instead of copying them.
        /// </summary>
        static void GetFastTrendsFromFile64(Astd3TndFile3 trendsFile, Boolean isFormulasFile, ParamFilter filter, FastTrendParametersInfo paramsInfo, FastTrendsFamilyDO result) {
            Dictionary<long, uint> paramTags = new Dictionary<long, uint>();

            FastTrendStatisticsDO trendStats = result.TrendStatistics;
            // The header times are compared as they are, without the UTC-to-Local relabelling that
            // the 32-bit path applies.
            if (trendsFile.BeginTime < trendStats.BeginTime) {
                trendStats.BeginTime = trendsFile.BeginTime;
            }
            if (trendsFile.EndTime > trendStats.EndTime) {
                trendStats.EndTime = trendsFile.EndTime;
            }

            //gather unique time tags, and compute per-file local time shifts
            Dictionary<long, long[]> commonTimes = new Dictionary<long, long[]>();
            // Keyed by time-tag ID. Each value pairs the time tag's header begin time, in
            // file-time ticks, with that tag's validity flags.
            Dictionary<long, KeyValuePair<long, sbyte[]>> paramTimeProps = new Dictionary<long, KeyValuePair<long, sbyte[]>>(trendsFile.TrendCount);
            LoadFilledTimeTags64(trendsFile, commonTimes, paramTimeProps);
            // A single shift is computed for the whole file and applied to every time tag's array.
            long localTimeShift = GetLocalTimeShift64(commonTimes, paramTimeProps);
            foreach (long timeTag in commonTimes.Keys) {
                KeyValuePair<long, sbyte[]> props = paramTimeProps[timeTag];
                // PrepareTimes64 edits the arrays stored in commonTimes in place, so the parameter
                // pass below picks up shifted and filled times.
                PrepareTimes64(commonTimes[timeTag], props.Value, props.Key, localTimeShift);
            }

            //gather trends within the file
            for (int i = 0; i < trendsFile.ParamTags.Count; i++) {
                IParamTag3 paramTag = trendsFile.ParamTags[i];
                long canonicalTagID = GetCanonicalParamTag64(paramTag.Tag64.TagID);
                // Both the duplicate check and the filter use the canonical tag, so different raw
                // variants of one tag produce a single parameter.
                if (!paramTags.ContainsKey(canonicalTagID) && filter.IsParameterSuitable(canonicalTagID)) {
                    uint order = (uint)(result.Parameters.Count + 1);

                    ITrendDescriptor3 trendDescriptor = trendsFile.GetTrendDescriptor(i);
                    FastTrendParamBaseDO paramDO = CreateFastTrendParam64(canonicalTagID, trendDescriptor, order);
                    if (paramDO != null) {
                        paramTags.Add(canonicalTagID, order);
                        paramsInfo.ParamTags.Add(order, canonicalTagID);
                        // Only parameters from a formulas file are queued for
                        // AddCompressedParamTimes.
                        if (isFormulasFile) {
                            paramsInfo.CheckForTimeCompressionParams.Add(order);
                        }

                        result.Parameters.Add(order, paramDO);

                        long[] timeStamps;
                        // A parameter whose time tag is absent or has no written values gets
                        // evenly spaced times built from its own begin time and TimeStep. Those
                        // times do not go through PrepareTimes64, so no shift or gap filling is
                        // applied to them.
                        if (!commonTimes.TryGetValue(paramTag.TimeTag.TagID, out timeStamps)) {
                            timeStamps = CreateTrendTimes64(paramTag, trendDescriptor);
                        }

                        ITrendData3 trendData = trendsFile.GetTrendData(i);
                        // The time array may be the one shared in commonTimes. When the descriptor
                        // is full it is attached without copying, so several parameters can hold
                        // the same array.
                        TrendRawDataBaseDO trendRawDataBaseDO = CreateRawDataBaseDO64(timeStamps, canonicalTagID, trendDescriptor, trendData);
                        result.RawData.Add(order, trendRawDataBaseDO);

                        // for discrete type parameters statistics isn't collected
                        if (paramDO.ParamType == ParameterTypes.Continuous) {
                            // Unlike the 32-bit path, min and max come from the values stored in
                            // the tag header rather than from scanning the samples.
                            trendStats.TrendMinMaxes.Add(order, new TrendMinMax { Min = paramTag.MinValue, Max = paramTag.MaxValue });
                        }
                    }
                }
            }

            //collect APF groups
            IList<DeviceAPFData> apfLinks = result.ApfLinks;
            for (int i = 0; i < trendsFile.ParamTags.Count; i++) {
                // The band's raw file tag is looked up in paramTags, whose keys are canonical
                // tags, so a band gets a link only when its raw tag is also its canonical form.
                // The tacho and phase tags are likewise looked up as stored.
                IRelBandDescriptor3 relBand = trendsFile.GetTrendDescriptor(i) as IRelBandDescriptor3;
                long bandTagID = trendsFile.ParamTags[i].Tag64.TagID;
                if (relBand != null && paramTags.ContainsKey(bandTagID)) {
                    bool fftFound = relBand.TachoParameterTag != null && paramTags.ContainsKey(relBand.TachoParameterTag.TagID);
                    if (fftFound) {
                        uint phaseID = 0;
                        if (relBand.PhaseTag != null && paramTags.ContainsKey(relBand.PhaseTag.TagID)) {
                            phaseID = paramTags[relBand.PhaseTag.TagID];
                        }

                        DeviceAPFData apfLink = new DeviceAPFData();
                        apfLink.FreqParameterID = paramTags[relBand.TachoParameterTag.TagID];
                        apfLink.PhaseParameterID = phaseID;
                        apfLink.BandParameterID = paramTags[bandTagID];

                        apfLinks.Add(apfLink);
                    }
                }
            }
        }

        /// <summary>
        /// Converts stored samples to floats according to the descriptor's data type. The result
        /// always holds WriteValuesCount entries, and any data type other than the three handled
        /// throws ArgumentException.
        /// </summary>
        static float[] GetContinuousValues64(ITrendData3 trendData, ITrendDescriptor3 trendDescriptor) {
            switch (trendDescriptor.TrendDataType) {
            case DataTypes.FLOAT: {
                    float[] fltValues = trendData.GetFloatValues();
                    // A full series returns the trend data's own float array without copying it; a
                    // partly written one is copied into an array of WriteValuesCount.
                    if (trendDescriptor.WriteValuesCount == trendDescriptor.MaxValuesCount) { return fltValues; }
                    float[] res64 = new float[trendDescriptor.WriteValuesCount];
                    Array.Copy(fltValues, res64, res64.Length);
                    return res64;
                }
            case DataTypes.INT32: {
                    // Each UInt16 sample passes through a converter built from the descriptor's
                    // integer and float boundaries. GetParameterType64 treats INT32 as continuous
                    // only when FloatBoundaries is non-null, which this step relies on.
                    UInt16ToSingleConverter valueConverter = new UInt16ToSingleConverter(
                                                trendDescriptor.IntBoundaries.MinInt,
                                                trendDescriptor.IntBoundaries.MaxInt,
                                                trendDescriptor.FloatBoundaries.MinFloat,
                                                trendDescriptor.FloatBoundaries.MaxFloat
                                                );
                    ushort[] shortTrendValues = trendData.GetUInt16Values();
                    float[] res64 = new float[trendDescriptor.WriteValuesCount];
                    for (int z = 0; z < res64.Length; z++) {
                        res64[z] = valueConverter.Convert(shortTrendValues[z]);
                    }
                    return res64;
                }
            case DataTypes.UINT: {
                    // UInt32 samples are widened to float as they are; values above 2^24 lose
                    // their lowest bits.
                    uint[] longTrendValues = trendData.GetUInt32Values();
                    float[] res64 = new float[trendDescriptor.WriteValuesCount];
                    for (int z = 0; z < res64.Length; z++) {
                        res64[z] = longTrendValues[z];
                    }
                    return res64;
                }
            default:
                throw new ArgumentException("Continuous trend data type: " + trendDescriptor.TrendDataType + " unexpect!");
            }
        }

        /// <summary>
        /// Chooses a value converter for the tag, then reads the samples with the getter that
        /// matches the storage type. Every branch returns exactly WriteValuesCount values, LONG and
        /// INT are both read as Int32, and unhandled types throw ArgumentException.
        /// </summary>
        static int[] GetDiscreteValues64(long tagID, ITrendData3 trendData, ITrendDescriptor3 trendDescriptor) {
            DiscreteParamValueConverter converter = DiscreteParamValueConverter.GetConverter64(tagID);

            switch (trendDescriptor.TrendDataType) {
            case DataTypes.BYTE: {
                    byte[] byteValues = trendData.GetByteValues();
                    int[] intValues = new int[trendDescriptor.WriteValuesCount];
                    for (int z = 0; z < intValues.Length; z++) {
                        intValues[z] = converter.GetConvertedDiscreteValue(byteValues[z]);

                    }
                    return intValues;
                }
            case DataTypes.SHORT: {
                    short[] shortValues = trendData.GetInt16Values();
                    int[] intValues = new int[trendDescriptor.WriteValuesCount];
                    for (int z = 0; z < intValues.Length; z++) {
                        intValues[z] = converter.GetConvertedDiscreteValue(shortValues[z]);
                    }
                    return intValues;
                }
            case DataTypes.LONG:
            case DataTypes.INT: {
                    int[] longValues = trendData.GetInt32Values();
                    int[] intValues = new int[trendDescriptor.WriteValuesCount];
                    for (int z = 0; z < intValues.Length; z++) {
                        intValues[z] = converter.GetConvertedDiscreteValue(longValues[z]);
                    }
                    return intValues;
                }
            case DataTypes.SIGNED_BYTE: {
                    SByte[] sbyteValues = trendData.GetSByteValues();
                    int[] intValues = new int[trendDescriptor.WriteValuesCount];
                    for (int z = 0; z < intValues.Length; z++) {
                        intValues[z] = converter.GetConvertedDiscreteValue(sbyteValues[z]);
                    }
                    return intValues;
                }
            case DataTypes.INT32: {
                    ushort[] ushortValues = trendData.GetUInt16Values();
                    int[] intValues = new int[trendDescriptor.WriteValuesCount];
                    for (int z = 0; z < intValues.Length; z++) {
                        intValues[z] = converter.GetConvertedDiscreteValue(ushortValues[z]);
                    }
                    return intValues;
                }
            case DataTypes.UINT: {
                    uint[] uintValues = trendData.GetUInt32Values();
                    int[] intValues = new int[trendDescriptor.WriteValuesCount];
                    for (int z = 0; z < intValues.Length; z++) {
                        // UInt32 values above int.MaxValue do not fit in an int, and in the
                        // default unchecked context the cast turns them negative before
                        // conversion.
                        intValues[z] = converter.GetConvertedDiscreteValue((int)uintValues[z]);
                    }
                    return intValues;
                }
            default:
                throw new ArgumentException("Discrete trend data type: " + trendDescriptor.TrendDataType + " unexpect!");
            }
        }

        /// <summary>
        /// The parameter type decides which raw-data object is built, and a type of None returns
        /// null without setting times. When fewer values were written than allocated, times,
        /// validities and continuous states are cut down to the written prefix: MaxValuesCount 100
        /// with WriteValuesCount 60 keeps the first 60 of each. A full series keeps the passed time
        /// array by reference.
        /// </summary>
        static TrendRawDataBaseDO CreateRawDataBaseDO64(long[] timeValues, long tagID, ITrendDescriptor3 trendDescriptor, ITrendData3 trendData) {
            TrendRawDataBaseDO trendRawDataBase = null;
            switch (GetParameterType64(tagID, trendDescriptor)) {
            case ParameterTypes.Continuous: {
                    ContinuousTrendRawDataDO trendRawDataContinuousDO = new ContinuousTrendRawDataDO();
                    trendRawDataBase = trendRawDataContinuousDO;
                    trendRawDataContinuousDO.Values = GetContinuousValues64(trendData, trendDescriptor);
                    // States are attached in full first and replaced by a shortened copy only when
                    // the series is partly written.
                    SByte[] trendRawDataContinuousDOStates = trendData.GetStates();
                    trendRawDataContinuousDO.States = trendRawDataContinuousDOStates;
                    if (trendDescriptor.WriteValuesCount != trendDescriptor.MaxValuesCount) {
                        trendRawDataContinuousDO.States = new sbyte[trendDescriptor.WriteValuesCount];
                        Array.Copy(trendRawDataContinuousDOStates, trendRawDataContinuousDO.States, trendRawDataContinuousDO.States.Length);
                    }
                    break;
                }
            case ParameterTypes.Discrete:
                DiscreteTrendRawDataDO trendRawDataDiscreteDO = new DiscreteTrendRawDataDO();
                trendRawDataBase = trendRawDataDiscreteDO;
                trendRawDataDiscreteDO.Values = GetDiscreteValues64(tagID, trendData, trendDescriptor);
                break;
            default:
                return trendRawDataBase;
            }
            trendRawDataBase.Times = timeValues;
            SByte[] trendRawDataBaseValidities = trendData.GetValidities();
            trendRawDataBase.Validities = trendRawDataBaseValidities;
            if (trendDescriptor.WriteValuesCount != trendDescriptor.MaxValuesCount) {
                trendRawDataBase.Times = new long[trendDescriptor.WriteValuesCount];
                Array.Copy(timeValues, trendRawDataBase.Times, trendRawDataBase.Times.Length);
                trendRawDataBase.Validities = new sbyte[trendDescriptor.WriteValuesCount];
                Array.Copy(trendRawDataBaseValidities, trendRawDataBase.Validities, trendRawDataBase.Validities.Length);
            }
            return trendRawDataBase;
        }

        /// <summary>
        /// Uses the time array it is given without copying it. Continuous values use the file's
        /// float array directly with every state set to 2. Discrete values are converted from the
        /// word values by the converter for the 32-bit tag, and validities are narrowed to sbyte
        /// one by one.
        /// </summary>
        static TrendRawDataBaseDO CreateRawDataBaseDO32(IParamASTD3Data param, long[] times, ITndValuesEx trendData) {
            TrendRawDataBaseDO trendRawDataBase = null;
            switch (GetParameterType32(param)) {
            case ParameterTypes.Continuous:
                ContinuousTrendRawDataDO trendRawDataContinuousDO = new ContinuousTrendRawDataDO();
                trendRawDataContinuousDO.Values = trendData.FloatValues;
                trendRawDataContinuousDO.States = new sbyte[trendData.FloatValues.Length];
                for (int i = 0; i < trendRawDataContinuousDO.States.Length; i++) {
                    trendRawDataContinuousDO.States[i] = 2;
                }
                trendRawDataBase = trendRawDataContinuousDO;
                break;

            case ParameterTypes.Discrete:
                DiscreteParamValueConverter converter = DiscreteParamValueConverter.GetConverter32(param.ParamTag.TagID);
                DiscreteTrendRawDataDO trendRawDataDiscreteDO = new DiscreteTrendRawDataDO();
                trendRawDataDiscreteDO.Values = new int[trendData.WordValues.Length];
                for (int i = 0; i < trendRawDataDiscreteDO.Values.Length; i++) {
                    trendRawDataDiscreteDO.Values[i] = converter.GetConvertedDiscreteValue(trendData.WordValues[i]); ;
                }
                trendRawDataBase = trendRawDataDiscreteDO;
                break;
            default:
                return trendRawDataBase;
            }
            trendRawDataBase.Times = times;
            trendRawDataBase.Validities = new sbyte[trendData.ValidityValues.Length];
            for (int i = 0; i < trendRawDataBase.Validities.Length; i++) {
                trendRawDataBase.Validities[i] = (sbyte)trendData.ValidityValues[i];
            }
            return trendRawDataBase;
        }

        /// <summary>
        /// Builds MaxValuesCount evenly spaced file-time ticks, adding TimeStep each step; a begin
        /// of T with a step of 10,000,000 ticks gives T, T+1 s, T+2 s and so on.
        /// CreateRawDataBaseDO64 later trims the array to the written count.
        /// </summary>
        static long[] CreateTrendTimes64(IParamTag3 param, ITrendDescriptor3 trendDescriptor) {
            long[] times = new long[trendDescriptor.MaxValuesCount];
            long localTimeBase = DateTime.SpecifyKind(param.BeginTime, DateTimeKind.Utc).ToFileTimeUtc();
            for (int i = 0; i < times.Length; i++, localTimeBase += trendDescriptor.TimeStep) {
                times[i] = localTimeBase;
            }
            return times;
        }

        /// <summary>
        /// Passed to Array.FindIndex to find the next sample whose parameter was not switched off.
        /// </summary>
        static bool ValueIsPresentPredicate64(sbyte arg) { return (arg != (sbyte)ValidityDataTypes.PARAMETER_SWITCHED_OFF); }

        /// <summary>
        /// Rewrites a time array in place and requires validities to be at least as long as times.
        /// Present samples get the shift added. Each run of switched-off samples gets one fill
        /// time: the header begin time when the run starts the array, the midpoint to the next
        /// present sample, or the previous time plus one tick when nothing follows. Example: shift
        /// 10, times [90, x, x, 190] with the middle two off gives [100, 150, 150, 200].
        /// </summary>
        static void PrepareTimes64(long[] times, sbyte[] validities, long paramBeginLocalTime, long localTimeShift) {
            for (int i = 0; i < times.Length; ) {
                ValidityDataTypes validity = (ValidityDataTypes)validities[i];
                if (validity != ValidityDataTypes.PARAMETER_SWITCHED_OFF) {
                    times[i++] += localTimeShift;
                    continue;
                }
                long prev = paramBeginLocalTime;
                int next = Array.FindIndex(validities, i, ValueIsPresentPredicate64);
                if (next < 0) {
                    next = times.Length;
                }
                if (i > 0) {
                    long last = times[i - 1];
                    prev = last + 1;
                    if (next < times.Length) {
                        // times[next] has not been shifted yet, so the shift is added here before
                        // taking the midpoint with the already shifted previous time.
                        prev = last + ((times[next] + localTimeShift) - last) / 2;
                    }
                }
                for (; i < next; ) {
                    times[i++] = prev;
                }
            }
        }

        /// <summary>
        /// Takes the first time tag, in the dictionary's enumeration order, whose first sample is
        /// not switched off, and returns its header begin time minus its first stored time. A
        /// header begin of 5000 with a first stored time of 4000 gives a shift of 1000. It returns
        /// 0 when no such tag exists.
        /// </summary>
        static long GetLocalTimeShift64(Dictionary<long, long[]> paramTimes, Dictionary<long, KeyValuePair<long, sbyte[]>> paramTimeProps) {
            foreach (long key in paramTimes.Keys) {
                KeyValuePair<long, sbyte[]> props = paramTimeProps[key];
                if (props.Value[0] != (sbyte)ValidityDataTypes.PARAMETER_SWITCHED_OFF) {
                    long[] times = paramTimes[key];
                    return props.Key - times[0];
                }
            }
            return 0;
        }

        /// <summary>
        /// Records only time tags that have at least one written value, which lets
        /// GetLocalTimeShift64 read element 0 safely. A time-tag ID that appears twice makes
        /// Dictionary.Add throw ArgumentException.
        /// </summary>
        static void LoadFilledTimeTags64(Astd3TndFile3 trendsFile, Dictionary<long, long[]> paramTimes, Dictionary<long, KeyValuePair<long, sbyte[]>> paramTimeProps) {
            for (int i = 0; i < trendsFile.TrendCount; i++) {
                IParamTag3 paramTag = trendsFile.ParamTags[i];

                if (!IsTimeTag(paramTag.Tag64.TagID)) { continue; }

                ITrendDescriptor3 trendDescriptor = trendsFile.GetTrendDescriptor(i);

                if (trendDescriptor.WriteValuesCount <= 0) { continue; }

                ITrendData3 timeData = trendsFile.GetTrendData(i);
                paramTimes.Add(paramTag.Tag64.TagID, timeData.GetDateTimeValues());
                long beginTime = DateTime.SpecifyKind(paramTag.BeginTime, DateTimeKind.Utc).ToFileTimeUtc();
                paramTimeProps.Add(paramTag.Tag64.TagID, new KeyValuePair<long, sbyte[]>(beginTime, timeData.GetValidities()));
            }
        }

        /// <summary>
        /// Returns a one-element list holding the RMS_SIGNAL vibro tag at harmonic 0 for the point
        /// number and direction, the same form GetCanonicalParamTag64 folds signal harmonics into.
        /// </summary>
        static List<long> GetDiscreteTagsFullCollectionFor(PointNumberAndDirectionDO pointND_DO) {
            return new List<long> {
                TagConverter.MakeVibroParameterIntTag((ushort)pointND_DO.PointNumber, ParameterTagIDs.RMS_SIGNAL, (byte)pointND_DO.DirectionID, 0)
            };
        }

        /// <summary>
        /// Starts from a clone of the parameter's properties. Relative and fixed relative bands,
        /// and remainder bands, replace that clone with a new band-properties object filled from
        /// the band data. Every outcome gets OrderNumer set to paramId. For relative bands the
        /// phase ID is the raw 32-bit phase tag ID.
        /// </summary>
        static ParameterProperties GetParamPropsFrom32(IParamASTD3Data param, int paramId) {
            ParameterProperties retVal = (ParameterProperties)param.PProperties.Clone();
            IBandASTD3Data band = param as IBandASTD3Data;
            if (band != null) {
                switch (band.BProperties.BandType) {
                case BandTypes.REL_BAND:
                case BandTypes.FIX_REL_BAND: {
                        RelBandProperties bandRetVal = new RelBandProperties();
                        bandRetVal.BandType = band.BProperties.BandType;
                        retVal = bandRetVal;
                        IRelBandASTD3Data relBand = (IRelBandASTD3Data)band;
                        bandRetVal.CopyDomainProperties(relBand.RBProperties);
                        if (relBand.PhaseTag != null) {
                            bandRetVal.PhaseId = (int)relBand.PhaseTag.TagID;
                        }
                        bandRetVal.RotationNumber = relBand.TachoChannelNumber;
                        break;
                    }
                case BandTypes.REMAIN_BAND: {
                        RemBandProperties bandRetVal = new RemBandProperties();
                        bandRetVal.BandType = BandTypes.REMAIN_BAND;
                        retVal = bandRetVal;
                        IRemainBandASTD3Data remBand = (IRemainBandASTD3Data)band;
                        bandRetVal.CopyDomainProperties(remBand.BProperties);
                        // Each relative band nested in the remainder band becomes its own
                        // RelBandProperties, carrying its band type, domain properties and tacho
                        // channel number.
                        foreach (IRelativeBandProperties relProps in remBand.Bands) {
                            RelBandProperties props = new RelBandProperties();
                            props.BandType = relProps.RelProperties.BandType;
                            props.CopyDomainProperties(relProps.RelProperties);
                            props.RotationNumber = (int)relProps.TachoChannelNumber;
                            bandRetVal.AddRelBand(props);
                        }
                        break;
                    }
                default:
                    break;
                }
            }
            retVal.OrderNumer = paramId;
            return retVal;
        }

        /// <summary>
        /// Mirrors GetParamPropsFrom32 for 64-bit descriptors. The band type alone picks the
        /// branch, and the descriptor is cast to the matching band interface, so a descriptor whose
        /// band type disagrees with its real type throws InvalidCastException.
        /// </summary>
        static ParameterProperties GetParamPropsFrom64(ITrendDescriptor3 trendDescriptor, int paramId) {
            ParameterProperties retVal = (ParameterProperties)trendDescriptor.PProperties.Clone();

            switch (trendDescriptor.BandType) {
            case BandTypes.REL_BAND:
            case BandTypes.FIX_REL_BAND:
                retVal = GetRelBandProperties64((IRelBandDescriptor3)trendDescriptor);
                break;
            case BandTypes.REMAIN_BAND: {
                    RemBandProperties bandRetVal = new RemBandProperties();
                    bandRetVal.BandType = BandTypes.REMAIN_BAND;
                    retVal = bandRetVal;
                    IRemaiderBandDescriptor3 remBand = (IRemaiderBandDescriptor3)trendDescriptor;
                    bandRetVal.CopyDomainProperties(remBand.BProperties);
                    foreach (IRelBandDescriptor3 relBand in remBand.ExcludedBands) {
                        bandRetVal.AddRelBand(GetRelBandProperties64(relBand));
                    }
                    break;
                }
            }
            retVal.OrderNumer = paramId;

            return retVal;
        }

        /// <summary>
        /// Reads the rotation number from the channel part of the tacho tag, so TachoParameterTag
        /// must not be null. PhaseId takes the harmonic number from the phase tag split, not a tag
        /// ID as in the 32-bit path. RotationNumber is set before the phase split reuses
        /// tachoChannelNumber, so that reuse does not affect it.
        /// </summary>
        static RelBandProperties GetRelBandProperties64(IRelBandDescriptor3 relBandDescriptor) {
            RelBandProperties retVal = new RelBandProperties();
            retVal.BandType = relBandDescriptor.BandType;
            retVal.CopyDomainProperties(relBandDescriptor.RBProperties);
            ushort tachoChannelNumber = 0;
            byte phaseChannelNumber = 0;
            byte phaseHarmonicNumber = 0;
            ParameterTagIDs tagID = 0;

            if (TagConverter.SplitTachoParameterTag(relBandDescriptor.TachoParameterTag.TagID, ref tachoChannelNumber, ref tagID)) {
                retVal.RotationNumber = (int)tachoChannelNumber;
            }
            if (relBandDescriptor.PhaseTag != null && TagConverter.SplitVibroParameterTag(relBandDescriptor.PhaseTag.TagID, ref tachoChannelNumber, ref tagID, ref phaseChannelNumber, ref phaseHarmonicNumber)) {
                retVal.PhaseId = (int)phaseHarmonicNumber;
            }
            return retVal;
        }

        #endregion

        #region Run-time trends

        #region Common
        /// <summary>
        /// Requires exactly one row joining the point and the channel setting; no row or more than
        /// one row throws. A database null in either column becomes 0. The ADO.NET command requires
        /// an open connection, and a CommandTimeout of 0 lets the query wait without limit.
        /// </summary>
        static PointNumberAndDirectionDO GetPointNumberAndDirection(Guid pointID, Guid channelSettings, SqlConnection sqlConnection) {
            PointNumberAndDirectionDO retVal = new PointNumberAndDirectionDO();
            SqlCommand sqlCommand = null;
            SqlDataReader resultReader = null;

            try {
                sqlCommand = new SqlCommand(@"
                    SELECT POINT_NUMBER, DIRECTION_TYPE_ID
                    FROM TPOINT P
	                    INNER JOIN TPOINT_SETTINGS PS ON PS.POINT_SETTING_ID = P.POINT_SETTING_ID
	                    INNER JOIN TCHANNEL_SETTINGS CS ON CS.POINT_SETTING_ID = PS.POINT_SETTING_ID
                    WHERE
	                    P.POINT_ID = @POINT_ID AND
	                    CS.CHANNEL_SETTING_ID = @CHANNEL_SETTING_ID"
                    , sqlConnection
                );
                sqlCommand.CommandTimeout = 0;
                sqlCommand.Parameters.AddWithValue("@POINT_ID", pointID);
                sqlCommand.Parameters.AddWithValue("@CHANNEL_SETTING_ID", channelSettings);

                resultReader = sqlCommand.ExecuteReader();
                if (resultReader.Read()) {
                    // Unboxing with the int cast throws InvalidCastException if a column comes
                    // back as any other numeric type.
                    retVal.PointNumber = resultReader["POINT_NUMBER"] != DBNull.Value ? (int)resultReader["POINT_NUMBER"] : 0;
                    retVal.DirectionID = (DirectionTypes)(resultReader["DIRECTION_TYPE_ID"] != DBNull.Value ? (int)resultReader["DIRECTION_TYPE_ID"] : 0);
                } else {
                    throw new Exception("Unexpected missing record when reading point number and direction channel!");
                }
                // Reading a second time is how duplicate rows are detected.
                if (resultReader.Read()) {
                    throw new Exception("Unexpected multiple record when reading point number and direction channel!");
                }
                resultReader.Close();
            } catch {
                throw;
            } finally {
                // The command and reader are released in finally whether the query succeeds or
                // throws; closing an already closed reader again is allowed.
                if (sqlCommand != null) {
                    sqlCommand.Dispose();
                }
                if (resultReader != null) {
                    resultReader.Close();
                    resultReader.Dispose();
                }
            }
            return retVal;
        }
        #endregion

        #region Fast trends
        // 32
        static FastTrendParamBaseDO CreateFastTrendParam32(IParamASTD3Data param, uint paramID) {
            // GetParameterType32 returns only Discrete or Continuous, so a parameter object is
            // always created here and always given properties carrying its order number.
            FastTrendParamBaseDO retVal = null;
            switch (GetParameterType32(param)) {
            case ParameterTypes.Continuous:
                retVal = CreateContinuousParam32(param);
                break;
            case ParameterTypes.Discrete:
                retVal = CreateDiscreteParam32(param);
                break;
            }
            if (retVal != null) {
                retVal.ParamProps = GetParamPropsFrom32(param, (int)paramID);
            }
            return retVal;
        }

        // 64
        static FastTrendParamBaseDO CreateFastTrendParam64(long tagID, ITrendDescriptor3 trendDescriptor, uint paramID) {
            // Returns null for a data type that maps to None. GetFastTrendsFromFile64 then skips
            // the parameter without using up an order number.
            FastTrendParamBaseDO retVal = null;

            switch (GetParameterType64(tagID, trendDescriptor)) {
            case ParameterTypes.Continuous:
                retVal = CreateContinuousParam64(tagID, trendDescriptor);
                break;
            case ParameterTypes.Discrete:
                retVal = CreateDiscreteParam64(tagID);
                break;
            default:
                return null;
            }
            retVal.ParamProps = GetParamPropsFrom64(trendDescriptor, (int)paramID);

            return retVal;
        }

        /// <summary>
        /// Only tag IDs 201 and 202 are discrete; these are the two IDs that ConvertTag32ToTag64
        /// maps to machine tags.
        /// </summary>
        static ParameterTypes GetParameterType32(IParamASTD3Data param) {
            switch (param.ParamTag.TagID) {
            case 201:
            case 202:
                return ParameterTypes.Discrete;
            default:
                return ParameterTypes.Continuous;
            }
        }

        /// <summary>
        /// The storage type mostly decides the kind. UINT is continuous only for the mobility
        /// machine or device tag. INT32 is continuous only when float boundaries exist for scaling.
        /// FLOAT is always continuous, the other integer types are discrete, and anything else is
        /// None.
        /// </summary>
        static ParameterTypes GetParameterType64(long tagID, ITrendDescriptor3 trendDescriptor) {
            switch (trendDescriptor.TrendDataType) {
            case (DataTypes.UINT): {
                    MachineTagIDs machineTagID = MachineTagIDs.VIBROSIGNAL_40KHZ_FILTER_MOBILITY;
                    ushort chanNumber = 0;
                    ushort tachoNumber = 0;
                    DeviceTagIDs tagID2 = 0;
                    // Because && binds tighter than ||, this reads as (machine split succeeds and
                    // is mobility) or (device split succeeds and is mobility).
                    bool isMobility = TagConverter.SplitMachineTag(tagID, ref machineTagID, ref chanNumber) && machineTagID == MachineTagIDs.VIBROSIGNAL_40KHZ_FILTER_MOBILITY
                                    || TagConverter.SplitDeviceDataTag(tagID, ref tachoNumber, ref tagID2) && tagID2 == DeviceTagIDs.MOBILITY;
                    return isMobility ? ParameterTypes.Continuous : ParameterTypes.Discrete;
                }
            case (DataTypes.INT32): {
                    if (trendDescriptor.FloatBoundaries == null) {
                        return ParameterTypes.Discrete;
                    } else {
                        return ParameterTypes.Continuous;
                    }
                }
            case (DataTypes.FLOAT): {
                    return ParameterTypes.Continuous;
                }
            case DataTypes.INT:
            case DataTypes.LONG:
            case DataTypes.BYTE:
            case DataTypes.SHORT:
            case DataTypes.SIGNED_BYTE:
                return ParameterTypes.Discrete;
            default:
                return ParameterTypes.None;
            }
        }

        /// <summary>
        /// Sets the signal type from the tag, with the SAU check running last so it wins if a tag
        /// passes both checks. It then takes the parameter's region and adjusts inverted level
        /// pairs.
        /// </summary>
        static ContinuousFastTrendParamDO CreateContinuousParam32(IParamASTD3Data param) {
            ContinuousFastTrendParamDO retVal = new ContinuousFastTrendParamDO();

            retVal.SignalType = SignalTypes.Undefined;
            if (RTTagConverter.IsTagTachoChannelParam((int)param.ParamTag.TagID)) {
                retVal.SignalType = SignalTypes.Tachometer;
            }
            if (RTTagConverter.IsTagSAUParam((int)param.ParamTag.TagID)) {
                retVal.SignalType = SignalTypes.SAU;
            }

            retVal.ParamRegion = param.PRegion;

            // Each flag is set when a lower alarm level lies above the matching warning level, or
            // the upper pair is crossed the same way. Example: a low alarm of 5 with a low warning
            // of 2 sets warningLevelsAreInverted.
            bool warningLevelsAreInverted = retVal.ParamRegion.HaveLowAlarmLevel && retVal.ParamRegion.HaveLowWarningLevel && retVal.ParamRegion.LowAlarmLevel > retVal.ParamRegion.LowWarningLevel;
            bool alarmLevelsAreInverted = retVal.ParamRegion.HaveHighAlarmLevel && retVal.ParamRegion.HaveHighWarningLevel && retVal.ParamRegion.HighAlarmLevel < retVal.ParamRegion.HighWarningLevel;
            // The adjusted flags are written onto a fresh ParamRegionProperties built from
            // param.PRegion, not onto the parameter's own region.
            if (warningLevelsAreInverted || alarmLevelsAreInverted) {
                retVal.ParamRegion = new ParamRegionProperties {
                    HaveHighAlarmLevel = param.PRegion.HaveHighAlarmLevel,
                    HaveHighWarningLevel = param.PRegion.HaveHighWarningLevel,
                    HaveLowAlarmLevel = param.PRegion.HaveLowAlarmLevel,
                    HaveLowWarningLevel = param.PRegion.HaveLowWarningLevel,
                    HighAlarmLevel = param.PRegion.HighAlarmLevel,
                    HighWarningLevel = param.PRegion.HighWarningLevel,
                    LowAlarmLevel = param.PRegion.LowAlarmLevel,
                    LowWarningLevel = param.PRegion.LowWarningLevel,
                };
                // For an inverted high pair, such as a high alarm of 8 under a high warning of 10,
                // the alarm flag is cleared and only the warning is reported; the level values
                // stay as stored.
                if (alarmLevelsAreInverted) {
                    retVal.ParamRegion.HaveHighAlarmLevel = false;
                    retVal.ParamRegion.HaveHighWarningLevel = true;
                }
                if (warningLevelsAreInverted) {
                    retVal.ParamRegion.HaveLowAlarmLevel = false;
                    retVal.ParamRegion.HaveLowWarningLevel = true;
                }
            }

            return retVal;
        }

        /// <summary>
        /// The signal type follows the tag prefix, and the region is taken from the descriptor as
        /// is, without the inverted-level adjustment done for 32-bit parameters.
        /// </summary>
        static ContinuousFastTrendParamDO CreateContinuousParam64(long tagID, ITrendDescriptor3 trendDescriptor) {
            ContinuousFastTrendParamDO retVal = new ContinuousFastTrendParamDO();

            switch (TagConverter.ExtractTagPrefix(tagID)) {
            case TagPrefixes.SINGLE_TACHO_CH_PARAMETER:
                retVal.SignalType = SignalTypes.Tachometer;
                break;
            case TagPrefixes.SINGLE_MACHINE_TAG:
                retVal.SignalType = SignalTypes.SAU;
                break;
            default:
                retVal.SignalType = SignalTypes.Undefined;
                break;
            }

            retVal.ParamRegion = trendDescriptor.Region;

            return retVal;
        }

        /// <summary>
        /// The two discrete 32-bit tags become machine tags on channel 0, the same form
        /// GetCanonicalParamTag64 produces for 64-bit files. Any other ID gives Invalid_Tag_Value.
        /// </summary>
        static long ConvertTag32ToTag64(uint tag) {
            switch (tag) {
            case 201:
                return TagConverter.MakeMachineIntTag(MachineTagIDs.VIBROSIGNAL_RMS_VIBRO_CHANNEL, 0);
            case 202:
                return TagConverter.MakeMachineIntTag(MachineTagIDs.VIBROSIGNAL_RMS_GENERAL, 0);
            default:
                return TagConverter.Invalid_Tag_Value;
            }
        }

        static DiscreteFastTrendParamDO CreateDiscreteParam32(IParamASTD3Data param) {
            DiscreteFastTrendParamDO retVal = new DiscreteFastTrendParamDO();
            retVal.TagID = ConvertTag32ToTag64(param.ParamTag.TagID);
            return retVal;
        }

        static DiscreteFastTrendParamDO CreateDiscreteParam64(long tagID) {
            DiscreteFastTrendParamDO retVal = new DiscreteFastTrendParamDO();
            retVal.TagID = tagID;
            return retVal;
        }
        #endregion

        #region Shaft Central Line

        /// <summary>
        /// Returns null when the file matches neither layout or the two channel series cannot be
        /// found. The 32-bit layout finds channels through link GUIDs, while the 64-bit layout
        /// matches point numbers and direction types encoded in the tags.
        /// </summary>
        public static ShaftCentralLineDO GetShaftCL(Astd3DataFilesBase trendsFile, Guid pointID, Guid channel1ID, Guid channel2ID, int channel1NumberPoint, int channel2NumberPoint, int channel1DirectionType, int channel2DirectionType, int deviceChannelNumber, SqlConnection sqlConnection) {
            ShaftCentralLineDO retVal = null;
            Astd3TndFile trendsFile32 = trendsFile as Astd3TndFile;
            Astd3TndFile3 trendsFile64 = trendsFile as Astd3TndFile3;

            if (trendsFile32 != null) {
                retVal = getShaftCentralLineDOFromFile32(trendsFile32, pointID, channel1ID, channel2ID, deviceChannelNumber);
            }

            if (trendsFile64 != null) {
                retVal = getShaftCentralLineDOFromFile64(trendsFile64, channel1NumberPoint, channel2NumberPoint, channel1DirectionType, channel2DirectionType, deviceChannelNumber, sqlConnection);
            }
            return retVal;
        }

        /// <summary>
        /// First turns the file's link ranges into tag-ID lists for the point and each channel, and
        /// finds the tacho tag. It then scans the metadata for velocity-unit continuous trends of
        /// each channel. Both channel trends must be found; the tacho trend is optional.
        /// </summary>
        static ShaftCentralLineDO getShaftCentralLineDOFromFile32(Astd3TndFile trendsFile, Guid pointID, Guid channel1ID, Guid channel2ID, int deviceChannelNumber) {
            ShaftCentralLineDO retVal = null;
            List<uint> tagIDForPoint = new List<uint>();
            List<uint> tagIDForChannel1 = new List<uint>();
            List<uint> tagIDForChannel2 = new List<uint>();
            int tagIDForTacho = -1;
            int scl1Index = -1;
            int scl2Index = -1;
            int tachoIndex = -1;

            foreach (IASTD3IDTagLink link in trendsFile.IDLinks) {
                // The tacho tag ID is 205 plus deviceChannelNumber minus one (channel 2 gives
                // 206). It counts only if it lies inside some link's range, whatever that link's
                // ID, and once found the check stops.
                if (tagIDForTacho == -1) {
                    for (uint z = link.BeginTag.TagID; z <= link.EndTag.TagID; z++) {
                        if (z == 205 + deviceChannelNumber - 1) {
                            tagIDForTacho = (int)z;
                        }
                    }
                }
                // The continue statements let each link feed at most one list, tested in the order
                // point, channel 1, channel 2.
                if (link.ID == pointID) {
                    for (uint z = link.BeginTag.TagID; z <= link.EndTag.TagID; z++) {
                        if (!tagIDForPoint.Contains(z)) {
                            tagIDForPoint.Add(z);
                        }
                    }
                    continue;
                }
                if (link.ID == channel1ID) {
                    for (uint z = link.BeginTag.TagID; z <= link.EndTag.TagID; z++) {
                        if (!tagIDForChannel1.Contains(z)) {
                            tagIDForChannel1.Add(z);
                        }
                    }
                    continue;
                }
                if (link.ID == channel2ID) {
                    for (uint z = link.BeginTag.TagID; z <= link.EndTag.TagID; z++) {
                        if (!tagIDForChannel2.Contains(z)) {
                            tagIDForChannel2.Add(z);
                        }
                    }
                }
            }

            for (uint k = 0; k < trendsFile.TrendMetaData.Length; k++) {
                if (trendsFile.TrendMetaData[k].ParamTag.TagID == tagIDForTacho) {
                    tachoIndex = (int)k;
                }
                // The continue inside the switch moves on to the next k, so one metadata entry can
                // set scl1Index or scl2Index but not both. A later matching entry overwrites an
                // earlier index until all three indices are set.
                if (tagIDForChannel1.Contains(trendsFile.TrendMetaData[k].ParamTag.TagID) && trendsFile.TrendMetaData[k].PProperties.ParameterValueType == ValueTypes.CONTINUOUS) {
                    switch (trendsFile.TrendMetaData[k].PProperties.UnitType) {
                    case (UnitTypes.eInchPerSec):
                    case (UnitTypes.eMkMeterPerSec):
                    case (UnitTypes.eMilliMeterPerSec):
                    case (UnitTypes.eMeterPerSec):
                        scl1Index = (int)k;
                        continue;
                    }
                }
                if (tagIDForChannel2.Contains(trendsFile.TrendMetaData[k].ParamTag.TagID) && trendsFile.TrendMetaData[k].PProperties.ParameterValueType == ValueTypes.CONTINUOUS) {
                    switch (trendsFile.TrendMetaData[k].PProperties.UnitType) {
                    case (UnitTypes.eInchPerSec):
                    case (UnitTypes.eMkMeterPerSec):
                    case (UnitTypes.eMilliMeterPerSec):
                    case (UnitTypes.eMeterPerSec):
                        scl2Index = (int)k;
                        continue;
                    }
                }

                // Stops scanning once both channels and the tacho are found; otherwise the loop
                // runs to the end and keeps the last matches.
                if (scl1Index != -1 && scl2Index != -1 && tachoIndex != -1) {
                    break;
                }
            }
            if (scl1Index == -1 || scl2Index == -1) {
                return retVal;
            }
            // The channel 1 trend's count sizes every output, so the channel 2 and tacho trends
            // must hold at least that many values.
            uint pointCount = trendsFile.TrendData[scl1Index].ValuesCount;

            retVal = new ShaftCentralLineDO();
            retVal.Channel1Average = new float[pointCount];
            retVal.Channel2Average = new float[pointCount];
            // With no tacho trend, Frequency is an empty array rather than null.
            retVal.Frequency = new float[(tachoIndex != -1) ? pointCount : 0];
            retVal.Date = new double[pointCount];

            retVal.AverageUnitType = trendsFile.TrendMetaData[scl1Index].PProperties.UnitType;
            for (uint i = 0; i < pointCount; i++) {
                retVal.Channel1Average[i] = trendsFile.TrendData[scl1Index].GetFloatValue(i);
            }

            for (uint i = 0; i < pointCount; i++) {
                retVal.Channel2Average[i] = trendsFile.TrendData[scl2Index].GetFloatValue(i);
            }

            if (tachoIndex != -1) {
                retVal.FrequencyUnitType = trendsFile.TrendMetaData[tachoIndex].PProperties.UnitType;
                for (uint i = 0; i < pointCount; i++) {
                    retVal.Frequency[i] = trendsFile.TrendData[tachoIndex].GetFloatValue(i);
                }
            }

            for (uint i = 0; i < pointCount; i++) {
                // Dates are channel 1's sample times converted to OLE Automation date numbers.
                retVal.Date[i] = trendsFile.TrendData[scl1Index].GetValueTime(i).ToOADate();
            }

            return retVal;
        }

        /// <summary>
        /// The tacho trend is matched by its exact tag, built for parameter 0 of the given tacho
        /// channel. A channel trend is a continuous velocity trend whose vibro tag has the given
        /// point number and direction and parameter ID 0. Dates are not read from the file; they
        /// are spread evenly across its header time range.
        /// </summary>
        static ShaftCentralLineDO getShaftCentralLineDOFromFile64(Astd3TndFile3 trendsFile, int channel1NumberPoint, int channel2NumberPoint, int channel1DirectionType, int channel2DirectionType, int numberTachoChannel, SqlConnection m_SqlConnection) {
            ShaftCentralLineDO retVal = null;
            long tagTachoID = -1;
            int scl1Index = -1;
            int scl2Index = -1;
            int tachoIndex = -1;
            int pCount;

            tagTachoID = TagConverter.MakeTachoParameterIntTag((ushort)numberTachoChannel, 0);

            for (int i = 0; i < trendsFile.TrendCount; i++) {
                if (trendsFile.ParamTags[i].Tag64.TagID == tagTachoID) {
                    tachoIndex = i;
                }
                if (trendsFile.GetTrendDescriptor(i).PProperties.ParameterValueType == ValueTypes.CONTINUOUS) {
                    switch (trendsFile.GetTrendDescriptor(i).PProperties.UnitType) {
                    case (UnitTypes.eInchPerSec):
                    case (UnitTypes.eMkMeterPerSec):
                    case (UnitTypes.eMilliMeterPerSec):
                    case (UnitTypes.eMeterPerSec): {
                            ushort tempNumberPoint = 0;
                            ParameterTagIDs tempParamTagId = 0;
                            byte tempDirectionId = 0;
                            byte tempNumberHarmonic = 0;
                            bool splitVibroParameterTag = TagConverter.SplitVibroParameterTag(trendsFile.ParamTags[i].Tag64.TagID, ref tempNumberPoint, ref tempParamTagId,
                                                                        ref tempDirectionId, ref tempNumberHarmonic);
                            // Matches leave through continue and skip the early-exit check for
                            // this entry. Non-matches reach break, which only leaves the switch.
                            if (splitVibroParameterTag) {
                                if (tempNumberPoint == channel1NumberPoint && tempDirectionId == channel1DirectionType && tempParamTagId == 0) {
                                    scl1Index = i;
                                    continue;
                                }
                                if (tempNumberPoint == channel2NumberPoint && tempDirectionId == channel2DirectionType && tempParamTagId == 0) {
                                    scl2Index = i;
                                    continue;
                                }
                            }
                            break;
                        }
                    }
                }

                if (scl1Index != -1 && scl2Index != -1 && tachoIndex != -1) {
                    break;
                }
            }

            if (scl1Index == -1 || scl2Index == -1) {
                return retVal;
            }
            // pCount is the written count of channel 1. The arrays allocated below are then
            // replaced by whatever GetFloatValues returns, so the value arrays take their lengths
            // from the trend data and only Date keeps pCount entries.
            pCount = trendsFile.GetTrendDescriptor(scl1Index).WriteValuesCount;

            retVal = new ShaftCentralLineDO();
            retVal.Channel1Average = new float[pCount];
            retVal.Channel2Average = new float[pCount];
            retVal.Frequency = new float[(tachoIndex != -1) ? pCount : 0];
            retVal.Date = new double[pCount];

            retVal.AverageUnitType = trendsFile.GetTrendDescriptor(scl1Index).PProperties.UnitType;

            retVal.Channel1Average = trendsFile.GetTrendData(scl1Index).GetFloatValues();

            retVal.Channel2Average = trendsFile.GetTrendData(scl2Index).GetFloatValues();

            if (tachoIndex != -1) {
                retVal.FrequencyUnitType = trendsFile.GetTrendDescriptor(tachoIndex).PProperties.UnitType;
                retVal.Frequency = trendsFile.GetTrendData(tachoIndex).GetFloatValues();

            }

            // Example: a 60-second file with 6 values gives a 10-second step and dates at begin,
            // +10 s through +50 s, so the last date lands one step before EndTime. A pCount of 0
            // leaves Date empty.
            TimeSpan step = new TimeSpan(0);
            if (pCount > 0) {
                step = new TimeSpan((trendsFile.EndTime - trendsFile.BeginTime).Ticks / pCount);
            }
            DateTime newTime = trendsFile.BeginTime;
            for (uint i = 0; i < pCount; i++) {
                retVal.Date[i] = newTime.ToOADate();
                newTime += step;
            }
            return retVal;
        }

        #endregion 

        #region Family Fast Trends

        /// <summary>
        /// Loads the family's parameters through the shared per-layout loaders, using a filter over
        /// the family's tag keys. It then maps each loaded order to the number the family map gives
        /// for that tag. The 32-bit loader stores uint tag IDs, and these are widened to long to
        /// look up the family map.
        /// </summary>
        public static void GetFamilyFastTrends(Astd3DataFilesBase trendsFile, Boolean isFormulasFile, Guid machineID, FamilyInfoCacheItem family, SqlConnection connection, FastTrendParametersInfo paramsInfo, FastTrendsFamilyDO result) {
            Dictionary<long, uint> familyTags = TrendsFileFamilyWorker.GetFamilyTags(trendsFile, isFormulasFile, machineID, family, connection);
            Astd3TndFile trendsFile32 = trendsFile as Astd3TndFile;
            Astd3TndFile3 trendsFile64 = trendsFile as Astd3TndFile3;

            FamilyParamFilter filter = new FamilyParamFilter(familyTags.Keys);


			//Avoids an error while loading a family trend with timecompressed params
			paramsInfo.ParamTags.Clear();
		    


            if (trendsFile32 != null) {
                GetFastTrendsFromFile32(trendsFile32, filter, paramsInfo, result);
            }

            if (trendsFile64 != null) {
                GetFastTrendsFromFile64(trendsFile64, isFormulasFile, filter, paramsInfo, result);
            }

            // Because ParamTags was cleared first, only parameters loaded by this call are mapped.
            // Any tag that passed the filter is a key of familyTags, so the indexer finds it.
            foreach (var paraminfo in paramsInfo.ParamTags)
			{
				paramsInfo.ParamOrderNumbers.Add(paraminfo.Key,familyTags[paraminfo.Value]);
			}
           
        }

        /// <summary>
        /// For each queued parameter whose timeline differs from the base in length, first time or
        /// last time, the base times falling within the parameter's range are merged in, repeating
        /// the last sample's value. Example: base [0,10,20,30,40] and parameter times [5,25,40]
        /// with values [a,b,c] become times [5,10,20,25,30,40] with values [a,a,a,b,b,c].
        /// </summary>
        public static void AddCompressedParamTimes(FastTrendsFamilyDO family, FastTrendParametersInfo paramsInfo) {
            long[] compressedTimes = paramsInfo.TimeCompressedParamBaseTimes;
            // With no base timeline recorded there is nothing to merge into.
            if (compressedTimes.Length <= 0) { return; }
            long compressedBeginTime = compressedTimes[0];
            long compressedEndTime = compressedTimes[compressedTimes.Length - 1];
            foreach (uint paramOrder in paramsInfo.CheckForTimeCompressionParams) {
                TrendRawDataBaseDO trendRawData = family.RawData[paramOrder];
                long[] times = trendRawData.Times;
                // A parameter with no samples or only one sample is left unchanged.
                if (times.Length <= 1) { continue; }
                long paramBeginTime = times[0];
                long paramEndTime = times[times.Length - 1];
                if (times.Length != compressedTimes.Length || paramBeginTime != compressedBeginTime || paramEndTime != compressedEndTime) {
                    // BinarySearch requires compressedTimes to be in ascending order. A negative
                    // result is the complement of the insertion point, so the search resumes at
                    // the first base time that is later than the parameter's first time.
                    int firstCompressedTimeNdx = Array.BinarySearch(compressedTimes, paramBeginTime);
                    if (firstCompressedTimeNdx < 0) { firstCompressedTimeNdx = ~firstCompressedTimeNdx; } else { ++firstCompressedTimeNdx; }
                    ParamDataContainerBase destData = null;
                    // The container wraps the same raw-data object that RawData holds, so copying
                    // back updates that entry in place.
                    switch (family.Parameters[paramOrder].ParamType) {
                    case ParameterTypes.Continuous:
                        // The combined length of both timelines is an upper bound on the merged
                        // size, used as the initial capacity.
                        destData = new ContinuousParamDataContainer(trendRawData, times.Length + compressedTimes.Length);
                        break;
                    case ParameterTypes.Discrete:
                        destData = new DiscreteParamDataContainer(trendRawData, times.Length + compressedTimes.Length);
                        break;
                    default:
                        break;
                    }
                    destData.AddSlice(0);       // Add 1st value from the parameter itself
                    // Merging starts at the first base time after the parameter's first sample,
                    // which was already added, and the trend index starts at 1 for the same
                    // reason.
                    int nextCompressedTimeNdx = firstCompressedTimeNdx;
                    for (int nextTrendTimeNdx = 1; nextTrendTimeNdx < times.Length; ) {
                        // The comparison is strict, and a base time equal to a sample time is
                        // skipped, so the parameter's own sample is kept. Base times after the
                        // parameter's last sample are never inserted, because the loop ends with
                        // the parameter's samples.
                        if ((nextCompressedTimeNdx < compressedTimes.Length) && (compressedTimes[nextCompressedTimeNdx] < times[nextTrendTimeNdx])) {
                            destData.AddTime(compressedTimes[nextCompressedTimeNdx]);
                            ++nextCompressedTimeNdx;
                        } else {
                            if ((nextCompressedTimeNdx < compressedTimes.Length) && (compressedTimes[nextCompressedTimeNdx] == times[nextTrendTimeNdx])) { ++nextCompressedTimeNdx; }
                            destData.AddSlice(nextTrendTimeNdx); // Add the next value from the parameter itself
                            ++nextTrendTimeNdx;
                        }
                    }
                    // Results are written back only if at least one base time was used; a matching
                    // time counts even when nothing was inserted.
                    if (nextCompressedTimeNdx != firstCompressedTimeNdx) {
                        destData.CopyToResultDO();
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds a parameter's arrays in parallel lists. AddSlice copies one original sample,
        /// and AddTime adds a base time that repeats the previous sample's flags. AddTime reads the
        /// last list entry, so AddSlice must be called first; AddCompressedParamTimes does this by
        /// starting with slice 0.
        /// </summary>
        private abstract class ParamDataContainerBase {
            private readonly List<long> m_Times;
            private readonly List<SByte> m_Validities;

            protected readonly TrendRawDataBaseDO m_Source;

            protected ParamDataContainerBase(TrendRawDataBaseDO source, int capacity) {
                m_Times = new List<long>(capacity);
                m_Validities = new List<SByte>(capacity);

                m_Source = source;
            }

            /// <summary>
            /// Replaces the source's time and validity arrays with the rebuilt ones. Subclasses
            /// extend this to replace their value arrays as well.
            /// </summary>
            public virtual void CopyToResultDO() {
                m_Source.Times = m_Times.ToArray();
                m_Source.Validities = m_Validities.ToArray();
            }

            public virtual void AddTime(long time) {
                m_Times.Add(time);
                m_Validities.Add(m_Validities[m_Validities.Count - 1]);
            }

            public virtual void AddSlice(int index) {
                m_Times.Add(m_Source.Times[index]);
                m_Validities.Add(m_Source.Validities[index]);
            }
        }

        /// <summary>
        /// Also rebuilds the float values and the states, repeating both on every inserted time so
        /// that all four lists stay the same length.
        /// </summary>
        private class ContinuousParamDataContainer : ParamDataContainerBase {
            private readonly List<float> m_Values;
            private readonly List<SByte> m_States;

            public ContinuousParamDataContainer(TrendRawDataBaseDO source, int capacity) : base(source, capacity) {
                m_Values = new List<float>(capacity);
                m_States = new List<SByte>(capacity);
            }

            public override void CopyToResultDO() {
                base.CopyToResultDO();
                ContinuousTrendRawDataDO res = ((ContinuousTrendRawDataDO)m_Source);
                res.Values = m_Values.ToArray();
                res.States = m_States.ToArray();
            }

            public override void AddTime(long time) {
                base.AddTime(time);
                m_Values.Add(m_Values[m_Values.Count - 1]);
                m_States.Add(m_States[m_States.Count - 1]);
            }

            public override void AddSlice(int index) {
                base.AddSlice(index);
                ContinuousTrendRawDataDO src = ((ContinuousTrendRawDataDO)m_Source);
                m_Values.Add(src.Values[index]);
                m_States.Add(src.States[index]);
            }
        }

        /// <summary>
        /// Also rebuilds the integer values, repeating the previous value on every inserted time.
        /// </summary>
        private class DiscreteParamDataContainer : ParamDataContainerBase {
            private readonly List<int> m_Values;

            public DiscreteParamDataContainer(TrendRawDataBaseDO source, int capacity) : base(source, capacity) {
                m_Values = new List<int>(capacity);
            }

            public override void CopyToResultDO() {
                base.CopyToResultDO();
                ((DiscreteTrendRawDataDO)m_Source).Values = m_Values.ToArray();
            }

            public override void AddTime(long time) {
                base.AddTime(time);
                m_Values.Add(m_Values[m_Values.Count - 1]);
            }

            public override void AddSlice(int index) {
                base.AddSlice(index);
                m_Values.Add(((DiscreteTrendRawDataDO)m_Source).Values[index]);
            }
        }
        #endregion 

        #endregion

        /// <summary>
        /// Intersects every range in the first map with every range in the second, keeping the
        /// inclusive overlaps keyed by their lower bound. Example: {10→20, 30→40} against {15→35}
        /// gives {15→20, 30→35}. Ranges that touch at one value, such as 10–20 and 20–25, give
        /// 20→20. Two overlaps with the same lower bound merge to the larger upper bound.
        /// </summary>
        private static SortedDictionary<uint, uint> BuildIntersections(IDictionary<uint, uint> firstRangeSiries, IDictionary<uint, uint> secondsRangeSiries) {
            SortedDictionary<uint, uint> retIntrsctns = new SortedDictionary<uint, uint>();
            foreach (KeyValuePair<uint, uint> firstRange in firstRangeSiries) {
                foreach (KeyValuePair<uint, uint> secondRange in secondsRangeSiries) {
                    uint intersectionMin = Math.Max(secondRange.Key, firstRange.Key);
                    uint intersectionMax = Math.Min(secondRange.Value, firstRange.Value);
                    if (secondRange.Key > firstRange.Value || firstRange.Key > secondRange.Value) { continue; } // current ranges out of intersection
                    // Once the previous test passes, min is at most max whenever each range's
                    // begin is at most its end, so only a range stored with its begin above its
                    // end is skipped here.
                    if (intersectionMin > intersectionMax) { continue; } // Overlapped ranges or don't overlap at all

                    if (!retIntrsctns.ContainsKey(intersectionMin)) {
                        retIntrsctns.Add(intersectionMin, intersectionMax);
                    } else {
                        //this line saves when Sces stores two vibrosignal point on two dimensions with dellay and one of them has not vibrochannel
                        retIntrsctns[intersectionMin] = Math.Max(retIntrsctns[intersectionMin], intersectionMax);

                    }
                }
            }
            return retIntrsctns;
        }
    }
}
