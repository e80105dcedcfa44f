namespace Zenledor.DeviceDataConverters
{
    /// <summary>
    /// Prepares a configuration converter: Initialize gives it the data object to fill,
    /// Finalize releases it when the operation is over.
    /// </summary>
    public interface ICfgConverterInit
    {
        void Initialize(object dataObject);

        void Finalize();
    }
}
