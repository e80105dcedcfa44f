namespace Zenledor.DeviceDataConverters
{
    /// <summary>
    /// Prepares an orbit converter with the data object to fill, the device configuration
    /// (XML text) and the number of channels; Finalize releases it.
    /// </summary>
    public interface IOrbitConverterInit
    {
        void Initialize(object dataObject, string bstrDeviceCfg, ushort channelCount);

        void Finalize();
    }
}
