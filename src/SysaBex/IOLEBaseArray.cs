/*
 * Declares the common dual array operations at dispatch ids 1 to 6: allocate, grow by a delta,
 * detach by index, count, set an automatic growth delta and set a transmit count. All of them take
 * signed int arguments. Each typed array interface redeclares these six in this order before
 * adding its own members.
 */
namespace SysaBex
{
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;


    [ComImport, TypeLibType((short) 4160), Guid("1BCFE2D2-8A4E-4588-827B-B33570B07CC6")]
    public interface IOLEBaseArray
    {
        [DispId(1), MethodImpl(MethodImplOptions.InternalCall)]
        void OLE_Alloc([In] int lCount);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(2)]
        void OLE_Expand([In] int lDelta);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(3)]
        void OLE_Detach([In] int lIndex);
        /// <summary>
        /// The count arrives as an int only after the HRESULT check, because this interface
        /// preserves no signatures.
        /// </summary>
        [DispId(4), MethodImpl(MethodImplOptions.InternalCall)]
        int OLE_GetCount();
        [DispId(5), MethodImpl(MethodImplOptions.InternalCall)]
        void OLE_SetAutoExpandDelta([In] int lDelta);
        [DispId(6), MethodImpl(MethodImplOptions.InternalCall)]
        void OLE_SetCountToTransmit([In] int lCount);
    }
}
