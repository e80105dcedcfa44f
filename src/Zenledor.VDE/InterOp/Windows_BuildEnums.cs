namespace Zenledor.VDE
{
    /// <summary>
    /// Window message numbers of Windows (WinUser.h).
    /// </summary>
    enum Windows_BuildEnums
    {
        WM_NCPAINT = 0x0085
    }
}
