/*
 * Tests TrendViewerWorkerBase in two ways. It checks the static SetParamRegions, which copies
 * region thresholds onto a trend header. It also loads a machine's regime trends into the trends
 * window end to end and exports them to CSV. For that test, RegimeTrendsSession is created in a
 * separate application domain and reached through FakeSessionConnectionController. RegimeWorker
 * then loads the family, and PrepareControl builds the chart. A WinForms timer answers the dialogs
 * that the export opens. The private fields being checked are read by reflection.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;
using Zenledor.ASTDMessages;
using Zenledor.Astd_TndDO;
using Zenledor.DomainObjects;
using Zenledor.VDEAppControllers;
using Zenledor.VDEConnectivity;
using Zenledor.VDEFacade;
using Zenledor.VDETndVO;
using Zenledor.VDEaxTndVO;
using Zenledor.VdeTndVOCommon;

namespace Zenledor.Tests
{
	// VDEaxTndVO: needs VDEAppControllers (and so Astd3DataFiles) in the build before it compiles.
	public class TrendViewerWorkerTndTests
	{
		/// <summary>
		/// Abstract and never created. It only exposes the protected static SetParamRegions through
		/// Regions.
		/// </summary>
		private abstract class Worker : TrendViewerWorkerBase
		{
			protected Worker() : base(null) { }
			public static bool Regions(IContinueTrendHeader header, ParamRegionProperties region) { return SetParamRegions(header, region); }
		}

		[Fact]
		public void SetParamRegionsMarksOnlyThePresentThresholdsOfTheTrendHeader()
		{
			ContinueTrendHeader header = new ContinueTrendHeader();
			// Preset to LowAlarmLevel. The expected flags afterwards show this is replaced by the
			// region's flags, not combined with them.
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

			// A null region clears ThresholdPresent to None and returns false.
			Assert.False(Worker.Regions(header, null));
			Assert.Equal(TrendsThresholdFields.None, header.ThresholdPresent);
		}

		/// <summary>
		/// The server's session: the regime parameters of a machine, two trends in mm/s over three
		/// minutes, and the units. Served from another application domain.
		/// </summary>
		public class RegimeTrendsSession : CommonConnectivityType
		{
			/// <summary>
			/// Serves two mm/s handlers, Speed and Vibration, then three slices one minute apart.
			/// Indexes 0 and 1 map each slice's two values to the handlers in order. Speed
			/// therefore runs 0, 1, 2 and Vibration runs 10, 11, 12, as the chart and CSV checks
			/// expect.
			/// </summary>
			public override TrendsFamilyDataDO GetRegimeParameterTrends(Guid machineID, DateTime beginDateTime, DateTime endDateTime)
			{
				TrendsFamilyDataDO family = new TrendsFamilyDataDO();
				foreach (string name in new[] { "Speed", "Vibration" })
				{
					TrendHandlerDO handler = new TrendHandlerDO();
					handler.DIdentifier = new DataIdentifierDO();
					handler.DIdentifier.MachineId = machineID;
					handler.DIdentifier.ParameterId = Guid.NewGuid();
					handler.Parameter = new ParameterProperties();
					handler.Parameter.Identifier = handler.DIdentifier.ParameterId;
					handler.Parameter.Name = name;
					handler.Parameter.UnitType = UnitTypes.mm_s;
					handler.ParamRegion = new ParamRegionProperties();
					family.Handlers.Add(handler);
				}
				for (int minute = 0; minute < 3; minute++)
				{
					TrendDataDO slice = new TrendDataDO();
					slice.TimeStamp = new DateTime(2024, 5, 1, 10, minute, 0);
					slice.Values.Add(minute);
					slice.Values.Add(10 + minute);
					slice.Indexes = new List<short> { 0, 1 };
					family.Data.Add(slice);
				}
				return family;
			}

			/// <summary>
			/// One notation, one velocity unit group and the mm/s unit with its abbreviation. This
			/// is the unit the handlers above use.
			/// </summary>
			public override RefTable GetRefTable()
			{
				RefTable table = new RefTable();
				RefTableNotation notation = new RefTableNotation();
				notation.NotationID = CalcNotations.New;
				table.UnitsTables.AddNotation(notation);
				RefTableUnitGroup velocity = new RefTableUnitGroup();
				velocity.GroupId = UnitGroups.ugVelocitySensor;
				table.UnitsTables.AddUnitGroup(velocity);
				RefTableUnit unit = new RefTableUnit();
				unit.UnitID = UnitTypes.mm_s;
				unit.UnitNameAbbrev = "mm/s";
				table.UnitsTables.AddUnitToGroup(CalcNotations.New, UnitGroups.ugVelocitySensor, unit);
				return table;
			}
		}

		/// <summary>Loads a machine's regime parameters, as TrendViewerWorkerParams does for its node.</summary>
		private sealed class RegimeWorker : TrendViewerWorkerBase
		{
			public RegimeWorker(VDEConnectionController connection) : base(connection) { }

			public void LoadFamily(Guid machineID)
			{
				m_trendsFDDO = m_amc.GetRegimeParameters(machineID);
				// Called with the widest date range, so no loaded slice falls outside it.
				OnAfterLoadFamily(DateTime.MinValue, DateTime.MaxValue);
			}
		}

		private static object Field(TrendViewerWorkerBase worker, string name)
		{
			// Looks the field up on TrendViewerWorkerBase itself, so the name must match its
			// declaration there.
			return typeof(TrendViewerWorkerBase).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(worker);
		}

		// Creates forms: needs a display (xvfb-run under CI).
		[Fact]
		public void TheTrendsWindowFetchesTheFamilysTrendsAndItsCsvItemSavesThem()
		{
			AppDomainSetup setup = new AppDomainSetup();
			// Points the new domain at the test assembly's folder so it can load
			// RegimeTrendsSession.
			setup.ApplicationBase = Path.GetDirectoryName(typeof(TrendViewerWorkerTndTests).Assembly.Location);
			AppDomain server = AppDomain.CreateDomain("VDEServer", null, setup);
			// A unique name per run. The file is deleted in finally.
			string csv = Path.Combine(Path.GetTempPath(), "Zenledor.Tests.trends-" + Guid.NewGuid().ToString("N") + ".csv");
			Form form = new Form();
			try
			{
				VDEFacadeImpl session = (VDEFacadeImpl)server.CreateInstanceAndUnwrap(typeof(RegimeTrendsSession).Assembly.FullName, typeof(RegimeTrendsSession).FullName);
				RegimeWorker worker = new RegimeWorker(new FakeSessionConnectionController(session));
				VDException error = null;
				// Records any exception the worker reports, so the test can require none after the
				// export.
				worker.VDExceptionHandler += (s, e) => error = e.Exception;
				worker.LoadFamily(Guid.NewGuid());
				form.Show();
				try
				{
					worker.PrepareControl(form, null, null);
				}
				catch (DllNotFoundException)
				{
					// Mono has no ole32 for the saved view settings (LoadViewProp): the window is
					// made and its events joined; the rest is done as PrepareControl does it.
					VdeTndVO made = (VdeTndVO)Field(worker, "m_Ctrl");
					made.TrendControl.SetTndViewDAO((ITrendsViewDAO)Field(worker, "m_DAO"));
					form.Controls.Add(made);
					worker.PrepareControl(form, null, null);
				}
				Astd_TndVO.TrendsView chart = ((VdeTndVO)Field(worker, "m_Ctrl")).TrendControl;

				// One header per served handler.
				Assert.Equal(2, chart.TrendsFamily.TrendHeaders.Length);
				foreach (ITrendHeader header in chart.TrendsFamily.TrendHeaders)
				{
					ITrendData data = chart.GetTrendData(header.ID);
					Assert.NotNull(data);
					// Argument 2 is the third slice, at 10:02.
					Assert.Equal(new DateTime(2024, 5, 1, 10, 2, 0), ((DateTime[])data.Arguments)[2]);
					float first = header.Name == "Speed" ? 0f : 10f;
					Assert.Equal(new float[] { first, first + 1, first + 2 }, (float[])data.FirstValues);
				}

				// The export dialog: all data to the file. The part's string table is not in the
				// tree: its loader asks whether to go on, answered yes as a user would; the closing
				// message is closed too.
				System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 50 };
				// Runs every 50 ms while the save is open. The export form gets the file name and
				// "all data" and is accepted. Other visible forms are accepted, except the
				// progress form and the test's own form.
				timer.Tick += delegate
				{
					foreach (Form open in Application.OpenForms.Cast<Form>().Where(f => f != form && f.Visible).ToList())
					{
						TrendViewerExportForm export = open as TrendViewerExportForm;
						if (export != null)
						{
							export.Controls.Find("txtFileName", true)[0].Text = csv;
							((RadioButton)export.Controls.Find("rdoAllData", true)[0]).Checked = true;
							export.AcceptButton.PerformClick();
						}
						else if (!(open is ProgressForm))
						{
							open.AcceptButton.PerformClick();
						}
					}
				};
				// Started before the click, since the dialogs the click opens can only be answered
				// by the timer's ticks.
				timer.Start();
				((ToolStripItem)chart.GetBoundControl(TrendsViewUserAction.SaveToCsv)).PerformClick();
				timer.Dispose();

				Assert.Null(error);
				// The CSV separates fields with the current culture's list separator.
				string separator = Thread.CurrentThread.CurrentCulture.TextInfo.ListSeparator;
				string[] lines = File.ReadAllLines(csv);
				Assert.Contains(lines, line => line.StartsWith("Speed" + separator));
				string[] last = lines[lines.Length - 1].Split(new[] { separator }, StringSplitOptions.None);
				// The last line belongs to the last slice: Speed's 2 and Vibration's 10 + 2.
				Assert.Equal("2", last[1]);
				Assert.Equal("12", last[4]);
			}
			finally
			{
				try
				{
					form.Dispose();
				}
				catch (DllNotFoundException)
				{
					// Mono: the worker saves the view settings through ole32 as its window goes.
				}
				AppDomain.Unload(server);
				File.Delete(csv);
			}
		}
	}
}
