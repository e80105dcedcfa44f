/*
 * Reads the manufacturer, type and bearing arrays from the stream into the DbBinaryData fields, in
 * the same order the writer produces them.
 */
using System.IO;

namespace Zenledor.RBDatabaseProcessor
{
  internal class BinaryMemoryReaderV1: BinarySerializer
  {
    protected DbBinaryData m_Data;
    protected BinaryReader m_BinaryReader;

    public BinaryMemoryReaderV1(BinaryReader br, DbBinaryData data)
    {
      m_BinaryReader = br;
      m_Data = data;
    }

    public void ReadData()
    {
      Read(m_BinaryReader, out m_Data.Manufacturers);
      Read(m_BinaryReader, out m_Data.Types);
      Read(m_BinaryReader, out m_Data.Bearings);
    }
  }
}
