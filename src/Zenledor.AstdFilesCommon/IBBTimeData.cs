using System;
using System.Runtime.InteropServices;

namespace Zenledor.AstdFilesCommon
{
	[Guid("46CBA941-5269-49be-BF9E-0E87658D7CBE")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	[ComVisible(true)]
	public interface IBBTimeData
	{
		/// <summary>
		/// Two separate 32-bit counters; their unit is defined by the implementation.
		/// </summary>
		uint MachineTime {get; set;}
		uint ModuleTime {get; set;}
	}
}
