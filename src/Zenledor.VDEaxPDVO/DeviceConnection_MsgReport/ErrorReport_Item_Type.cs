namespace DeviceConnection_MsgReport
{
    /// <summary>
    /// Explicit int values fix the numeric codes: Warn is 0, Error is 1.
    /// </summary>
    public enum ErrorReport_Item_Type : int
    {
        /// <summary>
        /// 警告
        /// </summary>
        Warn = 0,
        /// <summary>
        /// 錯誤
        /// </summary>
        Error = 1
    }
}
