/*
 * Manages a per-user temporary directory used as a file cache, named separately for client and
 * server mode. A static registry of well-known file names, stored upper-cased, is shared by all
 * instances. It is used both to resolve those names to paths and to keep generated temporary names
 * from matching them.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace Zenledor.VDECommon
{
    public class FileCache
    {
        public static void AddWellKnownFile(string wellKnownFile)
        {
            // Names are stored upper-cased, so lookups ignore case. Registering the same name
            // twice throws, because SortedDictionary.Add rejects duplicate keys.
            s_WellKnownFiles.Add(wellKnownFile.ToUpper(), null);
        }

        private readonly string m_CachePath;

        public FileCache(CacheMode cacheMode)
        {
            var CachePostfix = ((cacheMode == CacheMode.Client) ? "Client" : "Server");
            // The path ends with a backslash, and the directory is created if it is missing.
            m_CachePath = Path.Combine(Path.GetTempPath(), string.Format("Vde{0}_FileCache", CachePostfix)) + @"\";
            if (!Directory.Exists(CachePath))
            {
                Directory.CreateDirectory(CachePath);
            }
        }

        public string CachePath
        {
            get { return m_CachePath; }
        }

        /// <summary>
        /// Picks random numeric ".tmp" names until one is free, then creates an empty file to
        /// reserve that name before returning its full path.
        /// </summary>
        public string GetTempFileNameInCache
        {
            get
            {
                string FilePath;
                do
                {
                    Random Generator = new Random();
                    var FileName = Generator.Next() + ".tmp";
                    FilePath = Path.Combine(m_CachePath, FileName);
                }
                while (File.Exists(FilePath) || s_WellKnownFiles.ContainsKey(FilePath.ToUpper()));
                using (FileStream TempStream = new FileStream(FilePath, FileMode.Create))
                {
                    TempStream.Close();
                }
                return FilePath;
            }
        }

        /// <summary>
        /// Throws ArgumentException for names that were never registered. It returns the path only,
        /// without checking that the file exists.
        /// </summary>
        public string GetWellKnownFile(string fileName)
        {
            if (!s_WellKnownFiles.ContainsKey(fileName.ToUpper()))
            {
                throw new ArgumentException();
            }
            return Path.Combine(m_CachePath, fileName);
        }

        /// <summary>
        /// Deletion errors are ignored. The directory is recreated afterwards, so the cache path
        /// exists when this returns.
        /// </summary>
        public void PurgeCache()
        {
            if (Directory.Exists(CachePath))
            {
                try { Directory.Delete(CachePath, true); }
                catch { }
            }
            if (!Directory.Exists(CachePath))
            {
                Directory.CreateDirectory(CachePath);
            }
        }

        private static readonly SortedDictionary<string, Object> s_WellKnownFiles = new SortedDictionary<string, Object>();
    }
}
