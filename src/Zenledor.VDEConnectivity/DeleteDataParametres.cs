/*
 * Declares two enums that describe a data deletion: the node level it targets and a bit set of the
 * kinds of data to remove. Both enums carry alias names that share a value with an earlier member.
 * An alias and its target are therefore equal and cannot be told apart at run time.
 */
using System;

namespace Zenledor.VDEConnectivity
{
	/// <summary>
	/// Node level at which a data deletion applies.
	/// </summary>
	[Serializable]
	public enum DeleteDataNodeType
	{
		/// <summary>
		/// Members take implicit values 0 to 15 in declaration order. Inserting a member shifts the
		/// number of every later member and of its aliases.
		/// </summary>
		Database,

		Organization,

		Plant,

		Division,

		Shop,

		Machine,

		MachineModel,

		Formulas,

		RegimeParameters,

		Point,

		Parameter,

		OutRoutePoints,

		LongSignalPoints,

		AdditionalData,

        DeleteDeviceAPFPoints,

        DeleteBumpTestPoints,
        /// <summary>
        /// Each alias takes its target's number, so ToString on a shared value may return either
        /// name.
        /// </summary>
        MMS = Database,
        Trend = MachineModel,
        AllAPF = Formulas,
        OP = Point,
        LP = RegimeParameters,
        BMP = OutRoutePoints,
        LSPoint = LongSignalPoints,
        APFPoint = DeleteDeviceAPFPoints,
        BumpTestPoint = DeleteBumpTestPoints,
        AllPoints = AdditionalData,
        DeleteBumpTestPoint = DeleteBumpTestPoints,
        DeleteDevicePoint = DeleteDeviceAPFPoints,
        PointDateDataRange = LongSignalPoints,
        Workshop = Shop,
        MachineElement = MachineModel,
        Parameters = RegimeParameters,
        CalculatedPoint = Parameter,
        CalculatedPoints = Formulas,
        OutRoutePoint = OutRoutePoints,
        LongSignalPoint = LongSignalPoints,
        DeviceAPFPoint = DeleteDeviceAPFPoints,
        AdditionalDataPoint = AdditionalData,
	}

	/// <summary>
	/// Bit flags, combinable with |. DeleteNoneData is zero and selects nothing.
	/// </summary>
	[Flags]
	public enum DeleteDataModes
	{
		DeleteNoneData			= 0,
		DeleteInspectionsData	= 1,
		DeleteOrtPointsData		= 2,
		DeleteLongSignalsData	= 4,
		DeleteFastTrendsData	= 8,
		DeleteStopWaysData		= 16,
		DeleteDiagReportsData	= 32,
        DeleteDeviceAPFPoint = 64,
        DeleteBumpTestPoint = 128,
        /// <summary>
        /// Aliases add no bits. AllPointOperative is the single bit 4, and DeleteInspectionsData |
        /// LongSignals gives 5.
        /// </summary>
        AllPointOperative = DeleteLongSignalsData,
        BumpTest = DeleteBumpTestPoint,
        DeviceAPF = DeleteDeviceAPFPoint,
        DiagReports = DeleteDiagReportsData,
        DisableReceiveAPFMeasurements = DeleteDeviceAPFPoint,
        DisableReceiveMeasurements = DeleteBumpTestPoint,
        FastTrends = DeleteFastTrendsData,
        InspectionHistory = DeleteInspectionsData,
        LongSignals = DeleteLongSignalsData,
        OrtPoints = DeleteOrtPointsData,
        StopWays = DeleteStopWaysData,
        None = DeleteNoneData,
        Inspections = DeleteInspectionsData,
        ORTPoints = DeleteOrtPointsData,
	}
}
