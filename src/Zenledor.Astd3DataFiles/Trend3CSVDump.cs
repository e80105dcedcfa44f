/*
 * Builds a semicolon-separated text dump of several trends side by side, with three columns per
 * trend: time, value and validity. AddTrend appends each trend's name, setpoint labels, setpoint
 * values and column titles to six header rows and tracks the largest value count, so every trend
 * must be added before WriteHeader. Row cells then accumulate through AddTrendItem, one call per
 * trend in the same order as AddTrend, and WriteRow emits and clears them. RowCount gives how many
 * indexes to walk.
 */
using System;
using System.IO;
using Zenledor.AstdFilesCommon;
using Zenledor.DomainObjects;
using Zenledor.TagConversionUtilsLib;

namespace Zenledor.Astd3DataFiles
{
  public sealed class Trend3CSVDump
  {
    /// <summary>
    /// Six header rows, each grown by three cells per trend.
    /// </summary>
    private readonly string[] m_DataHeader;
    private readonly DateTime m_DateFrom;
    private readonly DateTime m_DateTo;

    private int m_MaxValues;
    private string m_Row;

    public Trend3CSVDump(DateTime dateFrom, DateTime dateTo)
    {
      m_DateFrom = dateFrom;
      m_DateTo = dateTo;
      m_Row = string.Empty;
      m_DataHeader = new [] {string.Empty, string.Empty, string.Empty, 
        string.Empty, string.Empty, string.Empty};
      m_MaxValues = 0;
    }

    public void AddTrend(ITrendDescriptor3 trendDescriptor)
    {
      // The enum name without its UnitType_ prefix, so a member named UnitType_X shows as X.
      string unitType = trendDescriptor.PProperties.UnitType.ToString().Replace("UnitType_", "");

      // A dash marks a level the region does not define. Defined levels use the float's default
      // ToString, so the decimal separator follows the current culture.
      string alarmHigh = "-";
      string warningHigh = "-";
      string alarmLow = "-";
      string warningLow = "-";
      if (trendDescriptor.Region.HaveHighAlarmLevel)
      {
        float aHigh = trendDescriptor.Region.HighAlarmLevel;
        alarmHigh = aHigh.ToString();
      }
      if (trendDescriptor.Region.HaveHighWarningLevel)
      {
        float wHigh = trendDescriptor.Region.HighWarningLevel;
        warningHigh = wHigh.ToString();
      }
      if (trendDescriptor.Region.HaveLowAlarmLevel)
      {
        float aLow = trendDescriptor.Region.LowAlarmLevel;
        alarmLow = aLow.ToString();
      }
      if (trendDescriptor.Region.HaveLowWarningLevel)
      {
        warningLow = trendDescriptor.Region.LowWarningLevel.ToString();
      }
      // Every header row gets exactly three cells per trend, which keeps each trend's labels above
      // its time, value and validity columns.
      m_DataHeader[0] += trendDescriptor.PProperties.Name + ";;;";
      m_DataHeader[1] += "Уставка П-;Уставка П+;;";
      m_DataHeader[2] += warningLow + ";" + warningHigh + ";;";
      m_DataHeader[3] += "Уставка А-;Уставка А+;;";
      m_DataHeader[4] += alarmLow + ";" + alarmHigh + ";;";
      m_DataHeader[5] += "время;" + unitType + ";" + "validity" + ";";
      if (m_MaxValues < trendDescriptor.MaxValuesCount )
      {
        m_MaxValues = trendDescriptor.MaxValuesCount;
      }
    }

    public void WriteHeader(TextWriter dumpTextWriter)
    {
      foreach (string header in m_DataHeader)
      {
        dumpTextWriter.WriteLine(header);
      }
    }

    /// <summary>
    /// Skips rows that hold only separators or whitespace, for example when every item in the row was
    /// outside the date range, and resets the buffer either way.
    /// </summary>
    public void WriteRow(TextWriter dumpTextWriter)
    {
      if (!string.IsNullOrEmpty(m_Row.Replace(";", "").Trim()))
      {
        dumpTextWriter.WriteLine(m_Row);
      }
      m_Row = string.Empty;
    }

    /// <summary>
    /// Appends three cells for one trend at one index. If the time is outside the range three empty
    /// cells are added, so later cells in that row stay under their headers.
    /// </summary>
    public void AddTrendItem(IParamTag3 paramTag3, ITrendDescriptor3 trendDescriptor, 
      ITrendData3 trendData, ParamTimeValueSelector timeValueSelector, int index)
    {
      int validityIndex = index;
      if (validityIndex >= trendDescriptor.MaxValuesCount)
      {
        validityIndex = trendDescriptor.MaxValuesCount - 1;
      }
      DateTime timeValue = timeValueSelector.GetTimeValue(paramTag3.TimeTag.TagID, index);
      // Marks the selected time as local before comparing it with the bounds and converting it;
      // the ticks are unchanged.
      timeValue = DateTime.SpecifyKind(timeValue, DateTimeKind.Local);
      // DateTime.MinValue and DateTime.MaxValue mean an open bound, so with both the filter is
      // off.
      if ((m_DateFrom != DateTime.MinValue && timeValue < m_DateFrom) ||
          (m_DateTo != DateTime.MaxValue && timeValue > m_DateTo))
      {
        m_Row += ";;;";
        return;
      }
      // Times are written as OLE Automation dates: a day count with the time of day as a fraction.
      m_Row += timeValue.ToOADate() + ";";
      // If the index is past the end of the value array the cell falls back to 0, which happens
      // for trends shorter than RowCount.
      string trendValue = "0;";
      switch (trendDescriptor.TrendDataType)
      {
        case DataTypes.ValueType_Float:
          float[] floatValues = trendData.GetFloatValues();
          if (index < floatValues.Length)
          {
            trendValue = floatValues[index] + ";";
          }
          m_Row += trendValue;
          break;
        case DataTypes.ValueType_Int:
        case DataTypes.ValueType_Int32:
          int[] int32Values = trendData.GetInt32Values();
          if (index < int32Values.Length)
          {
            trendValue = int32Values[index] + ";";
          }
          m_Row += trendValue;
          break;
        case DataTypes.ValueType_UInt32:
          uint[] uint32Values = trendData.GetUInt32Values();
          if (index < uint32Values.Length)
          {
            trendValue = uint32Values[index] + ";";
          }
          m_Row += trendValue;
          break;
        case DataTypes.ValueType_Int16:
          // When float boundaries are present, 16-bit trends are written from GetFloatValues
          // rather than from their raw integers.
          if (trendDescriptor.FloatBoundaries == null)
          {
            short[] int16Values = trendData.GetInt16Values();
            if (index < int16Values.Length)
            {
              trendValue = int16Values[index] + ";";
            }
            m_Row += trendValue;
          }
          else
          {
            float[] floatValues2 = trendData.GetFloatValues();
            if (index < floatValues2.Length)
            {
              trendValue = floatValues2[index] + ";";
            }
            m_Row += trendValue;
          }
          break;
        case DataTypes.ValueType_UInt8:
          byte[] bytes = trendData.GetByteValues();
          if (index < bytes.Length)
          {
            trendValue = bytes[index] + ";";
          }
          m_Row += trendValue;
          break;
        case DataTypes.ValueType_Int8:
          sbyte[] sbytes = trendData.GetSByteValues();
          if (index < sbytes.Length)
          {
            trendValue = sbytes[index] + ";";
          }
          m_Row += trendValue;
          break;
        case DataTypes.ValueType_UInt16:
          if (trendDescriptor.FloatBoundaries == null)
          {
            ushort[] uint16Values = trendData.GetUInt16Values();
            if (index < uint16Values.Length)
            {
              trendValue = uint16Values[index] + ";";
            }
            m_Row += trendValue;
          }
          else
          {
            float[] floatValues2 = trendData.GetFloatValues();
            if (index < floatValues2.Length)
            {
              trendValue = floatValues2[index] + ";";
            }
            m_Row += trendValue;
          }
          break;
        case DataTypes.ValueType_Date:
          long[] dateTimeValues = trendData.GetDateTimeValues();
          if (index < dateTimeValues.Length)
          {
            // Date values are stored as file times and are written as OLE Automation dates, like
            // the time column.
            trendValue = DateTime.FromFileTime(dateTimeValues[index]).ToOADate() + ";";
          }
          m_Row += trendValue;
          break;
        // Any other data type throws after the time cell has already been appended, leaving the
        // row partly built.
        default:
          throw new ArgumentException("Unsupported trend data type");
      }
      validityIndex = index;
      // The validity index is clamped to the last element when the validity array is shorter than
      // the value index.
      sbyte[] validities = trendData.GetValidities();
      if (validityIndex >= validities.Length)
      {
        validityIndex = validities.Length - 1;
      }

      m_Row += validities[validityIndex] + ";";
    }

    /// <summary>
    /// Number of row indexes to emit: the largest MaxValuesCount among the added trends.
    /// </summary>
    public int RowCount
    {
      get { return m_MaxValues; }
    }
  }
}
