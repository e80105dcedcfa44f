using System;
using System.IO;
using System.Data.SqlClient;

namespace Zenledor.VDEOldDatabaseImport
{
	/// Класс, выполняет восстановление старой базы данных
	/// из резервной копии на указанный SQL SERVER,
	/// также обеспечивает удаление базы данных,
	/// если это требуется
	class DbRestorer : OperationProgress
	{
		/// Шаблон выполнения SQL-команд по восстановлению
		///базы данных из резервной копии
		protected const string m_GetBackupPartsSQLtemplate =
			   @"RESTORE FILELISTONLY FROM DISK = '{0:G}'";

		/// <summary>
		/// {0} is the database name, {1} the backup file, {2} the target folder, and {3} and {4}
		/// the logical names of the data and log files. The files become folder\name.mdf and
		/// folder\name_LOG.ldf.
		/// </summary>
		protected const string m_RestoreSQLTemplate = 
			@"RESTORE DATABASE [{0:G}]
	        FROM DISK = '{1:G}'
	        WITH MOVE '{3:G}' TO 
                    '{2:G}\{0:G}.mdf', 
                MOVE '{4:G}' 
                TO '{2:G}\{0:G}_LOG.ldf'";

		/// Восстановить базу данных из резервной копии с именем dbBackupFilename(полный путь)
		/// расположив ее в папке dbRestoreTargetDir, используя подключение sqlConnection.
		/// Имя базы генерируется случайным образом. Возвращаем имя, используемое для базы.
		public string Restore(string dbBackupFilename, string dbRestoreTargetDir, SqlConnection sqlConnection, ProgressInterval percentInterval)
		{
			base.InitProgress(percentInterval);

			base.InitRelativeProgress(percentInterval.Interval / 100f);

			// формируем новое имя Базы данных
			String dbName = "VDETemp_" + System.Guid.NewGuid().ToString().Replace('-','_');
			
			SqlCommand command = null;
            SqlCommand sqlCmd = null;
            SqlDataReader dataReader = null;

			try
			{
				// пытаемся создать папку для восстановления базы, 
				// если она была - ничогй не происходит, это нестрашно.
				Directory.CreateDirectory(dbRestoreTargetDir);

				// определяем имя базы используемое старой базой данных
				string dbLogicalName = "", dbLogLogicalName = "";

				command = new SqlCommand(
					string.Format(m_GetBackupPartsSQLtemplate, EscapeSqlLiteral(dbBackupFilename)), 
					sqlConnection);
				
				dataReader = command.ExecuteReader();

				if ( dataReader != null )
				{
					try
					{
						while(dataReader.Read())
						{
							// FILELISTONLY returns one row per file: D is a data file, L a log
							// file. If there are several of one type, the last one read wins.
							if (dataReader["Type"].ToString() == "D")
							{
								dbLogicalName = dataReader["logicalName"].ToString();
							}

							if (dataReader["Type"].ToString() == "L")
							{
								dbLogLogicalName = dataReader["logicalName"].ToString();
							}
						}
					}
					finally
					{
						dataReader.Close();
					}
				}

				// восстанавливаем базу с найденными логическими именами,
				// создав таковую в каталоге dbRestoreTargetDir
				string sqlCmdStr = string.Format(
					m_RestoreSQLTemplate, 
					dbName, EscapeSqlLiteral(dbBackupFilename), EscapeSqlLiteral(dbRestoreTargetDir), 
					EscapeSqlLiteral(dbLogicalName), EscapeSqlLiteral(dbLogLogicalName));

				// dbName goes into the brackets unescaped; it holds only the prefix, hex digits
				// and underscores.
				sqlCmd = new SqlCommand(sqlCmdStr, sqlConnection);
                
				sqlCmd.CommandTimeout = 0;
                
				sqlCmd.ExecuteNonQuery();
			}
			finally
			{
				if ( dataReader != null )
				{
					dataReader.Close();
					dataReader.Dispose();
				}

				if (sqlCmd != null)
					sqlCmd.Dispose();

				if (command != null)
					command.Dispose();

			}

			FinalizeProgress();

			return dbName;
		}

		public void RemoveDB(string dbName, SqlConnection sqlConnection, ProgressInterval percentInterval)
		{
			base.InitProgress(percentInterval);

			SqlCommand sqlCommand = null;
			try
			{
				sqlCommand	= sqlConnection.CreateCommand();
                
				// A database cannot be dropped while the connection is using it, so the connection
				// switches to master first.
				sqlConnection.ChangeDatabase("master");
				
				// Doubling ']' keeps the name inside the bracketed identifier.
				sqlCommand.CommandText	= "DROP DATABASE [" + (dbName == null ? null : dbName.Replace("]", "]]")) + "]";
				
				sqlCommand.ExecuteNonQuery();
			}
			finally
			{
				if ( sqlCommand != null )
					sqlCommand.Dispose();
			}

			base.FinalizeProgress();
		}

		// экранирование апострофов для подстановки в строковый литерал SQL
		private static string EscapeSqlLiteral(string value)
		{
			// Doubling apostrophes keeps the value inside a quoted SQL string; null passes through
			// unchanged.
			return value == null ? null : value.Replace("'", "''");
		}
	}
}
