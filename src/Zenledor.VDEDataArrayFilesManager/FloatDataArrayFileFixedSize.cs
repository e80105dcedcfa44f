using System;
using System.Collections.Generic;
using System.IO;
using System.Text;


namespace Zenledor.VDEDataArrayFilesManager
{
	/// <summary>
	/// One data file holding float arrays of one fixed size, each under its data id. The file is
	/// a header (the array size as Int32, then the table key string) followed by records of the
	/// data id (16 bytes) and ArraySize floats. Nothing is cached: every call reads the file, so
	/// two objects over one file stay in step. An empty file takes the size of the first array
	/// written to it.
	/// </summary>
	public class FloatDataArrayFileFixedSize
	{
		private const string FILE_EXTENTION = @".afdata";
		private const string NAME_PREFIX = @"F";
		private const int ID_SIZE = 16;

		/// <summary>
		/// Opens an existing file by its full path.
		/// </summary>
		public FloatDataArrayFileFixedSize(string filePath)
		{
			m_FilePath = filePath;
		}

		/// <summary>
		/// The file "F&lt;id without dashes&gt;.afdata" in folderPath, which ends with a separator;
		/// tableKey is written into the header when the file is created.
		/// </summary>
		public FloatDataArrayFileFixedSize(Guid id, string folderPath, string tableKey)
		{
			m_FilePath = MakeFilePath(id, folderPath);
			m_TableKey = tableKey;
		}

		public static bool FileExists(Guid id, string folderPath)
		{
			return File.Exists(MakeFilePath(id, folderPath));
		}

		public int DataCount
		{
			get
			{
				if (!File.Exists(m_FilePath))
					return 0;

				using (FileStream stream = new FileStream(m_FilePath, FileMode.Open, FileAccess.Read, FileShare.Read))
				using (BinaryReader reader = new BinaryReader(stream, Encoding.UTF8))
				{
					int arraySize;
					long headerLength = ReadHeader(reader, out arraySize);

					return GetDataCount(stream, headerLength, arraySize);
				}
			}
		}

		public int ArraySize
		{
			get
			{
				if (!File.Exists(m_FilePath))
					return 0;

				using (FileStream stream = new FileStream(m_FilePath, FileMode.Open, FileAccess.Read, FileShare.Read))
				using (BinaryReader reader = new BinaryReader(stream, Encoding.UTF8))
				{
					int arraySize;
					ReadHeader(reader, out arraySize);

					return arraySize;
				}
			}
		}

		/// <summary>
		/// Replaces the array stored under dataId, or adds it at the end. A file that holds data
		/// keeps its array size, and an array of another size is refused.
		/// </summary>
		public void WriteData(Guid dataId, float[] aData)
		{
			Directory.CreateDirectory(Path.GetDirectoryName(m_FilePath));

			using (FileStream stream = new FileStream(m_FilePath, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.Read))
			using (BinaryReader reader = new BinaryReader(stream, Encoding.UTF8, true))
			using (BinaryWriter writer = new BinaryWriter(stream, Encoding.UTF8))
			{
				if (stream.Length == 0)
				{
					writer.Write(aData.Length);
					writer.Write(m_TableKey);
				}

				int arraySize;
				long headerLength = ReadHeader(reader, out arraySize);

				if (arraySize != aData.Length)
				{
					if (GetDataCount(stream, headerLength, arraySize) != 0)
						throw new ArgumentException("The array size differs from the size of the arrays in the file " + m_FilePath, "aData");

					stream.SetLength(headerLength);
					stream.Position = 0;
					writer.Write(aData.Length);
					arraySize = aData.Length;
				}

				long position = FindData(reader, headerLength, arraySize, dataId);
				if (position < 0)
					position = headerLength + (long)GetDataCount(stream, headerLength, arraySize) * GetRecordSize(arraySize);

				byte[] data = new byte[aData.Length * sizeof(float)];
				Buffer.BlockCopy(aData, 0, data, 0, data.Length);

				stream.Position = position;
				writer.Write(dataId.ToByteArray());
				writer.Write(data);
			}
		}

		/// <summary>
		/// Returns null when the file or the data id is not there.
		/// </summary>
		public float[] ReadData(Guid dataId)
		{
			if (!File.Exists(m_FilePath))
				return null;

			using (FileStream stream = new FileStream(m_FilePath, FileMode.Open, FileAccess.Read, FileShare.Read))
			using (BinaryReader reader = new BinaryReader(stream, Encoding.UTF8))
			{
				int arraySize;
				long headerLength = ReadHeader(reader, out arraySize);

				long position = FindData(reader, headerLength, arraySize, dataId);
				if (position < 0)
					return null;

				stream.Position = position + ID_SIZE;
				byte[] data = reader.ReadBytes(arraySize * sizeof(float));

				float[] aData = new float[arraySize];
				Buffer.BlockCopy(data, 0, aData, 0, data.Length);

				return aData;
			}
		}

		/// <summary>
		/// Keeps the arrays whose ids are in linkedDataIDs and deletes the others, moving the kept
		/// records together and cutting the file after the last of them.
		/// </summary>
		public void DeleteData(Dictionary<Guid, object> linkedDataIDs)
		{
			using (FileStream stream = new FileStream(m_FilePath, FileMode.Open, FileAccess.ReadWrite, FileShare.Read))
			using (BinaryReader reader = new BinaryReader(stream, Encoding.UTF8, true))
			using (BinaryWriter writer = new BinaryWriter(stream, Encoding.UTF8))
			{
				int arraySize;
				long headerLength = ReadHeader(reader, out arraySize);
				int recordSize = GetRecordSize(arraySize);
				int count = GetDataCount(stream, headerLength, arraySize);

				long writePosition = headerLength;
				for (int i = 0; i < count; i++)
				{
					long readPosition = headerLength + (long)i * recordSize;
					stream.Position = readPosition;
					Guid dataId = new Guid(reader.ReadBytes(ID_SIZE));

					if (!linkedDataIDs.ContainsKey(dataId))
						continue;

					if (readPosition != writePosition)
					{
						stream.Position = readPosition;
						byte[] record = reader.ReadBytes(recordSize);
						stream.Position = writePosition;
						writer.Write(record);
					}
					writePosition += recordSize;
				}

				writer.Flush();
				stream.SetLength(writePosition);
			}
		}

		public void DeleteFile()
		{
			File.Delete(m_FilePath);
		}

		private static string MakeFilePath(Guid id, string folderPath)
		{
			return folderPath + NAME_PREFIX + id.ToString().Replace(@"-", "") + FILE_EXTENTION;
		}

		private static int GetRecordSize(int arraySize)
		{
			return ID_SIZE + arraySize * sizeof(float);
		}

		/// <summary>
		/// Reads the header from the start of the file and returns its length.
		/// </summary>
		private static long ReadHeader(BinaryReader reader, out int arraySize)
		{
			reader.BaseStream.Position = 0;
			arraySize = reader.ReadInt32();
			reader.ReadString();

			return reader.BaseStream.Position;
		}

		private static int GetDataCount(Stream stream, long headerLength, int arraySize)
		{
			return (int)((stream.Length - headerLength) / GetRecordSize(arraySize));
		}

		/// <summary>
		/// Returns the position of the record of dataId, or -1.
		/// </summary>
		private static long FindData(BinaryReader reader, long headerLength, int arraySize, Guid dataId)
		{
			int recordSize = GetRecordSize(arraySize);
			int count = GetDataCount(reader.BaseStream, headerLength, arraySize);

			for (int i = 0; i < count; i++)
			{
				long position = headerLength + (long)i * recordSize;
				reader.BaseStream.Position = position;
				if (new Guid(reader.ReadBytes(ID_SIZE)) == dataId)
					return position;
			}

			return -1;
		}

		#region Private members

		private readonly string m_FilePath;

		private readonly string m_TableKey;

		#endregion
	}
}
