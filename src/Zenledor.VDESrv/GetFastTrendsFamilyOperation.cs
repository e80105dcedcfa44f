/*
 * A data-read operation that loads fast trends for a whole family of one machine in a given slice.
 * It follows the same pattern as the channel version: the constructor meets the requirements of
 * BaseOperation.Initialize and enables SQL, so m_SQLConnection is open when DoExecute queries
 * TrendsFileDispatcher, and GetResult returns the stored result.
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
	/// Summary description for GetFastTrendsFamilyOperation.
	/// </summary>
	sealed class GetFastTrendsFamilyOperation: BaseOperation
	{		
		//ID машины			
		private readonly Guid m_MachineID;
		//Семейство
		private readonly FamilyInfoCacheItem m_Family;
		//ID среза
		private readonly Guid m_SliceID;
		//Результирующее значение
		private FastTrendsFamilyDO m_Result = new FastTrendsFamilyDO();

		public GetFastTrendsFamilyOperation(
			BaseOperation parentOperation, 
			IDCObject_MainProperties contextObject,
			Guid machineID,
			Guid sliceID,
			FamilyInfoCacheItem family) 
			: 
			base(parentOperation, contextObject)
		{
			// The action, block state and rights are checked for null by BaseOperation.Initialize.
			m_OperationName = ResourceLoaderStr.GetString("GetFastTrendsFamilyOperation"); 
			m_OperationAction = OperationActionType.DataRead;
			m_CurrentHandler.RequestedBlockState = BlockState.BlockForRead; 
			m_CurrentHandler.Rights = ReqRights.R;

			m_UseSQL = true;

			m_MachineID = machineID;
			
			m_Family = family;
			m_SliceID = sliceID;
		}

		//Только выполнение операции
		public override void DoExecute() 
		{
			try	
			{
				TrendsFileDispatcher trendsFileDispatcher = 
					TrendsFileDispatcher.GetInstance(m_ContextObject.DBCatalog, m_CurrentHandler.CurrentClientHandler.DBName);

				// The connection opened by the base class is passed to the dispatcher before the
				// query.
				trendsFileDispatcher.SqlConnection = m_SQLConnection;
				trendsFileDispatcher.RefTable = m_ContextObject.ReferenseTable;
				//выполнение операции
				m_Result = trendsFileDispatcher.GetFastTrends(m_MachineID, m_SliceID, m_Family);
			}
			catch(Exception ex)
			{	
				// Wrapped, reported and rethrown, so the caller sees the failure while the base
				// class still releases the operation.
				VDSrvException exception = new VDSrvException(ex);
				VDException.Report(exception, 
					m_CurrentHandler.CurrentClientHandler.ClientName, 
					m_ContextObject.DBName) ;
				
				throw exception;
			}			
		}

		public override bool GetResult(out object Result)
		{
			// Returns true even when DoExecute failed, in which case the result is the initial
			// empty object.
			Result = m_Result;
			return true;
		}
	}
}
