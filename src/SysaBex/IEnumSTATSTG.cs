/*
 * Maps the standard storage-element enumerator over IUnknown, so member order must match the
 * native vtable. RemoteNext asks for up to celt entries and reports in pceltFetched how many came
 * back; Skip, Reset and Clone advance, rewind or duplicate the enumeration.
 */
namespace SysaBex
{
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;


    [ComImport, Guid("0000000D-0000-0000-C000-000000000046"), InterfaceType((short) 1)]
    public interface IEnumSTATSTG
    {
        [MethodImpl(MethodImplOptions.InternalCall)]
        void RemoteNext([In] uint celt, out tagSTATSTG rgelt, out uint pceltFetched);
        [MethodImpl(MethodImplOptions.InternalCall)]
        void Skip([In] uint celt);
        [MethodImpl(MethodImplOptions.InternalCall)]
        void Reset();
        [MethodImpl(MethodImplOptions.InternalCall)]
        void Clone([MarshalAs(UnmanagedType.Interface)] out IEnumSTATSTG ppenum);
    }
}
