// Stand-in for the signal and spectrum view ActiveX type library (ASTD_SVO), whose interop
// assembly is not here: only the members the callers use.
using System;

namespace ASTD_SVO
{
	/// <summary>
	/// Attributes of a loaded signal: the id the caller gives it and the time it was measured.
	/// </summary>
	public interface IAstdDict_DataAttributes
	{
		int DataId { get; set; }
		DateTime DataTime { get; set; }
	}
}
