/*
 * Describes one trend's layout and limits: value counts, data and trend types, time step, integer
 * and float boundaries, alarm and warning levels, name and, for band subclasses, band parameters.
 * WriteToStream serializes these in a fixed binary order and ReadFromStream reads the same order
 * back. The reader picks BandDescriptor3, RelBandDescriptor3, RemaiderBandDescriptor3 or the base
 * class from the band type, so the band section can be filled in. Setters guarded by CheckModify
 * throw once SetModifyFags(false) has run. Any change to the field order has to be made in the
 * writer and the reader together.
 */
using System;
using Zenledor.AstdFilesCommon;
using Zenledor.DomainObjects;
using Zenledor.TagConversionUtilsLib;

namespace Zenledor.Astd3DataFiles
{
  internal class TrendDescriptor3 : ITrendDescriptor3
  {
    #region Fields

    /// <summary>
    /// Bit pattern written in place of a NaN float to mark an absent value. ReadFloatOrNaN maps it
    /// back to NaN.
    /// </summary>
    private const uint m_FloatNotDefined = 0xFFFFFFFF;

    protected int m_OrderNumber;
    protected bool m_Compessed;
    protected int m_MaxValuesCount;
    protected int m_WriteValuesCount;
    protected DataTypes m_TrendDataType;
    protected TrendTypes m_TrendType;
    protected IIntBoundaries m_IntBoundaries;
    protected IFloatBoundaries m_FloatBoundaries;
    protected string m_Description;

    protected readonly Tag1 m_Tag = new Tag1();
    /// <summary>
    /// The default step is one second in ticks (10,000,000).
    /// </summary>
    protected long m_TimeStep = TimeSpan.FromSeconds(1).Ticks;
    protected DateTime m_FirstTime = DateTime.Now;
    protected bool m_CanModify = true;
    protected SignalTypes m_SignalType = SignalTypes.SignalType_Invalid;
    protected ParameterProperties m_PProperties = new ParameterProperties();
    protected readonly ParamRegionProperties m_Region = new ParamRegionProperties();
    protected float m_MinFloat = float.NaN;
    protected float m_MaxFloat = float.NaN;
    #endregion

    #region ctor
    internal TrendDescriptor3(int valuesCount, TrendTypes trendType, DataTypes trendDataType)
    {
      m_MaxValuesCount = valuesCount;
      m_TrendType = trendType;
      m_TrendDataType = trendDataType;
    }
    #endregion

    #region Interface members

    public int OrderNumber
    {
      get { return m_OrderNumber; }
      set
      {
        CheckModify();
        m_OrderNumber = value;
      }
    }

    public bool Compressed
    {
      get { return m_Compessed; }
      set { m_Compessed = value; }
    }

    public int MaxValuesCount
    {
      get { return m_MaxValuesCount; }
    }

    /// <summary>
    /// The setter only ever raises the count: assigning 5 after 8 leaves 8, and a new descriptor
    /// starts from 0.
    /// </summary>
    public int WriteValuesCount
    {
      get { return m_WriteValuesCount; }
      internal set
      {
        CheckModify();
        if (m_WriteValuesCount < value)
        {
          m_WriteValuesCount = value;
        }
      }
    }

    public IIntBoundaries IntBoundaries
    {
      get { return m_IntBoundaries; }
    }

    public IFloatBoundaries FloatBoundaries
    {
      get { return m_FloatBoundaries; }
    }

    public virtual ParameterProperties PProperties
    {
      get { return m_PProperties; }
    }

    public SignalTypes SignalType
    {
      get { return m_SignalType; }
      set
      {
        CheckModify();
        m_SignalType = value;
      }
    }

    public ParamRegionProperties Region
    {
      get { return m_Region; }
    }

    public long TimeStep
    {
      get { return m_TimeStep; }
      set
      {
        CheckModify();
        m_TimeStep = value;
      }
    }

    public DataTypes TrendDataType
    {
      get { return m_TrendDataType; }
    }

    public TrendTypes TrendType
    {
      get { return m_TrendType; }
    }

    public virtual BandTypes BandType
    {
      get { return BandTypes.BandType_Invalid; }
    }

    public string Description
    {
      get { return m_Description; }
      set
      {
        CheckModify();
        m_Description = value;
      }
    }

    /// <summary>
    /// Each boundary object can be created once; a second call throws Astd3DataFileException rather
    /// than replacing it.
    /// </summary>
    public void CreateIntBoundaries()
    {
      if (m_IntBoundaries != null)
      {
        throw new Astd3DataFileException("Integer boundaries already created");
      }
      m_IntBoundaries = new IntBoundaries();
    }

    public void CreateFloatBoundaries()
    {
      if (m_FloatBoundaries != null)
      {
        throw new Astd3DataFileException("Float boundaries already created");
      }
      m_FloatBoundaries = new FloatBoundaries();
    }
    #endregion

    /// <summary>
    /// Passing false locks the guarded setters and makes the parameter properties, region and tag
    /// read-only. Passing true only restores the setter flag.
    /// </summary>
    internal virtual void SetModifyFags(bool canModify)
    {
      m_CanModify = canModify;
      if (!canModify)
      {
        m_PProperties.EnableReadOnly();
        m_Region.EnableReadOnly();
        m_Tag.EnableReadOnly();
      }
    }

    internal void CheckModify()
    {
      if (!m_CanModify)
      {
        throw new NotSupportedException("Parameter not allowed for modification");
      }
    }

    #region Write owm
    /// <summary>
    /// Field order: order number, compressed flag as 0 or 1, time step, max and written counts,
    /// then value, signal and unit types as shorts. Next come integer min and max (0 without
    /// boundaries), two float boundaries, and four levels in the order high warning, high alarm,
    /// low warning, low alarm. Then the name, description, data and trend types as bytes, and
    /// finally the band header. ReadFromStream reads in exactly this order.
    /// </summary>
    internal void WriteToStream(Astd3Stream stream)
    {
      stream.Write(OrderNumber);
      stream.Write(Convert.ToInt32(Compressed));
      stream.Write(TimeStep);
      stream.Write(MaxValuesCount);
      stream.Write(WriteValuesCount);
      stream.Write((short)PProperties.ParameterValueType);
      stream.Write((short)m_SignalType);
      stream.Write((short)PProperties.UnitType);
      stream.Write(m_IntBoundaries == null ? (ushort)0 : m_IntBoundaries.MinInt);
      stream.Write(m_IntBoundaries == null ? (ushort)0 : m_IntBoundaries.MaxInt);
      WriteFloatOrNaN(stream, m_FloatBoundaries == null ? float.NaN : m_FloatBoundaries.MinFloat);
      WriteFloatOrNaN(stream, m_FloatBoundaries == null ? float.NaN : m_FloatBoundaries.MaxFloat);
      // A level the region does not flag as present is passed as NaN, which becomes the
      // not-defined marker.
      WriteFloatOrNaN(stream, Region.HaveHighWarningLevel ? Region.HighWarningLevel : float.NaN);
      WriteFloatOrNaN(stream, Region.HaveHighAlarmLevel ? Region.HighAlarmLevel : float.NaN);
      WriteFloatOrNaN(stream, Region.HaveLowWarningLevel ? Region.LowWarningLevel : float.NaN);
      WriteFloatOrNaN(stream, Region.HaveLowAlarmLevel ? Region.LowAlarmLevel : float.NaN);
      stream.WriteStr(PProperties.Name);
      stream.WriteStr(Description);
      stream.Write((byte)TrendDataType);
      stream.Write((byte)TrendType);
      WriteTrendDataBandHeader(stream);
    }

    /// <summary>
    /// The remainder check comes first so it wins if a descriptor also implements the other band
    /// interfaces. For BandType_Invalid only the type is written and the band section ends there.
    /// </summary>
    private void WriteTrendDataBandHeader(Astd3Stream stream)
    {
      var relBDesc = this as IRelBandDescriptor3;
      var rmndBDesc = this as IRemaiderBandDescriptor3;
      var bandDesc = this as IBandDescriptor3;
      BandTypes bandType = BandTypes.BandType_Invalid;
      if (rmndBDesc != null)
      {
        bandType = BandTypes.BandType_Remainder;
      }
      else if (relBDesc != null)
      {
        bandType = relBDesc.RBProperties.BandType;
      }
      else if (bandDesc != null)
      {
        bandType = bandDesc.BProperties.BandType;
      }
      stream.Write((short)bandType);
      if (bandType == BandTypes.BandType_Invalid)
      {
        return;
      }
      // The tacho tag and multiplier are written for every band kind, as 0 and 0f for non-relative
      // bands, so the reader can always consume the same fixed fields.
      long tachoChannelTag = relBDesc == null ? 0 : relBDesc.TachoParameterTag.TagID;
      stream.Write(tachoChannelTag);
      stream.Write(relBDesc == null ? 0f : relBDesc.RBProperties.Multiplier);
      if (rmndBDesc != null)
      {
        stream.Write(rmndBDesc.BProperties.LowBandRange);
        stream.Write(rmndBDesc.BProperties.HighBandRange);
      }
      else if (relBDesc != null)
      {
        stream.Write(relBDesc.RBProperties.LowBandRange);
        stream.Write(relBDesc.RBProperties.HighBandRange);
      }
      else if (bandDesc != null)
      {
        stream.Write(bandDesc.BProperties.LowBandRange);
        stream.Write(bandDesc.BProperties.HighBandRange);
      }
      // Flag bit 0x01 marks a non-empty excluded-band list and 0x02 marks a phase tag. The phase
      // tag is written before the excluded bands, and ReadBandDescription reads them in that same
      // order.
      UInt16 flagValue = 0;
      if (rmndBDesc != null && rmndBDesc.ExcludedBands.Length != 0)
      {
        flagValue |= 0x01;
      }
      if (relBDesc != null && relBDesc.PhaseTag != null)
      {
        flagValue |= 0x02;
      }
      stream.Write(flagValue);
      if (relBDesc != null && relBDesc.PhaseTag != null)
      {
        stream.Write(relBDesc.PhaseTag.TagID);
      }
      if (rmndBDesc != null && rmndBDesc.ExcludedBands.Length != 0)
      {
        // Writes the count as an unsigned 16-bit value, then for each band its tacho tag, band
        // type, multiplier, low range and high range.
        stream.Write((ushort)rmndBDesc.ExcludedBands.Length);
        foreach (IRelBandDescriptor3 band in rmndBDesc.ExcludedBands)
        {
          WriteExcludedRelBand(stream, band);
        }
      }
    }

    private static void WriteExcludedRelBand(Astd3Stream stream, IRelBandDescriptor3 excludedBand)
    {
      stream.Write(excludedBand.TachoParameterTag.TagID);
      stream.Write((short)excludedBand.RBProperties.BandType);
      stream.Write(excludedBand.RBProperties.Multiplier);
      stream.Write(excludedBand.BProperties.LowBandRange);
      stream.Write(excludedBand.BProperties.HighBandRange);
    }

    /// <summary>
    /// NaN is written as the four-byte marker; any other float is written as itself.
    /// </summary>
    private static void WriteFloatOrNaN(Astd3Stream stream, float value)
    {
      if (Single.IsNaN(value))
      {
        stream.Write(m_FloatNotDefined);
        return;
      }
      stream.Write(value);
    }
    #endregion

    #region Read own
    /// <summary>
    /// Fields are first read into locals because the concrete class depends on the band type, which
    /// comes after them in the stream. The new descriptor is still modifiable, so the guarded
    /// setters accept the values.
    /// </summary>
    internal static TrendDescriptor3 ReadFromStream(Astd3Stream stream, ParamTag3 paramTag)
    {
      var intBoundaries = new IntBoundaries();
      var floatBoundaries = new FloatBoundaries();
      int orderNumber = stream.ReadInt32();
      int compressed = stream.ReadInt32();
      long timeStep = stream.ReadInt64();
      int maxValuesCount = stream.ReadInt32();
      int writeValuesCount = stream.ReadInt32();
      ValueTypes valueType = (ValueTypes)stream.ReadInt16();
      SignalTypes signalType = (SignalTypes)stream.ReadInt16();
      UnitTypes unitType = (UnitTypes)stream.ReadInt16();
      intBoundaries.MinInt = stream.ReadUInt16();
      intBoundaries.MaxInt = stream.ReadUInt16();
      floatBoundaries.MinFloat = ReadFloatOrNaN(stream);
      floatBoundaries.MaxFloat = ReadFloatOrNaN(stream);
      var region = new ParamRegionProperties();
      float val = ReadFloatOrNaN(stream);
      // Each level's presence flag is set only when its stored value is not the marker, reversing
      // what WriteToStream did.
      if (!float.IsNaN(val))
      {
        region.HaveHighWarningLevel = true;
        region.HighWarningLevel = val;
      }
      val = ReadFloatOrNaN(stream);
      if (!float.IsNaN(val))
      {
        region.HaveHighAlarmLevel = true;
        region.HighAlarmLevel = val;
      }
      val = ReadFloatOrNaN(stream);
      if (!float.IsNaN(val))
      {
        region.HaveLowWarningLevel = true;
        region.LowWarningLevel = val;
      }
      val = ReadFloatOrNaN(stream);
      if (!float.IsNaN(val))
      {
        region.HaveLowAlarmLevel = true;
        region.LowAlarmLevel = val;
      }
      string name = stream.ReadStr();
      string description = stream.ReadStr();
      DataTypes trendDataType = (DataTypes)stream.ReadByte();
      TrendTypes trendType = (TrendTypes)stream.ReadByte();
      BandTypes bandType = (BandTypes) stream.ReadInt16();
      TrendDescriptor3 descr;
      switch (bandType)
      {
        case BandTypes.BandType_Invalid:
          descr = new TrendDescriptor3(maxValuesCount, trendType, trendDataType);
          break;
        case BandTypes.BandType_Band:
          descr = new BandDescriptor3(maxValuesCount, trendType, trendDataType);
          break;
        case BandTypes.BandType_Usual:
        case BandTypes.BandType_Modified:
          descr = new RelBandDescriptor3(maxValuesCount, trendType, trendDataType, bandType);
          break;
        case BandTypes.BandType_Remainder:
          descr = new RemaiderBandDescriptor3(maxValuesCount, trendType, trendDataType);
          break;
        // An unknown band type throws ArgumentException and leaves the rest of the stream unread.
        default:
          throw new ArgumentException("Unsupported band type");
      }
      // Because WriteValuesCount only grows from 0, a negative stored count is ignored.
      descr.WriteValuesCount = writeValuesCount;
      descr.OrderNumber = orderNumber;
      descr.TimeStep = timeStep;
      descr.PProperties.Name = name;
      descr.PProperties.OrderNumer = orderNumber;
      descr.Region.HaveHighAlarmLevel = region.HaveHighAlarmLevel;
      descr.Region.HaveHighWarningLevel = region.HaveHighWarningLevel;
      descr.Region.HaveLowAlarmLevel = region.HaveLowAlarmLevel;
      descr.Region.HaveLowWarningLevel = region.HaveLowWarningLevel;
      descr.Region.HighAlarmLevel = region.HighAlarmLevel;
      descr.Region.HighWarningLevel = region.HighWarningLevel;
      descr.Region.LowAlarmLevel = region.LowAlarmLevel;
      descr.Region.LowWarningLevel = region.LowWarningLevel;
      descr.Compressed = Convert.ToBoolean(compressed);
      descr.PProperties.ParameterValueType = valueType;
      descr.PProperties.UnitType = unitType;
      descr.Description = description;
      descr.SignalType = signalType;
      // Integer boundaries are always created on read, even when the writer had none and stored
      // zeros. Float boundaries are created only if at least one stored float is not the marker.
      descr.CreateIntBoundaries();
      descr.IntBoundaries.MinInt = intBoundaries.MinInt;
      descr.IntBoundaries.MaxInt = intBoundaries.MaxInt;
      if (!Single.IsNaN(floatBoundaries.MinFloat) || !Single.IsNaN(floatBoundaries.MaxFloat))
      {
        descr.CreateFloatBoundaries();
        descr.FloatBoundaries.MinFloat = floatBoundaries.MinFloat;
        descr.FloatBoundaries.MaxFloat = floatBoundaries.MaxFloat;
      }
      // Plain trends have no band section; band types continue with ReadBandDescription.
      if (bandType == BandTypes.BandType_Invalid)
      {
        return descr;
      }
      ReadBandDescription(stream, descr);
      return descr;
    }

    /// <summary>
    /// Reads the tacho tag, multiplier and two ranges unconditionally, then applies each only to
    /// the interfaces the descriptor implements. This keeps the stream position right whatever the
    /// descriptor kind.
    /// </summary>
    private static void ReadBandDescription(Astd3Stream stream, ITrendDescriptor3 descriptor)
    {
      var relBDesc = descriptor as IRelBandDescriptor3;
      var rmndBDesc = descriptor as IRemaiderBandDescriptor3;
      var bandDesc = descriptor as IBandDescriptor3;
      long tachoChannelTag = stream.ReadInt64();
      if (relBDesc != null) relBDesc.TachoParameterTag.TagID = tachoChannelTag;
      float multiplayer = stream.ReadFloat();
      if (relBDesc != null) relBDesc.RBProperties.Multiplier = multiplayer;
      float lowBandRange = stream.ReadFloat();
      float highBandRange = stream.ReadFloat();
      if (rmndBDesc != null)
      {
        rmndBDesc.BProperties.LowBandRange = lowBandRange;
        rmndBDesc.BProperties.HighBandRange = highBandRange;
      }
      else if (relBDesc != null)
      {
        relBDesc.BProperties.LowBandRange = lowBandRange;
        relBDesc.BProperties.HighBandRange = highBandRange;
      }
      else if (bandDesc != null)
      {
        bandDesc.BProperties.LowBandRange = lowBandRange;
        bandDesc.BProperties.HighBandRange = highBandRange;
      }
      UInt16 flagValue = stream.ReadUInt16();
      if ((flagValue & 0x02) != 0)
      {
        long phaseChannelTag = stream.ReadInt64();
        if (relBDesc != null)
        {
          relBDesc.CreatePhaseTag();
          relBDesc.PhaseTag.TagID = phaseChannelTag;
        }
      }
      // Excluded bands come after the optional phase tag, matching the write order.
      if ((flagValue & 0x01) != 0)
      {
        ReadExcludedBands(stream, rmndBDesc);
      }
    }

    /// <summary>
    /// After CreateBandTagsList, ExcludedBands must hold at least channelsCount entries, which are
    /// filled one by one in stream order.
    /// </summary>
    private static void ReadExcludedBands(Astd3Stream stream, IRemaiderBandDescriptor3 remaiderBand)
    {
      UInt16 channelsCount = stream.ReadUInt16();
      remaiderBand.CreateBandTagsList(channelsCount);
      for (int i = 0; i < channelsCount; i++)
      {
        IRelBandDescriptor3 band = remaiderBand.ExcludedBands[i];
        band.TachoParameterTag.TagID = stream.ReadInt64();
        band.RBProperties.BandType = (BandTypes)stream.ReadInt16();
        band.RBProperties.Multiplier = stream.ReadFloat();
        band.RBProperties.LowBandRange = stream.ReadFloat();
        band.RBProperties.HighBandRange = stream.ReadFloat();
      }
    }

    /// <summary>
    /// Reads the raw 32 bits so the marker can be recognised before they are reinterpreted as a
    /// float. 0xFFFFFFFF becomes NaN; any other pattern becomes the float with those bits.
    /// </summary>
    private static float ReadFloatOrNaN(Astd3Stream stream)
    {
      uint tmpValue = stream.ReadUInt32();
      return tmpValue == m_FloatNotDefined ? Single.NaN : BitConverter.ToSingle(BitConverter.GetBytes(tmpValue), 0);
    }
    #endregion

  }
}
