using System.Windows.Forms;

namespace Zenledor.VDE
{
    /// <summary>
    /// Warns that the device also serves points that cannot be updated now, and asks whether to
    /// update all the same (Yes) or not (No).
    /// </summary>
    internal sealed class VdeUpdateTrendsOnElementWarningBox
    {
        private VdeUpdateTrendsOnElementWarningBox()
        { }

        public static DialogResult Show(IWin32Window owner)
        {
            return MessageBox.Show(owner,
                ResourceLoaderStr.GetString("VdeUpdateTrendsOnElementWarningBoxText"),
                ResourceLoaderStr.GetString("VdeUpdateTrendsOnElementWarningBoxTitle"),
                MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
        }
    }
}
