// Stand-in for the trends view ActiveX type library (ASTD_TrendsView), whose interop assembly is
// not here: only the members the callers use.
namespace ASTD_TrendsView
{
	/// <summary>
	/// A trend: its header and its data (an IOLEData1_1_Array or IOLEData1_2_Array).
	/// </summary>
	public interface IOLETrend
	{
		TagHeader Header { get; set; }
		object Data { get; set; }
	}
}
