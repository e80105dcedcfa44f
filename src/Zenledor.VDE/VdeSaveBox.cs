using System.Windows.Forms;

namespace Zenledor.VDE
{
    /// <summary>
    /// Asks, as an editor does, whether the changes made on a page are to be saved before it is
    /// left: Yes saves, No drops them, Cancel stays on the page.
    /// </summary>
    internal sealed class VdeSaveBox
    {
        private VdeSaveBox()
        { }

        public static DialogResult Show(IWin32Window owner, string pageName)
        {
            return MessageBox.Show(owner,
                string.Format(ResourceLoaderStr.GetString("VdeSaveBoxText"), pageName),
                ResourceLoaderStr.GetString("VdeSaveBoxTitle"),
                MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
        }
    }
}
