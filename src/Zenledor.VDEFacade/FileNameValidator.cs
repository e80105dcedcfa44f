/*
 * Rejects a file name when its last path part holds characters the platform forbids in file names,
 * or when its name, with or without extension, is a reserved device name.
 */
using System.IO;
using System.Text.RegularExpressions;

namespace Zenledor.VDEFacade
{
    public class FileNameValidator
    {
        private const string m_RestictedFileNames = "^(AUX|PRN|NUL|COM\\d|LPT\\d|CON)$";

        public static bool Validate(string fileName)
        {
            if (Path.GetFileName(fileName).IndexOfAny(Path.GetInvalidFileNameChars()) >= 0)
                return false;

            if (Regex.IsMatch(fileName.ToUpper(), m_RestictedFileNames))
                return false;

            // Catches reserved names that carry an extension or a directory: "logs/con.txt"
            // reduces to "CON", which the anchored pattern matches.
            if (Regex.IsMatch(Path.GetFileNameWithoutExtension(fileName).ToUpper(), m_RestictedFileNames))
                return false;

            return true;
        }
    }
}
