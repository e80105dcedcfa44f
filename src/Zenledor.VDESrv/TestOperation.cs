/*
 * Simulates a long-running operation. DoOperation sleeps in steps, queues a fixed text portion
 * after each step and reports progress of 10, 20, 40 and then 100. It checks IsStopped between
 * steps and completes early with a null result when a stop has been requested. GetResult hands out
 * the queued portions one per call. The queue and the base-class flag m_IsHaveResults change
 * together under m_SyncThis, so the flag is true exactly while portions are waiting.
 */
using System.Collections.Generic;
using System.Text;
using System.ComponentModel;
using System.Threading;
using Zenledor.DomainObjects;
using Zenledor.VDECommon;

namespace Zenledor.VDESrv
{
    internal class TestOperation : BaseOperation
    {
        Queue<string> m_DataPortions = new Queue<string>();
        string m_DataPortion = "Это ООООчень большая порция тестовых данных";

        public TestOperation(BaseOperation parentOperation, IDCObject_MainProperties contextObject)
            : base(parentOperation, null)
        {
            m_OperationName = "TestOperation";
            // The handler's rights are set here, after the base constructor has run.
            m_CurrentHandler.Rights = ReqRights.A;
        }

        protected override void DoOperation(int numberToCheck, AsyncOperation asyncOp)
        {
            if (IsStopped( ))
            {
                Complete(null, asyncOp);
                return;
            }

            const int WAITING_TIME = 300;
            const int PARTIAL_DATA_TIME = 300;

            Thread.Sleep(WAITING_TIME);
            AddDataBlock();
            SendProgress(10, asyncOp, ResourceLoaderStr.GetString("OpTest"));
            if (IsStopped( ))
            {
                Complete(null, asyncOp);
                return;
            }

            Thread.Sleep(PARTIAL_DATA_TIME);
            AddDataBlock();
            // The dispatcher timer for this handler is reset after the second, third and fourth
            // steps, but not after the first.
            m_Dispatcher.ResetTimerOperation(m_CurrentHandler);
            SendProgress(20, asyncOp, ResourceLoaderStr.GetString("OpTest"));

            if (IsStopped( ))
            {
                Complete(null, asyncOp);
                return;
            }

            Thread.Sleep(PARTIAL_DATA_TIME);
            AddDataBlock();
            m_Dispatcher.ResetTimerOperation(m_CurrentHandler);
            SendProgress(40, asyncOp, ResourceLoaderStr.GetString("OpTest"));

            if (IsStopped( ))
            {
                Complete(null, asyncOp);
                return;
            }

            // In this step the portion is queued before the sleep, whereas the earlier steps queue
            // it after the sleep.
            AddDataBlock();
            Thread.Sleep(PARTIAL_DATA_TIME);
            m_Dispatcher.ResetTimerOperation(m_CurrentHandler);

            SendProgress(100, asyncOp, ResourceLoaderStr.GetString("OpTest"));
            // A fifth portion is queued after 100 percent has been reported, so a full run yields
            // five portions and one may arrive after the final progress.
            AddDataBlock();

            Complete(null, asyncOp);
        }

        private void AddDataBlock()
        {
            // The lock keeps the enqueue and the flag update together, so GetResult never sees the
            // flag out of step with the queue.
            lock(m_SyncThis)
            {
                m_DataPortions.Enqueue(m_DataPortion);
                m_IsHaveResults = true;
            }
        }

        /// <summary>
        /// Returns false with a null result when the queue is empty. Taking the last portion clears
        /// m_IsHaveResults. After a full run, five calls return true and the sixth returns false.
        /// </summary>
        public override bool GetResult(out object Result)
        {
            Result = null;
            lock(m_SyncThis)
            {
                if (m_DataPortions.Count == 0)
                {
                    return false;
                }
                Result = m_DataPortions.Dequeue();
                if (m_DataPortions.Count == 0)
                {
                    m_IsHaveResults = false;
                }
            }
            return true;
        }
    }
}
