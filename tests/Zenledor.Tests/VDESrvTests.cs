/*
 * xUnit tests that run VDESrv code with no database behind it. They feed in-memory inputs and
 * check the results: alarm prognoses, formula parameter lookups, converters, lock requests, cache
 * equality, archive unpacking, trend file loading and scheduler ticks. Several tests replace
 * process-wide state and restore it in a finally block before the next test can see it: the thread
 * culture, ClientCheckerProvider, VDException.ms_reporter, VDEventLogsProvider and the scheduler's
 * static fields. Private static methods and nested types are reached by reflection. The Remoting
 * tests host a TCP server in a second AppDomain so that client and server keep separate static
 * state. VDESrvDataDispatcherTests.Request is shared: the lifetime tests also use it to prove that
 * a lock was freed.
 */
using System;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Threading;
using Xunit;
using Zenledor.DomainObjects;
using Zenledor.VDEConnectivity;
using Zenledor.VDESrv;
using Zenledor.VDESrv.FormulasNS;
using Zenledor.VDESrv.RT;
using Zenledor.VDESrv.RT.Cache;
using Zenledor.VDFObjects;

namespace Zenledor.Tests
{
	// VDESrv: the jobs that need no database: the alarm prognosis of the inspection report,
	// the parameter lookups formulas make, the device/seance converters, the regime SQL filter
	// and the settings crypting.
	public class VDESrvPrognosisTests
	{
		/// <summary>
		/// FILETIME ticks in one day: 86,400 s × 10,000,000 hundred-nanosecond units =
		/// 864,000,000,000, so Now − d × Day steps back d whole days.
		/// </summary>
		const long Day = 864000000000L;
		/// <summary>
		/// A fixed reference instant as a FILETIME, so the samples and the prognosis share one
		/// clock whatever the date of the run.
		/// </summary>
		static readonly long Now = new DateTime(2020, 6, 1).ToFileTime();

		// Daily samples over the last year, newest first (the order the report query gives).
		static void Series(Func<int, double> valueDaysAgo, out long[] times, out double[] values)
		{
			// The newest sample is at index 0 and the oldest at index 363, which keeps the whole
			// series inside one year before Now.
			int count = 364;
			times = new long[count];
			values = new double[count];
			for (int d = 0; d < count; d++)
			{
				// For example, d = 2 gives Now − 1,728,000,000,000, exactly two days earlier.
				times[d] = Now - d * Day;
				values[d] = valueDaysAgo(d);
			}
		}

		[Fact]
		public void FewerThanThreeSamplesGiveNoPrognosis()
		{
			MachineAlarmPrognosisResult r;
			// Two samples, Now and one day before it, must make Prognose return false; the out
			// result is then not inspected.
			Assert.False(new GetInspRepOperationPrognosisBuilder().Prognose(Now, 7, new long[] { Now, Now - Day }, new double[] { 1, 1 }, out r));
		}

		[Fact]
		public void RisingTrendCrossesTheAlarmInFiveDays()
		{
			long[] t; double[] v;
			// 0.01 a day up, 5.00 now, alarm at 5.05: five days ahead.
			Series(d => 5.0 - 0.01 * d, out t, out v);
			MachineAlarmPrognosisResult r;
			Assert.True(new GetInspRepOperationPrognosisBuilder().Prognose(Now, 5.05, t, v, out r));
			// With d days ago the value is 5.0 − 0.01 d, so the value rises 0.01 a day toward Now
			// and needs (5.05 − 5.00) / 0.01 = 5 days more; the check allows ±10,000,000 units,
			// one second, around 5 × Day.
			Assert.InRange(r.AlarmFar, 5 * Day - 10000000, 5 * Day + 10000000);
			// For a perfectly linear series the test expects the near and far estimates to be the
			// same span.
			Assert.Equal(r.AlarmFar, r.AlarmNear);
		}

		[Fact]
		public void FlatTrendHasNoTrustedCrossing()
		{
			long[] t; double[] v;
			Series(d => 5.0, out t, out v);
			MachineAlarmPrognosisResult r;
			Assert.True(new GetInspRepOperationPrognosisBuilder().Prognose(Now, 7, t, v, out r));
			// −1 is the far estimate's "no crossing" result for a series with no slope.
			Assert.Equal(-1, r.AlarmFar);
			// Near is capped at a quarter of the longest prognosis period.
			long cap = (long)(ETCTIMEConstants.PrognosisPeriods[2] / ETCTIMEConstants.Second * 0.25) * ETCTIMEConstants.Second;
			// The cap is a quarter of PrognosisPeriods[2], truncated to whole seconds: the period
			// is divided by Second, multiplied by 0.25, cut by the long cast and multiplied back
			// by Second.
			Assert.Equal(cap, r.AlarmNear);
		}

		[Fact]
		public void ValueAboveTheAlarmIsAnAlarmNow()
		{
			long[] t; double[] v;
			// The newest value is 8.0, already above the alarm level 7, while older values fall
			// slightly.
			Series(d => 8.0 - 0.001 * d, out t, out v);
			MachineAlarmPrognosisResult r;
			Assert.True(new GetInspRepOperationPrognosisBuilder().Prognose(Now, 7, t, v, out r));
			// Both spans are 0 when the current value has already passed the alarm.
			Assert.Equal(0, r.AlarmNear);
			Assert.Equal(0, r.AlarmFar);
		}
	}

	/// <summary>
	/// Checks how WaveEnvelopeParameters finds a stored parameter by value type and unit. A lookup
	/// that misses gives 0 in Test mode and throws in Real mode.
	/// </summary>
	public class VDESrvFormulaParameterTests
	{
		/// <summary>
		/// Builds a parameter set with one vibration RMS value, added under first argument 3, the
		/// Axial direction and the wave owner, with the unit and validity the caller gives.
		/// </summary>
		static VdfParameters OneParameter(float value, UnitTypes unit, ValidityDataTypes validity)
		{
			var props = new VdfParameterProperties();
			props.Initialize(-1L, "RMS", unit, false, SignalTypes.Vibration, ValueTypes.RMS, BandTypes.Undefined,
				10, 1000, 0, 0, false, false);
			var parameters = new VdfParameters();
			// Asserting the add here makes a failed insert stop the test at this point, not later
			// as a confusing lookup miss.
			Assert.True(parameters.AddVibroParameter(3, DirectionTypes.Axial, VdfParameterOwners.paramOwnerWave, props, value,
				EventStatusTypes.Normal, validity));
			return parameters;
		}

		[Fact]
		public void BandWidthParameterReadsTheValue()
		{
			var p = new WaveEnvelopeParameters();
			p.Initialize(MachineFormulasCalcModes.Test, 3, DirectionTypes.Axial, VdfParameterOwners.paramOwnerWave,
				OneParameter(4.5f, UnitTypes.UnitTypeMMPerSecond, ValidityDataTypes.Valid));
			// The enum values are passed as uint; the RMS value in mm/s is expected to come back
			// unchanged.
			Assert.Equal(4.5f, p.BandWidthParameter((uint)ValueTypes.RMS, (uint)UnitTypes.UnitTypeMMPerSecond));
		}

		[Fact]
		public void OtherUnitIsMissingAndGivesZeroInTestMode()
		{
			var p = new WaveEnvelopeParameters();
			p.Initialize(MachineFormulasCalcModes.Test, 3, DirectionTypes.Axial, VdfParameterOwners.paramOwnerWave,
				OneParameter(4.5f, UnitTypes.UnitTypeMMPerSecond, ValidityDataTypes.Valid));
			// Same value type but a different unit is a miss; in Test mode the lookup returns 0
			// and does not fail.
			Assert.Equal(0f, p.BandWidthParameter((uint)ValueTypes.RMS, (uint)UnitTypes.UnitTypeMPerSecond2));
		}

		[Fact]
		public void MissingParameterInterruptsARealCalculation()
		{
			var p = new WaveEnvelopeParameters();
			// The parameter was added under 3 but the lookup is initialised with 4, so nothing
			// matches, and the mode is Real.
			p.Initialize(MachineFormulasCalcModes.Real, 4, DirectionTypes.Axial, VdfParameterOwners.paramOwnerWave,
				OneParameter(4.5f, UnitTypes.UnitTypeMMPerSecond, ValidityDataTypes.Valid));
			// In Real mode a miss is expected to surface as a COMException and end the
			// calculation.
			Assert.Throws<COMException>(() => p.BandWidthParameter((uint)ValueTypes.RMS, (uint)UnitTypes.UnitTypeMMPerSecond));
		}
	}

	/// <summary>
	/// Pure conversion tests: device XML band reading under a foreign culture, device mode and
	/// file-name mapping, seance file types, the regime SQL filter and the settings cipher.
	/// </summary>
	public class VDESrvConverterTests
	{
		[Fact]
		public void RealTimeTagsReadBandFrequenciesWrittenWithADotUnderACommaCulture()
		{
			// One absolute band (5) and one relative band (6), all numbers written with a dot as
			// the decimal separator.
			const string config =
				"<Device><VibroChannels><VibroChannel number='1'>" +
				"<Absolute_bands><band number='5' low_freq='2.5' high_freq='1000.5'/></Absolute_bands>" +
				"<Relative_bands><band number='6' ranges_type='2' lower_bound='0.9' upper_bound='1.1' factor='1.5' shaft='1'/></Relative_bands>" +
				"</VibroChannel></VibroChannels></Device>";
			Guid device = Guid.NewGuid();
			CultureInfo culture = Thread.CurrentThread.CurrentCulture;
			// ru-RU uses a comma as the decimal separator, so "2.5" is read correctly only if the
			// parsing does not depend on the current culture.
			Thread.CurrentThread.CurrentCulture = new CultureInfo("ru-RU");
			try
			{
				RTTagConverter converter = RTTagConverter.GetInstance(-27);
				converter.AddDeviceConfig(device, config);

				// The test expects tag 20005 to return band 5's ranges and tag 20006 band 6's.
				Assert.Equal(2.5f, converter.GetBandProps(20005, device).LowBandRange);
				Assert.Equal(1000.5f, converter.GetBandProps(20005, device).HighBandRange);
				Assert.Equal(0.9f, converter.GetBandProps(20006, device).LowBandRange);
				// The cast shows that band 6 is returned as RelBandProperties; its factor
				// attribute of 1.5 becomes Multiplier.
				Assert.Equal(1.5f, ((RelBandProperties)converter.GetBandProps(20006, device)).Multiplier);
			}
			finally
			{
				// The culture is restored so later tests on this thread do not parse under ru-RU.
				Thread.CurrentThread.CurrentCulture = culture;
			}
		}

		[Fact]
		public void DeviceModesMapByName()
		{
			// Named modes map to the like-named regime states; the cast value 0x80 is expected to
			// give Undefined.
			Assert.Equal(RTOnlineDeviceRegimeStates.Running,
				BusinessLogic.ConverterTypes.ConvertOnlineDeviceModeToDeviceModes(Zenledor.OnlineDevices.CTD_1410Lib.DeviceModes.Running));
			Assert.Equal(RTOnlineDeviceRegimeStates.Error,
				BusinessLogic.ConverterTypes.ConvertOnlineDeviceModeToDeviceModes(Zenledor.OnlineDevices.CTD_1410Lib.DeviceModes.Error));
			Assert.Equal(RTOnlineDeviceRegimeStates.Undefined,
				BusinessLogic.ConverterTypes.ConvertOnlineDeviceModeToDeviceModes((Zenledor.OnlineDevices.CTD_1410Lib.DeviceModes)0x80));
		}

		[Fact]
		public void FileName1401GivesItsTime()
		{
			// The expected value reads "240315" as 2024-03-15 and "123045" as 12:30:45; the
			// trailing "0123" yields 12 milliseconds.
			Assert.Equal(new DateTime(2024, 3, 15, 12, 30, 45, 12),
				BusinessLogic.ConverterTypes.ConvertFileName1401ToString("240315_1230450123"));
		}

		[Fact]
		public void SeanceFileTypesRoundTrip()
		{
			// Trend goes to a device file type and back unchanged.
			var t = BusinessLogic.ConverterTypes.ConvertInspectionDataTypesToDevFileType(SeanceDescriptionDO.InspectionDataTypes.Trend);
			Assert.Equal(SeanceDescriptionDO.InspectionDataTypes.Trend, BusinessLogic.ConverterTypes.ConvertDevFileTypeToInspectionDataTypes(t));
			// Inspection converts to the text "inspections".
			Assert.Equal("inspections", BusinessLogic.ConverterTypes.ConvertInspectionDataTypesToString(SeanceDescriptionDO.InspectionDataTypes.Inspection));
		}

		[Fact]
		public void RegimeFilterPerShowMode()
		{
			// Supervisors see regime 0 only and normal users regime 1 only; a NULL regime counts
			// as 0 in both.
			Assert.Equal(" ISNULL(ME.REGIME, 0) = 0 ", GetOperationBase.GetSQLFilterForRegime("ME", InspectionsShowMode.SUPERVISOR));
			Assert.Equal(" ISNULL(ME.REGIME, 0) = 1 ", GetOperationBase.GetSQLFilterForRegime("ME", InspectionsShowMode.NORMAL_USER));
			// For ALL only part of the filter text is checked.
			Assert.Contains("= ISNULL(ME.REGIME, 0)", GetOperationBase.GetSQLFilterForRegime("ME", InspectionsShowMode.ALL));
		}

		[Fact]
		public void CryptoDataRoundTrips()
		{
			// Cyrillic letters and digits check that non-ASCII characters survive the round trip.
			string secret = "Строка 123";
			string encrypted = CryptoData.EncryptData(secret);
			// The encrypted text must differ from the input, and decrypting it must give the input
			// back exactly.
			Assert.NotEqual(secret, encrypted);
			Assert.Equal(secret, CryptoData.DecryptData(encrypted));
		}
	}

	// VDESrv BaseOperation: an operation begun but never started (BeginOperation, then
	// EndOperation) is disposed at once instead of waiting forever for a run that never comes;
	// a rights failure gives the lock back.
	public class VDESrvOperationLifetimeTests
	{
		[Fact]
		public void OperationThatNeverRanIsDisposedAtOnce()
		{
			// An operation built with two null arguments and never begun or run.
			TestOperation operation = new TestOperation(null, null);
			// Dispose runs on a background thread with a 5 s Join: if it hangs, the test fails
			// after the timeout instead of blocking, and the stuck thread cannot keep the process
			// alive.
			Thread dispose = new Thread(operation.Dispose);
			dispose.IsBackground = true;
			dispose.Start();
			Assert.True(dispose.Join(5000));
		}

		[Fact]
		public void AnOperationRefusedForRightsLeavesNoLockBehind()
		{
			// A unique temp file per run, so the checker does not share state with other runs; it
			// is deleted in finally.
			string path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".xml");
			// Installs the checker process-wide; SetInstance(null) in finally removes it again.
			ClientCheckerProvider.SetInstance(new ClientChecker(path));
			var dispatcher = new DataDispatcher();
			// The operation belongs to a client that was never logged on, so the rights check must
			// fail.
			var operation = new GetMachineElementsListOperation(null, new DataControlObject("Rights", false), Guid.Empty);

			// The static reporter is swapped for a recording one during the refused call and
			// restored afterwards.
			Zenledor.VDEFacade.IExceptionReporter saved = Zenledor.VDEFacade.VDException.ms_reporter;
			Zenledor.VDEFacade.VDException.ms_reporter = new PortDevCallbackTests.RecordingReporter();
			try
			{
				// A client the checker has not logged on has no rights.
				Assert.Throws<Zenledor.VDEFacade.VDESInsufficientRightsOperExecute>(() => operation.Initialize(dispatcher, new ClientHandler()));
			}
			finally
			{
				Zenledor.VDEFacade.VDException.ms_reporter = saved;
				ClientCheckerProvider.SetInstance(null);
				System.IO.File.Delete(path);
			}
			// Another client may now write the structure.
			VDESrvDataDispatcherTests.Request(dispatcher, BlockState.BlockForStructWrite);
		}
	}

	// VDESrv DataDispatcher: the database-wide lock summary after one of two clients releases.
	public class VDESrvDataDispatcherTests
	{
		/// <summary>
		/// Requests a lock of the given state for a data-read operation and asserts that it was
		/// granted; busy is ignored, and the handler is passed by ref and returned so the caller
		/// can release it.
		/// </summary>
		internal static OperationHandler Request(DataDispatcher dispatcher, BlockState state)
		{
			var operation = new OperationHandler();
			operation.RequestedBlockState = state;
			operation.OperationAction = OperationActionType.DataRead;
			Assert.True(dispatcher.RequestForOperaton(ref operation, out var busy));
			return operation;
		}

		[Fact]
		public void ReleasedDatabaseWideLockNoLongerRefusesOtherClients()
		{
			var dispatcher = new DataDispatcher();
			// First client holds a database-wide write lock.
			OperationHandler writer = Request(dispatcher, BlockState.BlockForWrite);
			// The test expects a structure-read lock to be granted while that write lock is held.
			Request(dispatcher, BlockState.BlockForStructRead);
			// Releasing the writer must remove its part from the lock summary, or the next read
			// request would be refused.
			dispatcher.ReleaseOperation(writer);

			// A third client reads while the structure reader still holds its lock.
			Request(dispatcher, BlockState.BlockForRead);
		}
	}
}

namespace Zenledor.Tests
{
	using System.Collections.Generic;
	using System.IO;
	using System.Reflection;
	using ICSharpCode.SharpZipLib.Zip;
	using Zenledor.VDEFacade;
	using Zenledor.VDESrv.Operations.StoreInspection2DB;

	// VDESrv, storing inspections: the settings cache a received parameter is matched
	// against, and unpacking the archives the client sends.
	public class VDESrvInspectionImportTests
	{
		/// <summary>
		/// A relative-band cache entry with only the tacho point number and band range set.
		/// </summary>
		static RelBandPropertyCache RelBand(int tachoNumber, float low, float high)
		{
			RelBandPropertyCache band = new RelBandPropertyCache();
			band.TachoPointNumber = tachoNumber;
			band.BandProperties = new RelBandProperties();
			band.BandProperties.BandType = BandTypes.RelBand;
			band.BandProperties.LowBandRange = low;
			band.BandProperties.HighBandRange = high;
			return band;
		}

		/// <summary>
		/// A condition-band parameter whose relative bands are the given ones, in the given order.
		/// </summary>
		static ParameterCache ConditionBand(params RelBandPropertyCache[] bands)
		{
			ParameterCache parameter = new ParameterCache(new RefTableUnits());
			BandProperties properties = new BandProperties();
			properties.BandType = BandTypes.Condition;
			parameter.Properties = properties;
			// The bands are copied into a new list, so the order passed in is the order stored.
			parameter.RBands = new List<RelBandPropertyCache>(bands);
			return parameter;
		}

		[Fact]
		public void ConditionBandsWithMoreOrFewerRelativeBandsDiffer()
		{
			ParameterCache two = ConditionBand(RelBand(1, 0.9f, 1.1f), RelBand(2, 1.9f, 2.1f));
			ParameterCache one = ConditionBand(RelBand(1, 0.9f, 1.1f));
			// Checked in both directions: Equals must be false whichever side has more bands.
			Assert.False(two.Equals(one));
			Assert.False(one.Equals(two));
		}

		[Fact]
		public void CopiedConditionBandsMatchWhateverTheOrderOfTheirRelativeBands()
		{
			// Neither relative band has every field greater than the other's.
			RelBandPropertyCache first = RelBand(1, 1.9f, 2.1f);
			RelBandPropertyCache second = RelBand(2, 0.9f, 1.1f);
			ParameterCache copy = (ParameterCache)ConditionBand(first, second).Clone();
			ParameterCache reversedCopy = (ParameterCache)ConditionBand(second, first).Clone();
			// After Clone the two parameters must be equal even though their bands were added in
			// reverse order.
			Assert.True(copy.Equals(reversedCopy));
			// Equal hash codes are needed too, since these objects serve as dictionary keys.
			Assert.Equal(copy.GetHashCode(), reversedCopy.GetHashCode());
		}

		[Fact]
		public void RelativeBandWithoutRotationFindsTheStoredOne()
		{
			RelBandProperties properties = new RelBandProperties();
			properties.BandType = BandTypes.Relative;
			properties.LowBandRange = 0.9f;
			properties.HighBandRange = 1.1f;
			// Both caches share this one properties object, so they differ only in RotationNumber.
			properties.Multiplier = 1;
			ParameterCache stored = new ParameterCache(new RefTableUnits());
			stored.Properties = properties;
			// Only the stored entry has a rotation number; the received one leaves it unset.
			stored.RotationNumber = 2;
			ParameterCache received = new ParameterCache(new RefTableUnits());
			received.Properties = properties;

			Guid id = Guid.NewGuid();
			WaveSignalCache channel = new WaveSignalCache();
			// ControlParametersBySettings maps settings to an id; TryGetValue goes through
			// GetHashCode and Equals, so the lookup succeeds only if both ignore RotationNumber
			// for a Relative band.
			channel.ControlParametersBySettings.Add(stored, id);
			Guid found;
			Assert.True(channel.ControlParametersBySettings.TryGetValue(received, out found));
			Assert.Equal(id, found);
		}

		// As zip tools write it: the folder's own entry comes before the file in it.
		static string ArchiveWithAFolder(string folder)
		{
			// The archive sits in the test folder, which is where its contents are expected to
			// unpack.
			string archive = Path.Combine(folder, "received.zip");
			// Disposing the ZipOutputStream finishes the archive and closes the file; the file
			// entry holds three bytes.
			using (ZipOutputStream zip = new ZipOutputStream(File.Create(archive)))
			{
				// A name ending in "/" is a directory entry, written before the file inside it.
				zip.PutNextEntry(new ZipEntry("data/"));
				zip.PutNextEntry(new ZipEntry("data/inspection.dat"));
				zip.Write(new byte[] { 1, 2, 3 }, 0, 3);
			}
			return archive;
		}

		[Fact]
		public void ReceivedArchivesWithAFolderGiveTheirFiles()
		{
			// A unique folder per run, removed with everything in it in finally.
			string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(folder);
			try
			{
				// Expected unpack target: data/inspection.dat beside the archive.
				string file = Path.Combine(Path.Combine(folder, "data"), "inspection.dat");

				// Inspections to store.
				object[] args = { ArchiveWithAFolder(folder), null };
				// ConsiderArchive is private and static, with a ref List<string> parameter; Invoke
				// writes the list back into args[1], which is read after the call.
				typeof(ImportFile2DBOperation).GetMethod("ConsiderArchive", BindingFlags.NonPublic | BindingFlags.Static, null,
					new[] { typeof(string), typeof(List<string>).MakeByRefType() }, null).Invoke(null, args);
				Assert.Equal(new[] { file }, (List<string>)args[1]);
				// Three bytes on disk show that the file entry was written, not just its folder.
				Assert.Equal(3, new FileInfo(file).Length);
				// Deleting the file means the next check can only pass if CheckAndInflate writes
				// it again.
				File.Delete(file);

				// Diagnostic reports.
				IEnumerable<string> reports = (IEnumerable<string>)typeof(ImportDiagRepOperation)
					.GetMethod("CheckAndInflate", BindingFlags.NonPublic | BindingFlags.Static)
					.Invoke(null, new object[] { ArchiveWithAFolder(folder) });
				Assert.Equal(new[] { file }, reports);
				Assert.Equal(3, new FileInfo(file).Length);
			}
			finally
			{
				Directory.Delete(folder, true);
			}
		}
	}

	// VDESrv real time: the ASTD port's facade over Remoting, the trend cache's band list and
	// time grid, the periodic operations' results and the work session's ParamsED data.
	public class VDESrvRTPortsAndCacheTests
	{
		/// <summary>
		/// Server-side facade whose KeepAlive counts pings and fails on the first one.
		/// </summary>
		public class PingedFacade : Zenledor.VD_SCADA_Facade.VDScadaFacade
		{
			/// <summary>
			/// A static field is per AppDomain, so this count lives in the server domain where the
			/// facades run.
			/// </summary>
			public static int Pings;

			public override void KeepAlive()
			{
				// The first ping fails as on a short network error.
				if (Interlocked.Increment(ref Pings) == 1)
					throw new System.Runtime.Remoting.RemotingException("connection lost");
			}

			public override void Dispose()
			{
			}
		}

		/// <summary>
		/// MarshalByRefObject makes clients get a proxy, so reading Pings runs in the server domain
		/// and returns that domain's count.
		/// </summary>
		public class PingedFacadeFactory : MarshalByRefObject, Zenledor.VD_SCADA_Facade.IFacadeFactory
		{
			public Zenledor.VD_SCADA_Facade.VDScadaFacade GetFacade()
			{
				return new PingedFacade();
			}

			public int Pings
			{
				get { return PingedFacade.Pings; }
			}
		}

		/// <summary>Runs in the server's domain: serves the facade factory as a SCADA server does.</summary>
		public static void StartFacadeServer()
		{
			System.Collections.Hashtable props = new System.Collections.Hashtable();
			// Port 0 lets the OS choose a free port; the actual port is read back from the channel
			// below.
			props["port"] = 0;
			props["name"] = "PingedFacadeServer";
			System.Runtime.Remoting.Channels.BinaryServerFormatterSinkProvider formatter = new System.Runtime.Remoting.Channels.BinaryServerFormatterSinkProvider();
			// Full lets the binary formatter on the server side deserialize any serializable type
			// sent by clients.
			formatter.TypeFilterLevel = System.Runtime.Serialization.Formatters.TypeFilterLevel.Full;
			System.Runtime.Remoting.Channels.Tcp.TcpChannel channel = new System.Runtime.Remoting.Channels.Tcp.TcpChannel(props, null, formatter);
			System.Runtime.Remoting.Channels.ChannelServices.RegisterChannel(channel, false);
			// Publishes the factory under the URI "VDScadaFacade", the path the clients use.
			System.Runtime.Remoting.RemotingServices.Marshal(new PingedFacadeFactory(), "VDScadaFacade");
			string uri = ((System.Runtime.Remoting.Channels.ChannelDataStore)channel.ChannelData).ChannelUris[0];
			AppDomain.CurrentDomain.SetData("port", "127.0.0.1:" + new Uri(uri).Port);
		}

		static AppDomain ServeFacade(out string port)
		{
			AppDomainSetup setup = new AppDomainSetup();
			// The new domain loads assemblies from the test assembly's folder, so it can find this
			// test type.
			setup.ApplicationBase = System.IO.Path.GetDirectoryName(typeof(VDESrvRTPortsAndCacheTests).Assembly.Location);
			AppDomain server = AppDomain.CreateDomain("PingedFacadeServer", null, setup);
			// DoCallBack runs the static StartFacadeServer inside the new domain; GetData then
			// carries the port string back.
			server.DoCallBack(StartFacadeServer);
			port = (string)server.GetData("port");
			return server;
		}

		[Fact]
		public void AstdPortOpensAgainAfterItsRelease()
		{
			string port;
			AppDomain server = ServeFacade(out port);
			try
			{
				DeviceTopologyItem item = new DeviceTopologyItem();
				item.PortIdentifier = port;
				AstdPortAccessObjectDispatcher dispatcher = new AstdPortAccessObjectDispatcher(
					new System.Collections.Generic.List<DeviceTopologyItem> { item }, 60000);

				// Create, release, create again: the second CreatePorts must not fail on anything
				// left over from the first set of ports.
				dispatcher.CreatePorts();
				dispatcher.ReleasePorts();
				// As a reconnect to the devices does.
				dispatcher.CreatePorts();
				// A port can be captured by its identifier after the re-creation.
				Assert.NotNull(dispatcher.CapturePort(port));
				dispatcher.ReleasePorts();
			}
			finally
			{
				// Unloading the domain shuts the server and its channel down.
				AppDomain.Unload(server);
			}
		}

		[Fact]
		public void FacadeKeepsPingingAfterAFailedPing()
		{
			string port;
			AppDomain server = ServeFacade(out port);
			try
			{
				// A facade item pointed at the test server; it pings on its own while the test
				// waits.
				FacadeItem facade = new FacadeItem(port, 50);
				// A proxy to the server's factory, used only to read the ping count.
				PingedFacadeFactory factory = (PingedFacadeFactory)Activator.GetObject(
					typeof(PingedFacadeFactory), "tcp://" + port + "/VDScadaFacade");
				DateTime until = DateTime.Now.AddSeconds(5);
				// Polls for up to 5 s until three pings are seen; since the first ping throws,
				// three means pinging went on after the failure.
				while (factory.Pings < 3 && DateTime.Now < until)
					Thread.Sleep(50);
				// Disposing before the assert stops further pings.
				facade.Dispose();

				Assert.True(factory.Pings >= 3, "pings: " + factory.Pings);
			}
			finally
			{
				AppDomain.Unload(server);
			}
		}

		[Fact]
		public void DeviceConfigBandsReadWithADotUnderACommaCulture()
		{
			const string config =
				"<Device><VibroChannels><VibroChannel number='1'>" +
				"<Absolute_bands><band number='5' low_freq='2.5' high_freq='1000.5'/></Absolute_bands>" +
				"<Relative_bands><band number='6' ranges_type='2' lower_bound='0.9' upper_bound='1.1' factor='1.5' shaft='1'/></Relative_bands>" +
				"</VibroChannel></VibroChannels></Device>";
			CultureInfo culture = Thread.CurrentThread.CurrentCulture;
			Thread.CurrentThread.CurrentCulture = new CultureInfo("ru-RU");
			try
			{
				DeviceXMLConfigParser.LoadConfig(config);
				// The bands of the config's channel are copied into a list so they can be checked
				// by index.
				var bands = new System.Collections.Generic.List<FamilyParameterDescriptor>(DeviceXMLConfigParser.GetBands(0));

				Assert.Equal(2.5f, bands[0].LowBandRange);
				Assert.Equal(1000.5f, bands[0].HighBandRange);
				Assert.Equal(0.9f, bands[1].LowBandRange);
				Assert.Equal(1.1f, bands[1].HighBandRange);
				// Relative band 6's factor 1.5 is read as Koefficient.
				Assert.Equal(1.5f, bands[1].Koefficient);
			}
			finally
			{
				Thread.CurrentThread.CurrentCulture = culture;
			}
		}

		[Fact]
		public void TrendTakesTheGridFromItsStartUpToItsLatestSample()
		{
			DateTime start = new DateTime(2024, 3, 15, 12, 0, 0);
			DateTime[] baseTimes = new DateTime[5];
			// Grid points at 0, 10, 20, 30 and 40 s after start.
			for (int i = 0; i < baseTimes.Length; i++)
				baseTimes[i] = start.AddSeconds(10 * i);
			// Samples every 5 s from 15 s on: later than the first base time and denser than the grid.
			TrendHandlerCacheItem trend = new TrendHandlerCacheItem(Guid.NewGuid(), Guid.NewGuid(), 0,
				SignalTypes.stTrend, null, null, -1, null, 5, Guid.NewGuid());
			for (int i = 0; i < 5; i++)
			{
				// Samples at 15, 20, 25, 30 and 35 s with values 1 to 5.
				trend.TrendData.Times[i] = start.AddSeconds(15 + 5 * i);
				trend.TrendData.Data[i] = i + 1;
			}

			RTTrends trends = TrendsTransformer.TransformTrends(new[] { trend }, baseTimes);

			// Grid points 0 and 10 s come before the first sample at 15 s and are not Ok; 20, 30
			// and 40 s are Ok, 40 s included because the latest sample at 35 s is later than 30 s.
			Assert.Equal(new[] { false, false, true, true, true }, trends.Data[0].Ok);
			// 20 s takes the sample at 20 (2), 30 s the sample at 30 (4) and 40 s the latest
			// sample, 5; points that are not Ok hold 0.
			Assert.Equal(new[] { 0f, 0f, 2f, 4f, 5f }, trends.Data[0].Data);
		}

		[Fact]
		public void FailedPeriodicOperationStartReachesTheClient()
		{
			PeriodicOperationsWorkSpace workSpace = new PeriodicOperationsWorkSpace(5,
				BusinessLogic.Instance.PeriodicOperationsController, BusinessLogic.Instance, new OperationHandler());
			workSpace.Activate();
			// A device that is not connected: the file metadata reader cannot start for it.
			PeriodicCommandDO command = new PeriodicCommandDO(PeriodicCommandDO.OperationTypes.GetDeviceFileMetaData);
			command.OperationData = new DeviceFileMetaDataQueryDO(
				new[] { SeanceDescriptionDO.InspectionDataTypes.Trend }, Guid.NewGuid(), new SeanceDescriptionDO.SystemID_ForSeance());
			workSpace.InsertPeriodicCommandDO(command);

			// The restart tries to start the queued command and fails because its device is not
			// connected.
			workSpace.RestartOperations(new ParamsEDEventArgs(Guid.NewGuid(), new ParamsED_DO()));

			// The failure must be stored as the command's result, with HasErrors set, so a client
			// polling by OperationID sees it.
			PeriodicCommandDO.PeriodicResultDO result = workSpace.GetResultFor(command.OperationID);
			Assert.NotNull(result);
			Assert.True(result.HasErrors);
		}

		[Fact]
		public void ParamsEDDataStaysReadableWhileANewDeviceReports()
		{
			WorkSessionOperation session = new WorkSessionOperation(null, null);
			// The first device's ParamsED arrives, giving the session one entry.
			session.OnParamsEDRead(BusinessLogic.Instance, new ParamsEDEventArgs(Guid.NewGuid(), new ParamsED_DO()));

			int read = 0;
			foreach (var entry in session.ParamsEDData)
			{
				// The ParamsED thread reports another device while the client's read goes on.
				session.OnParamsEDRead(BusinessLogic.Instance, new ParamsEDEventArgs(Guid.NewGuid(), new ParamsED_DO()));
				// The loop body runs once: the entry added during the enumeration is not part of
				// it, and adding does not break the enumerator.
				read++;
			}

			Assert.Equal(1, read);
			// Afterwards both devices are stored.
			Assert.Equal(2, session.ParamsEDData.Count);
		}

		[Theory]
		[InlineData(true)]
		[InlineData(false)]
		public void ValidRealTimeCommandsGoOnToTheWorkSession(bool separately)
		{
			// Checked with the commands run both separately and together.
			DataControlObject db = new DataControlObject("RTCommands", false);
			// A single GetCurrentData command asking for a fully filled cache, treated as valid.
			var commands = new List<QueryParameterShellDO> { new QueryParameterDO<object>(
				RealTimeCommandTypes.GetCurrentData, new[] { RealTimeDataCacheStatuses.TotallyFilled }) };

			// No work session is open, so a command that reaches it is refused, not reported done.
			Assert.Throws<VDSrvException>(() => db.TryInitializeRTCommands(new ClientHandler(), commands, separately));
		}
	}
}

namespace Zenledor.Tests
{
	using System.Collections.Generic;
	using System.IO;
	using System.Reflection;
	using Astd3DataFileLib;
	using Zenledor.Astd3DataFiles;
	using Zenledor.AstdFilesCommon;
	using Zenledor.VDESrv.TrendsBBFile;

	// VDESrv, reading fast trend files: the alarm levels a parameter is loaded with, the base
	// timeline merged into time-compressed parameters, and the device/tag order of regime groups;
	// a trend family asked for by an action that has no provider here; and the APF links kept
	// for stop-way trends.
	public class VDESrvTrendFileLoadTests
	{
		[Fact]
		public void OnlyCrossedLowLevelsLoseTheLowAlarm()
		{
			// A unique temp path for the trend file, deleted in finally.
			string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".tnd");
			try
			{
				Astd3TndFile file = new Astd3TndFile();
				file.Open(path, E_ASTD3_FILE_OPEN_MODE.E_ASTD3_FILE_OPEN_CREATE);
				// Tag 7: low alarm 2 below low warning 5 (the normal order); tag 8: crossed.
				foreach (uint tag in new uint[] { 7, 8 })
				{
					IParamASTD3Data param;
					ITndValues values;
					// Each pass creates one parameter trend with a low alarm and a low warning
					// level.
					file.CreateTrend(BandTypes.BT_PARAM, out param, out values);
					param.ParamTag.TagID = tag;
					param.TrendType = Zenledor.AstdFilesCommon.TrendTypes.CONTINUOUS;
					param.CreateFAges().MaxFloat = 10;
					param.PRegion.HaveLowAlarmLevel = param.PRegion.HaveLowWarningLevel = true;
					// Tag 7 has alarm 2 below warning 5; tag 8 has them the other way round, alarm
					// 5 above warning 2.
					param.PRegion.LowAlarmLevel = tag == 7 ? 2 : 5;
					param.PRegion.LowWarningLevel = tag == 7 ? 5 : 2;
					// One sample with a set time, so each trend holds data to load.
					values.CreateWordValues(1);
					values.SetValueTime(0, new DateTime(2021, 3, 4));
				}
				// The file is closed before it is opened again for reading.
				file.Close();

				Astd3TndFile read = new Astd3TndFile();
				read.Open(path, E_ASTD3_FILE_OPEN_MODE.E_ASTD3_FILE_OPEN_READ);
				FastTrendsFamilyDO result = new FastTrendsFamilyDO();
				// Private loader called directly, with a filter for tags 7 and 8 and an empty info
				// object; it fills result.
				typeof(TrendsFileLoad).GetMethod("GetFastTrendsFromFile32", BindingFlags.NonPublic | BindingFlags.Static)
					.Invoke(null, new object[] { read, new FamilyParamFilter(new long[] { 7, 8 }), new FastTrendParametersInfo(), result });
				read.Close();

				// The test expects tag 7 under key 1, which keeps its low alarm, and tag 8 under
				// key 2, which loses it.
				Assert.True(((ContinuousFastTrendParamDO)result.Parameters[1]).ParamRegion.HaveLowAlarmLevel);
				Assert.False(((ContinuousFastTrendParamDO)result.Parameters[2]).ParamRegion.HaveLowAlarmLevel);
			}
			finally
			{
				File.Delete(path);
			}
		}

		[Fact]
		public void BaseTimesEqualToOwnSamplesAreNotRepeated()
		{
			FastTrendsFamilyDO family = new FastTrendsFamilyDO();
			family.Parameters.Add(1, new ContinuousFastTrendParamDO());
			ContinuousTrendRawDataDO raw = new ContinuousTrendRawDataDO();
			// Own samples at 10, 30 and 40 with values 1, 3 and 4; validities and states are
			// zeroed arrays of the same length.
			raw.Times = new long[] { 10, 30, 40 };
			raw.Values = new float[] { 1, 3, 4 };
			raw.Validities = new sbyte[3];
			raw.States = new sbyte[3];
			family.RawData.Add(1, raw);
			FastTrendParametersInfo info = new FastTrendParametersInfo();
			info.TimeCompressedParamBaseTimes = new long[] { 10, 20, 30, 40 };
			// Parameter 1 is marked for merging with the compressed base timeline.
			info.CheckForTimeCompressionParams.Add(1);

			TrendsFileLoad.AddCompressedParamTimes(family, info);

			// Of the base times 10, 20, 30 and 40, only 20 is new and is inserted; 10, 30 and 40
			// are already samples and are not repeated.
			Assert.Equal(new long[] { 10, 20, 30, 40 }, raw.Times);
			// The inserted time 20 takes the value of the sample before it, 1.
			Assert.Equal(new float[] { 1, 1, 3, 4 }, raw.Values);
		}

		[Fact]
		public void RegimeDescriptorsAreSortedByDeviceThenTagUpToTheLastGroup()
		{
			var descriptors = new List<TrendsFileFamilyParameterDescriptorBase>();
			// Pairs of (device, tag) in mixed order.
			foreach (int[] d in new[] { new[] { 2, 9 }, new[] { 1, 5 }, new[] { 1, 3 }, new[] { 2, 4 } })
			{
				descriptors.Add(new TrendsFileFamilyParameterDescriptor32 { DeviceID = d[0], TagID = (uint)d[1] });
			}

			typeof(TrendsFileFamilyWorker).GetMethod("SortFamilyParameterDescriptorsList", BindingFlags.NonPublic | BindingFlags.Static)
				.Invoke(null, new object[] { descriptors });

			// Sorted by device, then tag: (1,3), (1,5), (2,4), (2,9), giving tags 3, 5, 4, 9.
			Assert.Equal(new uint[] { 3, 5, 4, 9 }, descriptors.ConvertAll(d => ((TrendsFileFamilyParameterDescriptor32)d).TagID));
		}

		[Fact]
		public void TrendsFamilyOfAnActionWithoutAProviderFailsWithItsName()
		{
			var parameters = new GetTrendsFamilyDO_Operation.OperationParametersDO(
				GetTrendsFamilyDO_Operation.OperationActionTypes.GetRegimeParameters);
			parameters.MachineID = Guid.NewGuid();
			// Built with two nulls; the failure must come from the missing provider before
			// anything uses them.
			var operation = new GetTrendsFamilyDO_Operation(null, null, parameters);

			var error = Assert.Throws<NotImplementedException>(() => operation.DoExecute());
			// The message names the action, so the missing provider can be found.
			Assert.Contains("GetRegimeParameters", error.Message);
		}

		[Fact]
		public void AnApfLinkWithoutAFrequencyIsKeptWhenNoLinkCoversIt()
		{
			RTTrends trends = new RTTrends();
			trends.ApfLinks.Add(new DeviceAPFData { BandParameterID = 5 });
			trends.ApfLinks.Add(new DeviceAPFData { BandParameterID = 6 });
			// Band 6 has a link without a frequency and another with frequency parameter 3; band 5
			// has only a link without a frequency.
			trends.ApfLinks.Add(new DeviceAPFData { FreqParameterID = 3, BandParameterID = 6 });

			typeof(TrendsFileDispatcher).GetMethod("ClearInvalidAPFLinks", BindingFlags.NonPublic | BindingFlags.Static)
				.Invoke(null, new object[] { trends });

			// The frequency-less link of band 6 is dropped because another link covers band 6;
			// band 5's stays because nothing else covers it.
			Assert.Equal(new uint[] { 5, 6 }, trends.ApfLinks.ConvertAll(l => l.BandParameterID));
			Assert.Equal(3u, trends.ApfLinks[1].FreqParameterID);
		}
	}
}

namespace Zenledor.Tests
{
	using System.Collections;
	using System.Collections.Generic;
	using System.Data.SqlClient;
	using System.IO;
	using System.Reflection;

	// VDESrv service and scheduler: a stop that comes while the SQL connection still opens,
	// and a scheduled run whose tick fails.
	public class VDESrvServiceAndSchedulerTests
	{
		/// <summary>
		/// Event logs whose OpenLog always throws IOException, as if the log file were locked.
		/// </summary>
		sealed class LockedEventLogs : IVDEventLogs
		{
			public IVDEventLog OpenLog(string strDBName) { throw new IOException("log file locked"); }
			public void DeleteEventLog(string strDBName) { }
		}

		[Fact]
		public void ConnectionOpenedAfterTheStopEndsQuietly()
		{
			// OnStop came: ConfigSQLService stopped waiting and disposed the connection and its
			// event; then the pool thread's Open ends.
			SqlConnection connection = new SqlConnection();
			ManualResetEvent complete = new ManualResetEvent(false);
			// Both objects are disposed before the thread procedure runs, matching the state after
			// the stop.
			connection.Dispose();
			complete.Dispose();
			// The private nested argument type is built with the disposed connection and event.
			object args = Activator.CreateInstance(typeof(VDEService).GetNestedType("OpenSqlConnectionThreadProcArgs", BindingFlags.NonPublic),
				connection, complete);

			// The test passes if the procedure returns without throwing on the disposed objects.
			typeof(VDEService).GetMethod("OpenSqlConnectionThreadProc", BindingFlags.NonPublic | BindingFlags.Static)
				.Invoke(null, new[] { args });
		}

		[Fact]
		public void TaskWhoseTickFailsLeavesTheQueue()
		{
			const BindingFlags Static = BindingFlags.NonPublic | BindingFlags.Static;
			Type scheduler = typeof(VDEScheduler);
			// The scheduler's queue and database map are static, so changes here are undone in
			// finally.
			IList queue = (IList)scheduler.GetField("m_TasksListToExecute", Static).GetValue(null);
			var databases = (Dictionary<Guid, string>)scheduler.GetField("m_DatabasesGuids", Static).GetValue(null);
			FieldInfo timerField = scheduler.GetField("m_ScheduleTimer", Static);
			IVDEventLogs logs = VDEventLogsProvider.EventLogs;
			Guid dbGuid = Guid.NewGuid();
			try
			{
				// A midnight task of database Plant is due; the event log cannot be written.
				object task = Activator.CreateInstance(scheduler.GetNestedType("Task", BindingFlags.NonPublic), TimeSpan.Zero);
				// The task is tied to a fresh database guid, which is then named "Plant" in the
				// database map.
				task.GetType().GetProperty("DBGuid").SetValue(task, dbGuid);
				queue.Add(task);
				databases.Add(dbGuid, "Plant");
				// A 2-second timer that is never started, so the tick has a timer to work with.
				timerField.SetValue(null, new System.Timers.Timer(2000));
				// Every event log open now fails, which makes the task's tick fail.
				VDEventLogsProvider.EventLogs = new LockedEventLogs();

				// The timer's tick, on a thread of its own (it sets the thread's culture).
				Exception failure = null;
				// The tick runs on its own thread so the culture it sets does not stay on the test
				// thread; Invoke wraps the thrown exception, which is unwrapped here.
				Thread tick = new Thread(() =>
				{
					try { scheduler.GetMethod("ScheduleMethod", Static).Invoke(null, new object[] { null, null }); }
					catch (TargetInvocationException e) { failure = e.InnerException; }
				});
				tick.Start();
				tick.Join();

				// The IOException is expected to pass out of ScheduleMethod.
				Assert.IsType<IOException>(failure);
				// Even though its tick failed, the task must have left the queue.
				Assert.Empty(queue);
			}
			finally
			{
				// Restores the event logs; the timer is disposed and cleared so later tests start
				// without it.
				VDEventLogsProvider.EventLogs = logs;
				((IDisposable)timerField.GetValue(null)).Dispose();
				timerField.SetValue(null, null);
				databases.Remove(dbGuid);
				// The database entry and any leftover queue items are removed, so the static state
				// is back to empty.
				queue.Clear();
			}
		}
	}
}
