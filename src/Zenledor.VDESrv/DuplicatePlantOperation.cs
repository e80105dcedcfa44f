/*
 * Copies a plant into the organization m_ToOrganizationId by calling
 * DuplicateRoutinesOrganisation.DuplicatePlant and keeps the returned PlantDO. The constructor
 * registers the operation as a structure write that needs BlockForStructWrite and rights E. If the
 * copy throws, the result is set to null and the exception is reported and rethrown. GetResult
 * always returns true with m_Result, which is null before a successful run.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;

using Zenledor.DomainObjects;
using Zenledor.VDEFacade;

namespace Zenledor.VDESrv
{
    /// <summary>
    /// Synopsis:   Операция дублирования удалы
    /// </summary>
    internal sealed class DuplicatePlantOperation : BaseOperation
    {
        public DuplicatePlantOperation(BaseOperation parentOperation,
            IDCObject_MainProperties contextObject, Guid fromPlantId, Guid toOrganization)
            : base(parentOperation, contextObject)
        {
            m_OperationName = ResourceLoaderStr.GetString("AddOrganizationOperation");
            m_ToOrganizationId = toOrganization;
            m_FromPlantId = fromPlantId;
            m_OperationAction = OperationActionType.StructWrite;
            m_CurrentHandler.RequestedBlockState = BlockState.BlockForStructWrite;
            m_CurrentHandler.Rights = ReqRights.E;
            m_UseSQL = true;
        }

        public override void DoExecute()
        {
            try
            {
                // Passes true as a fixed final argument.
                m_Result = DuplicateRoutinesOrganisation.DuplicatePlant(m_SQLConnection, m_FromPlantId, m_ToOrganizationId, true);
            }
            catch (Exception exc)
            {
                VDException.Report(exc, m_CurrentHandler.CurrentClientHandler.ClientName, m_ContextObject.DBName);
                // Clears the result so that a failure is seen as null by GetResult.
                m_Result = null;
                throw;
            }
        }

        public override bool GetResult(out object Result)
        {
            Result = m_Result;
            return true;
        }

        private readonly Guid m_FromPlantId;
        private readonly Guid m_ToOrganizationId;
        private PlantDO m_Result;
    }
}
