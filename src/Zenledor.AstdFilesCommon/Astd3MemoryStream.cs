using System;
using System.IO;

namespace Zenledor.AstdFilesCommon
	{
	/// <summary>
	/// Keeps all data in memory; ToArray returns the bytes that were written.
	/// </summary>
	public class Astd3MemoryStream : Astd3Stream
		{
		#region Attribute
		readonly MemoryStream m_MemStream;
		#endregion

		#region Properties

		/// <summary>
		///    Liefert die Größe des Streems
		/// </summary>
		public override long Size
			{
			get {return (m_MemStream.Length);}
			}

		/// <summary>
		///    Liefert die Position im Datenstream
		/// </summary>
		public override long Position
			{
			get {return (m_MemStream.Position);}
			set { m_MemStream.Position = value;}
			}

		#endregion

		#region Public Functions
		public Astd3MemoryStream(uint codePage) : base(codePage)
			{
			m_MemStream = new MemoryStream();
			}

		public Astd3MemoryStream(byte[] buffer, uint codePage) : base(codePage)
			{
			// A stream over an existing buffer cannot grow, so writing past the buffer's end
			// throws.
			m_MemStream = new MemoryStream(buffer);
			}

		public override void Write(byte[] aData)
			{
			m_MemStream.Write(aData, 0, aData.Length);
			}

		public override void Write(sbyte[] aData)
			{
			byte[] aWriteData = new byte[aData.Length];
			// BlockCopy copies the raw bits, so negative sbytes keep their two's-complement byte
			// pattern.
			Buffer.BlockCopy(aData, 0, aWriteData, 0, aData.Length);
			m_MemStream.Write(aWriteData, 0, aData.Length);
			}

		public override void Read(uint count, out byte[] aData)
			{
			aData = new byte[count];
			// The return value of Read is ignored; near the end of the data the tail of the array
			// stays zero rather than raising an error.
			m_MemStream.Read(aData, 0, aData.Length);
			}

		public override void Read(uint count, out sbyte[] aData)
			{
			byte[] aReadData  = new byte[count];
			aData = new sbyte[count];
			m_MemStream.Read(aReadData, 0, aReadData.Length);
			Buffer.BlockCopy(aReadData, 0, aData, 0, aData.Length);
			}

		public override void SetLength(long value)
			{
			m_MemStream.SetLength(value);
			}

		public byte[] ToArray()
			{
			return m_MemStream.ToArray();
			}
		#endregion
		}
    }
