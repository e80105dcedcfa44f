/*
 * Declares two COM interfaces by IID with an IUnknown-based layout, so calls go through vtable
 * slots in declaration order and member order must match the native interface. One moves raw bytes
 * through a stream; the other walks storage element records. Warning 1591, for public members
 * without XML comments, is off for the file.
 */
#pragma warning disable 1591

namespace QuaraTra
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    
    
    [ComImport()]
    [Guid("0C733A30-2A1C-11CE-ADE5-00AA0044773D")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface ISequentialStream
    {
        /// <summary>
        /// The address of pv goes to the native side, which may fill up to cb bytes from it, so
        /// pass the first byte of a buffer at least cb long; pcbRead gives the count filled.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void RemoteRead(
                        out byte pv, 
                        [In] uint cb, 
                        out uint pcbRead);

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void RemoteWrite(
                        [In] ref byte pv, 
                        [In] uint cb, 
                        out uint pcbWritten);
    }

    [ComImport()]
    [Guid("0000000D-0000-0000-C000-000000000046")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IEnumSTATSTG
    {
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void RemoteNext(
                        [In] uint celt, 
                        out tagSTATSTG rgelt, 
                        out uint pceltFetched);

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void Skip([In] uint celt);

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void Reset();

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void Clone([MarshalAs(UnmanagedType.Interface)] out IEnumSTATSTG ppenum);
    }
}
