namespace QuaraTra {
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    
    
    /// <summary>
    /// COM import of file saving. The strings travel as BSTR, and pParams must be an IDispatch
    /// object.
    /// </summary>
    [ComImportAttribute()]
    [GuidAttribute("A41F52DF-396A-4D46-8F7E-F6BA83D37AFF")]
    [TypeLibTypeAttribute(((short)(4288)))]
    public interface IShaftCLVO_SaveToFile {
        
        /// <summary>
        ///Save(string pstrPath, string pstrComment, object pParams)
        ///DispId:1
        ///Return Type: void
        ///pstrPath: BSTR
        ///pstrComment: BSTR
        ///pParams: [MarshalAs(UnmanagedType.IDispatch)] object
        ///</summary>
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispIdAttribute(1)]
        void Save([In()] [MarshalAs(UnmanagedType.BStr)] string pstrPath, [In()] [MarshalAs(UnmanagedType.BStr)] string pstrComment, [In()] [MarshalAs(UnmanagedType.IDispatch)] object pParams);
        
        /// <summary>
        ///ShowDialog()
        ///DispId:2
        ///Return Type: void
        ///</summary>
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispIdAttribute(2)]
        void ShowDialog();
    }
}
