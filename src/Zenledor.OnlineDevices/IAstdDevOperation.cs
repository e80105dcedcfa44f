namespace Zenledor.OnlineDevices
{
    /// <summary>
    /// One operation of a device driver: Initialize takes the converter and the operation's
    /// parameters, RequestData starts (first step) or continues it, GetData hands back the data
    /// object or the current percent, and Finalize stops it and releases what it holds.
    /// </summary>
    public interface IAstdDevOperation
    {
        void Initialize(IAstdDevConverter pIAstdDevConverter, object varParams, out uint pdwCmdCount);

        void Finalize();

        void RequestData(E_ASTDDEV_CMD_STEP_TYPE eCmdStep, uint dwGrantCmd, out uint pdwUsedCmd);

        void GetData(out object ppUnk);

        void GetStatistics(out IAstdDevStatistics pIAstdDevStatistics);
    }
}
