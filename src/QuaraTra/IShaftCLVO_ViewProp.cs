namespace QuaraTra {
    using System.Runtime.InteropServices;
    
    
    /// <summary>
    /// View settings of the viewer, one object for the screen and one for the printer
    /// (IJalveno_ShaftCLViewObject.ScreenProp and PrinterProp). Changes go between BeginUpdate and
    /// Commit of IShaftCLVO_Update. The native IID and member layout are not known here: only the
    /// members callers use are declared, bound by name through IDispatch, and the Guid below is not
    /// the native one.
    /// </summary>
    [ComImportAttribute()]
    [GuidAttribute("C7DC4257-8915-4350-A0FB-86753BCCCB4D")]
    [InterfaceTypeAttribute(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IShaftCLVO_ViewProp : IShaftCLVO_Update {
        
        IShaftCLVO_DateTimeFormat DateTimeFormat {
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
        }
    }
}
