/*
 * Reads shaft central lines from fast trends, one result for each filter. The constructor
 * allocates a result array of the same size as the filter array. DoExecute gives the trends file
 * instance the SQL connection and the reference table, then fills slot i from filter i. GetResult
 * returns that same array.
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
  /// Операция получения центральных линий вала по быстрым трендам.
  /// </summary>
  sealed class GetFastTrendsShaftCLOperation : BaseOperation
  {
    private readonly ShaftCLFilterDO[] m_Filter;
    private readonly ShaftCentralLineDO[] m_Result;

    public GetFastTrendsShaftCLOperation(BaseOperation parentOperation, IDCObject_MainProperties contextObject,
      ShaftCLFilterDO[] filter) : base(parentOperation, contextObject)
    {
      m_OperationName         = ResourceLoaderStr.GetString("GetFastTrendsShaftCLOperation");
      m_OperationAction       = OperationActionType.DataRead;

      m_CurrentHandler.RequestedBlockState = BlockState.BlockForRead;
      m_CurrentHandler.Rights = ReqRights.R;

      m_UseSQL = true;

      m_Filter = filter;
      // The array is sized here, so a null filter fails in the constructor and an empty filter
      // gives an empty result. For example, three filters give three slots, filled in order.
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
        instance.RefTable = m_ContextObject.ReferenseTable;

        for (int i = 0; i < m_Filter.Length; i++)
        {
          m_Result[i] = instance.GetFastTrendsShaftCL(m_Filter[i]);
        }
      }
      catch (Exception e)
      {
        // The original exception is reported and rethrown unchanged. Slots before the failing
        // filter stay filled, and later slots stay null in the array that GetResult returns.
        VDException.Report(e,
                           m_CurrentHandler.CurrentClientHandler.ClientName,
                           m_ContextObject.DBName);

        throw;
      }
    }
  }
}
