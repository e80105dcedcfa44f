#pragma warning disable 1591

namespace QuaraTra
{
    using System.Runtime.InteropServices;
    
    
    /// <summary>
    /// Managed event face of the IJalveno_ShaftCLViewObjectEvents source interface. The runtime
    /// routes add and remove to IJalveno_ShaftCLViewObjectEvents_EventProvider, which advises one
    /// sink per handler on the connection point.
    /// </summary>
    [ComEventInterface(typeof(IJalveno_ShaftCLViewObjectEvents), typeof(IJalveno_ShaftCLViewObjectEvents_EventProvider))]
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    [ComVisible(false)]
    public interface IJalveno_ShaftCLViewObjectEvents_Event
    {
        event IJalveno_ShaftCLViewObjectEvents_OnCursorChangeEventHandler OnCursorChange;

        event IJalveno_ShaftCLViewObjectEvents_OnDataChangeEventHandler OnDataChange;

        event IJalveno_ShaftCLViewObjectEvents_OnUserPropChangeEventHandler OnUserPropChange;

        event IJalveno_ShaftCLViewObjectEvents_OnViewPropChangeEventHandler OnViewPropChange;

        event IJalveno_ShaftCLViewObjectEvents_OnModalStateChangeEventHandler OnModalStateChange;
    }
}
