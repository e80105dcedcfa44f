using System;
using System.Security;
using System.Runtime.InteropServices;
using FILETIME = System.Runtime.InteropServices.ComTypes.FILETIME;
using IStream = System.Runtime.InteropServices.ComTypes.IStream;
using STATSTG = System.Runtime.InteropServices.ComTypes.STATSTG;

namespace Zenledor.VDECommon
{
	/// <summary>
	/// Declarations of the OLE structured storage interfaces and functions (ole32.dll) and of the
	/// floating point control word function (msvcrt.dll) used by the storage wrapper and the views.
	/// </summary>
	[SuppressUnmanagedCodeSecurity]
	public static class UnsafeNativeMethods
	{
		/// <summary>
		/// IStorage::Commit flag: default commit mode.
		/// </summary>
		public const UInt32 STGC_DEFAULT = 0;

		/// <summary>
		/// Stat flag: the element name is not returned.
		/// </summary>
		public const UInt32 STATFLAG_NONAME = 1;

		/// <summary>
		/// Storage access mode: read and write.
		/// </summary>
		public const UInt32 STGM_READWRITE = 0x00000002;

		/// <summary>
		/// Storage sharing mode: no other opening is allowed.
		/// </summary>
		public const UInt32 STGM_SHARE_EXCLUSIVE = 0x00000010;

		/// <summary>
		/// Standard COM ILockBytes interface; the methods stay in vtable order.
		/// </summary>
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

			void Stat([Out] out STATSTG pstatstg,
				[In, MarshalAs(UnmanagedType.U4)] UInt32 grfStatFlag);
		}

		/// <summary>
		/// Standard COM IStorage interface; the methods stay in vtable order.
		/// </summary>
		[ComImport, Guid("0000000B-0000-0000-C000-000000000046"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
		public interface IStorage
		{
			[return: MarshalAs(UnmanagedType.Interface)]
			IStream CreateStream([In, MarshalAs(UnmanagedType.LPWStr)] string pwcsName,
				[In, MarshalAs(UnmanagedType.U4)] UInt32 grfMode,
				[In, MarshalAs(UnmanagedType.U4)] UInt32 reserved1,
				[In, MarshalAs(UnmanagedType.U4)] UInt32 reserved2);

			[return: MarshalAs(UnmanagedType.Interface)]
			IStream OpenStream([In, MarshalAs(UnmanagedType.LPWStr)] string pwcsName,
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
				IntPtr pstgPriority,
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

			void Commit([In, MarshalAs(UnmanagedType.U4)] UInt32 grfCommitFlags);

			void Revert();

			void EnumElements([In, MarshalAs(UnmanagedType.U4)] UInt32 reserved1,
				IntPtr reserved2,
				[In, MarshalAs(UnmanagedType.U4)] UInt32 reserved3,
				[Out, MarshalAs(UnmanagedType.Interface)] out object ppEnum);

			void DestroyElement([In, MarshalAs(UnmanagedType.LPWStr)] string pwcsName);

			void RenameElement([In, MarshalAs(UnmanagedType.LPWStr)] string pwcsOldName,
				[In, MarshalAs(UnmanagedType.LPWStr)] string pwcsNewName);

			void SetElementTimes([In, MarshalAs(UnmanagedType.LPWStr)] string pwcsName,
				[In] ref FILETIME pctime,
				[In] ref FILETIME patime,
				[In] ref FILETIME pmtime);

			void SetClass([In, MarshalAs(UnmanagedType.LPStruct)] Guid clsid);

			void SetStateBits([In, MarshalAs(UnmanagedType.U4)] UInt32 grfStateBits,
				[In, MarshalAs(UnmanagedType.U4)] UInt32 grfMask);

			void Stat([Out] out STATSTG pstatstg,
				[In, MarshalAs(UnmanagedType.U4)] UInt32 grfStatFlag);
		}

		/// <summary>
		/// Creates an ILockBytes over a global memory block (a new block when hGlobal is zero).
		/// </summary>
		[DllImport("ole32.dll", CharSet = CharSet.Unicode, PreserveSig = false)]
		[return: MarshalAs(UnmanagedType.Interface)]
		public static extern ILockBytes CreateILockBytesOnHGlobal(HandleRef hGlobal,
			[In, MarshalAs(UnmanagedType.Bool)] bool fDeleteOnRelease);

		/// <summary>
		/// Creates a new compound file storage over the given ILockBytes.
		/// </summary>
		[DllImport("ole32.dll", CharSet = CharSet.Unicode, PreserveSig = false)]
		[return: MarshalAs(UnmanagedType.Interface)]
		public static extern IStorage StgCreateDocfileOnILockBytes(
			[In, MarshalAs(UnmanagedType.Interface)] ILockBytes plkbyt,
			[In, MarshalAs(UnmanagedType.U4)] UInt32 grfMode,
			[In, MarshalAs(UnmanagedType.U4)] UInt32 reserved);

		/// <summary>
		/// Opens the compound file storage held in the given ILockBytes.
		/// </summary>
		[DllImport("ole32.dll", CharSet = CharSet.Unicode, PreserveSig = false)]
		[return: MarshalAs(UnmanagedType.Interface)]
		public static extern IStorage StgOpenStorageOnILockBytes(
			[In, MarshalAs(UnmanagedType.Interface)] ILockBytes plkbyt,
			[In, MarshalAs(UnmanagedType.Interface)] IStorage pstgPriority,
			UInt32 grfMode,
			UInt32 snbExclude,
			UInt32 reserved);

		/// <summary>
		/// Gets and sets the floating point control word; returns the (new) control word.
		/// </summary>
		[DllImport("msvcrt.dll", CallingConvention = CallingConvention.Cdecl)]
		public static extern int _controlfp(int newControl, int mask);
	}
}
