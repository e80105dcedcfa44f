/*
 * Builds a small structure file using the same header and hash step as the export, then checks
 * what DatabaseStructureXmlFileChecker reports for signature, locale and version. It also checks
 * that an edited file fails its hash check. Each test writes its own uniquely named temp file and
 * deletes it in finally.
 */
using System;
using System.IO;
using System.Text;
using System.Xml;
using Xunit;
using Zenledor.VDEDatabaseStructXml;

namespace Zenledor.Tests
{
	/// <summary>
	/// VDEDatabaseStructXml structure file: the signed header that the export writes and the import
	/// checks before it reads anything (the export and import themselves run against SQL Server).
	/// </summary>
	public class DatabaseStructureXmlTests
	{
		private static string WriteSignedFile(string compatibleVersion)
		{
			string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".xml");
			// The stream is opened read-write because, once the XML is written,
			// ComputeAndWriteFileHash works on this same stream.
			using (FileStream fs = new FileStream(file, FileMode.Create, FileAccess.ReadWrite))
			{
				XmlWriter writer = XmlWriter.Create(fs);
				writer.WriteStartElement("VDEDatabaseStructure");
				writer.WriteAttributeString("vs", XmlSigner.GetNullHash());
				writer.WriteStartElement("Header");
				writer.WriteAttributeString("Signature", "VD-Expert");
				writer.WriteAttributeString("Version", "3");
				writer.WriteAttributeString("Notation", "1");
				writer.WriteAttributeString("LocaleId", "1049");
				// Passing null leaves CompatibleVersion out, so the checker can only compare
				// against Version.
				if (compatibleVersion != null)
					writer.WriteAttributeString("CompatibleVersion", compatibleVersion);
				writer.WriteEndElement();
				writer.WriteEndElement();
				writer.Flush();
				// Closing the XmlWriter leaves fs open, because XmlWriter.Create on a stream does
				// not close it by default, so the hash step below still has the stream.
				writer.Close();
				XmlSigner.ComputeAndWriteFileHash(fs);
			}
			return file;
		}

		[Fact]
		public void SignedFile_HeaderIsRead()
		{
			string file = WriteSignedFile("2");
			try
			{
				DatabaseStructureXmlFileChecker checker = new DatabaseStructureXmlFileChecker(file);
				Assert.True(checker.CheckSignature("VD-Expert"));
				Assert.True(checker.CheckLocale(1049));
				Assert.False(checker.CheckLocale(1033));
				Assert.Equal(3, checker.Version);
				// With CompatibleVersion 2 a checker version of 1 passes, while the next tests
				// show CompatibleVersion 4 refusing 100, and a file with no CompatibleVersion
				// accepting 3 but not 2.
				Assert.True(checker.CheckVersion(1));      // compatible version 2 is readable
			}
			finally { File.Delete(file); }
		}

		[Fact]
		public void NewerCompatibleVersion_IsRejected()
		{
			string file = WriteSignedFile("4");
			try
			{
				Assert.False(new DatabaseStructureXmlFileChecker(file).CheckVersion(100));
			}
			finally { File.Delete(file); }
		}

		[Fact]
		public void FileWithoutCompatibleVersion_ComparesVersions()
		{
			string file = WriteSignedFile(null);
			try
			{
				DatabaseStructureXmlFileChecker checker = new DatabaseStructureXmlFileChecker(file);
				Assert.True(checker.CheckVersion(3));
				Assert.False(checker.CheckVersion(2));
			}
			finally { File.Delete(file); }
		}

		[Fact]
		public void ChangedFile_FailsTheHashCheck()
		{
			string file = WriteSignedFile("2");
			try
			{
				string text = File.ReadAllText(file, Encoding.UTF8).Replace("1049", "1033");
				File.WriteAllText(file, text, new UTF8Encoding(false));
				// The constructor does not throw on the edited file; the hash mismatch only
				// surfaces when CheckLocale reads it.
				DatabaseStructureXmlFileChecker checker = new DatabaseStructureXmlFileChecker(file);
				Assert.Throws<VDEDBStructXmlFileCheckerException>(() => checker.CheckLocale(1033));
			}
			finally { File.Delete(file); }
		}
	}
}
