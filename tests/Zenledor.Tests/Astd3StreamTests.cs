/*
 * Round-trip tests for Astd3MemoryStream. A writer built with code page 1251 is filled, and its
 * bytes go to a second stream with the same code page. Values are then read back in write order,
 * so each read must use the type and width of its write.
 */
using System;
using Xunit;
using Zenledor.AstdFilesCommon;
using Zenledor.DomainObjects;

namespace Zenledor.Tests
{
	// AstdFilesCommon: Astd3Stream writes numbers, strings (length byte + code page bytes), Guids
	// and SystemTime and tags (16-bit Tag, 64-bit Tag1) and reads them back in the same order.
	public class Astd3StreamTests
	{
		[Fact]
		public void MemoryStream_WritesAndReadsBack()
		{
			Guid id = Guid.NewGuid();
			Astd3MemoryStream writer = new Astd3MemoryStream(1251);
			writer.Write(42u);
			writer.Write(1.5f);
			writer.WriteStr("Насос 1");
			// A null string is written as a zero-length string and reads back as "", not null.
			writer.WriteStr(null);
			writer.Write(id);
			// The milliseconds (400) must survive the SystemTime round trip as well as the date
			// and time.
			writer.Write(Utils.DateTimeToSystemTime(new DateTime(2020, 5, 17, 10, 20, 30, 400)));

			Astd3MemoryStream reader = new Astd3MemoryStream(writer.ToArray(), 1251);
			Assert.Equal(42u, reader.ReadUInt32());
			Assert.Equal(1.5f, reader.ReadFloat());
			Assert.Equal("Насос 1", reader.ReadStr());
			Assert.Equal("", reader.ReadStr());
			Assert.Equal(id, reader.ReadGuid());
			Assert.Equal(new DateTime(2020, 5, 17, 10, 20, 30, 400), Utils.SystemTimeToDateTime(reader.ReadSystemTime()));
		}

		[Fact]
		public void WriteStr_RejectsMoreThan254Bytes()
		{
			Astd3MemoryStream writer = new Astd3MemoryStream(1251);
			// 255 single-byte characters in code page 1251 are one byte over the limit a one-byte
			// length can describe here, so WriteStr throws instead of truncating.
			Assert.Throws<Astd3DataFileException>(() => writer.WriteStr(new string('x', 255)));
		}

		[Fact]
		public void Tags_WriteAndReadBackAtTheirWidths()
		{
			Astd3MemoryStream writer = new Astd3MemoryStream(1251);
			writer.WriteTag(new Tag { TagID = 513, TagPrefix = "VP" });
			writer.WriteTag(new Tag1(-5L) { TagTextID = "T" });
			writer.WriteTag((Tag)null);
			byte[] bytes = writer.ToArray();
			// The sum groups as 2 + 3 for the 16-bit tag and "VP" with its length byte, 8 + 2 for
			// the 64-bit tag and "T", and 2 + 1 for the null tag.
			Assert.Equal(2 + 3 + 8 + 2 + 2 + 1, bytes.Length);

			Astd3MemoryStream reader = new Astd3MemoryStream(bytes, 1251);
			Tag tag = new Tag();
			reader.ReadTag(tag);
			Tag1 tag1 = new Tag1();
			reader.ReadTag(tag1);
			Tag empty = new Tag();
			reader.ReadTag(empty);
			Assert.Equal(513u, tag.TagID);
			Assert.Equal("VP", tag.TagPrefix);
			Assert.Equal(-5L, tag1.TagID);
			Assert.Equal("T", tag1.TagTextID);
			// The null Tag was written as ID 0, so reading it into a fresh Tag leaves TagID at 0.
			Assert.Equal(0u, empty.TagID);
		}
	}
}
