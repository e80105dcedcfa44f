/*
 * Checks that masking a TrendData value style with ValueVisibilities.Mask keeps only the
 * visibility bits. The low bits 3 and 5 are dropped, and a style with no visibility bits reads as
 * Absent.
 */
using Xunit;
using Zenledor.Astd_TndDO;

namespace Zenledor.Tests
{
	public class AstdTndDOTests
	{
		[Fact]
		public void TrendDataValueStyleCarriesItsVisibilityInTheTopTwoBits()
		{
			TrendData data = new TrendData();
			data.ValueStyles = new uint[] { (uint)ValueVisibilities.Part | 3u, 5u };

			Assert.Equal(ValueVisibilities.Part, (ValueVisibilities)(data.ValueStyles[0] & (uint)ValueVisibilities.Mask));
			Assert.Equal(ValueVisibilities.Absent, (ValueVisibilities)(data.ValueStyles[1] & (uint)ValueVisibilities.Mask));
		}
	}
}
