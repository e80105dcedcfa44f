/*
 * Extends the integer scalar with a BSTR description. Ids 1 and 2 repeat IOLEIntScalar's value
 * accessors to keep their slots, and ids 3 and 4 get or set the text; IEN_UNIT_TYPES and
 * IEN_VALUE_TYPE redeclare all four.
 */
namespace SysaBex
{
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;


    [ComImport, Guid("0FC4CB15-6DC6-4FBF-BA9F-083DDC517F1F"), TypeLibType((short) 4160)]
    public interface IOLEIntEnum : IOLEIntScalar
    {
        [MethodImpl(MethodImplOptions.InternalCall), DispId(1)]
        void OLE_SetValue([In] uint value);
        [DispId(2), MethodImpl(MethodImplOptions.InternalCall)]
        uint OLE_GetValue();
        [DispId(3), MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.BStr)]
        string OLE_GetDescription();
        [DispId(4), MethodImpl(MethodImplOptions.InternalCall)]
        void OLE_SetDescription([In, MarshalAs(UnmanagedType.BStr)] string value);
    }
}
