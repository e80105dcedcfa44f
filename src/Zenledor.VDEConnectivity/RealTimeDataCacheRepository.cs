/*
 * Keeps one cache entry per query, keyed by query ID, and each entry pairs a command's input
 * parameters with its result once a result is attached. Derived repositories call CreateCacheFor
 * to register a query, and a second registration with the same ID is ignored. A result can be
 * attached only if its QueryID matches the parameters' ID. ContainsData reports whether the stored
 * result's cache status is one that the parameters allow.
 */
using System;
using System.Collections.Generic;

namespace Zenledor.VDEConnectivity {

  #region Кэш результата, формируемого выполняемой командой
  /// <summary>
  /// Репозиторий для работы с кэшами данных. Репозиторий представляет собой словарь.
  /// </summary>
  public abstract class RealTimeDataCacheRepository 
  {

    /// <summary>
    /// Keyed by QueryParameterShellDO.QueryID, which that class's constructor generates with
    /// Guid.NewGuid, so each parameter object gets its own entry.
    /// </summary>
    protected readonly Dictionary<Guid, CommandDataCache> m_DataCachesByGuid;

    protected RealTimeDataCacheRepository() 
    {
      m_DataCachesByGuid = new Dictionary<Guid, CommandDataCache>();
    }

    #region Вспомогательный класс

    /// <summary>
    /// Контейнер для параметров выполняемой команды и результата выполнения этой команды
    /// </summary>
    protected class CommandDataCache : IEquatable<CommandDataCache> 
    {
      private readonly QueryParameterShellDO m_QueryParameters;
      private QueryResultShellDO m_QueryResult;

      public CommandDataCache(QueryParameterShellDO queryParameters) 
      {
        if (queryParameters == null) {
          throw new ArgumentNullException("CommandDataCache: Ссылка на объект входных параметров для формирования запроса выполняемой команды не может быть null.");
        }
        m_QueryParameters = queryParameters;
        m_QueryResult = null;
      }

      /// <summary>
      /// Свойство входных параметров выполняемой команды
      /// </summary>
      public QueryParameterShellDO QueryParameters 
      {
        get 
        { 
          return m_QueryParameters; 
        }
      }

      /// <summary>
      /// Свойство для хранения результата выполняемой команды
      /// </summary>
      /// <exception cref="Exception">Ключи выполняемой команды не совпадают</exception>
      public QueryResultShellDO QueryResult 
      {
        get 
        { 
          return m_QueryResult; 
        }
        set 
        {
          // A null value skips the check and clears the stored result. A non-null result must
          // carry the same QueryID as these parameters, which QueryResultShellDO copies from the
          // parameters in its constructor.
          if (value != null) {
            if (!m_QueryParameters.QueryID.Equals(value.QueryID)) {
              throw new Exception(string.Format("CommandDataCache: ключ ключ результат выполнения команды {0} не совпадает с ключом данных запроса {1}", value.QueryID, m_QueryParameters.QueryID));
            }
          }
          m_QueryResult = value;
        }
      }
      
      public Guid QueryID 
      {
        get { 
          return m_QueryParameters.QueryID; 
        }
      }
      
      public bool ContainsData 
      {
        get {
          // The parameter constructor removes Empty and Undefined from the enabled list, so a
          // result just reset by ClearData (status Empty) never counts as data.
          if (m_QueryResult == null) {
            return false;
          }
          return m_QueryParameters.EnabledDataCacheStatuses.Contains(m_QueryResult.RealTimeDataCacheStatus);
        }
      }

      #region Реализация Equatable<T>

      public bool Equals(CommandDataCache other) 
      {
        // Equality compares only the query IDs, not the parameters or the result contents.
        return QueryID.Equals(other.QueryID);
      }

      #endregion
    }

    #endregion Вспомогательный класс
    
    #region Закрытые методы
    /// <summary>
    /// Создает экземпляр кэша данных для выполняемой команды
    /// </summary>
    /// <param name="queryParameters">Параметры создаваемого кэша</param>
    protected void CreateCacheFor(QueryParameterShellDO queryParameters) 
    {
      if (queryParameters == null) {
        throw new ArgumentNullException("RealTimeDataCacheRepository: Ссылка на объект входных параметров для формирования запроса выполняемой команды не может быть null.");
      }
      CommandDataCache newCache = new CommandDataCache(queryParameters);
      // If the ID is already present, the existing entry and any result it holds are kept, and the
      // new container is dropped.
      if (!m_DataCachesByGuid.ContainsKey(newCache.QueryID)) {
        m_DataCachesByGuid.Add(newCache.QueryID, newCache);
      }
    }
    #endregion
  }
  #endregion кэш данных
}
