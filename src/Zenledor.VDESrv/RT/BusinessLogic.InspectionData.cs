/*
 * Collects inspection data from each working, requested device driver into its own temporary
 * inspection file and combines those files into one. GetInspectionDataFromDevice calls
 * SuspendParamsEDThread, sets up one operation and converter per requested driver, then polls all
 * operations in rounds, summing their progress and checking for cancellation, until each one
 * finishes or fails. A finished result is either the raw file its converter filled or a file the
 * driver returned by name. These go to MergeInspectionFiles, which returns a lone file unchanged
 * or copies the first device of every file into a new temporary file. In a finally block the
 * temporary files other than the result are deleted and ResumeParamsEDThread is called.
 * InitializeTrendConverter separately passes a driver's stored XML configuration to a trend
 * converter.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Runtime.InteropServices;
using System.Threading;
using System.IO;

using Astd3DataFileLib;
using Zenledor.OnlineDevices;
using Zenledor.VDEConnectivity;
using Zenledor.VDEFacade;
using Zenledor.DomainObjects;
using Zenledor.DeviceDataConverters;
using Zenledor.Astd3DataFiles;
using Zenledor.VDECommon;
using Zenledor.AstdFilesCommon;


namespace Zenledor.VDESrv.RT
{
    /// <summary>
    /// Handler signature that takes a source string and hands back, through out parameters, a
    /// target string and a flag named for embedding base data.
    /// </summary>
    delegate void BLEmbedDataTrendsTransformationEventHandler(
        string transformationSource,
        out string transformationTarget,
        out bool fEmbedBaseData);

    internal sealed partial class BusinessLogic
    {
        /// <summary>
        /// Builds one inspection file from the inspection files in fileList and returns its path.
        /// With exactly one entry, that path is returned as it is, with no type check and no copy.
        /// Otherwise every file is checked for the inspection type and a new temporary file is
        /// created. The first device of each source file is then copied into it in two passes:
        /// structure and values first, synchro wave samples second. Source files are always closed.
        /// The target is closed in the finally block only when the copy did not complete.
        /// </summary>
        private string MergeInspectionFiles(SortedDictionary<Guid, string> fileList, uint fileCodePage, ASTD3_SYSTEM_ID fileSystemID)
        {
			// A single entry is returned as the result path itself. The caller's cleanup skips
			// deleting any file equal to the result, so this file survives.
			if (fileList.Count == 1)
			{
				// Takes the only value from the dictionary's enumerator. MoveNext must run before
				// Current is read, otherwise Current is undefined.
				IEnumerator<string> en = fileList.Values.GetEnumerator();
				en.Reset();
				en.MoveNext();
				return en.Current;
			}

			uint fileError = 0;
            CheckFileType fileTypeChecker = new CheckFileType();

            // Counts the entries whose file type, as reported by CheckFileType, is not the
            // inspection data type.
            foreach (KeyValuePair<Guid, string> fileItem in fileList)
            {
                Astd3DataFileTypes type = fileTypeChecker.GetFileType(fileItem.Value);
                if (type != Astd3DataFileTypes.ASTD3_DATA_FILE_INSP)
                    ++fileError;
            }

            // If even one file is of the wrong type, the error goes through _ThrowError with the
            // VDSrvException type and the name of the current action.
            if (fileError != 0)
            {
                String s1 = String.Format(ResourceLoaderStr.GetString("RTMsg_CannotPerformOperationEx"), _GetActionName(m_CurrentActionType));
                String s2 = ResourceLoaderStr.GetString("RTMsg_IncorrectInspectionDataFormat");
                String s3 = "";

                _ThrowError(s1, s2, s3, m_CurrentClientHandler, typeof(Zenledor.VDEFacade.VDSrvException),
                    MessageType.ErrorMessage, DetailType.LogAndPrint);
            }

            String tempFile = "";
            bool noError = false;
            Astd3InspectionFile targetInspectionFile = null;
            List<Astd3InspectionFile> sourceInspectionFileList = null;
            try
            {
                // The merged output goes to a fresh name in a temporary file cache. That path is
                // the method's return value.
                FileCache mergeFileCache = new FileCache(CacheMode.Temporary);
                tempFile = mergeFileCache.GetTempFileNameInCache;

                targetInspectionFile = new Astd3InspectionFile();
                // The file language is taken from the LCID of the culture held by
                // CryptingServerChannelSinkProvider. The same value is used for every source file
                // below.
                targetInspectionFile.LangID = Convert.ToUInt32(CryptingServerChannelSinkProvider.Ci.LCID);
                targetInspectionFile.Open(tempFile, E_ASTD3_FILE_OPEN_MODE.ASTD3_FILE_OPEN_MODE_CREATE);
                // Code page and system ID are set after Open in create mode and come from the
                // caller rather than from the source files.
                targetInspectionFile.CodePage = fileCodePage;
                targetInspectionFile.SystemID = fileSystemID;

                sourceInspectionFileList = new List<Astd3InspectionFile>();

                // Paths that no longer exist are skipped without error. From here on, fileIdx
                // means a position in sourceInspectionFileList, not in fileList, and both passes
                // index the same list, so their keys match.
                foreach (String fileName in fileList.Values)
                {
                    if (!System.IO.File.Exists(fileName))
                        continue;

                    Astd3InspectionFile inspF = new Astd3InspectionFile();

                    inspF.LangID = Convert.ToUInt32(CryptingServerChannelSinkProvider.Ci.LCID);
                    inspF.Open(fileName, E_ASTD3_FILE_OPEN_MODE.ASTD3_FILE_OPEN_MODE_READ);

                    sourceInspectionFileList.Add(inspF);
                }

                // Maps a packed file/synchro key to the target synchro wave's data object. The
                // second pass uses it to fill sample values once all devices have been built.
                SortedDictionary<long, ISynchroWaveData> targetSynchroDataList = new SortedDictionary<long, ISynchroWaveData>();

                for (int fileIdx = 0; fileIdx < sourceInspectionFileList.Count; ++fileIdx)
                {
                    Astd3InspectionFile inspFile = sourceInspectionFileList[fileIdx];
                    // Only the first device of each source file is read. Each one becomes a
                    // separate device in the target file.
                    IDeviceData sourceDevice = inspFile.Devices[0];
                    IDeviceData targetDevice = targetInspectionFile.CreateNewDevice();

                    targetDevice.InspID = sourceDevice.InspID;
                    targetDevice.BeginInspectionTime = sourceDevice.BeginInspectionTime;
                    targetDevice.EndInspectionTime = sourceDevice.EndInspectionTime;
                    targetDevice.DeviceNumber = sourceDevice.DeviceNumber;
                    targetDevice.DeviceType = sourceDevice.DeviceType;
                    targetDevice.InspectionStatus = sourceDevice.InspectionStatus;
                    targetDevice.ConnectionStatus = sourceDevice.ConnectionStatus;
                    targetDevice.MachineRegimeType = sourceDevice.MachineRegimeType;
                    targetDevice.ChannelStates = sourceDevice.ChannelStates;

                    // Maps a synchro wave's index in the source device to the new target synchro
                    // wave. Vibro channel waves use it below to point at the matching target
                    // synchro.
                    SortedDictionary<int, ISynchroWave> targetDeviceSynchroList = new SortedDictionary<int, ISynchroWave>();

                    for (int synchroIdx = 0; synchroIdx < sourceDevice.SynchroWaves.Length; ++synchroIdx)
                    {
                        ISynchroWave sourceSynchro = sourceDevice.SynchroWaves[synchroIdx];
                        ISynchroWave targetSynchro = targetDevice.CreateNewSynchroWave();
                        targetDeviceSynchroList.Add(synchroIdx, targetSynchro);
                        targetSynchro.TachoChannelNumber = sourceSynchro.TachoChannelNumber;

                        // Packs the file index into the upper 32 bits and the synchro index into
                        // the lower bits, so keys stay unique across files. Example: file 2,
                        // synchro 3 gives (2 << 32) + 3 = 8589934595.
                        long synchroDataIndex = ((long)fileIdx) << 32;
                        synchroDataIndex += synchroIdx;

                        // Add throws on a duplicate key. The packing above makes every (file,
                        // synchro) pair distinct.
                        targetSynchroDataList.Add(synchroDataIndex, targetSynchro.Data);
                    }

                    foreach (IParameterChannelData sourceTachoChannel in sourceDevice.TachoChannels)
                    {
                        IParameterChannelData targetTachoChannel = targetDevice.CreateNewTachoChannel();
                        targetTachoChannel.ChannelNumber = sourceTachoChannel.ChannelNumber;
                        targetTachoChannel.MeasurementTime = sourceTachoChannel.MeasurementTime;
                        targetTachoChannel.Properties = sourceTachoChannel.Properties;
                        targetTachoChannel.FloatValue = sourceTachoChannel.FloatValue;
                        targetTachoChannel.IntValue = sourceTachoChannel.IntValue;
                        targetTachoChannel.MinInt = sourceTachoChannel.MinInt;
                        targetTachoChannel.MaxInt = sourceTachoChannel.MaxInt;
                        targetTachoChannel.IsFloatValue = sourceTachoChannel.IsFloatValue;
                    }

                    foreach (IParameterChannelData sourceRegimeChannel in sourceDevice.RegimeChannels)
                    {
                        IParameterChannelData targetRegimeChannel = targetDevice.CreateNewRegimeChannel();
                        targetRegimeChannel.ChannelNumber = sourceRegimeChannel.ChannelNumber;
                        targetRegimeChannel.MeasurementTime = sourceRegimeChannel.MeasurementTime;
                        targetRegimeChannel.Properties = sourceRegimeChannel.Properties;
                        targetRegimeChannel.FloatValue = sourceRegimeChannel.FloatValue;
                        targetRegimeChannel.IntValue = sourceRegimeChannel.IntValue;
                        targetRegimeChannel.MinInt = sourceRegimeChannel.MinInt;
                        targetRegimeChannel.MaxInt = sourceRegimeChannel.MaxInt;
                        targetRegimeChannel.IsFloatValue = sourceRegimeChannel.IsFloatValue;
                    }

                    foreach (IVibroChannelData sourceVibroChannel in sourceDevice.VibroChannels)
                    {
                        // Of the signal's calculated parameters, only three value types are
                        // copied: point count, numbers count and reference revolutions. If several
                        // parameters share a type, the last one found is kept.
                        ICalcParameterData sourcePointCalcP = null;
                        ICalcParameterData sourceRotSpeedCalcP = null;
                        ICalcParameterData sourceTachoPulsesCalcP = null;

                        foreach (ICalcParameterData sCalcP in sourceVibroChannel.Signal.CalcParameters)
                        {
                            switch (sCalcP.Properties.ParameterValueType)
                            {
                                case ValueTypes.ASTD_DATA_TYPE_INT_NUMBERS_COUNT:
                                    sourceRotSpeedCalcP = sCalcP;
                                    break;

                                case ValueTypes.ASTD_DATA_TYPE_DOUBLE_REF_REVS_NUMBER:
                                    sourceTachoPulsesCalcP = sCalcP;
                                    break;

                                case ValueTypes.ASTD_DATA_TYPE_INT_POINTS_COUNT:
                                    sourcePointCalcP = sCalcP;
                                    break;
                            }
                        }

                        // A new vibro channel is created per source channel. The calculated
                        // parameters found above are recreated on its signal only when the source
                        // had them.
                        IVibroChannelData targetVibroChannel = targetDevice.CreateNewVibroChannel();
                        targetVibroChannel.Properties = sourceVibroChannel.Properties;

                        if (sourcePointCalcP != null)
                        {
                            ICalcParameterData targetPointCalcP = targetVibroChannel.Signal.CreateCalcParameter(ValueTypes.ASTD_DATA_TYPE_INT_POINTS_COUNT);
                            targetPointCalcP.MeasurementTime = sourcePointCalcP.MeasurementTime;
                            targetPointCalcP.Properties = sourcePointCalcP.Properties;
                            targetPointCalcP.Value = sourcePointCalcP.Value;
                        }

                        if (sourceRotSpeedCalcP != null)
                        {
                            ICalcParameterData targeRotSpeedP = targetVibroChannel.Signal.CreateCalcParameter(ValueTypes.ASTD_DATA_TYPE_INT_NUMBERS_COUNT);
                            targeRotSpeedP.MeasurementTime = sourceRotSpeedCalcP.MeasurementTime;
                            targeRotSpeedP.Properties = sourceRotSpeedCalcP.Properties;
                            targeRotSpeedP.Value = sourceRotSpeedCalcP.Value;
                        }

                        if (sourceTachoPulsesCalcP != null)
                        {
                            ICalcParameterData targetTachoPulseCalcP = targetVibroChannel.Signal.CreateCalcParameter(ValueTypes.ASTD_DATA_TYPE_DOUBLE_REF_REVS_NUMBER);
                            targetTachoPulseCalcP.MeasurementTime = sourceTachoPulsesCalcP.MeasurementTime;
                            targetTachoPulseCalcP.Properties = sourceTachoPulsesCalcP.Properties;
                            targetTachoPulseCalcP.Value = sourceTachoPulsesCalcP.Value;
                        }

                        // The signal is treated as an IWave on both sides for the waveform
                        // properties, the min/max values and the synchro references.
                        IWave sourceWave = sourceVibroChannel.Signal as IWave;
                        IWave targetWave = targetVibroChannel.Signal as IWave;

                        targetWave.Properties = sourceWave.Properties;
                        targetWave.MinValue = sourceWave.MinValue;
                        targetWave.MaxValue = sourceWave.MaxValue;
                        targetWave.MeasurementTime = sourceWave.MeasurementTime;

                        ISynchroWave[] sourceSynchrowWaves = sourceWave.SynchroWaves;

                        foreach (ISynchroWave sourceSynchro in sourceSynchrowWaves)
                        {
                            // Finds the source synchro's position in the device's synchro array,
                            // which is the key into targetDeviceSynchroList. The target wave is
                            // then linked to the matching target synchro.
                            int index = Array.IndexOf(sourceDevice.SynchroWaves, sourceSynchro);
                            ISynchroWave targetSynchro = targetDeviceSynchroList[index];

                            targetWave.AddReferenceToSynchroWave(targetSynchro);
                        }

                        IWaveData sourceWvData = sourceWave.Data;
                        IWaveData targetWvData = targetWave.Data;

                        // Only the A, B and AsFloat fields of the wave data are copied here.
                        targetWvData.A = sourceWvData.A;
                        targetWvData.B = sourceWvData.B;
                        targetWvData.AsFloat = sourceWvData.AsFloat;

                        // Maps each source band index to its new target band, so the remainder
                        // pass below can find the target counterpart of a source band.
                        SortedDictionary<int, IBandData> targetSignalBands = new SortedDictionary<int, IBandData>();

                        for (int i = 0; i < sourceVibroChannel.Signal.Bands.Length; ++i)
                        {
                            IBandData sourceBand = sourceVibroChannel.Signal.Bands[i];
                            IBandData targetBand = null;

                            // The band kind decides the factory: RMS and overall use plain bands,
                            // remainder uses a remainder band, and relative and relative-overall
                            // use relative bands.
                            switch (sourceBand.Properties.BandType)
                            {
                                case BandTypes.ASTD_BAND_TYPE_RMS:
                                case BandTypes.ASTD_BAND_TYPE_OVERALL:
                                    targetBand = targetVibroChannel.Signal.CreateNewBand();
                                    break;

                                case BandTypes.ASTD_BAND_TYPE_REMAINDER:
                                    targetBand = targetVibroChannel.Signal.CreateNewRemainderBand();
                                    break;

                                case BandTypes.ASTD_BAND_TYPE_RELATIVE:
                                case BandTypes.ASTD_BAND_TYPE_REL_OVERALL:
                                    targetBand = targetVibroChannel.Signal.CreateNewRelativeBand();
                                    break;
                            }

                            targetSignalBands.Add(i, targetBand);
                            targetBand.MeasurementTime = sourceBand.MeasurementTime;
                            targetBand.Value = sourceBand.Value;

                            // Plain and remainder bands take the whole Properties object. Relative
                            // bands instead copy their tacho channel number and RelProperties.
                            // Their phase parameter, if there is one, is recreated with its value
                            // and properties.
                            switch (sourceBand.Properties.BandType)
                            {
                                case BandTypes.ASTD_BAND_TYPE_RMS:
                                case BandTypes.ASTD_BAND_TYPE_OVERALL:
                                case BandTypes.ASTD_BAND_TYPE_REMAINDER:
                                    targetBand.Properties = sourceBand.Properties;
                                    
                                    break;

                                case BandTypes.ASTD_BAND_TYPE_RELATIVE:
                                case BandTypes.ASTD_BAND_TYPE_REL_OVERALL:
                                    ICalcParameterData sourceBandPhase = (sourceBand as IRelativeBandData).Phase;
                                    (targetBand as IRelativeBandData).TachoChannelNumber = (sourceBand as IRelativeBandData).TachoChannelNumber;
                                    (targetBand as IRelativeBandData).RelProperties = (sourceBand as IRelativeBandData).RelProperties;

                                    if (sourceBandPhase != null)
                                    {
                                        ICalcParameterData targetBandPhase = (targetBand as IRelativeBandData).CreatePhase();
                                        targetBandPhase.Value = sourceBandPhase.Value;
                                        targetBandPhase.Properties = sourceBandPhase.Properties;
                                    }

                                    break;
                            }
                        }

                        // A second pass over the bands, run after every target band exists. For
                        // each remainder band it copies the list of relative band properties,
                        // cloning RelProperties rather than sharing the source object.
                        for (int i = 0; i < sourceVibroChannel.Signal.Bands.Length; ++i)
                        {
                            IBandData sourceBand = sourceVibroChannel.Signal.Bands[i];
                            if (sourceBand.Properties.BandType == BandTypes.ASTD_BAND_TYPE_REMAINDER)
                            {
                                IRemainderBandData sourceRemainder = sourceBand as IRemainderBandData;
                                IRemainderBandData targetRemainder = targetSignalBands[i] as IRemainderBandData;

                                foreach (IRelativeBandProperties property in sourceRemainder.Bands)
                                {
                                    IRelativeBandProperties targetRelProperty = targetRemainder.AddNewRelBandProperties();
                                    targetRelProperty.RelProperties = property.RelProperties.Clone() as RelBandProperties;
                                    targetRelProperty.TachoChannelNumber = property.TachoChannelNumber;
                                }
                            }
                        }
                    }
                }

                // Second pass: fills the target synchro data with resolution and sample values. It
                // rebuilds the same packed key as the first pass, so the loop bounds must stay the
                // same as there.
                for (int fileIdx = 0; fileIdx < sourceInspectionFileList.Count; ++fileIdx)
                {
                    Astd3InspectionFile inspFile = sourceInspectionFileList[fileIdx];
                    IDeviceData sourceDevice = inspFile.Devices[0];

                    for (int synchroRoundIdx = 0; synchroRoundIdx < sourceDevice.SynchroWaves.Length; ++synchroRoundIdx)
                    {
                        long synchroDataIndex = ((long)fileIdx) << 32;
                        synchroDataIndex += synchroRoundIdx;

                        ISynchroWaveData sourceData = sourceDevice.SynchroWaves[synchroRoundIdx].Data;
                        ISynchroWaveData targetData = targetSynchroDataList[synchroDataIndex];
                        targetData.Resolution = sourceData.Resolution;
                        targetData.Values = sourceData.Values;
                    }
                }

                // Closing finishes the merged file. noError then stops the finally block from
                // closing it again.
                targetInspectionFile.Close();
                noError = true;
            }
            finally
            {
                // Every opened source file is closed. Exceptions from Close are ignored so one
                // failure cannot keep the others open.
                if (sourceInspectionFileList != null)
                {
                    foreach (Astd3InspectionFile sourceInspectionFile in sourceInspectionFileList)
                    {
                        try
                        {
                            sourceInspectionFile.Close();
                        }
                        catch (Exception)
                        {
                        }
                    }
                }

                // If the merge did not complete, the half-built target is closed and any error
                // from that is ignored.
                if (!noError)
                {
                    try
                    {
                        if (targetInspectionFile != null)
                            targetInspectionFile.Close();
                    }
                    catch (Exception)
                    {
                    }
                }
            }

            return tempFile;
        }

        /// <summary>
        /// Reads inspection data from all drivers in m_DriverList for the channels requested per
        /// device GUID in channelList. The merged file path is returned in resultFileName, which
        /// stays empty when cancelled. errorExists reports that any driver failed, and fCancelled
        /// reports a user cancel. Per-driver problems are logged through ProcessErrorCode and do
        /// not stop the other drivers.
        /// </summary>
        private void GetInspectionDataFromDevice(SortedDictionary<Guid, String> channelList, uint fileCodePage, ASTD3_SYSTEM_ID fileSystemID, out String resultFileName, out bool errorExists, out bool fCancelled)
        {
            resultFileName = "";
            errorExists = false;
            fCancelled = false;

            // Holds one item per driver, keyed by device GUID. Failed and skipped drivers are kept
            // too, so the finally block can clean up every item.
            SortedDictionary<Guid, InspectionOperationItem> localOperationList = new SortedDictionary<Guid, InspectionOperationItem>();

            // workedDriversCount is the number of drivers still taking part; it sets the number of
            // polling rounds and is the divisor for progress. notRequestedWorkedDriversCount is
            // the number of those whose data request has not yet been accepted.
            int workedDriversCount = m_DriverList.Count;
            int notRequestedWorkedDriversCount = m_DriverList.Count;

            // Must be disable module before any data operation,
            // because these data operations must be have acess
            // to data channels
            SuspendParamsEDThread();

            // The matching finally block always runs ResumeParamsEDThread, even when setup or
            // polling throws.
            try
            {

            // Obtaining one TND file for each driver in the list
            foreach (DriverItem driver in m_DriverList)
            {
                InspectionOperationItem inspDataOperation = new InspectionOperationItem(driver.DeviceName);
                localOperationList.Add(driver.DeviceGuid, inspDataOperation);

                // A driver that is not working, or has no requested channels, is marked failed and
                // removed from both counts before any file or operation is created.
                if (!driver.IsWorking || !channelList.ContainsKey(driver.DeviceGuid))
                {
                    inspDataOperation.IsFailed = true;
                    --workedDriversCount;
                    --notRequestedWorkedDriversCount;
                    continue;
                }

                try
                {
                    // The time taken before setup becomes the device's begin inspection time.
                    DateTime current = DateTime.Now;

                    FileCache rawDataFileCache = new FileCache(CacheMode.Temporary);
                    String rawDataFileName = rawDataFileCache.GetTempFileNameInCache;

                    // Each driver gets its own raw inspection file in a temporary cache, with the
                    // caller's code page and system ID. The converter fills its single device.
                    Astd3InspectionFile rawDataInspectionFile = new Astd3InspectionFile();
                    rawDataInspectionFile.Open(rawDataFileName, E_ASTD3_FILE_OPEN_MODE.ASTD3_FILE_OPEN_MODE_CREATE);
                    rawDataInspectionFile.CodePage = fileCodePage;
                    rawDataInspectionFile.SystemID = fileSystemID;

                    IDeviceData rawDataDevice = rawDataInspectionFile.CreateNewDevice();

                    IAstdDevConverter inspectionConverter = null;
                    Type inspConverterType = null;
                    object inspConverter = null;

                    // Picks the converter by device type. The two first types are COM classes
                    // created from their class IDs. The SCADA and 1410 types are managed classes,
                    // and the 1410 one also receives the logical number and the requested channel
                    // string.
                    switch (driver.DeviceType)
                    {
                        case DataSourceTypes.ASTD_DATA_SOURCE_RTX3D:
                            inspConverterType = Type.GetTypeFromCLSID(new Guid("{001B92C0-EBD2-4127-84A1-EC761601629B}"));
                            inspConverter = Activator.CreateInstance(inspConverterType);
                            inspectionConverter = (IAstdDevConverter)inspConverter;
                            break;

                        case DataSourceTypes.ASTD_DATA_SOURCE_RTDX3D:
                            inspConverterType = Type.GetTypeFromCLSID(new Guid("{BA09F2AB-6243-4160-AC23-70820714A55D}"));
                            inspConverter = Activator.CreateInstance(inspConverterType);
                            inspectionConverter = (IAstdDevConverter)inspConverter;
                            break;
                        case DataSourceTypes.ASTD_DATA_SOURCE_SCADADRIVER:
                            inspectionConverter = new SCADADrivers.ConverterInspection();
                            break;
                        case DataSourceTypes.ASTD_DATA_SOURCE_1410DRIVER:
                            inspectionConverter = new Zenledor.DeviceDataConverters1410.Converter1410Inspection(driver.LogicalNumber, channelList[driver.DeviceGuid]);
                            break;

                    }
                            // Called with the raw device that the converter fills and the start
                            // time recorded above.
                            InitializeInspectionConverter(
                                inspectionConverter,
                                driver, rawDataDevice,
                                current);
                    
                    IAstdDevOperation devOp = null;
                    // Asks the driver for its get-inspection-data operation, which is then bound
                    // to the converter and to this driver's channel string.
                    driver.Driver.GetOperation(Convert.ToUInt32(E_ASTDDEV_OPERATION_IDS.ASTDDEV_OPID_GET_INSPECTION_DATA), out devOp);

                    uint cmdID;
                    devOp.Initialize(inspectionConverter, channelList[driver.DeviceGuid], out cmdID);

                    // Storing the operation and converter on the item lets the finally block
                    // finalize and release them. UseDeviceData starts true and becomes false only
                    // if the driver later returns a file name.
                    inspDataOperation.Operation = devOp;
                    inspDataOperation.Converter = inspectionConverter;
                    inspDataOperation.InspectionFile = rawDataInspectionFile;
                    inspDataOperation.UseDeviceData = true;
                    inspDataOperation.FileName = rawDataFileName;
                    inspDataOperation.IsFailed = false;
                    inspDataOperation.IsRequestFinished = false;
                    inspDataOperation.IsFinished = false;
                    inspDataOperation.Percent = 0;
                    inspDataOperation.LogicalNumber = driver.LogicalNumber;
                    inspDataOperation.BeginInspectionTime = current;
                }
                catch (COMException ex)
                {
                    ProcessErrorCode(driver.LogicalNumber, driver.DeviceName, ex, m_CurrentActionType);
                    inspDataOperation.IsFailed = true;
                    --workedDriversCount;
                    --notRequestedWorkedDriversCount;
                    errorExists = true;
                    continue;
                }
                catch (SCADADrivers.SCADADriverException ex)
                {
                    ProcessErrorCode(driver.LogicalNumber, driver.DeviceName, ex, m_CurrentActionType);
                    inspDataOperation.IsFailed = true;
                    --workedDriversCount;
                    --notRequestedWorkedDriversCount;
                    errorExists = true;
                    continue;
                }
            }

            // progress is the sum of every active item's percent, with a finished or failed item
            // counting as 100.
            int progress = 0;
            bool firstCycle = true;

            // cycles starts at the number of active drivers and is decremented only at the point
            // where an item first finishes or fails. The loop ends when none remain. If no driver
            // is active, it never runs.
            for (int cycles = workedDriversCount; cycles > 0; )
            {
                uint beginCommand = m_InspDataGrantCmd;
                uint beginCommandSteps = (uint)E_ASTDDEV_CMD_STEP_TYPE.ASTDDEV_CMD_STEP_EXECUTING;

                // On the first round the request is a state check expected to reach the completed
                // step. Later rounds send m_InspDataGrantCmd and expect the executing step.
                if (firstCycle)
                {
                    beginCommand = AstdDevCfgConst.ASTDDEV_CMDID_CHECK_STATE;
                    beginCommandSteps = (uint)E_ASTDDEV_CMD_STEP_TYPE.ASTDDEV_CMD_STEP_COMPLETED;
                    firstCycle = false;
                }

                foreach (KeyValuePair<Guid, InspectionOperationItem> pair in localOperationList)
                {
                    InspectionOperationItem opItem = pair.Value;

                    // Items that already finished or failed are skipped, so each item decrements
                    // cycles exactly once.
                    if (opItem.IsFailed || opItem.IsFinished)
                        continue;

                    try
                    {
                        if (!opItem.IsRequestFinished)
                        {
                            uint cmdState = 0;
                            // The request is repeated on each round until RepeatedRequestData
                            // returns the no-error code. That marks the request as accepted, sets
                            // the end inspection time and lowers the not-requested count.
                            uint errorCode = RepeatedRequestData(opItem.Operation, (E_ASTDDEV_CMD_STEP_TYPE)beginCommandSteps, beginCommand, out cmdState);

                            if (errorCode == (uint)E_ASTDDEV_ERROR_CODE.ASTDDEV_ERROR_NOERROR)
                            {
                                opItem.IsRequestFinished = true;
                                opItem.EndInspectionTime = DateTime.Now;
                                --notRequestedWorkedDriversCount;
                            }
                        }

                        if (!opItem.IsFinished)
                        {
                            // GetData returns either a file path string or a progress object. The
                            // as casts leave null for any other type.
                            object returnData = null;

                            bool fFinished = false;
                            string filename = null;
                            IAstdDevPercent percent = null;

                            try
                            {
                                opItem.Operation.GetData(out returnData);
                                filename = returnData as string;
                                percent = returnData as IAstdDevPercent;
                            }
                            catch (COMException exCom)
                            {
                                // The process-idle COM error is treated as completion, with the
                                // data kept in the converter-filled raw file. Any other COM error
                                // is rethrown to the outer catch, which marks the item failed.
                                if ((uint)exCom.ErrorCode == (uint)E_ASTDDEV_ERROR_CODE.ASTDDEV_ERROR_PROCESSIDLE)
                                    fFinished = true;
                                else
                                    throw;
                            }
                            // Outcome order: idle means the raw device data is used; a string
                            // means the driver's own file is used; a progress object updates the
                            // percent; anything else is reported as a missing data object for this
                            // device GUID.
                            if (fFinished == true)
                            {
                                opItem.IsFinished = true;
                                opItem.UseDeviceData = true;
                            }
                            else if (filename != null)
                            {
                                opItem.IsFinished = true;
                                opItem.UseDeviceData = false;
                                opItem.ConverterFileName = filename;
                            }
                            else if (percent != null)
                            {
                                // Replaces this item's old share of progress with the new one.
                                // Example: an item going from 30 to 55 with a sum of 130 gives 130
                                // - 30 + 55 = 155.
                                progress -= (int)opItem.Percent;
                                progress += (int)percent.Value;

                                opItem.Percent = percent.Value;
                            }
                            else
                            {
                                String s1 = String.Format(ResourceLoaderStr.GetString("RTMsg_CannotPerformOperationEx"), _GetActionName(m_CurrentActionType));
                                String s2 = String.Format(ResourceLoaderStr.GetString("RTMsg_NoDriverDataObject"), pair.Key.ToString());
                                String s3 = ResourceLoaderStr.GetString("RTMsg_TryPerformOperationLater");

                                _ThrowError(s1, s2, s3, m_CurrentClientHandler, typeof(Zenledor.VDEFacade.VDSrvException),
                                    MessageType.ErrorMessage, DetailType.LogAndPrint);
                            }
                        }
                    }
                    catch (COMException ex)
                    {
                        ProcessErrorCode(opItem.LogicalNumber, opItem.DeviceName, ex, m_CurrentActionType);
                        opItem.IsFailed = true;

                        if (!opItem.IsRequestFinished)
                            --notRequestedWorkedDriversCount;

                        errorExists = true;
                    }
                    catch (SCADADrivers.SCADADriverException ex)
                    {
                        ProcessErrorCode(opItem.LogicalNumber, opItem.DeviceName, ex, m_CurrentActionType);
                        opItem.IsFailed = true;

                        if (!opItem.IsRequestFinished)
                            --notRequestedWorkedDriversCount;

                        errorExists = true;
                    }

                    // Counts the item out and tops its share up to 100. Example: two drivers, one
                    // just finished from 40 and the other at 20, gives a sum of 120, shown as 120
                    // / 2 = 60 percent.
                    if (opItem.IsFailed || opItem.IsFinished)
                    {
                        --cycles;
                        progress -= (int)opItem.Percent;
                        progress += 100;
                        opItem.Percent = LONG_DATA_READ_TIMEOUT;
                    }

                    // Cancellation is polled after every item. A cancel or m_fStop leaves this
                    // round here and then the outer loop just below.
                    bc(out fCancelled);

                    if (fCancelled || m_fStop == true)
                        break;
                }

                // Calculating progress
                int percentage = (int)(((float)progress) / workedDriversCount);

                // Initiating progress changed event
                bb(percentage);

                if (fCancelled || m_fStop == true)
                    break;
                // Sleeps between rounds only once every active request has been accepted. Until
                // then the rounds follow each other without this wait.
                if (notRequestedWorkedDriversCount == 0)
                {
                    // Wait
                    System.Threading.Thread.Sleep((int)m_LongDataReadTimeout);   
                }
            }
                // One GUID shared by every device read in this call, so all devices in the merged
                // file carry the same inspection ID.
                Guid commonGUID = System.Guid.NewGuid();

                SortedDictionary<Guid, String> fileList = new SortedDictionary<Guid, string>(); ;

                foreach (KeyValuePair<Guid, InspectionOperationItem> pair in localOperationList)
                {
                    InspectionOperationItem opItem = pair.Value;

                    // Only raw device data gets its header rewritten: times from the item, logical
                    // number as device number, and automatic and good status. Files returned by a
                    // driver keep their own headers.
                    if (opItem.IsFinished && opItem.UseDeviceData == true)
                    {
                        IDeviceData rawDevData = opItem.InspectionFile.Devices[0];
                        rawDevData.InspID = commonGUID;
                        rawDevData.BeginInspectionTime = opItem.BeginInspectionTime;
                        rawDevData.EndInspectionTime = opItem.EndInspectionTime;
                        rawDevData.DeviceNumber = opItem.LogicalNumber;
                        rawDevData.InspectionStatus = (ushort)InspectionStatusType.ASTD_INSPECTION_STATUS_AUTO;
                        rawDevData.ConnectionStatus = (ushort)ConnectionStatusType.ASTD_CONNECTION_STATUS_GOOD;
                    }


                    // The raw file is closed for every item before merging. A raw file that failed
                    // to close is left out of the merge.
                    bool ifRawDataFileClosed = false;

                    try
                    {
                        if (opItem.InspectionFile != null)
                        {
                            opItem.InspectionFile.Close();
                            ifRawDataFileClosed = true;
                        }
                    }
                    catch (Exception ex)
                    {
                        ProcessErrorCode(opItem.LogicalNumber, opItem.DeviceName, "", ex, m_CurrentActionType);
                        errorExists = true;
                    }

                    // Finished items contribute either the driver-supplied file or their raw file.
                    // Failed or unfinished items contribute nothing.
                    if (opItem.IsFinished)
                    {
                        if (!opItem.UseDeviceData)
                        {
                            fileList.Add(pair.Key, opItem.ConverterFileName);
                        }
                        else
                        {
                            if  (ifRawDataFileClosed)
                                fileList.Add(pair.Key, opItem.FileName);    
                        }
                    }

                }

                // Merging is skipped on cancel, leaving resultFileName empty. A stop through
                // m_fStop without cancel still merges whatever finished.
                if (!fCancelled)
                    resultFileName = MergeInspectionFiles(fileList, fileCodePage, fileSystemID);
                
            }
            finally
            {
                // Runs for every item, including skipped and failed ones; the null checks guard
                // items that never got an operation or converter.
                foreach (KeyValuePair<Guid, InspectionOperationItem> pair in localOperationList)
                {
                    InspectionOperationItem opItem = pair.Value;

                    if (opItem.Operation != null)
                    {
                        // The operation is finalized before it is released. The converter below is
                        // finalized through IInspectionConverterInit before its release.
                        opItem.Operation.Finalize();
                        _ReleaseObject(opItem.Operation);
                    }

                    if (opItem.Converter != null)
                    {
                        ((IInspectionConverterInit)opItem.Converter).Finalize();
                        _ReleaseObject(opItem.Converter);
                    }

                    // The raw file may already be closed here, and errors from closing or deleting
                    // are ignored so the remaining items are still cleaned up.
                    try
                    {
                        if (opItem.InspectionFile != null)
                            opItem.InspectionFile.Close();

                        // Temporary files are deleted unless they are the result. When only one
                        // file was merged, that file is the result and is kept. File.Exists gives
                        // false for null or empty paths.
                        if (System.IO.File.Exists(opItem.FileName)
                            && opItem.FileName != resultFileName)
                            System.IO.File.Delete(opItem.FileName);

                        if (System.IO.File.Exists(opItem.ConverterFileName) && opItem.ConverterFileName != resultFileName)
                            System.IO.File.Delete(opItem.ConverterFileName);
                    }
                    catch (Exception)
                    {
                    }
                }

                // Enabling paramsed module after inspection data reading
                // finished
                ResumeParamsEDThread();
            }
        }

        /// <summary>
        /// Prepares a trend converter for driver di. The driver's stored device configuration is
        /// parsed as XML and its root element's markup is passed to
        /// ITrendsConverterInit.Initialize, together with the data object, the converter settings
        /// and the current thread culture's LCID.
        /// </summary>
        private void InitializeTrendConverter(object cnv, DriverItem di, ITrendConverterCfg trendConverterCfg, DeviceTrendFamilyCOM_DO dataObject)
        {
            // The LCID is narrowed to ushort by Convert.ToUInt16, which throws on values above
            // 65535.
            ushort lcid = Convert.ToUInt16(System.Threading.Thread.CurrentThread.CurrentCulture.LCID);
                // LoadXml throws on malformed configuration text, so bad stored configuration
                // fails here before the converter is initialized.
                System.Xml.XmlDocument xmlDoc = new System.Xml.XmlDocument();
                xmlDoc.LoadXml((m_Cfg[di.DeviceGuid] as DeviceConfiguration_DO).DeviceConfigurationData); // Device configuration
                ((ITrendsConverterInit)cnv).Initialize(dataObject, xmlDoc.DocumentElement.OuterXml, trendConverterCfg, lcid);
                          
        }

    }
}
