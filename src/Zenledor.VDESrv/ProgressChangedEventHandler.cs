/*
 * Declares the callback for progress changes of an operation. Unlike the other handlers, it takes
 * no sender.
 */
namespace Zenledor.VDESrv
{
	internal delegate void ProgressChangedEventHandler (OperationProgressChangedEventArgs e);
}
