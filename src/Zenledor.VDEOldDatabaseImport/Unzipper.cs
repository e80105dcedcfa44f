/*
 * Extracts every file entry of the archive given at construction under targetDir, turning each
 * entry's '/' separators into local ones and creating missing subfolders first. Progress is sized
 * by the archive's entry count and steps once per entry, folder entries included.
 */
using System;
using System.IO;
using ICSharpCode.SharpZipLib.Zip;

namespace Zenledor.VDEOldDatabaseImport
{
	/// <summary>
	/// Extracts every file of a zip archive into a folder, reporting progress per entry.
	/// </summary>
	internal class Unzipper : OperationProgress
	{
		private readonly string m_ZipFilePath;

		public Unzipper(string zipFilePath)
		{
			m_ZipFilePath = zipFilePath;
		}

		public void UnZipFiles(string targetDir, ProgressInterval percentInterval)
		{
			using (ZipFile zipFile = new ZipFile(m_ZipFilePath))
			{
				InitProgress(percentInterval, (int)zipFile.Count);
				foreach (ZipEntry entry in zipFile)
				{
					if (entry.IsFile)
					{
						string targetPath = Path.Combine(targetDir, entry.Name.Replace('/', Path.DirectorySeparatorChar));
						Directory.CreateDirectory(Path.GetDirectoryName(targetPath));
						using (Stream src = zipFile.GetInputStream(entry))
						using (FileStream dst = File.Create(targetPath))
						{
							src.CopyTo(dst);
						}
					}
					IncrementProgress();
				}
			}
			// Runs after the archive is closed.
			FinalizeProgress();
		}
	}
}
