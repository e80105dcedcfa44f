#pragma warning disable 1591

namespace QuaraTra
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    
    
    /// <summary>
    /// The structured storage IStorage as this type library imports it. IShaftCLVO_Storage only
    /// passes it through as an interface pointer and no member of it is called from managed code,
    /// so none is declared; a member added later must follow the native vtable order.
    /// </summary>
    [ComImport()]
    [Guid("0000000B-0000-0000-C000-000000000046")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IStorage
    {
    }
}
