/*
 * Predicts when a measured trend will reach an alarm level by fitting a linear regression over
 * three nested history windows and merging the per-window crossings into near and far alarm times.
 * Times are longs in units where ETCTIMEConstants.Second is 10,000,000. Prognose maps each time to
 * a scaled x value relative to the prognosis point and grows the point count for each window. It
 * asks the external regression for a model per window, turns each model into a single result with
 * LinearRegession2SingleRes, and Combine reduces those results into one
 * MachineAlarmPrognosisResult.
 */
using System;
using System.Collections.Generic;
using Zenledor.VdeMath;

namespace Zenledor.VDESrv
{
    /// <summary>
    /// All fields except AlarrmTrustInterval are copied into the regression configuration by
    /// Prognose; AlarrmTrustInterval scales a window when deciding whether a crossing is trusted
    /// and when Combine picks a fallback near time.
    /// </summary>
    internal struct MachineAlarmPrognosisConfiguration
    {
        private double alarrmTrustInterval;
        private double minRealLength;
        private double maxDataDiscarded;
        private double maxDataDeviation;
        private double maxModelDeviation;
        private uint minN;

        public double AlarrmTrustInterval
        {
            get { return alarrmTrustInterval; }
            set { alarrmTrustInterval = value; }
        }
        public double MinRealLength
        {
            get { return minRealLength; }
            set { minRealLength = value; }
        }
        public double MaxDataDiscarded
        {
            get { return maxDataDiscarded; }
            set { maxDataDiscarded = value; }
        }
        public double MaxDataDeviation
        {
            get { return maxDataDeviation; }
            set { maxDataDeviation = value; }
        }
        public double MaxModelDeviation
        {
            get { return maxModelDeviation; }
            set { maxModelDeviation = value; }
        }
        public uint MinN
        {
            get { return minN; }
            set { minN = value; }
        }
    }


    /// <summary>
    /// In Combine's output, -1 means no alarm time was found.
    /// </summary>
    internal struct MachineAlarmPrognosisResult
    {
        private long alarmNear;
        private long alarmFar;

        public long AlarmNear
        {
            get { return alarmNear; }
            set { alarmNear = value; }
        }
        public long AlarmFar
        {
            get { return alarmFar; }
            set { alarmFar = value; }
        }
    }


    /// <summary>
    /// Alarm is an offset from the prognosis point in Second units; Combine treats -1 as no
    /// crossing, and 0 is used when the level counts as already reached.
    /// </summary>
    internal struct MachineAlarmPrognosisSingleResult
    {
        private bool alarmTrusted;
        private long alarm;

        public bool AlarmTrusted
        {
            get { return alarmTrusted; }
            set { alarmTrusted = value; }
        }
        public long Alarm
        {
            get { return alarm; }
            set { alarm = value; }
        }
    }


    internal struct ETCTIMEConstants
    {
        /// <summary>
        /// Day is 86,400 times Second.
        /// </summary>
        public const long Second = 10000000;
        public const long Day = 864000000000;
        public const long MaxPrognosisPeriod = 315360000;
        /// <summary>
        /// Window lengths in ascending order; the last one is the history length used for scaling.
        /// Prognose depends on the ascending order because its point count only grows.
        /// </summary>
        public static readonly long[] PrognosisPeriods = { 25920000000000, 105408000000000, 313632000000000 };
        /// <summary>
        /// Static initializers run in textual order, so this has to stay below PrognosisPeriods or
        /// it would read a null array.
        /// </summary>
        public static readonly long PrognosisPeriodsCount = PrognosisPeriods.Length;
    }


    internal class GetInspRepOperationPrognosisBuilder
    {
        private MachineAlarmPrognosisConfiguration m_Configuration;


        private MachineAlarmPrognosisResult Combine(IList<MachineAlarmPrognosisSingleResult> prognosis)
        {
            MachineAlarmPrognosisResult result = new MachineAlarmPrognosisResult();
            long near = -1;
            long far = -1;
            int i;
            for (i = 0; i < prognosis.Count; i++)
            {
                // near takes the first entry's alarm, and after that any alarm other than -1 that
                // is below the current far.
                if (near == -1 || (prognosis[i].Alarm != -1 && prognosis[i].Alarm < far))
                {
                    near = prognosis[i].Alarm;
                }
                // far ends as the smallest trusted alarm other than -1, or -1 if there is none.
                if (prognosis[i].AlarmTrusted)
                {
                    if (far != -1 && (prognosis[i].Alarm == -1 || prognosis[i].Alarm >= far)) continue;
                    far = prognosis[i].Alarm;
                }
            }
            result.AlarmNear = near;
            result.AlarmFar = far;
            // When near is -1 or differs from far, AlarmNear becomes a trust-scaled window length.
            // The scan starts from the longest window and takes the first value below near, or the
            // longest when near is -1. With the default 0.25, the longest gives 313632000000000 /
            // 10000000 * 0.25 = 7840800 seconds, i.e. 78408000000000 units. If no value is below
            // near, near is kept.
            if (near == -1 || near != far)
            {
                for (long i1 = ETCTIMEConstants.PrognosisPeriodsCount - 1; i1 >= 0; i1--)
                {
                    // The long division by Second runs before the double multiply and the cast, so
                    // the value is truncated to whole seconds before being scaled back.
                    long val2 = (long)(ETCTIMEConstants.PrognosisPeriods[i1] / ETCTIMEConstants.Second * m_Configuration.AlarrmTrustInterval) * ETCTIMEConstants.Second;
                    if (near == -1 || val2 < near)
                    {
                        result.AlarmNear = val2;
                        break;
                    }
                }
            }
            return result;
        }


        /// <summary>
        /// Returns false only for the Unknown state or an unlisted state, and Prognose leaves such
        /// windows out; Bad gives an untrusted -1.
        /// </summary>
        private static bool LinearRegession2SingleRes(LinearRegressionModelResult modelResult, double alarmLevel, double scale, uint prognosisPeriod, double trustInterval, out MachineAlarmPrognosisSingleResult result)
        {
            result = new MachineAlarmPrognosisSingleResult();
            switch (modelResult.State)
            {
                case (LinRegresModelState.Bad):
                    result.AlarmTrusted = false;
                    result.Alarm = -1;
                    return true;
                case (LinRegresModelState.Unknown):
                    return false;
                case (LinRegresModelState.OK):
                    if (modelResult.A0 >= alarmLevel)
                    {
                        result.AlarmTrusted = true;
                        result.Alarm = 0;
                        return true;
                    }
                    if (modelResult.A1 <= 0)
                    {
                        result.AlarmTrusted = false;
                        result.Alarm = -1;
                        return true;
                    }
                    // CrossAt is in the scaled x units, where negative values lie before the
                    // prognosis point, so such a crossing is reported as a trusted alarm of 0.
                    if (modelResult.CrossAt < 0)
                    {
                        result.AlarmTrusted = true;
                        result.Alarm = 0;
                        return true;
                    }
                    // CrossAt * scale turns x units back into seconds from the prognosis point;
                    // the limit equals ETCTIMEConstants.MaxPrognosisPeriod, and a crossing beyond
                    // it is untrusted with Alarm -1.
                    if (Math.Abs(modelResult.CrossAt * scale) > 315360000)
                    {
                        result.AlarmTrusted = false;
                        if (modelResult.CrossAt > 0)
                        {
                            result.Alarm = -1;
                        }
                        else
                        {
                            result.Alarm = -3153600000000000;
                        }
                    }
                    else
                    {
                        // Convert.ToUInt32 rounds the seconds to the nearest whole number before
                        // they are scaled to Second units.
                        result.Alarm = (long)Convert.ToUInt32(modelResult.CrossAt * scale) * ETCTIMEConstants.Second; // long product: a uint one wraps past 429 s
                        // Trusted only if the crossing lies within AlarrmTrustInterval of this
                        // window. With scale 31363200 and the default 0.25, window 0 allows
                        // 2592000 / 31363200 * 0.25 ≈ 0.0207. A CrossAt of 0.1 (3136320 seconds,
                        // Alarm 31363200000000) is therefore untrusted there, but trusted for
                        // window 2, whose limit is 0.25.
                        result.AlarmTrusted = modelResult.CrossAt <= (((double)ETCTIMEConstants.PrognosisPeriods[prognosisPeriod] / (double)ETCTIMEConstants.Second) / scale) * trustInterval;
                    }
                    return true;
            }
            return false;
        }


        /// <summary>
        /// Default thresholds; the Configuration property can replace them before Prognose is
        /// called.
        /// </summary>
        public GetInspRepOperationPrognosisBuilder()
        {
            m_Configuration = new MachineAlarmPrognosisConfiguration();
            m_Configuration.AlarrmTrustInterval = 0.25;
            m_Configuration.MinRealLength = 0.8;
            m_Configuration.MaxDataDiscarded = .08;
            m_Configuration.MaxDataDeviation = 3;
            m_Configuration.MaxModelDeviation = .2;
            m_Configuration.MinN = 6;
        }


        public bool Prognose(long prognoseTo, double alarmLevel, long[] times, double[] values, out MachineAlarmPrognosisResult result)
        {
            LinearRegressionModelResult modelResult = default(LinearRegressionModelResult);
            result = new MachineAlarmPrognosisResult();
            // Fewer than three samples give no prognosis, and result stays at its default.
            if (times.Length < 3) return false;
            // scale is the longest window in seconds: 313632000000000 / 10000000 = 31363200, so x
            // values over the history fall roughly between -1 and 0.
            double scale = GetHistoryLeght() / (double)ETCTIMEConstants.Second;
            if (scale < 1) return false;
            double[] xValues = new double[times.Length];
            for (uint k = 0; k < times.Length; k++)
            {
                // x is minus the seconds before prognoseTo divided by scale: a sample 2592000
                // seconds earlier gives about -0.0826, and prognoseTo itself gives 0.
                xValues[k] = -((prognoseTo - times[k]) / (double)ETCTIMEConstants.Second) / scale;
            }
            LinearRegressionModelConfiguration LRConfiguration = new LinearRegressionModelConfiguration();
            LRConfiguration.MinRealLength = m_Configuration.MinRealLength;
            LRConfiguration.MaxDataDiscarded = m_Configuration.MaxDataDiscarded;
            LRConfiguration.MaxDataDeviation = m_Configuration.MaxDataDeviation;
            LRConfiguration.MaxModelDeviation = m_Configuration.MaxModelDeviation;
            LRConfiguration.MinN = m_Configuration.MinN;
            List<MachineAlarmPrognosisSingleResult> singleRes = new List<MachineAlarmPrognosisSingleResult>();
            // n starts at 1 and carries over between windows, so each longer window keeps the
            // earlier points and adds the ones within its length. Counting stops at the first
            // sample older than the window, which assumes times are sorted newest first, with
            // values in the same order.
            uint n = 1;
            for (uint i = 0; i < ETCTIMEConstants.PrognosisPeriodsCount; i++)
            {
                while (n < times.Length && (prognoseTo - times[n]) <= ETCTIMEConstants.PrognosisPeriods[i])
                {
                    n++;
                }
                // Window length converted into the same scaled x units as xValues.
                double doubleProgPeriod = ((double)ETCTIMEConstants.PrognosisPeriods[i] / (double)ETCTIMEConstants.Second) / scale;
                MachineAlarmPrognosisSingleResult singleResult;
                // A window adds nothing when the regression call or the mapping returns false; if
                // every window fails, Prognose returns false.
                if (FunctionCallWrapper.LinearRegressionCalculateModel(xValues, values, n, alarmLevel, doubleProgPeriod, ref LRConfiguration, ref modelResult))
                {
                    if (LinearRegession2SingleRes(modelResult, alarmLevel, scale, i, m_Configuration.AlarrmTrustInterval, out singleResult))
                    {
                        singleRes.Add(singleResult);
                    }
                }
            }
            if (singleRes.Count == 0) return false;
            result = Combine(singleRes);
            return true;
        }

        /// <summary>
        /// The configuration is a struct, so it is copied in and out; to change it, modify a copy
        /// and assign it back.
        /// </summary>
        public MachineAlarmPrognosisConfiguration Configuration
        {
            get { return m_Configuration; }
            set { m_Configuration = value; }
        }


        /// <summary>
        /// The history length used for scaling is the last and longest prognosis window.
        /// </summary>
        public static long GetHistoryLeght()
        {
            return ETCTIMEConstants.PrognosisPeriods[ETCTIMEConstants.PrognosisPeriodsCount - 1];
        }
    }
}
