/*
 * Exposes a native pane's grid visibility and its frame and background colors to managed code
 * through COM interop, with each getter and setter forwarded to the native object.
 */
namespace QuaraTra {
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    
    
    [ComImportAttribute()]
    [GuidAttribute("EFC2D4CE-8BE6-4CE0-9F77-4635EA920734")]
    [TypeLibTypeAttribute(((short)(4288)))]
    public interface IShaftCLVO_PaneProp {
        
        /// <summary>
        /// For COM interface members a bool is marshaled by default as VARIANT_BOOL, where -1 is
        /// true and 0 is false.
        /// </summary>
        [DispIdAttribute(1)]
        bool VisibleGrid {
            [MethodImplAttribute(MethodImplOptions.InternalCall)]
            [DispIdAttribute(1)]
            get;
            [MethodImplAttribute(MethodImplOptions.InternalCall)]
            [DispIdAttribute(1)]
            [param: In()]
            set;
        }
        
        /// <summary>
        /// The DispId is 2 here, so the same property name can carry a different id in another
        /// interface.
        /// </summary>
        [DispIdAttribute(2)][ComAliasName("stdole.OLE_COLOR")]
        uint FrameColor {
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
        /// An OLE_COLOR with 0x80 in its high byte is a system color index rather than RGB, and a
        /// uint holds that top bit without going negative.
        /// </summary>
        [DispIdAttribute(3)]
        [ComAliasName("stdole.OLE_COLOR")]
        uint BackColor {
            [return: ComAliasName("stdole.OLE_COLOR")]
            [DispIdAttribute(3)]
            [MethodImplAttribute(MethodImplOptions.InternalCall)]
            get ;
            [MethodImplAttribute(MethodImplOptions.InternalCall)]
            [DispIdAttribute(3)]
            [param: In()]
            [param: ComAliasName("stdole.OLE_COLOR")]
            set ;
        }
    }
}
