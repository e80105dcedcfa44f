/*
 * Evaluates a point formula as a test without real measurements. It reads the point's waveform or
 * envelope signal settings and the rotation count from SQL. It registers unit and value-type
 * globals and the channel names used in the formula, then runs the script on a VBScriptExecutor
 * with a 15 s limit. When the script asks for a channel object, GetDataObject builds a generated
 * test channel from those stored settings. OnExecutionEndEventHandler stores the result and
 * signals m_ScriptWaitEvent, which DoOperation polls between stop checks.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Text.RegularExpressions;
using System.Threading;

using VdeMathLib;

using Zenledor.VDECommon;
using Zenledor.VDEScripting;

using Zenledor.DomainObjects;



namespace Zenledor.VDESrv
{
    class CalcPointFormulaTestOperation : BaseOperation
    {
        /// <summary>
        /// Milliseconds given to the executor as its time limit; with the 100 ms poll this is up to
        /// 150 checks of IsStopped.
        /// </summary>
        private const Int32 ScriptTimeout = 15000;
        private const Int32 ScriptCheckCancelInterval = 100;

        private readonly String m_FormulaText;
        private readonly Guid m_PointSettingsID;
        private readonly SignalTypes m_SignalType;

        private readonly VBScriptExecutor m_VBScriptExecutor;
        /// <summary>
        /// Manual-reset event, initially unsignalled; it is set once by OnExecutionEndEventHandler
        /// when the script ends by any route.
        /// </summary>
        private readonly ManualResetEvent m_ScriptWaitEvent;

        /// <summary>
        /// Filled by GetSignalProperties and read by GetDataObject while the script runs; left
        /// unset if the query returns no row.
        /// </summary>
        private SignalProperties m_SignalProperties;
        private ScriptResultInfo m_Result;
        /// <summary>
        /// Number of rotation rows counted by GetRotationCount and passed to GenerateTest for every
        /// channel object.
        /// </summary>
        private Int32 m_RotationCount;

        public CalcPointFormulaTestOperation(BaseOperation parentOperation, IDCObject_MainProperties contextObject, Guid pointSettingsID,
            SignalTypes signalType, String formulaText)
            : base(parentOperation, contextObject)
        {
            this.m_OperationName = ResourceLoaderStr.GetString("CalcPointFormulaTestOperation");
            this.m_ActivityName = this.m_OperationName;

            this.m_OperationAction = OperationActionType.DataRead;
            this.m_CurrentHandler.RequestedBlockState = BlockState.BlockForRead;
            this.m_CurrentHandler.Rights = ReqRights.R;
            this.m_UseSQL = true;

            this.m_PointSettingsID = pointSettingsID;
            this.m_SignalType = signalType;
            this.m_FormulaText = formulaText;
            this.m_VBScriptExecutor = new VBScriptExecutor();
            this.m_ScriptWaitEvent = new ManualResetEvent(false);
        }



        #region BaseOperation members

        protected override void DoOperation(Int32 numberToCheck, System.ComponentModel.AsyncOperation asyncOp)
        {
            Exception firstError = null;

            try
            {
                SendProgress(0, asyncOp, this.m_ActivityName);

                // Both reads must come before the script starts, because GetDataObject uses their
                // results when the script asks for a channel.
                this.GetSignalProperties();
                this.GetRotationCount();

                this.RegisterGlobalDataObjects();
                this.RegisterDataObjects();

                // The handler is attached before the script starts so that the very first channel
                // request is answered.
                this.m_VBScriptExecutor.GetDataObject += new GetDataObjectEventHandler(this.GetDataObject);
                this.m_VBScriptExecutor.SetScript(this.m_FormulaText);

                this.m_VBScriptExecutor.BeginCalculateScriptResultWithTimeOut(ScriptTimeout, this.OnExecutionEndEventHandler);

                while (!this.m_ScriptWaitEvent.WaitOne(ScriptCheckCancelInterval, false))
                {
                    if (this.IsStopped())
                    {
                        this.m_VBScriptExecutor.InterruptExecution();
                        this.m_ScriptWaitEvent.WaitOne();
                        break;
                    }
                }


                this.m_IsHaveResults = true;

                SendProgress(100, asyncOp, this.m_ActivityName);
            }
            catch (Exception exc)
            {
                firstError = exc;
                Zenledor.VDEFacade.VDException.Report(exc, this.m_CurrentHandler.CurrentClientHandler.ClientName, this.m_ContextObject.DBName);
            }
            finally
            {
                // Removing a new delegate for the same target and method detaches the one added
                // earlier, since delegates compare by target and method.
                this.m_VBScriptExecutor.GetDataObject -= new GetDataObjectEventHandler(this.GetDataObject);
                this.Complete(firstError, asyncOp);
            }
        }


        public override Boolean GetResult(out Object Result)
        {
            Result = this.m_Result;
            return true;
        }


        public override void Dispose()
        {
            base.Dispose();
            // The executor and the wait event are owned by this operation and released after the
            // base cleanup.
            this.m_VBScriptExecutor.Dispose();
            this.m_ScriptWaitEvent.Close();
        }

        #endregion
        

        /// <summary>
        /// Column ordinals in the order both queries in GetSignalProperties select them; the
        /// waveform and envelope queries keep the same column order so one mapping serves both.
        /// </summary>
        private enum SignalIndexes
        {
            SampleCount = 0,
            LowFrequency = 1,
            HighFrequency = 2,
            UnitType = 3,
            SpectrumLineCount = 4,
            SpectrumWindowType = 5,
            SpectrumAverageType = 6,
            SpectrumAverageCount = 7,
            SpectrumOverlapPercent = 8
        }

        private class SignalProperties
        {
            public readonly Int32 m_SampleCount;
            public readonly Single m_LowFrequency;
            public readonly Single m_HighFrequency;
            public readonly UnitTypes m_UnitType;

            public readonly Int32 m_SpectrumLineCount;
            public readonly Int32 m_SpectrumWindowType;
            public readonly Int32 m_SpectrumAverageType;
            public readonly Int32 m_SpectrumAverageCount;
            public readonly Int32 m_SpectrumOverlapPercent;

            public SignalProperties(Int32 sampleCount, Single lowFrequency, Single highFrequency, UnitTypes unitType,
                Int32 spectrumLineCount, Int32 spectrumWindowType, Int32 spectrumAverageType, Int32 spectrumAverageCount, Int32 spectrumOverlapPercent)
            {
                m_SampleCount = sampleCount;
                m_LowFrequency = lowFrequency;
                m_HighFrequency = highFrequency;
                m_UnitType = unitType;

                m_SpectrumLineCount = spectrumLineCount;
                m_SpectrumWindowType = spectrumWindowType;
                m_SpectrumAverageType = spectrumAverageType;
                m_SpectrumAverageCount = spectrumAverageCount;
                m_SpectrumOverlapPercent = spectrumOverlapPercent;
            }
        }

        /// <summary>
        /// Called by the executor for each data object name the script uses. It upper-cases the
        /// name, takes the first match of Formulas.ExpressionPoint and picks the channel class from
        /// the matched text. For example, "wavparams" becomes "WAVPARAMS" and gets a wave channel.
        /// The channel is then filled with test data generated from the stored sample count, unit,
        /// frequency band and rotation count, plus the spectrum settings.
        /// </summary>
        public void GetDataObject(Object sender, GetDataObjectEventArgs e)
        {
            String name = e.Name.ToUpper();

            // The regex is built on every request; RegexOptions.Compiled adds compile cost each
            // time.
            Regex reg = new Regex(Formulas.ExpressionPoint, RegexOptions.IgnoreCase | RegexOptions.Compiled);
            Match match = reg.Match(name);

            if (match.Success)
            {
                IVdeChannelDataInit vdeChannelData = null;

                // Only the four literal values WAV, WAVPARAMS, ENV and ENVPARAMS select a channel
                // class.
                switch (match.Value.ToUpper())
                {
                    case "WAV":
                    case "WAVPARAMS":
                        vdeChannelData = new VdeWaveChannelDataClass();
                        break;
                    case "ENV":
                    case "ENVPARAMS":
                        vdeChannelData = new VdeEnvelopeChannelDataClass();
                        break;
                }

                vdeChannelData.SetName(match.Value);
                vdeChannelData.SetLanguage((UInt32)CommonLocaleInfo.GetVdeRunningLanguage());
                vdeChannelData.GenerateTest((UInt32)this.m_SignalProperties.m_SampleCount, (UInt32)this.m_SignalProperties.m_UnitType,
                    this.m_SignalProperties.m_LowFrequency, this.m_SignalProperties.m_HighFrequency, (UInt32)this.m_RotationCount);
                vdeChannelData.LoadSpectrumProps(this.m_SignalProperties.m_SpectrumLineCount, (UInt32)this.m_SignalProperties.m_SpectrumWindowType,
                                                 (UInt32)this.m_SignalProperties.m_SpectrumAverageType, (UInt32)this.m_SignalProperties.m_SpectrumAverageCount, 
                                                 (UInt32)this.m_SignalProperties.m_SpectrumOverlapPercent);

                // Leaving e.DataObject unset when the regex does not match lets the request go
                // unanswered by this handler.
                e.DataObject = vdeChannelData;
            }
        }

        /// <summary>
        /// Always adds ValueTypesScriptObject, then adds one unit-types object chosen by the single
        /// current notation row: Si adds the SI object and Ft adds the FPS object. Any other
        /// notation adds no unit object. The reader reads only the first row.
        /// </summary>
        private void RegisterGlobalDataObjects()
        {
            Dictionary<String, Object> globals = new Dictionary<String, Object>();

            globals.Add(typeof(ValueTypesScriptObject).Name, new ValueTypesScriptObject());

            using (SqlCommand command = new SqlCommand("SELECT NOTATION_TYPE_ID FROM TNOTATION_CURRENT", this.m_SQLConnection))
            {
                using (SqlDataReader reader = command.ExecuteReader())
                {
                    reader.Read();

                    switch ((CalcNotations)reader.GetInt32(0))
                    {
                        case CalcNotations.Si:
                            globals.Add(typeof(SiUnitTypesScriptObject).Name, new SiUnitTypesScriptObject());
                            break;

                        case CalcNotations.Ft:
                            globals.Add(typeof(FpsUnitTypesScriptObject).Name, new FpsUnitTypesScriptObject());
                            break;
                    }
                }
            }

            this.m_VBScriptExecutor.RegisterGlobalDataObjects(globals, true);
        }

        /// <summary>
        /// Chooses the waveform tables when m_SignalType is WaveformSignal and the envelope tables
        /// for any other value. It then joins channel, parameter and spectrum settings for the
        /// point setting ID and takes only the first row returned.
        /// </summary>
        private void GetSignalProperties()
        {
            using (SqlCommand command = new SqlCommand(this.m_SignalType== SignalTypes.WaveformSignal ?
                @"
                SELECT
                    WS.SAMPLES,
                    WS.WAVE_LOW_FREQUENCY,
                    WS.WAVE_HIGH_FREQUENCY,
                    PS.UNIT_TYPE_ID,
					SS.LINES,
					SS.WINDOW_TYPE_ID,
					SS.SPECTRUM_AVERAGE_TYPE_ID,
					SS.SPECTRUM_AVERAGE_NUMBER,
					SS.OVERLAP_VALUE
                FROM
		            TCHANNEL_SETTINGS CS
                JOIN TCHANNEL_PARAMETER_LINKS CPL ON
                    CS.CHANNEL_SETTING_ID = CPL.CHANNEL_SETTING_ID AND
                    CS.POINT_SETTING_ID = @PointSettingID
		        JOIN TPARAMETER_SETTINGS PS ON
                    CPL.PARAMETER_SETTING_ID = PS.PARAMETER_SETTING_ID
		        JOIN TWAVE_SETTINGS WS ON PS.PARAMETER_SETTING_ID = WS.PARAMETER_SETTING_ID
				JOIN TSPECTRUM_SETTINGS SS ON WS.WAVE_SETTING_ID = SS.WAVE_SETTING_ID" :
                @"
                SELECT
                    ES.SAMPLES,
                    ES.ENVELOPE_LOW_FREQUENCY,
                    ES.ENVELOPE_HIGH_FREQUENCY,
                    PS.UNIT_TYPE_ID,
					SS.LINES,
					SS.WINDOW_TYPE_ID,
					SS.SPECTRUM_AVERAGE_TYPE_ID,
					SS.SPECTRUM_AVERAGE_NUMBER,
					SS.OVERLAP_VALUE
                FROM
		            TCHANNEL_SETTINGS CS
                JOIN TCHANNEL_PARAMETER_LINKS CPL ON
                    CS.CHANNEL_SETTING_ID = CPL.CHANNEL_SETTING_ID AND
                    CS.POINT_SETTING_ID = @PointSettingID
	            JOIN TPARAMETER_SETTINGS PS ON
                    CPL.PARAMETER_SETTING_ID = PS.PARAMETER_SETTING_ID
	            JOIN TENVELOPE_SETTINGS ES ON PS.PARAMETER_SETTING_ID = ES.PARAMETER_SETTING_ID
				JOIN TENVELOPE_SPECTRUM_SETTINGS SS ON ES.ENVELOPE_SETTING_ID = SS.ENVELOPE_SETTING_ID",
                this.m_SQLConnection))
            {
                command.Parameters.AddWithValue("@PointSettingID", this.m_PointSettingsID);

                using (SqlDataReader reader = command.ExecuteReader())
                {
                    if (reader.Read())
                    {
                        this.m_SignalProperties = new SignalProperties(
                            reader.GetInt32((Int32)SignalIndexes.SampleCount),
                            reader.GetFloat((Int32)SignalIndexes.LowFrequency),
                            reader.GetFloat((Int32)SignalIndexes.HighFrequency),
                            (UnitTypes)reader.GetInt32((Int32)SignalIndexes.UnitType),
                            reader.GetInt32((Int32)SignalIndexes.SpectrumLineCount),
                            reader.GetInt32((Int32)SignalIndexes.SpectrumWindowType),
                            reader.GetInt32((Int32)SignalIndexes.SpectrumAverageType),
                            reader.GetInt32((Int32)SignalIndexes.SpectrumAverageCount),
                            Convert.ToInt32(reader.GetFloat((Int32)SignalIndexes.SpectrumOverlapPercent)));
                    }
                }
            }
        }

        /// <summary>
        /// Counts rotation rows for the element models linked to every point that uses this point
        /// setting ID. COUNT returns a boxed int, so the cast succeeds, and it is 0 when nothing is
        /// linked.
        /// </summary>
        private void GetRotationCount()
        {
            using (SqlCommand command = new SqlCommand(@"
                SELECT
                    COUNT(RS.ROTATION_NUMBER)
                FROM
                    TROTATION_SETTINGS RS 
			    JOIN TELEMENT_MODEL_IN_MM_SETTINGS EMIMS ON
                    EMIMS.ELEMENT_MODEL_SETTING_ID = RS.ELEMENT_MODEL_SETTING_ID
                JOIN TPOINT_ELEMENT_MM_LINKS PEML ON
                    PEML.ELEMENT_MODEL_IN_MM_SETTING_ID = EMIMS.ELEMENT_MODEL_IN_MM_SETTING_ID
                JOIN TPOINT P ON P.POINT_ID = PEML.POINT_ID AND
                    P.POINT_SETTING_ID = @PointSettingID",
                this.m_SQLConnection))
            {
                command.Parameters.AddWithValue("@PointSettingID", this.m_PointSettingsID);
                this.m_RotationCount = (Int32)command.ExecuteScalar();
            }
        }

        /// <summary>
        /// Collects the distinct upper-cased regex matches in the formula whose type equals this
        /// operation's signal type and registers them in sorted order. For a waveform point,
        /// matches WAV, wav and ENV register only "WAV". The SortedDictionary serves as a sorted
        /// set, and its values are unused nulls.
        /// </summary>
        private void RegisterDataObjects()
        {
            SortedDictionary<String, Object> names = new SortedDictionary<String, Object>();

            Regex reg = new Regex(Formulas.ExpressionPoint, RegexOptions.IgnoreCase | RegexOptions.Compiled);
            MatchCollection matches = reg.Matches(this.m_FormulaText);

            foreach (Match match in matches)
            {
                // Any other matched text stays NotSignal and is skipped unless m_SignalType is
                // NotSignal.
                SignalTypes signalType = SignalTypes.NotSignal;
                switch (match.Value.ToUpper())
                {
                    case "WAV":
                    case "WAVPARAMS":
                        signalType = SignalTypes.WaveformSignal;
                        break;
                    case "ENV":
                    case "ENVPARAMS":
                        signalType = SignalTypes.EnvelopeSignal;
                        break;
                }

                if (signalType == this.m_SignalType && !names.ContainsKey(match.Value.ToUpper()))
                {
                    names.Add(match.Value.ToUpper(), null);
                }
            }

            this.m_VBScriptExecutor.RegisterDataObjectNames(names.Keys, true);
        }

        /// <summary>
        /// Runs when the executor reports the end of the script. The result is stored before the
        /// event is set, so DoOperation sees m_Result once its wait returns; Set is in finally so
        /// that the waiter is released.
        /// </summary>
        private void OnExecutionEndEventHandler(Object sender, ScriptResultInfo res)
        {
            try
            {
                this.m_Result = res;
            }
            finally
            {
                this.m_ScriptWaitEvent.Set();
            }
        }
    }
}
