/*
 * Tests that connectivity data objects keep their content when they cross a serializer, a parser
 * or a round trip through a file. MachinePointsDO goes through a BinaryFormatter, a device XML
 * config is parsed under a culture that uses a comma as decimal separator, and HMData is stored to
 * a temporary file and loaded back. A RollingBearingDO goes through ASTDSerializerManager with a
 * BinaryWriter and BinaryReader. Smaller tests check the inspection-report filter flag, the time
 * and clone of the ParamsED_DO snapshot, and the equality of trend parameters. Each test builds an
 * object, sends it along one path and compares the result field by field.
 */
using System;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using Xunit;
using Zenledor.ASTDCommonInterfaces;
using Zenledor.DomainObjects;
using Zenledor.VDEConnectivity;
using Zenledor.VDEFacade;

namespace Zenledor.Tests
{
	public class VDEConnectivitySerializationTests
	{
		[Fact]
		public void MachinePointsCrossTheFormatterPackedInTheirBytesAndAreRebuiltInOrder()
		{
			Guid ema = Guid.NewGuid();
			Guid em = Guid.NewGuid();
			MachinePointsDO points = new MachinePointsDO();
			MachinePoint first = new MachinePoint();
			first.Name = "DE bearing";
			first.Number = 1;
			MachinePoint second = new MachinePoint();
			second.Name = "NDE bearing";
			second.Number = 2;
			// The three maps are linked: ema leads to two ordered machine points and to em, and em
			// leads to one model point. The copy must keep the array order and the links between
			// keys.
			points.m_EMAToMachinePoints.Add(ema, new MachinePoint[] { first, second });
			points.m_EMAToEM.Add(ema, em);
			ModelPointDO modelPoint = new ModelPointDO();
			points.m_EMToModelPoints.Add(em, new ModelPointDO[] { modelPoint });

			// As Remoting sends a result by value.
			BinaryFormatter formatter = new BinaryFormatter();
			MemoryStream stream = new MemoryStream();
			formatter.Serialize(stream, points);
			// The stream is rewound so that Deserialize reads from the start of what Serialize
			// wrote.
			stream.Position = 0;
			MachinePointsDO copy = (MachinePointsDO)formatter.Deserialize(stream);

			// The DOIdentifier must survive both on the outer object and on the nested model
			// point.
			Assert.Equal(points.DOIdentifier, copy.DOIdentifier);
			MachinePoint[] copiedPoints = copy.m_EMAToMachinePoints[ema];
			Assert.Equal(2, copiedPoints.Length);
			Assert.Equal("DE bearing", copiedPoints[0].Name);
			Assert.Equal(2, copiedPoints[1].Number);
			Assert.Equal(em, copy.m_EMAToEM[ema]);
			Assert.Single(copy.m_EMToModelPoints[em]);
			Assert.Equal(modelPoint.DOIdentifier, copy.m_EMToModelPoints[em][0].DOIdentifier);
		}

		[Fact]
		public void DeviceModelReadsFractionalWaveFrequenciesWrittenWithEitherSeparatorUnderACommaCulture()
		{
			// fmin is written with a comma and fmax with a dot. Under ru-RU the comma is the
			// decimal separator, and both must still parse: "0,5" gives 0.5 and "1000.5" gives
			// 1000.5.
			const string config =
				"<CTD-Device><Cfg DeviceType='0'/><Header SW_version='1.0' device_description='pump'/>" +
				"<VibroChannels><wave_settings fmin='0,5' fmax='1000.5' samples='1024'/><spectrum_settings lines='400'/>" +
				"<VibroChannel number='1' unit='102'/></VibroChannels><TachoChannels/></CTD-Device>";
			// The thread culture is saved and restored in finally, so a failed assert cannot leave
			// ru-RU in place for later tests on the same thread.
			CultureInfo culture = Thread.CurrentThread.CurrentCulture;
			Thread.CurrentThread.CurrentCulture = new CultureInfo("ru-RU");
			try
			{
				RTOnlineDeviceModel_DO model = new DeviceConfigXMLParser(config).LoadDeviceModel();

				WaveDO wave = (WaveDO)model.VibroChannels[0].SignalDO;
				Assert.Equal(0.5f, wave.Properties.LowFrequency);
				Assert.Equal(1000.5f, wave.Properties.HighFrequency);
			}
			finally
			{
				Thread.CurrentThread.CurrentCulture = culture;
			}
		}

		[Fact]
		public void InspectionReportFilterDropsTheTachoParametersAgainWhenSetToFalse()
		{
			InspRep_FilterDO filter = new InspRep_FilterDO();
			filter.TachoParametersInParametersFilter = true;

			// Setting the flag back to false after true must be seen when it is read again.
			filter.TachoParametersInParametersFilter = false;

			Assert.False(filter.TachoParametersInParametersFilter);
		}

		[Fact]
		public void DeviceParamsSnapshotGivesNoTimeBeforeSetTimeAndClonesPastANullRegimeParameter()
		{
			ParamsED_DO snapshot = new ParamsED_DO();
			long fileTime;
			((IAstdDevParamsED_DO)snapshot).getTime(out fileTime);
			Assert.Equal(0, fileTime);

			// RegimeParams is keyed by ushort. The null entry under key 1 must not stop Clone, and
			// the clone keeps only key 2.
			snapshot.RegimeParams.Add(1, null);
			snapshot.RegimeParams.Add(2, new OnlineDeviceParamDO());
			ParamsED_DO clone = (ParamsED_DO)snapshot.Clone();
			Assert.Equal(new ushort[] { 2 }, clone.RegimeParams.Keys);
		}

		[Fact]
		public void TrendParametersOfTwoChannelsWithEqualIdsAreNotEqual()
		{
			// The two identifiers differ only in ChannelNumber, so parameter equality has to take
			// the channel into account.
			ExtendedDataIdentifierDO first = new ExtendedDataIdentifierDO();
			first.ChannelNumber = 1;
			ExtendedDataIdentifierDO second = new ExtendedDataIdentifierDO();
			second.ChannelNumber = 2;
			ContinuousTrendParamDO firstParam = new ContinuousTrendParamDO();
			firstParam.DIdentifier = first;
			ContinuousTrendParamDO secondParam = new ContinuousTrendParamDO();
			secondParam.DIdentifier = second;

			Assert.False(firstParam.Equals(secondParam));
		}

		[Fact]
		public void HMDataLoadsBackWhatItStoredButNoFileOfAnotherType()
		{
			HMData data = new HMData();
			data.DataGroupDO[0].MachineData[0].Data[0].ParameterName = "Speed";
			// StoreToTmp returns the path it wrote to; the file is deleted in finally whether or
			// not the asserts pass.
			string file = data.StoreToTmp();
			try
			{
				HMData copy = new HMData();
				copy.Load(file);
				Assert.Equal("Speed", copy.DataGroupDO[0].MachineData[0].Data[0].ParameterName);

				// The file is overwritten with a serialized Version, an object of another type;
				// loading it must throw SerializationException.
				using (FileStream stream = File.Create(file))
					new BinaryFormatter().Serialize(stream, new Version(1, 2));
				Assert.Throws<SerializationException>(() => new HMData().Load(file));
			}
			finally
			{
				File.Delete(file);
			}
		}

		[Fact]
		public void RollingBearingKeepsItsSourceThroughTheSerializerManager()
		{
			RollingBearingDO bearing = new RollingBearingDO();
			bearing.RotationNumber = 2;
			bearing.Source = 1;

			MemoryStream stream = new MemoryStream();
			ASTDSerializerManager manager = new ASTDSerializerManager();
			// The manager writes through a BinaryWriter and reads back through a BinaryReader,
			// given the expected type; the stream is rewound in between so reading starts at
			// offset 0.
			manager.WriteObjectToStream(bearing, new BinaryWriter(stream));
			stream.Position = 0;
			RollingBearingDO copy = (RollingBearingDO)manager.ReadObjectFromStream(new BinaryReader(stream), typeof(RollingBearingDO));

			Assert.Equal(2, copy.RotationNumber);
			Assert.Equal(1, copy.Source);
		}
	}
}
