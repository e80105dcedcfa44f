/*
 * COM-visible contract that clears, reads or writes a configuration held as one string.
 */
using System;
using System.Runtime.InteropServices;

namespace Zenledor.VDEConnectivity
{
	[ComVisible(true)]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	[Guid("00D1B0DA-7CE7-46C1-80F7-6F767E6EFFDF")]
	public interface IAstdDevConfiguration_DO
	{
		void Clear();
		void getData([Out] out string bstrData);
		void setData([In] string bstrData);
	}
}
