namespace QuaraTra {
    using System.Runtime.InteropServices;
    
    
    /// <summary>
    /// User settings of the viewer (IJalveno_ShaftCLViewObject.UserProp). The native IID and member
    /// layout are not known here: only the members callers use are declared, bound by name through
    /// IDispatch, and the Guid below is not the native one.
    /// </summary>
    [ComImportAttribute()]
    [GuidAttribute("89F2A325-4A93-4948-B7AB-4639B35CD09B")]
    [InterfaceTypeAttribute(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IShaftCLVO_UserProp {
        
        /// <summary>
        /// Unit of the shift values, a UnitTypes value.
        /// </summary>
        uint ShiftUnit {
            get;
            [param: In()]
            set;
        }
        
        bool RefGraphIsVisible {
            get;
            [param: In()]
            set;
        }
    }
}
