// Stand-in for the view objects' domain object type library (VO_DomainObjects), whose interop
// assembly is not here: only the members the callers use.
namespace VO_DomainObjects
{
	/// <summary>
	/// Keeps what is set on it; until Val is set it holds an empty array.
	/// </summary>
	public class CoAstdDict_SynhroWave_DataClass : CoAstdDict_SynhroWave_Data
	{
		public CoAstdDict_SynhroWave_DataClass()
		{
			Val = new VO_DataObjects.IntArrayClass();
		}

		public int TachoNum { get; set; }
		public int Resolution { get; set; }
		public IOLEIntArray Val { get; set; }
	}
}
