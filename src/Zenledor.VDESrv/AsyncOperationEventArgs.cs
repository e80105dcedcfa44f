/*
 * Event argument types that carry an operation's handler and extra status flags alongside the
 * standard progress or completion data from System.ComponentModel.
 */
using System;
using System.ComponentModel;

namespace Zenledor.VDESrv
{
    /// <summary>
    /// Adds to the base percentage and user state whether data is available, whether the operation
    /// is ready for the next step, and the name and finalisation of the current activity.
    /// </summary>
    internal class OperationProgressChangedEventArgs : ProgressChangedEventArgs
    {
        public readonly bool HaveData;
        public readonly bool ActivityFinalised;
        public readonly bool ReadyForNext;
        public readonly String ActivityName;
        public readonly OperationHandler Operation;

        public OperationProgressChangedEventArgs(int progresspersentage, object userstate, bool havedata, bool readyfornext, OperationHandler operation, string activityname, bool activityFinalised): base(
            progresspersentage,
            userstate)
        {
            Operation = operation;
            HaveData = havedata;
            ActivityName = activityname;
            ReadyForNext = readyfornext;
            ActivityFinalised = activityFinalised;
        }
    }

    internal class OperationAsyncCompletedEventArgs : AsyncCompletedEventArgs
    {
        public readonly bool HaveData;
        public readonly bool TimeExpired;
        public readonly OperationHandler Operation;

        /// <summary>
        /// The exception, the cancellation flag and the user state go to the base class; the fields
        /// set here add data availability, timeout expiry and the handler.
        /// </summary>
        public OperationAsyncCompletedEventArgs(Exception exception, bool canceled, bool havedata, bool timeexpired, object userstate, OperationHandler operation): base(
            exception,
            canceled,
            userstate)
        {
            TimeExpired = timeexpired;
            Operation = operation;
            HaveData = havedata;
        }
    }
}
