/*
 * Writes manufacturers, types and bearings to one BinaryWriter in that order, which is the order
 * both V1 readers consume. The manufacturer and type arrays go whole to the inherited Write.
 * Bearing rows come from a DataTable, are typed as BearingRecordV1, and pass through the reused
 * m_CurrentRecord, which the WriteRecord override serializes.
 */
using System.Data;
using System.IO;

namespace Zenledor.RBDatabaseProcessor
{
  ///<summary>
  /// Сериализатор записей DataTable в битовый поток
  ///</summary>
  internal class BinaryDbWriter: BinarySerializerDb
  {
    protected BinaryWriter m_BinaryWriter;
    protected ManufacturerRecordV1[] m_Manufacturers;
    protected TypeRecordV1[] m_Types;
    protected DataTable m_Bearings;
    /// <summary>
    /// Reused for every bearing row, so WriteRecord serializes whatever values were last placed
    /// here.
    /// </summary>
    protected BearingRecordV1 m_CurrentRecord = new BearingRecordV1();

    public BinaryDbWriter(BinaryWriter bw, ManufacturerRecordV1[] manufacturers, TypeRecordV1[] types, DataTable bearings)
    {
      m_BinaryWriter = bw;
      m_Manufacturers = manufacturers;
      m_Types = types;
      m_Bearings = bearings;
    }

    public void WriteData()
    {
      Write(m_BinaryWriter, m_Manufacturers);
      Write(m_BinaryWriter, m_Types);
      Write(m_BinaryWriter, typeof(BearingRecordV1), m_Bearings);
    }

    protected override object CurrentRecord
    {
      get { return m_CurrentRecord; }
    }

    protected override void WriteRecord()
    {
      Write(m_BinaryWriter, m_CurrentRecord);
    }
  }
}
