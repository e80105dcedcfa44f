using System.Drawing;

namespace Astd_TndVO
{
  /// <summary>Информация, которую графический элемент тренда оставляет,
  /// чтобы соответствующий элемент управления был тживд их создания
  /// событий ввода.</summary>
  internal class TrendPaintData
  {
    // Область для флажка.
    public Rectangle CheckBoxRect;

    // Область для текста в легенде.
    public Rectangle TextRect;

    // Область для графика тренда.
    public Rectangle GraphRect;

    /// <summary>Надо ли показывать что-то в дырке тренда?</summary>
    public bool ShowTextToolTip = false;
  }
}
