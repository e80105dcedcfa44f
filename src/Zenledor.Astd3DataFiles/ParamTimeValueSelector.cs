/*
 * Chooses the timestamp for a value index by trying the parameter's own time-tag array, then the
 * common date-time array, and finally the base time array, depending on the validity flag stored
 * at that index. Each stored value is a file time converted with DateTime.FromFileTime.
 */
using System;
using System.Collections.Generic;
using Zenledor.TagConversionUtilsLib;

namespace Zenledor.Astd3DataFiles
{
  public class ParamTimeValueSelector
  {
    private static readonly long CT = TagConverter.MakeCommonIntTag(CommonTagIDs.tidCommonDateTime);

    private TimeArrayWithRange m_BaseTimes;

    private IDictionary<long, TimeArrayWithRange> m_Times;

    public ParamTimeValueSelector(TimeArrayWithRange baseTimes, IDictionary<long, TimeArrayWithRange> times)
    {
      m_BaseTimes = baseTimes;
      m_Times = times;
    }

    public DateTime GetTimeValue(long timeTag, int index)
    {
      if (timeTag != TagConverter.Invalid_Tag_Value)
      {
        // A time tag that is not the invalid value must be a key in the dictionary, or the indexer
        // throws. The index must be in range for each array that is consulted.
        TimeArrayWithRange timesWR = m_Times[timeTag];
        if (timesWR.TimeValidities[index] != (sbyte)DomainObjects.ValidityDataTypes.ValidityOK)
        {
          return DateTime.FromFileTime(timesWR.TimeValues[index]);
        }
      }
      if (m_Times.ContainsKey(CT))
      {
        TimeArrayWithRange timesWR = m_Times[CT];
        if (timesWR.TimeValidities[index] != (sbyte)DomainObjects.ValidityDataTypes.ValidityOK)
        {
          return DateTime.FromFileTime(timesWR.TimeValues[index]);
        }
      }
      return DateTime.FromFileTime(m_BaseTimes.TimeValues[index]); 
    }
  }
}
