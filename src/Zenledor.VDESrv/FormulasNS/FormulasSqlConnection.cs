/*
 * Creates SqlCommand objects for the formulas code through whichever connection it was built with:
 * a SQLTransactConnection or a plain SqlConnection. Each constructor sets only one of the two
 * fields, and CreateCommand checks them in a fixed order.
 */
using Zenledor.DomainObjects;
using Zenledor.VDFObjects;
using Zenledor.VDEScripting;

using System.Data.SqlClient;
using System.Data.OleDb;

using VdeMathLib;

namespace Zenledor.VDESrv.FormulasNS
{
    internal class FormulasSqlConnection
    {
        SQLTransactConnection m_SQLTransactConnection = null;
        SqlConnection m_SqlConnection = null;

        public FormulasSqlConnection(SQLTransactConnection transactConnection) 
        {
            m_SQLTransactConnection = transactConnection;
        }

        public FormulasSqlConnection(SqlConnection connection)
        {
            m_SqlConnection = connection;
        }

        public SqlCommand CreateCommand(string sqlQueryText)
        {
            SqlCommand sqlCmd = null;
            // The transactional connection is checked first. If the constructor was given null,
            // neither branch runs and the method returns null, so callers must handle a null
            // command.
            if (m_SQLTransactConnection != null)
            {
                sqlCmd = m_SQLTransactConnection.CreateCommand(sqlQueryText, true);
            }
            else if (m_SqlConnection != null)
            {
                // The new command is bound to the stored connection; this class does not open the
                // connection.
                sqlCmd = new SqlCommand(sqlQueryText, m_SqlConnection);
            }
            return (sqlCmd);
        }
    }
}
