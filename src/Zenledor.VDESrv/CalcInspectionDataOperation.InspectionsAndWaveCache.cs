// INCLUDES ======================================================================================
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Text;

using Zenledor.AstdFilesCommon;

using Zenledor.DomainObjects;
using Zenledor.VDEConnectivity;
using Zenledor.VDECommon;
using Zenledor.VDEFacade;
using Zenledor.VDESrv.CalcInspectionDataOperationNameSpace;
using Zenledor.VDESrv.FormulasNS;
using Zenledor.VDESrv;


// ===============================================================================================
namespace Zenledor.VDESrv
{
    // -----------------------------------------------------------------------
    internal partial class CalcInspectionDataOperation : BaseOperation
    {
        // -----------------------------------------------------------------------

        private enum BandIndexes
        {
            /// <summary>
            /// Zero-based column ordinals, each member one more than the previous, so the member
            /// order must follow the column order of the band-setting rows it is used to read.
            /// </summary>
            ElementModelSettingID = 0,
            PointSettingID,
            ParameterSettingID,
            Name,
            ValueTypeID,
            BandTypeID,
            LowBandRange,
            HighBandRange,
            Multiplier,
            RotationNumber,
            RemBandSettingID,
            SignalTypeID,
            UnitTypeID
        }
        // -----------------------------------------------------------------------
        private enum DataObjectEnvelopeNameIndexes
        {
            /// <summary>
            /// Same layout as DataObjectNameIndexes, member for member; a column change in either
            /// row shape has to be mirrored here separately.
            /// </summary>
            PointNumber = 0,
            DirectionTypeID,
            ElementModelInMMSettingID,
            WaveLowFrequency,
            WaveHighFrequency,
            SignalTypeID,
            UnitTypeID
        }
        // -----------------------------------------------------------------------
        private enum DataObjectNameIndexes
        {
            PointNumber = 0,
            DirectionTypeID,
            ElementModelInMMSettingID,
            WaveLowFrequency,
            WaveHighFrequency,
            SignalTypeID,
            UnitTypeID
        }
        // -----------------------------------------------------------------------
        private enum EnvelopeIndexes
        {
            /// <summary>
            /// Column ordinals for envelope settings; here the high frequency comes before the low
            /// frequency, so swapping the two members would swap the values read.
            /// </summary>
            ElementModelSettingID = 0,
            PointSettingID,
            ParameterSettingID,
            UnitTypeID,
            EnvelopeHighFrequency,
            EnvelopeLowFrequency,
            Samples,
            SpectrumHighFrequency,
            SpectrumLowFrequency,
            Lines,
            WindowTypeID,
            OverlapValue,
            SpectrumAverageTypeID,
            SpectrumAverageSyncTypeID,
            SpectrumAverageAttenuation,
            SpectrumAverageNumber,
            SpectrumUnitType
        }
        // -----------------------------------------------------------------------
        private enum InspectionInfoIndexes
        {
            /// <summary>
            /// Column ordinals for the inspection header rows, running from the event time through
            /// the machine, shop and plant to the organization name.
            /// </summary>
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
            OrganizationName
        }
        // -----------------------------------------------------------------------
        private enum MMPointsIndexes
        {
            /// <summary>
            /// Column ordinals for machine-model point rows; the trailing comma after Suffix adds
            /// no member.
            /// </summary>
            PointID = 0,
            PointNumber,
            ElementModelInMMSettingID,
            ElementModelSettingID,
            PointSettingID,
            ChannelSettingID,
            DirectionTypeID,
            DirectionTypeSymbol,
            SignalTypeID,
            Name,
            Suffix,
        }
        // -----------------------------------------------------------------------
        private enum MachineEventIndexes
        {
            /// <summary>
            /// Ordinals for the two columns read in CalcInspectionsForMachineEventList: the machine
            /// ID at 0 and the machine event ID at 1.
            /// </summary>
            MachineID = 0,
            MachineEventID
        }
        // -----------------------------------------------------------------------
        private enum MachineFormulaIndexes
        {
            MachineModelSettingID = 0,
            OrderID,
            ParameterSettingID,
            Name,
            Formula,
        }
        // -----------------------------------------------------------------------
        private enum PhaseIndexes
        {
            /// <summary>
            /// Column ordinals for phase settings, which refer to a parent band by name and unit
            /// type.
            /// </summary>
            ElementModelSettingID = 0,
            PointSettingID,
            ParameterSettingID,
            ParentBandName,
            Multiplier,
            RotationNumber,
            SignalTypeID,
            ParentBandUnitTypeID
        }
        // -----------------------------------------------------------------------
        private enum PointFormulaIndexes
        {
            ElementModelSettingID = 0,
            PointSettingID,
            ParameterSettingID,
            Name,
            Formula,
            SignalTypeID
        }
        // -----------------------------------------------------------------------
        private enum RelRemBandIndexes
        {
            /// <summary>
            /// Column ordinals for relative remote band rows; BanTypeID is the name as it stands.
            /// </summary>
            BanTypeID = 0,
            LowBandRange,
            HighBandRange,
            Multiplier,
            RotationNumber
        }
        // -----------------------------------------------------------------------
        private enum RotationParamIndexes
        {
            ElementModelInMMSettingID = 0,
            RotationNumber,
            PointID,
            PointSettingID,
            ChannelSettingID,
            PointNumber,
            Name
        }
        // -----------------------------------------------------------------------
        private enum SyncDataIndexes
        {
            /// <summary>
            /// Column ordinals for synchronization data rows, with the raw sync data last at
            /// position 5.
            /// </summary>
            WaveDataID = 0,
            SyncDataID,
            Count,
            TimePrecision,
            TachoPointID,
            SyncData
        }
        // -----------------------------------------------------------------------
        private enum TachoRegimeParameterIndexes
        {
            SignalTypeID = 0,
            PointNumber,
            Value,
        }
        // -----------------------------------------------------------------------
        private enum VibroParameterIndexes
        {
            /// <summary>
            /// Column ordinals for vibration parameter rows; position 0 is the point number, not a
            /// setting ID.
            /// </summary>
            PointNumber = 0,
            DirectionType,
            ParameterSettingID,
            ValueTypeID,
            UnitTypeID,
            ChannelSignalTypeID,
            BandType,
            LowBandRange,
            HighBandRange,
            RotationCoefficient,
            RotationNumber,
        }
        // -----------------------------------------------------------------------
        private enum VibroParameterValueIndexes
        {
            /// <summary>
            /// Column ordinals for stored vibration parameter values, keyed by point number,
            /// direction and parameter setting.
            /// </summary>
            PointNumber = 0,
            DirectionTypeID,
            ParameterSettingID,
            Value,
        }
        private enum WaveIndexes
        {
            /// <summary>
            /// Column ordinals for wave settings; as in EnvelopeIndexes the high frequency comes
            /// before the low frequency.
            /// </summary>
            ElementModelSettingID = 0,
            PointSettingID,
            ParameterSettingID,
            UnitTypeID,
            WaveHighFrequency,
            WaveLowFrequency,
            Samples,
            SpectrumHighFrequency,
            SpectrumLowFrequency,
            Lines,
            WindowTypeID,
            OverlapValue,
            SpectrumAverageTypeID,
            SpectrumAverageSyncTypeID,
            SpectrumAverageAttenuation,
            SpectrumAverageNumber,
            SpectrumUnitType
        }
        // -----------------------------------------------------------------------

        private class MachineVibroChannelID : IEquatable<MachineVibroChannelID>
        {
            /// <summary>
            /// Equality of MachineVibroChannelID uses only these two readonly fields, so an
            /// instance keeps the same hash for its whole life and can serve as a dictionary key.
            /// </summary>
            private readonly int m_PointNumber;
            private readonly Guid m_ChannelSettingID;

            // -----------------------------------------------------------------------
            public MachineVibroChannelID(int pointNumber, Guid channelSettingID)
            {
                m_PointNumber = pointNumber;
                m_ChannelSettingID = channelSettingID;
            }

            // ---------------------------------------------------------------------------
            public override bool Equals(Object obj)
            {
                // The `as` cast yields null for a null argument or another type, and the check
                // makes both cases return false before the typed Equals runs.
                MachineVibroChannelID id = obj as MachineVibroChannelID;

                return id != null && this.Equals(id);
            }
            // ---------------------------------------------------------------------------
            public override int GetHashCode()
            {
                // XOR of the two field hashes; equal instances have equal fields, so they always
                // get equal hash codes, as dictionaries require.
                return m_PointNumber.GetHashCode() ^ m_ChannelSettingID.GetHashCode();
            }
            // ---------------------------------------------------------------------------
            public bool Equals(MachineVibroChannelID other)
            {
                // Point number is compared first; the channel setting GUID is compared only when
                // the point numbers match.
                if (!this.m_PointNumber.Equals(other.m_PointNumber))
                    return false;

                return this.m_ChannelSettingID.Equals(other.m_ChannelSettingID);
            }

        }

        /// <summary>
        /// Расчет показателей по измерениям для одного события
        /// </summary>
        protected void CalcInspectionsForMachineEvent(Guid machineEventID, float progressValueMin, float progressValueMax)
        {
            try
            {
                // Divides the event's progress range into hundredths. Preparation gets the first
                // hundredth, configuration loading up to the tenth, and formula calculation the
                // rest. Example with min 0 and max 45: step 0.45, preparation 0 to 0.45,
                // configuration 0.45 to 4.5, calculation 4.5 to 45.
                float progressStep = (progressValueMax - progressValueMin) / 100f;
                float progressValueCurrent = progressValueMin;

                // All database work for this event runs in one transaction; the finally block
                // commits it unless a stop was requested, in which case it is rolled back.
                m_TransactedConnection.BeginTransaction();

                float progressCurrentMin, progressCurrentMax;

                progressCurrentMin = progressValueCurrent;
                progressCurrentMax = progressStep * 1 + progressValueCurrent;

                // Подготовка параметров для расчетов 
                PrepareForCalculation(machineEventID, progressCurrentMin, progressCurrentMax);

                if (!IsStopped())
                {
                    // Обработка интервала загрузки данных из БД
                    progressCurrentMin = progressCurrentMax;
                    progressCurrentMax = progressStep * 10 + progressValueCurrent;
                    // Configuration and script objects are rebuilt only when the machine model
                    // setting differs from the one used for the previous event, so consecutive
                    // events of the same model reuse them.
                    if (m_CurrentMachineModelSettingID != m_PreviousMachineModelSettingID)
                    {
                        GetCfgData(progressCurrentMin, progressCurrentMax);

                        m_PreviousMachineModelSettingID = m_CurrentMachineModelSettingID;

                        // Script object names are cleared before the three Prepare calls fill them
                        // again for the new model.
                        m_ScriptObjectNames.Clear();

                        PrepareVibroPointScriptObjects();
                        PrepareParametersScriptObjects();
                        PrepareRotations();
                    }

                    // With no bands, phases, element point formulas or machine formulas configured
                    // there is nothing to calculate; the return still passes through finally,
                    // which commits the transaction.
                    if (!m_HaveCalcBands && !m_HaveCalcPhases && !m_HaveElementPointFormulas
                        && !m_HaveMachineFormulas
                        )
                        return;

                    if (!IsStopped())
                    {
                        // Обработка интервала расчета и сохранения параметров
                        progressCurrentMin = progressCurrentMax;
                        // The calculation phase runs up to the caller's maximum, so the progress
                        // reported for this event ends exactly at progressValueMax.
                        progressCurrentMax = progressValueMax;

                        // Вычисление формул, пре установленной конфигурации, для
                        // одного измерения (результат сохраняется в таблице TPARAMETER_VALUES)
                        CalcParams(machineEventID, progressCurrentMin, progressCurrentMax);
                    }
                }
            }
            catch (Exception e)
            {
                // On failure the transaction is rolled back and the connection disposed, and the
                // exception is passed on wrapped in VDSrvException.
                m_TransactedConnection.Rollback();
                m_TransactedConnection.Dispose();
                throw new VDSrvException(e);
            }
            finally
            {
                // A stop request decides the outcome: work done before the stop is discarded
                // rather than partly committed.
                if (!IsStopped())
                {
                    // всё хорошо - локальные изменения сохраняем
                    m_TransactedConnection.Commit();
                }
                else
                {
                    // в случае прерывания обработки локальные изменения игнорируем
                    m_TransactedConnection.Rollback();
                }
            }
        }

        //-----------------------------------------------------------------
        protected void CalcMachineFormulasForMachineEvent(Guid machineEventID, List<FormulaData> formulas, float progressValueMin, float progressValueMax)
        {
            // When stopped, the full range is reported as done at once, so the caller's overall
            // progress still advances.
            if (IsStopped())
            {
                _SendProgress(Convert.ToInt32(progressValueMax));
                return;
            }

            // Если расчет по машинам-событиям не проводился
            if (formulas.Count == 0)
            {
                // An empty formula list touches no database rows: the old machine formula values
                // are not deleted, and the progress jumps to the end of the range.
                _SendProgress(Convert.ToInt32(progressValueMax));
                return;
            }

            float progressStep = (progressValueMax - progressValueMin) / 100f;
            float progressValueCurrent = progressValueMin;

            // The range is cut into formulas.Count + 1 slices, so after the last formula one slice
            // is left for the store step after the loop.
            float fStepSize = (progressValueMax - progressValueMin) / Convert.ToSingle(formulas.Count + 1);
            float fPos = 0f;

            // Reported position is progressValueMin plus progressStep times fPos; fPos grows by
            // fStepSize after each formula.
            int nNewPos = Convert.ToInt32(progressStep * fPos + progressValueCurrent);
            _SendProgress(nNewPos);

            // если всё окей - расчитанные параметры сразу стораджим в таблицы БД
            SortedDictionary<WaveInfoKey, SortedDictionary<Guid, CalcParamValue>> storage = new SortedDictionary<WaveInfoKey, SortedDictionary<Guid, CalcParamValue>>();

            try
            {
                m_TransactedConnection.BeginTransaction();

                // удаления существующих данных о расчетных параметрах по машинам
                m_sqlDeleteMachineFormulas.Parameters["MachineEventID"].Value = machineEventID;
                m_sqlDeleteMachineFormulas.ExecuteNonQuery();

                foreach (FormulaData formulaData in formulas)
                {
                    CalculateMachineFormula(machineEventID, formulaData.Formula);
                    // The adapter's result, interrupt state and event time are copied into fields
                    // after each formula; the checks below and SaveCalculatedParameter read them
                    // from there.
                    m_ScriptResultInfo = m_FormulasAdapter.ScriptResultInfo;
                    m_ScriptInterruptReason =  m_FormulasAdapter.ScriptInterruptReason;
                    m_ScriptExecutingIsInterrupted = m_FormulasAdapter.IsScriptExecutionInterrupted;
                    m_CurrentEventTime = m_FormulasAdapter.CurrentEventTime;

                    // проверка полученного результата
                    bool fResultGood = m_ScriptResultInfo.ErrorCode == 0 && !m_ScriptExecutingIsInterrupted;
                    if (fResultGood)
                    {
                        // переписать результат в TPARAMETER_VALUES
                        try
                        {
                            // Convert.ToSingle throws InvalidCastException or FormatException for
                            // values it cannot convert and OverflowException, an
                            // ArithmeticException, for values out of range. NaN and infinity are
                            // turned into NotFiniteNumberException, also an ArithmeticException,
                            // so the same catch reports them.
                            float result = Convert.ToSingle(m_ScriptResultInfo.Result);
                            if (Single.IsNaN(result) || Single.IsInfinity(result))
                            {
                                throw new System.NotFiniteNumberException();
                            }

                            // Machine formulas are saved with Guid.Empty in both ID positions
                            // ahead of the parameter setting ID, stamped with the event time taken
                            // from the adapter.
                            SaveCalculatedParameter(storage,
                                                    Guid.Empty, 
                                                    Guid.Empty, 
                                                    formulaData.ParameterSettingID, 
                                                    m_CurrentEventTime, 
                                                    result);
                        }
                        catch (InvalidCastException)
                        {
                            // A conversion failure is reported and flagged in m_fErrorExists, but
                            // the loop goes on with the next formula; only a stop request ends it
                            // early.
                            ReportCalcMachineFormulaConvertError(formulaData.Name, m_ScriptResultInfo.Result);
                            m_fErrorExists = true;
                        }
                        catch (FormatException)
                        {
                            ReportCalcMachineFormulaConvertError(formulaData.Name, m_ScriptResultInfo.Result);
                            m_fErrorExists = true;
                        }
                        catch (ArithmeticException)
                        {
                            ReportCalcMachineFormulaConvertError(formulaData.Name, m_ScriptResultInfo.Result);
                            m_fErrorExists = true;
                        }
                    }
                    else if (m_ScriptExecutingIsInterrupted)
                    {
                        // Расчёт прерван
                        ReportCalcMachineFormulaInterrupted(formulaData.Name);
                        m_fErrorExists = true;
                    }
                    else if (m_ScriptResultInfo.ErrorCode != 0)
                    {
                        ReportCalcMachineFormulaErrorMessage(formulaData.Name, ref m_ScriptResultInfo);
                        m_fErrorExists = true;
                    }

                    // Progress moves on after every formula, whether it succeeded, failed or was
                    // interrupted.
                    fPos += fStepSize;

                    nNewPos = Convert.ToInt32(progressStep * fPos + progressValueCurrent);
                    _SendProgress(nNewPos);

                    // The stop check comes after the progress update, so the last formula handled
                    // before a stop is still counted in the reported progress.
                    if (IsStopped())
                        break;
                }
            }
            catch (Exception e)
            {
                m_TransactedConnection.Rollback();
                m_TransactedConnection.Dispose();
                throw new VDSrvException(e);
            }
            finally
            {
                if (!IsStopped())
                {
                    // всё хорошо - локальные изменения сохраняем
                    m_TransactedConnection.Commit();
                }
                else
                {
                    // в случае прерывания обработки локальные изменения игнорируем
                    m_TransactedConnection.Rollback();
                }
            }

            // progressStep * 100 equals the whole range, so the store step runs from the current
            // position to progressValueMax. It is reached only if the try block did not throw.
            float stepProgressMin = progressStep * fPos + progressValueCurrent;
            float stepProgressMax = progressStep * 100 + progressValueCurrent;
            StoreCalculatedParametersToDB(machineEventID, storage, stepProgressMin, stepProgressMax);
        }

        /// <summary>
        /// Расчет региональных параметрво по измерениям
        /// </summary>
        protected void CalcRegions(SortedDictionary<Guid, List<Guid>> machineEventIDsInMachines, CalcRegionsMode calcRegionsMode, 
                                   float progressValueMin, float progressValueMax)
        {
            float progressStep = (progressValueMax - progressValueMin) / 100f;
            float progressValueCurrent = progressValueMin;

            // With no machines the step is 0 rather than a division by zero, and the loop below
            // does not run.
            float fStepSize = machineEventIDsInMachines.Count > 0
                            ? (progressValueMax - progressValueMin) / Convert.ToSingle(machineEventIDsInMachines.Count)
                            : 0f;
            float fPos = 0f; // расчета региональных параметров

            int nNewPos = Convert.ToInt32(progressStep * fPos + progressValueCurrent);
            _SendProgress(nNewPos);

            foreach (KeyValuePair<Guid, List<Guid>> x in machineEventIDsInMachines)
            {
                // For each machine the temporary table is created, filled with that machine's
                // event IDs, used by the region calculation and then dropped, so each machine's
                // calculation sees only its own events.
                m_sqlCreateTmpRegionTable.ExecuteNonQuery();
                
                List<Guid> eventsIDs = x.Value;
                // The lists built in CalcInspectionsForMachineEventList always hold at least one
                // event, because a list is created only when a row for its machine is read.
                if (eventsIDs.Count != 0)
                {
                    for (int idxVal = 0; idxVal < eventsIDs.Count; idxVal++)
                    {
                        m_sqlInsertTmpRegionsTable.Parameters["EventId"].Value = eventsIDs[idxVal];
                        m_sqlInsertTmpRegionsTable.ExecuteNonQuery();
                    }

                    m_sqlRegionCalc.Parameters["MachineId"].Value = x.Key;
                    // The mode is passed as its integer value, so the region calculation tells
                    // parameter-only runs from machine-formula runs by that number.
                    m_sqlRegionCalc.Parameters["CalcMode"].Value = (int)calcRegionsMode;
                    m_sqlRegionCalc.ExecuteNonQuery();

                    m_sqlDropTmpRegionsTable.ExecuteNonQuery();

                    fPos += fStepSize;
                    nNewPos = Convert.ToInt32(progressStep * fPos + progressValueCurrent);
                    _SendProgress(nNewPos);
                }
            }
        }

        /// <summary>
        /// Расчет показателей для всех событий
        /// </summary>
        protected void CalcInspectionsForMachineEventList()
        {
            // Reads every inspection event once. It builds a flat list of event IDs for the
            // per-event loop and a map from machine ID to that machine's event IDs for the region
            // calculations.
            List<Guid> machineEventsIDs = new List<Guid>();
            //SortedList<machineID, List<machineEventID>>
            SortedDictionary<Guid, List<Guid>> machineEventIDsInMachines = new SortedDictionary<Guid, List<Guid>>();
            m_sqlSelectInspectionEvents.Parameters["TypeEventID"].Value = (int)MachineEventTypes.Inspection;
            using (SqlDataReader dr = m_sqlSelectInspectionEvents.ExecuteReader())
            {
                Guid machineID = Guid.Empty;
                List<Guid> machineEventIDsForMachine = new List<Guid>();
                while (dr.Read())
                {
                    Guid machID = dr.GetGuid((int)MachineEventIndexes.MachineID);
                    Guid machEventID = dr.GetGuid((int)MachineEventIndexes.MachineEventID);
                    machineEventsIDs.Add(machEventID);
                    // Grouping relies on each machine's rows arriving next to each other. A new
                    // list starts whenever the machine ID changes, so a machine that appeared
                    // again after another machine would reach Add with an existing key, and
                    // SortedDictionary would throw.
                    if (machID != machineID)
                    {
                        machineEventIDsForMachine = new List<Guid>();
                        machineEventIDsInMachines.Add(machID, machineEventIDsForMachine);
                        machineID = machID;
                    }
                    machineEventIDsForMachine.Add(machEventID);
                }
            }

            // The list of machine formulas to calculate starts empty here; the second phase below
            // works through whatever it holds after the per-event loop.
            m_MachineFormulasToCalculate = new List<MachineEventFormulas>();

            if (machineEventsIDs.Count > 0 && !IsStopped())
            {
                float progressValueMin = 0f;
                // progressValueMax is each event's share of the first 45 percent. Example with 9
                // events: each gets 5, so the events cover 0–5, 5–10, and so on up to 40–45.
                float progressValueMax = 45f / machineEventsIDs.Count; // 45% прогресса на расчет классификации осей

                // Расчет показателей
                foreach (Guid machEventID in machineEventsIDs)
                {
                    CalcInspectionsForMachineEvent(machEventID, progressValueMin, progressValueMin + progressValueMax);

                    if (IsStopped())
                        break;

                    progressValueMin += progressValueMax;
                }
            }
            // The first region pass runs even after a stop request or with no events, over the
            // range PROGRESS_PARAMS to PROGRESS_PARAMS_REGIONS.
            CalcRegions(machineEventIDsInMachines, CalcRegionsMode.ParametersOnly, PROGRESS_PARAMS, PROGRESS_PARAMS_REGIONS);

            // фаза 2 расчета сгенерированных по расчетным параметрам машин,
            // что требует определения комбинации расчетных параметров и наследования регионов
            // по типу наследования параметров данной машины
            _SendProgress(PROGRESS_PARAMS_REGIONS);

            if (m_MachineFormulasToCalculate.Count > 0 && !IsStopped())
            {
                float progressValueCurrent = PROGRESS_PARAMS_REGIONS;
                // The share per machine formula entry is still 45 divided by the number of
                // inspection events, not by the number of formula entries. Example: 9 events and 3
                // formula entries advance by 5 each.
                float progressStep = 45f / machineEventsIDs.Count; // 45% прогресса на расчет классификации осей
                // Расчет показателей
                foreach (MachineEventFormulas machFormulas in m_MachineFormulasToCalculate)
                {
                    CalcMachineFormulasForMachineEvent(machFormulas.MachineEventID, machFormulas.Formulas, progressValueCurrent, progressValueCurrent + progressStep);
                    if (IsStopped())
                        break;

                    progressValueCurrent += progressStep;
                }
            }
            // The second region pass applies only to machine formula results and covers the
            // progress from PROGRESS_MACHINE_FORMULAS to 100.
            CalcRegions(machineEventIDsInMachines, CalcRegionsMode.MachineFormulasOnly, PROGRESS_MACHINE_FORMULAS, 100);
            _SendProgress(SCRIPT_CHECK_CANCEL_INTERVAL);
        }

        /// <summary>
        /// Расчет показателей по измерениям
        /// </summary>
        protected void CalcInspections()
        {
            // The counters are zeroed before the run, so the trace totals written below cover only
            // this call.
            m_InsertedValuesCount = 0;
            m_UpdatedValuesCount = 0;
            m_DeletedValuesCount = 0;
            _SendProgress(0);
            CalcInspectionsForMachineEventList();
            _SendProgress(SCRIPT_CHECK_CANCEL_INTERVAL);

            System.Diagnostics.Trace.WriteLine("");
            System.Diagnostics.Trace.WriteLine(String.Format("          Добавлено параметров: {0}", m_InsertedValuesCount));
            System.Diagnostics.Trace.WriteLine(String.Format("          Обновлено параметров: {0}", m_UpdatedValuesCount));
            System.Diagnostics.Trace.WriteLine(String.Format("          Удалено параметров:   {0}", m_DeletedValuesCount));
            System.Diagnostics.Trace.WriteLine("");
        }
    }

    // -----------------------------------------------------------------------
    internal class CacheForCalcWaves
    {
        /// <summary>
        /// Identifiers and attributes of one stored wave: its measurement, point, channel and
        /// parameter settings, validity, signal type and direction.
        /// </summary>
        public class WaveIds
        {
            public DateTime MeasureTime;
            public Guid PointId;
            public Guid ChannelSettingID;
            public Guid ParameterSettingID;
            public Guid MeasureID;
            public Guid WaveDataID;
            public ValidityDataTypes WaveValidity;
            public SignalTypes SignalType;
            public DirectionTypes DirType;
        }

        private enum LoadCacheIndexes
        {
            /// <summary>
            /// Ordinals matching the SELECT column order in LoadCache. PointNumber is read only to
            /// key the per-point lists and is not copied into WaveIds.
            /// </summary>
            MachineEventID = 0,
            MeasureTime,
            PointID,
            PointNumber,
            ChannelSettingID,
            ParameterSettingID,
            WaveDataid,
            WaveValidity,
            MeasurementID,
            SignalType,
            DirectionType
        }

        /// <summary>
        /// The first and last point numbers set by Reset bound the point walk in NextWaveIds; the
        /// last is inclusive.
        /// </summary>
        private int m_FirstPointNumber; // кеш для начала диапазана загружаемых точек для текущего события
        private int m_LastPointNumber;  // конец диапазона
        
        /// <summary>
        /// The point being walked in NextWaveIds and the event whose waves are being walked, both
        /// set by Reset.
        /// </summary>
        private int m_CurrentPointNumber; // текущая точка и список
        private Guid m_CurrentEventID;  // текущее события (для которого производится вычисление)

        /// <summary>
        /// Index into m_CurrentPointList of the next wave to return, plus the highest point number
        /// seen in any cached row, which caps the walk's upper bound.
        /// </summary>
        private int m_CurrentListNumber; // текущий параметр массива 
        private int m_MaxPointNumber;    // максимальное значение точки для кеша

        /// <summary>
        /// Point number to waves map for the current event, or null when the cache has no waves for
        /// that event; NextWaveIds returns false at once in that case.
        /// </summary>
        private Dictionary<int, List<WaveIds>> m_CurrentPntWaves;
        private List<WaveIds> m_CurrentPointList;
        /// <summary>
        /// Whole cache: machine event ID, then point number, then the waves of that point in reader
        /// order.
        /// </summary>
        private readonly Dictionary<Guid, Dictionary<int, List<WaveIds>>> m_WaveIDs = new Dictionary<Guid, Dictionary<int, List<WaveIds>>>();

        /// <summary>
        /// The ID list is kept by reference; LoadCache reads it only once, on the first load.
        /// </summary>
        private readonly List<Guid> m_IdList;
        private readonly bool m_IsMachineEventIDs; // в List<Guid> будут machineEventID(если true) или machineID
        /// <summary>
        /// Set only when at least one row is read, so an empty result leaves it false and every
        /// later call runs the query again.
        /// </summary>
        private bool m_CacheLoaded;

        /// <summary>
        /// The constructor runs no query; the cache loads on the first call that needs it.
        /// </summary>
        public CacheForCalcWaves(List<Guid> Idlist, bool isMachineEventIDs)
        {
            m_IdList = Idlist;
            m_IsMachineEventIDs = isMachineEventIDs; 
        }

        /// <summary>
        /// устанавливает диапазон точек, проводит загрузку кэша если необходимо
        /// </summary>
        /// <param name="trsConnection">траназакционное соединение</param>
        /// <param name="eventID">ID события</param>
        /// <param name="firstPointNumber">точка с которой начать</param>
        /// <param name="lastPointNumber">точка которой заканчивать (включительно)</param>
        public void Reset(SQLTransactConnection trsConnection, Guid eventID, int firstPointNumber, int lastPointNumber)
        {
            // Loads the cache if needed, then starts a new walk over one event's points. The upper
            // bound is clamped to the highest cached point number: with a maximum of 12, a range
            // of 1 to 20 becomes 1 to 12.
            LoadCache(trsConnection);
            m_CurrentPntWaves = null;
            m_CurrentPointList = null;
            m_FirstPointNumber = firstPointNumber;
            m_LastPointNumber = lastPointNumber;
            if (m_LastPointNumber > m_MaxPointNumber)
            {
                m_LastPointNumber = m_MaxPointNumber;
            }
            m_CurrentEventID = eventID; 
            m_CurrentPointNumber = m_FirstPointNumber;
            m_CurrentListNumber = 0;
            // TryGetValue leaves m_CurrentPntWaves null for an event with no cached waves, which
            // makes the walk empty.
            m_WaveIDs.TryGetValue(m_CurrentEventID, out m_CurrentPntWaves);
        }

        /// <summary>
        /// Возвращает очередной параметр из кеша
        /// </summary>
        /// <param name="wid">параметр из кэша</param>
        /// <returns>true - если параметр есть и он заполне</returns>
        public bool NextWaveIds(out WaveIds wid)
        {
            // Returns waves in point number order within the Reset range, skipping numbers with no
            // waves. Example: points 2 (two waves) and 5 (one wave) in a range of 1 to 6 give 2a,
            // 2b, 5a, and then false.
            wid = null;
            if (m_CurrentPntWaves == null)
            {
                return false;
            }

            if (m_CurrentPointList == null || m_CurrentListNumber >= m_CurrentPointList.Count)
            {   
                // The point number goes up only after a list is used up. On the first call after
                // Reset the list is null, so the search starts at the first point itself.
                if (m_CurrentPointList != null && m_CurrentListNumber >= m_CurrentPointList.Count)
                {
                    // если закончили обрабатывать предыдущую точку - перобразуем номер следующий
                    // иначе оставляем на ту же точку как в первый раз, если список задан
                    m_CurrentPointNumber++;
                }
                m_CurrentPointList = null;
                m_CurrentListNumber = 0;

                // Scans forward to the next point number that has waves; TryGetValue sets
                // m_CurrentPointList to null for each number it misses.
                while (m_CurrentPointNumber <= m_LastPointNumber && !m_CurrentPntWaves.TryGetValue(m_CurrentPointNumber, out m_CurrentPointList))
                {
                    m_CurrentPointNumber++;
                }
                // Past the last point the list stays null; later calls find the number already
                // beyond the bound and keep returning false.
                if (m_CurrentPointList == null)
                {
                    return false;
                }
            }
            wid = m_CurrentPointList[m_CurrentListNumber];
            m_CurrentListNumber++;
            return true;
        }

        /// <summary>
        /// Returns the cache's own per-point map for the event, or null if the event has no waves;
        /// changes to it change the cache.
        /// </summary>
        public Dictionary<int, List<WaveIds>> GetWaveIdsByEvent(SQLTransactConnection trsConnection, Guid machineEventID)
        {
            LoadCache(trsConnection);
            Dictionary<int, List<WaveIds>> res;
            m_WaveIDs.TryGetValue(machineEventID, out res);
            return res;

        }

        /// <summary>
        /// Totals the wave lists of every point of the event; an event not in the cache gives 0.
        /// </summary>
        public int GetWaveCount(SQLTransactConnection trsConnection, Guid machineEventID)
        {
            LoadCache(trsConnection);
            int res = 0;
            Dictionary<int, List<WaveIds>> res1;
            if (m_WaveIDs.TryGetValue(machineEventID,out res1))
            {
                foreach (KeyValuePair<int, List<WaveIds>> rs in res1)
                {
                    res += rs.Value.Count;
                }
            }
            return res;
            
        }
        /// <summary>
        /// Fills m_WaveIDs with one WaveIds per wave data row, for all IDs in m_IdList in a single
        /// query.
        /// </summary>
        private void LoadCache(SQLTransactConnection trsConnection)
        {
            if (m_CacheLoaded)
            {
                return;
            }

            StringBuilder sb = new StringBuilder();

            SqlDataReader dr = null;
            SqlCommand sqlWaveIds = null;
            // Each ID becomes an equality test joined by OR, in GUID "D" format, on either the
            // event or the machine column. An empty list yields the condition 0=1, which matches
            // no rows.
            if (m_IdList.Count > 0)
            {
                for (int i = 0; i < m_IdList.Count; i++)
                {
                    if (i > 0)
                    {
                        sb.Append(" OR "); //для 1 сначала не надо
                    }
                    string partIDForSQL = m_IsMachineEventIDs ? string.Format("ME.MACHINE_EVENT_ID=('{0}')",m_IdList[i].ToString("D")) : string.Format("ME.MACHINE_ID=('{0}')", m_IdList[i].ToString("D"));
                    sb.Append(partIDForSQL);
                }
            }
            else
            {
                sb.Append(@"0=1");
            }
            // мы должны учитывать, что отменённые измерения и измерения без данных не будут иметь соответствующей WAVES записи
            string sqlGetWaves = @"

                SELECT 
                    M.MACHINE_EVENT_ID, M.MEASURE_TIME, M.POINT_ID,P.POINT_NUMBER, M.CHANNEL_SETTING_ID,M.PARAMETER_SETTING_ID,
	                WD.WAVE_DATA_ID,WD.WAVE_VALIDITY,M.MEASUREMENT_ID,PS.SIGNAL_TYPE_ID,CS.DIRECTION_TYPE_ID
                FROM 
                    TWAVE_DATA WD 
                        JOIN TMEASUREMENTS M ON WD.MEASUREMENT_ID=M.MEASUREMENT_ID
                        JOIN TCHANNEL_SETTINGS CS ON M.CHANNEL_SETTING_ID=CS.CHANNEL_SETTING_ID
                        JOIN TPARAMETER_SETTINGS PS ON M.PARAMETER_SETTING_ID=PS.PARAMETER_SETTING_ID
		                JOIN TPOINT P ON M.POINT_ID=P.POINT_ID
                        JOIN TMACHINE_EVENTS ME ON ME.MACHINE_EVENT_ID = M.MACHINE_EVENT_ID
                WHERE  " + sb;



            try
            {
                // The command comes from the transactional connection passed in, so the query runs
                // on that connection.
                sqlWaveIds = trsConnection.CreateCommand(sqlGetWaves);
            
                dr = sqlWaveIds.ExecuteReader();

                while (dr.Read())
                {
                    // Rows are grouped by machine event and then by point number, creating the
                    // inner dictionary and the list on first sight.
                    Guid measurementEventID = dr.GetGuid((int)LoadCacheIndexes.MachineEventID);
                    int pntNumber = dr.GetInt32((int) LoadCacheIndexes.PointNumber);
                    // m_MaxPointNumber is the maximum over all cached events, not per event, so
                    // Reset clamps against the overall highest point number.
                    if (m_MaxPointNumber < pntNumber)
                    {
                        m_MaxPointNumber = pntNumber;
                    }
                    Dictionary<int, List<WaveIds>> pointWaves;
                    if (!m_WaveIDs.TryGetValue(measurementEventID, out pointWaves))
                    {
                        pointWaves = new Dictionary<int, List<WaveIds>>();
                        m_WaveIDs.Add(measurementEventID, pointWaves);
                    }
                    List<WaveIds> wvlst;
                    if (!pointWaves.TryGetValue(pntNumber, out wvlst))
                    {
                        wvlst = new List<WaveIds>();
                        pointWaves.Add(pntNumber, wvlst);
                    }
                    WaveIds wi = new WaveIds();
                    wi.MeasureTime = dr.GetDateTime((int)LoadCacheIndexes.MeasureTime);
                    wi.PointId = dr.GetGuid((int)LoadCacheIndexes.PointID);
                    wi.ChannelSettingID = dr.GetGuid((int) LoadCacheIndexes.ChannelSettingID);
                    wi.ParameterSettingID = dr.GetGuid((int)LoadCacheIndexes.ParameterSettingID);
                    wi.WaveDataID = dr.GetGuid((int)LoadCacheIndexes.WaveDataid);
                    wi.MeasureID = dr.GetGuid((int) LoadCacheIndexes.MeasurementID);
                    // Validity, direction and signal type are stored as integers and cast to their
                    // enums without range checks.
                    wi.WaveValidity = (ValidityDataTypes)dr.GetInt32((int)LoadCacheIndexes.WaveValidity); 
                    wi.DirType = (DirectionTypes)dr.GetInt32((int)LoadCacheIndexes.DirectionType);
                    wi.SignalType = (SignalTypes)dr.GetInt32((int)LoadCacheIndexes.SignalType);
                    wvlst.Add(wi);
                    m_CacheLoaded = true;
                }
            }
            finally
            {
                // The reader is closed and disposed before its command, and both are released even
                // when reading throws.
                if (dr != null)
                {
                    dr.Close();
                    dr.Dispose();
                }

                if (sqlWaveIds != null)
                {
                    sqlWaveIds.Dispose();
                }
            }
        }
    }

}
