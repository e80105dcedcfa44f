/*
 * Computes band-type vibration parameters for a measurement point from a wave signal, then writes
 * the collected values to the database. CalcSpectrum builds one spectrum per unit type and caches
 * it in a spectrumDatas dictionary that the band methods share; when asked, it also records the
 * average value that the modulation-factor computation needs. CalcModulationFactor, CalcAbsRelBand
 * and CalcRemBand read spectra from that cache, while CalcFilteredWave band-filters the wave
 * itself. Band limits come from CalcBandRanges with a rotation item and are clipped to the wave's
 * frequency range when an edge falls inside it; a low limit above the high limit is logged as a
 * configuration error. StoreCalculatedParametersToDB then walks the values per wave key, runs
 * prepared insert, update or delete commands and reports progress.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using System.Data.SqlClient;
using Zenledor.DomainObjects;
using Zenledor.VDEFacade;
using Zenledor.VdeMath;
using System.Collections;
using Zenledor.VDESrv.CalcInspectionDataOperationNameSpace;
using ValueUnits = Zenledor.DomainObjects.UnitTypes;

namespace Zenledor.VDESrv
{
    /// <summary>
    /// Класс операции вычисления значений измеренных параметров по обработанным данным и сохранения их в БД.
    /// </summary>
    internal partial class CalcInspectionDataOperation : BaseOperation
    {
        #region Методы
        
        /// <summary>
        /// Returns the envelope-spectrum modulation factor for an MF band. It shares spectrumDatas
        /// and averageValues with CalcSpectrum. Because it needs the average value, it forces the
        /// spectrum to be computed again when the spectrum is cached without its average. Any value
        /// type other than MF ends with NotCalculated, but only after the spectrum has been
        /// prepared and cached.
        /// </summary>
        private CalcOperationResult CalcModulationFactor(float[] waveData, Dictionary<int, float[]> spectrumDatas,
            Dictionary<int, float> averageValues, SpectrumProps spectrumProps, WaveProps waveProps, BandData bandData,
            String pointCode, RotationItem ri, out float paramValue)
        {
            paramValue = 0;
            float unitFactor = 1; //коэффициент к размерности для проки проц-ов огибающей спектра
            // A percent unit is computed in the wave's units and scaled by 100 at the end; for
            // example, a raw result of 0.35 becomes 35.
            if (spectrumProps.nUnitType == (Int32)ValueUnits.percentg)
            {
                unitFactor = 100;
                spectrumProps.nUnitType = waveProps.nUnitType; //для вычисления огибающей спектра размерность спекр-а должна быть = размерности волны!
                System.Diagnostics.Debug.Assert((UInt32)ValueUnits.percentg != waveProps.nUnitType);
            }

            if (!averageValues.ContainsKey(spectrumProps.nUnitType))
            {
                // CalcSpectrum returns early for any unit type it finds in spectrumDatas. The
                // entry must be removed first, otherwise the average would never be added to
                // averageValues.
                spectrumDatas.Remove(spectrumProps.nUnitType);
                if (CalcSpectrum(waveData, waveProps, spectrumProps, pointCode, spectrumDatas, averageValues) == CalcOperationResult.WasErrors)
                    return CalcOperationResult.WasErrors;
            }

            float[] spectrumData = spectrumDatas[spectrumProps.nUnitType];
            // A spectrum first cached without an average value (CalcAbsRelBand and
            // CalcSpectrumControlParameter pass null) is computed again above, so the entry exists.
            Single averageValue = averageValues[spectrumProps.nUnitType];

            //для всех полей, кроме тех, которые пересчитываются для каждого оборота, используется непосредственно bandData, иначе выполняется пересчет полей
            if (bandData.ValueType != ValueTypes.MF)  //вычисление только огибающей спектра
                return CalcOperationResult.NotCalculated;

            //пересчитываем верх и низ диапазона для оборотов из-за того, что до этого момента нельзя было определить значения границ
            Single lowBandRange;
            Single highBandRange;
            // Band limits may depend on the rotation item ri; a false result stops the computation
            // with WasErrors.
            if (!CalcBandRanges(ri, bandData, pointCode, out lowBandRange, out highBandRange))
                return CalcOperationResult.WasErrors;

            //спектр будет обрезаться в том случае, если хотя бы одна из границ попадет в диапазон, иначе - нет
            if (lowBandRange > waveProps.fLowFrequency && lowBandRange < waveProps.fHighFrequency ||
                highBandRange > waveProps.fLowFrequency && highBandRange < waveProps.fHighFrequency)
            {
                // Clipping happens only when an edge lies strictly inside the wave range. With a
                // wave range of 10 to 1000 Hz, a band of 5 to 200 becomes 10 to 200. A band of 0
                // to 2000 has no edge inside and is kept as is, as is a band of 1200 to 1500.
                lowBandRange = Math.Max(lowBandRange, waveProps.fLowFrequency);
                highBandRange = Math.Min(highBandRange, waveProps.fHighFrequency);
            }
            // A reversed range, such as 300 to 200 after clipping, is logged with a configuration
            // recommendation and counts as an error.
            if (lowBandRange <= highBandRange)
            {
                // The third argument is the spectral line spacing: a 1000 Hz upper frequency over
                // 400 lines gives 2.5 Hz per line.
                UInt32 mathFuncResult = (UInt32)FunctionCallWrapper.CalculateEnvSpectrumMF(spectrumData, spectrumProps.nLinesCount,
                    waveProps.fHighFrequency / spectrumProps.nLinesCount, lowBandRange, highBandRange, averageValue, ref paramValue);
                // Unlike CalcAbsRelBand, an unreliable math result here yields NotCalculated
                // rather than WasErrors, so the parameter is simply not stored.
                if (!CheckMathResultForCalcParam(pointCode, bandData.Name, mathFuncResult))
                    return CalcOperationResult.NotCalculated;  //если в результате вычислений получились недостоверные данные, то параметр не сохраняем
                paramValue = paramValue * unitFactor;
            }
            else
            {
                string message = String.Format(ResourceLoaderStr.GetString("CalcInspectionDataOperation_CalcBandError"), pointCode, bandData.Name);
                string reason = ResourceLoaderStr.GetString("CalcInspectionDataOperation_CalcBandReason_Limits");
                string recommendations = ResourceLoaderStr.GetString("CalcInspectionDataOperation_CalcBandRecom_FixConfig");
                WriteLogMessage(message, reason, recommendations, m_OperationName, VDEFacade.MessageType.Error);
                return CalcOperationResult.WasErrors;
            }

            return CalcOperationResult.Calculated;
        }

        /// <summary>
        /// Computes the band amplitude for absolute and relative bands from the spectrum in the
        /// band's own unit type, computing and caching that spectrum when it is missing. Both the
        /// value type and the band type must be in the accepted sets; otherwise NotCalculated is
        /// returned with paramValue left at zero.
        /// </summary>
        private CalcOperationResult CalcAbsRelBand(Single[] waveData, Dictionary<Int32, Single[]> spectrumDatas,
            SpectrumProps spectrumProps, BandData bandData, WaveProps waveProps, string pointCode, RotationItem ri,
            out Single paramValue)
        {
            paramValue = 0;
            if (bandData.ValueType != ValueTypes.AbsBand && bandData.ValueType != ValueTypes.Srms2Band
                && bandData.ValueType != ValueTypes.Srms6Band)
                return CalcOperationResult.NotCalculated;
            if (bandData.BandType != BandTypes.AbsBand && bandData.BandType != BandTypes.RelBand
                && bandData.BandType != BandTypes.RelOfBand)
                return CalcOperationResult.NotCalculated;

            // The band's unit type selects which cached spectrum is used, so bands in different
            // units each get their own spectrum entry.
            spectrumProps.nUnitType = (Int32)bandData.UnitType;

            if (!spectrumDatas.ContainsKey(spectrumProps.nUnitType))  //если еще не было вычислено спектра в необходимых единицах измерения
            {
                // Null is passed for averageValues, so only the spectrum is cached;
                // CalcModulationFactor later notices the missing average and computes the spectrum
                // again.
                if (CalcSpectrum(waveData, waveProps, spectrumProps, pointCode, spectrumDatas, null) == CalcOperationResult.WasErrors)
                    return CalcOperationResult.WasErrors;
            }
            Single[] spectrumData = spectrumDatas[spectrumProps.nUnitType];

            //для всех полей, кроме тех, которые пересчитываются для каждого оборота, используется непосредственно bandData, иначе выполняется пересчет полей
            Single lowBandRange;
            Single highBandRange;
            if (!CalcBandRanges(ri, bandData, pointCode, out lowBandRange, out highBandRange))
                return CalcOperationResult.WasErrors;

            //спектр будет обрезаться в том случае, если хотя бы одна из границ попадет в диапазон, иначе - нет
            if (lowBandRange > waveProps.fLowFrequency && lowBandRange < waveProps.fHighFrequency ||
                highBandRange > waveProps.fLowFrequency && highBandRange < waveProps.fHighFrequency)
            {
                // Same clipping rule as in CalcModulationFactor: only an edge strictly inside the
                // wave range triggers it.
                lowBandRange = Math.Max(lowBandRange, waveProps.fLowFrequency);
                highBandRange = Math.Min(highBandRange, waveProps.fHighFrequency);
            }

            if (lowBandRange <= highBandRange)
            {
                // The raw band value computed here is scaled afterwards for Srms2 and Srms6 bands,
                // so a value of 1.0 becomes about 1.414 or 2.828.
                UInt32 mathFuncResult = (UInt32)FunctionCallWrapper.CalculateSpectrumBand(spectrumData, spectrumProps,
                    lowBandRange, highBandRange, out paramValue);
                if (!CheckMathResultForCalcParam(pointCode, bandData.Name, mathFuncResult))
                    return CalcOperationResult.WasErrors;
            }
            else
            {
                string message = String.Format(ResourceLoaderStr.GetString("CalcInspectionDataOperation_CalcBandError"), pointCode, bandData.Name);
                string reason = ResourceLoaderStr.GetString("CalcInspectionDataOperation_CalcBandReason_Limits");
                string recommendations = ResourceLoaderStr.GetString("CalcInspectionDataOperation_CalcBandRecom_FixConfig");
                WriteLogMessage(message, reason, recommendations, m_OperationName, VDEFacade.MessageType.Error);
                return CalcOperationResult.WasErrors;
            }

            //для скз2, скз6 - умножаем на корень из 2 и 8 соответственно
            if (bandData.ValueType == ValueTypes.Srms2Band)
                paramValue = paramValue * (Single)Math.Sqrt(2);
            else if (bandData.ValueType == ValueTypes.Srms6Band)
                paramValue = paramValue * (2 * (Single)Math.Sqrt(2));

            return CalcOperationResult.Calculated;
        }

        /// <summary>
        /// Computes what remains of a band after its related bands are taken out, as sqrt(rem² −
        /// sum²). Here rem is the value over the band's own range and sum is the combined value
        /// over the ranges in RelForRemBands. The spectrum is passed in ready-made. Related bands
        /// take their limits from a rotation item, while the rem band's limits are taken directly
        /// from bandData, without clipping.
        /// </summary>
        private CalcOperationResult CalcRemBand(Single[] spectrumData, SpectrumProps spectrumProps, WaveProps waveProps,
            Guid elementModelInMMSettingID, String pointCode, BandData bandData, IDictionary<Guid, Dictionary<int, RotationItem>> rotations,
            int pointNumber, Guid channelSettingID,
            out Single paramValue)
        {
            paramValue = 0;
            if (bandData.ValueType != ValueTypes.AbsBand && bandData.ValueType != ValueTypes.Rms2Band)
                return CalcOperationResult.NotCalculated;
            if (bandData.BandType != BandTypes.RemBand)
                return CalcOperationResult.NotCalculated;

            // A rem band with no related bands has nothing to subtract and is reported as an error
            // through ReportRemBandNotCalc_NoLinks.
            if (bandData.RelForRemBands.Count == 0)
            {
                ReportRemBandNotCalc_NoLinks(pointCode, bandData.Name);
                return CalcOperationResult.WasErrors;
            }

            //для всех полей, кроме тех, которые пересчитываются для каждого оборота, используется непосредственно bandData, иначе выполняется пересчет полей
            Single lowBandRangeRem = bandData.LowBandRange;
            Single highBandRangeRem = bandData.HighBandRange;
            //высчитываем диапазоны
            Single[] lowBandRangeK = new Single[bandData.RelForRemBands.Count];
            Single[] highBandRangeK = new Single[bandData.RelForRemBands.Count];
            int i = 0;
            RotationItem ri;

            foreach (BandData rkBand in bandData.RelForRemBands)
            {
                if (rkBand.RotationNumber != 0)
                {
                    // The indexer throws KeyNotFoundException when either the element or the
                    // rotation number is missing from rotations.
                    ri = rotations[elementModelInMMSettingID][(Int32)rkBand.RotationNumber];

                    //work-around for RBE 
                    Dictionary<Int32, Dictionary<MachineVibroChannelID, RotationItemExt>> extendedRotations = null;
                    // When an extended rotation exists for this rotation number and for this point
                    // number and channel, it replaces the general rotation item; otherwise the
                    // item taken from rotations stays.
                    if (m_ExtendedRotations.ContainsKey(elementModelInMMSettingID))
                    {
                        extendedRotations = m_ExtendedRotations[elementModelInMMSettingID];

                        Dictionary<MachineVibroChannelID, RotationItemExt> channelsRotations = null;
                        if (extendedRotations.ContainsKey((int)rkBand.RotationNumber))
                        {
                            channelsRotations = extendedRotations[(int)rkBand.RotationNumber];
                            MachineVibroChannelID pcId = new MachineVibroChannelID(pointNumber, channelSettingID);
                            if (channelsRotations.ContainsKey(pcId))
                            {
                                ri = channelsRotations[pcId];
                            }
                        }
                    }
                }
                else
                {
                    // A related band with rotation number 0 has no rotation to derive its limits
                    // from, so the whole rem band fails.
                    this.ReportRemBandNotCalc_BadRBCfg(pointCode, bandData.Name);
                    return CalcOperationResult.WasErrors;
                }

                if (!CalcBandRanges(ri, rkBand, pointCode, out lowBandRangeK[i], out highBandRangeK[i]))
                    return CalcOperationResult.WasErrors;
                i++;
            }
            Single paramValueRkSum;
            // Returns one combined value for all related band ranges in paramValueRkSum; the line
            // spacing is computed as in CalcModulationFactor.
            UInt32 mathFuncResult = (UInt32)FunctionCallWrapper.CalculateSpectrumBandSet(spectrumData, spectrumProps.nLinesCount,
                waveProps.fHighFrequency / spectrumProps.nLinesCount, lowBandRangeK, lowBandRangeK.Length,
                highBandRangeK, highBandRangeK.Length, out paramValueRkSum);
            if (!CheckMathResultForCalcParam(pointCode, bandData.Name, mathFuncResult))
                return CalcOperationResult.WasErrors;

            Single paramValueRemBand;
            mathFuncResult = (UInt32)FunctionCallWrapper.CalculateSpectrumBand(spectrumData, spectrumProps,
                lowBandRangeRem, highBandRangeRem, out paramValueRemBand);
            if (!CheckMathResultForCalcParam(pointCode, bandData.Name, mathFuncResult))
                return CalcOperationResult.WasErrors;

            // Example: a rem band value of 5 and a related-band value of 3 give sqrt(25 − 9) = 4.
            // When the related value is larger than the rem value, the argument is negative and
            // Math.Sqrt returns NaN.
            paramValue = (Single)Math.Sqrt((Double)(paramValueRemBand * paramValueRemBand - paramValueRkSum * paramValueRkSum));

            return CalcOperationResult.Calculated;
        }

        /// <summary>
        /// Produces a band-filtered copy of the wave, converted to the band's unit type, for value
        /// types derived from the wave rather than the spectrum. Spectrum-based types return
        /// NotCalculated, with an empty array in filteredWaveData.
        /// </summary>
        private CalcOperationResult CalcFilteredWave(Single[] waveData, WaveProps waveProps, BandData bandData,
            String pointCode, RotationItem ri, out Single[] filteredWaveData)
        {
            filteredWaveData = new Single[0];
            if (bandData.ValueType == ValueTypes.AbsBand || bandData.ValueType == ValueTypes.MF || bandData.ValueType == ValueTypes.Srms2Band
                || bandData.ValueType == ValueTypes.Srms6Band)
                return CalcOperationResult.NotCalculated;

            //для всех полей, кроме тех, которые пересчитываются для каждого оборота, используется непосредственно bandData, иначе выполняется пересчет полей
            Single lowBandRange = waveProps.fLowFrequency; //отфильтрованная волна, если не указана - считается полной, следовательно, границами диапазона должна быть мин и макс частоты волны
            Single highBandRange = waveProps.fHighFrequency;
            // AbsWave bands keep the full wave range; neither edge lies strictly inside it, so the
            // clipping step leaves it unchanged.
            if (bandData.BandType != BandTypes.AbsWave)
            {
                if (!CalcBandRanges(ri, bandData, pointCode, out lowBandRange, out highBandRange))
                    return CalcOperationResult.WasErrors;
            }

            //волна будет обрезаться в том случае, если хотя бы одна из границ попадет в диапазон, иначе - нет
            if (lowBandRange > waveProps.fLowFrequency && lowBandRange < waveProps.fHighFrequency ||
                highBandRange > waveProps.fLowFrequency && highBandRange < waveProps.fHighFrequency)
            {
                lowBandRange = Math.Max(lowBandRange, waveProps.fLowFrequency);
                highBandRange = Math.Min(highBandRange, waveProps.fHighFrequency);
            }

            if (lowBandRange <= highBandRange)
            {
                // The output buffer has the wave's sample count and is filled in place by
                // ConvertAndFilterWave.
                filteredWaveData = new Single[waveProps.nSamplesCount];
                UInt32 mathFuncResult = (UInt32)FunctionCallWrapper.ConvertAndFilterWave(waveData, waveProps,
                    lowBandRange, highBandRange, WaveFilterType.Band, (Int32)bandData.UnitType, filteredWaveData);
                if (!CheckMathResultForConvertAndFilterWave(pointCode, mathFuncResult))
                    return CalcOperationResult.WasErrors;
            }
            else
            {
                string message = String.Format(ResourceLoaderStr.GetString("CalcInspectionDataOperation_CalcBandError"), pointCode, bandData.Name);
                string reason = ResourceLoaderStr.GetString("CalcInspectionDataOperation_CalcBandReason_Limits");
                string recommendations = ResourceLoaderStr.GetString("CalcInspectionDataOperation_CalcBandRecom_FixConfig");
                WriteLogMessage(message, reason, recommendations, m_OperationName, VDEFacade.MessageType.Error);
                return CalcOperationResult.WasErrors;
            }

            return CalcOperationResult.Calculated;
        }

        /// <summary>
        /// Computes the spectrum for spectrumProps.nUnitType and adds it to spectrumDatas, and adds
        /// its average value to averageValues when that dictionary is given. A unit type already in
        /// spectrumDatas returns Calculated at once and leaves averageValues untouched.
        /// </summary>
        private CalcOperationResult CalcSpectrum(Single[] waveData, WaveProps waveProps, SpectrumProps spectrumProps,
            String pointCode, Dictionary<Int32, Single[]> spectrumDatas, Dictionary<Int32, Single> averageValues)
        {
            // Percent is not a spectrum unit of its own here; the wave's unit is used instead,
            // which is the same key CalcModulationFactor looks up.
            if (spectrumProps.nUnitType == (Int32)ValueUnits.percentg)
                spectrumProps.nUnitType = waveProps.nUnitType;

            if (spectrumDatas.ContainsKey(spectrumProps.nUnitType))
                return CalcOperationResult.Calculated; //если уже какие-то параметры подсчитали и этот тоже вычислили - значит спектр уже подсчитали

            UInt32 mathFuncResult;
            Single[] spectrumData = new Single[0];
            Single avgValue = 0;

            // With a line count of 0, a first call without an output buffer fills spectrumProps
            // with the real line count. The check for this call is given E_INCORRECTARRAYLENGTH,
            // where the second call's check is given 0.
            if (spectrumProps.nLinesCount == 0)
            {
                mathFuncResult = (UInt32)FunctionCallWrapper.WaveToSpectrum(waveData, waveProps, true, ref spectrumProps,
                                                                                    null); //получаем реальное кол-во линий в спектре
                if (!CheckMathResultForSpectrum(pointCode, mathFuncResult, E_INCORRECTARRAYLENGTH))
                    return CalcOperationResult.WasErrors;
            }

            // Sized from the line count now held in spectrumProps, either the configured one or
            // the one returned by the first call.
            spectrumData = new Single[spectrumProps.nLinesCount];
            mathFuncResult = (UInt32)FunctionCallWrapper.WaveToSpectrumEx(waveData, waveProps, true, ref spectrumProps,
                spectrumData, ref avgValue);
            if (!CheckMathResultForSpectrum(pointCode, mathFuncResult, 0))
                return CalcOperationResult.WasErrors;

            // Add throws on a duplicate key. The early return above ensures that a unit type
            // already cached is not added again.
            spectrumDatas.Add(spectrumProps.nUnitType, spectrumData);
            if (averageValues != null)
                averageValues.Add(spectrumProps.nUnitType, avgValue);

            return CalcOperationResult.Calculated;
        }

        /// <summary>
        /// Writes each collected value to the database through prepared commands held in fields,
        /// grouped by wave key, and increments the inserted, deleted and updated counters. Progress
        /// moves from progressValueMin to progressValueMax in equal steps, one per wave key.
        /// </summary>
        private void StoreCalculatedParametersToDB(Guid machineEventID, 
            SortedDictionary<WaveInfoKey, SortedDictionary<Guid, CalcParamValue>> calculatedParameters,
            Single progressValueMin, Single progressValueMax)
        {
            //рассчитаем область после каждого пересчетанного замера, чтобы показывать соответствующий процесс в статусе:
            Single progressArea = (progressValueMax - progressValueMin) / 100; //взяли 100%
            Single progressValueMin2 = progressValueMin; //текущее значение процесса в статусе
            // With a range of 40 to 60 and four wave keys, progressArea is 0.2 and each key adds
            // 25, so progress goes 40, 45, 50, 55, 60. With no keys the step is 0.
            Single progressCalcOnePoint = calculatedParameters.Count > 0 ? 100F / calculatedParameters.Count : 0;
            Single currPointPoints = 0;

            // Progress is reported once at the start of the range, before any command runs.
            Int32 currentProgress = Convert.ToInt32(progressArea * currPointPoints + progressValueMin2);
            _SendProgress(currentProgress);

            //заранее получим указатели на параметры, чтобы каждый раз их не определять:
            SqlParameter sqlInsertMeasureValue_MeasurementID = m_sqlInsertMeasureValue.Parameters["MeasurementID"];
            SqlParameter sqlInsertMeasureValue_MeasureTime = m_sqlInsertMeasureValue.Parameters["MeasureTime"];
            SqlParameter sqlInsertMeasureValue_ChannelSettingID = m_sqlInsertMeasureValue.Parameters["ChannelSettingID"];
            SqlParameter sqlInsertMeasureValue_ParameterSettingID = m_sqlInsertMeasureValue.Parameters["ParameterSettingID"];
            SqlParameter sqlInsertMeasureValue_MachineEventID = m_sqlInsertMeasureValue.Parameters["MachineEventID"];
            SqlParameter sqlInsertMeasureValue_PointID = m_sqlInsertMeasureValue.Parameters["PointID"];

            SqlParameter sqlInsertParamValue_ParamValueID = m_sqlInsertParamValue.Parameters["ParamValueID"];
            SqlParameter sqlInsertValue_Value = m_sqlInsertParamValue.Parameters["Value"];
            SqlParameter sqlInsertParamValue_MeasurementID = m_sqlInsertParamValue.Parameters["MeasurementID"];

            SqlParameter sqlUpdateParamValue_ParamValueID = m_sqlUpdateParamValue.Parameters["ParamValueID"];
            SqlParameter sqlUpdateValue_Value = m_sqlUpdateParamValue.Parameters["Value"];

            SqlParameter sqlDeleteParamValue_MeasurementID = m_sqlDeleteParamValue.Parameters["MeasurementID"];
            
            
            foreach (KeyValuePair<WaveInfoKey, SortedDictionary<Guid, CalcParamValue>> kvp in calculatedParameters)
            {
                WaveInfoKey key = kvp.Key;
                SortedDictionary<Guid, CalcParamValue> measurements = kvp.Value;
                foreach (KeyValuePair<Guid, CalcParamValue> kvp2 in measurements)
                {
                    Guid parameterID = kvp2.Key;
                    CalcParamValue val = kvp2.Value;
                    // A NaN value is never inserted or updated, and nothing is counted for it.
                    bool isNaN = Single.IsNaN(val.Value);

                    // An insert writes two rows: a measurement row, then a value row carrying the
                    // same MeasurementID.
                    if (val.Action == StoreAction.Insert)
                    {
                        if (isNaN == false)
                        {
                            sqlInsertMeasureValue_MeasurementID.Value = val.MeasurementID;
                            sqlInsertMeasureValue_MeasureTime.Value = val.MeasureTime;
                            // Guid.Empty stands for no point or channel and is stored as a
                            // database null.
                            if (key.PointID != Guid.Empty)
                                sqlInsertMeasureValue_PointID.Value = key.PointID;
                            else
                                sqlInsertMeasureValue_PointID.Value = DBNull.Value;
                            if (key.ChannelSettingID != Guid.Empty)
                                sqlInsertMeasureValue_ChannelSettingID.Value = key.ChannelSettingID;
                            else
                                sqlInsertMeasureValue_ChannelSettingID.Value = DBNull.Value;
                            sqlInsertMeasureValue_ParameterSettingID.Value = parameterID;
                            sqlInsertMeasureValue_MachineEventID.Value = machineEventID;

                            // The measurement row is written before the value row that refers to
                            // it by MeasurementID.
                            m_sqlInsertMeasureValue.ExecuteNonQuery();

                            sqlInsertParamValue_ParamValueID.Value = val.ParamValueID;
                            sqlInsertValue_Value.Value = val.Value;
                            sqlInsertParamValue_MeasurementID.Value = val.MeasurementID;
                            m_sqlInsertParamValue.ExecuteNonQuery();
                            m_InsertedValuesCount++;
                        }
                    }
                    else if (val.Action == StoreAction.Delete)
                    {
                        // Deletes run by MeasurementID whatever the value, NaN included, and each
                        // one is counted.
                        sqlDeleteParamValue_MeasurementID.Value = val.MeasurementID;
                        m_sqlDeleteParamValue.ExecuteNonQuery();
                        m_DeletedValuesCount++;
                    }
                    else if (val.Action == StoreAction.Update && isNaN == false)  //в этом случае в базе уже есть такие записи - их необходимо обновить
                    {
                        // An update changes only the value row, found by ParamValueID; the
                        // measurement row is left as it is.
                        sqlUpdateParamValue_ParamValueID.Value = val.ParamValueID;
                        sqlUpdateValue_Value.Value = val.Value;
                        m_sqlUpdateParamValue.ExecuteNonQuery();
                        m_UpdatedValuesCount++;
                    }
                }
                // Progress advances once per wave key after all its parameters are written,
                // however many parameters the key holds.
                currPointPoints += progressCalcOnePoint;
                currentProgress = Convert.ToInt32(progressArea * currPointPoints + progressValueMin2);
                _SendProgress(currentProgress);
            }

            // Setting 100 makes the last report exactly progressValueMax, even with no wave keys
            // or when summed float steps fall short; Convert.ToInt32 rounds to the nearest
            // integer.
            currPointPoints = 100;
            currentProgress = Convert.ToInt32(progressArea * currPointPoints + progressValueMin2);
            _SendProgress(currentProgress);
        }

        #endregion Методы
    }
}
