namespace QuaraTra {
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    
    
    /// <summary>
    /// COM import of batched changes. BeginUpdate starts a batch that Commit applies and Revert
    /// discards.
    /// </summary>
    [ComImportAttribute()]
    [GuidAttribute("26BFAC86-E7DA-4226-9942-EC64D6758219")]
    [TypeLibTypeAttribute(((short)(4288)))]
    public interface IShaftCLVO_Update {
        
        /// <summary>
        ///BeginUpdate()
        ///DispId:1
        ///Return Type: void
        ///</summary>
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispIdAttribute(1)]
        void BeginUpdate();
        
        /// <summary>
        ///Commit()
        ///DispId:2
        ///Return Type: void
        ///</summary>
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispIdAttribute(2)]
        void Commit();
        
        /// <summary>
        ///Revert()
        ///DispId:3
        ///Return Type: void
        ///</summary>
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispIdAttribute(3)]
        void Revert();
    }
}
