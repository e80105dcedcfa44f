using System;
using System.Runtime.InteropServices;

namespace Zenledor.AstdFilesCommon
{
	/// <summary>
	/// The marks of a tacho channel: their sample rate and their positions.
	/// </summary>
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	[ComVisible(true)]
	public interface ISynchroWaveData
	{
		uint Resolution {get; set;}
		uint[] Values {get; set;}
	}
}
