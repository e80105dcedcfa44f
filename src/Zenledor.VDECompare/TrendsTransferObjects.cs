/*
 * Carries a trend, a series of float values with timestamps plus the header describing its machine
 * and parameter, in a serializable object, and loads it into, removes it from and reads it back
 * from a COM TrendsView control. TndVODataLoader turns each TrendTransferDO into a COM Trend and
 * puts it into the control's one family, creating the family on the first load. It also records
 * the trend's unit group in the family's unit array, which holds at most four groups. Two
 * dictionaries, keyed by descriptor and by the backslash-joined trend name, track what was loaded
 * and are changed together with the control. The current trend is known only from the name stored
 * by TrendDataChangeEventHandler, and LoadLocalizationData should run before the first family is
 * built because CreateFamily writes its strings into the headers.
 */
#region Using Directives

using System;

using Zenledor.DomainObjects;
using Zenledor.VDECommon;
using System.Runtime.InteropServices;

#endregion
#pragma warning disable 4014
namespace Zenledor.VDECompare
{
    /// <summary>
    /// Объект для передачи тренда по Сети
    /// </summary>
    [Serializable]
    public class TrendTransferDO
    {
        /// <summary>
        /// Дескриптор тренда
        /// </summary>
        public TrendDescriptor TrendDescriptor
        {
            // There is no setter: the descriptor is created with the object and callers fill its
            // fields in place, as ExtractTrendsData does.
            get { return m_TrendDescriptor; }
        }

        /// <summary>
        /// Заголовок тренда
        /// </summary>
        public MachineParameterInfo TrendHeader
        {
            // Also created with the object and filled in place; TndVODataLoader.TrendInfo keeps a
            // reference to this same header instance.
            get { return m_TrendHeader; }
        }

        /// <summary>
        /// Значения тренда
        /// </summary>
        public TrendOneValue[] TrendData
        {
            // TrendData starts null, and CreateTrend reads its Length, so it must be assigned
            // before the object is loaded into the view.
            get { return m_TrendData; }
            set { m_TrendData = value; }
        }

        #region Стуктуры и поля

        /// <summary>
        /// Trend header: Machine and MachineModel can be replaced, while MachinePath and
        /// ParameterInfo can only be filled through their own setters.
        /// </summary>
        [Serializable]
        public class MachineParameterInfo
        {
            public Machine Machine
            {
                get { return m_Machine; }
                set { m_Machine = value; }
            }

            public MachineModel MachineModel
            {
                get { return m_MachineModel; }
                set { m_MachineModel = value; }
            }

            public MachinePath MachinePath
            {
                get { return m_MachinePath; }
            }

            public ParameterInfo ParameterInfo
            {
                get { return m_ParameterInfo; }
            }

            // Инициализируется при создании объекта для пердачи
            private Machine m_Machine = new Machine();
            private MachineModel m_MachineModel = new MachineModel();
            private MachinePath m_MachinePath = new MachinePath();
            private ParameterInfo m_ParameterInfo = new ParameterInfo();
        }

        /// <summary>
        /// The three names become the first three backslash-separated parts of the trend name built
        /// in CreateTrend; the numbers are only carried along.
        /// </summary>
        [Serializable]
        public class MachinePath
        {
            public string OrganizationName
            {
                get { return m_OrganizationName; }
                set { m_OrganizationName = value; }
            }
            public uint OrganizationNumber
            {
                get { return m_OrganizationNumber; }
                set { m_OrganizationNumber = value; }
            }
            public string PlantName
            {
                get { return m_PlantName; }
                set { m_PlantName = value; }
            }
            public uint PlantNumber
            {
                get { return m_PlantNumber; }
                set { m_PlantNumber = value; }
            }
            public string WorkShopName
            {

                get { return m_WorkShopName; }
                set { m_WorkShopName = value; }
            }
            public uint WorkShopNumber
            {
                get { return m_WorkShopNumber; }
                set { m_WorkShopNumber = value; }
            }

            // Информация о пути до машины
            private string m_OrganizationName;
            private uint m_OrganizationNumber;
            private string m_PlantName;
            private uint m_PlantNumber;
            private string m_WorkShopName;
            private uint m_WorkShopNumber;
        }

        /// <summary>
        /// UnitType is turned into the unit group id used in the family's unit array, and
        /// ParamRegions supplies the alarm and warning limits of the tag header.
        /// </summary>
        [Serializable]
        public class ParameterInfo
        {
            public string Name
            {
                get { return m_Name; }
                set { m_Name = value; }
            }
            public string UnitName
            {
                get { return m_UnitName; }
                set { m_UnitName = value; }
            }
            public UnitTypes UnitType
            {
                get { return m_UnitType; }
                set { m_UnitType = value; }
            }
            public ParamRegionProperties ParamRegions
            {
                get { return m_ParamRegions; }
                set { m_ParamRegions = value; }
            }

            // Информация о параметре
            private string m_Name;
            private string m_UnitName;
            private UnitTypes m_UnitType;
            private ParamRegionProperties m_ParamRegions;
        }

        /// <summary>
        /// One trend point: Val is the parameter value and Arg its time, sent to the control as a
        /// UTC FILETIME.
        /// </summary>
        [Serializable]
        public struct TrendOneValue
        {
            public float Val;
            public DateTime Arg;
        }

        /// <summary>
        /// Value used as the key of the loader's descriptor map, so it decides whether a trend
        /// counts as already loaded.
        /// </summary>
        private TrendDescriptor m_TrendDescriptor = new TrendDescriptor();
        private MachineParameterInfo m_TrendHeader = new MachineParameterInfo();
        private TrendOneValue[] m_TrendData;

        #endregion
    }

    /// <summary>
    /// Класс-загрузчик тренда в TrendView
    /// </summary>
    internal class TndVODataLoader
    {
        #region Свойства
        /// <summary>
        /// Counts the trends this loader recorded, not the trends the control actually holds.
        /// </summary>
        public int TrendsCount
        {
            get { return m_MapOfTrendsByDescriptor.Count; }
        }
        #endregion

        #region Заполнение данными TrendView
        /// <summary>
        /// Returns false and leaves the control alone when the descriptor is already loaded; it
        /// also returns false, and records nothing, when the family already has four unit groups
        /// and this trend's unit is new.
        /// </summary>
        public bool LoadTrendToTrendsView(TrendTransferDO tdo,
            ASTD_TrendsView.TrendsViewX tvo)
        {
            TrendInfo trendInfo;
            if (m_MapOfTrendsByDescriptor.TryGetValue(tdo.TrendDescriptor,
                out trendInfo))
            {
                return false; // Уже был загружен ранее
            }

            // Создаем тренд и сопутсвующие структуры
            ASTD_TrendsView.Trend trend;
            int nTrendId;
            string trendName;
            // Builds the COM trend, takes a new id from the static counter and produces the
            // backslash-joined name used by the name map.
            CreateTrend(out trend, out nTrendId, out trendName, tdo);

            // Загружаем тренд
            ASTD_TrendsView.ITrendsFamily itf =
                (ASTD_TrendsView.ITrendsFamily)tvo;
            Object fdo;
            // A null family means the control is empty, so a new family is created with this
            // trend's unit group and trend and then loaded in one call.
            itf.getFamily(out fdo);
            if (fdo == null) // Первый тренд
            {
                ASTD_TrendsView.FamilyData fd;
                CreateFamily(out fd);
                AddUnitTypeToFamily(ref fd, tdo); // Добавляем информацию о группе
                (fd as ASTD_TrendsView.IOLEFamilyData).AddTrend(trend);
                itf.loadFamily(fd);
                // Releases this side's reference to the COM wrapper once the control has been
                // given the family.
                Marshal.ReleaseComObject(fd);
            }
            else // Загружаем в существующую группу
            {
                ASTD_TrendsView.FamilyData fd =
                    fdo as ASTD_TrendsView.FamilyData;
                // With four different units already present a fifth unit is refused; a unit that
                // is already present always passes.
                if (!AddUnitTypeToFamily(ref fd, tdo)) // Добавляем информацию о группе
                {
                    return false; // Ошибка - переполнение информации о группах
                }
                // The trend is added through the control, not through the family object, after its
                // unit group is known to exist.
                itf.addTrend(trend);
                Marshal.ReleaseComObject(fdo);
            }
            Marshal.ReleaseComObject(trend);

            // Сохраняем в карту загруженных трендов
            trendInfo = new TrendInfo(nTrendId, tdo, trendName);
            // Both maps are written together; the name map lets the name from the trend-change
            // event resolve to this entry. A second trend with an equal name but a different
            // descriptor replaces the first in the name map.
            m_MapOfTrendsByName[trendName] = trendInfo;
            m_MapOfTrendsByDescriptor[tdo.TrendDescriptor] = trendInfo;

            return true;
        }

        /// <summary>
        /// Enumerates tdoList more than once, so it must yield the same items each time. Returns
        /// true only when every item was new; for three items of which one is already loaded,
        /// nLoadId is 2 and nItemCount 3, so the result is false.
        /// </summary>
        public bool LoadTrendSetToTrendsView(
            System.Collections.Generic.IEnumerable<TrendTransferDO> tdoList,
            ASTD_TrendsView.TrendsViewX tvo)
        {
            // The first pass only counts items so the three parallel arrays can be sized.
            int nItemCount = 0;
            foreach (var _ in tdoList)
            {
                ++nItemCount;
            }

            var trendSet = new ASTD_TrendsView.Trend[nItemCount];
            var trendInfoList = new TrendInfo[nItemCount];
            var tndoSet = new TrendTransferDO[nItemCount];

            // Создаем тренды и сопутсвующие структуры
            int nLoadId = 0;
            // Only descriptors missing from the map get a trend; slots are filled from index 0
            // upwards, so nLoadId is both the number created and the next free slot. A descriptor
            // listed twice is created twice, as the maps change only after loading.
            foreach (TrendTransferDO tdo in tdoList)
            {
                TrendInfo trendInfo;
                if (!m_MapOfTrendsByDescriptor.TryGetValue(tdo.TrendDescriptor,
                    out trendInfo))
                {
                    ASTD_TrendsView.Trend trend;
                    int nTrendId;
                    string trendName;
                    CreateTrend(out trend, out nTrendId, out trendName, tdo);
                    trendInfoList[nLoadId] = new TrendInfo(
                        nTrendId, tdo, trendName);
                    tndoSet[nLoadId] = tdo;
                    trendSet[nLoadId++] = trend;
                }
            }

            // Загружаем тренд
            ASTD_TrendsView.ITrendsFamily itf =
                (ASTD_TrendsView.ITrendsFamily)tvo;
            Object fdo;
            itf.getFamily(out fdo);
            if (fdo == null) // Первый тренд
            {
                ASTD_TrendsView.FamilyData fd;
                CreateFamily(out fd);
                // For a new family the unit group of every listed item is added, including items
                // that were already loaded, and the result of AddUnitTypeToFamily is not checked
                // here.
                foreach (TrendTransferDO tdo in tdoList)
                {
                    AddUnitTypeToFamily(ref fd, tdo); // Добавляем информацию о группе
                }
                for (int nInd = 0; nInd < nLoadId; ++nInd)
                {
                    fd.AddTrend(trendSet[nInd]);
                }
                itf.loadFamily(fd);
                Marshal.ReleaseComObject(fd);
            }
            else // Загружаем в существующую группу
            {
                ASTD_TrendsView.FamilyData fd =
                    fdo as ASTD_TrendsView.FamilyData;
                // In an existing family a trend is added only when its unit group is present or
                // still fits in the four slots.
                for (int nInd = 0; nInd < nLoadId; ++nInd)
                {
                    if (AddUnitTypeToFamily(ref fd, tndoSet[nInd])) // Добавляем информацию о группе
                    {
                        itf.addTrend(trendSet[nInd]);
                    }
                }
                Marshal.ReleaseComObject(fdo);
            }


            {
                // Сохраняем в карту загруженных трендов
                for (int nInd = 0; nInd < nLoadId; ++nInd)
                {
                    // Every created trend is recorded in both maps and its COM wrapper released,
                    // whether or not the branch above added it to the control.
                    TrendInfo trendInfo = trendInfoList[nInd];
                    m_MapOfTrendsByName[trendInfo.Name] = trendInfo;
                    m_MapOfTrendsByDescriptor[trendInfo.TrendDescriptor] = trendInfo;

                    Marshal.ReleaseComObject(trendSet[nInd]);
                }
            }

            // nLoadId counts created trends, so a refused unit group does not change the result.
            return nLoadId == nItemCount;
        }
        #endregion

        /// <summary>
        /// Deletes the tag by its stored id, then drops the unit group if no trend left in the
        /// family uses it, then forgets the trend; returns false only when the descriptor is
        /// unknown.
        /// </summary>
        public bool RemoveTrendFromTrendsView(TrendDescriptor td,
            ASTD_TrendsView.TrendsViewX tvo)
        {
            TrendInfo trendInfo;
            if (!m_MapOfTrendsByDescriptor.TryGetValue(td, out trendInfo))
            {
                return false; // Тренд не найден!
            }
            ASTD_TrendsView.ITrendsFamily itf =
                (ASTD_TrendsView.ITrendsFamily)tvo;
            // Ids from GetNewLongId are positive, so the unchecked cast keeps the value.
            itf.deleteTag(unchecked((uint)trendInfo.TrendId));
            Object fdo;
            itf.getFamily(out fdo);
            ASTD_TrendsView.FamilyData fd = fdo as ASTD_TrendsView.FamilyData;
            // Runs after deleteTag so that the removed trend no longer counts as a user of its
            // unit group.
            RemoveUnitTypeFromFamily(ref fd, trendInfo);
            m_MapOfTrendsByDescriptor.Remove(td);
            m_MapOfTrendsByName.Remove(trendInfo.Name);
            return true;
        }

        /// <summary>
        /// Batch removal: unknown descriptors are skipped and the result is true only when every
        /// listed descriptor was found. A descriptor listed twice is found once, since its entry is
        /// removed at once, so the result is false.
        /// </summary>
        public bool RemoveTrendSetFromTrendsView(
            System.Collections.Generic.IEnumerable<TrendDescriptor> tdList,
            ASTD_TrendsView.TrendsViewX tvo)
        {
            int nItemCount = 0;
            foreach (var _ in tdList)
            {
                ++nItemCount;
            }
            // The id array is sized from the count pass and receives one id per known descriptor.
            var idSet = new ASTD_TrendsView.TagID_Array();
            idSet.OLE_Alloc(nItemCount);
            var trendInfoList = new System.Collections.Generic.List<TrendInfo>(nItemCount);
            foreach (TrendDescriptor td in tdList)
            {
                TrendInfo trendInfo;
                if (m_MapOfTrendsByDescriptor.TryGetValue(td, out trendInfo))
                {
                    // The maps are updated while collecting ids, before the control deletes
                    // anything.
                    idSet.OLE_Add(unchecked((uint)trendInfo.TrendId));
                    m_MapOfTrendsByName.Remove(trendInfo.Name);
                    m_MapOfTrendsByDescriptor.Remove(td);

                    trendInfoList.Add(trendInfo);
                }
            }
            ASTD_TrendsView.ITrendsFamily itf =
                (ASTD_TrendsView.ITrendsFamily)tvo;
            // With no known descriptors deleteTrends is skipped; an empty list still reaches the
            // end and returns true because 0 equals 0.
            if (idSet.OLE_GetCount() > 0)
            {
                itf.deleteTrends(idSet);
            }
            Object fdo;
            itf.getFamily(out fdo);
            ASTD_TrendsView.FamilyData fd = fdo as ASTD_TrendsView.FamilyData;
            // Unit groups are checked only after all trends are deleted, so a group used only by
            // removed trends is dropped.
            foreach (TrendInfo trendInfo in trendInfoList)
            {
                RemoveUnitTypeFromFamily(ref fd, trendInfo);
            }

            return idSet.OLE_GetCount() == nItemCount;
        }

        /// <summary>
        /// Clears the control's data and then both maps; the Count test only skips clearing maps
        /// that are already empty.
        /// </summary>
        public void RemoveAllDataFromTrendsView(ASTD_TrendsView.TrendsViewX tvo)
        {
            ASTD_TrendsView.ITrendsFamily itf =
                (ASTD_TrendsView.ITrendsFamily)tvo;
            itf.clearData();
            if (m_MapOfTrendsByDescriptor.Count > 0)
            {
                m_MapOfTrendsByDescriptor.Clear();
                m_MapOfTrendsByName.Clear();
            }
        }

        /// <summary>
        /// Answers from the loader's own map, without asking the control.
        /// </summary>
        public bool CheckTrendInTrendsView(TrendDescriptor td)
        {
            return m_MapOfTrendsByDescriptor.ContainsKey(td);
        }

        /// <summary>
        /// Refills listUnits with the unit ids of the family's groups, at most four; the list stays
        /// empty when the control has no family.
        /// </summary>
        public void GetUnitsList(ref System.Collections.Generic.List<uint> listUnits,
            ASTD_TrendsView.TrendsViewX tvo)
        {
            listUnits.Clear();

            ASTD_TrendsView.ITrendsFamily itf =
                (ASTD_TrendsView.ITrendsFamily)tvo;
            Object fdo;
            itf.getFamily(out fdo);
            if (fdo != null)
            {
                var fd = fdo as ASTD_TrendsView.FamilyData;
                ASTD_TrendsView.UnitHeaderArray ua = fd.UnitArray;
                int nILen = ua.OLE_GetCount();
                for (int nInd = 0; nInd < nILen; ++nInd)
                {
                    ASTD_TrendsView.tUnitHeader uh = ua.get_OLE_GetAt(nInd);
                    listUnits.Add(uh.fUnitID);
                }
            }
        }

        /// <summary>
        /// Same enum to uint conversion as AddUnitTypeToFamily, so the result can be compared with
        /// the ids from GetUnitsList; a negative enum value would wrap, for example -1 becomes
        /// 4294967295.
        /// </summary>
        public static uint GetTrendUnitID(TrendTransferDO tdo)
        {
            return unchecked((uint)(int)tdo.TrendHeader.ParameterInfo.UnitType);
        }

        #region Извлечени информации
        /// <summary>
        /// Получение дескриптора текущего тренда (тренда с красной рисочкой в ASCO)
        /// </summary>
        /// <param name="td">Дескриптор тренда возвращается здесь</param>
        /// <returns>true - все ок. / false - ничего не получилось</returns>
        public bool GetCurrentTrendDescriptor(out TrendDescriptor td)
        {
            TrendInfo trendInfo;
            if (GetCurrentTrend(out trendInfo))
            {
                td = trendInfo.TrendDescriptor;
                return true;
            }

            td = null;
            return false;
        }
        /// <summary>
        /// Returns the name stored in the map entry, which equals the name from the last
        /// trend-change event; on failure TrendName is an empty string.
        /// </summary>
        public bool GetCurrentTrendName(out string TrendName)
        {
            TrendInfo trendInfo;
            if (GetCurrentTrend(out trendInfo))
            {
                TrendName = trendInfo.Name;
                return true;
            }

            TrendName = "";
            return false;
        }

        /// <summary>
        /// Needs both a family in the control and a current trend; the points are read back from
        /// the control's trend with the stored id, not from the object that was sent.
        /// </summary>
        public bool GetCurrentTrendData(out TrendTransferDO tdo,
            ASTD_TrendsView.TrendsViewX tvo)
        {
            ASTD_TrendsView.ITrendsFamily itf =
                (ASTD_TrendsView.ITrendsFamily)tvo;
            Object fd;
            itf.getFamily(out fd);
            TrendInfo trendInfo;
            if ((fd != null) && GetCurrentTrend(out trendInfo))
            {
                ASTD_TrendsView.FamilyData family = fd as ASTD_TrendsView.FamilyData;
                ASTD_TrendsView.Trend trend = family.get_TrendByID(unchecked((uint)trendInfo.TrendId));
                ExtractTrendsData(trendInfo, trend, out tdo);
                return true;
            }

            tdo = null;
            return false;
        }
        #endregion

        // События окна
        public void FamilyDataChangeEventHandler(uint familyID, string familyName, uint trendCnt)
        {
        }

        /// <summary>
        /// Only a trend change updates the current name; the argument and value of the cursor are
        /// not used. The name matches a map entry only if the control reports the name built in
        /// CreateTrend.
        /// </summary>
        public void TrendDataChangeEventHandler(bool isTrendCh, string curGrName,
            bool isTimeArg, double vArg, double vVal)
        {
            if (isTrendCh)
            {
                m_nCurrentTrendName = curGrName;
            }
        }

        /// <summary>
        /// Fills the static strings that CreateFamily writes as the argument tag name, its unit
        /// name and the family name.
        /// </summary>
        public static void LoadLocalizationData()
        {
            m_txtArgumentName = ResourceLoaderStr.GetString("txtArgumentName");
            m_txtFamilyName = ResourceLoaderStr.GetString("txtFamilyName");
        }

        #region Вспомогательные функции
        /// <summary>
        /// Builds the tag header, the point array and the COM trend object for one transfer object,
        /// and returns the new id and the name used as keys by the loader.
        /// </summary>
        private static void CreateTrend(out ASTD_TrendsView.Trend trend, out int _nTrendId,
            out string _trendName, TrendTransferDO tdo)
        {
            TrendTransferDO.MachineParameterInfo machParamInfo = tdo.TrendHeader;

            // Example: organization "Org", plant "P1", workshop "W2", machine "M1" and parameter
            // "Temp" give "Org\P1\W2\M1\Temp"; a null name part adds nothing but its separator.
            string sTrendName = "";
            sTrendName += machParamInfo.MachinePath.OrganizationName + "\\";
            sTrendName += machParamInfo.MachinePath.PlantName + "\\";
            sTrendName += machParamInfo.MachinePath.WorkShopName + "\\";
            sTrendName += machParamInfo.Machine.Name + '\\';
            sTrendName += machParamInfo.ParameterInfo.Name;
            _trendName = sTrendName;

            TrendTransferDO.ParameterInfo paramInfo = machParamInfo.ParameterInfo;
            ASTD_TrendsView.TagHeader tagHeader = new ASTD_TrendsView.TagHeaderClass();
            ASTD_TrendsView.tTagHeader headerData = tagHeader.Data;
            // SetAxString zero-fills the fixed buffer and copies the name as UTF-16 into it.
            SetAxString(ref headerData.fTagName, sTrendName);
            // The id comes from a static counter, so it differs from every id the loaders have
            // handed out since the last wrap.
            _nTrendId = GetNewLongId();
            headerData.fTagID = unchecked((uint)_nTrendId);
            SetAxString(ref headerData.fUnitName, paramInfo.UnitName);
            headerData.fUnitID = (uint)paramInfo.UnitType;
            ParamRegionProperties prp = paramInfo.ParamRegions;
            // Limits are passed for every region type but this one; for it fields is zeroed
            // and the level values are left as TagHeader created them.
            if (prp.ParamRegionType != ParamRegionTypes.SingleValuedWithoutLimits)
            {
                headerData.fAlarmLevelHigh = prp.HighAlarmLevel;
                headerData.fAlarmLevelLow = prp.LowAlarmLevel;
                headerData.fWarningLevelHigh = prp.HighWarningLevel;
                headerData.fWarningLevelLow = prp.LowWarningLevel;
                // Each limit that exists sets one bit; for example a high warning and a high alarm
                // give 0x1 | 0x2 = 0x3.
                headerData.fields = unchecked((ushort)(
                    (prp.HaveHighWarningLevel ? 0x1 : 0x0) |
                    (prp.HaveHighAlarmLevel ? 0x2 : 0x0) |
                    (prp.HaveLowWarningLevel ? 0x4 : 0x0) |
                    (prp.HaveLowAlarmLevel ? 0x8 : 0x0)
                    ));
            }
            else
            {
                headerData.fields = 0;
            }
            // The edited header is written back through Data, as all edits above were made on the
            // value read from Data.
            tagHeader.Data = headerData;

            // One element is reused for every point; both of its fields are overwritten on each
            // pass before OLE_Add.
            ASTD_TrendsView.tData1_1 dataOne = new ASTD_TrendsView.tData1_1();
            ASTD_TrendsView.Data1_1_Array dataArray = new ASTD_TrendsView.Data1_1_ArrayClass();
            dataArray.OLE_Alloc(tdo.TrendData.Length);
            foreach (var trendOneData in tdo.TrendData)
            {
                // Преобразуем формат даты
                long lTime = trendOneData.Arg.ToFileTimeUtc();
                dataOne.fArg.dwLowDateTime = unchecked((uint)(lTime & 0xffffffff));
                dataOne.fArg.dwHighDateTime = unchecked((uint)(lTime >> 32));
                // Присваиваем значение параметра
                dataOne.fData = trendOneData.Val;
                dataArray.OLE_Add(dataOne);
            }

            // The trend object joins the header and the point array built above.
            trend = new ASTD_TrendsView.TrendClass();
            (trend as ASTD_TrendsView.IOLETrend).Header = tagHeader;
            (trend as ASTD_TrendsView.IOLETrend).Data = dataArray;
        }

        /// <summary>
        /// Builds an empty family whose argument tag is time in seconds; it takes three ids from
        /// the shared counter for the argument tag, the family and nothing else, and leaves the
        /// machine and plant fields empty.
        /// </summary>
        private static void CreateFamily(out ASTD_TrendsView.FamilyData familyData)
        {
            ASTD_TrendsView.TagHeader refHeader = new ASTD_TrendsView.TagHeaderClass();
            ASTD_TrendsView.tTagHeader refHeaderData = refHeader.Data;
            SetAxString(ref refHeaderData.fTagName, m_txtArgumentName);
            refHeaderData.fTagID = unchecked((uint)GetNewLongId());
            SetAxString(ref refHeaderData.fUnitName, m_txtArgumentName);
            const uint ARG_UNIT_TYPE_SECONDS = 602; // Это из Interface Specification
            refHeaderData.fUnitID = ARG_UNIT_TYPE_SECONDS;
            refHeaderData.fields = 0;
            refHeader.Data = refHeaderData;

            ASTD_TrendsView.tFamilyDataHeader refDataHeaderData = new ASTD_TrendsView.tFamilyDataHeader();
            ASTD_TrendsView.FamilyDataHeader refDataHeader = new ASTD_TrendsView.FamilyDataHeaderClass();
            refDataHeaderData.fDataFormatID = 1;
            refDataHeaderData.fArgTypeID = 1;
            refDataHeaderData.fArgTag = refHeaderData;
            refDataHeader.Data = refDataHeaderData;
            refDataHeader.ArgTag = refHeaderData;

            ASTD_TrendsView.FamilyHeader refHeader1 = new ASTD_TrendsView.FamilyHeaderClass();
            ASTD_TrendsView.tFamilyHeader refHeaderData1 = refHeader1.Data;
            SetAxString(ref refHeaderData1.fFamilyName, m_txtFamilyName);
            refHeaderData1.fFamilyID = unchecked((uint)GetNewLongId());
            SetAxString(ref refHeaderData1.fMachineName, "");
            refHeaderData1.fMachineID = 0;
            SetAxString(ref refHeaderData1.fModelName, "");
            refHeaderData1.fModelID = 0;
            SetAxString(ref refHeaderData1.fCompanyName, "");
            refHeaderData1.fCompanyID = 0;
            SetAxString(ref refHeaderData1.fPlantName, "");
            refHeaderData1.fPLantID = 0;
            SetAxString(ref refHeaderData1.fShopName, "");
            refHeaderData1.fShopID = 0;
            refHeaderData1.fDataHeader = refDataHeaderData;
            refHeader1.Data = refHeaderData1;
            refHeader1.FamilyDataHeader = refDataHeaderData;

            // The unit array starts empty; AddUnitTypeToFamily fills it one group per unit type.
            ASTD_TrendsView.UnitHeaderArray unitHeaderArray = new ASTD_TrendsView.UnitHeaderArrayClass();

            familyData = new ASTD_TrendsView.FamilyDataClass();
            familyData.Header = refHeader1;
            familyData.UnitArray = unitHeaderArray;
        }

        /// <summary>
        /// Returns true when the trend's unit group is already present or has just been added, and
        /// false only when four groups exist and this unit is not among them.
        /// </summary>
        private static bool AddUnitTypeToFamily(ref ASTD_TrendsView.FamilyData familyData, 
            TrendTransferDO tdo)
        {
            TrendTransferDO.ParameterInfo pi = tdo.TrendHeader.ParameterInfo;
            ASTD_TrendsView.UnitHeaderArray ua = familyData.UnitArray;
            UnitTypes unitType = pi.UnitType;
            uint fUnitID = unchecked((uint)(int)unitType);

            // Проверяем, есть ли такая группа
            int nInd, nLen = ua.OLE_GetCount();
            for (nInd = 0; nInd < nLen; ++nInd)
            {
                ASTD_TrendsView.tUnitHeader uh = ua.get_OLE_GetAt(nInd);
                if (uh.fUnitID == fUnitID)
                    return true; // Группа уже есть
            }

            // Проверяем - можно ли добавить еще одну группу
            if (ua.OLE_GetCount() >= 4)
                return false;

            ASTD_TrendsView.tUnitHeader uh1 = new ASTD_TrendsView.tUnitHeader();
            // The buffer holds 32 UTF-16 units and the name is cut to 31 characters, so after
            // SetAxString zero-fills it at least the last unit stays zero.
            uh1.fUnitName = new ushort[32];
            SetAxString(ref uh1.fUnitName, 
                (pi.UnitName.Length > 31) ? pi.UnitName.Substring(0, 31) : pi.UnitName);
            uh1.fUnitID = fUnitID;
            // Bit 0x1 marks a defined minimum and 0x2 a defined maximum; degree and percent groups
            // get both bounds, the listed vibration units only a zero minimum, and other units
            // none.
            if (unitType == UnitTypes.DegreesUnit)
            {
                uh1.fUnitMin = 0.0f;
                uh1.fUnitMax = 360.0f;
                uh1.fields = 0x3; // Min и Max определены
            }
            else if (unitType == UnitTypes.PercentUnit)
            {
                uh1.fUnitMin = 0.0f; uh1.fUnitMax = 6.3f;
                uh1.fields = 0x3; // Min и Max определены
            }
            else if ((unitType == UnitTypes.Microns) ||
                (unitType == UnitTypes.MillimetersPerSecond) ||
                (unitType == UnitTypes.InchPerSecond) ||
                (unitType == UnitTypes.MicronsPeakToPeakSpacing) ||
                (unitType == UnitTypes.MillimetersPerSecondSpacing) ||
                (unitType == UnitTypes.InchPerSecondSpacing) ||
                (unitType == UnitTypes.MicronsPeakToPeakShaft1) ||
                (unitType == UnitTypes.MillimetersPerSecondShaft1) ||
                (unitType == UnitTypes.InchPerSecondShaft1) ||
                (unitType == UnitTypes.MicronsPeakToPeakShaft2) ||
                (unitType == UnitTypes.MillimetersPerSecondShaft2) ||
                (unitType == UnitTypes.InchPerSecondShaft2) ||
                (unitType == UnitTypes.MicronsPeakToPeakShaft3) ||
                (unitType == UnitTypes.MillimetersPerSecondShaft3) ||
                (unitType == UnitTypes.InchPerSecondShaft3))
            {
                uh1.fUnitMin = 0.0f;
                uh1.fields = 0x1; // Min определен
            }
            else
            {
                uh1.fields = 0;
            }
            ua.OLE_SetAutoExpandDelta(1);
            ua.OLE_Add(uh1);

            return true; // Группа успешно добавлена
        }

        /// <summary>
        /// Finds the group with the trend's unit id and detaches it only when no trend still in the
        /// family has that unit id in its header; it does nothing when the group is missing.
        /// </summary>
        private static void RemoveUnitTypeFromFamily(ref ASTD_TrendsView.FamilyData familyData,
            TrendInfo trendInfo)
        {
            ASTD_TrendsView.UnitHeaderArray ua = familyData.UnitArray;
            uint unitId = unchecked((uint)(int)trendInfo.TrendHeader.ParameterInfo.UnitType);

            // Ищем нужную группу
            int nILen = ua.OLE_GetCount();
            int _nUnitInd = -1;
            for (int nInd = 0; nInd < nILen; ++nInd)
            {
                ASTD_TrendsView.tUnitHeader uh = ua.get_OLE_GetAt(nInd);
                if (uh.fUnitID == unitId)
                {
                    _nUnitInd = nInd;
                    break;
                }
            }
            if (_nUnitInd == -1)
            {
                return; // Группа не найдена.
            }

            // Ищем - есть ли еще тренды в этой группе
            uint nTrCnt = familyData.TagCount;
            for (uint _nInd = 0; _nInd < nTrCnt; ++_nInd)
            {
                Object ith = familyData.get_TrendByIndex(unchecked((ushort)_nInd));
                ASTD_TrendsView.Trend tr = ith as ASTD_TrendsView.Trend;
                ASTD_TrendsView.TagHeader h = tr.Header;
                ASTD_TrendsView.tTagHeader thd = h.Data;
                if (thd.fUnitID == unitId)
                {
                    return; // В группе еще есть тренд - удалять информацию о ней не нужно
                }
            }

            ua.OLE_Detach(_nUnitInd);
        }

        /// <summary>
        /// Copies the stored header field by field into a new transfer object, with a new
        /// ParamRegionProperties, and reads the points from the control's trend.
        /// </summary>
        private static void ExtractTrendsData(TrendInfo trendInfo, 
            ASTD_TrendsView.Trend trend, out TrendTransferDO tdo)
        {
            tdo = new TrendTransferDO();

            tdo.TrendDescriptor.DataSource = trendInfo.TrendDescriptor.DataSource;
            tdo.TrendDescriptor.Guid1 = trendInfo.TrendDescriptor.Guid1;
            tdo.TrendDescriptor.Guid2 = trendInfo.TrendDescriptor.Guid2;
            tdo.TrendDescriptor.Guid3 = trendInfo.TrendDescriptor.Guid3;
            tdo.TrendDescriptor.Guid4 = trendInfo.TrendDescriptor.Guid4;

            var mpi = trendInfo.TrendHeader;
            var mpiDst = tdo.TrendHeader;

            mpiDst.Machine.Name = mpi.Machine.Name;
            mpiDst.Machine.Number = mpi.Machine.Number;

            mpiDst.MachineModel.Name = mpi.MachineModel.Name;
            mpiDst.MachineModel.OrderNumer = mpi.MachineModel.OrderNumer;

            var machPath = mpi.MachinePath;
            var machPathDst = mpiDst.MachinePath;
            machPathDst.OrganizationName = machPath.OrganizationName;
            machPathDst.OrganizationNumber = machPath.OrganizationNumber;
            machPathDst.PlantName = machPath.PlantName;
            machPathDst.PlantNumber = machPath.PlantNumber;
            machPathDst.WorkShopName = machPath.WorkShopName;
            machPathDst.WorkShopNumber = machPath.WorkShopNumber;

            mpiDst.ParameterInfo.Name = mpi.ParameterInfo.Name;
            mpiDst.ParameterInfo.UnitName = mpi.ParameterInfo.UnitName;
            mpiDst.ParameterInfo.UnitType = mpi.ParameterInfo.UnitType;
            var prp = trendInfo.TrendHeader.ParameterInfo.ParamRegions;
            ParamRegionProperties prpDst =
                new ParamRegionProperties();
            prpDst.HaveHighAlarmLevel = prp.HaveHighAlarmLevel;
            prpDst.HaveHighWarningLevel = prp.HaveHighWarningLevel;
            prpDst.HaveLowAlarmLevel = prp.HaveLowAlarmLevel;
            prpDst.HaveLowWarningLevel = prp.HaveLowWarningLevel;
            prpDst.HighAlarmLevel = prp.HighAlarmLevel;
            prpDst.HighWarningLevel = prp.HighWarningLevel;
            prpDst.LowAlarmLevel = prp.LowAlarmLevel;
            prpDst.LowWarningLevel = prp.LowWarningLevel;
            tdo.TrendHeader.ParameterInfo.ParamRegions = prpDst;

            ASTD_TrendsView.Data1_1_Array da = 
                trend.Data as ASTD_TrendsView.Data1_1_Array;
            int nLen = da.OLE_GetCount();
            tdo.TrendData = new TrendTransferDO.TrendOneValue[da.OLE_GetCount()];
            for (int nInd = 0; nInd < nLen; ++nInd)
            {
                ASTD_TrendsView.tData1_1 d = da.get_OLE_GetAt(nInd);
                // Rebuilds the 64-bit FILETIME from its two halves, undoing the split in
                // CreateTrend; FromFileTimeUtc returns a time whose Kind is Utc.
                tdo.TrendData[nInd].Arg =
                    DateTime.FromFileTimeUtc((long)(
                    ((ulong)d.fArg.dwHighDateTime << 32) + d.fArg.dwLowDateTime));
                tdo.TrendData[nInd].Val = d.fData;
            }
        }

        /// <summary>
        /// Fails until the first trend-change event sets a name, and also when that name is no
        /// longer in the map, for example after its trend was removed.
        /// </summary>
        private bool GetCurrentTrend(out TrendInfo trendInfo)
        {
            trendInfo = null;
            return (m_nCurrentTrendName != null) &&
                m_MapOfTrendsByName.TryGetValue(m_nCurrentTrendName, out trendInfo);
        }

        /// <summary>
        /// Zero-fills the whole buffer and then copies the UTF-16 bytes; "Pa" is 4 bytes and fills
        /// dest[0] and dest[1], leaving the rest zero. A null src makes GetBytes throw, and a
        /// string longer than the buffer makes Buffer.BlockCopy throw.
        /// </summary>
        private static void SetAxString(ref ushort[] dest, string src)
        {
            byte[] d = System.Text.Encoding.Unicode.GetBytes(src);
            Array.Clear(dest, 0, dest.Length);
            Buffer.BlockCopy(d, 0, dest, 0, d.Length);
        }

        /// <summary>
        /// Ids run from 1 to Int32.MaxValue - 1: the first call returns 1, and when the increment
        /// reaches Int32.MaxValue the counter returns 1 instead.
        /// </summary>
        private static int GetNewLongId()
        {
            if (++m_LastLongId == Int32.MaxValue)
            {
                m_LastLongId = 1; // Переход кругом!
            }
            return m_LastLongId;
        }
        #endregion

        // Поля
        private readonly System.Collections.Generic.Dictionary<TrendDescriptor, TrendInfo>
            m_MapOfTrendsByDescriptor = new System.Collections.Generic.Dictionary<TrendDescriptor, TrendInfo>();
        /// <summary>
        /// The descriptor map decides duplicates and removals, and the name map serves
        /// current-trend lookups; every load and remove changes both.
        /// </summary>
        private readonly System.Collections.Generic.Dictionary<string, TrendInfo>
            m_MapOfTrendsByName =
            new System.Collections.Generic.Dictionary<string, TrendInfo>();

        #region Вспомогательные классы и поля
        /// <summary>
        /// Loader-side record of one loaded trend: its control id, a clone of its descriptor, its
        /// name and the same header instance as the transfer object.
        /// </summary>
        private class TrendInfo
        {
            public TrendInfo(int nTrendId, TrendTransferDO tdo, string trendName)
            {
                m_nTrendId = nTrendId;
                // In the batch load path this clone, not the caller's descriptor object, becomes
                // the key of the descriptor map.
                m_TrendDescriptor = (System.ICloneable)tdo.TrendDescriptor.Clone() as TrendDescriptor;
                m_TrendHeader = tdo.TrendHeader;
                m_Name = trendName;
            }

            public int TrendId
            {
                get { return m_nTrendId; }
            }
            public TrendDescriptor TrendDescriptor
            {
                get { return m_TrendDescriptor; }
            }
            public string Name
            {
                get { return m_Name; }
            }
            public TrendTransferDO.MachineParameterInfo TrendHeader
            {
                get { return m_TrendHeader; }
            }

            private readonly int m_nTrendId;
            private readonly TrendDescriptor m_TrendDescriptor;
            private readonly string m_Name;
            private readonly TrendTransferDO.MachineParameterInfo m_TrendHeader;
        }

        /// <summary>
        /// Set only by TrendDataChangeEventHandler; removing or clearing trends leaves it as it
        /// was.
        /// </summary>
        private string m_nCurrentTrendName;
        private static string m_txtArgumentName, m_txtFamilyName;
        /// <summary>
        /// Shared by all loader instances, so trend, argument tag and family ids come from one
        /// sequence.
        /// </summary>
        private static int m_LastLongId = 0;
        #endregion
    }
}
#pragma warning restore 4014
