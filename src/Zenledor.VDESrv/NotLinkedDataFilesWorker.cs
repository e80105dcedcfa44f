/*
 * Deletes .dat files in the DeviceAPF and BumpTest folders of a database's data directory when no
 * row of TMEASUREMENT_FILES_INFO names them. All stored file names are read once, and then each
 * folder is scanned against that list.
 */
using System.Collections.Generic;
using System.Data.SqlClient;
using System.IO;
using System;
namespace Zenledor.VDESrv
{
    internal static class NotLinkedDataFilesWorker
    {
        /// <summary>
        /// Deletes not linked to DB data files
        /// </summary>
        /// <param name="DBCatalog">Data folder where data files stored</param>
        /// <param name="connection">SQL connection</param>
        public static void DeleteNotLinkedDataFiles(string DBCatalog, SqlConnection connection)
        {
            // The names are read before either folder is scanned, so both cleanups use the same
            // list.
            ICollection<string> linkedFileNames = GetLinkedFileNames(connection);
            // The folder paths are built with the same format the APF read operations use, so they
            // point at the same location.
            string directoryName = string.Format("{0}\\{1}\\{2}\\", DBCatalog, connection.Database, "\\DeviceAPF\\");
            CleanupDirectory(directoryName, linkedFileNames);
            directoryName = string.Format("{0}\\{1}\\{2}\\", DBCatalog, connection.Database, "\\BumpTest\\");
            CleanupDirectory(directoryName, linkedFileNames);
        }

        private static ICollection<string> GetLinkedFileNames(SqlConnection connection)
        {
            List<string> fileNames = new List<string>();
            SqlCommand command = null;
            SqlDataReader reader = null;
            try
            {
                command = new SqlCommand(@"SELECT DISTINCT (FILENAME) FROM TMEASUREMENT_FILES_INFO", connection);
                command.CommandTimeout = 0;
                reader = command.ExecuteReader();
                while (reader.Read())
                {
                    fileNames.Add((string)reader[0]);
                }
            }
            finally
            {
                if (reader != null)
                {
                    reader.Close();
                    reader.Dispose();
                }
                if (command != null) { command.Dispose(); }
            }
            return fileNames;
        }

        private static void CleanupDirectory(string directoryName, ICollection<string> linkedFileNames)
        {
            // A folder that does not exist is skipped without error.
            if (!Directory.Exists(directoryName)) { return; }
            // Only top-level files matching "*.dat" are examined. Subfolders and other extensions
            // are left alone.
            string[] fileNames = Directory.GetFiles(directoryName, "*.dat");
            foreach (string fileName in fileNames)
            {
                string localFileName = Path.GetFileName(fileName);
                // Only the file name part is compared, by List.Contains with default string
                // equality. This comparison is case-sensitive, so a name that differs from the
                // stored one only by case counts as unlinked.
                if (!linkedFileNames.Contains(localFileName))
                {
                    // Setting the attributes to Archive alone clears ReadOnly, which File.Delete
                    // would otherwise refuse.
                    File.SetAttributes(fileName, FileAttributes.Archive);
                    File.Delete(fileName);
                }
            }
        }
    }
}
