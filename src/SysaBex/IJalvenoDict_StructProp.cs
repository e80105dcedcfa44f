/*
 * Base dual, non-extensible interface for dictionary structure properties, exposing one read-write
 * Description object at dispatch id 4001. IJalvenoDict_SignalProp repeats it at the same id and
 * slot.
 */
namespace SysaBex
{
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;


    [ComImport, TypeLibType((short) 4288), Guid("64B3DE2A-40A4-4DD4-8439-8D8434D996B0")]
    public interface IJalvenoDict_StructProp
    {
        [DispId(4001)]
        IJalvenoDict_Description Description { [MethodImpl(MethodImplOptions.InternalCall), DispId(4001)] [return: MarshalAs(UnmanagedType.Interface)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(4001)] [param: In, MarshalAs(UnmanagedType.Interface)] set; }
    }
}
