/*
 * Tests TrendPrognosis.CalcPrognosis, which fits a line over the trend points within a depth and
 * works in OLE Automation dates. Trend builds one point per day from a UTC start, stored as file
 * times, with equal minimum and maximum values. The last two arguments act as the short and long
 * depths in days, as the asserted fields show. A depth of 0 leaves that line unset.
 */
using System;
using Xunit;
using Zenledor.VDEAppControllers;
using Zenledor.VDEConnectivity;

namespace Zenledor.Tests
{
	public class TrendPrognosisTests
	{
		private static ContinuousTrendDataDO Trend(DateTime start, params float[] dailyValues)
		{
			ContinuousTrendDataDO trend = new ContinuousTrendDataDO();
			trend.Times = new long[dailyValues.Length];
			for (int i = 0; i < dailyValues.Length; i++)
			{
				trend.Times[i] = start.AddDays(i).ToFileTimeUtc();
			}
			// Minimum and maximum share one array, so the fit sees the same values whichever
			// series it reads.
			trend.MinValues = dailyValues;
			trend.MaxValues = dailyValues;
			return trend;
		}

		[Fact]
		public void LineIsFittedOverThePointsWithinTheDepth()
		{
			DateTime start = new DateTime(2024, 1, 1, 0, 0, 0, DateTimeKind.Utc);
			// Growth of 2 a day over the last three days; the first, older point lies outside a
			// depth of 2 days.
			ContinuousTrendDataDO trend = Trend(start, 100f, 2f, 4f, 6f);
			// The last point is day 3. Days 1 to 3 (2, 4, 6) lie within 2 days of it, and day 0
			// (100) does not, so it cannot bend the slope.
			double last = start.AddDays(3).ToOADate();

			TrendPrognosis.CalcPrognosis(new[] { trend }, start.ToOADate(), last, 2, 0);

			Assert.Equal(2.0, trend.Prognosis.ShortPrognosisA, 6);
			// A·last + B is the fitted value at the last point, 6.
			Assert.Equal(6.0, trend.Prognosis.ShortPrognosisA * last + trend.Prognosis.ShortPrognosisB, 4);
			Assert.Equal(last - 2, trend.Prognosis.ShortApproximBegin, 6);
			// The prognosis stays valid for half the depth past the last point: 2 / 2 = 1 day.
			Assert.Equal(last + 1, trend.Prognosis.ShortPrognosisValidTo, 6);
			Assert.Equal(0.0, trend.Prognosis.LongPrognosisA);
		}

		[Fact]
		public void SinglePointGivesAFlatLineValidForHalfTheDepth()
		{
			DateTime start = new DateTime(2024, 1, 1, 0, 0, 0, DateTimeKind.Utc);
			ContinuousTrendDataDO trend = Trend(start, 5f);

			// With long depth 8 and one point, the line is flat at 5 and valid for 8 / 2 = 4 days
			// past it.
			TrendPrognosis.CalcPrognosis(new[] { trend }, start.ToOADate(), start.ToOADate(), 0, 8);

			Assert.Equal(0.0, trend.Prognosis.LongPrognosisA);
			Assert.Equal(5.0, trend.Prognosis.LongPrognosisB);
			Assert.Equal(start.ToOADate() + 4, trend.Prognosis.LongPrognosisValidTo, 6);
		}
	}
}
