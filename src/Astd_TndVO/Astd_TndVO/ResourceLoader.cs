/*
 * Sets a menu item's caption from a localized string and moves any text after a tab into the
 * item's shortcut display.
 */
namespace Astd_TndVO
{
    using System;
    using System.Windows.Forms;

    internal partial class ResourceLoader
    {
        public static void loadLocaleStringMenu(System.Windows.Forms.ToolStripMenuItem menuItem, uint dwIDS)
        {
            string buffer = null;
            buffer = loadLocaleString(dwIDS);
            // Only the first tab splits the string, so "Open\tCtrl+O" yields the text Open and the
            // shortcut Ctrl+O.
            int tabIndex = buffer.IndexOf('\t');
            if (tabIndex >= 0)
            {
                menuItem.ShortcutKeyDisplayString = buffer.Substring(tabIndex + 1);
                buffer = buffer.Substring(0, tabIndex);
            }

            menuItem.Text = buffer;
        }
    }
}
