/*
 * Defines the tag type enum, the facade class that gathers all device operations behind one
 * remotable object, the factory and keep-alive interfaces, and the counts that size the data
 * objects' arrays. VDScadaFacade derives from MarshalByRefObject, so it can be used by reference
 * across AppDomain or remoting boundaries through a proxy. It implements the six operation
 * interfaces plus IDisposable. Each of its members is virtual and throws NotImplementedException,
 * so a working facade is a subclass that overrides the operations it serves.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Zenledor.VD_SCADA_Facade
{
	[Guid("E8BADB35-8948-4f87-8F53-B702398A0342")]
	[ComVisible(true)]
	public enum TagTypes
	{
		/// <summary>
		/// Members take implicit values 0 to 9 in order, so Unknown is 0 and is the default for an
		/// unset TagTypes field; inserting a member shifts every later value.
		/// </summary>
		Unknown,
		WordParam,
		Byte,
		Boolean,
		Word,
		DWord,
		Float,
		DateTime,
		FloatParam,
		ArtificialTacho
	}

    public class VDScadaFacade : MarshalByRefObject, IParamsED, IConfiguration, IOrbit, IInspection, ITrend, IKeepAlive, IDisposable
    {
		virtual public ParametersDO GetParameters(uint deviceIndex)
		{
			throw new NotImplementedException();
		}

		virtual public void GetConfigurationAsync(uint deviceIndex)
		{
			throw new NotImplementedException();
		}
		virtual public void CancelConfigurationAsync()
		{
			throw new NotImplementedException();
		}
		virtual public OperationState GetConfigurationOperationState()
		{
			throw new NotImplementedException();
		}
		virtual public bool GetConfigurationDO(out string resultValue)
		{
			throw new NotImplementedException();
		}

		virtual public void GetOrbitAsync(uint deviceIndex, List<ushort> vibroChannels)
		{
			throw new NotImplementedException();
		}
		virtual public void CancelOrbitAsync()
		{
			throw new NotImplementedException();
		}
		virtual public OperationState GetOrbitOperationState()
		{
			throw new NotImplementedException();
		}
		virtual public bool GetOrbitDO(out OrbitDO resultValue)
		{
			throw new NotImplementedException();
		}
			
		virtual public void GetInspectionAsync(uint deviceIndex)
		{
			throw new NotImplementedException();
		}

		virtual public void CancelInspectionAsync()
		{
			throw new NotImplementedException();
		}
		virtual public OperationState GetInspectionOperationState()
		{
			throw new NotImplementedException();
		}
		virtual public bool GetInspectionData(bool firstBlock, out byte[] buff, uint maxSize, out bool lastBlock)
		{
			throw new NotImplementedException();
		}

		virtual public void GetTrendsAsync(uint deviceIndex, List<TagInterval> tagValues)
		{
			throw new NotImplementedException();
		}
		virtual public void CancelTrendsAsync()
		{
			throw new NotImplementedException();
		}
		virtual public OperationState GetTrendsOperationState()
		{
			throw new NotImplementedException();
		}
		virtual public bool GetTrendTimeValues(out List<DateTime> values)
		{
			throw new NotImplementedException();
		}
		virtual public bool GetTrendDataValues(out List<TagTrendDO> tagTrends)
		{
			throw new NotImplementedException();
		}

		virtual public void KeepAlive()
		{
			throw new NotImplementedException();
		}
		virtual public void Dispose()
		{
			throw new NotImplementedException();
		}
    }

	/// <summary>
	/// Returns the concrete VDScadaFacade type, so any facade handed out is this class or a
	/// subclass of it.
	/// </summary>
	public interface IFacadeFactory
    {
		VDScadaFacade GetFacade();
    }

	public interface IKeepAlive
	{
		void KeepAlive();
	}

	#region DataObjectConsts
	/// <summary>
	/// These values are const, so each using assembly gets its own copy at build time; changing one
	/// also requires rebuilding those assemblies.
	/// </summary>
	[Guid("63788AA3-B3AE-4006-9F75-BAE0FDD5E00A")]
	[ComVisible(true)]
	public static class DataObjectConsts
	{
		/// <summary>
		/// Sizes ParametersDO.VibroIns.
		/// </summary>
		public const int VIBROIN_COUNT = 16;	//Кол-во каналов вибрации в виброконцентраторе	
		public const int VIBROINPARAM_COUNT = 31;	//Кол-во наборов параметров в канале вибрации
		public const int TACHOIN_COUNT = 16;	//Кол-во каналов частоты вращения в виброконцентраторе
		/// <summary>
		/// Sizes ParametersDO.SAUParams.
		/// </summary>
		public const int SAUPARAMS_COUNT = 100;
		public const int NODEDIAGNOSIS_COUNT = 28;	//Кол-во валидных значений диагностической информации узла
		public const int SDKORECOMS_COUNT = 28;	//Кол-во флагов рекомендаций СДКО
		public const int ASSETRECOMS_COUNT = 28;	//Кол-во флагов рекомендаций объекта
		/// <summary>
		/// Sizes ParametersDO.NodeED.
		/// </summary>
		public const int NODES_COUNT = 16;	//Кол-во виброконцентраторов
	}
	#endregion
}
