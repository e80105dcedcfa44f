namespace Zenledor.DeviceDataConverters
{
    /// <summary>
    /// Prepares a converter of parameter values with the data object to fill and the device
    /// configuration (XML text); Finalize releases it.
    /// </summary>
    public interface IParamsEDConverterInit
    {
        void Initialize(object dataObject, string bstrDeviceCfg);

        void Finalize();
    }
}
