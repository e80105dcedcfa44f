using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;
using System.Text;
using Zenledor.DomainObjects;

namespace Zenledor.VDEConnectivity
{
    [Serializable]
    public class SeanceDescriptionDO
    {
        #region Public's fields, enums

        [Serializable]
        public enum InspectionDataTypes
        {
            /// <summary>
            /// Undefined is skipped when building statistics text and in IsEmpty, and it is
            /// rejected by the device file constructors.
            /// </summary>
            Undefined   =   -1,
            Inspection  =    0,
            Trend       =    1,
            Regular = Trend,
            Route = Inspection
        }
        #endregion

        #region Auxiliary's classes, interfaces

        /// <summary>
        /// Four numeric codes that identify a session; a field equal to UInt32.MaxValue marks it as
        /// unset.
        /// </summary>
        [Serializable]
        public class SystemID_ForSeance : IEquatable<SystemID_ForSeance>
        {
            #region Public's methods

            public SystemID_ForSeance()
            {
                // The default constructor marks every code as unset with UInt32.MaxValue, and
                // Clone relies on it before overwriting the fields.
                m_OrganizationCode = UInt32.MaxValue;
                m_PlantCode = UInt32.MaxValue;
                m_WorkShopCode = UInt32.MaxValue;
                m_MachineCode = UInt32.MaxValue;
            }// SystemID_ForSeance

            public SystemID_ForSeance(uint organizationCode, uint plantCode, uint workShopCode, uint machineCode)
            {
                OrganizationCode = organizationCode;
                PlantCode = plantCode;
                WorkShopCode = workShopCode;
                MachineCode = machineCode;
            }// SystemID_ForSeance

            /// <summary>
            /// Compares all private instance fields through reflection, so any field added later
            /// takes part in equality automatically; a null other throws rather than returning
            /// false. Only Equals(SystemID_ForSeance) is defined, so Equals(object) and GetHashCode
            /// keep reference behaviour, and hash-based collections will not treat equal ids as
            /// equal.
            /// </summary>
            public bool Equals(SystemID_ForSeance other)
            {
                foreach (var fieldInfo in _Fields)
                {
                    if (!fieldInfo.GetValue(this).Equals(fieldInfo.GetValue(other)))
                    {
                        return false;
                    }
                }
                return true;
            }// Equals

            #endregion


            #region Public's properties

            public uint OrganizationCode
            {
                get
                {
                    return m_OrganizationCode;
                }
                set
                {
                    m_OrganizationCode = value;
                }
            }// OrganizationCode

            public uint PlantCode
            {
                get
                {
                    return m_PlantCode;
                }
                set
                {
                    m_PlantCode = value;
                }
            }// PlantCode

            public uint WorkShopCode
            {
                get
                {
                    return m_WorkShopCode;
                }
                set
                {
                    m_WorkShopCode = value;
                }
            }// WorkShopCode

            public uint MachineCode
            {
                get
                {
                    return m_MachineCode;
                }
                set
                {
                    m_MachineCode = value;
                }
            }// MachineCode

            #endregion

            #region System's methods

            /// <summary>
            /// Copies every private instance field through reflection into a new instance, giving a
            /// copy whose later changes do not affect this one.
            /// </summary>
            public SystemID_ForSeance Clone()
            {
                SystemID_ForSeance clone = new SystemID_ForSeance();
                foreach (var fieldInfo in _Fields)
                {
                    fieldInfo.SetValue(clone, fieldInfo.GetValue(this));
                }
                return clone;
            }// Clone

            public override string ToString()
            {
                // Builds an XML-like text; the base ToString, which is the type name, is appended
                // inside the struct element before the fields.
                StringBuilder XMLString = new StringBuilder("<struct name = \"" + GetType().FullName + "\">\n");
                XMLString.Append(base.ToString());
                foreach (var fieldInfo in _Fields)
                {
                    // The "m_" prefix is removed from field names, so m_PlantCode appears as
                    // PlantCode.
                    XMLString.Append(Zenledor.DomainObjects.Description.PropertyToXml(fieldInfo.Name.StartsWith("m_") ? fieldInfo.Name.Substring("m_".Length) : fieldInfo.Name, fieldInfo.GetValue(this).ToString()));
                }
                XMLString.Append("</struct>");
                return XMLString.ToString();
            }// ToString

            #endregion


            #region Factory's properties

            /// <summary>
            /// Fetched anew on each access; order follows reflection, which equality and cloning do
            /// not depend on.
            /// </summary>
            private FieldInfo[] _Fields
            {
                get
                {
                    return GetType().GetFields(BindingFlags.NonPublic|BindingFlags.Instance);
                }
            }// _Fields

            #endregion

            #region Private's fields

            private uint m_OrganizationCode;
            private uint m_PlantCode;
            private uint m_WorkShopCode;
            private uint m_MachineCode;

            #endregion
        }// class SystemID_ForSeance


        /// <summary>
        /// Orders summaries by SeanceStartTime, which throws for a summary that was never refreshed
        /// successfully.
        /// </summary>
        public class SDDO_Comparer : IComparer<SeanceDescriptionDO>
        {
            public SDDO_Comparer(ListSortDirection sortDirection)
            {
                // Ascending gives factor 1 and descending gives -1, which reverses the
                // DateTime.Compare result.
                m_Koeff = sortDirection.Equals(ListSortDirection.Ascending) ? 1 : -1;
            }// SDDO_Comparer

            public int Compare(SeanceDescriptionDO x, SeanceDescriptionDO y)
            {
                return m_Koeff * DateTime.Compare(x.SeanceStartTime, y.SeanceStartTime);
            }

            private readonly int m_Koeff;
        }// class SDDO_Comparer

        private class SeanceDescriptionConverter
        {
            /// <summary> Конвертировать сводку о сеансе из системного строкового значения</summary>
            /// <param name="converterKey"> Ключевое значение для использования конвертера верхнего уровня </param>
            /// <param name="parameters"> Набор ключевых параметров для конвертера нижнего уровня </param>
            /// <returns> Сводка о сеансе </returns>
            /// <remarks> Если переданный набор параметров не может быть сведен к сводке подходящего вида,
            /// то в результате будет возращена сводка с неопределенным временем начала и описанием проблемы </remarks>
            public ConvertingResult ConvertFrom(DateTime converterKey, params object[] parameters)
            {
                // With no parameters null is returned, and RefreshData would then fail on the null
                // result.
                if (parameters.Length.Equals(0))
                {
                    return null;
                }

                ConvertingResult resultContainer = new ConvertingResult();
                // A converter key equal to UndefinedStartTime counts as invalid and yields an
                // error summary before the session key is parsed.
                if (converterKey.Equals(UndefinedStartTime))
                {
                    resultContainer.SeanceStartTime = UndefinedStartTime;
                    resultContainer.SeanceDescription = ResourceLoaderStr.GetString("txtInvalidConvereterKey");
                    return resultContainer;
                }
                try
                {
                    // The key is expected as "yyMMdd.HHmmssfff" and "20" is prefixed to give a
                    // four-digit year, e.g. "140315.093012500" becomes 15-03-2014 09:30:12.500.
                    // The converter key is only checked and never used to compute the time.
                    string[] refStringParts = (@"20" + (parameters[0]).ToString()).Split('.');
                    int year = Convert.ToInt32(refStringParts[0].Substring(0, 4));
                    int month = Convert.ToInt32(refStringParts[0].Substring(4, 2));
                    int day = Convert.ToInt32(refStringParts[0].Substring(6, 2));
                    int hour = Convert.ToInt32(refStringParts[1].Substring(0, 2));
                    int minute = Convert.ToInt32(refStringParts[1].Substring(2, 2));
                    int sec = Convert.ToInt32(refStringParts[1].Substring(4, 2));
                    int milisec = Convert.ToInt32(refStringParts[1].Substring(6, 3));
                    resultContainer.SeanceStartTime = new DateTime(year, month, day, hour, minute, sec, milisec);
                    resultContainer.SeanceDescription = resultContainer.SeanceStartTime.ToString(@"dd-MM-yyyy HH:mm:ss.fffK");
                }
                catch
                {
                    resultContainer.SeanceStartTime = UndefinedStartTime;
                    resultContainer.SeanceDescription = ResourceLoaderStr.GetString("txtInvalidSeanceId");
                }
                return resultContainer;
            }// ConvertFrom

            #region Auxiliary's classes, interfaces

            public class ConvertingResult
            {
                /// <summary>
                /// Keeps s_InvalidDateTime only if no branch assigns a value; every branch after
                /// the empty check does assign one.
                /// </summary>
                public DateTime SeanceStartTime = s_InvalidDateTime;
                public string SeanceDescription = "";
            }
            #endregion
        }// class SeanceDescriptionConverter

        #endregion
        
        #region Public's methods

        /// <summary> Внутренний конструктор сводки сеанса </summary>
        /// <param name="program_SeanceID"> Программный идентификатор сеанса, хранимый на сервере</param>
        /// <remarks> **ВАЖНО** Идентификатор сеанса сохраняется по ссылке,
        /// а не по значению! </remarks>
        public SeanceDescriptionDO(SystemID_ForSeance program_SeanceID)
        {
            // Kept by reference: later changes to the passed object change this summary's program
            // id and the match check.
            m_Program_SeanceID = program_SeanceID;
            // The device id starts as all unset codes, so Device_SeanceID_IsMatched is false
            // unless the program id is all unset too.
            m_Device_SeanceID = new SystemID_ForSeance(UInt32.MaxValue,UInt32.MaxValue,UInt32.MaxValue,UInt32.MaxValue);
            m_InspectionDataStatistics = new Dictionary<InspectionDataTypes, UInt32>();
            // The key starts empty and the converter key invalid, so RefreshData before they are
            // set gives an error summary.
            m_SeanceKey = INVALID_SEANCE_KEY;
            m_ConverterKey = s_InvalidDateTime;
            m_IsSeanceProcessed = false;
            // TimeSpan.MinValue is below zero, so SeanceDurationTime falls back to elapsed plus
            // remaining time until a duration is set.
            m_SeanceConfigDurationTime = TimeSpan.MinValue;
            // Clears start time and descriptions, so their getters throw until RefreshData
            // succeeds.
            _Invalidate();
        }// SeanceDescriptionDO

        /// <summary> Конструктор пустой сводки </summary>
        public SeanceDescriptionDO(UInt32 organizationCode, UInt32 plantCode, UInt32 workShopCode, UInt32 machineCode):this(new SystemID_ForSeance(organizationCode, plantCode, workShopCode, machineCode))
        {
        }// SeanceDescriptionDO

        /// <summary> Очистить информационные данные сеанса </summary>
        public void ClearStatistics()
        {
            m_InspectionDataStatistics.Clear();
        }// ClearStatistics

        /// <summary> Получить значение статистических данных для заданного типа информационных данных </summary>
        /// <param name="inspectionDataType"> Тип информационных еданных, для которого требуется статиситка</param>
        /// <returns> Статистика для заданного типа информационных еданных </returns>
        public UInt32 GetStatisticsFor(InspectionDataTypes inspectionDataType)
        {
            // Unknown types report 0 rather than throwing.
            return !m_InspectionDataStatistics.ContainsKey(inspectionDataType) ? 0 : m_InspectionDataStatistics[inspectionDataType];
        }// GetStatisticsFor

        /// <summary> Сдвинуть статистику для заданного типа информационных данных </summary>
        /// <param name="inspectionDataType"> Тип информационных данных, для которого требуется сдвинуть статистику</param>
        /// <param name="count"> количество на которое требуется сдвинуть статистику</param>
        public void AddStatisticsFor(InspectionDataTypes inspectionDataType, UInt32 count)
        {
            // A missing type is first added at 0 so the following += works. The sum is unchecked
            // UInt32 arithmetic and wraps past UInt32.MaxValue.
            if (!m_InspectionDataStatistics.ContainsKey(inspectionDataType))
            {
                m_InspectionDataStatistics.Add(inspectionDataType, 0);
            }
            m_InspectionDataStatistics[inspectionDataType] += count;
        }// AddStatisticsFor

        /// <summary> Получить набор значений, для которых статистика удовлетворяет предикату </summary>
        /// <param name="match"> Предикат условия </param>
        /// <returns> набор значений, для которых статистика удовлетворяета условию </returns>
        /// <remarks> Если match = null, то метод вернет весь набор данных </remarks>
        public IEnumerable<InspectionDataTypes> GetKeysWhere(Predicate<InspectionDataTypes> match)
        {
            foreach (var key in m_InspectionDataStatistics.Keys)
            {
                if ((match == null) || match(key)) 
                {
                    yield return key;
                }
            }
        }// GetKeysWhere

        /// <summary> Обновить документацию по сеансу сеанса </summary>
        /// <returns> true - данные обновлены успешно </returns>
        public bool RefreshData()
        {
            // The session key is passed as a single parameter, so the converter never returns null
            // here.
            var container = new SeanceDescriptionConverter().ConvertFrom(m_ConverterKey, m_SeanceKey);

            m_SeanceStartTime = container.SeanceStartTime;
            m_SeanceDescription = container.SeanceDescription;

            // Must follow the start time and description assignment, because the extended text
            // reads SeanceDescription and HasErrors.
            _SetSeanceExtendedDescription();

            // A parse failure still returns true, because the converter then stores
            // UndefinedStartTime, not s_InvalidDateTime; check HasErrors to detect it.
            return !m_SeanceStartTime.Equals(s_InvalidDateTime);
        }// RefreshData

        /// <summary> Проверить корректность ключа заданного ключевого значениия</summary>
        /// <param name="seanceKey"> Проверяемый ключ</param>
        /// <param name="converterKey"> Ключ класса конвертера</param>
        /// <returns> true - ключевое значение корректно </returns>
        /// <remarks> Данный метод работает с текущим состоянием объекта 
        /// (по мимо работы с переданными параметрами)</remarks>
        public bool IsValidSeanceKey(string seanceKey, DateTime converterKey)
        {
            // hasErrors is true when the summary has not been refreshed, and in that case it is
            // invalidated again; the result depends only on the given key.
            var hasErrors = m_SeanceStartTime.Equals(s_InvalidDateTime);
            // A failed conversion gives UndefinedStartTime, so malformed keys return false.
            var hasErrors2 =
                new SeanceDescriptionConverter().ConvertFrom(converterKey, seanceKey).SeanceStartTime.Equals(
                    UndefinedStartTime);
            if (hasErrors) 
            {
                _Invalidate();
            }
            return !hasErrors2;
        }// IsValidSeanceKey

        #endregion


        #region Public's properties

        /// <summary> Проверка на соответствие прогамного идентификатора и идентификатора получаемого с прибора </summary>
        public bool Device_SeanceID_IsMatched
        {
            get
            {
                // Uses the field-wise equality of SystemID_ForSeance; a null device id gives
                // false.
                return m_Program_SeanceID.Equals(m_Device_SeanceID);
            }
        }// Device_SeanceID_IsMatched

        /// <summary> Проверка на целостность данных </summary>
        public bool IsEmpty
        {
            get
            {
                // True when every defined type is absent or has a zero count, including when there
                // are no statistics at all.
                foreach (InspectionDataTypes inspectionDataType in Enum.GetValues(typeof(InspectionDataTypes)))
                {
                    if (!inspectionDataType.Equals(InspectionDataTypes.Undefined) && m_InspectionDataStatistics.ContainsKey(inspectionDataType))
                    {
                        if (!m_InspectionDataStatistics[inspectionDataType].Equals(0u))
                        {
                            return false;
                        }
                    }
                }
                return true;
            }
        }// IsEmpty

        /// <summary> Программный идентификатор сеанса </summary>
        public SystemID_ForSeance Program_SeanceID
        {
            get
            {
                // A copy is returned so callers cannot change the stored program id through this
                // getter.
                return m_Program_SeanceID.Clone();
            }
        }// Program_SeanceID

        /// <summary> Идентификатор соответствующих сеансу данных, установленный на приборе </summary>
        public SystemID_ForSeance Device_SeanceID
        {
            // Stored by reference; setting it does not invalidate the summary or rebuild its
            // texts.
            set
            {
                m_Device_SeanceID = value;
            }
            get
            {
                return m_Device_SeanceID;
            }
        }// Device_SeanceID

        /// <summary> Системный ключ сеанса </summary>
        /// <exception cref="ArgumentNullException"> Если значение ключа равно строке нулевой длины</exception>
        public string SeanceKey
        {
            set
            {
                // Null or empty keys are rejected before storing; a valid key invalidates the
                // derived data until RefreshData runs again.
                if (String.IsNullOrEmpty(value))
                {
                    throw new ArgumentNullException(SEANCE_KEY_IS_EMPTY);
                }
                m_SeanceKey = value;
                _Invalidate();
            }
            get
            {
                return m_SeanceKey;
            }
        }// SeanceKey

        /// <summary> Время старта сеанса по времени сервера базы данных </summary>
        /// <exception cref="ArgumentException"> Если данные не были конвертированы </exception>
        public DateTime SeanceStartTime
        {
            get
            {
                // s_InvalidDateTime means no refresh since the last invalidation; after a failed
                // parse the getter returns UndefinedStartTime without throwing.
                if (m_SeanceStartTime.Equals(s_InvalidDateTime))
                {
                    throw new ArgumentException(INVALID_ERROR_DESCRIPTION);
                }
                return m_SeanceStartTime;
            }
        }// SeanceStartTime

        /// <summary> Описание времени начала сеанса </summary>
        /// <exception cref="ArgumentException"> Если данные не были конвертированы </exception>
        public string SeanceStartTimeDescription
        {
            get
            {
                return SeanceStartTime.ToString(@"dd-MM-yyyy HH:mm:ss");
            }
        }// SeanceStartTimeDescription

        /// <summary> Ключ, необходимый для конвертации данных сеанса в данные о поседнем сеансе </summary>
        public DateTime ConverterKey
        {
            set 
            {
                // Changing the converter key makes the derived data stale, so it is invalidated.
                m_ConverterKey = value;
                _Invalidate();
            }
            get
            {
                return m_ConverterKey;
            }
        }// ConverterKey

        /// <summary> Краткое описание сеанса </summary>
        /// <exception cref="ArgumentException"> Если данные не были конвертированы </exception>
        public string SeanceDescription
        {
            get
            {
                // Empty means invalidated, because _Invalidate stores the empty
                // INVALID_SEANCE_KEY.
                if (String.IsNullOrEmpty(m_SeanceDescription))
                {
                    throw new ArgumentException(INVALID_ERROR_DESCRIPTION);
                }
                return m_SeanceDescription;
            }
        }// SeanceDescription

        /// <summary> Расширенное описание сеанса </summary>
        /// <exception cref="ArgumentException"> Если данные не были конвертированы </exception>
        public string SeanceExtendedDescription
        {
            get
            {
                if (String.IsNullOrEmpty(m_SeanceExtendedDescription))
                {
                    throw new ArgumentException(INVALID_ERROR_DESCRIPTION);
                }
                return m_SeanceExtendedDescription;
            }
        }// SeanceExtendedDescription

        /// <summary> true - данные неверны, в них присутствуют ошибки </summary>
        public bool HasErrors
        {
            // True only after a conversion failed; a summary that was never refreshed holds
            // s_InvalidDateTime and reports false.
            get
            {
                return m_SeanceStartTime.Equals(UndefinedStartTime);
            }
        }// HasErrors 

        /// <summary> Время остановки сеанса </summary>
        public DateTime SeanceStopTime
        {
            set
            {
                m_SeanceStopTime = value;
            }
            get
            {
                return m_SeanceStopTime;
            }
        }// SeanceStopTime

        /// <summary> Описание времени остановки сеанса </summary>
        public string SeanceStopTimeDescription
        {
            get
            {
                return SeanceStopTime.ToString(@"dd-MM-yyyy HH:mm:ss");
            }
        }// SeanceStopTimeDescription

        /// <summary> Признак того, был ли сеанс отработан </summary>
        public bool IsSeanceProcessed
        {
            set
            {
                m_IsSeanceProcessed = value;
            }
            get
            {
                return m_IsSeanceProcessed;
            }
        }// IsSeanceProcessed

        public string SeanceStateDescription
        {
            get
            {
                return m_IsSeanceProcessed ? ResourceLoaderStr.GetString("txtSeanceStateProcessed") : ResourceLoaderStr.GetString("txtSeanceStateFinished");
            }
        }// SeanceStateDescription

        /// <summary> Прошедшее время сеанса </summary>
        public TimeSpan SeanceElapsed
        {
            set
            {
                m_SeanceElapsedTime = value;
            }
            get
            {
                return m_SeanceElapsedTime;
            }
        }// SeanceElapsed

        public string SeanceElapsedDescription
        {
            get
            {
                // TotalHours is truncated so durations over a day keep counting hours, e.g. 26h 5m
                // 3s gives "26:05:03".
                return String.Format("{0:00}:{1:00}:{2:00}", (int)SeanceElapsed.TotalHours, SeanceElapsed.Minutes, SeanceElapsed.Seconds);
            }        
        }// SeanceElapsedDescription

        
        /// <summary> Заданная длительность сеанса </summary>
        public TimeSpan SeanceConfigDurationTime
        {
            set
            {
                m_SeanceConfigDurationTime = value;
            }
            get
            {
                return m_SeanceConfigDurationTime;
            }
        }// SeanceConfigDurationTime
        
        /// <summary> Длительность сеанса </summary>
        public TimeSpan SeanceDurationTime
        {
            get
            {
                // A configured duration above zero takes priority; otherwise the duration is
                // elapsed plus remaining time, e.g. 1h + 30m gives 01:30:00.
                return SeanceConfigDurationTime > TimeSpan.FromSeconds(0) ? SeanceConfigDurationTime : (SeanceElapsed + SeanceRemainderTime); 
            }
        }// SeanceDurationTime

        public string SeanceDurationDescription
        {
            get
            {
                return String.Format("{0:00}:{1:00}:{2:00}", (int)SeanceDurationTime.TotalHours, SeanceDurationTime.Minutes, SeanceDurationTime.Seconds);
            }
        }// SeanceDurationDescription

        /// <summary> Оставшееся время сеанса </summary>
        public TimeSpan SeanceRemainderTime
        {
            set
            {
                m_SeanceRemainderTime = value;
            }
            get
            {
                return m_SeanceRemainderTime;
            }
        }// SeanceRemainderTime

        public string SeanceRemainderTimeDescription
        {
            get
            {
                // Zero or negative remaining time is shown as "-".
                return SeanceRemainderTime > TimeSpan.FromSeconds(0) ? (String.Format("{0:00}:{1:00}:{2:00}", (int)SeanceRemainderTime.TotalHours, SeanceRemainderTime.Minutes, SeanceRemainderTime.Seconds)) : ("-");
            }
        }// SeanceRemainderTimeDescription

        /// <summary> Объем памяти данных приема сигналов, Мб </summary>
        public ulong SeanceInspectionMemoryInMb
        {
            set
            {
                m_SeanceInspectionMemoryInMb = value;
            }
            get
            {
                return m_SeanceInspectionMemoryInMb;
            }
        }// SeanceInspectionMemoryInMb

        /// <summary> Объем памяти трендов, Мб </summary>
        public ulong SeanceTrendMemoryInMb
        {
            set
            {
                m_SeanceTrendMemoryInMb = value;
            }
            get
            {
                return m_SeanceTrendMemoryInMb;
            }
        }// SeanceTrendMemoryInMb

        /// <summary> Объем памяти медленных трендов, Мб </summary>
        public ulong SeanceSlowTrendMemoryInMb
        {
            set
            {
                m_SeanceSlowTrendMemoryInMb = value;
            }
            get
            {
                return m_SeanceSlowTrendMemoryInMb;
            }
        }// SeanceSlowTrendMemoryInMb

        public ulong SeanceDataMemoryInMb
        {
            get
            {
                // Plain ulong sum of the three memory sizes, which wraps silently on overflow.
                return m_SeanceTrendMemoryInMb + m_SeanceInspectionMemoryInMb + m_SeanceSlowTrendMemoryInMb;
            }
        }// SeanceDataMemoryInMb

        #endregion


        #region Private's methods, fields

        /// <summary> Внутренний метод инвалидации данных сводки сеанса </summary>
        private void _Invalidate()
        {
            m_SeanceStartTime = s_InvalidDateTime;
            // Both descriptions become the empty INVALID_SEANCE_KEY, which the description getters
            // treat as not converted.
            m_SeanceDescription = INVALID_SEANCE_KEY;
            m_SeanceExtendedDescription = INVALID_SEANCE_KEY;
        }// _Invalidate

        /// <summary> Внутренний метод установки расширенного описания сеанса </summary>
        private void _SetSeanceExtendedDescription()
        {
            Type inspectionDataTypes = typeof(InspectionDataTypes);
            Array enumerations = Enum.GetValues(inspectionDataTypes);
            // The enum count is only an initial capacity, not a length.
            StringBuilder extendedDescription = new StringBuilder(enumerations.Length);
            // SeanceDescription is always set by the conversion just before this call, so it does
            // not throw here.
            extendedDescription.AppendFormat(ResourceLoaderStr.GetString("txtSeanceStatistics"), SeanceDescription);
            extendedDescription.Append("\n\n");
            if (HasErrors)
            {
                extendedDescription.AppendFormat(ResourceLoaderStr.GetString("txtInvalidSeanceIdDescription"), m_SeanceKey);
            }
            else if (!Device_SeanceID_IsMatched && !IsEmpty)
            {
                extendedDescription.Append(ResourceLoaderStr.GetString("txtSeanceIdConflict"));
            }
            else
            {
                // Sorted by localised label, so the output order follows the resource texts, not
                // the enum values; two types with the same label would make Add throw.
                SortedList<string, InspectionDataTypes> reverseSortedEnumContainer = new SortedList<string, InspectionDataTypes>(enumerations.Length - 1);
                foreach (var item in enumerations)
                {
                    // Skips Undefined, whose value is -1.
                    if (((int)item).Equals(-1))
                    {
                        continue;
                    }
                    // The resource name is "txt" plus the enum name, e.g. "txtTrend".
                    reverseSortedEnumContainer.Add(ResourceLoaderStr.GetString(@"txt" + Enum.GetName(inspectionDataTypes, item)), (InspectionDataTypes)item);
                }
                foreach (var reverseSortedEnumEntry in reverseSortedEnumContainer)
                {
                    extendedDescription.AppendFormat("{0}{1}\n", reverseSortedEnumEntry.Key, GetStatisticsFor(reverseSortedEnumEntry.Value));
                }
            }
            m_SeanceExtendedDescription = extendedDescription.ToString();
        }// _SetSeanceExtendedDescription

        #endregion
        
        #region Private's fields

        #region Error's descriptions
        private const string INVALID_ERROR_DESCRIPTION = @"SeanceDescriptionDO: Данные не пересчитаны. Необходимо вызвать метод их инициализации ""RefreshData()"".";
        private const string SEANCE_KEY_IS_EMPTY = @"SeanceDescriptionDO: Значение строки ключа сеанса не может быть пустым.";
        private const string INVALID_SEANCE_KEY = "";
        #endregion

        /// <summary> Программный идентификатор сеанса, хранимый на сервере</summary>
        /// <remarks> **ВАЖНО** Идентификатор сеанса хранится по ссылке,
        /// а не по значению! </remarks>
        private readonly SystemID_ForSeance m_Program_SeanceID;

        /// <summary> Идентификатор соответствующих сеансу данных, установленный на приборе </summary>
        private SystemID_ForSeance m_Device_SeanceID;

        /// <summary> Статистика информационных данных сеанса </summary>
        private readonly Dictionary<InspectionDataTypes, UInt32> m_InspectionDataStatistics;

        /// <summary> Системный ключ сеанса </summary>
        private string m_SeanceKey;

        /// <summary> Время старта сеанса по времени сервера базы данных </summary>
        private DateTime m_SeanceStartTime;

        /// <summary> Ключ, необходимый для конвертации данных сеанса в данные о последнем сеансе </summary>
        private DateTime m_ConverterKey;

        /// <summary> Описание сеанса измерений </summary>
        private string m_SeanceDescription;

        /// <summary> Расширенное описание сеанса </summary>
        private string m_SeanceExtendedDescription;

        /// <summary> Время останова сеанса </summary>
        private DateTime m_SeanceStopTime;

        /// <summary> Прошедшее время сеанса </summary>
        private TimeSpan m_SeanceElapsedTime;
        
        private TimeSpan m_SeanceConfigDurationTime;

        /// <summary> Признак того был ли сеанс отработан</summary>
        private bool m_IsSeanceProcessed;

        /// <summary> Оставшееся время сеанса </summary>
        private TimeSpan m_SeanceRemainderTime;

        private ulong m_SeanceInspectionMemoryInMb;
        private ulong m_SeanceTrendMemoryInMb;
        private ulong m_SeanceSlowTrendMemoryInMb;

        /// <summary> Недействительное значение даты и времени </summary>
        private static readonly DateTime s_InvalidDateTime;

        /// <summary> Постоянное значение неопределенной даты начала сеанса </summary>
        public static readonly DateTime UndefinedStartTime;
        
        
        #endregion

        #region Static's consrtructor
        static SeanceDescriptionDO()
        {
            // DateTime.MaxValue means not converted, while UndefinedStartTime means conversion
            // failed; the two must stay distinct for HasErrors and the getters to tell them apart.
            s_InvalidDateTime = DateTime.MaxValue;
            UndefinedStartTime = DateTime.MinValue.AddDays(1);
        }
        #endregion

    }// class SeanceDescriptionDO
}
