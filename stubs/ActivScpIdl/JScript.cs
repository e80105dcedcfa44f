// Stand-in for the Windows JScript engine (jscript.dll, a COM class of Windows), which is not
// here: the class declared by its CLSID. Creating it asks COM for the engine, so it runs only
// where Windows Script is installed; elsewhere creation fails.
using System.Runtime.InteropServices;

namespace Zenledor.VDEScripting.ActivScpIdl
{
	[ComImport, Guid("F414C260-6AC0-11CF-B6D1-00AA00BBBB58")]
	public class JScript
	{
	}
}
