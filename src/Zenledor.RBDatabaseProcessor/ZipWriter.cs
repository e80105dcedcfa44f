/*
 * Creates or overwrites a zip archive that holds one data entry, and returns a stream to write
 * that entry through.
 */
using System;
using System.IO;
using ICSharpCode.SharpZipLib.Zip;

namespace Zenledor.RBDatabaseProcessor
{
  internal class ZipWriter : ZipHelper
  {
    public ZipWriter(string fileName)
      : base(fileName)
    {
    }


    /// <summary>
    /// An existing file is truncated to zero length before the entry starts. The caller writes into
    /// the returned stream and must then Dispose this object.
    /// </summary>
    public Stream GetStream()
    {
      try
      {
        m_FileStream = new FileStream(m_FileName, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.None, 16384);
        m_FileStream.SetLength(0);
        m_ZipStream       = new ZipOutputStream(m_FileStream);      
        ZipEntry entry    = new ZipEntry(DataFilename);  
        m_ZipStream.PutNextEntry(entry);
        return m_ZipStream;
      }
      catch (Exception exc)
      {
        throw new Exception(ResourceLoaderStr.GetString("ErrorOpenArchiveForWriting"), exc);
      }
    }
    

    /// <summary>
    /// Closing the zip stream completes the archive before the base class releases the file stream.
    /// </summary>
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


    private ZipOutputStream   m_ZipStream     = null;
  }
}
