/*
 * Root dual interface for an unsigned integer value, with one setter and one getter at dispatch
 * ids 1 and 2, whose slots each derived enum interface keeps first.
 */
namespace SysaBex
{
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;


    [ComImport, TypeLibType((short) 4160), Guid("B3F82393-A603-4B8D-AA83-90F89A4A4ABD")]
    public interface IOLEIntScalar
    {
        [MethodImpl(MethodImplOptions.InternalCall), DispId(1)]
        void OLE_SetValue([In] uint value);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(2)]
        uint OLE_GetValue();
    }
}
