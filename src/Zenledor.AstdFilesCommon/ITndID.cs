using System;
using System.Runtime.InteropServices;

namespace Zenledor.AstdFilesCommon
	{
	/// <summary>
	/// Description of ITndID.
	/// </summary>
	[Guid("8C38CC47-EB31-43af-A63F-D0C889A27795")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	[ComVisible(true)]
	public interface ITndID
		{
		Guid SliceID {get; set;}
		int MachineID {get; set;}
		/// <summary>
		/// MachineID is an integer and MachineUniqID is a Guid; both identify the machine.
		/// </summary>
		Guid MachineUniqID {get; set;}
		string MachineName {get; set;}
		uint MachineModelID {get; set;}
		string MachineModelName {get; set;}
		int DeviceID {get; set;}
		}
	}
