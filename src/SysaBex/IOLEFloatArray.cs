/*
 * Types a dual array of float elements. Ids 1 to 6 copy IOLEBaseArray so the base slots come
 * first; OLE_Add then appends one single-precision value, and OLE_GetAt reads the value at an int
 * index.
 */
namespace SysaBex
{
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;


    [ComImport, TypeLibType((short) 4160), Guid("90B9E580-70B9-4E25-91E2-E2A42C4AB282")]
    public interface IOLEFloatArray : IOLEBaseArray
    {
        [MethodImpl(MethodImplOptions.InternalCall), DispId(1)]
        void OLE_Alloc([In] int lCount);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(2)]
        void OLE_Expand([In] int lDelta);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(3)]
        void OLE_Detach([In] int lIndex);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(4)]
        int OLE_GetCount();
        [MethodImpl(MethodImplOptions.InternalCall), DispId(5)]
        void OLE_SetAutoExpandDelta([In] int lDelta);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(6)]
        void OLE_SetCountToTransmit([In] int lCount);
        /// <summary>
        /// Floats travel by value as 4-byte single-precision numbers, so a double must be narrowed
        /// before it is added and loses precision beyond about seven digits.
        /// </summary>
        [DispId(7), MethodImpl(MethodImplOptions.InternalCall)]
        void OLE_Add([In] float value);
        [DispId(8), MethodImpl(MethodImplOptions.InternalCall)]
        float OLE_GetAt([In] int Index);
    }
}
