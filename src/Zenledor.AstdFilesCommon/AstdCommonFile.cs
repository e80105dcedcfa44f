/*
 * Wraps a FileStream over a file whose final four bytes hold a CRC32 of everything before them.
 * Open picks sharing, access and creation mode from the open mode and creates either a FileStream
 * or a stream from NoBuffFileStream. It then checks that the stream can seek and read and that the
 * stored checksum matches, closing the file on any failure. The typed read and write helpers work
 * at the current position, convert with BitConverter's byte order and lock the stream through
 * TimedLock. Sign appends a fresh checksum over the whole file, and the interface members forward
 * to the private methods.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using Microsoft.Win32.SafeHandles;
using Zenledor.AstdFilesCommon.Raw;
using ICSharpCode.SharpZipLib.Checksum;

namespace Zenledor.AstdFilesCommon
{
	/// <summary>
	/// Представляет обертку над моделью представления классов потока ввода-вывода. Этот класс не наследуется.
	/// </summary>
	[ClassInterface(ClassInterfaceType.AutoDual)]
	[Guid("8EAD8474-73C2-4c6a-924B-72C4A9DD10A2")]
	[ComVisible(true)]
	public sealed class AstdCommonFile : IASTDCommonFile
	{
		#region Constants

		/// <summary>
		/// Chunk size CopyBlock uses when moving data to another stream.
		/// </summary>
		private static readonly uint COPY_BLOCK_SIZE = 65536 /* 2^16 */ ;
		/// <summary>
		/// Chunk size CalcCRC32 reads and hashes at a time.
		/// </summary>
		private static readonly long CRC_CALC_BLOCK_SIZE = 65536 /* 2^16 */ ;                        //Размер по умолчанию для буфера при
		
		#endregion

		#region Variables and Internals
		
		/// <summary>
		/// Holds the checksum last calculated by CheckCRC32 or DoCRC32, which the CRC32 property
		/// returns.
		/// </summary>
		private uint m_CRC32;													//CRC32 ASTDFile
														        	

		private ASTD_FILE_OPEN_MODE m_OpenMode;                                 //Режим открытия файла
		private NoBuffFileStream m_NoBufferFileStream;
		private FileStream m_File;												//Файл ASTDFile
		private FileShare m_ModeSharing;										//Режим совместного доступа к файлу
		private FileAccess m_ModeAccess;										//Режим доступа к файлу
		private FileMode m_ModeFile;											//Режим открытия файла
		private bool m_bOpened;													//Состояние файла - открыт/закрыт
		
		private bool m_bSequentialAccess;							            //Опция буферизации при последовательном обращении к любым данным файла.
        private bool m_bNoBuffer = false;						                //Опция отключения буферизации обращения к любым данным файла.
        
		/// <summary>
		/// Read buffers sized for 8-, 4- and 2-byte values; they are reused on every call, and each
		/// reader fills them inside the stream lock.
		/// </summary>
		private byte[] m_UInt64Buffer;										 	//Буфер считывания
		private byte[] m_UInt32Buffer;											//Буфер считывания
		private byte[] m_UInt16Buffer;											//Буфер считывания

		[DllImport("KERNEL32", SetLastError = true)]
		private static extern bool FlushFileBuffers(SafeFileHandle handle);

        /// <summary>
        /// Buffer size passed to whichever stream Open creates.
        /// </summary>
        private readonly int FILE_BLOCK_SIZE = 65536;

		#endregion

		#region Construction and initialization

		/// <summary>
		/// Создает новый экземпляр класса AstdCommonFile
		/// </summary>
		public AstdCommonFile()
		{
            // Defaults: a buffered stream with the sequential-scan hint, not yet open.
            m_bNoBuffer = false;
            m_File = null;
            m_NoBufferFileStream = null;

			m_bSequentialAccess = true;
			m_bOpened = false;
			m_UInt64Buffer = new byte[8];
			m_UInt32Buffer = new byte[4];
			m_UInt16Buffer = new byte[2];
		}
        #endregion

        #region HelperMethods

        private void Open(string fileName, ASTD_FILE_OPEN_MODE openMode)
		{
			// The name and open mode are checked before the already-opened test, so a bad name or
			// missing file is reported even while a file is open.
			if (fileName==null) 
			{
				throw new AstdCommonFileException("ErrorFileNameIsNotInitialised");
			}
			if (fileName.Length.Equals(0)) 
			{
				throw new AstdCommonFileException("ErrorFileNameIsEmpty");
			}

			switch(openMode)
			{
                // Read and Modify require an existing file; Write creates a new file or truncates
                // an existing one.
                case ASTD_FILE_OPEN_MODE.omRead:
					if (!File.Exists(fileName))
					{
						throw new AstdCommonFileException("ErrorFileIsNotAvailable");
					}
					m_ModeSharing = FileShare.Read;
					m_ModeAccess = FileAccess.Read;
					m_ModeFile = FileMode.Open;
					break;

                    case ASTD_FILE_OPEN_MODE.omModify:
					if (!File.Exists(fileName))
					{
						throw new AstdCommonFileException("ErrorFileIsNotAvailable");
					}
					m_ModeSharing = FileShare.ReadWrite;
					m_ModeAccess = FileAccess.ReadWrite;
					m_ModeFile = FileMode.OpenOrCreate;
					break;

                    case ASTD_FILE_OPEN_MODE.omWrite:
					m_ModeSharing = FileShare.ReadWrite;
					m_ModeAccess = FileAccess.ReadWrite;
					m_ModeFile = FileMode.Create;
					break;
                
                default:
					throw new AstdCommonFileException("ErrorFileOpenModeIsNotSupported");
            }

			if(m_bOpened) 
			{
				throw new AstdCommonFileException("ErrorFileIsAlreadyOpened");
			}

			try
			{
				m_OpenMode = openMode;
                // With m_bNoBuffer set, the stream comes from NoBuffFileStream and a null result
                // is an error. Otherwise a FileStream is opened with the sequential-scan or
                // random-access hint from m_bSequentialAccess.
                if (m_bNoBuffer)
                {
                    m_NoBufferFileStream = new NoBuffFileStream();

                    m_File = m_NoBufferFileStream.openStream(
                        fileName,
                        m_ModeFile,
                        m_ModeAccess,
                        m_ModeSharing,
                        m_bSequentialAccess,
                        false,
                        FILE_BLOCK_SIZE);

                    if (m_File == null)
                    {
                        throw new AstdCommonFileException("ErrorNoBufferFileStreamNull");
                    }
                }
                else
                {
                    m_File = new FileStream(
                        fileName,
                        m_ModeFile,
                        m_ModeAccess,
                        m_ModeSharing,
                        FILE_BLOCK_SIZE,
                        m_bSequentialAccess ? FileOptions.SequentialScan : FileOptions.RandomAccess);
                }


				// The open flag is set only after the stream exists, so the failure branch below
				// leaves it false.
				m_bOpened = true;
			}
			catch (Exception Exc)
			{
                // Releases whatever was created before the failure, then rethrows this class's own
                // exceptions and wraps any other.
                if(m_NoBufferFileStream != null)
                    m_NoBufferFileStream.closeStream();

                if (m_File != null)
                    m_File.Close();

				if (Exc is AstdCommonFileException)
				{
					throw;
				}
				else
				{
					throw new AstdCommonFileException("ErrorFileIsNotOpened", Exc);
				}
			}

			// These checks run with the file already marked open, so a failure goes through Close,
			// which releases the stream and clears the open flag.
			try
			{
				if(! m_File.CanSeek) 
				{
					throw new AstdCommonFileException("ErrorFileSeekIsNotSupported");
				}

				if(!m_File.CanRead) 
				{
					throw new AstdCommonFileException("ErrorFileReadIsNotSupported");
				}

				if(!CheckCRC32()) 
				{
					throw new AstdCommonFileException("ErrorNotAstdCommonFile");
				}
			}
			catch (Exception Exc)
			{
				Close(); 

				if (Exc is AstdCommonFileException)
				{
					throw;
				}
				else
				{
					throw new AstdCommonFileException("ErrorExecutingPostOpenCoreSteps", Exc);
				}
			}
		}

		/// <summary>
		/// Can be called when nothing is open; it releases whichever stream exists and resets the
		/// open flag and the mode to omUnknown.
		/// </summary>
		private void Close()
		{
			if (m_bOpened)
			{
				if (m_ModeAccess == FileAccess.Write)
					if (!m_bNoBuffer)
						FlushFileBuffers(m_File.SafeFileHandle);
			}

            if (m_NoBufferFileStream != null )
            {
                m_NoBufferFileStream.closeStream();
                m_NoBufferFileStream = null;
            }
						
			if (m_File != null)
			{
				m_File.Close();
				m_File = null;
			}

			m_bOpened = false;
            m_OpenMode = ASTD_FILE_OPEN_MODE.omUnknown;
		}
		
		/// <summary>
		/// Рассчитывает CRC32 основной части данных файла размером nLength от начала файла.
		/// </summary>
		/// <param name="crc">Целое беззнаковое значение CRC32</param>
		/// <param name="dataLength">Размер обрабатываемого блока данных</param>
		/// <returns>TRUE - если блок данных был обработан корректно</returns>
		private bool CalcCRC32(out uint crc, long dataLength)
		{
			bool stat = true;

			Crc32 crc32 = new Crc32();
			long readBytes = 0;
			byte[] Buffer = new byte[CRC_CALC_BLOCK_SIZE];
			long length = 0;
			try
			{
				// Each call starts from offset 0 and, on success, leaves the position at
				// dataLength. Example: 150000 bytes are hashed as 65536, 65536 and 18928.
				m_File.Seek(0, SeekOrigin.Begin);
				while (length < dataLength)
				{
					readBytes = Math.Min(CRC_CALC_BLOCK_SIZE, (dataLength - length));
					length += m_File.Read(Buffer, 0, (int)readBytes);
					crc32.Update(new ArraySegment<byte>(Buffer, 0, (int)readBytes));
				}
			}
			catch
			{
				// Any I/O failure reports false, and crc still receives the value computed up to
				// that point.
				stat = false;
			}

			crc = (uint)crc32.Value;
			return stat;
		}
		
		/// <summary>
		/// Возвращает режим открытия файла
		/// </summary>
		public ASTD_FILE_OPEN_MODE OpenMode
		{
			get { return m_OpenMode; }
		}
		#endregion

		#region Methods of IASTDIOCommonFile

		#region Private Methods

		private bool CheckCRC32() 
		{
			byte[] Buffer = new byte[4];
			bool stat = false;
			
			// Hashes every byte but the last four, which leaves the stream at the trailer, so the
			// next read takes the stored checksum. A mismatch makes Open reject the file.
			if (!CalcCRC32(out m_CRC32, m_File.Length - 4))
				return stat;
			
			try
			{
				m_File.Read(Buffer, 0, 4);
				stat = m_CRC32.Equals(BitConverter.ToUInt32(Buffer, 0));
			}
			catch
			{
				stat = false;
			}
			return stat;
		}

		private bool DoCRC32()
		{
			bool stat = false;
			// Hashes the whole current file, writes the checksum at its end and cuts the length
			// there. Signing again therefore hashes the previous trailer as data.
			if (! CalcCRC32(out m_CRC32, m_File.Length))
				return stat;
			
			try
			{
				m_File.Write(BitConverter.GetBytes(m_CRC32), 0, 4);
				m_File.SetLength(m_File.Position);
				stat = true;
			}
			catch
			{
				stat = false;
			}
			return stat;
		}

		private void ReadInt64(out long subject)
		{
			// Like the other typed readers, this reads at the current position and advances it by
			// the value's size.
			using (TimedLock.Lock(m_File))
			{
				m_File.Read(m_UInt64Buffer, 0, m_UInt64Buffer.Length);
				subject = BitConverter.ToInt64(m_UInt64Buffer, 0);
			}
		}

		private void WriteInt64(long subject)
		{
			using (TimedLock.Lock(m_File))
			{
				// The writers also write at the current position, and writing past the end grows
				// the file.
				m_File.Write(BitConverter.GetBytes(subject), 0, m_UInt64Buffer.Length);
			}
		}

		private void ReadFloat(out float subject) 
		{
			using (TimedLock.Lock(m_File))
			{
				m_File.Read(m_UInt32Buffer, 0, m_UInt32Buffer.Length);
				subject = BitConverter.ToSingle(m_UInt32Buffer, 0);
			}
		}

		private void WriteFloat(float subject) 
		{
			using (TimedLock.Lock(m_File))
			{
				m_File.Write(BitConverter.GetBytes(subject), 0, m_UInt32Buffer.Length);
			}
		}

		private void ReadInt32(out int subject)
		{
			using (TimedLock.Lock(m_File))
			{
				m_File.Read(m_UInt32Buffer, 0, m_UInt32Buffer.Length);
				subject = BitConverter.ToInt32(m_UInt32Buffer, 0);
			}
		}

		private void WriteInt32(int subject)
		{
			using (TimedLock.Lock(m_File))
			{
				m_File.Write(BitConverter.GetBytes(subject), 0, m_UInt32Buffer.Length);
			}
		}

		private void ReadUInt32(out uint subject)
		{
			using (TimedLock.Lock(m_File))
			{
				m_File.Read(m_UInt32Buffer, 0, m_UInt32Buffer.Length);
				subject = BitConverter.ToUInt32(m_UInt32Buffer, 0);
			}
		}

		private void WriteUInt32(uint subject)
		{
			using (TimedLock.Lock(m_File))
			{
				m_File.Write(BitConverter.GetBytes(subject), 0, m_UInt32Buffer.Length);
			}
		}

		private void ReadUInt16(out ushort subject)
		{
			using (TimedLock.Lock(m_File))
			{
				m_File.Read(m_UInt16Buffer, 0, m_UInt16Buffer.Length);
				subject = BitConverter.ToUInt16(m_UInt16Buffer, 0);
			}
		}

		private void WriteUInt16(ushort subject)
		{
			using (TimedLock.Lock(m_File))
			{
				m_File.Write(BitConverter.GetBytes(subject), 0, m_UInt16Buffer.Length); 
			}
		}

		private void ReadByte(out byte subject)
		{
			using (TimedLock.Lock(m_File))
			{
				// At end of file ReadByte returns -1, which this cast turns into 255.
				subject = (byte)m_File.ReadByte(); 
			}
		}

		private void ReadBlock(long filePos, uint dataSize, out byte[] Buffer)
		{
			using (TimedLock.Lock(m_File))
			{
				// The seek and the read happen inside one lock on the stream.
				m_File.Seek(filePos, SeekOrigin.Begin);
				ReadBlock(out Buffer, dataSize);
			}
		}

		private void ReadBlock(out byte[] Block, uint nLength)
		{
			// The buffer is sized exactly to nLength. A single Read that returns fewer bytes, for
			// example near the end of the file, raises ErrorReadBlockSizeMismach.
			Block = new byte [nLength];

			using (TimedLock.Lock(m_File))
			{
				if (m_File.Read(Block, 0, Block.Length) != nLength)
				{
					throw new AstdCommonFileException("ErrorReadBlockSizeMismach");
				}
			}
		}

		/// <summary>
		/// This overload seeks to filePos first; the other WriteBlock writes at the current
		/// position.
		/// </summary>
		private void WriteBlock(long filePos, uint dataSize, ref byte[] Buffer)
		{
			using (TimedLock.Lock(m_File))
			{
				m_File.Seek(filePos, SeekOrigin.Begin);
				m_File.Write(Buffer, 0, (int)dataSize);
			}
		}

		private void WriteBlock(ref byte[] Block, uint nLength)
		{
			using (TimedLock.Lock(m_File))
			{
				m_File.Write(Block, 0, (int)nLength);
			}
		}

		private void CopyBlock(long lPos, uint nLength, FileStream dstFile)
		{
			int copyLength = 0;
			uint pos = 0;
			byte[] Buffer = new byte[COPY_BLOCK_SIZE];
    
			using (TimedLock.Lock(m_File))
			{
				m_File.Seek(lPos, SeekOrigin.Begin); 
				// Copies in 64 KiB chunks and stops early if the source ends; for example, nLength
				// 100000 copies 65536 bytes and then 34464. The destination is written at its own
				// current position.
				while (pos < nLength)
				{
					copyLength = (int)Math.Min(COPY_BLOCK_SIZE, nLength - pos);
					copyLength = m_File.Read(Buffer, 0, copyLength);
					if (copyLength == 0)
						break;
					pos += (uint)copyLength;
					dstFile.Write(Buffer, 0, copyLength);
				}
			}
		}

		private void ReadSignature(out byte[] signature)
		{
			// Reads the first eight bytes of the file and leaves the position just after them.
			signature = new byte[8];
			
			using (TimedLock.Lock(m_File))
			{
				m_File.Seek(0, SeekOrigin.Begin);
				m_File.Read(signature, 0, signature.Length);
			}
		}
		#endregion

		#region Public Methods

		#region IASTDIOCommonFile explicit implementations

		#region Control Methods

		void IASTDCommonFile.Open(string fileName, ASTD_FILE_OPEN_MODE openMode)
		{
			Open(fileName, openMode);
		}
		
		void IASTDCommonFile.Close()
		{
			Close();
		}
		#endregion

		#region File properties

		bool IASTDCommonFile.Opened
		{
			get { return m_bOpened; }
		}

		uint IASTDCommonFile.CRC32
		{
			get { return m_CRC32; } 
		}

		string IASTDCommonFile.Name
		{
			// These properties read m_File directly and need an open file, since Close sets m_File
			// to null.
			get { return m_File.Name; }
		}

		long IASTDCommonFile.Size
		{
			get { return m_File.Length; }
		}

        long IASTDCommonFile.Position
        {
            get { return m_File.Position; }
            // Setting Position moves where the next typed read or write happens; raw records such
            // as ParameterRaw use it to jump to a record.
            set { m_File.Position = value; }
        }
		#endregion

		#region File seek

		long IASTDCommonFile.Seek(long offset, SeekOrigin origin)
		{
			return m_File.Seek(offset, origin);
		}
		#endregion

		#region File reading

		void IASTDCommonFile.ReadByte(out byte subject)
		{
			ReadByte(out subject);
		}

		byte IASTDCommonFile.ReadByte()
		{
			byte subject;
			ReadByte(out subject);
			return subject;
		}

		void IASTDCommonFile.ReadUInt16(out ushort subject)
		{
			ReadUInt16(out subject);
		}

		void IASTDCommonFile.WriteUInt16(ushort subject)
		{
			WriteUInt16(subject);
		}

		ushort IASTDCommonFile.ReadUInt16()
		{
			ushort subject;
			ReadUInt16(out subject);
			return subject;
		}

		void IASTDCommonFile.ReadUInt32(out uint subject)
		{
			ReadUInt32(out subject);
		}

		void IASTDCommonFile.WriteUInt32(uint subject)
		{
			WriteUInt32(subject);
		}

		uint IASTDCommonFile.ReadUInt32()
		{
			uint subject;
			ReadUInt32(out subject);
			return subject;
		}

		void IASTDCommonFile.ReadInt64(out long subject) 
		{
			ReadInt64(out subject);
		}

		void IASTDCommonFile.WriteInt64(long subject)
		{
			WriteInt64(subject);
		}

		long IASTDCommonFile.ReadInt64() 
		{
			long subject;
			ReadInt64(out subject);
			return subject;
		}

		void IASTDCommonFile.ReadInt32(out int subject)
		{
			ReadInt32(out subject);
		}

		void IASTDCommonFile.WriteInt32(int subject)
		{
			WriteInt32(subject);
		}

		int IASTDCommonFile.ReadInt32()
		{
			int subject;
			ReadInt32(out subject);
			return subject;
		}
				
		void IASTDCommonFile.ReadFloat(out float subject)
		{
			ReadFloat(out subject);
		}

		void IASTDCommonFile.WriteFloat(float subject)
		{
			WriteFloat(subject);
		}

		float IASTDCommonFile.ReadFloat() 
		{
			float subject;
			ReadFloat(out subject);
			return subject;
		}

		void IASTDCommonFile.ReadBlock(long filePos, uint dataSize, out byte[] Buffer)
		{
			ReadBlock(filePos, dataSize, out Buffer);
		}
		#endregion

		#region File writing

		void IASTDCommonFile.ReadBlock(out byte[] pBuffer, uint nLength)
		{
			ReadBlock(out pBuffer, nLength);
		}

		void IASTDCommonFile.WriteBlock(long filePos, uint dataSize, ref byte[] Buffer)
		{
			WriteBlock(filePos, dataSize, ref Buffer);
		}

		void IASTDCommonFile.WriteBlock(ref byte[] pBuffer, uint nLength)
		{
			WriteBlock(ref pBuffer, nLength);
		}

		void IASTDCommonFile.CopyBlock(long lPos, uint nLength, FileStream dstFile)
		{
			CopyBlock(lPos, nLength, dstFile);
		}

		void IASTDCommonFile.ReadSignature(out byte[] signature)
		{
			ReadSignature(out signature);
		}

		/// <summary>
		/// Writes the checksum trailer; on a stream without write access the write fails and
		/// DoCRC32 returns false.
		/// </summary>
		bool IASTDCommonFile.Sign()
		{
			return DoCRC32();
		}
		#endregion

		#endregion

		#endregion

		#endregion
	}
}
