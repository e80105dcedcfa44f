/*
 * Builds a typed DataSet for the missing-data report with four tables, added in a fixed order: the
 * logo table, then three single-column name tables. Callers fill the tables through
 * AddReportPicsRow and AddParametersRow and read them back through the properties. The row-type
 * overrides on the logo table make each new row a ReportPicsRow, which the typed indexer and the
 * logo property rely on.
 */
using System;
using System.Data;

namespace Zenledor.VDEReports
{
    /// <summary>
    /// Data of the missing-data report: the logo picture (one ReportPics row) and one row per
    /// parameter without a measurement in the Vibro, Tacho and Regime tables, named as in
    /// InspectionMissingDataDO.
    /// </summary>
    [Serializable]
    public class MissingDataDS : DataSet
    {
        /// <summary>
        /// Each table is created once in the constructor, so each property returns the same object
        /// that sits in Tables.
        /// </summary>
        private readonly ReportPicsDataTable m_ReportPics;
        private readonly ParametersDataTable m_Vibro;
        private readonly ParametersDataTable m_Tacho;
        private readonly ParametersDataTable m_Regime;

        public MissingDataDS()
        {
            DataSetName = "MissingDataDS";
            m_ReportPics = new ReportPicsDataTable();
            m_Vibro = new ParametersDataTable("Vibro");
            m_Tacho = new ParametersDataTable("Tacho");
            m_Regime = new ParametersDataTable("Regime");
            Tables.Add(m_ReportPics);
            Tables.Add(m_Vibro);
            Tables.Add(m_Tacho);
            Tables.Add(m_Regime);
        }

        public ReportPicsDataTable ReportPics
        {
            get { return m_ReportPics; }
        }

        public ParametersDataTable Vibro
        {
            get { return m_Vibro; }
        }

        public ParametersDataTable Tacho
        {
            get { return m_Tacho; }
        }

        public ParametersDataTable Regime
        {
            get { return m_Regime; }
        }

        [Serializable]
        public class ReportPicsDataTable : DataTable
        {
            public ReportPicsDataTable()
                : base("ReportPics")
            {
                Columns.Add("logo", typeof(byte[]));
            }

            public ReportPicsRow this[int index]
            {
                get { return (ReportPicsRow)Rows[index]; }
            }

            public ReportPicsRow AddReportPicsRow(byte[] logo)
            {
                ReportPicsRow row = (ReportPicsRow)NewRow();
                // A null logo is stored as DBNull.Value; the logo getter casts to byte[], which
                // throws InvalidCastException for such a row.
                row["logo"] = (object)logo ?? DBNull.Value;
                Rows.Add(row);
                return row;
            }

            /// <summary>
            /// GetRowType and NewRowFromBuilder together make NewRow create ReportPicsRow objects;
            /// without them the casts in the indexer and in AddReportPicsRow would fail.
            /// </summary>
            protected override Type GetRowType()
            {
                return typeof(ReportPicsRow);
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
            {
                return new ReportPicsRow(builder);
            }
        }

        public class ReportPicsRow : DataRow
        {
            internal ReportPicsRow(DataRowBuilder builder)
                : base(builder)
            {
            }

            public byte[] logo
            {
                get { return (byte[])this["logo"]; }
                set { this["logo"] = value; }
            }
        }

        [Serializable]
        public class ParametersDataTable : DataTable
        {
            public ParametersDataTable()
            {
            }

            /// <summary>
            /// Only this constructor adds the Name column; the parameterless one leaves the table
            /// without columns.
            /// </summary>
            public ParametersDataTable(string tableName)
                : base(tableName)
            {
                Columns.Add("Name", typeof(string));
            }

            /// <summary>
            /// The number of parameters listed, e.g. three missing vibration parameters give
            /// Vibro.Count 3.
            /// </summary>
            public int Count
            {
                get { return Rows.Count; }
            }

            public void AddParametersRow(string name)
            {
                DataRow row = NewRow();
                row["Name"] = name;
                Rows.Add(row);
            }
        }
    }
}
