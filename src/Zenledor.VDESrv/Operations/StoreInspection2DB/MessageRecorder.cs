namespace Zenledor.VDESrv.Operations.StoreInspection2DB
{
    /// <summary>
    /// Callback реализованный для сообщениясобытий Астд-импортера системе оператора.
    /// </summary>
    internal delegate void MessageRecorder(string subject, string source, string reason, string recommendation);
}
