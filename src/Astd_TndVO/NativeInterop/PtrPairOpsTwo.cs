/*
 * Wraps one pointer operation for PtrPairOpsTwo. SwapWith passes both pointers straight to
 * Module1.WrapDiffAllocator, which does all the work.
 */
using System.Windows.Forms;
using System.Runtime.CompilerServices;

using Microsoft.VisualC;
using CTndDO;
using a;
using Itm;

namespace NativeInterop
{
    internal unsafe struct PtrPairOpsTwo
    {
        [SpecialName]
        public static void SwapWith(PtrPairOpsTwo* b, PtrPairOpsTwo* c)
        {
            Module1.WrapDiffAllocator(b, c);
        }
    }
}
