/*
 * Holds one parameter's entry: its tag, CRC32 signature, begin and end time, value range, time tag
 * and the offsets of its descriptor and data. CalcCRC32 derives the signature from a trend
 * descriptor, taking band and tacho-channel details into account, and CalcEndTime derives the end
 * time from the begin time and step. Once SetModifyFags(false) has run, the CRC and offset setters
 * throw and Tag64 becomes read-only.
 */
using System;
using Zenledor.AstdFilesCommon;
using Zenledor.DomainObjects;
using Zenledor.ParameterCRC32;
using Zenledor.TagConversionUtilsLib;

namespace Zenledor.Astd3DataFiles
{
  internal sealed class ParamTag3: IParamTag3
  {
    #region Fields
    /// <summary>
    /// Checked by CheckModify. Only the CRC32, ParamDescriptorOffset and DataOffset setters consult
    /// it; the time, range and time-tag setters do not.
    /// </summary>
    private bool m_CanModify = true;
    private readonly Tag1 m_Tag64 = new Tag1(TagConverter.Invalid_Tag_Value);
    private uint m_CRC32;
    private double m_MinValue = Double.MaxValue;
    private double m_MaxValue = Double.MinValue;
    private Tag1 m_TimeTag = new Tag1(TagConverter.Invalid_Tag_Value);
    private ulong m_ParamDescriptorOffset;
    private ulong m_DataOffset;
    private DateTime m_BeginTime;
    private DateTime m_EndTime;
    #endregion

    public Tag1 Tag64
    {
      get { return m_Tag64; }
    }

    public uint CRC32 {
      get { return m_CRC32; }
      internal set 
      {
        CheckModify();
        m_CRC32 = value; 
      }
    }

    public DateTime BeginTime
    {
      get { return m_BeginTime; }
      set { m_BeginTime = value; }
    }

    public DateTime EndTime
    {
      get { return m_EndTime; }
      internal set { m_EndTime = value; }
    }

    public double MinValue
    {
      get { return m_MinValue; }
      set { m_MinValue = value; }
    }

    public double MaxValue
    {
      get { return m_MaxValue; }
      set { m_MaxValue = value; }
    }

    public Tag1 TimeTag
    {
      get { return m_TimeTag; }
      set { m_TimeTag = value; }
    }

    public ulong ParamDescriptorOffset {
      get { return m_ParamDescriptorOffset; }
      set 
      {
        CheckModify();
        m_ParamDescriptorOffset = value; }
    }


    public ulong DataOffset {
      get { return m_DataOffset; }
      set
      {
        CheckModify();
        m_DataOffset = value; }
    }

    public void SetModifyFags(bool canModify)
    {
      m_CanModify = canModify;
      if (!canModify)
      {
        m_Tag64.EnableReadOnly();
      }
    }

    /// <summary>
    /// Returns a transducer number for a tacho tag. A tag that splits as a tacho parameter tag
    /// yields its transducer directly. Otherwise it must split as a device data tag whose id is
    /// tacho sensor 1, 2 or 3, and the result is that sensor number plus the channel number shifted
    /// left by two: channel 1 with sensor 2 gives 2 + (1 &lt;&lt; 2) = 6. Any other device id, or a
    /// tag that splits neither way, throws.
    /// </summary>
    private static UInt16 GetTachoChannelNumber(long tagID)
    {
      ParameterTagIDs tagId = 0;
      UInt16 transducer = 0;
      if (!TagConverter.SplitTachoParameterTag(tagID, ref transducer, ref tagId))
      {
        UInt16 tachoChannelNumber = 0;
        DeviceTagIDs deviceTagId = DeviceTagIDs.DeviceParam_AridTachoSensor1;
        if (!TagConverter.SplitDeviceDataTag(tagID, ref tachoChannelNumber, ref deviceTagId))
        {
          throw new ArgumentException("TagConverter.SplitDeviceDataTag()");
        }
        switch (deviceTagId)
        {
          case DeviceTagIDs.DeviceParam_AridTachoSensor1:
            transducer = 1;
            break;
          case DeviceTagIDs.DeviceParam_AridTachoSensor2:
            transducer = 2;
            break;
          case DeviceTagIDs.DeviceParam_AridTachoSensor3:
            transducer = 3;
            break;
          default:
            throw new ArgumentOutOfRangeException("(TagConverter.DeviceTagIDs)tachoChannelNumber");
        }
        transducer += (UInt16)(tachoChannelNumber << 2);
      }
      return transducer;
    }

    private void CheckModify()
    {
      if (!m_CanModify)
      {
        throw new NotSupportedException("Param tag not allowed for modification");
      }
    }

    /// <summary>
    /// Picks the property set and tacho data for the CRC by descriptor kind, checking relative
    /// bands first, then remainder bands, then plain bands. Other descriptors use PProperties with
    /// transducer 0 and no excluded bands. A remainder band passes the properties of every excluded
    /// band and their transducer numbers truncated to a byte, in array order.
    /// </summary>
    internal void CalcCRC32(ITrendDescriptor3 trendDescriptor)
    {
      var bandDescr = trendDescriptor as IBandDescriptor3;
      var relBandDescr = trendDescriptor as IRelBandDescriptor3;
      var rmndBandDescr = trendDescriptor as IRemaiderBandDescriptor3;
      ParameterProperties props = trendDescriptor.PProperties;
      UInt16 transducerNumber = 0;
      RelBandProperties[] excludedBandsProps = null;
      byte[] transducerNumbers = null;
      if (relBandDescr != null)
      {
        transducerNumber = GetTachoChannelNumber(relBandDescr.TachoParameterTag.TagID);
        props = relBandDescr.RBProperties;
      } 
      else if (rmndBandDescr != null)
      {
        props = bandDescr.BProperties;
        excludedBandsProps = new RelBandProperties[rmndBandDescr.ExcludedBands.Length];
        transducerNumbers = new byte[rmndBandDescr.ExcludedBands.Length];
        for (int i = 0; i < rmndBandDescr.ExcludedBands.Length; i++)
        {
          IRelBandDescriptor3 band = rmndBandDescr.ExcludedBands[i];
          excludedBandsProps[i] = band.RBProperties;
          transducerNumbers[i] = (byte)GetTachoChannelNumber(band.TachoParameterTag.TagID); 
        }
      }
      else if (bandDescr != null)
      {
        props = bandDescr.BProperties;
      }
      m_CRC32 = CalcParameterCRC32.CalcCRC32(props, trendDescriptor.SignalType,
                                            transducerNumber, excludedBandsProps, transducerNumbers);
    }

    /// <summary>
    /// Adds valuesCount × timeStep ticks to BeginTime. With 60 values and a step of one second
    /// (10,000,000 ticks), the end is 60 s later. BeginTime must be set first.
    /// </summary>
    internal void CalcEndTime(int valuesCount, long timeStep)
    {
      m_EndTime = m_BeginTime.AddTicks(valuesCount * timeStep);
    }
  }
}
