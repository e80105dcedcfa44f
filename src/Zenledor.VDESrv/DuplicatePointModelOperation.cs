/*
 * Makes copies of one element-model point inside a SQL transaction. It first reads the point's
 * owning element model from TPOINT_EM_SETTINGS_LINKS, then passes that parent ID, the point ID and
 * the copy count to DuplicateModelPoint, and commits. The list of new IDs is kept for GetResult,
 * which returns it as an array. On failure the result is cleared, and the error is reported and
 * rethrown. The finally block releases the wrapper, any reader still open, and the command.
 */
using System;
using System.Collections.Generic;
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
    internal class DuplicatePointModelOperation : BaseOperation
    {
        #region Member variables

        private Guid m_ModelPointID = Guid.Empty;
        /// <summary>
        /// The copy count is passed unchanged to DuplicateModelPoint.
        /// </summary>
        private int m_NumberOfCopies = 0;
        private SQLTransactConnection m_TrsConnection;
        private List<Guid> m_Result = new List<Guid>();

        #endregion

        #region Constructor

        public DuplicatePointModelOperation(BaseOperation parentOperation,
                                              IDCObject_MainProperties contextObject,
                                              Guid modelPointID, int numberOfCopies)
            : base(parentOperation, contextObject)
        {
            m_ModelPointID = modelPointID;
            m_NumberOfCopies = numberOfCopies;

            m_OperationName = ResourceLoaderStr.GetString("DuplicatePointModelOperation");
            m_OperationAction = OperationActionType.StructWrite;

            m_CurrentHandler.RequestedBlockState = BlockState.BlockForStructWrite;
            m_CurrentHandler.Rights = ReqRights.E;

            m_UseSQL = true;
        }

        #endregion

        #region BaseOperation overrides

        public override void DoExecute()
        {
            // This stays Guid.Empty if the point has no link row, and that empty ID is still
            // passed to DuplicateModelPoint.
            Guid rowID = Guid.Empty;
            SqlCommand getPointParentCommand = null;
            SqlDataReader reader = null;

            try
            {
                m_TrsConnection = new SQLTransactConnection(m_SQLConnection);
                m_TrsConnection.BeginTransaction();

                getPointParentCommand = m_TrsConnection.CreateCommand(
                        "SELECT ELEMENT_MODEL_SETTING_ID FROM TPOINT_EM_SETTINGS_LINKS WHERE POINT_SETTING_ID = @ModelPointID");
                getPointParentCommand.Parameters.AddWithValue("ModelPointID", m_ModelPointID);
                reader = getPointParentCommand.ExecuteReader();
                // Only the first row is read, so if several links exist, the first one returned
                // decides the parent.
                if (reader.Read())
                {
                    rowID = reader.GetGuid(0);
                }
                // The reader must be closed before further commands run on the same connection,
                // because an open SqlDataReader blocks other commands on it.
                reader.Close();
                // Setting this to null keeps the finally block from closing the reader a second
                // time.
                reader = null; 

                DuplicateRoutinesModelElements duplicateEM = new DuplicateRoutinesModelElements(m_TrsConnection);
                m_Result = duplicateEM.DuplicateModelPoint(rowID, m_ModelPointID, m_NumberOfCopies);

                // The lookup and all copies commit together, or none of them do if an exception
                // comes first.
                m_TrsConnection.Commit();
            }
            catch (Exception ex)
            {
                Zenledor.VDEFacade.VDException.Report(ex, m_CurrentHandler.CurrentClientHandler.ClientName, m_ContextObject.DBName);
                m_Result = null;
                throw;
            }
            finally
            {
                if (m_TrsConnection != null)
                {
                    m_TrsConnection.Dispose();
                }
                if (reader != null)
                {
                    reader.Close();
                }
                if (getPointParentCommand != null)
                {
                    getPointParentCommand.Dispose();
                }
            }
        }
        /// <summary>
        /// Copies the stored list into a new Guid array and always returns true.
        /// </summary>
        public override bool GetResult(out object Result)
        {
            Result = m_Result.ToArray();

            return true;
        }
        #endregion
    }
}
