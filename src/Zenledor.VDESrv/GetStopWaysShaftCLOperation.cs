/*
 * Reads shaft central lines from stop ways (выбеги), pairing each filter with one result slot. The
 * flow matches the fast-trend read, but each slot comes from GetStopWaysShaftCL. The constructor
 * sizes the result array to the filter count. DoExecute sets the connection and reference table on
 * the trends file instance before the loop.
 */
using System;
using System.ComponentModel.Design;
using Zenledor.VDEConnectivity;
using Zenledor.VDEFacade;
using Zenledor.DomainObjects;
using Zenledor.VDESrv.TrendsBBFile;

namespace Zenledor.VDESrv
{
  /// <summary>
  /// Операция получения центральных линий вала по выбегам.
  /// </summary>
  sealed class GetStopWaysShaftCLoperation : BaseOperation
  {
    private readonly ShaftCLFilterDO[] m_Filter;
    private readonly ShaftCentralLineDO[] m_Result;

    public GetStopWaysShaftCLoperation(BaseOperation parentOperation, IDCObject_MainProperties contextObject,
      ShaftCLFilterDO[] filter) : base(parentOperation, contextObject)
    {
      m_OperationName         = ResourceLoaderStr.GetString("GetStopWaysShaftCLOperation");
      m_OperationAction       = OperationActionType.DataRead;

      m_CurrentHandler.RequestedBlockState = BlockState.BlockForRead;
      m_CurrentHandler.Rights = ReqRights.R;

      m_UseSQL = true;

      m_Filter = filter;
      // A null filter throws here, and an empty filter leaves DoExecute's loop with nothing to do.
      // Two filters give a two-element result, with slot 0 matching filter 0.
      m_Result = new ShaftCentralLineDO[filter.Length];
    }

    public override bool GetResult(out Object Result)
    {
      Result = m_Result;
      return true;
    }

    public override void DoExecute()
    {
      try
      {
        var instance = TrendsFileDispatcher.GetInstance(m_ContextObject.DBCatalog,
          m_CurrentHandler.CurrentClientHandler.DBName);

        instance.SqlConnection = m_SQLConnection;
        // The connection and the reference table are both set before any GetStopWaysShaftCL call.
        instance.RefTable = m_ContextObject.ReferenseTable;

        for (int i = 0; i < m_Filter.Length; i++)
        {
          m_Result[i] = instance.GetStopWaysShaftCL(m_Filter[i]);
        }
      }
      catch (Exception e)
      {
        // The exception is reported with the client and database names, then rethrown as is. Any
        // slots already filled remain in m_Result.
        VDException.Report(e,
                           m_CurrentHandler.CurrentClientHandler.ClientName,
                           m_ContextObject.DBName);

        throw;
      }
    }
  }
}
