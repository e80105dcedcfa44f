/*
 * Round-trips version-1 APF files through a temporary path. Each test fills a file created by
 * Astd3APFDeviceDataFile, closes it, reopens it for reading and checks what comes back. The file
 * is deleted in a finally block even when an assertion fails. The first test reads with both
 * readers and picks out single channels and kinds; the second checks only the event type, which
 * follows from the frequency sequence.
 */
using System;
using System.IO;
using Astd3DataFileLib;
using Xunit;
using Zenledor.Astd3DataFiles;

namespace Zenledor.Tests
{
	// Astd3DataFiles: a version-1 APF file written by Astd3APFDeviceDataFile reads back through the
	// same class and through the version-2 reader, which converts it to one data section.
	public class Astd3APFVersion1Tests
	{
		[Fact]
		public void Version1File_ReadsBackInBothReaders()
		{
			string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".apf");
			try
			{
				Astd3APFDeviceDataFile file = new Astd3APFDeviceDataFile();
				file.Open(path, E_ASTD3_FILE_OPEN_MODE.E_ASTD3_FILE_OPEN_CREATE);
				file.MachineName = "Turbine";
				file.PointName = "P7";
				file.HighFreq = 500;
				// Two channels of three values each. The loop bound and every array below use
				// these sizes, and the version-2 reader reports the second number as ValuesCount.
				file.CreateData(2, 3);
				// Every channel and kind must be set: the writer stores all of them.
				for (int ch = 0; ch < 2; ch++)
				{
					foreach (APFValueType t in new[] { APFValueType.APFValueTypeMax, APFValueType.APFValueTypeAvg, APFValueType.APFValueTypeMin })
					{
						// Channel 1 gets amplitudes {2, 2, 3} and last phase 136 (135 + 1). The
						// reads below look for exactly these values, which proves the channel
						// index is honoured.
						file.Data.SetAmpl(new float[] { 1 + ch, 2, 3 }, t, ch);
						file.Data.SetPhase(new float[] { 45, 90, 135 + ch }, t, ch);
					}
				}
				file.Data.SetFrequency(new ushort[] { 3000, 2000, 1000 });
				file.Data.SetAveraging(new ushort[] { 8, 8, 8 });
				file.Close();

				Astd3APFDeviceDataFile v1 = new Astd3APFDeviceDataFile();
				v1.Open(path, E_ASTD3_FILE_OPEN_MODE.E_ASTD3_FILE_OPEN_READ);
				Assert.Equal("Turbine", v1.MachineName);
				Assert.Equal(500f, v1.HighFreq);
				Assert.Equal(new float[] { 2, 2, 3 }, v1.Data.GetAmpl(APFValueType.APFValueTypeAvg, 1));
				Assert.Equal(new ushort[] { 3000, 2000, 1000 }, v1.Data.GetFrequency());
				v1.Close();

				Astd3APFDeviceDataFile2 v2 = new Astd3APFDeviceDataFile2();
				v2.Open(path, E_ASTD3_FILE_OPEN_MODE.E_ASTD3_FILE_OPEN_READ);
				Assert.Equal("P7", v2.PointName);
				Assert.Equal(3, v2.ValuesCount);
				// After conversion there is one data section, so 0 names that section and 1 the
				// channel, as the expected last phase 136 shows.
				Assert.Equal(new float[] { 45, 90, 136 }, v2.Data.GetPhase(APFValueType.APFValueTypeMin, 0, 1));
				Assert.Equal(new ushort[] { 8, 8, 8 }, v2.Data.GetAveraging(0, 1));
				v2.Close();
			}
			finally
			{
				File.Delete(path);
			}
		}

		[Fact]
		public void Version1File_FallingSpeed_IsStoredAsRundown()
		{
			string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".apf");
			try
			{
				Astd3APFDeviceDataFile file = new Astd3APFDeviceDataFile();
				file.Open(path, E_ASTD3_FILE_OPEN_MODE.E_ASTD3_FILE_OPEN_CREATE);
				file.CreateData(1, 2);
				foreach (APFValueType t in new[] { APFValueType.APFValueTypeMax, APFValueType.APFValueTypeAvg, APFValueType.APFValueTypeMin })
				{
					file.Data.SetAmpl(new float[] { 1, 2 }, t, 0);
					file.Data.SetPhase(new float[] { 45, 90 }, t, 0);
				}
				// The frequency falls from 3000 to 1000 between the two values, and the reader
				// reports this as RundownData.
				file.Data.SetFrequency(new ushort[] { 3000, 1000 });
				file.Data.SetAveraging(new ushort[] { 8, 8 });
				file.Close();

				Astd3APFDeviceDataFile read = new Astd3APFDeviceDataFile();
				read.Open(path, E_ASTD3_FILE_OPEN_MODE.E_ASTD3_FILE_OPEN_READ);
				Assert.Equal(Zenledor.DomainObjects.MachineEventTypes.RundownData, read.EventType);
				read.Close();
			}
			finally
			{
				File.Delete(path);
			}
		}
	}
}
