/*
 * Declares the COM and P/Invoke signatures for an in-memory compound file.
 * CreateILockBytesOnHGlobal makes a byte array on global memory, StgCreateDocfileOnILockBytes
 * builds a new storage over it, and StgOpenStorageOnILockBytes reopens a storage from bytes
 * already written there. StorageWrapper chains these calls, and it reads the bytes back through
 * ILockBytes.Stat and ReadAt after committing the storage. With PreserveSig set to false on the
 * imports, failing HRESULTs surface as exceptions rather than return codes.
 */
using System;
using System.Security;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;

#pragma warning disable 1591

namespace Zenledor.ApfTrendView.Tools
{
    /// <devdoc>
    /// Interop types that can be suppressed.
    /// FxCop requires all Marshaled pinvokes to be in a class called NativeMethods.
    /// This class suppresses stack walks for unmanaged code permission. (Serializable, System.Security.SuppressUnmanagedCodeSecurityAttribute are applied to this class.) This class is for methods that are potentialy dangerous. Any caller of these methods must perform a full security review to make sure that the usage is secure because no stack walk will be performed.
    /// </devdoc>
    [Serializable, SuppressUnmanagedCodeSecurity]
    static class UnsafeNativeMethods
    {
        /// <summary>
        /// Member order must follow the native ILockBytes vtable, because InterfaceIsIUnknown binds
        /// each method by its slot position after the IUnknown methods. Reordering or removing a
        /// method would shift every later call to the wrong slot.
        /// </summary>
        [ComImport, Guid("0000000A-0000-0000-C000-000000000046"), InterfaceTypeAttribute(ComInterfaceType.InterfaceIsIUnknown)]
        public interface ILockBytes
        {
            void ReadAt([In, MarshalAs(UnmanagedType.U8)] UInt64 ulOffset,
                [Out, MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 1)] byte[] pv,
                [In, MarshalAs(UnmanagedType.U4)] UInt32 cb,
                [Out, MarshalAs(UnmanagedType.U4)] out UInt32 pcbRead);

            void WriteAt([In, MarshalAs(UnmanagedType.U8)] UInt64 ulOffset,
                [In, MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 1)] byte[] pv,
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
            /// StorageWrapper reads only cbSize from the result and uses it to size the buffer that
            /// it then fills with ReadAt from offset 0.
            /// </summary>
            void Stat([Out] out System.Runtime.InteropServices.ComTypes.STATSTG pstatstg,
                [In, MarshalAs(UnmanagedType.U4)] UInt32 grfStatFlag);

        }

        /// <summary>
        /// The same slot-order rule applies here: all methods must stay in the native IStorage
        /// order, even though StorageWrapper calls only Commit.
        /// </summary>
        [ComImport, Guid("0000000B-0000-0000-C000-000000000046"), InterfaceTypeAttribute(ComInterfaceType.InterfaceIsIUnknown)]
        public interface IStorage
        {
            [return: MarshalAs(UnmanagedType.Interface)]
            UnmanagedType CreateStream([In, MarshalAs(UnmanagedType.LPWStr)] string pwcsName,
                [In, MarshalAs(UnmanagedType.U4)] UInt32 grfMode,
                [In, MarshalAs(UnmanagedType.U4)] UInt32 reserved1,
                [In, MarshalAs(UnmanagedType.U4)] UInt32 reserved2);

            [return: MarshalAs(UnmanagedType.Interface)]
            UnmanagedType OpenStream([In, MarshalAs(UnmanagedType.LPWStr)] string pwcsName,
                IntPtr reserved1,
                [In, MarshalAs(UnmanagedType.U4)] UInt32 grfMode,
                [In, MarshalAs(UnmanagedType.U4)] UInt32 reserved2);

            [return: MarshalAs(UnmanagedType.Interface)]
            UnmanagedType CreateStorage([In, MarshalAs(UnmanagedType.LPWStr)] string pwcsName,
                [In, MarshalAs(UnmanagedType.U4)] UInt32 grfMode,
                [In, MarshalAs(UnmanagedType.U4)] UInt32 reserved1,
                [In, MarshalAs(UnmanagedType.U4)] UInt32 reserved2);

            [return: MarshalAs(UnmanagedType.Interface)]
            UnmanagedType OpenStorage([In, MarshalAs(UnmanagedType.LPWStr)] string pwcsName,
                [In] ref UnmanagedType pstgPriority,
                [In, MarshalAs(UnmanagedType.U4)] UInt32 grfMode,
                IntPtr reserved1,
                [In, MarshalAs(UnmanagedType.U4)] UInt32 reserved2);

            void CopyTo([In, MarshalAs(UnmanagedType.U4)] UInt32 ciidExclude,
                [In, MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 0)] Guid[] rgiidExclude,
                IntPtr snbExclude, [In, MarshalAs(UnmanagedType.Interface)] UnmanagedType pstgDest);

            void MoveElementTo([In, MarshalAs(UnmanagedType.LPWStr)] string pwcsName,
                [In, MarshalAs(UnmanagedType.Interface)] UnmanagedType pstgDest,
                [In, MarshalAs(UnmanagedType.LPWStr)] string pwcsNewName,
                [In, MarshalAs(UnmanagedType.U4)] UInt32 grfFlags);

            /// <summary>
            /// StorageWrapper calls this with 0 before reading the bytes, so that pending storage
            /// changes reach the lock-bytes object first.
            /// </summary>
            void Commit([In, MarshalAs(UnmanagedType.U4)] UInt32 grfCommitFlags);

            void Revert();

            void EnumElements([In, MarshalAs(UnmanagedType.U4)] UInt32 reserved1,
                IntPtr reserved2,
                [In, MarshalAs(UnmanagedType.U4)] UInt32 reserved3,
                [Out, MarshalAs(UnmanagedType.Interface)] out UnmanagedType ppEnum);

            void DestroyElement([In, MarshalAs(UnmanagedType.LPWStr)] string pwcsName);

            void RenameElement([In, MarshalAs(UnmanagedType.LPWStr)] string pwcsOldName,
                [In, MarshalAs(UnmanagedType.LPWStr)] string pwcsNewName);

            void SetElementTimes([In, MarshalAs(UnmanagedType.LPWStr)] string pwcsName,
                [In] ref UnmanagedType pctime,
                [In] ref UnmanagedType patime,
                [In] ref UnmanagedType pmtime);

            void SetClass([In, MarshalAs(UnmanagedType.LPStruct)] Guid clsid);

            void SetStateBits(
                [In, MarshalAs(UnmanagedType.U4)] UInt32 grfStateBits,
                [In, MarshalAs(UnmanagedType.U4)] UInt32 grfMask);

            void Stat([Out] out System.Runtime.InteropServices.ComTypes.STATSTG pstatsg,
                [In, MarshalAs(UnmanagedType.U4)] UInt32 grfStatFlag);
        }

        /// <summary>
        /// PreserveSig = false turns a failing HRESULT into a thrown exception and returns the out
        /// interface as the result. Callers therefore receive the IStorage directly and never check
        /// codes.
        /// </summary>
        [DllImport("ole32.dll", CharSet = CharSet.Unicode, PreserveSig = false)]
        [return: MarshalAs(UnmanagedType.Interface)]
        public static extern IStorage StgCreateDocfileOnILockBytes(
            [In, MarshalAs(UnmanagedType.Interface)] ILockBytes plkbyt,
            [In, MarshalAs(UnmanagedType.U4)] UInt32 grfMode,
            [In, MarshalAs(UnmanagedType.U4)] UInt32 reserved);

        /// <summary>
        /// StorageWrapper passes a zero handle, which makes the function allocate new global
        /// memory. With the flag set to true, that memory is freed when the returned object is
        /// released.
        /// </summary>
        [DllImport("ole32.dll", CharSet = CharSet.Unicode, PreserveSig = false)]
        [return: MarshalAs(UnmanagedType.Interface)]
        public static extern ILockBytes CreateILockBytesOnHGlobal(HandleRef hGlobal,
            [In, MarshalAs(UnmanagedType.Bool)] bool fDeleteOnNull);

        /// <summary>
        /// Opens an existing storage from bytes already held in the lock-bytes object.
        /// StorageWrapper writes the serialized array there and flushes it before calling this,
        /// passing no priority storage and a zero exclusion list.
        /// </summary>
        [DllImport("ole32.dll", CharSet = CharSet.Unicode, PreserveSig = false)]
        [return: MarshalAs(UnmanagedType.Interface)]
        public static extern IStorage StgOpenStorageOnILockBytes([In, MarshalAs(UnmanagedType.Interface)] ILockBytes plkbyt,
            [In, MarshalAs(UnmanagedType.Interface)] IStorage pstgPriority,
            UInt32 grfMode,
            IntPtr SNB,
            UInt32 reserved2);

        /// <summary>
        /// Gets and sets the floating point control word of the C runtime; returns the (new)
        /// control word. A zero mask changes nothing.
        /// </summary>
        [DllImport("msvcrt.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int _controlfp(int newControl, int mask);
    }
}

#pragma warning restore 1591
