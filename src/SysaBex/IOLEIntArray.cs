/*
 * Types a dual array of unsigned integers. It keeps IOLEBaseArray's six members first under the
 * same ids, then adds OLE_Add and OLE_GetAt at ids 7 and 8 to append and read elements.
 */
namespace SysaBex
{
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;


    [TypeLibType((short) 4160), Guid("68F7DB3E-ABC0-47EF-85EA-B4EFBC129496"), ComImport]
    public interface IOLEIntArray : IOLEBaseArray
    {
        [DispId(1), MethodImpl(MethodImplOptions.InternalCall)]
        void OLE_Alloc([In] int lCount);
        [DispId(2), MethodImpl(MethodImplOptions.InternalCall)]
        void OLE_Expand([In] int lDelta);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(3)]
        void OLE_Detach([In] int lIndex);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(4)]
        int OLE_GetCount();
        [MethodImpl(MethodImplOptions.InternalCall), DispId(5)]
        void OLE_SetAutoExpandDelta([In] int lDelta);
        [DispId(6), MethodImpl(MethodImplOptions.InternalCall)]
        void OLE_SetCountToTransmit([In] int lCount);
        /// <summary>
        /// Elements are unsigned while counts and indexes are signed, so a value such as 3000000000
        /// fits as an element but not as an index.
        /// </summary>
        [DispId(7), MethodImpl(MethodImplOptions.InternalCall)]
        void OLE_Add([In] uint value);
        [DispId(8), MethodImpl(MethodImplOptions.InternalCall)]
        uint OLE_GetAt([In] int Index);
    }
}
