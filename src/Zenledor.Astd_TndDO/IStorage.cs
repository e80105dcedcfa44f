using System.Runtime.InteropServices;
using System.Security;

namespace Zenledor.Astd_TndDO
{
    /// <summary>
    /// COM interop for the standard structured storage the view properties are saved to and
    /// loaded from. No member is called through this declaration, so none is declared; members
    /// added later must follow the native vtable order.
    /// </summary>
    [ComImport]
    [Guid("0000000B-0000-0000-C000-000000000046")]
    [SuppressUnmanagedCodeSecurity]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IStorage
    {
    } //IStorage
}
