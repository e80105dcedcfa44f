/*
 * Shared base for ZipReader and ZipWriter. It holds the archive path and the opened file stream,
 * and its Dispose releases that stream.
 */
using System;
using System.IO;

namespace Zenledor.RBDatabaseProcessor
{
  internal class ZipHelper : IDisposable
  {
    public ZipHelper(string fileName)
    {
      m_FileName = fileName;
    }

    public virtual void Dispose()
    {
      if (m_FileStream != null)
        m_FileStream.Dispose();
      m_FileStream = null;
    }


    public const string FileFilter = "*.zip|*.zip";
    

    protected string        m_FileName  = null;
    protected Stream        m_FileStream = null;


    /// <summary>
    /// Name of the one archive entry that the reader looks for and the writer creates.
    /// </summary>
    protected const string DataFilename = "RBCatalog.dat";
  }
}
