namespace Zenledor.OnlineDevices
{
    /// <summary>
    /// Driver of one online device: Initialize binds it to its port access object, address and
    /// locale, and GetOperation creates the operation for an E_ASTDDEV_OPERATION_IDS value.
    /// </summary>
    public interface IAstdDevDriver
    {
        void Initialize(object pPortAccessObject, string bstrAddress, uint dwLangID);

        void Finalize();

        void GetOperation(uint dwOperationID, out IAstdDevOperation pIAstdDevOperation);

        void GetStatistics(out IAstdDevStatistics pIAstdDevStatistics);
    }
}
