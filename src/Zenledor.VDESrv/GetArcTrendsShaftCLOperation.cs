/*
 * For each filter entry, loads the archived shaft central line trend of that entry's machine and
 * point over the whole time range. The result is stored at the same index in the result array. Any
 * exception is reported with the client and database name and then rethrown.
 */
using System;
using Zenledor.VDEConnectivity;
using Zenledor.VDEFacade;

namespace Zenledor.VDESrv
{
    internal sealed class GetArcTrendsShaftCLOperation : BaseOperation
    {
        private readonly ShaftCLFilterDO[] m_Filter;
        private readonly ShaftCentralLineDO[] m_Result;

        public GetArcTrendsShaftCLOperation(
             BaseOperation parentOperation,
             IDCObject_MainProperties contextObject,
            ShaftCLFilterDO[] filter) : base(parentOperation, contextObject)
        {
            m_OperationName = ResourceLoaderStr.GetString("GetArcTrendsShaftCLOperation");
            m_OperationAction = OperationActionType.DataRead;
            m_CurrentHandler.RequestedBlockState = BlockState.BlockForRead;
            m_CurrentHandler.Rights = ReqRights.R;
            m_UseSQL = true;

            m_Filter = filter;
            // The result array is sized from the filter when the operation is constructed. Its
            // entries stay null until DoExecute fills them, and entries after a failing one stay
            // null.
            m_Result = new ShaftCentralLineDO[filter.Length];
        }

        public override bool GetResult(out object Result)
        {
            Result = m_Result;
            return true;
        }
     
        public override void DoExecute()
        {
            try
            {
                for (int i = 0; i < m_Filter.Length; i++)
                {
                    // Passing DateTime.MinValue and DateTime.MaxValue places no limit on the time
                    // range.
                    m_Result[i] = GetShaftCLData.GetArcTrendShaftCLData(m_SQLConnection, m_Filter[i].MachineID, m_Filter[i].PointID, DateTime.MinValue, DateTime.MaxValue);

                }
            }
            catch (Exception exc)
            {
                VDException.Report(exc, m_CurrentHandler.CurrentClientHandler.ClientName, m_ContextObject.DBName);
                throw;
            }
        }
    }
}
