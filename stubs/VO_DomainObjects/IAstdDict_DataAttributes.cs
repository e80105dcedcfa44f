// Stand-in for the view objects' domain object type library (VO_DomainObjects), whose interop
// assembly is not here: only the members the callers use.
using System;

namespace VO_DomainObjects
{
	/// <summary>
	/// Attributes of measured data: the time it was measured.
	/// </summary>
	public interface IAstdDict_DataAttributes
	{
		DateTime DataTime { get; set; }
	}
}
