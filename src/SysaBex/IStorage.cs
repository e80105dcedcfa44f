namespace SysaBex
{
    using System.Runtime.InteropServices;


    /// <summary>
    /// Standard COM structured storage as the type library names it for ITrackVO_Storage. The
    /// storages are only passed through to the component, so no member is declared here; members
    /// added later must follow the native vtable order.
    /// </summary>
    [ComImport, Guid("0000000B-0000-0000-C000-000000000046"), InterfaceType((short) 1)]
    public interface IStorage
    {
    }
}
