/*
 * Reads trend data for a list of devices in three stages. First it runs one child operation per
 * device to get that device's trend converter configuration. Next it passes the configs to the
 * business logic to fetch the trends. Finally it parses the result and stores it into the cache
 * for the given node, using the operation's SQL connection and the client's ID.
 */
using System;
using System.Text;
using System.Collections.Generic;
using Zenledor.VDEConnectivity;
using Zenledor.VDEFacade;
using Zenledor.DomainObjects;
using Zenledor.VDESrv.RT.Cache;

namespace Zenledor.VDESrv.RT
{
	#region GetTrendOperation

	/// <summary>
	/// Summary description for GetTrendOperation.
	/// </summary>
    internal class GetTrendOperation : RTBaseOperation
    {
        protected Dictionary<Guid, DeviceTrendFamilyDO> m_DataObject;
        protected List<Guid> m_DeviceID;
        private Guid m_NodeID;
        private bool m_isNodeMachine;
        private List<Guid> m_WrongPoints;
        public GetTrendOperation(
            BaseOperation parentOperation,
            IDCObject_MainProperties contextObject,
            List<Guid> deviceID, Guid nodeID, bool isNodeMachine, List<Guid> wrongPoints)
            : base(parentOperation, contextObject)
        {
            this.m_OperationName = ResourceLoaderStr.GetString("RTOpName_GetTrendData");
            this.m_ActivityName = ResourceLoaderStr.GetString("RTMsg_ReadingDeviceData");

            m_DeviceID = deviceID;

            m_OperationAction = OperationActionType.DataRead;
            this.m_CurrentHandler.RequestedBlockState = BlockState.BlockForRead;
            this.m_CurrentHandler.Rights = ReqRights.R;
            this.m_UseSQL = true;
            this.m_NodeID = nodeID;
            this.m_isNodeMachine = isNodeMachine;
            this.m_WrongPoints = wrongPoints;
        }

        protected override void DoOperationBody(out bool fCancelled)
        {
            m_DataObject = null;

            m_IsHaveResults = false;

            // Get converter cfg
            Dictionary<Guid, DeviceDataConverters.ITrendConverterCfg> cfg = new Dictionary<Guid, DeviceDataConverters.ITrendConverterCfg>();

            // Each child runs synchronously through ExecuteOperation and is disposed before the
            // next one; its result is cast to TrendConverterCfg. A device ID listed twice makes
            // Dictionary.Add throw ArgumentException.
            foreach (Guid d in m_DeviceID)
            {
                Guid id = d;
                GetTrendConverterCfgOperation op = new GetTrendConverterCfgOperation(this, m_ContextObject, id);
                op.Initialize(m_Dispatcher, m_CurrentHandler.CurrentClientHandler);
                op.ExecuteOperation(null);
                object r;
                op.GetResult(out r);
                op.Dispose();
                cfg.Add(d, (TrendConverterCfg)r);
            }


            m_BusinessLogic.GetTrendData(m_CurrentHandler.CurrentClientHandler, m_DeviceID, cfg, out m_DataObject, out fCancelled);
            // On cancel the method returns before parsing and caching, leaving m_IsHaveResults
            // false.
            if (fCancelled)
                return;

            TrendsParser parser = new TrendsParser(m_DataObject, this.m_SQLConnection, this.m_ContextObject.ReferenseTable, this.m_CurrentHandler.CurrentClientHandler.ClientId);
            // The activity name is switched and progress is set to 100 before parsing, so the read
            // phase shows as finished while the cache is filled.
            m_ActivityName = ResourceLoaderStr.GetString("RTMsg_PreparingDeviceData");

            OnBLProgressChanged(100);
            // The parser receives the node ID, whether that node is a machine, and the list of
            // wrong points.
            parser.ParseAndStoreToCache(m_NodeID, m_isNodeMachine, m_WrongPoints);
            m_IsHaveResults = true;
        }

        public override bool GetResult(out object Result)
        {
            DeviceTrendFamilyDO r =
                null;
            Result = r;
            return
                false;
        }
    }

	#endregion GetTrendOperation
}
