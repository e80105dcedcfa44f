using System;
using Zenledor.VDEConnectivity;
using Zenledor.TagConversionUtilsLib;

namespace Zenledor.DeviceDataConverters1410Adapter
{
    /// <summary>
    /// Represents an adapt data converter that builds a 1410-220 device configuration.
    /// </summary>
    public class ConverterCfgAdapter
    {
        /// <summary>
        /// Converts a device programming frame and builds a device configuration
        /// data object that contains the 1410-220 pred configuration data.
        /// </summary>
        /// <param name="data">Data buffer with the device programming frame</param>
        /// <param name="size">Data buffer size</param>
        /// <param name="result">Device configuration data object</param>
        public unsafe static void Convert(IntPtr data, uint size, DeviceConfiguration_DO result)
        {
            String datas = null;
            // Decodes exactly size bytes from the unmanaged buffer into text, so data must point
            // to at least that many bytes; a size above int.MaxValue casts negative and throws.
            datas = new String((sbyte*)data.ToPointer(), 0, (int)size);
            ((IAstdDevConfiguration_DO)result).setData(datas);
        }
    }
}
