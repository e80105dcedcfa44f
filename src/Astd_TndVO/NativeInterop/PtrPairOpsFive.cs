/*
 * Wraps one pointer operation for PtrPairOpsFive. MoveInto hands both pointers unchanged to
 * Module1.wcz and does not check either for null.
 */
using System.Windows.Forms;
using System.Runtime.CompilerServices;

using Microsoft.VisualC;
using CTndDO;
using a;
using Itm;

namespace NativeInterop
{
    internal unsafe struct PtrPairOpsFive
    {
        [SpecialName]
        public static void MoveInto(PtrPairOpsFive* c, PtrPairOpsFive* e)
        {
            Module1.wcz(c, e);
        }
    }
}
