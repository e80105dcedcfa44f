/*
 * Keeps one cached FloatDataArrayFileFixedSize per FileIdentifier under a root folder and reads
 * and writes float arrays in it by data Guid. Foreground calls raise m_ReadWriteCommandCount, then
 * take m_ForLock. The background passes DeleteData and ClearEmpty poll that counter and TryEnter
 * the lock. They yield whenever foreground work is pending and resume where they stopped, so reads
 * and writes go first. Those passes check a ManualResetEvent between steps so they can be stopped.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;


namespace Zenledor.VDEDataArrayFilesManager
{
	public class FloatDataArrayFileManager : IFloatDataArrayFileManager, IFloatDataArrayFileUpdater
	{
		private const int TERMINATION_WAIT_PERIOD_MS = 1000; // 1 s
		private const string NAME_PREFIX = @"F";

		public FloatDataArrayFileManager(string filesPath)
		{
			m_FilesPath = filesPath;
			m_ForLock = new object();
			m_Files = new Dictionary<FileIdentifier, FloatDataArrayFileFixedSize>();
			m_ReadWriteCommandCount = 0;
		}

		public void SetParameterData(FileIdentifier fi, Guid dataId, float[] aData)
		{
			// The counter is raised before waiting on the lock, so background passes see pending
			// work even while this call is still blocked; the finally lowers it on every path.
			Interlocked.Increment(ref this.m_ReadWriteCommandCount);
			try
			{
				lock (this.m_ForLock)
				{
					// A copy is stored as the key because FileIdentifier's fields are public;
					// changing the caller's instance would otherwise alter a stored key's hash.
					FloatDataArrayFileFixedSize file = this.GetFileObject(fi.Copy());
					file.WriteData(dataId, aData);
				}
			}
			finally
			{
				Interlocked.Decrement(ref this.m_ReadWriteCommandCount);
			}
		}

		public float[] GetParameterData(FileIdentifier fi, Guid dataId)
		{
			Interlocked.Increment(ref this.m_ReadWriteCommandCount);
			try
			{
				lock (this.m_ForLock)
				{
					FloatDataArrayFileFixedSize file = this.GetFileObject(fi.Copy());

					return file.ReadData(dataId);
				}
			}
			finally
			{
				Interlocked.Decrement(ref this.m_ReadWriteCommandCount);
			}
		}

		private void DeleteFile(Dictionary<FileIdentifier, Dictionary<Guid, object>> dbMeasurementIDs, string file)
		{
			FileIdentifier fi = FileIdentifier.CreateFromPath(file);

			// Files whose path does not match the identifier layout are deleted outright.
			if (fi == null)
			{
				System.IO.File.Delete(file);
				return;
			}

			Dictionary<Guid, object> measurementIDsInFile;
			// An identifier missing from the linked-ID dictionary means its whole file goes, and
			// it is dropped from the cache as well.
			if (!dbMeasurementIDs.TryGetValue(fi, out measurementIDsInFile))
			{
				m_Files.Remove(fi);
				System.IO.File.Delete(file);
				return;
			}

			if (!System.IO.File.Exists(file))
			{
				m_Files.Remove(fi);
				return;
			}

			// Opens a separate instance from the path rather than the cached one, passes it the
			// Guid set linked to this identifier, and removes the file once no records remain.
			FloatDataArrayFileFixedSize fileDataArray = new FloatDataArrayFileFixedSize(file);

			fileDataArray.DeleteData(measurementIDsInFile);

			if (fileDataArray.DataCount == 0)
			{
				m_Files.Remove(fi);
				fileDataArray.DeleteFile();
			}
		}

		public void DeleteData(GetLinkedDataIDsDelegate getLinkedDataIDs, ManualResetEvent stopEvent)
		{
			if (!System.IO.Directory.Exists(m_FilesPath))
				return;

			Exception lastException = null;
			
			Dictionary<FileIdentifier, Dictionary<Guid, object>> dbMeasurementIDs = null;
			string[] filesList = null;
			int fileCnt = 0;		

			while (true)
			{
				// CompareExchange with 0 and 0 is an atomic read of the 64-bit counter; while it
				// is above zero the pass waits up to one second for the stop event and then
				// retries.
				if (Interlocked.CompareExchange(ref m_ReadWriteCommandCount, 0, 0) > 0)
				{
					if (stopEvent.WaitOne(TERMINATION_WAIT_PERIOD_MS, false))
						return;

					continue;
				}
				if (!Monitor.TryEnter(m_ForLock, 0))
				{
					if (stopEvent.WaitOne(TERMINATION_WAIT_PERIOD_MS, false))
						return;

					continue;
				}
				try
				{
					if (dbMeasurementIDs == null)
					{
						// Fetched only once per call; if foreground work arrived during the fetch,
						// continue releases the lock through the finally and the result is kept
						// for the retry.
						dbMeasurementIDs = getLinkedDataIDs();

						if (Interlocked.CompareExchange(ref m_ReadWriteCommandCount, 0, 0) > 0)
							continue;
					}

					if (filesList == null)
					{
					    	// The list is taken once and fileCnt counts down across lock releases,
					    	// so a later pass resumes where it left off. For example, with 10
					    	// files and a writer arriving after 4, fileCnt is 6 and the next pass
					    	// starts at index 5.
					    	filesList = System.IO.Directory.GetFiles(m_FilesPath, @"*", SearchOption.AllDirectories);
						fileCnt = filesList.Length;
					}

					bool result = false;

					while (true)
					{
						if (fileCnt <= 0)
						{
							result = true;
							break;
						}
						if (stopEvent.WaitOne(0, false))
							return;

						// Breaks with result false, so the lock is released and the outer loop
						// waits before continuing.
						if (Interlocked.CompareExchange(ref m_ReadWriteCommandCount, 0, 0) > 0)
							break;

						string file = filesList[--fileCnt];
						try
						{
							this.DeleteFile(dbMeasurementIDs, file);
						}
						catch (Exception ex)
						{
						    // Only the first failure is kept, tagged with the file path in Source,
						    // and the remaining files are still processed; it is rethrown after
						    // the loop, though a stop request returns without throwing.
						    if (lastException == null)
						    {
						        lastException = ex;
						        lastException.Source = file;
						    }
						}
					}
					if (result)
						break;
				}
				finally
				{	
					Monitor.Exit(m_ForLock);
				}			
			}
			if (lastException != null)
				throw lastException;
		}

		public void ClearEmpty(ManualResetEvent stopEvent)
		{
			// The enumerator outlives each lock hold, so the walk resumes across yields; the outer
			// finally disposes it on every exit path.
			IEnumerator<string> enm = null;
			try
			{
				while (true)
				{
					if (Interlocked.CompareExchange(ref m_ReadWriteCommandCount, 0, 0) > 0)
					{
						if (stopEvent.WaitOne(TERMINATION_WAIT_PERIOD_MS, false))
							break;

						continue;
					}
					if (!Monitor.TryEnter(m_ForLock, 0))
					{
						if (stopEvent.WaitOne(TERMINATION_WAIT_PERIOD_MS, false))
							break;

						continue;
					}
					try
					{
						if (enm == null)
						{
							if (!System.IO.Directory.Exists(m_FilesPath))
								break;

						    // The list yields children before parents, so a parent emptied by
						    // earlier deletions is seen as empty when its turn comes.
						    IEnumerable<string> dirs = GetFlatFolderList(m_FilesPath);
                            enm = dirs.GetEnumerator();  
						}
						if (stopEvent.WaitOne(0, false))
							break;

						if (Interlocked.CompareExchange(ref m_ReadWriteCommandCount, 0, 0) > 0)
							continue;
						
						if (!enm.MoveNext())
							break;

                        string subDir = enm.Current;

                        // The root folder itself is never removed, only emptied subfolders.
                        if (subDir != this.m_FilesPath)
                        {
                            string[] dummy = System.IO.Directory.GetFileSystemEntries(subDir);
                            if (dummy.Length <= 0)
                                System.IO.Directory.Delete(subDir);
                        }
					}
					finally
					{
						Monitor.Exit(m_ForLock);
					}		
				}					
			}
			finally
			{
				if (enm != null)
					enm.Dispose();
			}
		}

		public void ClearAll()
		{
			Interlocked.Increment(ref this.m_ReadWriteCommandCount);
			try
			{
				lock (this.m_ForLock)
				{
					m_Files.Clear();

					// Deletes the whole tree recursively after clearing the cache, so no cached
					// object refers to a removed file.
					if (System.IO.Directory.Exists(m_FilesPath))
						System.IO.Directory.Delete(m_FilesPath, true);
				}
			}
			finally
			{
				Interlocked.Decrement(ref this.m_ReadWriteCommandCount);
			}
		}

		public bool DeleteIfNotEqualArraySize(FileIdentifier fi, int arraySize)
		{
			Interlocked.Increment(ref this.m_ReadWriteCommandCount);
			try
			{
				lock (this.m_ForLock)
				{
					// Opens with mustExists, so a missing file is neither created nor cached, and
					// the call reports true.
					FloatDataArrayFileFixedSize file = this.GetFileObject(fi.Copy(), true);

					if (file == null)
						return true;

					// A file with no records is kept whatever its size. For example, arraySize 512
					// against a file of ArraySize 256 holding 3 records deletes it and returns
					// true.
					if (file.DataCount != 0 && file.ArraySize != arraySize)
					{
						m_Files.Remove(fi);
						file.DeleteFile();
						CheckDirForEmpty(fi);
						return true;
					}

					return false;
				}
			}
			finally
			{
				Interlocked.Decrement(ref this.m_ReadWriteCommandCount);
			}
		}

		/// <summary>
		/// Recursive; returns true only when this folder was removed, and stops with false as soon
		/// as foreground work or a stop is seen.
		/// </summary>
		private bool DeleteEmptyFolder(string folderPath, ManualResetEvent stopEvent)
		{
			string[] nestedDirectories = System.IO.Directory.GetDirectories(folderPath);
			bool allNestedEmptyOrDeleted = true;

			foreach (string nestedFolderPath in nestedDirectories)
			{
				if (Interlocked.CompareExchange(ref m_ReadWriteCommandCount, 0, 0) > 0)
					return false;

				if (stopEvent.WaitOne(0, false))
					return false;

				allNestedEmptyOrDeleted = (!DeleteEmptyFolder(nestedFolderPath, stopEvent)) ? false : allNestedEmptyOrDeleted;
			}

			if (stopEvent.WaitOne(0, false))
				return false;

			string[] dummy = System.IO.Directory.GetFiles(folderPath);

			if (allNestedEmptyOrDeleted && dummy.Length <= 0)
			{
				System.IO.Directory.Delete(folderPath);
				return true;
			}

			return false;
		}

		/// <summary>
		/// Yields in post-order: for a root holding A, which holds A1, the sequence is A1, A, root.
		/// </summary>
		private static IEnumerable<string> GetFlatFolderList(string folderPath)
		{
			string[] nestedDirectories = System.IO.Directory.GetDirectories(folderPath);
			foreach (string nestedFolderPath in nestedDirectories)
			{
				IEnumerable<string> en = FloatDataArrayFileManager.GetFlatFolderList(nestedFolderPath);
				foreach (string success in en)
				{
					yield return success;
				}
			}
			yield return folderPath;
		}

		private void CheckDirForEmpty(FileIdentifier fi)
		{
			// m_FilesPath is joined with no separator, so these paths match GetFileObject's only
			// when it ends in one. The innermost level is removed when it has no files; each outer
			// level is removed when it has no subfolders.
			string levelC = m_FilesPath + NAME_PREFIX + fi.id1.ToString().Replace(@"-", "") + @"\" +
				NAME_PREFIX + fi.id2.ToString().Replace(@"-", "") + @"\" +
				NAME_PREFIX + fi.id3.ToString().Replace(@"-", "");

			string levelB = m_FilesPath + NAME_PREFIX + fi.id1.ToString().Replace(@"-", "") + @"\" +
				NAME_PREFIX + fi.id2.ToString().Replace(@"-", "");

			string levelA = m_FilesPath + NAME_PREFIX + fi.id1.ToString().Replace(@"-", "");

			string[] dummy = System.IO.Directory.GetFiles(levelC);
			if (dummy.Length == 0)
				System.IO.Directory.Delete(levelC);

			dummy = System.IO.Directory.GetDirectories(levelB);
			if (dummy.Length == 0)
				System.IO.Directory.Delete(levelB);

			dummy = System.IO.Directory.GetDirectories(levelA);
			if (dummy.Length == 0)
				System.IO.Directory.Delete(levelA);
		}

		/// <summary>
		/// Callers must hold m_ForLock, since the cache dictionary is shared. On a miss it builds
		/// the folder path and an "id1@id2@id3@id4" table key, and caches the new object.
		/// </summary>
		private FloatDataArrayFileFixedSize GetFileObject(FileIdentifier fi, bool mustExists = false)
		{
			FloatDataArrayFileFixedSize file;
			
			if (!m_Files.TryGetValue(fi, out file))
			{
				string folderPath = m_FilesPath + NAME_PREFIX + fi.id1.ToString().Replace(@"-", "") + @"\" +
					NAME_PREFIX + fi.id2.ToString().Replace(@"-", "") + @"\" +
					NAME_PREFIX + fi.id3.ToString().Replace(@"-", "") + @"\";

				string tableKey = fi.id1.ToString() + "@" + fi.id2.ToString() + "@" + fi.id3.ToString() + "@" +
					fi.id4.ToString();

				if (mustExists && !FloatDataArrayFileFixedSize.FileExists(fi.id4, folderPath))
					return null;

				file = new FloatDataArrayFileFixedSize(fi.id4, folderPath, tableKey);

				m_Files.Add(fi, file);
			}

			return file;
		}

		#region Private members

		private readonly Dictionary<FileIdentifier, FloatDataArrayFileFixedSize> m_Files;

		private readonly string m_FilesPath;
		
		private readonly object m_ForLock;

		/// <summary>
		/// Declared long and always read or changed through Interlocked, so reads of the 64-bit
		/// value are atomic.
		/// </summary>
		private long m_ReadWriteCommandCount;

		#endregion
	}
}
