// Part of the stand-ins for the maker's COM libraries whose interop assemblies are missing
// (stubs/ASTD_SVO, stubs/ASTD_OVOLib, stubs/ASTD_TrendsView): the base of the objects they hand out.
using System;
using System.Runtime.InteropServices;

namespace Stubs
{
	/// <summary>
	/// A COM class with no CLSID behind it. Classes derived from it are COM objects, as the coclasses
	/// of an interop assembly are, so Marshal.ReleaseComObject takes them; their members run in
	/// managed code. Each derived class that is created registers NewIdentity from its static
	/// constructor (ExtensibleClassFactory keeps a registration per class), which stands for the
	/// native object that CoCreateInstance would have made. Under Mono the first such object made
	/// in a process prints that this class's runtime constructor is not found; nothing follows from it.
	/// </summary>
	[ComImport, Guid("187a5d93-4cce-443f-ab99-a9fa9382852f")]
	public class ComCoclass
	{
	}

	public abstract class ComObject : ComCoclass
	{
		/// <summary>
		/// An unmanaged identity of its own for each object.
		/// </summary>
		public static IntPtr NewIdentity(IntPtr outer)
		{
			return Marshal.GetIUnknownForObject(new object());
		}
	}
}
