/*
 * Wraps an ActiveX control in a Windows Forms AxHost so that managed code can call the control's
 * manager interface. The constructor passes the control's class id to AxHost. Once the control
 * exists, AttachInterfaces casts the underlying COM object to that interface and stores it in the
 * ocx field. Every public method forwards to ocx and throws InvalidActiveXStateException while it
 * is still null.
 */
namespace AxVELDELIX_PortDev_XLib
{
    using System.Windows.Forms;
    
    
    /// <summary>
    /// Provides a managed wrapper around the ActiveX control.
    /// </summary>
    [System.ComponentModel.DesignTimeVisibleAttribute(true)]
    [AxHost.ClsidAttribute("{59a7b0b0-c013-43cb-80c1-59173fee87ad}")]
    public class AxVELDELIX_PortDev_X : AxHost
    {
        /// <summary>
        /// Assigned only in AttachInterfaces, and null until then, so the wrapper methods work only
        /// after the control has been created and attached.
        /// </summary>
        private VELDELIX_PortDev_XLib.IVDST_PortDev_XMgr ocx;

        /// <summary>
        /// Initializes a new instance of the AxVELDELIX_PortDev_X class.
        /// </summary>
        public AxVELDELIX_PortDev_X() : 
                base("59a7b0b0-c013-43cb-80c1-59173fee87ad")
        {
        }

        /// <summary>
        /// Specifies a client event sink for outgoing events.
        /// </summary>
        public virtual void SetCallback(VELDELIX_PortDev_XLib.VELDELIX_PortDev_XCallback pICallback)
        {
            if ((this.ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("SetCallback", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.SetCallback(pICallback);
        }

        public virtual void Initialize(string sDirectoryName, object[] pDevices, uint dwLanguageID)
        {
            if ((this.ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("Initialize", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.Initialize(sDirectoryName, pDevices, dwLanguageID);
        }

        /// <summary>
        /// This calls the control's own Finalize method through the interface, not a .NET
        /// destructor.
        /// </summary>
        public virtual void Finalize()
        {
            if ((this.ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("Finalize", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.Finalize();
        }

        public virtual void LoadRoutes(object[] pDevices)
        {
            if ((this.ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("LoadRoutes", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.LoadRoutes(pDevices);
        }
        
        protected override void AttachInterfaces()
        {
            try
            {
                // Any exception from GetOcx or the cast is discarded, so ocx keeps its earlier
                // value.
                this.ocx = ((VELDELIX_PortDev_XLib.IVDST_PortDev_XMgr)(this.GetOcx()));
            }
            catch (System.Exception)
            {
            }
        }
    }
}
