/*
 * Carries the fModal flag from the control's OnModalStateChange callback to handlers of the host's
 * event, as a public field set by the constructor.
 */
namespace AxQuaraTra
{
    using QuaraTra;
    using System.Diagnostics.CodeAnalysis;
    using System.Drawing.Design;
    using System.Runtime.CompilerServices;
    using System.Security.Permissions;
    using System.Windows.Forms;

    public class IJalveno_ShaftCLViewObjectEvents_OnModalStateChangeEvent
    {
        public bool fModal;

        public IJalveno_ShaftCLViewObjectEvents_OnModalStateChangeEvent(bool fModal)
        {
            this.fModal = fModal;
        }
    }
}
