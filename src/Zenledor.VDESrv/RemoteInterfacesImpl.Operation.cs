/*
 * Records an operation's progress and completion events into one shared current state and a queue
 * of snapshots. RegisterOperationEvents attaches both handlers to a BaseOperation, and
 * UnRegisterOperationEvents detaches them. Each handler updates m_CurrentOperationState under
 * m_ThisSyncro, then enqueues a clone of it, so the queue gets one entry per event in the order
 * the handlers take the lock.
 */
using Zenledor.VDECommon;
using Zenledor.VDEConnectivity;
using Zenledor.VDEFacade;
using Zenledor.DomainObjects;

namespace Zenledor.VDESrv
{
    partial class RemoteInterfacesImpl : Zenledor.VDEConnectivity.CommonConnectivityType
    {
        public void CompletedOperation(object sender, OperationAsyncCompletedEventArgs e)
        {
            // The lock keeps a handler's field updates and its enqueue together, so an event on
            // another thread cannot interleave with them.
            lock(this.m_ThisSyncro)
            {
                this.m_CurrentOperationState.IsStateValidity = true;
                this.m_CurrentOperationState.IsFinalised = true;

                // Completion clears ReadyForNext; fields it does not set, such as
                // ProgressPercentage and ActivityName, keep the values from the last progress
                // event.
                this.m_CurrentOperationState.ReadyForNext = false;

                this.m_CurrentOperationState.IsHaveData = e.HaveData;
                this.m_CurrentOperationState.IsTimeExpired = e.TimeExpired;
                this.m_CurrentOperationState.OperationName = e.Operation.OperationName;
                this.m_CurrentOperationState.IsCanceled = e.Cancelled;
                this.m_CurrentOperationState.Error = e.Error;

                this.m_QueueOperationStates.Enqueue((Zenledor.VDEFacade.OperationState) this.m_CurrentOperationState.Clone());
            }
        }

        private void ProgressOperation(OperationProgressChangedEventArgs e)
        {
            lock(this.m_ThisSyncro)
            {
                this.m_CurrentOperationState.IsStateValidity = true;
                this.m_CurrentOperationState.IsHaveData = e.HaveData;
                this.m_CurrentOperationState.ReadyForNext = e.ReadyForNext;
                this.m_CurrentOperationState.OperationName = e.Operation.OperationName;
                this.m_CurrentOperationState.ActivityName = e.ActivityName;
                this.m_CurrentOperationState.ProgressPercentage = e.ProgressPercentage;
                this.m_CurrentOperationState.IsActivityFinalised = e.ActivityFinalised;
                this.m_QueueOperationStates.Enqueue((Zenledor.VDEFacade.OperationState) this.m_CurrentOperationState.Clone());
            }
        }

        private void RegisterOperationEvents(BaseOperation Operation)
        {
            // Both handlers stay attached until UnRegisterOperationEvents is called with the same
            // operation.
            Operation.OperationCompleted += CompletedOperation;
            Operation.ProgressChanged += ProgressOperation;
        }

        private void UnRegisterOperationEvents(BaseOperation Operation)
        {
            Operation.OperationCompleted -= CompletedOperation;
            Operation.ProgressChanged -= ProgressOperation;
        }

    }
}
