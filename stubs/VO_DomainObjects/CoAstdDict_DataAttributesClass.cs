// Stand-in for the view objects' domain object type library (VO_DomainObjects), whose interop
// assembly is not here: only the members the callers use.
using System;

namespace VO_DomainObjects
{
	public class CoAstdDict_DataAttributesClass : CoAstdDict_DataAttributes
	{
		public DateTime DataTime { get; set; }
	}
}
