namespace Zenledor.VDESrv
{
    /// <summary>
    /// Provider for VDE event log access
    /// </summary>
    public interface IVDEventLogs
    {
        /// <summary>
        /// Opens the event log that belongs to the named database.
        /// </summary>
        IVDEventLog OpenLog(string strDBName);
        void DeleteEventLog(string strDBName);
    }
}
