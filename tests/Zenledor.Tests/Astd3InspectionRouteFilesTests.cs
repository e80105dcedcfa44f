/*
 * Each test builds a file of one kind in a temporary path and fills it through the create methods
 * of its object tree (device, route or inspection, then point, channel, signal, bands). It then
 * closes the file, reopens it read-only and compares the values field by field. The create calls
 * come in tree order because each object is made by its parent. The last two tests check refused
 * input and a parameter channel with no file, and every file is deleted in a finally block.
 */
using System;
using System.IO;
using Astd3DataFileLib;
using Xunit;
using Zenledor.Astd3DataFiles;
using Zenledor.AstdFilesCommon;
using Zenledor.DomainObjects;

namespace Zenledor.Tests
{
	// Astd3DataFiles: the ASTD3 inspection file and route file keep devices/points, channels, waves
	// (words and coefficients), synchro waves, bands and computed values across Close and Open.
	public class Astd3InspectionRouteFilesTests
	{
		[Fact]
		public void InspectionFile_WritesAndReadsBack()
		{
			string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".ins");
			DateTime t0 = DateTime.Today.AddHours(12);	// the file keeps one zone offset, taken now
			try
			{
				Astd3InspectionFile file = new Astd3InspectionFile();
				file.Open(path, E_ASTD3_FILE_OPEN_MODE.E_ASTD3_FILE_OPEN_CREATE);
				// CreateNewDevice adds the device to the open file, and the returned object is
				// then filled in place; those values are what Close keeps.
				IDeviceData device = file.CreateNewDevice();
				device.DeviceNumber = 5;
				device.BeginInspectionTime = t0;
				device.EndInspectionTime = t0.AddHours(1);
				IVibroChannelData channel = device.CreateNewVibroChannel();
				channel.Properties.OrderNumer = 2;
				channel.Properties.SyncroId = 3;
				// A channel made without a signal type carries a wave, so the cast holds. Its
				// words and its A and B coefficients are set separately.
				IWave wave = (IWave)channel.Signal;
				wave.MeasurementTime = t0.AddMinutes(5);
				wave.Properties.Samples = 4;
				wave.Data.AsWord = new ushort[] { 1, 2, 3, 4000 };
				// A and B scale the stored words: AsFloat reads back 0.5 × word − 1, so 4000
				// becomes 1999.
				wave.Data.A = 0.5f;
				wave.Data.B = -1f;
				ISynchroWave marks = device.CreateNewSynchroWave();
				marks.TachoChannelNumber = 1;
				marks.Data.Resolution = 2560;
				marks.Data.Values = new uint[] { 10, 265 };
				// This link is what makes the marks reachable from the wave; the read side finds
				// them in SynchroWaves.
				wave.AddReferenceToSynchroWave(marks);
				IBandData band = channel.Signal.CreateNewBand();
				band.Properties.BandType = BandTypes.VibroAbsolute;
				band.Properties.HighBandRange = 1000;
				band.MeasurementTime = t0.AddMinutes(5);
				band.Value = 3.25f;
				ICalcParameterData peak = channel.Signal.CreateCalcParameter(ValueTypes.Peak);
				peak.MeasurementTime = t0.AddMinutes(5);
				peak.Value = 9.5f;
				IParameterChannelData tacho = device.CreateNewTachoChannel();
				tacho.ChannelNumber = 1;
				tacho.MeasurementTime = t0.AddMinutes(4);
				tacho.IsFloatValue = true;
				tacho.FloatValue = 1490f;
				file.Close();

				Astd3InspectionFile read = new Astd3InspectionFile();
				read.Open(path, E_ASTD3_FILE_OPEN_MODE.E_ASTD3_FILE_OPEN_READ);
				// Assert.Single checks that there is exactly one device and returns it, a pattern
				// the reads below repeat.
				IDeviceData readDevice = Assert.Single(read.Devices);
				Assert.Equal(5u, readDevice.DeviceNumber);
				Assert.Equal(t0.AddHours(1), readDevice.EndInspectionTime);
				IVibroChannelData readChannel = Assert.Single(readDevice.VibroChannels);
				Assert.Equal(2, readChannel.Properties.OrderNumer);
				Assert.Equal(3, readChannel.Properties.SyncroId);
				IWave readWave = (IWave)readChannel.Signal;
				Assert.Equal(t0.AddMinutes(5), readWave.MeasurementTime);
				Assert.Equal(new ushort[] { 1, 2, 3, 4000 }, readWave.Data.AsWord);
				// Worked from A = 0.5 and B = −1: 1 → −0.5, 2 → 0, 3 → 0.5, 4000 → 1999.
				Assert.Equal(new float[] { -0.5f, 0f, 0.5f, 1999f }, readWave.Data.AsFloat);
				ISynchroWave readMarks = Assert.Single(readWave.SynchroWaves);
				Assert.Equal(2560u, readMarks.Data.Resolution);
				Assert.Equal(new uint[] { 10, 265 }, readMarks.Data.Values);
				IBandData readBand = Assert.Single(readChannel.Signal.Bands);
				Assert.Equal(3.25f, readBand.Value);
				Assert.Equal(1000f, readBand.Properties.HighBandRange);
				// The computed peak is found again by its value type, not by position.
				Assert.Equal(9.5f, readChannel.Signal.GetCalcParameter(ValueTypes.Peak).Value);
				IParameterChannelData readTacho = Assert.Single(readDevice.TachoChannels);
				Assert.Equal((short)1, readTacho.ChannelNumber);
				Assert.Equal(1490f, readTacho.FloatValue);
				read.Close();
			}
			finally
			{
				File.Delete(path);
			}
		}

		[Fact]
		public void RouteFile_WritesAndReadsBack()
		{
			string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".rt");
			DateTime t0 = new DateTime(2023, 5, 6, 7, 8, 9);
			try
			{
				Astd3RouteFile file = new Astd3RouteFile();
				file.Open(path, E_ASTD3_FILE_OPEN_MODE.E_ASTD3_FILE_OPEN_CREATE);
				IRouteData route = file.CreateNewRoute();
				route.Properties.Name = "Route A";
				// PointCount is set explicitly here and read back as 1, matching the single point
				// created below.
				route.PointCount = 1;
				IVibroPointData point = route.CreateNewVibroPoint();
				point.MeasurementTime = t0;
				point.MachineName = "Compressor";
				IVibroChannelData channel = point.CreateNewVibroChannel(SignalTypes.Wave);
				channel.Properties.OrderNumer = 1;
				channel.Properties.Direction = DirectionTypes.Axial;
				IWave wave = (IWave)channel.Signal;
				wave.Properties.Samples = 3;
				wave.Data.AsWord = new ushort[] { 7, 8, 9 };
				// Only A is set. Words 7, 8, 9 read back as 14, 16, 18, which shows B left at 0,
				// so AsFloat is just 2 × word.
				wave.Data.A = 2f;
				IBandData band = channel.Signal.CreateNewBand();
				band.Properties.BandType = BandTypes.Absolute;
				band.Value = 4.5f;
				// The relative band is tied to tacho channel 1, the number given to the point's
				// tacho channel below.
				IRelativeBandData order = channel.Signal.CreateNewRelativeBand();
				order.Properties.BandType = BandTypes.Relative1;
				order.TachoChannelNumber = 1;
				order.RelProperties.Multiplier = 2f;
				order.Value = 1.25f;
				// CreatePhase attaches a phase value to the relative band; it reads back through
				// the Phase property.
				order.CreatePhase().Value = 90f;
				IParameterChannelData tacho = point.CreateTachoChannel();
				tacho.ChannelNumber = 1;
				tacho.IsFloatValue = true;
				tacho.FloatValue = 25f;
				file.Close();

				Astd3RouteFile read = new Astd3RouteFile();
				read.Open(path, E_ASTD3_FILE_OPEN_MODE.E_ASTD3_FILE_OPEN_READ);
				IRouteData readRoute = Assert.Single(read.Routes);
				Assert.Equal("Route A", readRoute.Properties.Name);
				Assert.Equal(1u, readRoute.PointCount);
				IVibroPointData readPoint = Assert.Single(readRoute.VibroPoints);
				Assert.Equal(t0, readPoint.MeasurementTime);
				Assert.Equal("Compressor", readPoint.MachineName);
				IVibroChannelData readChannel = Assert.Single(readPoint.VibroChannels);
				Assert.Equal(DirectionTypes.Axial, readChannel.Properties.Direction);
				IWave readWave = (IWave)readChannel.Signal;
				Assert.Equal(new ushort[] { 7, 8, 9 }, readWave.Data.AsWord);
				Assert.Equal(new float[] { 14f, 16f, 18f }, readWave.Data.AsFloat);
				// Plain and relative bands share one Bands array in creation order: the absolute
				// band at 0 and the relative one at 1. The cast below therefore only holds for
				// index 1.
				Assert.Equal(2, readChannel.Signal.Bands.Length);
				Assert.Equal(4.5f, readChannel.Signal.Bands[0].Value);
				IRelativeBandData readOrder = (IRelativeBandData)readChannel.Signal.Bands[1];
				Assert.Equal(2f, readOrder.RelProperties.Multiplier);
				Assert.Equal(90f, readOrder.Phase.Value);
				Assert.Equal(25f, readPoint.TachoChannel.FloatValue);
				read.Close();
			}
			finally
			{
				File.Delete(path);
			}
		}

		[Fact]
		public void VDInspectionFile_WritesAndReadsBack()
		{
			string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".vdi");
			DateTime t0 = new DateTime(2023, 5, 6, 7, 8, 9);
			// The inspection is created under this identifier and must come back with it as
			// InspectionID.
			Guid id = Guid.NewGuid();
			try
			{
				Astd3VDInspectionFile file = new Astd3VDInspectionFile();
				file.Open(path, E_ASTD3_FILE_OPEN_MODE.E_ASTD3_FILE_OPEN_CREATE);
				IInspectionData inspection = file.CreateNewInspection(id);
				inspection.BeginInspectionTime = t0;
				inspection.EndInspectionTime = t0.AddMinutes(30);
				inspection.MachineID = 12;
				IInspVibroPointData point = inspection.CreateNewVibroPoint();
				// The number is set on MachinePoint and the name on ModelPoint; only the name is
				// checked on reading.
				point.MachinePoint.Number = 3;
				point.ModelPoint.Name = "Bearing 1";
				point.MeasurementTime = t0.AddMinutes(1);
				IVibroChannelData channel = point.CreateNewVibroChannel(SignalTypes.Wave);
				channel.Properties.OrderNumer = 2;
				channel.Properties.Direction = DirectionTypes.Axial;
				IWave wave = (IWave)channel.Signal;
				wave.MeasurementTime = t0.AddMinutes(1);
				wave.Properties.Samples = 2;
				wave.Data.AsWord = new ushort[] { 500, 600 };
				IBandData band = channel.Signal.CreateNewBand();
				band.Properties.BandType = BandTypes.UserBand;
				band.Value = 0.75f;
				// Here tacho data hangs off a tacho point of the inspection, not off the vibration
				// point as it does in the route file.
				IInspTachoPointData tachoPoint = inspection.CreateNewTachoPoint();
				tachoPoint.MachinePoint.Number = 4;
				tachoPoint.TachoChannelData.IsFloatValue = true;
				tachoPoint.TachoChannelData.FloatValue = 2980f;
				file.Close();

				Astd3VDInspectionFile read = new Astd3VDInspectionFile();
				read.Open(path, E_ASTD3_FILE_OPEN_MODE.E_ASTD3_FILE_OPEN_READ);
				IInspectionData readInspection = Assert.Single(read.Inspections);
				Assert.Equal(id, readInspection.InspectionID);
				Assert.Equal(12u, readInspection.MachineID);
				Assert.Equal(t0.AddMinutes(30), readInspection.EndInspectionTime);
				IInspVibroPointData readPoint = Assert.Single(readInspection.VibroPoints);
				Assert.Equal("Bearing 1", readPoint.ModelPoint.Name);
				IVibroChannelData readChannel = Assert.Single(readPoint.VibroChannels);
				Assert.Equal(2, readChannel.Properties.OrderNumer);
				Assert.Equal(DirectionTypes.Axial, readChannel.Properties.Direction);
				Assert.Equal(new ushort[] { 500, 600 }, ((IWave)readChannel.Signal).Data.AsWord);
				Assert.Equal(0.75f, Assert.Single(readChannel.Signal.Bands).Value);
				Assert.Throws<NotSupportedException>(() => readChannel.Signal.Bands[0].Value = 1f);	// read-only file
				Assert.Equal(2980f, Assert.Single(readInspection.TachoPoints).TachoChannelData.FloatValue);
				read.Close();
			}
			finally
			{
				File.Delete(path);
			}
		}

		// An envelope keeps its pass bands (low, high) and a remainder band without entries reads
		// back; the text dump takes the envelope's synchro waves from the envelope itself.
		[Fact]
		public void VDInspectionFile_EnvelopeFiltersAndEmptyRemainderReadBack()
		{
			string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".vdi");
			try
			{
				Astd3VDInspectionFile file = new Astd3VDInspectionFile();
				file.Open(path, E_ASTD3_FILE_OPEN_MODE.E_ASTD3_FILE_OPEN_CREATE);
				ASTD3_SYSTEM_ID systemID = file.SystemID;
				// The system ID is read into a local, and its three names are set from one
				// converted char array. The local is then written back, so the file has the names
				// before anything is dumped.
				systemID.OrganizationName = systemID.PlantName = systemID.WorkShopName = Astd3DataFilesBase.ConvertCSharpStringToCharArray("Plant");
				file.SystemID = systemID;
				IInspVibroPointData point = file.CreateNewInspection(Guid.NewGuid()).CreateNewVibroPoint();
				IVibroChannelData channel = point.CreateNewVibroChannel(SignalTypes.Envelope);
				IEnvelope envelope = (IEnvelope)channel.Signal;
				envelope.Properties.Samples = 2;
				// One pass band, 500 to 2000, is added; GetFilter(0) reads it back with both
				// edges.
				envelope.Properties.AddFilter(new PassBand { LowFrequency = 500, HighFrequency = 2000 });
				envelope.Data.AsWord = new ushort[] { 5, 6 };
				// No entries are added to the remainder band, so the read side must cope with an
				// empty Bands list.
				IRemainderBandData remainder = channel.Signal.CreateNewRemainderBand();
				remainder.Properties.BandType = BandTypes.RemainderBand;
				remainder.Value = 0.5f;
				file.Close();

				Astd3VDInspectionFile read = new Astd3VDInspectionFile();
				read.Open(path, E_ASTD3_FILE_OPEN_MODE.E_ASTD3_FILE_OPEN_READ);
				// Three nested Assert.Single calls: one inspection, holding one point, holding one
				// channel.
				IVibroChannelData readChannel = Assert.Single(Assert.Single(Assert.Single(read.Inspections).VibroPoints).VibroChannels);
				PassBand filter = ((IEnvelope)readChannel.Signal).Properties.GetFilter(0);
				Assert.Equal(500f, filter.LowFrequency);
				Assert.Equal(2000f, filter.HighFrequency);
				Assert.Empty(((IRemainderBandData)Assert.Single(readChannel.Signal.Bands)).Bands);
				StringWriter dump = new StringWriter();
				string error;
				// DumpTXT reports failure through its result and explains it in error, which
				// becomes the assertion message.
				Assert.True(read.DumpTXT(dump, DUMP_MODE.Regular, out error), error);
				read.Close();
			}
			finally
			{
				File.Delete(path);
			}
		}

		// A channel with a signal type the point refuses throws and leaves no empty entry behind,
		// so the file still closes.
		[Fact]
		public void RefusedChannelSignalType_LeavesNoChannel()
		{
			string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".vdi");
			// A second temporary path, because the same check is made on a route file as well as
			// on a VD inspection file.
			string routePath = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".rt");
			try
			{
				Astd3VDInspectionFile file = new Astd3VDInspectionFile();
				file.Open(path, E_ASTD3_FILE_OPEN_MODE.E_ASTD3_FILE_OPEN_CREATE);
				IInspVibroPointData point = file.CreateNewInspection(Guid.NewGuid()).CreateNewVibroPoint();
				// NotSignal is the signal type that both point kinds refuse with
				// Astd3DataFileException.
				Assert.Throws<Astd3DataFileException>(() => point.CreateNewVibroChannel(SignalTypes.NotSignal));
				Assert.Empty(point.VibroChannels);
				file.Close();

				Astd3RouteFile routeFile = new Astd3RouteFile();
				routeFile.Open(routePath, E_ASTD3_FILE_OPEN_MODE.E_ASTD3_FILE_OPEN_CREATE);
				IVibroPointData routePoint = routeFile.CreateNewRoute().CreateNewVibroPoint();
				Assert.Throws<Astd3DataFileException>(() => routePoint.CreateNewVibroChannel(SignalTypes.NotSignal));
				Assert.Empty(routePoint.VibroChannels);
				routeFile.Close();
			}
			finally
			{
				File.Delete(path);
				File.Delete(routePath);
			}
		}

		// A stroboscopic channel averages only repeated values of the same kind: an integer value
		// set first leaves the first float value as it is.
		[Fact]
		public void StroboscopicChannel_FirstFloatValueAfterAnIntValueIsKept()
		{
			// The channel is built on its own, with no file, and given the stroboscopic signal
			// type.
			IParameterChannelData channel = new ParameterChannelData(SignalTypes.SIGNAL_STROBOSCOPICTIMEWAVE);
			channel.IntValue = 10;
			channel.FloatValue = 4f;
			Assert.Equal(4f, channel.FloatValue);
			channel.FloatValue = 6f;
			// The second float is averaged with the first: (4 + 6) / 2 = 5.
			Assert.Equal(5f, channel.FloatValue);
		}
	}
}
