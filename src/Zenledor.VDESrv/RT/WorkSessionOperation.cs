/*
 * Holds one client's real-time work session against the BusinessLogic singleton. OpenSession
 * captures the client handler, subscribes to ParamsED events and activates the periodic operations
 * workspace, and CloseSession undoes those steps in the same order. Dispose also force-releases
 * the client and clears the ShaftCL filter. Incoming ParamsED events either update a per-device
 * map or record an error, both under one lock. ParamsEDData hands out copies of that map, or
 * throws the recorded error.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Text;
using Zenledor.VDEConnectivity;
using Zenledor.VDEFacade;
using Zenledor.VDECommon;
using Zenledor.OnlineDevices;
using Zenledor.DomainObjects;

namespace Zenledor.VDESrv.RT
{
    class WorkSessionOperation : BaseOperation
    {
        private const int SUMMARY_MAX_WEIGHT = 5;

        // Event handler for ParamsED events
        private readonly EventHandler<ParamsEDEventArgs> m_BLParamsEDRead;
        /// <summary>
        /// Guards m_ParamsEDData and m_Error, which the event handler writes and the ParamsEDData
        /// getter reads. InitializeRTCommands takes the same lock.
        /// </summary>
        private readonly object m_ParamsEDLock = new object();

        SortedDictionary<Guid, ParamsED_DO> m_ParamsEDData;

        // This is for Exceptions caused by inproper ParamsED
        VDESRTSessionFailedException m_Error = null;

        // This is for dispathing the secondary SRT data update operations
        readonly PeriodicOperationsWorkSpace m_PeriodicOperatoinsDispatcher;
        readonly RTAtomicOperationProvider m_RTAtomicOperationProvider;

        public WorkSessionOperation(BaseOperation parentOperation, IDCObject_MainProperties contextObject)
            : base(parentOperation, contextObject)
        {
            m_OperationName = ResourceLoaderStr.GetString("RTOpName_WorkSession");
            // Kept in a field so the same delegate is added in OpenSession and removed in
            // CloseSession and Dispose.
            m_BLParamsEDRead = new EventHandler<ParamsEDEventArgs>(OnParamsEDRead);
            m_ParamsEDData = new SortedDictionary<Guid, ParamsED_DO>();
            m_OperationAction = OperationActionType.DataRead;
            m_CurrentHandler.RequestedBlockState = BlockState.BlockNone;
            m_CurrentHandler.Rights = ReqRights.R;
            m_RTAtomicOperationProvider = new RTAtomicOperationProvider();
            m_PeriodicOperatoinsDispatcher = new PeriodicOperationsWorkSpace(SUMMARY_MAX_WEIGHT, 
                BusinessLogic.Instance.PeriodicOperationsController, BusinessLogic.Instance, m_CurrentHandler
                );
        }

        public PeriodicOperationsWorkSpace PeriodicOperatoinsDispatcher { get { return m_PeriodicOperatoinsDispatcher; } }


        public void InitializeRTCommands(List<QueryParameterShellDO> dataForCommands)
        {
            lock (m_ParamsEDLock)
            {
                // Runs under the ParamsED lock, so the subscription cannot interleave with the
                // operations restart that a ParamsED data event triggers.
                m_RTAtomicOperationProvider.SubscribeForPeriodicDataFrom(dataForCommands);            
            }
        }

        // This is for performat operation, could be removed after operation lirary createion
        public SortedDictionary<Guid, ParamsED_DO> ParamsEDData
        {
            get
            {
                lock (m_ParamsEDLock)
                {
                    // An error stored by a non-Data event is rethrown on every read until a later
                    // Data event clears it.
                    if (m_Error != null)
                    {
                        throw m_Error;
                    }
                    // A copy is returned, so callers read the property again to see later updates
                    // made by the event handler.
                    return new SortedDictionary<Guid, ParamsED_DO>(m_ParamsEDData);
                }
            }
        }

        // Event handler for ParamsED events
        public void OnParamsEDRead(object sender, ParamsEDEventArgs e)
        {
            lock (m_ParamsEDLock)
            {
                // A Data event changes only the entry for e.DeviceGuid. A non-null object adds or
                // replaces that entry, a null object removes it, and a null for an absent device
                // changes nothing. Every Data event, even one for an absent device, also clears
                // the stored error and restarts the periodic operations while the lock is still
                // held.
                if (e.DataType == ParamsEDArgsType.Data)
                {
                    if (e.DataObject != null)
                    { 
                        m_ParamsEDData[e.DeviceGuid] = e.DataObject;
                    }
                    else if (m_ParamsEDData.ContainsKey(e.DeviceGuid))
                    {
                        m_ParamsEDData.Remove(e.DeviceGuid);
                    }
                    
                    m_Error = null; // Warning changing the ParamaEDData clears the Errors

                    //restart SRT Operations
                    m_PeriodicOperatoinsDispatcher.RestartOperations(e);
                }
                else
                {
                    // Any other event type drops the data for every device and stores e.Error, so
                    // ParamsEDData throws until the next Data event arrives.
                    m_ParamsEDData.Clear();
                    m_Error = e.Error;
                }
            }
        }

        // This is for anouncing work session to BL therefore to devices
        public void OpenSession()
        {
            // The client is captured before the ParamsED subscription, and the workspace is
            // activated last. CloseSession reverses each of these steps.
            BusinessLogic.Instance.Capture(m_CurrentHandler.CurrentClientHandler);
            BusinessLogic.Instance.BLParamsEDRead += m_BLParamsEDRead;

            m_PeriodicOperatoinsDispatcher.Activate(); 
        }

        public void CloseSession()
        {
            // Besides undoing OpenSession, this resets the workspace after deactivating it, so a
            // later OpenSession activates it from its reset state.
            BusinessLogic.Instance.Release(m_CurrentHandler.CurrentClientHandler);
            BusinessLogic.Instance.BLParamsEDRead -= m_BLParamsEDRead;

            m_PeriodicOperatoinsDispatcher.Deactivate();
            m_PeriodicOperatoinsDispatcher.Reset();
        }

        public override void Dispose()
        {
            // Runs whether or not CloseSession ran. It clears the ShaftCL filter held by the
            // singleton, and it uses ForceRelease, which takes no client handler, instead of
            // Release.
            BusinessLogic.Instance.ClearShaftCLFilterED();
            BusinessLogic.Instance.ForceRelease();
            BusinessLogic.Instance.BLParamsEDRead -= m_BLParamsEDRead;
            if (m_PeriodicOperatoinsDispatcher != null)
            {
                m_PeriodicOperatoinsDispatcher.Dispose();  
            }

        }

        public void AddShaftCLFilterEDForPoint(Guid deviceGuid, List<ShaftCLChannelIndexes> indexes)
        {
            // The filter is stored in the BusinessLogic singleton, not in this operation. Dispose
            // clears it.
            BusinessLogic.Instance.AddShaftCLFilterEDForPoint(deviceGuid, indexes);
        }

        public void ClearShaftCLFilterED()
        {
            BusinessLogic.Instance.ClearShaftCLFilterED();
        }


    }
}
