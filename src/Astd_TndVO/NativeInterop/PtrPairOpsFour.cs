/*
 * Wraps one pointer operation for PtrPairOpsFour. CopyInto passes both pointers straight to
 * Module1.uvw, which does all the work.
 */
using System.Windows.Forms;
using System.Runtime.CompilerServices;

using Microsoft.VisualC;
using CTndDO;
using a;
using Itm;

namespace NativeInterop
{
    internal unsafe struct PtrPairOpsFour
    {
        [SpecialName]
        public static void CopyInto(PtrPairOpsFour* b, PtrPairOpsFour* c)
        {
            Module1.uvw(b, c);
        }
    }
}
