/*
 * Fetches seance descriptions for one device and program identifier through the business logic
 * layer and exposes them as a SeanceDescriptionDO array. The constructor only stores the
 * arguments, DoOperationBody performs the call, and GetResult returns what it produced.
 */
using System;
using System.Text;

using Zenledor.VDEConnectivity;
using Zenledor.DomainObjects;

namespace Zenledor.VDESrv.RT
{
    /// <summary>
    /// Операция получения списка сеансов
    /// </summary>
    internal class GetSeanceListOperation : RTBaseOperation
    {
        protected SeanceDescriptionDO[] m_DataObject = null;
        protected SeanceDescriptionDO.SystemID_ForSeance m_ProgramId;

        protected Guid m_DeviceGuid = Guid.Empty;
        /// <summary>
        /// ctor
        /// </summary>
        public GetSeanceListOperation(BaseOperation parentOperation, IDCObject_MainProperties contextObject,
                                    Guid deviceGuid, SeanceDescriptionDO.SystemID_ForSeance programId)
            : base(parentOperation, contextObject)
        {
            m_OperationName = ResourceLoaderStr.GetString("RTOpName_GetSeanceList");
            m_ActivityName = m_OperationName;

            m_DeviceGuid = deviceGuid;
            m_ProgramId = programId;

            m_OperationAction = OperationActionType.DataRead;
            m_CurrentHandler.Rights = ReqRights.R;
        }
        /// <summary>
        /// Операции необходимые для выполнения операции
        /// </summary>
        protected override void DoOperationBody(out bool fCancelled)
        {
            // Result and flag are cleared first, so if GetSeanceList throws, m_IsHaveResults stays
            // false and no earlier list remains.
            m_DataObject = null;
            m_IsHaveResults = false;

            // The list and the cancel state come back through out parameters.
            m_BusinessLogic.GetSeanceList(m_CurrentHandler.CurrentClientHandler, m_DeviceGuid, m_ProgramId, true,
                                            out m_DataObject, out fCancelled);

            // Set once the call returns, even when fCancelled is true.
            m_IsHaveResults = true;
        }

        /// <summary>
        /// Возвратить результаты операции - список сеансов
        /// </summary>
        public override bool GetResult(out object Result)
        {
            // Returns null until DoOperationBody has run; the method always returns false.
            Result = m_DataObject;
            return false;
        }
    }
}
