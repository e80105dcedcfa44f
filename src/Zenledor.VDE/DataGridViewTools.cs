/*
 * Sets a grid's height to the column header height plus every row's height, with a few extra
 * pixels and room for a horizontal scroll bar.
 */
using System.Windows.Forms;

namespace Zenledor.VDE
{
    class DataGridViewTools
    {
        public static void AlignDataGridViewHeightToRowsHeight(DataGridView grid)
        {
            grid.SuspendLayout();
            // E.g. a 23-pixel header and three 22-pixel rows give 23 + 2 + 66 = 91.
            int i = grid.ColumnHeadersHeight + 2;
            foreach (DataGridViewRow row in grid.Rows)
            {
                i += row.Height;
            }
            grid.Height = i;

            if (Windows_UxTheme.IsThemeActive() == 0)
            {
                grid.Height += 2;
            }

            if (grid.ScrollBars == ScrollBars.Horizontal || grid.ScrollBars == ScrollBars.Both)
                grid.Height += (grid.ClientRectangle.Height - grid.DisplayRectangle.Height);
            grid.ResumeLayout();
        }
    }
}
