/*
 * Exposes a native object's transducer color, text color and text height to managed code through a
 * COM-imported interface, with each getter and setter forwarded to the native object.
 */
namespace QuaraTra {
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    
    
    [ComImportAttribute()]
    [GuidAttribute("7E6BBD43-2393-4DB2-988A-885C23428932")]
    [TypeLibTypeAttribute(((short)(4288)))]
    public interface IShaftCLVO_TransducersProp {
        
        /// <summary>
        /// An OLE_COLOR in a uint, with blue in the third byte, so 0x00FF0000 is pure blue.
        /// </summary>
        [DispIdAttribute(1)][ComAliasName("stdole.OLE_COLOR")]
        uint TrsColor {
            [MethodImplAttribute(MethodImplOptions.InternalCall)]
            [DispIdAttribute(1)]
            [return: ComAliasName("stdole.OLE_COLOR")]
            get;
            [MethodImplAttribute(MethodImplOptions.InternalCall)]
            [DispIdAttribute(1)]
            [param: In()]
            [param: ComAliasName("stdole.OLE_COLOR")]
            set;
        }
        
        /// <summary>
        /// TextColor uses DispId 2, the same id it has in the rotation direction interface.
        /// </summary>
        [DispIdAttribute(2)][ComAliasName("stdole.OLE_COLOR")]
        uint TextColor {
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
        /// A signed int passed to the native side unchanged, with no bounds enforced here.
        /// </summary>
        [DispIdAttribute(3)]
        int TextHeight {
            [DispIdAttribute(3)]
            [MethodImplAttribute(MethodImplOptions.InternalCall)]
            get ;
            [MethodImplAttribute(MethodImplOptions.InternalCall)]
            [DispIdAttribute(3)]
            [param: In()]
            set ;
        }
    }
}
