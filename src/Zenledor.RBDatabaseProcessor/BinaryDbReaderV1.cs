/*
 * Loads version-1 binary data straight into SQL Server tables through one shared SqlBulkCopy.
 * BinaryDbReaderV1 runs three table readers in a fixed order over the same BinaryReader:
 * manufacturers, then types, then bearings. Each reader points the bulk copy at its table and
 * hands the stream, its record type and the bulk copy to the inherited Read. Its ReadRecord and
 * CurrentRecord overrides fill and expose one reused record object. Because all readers share the
 * stream position, the order must match the order BinaryDbWriter and BinaryMemoryReaderV1 use for
 * the same sections.
 */
using System.IO;
using System.Data.SqlClient;

namespace Zenledor.RBDatabaseProcessor
{
  internal class BinaryDbReaderManufacturerV1: BinarySerializerDb
  {
    protected SqlBulkCopy m_SqlBulkCopy;
    protected BinaryReader m_BinaryReader;
    /// <summary>
    /// A single instance is reused for every row, so ReadRecord overwrites it in place rather than
    /// allocating per record.
    /// </summary>
    protected ManufacturerRecordV1 m_CurrentRecord = new ManufacturerRecordV1();

    public BinaryDbReaderManufacturerV1(BinaryReader br, SqlBulkCopy sqlBulkCopy)
    {
      m_BinaryReader = br;
      m_SqlBulkCopy = sqlBulkCopy;
    }

    public void ReadData()
    {
      // The SqlBulkCopy object is shared across all three readers, so each one must set its own
      // destination table before calling Read.
      m_SqlBulkCopy.DestinationTableName = "TROLLING_BEARING_MANUFACTURERS";
      Read(m_BinaryReader, typeof(ManufacturerRecordV1), m_SqlBulkCopy);
    }

    protected override object CurrentRecord
    {
      get { return m_CurrentRecord; }
    }

    protected override void ReadRecord()
    {
      Read(m_BinaryReader, m_CurrentRecord);
    }
  }

  internal class BinaryDbReaderTypeV1: BinarySerializerDb
  {
    protected SqlBulkCopy m_SqlBulkCopy;
    protected BinaryReader m_BinaryReader;
    protected TypeRecordV1 m_CurrentRecord = new TypeRecordV1();

    public BinaryDbReaderTypeV1(BinaryReader br, SqlBulkCopy sqlBulkCopy)
    {
      m_BinaryReader = br;
      m_SqlBulkCopy = sqlBulkCopy;
    }

    public void ReadData()
    {
      m_SqlBulkCopy.DestinationTableName = "TROLLING_BEARING_TYPES";
      Read(m_BinaryReader, typeof(TypeRecordV1), m_SqlBulkCopy);
    }

    protected override object CurrentRecord
    {
      get { return m_CurrentRecord; }
    }

    protected override void ReadRecord()
    {
      Read(m_BinaryReader, m_CurrentRecord);
    }
  }

  internal class BinaryDbReaderBearingV1: BinarySerializerDb
  {
    protected SqlBulkCopy m_SqlBulkCopy;
    protected BinaryReader m_BinaryReader;
    protected BearingRecordV1 m_CurrentRecord = new BearingRecordV1();

    public BinaryDbReaderBearingV1(BinaryReader br, SqlBulkCopy sqlBulkCopy)
    {
      m_BinaryReader = br;
      m_SqlBulkCopy = sqlBulkCopy;
    }

    public void ReadData()
    {
      m_SqlBulkCopy.DestinationTableName = "TROLLING_BEARINGS";
      Read(m_BinaryReader, typeof(BearingRecordV1), m_SqlBulkCopy);
    }

    protected override object CurrentRecord
    {
      get { return m_CurrentRecord; }
    }

    protected override void ReadRecord()
    {
      Read(m_BinaryReader, m_CurrentRecord);
    }
    
    /// <summary>
    /// Maps a column ordinal to a field of the current record: ordinals 0 to 15 follow the order
    /// listed here, and any other ordinal yields null.
    /// </summary>
    public override object GetValue(int i)
    {
      switch(i)
      {
        case 0: 
          return m_CurrentRecord.ROLLING_BEARING_ID;
        case 1: 
          return m_CurrentRecord.NAME;
        case 2: 
          return m_CurrentRecord.ADDITIONAL_NAME;
        case 3: 
          return m_CurrentRecord.MANUFACTURER_ID;
        case 4: 
          return m_CurrentRecord.ROLLING_BEARING_TYPE_ID;
        case 5: 
          return m_CurrentRecord.SOURCE;
        case 6: 
          return m_CurrentRecord.COMMENT;
        case 7: 
          return m_CurrentRecord.BPFI;
        case 8: 
          return m_CurrentRecord.BPFO;
        case 9: 
          return m_CurrentRecord.BSF;
        case 10: 
          return m_CurrentRecord.FTF;
        case 11: 
          return m_CurrentRecord.INNER_RING_DIAMETER;
        case 12: 
          return m_CurrentRecord.OUTER_RING_DIAMETER;
        case 13: 
          return m_CurrentRecord.CONTACT_ANGLE;
        case 14: 
          return m_CurrentRecord.ROLLING_ELEMENTS_DIAMETER;
        case 15: 
          return m_CurrentRecord.ROLLING_ELEMENTS_NUMBER;
        default: 
          return null;
      }
    }
  }

  internal class BinaryDbReaderV1
  {
    protected SqlBulkCopy m_SqlBulkCopy;
    protected BinaryReader m_BinaryReader;

    public BinaryDbReaderV1(BinaryReader br, SqlBulkCopy sqlBulkCopy)
    {
      m_BinaryReader = br;
      m_SqlBulkCopy = sqlBulkCopy;
    }

    public void ReadData()
    {
      // The calls run in sequence on one stream, so changing their order would make each reader
      // parse another section's bytes.
      new BinaryDbReaderManufacturerV1(m_BinaryReader, m_SqlBulkCopy).ReadData();
      new BinaryDbReaderTypeV1(m_BinaryReader, m_SqlBulkCopy).ReadData();
      new BinaryDbReaderBearingV1(m_BinaryReader, m_SqlBulkCopy).ReadData();
    }
  }
}
