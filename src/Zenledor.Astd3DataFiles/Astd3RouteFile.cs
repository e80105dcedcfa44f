/*
 * Loads and saves a route file: a list of routes, each with measurement points, and each point
 * with wave, envelope, tacho and spectrum data, all kept in one metadata block. OnAfterOpen parses
 * that block in a fixed section order: routes, points, wave channels, envelope channels (only for
 * versions other than 1 and 2), tacho channels, then bands and calculated parameters. Each later
 * section finds its parent objects by route, point and channel number, so a parent must already
 * have been read. OnBeforeClose walks the same object tree and writes the sections back in the
 * same order and layout, each section prefixed by its record count. m_Routes and the next free
 * route number m_CurrentRouteNumber are shared by loading, CreateNewRoute and the open/close
 * hooks.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Runtime.InteropServices;
using Zenledor.AstdFilesCommon;
using Astd3DataFileLib;
using Zenledor.DomainObjects;

namespace Zenledor.Astd3DataFiles
{
    /// <summary>
    /// COM-visible route file class with a fixed class GUID, so COM clients see its public members
    /// through an automatically generated dual interface.
    /// </summary>
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [ComVisible(true)]
    [Guid("36FAAD78-B108-4420-B025-9D59A8919D8A")]
    public class Astd3RouteFile : Astd3InspectionRouteFilesBase
    {
        /// <summary>
        /// Starts with no routes, and the next route number that CreateNewRoute will hand out is 1.
        /// </summary>
        public Astd3RouteFile()
            : base(CURRENT_VERSION, Astd3DataFileTypes.Route)
        {
            m_Routes = new IRouteData[0];
            m_CurrentRouteNumber = 1;
        }

        /// <summary>
        /// Supplies the file-type bytes for route files through the base-class hook.
        /// </summary>
        protected override byte[] Astd3DataFileType { get { return CheckFileTypeBase.Route; } }

        /// <summary>
        /// Finds a route by its route number with a linear search of m_Routes. An unknown number
        /// throws Astd3DataFileException, so a record that names an unread route stops the whole
        /// load.
        /// </summary>
        private IRouteData FindRouteData(uint nRouteNumber)
        {
            Predicate<IRouteData> predi = delegate(IRouteData ird)
            {
                return (ird as RouteData).RouteNumber == nRouteNumber;
            };
            var routeData = Array.Find(m_Routes, predi);
            if (routeData == null)
                throw new Astd3DataFileException(ResourceLoaderStr.GetString("IncorrectData"));
            return routeData;
        }

        /// <summary>
        /// Finds a point inside the given route by its point number. It fails with the same
        /// exception when the point is absent, so a channel record that names an unread point is
        /// rejected.
        /// </summary>
        private IVibroPointData FindPointData(IRouteData routeData, uint nPointNumber)
        {
            Predicate<IVibroPointData> predi = delegate(IVibroPointData ivpd)
            {
                return (ivpd as VibroPointData).PointNumber == nPointNumber;
            }; ;
            var pointData = Array.Find(routeData.VibroPoints, predi);
            if (pointData == null)
                throw new Astd3DataFileException(ResourceLoaderStr.GetString("IncorrectData"));
            return pointData;
        }

        /// <summary>
        /// Finds a channel whose Properties.OrderNumer equals the given number, and returns null
        /// when there is none. The save path calls this directly so that a missing channel becomes
        /// a zero direction and angle instead of an error.
        /// </summary>
        private IVibroChannelData _FindChannelData(IVibroPointData pointData, int nChannelNumber)
        {
            Predicate<IVibroChannelData> predi = delegate(IVibroChannelData vchd)
            {
                return vchd.Properties.OrderNumer == nChannelNumber;
            }; ;
            return Array.Find(pointData.VibroChannels, predi);
        }

        /// <summary>
        /// Throwing variant of _FindChannelData, used when a spectrum record must refer to a
        /// channel that has already been loaded.
        /// </summary>
        private IVibroChannelData FindChannelData(IVibroPointData pointData, int nChannelNumber)
        {
            var channelData = _FindChannelData(pointData, nChannelNumber);
            if (channelData == null)
                throw new Astd3DataFileException(ResourceLoaderStr.GetString("IncorrectData"));
            return channelData;
        }

        #region Виртуальные методы класса Astd3DataFileBase

        /// <summary>
        /// Drops any routes held from an earlier session before the base class opens the file, so a
        /// reopen never mixes old and new objects.
        /// </summary>
        protected override void OnBeforeOpen(E_ASTD3_FILE_OPEN_MODE openMode)
        {
            base.OnBeforeOpen(openMode);
            m_Routes = new IRouteData[0];
        }

        /// <summary>
        /// Builds the object tree from the file's metadata block. Every count and field is read at
        /// the running offset nOffset, so the order of the reads below is the file layout itself.
        /// Any change to one read shifts every field after it.
        /// </summary>
        protected override void OnAfterOpen(E_ASTD3_FILE_OPEN_MODE openMode)
        {
            // A newly created file has no metadata to parse yet, so only the base hook runs.
            if (openMode == E_ASTD3_FILE_OPEN_MODE.E_ASTD3_FILE_OPEN_CREATE)
            {
                base.OnAfterOpen(openMode);
                return;
            }

            // Rejects a file whose header declares another data file type before any metadata is
            // read.
            if (CheckFileTypeBase.GetFileType(m_File.Header.DataType) != Zenledor.DomainObjects.Astd3DataFileTypes.Route)
                throw new Astd3DataFileException(ResourceLoaderStr.GetString("InvalidFormat"));

            // Reads the data section description before the metadata is parsed, because the
            // channel readers below take synchro wave offsets and need this information.
            ReadDataSectionInfo(0u, 0);

            var nOffset = 0;
            var metaData = m_File.MetaData;
            // The metadata block starts with its own format number, which must equal
            // METADATA_FORMAT_VERSION (1). Otherwise the layout below cannot be trusted.
            UInt32 nMetadataFormatVersion = BitConverter.ToUInt32(metaData, nOffset);
            nOffset += sizeof(UInt32);
            if (nMetadataFormatVersion != METADATA_FORMAT_VERSION)
                throw new Astd3DataFileException(ResourceLoaderStr.GetString("InvalidFormat"));
            #region Маршруты
            // Each route record holds: route number, type, three flag bytes, device type, GUID,
            // order number, point count, measured point count, saved point type, a 4-byte reserved
            // slot, a 128-byte data block and a string.
            UInt32 nRoutesCount = BitConverter.ToUInt32(metaData, nOffset);
            nOffset += sizeof(UInt32);
            for (uint i = 0; i < nRoutesCount; i++)
            {
                UInt32 nRouteNumber = BitConverter.ToUInt32(metaData, nOffset);
                nOffset += sizeof(UInt32);
                UInt16 nRouteType = BitConverter.ToUInt16(metaData, nOffset);
                nOffset += sizeof(UInt16);
                byte bIsRotationsInput = metaData[nOffset];
                ++nOffset;
                byte bIsRegimeInput = metaData[nOffset];
                ++nOffset;
                byte bIsAutoSendRouteFile = metaData[nOffset];
                ++nOffset;
                UInt16 nDeviceTypeID = BitConverter.ToUInt16(metaData, nOffset);
                nOffset += sizeof(UInt16);
                Guid rProperty2 = ReadGUID(metaData, ref nOffset);
                UInt32 rProperty3 = BitConverter.ToUInt32(metaData, nOffset);
                nOffset += sizeof(UInt32);
                UInt32 rProperty4 = BitConverter.ToUInt32(metaData, nOffset);
                nOffset += sizeof(UInt32);
                UInt32 rProperty5 = BitConverter.ToUInt32(metaData, nOffset);
                nOffset += sizeof(UInt32);
                UInt16 nSavedPointType = BitConverter.ToUInt16(metaData, nOffset);
                nOffset += sizeof(UInt16);
                // Skip m_Reserved2
                nOffset += sizeof(UInt32);
                // The opaque data block has a fixed length of 128 bytes and is copied unchanged
                // into RouteData.Data.
                Byte[] YProperty1 = new byte[128];
                Buffer.BlockCopy(metaData, nOffset, YProperty1, 0, 128);
                nOffset += 128;
                String rProperty6 = ReadStr(metaData, ref nOffset);

                // _CreateNewRoute appends the route to m_Routes. Records with a repeated route
                // number are both added here, and the duplicate is caught only on save.
                var newRouteData = _CreateNewRoute(nRouteNumber);
                newRouteData.RouteType = (RouteTypes)nRouteType;
                newRouteData.Properties.IsRotationsInput = (bIsRotationsInput != 0);
                newRouteData.Properties.IsRegimeInput = (bIsRegimeInput != 0);
                newRouteData.Properties.IsAutoSendRouteFile = (bIsAutoSendRouteFile != 0);
                newRouteData.Properties.DeviceTypeID = (DataSourceTypes)nDeviceTypeID;
                newRouteData.Properties.Identifier = rProperty2;
                newRouteData.Properties.OrderNumer = (int)rProperty3;
                newRouteData.PointCount = rProperty4;
                newRouteData.MeasuredPointCount = rProperty5;
                newRouteData.SavedPointType = (SavedPointTypes)nSavedPointType;
                newRouteData.Data = YProperty1;
                newRouteData.Properties.Name = rProperty6;
                // Keeps the next free number above every loaded number. For example, after loading
                // routes 3 and 7 the next route made by CreateNewRoute gets number 8.
                m_CurrentRouteNumber = Math.Max(m_CurrentRouteNumber, nRouteNumber + 1);
            }
            #endregion

            #region Точки
            // Point records hold their channel directions and angles only here in the file. They
            // are kept in directionsAndAngles, keyed by route and point, until the channel
            // sections are read.
            UInt32 nVibroPointsCount = BitConverter.ToUInt32(metaData, nOffset);
            nOffset += sizeof(UInt32);
            var directionsAndAngles = new SortedDictionary<ulong, uint[]>();
            for (uint i = 0; i < nVibroPointsCount; i++)
            {
                // Layout of the 13 slots: [0] declared channel count, [1..6] directions for
                // channels 1 to 6, [7..12] angles. Versions 1 and 2 fill only [0..3], that is the
                // count plus three directions, and the other slots stay 0.
                uint[] DirectionsAndAngles = new uint[1 + 3 + 1 + 8];
                DirectionsAndAngles.Initialize();
                uint nRouteNumber = BitConverter.ToUInt32(metaData, nOffset);
                nOffset += sizeof(UInt32);
                uint nPointNumber = BitConverter.ToUInt32(metaData, nOffset);
                nOffset += sizeof(UInt32);
                Guid rProperty2 = ReadGUID(metaData, ref nOffset);
                uint rProperty3 = BitConverter.ToUInt32(metaData, nOffset);
                nOffset += sizeof(UInt32);
                long rProperty4 = BitConverter.ToInt64(metaData, nOffset);
                nOffset += sizeof(Int64);
                UInt16 m_ChannelOverloadKind = BitConverter.ToUInt16(metaData, nOffset);
                nOffset += sizeof(UInt16);
                // Slot 0 receives the channel count the writer stored for this point. It is later
                // used as the upper limit on how many channels the point may hold.
                DirectionsAndAngles[0] = BitConverter.ToUInt32(metaData, nOffset);
                nOffset += sizeof(UInt32);
                DirectionsAndAngles[1] = BitConverter.ToUInt32(metaData, nOffset);
                nOffset += sizeof(UInt32);
                DirectionsAndAngles[2] = BitConverter.ToUInt32(metaData, nOffset);
                nOffset += sizeof(UInt32);
                DirectionsAndAngles[3] = BitConverter.ToUInt32(metaData, nOffset);
                nOffset += sizeof(UInt32);
                switch (m_CurrentVersion)
                {
                    case 1:
                        break;
                    case 2:
                        break;
                    default:
                        // Versions other than 1 and 2 store three more directions and six angles,
                        // so nine more values are read into slots 4 to 12.
                        for (int n = 4; n < DirectionsAndAngles.Length; n++)
                        {
                            DirectionsAndAngles[n] = BitConverter.ToUInt32(metaData, nOffset);
                            nOffset += sizeof(UInt32);
                        }
                        break;
                }
                UInt32 rProperty5 = BitConverter.ToUInt32(metaData, nOffset);
                nOffset += sizeof(UInt32);
                UInt32 rProperty6 = BitConverter.ToUInt32(metaData, nOffset);
                nOffset += sizeof(UInt32);
                String rProperty7 = ReadStr(metaData, ref nOffset);
                String rProperty8 = ReadStr(metaData, ref nOffset);
                String rProperty9 = ReadStr(metaData, ref nOffset);
                // Packs the route number into the high 32 bits and the point number into the low
                // 32 bits. For example, route 2, point 5 gives 0x0000000200000005. A repeated
                // route and point pair makes SortedDictionary.Add throw ArgumentException.
                var nKey = (((ulong)nRouteNumber) << 32) + nPointNumber;
                directionsAndAngles.Add(nKey, DirectionsAndAngles);
                // The point's route must already be among the loaded routes, otherwise
                // FindRouteData throws.
                var routeData = FindRouteData(nRouteNumber);
                var newVibroPointData = ((RouteData)routeData)._CreateNewVibroPoint(routeData, nPointNumber);
                newVibroPointData.MachinePoint.Identifier = rProperty2;
                newVibroPointData.MachinePoint.OrderNumer = (int)rProperty3;
                // FromFileTimeUtc followed by SpecifyKind(Local) keeps the stored clock value
                // unchanged and only relabels it as local time, without a time-zone shift.
                newVibroPointData.MeasurementTime = DateTime.SpecifyKind(DateTime.FromFileTimeUtc(rProperty4), DateTimeKind.Local);
                newVibroPointData.ChannelOverloadKind = (ChannelOverloadKinds)m_ChannelOverloadKind;
                newVibroPointData.MachineID = rProperty5;
                newVibroPointData.MachinePoint.Number = (int)rProperty6;
                newVibroPointData.ModelPointProperties.Name = rProperty7;
                newVibroPointData.MachineName = rProperty8;
                newVibroPointData.Data = rProperty9;
            }
            #endregion

            #region Векторные и огибающие каналы
            // Wave channel records. Each one is matched to an already loaded route and point, and
            // the point's stored directions are applied to it.
            UInt32 nVibroChannelWavesCount = BitConverter.ToUInt32(metaData, nOffset);
            nOffset += sizeof(UInt32);
            for (uint i = 0; i < nVibroChannelWavesCount; i++)
            {
                MeasurementID measurementID = ReadMeasurementID(metaData, ref nOffset);
                IRouteData routeData = FindRouteData(measurementID.DeviceNumber);
                IVibroPointData pointData = FindPointData(routeData, measurementID.PointNumber);
                var nKey = (((ulong)measurementID.DeviceNumber) << 32) + measurementID.PointNumber;
                if (!directionsAndAngles.ContainsKey(nKey))
                    throw new Astd3DataFileException(ResourceLoaderStr.GetString("IncorrectData"));
                var DirectionsAndAngles = directionsAndAngles[nKey];
                // Limits the point to the channel count declared in its record. For example, with
                // slot 0 equal to 3, the fourth channel read for that point is rejected.
                if (pointData.VibroChannels.Length >= DirectionsAndAngles[0])
                    throw new Astd3DataFileException(ResourceLoaderStr.GetString("IncorrectData"));
                Int32 rNewChannelIndex = -1;
                // The reader also returns the index under which _CreateNewVibroChannel stores the
                // new channel in the point.
                VibroChannelRawDataWave vibroChannel = ReadVibroChannelDataWave(metaData, ref nOffset, out rNewChannelIndex);
                IVibroChannelData newVibroChannelData = ((VibroPointData)pointData)._CreateNewVibroChannel(rNewChannelIndex, SignalTypes.Wave);
                FillUpVibroChannelData(ref measurementID, ref vibroChannel, pointData.MeasurementTime, newVibroChannelData);
                // ChannelNumber indexes the 13-slot array directly, so channel 1 takes slot 1. A
                // ChannelNumber beyond slot 12 throws IndexOutOfRangeException.
                newVibroChannelData.Properties.Direction = (DirectionTypes)DirectionsAndAngles[measurementID.ChannelNumber];
                newVibroChannelData.Properties.SyncroId = 1;
                // Each synchro wave offset is turned into an index, and channels of one route that
                // give the same index share one SynchroWave object. The object is created the
                // first time its index is seen.
                foreach (uint sw in vibroChannel.SynchroWaveOffsets)
                {
                    var synchroWaveIndex = GetSynchroWaveIndex(sw);
                    // GetSynchroWaveIndex returns -1 for an offset it cannot resolve, and that
                    // fails the load.
                    if (synchroWaveIndex == -1)
                        throw new Astd3DataFileException(ResourceLoaderStr.GetString("IncorrectData"));

                    Predicate<ISynchroWave> predi = delegate(ISynchroWave isw)
                    {
                        return (isw as SynchroWave).Index == synchroWaveIndex;
                    }; ;
                    var synchroWave = Array.Find(routeData.SynchroWaves, predi);
                    if (synchroWave == null)
                        synchroWave = ((RouteData)routeData)._CreateNewSynchroWave(synchroWaveIndex);

                    ((RouteWave)newVibroChannelData.Signal)._AddReferenceToSynchroWave(synchroWave);
                }
            }

            // Envelope channel records exist only in versions other than 1 and 2. They follow the
            // same rules as wave channels but create Envelope signals.
            switch (m_CurrentVersion)
            {
                case 1:
                    break;
                case 2:
                    break;
                default:
                {
                    // Прочитать огибающие из файла
                    UInt32 nVibroChannelEnvelopesCount = BitConverter.ToUInt32(metaData, nOffset);
                    nOffset += sizeof(UInt32);
                    for (uint i = 0; i < nVibroChannelEnvelopesCount; i++)
                    {
                        MeasurementID measurementID = ReadMeasurementID(metaData, ref nOffset);
                        IRouteData routeData = FindRouteData(measurementID.DeviceNumber);
                        IVibroPointData pointData = FindPointData(routeData, measurementID.PointNumber);
                        var nKey = (((ulong)measurementID.DeviceNumber) << 32) + measurementID.PointNumber;
                        if (!directionsAndAngles.ContainsKey(nKey))
                            throw new Astd3DataFileException(ResourceLoaderStr.GetString("IncorrectData"));
                        var DirectionsAndAngles = directionsAndAngles[nKey];
                        // Same channel-count limit as for waves. Waves and envelopes of one point
                        // count together against slot 0.
                        if (pointData.VibroChannels.Length >= DirectionsAndAngles[0])
                            throw new Astd3DataFileException(ResourceLoaderStr.GetString("IncorrectData"));
                        Int32 rNewChannelIndex = -1;
                        VibroChannelRawDataEnvelope vibroChannel = ReadVibroChannelDataEnvelope(metaData, ref nOffset, out rNewChannelIndex);
                        IVibroChannelData newVibroChannelData = ((VibroPointData)pointData)._CreateNewVibroChannel(rNewChannelIndex, SignalTypes.Envelope);
                        FillUpVibroChannelData(ref measurementID, ref vibroChannel, pointData.MeasurementTime, newVibroChannelData);
                        newVibroChannelData.Properties.Direction = (DirectionTypes)DirectionsAndAngles[measurementID.ChannelNumber];
                        newVibroChannelData.Properties.SyncroId = 1;
                        foreach (uint sw in vibroChannel.SynchroWaveOffsets)
                        {
                            var synchroWaveIndex = GetSynchroWaveIndex(sw);
                            if (synchroWaveIndex == -1)
                                throw new Astd3DataFileException(ResourceLoaderStr.GetString("IncorrectData"));

                            Predicate<ISynchroWave> predi = delegate(ISynchroWave isw)
                            {
                                return (isw as SynchroWave).Index == synchroWaveIndex;
                            };
                            var synchroWave = Array.Find(routeData.SynchroWaves, predi);
                            if (synchroWave == null)
                                synchroWave = ((RouteData)routeData)._CreateNewSynchroWave(synchroWaveIndex);

                            ((RouteEnvelope)newVibroChannelData.Signal)._AddReferenceToSynchroWave(synchroWave);
                        }
                    }
                    break;
                }
            }
            #endregion

            #region Тахоканалы
            // Tacho channel records. Each point may have at most one tacho channel.
            UInt32 nTachoChannelsCount = BitConverter.ToUInt32(metaData, nOffset);
            nOffset += sizeof(UInt32);
            for (uint i = 0; i < nTachoChannelsCount; i++)
            {
                MeasurementID measurementID = ReadMeasurementID(metaData, ref nOffset);
                // Tacho channels are stored with channel numbers between MIN_TACHO_CHANNEL_NUMBER
                // and MAX_TACHO_CHANNEL_NUMBER, and TACHO_DELTA is subtracted to get the in-memory
                // number. The save path adds it back.
                if (measurementID.ChannelNumber < MIN_TACHO_CHANNEL_NUMBER ||
                    measurementID.ChannelNumber > MAX_TACHO_CHANNEL_NUMBER)
                    throw new Astd3DataFileException(ResourceLoaderStr.GetString("IncorrectData"));
                measurementID.ChannelNumber -= TACHO_DELTA;
                IRouteData routeData = FindRouteData(measurementID.DeviceNumber);
                IVibroPointData pointData = FindPointData(routeData, measurementID.PointNumber);

                // A second tacho record for the same point is treated as corrupt data.
                if (pointData.TachoChannel != null)
                    throw new Astd3DataFileException(ResourceLoaderStr.GetString("IncorrectData"));

                ParameterRawData parameterValue = ReadParameterData(metaData, ref nOffset);
                IParameterChannelData newParameterChannelData = ((VibroPointData)pointData)._CreateTachoChannel();
                FillUpParameterData(ref measurementID, ref parameterValue, pointData.MeasurementTime, newParameterChannelData);
            }
            #endregion

            #region Спектры
            // Spectrum records. Each must name a wave or envelope channel loaded above, so this
            // section has to come after the channel sections.
            UInt32 nBandsCount = BitConverter.ToUInt32(metaData, nOffset);
            nOffset += sizeof(UInt32);
            for (uint i = 0; i < nBandsCount; i++)
            {
                MeasurementID measurementID = ReadMeasurementID(metaData, ref nOffset);
                IRouteData routeData = FindRouteData(measurementID.DeviceNumber);
                IVibroPointData pointData = FindPointData(routeData, measurementID.PointNumber);
                IVibroChannelData channelData = FindChannelData(pointData, measurementID.ChannelNumber);

                BandRawData bandRawData = ReadBandData(metaData, ref nOffset);
                // A BandType of -1 marks a calculated parameter rather than a band. A channel may
                // hold only one calculated parameter per value type, and a repeat fails the load.
                if (bandRawData.BandType == -1)
                {
                    ICalcParameterData calcParameterData = null;
                    if (null != channelData.Signal.GetCalcParameter((ValueTypes)bandRawData.ValueType))
                        throw new Astd3DataFileException(ResourceLoaderStr.GetString("IncorrectData"));

                    calcParameterData = channelData.Signal.CreateCalcParameter((ValueTypes)bandRawData.ValueType);
                    FillUpCalcParameterData(ref measurementID, ref bandRawData, pointData.MeasurementTime, calcParameterData);
                }
                else
                {
                    IBandData newBandData = null;
                    // The band kind selects the factory: Absolute makes a plain band, Relative1
                    // and Relative2 make a relative band, and Remainder makes a remainder band.
                    // Any other code is rejected as incorrect data.
                    switch ((BandTypes)bandRawData.BandType)
                    {
                        // Используется для спектрального анализа
                        case BandTypes.Absolute:
                            newBandData = ((Signal)channelData.Signal)._CreateNewBand(bandRawData.BandID);
                            break;
                        // Используется для спектрального анализа
                        case BandTypes.Relative1:
                        case BandTypes.Relative2:
                            newBandData = ((Signal)channelData.Signal)._CreateNewRelativeBand(bandRawData.BandID);
                            break;
                        // Используется только для хранения спектрального анализа
                        case BandTypes.Remainder:
                            newBandData = ((Signal)channelData.Signal)._CreateNewRemainderBand(bandRawData.BandID);
                            break;
                        default:
                            throw new Astd3DataFileException(ResourceLoaderStr.GetString("IncorrectData"));
                    }
                    FillUpBandData(ref measurementID, ref bandRawData, pointData.MeasurementTime, newBandData);
                }
            }
            #endregion
            // Freshly loaded data is marked as not having modified measurements. The second flag
            // is set only when the file was opened for reading and writing.
            bool modifyMeasurementDataFlags = false;
            bool modifyDataFlags = (openMode == E_ASTD3_FILE_OPEN_MODE.E_ASTD3_FILE_OPEN_READ_WRITE);
            foreach (IRouteData routeData in m_Routes)
            {
                ((RouteData)routeData).SetModifyFags(modifyMeasurementDataFlags, modifyDataFlags);
            }

            // The base hook runs last, after the full tree has been built.
            base.OnAfterOpen(openMode);
        }

        /// <summary>
        /// Serialises the object tree back into the metadata block before the base class closes the
        /// file. A read-only session writes nothing.
        /// </summary>
        protected override void OnBeforeClose()
        {
            base.OnBeforeClose();
            if (m_OpenMode == E_ASTD3_FILE_OPEN_MODE.E_ASTD3_FILE_OPEN_READ)
                return;

            var nRouteNumbers = new List<uint>();
            // Route numbers must be unique because every later record refers to its route by
            // number alone. A duplicate aborts the save with NotUniqueRouteID before anything is
            // written.
            foreach (IRouteData item in this.Routes)
            {
                if (!nRouteNumbers.Contains((item as RouteData).RouteNumber))
                    nRouteNumbers.Add((item as RouteData).RouteNumber);
                else
                    throw new Astd3DataFileException(ResourceLoaderStr.GetString("NotUniqueRouteID"));
            }
            // Removes unreferenced synchro waves before any record is built, so that the channel
            // records below are built from the remaining set.
            RemoveUnreferencedSynchroWaves();

            Astd3MemoryStream stream = new Astd3MemoryStream(this.CodePage);
            {
                // Counts are totalled first because each section is written with its count in
                // front of its records.
                stream.Write(BitConverter.GetBytes(METADATA_FORMAT_VERSION));
                UInt32 nRoutesCount = (uint)m_Routes.Length;
                UInt32 nPointsCount = 0;
                UInt32 nWavesCount = 0;
                UInt32 nEnvelopesCount = 0;
                UInt32 nTachosCount = 0;
                UInt32 nCalcParamsCount = 0;
                foreach (var routeData in m_Routes)
                {
                    nPointsCount += (uint)routeData.VibroPoints.Length;
                    foreach (var pointData in routeData.VibroPoints)
                    {
                        if (pointData.TachoChannel != null)
                            nTachosCount++;
                        foreach (var channelData in pointData.VibroChannels)
                        {
                            // Any signal that is not a Wave is counted as an envelope.
                            if (channelData.Signal.SignalType == SignalTypes.Wave)
                                nWavesCount++;
                            else
                                nEnvelopesCount++;
                            // Bands and calculated parameters share one spectrum section and one
                            // total.
                            nCalcParamsCount += (uint)channelData.Signal.Bands.Length;
                            nCalcParamsCount += (uint)channelData.Signal.CalcParameters.Length;
                        }
                    }
                }

                #region Маршруты
                // Route records mirror the reader's layout field by field.
                stream.Write(BitConverter.GetBytes(nRoutesCount));
                foreach (var item in m_Routes)
                {
                    stream.Write(BitConverter.GetBytes((item as RouteData).RouteNumber));
                    stream.Write(BitConverter.GetBytes((UInt16)item.RouteType));
                    stream.Write(Convert.ToByte(item.Properties.IsRotationsInput));
                    stream.Write(Convert.ToByte(item.Properties.IsRegimeInput));
                    stream.Write(Convert.ToByte(item.Properties.IsAutoSendRouteFile));
                    stream.Write(BitConverter.GetBytes((UInt16)item.Properties.DeviceTypeID));
                    stream.Write(item.Properties.Identifier.ToByteArray());
                    stream.Write(BitConverter.GetBytes((uint)item.Properties.OrderNumer));
                    stream.Write(BitConverter.GetBytes(item.PointCount));
                    stream.Write(BitConverter.GetBytes(item.MeasuredPointCount));
                    stream.Write(BitConverter.GetBytes((UInt16)item.SavedPointType));
                    // The reader skips this 4-byte reserved slot, so the point count written here
                    // is not used when the file is loaded.
                    stream.Write(BitConverter.GetBytes((UInt32)item.VibroPoints.Length));// m_Reserved2
                    // The reader takes exactly 128 bytes at this position, so Data must be that
                    // long for the file to read back correctly.
                    stream.Write(item.Data);
                    stream.WriteStr(item.Properties.Name);
                }
                #endregion

                #region Точки
                stream.Write(BitConverter.GetBytes(nPointsCount));
                foreach (var routeData in m_Routes)
                {
                    foreach (var pointData in routeData.VibroPoints)
                    {
                        // Versions 1 and 2 store three directions and no angles. Later versions
                        // store six of each, which gives the 13 values the reader expects after
                        // the point's channel count.
                        UInt16 channelsCount = 3;
                        UInt16 AnglesCount = 0;
                        switch (m_CurrentVersion)
                        {
                            case 1:
                                break;
                            case 2:
                                break;
                            default:
                                channelsCount = AnglesCount = 6;
                                break;
                        }
                        var channelsDirections = new UInt32[channelsCount];
                        var channelsAngles = new int[AnglesCount];
                        // Исправляем номенклатуру
                        for (int iChannelNumber = 0; iChannelNumber < channelsCount; iChannelNumber++)
                        {
                            // Direction and angle slots are filled for channels 1 to
                            // channelsCount, found by their order number.
                            var channelData = _FindChannelData(pointData, iChannelNumber + 1);// Нумерация каналов начинается с 1, а присвоение соответствующих номенклатур * каналам с 0
                            if (channelData != null)
                            {
                                channelsDirections[iChannelNumber] = (uint)channelData.Properties.Direction;
                                if (AnglesCount > 0)
                                    channelsAngles[iChannelNumber] = channelData.Properties.Angle;
                            }
                            else
                            {
                                // A channel number with no channel gets direction 0 and angle 0 so
                                // that the record keeps its fixed length.
                                channelsDirections[iChannelNumber] = 0;
                                if (AnglesCount > 0)
                                    channelsAngles[iChannelNumber] = 0;
                            }
                        }

                        stream.Write(BitConverter.GetBytes((routeData as RouteData).RouteNumber));
                        stream.Write(BitConverter.GetBytes((pointData as VibroPointData).PointNumber));
                        stream.Write(pointData.MachinePoint.Identifier.ToByteArray());
                        stream.Write(BitConverter.GetBytes(pointData.MachinePoint.OrderNumer));
                        stream.Write(BitConverter.GetBytes(Utils.ToLocalFileTime(pointData.MeasurementTime)));
                        stream.Write(BitConverter.GetBytes((UInt16)pointData.ChannelOverloadKind));
                        // The actual channel count is written here. On load it becomes slot 0, the
                        // upper limit on the point's channel records.
                        stream.Write(BitConverter.GetBytes((uint)pointData.VibroChannels.Length));
                        for (int i = 0; i < channelsCount; i++)
                            stream.Write(BitConverter.GetBytes(channelsDirections[i]));
                        for (int i = 0; i < AnglesCount; i++)
                            stream.Write(BitConverter.GetBytes(channelsAngles[i]));
                        stream.Write(BitConverter.GetBytes(pointData.MachineID));
                        stream.Write(BitConverter.GetBytes((uint)pointData.MachinePoint.Number));
                        stream.WriteStr(pointData.ModelPointProperties.Name);
                        stream.WriteStr(pointData.MachineName);
                        stream.WriteStr(pointData.Data);
                    }
                }
                #endregion

                #region Векторные каналы
                // Wave channels are written in route, point and channel order, each as a
                // MeasurementID followed by the channel data.
                stream.Write(BitConverter.GetBytes(nWavesCount));

                foreach (var routeData in m_Routes)
                {
                    foreach (var pointData in routeData.VibroPoints)
                    {
                        foreach (var channelData in pointData.VibroChannels)
                        {
                            if (channelData.Signal.SignalType == SignalTypes.Wave)
                            {
                                // Запись через интфейс !!!
                                MeasurementID measurementID = new MeasurementID((routeData as RouteData).RouteNumber, (Int16)channelData.Properties.OrderNumer, (pointData as VibroPointData).PointNumber, (UInt32)((IWave)channelData.Signal).Properties.OrderNumer, (Int16)channelData.Properties.SyncroId, ((IWave)channelData.Signal).Validity);
                                // The raw channel record is built with m_WaveInfoList and
                                // m_SynchroWaveInfoList, which hold the wave and synchro wave
                                // information used for the data section.
                                VibroChannelRawDataWave vibroChannelData = new VibroChannelRawDataWave(channelData, m_WaveInfoList, m_SynchroWaveInfoList);
                                WriteMeasurementID(stream, ref measurementID);
                                WriteVibroChannelData(stream, ref vibroChannelData);
                            }
                        }
                    }
                }
                #endregion

                #region Огибающие каналы
                // Envelope count and records are written only for versions other than 1 and 2,
                // matching the reader, which does not expect an envelope section in those
                // versions.
                if (m_CurrentVersion != 1 && m_CurrentVersion != 2)
                    stream.Write(BitConverter.GetBytes(nEnvelopesCount));

                foreach (var routeData in m_Routes)
                {
                    foreach (var pointData in routeData.VibroPoints)
                    {
                        foreach (var channelData in pointData.VibroChannels)
                        {
                            if (channelData.Signal.SignalType == SignalTypes.Envelope && m_CurrentVersion != 1 && m_CurrentVersion != 2)
                            {
                                // Запись через интфейс !!!
                                MeasurementID measurementID = new MeasurementID((routeData as RouteData).RouteNumber, (Int16)channelData.Properties.OrderNumer, (pointData as VibroPointData).PointNumber, (UInt32)((IEnvelope)channelData.Signal).Properties.OrderNumer, (Int16)channelData.Properties.SyncroId, ((IEnvelope)channelData.Signal).Validity);
                                VibroChannelRawDataEnvelope vibroChannelData = new VibroChannelRawDataEnvelope(channelData, m_WaveInfoList, m_SynchroWaveInfoList);
                                WriteMeasurementID(stream, ref measurementID);
                                WriteVibroChannelData(stream, ref vibroChannelData);
                            }
                        }
                    }
                }
                #endregion

                #region Тахоканалы
                // The tacho section is always present, even when its count is 0.
                stream.Write(BitConverter.GetBytes(nTachosCount));

                foreach (var routeData in m_Routes)
                {
                    foreach (var pointData in routeData.VibroPoints)
                    {
                        if (pointData.TachoChannel != null)
                        {
                            IParameterChannelData parameter = pointData.TachoChannel;
                            // Only float-valued tacho channels can be written. Any other tacho
                            // channel stops the save with NotSupportedException.
                            if (parameter.IsFloatValue == false)
                                throw new NotSupportedException();
                            // TACHO_DELTA is added back to the channel number, reversing the
                            // subtraction done on load.
                            MeasurementID measurementID = new MeasurementID((routeData as RouteData).RouteNumber, (Int16)(pointData.TachoChannel.ChannelNumber + TACHO_DELTA), (pointData as VibroPointData).PointNumber, (UInt32)parameter.Properties.OrderNumer, parameter.Properties.Identifier, (Int16)(-1), parameter.Validity);
                            ParameterRawData parameterValue = new ParameterRawData(parameter);
                            WriteMeasurementID(stream, ref measurementID);
                            WriteParameterData(stream, ref parameterValue);
                        }
                    }
                }
                #endregion

                #region Спектры
                // For each channel, calculated parameters are written first and bands after them.
                // The reader tells them apart by a BandType of -1.
                stream.Write(BitConverter.GetBytes(nCalcParamsCount));
                foreach (var routeData in m_Routes)
                {
                    foreach (var pointData in routeData.VibroPoints)
                    {
                        foreach (var channelData in pointData.VibroChannels)
                        {
                            foreach (var calcParameterData in channelData.Signal.CalcParameters)
                            {
                                MeasurementID measurementID = new MeasurementID((routeData as RouteData).RouteNumber, (Int16)channelData.Properties.OrderNumer, (pointData as VibroPointData).PointNumber, (uint)calcParameterData.Properties.OrderNumer, (Int16)(-1), calcParameterData.Validity);
                                BandRawData bandRawData = new BandRawData(calcParameterData);
                                WriteMeasurementID(stream, ref measurementID);
                                WriteBandData(stream, ref bandRawData);
                            }

                            foreach (var bandData in channelData.Signal.Bands)
                            {
                                MeasurementID measurementID = new MeasurementID((routeData as RouteData).RouteNumber, (Int16)channelData.Properties.OrderNumer, (pointData as VibroPointData).PointNumber, (uint)bandData.Properties.OrderNumer, (Int16)(-1), bandData.Validity);
                                BandRawData bandRawData = new BandRawData(bandData);
                                WriteMeasurementID(stream, ref measurementID);
                                WriteBandData(stream, ref bandRawData);
                            }
                        }
                    }
                }
                #endregion

                // The whole new metadata block replaces the old one at once, and the data section
                // description is written after it.
                m_File.MetaData = stream.ToArray();
                WriteDataSectionInfo();
            }
        }

        /// <summary>
        /// Releases the loaded routes after the base close so that the object holds no stale tree
        /// between sessions.
        /// </summary>
        protected override void OnAfterClose()
        {
            m_Routes = new IRouteData[0];

            base.OnAfterClose();
        }

        #endregion

        #region Внутренние методы

        /// <summary>
        /// Passes a synchro wave deletion on to every route so that each route can update its own
        /// references to that index.
        /// </summary>
        internal override void OnDeleteSynchroWave(int index)
        {
            foreach (var route in m_Routes)
            {
                ((RouteData)route).OnDeleteSynchroWave(index);
            }
        }

        /// <summary>
        /// Appends a route to m_Routes. Its position in the array is also passed to RouteData.
        /// Array.Resize allocates a new array on each call, so an array taken earlier from Routes
        /// does not see later additions.
        /// </summary>
        internal IRouteData _CreateNewRoute(uint routeNumber)
        {
            int ind = m_Routes.Length;
            Array.Resize(ref m_Routes, ind + 1);
            RouteData rd = new RouteData(this, (uint)ind, routeNumber);
            m_Routes[ind] = rd;
            // Raises the next free number past this one. For example, with the counter at 4,
            // adding route 10 sets it to 11.
            m_CurrentRouteNumber = Math.Max(m_CurrentRouteNumber, routeNumber + 1);
            return rd;
        }
        #endregion

        #region Свойства

        /// <summary>
        /// Returns the live internal array, not a copy.
        /// </summary>
        public IRouteData[] Routes { get { return m_Routes; } }

        #endregion

        #region Публичные методы

        /// <summary>
        /// Adds a route with the next free number. It is allowed only when the file was opened to
        /// create or to read and write, and otherwise throws NotSupportedException.
        /// </summary>
        public IRouteData CreateNewRoute()
        {
            if (m_OpenMode != E_ASTD3_FILE_OPEN_MODE.E_ASTD3_FILE_OPEN_CREATE &&
                m_OpenMode != E_ASTD3_FILE_OPEN_MODE.E_ASTD3_FILE_OPEN_READ_WRITE)
                throw new NotSupportedException();
            return this._CreateNewRoute(m_CurrentRouteNumber);
        }

        #endregion

        #region Данные

        /// <summary>
        /// All routes of the open file, in creation or load order. Loading, saving and synchro wave
        /// handling all walk this array.
        /// </summary>
        private IRouteData[] m_Routes;
        /// <summary>
        /// The number CreateNewRoute assigns next. It is always at least one more than the highest
        /// route number added so far.
        /// </summary>
        private uint m_CurrentRouteNumber;

        /// <summary>
        /// Format version passed to the base class. The version checks above treat 1 and 2 as the
        /// older layout and any other value as the newer one.
        /// </summary>
        private const int CURRENT_VERSION = 3;
        /// <summary>
        /// Format number stored at the start of the metadata block. The loader accepts only this
        /// exact value.
        /// </summary>
        private const uint METADATA_FORMAT_VERSION = 0x00000001;

        #endregion
    }
}
