using System;

namespace Zenledor.VDEConnectivity {

  #region Класс - обертка для распознавателя событий
  /// <summary>
  /// Класс - абстракция выполняемых команд реального времени
  /// </summary>
  public abstract class RealTimeCommand {

    #region Поля и свойства

    /// <summary>
    /// Идентификатор команды
    /// </summary>
    protected readonly RealTimeCommandTypes m_RealTimeCommandType;

    /// <summary>
    /// Локализованное имя команды
    /// </summary>
    protected readonly String m_LocalizedName;

    /// <summary>
    /// Объект для синхронизации доступа к целевому объекту
    /// во время работы выполняемой команды.
    /// </summary>
    protected readonly Object m_Locker;

    /// <summary>
    /// Открытое свойство типа выполняемой команды
    /// </summary>
    public RealTimeCommandTypes RealTimeCommandType 
    {
        get { 
          return m_RealTimeCommandType; 
        }
    }

    /// <summary>
    /// Открытое свойства локализованного имени выполняемой команды
    /// </summary>
    public String LocalizedName 
    {
        get { 
          return m_LocalizedName; 
        }
    }

    #endregion

    #region Конструктор и методы

    /// <summary>
    /// Конструктор выполняемой команды AstD2Server-а
    /// </summary>
    /// <param name="realTimeCommandType">Тип выполняемой команды реального времени</param>
    protected RealTimeCommand(RealTimeCommandTypes realTimeCommandType) 
    {
      // Unknown is rejected, as in QueryParameterShellDO.
      if (realTimeCommandType.Equals(RealTimeCommandTypes.Unknown)) {
        throw new ArgumentOutOfRangeException("RealTimeCommand: Тип команды не может быть не определен.");
      }
      m_RealTimeCommandType = realTimeCommandType;
    }

    private static void _SetLocalizedName(Object sender) {
    }

    /// <summary>
    /// Фабричный метод создания объекта для кэша выполняемой команды реального времени  
    /// </summary>
    /// <returns>объект для кэша выполняемой команды реального времени</returns>
    public abstract QueryResultShellDO CreateResultCache();
    #endregion

  }
  #endregion
}
