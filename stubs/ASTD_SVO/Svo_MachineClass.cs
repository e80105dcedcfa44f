// Stand-in for the signal and spectrum view ActiveX type library (ASTD_SVO), whose interop
// assembly is not here: only the members the callers use.
namespace ASTD_SVO
{
	public class Svo_MachineClass : Stubs.ComObject, ISvo_Machine
	{
		static Svo_MachineClass()
		{
			System.Runtime.InteropServices.ExtensibleClassFactory.RegisterObjectCreationCallback(Stubs.ComObject.NewIdentity);
		}

		private readonly AstdDict_MachinePropClass m_Settings = new AstdDict_MachinePropClass();
		private readonly Svo_ElementArrayClass m_Elements = new Svo_ElementArrayClass();

		public IAstdDict_MachineProp settings
		{
			get { return m_Settings; }
		}

		public ISvo_ElementArray Elements
		{
			get { return m_Elements; }
		}

		public uint MachineCode { get; set; }
		public string MachinePrefix { get; set; }
		public uint ShopCode { get; set; }
		public string ShopName { get; set; }
		public string ShopPrefix { get; set; }
		public uint StationCode { get; set; }
		public string StationPrefix { get; set; }
		public uint PlantCode { get; set; }
		public string PlantPrefix { get; set; }
	}
}
