/*
 * Describes a signal's dictionary properties through a dual, non-extensible interface. It offers a
 * description object, a read-only signal type, a unit-type enum object and a user-data slot, with
 * the signal-specific members at ids 4021 to 4023.
 */
namespace SysaBex
{
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;


    /// <summary>
    /// Dual interface described by the type library; it inherits from IJalvenoDict_StructProp, so
    /// both declare Description under the same dispatch id.
    /// </summary>
    [ComImport, TypeLibType((short) 4288), Guid("0605BDEA-CE5B-42F9-9588-4C25B26C531A")]
    public interface IJalvenoDict_SignalProp : IJalvenoDict_StructProp
    {
        /// <summary>
        /// Redeclared first so that its vtable slot lines up with the base interface's, ahead of
        /// the signal-specific properties that follow.
        /// </summary>
        [DispId(4001)]
        IJalvenoDict_Description Description { [MethodImpl(MethodImplOptions.InternalCall), DispId(4001)] [return: MarshalAs(UnmanagedType.Interface)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(4001)] [param: In, MarshalAs(UnmanagedType.Interface)] set; }
        [DispId(4021)]
        int SignalType { [MethodImpl(MethodImplOptions.InternalCall), DispId(4021)] get; }
        /// <summary>
        /// Gets and sets an IEN_UNIT_TYPES object rather than a number, so the numeric unit is read
        /// through that object's OLE_GetValue.
        /// </summary>
        [DispId(4022)]
        IEN_UNIT_TYPES UnitType { [MethodImpl(MethodImplOptions.InternalCall), DispId(4022)] [return: MarshalAs(UnmanagedType.Interface)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(4022)] [param: In, MarshalAs(UnmanagedType.Interface)] set; }
        /// <summary>
        /// Marshaled as IDispatch in both directions, so it surfaces as a plain object that callers
        /// reach by late binding.
        /// </summary>
        [DispId(4023)]
        object UserData { [MethodImpl(MethodImplOptions.InternalCall), DispId(4023)] [return: MarshalAs(UnmanagedType.IDispatch)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(4023)] [param: In, MarshalAs(UnmanagedType.IDispatch)] set; }
    }
}
