/*
 * Drives the 1410 device driver through fakes of its port interfaces. FakePort hands the driver a
 * FakeTcpDriver that returns canned configuration, parameter, state and inspection bytes, and
 * records every clock set, start, stop, deletion and channel mask it receives, so facts check what
 * the driver sent. An operation is obtained by id from a Driver1410 initialized on the fake port,
 * then run by Initialize, a first RequestData and GetData, the order the helpers follow.
 * ReversingConverter gathers each converted block and returns the bytes reversed, which makes a
 * pass through a converter visible in the result.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using Xunit;
using Zenledor.AstdOnlineDevices;
using Zenledor.OnlineDevices;
using Zenledor.OnlineDevices.CTD_1410Lib;

namespace Zenledor.Tests
{
	/// <summary>
	/// Tests of the 1410 device library (OnlineDevices, AstdOnlineDevices) through fakes of its own
	/// port interfaces: no device and no native library are needed.
	/// </summary>
	public class OnlineDevicesTests
	{
		#region Fakes
		private class FakeTcpDriver : ITcpDriver
		{
			/// <summary>
			/// Public fields hold the canned replies and the recorded calls; Mode starts as
			/// Stopped, which the clock fact relies on.
			/// </summary>
			public DeviceModes Mode = DeviceModes.Stopped;
			public uint State;
			public uint Progress;
			public byte[] Config = new byte[0];
			public byte[] ParamsED = new byte[0];
			public byte[] Inspection = new byte[0];
			public List<long> Times = new List<long>();
			public List<SystemIdForSeance> Starts = new List<SystemIdForSeance>();
			public int Stops;
			public List<SeanceID> Deleted = new List<SeanceID>();
			public uint MaskV, MaskT;

			public string IpAddress { get; set; }
			public ushort Port { get; set; }
			public void Open() { }
			public void Close() { }
			public void GetConfig(out byte[] deviceConfig) { deviceConfig = Config; }
			public void SetConfig(byte[] deviceConfig) { }
			public void GetParamsED(out byte[] paramsED) { paramsED = ParamsED; }
			public void GetState(out DeviceModes mode, out uint state, out uint progress) { mode = Mode; state = State; progress = Progress; }
			public void SetTime(long time) { Times.Add(time); }
			public void Ping() { }
			public void Start(SystemIdForSeance inerId) { Starts.Add(inerId); }
			public void Stop() { Stops++; }
			/// <summary>
			/// Records the masks the driver computes and reports the inspection length as the
			/// buffer size, so GetInspection can copy into a buffer of exactly that size.
			/// </summary>
			public uint GetInspectionBufferSize(uint maskV, uint maskT) { MaskV = maskV; MaskT = maskT; return (uint)Inspection.Length; }
			public void GetInspection(uint maskV, uint maskT, byte[] inspection, out uint dataSize, out bool received)
			{
				Inspection.CopyTo(inspection, 0);
				dataSize = (uint)Inspection.Length;
				received = true;
			}
			public void DeleteSeance(SeanceID SID) { Deleted.Add(SID); }
		}

		private class FakePort : IEthernetDriver
		{
			public FakeTcpDriver Tcp = new FakeTcpDriver();
			public ITcpDriver TcpDriver { get { return Tcp; } }
			/// <summary>
			/// Returns null for FTP; the facts below that need FTP build a real EthernetDriver
			/// instead.
			/// </summary>
			public IFtpDriver FtpDriver { get { return null; } }
		}

		/// <summary>Keeps the bytes of every block and hands them back, reversed, as the result.</summary>
		private class ReversingConverter : IAstdDevConverter
		{
			private List<byte> m_Data = new List<byte>();
			public void Reset() { m_Data.Clear(); }
			/// <summary>
			/// Copies m_dwDataSize bytes from the unmanaged pData pointer into the list and reports
			/// 100 percent on every call.
			/// </summary>
			public void Convert(uint dwNumBlocks, ref tagAstdDev_DataBlock pDataBlocks, out byte pbPercent)
			{
				byte[] block = new byte[pDataBlocks.m_dwDataSize];
				Marshal.Copy(pDataBlocks.pData, block, 0, block.Length);
				m_Data.AddRange(block);
				pbPercent = 100;
			}
			/// <summary>
			/// Returns everything gathered since Reset, reversed: blocks holding {1,2,3,4} come
			/// back as {4,3,2,1}.
			/// </summary>
			public void FinalConvert(uint dwNumBlocks, ref tagAstdDev_DataBlock pDataBlocks, out object ppvObject)
			{
				byte[] result = m_Data.ToArray();
				Array.Reverse(result);
				ppvObject = result;
			}
		}
		#endregion

		private static IAstdDevOperation GetOperation(FakePort port, E_ASTDDEV_OPERATION_IDS id)
		{
			IAstdDevDriver driver = new Driver1410();
			// The driver is initialized with an empty string and 1033 before GetOperation returns
			// the operation object for the numeric id.
			driver.Initialize(port, "", 1033);
			IAstdDevOperation op;
			driver.GetOperation((uint)id, out op);
			return op;
		}

		/// <summary>Initialize and the first RequestData, as the server does for every operation.</summary>
		private static void Request(IAstdDevOperation op, IAstdDevConverter converter, object parameters)
		{
			uint count;
			op.Initialize(converter, parameters, out count);
			// The first RequestData step is where the operation reaches the device, as the clock
			// and start facts show by checking the fake right after it.
			op.RequestData(E_ASTDDEV_CMD_STEP_TYPE.E_ASTDDEV_CS_FIRST, 0, out count);
		}

		private static object Run(IAstdDevOperation op, IAstdDevConverter converter, object parameters)
		{
			Request(op, converter, parameters);
			object data;
			// GetData hands back whatever the operation produced; its type depends on the
			// operation and the converter.
			op.GetData(out data);
			return data;
		}

		[Fact]
		public void DriverMapsIdsToOperationsAndRejectsUnknownOnes()
		{
			FakePort port = new FakePort();
			// Id 22 is given by number and maps to OperationGetState; starting a new seance maps
			// to OperationInspection.
			Assert.IsType<OperationGetState>(GetOperation(port, (E_ASTDDEV_OPERATION_IDS)22));
			Assert.IsType<OperationInspection>(GetOperation(port, E_ASTDDEV_OPERATION_IDS.E_ASTDDEV_OPERATION_ID_START_NEW_SEANCE));
			IAstdDevDriver driver = new Driver1410();
			driver.Initialize(port, "", 1033);
			IAstdDevOperation op;
			COMException ex = Assert.Throws<COMException>(() => driver.GetOperation(999, out op));
			// An unknown id such as 999 throws a COMException whose ErrorCode is 0xEE100007.
			Assert.Equal(unchecked((int)0xee100007), ex.ErrorCode);
		}

		[Fact]
		public void GetDataBeforeAnyRequestRaisesProcessIdle()
		{
			IAstdDevOperation op = GetOperation(new FakePort(), E_ASTDDEV_OPERATION_IDS.E_ASTDDEV_OPERATION_ID_SEANCE_STOP);
			object data;
			COMException ex = Assert.Throws<COMException>(() => op.GetData(out data));
			// Without Initialize and RequestData the operation has nothing to return, and GetData
			// fails with ASTDDEV_ERROR_PROCESSIDLE.
			Assert.Equal((uint)E_ASTDDEV_ERROR_CODE.ASTDDEV_ERROR_PROCESSIDLE, (uint)ex.ErrorCode);
		}

		[Fact]
		public void ConfigWithoutConverterIsHandedBackAsReceived()
		{
			FakePort port = new FakePort();
			port.Tcp.Config = new byte[] { 1, 2, 3 };
			// With a null converter the configuration bytes come back unchanged.
			object data = Run(GetOperation(port, E_ASTDDEV_OPERATION_IDS.E_ASTDDEV_OPERATION_ID_GET_CONFIG), null, null);
			Assert.Equal(new byte[] { 1, 2, 3 }, data);
		}

		[Fact]
		public void DeviceInfoGoesThroughTheConverter()
		{
			FakePort port = new FakePort();
			port.Tcp.ParamsED = new byte[] { 1, 2, 3, 4 };
			// With a converter the device parameters pass through it, so the reversed bytes show
			// the converter was used.
			object data = Run(GetOperation(port, E_ASTDDEV_OPERATION_IDS.E_ASTDDEV_OPERATION_ID_DEVICE_INFO), new ReversingConverter(), null);
			Assert.Equal(new byte[] { 4, 3, 2, 1 }, data);
		}

		[Fact]
		public void GetStateHandsBackTheDeviceState()
		{
			FakePort port = new FakePort();
			port.Tcp.Mode = DeviceModes.Running;
			port.Tcp.State = 5;
			port.Tcp.Progress = 50;
			DeviceState state = (DeviceState)Run(GetOperation(port, E_ASTDDEV_OPERATION_IDS.E_ASTDDEV_OPERATION_ID_GET_STATE), null, null);
			Assert.Equal(DeviceModes.Running, state.Mode);
			Assert.Equal(5u, state.State);
			Assert.Equal(50u, state.Progress);
		}

		[Fact]
		public void InitSetsTheClockOnlyWhenNoSeanceRuns()
		{
			FakePort port = new FakePort();
			Request(GetOperation(port, E_ASTDDEV_OPERATION_IDS.E_ASTDDEV_OPERATION_ID_INIT_DEVICE), null, null);
			// With the fake Stopped the clock is set once; after switching to Running a second
			// init sends no time, so the list keeps one entry.
			Assert.Single(port.Tcp.Times);
			port.Tcp.Mode = DeviceModes.Running;
			Request(GetOperation(port, E_ASTDDEV_OPERATION_IDS.E_ASTDDEV_OPERATION_ID_INIT_DEVICE), null, null);
			Assert.Single(port.Tcp.Times);
		}

		[Fact]
		public void SeanceStartSendsTheFourCodes()
		{
			FakePort port = new FakePort();
			// The four uints become organization, plant, workshop and aggregate codes in that
			// order, and starting also sets the clock once.
			Request(GetOperation(port, E_ASTDDEV_OPERATION_IDS.E_ASTDDEV_OPERATION_ID_SEANCE_START), null, new uint[] { 1, 2, 3, 4 });
			SystemIdForSeance id = Assert.Single(port.Tcp.Starts);
			Assert.Equal(new uint[] { 1, 2, 3, 4 }, new uint[] { id.OrganizationCode, id.PlantCode, id.WorkShopCode, id.AgregateCode });
			Assert.Single(port.Tcp.Times);
		}

		[Fact]
		public void SetTimeSendsTheGivenFileTime()
		{
			FakePort port = new FakePort();
			Request(GetOperation(port, E_ASTDDEV_OPERATION_IDS.E_ASTDDEV_OPERATION_ID_SET_DEVICE_TIME), null, 131000000000000000L);
			Assert.Equal(new long[] { 131000000000000000L }, port.Tcp.Times);
		}

		[Fact]
		public void SeanceStopAndDeleteReachTheDevice()
		{
			FakePort port = new FakePort();
			Request(GetOperation(port, E_ASTDDEV_OPERATION_IDS.E_ASTDDEV_OPERATION_ID_SEANCE_STOP), null, null);
			Assert.Equal(1, port.Tcp.Stops);
			Request(GetOperation(port, E_ASTDDEV_OPERATION_IDS.E_ASTDDEV_OPERATION_ID_SEANCE_DELETE), null, "240315_123045678");
			SeanceID sid = Assert.Single(port.Tcp.Deleted);
			// The seance name reaches the device in SeanceID.ID; casting each element to a byte
			// and decoding as ASCII gives the name back.
			Assert.Equal("240315_123045678", Encoding.ASCII.GetString(Array.ConvertAll(sid.ID, b => (byte)b)));
		}

		[Fact]
		public void InspectionUsesTheChannelMasksAndHandsBackTheBlock()
		{
			FakePort port = new FakePort();
			port.Tcp.Inspection = new byte[] { 9, 8, 7 };
			IAstdDevOperation op = GetOperation(port, E_ASTDDEV_OPERATION_IDS.E_ASTDDEV_OPERATION_ID_START_INSPECTION);
			// Vibro channels 1 and 3 give mask 0x5 (bits 0 and 2) and tacho channel 2 gives 0x2
			// (bit 1): channel n sets bit n-1.
			string channels = "<Data><VibroChannels><VibroChannel number=\"1\"/><VibroChannel number=\"3\"/></VibroChannels>"
				+ "<TachoChannels><TachoChannel number=\"2\"/></TachoChannels></Data>";
			object data = Run(op, null, channels);
			// Inspection may need several GetData calls: until the bytes arrive, each returns an
			// IAstdDevPercent progress object; the loop polls at most 50 times before Finalize
			// ends the operation.
			for (int i = 0; i < 50 && !(data is byte[]); i++)
			{
				Assert.IsAssignableFrom<IAstdDevPercent>(data);
				op.GetData(out data);
			}
			op.Finalize();
			Assert.Equal(new byte[] { 9, 8, 7 }, data);
			Assert.Equal(0x5u, port.Tcp.MaskV);
			Assert.Equal(0x2u, port.Tcp.MaskT);
		}

		[Fact]
		public void EthernetDriverKeepsOneTcpAndOneFtpDriver()
		{
			EthernetDriver driver = new EthernetDriver();
			// Each property returns the same instance on every read, so one EthernetDriver holds
			// one TCP and one FTP driver.
			Assert.Same(driver.TcpDriver, driver.TcpDriver);
			Assert.Same(driver.FtpDriver, driver.FtpDriver);
			// CombinePath joins with a single slash when both parts carry one: "dir/" and "/file"
			// give "dir/file".
			Assert.Equal("dir/file", driver.FtpDriver.CombinePath("dir/", "/file"));
		}

		[Fact]
		public void FtpListingsOfBothFormatsAreParsed()
		{
			IFtpDriver ftp = new EthernetDriver().FtpDriver;
			// In the Unix-style listing the line starting with d is a directory and the other is a
			// file whose size 1234 and date are parsed; a year in place of the time gives a date
			// with no time of day.
			IFtpDirectoryListParser unix = ftp.GetDirectoryListParser(
				"drwxr-xr-x    2 user group     4096 Mar 15 12:30 240315_123045678\r\n"
				+ "-rw-r--r--    1 user group     1234 Mar 15  2023 a.insp\r\n");
			Assert.Equal(2, unix.List.Length);
			Assert.Equal("240315_123045678", Assert.Single(unix.DirectoryList).Name);
			IFtpFile file = Assert.Single(unix.FileList);
			Assert.Equal("a.insp", file.Name);
			Assert.Equal(1234L, file.Size);
			Assert.Equal(new DateTime(2023, 3, 15), file.DateTime);

			// In the DOS-style listing <DIR> marks a directory and otherwise the number is the
			// size; the two-digit year 24 becomes 2024, and 01:05AM becomes 01:05.
			IFtpDirectoryListParser dos = ftp.GetDirectoryListParser(
				"03-15-24  12:30PM       <DIR>          sessions\r\n"
				+ "03-15-24  01:05AM                  77 b.trnd\r\n");
			Assert.Equal("sessions", Assert.Single(dos.DirectoryList).Name);
			file = Assert.Single(dos.FileList);
			Assert.Equal(77L, file.Size);
			Assert.Equal(new DateTime(2024, 3, 15, 1, 5, 0), file.DateTime);
		}
	}
}
