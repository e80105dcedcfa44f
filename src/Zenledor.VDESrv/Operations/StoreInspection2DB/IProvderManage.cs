namespace Zenledor.VDESrv.Operations.StoreInspection2DB
{
    /// <summary>
    /// Интерфейс для возможности перезапуска провайдера
    /// </summary>
    internal interface IProvderManage
    {
        /// <summary>
        /// Reuses the provider with a new connection, handler and writer.
        /// </summary>
        void ReInitialize(SQLTransactConnection sqlConnection, OperationHandler currentHandler, MessageWriter mWriter);
        void Clear();
    }
}
