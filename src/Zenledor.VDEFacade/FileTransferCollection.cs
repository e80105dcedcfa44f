/*
 * Moves several files in chunks, with one instance per side. A sender builds it from a list of
 * file names and calls ReadBlock repeatedly; each call returns a batch of blocks until Result is
 * DataBeOver. A receiver builds it from a storage directory and passes each received block to
 * WriteBlock. That call appends the block to a local file created for its remote name. Failures on
 * either side are kept per file name in FileExceptionCorrespondences instead of being thrown.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace Zenledor.VDEFacade
{
    public sealed class FileTransferCollection
    {
        private const int m_DefaultBlockSize = 2097152;
        private readonly Dictionary<string, string> m_FileNamesCorrespondences = new Dictionary<string, string>();
        private readonly List<FileTransfer> m_TransferFile;
        private readonly List<string> m_FileNames = new List<string>();
        /// <summary>
        /// Position in m_FileNames and m_TransferFile of the file being read; the two lists are
        /// index-aligned.
        /// </summary>
        private int m_FileIndex;

        private readonly Dictionary<string, Exception> m_FileExceptionCorrespondences = new Dictionary<string, Exception>();
        private readonly string m_StorageDirectory;

        public Dictionary<string, string> FileNamesCorrespondences
        {
            get { return m_FileNamesCorrespondences; }
        }

        public Dictionary<string, Exception> FileExceptionCorrespondences
        {
            get { return m_FileExceptionCorrespondences; }
        }

        public int TransferFilesCount
        {
            get { return m_TransferFile.Count; }
        }

        public FileTransferCollection(List<string> fileNames)
        {
            m_FileNames = fileNames;
            m_TransferFile = new List<FileTransfer>(m_FileNames.Count);

            foreach (string filename in m_FileNames)
                m_TransferFile.Add(new FileTransfer(filename, m_DefaultBlockSize));

        }

        public FileTransferCollection(string storageDirectory)
        {
            // An empty or null directory falls back to the temp folder; a trailing separator is
            // added when missing, so "C:\in" becomes "C:\in\" before names are appended.
            m_StorageDirectory = string.IsNullOrEmpty(storageDirectory) ? Path.GetTempPath() : storageDirectory;

            if (m_StorageDirectory[m_StorageDirectory.Length - 1] != Path.DirectorySeparatorChar &&
                m_StorageDirectory[m_StorageDirectory.Length - 1] != Path.AltDirectorySeparatorChar)
                m_StorageDirectory += Path.DirectorySeparatorChar;
        }

        public FileTransfersBlocksCollection ReadBlock()
        {
            var blocks = new FileTransfersBlocksCollection();
            FileTransferBlock transferBlock = null;
            long bufferSize = 0;
            // Packs several small files into one batch: after each block, reading moves on while
            // at least 131072 bytes of the 2097152-byte block size are unused. A 500000-byte file
            // leaves 1597152, so the next file is read into the same batch; a 2000000-byte file
            // leaves 97152 and the call stops.
            do
            {
                try
                {
                    if (m_FileNames.Count != 0 && m_FileIndex < m_FileNames.Count)
                    {
                        FileTransfer transferFile = m_TransferFile[m_FileIndex];
                        FileTransferReadResult transferResult;
                        transferBlock = transferFile.ReadBlock(out transferResult, out bufferSize);
                        // The index moves on only after a file's last block, so a large file is
                        // spread over several ReadBlock calls.
                        if (transferResult == FileTransferReadResult.DataBeOver)
                            m_FileIndex++;

                        blocks.TransfersBlocks.Add(transferBlock);
                    }
                }
                catch (Exception ex)
                {
                    // The error is stored under the name of the file that was being read.
                    string failedName = m_FileIndex < m_FileNames.Count ? m_FileNames[m_FileIndex] : null;
                    if (!string.IsNullOrEmpty(failedName))
                    {
                        m_FileExceptionCorrespondences[failedName] = ex;
                    }

                    // A file that fails is skipped, so one bad file does not stop the others.
                    m_FileIndex++;
                }

            } while (bufferSize >= 131072 &&
                     m_FileIndex < m_FileNames.Count);

            // A receiver instance has an empty name list, so a call here does nothing and reports
            // DataBeOver.
            blocks.Result = (m_FileIndex >= m_FileNames.Count)
                                  ? FileTransferReadResult.DataBeOver
                                  : FileTransferReadResult.MustContinue;

            return blocks;
        }

        public bool WriteBlock(FileTransferBlock block)
        {
            bool result = true;
            try
            {
                CreateFileCorrespondences(block.FileName);

                var transferFile =
                       new FileTransfer(m_FileNamesCorrespondences[block.FileName], m_DefaultBlockSize);
                // Each block is appended, so blocks of one file must arrive in order and only
                // once.
                transferFile.WriteBlock(block);

            }
            catch (Exception ex)
            {
                // A failed write is recorded under the remote name and reported as false rather
                // than thrown.
                m_FileExceptionCorrespondences[block.FileName] = ex;
                result = false;
            }

            return result;
        }

        public List<string> GetReceivedFileNames()
        {
            var receivedFileNames = new List<string>(m_FileNamesCorrespondences.Count);
            foreach (string file in m_FileNamesCorrespondences.Values)
                receivedFileNames.Add(file);

            return receivedFileNames;
        }

        public Dictionary<string,string> Remote2LocalFilesNamesDict
        {
            get{ return m_FileNamesCorrespondences; }
        }
        
        #region Internal Functions

        private void CreateFileCorrespondences(string fileName)
        {
            if (!m_FileNamesCorrespondences.ContainsKey(fileName))
            {
                // The first block of a remote file gets a numbered local path, e.g. "C:\in\1 -
                // data.bin", so equal file names from different folders do not collide.
                string filePath = String.Format("{0}{1} - {2}",
                                            m_StorageDirectory,
                                            m_FileNamesCorrespondences.Count + 1,
                                            Path.GetFileName(fileName));
                // Removes any earlier file at that path so the appends start from an empty file.
                File.Delete(filePath);
                m_FileNamesCorrespondences.Add(fileName, filePath);
            }

            // Every received file gets an entry, null until a write fails.
            if (!m_FileExceptionCorrespondences.ContainsKey(fileName))
                m_FileExceptionCorrespondences.Add(fileName, null);
        }

        #endregion
    }
}
