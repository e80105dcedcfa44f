/*
 * Gathers the database properties in three stages inside one try. It runs a single SQL batch of
 * five queries, read result set by result set, then counts the files of each data folder under the
 * catalog, then reads the size of the disk that holds the catalog. A missing value keeps its
 * default: MinValue for the event span, no entry for an absent folder, unset disk sizes when the
 * drive cannot be read. Any failure is reported and rethrown, and the result stays null, so
 * GetResult returns false.
 */
using System;
using System.Data.SqlClient;
using System.IO;
using Zenledor.DomainObjects;
using Zenledor.VDECommon;
using Zenledor.VDEFacade;

namespace Zenledor.VDESrv
{
    /// <summary>
    /// Reads the properties of the context database for the database view: name, comment,
    /// structure version, data file and server, the time span of its events, the size of its
    /// structure (with the size limit of its data file), its creation date, the free and total
    /// space of the disk of its catalog and, for each data folder of the catalog (trends, waves,
    /// coast down recordings, bump tests), the number and size of the files in it.
    /// </summary>
    internal sealed class GetDBPropertiesOperation : BaseOperation
    {
        private DBPropertiesDO m_Result;

        public GetDBPropertiesOperation(BaseOperation parentOperation, IDCObject_MainProperties contextObject)
            : base(parentOperation, contextObject)
        {
            m_OperationName = ResourceLoaderStr.GetString("GetDBPropertiesOperation");
            m_OperationAction = OperationActionType.StructRead;
            m_CurrentHandler.RequestedBlockState = BlockState.BlockForStructRead;
            m_CurrentHandler.Rights = ReqRights.S;
            m_UseSQL = true;
        }

        public override void DoExecute()
        {
            try
            {
                DBPropertiesDO result = new DBPropertiesDO();
                Database properties = result.Properties;
                properties.Name = m_ContextObject.DBName;
                // MinValue marks an empty event table. MIN and MAX over no rows return one row of
                // NULLs, so both assignments below are then skipped.
                properties.DateTimeBegin = DateTime.MinValue;
                properties.DateTimeEnd = DateTime.MinValue;

                // The five SELECTs are read in this order with NextResult, so adding, removing or
                // reordering one shifts every later read.
                using (SqlCommand command = new SqlCommand(
                    @"SELECT TOP 1 COMMENT FROM TDBINFO(NOLOCK)
                      SELECT TOP 1 DBVERSION_NUM FROM TVERSION_INFO(NOLOCK)
                      SELECT MIN(EVENT_TIME), MAX(EVENT_TIME) FROM TMACHINE_EVENTS(NOLOCK)
                      SELECT TOP 1 physical_name, CAST(size AS BIGINT) * 8192, max_size, @@SERVERNAME
                          FROM sys.database_files WHERE type = 0
                      SELECT create_date FROM sys.databases WHERE name = DB_NAME()", m_SQLConnection))
                {
                    // Zero removes the command timeout, so slow queries, such as MIN and MAX over
                    // a large event table, are not cut off.
                    command.CommandTimeout = 0;
                    using (SqlDataReader reader = command.ExecuteReader())
                    {
                        if (reader.Read() && !reader.IsDBNull(0))
                            properties.Comments = reader.GetString(0);
                        reader.NextResult();
                        if (reader.Read() && !reader.IsDBNull(0))
                            properties.Version = Convert.ToInt32(reader.GetValue(0));
                        reader.NextResult();
                        if (reader.Read())
                        {
                            if (!reader.IsDBNull(0))
                                properties.DateTimeBegin = reader.GetDateTime(0);
                            if (!reader.IsDBNull(1))
                                properties.DateTimeEnd = reader.GetDateTime(1);
                        }
                        reader.NextResult();
                        if (reader.Read())
                        {
                            properties.File = reader.GetString(0);
                            DataPartInfo structure = new DataPartInfo();
                            // size counts 8 KB pages and is cast to BIGINT before the
                            // multiplication so large files do not overflow int; 1280 pages give
                            // 1280 * 8192 = 10,485,760 bytes.
                            structure.Size = reader.GetInt64(1);
                            structure.FilesCount = 1;
                            result.DataPartInfo["data_sql"] = structure;
                            // max_size is in 8 KB pages; -1 means no limit, kept as is.
                            int maxSize = reader.GetInt32(2);
                            // The long cast keeps the product in range: 262144 pages give
                            // 2,097,152 KB.
                            properties.MaxSizeKb = maxSize < 0 ? maxSize : (long)maxSize * 8;
                            properties.DBServer = reader.IsDBNull(3) ? string.Empty : reader.GetString(3);
                        }
                        reader.NextResult();
                        if (reader.Read())
                            result.DateCreated = reader.GetDateTime(0);
                    }
                }

                // The data folders sit in a subfolder of the catalog named after the database; for
                // a database named Plant1, the trends are in Plant1\Trends under DBCatalog.
                string catalog = Path.Combine(m_ContextObject.DBCatalog, m_ContextObject.DBName);
                AddFolderInfo(result, "data_trends", Path.Combine(catalog, "Trends"));
                AddFolderInfo(result, "data_signals", Path.Combine(catalog, "Waves"));
                AddFolderInfo(result, "data_stopways", Path.Combine(catalog, "DeviceAPF"));
                AddFolderInfo(result, "data_bumptest", Path.Combine(catalog, "BumpTest"));

                // A relative catalog is made absolute before its root is taken, because DriveInfo
                // needs a drive root. A drive that is not ready leaves both disk sizes unset.
                string root = Path.GetPathRoot(Path.GetFullPath(m_ContextObject.DBCatalog));
                if (!string.IsNullOrEmpty(root))
                {
                    DriveInfo drive = new DriveInfo(root);
                    if (drive.IsReady)
                    {
                        result.DiscTotalSize = drive.TotalSize;
                        result.DiscFreeSize = drive.AvailableFreeSpace;
                    }
                }

                properties.ResetChangeFlag();
                result.ResetChanges();
                m_Result = result;
            }
            catch (Exception ex)
            {
                VDException.Report(ex, m_CurrentHandler.CurrentClientHandler.ClientName, m_ContextObject.DBName);
                throw;
            }
        }

        /// <summary>
        /// A folder that does not exist adds no entry.
        /// </summary>
        private static void AddFolderInfo(DBPropertiesDO result, string partName, string folder)
        {
            if (!Directory.Exists(folder))
                return;
            DataPartInfo info = new DataPartInfo();
            // Subfolders are included. Each file adds its length in bytes and one to the count, so
            // an empty folder that exists still adds an entry with zero size and zero files.
            foreach (string file in Directory.GetFiles(folder, "*", SearchOption.AllDirectories))
            {
                info.Size += new FileInfo(file).Length;
                info.FilesCount++;
            }
            result.DataPartInfo[partName] = info;
        }

        public override bool GetResult(out object Result)
        {
            Result = m_Result;
            // False when DoExecute has not finished, because m_Result is assigned only after every
            // step has succeeded.
            return m_Result != null;
        }
    }
}
