namespace QuaraTra {
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    
    
    /// <summary>
    /// COM import of the printing actions. All four are void, so failures surface only as COM
    /// exceptions from the HRESULT.
    /// </summary>
    [ComImportAttribute()]
    [GuidAttribute("6E2D8878-5547-4CF3-A2DB-C89C0EA7749F")]
    [TypeLibTypeAttribute(((short)(4288)))]
    public interface IShaftCLVO_PrintActions {
        
        /// <summary>
        ///Print()
        ///DispId:1
        ///Return Type: void
        ///</summary>
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispIdAttribute(1)]
        void Print();
        
        /// <summary>
        ///ShowDialogPageSetup()
        ///DispId:2
        ///Return Type: void
        ///</summary>
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispIdAttribute(2)]
        void ShowDialogPageSetup();
        
        /// <summary>
        ///ShowDialogPrintPreview()
        ///DispId:3
        ///Return Type: void
        ///</summary>
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispIdAttribute(3)]
        void ShowDialogPrintPreview();
        
        /// <summary>
        ///ShowDialogPrint()
        ///DispId:4
        ///Return Type: void
        ///</summary>
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispIdAttribute(4)]
        void ShowDialogPrint();
    }
}
