/*
 * Exposes a track view object through a dual, non-extensible interface. Its first seven methods
 * each return a facet interface for init, configuration, data, storage, view properties, user
 * properties and actions, and its last three show, hide or shut the object down. Early-bound calls
 * follow declaration order, while late-bound ones use dispatch ids 1 to 10.
 */
namespace SysaBex
{
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;


    [ComImport, TypeLibType((short) 4288), Guid("D49309D3-0C14-482E-BD18-E9D1A76071C1")]
    public interface IJalveno_TrackViewObject
    {
        /// <summary>
        /// Each accessor returns a COM interface pointer wrapped in a runtime callable wrapper.
        /// That wrapper keeps its native reference until it is released or collected.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(1)] [return: MarshalAs(UnmanagedType.Interface)]
        ITrackVO_Init Init();
        [MethodImpl(MethodImplOptions.InternalCall), DispId(2)] [return: MarshalAs(UnmanagedType.Interface)]
        ITrackVO_Config Configuration();
        [MethodImpl(MethodImplOptions.InternalCall), DispId(3)] [return: MarshalAs(UnmanagedType.Interface)]
        ITrackVO_Data Data();
        [MethodImpl(MethodImplOptions.InternalCall), DispId(4)] [return: MarshalAs(UnmanagedType.Interface)]
        ITrackVO_Storage Storage();
        [MethodImpl(MethodImplOptions.InternalCall), DispId(5)] [return: MarshalAs(UnmanagedType.Interface)]
        ITrackVO_ViewProp ViewProp();
        [MethodImpl(MethodImplOptions.InternalCall), DispId(6)] [return: MarshalAs(UnmanagedType.Interface)]
        ITrackVO_UserProp UserProp();
        [MethodImpl(MethodImplOptions.InternalCall), DispId(7)] [return: MarshalAs(UnmanagedType.Interface)]
        ITrackVO_Action Action();
        /// <summary>
        /// Show, Hide and ShutDown take no arguments and return nothing; a failing HRESULT from any
        /// of them is thrown as an exception.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(8)]
        void Show();
        [MethodImpl(MethodImplOptions.InternalCall), DispId(9)]
        void Hide();
        [MethodImpl(MethodImplOptions.InternalCall), DispId(10)]
        void ShutDown();
    }
}
