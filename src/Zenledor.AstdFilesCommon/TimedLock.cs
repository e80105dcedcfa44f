/*
 * Wraps Monitor.TryEnter in a disposable struct so a lock with a timeout can be taken in a using
 * block and released by Dispose through Monitor.Exit; the one-argument Lock waits up to 10
 * seconds.
 */
namespace Zenledor.AstdFilesCommon
{
  using System;
  using System.Threading;

  /// <summary>
  /// Usage:
  /// using( TimedLock.Lock( myLockObject ) ) 
  ///  {
  ///    // Critcal code section
  ///  }
  /// </summary>
  public struct TimedLock : IDisposable
  {
    public static TimedLock Lock( object o )
    {
      return Lock( o, TimeSpan.FromSeconds( 10 ) );
    }

    public static TimedLock Lock( object o, TimeSpan timeout )
    {
      TimedLock tl = new TimedLock( o );
      // On timeout the method throws and returns no struct, so Dispose never runs Exit for a lock
      // that isn't held.
      if( !Monitor.TryEnter( o, timeout ))
      {
        throw new LockTimeoutException();
      }
      return tl;
    }

    object target;
    private TimedLock( object o )
    {
      target = o;
    }
    public void Dispose()
    {
      Monitor.Exit( target );
    }
  }

	public class LockTimeoutException : System.ApplicationException
	{
		public LockTimeoutException() : base("Timeout waiting for lock") {}
	}

}
