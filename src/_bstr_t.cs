/*
 * Handles a 4-byte pointer to shared string data: Copy shares the pointer and increments the count
 * at offset 8, while Free releases the data and zeroes the handle.
 */
using System.Runtime.CompilerServices;
using Microsoft.VisualC;
using System.Runtime.InteropServices;


[StructLayout(LayoutKind.Sequential, Size = 4), MiscellaneousBits(64), NativeCppClass, DebugInfoInPDB]
internal struct _bstr_t
{
	[SpecialName]
	public unsafe static void Copy(_bstr_t* p, _bstr_t* s)
	{
		int ptr;
		ptr = ((int*)s)[0];
		((int*)p)[0] = ptr;
		if (ptr == 0)
		{
			return;
		}
		Module1.InterlockedIncrement((int*)(ptr + 8));
	}

	[SpecialName]
	public unsafe static void Free(_bstr_t* p)
	{
		uint num;
		num = (uint)(((int*)p)[0]);
		if (num != 0u)
		{
			Module1.ReleaseBstrData(num);
			((int*)p)[0] = 0;
		}
	}
}
