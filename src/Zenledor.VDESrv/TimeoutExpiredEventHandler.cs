/*
 * Declares the callback raised with a sender and arguments when an operation's timeout expires.
 */
namespace Zenledor.VDESrv
{
	internal delegate void TimeoutExpiredEventHandler (object sender, TimeoutExpiredEventArgs e);
}
