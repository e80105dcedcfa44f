/*
 * Round-trips the bearing catalogue through its binary writer and version 1 memory reader, through
 * the zip container and through the CSV import, and checks the frequency calculator and a database
 * value converter. The binary test gives the writer manufacturer and type records plus a DataTable
 * whose column names match the bearing record fields, then rewinds the stream before reading it
 * back. File-based tests write to a unique temporary path and delete it in finally; the CSV test
 * also switches the thread culture and restores it afterward.
 */
using System;
using System.Data;
using System.Globalization;
using System.IO;
using System.Threading;
using Xunit;
using Zenledor.RBDatabaseProcessor;

namespace Zenledor.Tests
{
	/// <summary>
	/// RBDatabaseProcessor rolling bearing catalogue: the jobs that need no database (file format,
	/// zip container, third-party import, typical frequencies).
	/// </summary>
	public class RBDatabaseProcessorTests
	{
		// The catalogue file body: manufacturers, types, then the bearings of a DataTable, read
		// back by the version 1 memory reader.
		[Fact]
		public void BearingTable_WrittenAndReadBack_KeepsRecords()
		{
			// The columns match the bearing record fields by name and type: a Guid id, five text
			// columns, four integer columns and eight float columns.
			DataTable bearings = new DataTable();
			bearings.Columns.Add("ROLLING_BEARING_ID", typeof(Guid));
			foreach (string name in new string[] { "NAME", "ADDITIONAL_NAME", "MANUFACTURER_NAME", "ROLLING_BEARING_TYPE_NAME", "COMMENT" })
				bearings.Columns.Add(name, typeof(string));
			foreach (string name in new string[] { "MANUFACTURER_ID", "ROLLING_BEARING_TYPE_ID", "SOURCE", "ROLLING_ELEMENTS_NUMBER" })
				bearings.Columns.Add(name, typeof(int));
			foreach (string name in new string[] { "BPFI", "BPFO", "BSF", "FTF", "INNER_RING_DIAMETER", "OUTER_RING_DIAMETER", "CONTACT_ANGLE", "ROLLING_ELEMENTS_DIAMETER" })
				bearings.Columns.Add(name, typeof(float));
			Guid id = Guid.NewGuid();
			DataRow row = bearings.NewRow();
			// ADDITIONAL_NAME and INNER_RING_DIAMETER are set to DBNull to check what nulls become
			// after the trip through the file.
			row["ROLLING_BEARING_ID"] = id; row["NAME"] = "6205"; row["ADDITIONAL_NAME"] = DBNull.Value;
			row["MANUFACTURER_NAME"] = "FAG"; row["ROLLING_BEARING_TYPE_NAME"] = "Ball"; row["COMMENT"] = "c";
			row["MANUFACTURER_ID"] = 3; row["ROLLING_BEARING_TYPE_ID"] = 7; row["SOURCE"] = 1; row["ROLLING_ELEMENTS_NUMBER"] = 9;
			row["BPFI"] = 5.4f; row["BPFO"] = 3.6f; row["BSF"] = 2.3f; row["FTF"] = 0.4f;
			row["INNER_RING_DIAMETER"] = DBNull.Value; row["OUTER_RING_DIAMETER"] = 52f; row["CONTACT_ANGLE"] = 0f; row["ROLLING_ELEMENTS_DIAMETER"] = 7.9f;
			bearings.Rows.Add(row);

			ManufacturerRecordV1 manufacturer = new ManufacturerRecordV1();
			manufacturer.MANUFACTURER_ID = 3; manufacturer.MANUFACTURER_NAME = "FAG";
			TypeRecordV1 type = new TypeRecordV1();
			type.ROLLING_BEARING_TYPE_ID = 7; type.MANUFACTURER_ID = 3; type.ROLLING_BEARING_TYPE_NAME = "Ball";

			MemoryStream stream = new MemoryStream();
			new BinaryDbWriter(new BinaryWriter(stream), new ManufacturerRecordV1[] { manufacturer }, new TypeRecordV1[] { type }, bearings).WriteData();
			// The stream is rewound before reading; otherwise the reader would start at the end of
			// the written data.
			stream.Position = 0;
			DbBinaryData data = new DbBinaryData();
			new BinaryMemoryReaderV1(new BinaryReader(stream), data).ReadData();

			Assert.Equal("FAG", data.Manufacturers[0].MANUFACTURER_NAME);
			Assert.Equal(7, data.Types[0].ROLLING_BEARING_TYPE_ID);
			BearingRecordV1 bearing = Assert.Single(data.Bearings);
			Assert.Equal(id, bearing.ROLLING_BEARING_ID);
			Assert.Equal("6205", bearing.NAME);
			Assert.Equal("", bearing.ADDITIONAL_NAME);        // a null text is stored as empty
			Assert.Equal(0f, bearing.INNER_RING_DIAMETER);    // DBNull becomes 0
			Assert.Equal(52f, bearing.OUTER_RING_DIAMETER);
			Assert.Equal(9, bearing.ROLLING_ELEMENTS_NUMBER);
			Assert.Equal(1, bearing.SOURCE);
		}

		// The catalogue travels as the entry RBCatalog.dat of a zip archive.
		[Fact]
		public void ZipArchive_WrittenAndRead_GivesTheDataEntry()
		{
			string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".zip");
			try
			{
				// The using block disposes the writer, closing the file, before the reader opens
				// it.
				using (ZipWriter writer = new ZipWriter(file))
					new BinaryWriter(writer.GetStream()).Write(12345);
				using (ZipReader reader = new ZipReader(file))
					Assert.Equal(12345, new BinaryReader(reader.GetStream()).ReadInt32());
			}
			finally { File.Delete(file); }
		}

		[Fact]
		public void ZipArchive_WithoutDataEntry_IsRejected()
		{
			string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".zip");
			try
			{
				// The archive is built directly with SharpZipLib and holds only other.dat, so the
				// expected data entry is absent.
				using (FileStream fs = File.Create(file))
				using (ICSharpCode.SharpZipLib.Zip.ZipOutputStream zip = new ICSharpCode.SharpZipLib.Zip.ZipOutputStream(fs))
				{
					zip.PutNextEntry(new ICSharpCode.SharpZipLib.Zip.ZipEntry("other.dat"));
					zip.WriteByte(1);
				}
				using (ZipReader reader = new ZipReader(file))
				{
					// The failure comes from GetStream, not from opening the file, and its message
					// carries the UnsupportedVersionDataFile key.
					Exception e = Assert.Throws<Exception>(() => reader.GetStream());
					Assert.Contains("UnsupportedVersionDataFile", e.Message);
				}
			}
			finally { File.Delete(file); }
		}

		// FAG third-party file: header line skipped, ';' separated, '.' or ',' decimals.
		[Fact]
		public void FagCsv_Imported_GivesBearingsOfOneManufacturer()
		{
			// The culture is fixed to invariant and restored in finally, so the CSV's mixed
			// decimal separators are parsed the same way on every machine.
			CultureInfo culture = Thread.CurrentThread.CurrentCulture;
			Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
			string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".csv");
			try
			{
				// One header line and one bearing row; BPFI uses a comma as the decimal separator
				// and the other values use a dot, and the name is quoted.
				File.WriteAllText(file, "Name;BPFI;BPFO;BSF;FTF\r\n\"6205\";5,4;3.6;2.3;0.4\r\n");
				FileImportFAG import = new FileImportFAG();
				import.ImportFromFile(file);
				DbBinaryData data = import.GetImportData();

				Assert.Equal("FAG", data.Manufacturers[0].MANUFACTURER_NAME);
				BearingRecordV1 bearing = Assert.Single(data.Bearings);
				Assert.Equal("6205", bearing.NAME);
				Assert.Equal(5.4f, bearing.BPFI);
				// The imported bearing refers to the type that the import itself created.
				Assert.Equal(data.Types[0].ROLLING_BEARING_TYPE_ID, bearing.ROLLING_BEARING_TYPE_ID);
				Assert.Equal(0, import.Statistics.Errors);
			}
			finally
			{
				File.Delete(file);
				Thread.CurrentThread.CurrentCulture = culture;
			}
		}

		[Fact]
		public void Calculator_GivesTypicalFrequenciesFromGeometry()
		{
			BearingRecordV1 record = new BearingRecordV1();
			// The expected values match the standard formulas: pitch diameter (30+70)/2 = 50 and
			// d/D = 0.2 give BPFI = 10/2·1.2 = 6, BPFO = 10/2·0.8 = 4, FTF = 0.8/2 = 0.4 and BSF =
			// 50/20·(1−0.04) = 2.4.
			record.ROLLING_ELEMENTS_DIAMETER = 10; record.INNER_RING_DIAMETER = 30; record.OUTER_RING_DIAMETER = 70;
			record.CONTACT_ANGLE = 0; record.ROLLING_ELEMENTS_NUMBER = 10;
			Calculator.CalculateParams(record);
			Assert.Equal(6f, record.BPFI, 4);
			Assert.Equal(4f, record.BPFO, 4);
			Assert.Equal(2.4f, record.BSF, 4);
			Assert.Equal(0.4f, record.FTF, 4);
			Assert.True(Calculator.ParamsIsCalculated(record));
		}

		[Fact]
		public void Calculator_ZeroElementDiameter_LeavesFrequencyUncalculated()
		{
			BearingRecordV1 record = new BearingRecordV1();
			// The element diameter stays 0, so BSF stays 0 and the record does not count as
			// calculated.
			record.INNER_RING_DIAMETER = 30; record.OUTER_RING_DIAMETER = 70; record.ROLLING_ELEMENTS_NUMBER = 10;
			Calculator.CalculateParams(record);
			Assert.Equal(0f, record.BSF);
			Assert.False(Calculator.ParamsIsCalculated(record));
		}

		[Fact]
		public void DbDataConverter_ZeroOfNullableColumn_IsStoredAsNull()
		{
			// This is the reverse of the read-back test, where DBNull diameters come back as 0.
			Assert.Equal(DBNull.Value, DbDataConverter.ToDbSingle(0f, true));
			Assert.Equal(0f, DbDataConverter.ToDbSingle(0f, false));
			Assert.Null(DbDataConverter.ConvertToRBProps(null));
		}
	}
}
