using System.Drawing;
using System.Windows.Forms;

namespace Zenledor.VDEaxPDVO
{
    /// <summary>
    ///   Text box column that cannot be edited and is painted with the
    ///   control background color.
    /// </summary>
    public class CustomDataGridTextBoxColumn : DataGridTextBoxColumn
    {
        /// <summary>
        /// Empty override: the column never opens an editor, so cells stay read-only whatever the
        /// grid's read-only setting is.
        /// </summary>
        protected override void Edit(CurrencyManager source, int rowNum,
            Rectangle bounds, bool readOnly)
        {
        }

        /// <summary>
        /// Same as the other overload; both must stay empty or the grid may still reach an editor
        /// through this one.
        /// </summary>
        protected override void Edit(CurrencyManager source, int rowNum,
            Rectangle bounds, bool readOnly, string displayText, bool cellIsVisible)
        {
        }

        /// <summary>
        ///   Discolors when painting for us to distinguish Editable and
        ///   non-editable sections. Does nothing at EditMode.
        /// </summary>
        protected override void Paint(Graphics g, Rectangle bounds, CurrencyManager source,
            int rowNum, Brush backBrush, Brush foreBrush, bool alignToRight)
        {
            // The brush passed in by the grid is ignored, so every cell of this column gets the
            // control background, also when selected.
            SolidBrush discolored_yellow = new SolidBrush(SystemColors.Control);
            base.Paint(g, bounds, source, rowNum, discolored_yellow, foreBrush,
                alignToRight);
        }
    }
}
