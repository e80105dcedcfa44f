// Stand-in for the orbit view ActiveX type library (ASTD_OVOLib), whose interop assembly is not
// here: only the members the callers use.
namespace ASTD_OVOLib
{
	/// <summary>
	/// The orbits shown: Load adds one, Remove removes them all.
	/// </summary>
	public interface IOrbitVO_Data
	{
		void Load(VO_DomainObjects.IAstdDict_Orbit2 pOrbit);
		void Remove();
	}
}
