/*
 * Declares the callback for completion of an asynchronous operation; it receives a sender and the
 * completion arguments.
 */
namespace Zenledor.VDESrv
{
	internal delegate void OperationCompletedEventHandler (object sender, OperationAsyncCompletedEventArgs e);
}
