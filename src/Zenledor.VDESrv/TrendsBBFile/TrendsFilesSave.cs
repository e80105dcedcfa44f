/*
 * Writes cached trend data for selected elements of one machine into trend data files, one file
 * per device that those elements' trends belong to. SaveTrendToFile groups the trends by device
 * number and names each file from organization, plant and shop codes, a timestamp and the device
 * number. It then asks the database which measurements exist over the trends' combined time span,
 * and writes the file only when no returned count is zero. Writing sets system and machine
 * identification from database queries, stores tag-range links, then adds one trend record per
 * cached trend. The machine, device number and cache are kept in fields for the length of a call,
 * so the helpers that read them only work inside SaveTrendToFile.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using Astd3DataFileLib;
using Zenledor.Astd3DataFiles;
using Zenledor.AstdFilesCommon;
using Zenledor.DomainObjects;
using Zenledor.VDEConnectivity;
using Zenledor.VDECommon;
using Zenledor.VDEFacade;
using Zenledor.VDESrv.RT.Cache;
using System.IO;

namespace Zenledor.VDESrv.TrendsBBFile
{
    /// <summary>
    /// Holds one database connection and one slice ID that is reused for every file written by the
    /// same instance.
    /// </summary>
    internal sealed class TrendsFilesSave
    {
        /// <summary>
        /// Client key passed to RTTagConverter.GetInstance when band properties and vibro
        /// descriptors are looked up.
        /// </summary>
        private readonly int m_ClientID;

        private readonly string m_DBName;
        /// <summary>
        /// Ends with a backslash because file names are appended to it directly, without a
        /// separator.
        /// </summary>
        private readonly string m_TrendsDirectory;
        private SqlConnection m_SqlConnection;
        /// <summary>
        /// Generated once per instance, so all files written by the same instance share this slice
        /// ID.
        /// </summary>
        private readonly Guid m_SliceID = Guid.NewGuid();

        /// <summary>
        /// Machine, device and cache are set by SaveTrendToFile and cleared at its end;
        /// GetFileName, GetDeviceID, GetTagPrefix and the band branches read them, so those helpers
        /// must only run inside that call.
        /// </summary>
        private Guid m_MachineID;
        private UInt32 m_DeviceNumber;
        private TrendsCacheRT m_CacheRt;

        public TrendsFilesSave(int clientID, string dbCatalog, string dbName)
        {
            m_ClientID = clientID;

            m_DBName = dbName;

            // For example, catalog "D:\Data" and name "Plant1" give "D:\Data\Plant1\Trends\".
            m_TrendsDirectory = dbCatalog + "\\" + m_DBName + "\\Trends\\";
        }

        /// <summary>
        /// Write-only; every query here runs on this connection, so it must be set to an open
        /// connection before SaveTrendToFile is called.
        /// </summary>
        public SqlConnection Connection
        {
            set { m_SqlConnection = value; }
        }

        /// <summary>
        /// Returns a map from each full file path to the measurement counts that
        /// CheckMeasurementExists filled for it. An entry is added even when the file is skipped
        /// because a count is zero, or is deleted after an error. Errors while writing one file are
        /// reported, and the loop then goes on to the next device.
        /// </summary>
        public SortedDictionary<string, Dictionary<Guid, short>> SaveTrendToFile(TrendsCacheRT cacheRt, Guid machineID, IEnumerable<Guid> elementsID, DateTime fromTime, DateTime toTime)
        {
            m_MachineID = machineID;
            m_CacheRt = cacheRt;

            var allElementsChannels = new SortedDictionary<string, Dictionary<Guid, short>>();

            // find devices included in selected elements
            var deviceNumbers = new List<UInt32>();
            foreach (var elementID in elementsID)
            {
                // Indexing the cache throws KeyNotFoundException if the machine or any element is
                // missing from it.
                foreach (var trend in m_CacheRt.ElementsTrends[machineID][elementID].Trends)
                {
                    // Devices are collected in first-seen order without repeats, and files are
                    // written in that order.
                    if (!deviceNumbers.Contains(trend.DeviceNumber))
                        deviceNumbers.Add(trend.DeviceNumber);
                }
            }

            // Built once per call and assigned to every file created in the loop below.
            Astd3DataFileLib.ASTD3_SYSTEM_ID systemID = CreateSystemID(machineID);

            foreach (var deviceNumber in deviceNumbers)
            {
                // Must be set before GetFileName, GetDeviceID and GetTagPrefix run, since they all
                // read this field.
                m_DeviceNumber = deviceNumber;
                // find all selected trends of defined device
                var trendsForSave = new List<TrendHandlerCacheItem>();
                foreach (var elementID in elementsID)
                {
                    foreach (var trend in m_CacheRt.ElementsTrends[machineID][elementID].Trends)
                    {
                        if (trend.DeviceNumber == m_DeviceNumber)
                            trendsForSave.Add(trend);
                    }
                }

                bool needToClose = true;
                Astd3TndFile file = null;
                // The file name contains the device number, so paths within one call differ and
                // the Add below never meets a duplicate key.
                string fileName = string.Format("{0}{1}", m_TrendsDirectory, GetFileName());

                var channelsData = new Dictionary<Guid, short>();
                // Added before the database check, so the caller also receives the counts for
                // devices whose file is not written.
                allElementsChannels.Add(fileName, channelsData);

                CheckTrendRangeInDB(machineID, trendsForSave, channelsData);

                // Any zero count blocks the file for this device; for example, counts {A: 3, B: 0}
                // set haveNo and nothing is written.
                bool haveNo = false;
                foreach (var value in channelsData.Values)
                {
                    if (value == 0)
                    {
                        haveNo = true;
                        break;
                    }
                }

                if (!haveNo)
                {
                    try
                    {
                        // Created before any other step in the try, so the catch can close it if a
                        // later step fails.
                        file = new Astd3TndFile();
                        if (!Directory.Exists(m_TrendsDirectory))
                            Directory.CreateDirectory(m_TrendsDirectory);

                        Guid deviceID = GetDeviceID();
                        DeviceConfiguration_DO deviceConfig = m_CacheRt.DeviceConfigs[deviceID];
                        // Loads this device's configuration into the parser; SaveTrendToFile later
                        // reads band descriptors from it, so this must come before SaveTrends.
                        DeviceXMLConfigParser.LoadConfig(deviceConfig.DeviceConfigurationData);

                        file.Open(fileName, E_ASTD3_FILE_OPEN_MODE.ASTD3_FILE_CREATE);
                        file.SystemID = systemID;

                        // Fills slice and machine identity from the database; the device ID is set
                        // afterwards from the current device number.
                        CreateTrendsID(machineID, file.Identifier);
                        file.Identifier.DeviceID = (Int32)m_DeviceNumber;

                        SaveTrends(file, trendsForSave, deviceID);
                    }
                    catch (Exception ex)
                    {
                        // The catch closes the file itself, so this flag stops the finally block
                        // from closing it a second time.
                        needToClose = false;

                        if (file != null)
                            file.Close();

                        // Removes the partly written file, and the exception is reported instead
                        // of being thrown on to the caller.
                        File.Delete(fileName);
                        VDSrvException e = new VDSrvException(ex);
                        VDException.Report(e);
                    }
                    finally
                    {
                        if (file != null && needToClose)
                            file.Close();
                    }
                }
            }

            // Clears the per-call state so that a later call starts without the previous machine,
            // device or cache.
            m_DeviceNumber = 0;
            m_MachineID = Guid.Empty;
            m_CacheRt = null;

            return allElementsChannels;
        }

        #region CreateID

        /// <summary>
        /// Reads the shop, division, plant and organization codes of the machine. The LEFT JOIN
        /// with ISNULL gives division code 0 when the shop has no division. If no row is found, the
        /// four codes keep their defaults, and only the system code and system name are set.
        /// </summary>
        private Astd3DataFileLib.ASTD3_SYSTEM_ID CreateSystemID(Guid machineID)
        {
            Astd3DataFileLib.ASTD3_SYSTEM_ID systemIndex = new Astd3DataFileLib.ASTD3_SYSTEM_ID();
            // workshop, division, plant, organization code
            using (var command = new SqlCommand(
                @"SELECT
                SHOP.CODE AS SHOP_CODE, SHOP.NAME AS SHOP_NAME,
                ISNULL(DIVISION.ORDER_NUMBER, 0) AS DIVISION_CODE, ISNULL(DIVISION.NAME, '') AS DIVISION_NAME,
                PLANT.CODE AS PLANT_CODE, PLANT.NAME AS PLANT_NAME,
                ORG.CODE AS ORG_CODE, ORG.NAME AS ORG_NAME
                FROM TMACHINES MACHINE
                INNER JOIN TSHOPS SHOP ON SHOP.SHOP_ID = MACHINE.SHOP_ID
                LEFT JOIN TDIVISIONS DIVISION ON DIVISION.DIVISION_ID = SHOP.DIVISION_ID
                INNER JOIN TPLANTS PLANT ON PLANT.PLANT_ID = SHOP.PLANT_ID
                INNER JOIN TORGANIZATIONS ORG ON ORG.ORGANIZATION_ID = PLANT.ORGANIZATION_ID
                WHERE MACHINE.MACHINE_ID = @MACHINE_ID", m_SqlConnection))
            {
                // A CommandTimeout of 0 lets the query run with no time limit; the other queries
                // here do the same.
                command.CommandTimeout = 0;

                command.Parameters.AddWithValue("@MACHINE_ID", machineID);

                using (var reader = command.ExecuteReader())
                {
                    if (reader.Read())
                    {
                        // Convert.ToUInt32 throws if a code is negative, null in the database, or
                        // too large for an unsigned 32-bit value.
                        systemIndex.WorkShopCode = Convert.ToUInt32(reader["SHOP_CODE"]);
                        systemIndex.DivisionCode = Convert.ToUInt32(reader["DIVISION_CODE"]);
                        systemIndex.PlantCode = Convert.ToUInt32(reader["PLANT_CODE"]);
                        systemIndex.OrganizationCode = Convert.ToUInt32(reader["ORG_CODE"]);
                        // The name fields get fixed 256-element zero-filled buffers; the names
                        // selected by the query are not copied into them.
                        systemIndex.WorkShopName = new sbyte[256];
                        systemIndex.DivisionName = new sbyte[256];
                        systemIndex.PlantName = new sbyte[256];
                        systemIndex.OrganizationName = new sbyte[256];
                    }
                }
            }
            // Set whether or not the machine row was found.
            systemIndex.SystemCode = 1;
            systemIndex.SystemName = new sbyte[256];
            return systemIndex;
        }

        /// <summary>
        /// Writes the slice ID, machine GUID, machine number and machine name into the file
        /// identifier; if the machine row is missing, none of them are set.
        /// </summary>
        private void CreateTrendsID(Guid machineID, ITndID tndID)
        {
            using (var command = new SqlCommand(
                @"SELECT NUMBER, NAME 
                FROM TMACHINES WHERE MACHINE_ID = @MACHINE_ID", m_SqlConnection))
            {
                command.CommandTimeout = 0;

                command.Parameters.AddWithValue("@MACHINE_ID", machineID);

                using (var reader = command.ExecuteReader())
                {
                    if (reader.Read())
                    {
                        tndID.SliceID = m_SliceID;
                        tndID.MachineUniqID = machineID;
                        // The number is parsed from its text form, so a null or non-numeric value
                        // throws FormatException.
                        tndID.MachineID = Convert.ToInt32(reader["NUMBER"].ToString());
                        tndID.MachineName = reader["NAME"].ToString();
                    }
                }
            }
        }

        #endregion CreateID

        #region SaveTrends

        /// <summary>
        /// Takes the earliest MinTime and latest MaxTime over the device's trends, rounds both to
        /// 10 ms, and lets CheckMeasurementExists fill the dictionary for that span. For example,
        /// spans 09:58–10:02 and 10:00–10:05 give 09:58–10:05. The list is never empty here because
        /// each device number comes from at least one trend.
        /// </summary>
        void CheckTrendRangeInDB(
            Guid machineID,
            IEnumerable<TrendHandlerCacheItem> trendsForSave,
            Dictionary<Guid, short> measurementsInDB)
        {
            DateTime minTime = DateTime.MaxValue;
            DateTime maxTime = DateTime.MinValue;

            foreach (TrendHandlerCacheItem trend in trendsForSave)
            {
                if (trend.MinTime < minTime)
                    minTime = trend.MinTime;
                
                if (trend.MaxTime > maxTime)
                    maxTime = trend.MaxTime;
            }

            GetTndBBFileInfo.CheckMeasurementExists(
                m_SqlConnection,
                machineID,
                MachineEventTypes.PeriodicRawData,
                CommonRoutines.RoundTimeTo10Millisecond(minTime),
                CommonRoutines.RoundTimeTo10Millisecond(maxTime),
                measurementsInDB
                );
        }

        /// <summary>
        /// Links are written before the trend records, and then one record is added per trend in
        /// list order.
        /// </summary>
        private void SaveTrends(Astd3TndFile file, IEnumerable<TrendHandlerCacheItem> trendsForSave, Guid deviceID)
        {
            GenerateIDLinks(file, trendsForSave);

            foreach (TrendHandlerCacheItem trend in trendsForSave)
                SaveTrendToFile(file, trend, deviceID);
        }

        /// <summary>
        /// Groups device tag numbers into contiguous ranges per point ID and per channel-setting
        /// ID, then writes one link per range into an array sized to the total. For example, point
        /// P with tags 5, 6, 7 and 9 gives ranges [5,7] and [9,9], which is two links.
        /// </summary>
        private void GenerateIDLinks(Astd3TndBBFilesBase file, IEnumerable<TrendHandlerCacheItem> trendsForSave)
        {
            List<Guid> pointID;
            List<Guid> channelSettingID;
            GetDistinctPointIDAndChannelSettingID
                (trendsForSave, out pointID, out channelSettingID);

            var pointIDRanges = new Dictionary<Guid, List<Int32[]>>();
            var channelSettingIDRanges = new Dictionary<Guid, List<Int32[]>>();

            foreach (var trend in trendsForSave)
            {
                var pointID_ = trend.PointID;
                var channelSettingID_ = trend.ChannelSettingId;
                var parameterID_ = RTTagConverter.CacheTagToDeviceTag(trend.ParameterID);

                AddParameterIDToRanges(pointIDRanges, parameterID_, pointID_);
                AddParameterIDToRanges(channelSettingIDRanges, parameterID_, channelSettingID_);

            }

            // The array is sized from both range tables, so the two SaveLinks calls below fill it
            // exactly.
            Int32 linksTotalCount = 0;
            foreach (var pointIDRange in pointIDRanges.Values)
                linksTotalCount += pointIDRange.Count;
            foreach (var channelSettingIDRange in channelSettingIDRanges.Values)
                linksTotalCount += channelSettingIDRange.Count;

            var linksArray = file.CreateIDTagLinks((UInt32)linksTotalCount);

            // Passed by ref so the channel-setting links continue at the slot after the last point
            // link.
            var linkIndex = 0;
            SaveLinks(pointIDRanges, linksArray, ref linkIndex);
            SaveLinks(channelSettingIDRanges, linksArray, ref linkIndex);
        }

        /// <summary> 
        /// Контроль диапазонов. Непрерывные диапазоны объединяются в одну запись
        /// </summary>
        /// <param name="ranges">Информация о связи</param>
        /// <param name="parameterID">ID параматера</param>
        /// <param name="ID">ID измерительной точки или регистратора</param>
        private static void AddParameterIDToRanges(IDictionary<Guid, List<int[]>> ranges, int parameterID, Guid ID)
        {
            // Each ID gets its own list of [low, high] pairs, created the first time the ID is
            // seen.
            if (ranges.ContainsKey(ID) == false)
                ranges.Add(ID, new List<int[]>());
            bool isAdded = false;
            // Only the first range that the value touches is extended, and ranges are not merged
            // afterwards: with [1,2] and [4,5], adding 3 turns the first into [1,3] while [4,5]
            // stays as a separate entry.
            foreach (int[] currentRowOfRange in ranges[ID])
            {
                if (parameterID - currentRowOfRange[0] == -1) // следующий с меньшим id
                {
                    currentRowOfRange[0] = parameterID;
                    isAdded = true;
                    break;
                }
                if (parameterID - currentRowOfRange[1] == 1)// следующий с большим id
                {
                    currentRowOfRange[1] = parameterID;
                    isAdded = true;
                    break;
                }
            }
            // A value that touches no range, including one already inside a range, starts a new
            // single-value range [v, v].
            if (isAdded == false)
            {
                var newIndex = new int[2];
                newIndex[0] = parameterID;
                newIndex[1] = parameterID;
                ranges[ID].Add(newIndex);
            }
        }

        /// <summary>
        /// Writes each range as one link whose begin and end tags carry the current device's
        /// prefix, advancing startIndex once per range; the caller has sized the array to the total
        /// number of ranges.
        /// </summary>
        private void SaveLinks(Dictionary<Guid, List<Int32[]>> tags, IASTD3IDTagLink[] links, ref Int32 startIndex)
        {
            foreach (var tagItem in tags)
            {
                foreach (Int32[] tagsForID in tagItem.Value)
                {
                    links[startIndex].ID = tagItem.Key;
                    links[startIndex].BeginTag.TagID = (UInt32)tagsForID[0];
                    links[startIndex].BeginTag.TagPrefix = GetTagPrefix();
                    links[startIndex].EndTag.TagID = (UInt32)tagsForID[1];
                    links[startIndex].EndTag.TagPrefix = GetTagPrefix();
                    ++startIndex;
                }
            }
        }

        /// <summary>
        /// Collects point and channel-setting IDs without repeats, in the order they first appear.
        /// </summary>
        private static void GetDistinctPointIDAndChannelSettingID(
            IEnumerable<TrendHandlerCacheItem> trendsForSave,
            out List<Guid> pointID,
            out List<Guid> channelSettingID)
        {
            pointID = new List<Guid>();
            channelSettingID = new List<Guid>();
            foreach (var trend in trendsForSave)
            {
                if (!pointID.Contains(trend.PointID))
                    pointID.Add(trend.PointID);
                if (!channelSettingID.Contains(trend.ChannelSettingId))
                    channelSettingID.Add(trend.ChannelSettingId);
            }
        }

        /// <summary>
        /// Creates one trend record whose kind depends on the cached band type, fills its
        /// type-specific properties, then writes the fields and values common to all kinds. The
        /// band, parameter and remaining branches return without creating any record when no
        /// descriptor or properties are found for the parameter.
        /// </summary>
        private void SaveTrendToFile(IASTD3TndFile file, TrendHandlerCacheItem trend, Guid deviceID)
        {
            IParamASTD3Data iTrend;
            ITndValues iValues;
            switch (trend.BandType)
            {
                case BandTypes.Band:
                case BandTypes.CircularBand:
                    // Reads from the device configuration that SaveTrendToFile loaded just before
                    // SaveTrends, and selects the first descriptor whose band number matches.
                    var familyParameterDescriptors = DeviceXMLConfigParser.GetBands(trend.DeviceChannelNumber);
                    var tagConverter = RTTagConverter.GetInstance(m_ClientID);
                    var bandNumber = tagConverter.GetBandNumber(trend.ParameterID, deviceID);
                    var hasData = false;
                    FamilyParameterDescriptor descriptor = default(FamilyParameterDescriptor);
                    foreach (var familyParameterDescriptor in familyParameterDescriptors)
                        if (familyParameterDescriptor.BandNumber == bandNumber)
                        {
                            descriptor = familyParameterDescriptor;
                            hasData = true;
                            break;
                        }
                    if (!hasData)
                        return;
                    // The record kind comes from the descriptor rather than from the cached band
                    // type, so the inner switch can take the Parameter branch.
                    file.CreateTrend(descriptor.BandType, out iTrend, out iValues);

                    switch (descriptor.BandType)
                    {
                        case BandTypes.Parameter:
                            {
                                var paramTrend = iTrend as IBandASTD3Data;
                                if (paramTrend != null)
                                {
                                    paramTrend.BProperties.HighBandRange = descriptor.HighBandRange;
                                    paramTrend.BProperties.LowBandRange = descriptor.LowBandRange;
                                    paramTrend.BProperties.ParameterValueType = descriptor.ValueType;
                                    iTrend.PProperties.ParameterValueType = descriptor.ValueType;
                                }
                                break;
                            }
                        case BandTypes.Band:
                        case BandTypes.CircularBand:
                            {
                                var relTrend = iTrend as IRelBandASTD3Data;
                                if (relTrend != null)
                                {
                                    relTrend.RBProperties.HighBandRange = descriptor.HighBandRange;
                                    relTrend.RBProperties.LowBandRange = descriptor.LowBandRange;
                                    relTrend.RBProperties.Multiplier = descriptor.Koefficient;
                                    relTrend.RBProperties.BandType = descriptor.BandType;
                                    relTrend.TachoChannelNumber = descriptor.TachoParamReference;
                                    relTrend.BProperties.ParameterValueType = descriptor.ValueType;
                                    iTrend.PProperties.ParameterValueType = descriptor.ValueType;

                                    // Searches the APF links of every element of the current
                                    // machine for this parameter; each match creates a phase tag
                                    // and sets the tacho tag, so a later match overwrites an
                                    // earlier one.
                                    foreach (var item in m_CacheRt.ElementsTrends[m_MachineID].Values)
                                    {
                                        foreach (KeyValuePair<uint, APFDataCacheItem> apfLinkItem in item.ApfLinks)
                                        {
                                            if ((long)apfLinkItem.Key == trend.ParameterID)
                                            {
                                                relTrend.CreatePhaseTag();
                                                relTrend.PhaseTag.TagID = RTTagConverter.CacheTagToDeviceTag(apfLinkItem.Value.Phase);
                                                relTrend.PhaseTag.TagPrefix = GetTagPrefix();

                                                relTrend.TahcoParameterTag.TagID = RTTagConverter.CacheTagToDeviceTag(apfLinkItem.Value.Freq);
                                                relTrend.TahcoParameterTag.TagPrefix = GetTagPrefix();
                                            }
                                        }
                                    }
                                }
                                break;
                            }
                    }
                    break;
                case BandTypes.Parameter:
                    {
                        // Properties come from the tag converter; a null result means the trend
                        // gets no record.
                        var bssConverter = RTTagConverter.GetInstance(m_ClientID);
                        var bssProps = bssConverter.GetBandProps(trend.ParameterID, deviceID);
                        if (bssProps == null)
                            return;
                        file.CreateTrend(BandTypes.Parameter, out iTrend, out iValues);
                        var bssTrend = iTrend as IBandASTD3Data;
                        if (bssTrend != null)
                        {
                            bssTrend.BProperties.HighBandRange = bssProps.HighBandRange;
                            bssTrend.BProperties.LowBandRange = bssProps.LowBandRange;
                            bssTrend.BProperties.ParameterValueType = bssProps.ParameterValueType;
                            iTrend.PProperties.ParameterValueType = bssProps.ParameterValueType;
                        }
                        break;
                    }
                case BandTypes.Remaining:
                {
                    var vibroConverter = RTTagConverter.GetInstance(m_ClientID);
                    var bssProps = vibroConverter.GetBandProps(trend.ParameterID, deviceID);
                    if (bssProps == null)
                        return;
                    file.CreateTrend(BandTypes.Remaining, out iTrend, out iValues);
                    var remTrend = iTrend as IRemainBandASTD3Data;
                    if (remTrend != null)
                    {
                        remTrend.BProperties.HighBandRange = bssProps.HighBandRange;
                        remTrend.BProperties.LowBandRange = bssProps.LowBandRange;
                        remTrend.BProperties.ParameterValueType = bssProps.ParameterValueType;
                        iTrend.PProperties.ParameterValueType = bssProps.ParameterValueType;

                        // Each cutting band listed for the trend adds one relative-band property
                        // set, using a descriptor looked up by a composite ID.
                        var vibroTrend = vibroConverter.GetVibroTrendDesriptor(trend.ParameterID, deviceID);
                        if (vibroTrend.CuttingRelBands != null)
                        {
                            foreach (var relProperty in vibroTrend.CuttingRelBands)
                            {
                                // спецификация полного номера РО
                                // вибро(20 000) 
                                // номер резца(0-63) 
                                // номер регистратора (0-999)     
                                int id = 20000 + trend.DeviceChannelNumber * 1000 + relProperty;
                                var vibroTrendRelProperty = vibroConverter.GetVibroTrendDesriptor(id, deviceID);

                                var relTrend = remTrend.AddNewRelBandProperties();
                                relTrend.TachoChannelNumber = (UInt16)(vibroTrendRelProperty.RotationNumber);
                                // Stays null if the descriptor's band properties are not
                                // RelBandProperties.
                                relTrend.RelProperties = vibroTrendRelProperty.BandProps as RelBandProperties;
                            }
                        }
                    }

                    break;
                }
                default:
                    // Unknown band types still get a record, and the common fields and values
                    // below are written into it.
                    file.CreateTrend(BandTypes.Unrecognized, out iTrend, out iValues);
                    break;
            }
            
            {
                try
                {
                    // The data must be loaded before TrendData is read, and the finally block
                    // unloads it even if setting a field throws.
                    trend.LoadTrend();
                    iTrend.ParamTag.TagID = (UInt32)RTTagConverter.CacheTagToDeviceTag(trend.ParameterID);
                    iTrend.ParamTag.TagPrefix = GetTagPrefix();
                    iTrend.SignalType = trend.SignalType;
                    iTrend.PProperties.Name = trend.Parameter.Name;
                    // Overwrites the value type set in the branches above with the cached
                    // parameter's own value type.
                    iTrend.PProperties.ParameterValueType = trend.Parameter.ParameterValueType;
                    iTrend.PProperties.UnitType = trend.Parameter.UnitType;
                    iTrend.TrendType = 1;
                    // The float range is taken over all values; for example, [2.5, -1, 4] gives
                    // min -1 and max 4. Empty data leaves them at Single.MaxValue and
                    // Single.MinValue.
                    float minValue = Single.MaxValue;
                    float geMaxValue = Single.MinValue;
                    for (UInt32 i = 0; i < trend.TrendData.Data.Length; i++)
                    {
                        minValue = Math.Min(minValue, trend.TrendData.Data[i]);
                        geMaxValue = Math.Max(geMaxValue, trend.TrendData.Data[i]);
                    }
                    // The integer range is fixed at 0–65000 for every trend.
                    iTrend.IAges.MaxInt = 65000;
                    iTrend.IAges.MinInt = 0;
                    iTrend.CreateFAges();
                    iTrend.FAges.MinFloat = minValue;
                    iTrend.FAges.MaxFloat = geMaxValue;
                    iTrend.PRegion.HaveHighAlarmLevel = trend.ParamRegion.HaveHighAlarmLevel;
                    iTrend.PRegion.HaveHighWarningLevel = trend.ParamRegion.HaveHighWarningLevel;
                    iTrend.PRegion.HaveLowAlarmLevel = trend.ParamRegion.HaveLowAlarmLevel;
                    iTrend.PRegion.HaveLowWarningLevel = trend.ParamRegion.HaveLowWarningLevel;
                    iTrend.PRegion.HighAlarmLevel = trend.ParamRegion.HighAlarmLevel;
                    iTrend.PRegion.HighWarningLevel = trend.ParamRegion.HighWarningLevel;
                    iTrend.PRegion.LowAlarmLevel = trend.ParamRegion.LowAlarmLevel;
                    iTrend.PRegion.LowWarningLevel = trend.ParamRegion.LowWarningLevel;
                    iValues.CreateFloatValues((UInt32)trend.TrendData.Data.Length);
                    // Times and validity are read with the same index as the data, so both arrays
                    // must be at least as long as Data.
                    for (UInt32 i = 0; i < trend.TrendData.Data.Length; i++)
                    {
                        iValues.SetFloatValue(i, trend.TrendData.Data[i]);
                        iValues.SetValueTime(i, trend.TrendData.Times[i]);
                        iValues.SetValueValidity(i, trend.TrendData.Validity[i]);
                    }
                }
                finally
                {
                    trend.UnloadTrend();
                }
            }

        }

        #endregion SaveTrends

        #region MachineData

        /// <summary>
        /// Looks up the device GUID by machine and logical device number. ExecuteScalar returns
        /// null when no row matches, and calling ToString on it throws; inside SaveTrendToFile that
        /// exception deletes the file.
        /// </summary>
        private Guid GetDeviceID()
        {
            Guid result;

            using (var command = new SqlCommand(
                @"SELECT ONLINE_DEVICE_ID FROM TONLINE_DEVICES
                WHERE MACHINE_ID = @MACHINE_ID AND LOGICAL_NUMBER = @LOGICAL_NUMBER", m_SqlConnection))
            {
                command.CommandTimeout = 0;

                command.Parameters.AddWithValue("@MACHINE_ID", m_MachineID);
                command.Parameters.AddWithValue("@LOGICAL_NUMBER", (Int32)m_DeviceNumber);

                result = new Guid(command.ExecuteScalar().ToString());
            }
            return result;
        }

        private string GetTagPrefix()
        {
            // For example, device 7 gives "D7"; the same prefix goes on every tag written for that
            // device.
            return "D" + m_DeviceNumber;
        }

        /// <summary>
        /// Builds a name such as "C1P22W3_&lt;timestamp&gt;_7.tnd" from the organization, plant and
        /// shop codes, the local time in yyyy.MM.dd_HH.mm.ss form, and the device number. If the
        /// machine row is not found, it returns an empty string.
        /// </summary>
        private string GetFileName()
        {
            var result = string.Empty;
            using (var command = new SqlCommand(
                @"SELECT
                ORGANIZATION.CODE AS ORG_CODE, PLANT.CODE AS PLANT_CODE, SHOP.CODE  AS SHOP_CODE
                FROM TMACHINES MACHINE
                INNER JOIN TSHOPS SHOP ON SHOP.SHOP_ID = MACHINE.SHOP_ID
                INNER JOIN TPLANTS PLANT ON PLANT.PLANT_ID = SHOP.PLANT_ID
                INNER JOIN TORGANIZATIONS ORGANIZATION ON ORGANIZATION.ORGANIZATION_ID = PLANT.ORGANIZATION_ID
                WHERE MACHINE.MACHINE_ID = @MACHINE_ID", m_SqlConnection))
            {
                command.CommandTimeout = 0;

                command.Parameters.AddWithValue("@MACHINE_ID", m_MachineID);
                using (var reader = command.ExecuteReader())
                {
                    if (reader.Read())
                        result = string.Format("C{0}P{1}W{2}_{3}_{4}.tnd", 
                            reader["ORG_CODE"], 
                            reader["PLANT_CODE"],
                            reader["SHOP_CODE"],
                            DateTime.Now.ToString("yyyy.MM.dd_HH.mm.ss"),
                            m_DeviceNumber);
                }
            }
            return result;
        }

        #endregion MachineData
    }

    /// <summary>
    /// Finds where a time falls in a time array by scanning forward from a given start index.
    /// </summary>
    internal static class TrendsFileTimesTransformer
    {
        /// <summary>
        /// Поиск индекса в списке фиксированных интервалов,
        /// для которых делаются замеры, следующего превосходящего по размеру входному
        /// </summary>
        /// <param name="srcTimes">Список фиксированных интервалов</param>
        /// <param name="srcIndex">Индекс для первого поиска</param>
        /// <param name="dstTime">Время, для которого нужно найти индекс</param>
        public static Int32 GetTimeIndex(DateTime[] srcTimes, Int32 srcIndex, DateTime dstTime)
        {
            // Stops at the first index at or after srcIndex whose time is at least dstTime. For
            // example, with times [t0, t1, t2], start 0 and dstTime between t0 and t1, it returns
            // 1. Running past the end returns the last index, so an empty array gives -1, and a
            // negative start throws.
            while (true)
            {
                if (srcIndex >= srcTimes.Length)
                {
                    srcIndex = srcTimes.Length - 1;
                    break;
                }

                if (srcTimes[srcIndex] >= dstTime)
                    break;
                ++srcIndex;
            }

            return srcIndex;
        }
    }
}
