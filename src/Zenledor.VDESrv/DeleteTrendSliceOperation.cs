/*
 * Deletes one trend slice, identified by its ID, as a write operation. The constructor stores the
 * ID and asks for a write lock, W rights and full event logging. DoExecute then gives the
 * operation's SQL connection to the trends file instance for the current catalog and database, and
 * runs the delete.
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
  /// Удаляет срез тренда.
  /// </summary>
  sealed class DeleteTrendSliceOperation : BaseOperation
  {
    private readonly Guid m_SliceID;

    public DeleteTrendSliceOperation(BaseOperation parentOperation,
      IDCObject_MainProperties contextObject, Guid sliceID)
      : base(parentOperation, contextObject)
    {
      m_OperationName = ResourceLoaderStr.GetString("CommitDeleteFastTrendSlicesOperation");            
      m_OperationAction = OperationActionType.DataWrite;

      m_CurrentHandler.RequestedBlockState = BlockState.BlockForWrite;
      m_CurrentHandler.Rights = ReqRights.W;
      m_CurrentHandler.OperationWriteEventLog = OperationWriteEventLogType.WriteAll;

      m_UseSQL = true;

      m_SliceID = sliceID;
    }

    public override void DoExecute()
    {
      try
      {
        var instance = TrendsFileDispatcher.GetInstance(m_ContextObject.DBCatalog,
          m_CurrentHandler.CurrentClientHandler.DBName);

        // The connection is assigned before DeleteTrendSlice, so the delete runs through this
        // operation's SQL connection.
        instance.SqlConnection = m_SQLConnection;
        instance.DeleteTrendSlice(m_SliceID);
      }
      catch (Exception ex)
      {
        // Any failure is wrapped in a VDSrvException and reported with the client name and
        // database name. The wrapper is rethrown instead of the original exception.
        VDSrvException newException = new VDSrvException(ex);

        VDException.Report(newException,
                           m_CurrentHandler.CurrentClientHandler.ClientName,
                           m_ContextObject.DBName);
        throw newException;
      }
    }

    public override bool GetResult(out Object Result)
    {
      // A delete yields no data, so Result is null and true is returned.
      Result = null;
      return true;
    }
  }
}
