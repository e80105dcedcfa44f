/*
 * Loads and saves the inspection-type data file. On open it decodes the metadata byte block into
 * an in-memory tree of devices, vibration channels, tacho and regime parameter channels,
 * calculated parameters, bands and synchro waves. On close it re-encodes that tree into the same
 * layout. The block holds a format version, a time-zone offset in minutes, then four counted
 * sections in fixed order: devices, vibration channels, parameter channels, then bands with
 * calculated parameters. Each later section finds its device, and for bands its vibration channel,
 * by number, so the order cannot change. m_Devices is the shared state: open and close reset it,
 * loading and CreateNewDevice append to it, and OnBeforeClose serialises it unless the file is
 * read-only.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Zenledor.AstdFilesCommon;
using Astd3DataFileLib;
using Zenledor.DomainObjects;
using System.Diagnostics.CodeAnalysis;

namespace Zenledor.Astd3DataFiles
{
    /// <summary>
    /// The fixed GUID and the AutoDual class interface give COM clients a stable identity and an
    /// early-bound view of the public members, so changing the GUID changes the identity COM
    /// clients see.
    /// </summary>
    [Guid("F06519CA-6715-48A7-8761-8C4F4DBAED64")]
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [ComVisible(true)]
    public class Astd3InspectionFile : Astd3InspectionRouteFilesBase
    {
        #region Constants

        /// <summary>
        /// Passed to the base constructor as the file version; the loader separately compares
        /// m_CurrentVersion with 3 to decide whether vibration records carry a sync id.
        /// </summary>
        private const int
            CURRENT_VERSION = 3;

        /// <summary>
        /// Layout version written as the first four bytes of the metadata block; loading rejects
        /// any other value with InvalidFormat, so a layout change needs a new value here and
        /// matching read and write code.
        /// </summary>
        private const uint
            METADATA_FORMAT_VERSION = 1;

        #endregion

        #region Constructors

        /// <summary>
        /// <see cref="Astd3InspectionFile"/>
        /// </summary>
        public Astd3InspectionFile()
            : base(CURRENT_VERSION, Astd3DataFileTypes.Inspection)
        {
            // Starts empty rather than null so Devices, the serialisation loops and
            // _CreateNewDevice can use Length without null checks.
            m_Devices = new IDeviceData[0];
        }

        #endregion

        #region Properties

        protected override byte[] Astd3DataFileType
        {
            // Type signature bytes handed to the base class; OnAfterOpen separately checks the
            // header's data type against Astd3DataFileTypes.Inspection.
            get { return CheckFileTypeBase.Inspection; }
        }

        #endregion

        #region Fields

        /// <summary>
        /// All devices of the open file in load or creation order; each DeviceData receives its
        /// position here as its index. The array is replaced, not cleared, on every open and close.
        /// </summary>
        private IDeviceData[]
            m_Devices;

        #endregion

        #region Methods

        /// <summary>
        /// Invoked after loading and before saving; with an empty body both calls change nothing.
        /// </summary>
        private void CheckChannelStates()
        {
        }

        /// <summary>
        /// Returns the first device whose number matches, using Array.Find's linear scan. An
        /// unknown number means a record refers to a device absent from the device section and is
        /// reported as IncorrectData. Duplicate numbers would leave later devices unreachable,
        /// which is why OnBeforeClose refuses them.
        /// </summary>
        private IDeviceData FindDeviceData(uint nDeviceNumber)
        {
            IDeviceData deviceData = Array.Find(
                m_Devices,
                delegate(IDeviceData idd)
                {
                    return idd.DeviceNumber == nDeviceNumber;
                });

            if(deviceData == null)
                throw new Astd3DataFileException(ResourceLoaderStr.GetString("IncorrectData"));

            return deviceData;
        }

        /// <summary>
        /// Lookup by the channel's order number that returns null when absent; the vibration loader
        /// relies on that null to detect a duplicate channel.
        /// </summary>
        private IVibroChannelData _FindChannelData(IDeviceData deviceData, int nChannelNumber)
        {
            IVibroChannelData channelData = Array.Find(
                deviceData.VibroChannels,
                delegate(IVibroChannelData vchd)
                {
                    return vchd.Properties.OrderNumer == nChannelNumber;
                });

            return channelData;
        }

        /// <summary>
        /// Throwing variant for records that need an existing channel, such as band and
        /// calculated-parameter records.
        /// </summary>
        private IVibroChannelData FindChannelData(IDeviceData deviceData, int nChannelNumber)
        {
            IVibroChannelData channelData = _FindChannelData(deviceData, nChannelNumber);
            if(channelData == null)
                throw new Astd3DataFileException(ResourceLoaderStr.GetString("IncorrectData"));

            return channelData;
        }

        #endregion

        #region Overrides

        /// <summary>
        /// Clears devices from any previous open before loading, so a reopened object never mixes
        /// old and new data.
        /// </summary>
        protected override void OnBeforeOpen(E_ASTD3_FILE_OPEN_MODE openMode)
        {
            base.OnBeforeOpen(openMode);

            m_Devices = new IDeviceData[0];
        }

        protected override void OnAfterOpen(E_ASTD3_FILE_OPEN_MODE openMode)
        {
            // A newly created file has no metadata to parse, so only the base handling runs and
            // the device list stays empty.
            if(openMode == E_ASTD3_FILE_OPEN_MODE.E_ASTD3_FILE_OPEN_CREATE)
            {
                base.OnAfterOpen(openMode);
                return;
            }

            // Rejects files of another type before any metadata is read.
            if(CheckFileTypeBase.GetFileType(m_File.Header.DataType) != Astd3DataFileTypes.Inspection)
            {
                throw new Astd3DataFileException(ResourceLoaderStr.GetString("InvalidFormat"));
            }

            // Read first on open, mirroring OnBeforeClose, which calls WriteDataSectionInfo last.
            ReadDataSectionInfo();

            // Read cursor into the metadata block; every field read advances it by that field's
            // size, so one wrong increment shifts all later fields. BitConverter uses the machine
            // byte order on both read and write, and a block shorter than its counts claim makes
            // BitConverter throw instead of raising Astd3DataFileException.
            int nMetaDataPointer = 0;
            byte[] rgMetaData = m_File.MetaData;

            // Версия формата файла
            uint nMetaDataFormatVersion = BitConverter.ToUInt32(rgMetaData, nMetaDataPointer);
            nMetaDataPointer += 4;

            if(nMetaDataFormatVersion != METADATA_FORMAT_VERSION)
                throw new Astd3DataFileException(ResourceLoaderStr.GetString("InvalidFormat"));

            // Смещение текущего часового пояса относительно Гринвича
            int nTimeZone = BitConverter.ToInt32(rgMetaData, nMetaDataPointer);
            nMetaDataPointer += 4;
            // Converts the stored offset from minutes to 100-nanosecond FILETIME ticks: for +180
            // minutes, 180 × 60 × 10,000,000 = 108,000,000,000 ticks, three hours. Adding it to
            // each UTC file time and marking the result Local reproduces the writer's wall-clock
            // time whatever the reader's own zone.
            long nPcTime = ((long)nTimeZone) * 60 * 10000000;

            // Количество информациооных групп
            uint nInfoCount = BitConverter.ToUInt32(rgMetaData, nMetaDataPointer);
            nMetaDataPointer += 4;

            // The writer emits a Guid.ToByteArray group id followed by 36 bytes: two 8-byte times,
            // a 4-byte device number, four 2-byte codes and an 8-byte channel mask; these reads
            // must keep that order.
            for(uint index = 0; index < nInfoCount; index++)
            {
                // Идентификатор группы
                Guid nInspID = ReadGUID(rgMetaData, ref nMetaDataPointer);
                // Время начаала диагностики
                long nBeginInspectionTime = BitConverter.ToInt64(rgMetaData, nMetaDataPointer);
                nMetaDataPointer += 8;
                // Время окончания диагностики
                long nEndInspectionTime = BitConverter.ToInt64(rgMetaData, nMetaDataPointer);
                nMetaDataPointer += 8;
                // Идентификатор прибора диагностики 
                uint nDeviceNumber = BitConverter.ToUInt32(rgMetaData, nMetaDataPointer);
                nMetaDataPointer += 4;
                // Тип прибора диагностики
                ushort nDeviceType = BitConverter.ToUInt16(rgMetaData, nMetaDataPointer);
                nMetaDataPointer += 2;
                // Статус 
                ushort nStatus = BitConverter.ToUInt16(rgMetaData, nMetaDataPointer);
                nMetaDataPointer += 2;
                // Статус соединения с сервером
                ushort nConnectionStatus = BitConverter.ToUInt16(rgMetaData, nMetaDataPointer);
                nMetaDataPointer += 2;
                // Тип оборудования
                ushort nMachineRegimeType = BitConverter.ToUInt16(rgMetaData, nMetaDataPointer);
                nMetaDataPointer += 2;
                // маски по каналам групп
                long nChannels = BitConverter.ToInt64(rgMetaData, nMetaDataPointer);
                nMetaDataPointer += 8;

                // Appends the device to m_Devices so the later sections can find it by number.
                IDeviceData deviceData = _CreateNewDevice();
                deviceData.InspID = nInspID;
                deviceData.BeginInspectionTime = DateTime.SpecifyKind(DateTime.FromFileTimeUtc(nBeginInspectionTime + nPcTime), DateTimeKind.Local);
                deviceData.EndInspectionTime = DateTime.SpecifyKind(DateTime.FromFileTimeUtc(nEndInspectionTime + nPcTime), DateTimeKind.Local);
                deviceData.DeviceNumber = nDeviceNumber;
                // The numeric codes are cast without range checks, so unknown values survive as
                // unnamed enum values.
                deviceData.DeviceType = (DataSourceTypes)nDeviceType;
                deviceData.InspectionStatus = nStatus;
                deviceData.ConnectionStatus = nConnectionStatus;
                deviceData.MachineRegimeType = (MachineRegimeTypes)nMachineRegimeType;
                ((DeviceData)deviceData).ParseChannelStates(nChannels);
            }

            // Количество входных каналов вибрации
            uint nVibroChannelCount = BitConverter.ToUInt32(rgMetaData, nMetaDataPointer);
            nMetaDataPointer += 4;

            // Each vibration record is a measurement id followed by the wave description. Its
            // device must already exist, and a second record for the same device and channel
            // number is rejected.
            for(uint index = 0; index < nVibroChannelCount; index++)
            {
                MeasurementID measurementID = ReadMeasurementID(rgMetaData, ref nMetaDataPointer);
                IDeviceData deviceData = FindDeviceData(measurementID.DeviceNumber);
                IVibroChannelData vibroChannelData = _FindChannelData(deviceData, measurementID.ChannelNumber);
                if(vibroChannelData != null)
                    throw new Astd3DataFileException(ResourceLoaderStr.GetString("IncorrectData"));

                int synchroWaveOffset = -1;
                // The out call overwrites the -1 start value with the offset read from the record,
                // which is then handed to the new channel.
                VibroChannelRawDataWave vibroData = ReadVibroChannelDataWave(rgMetaData, ref nMetaDataPointer, out synchroWaveOffset);

                vibroChannelData = ((DeviceData)deviceData)._CreateNewVibroChannel(synchroWaveOffset);
                DateTime measurementTime = DateTime.SpecifyKind(
                    DateTime.FromFileTimeUtc(measurementID.MeasurementTimeUTC + nPcTime),
                    DateTimeKind.Local);
                // Measurement time is derived like the device times, from the UTC file time plus
                // the stored offset.
                FillUpVibroChannelData(ref measurementID, ref vibroData, measurementTime, vibroChannelData);

                // Direction is not stored in this record and is reset on every load; the sync id
                // is stored from version 3 on, and files before that get 0.
                vibroChannelData.Properties.Direction = DirectionTypes.Undefined;
                vibroChannelData.Properties.SyncroId = (m_CurrentVersion < 3) ? 0 : measurementID.SignSynchro;

                // Links the channel's signal to each synchro wave it references; an offset that
                // GetSynchroWaveIndex maps to -1 is rejected. Waves are shared per device: an
                // existing wave with the same index is reused, otherwise one is created, so two
                // channels citing the same offset share one object.
                foreach(uint synchroOffset in vibroData.SynchroWaveOffsets)
                {
                    int synchroWaveIndex = GetSynchroWaveIndex(synchroOffset);
                    if(synchroWaveIndex == -1)
                        throw new Astd3DataFileException(ResourceLoaderStr.GetString("IncorrectData"));

                    ISynchroWave synchroWave = Array.Find(
                        deviceData.SynchroWaves,
                        delegate(ISynchroWave isw)
                        {
                            return ((SynchroWave)isw).Index == synchroWaveIndex;
                        }
                    );

                    if(synchroWave == null)
                        synchroWave = ((DeviceData)deviceData)._CreateNewSynchroWave(synchroWaveIndex);

                    ((InspectionWave)vibroChannelData.Signal)._AddReferenceToSynchroWave(synchroWave);
                }
            }

            // Количество входных каналов аналоговых сигналов
            uint nParameterChannelCount = BitConverter.ToUInt32(rgMetaData, nMetaDataPointer);
            nMetaDataPointer += 4;

            // Parameter records carry no type tag. The channel number range decides tacho or
            // regime, and numbers in neither range are rejected.
            for(uint index = 0; index < nParameterChannelCount; index++)
            {
                MeasurementID measurementID = ReadMeasurementID(rgMetaData, ref nMetaDataPointer);
                bool bTacho;
                if(measurementID.ChannelNumber >= MIN_TACHO_CHANNEL_NUMBER && measurementID.ChannelNumber <= MAX_TACHO_CHANNEL_NUMBER)
                {
                    bTacho = true;
                }
                else
                {
                    if(measurementID.ChannelNumber >= MIN_REGIME_CHANNEL_NUMBER && measurementID.ChannelNumber <= MAX_REGIME_CHANNEL_NUMBER)
                    {
                        bTacho = false;
                    }
                    else
                        throw new Astd3DataFileException(ResourceLoaderStr.GetString("IncorrectData"));
                }

                IDeviceData deviceData = FindDeviceData(measurementID.DeviceNumber);
                IParameterChannelData parameterChannelData = null;

                ParameterRawData parameterData = ReadParameterData(rgMetaData, ref nMetaDataPointer);
                if(bTacho)
                {
                    parameterChannelData = ((DeviceData)deviceData)._CreateNewTachoChannel();
                    // Stored numbers are shifted by TACHO_DELTA or REGIME_DELTA; subtracting here
                    // gives the in-memory channel number, and the writer adds the same delta back,
                    // so both sides must use the same constants.
                    measurementID.ChannelNumber -= TACHO_DELTA;
                }
                else
                {
                    parameterChannelData = ((DeviceData)deviceData)._CreateNewRegimeChannel();
                    measurementID.ChannelNumber -= REGIME_DELTA;
                }

                DateTime measurementTime = DateTime.SpecifyKind(
                    DateTime.FromFileTimeUtc(measurementID.MeasurementTimeUTC + nPcTime),
                    DateTimeKind.Local);
                FillUpParameterData(ref measurementID, ref parameterData, measurementTime, parameterChannelData);
            }

            // Количество входных каналов данных ДУЗ
            uint nCalcParameterCount = BitConverter.ToUInt32(rgMetaData, nMetaDataPointer);
            nMetaDataPointer += 4;

            // Band and calculated-parameter records share one section and one record layout. They
            // attach to an existing vibration channel, so this section must follow the vibration
            // section.
            for(uint index = 0; index < nCalcParameterCount; index++)
            {
                MeasurementID measurementID = ReadMeasurementID(rgMetaData, ref nMetaDataPointer);
                IDeviceData deviceData = FindDeviceData(measurementID.DeviceNumber);
                IVibroChannelData vibroChannelData = FindChannelData(deviceData, measurementID.ChannelNumber);

                BandRawData bandData = ReadBandData(rgMetaData, ref nMetaDataPointer);
                DateTime measurementTime = DateTime.SpecifyKind(
                    DateTime.FromFileTimeUtc(measurementID.MeasurementTimeUTC + nPcTime),
                    DateTimeKind.Local);

                // A BandType of -1 marks a calculated parameter rather than a band. Each signal
                // may hold only one calculated parameter per value type, so a repeat is rejected.
                if(bandData.BandType == -1)
                {
                    // DUZ
                    ICalcParameterData calcParameterData = null;
                    if(vibroChannelData.Signal.GetCalcParameter((ValueTypes)bandData.ValueType) != null)
                    {
                        throw new Astd3DataFileException(ResourceLoaderStr.GetString("IncorrectData"));
                    }
                    else
                    {
                        calcParameterData = vibroChannelData.Signal.CreateCalcParameter((ValueTypes)bandData.ValueType);
                        FillUpCalcParameterData(ref measurementID, ref bandData, measurementTime, calcParameterData);
                    }
                }
                else
                {
                    IBandData newBandData = null;
                    // Both relative band kinds use the same factory, and the record's BandID is
                    // passed through unchanged. An unknown band type aborts the whole load.
                    switch((BandTypes)bandData.BandType)
                    {
                        case BandTypes.VibroAbsolute:
                            newBandData = ((Signal)vibroChannelData.Signal)._CreateNewBand(bandData.BandID);
                            break;

                        case BandTypes.VibroRelativeTachochannel0:
                        case BandTypes.VibroRelativeTotal:
                            newBandData = ((Signal)vibroChannelData.Signal)._CreateNewRelativeBand(bandData.BandID);
                            break;

                        case BandTypes.RemainderBand:
                            newBandData = ((Signal)vibroChannelData.Signal)._CreateNewRemainderBand(bandData.BandID);
                            break;

                        default:
                            throw new Astd3DataFileException(ResourceLoaderStr.GetString("IncorrectData"));
                    }

                    FillUpBandData(ref measurementID, ref bandData, measurementTime, newBandData);
                }//DUZ
            }

            CheckChannelStates();

            // Freshly loaded devices are marked as not needing a metadata rewrite; the second flag
            // is true only in read-write mode.
            bool bNeedRewriteMetadata = false;

            bool bRerecord = (openMode == E_ASTD3_FILE_OPEN_MODE.E_ASTD3_FILE_OPEN_READ_WRITE);
            foreach(IDeviceData deviceData in m_Devices)
            {
                ((DeviceData)deviceData).SetModifyFags(bNeedRewriteMetadata, bRerecord);
            }

            // Base handling runs last, once the device tree is complete.
            base.OnAfterOpen(openMode);
        }

        [SuppressMessage("Microsoft.Performance", "CA1818:DoNotConcatenateStringsInsideLoops")]
        protected override void OnBeforeClose()
        {
            // Base close work runs first; in read-only mode nothing is re-encoded and the stored
            // metadata is left as read.
            base.OnBeforeClose();

            if(m_OpenMode == E_ASTD3_FILE_OPEN_MODE.E_ASTD3_FILE_OPEN_READ)
                return;

            // проверка на неикальность номеров приборов

            List<uint> numbers = new List<uint>();
            // Device numbers must be unique, because the loader resolves every channel record by
            // device number and Array.Find would attach all of them to the first match. Two
            // devices numbered 7, for example, stop the save with NotUniqueDeviceID. List.Contains
            // makes this check quadratic in the device count.
            foreach(IDeviceData deviceData in Devices)
            {
                if(!numbers.Contains(deviceData.DeviceNumber))
                    numbers.Add(deviceData.DeviceNumber);
                else
                    throw new Astd3DataFileException(ResourceLoaderStr.GetString("NotUniqueDeviceID"));
            }

            CheckChannelStates();

            // удаление неиспользуемых синхроволн

            RemoveUnreferencedSynchroWaves();

            // перекодирование данных в метаданные

            Astd3MemoryStream metaStream = new Astd3MemoryStream(CodePage);

            // Only the offset in effect at save time is stored. The times below are written with
            // ToFileTime, which converts each local value to UTC, and the loader adds this single
            // offset back. With offset +180, a local 12:00 is stored as 09:00 UTC and read back as
            // 12:00.
            int nUtcOffsetMinutes = (int)(TimeZone.CurrentTimeZone.GetUtcOffset(DateTime.Now).TotalMinutes);

            metaStream.Write(BitConverter.GetBytes(METADATA_FORMAT_VERSION));
            metaStream.Write(BitConverter.GetBytes(nUtcOffsetMinutes));

            // Counts are computed up front because each section starts with its record count. They
            // must equal the records actually written below, or the loader misreads everything
            // after. The last count sums bands and calculated parameters, which share one section.
            uint nInfoCount = (uint)m_Devices.Length;
            uint nVibroChannelCount = 0;
            uint nParameterChannelCount = 0;
            uint nCalcParameterCount = 0;
            foreach(IDeviceData deviceData in m_Devices)
            {
                nVibroChannelCount += (uint)(deviceData.VibroChannels.Length);
                nParameterChannelCount += (uint)(deviceData.TachoChannels.Length + deviceData.RegimeChannels.Length);
                foreach(IVibroChannelData vcd in deviceData.VibroChannels)
                {
                    nCalcParameterCount += (uint)(vcd.Signal.Bands.Length + vcd.Signal.CalcParameters.Length);
                }
            }

            metaStream.Write(BitConverter.GetBytes(nInfoCount));
            // Field order and sizes mirror the device loop in OnAfterOpen; MakeChannelStates
            // produces the mask that ParseChannelStates decodes on load.
            foreach(IDeviceData deviceData in m_Devices)
            {
                metaStream.Write(deviceData.InspID.ToByteArray());
                metaStream.Write(BitConverter.GetBytes(deviceData.BeginInspectionTime.ToFileTime()));
                metaStream.Write(BitConverter.GetBytes(deviceData.EndInspectionTime.ToFileTime()));
                metaStream.Write(BitConverter.GetBytes(deviceData.DeviceNumber));
                // DeviceType and MachineRegimeType are narrowed to ushort to fill the 2-byte
                // fields the loader reads.
                metaStream.Write(BitConverter.GetBytes((ushort)deviceData.DeviceType));
                metaStream.Write(BitConverter.GetBytes(deviceData.InspectionStatus));
                metaStream.Write(BitConverter.GetBytes(deviceData.ConnectionStatus));
                metaStream.Write(BitConverter.GetBytes((ushort)deviceData.MachineRegimeType));
                metaStream.Write(BitConverter.GetBytes(((DeviceData)deviceData).MakeChannelStates()));

            }

            metaStream.Write(BitConverter.GetBytes(nVibroChannelCount));
            foreach(IDeviceData deviceData in m_Devices)
            {
                foreach(IVibroChannelData vibroChannelData in deviceData.VibroChannels)
                {
                    // Order number and sync id are narrowed to short for the measurement id; the
                    // loader restores the sync id only when the version is 3 or later.
                    MeasurementID measurementID = new MeasurementID(
                        deviceData.DeviceNumber,
                        (short)vibroChannelData.Properties.OrderNumer,
                        ((IWave)vibroChannelData.Signal).MeasurementTime.ToFileTime(),
                        (short)vibroChannelData.Properties.SyncroId,
                        ((IWave)vibroChannelData.Signal).Validity);

                    VibroChannelRawDataWave vibroData = new VibroChannelRawDataWave(
                        vibroChannelData,
                        m_WaveInfoList,
                        m_SynchroWaveInfoList);

                    WriteMeasurementID(metaStream, ref measurementID);
                    WriteVibroChannelData(metaStream, ref vibroData);
                }
            }

            metaStream.Write(BitConverter.GetBytes(nParameterChannelCount));
            foreach(IDeviceData deviceData in m_Devices)
            {
                foreach(IParameterChannelData tachoChannelData in deviceData.TachoChannels)
                {
                    // Parameter and band records carry -1 as sync id; only vibration records store
                    // a real one.
                    MeasurementID measurementID = new MeasurementID(
                        deviceData.DeviceNumber,
                        (short)(tachoChannelData.ChannelNumber + TACHO_DELTA), // тахоканалы от 50 до 53
                        tachoChannelData.MeasurementTime.ToFileTime(),
                        (short)(-1),
                        tachoChannelData.Validity);

                    ParameterRawData parameterData = new ParameterRawData(tachoChannelData);

                    WriteMeasurementID(metaStream, ref measurementID);
                    WriteParameterData(metaStream, ref parameterData);
                }

                // Regime channels follow tacho channels inside the same counted section; the
                // loader tells them apart by the shifted channel number, not by position.
                foreach(IParameterChannelData regimeChannelData in deviceData.RegimeChannels)
                {
                    MeasurementID measurementID = new MeasurementID(
                        deviceData.DeviceNumber,
                        (short)(regimeChannelData.ChannelNumber + REGIME_DELTA), // режимозаменители от 60 до 259
                        regimeChannelData.MeasurementTime.ToFileTime(),
                        (short)(-1),
                        regimeChannelData.Validity);

                    ParameterRawData parameterData = new ParameterRawData(regimeChannelData);

                    WriteMeasurementID(metaStream, ref measurementID);
                    WriteParameterData(metaStream, ref parameterData);
                }
            }

            metaStream.Write(BitConverter.GetBytes(nCalcParameterCount));
            foreach(IDeviceData deviceData in m_Devices)
            {
                foreach(IVibroChannelData vibroChannelData in deviceData.VibroChannels)
                {
                    // Calculated parameters are written before bands for each channel; the loader
                    // accepts either order because BandType distinguishes them.
                    foreach(ICalcParameterData calcChannelData in vibroChannelData.Signal.CalcParameters)
                    {
                        MeasurementID measurementID = new MeasurementID(
                            deviceData.DeviceNumber,
                            (short)vibroChannelData.Properties.OrderNumer,
                           calcChannelData.MeasurementTime.ToFileTime(),
                            (short)(-1),
                            calcChannelData.Validity);

                        BandRawData bandData = new BandRawData(calcChannelData);

                        WriteMeasurementID(metaStream, ref measurementID);
                        WriteBandData(metaStream, ref bandData);
                    }

                    foreach(IBandData bandData in vibroChannelData.Signal.Bands)
                    {
                        MeasurementID measurementID = new MeasurementID(
                            deviceData.DeviceNumber,
                            (short)vibroChannelData.Properties.OrderNumer,
                            bandData.MeasurementTime.ToFileTime(),
                            (short)(-1),
                            bandData.Validity);

                        BandRawData band = new BandRawData(bandData);

                        WriteMeasurementID(metaStream, ref measurementID);
                        WriteBandData(metaStream, ref band);
                    }
                }
            }

            // The new metadata replaces the old block only after every record is encoded;
            // WriteDataSectionInfo then stores the data-section description that
            // ReadDataSectionInfo reads on open.
            m_File.MetaData = metaStream.ToArray();
            WriteDataSectionInfo();
        }

        protected override void OnAfterClose()
        {
            // Drops the device tree before the base close so no devices carry over into the next
            // open.
            m_Devices = new IDeviceData[0];
            base.OnAfterClose();
        }

        /// <summary>
        /// Forwards a synchro wave deletion to every device so each can update its own references
        /// to that index.
        /// </summary>
        internal override void OnDeleteSynchroWave(int index)
        {
            foreach(IDeviceData deviceData in m_Devices)
                ((DeviceData)deviceData).OnDeleteSynchroWave(index);
        }

        #endregion

        #region Public interface

        /// <summary>
        /// Grows the array by one on each call, copying existing entries, and gives the new device
        /// its position as index: with two devices present the new one gets index 2. The loader
        /// calls this directly, bypassing the open-mode check in CreateNewDevice.
        /// </summary>
        internal IDeviceData _CreateNewDevice()
        {
            int nLength = m_Devices.Length;
            Array.Resize(ref m_Devices, nLength + 1);

            DeviceData deviceData = new DeviceData(this, (uint)nLength);
            m_Devices[nLength] = deviceData;

            return deviceData;
        }

        /// <summary>
        /// Returns the live array, not a copy. Since Array.Resize allocates a new array, an array
        /// obtained before a device is added does not contain that device.
        /// </summary>
        public IDeviceData[] Devices
        {
            get { return m_Devices; }
        }

        /// <summary>
        /// Adding devices is allowed only in create or read-write mode; a file opened read-only
        /// throws NotSupportedException.
        /// </summary>
        public IDeviceData CreateNewDevice()
        {
            if(m_OpenMode != E_ASTD3_FILE_OPEN_MODE.E_ASTD3_FILE_OPEN_CREATE && m_OpenMode != E_ASTD3_FILE_OPEN_MODE.E_ASTD3_FILE_OPEN_READ_WRITE)
                throw new NotSupportedException();

            return _CreateNewDevice();
        }

        #endregion

    }
}
