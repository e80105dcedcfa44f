using System;
using System.Runtime.InteropServices;
using System.Security;

namespace Zenledor.DeviceTrendView.Tools
{
    /// <summary>
    /// The OLE structured storage interfaces and functions the views' property storages are built
    /// on. The interface members are declared in their native vtable order, up to the last one
    /// called here.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    internal static class UnsafeNativeMethods
    {
        [ComImport, Guid("0000000A-0000-0000-C000-000000000046"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
        public interface ILockBytes
        {
            void ReadAt([In, MarshalAs(UnmanagedType.U8)] UInt64 ulOffset,
                [Out, MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 2)] byte[] pv,
                [In, MarshalAs(UnmanagedType.U4)] UInt32 cb,
                [Out, MarshalAs(UnmanagedType.U4)] out UInt32 pcbRead);

            void WriteAt([In, MarshalAs(UnmanagedType.U8)] UInt64 ulOffset,
                [In, MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 2)] byte[] pv,
                [In, MarshalAs(UnmanagedType.U4)] UInt32 cb,
                [Out, MarshalAs(UnmanagedType.U4)] out UInt32 pcbWritten);

            void Flush();

            void SetSize([In, MarshalAs(UnmanagedType.U8)] UInt64 cb);

            void LockRegion([In, MarshalAs(UnmanagedType.U8)] UInt64 libOffset,
                [In, MarshalAs(UnmanagedType.U8)] UInt64 cb,
                [In, MarshalAs(UnmanagedType.U4)] UInt32 dwLockType);

            void UnlockRegion([In, MarshalAs(UnmanagedType.U8)] UInt64 libOffset,
                [In, MarshalAs(UnmanagedType.U8)] UInt64 cb,
                [In, MarshalAs(UnmanagedType.U4)] UInt32 dwLockType);

            /// <summary>
            /// grfStatFlag 1 (STATFLAG_NONAME) leaves the name out.
            /// </summary>
            void Stat([Out] out System.Runtime.InteropServices.ComTypes.STATSTG pstatstg,
                [In, MarshalAs(UnmanagedType.U4)] UInt32 grfStatFlag);
        }

        [ComImport, Guid("0000000B-0000-0000-C000-000000000046"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
        public interface IStorage
        {
            [return: MarshalAs(UnmanagedType.IUnknown)]
            object CreateStream([In, MarshalAs(UnmanagedType.LPWStr)] string pwcsName,
                [In, MarshalAs(UnmanagedType.U4)] UInt32 grfMode,
                [In, MarshalAs(UnmanagedType.U4)] UInt32 reserved1,
                [In, MarshalAs(UnmanagedType.U4)] UInt32 reserved2);

            [return: MarshalAs(UnmanagedType.IUnknown)]
            object OpenStream([In, MarshalAs(UnmanagedType.LPWStr)] string pwcsName,
                IntPtr reserved1,
                [In, MarshalAs(UnmanagedType.U4)] UInt32 grfMode,
                [In, MarshalAs(UnmanagedType.U4)] UInt32 reserved2);

            [return: MarshalAs(UnmanagedType.Interface)]
            IStorage CreateStorage([In, MarshalAs(UnmanagedType.LPWStr)] string pwcsName,
                [In, MarshalAs(UnmanagedType.U4)] UInt32 grfMode,
                [In, MarshalAs(UnmanagedType.U4)] UInt32 reserved1,
                [In, MarshalAs(UnmanagedType.U4)] UInt32 reserved2);

            [return: MarshalAs(UnmanagedType.Interface)]
            IStorage OpenStorage([In, MarshalAs(UnmanagedType.LPWStr)] string pwcsName,
                [In, MarshalAs(UnmanagedType.Interface)] IStorage pstgPriority,
                [In, MarshalAs(UnmanagedType.U4)] UInt32 grfMode,
                IntPtr snbExclude,
                [In, MarshalAs(UnmanagedType.U4)] UInt32 reserved);

            void CopyTo([In, MarshalAs(UnmanagedType.U4)] UInt32 ciidExclude,
                [In, MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 0)] Guid[] rgiidExclude,
                IntPtr snbExclude,
                [In, MarshalAs(UnmanagedType.Interface)] IStorage pstgDest);

            void MoveElementTo([In, MarshalAs(UnmanagedType.LPWStr)] string pwcsName,
                [In, MarshalAs(UnmanagedType.Interface)] IStorage pstgDest,
                [In, MarshalAs(UnmanagedType.LPWStr)] string pwcsNewName,
                [In, MarshalAs(UnmanagedType.U4)] UInt32 grfFlags);

            /// <summary>
            /// grfCommitFlags 0 is STGC_DEFAULT.
            /// </summary>
            void Commit([In, MarshalAs(UnmanagedType.U4)] UInt32 grfCommitFlags);
        }

        /// <summary>
        /// A zero hGlobal makes a new memory block; fDeleteOnRelease frees it with the last
        /// reference.
        /// </summary>
        [DllImport("ole32.dll", PreserveSig = false)]
        [return: MarshalAs(UnmanagedType.Interface)]
        public static extern ILockBytes CreateILockBytesOnHGlobal(HandleRef hGlobal,
            [In, MarshalAs(UnmanagedType.Bool)] bool fDeleteOnRelease);

        [DllImport("ole32.dll", PreserveSig = false)]
        [return: MarshalAs(UnmanagedType.Interface)]
        public static extern IStorage StgCreateDocfileOnILockBytes(
            [In, MarshalAs(UnmanagedType.Interface)] ILockBytes plkbyt,
            [In, MarshalAs(UnmanagedType.U4)] UInt32 grfMode,
            [In, MarshalAs(UnmanagedType.U4)] UInt32 reserved);

        [DllImport("ole32.dll", PreserveSig = false)]
        [return: MarshalAs(UnmanagedType.Interface)]
        public static extern IStorage StgOpenStorageOnILockBytes(
            [In, MarshalAs(UnmanagedType.Interface)] ILockBytes plkbyt,
            [In, MarshalAs(UnmanagedType.Interface)] IStorage pstgPriority,
            [In, MarshalAs(UnmanagedType.U4)] UInt32 grfMode,
            IntPtr snbExclude,
            [In, MarshalAs(UnmanagedType.U4)] UInt32 reserved);
    }
}
