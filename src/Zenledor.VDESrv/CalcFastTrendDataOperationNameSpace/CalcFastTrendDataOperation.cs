/*
 * Wraps two fast-trend file formats, the older Astd3TndFile and the newer Astd3TndFile3, behind
 * one abstract base so that callers can read either through the same members. Both formats report
 * machine identity, time range, a sampling step rounded to a clean value, the number of trends,
 * each trend's channel and value type, and each trend's samples. The samples come back as parallel
 * arrays of UTC FILETIME ticks, validity flags and single-precision values. The base class holds
 * the wrapped file, and each subclass casts it back to its own format. A few small holder types
 * for formulas and script items sit beside the wrappers.
 */
using System;
using System.Collections.Generic;
using System.Collections;

using Zenledor.VDEScripting;
using Zenledor.VDEConnectivity;
using Zenledor.DomainObjects;
using Zenledor.VDECommonSrv;
using Zenledor.Astd3DataFiles;
using Zenledor.AstdFilesCommon;

namespace Zenledor.VDESrv.CalcFastTrendDataOperationNameSpace
{
    struct FormulaExecutionInfo
    {
        public string Formula;
        public IList<string> NamesToRegister;

        public FormulaExecutionInfo(string formula, IList<string> namesToRegister)
        {
            Formula = formula;
            NamesToRegister = namesToRegister;
        }
    }

    /// <summary>
    /// Pairs a signal type with a point number. Value is not set by the constructor and keeps its
    /// default until assigned.
    /// </summary>
    class TachoRegimeParamScriptObjectItem
    {
        public readonly int PointNumber;
        public readonly SignalTypes SignalType;
        public ScalarParameter Value;

        public TachoRegimeParamScriptObjectItem(SignalTypes signalType, int pointNumber)
        {
            SignalType = signalType;
            PointNumber = pointNumber;
        }
    }

    /// <summary>
    /// Holds one trend's samples as three arrays that are meant to be read index by index together.
    /// </summary>
    class ParamDataAndProperty
    {
        public long[] Time { get; set; }
        public ValidityDataTypes[] Validity { get; set; }
        public Single[] Data { get; set; }
    }

    abstract class Astd3TndFileBase
    {
        /// <summary>
        /// Assigned by the subclass constructor, which also fixes its concrete type for the casts
        /// in the subclass members.
        /// </summary>
        protected Astd3DataFiles.Astd3DataFilesBase m_FileFastTrend;

        public abstract uint MachineID { get; }
        public abstract Guid MachineUniqueID { get; }
        public abstract string MachineName { get; }
        public abstract DateTime FirstTime { get; }
        public abstract DateTime LastTime { get; }

        public abstract long GetTimeStep();
        public abstract int GetCountTrends();
        public abstract ChannelTypes GetTrendChannelType(int trendIndex, ref int number);
        public abstract ValueTypes GetTrendValueType(int trendIndex);
        public abstract ParamDataAndProperty GetTrendData(int trendIndex);
        public abstract void Close();

        /// <summary>
        /// At 950 ms and above, a step is rounded to whole milliseconds: 9,876,543 ticks (987.65
        /// ms) becomes 9,880,000. Below that it is rounded to whole 100 ms: 3,400,000 ticks becomes
        /// 3,000,000. Any result of zero or less, such as 400,000 ticks (40 ms) rounding to 0, is
        /// raised to 100 ms. Math.Round sends exact midpoints to the even neighbour.
        /// </summary>
        protected static long AdjustTimeStep(long timeStep)
        {
            const long oneMillisecond = 1L * 10 * 1000; // 1 millisecond in ticks
            long adjustedValue = oneMillisecond * (long)Math.Round((double)timeStep / (double)oneMillisecond);
            // The threshold is tested on the raw step, not the rounded one.
            if (timeStep >= TimeSpan.FromMilliseconds(950).Ticks)
                return adjustedValue;

            const long oneHundredMilliseconds = 100L * 10 * 1000; // 100 millisecond in ticks
            adjustedValue = oneHundredMilliseconds * (long)Math.Round((double)timeStep / (double)oneHundredMilliseconds);
            if (adjustedValue <= 0)
                adjustedValue = oneHundredMilliseconds;

            return adjustedValue;
        }

        public UInt32 CodePage { get { return m_FileFastTrend.CodePage; } }
        public Astd3DataFileLib.ASTD3_SYSTEM_ID SystemID { get { return m_FileFastTrend.SystemID; } }
    }

    class TndFile : Astd3TndFileBase
    {
        public TndFile(Astd3DataFiles.Astd3TndFile file)
        {
            m_FileFastTrend = file;
        }

        public override uint MachineID { get { return (uint)((Astd3DataFiles.Astd3TndFile)m_FileFastTrend).Identifier.MachineID; } }
        public override Guid MachineUniqueID { get { return ((Astd3DataFiles.Astd3TndFile)m_FileFastTrend).Identifier.MachineUniqID; } }
        public override string MachineName { get { return ((Astd3DataFiles.Astd3TndFile)m_FileFastTrend).Identifier.MachineName; } }
        public override DateTime FirstTime { get { return ((Astd3DataFiles.Astd3TndFile)m_FileFastTrend).TmData.FirstTime; } }
        public override DateTime LastTime { get { return ((Astd3DataFiles.Astd3TndFile)m_FileFastTrend).TmData.LastTime; } }

        /// <summary>
        /// Scans from the last trend back to the first and returns the data of the first one met
        /// that is not a full spectrum, so the highest-indexed such trend wins. Returns null when
        /// every trend is a full spectrum or there are none. The metadata and data arrays are
        /// indexed in step.
        /// </summary>
        static ITndValues GetRandomVibroTachoParamValues(Astd3DataFiles.Astd3TndFile file)
        {
            int i = file.TrendMetaData.Length;
            while (i-- > 0)
            {
                SignalTypes signal = file.TrendMetaData[i].SignalType;
                if (signal != SignalTypes.IDEN_FULLSPECTR)
                    return file.TrendData[i];
            }

            return null;
        }

        /// <summary>
        /// Estimates the step as the mean interval over one trend. Eleven samples spanning 10 s
        /// give 10 s divided by 10, which is 1 s before rounding. Returns one second when no trend
        /// qualifies or it has fewer than two samples.
        /// </summary>
        public override long GetTimeStep()
        {
            var file = (Astd3DataFiles.Astd3TndFile)m_FileFastTrend;
            var value = GetRandomVibroTachoParamValues(file);
            if (value != null)
            {
                // When ValuesCount is 0 this unsigned subtraction wraps, but the value is only
                // used after the check below.
                uint i = value.ValuesCount - 1;
                if (value.ValuesCount > 1)
                {
                    var dt = value.GetValueTime(i) - value.GetValueTime(0);
                    long timestep = dt.Ticks / (long)i;
                    return Astd3TndFileBase.AdjustTimeStep(timestep);
                }
            }

            return TimeSpan.FromSeconds(1).Ticks;
        }

        public override int GetCountTrends()
        {
            return ((Astd3DataFiles.Astd3TndFile)m_FileFastTrend).TrendData.Length;
        }

        /// <summary>
        /// Tries the tacho, regime and vibro tag splits in that order and returns the first that
        /// matches. Each split receives number by reference. None is returned when no split
        /// matches.
        /// </summary>
        public override ChannelTypes GetTrendChannelType(int trendIndex, ref int number)
        {
            uint tagId = ((Astd3DataFiles.Astd3TndFile)m_FileFastTrend).TrendMetaData[trendIndex].ParamTag.TagID;
            if (Tag32Converter.SplitTachoParameterTag(tagId, ref number))
                return ChannelTypes.IDEN_TACHO_EVENT;
            if (Tag32Converter.SplitRegimeParameterTag(tagId, ref number))
                return ChannelTypes.IDEN_REGIME_EVENT;
            if (Tag32Converter.SplitVibroParameterTag(tagId, ref number))
                return ChannelTypes.IDEN_SENSOR;

            return ChannelTypes.None;
        }

        public override ValueTypes GetTrendValueType(int trendIndex)
        {
            return ((Astd3DataFiles.Astd3TndFile)m_FileFastTrend).TrendMetaData[trendIndex].PProperties.ParameterValueType;
        }
        /// <summary>
        /// SpecifyKind only relabels each sample time as UTC without shifting it, so ToFileTimeUtc
        /// does not apply a local-time conversion.
        /// </summary>
        public override ParamDataAndProperty GetTrendData(int trendIndex)
        {
            ParamDataAndProperty res = new ParamDataAndProperty();
            ITndValues data = ((Astd3DataFiles.Astd3TndFile)m_FileFastTrend).TrendData[trendIndex];

            long[] time = new long[data.ValuesCount];
            Zenledor.DomainObjects.ValidityDataTypes[] valid = new Zenledor.DomainObjects.ValidityDataTypes[data.ValuesCount];
            Single[] values = new Single[data.ValuesCount];

            for (uint i = 0; i < data.ValuesCount; i++)
            {
                values[i] = data.GetFloatValue(i);
                valid[i] = data.GetValueValidity(i);
                time[i] = DateTime.SpecifyKind(data.GetValueTime(i), DateTimeKind.Utc).ToFileTimeUtc();
            }

            res.Data = values;
            res.Time = time;
            res.Validity = valid;

            return res;
        }

        public override void Close()
        {
            m_FileFastTrend.Close();
        }
    }

    class TndFile3 : Astd3TndFileBase
    {
        public TndFile3(Astd3DataFiles.Astd3TndFile3 file)
        {
            m_FileFastTrend = file;
        }

        public override uint MachineID { get { return ((Astd3DataFiles.Astd3TndFile3)m_FileFastTrend).MachineID; } }
        public override Guid MachineUniqueID { get { return ((Astd3DataFiles.Astd3TndFile3)m_FileFastTrend).MachineUniqueID; } }
        public override string MachineName { get { return ((Astd3DataFiles.Astd3TndFile3)m_FileFastTrend).MachineName; } }
        public override DateTime FirstTime { get { return ((Astd3DataFiles.Astd3TndFile3)m_FileFastTrend).BeginTime; } }
        /// <summary>
        /// Reports one step before EndTime. For example, an EndTime of 10:00:10 with a 1 s step
        /// gives 10:00:09.
        /// </summary>
        public override DateTime LastTime
        {
            get
            {
                return ((Astd3DataFiles.Astd3TndFile3)m_FileFastTrend).EndTime
                     - TimeSpan.FromTicks(((Astd3DataFiles.Astd3TndFile3)m_FileFastTrend).TimeStep);
            }
        }

        /// <summary>
        /// Scans descriptors from the highest index down and skips full spectra. A tacho descriptor
        /// is recorded and the scan goes on, so a later, lower-indexed tacho replaces it. Any other
        /// signal type becomes the vibro descriptor and ends the scan at once. Either output stays
        /// null if nothing of that kind was met.
        /// </summary>
        void GetRandomVibroTachoParamDescriptor(
            Astd3DataFiles.Astd3TndFile3 file,
            out ITrendDescriptor3 vibroParamDesc,
            out ITrendDescriptor3 tachoParamDesc)
        {
            vibroParamDesc = null;
            tachoParamDesc = null;

            int i = file.TrendCount;
            while (i-- > 0)
            {
                var desc = file.GetTrendDescriptor(i);
                SignalTypes st = desc.SignalType;
                switch (st)
                {
                    case SignalTypes.IDEN_TACHOSIGNL:
                        tachoParamDesc = desc;
                        if (vibroParamDesc != null)
                            return;
                        break;
                    default:
                        vibroParamDesc = desc;
                        return;
                    case SignalTypes.IDEN_FULLSPECTR: break;
                }
            }
        }

        /// <summary>
        /// Prefers the step of the vibro descriptor, falls back to the tacho descriptor, and
        /// returns one second when neither exists.
        /// </summary>
        public override long GetTimeStep()
        {
            var file = (Astd3DataFiles.Astd3TndFile3)m_FileFastTrend;

            GetRandomVibroTachoParamDescriptor(file, out var vibroDesc, out var tachoDesc);
            if (vibroDesc == null)
            {
                vibroDesc = tachoDesc;
                if (vibroDesc == null)
                    return TimeSpan.FromSeconds(1).Ticks;
            }

            return Astd3TndFileBase.AdjustTimeStep(vibroDesc.TimeStep);
        }

        public override int GetCountTrends()
        {
            return ((Astd3DataFiles.Astd3TndFile3)m_FileFastTrend).ParamTags.Count;
        }

        /// <summary>
        /// Uses 64-bit tags and accepts a tacho or regime match only when the split parameter id
        /// equals its default value. No vibro split is tried here, so sensor tags yield None. The
        /// machine number becomes number only on a match.
        /// </summary>
        public override ChannelTypes GetTrendChannelType(int trendIndex, ref int number)
        {
            ushort machNumb = 0;
            long tagId = ((Astd3DataFiles.Astd3TndFile3)m_FileFastTrend).ParamTags[trendIndex].Tag64.TagID;

            var prmTagId = default(Zenledor.TagConversionUtilsLib.ParameterTagIDs);
            if (Zenledor.TagConversionUtilsLib.TagConverter.SplitTachoParameterTag(tagId, ref machNumb, ref prmTagId)
                && prmTagId == default(Zenledor.TagConversionUtilsLib.ParameterTagIDs))
            {
                number = machNumb;
                return ChannelTypes.IDEN_TACHO_EVENT;
            }

            if (Zenledor.TagConversionUtilsLib.TagConverter.SplitRegimeParameterTag(tagId, ref machNumb, ref prmTagId)
                && prmTagId == default(Zenledor.TagConversionUtilsLib.ParameterTagIDs))
            {
                number = machNumb;
                return ChannelTypes.IDEN_REGIME_EVENT;
            }

            return ChannelTypes.None;
        }

        public override ValueTypes GetTrendValueType(int trendIndex)
        {
            ITrendDescriptor3 desc = ((Astd3DataFiles.Astd3TndFile3)m_FileFastTrend).GetTrendDescriptor(trendIndex);
            return desc.PProperties.ParameterValueType;
        }

        /// <summary>
        /// Times, validities and values come from separate calls, and their lengths are not
        /// compared here.
        /// </summary>
        public override ParamDataAndProperty GetTrendData(int trendIndex)
        {
            ParamDataAndProperty res = new ParamDataAndProperty();
            res.Time = GetParamTimes(trendIndex);
            ITrendData3 data = ((Astd3DataFiles.Astd3TndFile3)m_FileFastTrend).GetTrendData(trendIndex);

            sbyte[] valid = data.GetValidities();
            res.Validity = new Zenledor.DomainObjects.ValidityDataTypes[valid.Length];
            int j = valid.Length;
            // Each signed validity byte is cast directly to the enum value with the same number.
            while (j-- > 0)
                res.Validity[j] = (ValidityDataTypes)valid[j];

            res.Data = data.GetFloatValues();
            return res;
        }

        public override void Close()
        {
            m_FileFastTrend.Close();
        }

        /// <summary>
        /// When the parameter has a valid time tag, its times are read from the trend that tag
        /// points to. Otherwise they are built at even steps from the parameter's BeginTime, taken
        /// as UTC. For example, a start T, a step of 10,000,000 ticks and 3 written values give T,
        /// T+10,000,000 and T+20,000,000.
        /// </summary>
        long[] GetParamTimes(int paramIndex)
        {
            var file = m_FileFastTrend as Astd3DataFiles.Astd3TndFile3;
            var paramTag = file.ParamTags[paramIndex];
            long timeTagId = paramTag.TimeTag.TagID;
            if (timeTagId != Zenledor.TagConversionUtilsLib.TagConverter.Invalid_Tag_Value)
            {
                var timeData = file.GetTrendData(file.GetIndexByTag(timeTagId));
                return timeData.GetDateTimeValues();
            }

            var desc = file.GetTrendDescriptor(paramIndex);
            long timestep = desc.TimeStep;
            // One time is produced for each written value, so the array matches WriteValuesCount.
            var times = new long[desc.WriteValuesCount];
            long ctime = DateTime.SpecifyKind(paramTag.BeginTime, DateTimeKind.Utc).ToFileTimeUtc();
            for (uint i = 0; i < times.Length; ++i)
            {
                times[i] = ctime;
                ctime += timestep;
            }

            return times;
        }
    }
}
