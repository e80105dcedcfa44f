namespace Zenledor.VDEHModel
{
    /// <summary>
    /// ClientMode enumelerator.
    /// </summary>
    public enum ClientMode
    {
        /// <summary>
        /// Node factories build editable nodes only for EditingMode; other modes give read-only
        /// nodes.
        /// </summary>
        UnknownMode = -1,
        EditingMode = 1,
        AnalyseMode = 2,
        RTMode = 3
    }
}
