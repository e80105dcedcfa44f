using Xunit;
using Zenledor.Astd_TndDO;
using Zenledor.DomainObjects;
using Zenledor.VDEaxTndVO;

namespace Zenledor.Tests
{
	// Part 042: needs 050 (and so 008-013) in the build before it compiles.
	public class TrendViewerWorkerTndTests
	{
		private abstract class Worker : TrendViewerWorkerBase
		{
			protected Worker() : base(null) { }
			public static bool Regions(IContinueTrendHeader header, ParamRegionProperties region) { return SetParamRegions(header, region); }
		}

		[Fact]
		public void SetParamRegionsMarksOnlyThePresentThresholdsOfTheTrendHeader()
		{
			ContinueTrendHeader header = new ContinueTrendHeader();
			header.ThresholdPresent = TrendsThresholdFields.LowAlarmLevel;
			ParamRegionProperties region = new ParamRegionProperties();
			region.HaveHighWarningLevel = true;
			region.HighWarningLevel = 4.5f;

			Assert.True(Worker.Regions(header, region));

			Assert.Equal(TrendsThresholdFields.HighWarningLevel, header.ThresholdPresent);
			Assert.Equal(4.5f, header.HighWarningLevel);
		}

		[Fact]
		public void SetParamRegionsWithoutRegionClearsTheThresholdsAndReportsIt()
		{
			ContinueTrendHeader header = new ContinueTrendHeader();
			header.ThresholdPresent = TrendsThresholdFields.HighAlarmLevel;

			Assert.False(Worker.Regions(header, null));
			Assert.Equal(TrendsThresholdFields.None, header.ThresholdPresent);
		}
	}
}
