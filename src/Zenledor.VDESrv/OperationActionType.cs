/*
 * Six kinds of operation action, from administration to data write. Administration is 0.
 */
namespace Zenledor.VDESrv
{
	internal enum OperationActionType
	{
		Administration, BaseManagement, StructRead, StructWrite, DataRead, DataWrite
	}
}
