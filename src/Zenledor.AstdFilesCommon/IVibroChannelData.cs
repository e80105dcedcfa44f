using System;
using System.Runtime.InteropServices;
using Zenledor.DomainObjects;

namespace Zenledor.AstdFilesCommon
{
	/// <summary>
	/// One vibration channel of a point: its signal and its channel properties.
	/// </summary>
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	[ComVisible(true)]
	public interface IVibroChannelData
	{
		ISignal Signal {get;}
		ChannelProperties Properties {get; set;}
	}
}
