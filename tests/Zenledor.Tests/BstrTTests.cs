using Xunit;

namespace Zenledor.Tests
{
	// _bstr_t, the COM string handle of the mixed-mode trend view. It holds a 32-bit
	// address, so only the null-handle paths can run in a 64-bit process.
	public unsafe class BstrTTests
	{
		[Fact]
		public void CopyAndFreeOfANullHandleLeaveANullHandle()
		{
			_bstr_t source = default(_bstr_t);
			_bstr_t target = default(_bstr_t);
			*(int*)&target = 1234;

			_bstr_t.Copy(&target, &source);
			Assert.Equal(0, *(int*)&target);

			_bstr_t.Free(&target);
			_bstr_t.Free(&target);
			Assert.Equal(0, *(int*)&target);
		}
	}
}
