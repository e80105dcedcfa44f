using System;

namespace Zenledor.DeviceTrendView
{
    /// <summary>
    /// Raised by a model around its Commit: BeforeUpdate can refuse the commit (CancelReason),
    /// AfterUpdate follows a commit that went through.
    /// </summary>
    internal interface IDtvo_UpdateEvents
    {
        event EventHandler<CancelUpdateEventArgs> BeforeUpdate;
        event EventHandler<UpdateEventArgs> AfterUpdate;
    }
}
