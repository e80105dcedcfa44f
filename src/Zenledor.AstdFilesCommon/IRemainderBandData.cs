using System;
using System.Runtime.InteropServices;
using Zenledor.DomainObjects;

namespace Zenledor.AstdFilesCommon
{
	[Guid("6CFC3664-7AF2-4A8C-AB79-715C5B957B38")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	[ComVisible(true)]
	public interface IRemainderBandData : IBandData
	{
		IRelativeBandProperties[] Bands
		{get;}
		/// <summary>
		/// Creates a new entry and adds it to Bands, then returns it so the caller can fill it in.
		/// </summary>
		IRelativeBandProperties AddNewRelBandProperties();
	}
}
