/*
 * Reads ASTD2 trend and black box files that the tests lay out in memory streams and write to
 * temporary files. The checks cover identifiers, parameter levels, families, band kinds and single
 * values. Strings are a length byte followed by code page 1251 bytes, and one helper writes a
 * whole tag description. Every offset in a file header is summed from the lengths of the streams
 * written before it. Each test closes the reader and deletes its file in finally.
 */
using System;
using System.IO;
using System.Text;
using Xunit;
using Zenledor.Astd2DataFiles;
using Zenledor.AstdFilesCommon;
using Zenledor.DomainObjects;

namespace Zenledor.Tests
{
	// Astd2DataFiles: the ASTD2 trend file ('ATMF') and black box file ("FTREND") are read-only
	// here; the tests build small files byte by byte from the layout the readers define and read
	// them back.
	public class Astd2DataFilesTests
	{
		static readonly Encoding Cp1251 = Encoding.GetEncoding(1251);

		/// <summary>
		/// The length goes in one byte, so a string must encode to at most 255 bytes.
		/// </summary>
		static void Str(BinaryWriter w, string s)
		{
			byte[] b = Cp1251.GetBytes(s);
			w.Write((byte)b.Length);
			w.Write(b);
		}

		// One tag description as ReadTagMInfo reads it (format 3): id, name, point number,
		// direction, unit, integer and float ranges, levels, value type, low levels.
		static void Tag(BinaryWriter w, ushort id, string name, float minFloat = 0f)
		{
			w.Write(id);
			Str(w, name);
			w.Write((byte)2);
			w.Write((uint)DirectionTypes.Axial);
			Str(w, "A");
			Str(w, "");
			w.Write((uint)UnitTypes.UnitTypeMMPerSecond);
			Str(w, "mm/s");
			// The integer range 0..1000 maps onto the float range minFloat..10, so a level of 800
			// reads as 8.0 when minFloat is 0.
			w.Write((ushort)0);
			w.Write((ushort)1000);
			w.Write(minFloat);
			w.Write(10f);
			w.Write((ushort)800);	// high warning 8.0
			w.Write((ushort)0);	// no high alarm
			w.Write((uint)ValueTypes.Peak);
			Str(w, "Peak");
			w.Write((ushort)0);
			w.Write((ushort)0);
		}

		[Fact]
		public void TrendFile_ReadsBuiltFile()
		{
			DateTime t0 = new DateTime(2019, 8, 9, 10, 11, 12);
			MemoryStream meta = new MemoryStream();
			BinaryWriter m = new BinaryWriter(meta);
			m.Write(3203338257u);
			m.Write(0u);
			m.Write(Encoding.ASCII.GetBytes("ATMETA\0\0"));
			m.Write(3u);
			m.Write(1251u);
			for (int i = 0; i < 5; i++) m.Write(0u);
			m.Write(new byte[28]);
			m.Write((byte)0);	// no running state
			// Five numbered names follow; the reader takes level 5 as the machine name and level
			// 2's number as the plant code.
			m.Write((ushort)62721);
			m.Write(1u); Str(m, "Org");
			m.Write(2u); Str(m, "Plant");
			m.Write(3u); Str(m, "Shop");
			m.Write(4u); Str(m, "Model");
			m.Write(5u); Str(m, "Pump 5");
			m.Write((ushort)62722);
			m.Write(1u);
			m.Write((ushort)62723);
			Tag(m, 17, "V1");
			m.Write((ushort)62724);
			m.Write(0u);
			m.Write((ushort)62726);
			m.Write(1u);
			m.Write((ushort)62727);
			// One family, numbered 1 and named Vibration, with a single member, tag 17.
			m.Write(1u); Str(m, "Vibration"); m.Write(1u); m.Write((ushort)17);

			// The data section of tag 17: t0 as eight words with zeros in the third and last
			// places, then the byte sizes of the time offsets and of the values, each 8 for two
			// 4-byte entries.
			MemoryStream section = new MemoryStream();
			BinaryWriter s = new BinaryWriter(section);
			s.Write(0u); s.Write((ushort)0);
			foreach (int v in new[] { t0.Year, t0.Month, 0, t0.Day, t0.Hour, t0.Minute, t0.Second, 0 }) s.Write((ushort)v);
			s.Write(8u);	// bytes of time offsets: 2 values
			s.Write(8u);	// bytes of values
			// The offsets are milliseconds after t0, so value 1 is timed at t0 plus 1.5 s.
			s.Write(0u); s.Write(1500u);	// ms after t0
			s.Write(100u); s.Write(250u);

			// The file header is five 4-byte words, 20 bytes, so the metadata starts at offset 20
			// and the data follows right after it.
			uint metaOffset = 20;
			uint dataOffset = metaOffset + (uint)meta.Length;
			MemoryStream file = new MemoryStream();
			BinaryWriter f = new BinaryWriter(file);
			f.Write(3203338256u); f.Write(3u); f.Write(0u); f.Write(metaOffset); f.Write(dataOffset);
			f.Write(meta.ToArray());
			f.Write(3203338258u); f.Write(0u); f.Write(1u);
			// Tag 17 names the parameter whose data follows.
			f.Write((ushort)65281); f.Write((ushort)17);
			// The chunk length counts the 4-byte kind word and the three words after it (10 bytes)
			// as well as the section bytes.
			f.Write((uint)(10 + section.Length));
			f.Write(3203338242u);	// discrete
			f.Write((ushort)0); f.Write((ushort)0); f.Write((ushort)0);
			f.Write(section.ToArray());

			string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".tnd");
			File.WriteAllBytes(path, file.ToArray());
			Astd2TndFile read = new Astd2TndFile();
			try
			{
				read.Open(path);
				Assert.Equal("Pump 5", read.Identifier.MachineName);
				Assert.Equal(2u, read.SystemID.PlantCode);
				Assert.False(read.HasRunningState);
				IParamASTD2Data param = Assert.Single(read.TrendMetaData);
				Assert.Equal("V1", param.ParamTag.Name);
				Assert.True(param.PRegion.HaveHighWarningLevel);
				Assert.Equal(8f, param.PRegion.HighWarningLevel);
				Assert.False(param.PRegion.HaveHighAlarmLevel);
				Assert.Equal(17u, read.Families[0].FamilyMembers[0].TagID);
				ITndValues values;
				read.GetTrendDataByTag(17, out values);
				Assert.Equal(2u, values.ValuesCount);
				Assert.Equal(t0.AddMilliseconds(1500), values.GetValueTime(1));
				Assert.Equal((ushort)250, values.GetWordValue(1));
				// Value 250 on the 0..1000 integer range scales to 250 / 1000 × 10 = 2.5 on the
				// 0..10 float range.
				Assert.Equal(2.5f, values.GetFloatValue(1), 3);
			}
			finally
			{
				read.Close();
				File.Delete(path);
			}
		}

		[Fact]
		public void BlackBoxFile_ReadsBuiltFile()
		{
			DateTime t0 = new DateTime(2019, 8, 9, 10, 11, 12);
			MemoryStream header = new MemoryStream();
			BinaryWriter h = new BinaryWriter(header);
			// Times are stored as ticks counted from 1601, so the test subtracts 1600 years from
			// each, and the reader's LastTime gives back t0 plus one minute.
			h.Write(t0.AddYears(-1600).Ticks);
			h.Write(t0.AddMinutes(1).AddYears(-1600).Ticks);
			h.Write(2u);	// records
			h.Write(7200u); h.Write(60u);
			h.Write((byte)1);	// running state
			h.Write(1u); Str(h, "Org");
			h.Write(2u); Str(h, "Plant");
			h.Write(3u); Str(h, "Shop");
			h.Write(4u); Str(h, "Model");
			h.Write(5u); Str(h, "Fan 3");

			MemoryStream tags = new MemoryStream();
			BinaryWriter t = new BinaryWriter(tags);
			t.Write(2u);
			Tag(t, 21, "P21");
			Tag(t, 22, "P22");
			t.Write(0u);	// bands
			t.Write(0u);	// families

			MemoryStream schema = new MemoryStream();
			BinaryWriter c = new BinaryWriter(schema);
			c.Write(2u);
			c.Write((ushort)22);	// columns: 22 first, then 21
			c.Write((ushort)21);

			MemoryStream records = new MemoryStream();
			BinaryWriter r = new BinaryWriter(records);
			for (int i = 0; i < 2; i++)
			{
				// Each record holds its time, then, for each schema column, a word value, a
				// validity byte and a region byte; column 0 is tag 22.
				r.Write(t0.AddMinutes(i).AddYears(-1600).Ticks);
				r.Write((ushort)(220 + i)); r.Write((byte)0); r.Write((byte)0);
				r.Write((ushort)(210 + i)); r.Write((byte)ValidityDataTypes.INVALID); r.Write((byte)3);
			}

			// The file header is the 8-byte signature, two 4-byte words and five 4-byte offsets,
			// 36 bytes in all, so the tags start past those 36 bytes and the header section.
			uint tagsOff = 8 + 4 + 4 + 5 * 4 + (uint)header.Length;
			uint schemaOff = tagsOff + (uint)tags.Length;
			uint recordsOff = schemaOff + (uint)schema.Length;
			MemoryStream file = new MemoryStream();
			BinaryWriter f = new BinaryWriter(file);
			f.Write(Encoding.ASCII.GetBytes("FTREND\x1A\0"));
			f.Write(3u); f.Write(1251u);
			// Of the five offsets only those of the tags, schema and records are set; the other
			// two are zero.
			f.Write(tagsOff); f.Write(0u); f.Write(0u); f.Write(schemaOff); f.Write(recordsOff);
			f.Write(header.ToArray()); f.Write(tags.ToArray()); f.Write(schema.ToArray()); f.Write(records.ToArray());

			string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".bb");
			File.WriteAllBytes(path, file.ToArray());
			Astd2BBFile read = new Astd2BBFile();
			try
			{
				read.Open(path);
				Assert.Equal("Fan 3", read.Identifier.MachineName);
				Assert.Equal(t0.AddMinutes(1), read.TmData.LastTime);
				Assert.Equal(7200u, read.BBTmData.MachineTime);
				Assert.True(read.HasRunningState);
				Assert.Equal(2u, read.RecordsCount);
				// Parameters are put in the column order of the schema.
				Assert.Equal(new uint[] { 22, 21 }, new[] { read.BBMetaData[0].ParamTag.TagID, read.BBMetaData[1].ParamTag.TagID });
				IDataRecord record;
				// Record 1 is the second one (0-based): time t0 plus one minute, 221 for tag 22,
				// and 211, INVALID and region 3 for tag 21; index 2 lies past the two records.
				read.GetRecord(1, out record);
				Assert.Equal(t0.AddMinutes(1), record.RecordTime);
				Assert.Equal((ushort)221, record.GetValue(0));
				Assert.Equal((ushort)211, record.GetValue(1));
				Assert.Equal(ValidityDataTypes.INVALID, record.GetValueValidity(1));
				Assert.Equal((byte)3, record.GetValueRegion(1));
				Assert.Throws<IndexOutOfRangeException>(() => read.GetRecord(2, out record));
			}
			finally
			{
				read.Close();
				File.Delete(path);
			}
		}

		// A general (0) and a remainder (4) band are read as bands; levels of a float range that
		// starts below zero are flagged against that range's minimum.
		[Fact]
		public void BlackBoxFile_ReadsGeneralAndRemainderBands_AndLevelsOfANegativeRange()
		{
			MemoryStream header = new MemoryStream();
			BinaryWriter h = new BinaryWriter(header);
			// Times, counts and the running state are all zero; only the identifier levels carry
			// names.
			h.Write(0L); h.Write(0L); h.Write(0u); h.Write(0u); h.Write(0u); h.Write((byte)0);
			for (uint i = 1; i <= 5; i++) { h.Write(i); Str(h, "N" + i); }

			MemoryStream tags = new MemoryStream();
			BinaryWriter t = new BinaryWriter(tags);
			t.Write(1u);
			Tag(t, 21, "P21", -100f);	// -100..10: high warning -12.0, no high alarm
			t.Write(2u);
			// Each band is a tag description followed by its band fields: the text, the kind, and
			// the low and high band range 10 and 20. Band 32's text names band 31, which the
			// reader returns as its single band tag.
			foreach (var b in new[] { Tuple.Create((ushort)31, 0u, ""), Tuple.Create((ushort)32, 4u, "@31") })
			{
				Tag(t, b.Item1, "B" + b.Item1);
				t.Write(0u); t.Write(0f); t.Write((byte)0); t.Write((ushort)0);
				Str(t, b.Item3);
				t.Write(b.Item2); t.Write(10f); t.Write(20f);
			}
			t.Write(0u);	// families

			uint tagsOff = 8 + 4 + 4 + 5 * 4 + (uint)header.Length;
			uint schemaOff = tagsOff + (uint)tags.Length;
			MemoryStream file = new MemoryStream();
			BinaryWriter f = new BinaryWriter(file);
			f.Write(Encoding.ASCII.GetBytes("FTREND\x1A\0"));
			f.Write(3u); f.Write(1251u);
			// The schema holds only its zero column count, so the records offset is 4 bytes past
			// it and no records follow.
			f.Write(tagsOff); f.Write(0u); f.Write(0u); f.Write(schemaOff); f.Write(schemaOff + 4);
			f.Write(header.ToArray()); f.Write(tags.ToArray()); f.Write(0u);

			string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".bb");
			File.WriteAllBytes(path, file.ToArray());
			Astd2BBFile read = new Astd2BBFile();
			try
			{
				read.Open(path);
				IParamASTD2Data param = Array.Find(read.BBMetaData, p => p.ParamTag.TagID == 21);
				// On this range, level 800 scales to -100 + 0.8 × 110 = -12.
				Assert.True(param.PRegion.HaveHighWarningLevel);
				Assert.False(param.PRegion.HaveHighAlarmLevel);
				Assert.Equal(20f, ((IBandASTD2Data)Array.Find(read.BBMetaData, p => p.ParamTag.TagID == 31)).BProperties.HighBandRange);
				IRemainBandASTD2Data remain = (IRemainBandASTD2Data)Array.Find(read.BBMetaData, p => p.ParamTag.TagID == 32);
				Assert.Equal(31u, Assert.Single(remain.BandTags).TagID);
			}
			finally
			{
				read.Close();
				File.Delete(path);
			}
		}
	}
}
