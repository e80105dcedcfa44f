/*
 * Reads the earliest and latest EVENT_TIME across all machine events, with no machine filter.
 * GetResult returns them as a two-element object array, minimum first and maximum second. When the
 * table is empty, ISNULL makes both values the database server's current time. Errors are reported
 * and rethrown.
 */
using System;
using System.Data.SqlClient;
using Zenledor.VDEConnectivity;
using Zenledor.VDEFacade;

namespace Zenledor.VDESrv
{
    internal sealed class GetMinMaxEventTimeOperation : BaseOperation
    {
        #region Fields

        /// <summary>
        /// Both fields keep DateTime.MinValue until DoExecute has read the row.
        /// </summary>
        private DateTime m_MinEventTime;
        private DateTime m_MaxEventTime;

        #endregion Fields        

        #region Constructors

        public GetMinMaxEventTimeOperation(BaseOperation parentOperation, IDCObject_MainProperties contextObject)
            : base(parentOperation, contextObject)
        {
            m_OperationName = ResourceLoaderStr.GetString("GetMinMaxEventTimeOperation");
            m_OperationAction = OperationActionType.DataRead;
            m_CurrentHandler.RequestedBlockState = BlockState.BlockForRead;
            m_CurrentHandler.Rights = ReqRights.R;
            m_UseSQL = true;
        }

        #endregion Constructors        

        #region Methods

        public override void DoExecute()
        {
            SqlCommand command = null;
            SqlDataReader reader = null;
            try
            {
                command = new SqlCommand(@"
                    SELECT
                        ISNULL(MIN(EVENT_TIME), GETDATE()) MIN_EVENT_TIME,
                        ISNULL(MAX(EVENT_TIME), GETDATE()) MAX_EVENT_TIME
                    FROM TMACHINE_EVENTS", m_SQLConnection);

                command.CommandTimeout = 0;
                reader = command.ExecuteReader();
                // An aggregate without GROUP BY always returns exactly one row, so this read
                // succeeds even on an empty table.
                if (reader.Read())
                {
                    m_MinEventTime = (DateTime)reader["MIN_EVENT_TIME"];
                    m_MaxEventTime = (DateTime)reader["MAX_EVENT_TIME"];
                }
            }
            catch (Exception exc)
            {
                VDException.Report(exc, m_CurrentHandler.CurrentClientHandler.ClientName, m_ContextObject.DBName);
                throw;
            }
            finally
            {
                if (reader != null)
                {
                    reader.Close();
                    reader.Dispose();
                }
                if (command != null) { command.Dispose(); }
            }
        }

        public override bool GetResult(out object Result)
        {
            // Index 0 holds the minimum and index 1 the maximum, each boxed as a DateTime.
            object[] res = new object[2];
            res[0] = m_MinEventTime;
            res[1] = m_MaxEventTime;
            Result = res;
            return true;
        }

        #endregion Methods
    }
}
