#pragma warning disable 1591

namespace QuaraTra
{
    using System.Runtime.InteropServices;
    
    
    /// <summary>
    /// A FILETIME: 100 ns ticks since 1601 UTC, split into two 32-bit halves.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 4)]
    public struct _FILETIME
    {
        public uint dwLowDateTime;
        public uint dwHighDateTime;
    }
}
