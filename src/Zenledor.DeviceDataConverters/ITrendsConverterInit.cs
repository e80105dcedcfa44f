namespace Zenledor.DeviceDataConverters
{
    /// <summary>
    /// Prepares a trend converter with the data object to fill, the device configuration (XML
    /// text), the channel settings (an ITrendConverterCfg) and the language of the names;
    /// Finalize releases it.
    /// </summary>
    public interface ITrendsConverterInit
    {
        void Initialize(object dataObject, string bstrDeviceCfg, object trendConverterCfg, ushort primaryLang);

        void Finalize();
    }
}
