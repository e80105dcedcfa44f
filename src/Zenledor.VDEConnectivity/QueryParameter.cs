using System;
using System.Collections.Generic;

namespace Zenledor.VDEConnectivity {

  #region Сущности для параметров запроса

  /// <summary>
  /// Абстрактный класс уровня моделей данных, к которым следует обращать 
  /// для получения информации о входных параметрах выполняемой из командного интерфейса
  /// команды. Формируется в клиентской программе, на уровне моделей данных
  /// </summary>
  [Serializable]
  public abstract class QueryParameterShellDO : IEquatable<QueryParameterShellDO> 
  {

    #region Поля и переменные

    /// <summary>
    /// Тип выполняемой команды
    /// </summary>
    private readonly Int32 m_RealTimeCommandType;
    
    /// <summary>
    /// Идентификатор выполняемой команды
    /// </summary>
    private readonly Guid m_QueryID;

    /// <summary>
    /// Список возможных статусов заполнения кэша данных выполняемой команды
    /// </summary>
    private readonly List<RealTimeDataCacheStatuses> m_EnabledDataCacheStatuses;

    /// <summary>
    /// Входные данные команды.
    /// Передавать null, если никаких входных данных для обработки у
    /// команды не существует.
    /// </summary>
    protected Object m_InputData;

    #endregion Поля и переменные

    /// <summary>
    /// Конструктор выполняемой команды AstD2Server-а
    /// </summary>
    /// <param name="realTimeCommandType">Тип выполняемой команды реального времени</param>
    /// <param name="queryPeriod_in_msec">Период обновления результата</param>
    /// <param name="enabledDataCacheStatuses">Список возможных статусов заполнения кэша результата выполнения выполняемой команды</param>
    protected QueryParameterShellDO(RealTimeCommandTypes realTimeCommandType, IEnumerable<RealTimeDataCacheStatuses> enabledDataCacheStatuses, Int32 queryPeriod_in_msec) {
      // Unknown is refused so that every query is tied to a real command type.
      if (realTimeCommandType.Equals(RealTimeCommandTypes.Unknown)) {
        throw new ArgumentOutOfRangeException("QueryParameterDO: Тип выполняемой команды не может быть не определен.");
      }
      if (enabledDataCacheStatuses == null) {
        throw new ArgumentNullException("QueryParameterDO: Ссылка на список возможных вариантов заполнения кэша данных выполняемой команды не может быть null.");
      }
      m_EnabledDataCacheStatuses = new List<RealTimeDataCacheStatuses>();
      foreach (RealTimeDataCacheStatuses idx in enabledDataCacheStatuses) {
        // Empty and Undefined are filtered out, so a result in either state never counts as
        // holding data.
        if (!idx.Equals(RealTimeDataCacheStatuses.Empty) && !idx.Equals(RealTimeDataCacheStatuses.Undefined)) {
          m_EnabledDataCacheStatuses.Add(idx);
        }
      }
      // Throws if nothing remains after filtering, for example when the caller passes only Empty.
      // This is an ArgumentNullException even though the argument is not null.
      if (m_EnabledDataCacheStatuses.Count.Equals(0)) {
        throw new ArgumentNullException("QueryParameterDO: Список допустимых статусов заполнения кэша данных выполняемой команды не может быть пустым.");
      }
      // Each instance gets a fresh Guid, so two queries built with the same arguments are still
      // unequal.
      m_QueryID = Guid.NewGuid();
      m_RealTimeCommandType = (Int32) realTimeCommandType;
      QueryPeriod = queryPeriod_in_msec;
      m_InputData = null;
    }

    /// <summary>
    /// Открытое свойство типа выполняемой команды
    /// </summary>
    public RealTimeCommandTypes RealTimeCommandType 
    {
      get {
        return (RealTimeCommandTypes) m_RealTimeCommandType;
      }
    }

    /// <summary>
    /// Свойство возвращает типа выполняемой команды (в виде целочисленного значения) 
    /// </summary>
    public Int32 RealTimeCommandTypeAsInt
    {
      get 
      { 
        return m_RealTimeCommandType;
      }
    }

    /// <summary>
    /// Открытое свойство периода обновления результата
    /// </summary>
    public Int32 QueryPeriod { get; set; }

    /// <summary>
    /// Открытое свойство списка возможных статусов заполнения кэша данных выполняемой команды
    /// </summary>
    public List<RealTimeDataCacheStatuses> EnabledDataCacheStatuses 
    {
      get 
      { 
        return m_EnabledDataCacheStatuses; 
      }
    }
    
    /// <summary>
    ///  Свойство ID-ключа выполняемой команды
    /// </summary>
    public Guid QueryID 
    {
      get {
        return m_QueryID;
      }
    }

    /// <summary>
    ///  Свойство входных данных выполняемой команды
    /// </summary>
    public Object InputDataAsObject 
    {
      get 
      { 
        return m_InputData;
      }
    }
    
    #region Реализация IEquatable<T>
    public bool Equals(QueryParameterShellDO other) 
    {
      // Identity is the query Guid alone. A null "other" throws, and GetHashCode is not overridden
      // to match.
      return m_QueryID.Equals(other.m_QueryID);
    }

    #endregion 
  }
  
  /// <summary>
  /// Входные параметры для формирования таковового из командного интерфейса
  /// </summary>
  /// <typeparam name="T"></typeparam>
  [Serializable]
  public class QueryParameterDO<T> : QueryParameterShellDO where T : class
  {
    
    /// <summary>
    /// Открытый конструктор
    /// </summary>
    /// <param name="realTimeCommandType">Тип выполняемой команды реального времени</param>
    /// <param name="queryPeriod_in_msec">Период обновления результата</param>
    /// <param name="enabledDataCacheStatuses">Список возможных статусов заполнения кэша результата выполнения выполняемой команды</param>
    public QueryParameterDO(RealTimeCommandTypes realTimeCommandType, IEnumerable<RealTimeDataCacheStatuses> enabledDataCacheStatuses, Int32 queryPeriod_in_msec)
      : base(realTimeCommandType, enabledDataCacheStatuses, queryPeriod_in_msec) {
    }

    /// <summary>
    /// Открытый конструктор
    /// </summary>
    /// <param name="realTimeCommandType">Тип выполняемой команды реального времени</param>
    /// <param name="enabledDataCacheStatuses">Список возможных статусов заполнения кэша результата выполнения выполняемой команды</param>
    public QueryParameterDO(RealTimeCommandTypes realTimeCommandType, IEnumerable<RealTimeDataCacheStatuses> enabledDataCacheStatuses)
      : base(realTimeCommandType, enabledDataCacheStatuses, -1) {
    }

    /// <summary>
    /// Свойство входных данных выполняемой команды
    /// </summary>
    public T InputData 
    {
      get 
      { 
        // A value of another type reads back as null, although InputDataAsObject still returns it.
        return m_InputData as T;
      }
      set 
      { 
        m_InputData = value; 
      }
    }
  }

  /// <summary>
  /// Абстрактный класс уровня моделей данных, к которым следует обращать 
  /// для получения информации о результате выполнения из командного интерфейса
  /// команды. Формируется в клиентской программе, на уровне моделей данных
  /// </summary>
  [Serializable]
  public abstract class QueryResultShellDO : IEquatable<QueryResultShellDO> 
  {
    #region Поля и переменные

    /// <summary>
    /// Идентификатор выполняемой команды
    /// </summary>
    private readonly Guid m_QueryID;

    /// <summary>
    /// Конструктор выполняемой команды AstD2Server-а
    /// </summary>
    /// <param name="queryParameters">Параметры выполняемой команды</param>
    protected QueryResultShellDO(QueryParameterShellDO queryParameters) {
        if (queryParameters == null) {
            throw new ArgumentNullException("QueryResultShellDO: Ссылка на объект входных параметров для формирования запроса выполняемой команды не может быть null.");
        }
        // The result carries the parameter's QueryID, which is what CommandDataCache checks when a
        // result is assigned.
        m_QueryID = queryParameters.QueryID;
        DataFillingTime = null;
        // This is a virtual call from the constructor, so an override runs before the derived
        // constructor body. In QueryResultDO, Result is then replaced with new T().
        ClearData();
    }

    #endregion Поля и переменные

    /// <summary>
    /// Идентификатор выполняемой команды
    /// </summary>
    public Guid QueryID 
    {
      get { 
        return m_QueryID; 
      }
    }


    /// <summary>
    /// Открытое свойство результата выполнения выполняемой команды
    /// </summary>
    public Object Result { get; set; }
    
    /// <summary>
    /// Открытое свойство, отображающее факт наличия кэша для данного результата выполняемой команды 
    /// </summary>
    public DateTime? DataFillingTime { get; set; }

    /// <summary>
    /// Открытое свойство типа кэша данных для хранения результата выполняемой команды
    /// </summary>
    public RealTimeDataCacheStatuses RealTimeDataCacheStatus { get; set; }

    /// <summary>
    /// Очищает артефакты заполнения результата кэша
    /// </summary>
    public virtual void ClearData() 
    {
      RealTimeDataCacheStatus = RealTimeDataCacheStatuses.Empty;
      Result = null;
    }

    #region Реализация IEquatable<T>
    public bool Equals(QueryResultShellDO other) 
    {
      // Equality is by QueryID only, and a null argument throws.
      return m_QueryID.Equals(other.m_QueryID);
    }

    #endregion 
    
  }

  /// <summary>
  /// Кэширующий объект для результата выполнения выполняемой команды
  /// </summary>
  /// <typeparam name="T"></typeparam>
  [Serializable]
  public class QueryResultDO<T> : QueryResultShellDO where T : new() 
  {
    /// <summary>
    /// Конструктор выполняемой команды AstD2Server-а
    /// </summary>
    /// <param name="queryParameters">Параметры выполняемой команды</param>
    public QueryResultDO(QueryParameterShellDO queryParameters)
        : base(queryParameters) {
      // This runs after ClearData, so a new result starts with a default T while its status is
      // Empty.
      Result = new T();
    }
  }
  #endregion
}
