/*
 * Wraps one pointer operation for PtrPairOpsThree. MoveFrom forwards both pointers unchanged to
 * Module1.WrapCursorDataAllocator and does not check them itself.
 */
using System.Windows.Forms;
using System.Runtime.CompilerServices;

using Microsoft.VisualC;
using CTndDO;
using a;
using Itm;

namespace NativeInterop
{
    internal unsafe struct PtrPairOpsThree
    {
        [SpecialName]
        public static void MoveFrom(PtrPairOpsThree* b, PtrPairOpsThree* c)
        {
            Module1.WrapCursorDataAllocator(b, c);
        }
    }
}
