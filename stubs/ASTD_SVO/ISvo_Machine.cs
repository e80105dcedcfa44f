// Stand-in for the signal and spectrum view ActiveX type library (ASTD_SVO), whose interop
// assembly is not here: only the members the callers use.
namespace ASTD_SVO
{
	/// <summary>
	/// A machine in the view, with the codes and prefixes of the places it belongs to.
	/// </summary>
	public interface ISvo_Machine
	{
		IAstdDict_MachineProp settings { get; }
		ISvo_ElementArray Elements { get; }
		uint MachineCode { get; set; }
		string MachinePrefix { get; set; }
		uint ShopCode { get; set; }
		string ShopName { get; set; }
		string ShopPrefix { get; set; }
		uint StationCode { get; set; }
		string StationPrefix { get; set; }
		uint PlantCode { get; set; }
		string PlantPrefix { get; set; }
	}
}
