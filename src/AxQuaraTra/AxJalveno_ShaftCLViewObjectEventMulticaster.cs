/*
 * Receives the control's COM event callbacks and forwards each one to the matching Raise method of
 * the host that created it, always with that host as sender. Callbacks without parameters get a
 * fresh EventArgs, and the two that carry a flag wrap it in an event object. CreateSink builds one
 * instance per host and connects it through a connection point.
 */
namespace AxQuaraTra
{
    using QuaraTra;
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Drawing.Design;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using System.Security.Permissions;
    using System.Windows.Forms;

    /// <summary>
    /// ClassInterfaceType.None makes COM see only the implemented event interface and no generated
    /// class interface.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    public class AxJalveno_ShaftCLViewObjectEventMulticaster : IJalveno_ShaftCLViewObjectEvents
    {
        private AxJalveno_ShaftCLViewObject parent;

        public AxJalveno_ShaftCLViewObjectEventMulticaster(AxJalveno_ShaftCLViewObject parent)
        {
            this.parent = parent;
        }

        public virtual void OnCursorChange()
        {
            EventArgs e = new EventArgs();
            this.parent.RaiseOnOnCursorChange(this.parent, e);
        }

        public virtual void OnDataChange()
        {
            EventArgs e = new EventArgs();
            this.parent.RaiseOnOnDataChange(this.parent, e);
        }

        /// <summary>
        /// fModal is copied into the event object unchanged.
        /// </summary>
        public virtual void OnModalStateChange(bool fModal)
        {
            IJalveno_ShaftCLViewObjectEvents_OnModalStateChangeEvent e = new IJalveno_ShaftCLViewObjectEvents_OnModalStateChangeEvent(fModal);
            this.parent.RaiseOnOnModalStateChange(this.parent, e);
        }

        public virtual void OnUserPropChange()
        {
            EventArgs e = new EventArgs();
            this.parent.RaiseOnOnUserPropChange(this.parent, e);
        }

        /// <summary>
        /// fPrint is copied into the event object unchanged.
        /// </summary>
        public virtual void OnViewPropChange(bool fPrint)
        {
            IJalveno_ShaftCLViewObjectEvents_OnViewPropChangeEvent e = new IJalveno_ShaftCLViewObjectEvents_OnViewPropChangeEvent(fPrint);
            this.parent.RaiseOnOnViewPropChange(this.parent, e);
        }
    }
}
