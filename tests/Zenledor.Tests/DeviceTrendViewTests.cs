/*
 * Exercises the device trend view's data model, controller and helpers on a small synthetic
 * family: amplitude, phase and speed trends sampled one minute apart from T0, with one track group
 * tying the three ids together. Model tests stage a family or setting, call Commit and check what
 * becomes visible and which events fire. Controller tests commit a family, build the controller
 * and its four views with NewController, and scroll the time view to set the active range. They
 * then call a private dialog handler by reflection so the controller fills the model's track or
 * dependence data. The last tests cover the COM stream wrapper, configuration commits and
 * exception codes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using Xunit;
using ComIStream = System.Runtime.InteropServices.ComTypes.IStream;
using ASTD_TrendsView;
using VO_DomainObjects;
using Zenledor.DeviceTrendView;
using Zenledor.DeviceTrendView.Controller;
using Zenledor.DeviceTrendView.Model;
using Zenledor.DeviceTrendView.Tools;
using Zenledor.DeviceTrendView.View;

namespace Zenledor.Tests
{
	public class DeviceTrendViewTests
	{
		/// <summary>
		/// Parameter ids used as trend keys, as track group roles and in the expected results.
		/// </summary>
		private const uint AmplId = 1;
		private const uint PhaseId = 2;
		private const uint FreqId = 3;
		/// <summary>
		/// 102, 201 and 202 are the same numbers DomainEnumsTests pins for UnitTypes.mm_s, Hz and
		/// RPM.
		/// </summary>
		private const uint UnitMm = 102;
		private const uint UnitDeg = 501;
		private const uint UnitHz = 201;
		private const uint UnitRpm = 202;

		/// <summary>
		/// Base time of every family: sample i is stamped T0 plus i minutes.
		/// </summary>
		private static readonly DateTime T0 = new DateTime(2020, 1, 1, 10, 0, 0);

		/// <summary>
		/// Builds one timestamp per sample, one minute apart; a count of 3 gives 10:00, 10:01 and
		/// 10:02 on T0's day.
		/// </summary>
		private static DateTime[] Times(int count)
		{
			DateTime[] times = new DateTime[count];
			for (int i = 0; i < count; i++)
				times[i] = T0.AddMinutes(i);
			return times;
		}

		/// <summary>
		/// Wraps each float as a sample flagged OK. The array elements are written in place without
		/// being constructed, which works only because DtvTrendData is a value type.
		/// </summary>
		private static DtvTrendData[] Values(params float[] values)
		{
			DtvTrendData[] data = new DtvTrendData[values.Length];
			for (int i = 0; i < values.Length; i++)
			{
				data[i].m_Data = values[i];
				data[i].m_OK = true;
			}
			return data;
		}

		private static IDtvUnitDescriptor Unit(uint id, string name)
		{
			IDtvUnitDescriptor unit = new DtvUnitDescriptorImpl();
			unit.Id = id;
			unit.Name = name;
			return unit;
		}

		/// <summary>
		/// Builds a trend whose parameter descriptor carries the id, the visible name and the unit
		/// id the family's unit table is looked up by.
		/// </summary>
		private static IDtvTrend Trend(uint id, string name, uint unitId, DtvTrendData[] data)
		{
			IDtvParameterDescriptor descriptor = new DtvParameterDescriptorImpl();
			descriptor.ParameterId = id;
			descriptor.Name = name;
			descriptor.UnitId = unitId;
			IDtvTrend trend = new DtvTrendImpl();
			trend.ParameterDescriptor = descriptor;
			trend.DataArray = data;
			return trend;
		}

		/// <summary>
		/// A run-up then run-down: amplitude, phase and frequency trends and their track group.
		/// </summary>
		private static IDtvFamilyData RunFamily(float[] ampl, float[] phase, float[] freq, uint freqUnit)
		{
			// The time array length comes from freq, so ampl and phase must have the same length
			// or Commit throws DtvArraysSizesDifferentException, as a test below relies on.
			IDtvFamilyData family = new DtvFamilyDataImpl();
			IDtvFamilyDescriptor descriptor = new DtvFamilyDescriptorImpl();
			descriptor.FamilyName = "Turbine 1";
			family.FamilyDescriptor = descriptor;
			family.TimeArray = Times(freq.Length);
			family.AddUnitDescriptor(UnitMm, Unit(UnitMm, "mm/s"));
			family.AddUnitDescriptor(UnitDeg, Unit(UnitDeg, "deg"));
			// The speed unit's name follows freqUnit: UnitRpm gets "rpm" and any other id gets
			// "Hz".
			family.AddUnitDescriptor(freqUnit, Unit(freqUnit, freqUnit == UnitRpm ? "rpm" : "Hz"));
			family.AddTrend(AmplId, Trend(AmplId, "1X ampl", UnitMm, Values(ampl)));
			family.AddTrend(PhaseId, Trend(PhaseId, "1X phase", UnitDeg, Values(phase)));
			family.AddTrend(FreqId, Trend(FreqId, "speed", freqUnit, Values(freq)));
			// The track group gives each id its role, and the controller derives the offered
			// parameters from it: amplitude for the stationary and dynamic tracks, speed for the
			// frequency dependence.
			IDtvTrackParameters track = new DtvTrackParametersImpl();
			track.AmplParameterId = AmplId;
			track.PhaseParameterId = PhaseId;
			track.FreqParameterId = FreqId;
			family.AddTrackParameters(track);
			return family;
		}

		private static IDtvFamilyData DefaultFamily()
		{
			// Seven samples with speed rising 10, 30, 50, then 48, 48, 49, 45. The peak at sample
			// 2 and the non-falling stretch 48, 48, 49 are what the run-down test traces.
			return RunFamily(new float[] { 1, 2, 3, 4, 5, 6, 7 },
							 new float[] { 10, 20, 30, 40, 50, 60, 70 },
							 new float[] { 10, 30, 50, 48, 48, 49, 45 },
							 UnitHz);
		}

		// The controller's time view and dialogs as the control builds them, but for the init props
		// model: it opens OLE storages (ole32), which Mono does not have.
		private static DtvoDataController NewController(DtvoDataModel model, out DtvoParameterDependenceFromTimeView timeView)
		{
			// All four views share one configuration, view-prop and user-prop model with the data
			// model. The time view is handed back so tests can drive its scroll handler.
			DtvoConfigurationModel configuration = new DtvoConfigurationModel();
			DtvoViewPropModel viewProp = new DtvoViewPropModel();
			DtvoUserPropModel userProp = new DtvoUserPropModel();
			timeView = new DtvoParameterDependenceFromTimeView(null, configuration, viewProp, userProp, model);
			return new DtvoDataController(model, timeView,
										  new DtvoParameterDependenceFromFreqForm(null, configuration, viewProp, userProp, model),
										  new DtvoStationaryTrackForm(null, configuration, viewProp, userProp, model),
										  new DtvoDynamicTrackForm(null, configuration, viewProp, userProp, model));
		}

		// The time view reports a new range as the user scrolls the chart.
		private static void ScrollTimeView(DtvoParameterDependenceFromTimeView timeView, DateTime begin, DateTime end)
		{
			// SetActiveTimeRange is non-public and is reached by reflection with the range as a
			// begin/end KeyValuePair. If it is renamed, GetMethod returns null and every scrolling
			// test fails with NullReferenceException.
			typeof(DtvoParameterDependenceFromTimeView)
				.GetMethod("SetActiveTimeRange", BindingFlags.Instance | BindingFlags.NonPublic)
				.Invoke(timeView, new object[] { new KeyValuePair<DateTime, DateTime>(begin, end) });
		}

		// A parameter chosen in one of the track dialogs.
		private static void ChooseParameter(DtvoDataController controller, string handler, uint parameter)
		{
			// The handler is found by name, for example "StationaryTrackView_ParameterChanged",
			// and gets a null sender plus the chosen id in a ValueChangedEventArgs<uint>.
			typeof(DtvoDataController)
				.GetMethod(handler, BindingFlags.Instance | BindingFlags.NonPublic)
				.Invoke(controller, new object[] { null, new Zenledor.ApfTrendView.Tools.ValueChangedEventArgs<uint>(parameter) });
		}

		[Fact]
		public void FamilyDataIsTakenOnlyOnCommitAndAnnounced()
		{
			DtvoDataModel model = new DtvoDataModel();
			IDtvo_Data data = model;
			IDtvFamilyData announced = null;
			model.FamilyDataChanged += (s, e) => announced = e.NewValue;
			IDtvFamilyData family = DefaultFamily();

			// Assigning FamilyData only stages the family; reading it back before Commit still
			// gives null.
			data.FamilyData = family;
			Assert.Null(data.FamilyData);
			// Commit publishes the staged family and raises FamilyDataChanged with it as NewValue.
			data.Commit();

			Assert.Same(family, data.FamilyData);
			Assert.Same(family, announced);
		}

		[Fact]
		public void CommitRefusesAFamilyWhoseTrendDoesNotMatchTheTimeArray()
		{
			DtvoDataModel model = new DtvoDataModel();
			IDtvo_Data data = model;
			IDtvFamilyData family = DefaultFamily();
			// The phase trend is cut to 2 samples against 7 time points.
			family.GetTrend(PhaseId).DataArray = Values(1, 2);

			data.FamilyData = family;

			Assert.Throws<DtvArraysSizesDifferentException>(() => data.Commit());
			// A refused commit publishes nothing, so FamilyData stays null.
			Assert.Null(data.FamilyData);
		}

		[Fact]
		public void CommitRefusesLevelsOutOfOrder()
		{
			DtvoDataModel model = new DtvoDataModel();
			IDtvo_Data data = model;
			IDtvFamilyData family = DefaultFamily();
			IDtvParameterRegions regions = family.GetTrend(AmplId).ParameterDescriptor.Regions;
			// Warning 4.5 below alarm 7.1 with both high levels active is accepted by the first
			// commit.
			regions.WarningLevelHigh = 4.5f;
			regions.AlarmLevelHigh = 7.1f;
			regions.ActiveRegions = DtvParameterRegions.HighWarningLevel | DtvParameterRegions.HighAlarmLevel;
			data.FamilyData = family;
			data.Commit();

			// The same regions object is changed after it was committed and then staged again.
			// Alarm 2.0 now lies below warning 4.5, so the second commit is refused.
			regions.AlarmLevelHigh = 2.0f;
			data.FamilyData = family;

			Assert.Throws<DtvWrongParameterRegionsException>(() => data.Commit());
		}

		[Fact]
		public void HiddenTrendsAreReportedBackAsGiven()
		{
			DtvoDataModel model = new DtvoDataModel();
			IDtvo_Data data = model;
			data.FamilyData = DefaultFamily();
			data.Commit();
			IDtvo_TrendsParameterState state = model;

			// The phase id is passed in as hidden and must come back unchanged from
			// GetTrendsParameterState.
			state.InitTrendsParameterState(new int[] { (int)PhaseId });
			int[] hidden;
			state.GetTrendsParameterState(out hidden);

			Assert.Equal(new int[] { (int)PhaseId }, hidden);
		}

		[Fact]
		public void TimeRangeAndCursorFromTheViewReachTheClient()
		{
			DtvoDataModel model = new DtvoDataModel();
			IDtvo_DataState state = model;
			IDtvo_ConvertedData converted = model;
			DtvoCurrentTimeRangeChangedEventArgs range = null;
			DtvoCursorPositionChangedEventArgs cursor = null;
			state.CurrentTimeRangeChanged += e => range = e;
			state.CursorPositionChanged += e => cursor = e;

			// Range and cursor enter through IDtvo_ConvertedData, then are raised as events and
			// returned by the getters on IDtvo_DataState.
			converted.SetActiveTimeRange(new KeyValuePair<DateTime, DateTime>(T0, T0.AddHours(1)));
			converted.SetCursorPosition(5);

			DateTime begin, end;
			state.GetCurrentTimeRange(out begin, out end);
			int index;
			state.GetCursorPosition(out index);
			Assert.Equal(T0, range.Begin);
			Assert.Equal(T0.AddHours(1), range.End);
			Assert.Equal(T0.AddHours(1), end);
			Assert.Equal(5, cursor.Index);
			Assert.Equal(5, index);
		}

		[Fact]
		public void CommittedFamilyBecomesTheTimeChartAndTheRangeOffersTheTrackParameters()
		{
			DtvoDataModel model = new DtvoDataModel();
			DtvoParameterDependenceFromTimeView timeView;
			DtvoDataController controller = NewController(model, out timeView);
			IOLEFamilyData timeChart = null;
			ICollection<uint> stationary = null, byFreq = null, dynamic = null;
			model.ParameterDependenceFromTimeChanged += (s, e) => timeChart = e.NewValue;
			model.ParametersForStationaryTrackChanged += (s, e) => stationary = e.NewValue;
			model.ParametersForDependenceFromFreqChanged += (s, e) => byFreq = e.NewValue;
			model.ParametersForDynamicTrackChanged += (s, e) => dynamic = e.NewValue;
			IDtvo_Data data = model;

			data.FamilyData = DefaultFamily();
			data.Commit();
			// Scrolling over T0 to T0+6 min covers all seven samples and sets the active range the
			// model keeps.
			ScrollTimeView(timeView, T0, T0.AddMinutes(6));

			// One tag per trend: amplitude, phase and speed.
			Assert.Equal(3u, timeChart.TagCount);
			object shown;
			((ITrendsFamily)timeView.getTrendsViewX()).getFamily(out shown);
			Assert.Same(timeChart, shown);
			Assert.Equal(new uint[] { AmplId }, stationary);
			Assert.Equal(new uint[] { FreqId }, byFreq);
			Assert.Equal(new uint[] { AmplId }, dynamic);
			Assert.Equal(new KeyValuePair<DateTime, DateTime>(T0, T0.AddMinutes(6)), model.ActiveTimeRange);
		}

		[Fact]
		public void StationaryTrackHasOnePointPerSampleWithTheSpeedInHertz()
		{
			DtvoDataModel model = new DtvoDataModel();
			DtvoParameterDependenceFromTimeView timeView;
			DtvoDataController controller = NewController(model, out timeView);
			IDtvo_Data data = model;
			// Speeds of 600, 1200 and 1800 rpm are 10, 20 and 30 Hz, so sample 1 must report 20.
			data.FamilyData = RunFamily(new float[] { 1, 2, 3 }, new float[] { 10, 20, 30 }, new float[] { 600, 1200, 1800 }, UnitRpm);
			data.Commit();
			ScrollTimeView(timeView, T0, T0.AddMinutes(2));

			ChooseParameter(controller, "StationaryTrackView_ParameterChanged", AmplId);

			// There is one track entry per sample, and the ID is the sample index. Entry 1 has
			// record 0 with 20 Hz, amplitude 2 and phase 20, stamped T0 plus 1 minute.
			IAstdDict_TrackData[] track = model.StationaryTrack;
			Assert.Equal(3, track.Length);
			Assert.Equal(1, track[1].ID);
			CoAstdDict_TrackRecordsClass records = (CoAstdDict_TrackRecordsClass)track[1].Records;
			Assert.Equal(20f, records.get_Freq(0));
			Assert.Equal(2f, records.get_Ampl(0));
			Assert.Equal(20f, records.get_Phase(0));
			Assert.Equal(T0.AddMinutes(1), track[1].Attributes.DataTime);
			Assert.Equal("1X ampl", model.StationaryTrackParamProp.Description.VisibleName);
		}

		[Fact]
		public void StationaryCustomDataCarriesTheActiveHighLevelsInItsLayout()
		{
			DtvoDataModel model = new DtvoDataModel();
			DtvoParameterDependenceFromTimeView timeView;
			DtvoDataController controller = NewController(model, out timeView);
			IDtvFamilyData family = DefaultFamily();
			IDtvParameterRegions regions = family.GetTrend(AmplId).ParameterDescriptor.Regions;
			regions.WarningLevelHigh = 4.5f;
			// Only the high warning level is active; the alarm level keeps its default and is
			// flagged off.
			regions.ActiveRegions = DtvParameterRegions.HighWarningLevel;
			IDtvo_Data data = model;
			data.FamilyData = family;
			data.Commit();

			// No scroll happens here, so the custom data is built without an active range being
			// set by the view.
			ChooseParameter(controller, "StationaryTrackView_ParameterChanged", AmplId);

			// The custom property is an UnknownWrapper around a StreamWrapper; unwrapping twice
			// reaches the stream.
			Stream stream = ((StreamWrapper)((UnknownWrapper)model.StationaryTrackParamCustomProp).WrappedObject).Stream;
			BinaryReader reader = new BinaryReader(stream);
			// The stream is 31 bytes, and the test reads only the first 18: a 16-bit marker, two
			// Int32 values, the 4.5 level and the alarm flag.
			Assert.Equal(31, stream.Length);
			Assert.Equal((ushort)0x5A5A, reader.ReadUInt16());
			Assert.Equal(1, reader.ReadInt32());
			Assert.Equal(1, reader.ReadInt32());     // warning level set
			Assert.Equal(4.5f, reader.ReadSingle());
			Assert.Equal(0, reader.ReadInt32());     // alarm level not active
		}

		[Fact]
		public void RunDownTrackKeepsTheFallingSpeedAndAveragesWhereItDoesNotFall()
		{
			DtvoDataModel model = new DtvoDataModel();
			DtvoParameterDependenceFromTimeView timeView;
			DtvoDataController controller = NewController(model, out timeView);
			IDtvo_Algorithm algorithm = model;
			// With run-down search on, only the stretch where speed falls from its peak is kept.
			algorithm.UseStopwaySearch = true;
			IDtvo_Data data = model;
			data.FamilyData = DefaultFamily();
			data.Commit();
			ScrollTimeView(timeView, T0, T0.AddMinutes(6));

			ChooseParameter(controller, "DynamicTrackView_ParameterChanged", AmplId);

			CoAstdDict_TrackRecordsClass records = (CoAstdDict_TrackRecordsClass)model.DynamicTrack.Records;
			Assert.Equal(3, records.Count);
			// The run-down runs from sample 2 (speed 50) to sample 6 (45), and results come out by
			// rising speed. Samples 3 to 5 (speeds 48, 48 and 49) do not fall, so they merge into
			// one point at 48. Its amplitude is (4+5+6)/3 = 5 and its phase is (40+50+60)/3 = 50.
			Assert.Equal(new float[] { 45, 48, 50 }, new float[] { records.get_Freq(0), records.get_Freq(1), records.get_Freq(2) });
			Assert.Equal(new float[] { 7, 5, 3 }, new float[] { records.get_Ampl(0), records.get_Ampl(1), records.get_Ampl(2) });
			Assert.Equal(new float[] { 70, 50, 30 }, new float[] { records.get_Phase(0), records.get_Phase(1), records.get_Phase(2) });
			// The dynamic track's range starts at sample 2, the speed peak, and ends at the last
			// sample.
			Assert.Equal(T0.AddMinutes(2), model.DynamicTrackActiveTimeRange.Key);
			Assert.Equal(T0.AddMinutes(6), model.DynamicTrackActiveTimeRange.Value);
		}

		[Fact]
		public void WithoutRunDownSearchEverySpeedStepKeepsItsOwnPoint()
		{
			const int count = 10001;                 // one sample for every step of the 10000 bins, and the top one
			// The same ramp 0 to 10000 serves as amplitude, phase and speed, so speed rises by one
			// every sample. UseStopwaySearch is left untouched.
			float[] values = new float[count];
			for (int i = 0; i < count; i++)
				values[i] = i;
			DtvoDataModel model = new DtvoDataModel();
			DtvoParameterDependenceFromTimeView timeView;
			DtvoDataController controller = NewController(model, out timeView);
			IDtvo_Data data = model;
			data.FamilyData = RunFamily(values, values, values, UnitHz);
			data.Commit();
			// The range spans count - 1 minutes, so it covers every sample.
			ScrollTimeView(timeView, T0, T0.AddMinutes(count - 1));

			ChooseParameter(controller, "DynamicTrackView_ParameterChanged", AmplId);
			// Asks for phase as a function of speed, the frequency dependence view's pair.
			typeof(DtvoDataController)
				.GetMethod("ParameterDependenceFromFreqView_Changed", BindingFlags.Instance | BindingFlags.NonPublic)
				.Invoke(controller, new object[] { null, new Zenledor.ApfTrendView.Tools.ValueChangedEventArgs<KeyValuePair<uint, uint>>(new KeyValuePair<uint, uint>(PhaseId, FreqId)) });

			// All 10001 samples survive in the dynamic track and in the phase dependence, with
			// none merged.
			Assert.Equal(count, ((CoAstdDict_TrackRecordsClass)model.DynamicTrack.Records).Count);
			Assert.Equal(count, ((Data1_2_ArrayClass)model.ParameterDependenceFromParameter.get_TrendByID(PhaseId).Data).OLE_GetCount());
		}

		[Fact]
		public void DependenceOnAParameterThatIsNotInTheFamilyShowsNothing()
		{
			DtvoDataModel model = new DtvoDataModel();
			DtvoParameterDependenceFromTimeView timeView;
			DtvoDataController controller = NewController(model, out timeView);
			IDtvo_Data data = model;
			data.FamilyData = DefaultFamily();
			data.Commit();
			ScrollTimeView(timeView, T0, T0.AddMinutes(6));

			// Id 99 is not in the family, so no dependence object is built.
			typeof(DtvoDataController)
				.GetMethod("ParameterDependenceFromFreqView_Changed", BindingFlags.Instance | BindingFlags.NonPublic)
				.Invoke(controller, new object[] { null, new Zenledor.ApfTrendView.Tools.ValueChangedEventArgs<KeyValuePair<uint, uint>>(new KeyValuePair<uint, uint>(99, FreqId)) });

			Assert.Null(model.ParameterDependenceFromParameter);
		}

		[Fact]
		public void StreamWrapperCopiesTheWholeStreamAndReportsAReadInFourBytes()
		{
			// Both wrappers sit over MemoryStreams; the source is used through the COM IStream
			// interface.
			ComIStream source = new StreamWrapper(new MemoryStream(new byte[] { 1, 2, 3 }));
			StreamWrapper target = new StreamWrapper(new MemoryStream());

			source.CopyTo(target, -1, IntPtr.Zero, IntPtr.Zero);  // the largest unsigned count: copy everything

			Assert.Equal(new byte[] { 1, 2, 3 }, ((MemoryStream)target.Stream).ToArray());
			// Eight bytes are allocated and filled with all bits set. Read writes its count as 4
			// bytes, so the low half reads 3 and the high half stays -1.
			IntPtr count = Marshal.AllocHGlobal(8);
			try
			{
				Marshal.WriteInt64(count, -1);
				// Origin 0 is STREAM_SEEK_SET, so the read starts at the first of the three bytes.
				source.Seek(0, 0, IntPtr.Zero);
				source.Read(new byte[3], 3, count);
				Assert.Equal(3, Marshal.ReadInt32(count));
				Assert.Equal(-1, Marshal.ReadInt32(count, 4));   // the caller's next four bytes are left alone
			}
			finally
			{
				Marshal.FreeHGlobal(count);
			}
		}

		[Fact]
		public void ConfigurationChangesWaitForCommitAndARefusedCommitKeepsThem()
		{
			DtvoConfigurationModel model = new DtvoConfigurationModel();
			IDtvo_Configuration configuration = model;
			// The new length is only staged; the model keeps reporting 4 until a commit succeeds.
			configuration.TrendDataLength = 10;
			Assert.Equal(4, model.TrendDataLength);

			// A BeforeUpdate handler that sets CancelReason makes Commit throw that exception and
			// leave the committed value alone.
			EventHandler<CancelUpdateEventArgs> refuse = (s, e) => e.CancelReason = new DtvNotInitException();
			model.BeforeUpdate += refuse;
			Assert.Throws<DtvNotInitException>(() => configuration.Commit());
			Assert.Equal(4, model.TrendDataLength);

			model.BeforeUpdate -= refuse;
			// The value staged before the refused commit survives, so this commit applies 10
			// without restaging it.
			configuration.Commit();
			Assert.Equal(10, model.TrendDataLength);
		}

		[Fact]
		public void AlreadyInitializedErrorDoesNotShareTheWrongRegionsCode()
		{
			// The two exceptions must be told apart by HResult alone.
			Assert.NotEqual(new DtvWrongParameterRegionsException().HResult, new DtvAlreadyInitException().HResult);
		}
	}
}
