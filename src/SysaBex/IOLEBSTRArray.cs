/*
 * Types a dual array of strings passed as BSTRs. Its first six members repeat IOLEBaseArray with
 * matching ids so the base slots stay first, and OLE_Add and OLE_GetAt, at ids 7 and 8, append or
 * read a single element.
 */
namespace SysaBex
{
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;


    [ComImport, Guid("398733CA-4BE2-411B-897C-0AEF589FE53C"), TypeLibType((short) 4160)]
    public interface IOLEBSTRArray : IOLEBaseArray
    {
        [MethodImpl(MethodImplOptions.InternalCall), DispId(1)]
        void OLE_Alloc([In] int lCount);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(2)]
        void OLE_Expand([In] int lDelta);
        [DispId(3), MethodImpl(MethodImplOptions.InternalCall)]
        void OLE_Detach([In] int lIndex);
        [DispId(4), MethodImpl(MethodImplOptions.InternalCall)]
        int OLE_GetCount();
        [MethodImpl(MethodImplOptions.InternalCall), DispId(5)]
        void OLE_SetAutoExpandDelta([In] int lDelta);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(6)]
        void OLE_SetCountToTransmit([In] int lCount);
        /// <summary>
        /// The managed string is marshaled to a BSTR for the call only, so the native side receives
        /// its own copy.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(7)]
        void OLE_Add([In, MarshalAs(UnmanagedType.BStr)] string value);
        /// <summary>
        /// The returned BSTR is turned into a managed string, and the marshaler frees the native
        /// copy.
        /// </summary>
        [DispId(8), MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.BStr)]
        string OLE_GetAt([In] int Index);
    }
}
