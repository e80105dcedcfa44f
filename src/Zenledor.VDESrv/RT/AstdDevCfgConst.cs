namespace Zenledor.VDESrv.RT
{
    /// <summary>
    /// Command grants passed to IAstdDevOperation.RequestData. ASTDDEV_CMDID_CHECK_STATE grants
    /// the single command of the first pass over the inspection operations, the check of the
    /// device state; later passes grant the configured number of data commands.
    /// </summary>
    internal static class AstdDevCfgConst
    {
        public const uint ASTDDEV_CMDID_CHECK_STATE = 1;
    }
}
