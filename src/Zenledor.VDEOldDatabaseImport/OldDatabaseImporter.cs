/*
 * Imports an old database packed in a zip file: it unzips to a temporary directory, restores the
 * first *.backup file found there as a database on the given connection, copies its structure and
 * then its data, and finally sorts control parameters. Each stage reports progress within a fixed
 * slice of 0–100 set by ProgressInterval, and the stages' progress events are re-raised as this
 * object's ProgressChanged. Each stage's failure is wrapped in VDEOldDBImportException with its
 * own message, while finally blocks remove the restored database and temp directories. Start,
 * finish and abort are written to the event log through LogWriter.
 */
using System;
using System.IO;
using Zenledor.VDECommon;
using Zenledor.VDEConnectivity;
using Zenledor.VDEFacade;
using System.Data.SqlClient;

using Zenledor.VDEDataArrayFilesManager;

namespace Zenledor.VDEOldDatabaseImport
{
	public class OldDatabaseImporter
	{
		private readonly LogWriter m_logWriter;
		private readonly Zenledor.VDECommonSrv.IVDEventLogWriter m_dbEventLog;
		private readonly SqlConnection m_dbConn;
		private readonly string m_UserName;

		/// <summary>
		/// File name without directory, set at the start of each Import and used in exception
		/// messages.
		/// </summary>
		private string m_ZipFilename;

		#region Progress Status
		int m_nCurrentProgressPercents = 0;
		private ProgressChangedDelegate ProgressChangedEvent;

		public delegate void ProgressChangedDelegate(Object sender, ProgressEventArgs e);

		public OldDatabaseImporter(SqlConnection dbConnection, Zenledor.VDECommonSrv.IVDEventLogWriter dbEventLog, string userName)
		{
			m_dbConn = dbConnection;
			m_logWriter = new LogWriter(dbEventLog, userName);
			m_dbEventLog = dbEventLog;
			m_UserName = userName;

			// Called once per importer, before any import can throw VDEOldDBImportException.
			VDEOldDBImportException.LoadLocalizationData();
		}

		public event ProgressChangedDelegate ProgressChanged
		{
			// Synchronized locks the instance during add and remove, so concurrent subscribers
			// don't race on the delegate field.
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			add
			{
				ProgressChangedEvent += value;
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			remove
			{
				ProgressChangedEvent -= value;
			}
		}
		#endregion Progress Status

		public void Import(string dbZipFilePath, IFloatDataArrayFileManager WavesDataManager)
		{
			m_ZipFilename = Path.GetFileName(dbZipFilePath);

			try
			{
				ReportProgressChanged(0);

				m_logWriter.WriteInfo(LogMessage.ImportOldDatabase_Start);

				// Two separate cache paths: one for extracted zip contents, one for the restored
				// database's files.
				string tempFilesDir = new FileCache(CacheMode.OpenEmpty).GetTempFileNameInCache;
				string tempDbDir = new FileCache(CacheMode.OpenEmpty).GetTempFileNameInCache;

				try
				{
					try
					{
						// The path is cleared with File.Delete, which does nothing if no file
						// exists, so a directory of the same name can be created there.
						File.Delete(tempFilesDir);
						Directory.CreateDirectory(tempFilesDir);

						File.Delete(tempDbDir);
						Directory.CreateDirectory(tempDbDir);
					}
					catch (Exception ex)
					{
						throw new VDEOldDBImportException(ex, m_ZipFilename, ErrMessage.CantCreateTempFiles);
					}

					Unzipper unzipper;
					try
					{
						unzipper = new Unzipper(dbZipFilePath);
						unzipper.ProgressChanged += ProgressChangedHandler;
						// Slice 0–20 of overall progress; restore takes 20–50, structure copy
						// 50–70, data copy 70–98.
						unzipper.UnZipFiles(tempFilesDir, new ProgressInterval(0, 20));
					}
					catch (Exception ex)
					{
						throw new VDEOldDBImportException(ex, m_ZipFilename, ErrMessage.CantExtractZipFile);
					}

					string[] backupFiles = Directory.GetFiles(tempFilesDir, "*.backup", SearchOption.TopDirectoryOnly);

					if (backupFiles.Length == 0)
					{
						throw new VDEOldDBImportException(m_ZipFilename, ErrMessage.CantFindMDBFileInZipFile);
					}

					// Only the first match is restored; any further .backup files are ignored.
					string dbSrcPath = backupFiles[0];

					DbRestorer dbRestorer = new DbRestorer();

					string dbName;
					try
					{
						dbRestorer.ProgressChanged += ProgressChangedHandler;
						dbName = dbRestorer.Restore(dbSrcPath, tempDbDir, m_dbConn, new ProgressInterval(20, 50));
					}
					catch (Exception ex)
					{
						throw new VDEOldDBImportException(ex, m_ZipFilename, ErrMessage.CantRestoreDB,
							Path.GetFileName(dbSrcPath));
					}

					try
					{

						// The same link object is passed to both copiers, which run in this order:
						// structure, then data.
						DataToStructureLink populatedObjectStructure = new DataToStructureLink();

						DbStructureCopier dsc = new DbStructureCopier(m_dbConn, dbName, populatedObjectStructure, m_ZipFilename,
							m_logWriter, m_dbEventLog, m_UserName, WavesDataManager);
						dsc.ProgressChanged += ProgressChangedHandler;

						dsc.CopyDbStructure(new ProgressInterval(50, 70));

						DbDataCopier ddc = new DbDataCopier(m_dbConn, dbName, populatedObjectStructure, WavesDataManager);
						ddc.ProgressChanged += ProgressChangedHandler;

						ddc.CopyDbData(new ProgressInterval(70, 98));


						ControlParametersSorter sorter = new ControlParametersSorter(m_dbConn);
						sorter.SortAllControlParameters();
					}
					finally
					{
						try
						{
							// Runs even if copying or sorting fails, so the restored database is
							// dropped; its errors are swallowed so temp directories still get
							// deleted. dbName is assigned by now because a failed restore throws
							// before this try.
							dbRestorer.RemoveDB(dbName, m_dbConn, new ProgressInterval(90, 100));
						}
						catch { };	// continue to delete temp Dir
					}

				}
				finally
				{
					try
					{
						// Cleanup errors are ignored so they cannot replace the import's own
						// result or exception.
						Directory.Delete(tempDbDir, true);
						Directory.Delete(tempFilesDir, true);
					}
					catch { }
				}

				m_logWriter.WriteInfo(LogMessage.ImportOldDatabase_Finish);
				ReportProgressChanged(100);
			}
			catch (VDEOldDBImportException ex)
			{
				// Stage failures arrive already wrapped, so they are logged and rethrown
				// unchanged.
				m_logWriter.WriteException(ex);
				m_logWriter.WriteWarning(LogMessage.ImportOldDatabase_Abort);
				throw;
			}
			catch (Exception ex)
			{
				m_logWriter.WriteException(ex);
				m_logWriter.WriteWarning(LogMessage.ImportOldDatabase_Abort);
				// Any other exception is logged, then rethrown wrapped with the zip file name.
				throw new VDEOldDBImportException(ex, m_ZipFilename);
			}
		}


		protected int СurrentProgress
		{
			get
			{
				return m_nCurrentProgressPercents;
			}
			set
			{
				m_nCurrentProgressPercents = value;
			}
		}

		private void ReportProgressChanged(int percent)
		{
			// Stores the value, then raises ProgressChanged only if someone is subscribed.
			m_nCurrentProgressPercents = percent;

			if (ProgressChangedEvent != null)
			{
				ProgressChangedEvent(this, new ProgressEventArgs(percent));
			}
		}

		/// <summary>
		/// Attached to the unzipper, restorer and both copiers; stores their percent and re-raises
		/// their args unchanged with this importer as sender.
		/// </summary>
		private void ProgressChangedHandler(Object sender, ProgressEventArgs e)
		{
			m_nCurrentProgressPercents = e.Percent;

			if (ProgressChangedEvent != null)
			{
				ProgressChangedEvent(this, e);
			}
		}
	}
}
