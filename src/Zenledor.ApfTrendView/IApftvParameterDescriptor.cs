/*
 * Contract for a named parameter with its own id, the uint id of a unit, and a read-only reference
 * to its warning and alarm levels.
 */
namespace Zenledor.ApfTrendView
{
	[System.Runtime.InteropServices.Guid("ED71C91A-9A4F-4a94-81D9-7ADCEACAA723")]
	[System.Runtime.InteropServices.ComVisible(true)]
	public interface IApftvParameterDescriptor
	{
		string Name{get; set;}
		uint ParameterId{get; set;}
		uint UnitId{get; set;}
		IApftvParameterRegions Regions{get;}
		
	}
}
