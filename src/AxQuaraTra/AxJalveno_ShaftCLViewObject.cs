/*
 * Hosts the ActiveX shaft view control in Windows Forms and exposes its COM interface as typed
 * properties, methods and events. AxHost calls AttachInterfaces to fetch the control's interface
 * into ocx, then calls CreateSink to connect an event multicaster. The multicaster turns COM
 * callbacks into calls to the internal Raise methods, which invoke the handlers added through the
 * public events. Every property and method throws InvalidActiveXStateException while ocx is null.
 * That is the case before the control is created, and it stays so if the cast in AttachInterfaces
 * failed.
 */
namespace AxQuaraTra
{
    using QuaraTra;
    using System;
    using System.ComponentModel;
    using System.Diagnostics.CodeAnalysis;
    using System.Drawing.Design;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using System.Security.Permissions;
    using System.Windows.Forms;

    /// <summary>
    /// The Clsid attribute and the string passed to the base constructor name the same class id,
    /// from which AxHost creates the COM control. OnCursorChange is the event a designer picks by
    /// default.
    /// </summary>
    [DefaultEvent("OnCursorChange"), DesignTimeVisible(true), AxHost.Clsid("{1cf0662e-b462-44ee-9f21-77145b85a1d4}")]
    public class AxJalveno_ShaftCLViewObject : AxHost
    {
        /// <summary>
        /// Null until AttachInterfaces succeeds; every forwarding member checks it first.
        /// </summary>
        private IJalveno_ShaftCLViewObject ocx;
        private AxJalveno_ShaftCLViewObjectEventMulticaster eventMulticaster;
        /// <summary>
        /// Connection to the control's event source, set by CreateSink and used by DetachSink to
        /// disconnect.
        /// </summary>
        private AxHost.ConnectionPointCookie cookie;
        /// <summary>
        /// Backing delegates for the five events. The synchronized accessors change them, and the
        /// Raise methods read them.
        /// </summary>
        private EventHandler OnOnCursorChangeEvent;
        private EventHandler OnOnDataChangeEvent;
        private EventHandler OnOnUserPropChangeEvent;
        private IJalveno_ShaftCLViewObjectEvents_OnViewPropChangeEventHandler OnOnViewPropChangeEvent;
        private IJalveno_ShaftCLViewObjectEvents_OnModalStateChangeEventHandler OnOnModalStateChangeEvent;

        public AxJalveno_ShaftCLViewObject() : base("1cf0662e-b462-44ee-9f21-77145b85a1d4")
        {
        }

        /// <summary>
        /// A failed cast is swallowed and leaves ocx null, so later member calls throw
        /// InvalidActiveXStateException instead of this step failing.
        /// </summary>
        protected override void AttachInterfaces()
        {
            try
            {
                this.ocx = (IJalveno_ShaftCLViewObject) this.GetOcx();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Any failure here is swallowed and leaves the events unconnected, so no subscribed
        /// handler is ever called.
        /// </summary>
        protected override void CreateSink()
        {
            try
            {
                this.eventMulticaster = new AxJalveno_ShaftCLViewObjectEventMulticaster(this);
                this.cookie = new AxHost.ConnectionPointCookie(this.ocx, this.eventMulticaster, typeof(IJalveno_ShaftCLViewObjectEvents));
            }
            catch
            {
            }
        }

        /// <summary>
        /// Errors are swallowed, including a null cookie after CreateSink failed, so detaching
        /// never throws.
        /// </summary>
        protected override void DetachSink()
        {
            try
            {
                this.cookie.Disconnect();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Each property forwards to the ocx member with the same DispId. Browsable false keeps it
        /// out of the property grid, and Hidden keeps it out of designer-generated code.
        /// </summary>
        [DispId(1), Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual IShaftCLVO_Config Config
        {
            get
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("Config", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.Config;
            }
        }

        [DispId(2), Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual IShaftCLVO_Data Data
        {
            get
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("Data", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.Data;
            }
        }

        [DispId(3), Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual IShaftCLVO_Data RefData
        {
            get
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("RefData", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.RefData;
            }
        }

        /// <summary>
        /// Exposed as CtlState, but it returns the control's State member.
        /// </summary>
        [Browsable(false), DispId(4), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual IShaftCLVO_State CtlState
        {
            get
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("CtlState", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.State;
            }
        }

        [DispId(5), Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual IShaftCLVO_Actions Actions
        {
            get
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("Actions", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.Actions;
            }
        }

        [Browsable(false), DispId(6), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual IShaftCLVO_Storage Storage
        {
            get
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("Storage", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.Storage;
            }
        }

        [Browsable(false), DispId(7), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual IShaftCLVO_UserProp UserProp
        {
            get
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("UserProp", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.UserProp;
            }
        }

        /// <summary>
        /// ScreenProp and PrinterProp have the same interface type and differ only in which ocx
        /// member they read.
        /// </summary>
        [Browsable(false), DispId(8), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual IShaftCLVO_ViewProp ScreenProp
        {
            get
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("ScreenProp", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.ScreenProp;
            }
        }

        [Browsable(false), DispId(9), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual IShaftCLVO_ViewProp PrinterProp
        {
            get
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("PrinterProp", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.PrinterProp;
            }
        }

        /// <summary>
        /// wLangId is passed to the control unchanged.
        /// </summary>
        public virtual void SetLanguage(ushort wLangId)
        {
            if (this.ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("SetLanguage", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.SetLanguage(wLangId);
        }

        public virtual void ShutDown()
        {
            if (this.ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("ShutDown", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.ShutDown();
        }

        /// <summary>
        /// The add and remove accessors are Synchronized, so they lock on this instance.
        /// Delegate.Combine with a null handler leaves the list as it was, and Delegate.Remove
        /// drops the last matching entry.
        /// </summary>
        public event EventHandler OnCursorChange
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                this.OnOnCursorChangeEvent = (EventHandler) Delegate.Combine(this.OnOnCursorChangeEvent, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                this.OnOnCursorChangeEvent = (EventHandler) Delegate.Remove(this.OnOnCursorChangeEvent, value);
            }
        }

        public event EventHandler OnDataChange
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                this.OnOnDataChangeEvent = (EventHandler) Delegate.Combine(this.OnOnDataChangeEvent, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                this.OnOnDataChangeEvent = (EventHandler) Delegate.Remove(this.OnOnDataChangeEvent, value);
            }
        }

        public event EventHandler OnUserPropChange
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                this.OnOnUserPropChangeEvent = (EventHandler) Delegate.Combine(this.OnOnUserPropChangeEvent, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                this.OnOnUserPropChangeEvent = (EventHandler) Delegate.Remove(this.OnOnUserPropChangeEvent, value);
            }
        }

        /// <summary>
        /// Handlers receive an event object carrying the fPrint flag the control reported.
        /// </summary>
        public event IJalveno_ShaftCLViewObjectEvents_OnViewPropChangeEventHandler OnViewPropChange
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                this.OnOnViewPropChangeEvent = (IJalveno_ShaftCLViewObjectEvents_OnViewPropChangeEventHandler) Delegate.Combine(this.OnOnViewPropChangeEvent, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                this.OnOnViewPropChangeEvent = (IJalveno_ShaftCLViewObjectEvents_OnViewPropChangeEventHandler) Delegate.Remove(this.OnOnViewPropChangeEvent, value);
            }
        }

        /// <summary>
        /// Handlers receive an event object carrying the fModal flag the control reported.
        /// </summary>
        public event IJalveno_ShaftCLViewObjectEvents_OnModalStateChangeEventHandler OnModalStateChange
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                this.OnOnModalStateChangeEvent = (IJalveno_ShaftCLViewObjectEvents_OnModalStateChangeEventHandler) Delegate.Combine(this.OnOnModalStateChangeEvent, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                this.OnOnModalStateChangeEvent = (IJalveno_ShaftCLViewObjectEvents_OnModalStateChangeEventHandler) Delegate.Remove(this.OnOnModalStateChangeEvent, value);
            }
        }

        /// <summary>
        /// The Raise methods are called by the event multicaster. With no handlers attached they do
        /// nothing. Otherwise handlers run on the calling thread, and an exception from one
        /// propagates back into the COM callback.
        /// </summary>
        internal void RaiseOnOnCursorChange(object sender, EventArgs e)
        {
            if (this.OnOnCursorChangeEvent != null)
            {
                this.OnOnCursorChangeEvent(sender, e);
            }
        }

        internal void RaiseOnOnDataChange(object sender, EventArgs e)
        {
            if (this.OnOnDataChangeEvent != null)
            {
                this.OnOnDataChangeEvent(sender, e);
            }
        }

        internal void RaiseOnOnUserPropChange(object sender, EventArgs e)
        {
            if (this.OnOnUserPropChangeEvent != null)
            {
                this.OnOnUserPropChangeEvent(sender, e);
            }
        }

        /// <summary>
        /// Passes on the event object exactly as the multicaster built it.
        /// </summary>
        internal void RaiseOnOnViewPropChange(object sender, IJalveno_ShaftCLViewObjectEvents_OnViewPropChangeEvent e)
        {
            if (this.OnOnViewPropChangeEvent != null)
            {
                this.OnOnViewPropChangeEvent(sender, e);
            }
        }

        internal void RaiseOnOnModalStateChange(object sender, IJalveno_ShaftCLViewObjectEvents_OnModalStateChangeEvent e)
        {
            if (this.OnOnModalStateChangeEvent != null)
            {
                this.OnOnModalStateChangeEvent(sender, e);
            }
        }
    }
}
