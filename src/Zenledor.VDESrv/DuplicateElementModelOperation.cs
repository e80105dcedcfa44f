/*
 * Copies one element model inside a SQL transaction by delegating to
 * DuplicateRoutinesModelElements, and keeps the new ID for GetResult. The transaction wrapper is
 * held in a field so the finally block can dispose it whether or not the commit was reached. On
 * failure the result is reset to Guid.Empty, the error is reported and rethrown. GetResult hands
 * back the stored ID.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.EnterpriseServices;
using System.Runtime.Serialization.Formatters;

using Zenledor.VDFObjects;

namespace Zenledor.VDESrv
{
    /// <summary>
    /// Operations used for handling of client requests
    /// </summary>
    internal class DuplicateElementModelOperation : BaseOperation
    {
        #region Member variables

        /// <summary>
        /// This field stays null only if constructing the wrapper throws, which is why the finally
        /// block checks it.
        /// </summary>
        private SQLTransactConnection m_TrsConnection;
        private Guid m_ElementModelID = Guid.Empty;
        /// <summary>
        /// This holds Guid.Empty until DuplicateModelElement returns inside a transaction that then
        /// commits.
        /// </summary>
        private Guid m_Result = Guid.Empty;

        #endregion

        #region Constructor

        public DuplicateElementModelOperation(BaseOperation parentOperation,
                                              IDCObject_MainProperties contextObject,
                                              Guid elementModelID)
            : base(parentOperation, contextObject)
        {
            m_ElementModelID = elementModelID;
            m_OperationName = ResourceLoaderStr.GetString("DuplicateElementModelOperation");
            m_OperationAction = OperationActionType.StructWrite;

            m_CurrentHandler.RequestedBlockState = BlockState.BlockForStructWrite;
            m_CurrentHandler.Rights = ReqRights.E;

            m_UseSQL = true;
        }

        #endregion

        #region BaseOperation overrides

        public override void DoExecute()
        {
            try
            {
                m_TrsConnection = new SQLTransactConnection(m_SQLConnection);
                m_TrsConnection.BeginTransaction();

                DuplicateRoutinesModelElements duplicateEM = new DuplicateRoutinesModelElements(m_TrsConnection);
                // The copy runs on the open transaction, so it is committed only if no step
                // throws.
                m_Result = duplicateEM.DuplicateModelElement(m_ElementModelID);

                m_TrsConnection.Commit();
            }
            catch (Exception ex)
            {
                Zenledor.VDEFacade.VDException.Report(ex, m_CurrentHandler.CurrentClientHandler.ClientName, m_ContextObject.DBName);
                m_Result = Guid.Empty;
                throw;
            }
            finally
            {
                if (m_TrsConnection != null)
                {
                    m_TrsConnection.Dispose();
                }
            }
        }
        /// <summary>
        /// Returns the ID boxed as object and always reports true. The value is Guid.Empty if
        /// DoExecute has not run or has failed.
        /// </summary>
        public override bool GetResult(out object Result)
        {
            Result = m_Result;

            return true;
        }
        #endregion
    }
}
