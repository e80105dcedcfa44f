// Stand-in for the Windows Script engines' parse interface (IActiveScriptParse32 of activscp.idl,
// Windows SDK), which ScriptHost's own IDL conversion (ActivScpIdl in Zenledor.VDEScripting)
// lacks. Declared as the engine's COM interface in its vtable order; it works only where the
// engines are registered.
using System;
using System.Runtime.InteropServices;
using EXCEPINFO = System.Runtime.InteropServices.ComTypes.EXCEPINFO;

namespace Zenledor.VDEScripting.ActivScpIdl
{
	[ComImport, Guid("BB1A2AE2-A4F9-11CF-8F20-00805F2CD064"),
	InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	public interface IActiveScriptParse32
	{
		void InitNew();

		// Not called; it holds its slot of the vtable between InitNew and ParseScriptText.
		void AddScriptlet(
			[In, MarshalAs(UnmanagedType.LPWStr)] string pstrDefaultName,
			[In, MarshalAs(UnmanagedType.LPWStr)] string pstrCode,
			[In, MarshalAs(UnmanagedType.LPWStr)] string pstrItemName,
			[In, MarshalAs(UnmanagedType.LPWStr)] string pstrSubItemName,
			[In, MarshalAs(UnmanagedType.LPWStr)] string pstrEventName,
			[In, MarshalAs(UnmanagedType.LPWStr)] string pstrDelimiter,
			[In] uint dwSourceContextCookie,
			[In] uint ulStartingLineNumber,
			[In] uint dwFlags,
			[MarshalAs(UnmanagedType.BStr)] out string pbstrName,
			out EXCEPINFO pexcepinfo);

		void ParseScriptText(
			[In, MarshalAs(UnmanagedType.LPWStr)] string pstrCode,
			[In, MarshalAs(UnmanagedType.LPWStr)] string pstrItemName,
			[In, MarshalAs(UnmanagedType.IUnknown)] object punkContext,
			[In, MarshalAs(UnmanagedType.LPWStr)] string pstrDelimiter,
			[In] uint dwSourceContextCookie,
			[In] uint ulStartingLineNumber,
			[In] uint dwFlags,
			IntPtr pvarResult,
			out EXCEPINFO pexcepinfo);
	}
}
