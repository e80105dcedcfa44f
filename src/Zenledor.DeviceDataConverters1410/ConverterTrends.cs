/*
 * Decodes trend blocks into a DeviceTrendFamilyCOM_DO via ConverterTrendsAdapter. Initialize
 * stores the target object and initializes the adapter with the language, trend converter
 * configuration and device configuration; Convert fills the object from the first block of each
 * call, and FinalConvert lets the adapter complete the object before returning it.
 */
using System;
using System.Text;
using Zenledor.DeviceDataConverters;
using Zenledor.DeviceDataConverters1410Adapter;
using Zenledor.OnlineDevices;
using Zenledor.VDEConnectivity;

namespace Zenledor.DeviceDataConverters1410
{
    public class ConverterTrends : IAstdDevConverter, ITrendsConverterInit
    {
        private const byte PERCENT_100 = 100;
        private DeviceTrendFamilyCOM_DO m_DataObject;
        private ConverterTrendsAdapter m_ConverterTrendsAdapter;
        private bool m_Disposed;

        public ConverterTrends()
        {
            m_ConverterTrendsAdapter = new ConverterTrendsAdapter();
        }

        ~ConverterTrends()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The adapter is disposed only on an explicit Dispose, never from the finalizer, and
        /// repeated calls do nothing.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (m_Disposed)
            {
                return;
            }

            if (disposing)
            {
                m_ConverterTrendsAdapter.Dispose();
            }

            m_Disposed = true;
        }

        void IAstdDevConverter.Convert(uint dwNumBlocks, ref OnlineDevices.tagAstdDev_DataBlock pDataBlocks, out byte pbPercent)
        {
            m_ConverterTrendsAdapter.Convert(pDataBlocks.pData, pDataBlocks.m_dwDataSize, m_DataObject);
            pbPercent = PERCENT_100;
        }

        void IAstdDevConverter.FinalConvert(uint dwNumBlocks, ref OnlineDevices.tagAstdDev_DataBlock pDataBlocks, out object ppvObject)
        {
            // The adapter completes the accumulated trend data in place before the same object is
            // returned.
            m_ConverterTrendsAdapter.FinalConvert(m_DataObject);

            ppvObject = m_DataObject;
        }

        void IAstdDevConverter.Reset()
        {
        }

        void ITrendsConverterInit.Initialize(object dataObject, string bstrDeviceCfg, object trendConverterCfg, ushort primaryLang)
        {
            m_DataObject = (DeviceTrendFamilyCOM_DO)dataObject;
            // trendConverterCfg must implement ITrendConverterCfg, or the cast throws.
            m_ConverterTrendsAdapter.Init(primaryLang, (ITrendConverterCfg)trendConverterCfg, bstrDeviceCfg);
        }

        void ITrendsConverterInit.Finalize()
        {
        }
    }
}
