using System;
using System.Collections.Generic;

using Zenledor.DomainObjects;
using Zenledor.VDEFacade;

namespace Zenledor.VDEConnectivity {

  /// <summary>
  /// Модель для передачи по каналу работы связи с VDE
  /// </summary>
  [Serializable]
  public class OnLineDeviceModelDO : BaseDO {

    #region Переопределение

    /// <summary>
    /// Состояние объекта было изменено
    /// </summary>
    public override Boolean IsChanged {
        // The flag also turns true when the nested properties object reports a change, even if no
        // setter on this model ran.
        get{
          return m_Properties.IsChanged || m_IsChanged;
        }
    }

    /// <summary>
    /// Состояние объекта было изменено
    /// </summary>
    public override Boolean IsGlobalChanged {
        get {
          // Any changed channel, whether vibro, tacho or SAU, marks the whole device model as
          // globally changed, so the channel lists are checked before the object's own flags.
          foreach (ChannelConfigDO cfg in m_arrVibro) {
            if (cfg.IsGlobalChanged)
              return true;
          }
          foreach (ChannelConfigDO cfg in m_arrTacho) {
            if (cfg.IsGlobalChanged)
              return true;
          }
          foreach (SauChannelConfigDO cfg in m_arrSau) {
            if (cfg.IsGlobalChanged)
              return true;
          }
          // Reached only when no channel reports a change; a null channel list would throw during
          // the loops above.
          return m_Properties.IsChanged || m_IsGlobalChanged;
        }
    }


    #endregion

    #region Поля

    /// <summary>
    /// Свойства прибора
    /// </summary>
    private OnlineDeviceProperties m_Properties = new OnlineDeviceProperties();

    /// <summary>
    /// Конфигурация VIBRO каналов
    /// </summary>
    private List<ChannelConfigDO> m_arrVibro = new List<ChannelConfigDO>();

    /// <summary>
    /// Конфигурация  TACHO каналов
    /// </summary>
    private List<ChannelConfigDO> m_arrTacho = new List<ChannelConfigDO>();

    /// <summary>
    /// Конфигурация SAU каналов
    /// </summary>
    private List<SauChannelConfigDO> m_arrSau = new List<SauChannelConfigDO>();

    #endregion

    #region Открытые свойства

    /// <summary>
    /// Свойства прибора
    /// </summary>
    public OnlineDeviceProperties Properties {
      get {
        return m_Properties;
      }
      set {
        // Replacing the properties object marks both flags, while editing the existing one is
        // caught only through m_Properties.IsChanged in the getters.
        m_Properties = value;
        m_IsChanged = true;
        m_IsGlobalChanged = true;
      }
    }

    /// <summary>
    /// Конфигурация VIBRO каналов
    /// </summary>
    public List<ChannelConfigDO> Vibro {
      get {
        return m_arrVibro;
      }
      set {
        // Swapping the list sets only the global flag, not IsChanged; adding to or removing from
        // the returned list sets neither flag, and only items that report IsGlobalChanged
        // themselves are detected.
        m_arrVibro = value;
        m_IsGlobalChanged = true;
      }
    }

    /// <summary>
    /// Конфигурация  TACHO каналов
    /// </summary>
    public List<ChannelConfigDO> Tacho {
      get {
        return m_arrTacho;
      }
      set {
        // Same rule as Vibro: only replacing the list itself is recorded.
        m_arrTacho = value;
        m_IsGlobalChanged = true;
      }
    }

    /// <summary>
    /// Конфигурация SAU каналов
    /// </summary>
    public List<SauChannelConfigDO> Sau {
      get {
        return m_arrSau;
      }
      set {
        // Same rule as Vibro: only replacing the list itself is recorded.
        m_arrSau = value;
        m_IsGlobalChanged = true;
      }
    }

    #endregion
  }

  /// <summary>
  /// Канал физического прибора
  /// </summary>
  [Serializable]
  public class ChannelConfigDO : BaseDO {

    #region Поля
    /// <summary>
    /// Номер канала
    /// </summary>
    private int m_ChannelNumber;

    /// <summary>
    /// Ид точки контроля или Ид точки контроля элмента узла модели
    /// </summary>
    private Guid m_PointId = Guid.Empty;

    /// <summary>
    /// Ид канала точки контроля
    /// </summary>
    private Guid m_PointChannelId = Guid.Empty;

    /// <summary>
    /// Номер точки в ASTD2
    /// </summary>
    private int m_ASTD2PointNumber = -1;

    #endregion

    #region Открытые свойства
    
    /// <summary>
    /// Номер канала
    /// </summary>
    public int ChannelNumber {
      get {
        return m_ChannelNumber;
      }
      set {
        // Every setter in this class raises both flags, even when the new value equals the old
        // one.
        m_ChannelNumber = value;
        m_IsChanged = true;
        m_IsGlobalChanged = true;
      }
    }

    /// <summary>
    /// Ид точки контроля или Ид точки контроля элмента узла модели
    /// </summary>
    public Guid PointId {
      get {
        return m_PointId;
      }
      set {
        m_PointId = value;
        m_IsChanged = true;
        m_IsGlobalChanged = true;
      }
    }

    /// <summary>
    /// Ид канала точки контроля
    /// </summary>
    public Guid PointChannelId {
      get {
        return m_PointChannelId;
      }
      set {
        m_PointChannelId = value;
        m_IsChanged = true;
        m_IsGlobalChanged = true;
      }
    }

    /// <summary>
    /// Номер точки в ASTD2
    /// </summary>
    public int ASTD2PointNumber {
      get {
        return m_ASTD2PointNumber;
      }
      set {
        // The field starts at -1, so a point number that was never set can be told apart from 0.
        m_ASTD2PointNumber = value;
        m_IsChanged = true;
        m_IsGlobalChanged = true;
      }
    }

    #endregion
  }

  /// <summary>
  /// Канал физического прибора
  /// </summary>
  [Serializable]
  public class SauChannelConfigDO : ChannelConfigDO {

    #region Поля
    /// <summary>
    /// Минимальное значение
    /// </summary>
    private float m_Min;

    /// <summary>
    /// Максимальное значение
    /// </summary>
    private float m_Max;

    #endregion

    #region Открытые свойства

    /// <summary>
    /// Минимальное значение
    /// </summary>
    public float Min {
      get {
        return m_Min;
      }
      set {
        // The setters do not check that Min stays below Max; callers keep the range consistent.
        m_Min = value;
        m_IsChanged = true;
        m_IsGlobalChanged = true;
      }
    }

    /// <summary>
    /// Максимальное значение
    /// </summary>
    public float Max {
      get {
        return m_Max;
      }
      set {
        m_Max = value;
        m_IsChanged = true;
        m_IsGlobalChanged = true;
      }
    }

    #endregion
  }

  /// <summary>
  /// Описатель краткого параметра канала/точки/элемента
  /// </summary>
  [Serializable]
  public class ShortParamInfoDO {

    #region Открытые свойства
    /// <summary>
    /// Тип сигнала
    /// </summary>
    public SignalTypes SignalType {
      // The backing field starts as SignalTypes.NotSignal (-1), which marks the type as not yet
      // set.
      get {
        return m_SignalType;
      }
      set {
        m_SignalType = value;
      }
    }

    /// <summary>
    /// Тип значения параметра.
    /// </summary>
    public ValueTypes ParamValueType {
      // Like SignalType, this starts as ValueTypes.Undefined until it is assigned.
      get {
        return m_ParamValueType;
      }
      set {
        m_ParamValueType = value;
      }
    }


    /// <summary>
    /// Ид параметра, по которому могут загружаться линии детализации
    /// </summary>
    public Guid ParameterID {
      get {
        return m_ParameterID;
      }
      set {
        m_ParameterID = value;
      }
    }

    #endregion

    #region Поля
    /// <summary>
    /// Тип сигнала
    /// </summary>
    private SignalTypes m_SignalType = SignalTypes.NotSignal;

    /// <summary>
    /// Тип значения параметра.
    /// </summary>
    private ValueTypes m_ParamValueType = ValueTypes.Undefined;

    /// <summary>
    /// Ид параметра, по которому могут загружаться линии детализации
    /// </summary>
    private Guid m_ParameterID;
    #endregion

  }

  /// <summary>
  /// Описатель параметра
  /// </summary>
  [Serializable]
  public class ParameterInfoDO : BaseDO {
    #region Открытые свойства

    /// <summary>
    /// Краткое описание параметра
    /// </summary>
    public ShortParamInfoDO SParamInfo {
      // Assigning does not touch any change flag, unlike the device and channel models, so edits
      // here do not show up in IsChanged.
      get {
        return m_SParamInfo;
      }
      set {
        m_SParamInfo = value;
      }
    }


    /// <summary>
    /// Ид канала, по которому может загружаться сигнал детализации
    /// </summary>
    public Guid ChannelID {
      get {
        return m_ChannelID;
      }
      set {
        m_ChannelID = value;
      }
    }

    /// <summary>
    /// Ид точки, по которой может быть загружен сигнал детализации
    /// </summary>
    public Guid PointID {
      get {
        return m_PointID;
      }
      set {
        m_PointID = value;
      }
    }

    /// <summary>
    /// Ид элемента элемента модели, по которому могут загружаться линии детализации и сигналы
    /// </summary>
    public Guid ElementID {
      get {
        return m_ElementID;
      }
      set {
        m_ElementID = value;
      }
    }

    /// <summary>
    /// Маршрут параметра
    /// </summary>
    public List<ShortParamInfoDO> ParameterPath {
      // The list may be replaced by null; readers have to allow for that.
      get {
        return m_ParameterPath;
      }
      set {
        m_ParameterPath = value;
      }
    }

    #endregion

    #region Поля
    /// <summary>
    /// Маршрут параметра
    /// </summary>
    private List<ShortParamInfoDO> m_ParameterPath = new List<ShortParamInfoDO>();

    /// <summary>
    /// Ид канала, по которому может загружаться сигнал детализации
    /// </summary>
    private Guid m_ChannelID = Guid.Empty;

    /// <summary>
    /// Ид точки, по которой может быть загружен сигнал детализации
    /// </summary>
    private Guid m_PointID = Guid.Empty;

    /// <summary>
    /// Ид элемента элемента модели, по которому могут загружаться линии детализации и сигналы
    /// </summary>
    private Guid m_ElementID = Guid.Empty;

    /// <summary>
    /// Краткое описание параметра
    /// </summary>
    private ShortParamInfoDO m_SParamInfo = new ShortParamInfoDO();
    #endregion
  }

  /// <summary>
  /// Способ, задающий какие данные о конкретной точке существуют в AstdServer-е
  /// </summary>
  [Serializable]
  public class PointExistingAdditionalDataTypes {

    #region Поля

    /// <summary>
    /// APF
    /// </summary>
    private bool m_HaveDeviceAPFData;

    /// <summary>
    /// Длинные сигналы в описании не нуждаются. имеют ФИКСИРОВАННЫЙ ИД.
    /// </summary>
    private bool m_HaveLongSignalData;

    /// <summary>
    /// Тренды
    /// </summary>
    private bool m_HaveFastTrendData;

    /// <summary>
    /// Черный ящик
    /// </summary>
    private bool m_HaveBlackBoxData;

    /// <summary>
    /// Bump test
    /// </summary>
    private bool m_HaveBumpTestData;

    #endregion

    #region Открытые свойства

    /// <summary>
    /// APF
    /// </summary>
    public bool HaveDeviceApfData {
      get {
        return m_HaveDeviceAPFData;
      }
      set {
        m_HaveDeviceAPFData = value;
      }
    }

    /// <summary>
    /// Длинные сигналы в описании не нуждаются. имеют ФИКСИРОВАННЫЙ ИД.
    /// </summary>
    public bool HaveLongSignalData {
      get {
        return m_HaveLongSignalData;
      }
      set {
        m_HaveLongSignalData = value;
      }
    }

    /// <summary>
    /// Тренды
    /// </summary>
    public bool HaveFastTrendData {
      get {
        return m_HaveFastTrendData;
      }
      set {
        m_HaveFastTrendData = value;
      }
    }

    /// <summary>
    /// Черный ящик
    /// </summary>
    public bool HaveBlackBoxData {
      get {
        return m_HaveBlackBoxData;
      }
      set {
        m_HaveBlackBoxData = value;
      }
    }

    /// <summary>
    /// Bump test
    /// </summary>
    public bool HaveBumpTestData {
      get {
        return m_HaveBumpTestData;
      }
      set {
        m_HaveBumpTestData = value;
      }
    }

    #endregion
  }

  /// <summary>
  /// Состояние событий (тревог) точки
  /// </summary>
  [Serializable]
  public class PointAlarmsDO : BaseDO {

    #region Поля

    /// <summary>
    /// Тревоги каналов
    /// </summary>
    private Dictionary<Guid, EventStatusTypes> m_ChannelsAlarm = new Dictionary<Guid, EventStatusTypes>();

    /// <summary>
    /// События параметров
    /// </summary>
    private Dictionary<Guid, Dictionary<Guid, EventStatusTypes>> m_ChannelEventAlarm = new Dictionary<Guid, Dictionary<Guid, EventStatusTypes>>();

    #endregion

    #region Открытые свойства

    /// <summary>
    /// Тревоги каналов
    /// </summary>
    public Dictionary<Guid, EventStatusTypes> ChannelsAlarm {
      // Both dictionaries can be replaced wholesale, and null is not rejected.
      get {
        return m_ChannelsAlarm;
      }
      set {
        m_ChannelsAlarm = value;
      }
    }

    /// <summary>
    /// События параметров
    /// </summary>
    public Dictionary<Guid, Dictionary<Guid, EventStatusTypes>> ChannelEventAlarm {
      get {
        return m_ChannelEventAlarm;
      }
      set {
        m_ChannelEventAlarm = value;
      }
    }

    #endregion
  }

  /// <summary>
  /// Информация о конкретной точке в архиве
  /// </summary>
  [Serializable]
  public class PointInfoDO : BaseDO {
    #region Открытые свойства
    /// <summary>
    /// Ид точки
    /// </summary>
    public Guid PointID {
      get {
        return m_PointID;
      }
      set {
        m_PointID = value;
      }
    }

    /// <summary>
    /// Ид элемента
    /// </summary>
    public Guid ElementID {
      get {
        return m_ElementID;
      }
      set {
        m_ElementID = value;
      }
    }
    /// <summary>
    /// Ид элемента элемента модели, описывающего машину
    /// </summary>
    public Guid MachineElementID {
      get {
        return m_MachineElementID;
      }
      set {
        m_MachineElementID = value;
      }
    }

    /// <summary>
    /// Ид модели машины в ASTD2
    /// </summary>
    public Guid MachineModelID {
      get {
        return m_MachineModelID;
      }
      set {
        m_MachineModelID = value;
      }
    }

    #endregion

    #region Поля

    /// <summary>
    /// Ид точки
    /// </summary>
    private Guid m_PointID = Guid.Empty;

    /// <summary>
    /// Ид элемента
    /// </summary>
    private Guid m_ElementID = Guid.Empty;

    /// <summary>
    /// Ид модели машины в ASTD2 к которой принадлежит данная точка
    /// </summary>
    private Guid m_MachineModelID = Guid.Empty;

    /// <summary>
    /// Ид элемента элемента модели, описывающего машину
    /// </summary>
    private Guid m_MachineElementID = Guid.Empty;

    #endregion


  }
  /// <summary>
  /// Модель точки расширенного представления
  /// </summary>
  [Serializable]
  public class ExtendedModelPointDO : BaseDO {

    #region Поля
    /// <summary>
    /// Модель точки
    /// </summary>
    public ModelPointDO PointDO;
    /// <summary>
    /// Подшипник скольжения
    /// </summary>
    public SlideBearingDO SlideBearing;
    /// <summary>
    /// Подшипник качения
    /// </summary>
    public List<RollingBearingDO> RollingBearings;
    /// <summary>
    /// Зубчатое зацепление
    /// </summary>
    public List<GearingDO> Gearings;

    #endregion
  }

  /// <summary>
  /// Точки машины
  /// </summary>
  [Serializable]
  public class MachinePointsDO : BaseDO
  {
    /// <summary>
    /// Модели точек МЭ
    /// </summary>
    [NonSerialized]
    public SortedDictionary<Guid, ModelPointDO[]> m_EMToModelPoints = new SortedDictionary<Guid, ModelPointDO[]>();
    
    /// <summary>
    /// Список машинных точек, принадлежащих машине
    /// </summary>
    [NonSerialized]
    public SortedDictionary<Guid, Guid> m_EMAToEM = new SortedDictionary<Guid, Guid>();
    /// <summary>
    /// Список машинных точек, принадлежащих машине
    /// </summary>
    [NonSerialized]
    public SortedDictionary<Guid, MachinePoint[]> m_EMAToMachinePoints = new SortedDictionary<Guid, MachinePoint[]>();

    #region SERIALISATION
    /// <summary>
    /// The stream and manager live only for the length of one serialize or deserialize callback, so
    /// they are excluded from the serialized state.
    /// </summary>
    [NonSerialized]
    private System.IO.MemoryStream m_SerStream;
    /// <summary>
    /// m_Data is the only field that carries the three dictionaries through standard serialization,
    /// because the dictionaries themselves are marked NonSerialized.
    /// </summary>
    private byte[] m_Data;
    [NonSerialized]
    private ASTDCommonInterfaces.ASTDSerializerManager m_SMgr;

    /// <summary>
    /// The layout written here is the base fields first, then EMA to machine points, then EMA to
    /// EM, then EM to model points. Each dictionary starts with an Int32 count and each array with
    /// an Int32 length. The reader must consume the data in exactly this order.
    /// </summary>
    [System.Runtime.Serialization.OnSerializing]
    internal void OnSerializing(System.Runtime.Serialization.StreamingContext context)
    {
      m_SerStream = new System.IO.MemoryStream();
      System.IO.BinaryWriter drProvider = new System.IO.BinaryWriter(m_SerStream);
      m_SMgr = new ASTDCommonInterfaces.ASTDSerializerManager();
      ForWriteToStream(drProvider);
      drProvider.Write(m_EMAToMachinePoints.Count);
      foreach (var item in m_EMAToMachinePoints)
      {
        // A Guid is written as a raw 16-byte array with no length prefix, so the reader must read
        // exactly 16 bytes.
        drProvider.Write(item.Key.ToByteArray());
        drProvider.Write(item.Value.Length);
        for (int i = 0; i < item.Value.Length; i++)
        {
          m_SMgr.WriteObjectToStream(item.Value[i], drProvider);
        }
      }
      drProvider.Write(m_EMAToEM.Count);
      foreach (var item in m_EMAToEM)
      {
        drProvider.Write(item.Key.ToByteArray());
        drProvider.Write(item.Value.ToByteArray());
      }
      drProvider.Write(m_EMToModelPoints.Count);
      foreach (var item in m_EMToModelPoints)
      {
        drProvider.Write(item.Key.ToByteArray());
        drProvider.Write(item.Value.Length);
        for (int i = 0; i < item.Value.Length; i++)
        {
          m_SMgr.WriteObjectToStream(item.Value[i], drProvider);
        }
      }
      // Pack everything into m_Data before the formatter reads the fields, since this callback
      // runs before serialization.
      this.m_Data = this.m_SerStream.ToArray();
      m_SerStream.Close();
      m_SMgr.Dispose();
    }


    /// <summary>
    /// This runs after the formatter has restored m_Data and rebuilds the NonSerialized
    /// dictionaries from it, even though the method is named OnDeserializing.
    /// </summary>
    [System.Runtime.Serialization.OnDeserialized]
    internal void OnDeserializing(System.Runtime.Serialization.StreamingContext context)
    {
      m_SerStream = new System.IO.MemoryStream(m_Data);
      m_SerStream.Position = 0;
      System.IO.BinaryReader br = new System.IO.BinaryReader(m_SerStream);
      m_SMgr = new ASTDCommonInterfaces.ASTDSerializerManager();
      ForReadFromStream(br);
      {
        this.m_EMAToMachinePoints = new SortedDictionary<Guid, MachinePoint[]>();
        int itCount = br.ReadInt32();
        for (int it = 0; it < itCount; it++)
        {
          var id = new byte[(128 / 8)];
          // The 16 comes from 128 bits / 8, the size of a Guid. The return value of Read is
          // ignored, so a truncated stream leaves zeros in the buffer instead of failing here.
          br.Read(id, 0, (128 / 8));
          var emaID = new Guid(id);
          int ptsCount = br.ReadInt32();
          MachinePoint[] pts = new MachinePoint[ptsCount];
          for (int ptsIt = 0; ptsIt < ptsCount; ptsIt++)
	  {
		 pts[ptsIt] = (MachinePoint)m_SMgr.ReadObjectFromStream(br, typeof(MachinePoint));
	  }
          // Add throws on a duplicate key; keys from a SortedDictionary are unique when written,
          // so this happens only if the data is corrupt.
          m_EMAToMachinePoints.Add(emaID, pts);
        }
      }
      {
        this.m_EMAToEM = new SortedDictionary<Guid, Guid>();
        int itCount = br.ReadInt32();
        for (int it = 0; it < itCount; it++)
        {
          var buff = new byte[(128 / 8)];
          br.Read(buff, 0, (128/8));
          var ematID = new Guid(buff);
          // The same buffer is reused for the second Guid; this works because the first Guid has
          // already been constructed from the buffer.
          br.Read(buff, 0, (128 / 8));
          var emID = new Guid(buff);
          m_EMAToEM.Add(ematID, emID);
        }
      }
      {
        m_EMToModelPoints = new SortedDictionary<Guid, ModelPointDO[]>();
        int itCount = br.ReadInt32();
        for (int it = 0; it < itCount; it++)
        {
          var buff = new byte[(128 / 8)];
          br.Read(buff, 0, (128 / 8));
          var mtID = new Guid(buff);
          int ptsCount = br.ReadInt32();
          var pts = new ModelPointDO[ptsCount];
          for (int ptsIt = 0; ptsIt < ptsCount; ptsIt++)
          {
             pts[ptsIt] = (ModelPointDO)m_SMgr.ReadObjectFromStream(br, typeof(ModelPointDO));
          }
          m_EMToModelPoints.Add(mtID, pts);
        }
      }
      m_SerStream.Close();
      m_SMgr.Dispose();
      // Drop the packed bytes once they are decoded; the dictionaries now hold the state.
      this.m_Data = null;
    }
    #endregion

  }

  /// <summary>
  /// Вращение
  /// </summary>
  [Serializable]
  public class RotationDO : BaseDO {

    /// <summary>
    /// Состояние объекта было изменено
    /// </summary>
    public override Boolean IsChanged {
      get {
        return m_Properties.IsChanged || m_IsChanged;
      }
    }

    /// <summary>
    /// Состояние объекта было изменено
    /// </summary>
    public override Boolean IsGlobalChanged {
      get {
        // As with the other models, changes made inside the properties object count as changes to
        // the owner.
        return m_Properties.IsChanged || m_IsGlobalChanged;
      }
    }

    /// <summary>
    /// Свойства вращения
    /// </summary>
    public RotationProperties Properties {
      get {
        return m_Properties;
      }
      set {
        m_Properties = value;
        m_IsChanged = true;
        m_IsGlobalChanged = true;
      }
    }

    /// <summary>
    /// Свойства вращения
    /// </summary>
    public RotationProperties m_Properties = new RotationProperties();
  }
  /// <summary>
  /// Подшипник скольжения
  /// </summary>
  [Serializable]
  public class SlideBearingDO : BaseDO, ASTDCommonInterfaces.IASTDStreamSerializer {

    #region Поля
    /// <summary>
    /// Свойства подшипника скольжения
    /// </summary>
    private SlideBearingProperties m_Properties = new SlideBearingProperties();

    /// <summary>
    /// Номер вращения
    /// </summary>
    private int m_RotationNumber;

    #endregion

    #region Открытые свойства
    /// <summary>
    /// Свойства подшипника скольжения
    /// </summary>
    public SlideBearingProperties Properties {
      get {
        return m_Properties;
      }
      set {
        m_Properties = value;
        m_IsChanged = true;
        m_IsGlobalChanged=true;
      }
    }

    /// <summary>
    /// Номер вращения
    /// </summary>
    public int RotationNumber {
      get {
        return m_RotationNumber;
      }
      set {
        m_RotationNumber = value;
        m_IsChanged = true;
        m_IsGlobalChanged = true;
      }
    }

    #endregion

    #region Переопределение

    /// <summary>
    /// Состояние объекта было изменено
    /// </summary>
    public override Boolean IsChanged {
        get{
          return m_Properties.IsChanged || m_IsChanged;
        }
    }

    /// <summary>
    /// Состояние объекта было изменено
    /// </summary>
    public override Boolean IsGlobalChanged {
        get {
          return m_Properties.IsChanged || m_IsGlobalChanged;
        }
    }
    
    #endregion

    #region ASTDCommonInterfaces.IASTDStreamSerializer Members


    /// <summary>
    /// Field order must match WriteToStream exactly: base fields, then properties, then rotation
    /// number.
    /// </summary>
    public void ReadFromStream(ASTDCommonInterfaces.IASTDDeSerializerManager mng, System.IO.BinaryReader br)
    {
      ForReadFromStream(br);
      // The "as" cast gives null instead of throwing if the stream holds another type.
      m_Properties = mng.ReadObjectFromStream(br, typeof(SlideBearingProperties)) as SlideBearingProperties;
      m_RotationNumber = br.ReadInt32();
    }

    public void WriteToStream(ASTDCommonInterfaces.IASTDSerializerManager mng, System.IO.BinaryWriter bw)
    {
      ForWriteToStream(bw);
      mng.WriteObjectToStream(m_Properties, bw);
      bw.Write(m_RotationNumber);
    }

    #endregion
  }

  /// <summary>
  /// Подшипник качения
  /// </summary>
  [Serializable]
  public class RollingBearingDO : BaseDO, ASTDCommonInterfaces.IASTDStreamSerializer {
    #region Поля
    /// <summary>
    /// Свойства подшипника качения
    /// </summary>
    private RollingBearingProperties m_Properties = new RollingBearingProperties();

    /// <summary>
    /// Номер вращения
    /// </summary>
    private int m_RotationNumber;

    /// <summary>
    /// Тип источника.
    /// Отношение ссылается на эту модель потому, что работает с базой данных ASTD2.
    /// 0 - RollingElementBearing
    /// 1 - ABComponent
    /// </summary>
    private int m_Source;

    #endregion

    #region Открытые свойства
    /// <summary>
    /// Свойства подшипника качения
    /// </summary>
    public RollingBearingProperties Properties {
      get {
        return m_Properties;
      }
      set {
        m_Properties = value;
        m_IsChanged = true;
        m_IsGlobalChanged = true;
      }
    }

    /// <summary>
    /// Номер вращения
    /// </summary>
    public int RotationNumber {
      get {
        return m_RotationNumber;
      }
      set {
        m_RotationNumber = value;
        m_IsChanged = true;
        m_IsGlobalChanged = true;
      }
    }
    
    /// <summary>
    /// Тип источника
    /// Отношение ссылается на эту модель потому, что работает с базой данных ASTD2.
    /// 0 - RollingElementBearing
    /// 1 - ABComponent
    /// </summary>
    public int Source {
      get {
        return m_Source;
      }
      set {
        m_Source = value;
        m_IsChanged = true;
        m_IsGlobalChanged = true;
      }
    }

    #endregion

    #region Переопределение

    /// <summary>
    /// Состояние объекта было изменено
    /// </summary>
    public override Boolean IsChanged {
        get{
          return m_Properties.IsChanged || m_IsChanged;
        }
    }

    /// <summary>
    /// Состояние объекта было изменено
    /// </summary>
    public override Boolean IsGlobalChanged {
        get {
          return m_Properties.IsChanged || m_IsGlobalChanged;
        }
    }
    
    #endregion

    #region ASTDCommonInterfaces.IASTDStreamSerializer Members


    /// <summary>
    /// Field order must match WriteToStream exactly: base fields, then properties, then rotation
    /// number, then source.
    /// </summary>
    public void ReadFromStream(ASTDCommonInterfaces.IASTDDeSerializerManager mng, System.IO.BinaryReader br)
    {
      ForReadFromStream(br);
      m_Properties = mng.ReadObjectFromStream(br, typeof(RollingBearingProperties)) as RollingBearingProperties;
      m_RotationNumber = br.ReadInt32();
      m_Source = br.ReadInt32();
    }

    public void WriteToStream(ASTDCommonInterfaces.IASTDSerializerManager mng, System.IO.BinaryWriter bw)
    {
      ForWriteToStream(bw);
      mng.WriteObjectToStream(m_Properties, bw);
      bw.Write(m_RotationNumber);
      bw.Write(m_Source);
    }

    #endregion
  }
  /// <summary>
  /// Зубчатое зацепление
  /// </summary>
  [Serializable]
  public class GearingDO : BaseDO, ASTDCommonInterfaces.IASTDStreamSerializer {
    #region Поля
    /// <summary>
    /// Свойства зубчатого зацепления
    /// </summary>
    private GearingProperties m_Properties = new GearingProperties();

    /// <summary>
    /// Номер вращения
    /// </summary>
    private int m_RotationNumber;

    #endregion

    #region Открытые свойства
    /// <summary>
    /// Свойства зубчатого зацепления
    /// </summary>
    public GearingProperties Properties {
      get {
        return m_Properties;
      }
      set {
        m_Properties = value;
        m_IsChanged = true;
        m_IsGlobalChanged = true;
      }
    }

    /// <summary>
    /// Номер вращения
    /// </summary>
    public int RotationNumber {
      get {
        return m_RotationNumber;
      }
      set {
        m_RotationNumber = value;
        m_IsChanged = true;
        m_IsGlobalChanged = true;
      }
    }

    #endregion

    #region Переопределение

    /// <summary>
    /// Состояние объекта было изменено
    /// </summary>
    public override Boolean IsChanged {
        get{
          return m_Properties.IsChanged || m_IsChanged;
        }
    }

    /// <summary>
    /// Состояние объекта было изменено
    /// </summary>
    public override Boolean IsGlobalChanged {
        get {
          return m_Properties.IsChanged || m_IsGlobalChanged;
        }
    }
    
    #endregion

    #region ASTDCommonInterfaces.IASTDStreamSerializer Members


    /// <summary>
    /// Field order must match WriteToStream exactly: base fields, then properties, then rotation
    /// number.
    /// </summary>
    public void ReadFromStream(ASTDCommonInterfaces.IASTDDeSerializerManager mng, System.IO.BinaryReader br)
    {
      ForReadFromStream(br);
      m_Properties = mng.ReadObjectFromStream(br, typeof(GearingProperties)) as GearingProperties;
      m_RotationNumber = br.ReadInt32();
    }

    public void WriteToStream(ASTDCommonInterfaces.IASTDSerializerManager mng, System.IO.BinaryWriter bw)
    {
      ForWriteToStream(bw);
      mng.WriteObjectToStream(m_Properties, bw);
      bw.Write(m_RotationNumber);
    }

    #endregion
  }
}
