/*
 * Round-trip tests for two text dumpers. Each test writes a data file to a temporary path, closes
 * it, and hands the path to a dumper that writes into a StringWriter. The checks then look for the
 * written values in the text. Both files are deleted in the finally block whatever happens.
 */
using System;
using System.IO;
using Astd3DataFileLib;
using Xunit;
using Zenledor.Astd3DataFiles;

namespace Zenledor.Tests
{
	// Astd3DataFiles: the APF and bump test dumpers read a data file and write it out as text.
	public class Astd3DumpersTests
	{
		[Fact]
		public void ApfAndBumpDumps_ShowTheFileValues()
		{
			// Each run uses a fresh Guid name, so parallel or repeated runs never share a file.
			// File.Delete in the finally block does not throw if a file was never created.
			string apf = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".apf");
			string bump = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".bmp3");
			try
			{
				Astd3APFDeviceDataFile file = new Astd3APFDeviceDataFile();
				file.Open(apf, E_ASTD3_FILE_OPEN_MODE.E_ASTD3_FILE_OPEN_CREATE);
				file.CreateData(1, 2);
				// All three APF value types get the same amplitudes and phases, so the dump shows
				// these numbers whichever type it prints.
				foreach (APFValueType t in new[] { APFValueType.APFValueTypeMax, APFValueType.APFValueTypeAvg, APFValueType.APFValueTypeMin })
				{
					file.Data.SetAmpl(new float[] { 1, 2 }, t, 0);
					file.Data.SetPhase(new float[] { 3, 4 }, t, 0);
				}
				file.Data.SetFrequency(new ushort[] { 600, 1200 });
				file.Data.SetAveraging(new ushort[] { 7, 8 });
				// Close writes the file out; DumpFile opens it again by path and would not see
				// unsaved data.
				file.Close();
				StringWriter apfDump = new StringWriter();
				new Astd3APFDumper().DumpFile(apf, apfDump, DumpType.DumpTypeFullDump);
				Assert.Contains("Averaging" + Environment.NewLine + "7; 8; ", apfDump.ToString());
				// 600 rpm / 60 = 10 Hz and 1200 / 60 = 20. string.Format uses the current culture,
				// so the expected separator matches the dumper's.
				Assert.Contains(string.Format("{0:0.0000}; {1:0.0000}; ", 10f, 20f), apfDump.ToString());	// rpm shown as Hz

				Astd3BumpDeviceDataFile bumpFile = new Astd3BumpDeviceDataFile();
				bumpFile.Open(bump, E_ASTD3_FILE_OPEN_MODE.E_ASTD3_FILE_OPEN_CREATE);
				bumpFile.WaveSamples = 2;
				bumpFile.ResponseWave = new float[] { 1, 2 };
				bumpFile.SpectrumAmpl = new float[] { 3 };
				bumpFile.SpectrumPhase = new float[] { 4 };
				bumpFile.Close();
				StringWriter bumpDump = new StringWriter();
				new Astd3BumpDeviceDataFileDumper().DumpFile(bump, bumpDump, DumpType.DumpTypeFullDump);
				Assert.Contains("Количество отсчетов волны: 2", bumpDump.ToString());
				// Index 001 pairs with ResponseWave[1] = 2, so samples are numbered from zero with
				// three digits. [.,] lets the match pass under either decimal separator.
				Assert.Matches(@"\b001\s+002[.,]0000", bumpDump.ToString());	// sample 1 of the response
			}
			finally
			{
				File.Delete(apf);
				File.Delete(bump);
			}
		}
	}
}
