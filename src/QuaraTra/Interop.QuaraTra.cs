/*
 * Describes a COM view object to .NET: dual interfaces for its configuration, actions, cursor,
 * axis properties and about box, the source interface through which it raises five events, and a
 * creatable class bound to the object's CLSID. Events reach .NET through a connection point. The
 * event provider takes an object exposing IConnectionPointContainer, finds the connection point
 * when the first handler is added, and advises one sink helper per handler, keeping each helper's
 * cookie. A sink helper forwards COM callbacks to the one delegate it holds. Removing the last
 * handler releases the connection point, so a later add starts over.
 */
#pragma warning disable 1591

namespace QuaraTra
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    
    
    /// <summary>
    /// Each delegate matches one method of IJalveno_ShaftCLViewObjectEvents parameter for
    /// parameter, and the sink helper calls it when that event arrives; ComVisible(false) keeps
    /// these managed-only types out of what COM sees.
    /// </summary>
    [ComVisible(false)]
    public delegate void IJalveno_ShaftCLViewObjectEvents_OnCursorChangeEventHandler();

    [ComVisible(false)]
    public delegate void IJalveno_ShaftCLViewObjectEvents_OnDataChangeEventHandler();

    [ComVisible(false)]
    public delegate void IJalveno_ShaftCLViewObjectEvents_OnUserPropChangeEventHandler();

    /// <summary>
    /// The sink helper passes fPrint through from the COM call unchanged, as it does fModal below.
    /// </summary>
    [ComVisible(false)]
    public delegate void IJalveno_ShaftCLViewObjectEvents_OnViewPropChangeEventHandler(
                [In] bool fPrint);

    [ComVisible(false)]
    public delegate void IJalveno_ShaftCLViewObjectEvents_OnModalStateChangeEventHandler(
                [In] bool fModal);

    /// <summary>
    /// Dual and dispatchable, so callers can bind through the vtable in declaration order or late
    /// through IDispatch by DispId; moving members breaks vtable callers and changing a DispId
    /// breaks late-bound ones. FNonExtensible means the dispatch side offers only these members.
    /// The flags are OR-ed and cast to short, a form the attribute's constructor also accepts.
    /// </summary>
    [ComImport()]
    [Guid("8929EEA0-C5E8-4F65-8E2A-07FD96F3A6E0")]
    [TypeLibType(((short)(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable)))]
    public interface IShaftCLVO_Actions
    {
        [DispId(1)]
        IShaftCLVO_CursorActions Cursor
        {
            // InternalCall with MethodCodeType.Runtime leaves the body to the runtime's COM stub,
            // and MarshalAs Interface hands the result back as a COM interface pointer wrapped for
            // .NET; the same attributes recur on the members below.
            [return: MarshalAs(UnmanagedType.Interface)]
            [DispId(1)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            get;
        }

        [DispId(2)]
        IShaftCLVO_PrintActions Print
        {
            [return: MarshalAs(UnmanagedType.Interface)]
            [DispId(2)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            get;
        }

        [DispId(3)]
        IShaftCLVO_ExportActions Export
        {
            [return: MarshalAs(UnmanagedType.Interface)]
            [DispId(3)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            get;
        }

        [DispId(4)]
        IShaftCLVO_AboutActions About
        {
            [return: MarshalAs(UnmanagedType.Interface)]
            [DispId(4)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            get;
        }
    }

    /// <summary>
    /// Root interface of the view object: its properties hand out the sub-interfaces for
    /// configuration, data, state, actions, storage and properties. Data and RefData share one
    /// interface type, as do ScreenProp and PrinterProp, but each is a separate member with its own
    /// DispId.
    /// </summary>
    [ComImport()]
    [Guid("273D1ABB-3497-4A92-97AF-0EAB5125228E")]
    [TypeLibType(((short)(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable)))]
    public interface IJalveno_ShaftCLViewObject
    {
        [DispId(1)]
        IShaftCLVO_Config Config
        {
            [return: MarshalAs(UnmanagedType.Interface)]
            [DispId(1)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            get;
        }

        [DispId(2)]
        IShaftCLVO_Data Data
        {
            [return: MarshalAs(UnmanagedType.Interface)]
            [DispId(2)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            get;
        }

        [DispId(3)]
        IShaftCLVO_Data RefData
        {
            [return: MarshalAs(UnmanagedType.Interface)]
            [DispId(3)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            get;
        }

        [DispId(4)]
        IShaftCLVO_State State
        {
            [return: MarshalAs(UnmanagedType.Interface)]
            [DispId(4)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            get;
        }

        [DispId(5)]
        IShaftCLVO_Actions Actions
        {
            [return: MarshalAs(UnmanagedType.Interface)]
            [DispId(5)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            get;
        }

        [DispId(6)]
        IShaftCLVO_Storage Storage
        {
            [return: MarshalAs(UnmanagedType.Interface)]
            [DispId(6)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            get;
        }

        [DispId(7)]
        IShaftCLVO_UserProp UserProp
        {
            [return: MarshalAs(UnmanagedType.Interface)]
            [DispId(7)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            get;
        }

        [DispId(8)]
        IShaftCLVO_ViewProp ScreenProp
        {
            [return: MarshalAs(UnmanagedType.Interface)]
            [DispId(8)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            get;
        }

        [DispId(9)]
        IShaftCLVO_ViewProp PrinterProp
        {
            [return: MarshalAs(UnmanagedType.Interface)]
            [DispId(9)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            get;
        }

        /// <summary>
        /// wLangId is a 16-bit unsigned value passed on without any check on this side.
        /// </summary>
        [DispId(10)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void SetLanguage([In] ushort wLangId);

        [DispId(11)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void ShutDown();
    }

    /// <summary>
    /// Color properties are uint in .NET; ComAliasName records that the type library calls them
    /// stdole.OLE_COLOR, whose low three bytes are red, green and blue, so 0x000000FF is pure red
    /// and 0x00FF0000 pure blue.
    /// </summary>
    [ComImport()]
    [Guid("5DBF3AAB-4926-498B-B3B1-452FA5C8308F")]
    [TypeLibType(((short)(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable)))]
    public interface IShaftCLVO_AxisProp
    {
        [DispId(1)]
        [ComAliasName("stdole.OLE_COLOR")]
        uint AxisColor
        {
            [return: ComAliasName("stdole.OLE_COLOR")]
            [DispId(1)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            get;

            // param: In marks the new color as input only, so nothing is copied back to the
            // caller.
            [DispId(1)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            [param: In]
            [param: ComAliasName("stdole.OLE_COLOR")]
            set;
        }

        [DispId(2)]
        [ComAliasName("stdole.OLE_COLOR")]
        uint TextColor
        {
            [return: ComAliasName("stdole.OLE_COLOR")]
            [DispId(2)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            get;

            [DispId(2)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            [param: In]
            [param: ComAliasName("stdole.OLE_COLOR")]
            set;
        }


        [DispId(3)]
        int TextHeight
        {
            [DispId(3)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            get;

            [DispId(3)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            [param: In]
            set;
        }

        [DispId(4)]
        [ComAliasName("stdole.OLE_COLOR")]
        uint ScalingColor
        {
            [return: ComAliasName("stdole.OLE_COLOR")]
            [DispId(4)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            get;

            [DispId(4)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            [param: In]
            [param: ComAliasName("stdole.OLE_COLOR")]
            set;
        }
    }

    /// <summary>
    /// Cursor movement calls; nothing here checks lIndex in SetPosition, so any int, negative
    /// included, goes to the COM object as is.
    /// </summary>
    [ComImport()]
    [Guid("74311905-1F93-46C5-9961-1E0F0DD96B66")]
    [TypeLibType(((short)(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable)))]
    public interface IShaftCLVO_CursorActions
    {
        [DispId(1)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void NextPosition();

        [DispId(2)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void PrevPosition();

        [DispId(3)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void FirstPosition();

        [DispId(4)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void LastPosition();

        [DispId(5)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void SetPosition([In] int lIndex);
    }

    [ComImport()]
    [Guid("DC6EF1D0-C104-4D26-B326-44455F548E9A")]
    [TypeLibType(((short)(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable)))]
    public interface IShaftCLVO_AboutActions
    {
        /// <summary>
        /// The marshaller turns the returned BSTR into a string and frees the native copy, so
        /// callers hold no native string.
        /// </summary>
        [return: MarshalAs(UnmanagedType.BStr)]
        [DispId(1)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        string GetInfo();

        [DispId(2)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void ShowDialog();
    }
    
    /// <summary>
    /// Source interface the view object calls back on; the sink helper implements it, and DispIds 1
    /// to 5 identify the events when the source fires them through IDispatch.
    /// </summary>
    [ComImport()]
    [Guid("8AD3F6D1-35F5-47BD-A650-7CE17EA054DD")]
    [TypeLibType(((short)(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable)))]
    public interface IJalveno_ShaftCLViewObjectEvents {
        [DispId(1)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void OnCursorChange();
        
        [DispId(2)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void OnDataChange();
        
        [DispId(3)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void OnUserPropChange();
        
        [DispId(4)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void OnViewPropChange([In] bool fPrint);
        
        [DispId(5)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void OnModalStateChange([In] bool fModal);
    }

    /// <summary>
    /// A ComImport .NET interface does not carry its base interface's members into its vtable, so
    /// the slots here are exactly the members declared in this body, in this order, after those of
    /// IDispatch.
    /// </summary>
    [ComImport()]
    [Guid("BA7D6CE3-2B45-460B-97B7-B10609B48DCE")]
    [TypeLibType(((short)(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable)))]
    public interface IShaftCLVO_Config : IShaftCLVO_Update
    {
        [DispId(1)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void BeginUpdate();

        [DispId(2)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void Commit();

        [DispId(3)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void Revert();

        [DispId(4)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void ShowGraphPanel([In] bool fShow);

        [DispId(5)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void ShowInfoPanel([In] bool fShow);

        [DispId(6)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void ShowToolbar([In] bool fShow);

        [DispId(7)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void SetBtnTextStyle([In] bool fShow, [In] bool fBottom);

        [DispId(8)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void SetImageSize([In] bool fLarge);

        [DispId(9)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void EnablePopupMenu([In] bool fEnable);

        /// <summary>
        /// dwActionSet and dwSystemId below reach the COM object unchanged as 32-bit unsigned
        /// values.
        /// </summary>
        [DispId(10)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void EnableActions([In] uint dwActionSet);

        [DispId(11)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void SetSystemOfUnits([In] uint dwSystemId);
    }

    /// <summary>
    /// One sink per subscribed handler: the provider fills exactly one delegate field and advises
    /// the helper, so only that event reaches .NET, and callbacks for the other four find null and
    /// do nothing. FHidden hides it from type library browsing, and ClassInterface None means COM
    /// sees only the event interface it implements.
    /// </summary>
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    [ClassInterface(ClassInterfaceType.None)]
    public sealed class IJalveno_ShaftCLViewObjectEvents_SinkHelper : IJalveno_ShaftCLViewObjectEvents
    {

        /// <summary>
        /// Public so the event provider can fill them after construction; the provider sets only
        /// the field for the event the helper was made for.
        /// </summary>
        public IJalveno_ShaftCLViewObjectEvents_OnCursorChangeEventHandler m_OnCursorChangeDelegate;

        public IJalveno_ShaftCLViewObjectEvents_OnDataChangeEventHandler m_OnDataChangeDelegate;

        public IJalveno_ShaftCLViewObjectEvents_OnUserPropChangeEventHandler m_OnUserPropChangeDelegate;

        public IJalveno_ShaftCLViewObjectEvents_OnViewPropChangeEventHandler m_OnViewPropChangeDelegate;

        public IJalveno_ShaftCLViewObjectEvents_OnModalStateChangeEventHandler m_OnModalStateChangeDelegate;

        /// <summary>
        /// Cookie returned by IConnectionPoint.Advise; Unadvise needs it to disconnect exactly this
        /// helper.
        /// </summary>
        public int m_dwCookie;

        public void OnCursorChange()
        {
            // The null check keeps callbacks for events this helper was not made for from
            // throwing.
            if ((this.m_OnCursorChangeDelegate != null))
            {
                this.m_OnCursorChangeDelegate();
            }
        }

        public void OnDataChange()
        {
            if ((this.m_OnDataChangeDelegate != null))
            {
                this.m_OnDataChangeDelegate();
            }
        }

        public void OnUserPropChange()
        {
            if ((this.m_OnUserPropChangeDelegate != null))
            {
                this.m_OnUserPropChangeDelegate();
            }
        }

        public void OnViewPropChange(bool fPrint)
        {
            if ((this.m_OnViewPropChangeDelegate != null))
            {
                this.m_OnViewPropChangeDelegate(fPrint);
            }
        }

        public void OnModalStateChange(bool fModal)
        {
            if ((this.m_OnModalStateChangeDelegate != null))
            {
                this.m_OnModalStateChangeDelegate(fModal);
            }
        }

        /// <summary>
        /// Internal, so only this assembly creates helpers; the provider makes one per added
        /// handler and fills the fields right after Advise.
        /// </summary>
        internal IJalveno_ShaftCLViewObjectEvents_SinkHelper()
        {
            m_dwCookie = 0;
            m_OnCursorChangeDelegate = null;
            m_OnDataChangeDelegate = null;
            m_OnUserPropChangeDelegate = null;
            m_OnViewPropChangeDelegate = null;
            m_OnModalStateChangeDelegate = null;
        }
    }
    
    
    internal sealed partial class IJalveno_ShaftCLViewObjectEvents_EventProvider : IJalveno_ShaftCLViewObjectEvents_Event, IDisposable
    {

        /// <summary>
        /// Set by the constructor and used only by Init to look up the connection point.
        /// </summary>
        private System.Runtime.InteropServices.ComTypes.IConnectionPointContainer m_ConnectionPointContainer;

        /// <summary>
        /// Sink helpers for live subscriptions of all five events together, one per added handler;
        /// null until the first add and again after the last remove, set and cleared together with
        /// m_ConnectionPoint.
        /// </summary>
        private System.Collections.ArrayList m_aEventSinkHelpers;
        
        /// <summary>
        /// Null means no connection is open; each add checks it to decide whether to call Init
        /// first.
        /// </summary>
        private System.Runtime.InteropServices.ComTypes.IConnectionPoint m_ConnectionPoint;

        /// <summary>
        /// Looks up the connection point for the event interface and starts an empty helper list.
        /// FindConnectionPoint reports failure as an exception, so when the object has no such
        /// connection point the fields are never assigned, both stay null, and the next add tries
        /// again.
        /// </summary>
        private void Init()
        {
            System.Runtime.InteropServices.ComTypes.IConnectionPoint tmpConnectionPoint = null;
            // Byte form of the event interface's IID, with the first three fields little-endian,
            // so it has to stay in step with the Guid attribute on
            // IJalveno_ShaftCLViewObjectEvents.
            System.Guid tmpIID = new System.Guid(new byte[] {
                        209,
                        246,
                        211,
                        138,
                        245,
                        53,
                        189,
                        71,
                        166,
                        80,
                        124,
                        225,
                        126,
                        160,
                        84,
                        221});
            m_ConnectionPointContainer.FindConnectionPoint(ref tmpIID, out tmpConnectionPoint);
            m_ConnectionPoint = tmpConnectionPoint;
            m_aEventSinkHelpers = new System.Collections.ArrayList();
        }

        /// <summary>
        /// Every add and remove locks on the provider itself, so subscriptions on one provider are
        /// serialised, and code elsewhere that locks this instance shares the same lock. Each call
        /// makes a new helper and connection even for a handler already added: adding one handler
        /// twice gives two helpers, two cookies and two calls per event, and one remove undoes only
        /// one of them.
        /// </summary>
        public void add_OnCursorChange(IJalveno_ShaftCLViewObjectEvents_OnCursorChangeEventHandler handler)
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                // The first subscription of any event, or the first since the last one was
                // removed, opens the connection.
                if ((m_ConnectionPoint == null))
                {
                    this.Init();
                }
                IJalveno_ShaftCLViewObjectEvents_SinkHelper tmpSinkHelper = new IJalveno_ShaftCLViewObjectEvents_SinkHelper();
                int tmpCookie = 0;
                // Advise hands the helper to the connection point and returns the cookie; if it
                // throws, the helper never reaches the list, and finally still releases the lock.
                m_ConnectionPoint.Advise(tmpSinkHelper, out tmpCookie);
                tmpSinkHelper.m_dwCookie = tmpCookie;
                tmpSinkHelper.m_OnCursorChangeDelegate = handler;
                // Listed only after Advise succeeded, so each helper in the list owns a live
                // cookie.
                m_aEventSinkHelpers.Add(tmpSinkHelper);
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Finds the first helper whose OnCursorChange delegate equals handler (same target and
        /// method), removes it and unadvises its cookie. A handler that was never added, or a call
        /// while the list is null, changes nothing and throws nothing.
        /// </summary>
        public void remove_OnCursorChange(IJalveno_ShaftCLViewObjectEvents_OnCursorChangeEventHandler handler)
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                if ((m_aEventSinkHelpers != null))
                {
                    int tmpCount = m_aEventSinkHelpers.Count;
                    for (int i = 0; (i < tmpCount); i = (i + 1))
                    {
                        IJalveno_ShaftCLViewObjectEvents_SinkHelper tmpSinkHelper = ((IJalveno_ShaftCLViewObjectEvents_SinkHelper)(m_aEventSinkHelpers[i]));
                        // Helpers made for other events hold null here and are skipped, so
                        // handlers of different events never match each other.
                        if (((tmpSinkHelper.m_OnCursorChangeDelegate != null) 
                                    && tmpSinkHelper.m_OnCursorChangeDelegate.Equals(handler)))
                        {
                            m_aEventSinkHelpers.RemoveAt(i);
                            // The cookie picks out this helper's connection; the other helpers
                            // stay connected.
                            m_ConnectionPoint.Unadvise(tmpSinkHelper.m_dwCookie);
                            // tmpCount is the count before RemoveAt, so 1 means the list is now
                            // empty: with two subscriptions open, the first remove sees 2 and
                            // keeps the connection, and the second sees 1 and releases it. Because
                            // helpers of every event share the list, the connection stays open
                            // while any event still has a handler.
                            if ((tmpCount == 1))
                            {
                                // Releasing the wrapper and nulling both fields makes the next add
                                // run Init again.
                                Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                            }
                            // Stop after one match: RemoveAt shifted later items down and tmpCount
                            // is now stale, so going on could read past the end.
                            break;
                        }
                    }
                }
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Same steps as add_OnCursorChange, filling m_OnDataChangeDelegate instead.
        /// </summary>
        public void add_OnDataChange(IJalveno_ShaftCLViewObjectEvents_OnDataChangeEventHandler handler)
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                if ((m_ConnectionPoint == null))
                {
                    this.Init();
                }
                IJalveno_ShaftCLViewObjectEvents_SinkHelper tmpSinkHelper = new IJalveno_ShaftCLViewObjectEvents_SinkHelper();
                int tmpCookie = 0;
                m_ConnectionPoint.Advise(tmpSinkHelper, out tmpCookie);
                tmpSinkHelper.m_dwCookie = tmpCookie;
                tmpSinkHelper.m_OnDataChangeDelegate = handler;
                m_aEventSinkHelpers.Add(tmpSinkHelper);
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Same as remove_OnCursorChange, matching on m_OnDataChangeDelegate; through the shared
        /// list, the last remove of any event closes the connection.
        /// </summary>
        public void remove_OnDataChange(IJalveno_ShaftCLViewObjectEvents_OnDataChangeEventHandler handler)
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                if ((m_aEventSinkHelpers != null))
                {
                    int tmpCount = m_aEventSinkHelpers.Count;
                    for (int i = 0; (i < tmpCount); i = (i + 1))
                    {
                        IJalveno_ShaftCLViewObjectEvents_SinkHelper tmpSinkHelper = ((IJalveno_ShaftCLViewObjectEvents_SinkHelper)(m_aEventSinkHelpers[i]));
                        if (((tmpSinkHelper.m_OnDataChangeDelegate != null) 
                                    && tmpSinkHelper.m_OnDataChangeDelegate.Equals(handler)))
                        {
                            m_aEventSinkHelpers.RemoveAt(i);
                            m_ConnectionPoint.Unadvise(tmpSinkHelper.m_dwCookie);
                            if ((tmpCount == 1))
                            {
                                Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Same steps as add_OnCursorChange, filling m_OnUserPropChangeDelegate instead.
        /// </summary>
        public void add_OnUserPropChange(IJalveno_ShaftCLViewObjectEvents_OnUserPropChangeEventHandler handler)
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                if ((m_ConnectionPoint == null))
                {
                    this.Init();
                }
                IJalveno_ShaftCLViewObjectEvents_SinkHelper tmpSinkHelper = new IJalveno_ShaftCLViewObjectEvents_SinkHelper();
                int tmpCookie = 0;
                m_ConnectionPoint.Advise(tmpSinkHelper, out tmpCookie);
                tmpSinkHelper.m_dwCookie = tmpCookie;
                tmpSinkHelper.m_OnUserPropChangeDelegate = handler;
                m_aEventSinkHelpers.Add(tmpSinkHelper);
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Same as remove_OnCursorChange, matching on m_OnUserPropChangeDelegate.
        /// </summary>
        public void remove_OnUserPropChange(IJalveno_ShaftCLViewObjectEvents_OnUserPropChangeEventHandler handler)
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                if ((m_aEventSinkHelpers != null))
                {
                    int tmpCount = m_aEventSinkHelpers.Count;
                    for (int i = 0; (i < tmpCount); i = (i + 1))
                    {
                        IJalveno_ShaftCLViewObjectEvents_SinkHelper tmpSinkHelper = ((IJalveno_ShaftCLViewObjectEvents_SinkHelper)(m_aEventSinkHelpers[i]));
                        if (((tmpSinkHelper.m_OnUserPropChangeDelegate != null) 
                                    && tmpSinkHelper.m_OnUserPropChangeDelegate.Equals(handler)))
                        {
                            m_aEventSinkHelpers.RemoveAt(i);
                            m_ConnectionPoint.Unadvise(tmpSinkHelper.m_dwCookie);
                            if ((tmpCount == 1))
                            {
                                Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Same steps as add_OnCursorChange, filling m_OnViewPropChangeDelegate instead.
        /// </summary>
        public void add_OnViewPropChange(IJalveno_ShaftCLViewObjectEvents_OnViewPropChangeEventHandler handler)
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                if ((m_ConnectionPoint == null))
                {
                    this.Init();
                }
                IJalveno_ShaftCLViewObjectEvents_SinkHelper tmpSinkHelper = new IJalveno_ShaftCLViewObjectEvents_SinkHelper();
                int tmpCookie = 0;
                m_ConnectionPoint.Advise(tmpSinkHelper, out tmpCookie);
                tmpSinkHelper.m_dwCookie = tmpCookie;
                // The helper passes fPrint from the COM call straight to this handler.
                tmpSinkHelper.m_OnViewPropChangeDelegate = handler;
                m_aEventSinkHelpers.Add(tmpSinkHelper);
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Same as remove_OnCursorChange, matching on m_OnViewPropChangeDelegate.
        /// </summary>
        public void remove_OnViewPropChange(IJalveno_ShaftCLViewObjectEvents_OnViewPropChangeEventHandler handler)
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                if ((m_aEventSinkHelpers != null))
                {
                    int tmpCount = m_aEventSinkHelpers.Count;
                    for (int i = 0; (i < tmpCount); i = (i + 1))
                    {
                        IJalveno_ShaftCLViewObjectEvents_SinkHelper tmpSinkHelper = ((IJalveno_ShaftCLViewObjectEvents_SinkHelper)(m_aEventSinkHelpers[i]));
                        if (((tmpSinkHelper.m_OnViewPropChangeDelegate != null) 
                                    && tmpSinkHelper.m_OnViewPropChangeDelegate.Equals(handler)))
                        {
                            m_aEventSinkHelpers.RemoveAt(i);
                            m_ConnectionPoint.Unadvise(tmpSinkHelper.m_dwCookie);
                            if ((tmpCount == 1))
                            {
                                Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Same steps as add_OnCursorChange, filling m_OnModalStateChangeDelegate instead.
        /// </summary>
        public void add_OnModalStateChange(IJalveno_ShaftCLViewObjectEvents_OnModalStateChangeEventHandler handler)
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                if ((m_ConnectionPoint == null))
                {
                    this.Init();
                }
                IJalveno_ShaftCLViewObjectEvents_SinkHelper tmpSinkHelper = new IJalveno_ShaftCLViewObjectEvents_SinkHelper();
                int tmpCookie = 0;
                m_ConnectionPoint.Advise(tmpSinkHelper, out tmpCookie);
                tmpSinkHelper.m_dwCookie = tmpCookie;
                // The helper passes fModal from the COM call straight to this handler.
                tmpSinkHelper.m_OnModalStateChangeDelegate = handler;
                m_aEventSinkHelpers.Add(tmpSinkHelper);
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Same as remove_OnCursorChange, matching on m_OnModalStateChangeDelegate.
        /// </summary>
        public void remove_OnModalStateChange(IJalveno_ShaftCLViewObjectEvents_OnModalStateChangeEventHandler handler)
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                if ((m_aEventSinkHelpers != null))
                {
                    int tmpCount = m_aEventSinkHelpers.Count;
                    for (int i = 0; (i < tmpCount); i = (i + 1))
                    {
                        IJalveno_ShaftCLViewObjectEvents_SinkHelper tmpSinkHelper = ((IJalveno_ShaftCLViewObjectEvents_SinkHelper)(m_aEventSinkHelpers[i]));
                        if (((tmpSinkHelper.m_OnModalStateChangeDelegate != null) 
                                    && tmpSinkHelper.m_OnModalStateChangeDelegate.Equals(handler)))
                        {
                            m_aEventSinkHelpers.RemoveAt(i);
                            m_ConnectionPoint.Unadvise(tmpSinkHelper.m_dwCookie);
                            if ((tmpCount == 1))
                            {
                                Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Keeps the container only; nothing connects until the first add. The cast throws
        /// InvalidCastException when container does not support IConnectionPointContainer.
        /// </summary>
        public IJalveno_ShaftCLViewObjectEvents_EventProvider(object container)
        {
            m_ConnectionPointContainer = ((System.Runtime.InteropServices.ComTypes.IConnectionPointContainer)(container));
        }

        /// <summary>
        /// Looks up a non-public instance Finalize on the runtime type by reflection and runs it,
        /// then SuppressFinalize stops the garbage collector from running it a second time.
        /// </summary>
        public void Dispose()
        {
            this.GetType().GetMethod("Finalize", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(this, null);
            GC.SuppressFinalize(this);
        }
    }

    /// <summary>
    /// ComImport class whose Guid is the CLSID, so new on this type makes the runtime create the
    /// COM object for that CLSID. ComSourceInterfaces names the event source interface in a list
    /// ended by two null characters, and FCanCreate marks the class as creatable.
    /// </summary>
    [ComImport()]
    [Guid("1CF0662E-B462-44EE-9F21-77145B85A1D4")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComSourceInterfaces("QuaraTra.IJalveno_ShaftCLViewObjectEvents\0\0")]
    [TypeLibType(TypeLibTypeFlags.FCanCreate)]
    public class Jalveno_ShaftCLViewObjectClass : IJalveno_ShaftCLViewObject, Jalveno_ShaftCLViewObject, IJalveno_ShaftCLViewObjectEvents_Event
    {
        /// <summary>
        /// extern members have no managed body; the runtime forwards each call to the COM object,
        /// and these DispIds must stay equal to those in IJalveno_ShaftCLViewObject.
        /// </summary>
        [DispId(1)]
        virtual public extern IShaftCLVO_Config Config
        {
            [return: MarshalAs(UnmanagedType.Interface)]
            [DispId(1)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            get;
        }

        [DispId(2)]
        virtual public extern IShaftCLVO_Data Data
        {
            [return: MarshalAs(UnmanagedType.Interface)]
            [DispId(2)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            get;
        }

        [DispId(3)]
        virtual public extern IShaftCLVO_Data RefData
        {
            [return: MarshalAs(UnmanagedType.Interface)]
            [DispId(3)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            get;
        }

        [DispId(4)]
        virtual public extern IShaftCLVO_State State
        {
            [return: MarshalAs(UnmanagedType.Interface)]
            [DispId(4)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            get;
        }

        [DispId(5)]
        virtual public extern IShaftCLVO_Actions Actions
        {
            [return: MarshalAs(UnmanagedType.Interface)]
            [DispId(5)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            get;
        }

        [DispId(6)]
        virtual public extern IShaftCLVO_Storage Storage
        {
            [return: MarshalAs(UnmanagedType.Interface)]
            [DispId(6)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            get;
        }

        [DispId(7)]
        virtual public extern IShaftCLVO_UserProp UserProp
        {
            [return: MarshalAs(UnmanagedType.Interface)]
            [DispId(7)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            get;
        }

        [DispId(8)]
        virtual public extern IShaftCLVO_ViewProp ScreenProp
        {
            [return: MarshalAs(UnmanagedType.Interface)]
            [DispId(8)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            get;
        }

        [DispId(9)]
        virtual public extern IShaftCLVO_ViewProp PrinterProp
        {
            [return: MarshalAs(UnmanagedType.Interface)]
            [DispId(9)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            get;
        }

        [DispId(10)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        virtual public extern void SetLanguage([In] ushort wLangId);

        [DispId(11)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        virtual public extern void ShutDown();

        /// <summary>
        /// extern events have no managed body either; the runtime supplies the add and remove
        /// accessors for all five.
        /// </summary>
        virtual public extern event IJalveno_ShaftCLViewObjectEvents_OnCursorChangeEventHandler OnCursorChange;

        virtual public extern event IJalveno_ShaftCLViewObjectEvents_OnDataChangeEventHandler OnDataChange;

        virtual public extern event IJalveno_ShaftCLViewObjectEvents_OnUserPropChangeEventHandler OnUserPropChange;

        virtual public extern event IJalveno_ShaftCLViewObjectEvents_OnViewPropChangeEventHandler OnViewPropChange;

        virtual public extern event IJalveno_ShaftCLViewObjectEvents_OnModalStateChangeEventHandler OnModalStateChange;
    }
}
