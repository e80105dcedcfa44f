/*
 * Wraps one pointer operation for PtrPairOpsSix. ExchangeWith passes both pointers straight to
 * Module1.wco, which does all the work.
 */
using System.Windows.Forms;
using System.Runtime.CompilerServices;

using Microsoft.VisualC;
using CTndDO;
using a;
using Itm;

namespace NativeInterop
{
    internal unsafe struct PtrPairOpsSix
    {
        [SpecialName]
        public static void ExchangeWith(PtrPairOpsSix* b, PtrPairOpsSix* c)
        {
            Module1.wco(b, c);
        }
    }
}
