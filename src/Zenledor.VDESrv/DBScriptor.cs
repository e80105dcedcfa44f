/*
 * Runs a list of SQL script files against one connection, one file per call. The constructor reads
 * a manifest file under SqlScripts in the application base directory and keeps each non-blank line
 * that does not start with "--" as a script file name. ExecuteFirst restarts at the first entry,
 * and ExecuteNext continues from the shared index; each returns false once the list is used up.
 * Each script file is read whole and sent as one command with no timeout.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Data.SqlClient;
using System.Text;
using Microsoft.Win32;

namespace Zenledor.VDESrv
{
    class DBScriptor  
    {
        /// <summary>
        /// Script file names in manifest order, relative to the SqlScripts folder. The list is
        /// fixed once the constructor finishes.
        /// </summary>
        private readonly List<String> m_ScriptsNames = new List<string>();

        private readonly SqlConnection m_Connection;

        private readonly string m_BaseDirectory = "";

        private readonly string m_ScriptFileName;

        private readonly int m_ScriptCount;

        /// <summary>
        /// Index of the next script to run. ExecuteFirst resets it to 0, and each script that runs
        /// without throwing advances it by one.
        /// </summary>
        private int m_SIndex;

        public DBScriptor(SqlConnection connection, string scriptFileName)
        {
            m_Connection = connection;
            m_BaseDirectory = AppDomain.CurrentDomain.BaseDirectory;
            m_ScriptFileName = Path.Combine(m_BaseDirectory, "SqlScripts", scriptFileName);           
            using (StreamReader sr = File.OpenText(m_ScriptFileName))
            {
                String line;
                while ((line = sr.ReadLine()) != null)
                {
                    // The raw line is stored untrimmed, so surrounding spaces become part of the
                    // path. StartsWith checks the raw line, so "  -- x" is kept as a name rather
                    // than skipped.
                    if (line.Trim() != String.Empty && !line.StartsWith("--"))
                    {                       
                       m_ScriptsNames.Add(line);                       
                    }
                }
                sr.Close();
            } 

            m_ScriptCount = m_ScriptsNames.Count;
        }

        private void ExecuteScript(int index)
        {
            // Each call opens the file from disk again; nothing from the constructor's read is
            // reused.
            string name = Path.Combine(m_BaseDirectory, "SqlScripts", m_ScriptsNames[index]);

            SqlCommand query = null;
            FileStream scriptStream = null;
            StreamReader sr = null;
            try
            {
                scriptStream = new FileStream(name, FileMode.Open, FileAccess.Read, FileShare.Read);
                // Decoding defaults to UTF-8, but the final true enables byte-order-mark
                // detection, so a file carrying another encoding's BOM is decoded by that BOM.
                sr = new StreamReader(scriptStream, Encoding.GetEncoding("utf-8"), true);

                // The whole file becomes the text of a single command, and timeout 0 waits without
                // limit.
                query = new SqlCommand(sr.ReadToEnd(), m_Connection);
                query.CommandTimeout = 0;

                query.ExecuteNonQuery();
            }
            finally
            {
                if (scriptStream != null)
                {
                    scriptStream.Close();
                    scriptStream.Dispose();    
                }
                if (sr != null)
                {
                    sr.Close();
                    sr.Dispose();    
                }
                if (query != null)
                {
                    query.Dispose();    
                }
            }
        }

        public bool ExecuteFirst()
        {
            m_SIndex = 0;
            // With an empty manifest m_ScriptCount is 0, so this returns false and nothing runs.
            if (m_SIndex >= m_ScriptCount)
            {
                return false;
            }
         
            ExecuteScript(m_SIndex);

            // The index advances only after ExecuteScript returns. If it throws, m_SIndex stays
            // put and the next ExecuteNext retries the same script.
            m_SIndex++;

            return true;  
        }

        public bool ExecuteNext()
        {
            if (m_SIndex >= m_ScriptCount)
            {
                return false;
            }

            ExecuteScript(m_SIndex);

            m_SIndex++;

            return true;
        } 

        public int Count
        {
            get
            {
                return m_ScriptCount;
            }
        }
    }
}
