/*
 * Writes float arrays through FloatDataArrayFileManager under a fresh temporary root, then reads
 * them back with a second manager. The reads come from the files, keyed by a four-Guid file
 * identifier and a per-array data id.
 */
using System;
using System.IO;
using Xunit;
using Zenledor.VDEDataArrayFilesManager;

namespace Zenledor.Tests
{
	public class FloatDataArrayFileManagerTests
	{
		[Fact]
		public void ArraysWrittenAreReadBackByFileAndDataId()
		{
			// A unique folder per run, ending in a separator, keeps runs apart.
			string root = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N")) + Path.DirectorySeparatorChar;
			try
			{
				var manager = new FloatDataArrayFileManager(root);
				var fi = new FileIdentifier { id1 = Guid.NewGuid(), id2 = Guid.NewGuid(), id3 = Guid.NewGuid(), id4 = Guid.NewGuid() };
				Guid first = Guid.NewGuid(), second = Guid.NewGuid();

				manager.SetParameterData(fi, first, new float[] { 1.5f, -2f, 3.25f });
				manager.SetParameterData(fi, second, new float[] { 4f, 5f, 6f });
				// The same file and data id again overwrite the first array.
				manager.SetParameterData(fi, first, new float[] { 7f, 8f, 9f });	// replaces

				// A new manager has no cached file objects: the data comes from the file.
				var reader = new FloatDataArrayFileManager(root);
				// Copies of the identifier are passed, so a match rests on the four Guids and not
				// on the object.
				Assert.Equal(new float[] { 7f, 8f, 9f }, reader.GetParameterData(fi.Copy(), first));
				Assert.Equal(new float[] { 4f, 5f, 6f }, reader.GetParameterData(fi.Copy(), second));
				// An unknown data id gives null, not an exception.
				Assert.Null(reader.GetParameterData(fi.Copy(), Guid.NewGuid()));

				// The file holds arrays of 3 floats, so it is kept.
				Assert.False(reader.DeleteIfNotEqualArraySize(fi, 3));
			}
			finally
			{
				// The folder is removed even when an assertion fails.
				if (Directory.Exists(root))
					Directory.Delete(root, true);
			}
		}
	}
}
