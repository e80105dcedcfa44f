/*
 * Base for read-only operations that run a body against the shared BusinessLogic instance. While
 * the body runs, the operation listens to the business logic's progress and cancel-query events.
 * Progress is forwarded to the async operation, and a cancel query is answered with the
 * operation's own stopped state. Exceptions are wrapped, reported and passed to Complete instead
 * of being rethrown.
 */
using System;
using System.Diagnostics;
using System.ComponentModel;


using Zenledor.VDEConnectivity;
using Zenledor.VDECommon;
using Zenledor.VDEFacade;


namespace Zenledor.VDESrv.RT {
    abstract class RTBaseOperation : BaseOperation {
        protected BusinessLogic m_BusinessLogic;
        protected AsyncOperation m_AsyncOperation;
        protected bool m_AccessToInnerProgressChangedEvent;


        protected abstract void DoOperationBody(out bool fCancelled);


        protected RTBaseOperation(BaseOperation parentOperation, IDCObject_MainProperties contextObject)
        : base(parentOperation, contextObject) {
            m_CurrentHandler.RequestedBlockState = BlockState.BlockNone;
            m_CurrentHandler.Rights = ReqRights.R;
            m_OperationAction = OperationActionType.DataRead;
            m_BusinessLogic = BusinessLogic.Instance;

            m_AccessToInnerProgressChangedEvent = true;
        }


        /// <summary>
        /// The handlers are removed in finally, so they never outlive the body, and Complete is
        /// called exactly once, with the wrapped exception or null. A VDException keeps its own
        /// message type, and any other exception is reported as GeneralError.
        /// </summary>
        protected override void DoOperation(int numberToCheck, AsyncOperation asyncOp) {
            Exception exc = null;
            m_AsyncOperation = asyncOp;
            BLProgressChangedEventHandler BLProgressChanged = new BLProgressChangedEventHandler(OnBLProgressChanged);
            BLToCancelOperationEventHandler BLToCancelOperation = new BLToCancelOperationEventHandler(OnBLToCancelOperation);
            bool fCancelled = false;

            try {
                if (m_AccessToInnerProgressChangedEvent) { m_BusinessLogic.BLProgressChanged += BLProgressChanged; }
                m_BusinessLogic.BLToCancelOperation += BLToCancelOperation;
                DoOperationBody(out fCancelled);
                // OnCancelled runs only when the body reports cancellation and did not throw.
                if (fCancelled) { OnCancelled(); }
            } catch (Exception ex) {
                MessageType messType = MessageType.GeneralError;
                if (ex is VDException) {
                    messType = ((VDException)ex).MessageType;
                }
                VDSrvException VDSrvEx = new VDSrvException(ex, m_CurrentHandler.CurrentClientHandler.ClientName, m_ContextObject.DBName, m_OperationName, messType, -1, "RTBaseOperation::DoOperation", ex.Message, "", "", ReportType.Logging, DetailType.Simple);
                exc = VDSrvEx;
                VDException.Report(VDSrvEx, m_CurrentHandler.CurrentClientHandler.ClientName, m_ContextObject.DBName);
            } finally {
                m_BusinessLogic.BLToCancelOperation -= BLToCancelOperation;
                m_BusinessLogic.BLProgressChanged -= BLProgressChanged;
                Complete(exc, asyncOp);
            }
        }


        #region Обработчики событий BusinessLogic
        virtual protected void OnBLProgressChanged(int progressValue) {
            Trace.WriteLine(string.Format("     RTBaseOperation.OnBLProgressChanged, {0}% ...", progressValue));

            SendProgress(progressValue, m_AsyncOperation, m_ActivityName);
        }


        /// <summary>
        /// The business logic calls this while it works to ask whether to stop. The answer is
        /// IsStopped, read under m_SyncThis.
        /// </summary>
        private void OnBLToCancelOperation(out bool fCancel) {
            lock (m_SyncThis) { fCancel = IsStopped(); }
        }


        virtual protected void OnCancelled() { }
        #endregion
    }
}
