/*
 * Deletes one seance on a device through the business-logic layer and reports whether that call
 * handed back no error object. The constructor stores the device and seance IDs and requests read
 * rights. DoOperationBody makes the call, and GetResult turns its outcome into a boolean.
 */
using System;
using Zenledor.VDEConnectivity;
using Zenledor.VDEFacade;
using System.Text;

namespace Zenledor.VDESrv.RT
{
    internal class DeleteSeanceOperation : RTBaseOperation
    {
        protected VDSrvException m_DataObject;
        protected Guid m_DeviceGuid = Guid.Empty;
        protected string m_SeanceID;

        public DeleteSeanceOperation(BaseOperation parentOperation, IDCObject_MainProperties contextObject, Guid deviceGuid, string seanceID)
            : base(parentOperation, contextObject)
        {
            m_OperationName = ResourceLoaderStr.GetString("RTOpName_DeleteSeance");
            m_ActivityName = m_OperationName;

            m_DeviceGuid = deviceGuid;
            m_SeanceID = seanceID;

            m_OperationAction = OperationActionType.DataRead;
            m_CurrentHandler.Rights = ReqRights.R;
        }

        protected override void DoOperationBody(out bool fCancelled)
        {
            // The old error object is cleared first so it cannot outlive this run. m_IsHaveResults
            // turns true only if DeleteSeance returns without throwing.
            m_DataObject = null;
            m_IsHaveResults = false;
            m_BusinessLogic.DeleteSeance(m_CurrentHandler.CurrentClientHandler, m_DeviceGuid, m_SeanceID, out m_DataObject, out fCancelled);
            m_IsHaveResults = true;
        }

        public override bool GetResult(out object Result)
        {
            // True when DeleteSeance returned a null exception object, and false when it returned
            // one.
            Result = m_DataObject == null;
            return false;
        }
    }
}
