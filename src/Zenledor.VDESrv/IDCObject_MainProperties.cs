namespace Zenledor.VDESrv
{
    /// <summary>
    /// Interface for the basic properties of the database
    /// </summary>
    interface IDCObject_MainProperties
    {
        /// <summary>
        /// Manage name into object repository
        /// </summary>
        string DBName { get; }
        /// <summary>
        /// Check if the manage object database is a path to its database structure.
        /// </summary>
        /// <returns>Flag that the database is open</returns>
        bool IsDBOpened();
        /// <summary>
        /// Check if the manage object database is a path to its database structure
        /// </summary>
        /// <returns>Flag that the database is open</returns>
        bool IsDBOpened(int clienId);
        /// <summary>
        /// Check if the database exists
        /// </summary>
        bool IsDBExists { get; }
        /// <summary>
        /// Total number of connections with the database
        /// </summary>
        int OpenedCounter { get; }
        /// <summary>
        /// The repository database table references
        /// </summary>
        Zenledor.VDEFacade.RefTable ReferenseTable { get; }
        /// <summary>
        /// Procedure for managing the 
        /// database base creation process 
        /// </summary>
        void DBCreated();
        /// <summary>
        /// Procedure for managing the database removal process
        /// </summary>
        void DBDeleted();
        /// <summary>
        /// Procedure of opening the database for managing
        /// </summary>
        /// <param name="clientId">Client id represents the database</param>
        void DBOpen(int clientId);
        /// <summary>
        /// Procedure of closing the database managing
        /// </summary>
        /// <param name="clientId">Client id represents the database</param>
        /// <returns>Число, отражающее количество оставшихся открытых подключений ОК</returns>
        int DBClose(int clientId);
        /// <summary>
        /// Access to the controlled object catalog
        /// </summary>
        string DBCatalog { get; }
    }
}
