/*
 * Fixes a control at its natural size: AutoSize lets layout compute the size, then AutoSize is
 * switched off and that size plus one pixel each way is kept.
 */
using System.Windows.Forms;

namespace Zenledor.VDE
{
    internal static class MenuTools
    {
        public static void AdjustControlSize(Control menu)
        {
            menu.AutoSize = true;
            menu.PerformLayout();
            int height = menu.Height + 1;
            int width = menu.Width + 1;
            menu.AutoSize = false;
            menu.Height = height;
            menu.Width = width;
        }
    }
}
