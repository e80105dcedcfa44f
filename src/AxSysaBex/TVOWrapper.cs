/*
 * Wraps a COM ActiveX control as a Windows Forms AxHost so .NET code can call its methods and
 * receive its events. AttachInterfaces stores the control's interface in ocx. Each public method
 * checks ocx and forwards the call, throwing InvalidActiveXStateException while ocx is null.
 * CreateSink registers a multicaster at the control's connection point, and DetachSink undoes that
 * through the saved cookie. When the control fires an event, the multicaster wraps the arguments
 * in an event class and calls the matching Raise method, which invokes the .NET event with the
 * wrapper as sender.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace AxSysaBex
{

    [DesignTimeVisible(true)]
    [AxHost.Clsid("{3c837a3b-0b70-4dea-a744-725a266059bf}")]
    public class AxJalveno_TrackViewObject : AxHost
    {
        /// <summary>
        /// Typed interface of the hosted control; null until AttachInterfaces succeeds, and left
        /// null if the cast there fails.
        /// </summary>
        private SysaBex.IJalveno_TrackViewObject ocx;
        /// <summary>
        /// Receives the control's event callbacks and forwards them to this wrapper; created in
        /// CreateSink.
        /// </summary>
        private AxJalveno_TrackViewObjectEventMulticaster eventMulticaster;
        /// <summary>
        /// Connection point registration made in CreateSink and kept so DetachSink can disconnect
        /// the multicaster; stays null if CreateSink failed before assigning it.
        /// </summary>
        private AxHost.ConnectionPointCookie cookie;

        /// <summary>
        /// Passes the class id to AxHost, which uses it to create the COM control; it must match
        /// the Clsid attribute on the class.
        /// </summary>
        public AxJalveno_TrackViewObject()
            : base("3c837a3b-0b70-4dea-a744-725a266059bf")
        {
        }

        /// <summary>
        /// Raised through the Raise methods below; on the base and active chart events, a handler
        /// may change dwId to alter the value handed back to the control.
        /// </summary>
        public event _IJalveno_TrackViewObjectEvents_ChangedBaseChartEventHandler ChangedBaseChart;
        public event _IJalveno_TrackViewObjectEvents_ChangedActiveChartEventHandler ChangedActiveChart;
        public event _IJalveno_TrackViewObjectEvents_ChangedMeasureSortEventHandler ChangedMeasureSort;
        public event _IJalveno_TrackViewObjectEvents_ChangedDiagramTypeEventHandler ChangedDiagramType;
        public event _IJalveno_TrackViewObjectEvents_ChangedFreqUnitTypeEventHandler ChangedFreqUnitType;
        public event _IJalveno_TrackViewObjectEvents_ChangedCurrentParameterEventHandler ChangedCurrentParameter;

        /// <summary>
        /// Returns the control's init interface. Like every forwarding method below, it throws
        /// InvalidActiveXStateException instead of calling into a null ocx, for example before the
        /// control is created or after AttachInterfaces failed.
        /// </summary>
        public virtual SysaBex.ITrackVO_Init Init()
        {
            if (ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("Init", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            SysaBex.ITrackVO_Init result = ocx.Init();
            return result;
        }

        public virtual SysaBex.ITrackVO_Config Configuration()
        {
            if (ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("Configuration", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            SysaBex.ITrackVO_Config result = ocx.Configuration();
            return result;
        }

        public virtual SysaBex.ITrackVO_Data Data()
        {
            if (ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("Data", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            SysaBex.ITrackVO_Data result = ocx.Data();
            return result;
        }

        public virtual SysaBex.ITrackVO_Storage Storage()
        {
            if (ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("Storage", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            SysaBex.ITrackVO_Storage result = ocx.Storage();
            return result;
        }

        public virtual SysaBex.ITrackVO_ViewProp ViewProp()
        {
            if (ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("ViewProp", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            SysaBex.ITrackVO_ViewProp result = ocx.ViewProp();
            return result;
        }

        public virtual SysaBex.ITrackVO_UserProp UserProp()
        {
            if (ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("UserProp", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            SysaBex.ITrackVO_UserProp result = ocx.UserProp();
            return result;
        }

        public virtual SysaBex.ITrackVO_Action Action()
        {
            if (ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("Action", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            SysaBex.ITrackVO_Action result = ocx.Action();
            return result;
        }

        /// <summary>
        /// Show, Hide and ShutDown forward the call with no result, behind the same null guard.
        /// </summary>
        public virtual void Show()
        {
            if (ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("Show", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            ocx.Show();
        }

        public virtual void Hide()
        {
            if (ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("Hide", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            ocx.Hide();
        }

        public virtual void ShutDown()
        {
            if (ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("ShutDown", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            ocx.ShutDown();
        }

        /// <summary>
        /// Connects the multicaster to the control's event interface. Any exception is swallowed,
        /// so if the connection fails the wrapper stays usable but no events arrive and cookie may
        /// stay null.
        /// </summary>
        protected override void CreateSink()
        {
            try
            {
                // The multicaster must exist before the cookie, because the connection point
                // receives it as the sink.
                eventMulticaster = new AxJalveno_TrackViewObjectEventMulticaster(this);
                cookie = new AxHost.ConnectionPointCookie(ocx, eventMulticaster, typeof(SysaBex._IJalveno_TrackViewObjectEvents));
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Removes the event connection made by CreateSink. Exceptions are swallowed, including the
        /// one from calling Disconnect on a null cookie when CreateSink failed, so teardown
        /// continues.
        /// </summary>
        protected override void DetachSink()
        {
            try
            {
                cookie.Disconnect();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Fetches the control object and casts it to the typed interface used by all the
        /// forwarding methods; a failing fetch or cast is swallowed and leaves ocx null.
        /// </summary>
        protected override void AttachInterfaces()
        {
            try
            {
                ocx = (SysaBex.IJalveno_TrackViewObject)GetOcx();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Invokes ChangedBaseChart only if a handler is attached; otherwise the notification is
        /// dropped. The other Raise methods follow the same pattern and are internal, called here
        /// by the multicaster.
        /// </summary>
        internal void RaiseOnChangedBaseChart(object sender, _IJalveno_TrackViewObjectEvents_ChangedBaseChartEvent e)
        {
            if (ChangedBaseChart != null)
            {
                ChangedBaseChart(sender, e);
            }
        }

        internal void RaiseOnChangedActiveChart(object sender, _IJalveno_TrackViewObjectEvents_ChangedActiveChartEvent e)
        {
            if (ChangedActiveChart != null)
            {
                ChangedActiveChart(sender, e);
            }
        }

        internal void RaiseOnChangedMeasureSort(object sender, _IJalveno_TrackViewObjectEvents_ChangedMeasureSortEvent e)
        {
            if (ChangedMeasureSort != null)
            {
                ChangedMeasureSort(sender, e);
            }
        }

        internal void RaiseOnChangedDiagramType(object sender, _IJalveno_TrackViewObjectEvents_ChangedDiagramTypeEvent e)
        {
            if (ChangedDiagramType != null)
            {
                ChangedDiagramType(sender, e);
            }
        }

        internal void RaiseOnChangedFreqUnitType(object sender, _IJalveno_TrackViewObjectEvents_ChangedFreqUnitTypeEvent e)
        {
            if (ChangedFreqUnitType != null)
            {
                ChangedFreqUnitType(sender, e);
            }
        }

        internal void RaiseOnChangedCurrentParameter(object sender, _IJalveno_TrackViewObjectEvents_ChangedCurrentParameterEvent e)
        {
            if (ChangedCurrentParameter != null)
            {
                ChangedCurrentParameter(sender, e);
            }
        }
    }

    /// <summary>
    /// Argument holders for the events; each keeps the control's value in a public field that
    /// handlers read, and for the two chart events may also write.
    /// </summary>
    public class _IJalveno_TrackViewObjectEvents_ChangedBaseChartEvent
    {
        public uint dwId;

        public _IJalveno_TrackViewObjectEvents_ChangedBaseChartEvent(uint dwId)
        {
            this.dwId = dwId;
        }
    }

    public class _IJalveno_TrackViewObjectEvents_ChangedActiveChartEvent
    {
        public uint dwId;

        public _IJalveno_TrackViewObjectEvents_ChangedActiveChartEvent(uint dwId)
        {
            this.dwId = dwId;
        }
    }

    /// <summary>
    /// The control passes this value by value, so a handler's change to fDateTimeAsc is not sent
    /// back; the same holds for the diagram type, unit type and parameter events.
    /// </summary>
    public class _IJalveno_TrackViewObjectEvents_ChangedMeasureSortEvent
    {
        public bool fDateTimeAsc;

        public _IJalveno_TrackViewObjectEvents_ChangedMeasureSortEvent(bool fDateTimeAsc)
        {
            this.fDateTimeAsc = fDateTimeAsc;
        }
    }

    public class _IJalveno_TrackViewObjectEvents_ChangedDiagramTypeEvent
    {
        public uint nChartType;

        public _IJalveno_TrackViewObjectEvents_ChangedDiagramTypeEvent(uint nChartType)
        {
            this.nChartType = nChartType;
        }
    }

    public class _IJalveno_TrackViewObjectEvents_ChangedFreqUnitTypeEvent
    {
        public SysaBex.EN_UNIT_TYPES_tag aUnitType;

        public _IJalveno_TrackViewObjectEvents_ChangedFreqUnitTypeEvent(SysaBex.EN_UNIT_TYPES_tag aUnitType)
        {
            this.aUnitType = aUnitType;
        }
    }

    public class _IJalveno_TrackViewObjectEvents_ChangedCurrentParameterEvent
    {
        public int nCurrentParameterID;

        public _IJalveno_TrackViewObjectEvents_ChangedCurrentParameterEvent(int nCurrentParameterID)
        {
            this.nCurrentParameterID = nCurrentParameterID;
        }
    }

    /// <summary>
    /// Implements the control's event interface as a COM sink; ClassInterface None exposes only
    /// that interface to COM. Each callback turns its arguments into an event object and passes it
    /// to the parent wrapper.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    public class AxJalveno_TrackViewObjectEventMulticaster : SysaBex._IJalveno_TrackViewObjectEvents
    {
        /// <summary>
        /// Wrapper that owns this sink and raises the .NET events; set once in the constructor.
        /// </summary>
        private AxJalveno_TrackViewObject parent;

        public AxJalveno_TrackViewObjectEventMulticaster(AxJalveno_TrackViewObject parent)
        {
            this.parent = parent;
        }

        /// <summary>
        /// Takes dwId by reference so a handler's change returns to the control: if the control
        /// passes 5 and a handler sets e.dwId to 9, the control sees 9 after the call.
        /// </summary>
        public virtual void ChangedBaseChart(ref uint dwId)
        {
            _IJalveno_TrackViewObjectEvents_ChangedBaseChartEvent e = new _IJalveno_TrackViewObjectEvents_ChangedBaseChartEvent(dwId);
            parent.RaiseOnChangedBaseChart(parent, e);
            // Copies the value back after all handlers have run; without this step the control
            // would always get its own value back.
            dwId = e.dwId;
        }

        /// <summary>
        /// Same round trip as ChangedBaseChart, for the active chart id.
        /// </summary>
        public virtual void ChangedActiveChart(ref uint dwId)
        {
            _IJalveno_TrackViewObjectEvents_ChangedActiveChartEvent e = new _IJalveno_TrackViewObjectEvents_ChangedActiveChartEvent(dwId);
            parent.RaiseOnChangedActiveChart(parent, e);
            dwId = e.dwId;
        }

        public virtual void ChangedMeasureSort(bool fDateTimeAsc)
        {
            _IJalveno_TrackViewObjectEvents_ChangedMeasureSortEvent e = new _IJalveno_TrackViewObjectEvents_ChangedMeasureSortEvent(fDateTimeAsc);
            parent.RaiseOnChangedMeasureSort(parent, e);
        }

        public virtual void ChangedDiagramType(uint nChartType)
        {
            _IJalveno_TrackViewObjectEvents_ChangedDiagramTypeEvent e = new _IJalveno_TrackViewObjectEvents_ChangedDiagramTypeEvent(nChartType);
            parent.RaiseOnChangedDiagramType(parent, e);
        }

        public virtual void ChangedFreqUnitType(SysaBex.EN_UNIT_TYPES_tag aUnitType)
        {
            _IJalveno_TrackViewObjectEvents_ChangedFreqUnitTypeEvent e = new _IJalveno_TrackViewObjectEvents_ChangedFreqUnitTypeEvent(aUnitType);
            parent.RaiseOnChangedFreqUnitType(parent, e);
        }

        public virtual void ChangedCurrentParameter(int nCurrentParameterID)
        {
            _IJalveno_TrackViewObjectEvents_ChangedCurrentParameterEvent e = new _IJalveno_TrackViewObjectEvents_ChangedCurrentParameterEvent(nCurrentParameterID);
            parent.RaiseOnChangedCurrentParameter(parent, e);
        }
    }

    /// <summary>
    /// Handler signatures for the six events; the multicaster passes the wrapper as sender, not the
    /// COM object.
    /// </summary>
    public delegate void _IJalveno_TrackViewObjectEvents_ChangedActiveChartEventHandler(object sender, _IJalveno_TrackViewObjectEvents_ChangedActiveChartEvent e);

    public delegate void _IJalveno_TrackViewObjectEvents_ChangedBaseChartEventHandler(object sender, _IJalveno_TrackViewObjectEvents_ChangedBaseChartEvent e);

    public delegate void _IJalveno_TrackViewObjectEvents_ChangedCurrentParameterEventHandler(object sender, _IJalveno_TrackViewObjectEvents_ChangedCurrentParameterEvent e);

    public delegate void _IJalveno_TrackViewObjectEvents_ChangedDiagramTypeEventHandler(object sender, _IJalveno_TrackViewObjectEvents_ChangedDiagramTypeEvent e);

    public delegate void _IJalveno_TrackViewObjectEvents_ChangedFreqUnitTypeEventHandler(object sender, _IJalveno_TrackViewObjectEvents_ChangedFreqUnitTypeEvent e);

    public delegate void _IJalveno_TrackViewObjectEvents_ChangedMeasureSortEventHandler(object sender, _IJalveno_TrackViewObjectEvents_ChangedMeasureSortEvent e);
}
