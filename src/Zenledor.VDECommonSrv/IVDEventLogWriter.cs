namespace Zenledor.VDECommonSrv
{
    using Zenledor.VDEConnectivity;

    /// <summary>
    /// Интерфейс к провайдеру службы EventLog
    /// </summary>
    public interface IVDEventLogWriter
    {
        /// <summary>
        /// Запись EventLog записи
        /// </summary>
        /// <param name="evLogRecord">Запись EventLog</param>
        void Write(VDEventLogRecord evLogRecord);
    }
}
