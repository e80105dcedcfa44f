using System;
using System.Collections.Generic;
using Xunit;
using Zenledor.Astd_TndDO;
using Zenledor.DomainObjects;
using Zenledor.TagConversionUtilsLib;
using Zenledor.VDEConnectivity;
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

			protected override ICollection<TrendDataBaseDO> ReadTrendData(uint[] trendIDs, double beginTime, double endTime, int pointCount, double shortPrognosisDepth, double longPrognosisDepth)
			{
				return m_Data;
			}
		}

		[Fact]
		public void TrendDataReachesTheViewWithTimesAndAValueStylePerPoint()
		{
			DateTime t0 = new DateTime(2024, 3, 5, 14, 7, 9, DateTimeKind.Utc);
			ContinuousTrendDataDO continuous = new ContinuousTrendDataDO();
			continuous.Times = new long[] { t0.ToFileTimeUtc(), t0.AddSeconds(1).ToFileTimeUtc(), t0.AddSeconds(2).ToFileTimeUtc() };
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
			ITrendData[] data = dao.GetTrendsData(new uint[] { 1, 2, 3 }, ref range, null, 0, 0);

			Assert.Equal(3, data.Length);
			Assert.Equal(new DateTime(2024, 3, 5, 14, 7, 10), ((DateTime[])data[0].Arguments)[1]);
			// A proximity validity is refined by the event state; the others keep their own style.
			Assert.Equal(new uint[] { 0x00000000, 0xc0000002, 0x80000004 }, data[0].ValueStyles);
			Assert.Equal(new float[] { 1f, 2f, 3f }, (float[])data[0].FirstValues);
			Assert.Equal(0.5, data[0].Prognosis.LongPrognosisA);
			Assert.Null(data[1]);
			Assert.Equal(new uint[] { 0xc0000001 }, data[2].ValueStyles);
			Assert.Equal(new int[] { 4 }, (int[])data[2].FirstValues);
		}

		[Fact]
		public void DiscreteTrendTagsPickTheirReferenceTable()
		{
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
	}
}
