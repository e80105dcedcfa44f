/*
 * Types a dual, non-extensible enum value for value types, holding a uint and a BSTR description.
 * Like IEN_UNIT_TYPES, it redeclares IOLEIntEnum's four members in order and with matching ids, so
 * the early-bound slots line up with the native object.
 */
namespace SysaBex
{
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;


    [ComImport, Guid("C9C3E8F0-9BCD-41D3-B2D1-8FCAB39EC047"), TypeLibType((short) 4288)]
    public interface IEN_VALUE_TYPE : IOLEIntEnum
    {
        [DispId(1), MethodImpl(MethodImplOptions.InternalCall)]
        void OLE_SetValue([In] uint value);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(2)]
        uint OLE_GetValue();
        [MethodImpl(MethodImplOptions.InternalCall), DispId(3)] [return: MarshalAs(UnmanagedType.BStr)]
        string OLE_GetDescription();
        [MethodImpl(MethodImplOptions.InternalCall), DispId(4)]
        void OLE_SetDescription([In, MarshalAs(UnmanagedType.BStr)] string value);
    }
}
