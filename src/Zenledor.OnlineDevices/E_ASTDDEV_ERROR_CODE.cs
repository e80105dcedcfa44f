namespace Zenledor.OnlineDevices
{
    /// <summary>
    /// Results of the device operations as HRESULT values. PROCESSIDLE is what GetData raises
    /// when the operation has ended without a data object (its converter kept the data).
    /// </summary>
    public enum E_ASTDDEV_ERROR_CODE : uint
    {
        ASTDDEV_ERROR_NOERROR = 0x00000000,
        ASTDDEV_ERROR_PROCESSIDLE = 0xee0b0009,
    }
}
