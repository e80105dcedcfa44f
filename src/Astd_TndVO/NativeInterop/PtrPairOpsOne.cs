/*
 * Wraps one pointer operation for PtrPairOpsOne. AssignFrom forwards both pointers unchanged to
 * Module1.WrapHintList and does not check them itself.
 */
using System.Windows.Forms;
using System.Runtime.CompilerServices;

using Microsoft.VisualC;
using CTndDO;
using a;
using Itm;

namespace NativeInterop
{
    internal unsafe struct PtrPairOpsOne
    {
        [SpecialName]
        public static void AssignFrom(PtrPairOpsOne* b, PtrPairOpsOne* c)
        {
            Module1.WrapHintList(b, c);
        }
    }
}
