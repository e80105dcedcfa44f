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
        ASTDDEVCMD_START = E_ASTDDEV_CS_FIRST,
        FIRST_CMD = E_ASTDDEV_CS_FIRST,
        CMD_STEP_TYPE_INIT = E_ASTDDEV_CS_FIRST,
        E_ASTDDEV_CMD_STEP_TYPE_BEGIN = E_ASTDDEV_CS_FIRST,
        ASTD_CMD_STEP_TYPE_ALL = E_ASTDDEV_CS_FIRST,
        V_step_COLLECT_DATA = E_ASTDDEV_CS_FIRST,
        ASTDDEV_CMD_STEP_COMPLETED = E_ASTDDEV_CS_FIRST,
        NEXT_CMD = E_ASTDDEV_CS_NEXT,
        CMD_STEP_TYPE_FINAL = E_ASTDDEV_CS_NEXT,
        ASTDDEV_CMD_STEP_EXECUTING = E_ASTDDEV_CS_NEXT
    }
}
