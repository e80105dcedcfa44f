/*
 * Round-trips an APF file and a bump test file. Each test creates the file, sets names and data,
 * closes it, then opens it for reading and compares what comes back. The file is deleted in
 * finally whether or not the checks pass.
 */
using System;
using System.IO;
using Astd3DataFileLib;
using Xunit;
using Zenledor.Astd3DataFiles;

namespace Zenledor.Tests
{
	// Astd3DataFiles: the APF (run-up/coast-down) file and the bump test file are written with
	// their metadata and data on Close and read back by Open.
	public class Astd3DeviceFilesTests
	{
		[Fact]
		public void ApfFile_WritesAndReadsBack()
		{
			string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".apf");
			try
			{
				Astd3APFDeviceDataFile2 file = new Astd3APFDeviceDataFile2();
				file.Open(path, E_ASTD3_FILE_OPEN_MODE.E_ASTD3_FILE_OPEN_CREATE);
				file.MachineName = "M1";
				file.PointName = "P1";
				// Two channels of three values each, as ChannelsCount and ValuesCount read back.
				file.CreateData(2, 3);
				file.DataSectionCount = 2;
				for (ushort ch = 0; ch < 2; ch++)
				{
					// Every value type of both channels gets amplitudes and phases; channel 1's
					// first amplitude and last phase differ from channel 0's, so a mix-up of
					// channels shows.
					foreach (APFValueType t in new[] { APFValueType.APFValueTypeMax, APFValueType.APFValueTypeAvg, APFValueType.APFValueTypeMin })
					{
						file.Data.SetAmpl(new float[] { 1 + ch, 2, 3 }, t, 0, ch);
						file.Data.SetPhase(new float[] { 10, 20, 30 + ch }, t, 0, ch);
					}
					file.Data.SetFrequency(new ushort[] { 100, 200, 300 }, 0, ch);
					file.Data.SetAveraging(new ushort[] { 4, 4, 4 }, 0, ch);
				}
				file.Close();

				Astd3APFDeviceDataFile2 read = new Astd3APFDeviceDataFile2();
				read.Open(path, E_ASTD3_FILE_OPEN_MODE.E_ASTD3_FILE_OPEN_READ);
				Assert.Equal("M1", read.MachineName);
				Assert.Equal(3, read.ValuesCount);
				Assert.Equal(2, read.ChannelsCount);
				// Channel 1's maximum amplitudes start at 1 + 1 = 2, and its minimum phases end at
				// 30 + 1 = 31.
				Assert.Equal(new float[] { 2, 2, 3 }, read.Data.GetAmpl(APFValueType.APFValueTypeMax, 0, 1));
				Assert.Equal(new float[] { 10, 20, 31 }, read.Data.GetPhase(APFValueType.APFValueTypeMin, 0, 1));
				Assert.Equal(new ushort[] { 100, 200, 300 }, read.Data.GetFrequency(0, 0));
				read.Close();
			}
			finally
			{
				File.Delete(path);
			}
		}

		[Fact]
		public void BumpFile_WritesAndReadsBack()
		{
			string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".bmp3");
			try
			{
				Astd3BumpDeviceDataFile file = new Astd3BumpDeviceDataFile();
				file.Open(path, E_ASTD3_FILE_OPEN_MODE.E_ASTD3_FILE_OPEN_CREATE);
				file.PointName = "P2";
				// Four samples, matching the length of the response wave.
				file.WaveSamples = 4;
				file.ResponseWave = new float[] { 1, 2, 3, 4 };
				file.SpectrumAmpl = new float[] { 5, 6 };
				file.SpectrumPhase = new float[] { 7, 8 };
				file.Close();

				Astd3BumpDeviceDataFile read = new Astd3BumpDeviceDataFile();
				// Reading back compares the point name and the three arrays element by element
				// with what was written.
				read.Open(path, E_ASTD3_FILE_OPEN_MODE.E_ASTD3_FILE_OPEN_READ);
				Assert.Equal("P2", read.PointName);
				Assert.Equal(new float[] { 1, 2, 3, 4 }, read.ResponseWave);
				Assert.Equal(new float[] { 5, 6 }, read.SpectrumAmpl);
				Assert.Equal(new float[] { 7, 8 }, read.SpectrumPhase);
				read.Close();
			}
			finally
			{
				File.Delete(path);
			}
		}
	}
}
