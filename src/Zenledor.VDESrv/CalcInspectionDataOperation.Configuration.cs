/*
 * Loads the per-event context and the machine-model configuration from SQL, runs calculation
 * scripts with cancellation, records calculated parameter values, and refreshes rotation values.
 * PrepareForCalculation must run first, because it sets m_CurrentMachineModelSettingID, which
 * every configuration query in GetCfgData is bound to. GetCfgData builds point → channel
 * dictionaries from the wave and envelope queries; the band, phase and formula queries then index
 * into those dictionaries, so their order matters. CalculateFormula starts a script on the
 * executor and blocks until OnExecutionEndEventHandler signals m_ScriptWaitEvent, polling
 * IsStopped meanwhile. SaveCalculatedParameter marks each value Insert, Update or Leave for a
 * later store step.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Text;
using System.Threading;
using VdeMathLib;
using Zenledor.DomainObjects;
using Zenledor.VDECommon;
using Zenledor.VDEFacade;
using Zenledor.VDEScripting;

namespace Zenledor.VDESrv
{
  internal partial class CalcInspectionDataOperation : BaseOperation
  {
    /// <summary>
    /// Disposes each prepared command that is not null, going through IDisposable. The fields keep
    /// their references afterwards, so none of these commands may be executed after this call.
    /// </summary>
    protected void DisposeSQLs()
    {
      if (m_sqlSelectInspectionEvents != null)
        (m_sqlSelectInspectionEvents as IDisposable).Dispose();

      if (m_sqlSelectInspectionInfo != null)
        (m_sqlSelectInspectionInfo as IDisposable).Dispose();

      if (m_sqlDeleteCalculatedParameters != null)
        (m_sqlDeleteCalculatedParameters as IDisposable).Dispose();

      if (m_sqlDeleteMachineFormulas != null)
        (m_sqlDeleteMachineFormulas as IDisposable).Dispose();

      if (m_sqlSelectMMPoints != null)
        (m_sqlSelectMMPoints as IDisposable).Dispose();

      if (m_sqlSelectWaves != null)
        (m_sqlSelectWaves as IDisposable).Dispose();

      if (m_sqlSelectEnvelopes != null)
        (m_sqlSelectEnvelopes as IDisposable).Dispose();

      if (m_sqlSelectBands != null)
        (m_sqlSelectBands as IDisposable).Dispose();

      if (m_sqlSelectRelRmBands != null)
        (m_sqlSelectRelRmBands as IDisposable).Dispose();

      if (m_sqlSelectPhases != null)
        (m_sqlSelectPhases as IDisposable).Dispose();

      if (m_sqlSelectPointFormulas != null)
        (m_sqlSelectPointFormulas as IDisposable).Dispose();

      if (m_sqlSelectMachineFormulas != null)
        (m_sqlSelectMachineFormulas as IDisposable).Dispose();

      if (m_sqlRegionCalc != null)
        (m_sqlRegionCalc as IDisposable).Dispose();

      if (m_sqlCreateTmpRegionTable != null)
        (m_sqlCreateTmpRegionTable as IDisposable).Dispose();

      if (m_sqlDropTmpRegionsTable != null)
        (m_sqlDropTmpRegionsTable as IDisposable).Dispose();

      if (m_sqlInsertTmpRegionsTable != null)
        (m_sqlInsertTmpRegionsTable as IDisposable).Dispose();

      if (m_sqlSelectSyncData != null)
        (m_sqlSelectSyncData as IDisposable).Dispose();

      if (m_sqlSelectDataObjectNames != null)
        (m_sqlSelectDataObjectNames as IDisposable).Dispose();

      if (m_sqlSelectDataObjectValues != null)
        (m_sqlSelectDataObjectValues as IDisposable).Dispose();

      if (m_sqlSelectVibroParameters != null)
        (m_sqlSelectVibroParameters as IDisposable).Dispose();

      if (m_sqlSelectVibroParameterValues != null)
        (m_sqlSelectVibroParameterValues as IDisposable).Dispose();

      if (m_sqlSelectTachoRegimeParameterNames != null)
        (m_sqlSelectTachoRegimeParameterNames as IDisposable).Dispose();

      if (m_sqlSelectTachoRegimeParameterValues != null)
        (m_sqlSelectTachoRegimeParameterValues as IDisposable).Dispose();

      if (m_sqlSelectRotationParams != null)
        (m_sqlSelectRotationParams as IDisposable).Dispose();

      if (m_sqlSelectRotationValues != null)
        (m_sqlSelectRotationValues as IDisposable).Dispose();

      if (m_sqlGetWaveCount != null)
        (m_sqlGetWaveCount as IDisposable).Dispose();

      if (m_sqlInsertMeasureValue != null)
        (m_sqlInsertMeasureValue as IDisposable).Dispose();

      if (m_sqlInsertParamValue != null)
        (m_sqlInsertParamValue as IDisposable).Dispose();

      if (m_sqlUpdateParamValue != null)
        (m_sqlUpdateParamValue as IDisposable).Dispose();

      if (m_sqlDeleteParamValue != null)
        (m_sqlDeleteParamValue as IDisposable).Dispose();
    }
    /// <summary>
    /// Builds the script-side channel object for one signal: only Wave and Envelope create an
    /// object, so callers must pass one of those types, or the cast below yields null and the first
    /// Load call fails. The object is configured through its init interface and returned through
    /// the calculated-parameters interface.
    /// </summary>
    protected IVdeCalculatedParameters InitWaveScriptObject( float[] waveData, CalcInspectionDataOperationNameSpace.SignalScriptObjectItem scriptItem, VdeMath.SpectrumProps spectrumProps)
    {
      IVdeCalculatedParameters scriptObject = null;
      switch (scriptItem.SignalType)
      {
        case SignalTypes.Wave:
          scriptObject = new VdeMathLib.VdeWaveChannelDataClass();
          break;
        case SignalTypes.Envelope:
          scriptObject = new VdeMathLib.VdeEnvelopeChannelDataClass();
          break;
      }

      IVdeChannelDataInit vdeChannelData = (IVdeChannelDataInit)scriptObject;
      vdeChannelData.SetLanguage((uint)CommonLocaleInfo.GetVdeRunningLanguage());
      // The samples are loaded with the item's unit type and its low and high frequency limits.
      vdeChannelData.LoadWave(waveData, (uint)scriptItem.UnitType, scriptItem.WaveLowFrequency, scriptItem.WaveHighFrequency);

      // Only lines count, window type, averaging type, averaging count and overlap percent reach
      // the channel; the spectrum's frequency fields, sync type and attenuation are not passed
      // here.
      vdeChannelData.LoadSpectrumProps(spectrumProps.nLinesCount, (uint)spectrumProps.nWindowType, (uint)spectrumProps.avgType, (uint)spectrumProps.avgCount, (uint)spectrumProps.avgOverlapPercent);

      // Sync data is grouped by wave data ID; when the wave has no entry, syncWaves stays null and
      // no synchro data is loaded.
      Dictionary<Guid, CalcInspectionDataOperationNameSpace.SyncWaveItem> syncWaves = null;
      if (m_SyncWaves.ContainsKey(scriptItem.WaveDataID))
        syncWaves = m_SyncWaves[scriptItem.WaveDataID];

      // Each rotation is loaded under its dictionary key. Sync waves whose key equals the
      // rotation's PointID are then attached under that same key, and waves with an empty SyncData
      // array are skipped.
      if (scriptItem.Rotations != null)
        foreach (KeyValuePair<int, CalcInspectionDataOperationNameSpace.RotationItem> pair in scriptItem.Rotations)
        {
          vdeChannelData.LoadRotation(pair.Key, pair.Value.Value, (uint)pair.Value.Validity);

          if (syncWaves != null)
          {
            foreach (KeyValuePair<Guid, CalcInspectionDataOperationNameSpace.SyncWaveItem> syncData in syncWaves)
              if (pair.Value.PointID == syncData.Key && syncData.Value.SyncData.Length > 0)
                vdeChannelData.LoadSynchro(pair.Key, syncData.Value.SyncData, (uint)syncData.Value.TimePrecision);
          }
        }

      return scriptObject;
    }
    /// <summary>
    /// Completion callback for the executor. The finally block sets the wait event even if storing
    /// the result throws, so a thread waiting in CalculateFormula is always released.
    /// </summary>
    protected void OnExecutionEndEventHandler(object sender, ScriptResultInfo res)
    {
      try
      {
        m_ScriptResultInfo = res;
      }
      finally
      {
        m_ScriptWaitEvent.Set();
      }
    }
    /// <summary>
    /// Runs m_FormulaExecutionInfo.Formula and leaves the outcome in m_ScriptResultInfo, written by
    /// OnExecutionEndEventHandler. The data object names are registered before the script text is
    /// set.
    /// </summary>
    protected void CalculateFormula()
    {
      ((ScriptHost)m_VBScriptExecutor).RegisterDataObjectNames(m_FormulaExecutionInfo.NamesToRegister, true);

      // The event is reset before the script starts. A signal left from an earlier run would
      // otherwise end the wait at once, and a reset after the start could erase a signal from a
      // script that finished quickly.
      m_ScriptWaitEvent.Reset();

      ((ScriptHost)m_VBScriptExecutor).SetScript(m_FormulaExecutionInfo.Formula);
      // The executor enforces SCRIPT_TIMEOUT itself; this thread only waits for the callback.
      m_VBScriptExecutor.BeginCalculateScriptResultWithTimeOut(SCRIPT_TIMEOUT, OnExecutionEndEventHandler);

      // WaitOne returns false after each SCRIPT_CHECK_CANCEL_INTERVAL. That gives the loop a
      // chance to check IsStopped and request an interrupt, after which the code below waits
      // without limit for the interrupted script to report back.
      while (!m_ScriptWaitEvent.WaitOne(SCRIPT_CHECK_CANCEL_INTERVAL))
      {
        if (IsStopped())
        {
          InterruptScriptExecution("CalcInspectionDataOperation_ScriptInterruptReason_Cancel");
          break;
        }
      }
      //wait for the interrupted script to finish
      if (m_ScriptExecutingIsInterrupted)
        m_ScriptWaitEvent.WaitOne(Timeout.Infinite);
    }
    /// <summary>
    /// Same wait-and-cancel pattern as CalculateFormula, but the waiting, cancelling and
    /// interrupted state all live in m_FormulasAdapter, so no event is reset here.
    /// </summary>
    protected void CalculateMachineFormula(Guid machineEventID, string formulaText)
    {
      m_FormulasAdapter.BeginCalculateFormula(machineEventID, formulaText, SCRIPT_TIMEOUT);
      while (!m_FormulasAdapter.WaitForCalculation(SCRIPT_CHECK_CANCEL_INTERVAL))
      {
        if (IsStopped())
        {
          m_FormulasAdapter.CancelCalculateFormula("CalcInspectionDataOperation_ScriptInterruptReason_Cancel");
          break;
        }
      }
      //wait for the interrupted script to finish
      if (m_FormulasAdapter.IsScriptExecutionInterrupted)
        m_FormulasAdapter.WaitForCalculation(Timeout.Infinite);
    }
    /// <summary>
    /// Stores one value in a two-level map: WaveInfoKey(pointID, channelSettingID), then
    /// parameterSettingID. A new entry gets two fresh GUIDs and Insert. An existing entry whose
    /// stored value differs under CommonRoutines.AccuracyEquals gets the new value and Update;
    /// otherwise it becomes Leave. For example, stored 1.5 and new 2.0 give Update with Value 2.0,
    /// while stored 1.5 and new 1.5 give Leave. measurementTime is used only when an entry is
    /// created.
    /// </summary>
    protected void SaveCalculatedParameter(SortedDictionary<CalcInspectionDataOperationNameSpace.WaveInfoKey, SortedDictionary<Guid, CalcInspectionDataOperationNameSpace.CalcParamValue>> calculatedParameters
                                          , Guid pointID, Guid channelSettingID, Guid parameterSettingID, DateTime measurementTime, float value)
    {
      CalcInspectionDataOperationNameSpace.WaveInfoKey waveInfoKey = new CalcInspectionDataOperationNameSpace.WaveInfoKey(pointID, channelSettingID);
      SortedDictionary<Guid, CalcInspectionDataOperationNameSpace.CalcParamValue> calcParamValues;
      if (!calculatedParameters.TryGetValue(waveInfoKey, out calcParamValues))
      {
        calcParamValues = new SortedDictionary<Guid, CalcInspectionDataOperationNameSpace.CalcParamValue>();
        calculatedParameters.Add(waveInfoKey, calcParamValues);
      }

      CalcInspectionDataOperationNameSpace.CalcParamValue calParamValue;
      if (!calcParamValues.TryGetValue(parameterSettingID, out calParamValue))
      {
        calcParamValues[parameterSettingID] = new CalcInspectionDataOperationNameSpace.CalcParamValue(Guid.NewGuid(), Guid.NewGuid(), measurementTime, value, CalcInspectionDataOperationNameSpace.StoreAction.Insert);
      }
      else
        if (!CommonRoutines.AccuracyEquals(calParamValue.Value, value))
        {
          calParamValue.Value = value;
          calParamValue.Action = CalcInspectionDataOperationNameSpace.StoreAction.Update;
        }
        else
          calParamValue.Action = CalcInspectionDataOperationNameSpace.StoreAction.Leave;
    }
    /// <summary>
    /// Clears the wave cache, then reads the first row of the inspection-info query for the event.
    /// That row sets the event time, machine ID and machine-model setting ID that later calls rely
    /// on, and supplies the names and numbers used for the topology string and the log entry.
    /// </summary>
    protected void PrepareForCalculation(Guid machineEventID, float progressValueMin, float progressValueMax)
    {
      m_WaveCache.Free();

      m_sqlSelectInspectionInfo.Parameters["MachineEventID"].Value = machineEventID;
      SqlDataReader reader = m_sqlSelectInspectionInfo.ExecuteReader();
      try
      {
        reader.Read();
        // Column layout: 0 event time, 1 machine ID, 2 model setting ID, then number/name pairs
        // for point (3,4), measurement (5,6), machine (7,8) and plant (9,10).
        m_CurrentEventTime = reader.GetDateTime(0);
        m_CurrentMachineID = reader.GetGuid(1);
        m_CurrentMachineModelSettingID = reader.GetGuid(2);

        int pointNumber = reader.GetInt32(3);
        string pointName = reader.GetString(4);
        int measNumber = reader.GetInt32(5);
        string measName = reader.GetString(6);
        int machNumber = reader.GetInt32(7);
        string machName = reader.GetString(8);
        int plantNumber = reader.GetInt32(9);
        string plantName = reader.GetString(10);

        // Builds a backslash-separated path from plant down to point, with a trailing backslash.
        // Plant "North" 1, machine "Pump" 4, measurement "M" 2 and point "Bearing" 7 give North
        // [1]\Pump [4]\M [2]\Bearing [7]\ (each "\\" in the literal is one backslash).
        m_CurrentMachineTopology = string.Format("{0} [{1}]\\{2} [{3}]\\{4} [{5}]\\{6} [{7}]\\", plantName, plantNumber,
                                                                        machName, machNumber,
                                                                        measName, measNumber,
                                                                        pointName, pointNumber);

        // The localized format string takes, in order, the event time, point, measurement, machine
        // and plant names.
        string logMessage = string.Format(ResourceLoaderStr.GetString("CalcInspectionDataOperation_CalcInspectionEvent")
                                          , CommonRoutines.DateTimeToString(m_CurrentEventTime), pointName, measName, machName, plantName);

        WriteLogMessage(logMessage, string.Empty, string.Empty, m_OperationName, MessageType.FYI);
      }
      finally
      {
        // Closing in finally releases the reader even when a column read throws, before any other
        // command runs.
        reader.Close();
        reader.Dispose();
      }
    }
    /// <summary>
    /// Rebuilds all configuration caches for m_CurrentMachineModelSettingID and reports progress
    /// inside [progressValueMin, progressValueMax]. Each stage value from 0 to 100 is mapped
    /// linearly: with min 20 and max 60, progressCoef is 0.4, so stage 0 sends 20, stage 50 sends
    /// 40 and stage 100 sends 60.
    /// </summary>
    protected void GetCfgData(float progressValueMin, float progressValueMax)
    {
      // progress prewarning
      float progressCoef = (progressValueMax - progressValueMin) / 100.0f;
      // curPrgVal stays at the range start; each stage value is an absolute position within the
      // range, not an increment.
      float curPrgVal = progressValueMin;

      // Caches and "have" flags are cleared first, so a query that returns no rows leaves its
      // cache empty and its flag false.
      m_CfgMMPointsData.Clear();
      m_CfgWavePointSettingsData.Clear();
      m_CfgEnvelopePointSettingsData.Clear();
      m_CfgMachineFormulas.Clear();
      m_HaveCalcBands = false;
      m_HaveCalcPhases = false;
      m_HaveElementPointFormulas = false;
      m_HaveMachineFormulas = false;

      float stagePrgVal = 0f;
      // Convert.ToInt32 rounds to the nearest integer, and a value exactly halfway goes to the
      // even neighbour (for example, 42.5 becomes 42).
      int newPrgVal = Convert.ToInt32(progressCoef * stagePrgVal + curPrgVal);
      _SendProgress(newPrgVal);

      m_sqlSelectMMPoints.Parameters["SignalTypeEnvelope"].Value = (int)SignalTypes.Envelope;
      m_sqlSelectMMPoints.Parameters["SignalTypeWave"].Value = (int)SignalTypes.Wave;
      m_sqlSelectMMPoints.Parameters["MachineModelSettingID"].Value = m_CurrentMachineModelSettingID;

      SqlDataReader reader = m_sqlSelectMMPoints.ExecuteReader();
      try
      {
        while (reader.Read())
        {
          // Each row describes one channel of a model point. Rows are grouped by mMPointSettingID:
          // the first row for a point fills in its identity, name and suffix, and every row adds
          // its channel. Columns 6 to 8 hold direction type, direction symbol and signal type.
          CalcInspectionDataOperationNameSpace.ChannelData channelData = new CalcInspectionDataOperationNameSpace.ChannelData();
          Guid mMPointSettingID = reader.GetGuid(0);
          int mMPointNumber = reader.GetInt32(1);
          Guid mMEMS_ID = reader.GetGuid(2);
          Guid elementModelSettingID = reader.GetGuid(3);
          Guid pointSettingID = reader.GetGuid(4);
          Guid channelSettingID = reader.GetGuid(5);

          string mMPointName = reader.GetString(9);
          string mMPointSuffix = reader.GetString(10);

          channelData.DirectionType = (DirectionTypes)reader.GetInt32(6);
          channelData.DirectionTypeSymbol = reader.GetString(7);
          SignalTypes signalType = (SignalTypes)reader.GetInt32(8);
          channelData.SignalType = signalType;

          CalcInspectionDataOperationNameSpace.MMPointsData mMPointsData;
          if (!m_CfgMMPointsData.TryGetValue(mMPointSettingID, out mMPointsData))
          {
            mMPointsData = new CalcInspectionDataOperationNameSpace.MMPointsData();
            mMPointsData.ElementModelInMMSettingID = mMEMS_ID;
            mMPointsData.ElementModelSettingID = elementModelSettingID;
            mMPointsData.PointSettingID = pointSettingID;
            mMPointsData.PointNumber = mMPointNumber;
            mMPointsData.Name = mMPointName;
            mMPointsData.Suffix = mMPointSuffix;

            m_CfgMMPointsData.Add(mMPointSettingID, mMPointsData);
          }
          mMPointsData.Channels.Add(channelSettingID, channelData);
        } //while (reader.Read())
      }
      finally
      {
        reader.Close();
        reader.Dispose();
      }

      stagePrgVal = PROGRESS_GET_CFG_MMPOINTS;
      newPrgVal = Convert.ToInt32(progressCoef * stagePrgVal + curPrgVal);
      _SendProgress(newPrgVal);

      m_sqlSelectWaves.Parameters["MachineModelSettingID"].Value = m_CurrentMachineModelSettingID;

      reader = m_sqlSelectWaves.ExecuteReader();
      try
      {
        while (reader.Read())
        {
          // Columns: 3 unit type, 4 high frequency, 5 low frequency, 6 samples count, 9 to 15 the
          // spectrum and averaging settings, 16 spectrum unit type. The spectrum's top frequency
          // copies the wave's high frequency and its low frequency is forced to 0.
          VdeMath.WaveProps waveProps = new VdeMath.WaveProps();
          VdeMath.SpectrumProps spectrumProps = new VdeMath.SpectrumProps();
          Guid pointSettingID = reader.GetGuid(0);
          Guid channelSettingID = reader.GetGuid(1);

          waveProps.fLowFrequency = reader.GetFloat(5);
          waveProps.fHighFrequency = reader.GetFloat(4);
          waveProps.nSamplesCount = reader.GetInt32(6);
          waveProps.nUnitType = reader.GetInt32(3);

          spectrumProps.fHighFrequency = waveProps.fHighFrequency;
          spectrumProps.fLowFrequency = 0f;
          spectrumProps.nLinesCount = reader.GetInt32(9);
          spectrumProps.nUnitType = reader.GetInt32(16);
          spectrumProps.nWindowType = reader.GetInt32(10);
          // The overlap is stored as a float and rounded to an integer percent.
          spectrumProps.avgOverlapPercent = Convert.ToInt32(reader.GetFloat(11));
          spectrumProps.avgType = reader.GetInt32(12);
          spectrumProps.avgSyncType = reader.GetInt32(13);
          spectrumProps.avgAttenuation = reader.GetFloat(14);
          spectrumProps.avgCount = reader.GetInt32(15);
          spectrumProps.setFieldsCorrected = 0;

          SortedDictionary<Guid, CalcInspectionDataOperationNameSpace.PointSettingData> pointSettingsData;
          // Groups settings by point, then by channel. SortedDictionary.Add throws on a second row
          // for the same point and channel.
          if (!m_CfgWavePointSettingsData.TryGetValue(pointSettingID, out pointSettingsData))
          {
            pointSettingsData = new SortedDictionary<Guid, CalcInspectionDataOperationNameSpace.PointSettingData>();
            m_CfgWavePointSettingsData[pointSettingID] = pointSettingsData;
          }
          CalcInspectionDataOperationNameSpace.PointSettingData pointSettingData = new CalcInspectionDataOperationNameSpace.PointSettingData();
          pointSettingData.WaveProps = waveProps;
          pointSettingData.SpectrumProps = spectrumProps;
          pointSettingsData.Add(channelSettingID, pointSettingData);
        } //while (reader.Read())
      }
      finally
      {
        reader.Close();
        reader.Dispose();
      }

      m_sqlSelectEnvelopes.Parameters["MachineModelSettingID"].Value = m_CurrentMachineModelSettingID;

      // Envelope rows use the same column layout but go into a separate dictionary, so one point
      // and channel can hold both a wave and an envelope setting.
      reader = m_sqlSelectEnvelopes.ExecuteReader();
      try
      {
        while (reader.Read())
        {
          VdeMath.WaveProps waveProps = new VdeMath.WaveProps();
          VdeMath.SpectrumProps spectrumProps = new VdeMath.SpectrumProps();
          Guid pointSettingID = reader.GetGuid(0);
          Guid channelSettingID = reader.GetGuid(1);

          waveProps.fLowFrequency = reader.GetFloat(5);
          waveProps.fHighFrequency = reader.GetFloat(4);
          waveProps.nSamplesCount = reader.GetInt32(6);
          waveProps.nUnitType = reader.GetInt32(3);

          spectrumProps.fHighFrequency = waveProps.fHighFrequency;
          spectrumProps.fLowFrequency = 0f;
          spectrumProps.nLinesCount = reader.GetInt32(9);
          spectrumProps.nUnitType = reader.GetInt32(16);
          spectrumProps.nWindowType = reader.GetInt32(10);
          spectrumProps.avgOverlapPercent = Convert.ToInt32(reader.GetFloat(11));
          spectrumProps.avgType = reader.GetInt32(12);
          spectrumProps.avgSyncType = reader.GetInt32(13);
          spectrumProps.avgAttenuation = reader.GetFloat(14);
          spectrumProps.avgCount = reader.GetInt32(15);
          spectrumProps.setFieldsCorrected = 0;

          SortedDictionary<Guid, CalcInspectionDataOperationNameSpace.PointSettingData> pointSettingsData;
          if (!m_CfgEnvelopePointSettingsData.TryGetValue(pointSettingID, out pointSettingsData))
          {
            pointSettingsData = new SortedDictionary<Guid, CalcInspectionDataOperationNameSpace.PointSettingData>();
            m_CfgEnvelopePointSettingsData[pointSettingID] = pointSettingsData;
          }
          CalcInspectionDataOperationNameSpace.PointSettingData pointSettingData = new CalcInspectionDataOperationNameSpace.PointSettingData();
          pointSettingData.WaveProps = waveProps;
          pointSettingData.SpectrumProps = spectrumProps;
          pointSettingsData.Add(channelSettingID, pointSettingData);
        } //while (reader.Read())
      }
      finally
      {
        reader.Close();
        reader.Dispose();
      }

      // progress prewarning
      stagePrgVal = PROGRESS_GET_CFG_WAVES;
      newPrgVal = Convert.ToInt32(progressCoef * stagePrgVal + curPrgVal);
      _SendProgress(newPrgVal);

      //bands of channel period
      Dictionary<Guid, List<CalcInspectionDataOperationNameSpace.BandData>> remBands = new Dictionary<Guid, List<CalcInspectionDataOperationNameSpace.BandData>>();
      m_sqlSelectBands.Parameters["SignalTypeWave"].Value = (int)SignalTypes.Wave;
      m_sqlSelectBands.Parameters["SignalTypeEnvelope"].Value = (int)SignalTypes.Envelope;
      m_sqlSelectBands.Parameters["MachineModelSettingID"].Value = m_CurrentMachineModelSettingID;

      reader = m_sqlSelectBands.ExecuteReader();
      try
      {
        while (reader.Read())
        {
          CalcInspectionDataOperationNameSpace.BandData bandData = new CalcInspectionDataOperationNameSpace.BandData();
          SignalTypes signalType = (SignalTypes)reader.GetInt32(11);
          Guid pointSettingID = reader.GetGuid(0);
          Guid channelSettingID = reader.GetGuid(1);
          Guid bandSettingID = reader.GetGuid(2);
          bandData.Name = reader.GetString(3);
          bandData.ValueType = (ValueTypes)reader.GetInt32(4);
          bandData.UnitType = (UnitTypes)reader.GetInt32(12);
          // A null band type in column 5 makes the band Undefined, with all ranges, the multiplier
          // and the rotation number set to zero.
          if (!reader.IsDBNull(5))
          {
            bandData.BandType = (BandTypes)reader.GetInt32(5);
            bandData.LowBandRange = reader.GetFloat(6);
            bandData.HighBandRange = reader.GetFloat(7);
            // Only Bopf and Sig bands read a multiplier and rotation number; every other type gets
            // zero for both.
            if (bandData.BandType == BandTypes.Bopf || bandData.BandType == BandTypes.Sig)
            {
              bandData.Multiplier = reader.GetFloat(8);
              bandData.RotationNumber = (ushort)reader.GetInt32(9);
            }
            else
            {
              bandData.Multiplier = 0f;
              bandData.RotationNumber = 0;

              // A Rem band reads the setting it refers to from column 10 and starts an empty list,
              // which the related-band pass below fills.
              if (bandData.BandType == BandTypes.Rem)
              {
                Guid remBandSettingID = reader.GetGuid(10);
                bandData.RelForRemBands = new List<CalcInspectionDataOperationNameSpace.BandData>();
                List<CalcInspectionDataOperationNameSpace.BandData> l;
                if (!remBands.TryGetValue(remBandSettingID, out l))
                {
                  l = new List<CalcInspectionDataOperationNameSpace.BandData>();
                  remBands.Add(remBandSettingID, l);
                }
                l.Add(bandData);
              }
            }
          }
          else
          {
            bandData.BandType = BandTypes.Undefined;
            bandData.LowBandRange = 0f;
            bandData.HighBandRange = 0f;
            bandData.Multiplier = 0f;
            bandData.RotationNumber = 0;
          }

          // The signal type picks the dictionary; the indexers throw KeyNotFoundException if the
          // wave or envelope query did not load this point and channel. A row with any other
          // signal type is not stored but still sets m_HaveCalcBands.
          if (signalType == SignalTypes.Wave)
            m_CfgWavePointSettingsData[pointSettingID][channelSettingID].Bands.Add(bandSettingID, bandData);
          else if (signalType == SignalTypes.Envelope)
            m_CfgEnvelopePointSettingsData[pointSettingID][channelSettingID].Bands.Add(bandSettingID, bandData);

          m_HaveCalcBands = true;
        } //while (reader.Read())
      }
      finally
      {
        reader.Close();
        reader.Dispose();
      }

      // For each referenced setting, every related row becomes a BandData appended to the
      // RelForRemBands list of every Rem band that referred to that setting.
      foreach (KeyValuePair<Guid, List<CalcInspectionDataOperationNameSpace.BandData>> pair in remBands)
      {
        m_sqlSelectRelRmBands.Parameters["RemBandSettingID"].Value = pair.Key;

        reader = m_sqlSelectRelRmBands.ExecuteReader();
        try
        {
          while (reader.Read())
          {
            CalcInspectionDataOperationNameSpace.BandData bandData = new CalcInspectionDataOperationNameSpace.BandData();
            bandData.BandType = (BandTypes)reader.GetInt32(0);
            bandData.HighBandRange = reader.GetFloat(2);
            bandData.LowBandRange = reader.GetFloat(1);
            bandData.Multiplier = reader.GetFloat(3);
            bandData.RotationNumber = (ushort)reader.GetInt32(4);
            foreach (CalcInspectionDataOperationNameSpace.BandData relBandData in pair.Value)
              relBandData.RelForRemBands.Add(bandData);
          } //while (reader.Read())
        }
        finally
        {
          reader.Close();
          reader.Dispose();
        }
      }

      // progress prewarning
      stagePrgVal = PROGRESS_GET_CFG_BANDS;
      newPrgVal = Convert.ToInt32(progressCoef * stagePrgVal + curPrgVal);
      _SendProgress(newPrgVal);

      //phases of channel period
      m_sqlSelectPhases.Parameters["MachineModelSettingID"].Value = m_CurrentMachineModelSettingID;

      // Phase rows are routed like bands. A phase names its parent band (column 3) and the
      // parent's unit type (column 7) rather than holding a band ID.
      reader = m_sqlSelectPhases.ExecuteReader();
      try
      {
        while (reader.Read())
        {
          CalcInspectionDataOperationNameSpace.PhaseData phaseData = new CalcInspectionDataOperationNameSpace.PhaseData();
          SignalTypes signalType = (SignalTypes)reader.GetInt32(6);
          Guid pointSettingID = reader.GetGuid(0);
          Guid channelSettingID = reader.GetGuid(1);
          Guid phaseSettingID = reader.GetGuid(2);
          phaseData.ParentBandName = reader.GetString(3);
          phaseData.Multiplier = reader.GetFloat(4);
          phaseData.RotationNumber = (ushort)reader.GetInt32(5);
          phaseData.ParentBandUnitType = (UnitTypes)reader.GetInt32(7);

          if (signalType == SignalTypes.Wave)
            m_CfgWavePointSettingsData[pointSettingID][channelSettingID].Phases.Add(phaseSettingID, phaseData);
          else if (signalType == SignalTypes.Envelope)
            m_CfgEnvelopePointSettingsData[pointSettingID][channelSettingID].Phases.Add(phaseSettingID, phaseData);

          m_HaveCalcPhases = true;
        } //while (reader.Read())
      }
      finally
      {
        reader.Close();
        reader.Dispose();
      }

      // progress prewarning
      stagePrgVal = PROGRESS_GET_CFG_PHASES;
      newPrgVal = Convert.ToInt32(progressCoef * stagePrgVal + curPrgVal);
      _SendProgress(newPrgVal);

      //get element channel formulas
      m_sqlSelectPointFormulas.Parameters["MachineModelSettingID"].Value = m_CurrentMachineModelSettingID;

      // Channel formulas are keyed by parameter setting ID within their point and channel, using
      // the same Wave/Envelope routing.
      reader = m_sqlSelectPointFormulas.ExecuteReader();
      try
      {
        while (reader.Read())
        {
          CalcInspectionDataOperationNameSpace.FormulaData formulaData = new CalcInspectionDataOperationNameSpace.FormulaData();
          SignalTypes signalType = (SignalTypes)reader.GetInt32(5);
          Guid pointSettingID = reader.GetGuid(0);
          Guid channelSettingID = reader.GetGuid(1);
          Guid parameterSettingID = reader.GetGuid(2);
          formulaData.Name = reader.GetString(3);
          formulaData.Formula = reader.GetString(4);

          if (signalType == SignalTypes.Wave)
            m_CfgWavePointSettingsData[pointSettingID][channelSettingID].Formulas.Add(parameterSettingID, formulaData);
          else if (signalType == SignalTypes.Envelope)
            m_CfgEnvelopePointSettingsData[pointSettingID][channelSettingID].Formulas.Add(parameterSettingID, formulaData);

          m_HaveElementPointFormulas = true;
        } //while (reader.Read())
      }
      finally
      {
        reader.Close();
        reader.Dispose();
      }

      // progress prewarning
      stagePrgVal = PROGRESS_GET_CFG_POINT_FORMULAS;
      newPrgVal = Convert.ToInt32(progressCoef * stagePrgVal + curPrgVal);
      _SendProgress(newPrgVal);

      //get machine formulas
      m_sqlSelectMachineFormulas.Parameters["MachineModelSettingID"].Value = m_CurrentMachineModelSettingID;
      // Machine formulas are kept as a list in the order the reader returns them, each with its
      // order number and parameter setting ID.
      reader = m_sqlSelectMachineFormulas.ExecuteReader();
      try
      {
        while (reader.Read())
        {
          CalcInspectionDataOperationNameSpace.FormulaData formulaData = new CalcInspectionDataOperationNameSpace.FormulaData();
          formulaData.OrderNumber = reader.GetInt32(1);
          formulaData.ParameterSettingID = reader.GetGuid(2);
          formulaData.Name = reader.GetString(3);
          formulaData.Formula = reader.GetString(4);

          m_CfgMachineFormulas.Add(formulaData);

          m_HaveMachineFormulas = true;
        } //while (reader.Read())
      }
      finally
      {
        reader.Close();
        reader.Dispose();
      }
      // progress prewarning
      stagePrgVal = 100.0f;
      newPrgVal = Convert.ToInt32(progressCoef * stagePrgVal + curPrgVal);
      _SendProgress(newPrgVal);
    }
    /// <summary>
    /// Refreshes every rotation item in m_Rotations from the cached rotation values of the event.
    /// Items whose validity is a device or system error are left untouched. Other items get the
    /// current value and OK, or NOT_PRESENT with value 0 when their channel setting has no value.
    /// Their extended rotations are then rebuilt.
    /// </summary>
    protected void FillRotations(Guid machineEventID)
    {
      SortedDictionary<Guid, float> currentRotations = new SortedDictionary<Guid, float>();
      List<CacheForRotations.RotationIds> rotationValues = m_RCache.GetRotationValues(m_TransactedConnection, machineEventID);
      List<CacheForRotations.RotationIds> extendedRotationValues = m_RCache.GetExtendedRotationValues(m_TransactedConnection, machineEventID);
      foreach (CacheForRotations.RotationIds row in rotationValues)
      {
        Guid channelSettingID = row.ChannelSettingID;
        float rotationValue = row.Value;
        UnitTypes unitType = row.UnitType;
        // RPM values are converted to revolutions per second: 1500 RPM becomes 25.
        if (unitType == UnitTypes.RPM)
          rotationValue = rotationValue / 60f;

        // SortedDictionary.Add throws if two rotation rows share a channel setting ID.
        currentRotations.Add(channelSettingID, rotationValue);
      }

      //set rotation for every channelperiod of this machine
      foreach (KeyValuePair<Guid, Dictionary<int, CalcInspectionDataOperationNameSpace.RotationItem>> rotMachinePair in m_Rotations)
      {
        // Extended rotations are only refreshed when dictionaries already exist for this machine
        // and rotation key; none are created here.
        Dictionary<int, Dictionary<MachineVibroChannelID, CalcInspectionDataOperationNameSpace.RotationItemExt>> machineExtRots = null;
        if (m_ExtendedRotations.ContainsKey(rotMachinePair.Key))
          machineExtRots = m_ExtendedRotations[rotMachinePair.Key];

        foreach (KeyValuePair<int, CalcInspectionDataOperationNameSpace.RotationItem> chRotationPair in rotMachinePair.Value)
        {
          Dictionary<MachineVibroChannelID, CalcInspectionDataOperationNameSpace.RotationItemExt> pointExtendedRots = null;
          if (machineExtRots != null && machineExtRots.ContainsKey(chRotationPair.Key))
            pointExtendedRots = machineExtRots[chRotationPair.Key];

          if (chRotationPair.Value.Validity != ROTATION_VALUE_VALIDITY.erotVALIDATY_DEVICE_ERROR &&
               chRotationPair.Value.Validity != ROTATION_VALUE_VALIDITY.erotVALIDATY_SYSTEM_ERROR)
          {
            if (currentRotations.ContainsKey(chRotationPair.Value.ChannelSettingID))
            {
              chRotationPair.Value.Value = currentRotations[chRotationPair.Value.ChannelSettingID];
              chRotationPair.Value.Validity = ROTATION_VALUE_VALIDITY.erotVALIDATY_OK;
            }
            else
            {
              chRotationPair.Value.Validity = ROTATION_VALUE_VALIDITY.erotVALIDATY_NOT_PRESENT;
              chRotationPair.Value.Value = 0f;
            }

            // Stale extended rotations are cleared and then rebuilt from the rows whose channel
            // setting matches this rotation item.
            if (pointExtendedRots != null)
            {
              //remove all extended rotations
              pointExtendedRots.Clear();
              //look for extended rotations for point channel
              foreach (CacheForRotations.RotationIds eRotRow in extendedRotationValues)
              {
                if (eRotRow.ChannelSettingID != chRotationPair.Value.ChannelSettingID)
                  continue;

                float rotationValue = eRotRow.Value;
                UnitTypes unitType = eRotRow.UnitType;
                if (unitType == UnitTypes.RPM)
                  rotationValue = rotationValue / 60f;

                CalcInspectionDataOperationNameSpace.RotationItemExt extendedRotation = new CalcInspectionDataOperationNameSpace.RotationItemExt(
                                                                                                            chRotationPair.Value.PointID,
                                                                                                            chRotationPair.Value.PointSettingID,
                                                                                                            chRotationPair.Value.ChannelSettingID,
                                                                                                            chRotationPair.Value.PointNumber,
                                                                                                            ROTATION_VALUE_VALIDITY.erotVALIDATY_OK,
                                                                                                            rotationValue,
                                                                                                            eRotRow.VibroPointNumber);
                // Entries are keyed by vibro point number and vibro channel setting. When rows
                // collide, the larger value wins: a stored 20 is replaced by a differing 25, while
                // a 15 leaves it unchanged.
                MachineVibroChannelID machineVibroChannelID = new MachineVibroChannelID(eRotRow.VibroPointNumber, eRotRow.VibroChannelSettingID);
                //search all extended rots for machine point and channel
                if (pointExtendedRots.ContainsKey(machineVibroChannelID))
                {
                  if (!pointExtendedRots[machineVibroChannelID].Equals(extendedRotation))
                    if (pointExtendedRots[machineVibroChannelID].Value < extendedRotation.Value)
                      pointExtendedRots[machineVibroChannelID] = extendedRotation;
                }
                else
                  pointExtendedRots.Add(machineVibroChannelID, extendedRotation);
              }
            }
          }//has rotation validity ok
        }
      }
    }
  }
}
