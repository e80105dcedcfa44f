using System;
using System.Windows.Forms;
using Zenledor.Astd_TndDO;

namespace Astd_TndVO
{
  // Объект для представления тренда типа DiscreteTrend.
  internal class DiscreteTrend : TrendBase
  {
    // Неуправляемый экземпляр тренда.
    private IDiscreteTrendHeader m_TrendHeader;

    /// <summary>Конструктор.</summary>
    public DiscreteTrend (int index, IDiscreteTrendHeader trendHeader) : base (index)
    {
      // Assigning a field cannot throw, so Dispose and rethrow in the catch never run.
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
    public override VARENUM ValuesType { get { return VARENUM.VT_I4; } }

    // Минимальное значение на тренде величины тренда.
    public override double MinValue { get { return m_TrendHeader.MinValue; } }

    // Максимальное значение на тренде величины тренда.
    public override double MaxValue { get { return m_TrendHeader.MaxValue; } }

    // Параметры заголовка.
    public IDiscreteTrendHeader TrendHeader
    {
      get { return m_TrendHeader; }
      set { m_TrendHeader = value; }
    }
  }
}
