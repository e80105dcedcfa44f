// Stand-in for the orbit view ActiveX type library (ASTD_OVOLib), whose interop assembly is not
// here: only the members the callers use.
namespace ASTD_OVOLib
{
	/// <summary>
	/// An orbit view that draws nothing. Its Init, Configuration, Storage and Data parts are the
	/// one Astd_OrbitViewPartsClass made with it, which keeps its settings and orbits.
	/// </summary>
	public class Astd_OrbitViewObjectClass : IAstd_OrbitViewObject
	{
		private readonly Astd_OrbitViewPartsClass m_Parts = new Astd_OrbitViewPartsClass();

		public bool IsShown { get; private set; }
		public bool IsShutDown { get; private set; }

		public IOrbitVO_Init Init()
		{
			return m_Parts;
		}

		public IOrbitVO_Config Configuration()
		{
			return m_Parts;
		}

		public IOrbitVO_Storage Storage()
		{
			return m_Parts;
		}

		public IOrbitVO_Data Data()
		{
			return m_Parts;
		}

		public void Show()
		{
			IsShown = true;
		}

		public void ShutDown()
		{
			IsShutDown = true;
		}
	}
}
