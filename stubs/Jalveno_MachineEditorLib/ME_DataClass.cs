// Stand-in for the machine editor ActiveX type library (Jalveno_MachineEditorLib), whose interop
// assembly is not here: only the members the callers use.
namespace Jalveno_MachineEditorLib
{
	/// <summary>
	/// Keeps one element array, returned on every call.
	/// </summary>
	public class ME_DataClass : IME_Data
	{
		private readonly ElementArrayClass m_Elements = new ElementArrayClass();

		public IElementArray GetElementsArray()
		{
			return m_Elements;
		}
	}
}
