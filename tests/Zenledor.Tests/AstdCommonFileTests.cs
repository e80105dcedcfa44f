/*
 * Each test writes its content through WriteSigned and then reads the temporary file back.
 * WriteSigned opens an AstdCommonFile for writing, writes one block and signs it. The first two
 * tests cover the checksum check and CopyBlock at the end of the file. The three ASTD2 tests
 * assemble the file in a MemoryStream with BinaryWriter, in the exact field order the reader
 * expects, so adding, removing or resizing any field shifts every later read.
 */
using System;
using System.IO;
using System.Text;
using Xunit;
using Zenledor.AstdFilesCommon;
using Zenledor.AstdFilesCommon.Astd2Inspection;
using Zenledor.AstdFilesCommon.Raw;
using Zenledor.DomainObjects;

namespace Zenledor.Tests
{
	// AstdFilesCommon: AstdCommonFile signs a file with a trailing CRC-32 and refuses to open one
	// whose checksum does not match; Astd2Inspection reads an ASTD2 inspection file built byte by
	// byte from the layout its reader defines and signed through AstdCommonFile.
	public class AstdCommonFileTests
	{
		static void WriteSigned(string path, byte[] content)
		{
			IASTDCommonFile file = new AstdCommonFile();
			file.Open(path, ASTD_FILE_OPEN_MODE.omWrite);
			// The whole content goes in as one block, and Sign must then succeed for the file to
			// carry its checksum.
			file.WriteBlock(ref content, (uint)content.Length);
			Assert.True(file.Sign());
			file.Close();
		}

		[Fact]
		public void SignedFile_ReadsBack_AndAChangedByteIsRejected()
		{
			string path = Path.GetTempFileName();
			try
			{
				byte[] content = new byte[12];
				BitConverter.GetBytes(0xCAFEu).CopyTo(content, 0);
				// The 12 bytes hold a uint at offset 0 and a long at offset 4, read back in that
				// order below.
				BitConverter.GetBytes(-7L).CopyTo(content, 4);
				WriteSigned(path, content);

				IASTDCommonFile read = new AstdCommonFile();
				read.Open(path, ASTD_FILE_OPEN_MODE.omRead);
				// 12 content bytes plus the 4-byte checksum give 16.
				Assert.Equal(16L, read.Size);
				// Position is set to 0, the start of the content, before the typed reads.
				read.Position = 0;
				Assert.Equal(0xCAFEu, read.ReadUInt32());
				Assert.Equal(-7L, read.ReadInt64());
				read.Close();

				byte[] bytes = File.ReadAllBytes(path);
				// Flipping one bit of byte 5, inside the long, is enough for the checksum to fail
				// on the next Open.
				bytes[5] ^= 0x40;
				File.WriteAllBytes(path, bytes);
				IASTDCommonFile changed = new AstdCommonFile();
				Assert.Throws<AstdCommonFileException>(() => changed.Open(path, ASTD_FILE_OPEN_MODE.omRead));
				// A failed Open leaves the file marked as not opened.
				Assert.False(changed.Opened);
			}
			finally
			{
				File.Delete(path);
			}
		}

		// Stops a copy that keeps writing once the source has run out.
		sealed class CappedFileStream : FileStream
		{
			public CappedFileStream(string path) : base(path, FileMode.Create) { }
			public override void Write(byte[] array, int offset, int count)
			{
				// 1024 bytes is far more than the 12-byte source holds. Any copy that keeps going
				// past the end of the source fails here instead of growing the file.
				if (Position + count > 1024) throw new IOException("copy ran past the source");
				base.Write(array, offset, count);
			}
		}

		[Fact]
		public void CopyBlock_PastTheEnd_CopiesWhatIsThere()
		{
			string path = Path.GetTempFileName();
			string copy = Path.GetTempFileName();
			try
			{
				WriteSigned(path, new byte[] { 1, 2, 3, 4, 5, 6, 7, 8 });
				IASTDCommonFile read = new AstdCommonFile();
				read.Open(path, ASTD_FILE_OPEN_MODE.omRead);
				// The copy starts at offset 4 and asks for 100 bytes. The source has 12 (8 data
				// plus 4 checksum), so only the last 8 can come out.
				using (FileStream dst = new CappedFileStream(copy))
					read.CopyBlock(4, 100, dst);
				read.Close();
				byte[] copied = File.ReadAllBytes(copy);
				Assert.Equal(8, copied.Length);	// four data bytes and the checksum
				// Dropping the checksum leaves the data bytes from offset 4.
				Array.Resize(ref copied, 4);
				Assert.Equal(new byte[] { 5, 6, 7, 8 }, copied);
			}
			finally
			{
				File.Delete(path);
				File.Delete(copy);
			}
		}

		/// <summary>
		/// Writes one ASTD2 string: a single length byte, then the code page 1251 bytes. A string
		/// therefore fits only up to 255 bytes.
		/// </summary>
		static void Str(BinaryWriter w, string s)
		{
			byte[] b = Encoding.GetEncoding(1251).GetBytes(s);
			w.Write((byte)b.Length);
			w.Write(b);
		}

		[Fact]
		public void Astd2Inspection_ReadsBuiltFile()
		{
			DateTime t0 = new DateTime(2018, 2, 3, 4, 5, 6);
			MemoryStream ms = new MemoryStream();
			BinaryWriter w = new BinaryWriter(ms);
			w.Write(new byte[] { 0x53, 0x44, 0x4B, 0x4F, 0x2D, 0x32, 0x1A, 0x00 });
			w.Write(4);	// version
			w.Write(1251);	// code page
			w.Write(60);	// time bias, minutes
			w.Write(11u); w.Write(12u); w.Write(13u);	// company, plant, workshop
			w.Write((ushort)1);	// one machine
			// Times are stored as UTC file times with the bias added. t0 + 60 minutes goes in, and
			// the reader takes the 60 back off to give t0.
			w.Write(DateTime.SpecifyKind(t0, DateTimeKind.Utc).AddHours(1).ToFileTimeUtc());
			w.Write(DateTime.SpecifyKind(t0, DateTimeKind.Utc).AddHours(1).AddMinutes(20).ToFileTimeUtc());
			w.Write((ushort)42);	// machine number
			w.Write(0); w.Write(4095); w.Write(0); w.Write(4095);
			w.Write((ushort)0);	// inspection status: done
			w.Write((ushort)1);	// connected
			w.Write((short)MachineRegimeTypes.Undefined);
			Str(w, "Compressor 42"); Str(w, "ok"); Str(w, "on line"); Str(w, "-");
			w.Write((ushort)0); w.Write((ushort)0); w.Write((ushort)0); w.Write((ushort)0);	// no waves, spectra, parameters, bands
			w.Write(0u);	// wave data block
			w.Write(0u);	// sync data block
			Str(w, "Company"); Str(w, "Plant"); Str(w, "Workshop");

			string path = Path.GetTempFileName();
			Astd2Inspection inspection = new Astd2Inspection();
			try
			{
				WriteSigned(path, ms.ToArray());
				// Load reads the whole signed file; UnLoad in the finally block releases it even
				// when an assertion fails.
				inspection.Load(path);
				IASTD2InspectionFile file = inspection.InspectionFile;
				// PlantCode is the second of the three codes written after the time bias.
				Assert.Equal(12u, file.SystemID.PlantCode);
				Assert.Equal("Workshop", file.SystemID.WorkShopName);
				IMachineData machine = Assert.Single(file.MachinesData);
				Assert.Equal(42u, machine.MachineNumber);
				Assert.Equal(t0, machine.BeginInspectionTime);	// the bias is taken off
				Assert.Equal(t0.AddMinutes(20), machine.EndInspectionTime);
				Assert.True(machine.InspectionState);
				Assert.True(machine.DeviceConnectionState);
				Assert.Empty(machine.InpectionVibroPoints);
			}
			finally
			{
				inspection.UnLoad();
				File.Delete(path);
			}
		}

		[Fact]
		public void Astd2Inspection_MachineNameOf255Bytes_NextMachineReadsRight()
		{
			MemoryStream ms = new MemoryStream();
			BinaryWriter w = new BinaryWriter(ms);
			w.Write(new byte[] { 0x53, 0x44, 0x4B, 0x4F, 0x2D, 0x32, 0x1A, 0x00 });
			w.Write(4); w.Write(1251); w.Write(0);	// version, code page, time bias
			w.Write(11u); w.Write(12u); w.Write(13u);
			w.Write((ushort)2);	// two machines
			foreach (ushort number in new ushort[] { 42, 43 })
			{
				w.Write(0L); w.Write(0L); w.Write(number);
				w.Write(0); w.Write(4095); w.Write(0); w.Write(4095);
				w.Write((ushort)0); w.Write((ushort)1); w.Write((short)MachineRegimeTypes.Undefined);
				// The first name takes the full 255 bytes that a length byte allows. Reading
				// machine 43 correctly proves the reader moved exactly that far.
				Str(w, new string('M', number == 42 ? 255 : 3)); Str(w, "ok"); Str(w, "on line"); Str(w, "-");
			}
			w.Write((ushort)0); w.Write((ushort)0); w.Write((ushort)0); w.Write((ushort)0);
			w.Write(0u); w.Write(0u);
			Str(w, "Company"); Str(w, "Plant"); Str(w, "Workshop");

			string path = Path.GetTempFileName();
			Astd2Inspection inspection = new Astd2Inspection();
			try
			{
				WriteSigned(path, ms.ToArray());
				inspection.Load(path);
				IMachineData[] machines = inspection.InspectionFile.MachinesData;
				Assert.Equal(2, machines.Length);
				Assert.Equal(43u, machines[1].MachineNumber);
			}
			finally
			{
				inspection.UnLoad();
				File.Delete(path);
			}
		}

		[Fact]
		public void Astd2Inspection_FloatWaveReadsAsFloat()
		{
			MemoryStream ms = new MemoryStream();
			BinaryWriter w = new BinaryWriter(ms);
			w.Write(new byte[] { 0x53, 0x44, 0x4B, 0x4F, 0x2D, 0x32, 0x1A, 0x00 });
			w.Write(7); w.Write(1251); w.Write(0);	// version, code page, time bias
			w.Write(11u); w.Write(12u); w.Write(13u);
			w.Write((ushort)0);	// no machines
			w.Write((ushort)1);	// one wave: machine, point, direction, time, validity, names
			w.Write((ushort)42); w.Write((ushort)3); w.Write((ushort)1); w.Write(0L); w.Write((ushort)0);
			Str(w, "V"); Str(w, "P3");
			w.Write((ushort)0); w.Write(500f); w.Write(3u); w.Write(500f); w.Write(3u);	// unit, frequencies, samples
			w.Write((ushort)0); w.Write((ushort)1); w.Write(0f); w.Write((ushort)0);	// averaging
			w.Write(-10f); w.Write(10f); w.Write(0f); w.Write(0f);	// range, A, B
			w.Write(0u); w.Write((ushort)0); Str(w, "mm/s");	// data set at 0, no sync waves, unit
			w.Write((ushort)0); w.Write((ushort)0); w.Write((ushort)0);	// no spectra, parameters, bands
			// 28 bytes = 4 (format) + 4 (A) + 4 (B) + 4 (count) + 3 × 4 (values).
			w.Write(28u);	// wave data block: float format, A, B, count, three floats
			// Format 1 marks float samples. The three values come back as written; scaling by A
			// and B, both 0 here, would have given zeros.
			w.Write(1u); w.Write(0f); w.Write(0f); w.Write(3u); w.Write(1.5f); w.Write(-2f); w.Write(0.25f);
			w.Write(0u);	// sync data block
			Str(w, "Company"); Str(w, "Plant"); Str(w, "Workshop");

			string path = Path.GetTempFileName();
			IASTDCommonFile file = new AstdCommonFile();
			try
			{
				WriteSigned(path, ms.ToArray());
				file.Open(path, ASTD_FILE_OPEN_MODE.omRead);
				// The raw reader and WaveData are built directly over the open file, without
				// Astd2Inspection. The file is therefore closed in the finally block instead of
				// through UnLoad.
				IASTD2InspectionRaw raw = new Zenledor.AstdFilesCommon.Astd2Inspection.Raw.Astd2InspectionRaw(file, null);
				IWaveData data = new Zenledor.AstdFilesCommon.Astd2Inspection.WaveData(raw, null, raw.WaveRaw(0));
				Assert.Equal(new float[] { 1.5f, -2f, 0.25f }, data.AsFloat);
			}
			finally
			{
				file.Close();
				File.Delete(path);
			}
		}
	}
}
