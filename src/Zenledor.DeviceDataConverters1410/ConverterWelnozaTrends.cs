/*
 * Decodes Welnoza trend blocks into an RTWelnozaTrendsDO via ConverterWelnozaTrendsAdapter.
 * Initialize accepts either that object or an RTWelnozaTrends_Config_DO wrapper, registers the
 * target with the adapter and configures it. Convert fills the stored object from the first block
 * on each call, FinalConvert returns it, and ClearData swaps in an empty object with the same
 * layout.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Zenledor.DeviceDataConverters;
using Zenledor.DeviceDataConverters1410Adapter;
using Zenledor.DomainObjects;
using Zenledor.OnlineDevices;
using Zenledor.VDEConnectivity;

namespace Zenledor.DeviceDataConverters1410
{
    public class ConverterWelnozaTrends : IAstdDevConverter, IWelnozaTrendsConverterInit
    {
        private const byte PERCENT_100 = 100;
        private RTWelnozaTrendsDO m_DataObject;
        private ConverterWelnozaTrendsAdapter m_ConverterWelnozaTrendsAdapter;

        public ConverterWelnozaTrends()
        {
            m_ConverterWelnozaTrendsAdapter = new ConverterWelnozaTrendsAdapter();
        }

        /// <summary>
        /// Builds a fresh object with the same vibration channel keys, the same parameter property
        /// objects and new empty mean values, then replaces m_DataObject; for example a channel 2
        /// with three parameters becomes channel 2 with three blank entries. Convert passes the
        /// current m_DataObject to the adapter explicitly.
        /// </summary>
        public void ClearData()
        {
            RTWelnozaTrendsDO data = new RTWelnozaTrendsDO();
            foreach (KeyValuePair<ushort, OnlineDeviceWelnozaTrendsVibroChannelDO> pair in m_DataObject.VibroChannels)
            {
                OnlineDeviceWelnozaTrendsVibroChannelDO onlineDeviceWelnozaTrendsVibroChannelDO = new OnlineDeviceWelnozaTrendsVibroChannelDO();
                List<KeyValuePair<ParameterProperties, OnlineDeviceWelnozaTrendParamMeanDO>> paramses = new List<KeyValuePair<ParameterProperties, OnlineDeviceWelnozaTrendParamMeanDO>>();
                foreach (KeyValuePair<ParameterProperties, OnlineDeviceWelnozaTrendParamMeanDO> pair2 in pair.Value.Params)
                {
                    paramses.Add(new KeyValuePair<ParameterProperties, OnlineDeviceWelnozaTrendParamMeanDO>(pair2.Key, new OnlineDeviceWelnozaTrendParamMeanDO()));
                }
                onlineDeviceWelnozaTrendsVibroChannelDO.Params = paramses;
                // The number list is copied, so later changes to the new list leave the old object
                // untouched.
                onlineDeviceWelnozaTrendsVibroChannelDO.ParameterNumbers = new List<ushort>(pair.Value.ParameterNumbers);
                data.VibroChannels.Add(pair.Key, onlineDeviceWelnozaTrendsVibroChannelDO);
            }
            m_DataObject = data;
        }

        void IAstdDevConverter.Convert(uint dwNumBlocks, ref OnlineDevices.tagAstdDev_DataBlock pDataBlocks, out byte pbPercent)
        {
            m_ConverterWelnozaTrendsAdapter.Convert(pDataBlocks.pData, pDataBlocks.m_dwDataSize, m_DataObject);
            pbPercent = PERCENT_100;
        }

        void IAstdDevConverter.FinalConvert(uint dwNumBlocks, ref OnlineDevices.tagAstdDev_DataBlock pDataBlocks, out object ppvObject)
        {
            ppvObject = m_DataObject;
        }

        void IAstdDevConverter.Reset()
        {
        }

        private bool Is_kPa_Object(object dataObject)
        {
            return dataObject is RTWelnozaTrends_Config_DO;
        }

        void IWelnozaTrendsConverterInit.Initialize(object dataObject, string bstrDeviceCfg)
        {
            // Both branches hand the target to the adapter through SetDataObject before
            // configuring it; the wrapper branch adds the trend converter configuration and
            // language, while the other loads only the device configuration.
            if (Is_kPa_Object(dataObject))
            {
                this.m_DataObject = ((RTWelnozaTrends_Config_DO)dataObject).WelnozaTrends;
                ITrendConverterCfg welnozaTrendsConverterCfg = ((RTWelnozaTrends_Config_DO)dataObject).WelnozaTrendsConverterCfg;
                ushort primaryLang = ((RTWelnozaTrends_Config_DO)dataObject).PrimaryLang;

                m_ConverterWelnozaTrendsAdapter.SetDataObject(m_DataObject);
                m_ConverterWelnozaTrendsAdapter.Init(primaryLang, welnozaTrendsConverterCfg, bstrDeviceCfg);
            }
            else
            {
                this.m_DataObject = (RTWelnozaTrendsDO)dataObject;

                m_ConverterWelnozaTrendsAdapter.SetDataObject(m_DataObject);
                m_ConverterWelnozaTrendsAdapter.LoadDeviceConfiguration(bstrDeviceCfg);
            }
        }

        void IWelnozaTrendsConverterInit.Finalize()
        {
        }
    }
}
