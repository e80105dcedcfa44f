// Stand-in for the machine editor ActiveX type library (Jalveno_MachineEditorLib), whose interop
// assembly is not here: only the members the callers use.
namespace Jalveno_MachineEditorLib
{
	public interface IElementArray
	{
		IElement Add();
		IElement GetAt(int index);
		int GetSize();
		void DeleteAt(int index);
	}
}
