#pragma warning disable CS1591

namespace SysaBex
{
    using System.Runtime.InteropServices;

    /// <summary>
    /// Declared IDispatch-only, so events arrive through IDispatch::Invoke by DispId. A sink
    /// implementing this interface receives calls only where DispIds 1025 to 1030 match the
    /// component's exactly.
    /// </summary>
    [ComImport()]
    [Guid("19601317-120A-439F-9398-3BDADD0A9E5A")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [TypeLibType(TypeLibTypeFlags.FDispatchable)]
    public interface _IAstd_TrackViewObjectEvents
    {
        /// <summary>
        /// dwId is passed by reference but marked In, so marshaling carries the value into the
        /// handler and changes made to it are not meant to flow back.
        /// </summary>
        [DispId(1025)]
        void ChangedBaseChart([In] ref uint dwId);

        [DispId(1026)]
        void ChangedActiveChart([In] ref uint dwId);

        [DispId(1027)]
        void ChangedMeasureSort([In] bool fDateTimeAsc);

        [DispId(1028)]
        void ChangedDiagramType([In] uint nChartType);

        [DispId(1029)]
        void ChangedFreqUnitType([In] EN_UNIT_TYPES_tag aUnitType);

        [DispId(1030)]
        void ChangedCurrentParameter([In] int nCurrentParameterID);
    }

    /// <summary>
    /// Dual interface: callers may bind through the vtable or by DispId, so both member order and
    /// DispIds belong to the contract. FNonExtensible means no members beyond these are added at
    /// run time.
    /// </summary>
    [ComImport()]
    [Guid("7BEA9468-C361-4395-8841-5BC839549A08")]
    [TypeLibType(TypeLibTypeFlags.FDispatchable | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDual)]
    public interface ITrackVO_UserProp
    {
        /// <summary>
        /// Getter and setter share DispId 1, as COM property get and put do.
        /// </summary>
        [DispId(1)]
        uint ViewDiagramType { [DispId(1)] get; [param: In] [DispId(1)] set; }

        [DispId(2)]
        EN_UNIT_TYPES_tag FrequencyUnit { [DispId(2)] get; [param: In] [DispId(2)] set; }

        [DispId(3)]
        void Sort([In] bool fDateTimeAsc);

        /// <summary>
        /// Each of these four calls returns an interface pointer wrapped by the runtime, and the
        /// wrapper keeps a reference on the underlying object until it is released.
        /// </summary>
        [return: MarshalAs(UnmanagedType.Interface)]
        [DispId(4)]
        ITVO_Prop_Scale Scale();

        [return: MarshalAs(UnmanagedType.Interface)]
        [DispId(5)]
        ITVO_Prop_Cursor Cursor();

        [return: MarshalAs(UnmanagedType.Interface)]
        [DispId(6)]
        ITVO_Prop_Labels Labels();

        [return: MarshalAs(UnmanagedType.Interface)]
        [DispId(7)]
        ITVO_Prop_AddingLines AddingLines();
    }

    /// <summary>
    /// Adds Commit and two device view properties on top of ITrackVO_Update. The DispIds in the
    /// 0x6002xxxx and 0x6003xxxx ranges are the ids the type library assigns, so they must be kept
    /// as written.
    /// </summary>
    [ComImport()]
    [Guid("2F3E0DF2-8135-43D1-8C18-6AD317621795")]
    [TypeLibType(TypeLibTypeFlags.FDispatchable | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDual)]
    public interface ITrackVO_ViewProp : ITrackVO_Update
    {
        [DispId(0x60020000)]
        void Commit();

        /// <summary>
        /// Screen and Printer each take and return an ITVO_DeviceViewProp marshaled as an interface
        /// pointer.
        /// </summary>
        [DispId(0x60030000)]
        ITVO_DeviceViewProp Screen { [return: MarshalAs(UnmanagedType.Interface)] [DispId(0x60030000)] get; [DispId(0x60030000)] [param: In] [param: MarshalAs(UnmanagedType.Interface)] set; }

        [DispId(0x60030002)]
        ITVO_DeviceViewProp Printer { [return: MarshalAs(UnmanagedType.Interface)] [DispId(0x60030002)] get; [DispId(0x60030002)] [param: In] [param: MarshalAs(UnmanagedType.Interface)] set; }
    }

    /// <summary>
    /// tagBTN_TEXT_STYLE holds the same three values, so a direct cast between the two keeps
    /// BTS_RIGHT as 1.
    /// </summary>
    [Guid("FCCA48E9-545C-4023-8128-8B96D03EDC2D")]
    public enum _BTN_TEXT_STYLE
    {
        BTS_NONE = 0,
        BTS_RIGHT = 1,
        BTS_BOTTOM = 2,
    }

    public enum tagBTN_TEXT_STYLE
    {
        BTS_NONE = 0,
        BTS_RIGHT = 1,
        BTS_BOTTOM = 2,
    }

    [Guid("584F16FC-28A9-4131-B423-ECDC0CAFFC6E")]
    public enum _CURSOR_TYPE
    {
        CURSOR_TYPE1 = 0,
        CURSOR_TYPE2 = 1,
    }

    [Guid("D418850F-BE56-4E05-B2C1-45EDB077BC27")]
    public enum _DIAGRAM_VIEW_TYPE
    {
        DVT_UNDEFINED = 0,
        DVT_BODE = 1,
        DVT_NYQUIST = 2,
    }

    public enum tagDIAGRAM_VIEW_TYPE
    {
        DVT_UNDEFINED = 0,
        DVT_BODE = 1,
        DVT_NYQUIST = 2,
    }

    [Guid("072D0775-283F-4684-A524-FBBCF4075CA8")]
    public enum _DRAGDROP_OPER_TYPE
    {
        OPER_ADD_MEASURE = 0,
        OPER_DELETE_MEASURE = 1,
    }

    public enum tagDRAGDROP_OPER_TYPE
    {
        OPER_ADD_MEASURE = 0,
        OPER_DELETE_MEASURE = 1,
    }

    /// <summary>
    /// The two halves form one 64-bit count, combined as ((ulong)dwHighDateTime &lt;&lt; 32) |
    /// dwLowDateTime; high 1 and low 5 give 4294967301. Pack 4 keeps the struct at 8 bytes so it
    /// sits inside tagSTATSTG at native offsets.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 4)]
    public struct _FILETIME
    {
        public uint dwLowDateTime;

        public uint dwHighDateTime;
    }

    [Guid("E02087BD-B269-4FC8-A651-3A4051B6134D")]
    public enum _HORZ_ALIGIN_TYPE
    {
        ALIGIN_LEFT = 0,
        ALIGIN_CENTER = 1,
        ALIGIN_RIGHT = 2,
    }

    public enum tagHORZ_ALIGIN_TYPE
    {
        ALIGIN_LEFT = 0,
        ALIGIN_CENTER = 1,
        ALIGIN_RIGHT = 2,
    }

    /// <summary>
    /// Members start at 1, so 0, the default of a fresh variable, matches no named value.
    /// </summary>
    [Guid("62F8D113-EDD3-4530-BB80-EA4184C3B3DD")]
    public enum _LABEL_COMPOSITION
    {
        LABEL_VALUE = 1,
        LABEL_ARGUMENT = 2,
    }

    public enum tag_LABEL_COMPOSITION
    {
        LABEL_VALUE = 1,
        LABEL_ARGUMENT = 2,
    }

    [Guid("D5AC132E-5664-4F57-B9C0-2DDD300E8AA6")]
    public enum _LABEL_TYPE
    {
        LABEL_DOUBLE = 0,
        LABEL_SINGLE = 1,
    }

    public enum tagLABEL_TYPE
    {
        LABEL_DOUBLE = 0,
        LABEL_SINGLE = 1,
    }

    /// <summary>
    /// Only the whole 64-bit signed value is exposed, so any low and high 32-bit halves must be
    /// split by shifting and masking.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 8)]
    public struct _LARGE_INTEGER
    {
        public long QuadPart;
    }

    [Guid("06A511DA-5C52-4092-9562-99ED0C143091")]
    public enum _LIST_LOCATION
    {
        LIST_LOC_LEFT = 0,
        LIST_LOC_BOTTOM = 1,
    }

    public enum tagLIST_LOCATION
    {
        LIST_LOC_LEFT = 0,
        LIST_LOC_BOTTOM = 1,
    }

    [Guid("B940084F-4E6B-44A8-AC46-F7D9FE543E8D")]
    public enum _MEASURE_SORT_TYPE
    {
        SST_RUN_SPEED = 0,
        SST_DATE_TIME = 1,
    }

    public enum tagMEASURE_SORT_TYPE
    {
        SST_RUN_SPEED = 0,
        SST_DATE_TIME = 1,
    }

    /// <summary>
    /// Each member is a distinct power of two, so kinds can be ORed into one mask and tested with a
    /// bitwise AND; AK_SCALE_X | AK_SCALE_Y gives 0x18. Without a Flags attribute, ToString on such
    /// a combined value prints the number 24 rather than member names.
    /// </summary>
    [Guid("AAAD3B8D-1958-47D2-A8BF-422AE1001A86")]
    public enum _TVO_ACTION_KIND
    {
        AK_SWITCH_BODE_NYQUIST = 0x0001,
        AK_SWITCH_UNIT = 0x0002,
        AK_SCALE_AUTO = 0x0004,
        AK_SCALE_X = 0x0008,
        AK_SCALE_Y = 0x0010,
        AK_CURSOR = 0x0020,
        AK_LABELS = 0x0040,
        AK_VIEW = 0x0080,
        AK_PRINT = 0x0100,
        AK_SAVE = 0x0200,
        AK_DATA_VIEW_PROP = 0x0400,
        AK_VIEW_PROP  = 0x0800,
    }

    public enum tagTVO_ACTION_KIND
    {
        AK_SWITCH_BODE_NYQUIST = 0x0001,
        AK_SWITCH_UNIT = 0x0002,
        AK_SCALE_AUTO = 0x0004,
        AK_SCALE_X = 0x0008,
        AK_SCALE_Y = 0x0010,
        AK_CURSOR = 0x0020,
        AK_LABELS = 0x0040,
        AK_VIEW = 0x0080,
        AK_PRINT = 0x0100,
        AK_SAVE = 0x0200,
        AK_DATA_VIEW_PROP = 0x0400,
        AK_VIEW_PROP  = 0x0800,
    }

    /// <summary>
    /// Every value is a negative 32-bit int, meaning the high bit is set, which COM reads as a
    /// failing HRESULT. Such a result from an interop call can surface in .NET as a COMException
    /// whose HResult equals the value.
    /// </summary>
    [Guid("8A7C41C4-A7A2-48F9-AF7F-8370505B1332")]
    public enum _TVO_ERRORS
    {
        E_STREAM_WRITE_FAIL = -2147397631,

        E_STREAM_READ_FAIL = -2147397630,

        E_STREAM_WRONG = -2147397629,

        E_SET_LANGUAGE_FAIL = -2147479551,

        E_TOOLBAR_SET_LANGUAGE_FAIL = -2147479550,

        E_MENU_SET_LANGUAGE_FAIL = -2147479549,

        E_TRACKLIST_SET_LANGUAGE_FAIL = -2147479548,

        E_INIT_MENU_FAIL = -2147479547,

        E_INIT_TOOLBAR_FAIL = -2147479546,

        E_CREATE_INFOBAR_FAIL = -2147479545,

        E_INIT_INFOBAR_FAIL = -2147479544,

        E_INIT_SPLITPANE_FAIL = -2147479543,

        E_INIT_TRACKLIST_FAIL = -2147479542,

        E_INIT_PANE_FAIL = -2147479541,

        E_SET_PANE_FAIL = -2147479540,

        E_WND_PARENT_NULL = -2147479539,

        E_REFRESH_TOOLBAR_FAIL = -2147479538,

        E_SET_TOOLBAR_ACTIONS_FAIL = -2147479537,

        E_SET_MENU_ACTIONS_FAIL = -2147479536,

        E_BODEVIEW_SET_LANGUAGE_FAIL = -2147479535,

        E_NYQUISTVIEW_SET_LANGUAGE_FAIL = -2147479534,

        E_ACTIVATE_PANE_FAIL = -2147475455,

        E_DEACTIVATE_PANE_FAIL = -2147475454,

        E_CHANNEL_OTHER_SIGNAL_TYPE = -2147471359,

        E_WRONG_SIGNAL_TYPE = -2147471358,

        E_WRONG_INDEX = -2147471357,

        E_RUNSPEED_NOTFOUND = -2147471356,

        E_WRONG_UNIT_AT_SETTING_SYSTEM_TYPE = -2147471355,

        E_WRONG_UNIT_ARRAY = -2147471354,

        E_WRONG_UNIT_AT_CHANGE_SIGNAL_ARRAY = -2147471353,

        /// <summary>
        /// E_WRANG_BAND_TYPE shares its value with E_WRONG_UNIT_ARRAY, and the next member shares
        /// with E_WRONG_UNIT_AT_CHANGE_SIGNAL_ARRAY. A received code therefore cannot tell these
        /// pairs apart, Enum.ToString yields one name for both, and a switch cannot list both as
        /// cases.
        /// </summary>
        E_WRANG_BAND_TYPE = -2147471354,

        E_WRANG_BAND_CENTRAL_FREQ_TYPE = -2147471353,

        E_BAND_CENTRAL_FREQ_FORMULA_NOTIMPL = -2147471352,

        E_OLD_STORAGE_VERSION = -2147459071,
    }

    public enum tagTVO_ERRORS
    {
        E_STREAM_WRITE_FAIL = -2147397631,

        E_STREAM_READ_FAIL = -2147397630,

        E_STREAM_WRONG = -2147397629,

        E_SET_LANGUAGE_FAIL = -2147479551,

        E_TOOLBAR_SET_LANGUAGE_FAIL = -2147479550,

        E_MENU_SET_LANGUAGE_FAIL = -2147479549,

        E_TRACKLIST_SET_LANGUAGE_FAIL = -2147479548,

        E_INIT_MENU_FAIL = -2147479547,

        E_INIT_TOOLBAR_FAIL = -2147479546,

        E_CREATE_INFOBAR_FAIL = -2147479545,

        E_INIT_INFOBAR_FAIL = -2147479544,

        E_INIT_SPLITPANE_FAIL = -2147479543,

        E_INIT_TRACKLIST_FAIL = -2147479542,

        E_INIT_PANE_FAIL = -2147479541,

        E_SET_PANE_FAIL = -2147479540,

        E_WND_PARENT_NULL = -2147479539,

        E_REFRESH_TOOLBAR_FAIL = -2147479538,

        E_SET_TOOLBAR_ACTIONS_FAIL = -2147479537,

        E_SET_MENU_ACTIONS_FAIL = -2147479536,

        E_BODEVIEW_SET_LANGUAGE_FAIL = -2147479535,

        E_NYQUISTVIEW_SET_LANGUAGE_FAIL = -2147479534,

        E_ACTIVATE_PANE_FAIL = -2147475455,

        E_DEACTIVATE_PANE_FAIL = -2147475454,

        E_CHANNEL_OTHER_SIGNAL_TYPE = -2147471359,

        E_WRONG_SIGNAL_TYPE = -2147471358,

        E_WRONG_INDEX = -2147471357,

        E_RUNSPEED_NOTFOUND = -2147471356,

        E_WRONG_UNIT_AT_SETTING_SYSTEM_TYPE = -2147471355,

        E_WRONG_UNIT_ARRAY = -2147471354,

        E_WRONG_UNIT_AT_CHANGE_SIGNAL_ARRAY = -2147471353,

        /// <summary>
        /// The same two value collisions as in _TVO_ERRORS hold here, so the twins still cast into
        /// each other one to one.
        /// </summary>
        E_WRANG_BAND_TYPE = -2147471354,

        E_WRANG_BAND_CENTRAL_FREQ_TYPE = -2147471353,

        E_BAND_CENTRAL_FREQ_FORMULA_NOTIMPL = -2147471352,

        E_OLD_STORAGE_VERSION = -2147459071,
    }

    /// <summary>
    /// Panel values are single bits that combine into a mask; VP_TOOLBAR_PANEL | VP_GRAPH_PANEL is
    /// 0x5. VP_ALL_PANELS is 0xFF, which also sets three bits above the five named ones, so a test
    /// for equality with it needs all eight bits.
    /// </summary>
    [Guid("BDA5ECC7-2952-4A1C-9926-33F789E42425")]
    public enum _TVO_VIEW_PANEL
    {
        VP_TOOLBAR_PANEL = 0x0001,
        VP_LIST_PANEL = 0x0002,
        VP_GRAPH_PANEL = 0x0004,
        VP_INFO_PANEL = 0x0008,
        VP_PARAMETER_NAME_LIST = 0x0010,
        VP_ALL_PANELS = 0x00FF,
    }

    public enum tagTVO_VIEW_PANEL
    {
        VP_TOOLBAR_PANEL = 0x0001,
        VP_LIST_PANEL = 0x0002,
        VP_GRAPH_PANEL = 0x0004,
        VP_INFO_PANEL = 0x0008,
        VP_PARAMETER_NAME_LIST = 0x0010,
        VP_ALL_PANELS = 0x00FF,
    }

    /// <summary>
    /// Unsigned counterpart of _LARGE_INTEGER, used below for the size field of tagSTATSTG.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 8)]
    public struct _ULARGE_INTEGER
    {
        public ulong QuadPart;
    }

    [Guid("3BEF6CF5-41C1-4B19-B118-D1AA38B6B831")]
    public enum _WORK_MODE
    {
        WM_DYNAMIC = 0,
        WM_STATIC = 1,
    }

    public enum tagWORK_MODE
    {
        WM_DYNAMIC = 0,
        WM_STATIC = 1,
    }

    /// <summary>
    /// rgString is left as a raw pointer, and ComConversionLoss marks that its element type did not
    /// carry over, so code must read the data at that address itself. The two counts travel
    /// alongside it and are not checked here.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 4), ComConversionLoss]
    public struct tagRemSNB
    {
        public uint ulCntStr;
        public uint ulCntChar;
        [ComConversionLoss]
        public System.IntPtr rgString;
    };

    /// <summary>
    /// Field order and types follow the native storage statistics layout with 8-byte packing, so
    /// reordering or resizing any field shifts every later offset. pwcsName is marshaled as a
    /// null-terminated UTF-16 string.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 8)]
    public struct tagSTATSTG
    {
        [MarshalAs(UnmanagedType.LPWStr)]
        public string pwcsName;
        public uint type;
        public _ULARGE_INTEGER cbSize;
        public _FILETIME mtime;
        public _FILETIME ctime;
        public _FILETIME atime;
        public uint grfMode;
        public uint grfLocksSupported;
        public System.Guid clsid;
        public uint grfStateBits;
        public uint reserved;
    }

    /// <summary>
    /// Twin of _CURSOR_TYPE with the same two values.
    /// </summary>
    public enum tag_CURSOR_TYPE
    {
        CURSOR_TYPE1 = 0,
        CURSOR_TYPE2 = 1,
    }

    /// <summary>
    /// Values 1 and 2 are separate bits, so bold and italic together read as 3, which is not a
    /// named member; 0 is also unnamed.
    /// </summary>
    public enum tag_FONT_STYLE
    {
        _FONT_BOLD = 1,
        _FONT_ITALYC = 2,
    }

    /// <summary>
    /// Each delegate repeats the parameters of one event method above in the same order, so a
    /// handler can be attached for a single event. ComVisible false keeps these delegate types out
    /// of what the assembly exposes to COM.
    /// </summary>
    [ComVisible(false)]
    public delegate void _IAstd_TrackViewObjectEvents_ChangedBaseChartEventHandler([In] ref uint dwId);

    [ComVisible(false)]
    public delegate void _IAstd_TrackViewObjectEvents_ChangedActiveChartEventHandler([In] ref uint dwId);

    [ComVisible(false)]
    public delegate void _IAstd_TrackViewObjectEvents_ChangedMeasureSortEventHandler([In] bool fDateTimeAsc);

    [ComVisible(false)]
    public delegate void _IAstd_TrackViewObjectEvents_ChangedDiagramTypeEventHandler([In] uint nChartType);

    [ComVisible(false)]
    public delegate void _IAstd_TrackViewObjectEvents_ChangedFreqUnitTypeEventHandler([In] EN_UNIT_TYPES_tag aUnitType);

    [ComVisible(false)]
    public delegate void _IAstd_TrackViewObjectEvents_ChangedCurrentParameterEventHandler([In] int nCurrentParameterID);
}
