/*
 * Installs a demo database from a zip archive whose path is read from the DemoDBPath value under
 * the Setup registry key. InstallDemoDB connects to master and drops any existing DemoDB together
 * with its event log, data folder, scheduled tasks and journal copy. It then extracts selected
 * archive entries into the temp folder, restores the SQL backup as DemoDB and moves the other
 * extracted files into per-type folders under the database catalog. The archive path and the open
 * connection live in static fields shared by these steps, so the steps must run in this order and
 * calls must not overlap. In the finally step any caught failure is logged and its message stored
 * in the DemoDBError registry value.
 */
#region Using directives

using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.IO;
using System.Security;
using ICSharpCode.SharpZipLib.Zip;
using Microsoft.Win32;
using Zenledor.VDECommon;
using Zenledor.VDEConnectivity;
using Zenledor.VDEFacade;

#endregion

namespace Zenledor.VDESrv
{
	internal static class DemoDBInstaller
	{
		#region Public methods

		/// <summary>
		/// Registry path under HKEY_LOCAL_MACHINE; its Setup subkey holds DemoDBPath, the input
		/// archive, and DemoDBError, the last failure message.
		/// </summary>
		public const string RegistryRoot = @"SOFTWARE\Zenledor\VD-Expert";

		/// <summary>
		/// Failures from the install steps are caught here rather than propagated, and
		/// ExecuteFinalActions reports them.
		/// </summary>
		public static void InstallDemoDB()
		{
			// Holds the caught failure for the finally block; it stays null on success and when no
			// archive path is configured.
			Exception exception = null;

			try
			{
				GetDemoDBFileName();

				// A missing Setup key, or a missing or non-string DemoDBPath, leaves the name
				// empty. Returning here still runs the finally block, so ExecuteFinalActions
				// clears both registry values with a null exception.
				if (string.IsNullOrEmpty(m_DemoDBFileName))
					return;

				// Connection is opened in master database!
				m_Connection = SQLConnector.SQLConnect("master");

				// DemoDB is dropped first so that RESTORE can create it under the same name.
				DeleteOldDemoDB();

				List<string> unpackedFiles = new List<string>();

				// Fills the list with the temp-folder paths of the extracted entries;
				// RestoreDemoDB moves them and then deletes whatever is left.
				UnpackTempFile(unpackedFiles);

				RestoreDemoDB(unpackedFiles);
			}
			catch (Exception exc)
			{
				exception = exc;
			}
			finally
			{
				// The connection is closed before the final actions run, whether or not a step
				// failed.
				if (m_Connection != null)
				{
					m_Connection.Close();
					m_Connection.Dispose();
				}

				ExecuteFinalActions(exception);
			}
		}

		#endregion

		#region Private methods

		/// <summary>
		/// The field is reset to empty first, so a missing key or an unusable value yields an empty
		/// name instead of keeping one from an earlier call.
		/// </summary>
		private static void GetDemoDBFileName()
		{
			m_DemoDBFileName = string.Empty;

			RegistryKey registry = Registry.LocalMachine.OpenSubKey(RegistryRoot + @"\Setup");

			if (registry == null)
				return;

			object value = registry.GetValue("DemoDBPath");

			// Only a string value is accepted; a numeric value stored under DemoDBPath leaves the
			// name empty, and the install is skipped.
			if (value is string)
				m_DemoDBFileName = value as string;

			registry.Close();
		}

		/// <summary>
		/// Removes an earlier demo install: the database, its event log, its folder under
		/// DBCatalog, its scheduled tasks and the DemoDB.xml journal copy in the log folder.
		/// </summary>
		private static void DeleteOldDemoDB()
		{
			SqlCommand command = null;

			try
			{
				command = new SqlCommand(m_QueryCheckDataBaseExists, m_Connection);
				command.Parameters.AddWithValue("@DB_NAME", m_DemoDBName);
				// A timeout of 0 lets the query run without limit.
				command.CommandTimeout = 0;
				int dataBasesCount = Convert.ToInt32(command.ExecuteScalar());

				// When no database named DemoDB exists, the method returns before touching the
				// event log, folder, scheduler or journal file.
				if (dataBasesCount == 0)
					return;

				// The name is formatted into the statement because DROP DATABASE takes an
				// identifier, not a parameter; the value is the constant m_DemoDBName.
				command = new SqlCommand(String.Format(m_QueryDropDataBase, m_DemoDBName), m_Connection);
				command.CommandTimeout = 0;
				command.ExecuteNonQuery();

				VDEventLogsProvider.EventLogs.DeleteEventLog(m_DemoDBName);

				string dirPath = CommonConstants.DBCatalog + @"\DemoDB";
				// The delete is recursive. Directory.Delete throws when the folder is absent, and
				// that exception ends the install through the caller's catch.
				Directory.Delete(dirPath, true);

				VDEScheduler scheduler = VDEScheduler.GetInstance();
				scheduler.DeleteDatabaseTasks(m_DemoDBName);
				// Saving persists the removal of DemoDB's tasks from the scheduler's XML file.
				scheduler.SaveXMLFile();

				File.Delete(CommonConstants.LogDirectory + @"\DemoDB.xml");
			}
			finally
			{
				if (command != null)
					command.Dispose();
			}
		}

		/// <summary>
		/// Needs one .bak and one .xml among the extracted files; if several share an extension,
		/// the last in the list wins. It reads the logical file names from the backup and restores
		/// it as DemoDB with the files relocated. It then sets the owner and a new DBASE_ID, moves
		/// the remaining files and deletes whatever is still in the temp folder.
		/// </summary>
		private static void RestoreDemoDB(IEnumerable<string> unpackedFiles)
		{
			string backupFilePath = "";
			string backupJournalFilePath = "";

			foreach (string fileName in unpackedFiles)
			{
				if (Path.GetExtension(fileName).ToLower() == ".bak")
					backupFilePath = fileName;

				if (Path.GetExtension(fileName).ToLower() == ".xml")
					backupJournalFilePath = fileName;
			}

			// The .xml file is only checked for presence here; this method never reads its
			// content.
			if (string.IsNullOrEmpty(backupFilePath) || string.IsNullOrEmpty(backupJournalFilePath))
			{
				VDException exception = new VDException(ResourceLoaderStr.GetString("OpRestoreDBName"),
					MessageType.Error, -1, "DemoDBInstaller",
					ResourceLoaderStr.GetString("OpRestoreDBErrorRestoreSQLBackup"),
					ResourceLoaderStr.GetString("OpRestoreDBErrorBackupAbsent"),
					ResourceLoaderStr.GetString("OpRestoreDBErrorBackupAbsentRecomendation"), ReportType.SingleReport);

				throw exception;
			}

			SqlCommand command = null;
			SqlCommand command2 = null;
			SqlCommand command3 = null;
			SqlCommand command4 = null;
			SqlDataReader dataReader = null;

			try
			{
				// The target folder must exist before RESTORE ... MOVE writes the .mdf and .ldf
				// files into it.
				Directory.CreateDirectory(CommonConstants.DBCatalog + @"\DemoDB");

				string dataBaseFileLogicalName = "";
				string dataBaseLogLogicalName = "";

				command = new SqlCommand(m_GetBackupPartsSQLtemplate, m_Connection);
				command.Parameters.AddWithValue("@BACKUP_PATH", backupFilePath);
				dataReader = command.ExecuteReader();

				// FILELISTONLY returns one row per file in the backup, where Type D is a data file
				// and L is a log file. If several rows share a type, the last one is used.
				while (dataReader.Read())
				{
					if (dataReader["Type"].ToString() == "D")
						dataBaseFileLogicalName = dataReader["logicalName"].ToString();

					if (dataReader["Type"].ToString() == "L")
						dataBaseLogLogicalName = dataReader["logicalName"].ToString();
				}

				// The reader is closed before command2 runs, because a SqlConnection without MARS
				// allows only one open reader.
				dataReader.Close();

				// Only Demo DB can be restored. DemoDB name is used instead of real name in SQL-backup
				string fullRestoreSQL = String.Format(m_RestoreSQLTemplate, m_DemoDBName);
				command2 = new SqlCommand(fullRestoreSQL, m_Connection);
				command2.Parameters.AddWithValue("@BACKUP_PATH", backupFilePath);
				command2.Parameters.AddWithValue("@DATA_LOGICAL_NAME", dataBaseFileLogicalName);
				// Example: with DBCatalog C:\Data this gives C:\Data\DemoDB\DemoDB.mdf, and the
				// log goes to C:\Data\DemoDB\DemoDB_LOG.ldf.
				command2.Parameters.AddWithValue("@DATA_FILE_PATH", String.Format(@"{0}\{1}\{1}.mdf", CommonConstants.DBCatalog, m_DemoDBName));
				command2.Parameters.AddWithValue("@LOG_LOGICAL_NAME", dataBaseLogLogicalName);
				command2.Parameters.AddWithValue("@LOG_FILE_PATH", String.Format(@"{0}\{1}\{1}_LOG.ldf", CommonConstants.DBCatalog, m_DemoDBName));
				command2.CommandTimeout = 0;
				command2.ExecuteNonQuery();

				// The owner change and the DBASE_ID update are best effort: any error in them is
				// swallowed, so the restore still succeeds. ChangeDatabase leaves the shared
				// connection on DemoDB instead of master.
				try
				{
					m_Connection.ChangeDatabase(m_DemoDBName);

					command3 = new SqlCommand(m_ChangeDBOwner, m_Connection);
					command3.ExecuteNonQuery();

					command4 = new SqlCommand(@"UPDATE TDBINFO SET DBASE_ID = @ID", m_Connection);
					// A fresh GUID gives each installed copy its own DBASE_ID instead of the one
					// stored in the backup.
					command4.Parameters.AddWithValue("@id", Guid.NewGuid());
					command4.ExecuteNonQuery();
				}
				catch
				{
				}

				// Each Move step takes its matching files out of the temp folder. MoveWavesFiles
				// reads waves.zip, which is still in the temp folder at this point; files that no
				// step matches are removed in the finally block.
				MoveTrendFile(unpackedFiles);
				MoveStopWaysFile(unpackedFiles);
				MoveWavesFiles(unpackedFiles);
				MoveAPFFile(unpackedFiles);
				MoveBumpFile(unpackedFiles);
				MoveJournalFile(unpackedFiles);
			}
			catch (Exception exception)
			{
				// Any failure, including one from a Move step, is rewrapped with the restore-error
				// reason, and the temp files are still deleted below.
				VDException vdException = new VDException(exception);

				vdException.Reason = ResourceLoaderStr.GetString("OpRestoreDBErrorRestoreSQLBackup");

				throw vdException;
			}
			finally
			{
				if (dataReader != null)
				{
					dataReader.Close();
					dataReader.Dispose();
				}

				// Every listed path is deleted; files already moved no longer exist at these
				// paths, and errors are ignored.
				foreach (string fileName in unpackedFiles)
				{
					try
					{
						File.Delete(fileName);
					}
					catch
					{
					}
				}

				if (command4 != null)
					command4.Dispose();

				if (command3 != null)
					command3.Dispose();

				if (command2 != null)
					command2.Dispose();

				if (command != null)
					command.Dispose();
			}
		}

		/// <summary>
		/// Logs the failure, if any, to the VDEServer event log, then removes DemoDBPath so a later
		/// call skips the install, and rewrites DemoDBError.
		/// </summary>
		private static void ExecuteFinalActions(Exception exception)
		{
			// Log exception information.

			IVDEventLog log = VDEventLogsProvider.EventLogs.OpenLog("VDEServer");
			if (exception != null)
			{
				string exceptionString1 = exception.StackTrace;

				// Each inner trace is prepended, so for A wrapping B wrapping C the text holds C's
				// trace, then B's, then A's. Inner exceptions with an empty trace are skipped.
				for (Exception e = exception.InnerException; e != null; e = e.InnerException)
				{
					if (!string.IsNullOrEmpty(e.StackTrace))
						exceptionString1 = string.Format("Inner exception stack trace --->\n{0}\nEnd of inner exception stack trace.\n{1}", e.StackTrace, exceptionString1);
				}

				VDEventLogRecord record = new VDEventLogRecord(DateTime.Now, "", "DemoDBInstaller", MessageType.FatalError,
					-1, exception.Source, exception.Message, "", "", exceptionString1);

				log.Write(record);
			}

			// Update registry.

			RegistryKey registry = Registry.LocalMachine.OpenSubKey(RegistryRoot + @"\Setup", true);
			if (registry == null)
				return;

			// Passing false keeps DeleteValue from throwing when the value is absent.
			registry.DeleteValue("DemoDBPath", false);

			registry.DeleteValue("DemoDBError", false);

			if (exception != null)
			{
				registry.SetValue("DemoDBError", exception.Message);
			}

			registry.Close();
		}

		/// <summary>
		/// Extracts only entries with the listed extensions, flat into the temp folder, because
		/// directory parts of entry names are dropped. Any failure is rethrown as a fatal unpack
		/// error.
		/// </summary>
		private static void UnpackTempFile(ICollection<string> unpackedFiles)
		{
			try
			{
				using (ZipInputStream zipInStream = new ZipInputStream(File.OpenRead(m_DemoDBFileName)))
				{
					ZipEntry entry;

					while ((entry = zipInStream.GetNextEntry()) != null)
					{
						if (Path.GetExtension(entry.Name).ToLower() == ".bak" ||
							Path.GetExtension(entry.Name).ToLower() == ".tnd" ||
							Path.GetExtension(entry.Name).ToLower() == ".stp" ||
							Path.GetExtension(entry.Name).ToLower() == ".apfdata" ||
							Path.GetExtension(entry.Name).ToLower() == ".bumpdata" ||
							Path.GetExtension(entry.Name).ToLower() == ".xml" ||
							Path.GetExtension(entry.Name).ToLower() == ".zip" ||
							Path.GetExtension(entry.Name).ToLower() == ".log")
						{
							string outFileName = Path.GetTempPath() + @"\" + Path.GetFileName(entry.Name);

							// A file of the same name left in the temp folder is removed first.
							File.Delete(outFileName);

							using (FileStream streamWriter = File.Create(outFileName))
							{
								byte[] buffer = new byte[65535];

								int size;
								// ZipInputStream.Read returns only the bytes of the current entry
								// and returns 0 at that entry's end.
								while ((size = zipInStream.Read(buffer, 0, buffer.Length)) > 0)
								{
									streamWriter.Write(buffer, 0, size);
								}
							}

							unpackedFiles.Add(outFileName);
						}
					}
				}
			}
			catch (Exception exception)
			{
				VDException vdException =
					new VDException(exception, ResourceLoaderStr.GetString("OpRestoreDBName"),
					MessageType.FatalError, -1, "DemoDBInstaller", ResourceLoaderStr.GetString("OpRestoreDBErrorUnpackArchiveMessage"),
					ResourceLoaderStr.GetString("OpRestoreDBErrorUnpackArchiveReason"),
					ResourceLoaderStr.GetString("OpRestoreDBErrorUnpackArchiveRecomendation"), ReportType.SingleReport, DetailType.Full);

				throw vdException;
			}
		}

		/// <summary>
		/// Moves unpacked trend file to VDESrv
		/// </summary>
		/// <param name="unpackedFiles">Path to unpacked files</param>
		private static void MoveTrendFile(IEnumerable<string> unpackedFiles)
		{
			// The trailing separator matters because the file name is appended by plain
			// concatenation.
			string outFilePath = CommonConstants.DBCatalog + @"\DemoDB\Trends\";

			foreach (string fileName in unpackedFiles)
			{
				if (Path.GetExtension(fileName).ToLower() != ".tnd")
					continue;

				if (!Directory.Exists(outFilePath))
					Directory.CreateDirectory(outFilePath);

				string outFileName = outFilePath + Path.GetFileName(fileName);
				File.Delete(outFileName);
				File.Move(fileName, outFileName);
			}
		}

		/// <summary>
		/// Moves unpacked stopways file to VDESrv
		/// </summary>
		/// <param name="unpackedFiles">Path to unpacked files</param>
		private static void MoveStopWaysFile(IEnumerable<string> unpackedFiles)
		{
			string outFilePath = CommonConstants.DBCatalog + @"\DemoDB\BlackBox\";

			foreach (string fileName in unpackedFiles)
			{
				if (Path.GetExtension(fileName).ToLower() != ".stp")
					continue;

				if (!Directory.Exists(outFilePath))
					Directory.CreateDirectory(outFilePath);

				// .stp files are stored with the .tnd extension; for example run1.stp becomes
				// DemoDB\BlackBox\run1.tnd.
				string outFileName = outFilePath + Path.ChangeExtension(Path.GetFileName(fileName), ".tnd");
				File.Delete(outFileName);
				File.Move(fileName, outFileName);
			}
		}

		/// <summary>
		/// Moves unpacked APF file to VDESrv
		/// </summary>
		/// <param name="unpackedFiles">Path to unpacked files</param>
		private static void MoveAPFFile(IEnumerable<string> unpackedFiles)
		{
			string outFilePath = CommonConstants.DBCatalog + @"\DemoDB\DeviceAPF\";

			foreach (string fileName in unpackedFiles)
			{
				if (Path.GetExtension(fileName).ToLower() != ".apfdata")
					continue;

				if (!Directory.Exists(outFilePath))
					Directory.CreateDirectory(outFilePath);

				// Example: pump.apfdata becomes DemoDB\DeviceAPF\pump.dat.
				string outFileName = outFilePath + Path.ChangeExtension(Path.GetFileName(fileName), ".dat");
				File.Delete(outFileName);
				File.Move(fileName, outFileName);
			}
		}

		/// <summary>
		/// Moves unpacked bump file to VDESrv
		/// </summary>
		/// <param name="unpackedFiles">Path to unpacked files</param>
		private static void MoveBumpFile(IEnumerable<string> unpackedFiles)
		{
			string outFilePath = CommonConstants.DBCatalog + @"\DemoDB\BumpTest\";

			foreach (string fileName in unpackedFiles)
			{
				if (Path.GetExtension(fileName).ToLower() != ".bumpdata")
					continue;

				if (!Directory.Exists(outFilePath))
					Directory.CreateDirectory(outFilePath);

				// Example: test.bumpdata becomes DemoDB\BumpTest\test.dat.
				string outFileName = outFilePath + Path.ChangeExtension(Path.GetFileName(fileName), ".dat");
				File.Delete(outFileName);
				File.Move(fileName, outFileName);
			}
		}

		/// <summary>
		/// Moves unpacked waves files to VDESrv
		/// </summary>
		/// <param name="unpackedFiles">Path to unpacked files</param>
		private static void MoveWavesFiles(IEnumerable<string> unpackedFiles)
		{
			// Finds the temp file named waves.zip, ignoring case, and extracts all of its entries
			// next to it. Entries whose names split into four parts on underscores are then moved
			// into nested folders under DemoDB\Waves.
			string wavesFilePath = string.Empty;

			foreach (string fileName in unpackedFiles)
			{
				if (Path.GetFileName(fileName).ToLower() != "waves.zip")
					continue;

				wavesFilePath = fileName;

				break;
			}

			if (string.IsNullOrEmpty(wavesFilePath))
				return;

			List<string> unpackedWavesFiles = new List<string>();

			try
			{
				using (ZipInputStream zipInStream = new ZipInputStream(File.OpenRead(wavesFilePath)))
				{
					ZipEntry entry;

					while ((entry = zipInStream.GetNextEntry()) != null)
					{
						string outFileName = Path.GetDirectoryName(wavesFilePath) + @"\" + Path.GetFileName(entry.Name);

						unpackedWavesFiles.Add(outFileName);

						using (FileStream streamWriter = File.Create(outFileName))
						{
							byte[] buffer = new byte[65535];

							int size;
							while ((size = zipInStream.Read(buffer, 0, buffer.Length)) > 0)
								streamWriter.Write(buffer, 0, size);
						}
					}
				}

				string outFilePath = string.Format(@"{0}\{1}\{2}", CommonConstants.DBCatalog, m_DemoDBName, @"\Waves\");

				foreach (string inFileName in unpackedWavesFiles)
				{
					// Example: A_B_C_D.wav goes to Waves\A\B\C\D.wav. Names with any other number
					// of underscores stay where they are and are deleted in the finally block.
					string[] parts = Path.GetFileName(inFileName).Split(new[] { '_' });

					if (parts.Length != 4)
						continue;

					string outFileFullName = string.Format(@"{0}\{1}\{2}\{3}\{4}", outFilePath,
						parts[0], parts[1], parts[2], parts[3]);

					Directory.CreateDirectory(Path.GetDirectoryName(outFileFullName));

					File.Move(inFileName, outFileFullName);
				}
			}
			finally
			{
				// Moved files are already gone, and errors are ignored. waves.zip itself is
				// deleted by RestoreDemoDB's finally block.
				foreach (string fileName in unpackedWavesFiles)
				{
					try
					{
						File.Delete(fileName);
					}
					catch
					{
					}
				}
			}
		}

		/// <summary>
		/// Moves unpacked journal file to VDESrv
		/// </summary>
		/// <param name="unpackedFiles">Path to unpacked files</param>
		private static void MoveJournalFile(IEnumerable<string> unpackedFiles)
		{
			foreach (string fileName in unpackedFiles)
			{
				// journal.log, in any case, is installed as DemoDB.xml in the log folder, the same
				// file that DeleteOldDemoDB removes on the next install.
				if (Path.GetFileName(fileName.ToLower()) != "journal.log")
					continue;

				if (!Directory.Exists(CommonConstants.LogDirectory))
					Directory.CreateDirectory(CommonConstants.LogDirectory);

				File.Move(fileName, CommonConstants.LogDirectory + @"\DemoDB.xml");
			}
		}

		#endregion

		#region State variables

		/// <summary>
		/// The archive path set by GetDemoDBFileName; empty means nothing to install.
		/// </summary>
		private static string m_DemoDBFileName = string.Empty;

		/// <summary>
		/// The connection shared by the SQL steps; it starts on master and is switched to DemoDB
		/// after the restore.
		/// </summary>
		private static SqlConnection m_Connection;

		#endregion

		#region Constant message strings

		/// <summary>
		/// Used as the database name, folder name, event log name and scheduler task key.
		/// </summary>
		private const string m_DemoDBName = "DemoDB";

		#endregion

		#region Constant SQL strings

		/// <summary>
		/// Returns 0 or 1, because database names are unique in sys.databases.
		/// </summary>
		private const string m_QueryCheckDataBaseExists =
			@"
            SELECT COUNT(NAME) AS DB_EXISTS
            FROM SYS.DATABASES
            WHERE NAME = @DB_NAME";

		private const string m_QueryDropDataBase = "DROP DATABASE [{0}]";

		private const string m_GetBackupPartsSQLtemplate = @"RESTORE FILELISTONLY FROM DISK = @BACKUP_PATH";

		/// <summary>
		/// The string argument is inserted as-is; the data and log targets are passed as
		/// parameters.
		/// </summary>
		private const string m_RestoreSQLTemplate =
@"RESTORE DATABASE [{0:G}]
	        FROM DISK = @BACKUP_PATH
	        WITH MOVE @DATA_LOGICAL_NAME TO 
                    @DATA_FILE_PATH, 
                MOVE @LOG_LOGICAL_NAME 
                TO @LOG_FILE_PATH";

		/// <summary>
		/// Makes the login named in the query the owner of the current database, which is DemoDB
		/// after ChangeDatabase.
		/// </summary>
		private const string m_ChangeDBOwner = @"EXEC dbo.sp_changedbowner @loginame = N'Admin', @map = false";

		#endregion
	}
}
