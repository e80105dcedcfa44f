/*
 * Carries an RTWelnozaTrendsDO with its trend converter configuration and language for
 * ConverterWelnozaTrends.
 */
using Zenledor.DeviceDataConverters;
using Zenledor.VDEConnectivity;

namespace Zenledor.DeviceDataConverters1410
{
    public class RTWelnozaTrends_Config_DO
    {
        public RTWelnozaTrendsDO WelnozaTrends;
        public ITrendConverterCfg WelnozaTrendsConverterCfg;
        public ushort PrimaryLang;
    }
}
