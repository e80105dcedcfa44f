/*
 * Two operation lengths, short and long. ShortOperation is 0 and is the default.
 */
namespace Zenledor.VDESrv
{
	internal enum LengthOfOperationType
	{
		ShortOperation,
		LongOperaton
	}
}
