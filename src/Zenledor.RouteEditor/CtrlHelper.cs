/*
 * Sets ShowShortcutKeys on every ToolStripMenuItem in a collection and recurses into each item's
 * drop-down items. Other item kinds, such as separators, are skipped, and a null collection does
 * nothing.
 */
#region Using directives

using System.Windows.Forms;

#endregion

namespace Zenledor.RouteEditor
{
    internal abstract class CtrlHelper
    {
        public static void ShowShortcutKeys(ToolStripItemCollection items, bool value)
        {
            if (items != null)
            {
                foreach(ToolStripItem item in items)
                {
                    ToolStripMenuItem menuItem = item as ToolStripMenuItem;
                    if (menuItem != null)
                    {
                        menuItem.ShowShortcutKeys = value;
                        ShowShortcutKeys(menuItem.DropDownItems, value);
                    }
                }
            }
        }
    }
}
