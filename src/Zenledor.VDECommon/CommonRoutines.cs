/*
 * Shared helpers for vibration trend parameters. They compare floats within the fixed tolerance in
 * CommonConstants, decide whether two parameter definitions describe the same measurement, and
 * build display names from point, direction and value type. They also handle time conversions,
 * pick numeric format strings and map unit types to axis limits. AddUnitLimits builds on
 * GetUnitLimits to merge the limits of several series that share a unit on a trend chart, up to
 * CommonConstants.MaxTrendViewUnitCount units. All methods are static and keep no state.
 */
namespace Zenledor.VDECommon
{
    using System;
using System.Collections.Generic;
using System.Text;

using Zenledor.DomainObjects;

using ValueTypes = Zenledor.DomainObjects.ValueTypes;
using UnitTypes = Zenledor.DomainObjects.UnitTypes;
using ParameterProperties = Zenledor.DomainObjects.ParameterProperties;
using BandProperties = Zenledor.DomainObjects.BandProperties;
using RelBandProperties = Zenledor.DomainObjects.RelBandProperties;
using SignalTypes = Zenledor.DomainObjects.SignalTypes;



    public class CommonRoutines
    {
        #region Static Methods

        private const string UNEXPECTED_VALUE_FORMAT = "?({0})";

        private const string REL_BAND_SHORT_NAME_FORMAT = "{0} {1}x";

        #region AccuracyEquals

        /// <summary>
        /// Two values are equal only if they differ by strictly less than 0.01. For example, 1.000
        /// and 1.009 match, but 1.00 and 1.01 may not because of float rounding at the boundary. A
        /// NaN on either side always gives false.
        /// </summary>
        public static bool AccuracyEquals(float value1, float value2)
        {
            if (float.IsNaN(value1) || float.IsNaN(value2))
            { // в случае ошибочных данных
                return false;
            }
            return (Math.Abs(value1 - value2) < CommonConstants.AccuracyComparison);
        }

        #endregion

        #region ParameterEquals(ParameterProperties paramProp1, int rotationNumber1, ParameterProperties paramProp2, int rotationNumber2, bool isUnitsConvertable)

        /// <summary>
        /// Checks run from the cheapest to the most specific, and the first mismatch returns false.
        /// A unit mismatch is tolerated when isUnitsConvertable is true. Rotation numbers matter
        /// only for relative bands; for filters and absolute bands they are ignored.
        /// </summary>
        public static bool ParameterEquals(
            ParameterProperties paramProp1, 
            int rotationNumber1,
            ParameterProperties paramProp2,
            int rotationNumber2, 
            bool isUnitsConvertable
            )
        {
            if (paramProp1 == null || paramProp2 == null)
            { // одно из сравниваемых значений не определено
                return false;
            }
            if (paramProp1.ParameterValueType != paramProp2.ParameterValueType)
            { // типы результатов не совпадают
                return false;
            }
            if ((paramProp1.UnitType != paramProp2.UnitType)
                && (isUnitsConvertable == false))
            { // единицы измерения не совпадают
                return false;
            }
            BandProperties bandPropsA = paramProp1 as BandProperties,
                           bandPropsB = paramProp2 as BandProperties;
		    // A band parameter never equals a non-band (filter) parameter.
		    if (((bandPropsA == null) && (bandPropsB != null)) || ((bandPropsA != null) && (bandPropsB == null)))
            { // у одного из параметров задана полоса, у другого - фильтр
                return false;
            }
            // At this point both are non-band parameters with the same value type and compatible
            // units, so no further fields are compared.
            if (bandPropsA == null)
            {// фильтры совпадают в любом случае
                return true;
            }
            if (bandPropsB.BandType != bandPropsA.BandType)
            { // типы полос не совпадают
                return false;
            }
            // The limits are compared by absolute value, so a limit of -10 matches one of 10.
            if (AccuracyEquals(Math.Abs(bandPropsA.LowBandRange), Math.Abs(bandPropsB.LowBandRange)) == false)
            { // нижний предел полосы не совпадает
                return false;
            }
            if (AccuracyEquals(Math.Abs(bandPropsA.HighBandRange), Math.Abs(bandPropsB.HighBandRange)) == false)
            { // верхний предел полосы не совпадает
                return false;
            }
            // A relative band matches only at the same rotation number and with a multiplier
            // within 0.01.
            if (bandPropsA is RelBandProperties)
            {
                RelBandProperties relBandPropsA = bandPropsA as RelBandProperties,
                                  relBandPropsB = bandPropsB as RelBandProperties;
                if (rotationNumber1 != rotationNumber2)
                { // обороты не совпадают
                    return false;
                }
                if (AccuracyEquals(relBandPropsA.Multiplier, relBandPropsB.Multiplier) == false)
                { // множители не совпадают
                    return false;
                }
            }
            return true;
        }

        #endregion

        #region MakeParamNameAccordingToOptions

        /// <summary>
        /// Builds the point notation for the chosen display mode and then formats the full
        /// parameter name from it.
        /// </summary>
        public static string MakeParamNameAccordingToOptions(
            string name,
            ValueTypes valueType,
            SignalTypes signalType,
            int pointNumber,
            string directionTypeSymbol,
            string pointName,
            string suffix,
            NamesPointsShowModes smNamePoint
            )
        {
            string pointNotation = MakePointNotation(pointName, suffix, smNamePoint);
            return MakeParamName(
                name,
                valueType,
                signalType,
                pointNumber,
                directionTypeSymbol,
                pointNotation
                );
        }

        #endregion

        #region MakePointNotation

        /// <summary>
        /// A suffix that is null, empty or whitespace counts as absent, and then every mode returns
        /// the point name unchanged. Modes other than the three below also return the point name.
        /// For example, with point "Bearing" and suffix "B1", NameCode gives "Bearing, B1" and
        /// CodeName gives "B1, Bearing".
        /// </summary>
        public static string MakePointNotation(
            string pointName,
            string suffix,
            NamesPointsShowModes smNamePoint
            )
        {
            bool HasSuffix = suffix != null && suffix.Trim() != string.Empty;
            string result = pointName;
            switch (smNamePoint)
            {
                case NamesPointsShowModes.NamesPointsShowModeCode:
                    if (HasSuffix)
                    {
                        result = suffix;
                    }
                    break;
                case NamesPointsShowModes.NamesPointsShowModeNameCode:
                    if (HasSuffix)
                    {
                        result = result + ", " + suffix;
                    }
                    break;
                case NamesPointsShowModes.NamesPointsShowModeCodeName:
                    if (HasSuffix)
                    {
                        result = suffix + ", " + result;
                    }
                    break;
            }
            return result;
        }

        #endregion

        #region MakeRelBandShortName

        /// <summary>
        /// Formats as the localized value type name, a space, the multiplier and "x"; for example,
        /// a multiplier of 2 yields the peak name followed by " 2x".
        /// </summary>
        public static string MakeRelBandShortName(
            ValueTypes valueType, 
            int multiplier
            )
        {
            return string.Format(REL_BAND_SHORT_NAME_FORMAT,
                MakeValueTypeName(valueType),
                multiplier
                );
        }

        public static string MakeValueTypeName(ValueTypes valueType)
        {
		    switch (valueType)
		    {
                case ValueTypes.ValueTypeRms:
                    return ResourceLoaderStr.GetString("ParamRms");
                case ValueTypes.ValueTypePeak:
                    return ResourceLoaderStr.GetString("ParamPeak");
                case ValueTypes.ValueTypePeakPeak:
                    return ResourceLoaderStr.GetString("ParamPeakPeak");
		    }
            // A value type outside Rms, Peak and PeakPeak is shown as "?(" + the enum value + ")"
            // rather than a localized name.
            return string.Format(UNEXPECTED_VALUE_FORMAT, valueType);
        }

        #endregion

        #region MakeParamName

        /// <summary>
        /// pointNotation must not be null unless the signal is a waveform or spectrum, because it
        /// is trimmed. Waveform and spectrum signals ignore the direction: point 3, notation
        /// "Bearing" and name "X" give "3 - Bearing : X". A PhaseFront value at point -1 uses the
        /// bare name. Otherwise point 3 with direction "V" gives "3V: X", or "3V" if the name is
        /// empty. With a notation it gives "3V Bearing: X".
        /// </summary>
        public static string MakeParamName(
            string name,
            ValueTypes valueType,
            SignalTypes signalType,
            int pointNumber,
            string directionTypeSymbol,
            string pointNotation
            )
        {
            string paramName;
            if ((signalType == SignalTypes.SignalTypeWaveForm) ||
                (signalType == SignalTypes.SignalTypeSpectrum))
            { // при анформациционных трендах нет специфических обозначений
                paramName = string.Format("{0} - {1} : {2}", pointNumber, pointNotation, name);
            }
            else if ((valueType == ValueTypes.ValueTypePhaseFront) && (pointNumber == -1))
            { // для общей информации о тренде (фаза-фронт)
                paramName = name;
            }
            else
                if (string.IsNullOrEmpty(pointNotation.Trim()))
                { // показывать обозначение точки не надо
                    paramName = string.IsNullOrEmpty(name) ?
                        string.Format("{0}{1}", pointNumber, directionTypeSymbol) :
                        string.Format("{0}{1}: {2}", pointNumber, directionTypeSymbol, name);
                }
                else
                { // нужно показывать обозначение точки
                    paramName = string.Format("{0}{1} {2}: {3}",
                        pointNumber,
                        directionTypeSymbol,
                        pointNotation,
                        name
                        );
                }
            return paramName;
        }

        #endregion

        #region DateTimeToString

        /// <summary>
        /// The format is fixed, day first with a 24-hour clock, so the output does not depend on
        /// the current culture.
        /// </summary>
        public static string DateTimeToString(DateTime dateTime)
        {
            return dateTime.ToString("dd.MM.yyyy HH:mm:ss");
        }

        #endregion

        #region DateTimeLocalFromLong

        /// <summary>
        /// The file time is decoded as UTC, and then only its Kind is relabelled as Local. The
        /// clock value is not shifted, so 12:00 UTC comes back as 12:00 local.
        /// </summary>
        public static DateTime DateTimeLocalFromLong(long fileTime)
        {
            DateTime resTime = DateTime.FromFileTimeUtc(fileTime);
            return DateTime.SpecifyKind(resTime, DateTimeKind.Local);
        }

        #endregion

        #region FloatToString

        /// <summary>
        /// Returns a .NET numeric format string chosen by magnitude, not the formatted number. For
        /// example, 0.5 gives "F3", 5.3 gives "F2", 42 gives "F1", 500 gives "F0" and 2e6 gives
        /// "G3". Values with an absolute value below 0.001, including zero, give "F0". NaN fails
        /// every comparison and falls through to "G3".
        /// </summary>
        public static string FloatToString(float Value)
        {
            float Absolute = (Value > 0) ? Value : -Value;

            if (Absolute < 0.001)
            {
                return "F0";
            }
            else if (Absolute < 1)
            {
                return "F3";
            }
            else if (Absolute < 10)
            {
                return "F2";
            }
            else if (Absolute < 100)
            {
                return "F1";
            }
            else if (Absolute < 1000000)
            {
                return "F0";
            }
            else
            {
                return "G3";
            }
        }

        #endregion

        #region RoundTimeTo10Millisecond

        /// <summary>
        /// Truncates rather than rounds: 123 ms becomes 120 ms and 129 ms also becomes 120.
        /// Rebuilding from components also drops any ticks below one millisecond, while Kind is
        /// kept.
        /// </summary>
        public static DateTime RoundTimeTo10Millisecond(DateTime src)
        {
            return new DateTime(src.Year, src.Month, src.Day, src.Hour, src.Minute, src.Second, (src.Millisecond / 10) * 10, src.Kind);
        }

        #endregion

        #region ConvertToUInt32Array

        /// <summary>
        /// The byte count must be a multiple of 4, or ArgumentException is thrown. Buffer.BlockCopy
        /// copies the raw bytes, so each UInt32 is read in the platform's byte order. For example,
        /// 8 bytes give 2 values.
        /// </summary>
        public static UInt32[] ConvertToUInt32Array(Byte[] src)
        {
            if (src.Length % 4 != 0)
            {
                throw new ArgumentException();
            }
            int Length = src.Length / 4;
            UInt32[] result = new UInt32[Length];
            Buffer.BlockCopy(src, 0, result, 0, src.Length);
            return result;
        }

        #endregion

        #region GetReferenceLevels

        /// <summary>
        /// All three levels start at 1E-6. Under NotationZ, sn and vn become 1E-6/25.4 (about
        /// 3.94E-8) and an becomes 1E-6/9.80665 (about 1.02E-7). Every other notation keeps 1E-6.
        /// </summary>
        public static void GetReferenceLevels(
            CalcNotations notation,
            out double sn,
            out double vn,
            out double an
            )
        {
            sn = 1E-6;
            vn = 1E-6;
            an = 1E-6;
            if (notation == CalcNotations.NotationZ)
            {
                sn = sn / 25.4;
                vn = vn / 25.4;
                an = an / 9.80665;
            }
        }

        #endregion

        #region GetUnitLimits

        public static void GetUnitLimits(
            UnitTypes unitType,
            SignalTypes signalType,
            ValueTypes valueType,
            ref UnitLimits limits
            )
        {
            // Only the presence flags are reset. m_low and m_high keep whatever the caller passed
            // in unless a case below sets them.
            limits.m_highIsPresent = limits.m_lowIsPresent = false;
            switch (unitType)
            {
                #region Диапазон от 0
                case UnitTypes.UnitTypeMPerSecond2:
                case UnitTypes.UnitTypeMMPerSecond:
                case UnitTypes.UnitTypeMicron:
                case UnitTypes.UnitTypeG:
                case UnitTypes.UnitTypeInch:
                case UnitTypes.UnitTypeMil:
                case UnitTypes.UnitTypeV:
                case UnitTypes.UnitTypeA:
                    // For these units, spectra and the PercentF, PhaseFront and AC value types get
                    // no bounds. Every other value type gets a lower bound of 0.
                    if (signalType == SignalTypes.SignalTypeSpectrum)
                    {
                        break;
                    }
                    switch (valueType)
                    {
                        case ValueTypes.ValueTypePercentF:
                        case ValueTypes.ValueTypePhaseFront:
                        case ValueTypes.ValueTypeAC:
                            break;
                        default:
                            limits.m_lowIsPresent = true;
                            limits.m_low = 0;
                            break;
                    }
                    break;
                #endregion
                #region Диапазон от 0 до Z
                // Percent is bounded to 0..100, Degree to 0..360 and Rad to 0..6.3.
                case UnitTypes.UnitTypePercent:
                    limits.m_highIsPresent = limits.m_lowIsPresent = true;
                    limits.m_low = 0;
                    limits.m_high = 100;
                    break;
                case UnitTypes.UnitTypeDegree:
                    limits.m_highIsPresent = limits.m_lowIsPresent = true;
                    limits.m_low = 0;
                    limits.m_high = 360;
                    break;
                case UnitTypes.UnitTypeRad:
                    limits.m_highIsPresent = limits.m_lowIsPresent = true;
                    limits.m_low = 0;
                    limits.m_high = 6.3f;
                    break;
                #endregion
                #region Диапазон от 0 до +Inf
                // These units get a lower bound of 0 and no upper bound. Unit types not listed
                // anywhere in the switch get no bounds at all.
                case UnitTypes.UnitTypeTimes:
                case UnitTypes.UnitTypeDegreeK:
                case UnitTypes.UnitTypeDegreeF:
                case UnitTypes.UnitTypeDegreeC:
                case UnitTypes.UnitTypeMM:
                case UnitTypes.UnitTypeSecond:
                    limits.m_lowIsPresent = true;
                    limits.m_low = 0;
                    break;
                #endregion
            }
        }

        /// <summary>
        /// Returns false, and changes nothing, when the unit is new and the dictionary already
        /// holds MaxTrendViewUnitCount (6) units. Otherwise it merges the new series' limits into
        /// the stored ones so the range covers both. A missing bound on either side makes the
        /// merged bound absent. For example, a stored micron low of 0 from a non-spectrum series
        /// becomes unbounded once a spectrum series in microns is added.
        /// </summary>
        public static bool AddUnitLimits(
            Dictionary<UnitTypes, UnitLimits> unitLimits,
            UnitTypes unitType,
            SignalTypes signalType,
            ValueTypes valueType
            )
        {
            // IsAdd is true when the unit is already present, which is the opposite of what its
            // name suggests; the merge conditions below rely on that meaning.
            bool IsAdd = unitLimits.ContainsKey(unitType);
            if (!IsAdd)
            {
                if (unitLimits.Count >= CommonConstants.MaxTrendViewUnitCount)
                {
                    return false;
                }
                unitLimits.Add(unitType, new UnitLimits());
            }
            UnitLimits limits = unitLimits[unitType];
            UnitLimits limitsAdded = new UnitLimits();
            GetUnitLimits(unitType, signalType, valueType, ref limitsAdded);
            // The low bound is replaced on first insertion, when the new series has no low bound,
            // or when both have one and the new one is smaller. If the stored low is already
            // absent, it stays absent.
            if ((!IsAdd) || (!limitsAdded.m_lowIsPresent) ||
                (limits.m_lowIsPresent && (limitsAdded.m_low < limits.m_low)))
            {
                limits.m_lowIsPresent = limitsAdded.m_lowIsPresent;
                limits.m_low = limitsAdded.m_low;
            }
            // The high bound follows the same rule with the larger value winning.
            if ((!IsAdd) || (!limitsAdded.m_highIsPresent) ||
                (limits.m_highIsPresent && (limitsAdded.m_high > limits.m_high)))
            {
                limits.m_highIsPresent = limitsAdded.m_highIsPresent;
                limits.m_high = limitsAdded.m_high;
            }
            // The merged copy is written back under the unit key, which is what actually updates
            // the stored limits.
            unitLimits[unitType] = limits;
            return true;
        }

        #endregion

        #region GetUnitTypeFrom

        /// <summary>
        /// Under the metric notation, acceleration, velocity and shift map to m/s², mm/s and
        /// micron. Under NotationZ they map to G, inch and mil. Any other button maps to Times. Any
        /// other notation gives WithoutDimension.
        /// </summary>
        public static UnitTypes GetUnitTypeFrom(ButtonUnitTypes buttonUnitType, CalcNotations currentNotation)
        {
            if (currentNotation == CalcNotations.NotationMetrical)
            {
                switch (buttonUnitType)
                {
                    case ButtonUnitTypes.Acceleration:
                        return UnitTypes.UnitTypeMPerSecond2;
                    case ButtonUnitTypes.Velocity:
                        return UnitTypes.UnitTypeMMPerSecond;
                    case ButtonUnitTypes.Shift:
                        return UnitTypes.UnitTypeMicron;
                    default:
                        return UnitTypes.UnitTypeTimes;
                }
            }
            else if (currentNotation == CalcNotations.NotationZ)
            {
                switch (buttonUnitType)
                {
                    case ButtonUnitTypes.Acceleration:
                        return UnitTypes.UnitTypeG;
                    case ButtonUnitTypes.Velocity:
                        return UnitTypes.UnitTypeInch;
                    case ButtonUnitTypes.Shift:
                        return UnitTypes.UnitTypeMil;
                    default:
                        return UnitTypes.UnitTypeTimes;
                }
            }
            return UnitTypes.UnitTypeWithoutDimension;
        }

        #endregion

        #region GetSortedArrayIndex

        /// <summary>
        /// Expects values sorted ascending and returns the index of the nearest element. It returns
        /// 0 for a null array and -1 when the value lies below the first element. When the value
        /// lies above the last element, it returns values.Length, one past the end.
        /// </summary>
        public static int GetSortedArrayIndex(Double[] values, Double value)
        {
            if (values == null)
            {
                return 0;
            }
            int Result = Array.BinarySearch(values, value);
            if (Result >= 0)
            {
                return Result;
            }

            // The bitwise complement of a negative BinarySearch result is the index of the first
            // element larger than the value.
            Result = ~Result;
            if (Result == 0)
            {
                return -1;
            }
            if (Result < values.Length)
            {
                Double PrevValue = values[Result - 1];
                Double NextValue = values[Result];
                // A tie goes to the higher index. With {1, 2, 4}, 2.4 returns 1 (0.4 < 1.6), while
                // 3 returns 2 (1 is not < 1).
                if ((value - PrevValue) < (NextValue - value))
                {
                    Result--;
                }
            }
            return Result;
        }

        #endregion

        #endregion
}
}
