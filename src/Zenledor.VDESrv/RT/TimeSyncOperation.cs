/*
 * Runs a time synchronization for the current client through the business logic as a read-only
 * operation that needs read rights, and keeps the map of Guid to exception that the call returns
 * as the operation's result.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using Zenledor.VDEConnectivity;
using Zenledor.VDECommon;
using Zenledor.VDEFacade;
using Zenledor.DomainObjects;


namespace Zenledor.VDESrv.RT
{
    internal class TimeSyncOperation : RTBaseOperation
    {
        protected SortedDictionary<Guid, VDSrvException> m_DataObject;

        public TimeSyncOperation(BaseOperation parentOperation, IDCObject_MainProperties contextObject)
            : base(parentOperation, contextObject)
        {
            m_OperationName = ResourceLoaderStr.GetString("RTOpName_TimeSync");
            m_ActivityName = m_OperationName;
            m_OperationAction = OperationActionType.DataRead;
            m_CurrentHandler.Rights = ReqRights.R;
        }

        protected override void DoOperationBody(out bool fCancelled)
        {
            // Both fields are reset first, so if TimeSync throws, no earlier dictionary is left
            // behind and the results flag stays false.
            m_DataObject = null;
            m_IsHaveResults = false;
            m_BusinessLogic.TimeSync(m_CurrentHandler.CurrentClientHandler, out m_DataObject, out fCancelled);
            m_IsHaveResults = true; 
        }

        public override bool GetResult(out object Result)
        {
            Result = m_DataObject;
            // Result carries the dictionary, which is null if the body has not run. The return
            // value is false in every case.
            return false;
        }

    }
}
