/*
 * Reports whether a database holds no configuration data. DoExecute sums the row counts of four
 * tables over m_SQLConnection into m_RecordsCount, and GetResult then yields true only when that
 * sum is zero.
 */
using System;
using System.Data.SqlClient;
using Zenledor.VDEFacade;

namespace Zenledor.VDESrv
{
    class CheckIsDBEmptyOperation : BaseOperation
    {
        private const string m_CheckIsDBEmptyQuery = @"select sum(t.cnt) as RecordsCount from 
            (
            	select count(*) as cnt from dbo.TTRANSDUCER_MODELS
	            union all
            	select count(*) as cnt from dbo.TELEMENT_MODEL_SETTINGS
	            union all
            	select count(*) as cnt from dbo.TMACHINE_MODEL_SETTINGS
	            union all
            	select count(*) as cnt from dbo.TORGANIZATIONS
            ) as T";
        private long m_RecordsCount;

        public CheckIsDBEmptyOperation(BaseOperation parentOperation, IDCObject_MainProperties contextObject)
            : base(parentOperation, contextObject)
        {
            m_OperationName = ResourceLoaderStr.GetString("OpCheckIsDBEmpty");
            m_OperationAction = OperationActionType.DataRead;
            m_CurrentHandler.RequestedBlockState = BlockState.BlockForRead;
            m_CurrentHandler.Rights = ReqRights.R;
            m_UseSQL = true;

        }

        public override void DoExecute()
        {
            SqlCommand command = null;
            try
            {
                command = new SqlCommand(m_CheckIsDBEmptyQuery, m_SQLConnection);
                // Each count(*) yields a number, so the query always returns one non-null sum; a
                // failure is reported and rethrown.
                m_RecordsCount = Convert.ToInt64(command.ExecuteScalar());
            }
            catch (Exception ex)
            {
                VDException.Report(ex, m_CurrentHandler.CurrentClientHandler.ClientName, m_ContextObject.DBName);
                throw;
            }
            finally
            {
                if (command != null)
                    command.Dispose();
            }
        }

        public override bool GetResult(out object Result)
        {
            // Meaningful only after DoExecute; before it runs, the field is 0 and the result reads
            // as empty.
            Result = m_RecordsCount == 0;
            return true;
        }
    }
}
