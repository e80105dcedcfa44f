/*
 * Builds the report data set in code. The constructor adds six tables in a fixed order: ReportPics
 * first, then Fixed, then Corr1 to Corr4. Only ReportPics and Fixed get properties. ReportPics is
 * a DataTable subclass whose rows are ReportPicsRow, so callers read and write the logo through a
 * property instead of by column name.
 */
using System;
using System.Data;

namespace Zenledor.VDETrendCorrelations
{
    /// <summary>
    /// Data of the correlation report: the fixed parameters (Fixed), the correlation values in
    /// blocks of up to eight grid columns (Corr1 to Corr4, one row per value) and the logo
    /// (ReportPics).
    /// </summary>
    [Serializable]
    public class CorrRepDS : DataSet
    {
        /// <summary>
        /// Both fields are created once in the constructor and also added to Tables, so the
        /// property and Tables by name reach the same object.
        /// </summary>
        private readonly ReportPicsDataTable m_ReportPics;
        private readonly DataTable m_Fixed;

        public CorrRepDS()
        {
            DataSetName = "CorrRepDS";

            m_ReportPics = new ReportPicsDataTable();
            Tables.Add(m_ReportPics);

            m_Fixed = new DataTable("Fixed");
            m_Fixed.Columns.Add("ParamName", typeof(string));
            m_Fixed.Columns.Add("Measure", typeof(string));
            m_Fixed.Columns.Add("Avg", typeof(string));
            m_Fixed.Columns.Add("Min", typeof(string));
            m_Fixed.Columns.Add("Max", typeof(string));
            m_Fixed.Columns.Add("Level", typeof(string));
            m_Fixed.Columns.Add("Interval", typeof(string));
            m_Fixed.Columns.Add("Count", typeof(string));
            Tables.Add(m_Fixed);

            // The Corr tables have no fields or properties. They are reached by name, Corr1
            // through Corr4, from Tables.
            for (int i = 1; i <= 4; i++)
            {
                DataTable corr = new DataTable("Corr" + i);
                corr.Columns.Add("ColumnName", typeof(string));
                corr.Columns.Add("RowName", typeof(string));
                corr.Columns.Add("ColumnIndex", typeof(int));
                corr.Columns.Add("RowIndex", typeof(int));
                // Value is held as text, so numbers must be formatted before they are stored. The
                // two index columns are the only ones typed as int.
                corr.Columns.Add("Value", typeof(string));
                Tables.Add(corr);
            }
        }

        public ReportPicsDataTable ReportPics
        {
            get { return m_ReportPics; }
        }

        public DataTable Fixed
        {
            get { return m_Fixed; }
        }

        /// <summary>
        /// The report's pictures: one row holding the logo as image bytes.
        /// </summary>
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
                row.logo = logo;
                Rows.Add(row);
                return row;
            }

            /// <summary>
            /// These two overrides make NewRow build a ReportPicsRow, which the casts in
            /// AddReportPicsRow and the indexer rely on.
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
                // A row added without a logo holds DBNull, and this cast then throws
                // InvalidCastException.
                get { return (byte[])this["logo"]; }
                set { this["logo"] = value; }
            }
        }
    }
}
