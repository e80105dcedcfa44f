using System.Windows.Forms;

namespace Zenledor.VDE
{
    /// <summary>
    /// Asks whether data is to be requested from every device of the machine (Yes) or not (No).
    /// </summary>
    internal sealed class VdeUpdateMachineTrendsBox
    {
        private VdeUpdateMachineTrendsBox()
        { }

        public static DialogResult Show(IWin32Window owner)
        {
            return MessageBox.Show(owner,
                ResourceLoaderStr.GetString("VdeUpdateMachineTrendsBoxText"),
                ResourceLoaderStr.GetString("VdeUpdateMachineTrendsBoxTitle"),
                MessageBoxButtons.YesNo, MessageBoxIcon.Question);
        }
    }
}
