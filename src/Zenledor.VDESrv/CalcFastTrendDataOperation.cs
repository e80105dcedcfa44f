/*
 * Computes formula-based parameter trends for one machine slice from a fast trend data file and
 * writes them to a ".formulas.tnd" file next to that source file. DoOperation builds the script
 * executor and the prepared SQL commands, then CalcFastTrend reads slice and formula configuration
 * from the database, opens the source file, maps device channels to point numbers and caches the
 * channel trends that scripts can reference. Each formula then runs as a VBScript once per merged
 * time stamp; scripts fetch their inputs through OnGetDataObject from shared script objects whose
 * values are refreshed before every run. Results go to a temp file that replaces the formulas
 * file; on cancel, trends the run did not produce are first copied from the previous formulas
 * file. Formula failures are logged and recorded in _fErrorExists, which GetResult reports
 * inverted.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.ComponentModel;
using System.Threading;
using Zenledor.DomainObjects;
using Zenledor.VDEFacade;
using Zenledor.VDECommon;
using Zenledor.VDESrv.CalcFastTrendDataOperationNameSpace;
using Zenledor.VDEScripting;
using Zenledor.Astd3DataFiles;
using Astd3DataFileLib;
using Zenledor.TagConversionUtilsLib;
using Zenledor.AstdFilesCommon;
using TrendTypes = Zenledor.Astd3DataFiles.TrendTypes;

namespace Zenledor.VDESrv
{
    /// <summary>
    /// One instance serves one machine and one slice; its fields are filled step by step by
    /// CalcFastTrend, and later steps read what earlier steps stored.
    /// </summary>
    class CalcFastTrendDataOperation: BaseOperation
    {
        /// <summary>
        /// Column ordinals for the machine formula query; they follow its SELECT list from column 0
        /// up to column 5, so a change to that SELECT must be mirrored here.
        /// </summary>
        enum MachineFormulaIndexes
        {
            MachineModelSettingID = 0,
            ParameterSettingID,
            Name,
            Formula,
            UnitType,
            OrderID,
        }

        /// <summary>
        /// Column ordinals for the slice info query, from EVENT_TIME at 0 to ONAME at 10, in the
        /// same order as its SELECT list.
        /// </summary>
        enum SliceInfoIndexes
        {
            EventTime = 0,
            MachineID,
            MachineModelSettingID,
            MachineNumber,
            MachineName,
            ShopCode,
            ShopName,
            PlantCode,
            PlantName,
            OrganizationCode,
            OrganizationName,
        }

        /// <summary>
        /// Ordinals for the tacho and regime parameter names query; the first three entries match
        /// its three selected columns.
        /// </summary>
        enum TachoRegimeParameterIndexes
        {
            SignalTypeID = 0,
            PointNumber,
            FormulaID,
            Value,
        }

        /// <summary>
        /// Ordinals shared by the three channel map queries, each of which selects CHANNEL_NUMBER
        /// first and POINT_NUMBER second.
        /// </summary>
        enum TachoRegimeParameterMapIndexes
        {
            DeviceChannelNumber = 0,
            PointNumber,
        }

        /// <summary>
        /// Numbering starts at 6 because the region columns come after the six formula columns of
        /// the machine formula query, so HighAlarmLevel is column 6 and HaveLowWarningLevel is
        /// column 13.
        /// </summary>
        enum FormulaRegionSettingIndexes
        {
            HighAlarmLevel = 6,
            HighWarningLevel,
            LowAlarmLevel,
            LowWarningLevel,
            HaveHighAlarmLevel,
            HaveHighWarningLevel,
            HaveLowAlarmLevel,
            HaveLowWarningLevel
        }

        /// <summary>
        /// Lets CopyTrend copy values with the right element type: date-time values for time
        /// trends, float values for parameter trends.
        /// </summary>
        delegate void CopyTrendValuesDelegate(ITrendData3 srcData, ITrendData3 trgData);

        /// <summary>
        /// Success code that ScriptResultInfo.ErrorCode is compared against after each script run.
        /// </summary>
        const uint S_OK = 0;

        protected const int SCRIPT_TIMEOUT = 60000;     // Макс. время выполнения формулы скрипта
        protected const int SCRIPT_CHECK_CANCEL_INTERVAL = 100;     // Интервал, с которым будет проверяться Cancel при выполнении формул.
        /// <summary>
        /// Progress percent reported once the script objects and channel maps are ready.
        /// </summary>
        protected const int PROGRESS_PREPARE = 5;
        /// <summary>
        /// Progress percent reported after the file data is cached; CalcFastTrendParams spreads the
        /// remaining range up to 100 over the formulas.
        /// </summary>
        protected const int PROGRESS_LOAD_FILE = 10;

        /// <summary>
        /// Kept so _SendProgress can report progress from any step without the operation being
        /// passed down.
        /// </summary>
        AsyncOperation _asyncOperation = null;

        readonly Guid _machineID;            // ID машины, для которой считаются пареметры
        readonly Guid _sliceID;              // ID среза, для которого выполняются расчеты
        string _fastTrendFileName = null;    // Имя файла, из которого берутся данные каналов
        /// <summary>
        /// Wrapper over the opened source file, TndFile or TndFile3 depending on the detected
        /// format; it stays null when the name is empty, the file is absent or the format is
        /// neither of the two handled types.
        /// </summary>
        Astd3TndFileBase _fastTrendFile = null;
        /// <summary>
        /// Read from the slice row and used as the parameter of the tacho and regime parameter
        /// names query.
        /// </summary>
        Guid _currentMachineModelSettingID = Guid.Empty;

        /// <summary>
        /// Path.GetTempFileName creates an empty file at this path; results are written here, then
        /// copied over the formulas file and the temp file is deleted.
        /// </summary>
        readonly string _formulasTempFileName;
        /// <summary>
        /// All three maps go from a device channel number to a point number; LoadDataFromFile
        /// consults them to rename channels read from a TndFile source, and a later row for the
        /// same channel overwrites an earlier one.
        /// </summary>
        Dictionary<Int32, Int32> _mapDeviceChannelRegimeParam = new Dictionary<Int32, Int32>();    // Уставки режима
        Dictionary<Int32, Int32> _mapDeviceChannelTachoParam = new Dictionary<Int32, Int32>();    // Уставки тахометра
        Dictionary<Int32, Int32> _mapDeviceChannelVibroParam = new Dictionary<Int32, Int32>();    // Уставки Виброперемещения

        /// <summary>
        /// Set when a formula is interrupted, fails in the script or returns a value that cannot be
        /// stored; GetResult reports its negation.
        /// </summary>
        bool _fErrorExists = false;

        /// <summary>
        /// Keyed by upper-case script object name; several names made for the same point share one
        /// item, so setting Value through any of them changes what all of them return to the
        /// script.
        /// </summary>
        readonly SortedDictionary<string, TachoRegimeParamScriptObjectItem> _scriptTachoRegimeParamObjects = new SortedDictionary<string, TachoRegimeParamScriptObjectItem>();
        /// <summary>
        /// For each formula parameter setting ID, the script object names of the points that
        /// formula depends on; created empty in GetCfgData and filled in
        /// PrepareParametersScriptObjects, so the names query must run after the formulas are
        /// loaded.
        /// </summary>
        Dictionary<Guid, List<string>> m_ParamsFromFormula = new Dictionary<Guid, List<string>>();

        /// <summary>
        /// Used only as a set of known names, all values are null; ParseFormulaText keeps only
        /// tokens found here.
        /// </summary>
        readonly SortedDictionary<string, object> _scriptObjectNames = new SortedDictionary<string, object>();
        /// <summary>
        /// Whole trend data per script object name as read from the source file; when several
        /// trends produce the same name, only the first one read is kept.
        /// </summary>
        SortedDictionary<string, ParamDataAndProperty> m_CacheParamsFromFile = new SortedDictionary<string, ParamDataAndProperty>();

        /// <summary>
        /// Set as soon as one formula row is read; CalcFastTrend returns early while it is false,
        /// which also keeps the division by the formula count in CalcFastTrendParams away from
        /// zero.
        /// </summary>
        bool m_HaveMachineFormulas = false;
        /// <summary>
        /// SortedDictionary keyed by GUID, so formulas are calculated in GUID order; when the query
        /// returns several rows for one parameter setting, the last row wins.
        /// </summary>
        readonly SortedDictionary<Guid, FormulaData> m_CfgMachineFormulas = new SortedDictionary<Guid, FormulaData>();   // Формулы, введенные пользователем
        /// <summary>
        /// Filled for the same keys as m_CfgMachineFormulas, so the lookup by formula ID in
        /// CalcFastTrendParams always finds an entry.
        /// </summary>
        readonly SortedDictionary<Guid, ParamRegionProperties> m_CfgFormulasRegions = new SortedDictionary<Guid, ParamRegionProperties>();   // Граничные уставки формул


        /// <summary>
        /// Created in CreateScriptExecutor and released in DisposeScriptExecutor; one executor runs
        /// every formula of the operation in turn.
        /// </summary>
        VBScriptExecutor _vbScriptExecutor = null;

        /// <summary>
        /// Formula text and the names to register for the formula being calculated;
        /// CalculateFormula reads it instead of taking parameters.
        /// </summary>
        FormulaExecutionInfo _formulaExecutionInfo;
        /// <summary>
        /// Set by InterruptScriptExecution and reset once per formula in CalcFastTrendParams, so
        /// after an interrupt it stays set for the rest of that formula.
        /// </summary>
        bool _scriptExecutingIsInterrupted = false;
        string _scriptInterruptReason = "";
        /// <summary>
        /// Written by the executor's end callback and read only after _scriptWaitEvent has been
        /// signaled.
        /// </summary>
        ScriptResultInfo _scriptResultInfo;
        /// <summary>
        /// Starts unsignaled; reset before each script run, set by the end callback and closed when
        /// DoOperation finishes, so one instance runs only once.
        /// </summary>
        readonly ManualResetEvent _scriptWaitEvent = new ManualResetEvent(false);


        /// <summary>
        /// Prepared commands made by CreateSQLs and released by DisposeSQLs; each needs its
        /// parameter value set before it is executed.
        /// </summary>
        SqlCommand _sqlSelectSliceInfo = null;
        SqlCommand _sqlSelectMachineFormulas = null;
        SqlCommand _sqlSelectTachoRegimeParameterNames = null;
        SqlCommand _sqlSelectRegimeParameterMap = null;
        SqlCommand _sqlSelectTachoParameterMap = null;
        SqlCommand _sqlSelectRegimeVParameterMap = null;

        /// <summary>
        /// Wraps m_SQLConnection; the notation query and every prepared command are created through
        /// it.
        /// </summary>
        SQLTransactConnection _transactedConnection;

        /// <summary>
        /// Last progress value sent; starting at -1 makes the first call to _SendProgress always
        /// report.
        /// </summary>
        int _previousProgress = -1;

        /// <summary>
        /// Marks the operation as a data read that needs a read block and read rights; the temp
        /// result file is created on disk here, before the operation runs.
        /// </summary>
        public CalcFastTrendDataOperation(BaseOperation parentOperation, IDCObject_MainProperties contextObject, Guid machineID, Guid sliceID)
            : base(parentOperation, contextObject)
        {
            m_OperationName = ResourceLoaderStr.GetString("CalcFastTrendDataOperation");
            m_ActivityName = m_OperationName;

            _machineID = machineID;
            _sliceID = sliceID;

            m_OperationAction = OperationActionType.DataRead;
            m_CurrentHandler.RequestedBlockState = BlockState.BlockForRead;
            m_CurrentHandler.Rights = ReqRights.R;
            m_UseSQL = true;

            _formulasTempFileName = Path.GetTempFileName();
        }

        protected override void DoOperation(int numberToCheck, AsyncOperation asyncOp)
        {
            // Filled when the work throws, and handed to Complete so the caller learns of the
            // failure.
            Exception exceptionToHandle = null;
            _asyncOperation = asyncOp;

            try
            {
                m_IsHaveResults = false;
                // Must be created before CreateScriptExecutor and CreateSQLs, since both create
                // their commands through this connection.
                _transactedConnection = new SQLTransactConnection(m_SQLConnection);

                string s = String.Format(ResourceLoaderStr.GetString("CalcFastTrendDataOperation_BeginOperation"));
                WriteLogMessage(s, "", "", m_OperationName, MessageType.Information);

                CreateScriptExecutor();
                CreateSQLs();
                CalcFastTrend();

                // A cancelled run logs a separate message but still counts as having results.
                if (!IsStopped())
                {
                    s = String.Format(ResourceLoaderStr.GetString("CalcFastTrendDataOperation_EndOperation"));
                    WriteLogMessage(s, "", "", m_OperationName, MessageType.Information);
                }
                else
                {
                    s = String.Format(ResourceLoaderStr.GetString("CalcFastTrendDataOperation_CancelOperation"));
                    WriteLogMessage(s, "", "", m_OperationName, MessageType.Information);
                }
                // Reached both after a finished and after a cancelled calculation; formula errors
                // do not prevent it because they are only logged.
                m_IsHaveResults = true;
            }
            catch (Exception exception)
            {
                exceptionToHandle = exception;
                VDException.Report(exception, m_CurrentHandler.CurrentClientHandler.ClientName, m_ContextObject.DBName);
            }
            finally
            {
                // Cleanup runs in every case; DisposeSQLs and DisposeScriptExecutor skip objects
                // that were never created, so a failure halfway through setup still reaches
                // Complete.
                DisposeSQLs();
                DisposeScriptExecutor();
                _scriptWaitEvent.Close();
                _transactedConnection.Dispose();
                Complete(exceptionToHandle, asyncOp);
            }
        }

        /// <summary>
        /// The Result object is true when no formula error was recorded; the method itself returns
        /// false in every case.
        /// </summary>
        public override bool GetResult(out object Result)
        {
            Result = !_fErrorExists;
            return false;
        }

        private void DisposeScriptExecutor()
        {
            // Returns at once when the executor was never created or is already released, so the
            // method can be called more than once.
            if (_vbScriptExecutor == null)
                return;
            // The handler is removed before Dispose so the executor no longer calls back into this
            // operation.
            _vbScriptExecutor.GetDataObject -= OnGetDataObject;
            _vbScriptExecutor.Dispose();
            _vbScriptExecutor = null;
        }

        void _SendProgress(int nProgress)
        {
            // Clamps to 0..100 and drops repeats: a request for 105 is sent as 100, and a second
            // request for 100 sends nothing.
            nProgress = Math.Max(0, nProgress);
            nProgress = Math.Min(100, nProgress);
            if (nProgress != _previousProgress)
            {
                SendProgress(nProgress, _asyncOperation, m_ActivityName);
                _previousProgress = nProgress;
            }
        }

        #region Erorr strings

        new void InterruptScriptExecution(string messageResourceID, params string[] parameters)
        {
            // Requires the executor to exist; it is called both while a script is running (on
            // cancel) and before any run (when input data is missing), and in both cases the
            // caller then checks _scriptExecutingIsInterrupted.
            _vbScriptExecutor.InterruptExecution();
            // The reason is formatted from a resource string with the given parameters and later
            // logged by ReportCalcMachineFormulaInterrupted.
            _scriptInterruptReason = String.Format(ResourceLoaderStr.GetString(messageResourceID), parameters);
            _scriptExecutingIsInterrupted = true;
        }

        /// <summary>
        /// Сообщает об ошибке при расчете формулы
        /// </summary>
        void ReportCalcMachineFormulaErrorMessage(string parameterName, ref ScriptResultInfo scriptResultInfo)
        {
            // The reason text carries the executor's error code, message and its line number plus
            // one.
            string logMessage = String.Format(ResourceLoaderStr.GetString("CalcFastTrendDataOperation_CalcMachineFormulaError"), parameterName);
            string reason = String.Format(ResourceLoaderStr.GetString("CalcFastTrendDataOperation_CalcFormulaReason"),
                scriptResultInfo.ErrorCode, scriptResultInfo.ErrorMsg, scriptResultInfo.ErrorLineNumber + 1);
            string recommendation = ResourceLoaderStr.GetString("CalcFastTrendDataOperation_CalcFormulaRecommendation");
            WriteLogMessage(logMessage, reason, recommendation, m_OperationName, MessageType.Error);
        }

        /// <summary>
        /// Сообщает об ошибке приведения результата выполнения формулы к числовому типу
        /// </summary>
        void ReportCalcMachineFormulaConvertError(string parameterName, object valueToConvert)
        {
            // Used when the script result cannot be turned into a finite float, and the offending
            // value goes into the reason text.
            string logMessage = String.Format(ResourceLoaderStr.GetString("CalcFastTrendDataOperation_CalcMachineFormulaError"), parameterName);
            string reason = String.Format(ResourceLoaderStr.GetString("CalcFastTrendDataOperation_CalcFormulaConvertReason"), valueToConvert);
            WriteLogMessage(logMessage, reason, "", m_OperationName, MessageType.Error);
        }

        /// <summary>
        /// Сообщает о том, что формула была прервана
        /// </summary>
        void ReportCalcMachineFormulaInterrupted(string parameterName)
        {
            // The reason logged is whatever InterruptScriptExecution last stored.
            string logMessage = String.Format(ResourceLoaderStr.GetString("CalcFastTrendDataOperation_CalcMachineFormulaInterrupted"), parameterName);
            string recommendation = ResourceLoaderStr.GetString("CalcFastTrendDataOperation_CalcFormulaRecommendation");
            WriteLogMessage(logMessage, _scriptInterruptReason, recommendation, m_OperationName, MessageType.Error);
        }

        #endregion

        private void CreateScriptExecutor()
        {
            // Scripts ask for unknown names through GetDataObject, which OnGetDataObject answers
            // from the tacho and regime script objects.
            _vbScriptExecutor = new VBScriptExecutor();
            _vbScriptExecutor.GetDataObject += OnGetDataObject;

            Dictionary<string, object> globalDataObjects = new Dictionary<string, object>();
            // Each global object is registered under its class name, as given by typeof(...).Name.
            globalDataObjects.Add(typeof(ValueTypesScriptObject).Name, new ValueTypesScriptObject());
            using (SqlCommand selectNotationCommand = _transactedConnection.CreateCommand("SELECT NOTATION_TYPE_ID FROM TNOTATION_CURRENT", false))
            {
                using (SqlDataReader notationDataReader=selectNotationCommand.ExecuteReader())
                {
                    // Only the first row of TNOTATION_CURRENT is read, and the code expects at
                    // least one row to exist.
                    notationDataReader.Read();
                    // SI and FPS each add one unit-types object; any other notation value adds
                    // nothing beyond ValueTypesScriptObject.
                    switch ((CalcNotations)notationDataReader.GetInt32(0))
                    {
                        case CalcNotations.SI:
                            globalDataObjects.Add(typeof(SiUnitTypesScriptObject).Name, new SiUnitTypesScriptObject());
                            break;
                        case CalcNotations.FPS:
                            globalDataObjects.Add(typeof(FpsUnitTypesScriptObject).Name, new FpsUnitTypesScriptObject());
                            break;
                    }
                }
            }
            // Registered once per operation, so every formula run sees the same global objects.
            _vbScriptExecutor.RegisterGlobalDataObjects(globalDataObjects, true);


        }

        private void OpenFastTrendFile()
        {
            // Without a name or an existing file the method does nothing and _fastTrendFile stays
            // null.
            if (!String.IsNullOrEmpty(_fastTrendFileName))
                if (File.Exists(_fastTrendFileName))
                {
                    CheckFileType checkFileType = new CheckFileType();
                    // The format is detected from the file itself; the two handled formats get
                    // different reader classes and wrappers, and any other detected type opens
                    // nothing.
                    Astd3DataFileTypes fileType = checkFileType.GetFileType(_fastTrendFileName);
                    switch (fileType)
                    {
                        case Astd3DataFileTypes.Astd3T23File:
                            {
                                Astd3TndFile tndFile = new Astd3TndFile();
                                tndFile.Open(_fastTrendFileName, E_ASTD3_FILE_OPEN_MODE.EFO_READ);
                                _fastTrendFile = new TndFile(tndFile);
                                break;
                            }
                        case Astd3DataFileTypes.AstdTnd3File:
                            {
                                Astd3TndFile3 tndFile = new Astd3TndFile3(Astd3DataFileTypes.AstdTnd3File);
                                tndFile.Open(_fastTrendFileName, E_ASTD3_FILE_OPEN_MODE.EFO_READ);
                                _fastTrendFile = new TndFile3(tndFile);
                                break;
                            }
                    }
                }

        }

        protected void CreateSQLs()
        {
            // Joins the slice event to its machine, shop, plant and organization so one row gives
            // both the model setting ID and the text for the log message.
            _sqlSelectSliceInfo = _transactedConnection.CreateCommand(@"
                SELECT 
                    ME.EVENT_TIME, M.MACHINE_ID, M.MACHINE_MODEL_SETTING_ID,
                    M.NUMBER AS MNUMBER, M.NAME AS MNAME,
                    S.CODE AS SCODE, S.NAME AS SNAME,
                    P.CODE AS PCODE, P.NAME AS PNAME,
                    O.CODE AS OCODE, O.NAME AS ONAME
                FROM
                    TMACHINE_EVENTS ME
                        JOIN TMACHINES M ON ME.MACHINE_ID=M.MACHINE_ID
                        JOIN TSHOPS S ON M.SHOP_ID=S.SHOP_ID
                        JOIN TPLANTS P ON S.PLANT_ID=P.PLANT_ID
                        JOIN TORGANIZATIONS O ON P.ORGANIZATION_ID=O.ORGANIZATION_ID
                WHERE
                    ME.MACHINE_EVENT_ID = @MachineEventID", true);
            _sqlSelectSliceInfo.Parameters.Add(new SqlParameter("MachineEventID", SqlDbType.UniqueIdentifier));
            _sqlSelectSliceInfo.Prepare();


            // The left joins through the parameter links make the region columns NULL when no
            // region settings exist, which is why GetCfgData checks the Have flags with IsDBNull;
            // one parameter can produce several rows if it links to several destinations.
            _sqlSelectMachineFormulas = _transactedConnection.CreateCommand(@"
                SELECT
                    PMSL.MACHINE_MODEL_SETTING_ID, PS.PARAMETER_SETTING_ID, PS.NAME, FS.FORMULA,
                    PS.UNIT_TYPE_ID, PS.ORDER_ID, RS.HIGH_ALARM_LEVEL, RS.HIGH_WARNING_LEVEL,
                    RS.LOW_ALARM_LEVEL, RS.LOW_WARNING_LEVEL, RS.HAVE_HIGH_ALARM_LEVEL, 
                    RS.HAVE_HIGH_WARNING_LEVEL, RS.HAVE_LOW_ALARM_LEVEL, RS.HAVE_LOW_WARNING_LEVEL
                FROM
	                TPARAMETER_SETTINGS PS 
		                JOIN TFORMULA_SETTINGS FS ON PS.PARAMETER_SETTING_ID=FS.PARAMETER_SETTING_ID
		                JOIN TPARAMETER_MM_SETTINGS_LINKS PMSL ON PS.PARAMETER_SETTING_ID=PMSL.PARAMETER_SETTING_ID
                        JOIN TMACHINES M ON PMSL.MACHINE_MODEL_SETTING_ID=M.MACHINE_MODEL_SETTING_ID
                        LEFT JOIN TPARAMS_IN_MM_LINKS PIML ON  PS.PARAMETER_SETTING_ID=PIML.SRC_PARAMETER_SETTING_ID
                        LEFT JOIN TREGION_SETTINGS RS ON PIML.DST_PARAMETER_SETTING_ID=RS.PARAMETER_SETTING_ID
                WHERE
	                M.MACHINE_ID = @MachineID
                ORDER BY
	                PMSL.MACHINE_MODEL_SETTING_ID, PS.PARAMETER_SETTING_ID", true);
            _sqlSelectMachineFormulas.Parameters.Add(new SqlParameter("MachineID", SqlDbType.UniqueIdentifier));
            _sqlSelectMachineFormulas.Prepare();


            // The signal types are put into the SQL text as integers through the format string,
            // while the model setting is a real parameter; the GROUP BY includes the direction
            // type, so one point and formula pair can come back more than once.
            _sqlSelectTachoRegimeParameterNames = _transactedConnection.CreateCommand(String.Format(@"
                SELECT
                    SIGNAL_TYPE_ID,
	                P.POINT_NUMBER,
                    FD.FORMULA_PARAMETER_SETTING_ID
                FROM
	                TPOINT P 
	                JOIN TPOINT_MM_SETTINGS_LINKS PMSL ON P.POINT_ID=PMSL.POINT_ID
	                JOIN TCHANNEL_SETTINGS CS ON P.POINT_SETTING_ID=CS.POINT_SETTING_ID
	                JOIN TCHANNEL_PARAMETER_LINKS CPL ON CS.CHANNEL_SETTING_ID=CPL.CHANNEL_SETTING_ID
	                JOIN TPARAMETER_SETTINGS PS ON CPL.PARAMETER_SETTING_ID=PS.PARAMETER_SETTING_ID
                    JOIN TFORMULA_DEPENDENCIES FD ON FD.POINT_ID = P.POINT_ID AND
                        FD.CHANNEL_SETTING_ID = CS.CHANNEL_SETTING_ID AND
                        FD.PARAMETER_SETTING_ID = PS.PARAMETER_SETTING_ID
                WHERE
	                PMSL.MACHINE_MODEL_SETTING_ID = @MachineModelSettingID AND
	                PS.SIGNAL_TYPE_ID IN ({0:d}, {1:d})
                GROUP BY PS.SIGNAL_TYPE_ID, P.POINT_NUMBER, FD.FORMULA_PARAMETER_SETTING_ID, CS.DIRECTION_TYPE_ID",
                (int)SignalTypes.Taho,
                (int)SignalTypes.Regime), true);
            _sqlSelectTachoRegimeParameterNames.Parameters.Add(new SqlParameter("MachineModelSettingID", SqlDbType.UniqueIdentifier));
            _sqlSelectTachoRegimeParameterNames.Prepare();


            // Maps device channel numbers to point numbers for the regime channel links of the
            // machine.
            _sqlSelectRegimeParameterMap = _transactedConnection.CreateCommand(@"
                SELECT 
                    CHANNEL_NUMBER, 
                    POINT_NUMBER
                FROM 
                    TONL_DEV_SAU_CH_LINKS ODSCL
	                JOIN TONLINE_DEVICES OD ON OD.ONLINE_DEVICE_MODEL_ID=ODSCL.ONLINE_DEVICE_MODEL_ID
	                JOIN TPOINT P ON P.POINT_ID=ODSCL.POINT_ID
                WHERE 
                    MACHINE_ID = @MachineID", true);
            _sqlSelectRegimeParameterMap.Parameters.Add(new SqlParameter("MachineID", SqlDbType.UniqueIdentifier));
            _sqlSelectRegimeParameterMap.Prepare();


            // Same mapping as the regime map, taken from the tacho channel links.
            _sqlSelectTachoParameterMap = _transactedConnection.CreateCommand(@"
                SELECT 
                    CHANNEL_NUMBER,
                    POINT_NUMBER
                FROM 
                    TONL_DEV_TACHO_CH_LINKS ODTCL
	                JOIN TONLINE_DEVICES OD ON OD.ONLINE_DEVICE_MODEL_ID=ODTCL.ONLINE_DEVICE_MODEL_ID
	                JOIN TPOINT P ON P.POINT_ID=ODTCL.POINT_ID
                WHERE 
                    MACHINE_ID = @MachineID", true);
            _sqlSelectTachoParameterMap.Parameters.Add(new SqlParameter("MachineID", SqlDbType.UniqueIdentifier));
            _sqlSelectTachoParameterMap.Prepare();


            // Same mapping from the vibro channel links, limited by a fixed signal type ID;
            // LoadDataFromFile uses it for Regime_T channels.
            _sqlSelectRegimeVParameterMap = _transactedConnection.CreateCommand(@"
                SELECT 
                    CHANNEL_NUMBER,
                    POINT_NUMBER
                FROM 
                    TONL_DEV_VIBRO_CH_LINKS ODTCL
                    JOIN TONLINE_DEVICES OD ON OD.ONLINE_DEVICE_MODEL_ID=ODTCL.ONLINE_DEVICE_MODEL_ID
                    JOIN TPOINT P ON P.POINT_ID=ODTCL.POINT_ID
	                JOIN TCHANNEL_PARAMETER_LINKS CPL ON ODTCL.CHANNEL_SETTING_ID=CPL.CHANNEL_SETTING_ID
	                JOIN TPARAMETER_SETTINGS PS ON CPL.PARAMETER_SETTING_ID=PS.PARAMETER_SETTING_ID
                WHERE 
                    MACHINE_ID = @MachineID
	                AND SIGNAL_TYPE_ID=6", true);
            _sqlSelectRegimeVParameterMap.Parameters.Add(new SqlParameter("MachineID", SqlDbType.UniqueIdentifier));
            _sqlSelectRegimeVParameterMap.Prepare();
        }


        protected void DisposeSQLs()
        {
            // Each command is checked for null because CreateSQLs may have thrown before creating
            // all of them.
            if (_sqlSelectSliceInfo != null)
                _sqlSelectSliceInfo.Dispose();
            if (_sqlSelectMachineFormulas != null)
                _sqlSelectMachineFormulas.Dispose();
            if (_sqlSelectTachoRegimeParameterNames != null)
                _sqlSelectTachoRegimeParameterNames.Dispose();
            if (_sqlSelectRegimeParameterMap != null)
                _sqlSelectRegimeParameterMap.Dispose();
            if (_sqlSelectTachoParameterMap != null)
                _sqlSelectTachoParameterMap.Dispose();
            if (_sqlSelectRegimeVParameterMap != null)
                _sqlSelectRegimeVParameterMap.Dispose();
        }

        #region Script objects handling

        /// <summary>
        /// Отделяет имена параметров от формулы
        /// </summary>
        /// <param name="formula">Формула, которая должна быть выражением без комментариев</param>
        protected List<string> ParseFormulaText(string formula)
        {
            // Runs of letters and digits form tokens; any other character ends the current token,
            // which is upper-cased and kept only if it is a known script object name. If
            // _scriptObjectNames holds A1 and B2, the text "a1*2+B2" gives A1 then B2, while "2"
            // is dropped as unknown. Repeated names are kept as often as they occur, and
            // underscores or dots split a token.
            List<string> res = new List<string>();
            char[] chars = formula.ToCharArray();
            StringBuilder paramNameBuilder = new StringBuilder();
            bool prevIsLitteral = false;
            string s = string.Empty;
            foreach (char c in chars)
            {
                bool currentDelimiter = Char.IsLetterOrDigit(c);
                if (currentDelimiter)
                {
                    paramNameBuilder.Append(c);
                }
                else if (prevIsLitteral)
                {
                    // здесь мы ловим окончание имени
                    s = paramNameBuilder.ToString().ToUpper();
                    paramNameBuilder.Remove(0, paramNameBuilder.Length);
                    if (_scriptObjectNames.ContainsKey(s))
                    {
                        res.Add(s);
                    }
                }
                prevIsLitteral = currentDelimiter;
            }

            // The loop closes a token only on a following delimiter, so a name at the very end of
            // the formula is added here.
            s = paramNameBuilder.ToString().ToUpper();
            if (_scriptObjectNames.ContainsKey(s))
            {
                res.Add(s);
            }
            return res;
        }

        protected void OnGetDataObject(object sender, GetDataObjectEventArgs eventArgs)
        {
            // Lookup is case-insensitive because the keys are stored upper-case; for an unknown
            // name DataObject is left as the executor set it.
            string objectName = eventArgs.Name.ToUpper();
            if (_scriptTachoRegimeParamObjects.ContainsKey(objectName))
            {
                TachoRegimeParamScriptObjectItem objectItem = _scriptTachoRegimeParamObjects[objectName];
                eventArgs.DataObject = objectItem.Value;
            }
        }

        #endregion

        #region Calculate scripts

        protected void OnExecutionEndEventHandler(object sender, ScriptResultInfo res)
        { //происходит при выполнении скрипта
            // The finally block sets the event in every case, so the wait loop in CalculateFormula
            // always wakes once a run ends.
            try
            {
                _scriptResultInfo = res;
            }
            finally
            {
                _scriptWaitEvent.Set();
            }
        }

        protected void CalculateFormula() //формулы, обращения к сценариям. Метод узкий, многоразовый.
        {
            // Registers only the names found in the formula text, so the executor asks
            // OnGetDataObject for each of them.
            _vbScriptExecutor.RegisterDataObjectNames(_formulaExecutionInfo.NamesToRegister, true);

            // Reset before the run starts so a signal left from the previous formula cannot end
            // this wait early.
            _scriptWaitEvent.Reset();//выставляет дефолтный флаг
            _vbScriptExecutor.SetScript(_formulaExecutionInfo.Formula);
            _vbScriptExecutor.BeginCalculateScriptResultWithTimeOut(SCRIPT_TIMEOUT, new VBScriptExecutor.ExecutionEndEventHandler(OnExecutionEndEventHandler));

            // Waits in 100 ms slices so a cancel request is noticed while the script, limited to
            // 60 seconds, is still running.
            while (!_scriptWaitEvent.WaitOne(SCRIPT_CHECK_CANCEL_INTERVAL, false))
            {
                if (IsStopped())
                {
                    InterruptScriptExecution("CalcFastTrendDataOperation_ScriptInterruptReason_Cancel");
                    break;
                }
            }

            // After an interrupt the method waits without limit for the end callback, so the
            // executor has finished before the caller reads the result or starts another run.
            if (_scriptExecutingIsInterrupted)
            {
                _scriptWaitEvent.WaitOne(Timeout.Infinite, false);
            }
        }

        #endregion

        #region PrepareForCalculation

        protected void PrepareForCalculation()
        {
            // Only the first file name returned for this slice is used as the source file.
            _fastTrendFileName = GetTndBBFileInfo.GetFileNames(m_ContextObject.DBCatalog, m_SQLConnection, _sliceID, MachineEventTypes.RegimeSliceOTFD)[0];

            _sqlSelectSliceInfo.Parameters["MachineEventID"].Value = _sliceID;

            using (SqlDataReader sliceInfoReader = _sqlSelectSliceInfo.ExecuteReader())
            {
                // Only one row is read; the event ID is the slice ID, so one slice row is
                // expected.
                sliceInfoReader.Read();
                _currentMachineModelSettingID = sliceInfoReader.GetGuid((int)SliceInfoIndexes.MachineModelSettingID);
                DateTime sliceTime = sliceInfoReader.GetDateTime((int)SliceInfoIndexes.EventTime);
                Int32 machineNumber = sliceInfoReader.GetInt32((int)SliceInfoIndexes.MachineNumber);
                string machineName = sliceInfoReader.GetString((int)SliceInfoIndexes.MachineName);
                Int32 shopCode = sliceInfoReader.GetInt32((int)SliceInfoIndexes.ShopCode);
                string shopName = sliceInfoReader.GetString((int)SliceInfoIndexes.ShopName);
                Int32 plantCode = sliceInfoReader.GetInt32((int)SliceInfoIndexes.PlantCode);
                string plantName = sliceInfoReader.GetString((int)SliceInfoIndexes.PlantName);
                Int32 organizationCode = sliceInfoReader.GetInt32((int)SliceInfoIndexes.OrganizationCode);
                string organizationName = sliceInfoReader.GetString((int)SliceInfoIndexes.OrganizationName);

                string s = String.Format(ResourceLoaderStr.GetString("CalcFastTrendDataOperation_CalcFastTrendEvent"),
                    CommonRoutines.DateTimeToString(sliceTime),
                    machineName,
                    machineNumber,
                    shopName,
                    shopCode,
                    plantName,
                    plantCode,
                    organizationName,
                    organizationCode);
                WriteLogMessage(s, "", "", m_OperationName, MessageType.Information);
            }
        }

        protected void GetCfgData(float progressValueMin, float progressValueMax)
        {
            // Maps a local percentage into the given range; with a minimum of 0 and a maximum of
            // 100, as CalcFastTrend passes, the 0% step reports 0.
            float progressMultiplier = (progressValueMax - progressValueMin) / 100;
            float progressAdder = progressValueMin;
            const float progressValueConfigInfo = 0f;   // 0%

            int progressValue = Convert.ToInt32(progressMultiplier * progressValueConfigInfo + progressAdder);
            _SendProgress(progressValue);

            _sqlSelectMachineFormulas.Parameters["MachineID"].Value = _machineID;

            using (SqlDataReader machineFormulasReader = _sqlSelectMachineFormulas.ExecuteReader())
            {
                // Every formula row fills both dictionaries under its parameter setting ID and
                // gives the formula an empty list of referenced names.
                while (machineFormulasReader.Read())
                {
                    FormulaData currentFormulaData = new FormulaData();
                    Guid parameterSettingID = machineFormulasReader.GetGuid((int)MachineFormulaIndexes.ParameterSettingID);
                    currentFormulaData.Name = machineFormulasReader.GetString((int)MachineFormulaIndexes.Name);
                    currentFormulaData.Formula = machineFormulasReader.GetString((int)MachineFormulaIndexes.Formula);
                    currentFormulaData.OrderID = machineFormulasReader.GetInt32((int)MachineFormulaIndexes.OrderID);
                    currentFormulaData.UnitType = machineFormulasReader.GetInt32((int)MachineFormulaIndexes.UnitType);
                    m_CfgMachineFormulas[parameterSettingID] = currentFormulaData;
                    m_ParamsFromFormula[parameterSettingID] = new List<string>();
                    m_HaveMachineFormulas = true;

                    // Получение граничных уставок для параметра
                    ParamRegionProperties paramRegionProperties = new ParamRegionProperties();
                    // Each level is read only when its Have flag is non-null and non-zero;
                    // otherwise the flag stays false and the level keeps the default of
                    // ParamRegionProperties. The flags are read as 16-bit integers.
                    if (!machineFormulasReader.IsDBNull((int)FormulaRegionSettingIndexes.HaveHighAlarmLevel))
                    {
                        paramRegionProperties.HaveHighAlarmLevel = machineFormulasReader.GetInt16((int)FormulaRegionSettingIndexes.HaveHighAlarmLevel) != 0;
                    }
                    if (paramRegionProperties.HaveHighAlarmLevel)
                    {
                        paramRegionProperties.HighAlarmLevel = machineFormulasReader.GetFloat((int)FormulaRegionSettingIndexes.HighAlarmLevel);
                    }
                    if (!machineFormulasReader.IsDBNull((int)FormulaRegionSettingIndexes.HaveHighWarningLevel))
                    {
                        paramRegionProperties.HaveHighWarningLevel = machineFormulasReader.GetInt16((int)FormulaRegionSettingIndexes.HaveHighWarningLevel) != 0;
                    }
                    if (paramRegionProperties.HaveHighWarningLevel)
                    {
                        paramRegionProperties.HighWarningLevel = machineFormulasReader.GetFloat((int)FormulaRegionSettingIndexes.HighWarningLevel);
                    }

                    if (!machineFormulasReader.IsDBNull((int)FormulaRegionSettingIndexes.HaveLowAlarmLevel))
                    {
                        paramRegionProperties.HaveLowAlarmLevel = machineFormulasReader.GetInt16((int)FormulaRegionSettingIndexes.HaveLowAlarmLevel) != 0;
                    }
                    if (paramRegionProperties.HaveLowAlarmLevel)
                    {
                        paramRegionProperties.LowAlarmLevel = machineFormulasReader.GetFloat((int)FormulaRegionSettingIndexes.LowAlarmLevel);
                    }
                    if (!machineFormulasReader.IsDBNull((int)FormulaRegionSettingIndexes.HaveLowWarningLevel))
                    {
                        paramRegionProperties.HaveLowWarningLevel = machineFormulasReader.GetInt16((int)FormulaRegionSettingIndexes.HaveLowWarningLevel) != 0;
                    }
                    if (paramRegionProperties.HaveLowWarningLevel)
                    {
                        paramRegionProperties.LowWarningLevel = machineFormulasReader.GetFloat((int)FormulaRegionSettingIndexes.LowWarningLevel);
                    }

                    m_CfgFormulasRegions[parameterSettingID] = paramRegionProperties;
                }
            }
        }

        protected void PrepareParametersScriptObjects()
        {
            // Only the name-to-item map is cleared here; CalcFastTrend clears _scriptObjectNames
            // before calling this method.
            _scriptTachoRegimeParamObjects.Clear();
            _sqlSelectTachoRegimeParameterNames.Parameters["MachineModelSettingID"].Value = _currentMachineModelSettingID;
            using (SqlDataReader tachoRegimeParameterNamesReader = _sqlSelectTachoRegimeParameterNames.ExecuteReader())
            {
                // Each row names a signal type, a point number and the formula that depends on it;
                // the formula ID must already be in m_ParamsFromFormula from GetCfgData, or the
                // indexer throws.
                while (tachoRegimeParameterNamesReader.Read())
                {
                    Guid parameterFormulasID = tachoRegimeParameterNamesReader.GetGuid((int)TachoRegimeParameterIndexes.FormulaID);
                    Int32 channelPointNumber = tachoRegimeParameterNamesReader.GetInt32((int)TachoRegimeParameterIndexes.PointNumber);
                    SignalTypes signalTypes = (SignalTypes)tachoRegimeParameterNamesReader.GetInt32((int)TachoRegimeParameterIndexes.SignalTypeID);
                    // Зафиксируем имя объекта для скрипта.
                    List<string> objectNames = Formulas.MakeScriptObjectNames(signalTypes, ValueTypes.DontCare, channelPointNumber, DirectionTypes.BothDirections);
                    TachoRegimeParamScriptObjectItem newItem = new TachoRegimeParamScriptObjectItem(signalTypes, channelPointNumber);
                    foreach (string objName in objectNames)
                    {
                        // The first row that produces a name registers it with its own item; later
                        // rows with the same name keep that item but still add the name to their
                        // formula's list.
                        if (!_scriptObjectNames.ContainsKey(objName))
                        {
                            _scriptObjectNames.Add(objName, null);
                            _scriptTachoRegimeParamObjects.Add(objName, newItem);
                        }
                        m_ParamsFromFormula[parameterFormulasID].Add(objName);
                    }
                }
            }
        }

        protected void PrepareMappingTachoRegimeParams()
        {
            // Each of the three queries fills its own map for this machine; a repeated channel
            // number keeps the last point number read.
            _sqlSelectRegimeParameterMap.Parameters["MachineID"].Value = _machineID;
            using (SqlDataReader _deviceChannelRegimeParamReader = _sqlSelectRegimeParameterMap.ExecuteReader())
            {
                while (_deviceChannelRegimeParamReader.Read())
                {
                    Int32 deviceChannelNumber = _deviceChannelRegimeParamReader.GetInt32((int)TachoRegimeParameterMapIndexes.DeviceChannelNumber);
                    Int32 pointNumber = _deviceChannelRegimeParamReader.GetInt32((int)TachoRegimeParameterMapIndexes.PointNumber);
                    _mapDeviceChannelRegimeParam[deviceChannelNumber] = pointNumber;
                }
            }

            _sqlSelectRegimeVParameterMap.Parameters["MachineID"].Value = _machineID;
            using (SqlDataReader _deviceChannelRegimeVParamReader = _sqlSelectRegimeVParameterMap.ExecuteReader())
            {
                while (_deviceChannelRegimeVParamReader.Read())
                {
                    Int32 deviceChannelNumber = _deviceChannelRegimeVParamReader.GetInt32((int)TachoRegimeParameterMapIndexes.DeviceChannelNumber);
                    Int32 pointNumber = _deviceChannelRegimeVParamReader.GetInt32((int)TachoRegimeParameterMapIndexes.PointNumber);
                    _mapDeviceChannelVibroParam[deviceChannelNumber] = pointNumber;
                }
            }

            _sqlSelectTachoParameterMap.Parameters["MachineID"].Value = _machineID;
            using (SqlDataReader _deviceChannelTachoParamReader = _sqlSelectTachoParameterMap.ExecuteReader())
            {
                while (_deviceChannelTachoParamReader.Read())
                {
                    Int32 deviceChannelNumber = _deviceChannelTachoParamReader.GetInt32((int)TachoRegimeParameterMapIndexes.DeviceChannelNumber);
                    Int32 pointNumber = _deviceChannelTachoParamReader.GetInt32((int)TachoRegimeParameterMapIndexes.PointNumber);
                    _mapDeviceChannelTachoParam[deviceChannelNumber] = pointNumber;
                }
            }
        }

        #endregion

        /// <summary>
        /// Расчитывает необходимую валидность на основе имеющихся
        /// </summary>
        /// <param name="currValidities">Текущие валидности параметров, которые еще не были сопоставлены со временем</param>
        /// <returns>результирующая валидность</returns>
        ValidityDataTypes GetResultValidity(SortedDictionary<string, sbyte> currValidities)
        {
            // An empty set counts as Valid. Otherwise every value must be one of the listed
            // validities, else the method throws, and the result is the validity with the largest
            // underlying numeric value, starting the comparison from Unknown.
            if (currValidities.Count <= 0)
            {
                return ValidityDataTypes.Valid;
            }
            ValidityDataTypes minValidity = ValidityDataTypes.Unknown;
            foreach (sbyte sbValidity in currValidities.Values)
            {
                switch ((ValidityDataTypes)sbValidity)
                {
                    case ValidityDataTypes.Unknown:
                    case ValidityDataTypes.Valid:
                    case ValidityDataTypes.PassiveAlarm:
                    case ValidityDataTypes.NoAlarm:
                    case ValidityDataTypes.PassiveWarning:
                    case ValidityDataTypes.ReadyForRegime:
                    case ValidityDataTypes.NotApplicable:
                    case ValidityDataTypes.Absent:
                        break;
                    default:
                        throw new ArgumentException(ResourceLoaderStr.GetString("CalcFastTrendDataOperation_BadValidity"));
                }
                if (sbValidity > (sbyte)minValidity)
                {
                    minValidity = (ValidityDataTypes)sbValidity;
                }
            }

            return minValidity;
        }

        protected void LoadDataFromFile()
        {
            // Each trend is classified by channel type; only Regime, Taho and Regime_T channels
            // can feed scripts, and any other type is skipped.
            Int32 trendsCount = _fastTrendFile.GetCountTrends();   // Сначала смотрим, сколько каналов с данными в записаны в файле
            for (Int32 indexOfImportTrend = 0; indexOfImportTrend < trendsCount; indexOfImportTrend++)
            {
                List<string> objectNames = new List<string>();
                Int32 deviceChannelNumber = 0;
                SignalTypes signalType = SignalTypes.Undefined;
                ChannelTypes channelType = _fastTrendFile.GetTrendChannelType(indexOfImportTrend, ref deviceChannelNumber);
                switch (channelType)
                {
                    case ChannelTypes.Regime:
                        // For a TndFile source the device channel number is renamed to a point
                        // number through the map and unmapped channels are skipped; a TndFile3
                        // source keeps its number as the point number.
                        if (_fastTrendFile is TndFile)
                        {
                            if (!_mapDeviceChannelRegimeParam.ContainsKey(deviceChannelNumber))
                            {
                                continue;
                            }
                            deviceChannelNumber = _mapDeviceChannelRegimeParam[deviceChannelNumber];
                        }
                        signalType = SignalTypes.Regime;
                        break;
                    case ChannelTypes.Taho:
                        if (_fastTrendFile is TndFile)
                        {
                            if (!_mapDeviceChannelTachoParam.ContainsKey(deviceChannelNumber))
                            {
                                continue;
                            }
                            deviceChannelNumber = _mapDeviceChannelTachoParam[deviceChannelNumber];
                        }
                        signalType = SignalTypes.Taho;
                        break;
                    case ChannelTypes.Regime_T: //Режим со второго канала виброперемещения
                        // Regime_T channels are taken only from sources that are not TndFile3,
                        // only when their value type is Unknown and only when the vibro map knows
                        // the channel; they are then treated as Regime signals.
                        if (_fastTrendFile is TndFile3)   continue;
                        if (_fastTrendFile.GetTrendValueType(indexOfImportTrend) != ValueTypes.Unknown) continue;
                        if (_mapDeviceChannelVibroParam.ContainsKey(deviceChannelNumber))
                        {
                            deviceChannelNumber = _mapDeviceChannelVibroParam[deviceChannelNumber];
                        }
                        else { continue; }
                        signalType = SignalTypes.Regime;
                        break;
                    default:
                        continue;
                }
                    // Builds the same names PrepareParametersScriptObjects made for this signal
                    // type and point, so a file trend and a formula input meet under one name.
                    objectNames = Formulas.MakeScriptObjectNames(signalType, ValueTypes.DontCare, deviceChannelNumber, DirectionTypes.BothDirections);
                    foreach (string objectName in objectNames)
                    {
                        // Caches the trend only for names scripts can request and only once per
                        // name, so the first matching trend in file order wins.
                        if (_scriptTachoRegimeParamObjects.ContainsKey(objectName) && !m_CacheParamsFromFile.ContainsKey(objectName))
                        {
                            ParamDataAndProperty paramDataAndProperty = _fastTrendFile.GetTrendData(indexOfImportTrend);
                            if (paramDataAndProperty.Data.Length != paramDataAndProperty.Time.Length && paramDataAndProperty.Validity.Length != paramDataAndProperty.Time.Length)
                            {
                                throw new ArgumentException(String.Format(ResourceLoaderStr.GetString("CalcFastTrendDataOperation_ParamArraySizesAreNotMatch"), objectName));
                            }
                            m_CacheParamsFromFile.Add(objectName, paramDataAndProperty);
                        }
                    }
            }
        }

        protected void CalcFastTrendParams(Astd3TndFile3 resultFile)
        {
            // Progress runs from the file-load value upwards; with four formulas the step is (100
            // - 10) / 4 = 22 percent per formula, and never less than 1.
            Int32 currentProgress = PROGRESS_LOAD_FILE;
            Int32 progressStep = Math.Max(1, (100 - PROGRESS_LOAD_FILE) / m_CfgMachineFormulas.Count);
            foreach (KeyValuePair<Guid, FormulaData> formulaKeyValue in m_CfgMachineFormulas)
            {
                if (IsStopped()) break;

                Guid parameterFormulasID = formulaKeyValue.Key;
                FormulaData currentFormulaData = formulaKeyValue.Value;
                ParamRegionProperties paramRegionProperties = m_CfgFormulasRegions[parameterFormulasID];

                // Составим карту, чтобы данные, лежащие в порядке времен из разных каналов, пошли в одном порядке. 
                List<Int64> lstStartTimeList = new List<long>();
                List<SortedDictionary<string, KeyValuePair<ParamDataAndProperty, Int32>>> copyListOfIndexesInCashedParams_Deprecated = new List<SortedDictionary<string, KeyValuePair<ParamDataAndProperty, int>>>();
                
                bool anyParamNameFound = false;
                foreach (KeyValuePair<string, ParamDataAndProperty> cachedTrendData in m_CacheParamsFromFile)
                {
                    if (m_ParamsFromFormula[parameterFormulasID].Contains(cachedTrendData.Key))
                    {
                        anyParamNameFound = true;
                        Int32 startIndex = 0;
                        long lastTime = -1;
                        for (int indexOfParam = 0; indexOfParam < cachedTrendData.Value.Time.Length; indexOfParam++)
                        {
                            Int64 currTime = cachedTrendData.Value.Time[indexOfParam];
                            // Times inside one trend must strictly increase; the search below
                            // relies on that, and a repeated or earlier time throws.
                            if (currTime <= lastTime)
                            {
                                throw new ArgumentException(String.Format(ResourceLoaderStr.GetString("CalcFastTrendDataOperation_UnsortedParamTimes"), cachedTrendData.Key));
                            }
                            // The search starts at the position of the previous sample, because
                            // the next sample of the same trend cannot sort before it.
                            startIndex = lstStartTimeList.BinarySearch(startIndex, lstStartTimeList.Count - startIndex, currTime, null);
                            if (startIndex < 0)
                            {
                                // A negative result is the complement of the insertion point, so a
                                // new stamp and its empty dictionary are inserted at the same
                                // index to keep both lists aligned.
                                startIndex = ~startIndex;
                                lstStartTimeList.Insert(startIndex, currTime);
                                copyListOfIndexesInCashedParams_Deprecated.Insert(startIndex, new SortedDictionary<string, KeyValuePair<ParamDataAndProperty, Int32>>());
                            }
                            copyListOfIndexesInCashedParams_Deprecated[startIndex].Add(cachedTrendData.Key, new KeyValuePair<ParamDataAndProperty, int>(cachedTrendData.Value, indexOfParam));

                            lastTime = currTime;
                        }
                    }
                }
                // When the formula references none of the cached trends, a regular grid from the
                // file's first to last time with the file's time step is used; first 0, last 30
                // and step 10 give 0, 10, 20 and 30.
                if (lstStartTimeList.Count <= 0 && !anyParamNameFound)//если время и имя не определено
                {
                    Int64 deltaTime = _fastTrendFile.GetTimeStep();//отрезок переброса данных
                    DateTime currLastTime = (DateTime.SpecifyKind(_fastTrendFile.LastTime, DateTimeKind.Local)); //последнее время в файле
                    Int64 finalTime = currLastTime.ToFileTimeUtc();
                    Int64 currFirstTime = DateTime.SpecifyKind(_fastTrendFile.FirstTime, DateTimeKind.Local).ToFileTimeUtc();//первое время в файле
                    while (currFirstTime <= finalTime)
                    {
                        lstStartTimeList.Add(currFirstTime);
                        currFirstTime += deltaTime;
                        copyListOfIndexesInCashedParams_Deprecated.Add(new SortedDictionary<string, KeyValuePair<ParamDataAndProperty, int>>());
                    }
                }

                Int64[] paramCoaxialTimes = lstStartTimeList.ToArray();

                // Both tags come from the formula's OrderID, cast to UInt16 so only its low 16
                // bits count: one tags the value trend and one the time trend that the value
                // trend's TimeTag points to.
                Int64 fastTrendTimeTag = TagConverter.MakeRegimeParameterIntTag((UInt16)currentFormulaData.OrderID, ParameterTagIDs.RegimeParameterTime);
                Int64 fastTrendParameterTag = TagConverter.MakeRegimeParameterIntTag((UInt16)currentFormulaData.OrderID, ParameterTagIDs.RegimeParameterValue);
                // The new trend's index equals the trend count before CreateTrend, and it is used
                // to fetch the trend data again below.
                Int32 createdTrendIndex = resultFile.TrendCount;
                IParamTag3 newParamTag3;
                ITrendDescriptor3 newTrendDescriptor;
                ITrendData3 newTrendData;
                resultFile.CreateTrend(paramCoaxialTimes.Length, BandTypes.Unknown, TrendTypes.DoublePrecise, DataTypes.Float, out newParamTag3, out newTrendDescriptor, out newTrendData);

                newParamTag3.Tag64.TagID = fastTrendParameterTag;
                newParamTag3.TimeTag.TagID = fastTrendTimeTag;
                newParamTag3.BeginTime = _fastTrendFile.FirstTime;
                // The begin time is taken from the first merged stamp when there is one, otherwise
                // from the source file.
                if (paramCoaxialTimes.Length > 0)
                {
                    newParamTag3.BeginTime = DateTime.SpecifyKind(DateTime.FromFileTimeUtc(paramCoaxialTimes[0]), DateTimeKind.Local);
                }
                
                newTrendDescriptor.PProperties.ParameterValueType = ValueTypes.DontCare;
                
                newTrendDescriptor.PProperties.UnitType = (UnitTypes)currentFormulaData.UnitType;
                
                newTrendDescriptor.PProperties.Name = currentFormulaData.Name;
                
                newTrendDescriptor.TimeStep = 1;
                // The step is the average gap with integer division; stamps 100, 130 and 200 give
                // (200 - 100) / 2 = 50, and one or no stamp leaves it at 1.
                if (paramCoaxialTimes.Length > 1)
                {
                    Int32 index = paramCoaxialTimes.Length - 1;
                    newTrendDescriptor.TimeStep = (paramCoaxialTimes[index] - paramCoaxialTimes[0]) / index;
                }
                newTrendDescriptor.Region.HaveHighAlarmLevel = paramRegionProperties.HaveHighAlarmLevel;
                newTrendDescriptor.Region.HighAlarmLevel = paramRegionProperties.HighAlarmLevel;

                newTrendDescriptor.Region.HaveHighWarningLevel = paramRegionProperties.HaveHighWarningLevel;
                newTrendDescriptor.Region.HighWarningLevel = paramRegionProperties.HighWarningLevel;

                newTrendDescriptor.Region.HaveLowWarningLevel = paramRegionProperties.HaveLowWarningLevel;
                newTrendDescriptor.Region.LowWarningLevel = paramRegionProperties.LowWarningLevel;

                newTrendDescriptor.Region.HaveLowAlarmLevel = paramRegionProperties.HaveLowAlarmLevel;
                newTrendDescriptor.Region.LowAlarmLevel = paramRegionProperties.LowAlarmLevel;

                // Значение параметра для вычисленного канала, в TND файле значения - float!!!!!
                float[] fastTrendArrayRegParameter = new float[paramCoaxialTimes.Length];
                sbyte[] fastTrendArrayRegValidities = new sbyte[paramCoaxialTimes.Length];
                for (int i = fastTrendArrayRegValidities.Length - 1; i >= 0; i--)
                {
                    fastTrendArrayRegValidities[i] = (sbyte)ValidityDataTypes.Absent;
                }
                sbyte[] fastTrendArrayRegStates = new sbyte[paramCoaxialTimes.Length];


                newTrendData = resultFile.GetTrendData(createdTrendIndex);
                // Для каналов с формулами рассчитаем значение. 
                //Получим массив имен объектов, для которых вычислить значение
                List<string> namesInFormulaText = ParseFormulaText(Formulas.ExcludeVBSComments(currentFormulaData.Formula));
                _formulaExecutionInfo = new FormulaExecutionInfo(currentFormulaData.Formula, namesInFormulaText);
                
                //Проверим, что все подлежащие вычислению значения имеются.
                _scriptExecutingIsInterrupted = false;
                _scriptInterruptReason = "";
                // Every name the formula uses must have cached file data; the first missing name
                // stops this formula, logs the reason and moves on to the next formula.
                foreach (string paramName in _formulaExecutionInfo.NamesToRegister)
                {
                    if (!m_CacheParamsFromFile.ContainsKey(paramName))
                    {
                        InterruptScriptExecution("CalcFastTrendDataOperation_ScriptInterruptReason_NoData", paramName);
                        break;
                    }
                }
                if (_scriptExecutingIsInterrupted)
                {
                    ReportCalcMachineFormulaInterrupted(currentFormulaData.Name);
                    _fErrorExists = true;
                    continue;
                }

                // Подготовим массив, который содержит актуальные неуказанные валидности 
                SortedDictionary<string, sbyte> currValidities = new SortedDictionary<string, sbyte>();
                foreach (string paramName in _formulaExecutionInfo.NamesToRegister)
                {
                    currValidities[paramName] = (sbyte)ValidityDataTypes.Absent;
                }
                // With 1000 stamps and a step of 22 the interval is 45, so progress rises by one
                // about every 45 stamps; fewer stamps than the step give an interval of 0, and
                // progress then rises at every stamp, capped at 100 by _SendProgress.
                int _progressInterval = paramCoaxialTimes.Length / progressStep;
                long _lastProgressValue = 0;
                for (int indexOfNewData = 0; indexOfNewData < paramCoaxialTimes.Length; indexOfNewData++)
                {
                    if (IsStopped())
                    {
                        break;
                    }
                    //запрет на частое обновление прогрессбара
                    if (indexOfNewData >= _lastProgressValue)
                    {
                        _SendProgress(currentProgress);
                        currentProgress++;
                        _lastProgressValue += _progressInterval;
                    }

                    try
                    {
                        SortedDictionary<string, KeyValuePair<ParamDataAndProperty, Int32>> keyValuePairs = copyListOfIndexesInCashedParams_Deprecated[indexOfNewData];
                        // All script objects are updated, not only this formula's, and only names
                        // with a sample at this stamp get a new value.
                        foreach (string shortName in _scriptTachoRegimeParamObjects.Keys)
                        {
                            KeyValuePair<ParamDataAndProperty, Int32> cacheParam;
                            if (keyValuePairs.TryGetValue(shortName, out cacheParam))
                            {
                                _scriptTachoRegimeParamObjects[shortName].Value = new ScalarParameter(cacheParam.Key.Data[cacheParam.Value]);
                                currValidities[shortName] = (sbyte)cacheParam.Key.Validity[cacheParam.Value];
                            }
                        }

                        ValidityDataTypes validity = GetResultValidity(currValidities);
                        // The script runs only when the combined validity is not Absent; otherwise
                        // the point keeps value 0 and validity Absent.
                        if (validity != ValidityDataTypes.Absent)
                        {
                            CalculateFormula();

                            // After an interrupt the flag stays set for this formula, and the
                            // outer loop ends at its next cancel check.
                            if (_scriptExecutingIsInterrupted)
                            {
                                ReportCalcMachineFormulaInterrupted(currentFormulaData.Name);
                                _fErrorExists = true;
                            }
                            else if (_scriptResultInfo.ErrorCode != S_OK) //S_OK == 0
                            {
                                ReportCalcMachineFormulaErrorMessage(currentFormulaData.Name, ref _scriptResultInfo);
                                _fErrorExists = true;
                            }
                            else
                            {
                                try
                                {
                                    // Convert.ToSingle throws InvalidCastException,
                                    // FormatException or OverflowException for results it cannot
                                    // convert, and all of them are logged below as conversion
                                    // errors.
                                    float tmpVar = Convert.ToSingle(_scriptResultInfo.Result);
                                    // NaN and infinity mark the point NotApplicable, then the
                                    // thrown NotFiniteNumberException, which is an
                                    // ArithmeticException, logs a conversion error and leaves the
                                    // value at 0.
                                    if (float.IsNaN(tmpVar) || float.IsInfinity(tmpVar))
                                    {
                                        fastTrendArrayRegValidities[indexOfNewData] = (sbyte)ValidityDataTypes.NotApplicable;
                                        throw new NotFiniteNumberException();
                                    }
                                    fastTrendArrayRegParameter[indexOfNewData] = tmpVar;
                                    fastTrendArrayRegValidities[indexOfNewData] = (sbyte)validity;

                                    // The trend's minimum and maximum are widened only by points
                                    // whose combined validity is Valid.
                                    if (validity == ValidityDataTypes.Valid)
                                    {
                                        if (tmpVar < newParamTag3.MinValue)
                                        {
                                            newParamTag3.MinValue = tmpVar;
                                        }
                                        if (tmpVar > newParamTag3.MaxValue)
                                        {
                                            newParamTag3.MaxValue = tmpVar;
                                        }
                                    }
                                    // Checks run in a fixed order: high alarm, low alarm, high
                                    // warning, low warning. With a high alarm of 10 and a high
                                    // warning of 8, a value of 9 gets WarningIsIlluminated and a
                                    // value of 12 gets Alarm, because the first matching check
                                    // wins.
                                    EventStatusTypes state = EventStatusTypes.Normal;
                                    if (paramRegionProperties.HaveHighAlarmLevel && tmpVar > paramRegionProperties.HighAlarmLevel)
                                    {
                                        state = EventStatusTypes.Alarm;
                                    }
                                    else if (paramRegionProperties.HaveLowAlarmLevel &&
                                        tmpVar < paramRegionProperties.LowAlarmLevel)
                                    {
                                        state = EventStatusTypes.IlluminatedAlarm;
                                    }
                                    else if (
                                        paramRegionProperties.HaveHighWarningLevel &&
                                        tmpVar > paramRegionProperties.HighWarningLevel)
                                    {
                                        state = EventStatusTypes.WarningIsIlluminated;
                                    }
                                    else if (paramRegionProperties.HaveLowWarningLevel &&
                                        tmpVar < paramRegionProperties.LowWarningLevel)
                                    {
                                        state = EventStatusTypes.Warning;
                                    }
                                    fastTrendArrayRegStates[indexOfNewData] = (sbyte)state;
                                }
                                catch (InvalidCastException)
                                {
                                    ReportCalcMachineFormulaConvertError(currentFormulaData.Name, _scriptResultInfo.Result);
                                    _fErrorExists = true;
                                }
                                catch (FormatException)
                                {
                                    ReportCalcMachineFormulaConvertError(currentFormulaData.Name, _scriptResultInfo.Result);
                                    _fErrorExists = true;
                                }
                                catch (ArithmeticException)
                                {
                                    ReportCalcMachineFormulaConvertError(currentFormulaData.Name, _scriptResultInfo.Result);
                                    _fErrorExists = true;
                                }
                            }
                        }
                    }
                    catch (VDException ex)
                    {
                        WriteLogMessage(ex.Message, ex.Reason, ex.Recomendation, m_OperationName, MessageType.Error);
                    }
                }

                // The whole arrays are written once after the loop, so on cancel the stamps not
                // yet reached keep value 0 and validity Absent.
                newTrendData.InsertValues(fastTrendArrayRegParameter, 0);
                newTrendData.InsertValidities(fastTrendArrayRegValidities, 0);
                newTrendData.InsertStates(fastTrendArrayRegStates, 0);

                // Канал времен вычисленного параметра
                Int32 createdTimeTrendIndex = resultFile.TrendCount;
                IParamTag3 timeParamTag3;
                ITrendDescriptor3 timeTrendDescriptor;
                ITrendData3 timeTrendData;
                resultFile.CreateTrend(paramCoaxialTimes.Length, BandTypes.Unknown, TrendTypes.DoublePrecise, DataTypes.TrendData, out timeParamTag3, out timeTrendDescriptor, out timeTrendData);
                timeParamTag3.Tag64.TagID = fastTrendTimeTag;
                timeParamTag3.BeginTime = newParamTag3.BeginTime;

                timeTrendDescriptor.PProperties.ParameterValueType = ValueTypes.DontCare;
                timeTrendDescriptor.PProperties.UnitType = UnitTypes.DataTypeLess;
                timeTrendDescriptor.TimeStep = newTrendDescriptor.TimeStep;

                timeTrendData = resultFile.GetTrendData(createdTimeTrendIndex);

                // By default all values is valid.
                sbyte[] fastTrendArrayValidities = new sbyte[paramCoaxialTimes.Length];
                sbyte[] _fastTrendArrayStates = new sbyte[paramCoaxialTimes.Length];
                // Counts down from the last index to 0; every stamp in the time trend is marked
                // Valid and Normal.
                for (int _MoveToI = _fastTrendArrayStates.Length; _MoveToI-- > 0; )
                {
                    fastTrendArrayValidities[_MoveToI] = (sbyte)ValidityDataTypes.Valid;
                    _fastTrendArrayStates[_MoveToI] = (sbyte)EventStatusTypes.Normal;
                }


                timeTrendData.InsertValues(paramCoaxialTimes, 0);
                timeTrendData.InsertValidities(fastTrendArrayValidities, 0);
                timeTrendData.InsertStates(_fastTrendArrayStates, 0);
            }
        }


        private void CopyTrend(Astd3TndFile3 formulasOldFile, Astd3TndFile3 resultFile, int srcIndex, CopyTrendValuesDelegate copyTrendValues)
        {
            // The copy gets the source's size, band, trend type, data type, tags, begin time,
            // properties, step and region levels; the new trend's index is the result file's trend
            // count before creation.
            IParamTag3 paramTag = formulasOldFile.ParamTags[srcIndex];
            ITrendDescriptor3 trendDescriptor = formulasOldFile.GetTrendDescriptor(srcIndex);

            int createTrendIndex = resultFile.TrendCount;
            IParamTag3 newParamTag;
            ITrendDescriptor3 newTrendDescriptor;
            ITrendData3 newTrendData;
            resultFile.CreateTrend(trendDescriptor.WriteValuesCount, trendDescriptor.BandType, trendDescriptor.TrendType, trendDescriptor.TrendDataType, out newParamTag, out newTrendDescriptor, out newTrendData);
            newParamTag.Tag64.TagID = paramTag.Tag64.TagID;
            newTrendDescriptor.PProperties.UnitType = trendDescriptor.PProperties.UnitType;
            newParamTag.TimeTag = paramTag.TimeTag;
            newParamTag.BeginTime = paramTag.BeginTime;
            newTrendDescriptor.PProperties.ParameterValueType = trendDescriptor.PProperties.ParameterValueType;
            newTrendDescriptor.PProperties.Name = trendDescriptor.PProperties.Name;
            newTrendDescriptor.TimeStep = trendDescriptor.TimeStep;
            newTrendDescriptor.Region.HaveHighAlarmLevel = trendDescriptor.Region.HaveHighAlarmLevel;
            newTrendDescriptor.Region.HighAlarmLevel = trendDescriptor.Region.HighAlarmLevel;

            newTrendDescriptor.Region.HaveHighWarningLevel = trendDescriptor.Region.HaveHighWarningLevel;
            newTrendDescriptor.Region.HighWarningLevel = trendDescriptor.Region.HighWarningLevel;

            newTrendDescriptor.Region.HaveLowWarningLevel = trendDescriptor.Region.HaveLowWarningLevel;
            newTrendDescriptor.Region.LowWarningLevel = trendDescriptor.Region.LowWarningLevel;

            newTrendDescriptor.Region.HaveLowAlarmLevel = trendDescriptor.Region.HaveLowAlarmLevel;
            newTrendDescriptor.Region.LowAlarmLevel = trendDescriptor.Region.LowAlarmLevel;

            newTrendData = resultFile.GetTrendData(createTrendIndex);
            ITrendData3 oldTrendData = formulasOldFile.GetTrendData(srcIndex);

            // Values are copied through the delegate because their element type depends on the
            // trend, while validities and states are copied the same way for every trend.
            copyTrendValues(oldTrendData, newTrendData);

            newTrendData.InsertValidities(oldTrendData.GetValidities(), 0);
            newTrendData.InsertStates(oldTrendData.GetStates(), 0);

        }

        private static void CopyDateTimeTrendValues(ITrendData3 srcData, ITrendData3 trgData)
        {
            trgData.InsertValues(srcData.GetDateTimeValues(), 0);
        }

        private static void CopyFloatTrendValues(ITrendData3 srcData, ITrendData3 trgData)
        {
            trgData.InsertValues(srcData.GetFloatValues(), 0);
        }

        private void CopyOldFormulas(Astd3TndFile3 resultFile)
        {	// Ищем имя старого файла с формулами трэндов
            // The previous formulas file sits next to the source file with the extension replaced
            // by ".formulas.tnd"; without it there is nothing to restore.
            string formulasOldFileName = Path.ChangeExtension(_fastTrendFileName, ".formulas.tnd");
            if (!File.Exists(formulasOldFileName)) return;// Файла не содержатся формулы, отсутствуют - нечего добавлять. Выход из функции

            // Если файл найден - добавляем пропавшие формулы
            Astd3TndFile3 formulasOldFile = new Astd3TndFile3(Astd3DataFileTypes.AstdTnd3File);
            try
            {
                formulasOldFile.Open(formulasOldFileName, E_ASTD3_FILE_OPEN_MODE.EFO_READ);

                foreach (FormulaData formulaData in m_CfgMachineFormulas.Values)
                {
                    Int64 fastTrendParameterTag = TagConverter.MakeRegimeParameterIntTag((UInt16)formulaData.OrderID, ParameterTagIDs.RegimeParameterValue);
                    Int32 trendIndex = formulasOldFile.GetIndexByTag(fastTrendParameterTag);

                    // Если в старом формуляре найден канал, которого нет в новом - копируем его в наш новый формуляр
                    if (trendIndex != Astd3TndFile3.NO_TREND_IN_FILE && resultFile.GetIndexByTag(fastTrendParameterTag) == Astd3TndFile3.NO_TREND_IN_FILE)
                    {
                        CopyTrend(formulasOldFile, resultFile, trendIndex, CopyFloatTrendValues);

                        IParamTag3 paramTag = formulasOldFile.ParamTags[trendIndex];
                        // A copied value trend brings its time trend along when its time tag is
                        // valid and present in the previous file; a time trend already in the
                        // result throws, since its value trend was just found missing.
                        if (paramTag.TimeTag.TagID != TagConverter.Invalid_Tag_Value)
                        {
                            Int32 timeTrendIndex = formulasOldFile.GetIndexByTag(paramTag.TimeTag.TagID);
                            if (timeTrendIndex != Astd3TndFile3.NO_TREND_IN_FILE)
                            {
                                if (resultFile.GetIndexByTag(paramTag.TimeTag.TagID) != Astd3TndFile3.NO_TREND_IN_FILE)
                                {
                                    throw new InvalidOperationException("m_FormulasTempFile.GetIndexByTag(paramTag.TimeTag.TagID) != Astd3TndFile3.NO_TREND_IN_FILE");
                                }
                                CopyTrend(formulasOldFile, resultFile, timeTrendIndex, CopyDateTimeTrendValues);
                            }
                        }
                    }
                }
            }
            finally
            {
                // The previous file is closed even when copying throws.
                formulasOldFile.Close();
            }
        }

        private void MoveTempFileToFormulasFile()
        {
            try
            {
                // File.Delete does not throw for a missing file, so the first run with no formulas
                // file yet still reaches the copy.
                string formulasFileName = Path.ChangeExtension(_fastTrendFileName, ".formulas.tnd");
                File.Delete(formulasFileName);
                File.Copy(_formulasTempFileName, formulasFileName);
            }
            finally
            {
                // The temp file is deleted whether or not the copy succeeded.
                File.Delete(_formulasTempFileName);
            }
        }

        protected void CalcFastTrend()
        {
            // Runs the whole calculation in order: slice info, source file, formula configuration,
            // script objects and channel maps, cached file data, formula results, and finally
            // replacement of the formulas file.
            _SendProgress(0);
            try
            {
                PrepareForCalculation();
                OpenFastTrendFile();

                if (!IsStopped())
                {	// Получим конфигурационную информацию для станка
                    GetCfgData(0, 100);

                    // Without configured formulas the method returns before any result file is
                    // written, and the finally block still closes the source file.
                    if (!m_HaveMachineFormulas)
                    {
                        return;
                    }

                    // Cleared before PrepareParametersScriptObjects, which fills this set and the
                    // name-to-item map together.
                    _scriptObjectNames.Clear();

                    // Подготовим объекты, к которым будут обращаться рассчетные формулы
                    PrepareParametersScriptObjects();
                    PrepareMappingTachoRegimeParams();

                    _SendProgress(PROGRESS_PREPARE);
                    if (!IsStopped())
                    {// Считаем данные, которые уже есть в файле
                        LoadDataFromFile();
                        _SendProgress(PROGRESS_LOAD_FILE);
                    }

                    // The result file is created at the temp path and copies its header fields
                    // from the source file, so _fastTrendFile must have been opened.
                    Astd3TndFile3 resultFile = new Astd3TndFile3(Astd3DataFileTypes.AstdTnd3File);
                    try
                    {
                        resultFile.Open(_formulasTempFileName, E_ASTD3_FILE_OPEN_MODE.EFO_CREATE);
                        resultFile.CodePage = _fastTrendFile.CodePage;
                        resultFile.SystemID = _fastTrendFile.SystemID;
                        resultFile.MachineID = _fastTrendFile.MachineID;
                        resultFile.MachineUniqueID = _fastTrendFile.MachineUniqueID;
                        resultFile.MachineName = _fastTrendFile.MachineName;
                        // Считаем параметры тахометра и режима для виброуровней
                        if (!IsStopped())
                        {   
                            CalcFastTrendParams(resultFile);
                        }
                    }
                    finally
                    {
                        resultFile.Close();
                    }
                    // After a cancel, formulas that were not calculated are filled from the
                    // previous formulas file by reopening the temp file in append mode.
                    if (IsStopped() == true)
                    {
                        try
                        {
                            resultFile.Open(_formulasTempFileName, E_ASTD3_FILE_OPEN_MODE.EFO_APPEND);// При отмене добавляем недостающие формулы из старого файла

                            CopyOldFormulas(resultFile);
                        }
                        finally
                        {
                            resultFile.Close();
                        }
                    }
                    // Runs for both finished and cancelled calculations, so the formulas file
                    // always reflects the latest run.
                    MoveTempFileToFormulasFile();// По окончании перемещаем результирующий файл в корректное положение
                }
            }
            catch (Exception exception)// Perhaps file is corrupted or smth bad happened
            {
                // Any failure removes both the temp file and the formulas file, then rethrows
                // wrapped in a VDException with the original message as the reason.
                _transactedConnection.Dispose();
                File.Delete(_formulasTempFileName);
                File.Delete(Path.ChangeExtension(_fastTrendFileName, ".formulas.tnd"));
                throw new VDException(exception, m_OperationName, MessageType.Error, 0, m_OperationName, ResourceLoaderStr.GetString("CalcFastTrendDataOperation_Error")
                    , exception.Message, ResourceLoaderStr.GetString("CalcFastTrendDataOperation_ErrorRecommendation"), ReportType.File, DetailType.Null);
            }
            finally
            {
                // The source file is closed on every path, including the early return when no
                // formulas are configured.
                if (_fastTrendFile != null)
                {
                    _fastTrendFile.Close();
                }
            }
            // Reached after success, cancel or the early return, but not after an exception.
            _SendProgress(100);
        }
    }
}
