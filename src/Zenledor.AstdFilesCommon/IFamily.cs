using System;
using System.Runtime.InteropServices;
using Zenledor.DomainObjects;

namespace Zenledor.AstdFilesCommon
{
	/// <summary>
	/// Description of IFamily.
	/// </summary>
	[Guid("E08F1F97-C6D1-414e-A0BD-444F00EE0C6E")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	[ComVisible(true)]
	public interface IFamily
	{
		Family FamilyProperties { get; }
		Tag[] FamilyMembers { get; }
		/// <summary>
		/// Returns an array of the requested size; FamilyMembers is expected to show the new
		/// entries.
		/// </summary>
		Tag[] CreateFamilyMembers(uint size);
	}
}
