namespace QuaraTra {
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    
    
    /// <summary>
    /// COM import of settings persistence through structured storage. User and view settings are
    /// kept in separate IStorage objects.
    /// </summary>
    [ComImportAttribute()]
    [GuidAttribute("B169DBB7-7B9A-4E64-B276-991946507C49")]
    [TypeLibTypeAttribute(((short)(4288)))]
    public interface IShaftCLVO_Storage {
        
        /// <summary>
        ///InitStorage(IStorage pUserPropStorage, IStorage pViewPropStorage)
        ///DispId:1
        ///Return Type: void
        ///pUserPropStorage: IStorage
        ///pViewPropStorage: IStorage
        ///</summary>
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispIdAttribute(1)]
        void InitStorage([In()] [MarshalAs(UnmanagedType.Interface)] IStorage pUserPropStorage, [In()] [MarshalAs(UnmanagedType.Interface)] IStorage pViewPropStorage);
        
        /// <summary>
        ///SaveUserProp(IStorage pStorage)
        ///DispId:2
        ///Return Type: void
        ///pStorage: IStorage
        ///</summary>
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispIdAttribute(2)]
        void SaveUserProp([In()] [MarshalAs(UnmanagedType.Interface)] IStorage pStorage);
        
        /// <summary>
        ///LoadUserProp(IStorage pStorage)
        ///DispId:3
        ///Return Type: void
        ///pStorage: IStorage
        ///</summary>
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispIdAttribute(3)]
        void LoadUserProp([In()] [MarshalAs(UnmanagedType.Interface)] IStorage pStorage);
        
        /// <summary>
        ///SaveViewProp(IStorage pStorage)
        ///DispId:4
        ///Return Type: void
        ///pStorage: IStorage
        ///</summary>
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispIdAttribute(4)]
        void SaveViewProp([In()] [MarshalAs(UnmanagedType.Interface)] IStorage pStorage);
        
        /// <summary>
        ///LoadViewProp(IStorage pStorage)
        ///DispId:5
        ///Return Type: void
        ///pStorage: IStorage
        ///</summary>
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispIdAttribute(5)]
        void LoadViewProp([In()] [MarshalAs(UnmanagedType.Interface)] IStorage pStorage);
    }
}
