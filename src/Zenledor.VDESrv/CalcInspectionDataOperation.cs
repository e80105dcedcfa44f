/*
 * Recalculates inspection data for a list of IDs, which the constructor flag marks as route IDs or
 * point IDs. DoOperation opens a transacted connection, builds a formulas adapter, a VBScript
 * executor and the SQL commands, runs CalcInspections, then releases everything and commits unless
 * the operation was stopped. The constructor creates the configuration dictionaries, script-object
 * tables, rotation and sync-wave maps and wave caches once, and the calculation steps share them.
 * Helper methods send progress only when it changes and log localized warnings when a math call
 * returns an unexpected code or a script formula fails, is interrupted or yields a value that
 * cannot be converted. Two helpers reinterpret raw byte buffers as float or UInt32 arrays.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Data;
using System.Data.SqlClient;
using System.Runtime.InteropServices;
using System.ComponentModel;

using VdeMathLib;

using Zenledor.VDEFacade;
using Zenledor.VDEScripting;
using Zenledor.VDECommon;
using Zenledor.DomainObjects;
using Zenledor.VDEDataArrayFilesManager;

namespace Zenledor.VDESrv
{
	internal partial class CalcInspectionDataOperation : BaseOperation
	{
        #region Constants

        /// <summary>
        /// Status codes compared with the uint results of the math routines.
        /// CheckMathResultForSpectrum gives E_INVALIDARG a log reason of its own, while the other
        /// checks treat any value but S_OK as a failure.
        /// </summary>
        private const uint S_OK = (uint)0;
        private const uint E_INCORRECTARRAYLENGTH = 0x8E010001;
        private const uint E_INVALIDARG = 0x80070057; //"Invalid function argument"
        /// <summary>
        /// Passed to the WaveCache constructor when the operation is created.
        /// </summary>
        protected const uint CACHE_WAVE_COUNT = 40;
        protected const uint SELECTED_POINT_COUNT = 400;

        protected const int SCRIPT_TIMEOUT = 60000; // 60 sec
        protected const int SCRIPT_CHECK_CANCEL_INTERVAL = 100; // ms
        /// <summary>
        /// 45% - определение параметров $AllXXX$
        /// </summary>
        private const int PROGRESS_PARAMS = 45;
        /// <summary>
        /// 5% - определение параметров регионов
        /// </summary>
        private const int PROGRESS_PARAMS_REGIONS = 50;
        /// <summary>
        /// 45% - вычисление формул для машин
        /// </summary>
        private const int PROGRESS_MACHINE_FORMULAS = 95;
        /// <summary>
        /// Progress values for the setup and configuration stages. The PROGRESS_GET_CFG_* values
        /// rise 5, 10, 40, 60, 90 across MM points, waves, bands, phases and point formulas.
        /// </summary>
        private const int PROGRESS_PREPARE = 1;
        private const int PROGRESS_GET_CFG = 10;
        private const int PROGRESS_GET_CFG_MMPOINTS = 5;
        private const int PROGRESS_GET_CFG_WAVES = 10;
        private const int PROGRESS_GET_CFG_BANDS = 40;
        private const int PROGRESS_GET_CFG_PHASES = 60;
        private const int PROGRESS_GET_CFG_POINT_FORMULAS = 90;
        private const int PROGRESS_CALC_PARAMS_PREPARE = 3;
        /// <summary>
        /// 17% - подготовка данных для расчета выражений в точке, перебор ВСЕХ точек машин
        /// </summary>
        private const int PROGRESS_CALC_PARAMS_GET_PREVIOUS = 20;
        /// <summary>
        /// 55% - вычисление параметров, вычисление выражений в точках, запись вычисленных параметров в БД
        /// </summary>
        private const int PROGRESS_CALC_PARAMS_POINT_DATA = 75;
        private const float MIN_ROTATION_VALUE_HZ = 1e-3f;

        #endregion

        /// <summary>
        /// Saved by DoOperation so that _SendProgress reports through the same AsyncOperation the
        /// caller supplied.
        /// </summary>
        private AsyncOperation m_AsyncOperation;
		private readonly List<Guid> m_IDList; //контрольные точки или маршруты
		private readonly bool m_IsMachineEventIDs; //true - идентификаторы маршрутов, false - точек
		/// <summary>
		/// Read by GetResult: while it stays false, the result object is true.
		/// </summary>
		private bool m_fErrorExists;

        /// <summary>
        /// Built in the constructor from m_ScriptVibroParamObjects and m_VibroParams, which is why
        /// those two dictionaries are created before it.
        /// </summary>
        private readonly VibroParamsScriptObject m_VibroParamsScriptObject;
        private readonly Dictionary<VibroChannelID, Dictionary<Guid, float>> m_VibroParams; //Key - ВСП, value - (Key - вибропараметр, value - значение вибропарметра)
        //Вибропараметры сигналов - скриптовые переменные
        private readonly Dictionary<VibroSignalChannelID, Dictionary<VibroParameterProperties, Guid>> m_ScriptVibroParamObjects; //Key - сигнальный ВСП, value - (Key - тип вибропараметра, value - id объекта-вибропараметра)
        private readonly SortedDictionary<string, CalcInspectionDataOperationNameSpace.TachoRegimeParamScriptObjectItem> m_ScriptTachoRegimeParamObjects;
        private readonly SortedDictionary<string, CalcInspectionDataOperationNameSpace.SignalScriptObjectItem> m_ScriptSignalObjects; //Key - Имя тахометра, Value - SignalScriptObjectItem
        //Все объекты данных, имена которых указаны в формулах. Key - Имя объекта для подстановки в формулы, value - объект данных (см. CalcPointParams)
        private readonly SortedDictionary<string, object> m_ScriptObjectNames;

        #region Wave Cache
        private readonly CalcInspectionDataOperationNameSpace.WaveCache m_WaveCache;
        #endregion
        /// <summary>
        /// Taken from the context data manager in the constructor and handed to the formulas
        /// adapter in DoOperation.
        /// </summary>
        private readonly IFloatDataArrayFileManager m_WaveDataManager;

        #region Параметры, требующие расчета
        private bool m_HaveCalcBands;
        private bool m_HaveCalcPhases;
        private bool m_HaveElementPointFormulas;
        private bool m_HaveMachineFormulas;
        #endregion
        #region Данные о конфигурации объекта

        private readonly SortedDictionary<Guid, CalcInspectionDataOperationNameSpace.MMPointsData> m_CfgMMPointsData; //Key - id точки, value - данные о точке
        //Key1 - id контролльной точки, Key2 - id точки, value - данные о настройках точки для сигнала с точки (в конфигурации - параметры CalcPointParams)
        private readonly SortedDictionary<Guid, SortedDictionary<Guid, CalcInspectionDataOperationNameSpace.PointSettingData>> m_CfgWavePointSettingsData;
        //Key1 - id контролльной точки, Key2 - id точки, value - данные о настройках точки для огибающей с точки (в конфигурации - параметры CalcPointParams)
        private readonly SortedDictionary<Guid, SortedDictionary<Guid, CalcInspectionDataOperationNameSpace.PointSettingData>> m_CfgEnvelopePointSettingsData;
        //Машинные формулы
        private readonly List<CalcInspectionDataOperationNameSpace.FormulaData> m_CfgMachineFormulas;
        /// <summary>
        /// Created and initialized in real mode at the start of DoOperation. Its finally block
        /// finalizes it only when creation got that far, which the null check detects.
        /// </summary>
        private FormulasNS.FormulasAdapter m_FormulasAdapter;
        #endregion
        /// <summary>
        /// Created by CreateScriptExecutor and set back to null by DisposeScriptExecutor.
        /// InterruptScriptExecution calls it without a null check, so it must exist whenever a
        /// script is interrupted.
        /// </summary>
        private VBScriptExecutor m_VBScriptExecutor;
        private CalcInspectionDataOperationNameSpace.FormulaExecutionInfo m_FormulaExecutionInfo; //Информация о выполняемой формуле (для точек, машин) - для прерывания выполнения скриптов
        private bool m_ScriptExecutingIsInterrupted; //Признак, что скрипт был прерван (при этом error-transaction == false)
        private string m_ScriptInterruptReason = ""; //Причина прерывания скрипта
        private ScriptResultInfo m_ScriptResultInfo;
        /// <summary>
        /// Created unsignaled in the constructor and closed in DoOperation's finally block, after
        /// which the event cannot be used again for this instance.
        /// </summary>
        private readonly ManualResetEvent m_ScriptWaitEvent;
        private IVdeCalculatedParameters m_CurrentVDEPointData;

        #region Расчетные данные
        private List<CalcInspectionDataOperationNameSpace.MachineEventFormulas> m_MachineFormulasToCalculate; //Для всех путешествий вычисляем СРАЗУ, чтобы не ставить несколько запросов
        #endregion

        #region Constants, Properties and Variables

        private DateTime m_CurrentEventTime = DateTime.MinValue; // текущее время выполнения формул. по умолчанию - MinValue.
        /// <summary>
        /// Starts at -1, outside the 0 to 100 range that _SendProgress clamps to, so the first
        /// progress report is always sent.
        /// </summary>
        private int m_PreviousProgress = -1;
        /// <summary>
        /// Prefix that MakePointCode puts before the point number. It is empty by default, and then
        /// point codes begin with the number itself.
        /// </summary>
        private string m_CurrentMachineTopology = "";
        private Guid m_CurrentMachineID = Guid.Empty;
        private Guid m_CurrentMachineModelSettingID = Guid.Empty; //Текущая модель настроек
        private Guid m_PreviousMachineModelSettingID = Guid.Empty; //Предыдущая модель настроек

        #endregion
        #region SQL

        //Путешествия, по которым необходимо выполнить расчет полиномов
        private SqlCommand m_sqlSelectInspectionEvents;
        //Информация о путешествии
        private SqlCommand m_sqlSelectInspectionInfo;
        //Очистка данных в таблицах для расчетных данных
        private SqlCommand m_sqlDeleteCalculatedParameters;
        private SqlCommand m_sqlDeleteMachineFormulas;
        //Точки и сигналы с них для вычислений
        private SqlCommand m_sqlSelectMMPoints;
        private SqlCommand m_sqlSelectWaves;
        private SqlCommand m_sqlSelectEnvelopes;
        //Расчетные полосы
        private SqlCommand m_sqlSelectBands;
        //Данные о ссылке на относительные полосы
        private SqlCommand m_sqlSelectRelRmBands;
        //Расчетные фазы
        private SqlCommand m_sqlSelectPhases; //Доп. фазы
        //Расчетные выражения для элементов описания точек
        private SqlCommand m_sqlSelectPointFormulas;
        //Расчетные машинные выражения
        private SqlCommand m_sqlSelectMachineFormulas;
        //Расчет значений региона регулярной точки
        private SqlCommand m_sqlRegionCalc;

        //Получение данных для вычисления параметра вибрации
        private SqlCommand m_sqlCreateTmpRegionTable;
        private SqlCommand m_sqlDropTmpRegionsTable;
        private SqlCommand m_sqlInsertTmpRegionsTable;
        private SqlCommand m_sqlSelectSyncData;

        private SqlCommand m_sqlSelectDataObjectNames;
        private SqlCommand m_sqlSelectDataObjectEnvelopeNames;
        private SqlCommand m_sqlSelectDataObjectValues;
        private SqlCommand m_sqlSelectVibroParameters;
        private SqlCommand m_sqlSelectVibroParameterValues;
        private SqlCommand m_sqlSelectTachoRegimeParameterNames;
        private SqlCommand m_sqlSelectTachoRegimeParameterValues;
        //Данные для расчета частоты вращения вала
        private SqlCommand m_sqlSelectRotationParams;
        private SqlCommand m_sqlSelectRotationValues;

        //Для определения числа вейвлетов для точки, на которой вычисляется параметр
        private SqlCommand m_sqlGetWaveCount;

        //Вычисленные данные
        private SqlCommand m_sqlInsertMeasureValue;
        private SqlCommand m_sqlInsertParamValue;
        private SqlCommand m_sqlUpdateParamValue;
        private SqlCommand m_sqlDeleteParamValue;
        private uint m_InsertedValuesCount;
        private uint m_UpdatedValuesCount;
        private uint m_DeletedValuesCount;

        #endregion
       
        readonly CacheForCalcWaves m_WCache;
        readonly CacheForRotations m_RCache;
        readonly SortedDictionary<Guid, Dictionary<int, CalcInspectionDataOperationNameSpace.RotationItem>> m_Rotations;
        readonly Dictionary<Guid, Dictionary<Guid, CalcInspectionDataOperationNameSpace.SyncWaveItem>> m_SyncWaves; // идентификатор путешествия - оборот

        readonly SortedDictionary<Guid, Dictionary<Int32, Dictionary<MachineVibroChannelID, CalcInspectionDataOperationNameSpace.RotationItemExt>>> m_ExtendedRotations; //ID путешествия - номер оборота - идентификатор виброканала машины - информация об обороте

        /// <summary>
        /// Wraps m_SQLConnection for the whole run. DoOperation commits it or rolls it back in its
        /// finally block and then disposes it.
        /// </summary>
        private SQLTransactConnection m_TransactedConnection;
        /// <summary>
        /// Built in the constructor from the catalog, the database name and a Trends or BlackBox
        /// subfolder, each ending in a backslash. For catalog C:\Db and database Main, the trends
        /// path is C:\Db\Main\Trends\.
        /// </summary>
        readonly string m_TrendsDirectory;
        readonly string m_BlackBoxDirectory;

		/// <summary>
		/// Creates every collection, cache and the wait event up front, then sets the lock and
		/// rights requirements. The ID list holds route IDs when isMachineEventIDs is true and
		/// point IDs otherwise.
		/// </summary>
		public CalcInspectionDataOperation(BaseOperation parentOperation, IDCObject_MainProperties contextObject, List<Guid> idList, bool isMachineEventIDs)
			: base(parentOperation, contextObject)
		{
			m_OperationName = ResourceLoaderStr.GetString("CalcInspectionDataOperation");
			m_ActivityName = m_OperationName;

            m_VibroParams = new Dictionary<VibroChannelID, Dictionary<Guid, float>>();

            m_ScriptVibroParamObjects = new Dictionary<VibroSignalChannelID,Dictionary<VibroParameterProperties, Guid>>();
            m_VibroParamsScriptObject = new VibroParamsScriptObject(m_ScriptVibroParamObjects, m_VibroParams);
            m_ScriptTachoRegimeParamObjects = new SortedDictionary<string, CalcInspectionDataOperationNameSpace.TachoRegimeParamScriptObjectItem>();
            m_ScriptSignalObjects = new SortedDictionary<string,CalcInspectionDataOperationNameSpace.SignalScriptObjectItem>();
            m_ScriptObjectNames = new SortedDictionary<string,object>();
            
            m_WaveCache = new CalcInspectionDataOperationNameSpace.WaveCache(CACHE_WAVE_COUNT);
            m_ScriptWaitEvent = new ManualResetEvent(false);
            
            // The base constructor has already run at this point, so the context data manager is
            // available.
            m_WaveDataManager = this.m_ContextDataManage.WavesDataManager;
            
            m_CfgMMPointsData = new SortedDictionary<Guid, CalcInspectionDataOperationNameSpace.MMPointsData>();
            m_CfgWavePointSettingsData = new SortedDictionary<Guid, SortedDictionary<Guid, CalcInspectionDataOperationNameSpace.PointSettingData>>();
            m_CfgEnvelopePointSettingsData = new SortedDictionary<Guid, SortedDictionary<Guid, CalcInspectionDataOperationNameSpace.PointSettingData>>();
            m_CfgMachineFormulas = new List<CalcInspectionDataOperationNameSpace.FormulaData>();

            m_Rotations = new SortedDictionary<Guid, Dictionary<int, CalcInspectionDataOperationNameSpace.RotationItem>>();
            m_ExtendedRotations = new SortedDictionary<Guid, Dictionary<Int32, Dictionary<MachineVibroChannelID, CalcInspectionDataOperationNameSpace.RotationItemExt>>>();

            m_SyncWaves = new Dictionary<Guid, Dictionary<Guid, CalcInspectionDataOperationNameSpace.SyncWaveItem>>();

			m_IDList = idList;
			m_IsMachineEventIDs = isMachineEventIDs;

            // Both caches read m_IDList and m_IsMachineEventIDs, so they must be built after those
            // fields are assigned.
            m_WCache = new CacheForCalcWaves(m_IDList, m_IsMachineEventIDs);
            m_RCache = new CacheForRotations(m_IDList, m_IsMachineEventIDs);

            // Marks the operation as a data write and sets the handler to request a write block
            // and write rights.
            m_OperationAction = OperationActionType.DataWrite;
            m_CurrentHandler.RequestedBlockState = BlockState.BlockForWrite;
            m_CurrentHandler.Rights = ReqRights.W;

			m_UseSQL = true;

            m_TrendsDirectory = contextObject.DBCatalog + @"\" + m_ContextObject.DBName + @"\Trends\";
            m_BlackBoxDirectory = contextObject.DBCatalog + @"\" + m_ContextObject.DBName + @"\BlackBox\";
		}

		/// <summary>
		/// Runs one calculation pass: create the transacted connection, create and initialize the
		/// formulas adapter, create the script executor and SQL commands, run CalcInspections, then
		/// log whether it finished or was cancelled. m_IsHaveResults is cleared first and set only
		/// after that logging, so an exception leaves it false.
		/// </summary>
		protected override void DoOperation(int numberToCheck, AsyncOperation asyncOp)
		{
            // Stays null unless the catch block captures an exception; it is then passed to
            // Complete.
            Exception ex = null;
            m_AsyncOperation = asyncOp;
			try
			{
				m_IsHaveResults = false;
                // Must come before CreateScriptExecutor, which reads the current notation through
                // this connection.
                m_TransactedConnection = new SQLTransactConnection(m_SQLConnection);

                string infoMsg = string.Format(ResourceLoaderStr.GetString("CalcInspectionDataOperation_BeginOperation")); //"Выполнение операции расчета данных обследований"
                WriteLogMessage(infoMsg, "", "", m_OperationName, MessageType.Info);

                m_FormulasAdapter = new FormulasNS.FormulasAdapter();
                m_FormulasAdapter.InitializeRealMode(m_TransactedConnection, m_WaveDataManager, m_TrendsDirectory, m_BlackBoxDirectory);
				
                CreateScriptExecutor();
				CreateSQLs();

				CalcInspections();

                // IsStopped decides which of the two informational messages is logged.
                if (!IsStopped())
                {
                    infoMsg = string.Format(ResourceLoaderStr.GetString("CalcInspectionDataOperation_EndOperation")); //"Выполнение операции расчета данных обследований завершено"
                    WriteLogMessage(infoMsg, "", "", m_OperationName, MessageType.Info);
                }
                else
                {
                    infoMsg = string.Format(ResourceLoaderStr.GetString("CalcInspectionDataOperation_CancelOperation")); //"Выполнение операции расчета данных обследований отменено"
                    WriteLogMessage(infoMsg, "", "", m_OperationName, MessageType.Info);
                }
				m_IsHaveResults = true;
			}
			catch(Exception E) 
			{
                // The transaction is rolled back, and the exception is kept for Complete and
                // reported with the client and database names. It is not rethrown.
                m_TransactedConnection.Rollback();
                ex = E;
				VDEFacade.VDException.Report(E, m_CurrentHandler.CurrentClientHandler.ClientName, m_ContextObject.DBName);
			}
			finally
			{
				// Cleanup runs whether or not the calculation succeeded. The SQL commands and
				// script executor are released, the wait event is closed and the adapter
				// finalized. The transaction is then committed unless the operation was stopped,
				// the connection is disposed, and Complete signals the outcome with any captured
				// exception.
				DisposeSQLs();
                DisposeScriptExecutor();
                m_ScriptWaitEvent.Close();

                if (m_FormulasAdapter != null)
                    m_FormulasAdapter._Finalize();

                if (!IsStopped())
                {
                    m_TransactedConnection.Commit();
                }
                else
                {
                    m_TransactedConnection.Rollback();
                }
                m_TransactedConnection.Dispose();

				Complete(ex, asyncOp);
			}
		}

		public override bool GetResult(out object Result)
		{
			// Result is true when no error flag has been set. The method itself returns false in
			// every case.
			Result = !m_fErrorExists;
			return false;
		}

		#region Processing

		private void _SendProgress(int nProgress)
		{
            // Clamps the value to 0..100, using SCRIPT_CHECK_CANCEL_INTERVAL (value 100) as the
            // upper bound. It sends the value only when it differs from the last one sent. For
            // example, 130 becomes 100, and a following call with 100 or 130 sends nothing.
            nProgress = Math.Max(0, nProgress);
            nProgress = Math.Min(SCRIPT_CHECK_CANCEL_INTERVAL, nProgress);

            if (nProgress != m_PreviousProgress)
            {
                SendProgress(nProgress, m_AsyncOperation, m_ActivityName);
                m_PreviousProgress = nProgress;
            }
		}

		private void InterruptScriptExecution(string messageResourceID, params string[] parameters)
		{
            // Asks the executor to stop the running script, then stores a localized reason built
            // from the resource ID and its arguments and raises the interrupted flag. The
            // Report*FormulaInterrupted methods later log that stored reason.
            m_VBScriptExecutor.InterruptExecution();

            m_ScriptInterruptReason = string.Format(ResourceLoaderStr.GetString(messageResourceID), parameters);
            m_ScriptExecutingIsInterrupted = true;
		}

        #region LogServer

        private string MakePointCode(int pointNumber, string directionTypeSymbol, string pointSuffix)
        {
            // Builds the code used in log messages. Topology T, number 3, symbol V and suffix A
            // give "T3 V A", because the topology and the number are joined without a space.
            return string.Format("{0}{1} {2} {3}", m_CurrentMachineTopology, pointNumber, directionTypeSymbol, pointSuffix);
        }

        /// <summary>
        /// The two RemBandNotCalc reports share one message naming the point and band. They differ
        /// only in the localized reason: a bad configuration or missing links.
        /// </summary>
        private void ReportRemBandNotCalc_BadRBCfg(string pointCode, string bandName)
        {
            string msg = string.Format(ResourceLoaderStr.GetString("CalcInspectionDataOperation_RemBandNotCalc"), pointCode, bandName);
            string reason = ResourceLoaderStr.GetString("CalcInspectionDataOperation_RemBandNotCalc_BadRBCfg_Reason");
            WriteLogMessage(msg, reason, "", m_OperationName, MessageType.Warning);
        }

        private void ReportRemBandNotCalc_NoLinks(string pointCode, string bandName)
        {
            string msg = string.Format(ResourceLoaderStr.GetString("CalcInspectionDataOperation_RemBandNotCalc"), pointCode, bandName);
            string reason = ResourceLoaderStr.GetString("CalcInspectionDataOperation_RemBandNotCalc_NoLinks_Reason");
            WriteLogMessage(msg, reason, "", m_OperationName, MessageType.Warning);
        }

        /// <summary>
        /// The frequency-value warnings use the same message text, with a reason for either a
        /// missing link or missing data.
        /// </summary>
        private void ReportNoLinkFrequencyMessage(string pointCode, string bandName)
        {
            string message = string.Format(ResourceLoaderStr.GetString("CalcInspectionDataOperation_CannotFindFrequencyValueMsg"), pointCode, bandName);
            string reason = ResourceLoaderStr.GetString("CalcInspectionDataOperation_CannotFindFrequencyValueReason_NoLink");

            WriteLogMessage(message, reason, "", m_OperationName, MessageType.Warning);
        }

        private void ReportNoDataFrequencyMessage(string pointCode, string bandName)
        {
            string message = string.Format(ResourceLoaderStr.GetString("CalcInspectionDataOperation_CannotFindFrequencyValueMsg"), pointCode, bandName);
            string reason = ResourceLoaderStr.GetString("CalcInspectionDataOperation_CannotFindFrequencyValueReason_NoData");

            WriteLogMessage(message, reason, "", m_OperationName, MessageType.Warning);
        }

        /// <summary>
        /// Uses the relative-band message with a reason saying the frequency value is too small.
        /// </summary>
        private void ReportTooSmallFrequencyValueMessage(string pointCode, string bandName)
        {
            string message = string.Format(ResourceLoaderStr.GetString("CalcInspectionDataOperation_CannotCalculateRelBandMsg"), pointCode, bandName);
            string reason = ResourceLoaderStr.GetString("CalcInspectionDataOperation_CannotCalculateRelBandReason_TooSmallValue");

            WriteLogMessage(message, reason, "", m_OperationName, MessageType.Warning);
        }

        /// <summary>
        /// The phase warnings share one message and give a reason for either a missing frequency or
        /// missing synchronization data.
        /// </summary>
        private void ReportNoLinkFrequencyForPhaseMessage(string pointCode, string bandName)
        {
            string message = string.Format(ResourceLoaderStr.GetString("CalcInspectionDataOperation_CannotCalculatePhaseMsg"), pointCode, bandName);
            string reason = ResourceLoaderStr.GetString("CalcInspectionDataOperation_CannotCalculatePhaseReason_NoFrequency");

            WriteLogMessage(message, reason, "", m_OperationName, MessageType.Warning);
        }

        private void ReportNoSyncDataForPhaseMessage(string pointCode, string bandName)
        {
            string message = string.Format(ResourceLoaderStr.GetString("CalcInspectionDataOperation_CannotCalculatePhaseMsg"), pointCode, bandName);
            string reason = ResourceLoaderStr.GetString("CalcInspectionDataOperation_CannotCalculatePhaseReason_NoSyncData");

            WriteLogMessage(message, reason, "", m_OperationName, MessageType.Warning);
        }

        #region VdeMath

        /// <summary>
        /// Returns true only when hr equals valid_hr, which may differ from S_OK; otherwise it logs
        /// a warning and returns false. E_INVALIDARG is tested first, so it gets its own reason and
        /// counts as a failure even if it is passed as valid_hr. Any other mismatch logs the raw
        /// code: for example, hr 1 with valid_hr 0 logs the HResult reason with 1.
        /// </summary>
        private bool CheckMathResultForSpectrum(string pointCode, uint hr, uint valid_hr)
        {
            bool bRes = false;

            if (hr == E_INVALIDARG)
            {
                string msg = string.Format(ResourceLoaderStr.GetString("CalcInspectionDataOperation_CalcSpectrumError"), pointCode);
                string reason = ResourceLoaderStr.GetString("CalcInspectionDataOperation_CalcSpectrumReason_InvalidArg");

                WriteLogMessage(msg, reason, "", m_OperationName, MessageType.Warning);
            }
            else if (hr != valid_hr)
            {
                string msg = string.Format(ResourceLoaderStr.GetString("CalcInspectionDataOperation_CalcSpectrumError"), pointCode);
                string reason = string.Format(ResourceLoaderStr.GetString("CalcInspectionDataOperation_HResultReason"), hr);

                WriteLogMessage(msg, reason, "", m_OperationName, MessageType.Warning);
            }
            else
            {
                bRes = true;
            }

            return bRes;
        }

        /// <summary>
        /// Succeeds only on S_OK. Any other code is logged as a convert-and-filter warning, with
        /// the numeric code as the reason.
        /// </summary>
        private bool CheckMathResultForConvertAndFilterWave(string pointCode, uint hr)
        {
            bool bRes = false;

            if (hr != S_OK)
            {
                string msg = string.Format(ResourceLoaderStr.GetString("CalcInspectionDataOperation_ConvertAndFilterWaveError"), pointCode);
                string reason = string.Format(ResourceLoaderStr.GetString("CalcInspectionDataOperation_HResultReason"), hr);

                WriteLogMessage(msg, reason, "", m_OperationName, MessageType.Warning);
            }
            else
            {
                bRes = true;
            }

            return bRes;
        }

        /// <summary>
        /// The band and phase checks follow the same rule and add the band name to the message:
        /// S_OK returns true, and anything else logs a warning with the code and returns false.
        /// </summary>
        private bool CheckMathResultForCalcParam(string pointCode, string bandName, uint hr)
        {
            bool bRes = false;

            if (hr != S_OK)
            {
                string msg = string.Format(ResourceLoaderStr.GetString("CalcInspectionDataOperation_CalcBandError"), pointCode, bandName);
                string reason = string.Format(ResourceLoaderStr.GetString("CalcInspectionDataOperation_HResultReason"), hr);

                WriteLogMessage(msg, reason, "", m_OperationName, MessageType.Warning);
            }
            else
            {
                bRes = true;
            }

            return bRes;
        }

        private bool CheckMathResultForCalcPhase(string pointCode, string bandName, uint hr)
        {
            bool bRes = false;

            if (hr != S_OK)
            {
                string msg = string.Format(ResourceLoaderStr.GetString("CalcInspectionDataOperation_CalcPhaseError"), pointCode, bandName);
                string reason = string.Format(ResourceLoaderStr.GetString("CalcInspectionDataOperation_HResultReason"), hr);

                WriteLogMessage(msg, reason, "", m_OperationName, MessageType.Warning);
            }
            else
            {
                bRes = true;
            }

            return bRes;
        }

        #endregion
        #region Script Execution

        /// <summary>
        /// The interrupted-formula reports use m_ScriptInterruptReason as the reason, so
        /// InterruptScriptExecution must set it first. Both the point and machine variants add the
        /// recommendation text.
        /// </summary>
        private void ReportCalcPointFormulaInterrupted(string parameterName, string pointCode)
        {
            string msg = string.Format(ResourceLoaderStr.GetString("CalcInspectionDataOperation_CalcPointFormulaInterrupted"), pointCode, parameterName);
            string recommendation = ResourceLoaderStr.GetString("CalcInspectionDataOperation_CalcFormulaRecommendation");
            WriteLogMessage(msg, m_ScriptInterruptReason, recommendation, m_OperationName, MessageType.Warning);
        }

        private void ReportCalcMachineFormulaInterrupted(string parameterName)
        {
            string msg = string.Format(ResourceLoaderStr.GetString("CalcInspectionDataOperation_CalcMachineFormulaInterrupted"), parameterName);
            string recommendation = ResourceLoaderStr.GetString("CalcInspectionDataOperation_CalcFormulaRecommendation");
            WriteLogMessage(msg, m_ScriptInterruptReason, recommendation, m_OperationName, MessageType.Warning);
        }

        private void ReportCalcPointFormulaErrorMessage(string parameterName, string pointCode, ref ScriptResultInfo scriptResultInfo)
        {
            string msg = string.Format(ResourceLoaderStr.GetString("CalcInspectionDataOperation_CalcPointFormulaError"), pointCode, parameterName);
            string reason = string.Format(ResourceLoaderStr.GetString("CalcInspectionDataOperation_CalcFormulaReason"), scriptResultInfo.ErrorCode, scriptResultInfo.ErrorMsg, scriptResultInfo.ErrorLineNumber + 1);
            string recommendation = ResourceLoaderStr.GetString("CalcInspectionDataOperation_CalcFormulaRecommendation");
            WriteLogMessage(msg, reason, recommendation, m_OperationName, MessageType.Warning);
        }

        private void ReportCalcMachineFormulaErrorMessage(string parameterName, ref ScriptResultInfo scriptResultInfo)
        {
            string msg = string.Format(ResourceLoaderStr.GetString("CalcInspectionDataOperation_CalcMachineFormulaError"), parameterName);
            string reason = string.Format(ResourceLoaderStr.GetString("CalcInspectionDataOperation_CalcFormulaReason"), scriptResultInfo.ErrorCode, scriptResultInfo.ErrorMsg, scriptResultInfo.ErrorLineNumber + 1);
            string recommendation = ResourceLoaderStr.GetString("CalcInspectionDataOperation_CalcFormulaRecommendation");
            WriteLogMessage(msg, reason, recommendation, m_OperationName, MessageType.Warning);
        }

        private void ReportCalcPointFormulaConvertError(string parameterName, string pointCode, object valueToConvert)
        {
            // Logged when a formula result cannot be converted; the value itself is formatted into
            // the reason.
            string msg = string.Format(ResourceLoaderStr.GetString("CalcInspectionDataOperation_CalcPointFormulaError"), pointCode, parameterName);
            string reason = string.Format(ResourceLoaderStr.GetString("CalcInspectionDataOperation_CalcFormulaConvertReason"), valueToConvert);
            string recommendation = ResourceLoaderStr.GetString("CalcInspectionDataOperation_CalcFormulaRecommendation");
            WriteLogMessage(msg, reason, recommendation, m_OperationName, MessageType.Warning);
        }

        private void ReportCalcMachineFormulaConvertError(string parameterName, object valueToConvert)
        {
            string msg = string.Format(ResourceLoaderStr.GetString("CalcInspectionDataOperation_CalcMachineFormulaError"), parameterName);
            string reason = string.Format(ResourceLoaderStr.GetString("CalcInspectionDataOperation_CalcFormulaConvertReason"), valueToConvert);

            // Unlike the point variant, the machine conversion warning passes an empty
            // recommendation.
            WriteLogMessage(msg, reason, "", m_OperationName, MessageType.Warning);
        }

        #endregion

        #endregion

        #region Script Executing

        /// <summary>
        /// Subscribes OnGetDataObject so the executor can request data objects from this operation.
        /// It then registers global objects under their class names: ValueTypesScriptObject always,
        /// plus one unit-types object chosen by the current notation.
        /// </summary>
        private void CreateScriptExecutor()
        {
            this.m_VBScriptExecutor = new VBScriptExecutor();
            this.m_VBScriptExecutor.GetDataObject += new GetDataObjectEventHandler(this.OnGetDataObject);

            //Глобальное скриптовое имя на константы
            Dictionary<string, object> globalCfgScriptObjects = new Dictionary<string, object>();

            globalCfgScriptObjects.Add(typeof(ValueTypesScriptObject).Name, new ValueTypesScriptObject());

            // The command and the reader are disposed when this block ends, before the objects are
            // registered below.
            using (SqlCommand sqlSelectConfigNotationInfo = m_TransactedConnection.CreateCommand(@"SELECT NOTATION_TYPE_ID FROM TNOTATION_CURRENT", false))
            using (SqlDataReader sqlDRConfigNotationInfo = sqlSelectConfigNotationInfo.ExecuteReader())
            {
                // Only the first row of TNOTATION_CURRENT is read, and its integer is cast to
                // CalcNotations. SI adds SiUnitTypesScriptObject and FPS adds
                // FpsUnitTypesScriptObject. Any other value adds no unit object, leaving only the
                // value-types object.
                sqlDRConfigNotationInfo.Read();
                switch ((CalcNotations)sqlDRConfigNotationInfo.GetInt32(0))
                {
                    case CalcNotations.SI:
                        globalCfgScriptObjects.Add(typeof(SiUnitTypesScriptObject).Name, new SiUnitTypesScriptObject());
                        break;
                    case CalcNotations.FPS:
                        globalCfgScriptObjects.Add(typeof(FpsUnitTypesScriptObject).Name, new FpsUnitTypesScriptObject());
                        break;
                    default:
                        break;
                }
            }

            m_VBScriptExecutor.RegisterGlobalDataObjects(globalCfgScriptObjects, true);
        }

        private void DisposeScriptExecutor()
        {
            // Returns at once when no executor exists, so DoOperation's finally block can call it
            // even if creation never happened.
            if (this.m_VBScriptExecutor == null)
            {
                return;
            }

            // Removing a newly created delegate detaches the handler, because delegates with the
            // same target and method compare equal.
            this.m_VBScriptExecutor.GetDataObject -= new GetDataObjectEventHandler(this.OnGetDataObject);
            this.m_VBScriptExecutor.Dispose();
            this.m_VBScriptExecutor = null;
        }

        #endregion

        #region Common wave handling

        /// <summary>
        /// Reinterprets each 4-byte group as a float with BitConverter, which follows the machine's
        /// byte order. A 12-byte buffer gives 3 floats, and a 10-byte buffer throws
        /// ArgumentException. An empty buffer gives an empty array, and a null buffer fails when
        /// Length is read.
        /// </summary>
        protected float[] ConvertToFloatArray(byte[] src)
        {
            if (src.Length % sizeof(float) != 0)
            {
                throw new ArgumentException();
            }
            int floatSize = src.Length / sizeof(float);

            float[] dst = new float[floatSize];

            for (int i = 0; i < floatSize; i++)
            {
                dst[i] = BitConverter.ToSingle(src, i * sizeof(float));
            }

            return dst;
        }

        /// <summary>
        /// Follows the same rule for UInt32: 8 bytes give 2 values, and any length not divisible by
        /// 4 throws ArgumentException.
        /// </summary>
        protected UInt32[] ConvertToUInt32Array(byte[] src)
        {
            if (src.Length % sizeof(UInt32) != 0)
            {
                throw new ArgumentException();
            }
            int uint32Size = src.Length / sizeof(UInt32);

            UInt32[] dst = new UInt32[uint32Size];

            for (int i = 0; i < uint32Size; i++)
            {
                dst[i] = BitConverter.ToUInt32(src, i * sizeof(UInt32));
            }

            return dst;
        }

        #endregion

        #endregion
    }
}
