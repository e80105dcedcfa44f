namespace Zenledor.VDESrv
{
    /// <summary>
    /// Interface for notification of changes in the database(object) 
    /// </summary>
    interface IDCObject_ChangeBroadCast
    {
        /// <summary>
        /// Maintain changes in the database content(metaslopes)
        /// </summary>
        /// <param name="clientSource">Changes data id</param>
        void DBDataChangedBroadcast(ClientHandler clientSource);

        /// <summary>
        /// Maintain changes in the database content(metaslopes)
        /// </summary>
        /// <param name="clientSource">Changes data id</param>
        void DBStructChangedBroadcast(ClientHandler clientSource);
    }
}
