/*
 * Opens a zip archive for reading and returns the stream of its data entry. The returned stream
 * belongs to this object, so the ZipReader must not be disposed until the caller has finished
 * reading.
 */
using System;
using System.IO;
using ICSharpCode.SharpZipLib.Zip;

namespace Zenledor.RBDatabaseProcessor
{
  internal class ZipReader : ZipHelper
  {
    public ZipReader(string fileName)
      : base(fileName)
    {
    }


    public Stream GetStream()
    {
      try
      {
        m_FileStream = new FileStream(m_FileName, FileMode.Open, FileAccess.Read, FileShare.Read, 16384);
        m_ZipStream = new ZipInputStream(m_FileStream);
        
        // Entries are scanned in order, and the zip stream is returned positioned at the start of
        // the first file entry with the expected name.
        ZipEntry entry = m_ZipStream.GetNextEntry();
        while (entry != null)
        {
          if (entry.IsFile && (entry.Name == DataFilename))
          {
            return m_ZipStream;
          }

          entry = m_ZipStream.GetNextEntry();
        }
      }
      catch (Exception exc)
      {
        throw new Exception(ResourceLoaderStr.GetString("ErrorOpenArchiveForReading"), exc);
      }

      // Reached when no entry matches. It lies outside the try, so it is not wrapped as an open
      // error.
      throw new Exception(ResourceLoaderStr.GetString("UnsupportedVersionDataFile"));
    }
    

    public override void Dispose()
    {
      if (m_ZipStream != null)
      {
        m_ZipStream.Close();
        m_ZipStream.Dispose();
      }
      m_ZipStream = null;

      base.Dispose();
    }


    private ZipInputStream    m_ZipStream       = null;
  }
}
