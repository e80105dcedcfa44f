/*
 * Lets managed code read and set a native object's arrow and text colors, text height and quadrant
 * through COM interop, with every accessor forwarded to the native implementation.
 */
namespace QuaraTra {
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    
    
    [ComImportAttribute()]
    [GuidAttribute("58DAFDAD-4D8B-4E11-A12A-0E2458F1A045")]
    [TypeLibTypeAttribute(((short)(4288)))]
    public interface IShaftCLVO_RotationDirectionProp {
        
        /// <summary>
        /// ArrowColor and TextColor take OLE_COLOR values, so 0x000000FF is pure red.
        /// </summary>
        [DispIdAttribute(1)][ComAliasName("stdole.OLE_COLOR")]
        uint ArrowColor {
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
        /// Here TextHeight is DispId 3, while in the parameter block interface it is DispId 5.
        /// </summary>
        [DispIdAttribute(3)]
        int TextHeight {
            [MethodImplAttribute(MethodImplOptions.InternalCall)]
            [DispIdAttribute(3)]
            get;
            [MethodImplAttribute(MethodImplOptions.InternalCall)]
            [DispIdAttribute(3)]
            [param: In()]
            set;
        }
        
        /// <summary>
        /// A uint with no range enforced here, so any 32-bit unsigned value passes through to the
        /// native setter.
        /// </summary>
        [DispIdAttribute(4)]
        uint Quadrant {
            [MethodImplAttribute(MethodImplOptions.InternalCall)]
            [DispIdAttribute(4)]
            get;
            // Declaration order sets call slots, so keep get before set as written.
            [MethodImplAttribute(MethodImplOptions.InternalCall)]
            [DispIdAttribute(4)]
            [param: In()]
            set;
        }
    }
}
