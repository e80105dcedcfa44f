/*
 * Recursively sets ShowShortcutKeys on every ToolStripMenuItem in a collection and in all of its
 * nested drop-down collections. Other item kinds are skipped, and a null collection does nothing.
 */
using System.Windows.Forms;

namespace Zenledor.PointEditors
{
    abstract class CtrlHelper
    {
        public static void ShowShortcutKeys(ToolStripItemCollection items, bool value)
        {
            if (items != null)
            {
                foreach(ToolStripItem item in items)
                {
                    ToolStripMenuItem itemMenu = item as ToolStripMenuItem;
                    if (itemMenu != null)
                    {
                        itemMenu.ShowShortcutKeys = value;
                        ShowShortcutKeys(itemMenu.DropDownItems, value);
                    }
                }
            }
        }
    }
}
