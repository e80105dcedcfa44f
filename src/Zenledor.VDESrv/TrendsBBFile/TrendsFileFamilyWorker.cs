/*
 * Builds the list of parameter families offered for one machine's measurement slice. For a chosen
 * family and an opened trends file, it also works out which file tags belong to that family and at
 * what position. GetFamilies gathers families from several sources: the family names stored in the
 * slice's measurement files, the families configured for the machine model in the database,
 * generated groups of regime (SAU) and tacho parameters, and, on request, one family per vibration
 * channel. GetFamilyTags later turns such a family back into a tag-to-index map. It does this by
 * reading the file's own family lists, by loading the family's parameter descriptors from the
 * database and matching them against the file's trend descriptors, or by applying the descriptor
 * filter stored in the family. The 32-bit and 64-bit file formats have parallel helper methods
 * throughout, and the database helpers expect an already open SqlConnection because several of
 * them call ExecuteReader directly.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using Zenledor.DomainObjects;
using Zenledor.VDESrv.RT.Cache;
using Zenledor.TagConversionUtilsLib;
using Zenledor.Astd3DataFiles;
using Zenledor.AstdFilesCommon;
using Zenledor.VDEFacade;
using Zenledor.VDECommon;
using Zenledor.VDEConnectivity;


namespace Zenledor.VDESrv.TrendsBBFile
{
    /// <summary>
    /// Holds no instance state; the only static data are the two read-only tag arrays at the end of
    /// the class. A FamilyInfoCacheItem produced by GetFamilies carries everything GetFamilyTags
    /// later needs: its type, its name, its database FamilyId or its descriptor filter.
    /// </summary>
    internal static class TrendsFileFamilyWorker
    {
        /// <summary>
        /// Получает список всех параметров в файлах измерений
        /// </summary>
        /// <param name="dispatcher">диспетчер работы с файлами</param>
        /// <param name="connection">подключение к БД</param>
        /// <param name="machineID"> идентификатор машины для загрузки</param>
        /// <param name="refTable">Справочная таблица</param>
        /// <param name="sliceID">Идентификатор среза</param>
        /// <param name="getExtended">Получить расширенный список семейств, включая вибростанции</param>
        /// <returns>Семейства параметров</returns>
        public static List<FamilyInfoCacheItem> GetFamilies(TrendsFileDispatcher dispatcher, 
            SqlConnection connection, Guid machineID, RefTable refTable, Guid sliceID,
            Boolean getExtended)
        {
            // families is the returned list, filled in a fixed order: names read from files, then
            // database families, then (if getExtended) the generated regime and tacho groups, then
            // the per-channel families. extendedFamilies is filled from the regime and tacho lists
            // on every call, and is only appended to the result when getExtended is true.
            List<FamilyInfoCacheItem> families = new List<FamilyInfoCacheItem>();
            List<FamilyInfoCacheItem> extendedFamilies = new List<FamilyInfoCacheItem>();


            // получим список файлов измерений
            List<string> fileNames = GetTndBBFileInfo.GetFileNames(dispatcher.DatabaseFolder, connection, sliceID, MachineEventTypes.Measurement);

            // fileFamilies holds distinct family names across all files. The four descriptor lists
            // keep regime (SAU) and tacho parameters apart per file format, because the 32-bit and
            // 64-bit descriptors are sorted, prefixed and numbered separately below.
            List<string> fileFamilies = new List<string>();
            List<TrendsFileFamilyParameterDescriptorBase> trendsFamilyParamsSau = new List<TrendsFileFamilyParameterDescriptorBase>();
            List<TrendsFileFamilyParameterDescriptorBase> trendsFamilyParamsSau64 = new List<TrendsFileFamilyParameterDescriptorBase>();
            List<TrendsFileFamilyParameterDescriptorBase> trendsFamilyParamsTacho = new List<TrendsFileFamilyParameterDescriptorBase>();
            List<TrendsFileFamilyParameterDescriptorBase> trendsFamilyParamsTacho64 = new List<TrendsFileFamilyParameterDescriptorBase>();
            // Each file is read according to its detected type, and files of any other type add
            // nothing. An unreadable file also adds nothing, because both reader helpers swallow
            // exceptions.
            foreach (string currentFileName in fileNames)
            {
                // A new CheckFileType is created for every file, and only the returned type
                // decides which reader helper runs.
                switch (new Zenledor.AstdFilesCommon.CheckFileType().GetFileType(currentFileName))
                {
                    case Astd3DataFileTypes.AstdTndFile:
                    case Astd3DataFileTypes.AstdTnd64File:
                        // Both AstdTndFile and AstdTnd64File are read through the 32-bit
                        // Astd3TndFile reader and feed the 32-bit lists.
                        GetFamiliesTachoRegimeFromTndFile(currentFileName, ref fileFamilies, ref trendsFamilyParamsSau, ref trendsFamilyParamsTacho);
                        break;
                    case Astd3DataFileTypes.Astd3TndM4GroupFile:
                    case Astd3DataFileTypes.Astd3Tnd64M4GroupFile:
                        // Both M4 group file types are read through the Astd3TndFile3 reader and
                        // feed the 64-bit lists.
                        GetFamiliesTachoRegimeFromTnd64File(currentFileName, ref fileFamilies, ref trendsFamilyParamsSau64, ref trendsFamilyParamsTacho64);
                        break;
                    default:
                        break;
                }
            }

            // The regime prefix starts as the common "FamilyRegimePreffix" string, which is shared
            // by both formats. Example: 3 SAU parameters from 32-bit files and none from 64-bit
            // files give one shared prefix with no format marker. If both lists are non-empty, the
            // 32 and 64 resource strings are used instead, so the two sets of generated group
            // names stay distinguishable.
            string regimeFamiliesPreffix = ResourceLoaderStr.GetString("FamilyRegimePreffix");
            string regimeFamiliesPreffix64 = regimeFamiliesPreffix;

            if (trendsFamilyParamsSau.Count != 0 && trendsFamilyParamsSau64.Count != 0)
            {
                regimeFamiliesPreffix = ResourceLoaderStr.GetString("FamilyRegimePreffix32");
                regimeFamiliesPreffix64 = ResourceLoaderStr.GetString("FamilyRegimePreffix64");
            }

            // Same rule for tacho groups. The common "FamilyRPMPreffix" is replaced by separate 32
            // and 64 strings only when both tacho lists have entries.
            string tachoFamiliesPreffix = ResourceLoaderStr.GetString("FamilyRPMPreffix");
            string tachoFamiliesPreffix64 = tachoFamiliesPreffix;

            if (trendsFamilyParamsTacho.Count != 0 && trendsFamilyParamsTacho64.Count != 0)
            {
                tachoFamiliesPreffix = ResourceLoaderStr.GetString("FamilyRPMPreffix32");
                tachoFamiliesPreffix64 = ResourceLoaderStr.GetString("FamilyRPMPreffix64");
            }


            // Each non-empty list is sorted before chunking.
            // AddFamilyParameterDescriptorsToFamilies slices the list in its current order, so
            // sorting keeps neighbouring devices and tags in the same group. Groups land in
            // extendedFamilies in a fixed order: 32-bit regime, 32-bit tacho, 64-bit regime,
            // 64-bit tacho.
            if (trendsFamilyParamsSau.Count > 0)
            {
                SortFamilyParameterDescriptorsList(trendsFamilyParamsSau);

                AddFamilyParameterDescriptorsToFamilies(
                    extendedFamilies, trendsFamilyParamsSau, regimeFamiliesPreffix, connection, machineID);
            }

            if (trendsFamilyParamsTacho.Count > 0)
            {
                SortFamilyParameterDescriptorsList(trendsFamilyParamsTacho);

                AddFamilyParameterDescriptorsToFamilies(
                    extendedFamilies, trendsFamilyParamsTacho, tachoFamiliesPreffix, connection, machineID);
            }

            if (trendsFamilyParamsSau64.Count > 0)
            {
                SortFamilyParameterDescriptorsList(trendsFamilyParamsSau64);

                AddFamilyParameterDescriptorsToFamilies(
                    extendedFamilies, trendsFamilyParamsSau64, regimeFamiliesPreffix64, connection, machineID);
            }

            if (trendsFamilyParamsTacho64.Count > 0)
            {
                SortFamilyParameterDescriptorsList(trendsFamilyParamsTacho64);

                AddFamilyParameterDescriptorsToFamilies(
                    extendedFamilies, trendsFamilyParamsTacho64, tachoFamiliesPreffix64, connection, machineID);
            }



            // Families named inside the files get a fresh random FamilyId on every call, so their
            // ID is not stable between calls. GetFamilyTags resolves MachineFromFile families by
            // Name, not by ID.
            foreach (string currentFamily in fileFamilies)
            {
                FamilyInfoCacheItem fam = new FamilyInfoCacheItem();
                fam.Name = currentFamily;
                fam.FamilyId = Guid.NewGuid();
                fam.FamilyType = FamilyTypes.MachineFromFile;

                // Every family, whatever its source, gets the
                // machine/model/shop/plant/organization path filled by one extra query per family.
                GetFamilyInfoPathPart(connection, fam, machineID);

                families.Add(fam);
            }

            // выбираем из БД
            using (SqlCommand command = new SqlCommand(
                @"SELECT FAMILY.*
                FROM TMACHINES MACHINE
                INNER JOIN TFAMILY FAMILY ON FAMILY.MACHINE_MODEL_SETTING_ID = MACHINE.MACHINE_MODEL_SETTING_ID
                WHERE MACHINE.MACHINE_ID = @MACHINE_ID
                ORDER BY FAMILY.ORDER_NUMBER", connection))
            {
                // A CommandTimeout of 0 makes ADO.NET wait without limit. Most commands in this
                // class use the same setting.
                command.CommandTimeout = 0;
                command.Parameters.AddWithValue("@MACHINE_ID", machineID);

                SqlDataAdapter adapter = new SqlDataAdapter(command);
                DataSet dataSet = new DataSet();

                // Fill buffers every row before the loop starts. That lets GetFamilyInfoPathPart
                // open its own reader on the same connection inside the loop without clashing with
                // an open reader.
                adapter.Fill(dataSet);

                foreach (DataRow currentDataRow in dataSet.Tables[0].Rows)
                {
                    FamilyInfoCacheItem fam = new FamilyInfoCacheItem();

                    fam.Name = currentDataRow["NAME"].ToString();
                    // FAMILY_ID is parsed through its string form into a Guid. This is the ID that
                    // GetParametersForFamily and GetParametersForFamily64 later pass as
                    // @FAMILY_ID.
                    fam.FamilyId = new Guid(currentDataRow["FAMILY_ID"].ToString());
                    // CustomMachine families are resolved in GetFamilyTags by loading their
                    // descriptors from the database, not by name.
                    fam.FamilyType = FamilyTypes.CustomMachine;

                    GetFamilyInfoPathPart(connection, fam, machineID);

                    families.Add(fam);
                }
            }

            if (getExtended)
            {
                // Extended groups are appended after the file and database families, so callers
                // see configured families first.
                families.AddRange(extendedFamilies);
            }

            // чтобы получить расширенный список, надо получить множество параметров измерений
            string selectChannelParams = String.Empty;


            // Per-channel families are built only when getExtended is set and at least one
            // measurement file exists. The type of the first file alone chooses the channel query
            // for the whole slice.
            if (getExtended && fileNames != null && fileNames.Count != 0)
            {
                string firstFile = fileNames[0];

                switch (new Zenledor.AstdFilesCommon.CheckFileType().GetFileType(firstFile))
                {
                    case Astd3DataFileTypes.AstdTndFile:
                    case Astd3DataFileTypes.AstdTnd64File:
                        // The 32-bit query reaches channels through the device-to-model links and
                        // the vibration channel links. It shifts CHANNEL_NUMBER down by one, so a
                        // stored 1 becomes 0, and orders rows by point number, then channel
                        // number.
                        selectChannelParams = 
                            @"  SELECT
                                    MACHINE.MACHINE_ID,
                                    CH_LINKS.CHANNEL_NUMBER - 1 AS CHANNEL_NUMBER,
                                    CS.CHANNEL_SETTING_ID,
                                    POINT.POINT_ID,
                                    P_LINK.ELEMENT_MODEL_IN_MM_SETTING_ID,
                                    EL_SETTINGS.NAME
                                FROM TMACHINES MACHINE
                                INNER JOIN TONL_DEV_MODEL_MM_SETTING_LINKS LINKS ON LINKS.MACHINE_MODEL_SETTING_ID = MACHINE.MACHINE_MODEL_SETTING_ID
                                INNER JOIN TONL_DEV_VIBRO_CH_LINKS CH_LINKS ON CH_LINKS.ONLINE_DEVICE_MODEL_ID = LINKS.ONLINE_DEVICE_MODEL_ID
                                INNER JOIN TCHANNEL_SETTINGS CS ON CS.CHANNEL_SETTING_ID = CH_LINKS.CHANNEL_SETTING_ID
                                INNER JOIN TPOINT POINT ON POINT.POINT_ID = CH_LINKS.POINT_ID
                                INNER JOIN TPOINT_SETTINGS PS ON PS.POINT_SETTING_ID = POINT.POINT_SETTING_ID
                                INNER JOIN TPOINT_ELEMENT_MM_LINKS P_LINK ON P_LINK.POINT_ID = POINT.POINT_ID
                                INNER JOIN TELEMENT_MODEL_IN_MM_SETTINGS el_settings on el_settings.ELEMENT_MODEL_IN_MM_SETTING_ID = P_LINK.ELEMENT_MODEL_IN_MM_SETTING_ID
                                WHERE
                                    MACHINE.MACHINE_ID = @MACHINE_ID
                                ORDER
                                        BY POINT.POINT_NUMBER, CS.CHANNEL_NUMBER";
                        break;
                    case Astd3DataFileTypes.Astd3TndM4GroupFile:
                    case Astd3DataFileTypes.Astd3Tnd64M4GroupFile:
                        // The M4 group query reaches channels through the machine model's elements
                        // and their point settings. It returns the constant -1 as CHANNEL_NUMBER,
                        // because no device channel number is selected on this path.
                        selectChannelParams = @"
                                SELECT EL_MODEL.NAME,
	                                M.MACHINE_ID,
	                                POINT_EL.ELEMENT_MODEL_IN_MM_SETTING_ID,
	                                P.POINT_ID,
	                                CS.CHANNEL_SETTING_ID,
                                    -1 AS CHANNEL_NUMBER
                                FROM
	                                TMACHINES M
	                                INNER JOIN TMACHINE_MODEL_SETTINGS MMS ON MMS.MACHINE_MODEL_SETTING_ID = M.MACHINE_MODEL_SETTING_ID
	                                INNER JOIN TELEMENT_MODEL_IN_MM_SETTINGS EL_MODEL ON EL_MODEL.MACHINE_MODEL_SETTING_ID = MMS.MACHINE_MODEL_SETTING_ID
	                                INNER JOIN TPOINT_ELEMENT_MM_LINKS POINT_EL ON POINT_EL.ELEMENT_MODEL_IN_MM_SETTING_ID = EL_MODEL.ELEMENT_MODEL_IN_MM_SETTING_ID
	                                INNER JOIN TPOINT P ON P.POINT_ID = POINT_EL.POINT_ID
	                                INNER JOIN TPOINT_SETTINGS PS ON PS.POINT_SETTING_ID = P.POINT_SETTING_ID
	                                INNER JOIN TCHANNEL_SETTINGS CS ON CS.POINT_SETTING_ID = PS.POINT_SETTING_ID
                                WHERE
	                                M.MACHINE_ID = @MACHINE_ID
                                ORDER BY P.POINT_NUMBER";
                        break;
                    default:
                        // An unrecognised first file type returns at once. No channel families are
                        // added, but the families collected so far are still returned.
                        return families;
                }


                using (SqlCommand channelParamsCommand = new SqlCommand(selectChannelParams, connection))
                {
                    channelParamsCommand.CommandTimeout = 0;
                    channelParamsCommand.Parameters.AddWithValue("@MACHINE_ID", machineID);

                    using (SqlDataAdapter adapter = new SqlDataAdapter(channelParamsCommand))
                    {
                        DataSet dataSet = new DataSet();

                        adapter.Fill(dataSet);

                        // Each row yields one family. A point linked to several elements comes
                        // back on several rows, and so produces several families, each with its
                        // own element name and filter.
                        foreach (DataRow currentDataRow in dataSet.Tables[0].Rows)
                        {
                            string elementName = currentDataRow["NAME"].ToString();

                            VibroChannelFamilyFilter vibroChannelFilter = new VibroChannelFamilyFilter();
                            // The direct (Guid) and (int) unboxing casts need non-null columns of
                            // exactly those types. A DBNull or a different numeric type here
                            // throws InvalidCastException.
                            vibroChannelFilter.MachineID = (Guid)currentDataRow["MACHINE_ID"];
                            vibroChannelFilter.ElementID = (Guid)currentDataRow["ELEMENT_MODEL_IN_MM_SETTING_ID"];
                            vibroChannelFilter.PointID = (Guid)currentDataRow["POINT_ID"];
                            vibroChannelFilter.ChannelSettingID = (Guid)currentDataRow["CHANNEL_SETTING_ID"];
                            vibroChannelFilter.ChannelNumber = (int)currentDataRow["CHANNEL_NUMBER"];

                            // GetFamilyForChannel runs its own reader while this loop walks rows
                            // already buffered by Fill, so the two do not compete for the
                            // connection.
                            FamilyInfoCacheItem familyForChannel = GetFamilyForChannel((Guid)currentDataRow["CHANNEL_SETTING_ID"], connection, refTable, machineID);

                            // The element name is put in front of the channel family name.
                            // Example: element "Rotor" and channel name "3 V A (Housing)" give
                            // "Rotor : 3 V A (Housing)".
                            familyForChannel.Name = elementName + " : " + familyForChannel.Name;
                            familyForChannel.VibroChannelFilter = vibroChannelFilter;

                            families.Add(familyForChannel);
                        }
                    }
                }
            }

            return families;
        }
        
        /// <summary>
        /// Формирует список семейств по сведениям о режимах нагрузок из .TND файла       
        /// </summary>
        /// <param name="fileName">Путь к .TND файлу</param>
        /// <param name="familyNames">Список семейств</param>
        /// <param name="sauParameters">Список тэгов в данном .TND файле, которые попадут с семейство</param>
        /// <param name="tachoParameters">Список тэгов в данном .TND файле, которые попадут с семейства</param>
        static void GetFamiliesTachoRegimeFromTndFile(String fileName, ref List<String> familyNames,
            ref List<TrendsFileFamilyParameterDescriptorBase> sauParameters,
            ref List<TrendsFileFamilyParameterDescriptorBase> tachoParameters)
        {
            // Declared outside the try so the finally block can close whatever was opened. If
            // construction fails the variable stays null and Close is skipped.
            Astd3TndFile fileTnd = null;
            try
            {
                fileTnd = new Astd3TndFile();
                fileTnd.Open(fileName, Astd3DataFileLib.E_ASTD3_FILE_OPEN_MODE.E_ASTD3_FILE_OPEN_READ);

                // familyNames is shared with the caller, so a name seen in an earlier file is not
                // added again. Names keep the order in which they first appear across all files.
                foreach (IFamily family in fileTnd.Families)
                {
                    if (!familyNames.Contains(family.FamilyProperties.Name))
                    {
                        familyNames.Add(family.FamilyProperties.Name);
                    }
                }

                for (int i = 0; i < fileTnd.TrendMetaData.Length; i++)
                {
                    // A trend qualifies if RTTagConverter classifies its tag as a SAU or
                    // tacho-channel parameter, or if the trend's own signal type is SAU.
                    int tagID = (int)fileTnd.TrendMetaData[i].ParamTag.TagID;
                    if (RTTagConverter.IsTagSAUParam(tagID) ||
                        RTTagConverter.IsTagTachoChannelParam(tagID) ||
                        fileTnd.TrendMetaData[i].SignalType == SignalTypes.SAU)
                    {
                        // SAU wins: a tag that tests as SAU, or whose trend signal type is SAU,
                        // goes to sauParameters. A trend that only passes the tacho test goes to
                        // tachoParameters.
                        List<TrendsFileFamilyParameterDescriptorBase> parameters =
                            RTTagConverter.IsTagSAUParam(tagID) || fileTnd.TrendMetaData[i].SignalType == SignalTypes.SAU ? sauParameters : tachoParameters;

                        // The descriptor records device ID, tag and unit type. The device ID comes
                        // from the file, so the same tag read from two devices produces two
                        // separate descriptors.
                        TrendsFileFamilyParameterDescriptor32 paramDecriptor = new TrendsFileFamilyParameterDescriptor32();
                        paramDecriptor.DeviceID = fileTnd.Identifier.DeviceID;
                        paramDecriptor.TagID = (uint)tagID;
                        paramDecriptor.UnitType = fileTnd.TrendMetaData[i].PProperties.UnitType;

                        // List.Contains uses the descriptor's Equals. Repeats across files are
                        // only dropped when that type compares its fields rather than references.
                        if (!parameters.Contains(paramDecriptor))
                        {
                            parameters.Add(paramDecriptor);
                        }
                    }
                }
            }

            // не логгиурем, поскольку семейства более не центральная часть системы, и если где-то косяк - пусть сами исправляют...
            catch (Exception) { }
            finally
            {
                // Close runs both on success and after any exception swallowed by the empty catch.
                // A file that fails midway keeps whatever names and descriptors it had already
                // added.
                if (fileTnd != null)
                {
                    fileTnd.Close();
                }
            }
        }


        /// <summary>
        /// Cписок семейств по сведениям о режимах нагрузок из .TND64 файла   
        /// </summary>
        /// <param name="fileName">Путь к .TND файлу</param>
        /// <param name="familyNames">Список семейств</param>
        /// <param name="sauParameters64">Список тэгов в данном .TND файле, которые попадут с семейство</param>
        /// <param name="tachoParameters64">Список тэгов в данном .TND файле, которые попадут с семейства</param>
        static void GetFamiliesTachoRegimeFromTnd64File(String fileName, ref List<String> familyNames,
            ref List<TrendsFileFamilyParameterDescriptorBase> sauParameters64,
            ref List<TrendsFileFamilyParameterDescriptorBase> tachoParameters64)
        {
            Astd3TndFile3 fileTnd = null;
            try
            {
                // The reader is always constructed with Astd3TndM4GroupFile, even when the caller
                // detected Astd3Tnd64M4GroupFile.
                fileTnd = new Astd3TndFile3(Astd3DataFileTypes.Astd3TndM4GroupFile);
                fileTnd.Open(fileName, Astd3DataFileLib.E_ASTD3_FILE_OPEN_MODE.E_ASTD3_FILE_OPEN_READ);

                foreach (IFamily3 family in fileTnd.Families)
                {
                    if (!familyNames.Contains(family.FamilyProperties.Name))
                    {
                        familyNames.Add(family.FamilyProperties.Name);
                    }
                }

                // ParamTags and GetTrendDescriptor are read with the same index i, so the unit
                // type comes from the trend at the same position as the tag.
                for (int i = 0; i < fileTnd.ParamTags.Count; i++)
                {
                    long tagID = fileTnd.ParamTags[i].Tag64.TagID;
                    // Only tags whose prefix is ExtendedTachoParam or ExtendedSAUParam are
                    // considered. All other 64-bit tags are ignored for regime and tacho groups.
                    TagPrefixes tagPrefix = TagConverter.ExtractTagPrefix(tagID);

                    if (tagPrefix == TagPrefixes.ExtendedTachoParam ||
                        tagPrefix == TagPrefixes.ExtendedSAUParam)
                    {
                        ushort order = 0;
                        ParameterTagIDs tagIDTmp = 0;
                        // The tag is first split as a regime parameter tag. Only if that fails is
                        // it split as a tacho parameter tag. tagIDTmp receives the parameter part,
                        // which the next check inspects.
                        if (!TagConverter.SplitRegimeParameterTag(tagID, ref order, ref tagIDTmp))
                        {
                            TagConverter.SplitTachoParameterTag(tagID, ref order, ref tagIDTmp);
                        }

                        // не берем EX тэги для семейств ......
                        if (tagIDTmp == 0)
                        {
                            // Only tags whose parameter part is 0 are kept. The prefix alone
                            // chooses the list: ExtendedSAUParam goes to sauParameters64, and
                            // ExtendedTachoParam goes to tachoParameters64.
                            List<TrendsFileFamilyParameterDescriptorBase> parameters =
                                (tagPrefix == TagPrefixes.ExtendedSAUParam) ? sauParameters64 : tachoParameters64;

                            // The 64-bit descriptor holds the full 64-bit tag and the unit type.
                            // No device ID is set, so equal tags from different files collapse if
                            // the descriptor's Equals compares these fields.
                            TrendsFileFamilyParameterDescriptor64 paramDecriptor = new TrendsFileFamilyParameterDescriptor64();
                            paramDecriptor.TagID = tagID;
                            paramDecriptor.UnitType = fileTnd.GetTrendDescriptor(i).PProperties.UnitType;

                            if (!parameters.Contains(paramDecriptor))
                            {
                                parameters.Add(paramDecriptor);
                            }
                        }
                    }
                }
            }
            catch (Exception) { }
            finally
            {
                if (fileTnd != null)
                {
                    // Same closing rule as the 32-bit reader: anything added before a swallowed
                    // exception stays in the caller's lists.
                    fileTnd.Close();
                }
            }
        }

        /// <summary>
        /// Получить в БД информацию о семействе, создаваемом из данных канала измерения
        /// </summary>
        /// <param name="channelSettingID">ID канала</param>
        /// <param name="connection">Подключение к БД</param>
        /// <param name="refTable">Справочные данные</param>
        /// <param name="machineID">ID машины</param>
        /// <returns></returns>
        public static FamilyInfoCacheItem GetFamilyForChannel(Guid channelSettingID, SqlConnection connection, RefTable refTable, Guid machineID)
        {
            // These defaults hold even when the query finds no row. In that case Name is never
            // assigned here, and only the path fields are filled afterwards.
            FamilyInfoCacheItem info = new FamilyInfoCacheItem();
            info.FamilyType = FamilyTypes.VibroChannel;
            info.FamilyId = Guid.Empty;
            info.FamilyNumber = 0;

            using (SqlCommand command = new SqlCommand(
                @"SELECT
	                CS.DIRECTION_TYPE_ID, PS.NAME, P.POINT_NUMBER, PS.SUFFIX
	            FROM
                	TCHANNEL_SETTINGS CS
                	INNER JOIN TPOINT_SETTINGS PS ON PS.POINT_SETTING_ID = CS.POINT_SETTING_ID
    	            INNER JOIN TPOINT P ON P.POINT_SETTING_ID = PS.POINT_SETTING_ID
	                WHERE CS.CHANNEL_SETTING_ID = @CHANNEL_SETTING_ID", connection))
            {
                command.CommandTimeout = 0;
                command.Parameters.AddWithValue("@CHANNEL_SETTING_ID", channelSettingID);

                // Only the first returned row is used. Any further rows for the same channel
                // setting are ignored.
                using (SqlDataReader reader = command.ExecuteReader())
                {
                    if (reader.Read())
                    {
                        // DIRECTION_TYPE_ID is unboxed straight to the enum, which needs a
                        // non-null value of the enum's underlying type. POINT_NUMBER is unboxed to
                        // int under the same rule.
                        DirectionTypes directionType = (DirectionTypes)reader["DIRECTION_TYPE_ID"];
                        String pointSettingName = reader["NAME"].ToString();
                        int pointNumber = (int)reader["POINT_NUMBER"];
                        string suffix = reader["SUFFIX"].ToString();

                        // получаем обозначение направления
                        string directionName = refTable.DirectionTypes.GetDirection(directionType).NameSymbol;

                        // Example: point number 3, direction symbol "V", suffix "A" and point
                        // setting name "Housing" produce the name "3 V A (Housing)".
                        string directionPointName = String.Format("{0} {1} {2}", pointNumber, directionName, suffix);
                        info.Name = String.Format("{0} ({1})", directionPointName, pointSettingName);
                    }
                }
            }

            // The path part is filled even when the channel row was missing, so the returned item
            // always carries the machine hierarchy if the machine exists.
            GetFamilyInfoPathPart(connection, info, machineID);

            return info;
        }

        /// <summary>
        /// Получить множество тэгов параметров, согласно вибрационному семейству.
        /// </summary>
        /// <param name="trendsFile">Файл измерений, в котором необходимо найти соотв. параметры</param>
        /// <param name="isFormulasFile">Является ли файл (только V-6x) файлом описаний ользовательских формул</param>
        /// <param name="machineID">ИД. машины</param>
        /// <param name="family"> инфо. о вибр. семействе</param>
        /// <param name="connection">Подключение к БД</param>
        public static Dictionary<long, UInt32> GetFamilyTags(Astd3DataFilesBase trendsFile, Boolean isFormulasFile, Guid machineID,
            FamilyInfoCacheItem family, SqlConnection connection)
        {
            // Keys are file tag IDs, with 32-bit tags widened to long. Values are the position of
            // the tag inside the family. A file of neither format gets no family entries and no
            // discrete-machine tags, so an empty map is returned.
            Dictionary<long, UInt32> result = new Dictionary<long, uint>();

            // Each branch below tests the 32-bit cast first, then the 64-bit cast.
            Astd3TndFile file32Bit = trendsFile as Astd3TndFile;
            Astd3TndFile3 file64Bit = trendsFile as Astd3TndFile3;

            switch (family.FamilyType)
            {
                // MachineFromFile maps each member tag of the file family with this name to its
                // member position, but only if the tag also appears among the file's trends.
                // Example: members [T10, T12, T15] with T12 absent from the trends give {T10:0,
                // T15:2}.
                case FamilyTypes.MachineFromFile:
                    if (file32Bit != null)
                    {
                        foreach (IFamily currentFamily in file32Bit.Families)
                        {
                            // Names are compared with ordinal string equality. Every file family
                            // with this name is processed, not only the first.
                            if (currentFamily.FamilyProperties.Name != family.Name)
                            {
                                continue;
                            }

                            for (int i = 0; i < currentFamily.FamilyMembers.Length; i++)
                            {
                                Tag tag = currentFamily.FamilyMembers[i];

                                foreach (IParamASTD3Data currentData in file32Bit.TrendMetaData)
                                {
                                    if (currentData.ParamTag.TagID == tag.TagID)
                                    {
                                        result.Add(tag.TagID, (UInt32)i);
                                    }
                                }
                            }
                        }
                    }
                    else if (file64Bit != null)
                    {
                        foreach (IFamily3 currentFamily in file64Bit.Families)
                        {
                            if (currentFamily.FamilyProperties.Name != family.Name)
                            {
                                continue;
                            }

                            for (int i = 0; i < currentFamily.FamilyMembers.Length; i++)
                            {
                                Tag1 tag = currentFamily.FamilyMembers[i];

                                foreach (IParamTag3 currentData in file64Bit.ParamTags)
                                {
                                    if (currentData.Tag64.TagID == tag.TagID)
                                    {
                                        result.Add(tag.TagID, (UInt32)i);
                                    }
                                }
                            }
                        }
                    }
                    break;

                case FamilyTypes.CustomMachine: // в выборку из БД попадают только параметрические тэги
                    // Database descriptors are matched against the file, giving order number →
                    // tag. The map is then inverted, so the tag becomes the key and the order
                    // number the value. SortedDictionary enumerates in ascending order, so if two
                    // order numbers map to one tag, the ContainsKey check keeps the lower one.
                    if (file32Bit != null)
                    {
                        SortedDictionary<int, FamilyParameterDescriptor> parameters =
                            GetParametersForFamily(machineID, family, connection);

                        // On 32-bit files isFormulasFile plays no part, because
                        // FindParametersInFile skips every Formula descriptor.
                        SortedDictionary<int, UInt32> tagsInFile = FindParametersInFile(file32Bit, parameters);
                        foreach (KeyValuePair<int, UInt32> current in tagsInFile)
                        {
                            if (!result.ContainsKey(current.Value))
                            {
                                result.Add(current.Value, (UInt32)current.Key);
                            }
                        }
                    }
                    else if (file64Bit != null)
                    {
                        SortedDictionary<int, FamilyParameterDescriptor> parameters =
                            GetParametersForFamily64(machineID, family, connection);

                        // On 64-bit files isFormulasFile selects either only formula descriptors
                        // or only non-formula descriptors for matching.
                        SortedDictionary<int, long> tagsInFile =
                            FindParametersInFile64(file64Bit, isFormulasFile, parameters);

                        foreach (KeyValuePair<int, long> current in tagsInFile)
                        {
                            if (!result.ContainsKey(current.Value))
                            {
                                result.Add(current.Value, (UInt32)current.Key);
                            }
                        }

                    }
                    break;

                // A TrendsFileFilter family carries its own descriptor list, built by
                // GetFamilyParametersGroups, and the returned index is the position in that list.
                // The first descriptor's type decides whether the filter suits the file's format.
                // For example, a 32-bit filter against a 64-bit file yields no family entries.
                case FamilyTypes.TrendsFileFilter:

                    IList<TrendsFileFamilyParameterDescriptorBase> filterDescriptors = family.TrendsFileFamilyParameterDescriptorsFilter;

                    if (file32Bit != null)
                    {
                        if (filterDescriptors.Count > 0 && filterDescriptors[0] is TrendsFileFamilyParameterDescriptor32)
                        {
                            Dictionary<UInt32, UInt32> tagsInFile = new Dictionary<uint, uint>();

                            for (int i = 0; i < filterDescriptors.Count; i++)
                            {
                                // A 32-bit filter entry needs the same device ID as the file, the
                                // same tag and the same unit type. The inner break stops at the
                                // first matching trend.
                                if (((TrendsFileFamilyParameterDescriptor32)filterDescriptors[i]).DeviceID == file32Bit.Identifier.DeviceID)
                                {
                                    for (UInt32 j = 0; j < file32Bit.TrendMetaData.Length; j++)
                                    {
                                        if (file32Bit.TrendMetaData[j].ParamTag.TagID == ((TrendsFileFamilyParameterDescriptor32)filterDescriptors[i]).TagID
                                            && file32Bit.TrendMetaData[j].PProperties.UnitType == filterDescriptors[i].UnitType)
                                        {
                                            tagsInFile.Add(((TrendsFileFamilyParameterDescriptor32)filterDescriptors[i]).TagID, (UInt32)i);
                                            break;
                                        }
                                    }
                                }
                            }

                            foreach (KeyValuePair<UInt32, UInt32> current in tagsInFile)
                            {
                                result.Add(current.Key, current.Value);
                            }
                        }
                    }
                    else if (file64Bit != null)
                    {
                        if (filterDescriptors.Count > 0 && filterDescriptors[0] is TrendsFileFamilyParameterDescriptor64)
                        {
                            Dictionary<long, UInt32> tagsInFile = new Dictionary<long, uint>();

                            for (int i = 0; i < filterDescriptors.Count; i++)
                            {
                                // A 64-bit filter entry has no device check. The loop bound is
                                // TrendCount while the tag comes from ParamTags and the unit from
                                // GetTrendDescriptor at the same index.
                                for (int j = 0; j < file64Bit.TrendCount; j++)
                                {
                                    if (file64Bit.ParamTags[j].Tag64.TagID == ((TrendsFileFamilyParameterDescriptor64)filterDescriptors[i]).TagID
                                          && file64Bit.GetTrendDescriptor(j).PProperties.UnitType == filterDescriptors[i].UnitType)
                                    {
                                        tagsInFile.Add(((TrendsFileFamilyParameterDescriptor64)filterDescriptors[i]).TagID, (UInt32)i);
                                        break;
                                    }
                                }
                            }

                            foreach (KeyValuePair<long, UInt32> current in tagsInFile)
                            {
                                result.Add(current.Key, current.Value);
                            }

                        }
                    }
                    break;
            }

            // Both arrays start empty, and only the array for the detected format is filled. The
            // reserved discrete-machine tags are therefore appended, at indices 0 and 1, to every
            // result for a file of either format, whatever the family type.
            long[] discretMachineTags32 = new long[0];
            long[] discretMachineTags64 = new long[0];

            if (file32Bit != null)
            {
                discretMachineTags32 = s_DiscreteMachineFamilyTags32;
            }

            if (file64Bit != null)
            {
                discretMachineTags64 = s_DiscreteMachineFamilyTags64;
            }

            for (int i = 0; i < discretMachineTags32.Length; i++)
            {
                // 32-bit reserved tags pass through UInt32 before being widened to the long key,
                // which matches how 32-bit file tags are keyed above.
                result.Add((UInt32)discretMachineTags32[i], (UInt32)i);
            }

            for (int i = 0; i < discretMachineTags64.Length; i++)
            {
                result.Add(discretMachineTags64[i], (UInt32)i);
            }

            // The map mixes family positions and the indices of the reserved tags. Callers that
            // need to tell them apart must compare against the reserved tag values.
            return result;
        }

        /// <summary>
        /// Добавляет краткую информацию о пути к семейству (заводУрОвеньПодр. → ( до 6 переменных шт. ))
        /// </summary>
        /// <param name="connection">Подключение к БД</param>
        /// <param name="familyInfo">Запись о семействе</param>
        /// <param name="machineID">ID машины</param>
        static void GetFamilyInfoPathPart(SqlConnection connection, FamilyInfoCacheItem familyInfo, Guid machineID)
        {
            // Inner joins walk machine → model → shop → plant → organization. A machine missing
            // any link returns no row, and the item's path fields are then left as they were.
            using (SqlCommand command = new SqlCommand(
                @"SELECT
                MACHINE.NAME AS MACHINE_NAME, MACHINE.NUMBER AS MACHINE_NUMBER,
                MMS.NAME AS MODEL_NAME, MMS.ORDER_NUMBER AS MODEL_NUMBER,
                SHOP.NAME AS SHOP_NAME, SHOP.ORDER_NUMBER AS SHOP_NUMBER, 
                PLANT.NAME AS PLANT_NAME, PLANT.ORDER_NUMBER AS PLANT_NUMBER,
                ORG.NAME AS ORG_NAME, ORG.ORDER_NUMBER AS ORG_NUMBER
                FROM TMACHINES MACHINE
                INNER JOIN TMACHINE_MODEL_SETTINGS MMS ON MMS.MACHINE_MODEL_SETTING_ID = MACHINE.MACHINE_MODEL_SETTING_ID
                INNER JOIN TSHOPS SHOP ON SHOP.SHOP_ID = MACHINE.SHOP_ID
                INNER JOIN TPLANTS PLANT ON PLANT.PLANT_ID = SHOP.PLANT_ID
                INNER JOIN TORGANIZATIONS ORG ON ORG.ORGANIZATION_ID = PLANT.ORGANIZATION_ID
                WHERE MACHINE.MACHINE_ID = @MACHINE_ID", connection))
            {
                command.CommandTimeout = 0;
                command.Parameters.AddWithValue("@MACHINE_ID", machineID);

                // The reader is disposed before the method returns. This matters because callers
                // run further commands on the same connection straight afterwards.
                using (SqlDataReader reader = command.ExecuteReader())
                {
                    if (reader.Read())
                    {
                        // The *Id properties receive the NUMBER and ORDER_NUMBER columns, which
                        // are display numbers, not database GUIDs. Convert.ToInt32 accepts any
                        // numeric column type but throws on DBNull.
                        familyInfo.MachineId = Convert.ToInt32(reader["MACHINE_NUMBER"]);
                        familyInfo.MachineName = reader["MACHINE_NAME"].ToString();
                        familyInfo.ModelId = Convert.ToInt32(reader["MODEL_NUMBER"]);
                        familyInfo.ModelName = reader["MODEL_NAME"].ToString();
                        familyInfo.ShopId = Convert.ToInt32(reader["SHOP_NUMBER"]);
                        familyInfo.ShopName = reader["SHOP_NAME"].ToString();
                        familyInfo.PlantId = Convert.ToInt32(reader["PLANT_NUMBER"]);
                        familyInfo.PlantName = reader["PLANT_NAME"].ToString();
                        familyInfo.OrganizationId = Convert.ToInt32(reader["ORG_NUMBER"]);
                        familyInfo.OrganizationName = reader["ORG_NAME"].ToString();
                    }
                }
            }
        }

        /// <summary>
        /// Получить параметры в БД для семейства по его ID (32 bit)
        /// </summary>
        /// <param name="machineID">ID машины</param>
        /// <param name="familyInfo">Вибр. семейство</param>
        /// <param name="connection">Подключение к БД</param>
        /// <returns>Список параметров</returns>
        static SortedDictionary<int, FamilyParameterDescriptor> GetParametersForFamily(
            Guid machineID, FamilyInfoCacheItem familyInfo, SqlConnection connection)
        {
            // All seven query groups write into one SortedDictionary keyed by ORDER_NUMBER: regime
            // parameters, formulas, vibro-control parameters, absolute bands, remainder bands,
            // relative bands and phases. Order numbers must therefore be unique across all groups,
            // since Add throws on a repeat. Later enumeration follows ascending order number.
            SortedDictionary<int, FamilyParameterDescriptor> parameterDescriptors =
                new SortedDictionary<int, FamilyParameterDescriptor>();

            using (SqlCommand getRegimeParametersCommand = new SqlCommand(
                TrendsCacheRT.QueryGetRegimeParametersInFamily, connection))
            {
                getRegimeParametersCommand.CommandTimeout = 0;
                getRegimeParametersCommand.Parameters.AddWithValue("@MACHINE_ID", machineID);
                getRegimeParametersCommand.Parameters.AddWithValue("@FAMILY_ID", familyInfo.FamilyId);

                SqlDataAdapter adapter = new SqlDataAdapter(getRegimeParametersCommand);
                DataSet dataSet = new DataSet();
                // Each command is read through Fill into a DataSet, so no reader stays open
                // between the queries that follow.
                adapter.Fill(dataSet);

                for (int i = 0; i < dataSet.Tables[0].Rows.Count; i++)
                {
                    DataRow row = dataSet.Tables[0].Rows[i];

                    if (row["CHANNEL_NUMBER"] != DBNull.Value) // проверяем, не выбралась ли пустая запись
                    {
                        FamilyParameterDescriptor desc = new FamilyParameterDescriptor();

                        // ORDER_NUMBER is converted through its string form, so any numeric column
                        // whose text parses as an integer is accepted.
                        desc.OrderNumber = Convert.ToInt32(row["ORDER_NUMBER"].ToString());
                        desc.PointID = new Guid(row["POINT_ID"].ToString());
                        desc.ChannelSettingID = new Guid(row["CHANNEL_SETTING_ID"].ToString());
                        desc.ValueType = (ValueTypes)row["VALUE_TYPE_ID"];
                        desc.SignalType = (SignalTypes)row["SIGNAL_TYPE_ID"];
                        // Stored channel numbers are shifted down by one: a stored 1 becomes 0.
                        // CompareTrendDescriptorAndFileTrend adds its fixed offsets to this
                        // zero-based value.
                        desc.ChannelNumber = ((int)row["CHANNEL_NUMBER"]) - 1;

                        parameterDescriptors.Add(desc.OrderNumber, desc);
                    }
                }
            }

            using (SqlCommand getFormulas = new SqlCommand(
                TrendsCacheRT.QueryGetFormulasInFamily, connection))
            {
                getFormulas.CommandTimeout = 0;
                getFormulas.Parameters.AddWithValue("@MACHINE_ID", machineID);
                getFormulas.Parameters.AddWithValue("@FAMILY_ID", familyInfo.FamilyId);

                SqlDataAdapter adapter = new SqlDataAdapter(getFormulas);
                DataSet dataSet = new DataSet();
                adapter.Fill(dataSet);

                for (int i = 0; i < dataSet.Tables[0].Rows.Count; i++)
                {
                    DataRow row = dataSet.Tables[0].Rows[i];

                    // Formula rows get no PointID or ChannelSettingID. Their ORDER_ID goes into
                    // PointNumber instead, and nothing on the 32-bit matching path reads that
                    // field.
                    FamilyParameterDescriptor desc = new FamilyParameterDescriptor();

                    desc.OrderNumber = Convert.ToInt32(row["ORDER_NUMBER"].ToString());
                    desc.ValueType = (ValueTypes)row["VALUE_TYPE_ID"];
                    desc.SignalType = (SignalTypes)row["SIGNAL_TYPE_ID"];

                    desc.PointNumber = (int)row["ORDER_ID"];

                    parameterDescriptors.Add(desc.OrderNumber, desc);
                }
            }

            using (SqlCommand getVibroControlParams = new SqlCommand(
                TrendsCacheRT.QueryGetVibroControlParametersInFamily, connection))
            {
                getVibroControlParams.CommandTimeout = 0;
                getVibroControlParams.Parameters.AddWithValue("@MACHINE_ID", machineID);
                getVibroControlParams.Parameters.AddWithValue("@FAMILY_ID", familyInfo.FamilyId);

                SqlDataAdapter adapter = new SqlDataAdapter(getVibroControlParams);
                DataSet dataSet = new DataSet();
                adapter.Fill(dataSet);

                for (int i = 0; i < dataSet.Tables[0].Rows.Count; i++)
                {
                    DataRow row = dataSet.Tables[0].Rows[i];

                    FamilyParameterDescriptor desc = new FamilyParameterDescriptor();

                    desc.OrderNumber = Convert.ToInt32(row["ORDER_NUMBER"].ToString());
                    desc.PointID = new Guid(row["POINT_ID"].ToString());
                    desc.ChannelSettingID = new Guid(row["CHANNEL_SETTING_ID"].ToString());
                    desc.ValueType = (ValueTypes)row["VALUE_TYPE_ID"];

                    // Vibro-control rows record ParentVibroChannel and never assign SignalType, so
                    // the signal-type checks in the comparer see whatever value the descriptor
                    // starts with.
                    desc.ParentVibroChannel = Convert.ToInt32(row["PARENT_VIBRO_CHANNEL"].ToString());

                    parameterDescriptors.Add(desc.OrderNumber, desc);
                }
            }

            using (SqlCommand getBandsInFamily = new SqlCommand(
                TrendsCacheRT.QueryGetAbsBandsInFamily, connection))
            {
                getBandsInFamily.CommandTimeout = 0;
                getBandsInFamily.Parameters.AddWithValue("@MACHINE_ID", machineID);
                getBandsInFamily.Parameters.AddWithValue("@FAMILY_ID", familyInfo.FamilyId);

                SqlDataAdapter adapter = new SqlDataAdapter(getBandsInFamily);
                DataSet dataSet = new DataSet();
                adapter.Fill(dataSet);

                for (int i = 0; i < dataSet.Tables[0].Rows.Count; i++)
                {
                    DataRow row = dataSet.Tables[0].Rows[i];

                    FamilyParameterDescriptor desc = new FamilyParameterDescriptor();

                    desc.OrderNumber = Convert.ToInt32(row["ORDER_NUMBER"].ToString());
                    desc.PointID = new Guid(row["POINT_ID"].ToString());
                    desc.ChannelSettingID = new Guid(row["CHANNEL_SETTING_ID"].ToString());
                    desc.ValueType = (ValueTypes)row["VALUE_TYPE_ID"];
                    // Absolute bands get BandType fixed to Absolute in code, independent of any
                    // database column. LowBandRange and HighBandRange go through the string form
                    // into float.
                    desc.BandType = BandTypes.Absolute;
                    desc.OnlineDeviceID = new Guid(row["ONLINE_DEVICE_ID"].ToString());
                    desc.HighBandRange = Convert.ToSingle(row["HIGH_BAND_RANGE"].ToString());
                    desc.LowBandRange = Convert.ToSingle(row["LOW_BAND_RANGE"].ToString());

                    desc.ParentVibroChannel = Convert.ToInt32(row["PARENT_VIBRO_CHANNEL"].ToString());

                    parameterDescriptors.Add(desc.OrderNumber, desc);
                }
            }

            using (SqlCommand getRelBandsInFamily = new SqlCommand(
                TrendsCacheRT.QueryGetRemBandsInFamily, connection))
            {
                // Remainder bands: for each row, a second query loads the relative bands cut out
                // of that band into CuttingRelBands.
                getRelBandsInFamily.Parameters.AddWithValue("@MACHINE_ID", machineID);
                getRelBandsInFamily.Parameters.AddWithValue("@FAMILY_ID", familyInfo.FamilyId);

                SqlDataAdapter adapter = new SqlDataAdapter(getRelBandsInFamily);
                DataSet dataSet = new DataSet();
                adapter.Fill(dataSet);

                for (int i = 0; i < dataSet.Tables[0].Rows.Count; i++)
                {
                    DataRow row = dataSet.Tables[0].Rows[i];

                    FamilyParameterDescriptor desc = new FamilyParameterDescriptor();

                    desc.OrderNumber = Convert.ToInt32(row["ORDER_NUMBER"].ToString());
                    desc.PointID = new Guid(row["POINT_ID"].ToString());
                    desc.ChannelSettingID = new Guid(row["CHANNEL_SETTING_ID"].ToString());
                    desc.ParameterSettingID = new Guid(row["PARAMETER_SETTING_ID"].ToString());
                    desc.ValueType = (ValueTypes)row["VALUE_TYPE_ID"];
                    desc.BandType = BandTypes.Remaiderband;
                    desc.OnlineDeviceID = new Guid(row["ONLINE_DEVICE_ID"].ToString());
                    desc.HighBandRange = Convert.ToSingle(row["HIGH_BAND_RANGE"].ToString());
                    desc.LowBandRange = Convert.ToSingle(row["LOW_BAND_RANGE"].ToString());

                    desc.ParentVibroChannel = Convert.ToInt32(row["PARENT_VIBRO_CHANNEL"].ToString());

                    // The nested command runs once per remainder-band row. It works alongside the
                    // outer loop because the outer rows are already buffered in the DataSet.
                    using (SqlCommand cmd2 = new SqlCommand(
                        TrendsCacheRT.QueryGetCuttingRelBands, connection))
                    {
                        cmd2.CommandTimeout = 0;
                        cmd2.Parameters.AddWithValue("@MACHINE_ID", machineID);
                        // @PARAMETER_SETTING_ID ties the loaded cutting bands to this remainder
                        // band's own parameter setting, within the same machine and family.
                        cmd2.Parameters.AddWithValue("@PARAMETER_SETTING_ID", desc.ParameterSettingID);
                        cmd2.Parameters.AddWithValue("@FAMILY_ID", familyInfo.FamilyId);

                        SqlDataAdapter adapter2 = new SqlDataAdapter(cmd2);
                        DataSet dataSet2 = new DataSet();
                        adapter2.Fill(dataSet2);

                        // The list is created even when the query returns no rows. A non-null
                        // CuttingRelBands, even an empty one, is what sends the comparer down the
                        // remainder-band path instead of the plain-band path.
                        desc.CuttingRelBands = new List<FamilyParameterDescriptor>(dataSet2.Tables[0].Rows.Count);

                        foreach (DataRow row2 in dataSet2.Tables[0].Rows)
                        {
                            FamilyParameterDescriptor relBand = new FamilyParameterDescriptor();

                            relBand.HighBandRange = Convert.ToSingle(row2["HIGH_BAND_RANGE"].ToString());
                            relBand.LowBandRange = Convert.ToSingle(row2["LOW_BAND_RANGE"].ToString());
                            relBand.BandType = (BandTypes)row2["BAND_TYPE_ID"];
                            relBand.Koefficient = Convert.ToSingle(row2["KOEFFICIENT"].ToString());
                            // ROTATION_NUMBER becomes TachoParamReference for each cutting band.
                            // The 32-bit comparer matches it against the file band's tacho channel
                            // number plus one.
                            relBand.TachoParamReference = Convert.ToInt32(row2["ROTATION_NUMBER"].ToString());
                            relBand.ValueType = (ValueTypes)row2["VALUE_TYPE_ID"];

                            desc.CuttingRelBands.Add(relBand);
                        }
                    }

                    // The remainder descriptor is added only after its cutting bands are loaded,
                    // under its own ORDER_NUMBER.
                    parameterDescriptors.Add(desc.OrderNumber, desc);
                }
            }


            using (SqlCommand getRelBandsInFamily = new SqlCommand(
                TrendsCacheRT.QueryGetRelBandsInFamily, connection))
            {
                getRelBandsInFamily.CommandTimeout = 0;
                getRelBandsInFamily.Parameters.AddWithValue("@MACHINE_ID", machineID);
                getRelBandsInFamily.Parameters.AddWithValue("@FAMILY_ID", familyInfo.FamilyId);

                SqlDataAdapter adapter = new SqlDataAdapter(getRelBandsInFamily);
                DataSet dataSet = new DataSet();
                adapter.Fill(dataSet);

                for (int i = 0; i < dataSet.Tables[0].Rows.Count; i++)
                {
                    DataRow row = dataSet.Tables[0].Rows[i];

                    FamilyParameterDescriptor desc = new FamilyParameterDescriptor();

                    desc.OrderNumber = Convert.ToInt32(row["ORDER_NUMBER"].ToString());
                    desc.PointID = new Guid(row["POINT_ID"].ToString());
                    desc.ChannelSettingID = new Guid(row["CHANNEL_SETTING_ID"].ToString());
                    desc.ValueType = (ValueTypes)row["VALUE_TYPE_ID"];
                    // Relative bands take BandType from the database. Their TachoParamReference
                    // comes from the TACHO_CHANNEL column, whereas the 64-bit loader reads
                    // ROTATION_NUMBER.
                    desc.BandType = (BandTypes)row["BAND_TYPE_ID"];
                    desc.OnlineDeviceID = new Guid(row["ONLINE_DEVICE_ID"].ToString());
                    desc.HighBandRange = Convert.ToSingle(row["HIGH_BAND_RANGE"].ToString());
                    desc.LowBandRange = Convert.ToSingle(row["LOW_BAND_RANGE"].ToString());

                    desc.ParentVibroChannel = Convert.ToInt32(row["PARENT_VIBRO_CHANNEL"].ToString());

                    desc.Koefficient = Convert.ToSingle(row["KOEFFICIENT"].ToString());
                    desc.TachoParamReference = Convert.ToInt32(row["TACHO_CHANNEL"].ToString());

                    parameterDescriptors.Add(desc.OrderNumber, desc);
                }
            }

            // Phases are read with the same columns as relative bands. If a row's VALUE_TYPE_ID is
            // RelativeVibro, the comparer matches it through a relative band's phase tag rather
            // than through the trend's own properties.
            using (SqlCommand getPhases = new SqlCommand(
                TrendsCacheRT.QueryGetPhases, connection))
            {
                getPhases.CommandTimeout = 0;
                getPhases.Parameters.AddWithValue("@MACHINE_ID", machineID);
                getPhases.Parameters.AddWithValue("@FAMILY_ID", familyInfo.FamilyId);

                SqlDataAdapter adapter = new SqlDataAdapter(getPhases);
                DataSet dataSet = new DataSet();
                adapter.Fill(dataSet);

                for (int i = 0; i < dataSet.Tables[0].Rows.Count; i++)
                {
                    DataRow row = dataSet.Tables[0].Rows[i];

                    FamilyParameterDescriptor desc = new FamilyParameterDescriptor();

                    desc.OrderNumber = Convert.ToInt32(row["ORDER_NUMBER"].ToString());
                    desc.PointID = new Guid(row["POINT_ID"].ToString());
                    desc.ChannelSettingID = new Guid(row["CHANNEL_SETTING_ID"].ToString());
                    desc.ValueType = (ValueTypes)row["VALUE_TYPE_ID"];
                    desc.BandType = (BandTypes)row["BAND_TYPE_ID"];
                    desc.OnlineDeviceID = new Guid(row["ONLINE_DEVICE_ID"].ToString());
                    desc.HighBandRange = Convert.ToSingle(row["HIGH_BAND_RANGE"].ToString());
                    desc.LowBandRange = Convert.ToSingle(row["LOW_BAND_RANGE"].ToString());

                    desc.ParentVibroChannel = Convert.ToInt32(row["PARENT_VIBRO_CHANNEL"].ToString());

                    desc.Koefficient = Convert.ToSingle(row["KOEFFICIENT"].ToString());
                    desc.TachoParamReference = Convert.ToInt32(row["TACHO_CHANNEL"].ToString());

                    parameterDescriptors.Add(desc.OrderNumber, desc);
                }
            }

            // The returned dictionary is empty if every query returns no rows.
            // FindParametersInFile then finds nothing, and only the reserved tags reach the
            // caller.
            return parameterDescriptors;
        }

        /// <summary>
        /// Получить параметры в БД для семейства по его ID (64 bit)
        /// </summary>
        /// <param name="machineID">ID машины</param>
        /// <param name="familyInfo">Вибр. семейство</param>
        /// <param name="connection">Подключение к БД</param>
        /// <returns>Список параметров</returns>
        static SortedDictionary<int, FamilyParameterDescriptor> GetParametersForFamily64(
           Guid machineID, FamilyInfoCacheItem familyInfo, SqlConnection connection)
        {
            // Follows the same query sequence as the 32-bit loader but uses the 64-bit queries.
            // Rows here also carry POINT_NUMBER and DIRECTION_TYPE_ID, which the 64-bit comparer
            // uses to build and split tags. Channel numbers, online device IDs and parent vibro
            // channels are not read.
            SortedDictionary<int, FamilyParameterDescriptor> parameterDescriptors =
                new SortedDictionary<int, FamilyParameterDescriptor>();

            using (SqlCommand getRegimeParametersCommand = new SqlCommand(
                TrendsCacheRT.QueryGetRegimeParametersInFamily64, connection))
            {
                getRegimeParametersCommand.CommandTimeout = 0;
                getRegimeParametersCommand.Parameters.AddWithValue("@MACHINE_ID", machineID);
                getRegimeParametersCommand.Parameters.AddWithValue("@FAMILY_ID", familyInfo.FamilyId);

                SqlDataAdapter adapter = new SqlDataAdapter(getRegimeParametersCommand);
                DataSet dataSet = new DataSet();
                adapter.Fill(dataSet);

                for (int i = 0; i < dataSet.Tables[0].Rows.Count; i++)
                {
                    DataRow row = dataSet.Tables[0].Rows[i];

                    FamilyParameterDescriptor desc = new FamilyParameterDescriptor();

                    desc.OrderNumber = Convert.ToInt32(row["ORDER_NUMBER"].ToString());
                    desc.PointID = new Guid(row["POINT_ID"].ToString());
                    desc.ChannelSettingID = new Guid(row["CHANNEL_SETTING_ID"].ToString());
                    desc.ValueType = (ValueTypes)row["VALUE_TYPE_ID"];
                    desc.SignalType = (SignalTypes)row["SIGNAL_TYPE_ID"];

                    // PointNumber feeds MakeRegimeParameterIntTag and MakeTachoParameterIntTag in
                    // CompareTrendDescriptorAndFileTrend64. For regime rows it therefore decides
                    // which tag counts as a match.
                    desc.PointNumber = (int)row["POINT_NUMBER"];

                    parameterDescriptors.Add(desc.OrderNumber, desc);
                }
            }
            
            // The formulas query and its column handling are the same as in the 32-bit loader.
            // ORDER_ID again goes into PointNumber.
            using (SqlCommand getFormulas = new SqlCommand(
                TrendsCacheRT.QueryGetFormulasInFamily, connection))
            {
                getFormulas.CommandTimeout = 0;
                getFormulas.Parameters.AddWithValue("@MACHINE_ID", machineID);
                getFormulas.Parameters.AddWithValue("@FAMILY_ID", familyInfo.FamilyId);

                SqlDataAdapter adapter = new SqlDataAdapter(getFormulas);
                DataSet dataSet = new DataSet();
                adapter.Fill(dataSet);

                for (int i = 0; i < dataSet.Tables[0].Rows.Count; i++)
                {
                    DataRow row = dataSet.Tables[0].Rows[i];

                    FamilyParameterDescriptor desc = new FamilyParameterDescriptor();

                    desc.OrderNumber = Convert.ToInt32(row["ORDER_NUMBER"].ToString());
                    desc.ValueType = (ValueTypes)row["VALUE_TYPE_ID"];
                    desc.SignalType = (SignalTypes)row["SIGNAL_TYPE_ID"];

                    desc.PointNumber = (int)row["ORDER_ID"];

                    parameterDescriptors.Add(desc.OrderNumber, desc);
                }
            }

            using (SqlCommand getVibroControlParams = new SqlCommand(
                TrendsCacheRT.QueryGetVibroControlParametersInFamily64, connection))
            {
                getVibroControlParams.CommandTimeout = 0;
                getVibroControlParams.Parameters.AddWithValue("@MACHINE_ID", machineID);
                getVibroControlParams.Parameters.AddWithValue("@FAMILY_ID", familyInfo.FamilyId);

                SqlDataAdapter adapter = new SqlDataAdapter(getVibroControlParams);
                DataSet dataSet = new DataSet();
                adapter.Fill(dataSet);

                for (int i = 0; i < dataSet.Tables[0].Rows.Count; i++)
                {
                    DataRow row = dataSet.Tables[0].Rows[i];

                    FamilyParameterDescriptor desc = new FamilyParameterDescriptor();

                    desc.OrderNumber = Convert.ToInt32(row["ORDER_NUMBER"].ToString());
                    desc.PointID = new Guid(row["POINT_ID"].ToString());
                    desc.ChannelSettingID = new Guid(row["CHANNEL_SETTING_ID"].ToString());
                    desc.ValueType = (ValueTypes)row["VALUE_TYPE_ID"];
                    desc.PointNumber = (int)row["POINT_NUMBER"];
                    // DirectionChannel is parsed through the column's string form into UInt16. It
                    // is later compared with the direction number split out of the file's vibro
                    // tag.
                    desc.DirectionChannel = Convert.ToUInt16(row["DIRECTION_TYPE_ID"].ToString());

                    parameterDescriptors.Add(desc.OrderNumber, desc);
                }
            }

            using (SqlCommand getBandsInFamily = new SqlCommand(
                TrendsCacheRT.QueryGetAbsBandsInFamily64, connection))
            {
                getBandsInFamily.CommandTimeout = 0;
                getBandsInFamily.Parameters.AddWithValue("@MACHINE_ID", machineID);
                getBandsInFamily.Parameters.AddWithValue("@FAMILY_ID", familyInfo.FamilyId);

                SqlDataAdapter adapter = new SqlDataAdapter(getBandsInFamily);
                DataSet dataSet = new DataSet();
                adapter.Fill(dataSet);

                for (int i = 0; i < dataSet.Tables[0].Rows.Count; i++)
                {
                    DataRow row = dataSet.Tables[0].Rows[i];

                    FamilyParameterDescriptor desc = new FamilyParameterDescriptor();

                    desc.OrderNumber = Convert.ToInt32(row["ORDER_NUMBER"].ToString());
                    desc.PointID = new Guid(row["POINT_ID"].ToString());
                    desc.ChannelSettingID = new Guid(row["CHANNEL_SETTING_ID"].ToString());
                    desc.ValueType = (ValueTypes)row["VALUE_TYPE_ID"];
                    desc.DirectionChannel = Convert.ToUInt16(row["DIRECTION_TYPE_ID"].ToString());
                    desc.PointNumber = (int)row["POINT_NUMBER"];

                    // As in the 32-bit loader, absolute bands get BandType fixed in code. The band
                    // limits are converted through strings.
                    desc.BandType = BandTypes.Absolute;
                    desc.HighBandRange = Convert.ToSingle(row["HIGH_BAND_RANGE"].ToString());
                    desc.LowBandRange = Convert.ToSingle(row["LOW_BAND_RANGE"].ToString());

                    parameterDescriptors.Add(desc.OrderNumber, desc);
                }
            }

            using (SqlCommand getRelBandsInFamily = new SqlCommand(
                TrendsCacheRT.QueryGetRemBandsInFamily64, connection))
            {
                getRelBandsInFamily.Parameters.AddWithValue("@MACHINE_ID", machineID);
                getRelBandsInFamily.Parameters.AddWithValue("@FAMILY_ID", familyInfo.FamilyId);

                SqlDataAdapter adapter = new SqlDataAdapter(getRelBandsInFamily);
                DataSet dataSet = new DataSet();
                adapter.Fill(dataSet);

                for (int i = 0; i < dataSet.Tables[0].Rows.Count; i++)
                {
                    DataRow row = dataSet.Tables[0].Rows[i];

                    FamilyParameterDescriptor desc = new FamilyParameterDescriptor();

                    desc.OrderNumber = Convert.ToInt32(row["ORDER_NUMBER"].ToString());
                    desc.PointID = new Guid(row["POINT_ID"].ToString());
                    desc.ChannelSettingID = new Guid(row["CHANNEL_SETTING_ID"].ToString());
                    desc.ParameterSettingID = new Guid(row["PARAMETER_SETTING_ID"].ToString());
                    desc.PointNumber = (int)row["POINT_NUMBER"];
                    desc.DirectionChannel = Convert.ToUInt16(row["DIRECTION_TYPE_ID"].ToString());

                    desc.ValueType = (ValueTypes)row["VALUE_TYPE_ID"];
                    // Remainder bands get BandType fixed to Remaiderband. Their cutting bands are
                    // loaded per row by the nested query below.
                    desc.BandType = BandTypes.Remaiderband;
                    desc.HighBandRange = Convert.ToSingle(row["HIGH_BAND_RANGE"].ToString());
                    desc.LowBandRange = Convert.ToSingle(row["LOW_BAND_RANGE"].ToString());

                    using (SqlCommand cmd2 = new SqlCommand(
                        TrendsCacheRT.QueryGetCuttingRelBands64, connection))
                    {
                        cmd2.CommandTimeout = 0;
                        cmd2.Parameters.AddWithValue("@MACHINE_ID", machineID);
                        cmd2.Parameters.AddWithValue("@PARAMETER_SETTING_ID", desc.ParameterSettingID);
                        cmd2.Parameters.AddWithValue("@FAMILY_ID", familyInfo.FamilyId);

                        SqlDataAdapter adapter2 = new SqlDataAdapter(cmd2);
                        DataSet dataSet2 = new DataSet();
                        adapter2.Fill(dataSet2);

                        // As in the 32-bit loader, an empty cutting result still leaves a non-null
                        // list, which keeps this descriptor on the remainder-band path of the
                        // comparer.
                        desc.CuttingRelBands = new List<FamilyParameterDescriptor>(dataSet2.Tables[0].Rows.Count);

                        foreach (DataRow row2 in dataSet2.Tables[0].Rows)
                        {
                            FamilyParameterDescriptor relBand = new FamilyParameterDescriptor();

                            relBand.HighBandRange = Convert.ToSingle(row2["HIGH_BAND_RANGE"].ToString());
                            relBand.LowBandRange = Convert.ToSingle(row2["LOW_BAND_RANGE"].ToString());
                            relBand.BandType = (BandTypes)row2["BAND_TYPE_ID"];
                            relBand.Koefficient = Convert.ToSingle(row2["KOEFFICIENT"].ToString());
                            // ROTATION_NUMBER becomes TachoParamReference. The 64-bit comparer
                            // turns it into a tag with MakeTachoParameterIntTag and compares it
                            // with the excluded band's tacho tag.
                            relBand.TachoParamReference = Convert.ToInt32(row2["ROTATION_NUMBER"].ToString());
                            relBand.ValueType = (ValueTypes)row2["VALUE_TYPE_ID"];

                            desc.CuttingRelBands.Add(relBand);
                        }
                    }

                    parameterDescriptors.Add(desc.OrderNumber, desc);
                }
            }

            using (SqlCommand getRelBandsInFamily = new SqlCommand(
                TrendsCacheRT.QueryGetRelBandsInFamily64, connection))
            {
                getRelBandsInFamily.CommandTimeout = 0;
                getRelBandsInFamily.Parameters.AddWithValue("@MACHINE_ID", machineID);
                getRelBandsInFamily.Parameters.AddWithValue("@FAMILY_ID", familyInfo.FamilyId);

                SqlDataAdapter adapter = new SqlDataAdapter(getRelBandsInFamily);
                DataSet dataSet = new DataSet();
                adapter.Fill(dataSet);

                for (int i = 0; i < dataSet.Tables[0].Rows.Count; i++)
                {
                    DataRow row = dataSet.Tables[0].Rows[i];

                    FamilyParameterDescriptor desc = new FamilyParameterDescriptor();

                    desc.OrderNumber = Convert.ToInt32(row["ORDER_NUMBER"].ToString());
                    desc.PointID = new Guid(row["POINT_ID"].ToString());
                    desc.ChannelSettingID = new Guid(row["CHANNEL_SETTING_ID"].ToString());
                    desc.ValueType = (ValueTypes)row["VALUE_TYPE_ID"];
                    desc.PointNumber = (int)row["POINT_NUMBER"];
                    desc.DirectionChannel = Convert.ToUInt16(row["DIRECTION_TYPE_ID"].ToString());

                    desc.BandType = (BandTypes)row["BAND_TYPE_ID"];
                    desc.HighBandRange = Convert.ToSingle(row["HIGH_BAND_RANGE"].ToString());
                    desc.LowBandRange = Convert.ToSingle(row["LOW_BAND_RANGE"].ToString());

                    desc.Koefficient = Convert.ToSingle(row["KOEFFICIENT"].ToString());
                    // For 64-bit relative bands, TachoParamReference also comes from
                    // ROTATION_NUMBER. It becomes the tachoTag that a file relative band must
                    // carry.
                    desc.TachoParamReference = Convert.ToInt32(row["ROTATION_NUMBER"].ToString());

                    parameterDescriptors.Add(desc.OrderNumber, desc);
                }
            }

            using (SqlCommand getPhases = new SqlCommand(
                TrendsCacheRT.QueryGetPhases64, connection))
            {
                getPhases.CommandTimeout = 0;
                getPhases.Parameters.AddWithValue("@MACHINE_ID", machineID);
                getPhases.Parameters.AddWithValue("@FAMILY_ID", familyInfo.FamilyId);

                SqlDataAdapter adapter = new SqlDataAdapter(getPhases);
                DataSet dataSet = new DataSet();
                adapter.Fill(dataSet);

                for (int i = 0; i < dataSet.Tables[0].Rows.Count; i++)
                {
                    DataRow row = dataSet.Tables[0].Rows[i];

                    FamilyParameterDescriptor desc = new FamilyParameterDescriptor();

                    desc.OrderNumber = Convert.ToInt32(row["ORDER_NUMBER"].ToString());
                    desc.PointID = new Guid(row["POINT_ID"].ToString());
                    desc.ChannelSettingID = new Guid(row["CHANNEL_SETTING_ID"].ToString());
                    desc.ValueType = (ValueTypes)row["VALUE_TYPE_ID"];
                    desc.PointNumber = (int)row["POINT_NUMBER"];
                    // DIRECTION_TYPE_ID is passed to Convert.ToUInt16 directly here rather than
                    // through ToString. Both forms accept a numeric column.
                    desc.DirectionChannel = Convert.ToUInt16(row["DIRECTION_TYPE_ID"]);

                    desc.BandType = (BandTypes)row["BAND_TYPE_ID"];
                    desc.HighBandRange = Convert.ToSingle(row["HIGH_BAND_RANGE"].ToString());
                    desc.LowBandRange = Convert.ToSingle(row["LOW_BAND_RANGE"].ToString());

                    desc.Koefficient = Convert.ToSingle(row["KOEFFICIENT"].ToString());
                    desc.TachoParamReference = Convert.ToInt32(row["ROTATION_NUMBER"].ToString());

                    parameterDescriptors.Add(desc.OrderNumber, desc);
                }
            }

            // Descriptors from all seven groups come back in one sorted map keyed by order number,
            // which is the key GetFamilyTags stores as the value in its result.
            return parameterDescriptors;
        }

        /// <summary>
        /// Получить множество тэгов и индексов, соотв. параметрам вибр. семейства, из файла измерений (32 bit)
        /// </summary>
        /// <param name="trendFile">Файл измерений</param>
        /// <param name="parameters">Параметры</param>
        /// <returns>Тэги параметров и их индекс в данном вибр. семействе</returns>
        static SortedDictionary<int, UInt32> FindParametersInFile(
            Astd3TndFile trendFile,
            SortedDictionary<int, FamilyParameterDescriptor> parameters)
        {
            // Keys are family order numbers and values are 32-bit tags. The loop goes trend by
            // trend, and each trend is given to at most one parameter: the one with the lowest
            // order number among those that match.
            SortedDictionary<int,UInt32> result =
                new SortedDictionary<int,UInt32>();

            for (UInt32 i = 0; i < trendFile.TrendMetaData.Length; i++)
            {
                // Collects the IDs of every ID link whose tag range covers this trend's tag. A
                // parameter matches only if both its ChannelSettingID and its PointID are among
                // them.
                List<Guid> idsForTrend = GetIDsForTrendIndex(trendFile, i);

                foreach (KeyValuePair<int, FamilyParameterDescriptor> current in parameters)
                {
                    if (current.Value.ValueType != ValueTypes.Formula) // это нельзя обрабатывать на 32 битных файлов данных
                    {
                        if (idsForTrend.Contains(current.Value.ChannelSettingID)
                            && idsForTrend.Contains(current.Value.PointID)
                            && CompareTrendDescriptorAndFileTrend(current.Value, trendFile.TrendMetaData[i], trendFile))
                        {
                            // If the first matching parameter already has a trend, the break ends
                            // the search for this trend, so later parameters never see it. For
                            // each order number, the earliest trend in file order wins.
                            if (result.ContainsKey(current.Key))
                            {
                                break;
                            }

                            // The value stored is the trend's own 32-bit tag, which GetFamilyTags
                            // then uses as the result key.
                            result.Add(current.Key, trendFile.TrendMetaData[i].ParamTag.TagID);
                            break;    
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Получить множество тэгов и индексов, соотв. параметрам вибр. семейства, из файла измерений (64 bit)
        /// </summary>
        /// <param name="trendFile">Файл измерений</param>
        /// <param name="parameters">Семейство параметров</param>
        /// <returns>Тэги параметров и их индекс в данном вибр. семействе</returns>
        static SortedDictionary<int, long> FindParametersInFile64(
            Astd3TndFile3 trendFile,
            Boolean isFileFormulas,
            SortedDictionary<int, FamilyParameterDescriptor> parameters)
        {
            SortedDictionary<int, long> result =
                new SortedDictionary<int, long>();

            // Runs the other way round from the 32-bit version: parameter by parameter across all
            // trends. In a formulas file only Formula descriptors are tried, and otherwise only
            // non-formula ones. Example: a Formula descriptor with isFileFormulas false is
            // skipped.
            foreach (KeyValuePair<int, FamilyParameterDescriptor> current in parameters)
            {
                Boolean isFormula = current.Value.ValueType == ValueTypes.Formula;

                if (isFormula != isFileFormulas)
                {
                    continue;
                }

                for (int i = 0; i < trendFile.TrendCount; i++)
                {
                    // The ContainsKey check keeps the first matching trend index for each
                    // parameter. One trend can still be matched by several parameters.
                    if (CompareTrendDescriptorAndFileTrend64(current.Value, i, trendFile) && !result.ContainsKey(current.Key))
                    {
                        result.Add(current.Key, trendFile.ParamTags[i].Tag64.TagID);
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Получает множество ID в файле, где в их диапазонах содержится заданный тэг
        /// </summary>
        /// <param name="trendFile">Файл измерений</param>
        /// <param name="trendIndex">Индекс тренда в файле измерений</param>
        static List<Guid> GetIDsForTrendIndex(
            Astd3TndFile trendFile,
            UInt32 trendIndex)
        {
            List<Guid> result = new List<Guid>();
            UInt32 fileTag = trendFile.TrendMetaData[trendIndex].ParamTag.TagID;

            // The range test includes both ends, so a link spanning tags 100–199 covers tags 100
            // and 199. Overlapping links each add their ID, so an ID can appear more than once.
            foreach (IASTD3IDTagLink idLink in trendFile.IDLinks)
            {
                if (idLink.BeginTag.TagID <= fileTag && idLink.EndTag.TagID >= fileTag)
                {
                    result.Add(idLink.ID);
                }
            }

            // An empty list means no link covers the tag, so no parameter can match this trend in
            // FindParametersInFile.
            return result;
        }


        /// <summary>
        /// Проверяет совпадает ли декскриптор тренда из БД и из файла
        /// </summary>
        /// <param name="paramDecriptor">Декскриптор тренда из БД</param>
        /// <param name="fileTrendDescriptor">Декскриптор тренда из файла</param>
        /// <returns>true - совпадает</returns>
        static bool CompareTrendDescriptorAndFileTrend(FamilyParameterDescriptor paramDecriptor,
            IParamASTD3Data fileTrendDescriptor, IASTD3TndFile trendFile)
        {
            // если это отн. вибро описание из БД - не нужно обрабатывать тренды напряжения
            if (paramDecriptor.ValueType == ValueTypes.RelativeVibro)
            {
                // The candidate trend matches when any relative band in the file equals the
                // descriptor's band and names the candidate's tag as its phase tag. The
                // RelativeVibro case ends here with true or false and never reaches the checks
                // below.
                foreach (IParamASTD3Data currentTrend in trendFile.TrendMetaData)
                {
                    if (!(currentTrend is IRelBandASTD3Data))
                    {
                        continue;
                    }

                    IRelBandASTD3Data relBandData = currentTrend as IRelBandASTD3Data;

                    // Band limits are compared by absolute value with AccuracyEquals, so their
                    // sign is ignored, while the multiplier is compared without Abs.
                    // TachoChannelNumber is compared with TachoParamReference as is, whereas the
                    // remainder-band check below adds one.
                    if (relBandData.RBProperties.BandType == paramDecriptor.BandType
                        && Math.Abs(relBandData.RBProperties.LowBandRange).AccuracyEquals(Math.Abs(paramDecriptor.LowBandRange))
                        && Math.Abs(relBandData.RBProperties.HighBandRange).AccuracyEquals(Math.Abs(paramDecriptor.HighBandRange))
                        && relBandData.RBProperties.Multiplier.AccuracyEquals(paramDecriptor.Koefficient)
                        && relBandData.TachoChannelNumber == paramDecriptor.TachoParamReference
                        && relBandData.PhaseTag != null && relBandData.PhaseTag.TagID == fileTrendDescriptor.ParamTag.TagID)
                    {
                        return true;
                    }
                }

                return false;
            }

            // A tacho descriptor matches the trend whose tag equals ChannelNumber plus 205.
            // Example: stored channel 2 becomes ChannelNumber 1, which matches tag 206.
            if (paramDecriptor.SignalType == SignalTypes.Tacho 
                && paramDecriptor.ChannelNumber + 205 == fileTrendDescriptor.ParamTag.TagID)
            {
                return true;
            }

            // A SAU descriptor matches any trend that passed the caller's point and channel ID
            // filter. No tag comparison is made here.
            if (paramDecriptor.SignalType == SignalTypes.SAU)
            {
                return true;
            }

            // A raw signal type value of -1 matches the trend whose tag equals ChannelNumber plus
            // 400. Example: ChannelNumber 0 matches tag 400.
            if ((int)paramDecriptor.SignalType == -1 && paramDecriptor.ChannelNumber + 400 == fileTrendDescriptor.ParamTag.TagID)
            {
                return true;
            }

            // также вибро-станции являются вибро семейством. им нельзя отфильтровать
            // понять что имеено это станция можно только если рассмотреть тэг файла измерений, где хранится Nвибро станции
            if (!RTTagConverter.IsTagVibroChannelParam((int)fileTrendDescriptor.ParamTag.TagID))
            {
                // Past this point only trends whose tag RTTagConverter classifies as a
                // vibro-channel parameter can match.
                return false;
            }

            // pre check: чтобы понять соотв. ли параметр совершенно не нужна информация о полосах.
            // достаточно лишь подходящего типа + если полоса - сравнить точки выделения полос

            Boolean isSimpleParamType = 
                paramDecriptor.ValueType == ValueTypes.Vibro ||
                paramDecriptor.ValueType == ValueTypes.Spectrum ||
                paramDecriptor.ValueType == ValueTypes.SubHarmSpectrum ||
                paramDecriptor.ValueType == ValueTypes.Range;

            // Vibro, Spectrum, SubHarmSpectrum and Range descriptors match on value type alone
            // when the file trend carries no band data. A trend with band data falls through to
            // the band comparisons below.
            if (paramDecriptor.ValueType == fileTrendDescriptor.PProperties.ParameterValueType)
            {
                if (isSimpleParamType)
                {
                    // для простых информации о полосах нет, так что чекать ничего не нужно
                    if (!(fileTrendDescriptor is IBandASTD3Data))
                    {
                        return true;
                    }
                }
            }

            // теперь попытаемся найти параметр из описания семейства в одной из полос, согласно файлу измерений
            if (fileTrendDescriptor is IRelBandASTD3Data)
            {
                // The branches are else-if, so a trend that is a relative band is only checked as
                // a relative band, even if it also implements the remainder-band or plain-band
                // interfaces.
                IRelBandASTD3Data relBandData = fileTrendDescriptor as IRelBandASTD3Data;

                if (Math.Abs(relBandData.RBProperties.HighBandRange).AccuracyEquals(Math.Abs(paramDecriptor.HighBandRange))
                    && Math.Abs(relBandData.RBProperties.LowBandRange).AccuracyEquals(Math.Abs(paramDecriptor.LowBandRange))
                    && relBandData.RBProperties.Multiplier.AccuracyEquals(paramDecriptor.Koefficient)
                    && relBandData.RBProperties.BandType == paramDecriptor.BandType
                    && relBandData.TachoChannelNumber == paramDecriptor.TachoParamReference
                    && relBandData.BProperties.ParameterValueType == paramDecriptor.ValueType)
                {
                    return true;
                }
            }
            else if (fileTrendDescriptor is IRemainBandASTD3Data && paramDecriptor.CuttingRelBands != null)
            {
                // For a remainder band, the limits and value type must match first. Then every
                // band excluded in the file must have a counterpart in CuttingRelBands. Example:
                // the file excludes bands A and B and the database lists only A, so B finds no
                // counterpart and the result is false. Extra database bands with no file
                // counterpart do not cause a mismatch.
                IRemainBandASTD3Data remBandData = fileTrendDescriptor as IRemainBandASTD3Data;

                if (Math.Abs(remBandData.BProperties.LowBandRange).AccuracyEquals(Math.Abs(paramDecriptor.LowBandRange))
                    && Math.Abs(remBandData.BProperties.HighBandRange).AccuracyEquals(Math.Abs(paramDecriptor.HighBandRange))
                    && remBandData.BProperties.ParameterValueType == paramDecriptor.ValueType)
                {
                    foreach (IRelativeBandProperties relBand in remBandData.Bands)
                    {
                        // ok stays true only while no cutting band has matched this file band.
                        // Finding a match sets it false and moves on to the next file band.
                        bool ok = true;
                        foreach (FamilyParameterDescriptor currentDesc in paramDecriptor.CuttingRelBands)
                        {
                            // The database TachoParamReference must equal the file band's
                            // TachoChannelNumber plus one. Example: file channel 0 matches
                            // reference 1.
                            if (Math.Abs(currentDesc.HighBandRange).AccuracyEquals(Math.Abs(relBand.RelProperties.HighBandRange))
                                && Math.Abs(currentDesc.LowBandRange).AccuracyEquals(Math.Abs(relBand.RelProperties.LowBandRange))
                                && currentDesc.Koefficient.AccuracyEquals(relBand.RelProperties.Multiplier)
                                && currentDesc.TachoParamReference == relBand.TachoChannelNumber + 1
                                && currentDesc.ValueType == relBand.RelProperties.ParameterValueType)
                            {
                                ok = false;
                                break;
                            }
                        }

                        if (ok)
                        {
                            return false;
                        }
                    }

                    // An empty Bands collection in the file passes immediately once the limits and
                    // value type match.
                    return true;
                }
            }
            else if (fileTrendDescriptor is IBandASTD3Data && paramDecriptor.CuttingRelBands == null)
            {
                // A plain band matches only descriptors without CuttingRelBands, so remainder-band
                // descriptors never match a plain band.
                IBandASTD3Data bandData = fileTrendDescriptor as IBandASTD3Data;

                if (Math.Abs(bandData.BProperties.LowBandRange).AccuracyEquals(Math.Abs(paramDecriptor.LowBandRange))
                    && Math.Abs(bandData.BProperties.HighBandRange).AccuracyEquals(Math.Abs(paramDecriptor.HighBandRange))
                    && bandData.BProperties.ParameterValueType == paramDecriptor.ValueType)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Проверяет совпадает ли декскриптор тренда из БД и из файла (64 bit)
        /// </summary>
        /// <param name="paramDecriptor">Декскриптор тренда из БД</param>
        /// <param name="fileTrendIndex">Индекс тренда в файле</param>
        /// <param name="trendFile">Файл измерений</param>
        /// <returns>true - совпадает</returns>
        static bool CompareTrendDescriptorAndFileTrend64(FamilyParameterDescriptor paramDecriptor,
            int fileTrendIndex, Astd3TndFile3 trendFile)
        {
            // The candidate's trend descriptor is read once, for the signal-type check and the
            // band checks. RelativeVibro instead scans every trend itself.
            ITrendDescriptor3 trendDescriptor = trendFile.GetTrendDescriptor(fileTrendIndex);

            // Three reference tags are built up front: tachoTag from TachoParamReference, and
            // tachoChannelTag and regimeTag from PointNumber. The values are cast to ushort
            // without overflow checking, so -1 becomes 65535.
            long tachoTag = TagConverter.MakeTachoParameterIntTag((ushort)paramDecriptor.TachoParamReference, ParameterTagIDs.tidParameterValue);
            long tachoChannelTag = TagConverter.MakeTachoParameterIntTag((ushort)paramDecriptor.PointNumber, ParameterTagIDs.tidParameterValue);
            long regimeTag = TagConverter.MakeRegimeParameterIntTag((ushort)paramDecriptor.PointNumber, ParameterTagIDs.tidParameterValue);

            // если это отн. вибро описание из БД - не нужно обрабатывать тренды напряжения
            if (paramDecriptor.ValueType == ValueTypes.RelativeVibro)
            {
                // Scans the whole file like the 32-bit version. Here BandType comes from
                // BProperties, the tacho is compared as a tag, and the phase tag is also split to
                // check point and direction.
                for (int i = 0; i < trendFile.TrendCount; i++)
                {
                    IRelBandDescriptor3 relBandData = trendFile.GetTrendDescriptor(i) as IRelBandDescriptor3;

                    if (relBandData == null)
                    {
                        continue;
                    }

                    if (relBandData.BProperties.BandType == paramDecriptor.BandType
                        && Math.Abs(relBandData.BProperties.LowBandRange).AccuracyEquals(Math.Abs(paramDecriptor.LowBandRange))
                        && Math.Abs(relBandData.BProperties.HighBandRange).AccuracyEquals(Math.Abs(paramDecriptor.HighBandRange))
                        && relBandData.RBProperties.Multiplier.AccuracyEquals(paramDecriptor.Koefficient)
                        && relBandData.TachoParameterTag.TagID == tachoTag)
                    {
                        UInt16 pointNumber = 0;
                        ParameterTagIDs parameterTag = ParameterTagIDs.Unknown;
                        byte directionNumber = 0;
                        byte coupleNumber = 0;

                        if (relBandData.PhaseTag != null)
                        {
                            TagConverter.SplitVibroParameterTag(relBandData.PhaseTag.TagID,
                                ref pointNumber, ref parameterTag, ref directionNumber, ref coupleNumber);

                            // The phase tag must equal the candidate's own tag. Its split point
                            // number and direction must equal the descriptor's PointNumber and
                            // DirectionChannel.
                            if (relBandData.PhaseTag.TagID == trendFile.ParamTags[fileTrendIndex].Tag64.TagID
                                && pointNumber == paramDecriptor.PointNumber
                                && directionNumber == paramDecriptor.DirectionChannel)
                            {
                                return true;
                            }
                        }
                    }
                }

                return false;
            }

            // A tacho descriptor matches the trend whose tag equals the tacho parameter tag built
            // from its PointNumber.
            if (paramDecriptor.SignalType == SignalTypes.Tacho && tachoChannelTag == trendFile.ParamTags[fileTrendIndex].Tag64.TagID)
            {
                return true;
            }

            // SAU here is stricter than in the 32-bit version. The file trend's SignalType must
            // also be SAU (compared as int), and its tag must equal regimeTag.
            if (paramDecriptor.SignalType == SignalTypes.SAU
                && (int)paramDecriptor.SignalType == (int)trendDescriptor.SignalType
                && regimeTag == trendFile.ParamTags[fileTrendIndex].Tag64.TagID)
            {
                return true;
            }

            // A raw signal type of -1 also matches through regimeTag, without any signal type
            // check on the file side.
            if ((int)paramDecriptor.SignalType == -1 && regimeTag == trendFile.ParamTags[fileTrendIndex].Tag64.TagID)
            {
                return true;
            }

            // также вибро-станции являются вибро семейством. им нельзя отфильтровать
            // понять что имелось ввиду станция можно только если рассмотреть тэг файла измерений, где хранится Nвибро станции   
            UInt16 currentPointNumber = 0;
            ParameterTagIDs currentParameterTag = ParameterTagIDs.Unknown;
            byte currentDirectionNumber = 0;
            byte currentCoupleNumber = 0;
            // A tag that does not split as a vibro parameter tag cannot match any of the remaining
            // checks.
            if (!TagConverter.SplitVibroParameterTag(trendFile.ParamTags[fileTrendIndex].Tag64.TagID,
                ref currentPointNumber, ref currentParameterTag, ref currentDirectionNumber, ref currentCoupleNumber))
            {
                return false;
            }

            // The candidate must split to the descriptor's point and direction, with
            // ParameterTagIDs.Unknown as its parameter part. Any other parameter part is rejected
            // before the band checks.
            if (currentPointNumber != paramDecriptor.PointNumber
                || currentParameterTag != ParameterTagIDs.Unknown
                || currentDirectionNumber != paramDecriptor.DirectionChannel)
            {
                return false;
            }

            // pre check: чтобы понять соотв. ли параметр совершенно не нужна информация о полосах.
            // достаточно лишь подходящего типа + если полоса - сравнить точки выделения полос

            Boolean isSimpleParamType =
                paramDecriptor.ValueType == ValueTypes.Vibro ||
                paramDecriptor.ValueType == ValueTypes.Spectrum ||
                paramDecriptor.ValueType == ValueTypes.Range ||
                paramDecriptor.ValueType == ValueTypes.SubHarmSpectrum ||
                paramDecriptor.ValueType == ValueTypes.SubHarmRange;

            // The simple types match on value type alone when the trend has no band descriptor.
            // Compared with the 32-bit list, SubHarmRange is added.
            if (paramDecriptor.ValueType == trendDescriptor.PProperties.ParameterValueType)
            {
                if (isSimpleParamType)
                {
                    // для простых информации о полосах нет, так что чекать ничего не нужно
                    if (!(trendDescriptor is IBandDescriptor3))
                    {
                        return true;
                    }
                }
            }

            // теперь попытаемся найти параметр из описания семейства в одной из полос, согласно файлу измерений
            if (trendDescriptor is IRelBandDescriptor3)
            {
                // For 64-bit relative bands, the tacho is checked by comparing the band's
                // TachoParameterTag with tachoTag.
                IRelBandDescriptor3 relBandData = trendDescriptor as IRelBandDescriptor3;

                if (Math.Abs(relBandData.RBProperties.HighBandRange).AccuracyEquals(Math.Abs(paramDecriptor.HighBandRange))
                    && Math.Abs(relBandData.RBProperties.LowBandRange).AccuracyEquals(Math.Abs(paramDecriptor.LowBandRange))
                    && relBandData.RBProperties.Multiplier.AccuracyEquals(paramDecriptor.Koefficient)
                    && relBandData.RBProperties.BandType == paramDecriptor.BandType
                    && relBandData.TachoParameterTag.TagID == tachoTag
                    && relBandData.BProperties.ParameterValueType == paramDecriptor.ValueType)
                {
                    return true;
                }
            }
            else if (trendDescriptor is IRemaiderBandDescriptor3 && paramDecriptor.CuttingRelBands != null)
            {
                // Each excluded band must find a cutting band with matching limits, multiplier and
                // tacho tag, the tag being built from the cutting band's TachoParamReference.
                // Unlike the 32-bit check, value types are not compared per band.
                IRemaiderBandDescriptor3 remBandData = trendDescriptor as IRemaiderBandDescriptor3;

                if (Math.Abs(remBandData.BProperties.LowBandRange).AccuracyEquals(Math.Abs(paramDecriptor.LowBandRange))
                    && Math.Abs(remBandData.BProperties.HighBandRange).AccuracyEquals(Math.Abs(paramDecriptor.HighBandRange))
                    && remBandData.BProperties.ParameterValueType == paramDecriptor.ValueType)
                {
                    foreach (IRelBandDescriptor3 relBand in remBandData.ExcludedBands)
                    {
                        bool ok = true;
                        foreach (FamilyParameterDescriptor currentDesc in paramDecriptor.CuttingRelBands)
                        {
                            if (Math.Abs(currentDesc.HighBandRange).AccuracyEquals(Math.Abs(relBand.RBProperties.HighBandRange))
                                && Math.Abs(currentDesc.LowBandRange).AccuracyEquals(Math.Abs(relBand.RBProperties.LowBandRange))
                                && currentDesc.Koefficient.AccuracyEquals(relBand.RBProperties.Multiplier)
                                && TagConverter.MakeTachoParameterIntTag((ushort)currentDesc.TachoParamReference, ParameterTagIDs.tidParameterValue) == relBand.TachoParameterTag.TagID)
                            {
                                ok = false;
                                break;
                            }
                        }

                        if (ok)
                        {
                            return false;
                        }
                    }

                    return true;
                }
            }
            else if (trendDescriptor is IBandDescriptor3 && paramDecriptor.CuttingRelBands == null)
            {
                // Plain bands are tried only for descriptors without CuttingRelBands, the same
                // rule as in the 32-bit version.
                IBandDescriptor3 bandData = trendDescriptor as IBandDescriptor3;

                if (Math.Abs(bandData.BProperties.LowBandRange).AccuracyEquals(Math.Abs(paramDecriptor.LowBandRange))
                    && Math.Abs(bandData.BProperties.HighBandRange).AccuracyEquals(Math.Abs(paramDecriptor.HighBandRange))
                    && bandData.BProperties.ParameterValueType == paramDecriptor.ValueType)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Сортирует список описаний тренд-параметров относительно тэгов и устройств в которых они содержаться 
        /// </summary>
        static void SortFamilyParameterDescriptorsList(List<TrendsFileFamilyParameterDescriptorBase> descriptors)
        {
            // An empty list returns unchanged. Otherwise the type of the first element picks the
            // algorithm, and the 32-bit branch casts every element, so the list must hold only
            // 32-bit descriptors.
            if (descriptors.Count == 0)
            {
                return;
            }

            if (descriptors[0] is TrendsFileFamilyParameterDescriptor32)
            {
                // сортируем через пузырек относительно устройства
                for (int i = 0; i < descriptors.Count - 1; i++)
                {
                    for (int j = i + 1; j < descriptors.Count; j++)
                    {
                        if ((((TrendsFileFamilyParameterDescriptor32)descriptors[i]).DeviceID > ((TrendsFileFamilyParameterDescriptor32)descriptors[j]).DeviceID))
                        {
                            TrendsFileFamilyParameterDescriptor32 tmp = (TrendsFileFamilyParameterDescriptor32)descriptors[i];
                            descriptors[i] = descriptors[j];
                            descriptors[j] = tmp;
                        }
                    }
                }

                // сортируем через пузырек в каждой группе относительно тэга
                for (int startGroup = 0, endGroup = 0; endGroup + 1 < descriptors.Count; )
                {
                    // The bounds test comes before the indexer, so reaching the end of the list
                    // stops the scan without indexing past it.
                    while (descriptors.Count > endGroup
                            && ((TrendsFileFamilyParameterDescriptor32)descriptors[startGroup]).DeviceID == ((TrendsFileFamilyParameterDescriptor32)descriptors[endGroup]).DeviceID)
                    {
                        endGroup++;
                    }

                    for (int i = startGroup; i < endGroup - 1; i++)
                    {
                        for (int j = i + 1; j < endGroup; j++)
                        {
                            if ((((TrendsFileFamilyParameterDescriptor32)descriptors[i]).TagID > ((TrendsFileFamilyParameterDescriptor32)descriptors[j]).TagID))
                            {
                                TrendsFileFamilyParameterDescriptor32 tmp = (TrendsFileFamilyParameterDescriptor32)descriptors[i];
                                descriptors[i] = descriptors[j];
                                descriptors[j] = tmp;
                            }
                        }
                    }

                    // The next group starts where this one ended. The for header then decides
                    // whether at least two elements remain.
                    startGroup = endGroup;
                }
            }
            else if (descriptors[0] is TrendsFileFamilyParameterDescriptor64)
            {
                // 64-bit lists use List.Sort with no comparer, so the order comes from the 64-bit
                // descriptor's own IComparable implementation.
                descriptors.Sort();
            } 
        }

        /// <summary>
        /// Разделяем список описаний параметров (c одиним значением UnitType)  
        /// физически не более 32 тренд-параметров, согласно одному описанию единице измерения
        /// Добавляем разделенное описание в список вибро-семейств
        /// </summary>
        /// <param name="families"> семейства, в которых измерения c тегами в БД и соотв. данными из файла лежат в параметрах семейств</param>
        /// <param name="descriptors">описания целого множества тренд-параметров (c одиним значением UnitType)</param>
        /// <param name="preffix">Префикс имени семейства</param>
        /// <param name="connection">Подключение к БД</param>
        /// <param name="machineID">ID машины</param>
        private static void AddFamilyParameterDescriptorsToFamilies(ICollection<FamilyInfoCacheItem> families, ICollection<TrendsFileFamilyParameterDescriptorBase> descriptors, String preffix, SqlConnection connection, Guid machineID)
        {
            if (descriptors.Count == 0)
            {
                return;
            }

            // Descriptors are walked in sorted order and collected into a chunk. The chunk is
            // closed as soon as it holds 6 distinct unit types or 32 descriptors. Example: 40
            // descriptors of one unit give "prefix 1 32" and "prefix 33 40".
            List<UnitTypes> parameterUnitTypes = new List<UnitTypes>();
            List<TrendsFileFamilyParameterDescriptorBase> parameters = new List<TrendsFileFamilyParameterDescriptorBase>();
            // numbersCounter is the running position, within the whole list, of the next chunk's
            // first descriptor. Each call starts again at 1, so each format and kind is numbered
            // separately.
            int numbersCounter = 1;
            foreach (TrendsFileFamilyParameterDescriptorBase current in descriptors)
            {
                if (!parameterUnitTypes.Contains(current.UnitType))
                {
                    parameterUnitTypes.Add(current.UnitType);
                }

                parameters.Add(current);
                // The descriptor that brings the sixth distinct unit type is included before the
                // chunk closes, so a chunk never holds more than 6 unit types.
                if (parameterUnitTypes.Count == 6 || parameters.Count == 32)
                {
                    // numbersCounter is passed by reference so the naming numbers continue across
                    // chunks. Each chunk gets its machine path through its own query.
                    FamilyInfoCacheItem info = GetFamilyParametersGroups(parameters, descriptors.Count, preffix, parameterUnitTypes.Count, ref numbersCounter);

                    GetFamilyInfoPathPart(connection, info, machineID);
                    families.Add(info);
                    parameterUnitTypes.Clear();
                    parameters.Clear();
                }
            }

            // Handles the final partial chunk. The two lists are filled and cleared together, so
            // parameters is non-empty whenever this runs and GetFamilyParametersGroups never gets
            // an empty list from here.
            if (parameterUnitTypes.Count != 0 || parameters.Count != 0)
            {
                FamilyInfoCacheItem info = GetFamilyParametersGroups(parameters, descriptors.Count, preffix, parameterUnitTypes.Count, ref numbersCounter);

                GetFamilyInfoPathPart(connection, info, machineID);
                families.Add(info);
                parameterUnitTypes.Clear();
                parameters.Clear();

            }
        }

        /// <summary>
        /// Преобразовывает список внутресемейтсвенных описаний .TND .TND64 файлов в описание вибро-семейства
        /// </summary>
        /// <param name="familyTrends">описание .TND .TND64 файлов измерений </param>
        /// <returns>группа параметров, попадающих в вибро семейство</returns>
        private static FamilyInfoCacheItem GetFamilyParametersGroups(ICollection<TrendsFileFamilyParameterDescriptorBase> familyTrends, int totalTrends, String prefix, int unitsCount,
            ref int numbersCounter)
        {
            // An empty collection returns null. AddFamilyParameterDescriptorsToFamilies never
            // passes one.
            if (familyTrends.Count == 0)
            {
                return null;
            }

            FamilyInfoCacheItem result = new FamilyInfoCacheItem();
            // The bare prefix is used only when the chunk is the whole list, starts at number 1,
            // holds at most 32 descriptors and has at most 4 unit types. Otherwise the name adds
            // the first and last running numbers. Example: 10 descriptors with 5 unit types form
            // one chunk, but 5 > 4 gives "prefix 1 10".
            result.Name = (numbersCounter == 1 && familyTrends.Count <= 32 && unitsCount <= 4 && totalTrends == familyTrends.Count)
                ? prefix : prefix + " " + numbersCounter + " " + (numbersCounter + familyTrends.Count - 1);
            // The descriptors are copied into a new list because the caller clears its chunk list
            // right after this call. Keeping the caller's list would leave the filter empty.
            IList<TrendsFileFamilyParameterDescriptorBase> fileFamilyDescriptors = new List<TrendsFileFamilyParameterDescriptorBase>(familyTrends.Count);
            foreach (TrendsFileFamilyParameterDescriptorBase currentTemplate in familyTrends)
            {
                fileFamilyDescriptors.Add(currentTemplate);
            }
            
            result.TrendsFileFamilyParameterDescriptorsFilter = fileFamilyDescriptors;
            // The TrendsFileFilter type makes GetFamilyTags match trends through this stored
            // descriptor list rather than by name or database ID.
            result.FamilyType = FamilyTypes.TrendsFileFilter;
            // Advances the running number by the chunk size, so the next chunk's name starts just
            // after this chunk's last number.
            numbersCounter += familyTrends.Count;

            return result;
        }

        /// <summary>
        /// Тэги параметров в файлах 32 и 64 bit, зарезервированные для вибро-станций
        /// </summary>
        private static readonly long[] s_DiscreteMachineFamilyTags32 = new long[]
        {
            201L,
            202L
        };

        /// <summary>
        /// The 64-bit counterpart of the 32-bit array above, built with MakeMachineIntTag and a
        /// second argument of 0. GetFamilyTags appends these tags at indices 0 and 1 to every
        /// result for a 64-bit file. Static initializers run before the first use of the class, so
        /// both arrays are filled before GetFamilyTags reads them.
        /// </summary>
        private static readonly long[] s_DiscreteMachineFamilyTags64 = new long[]
        {
            TagConverter.MakeMachineIntTag(MachineTagIDs.DiscretMachine64, 0),
            TagConverter.MakeMachineIntTag(MachineTagIDs.ExtendedDiscretMachine64, 0)
        };
    }
}
