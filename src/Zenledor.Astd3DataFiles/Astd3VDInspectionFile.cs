/*
 * Parses the metadata block of a vibrodiagnostic inspection file into inspection, point, channel,
 * band and parameter objects when the file is opened. OnAfterOpen walks the metadata with one byte
 * cursor through fixed sections in order: inspections, points, wave channels, envelope channels
 * (version 3 and later), parameter records, then band and calculated-parameter records, each
 * preceded by a 32-bit count. Inspections are held in a dictionary keyed by GUID so later records
 * can attach to them, and per-point channel parameters are kept in a second dictionary to check
 * and label vibro channels. Every stored timestamp goes through m_FileTimeConverter, chosen from
 * the header as UTC or local.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using System.Runtime.InteropServices;
using Astd3DataFileLib;
using Zenledor.DomainObjects;
using Zenledor.AstdFilesCommon;

namespace Zenledor.Astd3DataFiles {
  [ComVisible(true)]
  [GuidAttribute("1103E9CC-AB79-4bc6-9FBD-ECFC0A5D1D6E")]
  [ClassInterfaceAttribute(ClassInterfaceType.AutoDual)]
  public sealed partial class Astd3VDInspectionFile : Astd3InspectionRouteFilesBase {
    /// <summary>
    /// Handed to the base constructor; the inherited m_CurrentVersion drives every layout branch
    /// below, where versions 1 and 2 share one layout and any other value takes the default branch.
    /// </summary>
    const int CURRENT_VERSION = 3;
    const uint METADATA_FORMAT_VERSION = 2;
    /// <summary>
    /// Both converters are built once in the constructor; m_FileTimeConverter only ever points at
    /// one of them and is re-chosen on each open.
    /// </summary>
    readonly UtcTimeConverter m_UtcTimeConverter;
    readonly LocalTimeConverter m_LocalTimeConverter;
    FileTimeConverter m_FileTimeConverter;
    /// <summary>
    /// Starts as an empty array so the loop at the end of OnAfterOpen always has something to
    /// enumerate; OnBeforeOpen resets it again.
    /// </summary>
    IInspectionData[] m_Inspections = new IInspectionData[0];

    /// <summary>
    /// ColorTranslator.ToWin32 packs each colour as a Win32 COLORREF integer (0x00BBGGRR).
    /// </summary>
    readonly int m_clrEXEL_LightYellow = System.Drawing.ColorTranslator.ToWin32(Color.LightYellow);
    readonly int m_clrEXEL_LightGray = System.Drawing.ColorTranslator.ToWin32(Color.LightGray);
    readonly int m_clrEXEL_DarkGray = System.Drawing.ColorTranslator.ToWin32(Color.DarkGray);

    /// <summary>
    /// The local converter is the default until OnAfterOpen sees a UTC file type.
    /// </summary>
    public Astd3VDInspectionFile()
      : base(Astd3VDInspectionFile.CURRENT_VERSION, Astd3DataFileTypes.VibrodiagInspection) {
        m_UtcTimeConverter = new UtcTimeConverter();
        m_LocalTimeConverter = new LocalTimeConverter();
        m_FileTimeConverter = m_LocalTimeConverter;
    }

    /// <summary>
    /// Clears inspections from any earlier open before the base class opens the new file, so
    /// results from two files never mix.
    /// </summary>
    override protected void OnBeforeOpen(E_ASTD3_FILE_OPEN_MODE openMode) {
      base.OnBeforeOpen(openMode);

      m_Inspections = new IInspectionData[0];
    }

    override protected void OnAfterOpen(E_ASTD3_FILE_OPEN_MODE openMode) {
      // A newly created file has no metadata to parse, so only the base handling runs.
      if (openMode == E_ASTD3_FILE_OPEN_MODE.E_ASTD3_FILE_OPEN_CREATE) {
        base.OnAfterOpen(openMode);
        return;
      }

      // Rejects any other file type before the metadata is read, throwing with the InvalidFormat
      // resource string.
      if (CheckFileTypeBase.GetFileType(m_File.Header.DataType) != Astd3DataFileTypes.VibrodiagInspection) {
        throw new Astd3DataFileException(ResourceLoaderStr.GetString("InvalidFormat"));
      }

      // UTC files switch the converter for every timestamp read below; other files use the local
      // converter.
      bool isUtcInspection = CheckFileTypeBase.IsEqual(m_File.Header.DataType, CheckFileTypeBase.VDEUtcInspection);
      if (isUtcInspection) {
        m_FileTimeConverter = m_UtcTimeConverter;
      }
      else {
        m_FileTimeConverter = m_LocalTimeConverter;
      }
      // Versions 1 and 2 pass explicit arguments to ReadDataSectionInfo; later versions use the
      // parameterless call.
      switch (m_CurrentVersion) {
          case 1:
          case 2:
              ReadDataSectionInfo(4, 4);
              break;
          default:
              ReadDataSectionInfo();
              break;
      }

      // dataBegin is the single cursor into MetaData: each fixed read advances it by the size read
      // (4 or 8 bytes) and ReadGUID, ReadStr and the other Read helpers advance it through ref, so
      // every section must be read in this exact order.
      int dataBegin = 0;
      byte[] abyMetaData = m_File.MetaData;

      // The block opens with a 4-byte value and then the 4-byte inspection count.
      UInt32 dataVersion = BitConverter.ToUInt32(abyMetaData, dataBegin); dataBegin += 4;

      UInt32 nCountOfInspections = BitConverter.ToUInt32(abyMetaData, dataBegin); dataBegin += 4;
      Dictionary<Guid, IInspectionData> dInspections = new Dictionary<Guid, IInspectionData>();
      // Each inspection record is begin time (8), end time (8), GUID, machine id (4), plus a
      // 4-byte regime only in versions 2 and 3; version 1 and any version other than 2 or 3 leave
      // the regime at 0 without reading.
      for (uint iInspection = 0; iInspection < nCountOfInspections; iInspection++) {
        long inspBeginTime = BitConverter.ToInt64(abyMetaData, dataBegin); dataBegin += 8;
        long inspEndTime = BitConverter.ToInt64(abyMetaData, dataBegin); dataBegin += 8;
        Guid insID = ReadGUID(abyMetaData, ref dataBegin);
        uint machID = BitConverter.ToUInt32(abyMetaData, dataBegin); dataBegin += 4;
        int machineRegime = 0;
        switch (m_CurrentVersion) {
            case 1:
            default:
                break;
            case 2:
            case 3:
                machineRegime = BitConverter.ToInt32(abyMetaData, dataBegin); dataBegin += 4;

                break;
        }
        IInspectionData iData = _CreateNewInspection(insID);
          iData.BeginInspectionTime = m_FileTimeConverter.FromFileTime(inspBeginTime);
          iData.EndInspectionTime = m_FileTimeConverter.FromFileTime(inspEndTime);
          iData.MachineID = machID;
          iData.MachineRegimeType = (MachineRegimeTypes)machineRegime;
        // Dictionary.Add throws if two inspection records carry the same GUID.
        dInspections.Add(insID, iData);
      }

      // Maps inspection GUID to point id to that point's ChannelParameters; only vibro points are
      // added, and the wave and envelope sections read it back.
      Dictionary<Guid, Dictionary<int, ChannelParameters>> dCntSyncroChannel = new Dictionary<Guid, Dictionary<int, ChannelParameters>>();
      uint nCntPoints = BitConverter.ToUInt32(abyMetaData, dataBegin); dataBegin += 4;
      for (uint iPointInsp = 0; iPointInsp < nCntPoints; iPointInsp++) {

        Guid pointGUID = ReadGUID(abyMetaData, ref dataBegin);
        uint pointOrder = BitConverter.ToUInt32(abyMetaData, dataBegin); dataBegin += 4;
        Guid inspGUID = ReadGUID(abyMetaData, ref dataBegin);
        long pointMeasTime = BitConverter.ToInt64(abyMetaData, dataBegin); dataBegin += 8;
        ChannelParameters cParameters = new ChannelParameters();
        cParameters.numberSyncroChannels = 0;
        int channelID = -1;
        int channelTypeID = -1;
        int nChannelsCnt = 0;
        int nAnglesCnt = 0;
        // Versions 1 and 2 store a sync channel count, a signal type id and 3 directions with no
        // angles; later versions store a channel class id, 6 directions and 6 angles. After the
        // time, a version 2 point therefore reads 4+4+3*4 = 20 bytes and a version 3 point
        // 4+6*4+6*4 = 52 bytes before its id and name.
        switch (m_CurrentVersion) {
            case 1:
            case 2:
                cParameters.numberSyncroChannels = BitConverter.ToUInt32(abyMetaData, dataBegin); dataBegin += 4;
                channelID = BitConverter.ToInt32(abyMetaData, dataBegin); dataBegin += 4;
                nChannelsCnt = 3;
                break;
            default:
                channelTypeID = BitConverter.ToInt32(abyMetaData, dataBegin); dataBegin += 4;
                nChannelsCnt = 6;
                nAnglesCnt = 6;
                break;
        }

        cParameters.channelDirections = new int[nChannelsCnt];
        cParameters.channelAngles = new int[nAnglesCnt];
        for (int iDirect = 0; iDirect < cParameters.channelDirections.Length; iDirect++) {
          cParameters.channelDirections[iDirect] = BitConverter.ToInt32(abyMetaData, dataBegin); dataBegin += 4;
        }
        for (int iAngel = 0; iAngel < cParameters.channelAngles.Length; iAngel++) {
            cParameters.channelAngles[iAngel] = BitConverter.ToInt32(abyMetaData, dataBegin); dataBegin += 4;
        }

        // The indexer throws KeyNotFoundException if a point names an inspection not listed in the
        // first section.
        InspectionData iData = dInspections[inspGUID] as InspectionData;
        int pointID = BitConverter.ToInt32(abyMetaData, dataBegin); dataBegin += 4;
        string PointName = ReadStr(abyMetaData, ref dataBegin);


        // Versions 1 and 2 carry only a signal type, so this switch turns it into a channel class;
        // in later versions channelID stays -1 and the class read from the file is kept unless -1
        // matches one of these cases.
        SignalTypes channelType = (SignalTypes)channelID;
        ChannelTypes channelClassType = (ChannelTypes)channelTypeID;
          switch (channelType) {
              case SignalTypes.AstdLinearGraph:
                    channelClassType = ChannelTypes.Vibro;
                    break;
              case SignalTypes.AstdRPMGraph:
                    channelClassType = ChannelTypes.Tacho;
                    break;
              case SignalTypes.AstdStatisticGraph:
                    channelClassType = ChannelTypes.SAU;
                    break;
          }

          // A point of any class other than Vibro, SAU or Tacho is read but attached to nothing;
          // for Vibro and SAU a null from the create call skips the rest of that point.
          switch (channelClassType) {
			  case ChannelTypes.Vibro: {
					  IInspVibroPointData VDPoint = iData._CreateNewVibroPoint(pointID);
                      if (VDPoint == null) {
                        continue;
                      }
                      VDPoint.MachinePoint.Identifier = pointGUID;
                      VDPoint.MachinePoint.OrderNumer = (int)pointOrder;
                      VDPoint.MeasurementTime = m_FileTimeConverter.FromFileTime(pointMeasTime);
                      VDPoint.ModelPoint.Name = PointName;
                    // Only vibro points record their parameters; Add throws if the same point id
                    // appears twice in one inspection.
                    if (dCntSyncroChannel.ContainsKey(inspGUID)==false) {
                        dCntSyncroChannel.Add(inspGUID, new Dictionary<int, ChannelParameters>()); 
                    }
                    dCntSyncroChannel[inspGUID].Add(pointID,cParameters);
				  } break;
			  case ChannelTypes.SAU: {
					  IInspSAUPointData SAUPoint = iData._CreateNewSAUPoint(pointID);
                      if (SAUPoint == null) {
                        continue;
                      }
                      SAUPoint.MachinePoint.Identifier = pointGUID;
                      SAUPoint.MachinePoint.OrderNumer = (int)pointOrder;
                      SAUPoint.MeasurementTime = m_FileTimeConverter.FromFileTime(pointMeasTime);
                      SAUPoint.ModelPoint.Name = PointName;
				  } break;
			  case ChannelTypes.Tacho: {
					  IInspTachoPointData TachometerPoint = iData._CreateNewTachoPoint(pointID);
                      if (TachometerPoint != null) {
                          TachometerPoint.MachinePoint.Identifier = pointGUID;
                          TachometerPoint.MachinePoint.OrderNumer = (int)pointOrder;
                          TachometerPoint.MeasurementTime = m_FileTimeConverter.FromFileTime(pointMeasTime);
                          TachometerPoint.ModelPoint.Name = PointName;
                      }
				  } break;
			  }
               
    }

    // Wave channel section: each record is a MeasurementID followed by the wave data.
    uint channelCnt = BitConverter.ToUInt32(abyMetaData, dataBegin); dataBegin += 4;
    for (uint iChannelInsp = 0; iChannelInsp < channelCnt; iChannelInsp++) {
      MeasurementID measID = ReadMeasurementID(abyMetaData, ref dataBegin);
      InspectionData iData = dInspections[measID.AdditionalGuid] as InspectionData;
      InspVibroPointData puVD = iData._FindVibroPoint((int)measID.PointNumber) as InspVibroPointData;
      // A channel record is accepted only if its vibro point exists, the channel does not exist
      // yet, and its 1-based number lies within the point's direction count (1..3 in versions 1
      // and 2, 1..6 later).
      if (puVD == null) { throw new Astd3DataFileException(ResourceLoaderStr.GetString("IncorrectData")); }

      IVibroChannelData cVD = puVD._FindVibroChannel(measID.ChannelNumber);
      if (cVD != null) { throw new Astd3DataFileException(ResourceLoaderStr.GetString("IncorrectData")); }
      // Throws KeyNotFoundException if the point's parameters were never recorded in the point
      // section.
      ChannelParameters cParam = dCntSyncroChannel[measID.AdditionalGuid][(int)measID.PointNumber];
      if (measID.ChannelNumber < 1 || measID.ChannelNumber > cParam.channelDirections.Length) {
        throw new Astd3DataFileException(ResourceLoaderStr.GetString("IncorrectData"));
      }
      int spectrumTypeID = -1;
      // The spectrum type id read with the wave decides how the channel is created on the next
      // line.
      VibroChannelRawDataWave vRawData = ReadVibroChannelDataWave(abyMetaData, ref dataBegin, out spectrumTypeID);
      cVD = puVD._CreateNewVibroChannel(spectrumTypeID, measID.ChannelNumber, SignalTypes.AstdLinearGraph);
      DateTime measTime = m_FileTimeConverter.FromFileTime(measID.MeasurementTimeUTC);
      FillUpVibroChannelData(ref measID, ref vRawData, measTime, cVD);
      // ChannelNumber is 1-based, so channel 2 takes its direction from channelDirections[1].
      cVD.Properties.Direction = (DirectionTypes)cParam.channelDirections[measID.ChannelNumber - 1];
        // An explicit SignSynchro wins; otherwise the first numberSyncroChannels channels get id 1
        // and the rest -1. With numberSyncroChannels = 2, channels 1 and 2 get 1 and channel 3
        // gets -1; in version 3 the count stays 0, so every channel without SignSynchro gets -1.
        if (measID.SignSynchro != -1) {
            cVD.Properties.SyncroId = (int)measID.SignSynchro;
        }
        else if (measID.ChannelNumber <= cParam.numberSyncroChannels) {
            cVD.Properties.SyncroId = 1;
        }
        else {
            cVD.Properties.SyncroId = -1;
        }
      // Each stored offset is turned into a sync wave index, where -1 means no match and aborts
      // the open; an existing wave with that index on the inspection is reused, otherwise one is
      // created, so channels sharing an index share one object.
      foreach (UInt32 iSynchroWave in vRawData.SynchroWaveOffsets) {
        int iSynchroIndex = GetSynchroWaveIndex(iSynchroWave);
        if (iSynchroIndex == -1) { throw new Astd3DataFileException(ResourceLoaderStr.GetString("IncorrectData")); }
        Predicate<ISynchroWave> predicate = delegate(ISynchroWave isw) {
          return (isw as SynchroWave).Index == iSynchroIndex;
        };
        ISynchroWave iSynchroWave1 = Array.Find<ISynchroWave>(iData.SynchroWaves, predicate)
          ?? iData._CreateNewSynchroWave(iSynchroIndex);
        (cVD.Signal as VDInspWave)._AddReferenceToSynchroWave(iSynchroWave1);
      }
    }
      // Envelope channels exist only from version 3 on; older files go straight to the parameter
      // section.
      switch (m_CurrentVersion) {
          case 1:
          case 2:
              break;
          default:
              uint channelEnvCnt = BitConverter.ToUInt32(abyMetaData, dataBegin); dataBegin += 4;
              for (uint iChannelInsp = 0; iChannelInsp < channelEnvCnt; iChannelInsp++) {
                  MeasurementID measID = ReadMeasurementID(abyMetaData, ref dataBegin);
                  InspectionData iData = dInspections[measID.AdditionalGuid] as InspectionData;
                  InspVibroPointData puVD = iData._FindVibroPoint((int)measID.PointNumber) as InspVibroPointData;
                  if (puVD == null) { throw new Astd3DataFileException(ResourceLoaderStr.GetString("IncorrectData")); }

                  IVibroChannelData cVD = puVD._FindVibroChannel(measID.ChannelNumber);
                  if (cVD != null) { throw new Astd3DataFileException(ResourceLoaderStr.GetString("IncorrectData")); }
                  ChannelParameters cParam = dCntSyncroChannel[measID.AdditionalGuid][(int)measID.PointNumber];
                  if (measID.ChannelNumber < 1 || measID.ChannelNumber > cParam.channelDirections.Length) {
                      throw new Astd3DataFileException(ResourceLoaderStr.GetString("IncorrectData"));
                  }
                  int spectrumTypeID = -1;
                  VibroChannelRawDataEnvelope vRawData = ReadVibroChannelDataEnvelope(abyMetaData, ref dataBegin, out spectrumTypeID);
                  cVD = puVD._CreateNewVibroChannel(spectrumTypeID, measID.ChannelNumber, SignalTypes.AstdEnvelopeGraph);
                  // Unlike the wave section, the envelope channel takes its time from the owning
                  // point instead of the record's own timestamp.
                  FillUpVibroChannelData(ref measID, ref vRawData, puVD.MeasurementTime, cVD);
                  cVD.Properties.Direction = (DirectionTypes)cParam.channelDirections[measID.ChannelNumber - 1];
                  if (measID.SignSynchro != -1) {
                      cVD.Properties.SyncroId = (int)measID.SignSynchro;
                  }
                  else if (measID.ChannelNumber <= cParam.numberSyncroChannels) {
                      cVD.Properties.SyncroId = 1;
                  }
                  else {
                      cVD.Properties.SyncroId = -1;
                  }
                  foreach (UInt32 iSynchroWave in vRawData.SynchroWaveOffsets) {
                      int iSynchroIndex = GetSynchroWaveIndex(iSynchroWave);
                      if (iSynchroIndex == -1) { throw new Astd3DataFileException(ResourceLoaderStr.GetString("IncorrectData")); }
                      Predicate<ISynchroWave> predicate = delegate(ISynchroWave isw) {
                          return (isw as SynchroWave).Index == iSynchroIndex;
                      };
                      ISynchroWave iSynchroWave1 = Array.Find<ISynchroWave>(iData.SynchroWaves, predicate)
                        ?? iData._CreateNewSynchroWave(iSynchroIndex);
                      (cVD.Signal as VDInspEnvelope)._AddReferenceToSynchroWave(iSynchroWave1);
                  }
              }
              break;
      }


      // Parameter section: versions 1 and 2 use the older parameter layout reader.
      uint parCnt = BitConverter.ToUInt32(abyMetaData, dataBegin); dataBegin += 4;
      for (uint iPointInsp = 0; iPointInsp < parCnt; iPointInsp++) {
        MeasurementID measId = ReadMeasurementID(abyMetaData, ref dataBegin);
        InspectionData iData = dInspections[measId.AdditionalGuid] as InspectionData;
        IParameterChannelData parChannel = null;
        ParameterRawData parData;
        switch (m_CurrentVersion) {
            case 1:
            case 2:
                parData = ReadParameterDataVD_V_1_2(abyMetaData, ref dataBegin);
                break;
            default:
                parData = ReadParameterData(abyMetaData, ref dataBegin);
                break;
        }

        SignalTypes channelType = SignalTypes.NotSignal;
        ChannelTypes channelClassType = ChannelTypes.None;
        // AdditionalID holds a signal type in versions 1 and 2 and a channel class later; the
        // switch below turns an old signal type into a class.
        switch (m_CurrentVersion) {
            case 1:
            case 2:
                channelType = (SignalTypes)measId.AdditionalID;
                break;
            default:
                channelClassType = (ChannelTypes)measId.AdditionalID;
                break;
        }
          switch (channelType) {
              case SignalTypes.AstdLinearGraph:
                    channelClassType = ChannelTypes.Vibro;
                    break;
              case SignalTypes.AstdRPMGraph:
                    channelClassType = ChannelTypes.Tacho;
                    break;
              case SignalTypes.AstdStatisticGraph:
                    channelClassType = ChannelTypes.SAU;
                    break;
          }
          // Only Tacho and SAU points supply a parameter channel here; for any other class
          // parChannel stays null and is passed on unchanged.
          switch (channelClassType) {
              case ChannelTypes.Tacho:
                    IInspTachoPointData tachPoint = iData._FindTachoPoint((int)measId.PointNumber);
                    parChannel = tachPoint.TachoChannelData;
                    break;
              case ChannelTypes.SAU:
                    IInspSAUPointData sauPoint = iData._FindSAUPoint((int)measId.PointNumber);
                    parChannel = sauPoint.SAUChannelData;
                    break;
          }
        DateTime measTime = m_FileTimeConverter.FromFileTime(measId.MeasurementTimeUTC);
        FillUpParameterData(ref measId, ref parData, measTime, parChannel);
      }
      // Band section: a BandType of -1 marks a calculated parameter on the channel signal, allowed
      // once per value type; a second one of the same type aborts the open.
      uint bandCnt = BitConverter.ToUInt32(abyMetaData, dataBegin); dataBegin += 4;
      for (uint iPointInsp = 0; iPointInsp < bandCnt; iPointInsp++) {
        MeasurementID measId = ReadMeasurementID(abyMetaData, ref dataBegin);
        InspectionData iData = dInspections[measId.AdditionalGuid] as InspectionData;
        InspVibroPointData vPoint = iData._FindVibroPoint((int)measId.PointNumber) as InspVibroPointData;
        IVibroChannelData parChannel = vPoint._FindVibroChannel(measId.ChannelNumber);
        BandRawData bandData = ReadBandData(abyMetaData, ref dataBegin);

        DateTime measTime = m_FileTimeConverter.FromFileTime(measId.MeasurementTimeUTC);
        if (bandData.BandType == -1) {
            ICalcParameterData calcPar = null;
            if (parChannel.Signal.GetCalcParameter((ValueTypes)bandData.ValueType) != null) {
                throw new Astd3DataFileException(ResourceLoaderStr.GetString("IncorrectData"));
            }
            calcPar = parChannel.Signal.CreateCalcParameter((ValueTypes)bandData.ValueType);
            FillUpCalcParameterData(ref measId, ref bandData, measTime, calcPar);
        }
        else {
            IBandData band = null;
            // Relative and dynamic bands are both created as relative bands; an unrecognised band
            // type aborts the open.
            switch ((BandTypes)bandData.BandType) {
                case BandTypes.UserBand:
                    band = (parChannel.Signal as Signal)._CreateNewBand(bandData.BandID);
                    break;
                case BandTypes.RelativeBand:
                case BandTypes.DynamicBand:
                    band = (parChannel.Signal as Signal)._CreateNewRelativeBand(bandData.BandID);
                    break;
                case BandTypes.RemainderBand:
                    band = (parChannel.Signal as Signal)._CreateNewRemainderBand(bandData.BandID);
                    break;
                default:
                    throw new Astd3DataFileException(ResourceLoaderStr.GetString("IncorrectData"));
            }
            FillUpBandData(ref measId, ref bandData, measTime, band);
        }
      }
      // Once all sections are read, modify flags are reset; the second flag is true only when the
      // file was opened read-write.
      bool isModifyLoadedData = (openMode == E_ASTD3_FILE_OPEN_MODE.E_ASTD3_FILE_OPEN_READ_WRITE);
      foreach (IInspectionData iData in m_Inspections) {
          (iData as InspectionData).SetModifyFags(false, isModifyLoadedData);
      }

      // The base class runs its post-open step only after the whole metadata block has been
      // parsed.
      base.OnAfterOpen(openMode);
    }

  }
}
