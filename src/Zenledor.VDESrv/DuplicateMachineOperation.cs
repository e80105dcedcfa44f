/*
 * Copies a machine into the workshop m_ToWorkShop by calling
 * DuplicateRoutinesOrganisation.DuplicateMachine and keeps the returned MachineDO. The constructor
 * registers the operation as a structure write that needs BlockForStructWrite and rights E. If the
 * copy throws, the result is set to null and the exception is reported and rethrown. GetResult
 * always returns true with the current m_Result.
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
    /// Synopsis:   Операция дублирования объкта
    /// </summary>
    internal sealed class DuplicateMachineOperation : BaseOperation
    {
        public DuplicateMachineOperation(BaseOperation parentOperation,
            IDCObject_MainProperties contextObject, Guid fromMachine, Guid toWorkShop)
            : base(parentOperation, contextObject)
        {
            m_OperationName = ResourceLoaderStr.GetString("AddOrganizationOperation");
            m_FromMachine = fromMachine;
            m_ToWorkShop = toWorkShop;
            m_OperationAction = OperationActionType.StructWrite;
            m_CurrentHandler.RequestedBlockState = BlockState.BlockForStructWrite;
            m_CurrentHandler.Rights = ReqRights.E;
            m_UseSQL = true;
        }

        public override void DoExecute()
        {
            try
            {
                // Receives an out value from DuplicateMachine that this operation does not use
                // afterwards.
                Guid DuplicatedMktId;
                m_Result = DuplicateRoutinesOrganisation.DuplicateMachine(m_SQLConnection, m_FromMachine, m_ToWorkShop, true, out DuplicatedMktId);
            }
            catch (Exception exc)
            {
                VDException.Report(exc, m_CurrentHandler.CurrentClientHandler.ClientName, m_ContextObject.DBName);
                // Replaces the result with null, so a failed run does not return the pre-made
                // empty object.
                m_Result = null;
                throw;
            }
        }

        public override bool GetResult(out object Result)
        {
            Result = m_Result;
            return true;
        }

        private readonly Guid m_FromMachine = Guid.Empty;
        private readonly Guid m_ToWorkShop = Guid.Empty;
        /// <summary>
        /// Starts as an empty MachineDO, so GetResult called before DoExecute returns that object
        /// rather than null.
        /// </summary>
        private MachineDO m_Result = new MachineDO();
    }
}
