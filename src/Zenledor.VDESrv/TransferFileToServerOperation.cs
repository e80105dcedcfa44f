/*
 * Receives files from a client block by block and writes them into a folder as one long-running
 * operation. The constructor resets the parent's wait handle and creates the block sink.
 * DoOperation polls an internal event while NextData, called from outside with each block set,
 * writes the blocks, reports progress, and sets the event when the last set arrives. Progress is
 * posted through OnProgressReportDelegate, which must be assigned before DoOperation runs. Each
 * post carries a flag saying whether the sender should send the next set. On completion the result
 * is stored and the parent's handle is set, after which the parent can ask which files arrived.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Zenledor.VDEFacade;
using System.Threading;
using System.ComponentModel;

namespace Zenledor.VDESrv
{
    class TransferFileToServerOperation : BaseOperation
    {
        protected OperationAsyncCompletedEventArgs m_OperationResult;
        protected readonly EventWaitHandle m_EventLockParent;
        protected AsyncOperation m_Operation;

        protected readonly int m_Min;
        protected readonly int m_Max;

        protected SendOrPostCallback m_OnProgressReportDelegate;

        /// <summary>
        /// Set by NextData when the last block set arrives, which ends the polling loop in
        /// DoOperation.
        /// </summary>
        protected EventWaitHandle m_TransferEvent;

        FileTransferCollection m_TransferCollection;

        protected FileTransferReadResult m_LastReadResult;

        protected readonly int m_FilesCount;
        /// <summary>
        /// Goes up whenever a block's file name differs from the previous block's, so a file that
        /// arrives over several consecutive blocks counts once.
        /// </summary>
        protected int m_FilesReceived;

        protected string m_PreviousFileName;

        /// <summary>
        /// Builds a new dictionary holding only the correspondence entries whose recorded exception
        /// is null.
        /// </summary>
        public Dictionary<string, string> ActuallyReceivedFiles
        {
            get
            {
                Dictionary<string, string> toReturn = new Dictionary<string, string>(m_TransferCollection.FileNamesCorrespondences.Count);

                foreach (var keyValue in m_TransferCollection.FileNamesCorrespondences)
                {
                    if (m_TransferCollection.FileExceptionCorrespondences[keyValue.Key] == null)
                        toReturn.Add(keyValue.Key, keyValue.Value);
                }

                return toReturn;
            }
        }

        public Dictionary<string, string> ReceivedFilesCorrespondence
        {
            get { return m_TransferCollection.FileNamesCorrespondences; }
        }

        public List<string> ReceivedFileNames
        {
            get { return m_TransferCollection.GetReceivedFileNames(); }
        }

        public TransferFileToServerOperation(BaseOperation parentOperation, IDCObject_MainProperties contextObject, string folderName, int filesCount, EventWaitHandle eventLockParent, int min, int max) : base(parentOperation, contextObject)
        {
            m_EventLockParent = eventLockParent;
            m_EventLockParent.Reset();

            m_TransferEvent = new ManualResetEvent(false);

            m_Min = min;
            m_Max = max;

            // Comes from the caller rather than from the blocks. It picks the singular or plural
            // name and sets the size of each file's progress share.
            this.m_FilesCount = filesCount;

            m_TransferCollection = new FileTransferCollection(folderName);

            OperationCompleted += ReportOperationCompleted;

            m_OperationAction = OperationActionType.DataRead;
            m_CurrentHandler.RequestedBlockState = BlockState.BlockNone;
            m_CurrentHandler.Rights = ReqRights.R;

            m_OperationName = m_FilesCount == 1 ? ResourceLoaderStr.GetString("OpTransferFileToServer") : ResourceLoaderStr.GetString("OpTransferFilesToServer");
        }

        protected override void DoOperation(int numberToCheck, AsyncOperation asyncOp)
        {
            Exception internalException = null;
            this.m_Operation = asyncOp;

            try
            {
                m_ActivityName = m_FilesCount == 1 ? ResourceLoaderStr.GetString("OpTransferFileToServer") : ResourceLoaderStr.GetString("OpTransferFilesToServer");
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
                Complete(internalException, asyncOp);
            }
        }

        public override bool NextData(object userData)
        {
            // Any other payload type makes the cast throw, and that exception propagates to the
            // caller of NextData.
            var filesBlocks = (FileTransfersBlocksCollection)userData;

            // Stored before the loop, so the progress posted for these blocks already carries
            // whether this is the last set.
            m_LastReadResult = filesBlocks.Result;

            foreach (var transferBlock in filesBlocks.TransfersBlocks)
            {
                // Each block is written before it is counted, so if a write throws, the counters
                // and progress for that block stay unchanged.
                m_TransferCollection.WriteBlock(transferBlock);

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
            int SumProgress = 0;
            if (m_FilesReceived != 0)
                SumProgress = (int)(((float)(m_FilesReceived - 1) / m_FilesCount) * (float)100);

            int indivProgress = SumProgress + (int)(Progress * (1f / m_FilesCount));

            int actualProgress = m_Min + (int)((m_Max - m_Min) * ((float)indivProgress / 100));

            // readyForNext is true only while the last block set has not yet arrived.
            SendProgress(actualProgress, m_Operation, m_ActivityName, m_LastReadResult == FileTransferReadResult.TransferReadReceivedNotLast);
        }

        public OperationAsyncCompletedEventArgs OperationResult
        {
            get { return m_OperationResult; }
            set { m_OperationResult = value; }
        }

        public SendOrPostCallback OnProgressReportDelegate
        {
            get { return m_OnProgressReportDelegate; }
            set { m_OnProgressReportDelegate = value; }
        }

        public FileTransferCollection TransferCollection
        {
            get { return m_TransferCollection; }
            set { m_TransferCollection = value; }
        }

        protected void ReportOperationCompleted(object sender, OperationAsyncCompletedEventArgs e)
        {
            OperationResult = e;

            // Signals the parent only after OperationResult is stored, so the parent sees the
            // final result.
            m_EventLockParent.Set();
        }

        protected void SendProgress(int progress, AsyncOperation asyncOp, string activityName, bool readyForNext)
        {
            try
            {
                OperationProgressChangedEventArgs evt;

                // The event arguments read m_IsHaveResults and m_CurrentHandler while holding
                // m_SyncThis.
                lock (m_SyncThis)
                {
                    evt = new OperationProgressChangedEventArgs(progress, null, m_IsHaveResults, readyForNext, m_CurrentHandler, activityName, false);
                }

                // AsyncOperation.Post runs the callback through the operation's synchronization
                // context and throws if the delegate is null.
                asyncOp.Post(m_OnProgressReportDelegate, evt);
            }
            catch (Exception ex)
            {
                VDException.Report(ex, m_CurrentHandler.CurrentClientHandler.ClientName, this.m_ContextObject.DBName);
                // Rethrowing sends the failure on, either to NextData's caller or to the catch in
                // DoOperation for the initial progress report.
                throw;
            }
        }
    }
}
