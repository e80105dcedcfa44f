/*
 * Wraps three ActiveX controls as Windows Forms controls by deriving from AxHost, one class per
 * control identified by its CLSID. Each class keeps the control's COM interface in a private ocx
 * field, which AxHost fills through the AttachInterfaces override once the underlying control is
 * created. Every public method first checks that ocx is set, then forwards the call unchanged and
 * returns the control's result. Until attachment succeeds, each call fails with
 * InvalidActiveXStateException rather than reaching the control.
 */
namespace AxJalveno_MachineEditorLib
{
	/// <summary>
	/// The GUID in this attribute and the string passed to the base constructor are the same CLSID,
	/// so a change to one must be made to the other.
	/// </summary>
	[System.Windows.Forms.AxHost.ClsidAttribute("{82c075cf-c646-4d3d-9673-faaba540e55f}")]
	[System.ComponentModel.DesignTimeVisible(true)]
	public class AxMachineEditorGrid : System.Windows.Forms.AxHost
	{
		/// <summary>
		/// Stays null until AttachInterfaces casts the hosted object successfully, and every
		/// forwarding method checks it before use.
		/// </summary>
		private Jalveno_MachineEditorLib.IMachineEditorGrid ocx;
		
		public AxMachineEditorGrid() : 
    		base("82c075cf-c646-4d3d-9673-faaba540e55f")
		{
		}
		/// <summary>
		/// Config, DeviceTemplate, Data and Control each return an interface object obtained
		/// directly from the hosted grid, with no caching or wrapping on the managed side.
		/// </summary>
		public virtual Jalveno_MachineEditorLib.IME_Config Config()
		{
			// Calling Config before the control is created, or after the cast in AttachInterfaces
			// failed, raises an exception naming "Config" as a method call instead of a
			// NullReferenceException.
			if ((object)(this.ocx) == null)
			{
				throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("Config", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			Jalveno_MachineEditorLib.IME_Config retVal = this.ocx.Config();
			return retVal;
		}
		public virtual Jalveno_MachineEditorLib.IME_DeviceTemplate DeviceTemplate()
		{
			if ((object)(this.ocx) == null)
			{
				throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("DeviceTemplate", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			Jalveno_MachineEditorLib.IME_DeviceTemplate retVal = this.ocx.DeviceTemplate();
			return retVal;
		}
		public virtual Jalveno_MachineEditorLib.IME_Data Data()
		{
			if ((object)(this.ocx) == null)
			{
				throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("Data", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			Jalveno_MachineEditorLib.IME_Data retVal = this.ocx.Data();
			return retVal;
		}
		public virtual Jalveno_MachineEditorLib.IME_Control Control()
		{
			if ((object)(this.ocx) == null)
			{
				throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("Control", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			Jalveno_MachineEditorLib.IME_Control retVal = this.ocx.Control();
			return retVal;
		}
		/// <summary>
		/// Present and Commit return nothing, so any result of the call stays inside the hosted
		/// control.
		/// </summary>
		public virtual void Present()
		{
			if ((object)(this.ocx) == null)
			{
				throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("Present", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			this.ocx.Present();
		}
		public virtual void Commit()
		{
			if ((object)(this.ocx) == null)
			{
				throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("Commit", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			this.ocx.Commit();
		}
		/// <summary>
		/// AxHost calls this to bind the typed interface; a failed cast is swallowed and leaves ocx
		/// null, so the failure only appears later when a method throws
		/// InvalidActiveXStateException.
		/// </summary>
		protected override void AttachInterfaces()
		{
			try
			{
				this.ocx = ((Jalveno_MachineEditorLib.IMachineEditorGrid)(this.GetOcx()));
			}
			catch (System.Exception)
			{
			}
		}
	}
	[System.Windows.Forms.AxHost.ClsidAttribute("{7e8f126b-c1c0-459d-a9e2-56694fc9fe42}")]
	[System.ComponentModel.DesignTimeVisible(true)]
	public class AxVibroPointEditor : System.Windows.Forms.AxHost
	{
		/// <summary>
		/// Typed as IJalveno_MachineEditor rather than a grid interface, and set only by
		/// AttachInterfaces below.
		/// </summary>
		private Jalveno_MachineEditorLib.IJalveno_MachineEditor ocx;
		public AxVibroPointEditor() : 
    		base("7e8f126b-c1c0-459d-a9e2-56694fc9fe42")
        {
        }
        /// <summary>
        /// The string is passed to the control as given, with no null or empty check here.
        /// </summary>
        public virtual void SetName(string sStr)
        {
            if ((object)(this.ocx) == null)
            {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("SetName", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.SetName(sStr);
        }
        /// <summary>
        /// The language identifier is a 16-bit unsigned value handed over without range checking.
        /// </summary>
        public virtual void SetLanguage(ushort wLangID)
        {
            if ((object)(this.ocx) == null)
            {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("SetLanguage", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.SetLanguage(wLangID);
        }
        /// <summary>
        /// Both arguments are plain ints used as flags by name, passed through unchanged, so the
        /// control decides how nonzero values are read.
        /// </summary>
        public virtual void CreateToolbar(int bSmallIcons, int bShowText)
        {
            if ((object)(this.ocx) == null)
            {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("CreateToolbar", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.CreateToolbar(bSmallIcons, bShowText);
        }
        /// <summary>
        /// Returns the control's own MachineEditorGrid object, not an AxMachineEditorGrid wrapper,
        /// so it is not a Windows Forms control and has no ocx null check of its own.
        /// </summary>
        public virtual Jalveno_MachineEditorLib.MachineEditorGrid GetGrid()
        {
            if ((object)(this.ocx) == null)
            {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("GetGrid", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            Jalveno_MachineEditorLib.MachineEditorGrid retVal = this.ocx.GetGrid();
            return retVal;
        }
        /// <summary>
        /// Forwards directly, with nothing recorded on the managed side.
        /// </summary>
        public virtual void HideSwitchButtons()
        {
            if ((object)(this.ocx) == null)
            {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("HideSwitchButtons", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.HideSwitchButtons();
        }
		protected override void AttachInterfaces()
		{
			try
			{
                // Both point editors cast to the same IJalveno_MachineEditor interface and differ
                // only in the CLSID they host.
                this.ocx = ((Jalveno_MachineEditorLib.IJalveno_MachineEditor)(this.GetOcx()));
			}
			catch (System.Exception)
			{
			}
		}
	}
	/// <summary>
	/// Exposes the same five methods as AxVibroPointEditor and forwards them in the same way,
	/// differing only in its CLSID.
	/// </summary>
	[System.Windows.Forms.AxHost.ClsidAttribute("{715a4cdb-2ef6-4464-b1f8-858a7fe6d92f}")]
	[System.ComponentModel.DesignTimeVisible(true)]
	public class AxRegimePointEditor : System.Windows.Forms.AxHost
	{
		/// <summary>
		/// Null until AttachInterfaces succeeds, as in the other two wrappers.
		/// </summary>
		private Jalveno_MachineEditorLib.IJalveno_MachineEditor ocx;
		public AxRegimePointEditor() : base("715a4cdb-2ef6-4464-b1f8-858a7fe6d92f")
		{
		}

		public virtual void SetName(string sStr)
		{
			if ((object)(this.ocx) == null)
			{
				throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("SetName", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			this.ocx.SetName(sStr);
		}
		public virtual void SetLanguage(ushort wLangID)
		{
			if ((object)(this.ocx) == null)
			{
				throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("SetLanguage", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			this.ocx.SetLanguage(wLangID);
		}
		public virtual void CreateToolbar(int bSmallIcons, int bShowText)
		{
			if ((object)(this.ocx) == null)
			{
				throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("CreateToolbar", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			this.ocx.CreateToolbar(bSmallIcons, bShowText);
		}
		public virtual Jalveno_MachineEditorLib.MachineEditorGrid GetGrid()
		{
			if ((object)(this.ocx) == null)
			{
				throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("GetGrid", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			Jalveno_MachineEditorLib.MachineEditorGrid retVal = this.ocx.GetGrid();
			return retVal;
		}
		public virtual void HideSwitchButtons()
		{
			if ((object)(this.ocx) == null)
			{
				throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("HideSwitchButtons", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			this.ocx.HideSwitchButtons();
		}
		/// <summary>
		/// As in the other wrappers, any exception from GetOcx or the cast is discarded here.
		/// </summary>
		protected override void AttachInterfaces()
		{
			try
			{
                this.ocx = ((Jalveno_MachineEditorLib.IJalveno_MachineEditor)(this.GetOcx()));
			}
			catch (System.Exception)
			{
			}
		}
	}
}
