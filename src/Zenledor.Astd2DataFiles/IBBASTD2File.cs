using System;
using System.Runtime.InteropServices;

namespace Zenledor.Astd2DataFiles
{
	using AstdFilesCommon;

	/// <summary>
	/// Summary description for IBBASTD2File.
	/// </summary>
	[
	ComVisible(true),
	Guid("A3BCF1B0-FAC6-4422-AFE3-79220C5440BC"),
	InterfaceType(ComInterfaceType.InterfaceIsDual)
	]
	public interface IBBASTD2File
	{
		// We should describe only properties and methods, so that the interface will
		// be CLSCompliant

		// These parameters have been imported from Astd3FileLib
		Astd3DataFileLib.ASTD3_SYSTEM_ID SystemID { get; }
		ITimeData TmData { get; }
		IBBTimeData BBTmData { get; }
		ITndID Identifier { get; }
		/// <summary>
		/// Tags first, then bands, ordered by record column after opening.
		/// </summary>
		IParamASTD2Data[] BBMetaData { get; }
		IFamily[] Families { get; }

		void Open (string bbFileName);
		void Close();

		/// <summary>
		/// Throws IndexOutOfRangeException when index is not below RecordsCount.
		/// </summary>
		void GetRecord (uint index, out IDataRecord dataRecord);
		uint RecordsCount { get; }
	}

	[
	Guid("CDC50503-E5B7-4a5f-BC5F-AC69E0DF2C4C"),
	ComVisible(true),
	InterfaceType(ComInterfaceType.InterfaceIsDual)
	]
	public interface IBBASTD2FileVersion3
	{
		/// <summary>
		/// Always true for files before format 3.
		/// </summary>
		bool HasRunningState { get; }
	}
}
