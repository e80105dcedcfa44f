/*
 * Reads and sets SQL Server memory settings and reads the server version and the host's physical
 * memory. Each public method opens its own connection to the master database; on failure it wraps
 * the exception in a VDSrvException, reports it for the client under the "VDEServer" name and
 * rethrows it. Server memory comes from sp_configure and a performance counter, host memory from
 * the Win32 GlobalMemoryStatusEx call.
 */
using System;
using System.Data.SqlClient;
using System.Text;
using System.ComponentModel;
using System.Runtime.InteropServices;
using Zenledor.VDEFacade;

using Zenledor.VDFObjects;
using Zenledor.VDESrv.Operations;

namespace Zenledor.VDESrv
{
    /// <summary>
    /// Operations with SQL Server
    /// </summary>
    static class SqlServerOperations
    {
        /// <summary>
        /// Server-wide settings and dynamic management views are queried through the master
        /// database.
        /// </summary>
        private const string c_MasterDatabase = "MASTER";

        /// <summary>
        /// Sequential layout matches the Win32 MEMORYSTATUSEX structure field by field, so the
        /// native call can fill it by reference.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        private struct MEMORYSTATUSEX
        {
            public uint dwLength;
            public uint dwMemoryLoad;
            public ulong ullTotalPhys;
            public ulong ullAvailPhys;
            public ulong ullTotalPageFile;
            public ulong ullAvailPageFile;
            public ulong ullTotalVirtual;
            public ulong ullAvailVirtual;
            public ulong ullAvailExtendedVirtual;
        }

        /// <summary>
        /// SetLastError lets GetSystemMemory turn a failed call into a Win32Exception with the
        /// native error code.
        /// </summary>
        [DllImport("Kernel32.dll", EntryPoint = "GlobalMemoryStatusEx", SetLastError = true)]
        private static extern bool GlobalMemoryStatusEx(ref MEMORYSTATUSEX memoryStatusEx);

        public static void GetServerMemory(ClientHandler currentHandler,
                                           out UInt64 sqlServerMaxMemory, out UInt64 sqlServerUsedMemory,
                                           out UInt64 systemTotalMemory, out UInt64 systemFreeMemory)
        {
            try
            {
                // The batch turns on "show advanced options" so that 'max server memory' can be
                // read, and turns it off again afterwards.
                using (SqlConnection sqlConnection = SQLConnector.SQLConnect(c_MasterDatabase))
                {
                    // Auto configured sqlServerMaxMemory in MB
                    UInt64 temp = (UInt64)((int)GetSqlServerMemory(sqlConnection,
                        @"
                        EXEC sp_configure 'show advanced options', 1
                        RECONFIGURE WITH OVERRIDE
                        EXEC sp_configure 'max server memory'
                        EXEC sp_configure 'show advanced options', 0
                        RECONFIGURE WITH OVERRIDE", 4));

                    // The configured value is in megabytes; for example 2048 MB becomes 2048 ×
                    // 1048576 = 2147483648 bytes.
                    sqlServerMaxMemory = temp * 1048576;

                    // The counter is in kilobytes, so it is multiplied by 1024; for example 524288
                    // KB gives 536870912 bytes.
                    sqlServerUsedMemory = (UInt64)((long)GetSqlServerMemory(sqlConnection,
                        @"SELECT CNTR_VALUE FROM
                        sys.dm_os_performance_counters WHERE
                        COUNTER_NAME = 'Total Server Memory (KB)'", 0) * 1024);
                }
                // Host memory is read after the SQL connection has been closed, and only if both
                // queries succeeded.
                GetSystemMemory(out systemTotalMemory, out systemFreeMemory);
            }
            catch (Exception ex)
            {
                // Wrapping before reporting means the caller receives the same VDSrvException that
                // was logged.
                VDSrvException srvEx = new VDSrvException(ex);
                VDException.Report(srvEx, currentHandler.ClientName, "VDEServer");
                throw srvEx;
            }
        }

        public static string GetProductVersion(ClientHandler currentHandler)
        {
            try
            {
                using (SqlConnection sqlConnection = SQLConnector.SQLConnect(c_MasterDatabase))
                {
                    using (SqlCommand command = new SqlCommand("SELECT  @@Version", sqlConnection))
                    {
                        // A timeout of 0 lets the command run without a time limit.
                        command.CommandTimeout = 0;
                        using (SqlDataReader dataReader = command.ExecuteReader())
                        {
                            // @@VERSION yields one row with one text column, which is returned as
                            // is.
                            dataReader.Read();
                            return dataReader.GetString(0);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                VDSrvException srvEx = new VDSrvException(ex);
                VDException.Report(srvEx, currentHandler.ClientName, "VDEServer");
                throw srvEx;
            }
        }


        public static void SetMaxMemory(ClientHandler currentHandler, UInt32 maxMemory)
        {
            try
            {
                // The private overload does the work; this wrapper only adds the
                // report-and-rethrow handling.
                SetMaxMemory(maxMemory);
            }
            catch (Exception ex)
            {
                VDSrvException srvEx = new VDSrvException(ex);
                VDException.Report(srvEx, currentHandler.ClientName, "VDEServer");
                throw srvEx;
            }
        }

        private static void SetMaxMemory(UInt32 maxMemory)
        {
            using (SqlConnection sqlConnection = SQLConnector.SQLConnect(c_MasterDatabase))
            {
                using (SqlCommand command = new SqlCommand(
                        @"
                EXEC sp_configure 'show advanced options', 1
                RECONFIGURE WITH OVERRIDE
                EXEC sp_configure 'max server memory', @Max_Server_Memory
                EXEC sp_configure 'show advanced options', 0
                RECONFIGURE WITH OVERRIDE", sqlConnection))
                {
                    command.CommandTimeout = 0;
                    // The checked cast throws OverflowException for values above int.MaxValue, for
                    // example 3000000000, before anything is sent to the server.
                    command.Parameters.AddWithValue("@Max_Server_Memory", checked((int)maxMemory));
                    command.ExecuteNonQuery();
                }
            }
        }

        /// <summary>
        /// Returns the raw column value of the first row only; the caller casts it to the type it
        /// expects.
        /// </summary>
        private static object GetSqlServerMemory(SqlConnection sqlConnection, string sqlQuery, int colNumber)
        {
            using (SqlCommand command = new SqlCommand(sqlQuery, sqlConnection))
            {
                command.CommandTimeout = 0;
                using (SqlDataReader dataReader = command.ExecuteReader())
                {
                    dataReader.Read();
                    // For the sp_configure listing, column index 4 is run_value, the setting
                    // currently in effect; the counter query reads column 0.
                    return dataReader[colNumber];
                }
            }
        }

        private static void GetSystemMemory(out UInt64 systemTotalMemory, out UInt64 systemFreeMemory)
        {
            MEMORYSTATUSEX memStatusEx = new MEMORYSTATUSEX();
            // The native call requires dwLength to hold the structure size before it is called.
            memStatusEx.dwLength = (UInt32)Marshal.SizeOf(typeof(MEMORYSTATUSEX));
            if (!GlobalMemoryStatusEx(ref memStatusEx))
                throw new Win32Exception(Marshal.GetLastWin32Error());
            systemTotalMemory = memStatusEx.ullTotalPhys;
            // Total and available physical memory are returned in bytes as reported by Windows.
            systemFreeMemory = memStatusEx.ullAvailPhys;
        }
    }
}
