using System;
using Zenledor.AstdDeviceLib.t1410;
using Zenledor.DomainObjects;

namespace Zenledor.DeviceDataConverters1410Adapter
{
    /// <summary>
    /// Helpers of the trend adapter: parameter names, limit checks and the release of the
    /// unmanaged channel tables.
    /// </summary>
    internal static unsafe class ConverterHelpers
    {
        /// <summary>
        /// Name of a channel parameter: the point code, the value type, and for a band its range
        /// (with the speed channel and multiplier of a relative band).
        /// </summary>
        public static string GetVibroParamName(ushort langID, string vibroPointCode, ValueTypes valueType, UnitTypes unitType,
            BandTypes bandType, float begin, float end, uint tachoChannelNumber, string tachoPointName, float multiplier)
        {
            string name = string.Format("{0}: {1}", vibroPointCode, GetValueTypeName(valueType));
            switch (bandType)
            {
                case BandTypes.Undefined:
                    return name;
                case BandTypes.Absolute:
                case BandTypes.Remainder:
                    return string.Format("{0} {1}-{2}", name, begin, end);
                default:
                    return string.Format("{0} {1}-{2} ({3} x{4})", name, begin, end, tachoPointName, multiplier);
            }
        }

        private static string GetValueTypeName(ValueTypes valueType)
        {
            switch (valueType)
            {
                case ValueTypes.Rms:
                case ValueTypes.WaveRms:
                case ValueTypes.SKZ_SCZ:
                    return "RMS";
                case ValueTypes.Peak:
                    return "Peak";
                case ValueTypes.PeakPeak:
                    return "Peak-Peak";
                case ValueTypes.Average:
                    return "Average";
                case ValueTypes.Crest:
                    return "Crest";
                case ValueTypes.Phase:
                case ValueTypes.evUDeg:
                    return "Phase";
                default:
                    return ((int)valueType).ToString();
            }
        }

        /// <summary>
        /// True when none of the four limits is set.
        /// </summary>
        public static bool IsRegionEmpty(_REGION* region)
        {
            return region->regions.btHighAlarmLevel == 0
                && region->regions.btHighWarningLevel == 0
                && region->regions.btLowWarningLevel == 0
                && region->regions.btLowAlarmLevel == 0;
        }

        public static void DeleteVibroChannelsInfo(NativeInterop.VibroChannelsInfo* info, uint flags)
        {
            NativeMethods.DeleteVibroChannelsInfo(info);
        }

        public static void DeleteTachoChannelsInfo(NativeInterop.TachoChannelsInfo* info, uint flags)
        {
            NativeMethods.DeleteTachoChannelsInfo(info);
        }
    }
}
