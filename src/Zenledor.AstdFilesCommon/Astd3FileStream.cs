using System;
using Astd3DataFileLib;

namespace Zenledor.AstdFilesCommon
	{
	/// <summary>
	/// Passes reads and writes on to an IAstd3File component at its current data position.
	/// </summary>
	public class Astd3FileStream : Astd3Stream
		{
		#region Attribute
		readonly IAstd3File m_File;
		#endregion

		public Astd3FileStream(IAstd3File file, uint codePage) : base(codePage)
			{
			m_File = file;
			}


		/// <summary>
		///    Liefert die Größe des Streems
		/// </summary>
		public override long Size
			{
			get {return (m_File.DataSize);}
			}

		/// <summary>
		///    Liefert die Position im Datenstream
		/// </summary>
		public override long Position
			{
			get {return (m_File.CurrentDataPosition);}
			// The component stores a 32-bit position, so a value above uint.MaxValue is cut to its
			// low 32 bits.
			set { m_File.CurrentDataPosition = (uint)value;}
			}


		public override void Write(byte[] aData)
			{
			m_File.WriteData(aData);
			}

		public override void Write(sbyte[] aData)
			{
			byte[] aWriteData = new byte[aData.Length];
			Buffer.BlockCopy(aData, 0, aWriteData, 0, aData.Length);
			m_File.WriteData(aWriteData);
			}

		public override void Read(uint count, out byte[] aData)
			{
			aData = null;
			// The component allocates the array; aData is set to null first because it is passed
			// by ref.
			m_File.ReadData(count, ref aData);
			}

		public override void Read(uint count, out sbyte[] aData)
			{
			aData = new sbyte[count];
			byte[] aReadData = null;
			m_File.ReadData(count, ref aReadData);
			Buffer.BlockCopy(aReadData, 0, aData, 0, aData.Length);
			}

		public override void SetLength(long value)
			{
			// The external file has no way to set its length from here.
			throw (new NotSupportedException());
			}
		}
}
