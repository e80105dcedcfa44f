/*
 * Decodes parameter blocks into a ParamsED_DO through ConverterParamsEDAdapter. Initialize accepts
 * either a plain ParamsED_DO or a ParamsED_Config_DO wrapper and configures the adapter to match;
 * each Convert fills the stored object from the first block, and FinalConvert returns it.
 */
using System;
using System.Text;
using Zenledor.DeviceDataConverters;
using Zenledor.DeviceDataConverters1410Adapter;
using Zenledor.OnlineDevices;
using Zenledor.VDEConnectivity;

namespace Zenledor.DeviceDataConverters1410
{
    public class Converter1410ParamsED : IAstdDevConverter, IParamsEDConverterInit
    {
        private const byte PERCENT_100 = 100;
        private ParamsED_DO m_DataObject;
        private ConverterParamsEDAdapter m_ConverterParamsEDAdapter;

        public Converter1410ParamsED()
        {
            m_ConverterParamsEDAdapter = new ConverterParamsEDAdapter();
        }

        void IAstdDevConverter.Convert(uint dwNumBlocks, ref OnlineDevices.tagAstdDev_DataBlock pDataBlocks, out byte pbPercent)
        {
            m_ConverterParamsEDAdapter.Convert(pDataBlocks.pData, pDataBlocks.m_dwDataSize, m_DataObject);
            pbPercent = PERCENT_100;
        }

        void IAstdDevConverter.FinalConvert(uint dwNumBlocks, ref OnlineDevices.tagAstdDev_DataBlock pDataBlocks, out object ppvObject)
        {
            ppvObject = m_DataObject;
        }

        void IAstdDevConverter.Reset()
        {
        }

        /// <summary>
        /// True only for the wrapper type; a plain ParamsED_DO or any other object gives false.
        /// </summary>
        private bool Is_kPa_Object(object dataObject)
        {
            return dataObject is ParamsED_Config_DO;
        }

        void IParamsEDConverterInit.Initialize(object dataObject, string bstrDeviceCfg)
        {
            // A wrapper supplies the target object, a trend converter configuration and a
            // language, and the adapter is initialized with all three plus the device
            // configuration. Otherwise dataObject is cast directly, which throws
            // InvalidCastException for any other type, and only the device configuration is
            // loaded.
            if (Is_kPa_Object(dataObject))
            {
                this.m_DataObject = ((ParamsED_Config_DO)dataObject).ParamsED;
                ITrendConverterCfg paramsEDConverterCfg = ((ParamsED_Config_DO)dataObject).ParamsEDConverterCfg;
                ushort primaryLang = ((ParamsED_Config_DO)dataObject).PrimaryLang;

                m_ConverterParamsEDAdapter.Init(primaryLang, paramsEDConverterCfg, bstrDeviceCfg);
            }
            else
            {
                this.m_DataObject = (ParamsED_DO)dataObject;

                m_ConverterParamsEDAdapter.LoadDeviceConfiguration(bstrDeviceCfg);
            }
        }

        void IParamsEDConverterInit.Finalize()
        {
        }
    }
}
