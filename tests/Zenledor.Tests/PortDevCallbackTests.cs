/*
 * Tests how the port device callback handles route-load error strings, and tests the manual route
 * data dialog, with no device connected. Callbacks are built with FormatterServices, so no
 * constructor runs; only the private fields each path reads are filled in, through Set. Reports
 * are captured by swapping the static VDException.ms_reporter for a RecordingReporter, and the old
 * reporter is put back in a finally block. Any ReportForm opened during the call is closed by a
 * WinForms timer. ContinueOnMissingStrings runs before any text is loaded.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Runtime.Serialization;
using System.Windows.Forms;
using DeviceConnection_MsgReport;
using PDObjects_DeviceInterfacesLib;
using Xunit;
using Zenledor.VDEFacade;
using PortDevCallback = Zenledor.VDEaxPDVO.VELDELIX_PortDev_XCallback;

namespace Zenledor.Tests
{
	public class PortDevCallbackTests
	{
		/// <summary>
		/// Collects each report instead of showing it. Every overload casts to VDException, so
		/// reporting any other exception type throws InvalidCastException inside the code under
		/// test.
		/// </summary>
		internal sealed class RecordingReporter : IExceptionReporter
		{
			public readonly List<VDException> Reports = new List<VDException>();
			public void Report(Exception ex) { Reports.Add((VDException)ex); }
			public void Report(Exception ex, ReportType enReportFlags) { Reports.Add((VDException)ex); }
			public void Report(Exception ex, string strUserName, string strDBName) { Reports.Add((VDException)ex); }
			public void Report(Exception ex, ReportType enReportFlags, string strUserName, string strDBName) { Reports.Add((VDException)ex); }
		}

		/// <summary>
		/// Writes a private instance field of the callback by name. A misspelt name makes GetField
		/// return null, and the call then throws NullReferenceException.
		/// </summary>
		private static void Set(object target, string field, object value)
		{
			typeof(PortDevCallback).GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(target, value);
		}

		/// <summary>
		/// The part's string table is not in the first commit: answer the loader's "missing string
		/// resource, continue?" question with Yes, as a user would, so the texts show as ##ID##.
		/// </summary>
		internal static void ContinueOnMissingStrings(string partNamespace)
		{
			// Finds the loader class by its full name in the callback's assembly, so the namespace
			// passed in must be the one the loader is declared in.
			Type loader = typeof(PortDevCallback).Assembly.GetType(partNamespace + ".ResourceLoaderStr");
			FieldInfo rm = loader.GetField("s_rm", BindingFlags.NonPublic | BindingFlags.Static);
			// Creates a resource manager only when none is set yet, so a manager created earlier
			// in the run is kept.
			if (rm.GetValue(null) == null)
				rm.SetValue(null, new ResourceManager(partNamespace + ".Resources.Strings", loader.Assembly));
			FieldInfo action = loader.GetField("s_action", BindingFlags.NonPublic | BindingFlags.Static);
			// The field's enum type is not referenced directly, so the value is built with
			// Enum.ToObject from the integer of DialogResult.Yes. The stored value is whichever
			// member of that enum has that integer.
			action.SetValue(null, Enum.ToObject(action.FieldType, (int)DialogResult.Yes));
		}

		[Fact]
		public void LoadRoutesDataErrorsOfStd3300LogsDeviceErrorsAndParametersOverTheLimit()
		{
			// A route of one point "P1" with 33 named parameters was loaded into an STD-3300,
			// which holds 32 per point; the device reports parameter 1 with code -8 (point not loaded).
			PortDevCallback callback = (PortDevCallback)FormatterServices.GetUninitializedObject(typeof(PortDevCallback));
			// Only the fields set here hold values; every other field of the uninitialized
			// callback stays null or zero.
			Set(callback, "m_DicDevType", EN_DATA_SOURCES_tag.DS_STD_3300);
			Set(callback, "PointsNames", new List<string> { "P1" });
			SortedList<int, string> names = new SortedList<int, string>();
			// Names 1 to 33 put one parameter over the limit: 33 - 32 = 1.
			for (int n = 1; n <= 33; n++)
				names.Add(n, "A" + n);
			Set(callback, "m_NamedPointParams", new SortedList<int, SortedList<int, string>> { { 1, names } });
			Set(callback, "m_PhasedPointParams", new SortedList<int, SortedList<int, bool>>());
			ContinueOnMissingStrings("Zenledor.VDEaxPDVO");

			RecordingReporter reporter = new RecordingReporter();
			IExceptionReporter saved = VDException.ms_reporter;
			VDException.ms_reporter = reporter;
			int reportFormsClosed = 0;
			// A WinForms timer ticks only while a message loop runs, so it fires inside the modal
			// loop of a report form opened during the call and closes that form every 200 ms.
			Timer closer = new Timer { Interval = 200 };
			closer.Tick += delegate
			{
				// The open forms are copied into a list first, because closing a form changes
				// Application.OpenForms while it is being enumerated.
				foreach (Form form in new List<Form>(Application.OpenForms.Cast<Form>()))
				{
					if (form is ReportForm)
					{
						reportFormsClosed++;
						form.Close();
					}
				}
			};
			try
			{
				closer.Start();
				callback.AfterLoadRoutesDataErrors("0;1;-8");
			}
			finally
			{
				closer.Stop();
				// Restores the static reporter even when the call throws, so later tests report
				// through the original one.
				VDException.ms_reporter = saved;
			}

			// Exactly one report form is expected, plus two recorded reports: an error first, then
			// a warning, both with source P1 and with different messages.
			Assert.Equal(1, reportFormsClosed);
			Assert.Equal(2, reporter.Reports.Count);
			Assert.Equal(MessageType.MSG_ERROR, reporter.Reports[0].MessageType);
			Assert.Equal(MessageType.MSG_WARNING, reporter.Reports[1].MessageType);
			Assert.All(reporter.Reports, r => Assert.Equal("P1", r.Source));
			Assert.NotEqual(reporter.Reports[0].Message, reporter.Reports[1].Message);
		}

		[Fact]
		public void ManualRouteDataDialogShowsRpmAndStoresItBackUnchangedOnOk()
		{
			// A rotation speed of 25 (unit 202, rpm) is shown as 1500; OK without edits.
			Zenledor.VDEConnectivity.HMData data = new Zenledor.VDEConnectivity.HMData();
			// Uses the first parameter of the first machine of the first group, so HMData must
			// already hold those entries after construction.
			Zenledor.VDEConnectivity.IHMDataDO speed = data.DataGroupDO[0].MachineData[0].Data[0];
			speed.ParameterName = "Speed";
			speed.MeasuredUnits = 202;
			speed.Value = 25f;
			speed.IsHaveData = true;
			ContinueOnMissingStrings("Zenledor.VDEaxPDVO");

			// Disposing the dialog after OK leaves the stored value ready to compare with the
			// original 25.
			using (Form dialog = new Zenledor.VDEaxPDVO.DlgManualRouteDataInput(data, new RefTable(), "Route 1"))
			{
				dialog.Show();
				DataGridView grid = (DataGridView)dialog.Controls.Find("dgwMachineParamsData", true)[0];
				// Cell 2 of the first row holds the value as displayed, compared as a string.
				Assert.Equal("1500", grid.Rows[0].Cells[2].Value);
				((Button)dialog.Controls.Find("butOK", true)[0]).PerformClick();
			}

			// OK with no edit must convert the displayed value back to exactly 25.
			Assert.Equal(25f, speed.Value);
		}

		[Fact]
		public void LoadRoutesDataErrorsOfStd3400ReportsNothing()
		{
			PortDevCallback callback = (PortDevCallback)FormatterServices.GetUninitializedObject(typeof(PortDevCallback));
			// Same input string as the STD-3300 case, but with only the device type set and no
			// points or names. No closer timer is started, because nothing is expected to open.
			Set(callback, "m_DicDevType", EN_DATA_SOURCES_tag.DS_STD_3400);

			RecordingReporter reporter = new RecordingReporter();
			IExceptionReporter saved = VDException.ms_reporter;
			VDException.ms_reporter = reporter;
			try
			{
				callback.AfterLoadRoutesDataErrors("0;1;-8");
			}
			finally
			{
				VDException.ms_reporter = saved;
			}

			Assert.Empty(reporter.Reports);
		}
	}
}
