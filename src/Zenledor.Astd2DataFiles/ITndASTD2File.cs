using System;
using System.Runtime.InteropServices;

namespace Zenledor.Astd2DataFiles
{
	using Zenledor.AstdFilesCommon;
	
	/// <summary>
	/// Summary description for ITndASTD2File.
	/// </summary>
	[
	ComVisible(true),
	Guid("C0543FB0-FA4D-4AC0-BBDE-DADC00F6F3A9"),
	InterfaceType(ComInterfaceType.InterfaceIsDual)
	]
	public interface ITndASTD2File
	{
		// We should describe only properties and methods, so that the interface will
		// be CLSCompliant

		Astd3DataFileLib.ASTD3_SYSTEM_ID SystemID { get; }
		ITndID Identifier { get; }
		Zenledor.AstdFilesCommon.ITimeData TmData { get; }
		IParamASTD2Data[] TrendMetaData { get; }
		IFamily[] Families { get; }
		ITndValues[] TrendData { get; }
		
		void Open (string tndFileName);
		void Close();

		void GetTrendDataByTag (uint tagID, out ITndValues trendData);
	}

	[
	ComVisible(true),
	Guid("3FEF7940-D2B4-4bb4-86AE-2F51B241407D"),
	InterfaceType(ComInterfaceType.InterfaceIsDual)
	]
	public interface ITndASTD2FileVersion3
	{
		bool HasRunningState { get; }
	}
}
