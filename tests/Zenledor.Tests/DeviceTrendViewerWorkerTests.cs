/*
 * Reaches the protected static CreateParameter and CreateUnit helpers of
 * DeviceTrendViewerWorkerBase through a nested subclass. The tests check that only the levels and
 * bounds marked present reach the trend view descriptors.
 */
using Xunit;
using Zenledor.DeviceTrendView;
using Zenledor.DomainObjects;
using Zenledor.VDECommon;
using Zenledor.VDEaxDTndVO;

namespace Zenledor.Tests
{
	public class DeviceTrendViewerWorkerTests
	{
		/// <summary>
		/// Abstract, so it is never created; it only exposes the protected helpers, passing null
		/// for CreateUnit's second argument.
		/// </summary>
		private abstract class Worker : DeviceTrendViewerWorkerBase
		{
			public static IDtvParameterDescriptor Parameter(ParameterProperties p, ParamRegionProperties r) { return CreateParameter(p, r); }
			public static IDtvUnitDescriptor Unit(UnitTypes u, UnitLimits l) { return CreateUnit(u, null, l); }
		}

		[Fact]
		public void CreateParameterHandsOnlyThePresentLevelsToTheTrendView()
		{
			ParameterProperties parameter = new ParameterProperties();
			parameter.Name = "RMS";
			ParamRegionProperties region = new ParamRegionProperties();
			region.HaveHighAlarmLevel = true;
			region.HighAlarmLevel = 11f;
			region.HaveLowWarningLevel = true;
			region.LowWarningLevel = 2f;

			IDtvParameterDescriptor descriptor = Worker.Parameter(parameter, region);

			Assert.Equal("RMS", descriptor.Name);
			Assert.Equal(DtvParameterRegions.HighAlarmLevel | DtvParameterRegions.LowWarningLevel, descriptor.Regions.ActiveRegions);
			Assert.Equal(11f, descriptor.Regions.AlarmLevelHigh);
			Assert.Equal(2f, descriptor.Regions.WarningLevelLow);
		}

		[Fact]
		public void CreateUnitFixesOnlyThePresentBoundsAndNamesAnUnknownUnitByItsCode()
		{
			UnitLimits limits = new UnitLimits();
			limits.m_highIsPresent = true;
			limits.m_high = 50f;

			// The code 7 has no known unit name, so the name is the code as text. Only the high
			// bound is present, so FixedMax is the only active limit.
			IDtvUnitDescriptor unit = Worker.Unit((UnitTypes)7, limits);

			Assert.Equal("7", unit.Name);
			Assert.Equal(DtvUnitDataRangeLimits.FixedMax, unit.DataRangeLimits.ActiveDataRangeLimits);
			Assert.Equal(50f, unit.DataRangeLimits.DataRangeMax);
		}
	}
}
