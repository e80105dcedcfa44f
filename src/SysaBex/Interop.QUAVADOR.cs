/*
 * Declares managed COM interop views of dispatchable interfaces that .NET code uses to drive an
 * external component: line and pane appearance, added lines, cursor, labels, scales, file export,
 * action accessors, configuration, data, initialization, storage and commit. Each interface is
 * ComImport with a fixed Guid, so the runtime never creates one and only reaches it by casting an
 * existing COM object through QueryInterface. With no InterfaceType attribute these are dual
 * interfaces: member order fixes the vtable slots and DispIds drive late binding, so both must
 * match the component's type library. No member sets PreserveSig, so a failing HRESULT is thrown
 * as an exception.
 */
namespace SysaBex
{


    /// <summary>
    /// Four color properties that are read and written as raw 32-bit OLE_COLOR values. ComAliasName
    /// only records the stdole alias in metadata and converts nothing. A System.Drawing.Color must
    /// be changed by the caller, for example with ColorTranslator.ToOle, and its int result cast to
    /// uint before it is assigned.
    /// </summary>
    [global::System.Runtime.InteropServices.TypeLibTypeAttribute((short)4288)]
    [global::System.Runtime.InteropServices.GuidAttribute("8B727A70-50BA-40D8-91D1-86AAD4BA0A14")]
    [global::System.Runtime.InteropServices.ComImport()]
    public interface ITVO_LineProp
    {
        /// <summary>
        /// Getter and setter share one DispId because a COM property is a single dispatch member
        /// with separate get and put invoke kinds. If one accessor's id were changed without the
        /// other, late-bound callers would see the property split in two.
        /// </summary>
        [global::System.Runtime.InteropServices.ComAliasName("stdole.OLE_COLOR")]
        [global::System.Runtime.InteropServices.DispIdAttribute(1610743808)]
        uint ChartColor
        {
            // The return alias is metadata only: the uint the component writes comes back with its
            // bits unchanged, so 0x000000FF arrives as 255.
            [return: global::System.Runtime.InteropServices.ComAliasName("stdole.OLE_COLOR")]
            [global::System.Runtime.InteropServices.DispIdAttribute(1610743808)]
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            get;
            // [In] sends the value one way into the component. Reading the getter is how a caller
            // observes the current value afterwards.
            [global::System.Runtime.InteropServices.DispIdAttribute(1610743808)]
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [param: global::System.Runtime.InteropServices.In]
            [param: global::System.Runtime.InteropServices.ComAliasName("stdole.OLE_COLOR")]
            set;
        }

        /// <summary>
        /// The DispIds in this interface rise in steps of two from ChartColor's id. A property
        /// added here needs an id that none of the four uses, and it must go after CursorColor so
        /// the existing vtable slots keep their positions.
        /// </summary>
        [global::System.Runtime.InteropServices.ComAliasName("stdole.OLE_COLOR")]
        [global::System.Runtime.InteropServices.DispIdAttribute(1610743810)]
        uint ActiveChartColor
        {
            // Like ChartColor's getter, this returns the stored OLE_COLOR bits as they are, with
            // no color-type conversion.
            [return: global::System.Runtime.InteropServices.ComAliasName("stdole.OLE_COLOR")]
            [global::System.Runtime.InteropServices.DispIdAttribute(1610743810)]
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            get;
            // Assigning a value here goes through this member's own DispId and slot, separate from
            // ChartColor's.
            [global::System.Runtime.InteropServices.DispIdAttribute(1610743810)]
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [param: global::System.Runtime.InteropServices.In]
            [param: global::System.Runtime.InteropServices.ComAliasName("stdole.OLE_COLOR")]
            set;
        }

        /// <summary>
        /// Follows the same OLE_COLOR rule as the other colors: the caller supplies the exact
        /// 32-bit value the component expects.
        /// </summary>
        [global::System.Runtime.InteropServices.ComAliasName("stdole.OLE_COLOR")]
        [global::System.Runtime.InteropServices.DispIdAttribute(1610743812)]
        uint FillChartColor
        {
            [return: global::System.Runtime.InteropServices.ComAliasName("stdole.OLE_COLOR")]
            [global::System.Runtime.InteropServices.DispIdAttribute(1610743812)]
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            get;
            // The value passes unchanged; for example, a ToOle result of 16711680 cast to uint is
            // sent as 16711680.
            [global::System.Runtime.InteropServices.DispIdAttribute(1610743812)]
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [param: global::System.Runtime.InteropServices.In]
            [param: global::System.Runtime.InteropServices.ComAliasName("stdole.OLE_COLOR")]
            set;
        }

        /// <summary>
        /// This is the final member, so its accessors take the last vtable slots of the interface.
        /// Inserting a member above it would shift those slots and break early-bound calls.
        /// </summary>
        [global::System.Runtime.InteropServices.ComAliasName("stdole.OLE_COLOR")]
        [global::System.Runtime.InteropServices.DispIdAttribute(1610743814)]
        uint CursorColor
        {
            [return: global::System.Runtime.InteropServices.ComAliasName("stdole.OLE_COLOR")]
            [global::System.Runtime.InteropServices.DispIdAttribute(1610743814)]
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            get;
            // The setter's DispId must stay equal to the getter's, as in the other properties of
            // this interface.
            [global::System.Runtime.InteropServices.DispIdAttribute(1610743814)]
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [param: global::System.Runtime.InteropServices.In]
            [param: global::System.Runtime.InteropServices.ComAliasName("stdole.OLE_COLOR")]
            set;
        }
    }

    /// <summary>
    /// Pane-level settings: a bool grid flag and two OLE_COLOR values, each a get/put pair sharing
    /// one DispId, numbered like ITVO_LineProp's ids.
    /// </summary>
    [global::System.Runtime.InteropServices.TypeLibTypeAttribute((short)4288)]
    [global::System.Runtime.InteropServices.GuidAttribute("E7622A19-FEF4-44C7-94D2-58945F728F28")]
    [global::System.Runtime.InteropServices.ComImport()]
    public interface ITVO_PaneProp
    {
        /// <summary>
        /// With no MarshalAs, a bool on a COM interface member is marshalled as VARIANT_BOOL. True
        /// crosses as -1 and false as 0, and any non-zero value read back becomes true.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(1610743808)]
        bool Grid
        {
            // Returns the component's current flag, converted from VARIANT_BOOL to bool.
            [global::System.Runtime.InteropServices.DispIdAttribute(1610743808)]
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            get;
            // The managed bool is converted to VARIANT_BOOL before the call, so the component
            // receives -1 or 0.
            [global::System.Runtime.InteropServices.DispIdAttribute(1610743808)]
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [param: global::System.Runtime.InteropServices.In]
            set;
        }

        /// <summary>
        /// A raw OLE_COLOR like the line colors; its DispId is two above Grid's.
        /// </summary>
        [global::System.Runtime.InteropServices.ComAliasName("stdole.OLE_COLOR")]
        [global::System.Runtime.InteropServices.DispIdAttribute(1610743810)]
        uint FrameColor
        {
            // Returns the stored OLE_COLOR bits unchanged as a uint.
            [return: global::System.Runtime.InteropServices.ComAliasName("stdole.OLE_COLOR")]
            [global::System.Runtime.InteropServices.DispIdAttribute(1610743810)]
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            get;
            // The caller must supply an OLE_COLOR value; a System.Drawing.Color cannot be assigned
            // without conversion and a cast.
            [global::System.Runtime.InteropServices.DispIdAttribute(1610743810)]
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [param: global::System.Runtime.InteropServices.In]
            [param: global::System.Runtime.InteropServices.ComAliasName("stdole.OLE_COLOR")]
            set;
        }

        /// <summary>
        /// The last member of the pane interface; new members belong after it to keep slot order.
        /// </summary>
        [global::System.Runtime.InteropServices.ComAliasName("stdole.OLE_COLOR")]
        [global::System.Runtime.InteropServices.DispIdAttribute(1610743812)]
        uint BackColor
        {
            // Reads the current background value as raw OLE_COLOR bits.
            [return: global::System.Runtime.InteropServices.ComAliasName("stdole.OLE_COLOR")]
            [global::System.Runtime.InteropServices.DispIdAttribute(1610743812)]
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            get;
            // One-way [In] value, passed unchanged to the component.
            [global::System.Runtime.InteropServices.DispIdAttribute(1610743812)]
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [param: global::System.Runtime.InteropServices.In]
            [param: global::System.Runtime.InteropServices.ComAliasName("stdole.OLE_COLOR")]
            set;
        }
    }

    /// <summary>
    /// Settings for lines added against a base chart: a BaseChart property, a separate cancel call,
    /// five show toggles and a dialog. Unlike the property interfaces above, the DispIds here start
    /// at 1 and count up, so late-bound callers must use these small ids.
    /// </summary>
    [global::System.Runtime.InteropServices.GuidAttribute("42691E53-11D8-4E98-AFD9-79033CAB9D5D")]
    [global::System.Runtime.InteropServices.TypeLibTypeAttribute((short)4288)]
    [global::System.Runtime.InteropServices.ComImport()]
    public interface ITVO_Prop_AddingLines
    {
        /// <summary>
        /// A plain unsigned 32-bit value with no alias. Which values the component accepts is
        /// decided on its side, not by this declaration.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(1)]
        uint BaseChart
        {
            // Getter and setter share DispId 1, the same as every other first member of the
            // numbered interfaces, which is fine because DispIds are scoped to one interface.
            [global::System.Runtime.InteropServices.DispIdAttribute(1)]
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            get;
            // An int must be cast to uint to be assigned. In an unchecked context (int)-1 becomes
            // 4294967295.
            [global::System.Runtime.InteropServices.DispIdAttribute(1)]
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [param: global::System.Runtime.InteropServices.In]
            set;
        }

        /// <summary>
        /// A no-argument command. It returns nothing, and a failure from the component surfaces as
        /// an exception.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(2)]
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void CancelBaseChart();

        /// <summary>
        /// Each Enable call sends one bool as VARIANT_BOOL. These are one-way commands with no
        /// matching getter, so a caller that needs the current state must track it itself.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(3)]
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void EnableBaseVector([global::System.Runtime.InteropServices.In] bool fShow);

        /// <summary>
        /// Has the same shape as EnableBaseVector with the next DispId; the argument crosses as
        /// VARIANT_BOOL.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(4)]
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void EnableDispersionCircle([global::System.Runtime.InteropServices.In] bool fShow);

        /// <summary>
        /// Sends one VARIANT_BOOL flag; there is no way to read it back through this interface.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(5)]
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void EnableDifferentialVector([global::System.Runtime.InteropServices.In] bool fShow);

        /// <summary>
        /// Same one-way toggle pattern as the other Enable methods.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(6)]
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void EnableReferenceLevels([global::System.Runtime.InteropServices.In] bool fShow);

        /// <summary>
        /// The last of the five toggles; it keeps the slot just before ShowDialog.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(7)]
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void EnableAutoLabels([global::System.Runtime.InteropServices.In] bool fShow);

        /// <summary>
        /// Takes no arguments, so any settings the dialog changes are not returned through this
        /// call.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(8)]
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void ShowDialog();
    }

    /// <summary>
    /// Cursor settings exposed as three get/put properties with DispIds 1 to 3.
    /// </summary>
    [global::System.Runtime.InteropServices.TypeLibTypeAttribute((short)4288)]
    [global::System.Runtime.InteropServices.GuidAttribute("2AFD0188-018F-41C1-A960-0115AA2EEA4C")]
    [global::System.Runtime.InteropServices.ComImport()]
    public interface ITVO_Prop_Cursor
    {
        /// <summary>
        /// A VARIANT_BOOL-marshalled flag, read and written under DispId 1.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(1)]
        bool Show
        {
            [global::System.Runtime.InteropServices.DispIdAttribute(1)]
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            get;
            [global::System.Runtime.InteropServices.DispIdAttribute(1)]
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [param: global::System.Runtime.InteropServices.In]
            set;
        }

        /// <summary>
        /// Another VARIANT_BOOL flag. Setting it does not touch Show in this declaration, because
        /// each property has its own DispId and slot.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(2)]
        bool Fixed
        {
            [global::System.Runtime.InteropServices.DispIdAttribute(2)]
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            get;
            [global::System.Runtime.InteropServices.DispIdAttribute(2)]
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [param: global::System.Runtime.InteropServices.In]
            set;
        }

        /// <summary>
        /// No enum constrains this int, so any 32-bit signed value compiles; which values are valid
        /// is decided by the component.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(3)]
        int type
        {
            [global::System.Runtime.InteropServices.DispIdAttribute(3)]
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            get;
            [global::System.Runtime.InteropServices.DispIdAttribute(3)]
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [param: global::System.Runtime.InteropServices.In]
            set;
        }
    }

    /// <summary>
    /// Label settings: two int properties and one bool, each a get/put pair with DispIds 1 to 3.
    /// </summary>
    [global::System.Runtime.InteropServices.TypeLibTypeAttribute((short)4288)]
    [global::System.Runtime.InteropServices.GuidAttribute("B5D41EED-3269-465E-94CE-7462C7168159")]
    [global::System.Runtime.InteropServices.ComImport()]
    public interface ITVO_Prop_Labels
    {
        /// <summary>
        /// A plain int with no enum here, so callers pass raw numbers the component understands.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(1)]
        int type
        {
            [global::System.Runtime.InteropServices.DispIdAttribute(1)]
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            get;
            [global::System.Runtime.InteropServices.DispIdAttribute(1)]
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [param: global::System.Runtime.InteropServices.In]
            set;
        }

        /// <summary>
        /// Marshalled as VARIANT_BOOL, so only true or false can be expressed.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(2)]
        bool Direction
        {
            [global::System.Runtime.InteropServices.DispIdAttribute(2)]
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            get;
            [global::System.Runtime.InteropServices.DispIdAttribute(2)]
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [param: global::System.Runtime.InteropServices.In]
            set;
        }

        /// <summary>
        /// An int property like type; the declaration gives no range, so out-of-range values are
        /// only rejected, if at all, by the component.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(3)]
        int Composition
        {
            [global::System.Runtime.InteropServices.DispIdAttribute(3)]
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            get;
            [global::System.Runtime.InteropServices.DispIdAttribute(3)]
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [param: global::System.Runtime.InteropServices.In]
            set;
        }
    }

    /// <summary>
    /// Axis range setters and two axis dialogs. Each range call takes min then max as 4-byte
    /// floats.
    /// </summary>
    [global::System.Runtime.InteropServices.TypeLibTypeAttribute((short)4288)]
    [global::System.Runtime.InteropServices.GuidAttribute("D770027F-7FA8-4637-843F-F10B9F982E52")]
    [global::System.Runtime.InteropServices.ComImport()]
    public interface ITVO_Prop_Scale
    {
        /// <summary>
        /// Both arguments share one type, so swapping min and max at a call site compiles without
        /// warning. Double arguments need a cast; for example, 0.1 becomes about 0.100000001 as a
        /// float.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(1)]
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void SetRangeAmp([global::System.Runtime.InteropServices.In] float rMin, [global::System.Runtime.InteropServices.In] float rMax);

        /// <summary>
        /// Same min-then-max float pair as SetRangeAmp, sent under DispId 2.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(2)]
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void SetRangeDeg([global::System.Runtime.InteropServices.In] float rMin, [global::System.Runtime.InteropServices.In] float rMax);

        /// <summary>
        /// Same argument order as the other range setters. Float precision limits large values:
        /// 16777217 is stored as 16777216.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(3)]
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void SetRangeFreq([global::System.Runtime.InteropServices.In] float rMin, [global::System.Runtime.InteropServices.In] float rMax);

        /// <summary>
        /// Declared before ShowDialogX, so it holds the earlier vtable slot. Reordering these two
        /// would make early-bound calls open the wrong dialog.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(4)]
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void ShowDialogY();

        /// <summary>
        /// The last slot of the scale interface; it takes no arguments and returns nothing.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(5)]
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void ShowDialogX();
    }

    /// <summary>
    /// Export to a file, either directly through Save or interactively through ShowDialog.
    /// </summary>
    [global::System.Runtime.InteropServices.TypeLibTypeAttribute((short)4288)]
    [global::System.Runtime.InteropServices.GuidAttribute("8AD1103A-6F0F-4CF9-AB51-17ED212D9595")]
    [global::System.Runtime.InteropServices.ComImport()]
    public interface ITVO_ToFileDev
    {
        /// <summary>
        /// Both strings are marshalled as BSTRs that the marshaller allocates for the call. pParams
        /// crosses as an IDispatch pointer rather than as a VARIANT, so it must be an object that
        /// can be exposed through IDispatch.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(1)]
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void Save([global::System.Runtime.InteropServices.In, global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.BStr)] string pPath, [global::System.Runtime.InteropServices.In, global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.BStr)] string pComment, [global::System.Runtime.InteropServices.In, global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.IDispatch)] object pParams);

        /// <summary>
        /// An interactive alternative to Save; no path or result comes back through this call.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(2)]
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void ShowDialog();
    }

    /// <summary>
    /// Six accessors, each returning another COM interface. The runtime wraps each returned pointer
    /// in a runtime callable wrapper, which holds a reference on the component object until it is
    /// released, for example with Marshal.ReleaseComObject, or collected.
    /// </summary>
    [global::System.Runtime.InteropServices.TypeLibTypeAttribute((short)4288)]
    [global::System.Runtime.InteropServices.GuidAttribute("31AC94EB-3CDD-4F62-9BC2-407463E99F3C")]
    [global::System.Runtime.InteropServices.ComImport()]
    public interface ITrackVO_Action
    {
        /// <summary>
        /// The result is marshalled as an interface pointer and cast to ITVO_Action_Scale. If the
        /// object does not support that interface, the call fails instead of returning a wrong
        /// type.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(1)]
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.Interface)]
        ITVO_Action_Scale Scale();

        /// <summary>
        /// Returns the wrapper for the active chart's action interface, under DispId 2.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(2)]
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.Interface)]
        ITVO_Action_Chart ActiveChart();

        /// <summary>
        /// Each call yields a wrapper for whatever the component returns; holding several of them
        /// keeps the underlying object referenced.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(3)]
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.Interface)]
        ITVO_Action_Labels Labels();

        /// <summary>
        /// Same pattern as the other accessors, under DispId 4.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(4)]
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.Interface)]
        ITVO_Action_Print Print();

        /// <summary>
        /// Returns ITVO_Action_ToFile.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(5)]
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.Interface)]
        ITVO_Action_ToFile ToFile();

        /// <summary>
        /// The last accessor; new accessors belong after it so the six existing slots do not move.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(6)]
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.Interface)]
        ITVO_Action_About About();
    }

    /// <summary>
    /// A ComImport interface does not take its base's vtable layout from the .NET base list, so
    /// Commit is redeclared with new as the first member, in the same slot and with the same DispId
    /// as in ITrackVO_Update. Removing it or moving it down would shift every following slot by
    /// one.
    /// </summary>
    [global::System.Runtime.InteropServices.GuidAttribute("B625403C-83BA-4CC7-8626-F46EFFF66D8F")]
    [global::System.Runtime.InteropServices.TypeLibTypeAttribute((short)4288)]
    [global::System.Runtime.InteropServices.ComImport()]
    public interface ITrackVO_Config : ITrackVO_Update
    {
        // ITrackVO_Update

        [global::System.Runtime.InteropServices.DispIdAttribute(1610743808)]
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        new void Commit();

        /// <summary>
        /// The uint is passed unchanged. Which bits or values are accepted is decided by the
        /// component, not by this declaration.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(1)]
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void EnableViewTypes([global::System.Runtime.InteropServices.In] uint dwViewTypes);

        /// <summary>
        /// Another raw uint argument sent under DispId 2; nothing here validates it.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(2)]
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void EnablePanels([global::System.Runtime.InteropServices.In] uint dwPanelSet);

        /// <summary>
        /// Takes a uint code passed through as is.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(3)]
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void SetListLocation([global::System.Runtime.InteropServices.In] uint dwListLocation);

        /// <summary>
        /// One VARIANT_BOOL flag; there is no getter to read it back.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(4)]
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void SetListCheckBox([global::System.Runtime.InteropServices.In] bool fShow);

        /// <summary>
        /// The parameter is named dwAlign but this method sets a date format; the value still
        /// passes through as a plain uint.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(5)]
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void SetListDateFormat([global::System.Runtime.InteropServices.In] uint dwAlign);

        /// <summary>
        /// Height and style first, then the font name as a BSTR. This order matches
        /// SetListValueFont, and the vtable signature fixes it, so reordering the arguments would
        /// break early-bound calls.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(6)]
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void SetListDataFont([global::System.Runtime.InteropServices.In] uint dwHeight, [global::System.Runtime.InteropServices.In] uint dwStyle, [global::System.Runtime.InteropServices.In, global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.BStr)] string strFontName);

        /// <summary>
        /// Like SetListDataFont's companion, it takes one raw uint under DispId 7.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(7)]
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void SetListValueFormat([global::System.Runtime.InteropServices.In] uint dwAlign);

        /// <summary>
        /// Has the same three-argument layout as SetListDataFont, with its own DispId and slot.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(8)]
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void SetListValueFont([global::System.Runtime.InteropServices.In] uint dwHeight, [global::System.Runtime.InteropServices.In] uint dwStyle, [global::System.Runtime.InteropServices.In, global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.BStr)] string strFontName);

        /// <summary>
        /// Heights here are signed int while the font heights above are uint, so negative numbers
        /// compile; whether they are allowed is up to the component.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(9)]
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void SetDefListHeight([global::System.Runtime.InteropServices.In] int lHeight);

        /// <summary>
        /// A signed height like SetDefListHeight, sent under DispId 10.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(10)]
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void SetMinListHeight([global::System.Runtime.InteropServices.In] int lHeight);

        /// <summary>
        /// A signed height for the graph area; nothing here relates it to the list heights.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(11)]
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void SetMinGraphHeight([global::System.Runtime.InteropServices.In] int lHeight);

        /// <summary>
        /// A VARIANT_BOOL toggle for the toolbar.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(12)]
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void EnableToolbar([global::System.Runtime.InteropServices.In] bool fShow);

        /// <summary>
        /// A raw uint style code passed unchanged.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(13)]
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void SetBtnTextStyle([global::System.Runtime.InteropServices.In] uint dwStyle);

        /// <summary>
        /// A VARIANT_BOOL choice between two image sizes, true for large.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(14)]
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void SetImageSize([global::System.Runtime.InteropServices.In] bool fLarge);

        /// <summary>
        /// A one-way VARIANT_BOOL toggle.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(15)]
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void EnablePopupMenu([global::System.Runtime.InteropServices.In] bool fShow);

        /// <summary>
        /// Add and delete by drag and drop are enabled separately, each through its own
        /// VARIANT_BOOL call.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(16)]
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void EnableDragDropAdd([global::System.Runtime.InteropServices.In] bool fAllow);

        /// <summary>
        /// The counterpart of EnableDragDropAdd, under DispId 17.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(17)]
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void EnableDragDropDelete([global::System.Runtime.InteropServices.In] bool fAllow);

        /// <summary>
        /// A raw uint set value, like EnableViewTypes and EnablePanels.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(18)]
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void EnableActions([global::System.Runtime.InteropServices.In] uint dwActionSet);

        /// <summary>
        /// Two interface pointers go in: an int list and a BSTR list. Nothing in this declaration
        /// checks that the two lists correspond.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(19)]
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void SetParameterList([global::System.Runtime.InteropServices.In, global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.Interface)] IOLEIntArray pIDList, [global::System.Runtime.InteropServices.In, global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.Interface)] IOLEBSTRArray pNameList);

        /// <summary>
        /// The only property in this interface, a signed int read and written under DispId 20.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(20)]
        int CurrentParameterID
        {
            // Returns the component's current id as a 32-bit signed value.
            [global::System.Runtime.InteropServices.DispIdAttribute(20)]
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            get;
            // Sends the id one way; no check here ties it to the list given to SetParameterList.
            [global::System.Runtime.InteropServices.DispIdAttribute(20)]
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [param: global::System.Runtime.InteropServices.In]
            set;
        }
    }

    /// <summary>
    /// A data collection interface. As in ITrackVO_Config, Commit is redeclared first so it keeps
    /// the base interface's first slot and DispId, ahead of the collection members.
    /// </summary>
    [global::System.Runtime.InteropServices.GuidAttribute("C28C1E68-ADAB-4AE6-91AB-3CCD4D1407BD")]
    [global::System.Runtime.InteropServices.TypeLibTypeAttribute((short)4288)]
    [global::System.Runtime.InteropServices.ComImport()]
    public interface ITrackVO_Data : ITrackVO_Update
    {
        // ITrackVO_Update

        [global::System.Runtime.InteropServices.DispIdAttribute(1610743808)]
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        new void Commit();

        /// <summary>
        /// vtParameter is marshalled as a VARIANT through UnmanagedType.Struct, so a boxed int,
        /// double or string becomes the matching VARIANT type. pVal crosses as an interface
        /// pointer.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(1)]
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void DefineParameter([global::System.Runtime.InteropServices.In, global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.Interface)] IJalvenoDict_ParamProp pVal, [global::System.Runtime.InteropServices.In, global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.Struct)] object vtParameter);

        /// <summary>
        /// Read-only: only a getter is declared, so the count changes only through Add, RemoveAt,
        /// RemoveAll or the component itself.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(2)]
        uint Count
        {
            [global::System.Runtime.InteropServices.DispIdAttribute(2)]
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            get;
        }

        /// <summary>
        /// pData is passed as an IDispatch pointer; a VARIANT-only value such as a boxed number is
        /// not accepted here.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(3)]
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void Add([global::System.Runtime.InteropServices.In, global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.IDispatch)] object pData);

        /// <summary>
        /// Returns an IDispatch-backed object. Casting it to a specific interface goes through
        /// QueryInterface and throws InvalidCastException if that interface is unsupported. The
        /// index is unsigned, so (uint)-1 becomes 4294967295.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(4)]
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.IDispatch)]
        object GetAt([global::System.Runtime.InteropServices.In] uint idx);

        /// <summary>
        /// Takes the same unsigned index as GetAt. An out-of-range index is handled by the
        /// component, and a failing HRESULT surfaces as an exception.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(5)]
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void RemoveAt([global::System.Runtime.InteropServices.In] uint idx);

        /// <summary>
        /// Takes no arguments. Afterwards, Count reports whatever the component then holds.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(6)]
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void RemoveAll();
    }

    /// <summary>
    /// Initialization calls for language and work mode, with DispIds 1 and 2.
    /// </summary>
    [global::System.Runtime.InteropServices.GuidAttribute("93DEC58E-383A-4C14-9247-8184D4021719")]
    [global::System.Runtime.InteropServices.TypeLibTypeAttribute((short)4288)]
    [global::System.Runtime.InteropServices.ComImport()]
    public interface ITrackVO_Init
    {
        /// <summary>
        /// The language id is a 16-bit ushort, so an int must be cast explicitly, and values above
        /// 65535 cannot be expressed.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(1)]
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void setLanguage([global::System.Runtime.InteropServices.In] ushort wLangID);

        /// <summary>
        /// A raw uint mode value passed unchanged.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(2)]
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void setMode([global::System.Runtime.InteropServices.In] uint dwWorkMode);
    }

    /// <summary>
    /// Persistence through IStorage interface pointers, with separate user and view property sets.
    /// Its DispIds use the large series seen in the property interfaces, not the small numbers of
    /// the other method interfaces.
    /// </summary>
    [global::System.Runtime.InteropServices.GuidAttribute("472C40F8-9DEC-4BC6-B13A-ABD9FB82125F")]
    [global::System.Runtime.InteropServices.TypeLibTypeAttribute((short)4288)]
    [global::System.Runtime.InteropServices.ComImport()]
    public interface ITrackVO_Storage
    {
        /// <summary>
        /// Takes two storages at once, user properties first and view properties second. Swapping
        /// them compiles because both have the same type.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(1610743808)]
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void InitStorage([global::System.Runtime.InteropServices.In, global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.Interface)] IStorage pUserPropStorage, [global::System.Runtime.InteropServices.In, global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.Interface)] IStorage pViewPropStorage);

        /// <summary>
        /// Writes user properties into the given storage interface pointer.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(1610743809)]
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void SaveUserProp([global::System.Runtime.InteropServices.In, global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.Interface)] IStorage pStorage);

        /// <summary>
        /// The read counterpart of SaveUserProp, with the next DispId.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(1610743810)]
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void LoadUserProp([global::System.Runtime.InteropServices.In, global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.Interface)] IStorage pStorage);

        /// <summary>
        /// Writes view properties, separate from the user property set.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(1610743811)]
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void SaveViewProp([global::System.Runtime.InteropServices.In, global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.Interface)] IStorage pStorage);

        /// <summary>
        /// The last slot of the storage interface, reading view properties from the given storage.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(1610743812)]
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void LoadViewProp([global::System.Runtime.InteropServices.In, global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.Interface)] IStorage pStorage);
    }

    /// <summary>
    /// A single Commit member. ITrackVO_Config and ITrackVO_Data repeat it in their first slot with
    /// this same DispId, so a Commit call through any of the three uses the same slot and id.
    /// </summary>
    [global::System.Runtime.InteropServices.GuidAttribute("8BE44320-1AC3-49D4-8EA2-F8BF25DE60E3")]
    [global::System.Runtime.InteropServices.TypeLibTypeAttribute((short)4288)]
    [global::System.Runtime.InteropServices.ComImport()]
    public interface ITrackVO_Update
    {
        [global::System.Runtime.InteropServices.DispIdAttribute(1610743808)]
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void Commit();
    }
}
