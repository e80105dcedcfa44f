// Stand-in for the maker's native ASTD-3 data file type library (Astd3DataFileLib), whose interop
// assembly is not here: only the members the callers use.
namespace Astd3DataFileLib
{
	/// <summary>
	/// A data file: a header, the system it belongs to, a block of metadata and a block of data
	/// that is read and written at a current position.
	/// </summary>
	public interface IAstd3File
	{
		uint LangID { get; set; }
		ASTD3_FILE_HEADER Header { get; set; }
		ASTD3_SYSTEM_ID SystemID { get; set; }
		byte[] MetaData { get; set; }
		uint MetaDataSize { get; }
		uint DataSize { get; }
		uint CurrentDataPosition { get; set; }

		void Open(string fileName, E_ASTD3_FILE_OPEN_MODE openMode, E_SCAN_MODE scanMode);
		void Close();

		/// <summary>
		/// Reads up to count bytes at the current position and moves past them; fewer come back at
		/// the end of the data.
		/// </summary>
		void ReadData(uint count, ref byte[] data);
		/// <summary>
		/// Writes over the data at the current position, extending it as needed.
		/// </summary>
		void WriteData(byte[] data);
		/// <summary>
		/// Replaces count bytes at the current position with data, so the data grows or shrinks.
		/// </summary>
		void ReplaceData(uint count, byte[] data);
	}
}
