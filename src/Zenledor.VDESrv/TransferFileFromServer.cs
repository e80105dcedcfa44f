/*
 * Sends a list of files to a client block by block as one long-running operation. The constructor
 * builds the block source from the file names and resets the parent's wait handle. DoOperation
 * then polls an internal event until GetResult, which is called repeatedly from outside, has
 * handed out the final block set, or until the operation is stopped. Each read reports progress
 * scaled into m_Min to m_Max. On completion the result is stored and the parent's handle is set.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.ComponentModel;
using System.Threading;
using Zenledor.VDEFacade;

namespace Zenledor.VDESrv
{
    class TransferFileFromServer : BaseOperation
    {
        /// <summary>Upper end of the progress range when the transfer is the whole job.</summary>
        public const int ONE_HUNDRED = 100;
        /// <summary>
        /// Completion arguments stored by ReportOperationCompleted, for the parent to read after
        /// m_EventLockParent is set.
        /// </summary>
        protected OperationAsyncCompletedEventArgs m_OperationResult;
        protected AsyncOperation m_Operation;

        protected readonly int m_Min;
        protected readonly int m_Max;
        /// <summary>
        /// Owned by the caller. It is reset here and set on completion, so a parent waiting on it
        /// blocks until this operation finishes.
        /// </summary>
        protected readonly EventWaitHandle m_EventLockParent;
        /// <summary>
        /// Set by GetResult once the last block set has been read, which ends the polling loop in
        /// DoOperation.
        /// </summary>
        protected readonly EventWaitHandle m_TransferEvent;
        protected readonly FileTransferCollection m_TransferCollection;
        /// <summary>
        /// Starts as not-last so that the first GetResult call reads a block instead of returning
        /// false.
        /// </summary>
        protected FileTransferReadResult m_LastReadResult;

        protected readonly int m_FilesCount;
        /// <summary>
        /// Goes up whenever a block's file name differs from the previous block's, so a file that
        /// arrives over several consecutive blocks counts once.
        /// </summary>
        protected int m_FilesReceived;
        protected string m_PreviousFileName;

        public TransferFileFromServer(BaseOperation parentOperation, IDCObject_MainProperties contextObject, List<string> fileNames, EventWaitHandle eventLockParent, int min, int max) : base(parentOperation, contextObject)
        {
            m_EventLockParent = eventLockParent;
            m_EventLockParent.Reset();

            m_TransferEvent = new ManualResetEvent(false);
            
            m_Min = min;
            m_Max = max;

            m_TransferCollection = new FileTransferCollection(fileNames);
            m_LastReadResult = FileTransferReadResult.TransferReadReceivedNotLast;

            m_FilesCount = fileNames.Count;

            m_OperationName = ResourceLoaderStr.GetString("OpTransferFileFromServer");
            OperationCompleted += ReportOperationCompleted;

            m_OperationAction = OperationActionType.DataRead;
            m_CurrentHandler.RequestedBlockState = BlockState.BlockNone;
            m_CurrentHandler.Rights = ReqRights.R;
        }

        public OperationAsyncCompletedEventArgs OperationResult
        {
            get { return m_OperationResult; }
            set { m_OperationResult = value; }
        }

        protected override void DoOperation(int numberToCheck, AsyncOperation asyncOp)
        {
            Exception internalException = null;
            this.m_Operation = asyncOp;

            try
            {
                m_IsHaveResults = true;
                m_ActivityName = ResourceLoaderStr.GetString("OpTransferFileFromServer");
                RecalculateAndSendProgress(0);

                // Waits in 300 ms slices so that a stop request is noticed between waits.
                while (!m_TransferEvent.WaitOne(300, true))
                {
                    if (IsStopped()) //The operation will stop immediately!
                        break;
                }
            }
            catch (Exception ex)
            {
                internalException = ex;
                VDException.Report(ex, m_CurrentHandler.CurrentClientHandler.ClientName, this.m_ContextObject.DBName);
            }
            finally
            {
                m_IsHaveResults = false;
                Complete(internalException, asyncOp);
            }
        }

        public override bool GetResult(out object Result)
        {
            // After the final set has been handed out, the next call sets the event again, which
            // leaves it set, and returns false to signal that nothing is left.
            if (m_LastReadResult == FileTransferReadResult.TransferReadReceivedLast)
            {
                m_TransferEvent.Set();

                Result = null;
                return false;
            }

            Result = m_TransferCollection.ReadBlock();
            var filesBlocks = (FileTransfersBlocksCollection)Result;

            m_LastReadResult = filesBlocks.Result;

            foreach (var transferBlock in filesBlocks.TransfersBlocks)
            {
                if (m_PreviousFileName != transferBlock.FileName)
                    m_FilesReceived++;

                // Percentage of the current file transferred so far: 512 of 2048 bytes gives 25.
                RecalculateAndSendProgress((int)(((float)transferBlock.TransferedSize / transferBlock.FileSize) * 100));

                m_PreviousFileName = transferBlock.FileName;
            }

            if (m_LastReadResult == FileTransferReadResult.TransferReadReceivedLast)
            {
                m_TransferEvent.Set();
            }

            return true;
        }

        protected void RecalculateAndSendProgress(int Progress)
        {
            // Each finished file adds a whole share, and the current file adds a fraction of one
            // share. With 4 files, the 2nd file at 50, m_Min 10 and m_Max 60: SumProgress = 25,
            // indivProgress = 25 + (int)12.5 = 37, and actualProgress = 10 + (int)18.5 = 28.
            int SumProgress = 0;
            if (m_FilesReceived != 0)
                SumProgress = (int)(((float)(m_FilesReceived - 1) / m_FilesCount) * (float)100);

            int indivProgress = SumProgress + (int)(Progress * (1f / m_FilesCount));

            int actualProgress = m_Min + (int)((m_Max - m_Min) * ((float)indivProgress / 100));

            SendProgress(actualProgress, m_Operation, m_ActivityName);
        }

        protected void ReportOperationCompleted(object sender, OperationAsyncCompletedEventArgs e)
        {
            OperationResult = e;

            // Signals the parent only after OperationResult is stored, so the parent sees the
            // final result.
            m_EventLockParent.Set();
        }
    }
}
