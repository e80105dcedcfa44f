using System;
using Xunit;
using Zenledor.ApfTrendView;

namespace Zenledor.Tests
{
	public class ApfTrendViewTests
	{
		[Fact]
		public void FamilyDataCloneCopiesTrendsSoTheViewCopyStaysApart()
		{
			IApftvTrend trend = new TrendImpl();
			trend.TimeArray = new DateTime[] { new DateTime(2020, 1, 1) };
			IApftvFamilyData family = new FamilyDataImpl();
			family.AddTrend(7, trend);

			IApftvFamilyData copy = (IApftvFamilyData)((ICloneable)family).Clone();
			trend.TimeArray[0] = new DateTime(2021, 1, 1);
			family.RemoveTrend(7);

			Assert.True(copy.ContainsTrend(7));
			Assert.Equal(new DateTime(2020, 1, 1), copy.GetTrend(7).TimeArray[0]);
			Assert.NotSame(trend, copy.GetTrend(7));
		}
	}
}
