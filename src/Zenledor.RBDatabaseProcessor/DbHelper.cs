/*
 * Reads and writes a bearing catalogue held in three tables (bearings, their manufacturers and
 * their types), plus named counters in DATABASE_VERSION_INFO, over a connection and provider
 * factory supplied by the caller. The constructor builds one DbDataAdapter whose insert, update
 * and delete commands bind parameters to DataRow columns by name. The single-record methods reuse
 * those same commands by setting parameter values directly. The whole-table path hands a DataTable
 * to the adapter instead. Nearly every query first takes the current m_DbTransaction, which
 * BeginTransaction, TransactionCommit and TransactionRollback share as a nesting counter.
 * CurrentSource picks which version counter GetDatabaseVersion, SetDatabaseVersion and
 * IncDatabaseVersion read and write.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Data;
using System.Data.OleDb;

namespace Zenledor.RBDatabaseProcessor
{
    /// <summary>
    /// Never opens or closes the connection it is given, so the connection must already be open
    /// before any query method runs.
    /// </summary>
    class DbHelper
    {
        #region Const

        /// <summary>
        /// Target value for the STRUCTURE_VERSION entry that GetDatabaseStructureVersion reads.
        /// </summary>
        public const int CurrentDatabaseStructureVersion = 1;

        public const int StrNameMaxLength = 128;
        public const int StrCommentMaxLength = 1024;

        /// <summary>
        /// Values stored in the SOURCE column. They also select the PRESET_DATA_VERSION or
        /// USER_DATA_VERSION counter in GetDatabaseVersion and SetDatabaseVersion.
        /// </summary>
        public const int RollingSourcePreset = 0;
        public const int RollingSourceUser = 1;

        #endregion
        #region field names

        /// <summary>
        /// Column names. CreateParameter uses each one as both the parameter name and the
        /// SourceColumn, so DataTable columns must carry exactly these names for adapter updates to
        /// find their values.
        /// </summary>
        public const string fn_MANUFACTURER_NAME = "MANUFACTURER_NAME";
        public const string fn_ROLLING_BEARING_TYPE_NAME = "ROLLING_BEARING_TYPE_NAME";

        public const string fn_ROLLING_BEARING_ID = "ROLLING_BEARING_ID";
        public const string fn_NAME = "NAME";
        public const string fn_ADDITIONAL_NAME = "ADDITIONAL_NAME";
        public const string fn_MANUFACTURER_ID = "MANUFACTURER_ID";
        public const string fn_ROLLING_BEARING_TYPE_ID = "ROLLING_BEARING_TYPE_ID";
        public const string fn_SOURCE = "SOURCE";
        public const string fn_COMMENT = "COMMENT";
        public const string fn_BPFI = "BPFI";
        public const string fn_BPFO = "BPFO";
        public const string fn_BSF = "BSF";
        public const string fn_FTF = "FTF";
        public const string fn_INNER_RING_DIAMETER = "INNER_RING_DIAMETER";
        public const string fn_OUTER_RING_DIAMETER = "OUTER_RING_DIAMETER";
        public const string fn_CONTACT_ANGLE = "CONTACT_ANGLE";
        public const string fn_ROLLING_ELEMENTS_DIAMETER = "ROLLING_ELEMENTS_DIAMETER";
        public const string fn_ROLLING_ELEMENTS_NUMBER = "ROLLING_ELEMENTS_NUMBER";
        #endregion

        #region Fields and properties

        // Main: DbProviderFactory, connection and transaction
        DbProviderFactory m_DbProviderFactory;
        DbConnection m_DbConnection;
        /// <summary>
        /// Shared by every command built here. It is non-null only while m_TransactionCounter is
        /// above zero.
        /// </summary>
        DbTransaction m_DbTransaction = null;
        /// <summary>
        /// Nesting depth of BeginTransaction calls still open. Only the outermost begin, commit or
        /// rollback touches the real transaction.
        /// </summary>
        int m_TransactionCounter = 0;

        int m_CurrentSource;

        /// <summary>
        /// One command reused by many methods, each overwriting its CommandText. A reader from it
        /// must be disposed before another method uses it; GetRBManufacturers and GetRBTypes do
        /// this before returning.
        /// </summary>
        DbCommand m_DbCommand;
        /// <summary>
        /// Its SelectCommand text also serves as the cache key in SelectRollingBearings.
        /// </summary>
        DbDataAdapter m_BearingDataAdapter;

        /// <summary>
        /// DbProviderFactory
        /// </summary>
        public DbProviderFactory ProviderFactory { get { return m_DbProviderFactory; } }

        /// <summary>
        /// Database connection
        /// </summary>
        public DbConnection Connection { get { return m_DbConnection; } }

        /// <summary>
        /// Database transaction
        /// </summary>
        public DbTransaction Transaction { get { return m_DbTransaction; } }

        /// <summary>
        /// Database version changed event
        /// </summary>
        public event EventHandler DatabaseVersionChangedUpdate;

        /// <summary>
        /// Set by IncDatabaseVersion. Only the DatabaseVersionChanged setter clears it.
        /// </summary>
        bool m_DatabaseVersionChanged = false;

        /// <summary>
        /// Источник по умолчанию для операций с подшипниками 
        /// </summary>
        public int CurrentSource { get { return m_CurrentSource; } set { m_CurrentSource = value; } }

        #endregion

        #region Static
        /// <summary>
        /// Case-insensitive, culture-sensitive comparison. Two nulls are equal, but null and the
        /// empty string are not, because string.Compare ranks null below every string.
        /// </summary>
        public static bool Equals(string str1, string str2)
        {
            return string.Compare(str1, str2, true) == 0;
        }

        /// <summary>
        /// Prepares query by adding condition to existing filter
        /// </summary>
        public static string CombineFilterAnd(string filter, string condition)
        {
            // Example: ("", "SOURCE=1") gives "SOURCE=1", and ("SOURCE=1", "NAME='X'") gives
            // "SOURCE=1 AND NAME='X'". Neither part is wrapped in parentheses, so an OR inside
            // either part changes how the parts combine.
            if (string.IsNullOrEmpty(filter))
                return condition;

            return filter + " AND " + condition;
        }
        #endregion

        #region Constructor
        /// <summary>
        /// Constructor
        /// </summary>
        public DbHelper(DbProviderFactory dbProviderFactory, DbConnection dbConnection)
        {
            m_DbProviderFactory = dbProviderFactory;
            m_DbConnection = dbConnection;

            // New instances default to user records, so version increments go to USER_DATA_VERSION
            // until CurrentSource is changed.
            m_CurrentSource = RollingSourceUser;

            m_DbCommand = m_DbProviderFactory.CreateCommand();
            m_DbCommand.Connection = dbConnection;

            m_BearingDataAdapter = m_DbProviderFactory.CreateDataAdapter();

            //Select command
            DbCommand dbCommand = m_DbProviderFactory.CreateCommand();
            dbCommand.Connection = dbConnection;
            // The select text stays empty until SelectRollingBearings sets it, so that method's
            // first call never takes its cached return.
            m_BearingDataAdapter.SelectCommand = dbCommand;

            //Update command
            dbCommand = m_DbProviderFactory.CreateCommand();
            dbCommand.Connection = dbConnection;
            m_BearingDataAdapter.UpdateCommand = dbCommand;
            // Creates 16 parameters in column order, with the id first.
            InitBearingCommandParameters(dbCommand);
            // The id placeholder comes last in the UPDATE, so its parameter is moved to the end.
            DbParameter idParameter = dbCommand.Parameters[fn_ROLLING_BEARING_ID];
            // Re-adding the same object keeps name lookups working. The new order (NAME through
            // ROLLING_ELEMENTS_NUMBER, then the id) matches the placeholder order below, which
            // matters to providers such as OleDb that bind by position.
            dbCommand.Parameters.Remove(idParameter);
            dbCommand.Parameters.Add(idParameter);
            dbCommand.CommandText = @"
UPDATE
    TROLLING_BEARINGS
SET
	NAME=@NAME,
	ADDITIONAL_NAME=@ADDITIONAL_NAME,
	MANUFACTURER_ID=@MANUFACTURER_ID,
	ROLLING_BEARING_TYPE_ID=@ROLLING_BEARING_TYPE_ID,
	SOURCE=@SOURCE,
	COMMENT=@COMMENT,
	BPFI=@BPFI,
	BPFO=@BPFO,
	BSF=@BSF,
	FTF=@FTF,
	INNER_RING_DIAMETER=@INNER_RING_DIAMETER,
	OUTER_RING_DIAMETER=@OUTER_RING_DIAMETER,
	CONTACT_ANGLE=@CONTACT_ANGLE,
	ROLLING_ELEMENTS_DIAMETER=@ROLLING_ELEMENTS_DIAMETER,
	ROLLING_ELEMENTS_NUMBER=@ROLLING_ELEMENTS_NUMBER
WHERE
	TROLLING_BEARINGS.ROLLING_BEARING_ID=@ROLLING_BEARING_ID
";

            //Insert command
            dbCommand = m_DbProviderFactory.CreateCommand();
            dbCommand.Connection = dbConnection;

            m_BearingDataAdapter.InsertCommand = dbCommand;
            InitBearingCommandParameters(dbCommand);
            // No column list is given, so the table's physical column order must match these 16
            // values and the parameter order from InitBearingCommandParameters.
            dbCommand.CommandText = @"
INSERT INTO
    TROLLING_BEARINGS
VALUES (
	@ROLLING_BEARING_ID,
	@NAME,
	@ADDITIONAL_NAME,
	@MANUFACTURER_ID,
	@ROLLING_BEARING_TYPE_ID,
	@SOURCE,
	@COMMENT,
	@BPFI,
	@BPFO,
	@BSF,
	@FTF,
	@INNER_RING_DIAMETER,
	@OUTER_RING_DIAMETER,
	@CONTACT_ANGLE,
	@ROLLING_ELEMENTS_DIAMETER,
	@ROLLING_ELEMENTS_NUMBER
)";

            //Delete command
            dbCommand = m_DbProviderFactory.CreateCommand();
            dbCommand.Connection = dbConnection;

            m_BearingDataAdapter.DeleteCommand = dbCommand;
            InitBearingCommandParameters(dbCommand);
            // Only the id placeholder is used. Because ROLLING_BEARING_ID is the first parameter
            // created, a positional binding gives it the id value.
            dbCommand.CommandText = @"
DELETE FROM
    TROLLING_BEARINGS
WHERE
	TROLLING_BEARINGS.ROLLING_BEARING_ID=@ROLLING_BEARING_ID
";
        }
        #endregion

        #region Transaction
        /// <summary>
        /// Example: Begin, Begin leaves the counter at 2 and both calls return the same object.
        /// Commit brings it to 1 without committing. A second Commit performs the real commit and
        /// clears the field.
        /// </summary>
        public DbTransaction BeginTransaction()
        {
            if (m_TransactionCounter > 0)
            {
                ++m_TransactionCounter;
                return m_DbTransaction;
            }

            // Opened with the provider's default isolation level on the caller's connection.
            m_DbTransaction = Connection.BeginTransaction();
            ++m_TransactionCounter;
            return m_DbTransaction;
        }

        /// <summary>
        /// Must be paired with a prior BeginTransaction. At the outermost level it calls Commit on
        /// m_DbTransaction, which needs that field to be set.
        /// </summary>
        public void TransactionCommit()
        {
            if (m_TransactionCounter > 1)
            {
                --m_TransactionCounter;
                return;
            }

            m_DbTransaction.Commit();
            --m_TransactionCounter;
            m_DbTransaction = null;
        }

        public void TransactionRollback()
        {
            // An inner rollback only lowers the counter and rolls nothing back. For example,
            // Begin, Begin, Rollback, Commit ends by committing all the work, including the inner
            // part.
            --m_TransactionCounter;
            if (m_TransactionCounter > 0)
                return;

            try
            {
                m_DbTransaction.Rollback();
            }
            catch (Exception)
            {//For OLEDB
            }
            // Cleared even if Rollback threw, so the next BeginTransaction starts a new
            // transaction.
            m_DbTransaction = null;
        }
        #endregion

        #region Command

        /// <summary>
        /// The parameter takes its value from the same-named column of each DataRow when the
        /// adapter runs Update. ExecuteRollingBearing and callers can also set Value directly.
        /// </summary>
        public static void CreateParameter(DbCommand dbCommand, string parameterName)
        {
            DbParameter dbParameter = dbCommand.CreateParameter();
            dbParameter.ParameterName = parameterName;
            dbParameter.SourceColumn = parameterName;
            dbParameter.SourceVersion = DataRowVersion.Current;            
            dbCommand.Parameters.Add(dbParameter);
        }

        /// <summary>
        /// Carries a fixed value with no SourceColumn, so it suits commands executed directly
        /// rather than through the adapter.
        /// </summary>
        static void AddParameterValue(DbCommand dbCommand, string parameterName, object value)
        {
            DbParameter dbParameter = dbCommand.CreateParameter();
            dbParameter.ParameterName = parameterName;
            dbParameter.Value = value;
            dbCommand.Parameters.Add(dbParameter);
        }

        #endregion

        #region GetDatabaseVersions and Source

        /// <summary>
        /// Возвращает версию структуры базы данных
        /// </summary>
        public int GetDatabaseStructureVersion()
        {
            // The value is stored as text (see SetDatabaseVersionValue), so "3" converts to 3. If
            // there is no matching row, ExecuteScalar gives null, which Convert.ToInt32 turns into
            // 0.
            return Convert.ToInt32(GetDatabaseVersionValue("STRUCTURE_VERSION"));
        }

        /// <summary>
        /// Возвращает версию информации по предустановленным подшипникам
        /// </summary>
        public int GetDatabasePresetDataVersion()
        {
            return Convert.ToInt32(GetDatabaseVersionValue("PRESET_DATA_VERSION"));
        }

        /// <summary>
        /// Возвращает версию пользовательской информации по подшипникам
        /// </summary>
        public int GetDatabaseUserDataVersion()
        {
            return Convert.ToInt32(GetDatabaseVersionValue("USER_DATA_VERSION"));
        }

        public object GetDatabaseVersionValue(string valueName)
        {
            DbCommand dbCommand = Connection.CreateCommand();
            // Each command on a connection with an open transaction has to be enlisted in it. That
            // is why every query here assigns m_DbTransaction before running.
            dbCommand.Transaction = m_DbTransaction;
            dbCommand.CommandText =
                "SELECT VALUE FROM DATABASE_VERSION_INFO WHERE NAME=@NAME";
            // A null name becomes DBNull, and "NAME = NULL" matches no row.
            AddParameterValue(dbCommand, "@NAME", (object)valueName ?? DBNull.Value);
            return dbCommand.ExecuteScalar();
        }

        public void SetDatabaseVersionValue(string valueName, object value)
        {
            DbCommand dbCommand = Connection.CreateCommand();
            dbCommand.Transaction = m_DbTransaction;
            dbCommand.CommandText =
                "UPDATE DATABASE_VERSION_INFO SET VALUE=@VALUE WHERE NAME=@NAME";
            // Every value is written as a string, for example 5 as "5". If the name has no row,
            // nothing is updated and no row is added.
            AddParameterValue(dbCommand, "@VALUE", Convert.ToString(value));
            AddParameterValue(dbCommand, "@NAME", (object)valueName ?? DBNull.Value);
            dbCommand.ExecuteNonQuery();
        }

        /// <summary>
        /// Индикация изменения версии БД
        /// </summary>
        public bool DatabaseVersionChanged 
        {
            get { return m_DatabaseVersionChanged; }
            set
            {
                // Raises the event only on a real change; assigning the current value does
                // nothing.
                if (m_DatabaseVersionChanged == value)
                    return;
                m_DatabaseVersionChanged = value;
                if (DatabaseVersionChangedUpdate != null)
                    DatabaseVersionChangedUpdate(this, new EventArgs());
            }
        }

        /// <summary>
        /// Увеличивает текущую версию БД на 1
        /// </summary>
        public void IncDatabaseVersion()
        {
            // Read-modify-write on the counter chosen by CurrentSource. For example,
            // USER_DATA_VERSION "4" becomes "5". With any other source, GetDatabaseVersion returns
            // 0 and SetDatabaseVersion writes nothing.
            SetDatabaseVersion(GetDatabaseVersion() + 1);

            // Writes the field directly instead of using the setter, so the event fires on every
            // increment, even when the flag was already true.
            m_DatabaseVersionChanged = true;
        	if(DatabaseVersionChangedUpdate != null)
        		DatabaseVersionChangedUpdate(this, new EventArgs());
        }

        /// <summary>
        /// Возвращает текущую версию БД по умолчанию
        /// </summary>
        public int GetDatabaseVersion()
        {
            switch (CurrentSource)
            {
                case RollingSourcePreset: return GetDatabasePresetDataVersion();
                case RollingSourceUser: return GetDatabaseUserDataVersion();
            }
            // Any CurrentSource other than the two constants ends here.
            return 0;
        }

        /// <summary>
        /// Устанавливает текущую версию БД по умолчанию
        /// </summary>
        public void SetDatabaseVersion(int value)
        {
            switch (CurrentSource)
            {
                case RollingSourcePreset: SetDatabaseVersionValue("PRESET_DATA_VERSION", value); break;
                case RollingSourceUser: SetDatabaseVersionValue("USER_DATA_VERSION", value); break;
            }
        }

        #endregion

        #region Manufacturers Select

        /// <summary>
        /// Returns all manufacturers sorted by name, or an empty array for an empty table.
        /// Convert.ToInt32 requires a non-null id in every row.
        /// </summary>
        public ManufacturerRecordV1[] GetRBManufacturers()
        {
            m_DbCommand.Transaction = m_DbTransaction;
            m_DbCommand.CommandText = @"
SELECT
    *
FROM
    TROLLING_BEARING_MANUFACTURERS
ORDER BY
    MANUFACTURER_NAME
";
            DbDataReader dataReader = m_DbCommand.ExecuteReader();
            List<ManufacturerRecordV1> records = new List<ManufacturerRecordV1>();

            while (dataReader.Read())
            {
                ManufacturerRecordV1 record = new ManufacturerRecordV1();
                record.MANUFACTURER_ID = Convert.ToInt32(dataReader[fn_MANUFACTURER_ID]);
                record.MANUFACTURER_NAME = DbDataConverter.ToString(dataReader[fn_MANUFACTURER_NAME]);

                records.Add(record);
            }
            dataReader.Dispose();

            return records.ToArray(); 
        }

        public int GetRBManufacturersNextId()
        {
            m_DbCommand.Transaction = m_DbTransaction;
            m_DbCommand.CommandText = string.Format(@"
SELECT
    MAX(MANUFACTURER_ID)
FROM
    TROLLING_BEARING_MANUFACTURERS
");

            // On an empty table MAX gives DBNull, which fails the check and yields 1. The exact
            // Int32 test means any other numeric result type also falls back to 1. Example: a
            // maximum of 7 gives 8.
            object resObj = m_DbCommand.ExecuteScalar();
            if (resObj != null && resObj.GetType() == typeof(int))
                return Convert.ToInt32(resObj) + 1;

            return 1;
        }
        #endregion

        #region Manufacturers Insert, Update, Delete

        public void InsertRBManufacturer(ManufacturerRecordV1 record)
        {
            DbCommand dbCommand = Connection.CreateCommand();
            dbCommand.Transaction = m_DbTransaction;
            // No column list, so the table columns must be ordered id then name.
            dbCommand.CommandText = @"
INSERT INTO
    TROLLING_BEARING_MANUFACTURERS
VALUES (
    @MANUFACTURER_ID,
    @MANUFACTURER_NAME
)";
            AddParameterValue(dbCommand, "@MANUFACTURER_ID", record.MANUFACTURER_ID);
            AddParameterValue(dbCommand, "@MANUFACTURER_NAME", DbDataConverter.ToDbString(record.MANUFACTURER_NAME, false));
            dbCommand.ExecuteNonQuery();
        }

        public void UpdateRBManufacturer(ManufacturerRecordV1 record)
        {
            DbCommand dbCommand = Connection.CreateCommand();
            dbCommand.Transaction = m_DbTransaction;
            dbCommand.CommandText = @"
UPDATE
    TROLLING_BEARING_MANUFACTURERS
SET
	MANUFACTURER_NAME=@MANUFACTURER_NAME
WHERE
	MANUFACTURER_ID=@MANUFACTURER_ID
";
            // Parameters are added in the same order as their placeholders (name, then id), which
            // matters for positional binding.
            AddParameterValue(dbCommand, "@MANUFACTURER_NAME", DbDataConverter.ToDbString(record.MANUFACTURER_NAME, false));
            AddParameterValue(dbCommand, "@MANUFACTURER_ID", record.MANUFACTURER_ID);
            dbCommand.ExecuteNonQuery();
        }

        /// <summary>
        /// Удаляет запись о предприятии-изготовителе, если с ним не связаны никакие подшипники
        /// </summary>
        public bool DeleteRBManufacturer(ManufacturerRecordV1 record)
        {
            //Обязательно нужно проверить, не связаны ли с ним какие-либо подшипники

            m_DbCommand.Transaction = m_DbTransaction;
            // The id is formatted into the SQL text, so for id 3 the query reads
            // "MANUFACTURER_ID=3".
            m_DbCommand.CommandText = string.Format(@"
SELECT
	COUNT(*)
FROM
    TROLLING_BEARINGS
WHERE
	MANUFACTURER_ID={0}
", record.MANUFACTURER_ID
            );

            object resObj = m_DbCommand.ExecuteScalar();
            // A missing or non-Int32 count is treated as "in use" and nothing is deleted.
            if (resObj == null || resObj.GetType() != typeof(int))
                return false;
            // Example: two bearings reference the manufacturer, so the count is 2 and the method
            // returns false with no change.
            if (Convert.ToInt32(resObj) > 0)
                return false;

            //Обязательно нужно проверить, не связаны ли с ним какие-либо TypeRecordV1

            m_DbCommand.Transaction = m_DbTransaction;
            // Types also reference manufacturers, so both tables must show zero references before
            // deleting.
            m_DbCommand.CommandText = string.Format(@"
SELECT
	COUNT(*)
FROM
    TROLLING_BEARING_TYPES
WHERE
	MANUFACTURER_ID={0}
", record.MANUFACTURER_ID
            );

            resObj = m_DbCommand.ExecuteScalar();
            if (resObj == null || resObj.GetType() != typeof(int))
                return false;
            if (Convert.ToInt32(resObj) > 0)
                return false;

            //Если не связан, то удаляем

            m_DbCommand.Transaction = m_DbTransaction;
            m_DbCommand.CommandText = string.Format(@"
DELETE FROM
    TROLLING_BEARING_MANUFACTURERS
WHERE
	MANUFACTURER_ID={0}
", record.MANUFACTURER_ID
            );
            // The rows affected are not checked, so true is also returned when no manufacturer had
            // this id.
            m_DbCommand.ExecuteNonQuery();

            return true;
        }
        #endregion


        #region RBTypes Select

        public TypeRecordV1[] GetRBTypes(object manufacturerId)
        {
            m_DbCommand.Transaction = m_DbTransaction;
            // A null argument lists every type. Otherwise the value's text goes into the query, so
            // 3 gives "MANUFACTURER_ID=3".
            if(manufacturerId != null)
            {
                m_DbCommand.CommandText = string.Format(@"
SELECT
    *
FROM
    TROLLING_BEARING_TYPES
WHERE
    MANUFACTURER_ID={0}
ORDER BY
    ROLLING_BEARING_TYPE_NAME
", manufacturerId
                );
            }
            else
            {
                m_DbCommand.CommandText = string.Format(@"
SELECT
    *
FROM
    TROLLING_BEARING_TYPES
ORDER BY
    ROLLING_BEARING_TYPE_NAME
"
                );
            }

            DbDataReader dataReader = m_DbCommand.ExecuteReader();
            List<TypeRecordV1> records = new List<TypeRecordV1>();

            while (dataReader.Read())
            {
                TypeRecordV1 record = new TypeRecordV1();
                record.ROLLING_BEARING_TYPE_ID = Convert.ToInt32(dataReader[fn_ROLLING_BEARING_TYPE_ID]);
                record.MANUFACTURER_ID = Convert.ToInt32(dataReader[fn_MANUFACTURER_ID]);
                record.ROLLING_BEARING_TYPE_NAME = DbDataConverter.ToString(dataReader[fn_ROLLING_BEARING_TYPE_NAME]);

                records.Add(record);
            }
            dataReader.Dispose();

            return records.ToArray(); 
        }

        public int GetRBTypesNextId()
        {
            m_DbCommand.Transaction = m_DbTransaction;
            m_DbCommand.CommandText = string.Format(@"
SELECT
    MAX(ROLLING_BEARING_TYPE_ID)
FROM
    TROLLING_BEARING_TYPES
");

            // Same fallback as GetRBManufacturersNextId: an empty table or a non-Int32 maximum
            // gives 1.
            object resObj = m_DbCommand.ExecuteScalar();
            if (resObj != null && resObj.GetType() == typeof(int))
                return Convert.ToInt32(resObj) + 1;

            return 1;
        }
        #endregion

        #region RBTypes Insert, Update, Delete

        public void InsertRBType(TypeRecordV1 record)
        {
            DbCommand dbCommand = Connection.CreateCommand();
            dbCommand.Transaction = m_DbTransaction;
            // Column order must be type id, manufacturer id, name.
            dbCommand.CommandText = @"
INSERT INTO
    TROLLING_BEARING_TYPES
VALUES (
    @ROLLING_BEARING_TYPE_ID,
    @MANUFACTURER_ID,
    @ROLLING_BEARING_TYPE_NAME
)";
            AddParameterValue(dbCommand, "@ROLLING_BEARING_TYPE_ID", record.ROLLING_BEARING_TYPE_ID);
            AddParameterValue(dbCommand, "@MANUFACTURER_ID", record.MANUFACTURER_ID);
            AddParameterValue(dbCommand, "@ROLLING_BEARING_TYPE_NAME", DbDataConverter.ToDbString(record.ROLLING_BEARING_TYPE_NAME, false));
            dbCommand.ExecuteNonQuery();
        }

        public void UpdateRBType(TypeRecordV1 record)
        {
            DbCommand dbCommand = Connection.CreateCommand();
            dbCommand.Transaction = m_DbTransaction;
            // Only the name changes. A type's MANUFACTURER_ID cannot be changed through this
            // method.
            dbCommand.CommandText = @"
UPDATE
    TROLLING_BEARING_TYPES
SET
	ROLLING_BEARING_TYPE_NAME=@ROLLING_BEARING_TYPE_NAME
WHERE
	ROLLING_BEARING_TYPE_ID=@ROLLING_BEARING_TYPE_ID
";
            AddParameterValue(dbCommand, "@ROLLING_BEARING_TYPE_NAME", DbDataConverter.ToDbString(record.ROLLING_BEARING_TYPE_NAME, false));
            AddParameterValue(dbCommand, "@ROLLING_BEARING_TYPE_ID", record.ROLLING_BEARING_TYPE_ID);
            dbCommand.ExecuteNonQuery();
        }

        /// <summary>
        /// Удаляет запись о типе подшипника, если с ним не связаны никакие подшипники
        /// </summary>
        public bool DeleteRBType(TypeRecordV1 record)
        {
            //Обязательно нужно проверить, не связаны ли с ним какие-либо подшипники

            m_DbCommand.Transaction = m_DbTransaction;
            m_DbCommand.CommandText = string.Format(@"
SELECT
	COUNT(*)
FROM
    TROLLING_BEARINGS
WHERE
	ROLLING_BEARING_TYPE_ID={0}
", record.ROLLING_BEARING_TYPE_ID
            );

            object resObj = m_DbCommand.ExecuteScalar();
            if (resObj == null || resObj.GetType() != typeof(int))
                return false;
            if (Convert.ToInt32(resObj) > 0)
                return false;

            //Если не связан, то удаляем

            m_DbCommand.Transaction = m_DbTransaction;
            m_DbCommand.CommandText = string.Format(@"
DELETE FROM
    TROLLING_BEARING_TYPES
WHERE
	ROLLING_BEARING_TYPE_ID={0}
", record.ROLLING_BEARING_TYPE_ID
            );
            m_DbCommand.ExecuteNonQuery();

            return true;
        }
        #endregion

        #region RollingBearing

        public int GetRollingBearingCount(object source)
        {
            m_DbCommand.Transaction = m_DbTransaction;
            m_DbCommand.CommandText = @"
SELECT
	COUNT(*)
FROM
    TROLLING_BEARINGS
";
            // The filter applies only when source is a boxed Int32. For example, 0 appends "WHERE
            // TROLLING_BEARINGS.SOURCE=0" after the base text's trailing newline. Null or any
            // other type counts every row.
            if (source != null && source.GetType() == typeof(int))
                m_DbCommand.CommandText += string.Format("WHERE TROLLING_BEARINGS.SOURCE={0}", source);

            object resObj = m_DbCommand.ExecuteScalar();
            // -1 signals a missing or non-Int32 count, so 0 still means an empty table.
            if (resObj == null || resObj.GetType() != typeof(int))
                return -1;

            return Convert.ToInt32(resObj);
        }

        public void InsertRollingBearing(BearingRecordV1 record)
        {
            // Reuses the adapter's insert command. Its parameters persist between calls and are
            // overwritten each time.
            ExecuteRollingBearing(m_BearingDataAdapter.InsertCommand, record);
        }

        public void UpdateRollingBearing(BearingRecordV1 record)
        {
            ExecuteRollingBearing(m_BearingDataAdapter.UpdateCommand, record);
        }

        /// <summary>
        /// Works with any command that has all 16 named parameters. The values go in by name, so
        /// the UPDATE command's reordered id still gets the id.
        /// </summary>
        public void ExecuteRollingBearing(DbCommand dbCommand, BearingRecordV1 record)
        {
            dbCommand.Transaction = m_DbTransaction;

            dbCommand.Parameters[fn_ROLLING_BEARING_ID].Value = record.ROLLING_BEARING_ID;
            dbCommand.Parameters[fn_NAME].Value = DbDataConverter.ToDbString(record.NAME, false);
            dbCommand.Parameters[fn_ADDITIONAL_NAME].Value = DbDataConverter.ToDbString(record.ADDITIONAL_NAME, true);
            dbCommand.Parameters[fn_MANUFACTURER_ID].Value = record.MANUFACTURER_ID;
            dbCommand.Parameters[fn_ROLLING_BEARING_TYPE_ID].Value = record.ROLLING_BEARING_TYPE_ID;
            dbCommand.Parameters[fn_SOURCE].Value = record.SOURCE;
            dbCommand.Parameters[fn_COMMENT].Value = DbDataConverter.ToDbString(record.COMMENT, true);
            dbCommand.Parameters[fn_BPFI].Value = record.BPFI;
            dbCommand.Parameters[fn_BPFO].Value = record.BPFO;
            dbCommand.Parameters[fn_BSF].Value = record.BSF;
            dbCommand.Parameters[fn_FTF].Value = record.FTF;

            // All five geometry conversions get the same flag, so the group is handled as one
            // unit. The flag is true only when every value is zero. Example: inner diameter 25
            // with the rest zero gives false for all five.
            bool isDbNull = record.INNER_RING_DIAMETER == 0.0f && record.OUTER_RING_DIAMETER == 0.0f
                && record.CONTACT_ANGLE == 0.0f && record.ROLLING_ELEMENTS_DIAMETER == 0.0f && record.ROLLING_ELEMENTS_NUMBER == 0;

            dbCommand.Parameters[fn_INNER_RING_DIAMETER].Value = DbDataConverter.ToDbSingle(record.INNER_RING_DIAMETER, isDbNull);
            dbCommand.Parameters[fn_OUTER_RING_DIAMETER].Value = DbDataConverter.ToDbSingle(record.OUTER_RING_DIAMETER, isDbNull);
            dbCommand.Parameters[fn_CONTACT_ANGLE].Value = DbDataConverter.ToDbSingle(record.CONTACT_ANGLE, isDbNull);
            dbCommand.Parameters[fn_ROLLING_ELEMENTS_DIAMETER].Value = DbDataConverter.ToDbSingle(record.ROLLING_ELEMENTS_DIAMETER, isDbNull);
            dbCommand.Parameters[fn_ROLLING_ELEMENTS_NUMBER].Value = DbDataConverter.ToDbSingle(record.ROLLING_ELEMENTS_NUMBER, isDbNull);

            dbCommand.ExecuteNonQuery();
        }

        public object SelectRollingBearings(object dataSource, string filter, bool forceUpdate)
        {
            string commandText = @"
SELECT
    ROLLING_BEARING_ID,
	TROLLING_BEARINGS.NAME,
	TROLLING_BEARINGS.ADDITIONAL_NAME,
	TROLLING_BEARINGS.MANUFACTURER_ID,
	TROLLING_BEARING_MANUFACTURERS.MANUFACTURER_NAME,
	TROLLING_BEARINGS.ROLLING_BEARING_TYPE_ID,
    TROLLING_BEARING_TYPES.ROLLING_BEARING_TYPE_NAME,
	SOURCE,
	COMMENT,
	BPFI,
	BPFO,
	BSF,
	FTF,
	INNER_RING_DIAMETER,
	OUTER_RING_DIAMETER,
	CONTACT_ANGLE,
	ROLLING_ELEMENTS_DIAMETER,
	ROLLING_ELEMENTS_NUMBER
FROM
	TROLLING_BEARINGS, TROLLING_BEARING_MANUFACTURERS, TROLLING_BEARING_TYPES
WHERE
	TROLLING_BEARINGS.MANUFACTURER_ID=TROLLING_BEARING_MANUFACTURERS.MANUFACTURER_ID
AND
	TROLLING_BEARINGS.ROLLING_BEARING_TYPE_ID=TROLLING_BEARING_TYPES.ROLLING_BEARING_TYPE_ID
";
            // The filter is raw SQL joined with AND, so it may refer to any table in the join, for
            // example "TROLLING_BEARINGS.SOURCE=1".
            if(!string.IsNullOrEmpty(filter))
                commandText += "\r\nAND\r\n" + filter;

            // If the text is unchanged and forceUpdate is false, the caller's dataSource comes
            // back untouched, even if it is null. Otherwise the text is stored for the next
            // comparison.
            if (!forceUpdate && m_BearingDataAdapter.SelectCommand.CommandText == commandText)
                return dataSource;

            m_BearingDataAdapter.SelectCommand.Transaction = m_DbTransaction;
            m_BearingDataAdapter.SelectCommand.CommandText = commandText;   

            // A DataTable is cleared and refilled, and the same instance is returned. Any other
            // dataSource gets an open DbDataReader on the shared connection, which the caller must
            // dispose.
            DataTable dataTable = dataSource as DataTable;
            if (dataTable != null)
            {
                dataTable.Clear();
                m_BearingDataAdapter.Fill(dataTable);
                return dataTable;
            }
            return m_BearingDataAdapter.SelectCommand.ExecuteReader();
        }

        public void DeleteRollingBearingBySource(int source)
        {
            m_DbCommand.Transaction = m_DbTransaction;
            // Removes every bearing with the given source, for example all rows where SOURCE
            // equals RollingSourcePreset. Manufacturers and types are left in place.
            m_DbCommand.CommandText = string.Format(@"
DELETE FROM
    TROLLING_BEARINGS
WHERE
	TROLLING_BEARINGS.SOURCE={0}
", source
            );
            m_DbCommand.ExecuteNonQuery();
        }

        /// <summary>
        /// A new command is returned on each call and belongs to the caller. It keeps the
        /// transaction current at creation, so a later Begin or Commit requires reassigning
        /// Transaction.
        /// </summary>
        public DbCommand CreateSelectByKeyRollingBearingCommand()
        {
            DbCommand dbCommand = m_DbProviderFactory.CreateCommand();
            dbCommand.Transaction = m_DbTransaction;
            dbCommand.Connection = m_DbConnection;
            dbCommand.CommandText = @"
SELECT
    ROLLING_BEARING_ID,
	NAME,
	ADDITIONAL_NAME,
	MANUFACTURER_ID,
	ROLLING_BEARING_TYPE_ID,
	SOURCE,
	COMMENT,
	BPFI,
	BPFO,
	BSF,
	FTF,
	INNER_RING_DIAMETER,
	OUTER_RING_DIAMETER,
	CONTACT_ANGLE,
	ROLLING_ELEMENTS_DIAMETER,
	ROLLING_ELEMENTS_NUMBER
FROM
	TROLLING_BEARINGS
WHERE
	NAME=@NAME
AND
	MANUFACTURER_ID=@MANUFACTURER_ID
AND
	SOURCE=@SOURCE
";
            // Added in placeholder order (name, manufacturer, source) and bound to same-named row
            // columns, so the caller can set Value or copy it from a DataRow.
            CreateParameter(dbCommand, fn_NAME);
            CreateParameter(dbCommand, fn_MANUFACTURER_ID);
            CreateParameter(dbCommand, fn_SOURCE);

            return dbCommand;
        }

        /// <summary>
        /// The type table is joined on ROLLING_BEARING_TYPE_ID, so one row comes back per bearing.
        /// </summary>
        public DbCommand CreateSelectByIdRollingBearingCommand()
        {
            // Like CreateSelectByKeyRollingBearingCommand, it fixes the transaction at creation
            // time. Because of the inner join, a bearing whose manufacturer or type row is missing
            // returns no row.
            DbCommand dbCommand = m_DbProviderFactory.CreateCommand();
            dbCommand.Transaction = m_DbTransaction;
            dbCommand.Connection = m_DbConnection;
            dbCommand.CommandText = @"
SELECT
    ROLLING_BEARING_ID,
	TROLLING_BEARINGS.NAME,
	TROLLING_BEARINGS.ADDITIONAL_NAME,
	TROLLING_BEARINGS.MANUFACTURER_ID,
	TROLLING_BEARING_MANUFACTURERS.MANUFACTURER_NAME,
	TROLLING_BEARINGS.ROLLING_BEARING_TYPE_ID,
    TROLLING_BEARING_TYPES.ROLLING_BEARING_TYPE_NAME,
	SOURCE,
	COMMENT,
	BPFI,
	BPFO,
	BSF,
	FTF,
	INNER_RING_DIAMETER,
	OUTER_RING_DIAMETER,
	CONTACT_ANGLE,
	ROLLING_ELEMENTS_DIAMETER,
	ROLLING_ELEMENTS_NUMBER
FROM
	TROLLING_BEARINGS, TROLLING_BEARING_MANUFACTURERS, TROLLING_BEARING_TYPES
WHERE
	TROLLING_BEARINGS.MANUFACTURER_ID=TROLLING_BEARING_MANUFACTURERS.MANUFACTURER_ID
AND
	TROLLING_BEARINGS.ROLLING_BEARING_TYPE_ID=TROLLING_BEARING_TYPES.ROLLING_BEARING_TYPE_ID
AND
	TROLLING_BEARINGS.ROLLING_BEARING_ID=@ROLLING_BEARING_ID
";
            CreateParameter(dbCommand, fn_ROLLING_BEARING_ID);
            return dbCommand;
        }
        #endregion

        #region Update with changes

        public void UpdateRollingBearing(DataTable dataTable)
        {
            // Refreshed here because these commands were built once in the constructor and
            // otherwise keep the last transaction given to them.
            m_BearingDataAdapter.UpdateCommand.Transaction = m_DbTransaction;
            m_BearingDataAdapter.InsertCommand.Transaction = m_DbTransaction;
            m_BearingDataAdapter.DeleteCommand.Transaction = m_DbTransaction;

            // The adapter runs the insert, update or delete command for each added, modified or
            // deleted row, filling parameters from the same-named columns. Extra columns such as
            // MANUFACTURER_NAME are not read.
            m_BearingDataAdapter.Update(dataTable);
        }
        #endregion

        #region private

        void InitBearingCommandParameters(DbCommand dbCommand)
        {
            // Order must match the INSERT VALUES list. The UPDATE command relies on the
            // constructor moving the id to the end.
            CreateParameter(dbCommand, fn_ROLLING_BEARING_ID);
            CreateParameter(dbCommand, fn_NAME);
            CreateParameter(dbCommand, fn_ADDITIONAL_NAME);
            CreateParameter(dbCommand, fn_MANUFACTURER_ID);
            CreateParameter(dbCommand, fn_ROLLING_BEARING_TYPE_ID);
            CreateParameter(dbCommand, fn_SOURCE);
            CreateParameter(dbCommand, fn_COMMENT);
            CreateParameter(dbCommand, fn_BPFI);
            CreateParameter(dbCommand, fn_BPFO);
            CreateParameter(dbCommand, fn_BSF);
            CreateParameter(dbCommand, fn_FTF);
            CreateParameter(dbCommand, fn_INNER_RING_DIAMETER);
            CreateParameter(dbCommand, fn_OUTER_RING_DIAMETER);
            CreateParameter(dbCommand, fn_CONTACT_ANGLE);
            CreateParameter(dbCommand, fn_ROLLING_ELEMENTS_DIAMETER);
            CreateParameter(dbCommand, fn_ROLLING_ELEMENTS_NUMBER);
        }
        #endregion
    }
}
