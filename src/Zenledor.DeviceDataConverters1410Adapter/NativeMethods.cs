/*
 * Parses the device's XML configuration and builds unmanaged channel tables from it, which the
 * adapters read through pointers. Each loader first counts the matching nodes, allocates zeroed
 * blocks of exactly that size, and then fills them in a second pass, so any field a node does not
 * set stays zero. Attributes are read through ReadInt, ReadFloat, ReadUnit and ReadRegion, which
 * fall back to defaults for missing attributes and throw on malformed text. The caller owns every
 * table returned and frees it with the matching Delete method. The Find methods search the tables
 * by channel number.
 */
using System;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Xml;
using Zenledor.AstdDeviceLib.t1410;
using Zenledor.DomainObjects;

namespace Zenledor.DeviceDataConverters1410Adapter
{
    /// <summary>
    /// Builds and frees the unmanaged channel tables the 1410 adapters read their device
    /// configuration from. The configuration is the device's XML text: VibroChannels/VibroChannel
    /// (number, unit) with Peak, PeakPeak, Average, Crest, WaveRMS (number), Absolute_bands/band
    /// (number, low_freq, high_freq, value_type, cutting_rel_bands/cutting_band) and
    /// Relative_bands/band (number, ranges_type, lower_bound, upper_bound, factor, shaft,
    /// value_type, phase), VibroChannels/wave_settings (fmin, fmax) and TachoChannels/TachoChannel
    /// (number, unit). Limits are read from the optional high_alarm, high_warning, low_warning and
    /// low_alarm attributes of a parameter.
    /// </summary>
    internal static unsafe class NativeMethods
    {
        /// <summary>
        /// This value is stored as a relative band's phase number when the band has no phase.
        /// Readers compare against it before touching the phase parameter.
        /// </summary>
        public const ushort NO_PHASE = 0xFFFF;

        /// <summary>
        /// These are parallel arrays: the node name at index j maps to the parameter type at the
        /// same index, and this order sets the order of the channel's calc parameters.
        /// </summary>
        private static readonly string[] s_CalcParamNodes = { "Peak", "PeakPeak", "Average", "Crest", "WaveRMS" };
        private static readonly ValueTypes[] s_CalcParamTypes = { ValueTypes.Peak, ValueTypes.PeakPeak, ValueTypes.Average, ValueTypes.Crest, ValueTypes.WaveRms };

        public static XmlElement LoadConfiguration(string deviceCfg)
        {
            XmlDocument doc = new XmlDocument();
            // With no resolver, external resources referenced by the document are not fetched
            // while it loads.
            doc.XmlResolver = null;
            doc.LoadXml(deviceCfg);
            return doc.DocumentElement;
        }

        public static NativeInterop.VibroChannelsInfo* LoadVibroChannelsInfo(XmlElement root)
        {
            XmlNodeList channelNodes = root.SelectNodes("VibroChannels/VibroChannel");
            // Counts and arrays are sized from the node list first; an empty list still yields a
            // valid header with nCount 0.
            NativeInterop.VibroChannelsInfo* info = Alloc<NativeInterop.VibroChannelsInfo>(1);
            info->nCount = (uint)channelNodes.Count;
            info->pChannels = Alloc<_VIBRO_CHANNEL_INFO_MV03M>(channelNodes.Count);
            for (int i = 0; i < channelNodes.Count; i++)
            {
                XmlNode node = channelNodes[i];
                _VIBRO_CHANNEL_INFO_MV03M* vci = info->pChannels + i;
                // A channel without a number attribute gets number 0. When several channels share
                // a number, FindVibroChannel returns the first of them.
                vci->wChannelNumber = (ushort)ReadInt(node, "number", 0);
                vci->wWaveUnitType = ReadUnit(node, 0);

                // The first pass counts which of the five calc nodes exist, so the array holds
                // only those, and only the first node of each name is used. Example: a channel
                // with Peak and Crest gets two entries, Peak then Crest, whatever their order in
                // the XML.
                int count = 0;
                foreach (string name in s_CalcParamNodes)
                {
                    if (node.SelectSingleNode(name) != null)
                    {
                        count++;
                    }
                }
                vci->nCalcParamCount = (uint)count;
                vci->pCalcParams = Alloc<_CALC_PARAMETER_INFO_MV03M>(count);
                count = 0;
                for (int j = 0; j < s_CalcParamNodes.Length; j++)
                {
                    XmlNode paramNode = node.SelectSingleNode(s_CalcParamNodes[j]);
                    if (paramNode != null)
                    {
                        _CALC_PARAMETER_INFO_MV03M* pi = vci->pCalcParams + count++;
                        pi->nParamType = (ushort)s_CalcParamTypes[j];
                        pi->wParamNumber = (ushort)ReadInt(paramNode, "number", 0);
                        ReadRegion(paramNode, &pi->region);
                    }
                }

                XmlNodeList absNodes = node.SelectNodes("Absolute_bands/band");
                int bandCount = 0;
                int remCount = 0;
                foreach (XmlNode bandNode in absNodes)
                {
                    // An absolute band with at least one cutting_band child goes to the
                    // remainder-band array, and any other band goes to the plain band array. The
                    // second loop applies the same test, so the counts match the allocations.
                    if (bandNode.SelectNodes("cutting_rel_bands/cutting_band").Count > 0)
                        remCount++;
                    else
                        bandCount++;
                }
                vci->nBandCount = (uint)bandCount;
                vci->pBands = Alloc<_BAND_INFO_MV03M>(bandCount);
                vci->nRemBandCount = (uint)remCount;
                vci->pRemBands = Alloc<_REM_BAND_INFO_MV03M>(remCount);
                bandCount = 0;
                remCount = 0;
                foreach (XmlNode bandNode in absNodes)
                {
                    XmlNodeList cuttingNodes = bandNode.SelectNodes("cutting_rel_bands/cutting_band");
                    if (cuttingNodes.Count > 0)
                    {
                        _REM_BAND_INFO_MV03M* ri = vci->pRemBands + remCount++;
                        // A missing value_type falls back to SKZ_SCZ, and a missing unit falls
                        // back to the channel's wave unit.
                        ri->nParamType = (ushort)ReadInt(bandNode, "value_type", (int)ValueTypes.SKZ_SCZ);
                        ri->wParamUnitType = ReadUnit(bandNode, vci->wWaveUnitType);
                        ri->fRelBegin = ReadFloat(bandNode, "low_freq", 0);
                        ri->fRelEnd = ReadFloat(bandNode, "high_freq", 0);
                        ri->wParamNumber = (ushort)ReadInt(bandNode, "number", 0);
                        ReadRegion(bandNode, &ri->region);
                        // Cutting bands beyond MAX_REL_BANDS are dropped; nRelBandCount records
                        // how many of the fixed slots hold numbers.
                        int relCount = Math.Min(cuttingNodes.Count, _REM_BAND_INFO_MV03M.MAX_REL_BANDS);
                        ri->nRelBandCount = (ushort)relCount;
                        for (int k = 0; k < relCount; k++)
                        {
                            ri->wRelBandNumbers[k] = (ushort)ReadInt(cuttingNodes[k], "number", 0);
                        }
                    }
                    else
                    {
                        _BAND_INFO_MV03M* bi = vci->pBands + bandCount++;
                        bi->nParamType = (ushort)ReadInt(bandNode, "value_type", (int)ValueTypes.SKZ_SCZ);
                        bi->wParamUnitType = ReadUnit(bandNode, vci->wWaveUnitType);
                        bi->fBegFrequency = ReadFloat(bandNode, "low_freq", 0);
                        bi->fEndFrequency = ReadFloat(bandNode, "high_freq", 0);
                        bi->wParamNumber = (ushort)ReadInt(bandNode, "number", 0);
                        ReadRegion(bandNode, &bi->region);
                    }
                }

                XmlNodeList relNodes = node.SelectNodes("Relative_bands/band");
                vci->nRelBandCount = (uint)relNodes.Count;
                vci->pRelBands = Alloc<_REL_BAND_INFO_MV03M>(relNodes.Count);
                for (int j = 0; j < relNodes.Count; j++)
                {
                    XmlNode bandNode = relNodes[j];
                    _REL_BAND_INFO_MV03M* rb = vci->pRelBands + j;
                    rb->nParamType = (ushort)ReadInt(bandNode, "value_type", (int)ValueTypes.SKZ_SCZ);
                    rb->wParamUnitType = ReadUnit(bandNode, vci->wWaveUnitType);
                    rb->fRelBegin = ReadFloat(bandNode, "lower_bound", 0);
                    rb->fRelEnd = ReadFloat(bandNode, "upper_bound", 0);
                    rb->wParamNumber = (ushort)ReadInt(bandNode, "number", 0);
                    ReadRegion(bandNode, &rb->region);
                    // The defaults here are ranges_type Relative, shaft 0 and factor 1.
                    rb->nBandType = (short)ReadInt(bandNode, "ranges_type", (int)BandTypes.Relative);
                    rb->wTachoChannelNumber = (ushort)ReadInt(bandNode, "shaft", 0);
                    rb->fBNumber = ReadFloat(bandNode, "factor", 1);
                    XmlNode phaseNode = bandNode.SelectSingleNode("phase");
                    // A phase node without its own number attribute also yields NO_PHASE, but its
                    // limits are still read into phaseRegion. Without a phase node, phaseRegion
                    // stays all zero.
                    rb->wPhaseNumber = (phaseNode == null) ? NO_PHASE : (ushort)ReadInt(phaseNode, "number", NO_PHASE);
                    if (phaseNode != null)
                    {
                        ReadRegion(phaseNode, &rb->phaseRegion);
                    }
                }
            }
            return info;
        }

        public static NativeInterop.TachoChannelsInfo* LoadTachoChannelsInfo(XmlElement root)
        {
            XmlNodeList channelNodes = root.SelectNodes("TachoChannels/TachoChannel");
            NativeInterop.TachoChannelsInfo* info = Alloc<NativeInterop.TachoChannelsInfo>(1);
            info->nCount = (uint)channelNodes.Count;
            info->pChannels = Alloc<_TACHO_CHANNEL_INFO_MV03M>(channelNodes.Count);
            for (int i = 0; i < channelNodes.Count; i++)
            {
                _TACHO_CHANNEL_INFO_MV03M* tci = info->pChannels + i;
                tci->wChannelNumber = (ushort)ReadInt(channelNodes[i], "number", 0);
                // Speed channels default to Hertz, and their limits come from the attributes of
                // the channel node itself.
                tci->wTachoUnitType = ReadUnit(channelNodes[i], (ushort)UnitTypes.Hertz);
                ReadRegion(channelNodes[i], &tci->region);
            }
            return info;
        }

        /// <summary>
        /// The waveform frequency range, or null when the configuration has no wave_settings.
        /// </summary>
        public static _MIN_MAX_FLOAT* LoadWaveSettings(XmlElement root)
        {
            XmlNode node = root.SelectSingleNode("VibroChannels/wave_settings");
            if (node == null)
            {
                return null;
            }
            // The caller frees this with Delete; a missing fmin or fmax reads as 0.
            _MIN_MAX_FLOAT* settings = Alloc<_MIN_MAX_FLOAT>(1);
            settings->fMin = ReadFloat(node, "fmin", 0);
            settings->fMax = ReadFloat(node, "fmax", 0);
            return settings;
        }

        public static _VIBRO_CHANNEL_INFO_MV03M* FindVibroChannel(NativeInterop.VibroChannelsInfo* info, ushort channelNumber)
        {
            if (info != null)
            {
                // This is a linear search that returns the first channel with the given number. A
                // null table or no match gives null, which the chunk readers treat as an
                // unconfigured channel.
                for (uint i = 0; i < info->nCount; i++)
                {
                    if (info->pChannels[i].wChannelNumber == channelNumber)
                    {
                        return info->pChannels + i;
                    }
                }
            }
            return null;
        }

        public static _TACHO_CHANNEL_INFO_MV03M* FindTachoChannel(NativeInterop.TachoChannelsInfo* info, ushort channelNumber)
        {
            if (info != null)
            {
                for (uint i = 0; i < info->nCount; i++)
                {
                    if (info->pChannels[i].wChannelNumber == channelNumber)
                    {
                        return info->pChannels + i;
                    }
                }
            }
            return null;
        }

        public static void DeleteVibroChannelsInfo(NativeInterop.VibroChannelsInfo* info)
        {
            // Each channel owns its four parameter arrays, which are freed before the channel
            // array and the header; the table must not be used afterwards.
            for (uint i = 0; i < info->nCount; i++)
            {
                _VIBRO_CHANNEL_INFO_MV03M* vci = info->pChannels + i;
                Marshal.FreeHGlobal((IntPtr)vci->pCalcParams);
                Marshal.FreeHGlobal((IntPtr)vci->pBands);
                Marshal.FreeHGlobal((IntPtr)vci->pRelBands);
                Marshal.FreeHGlobal((IntPtr)vci->pRemBands);
            }
            Marshal.FreeHGlobal((IntPtr)info->pChannels);
            Marshal.FreeHGlobal((IntPtr)info);
        }

        public static void DeleteTachoChannelsInfo(NativeInterop.TachoChannelsInfo* info)
        {
            Marshal.FreeHGlobal((IntPtr)info->pChannels);
            Marshal.FreeHGlobal((IntPtr)info);
        }

        public static void Delete(_MIN_MAX_FLOAT* settings)
        {
            Marshal.FreeHGlobal((IntPtr)settings);
        }

        /// <summary>
        /// Zeroed unmanaged memory for count items (at least one byte, so it can always be freed).
        /// </summary>
        private static T* Alloc<T>(int count) where T : unmanaged
        {
            // Example: three 8-byte items take 24 bytes, and zero items still take 1, so an empty
            // array is a real block to store and free.
            int size = Math.Max(1, count * sizeof(T));
            byte* p = (byte*)Marshal.AllocHGlobal(size);
            // AllocHGlobal does not clear memory. Zeroing makes every field a loader does not
            // write, such as an absent limit level, read as 0.
            for (int i = 0; i < size; i++)
            {
                p[i] = 0;
            }
            return (T*)p;
        }

        private static void ReadRegion(XmlNode node, _REGION* region)
        {
            // Each limit sets a presence flag of 1 and stores its value only when its attribute
            // exists. An absent limit keeps flag 0 and the zero value from Alloc.
            region->regions.btHighAlarmLevel = ReadLevel(node, "high_alarm", &region->fHighAlarmLevel);
            region->regions.btHighWarningLevel = ReadLevel(node, "high_warning", &region->fHighWarningLevel);
            region->regions.btLowWarningLevel = ReadLevel(node, "low_warning", &region->fLowWarningLevel);
            region->regions.btLowAlarmLevel = ReadLevel(node, "low_alarm", &region->fLowAlarmLevel);
        }

        private static byte ReadLevel(XmlNode node, string name, float* level)
        {
            if (node.Attributes[name] == null)
            {
                return 0;
            }
            *level = ReadFloat(node, name, 0);
            return 1;
        }

        private static ushort ReadUnit(XmlNode node, ushort defaultUnit)
        {
            XmlAttribute attr = node.Attributes["unit"];
            // Enum.Parse takes a UnitTypes member name, matched case-sensitively, or a numeric
            // string; an unknown name throws ArgumentException.
            return (attr == null) ? defaultUnit : (ushort)(int)(UnitTypes)Enum.Parse(typeof(UnitTypes), attr.Value);
        }

        private static int ReadInt(XmlNode node, string name, int defaultValue)
        {
            XmlAttribute attr = node.Attributes[name];
            // Parsing uses the invariant culture, so non-numeric text throws FormatException.
            return (attr == null) ? defaultValue : int.Parse(attr.Value, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Accepts both '.' and ',' as the decimal separator, as the device writes either.
        /// </summary>
        private static float ReadFloat(XmlNode node, string name, float defaultValue)
        {
            XmlAttribute attr = node.Attributes[name];
            // Example: "12,5" becomes "12.5" and parses to 12.5. NumberStyles.Float allows a sign
            // and an exponent but no thousands separators.
            return (attr == null) ? defaultValue : float.Parse(attr.Value.Replace(',', '.'), NumberStyles.Float, CultureInfo.InvariantCulture);
        }
    }
}
