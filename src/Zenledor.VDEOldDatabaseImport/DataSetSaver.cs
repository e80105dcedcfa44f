using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Text;

namespace Zenledor.VDEOldDatabaseImport
{
	/// <summary>
	/// Base of the helpers that save a typed DataSet into the new database. The DataSet's table and
	/// column names are the new database's, so each Added row becomes one INSERT into the table of
	/// the same name. Rows in any other state are left out.
	/// </summary>
	internal class DataSetSaver : OperationProgress
	{
		private readonly SqlConnection m_dbConn;

		protected DataSetSaver(SqlConnection dbConn)
		{
			m_dbConn = dbConn;
		}

		/// <summary>
		/// Inserts the Added rows of every table, parent tables before their child tables as the
		/// DataSet's relations give them, and rows of one table in their order in the table.
		/// Progress goes one step per saved row. Each saved row is accepted, so it is Unchanged
		/// afterwards.
		/// </summary>
		protected void SaveAddedRows(DataSet ds, SqlTransaction transaction, ProgressInterval percentInterval)
		{
			List<DataTable> tables = GetTablesInSaveOrder(ds);
			List<DataRow> rows = new List<DataRow>();
			foreach (DataTable table in tables)
			{
				foreach (DataRow row in table.Rows)
				{
					if (row.RowState == DataRowState.Added)
						rows.Add(row);
				}
			}
			InitProgress(percentInterval, rows.Count);
			foreach (DataRow row in rows)
			{
				InsertRow(row, transaction);
				row.AcceptChanges();
				IncrementProgress();
			}
			FinalizeProgress();
		}

		/// <summary>
		/// Orders the tables so that each comes after the tables it refers to through a relation.
		/// A relation of a table to itself does not count. Tables that cannot be ordered (a cycle)
		/// keep their DataSet order at the end.
		/// </summary>
		internal static List<DataTable> GetTablesInSaveOrder(DataSet ds)
		{
			List<DataTable> ordered = new List<DataTable>();
			List<DataTable> remaining = new List<DataTable>();
			foreach (DataTable table in ds.Tables)
				remaining.Add(table);
			bool added = true;
			while (remaining.Count > 0 && added)
			{
				added = false;
				foreach (DataTable table in remaining.ToArray())
				{
					bool parentsSaved = true;
					foreach (DataRelation relation in table.ParentRelations)
					{
						if (relation.ParentTable != table && !ordered.Contains(relation.ParentTable))
							parentsSaved = false;
					}
					if (parentsSaved)
					{
						ordered.Add(table);
						remaining.Remove(table);
						added = true;
					}
				}
			}
			ordered.AddRange(remaining);
			return ordered;
		}

		/// <summary>
		/// Builds INSERT INTO [table] ([col], ...) VALUES (@p0, ...) from the row's table columns.
		/// </summary>
		internal static SqlCommand CreateInsertCommand(DataRow row)
		{
			DataTable table = row.Table;
			StringBuilder columns = new StringBuilder();
			StringBuilder values = new StringBuilder();
			SqlCommand command = new SqlCommand();
			for (int i = 0; i < table.Columns.Count; i++)
			{
				DataColumn column = table.Columns[i];
				if (i > 0)
				{
					columns.Append(", ");
					values.Append(", ");
				}
				columns.Append("[").Append(column.ColumnName).Append("]");
				values.Append("@p").Append(i);
				SqlParameter parameter = command.Parameters.AddWithValue("@p" + i, row[column]);
				// A null value carries no type of its own; binary columns need a binary null.
				if (column.DataType == typeof(byte[]))
					parameter.SqlDbType = SqlDbType.VarBinary;
			}
			command.CommandText = "INSERT INTO [" + table.TableName + "] (" + columns + ") VALUES (" + values + ")";
			return command;
		}

		private void InsertRow(DataRow row, SqlTransaction transaction)
		{
			using (SqlCommand command = CreateInsertCommand(row))
			{
				command.Connection = m_dbConn;
				command.Transaction = transaction;
				command.CommandTimeout = 0;
				command.ExecuteNonQuery();
			}
		}
	}
}
