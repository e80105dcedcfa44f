#pragma warning disable 1591

namespace QuaraTra
{
    using System;
    using System.Runtime.InteropServices;
    
    
    /// <summary>
    /// STATSTG as this type library imports it, returned by IEnumSTATSTG. Pack 8 and the field
    /// order must match the native layout.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 8)]
    public struct tagSTATSTG
    {
        [MarshalAs(UnmanagedType.LPWStr)]
        public string pwcsName;
        public uint type;
        public _ULARGE_INTEGER cbSize;
        public _FILETIME mtime;
        public _FILETIME ctime;
        public _FILETIME atime;
        public uint grfMode;
        public uint grfLocksSupported;
        public Guid clsid;
        public uint grfStateBits;
        public uint reserved;
    }
}
