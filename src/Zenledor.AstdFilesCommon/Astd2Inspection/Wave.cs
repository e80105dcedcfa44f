/*
 * Exposes one waveform channel of an inspection file as a read-only IWave. The constructor looks
 * up the raw wave record once, using the channel map's WaveIdx, and the getters then read from
 * that cached record. Properties, synchro waves and data are built anew on each access. Setters
 * and AddReferenceToSynchroWave throw, so callers can read a wave through this class but not
 * change it.
 */
using System;
using Zenledor.AstdFilesCommon.Raw;
using Zenledor.AstdFilesCommon.Astd2Inspection.Map;
using Zenledor.AstdFilesCommon.Astd2Inspection.Raw;
using Zenledor.DomainObjects;

namespace Zenledor.AstdFilesCommon.Astd2Inspection
{
  #region Class Wave

  /// <summary>
  /// <para>Summary description for Wave. </para>
  /// </summary>
  internal sealed class Wave : Signal, IWave
  {

    #region fields

    IASTD2InspectionRaw m_Astd2InspectionRaw;
    IVibroChannelMap m_VibroChannelMap;
    IWaveRaw m_WaveRaw;

    #endregion

    #region Constructors

    internal Wave(IASTD2InspectionRaw astd2InspectionRaw, IVibroChannelMap vibroChannelMap) : base(astd2InspectionRaw, vibroChannelMap, SignalTypes.Waveform)
    {
      m_Astd2InspectionRaw = astd2InspectionRaw;
      m_VibroChannelMap = vibroChannelMap;

      // Looked up once here; every IWave getter below reads through this cached raw record.
      m_WaveRaw = m_Astd2InspectionRaw.WaveRaw(vibroChannelMap.WaveIdx);
    }

    #endregion

    #region IWave members

    DateTime IWave.MeasurementTime
    {
      get
      {
        return m_WaveRaw.PointRaw.MeasureTime;
      }
      set
      {
        throw new Astd2InspectionFileException("ErrorNotImplemented");
      }
    }


    WaveProperties IWave.Properties
    {
      get
      {
        WaveProperties properties = new WaveProperties();

        // A new Guid on every read, so two reads of Properties give different identifiers for the
        // same wave.
        properties.Identifier = Guid.NewGuid();
        properties.AverageAttenuation = m_WaveRaw.Attenuation;
        properties.AverageNumber = (int)m_WaveRaw.AverageNumber;
        properties.AverageSyncType = (SyncTypes)m_WaveRaw.AverageSyncType;
        properties.AverageType = (AverageTypes)m_WaveRaw.AverageType;
        // DataSize and DataType are set to Float without consulting the raw record.
        properties.DataSize = DataSizes.Float;
        properties.DataType = DataTypes.Float;
        properties.HighFrequency = m_WaveRaw.MaxWaveFreq;
        properties.OrderNumer = -1;
        properties.ParameterValueType = ValueTypes.DataWaveform;
        properties.Samples = (int)m_WaveRaw.WaveSamples;
        properties.SignalType = SignalTypes.Waveform;
        properties.UnitType = m_WaveRaw.MeasureUnitType;

        return properties;
      }
      set
      {
        throw new Astd2InspectionFileException("ErrorNotImplemented");
      }
    }

    float IWave.MinValue
    {
      get
      {
        return m_WaveRaw.MinValueConf;
      }
      set
      {
        throw new Astd2InspectionFileException("ErrorNotImplemented");
      }
    }

    float IWave.MaxValue
    {
      get
      {
        return m_WaveRaw.MaxValueConf;
      }
      set
      {
        throw new Astd2InspectionFileException("ErrorNotImplemented");
      }
    }

    ISynchroWave[] IWave.SynchroWaves
    {
      get
      {
        // One entry per synchronous data set that the raw wave reports; with zero sets the result
        // is an empty array, not null.
        ISynchroWave[] synchroWaves = new ISynchroWave[m_WaveRaw.SincDataSets];

        // Each SynchroWave gets the raw file, the point number and ID of set i, and this wave's
        // maximum frequency.
        for (ushort i = 0; i < synchroWaves.Length; i++)
        {
          synchroWaves[i] = new SynchroWave(m_Astd2InspectionRaw, m_WaveRaw.SincDataSetPointNum(i), m_WaveRaw.SincDataSetID(i),
            m_WaveRaw.MaxWaveFreq);
        }

        return synchroWaves;
      }
    }

    IWaveData IWave.Data
    {
      get
      {
        // Builds a new WaveData on each read, sharing the same raw file, channel map and cached
        // raw wave.
        return new WaveData(m_Astd2InspectionRaw, m_VibroChannelMap, m_WaveRaw);
      }
    }

    public ValidityDataTypes Validity
    {
      get
      {
        return m_WaveRaw.PointRaw.DataValidity;
      }
      set
      {
        throw new Astd2InspectionFileException("ErrorNotImplemented");
      }
    }

    void IWave.AddReferenceToSynchroWave(ISynchroWave synchroWave)
    {
      throw new Astd2InspectionFileException("ErrorNotImplemented");
    }

    #endregion
  }

  #endregion
}
