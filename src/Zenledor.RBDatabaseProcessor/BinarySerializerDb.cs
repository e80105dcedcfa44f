using System;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Reflection;

namespace Zenledor.RBDatabaseProcessor
{
  /// <summary>
  /// Base of the serializers that move records between a binary stream and the database: a table is
  /// written record by record through CurrentRecord and WriteRecord, and a stream is read record by
  /// record through ReadRecord while SqlBulkCopy pulls the records as an IDataReader. Columns are
  /// the public properties of the record type in their declared order.
  /// </summary>
  internal abstract class BinarySerializerDb : BinarySerializer, IDataReader
  {
    private PropertyInfo[] m_Fields = new PropertyInfo[0];
    private int m_RecordsLeft;
    private bool m_Closed;

    /// <summary>
    /// The record instance that ReadRecord fills and WriteRecord writes.
    /// </summary>
    protected abstract object CurrentRecord { get; }

    protected virtual void ReadRecord()
    {
      throw new NotSupportedException();
    }

    protected virtual void WriteRecord()
    {
      throw new NotSupportedException();
    }

    private void SetRecordType(Type recordType)
    {
      m_Fields = recordType.GetProperties(BindingFlags.Public | BindingFlags.Instance);
      Array.Sort(m_Fields, delegate(PropertyInfo a, PropertyInfo b) { return a.MetadataToken.CompareTo(b.MetadataToken); });
    }

    /// <summary>
    /// Writes the rows count, then each row: the columns named like the record's properties are
    /// copied into CurrentRecord (DBNull gives the type's empty value) and WriteRecord is called.
    /// </summary>
    protected void Write(BinaryWriter bw, Type recordType, DataTable table)
    {
      SetRecordType(recordType);
      WriteRecordsCount(bw, table.Rows.Count);
      foreach (DataRow row in table.Rows)
      {
        foreach (PropertyInfo field in m_Fields)
        {
          object value = row[field.Name];
          if (field.PropertyType == typeof(Guid))
            field.SetValue(CurrentRecord, value == DBNull.Value ? Guid.Empty : (Guid)value, null);
          else if (field.PropertyType == typeof(string))
            field.SetValue(CurrentRecord, DbDataConverter.ToString(value), null);
          else if (field.PropertyType == typeof(float))
            field.SetValue(CurrentRecord, DbDataConverter.ToSingle(value), null);
          else
            field.SetValue(CurrentRecord, DbDataConverter.ToInt32(value), null);
        }
        WriteRecord();
      }
    }

    /// <summary>
    /// Reads the records count and lets the bulk copy pull that many records from the stream.
    /// </summary>
    protected void Read(BinaryReader br, Type recordType, SqlBulkCopy sqlBulkCopy)
    {
      SetRecordType(recordType);
      m_RecordsLeft = ReadRecordsCount(br);
      m_Closed = false;
      sqlBulkCopy.WriteToServer(this);
    }

    #region IDataReader
    public bool Read()
    {
      if (m_RecordsLeft <= 0)
        return false;
      ReadRecord();
      m_RecordsLeft--;
      return true;
    }

    public virtual object GetValue(int i)
    {
      return m_Fields[i].GetValue(CurrentRecord, null);
    }

    public int FieldCount
    {
      get { return m_Fields.Length; }
    }

    public string GetName(int i)
    {
      return m_Fields[i].Name;
    }

    public Type GetFieldType(int i)
    {
      return m_Fields[i].PropertyType;
    }

    public int GetOrdinal(string name)
    {
      for (int i = 0; i < m_Fields.Length; i++)
        if (m_Fields[i].Name == name)
          return i;
      throw new IndexOutOfRangeException(name);
    }

    public bool IsDBNull(int i)
    {
      return GetValue(i) == null;
    }

    public int GetValues(object[] values)
    {
      int count = Math.Min(values.Length, FieldCount);
      for (int i = 0; i < count; i++)
        values[i] = GetValue(i);
      return count;
    }

    public object this[int i] { get { return GetValue(i); } }
    public object this[string name] { get { return GetValue(GetOrdinal(name)); } }

    public void Close() { m_Closed = true; }
    public bool IsClosed { get { return m_Closed; } }
    public bool NextResult() { return false; }
    public int Depth { get { return 0; } }
    public int RecordsAffected { get { return -1; } }
    public DataTable GetSchemaTable() { throw new NotSupportedException(); }
    public void Dispose() { Close(); }

    public string GetDataTypeName(int i) { return GetFieldType(i).Name; }
    public bool GetBoolean(int i) { return (bool)GetValue(i); }
    public byte GetByte(int i) { return (byte)GetValue(i); }
    public long GetBytes(int i, long fieldOffset, byte[] buffer, int bufferoffset, int length) { throw new NotSupportedException(); }
    public char GetChar(int i) { return (char)GetValue(i); }
    public long GetChars(int i, long fieldoffset, char[] buffer, int bufferoffset, int length) { throw new NotSupportedException(); }
    public IDataReader GetData(int i) { throw new NotSupportedException(); }
    public DateTime GetDateTime(int i) { return (DateTime)GetValue(i); }
    public decimal GetDecimal(int i) { return (decimal)GetValue(i); }
    public double GetDouble(int i) { return (double)GetValue(i); }
    public float GetFloat(int i) { return (float)GetValue(i); }
    public Guid GetGuid(int i) { return (Guid)GetValue(i); }
    public short GetInt16(int i) { return (short)GetValue(i); }
    public int GetInt32(int i) { return (int)GetValue(i); }
    public long GetInt64(int i) { return (long)GetValue(i); }
    public string GetString(int i) { return (string)GetValue(i); }
    #endregion
  }
}
