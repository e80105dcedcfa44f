namespace Zenledor.VDESrv.Operations.StoreInspection2DB
{
    /// <summary>
    /// Callback разработанная для сообщениясобытий Астд-импортера системе оператора.
    /// </summary>
    internal delegate void ErrorRecorder(string subject, string source, string reason, string recommendation);
}
