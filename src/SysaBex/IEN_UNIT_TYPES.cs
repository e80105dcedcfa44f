/*
 * Types a dual, non-extensible enum value for unit types, made of an unsigned value and a BSTR
 * description. The four members repeat the IOLEIntEnum ones under the same dispatch ids, because
 * an imported interface does not take over its base interface's vtable slots.
 */
namespace SysaBex
{
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;


    [ComImport, Guid("1098C576-3EAA-4B57-80DA-3EAC96C81710"), TypeLibType((short) 4288)]
    public interface IEN_UNIT_TYPES : IOLEIntEnum
    {
        [MethodImpl(MethodImplOptions.InternalCall), DispId(1)]
        void OLE_SetValue([In] uint value);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(2)]
        uint OLE_GetValue();
        [MethodImpl(MethodImplOptions.InternalCall), DispId(3)] [return: MarshalAs(UnmanagedType.BStr)]
        string OLE_GetDescription();
        [MethodImpl(MethodImplOptions.InternalCall), DispId(4)]
        void OLE_SetDescription([In, MarshalAs(UnmanagedType.BStr)] string value);
    }
}
