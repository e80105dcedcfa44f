namespace Zenledor.OnlineDevices
{
    /// <summary>
    /// Step of IAstdDevOperation.RequestData: the first step (0) starts the operation anew,
    /// the next steps go on with the one already started.
    /// </summary>
    public enum E_ASTDDEV_CMD_STEP_TYPE
    {
        E_ASTDDEV_CS_FIRST = 0,
        E_ASTDDEV_CS_NEXT = 1,
    }
}
