using System;

namespace Zenledor.VDEConnectivity
{
    /// <summary>
    /// Manages the server memory.
    /// </summary>
    public interface IVDEServerMemoryManager
    {
        /// <summary>
        /// Gets the state of the server memory.
        /// </summary>
        /// <param name="sqlServerMaxMemory">The maximum sql server memory.</param>
        /// <param name="sqlServerUsedMemory">The used sql server memory.</param>
        /// <param name="systemTotalMemory">The total system memory.</param>
        /// <param name="systemFreeMemory">The free system memory.</param>
        void GetServerMemory(out UInt64 sqlServerMaxMemory,
                                               out UInt64 sqlServerUsedMemory,
                                               out UInt64 systemTotalMemory,
                                               out UInt64 systemFreeMemory);

        /// <summary>
        /// Sets the maximum memory to be used by SQL Server.
        /// </summary>
        /// <param name="maxMemory">The maximum memory.</param>
        void SetSqlServerMaxMemory(UInt32 maxMemory);

        /// <summary>
        /// Gets the version (in string format) of the SQL server.
        /// </summary>
        /// <returns>The version of the SQL Server.</returns>
        String GetSQLServerVersion();
    }
}
