using System;
using System.Collections.Generic;
using Xunit;
using Zenledor.VDEConnectivity;
using Zenledor.VDEaxApfTndVO;

namespace Zenledor.Tests
{
	// VDEaxApfTndVO: needs VDEAppControllers (and so Astd3DataFiles) in the build before it
	// compiles. FastTrendsViewDAO and TrendCommon are internal (InternalsVisibleTo Zenledor.Tests).
	public class FastTrendsViewDAOTests
	{
		[Fact]
		public void FastTrendsArePackedPerIntervalKeepingOnlyTheBestValiditySamples()
		{
			DateTime begin = new DateTime(2020, 1, 1, 0, 0, 0, DateTimeKind.Utc);
			long t0 = begin.ToFileTimeUtc();
			const long second = 10000000L;
			ContinuousTrendRawDataDO raw = new ContinuousTrendRawDataDO();
			raw.Times = new long[] { t0 + second / 2, t0 + second, t0 + 5 * second / 2, t0 + 3 * second };
			raw.Values = new float[] { 1f, -3f, 5f, 2f };
			raw.Validities = new sbyte[] { TrendCommon.VALIDITY_VALID_POINT, TrendCommon.VALIDITY_VALID_POINT, TrendCommon.VALIDITY_VALID_POINT, TrendCommon.VALIDITY_DELETED };
			raw.States = new sbyte[] { 0, 1, 0, 3 };
			FastTrendsViewDAO dao = new FastTrendsViewDAO();
			dao.SetFastTrendsRawData(new Dictionary<uint, TrendRawDataBaseDO> { { 7u, raw } });

			// 4 s in 2 points: one point per 2 s interval.
			ContinuousTrendDataDO packed = (ContinuousTrendDataDO)dao.GetFastTrendsData(new uint[] { 7u }, begin, begin.AddSeconds(4), 2)[7u];

			Assert.Equal(new float[] { -3f, 5f }, packed.MinValues);
			Assert.Equal(new float[] { 1f, 5f }, packed.MaxValues);
			Assert.Equal(new float[] { 1f, 5f }, packed.FirstValues);
			Assert.Equal(new float[] { -3f, 5f }, packed.LastValues);
			// A point stands at the time of its largest absolute value; the deleted sample (2 at 3 s)
			// is outranked by the valid one and takes no part.
			Assert.Equal(new long[] { t0 + second, t0 + 5 * second / 2 }, packed.Times);
			Assert.Equal(new sbyte[] { 1, 0 }, packed.States);
		}
	}
}
