using System;
using System.Runtime.InteropServices;
using Zenledor.DomainObjects;

namespace Zenledor.AstdFilesCommon
{
	[Guid("0BACEEA9-127B-4a3b-B765-847857C32B0F")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	[ComVisible(true)]
	public interface IRelativeBandProperties
	{
		/// <summary>
		/// These are the same two members as in IRelativeBandData, held without any measured value.
		/// </summary>
		ushort TachoChannelNumber {get; set;}
		RelBandProperties RelProperties {get; set;}
	}
}
