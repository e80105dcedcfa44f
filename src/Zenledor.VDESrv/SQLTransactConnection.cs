/*
 * Wraps an SqlConnection with at most one open transaction and creates commands bound to that
 * transaction with no timeout. Commands created with toMem set to true are remembered and rebound
 * whenever a new transaction begins. Dispose rolls back any open transaction but leaves the
 * connection itself to its owner.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;

namespace Zenledor.VDESrv
{
    internal class SQLTransactConnection : IDisposable
    {
        private readonly SqlConnection m_SQLConnection;

        private SqlTransaction m_CurrentTransaction;

        /// <summary>
        /// Commands created with toMem set to true. BeginTransaction rebinds each of them to the
        /// new transaction.
        /// </summary>
        private readonly List<SqlCommand> m_Commands = new List<SqlCommand>();

        public SQLTransactConnection(SqlConnection sqlConnection)
        {
            m_SQLConnection = sqlConnection;
        }

        public void BeginTransaction()
        {
            // Any open transaction is rolled back first, so transactions never nest and
            // uncommitted work is discarded.
            Rollback();

            m_CurrentTransaction = m_SQLConnection.BeginTransaction();

            // Rebinding lets cached commands run inside the new transaction instead of the one
            // that was just ended.
            foreach (var cmd in m_Commands)
            {
                cmd.Transaction = m_CurrentTransaction;
            }
        }

        public void Commit()
        {
            if (m_CurrentTransaction == null)
            {
                return;
            }

            m_CurrentTransaction.Commit();

            m_CurrentTransaction.Dispose();
            m_CurrentTransaction = null;
        }

        public void Rollback()
        {
            if (m_CurrentTransaction == null)
            {
                return;
            }

            m_CurrentTransaction.Rollback();

            m_CurrentTransaction.Dispose();
            m_CurrentTransaction = null;
        }

        public SqlCommand CreateCommand(string sqlQueryText)
        {
            return CreateCommand(sqlQueryText, false);
        }

        public SqlCommand CreateCommand(string sqlQueryText, bool toMem)
        {
            SqlCommand cmd = new SqlCommand(sqlQueryText, m_SQLConnection);
            // Timeout 0 makes commands wait without limit.
            cmd.CommandTimeout = 0;

            if (m_CurrentTransaction != null)
            {
                cmd.Transaction = m_CurrentTransaction;
            }

            if (toMem)
            {
                m_Commands.Add(cmd);
            }

            return cmd;
        }

        public string Database
        {
            get { return m_SQLConnection.Database; }
        }

        public void Dispose()
        {
            // With no open transaction, Dispose returns here, and the remembered commands are
            // neither rolled back nor cleared.
            if (m_CurrentTransaction == null)
            {
                return;
            }

            m_CurrentTransaction.Rollback();

            m_CurrentTransaction.Dispose();
            m_CurrentTransaction = null;

            m_Commands.Clear();
        }
    }
}
