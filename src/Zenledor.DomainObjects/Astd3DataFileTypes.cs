namespace Zenledor.DomainObjects
{
	/// <summary>
	/// Kind of a device data file, as recognised from its signature.
	/// </summary>
	public enum Astd3DataFileTypes
	{
		/// <summary>Not a known data file.</summary>
		ErrorFile = -1,
		/// <summary>Type not given.</summary>
		Unknown = 0,
		/// <summary>Diagnostic report.</summary>
		DiagnReport = 1,
		REPORT = DiagnReport,
		/// <summary>Inspection file.</summary>
		Inspection = 2,
		ASTD3INSPECTION = Inspection,
		ASTD3_INSPECTION_FILE = Inspection,
		ASTD3_DATA_FILE_INSP = Inspection,
		/// <summary>Black box file.</summary>
		BlackBox = 3,
		BBFile = BlackBox,
		ASTD3BBFile = BlackBox,
		BLACKBOX_DATAFILE = BlackBox,
		/// <summary>Trend file.</summary>
		Trend = 4,
		ASTD3TrendFile = Trend,
		AstdTndFile = Trend,
		TREND_DATAFILE = Trend,
		/// <summary>Route file.</summary>
		Route = 5,
		ASTD3_ROUTE_FILE = Route,
		Routs = Route,
		/// <summary>Inspection file of the second generation devices.</summary>
		InspectionO2 = 6,
		ASTD2INSPECTION = InspectionO2,
		ASTD2_INSPECTION_FILE = InspectionO2,
		/// <summary>Inspection file written by the program.</summary>
		VibrodiagInspection = 7,
		ASTD3_VD_INSPECTION_FILE = VibrodiagInspection,
		/// <summary>Diagnostic report of the second generation devices.</summary>
		A2DiagnReport = 8,
		ASTD2DIAGREP = A2DiagnReport,
		/// <summary>Black box file of the second generation devices.</summary>
		A2BlackBox = 9,
		ASTD2BB = A2BlackBox,
		ASTD2BBFile = A2BlackBox,
		/// <summary>Trend file, version 3.</summary>
		T3DataFile = 10,
		ASTD3TrendFile3 = T3DataFile,
		Tnd3 = T3DataFile,
		TrendV3 = T3DataFile,
		AstdTnd3File = T3DataFile,
		/// <summary>Black box file, version 3.</summary>
		BlackBox3 = 11,
		ASTD3BBFile3 = BlackBox3,
		BBFileV3 = BlackBox3,
		Bbx3 = BlackBox3,
		BB_DATA_FILE_TYPE3 = BlackBox3,
		/// <summary>Trend file of the second generation devices.</summary>
		A2DataFile = 12,
		ASTD2TND = A2DataFile,
		ASTD2TrendFile = A2DataFile,
		DataFileASTD2 = A2DataFile,
		/// <summary>Run up / coast down (APF) data file.</summary>
		APFData = 13,
		apfData = APFData,
		ASTD3_APF_DEVICE_FILE = APFData,
		/// <summary>Bump test data file.</summary>
		BumpData = 14,
		ASTD3_BUMPTEST_FILE = BumpData,
		ASTD3_FILE_TYPE_BUMP_DEVICE = BumpData,
		/// <summary>64-bit trend file.</summary>
		ASTD3TND64 = 15,
		AstdTnd64File = ASTD3TND64,
		ASTD3INSPECTIONROUTE = 16,
		ASTD3TNDBB = 17,
		ASTD3_LINEAR_SPECTRUM = 18,
		Astd3T23File = 19,
		Astd3Tnd64M4GroupFile = 20,
		Astd3TndM4GroupFile = 21,
		AstdVDInspectionRoute = 22,
		BB_BIG_DATA_FILE_TYPE = 23,
		BearFaultFile = 24,
		Formulas = 25,
		KoSob = 26,
		PkgTrendFileV1_Current = 27,
		PkgTrendFileV2_Current = 28,
		ProtecBB = 29,
		ProtecTND = 30,
		ProtecTND64 = 31,
		ProtecTND64b = 32,
		ROSob = 33,
		Rt32BbFile = 34,
		Rt64BbFile = 35,
		SeanceTrends = 36,
		Tnd32BbFile = 37,
		Tnd64BbFile = 38,
		TrendFileCurrent = 39,
		TrendV5 = 40,
		ftAbsTrend = 41,
		ftAfterBurner = 42,
		ftParamBurner = 43,
		ftParamTrend = 44
	}
}
