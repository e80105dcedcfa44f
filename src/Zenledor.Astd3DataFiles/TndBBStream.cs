/*
 * Base for the binary serializer used by trend and BB files. Subclasses provide only Size,
 * Position and raw byte reads and writes, and this class builds typed numbers, strings, times,
 * Guids and tags on them. Numbers go through BitConverter in the machine's byte order, and strings
 * are length-prefixed in the code page given at construction. Each Read mirrors its Write, so
 * fields must be read in exactly the order they were written.
 */
namespace Zenledor.Astd3DataFiles
{
    using System;
    using System.Text;
    using Zenledor.AstdFilesCommon;
    using Zenledor.DomainObjects;

    internal abstract class TndBBStream
    {
        /// <summary>
        /// Byte count limit for strings, checked on both write and read; the length prefix is a
        /// single byte.
        /// </summary>
        private const int MAX_STRING_LENGTH = 254;

        private readonly uint m_CodePage;
        private readonly Encoding m_Encoding;

        internal TndBBStream(uint codePage)
        {
            m_CodePage = codePage;
            // An unknown or unsupported code page makes this throw, so no stream exists without a
            // working encoding.
            m_Encoding = Encoding.GetEncoding((int)m_CodePage);
        }

        internal abstract long Size
        {
            get;
        }

        internal abstract long Position
        {
            get;
            set;
        }

        internal abstract void Write(byte[] aData);

        internal abstract void Read(uint count, out byte[] aData);

        internal void Write(byte value)
        {
            Write(new byte[] { value });
        }

        internal byte ReadByte()
        {
            byte[] aData;
            Read(1, out aData);
            return aData[0];
        }

        internal void Write(ushort value)
        {
            Write(BitConverter.GetBytes(value));
        }

        internal ushort ReadUInt16()
        {
            byte[] aData;
            Read(2, out aData);
            return BitConverter.ToUInt16(aData, 0);
        }

        internal void Write(uint value)
        {
            Write(BitConverter.GetBytes(value));
        }

        internal uint ReadUInt32()
        {
            byte[] aData;
            Read(4, out aData);
            return BitConverter.ToUInt32(aData, 0);
        }

        internal void Write(long value)
        {
            Write(BitConverter.GetBytes(value));
        }

        internal long ReadInt64()
        {
            byte[] aData;
            Read(8, out aData);
            return BitConverter.ToInt64(aData, 0);
        }

        internal void Write(float value)
        {
            Write(BitConverter.GetBytes(value));
        }

        internal float ReadFloat()
        {
            byte[] aData;
            Read(4, out aData);
            return BitConverter.ToSingle(aData, 0);
        }

        internal void Write(Guid value)
        {
            Write(value.ToByteArray());
        }

        internal Guid ReadGuid()
        {
            byte[] aData;
            // A Guid's byte array is always 16 bytes, so this reads 16.
            Read((uint)Guid.Empty.ToByteArray().Length, out aData);
            return new Guid(aData);
        }

        /// <summary>
        /// Eight ushorts in this fixed order, 16 bytes in all; ReadSystemTime uses the same order.
        /// </summary>
        internal void Write(SystemTime value)
        {
            Write(value.wYear);
            Write(value.wMonth);
            Write(value.wDayOfWeek);
            Write(value.wDay);
            Write(value.wHour);
            Write(value.wMinute);
            Write(value.wSecond);
            Write(value.wMilliseconds);
        }

        internal SystemTime ReadSystemTime()
        {
            SystemTime systemTime;
            systemTime.wYear         = ReadUInt16();
            systemTime.wMonth        = ReadUInt16();
            systemTime.wDayOfWeek    = ReadUInt16();
            systemTime.wDay          = ReadUInt16();
            systemTime.wHour         = ReadUInt16();
            systemTime.wMinute       = ReadUInt16();
            systemTime.wSecond       = ReadUInt16();
            systemTime.wMilliseconds = ReadUInt16();
            return systemTime;
        }

        internal void WriteStr(string s)
        {
            // Null is written as a zero length, so ReadStr cannot tell it from an empty string.
            if(s == null)
            {
                Write((byte)0);
                return;
            }

            byte[] aBytes = m_Encoding.GetBytes(s);
            // The limit counts encoded bytes, not characters: in a multi-byte code page a shorter
            // string can exceed it.
            if(aBytes.Length > MAX_STRING_LENGTH)
            {
                throw new Astd3DataFileException(ResourceLoaderStr.GetString("StringTooLong"));
            }
            Write((byte)aBytes.Length);
            Write(aBytes);
        }

        internal string ReadStr()
        {
            // The prefix is one byte, so only a stored length of 255 can fail this check.
            uint length = ReadByte();
            if(length > MAX_STRING_LENGTH)
            {
                throw new Astd3DataFileException(ResourceLoaderStr.GetString("StringTooLong"));
            }
            byte[] aBytes;
            Read(length, out aBytes);
            return m_Encoding.GetString(aBytes);
        }

        internal void WriteTag(Tag tag)
        {
            // A null tag becomes ID 0 and a zero-length prefix, three bytes in all.
            if(tag == null)
            {
                Write((ushort)0);
                WriteStr(null);
                return;
            }
            Write((ushort)tag.TagID);
            WriteStr(tag.TagPrefix);
        }

        internal void ReadTag(Tag tag)
        {
            // Fills the given tag in place, so it must not be null; a tag written as null reads
            // back as ID 0 with a zero-length prefix.
            tag.TagID     = ReadUInt16();
            tag.TagPrefix = ReadStr();
        }
    }
}
