using System;

namespace Zenledor.DeviceDataConverters
{
    /// <summary>
    /// Prepares an inspection converter with the data object to fill, the device configuration
    /// (XML text) and the measurement time; Finalize releases it.
    /// </summary>
    public interface IInspectionConverterInit
    {
        void Initialize(object dataObject, string bstrDeviceCfg, DateTime mesurementTime);

        void Finalize();
    }
}
