/*
 * Tests the trend data path and the CSV export. A stub DAO feeds fixed trend objects through
 * GetTrendsData, and the test checks how times, validities and states become each point's value
 * style. A second test checks which reference table each kind of discrete tag picks. The last test
 * runs both CSV exporters on the same two parameters and reads their files at fixed line indexes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Xunit;
using Zenledor.Astd_TndDO;
using Zenledor.DomainObjects;
using Zenledor.TagConversionUtilsLib;
using Zenledor.VDEConnectivity;
using Zenledor.VDEFacade;
using Zenledor.VdeTndVOCommon;

namespace Zenledor.Tests
{
	public class VdeTndVOCommonTests
	{
		/// <summary>A DAO that hands back the data it was given.</summary>
		private sealed class GivenTrendsViewDAO : TrendsViewDAO
		{
			private readonly ICollection<TrendDataBaseDO> m_Data;

			public GivenTrendsViewDAO(ICollection<TrendDataBaseDO> data)
			{
				m_Data = data;
			}

			/// <summary>
			/// Ignores every argument, so the IDs, range and prognosis depths passed to
			/// GetTrendsData do not change what comes back.
			/// </summary>
			protected override ICollection<TrendDataBaseDO> ReadTrendData(uint[] trendIDs, double beginTime, double endTime, int pointCount, double shortPrognosisDepth, double longPrognosisDepth)
			{
				return m_Data;
			}
		}

		[Fact]
		public void TrendDataReachesTheViewWithTimesAndAValueStylePerPoint()
		{
			// A UTC kind with ToFileTimeUtc keeps the stored ticks free of the local offset; the
			// check below expects the second point back as 14:07:10.
			DateTime t0 = new DateTime(2024, 3, 5, 14, 7, 9, DateTimeKind.Utc);
			ContinuousTrendDataDO continuous = new ContinuousTrendDataDO();
			continuous.Times = new long[] { t0.ToFileTimeUtc(), t0.AddSeconds(1).ToFileTimeUtc(), t0.AddSeconds(2).ToFileTimeUtc() };
			// The three points are valid, low proximity and invalid, so each value-style case is
			// hit once; only the middle point has a non-none state.
			continuous.Validities = new sbyte[] { (sbyte)ValidityDataTypes.VDT_VALID, (sbyte)ValidityDataTypes.VDT_LOW_PROX, (sbyte)ValidityDataTypes.VDT_INVALID };
			continuous.States = new sbyte[] { (sbyte)EventStatusTypes.EST_NONE, (sbyte)EventStatusTypes.EST_RISING, (sbyte)EventStatusTypes.EST_NONE };
			continuous.FirstValues = new float[] { 1f, 2f, 3f };
			continuous.Prognosis.LongPrognosisA = 0.5;
			DiscreteTrendDataDO discrete = new DiscreteTrendDataDO();
			discrete.Times = new long[] { t0.ToFileTimeUtc() };
			discrete.Validities = new sbyte[] { (sbyte)ValidityDataTypes.VDT_LOW_PROX };
			discrete.FirstValues = new int[] { 4 };

			ITrendsViewDAO dao = new GivenTrendsViewDAO(new List<TrendDataBaseDO> { continuous, null, discrete });
			TrendsViewArgRange range = new TrendsViewArgRange();
			// Three IDs match the three entries; the null in the middle is expected to stay null
			// at index 1 rather than be dropped.
			ITrendData[] data = dao.GetTrendsData(new uint[] { 1, 2, 3 }, ref range, null, 0, 0);

			Assert.Equal(3, data.Length);
			Assert.Equal(new DateTime(2024, 3, 5, 14, 7, 10), ((DateTime[])data[0].Arguments)[1]);
			// A proximity validity is refined by the event state; the others keep their own style.
			Assert.Equal(new uint[] { 0x00000000, 0xc0000002, 0x80000004 }, data[0].ValueStyles);
			Assert.Equal(new float[] { 1f, 2f, 3f }, (float[])data[0].FirstValues);
			Assert.Equal(0.5, data[0].Prognosis.LongPrognosisA);
			Assert.Null(data[1]);
			// This low-proximity point has no States, and it gets 0xc0000001 where the rising
			// continuous point above got 0xc0000002.
			Assert.Equal(new uint[] { 0xc0000001 }, data[2].ValueStyles);
			Assert.Equal(new int[] { 4 }, (int[])data[2].FirstValues);
		}

		[Fact]
		public void DiscreteTrendTagsPickTheirReferenceTable()
		{
			// The regime and state machine tags and the vibro channel-validity tag each map to
			// their own table. A plain parameter value tag gets Undefined, and so does the
			// channel-validity ID on a tacho tag, so the tag kind counts as well as the ID.
			Assert.Equal(DiscreteTrendRefTableIDs.MachineRegime,
				TrendViewerCommon.GetRefTableID(TagConverter.MakeMachineIntTag(MachineTagIDs.tidMachineRegime, 0)));
			Assert.Equal(DiscreteTrendRefTableIDs.MachineState,
				TrendViewerCommon.GetRefTableID(TagConverter.MakeMachineIntTag(MachineTagIDs.tidMachineState, 0)));
			Assert.Equal(DiscreteTrendRefTableIDs.ChannelValidity,
				TrendViewerCommon.GetRefTableID(TagConverter.MakeVibroParameterIntTag(3, ParameterTagIDs.tidChannelValidity, 1, 0)));
			Assert.Equal(DiscreteTrendRefTableIDs.Undefined,
				TrendViewerCommon.GetRefTableID(TagConverter.MakeVibroParameterIntTag(3, ParameterTagIDs.tidParameterValue, 1, 0)));
			Assert.Equal(DiscreteTrendRefTableIDs.Undefined,
				TrendViewerCommon.GetRefTableID(TagConverter.MakeTachoParameterIntTag(3, ParameterTagIDs.tidChannelValidity)));
		}

		/// <summary>
		/// A tendency in mm/s (high alarm 7) followed by a discrete parameter of no unit: both
		/// exporters keep the tendency first, and its threshold and value sit in its own columns.
		/// </summary>
		[Fact]
		public void CsvExportsKeepATendencyBeforeADiscreteParameterOfSmallerUnitType()
		{
			PortDevCallbackTests.ContinueOnMissingStrings("Zenledor.VdeTndVOCommon");
			long time = new DateTime(2024, 3, 5, 14, 7, 9, DateTimeKind.Utc).ToFileTimeUtc();
			// Both series share one time and validity 0, so each export has one data row, holding
			// velocity 3 and regime 5.
			ContinuousTrendRawDataDO velocityData = new ContinuousTrendRawDataDO { Times = new[] { time }, Validities = new sbyte[] { 0 }, Values = new[] { 3f } };
			DiscreteTrendRawDataDO regimeData = new DiscreteTrendRawDataDO { Times = new[] { time }, Validities = new sbyte[] { 0 }, Values = new[] { 5 } };

			ContinuousTrendParamDO velocity = new ContinuousTrendParamDO();
			velocity.DIdentifier.ParameterId = Guid.NewGuid();
			velocity.ParamProps.Name = "Velocity";
			velocity.ParamProps.UnitType = UnitTypes.mm_s;
			velocity.ParamRegion.HaveHighAlarmLevel = true;
			velocity.ParamRegion.HighAlarmLevel = 7f;
			DiscreteTrendParamDO regime = new DiscreteTrendParamDO();
			regime.ParamProps.Name = "Regime";
			TrendViewerExportCSV normal = new TrendViewerExportCSV(null, new RefTable());
			normal.Init(new TrendViewerCommon.Family(), new List<TrendParamBaseDO> { velocity, regime },
				new Dictionary<DataIdentifierDO, TrendRawDataBaseDO> { { velocity.DIdentifier, velocityData }, { regime.DIdentifier, regimeData } });

			// The fast parameters share the same ParamProps and ParamRegion objects, so name, unit
			// and alarm match and one set of checks serves both exporters.
			ContinuousFastTrendParamDO fastVelocity = new ContinuousFastTrendParamDO { ParamProps = velocity.ParamProps, ParamRegion = velocity.ParamRegion };
			DiscreteFastTrendParamDO fastRegime = new DiscreteFastTrendParamDO { ParamProps = regime.ParamProps };
			FastTrendViewerExportCSV fast = new FastTrendViewerExportCSV(null, new RefTable());
			fast.Init(new TrendViewerCommon.Family(), new Dictionary<uint, FastTrendParamBaseDO> { { 1, fastVelocity }, { 2, fastRegime } },
				new Dictionary<uint, TrendRawDataBaseDO> { { 1, velocityData }, { 2, regimeData } });

			// Expected rows are built from the culture's list separator rather than a fixed comma.
			string separator = Thread.CurrentThread.CurrentCulture.TextInfo.ListSeparator;
			// A GUID in the name keeps concurrent runs from sharing a file.
			string csv = Path.Combine(Path.GetTempPath(), "Zenledor.Tests.export-" + Guid.NewGuid().ToString("N") + ".csv");
			try
			{
				// Each exporter writes the same path in turn, and its lines are read before the
				// next runs.
				foreach (Action<string> export in new Action<string>[] { f => normal.Export(f, 0), f => fast.Export(f, 0) })
				{
					export(csv);
					// Eight header pairs and a blank line, then names, four threshold rows, units, data.
					string[] lines = File.ReadAllLines(csv);
					// Four separators between the names mean the tendency spans four columns;
					// TrimEnd strips trailing empty columns.
					Assert.Equal("Velocity" + separator + separator + separator + separator + "Regime", lines[17].TrimEnd(separator[0]));
					// Index 17 holds names, 18 to 21 the threshold rows, 22 units and 23 data; the
					// fourth threshold row starts with "-" and has the high alarm 7 next.
					Assert.Equal(new[] { "-", "7" }, lines[21].Split(new[] { separator }, StringSplitOptions.None).Take(2));
					// Column 1 of the data row holds the velocity value 3.
					Assert.Equal("3", lines[23].Split(new[] { separator }, StringSplitOptions.None)[1]);
				}
			}
			finally
			{
				// Runs even when an assertion fails, so no temp file is left behind.
				File.Delete(csv);
			}
		}
	}
}
