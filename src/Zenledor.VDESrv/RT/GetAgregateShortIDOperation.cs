/*
 * Reads the NUMBER column of the TMACHINES row whose MACHINE_ID matches the given machine ID, and
 * returns it as the result. The constructor marks the operation as a SQL read with read rights and
 * a read block. DoExecute runs the query on m_SQLConnection and stores the integer, which
 * GetResult then hands out.
 */
using System;
using System.Text;
using Zenledor.VDEConnectivity;
using System.Data.SqlClient;
using System.Data;

namespace Zenledor.VDESrv.RT
{
    internal class GetAgregateShortIDOperation : BaseOperation
    {
        protected Guid m_MachineID;
        protected int m_AgregateNumber;
        public GetAgregateShortIDOperation(BaseOperation parentOperation, IDCObject_MainProperties contextObject, Guid machineID)
            : base(parentOperation, contextObject)
        {
            m_OperationName = ResourceLoaderStr.GetString("RTOpName_GetAgregateShortIDOperation");
            m_ActivityName = m_OperationName;

            m_OperationAction = OperationActionType.DataRead;
            m_CurrentHandler.RequestedBlockState = BlockState.BlockForRead;
            m_CurrentHandler.Rights = ReqRights.R;
            m_MachineID = machineID;

            m_UseSQL = true;
        }

        public override void DoExecute()
        {
            string strSQLCommand = "SELECT NUMBER FROM TMACHINES M WHERE M.MACHINE_ID=@MachineID";

            using (SqlCommand sqlCommand = new SqlCommand(strSQLCommand, m_SQLConnection))
            {
                // The ID is bound as a parameter rather than pasted into the SQL text.
                sqlCommand.Parameters.AddWithValue("@MachineID", m_MachineID);
                using (SqlDataReader reader = sqlCommand.ExecuteReader())
                {
                    reader.Read();
                    m_AgregateNumber = reader.GetInt32(0);
                }
            }
        }

        public override bool GetResult(out object Result)
        {
            // The value is a boxed int, so a row with NUMBER 12 gives a Result of 12.
            Result = m_AgregateNumber;
            return false;
        }
    }
}
