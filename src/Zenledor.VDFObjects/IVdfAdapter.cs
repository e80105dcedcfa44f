/*
 * Defines the data-access contract for vibration data, keyed by shop ID, machine number and a time
 * window or a single time. Inspections, trends, archive trends and black boxes come back as
 * collections, or as the single nearest item. A second group of methods takes an untyped context
 * object instead, and returns waves, envelopes, parameters or raw channel data for it.
 */
using System;
using System.Collections.Generic;
using Zenledor.DomainObjects;
using VdeMathLib;

namespace Zenledor.VDFObjects
{
	public interface IVdfAdapter
	{
		int AppID { get; }
		DateTime CalcTime { get; }

		int CurrentShopID { get; }
		int CurrentMachineNum { get; }
		VdfInspection CurrentInspection { get; }
		VdfParameters CurrentParameters { get; }


		VdfInspections GetInspections(int shopID, int machineNum, DateTime beginTime, DateTime endTime,
									  MachineRegimeTypes machineRegime, VdfInspTypes inspType);
		VdfInspection GetNearestInspection(int shopID, int machineNum, DateTime time, MachineRegimeTypes machineRegime,
										   VdfInspTypes inspType, VdfSideModes sideMode);

		VdfTrends GetTrends(int shopID, int machineNum, DateTime beginTime, DateTime endTime, object rareMode);

		VdfArcTrends GetArcTrends(int shopID, int machineNum, DateTime beginTime, DateTime endTime);

		VdfBlackBoxes GetBlackBoxes(int shopID, int machineNum, DateTime beginTime, DateTime endTime);
		VdfBlackBox GetNearestBlackBox(int shopID, int machineNum, DateTime time, VdfSideModes sideMode);


		VdfWaves GetInspectionWaves(object context);
		VdfEnvelopes GetInspectionEnvelopes(object context);
		VdfParameters GetInspectionParameters(object context);


		IVdeWaveChannelData2 GetWaveData(object context, VdfWaveProperties waveProperties);
		IVdeEnvelopeChannelData2 GetEnvelopeData(object context, VdfEnvelopeProperties envelopeProperties);


		/// <summary>
		/// Returns results only through its out lists: the times and their milliseconds, the value
		/// as float, int and byte, and the sbyte state and validity codes.
		/// </summary>
		void LoadParameterTrend
			(object context,
			 VdfTrendTypes vdfTrendType,
			 Int32 paramIndex,

			 out List<DateTime> times,
			 out List<Int32> timesMSec,

			 out List<float> valuesAsFloat,
			 out List<Int32> valuesAsInt,
			 out List<byte> valuesAsBool,

			 out List<sbyte> states,
			 out List<sbyte> validities);
	}
}
