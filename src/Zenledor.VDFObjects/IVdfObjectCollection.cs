/*
 * Read-only COM collection contract: DispId 0 makes the indexer the default member, and DispId -4
 * exposes GetEnumerator for For Each enumeration.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;

namespace Zenledor.VDFObjects
{
	/// <summary>
	/// Summary description for IVdfObjectCollection
	/// </summary>
	[Guid("2B43522D-96BD-4658-A718-421C83C2C657")]
	public interface IVdfObjectCollection
	{
		[DispId(1)]
		int Count { get; }
		[DispId(0)]
		object this[object vIndex] { get; }
		[DispId(-4)]
		IEnumerator GetEnumerator();
	}
}
