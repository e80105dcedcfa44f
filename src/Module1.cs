using System;
using System.Runtime.InteropServices;
using System.Threading;

// The functions of the mixed-mode module that _bstr_t calls and whose native bodies are not in the
// tree: the Win32 interlocked counters, the C++ operator delete, and _bstr_t::Data_t::Release of
// comutil.h. A Data_t block holds the BSTR at offset 0, the narrow copy at 4 and the count at 8.
internal partial class Module1
{
	internal static unsafe int InterlockedIncrement(int* addend)
	{
		return Interlocked.Increment(ref *addend);
	}

	internal static unsafe int InterlockedDecrement(int* addend)
	{
		return Interlocked.Decrement(ref *addend);
	}

	internal static unsafe void delete(void* ptr)
	{
		if (ptr != null)
		{
			Marshal.FreeHGlobal((IntPtr)ptr);
		}
	}

	/// <summary>
	/// Drops one reference to the Data_t block; the last one frees its BSTR, its narrow copy and
	/// the block, and the count left is returned.
	/// </summary>
	internal static unsafe uint ReleaseBstrData(uint data)
	{
		uint cRef = (uint)InterlockedDecrement((int*)(data + 8u));
		if (cRef == 0u)
		{
			if (*(int*)data != 0)
			{
				Marshal.FreeBSTR((IntPtr)(*(int*)data));
			}
			delete((void*)(*(int*)(data + 4u)));
			delete((void*)data);
		}
		return cRef;
	}
}
