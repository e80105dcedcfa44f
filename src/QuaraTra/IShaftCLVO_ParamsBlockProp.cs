/*
 * Gives managed code access to a native parameter block's colors, text height, transparence and
 * quadrant through a COM-imported interface. The runtime forwards every get and set to the native
 * object, and this file does no checking or conversion beyond standard marshaling.
 */
namespace QuaraTra {
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    
    
    [ComImportAttribute()]
    [GuidAttribute("BA8FBA9B-9F6F-48C8-9597-FD94E46500BC")]
    [TypeLibTypeAttribute(((short)(4288)))]
    public interface IShaftCLVO_ParamsBlockProp {
        
        /// <summary>
        /// FrameColor and BackColor use DispIds 1 and 2 here but 2 and 3 in the pane interface, so
        /// late-bound callers must use the ids of the interface they hold.
        /// </summary>
        [DispIdAttribute(1)]
        [ComAliasName("stdole.OLE_COLOR")]
        uint FrameColor {
            [return: ComAliasName("stdole.OLE_COLOR")]
            [DispIdAttribute(1)]
            [MethodImplAttribute(MethodImplOptions.InternalCall)]
            get ;
            [MethodImplAttribute(MethodImplOptions.InternalCall)]
            [DispIdAttribute(1)]
            [param: In()]
            [param: ComAliasName("stdole.OLE_COLOR")]
            set ;
        }
        
        [DispIdAttribute(2)][ComAliasName("stdole.OLE_COLOR")]
        uint BackColor {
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
        /// The name color and the value color are separate OLE_COLOR properties and can differ.
        /// </summary>
        [DispIdAttribute(3)][ComAliasName("stdole.OLE_COLOR")]
        uint ParamNameColor {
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
        
        [DispIdAttribute(4)][ComAliasName("stdole.OLE_COLOR")]
        uint ParamValueColor {
            [MethodImplAttribute(MethodImplOptions.InternalCall)]
            [DispIdAttribute(4)]
            [return: ComAliasName("stdole.OLE_COLOR")]
            get;
            [MethodImplAttribute(MethodImplOptions.InternalCall)]
            [DispIdAttribute(4)]
            [param: In()]
            [param: ComAliasName("stdole.OLE_COLOR")]
            set;
        }
        
        /// <summary>
        /// A signed int, passed unchanged, and its unit is not set by this declaration.
        /// </summary>
        [DispIdAttribute(5)]
        int TextHeight {
            [DispIdAttribute(5)]
            [MethodImplAttribute(MethodImplOptions.InternalCall)]
            get ;
            [MethodImplAttribute(MethodImplOptions.InternalCall)]
            [DispIdAttribute(5)]
            [param: In()]
            set ;
        }
        
        /// <summary>
        /// A 16-bit unsigned value, so only 0 through 65535 fit; an unchecked cast wraps, for
        /// example (ushort)65536 becomes 0.
        /// </summary>
        [DispIdAttribute(6)]
        ushort Transparence {
            [DispIdAttribute(6)]
            [MethodImplAttribute(MethodImplOptions.InternalCall)]
            get ;
            [MethodImplAttribute(MethodImplOptions.InternalCall)]
            [DispIdAttribute(6)]
            [param: In()]
            set ;
        }
        
        /// <summary>
        /// A uint, so a negative int must be cast explicitly before it is assigned, and (uint)-1
        /// becomes 4294967295.
        /// </summary>
        [DispIdAttribute(7)]
        uint Quadrant {
            [DispIdAttribute(7)]
            [MethodImplAttribute(MethodImplOptions.InternalCall)]
            get ;
            // Any uint reaches the native setter, and no range is enforced here.
            [MethodImplAttribute(MethodImplOptions.InternalCall)]
            [DispIdAttribute(7)]
            [param: In()]
            set ;
        }
    }
}
