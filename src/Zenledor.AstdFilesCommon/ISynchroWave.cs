using System;
using System.Runtime.InteropServices;
using Zenledor.DomainObjects;

namespace Zenledor.AstdFilesCommon
{
	/// <summary>
	/// Description of ISynchroWave.
	/// </summary>
	[Guid("90294B11-44B9-4E29-8C9C-B3C367C5C15E")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	[ComVisible(true)]
	public interface ISynchroWave
	{
		ushort TachoChannelNumber {get; set;}
        /// <summary>
        /// Read-only; the data object belongs to the wave.
        /// </summary>
        ISynchroWaveData Data { get; }
	}
}
