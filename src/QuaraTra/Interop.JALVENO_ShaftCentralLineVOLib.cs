/*
 * Declares managed views of unmanaged COM interfaces so .NET code can call an unmanaged object
 * through its vtable: a data interface with time, per-channel and other value buffers plus
 * BeginUpdate, Commit, Revert and Clear, and separate header, per-channel property, date/time
 * format, export and label-style interfaces. The data interface is the hub: it hands out its
 * Properties and Header objects as further interface pointers, while the export interface hands
 * out three save-to-file objects. None of these types has a body. The runtime builds callable
 * wrappers from each GUID, from the order the members are declared in and from the marshaling
 * attributes, so those three things are the whole contract with the unmanaged side. No order of
 * calls is enforced here; what BeginUpdate, Commit and Revert require of callers is decided by the
 * unmanaged object.
 */
namespace QuaraTra {
    using System.Runtime.InteropServices;
    
    
    /// <summary>
    /// ComImport with this GUID makes the runtime call QueryInterface for this IID when a COM
    /// object is cast to the interface, so the GUID must not change. The value 4288 is 0x1000 +
    /// 0x80 + 0x40, that is FDispatchable, FNonExtensible and FDual in TypeLibTypeFlags, and every
    /// interface here uses it. ComConversionLoss marks that some unmanaged signatures have no exact
    /// managed form; the buffer getters below return a bare IntPtr with no element type or length.
    /// </summary>
    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.GuidAttribute("F1ACDBD2-86BB-433D-ABC1-364F52A01C27")]
    [System.Runtime.InteropServices.TypeLibTypeAttribute(((short)(4288)))]
    [System.Runtime.InteropServices.ComConversionLossAttribute()]
    public interface IShaftCLVO_Data : IShaftCLVO_Update {
        
        /// <summary>
        /// BeginUpdate, Commit and Revert are redeclared with new because a ComImport interface
        /// gets vtable slots only for the members it declares itself, in declaration order after
        /// the IDispatch slots of a dual interface. These three must stay first and in this order.
        /// Moving or deleting any member shifts every later call onto the wrong unmanaged function.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(((int)(1)))]
        new void BeginUpdate();
        
        /// <summary>
        /// PreserveSig is not set, so a failing HRESULT from any method here is thrown as an
        /// exception instead of being returned, and void means the unmanaged method returns nothing
        /// but its HRESULT.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(((int)(2)))]
        new void Commit();
        
        [System.Runtime.InteropServices.DispIdAttribute(((int)(3)))]
        new void Revert();
        
        /// <summary>
        /// The getter and setter share DispId 4 but each accessor takes its own vtable slot, so
        /// removing the setter would also shift the slots of every member after it.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(((int)(4)))]
        int ValueCount {
            [System.Runtime.InteropServices.DispIdAttribute(((int)(4)))]
            get;
            [System.Runtime.InteropServices.DispIdAttribute(((int)(4)))]
            set;
        }
        
        /// <summary>
        /// Returns a raw pointer to unmanaged memory, with no length and no statement of who frees
        /// it. A caller has to get the count from elsewhere and copy the data out. For n values
        /// that could be Marshal.Copy(p, buf, 0, n) into a double[], read as double to match the
        /// setter.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(((int)(5)))]
        System.IntPtr get_TimeValues();
        
        /// <summary>
        /// Paired with get_TimeValues under DispId 5 to form one COM property. It is written as two
        /// methods because the getter returns IntPtr while the setter takes a ref. [In] ref double
        /// passes the address of the given double without copying back, so passing ref buf[0] of a
        /// double[] hands over the start of the array. How many elements the COM object then reads
        /// is not fixed by this signature.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(((int)(5)))]
        void set_TimeValues([System.Runtime.InteropServices.In] ref double pVal);
        
        /// <summary>
        /// Per-channel buffer chosen by lIndex. Any check on the range of lIndex happens only in
        /// the COM object, and a failing HRESULT comes back as an exception.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(((int)(6)))]
        System.IntPtr get_ChannelCLValues(int lIndex);
        
        /// <summary>
        /// Same address-passing pattern as set_TimeValues but for float data, e.g. ref values[0] of
        /// a float[] for the channel given by lIndex.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(((int)(6)))]
        void set_ChannelCLValues(int lIndex, [System.Runtime.InteropServices.In] ref float pVal);
        
        /// <summary>
        /// Another float buffer getter under DispId 7, paired with the setter below. It has no
        /// index, so it refers to one buffer for the whole object, not one per channel.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(((int)(7)))]
        System.IntPtr get_RotationValues();
        
        [System.Runtime.InteropServices.DispIdAttribute(((int)(7)))]
        void set_RotationValues([System.Runtime.InteropServices.In] ref float pVal);
        
        /// <summary>
        /// MarshalAs Interface makes the runtime wrap the returned pointer in its own runtime
        /// callable wrapper. That wrapper is released separately from the data object, for example
        /// with Marshal.ReleaseComObject. Header below works the same way and is also get-only,
        /// taking a single slot.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(((int)(8)))]
        IShaftCLVO_DataProperties Properties {
            [System.Runtime.InteropServices.DispIdAttribute(((int)(8)))]
            [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)]
            get;
        }
        
        [System.Runtime.InteropServices.DispIdAttribute(((int)(9)))]
        IShaftCLVO_DataHeader Header {
            [System.Runtime.InteropServices.DispIdAttribute(((int)(9)))]
            [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)]
            get;
        }
        
        /// <summary>
        /// Clear holds the last slot (DispId 10). Any member added to this interface has to match a
        /// slot that the unmanaged interface really has at that position.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(((int)(10)))]
        void Clear();
    }
    
    /// <summary>
    /// A header record made mostly of integer id and BStr name pairs, all with getters and setters.
    /// Each property takes two slots, in declaration order, so the id/name pairs must not be
    /// reordered.
    /// </summary>
    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.GuidAttribute("DFB56074-C507-4E3A-A4B2-D8D3CD23B610")]
    [System.Runtime.InteropServices.TypeLibTypeAttribute(((short)(4288)))]
    public interface IShaftCLVO_DataHeader {
        
        [System.Runtime.InteropServices.DispIdAttribute(((int)(1)))]
        int CompanyId {
            [System.Runtime.InteropServices.DispIdAttribute(((int)(1)))]
            get;
            [System.Runtime.InteropServices.DispIdAttribute(((int)(1)))]
            set;
        }
        
        /// <summary>
        /// Strings cross as BSTR. On set, the marshaler allocates a BSTR copy for the call and
        /// frees it afterwards. On get, it builds a managed string from the returned BSTR and frees
        /// that BSTR. A null string goes across as a null BSTR.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(((int)(2)))]
        string CompanyName {
            [System.Runtime.InteropServices.DispIdAttribute(((int)(2)))]
            [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
            get;
            [System.Runtime.InteropServices.DispIdAttribute(((int)(2)))]
            [param: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
            set;
        }
        
        [System.Runtime.InteropServices.DispIdAttribute(((int)(3)))]
        int PlantId {
            [System.Runtime.InteropServices.DispIdAttribute(((int)(3)))]
            get;
            [System.Runtime.InteropServices.DispIdAttribute(((int)(3)))]
            set;
        }
        
        [System.Runtime.InteropServices.DispIdAttribute(((int)(4)))]
        string PlantName {
            [System.Runtime.InteropServices.DispIdAttribute(((int)(4)))]
            [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
            get;
            [System.Runtime.InteropServices.DispIdAttribute(((int)(4)))]
            [param: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
            set;
        }
        
        [System.Runtime.InteropServices.DispIdAttribute(((int)(5)))]
        int ShopId {
            [System.Runtime.InteropServices.DispIdAttribute(((int)(5)))]
            get;
            [System.Runtime.InteropServices.DispIdAttribute(((int)(5)))]
            set;
        }
        
        [System.Runtime.InteropServices.DispIdAttribute(((int)(6)))]
        string ShopName {
            [System.Runtime.InteropServices.DispIdAttribute(((int)(6)))]
            [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
            get;
            [System.Runtime.InteropServices.DispIdAttribute(((int)(6)))]
            [param: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
            set;
        }
        
        [System.Runtime.InteropServices.DispIdAttribute(((int)(7)))]
        int MachineId {
            [System.Runtime.InteropServices.DispIdAttribute(((int)(7)))]
            get;
            [System.Runtime.InteropServices.DispIdAttribute(((int)(7)))]
            set;
        }
        
        [System.Runtime.InteropServices.DispIdAttribute(((int)(8)))]
        string MachineName {
            [System.Runtime.InteropServices.DispIdAttribute(((int)(8)))]
            [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
            get;
            [System.Runtime.InteropServices.DispIdAttribute(((int)(8)))]
            [param: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
            set;
        }
        
        /// <summary>
        /// Unlike the id/name pairs around it, this is a text value with no matching id property,
        /// and it still takes two slots.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(((int)(9)))]
        string MachineSerialNumber {
            [System.Runtime.InteropServices.DispIdAttribute(((int)(9)))]
            [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
            get;
            [System.Runtime.InteropServices.DispIdAttribute(((int)(9)))]
            [param: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
            set;
        }
        
        [System.Runtime.InteropServices.DispIdAttribute(((int)(10)))]
        int RotationId {
            [System.Runtime.InteropServices.DispIdAttribute(((int)(10)))]
            get;
            [System.Runtime.InteropServices.DispIdAttribute(((int)(10)))]
            set;
        }
        
        [System.Runtime.InteropServices.DispIdAttribute(((int)(11)))]
        string RotationName {
            [System.Runtime.InteropServices.DispIdAttribute(((int)(11)))]
            [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
            get;
            [System.Runtime.InteropServices.DispIdAttribute(((int)(11)))]
            [param: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
            set;
        }
        
        [System.Runtime.InteropServices.DispIdAttribute(((int)(12)))]
        int ElementId {
            [System.Runtime.InteropServices.DispIdAttribute(((int)(12)))]
            get;
            [System.Runtime.InteropServices.DispIdAttribute(((int)(12)))]
            set;
        }
        
        [System.Runtime.InteropServices.DispIdAttribute(((int)(13)))]
        string ElementName {
            [System.Runtime.InteropServices.DispIdAttribute(((int)(13)))]
            [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
            get;
            [System.Runtime.InteropServices.DispIdAttribute(((int)(13)))]
            [param: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
            set;
        }
        
        /// <summary>
        /// The last four properties describe a point: an int number followed by name, suffix and
        /// comment strings under DispIds 14 to 17, in that slot order.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(((int)(14)))]
        int PointNumber {
            [System.Runtime.InteropServices.DispIdAttribute(((int)(14)))]
            get;
            [System.Runtime.InteropServices.DispIdAttribute(((int)(14)))]
            set;
        }
        
        [System.Runtime.InteropServices.DispIdAttribute(((int)(15)))]
        string PointName {
            [System.Runtime.InteropServices.DispIdAttribute(((int)(15)))]
            [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
            get;
            [System.Runtime.InteropServices.DispIdAttribute(((int)(15)))]
            [param: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
            set;
        }
        
        [System.Runtime.InteropServices.DispIdAttribute(((int)(16)))]
        string PointSuffix {
            [System.Runtime.InteropServices.DispIdAttribute(((int)(16)))]
            [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
            get;
            [System.Runtime.InteropServices.DispIdAttribute(((int)(16)))]
            [param: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
            set;
        }
        
        [System.Runtime.InteropServices.DispIdAttribute(((int)(17)))]
        string PointComment {
            [System.Runtime.InteropServices.DispIdAttribute(((int)(17)))]
            [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
            get;
            [System.Runtime.InteropServices.DispIdAttribute(((int)(17)))]
            [param: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
            set;
        }
    }
    
    /// <summary>
    /// Per-object and per-channel settings. The per-channel values are reached by index, either
    /// through the indexer or through get_/set_ method pairs that share a DispId.
    /// </summary>
    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.GuidAttribute("2A9CA127-7A63-435D-BE26-0F6A6F4F86CA")]
    [System.Runtime.InteropServices.TypeLibTypeAttribute(((short)(4288)))]
    public interface IShaftCLVO_DataProperties {
        
        [System.Runtime.InteropServices.DispIdAttribute(((int)(1)))]
        float Clearance {
            [System.Runtime.InteropServices.DispIdAttribute(((int)(1)))]
            get;
            [System.Runtime.InteropServices.DispIdAttribute(((int)(1)))]
            set;
        }
        
        /// <summary>
        /// IndexerName gives the indexer the metadata name ChannelDirection instead of Item, while
        /// C# code still writes props[i], e.g. props[0] = 1u. All indexers of a C# type must share
        /// one name, so the other per-channel properties below can't also be indexers. They are
        /// written as method pairs instead.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(((int)(2)))]
        [System.Runtime.CompilerServices.IndexerNameAttribute("ChannelDirection")]
        uint this[int lIndex] {
            [System.Runtime.InteropServices.DispIdAttribute(((int)(2)))]
            get;
            [System.Runtime.InteropServices.DispIdAttribute(((int)(2)))]
            set;
        }
        
        /// <summary>
        /// Getter and setter of one COM property with a parameter. Each method still takes its own
        /// slot, getter first, so the pair must stay together and in this order.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(((int)(3)))]
        uint get_ChannelAngle(int lIndex);
        
        [System.Runtime.InteropServices.DispIdAttribute(((int)(3)))]
        void set_ChannelAngle(int lIndex, uint pVal);
        
        /// <summary>
        /// Per-channel float value. As with the other indexed members, any check on lIndex happens
        /// only in the COM object.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(((int)(4)))]
        float get_ChannelRefValue(int lIndex);
        
        [System.Runtime.InteropServices.DispIdAttribute(((int)(4)))]
        void set_ChannelRefValue(int lIndex, float pVal);
        
        /// <summary>
        /// DataShiftUnit and DataFrequencyUnit are plain uint codes set per object, not per
        /// channel. No meaning of their values is given on this side.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(((int)(5)))]
        uint DataShiftUnit {
            [System.Runtime.InteropServices.DispIdAttribute(((int)(5)))]
            get;
            [System.Runtime.InteropServices.DispIdAttribute(((int)(5)))]
            set;
        }
        
        [System.Runtime.InteropServices.DispIdAttribute(((int)(6)))]
        uint DataFrequencyUnit {
            [System.Runtime.InteropServices.DispIdAttribute(((int)(6)))]
            get;
            [System.Runtime.InteropServices.DispIdAttribute(((int)(6)))]
            set;
        }
        
        /// <summary>
        /// The last per-channel pair in this interface, following the same getter-then-setter slot
        /// order as ChannelAngle and ChannelRefValue.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(((int)(7)))]
        uint get_ChannelMode(int lIndex);
        
        [System.Runtime.InteropServices.DispIdAttribute(((int)(7)))]
        void set_ChannelMode(int lIndex, uint pVal);
    }
    
    /// <summary>
    /// Date and time display settings made of three BStr strings and two bool flags, all readable
    /// and writable.
    /// </summary>
    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.GuidAttribute("0AE924B5-BDA0-4972-9DA4-DA67ED2E9CA6")]
    [System.Runtime.InteropServices.TypeLibTypeAttribute(((short)(4288)))]
    public interface IShaftCLVO_DateTimeFormat {
        
        [System.Runtime.InteropServices.DispIdAttribute(((int)(1)))]
        string DateFormat {
            [System.Runtime.InteropServices.DispIdAttribute(((int)(1)))]
            [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
            get;
            [System.Runtime.InteropServices.DispIdAttribute(((int)(1)))]
            [param: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
            set;
        }
        
        [System.Runtime.InteropServices.DispIdAttribute(((int)(2)))]
        string TimeFormat {
            [System.Runtime.InteropServices.DispIdAttribute(((int)(2)))]
            [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
            get;
            [System.Runtime.InteropServices.DispIdAttribute(((int)(2)))]
            [param: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
            set;
        }
        
        /// <summary>
        /// In a COM interface, bool marshals as VARIANT_BOOL by default, so the unmanaged side sees
        /// -1 for true and 0 for false. Any non-zero value coming back reads as true. ShowMSec
        /// below works the same way.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(((int)(3)))]
        bool DateIsFirst {
            [System.Runtime.InteropServices.DispIdAttribute(((int)(3)))]
            get;
            [System.Runtime.InteropServices.DispIdAttribute(((int)(3)))]
            set;
        }
        
        [System.Runtime.InteropServices.DispIdAttribute(((int)(4)))]
        string Separator {
            [System.Runtime.InteropServices.DispIdAttribute(((int)(4)))]
            [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
            get;
            [System.Runtime.InteropServices.DispIdAttribute(((int)(4)))]
            [param: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
            set;
        }
        
        [System.Runtime.InteropServices.DispIdAttribute(((int)(5)))]
        bool ShowMSec {
            [System.Runtime.InteropServices.DispIdAttribute(((int)(5)))]
            get;
            [System.Runtime.InteropServices.DispIdAttribute(((int)(5)))]
            set;
        }
    }
    
    /// <summary>
    /// Three get-only properties, Bitmap, Exel and CSV, in that slot order. Each returns the same
    /// save-to-file interface type, wrapped as its own runtime callable wrapper.
    /// </summary>
    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.TypeLibTypeAttribute(((short)(4288)))]
    [System.Runtime.InteropServices.GuidAttribute("CE660860-3F56-4DF2-A6E4-C6EDF2A9776A")]
    public interface IShaftCLVO_ExportActions {
        
        [System.Runtime.InteropServices.DispIdAttribute(((int)(1)))]
        IShaftCLVO_SaveToFile Bitmap {
            [System.Runtime.InteropServices.DispIdAttribute(((int)(1)))]
            [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)]
            get;
        }
        
        [System.Runtime.InteropServices.DispIdAttribute(((int)(2)))]
        IShaftCLVO_SaveToFile Exel {
            [System.Runtime.InteropServices.DispIdAttribute(((int)(2)))]
            [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)]
            get;
        }
        
        [System.Runtime.InteropServices.DispIdAttribute(((int)(3)))]
        IShaftCLVO_SaveToFile CSV {
            [System.Runtime.InteropServices.DispIdAttribute(((int)(3)))]
            [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)]
            get;
        }
    }
    
    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.TypeLibTypeAttribute(((short)(4288)))]
    [System.Runtime.InteropServices.GuidAttribute("330FC91B-AA8F-452A-BA5F-65CB91FEC6CA")]
    public interface IShaftCLVO_LabelProp {
        
        /// <summary>
        /// ComAliasName marks this uint as OLE_COLOR, laid out as 0x00BBGGRR. Pure red is therefore
        /// 0x000000FF, and ColorTranslator.ToOle and FromOle convert to and from
        /// System.Drawing.Color. A high byte of 0x80 instead selects a system color by index.
        /// BackColor works the same way.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(((int)(1)))]
        [System.Runtime.InteropServices.ComAliasNameAttribute("stdole.OLE_COLOR")]
        uint TextColor {
            [System.Runtime.InteropServices.DispIdAttribute(((int)(1)))]
            [return: System.Runtime.InteropServices.ComAliasNameAttribute("stdole.OLE_COLOR")]
            get;
            [System.Runtime.InteropServices.DispIdAttribute(((int)(1)))]
            [param: System.Runtime.InteropServices.ComAliasNameAttribute("stdole.OLE_COLOR")]
            set;
        }
        
        [System.Runtime.InteropServices.DispIdAttribute(((int)(2)))]
        [System.Runtime.InteropServices.ComAliasNameAttribute("stdole.OLE_COLOR")]
        uint BackColor {
            [System.Runtime.InteropServices.DispIdAttribute(((int)(2)))]
            [return: System.Runtime.InteropServices.ComAliasNameAttribute("stdole.OLE_COLOR")]
            get;
            [System.Runtime.InteropServices.DispIdAttribute(((int)(2)))]
            [param: System.Runtime.InteropServices.ComAliasNameAttribute("stdole.OLE_COLOR")]
            set;
        }
        
        [System.Runtime.InteropServices.DispIdAttribute(((int)(3)))]
        int TextHeight {
            [System.Runtime.InteropServices.DispIdAttribute(((int)(3)))]
            get;
            [System.Runtime.InteropServices.DispIdAttribute(((int)(3)))]
            set;
        }
        
        /// <summary>
        /// A 16-bit unsigned value. The range the COM object accepts is not stated here.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(((int)(4)))]
        ushort Transparence {
            [System.Runtime.InteropServices.DispIdAttribute(((int)(4)))]
            get;
            [System.Runtime.InteropServices.DispIdAttribute(((int)(4)))]
            set;
        }
        
        /// <summary>
        /// Two VARIANT_BOOL flags, one for graph labels and one for reference graph labels. They
        /// are the last two slots of this interface.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(((int)(5)))]
        bool GraphLabelsAtLeft {
            [System.Runtime.InteropServices.DispIdAttribute(((int)(5)))]
            get;
            [System.Runtime.InteropServices.DispIdAttribute(((int)(5)))]
            set;
        }
        
        [System.Runtime.InteropServices.DispIdAttribute(((int)(6)))]
        bool RefGraphLabelsAtLeft {
            [System.Runtime.InteropServices.DispIdAttribute(((int)(6)))]
            get;
            [System.Runtime.InteropServices.DispIdAttribute(((int)(6)))]
            set;
        }
    }
}
