/*
 * Wraps a rolling bearing database behind one DbHelper that holds a single connection, and offers
 * reading, importing, exporting and deleting of bearing records as well as factories for the
 * search and manager forms. Most operations first set DbHelper.CurrentSource to User or Preset,
 * then open the connection if it is closed, then compare the stored structure version with
 * DatabaseStructureVersion. The import methods read a zip file and run their writes inside one
 * helper transaction, which is rolled back on failure. Errors inside the operations are mostly
 * rethrown as RBException with a localized message and the original exception as inner exception.
 */
using System;
using System.Data;
using System.Data.Common;
using Zenledor.DomainObjects;
using System.Windows.Forms;
using System.Data.SqlClient;

namespace Zenledor.RBDatabaseProcessor
{
	/// <summary>
	/// Общедоступный интерфейс для работы с базой подшипников качения.
	/// </summary>
	public class RBDatabaseProcessor : IDisposable
	{
		/// <summary>
		/// Holds the provider factory, the one connection every operation uses, the current
		/// transaction and the current data source; the viewers built by the form factories get
		/// this same instance.
		/// </summary>
		private DbHelper m_DbHelper;

		/// <summary>
		/// Конструктор класса.
		/// </summary>
		/// <param name="dbProviderFactory"></param>
		/// <param name="connectionString"></param>
		public RBDatabaseProcessor(DbProviderFactory dbProviderFactory, string connectionString)
		{
			// The connection is only created and configured here, not opened; the operations that
			// call OpenDatabase open it when they need it.
			DbConnection dbConnection = dbProviderFactory.CreateConnection();
			dbConnection.ConnectionString = connectionString;
			m_DbHelper = new DbHelper(dbProviderFactory, dbConnection);
		}

		/// <summary>
		/// Closes the connection if it is open and, for SQL Server connections, clears its pool;
		/// any exception along the way is caught and discarded, so Dispose itself never throws.
		/// </summary>
		public void Dispose()
		{
			try
			{
				if(m_DbHelper.Connection.State == ConnectionState.Open)
				{
					m_DbHelper.Connection.Close();
				}

				SqlConnection conn = m_DbHelper.Connection as SqlConnection;
				if(conn != null)
				{
					SqlConnection.ClearPool(conn);
				}
			}
			catch(Exception)
			{	
			}
		}

		/// <summary>
		/// Текущая версия структуры базы данных.
		/// </summary>
		public static int DatabaseStructureVersion{get{return 1;}}

		/// <summary>
		/// Версия данных базы данных (для пресетов).
		/// </summary>
        public int DatabasePresetDataVersion
        {
            // This getter does not call OpenDatabase; read errors are wrapped in RBException.
            get
            {
                try
                {
                    return m_DbHelper.GetDatabasePresetDataVersion();
                }
                catch(Exception ex)
                {
                    throw new RBException(ResourceLoaderStr.GetString("ErrorAtReadDatabase"), ex);
                }
            }
        }

		/// <summary>
		/// Версия данных базы данных (для пользовательских данных).
		/// </summary>
		public int DatabaseUserDataVersion
		{
			get
			{
				try
				{
					return m_DbHelper.GetDatabaseUserDataVersion();
				}
				catch(Exception ex)
				{
					throw new RBException(ResourceLoaderStr.GetString("ErrorAtReadDatabase"), ex);
				}
			}
		}

		/// <summary>
		/// Обновляет записи свойства подшипников согласно соответствующим записям базы данных.
		/// </summary>
		/// <param name="records">Массив записей, которые нужно обновить. Пустые (нулевые) записи игнорируются.</param>
		public void UpdateRollingBearingProperties(RollingBearingRecord[] records)
		{
			// A null array does nothing; null elements are skipped below and stay null.
			if(records == null) return;

			// Unlike most operations, this one neither sets CurrentSource nor calls OpenDatabase
			// before the version check.
			CheckDbStructureVersion();

			try
			{
				// One adapter and one select-by-id command serve every record; only the
				// ROLLING_BEARING_ID parameter changes from one iteration to the next.
				DbDataAdapter dbDataAdapter = m_DbHelper.ProviderFactory.CreateDataAdapter();
				dbDataAdapter.SelectCommand = m_DbHelper.CreateSelectByIdRollingBearingCommand();

				DataTable tableBearings = new DataTable();

				for(int i=0; i<records.Length; ++i)
				{
					if(records[i] == null) continue;

					// The identifier comes from casting Properties to Description; a Properties
					// value of any other type throws InvalidCastException, which is wrapped below.
					dbDataAdapter.SelectCommand.Parameters["ROLLING_BEARING_ID"].Value = ((Description)records[i].Properties).Identifier;
					// Fill appends rows, so without Clear the second record would still see the
					// first record's row at Rows[0].
					tableBearings.Clear();
					dbDataAdapter.Fill(tableBearings);

					DataRow rowBearing = null;
					if(tableBearings.Rows.Count > 0)
					{
						rowBearing = tableBearings.Rows[0];
					}

					// The element is replaced with a new object built from the row; if no row
					// matched, ConvertToRBProps is passed null.
					records[i] = DbDataConverter.ConvertToRBProps(rowBearing);
				}
			}
			catch(Exception ex)
			{
				throw new RBException(ResourceLoaderStr.GetString("ErrorAtBearingsUpdate"), ex);
			}
		}

		/// <summary>
		/// Создает форму поиска.
		/// </summary>
		/// <returns></returns>
		public FormSearch CreateSearchForm(IRBEvents events)
		{
			// The search form works on user data, so the source is set before the connection is
			// opened and checked.
			m_DbHelper.CurrentSource = DbDataSource.User;

			OpenDatabase();
			CheckDbStructureVersion();

			// The viewer shares m_DbHelper, so the form uses the same open connection and the
			// source set above.
			return new FormSearch(new RBDatabaseViewer(m_DbHelper, events));
		}

		/// <summary>
		/// Создает форму управления.
		/// </summary>
		internal Form CreateManagerForm(IRBEvents events)
		{
			// The manager form works on preset data.
			m_DbHelper.CurrentSource = DbDataSource.Preset;

			OpenDatabase();
			CheckDbStructureVersion();

			return new FormManager(new RBDatabaseViewer(m_DbHelper, events));
		}
		
		/// <summary>
		/// Импорттирует пресеты базы данных.
		/// </summary>
		/// <param name="fileName"></param>
		public void ImportDbPreset(string fileName)
		{
			m_DbHelper.CurrentSource = DbDataSource.Preset;

			// This path relies on SqlClient: the bulk copy below is built on this connection, and
			// the transaction is cast to SqlTransaction.
			SqlConnection conn = m_DbHelper.Connection as SqlConnection;
			OpenDatabase();

			SqlTransaction transaction = null;
			ZipReader zipReader = null;
			Exception exception = null;
			try
			{
				zipReader = new ZipReader(fileName);
				BinaryFileSerializer serializer = new BinaryFileSerializer(m_DbHelper, zipReader.GetStream());

				transaction = m_DbHelper.BeginTransaction() as SqlTransaction;
				// The structure check runs only after the tables are created, because on an empty
				// database the version table does not exist until CreateTables adds it.
				CreateDbTablesStructure(transaction);
				//После создания таблиц - необходимо проследить верная ли структура
				CheckDbStructureVersion();

				// Clears bearings, types and manufacturers, preset and user rows alike, inside the
				// same transaction.
				ClearDbData(transaction);

				// CheckConstraints makes the copy enforce the table constraints, and passing the
				// transaction lets the rollback undo the deletes and the copied rows together.
				SqlBulkCopy bc = new SqlBulkCopy(conn, SqlBulkCopyOptions.CheckConstraints, transaction);
				// The timeout is in seconds: 300 s, or five minutes, against the SqlBulkCopy
				// default of 30 s.
				bc.BulkCopyTimeout = 300;

				//Чтение в базу данных
				serializer.ReadToDb(bc);

				m_DbHelper.TransactionCommit();
			}
			catch(Exception ex)
			{
				// The exception is kept instead of thrown, so that the zip reader is disposed on
				// both paths before the RBException is raised.
				exception = ex;
				m_DbHelper.TransactionRollback();
			}

			if(zipReader != null) zipReader.Dispose();

			if(exception != null) throw new RBException(ResourceLoaderStr.GetString("ErrorAtImportDbPreset"), exception);
		}

		/// <summary>
		/// Импорттирует пользовательские данные базы данных.
		/// </summary>
		/// <param name="fileName"></param>
		public void ImportDbUserFile(string fileName)
		{
			m_DbHelper.CurrentSource = DbDataSource.User;

			OpenDatabase();
			// Unlike the preset import, the tables must already exist, so the check runs before
			// the file is read.
			CheckDbStructureVersion();				

			ZipReader zipReader = null;
			Exception exception = null;
			try
			{
				zipReader = new ZipReader(fileName);
				BinaryFileSerializer serializer = new BinaryFileSerializer(m_DbHelper, zipReader.GetStream());
				// The whole file is read into memory before BeginTransaction and the delete run.
				DbBinaryData dataBinary = serializer.ReadToMemory();

				m_DbHelper.BeginTransaction();
					
				// Deletes only bearings whose SOURCE is User; preset bearings, types and
				// manufacturers stay.
				ClearDbUserData(m_DbHelper.Transaction);

				//Импортирование данных в таблицы
				DbImportData importData = new DbImportData(m_DbHelper);
				importData.Import(dataBinary, null, false);

				m_DbHelper.TransactionCommit();
			}
			catch(Exception ex)
			{
				exception = ex;
				m_DbHelper.TransactionRollback();
			}

			if(zipReader != null) zipReader.Dispose();
			if(exception != null) throw new RBException(ResourceLoaderStr.GetString("ErrorAtImportDbUser"), exception);
		}

		/// <summary>
		/// Возвращает количество записей об подшипниках (равно количеству пользовательских подшипников).
		/// </summary>
		/// <returns></returns>
		public int GetRollingBearingCount()
		{
			m_DbHelper.CurrentSource = DbDataSource.User;

			OpenDatabase();
			CheckDbStructureVersion();

			try
			{
				return m_DbHelper.GetRollingBearingCount(DbDataSource.User);
			}
			catch(Exception ex)
			{
				throw new RBException(ResourceLoaderStr.GetString("ErrorAtReadDatabase"), ex);
			}
		}


		/// <summary>
		/// Экспортирует пользовательские данные.
		/// </summary>
		/// <param name="fileName"></param>
		public void ExportDbUserFile(string fileName)
		{
			m_DbHelper.CurrentSource = DbDataSource.User;

			OpenDatabase();
			CheckDbStructureVersion();

			DataTable table = new DataTable();
			// This select runs outside the try block, so its errors reach the caller without
			// RBException wrapping.
			m_DbHelper.SelectRollingBearings(table, "TROLLING_BEARINGS.SOURCE="+DbDataSource.User.ToString(), true);

			ZipWriter zipWriter = null;
			Exception exception = null;

			try
			{
				zipWriter = new ZipWriter(fileName);
				BinaryFileSerializer serializer = new BinaryFileSerializer(m_DbHelper, zipWriter.GetStream());
				// Writes manufacturers, types and the user bearing table into the zip stream.
				serializer.WriteFromDb(m_DbHelper.GetRBManufacturers(),  m_DbHelper.GetRBTypes(null),  table);
			}
			catch(Exception ex)
			{
				exception = ex;
			}

			// Disposing the writer happens on both the success and the failure path, before any
			// RBException is thrown.
			if(zipWriter != null) zipWriter.Dispose();
			if(exception != null) throw new RBException(ResourceLoaderStr.GetString("ErrorAtExportDbUser"), exception);
		}

		/// <summary>
		/// Удаляет все пользовательские записи.
		/// </summary>
		public void DeleteUserRollingBearing()
		{
			m_DbHelper.CurrentSource = DbDataSource.User;

			OpenDatabase();
			CheckDbStructureVersion();
			try
			{
				m_DbHelper.DeleteRollingBearingBySource(DbDataSource.User);
			}
			catch(Exception ex)
			{
				throw new RBException(ResourceLoaderStr.GetString("ErrorAtDeleteDbUser"), ex);
			}
		}

		/// <summary>
		/// Создает структуру базы данных.
		/// </summary>
		internal void CreateDbStructure()
		{
			m_DbHelper.CurrentSource = DbDataSource.Preset;

			OpenDatabase();

			try
			{
				// Creating the tables and checking the version share one transaction; on failure
				// it is rolled back and the same exception is rethrown without wrapping.
				m_DbHelper.BeginTransaction();
				CreateDbTablesStructure(m_DbHelper.Transaction);
				CheckDbStructureVersion();
				m_DbHelper.TransactionCommit();
			}
			catch(Exception ex)
			{
				m_DbHelper.TransactionRollback();
				throw ex;
			}
		}

		#region Creating Db structure methods
		/// <summary>
		/// Создает структуру таблиц базы данных.
		/// </summary>
		/// <param name="dbTransaction"></param>
		private void CreateDbTablesStructure(DbTransaction dbTransaction)
		{
			// The command is tied to the transaction's connection and to the transaction;
			// SqlClient refuses commands on a connection with a pending transaction unless they
			// are enlisted in it.
			DbCommand dbCommand = dbTransaction.Connection.CreateCommand();
			dbCommand.Transaction = dbTransaction;

			CreateTables(dbCommand);
		}

		/// <summary>
		/// Очищает данные базы данных.
		/// </summary>
		/// <param name="dbTransaction"></param>
		private void ClearDbData(DbTransaction dbTransaction)
		{
			DbCommand dbCommand = dbTransaction.Connection.CreateCommand();
			dbCommand.Transaction = dbTransaction;
			
			// Bearings are deleted first, then types, then manufacturers, so no row is removed
			// while another row still references it by foreign key.
			dbCommand.CommandText = 
				"\r\nDELETE FROM TROLLING_BEARINGS" +
				"\r\nDELETE FROM TROLLING_BEARING_TYPES" + 
				"\r\nDELETE FROM TROLLING_BEARING_MANUFACTURERS";

			dbCommand.ExecuteNonQuery();
		}

		private void ClearDbUserData(DbTransaction dbTransaction)
		{
			DbCommand dbCommand = dbTransaction.Connection.CreateCommand();
			dbCommand.Transaction = dbTransaction;

			dbCommand.CommandText =
				string.Format("DELETE FROM TROLLING_BEARINGS WHERE SOURCE={0}",
				DbDataSource.User);

			dbCommand.ExecuteNonQuery();
		}

		/// <summary>
		/// Проверяет существует ли таблица.
		/// </summary>
		/// <param name="tableName"></param>
		/// <returns></returns>
		private static bool TableExist(DbCommand command, string tableName)
		{
			// ExecuteScalar returns null when no row matches; any error counts as the table not
			// existing.
			command.CommandText = "SELECT TABLE_NAME"+
				"\r\nFROM information_schema.tables"+
				"\r\nWHERE  (TABLE_NAME = @TableName)";

			DbParameter parameter = command.CreateParameter();
			parameter.ParameterName = "@TableName";
			parameter.Value = tableName;
			command.Parameters.Add(parameter);

			bool result = false;
			try
			{
				object obj = command.ExecuteScalar();

				if(obj != null) result = obj.ToString() == tableName;
			}
			catch(Exception)
			{
			}

			// The parameter is removed because CreateTables reuses this command for the following
			// CREATE and INSERT statements.
			command.Parameters.Clear();
			
			return result;
		}

		/// <summary>
		/// Создает все таблицы.
		/// </summary>
		/// <param name="command"></param>
		private static void CreateTables(DbCommand command)
		{
			//
			// Информации о базе данных
			//
			if(!TableExist(command, "DATABASE_VERSION_INFO"))
			{
				// The version table is created and seeded in one step: the structure version from
				// DatabaseStructureVersion (1), and preset and user data versions of 0. If the
				// table already exists, its rows are left as they are.
				command.CommandText = 
					"CREATE TABLE DATABASE_VERSION_INFO("+
					"\r\nNAME nvarchar (128) NOT NULL,"+
					"\r\nVALUE nvarchar (128) NOT NULL,"+
					"\r\nCONSTRAINT PK_DATABASE_VERSION_INFO PRIMARY KEY (NAME)"+
					"\r\n)";

				command.ExecuteNonQuery();

				command.CommandText = string.Format(
					"INSERT INTO DATABASE_VERSION_INFO VALUES ('STRUCTURE_VERSION', '{0}')", 
					DatabaseStructureVersion);
				command.ExecuteNonQuery();

				command.CommandText = 
					"INSERT INTO DATABASE_VERSION_INFO VALUES ('PRESET_DATA_VERSION', '0')";
				command.ExecuteNonQuery();
				
				command.CommandText = 
					"INSERT INTO DATABASE_VERSION_INFO VALUES ('USER_DATA_VERSION', '0')";
				command.ExecuteNonQuery();
			}

			//
			//Производители подшипников качения
			//
			if(!TableExist(command, "TROLLING_BEARING_MANUFACTURERS"))
			{
				// Manufacturers are created before types and bearings because both of those tables
				// reference it by foreign key.
				command.CommandText = 
					"CREATE TABLE TROLLING_BEARING_MANUFACTURERS("+
					"\r\nMANUFACTURER_ID int NOT NULL,"+
					"\r\nMANUFACTURER_NAME nvarchar(128) NOT NULL,"+
					"\r\nCONSTRAINT PK_TROLLING_BEARING_MANUFACTURERS"+
					" PRIMARY KEY (MANUFACTURER_ID)"+
					"\r\n)";
				command.ExecuteNonQuery();
			}

			//
			//Типы подшипников качения
			//
			if(!TableExist(command, "TROLLING_BEARING_TYPES"))
			{
				command.CommandText = 
					"CREATE TABLE TROLLING_BEARING_TYPES("+
					"\r\nROLLING_BEARING_TYPE_ID int NOT NULL,"+
					"\r\nMANUFACTURER_ID int NOT NULL,"+
					"\r\nROLLING_BEARING_TYPE_NAME nvarchar(128) NOT NULL,"+
					"\r\nCONSTRAINT PK_TROLLING_BEARING_TYPES"+
					" PRIMARY KEY (ROLLING_BEARING_TYPE_ID),"+
					"\r\nCONSTRAINT UK_TROLLING_BEARING_TYPES"+
					" UNIQUE (MANUFACTURER_ID, ROLLING_BEARING_TYPE_NAME), "+
					"\r\nCONSTRAINT FK_TROLLING_BEARING_TYPES"+
					" FOREIGN KEY (MANUFACTURER_ID) REFERENCES "+
					"TROLLING_BEARING_MANUFACTURERS (MANUFACTURER_ID)"+
					"\r\n)";
				command.ExecuteNonQuery();
			}


			//
			//Подшипники качения
			//				
			if(!TableExist(command, "TROLLING_BEARINGS"))
			{
				// The unique key covers NAME, MANUFACTURER_ID and SOURCE, so one bearing name can
				// exist once as a preset row and once as a user row for the same manufacturer.
				command.CommandText = 
					"CREATE TABLE TROLLING_BEARINGS("+
					"\r\nROLLING_BEARING_ID uniqueidentifier NOT NULL,"+
					"\r\nNAME nvarchar(128) NOT NULL,"+
					"\r\nADDITIONAL_NAME nvarchar(128),"+
					"\r\nMANUFACTURER_ID int NOT NULL,"+
					"\r\nROLLING_BEARING_TYPE_ID int NOT NULL,"+
					"\r\nSOURCE int NOT NULL,"+
					"\r\nCOMMENT nvarchar(1024),"+
					"\r\nBPFI real NOT NULL,"+
					"\r\nBPFO real NOT NULL,"+
					"\r\nBSF real NOT NULL,"+
					"\r\nFTF real NOT NULL,"+
					"\r\nINNER_RING_DIAMETER real,"+
					"\r\nOUTER_RING_DIAMETER real,"+
					"\r\nCONTACT_ANGLE real,"+
					"\r\nROLLING_ELEMENTS_DIAMETER real,"+
					"\r\nROLLING_ELEMENTS_NUMBER int,"+
					"\r\nCONSTRAINT PK_TROLLING_BEARINGS"+
					" PRIMARY KEY (ROLLING_BEARING_ID), "+
					"\r\nCONSTRAINT UK_TROLLING_BEARINGS UNIQUE ("+
					"NAME, "+
					"MANUFACTURER_ID, "+
					"SOURCE), "+
					"\r\nCONSTRAINT FK_TROLLING_BEARINGS_1"+
					" FOREIGN KEY (MANUFACTURER_ID)"+
					" REFERENCES TROLLING_BEARING_MANUFACTURERS"+
					" (MANUFACTURER_ID),"+
					"\r\nCONSTRAINT FK_TROLLING_BEARINGS_2"+
					" FOREIGN KEY (ROLLING_BEARING_TYPE_ID)"+
					" REFERENCES TROLLING_BEARING_TYPES"+
					" (ROLLING_BEARING_TYPE_ID)"+
					"\r\n)";
				command.ExecuteNonQuery();
			}
		}
		#endregion

		#region Private methods
		/// <summary>
		/// Открывает базу данных.
		/// </summary>
		private void OpenDatabase()
		{
			try
			{
				// Only a Closed connection is opened; an already open connection is reused as it
				// is.
				if(m_DbHelper.Connection.State == ConnectionState.Closed) m_DbHelper.Connection.Open();
			}
			catch(Exception ex)
			{
				throw new RBException(ResourceLoaderStr.GetString("ErrorAtOpenDatabase"), ex);
			}
		}

		/// <summary>
		/// Проверяет версию структуры базы данных.
		/// </summary>
		private void CheckDbStructureVersion()
		{		
			try
			{
				// Any mismatch, higher or lower, throws; that RBException is caught below and
				// wrapped again in an ErrorAtReadDatabase RBException.
				if(m_DbHelper.GetDatabaseStructureVersion() != DatabaseStructureVersion)
					throw new RBException(ResourceLoaderStr.GetString("UnsupportedDbStructureVersionLower"));
			}
			catch(Exception ex)
			{
				throw new RBException(ResourceLoaderStr.GetString("ErrorAtReadDatabase"), ex);
			}
		}
		#endregion
	}
}
