/*
 * Reads the file's binary primitives from any Stream: fixed-size integers and floats, timestamps
 * made of eight 16-bit fields, and length-prefixed strings decoded with a code page that can be
 * changed. Every read goes through Read, which throws InvalidFormat if the stream ends early. It
 * can wrap a caller's stream, a byte buffer, or a new empty memory stream.
 */
using System;
using System.Text;
using Astd3DataFileLib;
using Astd3DVLib;
using System.IO;
using Zenledor.DomainObjects;
using Zenledor.AstdFilesCommon;

namespace Zenledor.Astd2DataFiles
{
    internal class TndBBStream
    {
        internal TndBBStream(uint codePage)
        {
            m_Stream = new MemoryStream();
            m_CodePage = codePage;
        }

        /// <summary>
        /// Reads move the wrapped stream's own position.
        /// </summary>
        internal TndBBStream(Stream stream, uint codePage)
        {
            m_Stream = stream;
            m_CodePage = codePage;
        }

        internal TndBBStream(byte[] buffer, uint codePage)
        {
            m_Stream = new MemoryStream(buffer);
            m_CodePage = codePage;
        }

        internal long Size
        {
            get
            {
                return m_Stream.Length;
            }
        }

        internal long Position
        {
            get
            {
                return m_Stream.Position;
            }
            set
            {
                m_Stream.Position = value;
            }
        }

        /// <summary>
        /// Loops because Stream.Read may return fewer bytes than asked for; a return of zero means
        /// the data ended before count bytes, and that is reported as InvalidFormat.
        /// </summary>
        internal void Read(uint count, out byte[] aData)
        {
            aData = new byte[count];
            int offset = 0;
            while (offset < aData.Length)
            {
                int n = m_Stream.Read(aData, offset, aData.Length - offset);
                if (n <= 0)
                {
                    throw new Astd2DataFileException(ResourceLoaderStr.GetString("InvalidFormat"));
                }
                offset += n;
            }
        }

        internal byte ReadByte()
        {
            byte[] aData;
            Read(1, out aData);
            return aData[0];
        }

        /// <summary>
        /// BitConverter uses the machine's byte order, which is little-endian on the usual
        /// platforms.
        /// </summary>
        internal ushort ReadUInt16()
        {
            byte[] aData;
            Read(2, out aData);
            return BitConverter.ToUInt16(aData, 0);
        }

        internal int ReadInt32()
        {
            byte[] aData;
            Read(4, out aData);
            return BitConverter.ToInt32(aData, 0);
        }

        internal uint ReadUInt32()
        {
            byte[] aData;
            Read(4, out aData);
            return BitConverter.ToUInt32(aData, 0);
        }

        internal long ReadInt64()
        {
            byte[] aData;
            Read(8, out aData);
            return BitConverter.ToInt64(aData, 0);
        }

        internal float ReadFloat()
        {
            byte[] aData;
            Read(4, out aData);
            return BitConverter.ToSingle(aData, 0);
        }

        /// <summary>
        /// Reads eight 16-bit fields in the order year, month, day of week, day, hour, minute,
        /// second and millisecond, 16 bytes in all.
        /// </summary>
        internal SystemTime ReadSystemTime()
        {
            SystemTime t;
            t.wYear = ReadUInt16();
            t.wMonth = ReadUInt16();
            t.wDayOfWeek = ReadUInt16();
            t.wDay = ReadUInt16();
            t.wHour = ReadUInt16();
            t.wMinute = ReadUInt16();
            t.wSecond = ReadUInt16();
            t.wMilliseconds = ReadUInt16();
            return t;
        }

        /// <summary>
        /// A one-byte length comes before the bytes. Lengths above 254 are refused, so the largest
        /// byte value, 255, raises StringTooLong; a length of 0 gives an empty string.
        /// </summary>
        internal string ReadStr()
        {
            uint strLen = ReadByte();
            if (strLen > MAX_STRING_LENGTH)
            {
                throw new Astd2DataFileException(ResourceLoaderStr.GetString("StringTooLong"));
            }
            byte[] aData;
            Read(strLen, out aData);
            Encoding enc = Encoding.GetEncoding((int)m_CodePage);
            return enc.GetString(aData);
        }

        /// <summary>
        /// Same layout as ReadStr, but the raw bytes are returned undecoded in a 256-entry buffer
        /// (254 + 2) padded with zeros, so at least two zero bytes always end it; a length of 3,
        /// for example, gives 3 data bytes and 253 zeros.
        /// </summary>
        internal sbyte[] ReadStrC()
        {
            uint strLen = ReadByte();
            if (strLen > MAX_STRING_LENGTH)
            {
                throw new Astd2DataFileException(ResourceLoaderStr.GetString("StringTooLong"));
            }
            byte[] aData;
            Read(strLen, out aData);
            sbyte[] aChars = new sbyte[MAX_STRING_LENGTH + 2];
            for (int i = 0; i < aData.Length; i++)
            {
                aChars[i] = (sbyte)(aData[i]);
            }
            for ( int i=aData.Length; i<aChars.Length; i++ )
            {
                aChars[i] = 0;
            }
            return aChars;
        }

        /// <summary>
        /// A tag is stored as a 16-bit ID followed by a length-prefixed prefix string.
        /// </summary>
        internal void ReadTag(Tag tag)
        {
            tag.TagID = ReadUInt16();
            tag.TagPrefix = ReadStr();
        }

        /// <summary>
        /// A new value affects only the strings read afterwards.
        /// </summary>
        internal uint CodePage
        {
            get { return m_CodePage; }
            set { m_CodePage = value; }
        }


        private readonly Stream m_Stream;
        private uint m_CodePage;

        private const int MAX_STRING_LENGTH = 254;


    }
}
