/*
 * Tests RegimeParameterFixation over six hourly slices of one speed parameter. The constructor
 * gathers the count, minimum and maximum. SetLevelAndDelta keeps the times of the slices whose
 * value lies strictly inside level ± delta, and returns whether that kept set differs from the
 * previous one.
 */
using System;
using Xunit;
using Zenledor.VDEConnectivity;
using Zenledor.VDEFacade;
using Zenledor.VDEaxTndVO;
using Zenledor.VDETrendCorrelations;

namespace Zenledor.Tests
{
	public class TrendCorrelationsTests
	{
		[Fact]
		public void FixationKeepsTheSlicesStrictlyInsideItsBandAndTellsWhenThatSetChanges()
		{
			ContinuousTrendParamDO speed = new ContinuousTrendParamDO();
			speed.DIdentifier = new DataIdentifierDO();
			speed.DIdentifier.ParameterId = Guid.NewGuid();
			TrendsFamilyData trends = new TrendsFamilyData(null, new TrendsFamilyDO(), true);
			float[] values = { 49f, 49.5f, 50f, 50.9f, 51f, 60f };
			for (int i = 0; i < values.Length; i++)
			{
				TrendsSliceDO slice = new TrendsSliceDO();
				// Values is keyed by the same DataIdentifierDO the fixation reads through speed,
				// so the fixation finds these values.
				slice.Values[speed.DIdentifier] = values[i];
				trends.Slices.Add(new DateTime(2020, 1, 1).AddHours(i), slice);
			}

			RegimeParameterFixation fixation = new RegimeParameterFixation(trends, speed);
			Assert.Equal(6, fixation.ValTotal);
			Assert.Equal(49f, fixation.Min);
			Assert.Equal(60f, fixation.Max);

			// The level 50 with the tolerance 1 keeps 49.5, 50 and 50.9, but not the bounds.
			Assert.True(fixation.SetLevelAndDelta(50f, 1f));
			Assert.Equal(3, fixation.ValSlices.Count);
			// A tolerance of 0.95 still keeps 49.5, 50 and 50.9, since 50.9 is only 0.9 away from
			// 50. The set is unchanged, so the call returns false.
			Assert.False(fixation.SetLevelAndDelta(50f, 0.95f));
			// At level 60 only the hour-5 slice stays (51 is 9 away). The set changed, and
			// ValSlices holds slice times.
			Assert.True(fixation.SetLevelAndDelta(60f, 1f));
			Assert.Equal(new DateTime(2020, 1, 1).AddHours(5), fixation.ValSlices[0]);
		}
	}
}
