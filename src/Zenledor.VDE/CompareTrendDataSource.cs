using System;
using System.Collections.Generic;
using Zenledor.VDECompare;
using Zenledor.VDEConnectivity;
using Zenledor.VDEHModel;

namespace Zenledor.VDE
{
    /// <summary>
    /// Makes a trend shown in the trend viewer into a transfer object for the trend compare
    /// window and the clipboard.
    /// </summary>
    class CompareTrendDataSource : CompareDataSourceBase
    {
        public CompareTrendDataSource()
        {
        }

        /// <summary>
        /// The descriptor names the trend by its machine, point, channel and parameter in this
        /// database; the header carries the machine's path and the parameter; the values keep the
        /// order of the points given.
        /// </summary>
        public TrendTransferDO MakeTrendTransferDO(TrendHandlerDO trendHandlerDO,
            List<KeyValuePair<DateTime, float>> trendPoints, MachineNode machineNode)
        {
            TrendTransferDO tdo = new TrendTransferDO();
            tdo.TrendDescriptor.DataSource = m_DatabaseId;
            TrendCompareTransferDOHelper.InitDescriptorGuids(tdo.TrendDescriptor, trendHandlerDO);
            TrendCompareTransferDOHelper.InitMachine(tdo.TrendHeader, machineNode);
            TrendCompareTransferDOHelper.InitParameter(tdo.TrendHeader.ParameterInfo, trendHandlerDO);

            TrendTransferDO.TrendOneValue[] values = new TrendTransferDO.TrendOneValue[trendPoints.Count];
            for (int i = 0; i < trendPoints.Count; i++)
            {
                values[i].Arg = trendPoints[i].Key;
                values[i].Val = trendPoints[i].Value;
            }
            tdo.TrendData = values;
            return tdo;
        }
    }
}
