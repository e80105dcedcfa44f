using System;
using System.Runtime.InteropServices;

namespace Zenledor.AstdFilesCommon
{
	[Guid("AF7A531D-395E-43c8-8CB3-D28C5EBC7927")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	[ComVisible(true)]
	public interface IIntAges
	{
		/// <summary>
		/// Unsigned 16-bit bounds, so a negative value cannot be stored.
		/// </summary>
		ushort MinInt
		{
			get;
			set;
		}

		ushort MaxInt
		{
			get;
			set;
		}
	}
}
