/*
 * Declares the progress record and the operation interfaces that VDScadaFacade implements.
 * Configuration, orbit, inspection and trend each get a start call taking a device index, a cancel
 * call, a call returning an OperationState, and fetch calls that return bool and deliver results
 * through out parameters. Parameters are read with a single synchronous call instead.
 */
using System;
using System.Collections.Generic;

namespace Zenledor.VD_SCADA_Facade
{
	[Serializable]
	public struct OperationState
	{
		public ExecutionState ExecutionState;
		public byte ProgressValue;
	}

	public enum ExecutionState
	{
		Undefined = 0,
		Running = 1,
		Finished = 2,
		Cancelled = 3,
		/// <summary>
		/// These aliases share the numbers of Running and Finished, so they compare equal, and
		/// ToString on 1 or 2 may print any name with that value.
		/// </summary>
		Executing = Running,
		StateExecuted = Running,
		STATE_SCADASERVER_RUNNING = Running,
		Done = Finished,
		StateFinished = Finished,
		STATE_SCADASERVER_FINISHED = Finished
	}

	public interface IConfiguration
	{
		void GetConfigurationAsync(uint deviceIndex);
		void CancelConfigurationAsync();
		OperationState GetConfigurationOperationState();
		bool GetConfigurationDO(out string resultValue);
	}

	public interface IParamsED
	{
		ParametersDO GetParameters(uint deviceIndex);
	}

	public interface ITrend
	{
		void GetTrendsAsync(uint deviceIndex, List<TagInterval> tagValues);
		void CancelTrendsAsync();
		OperationState GetTrendsOperationState();
		bool GetTrendTimeValues(out List<DateTime> values);
		bool GetTrendDataValues(out List<TagTrendDO> tagTrends);
	}

	public interface IOrbit
	{
		void GetOrbitAsync(uint deviceIndex, List<ushort> vibroChannels);
		void CancelOrbitAsync();
		OperationState GetOrbitOperationState();
		bool GetOrbitDO(out OrbitDO resultValue);
	}

	public interface IInspection
	{
		void GetInspectionAsync(uint deviceIndex);
		void CancelInspectionAsync();
		OperationState GetInspectionOperationState();
		bool GetInspectionData(bool firstBlock, out byte[] buff, uint maxSize, out bool lastBlock);
	}
}
