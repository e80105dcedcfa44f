/*
 * Nested helper types and constants for the inspection export. SignalDataSourceInfo carries a
 * measurement's position between the two stages of WriteVibroPoints, and PhaseInfo holds a phase
 * row until its band row arrives. Parameter-name constants are shared between command creation and
 * value binding. The enums give column positions in each query's SELECT list, so editing a SELECT
 * requires editing the matching enum.
 */
using System;
using System.Data.SqlClient;
using Zenledor.VDEDataArrayFilesManager;
using Zenledor.VDEFacade;
using Zenledor.VDEConnectivity;
using Zenledor.Astd3DataFiles;
using Zenledor.AstdFilesCommon;
using Zenledor.VDECommon;
using Zenledor.DomainObjects;

using Astd3DataFileLib;
using ICSharpCode.SharpZipLib.Zip;
using ICSharpCode.SharpZipLib.Core;

namespace Zenledor.VDESrv
{
	partial class StoreInspection2FileOperation : BaseOperation
	{
		#region Класс - параметр запроса отсечек
		/// <summary>
		/// Filled in stage one of WriteVibroPoints and read in stage two to find the channel again
		/// and to bind the point and channel numbers.
		/// </summary>
		private sealed class SignalDataSourceInfo
		{
			/// <summary>
			/// Index into the file's Inspections array.
			/// </summary>
			public int InspectionIndex;
			/// <summary>
			/// Point number as stored in the database (not reduced by one). Stage two subtracts one
			/// for the point lookup and binds it unchanged to SQL.
			/// </summary>
			public int PointNumber;
			/// <summary>
			/// Position of the channel in the point's VibroChannels, taken just before the channel
			/// was created.
			/// </summary>
			public int ChannelIndex;
			/// <summary>
			/// Database channel number, bound to the control-parameter and band queries.
			/// </summary>
			public int ChannelNumber;
			public Guid MeasurementID;
			public SignalTypes SignalType;
		}
		#endregion Класс - параметр запроса отсечек

		#region Класс - данные фазы
		/// <summary>
		/// Holds a phase row from the band query until the band row that uses it is read. All
		/// fields are set once in the constructor.
		/// </summary>
		private sealed class PhaseInfo
		{
			public readonly DateTime MeasurementTime;
			public readonly float Value;
			public readonly Guid Identifier;
			public readonly DataSizes DataSize;
			public readonly DataTypes DataType;
			public readonly bool IsCalculated;
			public readonly ValueTypes ParameterValueType;
			public readonly UnitTypes UnitType;

			public PhaseInfo(
				DateTime measurementTime,
				float value,
				Guid identifier,
				DataSizes dataSize,
				DataTypes dataType,
				bool isCalculated,
				ValueTypes parameterValueType,
				UnitTypes unitType)
			{
				MeasurementTime = measurementTime;
				Value = value;
				Identifier = identifier;
				DataSize = dataSize;
				DataType = dataType;
				IsCalculated = isCalculated;
				ParameterValueType = parameterValueType;
				UnitType = unitType;
			}
		}
		#endregion Класс - данные фазы

		#region SQL команда - получить информацию об инспекциях в разбивке по машинам
		/// <summary>
		/// Names under which CreateSQLs adds the inspections-query parameters and MakeExportParams
		/// later sets their values. Both places must use the same constant.
		/// </summary>
		private const string _MachineIDs = "MachineIDs";

		private const string _TimeFrom = "TimeFrom";
		private const string _TimeTo = "TimeTo";
		private const string _IsLatest = "IsLatest";

		#endregion SQL команда - получить информацию об инспекциях в разбивке по машинам

		#region SQL команда - информация о данных машины

		/// <summary>
		/// Name of the measurement parameter of the signal-data query, used both when adding and
		/// when binding it.
		/// </summary>
		private const string MeasureIdParameter = "MeasureId";

		/// <summary>
		/// Parameter names shared by the machine-data, signal-property and control-parameter
		/// commands. WriteVibroPoints binds some of them by literal strings that must equal these
		/// values.
		/// </summary>
		private static class MachineDataParameters
		{
			public const string Inspection = "@INSPECTION_ID";
			public const string MachineId = "@MACHINE_ID";
			public const string SignalType = "@SIGNAL_TYPE";
		}

		#endregion SQL команда - информация о данных машины

		#region ### - перечисления для запросов инспекций и расположения машин
		/// <summary>
		/// Column positions of the inspections query: both of its result branches return time,
		/// event id, machine GUID, machine number and regime in this order.
		/// </summary>
		private enum InspectionsMetaIndexes
		{
			InspectionTime = 0,
			InspectionId = 1,
			MachineId = 2,
			MachineNumber = 3,
			MachineRegime = 4
		}

		/// <summary>
		/// Column positions of the machines location query. Plant comes before division there, so
		/// the order here differs from the order of the constructor's arguments.
		/// </summary>
		private enum MachinesLocationInfoIndexes
		{
			CompanyCode = 0,
			CompanyName = 1,
			PlantCode = 2,
			PlantName = 3,
			DivisionOrderNum = 4,
			DivisionName = 5,
			ShopCode = 6,
			ShopName = 7,
			MachineId = 8
		}
		#endregion перечисления для запросов инспекций и расположения машин

		#region ### - перечисления для тахо точек
		/// <summary>
		/// Column positions of the machine-data query used by the tacho and SAU passes.
		/// </summary>
		private enum MachineParameterIndexes
		{
			PointIdentifier = 0,
			PointNumber = 1,
			ShortPointID = 2,
			MPointName = 3,
			MPointComments = 4,
			ChannelIdentifier = 5,
			ChannelName = 6,
			ChannelNumber = 7,
			ParameterDataSize = 8,
			ParameterDataType = 9,
			ParameterIsCalculated = 10,
			ParameterValueType = 11,
			ParameterUnitType = 12,
			ParameterMeasurementTime = 13,
			ParameterValue = 14
		};
		#endregion индексы тахо точек

		#region ### - перечисления для vibro точек
		/// <summary>
		/// Column positions of the signal-properties query, sixty columns in all. Position 56 (the
		/// linked tacho measurement id) is not read by WriteVibroPoints.
		/// </summary>
		private enum SignalMetaIndexes
		{
			WaveMeasurementTime = 0,
			WaveMeasureId = 1,
			PointIdentifier = 2,
			PointNumber = 3,
			PointOrderNumber = 4,
			MPointName = 5,
			MPointComments = 6,
			ChannelIdentifier = 7,
			ChannelNumber = 8,
			ChannelDirection = 9,
			ChannelName = 10,
			ChannelSyncroId = 11,
			SignalDataSize = 12,
			SignalDataType = 13,
			SignalValueType = 14,
			SignalUnitType = 15,
			SignalType = 16,
			SignalComments = 17,
			WaveIdentifier = 18,
			WaveAverageAttenuation = 19,
			WaveAverageNumber = 20,
			WaveAverageSyncType = 21,
			WaveAverageType = 22,
			WaveHighFrequency = 23,
			WaveLowFrequency = 24,
			WaveSamples = 25,
			SpectrumIdentifier = 26,
			SpectrumDataType = 27,
			SpectrumAverageNumber = 28,
			SpectrumAverageSyncType = 29,
			SpectrumAverageType = 30,
			SpectrumHighFrequency = 31,
			SpectrumLowFrequency = 32,
			SpectrumLines = 33,
			SpectrumOverlapValue = 34,
			SpectrumWindowType = 35,
			SpectrumComments = 36,
			EnvelopeIdentifier = 37,
			EnvelopeAverageAttenuation = 38,
			EnvelopeAverageNumber = 39,
			EnvelopeAverageSyncType = 40,
			EnvelopeAverageType = 41,
			EnvelopeHighFrequency = 42,
			EnvelopeLowFrequency = 43,
			EnvelopeSamples = 44,
			EnvelopeSpectrumIdentifier = 45,
			EnvelopeSpectrumDataType = 46,
			EnvelopeSpectrumAverageNumber = 47,
			EnvelopeSpectrumAverageSyncType = 48,
			EnvelopeSpectrumAverageType = 49,
			EnvelopeSpectrumHighFrequency = 50,
			EnvelopeSpectrumLowFrequency = 51,
			EnvelopeSpectrumLines = 52,
			EnvelopeSpectrumOverlapValue = 53,
			EnvelopeSpectrumWindowType = 54,
			EnvelopeSpectrumComments = 55,
			RotationTachoMeasID = 56,
			RotationTachoPointNumber = 57,
			RotationValue = 58,
			RotationUnitTypeID = 59
		};
		#endregion перечисления свойств сигналов

		#region SQL команда - информация o относительных полосах на тахо калале
		/// <summary>
		/// Column positions of the remainder-band links query. Position 0 holds the linked point
		/// number, which is used as the tacho channel number.
		/// </summary>
		private enum RemBandLinksInfo
		{
			TachoChannelNumber = 0,
			LowBandRange = 1,
			HighBandRange = 2,
			Multiplier = 3,
			BandType = 4
		}
		#endregion SQL команда - информация o относительных полосах на тахо калале

		#region Параметры команды волновых данных
		/// <summary>
		/// Column positions of the signal-data query. Position 0 is not read, and positions 5 to 7
		/// are used only when sync data exists.
		/// </summary>
		private enum SignalDataIndexes
		{
			MeasurementID = 0,
			MachineID = 1,
			PointID = 2,
			ChannelSettingID = 3,
			ParameterSettingID = 4,
			TachoChannelNumber = 5,
			SyncWaveResolution = 6,
			SyncWaveData = 7
		};
		#endregion Параметры команды волновых данных


		#region Параметры запроса компонентов и значений вибро-точке
		/// <summary>
		/// Column positions of the band query. Its last column (the remainder setting id) has no
		/// entry here and is not read.
		/// </summary>
		private enum VChannelBandDataIndexes
		{
			MPointName = 0,
			MPointComments = 1,
			Value = 2,
			DataSize = 3,
			DataType = 4,
			IsCalculated = 5,
			ParameterValueType = 6,
			UnitType = 7,
			MeasurementTime = 8,
			BandIndentifier = 9,
			BandType = 10,
			LowBandRange = 11,
			HighBandRange = 12,
			TachoChannelNumber = 13,
			RelBandMultiplier = 14,
			PhaseId = 15, // NULL if this is not a phase
			Band2Phase = 16,
			Phase2Band = 17,
		}

		/// <summary>
		/// Column positions of the control-parameter query.
		/// </summary>
		private enum VChannelParamDataIndexes
		{
			Value = 0,
			DataSize = 1,
			DataType = 2,
			IsCalculated = 3,
			ParameterValueType = 4,
			UnitType = 5,
			MeasurementTime = 6
		}
		#endregion Параметры запроса компонентов и значений вибро-точке
	}
}
