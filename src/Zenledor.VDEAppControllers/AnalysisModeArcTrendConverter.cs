/*
 * Turns trend families fetched through IAnalysisMode into TrendsFamilyDO objects, then answers
 * window, slice and presence queries from the same cached data. Each public fetch method asks for
 * a family over the full time range and passes it to ConvertFamilyDO. ConvertFamilyDO stores the
 * family in m_FamilyDataDO, rebuilds the identifier maps and computes per-parameter min/max plus
 * the overall first and last time. GetArcTrendsData, GetArcTrendsRawData, GetArcTrendDataPresence
 * and GetArcTrendSlices read only that stored family, so a fetch must come first and each new
 * fetch replaces what they see. Samples are found by walking m_FamilyDataDO.Data rows in ascending
 * TimeStamp order and mapping each row's value positions to handler indexes.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Zenledor.VDEConnectivity;
using Zenledor.VDEFacade;
using Zenledor.DomainObjects;
using Zenledor.VDECommon;

namespace Zenledor.VDEAppControllers
{
  internal class AnalysisModeArcTrendConverter : IAnalysisModeArcTrends
  {
    #region Locals
    /// <summary>
    /// Family from the most recent conversion; every query method reads its Data rows and Handlers.
    /// </summary>
    private TrendsFamilyDataDO m_FamilyDataDO;
    private readonly IAnalysisMode m_AnalysisMode;
    /// <summary>
    /// Parameter objects by identifier, rebuilt on each conversion; the query methods use ParamType
    /// from here to choose continuous or discrete handling.
    /// </summary>
    private readonly Dictionary<DataIdentifierDO, TrendParamBaseDO> m_Trends;
    /// <summary>
    /// Handler position in m_FamilyDataDO.Handlers for each continuous parameter; these are the
    /// numbers that rows list in their Indexes.
    /// </summary>
    private readonly Dictionary<DataIdentifierDO, int> m_TrendIndexes;
    /// <summary>
    /// Consulted by GetTrendIndex and GetDiscreteTrendData when an identifier is not in
    /// m_TrendIndexes; ConvertFamilyDO only clears it.
    /// </summary>
    private readonly Dictionary<DataIdentifierDO, int> m_DiscreteTrendIndexes;
    #endregion

    #region Internal classes
    /// <summary>
    /// Parallel arrays for one handler: Times[i] is the timestamp of Values[i].
    /// </summary>
    private class TrendData
    {
      public DateTime[] Times;
      public float[] Values;
    }

    /// <summary>
    /// Makes the maps match identifiers by MachineId, PointId, ParameterId and ChannelId rather
    /// than by reference; the hash is taken from the identifier's own GetHashCode.
    /// </summary>
    private class DataIdentifierDOComparer : IEqualityComparer<DataIdentifierDO>
    {
      public virtual bool Equals(DataIdentifierDO x, DataIdentifierDO y)
      {
        if (ReferenceEquals(x, y)) return true;
        if ((object)x == null || (object)y == null) return false;
        return x.MachineId == y.MachineId && x.PointId == y.PointId && x.ParameterId == y.ParameterId && x.ChannelId == y.ChannelId;
      }

      public virtual int GetHashCode(DataIdentifierDO obj)
      {
        return obj.GetHashCode();
      }
    }
    #endregion

    #region Service methods
    private Guid ChangeGuid(Guid guid)
    {
      byte[] tmp = guid.ToByteArray();
      for (int i = 0; i < tmp.Length; i++)
      {
        tmp[i]++;
      }
      return new Guid(tmp);
    }
    #endregion

    #region Constructors
    /// <summary>
    /// The three maps start empty and all use the field-by-field identifier comparison.
    /// </summary>
    public AnalysisModeArcTrendConverter(IAnalysisMode analysisMode)
    {
      this.m_AnalysisMode = analysisMode;
      this.m_Trends = new Dictionary<DataIdentifierDO, TrendParamBaseDO>(new DataIdentifierDOComparer());
      this.m_TrendIndexes = new Dictionary<DataIdentifierDO, int>(new DataIdentifierDOComparer());
      this.m_DiscreteTrendIndexes = new Dictionary<DataIdentifierDO, int>(new DataIdentifierDOComparer());
    }
    #endregion

    #region Converting methods
    private TrendsFamilyDO ConvertFamilyDO(TrendsFamilyDataDO familyDataDO)
    {
      // Cleared so identifiers from the previous family cannot resolve to handler indexes of this
      // one.
      this.m_Trends.Clear();
      this.m_TrendIndexes.Clear();
      this.m_DiscreteTrendIndexes.Clear();
      // Must be set before the loop, because CreateTrendParamBaseDO computes statistics by reading
      // the family through this field.
      this.m_FamilyDataDO = familyDataDO;
      TrendsFamilyDO trendFamilyDO = new TrendsFamilyDO();
      trendFamilyDO.Parameters = new List<TrendParamBaseDO>();
      trendFamilyDO.TrendStatistics = new TrendStatisticsDO();
      // Sentinels: the first timestamp seen replaces both. With no samples at all they stay at
      // MaxValue and MinValue.
      trendFamilyDO.TrendStatistics.FirstTime = DateTime.MaxValue;
      trendFamilyDO.TrendStatistics.LastTime = DateTime.MinValue;
      trendFamilyDO.TrendStatistics.TrendMinMaxes = new Dictionary<DataIdentifierDO, TrendMinMax>(familyDataDO.Handlers.Count);
      trendFamilyDO.MachineId = familyDataDO.MachineId;
      trendFamilyDO.FamilyId = familyDataDO.FamilyId;
      trendFamilyDO.SubFamilyId = familyDataDO.SubFamilyId;

      // Each handler becomes a continuous (TND) parameter whose handler index is its position i.
      for (int i = 0; i < familyDataDO.Handlers.Count; i++)
      {
        trendFamilyDO.Parameters.Add(CreateTrendParamBaseDO(familyDataDO, i, trendFamilyDO.TrendStatistics, ParameterTypes.TND));
      }

      trendFamilyDO.ShaftCentralLine = familyDataDO.ShaftCentralLine;
      return trendFamilyDO;
    }

    /// <summary>
    /// Copies the identifier, properties, region and signal type of handler tndIndex, adds its
    /// statistics and registers it in both maps. A second handler with the same four ids makes one
    /// of the Add calls throw ArgumentException.
    /// </summary>
    private TrendParamBaseDO CreateTrendParamBaseDO(TrendsFamilyDataDO dataDO, int tndIndex, TrendStatisticsDO trendStatisticsDO, ParameterTypes parameterType)
    {
      TrendParamBaseDO trendParamBaseDO = null;
      switch (parameterType)
      {
        case ParameterTypes.TND:
          ContinuousTrendParamDO continuousTrendParamDO = new ContinuousTrendParamDO();
          trendParamBaseDO = continuousTrendParamDO;
          continuousTrendParamDO.DIdentifier = dataDO.Handlers[tndIndex].DIdentifier;
          continuousTrendParamDO.ParamProps = dataDO.Handlers[tndIndex].Parameter;
          continuousTrendParamDO.ParamRegion = dataDO.Handlers[tndIndex].ParamRegion;
          continuousTrendParamDO.SignalType = dataDO.Handlers[tndIndex].SignalType;

          FillContinuousStatisticsDO(tndIndex, trendStatisticsDO);
          m_TrendIndexes.Add(trendParamBaseDO.DIdentifier, tndIndex);
          break;
      }
      m_Trends.Add(trendParamBaseDO.DIdentifier, trendParamBaseDO);
      return trendParamBaseDO;
    }
    #endregion

    #region Methods for working with trends
    /// <summary>
    /// Expanded lookup: the result can include one sample before beginTime and one at or after
    /// endTime.
    /// </summary>
    private TrendData GetTrendValues(int tndIndex, DateTime beginTime, DateTime endTime)
    {
      return GetTrendValues(tndIndex, beginTime, endTime, true);
    }

    /// <summary>
    /// Rows must be in ascending TimeStamp order. With expand, the window is widened to the last
    /// sample before beginTime and the first sample at or after endTime. Without expand, only
    /// samples inside [beginTime, endTime] are kept. Example with timestamps 10, 20, 30, 40 and a
    /// window of 15 to 25: expand gives 10, 20, 30, and no expand gives 20.
    /// </summary>
    private TrendData GetTrendValues(int tndIndex, DateTime beginTime, DateTime endTime, bool expand)
    {
      List<DateTime> m_TimeValues = new List<DateTime>(m_FamilyDataDO.Data.Count);
      List<float> m_TrendValues = new List<float>(m_FamilyDataDO.Data.Count);

      int i = 0;
      // Finds the start row. If every row is earlier than beginTime, i ends at Count and nothing
      // is collected.
      for (; i < m_FamilyDataDO.Data.Count; i++)
      {
        DateTime tmpDateTime = m_FamilyDataDO.Data[i].TimeStamp;

        if (expand)
        {
          if (tmpDateTime == beginTime)
          {
            break;
          }
          else if (tmpDateTime > beginTime)
          {
            // Steps back so the sample just before beginTime is kept, except when the very first
            // row is already later.
            if (i > 0)
            {
              i--;
            }
            break;
          }
        }
        else
        {
          if (tmpDateTime >= beginTime)
          {
            break;
          }
        }
      }

      bool loopControl = false;

      // In expand mode, the row that sets loopControl is still processed, so the first sample at
      // or after endTime is included.
      for (int j = i; j < m_FamilyDataDO.Data.Count && !loopControl; j++)
      {
        TrendDataDO trendDataDO = m_FamilyDataDO.Data[j];
        if (expand)
        {
          if (trendDataDO.TimeStamp >= endTime)
          {
            loopControl = true;
          }
        }
        else
        {
          if (trendDataDO.TimeStamp > endTime)
          {
            break;
          }
        }

        // When a row has Indexes, Indexes[k] names the handler of Values[k]; otherwise position k
        // is the handler index itself. Rows without this handler add nothing, so the result can
        // hold fewer samples than there are rows.
        for (int k = 0; k < trendDataDO.Values.Count; k++)
        {
          int index = k;
          if (trendDataDO.Indexes != null)
          {
            index = trendDataDO.Indexes[k];
          }
          if (index == tndIndex)
          {
            m_TimeValues.Add(trendDataDO.TimeStamp);
            m_TrendValues.Add(trendDataDO.Values[k]);
            break;
          }
        }
      }

      TrendData trendData = new TrendData();
      trendData.Times = m_TimeValues.ToArray();
      trendData.Values = m_TrendValues.ToArray();

      return trendData;
    }

    /// <summary>
    /// An empty series leaves trendMinMax as freshly constructed. Otherwise Min starts at
    /// double.MaxValue and Max at the most negative double, so the first value replaces both. For
    /// values 3, 1, 4 this gives Min 1 and Max 4.
    /// </summary>
    private void GetTrendMinMax(TrendData trendData, out TrendMinMax trendMinMax)
    {
      trendMinMax = new TrendMinMax();
      if (trendData.Values.Length <= 0)
      {
        return;
      }

      trendMinMax.Min = double.MaxValue;
      trendMinMax.Max = double.MinValue;

      foreach (float val in trendData.Values)
      {
        float dVal = (float)val;
        if (trendMinMax.Min > dVal)
        {
          trendMinMax.Min = dVal;
        }

        if (trendMinMax.Max < dVal)
        {
          trendMinMax.Max = dVal;
        }
      }
    }

    /// <summary>
    /// Continuous indexes win. An identifier absent from both maps makes the discrete indexer throw
    /// KeyNotFoundException.
    /// </summary>
    private int GetTrendIndex(DataIdentifierDO paramId)
    {
      int tndIndex;

      if (m_TrendIndexes.TryGetValue(paramId, out tndIndex))
      {
        return tndIndex;
      }

      return this.m_DiscreteTrendIndexes[paramId];
    }

    /// <summary>
    /// Scans the whole series, records its min/max under the handler's identifier, and widens the
    /// family's FirstTime/LastTime to cover every sample of this handler.
    /// </summary>
    private void FillContinuousStatisticsDO(int tndIndex, TrendStatisticsDO trendStatisticsDO)
    {
      TrendData trendData = GetTrendValues(tndIndex, DateTime.MinValue, DateTime.MaxValue);

      TrendMinMax trendMinMax;
      GetTrendMinMax(trendData, out trendMinMax);
      trendStatisticsDO.TrendMinMaxes.Add(m_FamilyDataDO.Handlers[tndIndex].DIdentifier, trendMinMax);

      if (trendData.Times.Length > 0)
      {
        foreach (DateTime timeVal in trendData.Times)
        {
          if (trendStatisticsDO.FirstTime > timeVal)
          {
            trendStatisticsDO.FirstTime = timeVal;
          }

          if (trendStatisticsDO.LastTime < timeVal)
          {
            trendStatisticsDO.LastTime = timeVal;
          }
        }
      }
    }

    private void FillDiscreteStatisticsDO(int tndIndex, TrendStatisticsDO trendStatisticsDO)
    {
      TrendData trendData = GetTrendValues(tndIndex, DateTime.MinValue, DateTime.MaxValue);

      if (trendData.Times.Length > 0)
      {
        foreach (DateTime timeVal in trendData.Times)
        {
          if (trendStatisticsDO.FirstTime > timeVal)
          {
            trendStatisticsDO.FirstTime = timeVal;
          }

          if (trendStatisticsDO.LastTime < timeVal)
          {
            trendStatisticsDO.LastTime = timeVal;
          }
        }
      }
    }
    #endregion

    #region IAnalysisModeArcTrends Members

    /// <summary>
    /// Every paramId must be in m_Trends from the last conversion, or the indexer throws. TND and
    /// DTD parameters get an entry; other types are left out of the result.
    /// </summary>
    public IDictionary<DataIdentifierDO, TrendDataBaseDO> GetArcTrendsData(IList<DataIdentifierDO> paramIds, DateTime beginDateTime, DateTime endDateTime, int pointCount, double shortPrognosisDepth, double longPrognosisDepth)
    {
      Dictionary<DataIdentifierDO, TrendDataBaseDO> dataDOs = new Dictionary<DataIdentifierDO, TrendDataBaseDO>(paramIds.Count);
      foreach (DataIdentifierDO paramId in paramIds)
      {
        switch (this.m_Trends[paramId].ParamType)
        {
          case ParameterTypes.TND:
            dataDOs.Add(paramId, GetContinuousTrendData(paramId, beginDateTime, endDateTime));
            break;
          case ParameterTypes.DTD:
            dataDOs.Add(paramId, GetDiscreteTrendData(paramId, beginDateTime, endDateTime));
            break;
          default:
            break;
        }

      }

      // Runs on the collected entries with the window bounds given as OLE Automation dates.
      TrendPrognosis.CalcPrognosis(dataDOs.Values, beginDateTime.ToOADate(), endDateTime.ToOADate(), shortPrognosisDepth, longPrognosisDepth);
      return dataDOs;
    }

    /// <summary>
    /// Uses the expanded window, so the arrays can reach one sample beyond each bound.
    /// </summary>
    private TrendDataBaseDO GetContinuousTrendData(DataIdentifierDO paramId, DateTime beginDateTime, DateTime endDateTime)
    {
      ContinuousTrendDataDO tdd = new ContinuousTrendDataDO();
      TrendData trendData = GetTrendValues(GetTrendIndex(paramId), beginDateTime, endDateTime);

      long[] time = new long[trendData.Values.Length];
      sbyte[] validities = new sbyte[trendData.Values.Length];
      sbyte[] states = new sbyte[trendData.Values.Length];
      for (int i = 0; i < trendData.Values.Length; i++)
      {
        // SpecifyKind only relabels the value as UTC without shifting it, and ToFileTimeUtc then
        // gives 100-nanosecond ticks since 1601-01-01 UTC.
        time[i] = DateTime.SpecifyKind(trendData.Times[i], DateTimeKind.Utc).ToFileTimeUtc();
        validities[i] = 0;
        states[i] = 2;
      }

      tdd.Times = time;
      tdd.Validities = validities;
      tdd.States = states;

      // All four properties refer to the same array, so changing elements through one of them
      // changes what the others show.
      tdd.FirstValues = trendData.Values;
      tdd.LastValues = tdd.FirstValues;
      tdd.MaxValues = tdd.FirstValues;
      tdd.MinValues = tdd.FirstValues;
      return tdd;
    }

    /// <summary>
    /// Uses the exact window [beginDateTime, endDateTime], unlike GetContinuousTrendData.
    /// </summary>
    private TrendRawDataBaseDO GetContinuousTrendRawData(DataIdentifierDO paramId, DateTime beginDateTime, DateTime endDateTime)
    {
      ContinuousTrendRawDataDO tdd = new ContinuousTrendRawDataDO();
      TrendData trendData = GetTrendValues(GetTrendIndex(paramId), beginDateTime, endDateTime, false);

      List<DateTime> times = new List<DateTime>(trendData.Values.Length);
      List<sbyte> validities = new List<sbyte>(trendData.Values.Length);

      for (int i = 0; i < trendData.Values.Length; i++)
      {
        times.Add(trendData.Times[i]);
        validities.Add(0);
      }

      tdd.Times = new long[times.Count];
      for (int i = 0; i < times.Count; i++)
      {
        tdd.Times[i] = DateTime.SpecifyKind(times[i], DateTimeKind.Utc).ToFileTimeUtc();
      }

      tdd.Validities = validities.ToArray();
      tdd.Values = trendData.Values;
      return tdd;
    }

    /// <summary>
    /// Reads the full history so that min/max cover all samples, then picks the window itself with
    /// the same expand rule as GetTrendValues.
    /// </summary>
    private TrendDataBaseDO GetDiscreteTrendData(DataIdentifierDO paramId, DateTime beginDateTime, DateTime endDateTime)
    {
      DiscreteTrendDataDO tdd = new DiscreteTrendDataDO();
      TrendData trendData = GetTrendValues(this.m_DiscreteTrendIndexes[paramId], DateTime.MinValue, DateTime.MaxValue);

      TrendMinMax trendMinMax;
      GetTrendMinMax(trendData, out trendMinMax);

      DiscreteTrendParamDO trendParamDO = (DiscreteTrendParamDO)m_Trends[paramId];

      long[] time = new long[trendData.Values.Length];
      sbyte[] validities = new sbyte[trendData.Values.Length];
      List<int> ordState = new List<int>(trendData.Values.Length);

      // Same start search as GetTrendValues in expand mode, but over this handler's own
      // timestamps.
      int startIndex = 0;
      while (startIndex < trendData.Times.Length)
      {
        DateTime stamp = trendData.Times[startIndex];
        if (stamp == beginDateTime)
        {
          break;
        }
        if (stamp > beginDateTime)
        {
          if (startIndex > 0)
          {
            startIndex--;
          }
          break;
        }
        startIndex++;
      }

      bool reachedEnd = false;
      // The sample that reaches endDateTime is still written before the loop ends.
      for (int j = startIndex; j < trendData.Values.Length && !reachedEnd; j++)
      {
        reachedEnd = trendData.Times[j] >= endDateTime;

        // ordState.Count is the number of samples written so far, so it is the next free slot in
        // time and validities.
        time[ordState.Count] = DateTime.SpecifyKind(trendData.Times[j], DateTimeKind.Utc).ToFileTimeUtc();
        validities[ordState.Count] = 0;

        double stateValue = trendData.Values[j];
        // Scales values to 0..1 before rounding. With min 2 and max 6, the value 5 gives 0.75,
        // rounded to 1, and 4 gives 0.5, rounded to 0, because Math.Round rounds halves to even.
        // When min equals max, the raw value is rounded instead.
        if (trendMinMax.Min != trendMinMax.Max)
        {
          stateValue = (stateValue - trendMinMax.Min) / (trendMinMax.Max - trendMinMax.Min);
        }
        ordState.Add((int)Math.Round(stateValue));
      }

      // Trims the arrays, which were sized for the whole history, down to the samples actually
      // written.
      tdd.Times = time.Take(ordState.Count).ToArray();
      tdd.Validities = validities.Take(ordState.Count).ToArray();
      tdd.FirstValues = ordState.ToArray();
      tdd.LastValues = tdd.FirstValues;
      tdd.MaxValues = tdd.FirstValues;
      tdd.MinValues = tdd.FirstValues;
      return tdd;
    }

    /// <summary>
    /// Like the fetch methods below, it requests data from DateTime.MinValue to DateTime.MaxValue
    /// and replaces the cached family and maps through ConvertFamilyDO.
    /// </summary>
    public TrendsFamilyDO GetPointParameters(Guid machineID, Guid pointID, DirectionTypes directionType, NamesPointsShowModes smPointName)
    {
      return ConvertFamilyDO(this.m_AnalysisMode.GetPointParameterTrends(machineID, pointID, directionType, DateTime.MinValue, DateTime.MaxValue, smPointName));
    }

    public TrendsFamilyDO GetORTPointParameter(Guid machineID, Guid pointID, Guid channelSettingID)
    {
      return ConvertFamilyDO(this.m_AnalysisMode.GetORTPointParameterTrends(machineID, pointID, channelSettingID, DateTime.MinValue, DateTime.MaxValue));
    }

    public TrendsFamilyDO GetParameter(Guid machineID, Guid pointID)
    {
      return ConvertFamilyDO(this.m_AnalysisMode.GetSingleRegimeParameterTrend(machineID, pointID, DateTime.MinValue, DateTime.MaxValue));
    }

    public TrendsFamilyDO GetRegimeParameters(Guid machineID)
    {
      return ConvertFamilyDO(this.m_AnalysisMode.GetRegimeParameterTrends(machineID, DateTime.MinValue, DateTime.MaxValue));
    }

    public TrendsFamilyDO GetMachineFormula(Guid machineID, Guid parameterID)
    {
      return ConvertFamilyDO(this.m_AnalysisMode.GetSingleMachineFormulaTrend(machineID, parameterID, DateTime.MinValue, DateTime.MaxValue));
    }

    public TrendsFamilyDO GetMachineFormulas(Guid machineID)
    {
      return ConvertFamilyDO(this.m_AnalysisMode.GetMachineFormulaTrends(machineID, DateTime.MinValue, DateTime.MaxValue));
    }

    public TrendsFamilyDO GetFamilyParameters(Guid machineID, Guid familyID, NamesPointsShowModes smPointName)
    {
      return ConvertFamilyDO(this.m_AnalysisMode.GetArcTrends(machineID, familyID, DateTime.MinValue, DateTime.MaxValue, smPointName));
    }
    /// <summary>
    /// Returns, for each identifier, whether at least one sample lies inside the inclusive window.
    /// </summary>
    public IDictionary<DataIdentifierDO, bool> GetArcTrendDataPresence(IList<DataIdentifierDO> paramIds, DateTime beginDateTime, DateTime endDateTime)
    {
      Dictionary<DataIdentifierDO, bool> dataDOsAvailabilities = new Dictionary<DataIdentifierDO, bool>(paramIds.Count);
      foreach (DataIdentifierDO paramId in paramIds)
      {
        TrendData trendData = this.GetTrendValues(this.GetTrendIndex(paramId), beginDateTime, endDateTime);
        DateTime[] trendTimes = trendData.Times;
        bool trendDataIsAvailable = false;
        // The expanded fetch may return neighbours outside the window, so each time is checked
        // again. Samples at 10 and 30 with a window of 15 to 25 give false.
        for (int i = 0; i < trendTimes.Length; i++)
        {
          if ((trendTimes[i] >= beginDateTime) && (trendTimes[i] <= endDateTime))
          {
            trendDataIsAvailable = true;
            break;
          }
        }
        dataDOsAvailabilities.Add(paramId, trendDataIsAvailable);
      }
      
      return dataDOsAvailabilities;
    }

    /// <summary>
    /// Builds one slice per row in the expanded window, keyed by the row timestamp. Two rows with
    /// the same timestamp make Add throw ArgumentException.
    /// </summary>
    public IDictionary<DateTime, TrendsSliceDO> GetArcTrendSlices(IList<DataIdentifierDO> paramIds, DateTime beginDateTime, DateTime endDateTime)
    {
      Dictionary<DateTime, TrendsSliceDO> slices = new Dictionary<DateTime, TrendsSliceDO>();

      // Same start search as GetTrendValues in expand mode, but over rows of all handlers.
      int i = 0;
      for (; i < m_FamilyDataDO.Data.Count; i++)
      {
        DateTime tmpDateTime = m_FamilyDataDO.Data[i].TimeStamp;

        if (tmpDateTime == beginDateTime)
        {
          break;
        }
        else if (tmpDateTime > beginDateTime)
        {
          if (i > 0)
          {
            i--;
          }
          break;
        }
      }

      bool loopControl = false;

      for (int j = i; j < m_FamilyDataDO.Data.Count && !loopControl; j++)
      {
        TrendDataDO trendDataDO = m_FamilyDataDO.Data[j];
        if (trendDataDO.TimeStamp >= endDateTime)
        {
          loopControl = true;
        }

        TrendsSliceDO trendsSliceDO = new TrendsSliceDO();
        trendsSliceDO.EventID = trendDataDO.EventID;
        slices.Add(trendDataDO.TimeStamp, trendsSliceDO);

        for (int k = 0; k < paramIds.Count; k++)
        {
          int index = GetTrendIndex(paramIds[k]);

          // The reverse of the mapping in GetTrendValues: IndexOf finds the value position that
          // holds this handler. A parameter missing from the row is left out of its slice.
          if (trendDataDO.Indexes != null)
          {
            index = trendDataDO.Indexes.IndexOf((short)index);
            if (index < 0)
            {
              continue;
            }
          }
          trendsSliceDO.Values.Add(paramIds[k], trendDataDO.Values[index]);
        }
      }

      return slices;
    }
    #endregion

    #region IAnalysisModeArcTrends Members


    /// <summary>
    /// Only TND parameters get an entry, taken from the exact window; every paramId must still be
    /// in m_Trends.
    /// </summary>
    public IDictionary<DataIdentifierDO, TrendRawDataBaseDO> GetArcTrendsRawData(IList<DataIdentifierDO> paramIds, DateTime beginDateTime, DateTime endDateTime)
    {
      Dictionary<DataIdentifierDO, TrendRawDataBaseDO> dataDOs = new Dictionary<DataIdentifierDO, TrendRawDataBaseDO>(paramIds.Count);
      foreach (DataIdentifierDO paramId in paramIds)
      {
        switch (this.m_Trends[paramId].ParamType)
        {
          case ParameterTypes.TND:
            dataDOs.Add(paramId, GetContinuousTrendRawData(paramId, beginDateTime, endDateTime));
            break;
          default:
            break;
        }

      }

      return dataDOs;
    }

    #endregion
  }
}
