using Zenledor.Astd_TndDO;

namespace Astd_TndVO
{
  // Маска гистограммы.
  internal class TrendHistogramMask : ITrendHistogramMask
  {
    // Начальное значение аргумента, от которого начинается отсчет столбцов гистограммы.
    private float m_BeginArg;

    // Шаг по аргументу между столбцами гистограммы.
    private float m_DeltaArg;

    // Список отображаемых в области редактирования тренда столбцов гистограммы.
    private bool[] m_BarEnabled;

    /// <summary>Конструктор.</summary>
    public TrendHistogramMask ()
    {
    }

    // Начальное значение аргумента, от которого начинается отсчет столбцов гистограммы.
    public virtual float BeginArg
    {
      get { return m_BeginArg; }
      set { m_BeginArg = value; }
    }

    // Шаг по аргументу между столбцами гистограммы.
    public virtual float DeltaArg
    {
      get { return m_DeltaArg; }
      set { m_DeltaArg = value; }
    }

    // Список отображаемых в области редактирования тренда столбцов гистограммы.
    public virtual bool[] BarEnabled
    {
      // The array is stored and returned as the same reference, so the caller and this mask share
      // changes.
      get { return m_BarEnabled; }
      set { m_BarEnabled = value; }
    }
  }
}
