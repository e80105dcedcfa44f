/*
 * Runs one non-query command built through an SQLTransactConnection, so it joins that connection's
 * open transaction if there is one, and disposes the command afterwards even when execution
 * throws.
 */
using System.Data.SqlClient;

namespace Zenledor.VDESrv
{
    internal static class SQLExecuteCmd
    {
        public static void ExecuteNonQueryCmd(SQLTransactConnection trsConnection, string cmdTxt, params SqlParameter[] parameters)
        {
            SqlCommand cmd = null;
            try
            {
                cmd = trsConnection.CreateCommand(cmdTxt);

                // With no extra arguments the params array is empty, and the command runs without
                // parameters.
                for (int i = 0; i < parameters.Length; ++i)
                {
                    cmd.Parameters.Add(parameters[i]);
                }

                cmd.ExecuteNonQuery();
            }
            finally
            {
                if (cmd != null)
                {
                    cmd.Dispose();
                }
            }
        }
    }
}
