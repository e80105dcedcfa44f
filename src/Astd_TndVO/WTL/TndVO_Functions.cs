/*
 * Four-byte structs used only through pointers. Their static helpers pass the pointers on:
 * ResetPointer calls Module1.ReleaseDeviceContext, and CopyFrom and Destroy call Module1.lqb and
 * Module1.lqe.
 */
using System.Runtime.InteropServices;

namespace WTL
{
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    internal struct NativeBlock
    {
        public static unsafe void ResetPointer(NativeBlock* block)
        {
            Module1.ReleaseDeviceContext(block);
        }
    }
}

namespace ATL
{
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    internal struct NativeCopyHelper
    {
        public static unsafe void CopyFrom(NativeCopyHelper* target, NativeCopyHelper* source)
        {
            Module1.lqb(target, source);
        }

        public static unsafe void Destroy(NativeCopyHelper* target)
        {
            Module1.lqe(target);
        }
    }
}
