// Stand-in for the Windows VBScript engine (vbscript.dll, a COM class of Windows), which is not
// here: the class declared by its CLSID. Creating it asks COM for the engine, so it runs only
// where Windows Script is installed; elsewhere creation fails.
using System.Runtime.InteropServices;

namespace Zenledor.VDEScripting.ActivScpIdl
{
	[ComImport, Guid("B54F3741-5B07-11CF-A4B0-00AA004A55E8")]
	public class VBScript
	{
	}
}
