/*
 * Fetches the description of the seance a device is executing for a given program identifier, and
 * returns it as a SeanceDescriptionDO. The alias makes that name resolve to the VDEConnectivity
 * type. DoExecute makes the call and DoOperationBody only clears the cancel flag.
 */
using System;
using Zenledor.VDEConnectivity;
using Zenledor.VDEFacade;
using System.Text;
using SeanceDescriptionDO = Zenledor.VDEConnectivity.SeanceDescriptionDO;

namespace Zenledor.VDESrv.RT
{
    internal class GetExecutingSeanceOperation : RTBaseOperation
    {
        protected SeanceDescriptionDO m_DataObject;
        protected Guid m_DeviceGuid = Guid.Empty;
        protected SeanceDescriptionDO.SystemID_ForSeance m_ProgramId;

        public GetExecutingSeanceOperation(BaseOperation parentOperation, IDCObject_MainProperties contextObject, Guid deviceGuid, SeanceDescriptionDO.SystemID_ForSeance programId)
            : base(parentOperation, contextObject)
        {
            m_OperationName = ResourceLoaderStr.GetString("RTOpName_GetExecutingSeanceDescription");
            m_ActivityName = m_OperationName;

            m_DeviceGuid = deviceGuid;
            m_ProgramId = programId;

            m_OperationAction = OperationActionType.DataRead;
            m_CurrentHandler.Rights = ReqRights.R;
        }

        protected override void DoOperationBody(out bool fCancelled)
        {
            fCancelled = false;
        }

        public override void DoExecute()
        {
            // Both fields are reset before the call. If GetExecutingSeance throws, m_IsHaveResults
            // stays false and GetResult yields null.
            m_DataObject = null;
            m_IsHaveResults = false;
            // The cancel flag that the business layer reports is kept only in this local and is
            // not passed back to the caller.
            bool fCancelled;
            m_BusinessLogic.GetExecutingSeance(m_CurrentHandler.CurrentClientHandler, m_DeviceGuid, m_ProgramId, true, out m_DataObject, out fCancelled);
            m_IsHaveResults = true;
        }

        public override bool GetResult(out object Result)
        {
            Result = m_DataObject;
            return false;
        }
    }
}
