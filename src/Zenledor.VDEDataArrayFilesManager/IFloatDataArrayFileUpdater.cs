/*
 * One method that takes a file identifier and an array size and returns a bool.
 */
namespace Zenledor.VDEDataArrayFilesManager
{
	public interface IFloatDataArrayFileUpdater
	{
		bool DeleteIfNotEqualArraySize(FileIdentifier fi, int arraySize);
	}
}
