using System;
using System.Windows.Forms;

namespace Zenledor.VDE
{
    /// <summary>
    /// Shows a hint beside an input control, as the pages do for a value that was not accepted.
    /// </summary>
    class ToolTipEx
    {
        /// <summary>
        /// Gives the control the hint and shows it under the control; an empty hint takes the
        /// hint away and hides it.
        /// </summary>
        public static void ShowToolTip(ToolTip toolTip, Control control, string text)
        {
            toolTip.SetToolTip(control, text);
            if (string.IsNullOrEmpty(text))
            {
                toolTip.Hide(control);
                return;
            }
            toolTip.Show(text, control, 0, control.Height);
        }
    }
}
