using System;
using System.Text;
using Astd3DataFileLib;
using Zenledor.DomainObjects;

namespace Zenledor.AstdFilesCommon
	{
	/// <summary>
	/// Base for a binary reader and writer: numbers use BitConverter in machine byte order, and
	/// strings go through the code page given at construction.
	/// </summary>
	public abstract class Astd3Stream
		{
		#region Attribute

		readonly uint m_CodePage;
		readonly Encoding m_Encoding;
		/// <summary>
		/// A length prefix is one byte, so an encoded string may hold at most 254 bytes.
		/// </summary>
		const int MAX_STRING_LENGTH = 254;

		#endregion

		#region Abstract functions

		public abstract long Size { get; }
		public abstract long Position { get; set; }
		public abstract void Write(byte[] aData);
		public abstract void Write(sbyte[] aData);
		public abstract void Read(uint count, out byte[] aData);
		public abstract void Read(uint count, out sbyte[] aData);
		public abstract void SetLength(long value);

		#endregion

		protected Astd3Stream(uint codePage)
			{
			m_CodePage = codePage;
			// An unknown code page throws here, so a stream cannot be built with an encoding it
			// cannot use.
			m_Encoding = Encoding.GetEncoding((int) m_CodePage);
			}

		#region Funktions

		public void Write(byte value) {byte[] d = {value}; Write(d);}
		public byte ReadByte()        {byte[] d; Read(1, out d); return d[0];}

		public void Write(ushort value)   {Write(BitConverter.GetBytes(value));}
		public ushort ReadUInt16()        {byte[] d; Read(2, out d); return BitConverter.ToUInt16(d,0);}

		public void Write(short value){Write(BitConverter.GetBytes(value));}
		public short ReadInt16()      {byte[] d; Read(2, out d); return (short)BitConverter.ToUInt16(d,0);}

		public void Write(uint value)     {Write(BitConverter.GetBytes(value));}
		public uint ReadUInt32()          {byte[] d; Read(4, out d); return BitConverter.ToUInt32(d,0);}

		public void Write(int value)      {Write(BitConverter.GetBytes(value));}
		public int ReadInt32()            {byte[] d; Read(4, out d); return BitConverter.ToInt32(d,0);}

		public void Write(long value){Write(BitConverter.GetBytes(value));}
		public long ReadInt64()       {byte[] d; Read(8, out d); return BitConverter.ToInt64(d,0);}

		public void Write(ulong value) {Write(BitConverter.GetBytes(value));}
		public ulong ReadUInt64()      {byte[] d; Read(8, out d); return BitConverter.ToUInt64(d,0);}

		public void Write(float value)  {Write(BitConverter.GetBytes(value));}
		public void Write(double value) {Write(BitConverter.GetBytes(value));}

		public float ReadFloat()      {byte[] d; Read(4, out d); return BitConverter.ToSingle(d,0);}
		public double ReadDouble()    {byte[] d; Read(8, out d); return BitConverter.ToDouble(d,0);}

		public void Write(Guid value)   {Write(value.ToByteArray());}
		public Guid ReadGuid()
          {
          byte[] d;
          // A Guid always serialises to 16 bytes; the length is taken from Guid.Empty rather than
          // written as a constant.
          Read((uint)Guid.Empty.ToByteArray().Length, out d);
          return new Guid(d);
          }

		/// <summary>
		/// The eight fields are written as 16-bit values in this fixed order, 16 bytes in all;
		/// ReadSystemTime must read them back in the same order.
		/// </summary>
		public void Write(SystemTime value)
          {
          Write(value.Year);
          Write(value.Month);
          Write(value.DayOfWeek);
          Write(value.Day);
          Write(value.Hour);
          Write(value.Minute);
          Write(value.Second);
          Write(value.Milliseconds);
          }

		public SystemTime ReadSystemTime()
          {
          SystemTime date = new SystemTime();
          date.Year         = ReadUInt16();
          date.Month        = ReadUInt16();
          date.DayOfWeek    = ReadUInt16();
          date.Day          = ReadUInt16();
          date.Hour         = ReadUInt16();
          date.Minute       = ReadUInt16();
          date.Second       = ReadUInt16();
          date.Milliseconds = ReadUInt16();
          return date;
          }

		/// <summary>
		/// Null and empty strings are both written as a single zero length byte, so reading back
		/// always gives an empty string, never null.
		/// </summary>
		public void WriteStr(string s)
          {
			if (!string.IsNullOrEmpty(s))
              {
              byte[] d = m_Encoding.GetBytes(s);
              // The limit counts encoded bytes, not characters, so in a multi-byte code page fewer
              // than 254 characters may fit.
              if (d.Length > MAX_STRING_LENGTH)
                  throw new Astd3DataFileException(ResourceLoaderStr.GetString("StringTooLong"));
              Write((byte)d.Length);
              Write(d);
              }
          else
              Write((byte)0);
          }

		public string ReadStr()
          {
          // A stored length byte of 255 is rejected, because the writer never produces it.
          uint l = ReadByte();
          if (l >  MAX_STRING_LENGTH)
              throw new Astd3DataFileException(ResourceLoaderStr.GetString("StringTooLong"));

          byte[] d;
          Read(l, out d);
          return m_Encoding.GetString(d);
          }

		public void WriteTag(Tag tag)
			{
			if (tag != null)
				{
				Write((ushort)tag.TagID);
				WriteStr(tag.TagPrefix);
				}
			else
				{
				// A null Tag is written as a 16-bit zero ID plus an empty string, giving the same
				// width as a real Tag.
				Write((ushort)0);
				WriteStr(null);
				}
			}
		public void WriteTag(Tag1 tag)
			{
			if (tag != null)
				{
				Write(tag.TagID);
				WriteStr(tag.TagTextID);
				}
			else
				{
				// A null Tag1 writes an 8-byte zero ID, matching the 64-bit ReadInt64 in ReadTag.
				Write((ulong)0);
				WriteStr(null);
				}
			}

		public void ReadTag(Tag1 tag)
			{
			tag.TagID   = ReadInt64();
			tag.TagTextID = ReadStr();
			}
		public void ReadTag(Tag tag)
			{
			// Only 16 bits are read, matching the ushort width that WriteTag uses for Tag.
			tag.TagID   = (uint)ReadUInt16();
			tag.TagPrefix = ReadStr();
			}
		#endregion
		}
	}
