/*
 * Reads trend data for one measuring point from BB files that come in two layouts: a record-based
 * file (Astd3BBFile) and a per-trend file (Astd3TndFile3). CheckFileType picks the layout. Each
 * public entry point opens the file read-only, hands it to a 32- or 64-variant, and closes it in a
 * finally block. GetChannelStopWays builds an RTTrends set in which every handler is appended
 * together with its data, so Handlers and Data stay index-aligned. GetShaftCL builds shaft centre
 * line arrays: two average channels, an optional frequency and dates. The 32 path selects
 * parameters through ID-to-tag-range links stored in the file and scales raw DWORDs; the 64 path
 * decodes 64-bit tags with TagConverter and matches them against a point number and direction
 * type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zenledor.AstdFilesCommon;
using System.Data.SqlClient;
using Zenledor.DomainObjects;
using Zenledor.VDEConnectivity;
using Zenledor.Astd3DataFiles;
using Zenledor.VDESrv.RT.Cache;
using Zenledor.TagConversionUtilsLib;

namespace Zenledor.VDESrv.TrendsBBFile
{
    ///<summary>
    ///The class developed for loading trends from special BB files.
    ///</summary>
    sealed class BBFileLoad
    {
        /// <summary>
        /// Returns an empty RTTrends when the file type is neither BB_DATA_FILE_TYPE3 nor
        /// BB_BIG_DATA_FILE_TYPE. The SQL connection is only passed on for the big-file layout.
        /// </summary>
        public static RTTrends GetChannelStopWays(string fileName, Guid pointID, Guid channelSettings, SqlConnection m_SqlConnection)
        {
            RTTrends result = new RTTrends();
            // Set only after Open returns, so the finally block closes the file only if it was
            // actually opened, and also when extraction throws.
            Astd3DataFilesBase fileToClose = null;

            try
            {
                Astd3DataFileTypes fileType = new CheckFileType().GetFileType(fileName);
                Astd3BBFile trendsFile32;
                Astd3TndFile3 trendsFile64;
                switch (fileType)
                {
                    case Astd3DataFileTypes.BB_DATA_FILE_TYPE3:
                        trendsFile32 = new Astd3BBFile();
                        trendsFile32.Open(fileName, Astd3DataFileLib.E_ASTD3_FILE_OPEN_MODE.ASTD3_FOM_READ);
                        fileToClose = trendsFile32;
                        // fileToClose is the same object as trendsFile32; the cast only restores
                        // its concrete type for the helper.
                        result = getRTTrendsFromFile32(fileToClose as Astd3BBFile, pointID, channelSettings);
                        break;
                    case Astd3DataFileTypes.BB_BIG_DATA_FILE_TYPE:
                        trendsFile64 = new Astd3TndFile3(Astd3DataFileTypes.BB_BIG_DATA_FILE_TYPE);
                        trendsFile64.Open(fileName, Astd3DataFileLib.E_ASTD3_FILE_OPEN_MODE.ASTD3_FOM_READ);
                        fileToClose = trendsFile64;
                        result = getRTTrendsFromFile64(fileToClose as Astd3TndFile3, pointID, channelSettings, m_SqlConnection);
                        break;
                }
            }
            finally
            {
                if (fileToClose != null)
                    fileToClose.Close();
            }
            return result;
        }

        /// <summary>
        /// Gathers the tag ranges linked to the point and to the channel setting, and intersects
        /// them. It then creates one trend for each distinct metadata tag that falls inside an
        /// intersected range or is a tacho channel parameter. Finally, each relative band's
        /// calculation is attached to the phase trend it names.
        /// </summary>
        private static RTTrends getRTTrendsFromFile32(Astd3BBFile trendsFile, Guid pointID, Guid channelSettings)
        {
            RTTrends result = new RTTrends();

            // Key is a range's begin tag and value is its end tag; the sorted order makes
            // BuildIntersections walk the ranges by begin tag.
            SortedDictionary<uint, uint> pointIDLinks = new SortedDictionary<uint, uint>();
            SortedDictionary<uint, uint> channelSettingIDLinks = new SortedDictionary<uint, uint>();
            foreach (IASTD3IDTagLink link in trendsFile.IDLinks)
            {
                // The two tests are independent, so a link whose ID equals both GUIDs feeds both
                // range sets.
                if (link.ID == pointID)
                {
                    if (pointIDLinks.ContainsKey(link.BeginTag.TagID))
                    {
                        // For a repeated begin tag the widest range wins, e.g. links 10..20 and
                        // 10..25 leave 10→25.
                        if (pointIDLinks[link.BeginTag.TagID] < link.EndTag.TagID)
                            pointIDLinks[link.BeginTag.TagID] = link.EndTag.TagID;
                    }
                    else pointIDLinks.Add(link.BeginTag.TagID, link.EndTag.TagID);
                }
                if (link.ID == channelSettings)
                {
                    if (channelSettingIDLinks.ContainsKey(link.BeginTag.TagID))
                    {
                        if (channelSettingIDLinks[link.BeginTag.TagID] < link.EndTag.TagID)
                            channelSettingIDLinks[link.BeginTag.TagID] = link.EndTag.TagID;
                    }
                    else channelSettingIDLinks.Add(link.BeginTag.TagID, link.EndTag.TagID);
                }
            }

            // A tag is eligible only if both the point and the channel setting claim it.
            SortedDictionary<uint, uint> intervalsTags = BuildIntersections(pointIDLinks, channelSettingIDLinks);

            // Holds the tag IDs already turned into trends, so a tag that appears in several
            // metadata entries produces one trend, from the first entry.
            List<uint> metaDataUsed = new List<uint>();
            for (uint metadataNumber = 0; metadataNumber < trendsFile.BBMetaData.Length; metadataNumber++)
            {
                if (!metaDataUsed.Contains(trendsFile.BBMetaData[metadataNumber].ParamTag.TagID))
                {
                    bool createRTTrend = false;
                    foreach (KeyValuePair<uint, uint> pair in intervalsTags)
                    {
                        // The tacho test sits inside the range loop, so tacho channel parameters
                        // are only picked up when at least one intersected range exists.
                        if ((trendsFile.BBMetaData[metadataNumber].ParamTag.TagID >= pair.Key && trendsFile.BBMetaData[metadataNumber].ParamTag.TagID <= pair.Value) ||
                            RTTagConverter.IsTagTachoChannelParam((int)trendsFile.BBMetaData[metadataNumber].ParamTag.TagID))
                        {
                            createRTTrend = true;
                            break;
                        }
                    }

                    if (createRTTrend)
                    {
                        IParamASTD3Data paramMetadata = trendsFile.BBMetaData[metadataNumber];
                        // Appends a handler and its data at the same index of result;
                        // metadataNumber is the column index used to read each record.
                        CreateRTTrendBasedOnBBFile(trendsFile, metadataNumber, result);
                        metaDataUsed.Add(paramMetadata.ParamTag.TagID);
                    }
                }
            }

            // For each relative band that names a phase tag, the first PHASE_VALUE handler whose
            // OrderNumer equals that tag receives the band calculation as PhaseRelBand. In this
            // path OrderNumer is the raw tag ID, which is the same scheme as PhaseTag.
            foreach (RTTrendHandler handler in result.Handlers)
            {
                if (handler.RelBand != null && handler.PhaseTag != -1)
                {
                    for (int i = 0; i < result.Handlers.Count; i++)
                    {
                        if (result.Handlers[i].Parameter.ParameterValueType == ValueTypes.PHASE_VALUE &&
                            result.Handlers[i].Parameter.OrderNumer == handler.PhaseTag)
                        {
                            CalcParameter relBand = handler.RelBand;
                            result.Handlers[i].PhaseRelBand = relBand;
                            break;
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Looks up the point number and direction type for the point and channel setting. It then
        /// creates a trend for every vibration parameter whose tag encodes that point and
        /// direction, and for every SAU speed device parameter, and links relative bands to their
        /// phase trends.
        /// </summary>
        private static RTTrends getRTTrendsFromFile64(Astd3TndFile3 trendsFile, Guid pointID, Guid channelSettings, SqlConnection sqlConnection)
        {
            RTTrends result = new RTTrends();
            int numberPoint = 0;
            int directionType = 0;
            SqlCommand sqlCommand = null;
            SqlDataReader sqlReader = null;
            try
            {
                sqlCommand = new SqlCommand(
                @"
                    SELECT POINT_NUMBER, DIRECTION_TYPE_ID
                    FROM TPOINT P
	                    INNER JOIN TPOINT_SETTINGS PS ON PS.POINT_SETTING_ID = P.POINT_SETTING_ID
	                    INNER JOIN TCHANNEL_SETTINGS CS ON CS.POINT_SETTING_ID = PS.POINT_SETTING_ID
                    WHERE
	                    P.POINT_ID = @POINT_ID AND
	                    CS.CHANNEL_SETTING_ID = @CHANNEL_SETTING_ID", sqlConnection);
                // A timeout of 0 lets the query wait without a time limit.
                sqlCommand.CommandTimeout = 0;
                sqlCommand.Parameters.AddWithValue("@POINT_ID", pointID);
                sqlCommand.Parameters.AddWithValue("@CHANNEL_SETTING_ID", channelSettings);

                sqlReader = sqlCommand.ExecuteReader();
                // With no row, both numberPoint and directionType stay 0, and only vibration tags
                // decoding to point 0 and direction 0 can then match.
                if (sqlReader.Read())
                {
                    // The int cast requires both columns to come back as 32-bit integers; DBNull
                    // maps to 0.
                    numberPoint = (sqlReader["POINT_NUMBER"] != DBNull.Value) ? (int)sqlReader["POINT_NUMBER"] : 0;
                    directionType = (sqlReader["DIRECTION_TYPE_ID"] != DBNull.Value) ? (int)sqlReader["DIRECTION_TYPE_ID"] : 0;
                }
                // A second row means the point and channel setting do not pin down a single point
                // number, so the method fails rather than pick one.
                if (sqlReader.Read())
                    throw new Exception("BB:getRTTrendsFromFile64");
                sqlReader.Close();
            }
            catch
            {
                throw;
            }
            finally
            {
                if (sqlCommand != null)
                    sqlCommand.Dispose();
                if (sqlReader != null)
                {
                    sqlReader.Close();
                    sqlReader.Dispose();
                }
            }

            // Maps each 64-bit tag to the position of its first entry in ParamTags. It is used
            // here to get a trend index, and later to turn phase and tacho tags into 1-based trend
            // numbers.
            Dictionary<long, int> linksTagWithNumber = new Dictionary<long, int>();
            int paramNumber = 0;
            foreach (IParamTag3 paramTag in trendsFile.ParamTags)
            {
                if (!linksTagWithNumber.ContainsKey(paramTag.Tag64.TagID))
                    linksTagWithNumber.Add(paramTag.Tag64.TagID, paramNumber);
                // Counts every entry, duplicates included, so the stored value is always the true
                // position in ParamTags.
                paramNumber++;
            }

            List<long> metaDataUsed = new List<long>();
            foreach (IParamTag3 metadata in trendsFile.ParamTags)
            {
                if (!metaDataUsed.Contains(metadata.Tag64.TagID))
                {
                    ushort tempNumberPoint = 0;
                    ParameterTagIDs vibroNameParameter = ParameterTagIDs.VIBRO_TAG_NONE_ID;
                    byte tempDirectionType = 0;
                    byte additionalRel = 0;
                    bool isVibroParam = false;
                    bool isDevParamSAU = false;
                    // Only vibration and device-data prefixes can set a flag; every other prefix
                    // leaves both flags false and the tag is skipped.
                    switch (TagConverter.ExtractTagPrefix(metadata.Tag64.TagID))
                    {
                        case TagPrefixes.VIBRO_PREFIX:
                            // Fills in the point number and direction type encoded in the tag; the
                            // bool result is not checked here.
                            TagConverter.SplitVibroParameterTag(metadata.Tag64.TagID, ref tempNumberPoint, ref vibroNameParameter, ref tempDirectionType, ref additionalRel);
                            isVibroParam = true;
                            break;
                        case TagPrefixes.DEVICE_DATA_PREFIX:
                            ushort numberDevice = 0;
                            DeviceTagIDs tagDeviceID = DeviceTagIDs.DEVICE_TAG_NONE_ID;
                            TagConverter.SplitDeviceDataTag(metadata.Tag64.TagID, ref numberDevice, ref tagDeviceID);
                            // Any of the three SAU speed channels qualifies, whatever point the
                            // tag belongs to.
                            if (tagDeviceID == DeviceTagIDs.SAU_CH0_SPEED_ID || tagDeviceID == DeviceTagIDs.SAU_CH1_SPEED_ID || tagDeviceID == DeviceTagIDs.SAU_CH2_SPEED_ID)
                                isDevParamSAU = true;
                            break;
                    }

                    if ((isVibroParam && (numberPoint == tempNumberPoint && directionType == tempDirectionType)) || isDevParamSAU)
                    {
                        // Это вибропараметр или же датчик и привязан к текущей точки.
                        int bbMetaFile = linksTagWithNumber[metadata.Tag64.TagID];
                        // Because metaDataUsed blocks repeats, this runs on a tag's first
                        // occurrence, so bbMetaFile equals this entry's own position.
                        CreateRTTrendBasedOnBBFile64(trendsFile, bbMetaFile, result, linksTagWithNumber);
                        metaDataUsed.Add(metadata.Tag64.TagID);
                    }
                }
            }

            // Here both OrderNumer and PhaseTag are 1-based trend positions. A band without a
            // phase has PhaseTag 0, which never equals an OrderNumer, because those start at 1.
            foreach (RTTrendHandler handler in result.Handlers)
            {
                if (handler.RelBand != null && handler.PhaseTag != -1)
                {
                    for (int i = 0; i < result.Handlers.Count; i++)
                    {
                        if (result.Handlers[i].Parameter.ParameterValueType == ValueTypes.PHASE_VALUE &&
                            result.Handlers[i].Parameter.OrderNumer == handler.PhaseTag)
                        {
                            CalcParameter relBand = handler.RelBand;
                            result.Handlers[i].PhaseRelBand = relBand;
                            break;
                        }
                    }
                }
            }

            return result;
        }

        ///<summary>
        ///Method gets shaft center line data.
        ///</summary>
        public static ShaftCentralLineDO GetShaftCL(string fileName, Guid pointID, Guid channel1ID, Guid channel2ID, int channel1NumberPoint, int channel2NumberPoint, int channel1DirectionType, int channel2DirectionType, int deviceChannelNumber, SqlConnection sqlConnection)
        {
            // Stays null when the file type is unknown or either average channel cannot be found.
            // The 32 layout matches channels by their GUIDs, while the 64 layout uses the point
            // numbers and direction types.
            ShaftCentralLineDO result = null;
            Astd3DataFilesBase fileToClose = null;

            try
            {
                Astd3DataFileTypes fileType = new CheckFileType().GetFileType(fileName);
                Astd3BBFile trendsFile32;
                Astd3TndFile3 trendsFile64;
                switch (fileType)
                {
                    case Astd3DataFileTypes.BB_DATA_FILE_TYPE3:
                        trendsFile32 = new Astd3BBFile();
                        trendsFile32.Open(fileName, Astd3DataFileLib.E_ASTD3_FILE_OPEN_MODE.ASTD3_FOM_READ);
                        fileToClose = trendsFile32;
                        // The big-file branch needs the point numbers and direction types, because
                        // its tags carry no GUID links.
                        result = getShaftCentralLineDOFromFile32(fileToClose as Astd3BBFile, pointID, channel1ID, channel2ID, deviceChannelNumber);
                        break;
                    case Astd3DataFileTypes.BB_BIG_DATA_FILE_TYPE:
                        trendsFile64 = new Astd3TndFile3(Astd3DataFileTypes.BB_BIG_DATA_FILE_TYPE);
                        trendsFile64.Open(fileName, Astd3DataFileLib.E_ASTD3_FILE_OPEN_MODE.ASTD3_FOM_READ);
                        fileToClose = trendsFile64;
                        result = getShaftCentralLineDOFromFile64(fileToClose as Astd3TndFile3, channel1NumberPoint, channel2NumberPoint, channel1DirectionType, channel2DirectionType, deviceChannelNumber, sqlConnection);
                        break;
                }
            }
            finally
            {
                if (fileToClose != null)
                    fileToClose.Close();
            }

            return result;
        }

        /// <summary>
        /// Resolves the tacho tag and the tags linked to each channel GUID, then finds the metadata
        /// columns for both channel averages and the optional frequency. It copies their scaled
        /// values for every record, along with each record's time.
        /// </summary>
        private static ShaftCentralLineDO getShaftCentralLineDOFromFile32(Astd3BBFile trendsFile, Guid pointID, Guid channel1ID, Guid channel2ID, int deviceChannelNumber)
        {
            IDataRecord dataRecord = null;
            ShaftCentralLineDO shaftLine = null;
            List<uint> pointIDTags = new List<uint>();
            List<uint> channel1IDTags = new List<uint>();
            List<uint> channel2IDTags = new List<uint>();
            // Holds the tacho tag ID to look for, not a metadata index; it stays -1 when no link
            // range covers it.
            int tachChannelMetaNumber = -1;
            int bbMetaNumberAverage1 = -1;
            int bbMetaNumberAverage2 = -1;
            int bbMetaNumberFreq = -1;

            foreach (IASTD3IDTagLink link in trendsFile.IDLinks)
            {
                // The tag is 205 + (deviceChannelNumber - 1), e.g. channel 3 gives 207. It is
                // found in the first link whose range covers it, whatever that link's ID is.
                if (tachChannelMetaNumber == -1)
                {
                    for (uint i = link.BeginTag.TagID; i <= link.EndTag.TagID; i++)
                    {
                        if (i == 205 + (deviceChannelNumber - 1))
                        {
                            tachChannelMetaNumber = (int)i;
                        }
                    }
                }

                // The else-if chain means a link whose ID matches pointID is never also counted
                // for a channel.
                if (link.ID == pointID)
                {
                    for (uint i = link.BeginTag.TagID; i <= link.EndTag.TagID; i++)
                    {
                        if (!pointIDTags.Contains(i))
                            pointIDTags.Add(i);
                    }
                }
                else if (link.ID == channel1ID)
                {
                    for (uint i = link.BeginTag.TagID; i <= link.EndTag.TagID; i++)
                    {
                        if (!channel1IDTags.Contains(i))
                            channel1IDTags.Add(i);
                    }
                }
                else if (link.ID == channel2ID)
                {
                    for (uint i = link.BeginTag.TagID; i <= link.EndTag.TagID; i++)
                    {
                        if (!channel2IDTags.Contains(i))
                            channel2IDTags.Add(i);
                    }
                }
            }

            // Until all three indices are found, a later matching column overwrites an earlier
            // one. A tachChannelMetaNumber of -1 never equals a uint tag, so the frequency then
            // stays unset.
            for (uint metadataNumber = 0; metadataNumber < trendsFile.BBMetaData.Length; metadataNumber++)
            {
                if (trendsFile.BBMetaData[metadataNumber].ParamTag.TagID == tachChannelMetaNumber)
                    bbMetaNumberFreq = (int)metadataNumber;
                // A channel column qualifies only as an AVERAGE_VALUE in one of the four listed
                // unit types.
                if (channel1IDTags.Contains(trendsFile.BBMetaData[metadataNumber].ParamTag.TagID) &&
                    trendsFile.BBMetaData[metadataNumber].PProperties.ParameterValueType == ValueTypes.AVERAGE_VALUE &&
                    (trendsFile.BBMetaData[metadataNumber].PProperties.UnitType == UnitTypes.MICRO ||
                    trendsFile.BBMetaData[metadataNumber].PProperties.UnitType == UnitTypes.MICRO_M_PER_SEC ||
                    trendsFile.BBMetaData[metadataNumber].PProperties.UnitType == UnitTypes.PIKOVOLT_PER_METZ ||
                    trendsFile.BBMetaData[metadataNumber].PProperties.UnitType == UnitTypes.PIKOVOLT_PER_METZ_PER_SEC))
                {
                    bbMetaNumberAverage1 = (int)metadataNumber;
                }
                if (channel2IDTags.Contains(trendsFile.BBMetaData[metadataNumber].ParamTag.TagID) &&
                    trendsFile.BBMetaData[metadataNumber].PProperties.ParameterValueType == ValueTypes.AVERAGE_VALUE &&
                    (trendsFile.BBMetaData[metadataNumber].PProperties.UnitType == UnitTypes.MICRO ||
                    trendsFile.BBMetaData[metadataNumber].PProperties.UnitType == UnitTypes.MICRO_M_PER_SEC ||
                    trendsFile.BBMetaData[metadataNumber].PProperties.UnitType == UnitTypes.PIKOVOLT_PER_METZ ||
                    trendsFile.BBMetaData[metadataNumber].PProperties.UnitType == UnitTypes.PIKOVOLT_PER_METZ_PER_SEC))
                {
                    bbMetaNumberAverage2 = (int)metadataNumber;
                }
                if (bbMetaNumberAverage1 != -1 && bbMetaNumberAverage2 != -1 && bbMetaNumberFreq != -1)
                    break;
            }

            // Both averages are required; a missing frequency is allowed and is reported as an
            // empty array.
            if (bbMetaNumberAverage1 == -1 || bbMetaNumberAverage2 == -1)
                return shaftLine;

            // Every array is sized by the file's record count, so index i in each array refers to
            // the same record.
            uint recordNumber = trendsFile.RecordsCount;
            shaftLine = new ShaftCentralLineDO();

            shaftLine.Channel1Average = new float[recordNumber];
            shaftLine.Channel2Average = new float[recordNumber];
            shaftLine.Frequency = new float[bbMetaNumberFreq != -1 ? recordNumber : 0];
            shaftLine.Date = new double[recordNumber];

            // The unit type is taken from channel 1 only; channel 2 is assumed to share it.
            shaftLine.AverageUnitType = trendsFile.BBMetaData[bbMetaNumberAverage1].PProperties.UnitType;
            CopyFileBBDataToShaftArrayData(trendsFile, (uint)bbMetaNumberAverage1, shaftLine.Channel1Average);
            CopyFileBBDataToShaftArrayData(trendsFile, (uint)bbMetaNumberAverage2, shaftLine.Channel2Average);
            if (bbMetaNumberFreq != -1)
            {
                shaftLine.FrequencyUnitType = trendsFile.BBMetaData[bbMetaNumberFreq].PProperties.UnitType;
                CopyFileBBDataToShaftArrayData(trendsFile, (uint)bbMetaNumberFreq, shaftLine.Frequency);
            }
            // Dates are stored as OLE Automation values of each record's own timestamp.
            for (uint record = 0; record < recordNumber; record++)
            {
                trendsFile.GetRecord(record, out dataRecord);
                shaftLine.Date[record] = dataRecord.RecordTime.ToOADate();
            }

            return shaftLine;
        }

        ///<summary>
        ///Method gets shaft center line data.
        ///</summary>
        private static ShaftCentralLineDO getShaftCentralLineDOFromFile64(Astd3TndFile3 trendsFile, int channel1NumberPoint, int channel2NumberPoint, int channel1DirectionType, int channel2DirectionType, int numberTachoChannel, SqlConnection m_SqlConnection)
        {
            // Finds the trends for both channel averages and the tacho frequency by decoding tags,
            // then takes their float arrays directly. Dates are spread evenly between the file's
            // begin and end times.
            ShaftCentralLineDO shaftLine = null;
            long tachParamTag = -1;
            int channel1ParamNumber = -1;
            int channel2ParamNumber = -1;
            int frequencyParamNumber = -1;

            // The tacho tag is built from the channel number with VIBRO_TAG_NONE_ID, and only an
            // exact tag match counts as the frequency trend.
            tachParamTag = TagConverter.MakeTachoParameterIntTag((ushort)numberTachoChannel, ParameterTagIDs.VIBRO_TAG_NONE_ID);
            for (int paramNumber = 0; paramNumber < trendsFile.TrendCount; paramNumber++)
            {
                if (trendsFile.ParamTags[paramNumber].Tag64.TagID == tachParamTag)
                {
                    frequencyParamNumber = paramNumber;
                }
                if (trendsFile.GetTrendDescriptor(paramNumber).PProperties.ParameterValueType == ValueTypes.AVERAGE_VALUE &&
                    (trendsFile.GetTrendDescriptor(paramNumber).PProperties.UnitType == UnitTypes.MICRO ||
                    trendsFile.GetTrendDescriptor(paramNumber).PProperties.UnitType == UnitTypes.MICRO_M_PER_SEC ||
                    trendsFile.GetTrendDescriptor(paramNumber).PProperties.UnitType == UnitTypes.PIKOVOLT_PER_METZ ||
                    trendsFile.GetTrendDescriptor(paramNumber).PProperties.UnitType == UnitTypes.PIKOVOLT_PER_METZ_PER_SEC))
                {
                    ushort tempNumberPoint = 0;
                    ParameterTagIDs vibroNameParameter = ParameterTagIDs.VIBRO_TAG_NONE_ID;
                    byte tempDirectionType = 0;
                    byte tempAdditionRel = 0;
                    // Tags that fail to decode as vibration tags are skipped. VIBRO_TAG_NONE_ID
                    // keeps only the channel's plain trend, and a trend matching both channels is
                    // taken as channel 1.
                    if (TagConverter.SplitVibroParameterTag(trendsFile.ParamTags[paramNumber].Tag64.TagID, ref tempNumberPoint, ref vibroNameParameter, ref tempDirectionType, ref tempAdditionRel))
                    {
                        if (tempNumberPoint == channel1NumberPoint && tempDirectionType == channel1DirectionType && vibroNameParameter == ParameterTagIDs.VIBRO_TAG_NONE_ID)
                        {
                            channel1ParamNumber = paramNumber;
                        }
                        else if (tempNumberPoint == channel2NumberPoint && tempDirectionType == channel2DirectionType && vibroNameParameter == ParameterTagIDs.VIBRO_TAG_NONE_ID)
                        {
                            channel2ParamNumber = paramNumber;
                        }
                    }
                }
                if (channel1ParamNumber != -1 && channel2ParamNumber != -1 && frequencyParamNumber != -1)
                    break;
            }

            // Both channels are required; without a frequency trend the Frequency array is left
            // empty.
            if (channel1ParamNumber == -1 || channel2ParamNumber == -1)
                return shaftLine;

            // Channel 1's stored value count decides how many dates are generated and how the time
            // span is divided.
            int recordNumber = trendsFile.GetTrendDescriptor(channel1ParamNumber).WriteValuesCount;
            shaftLine = new ShaftCentralLineDO();

            shaftLine.Channel1Average = new float[recordNumber];
            shaftLine.Channel2Average = new float[recordNumber];
            shaftLine.Frequency = new float[frequencyParamNumber != -1 ? recordNumber : 0];
            shaftLine.Date = new double[recordNumber];

            shaftLine.AverageUnitType = trendsFile.GetTrendDescriptor(channel1ParamNumber).PProperties.UnitType;
            // These assignments replace the arrays allocated above, so their lengths come from the
            // stored trend data rather than from recordNumber.
            shaftLine.Channel1Average = trendsFile.GetTrendData(channel1ParamNumber).GetFloatValues();
            shaftLine.Channel2Average = trendsFile.GetTrendData(channel2ParamNumber).GetFloatValues();
            if (frequencyParamNumber != -1)
            {
                shaftLine.FrequencyUnitType = trendsFile.GetTrendDescriptor(frequencyParamNumber).PProperties.UnitType;
                shaftLine.Frequency = trendsFile.GetTrendData(frequencyParamNumber).GetFloatValues();
            }

            TimeSpan timeStep = new TimeSpan(0);
            // Skips the division when there are no values, leaving a zero step and an empty Date
            // array.
            if (recordNumber > 0)
            {
                // The step is the whole span divided by the count, truncated to ticks. For
                // example, 600 values over 10 minutes give a 1 s step, so the last date is one
                // step before EndTime.
                timeStep = new TimeSpan((trendsFile.EndTime - trendsFile.BeginTime).Ticks / recordNumber);
            }
            DateTime tempDateTime = trendsFile.BeginTime;
            for (uint record = 0; record < recordNumber; record++)
            {
                shaftLine.Date[record] = tempDateTime.ToOADate();
                tempDateTime += timeStep;
            }

            return shaftLine;
        }

        /// <summary>
        /// Returns every pairwise overlap of the two range sets, keyed by its lower bound; when
        /// several overlaps share a lower bound, the largest upper bound is kept. Example: {10→25}
        /// and {5→12, 20→30} give {10→12, 20→25}. Overlapping results are not merged with each
        /// other.
        /// </summary>
        private static SortedDictionary<uint, uint> BuildIntersections(SortedDictionary<uint, uint> firstRangeSiries, SortedDictionary<uint, uint> secondsRangeSiries)
        {
            SortedDictionary<uint, uint> result = new SortedDictionary<uint, uint>();
            foreach (KeyValuePair<uint, uint> pair1 in firstRangeSiries)
            {
                foreach (KeyValuePair<uint, uint> pair2 in secondsRangeSiries)
                {
                    uint lowerBound = Math.Max(pair2.Key, pair1.Key);
                    uint upperBound = Math.Min(pair2.Value, pair1.Value);
                    // An overlap exists only when lowerBound <= upperBound; single-tag overlaps
                    // such as 12..12 are kept.
                    if ((pair2.Key <= pair1.Value || pair1.Key <= pair2.Value) && (lowerBound <= upperBound))
                    {
                        if (!result.ContainsKey(lowerBound))
                        {
                            result.Add(lowerBound, upperBound);
                        }
                        else
                        {
                            result[lowerBound] = Math.Max(result[lowerBound], upperBound);
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Appends one handler, one data series and, for relative bands, one APF link for metadata
        /// column fileTrendIndex. The shared time axis is filled on the first call only.
        /// </summary>
        private static void CreateRTTrendBasedOnBBFile(Astd3BBFile trendFile, uint fileTrendIndex, RTTrends trends)
        {
            uint recordCount = trendFile.RecordsCount;
            IDataRecord dataRecord = null;
            // Later trends reuse the first trend's time axis; this holds because every column in
            // this layout is read from the same records.
            if (trends.Times == null || trends.Times.Length == 0)
            {
                trends.Times = new DateTime[recordCount];
                for (uint record = 0; record < recordCount; record++)
                {
                    trendFile.GetRecord(record, out dataRecord);
                    trends.Times[record] = dataRecord.RecordTime;
                }
            }

            IParamASTD3Data paramMetadata = trendFile.BBMetaData[fileTrendIndex];
            RTTrendHandler handler = new RTTrendHandler();
            // Metadata that is neither a relative band nor a remainder band leaves RelBand and
            // RemBand unset.
            IRelBandASTD3Data relBand = paramMetadata as IRelBandASTD3Data;
            IRemainBandASTD3Data remainBand = paramMetadata as IRemainBandASTD3Data;
            if (relBand != null)
            {
                CalcParameter relBandCalc = new CalcParameter();
                relBandCalc.Parameter = relBand.BProperties as RelBandProperties;
                relBandCalc.TachChannelNumber = relBand.TachoChannelNumber;
                handler.RelBand = relBandCalc;
            }

            if (remainBand != null)
            {
                CalcParameter[] relBand2Full = new CalcParameter[remainBand.Bands.Length];
                for (int i = 0; i < remainBand.Bands.Length; i++)
                {
                    relBand2Full[i] = new CalcParameter();
                    relBand2Full[i].Parameter = remainBand.Bands[i].RelProperties;
                    relBand2Full[i].TachChannelNumber = (int)remainBand.Bands[i].TachoChannelNumber;
                }
                handler.RemBand = relBand2Full;
            }
            // The SAU test runs after the tacho test, so a tag that satisfies both ends up as
            // SAU_TYPE.
            handler.ParamSignalType = SignalTypes.NotSignal;
            if (RTTagConverter.IsTagTachoChannelParam((int)paramMetadata.ParamTag.TagID))
            {
                handler.ParamSignalType = SignalTypes.TACHO_TYPE;
            }

            if (RTTagConverter.IsTagSAUParam((int)paramMetadata.ParamTag.TagID))
            {
                handler.ParamSignalType = SignalTypes.SAU_TYPE;
            }
            handler.TrendValueCount = recordCount;
            if (paramMetadata.PProperties is RelBandProperties)
            {
                handler.Parameter = new RelBandProperties();
                RelBandProperties relBandRef = paramMetadata.PProperties as RelBandProperties;
                handler.Parameter.Name = relBandRef.Name;
                // In this layout OrderNumer is the raw tag ID, which lets the phase linking in
                // getRTTrendsFromFile32 compare it with the PhaseTag tag ID.
                handler.Parameter.OrderNumer = (int)paramMetadata.ParamTag.TagID;
                handler.Parameter.ParameterValueType = relBandRef.ParameterValueType;
                handler.Parameter.UnitType = relBandRef.UnitType;
                (handler.Parameter as RelBandProperties).BandType = relBandRef.BandType;
                (handler.Parameter as RelBandProperties).LowBandRange = relBandRef.LowBandRange;
                (handler.Parameter as RelBandProperties).HighBandRange = relBandRef.HighBandRange;
                (handler.Parameter as RelBandProperties).Multiplier = relBandRef.Multiplier;
            }
            else if (paramMetadata.PProperties is BandProperties)
            {
                handler.Parameter = new BandProperties();
                BandProperties bandRef = paramMetadata.PProperties as BandProperties;
                handler.Parameter.Name = bandRef.Name;
                handler.Parameter.OrderNumer = (int)paramMetadata.ParamTag.TagID;
                handler.Parameter.ParameterValueType = bandRef.ParameterValueType;
                handler.Parameter.UnitType = bandRef.UnitType;
                (handler.Parameter as BandProperties).BandType = bandRef.BandType;
                (handler.Parameter as BandProperties).LowBandRange = bandRef.LowBandRange;
                (handler.Parameter as BandProperties).HighBandRange = bandRef.HighBandRange;

            }
            else
            {
                handler.Parameter = new ParameterProperties();
                handler.Parameter.Name = paramMetadata.PProperties.Name;
                handler.Parameter.OrderNumer = (int)paramMetadata.ParamTag.TagID;
                handler.Parameter.ParameterValueType = paramMetadata.PProperties.ParameterValueType;
                handler.Parameter.UnitType = paramMetadata.PProperties.UnitType;
            }

            handler.ParamRegion = new ParamRegionProperties();
            handler.ParamRegion.HaveHighAlarmLevel = paramMetadata.PRegion.HaveHighAlarmLevel;
            handler.ParamRegion.HaveHighWarningLevel = paramMetadata.PRegion.HaveHighWarningLevel;
            handler.ParamRegion.HaveLowAlarmLevel = paramMetadata.PRegion.HaveLowAlarmLevel;
            handler.ParamRegion.HaveLowWarningLevel = paramMetadata.PRegion.HaveLowWarningLevel;
            handler.ParamRegion.HighAlarmLevel = paramMetadata.PRegion.HighAlarmLevel;
            handler.ParamRegion.HighWarningLevel = paramMetadata.PRegion.HighWarningLevel;
            handler.ParamRegion.LowAlarmLevel = paramMetadata.PRegion.LowAlarmLevel;
            handler.ParamRegion.LowWarningLevel = paramMetadata.PRegion.LowWarningLevel;
            // An inverted high pair disables the alarm and keeps the warning, e.g. alarm 5 and
            // warning 8 leave only the warning at 8.
            if (handler.ParamRegion.HaveHighAlarmLevel &&
                handler.ParamRegion.HaveHighWarningLevel &&
                handler.ParamRegion.HighAlarmLevel < handler.ParamRegion.HighWarningLevel)
            {
                handler.ParamRegion.HaveHighAlarmLevel = false;
                handler.ParamRegion.HaveHighWarningLevel = true;
            }
            // The same rule for the low levels: if the low alarm is above the low warning, only
            // the warning stays enabled.
            if (handler.ParamRegion.HaveLowAlarmLevel &&
                handler.ParamRegion.HaveLowWarningLevel &&
                handler.ParamRegion.LowAlarmLevel > handler.ParamRegion.LowWarningLevel)
            {
                handler.ParamRegion.HaveLowAlarmLevel = false;
                handler.ParamRegion.HaveLowWarningLevel = true;
            }
            // The APF link records the tacho, phase and band tag IDs. A missing phase tag gives
            // PhaseParameterID 0 and PhaseTag -1, and the later phase linking skips such a
            // handler.
            if (paramMetadata is IRelBandASTD3Data)
            {
                DeviceAPFData link = new DeviceAPFData();
                link.FreqParameterID = (paramMetadata as IRelBandASTD3Data).TahcoParameterTag.TagID;
                link.PhaseParameterID = (paramMetadata as IRelBandASTD3Data).PhaseTag != null ? (paramMetadata as IRelBandASTD3Data).PhaseTag.TagID : 0;
                link.BandParameterID = paramMetadata.ParamTag.TagID;
                handler.PhaseTag = (paramMetadata as IRelBandASTD3Data).PhaseTag != null ? (int)(paramMetadata as IRelBandASTD3Data).PhaseTag.TagID : -1;
                trends.ApfLinks.Add(link);
            }
            // The handler is added just before its data, so Handlers[i] and Data[i] describe the
            // same trend.
            trends.Handlers.Add(handler);

            CopyFileBBDataToRTTrendData(trendFile, fileTrendIndex, trends);
        }

        /// <summary>
        /// Reads column fileTrendIndex from every record, scales it to float and stores its
        /// validity flag, then appends the series to trends.Data.
        /// </summary>
        private static void CopyFileBBDataToRTTrendData(Astd3BBFile trendFile, uint fileTrendIndex, RTTrends trends)
        {
            uint recordCount = trendFile.RecordsCount;
            IDataRecord dataRecord = null;
            RTTrendData trendData = new RTTrendData();

            trendData.Data = new float[recordCount];
            trendData.Ok = new bool[recordCount];

            // Each column has its own integer and float ranges, which define the linear scaling in
            // ConvertDWordToSingle.
            uint minIAge = trendFile.BBMetaData[fileTrendIndex].IAges.MinInt;
            uint maxIAge = trendFile.BBMetaData[fileTrendIndex].IAges.MaxInt;
            float minFAge = trendFile.BBMetaData[fileTrendIndex].FAges.MinFloat;
            float maxFAge = trendFile.BBMetaData[fileTrendIndex].FAges.MaxFloat;

            for (uint record = 0; record < recordCount; record++)
            {
                trendFile.GetRecord(record, out dataRecord);
                trendData.Data[record] = ConvertDWordToSingle(dataRecord.GetValue(fileTrendIndex), minIAge, maxIAge, minFAge, maxFAge);
                /// <summary>
                /// Any non-zero validity value counts as valid.
                /// </summary>
                trendData.Ok[record] = Convert.ToBoolean(dataRecord.GetValueValidity(fileTrendIndex));
            }
            trends.Data.Add(trendData);
        }

        /// <summary>
        /// Same scaling as CopyFileBBDataToRTTrendData but without validity. shaftArray must hold
        /// at least RecordsCount elements.
        /// </summary>
        private static void CopyFileBBDataToShaftArrayData(Astd3BBFile trendFile, uint fileTrendIndex, float[] shaftArray)
        {
            uint recordCount = trendFile.RecordsCount;
            IDataRecord dataRecord = null;

            uint minIAge = trendFile.BBMetaData[fileTrendIndex].IAges.MinInt;
            uint maxIAge = trendFile.BBMetaData[fileTrendIndex].IAges.MaxInt;
            float minFAge = trendFile.BBMetaData[fileTrendIndex].FAges.MinFloat;
            float maxFAge = trendFile.BBMetaData[fileTrendIndex].FAges.MaxFloat;

            for (uint record = 0; record < recordCount; record++)
            {
                trendFile.GetRecord(record, out dataRecord);
                shaftArray[record] = ConvertDWordToSingle(dataRecord.GetValue(fileTrendIndex), minIAge, maxIAge, minFAge, maxFAge);
            }
        }

        /// <summary>
        /// 64-bit counterpart of CreateRTTrendBasedOnBBFile: it appends one handler, one data
        /// series and, for relative bands, one APF link. Here trend numbers are 1-based positions
        /// in ParamTags.
        /// </summary>
        private static void CreateRTTrendBasedOnBBFile64(Astd3TndFile3 trendFile, int fileTrendIndex, RTTrends trends, Dictionary<long, int> linksTagWithNumber)
        {
            uint recordCount = (uint)trendFile.GetTrendDescriptor(fileTrendIndex).WriteValuesCount;
            ITrendDescriptor3 trendDescriptor = trendFile.GetTrendDescriptor(fileTrendIndex);

            // The time axis is built only from the first trend created, using its begin time and
            // TimeStep ticks; later trends are not checked against it.
            if (trends.Times == null || trends.Times.Length == 0)
            {
                trends.Times = new DateTime[trendDescriptor.WriteValuesCount];
                DateTime recordTime = trendFile.ParamTags[fileTrendIndex].BeginTime;
                for (uint record = 0; record < trendDescriptor.WriteValuesCount; record++)
                {
                    trends.Times[record] = recordTime;
                    recordTime = recordTime.AddTicks(trendDescriptor.TimeStep);
                }
            }

            RTTrendHandler handler = new RTTrendHandler();
            IRelBandDescriptor3 relBand = trendDescriptor as IRelBandDescriptor3;
            IRemaiderBandDescriptor3 remBand = trendDescriptor as IRemaiderBandDescriptor3;
            if (relBand != null)
            {
                CalcParameter relBandCalc = new CalcParameter();
                relBandCalc.Parameter = relBand.BProperties as RelBandProperties;
                ushort tempNumber = 0;
                DeviceTagIDs tagDeviceID = DeviceTagIDs.DEVICE_TAG_NONE_ID;
                TagConverter.SplitDeviceDataTag(relBand.TachoParameterTag.TagID, ref tempNumber, ref tagDeviceID);
                // Packs the device number and device tag ID into one number, e.g. device 2 with
                // tag ID 5 gives 65536 + 5 = 65541, and device 1 gives just the tag ID.
                int tachChannelNumber = ((tempNumber - 1) * 65536 + (int)tagDeviceID);
                relBandCalc.TachChannelNumber = tachChannelNumber;
                handler.RelBand = relBandCalc;
            }

            if (remBand != null)
            {
                CalcParameter[] relBand2Full = new CalcParameter[remBand.ExcludedBands.Length];
                for (int i = 0; i < remBand.ExcludedBands.Length; i++)
                {
                    relBand2Full[i] = new CalcParameter();
                    relBand2Full[i].Parameter = remBand.ExcludedBands[i].RBProperties as RelBandProperties;
                    ushort tempNumber = 0;
                    DeviceTagIDs tagDeviceID = DeviceTagIDs.DEVICE_TAG_NONE_ID;
                    TagConverter.SplitDeviceDataTag(remBand.ExcludedBands[i].TachoParameterTag.TagID, ref tempNumber, ref tagDeviceID);
                    // Uses the same (device number - 1) * 65536 + tag ID packing as the single
                    // relative band, taken from the excluded band's own tacho tag.
                    int tachChannelNumber = ((tempNumber - 1) * 65536 + (int)tagDeviceID);
                    relBand2Full[i].TachChannelNumber = tachChannelNumber;
                }
                handler.RemBand = relBand2Full;
            }
            // Unlike the 32 path, SAU speed device tags are typed as TACHO_TYPE here. Other device
            // tags keep whatever signal type the new handler already has.
            switch (TagConverter.ExtractTagPrefix(trendFile.ParamTags[fileTrendIndex].Tag64.TagID))
            {
                case TagPrefixes.TACHO_PREFIX:
                    handler.ParamSignalType = SignalTypes.TACHO_TYPE;
                    break;
                case TagPrefixes.DEVICE_DATA_PREFIX:
                    ushort numberDevice = 0;
                    DeviceTagIDs tagDeviceID = DeviceTagIDs.DEVICE_TAG_NONE_ID;
                    TagConverter.SplitDeviceDataTag(trendFile.ParamTags[fileTrendIndex].Tag64.TagID, ref numberDevice, ref tagDeviceID);
                    if (tagDeviceID == DeviceTagIDs.SAU_CH0_SPEED_ID || tagDeviceID == DeviceTagIDs.SAU_CH1_SPEED_ID || tagDeviceID == DeviceTagIDs.SAU_CH2_SPEED_ID)
                        handler.ParamSignalType = SignalTypes.TACHO_TYPE;
                    break;
                case TagPrefixes.SAU_PREFIX:
                    handler.ParamSignalType = SignalTypes.SAU_TYPE;
                    break;
                default:
                    handler.ParamSignalType = SignalTypes.NotSignal;
                    break;
            }

            handler.TrendValueCount = recordCount;
            if (trendDescriptor.PProperties is RelBandProperties)
            {
                handler.Parameter = new RelBandProperties();
                RelBandProperties relBandRef = trendDescriptor.PProperties as RelBandProperties;
                handler.Parameter.Name = relBandRef.Name;
                // The 1-based trend position serves as OrderNumer, matching the PhaseTag numbers
                // produced below.
                handler.Parameter.OrderNumer = fileTrendIndex + 1;
                handler.Parameter.ParameterValueType = relBandRef.ParameterValueType;
                handler.Parameter.UnitType = relBandRef.UnitType;
                (handler.Parameter as RelBandProperties).BandType = relBandRef.BandType;
                (handler.Parameter as RelBandProperties).LowBandRange = relBandRef.LowBandRange;
                (handler.Parameter as RelBandProperties).HighBandRange = relBandRef.HighBandRange;
                (handler.Parameter as RelBandProperties).Multiplier = relBandRef.Multiplier;
            }
            else if (trendDescriptor.PProperties is BandProperties)
            {
                handler.Parameter = new BandProperties();
                BandProperties bandRef = trendDescriptor.PProperties as BandProperties;
                handler.Parameter.Name = bandRef.Name;
                handler.Parameter.OrderNumer = fileTrendIndex + 1;
                handler.Parameter.ParameterValueType = bandRef.ParameterValueType;
                handler.Parameter.UnitType = bandRef.UnitType;
                (handler.Parameter as BandProperties).BandType = bandRef.BandType;
                (handler.Parameter as BandProperties).LowBandRange = bandRef.LowBandRange;
                (handler.Parameter as BandProperties).HighBandRange = bandRef.HighBandRange;
            }
            else
            {
                handler.Parameter = new ParameterProperties();
                handler.Parameter.Name = trendDescriptor.PProperties.Name;
                handler.Parameter.OrderNumer = fileTrendIndex + 1;
                handler.Parameter.ParameterValueType = trendDescriptor.PProperties.ParameterValueType;
                handler.Parameter.UnitType = trendDescriptor.PProperties.UnitType;
            }

            handler.ParamRegion = new ParamRegionProperties();
            handler.ParamRegion.HaveHighAlarmLevel = trendDescriptor.Region.HaveHighAlarmLevel;
            handler.ParamRegion.HaveHighWarningLevel = trendDescriptor.Region.HaveHighWarningLevel;
            handler.ParamRegion.HaveLowAlarmLevel = trendDescriptor.Region.HaveLowAlarmLevel;
            handler.ParamRegion.HaveLowWarningLevel = trendDescriptor.Region.HaveLowWarningLevel;
            handler.ParamRegion.HighAlarmLevel = trendDescriptor.Region.HighAlarmLevel;
            handler.ParamRegion.HighWarningLevel = trendDescriptor.Region.HighWarningLevel;
            handler.ParamRegion.LowAlarmLevel = trendDescriptor.Region.LowAlarmLevel;
            handler.ParamRegion.LowWarningLevel = trendDescriptor.Region.LowWarningLevel;
            // The same inverted high pair rule as in the 32 path: the alarm is dropped and the
            // warning kept.
            if (handler.ParamRegion.HaveHighAlarmLevel &&
                handler.ParamRegion.HaveHighWarningLevel &&
                handler.ParamRegion.HighAlarmLevel < handler.ParamRegion.HighWarningLevel)
            {
                handler.ParamRegion.HaveHighAlarmLevel = false;
                handler.ParamRegion.HaveHighWarningLevel = true;
            }
            // The low alarm is dropped when it is above the low warning.
            if (handler.ParamRegion.HaveLowAlarmLevel &&
                handler.ParamRegion.HaveLowWarningLevel &&
                handler.ParamRegion.LowAlarmLevel > handler.ParamRegion.LowWarningLevel)
            {
                handler.ParamRegion.HaveLowAlarmLevel = false;
                handler.ParamRegion.HaveLowWarningLevel = true;
            }
            // Phase and tacho tags are turned into 1-based trend positions through
            // linksTagWithNumber, and PhaseTag 0 means no phase. A tag that is absent from the
            // file makes the dictionary lookup throw KeyNotFoundException.
            if (trendDescriptor is IRelBandDescriptor3)
            {
                uint phaseTag = 0;
                if ((trendDescriptor as IRelBandDescriptor3).PhaseTag != null)
                {
                    phaseTag = (uint)(linksTagWithNumber[(trendDescriptor as IRelBandDescriptor3).PhaseTag.TagID] + 1);
                }
                DeviceAPFData link = new DeviceAPFData();
                link.FreqParameterID = (uint)(linksTagWithNumber[(trendDescriptor as IRelBandDescriptor3).TachoParameterTag.TagID] + 1);
                link.PhaseParameterID = phaseTag;
                link.BandParameterID = (uint)(fileTrendIndex + 1);
                handler.PhaseTag = (int)phaseTag;
                trends.ApfLinks.Add(link);
            }
            // Added just before its data, which keeps Handlers and Data index-aligned.
            trends.Handlers.Add(handler);
            CopyFileBBDataToRTTrendData64(trendFile, fileTrendIndex, trends);
        }

        /// <summary>
        /// Takes the stored float values and validities for one trend and appends them to
        /// trends.Data.
        /// </summary>
        private static void CopyFileBBDataToRTTrendData64(Astd3TndFile3 trendFile, int fileTrendIndex, RTTrends trends)
        {
            int recordCount = trendFile.GetTrendDescriptor(fileTrendIndex).WriteValuesCount;
            RTTrendData trendData = new RTTrendData();
            trendData.Data = new float[recordCount];
            trendData.Ok = new bool[recordCount];

            // Replaces the array allocated above with the file's own array, so Data's length comes
            // from the stored trend.
            trendData.Data = trendFile.GetTrendData(fileTrendIndex).GetFloatValues();
            sbyte[] validity = trendFile.GetTrendData(fileTrendIndex).GetValidities();

            // The validity array must hold at least WriteValuesCount entries; any non-zero entry
            // counts as valid.
            for (uint record = 0; record < recordCount; record++)
            {
                trendData.Ok[record] = Convert.ToBoolean(validity[record]);
            }
            trends.Data.Add(trendData);
        }

        ///<summary>
        ///Конвертирует Dword из BB файла в float
        ///</summary>
        ///<param name="value">DWORD для конвертации</param>
        private static float ConvertDWordToSingle(uint value, uint IAgeMin, uint IAgeMax, float FAgeMin, float FAgeMax)
        {
            // Maps the integer range linearly onto the float range. For example, range 0..1000
            // onto -10..10 turns value 250 into t1 = 0.25 and a result of -5. Equal IAgeMin and
            // IAgeMax make the float division produce infinity or NaN instead of throwing.
            float t1 = ((float)(value - IAgeMin)) / ((float)(IAgeMax - IAgeMin));
            float t2 = FAgeMin + ((FAgeMax - FAgeMin) * t1);

            return t2;
        }
    }
}
