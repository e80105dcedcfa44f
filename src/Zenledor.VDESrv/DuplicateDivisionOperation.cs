/*
 * Copies a division into the plant m_ToPlant by calling
 * DuplicateRoutinesOrganisation.DuplicateDivision and keeps the returned DivisionDO as the result.
 * The constructor registers the operation as a structure write that needs BlockForStructWrite and
 * rights E. If the copy throws, the result is set to null and the exception is reported and
 * rethrown. GetResult always returns true with whatever m_Result holds.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Collections.Generic;

using Zenledor.DomainObjects;
using Zenledor.VDEFacade;

namespace Zenledor.VDESrv
{
    /// <summary>
    /// Synopsis:   Операция дублирования цеха
    /// </summary>
    internal sealed class DuplicateDivisionOperation : BaseOperation
    {
        public DuplicateDivisionOperation(BaseOperation parentOperation,
            IDCObject_MainProperties contextObject,
            Guid fromDivision, Guid toPlant, Guid toDivision)
            : base(parentOperation, contextObject)
        {
            m_OperationName = ResourceLoaderStr.GetString("DuplicateDivisionOperation");
            m_FromDivision = fromDivision;
            m_ToPlant = toPlant;
            m_ToDivision = toDivision;
            m_OperationAction = OperationActionType.StructWrite;
            m_CurrentHandler.RequestedBlockState = BlockState.BlockForStructWrite;
            m_CurrentHandler.Rights = ReqRights.E;
            m_UseSQL = true;
        }

        public override void DoExecute()
        {
            try
            {
                // Passes Guid.Empty, true and a new empty list as fixed arguments, so each call
                // starts with an empty list.
                m_Result = DuplicateRoutinesOrganisation.DuplicateDivision(m_SQLConnection, m_FromDivision, Guid.Empty, m_ToPlant, m_ToDivision, true, new List<Guid>());
            }
            catch (Exception exc)
            {
                VDException.Report(exc, m_CurrentHandler.CurrentClientHandler.ClientName, m_ContextObject.DBName);
                // Clears the result so that a failed run returns null from GetResult.
                m_Result = null;
                throw;
            }
        }

        public override bool GetResult(out object Result)
        {
            // Returns null until DoExecute has succeeded.
            Result = m_Result;
            return true;
        }

        private readonly Guid m_FromDivision;
        private readonly Guid m_ToPlant;
        private readonly Guid m_ToDivision;
        private DivisionDO m_Result;
    }
}
