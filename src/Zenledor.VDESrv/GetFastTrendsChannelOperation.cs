/*
 * A data-read operation that loads fast trends for one machine, measuring point, channel setting
 * and slice. The constructor sets the action, block state and rights that BaseOperation.Initialize
 * requires, and it turns on SQL use, so the base class opens m_SQLConnection before it calls
 * DoExecute. DoExecute passes that connection and the reference table to a TrendsFileDispatcher,
 * queries it, and stores the result, which GetResult then hands back.
 */
using System;
using Zenledor.VDECommon;
using Zenledor.VDEConnectivity;
using System.Data;
using Zenledor.VDFObjects;
using Zenledor.DomainObjects;
using Zenledor.VDEFacade;
using Zenledor.VDEDatabaseStructXml;
using Zenledor.VDESrv.TrendsBBFile;

namespace Zenledor.VDESrv
{
	/// <summary>
	/// Summary description for GetFastTrendsChannelOperation.
	/// </summary>
	sealed class GetFastTrendsChannelOperation : BaseOperation
	{
		//ID машины			
		private readonly Guid m_MachineID;
		// ID измеряемой точки
		private readonly Guid m_PointID;
		// ID настройки канала (Настройка Avr-Max;Avr-Tacho;Min-Max;Min-Max-Tacho);
		private readonly Guid m_ChannelSettingID;
		//ID среза
		private readonly Guid m_SliceID;
		//Результирующее значение
		private FastTrendsFamilyDO m_Result = new FastTrendsFamilyDO();
	
	
		public GetFastTrendsChannelOperation(
			BaseOperation parentOperation, 
			IDCObject_MainProperties contextObject,
			Guid machineID,
			Guid pointID,
			Guid channelSettingID,
			Guid sliceID) 
			: 
			base(parentOperation, contextObject)
		{
			// BaseOperation.Initialize throws if the action, RequestedBlockState or Rights is
			// missing, so these settings must be in place before it runs.
			m_OperationName = ResourceLoaderStr.GetString("GetFastTrendsChannelOperation"); 
			m_OperationAction = OperationActionType.DataRead;
			m_CurrentHandler.RequestedBlockState = BlockState.BlockForRead; 
			m_CurrentHandler.Rights = ReqRights.R;
			m_UseSQL = true;

			m_MachineID = machineID;
			m_PointID = pointID;
			m_ChannelSettingID = channelSettingID;
			m_SliceID = sliceID;
		}
	
		//Только выполнение операции
		public override void DoExecute() 
		{
			try
			{
				TrendsFileDispatcher trendsFileDispatcher = 
					TrendsFileDispatcher.GetInstance(m_ContextObject.DBCatalog, m_CurrentHandler.CurrentClientHandler.DBName);

				// The connection and reference table are set on the dispatcher on each run, before
				// the query.
				trendsFileDispatcher.SqlConnection = m_SQLConnection;
				trendsFileDispatcher.RefTable = m_ContextObject.ReferenseTable;
				//выполнение операции
				m_Result = trendsFileDispatcher.GetFastTrends(
					m_MachineID, m_PointID, m_ChannelSettingID, m_SliceID);
				
		
			}
			catch(Exception ex)
			{	
				// Failures are wrapped, reported with the client and database names, and rethrown;
				// ExecuteOperation's finally block still releases the dispatcher lock.
				VDSrvException exception = new VDSrvException(ex);
				VDException.Report(exception, 
					m_CurrentHandler.CurrentClientHandler.ClientName, 
					m_ContextObject.DBName) ;
				
				throw exception; 
			}			
		}

		public override bool GetResult(out object Result)
		{		
			// Always reports success; if DoExecute did not complete, the result is the empty
			// FastTrendsFamilyDO created with the field.
			Result = m_Result;
			return true;
		}
	}
}
