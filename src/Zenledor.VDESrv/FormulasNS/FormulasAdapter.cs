/*
 * Answers the formula engine's data requests for machine-monitoring data. It either loads
 * machines, channel and parameter models, inspections and trend and black-box file lists from SQL
 * Server, or generates one fixed test machine. InitializeRealMode or InitializeTestMode fills
 * m_MachineData first. InitializeCommon then builds script names from the machine models and
 * creates the formulas manager and the script executor, so it must run last. A calculation runs
 * BeginCalculateFormula, then WaitForCalculation, then the result properties. Scripts pull wave,
 * envelope and parameter data through OnGetDataObject, which caches what it loads on each
 * MachineDataItem.
 */
using System;
using System.Text;
using System.Threading;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Runtime.InteropServices;
using Zenledor.DomainObjects;
using Zenledor.VDFObjects;
using Zenledor.VDEDataArrayFilesManager;
using Zenledor.VDEFacade;
using Zenledor.VDESrv;
using Zenledor.VDEScripting;
using Zenledor.VDECommon;
using Zenledor.Astd3DataFiles;
using Zenledor.AstdFilesCommon;
using Zenledor.TagConversionUtilsLib;
using TrendTypes = Zenledor.Astd3DataFiles.TrendTypes;

namespace Zenledor.VDESrv.FormulasNS
{
	//
	/// <summary>
	/// ласс, реализующий адаптер доменных объектов формул
	/// </summary>
	internal class FormulasAdapter : VdfAdapterBase, IVdfAdapter
	{
		//
		#region ¬нутренности
		//
		//
		protected enum enumMachinesIndexes
		{
			/// <summary>
			/// Each enum lists column ordinals in the order of its SELECT, so reordering a query's
			/// columns means renumbering its enum too.
			/// </summary>
			Code							= 0,
			/// <summary>
			/// Ordinals of the ReadMachines query. Code is the shop code from TSHOPS and becomes
			/// the shop half of every machine key. MachineModelID is the model setting that
			/// ReadParameters later resolves to a shared MachineModelInfo.
			/// </summary>
			Number							= 1,
			MachineID						= 2,
			MachineModelID					= 3,
		}//enum enumMachinesIndexes
		//
		protected enum enumParameterIndexes
		{
			/// <summary>
			/// Ordinals of the vibro-parameter query in ReadParameters. BandTypeID through
			/// RemBandSettingID come from outer joins and may be null, so they are read only after
			/// BandTypeID is checked. In the phase half of the UNION, ValueTypeID is the value type
			/// of the intermediate parameter. PhaseValueTypeID is the value type of the phase
			/// parameter itself, and that column is what marks a parameter as phase.
			/// </summary>
			ElementModelID					= 0,
			PointSettingID					= 1,
			ParameterSettingID				= 2,
			Name							= 3,
			IsCalculated					= 4,
			SignalTypeID					= 5,
			ValueTypeID						= 6,
			BandTypeID						= 7,
			LowBandRange					= 8,
			HighBandRange					= 9,
			Koefficient						= 10,
			RotationNumber					= 11,
			RemBandSettingID				= 12,
			UnitTypeID						= 13,
			PhaseValueTypeID				= 14,
		}//enum enumParameterIndexes
		//
		protected enum enumRemBandIndexes
		{
			/// <summary>
			/// Ordinals of the excluded-band query. Each row pairs one remaining-band parameter
			/// with one related-band parameter, so a remaining band with three exclusions arrives
			/// as three consecutive rows.
			/// </summary>
			RemBandParameterSettingID		= 0,
			RelBandParameterSettingID		= 1,
		}//enum enumRemBandIndexes
		//
		protected enum enumVibroChannelIndexes
		{
			/// <summary>
			/// Ordinals of the vibro-channel query. Rows arrive ordered by model, element model,
			/// point number, direction and signal type. The code groups by machine model and keys
			/// each channel by point number plus direction.
			/// </summary>
			MachineModelID					= 0,	
			EMInMMSettingsID				= 1,	// group key
			ElementModelID					= 2,
			PointNumber						= 3,
			DirectionTypeID					= 4,	// group key
			SignalTypeID					= 5,
			DirectionTypeSymbol				= 6,
			PointID							= 7,
			PointSettingID					= 8,
			ChannelSettingID				= 9,
		}//enum enumVibroChannelIndexes
		//
		protected enum enumTachoRegimeIndexes
		{
			/// <summary>
			/// Ordinals of the tacho and regime query. Rows come sorted by model, signal type,
			/// point number and point setting, so the model is looked up once per run of rows, and
			/// all tacho points come before all regime points.
			/// </summary>
			MachineModelID					= 0, // group key
			PointID							= 1,
			ChannelSettingID				= 2,
			PointSettingID					= 3,
			ParameterSettingID				= 4,
			PointNumber						= 5, // group key
			Name							= 6,
			IsCalculated					= 7,
			SignalTypeID					= 8, // sort key
			UnitTypeID						= 9,
		}//enum enumTachoRegimeIndexes
		//
		protected enum enumRotationIndexes
		{
			/// <summary>
			/// Ordinals of the rotation query: the element-model-in-machine-model link, the
			/// rotation number and the tacho point number. The SELECT turns a missing frequency
			/// link into point number 0.
			/// </summary>
			EMInMMSettingsID				= 0,
			RotationNumber					= 1,
			TachoPointNumber				= 2,
		}//enum enumRotationIndexes
		//
		protected enum enumOnlineDeviceLinksIndexes
		{
			/// <summary>
			/// Ordinals of the online-device link query. SignalTypeID is a literal 1, 5 or 6 set by
			/// whichever UNION branch produced the row, not a column read from a table.
			/// </summary>
			MachineModelID					= 0, // group key
			SignalTypeID					= 1, // sort key
			DeviceChannelNumber				= 2,
			PointNumber						= 3,
			DirectionTypeID					= 4,
		}//enum enumOnlineDeviceLinksIndexes
		//
		//
		protected enum enumWaveIndexes
		{
			/// <summary>
			/// Ordinals of the wave-settings query. Dt is computed in SQL as 1 / (2.56 * high
			/// frequency). For example, a high frequency of 8000 Hz gives 1 / 20480, about 4.88e-5
			/// s, the same value the test model uses.
			/// </summary>
			ElementModelID					= 0,
			PointSettingID					= 1,
			ParameterSettingID				= 2,
			UnitTypeID						= 3,
			Dt								= 4,
			WaveAverageAttenuation			= 5,
			WaveAverageNumber				= 6,
			WaveAverageSyncTypeID			= 7,
			WaveAverageTypeID				= 8,
			WaveLowFrequency				= 9,
			WaveHighFrequency				= 10,
			Samples							= 11,
			SpectrumAverageAttenuation		= 12,
			SpectrumAverageNumber			= 13,
			SpectrumAverageSyncTypeID		= 14,
			SpectrumAverageTypeID			= 15,
			SpectrumLowFrequency			= 16,
			SpectrumHighFrequency			= 17,
			Lines							= 18,
			OverlapValue					= 19,
			WindowTypeID					= 20,
			SpectrumUnitTypeID				= 21,
		}//enum enumWaveIndexes
		//
		protected enum enumEnvelopeIndexes
		{
			/// <summary>
			/// Ordinals of the envelope-settings query. The layout matches the wave enum without
			/// Dt, so every ordinal after UnitTypeID is one lower than its wave counterpart, for
			/// example Samples is 10 here and 11 for waves.
			/// </summary>
			ElementModelID					= 0,
			PointSettingID					= 1,
			ParameterSettingID				= 2,
			UnitTypeID						= 3,
			EnvelopeAverageAttenuation		= 4,
			EnvelopeAverageNumber			= 5,
			EnvelopeAverageSyncTypeID		= 6,
			EnvelopeAverageTypeID			= 7,
			EnvelopeLowFrequency			= 8,
			EnvelopeHighFrequency			= 9,
			Samples							= 10,
			SpectrumAverageAttenuation		= 11,
			SpectrumAverageNumber			= 12,
			SpectrumAverageSyncTypeID		= 13,
			SpectrumAverageTypeID			= 14,
			SpectrumLowFrequency			= 15,
			SpectrumHighFrequency			= 16,
			Lines							= 17,
			OverlapValue					= 18,
			WindowTypeID					= 19,
			SpectrumUnitTypeID				= 20,
		}//enum enumEnvelopeIndexes
		//
		//
		private enum enumInspectionsIndexes
		{
			/// <summary>
			/// Ordinals of the ReadInspections query. The SELECT replaces a null end time with
			/// 9999-01-01 and a null regime with 0, so both typed reads never meet DBNull.
			/// </summary>
			Code							= 0,
			Number							= 1,		
			EventTime						= 2,
			EventEndTime					= 3,
			MachineRegime					= 4,
			MachineEventID					= 5,
		}//enum enumInspectionsIndexes
		//
		private enum enumInspWaveEnvelopeValuesIndexes
		{
			/// <summary>
			/// Ordinals of the wave and envelope measurement query. EventTime is used to look the
			/// inspection up in the time-keyed dictionary, so it must equal the time
			/// ReadInspections stored for that event.
			/// </summary>
			EventTime						= 0,
			PointNumber						= 1,
			DirectionTypeID					= 2,
			ParameterSettingID				= 3,
			SignalTypeID					= 4,
			MeasurementID					= 5,
			Validity						= 6,
		}//enum enumInspWaveEnvelopeValuesIndexes
		//
		private enum enumInspParamValuesIndexes
		{
			/// <summary>
			/// Ordinals of the parameter-values query. AlarmID is the highest region alarm of the
			/// linked measurement, or 2 when none is joined. It becomes the state stored beside the
			/// value.
			/// </summary>
			MachineID						= 0,
			MachineEventID					= 1,
			PointID							= 2,
			ChannelSettingID				= 3,
			ParameterSettingID				= 4,
			SignalTypeID					= 5,
			Value							= 6,
			AlarmID							= 7,
		}//enum enumInspParamValuesIndexes
		//
		private enum enumFilesIndexes
		{
			/// <summary>
			/// Ordinals of the file-list query. EventType decides the list: 6 adds the file to the
			/// trend list and 7 to the black-box list.
			/// </summary>
			Code							= 0,
			Number							= 1,	
			EventType						= 2,
			FileName						= 3,
		}//enum enumFilesIndexes
		#endregion Внутренности
		//
		#region ѕол¤ класса
		//
		//
		private const string dbgFilePath			= @"C:\8\";
		/// <summary>
		/// Used both as the application ID and as the shop code of the generated test machine.
		/// </summary>
		private const int SHOP_ID					= 1;
		/// <summary>
		/// Number of the single generated machine. Together with SHOP_ID it forms the test
		/// machine's key in m_MachineData.
		/// </summary>
		private const int MACHINE_NUMBER			= 3;
		/// <summary>
		/// Number of generated inspections, one per day. It also sizes the test time array and
		/// every test parameter's value, state and validity arrays.
		/// </summary>
		private const int INSPECTION_COUNT			= 10;
		/// <summary>
		/// Three vibro channels with point numbers 1 to 3. Each has a wave, an envelope and five
		/// parameters per signal.
		/// </summary>
		private const int VIBRO_CHANNEL_COUNT		= 3;
		/// <summary>
		/// Five tacho points numbered 1 to 5, each with one parameter in hertz.
		/// </summary>
		private const int TACHO_CHANNEL_COUNT		= 5;
		/// <summary>
		/// Two regime points numbered 1 and 2, each with one parameter.
		/// </summary>
		private const int REGIME_CHANNEL_COUNT		= 2;
		/// <summary>
		/// Length of each generated test wave or envelope; it must equal the Samples value set in
		/// the test wave and envelope properties, or OnGetWaveData and OnGetEnvelopeData cancel the
		/// script.
		/// </summary>
		private const int SAMPLES_COUNT				= 16384;
		/// <summary>
		/// Generated trends cover this many whole days ending on the last inspection's date.
		/// OnTestLoadTrend clips every request to that span.
		/// </summary>
		private const int TRENDS_DAY_COUNT			= 5;
		/// <summary>
		/// One generated black box per day over this many days. Each is keyed by the day's
		/// midnight.
		/// </summary>
		private const int BBOX_DAY_COUNT			= 5;
		/// <summary>
		/// Generated black-box records are BBOX_STEP apart, so a record spans (742 - 1) * 200 =
		/// 148200 ms, about 148 s.
		/// </summary>
		private const int BBOX_RECORD_COUNT			= 742;
		/// <summary>
		/// Also passed as the step of each generated VdfBlackBox and used as the sample spacing in
		/// OnTestLoadBlackBoxTrend.
		/// </summary>
		private const int BBOX_STEP					= 200; // msec
		//
		protected MachineFormulasCalcModes m_CalcMode = MachineFormulasCalcModes.Real;
		/// <summary>
		/// Created in InitializeCommon and handed to scripts under the name VD. The m_CalcMode
		/// field above defaults to Real and is set only by the two Initialize methods. It chooses
		/// between the database and file readers and the generators in every data callback.
		/// </summary>
		protected VdfManager m_FormulasManager = null;
		/// <summary>
		/// Signalled when a script run ends. It is reset before each run and closed by
		/// RemoveScriptExecutor.
		/// </summary>
		protected readonly ManualResetEvent m_ScriptWaitEvent = new ManualResetEvent(false);
		/// <summary>
		/// The current machine and the current inspection are set together by
		/// SetCurrentMachineEvent. The calc-time, shop, machine, inspection and data-object
		/// callbacks all read them, so an event must be selected before a script asks for data.
		/// </summary>
		protected MachineDataItem m_CurrentMachineItem = null;
		protected VdfInspection m_CurrentInspection = null;
		/// <summary>
		/// Created by CreateScriptExecutor during InitializeCommon and set back to null by
		/// RemoveScriptExecutor. The calculation methods use it without a null check.
		/// </summary>
		protected VBScriptExecutor m_VBScriptExecutor = null;
		/// <summary>
		/// Replaced by the executor's result when a run ends, and reset at the start of each run so
		/// a reader never sees the previous result as new.
		/// </summary>
		protected ScriptResultInfo m_ScriptResultInfo = new ScriptResultInfo();
		/// <summary>
		/// Set by CancelCalculateFormula. It is cleared together with the reason at the start of
		/// each run.
		/// </summary>
		protected bool m_ScriptExecutionIsInterrupted = false;
		protected string m_ScriptInterruptReason = "";
		//
		protected SortedDictionary<long, MachineDataItem> m_MachineData = new SortedDictionary<long, MachineDataItem>();
		/// <summary>
		/// Guid.Empty until an event is chosen. BeginCalculateFormula skips the inspection search
		/// when the requested ID already equals this value.
		/// </summary>
		protected Guid m_CurrentMachineEventID = Guid.Empty;
		/// <summary>
		/// Wraps the connection given to an Initialize method. Every query in the class is created
		/// through it.
		/// </summary>
		protected FormulasSqlConnection m_Connection = null;
		/// <summary>
		/// Source of raw wave and envelope samples in real mode. Test mode never sets it and
		/// generates samples instead.
		/// </summary>
		protected IFloatDataArrayFileManager m_WaveDataManager = null;
		/// <summary>
		/// Combined with file names from the database to form full trend and black-box file paths.
		/// </summary>
		protected string m_TrendsDirectory = null;
		protected string m_BlackBoxDirectory = null;
		//
		private int m_FirstVibroPointNumber = -1;
		private DirectionTypes m_FirstChannelDirection = DirectionTypes.UnDefined;
		private int m_FirstTachoPointNumber = -1;
		private int m_FirstRegimePointNumber = -1;
		/// <summary>
		/// Flat list of every generated parameter in channel, tacho and regime order. Its count
		/// sizes the generated arc-trend arrays.
		/// </summary>
		List<ParameterInfoItem> m_AllParameters = new List<ParameterInfoItem>();
		/// <summary>
		/// These hold only after MakeTestCalcData has run; in real mode they keep their start
		/// values.
		/// </summary>
		DateTime m_LastInspectionTime = DateTime.Now;
		Guid m_LastInspectionGuid = Guid.Empty;
		/// <summary>
		/// Min starts at MaxValue and max at MinValue so an unset range is empty; MakeTestTndBBData
		/// sets them.
		/// </summary>
		DateTime m_TndMinTime = DateTime.MaxValue;
		DateTime m_TndMaxTime = DateTime.MinValue;
		/// <summary>
		/// Black-box span of the generated data, set together with the trend span in
		/// MakeTestTndBBData.
		/// </summary>
		DateTime m_BBMinTime = DateTime.MaxValue;
		DateTime m_BBMaxTime = DateTime.MinValue;
		#endregion Поля класса
		//
		#region Открытые методы
		/// <summary>
		/// онструктор
		/// </summary>
		public FormulasAdapter()
			: base()
		{
		}//public FormulasAdapter()
		//
		//
		/// <summary>
		/// здает объект-исполнитель скриптов
		/// </summary>
		protected void CreateScriptExecutor()
		{
			// The handler resolves every data-object name the script asks for, so it must be
			// attached before any script runs.
			m_VBScriptExecutor = new VBScriptExecutor();
			m_VBScriptExecutor.GetDataObject += new GetDataObjectEventHandler(OnGetDataObject);
			//
			Dictionary<string, object> globalDataObjects = new Dictionary<string, object>();
			//
			// регистрируем предопределенные типы
			ValueTypesScriptObject scrValueTypes = new ValueTypesScriptObject();
			// Each enumeration object is registered under its own class name, so a script refers
			// to it by that type name.
			globalDataObjects.Add(typeof(ValueTypesScriptObject).Name, scrValueTypes);
			//
			MachineRegimeTypesScriptObject scrMachineRegimeTypes = new MachineRegimeTypesScriptObject();
			globalDataObjects.Add(typeof(MachineRegimeTypesScriptObject).Name, scrMachineRegimeTypes);
			//
			DirectionTypesScriptObject scrDirectionTypes = new DirectionTypesScriptObject();
			globalDataObjects.Add(typeof(DirectionTypesScriptObject).Name, scrDirectionTypes);
			//
			SyncTypesScriptObject scrSyncTypes = new SyncTypesScriptObject();
			globalDataObjects.Add(typeof(SyncTypesScriptObject).Name, scrSyncTypes);
			//
			AverageTypesScriptObject scrAverageTypes = new AverageTypesScriptObject();
			globalDataObjects.Add(typeof(AverageTypesScriptObject).Name, scrAverageTypes);
			//
			WindowTypesScriptObject scrWindowTypes = new WindowTypesScriptObject();
			globalDataObjects.Add(typeof(WindowTypesScriptObject).Name, scrWindowTypes);
			//
			EventStatusTypesScriptObject scrEventStatusTypes = new EventStatusTypesScriptObject();
			globalDataObjects.Add(typeof(EventStatusTypesScriptObject).Name, scrEventStatusTypes);
			//
			ValidityDataTypesScriptObject scrValidityDataTypes = new ValidityDataTypesScriptObject();
			globalDataObjects.Add(typeof(ValidityDataTypesScriptObject).Name, scrValidityDataTypes);
			//
			SignalTypesScriptObject scrSignalTypes = new SignalTypesScriptObject();
			globalDataObjects.Add(typeof(SignalTypesScriptObject).Name, scrSignalTypes);
			//
			BandTypesScriptObject scrBandTypes = new BandTypesScriptObject();
			globalDataObjects.Add(typeof(BandTypesScriptObject).Name, scrBandTypes);
			//
			// единицы измерений
			CalcNotations notation = GetNotation();
			// Only Metric and English register a unit-type object; any other notation value
			// registers none.
			switch (notation)
			{
				// Metric registers the SI unit object and English the foot-pound-second one; each
				// registers under its class name like the objects above.
				case CalcNotations.Metric: // CalcNotationMetric
					SiUnitTypesScriptObject scrSiUnitTypes = new SiUnitTypesScriptObject();
					globalDataObjects.Add(typeof(SiUnitTypesScriptObject).Name, scrSiUnitTypes);
					break;
				case CalcNotations.English: // CalcNotationEnglish
					FpsUnitTypesScriptObject scrFpsUnitTypes = new FpsUnitTypesScriptObject();
					globalDataObjects.Add(typeof(FpsUnitTypesScriptObject).Name, scrFpsUnitTypes);
					break;
			}//switch (notation)
			//
			VdfInspTypesScriptObject scrInspTypes = new VdfInspTypesScriptObject();
			globalDataObjects.Add(typeof(VdfInspTypesScriptObject).Name, scrInspTypes);
			//
			VdfSideModesScriptObject scrSideModes = new VdfSideModesScriptObject();
			globalDataObjects.Add(typeof(VdfSideModesScriptObject).Name, scrSideModes);
			//
			VdfParameterOwnersScriptObject scrParameterOwners = new VdfParameterOwnersScriptObject();
			globalDataObjects.Add(typeof(VdfParameterOwnersScriptObject).Name, scrParameterOwners);
			//
			m_VBScriptExecutor.RegisterGlobalDataObjects(globalDataObjects, true);
		}//protected void CreateScriptExecutor()
		//
		//
		/// <summary>
		/// ”дал¤ет объект-исполнитель скриптов
		/// </summary>
		protected void RemoveScriptExecutor()
		{
			// Unsubscribing with a new delegate instance works because delegate removal matches on
			// target and method, not on the delegate object.
			if (m_VBScriptExecutor != null)
			{
				m_VBScriptExecutor.GetDataObject -= new GetDataObjectEventHandler(OnGetDataObject);
				// Disposed only after the handler is detached, so no callback reaches this adapter
				// from a disposed executor.
				m_VBScriptExecutor.Dispose();
				m_VBScriptExecutor = null;
			}//if (m_VBScriptExecutor != null)
			// Closing the event makes any later Reset, Set or WaitOne throw
			// ObjectDisposedException. After this call no new calculation can be started or waited
			// on.
			m_ScriptWaitEvent.Close();
		}//protected void RemoveScriptExecutor()
		//
		//
		/// <summary>
		/// ќбща¤ инициализаци¤ при любом варианте инициализации
		/// </summary>
		/// <returns></returns>
		protected bool InitializeCommon()
		{
			//
			// формируем имена переменных скриптов на основ
			// структуры параметров машины
			SortedDictionary<Guid, MachineModelInfo> machineModels = new SortedDictionary<Guid, MachineModelInfo>();
			// Machines that share a model share one MachineModelInfo, so the names are built once
			// per model and not once per machine.
			foreach (MachineDataItem machineItem in m_MachineData.Values)
			{
				// In real mode ReadParameters gives all machines of one model the same
				// MachineModelInfo instance, so taking the first machine's reference loses
				// nothing.
				if (!machineModels.ContainsKey(machineItem.MachineModelID))
				{
					machineModels[machineItem.MachineModelID] = machineItem.MachineModelInfo;
				}//if (!machineModels.ContainsKey(machineItem.MachineModelID))
			}//foreach (MachineDataItem machineItem in m_MachineData.Values)
			//
			string scriptObjectName = "";
			// Builds the name map that OnGetDataObject uses. Every name maps to a long key that
			// yields a point number and a direction.
			foreach (MachineModelInfo machineModelInfoItem in machineModels.Values)
			{
				// Cleared first so names from an earlier pass do not survive.
				machineModelInfoItem.OldSyntaxScriptObjectNames.Clear();
				// Vibro channels are keyed by point number and direction, and that same key is
				// stored as the name's value, so OnGetDataObject recovers both from the name.
				foreach (KeyValuePair<long, VibroChannelInfoItem> vibroChannelItem in machineModelInfoItem.VibroChannels)
				{
					long vibroChannelKey = vibroChannelItem.Key;
					VibroChannelInfoItem vibroChannelInfo = vibroChannelItem.Value;
					if (vibroChannelInfo.WaveInfoItem != null)
					{
						// A wave channel gives two names, for example "WAV" and "WAVPARAMS", each
						// followed by the point number and the direction code; both map to the
						// channel key.
						scriptObjectName = string.Format(@"{0}{1}{2}", @"WAV", vibroChannelInfo.PointNumber, Formulas.GetDirectionTypeCode(vibroChannelInfo.ChannelDirection));
						// Assignment by indexer means a second channel that yields the same name
						// overwrites the first mapping instead of throwing.
						machineModelInfoItem.OldSyntaxScriptObjectNames[scriptObjectName] = vibroChannelKey;
						//
						scriptObjectName = string.Format(@"{0}{1}{2}", @"WAVPARAMS", vibroChannelInfo.PointNumber, Formulas.GetDirectionTypeCode(vibroChannelInfo.ChannelDirection));
						machineModelInfoItem.OldSyntaxScriptObjectNames[scriptObjectName] = vibroChannelKey;
					}//if (vibroChannelInfo.WaveInfoItem != null)
					//
					if (vibroChannelInfo.EnvelopeInfoItem != null)
					{
						scriptObjectName = string.Format(@"{0}{1}{2}", @"ENV", vibroChannelInfo.PointNumber, Formulas.GetDirectionTypeCode(vibroChannelInfo.ChannelDirection));
						machineModelInfoItem.OldSyntaxScriptObjectNames[scriptObjectName] = vibroChannelKey;
						//
						scriptObjectName = string.Format(@"{0}{1}{2}", @"ENVPARAMS", vibroChannelInfo.PointNumber, Formulas.GetDirectionTypeCode(vibroChannelInfo.ChannelDirection));
						machineModelInfoItem.OldSyntaxScriptObjectNames[scriptObjectName] = vibroChannelKey;
					}//if (vibroChannelInfo.EnvelopeInfoItem != null)
				}//foreach (KeyValuePair<long, VibroChannelInfoItem> vibroChannelItem in machineModelInfoItem.VibroChannels)
				//
				foreach (KeyValuePair<int, TachoParameterInfoItem> tachoItem in machineModelInfoItem.TachoParameters)
				{
					int pointNumber = tachoItem.Key;
					TachoParameterInfoItem paramInfo = tachoItem.Value;
					// Tacho, PARAM and REGIME names carry no direction, so their key uses -1 in
					// the direction half.
					scriptObjectName = string.Format(@"{0}{1}", @"TACHO", pointNumber);
					machineModelInfoItem.OldSyntaxScriptObjectNames[scriptObjectName] = VdfUtils.MakeInt64Key(pointNumber, -1);
				}//foreach (KeyValuePair<int, TachoParameterInfoItem> tachoItem in machineModelInfoItem.TachoParameters)
				//
				foreach (KeyValuePair<int, RegimeParameterInfoItem> regimeItem in machineModelInfoItem.RegimeParameters)
				{
					int pointNumber = regimeItem.Key;
					RegimeParameterInfoItem paramInfo = regimeItem.Value;
					// PARAM and REGIME are two names for the same regime point.
					scriptObjectName = string.Format(@"{0}{1}", @"PARAM", pointNumber);
					machineModelInfoItem.OldSyntaxScriptObjectNames[scriptObjectName] = VdfUtils.MakeInt64Key(pointNumber, -1);
					scriptObjectName = string.Format(@"{0}{1}", @"REGIME", pointNumber);
					machineModelInfoItem.OldSyntaxScriptObjectNames[scriptObjectName] = VdfUtils.MakeInt64Key(pointNumber, -1);
				}//foreach (KeyValuePair<int, RegimeParameterInfoItem> regimeItem in machineModelInfoItem.RegimeParameters)
			}//foreach (MachineModelInfo machineModelInfoItem in machineModels.Values)
			//
			m_FormulasManager = new VdfManager();
			m_FormulasManager.Initialize(this);
			//
			CreateScriptExecutor();
			//
			return true;
		}//protected bool InitializeCommon()
		//
		//
		/// <summary>
		/// ѕассивный финалайзер дл¤ COM-объектов
		/// </summary>
		public void _Finalize()
		{
			// The executor goes first so no running script still holds the channel data released
			// below.
			RemoveScriptExecutor();
			// Walks every inspection of every machine, so channel objects made for any earlier
			// calculation are released, not only those of the current inspection.
			foreach (MachineDataItem machineDataItem in m_MachineData.Values)
			{
				foreach (InspectionDataItem arcTrendsItem in machineDataItem.Inspections.Inspections.Values)
				{
					foreach (WaveDataItem waveDataItem in arcTrendsItem.Waves.Values)
					{
						// Only real COM objects are released; ReleaseComObject throws on a managed
						// object.
						if ((waveDataItem.Data != null) && Marshal.IsComObject(waveDataItem.Data))
						{
							// Data is cleared after the release, so a later OnGetWaveData builds a
							// fresh object instead of returning the released one.
							Marshal.ReleaseComObject(waveDataItem.Data);
							waveDataItem.Data = null;
						}//if ((waveDataItem.Data != null) && Marshal.IsComObject(waveDataItem.Data))
					}//foreach (WaveDataItem waveDataItem in arcTrendsItem.Waves.Values)
					//
					foreach (EnvelopeDataItem envelopeDataItem in arcTrendsItem.Envelopes.Values)
					{
						if ((envelopeDataItem.Data != null) && Marshal.IsComObject(envelopeDataItem.Data))
						{
							Marshal.ReleaseComObject(envelopeDataItem.Data);
							envelopeDataItem.Data = null;
						}//if ((envelopeDataItem.Data != null) && Marshal.IsComObject(envelopeDataItem.Data))
					}//foreach (EnvelopeDataItem envelopeDataItem in arcTrendsItem.Envelopes.Values)
				}//foreach (InspectionDataItem arcTrendsItem in machineDataItem.Inspections.Inspections.Values)
				//
				foreach (VdfTndBBFileInfoItem fileInfoItem in machineDataItem.TrendFiles.Values)
				{
					// Each file item built by MakeTndBBFileListAndOpenFiles gets its own _Finalize
					// call. Items never opened are not in these lists.
					fileInfoItem._Finalize();
				}//foreach (VdfTndBBFileInfoItem fileInfoItem in machineDataItem.TrendFiles.Values)
				//
				foreach (VdfTndBBFileInfoItem fileInfoItem in machineDataItem.BlackBoxFiles.Values)
				{
					fileInfoItem._Finalize();
				}//foreach (VdfTndBBFileInfoItem fileInfoItem in machineDataItem.BlackBoxFiles.Values)
			}//foreach (MachineDataItem machineDataItem in m_MachineData.Values)
		}//public void _Finalize()
		//
		//
		/// <summary>
		/// ”станавливает текущее событие
		/// </summary>
		/// <param name="machineEventID"></param>
		/// <returns></returns>
		protected bool SetCurrentMachineEvent(Guid machineEventID)
		{
			// Linear search over all machines and their inspections. When the ID is not found, it
			// returns false and leaves the current machine, inspection and event unchanged.
			bool isFound = false;
			//
			foreach (KeyValuePair<long, MachineDataItem> machineItem in m_MachineData)
			{
				long machineKey = machineItem.Key;
				MachineDataItem machineValue = machineItem.Value;
				foreach (InspectionDataItem arcTrendsItem in machineValue.Inspections.Inspections.Values)
				{
					if (arcTrendsItem.MachineEventID == machineEventID)
					{
						// The three fields change together, so the current inspection always
						// belongs to the current machine.
						m_CurrentMachineItem = machineValue;
						m_CurrentInspection = arcTrendsItem.Inspection;
						m_CurrentMachineEventID = machineEventID;
						isFound = true;
						break;
					}//if (arcTrendsItem.MachineEventID == machineEventID)
				}//foreach (InspectionDataItem arcTrendsItem in machineValue.Inspections.Inspections.Values)
				// Stops at the first match, so if an event ID were repeated the first machine in
				// key order would win.
				if (isFound) break;
			}//foreach (KeyValuePair<long, MachineDataItem> machineItem in m_MachineData)
			//
			return isFound;
		}//protected bool SetCurrentMachineEvent(Guid machineEventID)
		//
		//
		/// <summary>
		/// разбирает текст скрипта и извлекает из него имена переменных
		/// </summary>
		/// <param name="formulaText"></param>
		/// <returns></returns>
		protected ICollection<string> ParseFormulaText(string formulaText)
		{
			// The sorted dictionary works as a set: repeated names collapse to one key, and the
			// keys come back sorted.
			SortedDictionary<string, long> vdfNames = new SortedDictionary<string, long>();
			//
			System.Text.RegularExpressions.Regex expr = null;
			System.Text.RegularExpressions.MatchCollection matches = null;
			//
			expr = new System.Text.RegularExpressions.Regex(Formulas.ExpressionVibro, System.Text.RegularExpressions.RegexOptions.Compiled | System.Text.RegularExpressions.RegexOptions.IgnoreCase);
			matches = expr.Matches(formulaText);
			foreach (System.Text.RegularExpressions.Match m in matches)
			{
				// Matching ignores case, but the names are upper-cased because the name
				// dictionaries hold upper-case keys.
				string vdfName = m.Value.ToUpper();
				// The value is a placeholder; only the keys are returned.
				vdfNames[vdfName] = 0;
			}//foreach (System.Text.RegularExpressions.Match m in matches)
			//
			expr = new System.Text.RegularExpressions.Regex(Formulas.ExpressionTacho, System.Text.RegularExpressions.RegexOptions.Compiled | System.Text.RegularExpressions.RegexOptions.IgnoreCase);
			matches = expr.Matches(formulaText);
			foreach (System.Text.RegularExpressions.Match m in matches)
			{
				string vdfName = m.Value.ToUpper();
				vdfNames[vdfName] = 0;
			}//foreach (System.Text.RegularExpressions.Match m in matches)
			//
			expr = new System.Text.RegularExpressions.Regex(Formulas.ExpressionRegime, System.Text.RegularExpressions.RegexOptions.Compiled | System.Text.RegularExpressions.RegexOptions.IgnoreCase);
			// Matches from all three patterns go into one set, so a name found by two patterns is
			// listed once.
			matches = expr.Matches(formulaText);
			foreach (System.Text.RegularExpressions.Match m in matches)
			{
				string vdfName = m.Value.ToUpper();
				vdfNames[vdfName] = 0;
			}//foreach (System.Text.RegularExpressions.Match m in matches)
			//
			return vdfNames.Keys;
		}//protected ICollection<string> ParseFormulaText(string formulaText)
		//
		//
		protected void RegisterDataObjects(string formulaText)
		{
			// In real mode every name InitializeCommon built for the current machine's model is
			// registered, whether or not the script uses it. In test mode only the names found in
			// the formula text are registered, and they need not match any channel.
			List<string> names = new List<string>();
			ICollection<string> namesWithoutVD = null;
			if (m_CalcMode == MachineFormulasCalcModes.Real)
			{
				namesWithoutVD = m_CurrentMachineItem.MachineModelInfo.OldSyntaxScriptObjectNames.Keys;
			}
			else
			{
				namesWithoutVD = ParseFormulaText(formulaText);
			}
			// "VD" is always registered and resolves to the formulas manager in OnGetDataObject.
			names.Add(@"VD".ToUpper());
			// In test mode a registered name may match no channel. OnGetTestOldSyntaxDataObject
			// then substitutes the first channel of the same kind.
			names.AddRange(namesWithoutVD);
			//
			m_VBScriptExecutor.RegisterDataObjectNames(names, true);
		}//protected void RegisterDataObjects(string formulaText)
		//
		//
		protected void OnGetDataObject(object sender, GetDataObjectEventArgs e)
		{
			// главный скриптовый объект Formulas
			if (e.Name.ToUpper() == @"VD".ToUpper())
			{
				// Returning here keeps VD out of the name-map lookup below.
				e.DataObject = m_FormulasManager;
				return;
			}
			//
			// разбираем имя объекта
			long vdfKey = -1;
			int pointNumber = -1;
			int channelDirection = -1;
			// On an unknown name vdfKey becomes 0, not -1, because TryGetValue always writes its
			// out argument.
			m_CurrentMachineItem.MachineModelInfo.OldSyntaxScriptObjectNames.TryGetValue(e.Name.ToUpper(), out vdfKey);
			// Example: TACHO3 maps to the key made from point 3 and -1, so it yields point 3 and
			// direction -1. A wave name yields its channel's point number and direction.
			VdfUtils.ParseInt64Key(vdfKey, out pointNumber, out channelDirection);
			//
			if (m_CalcMode == MachineFormulasCalcModes.Real)
			{
				// On missing data, real mode cancels the script, while test mode substitutes the
				// first channel of the kind. Any other mode leaves e.DataObject unset.
				OnGetOldSyntaxDataObject(sender, e, pointNumber, channelDirection);
			}
			else if (m_CalcMode == MachineFormulasCalcModes.Test)
			{
				OnGetTestOldSyntaxDataObject(sender, e, pointNumber, channelDirection);
			}
		}//protected void OnGetDataObject(object sender, GetDataObjectEventArgs e)
		//
		//
		protected void OnExecutionEndEventHandler(object sender, ScriptResultInfo res)
		{
			// The event is set in finally so a waiter is released even if storing the result
			// throws.
			try
			{
				// Called by the executor when the run started by
				// BeginCalculateScriptResultWithTimeOut ends.
				m_ScriptResultInfo = res;
			}
			finally
			{
				m_ScriptWaitEvent.Set();
			}
		}//protected void OnExecutionEndEventHandler(object sender, ScriptResultInfo res)
		//
		//
		public void BeginCalculateFormula(Guid eventID, string formulaText, int timeout)
		{
			// The search runs only when the event changes. Repeated calls for the same event reuse
			// the current machine and inspection.
			if (m_CurrentMachineEventID != eventID)
			{
				bool isFound = SetCurrentMachineEvent(eventID);
				if (isFound == false)
				{
					// The inspection ID is shown in braces format and upper case.
					throw new ArgumentException(string.Format(@"inspection with ID={0} not found", eventID.ToString("B").ToUpper()));
				}
			}//if (m_CurrentMachineEventID != eventID)
			//
			RegisterDataObjects(formulaText);
			//
			m_ScriptWaitEvent.Reset();
			m_ScriptResultInfo.Reset();
			m_ScriptExecutionIsInterrupted = false;
			m_ScriptInterruptReason = "";
			// The script text is set before the asynchronous start. OnExecutionEndEventHandler
			// later stores the result and signals the wait event.
			m_VBScriptExecutor.SetScript(formulaText);
			// The executor receives its own timeout. WaitForCalculation takes a separate timeout
			// from the caller, so the two limits are independent.
			m_VBScriptExecutor.BeginCalculateScriptResultWithTimeOut(timeout, new VBScriptExecutor.ExecutionEndEventHandler(OnExecutionEndEventHandler));
		}//public void BeginCalculateFormula(Guid eventID, string formulaText, int timeout)
		//
		//
		public void CancelCalculateFormula(string messageResourceID, params string[] parameters)
		{
			// Also called from the data callbacks when data is missing or a sample count is wrong.
			// The message is a localized resource formatted with the parameters. For BadWaveReason
			// these are the actual count, the expected count, shop, machine, inspection time and
			// point name.
			m_VBScriptExecutor.InterruptExecution();
			m_ScriptInterruptReason = string.Format(ResourceLoaderStr.GetString(messageResourceID), parameters);
			// IsScriptExecutionInterrupted reports true from here until the next
			// BeginCalculateFormula clears it.
			m_ScriptExecutionIsInterrupted = true;
		}//public void CancelCalculateFormula(string messageResourceID, params string[] parameters)
		//
		//
		public bool WaitForCalculation(int millisecondsTimeout)
		{
			// Returns false on timeout; the result is then not yet stored.
			return m_ScriptWaitEvent.WaitOne(millisecondsTimeout, false);
		}
		//
		//
		public ScriptResultInfo ScriptResultInfo
		{
			get
			{
				// Holds the last run's result once WaitForCalculation has returned true. Before
				// that it may still be the object reset by BeginCalculateFormula.
				return m_ScriptResultInfo;
			}
		}//public ScriptResultInfo ScriptResultInfo
		//
		//
		public bool IsScriptExecutionInterrupted
		{
			get
			{
				return m_ScriptExecutionIsInterrupted;
			}
		}//public bool IsScriptExecutionInterrupted
		//
		//
		public string ScriptInterruptReason
		{
			get
			{
				// Empty unless the last run was cancelled through CancelCalculateFormula.
				return m_ScriptInterruptReason;
			}
		}//public string ScriptInterruptReason
		//
		//
		public DateTime CurrentEventTime
		{
			get
			{
				// Valid only after an inspection has been made current by BeginCalculateFormula.
				return m_CurrentInspection.StartTime;
			}
		}//public DateTime CurrentEventTime
		//
		//
		/// <summary>
		/// поиск машины в локальной коллекции
		/// </summary>
		/// <param name="shopID"></param>
		/// <param name="machineNum"></param>
		/// <param name="machineDataItem"></param>
		/// <returns></returns>
		protected bool FindMachine(int shopID, int machineNum, out MachineDataItem machineDataItem)
		{
			machineDataItem = null;
			// Same key layout as ReadMachines, so the shop is the shop code from TSHOPS.
			long key = VdfUtils.MakeInt64Key(shopID, machineNum);
			// Returns false and leaves machineDataItem null when no machine has that shop code and
			// number.
			return m_MachineData.TryGetValue(key, out machineDataItem);
		}//protected bool FindMachine(int shopID, int machineNum, out MachineDataItem machineDataItem)
		//
		#region Загрузка трендов и блэк-боксов
		//
		private void OnLoadArcTrend(object context,
									int paramIndex,
									ref List<DateTime> times,
									ref List<int> timesMSec,
									ref List<float> valuesAsFloat,
									ref List<int> valuesAsInt,
									ref List<byte> valuesAsBool,
									ref List<sbyte> states,
									ref List<sbyte> validities)
		{
			// создаем списки
			times = new List<DateTime>();
			// valuesAsInt and valuesAsBool are never set here; arc trends are float only.
			timesMSec = new List<int>();
			valuesAsFloat = new List<float>();
			states = new List<sbyte>();
			validities = new List<sbyte>();
			//
			ArcTrendRequestItem requestItem = context as ArcTrendRequestItem;
			// The request item carries the machine and the requested range, and is built by
			// OnGetArcTrends.
			MachineDataItem machineDataItem = requestItem.MachineDataItem;
			// весь диапазон по времени
			DateTime requestBeginTime = requestItem.BeginTime;
			DateTime requestEndTime = requestItem.EndTime;
			// Times has one entry per inspection. Each parameter's Values, States and Validities
			// arrays are indexed the same way, so entry i in each belongs to inspection i.
			ArcTrendsData arcTrends = machineDataItem.ArcTrends;
			// The inspection count bounds the indices below. Times is filled from the same
			// dictionary in ReadInspParamValues or MakeTestInspectionData, so the two lengths
			// agree.
			int inspectionCount = machineDataItem.Inspections.Inspections.Count;
			// With no inspections the time, float, state and validity lists stay empty.
			if (inspectionCount == 0) return;
			//
			if ((requestBeginTime <= arcTrends.Times[0]) && (requestEndTime > arcTrends.Times[inspectionCount - 1]))
			{
				// запрошены все осмотры по данной машине
				for (int i = 0; i < arcTrends.Times.Length; i++)
				{
					// Milliseconds travel in their own list, so the time is stored without them.
					times.Add(VdfUtils.RemoveMilliSeconds(arcTrends.Times[i]));
					timesMSec.Add(arcTrends.Times[i].Millisecond);
				}
				valuesAsFloat.AddRange(arcTrends.Data[paramIndex].Values);
				states.AddRange(arcTrends.Data[paramIndex].States);
				validities.AddRange(arcTrends.Data[paramIndex].Validities);
			}//if ((requestBeginTime <= arcTrends.Times.First) && (requestEndTime > arcTrends.Times.Last))
			else 
			{
				// firstIndex starts past the end and lastIndex before the start, so a request that
				// hits no inspection gives count 0.
				int firstIndex = inspectionCount;
				int lastIndex = -1;
				// разбираем случаи, когда нужно отобрать только часть осмотров
				for (int i = 0; i < inspectionCount; i++)
				{
					// The selection treats Times as ascending. firstIndex ends as the first
					// inspection at or after the begin time, and lastIndex as the last one
					// strictly before the end time.
					DateTime inspDateTime = arcTrends.Times[i];
					if (requestBeginTime <= inspDateTime)
					{
						// начало запрашиваемого диапазона лежит внутри диапазона
						// существующих измерений (или по краю этого диапазона)
						firstIndex = Math.Min(firstIndex, i);
					}//if (requestBeginTime <= inspDateTime)
					if (requestEndTime > inspDateTime)
					{
						// конец запрашиваемого диапазона лежит внутри диапазона
						// существующих измерений (или по краю этого диапазона)
						lastIndex = Math.Max(lastIndex, i);
					}//if (requestEndTime > inspDateTime)
				}//for (int i = 0; i < inspectionCount; i++)
				int count = 0;
				if (firstIndex <= lastIndex)
				{
					// Example: with times on days 1 to 10 and a request from day 3 to day 6,
					// firstIndex is 2 and lastIndex is 4, which gives count 3 (days 3, 4 and 5).
					count = lastIndex - firstIndex + 1;
				}
				for (int i = 0; i < count; i++)
				{
					// j walks one contiguous block starting at firstIndex. This is correct only
					// because Times is in time order.
					int j = i + firstIndex;
					times.Add(VdfUtils.RemoveMilliSeconds(arcTrends.Times[j]));
					timesMSec.Add(arcTrends.Times[j].Millisecond);
					valuesAsFloat.Add(arcTrends.Data[paramIndex].Values[j]);
					states.Add(arcTrends.Data[paramIndex].States[j]);
					validities.Add(arcTrends.Data[paramIndex].Validities[j]);
				}
				//
			}//else
		}//private void OnLoadArcTrend(object context, int paramIndex, ...)
		//
		#endregion Загрузка трендов и блэк-боксов
		//
		#endregion Открытые методы
		//
		#region Реализация интерфейса IAdapter
		//
		protected override int OnGetAppID()
		{
			// The application ID is the same constant as the test shop.
			return SHOP_ID;
		}//protected override int OnGetAppID()
		//
		//
		protected override DateTime OnGetCalcTime()
		{
			// Scripts are evaluated as of the current inspection's start time.
			return m_CurrentInspection.StartTime;
		}//protected override DateTime OnGetCalcTime()
		//
		//
		protected override int OnGetCurrentShopID()
		{
			// ShopID holds the shop code read from TSHOPS in real mode, or SHOP_ID in test mode.
			return m_CurrentMachineItem.ShopID;
		}//protected override int OnGetCurrentShopID()
		//
		//
		protected override int OnGetCurrentMachineNum()
		{
			return m_CurrentMachineItem.MachineNumber;
		}//protected override int OnGetCurrentMachineNum()
		//
		//
		protected override VdfInspection OnGetCurrentInspection()
		{
			return m_CurrentInspection;
		}//protected override VdfInspection OnGetCurrentInspection()
		//
		//
		protected override VdfParameters OnGetCurrentParameters()
		{
			// Always null; current parameters come through the inspection instead.
			return null;
		}//protected override VdfParameters OnGetCurrentParameters()
		//
		//
		protected override VdfInspections OnGetInspections(int shopID, int machineNum, DateTime beginTime, DateTime endTime, MachineRegimeTypes machineRegime, VdfInspTypes inspType)
		{
			// Returns the machine's inspections that start in [beginTime, endTime) and have the
			// given regime, or a regime of -1. Results are cached per machine, time range and
			// regime.
			VdfInspections commonInspections = null;
			MachineDataItem machineDataItem = null;
			bool isFound = FindMachine(shopID, machineNum, out machineDataItem);
			if (isFound == false)
			{
				return null;
			}//if (isFound == false)
			//
			Tuple<DateTime, DateTime, MachineRegimeTypes> requestKey = Tuple.Create(beginTime, endTime, machineRegime);
			// найдем закэшированный запрос
			if (machineDataItem.Inspections.Requests.TryGetValue(requestKey, out commonInspections))
			{
				// Nothing in this class clears the cache, so repeating a request returns the same
				// object.
				return commonInspections;
			}//if (machineDataItem.Inspections.Requests.TryGetValue(requestKey, out commonInspections))
			//
			// отберем нужные осмотры
			List<VdfInspection> inspections = new List<VdfInspection>();
			foreach (InspectionDataItem inspectionDataItem in machineDataItem.Inspections.Inspections.Values)
			{
				VdfInspection inspectionItem = inspectionDataItem.Inspection;
				// Example: a range from day 3 00:00 to day 6 00:00 takes inspections that start on
				// days 3, 4 and 5. One starting exactly at day 6 00:00 is left out.
				if ((inspectionItem.StartTime >= beginTime) && (inspectionItem.StartTime < endTime))
				{
					// -1 is stored as a regime that matches any requested regime.
					if (inspectionItem.MachineRegime == (int)machineRegime || inspectionItem.MachineRegime == -1)
					{
						inspections.Add(inspectionItem);
					}//if (inspectionItem.MachineRegime == machineRegime || inspectionItem.MachineRegime == -1)
				}//if ((inspectionItem.StartTime >= beginTime) && (inspectionItem.StartTime < endTime))
			}//foreach (InspectionDataItem inspectionDataItem in machineDataItem.Inspections.Inspections.Values)
			//
			commonInspections = new VdfInspections();
			// The filtered list keeps the order of the machine's inspection dictionary.
			commonInspections.Initialize(inspections);
			machineDataItem.Inspections.Requests[requestKey] = commonInspections;
			//
			return commonInspections;
		}//protected override VdfInspections OnGetInspections(int shopID, int machineNum, DateTime beginTime, DateTime endTime, MachineRegimeTypes machineRegime, VdfInspTypes inspType)
		//
		//
		protected override VdfArcTrends OnGetArcTrends(int shopID, int machineNum, DateTime beginTime, DateTime endTime)
		{
			MachineDataItem machineDataItem = null;
			bool isFound = FindMachine(shopID, machineNum, out machineDataItem);
			if (isFound == false)
			{
				return null;
			}//if (isFound == false)
			// Arc trends read the parameter arrays, which are loaded lazily in real mode; test
			// mode has them already.
			if ((machineDataItem.fInspParametersLoaded == false) && (m_CalcMode == MachineFormulasCalcModes.Real))
			{
				ReadInspParamValues(machineDataItem);
			}//if ((machineDataItem.fInspParametersLoaded == false) && (m_CalcMode == MachineFormulasCalcModes.Real))
			//
			ArcTrendRequestItem requestItem = new ArcTrendRequestItem();
			requestItem.MachineDataItem = machineDataItem;
			requestItem.BeginTime = beginTime;
			requestItem.EndTime = endTime;
			VdfParameterTrends parameterTrends = new VdfParameterTrends();
			parameterTrends.Initialize(this, machineDataItem.ShopID, machineDataItem.MachineNumber, VdfTrendTypes.ArcTrend);
			foreach (VibroChannelInfoItem vibroChannelItem in machineDataItem.MachineModelInfo.VibroChannels.Values)
			{
				foreach (ParameterInfoItem paramProperties in vibroChannelItem.WaveParameters.Values)
				{
					// The last argument is the parameter's ArcTrendsArrayIndex. It comes back as
					// paramIndex in OnLoadArcTrend through OnLoadParameterTrend and selects the
					// row of ArcTrends.Data.
					parameterTrends.AddVibroParameterTrend(requestItem,
															vibroChannelItem.PointNumber,
															vibroChannelItem.ChannelDirection,
															VdfParameterOwners.WaveSpectrum,
															paramProperties.Properties,
															paramProperties.ArcTrendsArrayIndex);
				}//foreach (ParameterInfoItem paramProperties in vibroChannelItem.WaveParameters.Values)
				foreach (ParameterInfoItem paramProperties in vibroChannelItem.EnvelopeParameters.Values)
				{
					parameterTrends.AddVibroParameterTrend(requestItem,
															vibroChannelItem.PointNumber,
															vibroChannelItem.ChannelDirection,
															VdfParameterOwners.EnvelopeSpectrum,
															paramProperties.Properties,
															paramProperties.ArcTrendsArrayIndex);
				}//foreach (ParameterInfoItem paramProperties in vibroChannelItem.EnvelopeParameters.Values)
			}//foreach (VibroChannelInfoItem vibroChannelItem in machineDataItem.MachineModelInfo.VibroChannels.Values)
			foreach (TachoParameterInfoItem paramInfo in machineDataItem.MachineModelInfo.TachoParameters.Values)
			{
				parameterTrends.AddTachoParameterTrend(requestItem,
														paramInfo.PointNumber,
														paramInfo.Properties,
														paramInfo.ArcTrendsArrayIndex);
			}//foreach (TachoParameterInfoItem paramInfo in machineDataItem.MachineModelInfo.TachoParameters.Values)
			foreach (RegimeParameterInfoItem paramInfo in machineDataItem.MachineModelInfo.RegimeParameters.Values)
			{
				parameterTrends.AddRegimeParameterTrend(requestItem,
														paramInfo.PointNumber,
														paramInfo.Properties,
														paramInfo.ArcTrendsArrayIndex);
			}//foreach (RegimeParameterInfoItem paramInfo in machineDataItem.MachineModelInfo.RegimeParameters.Values)
			//
			//
			VdfArcTrends arcTrends = new VdfArcTrends();
			// A new trend set is built on every call. Unlike inspections and Tnd trends, arc
			// trends are not cached here.
			arcTrends.Initialize(shopID, machineNum, parameterTrends);
			return arcTrends;
		}//protected override VdfArcTrends OnGetArcTrends(...)
		//
		//
		protected override VdfTrends OnGetTrends(int shopID, int machineNum, DateTime beginTime, DateTime endTime, object rareMode)
		{
			MachineDataItem machineDataItem = null;
			bool isFound = FindMachine(shopID, machineNum, out machineDataItem);
			if (isFound == false)
			{
				return null;
			}//if (isFound == false)
			TndRequestItem request = null;
			RequestTimeIdentifier requestTimeIdentifier = new RequestTimeIdentifier(beginTime, endTime);
			// Trend requests are cached per exact time range; a new range builds a new request and
			// keeps it.
			isFound = machineDataItem.Trends.Requests.TryGetValue(requestTimeIdentifier, out request);
			if (isFound == false)
			{
				// Real mode builds the request from trend files that overlap the range. Test mode
				// builds one with a generated trend for every model parameter.
				if (m_CalcMode == MachineFormulasCalcModes.Real)
				{
					MakeNewTndRequest(machineDataItem, requestTimeIdentifier, rareMode, out request);
				}//if (m_CalcMode == MachineFormulasCalcModes.Real)
				else
				{
					MakeTestNewTndRequest(machineDataItem, requestTimeIdentifier, rareMode, out request);
				}
				machineDataItem.Trends.Requests[requestTimeIdentifier] = request;
			}//if (isFound == false)
			//
			return request.Trends;
		}//protected override VdfTrends OnGetTrends(int shopID, int machineNum, DateTime beginTime, DateTime endTime, object rareMode)
		//
		//
		protected override VdfBlackBoxes OnGetBlackBoxes(int shopID, int machineNum, DateTime beginTime, DateTime endTime)
		{
			MachineDataItem machineDataItem = null;
			bool isFound = FindMachine(shopID, machineNum, out machineDataItem);
			if (isFound == false)
			{
				return null;
			}//if (isFound == false)
			List<BlackBoxItem> blackBoxItems = null;
			RequestTimeIdentifier requestTimeIdentifier = new RequestTimeIdentifier(beginTime, endTime);
			// blackBoxItems stays null in any mode other than Real or Test, and the loop below
			// needs it.
			if (m_CalcMode == MachineFormulasCalcModes.Real)
			{
				// Real mode reads black-box files whose start time falls in the range and returns
				// them in the file list's order. Test mode filters the boxes generated at startup.
				MakeBBoxItems(machineDataItem, requestTimeIdentifier, out blackBoxItems);
			}//if (m_CalcMode == MachineFormulasCalcModes.Real)
			else if (m_CalcMode == MachineFormulasCalcModes.Test)
			{
				MakeTestBBoxItems(machineDataItem, requestTimeIdentifier, out blackBoxItems);
			}
			List<VdfBlackBox> blackBoxItemsAsVdfBBox = new List<VdfBlackBox>();
			for (int i = 0; i < blackBoxItems.Count; i++)
			{
				blackBoxItemsAsVdfBBox.Add(blackBoxItems[i].BlackBox);
			}//for (int i = 0; i < blackBoxItems.Count; i++)
			VdfBlackBoxes blackBoxes = new VdfBlackBoxes();
			blackBoxes.Initialize(blackBoxItemsAsVdfBBox);
			return blackBoxes;
		}//protected override VdfBlackBoxes OnGetBlackBoxes(...)
		//
		//
		protected override VdfWaves OnGetInspectionWaves(object context)
		{
			// context is the InspectionDataItem attached to the VdfInspection by ReadInspections
			// or MakeTestInspectionData.
			InspectionDataItem arcTrendsDataItem = context as InspectionDataItem;
			MachineDataItem machineDataItem = arcTrendsDataItem.MachineDataItem;
			// Wave and envelope measurement lists load for the whole machine at once, on the first
			// access to any inspection.
			if (machineDataItem.fInspWavesLoaded == false)
			{
				// The loader sets both the wave and the envelope flags, so a later envelope
				// request does not read the database again.
				ReadInspWaveEnvelopeValues(machineDataItem);
			}//if (machineDataItem.fInspWavesLoaded == false) 
			//
			VdfWaves vdfWaves = new VdfWaves();
			SortedList<long, VdfWave> waves = new SortedList<long, VdfWave>();
			foreach (KeyValuePair<long, WaveDataItem> item in arcTrendsDataItem.Waves)
			{
				long popIdDirID = item.Key;
				WaveDataItem waveDataItem = item.Value;
				int popID = 0;
				int channelDirection = 0;
				// Splits the key back into point number and direction. It is the same key the
				// model's VibroChannels dictionary uses.
				VdfUtils.ParseInt64Key(popIdDirID, out popID, out channelDirection);
				// The indexer throws if the measured point and direction have no channel in the
				// machine model.
				WaveInfoItem waveInfoItem = machineDataItem.MachineModelInfo.VibroChannels[popIdDirID].WaveInfoItem;
				VdfWave vdfWave = new VdfWave();
				vdfWave.Initialize(this,
								   waveDataItem,
								   popID,
								   (DirectionTypes)channelDirection,
								   waveInfoItem.Properties);
				// SortedList keeps the waves ordered by channel key.
				waves[popIdDirID] = vdfWave;
			}//foreach (KeyValuePair<long, WaveDataItem> item in arcTrendsDataItem.Waves)
			vdfWaves.Initialize(waves);
			//
			return vdfWaves;
		}//protected override VdfWaves OnGetInspectionWaves(object context)
		//
		//
		protected override VdfEnvelopes OnGetInspectionEnvelopes(object context)
		{
			InspectionDataItem arcTrendsDataItem = context as InspectionDataItem;
			MachineDataItem machineDataItem = arcTrendsDataItem.MachineDataItem;
			// Waves and envelopes share one loader, so whichever is asked for first loads both.
			if (machineDataItem.fInspEnvelopesLoaded == false)
			{
				ReadInspWaveEnvelopeValues(machineDataItem);
			}//if (machineDataItem.fInspEnvelopesLoaded == false) 
			//
			VdfEnvelopes vdfEnvelopes = new VdfEnvelopes();
			SortedList<long, VdfEnvelope> envelopes = new SortedList<long, VdfEnvelope>();
			foreach (KeyValuePair<long, EnvelopeDataItem> item in arcTrendsDataItem.Envelopes)
			{
				long popIdDirID = item.Key;
				EnvelopeDataItem envelopeDataItem = item.Value;
				int popID = 0;
				int channelDirection = 0;
				VdfUtils.ParseInt64Key(popIdDirID, out popID, out channelDirection);
				// Like the wave path, the indexer throws if the measured channel is absent from
				// the model.
				EnvelopeInfoItem envelopeInfoItem = machineDataItem.MachineModelInfo.VibroChannels[popIdDirID].EnvelopeInfoItem;
				VdfEnvelope vdfEnvelope = new VdfEnvelope();
				vdfEnvelope.Initialize(this,
									   envelopeDataItem,
									   popID,
									   (DirectionTypes)channelDirection,
									   envelopeInfoItem.Properties);
				envelopes[popIdDirID] = vdfEnvelope;
			}//foreach (KeyValuePair<long, EnvelopeDataItem> item in arcTrendsDataItem.Envelopes)
			vdfEnvelopes.Initialize(envelopes);
			//
			return vdfEnvelopes;
		}//protected override VdfEnvelopes OnGetInspectionEnvelopes(object context)
		//
		//
		protected override VdfParameters OnGetInspectionParameters(object context)
		{
			InspectionDataItem arcTrendsDataItem = context as InspectionDataItem;
			MachineDataItem machineDataItem = arcTrendsDataItem.MachineDataItem;
			// Same lazy load as in OnGetArcTrends. Test mode built the arrays in
			// MakeTestInspectionData.
			if ((machineDataItem.fInspParametersLoaded == false) && (m_CalcMode == MachineFormulasCalcModes.Real))
			{
				ReadInspParamValues(machineDataItem);
			}//if ((machineDataItem.fInspParametersLoaded == false) && (m_CalcMode == MachineFormulasCalcModes.Real)) 
			//
			VdfParameters vdfParameters = new VdfParameters();
			// The inspection's index selects the column and each parameter's index selects the
			// row. For example, Data[7].Values[2] is parameter 7 at the third inspection.
			int arcTrendsArrayIndex = arcTrendsDataItem.ArcTrendsArrayIndex;
			foreach (VibroChannelInfoItem vibroChannelItem in machineDataItem.MachineModelInfo.VibroChannels.Values)
			{
				foreach (ParameterInfoItem paramItem in vibroChannelItem.WaveParameters.Values)
				{
					int arcTrendsItemIndex = paramItem.ArcTrendsArrayIndex;
					// A value with no database row reads as 0 with state -1 and validity 5, the
					// defaults set in ReadInspParamValues.
					float value = machineDataItem.ArcTrends.Data[arcTrendsItemIndex].Values[arcTrendsArrayIndex];
					sbyte state = machineDataItem.ArcTrends.Data[arcTrendsItemIndex].States[arcTrendsArrayIndex];
					sbyte validity = machineDataItem.ArcTrends.Data[arcTrendsItemIndex].Validities[arcTrendsArrayIndex];
					vdfParameters.AddVibroParameter(vibroChannelItem.PointNumber,
													vibroChannelItem.ChannelDirection,
													VdfParameterOwners.WaveSpectrum,
													paramItem.Properties,
													value,
													(EventStatusTypes)state,
													(ValidityDataTypes)validity);
				}//foreach (ParameterInfoItem paramItem in vibroChannelItem.WaveParameters.Values)
				//
				foreach (ParameterInfoItem paramItem in vibroChannelItem.EnvelopeParameters.Values)
				{
					int arcTrendsItemIndex = paramItem.ArcTrendsArrayIndex;
					float value = machineDataItem.ArcTrends.Data[arcTrendsItemIndex].Values[arcTrendsArrayIndex];
					sbyte state = machineDataItem.ArcTrends.Data[arcTrendsItemIndex].States[arcTrendsArrayIndex];
					sbyte validity = machineDataItem.ArcTrends.Data[arcTrendsItemIndex].Validities[arcTrendsArrayIndex];
					vdfParameters.AddVibroParameter(vibroChannelItem.PointNumber,
													vibroChannelItem.ChannelDirection,
													VdfParameterOwners.EnvelopeSpectrum,
													paramItem.Properties,
													value,
													(EventStatusTypes)state,
													(ValidityDataTypes)validity);
				}//foreach (ParameterInfoItem paramItem in vibroChannelItem.EnvelopeParameters.Values)
			}//foreach (VibroChannelInfoItem vibroChannelItem in machineDataItem.MachineModelInfo.VibroChannels.Values)
			//
			foreach (TachoParameterInfoItem paramInfo in machineDataItem.MachineModelInfo.TachoParameters.Values)
			{
				// Tacho and regime parameters live in the same arrays. Their indices follow the
				// vibro parameters of the model.
				int arcTrendsItemIndex = paramInfo.ArcTrendsArrayIndex;
				float value = machineDataItem.ArcTrends.Data[arcTrendsItemIndex].Values[arcTrendsArrayIndex];
				sbyte state = machineDataItem.ArcTrends.Data[arcTrendsItemIndex].States[arcTrendsArrayIndex];
				sbyte validity = machineDataItem.ArcTrends.Data[arcTrendsItemIndex].Validities[arcTrendsArrayIndex];
				vdfParameters.AddTachoParameter(paramInfo.PointNumber,
												paramInfo.Properties,
												value,
												(EventStatusTypes)state,
												(ValidityDataTypes)validity);
			}//foreach (TachoParameterInfoItem paramInfo in machineDataItem.MachineModelInfo.TachoParameters.Values)
			//
			foreach (RegimeParameterInfoItem paramInfo in machineDataItem.MachineModelInfo.RegimeParameters.Values)
			{
				int arcTrendsItemIndex = paramInfo.ArcTrendsArrayIndex;
				float value = machineDataItem.ArcTrends.Data[arcTrendsItemIndex].Values[arcTrendsArrayIndex];
				sbyte state = machineDataItem.ArcTrends.Data[arcTrendsItemIndex].States[arcTrendsArrayIndex];
				sbyte validity = machineDataItem.ArcTrends.Data[arcTrendsItemIndex].Validities[arcTrendsArrayIndex];
				vdfParameters.AddRegimeParameter(paramInfo.PointNumber,
												 paramInfo.Properties,
												 value,
												 (EventStatusTypes)state,
												 (ValidityDataTypes)validity);
			}//foreach (RegimeParameterInfoItem paramInfo in machineDataItem.MachineModelInfo.RegimeParameters.Values)
			//
			return vdfParameters;
		}//protected override VdfParameters OnGetInspectionParameters(object context)
		#endregion Реализация интерфейса IAdapter
		//
		#region Поиск доп. данных
		/// <summary>
		/// поиск данных волны
		/// </summary>
		/// <param name="context"></param>
		/// <param name="waveProperties"></param>
		/// <returns></returns>
		protected override VdeMathLib.IVdeWaveChannelData2 OnGetWaveData(object context, VdfWaveProperties waveProperties)
		{
			// context is the WaveDataItem for one point, direction and inspection, created by
			// ReadInspWaveEnvelopeValues or MakeTestInspectionData.
			WaveDataItem waveDataItem = context as WaveDataItem;
			//
			// проверяем кэшированные данные
			if (waveDataItem.Data != null)
			{
				// The channel object is built once per wave and reused on every later request.
				// _Finalize releases it.
				return waveDataItem.Data;
			}//if (waveDataItem.Data != null)
			//
			// подготовка
			InspectionDataItem arcTrendsDataItem = waveDataItem.InspectionDataItem;
			MachineDataItem machineDataItem = arcTrendsDataItem.MachineDataItem;
			VibroChannelInfoItem vibroChannelInfo = null;
			// The model channel is found by the wave's point number and direction. If it is
			// absent, null is returned and no samples are read.
			long vibroChannelKey = VdfUtils.MakeInt64Key(waveDataItem.PointNumber, (int)waveDataItem.ChannelDirection);
			bool isFound = machineDataItem.MachineModelInfo.VibroChannels.TryGetValue(vibroChannelKey, out vibroChannelInfo);
			if (isFound == false)
			{
				return null;
			}//if (isFound == false)
			//
			// заполняем данные по каждому параметру
			float[] samples = null;
			// The spectrum settings from the wave properties are loaded into the channel object
			// together with the samples.
			VdfSpectrumProperties spectrumProperties = waveProperties.SpectrumProperties as VdfSpectrumProperties;
			if (m_CalcMode == MachineFormulasCalcModes.Real)
			{
				// Real samples come from the wave data store, addressed by machine, point, channel
				// setting, wave parameter setting and measurement.
				samples = OnFillUpWaveEnvelopeSamples(machineDataItem.MachineID,
														 vibroChannelInfo.PointID,
														 vibroChannelInfo.ChannelSettingID,
														 vibroChannelInfo.WaveInfoItem.ParameterSettingID,
														 waveDataItem.MeasurementID);
			}
			else if (m_CalcMode == MachineFormulasCalcModes.Test)
			{
				// Test samples ignore the IDs and are the same generated sine for every wave.
				samples = OnTestFillUpWaveEnvelopeSamples(machineDataItem.MachineID,
														 vibroChannelInfo.PointID,
														 vibroChannelInfo.ChannelSettingID,
														 vibroChannelInfo.WaveInfoItem.ParameterSettingID,
														 waveDataItem.MeasurementID);
			}//else if (m_CalcMode == MachineFormulasCalcModes.Test)
			// A sample count that differs from the settings interrupts the script, but the channel
			// object is still built and returned so the script gets a value.
			if (samples.Length != waveProperties.Samples)
			{
				DateTime inspTime = arcTrendsDataItem.Inspection.StartTime;
				// Example: a start of 5 March 2024 14:07:09 with 42 ms prints as "2024.03.05
				// 14:07:09.042".
				string inspTimeAsString = string.Format(@"{0:D4}.{1:D2}.{2:D2} {3:D2}:{4:D2}:{5:D2}.{6:D3}",
														  inspTime.Year,
														  inspTime.Month,
														  inspTime.Day,
														  inspTime.Hour,
														  inspTime.Minute,
														  inspTime.Second,
														  arcTrendsDataItem.Inspection.StartTimeMSec);
				string pointName = string.Format(@"{0}{1}", vibroChannelInfo.PointNumber, vibroChannelInfo.DirectionTypeSymbol);
				CancelCalculateFormula(@"CalcInspectionDataOperation_BadWaveReason_Formulas",
									   samples.Length.ToString(),
									   waveProperties.Samples.ToString(),
									   machineDataItem.ShopID.ToString(),
									   machineDataItem.MachineNumber.ToString(),
									   inspTimeAsString,
									   pointName);
			}//if (samples.Length != waveProperties.Samples)
			//
			object channelData = Activator.CreateInstance(Type.GetTypeFromCLSID(typeof(VdeMathLib.VdeWaveChannelDataClass).GUID));
			VdeMathLib.IVdeChannelDataInit initializer = channelData as VdeMathLib.IVdeChannelDataInit;
			// The enumerations are passed as unsigned integer codes along with the wave's low and
			// high frequency.
			initializer.LoadWave(samples, (uint)waveProperties.Unit, waveProperties.LowFrequency, waveProperties.HighFrequency);
			initializer.LoadSpectrumProps((int)spectrumProperties.Lines,
										  (uint)spectrumProperties.WindowType,
										  (uint)spectrumProperties.AverageType,
										  (uint)spectrumProperties.AverageNumber,
										  (uint)spectrumProperties.OverlapValue);
			// Cached on the item, so later calls return this same object.
			waveDataItem.Data = channelData as VdeMathLib.IVdeWaveChannelData2;
			return waveDataItem.Data;
		}//protected override VdeMathLib.IVdeWaveChannelData2 OnGetWaveData(object context, VdfWaveProperties waveProperties)
		//
		/// <summary>
		/// поиск данных огибающей
		/// </summary>
		/// <param name="context"></param>
		/// <param name="envelopeProperties"></param>
		/// <returns></returns>
		protected override VdeMathLib.IVdeEnvelopeChannelData2 OnGetEnvelopeData(object context, VdfEnvelopeProperties envelopeProperties)
		{
			// Mirrors OnGetWaveData for envelopes: the same lookup, sample source, length check
			// and COM construction. It uses the envelope parameter setting and the envelope
			// channel class.
			EnvelopeDataItem envelopeDataItem = context as EnvelopeDataItem;
			//
			// проверяем кэшированные данные
			if (envelopeDataItem.Data != null)
			{
				return envelopeDataItem.Data;
			}//if (envelopeDataItem.Data != null)
			//
			// подготовка
			InspectionDataItem arcTrendsDataItem = envelopeDataItem.InspectionDataItem;
			MachineDataItem machineDataItem = arcTrendsDataItem.MachineDataItem;
			VibroChannelInfoItem vibroChannelInfo = null;
			long vibroChannelKey = VdfUtils.MakeInt64Key(envelopeDataItem.PointNumber, (int)envelopeDataItem.ChannelDirection);
			bool isFound = machineDataItem.MachineModelInfo.VibroChannels.TryGetValue(vibroChannelKey, out vibroChannelInfo);
			if (isFound == false)
			{
				return null;
			}//if (isFound == false)
			// заполняем данные по каждому параметру
			float[] samples = null;
			VdfSpectrumProperties spectrumProperties = envelopeProperties.SpectrumProperties as VdfSpectrumProperties;
			if (m_CalcMode == MachineFormulasCalcModes.Real)
			{
				samples = OnFillUpWaveEnvelopeSamples(machineDataItem.MachineID,
														 vibroChannelInfo.PointID,
														 vibroChannelInfo.ChannelSettingID,
														 vibroChannelInfo.EnvelopeInfoItem.ParameterSettingID,
														 envelopeDataItem.MeasurementID);
			}
			else if (m_CalcMode == MachineFormulasCalcModes.Test)
			{
				samples = OnTestFillUpWaveEnvelopeSamples(machineDataItem.MachineID,
														 vibroChannelInfo.PointID,
														 vibroChannelInfo.ChannelSettingID,
														 vibroChannelInfo.EnvelopeInfoItem.ParameterSettingID,
														 envelopeDataItem.MeasurementID);
			}//else if (m_CalcMode == MachineFormulasCalcModes.Test)
			// Same rule as for waves: a length mismatch cancels the script, but the object is
			// still built, cached and returned.
			if (samples.Length != envelopeProperties.Samples)
			{
				DateTime inspTime = arcTrendsDataItem.Inspection.StartTime;
				string inspTimeAsString = string.Format(@"{0:D4}.{1:D2}.{2:D2} {3:D2}:{4:D2}:{5:D2}.{6:D3}",
														  inspTime.Year,
														  inspTime.Month,
														  inspTime.Day,
														  inspTime.Hour,
														  inspTime.Minute,
														  inspTime.Second,
														  arcTrendsDataItem.Inspection.StartTimeMSec);
				string pointName = string.Format(@"{0}{1}", vibroChannelInfo.PointNumber, vibroChannelInfo.DirectionTypeSymbol);
				CancelCalculateFormula(@"CalcInspectionDataOperation_BadEnvelopeReason_Formulas",
									   samples.Length.ToString(),
									   envelopeProperties.Samples.ToString(),
									   machineDataItem.ShopID.ToString(),
									   machineDataItem.MachineNumber.ToString(),
									   inspTimeAsString,
									   pointName);
			}//if (samples.Length != envelopeProperties.Samples)
			//
			object channelData = Activator.CreateInstance(Type.GetTypeFromCLSID(typeof(VdeMathLib.VdeEnvelopeChannelDataClass).GUID));
			VdeMathLib.IVdeChannelDataInit initializer = channelData as VdeMathLib.IVdeChannelDataInit;
			initializer.LoadWave(samples, (uint)envelopeProperties.Unit, envelopeProperties.LowFrequency, envelopeProperties.HighFrequency);
			initializer.LoadSpectrumProps((int)spectrumProperties.Lines,
										  (uint)spectrumProperties.WindowType,
										  (uint)spectrumProperties.AverageType,
										  (uint)spectrumProperties.AverageNumber,
										  (uint)spectrumProperties.OverlapValue);
			envelopeDataItem.Data = channelData as VdeMathLib.IVdeEnvelopeChannelData2;
			return envelopeDataItem.Data;
		}//protected override VdeMathLib.IVdeEnvelopeChannelData2 OnGetEnvelopeData(object context, VdfEnvelopeProperties envelopeProperties)
		//
		//
		protected override void OnLoadParameterTrend(object context,
													 VdfTrendTypes trendType,
													 int paramIndex,
													 out List<DateTime> times,
													 out List<int> timesMSec,
													 out List<float> valuesAsFloat,
													 out List<int> valuesAsInt,
													 out List<byte> valuesAsBool,
													 out List<sbyte> states,
													 out List<sbyte> validities)
		{
			// Every out list starts as null, so an unknown trend type returns only nulls.
			times = null;
			timesMSec = null;
			valuesAsFloat = null;
			valuesAsInt = null;
			valuesAsBool = null;
			states = null;
			validities = null;
			switch (trendType)
			{
				// Arc trends read the in-memory inspection arrays in either mode. Tnd and BBox
				// trends choose between file readers and test generators.
				case VdfTrendTypes.ArcTrend:
					OnLoadArcTrend(context, paramIndex, ref times, ref timesMSec, ref valuesAsFloat, ref valuesAsInt, ref valuesAsBool, ref states, ref validities);
					break;
				// In a mode other than Real or Test the out lists stay null.
				case VdfTrendTypes.Tnd:
					if (m_CalcMode == MachineFormulasCalcModes.Real)
					{
						OnLoadTrend(context, paramIndex, ref times, ref timesMSec, ref valuesAsFloat, ref valuesAsInt, ref valuesAsBool, ref states, ref validities);
					}
					else if (m_CalcMode == MachineFormulasCalcModes.Test)
					{
						OnTestLoadTrend(context, paramIndex, ref times, ref timesMSec, ref valuesAsFloat, ref valuesAsInt, ref valuesAsBool, ref states, ref validities);
					}
					break;
				case VdfTrendTypes.BBox:
					if (m_CalcMode == MachineFormulasCalcModes.Real)
					{
						OnLoadBlackBoxTrend(context, paramIndex, ref times, ref timesMSec, ref valuesAsFloat, ref valuesAsInt, ref valuesAsBool, ref states, ref validities);
					}
					else if (m_CalcMode == MachineFormulasCalcModes.Test)
					{
						OnTestLoadBlackBoxTrend(context, paramIndex, ref times, ref timesMSec, ref valuesAsFloat, ref valuesAsInt, ref valuesAsBool, ref states, ref validities);
					}
					break;
			}//switch (trendType)
		}//protected override void OnLoadParameterTrend(object context, VdfTrendTypes trendType, int paramIndex, ...)
		#endregion Поиск доп. данных
		//
		#region Работа с SQL
		//
		/// <summary>
		/// финализирует SQL-объект
		/// </summary>
		/// <param name="sql"></param>
		/// <param name="dr"></param>
		protected void DisposeSql(ref SqlCommand sql, ref SqlDataReader dr)
		{
			// Both are passed by ref so the caller's variables become null. ReadParameters depends
			// on this to reuse one command and reader pair across its many try/finally blocks.
			if (sql != null)
			{
				sql.Dispose();
				sql = null;
			}//if (sql != null)
			if (dr != null)
			{
				// The reader is closed and disposed after the command. Both are null-checked, so a
				// failure before ExecuteReader is handled.
				dr.Close();
				dr.Dispose();
				dr = null;
			}//if (dr != null)
		}//protected void DisposeSql(ref SqlCommand sql, ref SqlDataReader dr)
		//
		//
		/// <summary>
		/// собирает сведения о единицах измерения
		/// </summary>
		/// <returns></returns>
		protected CalcNotations GetNotation()
		{
			// Only the first row is read; if the table is empty, GetInt32 throws after Read
			// returns false.
			int notation = -1;
			using (SqlCommand cmd = m_Connection.CreateCommand(@"SELECT NOTATION_TYPE_ID FROM TNOTATION_CURRENT"))
			{
				using (SqlDataReader dr = cmd.ExecuteReader())
				{
					dr.Read();
					notation = dr.GetInt32(0);
				}//using (SqlDataReader dr = cmd.ExecuteReader())
			}//using (SqlCommand cmd = m_Connection.CreateCommand(...))
			// The integer is cast without a range check, so any stored value becomes a
			// CalcNotations value.
			return (CalcNotations)notation;
		}//protected CalcNotations GetNotation()
		//
		//
		/// <summary>
		/// возвращает коллекцию обозначений типов направлений
		/// </summary>
		/// <returns></returns>
		protected SortedDictionary<int, string> GetDirectionTypeSymbols()
		{
			// Maps direction type IDs to their display symbols. A repeated ID keeps the last row
			// read.
			SortedDictionary<int, string> directionTypeSymbols = new SortedDictionary<int, string>();
			using (SqlCommand cmd = m_Connection.CreateCommand(@"SELECT DIRECTION_TYPE_ID, DIRECTION_TYPE_SYMBOL FROM TDIRECTION_TYPES"))
			{
				using (SqlDataReader dr = cmd.ExecuteReader())
				{
					while (dr.Read())
					{
						int directionTypeID = dr.GetInt32(0);
						string directionTypeSymbol = dr.GetString(1);
						directionTypeSymbols[directionTypeID] = directionTypeSymbol;
					}//while (dr.Read())
				}//using (SqlDataReader dr = cmd.ExecuteReader())
			}//using (SqlCommand cmd = m_Connection.CreateCommand(...))
			return directionTypeSymbols;
		}//protected SortedDictionary<int, string> GetDirectionTypeSymbols()
		//
		//
		/// <summary>
		/// загружает данные по машинам базы данных
		/// </summary>
		protected void ReadMachines()
		{
			// читаем сведения о машинах
			SqlCommand sqlMachines = null;
			SqlDataReader drMachines = null;
			try
			{
				// Loads every machine with its shop code and model. MachineModelInfo is attached
				// later by ReadParameters, so this must run first.
				sqlMachines = m_Connection.CreateCommand(@"
					SELECT
						'Code'					= S.CODE,
						'Number'				= M.NUMBER,
						'MachineID'				= M.MACHINE_ID,
						'MachineModelID'		= M.MACHINE_MODEL_SETTING_ID
					FROM
						TMACHINES M
						JOIN TSHOPS S ON (M.SHOP_ID=S.SHOP_ID)
					ORDER BY
                        S.CODE, M.NUMBER");
				//
				drMachines = sqlMachines.ExecuteReader();
				// Machines with the same shop code and number collapse to the last row read.
				while (drMachines.Read())
				{
					//
					int code = drMachines.GetInt32((int)enumMachinesIndexes.Code);
					int number = drMachines.GetInt32((int)enumMachinesIndexes.Number);
					Guid machineID = drMachines.GetGuid((int)enumMachinesIndexes.MachineID);
					Guid machineModelID = drMachines.GetGuid((int)enumMachinesIndexes.MachineModelID);
					//
					MachineDataItem machineDataItem = new MachineDataItem();
					machineDataItem.MachineID = machineID;
					machineDataItem.MachineModelID = machineModelID;
					machineDataItem.ShopID = code;
					machineDataItem.MachineNumber = number;
					long machineKey = VdfUtils.MakeInt64Key(code, number);
					m_MachineData[machineKey] = machineDataItem;
				}//while (drMachines.Read())
			}//try
			finally
			{
				DisposeSql(ref sqlMachines, ref drMachines);
			}//finally
		}//protected void ReadMachines()
		//
		//
		/// <summary>
		/// загружает сведения об осмотрах
		/// </summary>
		private void ReadInspections()
		{
			// читаем сведения об осмотрах
			SqlCommand sqlInspections = null;
			SqlDataReader drInspections = null;
			try
			{
				// Only events of type 3 are loaded. Rows are ordered by shop code, number and
				// event time, and the array index assignment below depends on that order.
				sqlInspections = m_Connection.CreateCommand(@"
					SELECT
						'Code'					= S.CODE,
						'Number'				= M.NUMBER,		
						'EventTime'				= ME.EVENT_TIME, 
						'EventEndTime'			= ISNULL(ME.EVENT_END_TIME, '9999-01-01'),
						'MachineRegime'			= ISNULL(ME.REGIME, 0),			-- MachineRegimeTypeRunning
						'MachineEventID'		= ME.MACHINE_EVENT_ID
					FROM
						TMACHINE_EVENTS ME
						JOIN TMACHINES M ON (ME.MACHINE_ID=M.MACHINE_ID)
						JOIN TSHOPS S ON (M.SHOP_ID=S.SHOP_ID)
					WHERE
						ME.TYPE_EVENT_ID=3							-- MachineEventTypeInspection
					ORDER BY
						S.CODE, M.NUMBER, ME.EVENT_TIME");
				//
				drInspections = sqlInspections.ExecuteReader();
				while (drInspections.Read())
				{
					MachineDataItem machineDataItem = null;
					//
					int shopID = drInspections.GetInt32((int)enumInspectionsIndexes.Code);
					int machineNum = drInspections.GetInt32((int)enumInspectionsIndexes.Number);
					DateTime eventTime = drInspections.GetDateTime((int)enumInspectionsIndexes.EventTime);
					DateTime eventEndTime = drInspections.GetDateTime((int)enumInspectionsIndexes.EventEndTime);
					int machineRegime = drInspections.GetInt32((int)enumInspectionsIndexes.MachineRegime);
					Guid machineEventID = drInspections.GetGuid((int)enumInspectionsIndexes.MachineEventID);
					//
					long machineKey = VdfUtils.MakeInt64Key(shopID, machineNum);
					// Inspections of machines not loaded by ReadMachines are skipped.
					bool isFound = m_MachineData.TryGetValue(machineKey, out machineDataItem);
					if (isFound)
					{
						VdfInspection inspectionItem = new VdfInspection();
						InspectionDataItem arcTrendsItem = new InspectionDataItem();
						// The VdfInspection receives this adapter and its InspectionDataItem,
						// which the OnGetInspection methods expect as their context.
						inspectionItem.Initialize(this,
												  arcTrendsItem,
												  shopID,
												  machineNum,
												  eventTime,
												  eventEndTime,
												  (MachineRegimeTypes)machineRegime);
						arcTrendsItem.MachineDataItem = machineDataItem;
						arcTrendsItem.MachineEventID = machineEventID;
						arcTrendsItem.Inspection = inspectionItem;
						// The index is the count before insertion. Because rows arrive sorted by
						// time per machine, it matches the inspection's position in the time-keyed
						// dictionary. Two events with the same time replace each other, but the
						// index still advances.
						arcTrendsItem.ArcTrendsArrayIndex = machineDataItem.Inspections.Inspections.Count;
						machineDataItem.Inspections.Inspections[eventTime] = arcTrendsItem;
					}//if (isFound)
				}//while (drInspections.Read())
			}//try
			finally
			{
				DisposeSql(ref sqlInspections, ref drInspections);
			}//finally
		}//private void ReadInspections()
		//
		/// <summary>
		/// получает параметры машин и параметры тревог
		/// </summary>
		protected void ReadParameters()
		{
			#region 1. Читаем параметры волн
			//
			SqlCommand sqlCommand = null;
			// Builds one MachineModelInfo per machine model in stages. The stages read wave and
			// envelope settings and parameter templates per element model and point setting, then
			// rotation links and band exclusions. Next come the vibro channels that combine them,
			// then tacho and regime channels and the online-device links. Each stage groups rows
			// by comparing against the previous key, so each query's ORDER BY must keep a group's
			// rows together.
			SqlDataReader dataReader = null;
			//
			SortedDictionary<Guid, SortedDictionary<Guid, WaveInfoItem>> modelPointWaveProps = new SortedDictionary<Guid, SortedDictionary<Guid, WaveInfoItem>>();
			SortedDictionary<Guid, SortedDictionary<Guid, EnvelopeInfoItem>> modelPointEnvelopeProps = new SortedDictionary<Guid, SortedDictionary<Guid, EnvelopeInfoItem>>();
			//
			SortedDictionary<Guid, SortedDictionary<Guid, SortedDictionary<Guid, ParameterInfoItem>>> modelPointParamProps = new SortedDictionary<Guid, SortedDictionary<Guid, SortedDictionary<Guid, ParameterInfoItem>>>();
			//
			// словарь [ID_ГРУППЫ_ИНФОРМАЦИИ_ДЛЯ_МАШИНЫ][КОЛИЧ_КАНАЛОВ_ПОЛОЖЕНИЙ_РОТОРА]
			SortedDictionary<Guid, SortedDictionary<int, int>> rotationCountInMachine = new SortedDictionary<Guid, SortedDictionary<int, int>>();
			//
			// словарь для поиска полосовых параметров, которые нужно исключить
			SortedDictionary<Guid, List<Guid>> excludedParameters = new SortedDictionary<Guid, List<Guid>>();
			//
			// словарь описаний моделей машин
			SortedDictionary<Guid, MachineModelInfo> machineModels = new SortedDictionary<Guid, MachineModelInfo>();
			//
			// создаем описания моделей машин
			try
			{
				// Every model gets an empty info object first, so later stages can look models up
				// by ID. They throw if a model is missing.
				sqlCommand = m_Connection.CreateCommand(@"
					SELECT
						'EM_MODEL_ID'			= MM.MACHINE_MODEL_SETTING_ID
                    FROM
                        TMACHINE_MODEL_SETTINGS MM
                    ORDER BY
                        MM.MACHINE_MODEL_SETTING_ID");
				//
				dataReader = sqlCommand.ExecuteReader();
				while (dataReader.Read())
				{
					MachineModelInfo machineModelItem = new MachineModelInfo();
					Guid machineModelID = dataReader.GetGuid(0);
					machineModels[machineModelID] = machineModelItem;
				}//while (dataReader.Read()) 
			}//try
			finally
			{
				DisposeSql(ref sqlCommand, ref dataReader);
			}//finally
			//
			// данные волн
			try
			{
				// A new dictionary starts whenever the element model changes. This only works
				// because rows are ordered by element model first.
				Guid previousElementModelID = Guid.Empty;
				SortedDictionary<Guid, WaveInfoItem> waveProps = null;
				//
				sqlCommand = m_Connection.CreateCommand(@"
					SELECT DISTINCT
                        'EM_MODEL_ID'			= PESL.ELEMENT_MODEL_SETTING_ID,
                        'POINT_SETTING_ID'		= PNTS.POINT_SETTING_ID,
                        'PARAM_SETTING_ID'      = PS.PARAMETER_SETTING_ID,
                        'UNIT_TYPE_ID'         	= PS.UNIT_TYPE_ID,
                        'WAVE_DT'     			= (1.0 / (2.56 * WS.WAVE_HIGH_FREQUENCY)),
                        'WAVE_AV_ATT'       	= WS.WAVE_AVERAGE_ATTENUATION, 
						'WAVE_AV_NUM'			= WS.WAVE_AVERAGE_NUMBER,
                        'WAVE_AV_SYNC'          = WS.WAVE_AVERAGE_SYNC_TYPE_ID,
                        'WAVE_AV_TYPE'         	= WS.WAVE_AVERAGE_TYPE_ID,
						'WAVE_LOW_FREQ'    		= WS.WAVE_LOW_FREQUENCY,
						'WAVE_HIGH_FREQ'   		= WS.WAVE_HIGH_FREQUENCY,
						'WAVE_SAMPLES'     		= WS.SAMPLES,
                        'SPEC_AV_ATT'       	= SS.SPECTRUM_AVERAGE_ATTENUATION,
						'SPEC_AV_NUM'			= SS.SPECTRUM_AVERAGE_NUMBER,
                        'SPEC_AV_SYNC'        	= SS.SPECTRUM_AVERAGE_SYNC_TYPE_ID,
                        'SPEC_AV_TYPE'          = SS.SPECTRUM_AVERAGE_TYPE_ID,
						'SPEC_LOW_FREQ'    		= SS.SPECTRUM_LOW_FREQUENCY,
						'SPEC_HIGH_FREQ'   		= SS.SPECTRUM_HIGH_FREQUENCY,
						'SPEC_LINES'       		= SS.LINES,
                        'OVERLAP_VALUE'    		= SS.OVERLAP_VALUE,
                        'WINDOW_TYPE_ID'       	= SS.WINDOW_TYPE_ID,    
                        'SPEC_UNIT_TYPE_ID'		= 
                        (
                        SELECT
		                    ISNULL(MAX(PSU.UNIT_TYPE_ID), -1)					-- UnitTypeUndefined
	                    FROM
		                    TWAVE_SETTINGS WSU
		                    JOIN TPARAMETER_SETTINGS PSU ON (WSU.PARAMETER_SETTING_ID=PSU.PARAMETER_SETTING_ID)
		                    LEFT JOIN TPARAMS_IN_EM_LINKS PIELU ON (PIELU.SRC_PARAMETER_SETTING_ID = PSU.PARAMETER_SETTING_ID)
		                    LEFT JOIN TPARAMETER_SETTINGS PS2U ON (PS2U.PARAMETER_SETTING_ID = PIELU.DST_PARAMETER_SETTING_ID)
		                    LEFT JOIN TBAND_SETTINGS BSU ON (BSU.PARAMETER_SETTING_ID = PS2U.PARAMETER_SETTING_ID)
	                    WHERE
		                    WSU.WAVE_SETTING_ID=WS.WAVE_SETTING_ID AND
		                    PS2U.VALUE_TYPE_ID = 1 AND							-- ValueTypeRms
		                    BSU.PARAMETER_SETTING_ID IS NOT NULL
                        )
                    FROM 
                        TWAVE_SETTINGS WS
                            JOIN TPARAMETER_SETTINGS PS ON (WS.PARAMETER_SETTING_ID=PS.PARAMETER_SETTING_ID)
                            JOIN TSPECTRUM_SETTINGS SS ON (WS.WAVE_SETTING_ID=SS.WAVE_SETTING_ID)
                            JOIN TCHANNEL_PARAMETER_LINKS CPL ON (PS.PARAMETER_SETTING_ID=CPL.PARAMETER_SETTING_ID)
                            JOIN TCHANNEL_SETTINGS CS ON (CPL.CHANNEL_SETTING_ID=CS.CHANNEL_SETTING_ID)
                            JOIN TPOINT_SETTINGS PNTS ON (CS.POINT_SETTING_ID=PNTS.POINT_SETTING_ID)
                            JOIN TPOINT_EM_SETTINGS_LINKS PESL ON (PNTS.POINT_SETTING_ID=PESL.POINT_SETTING_ID)
                            JOIN TELEMENT_MODEL_SETTINGS EMS ON (PESL.ELEMENT_MODEL_SETTING_ID=EMS.ELEMENT_MODEL_SETTING_ID)
                    ORDER BY 
                        PESL.ELEMENT_MODEL_SETTING_ID, PNTS.POINT_SETTING_ID,
                        PS.PARAMETER_SETTING_ID, PS.UNIT_TYPE_ID, WAVE_DT,
                        WS.WAVE_AVERAGE_ATTENUATION, WS.WAVE_AVERAGE_NUMBER, WS.WAVE_AVERAGE_SYNC_TYPE_ID, WS.WAVE_AVERAGE_TYPE_ID,
	                    WS.WAVE_LOW_FREQUENCY, WS.WAVE_HIGH_FREQUENCY, WS.SAMPLES,
                        SS.SPECTRUM_AVERAGE_ATTENUATION, SS.SPECTRUM_AVERAGE_NUMBER, SS.SPECTRUM_AVERAGE_SYNC_TYPE_ID, SS.SPECTRUM_AVERAGE_TYPE_ID,
                        SS.SPECTRUM_LOW_FREQUENCY, SS.SPECTRUM_HIGH_FREQUENCY, SS.LINES, SS.OVERLAP_VALUE, SS.WINDOW_TYPE_ID, SPEC_UNIT_TYPE_ID");
				//
				dataReader = sqlCommand.ExecuteReader();
				while (dataReader.Read())
				{
					Guid elementModelID = dataReader.GetGuid((int)enumWaveIndexes.ElementModelID);
					Guid pointSettingID = dataReader.GetGuid((int)enumWaveIndexes.PointSettingID);
					Guid parameterSettingID = dataReader.GetGuid((int)enumWaveIndexes.ParameterSettingID);
					int unitTypeID = dataReader.GetInt32((int)enumWaveIndexes.UnitTypeID);
					float dt = dataReader.GetFloat((int)enumWaveIndexes.Dt);
                    float waveAverageAttenuation = dataReader.GetFloat((int)enumWaveIndexes.WaveAverageAttenuation);
                    int waveAverageNumber = dataReader.GetInt32((int)enumWaveIndexes.WaveAverageNumber);
                    int waveAverageSyncType = dataReader.GetInt32((int)enumWaveIndexes.WaveAverageSyncTypeID);
                    int waveAverageType = dataReader.GetInt32((int)enumWaveIndexes.WaveAverageTypeID);
					float waveLowFrequency = dataReader.GetFloat((int)enumWaveIndexes.WaveLowFrequency);
					float waveHighFrequency = dataReader.GetFloat((int)enumWaveIndexes.WaveHighFrequency);
					int samples = dataReader.GetInt32((int)enumWaveIndexes.Samples);
                    float specAverageAttenuation = dataReader.GetFloat((int)enumWaveIndexes.SpectrumAverageAttenuation);
                    int specAverageNumber = dataReader.GetInt32((int)enumWaveIndexes.SpectrumAverageNumber);
                    int specAverageSyncType = dataReader.GetInt32((int)enumWaveIndexes.SpectrumAverageSyncTypeID);
                    int specAverageType = dataReader.GetInt32((int)enumWaveIndexes.SpectrumAverageTypeID);
					float specLowFrequency = dataReader.GetFloat((int)enumWaveIndexes.SpectrumLowFrequency);
					float specHighFrequency = dataReader.GetFloat((int)enumWaveIndexes.SpectrumHighFrequency);
					int specLines = dataReader.GetInt32((int)enumWaveIndexes.Lines);
					float specOverlapValue = dataReader.GetFloat((int)enumWaveIndexes.OverlapValue);
                    int windowType = dataReader.GetInt32((int)enumWaveIndexes.WindowTypeID);
                    int specUnitType = dataReader.GetInt32((int)enumWaveIndexes.SpectrumUnitTypeID);
                    //
					if (elementModelID != previousElementModelID)
					{
						waveProps = new SortedDictionary<Guid, WaveInfoItem>();
						modelPointWaveProps[elementModelID] = waveProps;
						previousElementModelID = elementModelID;
					}//if (elementModelID != previousElementModelID)
					//
                    VdfSpectrumProperties spectrumProperties = new VdfSpectrumProperties();
                    // The spectrum value type is fixed to Complex. Its unit is the
                    // SPEC_UNIT_TYPE_ID column, so -1 passes through as a unit code.
                    spectrumProperties.Initialize((UnitTypes)specUnitType,
                                                  ValueTypes.Complex,
                                                  specAverageNumber,
                                                  (SyncTypes)specAverageSyncType,
                                                  (AverageTypes)specAverageType,
                                                  specLowFrequency,
                                                  specHighFrequency,
                                                  specLines,
                                                  specOverlapValue,
                                                  (WindowTypes)windowType);
					VdfWaveProperties waveProperties = new VdfWaveProperties();
					waveProperties.Initialize((UnitTypes)unitTypeID,
                                              waveAverageAttenuation,
                                              waveAverageNumber,
                                              (SyncTypes)waveAverageSyncType,
                                              (AverageTypes)waveAverageType,
											  dt,
											  waveLowFrequency,
											  waveHighFrequency,
											  samples,
											  spectrumProperties);
					WaveInfoItem waveInfoItem = new WaveInfoItem();
					waveInfoItem.PointSettingID = pointSettingID;
					waveInfoItem.ParameterSettingID = parameterSettingID;
					waveInfoItem.Properties = waveProperties;
					// One wave setting per point within an element model; a later row for the same
					// point replaces the earlier one.
					waveProps[pointSettingID] = waveInfoItem;
				}//while (dataReader.Read()) 
			}//try
			finally
			{
				DisposeSql(ref sqlCommand, ref dataReader);
			}//finally
			//
			// данные огибающих
			try
			{
				// Same grouping as the wave stage: a new map per element model, keyed by point
				// setting.
				Guid previousElementModelID = Guid.Empty;
				SortedDictionary<Guid, EnvelopeInfoItem> envelopeProps = null;
				//
				sqlCommand = m_Connection.CreateCommand(@"
					SELECT DISTINCT
                        'EM_MODEL_ID'			= PESL.ELEMENT_MODEL_SETTING_ID,
                        'POINT_SETTING_ID'		= PNTS.POINT_SETTING_ID,
                        'PARAM_SETTING_ID'      = PS.PARAMETER_SETTING_ID,
                        'UNIT_TYPE_ID'         	= PS.UNIT_TYPE_ID,
                        'ENV_AV_ATT'       		= ES.ENVELOPE_AVERAGE_ATTENUATION, 
						'ENV_AV_NUM'			= ES.ENVELOPE_AVERAGE_NUMBER,
                        'ENV_AV_SYNC'           = ES.ENVELOPE_AVERAGE_SYNC_TYPE_ID,
                        'ENV_AV_TYPE'       	= ES.ENVELOPE_AVERAGE_TYPE_ID,
						'ENV_LOW_FREQ'    		= ES.ENVELOPE_LOW_FREQUENCY,
						'ENV_HIGH_FREQ'   		= ES.ENVELOPE_HIGH_FREQUENCY,
                        'ENV_SAMPLES'     		= ES.SAMPLES,
                        'SPEC_AV_ATT'       	= SS.SPECTRUM_AVERAGE_ATTENUATION,
						'SPEC_AV_NUM'			= SS.SPECTRUM_AVERAGE_NUMBER,
                        'SPEC_AV_SYNC'        	= SS.SPECTRUM_AVERAGE_SYNC_TYPE_ID,
                        'SPEC_AV_TYPE'          = SS.SPECTRUM_AVERAGE_TYPE_ID,
						'SPEC_LOW_FREQ'    		= SS.SPECTRUM_LOW_FREQUENCY,
						'SPEC_HIGH_FREQ'   		= SS.SPECTRUM_HIGH_FREQUENCY,
						'SPEC_LINES'       		= SS.LINES,
                        'OVERLAP_VALUE'    		= SS.OVERLAP_VALUE,
                        'WINDOW_TYPE_ID'       	= SS.WINDOW_TYPE_ID,
                        'SPEC_UNIT_TYPE_ID'		= 
                        (
                        SELECT
		                    ISNULL(MAX(PSU.UNIT_TYPE_ID), -1)					-- UnitTypeUndefined
	                    FROM
		                    TENVELOPE_SETTINGS ESU
		                    JOIN TPARAMETER_SETTINGS PSU ON (ESU.PARAMETER_SETTING_ID=PSU.PARAMETER_SETTING_ID)
		                    LEFT JOIN TPARAMS_IN_EM_LINKS PIELU ON (PIELU.SRC_PARAMETER_SETTING_ID = PSU.PARAMETER_SETTING_ID)
		                    LEFT JOIN TPARAMETER_SETTINGS PS2U ON (PS2U.PARAMETER_SETTING_ID = PIELU.DST_PARAMETER_SETTING_ID)
		                    LEFT JOIN TBAND_SETTINGS BSU ON (BSU.PARAMETER_SETTING_ID = PS2U.PARAMETER_SETTING_ID)
	                    WHERE
		                    ESU.ENVELOPE_SETTING_ID=ES.ENVELOPE_SETTING_ID AND
		                    PS2U.VALUE_TYPE_ID = 1 AND							-- ValueTypeRms
		                    BSU.PARAMETER_SETTING_ID IS NOT NULL
                        )
                    FROM 
                        TENVELOPE_SETTINGS ES
                            JOIN TPARAMETER_SETTINGS PS ON (ES.PARAMETER_SETTING_ID=PS.PARAMETER_SETTING_ID)
                            JOIN TENVELOPE_SPECTRUM_SETTINGS SS ON (ES.ENVELOPE_SETTING_ID=SS.ENVELOPE_SETTING_ID)
                            JOIN TCHANNEL_PARAMETER_LINKS CPL ON (PS.PARAMETER_SETTING_ID=CPL.PARAMETER_SETTING_ID)
                            JOIN TCHANNEL_SETTINGS CS ON (CPL.CHANNEL_SETTING_ID=CS.CHANNEL_SETTING_ID)
                            JOIN TPOINT_SETTINGS PNTS ON (CS.POINT_SETTING_ID=PNTS.POINT_SETTING_ID)
                            JOIN TPOINT_EM_SETTINGS_LINKS PESL ON (PNTS.POINT_SETTING_ID=PESL.POINT_SETTING_ID)
                            JOIN TELEMENT_MODEL_SETTINGS EMS ON (PESL.ELEMENT_MODEL_SETTING_ID=EMS.ELEMENT_MODEL_SETTING_ID)
                    ORDER BY 
                        PESL.ELEMENT_MODEL_SETTING_ID, PNTS.POINT_SETTING_ID,
                        PS.PARAMETER_SETTING_ID, PS.UNIT_TYPE_ID,
                        ES.ENVELOPE_AVERAGE_ATTENUATION, ES.ENVELOPE_AVERAGE_NUMBER, ES.ENVELOPE_AVERAGE_SYNC_TYPE_ID, ES.ENVELOPE_AVERAGE_TYPE_ID,
	                    ES.ENVELOPE_LOW_FREQUENCY, ES.ENVELOPE_HIGH_FREQUENCY, ES.SAMPLES,
                        SS.SPECTRUM_AVERAGE_ATTENUATION, SS.SPECTRUM_AVERAGE_NUMBER, SS.SPECTRUM_AVERAGE_SYNC_TYPE_ID, SS.SPECTRUM_AVERAGE_TYPE_ID,
                        SS.SPECTRUM_LOW_FREQUENCY, SS.SPECTRUM_HIGH_FREQUENCY, SS.LINES, SS.OVERLAP_VALUE, SS.WINDOW_TYPE_ID, SPEC_UNIT_TYPE_ID");
				//
				dataReader = sqlCommand.ExecuteReader();
				while (dataReader.Read())
				{
					Guid elementModelID = dataReader.GetGuid((int)enumEnvelopeIndexes.ElementModelID);
					Guid pointSettingID = dataReader.GetGuid((int)enumEnvelopeIndexes.PointSettingID);
					Guid parameterSettingID = dataReader.GetGuid((int)enumEnvelopeIndexes.ParameterSettingID);
					int unitTypeID = dataReader.GetInt32((int)enumEnvelopeIndexes.UnitTypeID);
					float envAverageAttenuation = dataReader.GetFloat((int)enumEnvelopeIndexes.EnvelopeAverageAttenuation);
					int envAverageNumber = dataReader.GetInt32((int)enumEnvelopeIndexes.EnvelopeAverageNumber);
					int envAverageSyncType = dataReader.GetInt32((int)enumEnvelopeIndexes.EnvelopeAverageSyncTypeID);
					int envAverageType = dataReader.GetInt32((int)enumEnvelopeIndexes.EnvelopeAverageTypeID);
					float envLowFrequency = dataReader.GetFloat((int)enumEnvelopeIndexes.EnvelopeLowFrequency);
					float envHighFrequency = dataReader.GetFloat((int)enumEnvelopeIndexes.EnvelopeHighFrequency);
					int samples = dataReader.GetInt32((int)enumEnvelopeIndexes.Samples);
					float specAverageAttenuation = dataReader.GetFloat((int)enumEnvelopeIndexes.SpectrumAverageAttenuation);
					int specAverageNumber = dataReader.GetInt32((int)enumEnvelopeIndexes.SpectrumAverageNumber);
					int specAverageSyncType = dataReader.GetInt32((int)enumEnvelopeIndexes.SpectrumAverageSyncTypeID);
					int specAverageType = dataReader.GetInt32((int)enumEnvelopeIndexes.SpectrumAverageTypeID);
					float specLowFrequency = dataReader.GetFloat((int)enumEnvelopeIndexes.SpectrumLowFrequency);
					float specHighFrequency = dataReader.GetFloat((int)enumEnvelopeIndexes.SpectrumHighFrequency);
					int specLines = dataReader.GetInt32((int)enumEnvelopeIndexes.Lines);
					float specOverlapValue = dataReader.GetFloat((int)enumEnvelopeIndexes.OverlapValue);
					int windowType = dataReader.GetInt32((int)enumEnvelopeIndexes.WindowTypeID);
					int specUnitType = dataReader.GetInt32((int)enumEnvelopeIndexes.SpectrumUnitTypeID);
					//
					if (elementModelID != previousElementModelID)
					{
						envelopeProps = new SortedDictionary<Guid, EnvelopeInfoItem>();
						modelPointEnvelopeProps[elementModelID] = envelopeProps;
						previousElementModelID = elementModelID;
					}//if (elementModelID != previousElementModelID)
					//
                    VdfSpectrumProperties spectrumProperties = new VdfSpectrumProperties();
                    spectrumProperties.Initialize((UnitTypes)specUnitType,
												  ValueTypes.Complex,
                                                  specAverageNumber,
                                                  (SyncTypes)specAverageSyncType,
                                                  (AverageTypes)specAverageType,
                                                  specLowFrequency,
                                                  specHighFrequency,
                                                  specLines,
                                                  specOverlapValue,
                                                  (WindowTypes)windowType);
					VdfEnvelopeProperties envelopeProperties = new VdfEnvelopeProperties();
					envelopeProperties.Initialize((UnitTypes)unitTypeID,
												  envAverageAttenuation,
												  envAverageNumber,
												  (SyncTypes)envAverageSyncType,
												  (AverageTypes)envAverageType,
												  0,// PostDetectFlag
												  envLowFrequency,
												  envHighFrequency,
												  samples,
												  spectrumProperties);
					EnvelopeInfoItem envelopeInfoItem = new EnvelopeInfoItem();
					envelopeInfoItem.PointSettingID = pointSettingID;
					envelopeInfoItem.ParameterSettingID = parameterSettingID;
					envelopeInfoItem.Properties = envelopeProperties;
					envelopeProps[pointSettingID] = envelopeInfoItem;
				}//while (dataReader.Read()) 
			}//try
			finally
			{
				DisposeSql(ref sqlCommand, ref dataReader);
			}//finally
			//
			// данные ћѕ¬
			try
			{
				// Two-level grouping: a new element model starts a new point map and a new
				// parameter map. A new point within the same model starts only a new parameter
				// map.
				Guid previousElementModelID = Guid.Empty;
				Guid previousPointSettingID = Guid.Empty;
				SortedDictionary<Guid, SortedDictionary<Guid, ParameterInfoItem>> dataPointParam = null;
				SortedDictionary<Guid, ParameterInfoItem> paramProps = null;
				//
				sqlCommand = m_Connection.CreateCommand(@"
					SELECT
                        'EM_MODEL_ID'			= PESL.ELEMENT_MODEL_SETTING_ID,
                        'POINT_SETTING_ID'		= PNTS.POINT_SETTING_ID,
                        'PARAM_SETTING_ID'      = PS.PARAMETER_SETTING_ID,
						'NAME'					= PS.NAME,
                        'IS_CALC'      			= PS.IS_CALCULATED,  
						'SIGNAL_TYPE_ID'		= PS1.SIGNAL_TYPE_ID,
                        'VALUE_TYPE_ID'        	= PS.VALUE_TYPE_ID,  
						'BAND_TYPE_ID'			= BS.BAND_TYPE_ID,
						'LOW_BAND_RANGE'   		= BS.LOW_BAND_RANGE,
						'HIGH_BAND_RANGE'  		= BS.HIGH_BAND_RANGE,
						'KOEFFICIENT'      		= RBS.KOEFFICIENT,
						'ROTATION_NUM'     		= RS.ROTATION_NUMBER,
						'REM_BAND_ID'      		= RMS.REMBAND_SETTING_ID,
                        'UNIT_TYPE_ID'         	= PS.UNIT_TYPE_ID,
                        'PHASE_VALUE_TYPE_ID'	= PS.VALUE_TYPE_ID
                    FROM 
                        TPARAMETER_SETTINGS PS		
                            JOIN TPARAMS_IN_EM_LINKS PIEL ON (PS.PARAMETER_SETTING_ID=PIEL.DST_PARAMETER_SETTING_ID)
                            JOIN TPARAMETER_SETTINGS PS1 ON (PIEL.SRC_PARAMETER_SETTING_ID=PS1.PARAMETER_SETTING_ID)
                            JOIN TCHANNEL_PARAMETER_LINKS CPL ON (PS1.PARAMETER_SETTING_ID=CPL.PARAMETER_SETTING_ID)
                            JOIN TCHANNEL_SETTINGS CS ON (CPL.CHANNEL_SETTING_ID=CS.CHANNEL_SETTING_ID) 
                            JOIN TPOINT_SETTINGS PNTS ON (CS.POINT_SETTING_ID=PNTS.POINT_SETTING_ID)
                            JOIN TPOINT_EM_SETTINGS_LINKS PESL ON (PNTS.POINT_SETTING_ID=PESL.POINT_SETTING_ID)
                            LEFT OUTER JOIN TBAND_SETTINGS BS ON (PS.PARAMETER_SETTING_ID=BS.PARAMETER_SETTING_ID)
                            LEFT OUTER JOIN TRELBAND_SETTINGS RBS ON (BS.BAND_SETTING_ID=RBS.BAND_SETTING_ID)
                            LEFT OUTER JOIN TREMBAND_SETTINGS RMS ON (BS.BAND_SETTING_ID=RMS.BAND_SETTING_ID)
                            LEFT OUTER JOIN TROTATION_SETTINGS RS ON (RBS.ROTATION_SETTING_ID=RS.ROTATION_SETTING_ID)
                    WHERE 
                        PS1.SIGNAL_TYPE_ID = 1 OR					-- Wave
	                    PS1.SIGNAL_TYPE_ID = 8						-- Envelopes
                    GROUP BY
                        PESL.ELEMENT_MODEL_SETTING_ID, PNTS.POINT_SETTING_ID,
                        PS.PARAMETER_SETTING_ID, PS.NAME, PS.IS_CALCULATED, 
	                    PS1.SIGNAL_TYPE_ID, PS.VALUE_TYPE_ID, BS.BAND_TYPE_ID, 
	                    BS.LOW_BAND_RANGE, BS.HIGH_BAND_RANGE, RBS.KOEFFICIENT,
	                    RS.ROTATION_NUMBER, RMS.REMBAND_SETTING_ID, PS.UNIT_TYPE_ID,
                        PS.VALUE_TYPE_ID

                    UNION

                    SELECT
                        PESL.ELEMENT_MODEL_SETTING_ID, PNTS.POINT_SETTING_ID,
                        PS.PARAMETER_SETTING_ID, PS.NAME, PS.IS_CALCULATED,
	                    PS2.SIGNAL_TYPE_ID, PS1.VALUE_TYPE_ID, BS.BAND_TYPE_ID,
	                    BS.LOW_BAND_RANGE, BS.HIGH_BAND_RANGE, RBS.KOEFFICIENT,
	                    RS.ROTATION_NUMBER, RMS.REMBAND_SETTING_ID, PS.UNIT_TYPE_ID,
                        PS.VALUE_TYPE_ID
                    FROM 
                        TPARAMETER_SETTINGS PS		
                            JOIN TPARAMS_IN_EM_LINKS PIEL1 ON (PS.PARAMETER_SETTING_ID=PIEL1.DST_PARAMETER_SETTING_ID)
                            JOIN TPARAMETER_SETTINGS PS1 ON (PIEL1.SRC_PARAMETER_SETTING_ID=PS1.PARAMETER_SETTING_ID)
                            JOIN TPARAMS_IN_EM_LINKS PIEL2 ON (PS1.PARAMETER_SETTING_ID=PIEL2.DST_PARAMETER_SETTING_ID)
                            JOIN TPARAMETER_SETTINGS PS2 ON (PIEL2.SRC_PARAMETER_SETTING_ID=PS2.PARAMETER_SETTING_ID)
                            JOIN TCHANNEL_PARAMETER_LINKS CPL ON (PS2.PARAMETER_SETTING_ID=CPL.PARAMETER_SETTING_ID)
                            JOIN TCHANNEL_SETTINGS CS ON (CPL.CHANNEL_SETTING_ID=CS.CHANNEL_SETTING_ID) 
                            JOIN TPOINT_SETTINGS PNTS ON (CS.POINT_SETTING_ID=PNTS.POINT_SETTING_ID)
                            JOIN TPOINT_EM_SETTINGS_LINKS PESL ON (PNTS.POINT_SETTING_ID=PESL.POINT_SETTING_ID)
                            LEFT OUTER JOIN TBAND_SETTINGS BS ON (PS1.PARAMETER_SETTING_ID=BS.PARAMETER_SETTING_ID)
                            LEFT OUTER JOIN TRELBAND_SETTINGS RBS ON (BS.BAND_SETTING_ID=RBS.BAND_SETTING_ID)
                            LEFT OUTER JOIN TREMBAND_SETTINGS RMS ON (BS.BAND_SETTING_ID=RMS.BAND_SETTING_ID)
                            LEFT OUTER JOIN TROTATION_SETTINGS RS ON (RBS.ROTATION_SETTING_ID=RS.ROTATION_SETTING_ID)
                    WHERE 
	                    PS.VALUE_TYPE_ID = 5 AND					-- ValueTypePhase
                        (PS2.SIGNAL_TYPE_ID = 1 OR					-- Wave
	                     PS2.SIGNAL_TYPE_ID = 8)					-- Envelopes
                    GROUP BY
                        PESL.ELEMENT_MODEL_SETTING_ID, PNTS.POINT_SETTING_ID,
                        PS.PARAMETER_SETTING_ID, PS.NAME, PS.IS_CALCULATED,
	                    PS2.SIGNAL_TYPE_ID, PS1.VALUE_TYPE_ID, BS.BAND_TYPE_ID,
	                    BS.LOW_BAND_RANGE, BS.HIGH_BAND_RANGE, RBS.KOEFFICIENT,
	                    RS.ROTATION_NUMBER, RMS.REMBAND_SETTING_ID, PS.UNIT_TYPE_ID,
                        PS.VALUE_TYPE_ID

                    ORDER BY 
                        PESL.ELEMENT_MODEL_SETTING_ID, PNTS.POINT_SETTING_ID");
				//
				dataReader = sqlCommand.ExecuteReader();
				while (dataReader.Read())
				{
					// общие
					Guid elementModelID = dataReader.GetGuid((int)enumParameterIndexes.ElementModelID);
					Guid pointSettingID = dataReader.GetGuid((int)enumParameterIndexes.PointSettingID);
                    Guid parameterSettingID = dataReader.GetGuid((int)enumParameterIndexes.ParameterSettingID);
					string name = dataReader.GetString((int)enumParameterIndexes.Name);
					// IS_CALCULATED is read as a 16-bit column.
					int isCalculated = dataReader.GetInt16((int)enumParameterIndexes.IsCalculated);
					int signalType = dataReader.GetInt32((int)enumParameterIndexes.SignalTypeID);
					int valueType = dataReader.GetInt32((int)enumParameterIndexes.ValueTypeID);
					int unitType = dataReader.GetInt32((int)enumParameterIndexes.UnitTypeID);
					int phaseValueType = dataReader.GetInt32((int)enumParameterIndexes.PhaseValueTypeID);
					// полосовые
					int bandType = -1;																		// BandType.Undefined
					float lowBandRange = 0f;
					float highBandRange = 0f;
					float koefficient = 0f;
					int rotationNumber = 0;
					Guid remBandID = Guid.Empty;
					// Band columns are read only when a band row was joined. Otherwise the
					// parameter keeps band type -1 and zero ranges.
					if (dataReader.IsDBNull((int)enumParameterIndexes.BandTypeID) == false)
					{
						bandType = dataReader.GetInt32((int)enumParameterIndexes.BandTypeID);
						lowBandRange = dataReader.GetFloat((int)enumParameterIndexes.LowBandRange);
						highBandRange = dataReader.GetFloat((int)enumParameterIndexes.HighBandRange);
						// Only harmonic and subharmonic bands read the coefficient and rotation
						// number; other band types leave them at 0.
						if ((bandType == (int)BandTypes.Harmonic) || (bandType == (int)BandTypes.Subharmonic))
						{
							koefficient = dataReader.GetFloat((int)enumParameterIndexes.Koefficient);
							rotationNumber = dataReader.GetInt32((int)enumParameterIndexes.RotationNumber);
						}//if ((bandType == (int)BandTypes.Harmonic) || (bandType == (int)BandTypes.Subharmonic))
						if (dataReader.IsDBNull((int)enumParameterIndexes.RemBandSettingID) == false)
						{
							remBandID = dataReader.GetGuid((int)enumParameterIndexes.RemBandSettingID);
						}//if (dataReader.IsDBNull((int)enumParameterIndexes.RemBandSettingID) == false)
					}//if (dataReader.IsDBNull((int)enumParameterIndexes.BandTypeID) == false)
					//
					if (elementModelID != previousElementModelID)
					{
						dataPointParam = new SortedDictionary<Guid, SortedDictionary<Guid, ParameterInfoItem>>();
						modelPointParamProps[elementModelID] = dataPointParam;
						previousElementModelID = elementModelID;
						//
						paramProps = new SortedDictionary<Guid, ParameterInfoItem>();
						dataPointParam[pointSettingID] = paramProps;
						previousPointSettingID = pointSettingID;
					}//if (elementModelID != previousElementModelID)
					else if (pointSettingID != previousPointSettingID)
					{
						paramProps = new SortedDictionary<Guid, ParameterInfoItem>();
						dataPointParam[pointSettingID] = paramProps;
						previousPointSettingID = pointSettingID;
					}//else if (pointSettingID != previousPointSettingID)
					//
                    VdfParameterProperties parameterProperties = new VdfParameterProperties();
					// Every parameter starts with the invalid tag value. The phase flag is true
					// when the phase column equals ValueTypes.Phase.
					parameterProperties.Initialize(TagConverter.Invalid_Tag_Value,
													 name,
                                                     (UnitTypes)unitType,
													 isCalculated != 0,
                                                     (SignalTypes)signalType,
                                                     (ValueTypes)valueType,
                                                     (BandTypes)bandType,
                                                     lowBandRange,
                                                     highBandRange,
                                                     rotationNumber,
                                                     koefficient,
                                                     phaseValueType == (int)ValueTypes.Phase,
                                                     true);
					// Keyed by parameter setting, so when the UNION returns a parameter twice for
					// one point, the later row replaces the earlier one.
					ParameterInfoItem parameterInfoItem = new ParameterInfoItem();
                    parameterInfoItem.ParameterSettingID = parameterSettingID;
					parameterInfoItem.Properties = parameterProperties;
					// -1 marks a template; each channel gets a clone with its own index below.
					parameterInfoItem.ArcTrendsArrayIndex = -1;
					//
					paramProps[parameterSettingID] = parameterInfoItem;
				}//while (dataReader.Read()) 
			}//try
			finally
			{
				DisposeSql(ref sqlCommand, ref dataReader);
			}//finally
			//
			#endregion 1. Читаем параметры волн
			//
			#region 2. Читаем данные о числе каналов положений ротора
			//
			try
			{
				// For each element-model link, maps each rotation number to its tacho point
				// number. A missing frequency link maps to 0.
				Guid previousLinkDataID = Guid.Empty;
				SortedDictionary<int, int> rotationCountInModel = null;
				//
				sqlCommand = m_Connection.CreateCommand(@"
					SELECT
                        'EM_IN_MM_LINK_DATA_ID'	= EMIMS.ELEMENT_MODEL_IN_MM_SETTING_ID, 
						'ROTATION_NUM'			= RS.ROTATION_NUMBER, 
						'TACHO_POINT_NUMBER'	= ISNULL(P.POINT_NUMBER, 0)
                    FROM
                        TELEMENT_MODEL_IN_MM_SETTINGS EMIMS
		                    JOIN TELEMENT_MODEL_SETTINGS EM ON (EMIMS.ELEMENT_MODEL_SETTING_ID=EM.ELEMENT_MODEL_SETTING_ID)
                            JOIN TROTATION_SETTINGS RS ON (EMIMS.ELEMENT_MODEL_SETTING_ID=RS.ELEMENT_MODEL_SETTING_ID)
                            LEFT OUTER JOIN TROTATION_FREQUENCY_LINKS RFL ON (RS.ROTATION_SETTING_ID=RFL.ROTATION_SETTING_ID AND
																			 EMIMS.ELEMENT_MODEL_IN_MM_SETTING_ID=RFL.ELEMENT_MODEL_IN_MM_SETTING_ID)
                            LEFT OUTER JOIN TCHANNEL_SETTINGS CS ON (RFL.CHANNEL_SETTING_ID=CS.CHANNEL_SETTING_ID)
                            LEFT OUTER JOIN TPOINT_SETTINGS PNTS ON (CS.POINT_SETTING_ID=PNTS.POINT_SETTING_ID)
                            LEFT OUTER JOIN TPOINT P ON (CS.POINT_SETTING_ID=P.POINT_SETTING_ID)
                    ORDER BY
                        EMIMS.ELEMENT_MODEL_IN_MM_SETTING_ID, RS.ROTATION_NUMBER");
				//
				dataReader = sqlCommand.ExecuteReader();
				while (dataReader.Read())
				{
					Guid linkDataID = dataReader.GetGuid((int)enumRotationIndexes.EMInMMSettingsID);
					int rotationNumber = dataReader.GetInt32((int)enumRotationIndexes.RotationNumber);
					int pointNumber = dataReader.GetInt32((int)enumRotationIndexes.TachoPointNumber);
					//
					if (linkDataID != previousLinkDataID)
					{
						rotationCountInModel = new SortedDictionary<int, int>();
						rotationCountInMachine[linkDataID] = rotationCountInModel;
						previousLinkDataID = linkDataID;
					}//if (linkDataID != previousLinkDataID)
					//
					rotationCountInModel[rotationNumber] = pointNumber;
				}//while (dataReader.Read()) 
			}//try
			finally
			{
				DisposeSql(ref sqlCommand, ref dataReader);
			}//finally
			//
			#endregion 2. Читаем данные о числе каналов положений ротора
			//
			#region 3. Читаем данные по полосовым параметрам, которые нужно исключить
			//
			try
			{
				// Each remaining-band parameter collects the related-band parameters it excludes.
				Guid previousParameterID = Guid.Empty;
				List<Guid> previousExcludedParams = null;
				//
				sqlCommand = m_Connection.CreateCommand(@"
					SELECT
	                    'REM_BAND_PARAM_SETTING_ID'		= BS1.PARAMETER_SETTING_ID, 
	                    'REL_BAND_PARAM_SETTING_ID'		= BS2.PARAMETER_SETTING_ID
                    FROM
	                    TREMBAND_SETTINGS RMBS
		                    JOIN TREMBAND_RELBAND_LINKS RMRL ON (RMBS.REMBAND_SETTING_ID=RMRL.REMBAND_SETTING_ID)
		                    JOIN TBAND_SETTINGS BS1 ON (RMBS.BAND_SETTING_ID=BS1.BAND_SETTING_ID)
		                    JOIN TBAND_SETTINGS BS2 ON (RMRL.BAND_SETTING_ID=BS2.BAND_SETTING_ID)
                    ORDER BY
	                    BS1.PARAMETER_SETTING_ID, BS2.PARAMETER_SETTING_ID");
				//
				dataReader = sqlCommand.ExecuteReader();
				while (dataReader.Read())
				{
					Guid parameterSettingID = dataReader.GetGuid((int)enumRemBandIndexes.RemBandParameterSettingID);
					Guid excludedParameterSettingID = dataReader.GetGuid((int)enumRemBandIndexes.RelBandParameterSettingID);
					//
					if (parameterSettingID != previousParameterID)
					{
						previousExcludedParams = new List<Guid>();
						excludedParameters[parameterSettingID] = previousExcludedParams;
						previousParameterID = parameterSettingID;
					}//if (parameterSettingID != previousParameterID)
					//
					previousExcludedParams.Add(excludedParameterSettingID);
				}//while (dataReader.Read()) 
			}//try
			finally
			{
				DisposeSql(ref sqlCommand, ref dataReader);
			}//finally
			//
			#endregion 3. Читаем данные ро полосовым параметрам, которые нужно исключить
			//
			#region 4. Читаем описания виброканалов
			//
			try
			{
				// A point with both a wave and an envelope parameter appears on two rows with the
				// same point and direction. The key check below keeps only the first.
				Guid previousModelID = Guid.Empty;
				Guid previousPointSettingID = Guid.Empty;
				MachineModelInfo machineModelInfo = null;
				//
				sqlCommand = m_Connection.CreateCommand(@"
					SELECT
                        'M_MODEL_ID'			= MM.MACHINE_MODEL_SETTING_ID,  
						'EM_IN_MM_LINK_DATA_ID'	= EMIMS.ELEMENT_MODEL_IN_MM_SETTING_ID, 
						'EM_ID'					= EMIMS.ELEMENT_MODEL_SETTING_ID, 
						'POINT_NUMBER'			= P.POINT_NUMBER,
						'DIR_TYPE_ID'			= CS.DIRECTION_TYPE_ID,
						'SIGNAL_TYPE_ID'		= PS.SIGNAL_TYPE_ID,
						'DIR_TYPE_SYMBOL'		= DT.DIRECTION_TYPE_SYMBOL,
                        'POINT_ID'				= P.POINT_ID,
						'POINT_SET_ID'			= P.POINT_SETTING_ID, 
						'CHANNEL_ID'			= CS.CHANNEL_SETTING_ID
                    FROM
	                    TELEMENT_MODEL_IN_MM_SETTINGS EMIMS 
		                    JOIN TMACHINE_MODEL_SETTINGS MM ON (EMIMS.MACHINE_MODEL_SETTING_ID=MM.MACHINE_MODEL_SETTING_ID)
                            JOIN TPOINT_ELEMENT_MM_LINKS PEML ON (EMIMS.ELEMENT_MODEL_IN_MM_SETTING_ID=PEML.ELEMENT_MODEL_IN_MM_SETTING_ID)
                            JOIN TPOINT P ON (PEML.POINT_ID=P.POINT_ID)
                            JOIN TPOINT_SETTINGS PTS ON (P.POINT_SETTING_ID=PTS.POINT_SETTING_ID) 
                            JOIN TCHANNEL_SETTINGS CS ON (PTS.POINT_SETTING_ID=CS.POINT_SETTING_ID) 
                            JOIN TDIRECTION_TYPES DT ON (CS.DIRECTION_TYPE_ID=DT.DIRECTION_TYPE_ID)
                            JOIN TCHANNEL_PARAMETER_LINKS CPL ON (CS.CHANNEL_SETTING_ID=CPL.CHANNEL_SETTING_ID)
                            JOIN TPARAMETER_SETTINGS PS ON (CPL.PARAMETER_SETTING_ID=PS.PARAMETER_SETTING_ID)  
                    WHERE
                        PS.SIGNAL_TYPE_ID = 1 OR								-- Wave
                        PS.SIGNAL_TYPE_ID = 8									-- Envelope
                    ORDER BY
                        MM.MACHINE_MODEL_SETTING_ID, EMIMS.ELEMENT_MODEL_SETTING_ID, P.POINT_NUMBER,CS.DIRECTION_TYPE_ID, PS.SIGNAL_TYPE_ID");
				//
				dataReader = sqlCommand.ExecuteReader();
				while (dataReader.Read())
				{
					// считываем значения
					Guid machineModelID = dataReader.GetGuid((int)enumVibroChannelIndexes.MachineModelID);
					Guid emInMachineModelID = dataReader.GetGuid((int)enumVibroChannelIndexes.EMInMMSettingsID);
					Guid elementModelID = dataReader.GetGuid((int)enumVibroChannelIndexes.ElementModelID);
					int pointNumber = dataReader.GetInt32((int)enumVibroChannelIndexes.PointNumber);
					int channelDirection = dataReader.GetInt32((int)enumVibroChannelIndexes.DirectionTypeID);
					int signalType = dataReader.GetInt32((int)enumVibroChannelIndexes.SignalTypeID);
					string directionTypeSymbol = dataReader.GetString((int)enumVibroChannelIndexes.DirectionTypeSymbol);
					Guid pointID = dataReader.GetGuid((int)enumVibroChannelIndexes.PointID);
					Guid pointSettingID = dataReader.GetGuid((int)enumVibroChannelIndexes.PointSettingID);
					Guid channelSettingID = dataReader.GetGuid((int)enumVibroChannelIndexes.ChannelSettingID);
					//
					if (machineModelID != previousModelID)
					{
						// The indexer throws if a machine model has channels but no row in
						// TMACHINE_MODEL_SETTINGS.
						machineModelInfo = machineModels[machineModelID];
						previousModelID = machineModelID;
					}//if (machineModelID != previousModelID)
					//
					// описываем канал
					// The channel key is (point number, direction), so a later row for the same
					// pair is skipped and the channel built first is kept.
					long vibroChannelKey = VdfUtils.MakeInt64Key(pointNumber, channelDirection);
					if (machineModelInfo.VibroChannels.ContainsKey(vibroChannelKey))
					{
						continue;
					}
					VibroChannelInfoItem vibroChannelItem = new VibroChannelInfoItem();
					machineModelInfo.VibroChannels[vibroChannelKey] = vibroChannelItem;
					//
					// заполняем начальные параметры канала
					vibroChannelItem.PointID = pointID;
					vibroChannelItem.PointSettingID = pointSettingID;
					vibroChannelItem.ChannelSettingID = channelSettingID;
					vibroChannelItem.PointNumber = pointNumber;
					vibroChannelItem.ChannelDirection = (DirectionTypes)channelDirection;
					vibroChannelItem.DirectionTypeSymbol = directionTypeSymbol;
					//
					// присоединяем данные волны
					WaveInfoItem waveInfoItem = null;
					EnvelopeInfoItem envelopeInfoItem = null;
					SortedDictionary<Guid, WaveInfoItem> pointWaveProps = null;
					SortedDictionary<Guid, EnvelopeInfoItem> pointEnvelopeProps = null;
					//
					if ((modelPointWaveProps.TryGetValue(elementModelID, out pointWaveProps)) && (pointWaveProps.TryGetValue(pointSettingID, out waveInfoItem)))
					{
						vibroChannelItem.WaveInfoItem = waveInfoItem;
					}//if ((modelPointWaveProps.TryGetValue(...)) && (pointWaveProps.TryGetValue(...)))
					if ((modelPointEnvelopeProps.TryGetValue(elementModelID, out pointEnvelopeProps)) && (pointEnvelopeProps.TryGetValue(pointSettingID, out envelopeInfoItem)))
					{
						vibroChannelItem.EnvelopeInfoItem = envelopeInfoItem;
					}//if ((modelPointEnvelopeProps.TryGetValue(...)) && (pointEnvelopeProps.TryGetValue(...)))
					//
					// присоединяем данные параметров
					SortedDictionary<Guid, ParameterInfoItem> pointParamProps = null;
					SortedDictionary<Guid, SortedDictionary<Guid, ParameterInfoItem>> modelParamProps = null;
					//
					if ((modelPointParamProps.TryGetValue(elementModelID, out modelParamProps)) && (modelParamProps.TryGetValue(pointSettingID, out pointParamProps)))
					{
						foreach (KeyValuePair<Guid, ParameterInfoItem> item in pointParamProps) 
						{
							Guid parameterSettingID = item.Key;
							ParameterInfoItem parameterInfoItem = item.Value;
							//
							//
							ParameterInfoItem curParameterInfoItem = null;
							// Cloned so a parameter shared through an element model gets its own
							// index in each machine model.
							curParameterInfoItem = parameterInfoItem.Clone();
							// Indices run across the whole model in read order, and tacho and
							// regime parameters continue the same count. They index
							// ArcTrends.Data.
							curParameterInfoItem.ArcTrendsArrayIndex = machineModelInfo.ParameterCount;
							machineModelInfo.ParameterCount++;
							//
							if (curParameterInfoItem.Properties.SignalType == (int)SignalTypes.Wave)
							{
								// Stored by parameter setting ID, so within a channel the
								// parameters iterate in GUID order, not in index order.
								vibroChannelItem.WaveParameters[parameterSettingID] = curParameterInfoItem;
							}
							else if (curParameterInfoItem.Properties.SignalType == (int)SignalTypes.Envelope)
							{
								vibroChannelItem.EnvelopeParameters[parameterSettingID] = curParameterInfoItem;
							}//else
						}//foreach (KeyValuePair<Guid, ParameterInfoItem> item in pointParamProps) 
					}//if ((modelPointParamProps.TryGetValue(elementModelID, out modelParamProps)) && (modelParamProps.TryGetValue(pointSettingID, out pointParamProps)))
					//
					// определяем ID полосовых параметров, которые нужно исключить из данного
					foreach (KeyValuePair<Guid, ParameterInfoItem> item in vibroChannelItem.WaveParameters)
					{
						Guid parameterID = item.Key;
						ParameterInfoItem parameterInfoItem = item.Value;
						// Exclusions are resolved after all of this channel's parameters are
						// stored, so an excluded band can sort before or after the remaining band
						// in the map.
						if (parameterInfoItem.Properties.BandType == (int)BandTypes.RemRelRotation)
						{
							// A parameter without exclusions gets an empty list.
							List<Guid> excludedParamInfoIDs = excludedParameters.ContainsKey(parameterID) ? excludedParameters[parameterID] : new List<Guid>();
							foreach (Guid excludedParametrID in excludedParamInfoIDs)
							{
								// The indexer throws if an excluded band parameter is not on the
								// same channel.
								ParameterInfoItem foundParamProperties = vibroChannelItem.WaveParameters[excludedParametrID];
								parameterInfoItem.Properties.AddExcludedBand(foundParamProperties.Properties);
							}//foreach (Guid excludedParametrID in excludedParamInfoIDs)
						}//if (parameterInfoItem.Properties.BandType == (int)BandTypes.RemRelRotation)
					}//foreach (KeyValuePair<Guid, ParameterInfoItem> item in vibroChannelItem.WaveParameters)
					// Repeats the exclusion rule for the channel's envelope parameters, looking
					// the excluded bands up among its envelope parameters.
					foreach (KeyValuePair<Guid, ParameterInfoItem> item in vibroChannelItem.EnvelopeParameters)
					{
						Guid parameterID = item.Key;
						ParameterInfoItem parameterInfoItem = item.Value;
						if (parameterInfoItem.Properties.BandType == (int)BandTypes.RemRelRotation)
						{
							List<Guid> excludedParamInfoIDs = excludedParameters.ContainsKey(parameterID) ? excludedParameters[parameterID] : new List<Guid>();
							foreach (Guid excludedParameterID in excludedParamInfoIDs)
							{
								ParameterInfoItem foundParamProperties = vibroChannelItem.EnvelopeParameters[excludedParameterID];
								parameterInfoItem.Properties.AddExcludedBand(foundParamProperties.Properties);
							}//foreach (Guid excludedParameterID in excludedParamInfoIDs)
						}//if (parameterInfoItem.Properties.BandType == (int)BandTypes.RemRelRotation)
					}//foreach (KeyValuePair<Guid, ParameterInfoItem> item in vibroChannelItem.EnvelopeParameters)
				}//while (dataReader.Read()) 
			}//try
			finally
			{
				DisposeSql(ref sqlCommand, ref dataReader);
			}//finally
			//
			#endregion 4. Читаем описания видеканалов
			//
			#region 5. Читаем описания тахо- и агрегатных каналов
			//
			try
			{
				// Tacho and regime parameters of each model. Their array indices continue from the
				// count left by the vibro channels of the same model.
				Guid previousModelID = Guid.Empty;
				MachineModelInfo machineModelInfo = null;
				//
				sqlCommand = m_Connection.CreateCommand(@"
					SELECT
						'MODEL_ID'				= PMMSL.MACHINE_MODEL_SETTING_ID,
                        'POINT_ID'			 	= P.POINT_ID, 
						'CHANNEL_ID'			= CS.CHANNEL_SETTING_ID,
                        'POINT_SETTING_ID'		= PNTS.POINT_SETTING_ID,
                        'PARAMETER_SETTING_ID'	= PS.PARAMETER_SETTING_ID,
                        'POINT_NUMBER'      	= P.POINT_NUMBER, 
						'PARAM_NAME'			= PNTS.NAME,
                        'IS_CALCULATED'     	= PS.IS_CALCULATED, 
						'SIGNAL_TYPE_ID'		= PS.SIGNAL_TYPE_ID,
                        'UNIT_TYPE_ID'       	= PS.UNIT_TYPE_ID
                    FROM 
                        TPARAMETER_SETTINGS PS	
                            JOIN TCHANNEL_PARAMETER_LINKS CPL ON (PS.PARAMETER_SETTING_ID=CPL.PARAMETER_SETTING_ID)
                            JOIN TCHANNEL_SETTINGS CS ON (CPL.CHANNEL_SETTING_ID=CS.CHANNEL_SETTING_ID) 
                            JOIN TPOINT_SETTINGS PNTS ON (CS.POINT_SETTING_ID=PNTS.POINT_SETTING_ID)
                            JOIN TPOINT P ON (PNTS.POINT_SETTING_ID=P.POINT_SETTING_ID)
							JOIN TPOINT_MM_SETTINGS_LINKS PMMSL ON (PMMSL.POINT_ID = P.POINT_ID)
                    WHERE 
                        PS.SIGNAL_TYPE_ID = 5 OR								-- Tacho
                        PS.SIGNAL_TYPE_ID = 6									-- Regime
                    ORDER BY 
                        PMMSL.MACHINE_MODEL_SETTING_ID, PS.SIGNAL_TYPE_ID, P.POINT_NUMBER, PNTS.POINT_SETTING_ID");
				//
				dataReader = sqlCommand.ExecuteReader();
				while (dataReader.Read())
				{
					Guid machineModelID = dataReader.GetGuid((int)enumTachoRegimeIndexes.MachineModelID);
					Guid pointID = dataReader.GetGuid((int)enumTachoRegimeIndexes.PointID);
					Guid channelSettingID = dataReader.GetGuid((int)enumTachoRegimeIndexes.ChannelSettingID);
					Guid pointSettingID = dataReader.GetGuid((int)enumTachoRegimeIndexes.PointSettingID);
                    Guid parameterSettingID = dataReader.GetGuid((int)enumTachoRegimeIndexes.ParameterSettingID);
					int pointNumber = dataReader.GetInt32((int)enumTachoRegimeIndexes.PointNumber);
					string name = dataReader.GetString((int)enumTachoRegimeIndexes.Name);
					int isCalculated = dataReader.GetInt16((int)enumTachoRegimeIndexes.IsCalculated);
					int signalType = dataReader.GetInt32((int)enumTachoRegimeIndexes.SignalTypeID);
					int unitType = dataReader.GetInt32((int)enumTachoRegimeIndexes.UnitTypeID);
					if (machineModelID != previousModelID)
					{
						machineModelInfo = machineModels[machineModelID];
						previousModelID = machineModelID;
					}//if (machineModelID != previousModelID)
					//
					// описываем канал
                    VdfParameterProperties paramProperties = new VdfParameterProperties();
                    // Tacho and regime properties carry no value type and no band.
                    paramProperties.Initialize(TagConverter.Invalid_Tag_Value,
                                               name,
                                               (UnitTypes)unitType,
                                               isCalculated != 0,
                                               (SignalTypes)signalType,
                                               ValueTypes.Undefined,
                                               BandTypes.UnDefined,
                                               0,
                                               0,
                                               0,
                                               0,
                                               false,
                                               true);
					// Signal type 5 is tacho and 6 is regime, as in the query filter; points are
					// keyed by number, so a repeated number replaces the earlier entry.
					if (signalType == 5) // #TACHO
					{
						TachoParameterInfoItem paramInfo = new TachoParameterInfoItem();
						paramInfo.PointID = pointID;
						paramInfo.ChannelSettingID = channelSettingID;
						paramInfo.PointSettingID = pointSettingID;
                        paramInfo.ParameterSettingID = parameterSettingID;
						paramInfo.PointNumber = pointNumber;
						paramInfo.Properties = paramProperties;
						paramInfo.ArcTrendsArrayIndex = machineModelInfo.ParameterCount; 
						machineModelInfo.TachoParameters[pointNumber] = paramInfo;
						machineModelInfo.ParameterCount++;
					}//if (signalType == 5)
					else if (signalType == 6) // #REGIME
					{
						RegimeParameterInfoItem paramInfo = new RegimeParameterInfoItem();
						paramInfo.PointID = pointID;
						paramInfo.ChannelSettingID = channelSettingID;
						paramInfo.PointSettingID = pointSettingID;
                        paramInfo.ParameterSettingID = parameterSettingID;
						paramInfo.PointNumber = pointNumber;
						paramInfo.Properties = paramProperties;
						paramInfo.ArcTrendsArrayIndex = machineModelInfo.ParameterCount; 
						machineModelInfo.RegimeParameters[pointNumber] = paramInfo;
						machineModelInfo.ParameterCount++;
					}//else if (signalType == 6)
				}//while (dataReader.Read()) 
			}//try
			finally
			{
				DisposeSql(ref sqlCommand, ref dataReader);
			}//finally
			//
			#endregion 5. Читаем описания тахо- и агрегатных каналов
			//
			#region Читаем описание полей записей окружения прибора
			//
			try
			{
				// Maps channel numbers of virtual SCADA device models (device type 13) to points.
				// The maps are passed to every trend and black-box file item in
				// MakeTndBBFileListAndOpenFiles.
				Guid previousModelID = Guid.Empty;
				MachineModelInfo machineModelInfo = null;
				//
				sqlCommand = m_Connection.CreateCommand(@"
					-- Запрашиваем привязки виброканалов

					SELECT
						'MACHINE_MODEL_ID'			= MM.MACHINE_MODEL_SETTING_ID,  
						'SIGNAL_TYPE_ID'			= 1,						-- SignalTypeWave
						'DEV_CHANNEL_NUM'			= ODL.CHANNEL_NUMBER,
						'POINT_NUMBER'				= P.POINT_NUMBER,
						'CHANNEL_DIR_TYPE_ID'		= CS.DIRECTION_TYPE_ID
                    FROM
	                    TMACHINE_MODEL_SETTINGS MM
		                    JOIN TONL_DEV_MODEL_MM_SETTING_LINKS ODMMSL ON (MM.MACHINE_MODEL_SETTING_ID=ODMMSL.MACHINE_MODEL_SETTING_ID)
		                    JOIN TONLINE_DEVICE_MODELS ODM ON (ODMMSL.ONLINE_DEVICE_MODEL_ID=ODM.ONLINE_DEVICE_MODEL_ID)
		                    JOIN TONL_DEV_VIBRO_CH_LINKS ODL ON (ODM.ONLINE_DEVICE_MODEL_ID=ODL.ONLINE_DEVICE_MODEL_ID)
		                    JOIN TPOINT P ON (ODL.POINT_ID=P.POINT_ID)
		                    JOIN TCHANNEL_SETTINGS CS ON (ODL.CHANNEL_SETTING_ID=CS.CHANNEL_SETTING_ID)
                    WHERE
	                    ODM.DEVICE_TYPE_ID=13								-- DataSourceVirtualSCADA_3_0

                    -- Запрашиваем привязки тахоканалов

                    UNION

                    SELECT
	                    'MACHINE_MODEL_ID'			= MM.MACHINE_MODEL_SETTING_ID,  
	                    'SIGNAL_TYPE_ID'			= 5,						-- SignalTypeRPM
	                    'DEV_CHANNEL_NUM'			= ODL.CHANNEL_NUMBER,
	                    'POINT_NUMBER'				= P.POINT_NUMBER,
	                    'CHANNEL_DIR_TYPE_ID'		= CS.DIRECTION_TYPE_ID
                    FROM
	                    TMACHINE_MODEL_SETTINGS MM
		                    JOIN TONL_DEV_MODEL_MM_SETTING_LINKS ODMMSL ON (MM.MACHINE_MODEL_SETTING_ID=ODMMSL.MACHINE_MODEL_SETTING_ID)
		                    JOIN TONLINE_DEVICE_MODELS ODM ON (ODMMSL.ONLINE_DEVICE_MODEL_ID=ODM.ONLINE_DEVICE_MODEL_ID)
		                    JOIN TONL_DEV_TACHO_CH_LINKS ODL ON (ODM.ONLINE_DEVICE_MODEL_ID=ODL.ONLINE_DEVICE_MODEL_ID)
		                    JOIN TPOINT P ON (ODL.POINT_ID=P.POINT_ID)
		                    JOIN TCHANNEL_SETTINGS CS ON (ODL.CHANNEL_SETTING_ID=CS.CHANNEL_SETTING_ID)
                    WHERE
	                    ODM.DEVICE_TYPE_ID=13								-- DataSourceVirtualSCADA_3_0

                    -- Запрашиваем привязки САУ-каналов

                    UNION

                    SELECT
	                    'MACHINE_MODEL_ID'			= MM.MACHINE_MODEL_SETTING_ID,  
	                    'SIGNAL_TYPE_ID'			= 6,						-- SignalTypeRegimeParameter
	                    'DEV_CHANNEL_NUM'			= ODL.CHANNEL_NUMBER,
	                    'POINT_NUMBER'				= P.POINT_NUMBER,
	                    'CHANNEL_DIR_TYPE_ID'		= CS.DIRECTION_TYPE_ID
                    FROM
	                    TMACHINE_MODEL_SETTINGS MM
		                    JOIN TONL_DEV_MODEL_MM_SETTING_LINKS ODMMSL ON (MM.MACHINE_MODEL_SETTING_ID=ODMMSL.MACHINE_MODEL_SETTING_ID)
		                    JOIN TONLINE_DEVICE_MODELS ODM ON (ODMMSL.ONLINE_DEVICE_MODEL_ID=ODM.ONLINE_DEVICE_MODEL_ID)
		                    JOIN TONL_DEV_SAU_CH_LINKS ODL ON (ODM.ONLINE_DEVICE_MODEL_ID=ODL.ONLINE_DEVICE_MODEL_ID)
		                    JOIN TPOINT P ON (ODL.POINT_ID=P.POINT_ID)
		                    JOIN TCHANNEL_SETTINGS CS ON (ODL.CHANNEL_SETTING_ID=CS.CHANNEL_SETTING_ID)
                    WHERE
	                    ODM.DEVICE_TYPE_ID=13								-- DataSourceVirtualSCADA_3_0

                    -- Сортируем результаты запроса

                    ORDER BY
	                    MACHINE_MODEL_ID, SIGNAL_TYPE_ID, DEV_CHANNEL_NUM");
				//
				dataReader = sqlCommand.ExecuteReader();
				while (dataReader.Read())
				{
					// считываем значения
					Guid machineModelID = dataReader.GetGuid((int)enumOnlineDeviceLinksIndexes.MachineModelID);
					int signalType = dataReader.GetInt32((int)enumOnlineDeviceLinksIndexes.SignalTypeID);
					int deviceChannelNumber = dataReader.GetInt32((int)enumOnlineDeviceLinksIndexes.DeviceChannelNumber);
					int pointNumber = dataReader.GetInt32((int)enumOnlineDeviceLinksIndexes.PointNumber);
					int channelDirection = dataReader.GetInt32((int)enumOnlineDeviceLinksIndexes.DirectionTypeID);
					if (machineModelID != previousModelID)
					{
						machineModelInfo = machineModels[machineModelID];
						previousModelID = machineModelID;
					}//if (machineModelID != previousModelID)
					//
					if (signalType == 1) // #WAVE
					{
						// Vibro device channels map to a (point, direction) key; tacho and regime
						// channels map to a point number only.
						machineModelInfo.OnlineDeviceVibroChannelLinks[deviceChannelNumber] = VdfUtils.MakeInt64Key(pointNumber, channelDirection);
					}//if (signalType == 1)
					else if (signalType == 5) // #Tacho
					{
						// A repeated device channel number keeps the last point read.
						machineModelInfo.OnlineDeviceTachoChannelLinks[deviceChannelNumber] = pointNumber;
					}//else if (signalType == 5)
					else if (signalType == 6) // #Regime
					{
						machineModelInfo.OnlineDeviceSauChannelLinks[deviceChannelNumber] = pointNumber;
					}//else if (signalType == 6)
				}//while (dataReader.Read()) 
			}//try
			finally
			{
				DisposeSql(ref sqlCommand, ref dataReader);
			}//finally
			//
			foreach (MachineDataItem machineDataItem in m_MachineData.Values)
			{
				// Assigned after every model is complete; the indexer throws if a machine refers
				// to an unknown model.
				machineDataItem.MachineModelInfo = machineModels[machineDataItem.MachineModelID];
			}//foreach (MachineDataItem machineDataItem in m_MachineData.Values)
			//
			#endregion Читаем описание полей записей окружения прибора
		}//protected void ReadParameters()
		//
		//
		/// <summary>
		/// «агружает данные о файлах с трендами и блэк боксами
		/// </summary>
		private void ReadTndBBFiles()
		{
			// читаем сведения о файлах трендов и блэкбоксов
			SqlCommand sqlFiles = null;
			SqlDataReader drFiles = null;
			try
			{
				// One row per distinct shop, machine, event type and file name. Event types other
				// than 6 and 7 are ignored below.
				sqlFiles = m_Connection.CreateCommand(@"
					SELECT
						'Code'					= S.CODE,
						'Number'				= M.NUMBER,
						'EventType'				= ME.TYPE_EVENT_ID,
						'FileName'				= MFI.FILENAME
                    FROM
	                    TMEASUREMENT_FILES_INFO MFI
		                    JOIN TMEASUREMENTS MS ON (MFI.MEASUREMENT_ID=MS.MEASUREMENT_ID)
		                    JOIN TMACHINE_EVENTS ME ON (MS.MACHINE_EVENT_ID=ME.MACHINE_EVENT_ID)
                            JOIN TMACHINES M ON (ME.MACHINE_ID=M.MACHINE_ID)
                            JOIN TSHOPS S ON (M.SHOP_ID=S.SHOP_ID)
                    GROUP BY
	                    S.CODE, M.NUMBER, ME.TYPE_EVENT_ID, MFI.FILENAME
                    ORDER BY
	                    S.CODE, M.NUMBER, ME.TYPE_EVENT_ID, MFI.FILENAME");
				//
				drFiles = sqlFiles.ExecuteReader();
				while (drFiles.Read())
				{
					MachineDataItem machineDataItem = null;
					//
					int shopID = drFiles.GetInt32((int)enumFilesIndexes.Code);
					int machineNum = drFiles.GetInt32((int)enumFilesIndexes.Number);
					int eventType = drFiles.GetInt32((int)enumFilesIndexes.EventType);
					string fileName = drFiles.GetString((int)enumFilesIndexes.FileName);
					//
					long machineKey = VdfUtils.MakeInt64Key(shopID, machineNum);
					bool isFound = m_MachineData.TryGetValue(machineKey, out machineDataItem);
					if (isFound)
					{
						if (eventType == 6) // MachineEventTypeAbsTrend 
						{
							// Per machine, names are kept in the query's file-name order. The
							// files are opened only on the first trend or black-box request.
							machineDataItem.TrendFileNames.Add(Path.Combine(m_TrendsDirectory, fileName));
						}//if (eventType == 6) 
						else if (eventType == 7) // MachineEventTypeAfterburnerBox
						{
							machineDataItem.BlackBoxFileNames.Add(Path.Combine(m_BlackBoxDirectory, fileName));
						}//else if (eventType == 7) 
					}//if (isFound)
				}//while (drFiles.Read())
			}//try
			finally
			{
				DisposeSql(ref sqlFiles, ref drFiles);
			}//finally
		}//private void ReadTndBBFiles()
		//
		//
		/// <summary>
		/// загружает данные значений волны или огибающей для текущей операции
		/// </summary>
		/// <param name="machineDataItem"></param>
		private void ReadInspWaveEnvelopeValues(MachineDataItem machineDataItem)
		{
			// A machine with no inspections skips the query but is still marked loaded, so the
			// query is never retried for it.
			SqlCommand sqlWaveEnvelopeValues = null;
			SqlDataReader drWaveEnvelopeValues = null;
			//
			if (machineDataItem.Inspections.Inspections.Count > 0)
			{
				try
				{
					// The query returns one row per wave or envelope measurement of the machine's
					// inspections, ordered by time, point, direction, parameter and signal type.
					InspParamIdentifier inspectionDataItem = new InspParamIdentifier();
					//
					// идентификаторы измерений за осмотр
					sqlWaveEnvelopeValues = m_Connection.CreateCommand(@"
					SELECT
						'EVNT_TIME'				= ME.EVENT_TIME,
						'POINT_NUMBER'			= P.POINT_NUMBER, 
						'DIR_TYPE_ID'			= CS.DIRECTION_TYPE_ID,
						'PARAM_SETTING_ID'		= MS.PARAMETER_SETTING_ID,
						'SIGNAL_TYPE_ID'		= PS.SIGNAL_TYPE_ID, 
						'MS_ID'					= MS.MEASUREMENT_ID,
						'VALIDITY'				= WD.WAVE_VALIDITY
                    FROM
	                    TWAVE_DATA WD
		                    JOIN TMEASUREMENTS MS ON (WD.MEASUREMENT_ID=MS.MEASUREMENT_ID)
		                    JOIN TMACHINE_EVENTS ME ON (MS.MACHINE_EVENT_ID=ME.MACHINE_EVENT_ID)
		                    JOIN TPOINT P ON (MS.POINT_ID=P.POINT_ID)
		                    JOIN TCHANNEL_SETTINGS CS ON (MS.CHANNEL_SETTING_ID=CS.CHANNEL_SETTING_ID)
		                    JOIN TPARAMETER_SETTINGS PS ON (MS.PARAMETER_SETTING_ID=PS.PARAMETER_SETTING_ID)
                    WHERE
	                    ME.MACHINE_ID=@MachineID AND
	                    ME.TYPE_EVENT_ID=3 AND
	                    (PS.SIGNAL_TYPE_ID=1 OR PS.SIGNAL_TYPE_ID=8)
                    ORDER BY
	                    ME.EVENT_TIME, P.POINT_NUMBER, CS.DIRECTION_TYPE_ID, MS.PARAMETER_SETTING_ID, PS.SIGNAL_TYPE_ID");
					// Bound as @MachineID, so only this machine's measurements are returned.
					sqlWaveEnvelopeValues.Parameters.Add(new SqlParameter("MachineID", machineDataItem.MachineID));
					//
					drWaveEnvelopeValues = sqlWaveEnvelopeValues.ExecuteReader();
					while (drWaveEnvelopeValues.Read())
					{
						// считываем значения
						DateTime eventTime = drWaveEnvelopeValues.GetDateTime((int)enumInspWaveEnvelopeValuesIndexes.EventTime);
						int pointNumber = drWaveEnvelopeValues.GetInt32((int)enumInspWaveEnvelopeValuesIndexes.PointNumber);
						int channelDirection = drWaveEnvelopeValues.GetInt32((int)enumInspWaveEnvelopeValuesIndexes.DirectionTypeID);
						Guid paramSettingID = drWaveEnvelopeValues.GetGuid((int)enumInspWaveEnvelopeValuesIndexes.ParameterSettingID);
						int signalType = drWaveEnvelopeValues.GetInt32((int)enumInspWaveEnvelopeValuesIndexes.SignalTypeID);
						Guid measurementID = drWaveEnvelopeValues.GetGuid((int)enumInspWaveEnvelopeValuesIndexes.MeasurementID);
						int validity = drWaveEnvelopeValues.GetInt32((int)enumInspWaveEnvelopeValuesIndexes.Validity);
						//
						InspectionDataItem arcTrendsItem = machineDataItem.Inspections.Inspections[eventTime];
						// The inspection is found by exact event time, and the indexer above
						// throws if none matches. The key built here is the same channel key the
						// model uses.
						long popIdDirID = VdfUtils.MakeInt64Key(pointNumber, channelDirection);
						//
						// создаем список измерений волны или огибающей на осмотре
						if (signalType == (int)SignalTypes.Wave)
						{
							WaveDataItem waveDataItem = new WaveDataItem();
							waveDataItem.InspectionDataItem = arcTrendsItem;
							waveDataItem.PointNumber = pointNumber;
							waveDataItem.ChannelDirection = (DirectionTypes)channelDirection;
							waveDataItem.MeasurementID = measurementID;
							waveDataItem.Data = null;
							// Validity is narrowed to short. The samples themselves are loaded on
							// demand by OnGetWaveData or OnGetEnvelopeData.
							waveDataItem.Validity = (short)validity;
							// One measurement per point and direction per inspection; a later row
							// for the same key replaces the earlier one.
							arcTrendsItem.Waves[popIdDirID] = waveDataItem;
						}//if (signalType == (int)SignalTypes.Wave)
						else if (signalType == (int)SignalTypes.Envelope)
						{
							EnvelopeDataItem envelopeDataItem = new EnvelopeDataItem();
							envelopeDataItem.InspectionDataItem = arcTrendsItem;
							envelopeDataItem.PointNumber = pointNumber;
							envelopeDataItem.ChannelDirection = (DirectionTypes)channelDirection;
							envelopeDataItem.MeasurementID = measurementID;
							envelopeDataItem.Data = null;
							envelopeDataItem.Validity = (short)validity;
							arcTrendsItem.Envelopes[popIdDirID] = envelopeDataItem;
						}//else if (signalType == (int)SignalTypes.Envelope)
					}//while (drWaveEnvelopeValues.Read())
				}//try
				finally
				{
					DisposeSql(ref sqlWaveEnvelopeValues, ref drWaveEnvelopeValues);
				}//finally
			}//if (machineDataItem.Inspections.Inspections.Count > 0)
			machineDataItem.fInspWavesLoaded = true;
			machineDataItem.fInspEnvelopesLoaded = true;
		}//private void ReadInspWaveEnvelopeValues(MachineDataItem machineDataItem)
		//
		//
		/// <summary>
		/// загружает данные тахо и регима для текущей операции
		/// </summary>
		/// <param name="machineDataItem"></param>
		private void ReadInspParamValues(MachineDataItem machineDataItem)
		{
			#region Подготовка индексов
			//
			SqlCommand sqlParamValues = null;
			SqlDataReader drParamValues = null;
			//
			SortedDictionary<InspParamIdentifier, int> parentProps = new SortedDictionary<InspParamIdentifier, int>();
			SortedDictionary<Guid, int> eventProps = new SortedDictionary<Guid, int>();
			//
			// читаем описания волновых параметров испытаний
			InspParamIdentifier inspParamID;
			foreach (VibroChannelInfoItem vibroChannelInfo in machineDataItem.MachineModelInfo.VibroChannels.Values)
			{
				foreach (ParameterInfoItem parameterInfoItem in vibroChannelInfo.WaveParameters.Values)
				{
					inspParamID = new InspParamIdentifier(vibroChannelInfo.PointID, vibroChannelInfo.ChannelSettingID, parameterInfoItem.ParameterSettingID);
					parentProps[inspParamID] = parameterInfoItem.ArcTrendsArrayIndex;
				}//foreach (ParameterInfoItem parameterInfoItem in vibroChannelInfo.WaveParameters.Values)
				foreach (ParameterInfoItem parameterInfoItem in vibroChannelInfo.EnvelopeParameters.Values)
				{
					inspParamID = new InspParamIdentifier(vibroChannelInfo.PointID, vibroChannelInfo.ChannelSettingID, parameterInfoItem.ParameterSettingID);
					parentProps[inspParamID] = parameterInfoItem.ArcTrendsArrayIndex;
				}//foreach (ParameterInfoItem parameterInfoItem in vibroChannelInfo.EnvelopeParameters.Values)
			}//foreach (VibroChannelInfoItem vibroChannelInfo in machineDataItem.MachineModelInfo.VibroChannels.Values)
			//
			// читаем тахо параметры данной модели
			foreach (TachoParameterInfoItem paramInfo in machineDataItem.MachineModelInfo.TachoParameters.Values)
			{
				inspParamID = new InspParamIdentifier(paramInfo.PointID, paramInfo.ChannelSettingID, paramInfo.ParameterSettingID);
				parentProps[inspParamID] = paramInfo.ArcTrendsArrayIndex;
			}//foreach (TachoParameterInfoItem paramInfo in machineDataItem.MachineModelInfo.TachoParameters.Values)
			//
			// читаем регим параметры данной модели
			foreach (RegimeParameterInfoItem paramInfo in machineDataItem.MachineModelInfo.RegimeParameters.Values)
			{
				inspParamID = new InspParamIdentifier(paramInfo.PointID, paramInfo.ChannelSettingID, paramInfo.ParameterSettingID);
				parentProps[inspParamID] = paramInfo.ArcTrendsArrayIndex;
			}//foreach (RegimeParameterInfoItem paramInfo in machineDataItem.MachineModelInfo.RegimeParameters.Values)
			//
			// новая упр¤ющей таблицы осмотров дл¤ этой машины
			foreach (InspectionDataItem arcTrendsDataItem in machineDataItem.Inspections.Inspections.Values)
			{
				// Columns reuse the inspection's ArcTrendsArrayIndex assigned in ReadInspections.
				eventProps[arcTrendsDataItem.MachineEventID] = arcTrendsDataItem.ArcTrendsArrayIndex;
			}//foreach (InspectionDataItem arcTrendsDataItem in machineDataItem.Inspections.Inspections.Values)
			//
			int paramArrayLength = parentProps.Count;
			int eventArraylength = eventProps.Count;
			//
			// выделяем память под массив веремен
			int eventIndex = 0;
			// Times is filled in the dictionary's key order, the order OnLoadArcTrend expects.
			machineDataItem.ArcTrends.Times = new DateTime[eventArraylength];
			foreach (DateTime eventTime in machineDataItem.Inspections.Inspections.Keys)
			{
				machineDataItem.ArcTrends.Times[eventIndex] = eventTime;
				eventIndex++;
			}//foreach (DateTime eventTime in machineDataItem.Inspections.Inspections.Keys)
			//
			// выделяем память для значений параметров
			machineDataItem.ArcTrends.Data = new ArcTrendParamData[paramArrayLength];
			for (int i = 0; i < paramArrayLength; i++)
			{
				machineDataItem.ArcTrends.Data[i] = new ArcTrendParamData();
				machineDataItem.ArcTrends.Data[i].Values = new float[eventArraylength];
				machineDataItem.ArcTrends.Data[i].States = new sbyte[eventArraylength];
				machineDataItem.ArcTrends.Data[i].Validities = new sbyte[eventArraylength];
				for (int j = 0; j < eventArraylength; j++)
				{
					machineDataItem.ArcTrends.Data[i].Values[j] = 0;
					// The defaults are state -1 and validity 5. OnGetOldSyntaxDataObject treats
					// validity 5 as no value, so an inspection without a stored value reads as
					// missing.
					machineDataItem.ArcTrends.Data[i].States[j] = Convert.ToSByte(-1);
					machineDataItem.ArcTrends.Data[i].Validities[j] = Convert.ToSByte(5);
				}//for (int j = 0; j < eventArraylength; j++)
			}//for (int i = 0; i < paramArrayLength; i++)
			#endregion Подготовка индексов
			//
			#region Чтение данных
			try
			{
				// читаем сами ‘«
				InspParamIdentifier inspParamIdentifier = new InspParamIdentifier();
				//
				// девайс может записать более одного значения в таблицу TPARAM_VALUES, поэтому нужно увеличенное число полей
				sqlParamValues = m_Connection.CreateCommand(@"				
					-- Запрашиваем вибропараметры
					SELECT
						'MACHINE_ID'			= ME.MACHINE_ID,
						'MACHINE_EVENT_ID'		= MSP.MACHINE_EVENT_ID,
						'POINT_ID'				= MSP.POINT_ID,
						'CHANNEL_ID'			= MSP.CHANNEL_SETTING_ID,
						'PARAM_SETTING_ID'		= MSP.PARAMETER_SETTING_ID,
						'SIGNAL_TYPE_ID'		= PS1.SIGNAL_TYPE_ID,
						'VALUE'					= PV.VALUE,
						'ALARM_ID'				= ISNULL(MAX(PRV.ALARM_ID), 2)	-- EventStatusTypePassive
                    FROM
                        TPARAM_VALUES PV
                            JOIN TMEASUREMENTS MSP ON (PV.MEASUREMENT_ID=MSP.MEASUREMENT_ID)
                            JOIN TMACHINE_EVENTS ME ON (MSP.MACHINE_EVENT_ID=ME.MACHINE_EVENT_ID)
                            JOIN TPARAMETER_SETTINGS PS ON (MSP.PARAMETER_SETTING_ID=PS.PARAMETER_SETTING_ID)
                            JOIN TPARAMS_IN_EM_LINKS PIEL1 ON (MSP.PARAMETER_SETTING_ID=PIEL1.DST_PARAMETER_SETTING_ID)
                            JOIN TPARAMETER_SETTINGS PS1 ON (PIEL1.SRC_PARAMETER_SETTING_ID=PS1.PARAMETER_SETTING_ID)
                            LEFT OUTER JOIN TPARAMS_IN_EM_LINKS PIEL2 ON (MSP.PARAMETER_SETTING_ID=PIEL2.SRC_PARAMETER_SETTING_ID)
                            LEFT OUTER JOIN TMEASUREMENTS MSR ON (PIEL2.DST_PARAMETER_SETTING_ID=MSR.PARAMETER_SETTING_ID AND
	                                                              MSP.MACHINE_EVENT_ID=MSR.MACHINE_EVENT_ID AND
                                                                  MSP.POINT_ID=MSR.POINT_ID AND
                                                                  MSP.CHANNEL_SETTING_ID=MSR.CHANNEL_SETTING_ID)
                            LEFT OUTER JOIN TPARAM_REGION_VALUES PRV ON (MSR.MEASUREMENT_ID=PRV.MEASUREMENT_ID)
                    WHERE
                        ME.MACHINE_ID=@MachineID AND
                        ME.TYPE_EVENT_ID=3 AND					-- Inspections
                        (PS1.SIGNAL_TYPE_ID=1 OR				-- SignalTypeWave
                         PS1.SIGNAL_TYPE_ID=8)					-- SignalTypeEnvelope
                    GROUP BY
                        ME.MACHINE_ID, MSP.MACHINE_EVENT_ID, MSP.POINT_ID, MSP.CHANNEL_SETTING_ID,
                        MSP.PARAMETER_SETTING_ID, PS1.SIGNAL_TYPE_ID, PV.VALUE

                    -- Запрашиваем фазы

                    UNION 

                    SELECT
                        'MACHINE_ID'			= ME.MACHINE_ID,
						'MACHINE_EVENT_ID'		= MSP.MACHINE_EVENT_ID,
						'POINT_ID'				= MSP.POINT_ID,
						'CHANNEL_ID'			= MSP.CHANNEL_SETTING_ID,
						'PARAM_SETTING_ID'		= MSP.PARAMETER_SETTING_ID,
						'SIGNAL_TYPE_ID'		= PS2.SIGNAL_TYPE_ID,
						'VALUE'					= PV.VALUE,
						'ALARM_ID'				= ISNULL(MAX(PRV.ALARM_ID), 2)	-- EventStatusTypePassive
                    FROM
                        TPARAM_VALUES PV
                            JOIN TMEASUREMENTS MSP ON (PV.MEASUREMENT_ID=MSP.MEASUREMENT_ID)
                            JOIN TMACHINE_EVENTS ME ON (MSP.MACHINE_EVENT_ID=ME.MACHINE_EVENT_ID)
                            JOIN TPARAMETER_SETTINGS PS ON (MSP.PARAMETER_SETTING_ID=PS.PARAMETER_SETTING_ID)
                            JOIN TPARAMS_IN_EM_LINKS PIEL1 ON (MSP.PARAMETER_SETTING_ID=PIEL1.DST_PARAMETER_SETTING_ID)
                            JOIN TPARAMETER_SETTINGS PS1 ON (PIEL1.SRC_PARAMETER_SETTING_ID=PS1.PARAMETER_SETTING_ID)
                            JOIN TPARAMS_IN_EM_LINKS PIEL2 ON (PS1.PARAMETER_SETTING_ID=PIEL2.DST_PARAMETER_SETTING_ID)
                            JOIN TPARAMETER_SETTINGS PS2 ON (PIEL2.SRC_PARAMETER_SETTING_ID=PS2.PARAMETER_SETTING_ID)
                            LEFT OUTER JOIN TPARAMS_IN_EM_LINKS PIEL3 ON (MSP.PARAMETER_SETTING_ID=PIEL3.SRC_PARAMETER_SETTING_ID)
                            LEFT OUTER JOIN TMEASUREMENTS MSR ON (PIEL3.DST_PARAMETER_SETTING_ID=MSR.PARAMETER_SETTING_ID AND
	                                                              MSP.MACHINE_EVENT_ID=MSR.MACHINE_EVENT_ID AND
                                                                  MSP.POINT_ID=MSR.POINT_ID AND
                                                                  MSP.CHANNEL_SETTING_ID=MSR.CHANNEL_SETTING_ID)
                            LEFT OUTER JOIN TPARAM_REGION_VALUES PRV ON (MSR.MEASUREMENT_ID=PRV.MEASUREMENT_ID)
                    WHERE
                        ME.MACHINE_ID=@MachineID AND
                        ME.TYPE_EVENT_ID=3 AND					-- Inspections
	                    PS.VALUE_TYPE_ID=5 AND					-- ValueTypePhase
                        (PS2.SIGNAL_TYPE_ID=1 OR				-- SignalTypeWave
                         PS2.SIGNAL_TYPE_ID=8)					-- SignalTypeEnvelope
                    GROUP BY
                        ME.MACHINE_ID, MSP.MACHINE_EVENT_ID, MSP.POINT_ID, MSP.CHANNEL_SETTING_ID,
                        MSP.PARAMETER_SETTING_ID, PS2.SIGNAL_TYPE_ID, PV.VALUE


                    -- Запрашиваем оборотные частоты и параметры режима

                    UNION 

                    SELECT
                        'MACHINE_ID'			= ME.MACHINE_ID,
						'MACHINE_EVENT_ID'		= MSP.MACHINE_EVENT_ID,
						'POINT_ID'				= MSP.POINT_ID,
						'CHANNEL_ID'			= MSP.CHANNEL_SETTING_ID,
						'PARAM_SETTING_ID'		= MSP.PARAMETER_SETTING_ID,
						'SIGNAL_TYPE_ID'		= PSP.SIGNAL_TYPE_ID,
						'VALUE'					= PV.VALUE,
						'ALARM_ID'				= ISNULL(MAX(PRV.ALARM_ID), 2)	-- EventStatusTypePassive
                    FROM
                        TPARAM_VALUES PV
                            JOIN TMEASUREMENTS MSP ON (PV.MEASUREMENT_ID=MSP.MEASUREMENT_ID)
                            JOIN TMACHINE_EVENTS ME ON (MSP.MACHINE_EVENT_ID=ME.MACHINE_EVENT_ID)
                            JOIN TPARAMETER_SETTINGS PSP ON (MSP.PARAMETER_SETTING_ID=PSP.PARAMETER_SETTING_ID)
                            LEFT OUTER JOIN TPARAMS_IN_MM_LINKS PIML ON (MSP.PARAMETER_SETTING_ID=PIML.SRC_PARAMETER_SETTING_ID)
                            LEFT OUTER JOIN TMEASUREMENTS MSR ON (PIML.DST_PARAMETER_SETTING_ID=MSR.PARAMETER_SETTING_ID AND
	                                                              MSP.MACHINE_EVENT_ID=MSR.MACHINE_EVENT_ID AND
                                                                  MSP.POINT_ID=MSR.POINT_ID AND
                                                                  MSP.CHANNEL_SETTING_ID=MSR.CHANNEL_SETTING_ID)
                            LEFT OUTER JOIN TPARAM_REGION_VALUES PRV ON (MSR.MEASUREMENT_ID=PRV.MEASUREMENT_ID)
                    WHERE
                        ME.MACHINE_ID=@MachineID AND
                        ME.TYPE_EVENT_ID=3 AND          			-- Inspections
                        (PSP.SIGNAL_TYPE_ID=5 OR				-- SignalTypeRPM
                         PSP.SIGNAL_TYPE_ID=6)					-- SignalTypeRegimeParameter
                    GROUP BY
                        ME.MACHINE_ID, MSP.MACHINE_EVENT_ID, MSP.POINT_ID, MSP.CHANNEL_SETTING_ID,
                        MSP.PARAMETER_SETTING_ID, PSP.SIGNAL_TYPE_ID, PV.VALUE

                    -- Сортируем выходные данные
                    ORDER BY
                        ME.MACHINE_ID, MSP.MACHINE_EVENT_ID, MSP.POINT_ID, MSP.CHANNEL_SETTING_ID, MSP.PARAMETER_SETTING_ID");
				// The query's three UNION branches return vibro parameters derived from a wave or
				// envelope, phase parameters two steps away, and tacho and regime parameters.
				// ALARM_ID is the highest alarm among region values of the linked measurement, or
				// 2 when none joins.
				sqlParamValues.Parameters.Add(new SqlParameter("MachineID", machineDataItem.MachineID));
				//
				drParamValues = sqlParamValues.ExecuteReader();
				while (drParamValues.Read())
				{
                    // считываем значения
					Guid machineEventID = drParamValues.GetGuid((int)enumInspParamValuesIndexes.MachineEventID);
					// The three IDs form the identifier looked up in parentProps. One
					// InspParamIdentifier is reused for every row and changed in place by
					// SetValue.
					Guid pointID = drParamValues.GetGuid((int)enumInspParamValuesIndexes.PointID);
					Guid channelSettingID = drParamValues.GetGuid((int)enumInspParamValuesIndexes.ChannelSettingID);
					Guid parameterSettingID = drParamValues.GetGuid((int)enumInspParamValuesIndexes.ParameterSettingID);
					int signalType = drParamValues.GetInt32((int)enumInspParamValuesIndexes.SignalTypeID);
					float value = drParamValues.GetFloat((int)enumInspParamValuesIndexes.Value);
					int alarmID = drParamValues.GetInt32((int)enumInspParamValuesIndexes.AlarmID);
					//
					inspParamIdentifier.SetValue(pointID, channelSettingID, parameterSettingID);
					// The indexers throw if a row refers to a parameter or event not in the maps.
					// When one measurement has several rows, the last row read wins.
					int paramIndex = parentProps[inspParamIdentifier];
					int eventArrayIndex = eventProps[machineEventID];
					machineDataItem.ArcTrends.Data[paramIndex].Values[eventArrayIndex] = value;
					machineDataItem.ArcTrends.Data[paramIndex].States[eventArrayIndex] = Convert.ToSByte(alarmID);
					// Any value found in the database is marked Good.
					machineDataItem.ArcTrends.Data[paramIndex].Validities[eventArrayIndex] = Convert.ToSByte(ValidityDataTypes.Good);
				}//while (drParamValues.Read())
			}//try
			finally
			{
				DisposeSql(ref sqlParamValues, ref drParamValues);
			}//finally
			//
			machineDataItem.fInspParametersLoaded = true;
			#endregion Чтение данных
		}//private void ReadInspParamValues(MachineDataItem machineDataItem)
		#endregion Работа с SQL
		//
		#region Отладочные функции
		private void WriteFileParamPropertiesToBebugFile(StreamWriter sw, VdfParameterProperties paramProps, string offset)
		{
			// Writes one parameter's properties at the given indent, then recurses into its
			// excluded bands two spaces deeper.
			sw.WriteLine(string.Format(@"{0}Свойства параметра:", offset, paramProps.Tag));
			sw.WriteLine(string.Format(@"  {0}Tag: {1}", offset, paramProps.Tag));
			sw.WriteLine(string.Format(@"  {0}StrTag: {1}", offset, TagConverter.IntTag2StrTag(paramProps.Tag)));
			sw.WriteLine(string.Format(@"  {0}Name: {1}", offset, paramProps.Name));
			sw.WriteLine(string.Format(@"  {0}UnitType: {1}", offset, paramProps.Unit));
            sw.WriteLine(string.Format(@"  {0}IsCalculated: {1}", offset, paramProps.IsCalculated));
            sw.WriteLine(string.Format(@"  {0}SignalType: {1}", offset, paramProps.SignalType));
            sw.WriteLine(string.Format(@"  {0}ValueType: {1}", offset, paramProps.ValueType));
            sw.WriteLine(string.Format(@"  {0}BandType: {1}", offset, paramProps.BandType));
            sw.WriteLine(string.Format(@"  {0}LowBandRange: {1}", offset, paramProps.LowBandRange));
            sw.WriteLine(string.Format(@"  {0}HighBandRange: {1}", offset, paramProps.HighBandRange));
            sw.WriteLine(string.Format(@"  {0}RotationNumber: {1}", offset, paramProps.RotationNumber));
            sw.WriteLine(string.Format(@"  {0}RotationCoeff: {1}", offset, paramProps.RotationCoeff));
            sw.WriteLine(string.Format(@"  {0}IsPhase: {1}", offset, paramProps.IsPhase));
            sw.WriteLine(string.Format(@"  {0}ExcludedBands: {1}", offset, (paramProps.ExcludedBands != null ? "yes" : "no")));
			if (paramProps.ExcludedBands != null)
			{
				// ExcludedBands is read as an object array whose items are VdfParameterProperties.
				foreach (object parameterVar in (paramProps.ExcludedBands as object[]))
				{
					WriteFileParamPropertiesToBebugFile(sw, parameterVar as VdfParameterProperties, offset + @"  ");
				}//foreach (object parameterVar in (paramProps.ExcludedBands as object[]))
			}//if (paramProps.ExcludedBands != null)
		}//private void WriteFileParamPropertiesToBebugFile(StreamWriter sw, VdfParameterProperties paramProps, string offset)
		//
		//
		private void WriteFileParamIdentifierToBebugFile(StreamWriter sw, VdfFileParamIdentifier paramIdentifier, string offset)
		{
			sw.WriteLine(string.Format(@"{0}Метоположение параметра:", offset));
			sw.WriteLine(string.Format(@"  {0}Point number: {1}", offset, paramIdentifier.PointNumber));
			sw.WriteLine(string.Format(@"  {0}Channel direction: {1}", offset, (int)paramIdentifier.DirectionType));
			sw.WriteLine(string.Format(@"  {0}WordParamType: {1}", offset, (int)paramIdentifier.WordParamType));
			WriteFileParamPropertiesToBebugFile(sw, paramIdentifier.ParameterProperties, offset);
		}//private void WriteFileParamIdentifierToBebugFile(StreamWriter sw, VdfFileParamIdentifier paramIdentifier, string offset)
		//
		//
		private void WriteFileParamsToBebugFile(string fileName,
												SortedList<VdfFileParamIdentifier, long> fileParams)
		{
			// Creates or overwrites the file. The writer is flushed and closed in finally, which
			// also closes the underlying stream.
			FileStream fs = new FileStream(fileName, FileMode.Create, FileAccess.Write, FileShare.None);
			StreamWriter sw = new StreamWriter(fs, UnicodeEncoding.UTF8);
			try
			{
				sw.WriteLine(string.Format(@"Количество параметров: {0}", fileParams.Count));
				sw.WriteLine(@"");
				foreach (KeyValuePair<VdfFileParamIdentifier, long> allParamItem in fileParams)
				{
					int trendIndex = 0;
					int timeTrendIndex = 0;
					VdfFileParamIdentifier paramIdentifier = allParamItem.Key;
					// Each value packs the trend index and the time-trend index. Both are split
					// back out here for printing.
					VdfUtils.ParseInt64Key(allParamItem.Value, out trendIndex, out timeTrendIndex);
					//
					WriteFileParamIdentifierToBebugFile(sw, paramIdentifier, @"");
					sw.WriteLine(@"Индексы в файле трендов:");
					sw.WriteLine(string.Format(@"  Trend index: {0}", trendIndex));
					sw.WriteLine(string.Format(@"  Time trend index: {0}", timeTrendIndex));
					sw.WriteLine(@"");
				}//foreach (KeyValuePair<VdfFileParamIdentifier, long> allParamItem in fileParams)
			}//try
			finally
			{
				sw.Flush();
				sw.Close();
			}//finally
		}//private void WriteFileParamsToBebugFile(string fileName, SortedList<VdfFileParamIdentifier, long> fileParams)
		//
		//
		private void WriteTndBBLinksToBebugFile(string fileName,
												SortedList<VdfFileParamIdentifier, List<TndBBFileLink>> filesParams)
		{
			FileStream fs = new FileStream(fileName, FileMode.Create, FileAccess.Write, FileShare.None);
			StreamWriter sw = new StreamWriter(fs, UnicodeEncoding.UTF8);
			try
			{
				sw.WriteLine(string.Format(@"Parameters count: {0}", filesParams.Count));
				sw.WriteLine(@"");
				foreach (KeyValuePair<VdfFileParamIdentifier, List<TndBBFileLink>> fileParamsItem in filesParams)
				{
					VdfFileParamIdentifier paramIdentifier = fileParamsItem.Key;
					List<TndBBFileLink> tbFiles = fileParamsItem.Value;
					WriteFileParamIdentifierToBebugFile(sw, paramIdentifier, @"");
					sw.WriteLine(@"Индексы в файле трендов:");
					foreach (TndBBFileLink fileLink in tbFiles)
					{
						// Each link prints the trend index and the time-trend index padded to 5
						// characters, then the file name without its directory.
						sw.WriteLine(string.Format(@"  {0}{1}     {2}",
													 fileLink.TrendIndex.ToString().PadLeft(5),
													 fileLink.TimeTrendIndex.ToString().PadLeft(5),
													 Path.GetFileName(fileLink.FileInfoItem.FileName)));
					}//foreach (TndBBFileLink fileLink in tbFiles)
					sw.WriteLine(@"");
				}//foreach (KeyValuePair<VdfFileParamIdentifier, List<TndBBFileLink>> fileParamsItem in filesParams)
			}//try
			finally
			{
				sw.Flush();
				sw.Close();
			}//finally
		}//private void WriteTndBBLinksToBebugFile(string fileName, SortedList<VdfFileParamIdentifier, List<TndBBFileLink>> filesParams)
		#endregion Отладочные функции
		//
		#region Функции создания описаний файлов с тренд данными
		//
		private void MakeTndBBFileListAndOpenFiles(List<string> fileNames,
												   SortedList<RequestTimeIdentifier, VdfTndBBFileInfoItem> files,
												   bool fTrendFiles,
												   SortedDictionary<int, long> vchLinks,
												   SortedDictionary<int, int> tchLinks,
												   SortedDictionary<int, int> sauLinks)
		{
			// Each file's type is checked before an item is built. Trend lists accept
			// parameter-trend and absolute-trend files; black-box lists accept parameter-burner
			// and afterburner files. Any other type throws ArgumentException and stops the rest of
			// the list.
			foreach (string fileName in fileNames)
			{
				AstdFilesCommon.CheckFileType checker = new AstdFilesCommon.CheckFileType();
				Astd3DataFileTypes fileType = checker.GetFileType(fileName);
				if (fTrendFiles)
				{
					if (fileType != Astd3DataFileTypes.ftParamTrend && fileType != Astd3DataFileTypes.ftAbsTrend)
					{
						throw new ArgumentException("Invalid file type");
					}
				}
				else
				{
					if (fileType != Astd3DataFileTypes.ftParamBurner && fileType != Astd3DataFileTypes.ftAfterBurner)
					{
						throw new ArgumentException("Invalid file type");
					}
				}
				//
				VdfTndBBFileInfoItem fileInfoItem = new VdfTndBBFileInfoItem();
				// The item receives the model's device channel maps from ReadParameters together
				// with its name and type.
				fileInfoItem.Initialize(fileName, fileType, vchLinks, tchLinks, sauLinks);
				//
				RequestTimeIdentifier key = new RequestTimeIdentifier(fileInfoItem.FirstTime, fileInfoItem.LastTime);
				files[key] = fileInfoItem;
			}//foreach (string fileName in fileNames)
		}//private void MakeTndBBFileListAndOpenFiles(...)
		//
		#endregion Функции создания описаний файлов с тренд данными
		//
		#region Функции создания описаний запрошенных трендов
		//
		private void MakeNewTndRequest(MachineDataItem machineDataItem,
									   RequestTimeIdentifier requestTimeIdentifier,
									   object rareMode,
									   out TndRequestItem request)
		{
			// Collects, for every parameter found in the trend files that overlap the request, its
			// links to those files, then builds a trend entry per parameter. The file list is
			// opened once per machine.
			request = null;
			if (!machineDataItem.fTrendFileListCreated)
			{
				MakeTndBBFileListAndOpenFiles(machineDataItem.TrendFileNames,
											  machineDataItem.TrendFiles,
											  true,
											  machineDataItem.MachineModelInfo.OnlineDeviceVibroChannelLinks,
											  machineDataItem.MachineModelInfo.OnlineDeviceTachoChannelLinks,
											  machineDataItem.MachineModelInfo.OnlineDeviceSauChannelLinks);
				// The flag keeps the file list from being rebuilt on later requests.
				machineDataItem.fTrendFileListCreated = true;
			}//if (!machineDataItem.fTrendFileListCreated)
			//
			SortedList<VdfFileParamIdentifier, List<TndBBFileLink>> allParams = new SortedList<VdfFileParamIdentifier, List<TndBBFileLink>>();
			// Files are walked from the latest, and links are inserted at the front, so each
			// parameter's links end up in ascending time order.
			for (int i = machineDataItem.TrendFiles.Count - 1; i >= 0; i--)
			{
				RequestTimeIdentifier timeIdentifier = machineDataItem.TrendFiles.Keys[i];
				VdfTndBBFileInfoItem fileItem = machineDataItem.TrendFiles.Values[i];
				// если мы запросили полностью тренды, то нужно еще отобрать файлы обычных трендов
				// дл¤ отдельного осмотра машин по дополнительному времени осмотра, если он 
				// указан, иначе файлы попадают под критерии запроса трендов за все записанное время,
				// что не может быть согласовано с точностью хранения
				Astd3DataFileTypes fileType = fileItem.FileType;
				bool isFound = false;
				// Parameter-trend files need a strict overlap; other trend files also match when
				// the request begins exactly at the file's end.
				if (fileType == Astd3DataFileTypes.ftParamTrend)
				{
					// Example: for a file spanning 10:00 to 11:00 and a request from 11:00 to
					// 12:00, a parameter-trend file is skipped but an absolute-trend file is
					// taken.
					isFound = (requestTimeIdentifier.BeginTime < timeIdentifier.EndTime) && (requestTimeIdentifier.EndTime > timeIdentifier.BeginTime);
				}//if (fileType == Astd3DataFileTypes.ftParamTrend)
				else
				{
					isFound = (requestTimeIdentifier.BeginTime <= timeIdentifier.EndTime) && (requestTimeIdentifier.EndTime > timeIdentifier.BeginTime);
				}//else
				if (isFound)
				{
					SortedList<VdfFileParamIdentifier, long> currentFileParams = fileItem.Parameters;
					//
					// отбираем параметры, которые встречаются в файле 
					foreach (KeyValuePair<VdfFileParamIdentifier, long> item in currentFileParams)
					{
						VdfFileParamIdentifier curParamID = item.Key;
						long trendIndexes = item.Value;
						List<TndBBFileLink> currentFileLinks = null;
						// Parameters are merged across files by VdfFileParamIdentifier, so one
						// parameter may link into several files.
						isFound = allParams.TryGetValue(curParamID, out currentFileLinks);
						if (!isFound)
						{
							currentFileLinks = new List<TndBBFileLink>();
							allParams[curParamID] = currentFileLinks;
						}//if (!isFound)
						TndBBFileLink curFileLink = new TndBBFileLink();
						curFileLink.FileInfoItem = fileItem;
						// The file's long value is split into the trend index and the time-trend
						// index.
						VdfUtils.ParseInt64Key(trendIndexes, out curFileLink.TrendIndex, out curFileLink.TimeTrendIndex);
						currentFileLinks.Insert(0, curFileLink);
					}//foreach (KeyValuePair<VdfFileParamIdentifier, long> item in currentFileParams)
				}//if (isFound)
			}//for (int i = machineDataItem.TrendFiles.Count - 1; i >= 0; i--)
			//
			VdfParameterTrends parameterTrends = new VdfParameterTrends();
			parameterTrends.Initialize(this, machineDataItem.ShopID, machineDataItem.MachineNumber, VdfTrendTypes.Tnd);
			request = new TndRequestItem();
			request.BeginTime = requestTimeIdentifier.BeginTime;
			request.EndTime = requestTimeIdentifier.EndTime;
			request.Trends = new VdfTrends();
			request.Trends.Initialize(machineDataItem.ShopID, machineDataItem.MachineNumber, parameterTrends);
			// теперь заполним параметры запроса
			// первый проход
			foreach (KeyValuePair<VdfFileParamIdentifier, List<TndBBFileLink>> paramInfo in allParams)
			{
				VdfFileParamIdentifier fileParamIdentifier = paramInfo.Key;
				List<TndBBFileLink> fileLinks = paramInfo.Value;
				//
				TndRequestParamItem reqParamItem = new TndRequestParamItem();
				reqParamItem.VdfFileParamIdentifier = fileParamIdentifier;
				reqParamItem.Links = fileLinks;
				// The trend index equals the parameter's position in request.Parameters, which
				// OnLoadTrend uses to find the links.
				int paramIndex = request.Parameters.Count;
				// Every vibro parameter from a file is registered as owned by the wave spectrum.
				if (fileParamIdentifier.WordParamType == VdfWordParamTypes.Vibro)
				{
					parameterTrends.AddVibroParameterTrend(request,
															fileParamIdentifier.PointNumber,
															fileParamIdentifier.DirectionType,
															VdfParameterOwners.WaveSpectrum,
															fileParamIdentifier.ParameterProperties,
															paramIndex);
				}//if (fileParamIdentifier.WordParamType == VdfWordParamTypes.Vibro)
				else if (fileParamIdentifier.WordParamType == VdfWordParamTypes.Tacho)
				{
					parameterTrends.AddTachoParameterTrend(request,
															fileParamIdentifier.PointNumber,
															fileParamIdentifier.ParameterProperties,
															paramIndex);
				}//else if (fileParamIdentifier.WordParamType == VdfWordParamTypes.Tacho)
				else if (fileParamIdentifier.WordParamType == VdfWordParamTypes.Regime)
				{
					parameterTrends.AddRegimeParameterTrend(request,
															fileParamIdentifier.PointNumber,
															fileParamIdentifier.ParameterProperties,
															paramIndex);
				}//else if (fileParamIdentifier.WordParamType == VdfWordParamTypes.Regime)
				else
				{
					// это спец параметры огибающей (пики, кумены
					parameterTrends.AddCommonParameterTrend(request,
															fileParamIdentifier.ParameterProperties,
															paramIndex);
				}//else
				// 
				request.Parameters.Add(reqParamItem);
			}//foreach (KeyValuePair<VdfFileParamIdentifier, List<TndBBFileLink>> paramInfo in allParams)
		}//private void MakeNewTndRequest(MachineDataItem machineDataItem ...)
		//
		#endregion Функции создания описаний запрошенных трендов
		//
		#region Функции создания записей блэк-бокса
		//
		private void MakeBBoxItems(MachineDataItem machineDataItem,
								   RequestTimeIdentifier requestTimeIdentifier,
								   out List<BlackBoxItem> blackBoxItems)
		{
			blackBoxItems = new List<BlackBoxItem>();
			//
			if (!machineDataItem.fBlackBoxFileListCreated)
			{
				MakeTndBBFileListAndOpenFiles(machineDataItem.BlackBoxFileNames,
											  machineDataItem.BlackBoxFiles,
											  false,
											  machineDataItem.MachineModelInfo.OnlineDeviceVibroChannelLinks,
											  machineDataItem.MachineModelInfo.OnlineDeviceTachoChannelLinks,
											  machineDataItem.MachineModelInfo.OnlineDeviceSauChannelLinks);
				machineDataItem.fBlackBoxFileListCreated = true;
			}//if (!machineDataItem.fBlackBoxFileListCreated)
			//
			SortedList<VdfFileParamIdentifier, List<TndBBFileLink>> allParams = new SortedList<VdfFileParamIdentifier, List<TndBBFileLink>>();
			// Files are walked from the last key and items are inserted at the front, so the
			// result follows the file list's key order.
			for (int i = machineDataItem.BlackBoxFiles.Count - 1; i >= 0; i--)
			{
				RequestTimeIdentifier timeIdentifier = machineDataItem.BlackBoxFiles.Keys[i];
				VdfTndBBFileInfoItem fileItem = machineDataItem.BlackBoxFiles.Values[i];
				DateTime inspBeginTime = timeIdentifier.BeginTime;
				DateTime inspEndTime = timeIdentifier.EndTime;
				// Only the file's start time is tested, so a file that begins before the request
				// but reaches into it is not included.
				if ((inspBeginTime >= requestTimeIdentifier.BeginTime) && (inspBeginTime < requestTimeIdentifier.EndTime))
				{
					BlackBoxItem blackBoxItem = null;
					// A cached item for the same start time is reused instead of being rebuilt.
					bool isFound = machineDataItem.BlackBoxes.Requests.TryGetValue(inspBeginTime, out blackBoxItem);
					if (isFound)
					{
						blackBoxItems.Insert(0, blackBoxItem);
					}//if (isFound) 
					else
					{
						// создаем экземпл¤р означенного тренда запрошенного типа 
						VdfParameterTrends parameterTrends = new VdfParameterTrends();
						parameterTrends.Initialize(this, machineDataItem.ShopID, machineDataItem.MachineNumber, VdfTrendTypes.BBox);
						//
						blackBoxItem = new BlackBoxItem();
						blackBoxItem.BlackBox = new VdfBlackBox();
						// The step comes from the file item and is cast to int for the black box.
						blackBoxItem.BlackBox.Initialize(machineDataItem.ShopID, machineDataItem.MachineNumber, inspBeginTime, inspEndTime, (int)fileItem.Step, parameterTrends);
						// заполн¤ем параметры запроса
						SortedList<VdfFileParamIdentifier, long> currentFileParams = fileItem.Parameters;
						for (int j = 0; j < currentFileParams.Count; j++)
						{
							VdfFileParamIdentifier curParamID = currentFileParams.Keys[j];
							long trendIndexes = currentFileParams.Values[j];
							TndBBFileLink curFileLink = new TndBBFileLink();
							curFileLink.FileInfoItem = fileItem;
							VdfUtils.ParseInt64Key(trendIndexes, out curFileLink.TrendIndex, out curFileLink.TimeTrendIndex);
							BlackBoxParamItem reqParamItem = new BlackBoxParamItem();
							reqParamItem.VdfFileParamIdentifier = curParamID;
							reqParamItem.Link = curFileLink;
							// The index equals the position in blackBoxItem.Parameters, which
							// OnLoadBlackBoxTrend uses.
							int paramIndex = blackBoxItem.Parameters.Count;
							// The parameter is classified as vibro, tacho, regime or common the
							// same way as in MakeNewTndRequest.
							if (curParamID.WordParamType == VdfWordParamTypes.Vibro)
							{
								parameterTrends.AddVibroParameterTrend(blackBoxItem,
																		curParamID.PointNumber,
																		curParamID.DirectionType,
																		VdfParameterOwners.WaveSpectrum,
																		curParamID.ParameterProperties,
																		paramIndex);
							}//if (curParamID.WordParamType == VdfWordParamTypes.Vibro)
							else if (curParamID.WordParamType == VdfWordParamTypes.Tacho)
							{
								parameterTrends.AddTachoParameterTrend(blackBoxItem,
																		curParamID.PointNumber,
																		curParamID.ParameterProperties,
																		paramIndex);
							}//else if (curParamID.WordParamType == VdfWordParamTypes.Tacho)
							else if (curParamID.WordParamType == VdfWordParamTypes.Regime)
							{
								parameterTrends.AddRegimeParameterTrend(blackBoxItem,
																		curParamID.PointNumber,
																		curParamID.ParameterProperties,
																		paramIndex);
							}//else if (curParamID.WordParamType == VdfWordParamTypes.Regime)
							else
							{
								parameterTrends.AddCommonParameterTrend(blackBoxItem,
																		curParamID.ParameterProperties,
																		paramIndex);
							}//else
							//
							blackBoxItem.Parameters.Add(reqParamItem);
						}//for (int j = 0; j < currentFileParams.Count; j++)
						//
						blackBoxItems.Insert(0, blackBoxItem);
					}//else 
				}//if ((inspBeginTime >= requestTimeIdentifier.BeginTime) && (inspBeginTime < requestTimeIdentifier.EndTime))
			}//for (int i = machineDataItem.BlackBoxFiles.Count - 1; i >= 0; i--)
		}//private void MakeBBoxItems(MachineDataItem machineDataItem ...)
		//
		#endregion Функции создания записей блэк-бокса
		//
		#region Открытые функции
		/// <summary>
		/// »нициализаци¤ - вызываетс¤ один раз при каждом запуске сервиса
		/// </summary>
		/// <param name="transactConnection">уже созданное соединение</param>
		public bool InitializeRealMode(SQLTransactConnection transactConnection,
										  IFloatDataArrayFileManager waveDataManager,
										  string trendsFileDirectory,
										  string blackBoxFileDirectory)
		{
			// Order matters: machines first, then models, which attach to machines. Inspections
			// and file lists follow, and last the common setup, which builds script names from the
			// models.
			m_CalcMode = MachineFormulasCalcModes.Real;
			// The transaction connection is wrapped, and every later query goes through it.
			m_Connection = new FormulasSqlConnection(transactConnection);
			m_WaveDataManager = waveDataManager;
			m_TrendsDirectory = trendsFileDirectory;
			m_BlackBoxDirectory = blackBoxFileDirectory;
			//
			ReadMachines();
			ReadParameters();
			ReadInspections();
			ReadTndBBFiles();
			if (InitializeCommon() == false)
			{
				return false;
			}//if (...)
			//
			return true;
		}//public bool InitializeRealMode(...)
		//
		//
		protected void OnGetOldSyntaxDataObject(object sender, GetDataObjectEventArgs e, int pointNumber, int channelDirection)
		{
			string name = e.Name.ToUpper();
			// WAVPARAMS and ENVPARAMS are tested first because they also start with WAV and ENV.
			bool isWaveParamsObjectName = name.StartsWith(@"WAVPARAMS");
			bool isWaveObjectName = name.StartsWith(@"WAV") && (!isWaveParamsObjectName);
			bool isEnvParamsObjectName = name.StartsWith(@"ENVPARAMS");
			bool isEnvelopeObjectName = name.StartsWith(@"ENV") && (!isEnvParamsObjectName);
			bool isTachoObjectName = name.StartsWith(@"TACHO");
			bool isRegimeObjectName = name.StartsWith(@"REGIME") || name.StartsWith(@"PARAM");

			if (isWaveParamsObjectName)
			{
				WaveEnvelopeParameters waveParams = new WaveEnvelopeParameters();
				// The params object is built from the current inspection's parameters for the
				// given point, direction and owner. This branch never cancels the script.
				waveParams.Initialize(m_CalcMode, pointNumber, (DirectionTypes)channelDirection, VdfParameterOwners.WaveSpectrum, m_CurrentInspection.Parameters as VdfParameters);
				e.DataObject = waveParams;
			}//if (isWaveParamsObjectName)
			else if (isWaveObjectName)
			{
				// A missing wave cancels the script with the NoData reason and leaves e.DataObject
				// unset.
				VdfWave wave = (m_CurrentInspection.Waves as VdfWaves).GetWave(pointNumber, channelDirection) as VdfWave;
				if (wave != null)
				{
					// The script receives the channel object from the wave, not the VdfWave
					// itself.
					e.DataObject = wave.Data;
				}
				else
				{
					CancelCalculateFormula(@"CalcInspectionDataOperation_ScriptInterruptReason_NoData", e.Name);
				}
			}//else if (isWaveObjectName)
			else if (isEnvParamsObjectName)
			{
				WaveEnvelopeParameters envParams = new WaveEnvelopeParameters();
				envParams.Initialize(m_CalcMode, pointNumber, (DirectionTypes)channelDirection, VdfParameterOwners.EnvelopeSpectrum, m_CurrentInspection.Parameters as VdfParameters);
				e.DataObject = envParams;
			}//else if (isEnvParamsObjectName)
			else if (isEnvelopeObjectName)
			{
				VdfEnvelope envelope = (m_CurrentInspection.Envelopes as VdfEnvelopes).GetEnvelope(pointNumber, channelDirection) as VdfEnvelope;
				if (envelope != null)
				{
					e.DataObject = envelope.Data;
				}
				else
				{
					CancelCalculateFormula(@"CalcInspectionDataOperation_ScriptInterruptReason_NoData", e.Name);
				}
			}//else if (isEnvelopeObjectName)
			else if (isTachoObjectName)
			{
				// здесь нужно передавать скалятное значение
				VdfParameter parameter = (m_CurrentInspection.Parameters as VdfParameters).TachoParameter(pointNumber) as VdfParameter;
				// Validity 5 is the default placed in arrays where no value was stored, so such a
				// parameter counts as missing.
				if ((parameter != null) && ((parameter.Data as VdfParameterData).Validity != 5))
				{
					e.DataObject = new ScalarParameter((parameter.Data as VdfParameterData).ValueAsFloat);
				}
				else
				{
					CancelCalculateFormula(@"CalcInspectionDataOperation_ScriptInterruptReason_NoData", e.Name);
				}
			}//else if (isTachoObjectName)
			else if (isRegimeObjectName)
			{
				// здесь нужно передавать скалятное значение
				VdfParameter parameter = (m_CurrentInspection.Parameters as VdfParameters).RegimeParameter(pointNumber) as VdfParameter;
				if ((parameter != null) && ((parameter.Data as VdfParameterData).Validity != 5))
				{
					e.DataObject = new ScalarParameter((parameter.Data as VdfParameterData).ValueAsFloat);
				}
				else
				{
					CancelCalculateFormula(@"CalcInspectionDataOperation_ScriptInterruptReason_NoData", e.Name);
				}
			}//else if (isRegimeObjectName)
		}//protected void OnGetOldSyntaxDataObject(object sender, GetDataObjectEventArgs e, int pointNumber, int channelDirection)
		//
		//
		protected float[] OnFillUpWaveEnvelopeSamples(Guid machineID,
													  Guid pointID,
													  Guid channelSettingID,
													  Guid parameterSettingID,
													  Guid measurementID)
		{
			// The four IDs together with the measurement ID locate the sample array in the wave
			// data store.
			Zenledor.VDEDataArrayFilesManager.FileIdentifier paramID = new Zenledor.VDEDataArrayFilesManager.FileIdentifier();
			paramID.id1 = machineID;
			paramID.id2 = pointID;
			paramID.id3 = channelSettingID;
			paramID.id4 = parameterSettingID;
			// Callers compare the returned length with the expected sample count.
			return m_WaveDataManager.GetParameterData(paramID, measurementID);
		}//protected float[] OnFillUpWaveEnvelopeSamples(...)
		#endregion Открытые функции
		//
		#region Загрузка трендов и блэк-боксов
		//
		protected Zenledor.Astd3DataFiles.TrendTypes CheckTrendType(float[] valuesAsFloat,
																	 int[] valuesAsInt,
																	 byte[] valuesAsBool)
		{
			// Exactly one of the three arrays must be non-null; any other combination returns -1.
			TrendTypes trendDataType = TrendTypes.TrendTypeUndefined;
			if (valuesAsFloat != null && valuesAsInt == null && valuesAsBool == null)
			{
				trendDataType = TrendTypes.Float;
			}//if (valuesAsFloat != null && valuesAsInt == null && valuesAsBool == null)
			else if (valuesAsFloat == null && valuesAsInt != null && valuesAsBool == null)
			{
				trendDataType = TrendTypes.Int;
			}//else if (valuesAsFloat == null && valuesAsInt != null && valuesAsBool == null)
			else if (valuesAsFloat == null && valuesAsInt == null && valuesAsBool != null)
			{
				trendDataType = TrendTypes.Bool;
			}//else if (valuesAsFloat == null && valuesAsInt == null && valuesAsBool != null)
			return trendDataType;
		}//protected Zenledor.Astd3DataFiles.TrendTypes CheckTrendType(...)
		//
		//
		//
		private void OnLoadTrend(object context,
								 int paramIndex,
								 ref List<DateTime> times,
								 ref List<int> timesMSec,
								 ref List<float> valuesAsFloat,
								 ref List<int> valuesAsInt,
								 ref List<byte> valuesAsBool,
								 ref List<sbyte> states,
								 ref List<sbyte> validities)
		{
			// Only the value list matching the first file's type is created. The other two stay
			// null.
			times = new List<DateTime>();
			timesMSec = new List<int>();
			states = new List<sbyte>();
			validities = new List<sbyte>();
			//
			TndRequestItem mainRequestItem = context as TndRequestItem;
			TndRequestParamItem reqParamItem = mainRequestItem.Parameters[paramIndex];
			List<TndBBFileLink> fileLinks = reqParamItem.Links;
			// With no file links the value lists stay null and the time, state and validity lists
			// stay empty.
			bool firstCall = true;
			TrendTypes paramValueType = TrendTypes.TrendTypeUndefined;
			DateTime requestBeginTime = mainRequestItem.BeginTime;
			DateTime requestEndTime = mainRequestItem.EndTime;
			//
			for (int i = 0; i < fileLinks.Count; i++)
			{
				TndBBFileLink fileLinkItem = fileLinks[i];
				VdfTndBBFileInfoItem fileInfoItem = fileLinkItem.FileInfoItem;
				int trendIndex = fileLinkItem.TrendIndex;
				int timeTrendIndex = fileLinkItem.TimeTrendIndex;

				// read data for current params
				DateTime[] newTimes = null;
				int[] newMSecond = null;
				float[] newValuesAsFloat = null;
				int[] newValuesAsInt = null;
				byte[] newValuesAsBool = null;
				sbyte[] newStates = null;
				sbyte[] newValidities = null;
				// Each file is asked only for samples in the request range. The links are in time
				// order, so appending keeps the lists ordered.
				fileInfoItem.GetTrendData(trendIndex, timeTrendIndex,
										  requestBeginTime, requestEndTime,
										  ref newTimes,
										  ref newMSecond,
										  ref newValuesAsFloat,
										  ref newValuesAsInt,
										  ref newValuesAsBool,
										  ref newStates,
										  ref newValidities);
				if (firstCall)
				{
					firstCall = false;
					//
					// determine parameters type
					paramValueType = CheckTrendType(newValuesAsFloat, newValuesAsInt, newValuesAsBool);
					if (paramValueType == TrendTypes.Float)
					{
						valuesAsFloat = new List<float>();
					}//if (paramValueType == TrendTypes.Float)
					else if (paramValueType == TrendTypes.Int)
					{
						valuesAsInt = new List<int>();
					}//else if (paramValueType == TrendTypes.Int)
					else if (paramValueType == TrendTypes.Bool)
					{
						valuesAsBool = new List<byte>();
					}//else if (paramValueType == TrendTypes.Bool)
				}//if (firstCall)
				else
				{
					// Every later file must report the same value type as the first. A mismatch
					// throws VDSrvException.
					TrendTypes curTypee = CheckTrendType(newValuesAsFloat, newValuesAsInt, newValuesAsBool);
					if (curTypee != paramValueType)
					{
						throw new VDEFacade.VDSrvException(new Exception("Trend parameter types are mismatch"));
					}//if (curTypee != paramValueType)
				}//else
				//
				times.AddRange(newTimes);
				timesMSec.AddRange(newMSecond);
				if (paramValueType == TrendTypes.Float)
				{
					valuesAsFloat.AddRange(newValuesAsFloat);
				}//if (paramValueType == TrendTypes.Float)
				if (paramValueType == TrendTypes.Int)
				{
					valuesAsInt.AddRange(newValuesAsInt);
				}//if (paramValueType == TrendTypes.Int)
				if (paramValueType == TrendTypes.Bool)
				{
					valuesAsBool.AddRange(newValuesAsBool);
				}//if (paramValueType == TrendTypes.Bool)
				states.AddRange(newStates);
				validities.AddRange(newValidities);
			}//for (int i = 0; i < fileLinks.Count; i++)
		}//private void OnLoadTrend(object context, int paramIndex, ...)
		//
		private void OnLoadBlackBoxTrend(object context,
										 int paramIndex,
										 ref List<DateTime> times,
										 ref List<int> timesMSec,
										 ref List<float> valuesAsFloat,
										 ref List<int> valuesAsInt,
										 ref List<byte> valuesAsBool,
										 ref List<sbyte> states,
										 ref List<sbyte> validities)
		{
			// A black-box parameter has one file link, and its whole stored trend is read with no
			// time filter.
			times = new List<DateTime>();
			timesMSec = new List<int>();
			states = new List<sbyte>();
			validities = new List<sbyte>();
			//
			BlackBoxItem mainRequestItem = context as BlackBoxItem;
			BlackBoxParamItem reqParamItem = mainRequestItem.Parameters[paramIndex];
			VdfTndBBFileInfoItem fileInfoItem = reqParamItem.Link.FileInfoItem;
			int trendIndex = reqParamItem.Link.TrendIndex;
			int timeTrendIndex = reqParamItem.Link.TimeTrendIndex;
			//
			// read data for current params
			DateTime[] newTimes = null;
			int[] newMSecond = null;
			float[] newValuesAsFloat = null;
			int[] newValuesAsInt = null;
			byte[] newValuesAsBool = null;
			sbyte[] newStates = null;
			sbyte[] newValidities = null;
			fileInfoItem.GetAllTrendData(trendIndex, timeTrendIndex,
										 ref newTimes,
										 ref newMSecond,
										 ref newValuesAsFloat,
										 ref newValuesAsInt,
										 ref newValuesAsBool,
										 ref newStates,
										 ref newValidities);
			// The type decides which single value list is created. An undefined type leaves all
			// three null.
			TrendTypes paramValueType = CheckTrendType(newValuesAsFloat, newValuesAsInt, newValuesAsBool);
			//
			times.AddRange(newTimes);
			timesMSec.AddRange(newMSecond);
			if (paramValueType == TrendTypes.Float)
			{
				valuesAsFloat = new List<float>();
				valuesAsFloat.AddRange(newValuesAsFloat);
			}//if (paramValueType == TrendTypes.Float)
			else if (paramValueType == TrendTypes.Int)
			{
				valuesAsInt = new List<int>();
				valuesAsInt.AddRange(newValuesAsInt);
			}//else if (paramValueType == TrendTypes.Int)
			else if (paramValueType == TrendTypes.Bool)
			{
				valuesAsBool = new List<byte>();
				valuesAsBool.AddRange(newValuesAsBool);
			}//else if (paramValueType == TrendTypes.Bool)
			states.AddRange(newStates);
			validities.AddRange(newValidities);
		}//private void OnLoadBlackBoxTrend(object context, int paramIndex, ...)
		//
		#endregion Загрузка трендов и блэк-боксов
		//
        #region Открытые методы
        /// <summary>
        /// »нициализаци¤ - вызываетс¤ один раз при каждом запуске сервиса
        /// </summary>
        /// <param name="sqlConnection">уже созданное соединение</param>
		public bool InitializeTestMode(SqlConnection sqlConnection)
		{
			// Test mode builds generated data and uses the connection only for the notation and
			// direction symbols.
			m_CalcMode = MachineFormulasCalcModes.Test;
			m_Connection = new FormulasSqlConnection(sqlConnection);
			//
			MakeTestCalcData();
			// The test data must exist before InitializeCommon, which builds script names from the
			// test model.
			if (InitializeCommon() == false)
			{
				return false;
			}//if (...)
			//
			return true;
		}//public bool InitializeTestMode(SqlConnection sqlConnection)
		//
		#endregion Открытые методы
		//
		#region Тестирование модуля расчета
		//
		private void AddTestVibroParameters(SortedList<Guid, ParameterInfoItem> parameters,
											ref int arcTrendsArrayIndex)
		{
			// Adds five fixed parameters and advances the index counter by five. They are a peak
			// value, an RMS in the 1000-2000 band, a harmonic RMS, a subharmonic RMS, and a
			// remaining-band RMS that excludes the two harmonic bands.
			ParameterInfoItem parameterInfoItem = null;
			//
			// Vibro 1
			parameterInfoItem = new ParameterInfoItem();
			// Parameter settings get new GUIDs, so the list's GUID order differs from both
			// creation order and index order.
			parameterInfoItem.ParameterSettingID = Guid.NewGuid();
			parameterInfoItem.ArcTrendsArrayIndex = arcTrendsArrayIndex++;
			parameterInfoItem.Properties = new VdfParameterProperties();
			parameterInfoItem.Properties.Initialize(TagConverter.Invalid_Tag_Value,
													  @"Vibro 1",
													  UnitTypes.Mm,
													  true,
                                                      SignalTypes.Wave,
                                                      ValueTypes.AbsoluteMax,   // peak
													  BandTypes.UnDefined,
													  0,
													  0,
													  0,
													  0,
													  false,
													  true);
			parameters[parameterInfoItem.ParameterSettingID] = parameterInfoItem;
			//
			// Vibro 2
			parameterInfoItem = new ParameterInfoItem();
			parameterInfoItem.ParameterSettingID = Guid.NewGuid();
			parameterInfoItem.ArcTrendsArrayIndex = arcTrendsArrayIndex++;
			parameterInfoItem.Properties = new VdfParameterProperties();
			parameterInfoItem.Properties.Initialize(TagConverter.Invalid_Tag_Value,
													  @"Vibro 2",
													  UnitTypes.Mm,
													  true,
                                                      SignalTypes.Wave,
                                                      ValueTypes.Rms,
													  BandTypes.Simple,
													  1000,
													  2000,
													  0,
													  0,
													  false,
													  true);
			parameters[parameterInfoItem.ParameterSettingID] = parameterInfoItem;
			//
			// Vibro 3
			parameterInfoItem = new ParameterInfoItem();
			parameterInfoItem.ParameterSettingID = Guid.NewGuid();
			parameterInfoItem.ArcTrendsArrayIndex = arcTrendsArrayIndex++;
			parameterInfoItem.Properties = new VdfParameterProperties();
			parameterInfoItem.Properties.Initialize(TagConverter.Invalid_Tag_Value,
													  @"Vibro 3",
													  UnitTypes.Mm,
													  true,
                                                      SignalTypes.Wave,
                                                      ValueTypes.Rms,
													  BandTypes.Harmonic,
													  5,
													  5,
													  1,
                                                      1f,					// koeff
													  false,
													  true);
			parameters[parameterInfoItem.ParameterSettingID] = parameterInfoItem;
			// Vibro 3's properties, kept as the first exclusion of Vibro 5.
			VdfParameterProperties parameter1Properties = parameterInfoItem.Properties;
			//
			// Vibro 4
			parameterInfoItem = new ParameterInfoItem();
			parameterInfoItem.ParameterSettingID = Guid.NewGuid();
			parameterInfoItem.ArcTrendsArrayIndex = arcTrendsArrayIndex++;
			parameterInfoItem.Properties = new VdfParameterProperties();
			parameterInfoItem.Properties.Initialize(TagConverter.Invalid_Tag_Value,
													  @"Vibro 4",
													  UnitTypes.Mm,
													  true,
                                                      SignalTypes.Wave,
                                                      ValueTypes.Rms,
													  BandTypes.Subharmonic,
													  6.25f,
													  6.25f,
													  2,
                                                      0.5f,					// koeff
													  false,
													  true);
			parameters[parameterInfoItem.ParameterSettingID] = parameterInfoItem;
			// Vibro 4's properties, kept as the second exclusion of Vibro 5.
			VdfParameterProperties parameter2Properties = parameterInfoItem.Properties;
			//
			// Vibro 5
			parameterInfoItem = new ParameterInfoItem();
			parameterInfoItem.ParameterSettingID = Guid.NewGuid();
			parameterInfoItem.ArcTrendsArrayIndex = arcTrendsArrayIndex++;
			parameterInfoItem.Properties = new VdfParameterProperties();
			parameterInfoItem.Properties.Initialize(TagConverter.Invalid_Tag_Value,
													  @"Vibro 5",
													  UnitTypes.Mm,
													  true,
													  SignalTypes.Wave,
													  ValueTypes.Rms,
													  BandTypes.RemRelRotation,
													  5000,
													  7000,
													  0,
													  0,
													  false,
													  true);
			parameterInfoItem.Properties.AddExcludedBand(parameter1Properties);
			parameterInfoItem.Properties.AddExcludedBand(parameter2Properties);
			parameters[parameterInfoItem.ParameterSettingID] = parameterInfoItem;
		}//private void AddTestVibroParameters(...)
		//
		//
		private void MakeTestMachineModelInfo(MachineDataItem machineDataItem)
		{
			// One counter numbers every parameter of the model. Each channel gets five wave and
			// five envelope parameters, then come five tacho and two regime parameters. With three
			// channels that is 3 * 10 + 5 + 2 = 37 indices, 0 to 36.
			int arcTrendsArrayIndex = 0;
			MachineModelInfo machineModelInfo = new MachineModelInfo();
			machineDataItem.MachineModelInfo = machineModelInfo;
			//
			SortedDictionary<int, string> directionTypeSymbols = GetDirectionTypeSymbols();
			// создаем три виброканала
			for (int i = 0; i < VIBRO_CHANNEL_COUNT; i++)
			{
				int pointNumber = i + 1;
				// Directions cycle vertical, horizontal, axial by channel index.
				DirectionTypes directionType = i % 3 == 0 ? DirectionTypes.Vert : i % 3 == 1 ? DirectionTypes.Horiz : DirectionTypes.Axial;
				long machineKey = VdfUtils.MakeInt64Key(pointNumber, (int)directionType);
				// The first channel's point and direction become the fallback for unmatched test
				// names.
				if (i == 0)
				{
					m_FirstVibroPointNumber = pointNumber;
					m_FirstChannelDirection = directionType;
				}
				VibroChannelInfoItem vibroChannelItem = new VibroChannelInfoItem();
				machineModelInfo.VibroChannels[machineKey] = vibroChannelItem;
				//
				vibroChannelItem.PointID = Guid.NewGuid();
				vibroChannelItem.PointSettingID = Guid.NewGuid();
				vibroChannelItem.ChannelSettingID = Guid.NewGuid();
				vibroChannelItem.PointNumber = pointNumber;
				vibroChannelItem.ChannelDirection = directionType;
				// If the direction is missing from TDIRECTION_TYPES, the symbol is left null.
				directionTypeSymbols.TryGetValue((int)vibroChannelItem.ChannelDirection, out vibroChannelItem.DirectionTypeSymbol);
				//
				//
				VdfSpectrumProperties spectrumProperties = new VdfSpectrumProperties();
				// One spectrum setting, 10 to 4000 Hz with 3200 lines and a Hann window, is shared
				// by the channel's wave and envelope.
				spectrumProperties.Initialize(UnitTypes.Mm,
											  ValueTypes.Complex,
											  2,
											  SyncTypes.Off,
											  AverageTypes.Exponential,
											  10,
											  4000,
											  3200,
											  0,
											  WindowTypes.Hann);
				WaveInfoItem waveInfoItem = new WaveInfoItem();
				waveInfoItem.PointSettingID = vibroChannelItem.PointSettingID;
				waveInfoItem.ParameterSettingID = Guid.NewGuid();
				waveInfoItem.Properties = new VdfWaveProperties();
				// The wave covers 0 to 8000 Hz with dt = 1 / (2.56 * 8000), about 4.88e-5 s.
				// SAMPLES_COUNT samples therefore span 16384 / 20480 = 0.8 s.
				waveInfoItem.Properties.Initialize(UnitTypes.Mm,
												   0,
												   1,
												   SyncTypes.Off,
												   AverageTypes.Exponential,
												   1.0f / (2.56f * 8000.0f),
												   0,
												   8000,
												   SAMPLES_COUNT,
												   spectrumProperties);
				vibroChannelItem.WaveInfoItem = waveInfoItem;
				AddTestVibroParameters(vibroChannelItem.WaveParameters, ref arcTrendsArrayIndex);
				//
				EnvelopeInfoItem envelopeInfoItem = new EnvelopeInfoItem();
				envelopeInfoItem.PointSettingID = vibroChannelItem.PointSettingID;
				envelopeInfoItem.ParameterSettingID = Guid.NewGuid();
				envelopeInfoItem.Properties = new VdfEnvelopeProperties();
				// The envelope uses the same band and length. The zero after the average type is
				// the post-detect argument, as in ReadParameters.
				envelopeInfoItem.Properties.Initialize(UnitTypes.Mm,
													   0,
													   1,
													   SyncTypes.Off,
													   AverageTypes.Exponential,
													   0,
													   0,
													   8000,
													   SAMPLES_COUNT,
													   spectrumProperties);
				vibroChannelItem.EnvelopeInfoItem = envelopeInfoItem;
				AddTestVibroParameters(vibroChannelItem.EnvelopeParameters, ref arcTrendsArrayIndex);
			}//for (int i = 0; i < VIBRO_CHANNEL_COUNT; i++) 
			//
			// создаем пять тахоканала
			for (int i = 0; i < TACHO_CHANNEL_COUNT; i++)
			{
				TachoParameterInfoItem paramInfo = new TachoParameterInfoItem();
				paramInfo.PointID = Guid.NewGuid();
				paramInfo.ChannelSettingID = Guid.NewGuid();
				paramInfo.PointSettingID = Guid.NewGuid();
				paramInfo.PointNumber = i + 1;
				paramInfo.ParameterSettingID = Guid.NewGuid();
				paramInfo.ArcTrendsArrayIndex = arcTrendsArrayIndex++;
				paramInfo.Properties = new VdfParameterProperties();
                paramInfo.Properties.Initialize(TagConverter.Invalid_Tag_Value,
													 string.Format(@"Tacho {0}", i + 1),
													 UnitTypes.Hz,
													 false,
                                                     SignalTypes.Tacho,
                                                     ValueTypes.Undefined,
                                                     BandTypes.UnDefined,
                                                     0,
													 0,
													 0,
													 0,
													 false,
													 true);
				machineModelInfo.TachoParameters[paramInfo.PointNumber] = paramInfo;
				if (i == 0)
				{
					m_FirstTachoPointNumber = paramInfo.PointNumber;
				}//if (i == 0)
			}//for (int i = 0; i < TACHO_CHANNEL_COUNT; i++)
			//
			// создаем два САУ-параметра
			for (int i = 0; i < REGIME_CHANNEL_COUNT; i++)
			{
				RegimeParameterInfoItem paramInfo = new RegimeParameterInfoItem();
				paramInfo.PointID = Guid.NewGuid();
				paramInfo.ChannelSettingID = Guid.NewGuid();
				paramInfo.PointSettingID = Guid.NewGuid();
				paramInfo.PointNumber = i + 1;
                paramInfo.ParameterSettingID = Guid.NewGuid();
				paramInfo.ArcTrendsArrayIndex = arcTrendsArrayIndex++;
				paramInfo.Properties = new VdfParameterProperties();
                paramInfo.Properties.Initialize(TagConverter.Invalid_Tag_Value,
													 string.Format(@"Regime {0}", i + 1),
													 UnitTypes.Ku,
                                                     false,
                                                     SignalTypes.Regime,
                                                     ValueTypes.Undefined,
                                                     BandTypes.UnDefined,
													 0,
													 0,
													 0,
													 0,
													 false,
													 true);
				machineModelInfo.RegimeParameters[paramInfo.PointNumber] = paramInfo;
				if (i == 0)
				{
					m_FirstRegimePointNumber = paramInfo.PointNumber;
				}//if (i == 0)
			}//for (int i = 0; i < REGIME_CHANNEL_COUNT; i++)
		}//private void MakeTestMachineModelInfo(MachineDataItem machineDataItem)
		//
		//
		private void MakeTestAllParametersList(MachineDataItem machineDataItem)
		{
			// Visits the channels in key order, wave before envelope, then the tacho and regime
			// parameters. Only the list's count is used to size the arrays.
			m_AllParameters.Clear();
			foreach (VibroChannelInfoItem vibroChannelInfo in machineDataItem.MachineModelInfo.VibroChannels.Values)
			{
				m_AllParameters.AddRange(vibroChannelInfo.WaveParameters.Values);
				m_AllParameters.AddRange(vibroChannelInfo.EnvelopeParameters.Values);
			}//foreach (VibroChannelInfoItem vibroChannelInfo in machineDataItem.MachineModelInfo.VibroChannels.Values)
			//
			foreach (TachoParameterInfoItem paramInfo in machineDataItem.MachineModelInfo.TachoParameters.Values)
			{
				m_AllParameters.Add(paramInfo);
			}//foreach (TachoParameterInfoItem paramInfo in machineDataItem.MachineModelInfo.TachoParameters.Values)
			//
			foreach (RegimeParameterInfoItem paramInfo in machineDataItem.MachineModelInfo.RegimeParameters.Values)
			{
				m_AllParameters.Add(paramInfo);
			}//foreach (RegimeParameterInfoItem paramInfo in machineDataItem.MachineModelInfo.RegimeParameters.Values)
		}//private void MakeTestAllParametersList(MachineDataItem machineDataItem)
		//
		//
		private void MakeTestInspectionData(MachineDataItem machineDataItem)
		{
			// Makes INSPECTION_COUNT daily inspections that end today at midnight, each 100 ms
			// long, with a wave and an envelope on every channel.
			DateTime[] testTimes = new DateTime[INSPECTION_COUNT];
			//
			// создаем 10 осмотров с волнами по всем каналам
			for (int i = 0; i < INSPECTION_COUNT; i++)
			{
				VdfInspection newInspection = new VdfInspection();
				InspectionDataItem newInspectionDataItem = new InspectionDataItem();
				//
				DateTime localStartTime = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day) - new TimeSpan(INSPECTION_COUNT - i - 1, 0, 0, 0);
				DateTime localEndTime = localStartTime + new TimeSpan(0, 0, 0, 0, 100);
				newInspection.Initialize(this,
										 newInspectionDataItem,
										 machineDataItem.ShopID,
										 machineDataItem.MachineNumber,
										 localStartTime,
										 localEndTime,
										 (MachineRegimeTypes)0);
				newInspectionDataItem.MachineDataItem = machineDataItem;
				newInspectionDataItem.MachineEventID = Guid.NewGuid();
				newInspectionDataItem.Inspection = newInspection;
				// The index equals the loop counter because every start time is a new key.
				newInspectionDataItem.ArcTrendsArrayIndex = machineDataItem.Inspections.Inspections.Count;
				machineDataItem.Inspections.Inspections[localStartTime] = newInspectionDataItem;
				//
				testTimes[i] = localStartTime;
				foreach (VibroChannelInfoItem vibroChannelInfo in machineDataItem.MachineModelInfo.VibroChannels.Values)
				{
					long popIdDirID = VdfUtils.MakeInt64Key(vibroChannelInfo.PointNumber, (int)vibroChannelInfo.ChannelDirection);
					// волна
					WaveDataItem waveDataItem = new WaveDataItem();
					waveDataItem.InspectionDataItem = newInspectionDataItem;
					waveDataItem.PointNumber = vibroChannelInfo.PointNumber;
					waveDataItem.ChannelDirection = vibroChannelInfo.ChannelDirection;
					waveDataItem.MeasurementID = Guid.NewGuid();
					waveDataItem.Data = null;
					// Validity 0 is stored for every generated measurement.
					waveDataItem.Validity = 0;
					newInspectionDataItem.Waves[popIdDirID] = waveDataItem;
					// огибающая
					EnvelopeDataItem envelopeDataItem = new EnvelopeDataItem();
					envelopeDataItem.InspectionDataItem = newInspectionDataItem;
					envelopeDataItem.PointNumber = vibroChannelInfo.PointNumber;
					envelopeDataItem.ChannelDirection = vibroChannelInfo.ChannelDirection;
					envelopeDataItem.MeasurementID = Guid.NewGuid();
					envelopeDataItem.Data = null;
					envelopeDataItem.Validity = 0;
					newInspectionDataItem.Envelopes[popIdDirID] = envelopeDataItem;
				}//foreach (VibroChannelInfoItem vibroChannelInfo in machineDataItem.MachineModelInfo.VibroChannels.Values)
			}//for (int i = 0; i < INSPECTION_COUNT; i++) 
			//
			machineDataItem.ArcTrends.Times = new DateTime[INSPECTION_COUNT];
			machineDataItem.ArcTrends.Data = new ArcTrendParamData[m_AllParameters.Count];
			for (int i = 0; i < m_AllParameters.Count; i++)
			{
				machineDataItem.ArcTrends.Data[i] = new ArcTrendParamData();
				machineDataItem.ArcTrends.Data[i].Values = new float[INSPECTION_COUNT];
				machineDataItem.ArcTrends.Data[i].States = new sbyte[INSPECTION_COUNT];
				machineDataItem.ArcTrends.Data[i].Validities = new sbyte[INSPECTION_COUNT];
			}//for (int i = 0; i < m_AllParameters.Count; i++)
			//
			for (int i = 0; i < INSPECTION_COUNT; i++)
			{
				machineDataItem.ArcTrends.Times[i] = testTimes[i];
				for (int j = 0; j < m_AllParameters.Count; j++)
				{
					// Each parameter's value equals its array index, so a script result shows
					// which parameter it read.
					machineDataItem.ArcTrends.Data[j].Values[i] = j;
					machineDataItem.ArcTrends.Data[j].States[i] = Convert.ToSByte(EventStatusTypes.Passive);
					machineDataItem.ArcTrends.Data[j].Validities[i] = Convert.ToSByte(ValidityDataTypes.Good);
				}//for (int j = 0; j < m_AllParameters.Count; j++)
			}//for (int i = 0; i < INSPECTION_COUNT; i++)
			machineDataItem.fInspParametersLoaded = true;
			// The last inspection is the latest, at today's midnight. Its ID is exposed through
			// LastInspectionGuid so a test caller can pass it to BeginCalculateFormula.
			m_LastInspectionTime = testTimes[testTimes.Length - 1];
			m_LastInspectionGuid = machineDataItem.Inspections.Inspections[m_LastInspectionTime].MachineEventID;
		}//private void MakeTestInspectionData(MachineDataItem machineDataItem)
		//
		//
		private void MakeTestTndBBData(MachineDataItem machineDataItem)
		{
			// Both spans end on the last inspection's date and reach back TRENDS_DAY_COUNT - 1 and
			// BBOX_DAY_COUNT - 1 days, for example D minus 4 to D.
			m_TndMaxTime = new DateTime(m_LastInspectionTime.Year, m_LastInspectionTime.Month, m_LastInspectionTime.Day);
			m_TndMinTime = m_TndMaxTime - new TimeSpan(TRENDS_DAY_COUNT - 1, 0, 0, 0);
			m_BBMaxTime = new DateTime(m_LastInspectionTime.Year, m_LastInspectionTime.Month, m_LastInspectionTime.Day);
			m_BBMinTime = m_BBMaxTime - new TimeSpan(BBOX_DAY_COUNT - 1, 0, 0, 0);
			for (int i = 0; i < BBOX_DAY_COUNT; i++)
			{
				DateTime curDate = m_BBMinTime + new TimeSpan(i, 0, 0, 0);
				DateTime eventEndTime = curDate + new TimeSpan(0, 0, 0, 0, ((BBOX_RECORD_COUNT - 1) * BBOX_STEP));
				// создаем экземпл¤р означенного тренда запрошенного типа 
				VdfParameterTrends parameterTrends = new VdfParameterTrends();
				parameterTrends.Initialize(this, machineDataItem.ShopID, machineDataItem.MachineNumber, VdfTrendTypes.BBox);
				BlackBoxItem blackBoxItem = new BlackBoxItem();
				blackBoxItem.BlackBox = new VdfBlackBox();
				blackBoxItem.BlackBox.Initialize(machineDataItem.ShopID, machineDataItem.MachineNumber, curDate, eventEndTime, BBOX_STEP, parameterTrends);
                // Every model parameter gets a trend in each box, numbered in the order
                // FillUpTndBBParameterTrends visits them.
                FillUpTndBBParameterTrends(machineDataItem, blackBoxItem, parameterTrends);
                // Stored by the day's midnight, which is the key MakeTestBBoxItems filters on.
                machineDataItem.BlackBoxes.Requests[curDate] = blackBoxItem;
			}//for (int i = 0; i < BBOX_DAY_COUNT; i++)
		}//private void MakeTestTndBBData(MachineDataItem machineDataItem)
		//
		//
		protected void MakeTestCalcData()
		{
			// Builds the single test machine. The calls run in dependency order: the model, then
			// the parameter list, then inspections, which size arrays from the list. Last come
			// trends and black boxes, which read the last inspection time.
			MachineDataItem machineDataItem = new MachineDataItem();
			machineDataItem.MachineID = Guid.NewGuid();
			machineDataItem.MachineModelID = Guid.NewGuid();
			machineDataItem.ShopID = SHOP_ID;
			machineDataItem.MachineNumber = MACHINE_NUMBER;
			m_MachineData[VdfUtils.MakeInt64Key(SHOP_ID, MACHINE_NUMBER)] = machineDataItem;
			//
			MakeTestMachineModelInfo(machineDataItem);
			MakeTestAllParametersList(machineDataItem);
			MakeTestInspectionData(machineDataItem);
			MakeTestTndBBData(machineDataItem);
		}//protected void MakeTestCalcData()
		//
		//
		protected void OnGetTestOldSyntaxDataObject(object sender, GetDataObjectEventArgs e, int pointNumber, int channelDirection)
		{
			string name = e.Name.ToUpper();
			bool isWaveParamsObjectName = name.StartsWith(@"WAVPARAMS");
			bool isWaveObjectName = name.StartsWith(@"WAV") && (!isWaveParamsObjectName);
			bool isEnvParamsObjectName = name.StartsWith(@"ENVPARAMS");
			bool isEnvelopeObjectName = name.StartsWith(@"ENV") && (!isEnvParamsObjectName);
			bool isTachoObjectName = name.StartsWith(@"TACHO");
			bool isRegimeObjectName = name.StartsWith(@"REGIME") || name.StartsWith(@"PARAM");

			// Unlike the real-mode handler, a missing channel is replaced by the first channel of
			// its kind instead of cancelling the script.
			if (isWaveObjectName || isEnvelopeObjectName || isWaveParamsObjectName || isEnvParamsObjectName)
			{
				// проверим, такой канал есть в машине или нет
				if (m_CurrentMachineItem.MachineModelInfo.VibroChannels.ContainsKey(VdfUtils.MakeInt64Key(pointNumber, channelDirection)) == false)
				{
					// нету такого, нужно передавать параметры первого по точке канала из модели
					pointNumber = m_FirstVibroPointNumber;
					channelDirection = (int)m_FirstChannelDirection;
				}
				if (isWaveParamsObjectName)
				{
					WaveEnvelopeParameters waveParams = new WaveEnvelopeParameters();
					waveParams.Initialize(m_CalcMode, pointNumber, (DirectionTypes)channelDirection, VdfParameterOwners.WaveSpectrum, m_CurrentInspection.Parameters as VdfParameters);
					e.DataObject = waveParams;
				}//if (isWaveParamsObjectName)
				else if (isWaveObjectName)
				{
					// Every generated inspection has a wave and an envelope on each channel, so
					// the fallback channel always finds one.
					VdfWave wave = (m_CurrentInspection.Waves as VdfWaves).GetWave(pointNumber, channelDirection) as VdfWave;
					e.DataObject = wave.Data;
				}//if (isWaveObjectName)
				else if (isEnvParamsObjectName)
				{
					WaveEnvelopeParameters envParams = new WaveEnvelopeParameters();
					envParams.Initialize(m_CalcMode, pointNumber, (DirectionTypes)channelDirection, VdfParameterOwners.EnvelopeSpectrum, m_CurrentInspection.Parameters as VdfParameters);
					e.DataObject = envParams;
				}//if (isEnvParamsObjectName)
				else if (isEnvelopeObjectName)
				{
					VdfEnvelope envelope = (m_CurrentInspection.Envelopes as VdfEnvelopes).GetEnvelope(pointNumber, channelDirection) as VdfEnvelope;
					e.DataObject = envelope.Data;
				}//if (isEnvelopeObjectName)
			}//if (isWaveObjectName || isEnvelopeObjectName || isWaveParamsObjectName || isEnvParamsObjectName)
			else if (isTachoObjectName)
			{
				// проверим, такой канал есть в машине или нет
				if (m_CurrentMachineItem.MachineModelInfo.TachoParameters.ContainsKey(pointNumber) == false)
				{
					// нету такого, нужно передавать параметры первого по точке канала из модели
					pointNumber = m_FirstTachoPointNumber;
				}
				//
				// здесь нужно передавать скалятное значение
				VdfParameter parameter = (m_CurrentInspection.Parameters as VdfParameters).TachoParameter(pointNumber) as VdfParameter;
				e.DataObject = new ScalarParameter((parameter.Data as VdfParameterData).ValueAsFloat);
			}//else if (isTachoObjectName)
			else if (isRegimeObjectName)
			{
				// проверим, такой канал есть в машине или нет
				if (m_CurrentMachineItem.MachineModelInfo.RegimeParameters.ContainsKey(pointNumber) == false)
				{
					// нету такого, нужно передавать параметры первого по точке канала из модели
					pointNumber = m_FirstRegimePointNumber;
				}
				//
				// здесь нужно передавать скалятное значение
				VdfParameter parameter = (m_CurrentInspection.Parameters as VdfParameters).RegimeParameter(pointNumber) as VdfParameter;
				e.DataObject = new ScalarParameter((parameter.Data as VdfParameterData).ValueAsFloat);
			}//else if (isRegimeObjectName)
		}//protected void OnGetTestOldSyntaxDataObject(object sender, GetDataObjectEventArgs e, int pointNumber, int channelDirection)
        //
        //
        private void FillUpTndBBParameterTrends(MachineDataItem machineDataItem, object context, VdfParameterTrends parameterTrends)
        {
            // Numbers trends 0, 1, 2 and so on in visiting order. The test loaders turn this index
            // into each trend's sample value.
            int paramIndex = 0;
            foreach (VibroChannelInfoItem vibroChannelInfo in machineDataItem.MachineModelInfo.VibroChannels.Values)
            {
                foreach (ParameterInfoItem paramProperties in vibroChannelInfo.WaveParameters.Values)
                {
                    parameterTrends.AddVibroParameterTrend(context,
															vibroChannelInfo.PointNumber,
															vibroChannelInfo.ChannelDirection,
															VdfParameterOwners.WaveSpectrum,
															paramProperties.Properties,
															paramIndex++);
                }//foreach (ParameterInfoItem paramProperties in vibroChannelInfo.WaveParameters.Values)
                foreach (ParameterInfoItem paramProperties in vibroChannelInfo.EnvelopeParameters.Values)
                {
                    parameterTrends.AddVibroParameterTrend(context,
															vibroChannelInfo.PointNumber,
															vibroChannelInfo.ChannelDirection,
															VdfParameterOwners.EnvelopeSpectrum,
															paramProperties.Properties,
															paramIndex++);
                }//foreach (ParameterInfoItem paramProperties in vibroChannelInfo.EnvelopeParameters.Values)
            }//foreach (VibroChannelInfoItem vibroChannelInfo in machineDataItem.MachineModelInfo.VibroChannels.Values)
            foreach (TachoParameterInfoItem paramInfo in machineDataItem.MachineModelInfo.TachoParameters.Values)
            {
                parameterTrends.AddTachoParameterTrend(context,
														paramInfo.PointNumber,
														paramInfo.Properties,
														paramIndex++);
            }//foreach (TachoParameterInfoItem paramInfo in machineDataItem.MachineModelInfo.TachoParameters.Values)
            foreach (RegimeParameterInfoItem paramInfo in machineDataItem.MachineModelInfo.RegimeParameters.Values)
            {
                parameterTrends.AddRegimeParameterTrend(context,
														paramInfo.PointNumber,
														paramInfo.Properties,
														paramIndex++);
            }//foreach (RegimeParameterInfoItem paramInfo in machineDataItem.MachineModelInfo.RegimeParameters.Values)
        }//private void FillUpTndBBParameterTrends(MachineDataItem machineDataItem, object context, VdfParameterTrends parameterTrends)
        //
        //
		private void MakeTestNewTndRequest(MachineDataItem machineDataItem,
										   RequestTimeIdentifier requestTimeIdentifier,
										   object rareMode,
										   out TndRequestItem request)
		{
			request = null;
			// Every test request carries every model parameter whatever the range. OnTestLoadTrend
			// clips the times to the generated span.
			VdfParameterTrends parameterTrends = new VdfParameterTrends();
			parameterTrends.Initialize(this, machineDataItem.ShopID, machineDataItem.MachineNumber, VdfTrendTypes.Tnd);
            request = new TndRequestItem();
			request.BeginTime = requestTimeIdentifier.BeginTime;
			request.EndTime = requestTimeIdentifier.EndTime;
            request.Trends = new VdfTrends();
			request.Trends.Initialize(machineDataItem.ShopID, machineDataItem.MachineNumber, parameterTrends);
            FillUpTndBBParameterTrends(machineDataItem, request, parameterTrends);
		}//private void MakeTestNewTndRequest(MachineDataItem machineDataItem, ...)
		//
		private void MakeTestBBoxItems(MachineDataItem machineDataItem,
									   RequestTimeIdentifier requestTimeIdentifier,
									   out List<BlackBoxItem> blackBoxItems)
		{
			blackBoxItems = new List<BlackBoxItem>();
			DateTime beginTime = requestTimeIdentifier.BeginTime;
			DateTime endTime = requestTimeIdentifier.EndTime;
			foreach (KeyValuePair<DateTime, BlackBoxItem> item in machineDataItem.BlackBoxes.Requests)
			{
				DateTime inspBeginTime = item.Key;
				BlackBoxItem bboxItem = item.Value;
				// Same start-time rule as MakeBBoxItems: a box is returned when its day starts
				// inside the half-open request range.
				if ((inspBeginTime >= beginTime) && (inspBeginTime < endTime))
				{
					blackBoxItems.Add(bboxItem);
				}//if ((inspBeginTime >= beginTime) && (inspBeginTime < endTime))
			}//foreach (KeyValuePair<DateTime, BlackBoxItem> item in machineDataItem.BlackBoxes.Requests)
		}//private void MakeTestBBoxItems(MachineDataItem machineDataItem, ...)
		//
		//
		protected float[] OnTestFillUpWaveEnvelopeSamples(Guid machineID, Guid pointID, Guid channelSettingID, Guid parameterSettingID, Guid measurementID)
		{
			// The length always equals SAMPLES_COUNT, the value in the test properties, so the
			// length check in OnGetWaveData passes.
			float[] samples = new float[SAMPLES_COUNT];
			for (int i = 0; i < SAMPLES_COUNT; i++)
			{
				// Sine of the sample index in radians, which gives a fixed, repeatable test
				// signal.
				samples[i] = Convert.ToSingle(Math.Sin(i));
			}//for (int i = 0; i < SAMPLES_COUNT; i++)
			return samples;
		}//protected float[] OnTestFillUpWaveEnvelopeSamples(...)
		//
		//
		//
		private void OnTestLoadTrend(object context, int paramIndex, ref List<DateTime> times, ref List<int> timesMSec, ref List<float> valuesAsFloat, ref List<int> valuesAsInt, ref List<byte> valuesAsBool, ref List<sbyte> states, ref List<sbyte> validities)
		{
			// весь диапазон по времени
			TndRequestItem mainRequestItem = context as TndRequestItem;
			// The request is clipped to the generated trend days.
			DateTime requestBeginTime = (mainRequestItem.BeginTime < m_TndMinTime) ? m_TndMinTime : mainRequestItem.BeginTime;
			DateTime requestEndTime = (mainRequestItem.EndTime > m_TndMaxTime) ? m_TndMaxTime : mainRequestItem.EndTime;
			//
			int testTimeCount = Math.Max(0, Convert.ToInt32((requestEndTime - requestBeginTime).TotalMinutes));
			times = new List<DateTime>(testTimeCount);
			timesMSec = new List<int>(testTimeCount);
			valuesAsFloat = new List<float>(testTimeCount);
			states = new List<sbyte>(testTimeCount);
			validities = new List<sbyte>(testTimeCount);
			DateTime tempTime = requestBeginTime;
			TimeSpan timezone = new TimeSpan(0, 1, 0);
			for (int i = 0; i < testTimeCount; i++)
			{
				times.Add(VdfUtils.RemoveMilliSeconds(tempTime));
				timesMSec.Add(tempTime.Millisecond);
				// The value is twice the trend index, so a script result shows which trend was
				// read.
				valuesAsFloat.Add(paramIndex * 2);
				states.Add(Convert.ToSByte(EventStatusTypes.Passive));
				validities.Add(Convert.ToSByte(ValidityDataTypes.Good));
				tempTime += timezone;
			}//for (int i = 0; i < testTimeCount; i++)
		}//private void OnTestLoadTrend(object context, int paramIndex, ...)
		//
		private void OnTestLoadBlackBoxTrend(object context,
											 int paramIndex,
											 ref List<DateTime> times,
											 ref List<int> timesMSec,
											 ref List<float> valuesAsFloat,
											 ref List<int> valuesAsInt,
											 ref List<byte> valuesAsBool,
											 ref List<sbyte> states,
											 ref List<sbyte> validities)
		{
			// весь диапазон по времени
			BlackBoxItem mainRequestItem = context as BlackBoxItem;
			// Always BBOX_RECORD_COUNT samples 200 ms apart from the black box's start, each with
			// value paramIndex * 3.
			DateTime requestBeginTime = mainRequestItem.BlackBox.FirstTime;
			// The start includes the box's first-time milliseconds.
			requestBeginTime += new TimeSpan(0, 0, 0, 0, mainRequestItem.BlackBox.FirstTimeMSec);
			//
			times = new List<DateTime>(BBOX_RECORD_COUNT);
			timesMSec = new List<int>(BBOX_RECORD_COUNT);
			valuesAsFloat = new List<float>(BBOX_RECORD_COUNT);
			states = new List<sbyte>(BBOX_RECORD_COUNT);
			validities = new List<sbyte>(BBOX_RECORD_COUNT);
			DateTime tempTime = requestBeginTime;
			TimeSpan timezone = new TimeSpan(0, 0, 0, 0, BBOX_STEP);
			for (int i = 0; i < BBOX_RECORD_COUNT; i++)
			{
				times.Add(VdfUtils.RemoveMilliSeconds(tempTime));
				timesMSec.Add(tempTime.Millisecond);
				// Three times the trend index, so black-box values differ from Tnd values, which
				// are twice the index.
				valuesAsFloat.Add(paramIndex * 3);
				states.Add(Convert.ToSByte(EventStatusTypes.Passive));
				validities.Add(Convert.ToSByte(ValidityDataTypes.Good));
				tempTime += timezone;
			}//for (int i = 0; i < BBOX_RECORD_COUNT; i++)
		}//private void OnTestLoadBlackBoxTrend(object context, int paramIndex, ...)
		//
		#endregion Тестирование модуля расчета
		//
		#region Открытые свойства
		public DateTime LastInspectionTime
		{
			get
			{
				// After test initialization this is midnight of the last generated inspection.
				// Otherwise it is the time the adapter was constructed.
				return m_LastInspectionTime;
			}
		}//public DateTime LastInspectionTime
		//
		public Guid LastInspectionGuid
		{
			get
			{
				return m_LastInspectionGuid;
			}
		}//public Guid LastInspectionGuid
		//
		#endregion Открытые свойства
	}//class FormulasAdapter
}//namespace Zenledor.VDESrv.FormulasNS
