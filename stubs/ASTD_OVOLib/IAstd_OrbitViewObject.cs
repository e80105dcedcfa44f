// Stand-in for the orbit view ActiveX type library (ASTD_OVOLib), whose interop assembly is not
// here: only the members the callers use.
namespace ASTD_OVOLib
{
	/// <summary>
	/// The orbit view's own interface; each method hands out one of its parts.
	/// </summary>
	public interface IAstd_OrbitViewObject
	{
		IOrbitVO_Init Init();
		IOrbitVO_Config Configuration();
		IOrbitVO_Storage Storage();
		IOrbitVO_Data Data();
		void Show();
		void ShutDown();
	}
}
