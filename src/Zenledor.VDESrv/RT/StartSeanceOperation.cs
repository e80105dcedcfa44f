/*
 * Starts a measurement session on the current machine and keeps the object the business logic
 * returns for it. DoOperationBody first runs two nested synchronous operations, one giving the
 * system ID for code page 1251 and one giving the machine's short aggregate ID, then combines the
 * organization, plant and workshop codes of the first with the machine code of the second into the
 * session identifier passed to StartSeance.
 */
using System;
using System.Data.SqlClient;
using Zenledor.VDFObjects;
using Zenledor.VDEConnectivity;
using Zenledor.VDEFacade;
using Zenledor.VDESrv.RT.Cache;
using Astd3DataFileLib;

namespace Zenledor.VDESrv.RT
{
    internal class StartSeanceOperation : RTBaseOperation
    {
        /// <summary>
        /// Filled by StartSeance through its out parameter and handed to the caller by GetResult.
        /// </summary>
        private VDSrvException m_DataObject;

        public StartSeanceOperation(BaseOperation parentOperation, IDCObject_MainProperties contextObject) :
            base(parentOperation, contextObject)
        {
            m_OperationName = ResourceLoaderStr.GetString("RTOpName_StartSeance");
            m_ActivityName = m_OperationName;
            m_OperationAction = OperationActionType.DataRead;
            m_CurrentHandler.Rights = ReqRights.R;
        }

        /// <summary>
        /// Looks up the current machine for this client, then runs GetSystemIDOperation for it
        /// synchronously and casts its result.
        /// </summary>
        private ASTD3_SYSTEM_ID GetSystemID(uint codePage)
        {
            object result = null;
            Guid machineGuid = m_BusinessLogic.GetCurrentMachineID(m_CurrentHandler.CurrentClientHandler);
            GetSystemIDOperation getSystemIDOperation = new GetSystemIDOperation(this, m_ContextObject, machineGuid, (int)codePage);
            getSystemIDOperation.Initialize(m_Dispatcher, m_CurrentHandler.CurrentClientHandler);
            getSystemIDOperation.ExecuteOperation(null);
            getSystemIDOperation.GetResult(out result);
            getSystemIDOperation.Dispose();

            return (ASTD3_SYSTEM_ID)result;
        }

        /// <summary>
        /// Same synchronous pattern as GetSystemID, but the result is the machine's short aggregate
        /// ID as an int.
        /// </summary>
        private int GetAgregateID()
        {
            object result = null;
            Guid machineGuid = m_BusinessLogic.GetCurrentMachineID(m_CurrentHandler.CurrentClientHandler);
            GetAgregateShortIDOperation getAgregateShortIDOperation = new GetAgregateShortIDOperation(this, m_ContextObject, machineGuid);
            getAgregateShortIDOperation.Initialize(m_Dispatcher, m_CurrentHandler.CurrentClientHandler);
            getAgregateShortIDOperation.ExecuteOperation(null);
            getAgregateShortIDOperation.GetResult(out result);
            getAgregateShortIDOperation.Dispose();

            return (int)result;
        }

        protected override void DoOperationBody(out bool fCancelled)
        {
            // Cleared first so a failed start leaves no object from an earlier run.
            m_DataObject = null;

            ASTD3_SYSTEM_ID systemID = GetSystemID(1251);
            int machineID = GetAgregateID();

            // The struct is filled field by field without new, so every field must be assigned
            // before it can be passed to StartSeance.
            ASTD3_AGREGATE_ID_FOR_SEANSE agregateID;
            agregateID.OrganizationCode = systemID.OrganizationCode;
            agregateID.PlantCode = systemID.PlantCode;
            agregateID.WorkShopCode = systemID.WorkShopCode;
            // The int aggregate ID is cast to uint for the machine code.
            agregateID.MachineCode = (uint)machineID;
            // Results count as present only after StartSeance has returned without throwing.
            m_IsHaveResults = false;
            m_BusinessLogic.StartSeance(
                m_CurrentHandler.CurrentClientHandler,
                agregateID,
                out m_DataObject,
                out fCancelled);
            // The result is received
            m_IsHaveResults = true;
        }

        /// <summary>
        /// Returns the object from StartSeance, or null if none was produced; the method itself
        /// returns false.
        /// </summary>
        public override bool GetResult(out object Result)
        {
            Result = m_DataObject;
            return false;
        }
    }
}
