/*
 * Turns the text of an FTP LIST reply into FtpFile entries, all inside the constructor. The
 * constructor splits the reply into non-empty lines and uses the first line alone to choose DOS or
 * UNIX parsing for every line. Each line that its parser can read is kept, and the others come
 * back as null and are dropped. The three properties then return the kept entries in reply order.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;

namespace Zenledor.OnlineDevices
{
    /// <summary>
    /// Parses the reply of an FTP LIST command. The format is taken from the first line: a DOS
    /// listing ("03-15-24  12:30PM  &lt;DIR&gt;  name" or with a size) or else a UNIX listing
    /// ("drwxr-xr-x 2 user group 4096 Mar 15 12:30 name"). Lines of another form are skipped.
    /// </summary>
    internal class FtpDirectoryListParser : IFtpDirectoryListParser
    {
        /// <summary>
        /// Group 1 holds the date and time, group 2 holds either &lt;DIR&gt; or the size, and group
        /// 3 holds the rest of the line as the name, so names with spaces stay whole.
        /// </summary>
        private static readonly Regex m_DosLine = new Regex(@"^(\d{2}-\d{2}-\d{2,4}\s+\d{1,2}:\d{2}[AaPp][Mm])\s+(<DIR>|\d+)\s+(.+)$");
        /// <summary>
        /// Group 1 is the type letter, group 2 the size, group 3 the date with either a time or a
        /// year, and group 4 the rest of the line; a link line keeps its " -&gt; target" inside the
        /// name.
        /// </summary>
        private static readonly Regex m_UnixLine = new Regex(@"^([-dl])\S*\s+\d+\s+\S+\s+\S+\s+(\d+)\s+(\w{3}\s+\d{1,2}\s+(?:\d{1,2}:\d{2}|\d{4}))\s+(.+)$");
        private static readonly string[] m_DosDateFormats = { "MM-dd-yy hh:mmtt", "MM-dd-yyyy hh:mmtt" };
        private static readonly string[] m_UnixDateFormats = { "MMM d HH:mm", "MMM d yyyy" };

        private List<IFtpFile> m_List = new List<IFtpFile>();

        public FtpDirectoryListParser(string responseString)
        {
            string[] lines = responseString.Split(new char[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
            // A UNIX reply starting with "total 12" fails the DOS test, so UNIX is chosen, and
            // that line is then dropped because it fails the UNIX regex too. An empty reply gives
            // an empty list.
            bool isDos = (lines.Length > 0) && m_DosLine.IsMatch(lines[0]);
            foreach (string line in lines)
            {
                IFtpFile file = isDos ? ParseDosLine(line) : ParseUnixLine(line);
                if (file != null)
                {
                    m_List.Add(file);
                }
            }
        }

        private static IFtpFile ParseDosLine(string line)
        {
            Match match = m_DosLine.Match(line);
            if (!match.Success)
            {
                return null;
            }
            FtpFile file = new FtpFile();
            // Runs of spaces are collapsed so that "03-15-24  12:30PM" becomes "03-15-24 12:30PM"
            // and fits "MM-dd-yy hh:mmtt".
            file.DateTime = DateTime.ParseExact(Regex.Replace(match.Groups[1].Value, @"\s+", " "), m_DosDateFormats, CultureInfo.InvariantCulture, DateTimeStyles.None);
            file.IsDirectory = match.Groups[2].Value == "<DIR>";
            file.Size = file.IsDirectory ? 0 : long.Parse(match.Groups[2].Value);
            file.Name = match.Groups[3].Value;
            return file;
        }

        private static IFtpFile ParseUnixLine(string line)
        {
            Match match = m_UnixLine.Match(line);
            if (!match.Success)
            {
                return null;
            }
            FtpFile file = new FtpFile();
            // Only "d" marks a directory, so "-" and "l" entries are both reported as files.
            file.IsDirectory = match.Groups[1].Value == "d";
            file.Size = long.Parse(match.Groups[2].Value);
            file.DateTime = DateTime.ParseExact(Regex.Replace(match.Groups[3].Value, @"\s+", " "), m_UnixDateFormats, CultureInfo.InvariantCulture, DateTimeStyles.None);
            file.Name = match.Groups[4].Value;
            return file;
        }

        #region IFtpDirectoryListParser Members
        public IFtpFile[] List
        {
            get { return m_List.ToArray(); }
        }

        public IFtpFile[] FileList
        {
            // Each call filters and copies the list anew, and the filtered array keeps the reply
            // order.
            get { return m_List.FindAll(delegate(IFtpFile file) { return !file.IsDirectory; }).ToArray(); }
        }

        public IFtpFile[] DirectoryList
        {
            get { return m_List.FindAll(delegate(IFtpFile file) { return file.IsDirectory; }).ToArray(); }
        }
        #endregion
    }
}
