/*
 * Tests of the VDF object layer: a manager's nearest-inspection lookup over an adapter's
 * inspection list, parameter lookup by tag text, hash equality of parameter properties, and the
 * bandwidth lookups of parameters and trends. The nested adapter serves inspections only, and
 * VdfManager.Initialize receives it before GetNearestInspection is called. Every other adapter
 * hook throws NotSupportedException, so a test that reaches one fails. The remaining tests build
 * VdfParameters and VdfParameterTrends directly, with no adapter.
 */
using System;
using System.Collections.Generic;
using Xunit;
using Zenledor.DomainObjects;
using Zenledor.TagConversionUtilsLib;
using Zenledor.VDFObjects;

namespace Zenledor.Tests
{
	public class VDFObjectsTests
	{
		/// <summary>An adapter that holds a list of inspections and nothing else.</summary>
		private sealed class InspectionsAdapter : VdfAdapterBase
		{
			/// <summary>
			/// Inspections in the order Add was called; each OnGetInspections call wraps this same
			/// list.
			/// </summary>
			private readonly List<VdfInspection> m_Inspections = new List<VdfInspection>();

			public void Add(DateTime start)
			{
				VdfInspection inspection = new VdfInspection();
				// Passes 1 and 2, the same values the test later gives GetNearestInspection, and
				// ends each inspection one minute after its start.
				inspection.Initialize(this, null, 1, 2, start, start.AddMinutes(1), MachineRegimeTypes.Undefined);
				m_Inspections.Add(inspection);
			}

			/// <summary>
			/// Every filter argument is ignored, so all choosing by time or side that the test sees
			/// happens in the caller.
			/// </summary>
			protected override VdfInspections OnGetInspections(int shopID, int machineNum, DateTime beginTime, DateTime endTime, MachineRegimeTypes machineRegime, VdfInspTypes inspType)
			{
				VdfInspections inspections = new VdfInspections();
				inspections.Initialize(m_Inspections);
				return inspections;
			}

			/// <summary>
			/// These hooks throw so that any test reaching one fails instead of getting a made-up
			/// value.
			/// </summary>
			protected override int OnGetAppID() { throw new NotSupportedException(); }
			protected override DateTime OnGetCalcTime() { throw new NotSupportedException(); }
			protected override int OnGetCurrentShopID() { throw new NotSupportedException(); }
			protected override int OnGetCurrentMachineNum() { throw new NotSupportedException(); }
			protected override VdfInspection OnGetCurrentInspection() { throw new NotSupportedException(); }
			protected override VdfParameters OnGetCurrentParameters() { throw new NotSupportedException(); }
			protected override VdfTrends OnGetTrends(int shopID, int machineNum, DateTime beginTime, DateTime endTime, object rareMode) { throw new NotSupportedException(); }
			protected override VdfArcTrends OnGetArcTrends(int shopID, int machineNum, DateTime beginTime, DateTime endTime) { throw new NotSupportedException(); }
			protected override VdfBlackBoxes OnGetBlackBoxes(int shopID, int machineNum, DateTime beginTime, DateTime endTime) { throw new NotSupportedException(); }
			protected override VdfWaves OnGetInspectionWaves(object context) { throw new NotSupportedException(); }
			protected override VdfEnvelopes OnGetInspectionEnvelopes(object context) { throw new NotSupportedException(); }
			protected override VdfParameters OnGetInspectionParameters(object context) { throw new NotSupportedException(); }
			protected override VdeMathLib.IVdeWaveChannelData2 OnGetWaveData(object context, VdfWaveProperties waveProperties) { throw new NotSupportedException(); }
			protected override VdeMathLib.IVdeEnvelopeChannelData2 OnGetEnvelopeData(object context, VdfEnvelopeProperties envelopeProperties) { throw new NotSupportedException(); }
			protected override void OnLoadParameterTrend(object context, VdfTrendTypes vdfTrendType, int paramIndex,
				out List<DateTime> times, out List<int> timesMSec, out List<float> valuesAsFloat, out List<int> valuesAsInt,
				out List<byte> valuesAsBool, out List<sbyte> states, out List<sbyte> validities) { throw new NotSupportedException(); }
		}

		[Fact]
		public void NearestInspectionFollowsTheSideModeAndPrefersTheLaterOneOnATie()
		{
			InspectionsAdapter adapter = new InspectionsAdapter();
			DateTime ten = new DateTime(2024, 3, 5, 10, 0, 0);
			adapter.Add(ten.AddSeconds(-30));
			adapter.Add(ten.AddSeconds(30));
			// Inspections start at 9:59:30, 10:00:30 and 10:05:00.
			adapter.Add(ten.AddMinutes(5));
			VdfManager manager = new VdfManager();
			manager.Initialize(adapter);

			// Looks up the same two values given to Initialize, with no regime or type filter, and
			// turns a missing inspection into null so the asserts compare start times.
			Func<DateTime, VdfSideModes, DateTime?> nearest = delegate(DateTime time, VdfSideModes side)
			{
				VdfInspection inspection = manager.GetNearestInspection(1, 2, time, MachineRegimeTypes.Undefined, VdfInspTypes.inspTypeAll, side);
				return inspection == null ? (DateTime?)null : inspection.StartTime;
			};
			// At 10:00 the nearest inspections lie 30 s on each side; the tie goes to the later
			// one, 10:00:30.
			Assert.Equal(ten.AddSeconds(30), nearest(ten, VdfSideModes.sideModeAll));
			Assert.Equal(ten.AddSeconds(-30), nearest(ten, VdfSideModes.sideModeLeft));
			// An inspection starting exactly at the asked time counts as lying on the left.
			Assert.Equal(ten.AddMinutes(5), nearest(ten.AddMinutes(5), VdfSideModes.sideModeLeft));
			// At 10:04, the 10:05 inspection is one minute away and 10:00:30 is three and a half
			// minutes away.
			Assert.Equal(ten.AddMinutes(5), nearest(ten.AddMinutes(4), VdfSideModes.sideModeAll));
			// Nothing starts after 10:06, so the right side yields null.
			Assert.Null(nearest(ten.AddMinutes(6), VdfSideModes.sideModeRight));
		}

		[Fact]
		public void ParametersAreFoundByTheTextOfTheirTagAndOnlyVibroTagsAreVibroParameters()
		{
			// A vibro tag for point 12, the same point later passed to AddVibroParameter.
			long vibroTag = TagConverter.MakeVibroParameterIntTag(12, ParameterTagIDs.tidParameterValue, 1, 2);
			VdfParameterProperties props = new VdfParameterProperties();
			props.Initialize(vibroTag, "Rms 10-1000", UnitTypes.VelMmSec, false, SignalTypes.Wave, ValueTypes.Rms,
				BandTypes.AbsBand, 10f, 1000f, 0, 0f, false, false);
			VdfParameterProperties tachoProps = new VdfParameterProperties();
			// Matches props in every field except name and tag, and its tag is a tacho tag.
			tachoProps.Initialize(TagConverter.MakeTachoParameterIntTag(1, ParameterTagIDs.tidParameterValue), "RPM",
				UnitTypes.VelMmSec, false, SignalTypes.Wave, ValueTypes.Rms, BandTypes.AbsBand, 10f, 1000f, 0, 0f, false, false);

			VdfParameters parameters = new VdfParameters();
			Assert.True(parameters.AddVibroParameter(12, DirectionTypes.X, VdfParameterOwners.paramOwnerWave, props, 2.5f,
				EventStatusTypes.EST_NONE, ValidityDataTypes.VDT_VALID));
			// A tacho tag is refused: the call returns false, and Count below shows that nothing
			// was added.
			Assert.False(parameters.AddVibroParameter(1, DirectionTypes.X, VdfParameterOwners.paramOwnerWave, tachoProps, 1f,
				EventStatusTypes.EST_NONE, ValidityDataTypes.VDT_VALID));

			// The lookup takes StrTag, the text form of the tag, not the long value.
			VdfParameter found = (VdfParameter)parameters.ByTag(props.StrTag);
			Assert.Equal(12, found.PointNumber);
			Assert.Equal(2.5f, ((VdfParameterData)found.Data).ValueAsFloat);
			// An unknown tag text gives null, not an exception.
			Assert.Null(parameters.ByTag("no tag"));
			Assert.Equal(1, parameters.Count);
		}

		private static VdfParameterProperties Props(string name, BandTypes band, float low, float high)
		{
			// The tag is invalid and the signal, value type and unit are fixed, so only the name,
			// band and limits differ between calls.
			VdfParameterProperties props = new VdfParameterProperties();
			props.Initialize(TagConverter.Invalid_Tag_Value, name, UnitTypes.VelMmSec, false, SignalTypes.Wave, ValueTypes.Rms,
				band, low, high, 0, 0f, false, true);
			return props;
		}

		// Two word parameters that Equals calls equal are one key of a hash set.
		[Fact]
		public void EqualParameterPropertiesAreOneHashKey()
		{
			HashSet<VdfParameterProperties> set = new HashSet<VdfParameterProperties>();
			set.Add(Props("Rms 10-1000", BandTypes.AbsBand, 10f, 1000f));
			// The two properties differ only in name, so the name takes part in neither Equals nor
			// the hash code.
			Assert.Contains(Props("Rms", BandTypes.AbsBand, 10f, 1000f), set);
		}

		// A point that holds an absolute band before its bandwidth value of the same value type:
		// the bandwidth lookups of the parameters and of the trends give the bandwidth one.
		[Fact]
		public void BandwidthLookupsSkipTheBandsOfTheSameValueType()
		{
			// The band is added first to both collections, so a lookup that took the first Rms
			// entry of point 12, X would return it instead of width.
			VdfParameterProperties band = Props("Rms 10-100", BandTypes.AbsBand, 10f, 100f);
			VdfParameterProperties width = Props("Rms", BandTypes.Undefined, 0f, 0f);
			VdfParameters parameters = new VdfParameters();
			VdfParameterTrends trends = new VdfParameterTrends();
			foreach (VdfParameterProperties props in new[] { band, width })
			{
				parameters.AddVibroParameter(12, DirectionTypes.X, VdfParameterOwners.paramOwnerWave, props, 1f,
					EventStatusTypes.EST_NONE, ValidityDataTypes.VDT_VALID);
				// The trend gets a null context and index 0.
				trends.AddVibroParameterTrend(null, 12, DirectionTypes.X, VdfParameterOwners.paramOwnerWave, props, 0);
			}

			int wave = (int)VdfParameterOwners.paramOwnerWave, rms = (int)ValueTypes.Rms;
			// Assert.Same checks that the very properties object stored for the bandwidth is
			// returned.
			Assert.Same(width, ((VdfParameter)parameters.BandWidthParameter(12, (int)DirectionTypes.X, wave, rms)).Properties);
			Assert.Same(width, ((VdfParameterTrend)trends.BandWidthParameterTrend(12, (int)DirectionTypes.X, wave, rms)).Properties);
		}
	}
}
