/*
 * Connects a client to a machine's devices as an operation. The body first runs a child topology
 * operation to completion and reports 20 percent progress. It then has the business logic connect
 * with that topology and stores the returned data in the client's trends cache as device
 * configurations. Progress reported by the business logic is rescaled into the remaining 80
 * percent, and cancelling disconnects the client.
 */
using System;

using Zenledor.DomainObjects;
using System.Collections.Generic;

using VDEConnectivity = Zenledor.VDEConnectivity;
using Zenledor.VDESrv.RT.Cache;
using Zenledor.VDEConnectivity;
namespace Zenledor.VDESrv.RT
{
    /// <summary>
    /// Operation to connect to the devices of a machine.
    /// </summary>
    class ConnectOperation : RTBaseOperation
    {
        /// <summary>
        /// Holds the connect result. It is cleared at the start of each run, passed to the trends
        /// cache and returned by GetResult.
        /// </summary>
        protected SortedDictionary<Guid, object> m_DataObject;
        const int GET_TOPOLOGY_PERCENT_VALUE = 20;

        protected Guid m_MachineID = Guid.Empty;
       
        public ConnectOperation(BaseOperation parentOperation,
                             IDCObject_MainProperties contextObject,     //Object that is modified.
							 Guid machineID)
            : base(parentOperation, contextObject)
        {
			m_OperationName = ResourceLoaderStr.GetString("RTOpName_Connect");
			m_ActivityName = ResourceLoaderStr.GetString("RTMsg_Connect");
            m_MachineID = machineID;
            m_OperationAction = OperationActionType.DataRead;
            m_CurrentHandler.RequestedBlockState = BlockState.BlockNone;
            m_CurrentHandler.Rights = ReqRights.R;
        }

        /// <summary>
        /// The operation body. This code is running in a separate thread.
        /// Whether exception during execution or not the thread is always finished by setting m_DoneEvent
        /// </summary>
        protected override void DoOperationBody(out bool fCancelled)
        {
            // Reset first, so a run that fails before Connect leaves no earlier result visible to
            // GetResult.
            m_DataObject = null;
            m_IsHaveResults = false;
            
            object Result = null;
            GetTopologyOperation topologyOperation = new GetTopologyOperation(this, m_ContextObject,
                                                                              m_MachineID);
            topologyOperation.Initialize(m_Dispatcher, m_CurrentHandler.CurrentClientHandler);
            topologyOperation.ExecuteOperation(null);

            topologyOperation.GetResult(out Result);
            topologyOperation.Dispose();

            // If the child result is not a DeviceTopology, null is passed on to Connect.
            DeviceTopology topology = Result as DeviceTopology;

            SendProgress(GET_TOPOLOGY_PERCENT_VALUE, m_AsyncOperation, m_ActivityName);
            
            m_BusinessLogic.GetTrendConverterCfgExec = new Executor_GetTrendConverterCfgOperation(m_ContextObject,
                m_Dispatcher, m_CurrentHandler.CurrentClientHandler);

            m_BusinessLogic.Connect(m_CurrentHandler.CurrentClientHandler,
                                    m_ContextObject.DBName, m_MachineID, topology, out m_DataObject, out fCancelled);

            Cache.TrendsCacheRT trendsCache = TrendsCacheRT.GetInstance(m_CurrentHandler.CurrentClientHandler.ClientId);
            trendsCache.SaveDevicesConfigs(m_DataObject);
            
            m_IsHaveResults = true;
        }
        protected override void OnCancelled()
        {
            m_BusinessLogic.Disconnect(m_CurrentHandler.CurrentClientHandler, false);
        }
        /// <summary>
        /// Provides new MMM progress value.
        /// </summary>
        /// <param name="progressValue"> progress value in %.</param>
        /// <returns>None.</returns>
        protected override void OnBLProgressChanged(int progressValue)
        {
            // Maps 0 to 100 percent onto 20 to 100 percent: a value of 50 becomes 20 + 0.5 * 80 =
            // 60.
            progressValue = GET_TOPOLOGY_PERCENT_VALUE +
                            (int)((double)progressValue/100 * (100 - GET_TOPOLOGY_PERCENT_VALUE));
            base.OnBLProgressChanged(progressValue);
        }
        public override bool GetResult(out Object Result)
        {
            Result = m_DataObject;
            // The result is handed out through Result, and the return value is false in every
            // case.
            return false;
        }
    }
}
