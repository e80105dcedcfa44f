/*
 * Combinable bit flags; All (255) includes both Value and Name.
 */
using System;
using System.Windows.Forms;

using Microsoft.VisualC;
using CTndDO;
using a;
using Itm;
using NativeInterop;

[Flags]
internal enum TListBoxDrawPart : int
{
    Value = 1,
    Name = 2,
    All = 255,
}
