/*
 * Gives a fixed-size hint record two pointer entry points, each handing its work straight to a
 * Module1 routine.
 */
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using System.Drawing;

using Microsoft.VisualC;
using CTndDO;
using a;
using Itm;
using NativeInterop;

/// <summary>
/// Size = 20 reserves 20 bytes with no declared fields, so only Module1 reads or writes the
/// contents.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 20)]
internal unsafe struct THintInfo
{
    [SpecialName]
    public static void CopyFrom(THintInfo* b, THintInfo* c)
    {
        Module1.InitHintInfo(b, c);
    }

    [SpecialName]
    public static void Destroy(THintInfo* b)
    {
        Module1.ResetHintInfo(b);
    }
}
