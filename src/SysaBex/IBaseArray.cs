/*
 * Declares a native array object that is reached only through its IUnknown vtable, so calls bind
 * by slot in declaration order and reordering these members would break them. Counts, deltas and
 * indexes are unsigned, unlike the int-based dispatch arrays.
 */
namespace SysaBex
{
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;


    [ComImport, Guid("A903A1D3-23E0-4E56-933B-0479E85CECA0"), InterfaceType((short) 1)]
    public interface IBaseArray
    {
        [MethodImpl(MethodImplOptions.InternalCall)]
        void Alloc([In] uint dwCount);
        [MethodImpl(MethodImplOptions.InternalCall)]
        void Expand([In] uint dwDelta);
        [MethodImpl(MethodImplOptions.InternalCall)]
        void Detach([In] uint dwIndex);
        /// <summary>
        /// PreserveSig hands the raw native return value back as the count, so a failure here is
        /// not raised as an exception; every other member here turns a failing HRESULT into one.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        uint GetCount();
        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetAutoExpandDelta([In] uint dwDelta);
        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetCountToTransmit([In] uint dwCount);
    }
}
