// Stand-in for the signal and spectrum view ActiveX type library (ASTD_SVO), whose interop
// assembly is not here: only the members the callers use.
using System;

namespace ASTD_SVO
{
	public class AstdDict_DataAttributesClass : IAstdDict_DataAttributes
	{
		public int DataId { get; set; }
		public DateTime DataTime { get; set; }
	}
}
