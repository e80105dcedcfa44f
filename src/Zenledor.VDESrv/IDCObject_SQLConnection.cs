namespace Zenledor.VDESrv
{
    /// <summary>
    /// Manages per-client database connections and direct SQL Server connections.
    /// </summary>
    interface IDCObject_SQLConnection
    {
        #region Доступ к подключениям ОК

        /// Описание:
        /// Для доступа к управлению подключениями ОК
        /// The CheckSQLService method checks for the SQL server
        void CheckSQLService();
        /// <summary>
        /// Stores a connection together with its reference table.
        /// </summary>
        void SetDBConnection(System.Data.SqlClient.SqlConnection dbconnection, Zenledor.VDEFacade.RefTable reftable);
        /// Описание:
        /// Закрывает подключение для работы с БД
        void CloseDatBConnection(int clientId);
        /// Описание:
        /// Возвращает подключнеие для работы с БД
        System.Data.SqlClient.SqlConnection GetDatBConnection(int clienId);
        #endregion

        /// Описание:
        /// Подключается к MS SQL и возвращает этот коннект
        System.Data.SqlClient.SqlConnection SQLConnect(string dbName);
        /// Описание:
        /// Подключается к MS SQL и возвращает этот коннект
        System.Data.SqlClient.SqlConnection SQLConnect();
    }
}
