/*
 * Tests the trend view's models. The data model either refuses a committed family, when a
 * parameter's low alarm level lies above its low warning level, or keeps it and raises
 * FamilyDataChanged with it. The trends view model passes a family header, an argument range and
 * the check box setting on to the chart it was initialized with. The events object refuses an
 * export handler while no chart is bound. A family committed to the data model reaches the time
 * view through the data controller as trends that carry their level fields. NewFamily builds the
 * family most of these tests share.
 */
using System;
using System.Collections.Generic;
using ASTD_TrendsView;
using Xunit;
using Zenledor.ApfTrendView;
using Zenledor.ApfTrendView.Controller;
using Zenledor.ApfTrendView.Model;
using Zenledor.ApfTrendView.Model.TrendView;
using Zenledor.ApfTrendView.View;
using Zenledor.Astd_TndDO;

namespace Zenledor.Tests
{
	public class ApfTrendViewModelTests
	{
		// A family of two time trends (ids 1 and 2) in one unit (id 201), sampled at two times.
		private static IApftvFamilyData NewFamily(ApftvParameterRegions regionsOfTrend1, float alarmLow, float warningLow)
		{
			// The family gets a descriptor, one unit and two trends; each parameter names unit
			// 201, which is registered first under that same id.
			IApftvFamilyData family = new FamilyDataImpl();
			IApftvFamilyDescriptor descriptor = new FamilyDescriptorImpl();
			descriptor.FamilyName = "F1";
			family.FamilyDescriptor = descriptor;

			IApftvUnitDescriptor unit = new UnitDescriptorImpl();
			unit.Id = 201;
			unit.Name = "Hz";
			family.AddUnitDescriptor(201, unit);

			DateTime[] times = new DateTime[] { new DateTime(2020, 1, 1), new DateTime(2020, 1, 2) };
			for (uint id = 1; id <= 2; id++)
			{
				IApftvParameterDescriptor parameter = new ParameterDescriptorImpl();
				parameter.ParameterId = id;
				parameter.Name = "P" + id;
				parameter.UnitId = 201;
				// Only trend 1 gets regions, so trend 2 keeps the defaults of a new descriptor;
				// the last test relies on this when it expects no level fields on trend 2.
				if (id == 1)
				{
					parameter.Regions.ActiveRegions = regionsOfTrend1;
					parameter.Regions.AlarmLevelLow = alarmLow;
					parameter.Regions.WarningLevelLow = warningLow;
					// The high levels are fixed at 8 and 10, and each test picks the low levels,
					// so only the low side decides whether the order rises.
					parameter.Regions.WarningLevelHigh = 8;
					parameter.Regions.AlarmLevelHigh = 10;
				}
				IApftvTrend trend = new TrendImpl();
				trend.ParameterDescriptor = parameter;
				trend.TimeArray = times;
				// One OK value for each of the two times, so the data and time arrays have the
				// same length.
				trend.DataArray = new ApftvTrendData[] { new ApftvTrendData { m_Data = 1, m_OK = true }, new ApftvTrendData { m_Data = 2, m_OK = true } };
				family.AddTrend(id, trend);
			}
			return family;
		}

		[Fact]
		public void DataModelRefusesAFamilyWhoseLowAlarmIsAboveItsLowWarning()
		{
			DataModel model = new DataModel();
			IApftvo_Data data = model;

			// With both low levels active, an alarm of 1 above a warning of 0.5 breaks the rising
			// order that Commit checks.
			data.FamilyData = NewFamily(ApftvParameterRegions.LowAlarmLevel | ApftvParameterRegions.LowWarningLevel, 1f, 0.5f);

			Assert.Throws<ApftvWrongParameterRegionsException>(() => ((IApftvo_Update)model).Commit());
			// A refused family is not kept: FamilyData stays null after the exception.
			Assert.Null(model.FamilyData);
		}

		[Fact]
		public void AlreadyInitializedErrorDoesNotShareTheWrongRegionsCode()
		{
			// The two errors must be told apart by their HResult alone.
			Assert.NotEqual(new ApftvWrongParameterRegionsException().HResult, new ApftvAlreadyInitException().HResult);
		}

		[Fact]
		public void DataModelAcceptsAFamilyWithRisingLevelsAndReportsIt()
		{
			DataModel model = new DataModel();
			IApftvFamilyData accepted = null;
			model.FamilyDataChanged += (s, e) => accepted = e.NewValue;
			// With all four levels active the values are 1, 2, 8 and 10, which rise, so Commit
			// accepts the family.
			IApftvFamilyData family = NewFamily(ApftvParameterRegions.LowAlarmLevel | ApftvParameterRegions.LowWarningLevel
				| ApftvParameterRegions.HighWarningLevel | ApftvParameterRegions.HighAlarmLevel, 1f, 2f);

			((IApftvo_Data)model).FamilyData = family;
			((IApftvo_Update)model).Commit();

			Assert.Same(family, model.FamilyData);
			// The event hands out the same instance that was committed, not a copy.
			Assert.Same(family, accepted);
		}

		[Fact]
		public void TrendsViewManagerHandsTheFamilyToTheChartWithItsDescriptionAsName()
		{
			Astd_TndVO.TrendsView chart = new Astd_TndVO.TrendsView();
			TrendViewDataModel model = new TrendViewDataModel();
			model.Initialize(chart);
			IApftvFamilyDescriptor descriptor = new FamilyDescriptorImpl();
			descriptor.FamilyName = "F1";
			descriptor.OrganizationName = "O1";
			descriptor.MachineName = "M1";
			ITrendHeader[] headers = new ITrendHeader[] { new TrendHeader() };
			Apftvo_FamilyHeader header = new Apftvo_FamilyHeader();
			header.ArgUnitType = 0;
			header.FamilyDescriptor = descriptor;
			header.TrendHeaders = headers;

			((IApftvo_TrendsView)model).Manager.SetTrendsFamily(header);
			((IApftvo_TrendsView)model).Manager.SetArgRange(10, 20);
			((IApftvo_TrendsView)model).UISetup.ShowCheckBoxes(true);

			// The chart's family name holds each descriptor field as " : value;", with the machine
			// name last.
			Assert.Contains(" : F1;", chart.TrendsFamily.Name);
			Assert.Contains(" : O1;", chart.TrendsFamily.Name);
			Assert.EndsWith(" : M1;", chart.TrendsFamily.Name);
			Assert.Same(headers, chart.TrendsFamily.TrendHeaders);
			double begin, end;
			((IApftvo_TrendsView)model).Manager.GetArgRange(out begin, out end);
			Assert.Equal(10, begin);
			Assert.Equal(20, end);
			Assert.True(chart.ShowCheckBoxes);
		}

		[Fact]
		public void TrendsViewEventsRefuseExportHandlersBeforeTheChartIsBound()
		{
			IApftvo_TrendsViewEvents events = new TrendsViewEvents();

			// Assert.Throws checks the exact type, so the refusal must be a plain Exception and
			// not a subclass of it.
			Assert.Throws<Exception>(() => events.SaveToCsv = delegate { });
		}

		// Needs a display (Xvfb) and the resources of Zenledor.ApfTrendView embedded in the
		// library. The init model is left out: it opens OLE storages (ole32), which Mono does not
		// have, and the forms read it only when they are shown.
		[Fact]
		public void FamilyCommittedToTheDataModelReachesTheTimeViewAsTrendsWithTheirLevels()
		{
			InitPropModel init = null;
			ConfigurationModel configuration = new ConfigurationModel();
			ViewPropModel viewProp = new ViewPropModel();
			UserPropModel userProp = new UserPropModel();
			DataModel data = new DataModel();
			TrendViewDataModel trendView = new TrendViewDataModel();
			// The time view takes the configuration, the trends view model and the data model; the
			// DataController then ties the data model to that view and to the three forms.
			ParameterDependenceFromTimeView timeView = new ParameterDependenceFromTimeView(configuration, trendView, data);
			new DataController(data, trendView, timeView,
				new ParameterDependenceFromFreqForm(init, configuration, viewProp, userProp, data),
				new StationaryTrackForm(init, configuration, viewProp, userProp, data),
				new DynamicTrackForm(init, configuration, viewProp, userProp, data));

			((IApftvo_Data)data).FamilyData = NewFamily(ApftvParameterRegions.HighWarningLevel | ApftvParameterRegions.HighAlarmLevel, 0f, 0f);
			((IApftvo_Update)data).Commit();

			IOLEFamilyData shown = data.ParameterDependenceFromTime;
			Assert.Equal(2u, shown.TagCount);
			tTagHeader first = shown.get_TrendByID(1).Header.Data;
			// Both high levels are active on trend 1, so both bits are set.
			Assert.Equal(3u, first.fields);             // 1 = warning high, 2 = alarm high
			Assert.Equal(8f, first.fWarningLevelHigh);
			Assert.Equal(10f, first.fAlarmLevelHigh);
			// Trend 2 has no active regions, so none of its level fields are set.
			Assert.Equal(0u, shown.get_TrendByID(2).Header.Data.fields);
			Assert.Equal(201u, first.fUnitID);
		}
	}
}
