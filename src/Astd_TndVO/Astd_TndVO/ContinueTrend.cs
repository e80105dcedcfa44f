using System;
using System.Windows.Forms;
using Zenledor.Astd_TndDO;

namespace Astd_TndVO
{
  // Декоратор для экземпляра интерфейса IContinueTrendHeader, который умеет
  // предоставить различные значения для руководства рисованием тренда.
  internal class ContinueTrend : TrendBase
  {
    // Неуправляемый экземпляр тренда.
    private IContinueTrendHeader m_TrendHeader;

    /// <summary>Конструктор.</summary>
    public ContinueTrend (int index, IContinueTrendHeader trendHeader) : base (index)
    {
      // Assigning a field cannot throw, so this catch is never reached; Dispose there would
      // release data from the base class.
      try
      {
        m_TrendHeader = trendHeader;
      }
      catch (System.Exception)
      {
        Dispose ();
        throw;
      }
    }

    // Интерфейс для заголовка тренда.
    public override ITrendHeader TndHeader { get { return m_TrendHeader; } }

    /// <summary>Тип значений.</summary>
    public override VARENUM ValuesType { get { return VARENUM.VT_R4; } }

    // Минимальное значение на тренде величины тренда.
    public override double MinValue { get { return m_TrendHeader.MinValue; } }

    // Максимальное значение на тренде величины тренда.
    public override double MaxValue { get { return m_TrendHeader.MaxValue; } }

    // Параметры заголовка.
    public IContinueTrendHeader TrendHeader
    {
      get { return m_TrendHeader; }
      set { m_TrendHeader = value; }
    }
  }
}
