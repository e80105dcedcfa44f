/*
 * Tests for the 64-bit trend file Astd3TndFile3 and for the tools built on it. WriteTrendFile
 * builds a shared two-trend file: a REAL32 parameter and a UINT16 relative band with a family. The
 * round-trip and compressor tests both read it back. The remaining tests build their own files to
 * check value conversion on write and the column layout of Trend3Dumper's CSV dump. Trends are
 * found by creation index or by 64-bit tag, via GetIndexByTag.
 */
using System;
using System.IO;
using Astd3DataFileLib;
using Xunit;
using Zenledor.Astd3DataFiles;
using Zenledor.DomainObjects;
using Zenledor.TagConversionUtilsLib;

namespace Zenledor.Tests
{
	// Astd3DataFiles: the 64-bit trend file (Astd3TndFile3): descriptors, values, validities,
	// families and the parameter CRC are written on Close and read back by Open.
	public class Astd3TndFile3Tests
	{
		/// <summary>
		/// Builds the shared two-trend file at path. bandCrc is read from the band's tag after
		/// Close, since the CRC is filled in when the file is written.
		/// </summary>
		internal static void WriteTrendFile(string path, DateTime t0, out uint bandCrc)
		{
			// The same Astd3DataFileTypes value is passed to the reader, so both sides agree on
			// the file kind.
			Astd3TndFile3 file = new Astd3TndFile3(Astd3DataFileTypes.T3DataFile);
			file.Open(path, E_ASTD3_FILE_OPEN_MODE.E_ASTD3_FILE_OPEN_CREATE);
			file.MachineName = "Fan 2";
			file.MachineState = MachineStateTypes.MachineStateTypeSerious;

			IParamTag3 tag;
			ITrendDescriptor3 descriptor;
			ITrendData3 data;
			// The count 3 sizes the trend, and the REAL32 data type must match the float array
			// given to SetValues.
			file.CreateTrend(3, BandTypes.TrendType, TrendTypes.TrendTypeParameter, DataTypes.REAL32, out tag, out descriptor, out data);
			tag.Tag64.TagID = TagConverter.MakeRegimeParameterIntTag(5, ParameterTagIDs.tidParameterValue);
			tag.BeginTime = t0;
			// TimeStep is in ticks. Only this trend sets it; the band keeps the default 1 s step.
			descriptor.TimeStep = TimeSpan.FromSeconds(2).Ticks;
			descriptor.PProperties.Name = "Speed";
			data.SetValues(new float[] { 1.5f, 2.5f, 3.5f });
			// Validities are stored as given per value; 7 at index 1 is checked unchanged after
			// reading.
			data.SetValidities(new sbyte[] { 0, 7, 0 });

			file.CreateTrend(2, BandTypes.RelUpperBandType, TrendTypes.TrendTypeParameter, DataTypes.UINT16, out tag, out descriptor, out data);
			tag.Tag64.TagID = TagConverter.MakeVibroParameterIntTag(1, ParameterTagIDs.tidParameterValue, 2, 3);
			tag.BeginTime = t0;
			// A RelUpperBandType trend returns a descriptor that can be cast to
			// IRelBandDescriptor3.
			IRelBandDescriptor3 band = (IRelBandDescriptor3)descriptor;
			band.TachoParameterTag.TagID = TagConverter.MakeTachoParameterIntTag(4, ParameterTagIDs.tidParameterValue);
			band.RBProperties.Multiplier = 2;
			band.RBProperties.HighBandRange = 120;
			// PhaseTag is only assigned after CreatePhaseTag has made it.
			band.CreatePhaseTag();
			band.PhaseTag.TagID = 77;
			// 65000 is above 32767, so it checks that UINT16 values stay unsigned.
			data.SetValues(new ushort[] { 100, 65000 });

			IFamily3 family = file.CreateFamily();
			family.FamilyProperties.Name = "Drive";
			// The family member refers to the band by its 64-bit tag ID.
			family.CreateFamilyMembers(1)[0].TagID = tag.Tag64.TagID;
			file.Close();
			// Read after Close because the CRC is computed on write.
			bandCrc = tag.CRC32;
		}

		[Fact]
		public void TrendFile3_WritesAndReadsBack()
		{
			string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".t3");
			DateTime t0 = new DateTime(2022, 1, 2, 3, 4, 5);
			try
			{
				uint bandCrc;
				WriteTrendFile(path, t0, out bandCrc);

				Astd3TndFile3 read = new Astd3TndFile3(Astd3DataFileTypes.T3DataFile);
				read.Open(path, E_ASTD3_FILE_OPEN_MODE.E_ASTD3_FILE_OPEN_READ);
				Assert.Equal("Fan 2", read.MachineName);
				Assert.Equal(MachineStateTypes.MachineStateTypeSerious, read.MachineState);
				Assert.Equal(2, read.TrendCount);
				Assert.Equal(t0, read.BeginTime);
				// Two values at the default 1 s step give EndTime = t0 + 2 × 1 s.
				Assert.Equal(t0.AddSeconds(2), read.ParamTags[1].EndTime);	// 2 values of the default 1 s step

				ITrendDescriptor3 descriptor = read.GetTrendDescriptor(0);
				Assert.Equal("Speed", descriptor.PProperties.Name);
				Assert.Equal(TimeSpan.FromSeconds(2).Ticks, descriptor.TimeStep);
				ITrendData3 data = read.GetTrendData(0);
				Assert.Equal(new float[] { 1.5f, 2.5f, 3.5f }, data.GetFloatValues());
				Assert.Equal(new sbyte[] { 0, 7, 0 }, data.GetValidities());

				// The same TagConverter call rebuilds the 64-bit ID, and the band is found at
				// index 1, its creation order.
				int bandIndex = read.GetIndexByTag(TagConverter.MakeVibroParameterIntTag(1, ParameterTagIDs.tidParameterValue, 2, 3));
				Assert.Equal(1, bandIndex);
				Assert.NotEqual(0u, bandCrc);
				Assert.Equal(bandCrc, read.ParamTags[bandIndex].CRC32);
				IRelBandDescriptor3 band = (IRelBandDescriptor3)read.GetTrendDescriptor(bandIndex);
				Assert.Equal(BandTypes.RelUpperBandType, band.RBProperties.BandType);
				Assert.Equal(2f, band.RBProperties.Multiplier);
				Assert.Equal(120f, band.RBProperties.HighBandRange);
				Assert.Equal(77L, band.PhaseTag.TagID);
				Assert.Equal(new ushort[] { 100, 65000 }, read.GetTrendData(bandIndex).GetUInt16Values());

				Assert.Equal("Drive", read.Families[0].FamilyProperties.Name);
				Assert.Equal(read.ParamTags[1].Tag64.TagID, read.Families[0].FamilyMembers[0].TagID);
				read.Close();
			}
			finally
			{
				File.Delete(path);
			}
		}

		// TrendFile3Compressor copies a trend file with every trend stored LZ4-packed; the copy
		// reads back with the same values.
		[Fact]
		public void Compressor_CopyReadsBackTheSameValues()
		{
			string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".t3");
			string packed = path + ".packed";
			try
			{
				uint bandCrc;
				WriteTrendFile(path, new DateTime(2022, 1, 2, 3, 4, 5), out bandCrc);
				// Compress reads the source path and writes a separate file; the source is left as
				// it was.
				new TrendFile3Compressor().Compress(path, packed);

				Astd3TndFile3 read = new Astd3TndFile3(Astd3DataFileTypes.T3DataFile);
				read.Open(packed, E_ASTD3_FILE_OPEN_MODE.E_ASTD3_FILE_OPEN_READ);
				Assert.Equal(2, read.TrendCount);
				// The Compressed flag shows the copy stores trend data packed, yet the values read
				// back equal the source's.
				Assert.True(read.GetTrendDescriptor(1).Compressed);
				Assert.Equal(new float[] { 1.5f, 2.5f, 3.5f }, read.GetTrendData(0).GetFloatValues());
				Assert.Equal(new sbyte[] { 0, 7, 0 }, read.GetTrendData(0).GetValidities());
				Assert.Equal(new ushort[] { 100, 65000 }, read.GetTrendData(1).GetUInt16Values());
				// Descriptor extras such as the phase tag are carried into the copy too.
				Assert.Equal(77L, ((IRelBandDescriptor3)read.GetTrendDescriptor(1)).PhaseTag.TagID);
				read.Close();
			}
			finally
			{
				File.Delete(path);
				File.Delete(packed);
			}
		}

		// Trend3Dumper's CSV dump writes one column per value trend, one row per time step, and
		// leaves the time trends (IsTimeTag) out.
		[Fact]
		public void CsvDump_WritesValueRows_WithoutTimeTrends()
		{
			string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".t3");
			DateTime t0 = new DateTime(2022, 1, 2, 3, 4, 5);
			try
			{
				Astd3TndFile3 file = new Astd3TndFile3(Astd3DataFileTypes.T3DataFile);
				file.Open(path, E_ASTD3_FILE_OPEN_MODE.E_ASTD3_FILE_OPEN_CREATE);
				IParamTag3 tag;
				ITrendDescriptor3 descriptor;
				ITrendData3 data;
				file.CreateTrend(3, BandTypes.TrendType, TrendTypes.TrendTypeParameter, DataTypes.REAL32, out tag, out descriptor, out data);
				tag.Tag64.TagID = TagConverter.MakeRegimeParameterIntTag(5, ParameterTagIDs.tidParameterValue);
				tag.BeginTime = t0;
				descriptor.PProperties.Name = "Speed";
				data.SetValues(new float[] { 1.5f, 2.5f, 3.5f });
				// This UINT64 trend has a tidParameterTime tag, so IsTimeTag marks it as a time
				// trend and the CSV leaves it out.
				file.CreateTrend(3, BandTypes.TrendType, TrendTypes.TrendTypeParameter, DataTypes.UINT64, out tag, out descriptor, out data);
				tag.Tag64.TagID = TagConverter.MakeRegimeParameterIntTag(5, ParameterTagIDs.tidParameterTime);
				tag.BeginTime = t0;
				data.SetValues(new long[] { 1, 2, 3 });
				file.Close();

				StringWriter dump = new StringWriter();
				// A null filter with DateTime.MinValue..MaxValue keeps every row.
				new Trend3Dumper().DumpFile(path, dump, DumpType.DumpTypeCSVDump, null, DateTime.MinValue, DateTime.MaxValue);
				// Splitting on '\n' leaves '\r' on Windows line ends, hence the TrimEnd('\r')
				// below.
				string[] lines = dump.ToString().TrimEnd().Split('\n');
				Assert.Contains("Speed;;;", dump.ToString());
				// With three rows, lines[Length - 3] is the first data row and the last line is
				// the third. Concatenating 1.5f uses the current culture, as the dump does.
				Assert.EndsWith(";" + 1.5f + ";5;", lines[lines.Length - 3].TrimEnd('\r'));
				Assert.EndsWith(";" + 3.5f + ";5;", lines[lines.Length - 1].TrimEnd('\r'));
				Assert.True(Trend3Dumper.IsTimeTag(TagConverter.MakeRegimeParameterIntTag(5, ParameterTagIDs.tidParameterTime)));
				Assert.False(Trend3Dumper.IsTimeTag(TagConverter.MakeRegimeParameterIntTag(5, ParameterTagIDs.tidParameterValue)));
			}
			finally
			{
				File.Delete(path);
			}
		}

		// Values set in a type the trend accepts but does not store (floats on UINT16, unsigned
		// on BOOLEAN, 16-bit on REAL32) are converted on write and read back; the descriptor keeps
		// its order number.
		[Fact]
		public void TrendFile3_ConvertsValuesSetInAnotherType()
		{
			string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".t3");
			DateTime t0 = new DateTime(2022, 1, 2, 3, 4, 5);
			try
			{
				Astd3TndFile3 file = new Astd3TndFile3(Astd3DataFileTypes.T3DataFile);
				file.Open(path, E_ASTD3_FILE_OPEN_MODE.E_ASTD3_FILE_OPEN_CREATE);
				IParamTag3 tag;
				ITrendDescriptor3 descriptor;
				ITrendData3 data;
				// UINT16 trend with int range up to 1000 and float range 0..10. Traced: 2.5 / 10 ×
				// 1000 = 250, and 10 maps to 1000.
				file.CreateTrend(3, BandTypes.TrendType, TrendTypes.TrendTypeParameter, DataTypes.UINT16, out tag, out descriptor, out data);
				tag.Tag64.TagID = TagConverter.MakeRegimeParameterIntTag(5, ParameterTagIDs.tidParameterValue);
				tag.BeginTime = t0;
				descriptor.CreateIntBoundaries();
				descriptor.IntBoundaries.MaxInt = 1000;
				descriptor.CreateFloatBoundaries();
				descriptor.FloatBoundaries.MinFloat = 0;
				descriptor.FloatBoundaries.MaxFloat = 10;
				data.SetValues(new float[] { 0f, 2.5f, 10f });
				file.CreateTrend(3, BandTypes.TrendType, TrendTypes.TrendTypeParameter, DataTypes.BOOLEAN, out tag, out descriptor, out data);
				tag.Tag64.TagID = TagConverter.MakeRegimeParameterIntTag(6, ParameterTagIDs.tidParameterValue);
				tag.BeginTime = t0;
				// Unsigned values on a BOOLEAN trend are read back through GetInt32Values.
				data.SetValues(new uint[] { 1, 0, 1 });
				file.CreateTrend(3, BandTypes.TrendType, TrendTypes.TrendTypeParameter, DataTypes.REAL32, out tag, out descriptor, out data);
				tag.Tag64.TagID = TagConverter.MakeRegimeParameterIntTag(7, ParameterTagIDs.tidParameterValue);
				tag.BeginTime = t0;
				descriptor.CreateIntBoundaries();
				descriptor.IntBoundaries.MaxInt = 1000;
				descriptor.CreateFloatBoundaries();
				descriptor.FloatBoundaries.MinFloat = 0;
				descriptor.FloatBoundaries.MaxFloat = 10;
				// The reverse direction: 500 of 1000 on 0..10 gives 5f.
				data.SetValues(new ushort[] { 0, 500, 1000 });
				// OrderNumber is taken before Close and must be non-zero and unchanged after
				// reading.
				int orderNumber = descriptor.OrderNumber;
				file.Close();

				Astd3TndFile3 read = new Astd3TndFile3(Astd3DataFileTypes.T3DataFile);
				read.Open(path, E_ASTD3_FILE_OPEN_MODE.E_ASTD3_FILE_OPEN_READ);
				Assert.Equal(new ushort[] { 0, 250, 1000 }, read.GetTrendData(0).GetUInt16Values());
				Assert.Equal(new int[] { 1, 0, 1 }, read.GetTrendData(1).GetInt32Values());
				Assert.Equal(new float[] { 0f, 5f, 10f }, read.GetTrendData(2).GetFloatValues());
				Assert.NotEqual(0, orderNumber);
				Assert.Equal(orderNumber, read.GetTrendDescriptor(2).OrderNumber);
				read.Close();
			}
			finally
			{
				File.Delete(path);
			}
		}

		// A value trend whose own time at a row lies before the date range leaves three empty cells,
		// so the next trend's cells stay under its own header.
		[Fact]
		public void CsvDump_KeepsColumnsWhenATrendTimeIsOutOfRange()
		{
			string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".t3");
			// t0 is local time; the time trend below holds FILETIME values from ToFileTime.
			DateTime t0 = new DateTime(2022, 1, 2, 3, 4, 5, DateTimeKind.Local);
			try
			{
				Astd3TndFile3 file = new Astd3TndFile3(Astd3DataFileTypes.T3DataFile);
				file.Open(path, E_ASTD3_FILE_OPEN_MODE.E_ASTD3_FILE_OPEN_CREATE);
				IParamTag3 tag;
				ITrendDescriptor3 descriptor;
				ITrendData3 data;
				long timeTag = TagConverter.MakeRegimeParameterIntTag(5, ParameterTagIDs.tidParameterTime);
				file.CreateTrend(2, BandTypes.TrendType, TrendTypes.TrendTypeParameter, DataTypes.REAL32, out tag, out descriptor, out data);
				tag.Tag64.TagID = TagConverter.MakeRegimeParameterIntTag(5, ParameterTagIDs.tidParameterValue);
				// TimeTag links Speed to the time trend, so Speed's time at each row comes from
				// that trend. Load has no TimeTag.
				tag.TimeTag.TagID = timeTag;
				tag.BeginTime = t0;
				descriptor.PProperties.Name = "Speed";
				data.SetValues(new float[] { 1.5f, 2.5f });
				file.CreateTrend(2, BandTypes.TrendType, TrendTypes.TrendTypeParameter, DataTypes.REAL32, out tag, out descriptor, out data);
				tag.Tag64.TagID = TagConverter.MakeRegimeParameterIntTag(6, ParameterTagIDs.tidParameterValue);
				tag.BeginTime = t0;
				descriptor.PProperties.Name = "Load";
				data.SetValues(new float[] { 7.5f, 8.5f });
				file.CreateTrend(2, BandTypes.TrendType, TrendTypes.TrendTypeParameter, DataTypes.UINT64, out tag, out descriptor, out data);
				tag.Tag64.TagID = timeTag;
				tag.BeginTime = t0;
				// The first time is ten days before t0, outside the range starting one day before
				// t0. The second time, t0 + 1 s, is inside.
				data.SetValues(new long[] { t0.AddDays(-10).ToFileTime(), t0.AddSeconds(1).ToFileTime() });
				file.Close();

				StringWriter dump = new StringWriter();
				// The range starts at t0 minus one day, so Speed's first row time falls before it.
				new Trend3Dumper().DumpFile(path, dump, DumpType.DumpTypeCSVDump, null, t0.AddDays(-1), DateTime.MaxValue);
				string[] lines = dump.ToString().TrimEnd().Split('\n');
				Assert.Contains("Speed;;;Load;;;", dump.ToString());
				// The first of the two data rows starts with Speed's three empty cells, yet still
				// ends with Load's 7.5.
				Assert.StartsWith(";;;", lines[lines.Length - 2]);
				Assert.EndsWith(";" + 7.5f + ";5;", lines[lines.Length - 2].TrimEnd('\r'));
			}
			finally
			{
				File.Delete(path);
			}
		}
	}
}
