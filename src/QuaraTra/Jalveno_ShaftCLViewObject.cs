#pragma warning disable 1591

namespace QuaraTra
{
    using System.Runtime.InteropServices;
    
    
    /// <summary>
    /// Coclass interface of the viewer: its default interface with the source events, and the
    /// class that 'new' creates. The Guid is that of the default interface.
    /// </summary>
    [ComImport()]
    [Guid("273D1ABB-3497-4A92-97AF-0EAB5125228E")]
    [CoClass(typeof(Jalveno_ShaftCLViewObjectClass))]
    public interface Jalveno_ShaftCLViewObject : IJalveno_ShaftCLViewObject, IJalveno_ShaftCLViewObjectEvents_Event
    {
    }
}
