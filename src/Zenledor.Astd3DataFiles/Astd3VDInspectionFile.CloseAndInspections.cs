/*
 * Builds the metadata block of an inspection file when it is closed in a write mode, and keeps the
 * list of inspections that block is built from. OnBeforeClose calls the base first, then drops
 * unreferenced synchro waves. It counts points, waves, envelopes, parameters and bands, then
 * writes each section as its count followed by its records, stores the bytes in m_File.MetaData
 * and writes the section info last. The shared m_Inspections array grows one element per
 * _CreateNewInspection call, receives synchro-wave deletions through OnDeleteSynchroWave and is
 * emptied by OnAfterClose. DumpTXT opens a Windows-1251 text file and hands it to another DumpTXT
 * overload.
 */
using System;
using System.Linq;
using System.Text;
using System.Runtime.InteropServices;
using System.IO;
using Zenledor.DomainObjects;

using Zenledor.AstdFilesCommon;
using Astd3DataFileLib;


namespace Zenledor.Astd3DataFiles
{
  public sealed partial class Astd3VDInspectionFile :
      Astd3InspectionRouteFilesBase
  {
    #region Background

    /// <summary>
    /// Serializes every inspection into one memory stream in a fixed order: format version,
    /// inspection records, point records, wave records, envelope records, parameter records, then
    /// band records. Each section starts with a count that is computed before any record is
    /// written.
    /// </summary>
    protected override void OnBeforeClose()
    {
      base.OnBeforeClose();

      // A file opened for reading writes nothing, but the base close step above has already run.
      if (m_OpenMode == E_ASTD3_FILE_OPEN_MODE.E_ASTD3_FILE_OPEN_READ)
        return;

      // Runs before any raw data object is built, so m_WaveInfoList and m_SynchroWaveInfoList are
      // already pruned when they are passed to the wave and envelope constructors below.
      RemoveUnreferencedSynchroWaves();

      var metaDataStream = new Astd3MemoryStream(CodePage);

      // VDE files version to write

      metaDataStream.Write(BitConverter.GetBytes(2));

      // Number of inspections

      var numberOfInspections = (uint)m_Inspections.Length;

      // These counts must equal the records the later loops write, because a reader has only the
      // count to know where a section ends. For example, one inspection with two vibro points, one
      // tacho point and one SAU point gives 4 inspection points and 2 parameters.
      uint numberOfInspectionPoints = 0;
      uint numberOfVibroChannelWaves = 0;
      uint numberOfVibroChannelEnvelopes = 0;
      uint numberOfParameters = 0;
      uint numberOfBands = 0;

      // Calculate sizes

      foreach (var inspection in m_Inspections)
      {
        foreach (var vibroPoint in inspection.VibroPoints)
          foreach (var vibroChannel in vibroPoint.VibroChannels)
          {
            // A signal that is neither WAVE nor ENVELOPE is counted in neither section and gets no
            // measurement record, yet its bands and calculated parameters are still counted below.
            if (vibroChannel.Signal.SignalType == SignalTypes.WAVE)
              numberOfVibroChannelWaves++;

            else if (vibroChannel.Signal.SignalType == SignalTypes.ENVELOPE)
              numberOfVibroChannelEnvelopes++;

            // Bands and calculated parameters share one counter because both are written as band
            // records in the last section. A channel with 2 bands and 3 calculated parameters adds
            // 5.
            numberOfBands +=
                (uint)vibroChannel.Signal.Bands.Length;

            numberOfBands +=
                (uint)vibroChannel.Signal.CalcParameters.Length;
          }

        // Each tacho and each SAU point yields exactly one parameter record.
        numberOfParameters +=
            (uint)(inspection.TachoPoints.Length +
            inspection.SAUPoints.Length);

        numberOfInspectionPoints +=
            (uint)(inspection.TachoPoints.Length +
            inspection.SAUPoints.Length +
            inspection.VibroPoints.Length);
      }

      // Write inspection info

      metaDataStream.Write(BitConverter.GetBytes(numberOfInspections));

      // Each inspection record holds the begin and end times as file time, the 16-byte inspection
      // Guid, the machine ID and the regime as an int. Times go through m_FileTimeConverter, the
      // same object that decides the file type reported by Astd3DataFileType.
      foreach (var inspection in m_Inspections)
      {
        metaDataStream.
            Write(BitConverter.GetBytes(
            m_FileTimeConverter.ToFileTime(inspection.BeginInspectionTime)));

        metaDataStream.
            Write(BitConverter.GetBytes(
            m_FileTimeConverter.ToFileTime(inspection.EndInspectionTime)));

        metaDataStream.Write(inspection.InspectionID.ToByteArray());

        metaDataStream.Write(BitConverter.GetBytes(inspection.MachineID));

        metaDataStream.Write(BitConverter.GetBytes(
            (int)inspection.MachineRegimeType));
      }

      metaDataStream.Write(BitConverter.GetBytes(numberOfInspectionPoints));

      // Point records are grouped by inspection, with vibro points first, then tacho, then SAU.
      // Each record repeats its inspection's Guid, which links it back to the inspection record.
      foreach (var inspection in m_Inspections)
      {
        foreach (var vibroPoint in inspection.VibroPoints)
        {
          metaDataStream.
              Write(vibroPoint.MachinePoint.Identifier.ToByteArray());

          metaDataStream.
              Write(BitConverter.GetBytes(
              vibroPoint.MachinePoint.OrderNumer));

          metaDataStream.
              Write(inspection.InspectionID.ToByteArray());

          metaDataStream.
              Write(BitConverter.GetBytes(
              m_FileTimeConverter.ToFileTime(vibroPoint.MeasurementTime)));

          metaDataStream.
              Write(BitConverter.GetBytes((int)ChannelTypes.Vibro));

          // Every point record carries exactly six direction slots and six angle slots, and new
          // int[6] already fills them with zero.
          ChannelParameters channelDirs = new ChannelParameters();

          channelDirs.numberSyncroChannels = 0;
          channelDirs.channelAngles = new int[6];
          channelDirs.channelDirections = new int[6];
          channelDirs.channelAngles.Initialize();
          channelDirs.channelDirections.Initialize();

          // OrderNumer is treated as 1-based, so a channel with OrderNumer 1 fills slot 0. A value
          // outside 1..6 throws IndexOutOfRangeException, a repeated OrderNumer overwrites the
          // earlier channel, and slots with no channel stay 0.
          foreach (var channel in vibroPoint.VibroChannels)
          {
            channelDirs.channelDirections[
                channel.Properties.OrderNumer - 1] =
                (int)channel.Properties.Direction;

            channelDirs.channelAngles[
                channel.Properties.OrderNumer - 1] =
                channel.Properties.Angle;
          }

          // All six directions are written before all six angles, so this part of a record is
          // always 12 ints whatever the channel count.
          for (int i = 0; i < channelDirs.channelDirections.Length; i++)
          {
            metaDataStream.
                Write(BitConverter.GetBytes(
                channelDirs.channelDirections[i]));
          }

          for (int i = 0; i < channelDirs.channelAngles.Length; i++)
          {
            metaDataStream.
                Write(BitConverter.GetBytes(
                channelDirs.channelAngles[i]));
          }

          metaDataStream.
              Write(BitConverter.GetBytes(
              vibroPoint.MachinePoint.Number));

          metaDataStream.
              WriteStr(
              vibroPoint.ModelPoint.Name);
        }

        // Tacho points have no channel list, so they use the same record layout with a fixed
        // direction of 12 and angle 0 in slot 0 and zeros elsewhere.
        foreach (var tachoPoint in inspection.TachoPoints)
        {
          metaDataStream.
              Write(tachoPoint.MachinePoint.Identifier.ToByteArray());

          metaDataStream.
              Write(BitConverter.GetBytes(
              tachoPoint.MachinePoint.OrderNumer));

          metaDataStream.
              Write(inspection.InspectionID.ToByteArray());

          metaDataStream.
              Write(BitConverter.GetBytes(
              m_FileTimeConverter.ToFileTime(tachoPoint.MeasurementTime)));

          metaDataStream.
              Write(BitConverter.GetBytes((int)ChannelTypes.Tacho));

          ChannelParameters channelDirs = new ChannelParameters();

          channelDirs.numberSyncroChannels = 0;
          channelDirs.channelAngles = new int[6];
          channelDirs.channelDirections = new int[6];
          channelDirs.channelAngles.Initialize();
          channelDirs.channelDirections.Initialize();
          channelDirs.channelDirections[0] = 12;
          channelDirs.channelAngles[0] = 0;

          for (int i = 0; i < channelDirs.channelDirections.Length; i++)
          {
            metaDataStream.
                Write(BitConverter.GetBytes(
                channelDirs.channelDirections[i]));
          }

          for (int i = 0; i < channelDirs.channelAngles.Length; i++)
          {
            metaDataStream.
                Write(BitConverter.GetBytes(
                channelDirs.channelAngles[i]));
          }

          metaDataStream.
              Write(BitConverter.GetBytes(
              tachoPoint.MachinePoint.Number));

          metaDataStream.
              WriteStr(
              tachoPoint.ModelPoint.Name);
        }

        // SAU point records match the tacho layout exactly; only the channel type written differs.
        foreach (var sauPoint in inspection.SAUPoints)
        {
          metaDataStream.
              Write(sauPoint.MachinePoint.Identifier.ToByteArray());

          metaDataStream.
              Write(BitConverter.GetBytes(
              sauPoint.MachinePoint.OrderNumer));

          metaDataStream.
              Write(inspection.InspectionID.ToByteArray());

          metaDataStream.
              Write(BitConverter.GetBytes(
              m_FileTimeConverter.ToFileTime(sauPoint.MeasurementTime)));

          metaDataStream.
              Write(BitConverter.GetBytes((int)ChannelTypes.SAU));

          ChannelParameters channelDirs = new ChannelParameters();

          channelDirs.numberSyncroChannels = 0;
          channelDirs.channelAngles = new int[6];
          channelDirs.channelDirections = new int[6];
          channelDirs.channelAngles.Initialize();
          channelDirs.channelDirections.Initialize();
          channelDirs.channelDirections[0] = 12;
          channelDirs.channelAngles[0] = 0;

          for (int i = 0; i < channelDirs.channelDirections.Length; i++)
          {
            metaDataStream.
                Write(BitConverter.GetBytes(
                channelDirs.channelDirections[i]));
          }

          for (int i = 0; i < channelDirs.channelAngles.Length; i++)
          {
            metaDataStream.
                Write(BitConverter.GetBytes(
                channelDirs.channelAngles[i]));
          }

          metaDataStream.
              Write(BitConverter.GetBytes(
              sauPoint.MachinePoint.Number));

          metaDataStream.
              WriteStr(
              sauPoint.ModelPoint.Name);
        }
      }

      // Write measurements info

      metaDataStream.Write(BitConverter.GetBytes(numberOfVibroChannelWaves));

      // These loops visit channels in the same order and with the same WAVE test as the counting
      // pass, which keeps the record count equal to numberOfVibroChannelWaves.
      foreach (var inspection in m_Inspections)
      {
        foreach (var vibroPoint in inspection.VibroPoints)
        {
          foreach (var channel in vibroPoint.VibroChannels)
          {
            if (channel.Signal.SignalType == SignalTypes.WAVE)
            {
              // Signal is cast to IWave because SignalType is WAVE here. OrderNumer is narrowed to
              // short and the point Number to uint, and the signal's own measurement time is used
              // rather than the point's.
              var measurementID =
                  new MeasurementID(

                  (short)channel.Properties.OrderNumer,
                  (uint)vibroPoint.MachinePoint.Number,
                  (uint)ChannelTypes.Vibro,
                  inspection.InspectionID,

                  m_FileTimeConverter.ToFileTime(((IWave)channel.Signal).MeasurementTime),
                  (short)channel.Properties.SyncroId,
                  ((IWave)channel.Signal).Validity);

              // The wave payload is built from the channel and the pruned wave info lists.
              var vibroChannelData =
                  new VibroChannelRawDataWave(

                  channel,
                  m_WaveInfoList,
                  m_SynchroWaveInfoList);

              // Each measurement record is its ID followed directly by its payload, so the two
              // writes must stay in this order.
              WriteMeasurementID(metaDataStream, ref measurementID);

              WriteVibroChannelData(metaDataStream, ref vibroChannelData);
            }
          }
        }
      }

      metaDataStream.Write(
          BitConverter.GetBytes(numberOfVibroChannelEnvelopes));

      foreach (var inspection in m_Inspections)
      {
        foreach (var vibroPoint in inspection.VibroPoints)
        {
          foreach (var channel in vibroPoint.VibroChannels)
          {
            if (channel.Signal.SignalType == SignalTypes.ENVELOPE)
            {
              // Same as the wave section, but only for ENVELOPE signals, which are read through
              // IEnvelope.
              var measurementID =
                  new MeasurementID(

                  (short)channel.Properties.OrderNumer,
                  (uint)vibroPoint.MachinePoint.Number,
                  (uint)ChannelTypes.Vibro,
                  inspection.InspectionID,

                  m_FileTimeConverter.ToFileTime(((IEnvelope)channel.Signal).MeasurementTime),
                  (short)channel.Properties.SyncroId,
                  ((IEnvelope)channel.Signal).Validity);

              var vibroChannelData =
                  new VibroChannelRawDataEnvelope(

                  channel,
                  m_WaveInfoList,
                  m_SynchroWaveInfoList);

              WriteMeasurementID(metaDataStream, ref measurementID);

              WriteVibroChannelData(metaDataStream, ref vibroChannelData);
            }
          }
        }
      }

      metaDataStream.Write(
          BitConverter.GetBytes(numberOfParameters));

      foreach (var inspection in m_Inspections)
      {
        foreach (var tachoPoint in inspection.TachoPoints)
        {
          IParameterChannelData channel = tachoPoint.TachoChannelData;

          // Parameter records pass 0 - 1, that is -1, as the synchro id, where vibro records pass
          // the channel's SyncroId.
          var measurementID =
              new MeasurementID(

              (short)channel.Properties.OrderNumer,
              (uint)tachoPoint.MachinePoint.Number,
              (uint)ChannelTypes.Tacho,
              inspection.InspectionID,

              m_FileTimeConverter.ToFileTime(channel.MeasurementTime),
              0 - 1,
              channel.Validity);

          // One parameter payload is built for each tacho point.
          var parameterData =
              new ParameterRawData(channel);

          WriteMeasurementID(metaDataStream, ref measurementID);

          WriteParameterData(metaDataStream, ref parameterData);
        }

        foreach (var sauPoint in inspection.SAUPoints)
        {
          // SAU points produce the same record shape as tacho points, differing only in channel
          // type and channel data source.
          IParameterChannelData channel = sauPoint.SAUChannelData;

          var measurementID =
              new MeasurementID(

              (short)channel.Properties.OrderNumer,
              (uint)sauPoint.MachinePoint.Number,
              (uint)ChannelTypes.SAU,
              inspection.InspectionID,

              m_FileTimeConverter.ToFileTime(channel.MeasurementTime),
              0 - 1,
              channel.Validity);

          var parameterData =
              new ParameterRawData(channel);

          WriteMeasurementID(metaDataStream, ref measurementID);

          WriteParameterData(metaDataStream, ref parameterData);
        }
      }

      // For each vibro channel, the band section writes its calculated parameters first and then
      // its bands, and both kinds are written as BandRawData.
      metaDataStream.Write(BitConverter.GetBytes(numberOfBands));

      foreach (var inspection in m_Inspections)
      {
        foreach (var vibroPoint in inspection.VibroPoints)
        {
          foreach (var channel in vibroPoint.VibroChannels)
          {
            // dt stays s_InitTime for any signal type other than wave or envelope, so that
            // channel's band records carry that fixed time.
            DateTime dt = s_InitTime;

            switch (channel.Signal.SignalType)
            {
              case SignalTypes.WAVE:
                dt = ((IWave)channel.Signal).MeasurementTime;
                break;

              case SignalTypes.ENVELOPE:
                dt = ((IEnvelope)channel.Signal).MeasurementTime;
                break;
            }

            // Every record here uses the channel's signal time, not a per-parameter time, with
            // validity taken from each parameter.
            foreach (var calcParameter in channel.Signal.CalcParameters)
            {
              var measurementID =
                  new MeasurementID(

                  (short)channel.Properties.OrderNumer,
                  (uint)vibroPoint.MachinePoint.Number,
                  (uint)ChannelTypes.Vibro,
                  inspection.InspectionID,

                  m_FileTimeConverter.ToFileTime(dt),
                  (short)channel.Properties.SyncroId,
                  calcParameter.Validity);

              var bandData =
                  new BandRawData(calcParameter);

              WriteMeasurementID(metaDataStream, ref measurementID);

              WriteBandData(metaDataStream, ref bandData);
            }

            // Band records use the same ID fields as calculated parameter records and take
            // validity from each band.
            foreach (var band in channel.Signal.Bands)
            {
              var measurementID =
                  new MeasurementID(

                  (short)channel.Properties.OrderNumer,
                  (uint)vibroPoint.MachinePoint.Number,
                  (uint)ChannelTypes.Vibro,
                  inspection.InspectionID,

                  m_FileTimeConverter.ToFileTime(dt),
                  (short)channel.Properties.SyncroId,
                  band.Validity);

              var bandData =
                  new BandRawData(band);

              WriteMeasurementID(metaDataStream, ref measurementID);

              WriteBandData(metaDataStream, ref bandData);
            }
          }
        }
      }

      // Write info about meta data

      m_File.MetaData = metaDataStream.ToArray();

      // Last write section info

      WriteDataSectionInfo();
    }

    /// <summary>
    /// The array is reset to empty rather than null, so Inspections and the loops over it still
    /// work after close.
    /// </summary>
    protected override void OnAfterClose()
    {
      m_Inspections = new IInspectionData[0];

      base.OnAfterClose();
    }

    #endregion

    #region Public

    #region Methods that are not interface members

    /// <summary>
    /// Each call copies the array into one a single element longer. A length of 2 becomes 3 and the
    /// new inspection goes into index 2, so n calls cost O(n²) copying. Repeated Guids are not
    /// rejected, and this path skips the open-mode check made in CreateNewInspection.
    /// </summary>
    internal IInspectionData _CreateNewInspection(Guid inspectionID)
    {
      int newInspLength = m_Inspections.Length + 1;

      Array.Resize(ref m_Inspections, newInspLength);

      var inspection = new InspectionData(this, inspectionID);

      m_Inspections[newInspLength - 1] = inspection;

      return inspection;
    }

    /// <summary>
    /// Each element is cast with as. Elements added by _CreateNewInspection are InspectionData, but
    /// any other element would become null and throw NullReferenceException.
    /// </summary>
    internal override void OnDeleteSynchroWave(int index)
    {
      foreach (var insp in m_Inspections)
      {
        (insp as InspectionData).OnDeleteSynchroWave(index);
      }
    }

    #endregion

    #region IMonitoringRawDataFile implementation

    /// <summary>
    /// The casts to object force a reference comparison, so any converter instance other than
    /// m_UtcTimeConverter selects the local-time file type.
    /// </summary>
    override protected byte[] Astd3DataFileType
    {
      get
      {
        return (object)m_FileTimeConverter != (object)m_UtcTimeConverter
            ? CheckFileTypeBase.VDELocalTimeInspection
            : CheckFileTypeBase.VDEUtcInspection;
      }
    }

    /// <summary>
    /// Returns the live array, not a copy. _CreateNewInspection replaces it through Array.Resize,
    /// so a reference held by a caller does not show inspections added later.
    /// </summary>
    public IInspectionData[] Inspections
    {
      get { return m_Inspections; }
    }

    /// <summary>
    /// Only the two create modes may add inspections; every other mode throws NotSupportedException
    /// before the array changes.
    /// </summary>
    public IInspectionData CreateNewInspection(Guid inspectionID)
    {
      if (
          m_OpenMode != E_ASTD3_FILE_OPEN_MODE.E_ASTD3_FILE_OPEN_CREATE &&
          m_OpenMode != E_ASTD3_FILE_OPEN_MODE.E_ASTD3_FILE_OPEN_CREATE_ALWAYS)
      {
        throw new NotSupportedException();
      }

      return _CreateNewInspection(inspectionID);
    }

    /// <summary>
    /// The destination is overwritten, not appended to. The finally block closes the writer whether
    /// the overload returns or throws, and if the StreamWriter constructor throws, the handle stays
    /// null and nothing is closed.
    /// </summary>
    public bool DumpTXT(string destination, DUMP_MODE mode, out string errMsg)
    {
      StreamWriter fileDumpHandle = null;

      try
      {
        fileDumpHandle = new StreamWriter(destination, false, Encoding.GetEncoding(1251));
        return DumpTXT(fileDumpHandle, mode, out errMsg);
      }
      finally
      {
        if (fileDumpHandle != null)
        {
          fileDumpHandle.Close();
          fileDumpHandle.Dispose();
        }
      }
    }
    #endregion

    #endregion
  }
}
