using System;
using System.Collections.Generic;
using System.IO;
using ICSharpCode.SharpZipLib.Zip;
using Xunit;
using Zenledor.VDEOldDatabaseImport;

namespace Zenledor.Tests
{
	public class OldDatabaseImportReadingTests
	{
		// Import's first step: the old-database zip is unpacked into a temp folder where the
		// importer then looks for the top-level *.backup file; progress ends at the band's finish.
		[Fact]
		public void Unzipper_ExtractsBackupFromZip_AndReportsProgressToIntervalEnd()
		{
			string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(dir);
			string zipPath = Path.Combine(dir, "old.zip");
			byte[] payload = { 1, 2, 3, 4, 5 };
			using (ZipOutputStream zos = new ZipOutputStream(File.Create(zipPath)))
			{
				zos.PutNextEntry(new ZipEntry("vde.backup"));
				zos.Write(payload, 0, payload.Length);
				zos.CloseEntry();
			}
			string target = Path.Combine(dir, "out");
			Directory.CreateDirectory(target);
			List<int> percents = new List<int>();
			Unzipper unzipper = new Unzipper(zipPath);
			unzipper.ProgressChanged += (s, e) => percents.Add(e.Percent);

			unzipper.UnZipFiles(target, new ProgressInterval(0, 20));

			string[] backups = Directory.GetFiles(target, "*.backup", SearchOption.TopDirectoryOnly);
			Assert.Single(backups);
			Assert.Equal(payload, File.ReadAllBytes(backups[0]));
			Assert.Equal(20, percents[percents.Count - 1]);
			Directory.Delete(dir, true);
		}
	}
}
