/*
 * Reads orbit data for one device and a list of vibration channels through the business logic in
 * one read-locked call, and holds the returned OrbitDO as the result.
 */
using System;
using System.Collections.Generic;
using System.Text;

using Zenledor.VDEFacade;
using Zenledor.DomainObjects;
using Zenledor.VDEConnectivity;

namespace Zenledor.VDESrv.RT
{
	/// <summary>
	/// Summary description for GetOrbitOperation.
	/// </summary>
    internal class GetOrbitOperation : RTBaseOperation
    {
        protected OrbitDO m_DataObject;
        /// <summary>
        /// The NewGuid default is replaced by the constructor argument before construction
        /// finishes.
        /// </summary>
        protected Guid m_DeviceGuid = Guid.NewGuid();
        protected List<UInt16> m_VibroChannels;

        public GetOrbitOperation(BaseOperation parentOperation,
            IDCObject_MainProperties contextObject, 
            Guid deviceGuid,
            List<UInt16> vibroChannels)
            : base(parentOperation, contextObject)
        {
            // More than one channel selects the plural operation name, and zero or one channel
            // selects the other name. A null list throws here.
            if (vibroChannels.Count > 1)
            {
                this.m_OperationName = ResourceLoaderStr.GetString("RTOpName_GetOrbitData");
            }
            else
            {
                this.m_OperationName = ResourceLoaderStr.GetString("RTOpName_GetOrbitData1");
            }
            this.m_ActivityName = ResourceLoaderStr.GetString("RTMsg_ReadingDeviceData");

            this.m_DeviceGuid = deviceGuid;
            this.m_VibroChannels = vibroChannels;
            m_OperationAction = OperationActionType.DataRead;
            this.m_CurrentHandler.RequestedBlockState = BlockState.BlockForRead;
            this.m_CurrentHandler.Rights = ReqRights.R;
        }

        protected override void DoOperationBody(out bool fCancelled)
        {
            m_DataObject = null;

            m_IsHaveResults = false;
            // GetOrbitData fills m_DataObject and the cancel flag; m_IsHaveResults becomes true
            // once the call returns without throwing.
            m_BusinessLogic.GetOrbitData(this.m_CurrentHandler.CurrentClientHandler, this.m_DeviceGuid, this.m_VibroChannels, out m_DataObject, out fCancelled);

            m_IsHaveResults = true;
        }

		public override	bool	GetResult(	
			out object Result	
			)
		{
			// Returns whatever object GetOrbitData wrote, or null if the body has not run.
			Result = this.m_DataObject;
			return	false;
		}
    }
}
