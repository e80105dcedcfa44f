/*
 * Reads and writes the bearing database file. Its header is an Int32 format version followed by an
 * Int32 database version, and the record sections follow. Writing always emits format 1 and the
 * helper's current database version. Reading checks the format, stores the file's database version
 * in the helper, and then dispatches to an in-memory reader, a bulk-copy reader, or both. Failures
 * are rethrown with localized messages and the original exception as the inner one.
 */
using System;
using System.Text;
using System.IO;
using System.Data;
using System.Data.SqlClient;
using System.Data.Common;

namespace Zenledor.RBDatabaseProcessor
{
  ///<summary>
  /// Класс управляемого кода для сериализации данных базы данных подшипников
  ///</summary>
  internal class BinaryFileSerializer
  {
    protected DbHelper m_DbHelper;
    protected Stream m_Stream;

    public BinaryFileSerializer(DbHelper dbHelper, Stream stream)
    {
      m_DbHelper = dbHelper;
      m_Stream = stream;
    }

    public void WriteFromDb(ManufacturerRecordV1[] manufacturers, TypeRecordV1[] types, DataTable bearings)
    {
      try
      {
        // The writer is not disposed, so m_Stream stays open for the caller; disposing it would
        // also close the stream.
        BinaryWriter bw = new BinaryWriter(m_Stream);
        
        // The literal 1 is an int, so it is written as 4 bytes, matching the ReadInt32 that reads
        // the format version.
        bw.Write(1);
        bw.Write(m_DbHelper.GetDatabaseVersion());

        BinaryDbWriter writer = new BinaryDbWriter(bw, manufacturers, types, bearings);
        writer.WriteData();
      }
      catch (Exception ex)
      {
        throw new Exception(ResourceLoaderStr.GetString("ErrorAtWriteDataFile"), ex);
      }
    }

    public DbBinaryData ReadToMemory()
    {
      DbBinaryData data = new DbBinaryData();
      Read(data, null);

      return data;
    }

    public void ReadToDb(SqlBulkCopy sqlBulkCopy)
    {
      Read(null, sqlBulkCopy);
    }

    private void Read(DbBinaryData data, SqlBulkCopy sqlBulkCopy)
    {
      try
      {
        BinaryReader br = new BinaryReader(m_Stream);
        int dataVersion = br.ReadInt32();
        switch (dataVersion)
        {
          case 1:
            {
              // The database version is stored before any data is read, so it is set even if
              // reading the records later fails.
              m_DbHelper.SetDatabaseVersion(br.ReadInt32());
              if (data != null)
                new BinaryMemoryReaderV1(br, data).ReadData();
              if (sqlBulkCopy != null)
                new BinaryDbReaderV1(br, sqlBulkCopy).ReadData();
              break;
            }

          default:
            {
              // A format above 1 is taken to come from a newer program, while zero or a negative
              // value is treated as a damaged file.
              if (dataVersion > 1)
                throw new Exception(ResourceLoaderStr.GetString("ErrorNewerVersionDataFile"));
              else
                throw new Exception(ResourceLoaderStr.GetString("ErrorCorruptedDataFile"));
            }
        }
      }
      catch (DbException ex)
      {
        throw new Exception(ResourceLoaderStr.GetString("ErrorAtImportDataFile"), ex);
      }
      catch (Exception ex)
      {
        // This also catches the version exceptions thrown above, so a newer-version message ends
        // up as the inner exception of a corrupted-file error.
        throw new Exception(ResourceLoaderStr.GetString("ErrorCorruptedDataFile"), ex);
      }
    }
  }
}
