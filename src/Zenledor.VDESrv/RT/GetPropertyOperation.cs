/*
 * Loads channel and measurement-parameter settings for one device of a machine from SQL Server
 * into a ChannelPropertyRepository. DoExecute first resolves the device model GUID from the
 * machine GUID and logical device number. It then builds the repository with that GUID and runs
 * three queries on the inherited connection, for vibration, tacho and regime channels. The queries
 * are assembled from shared SELECT, FROM and WHERE fragments with the link table name substituted,
 * and only the vibration query adds wave and spectrum columns. Each result row is read by column
 * position through SQL_Query_Indexes, filling a parameter object and, when the channel columns are
 * non-NULL, a channel object.
 */
using System;
using System.Data.SqlClient;
using System.Text;
using Zenledor.DomainObjects;

namespace Zenledor.VDESrv.RT
{
    /// <summary>
    /// Класс операции получения данных о свойствах каналов для прибора, с которым установлена связь в данный момент.
    /// </summary>
    internal class GetPropertyOperation : BaseOperation
    {
        #region Константы

        /// <summary>
        /// Separator placed between the SQL fragments when they are joined into one query, so the
        /// end of one fragment and the start of the next stay on separate lines.
        /// </summary>
        private const string STRING_SPLITTER = "\n";

        #region Имена таблиц в базе данных для каналов объекта контроля.

        /// <summary>
        /// Имя таблицы в базе данных для виброканалов объекта контроля.
        /// </summary>
        private const string DEVICE_VIBRO_CHANNELS_TABLE_NAME = @"TONL_DEV_VIBRO_CH_LINKS";
        /// <summary>
        /// Имя таблицы в базе данных для тахоканалов объекта контроля.
        /// </summary>
        private const string DEVICE_TACHO_CHANNELS_TABLE_NAME = @"TONL_DEV_TACHO_CH_LINKS";
        /// <summary>
        /// Имя таблицы в базе данных для режимных каналов объекта контроля.
        /// </summary>
        private const string DEVICE_REGIME_CHANNELS_TABLE_NAME = @"TONL_DEV_SAU_CH_LINKS";

        #endregion

        #region Используемые Sql-запросы

        /// <summary>
        /// Column list shared by all three channel queries, where {0} becomes the link table name.
        /// Positions here are read through SQL_Query_Indexes values 0 to 14, so adding, removing or
        /// reordering a column shifts every later index, including the wave columns that follow it
        /// in the vibration query.
        /// </summary>
        private const string SQL_QUERY_BODY_FOR_PARAMETER_PROPERTIES_SELECT = @"
            SELECT  {0}.CHANNEL_NUMBER
	                ,TCHANNEL_SETTINGS.CHANNEL_SETTING_ID
	                ,TCHANNEL_SETTINGS.ANGLE
	                ,TCHANNEL_SETTINGS.DIRECTION_TYPE_ID AS  DIRECTION_ID
	                ,TCHANNEL_SETTINGS.SYNCRO_GROUP_ID AS SYNCRO_ID
	                ,TPARAMETER_SETTINGS.COMMENT
	                ,TPARAMETER_SETTINGS.PARAMETER_SETTING_ID AS IDENTIFIER
	                ,TPARAMETER_SETTINGS.NAME
	                ,TPARAMETER_SETTINGS.ORDER_ID AS ORDER_NUMBER
	                ,TPARAMETER_SETTINGS.DATA_SIZE_ID AS DATA_SIZE
	                ,TPARAMETER_SETTINGS.DATA_TYPE_ID AS DATA_TYPE
	                ,TPARAMETER_SETTINGS.IS_CALCULATED
	                ,TPARAMETER_SETTINGS.VALUE_TYPE_ID AS VALUE_TYPE
	                ,TPARAMETER_SETTINGS.UNIT_TYPE_ID AS UNIT_TYPE
	                ,TPARAMETER_SETTINGS.SIGNAL_TYPE_ID AS SIGNAL_TYPE";

        /// <summary>
        /// Joins channel settings to the device's link table ({0}) and, through
        /// TCHANNEL_PARAMETER_LINKS, to parameter settings. All joins are inner, so a channel
        /// without a link row or without any linked parameter yields no row. A channel with several
        /// parameters yields one row per parameter.
        /// </summary>
        private const string SQL_QUERY_BODY_FOR_PARAMETER_PROPERTIES_FROM = @"
            FROM   TCHANNEL_SETTINGS INNER JOIN
                   {0} ON TCHANNEL_SETTINGS.CHANNEL_SETTING_ID = {0}.CHANNEL_SETTING_ID INNER JOIN
                   TPARAMETER_SETTINGS INNER JOIN
                   TCHANNEL_PARAMETER_LINKS ON TPARAMETER_SETTINGS.PARAMETER_SETTING_ID = TCHANNEL_PARAMETER_LINKS.PARAMETER_SETTING_ID ON 
                   TCHANNEL_SETTINGS.CHANNEL_SETTING_ID = TCHANNEL_PARAMETER_LINKS.CHANNEL_SETTING_ID";

        private const string SQL_QUERY_BODY_FOR_PARAMETER_PROPERTIES_WHERE = @"
            WHERE   ({0}.ONLINE_DEVICE_MODEL_ID = @OnlineDeviceModelID)";

        /// <summary>
        /// Extra columns for the vibration query only. They are appended right after the shared
        /// column list, so they start at position 15 (AverageAttenuation) and run to 33
        /// (SpectrumComments).
        /// </summary>
        private const string SQL_QUERY_BODY_FOR_WAVE_PROPERTIES_SELECT_ADDITION = @"
	                ,TWAVE_SETTINGS.WAVE_AVERAGE_ATTENUATION AS AVERAGE_ATTENUATION
	                ,TWAVE_SETTINGS.WAVE_AVERAGE_NUMBER AS AVERAGE_NUMBER
	                ,TWAVE_SETTINGS.WAVE_AVERAGE_SYNC_TYPE_ID AS SYNC_TYPE
	                ,TWAVE_SETTINGS.WAVE_AVERAGE_TYPE_ID AS AVERAGE_TYPE
	                ,TWAVE_SETTINGS.WAVE_HIGH_FREQUENCY AS HIGH_FREQUENCY
	                ,TWAVE_SETTINGS.WAVE_LOW_FREQUENCY AS LOW_FREQUENCY
	                ,TWAVE_SETTINGS.SAMPLES
	                ,TWAVE_SETTINGS.IS_SYNCRO
	                ,TSPECTRUM_SETTINGS.SPECTRUM_SETTING_ID
	                ,TSPECTRUM_SETTINGS.SPECTRUM_TYPE_ID
	                ,TSPECTRUM_SETTINGS.SPECTRUM_AVERAGE_NUMBER
	                ,TSPECTRUM_SETTINGS.SPECTRUM_AVERAGE_SYNC_TYPE_ID
	                ,TSPECTRUM_SETTINGS.SPECTRUM_AVERAGE_TYPE_ID
	                ,TSPECTRUM_SETTINGS.SPECTRUM_HIGH_FREQUENCY
	                ,TSPECTRUM_SETTINGS.LINES
	                ,TSPECTRUM_SETTINGS.SPECTRUM_LOW_FREQUENCY
	                ,TSPECTRUM_SETTINGS.OVERLAP_VALUE
	                ,TSPECTRUM_SETTINGS.WINDOW_TYPE_ID
	                ,TSPECTRUM_SETTINGS.COMMENT AS SPECTRUM_COMMENT";

        /// <summary>
        /// Inner joins to wave and spectrum settings for the vibration query. A vibration parameter
        /// without a wave row, or a wave without a spectrum row, is dropped, and a wave with
        /// several spectrum rows gives several rows.
        /// </summary>
        private const string SQL_QUERY_BODY_FOR_WAVE_PROPERTIES_FROM_ADDITION = @" 
	            INNER JOIN
                    TWAVE_SETTINGS ON TPARAMETER_SETTINGS.PARAMETER_SETTING_ID = TWAVE_SETTINGS.PARAMETER_SETTING_ID INNER JOIN
                    TSPECTRUM_SETTINGS ON TWAVE_SETTINGS.WAVE_SETTING_ID = TSPECTRUM_SETTINGS.WAVE_SETTING_ID";
     
        #endregion
        #endregion

        #region Поля

        /// <summary>
        /// GUID соединения, с которым выполняется операция.
        /// </summary>
        private readonly Guid m_MachineID;

        /// <summary>
        /// Номер прибора.
        /// </summary>
        private readonly uint m_DeviceNumber;

        /// <summary>
        /// GUID модели прибора из базы данных.
        /// </summary>
        private Guid m_OnlineDeviceModelID;

        /// <summary>
        /// Хранилище свойств каналов прибора.
        /// </summary>
        private ChannelPropertyRepository m_ChannelPropertyRepository;

        #endregion

        #region Конструктор

        /// <summary>
        /// Инициирует экземпляр <see cref="GetPropertyOperation"/>.
        /// </summary>
        /// <param name="parentOperation">Родительская операция.</param>
        /// <param name="contextObject">Объект, в контексте которого выполняется операция.</param>
        /// <param name="deviceNumber">Номер прибора</param>
        public GetPropertyOperation(BaseOperation parentOperation, IDCObject_MainProperties contextObject, Guid machineID, uint deviceNumber)
            : base(parentOperation, contextObject)
        {
            m_MachineID = machineID;
            m_DeviceNumber = deviceNumber;
            // The model GUID stays empty until DoExecute resolves it, and it is not read before
            // then.
            m_OnlineDeviceModelID = Guid.Empty;

            m_OperationName = ResourceLoaderStr.GetString("RTOpName_GetPropertyData");
            // Marks the operation as a structure read that needs read rights and a read block.
            m_OperationAction = OperationActionType.StructRead;
            m_CurrentHandler.RequestedBlockState = BlockState.BlockForRead;
            m_CurrentHandler.Rights = ReqRights.R;

            // Every read method below runs its commands on the inherited m_SQLConnection.
            m_UseSQL = true;
        }

        #endregion

        #region Методы, переопределяемые из BaseOperation

        /// <summary>
        /// Выполняет работу операции.
        /// </summary>
        public override void DoExecute()
        {
            // Order matters here. The model GUID is needed by the repository constructor and by
            // every channel query, and the repository must exist before the read methods add to
            // it. If the device has no model row, the exception from _ReadOnlineDeviceModelID
            // stops the operation before any channel is read.
            _ReadOnlineDeviceModelID();
            m_ChannelPropertyRepository = new ChannelPropertyRepository(m_MachineID, m_OnlineDeviceModelID, m_DeviceNumber);
            // Each query runs only if the previous one finished, so an exception in the vibration
            // read leaves the tacho and regime channels unread.
            _ReadVibroChannelProperties();
            _ReadTachoChannelProperties();
            _ReadRegimeChannelProperties();
        }

        /// <summary>
        /// Получает ответные данные операции.
        /// </summary>
        /// <param name="Result">Ответные данные операции.</param>
        /// <returns>Истина, если бы создано заявку пользователю.</returns>
        public override bool GetResult(out object Result)
        {
            // Returns the repository filled by DoExecute, or null if DoExecute has not run.
            Result = m_ChannelPropertyRepository;

            return false;
        }

        #endregion

        #region Технические методы

        /// <summary>
        /// Читает идентификатор модели прибора
        /// </summary>
        private void _ReadOnlineDeviceModelID()
        {
            // Looks up the model by machine GUID and logical device number; only the first
            // returned row is used.
            const string SQL_QUERY_BODY = @"
                SELECT   ONLINE_DEVICE_MODEL_ID
                FROM     TONLINE_DEVICES 
                WHERE   (MACHINE_ID = @MachineID) AND (LOGICAL_NUMBER = @DeviceNumber)";

            using (SqlCommand SqlCmd = new SqlCommand(SQL_QUERY_BODY, m_SQLConnection))
            {
                SqlCmd.Parameters.Add(new SqlParameter("MachineID", m_MachineID));
                // The device number is cast to int for the parameter. In the default unchecked
                // context a value above int.MaxValue wraps, for example 4294967295 becomes -1.
                SqlCmd.Parameters.Add(new SqlParameter("DeviceNumber", (int)m_DeviceNumber));
                using (SqlDataReader DataReader = SqlCmd.ExecuteReader())
                    try
                    {
                        if (DataReader.Read())
                        {
                            m_OnlineDeviceModelID = DataReader.GetGuid(0);
                        }
                        else
                        {
                            // The operation cannot build the channel queries without a model GUID,
                            // so a missing row becomes an exception.
                            throw new Exception(String.Format(@"Отсутствует ID модели прибора. Номер прибора: {0}", m_DeviceNumber));
                        }
                    }
                    finally
                    {
                        // The reader is closed before the next query runs on the same connection,
                        // which normally allows only one open reader at a time.
                        DataReader.Close();
                    }
            }
        }

        /// <summary>
        /// Получает запрос к БД для выборки виброканалов.
        /// </summary>
        private string QueryForVibroChannelProperties
        {
            get
            {
                // Fragment order is SELECT, wave columns, FROM, wave joins, WHERE. String.Format
                // then replaces every {0} in the joined text, so {0}.CHANNEL_NUMBER becomes
                // TONL_DEV_VIBRO_CH_LINKS.CHANNEL_NUMBER. Any literal brace added to a fragment
                // would have to be doubled for String.Format.
                return String.Format(
                    string.Join(
                        STRING_SPLITTER
                        , SQL_QUERY_BODY_FOR_PARAMETER_PROPERTIES_SELECT
                        , SQL_QUERY_BODY_FOR_WAVE_PROPERTIES_SELECT_ADDITION
                        , SQL_QUERY_BODY_FOR_PARAMETER_PROPERTIES_FROM
                        , SQL_QUERY_BODY_FOR_WAVE_PROPERTIES_FROM_ADDITION
                        , SQL_QUERY_BODY_FOR_PARAMETER_PROPERTIES_WHERE)
                , DEVICE_VIBRO_CHANNELS_TABLE_NAME);
            }
        }

        /// <summary>
        /// Получает запрос к БД для выборки тахоканалов.
        /// </summary>
        private string QueryForTachoChannelProperties
        {
            get
            {
                // Same as the vibration query without the wave and spectrum parts, so its rows
                // carry only columns 0 to 14.
                return String.Format(
                    string.Join(
                        STRING_SPLITTER
                        , SQL_QUERY_BODY_FOR_PARAMETER_PROPERTIES_SELECT
                        , SQL_QUERY_BODY_FOR_PARAMETER_PROPERTIES_FROM
                        , SQL_QUERY_BODY_FOR_PARAMETER_PROPERTIES_WHERE)
                          , DEVICE_TACHO_CHANNELS_TABLE_NAME);
            }
        }

        /// <summary>
        /// Получает запрос к БД для выборки режимных каналов.
        /// </summary>
        private string QueryForRegimeChannelProperies
        {
            get
            {
                // Identical to the tacho query except for the link table name.
                return String.Format(
                    string.Join(
                         STRING_SPLITTER
                         , SQL_QUERY_BODY_FOR_PARAMETER_PROPERTIES_SELECT
                         , SQL_QUERY_BODY_FOR_PARAMETER_PROPERTIES_FROM
                         , SQL_QUERY_BODY_FOR_PARAMETER_PROPERTIES_WHERE)
                          , DEVICE_REGIME_CHANNELS_TABLE_NAME);
            }
        }

        /// <summary>
        /// Индексы результатов выполнения sql-запроса.
        /// </summary>
        private enum SQL_Query_Indexes : int
        {
            /// <summary>
            /// Values are column positions in the query text and must follow the SELECT order
            /// exactly. Positions 0 to 14 come from the shared column list, and 15 to 33 exist only
            /// in vibration rows.
            /// </summary>
            ChannelNumber = 0,
            ChannelIdentifier,
            Angle,
            Direction,
            SyncroId,
            Comments,
            Identifier,
            Name,
            OrderNumber,
            DataSize,
            DataType,
            IsCalculated,
            ParameterValueType,
            UnitType,
            SignalType,
            AverageAttenuation,
            AverageNumber,
            AverageSyncType,
            AverageType,
            HighFrequency,
            LowFrequency,
            Samples,
            IsSinchro,
            SpectrumSettingId,
            SpectrumTypeID,
            SpectrumAverageNumber,
            SpectrumAverageSyncType,
            SpectrumAverageType,
            SpectrumHighFrequency,
            SpectrumLines,
            SpectrumLowFrequency,
            SpectrumOverlapValue,
            SpectruWindowType,
            SpectrumComments,
        }

        /// <summary>
        /// Заполняет поля общие для всек типов каналов.
        /// </summary>
        /// <param name="channelProperty">Параметры канала.</param>
        /// <param name="channelType">Тип канала.</param>
        /// <param name="dataReader">Источник данных.</param>
        private void _FillChannelProperty(ChannelProperties channelProperty, ChannelTypes channelType, SqlDataReader dataReader)
        {
            #region id канала
            // Channel fields come from columns 1 to 4. GetInt32 and GetGuid throw on NULL, which
            // is why the caller checks Angle, Direction and SyncroId before calling.
            channelProperty.Identifier = dataReader.GetGuid((int)SQL_Query_Indexes.ChannelIdentifier);
            #endregion

            #region угол
            channelProperty.Angle = dataReader.GetInt32((int)SQL_Query_Indexes.Angle);
            #endregion

            #region направление
            // The stored integer is turned into DirectionTypes through EnumerationConverter rather
            // than a direct cast.
            channelProperty.Direction = (DirectionTypes)EnumerationConverter.ConvertToEnumValue(typeof(DirectionTypes), dataReader.GetInt32((int)SQL_Query_Indexes.Direction));
            #endregion

            #region ID синхрогруппы
            channelProperty.SyncroId = dataReader.GetInt32((int)SQL_Query_Indexes.SyncroId);
            #endregion
        }

        /// <summary>
        /// Заполняет параметры измерения согласно схеме в БД.
        /// </summary>
        /// <param name="parameterProperty">Параметры измерения канала.</param>
        /// <param name="channelType">Тип канала.</param>
        /// <param name="dataReader">Источник данных.</param>
        private void _FillParameterProperty(ParameterProperties parameterProperty, ChannelTypes channelType, SqlDataReader dataReader)
        {
            // A fresh ChannelProperties object is built for every row. A channel linked to several
            // parameters is therefore filled and passed to AddChannelProperty once per parameter
            // row, and the repository decides how repeats are kept.
            var channelProperty = new ChannelProperties();
            // Despite the variable name, true means at least one of Angle, ChannelNumber,
            // Direction or SyncroId is NULL. Only when all four are present is the channel part
            // filled and stored, while the parameter part below is filled either way.
            bool isDataBaseOk = CheckNullParametersInBase(dataReader);
            if (!isDataBaseOk)
            {
                _FillChannelProperty(channelProperty, channelType, dataReader);
                // ResetChangeFlag runs after every channel field is set, so no assignment comes
                // after the reset.
                channelProperty.ResetChangeFlag();
                // The channel number is read again from column 0, and the caller's channelType
                // tells the repository which kind of channel this is.
                m_ChannelPropertyRepository.AddChannelProperty(dataReader.GetInt32((int)SQL_Query_Indexes.ChannelNumber), channelType, channelProperty);
            }

            #region Комментарий
            // Для режимного канала может не быть комментария
            parameterProperty.Comments = dataReader.IsDBNull((int)SQL_Query_Indexes.Comments) ?
                string.Empty : dataReader.GetString((int)SQL_Query_Indexes.Comments);
            #endregion

            #region Идентификатор
            // Identifier, Name and the enum columns are read without NULL checks, so these columns
            // must be non-NULL. A NULL there makes the reader throw and aborts the whole read.
            parameterProperty.Identifier = dataReader.GetGuid((int)SQL_Query_Indexes.Identifier);
            #endregion

            #region Название
            parameterProperty.Name = dataReader.GetString((int)SQL_Query_Indexes.Name);
            #endregion

            #region Номер по порядку
            parameterProperty.OrderNumer = dataReader.GetInt32((int)SQL_Query_Indexes.OrderNumber);
            #endregion

            #region Размерность данных
            parameterProperty.DataSize = (DataSizes)EnumerationConverter.ConvertToEnumValue(typeof(DataSizes), dataReader.GetInt32((int)SQL_Query_Indexes.DataSize));
            #endregion

            #region Тип данных
            parameterProperty.DataType = (DataTypes)EnumerationConverter.ConvertToEnumValue(typeof(DataTypes), dataReader.GetInt32((int)SQL_Query_Indexes.DataType));
            #endregion

            #region Признак вычисляемого параметра
            // IS_CALCULATED is read as a 16-bit integer, so any nonzero value such as 1 or -1
            // gives true and 0 gives false.
            parameterProperty.IsCalculated = !dataReader.GetInt16((int)SQL_Query_Indexes.IsCalculated).Equals(0);
            #endregion

            #region Вид представления данных
            parameterProperty.ParameterValueType = (ValueTypes)EnumerationConverter.ConvertToEnumValue(typeof(ValueTypes), dataReader.GetInt32((int)SQL_Query_Indexes.ParameterValueType));
            #endregion

            #region Единица измерения
            parameterProperty.UnitType = (UnitTypes)EnumerationConverter.ConvertToEnumValue(typeof(UnitTypes), dataReader.GetInt32((int)SQL_Query_Indexes.UnitType));
            #endregion
            
        }

        /// <summary>
        /// Returns true when any of the four channel columns is NULL and false when all are
        /// present, which is the opposite of what the caller's variable name suggests.
        /// </summary>
        private bool CheckNullParametersInBase(SqlDataReader dataReader)
        {
            if (dataReader.IsDBNull((int)SQL_Query_Indexes.Angle) || dataReader.IsDBNull((int)SQL_Query_Indexes.ChannelNumber)
                    || dataReader.IsDBNull((int)SQL_Query_Indexes.Direction) || dataReader.IsDBNull((int)SQL_Query_Indexes.SyncroId))
                return true;
            return false;
        }

        /// <summary>
        /// Заполняет параметры измерения согласно схеме в БД для виброканала.
        /// </summary>
        /// <param name="waveProperty">Параметры измерения виброканала.</param>
        /// <param name="dataReader">Источник данных.</param>
        private void _FillWaveProperty(WaveProperties waveProperty, SqlDataReader dataReader)
        {
            // Shared parameter columns are filled first with ChannelTypes.Vibro, then the
            // wave-only columns that only the vibration query returns.
            _FillParameterProperty(waveProperty, ChannelTypes.Vibro, dataReader);

            #region Тип сигнала
            // SIGNAL_TYPE is in the shared column list but is read only for vibration parameters.
            waveProperty.SignalType = (SignalTypes)EnumerationConverter.ConvertToEnumValue(typeof(SignalTypes), dataReader.GetInt32((int)SQL_Query_Indexes.SignalType));
            #endregion

            #region Параметры сигнала
            #region Степень ослабления накопленного сигнала порой неограничена, поэтому тут нет проверки
            // GetFloat performs no conversion, so this and the other float columns must be stored
            // as single-precision reals, or the reader throws an invalid cast.
            waveProperty.AverageAttenuation = dataReader.GetFloat((int)SQL_Query_Indexes.AverageAttenuation);
            #endregion
            #region Число усреднений
            waveProperty.AverageNumber = dataReader.GetInt32((int)SQL_Query_Indexes.AverageNumber);
            #endregion
            #region Hид синхронизации
            waveProperty.AverageSyncType = (SyncTypes)EnumerationConverter.ConvertToEnumValue(typeof(SyncTypes), dataReader.GetInt32((int)SQL_Query_Indexes.AverageSyncType));
            #endregion
            #region Вид усреднения
            waveProperty.AverageType = (AverageTypes)EnumerationConverter.ConvertToEnumValue(typeof(AverageTypes), dataReader.GetInt32((int)SQL_Query_Indexes.AverageType));
            #endregion
            #region Верхняя граница анализируемого диапазона
            waveProperty.HighFrequency = dataReader.GetFloat((int)SQL_Query_Indexes.HighFrequency);
            #endregion
            #region Нижняя граница анализируемого диапазона
            waveProperty.LowFrequency = dataReader.GetFloat((int)SQL_Query_Indexes.LowFrequency);
            #endregion
            #region Количество отсчетов
            waveProperty.Samples = dataReader.GetInt32((int)SQL_Query_Indexes.Samples);
            #endregion
            #endregion

            #region Параметры спектра
            #region ID спектра
            // waveProperty.Spectrum is not created here, so it must already exist when the wave
            // object is constructed.
            waveProperty.Spectrum.Identifier = dataReader.GetGuid((int)SQL_Query_Indexes.SpectrumSettingId);
            #endregion
            #region Вид спектра
            // SPECTRUM_TYPE_ID is converted into DataTypes, the same enum used for the parameter
            // data type.
            waveProperty.Spectrum.DataType = (DataTypes)EnumerationConverter.ConvertToEnumValue(typeof(DataTypes), dataReader.GetInt32((int)SQL_Query_Indexes.SpectrumTypeID));
            #endregion
            #region Число усреднений
            waveProperty.Spectrum.AverageNumber = dataReader.GetInt32((int)SQL_Query_Indexes.SpectrumAverageNumber);
            #endregion
            #region Вид синхронизации
            waveProperty.Spectrum.AverageSyncType = (SyncTypes)EnumerationConverter.ConvertToEnumValue(typeof(SyncTypes), dataReader.GetInt32((int)SQL_Query_Indexes.SpectrumAverageSyncType));
            #endregion
            #region Вид усреднения
            waveProperty.Spectrum.AverageType = (AverageTypes)EnumerationConverter.ConvertToEnumValue(typeof(AverageTypes), dataReader.GetInt32((int)SQL_Query_Indexes.SpectrumAverageType));
            #endregion
            #region Верхняя граница анализируемого диапазона
            waveProperty.Spectrum.HighFrequency = dataReader.GetFloat((int)SQL_Query_Indexes.SpectrumHighFrequency);
            #endregion
            #region Количество отсчетов
            waveProperty.Spectrum.Lines = dataReader.GetInt32((int)SQL_Query_Indexes.SpectrumLines);
            #endregion
            #region Нижняя граница анализируемого диапазона
            waveProperty.Spectrum.LowFrequency = dataReader.GetFloat((int)SQL_Query_Indexes.SpectrumLowFrequency);
            #endregion
            #region Коэффициент перекрытия
            waveProperty.Spectrum.OverlapValue = dataReader.GetFloat((int)SQL_Query_Indexes.SpectrumOverlapValue);
            #endregion
            #region Вид весового окна
            waveProperty.Spectrum.WindowType = (WindowTypes)EnumerationConverter.ConvertToEnumValue(typeof(WindowTypes), dataReader.GetInt32((int)SQL_Query_Indexes.SpectruWindowType));
            #endregion
            #region Комментарий
            // A NULL spectrum comment becomes an empty string, matching the handling of the
            // parameter comment.
            waveProperty.Spectrum.Comments = dataReader.IsDBNull((int)SQL_Query_Indexes.SpectrumComments) ?
                string.Empty : dataReader.GetString((int)SQL_Query_Indexes.SpectrumComments);
            #endregion
            #endregion
        }

        /// <summary>
        /// Считывает информацию о всех виброканалах прибора.
        /// </summary>
        private void _ReadVibroChannelProperties()
        {
            // Each row is one vibration parameter with its wave and spectrum settings. It is
            // filled, its change flag is cleared, and it is stored under its channel number.
            using (SqlCommand SqlCmd = new SqlCommand(QueryForVibroChannelProperties, m_SQLConnection))
            {
                SqlCmd.Parameters.Add(new SqlParameter("OnlineDeviceModelID", m_OnlineDeviceModelID));
                using (SqlDataReader DataReader = SqlCmd.ExecuteReader())
                    try
                    {
                        while (DataReader.Read())
                        {
                            WaveProperties waveProperty = new WaveProperties();
                            _FillWaveProperty(waveProperty, DataReader);
                            waveProperty.ResetChangeFlag();
                            m_ChannelPropertyRepository.AddVibroChannelProperty(DataReader.GetInt32((int)SQL_Query_Indexes.ChannelNumber), waveProperty);
                        }
                    }
                    finally
                    {
                        DataReader.Close();
                    }

            }
        }

        /// <summary>
        /// Считывает информацию о всех тахоканалах прибора.
        /// </summary>
        private void _ReadTachoChannelProperties()
        {
            // Same loop as for vibration channels, but with plain ParameterProperties and
            // ChannelTypes.Tacho, reading only the shared columns.
            using (SqlCommand SqlCmd = new SqlCommand(QueryForTachoChannelProperties, m_SQLConnection))
            {
                SqlCmd.Parameters.Add(new SqlParameter("OnlineDeviceModelID", m_OnlineDeviceModelID));
                using (SqlDataReader DataReader = SqlCmd.ExecuteReader())
                    try
                    {
                        while (DataReader.Read())
                        {
                            ParameterProperties parameterProperty = new ParameterProperties();
                            _FillParameterProperty(parameterProperty, ChannelTypes.Tacho, DataReader);
                            parameterProperty.ResetChangeFlag();
                            // Rows are stored by channel number, so a channel with several
                            // parameters results in several calls with the same number.
                            m_ChannelPropertyRepository.AddTachoChannelPropery(DataReader.GetInt32((int)SQL_Query_Indexes.ChannelNumber), parameterProperty);
                        }
                    }
                    finally
                    {
                        DataReader.Close();
                    }

            }
        }

        /// <summary>
        /// Считывает информацию о всех режимных каналах прибора.
        /// </summary>
        private void _ReadRegimeChannelProperties()
        {
            // Regime rows follow the tacho path, using ChannelTypes.Regime and
            // AddRegimeChannelProperty.
            using (SqlCommand SqlCmd = new SqlCommand(QueryForRegimeChannelProperies, m_SQLConnection))
            {
                SqlCmd.Parameters.Add(new SqlParameter("OnlineDeviceModelID", m_OnlineDeviceModelID));
                using (SqlDataReader DataReader = SqlCmd.ExecuteReader())
                    try
                    {
                        while (DataReader.Read())
                        {
                            ParameterProperties parameterProperty = new ParameterProperties();
                            _FillParameterProperty(parameterProperty, ChannelTypes.Regime, DataReader);
                            parameterProperty.ResetChangeFlag();
                            m_ChannelPropertyRepository.AddRegimeChannelProperty(DataReader.GetInt32((int)SQL_Query_Indexes.ChannelNumber), parameterProperty);
                        }
                    }
                    finally
                    {
                        DataReader.Close();
                    }

            }
        }
        #endregion
    }
}
