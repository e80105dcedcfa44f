namespace QuaraTra {
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    
    
    /// <summary>
    /// Read-only view of the cursor. Every member is a getter only, so state cannot be pushed back
    /// through this interface.
    /// </summary>
    [ComImportAttribute()]
    [GuidAttribute("0757F593-AC9F-4418-B6DA-CC715C6750CD")]
    [TypeLibTypeAttribute(((short)(4288)))]
    public interface IShaftCLVO_State {
        
        /// <summary>
        ///DataIndex
        ///DispId:1
        ///Return type: int
        ///</summary>
        [DispIdAttribute(1)]
        int DataIndex {
            [MethodImplAttribute(MethodImplOptions.InternalCall)]
            [DispIdAttribute(1)]
            get;
        }
        
        /// <summary>
        ///X
        ///DispId:2
        ///Return type: float
        ///</summary>
        [DispIdAttribute(2)]
        float X {
            [MethodImplAttribute(MethodImplOptions.InternalCall)]
            [DispIdAttribute(2)]
            get;
        }
        
        /// <summary>
        ///Y
        ///DispId:3
        ///Return type: float
        ///</summary>
        [DispIdAttribute(3)]
        float Y {
            [MethodImplAttribute(MethodImplOptions.InternalCall)]
            [DispIdAttribute(3)]
            get;
        }
        
        /// <summary>
        ///R
        ///DispId:4
        ///Return type: float
        ///</summary>
        [DispIdAttribute(4)]
        float R {
            [MethodImplAttribute(MethodImplOptions.InternalCall)]
            [DispIdAttribute(4)]
            get;
        }
        
        /// <summary>
        ///Angle
        ///DispId:5
        ///Return type: float
        ///</summary>
        [DispIdAttribute(5)]
        float Angle {
            [MethodImplAttribute(MethodImplOptions.InternalCall)]
            [DispIdAttribute(5)]
            get;
        }
        
        /// <summary>
        ///ActiveData
        ///DispId:6
        ///Return type: IShaftCLVO_Data
        ///</summary>
        [DispIdAttribute(6)]
        IShaftCLVO_Data ActiveData {
            [MethodImplAttribute(MethodImplOptions.InternalCall)]
            [DispIdAttribute(6)]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
        }
    }
}
