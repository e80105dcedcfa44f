// Stand-in for the machine editor ActiveX type library (Jalveno_MachineEditorLib), whose interop
// assembly is not here: only the members the callers use.
namespace Jalveno_MachineEditorLib
{
	public class ElementClass : IElement
	{
		private readonly PointArrayClass m_Points = new PointArrayClass();

		public IPointArray GetPoints()
		{
			return m_Points;
		}
	}
}
