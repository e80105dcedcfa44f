/*
 * Holds serializable data objects for real-time trends. OnlineDevice and model objects carry
 * device settings and channel maps. Parameter descriptors for 32-bit and 64-bit tags define
 * equality and ordering. A family cache item stores one filter object that is read through three
 * typed properties. RTTrends gathers times, handlers, data rows and band links, and RTTrendHandler
 * reduces its calculation-relevant settings to a CRC32 checksum that lets handlers with the same
 * settings be matched. The Welnoza classes hold min/max/validity series per channel, keyed by
 * ushort.
 */
using System;
using System.IO;

using System.Collections.Generic;
using System.Linq;

using Zenledor.DomainObjects;
using ICSharpCode.SharpZipLib.Checksum;
namespace Zenledor.VDEConnectivity
{
  [Serializable]
  public class RTOnlineDevice_DO : Zenledor.VDEFacade.BaseDO
  {
    /// <summary>
    /// Each property starts with a new instance, so it is non-null unless a caller sets null.
    /// </summary>
    private Zenledor.DomainObjects.OnlineDevice m_Properties =
      new Zenledor.DomainObjects.OnlineDevice();

    public Zenledor.DomainObjects.OnlineDevice Properties
    {
      get { return m_Properties; }
      set { m_Properties = value; }
    }
    private RTOnlineDeviceModel_DO m_Model = new RTOnlineDeviceModel_DO();

    public RTOnlineDeviceModel_DO Model
    {
      get { return m_Model; }
      set { m_Model = value; }
    }


    Zenledor.DomainObjects.WorkshopServer m_WorkshopServer = new Zenledor.DomainObjects.WorkshopServer();
    public Zenledor.DomainObjects.WorkshopServer WorkshopServer
    {
      get
      {
        return m_WorkshopServer;
      }
      set
      {
        m_WorkshopServer = value;
      }
    }
    
    


  }
  [Serializable]
  public class RTOnlineDeviceModel_DO : Zenledor.VDEFacade.BaseDO
  {
    private Zenledor.DomainObjects.OnlineDeviceProperties m_Properties =
      new Zenledor.DomainObjects.OnlineDeviceProperties();

    public Zenledor.DomainObjects.OnlineDeviceProperties Properties
    {
      get { return m_Properties; }
      set { m_Properties = value; }
    }

    /// <summary>
    /// SortedDictionary enumerates channels in ascending key order.
    /// </summary>
    private SortedDictionary<uint, VDEFacade.VibroChannelDO> m_VibroChannels =
      new SortedDictionary<uint, VDEFacade.VibroChannelDO>();

    public SortedDictionary<uint, VDEFacade.VibroChannelDO> VibroChannels
    {
      get { return m_VibroChannels; }
      set { m_VibroChannels = value; }
    }


    private SortedDictionary<uint, VDEFacade.TachoChannelDO> m_TachoChannels =
      new SortedDictionary<uint, VDEFacade.TachoChannelDO>();

    public SortedDictionary<uint, VDEFacade.TachoChannelDO> TachoChannels
    {
      get { return m_TachoChannels; }
      set { m_TachoChannels = value; }
    }



  }

  [Serializable]
  public abstract class TrendsFileFamilyParameterDescriptorBase : IEquatable<TrendsFileFamilyParameterDescriptorBase>, IComparable<TrendsFileFamilyParameterDescriptorBase>
  {
    /// <summary>
    /// Public as well as wrapped by UnitType; the subclasses' Equals reads other.m_UnitType
    /// directly.
    /// </summary>
    public UnitTypes m_UnitType;

    /// <summary>
    /// Subclasses cast the argument to their own type, so comparing a 32-bit descriptor with a
    /// 64-bit one throws InvalidCastException, and a null argument throws NullReferenceException.
    /// </summary>
    public abstract bool Equals(TrendsFileFamilyParameterDescriptorBase other);
    public abstract int CompareTo(TrendsFileFamilyParameterDescriptorBase x);

    public UnitTypes UnitType
    {
        get { return m_UnitType; }
        set { m_UnitType = value; }
    }
  }
  [Serializable]
  public sealed class TrendsFileFamilyParameterDescriptor32 : TrendsFileFamilyParameterDescriptorBase
  {
    private int m_DeviceID;
    private uint m_TagID;
    public int DeviceID
    {
        get { return m_DeviceID; }
        set { m_DeviceID = value; }
    }
    public uint TagID
    {
        get { return m_TagID; }
        set { m_TagID = value; }
    }

    public override bool Equals(TrendsFileFamilyParameterDescriptorBase other)
    {
        // Equal only when tag, device and unit type all match; the same tag on another device is a
        // different parameter.
        if (TagID == ((TrendsFileFamilyParameterDescriptor32)other).TagID &&
            DeviceID == ((TrendsFileFamilyParameterDescriptor32)other).DeviceID &&
            m_UnitType == other.m_UnitType)
                return true; else return false;
    }
    public override int CompareTo(TrendsFileFamilyParameterDescriptorBase x)
    {
        throw new Exception("Не реализован метод CompareTo в TrendsFileFamilyParameterDescriptor32!");
    }
  }
  [Serializable]
  public sealed class TrendsFileFamilyParameterDescriptor64 : TrendsFileFamilyParameterDescriptorBase
  {
    private long m_TagID;
    public long TagID
    {
        get { return m_TagID; }
        set { m_TagID = value; }
    }

    public override bool Equals(TrendsFileFamilyParameterDescriptorBase other)
    {
        if (TagID == ((TrendsFileFamilyParameterDescriptor64)other).TagID && m_UnitType == other.m_UnitType)
            return true; else return false;
    }
    /// <summary>
    /// Orders by TagID only and ignores unit type: tags 5 and 9 give -1, and two descriptors with
    /// tag 5 but different units give 0 even though Equals returns false for them.
    /// </summary>
    public override int CompareTo(TrendsFileFamilyParameterDescriptorBase x)
    {
        if (TagID == ((TrendsFileFamilyParameterDescriptor64)x).TagID) return 0;
        if (TagID < ((TrendsFileFamilyParameterDescriptor64)x).TagID) return -1;
        return 1;
    }
  }
  [Serializable]
  public sealed class VibroChannelFamilyFilter
  {
    private Guid m_MachineID, m_ElementID, m_PointID, m_ChannelSettingID;
    private int m_ChannelNumber;
    public Guid MachineID
    {
        get { return m_MachineID; }
        set { m_MachineID = value; }
    }
    public Guid ElementID
    {
        get { return m_ElementID; }
        set { m_ElementID = value; }
    }
    public Guid PointID
    {
        get { return m_PointID; }
        set { m_PointID = value; }
    }
    public Guid ChannelSettingID
    {
        get { return m_ChannelSettingID; }
        set { m_ChannelSettingID = value; }
    }
    public int ChannelNumber
    {
        get { return m_ChannelNumber; }
        set { m_ChannelNumber = value; }
    }
  }
  [Serializable]
  public sealed class FamilyInfoCacheItem
  {
    private string m_Name;
    private Guid m_FamilyID;
    private FamilyTypes m_FamilyType;
    /// <summary>
    /// One backing field serves all three filter properties, so setting one replaces the others.
    /// Reading through a property whose type differs from the stored object throws
    /// InvalidCastException, and a null field reads as null through any of them.
    /// </summary>
    private object m_Filter;
    private int m_FamilyNumber;
    private string m_MachineName;
    private int m_MachineId;

    private string m_ModelName;
    private int m_ModelId;

    private string m_ShopName;
    private int m_ShopId;

    private string m_PlantName;
    private int m_PlantId;

    private string m_OrganizationName;
    private int m_OrganizationId;
    public string Name
    {
        get { return m_Name; }
        set { m_Name = value; }
    }
    public Guid FamilyId
    {
        get { return m_FamilyID; }
        set { m_FamilyID = value; }
    }
    public FamilyTypes FamilyType
    {
        get { return m_FamilyType; }
        set { m_FamilyType = value; }
    }
    public VibroChannelFamilyFilter VibroChannelFilter
    {
        get { return (VibroChannelFamilyFilter)m_Filter; }
        set { m_Filter = value; }
    }
    public IList<TrendsFileFamilyParameterDescriptorBase> TrendsFileFamilyParameterDescriptorsFilter
    {
        // Any IList of descriptors can be read back here, while ParameterGroupFilter needs the
        // stored object to be a List<int>.
        get { return (IList<TrendsFileFamilyParameterDescriptorBase>)m_Filter; }
        set { m_Filter = value; }
    }

    public List<int> ParameterGroupFilter
    {
        get { return (List<int>)m_Filter; }
        set { m_Filter = value; }
    }
    public int FamilyNumber
    {
        get { return m_FamilyNumber; }
        set { m_FamilyNumber = value; }
    }
    public string MachineName
    {
        get { return m_MachineName; }
        set { m_MachineName = value; }
    }
    public int MachineId
    {
        get { return m_MachineId; }
        set { m_MachineId = value; }
    }
    public string ModelName
    {
        get { return m_ModelName; }
        set { m_ModelName = value; }
    }
    public int ModelId
    {
        get { return m_ModelId; }
        set { m_ModelId = value; }
    }
    public string ShopName
    {
        get { return m_ShopName; }
        set { m_ShopName = value; }
    }
    public int ShopId
    {
        get { return m_ShopId; }
        set { m_ShopId = value; }
    }
    public string PlantName
    {
        get { return m_PlantName; }
        set { m_PlantName = value; }
    }
    public int PlantId
    {
        get { return m_PlantId; }
        set { m_PlantId = value; }
    }
    public string OrganizationName
    {
        get { return m_OrganizationName; }
        set { m_OrganizationName = value; }
    }
    public int OrganizationId
    {
        get { return m_OrganizationId; }
        set { m_OrganizationId = value; }
    }
  }

  [Serializable]
  public sealed class RTTrends
  {
    /// <summary>
    /// Unlike the lists below, Times has no initial value and stays null until set.
    /// </summary>
    private DateTime[] m_Times;

    public DateTime[] Times
    {
      get { return m_Times; }
      set { m_Times = value; }
    }
    private List<RTTrendHandler> m_Handlers = new List<RTTrendHandler>();
    public List<RTTrendHandler> Handlers
    {
      get { return m_Handlers; }
      set { m_Handlers = value; }
    }
    private List<RTTrendData> m_Data = new List<RTTrendData>();
    public List<RTTrendData> Data
    {
      get { return m_Data; }
      set { m_Data = value; }
    }
    private List<DeviceAPFData> m_APFLinks = new List<DeviceAPFData>();
    public List<DeviceAPFData> ApfLinks
    {
      get { return m_APFLinks; }
      set { m_APFLinks = value; }
    }
    private Zenledor.VDEConnectivity.FamilyInfoCacheItem m_FamilyInfo;
    public Zenledor.VDEConnectivity.FamilyInfoCacheItem FamilyInfo
    {
      get { return m_FamilyInfo; }
      set { m_FamilyInfo = value; }
    }
    private ShaftCentralLineDO m_ShaftCentralLineDO = new ShaftCentralLineDO();
    public ShaftCentralLineDO ShaftCentralLine
    {
      get { return m_ShaftCentralLineDO; }
      set { m_ShaftCentralLineDO = value; }
    }
  }


  [Serializable]
  public sealed class CalcParameter
  {
    private RelBandProperties m_Parameter;

    public RelBandProperties Parameter
    {
      get { return m_Parameter; }
      set { m_Parameter = value; }
    }
    /// <summary>
    /// The public name differs from the field name; the value stays -1 unless set and is written
    /// into the handler checksum.
    /// </summary>
    public int TachChannelNumber
    {
        get { return m_TachoChannelNumber; }
        set { m_TachoChannelNumber = value; }
    }
    private int m_TachoChannelNumber = -1;
  
  }

  [Serializable]
  public sealed class RTTrendHandler
  {
    private ParameterProperties m_Parameter;

    private int m_RotationNumber;
    private ParamRegionProperties m_ParamRegion;
    private uint m_TrendValueCount;
    /// <summary>
    /// Кэшированный набор (Relative band)
    /// </summary>
    private CalcParameter m_RelBand;
    private CalcParameter[] m_RemBand;
    private CalcParameter m_PhaseRelBand;
    /// <summary>
    /// Stays -1 until set.
    /// </summary>
    private int m_PhaseTag = -1;
    private SignalTypes m_ParamSignalType;
    private Guid m_DeviceID;

    public ParameterProperties Parameter
    {
      get { return m_Parameter; }
      set { m_Parameter = value; }
    }

    public ParamRegionProperties ParamRegion
    {
      get { return m_ParamRegion; }
      set { m_ParamRegion = value; }
    }
    public uint TrendValueCount
    {
      get { return m_TrendValueCount; }
      set { m_TrendValueCount = value; }
    }
    public int RotationNumber
    {
      get { return m_RotationNumber; }
      set { m_RotationNumber = value; }
    }
    public int PhaseTag
    {
      get { return m_PhaseTag; }
      set { m_PhaseTag = value; }
    }
    public CalcParameter RelBand
    {
      get { return m_RelBand; }
      set { m_RelBand = value; }
    }
    public CalcParameter[] RemBand
    {
      get { return m_RemBand; }
      set { m_RemBand = value; }
    }
    public CalcParameter PhaseRelBand
    {
      get { return m_PhaseRelBand; }
      set { m_PhaseRelBand = value; }
    }

    public SignalTypes ParamSignalType
    {
      get { return m_ParamSignalType; }
      set { m_ParamSignalType = value; }
    }

    public Guid DeviceID
    {
      get { return m_DeviceID; }
      set { m_DeviceID = value; }
    }
    

    /// <summary>
    /// Возвращает уникальную контрольную сумму для данного параметра тренда для кэша при поиске идентичных групп сравнения.
    /// </summary>
    public int GetComparisonCheckSum()
    {
      // Только те свойства берутся в расчет, которые влияют на вычисление тренда
      Crc32 crcCalc = new Crc32();
      // Builds a byte image of the selected settings in memory and runs CRC32 over it, so the
      // order and width of each write define the checksum. Reordering or retyping a write changes
      // every result, and stored checksums will no longer match. Parameter must be non-null, and
      // any band that is set must have a non-null Parameter; otherwise a NullReferenceException is
      // thrown.
      MemoryStream stream = new MemoryStream();
      BinaryWriter writer = new BinaryWriter(stream);
      crcCalc.Reset();
      int res=0;

      writer.Write((int)Parameter.UnitType);
      writer.Write(Parameter.IsCalculated);
      writer.Write((int)Parameter.ParameterValueType);

      // Band range fields are added only when Parameter is a BandProperties.
      BandProperties p = Parameter as BandProperties;
      if (p != null)
      {
        writer.Write((int)p.BandType);
        writer.Write(p.LowBandRange);
        writer.Write(p.HighBandRange);
      }
      if (RelBand != null)
      {
        // Casting the multiplier to double fixes its width at eight bytes in the image.
        writer.Write((double)RelBand.Parameter.Multiplier);
        writer.Write(RelBand.TachChannelNumber);
      }
      if (RemBand != null)
      {
        // Each remote band adds its multiplier and tach channel in array order, so the same bands
        // in another order give another checksum.
        for (int i = 0; i < RemBand.Length; i++)
        {
          writer.Write((double)RemBand[i].Parameter.Multiplier);
          writer.Write(RemBand[i].TachChannelNumber);
        }
      }
      if (PhaseRelBand != null)
      {
        writer.Write((double)PhaseRelBand.Parameter.Multiplier);
        writer.Write(PhaseRelBand.TachChannelNumber);
      }
      writer.Write((int)ParamSignalType);
      // The order number counts only for regime and derived parameters; for other signal types,
      // two handlers that differ only in OrderNumer get the same checksum.
      if (ParamSignalType == Zenledor.DomainObjects.SignalTypes.RegimeParameter ||
          ParamSignalType == Zenledor.DomainObjects.SignalTypes.DerivedParameter)
      {
        writer.Write(Parameter.OrderNumer);
      }
      
      crcCalc.Update(stream.ToArray());
      // The CRC value is cast to int unchecked, so a CRC of 0xFFFFFFFF comes out as -1.
      res = (int)crcCalc.Value;
      return res;
    }
  }



  [Serializable]
  public sealed class RTTrendData
  {
    private float[] m_Data;
    private bool[] m_Ok;
    public float[] Data
    {
      get { return m_Data; }
      set { m_Data = value; }
    }
    public bool[] Ok
    {
      get { return m_Ok; }
      set { m_Ok = value; }
    }
  }

  #region WELNOZA band processor trends fileformat


  [Serializable]
  public class OnlineDeviceWelnozaTrendParamMeanDO
  {
    public OnlineDeviceWelnozaTrendParamMeanDO()
    {
      // All three series start empty, so they are non-null on construction.
      m_Validities = new List<byte>();
      m_MinValues = new List<float>();
      m_MaxValues = new List<float>();
    }

    private IList<float> m_MinValues;

    public IList<float> MinValues
    {
      get { return m_MinValues; }
      set { m_MinValues = value; }
    }

    private IList<float> m_MaxValues;

    public IList<float> MaxValues
    {
      get { return m_MaxValues; }
      set { m_MaxValues = value; }
    }

    private IList<byte> m_Validities;

    public IList<byte> Validities
    {
      get { return m_Validities; }
      set { m_Validities = value; }
    }
  }

  [Serializable]
  public class OnlineDeviceWelnozaTrendsVibroChannelDO
  {
    public OnlineDeviceWelnozaTrendsVibroChannelDO()
    {
      // A list of pairs keeps insertion order and allows a parameter to appear more than once,
      // which a dictionary would not.
      m_Params = new List<KeyValuePair<ParameterProperties, OnlineDeviceWelnozaTrendParamMeanDO>>();
      m_ParameterNumbers = new List<ushort>();
    }

    private IList<KeyValuePair<ParameterProperties, OnlineDeviceWelnozaTrendParamMeanDO>> m_Params;

    public IList<KeyValuePair<ParameterProperties, OnlineDeviceWelnozaTrendParamMeanDO>> Params
    {
      get { return m_Params; }
      set { m_Params = value; }
    }

    /// <summary>
    /// Not serialized; the formatter does not run the constructor on deserialization, so after a
    /// round trip this list is null.
    /// </summary>
    [NonSerialized]
    private IList<ushort> m_ParameterNumbers;

    public IList<ushort> ParameterNumbers
    {
      get { return m_ParameterNumbers; }
      set { m_ParameterNumbers = value; }
    }
  }

  [Serializable]
  public class RTWelnozaTrendsDO
  {
    public RTWelnozaTrendsDO()
    {
      // Every collection starts empty, and channel and regime entries are keyed by ushort number.
      m_Times = new List<long>();
      m_VibroChannels = new Dictionary<ushort, OnlineDeviceWelnozaTrendsVibroChannelDO>();
      m_TachoChannels = new Dictionary<ushort, OnlineDeviceWelnozaTrendParamMeanDO>();
      m_RegimeParams = new Dictionary<ushort, OnlineDeviceWelnozaTrendParamMeanDO>();
    }

    private Dictionary<ushort, OnlineDeviceWelnozaTrendsVibroChannelDO> m_VibroChannels;

    public Dictionary<ushort, OnlineDeviceWelnozaTrendsVibroChannelDO> VibroChannels
    {
      get { return m_VibroChannels; }
      set { m_VibroChannels = value; }
    }

    private Dictionary<ushort, OnlineDeviceWelnozaTrendParamMeanDO> m_TachoChannels;

    public Dictionary<ushort, OnlineDeviceWelnozaTrendParamMeanDO> TachoChannels
    {
      get { return m_TachoChannels; }
      set { m_TachoChannels = value; }
    }

    private Dictionary<ushort, OnlineDeviceWelnozaTrendParamMeanDO> m_RegimeParams;

    public Dictionary<ushort, OnlineDeviceWelnozaTrendParamMeanDO> RegimeParams
    {
      get { return m_RegimeParams; }
      set { m_RegimeParams = value; }
    }

    private IList<long> m_Times;

    public IList<long> Times
    {
      get { return m_Times; }
      set { m_Times = value; }
    }
  }
  #endregion
}
