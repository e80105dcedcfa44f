using System;
using System.Data;
using Xunit;
using Zenledor.DomainObjects;
using Zenledor.VDEConnectivity;
using Zenledor.VDEFacade;
using Zenledor.VDEaxTndVO;
using Zenledor.VDEReports;
using Zenledor.VDETrendCorrelations;

namespace Zenledor.Tests
{
	public class ReportsAndCorrelationsTests
	{
		// VDEReports: the Excel export reads the inspection report data as workshops > machines >
		// points > parameters, joined by the workshop and machine group ids and the point code.
		[Fact]
		public void InspectionExcelTreeJoinsRowsByWorkshopMachineAndPoint()
		{
			InspReportDataXls data = new InspReportDataXls();
			Guid m1 = Guid.NewGuid(), m2 = Guid.NewGuid();
			data.Tables["WorkShop"].Rows.Add(1, "WS1");
			data.Tables["WorkShop"].Rows.Add(2, "WS2");
			DataTable machines = data.Tables["Machines"];
			DataRow r = machines.NewRow(); r["MachineGroupId"] = 7; r["WorkShopGroupId"] = 1; r["MachineCaption"] = "M1"; r["MachineId"] = m1; machines.Rows.Add(r);
			r = machines.NewRow(); r["MachineGroupId"] = 7; r["WorkShopGroupId"] = 2; r["MachineCaption"] = "M2"; r["MachineId"] = m2; machines.Rows.Add(r);
			data.Tables["Points"].Rows.Add(3, 7, 1, "1 V");
			data.Tables["Points"].Rows.Add(3, 7, 2, "1 H");
			DataTable parameters = data.Tables["Parameters"];
			r = parameters.NewRow(); r["ParameterName"] = "V"; r["ParameterValue"] = "1.5"; r["ParameterAlarmWarnLevel"] = "A"; r["PointCode"] = "3"; r["MachineGroupId"] = 7; r["WorkShopGroupId"] = 2; parameters.Rows.Add(r);
			r = parameters.NewRow(); r["ParameterName"] = "S"; r["ParameterValue"] = "2.5"; r["ParameterAlarmWarnLevel"] = "P"; r["PointCode"] = "4"; r["MachineGroupId"] = 7; r["WorkShopGroupId"] = 2; parameters.Rows.Add(r);

			InspRepList list = new InspRepList(data);

			Assert.Equal(2, list.list_of_workshops.Count);
			InspMashines first = list.list_of_workshops[0].list_of_mashines[0];
			Assert.Equal("M1", first.MashineCaption);
			Assert.Equal(m1, first.MachineID);
			Assert.Empty(first.list_of_points[0].list_of_parameters);
			InspPoints second = list.list_of_workshops[1].list_of_mashines[0].list_of_points[0];
			Assert.Equal("3", second.PointCode);
			Assert.Equal("1 H", second.PointName);
			Assert.Single(second.list_of_parameters);
			Assert.Equal("V", second.list_of_parameters[0].ParameterName);
			Assert.Equal("1.5", second.list_of_parameters[0].ParameterValue);
			Assert.Equal("A", second.list_of_parameters[0].ParameterAlarmValue);
		}

		private static ContinuousTrendParamDO Param(SignalTypes signal, ValueTypes valueType)
		{
			ContinuousTrendParamDO p = new ContinuousTrendParamDO();
			p.DIdentifier = new DataIdentifierDO();
			p.DIdentifier.ParameterId = Guid.NewGuid();
			p.SignalType = signal;
			p.ParamProps.ParameterValueType = valueType;
			return p;
		}

		// VDETrendCorrelations: regime signals count as regime parameters even with a vibration
		// value type; a correlation table needs two parameters of its kind and trend data present.
		[Fact]
		public void CorrelationsAreOfferedOnlyForTwoParametersOfAKindWithData()
		{
			TrendsFamilyDO family = new TrendsFamilyDO();
			family.Parameters = new TrendParamBaseDO[] {
				Param(SignalTypes.PER_REGIME, ValueTypes.AVVAL_ZMAX),
				Param(SignalTypes.PER_FALSE_REGIME, ValueTypes.Undefined),
				Param(SignalTypes.Undefined, ValueTypes.AVVAL_ZMAX),
			};
			RefTableUnits units = new RefTableUnits();
			units.SetCurrentNotation(CalcNotations.Metric);

			TrendCorrelations withData = new TrendCorrelations(new TrendsFamilyData(null, family, true), null, units);
			Assert.True(withData.HasRegimeToRegimeCorrelations());
			Assert.False(withData.HasVibroToVibroCorrelations());

			TrendCorrelations noData = new TrendCorrelations(new TrendsFamilyData(null, family, false), null, units);
			Assert.False(noData.HasRegimeToRegimeCorrelations());
		}

		// VDEReports: a report period inside one clock hour still gets its time scale; a stored
		// increment date before the pickers' 1980 minimum does not keep the report dialog from
		// opening, and an erased time value is not turned into 0 on leaving the box.
		[Fact]
		public void ReportPeriodWithinOneHourGetsATimeScale()
		{
			DateTime begin = new DateTime(2020, 6, 1, 10, 10, 0);
			using (MakeImage image = new MakeImage())
				Assert.NotEmpty(image.MakeTimeImage(new MakeImage.PictureTime(begin, begin.AddMinutes(40))));
		}

		[Fact]
		public void InspectionReportDialogOpensWithAnIncrementDateBefore1980()
		{
			InspRep_FilterDO filter = new InspRep_FilterDO();
			filter.TimeFrom = new DateTime(2020, 6, 1);
			filter.TimeTo = new DateTime(2020, 6, 2);
			filter.IncrementDate = new DateTime(1900, 1, 1);
			using (DlgInspReportParameters dialog = new DlgInspReportParameters(filter))
				Assert.False(dialog.FilterWasChanged);
		}

		[Fact]
		public void ErasedTimeValueIsNotSavedAsZero()
		{
			InspRep_FilterDO_Extended filter = new InspRep_FilterDO_Extended();
			filter.TimeFrom = new DateTime(2020, 6, 1);
			filter.TimeTo = new DateTime(2020, 6, 2);
			filter.TimeInterval = InspRepTimeIntervalFilter.AllDataInIntervalBeforeLastDataTime;
			filter.TimeValue = 4;
			using (DlgInspReportParameters dialog = new DlgInspReportParameters(filter))
			{
				dialog.Show();
				System.Windows.Forms.ComboBox values = (System.Windows.Forms.ComboBox)dialog.Controls.Find("comboTimeValues", true)[0];
				values.Focus();
				values.Text = "";
				dialog.Controls.Find("comboTimeUnits", true)[0].Focus();
				// The empty text fails validation, so the focus stays and no 0 is put in.
				Assert.Same(values, dialog.ActiveControl);
				Assert.Equal("", values.Text);
			}
		}
	}
}
