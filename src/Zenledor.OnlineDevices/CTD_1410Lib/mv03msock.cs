/*
 * Declares the native entry points of the AstdOnlineDev_1410Lib library as static P/Invoke methods
 * using the Cdecl convention, each returning an MvStatus code. No connection handle is passed, so
 * the connection opened by MV_Open is held on the native side and used by every call until
 * MV_Close. Several functions follow a two-call pattern: a null buffer with a zero size makes the
 * native side report the needed byte count through the ref size, and a second call with an array
 * of that length fills it. TcpDriver wraps these calls and maps their statuses to exceptions.
 */
using System;
using System.Runtime.InteropServices;

namespace Zenledor.OnlineDevices.CTD_1410Lib
{
	public sealed class MV03MSock
    {

		#region TCP interafce
		/// <summary>
		/// No CharSet is given, so the address string is marshalled as an ANSI string, the
		/// DllImport default.
		/// </summary>
		[DllImport("AstdOnlineDev_1410Lib", CallingConvention=CallingConvention.Cdecl)]
		public static extern MvStatus MV_Open(string ipAddress, UInt16 port);

		[DllImport("AstdOnlineDev_1410Lib", CallingConvention=CallingConvention.Cdecl)]
		public static extern MvStatus MV_Close();

		/// <summary>
		/// SizeParamIndex=2 tells the marshaller that bufferSize, the third parameter, holds the
		/// array length, and Out copies the native data back into the managed array; the SeanceID
		/// is passed by reference.
		/// </summary>
		[DllImport("AstdOnlineDev_1410Lib", CallingConvention=CallingConvention.Cdecl)]
		public static extern MvStatus MV_GetConfig(ref SeanceID SID, [Out, MarshalAs(UnmanagedType.LPArray, SizeParamIndex=2)]byte [] buffer, ref UInt32 bufferSize);

		[DllImport("AstdOnlineDev_1410Lib", CallingConvention=CallingConvention.Cdecl)]
		public static extern MvStatus MV_SetConfig([In, MarshalAs(UnmanagedType.LPArray, SizeParamIndex=1)]byte [] buffer, UInt32 bufferSize);

		[DllImport("AstdOnlineDev_1410Lib", CallingConvention=CallingConvention.Cdecl)]
		public static extern MvStatus MV_GetParameters([Out, MarshalAs(UnmanagedType.LPArray, SizeParamIndex=1)]byte [] buffer, ref UInt32 bufferSize);

		[DllImport("AstdOnlineDev_1410Lib", CallingConvention=CallingConvention.Cdecl)]
		public static extern MvStatus MV_GetState(out DeviceState state);

		[DllImport("AstdOnlineDev_1410Lib", CallingConvention=CallingConvention.Cdecl)]
		public static extern MvStatus MV_SetTime(ref SystemTime time);

		[DllImport("AstdOnlineDev_1410Lib", CallingConvention=CallingConvention.Cdecl)]
		public static extern MvStatus MV_Ping();

		[DllImport("AstdOnlineDev_1410Lib", CallingConvention=CallingConvention.Cdecl)]
		public static extern MvStatus MV_GetCurTime(out SDateTime time);

		[DllImport("AstdOnlineDev_1410Lib", CallingConvention=CallingConvention.Cdecl)]
		public static extern MvStatus MV_Start(SystemIdForSeance AggregateID);

		[DllImport("AstdOnlineDev_1410Lib", CallingConvention=CallingConvention.Cdecl)]
		public static extern MvStatus MV_Stop();

		/// <summary>
		/// TcpDriver calls this once with a null buffer to learn the size and again with a
		/// caller-supplied buffer of that size.
		/// </summary>
		[DllImport("AstdOnlineDev_1410Lib", CallingConvention=CallingConvention.Cdecl)]
		public static extern MvStatus MV_GetInspection(UInt32 maskV, UInt32 мaskT, [Out, MarshalAs(UnmanagedType.LPArray, SizeParamIndex=3)]byte [] buffer, ref UInt32 bufferSize);

		[DllImport("AstdOnlineDev_1410Lib", CallingConvention=CallingConvention.Cdecl)]
		public static extern MvStatus MV_GetNumberOfSessions(out UInt32 numSeances);

		[DllImport("AstdOnlineDev_1410Lib", CallingConvention=CallingConvention.Cdecl)]
		public static extern MvStatus MV_GetSessionList([Out, MarshalAs(UnmanagedType.LPArray, SizeParamIndex=1)]byte [] buffer, ref UInt32 pdwBytes);

		/// <summary>
		/// Session handles are raw pointers, so this declaration and the two custom-file functions
		/// below need an unsafe context; MV_GetCustomFile takes the file name as a plain byte
		/// array.
		/// </summary>
		[DllImport("AstdOnlineDev_1410Lib", CallingConvention=CallingConvention.Cdecl)]
		public static unsafe extern MvStatus MV_GetSessionInfo(void *SID, [Out, MarshalAs(UnmanagedType.LPArray, SizeParamIndex=2)]byte [] buffer, ref UInt32 bufferSize);

		[DllImport("AstdOnlineDev_1410Lib", CallingConvention=CallingConvention.Cdecl)]
		public static unsafe extern MvStatus MV_GetCustomList(void *session, UInt32 filetype, [Out, MarshalAs(UnmanagedType.LPArray, SizeParamIndex=3)]byte [] pBuffer, ref UInt32 sz);

		[DllImport("AstdOnlineDev_1410Lib", CallingConvention=CallingConvention.Cdecl)]
		public static extern MvStatus MV_DelSession(ref SeanceID SID);

		[DllImport("AstdOnlineDev_1410Lib", CallingConvention=CallingConvention.Cdecl)]
		public static extern MvStatus MV_GetFsState(ref SFsState state);

		[DllImport("AstdOnlineDev_1410Lib", CallingConvention=CallingConvention.Cdecl)]
		public static unsafe extern MvStatus MV_GetCustomFile(void* session, byte[] fileName, int filetype, [Out, MarshalAs(UnmanagedType.LPArray, SizeParamIndex=4)]byte[] pBuffer, ref UInt32 sz);

		#endregion
	}
}
