/*
 * Holds the data the diagnostic report is filled from, as three typed tables in one DataSet:
 * ReportPics with two image byte arrays, TSHOP_REPORT keyed by REPORT_ID, and
 * TSHOP_REPORT_MACHINE. The constructor creates and adds the tables, then links machine rows to
 * their shop report through a relation on REPORT_ID. The machine row's TSHOP_REPORTRow property
 * looks that relation up by name. Each table overrides its row factory so NewRow yields its nested
 * typed row class, whose properties cast column values to CLR types.
 */
using System;
using System.Data;

namespace Zenledor.VDEReports
{
    /// <summary>
    /// Data of the diagnostic report: the pictures (logo and time scale), one TSHOP_REPORT row per
    /// shop report and one TSHOP_REPORT_MACHINE row per machine of it, linked to its shop report by
    /// REPORT_ID.
    /// </summary>
    [Serializable]
    public class DiagRepViewDataSource : DataSet
    {
        /// <summary>
        /// Created once in the constructor and also held in Tables. Rows added through these
        /// properties or through Tables land in the same table.
        /// </summary>
        private readonly ReportPicsDataTable m_ReportPics;
        private readonly TSHOP_REPORTDataTable m_TSHOP_REPORT;
        private readonly TSHOP_REPORT_MACHINEDataTable m_TSHOP_REPORT_MACHINE;

        public DiagRepViewDataSource()
        {
            DataSetName = "DiagRepViewDataSource";
            m_ReportPics = new ReportPicsDataTable();
            m_TSHOP_REPORT = new TSHOP_REPORTDataTable();
            m_TSHOP_REPORT_MACHINE = new TSHOP_REPORT_MACHINEDataTable();
            // The tables must join the DataSet before Relations.Add, since a relation can only
            // link columns of tables in the same DataSet.
            Tables.Add(m_ReportPics);
            Tables.Add(m_TSHOP_REPORT);
            Tables.Add(m_TSHOP_REPORT_MACHINE);
            // With its default settings this relation also adds a foreign key constraint. A
            // machine row whose REPORT_ID matches no shop report row is rejected on add, and
            // deleting a shop row deletes its machine rows. Example: a shop row with REPORT_ID g
            // and two machine rows carrying g gives both machines that shop row as parent.
            Relations.Add("TSHOP_REPORT_TSHOP_REPORT_MACHINE",
                m_TSHOP_REPORT.Columns["REPORT_ID"], m_TSHOP_REPORT_MACHINE.Columns["REPORT_ID"]);
        }

        public ReportPicsDataTable ReportPics
        {
            get { return m_ReportPics; }
        }

        public TSHOP_REPORTDataTable TSHOP_REPORT
        {
            get { return m_TSHOP_REPORT; }
        }

        public TSHOP_REPORT_MACHINEDataTable TSHOP_REPORT_MACHINE
        {
            get { return m_TSHOP_REPORT_MACHINE; }
        }

        [Serializable]
        public class ReportPicsDataTable : DataTable
        {
            public ReportPicsDataTable()
                : base("ReportPics")
            {
                Columns.Add("logo", typeof(byte[]));
                Columns.Add("timePic", typeof(byte[]));
            }

            /// <summary>
            /// The cast holds because NewRowFromBuilder makes every row of this table a
            /// ReportPicsRow. An index outside 0 to Rows.Count - 1 throws.
            /// </summary>
            public ReportPicsRow this[int index]
            {
                get { return (ReportPicsRow)Rows[index]; }
            }

            public ReportPicsRow AddReportPicsRow(byte[] logo, byte[] timePic)
            {
                ReportPicsRow row = (ReportPicsRow)NewRow();
                // The cast to object lets ?? pair a byte array with DBNull.Value, so a null image
                // is stored as DBNull.
                row["logo"] = (object)logo ?? DBNull.Value;
                row["timePic"] = (object)timePic ?? DBNull.Value;
                Rows.Add(row);
                return row;
            }

            /// <summary>
            /// Tells DataTable which class to use when it builds row arrays, so those arrays are
            /// typed as ReportPicsRow.
            /// </summary>
            protected override Type GetRowType()
            {
                return typeof(ReportPicsRow);
            }

            /// <summary>
            /// Called from NewRow. Without it rows would be plain DataRow and the casts in the
            /// indexer and AddReportPicsRow would fail.
            /// </summary>
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
            {
                return new ReportPicsRow(builder);
            }
        }

        public class ReportPicsRow : DataRow
        {
            /// <summary>
            /// Internal, so rows come only through the table's NewRow path, which supplies the
            /// builder.
            /// </summary>
            internal ReportPicsRow(DataRowBuilder builder)
                : base(builder)
            {
            }

            public byte[] logo
            {
                // A DBNull cell, as stored for a null image, makes this cast throw
                // InvalidCastException; timePic behaves the same.
                get { return (byte[])this["logo"]; }
                set { this["logo"] = value; }
            }

            public byte[] timePic
            {
                get { return (byte[])this["timePic"]; }
                set { this["timePic"] = value; }
            }
        }

        [Serializable]
        public class TSHOP_REPORTDataTable : DataTable
        {
            public TSHOP_REPORTDataTable()
                : base("TSHOP_REPORT")
            {
                Columns.Add("REPORT_ID", typeof(Guid));
                Columns.Add("ORGANIZATION_ID", typeof(Guid));
                Columns.Add("ORGANIZATION_CODE", typeof(int));
                Columns.Add("ORGANIZATION_NAME", typeof(string));
                Columns.Add("PLANT_ID", typeof(Guid));
                Columns.Add("PLANT_CODE", typeof(int));
                Columns.Add("PLANT_NAME", typeof(string));
                Columns.Add("SHOP_ID", typeof(Guid));
                Columns.Add("SHOP_CODE", typeof(int));
                Columns.Add("SHOP_NAME", typeof(string));
                Columns.Add("DATETIME_FROM", typeof(DateTime));
                Columns.Add("DATETIME_TO", typeof(DateTime));
                Columns.Add("DATETIME_UPDATE", typeof(DateTime));
                // Makes REPORT_ID unique and non-null. A second row with the same Guid, or one
                // with no REPORT_ID, throws on Rows.Add. This is the unique parent side the
                // relation links to.
                PrimaryKey = new DataColumn[] { Columns["REPORT_ID"] };
            }

            /// <summary>
            /// Equals Rows.Count, which still includes deleted rows until changes are accepted.
            /// </summary>
            public int Count
            {
                get { return Rows.Count; }
            }

            public TSHOP_REPORTRow NewTSHOP_REPORTRow()
            {
                // Returns a detached row with this table's columns. It is not in the table until
                // AddTSHOP_REPORTRow, so REPORT_ID can be set before the key is checked.
                return (TSHOP_REPORTRow)NewRow();
            }

            public void AddTSHOP_REPORTRow(TSHOP_REPORTRow row)
            {
                Rows.Add(row);
            }

            /// <summary>
            /// As in ReportPicsDataTable, these two overrides make NewRow and row arrays use
            /// TSHOP_REPORTRow.
            /// </summary>
            protected override Type GetRowType()
            {
                return typeof(TSHOP_REPORTRow);
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
            {
                return new TSHOP_REPORTRow(builder);
            }
        }

        public class TSHOP_REPORTRow : DataRow
        {
            internal TSHOP_REPORTRow(DataRowBuilder builder)
                : base(builder)
            {
            }

            /// <summary>
            /// Each property casts the stored value, so reading a column left as DBNull throws
            /// InvalidCastException. A value of another type is converted or rejected by the
            /// column's DataType.
            /// </summary>
            public Guid REPORT_ID { get { return (Guid)this["REPORT_ID"]; } set { this["REPORT_ID"] = value; } }
            public Guid ORGANIZATION_ID { get { return (Guid)this["ORGANIZATION_ID"]; } set { this["ORGANIZATION_ID"] = value; } }
            public int ORGANIZATION_CODE { get { return (int)this["ORGANIZATION_CODE"]; } set { this["ORGANIZATION_CODE"] = value; } }
            public string ORGANIZATION_NAME { get { return (string)this["ORGANIZATION_NAME"]; } set { this["ORGANIZATION_NAME"] = value; } }
            public Guid PLANT_ID { get { return (Guid)this["PLANT_ID"]; } set { this["PLANT_ID"] = value; } }
            public int PLANT_CODE { get { return (int)this["PLANT_CODE"]; } set { this["PLANT_CODE"] = value; } }
            public string PLANT_NAME { get { return (string)this["PLANT_NAME"]; } set { this["PLANT_NAME"] = value; } }
            public Guid SHOP_ID { get { return (Guid)this["SHOP_ID"]; } set { this["SHOP_ID"] = value; } }
            public int SHOP_CODE { get { return (int)this["SHOP_CODE"]; } set { this["SHOP_CODE"] = value; } }
            public string SHOP_NAME { get { return (string)this["SHOP_NAME"]; } set { this["SHOP_NAME"] = value; } }
            public DateTime DATETIME_FROM { get { return (DateTime)this["DATETIME_FROM"]; } set { this["DATETIME_FROM"] = value; } }
            public DateTime DATETIME_TO { get { return (DateTime)this["DATETIME_TO"]; } set { this["DATETIME_TO"] = value; } }
            public DateTime DATETIME_UPDATE { get { return (DateTime)this["DATETIME_UPDATE"]; } set { this["DATETIME_UPDATE"] = value; } }
        }

        [Serializable]
        public class TSHOP_REPORT_MACHINEDataTable : DataTable
        {
            public TSHOP_REPORT_MACHINEDataTable()
                : base("TSHOP_REPORT_MACHINE")
            {
                // Child side of the relation. This table has no primary key, so the same
                // MACHINE_ID may appear under several reports or twice under one.
                Columns.Add("REPORT_ID", typeof(Guid));
                Columns.Add("MACHINE_ID", typeof(Guid));
                Columns.Add("MACHINE_NUMBER", typeof(int));
                Columns.Add("MACHINE_NAME", typeof(string));
                Columns.Add("MACHINE_MODEL_NAME", typeof(string));
                Columns.Add("ALARM", typeof(bool));
                Columns.Add("WARNING", typeof(bool));
                Columns.Add("ALARMSTR", typeof(string));
                Columns.Add("RUNHOURS", typeof(int));
                Columns.Add("RECOMENDATION_ID", typeof(int));
                Columns.Add("RECOMENDATION", typeof(string));
                Columns.Add("pic", typeof(byte[]));
            }

            public int Count
            {
                get { return Rows.Count; }
            }

            public TSHOP_REPORT_MACHINERow NewTSHOP_REPORT_MACHINERow()
            {
                // Detached row; the foreign key on REPORT_ID is checked only once the row is
                // added.
                return (TSHOP_REPORT_MACHINERow)NewRow();
            }

            public void AddTSHOP_REPORT_MACHINERow(TSHOP_REPORT_MACHINERow row)
            {
                // Throws when REPORT_ID holds a Guid that no TSHOP_REPORT row carries, so the shop
                // report row must be added first.
                Rows.Add(row);
            }

            protected override Type GetRowType()
            {
                return typeof(TSHOP_REPORT_MACHINERow);
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
            {
                return new TSHOP_REPORT_MACHINERow(builder);
            }
        }

        public class TSHOP_REPORT_MACHINERow : DataRow
        {
            internal TSHOP_REPORT_MACHINERow(DataRowBuilder builder)
                : base(builder)
            {
            }

            /// <summary>
            /// The shop report the machine belongs to (through REPORT_ID).
            /// </summary>
            public TSHOP_REPORTRow TSHOP_REPORTRow
            {
                // Finds the relation by name through the owning DataSet, so the row's table must
                // belong to one. Returns null when REPORT_ID is null or matches no shop report
                // row.
                get { return (TSHOP_REPORTRow)GetParentRow(Table.DataSet.Relations["TSHOP_REPORT_TSHOP_REPORT_MACHINE"]); }
                // SetParentRow copies the parent's REPORT_ID into this row. No REPORT_ID property
                // exists on this class, so this is the typed way to set the key.
                set { SetParentRow(value, Table.DataSet.Relations["TSHOP_REPORT_TSHOP_REPORT_MACHINE"]); }
            }

            public Guid MACHINE_ID { get { return (Guid)this["MACHINE_ID"]; } set { this["MACHINE_ID"] = value; } }
            public int MACHINE_NUMBER { get { return (int)this["MACHINE_NUMBER"]; } set { this["MACHINE_NUMBER"] = value; } }
            public string MACHINE_NAME { get { return (string)this["MACHINE_NAME"]; } set { this["MACHINE_NAME"] = value; } }
            public string MACHINE_MODEL_NAME { get { return (string)this["MACHINE_MODEL_NAME"]; } set { this["MACHINE_MODEL_NAME"] = value; } }
            /// <summary>
            /// ALARM and WARNING are separate flags, and nothing here keeps them from both being
            /// true.
            /// </summary>
            public bool ALARM { get { return (bool)this["ALARM"]; } set { this["ALARM"] = value; } }
            public bool WARNING { get { return (bool)this["WARNING"]; } set { this["WARNING"] = value; } }
            public string ALARMSTR { get { return (string)this["ALARMSTR"]; } set { this["ALARMSTR"] = value; } }
            public int RUNHOURS { get { return (int)this["RUNHOURS"]; } set { this["RUNHOURS"] = value; } }
            public int RECOMENDATION_ID { get { return (int)this["RECOMENDATION_ID"]; } set { this["RECOMENDATION_ID"] = value; } }
            public string RECOMENDATION { get { return (string)this["RECOMENDATION"]; } set { this["RECOMENDATION"] = value; } }
            /// <summary>
            /// Per-machine image bytes; like the other properties, the getter throws when the cell
            /// is DBNull.
            /// </summary>
            public byte[] pic { get { return (byte[])this["pic"]; } set { this["pic"] = value; } }
        }
    }
}
