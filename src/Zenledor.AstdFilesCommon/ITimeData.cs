using System;
using System.Runtime.InteropServices;

namespace Zenledor.AstdFilesCommon
{
	[Guid("8599D497-FDBD-4fc6-A3B4-70BB5DF70CA2")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	[ComVisible(true)]
	public interface ITimeData
	{
		/// <summary>
		/// The first and last times bound the time range the data covers.
		/// </summary>
		DateTime FirstTime {get;}
		DateTime LastTime {get;}
	}
}
