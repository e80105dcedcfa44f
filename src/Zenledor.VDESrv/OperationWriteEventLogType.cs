/*
 * Sets which ends of an operation are logged: none, the start, the end, or both. WriteNone is 0.
 */
namespace Zenledor.VDESrv
{
	internal enum OperationWriteEventLogType
	{
		WriteNone,
		WriteStart,
		WriteEnd,
		WriteAll
	}
}
