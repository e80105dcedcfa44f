/*
 * Declares a COM-imported interface through which managed code reads and writes the line colors
 * and line widths of a native object, and the runtime forwards every getter and setter call to
 * that native object instead of running it in .NET. Five properties carry OLE_COLOR values as uint
 * and two carry widths as int, and each get and set pair shares one DispId.
 */
namespace QuaraTra {
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    
    
    /// <summary>
    /// Casting a runtime callable wrapper to this type queries the native object for this GUID, so
    /// the GUID must match the native definition or the cast throws InvalidCastException.
    /// </summary>
    [ComImportAttribute()]
    [GuidAttribute("91F431C7-D2C3-41E6-9D63-0C3648A3717B")]
    [TypeLibTypeAttribute(((short)(4288)))]
    public interface IShaftCLVO_LineProp {
        
        /// <summary>
        /// The uint holds an OLE_COLOR, whose low three bytes are red, green and blue with red
        /// lowest, so 0x0000FF00 is pure green; the alias only records the type library name.
        /// </summary>
        [DispIdAttribute(1)][ComAliasName("stdole.OLE_COLOR")]
        uint GraphColor {
            [MethodImplAttribute(MethodImplOptions.InternalCall)]
            [DispIdAttribute(1)]
            [return: ComAliasName("stdole.OLE_COLOR")]
            get;
            // [param: In] passes the value one way into the native setter, and nothing comes back
            // through the argument.
            [MethodImplAttribute(MethodImplOptions.InternalCall)]
            [DispIdAttribute(1)]
            [param: In()]
            [param: ComAliasName("stdole.OLE_COLOR")]
            set;
        }
        
        [DispIdAttribute(2)][ComAliasName("stdole.OLE_COLOR")]
        uint ClearanceColor {
            [MethodImplAttribute(MethodImplOptions.InternalCall)]
            [DispIdAttribute(2)]
            [return: ComAliasName("stdole.OLE_COLOR")]
            get;
            [MethodImplAttribute(MethodImplOptions.InternalCall)]
            [DispIdAttribute(2)]
            [param: In()]
            [param: ComAliasName("stdole.OLE_COLOR")]
            set;
        }
        
        /// <summary>
        /// The getter and setter are two separate calls, so reading right after writing returns
        /// whatever the native side stored.
        /// </summary>
        [DispIdAttribute(3)][ComAliasName("stdole.OLE_COLOR")]
        uint CursorColor {
            [MethodImplAttribute(MethodImplOptions.InternalCall)]
            [DispIdAttribute(3)]
            [return: ComAliasName("stdole.OLE_COLOR")]
            get;
            [MethodImplAttribute(MethodImplOptions.InternalCall)]
            [DispIdAttribute(3)]
            [param: In()]
            [param: ComAliasName("stdole.OLE_COLOR")]
            set;
        }
        
        /// <summary>
        /// Member and accessor order here sets the slot order that early-bound calls use, so moving
        /// a property or swapping its get and set breaks those calls even though the DispIds stay
        /// the same.
        /// </summary>
        [DispIdAttribute(4)]
        [ComAliasName("stdole.OLE_COLOR")]
        uint RadiusVectorColor {
            [return: ComAliasName("stdole.OLE_COLOR")]
            [DispIdAttribute(4)]
            [MethodImplAttribute(MethodImplOptions.InternalCall)]
            get ;
            [MethodImplAttribute(MethodImplOptions.InternalCall)]
            [DispIdAttribute(4)]
            [param: In()]
            [param: ComAliasName("stdole.OLE_COLOR")]
            set ;
        }
        
        /// <summary>
        /// This is a separate color with its own DispId, and it is set apart from GraphColor.
        /// </summary>
        [DispIdAttribute(5)][ComAliasName("stdole.OLE_COLOR")]
        uint RefGraphColor {
            [MethodImplAttribute(MethodImplOptions.InternalCall)]
            [DispIdAttribute(5)]
            [return: ComAliasName("stdole.OLE_COLOR")]
            get;
            [MethodImplAttribute(MethodImplOptions.InternalCall)]
            [DispIdAttribute(5)]
            [param: In()]
            [param: ComAliasName("stdole.OLE_COLOR")]
            set;
        }
        
        /// <summary>
        /// The width is a signed int and nothing here bounds it, so zero or negative values reach
        /// the native setter as they are.
        /// </summary>
        [DispIdAttribute(6)]
        int GraphLineWidth {
            [DispIdAttribute(6)]
            [MethodImplAttribute(MethodImplOptions.InternalCall)]
            get ;
            [MethodImplAttribute(MethodImplOptions.InternalCall)]
            [DispIdAttribute(6)]
            [param: In()]
            set ;
        }
        
        /// <summary>
        /// This second width has its own DispId and is read and written independently of
        /// GraphLineWidth.
        /// </summary>
        [DispIdAttribute(7)]
        int ActiveGraphLineWidth {
            [DispIdAttribute(7)]
            [MethodImplAttribute(MethodImplOptions.InternalCall)]
            get ;
            // The In marking matters only for marshaling direction; an int is passed by value
            // either way.
            [MethodImplAttribute(MethodImplOptions.InternalCall)]
            [DispIdAttribute(7)]
            [param: In()]
            set ;
        }
    }
}
