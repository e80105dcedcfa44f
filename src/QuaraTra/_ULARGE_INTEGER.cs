/*
 * ULARGE_INTEGER as one 64-bit field, used for the size in tagSTATSTG.
 */
#pragma warning disable 1591

namespace QuaraTra
{
    using System.Runtime.InteropServices;
    
    
    [StructLayout(LayoutKind.Sequential, Pack = 8)]
    public struct _ULARGE_INTEGER
    {
        public ulong QuadPart;
    }
}
