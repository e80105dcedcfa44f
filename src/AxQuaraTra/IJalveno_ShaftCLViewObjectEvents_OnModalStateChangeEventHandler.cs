/*
 * Handler type for OnModalStateChange, called with the host control as sender and the event object
 * holding fModal.
 */
namespace AxQuaraTra
{
    using QuaraTra;
    using System.Diagnostics.CodeAnalysis;
    using System.Drawing.Design;
    using System.Runtime.CompilerServices;
    using System.Security.Permissions;
    using System.Windows.Forms;

    public delegate void IJalveno_ShaftCLViewObjectEvents_OnModalStateChangeEventHandler(object sender, IJalveno_ShaftCLViewObjectEvents_OnModalStateChangeEvent e);
}
