/*
 * Builds 1410 device frames in memory as nested chunks, runs them through the trend, parameter,
 * orbit, slow-trend and configuration converters, and checks the objects they fill. Each converter
 * is first initialised through its own init interface with a target object and an XML device
 * configuration. It is then fed a pinned frame through Convert followed by FinalConvert, and the
 * object it returns is the target it was given. Helpers marshal the device structs to bytes and
 * wrap them in SChunk headers, and a stub configuration supplies point codes and tags.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using Xunit;
using Zenledor.AstdDeviceLib.t1410;
using Zenledor.DeviceDataConverters;
using Zenledor.DeviceDataConverters1410;
using Zenledor.DomainObjects;
using Zenledor.OnlineDevices;
using Zenledor.VDEConnectivity;

namespace Zenledor.Tests
{
    public class DeviceDataConverters1410Tests
    {
        // Device configuration of one vibration channel (peak #0 with a high alarm, peak-peak #1,
        // relative band #2 on speed channel 1 with phase #3) and one speed channel.
        private const string DeviceCfg =
            "<Device><VibroChannels><wave_settings fmin='10' fmax='1000' samples='1024'/>" +
            "<VibroChannel number='1' unit='102'><Peak number='0' high_alarm='7.1'/><PeakPeak number='1'/>" +
            "<Relative_bands><band number='2' ranges_type='2' lower_bound='0.9' upper_bound='1.1' factor='1' shaft='1' value_type='1'>" +
            "<phase number='3'/></band></Relative_bands></VibroChannel>" +
            "<VibroChannel number='2' unit='102'><Peak number='0'/></VibroChannel></VibroChannels>" +
            "<TachoChannels><TachoChannel number='1' unit='201'/></TachoChannels></Device>";

        /// <summary>
        /// Stub lookup: vibration point codes are "P" plus the channel number, which is where the
        /// parameter name "P1: Peak" comes from, and speed points are "T" plus the number. Every
        /// tag lookup answers -1, and the SAU parameter and vibration point lookups throw
        /// NotSupportedException if called.
        /// </summary>
        private sealed class TrendConverterCfg : ITrendConverterCfg
        {
            public void GetVibroPointCode(uint channelNumber, out string vibroPointCode) { vibroPointCode = "P" + channelNumber; }
            public void GetTachoPointName(uint channelNumber, out string tachoPointName) { tachoPointName = "T" + channelNumber; }
            public void GetSAUParamCfg(uint parameterNumber, out byte isFound, out string name, out float min, out float max, out int unitTypeID,
                out float highAlarmLevel, out byte haveHighAlarmLevel, out float highWarningLevel, out byte haveHighWarningLevel,
                out float lowWarningLevel, out byte haveLowWarningLevel, out float lowAlarmLevel, out byte haveLowAlarmLevel)
            { throw new NotSupportedException(); }
            public void GetVibroParameterTag(uint channelNumber, byte parameterNumber, byte tagID, out long tag) { tag = -1; }
            public void GetTachoParameterTag(uint channelNumber, byte tagID, out long tag) { tag = -1; }
            public void GetVibroPointUnitType(uint channelNumber, out int unitType) { unitType = -1; }
            public void GetVibroPointCfg(uint channelNumber, out uint pointNumber, out int directionType, out string directionTypeSymbol, out string suffix, out int unitType)
            { throw new NotSupportedException(); }
        }

        /// <summary>
        /// Copies a struct's marshalled layout, as Marshal.SizeOf and StructureToPtr define it, so
        /// the frame bytes follow each struct's declared interop layout and not its managed one.
        /// </summary>
        private static byte[] Bytes<T>(T value) where T : struct
        {
            int size = Marshal.SizeOf(typeof(T));
            byte[] bytes = new byte[size];
            IntPtr p = Marshal.AllocHGlobal(size);
            Marshal.StructureToPtr(value, p, false);
            Marshal.Copy(p, bytes, 0, size);
            Marshal.FreeHGlobal(p);
            return bytes;
        }

        private static byte[] Concat(params byte[][] parts)
        {
            MemoryStream ms = new MemoryStream();
            foreach (byte[] part in parts) ms.Write(part, 0, part.Length);
            return ms.ToArray();
        }

        // A chunk: SChunk header, its own header data, then its sub-chunks.
        private static byte[] Chunk(string id, byte[] header, params byte[][] subChunks)
        {
            byte[] subs = Concat(subChunks);
            // ID packs the four ASCII characters of id into a uint in host byte order. DataSize
            // counts the header data and all sub-chunks but not the SChunk itself, and
            // SubChunkOffset is where the sub-chunks start inside that data. For example,
            // Chunk("DATA", registers) has ten bytes and no sub-chunks, so both DataSize and
            // SubChunkOffset are 10.
            SChunk chunk = new SChunk
            {
                ID = BitConverter.ToUInt32(Encoding.ASCII.GetBytes(id), 0),
                DataSize = (uint)(header.Length + subs.Length),
                SubChunkOffset = (uint)header.Length
            };
            return Concat(Bytes(chunk), header, subs);
        }

        private static byte[] Floats(params float[] values)
        {
            byte[][] parts = new byte[values.Length][];
            for (int i = 0; i < values.Length; i++) parts[i] = BitConverter.GetBytes(values[i]);
            return Concat(parts);
        }

        /// <summary>
        /// Two-digit year 24, which the converters read as 2024.
        /// </summary>
        private static readonly SDateTime Time = new SDateTime { nYear = 24, nMonth = 5, nDay = 17, nHour = 10, nMinute = 30, nSecond = 15, wMilliSec = 250 };

        // Frame: device time, machine registers (state pin warning, regime 1), vibration channels
        // 1 and 2 with 4 parameters each, speed channel 1.
        private static byte[] MakeFrame(uint channel1ParamStates, uint channel2State)
        {
            // The ushort 2 at offset 4 and the ushort 1 at offset 8 are the state pin and regime
            // named above; all other register bytes stay zero.
            byte[] registers = new byte[10];
            BitConverter.GetBytes((ushort)2).CopyTo(registers, 4);
            BitConverter.GetBytes((ushort)1).CopyTo(registers, 8);
            // Each channel block is a channel state uint, a parameter state uint and four floats,
            // matching wParamCount = 4. Channel 1's state is 1, and channel 2 carries four values
            // although the configuration gives it only peak #0.
            byte[] vibroData = Concat(
                BitConverter.GetBytes(1u), BitConverter.GetBytes(channel1ParamStates), Floats(4.5f, 9.0f, 3.25f, 45.0f),
                BitConverter.GetBytes(channel2State), BitConverter.GetBytes(0x1111u), Floats(1.5f, 0, 0, 0));
            byte[] tachoData = Concat(BitConverter.GetBytes(1u), Floats(24.75f));
            // dwChannelMask 3 selects vibration channels 1 and 2 (bits 0 and 1), and the speed
            // mask 1 selects speed channel 1.
            return Chunk("BPRM", Bytes(Time),
                Chunk("PRED", new byte[0], Chunk("DATA", registers)),
                Chunk("PRVC", Bytes(new SHeaderVC { dwChannelMask = 3, wParamCount = 4 }), Chunk("DATA", vibroData)),
                Chunk("PRTC", Bytes(new SHeaderTC { dwChannelMask = 1 }), Chunk("DATA", tachoData)));
        }

        private static object ConvertFrame(IAstdDevConverter converter, byte[] frame)
        {
            return ConvertFrame(converter, frame, frame.Length);
        }

        /// <summary>
        /// size may be smaller than the array, which lets a test hand over only the leading bytes
        /// of frame.
        /// </summary>
        private static object ConvertFrame(IAstdDevConverter converter, byte[] frame, int size)
        {
            // Pinning keeps the array in place while the converter reads it through the raw
            // pointer in pData.
            GCHandle handle = GCHandle.Alloc(frame, GCHandleType.Pinned);
            try
            {
                tagAstdDev_DataBlock block = new tagAstdDev_DataBlock { pData = handle.AddrOfPinnedObject(), m_dwDataSize = (uint)size };
                byte percent;
                object result;
                // Both calls get the same block; the percent from Convert is not checked, and the
                // result comes only from FinalConvert.
                converter.Convert(1, ref block, out percent);
                converter.FinalConvert(1, ref block, out result);
                return result;
            }
            finally
            {
                handle.Free();
            }
        }

        [Fact]
        public void ConverterTrends_TurnsFrameIntoTrendFamily()
        {
            DeviceTrendFamilyCOM_DO family = new DeviceTrendFamilyCOM_DO();
            ConverterTrends converter = new ConverterTrends();
            ((ITrendsConverterInit)converter).Initialize(family, DeviceCfg, new TrendConverterCfg(), 1033);

            // Parameter states of channel 1: #0 normal, #1 invalid (dropped), #2 and #3 normal.
            object result = ConvertFrame(converter, MakeFrame(0x1181u, 1u));
            ((ITrendsConverterInit)converter).Finalize();

            Assert.Same(family, result);
            // The handlers are ordered by tag: 205 is the speed value, 20000, 20002 and 20003 are
            // channel 1's #0, #2 and #3 (the invalid #1 gets none), and 21000 is channel 2's peak.
            List<uint> tags = family.Handlers.ConvertAll(h => (uint)h.Parameter.OrderNumer);
            Assert.Equal(new uint[] { 205, 20000, 20002, 20003, 21000 }, tags);
            // Handlers[1] is tag 20000, peak #0, the only parameter with a high_alarm in the
            // configuration.
            Assert.True(family.Handlers[1].ParamRegion.HaveHighAlarmLevel);
            Assert.Equal(7.1f, family.Handlers[1].ParamRegion.HighAlarmLevel);
            // Handlers[3] is tag 20003, the band's phase #3.
            Assert.Equal(ValueTypes.evUDeg, family.Handlers[3].Parameter.ParameterValueType);
            Assert.Single(family.Data);
            // This converter takes the device time as local time and stores it in UTC.
            Assert.Equal(new DateTime(2024, 5, 17, 10, 30, 15, 250, DateTimeKind.Local).ToUniversalTime(), family.Data[0].TimeStamp);
            // Values keep frame order, and Indexes give each value's handler position. The speed
            // value 24.75 comes last with index 0 (tag 205), and 4.5, 3.25, 45 and 1.5 go to
            // handlers 1 to 4. The invalid 9.0 is left out.
            Assert.Equal(new[] { 4.5f, 3.25f, 45.0f, 1.5f, 24.75f }, family.Data[0].Values);
            Assert.Equal(new ushort[] { 1, 2, 3, 4, 0 }, family.Data[0].Indexes);
            // Band #2 (tag 20002) is linked to its phase #3 and to the speed parameter 205 as its
            // frequency.
            Assert.Equal(20003u, family.APFLinks[20002].PhaseParameterID);
            Assert.Equal(205u, family.APFLinks[20002].FreqParameterID);
        }

        [Fact]
        public void Converter1410ParamsED_FillsParamsFromFrame()
        {
            ParamsED_DO paramsED = new ParamsED_DO();
            ParamsED_Config_DO cfg = new ParamsED_Config_DO { ParamsED = paramsED, ParamsEDConverterCfg = new TrendConverterCfg(), PrimaryLang = 1033 };
            Converter1410ParamsED converter = new Converter1410ParamsED();
            ((IParamsEDConverterInit)converter).Initialize(cfg, DeviceCfg);

            // Channel 2's state register has the invalid pin.
            object result = ConvertFrame(converter, MakeFrame(0x1181u, 8u));

            Assert.Same(paramsED, result);
            // Unlike the trend converter, this one keeps the device time as given, with no UTC
            // conversion.
            Assert.Equal(new DateTime(2024, 5, 17, 10, 30, 15, 250), paramsED.DeviceTime);
            Assert.Equal(MachineRegimeTypes.mrOperation, paramsED.Regime);
            Assert.Equal(MachineStateTypes.MachineStateTypeSerious, paramsED.State);
            // Bit 1 marks channel 2, whose state uint in the frame is 8.
            Assert.Equal(2u, paramsED.BadChannelMask);
            // All four parameters of channel 1 are kept here, including the invalid #1, which is
            // marked by its validity instead of being dropped.
            IList<KeyValuePair<ParameterProperties, OnlineDeviceParamDO>> ch1 = paramsED.VibroChannels[1].Params;
            Assert.Equal(4, ch1.Count);
            Assert.Equal("P1: Peak", ch1[0].Key.Name);
            Assert.Equal(4.5f, ch1[0].Value.Value);
            Assert.Equal(ValidityDataTypes.Valid, ch1[0].Value.Validity);
            Assert.Equal(ValidityDataTypes.INVALID, ch1[1].Value.Validity);
            RelBandProperties band = Assert.IsType<RelBandProperties>(ch1[2].Key);
            Assert.Equal(3, band.PhaseId);
            Assert.Equal(1, band.RotationNumber);
            Assert.Equal(24.75f, paramsED.TachoChannels[1].Value);
        }

        [Fact]
        public void Converter1410Orbit_TurnsInspectionFrameIntoOrbit()
        {
            // The device number given here is what DeviceNumber reports below.
            Converter1410Orbit converter = new Converter1410Orbit(7,
                "<Data><VibroChannels><VibroChannel number='1'/></VibroChannels><TachoChannels><TachoChannel number='1'/></TachoChannels></Data>");
            OrbitCOM_DO orbit = new OrbitCOM_DO();
            ((IOrbitConverterInit)converter).Initialize(orbit, DeviceCfg, 1);
            // Four 16-bit samples (2, 4, -2, 0) as raw bytes, matching dwSampleCount 4 in the WAVE
            // header.
            byte[] samples = new byte[8];
            short[] raw = { 2, 4, -2, 0 };
            Buffer.BlockCopy(raw, 0, samples, 0, 8);
            byte[] frame = Chunk("INSP", Bytes(new SInspectionHeader { dtStart = Time }),
                Chunk("WAVE", Bytes(new SVibroHeader { wChannelNumber = 1, wUnitType = 102, dwSampleCount = 4, fKoeffA = 0.5f, fKoeffB = 1 }), Chunk("DATA", samples)),
                Chunk("TAXO", Bytes(new STachoHeader { wChannelNumber = 1, wUnitType = 201, dwResolution = 1000, dwMarkCount = 2, fRotationFrequency = 24.75f }),
                    Chunk("DATA", Concat(BitConverter.GetBytes(100u), BitConverter.GetBytes(1100u)))));

            object result = ConvertFrame(converter, frame);
            ((IOrbitConverterInit)converter).Finalize();

            Assert.Same(orbit, result);
            Assert.Equal(DataSourceTypes.dsAstdOnline1410, orbit.DeviceType);
            Assert.Equal(7u, orbit.DeviceNumber);
            Assert.Equal(new DateTime(2024, 5, 17, 10, 30, 15, 250), orbit.DateTime);
            Assert.Equal(ChannelStateTypes.csNormal, orbit.VibroChannelStates[1]);
            // Each sample is raw times fKoeffA plus fKoeffB: 2*0.5+1 = 2, 4*0.5+1 = 3, -2*0.5+1 =
            // 0 and 0*0.5+1 = 1.
            Assert.Equal(new[] { 2f, 3f, 0f, 1f }, orbit.Wave[1]);
            Assert.Equal(0.5f, orbit.VibroChannels[1].KoeffA);
            Assert.Equal(4, orbit.VibroChannels[1].WaveProps.Samples);
            Assert.Equal(1000f, orbit.VibroChannels[1].WaveProps.HighFrequency);
            Assert.Equal(new uint[] { 100, 1100 }, orbit.SyncWave[1].Data);
            Assert.Equal(24.75f, orbit.RotationFrequencies[1]);
            // The speed unit code 201 comes out as UnitTypes.Hertz.
            Assert.Equal(UnitTypes.Hertz, orbit.TachoChannelUnitTypes[1]);
        }

        [Fact]
        public void ConverterTrends_FrameShorterThanChunkHeader_Throws()
        {
            ConverterTrends converter = new ConverterTrends();
            ((ITrendsConverterInit)converter).Initialize(new DeviceTrendFamilyCOM_DO(), DeviceCfg, new TrendConverterCfg(), 1033);
            byte[] frame = MakeFrame(0x1111u, 1u);
            // Eight bytes cannot hold the outer SChunk header, and the converter reports this as
            // ArgumentException.
            Array.Resize(ref frame, 8);

            Assert.Throws<ArgumentException>(() => ConvertFrame(converter, frame));
        }

        [Fact]
        public void ConverterTrends_ChunkLongerThanFrame_Throws()
        {
            ConverterTrends converter = new ConverterTrends();
            ((ITrendsConverterInit)converter).Initialize(new DeviceTrendFamilyCOM_DO(), DeviceCfg, new TrendConverterCfg(), 1033);
            byte[] frame = MakeFrame(0x1111u, 1u);
            // Cutting four bytes leaves BPRM's DataSize pointing past the end of the block.
            Array.Resize(ref frame, frame.Length - 4);

            Assert.Throws<ArgumentException>(() => ConvertFrame(converter, frame));
        }

        // Vibration channel 1: peak #0 with a high alarm (so it has limits), peak-peak #1.
        private const string WelnozaCfg =
            "<Device><VibroChannels><wave_settings fmin='10' fmax='1000' samples='1024'/>" +
            "<VibroChannel number='1' unit='102'><Peak number='0' high_alarm='7.1'/><PeakPeak number='1'/></VibroChannel>" +
            "</VibroChannels><TachoChannels><TachoChannel number='1' unit='201'/></TachoChannels></Device>";

        [Fact]
        public void ConverterWelnozaTrends_ConvertsSlowTrendFrame_AndClearDataStartsNextFileEmpty()
        {
            RTWelnozaTrendsDO target = new RTWelnozaTrendsDO();
            ConverterWelnozaTrends converter = new ConverterWelnozaTrends();
            ((IWelnozaTrendsConverterInit)converter).Initialize(target, WelnozaCfg);

            // STND record: vibration channel 0 (= 1) peak #0 with normal state, peak-peak #1 invalid.
            SDateTime time = new SDateTime { nYear = 24, nMonth = 5, nDay = 17, nHour = 10, nMinute = 30, nSecond = 15, wMilliSec = 250 };
            // nTrendCount 2 matches the two SParamSlow records in DATA.
            byte[] frame = Chunk("STND", Bytes(new STrendSlowHeader { dtTrendTime = time, nTrendCount = 2 }),
                Chunk("DATA", Concat(
                    Bytes(new SParamSlow { Channel = 0, Parameter = 0, MinValue = 1.5f, MaxValue = 4.5f, State = 1 }),
                    Bytes(new SParamSlow { Channel = 0, Parameter = 1, MinValue = 2f, MaxValue = 8f, State = 8 }))));

            RTWelnozaTrendsDO first = (RTWelnozaTrendsDO)ConvertFrame(converter, frame, frame.Length);

            Assert.Same(target, first);
            // Here the device time is taken as UTC and stored as a file time.
            Assert.Equal(new[] { new DateTime(2024, 5, 17, 10, 30, 15, 250, DateTimeKind.Utc).ToFileTimeUtc() }, first.Times);
            OnlineDeviceWelnozaTrendsVibroChannelDO ch1 = first.VibroChannels[1];
            Assert.Equal(new ushort[] { 0, 1 }, ch1.ParameterNumbers);
            Assert.Equal(new[] { 1.5f }, ch1.Params[0].Value.MinValues);
            Assert.Equal(new[] { 4.5f }, ch1.Params[0].Value.MaxValues);
            Assert.Equal(new[] { (byte)ValidityDataTypes.Valid }, ch1.Params[0].Value.Validities);
            Assert.Equal(new[] { (byte)ValidityDataTypes.INVALID }, ch1.Params[1].Value.Validities);

            // Next file: the series start empty again, the parameters are kept.
            converter.ClearData();
            RTWelnozaTrendsDO second = (RTWelnozaTrendsDO)ConvertFrame(converter, frame, frame.Length);

            // The first object is not emptied and still holds its single MaxValue of 4.5, while
            // ClearData makes the converter fill a new target.
            Assert.NotSame(first, second);
            Assert.Single(second.Times);
            // Parameter keys are the same ParameterProperties instances from one file to the next;
            // only the value series start over.
            Assert.Same(ch1.Params[0].Key, second.VibroChannels[1].Params[0].Key);
            Assert.Equal(new[] { 1.5f }, second.VibroChannels[1].Params[0].Value.MinValues);
            Assert.Equal(new[] { 4.5f }, second.VibroChannels[1].Params[0].Value.MaxValues);
            Assert.Equal(new[] { 4.5f }, first.VibroChannels[1].Params[0].Value.MaxValues);
        }

        [Fact]
        public void Converter1410Cfg_StoresProgrammingFrameAsConfigurationText()
        {
            DeviceConfiguration_DO cfg = new DeviceConfiguration_DO();
            Converter1410Cfg converter = new Converter1410Cfg();
            ((ICfgConverterInit)converter).Initialize(cfg);
            // Bytes past the block size are not part of the frame.
            byte[] frame = Encoding.ASCII.GetBytes(WelnozaCfg + "JUNK");

            // The size is the length of the configuration text alone, and in ASCII one character
            // is one byte, so the trailing JUNK lies outside the block.
            object result = ConvertFrame(converter, frame, WelnozaCfg.Length);

            Assert.Same(cfg, result);
            // The stored text matches exactly, so the converter reads only the given size.
            Assert.Equal(WelnozaCfg, cfg.DeviceConfigurationData);
        }
    }
}
