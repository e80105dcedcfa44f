/*
 * Wraps Monitor.TryEnter in a disposable struct, so a using block takes a lock with a timeout and
 * releases it when the block exits. Lock waits 10 seconds by default and throws
 * LockTimeoutException if the lock is not obtained, and Dispose calls Monitor.Exit on the same
 * object.
 */
using System;
using System.Threading;

namespace Zenledor.VDEConnectivity.Misc
{
    public struct TimedLock : IDisposable
    {
        private object target;

        public static TimedLock Lock(object o)
        {
            return Lock(o, TimeSpan.FromSeconds(10));
        }

        public static TimedLock Lock(object o, TimeSpan timeout)
        {
            // The struct is built before the enter attempt but is returned only once the lock is
            // held, so a timeout leaves nothing to dispose.
            TimedLock timedLock = new TimedLock(o);
            if (!Monitor.TryEnter(o, timeout))
                throw new LockTimeoutException();

            return timedLock;
        }

        private TimedLock(object o)
        {
            target = o;
        }

        public void Dispose()
        {
            Monitor.Exit(target);
        }
    }

    public class LockTimeoutException : ApplicationException
    {
        public LockTimeoutException()
            : base("Timeout waiting for lock")
        {
        }
    }
}
