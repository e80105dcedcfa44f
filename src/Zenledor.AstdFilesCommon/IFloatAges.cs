using System;
using System.Runtime.InteropServices;

namespace Zenledor.AstdFilesCommon
{
	[Guid("E666C2D5-EB68-45a1-871A-4D154DA73686")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	[ComVisible(true)]
	public interface IFloatAges
	{
		/// <summary>
		/// A float range pair; IIntAges is the same for 16-bit values.
		/// </summary>
		float MinFloat
		{
			get;
			set;
		}

		float MaxFloat
		{
			get;
			set;
		}
	}
}
