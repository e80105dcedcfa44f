/*
 * Decodes raw inspection blocks into an OnlineDeviceInspectionDO through a ConverterOrbitAdapter.
 * The constructor turns an XML channel list into vibration and tacho bit masks for the adapter,
 * Initialize loads the device configuration and stores the target object, each Convert fills that
 * object from the first block, and FinalConvert returns it.
 */
using System;
using System.Text;
using Zenledor.AstdFilesCommon;
using Zenledor.DeviceDataConverters;
using Zenledor.DeviceDataConverters1410Adapter;
using Zenledor.DomainObjects;
using Zenledor.OnlineDevices;
using Zenledor.VDEConnectivity;
using System.Xml;

namespace Zenledor.DeviceDataConverters1410
{
    public class Converter1410Orbit : IAstdDevConverter, IOrbitConverterInit, IDisposable
    {
        private const byte PERCENT_100 = 100;
        private OnlineDeviceInspectionDO m_DataObject;
        /// <summary>
        /// Created in the constructor from the channel masks and owned by this instance;
        /// Dispose(true) releases it.
        /// </summary>
        private ConverterOrbitAdapter m_ConverterOrbitAdapter;
        private bool m_Disposed;

        public Converter1410Orbit(uint deviceNumber, string channels)
        {
            uint vibroChannelsMask = 0;
            uint tachoChannelsMask = 0;

            XmlDocument output = new XmlDocument();
            // No external resources are resolved while the channel XML is loaded.
            output.XmlResolver = null;
            output.LoadXml(channels);
            foreach (XmlNode vibroChannelNode in output.SelectNodes("/Data/VibroChannels/VibroChannel"))
            {
                // Subtraction binds tighter than the shift, so channel number n sets bit n-1:
                // numbers 1 and 3 give binary 101, which is 5.
                vibroChannelsMask |= (uint)(1 << int.Parse(vibroChannelNode.Attributes["number"].Value) - 1);
            }

            foreach (XmlNode tachoChannelNode in output.SelectNodes("/Data/TachoChannels/TachoChannel"))
            {
                tachoChannelsMask |= (uint)(1 << int.Parse(tachoChannelNode.Attributes["number"].Value) - 1);
            }

            m_ConverterOrbitAdapter = new ConverterOrbitAdapter(deviceNumber, vibroChannelsMask, tachoChannelsMask);
        }

        ~Converter1410Orbit()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (m_Disposed)
            {
                return;
            }

            if (disposing)
            {
                m_ConverterOrbitAdapter.Dispose();
            }

            m_Disposed = true;
        }

        void IAstdDevConverter.Convert(uint dwNumBlocks, ref OnlineDevices.tagAstdDev_DataBlock pDataBlocks, out byte pbPercent)
        {
            // dwNumBlocks is not consulted and progress is reported as complete after one call.
            m_ConverterOrbitAdapter.Convert(pDataBlocks.pData, pDataBlocks.m_dwDataSize, m_DataObject);
            pbPercent = PERCENT_100;
        }

        void IAstdDevConverter.FinalConvert(uint dwNumBlocks, ref OnlineDevices.tagAstdDev_DataBlock pDataBlocks, out object ppvObject)
        {
            ppvObject = m_DataObject;
        }

        void IAstdDevConverter.Reset()
        {
        }

        void IOrbitConverterInit.Initialize(object dataObject, string deviceCfg, ushort channelCount)
        {
            m_ConverterOrbitAdapter.LoadDeviceConfiguration(deviceCfg);
            m_DataObject = (OnlineDeviceInspectionDO)dataObject;
        }

        void IOrbitConverterInit.Finalize()
        {
            m_ConverterOrbitAdapter.Dispose();
        }
    }
}
