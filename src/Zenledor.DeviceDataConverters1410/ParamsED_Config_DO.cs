/*
 * Carries a ParamsED_DO with its trend converter configuration and language for
 * Converter1410ParamsED.
 */
using Zenledor.DeviceDataConverters;
using Zenledor.VDEConnectivity;

namespace Zenledor.DeviceDataConverters1410
{
    public class ParamsED_Config_DO
    {
        public ParamsED_DO ParamsED;
        public ITrendConverterCfg ParamsEDConverterCfg;
        public ushort PrimaryLang;
    }
}
