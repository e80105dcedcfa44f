/*
 * Reads a device's inspection data as a read-blocking runtime operation. It first obtains the
 * system ID through a child GetSystemIDOperation, then asks the business logic for the inspection
 * data with code page 1251 and logs the start and either the end or the cancellation. The file
 * name and error flag land in m_Result, which GetResult hands back.
 */
using System;
using System.Resources;
using Zenledor.VDEFacade;
using Zenledor.Astd3DataFiles;
using Astd3DataFileLib;

namespace Zenledor.VDESrv.RT
{
  class ReadInspectionDataOperation : RTBaseOperation
  {
    private const UInt32 WIN_1251 = 1251;//Russian


    /// <summary>
    /// Filled by DoOperationBody through out parameters and returned unchanged by GetResult.
    /// </summary>
    ReadInspectionDataOperationResult m_Result = new ReadInspectionDataOperationResult();

    public ReadInspectionDataOperation(BaseOperation parentOperation, IDCObject_MainProperties contextObject)
      : base(parentOperation, contextObject)
    {
      m_OperationName = ResourceLoaderStr.GetString("RTOpName_ReadInspectionData");
      m_ActivityName = ResourceLoaderStr.GetString("RTMsg_ReadingDeviceData");
      m_OperationAction = OperationActionType.DataRead;
      m_CurrentHandler.RequestedBlockState = BlockState.BlockForRead;
      m_CurrentHandler.Rights = ReqRights.R;
    }

    /// <summary>
    /// Runs a child GetSystemIDOperation to completion synchronously, in the order Initialize,
    /// ExecuteOperation, GetResult, Dispose, sharing this operation's dispatcher and client
    /// handler; the result object is cast to ASTD3_SYSTEM_ID.
    /// </summary>
    ASTD3_SYSTEM_ID GetSystemID(UInt32 codePage)
    {
      object result = null;
      GetSystemIDOperation op = new GetSystemIDOperation(this, m_ContextObject, m_BusinessLogic.GetCurrentMachineID(m_CurrentHandler.CurrentClientHandler), (int)codePage);
      op.Initialize(m_Dispatcher, m_CurrentHandler.CurrentClientHandler);
      op.ExecuteOperation(null);
      op.GetResult(out result);
      op.Dispose();
      return (ASTD3_SYSTEM_ID)result;
    }

    protected override void DoOperationBody(out bool fCancelled)
    {
      // Cleared first and set only at the end, so results are flagged even after a cancelled read,
      // but not when a step throws.
      m_IsHaveResults = false;

      string msg = string.Format(ResourceLoaderStr.GetString("RTMsg_ReadInspectionData_BeginOperation"));
      WriteLogMessage(msg, "", "", m_OperationName, MessageType.TechInfo);

      ASTD3_SYSTEM_ID sysID = GetSystemID(WIN_1251);

      m_BusinessLogic.GetInspectionData(m_CurrentHandler.CurrentClientHandler, WIN_1251, sysID, out m_Result.FileName, out m_Result.ErrorExists, out fCancelled);

      if (!this.IsStopped())
      {
        msg = string.Format(ResourceLoaderStr.GetString("RTMsg_ReadInspectionData_EndOperation"));
        WriteLogMessage(msg, "", "", m_OperationName, MessageType.TechInfo);
      }
      else
      {
        msg = string.Format(ResourceLoaderStr.GetString("RTMsg_ReadInspectionData_CancelOperation"));
        WriteLogMessage(msg, "", "", m_OperationName, MessageType.TechInfo);
      }
      m_IsHaveResults = true;
    }

    public override bool GetResult(out object Result)
    {
      Result = m_Result;
      // Result always receives m_Result, and the return value is always false.
      return false;
    }

  }




}
