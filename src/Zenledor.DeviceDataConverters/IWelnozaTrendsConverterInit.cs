namespace Zenledor.DeviceDataConverters
{
    /// <summary>
    /// Prepares a converter of the real-time trends with the data object to fill and the device
    /// configuration (XML text); Finalize releases it.
    /// </summary>
    public interface IWelnozaTrendsConverterInit
    {
        void Initialize(object dataObject, string bstrDeviceCfg);

        void Finalize();
    }
}
