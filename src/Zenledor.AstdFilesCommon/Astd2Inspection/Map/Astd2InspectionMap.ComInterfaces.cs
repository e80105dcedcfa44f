/*
 * Declares the COM-visible contract for building and reading a map of machines, measurement points
 * and their channels. The building side takes Add calls with explicit ids, Begin/Commit pairs
 * keyed by an index, and Preset calls that stage single values. The reading side hands back
 * IMachineMap objects, which expose points as IPointMap, whose channels appear as IParamChannelMap
 * or IVibroChannelMap. Every collection is handed out through an out parameter rather than a
 * return value.
 */
using System;
using System.Runtime.InteropServices;
using System.Resources;

namespace Zenledor.AstdFilesCommon.Astd2Inspection.Map
{
	#region IASTD2InspectionMap

	// интерфейс
	[Guid("62E2E48F-CA15-4672-AB4A-486C83BF8FCE")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	[ComVisible(true)]
	public interface IASTD2InspectionMap
	{
		void	AddMachine(
			ushort MachineId,
			ushort MachineIdx,
			Int32 MinInt,
			Int32 MaxInt
			);
		void	BeginMachine();
		void	CommitMachine(ushort MachineId);
		void	AddWave(
			ushort MachineId,
			ushort PointId,
			string PontSuffix,
			ushort WaveIdx,
			ushort Direction
			);
		void	BeginWave();
		void	CommitWave(ushort WaveIdx);
		void	AddBand(
			ushort MachineId,
			ushort PointId,
			string PontSuffix,
			ushort BandIdx,
			ushort Direction
			);
		void	BeginBand();
		void	CommitBand(
			ushort BandIdx
			);
		void	AddParameter(
			ushort MachineId,
			ushort PointId,
			string PontSuffix,
			ushort ParamIdx
			);
		void	BeginParameter();
		void	CommitParameter(ushort ParamIdx);
		//Предварительно добавляются, затем добавляются при коммитах
		void	PresetMachine(ushort MachineId);
		void	PresetPoint(
			ushort PointId
			);
		/// <summary>
		/// The suffix is passed by reference, so an implementation can replace the caller's string.
		/// </summary>
		void	PresetPointSuffix(ref string pointSuffix);
		void	PresetDirection(ushort Direction);
		void	PresetMinInt(Int32 MinInt);
		void	PresetMaxInt(Int32 MaxInt);
	
		void GetMachines(out IMachineMap[] subject);
	}
	
	#endregion

	#region IMachineMap

	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	[Guid("AF65838B-B11E-46fb-90C9-47B6506A8511")]
	[ComVisible(true)]
	public interface IMachineMap
	{
		ushort Id{get;}
		ushort Idx{get;}
		Int32 MinInt{get;}
		Int32 MaxInt{get;}
		/// <summary>
		/// Vibration and parameter points come back through separate getters, though both are typed
		/// as IPointMap.
		/// </summary>
		void GetVibroPoints(out IPointMap[] subject);
		void GetParameterPoints(out IPointMap[] subject);
	}

	#endregion

	#region IPointMap

	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	[Guid("B251FD4F-66A6-4e77-BC68-DA102BB2CB62")]
	[ComVisible(true)]
	public interface IPointMap
	{
		bool IsVibro{get;}
		ushort Id{get;}
		string Suffix{get;}
		void GetParamChannel(out IParamChannelMap subject);
		void GetVibroChannels(out IVibroChannelMap[] subject);
	}

	#endregion

	#region IVibroChannelMap
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	[Guid("080C780E-074D-4dd6-BD58-CC2FB42B0062")]
	[ComVisible(true)]
	public interface IVibroChannelMap
	{
		ushort DirectionId{get;}
		ushort WaveIdx{get;}
		bool AnyBand{get;}
		Int32 MinInt{get;}
		Int32 MaxInt{get;}
		void GetBands(out ushort[] subject);
	}
	#endregion
}
