/*
 * Fetches the slow trends of one device for a program ID and a begin time through the business
 * logic. It keeps the returned data object for GetResult. DoOperationBody does no work, and the
 * request happens entirely in DoExecute.
 */
using System;
using System.Data;
using Zenledor.DomainObjects;
using Zenledor.VDEConnectivity;
using Zenledor.VDEFacade;
using System.Data.SqlClient;

namespace Zenledor.VDESrv.RT
{
  class GetRTWelnozaTrendsOperation : RTBaseOperation
  {
    protected RTWelnozaTrendsDO m_DataObject;
    protected SeanceDescriptionDO.SystemID_ForSeance m_ProgramId;
    protected Guid m_DeviceGuid = Guid.Empty;
    protected DateTime m_BeginTime;

    public GetRTWelnozaTrendsOperation(BaseOperation parentOperation, IDCObject_MainProperties contextObject,
      Guid deviceGuid,                                   
      SeanceDescriptionDO.SystemID_ForSeance programId,  
      DateTime beginTime)                                
      : base(parentOperation, contextObject)
    {
      // The name is loaded from a resource key and reused as the activity name.
      m_OperationName = ResourceLoaderStr.GetString("RTOpName_GetExecutingSeanceDescription");
      m_ActivityName = m_OperationName;

      m_DeviceGuid = deviceGuid;
      m_ProgramId = programId;
      m_OperationAction = OperationActionType.DataRead;
      m_CurrentHandler.Rights = ReqRights.R;
      m_BeginTime = beginTime;
    }

    protected override void DoOperationBody(out bool fCancelled)
    {
      fCancelled = false;
    }

    public override void DoExecute()
    {
      // The result state is cleared first. m_IsHaveResults becomes true only if
      // GetSlowTrendsFromDevice returns without throwing, so a failed call leaves it false.
      m_DataObject = null;
      m_IsHaveResults = false;

      // The data object is written through the out argument straight into m_DataObject.
      m_BusinessLogic.GetSlowTrendsFromDevice(m_CurrentHandler.CurrentClientHandler,
                                              m_DeviceGuid,          // Guid
                                              m_ProgramId,
                                              m_BeginTime,
                                              out m_DataObject);

      m_IsHaveResults = true;
    }

    public override bool GetResult(out Object Result)
    {
      Result = m_DataObject;

      // The data object is handed out, but false is returned whether or not it was filled.
      return false;
    }
  }
}
