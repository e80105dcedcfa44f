/*
 * Reads data from the device's current seance for the given vibro channels as a read operation
 * holding a read block. The constructor stores the file metadata and channel list;
 * RTBaseOperation.DoOperation then runs DoOperationBody with BusinessLogic progress and cancel
 * events attached, and the OrbitDO it gets is stored for GetResult.
 */
using System.Collections.Generic;

using Zenledor.VDECommon;
using Zenledor.DomainObjects;
using Zenledor.VDEConnectivity;


namespace Zenledor.VDESrv.RT {
    class GetInspectionFromCurrentSeanceOperation : RTBaseOperation {
        #region Внутренние переменные
        protected List<ushort> m_VibroChannels;  // входной параметр
        protected DeviceFileMetaDataDO m_DeviceFileMetaData; // входной параметр
        protected OrbitDO m_DataObject;
        #endregion


        #region Конструктор
        public GetInspectionFromCurrentSeanceOperation(BaseOperation parentOperation, IDCObject_MainProperties conextObject, DeviceFileMetaDataDO deviceFileMetaData, List<ushort> vibroChannels)
            : base(parentOperation, conextObject) {
            m_OperationName = ResourceLoaderStr.GetString("RTOpName_GetInspectionFromCurrentSeanceData");
            m_ActivityName = ResourceLoaderStr.GetString("RTMsg_ReadingDeviceData");

            m_VibroChannels = vibroChannels;
            m_DeviceFileMetaData = deviceFileMetaData;

            m_OperationAction = OperationActionType.DataRead;
            // Overrides the base constructor's BlockNone so the read holds a read block.
            m_CurrentHandler.RequestedBlockState = BlockState.BlockForRead;
            m_CurrentHandler.Rights = ReqRights.R;
        }
        #endregion


        #region Внутренние функции и переопределения
        /// <summary>
        /// Results are marked present only after a successful read; an exception leaves
        /// m_IsHaveResults false.
        /// </summary>
        protected override void DoOperationBody(out bool fCancelled) {
            // Reset before the call so that an exception leaves no object from an earlier run
            // behind.
            m_DataObject = null;
            m_IsHaveResults = false;

            m_BusinessLogic.GetInspectionFromCurrentSeanceData(m_CurrentHandler.CurrentClientHandler, m_DeviceFileMetaData, m_VibroChannels, out m_DataObject, out fCancelled);

            // Set even when fCancelled is true; the base reacts to cancellation after this body
            // returns.
            m_IsHaveResults = true;
        }


        public override bool GetResult(out object Result) {
            // Null if the body threw; the return value is always false.
            Result = m_DataObject;

            return false;
        }
        #endregion
    }
}
