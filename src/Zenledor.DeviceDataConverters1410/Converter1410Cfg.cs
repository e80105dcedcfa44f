/*
 * Decodes a device configuration block into a caller-supplied DeviceConfiguration_DO. Initialize
 * stores the target object, each Convert passes the first block's raw bytes and size to
 * ConverterCfgAdapter to fill it, and FinalConvert hands the same object back.
 */
using System;
using System.Text;
using Zenledor.AstdFilesCommon;
using Zenledor.DomainObjects;
using Zenledor.DeviceDataConverters;
using Zenledor.DeviceDataConverters1410Adapter;
using Zenledor.OnlineDevices;
using Zenledor.VDEConnectivity;

namespace Zenledor.DeviceDataConverters1410
{
    public class Converter1410Cfg : IAstdDevConverter, ICfgConverterInit
    {
        private const byte PERCENT_100 = 100;
        private DeviceConfiguration_DO m_DataObject;

        void IAstdDevConverter.Reset()
        {
        }

        void IAstdDevConverter.Convert(uint dwNumBlocks, ref OnlineDevices.tagAstdDev_DataBlock pDataBlocks, out byte pbPercent)
        {
            // Only the referenced first block is read and dwNumBlocks is not consulted, so
            // progress is always reported as complete after one call.
            ConverterCfgAdapter.Convert(pDataBlocks.pData, pDataBlocks.m_dwDataSize, m_DataObject);
            pbPercent = PERCENT_100;
        }

        void IAstdDevConverter.FinalConvert(uint dwNumBlocks, ref OnlineDevices.tagAstdDev_DataBlock pDataBlocks, out object ppvObject)
        {
            ppvObject = m_DataObject;
        }

        void ICfgConverterInit.Initialize(object dataObject)
        {
            m_DataObject = (DeviceConfiguration_DO)dataObject;
        }

        void ICfgConverterInit.Finalize()
        {
        }
    }
}
