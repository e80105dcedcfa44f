using System;
using System.Runtime.InteropServices;
using Zenledor.Astd_TndDO;

namespace Astd_TndVO
{
  // Интерфейс для элемента тренда, который умеет возвращать вспомогательную
  // информацию, необходимую для нормальной навигации.
  internal abstract class TrendBase : IDisposable
  {
    // Признак, отображается тренд в области редактирования тренда или нет.
    private bool m_Visible;

    // Порядковый номер визуального контрола, который изображает данные 
    // для тренда в области редактирования тренда.
    private int m_Index;

    // Данные для тренда.
    // (Данные не являются неотъемлемой частью графического тренда, а в
    // действительности назначаются отдельно. Поэтому этот член данных не обернут в 
    // экземпляр TrendData на уровне, которые внешнего мира, а представляет собой 
    // ссылку на простой объект, который реализует сразу все интерфейсы, 
    // с которыми необходимо работать).
    private TrendDataWrapper m_TrendData;

    // Значение тренда под курсором мыши. Double.NaN если тренд не под мышью или
    // в области для данных тренда нет информации для данной координаты.
    private double m_CursorValue;

    // Стиль вычисленного значения.
    private UInt32 m_CursorValueStyle;

    // Маска гистограммы
    private TrendHistogramMask m_HistogramMask;

    // Данные, которые графический элемент тренда оставляет,
    // чтобы соответствующий элемент управления был тживд их создания
    // событий ввода.
    private readonly TrendPaintData m_PaintData = new TrendPaintData ();

    /// <summary>Интерфейс для заголовка тренда.</summary>
    public abstract ITrendHeader TndHeader { get; }

    /// <summary>Тип значений.</summary>
    public abstract VARENUM ValuesType { get; }

    /// <summary>Минимальное значение на тренде величины тренда.</summary>
    public abstract double MinValue { get; }

    /// <summary>Максимальное значение на тренде величины тренда.</summary>
    public abstract double MaxValue { get; }

    /// <summary>Конструктор.</summary>
    public TrendBase (int index)
    {
      // A new trend starts visible, with no data and no cursor value.
      m_Visible = true;
      m_Index = index;
      m_TrendData = null;
      m_CursorValue = Double.NaN;
      m_CursorValueStyle = 0;
      m_HistogramMask = new TrendHistogramMask ();
    }

    // Видимый экземпляр тренда.
    public bool Visible
    {
      [return: MarshalAs (UnmanagedType.U1)]
      get { return m_Visible; }
      [param: MarshalAs (UnmanagedType.U1)]
      set { m_Visible = value; }
    }

    public int Index { get { return m_Index; } }

    // Данные для отображения на графике.
    public TrendDataWrapper TrendData
    {
      get { return m_TrendData; }
      set
      {
        // Assigning new data disposes the previous wrapper first, so its pinned arrays are
        // released; assigning the same instance again keeps it as it is.
        if (m_TrendData != null && !ReferenceEquals (m_TrendData, value))
          (m_TrendData as IDisposable)?.Dispose ();
        m_TrendData = value;
      }
    }

    // Вычисленное значение тренда под курсором мыши.
    public void ResetCursorValue ()
    {
      // Only the value is cleared; the old style stays until the next SetCursorValue.
      m_CursorValue = Double.NaN;
    }
    public void SetCursorValue (double value, UInt32 style)
    {
      m_CursorValue = value;
      m_CursorValueStyle = style;
    }
    public double CursorValue { get { return m_CursorValue; } }
    /// <summary>
    /// The 32-bit style is returned as a signed int, so a set high bit shows up here as a negative
    /// number.
    /// </summary>
    public Int32 CursorValueStyle { get { return (Int32)m_CursorValueStyle; } }

    // Выводится ли на графике тренда информация о вычисленном значении под курсором мыши.
    public bool ShowCursorValue
    {
      [return: MarshalAs (UnmanagedType.U1)]
      get
      {
        // The cursor value is shown only when the trend is visible, a value is set, and the high
        // bit of the style is set.
        Boolean bShowCury = Visible && !Double.IsNaN (CursorValue) &&
          ((UInt32)CursorValueStyle & 0x80000000) != 0;
        return bShowCury;
      }
    }

    // Маска гистограммы.
    public TrendHistogramMask HistogramMask
    {
      get { return m_HistogramMask; }
    }

    // Данные для отрисовки в области редактирования тренда.
    public TrendPaintData PaintData
    {
      get { return m_PaintData; }
    }

    /// <summary>Внутренняя реализация (сборка мусора, обработка вызова Dispose).</summary>
    protected virtual void Dispose ([MarshalAs (UnmanagedType.U1)] bool bDisposing)
    {
      // Для случая, когда вызываемый оператору не освободил тренд
      // вызовом метода Dispose, освободить объект TrendData автоматически
      // сборщиком мусора.
      if (bDisposing)
      {
        // Освобождение управлемых ресурсов, выделенных в Dispose.
        TrendData = null;
      }
      // Освобождение данных тренда при сборке мусора.
      else
      {
        // Both paths dispose the data wrapper through the TrendData setter.
        TrendData = null;
      }
    }

    public void Dispose ()
    {
      Dispose (true);
      GC.SuppressFinalize (this);
    }
  }
}
