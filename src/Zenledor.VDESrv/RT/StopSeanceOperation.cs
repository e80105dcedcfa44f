/*
 * Runs a session stop with read rights: DoOperationBody passes the client handler to the business
 * logic's StopSeance, keeps the exception object it returns, and clears m_IsHaveResults before the
 * call and sets it after, so results count as available only once StopSeance has returned.
 */
using Zenledor.VDFObjects;

using Zenledor.VDEFacade;

namespace Zenledor.VDESrv.RT
{
    /// <summary>
    /// Stops the current session; GetResult yields the VDSrvException returned by StopSeance, or
    /// null.
    /// </summary>
    internal class StopSeanceOperation : RTBaseOperation
    {
        private VDSrvException m_DataObject;

        public StopSeanceOperation(BaseOperation parentOperation, IDCObject_MainProperties contextObject) :
            base(parentOperation, contextObject)
        {
            m_OperationName = ResourceLoaderStr.GetString("RTOpName_StopSeance");
            m_ActivityName = m_OperationName;
            m_OperationAction = OperationActionType.DataRead;
            m_CurrentHandler.Rights = ReqRights.R;
        }

        protected override void DoOperationBody(out bool fCancelled)
        {
            // Clearing the field first keeps a previous run's object from surviving if StopSeance
            // throws before assigning it.
            m_DataObject = null;
            m_IsHaveResults = false;

            m_BusinessLogic.StopSeance(
                m_CurrentHandler.CurrentClientHandler,
                out m_DataObject,
                out fCancelled);

            // The result is received
            m_IsHaveResults = true;
        }

        public override bool GetResult(out object Result)
        {
            // The field is handed out whatever m_IsHaveResults says, so before any run it is null.
            Result = m_DataObject;
            return false;
        }
    }
}
