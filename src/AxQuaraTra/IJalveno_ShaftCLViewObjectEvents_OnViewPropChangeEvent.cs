/*
 * Carries the fPrint flag from the control's OnViewPropChange callback to handlers of the host's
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

    public class IJalveno_ShaftCLViewObjectEvents_OnViewPropChangeEvent
    {
        public bool fPrint;

        public IJalveno_ShaftCLViewObjectEvents_OnViewPropChangeEvent(bool fPrint)
        {
            this.fPrint = fPrint;
        }
    }
}
