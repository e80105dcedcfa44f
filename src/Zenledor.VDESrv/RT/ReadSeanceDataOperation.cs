/*
 * Reads one seance's data from a device as a child operation that takes a read block with R
 * rights. DoOperationBody first runs GetTrendConverterCfgOperation to obtain the converter
 * configuration. It then runs GetSystemIDOperation for code page 1251 and finally calls
 * BusinessLogic.ReadSeanceData. GetResult returns the SeanceDO that the read filled in.
 */
using System;
using System.Text;

using Zenledor.DeviceDataConverters;
using Astd3DataFileLib;
using Zenledor.VDEConnectivity;

namespace Zenledor.VDESrv.RT
{
	/// <summary>
	/// Из прибора читаются данные сеанса
	/// </summary>
	class ReadSeanceDataOperation : RTBaseOperation
	{
		private const UInt32 WIN_1251 = 1251;

		private readonly System.Guid m_DeviceGuid = System.Guid.Empty;
		private readonly String m_SeanceID;

		/// <summary>
		/// Null until DoOperationBody has completed ReadSeanceData.
		/// </summary>
		private SeanceDO m_DataObject;

		public ReadSeanceDataOperation( BaseOperation parentOperation, IDCObject_MainProperties contextObject,
			Guid deviceGuid, String seanceID )
			: base( parentOperation, contextObject )
		{
			m_OperationName = ResourceLoaderStr.GetString( "RTOpName_ReadSeanceData" );
			m_ActivityName = m_OperationName;

			m_DeviceGuid = deviceGuid;
			m_SeanceID = seanceID;

			m_OperationAction = OperationActionType.DataRead;
			// The block state and rights are set on the handler in the constructor, before
			// Initialize or DoOperationBody runs.
			m_CurrentHandler.RequestedBlockState = BlockState.BlockForRead;
			m_CurrentHandler.Rights = ReqRights.R;
		}

		private ASTD3_SYSTEM_ID GetSystemID( UInt32 codePage )
		{
			Object operationResult = null;
			// Each helper operation follows the same sequence: construct with this operation as
			// parent, Initialize, Execute, GetResult, and then Dispose.
			GetSystemIDOperation systemIDOp = new GetSystemIDOperation( this, m_ContextObject, m_BusinessLogic.GetCurrentMachineID( m_CurrentHandler.CurrentClientHandler ), (int)codePage );
			systemIDOp.Initialize( m_Dispatcher, m_CurrentHandler.CurrentClientHandler );
			systemIDOp.ExecuteOperation( null );
			systemIDOp.GetResult( out operationResult );
			systemIDOp.Dispose();
			// The result object is cast directly, so a result of another type throws
			// InvalidCastException here.
			return (ASTD3_SYSTEM_ID)operationResult;
		}

		/// <summary>
		/// Реализация тела операции
		/// </summary>
		protected override void DoOperationBody( out bool fCancelled )
		{
			// Cleared first so that an exception partway through leaves no results flagged.
			m_IsHaveResults = false;

			//определяем конвертер
			GetTrendConverterCfgOperation trendCfgOperation = new GetTrendConverterCfgOperation( this, m_ContextObject, m_DeviceGuid );
			trendCfgOperation.Initialize( m_Dispatcher, m_CurrentHandler.CurrentClientHandler );
			trendCfgOperation.ExecuteOperation( null );
			Object operationResult;
			trendCfgOperation.GetResult( out operationResult );
			trendCfgOperation.Dispose();
			ITrendConverterCfg trendConverCfg = (TrendConverterCfg)operationResult;

			// The same code page is used for the system ID and for the seance read that follows.
			ASTD3_SYSTEM_ID systemId = GetSystemID( WIN_1251 );
			m_BusinessLogic.ReadSeanceData( m_CurrentHandler.CurrentClientHandler, m_DeviceGuid, m_SeanceID, trendConverCfg, WIN_1251, systemId, out m_DataObject, out fCancelled );

			// Reached only if ReadSeanceData returned without throwing.
			m_IsHaveResults = true;
		}

		public override bool GetResult(out object Result)
		{
			Result = m_DataObject;
			return false;
		}
	}
}
