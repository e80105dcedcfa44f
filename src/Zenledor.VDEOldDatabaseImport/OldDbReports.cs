/*
 * Holds report data from an older database in typed ADO.NET tables: a machine-state table keyed by
 * an auto-numbered STATE_ID, and typed rows for segment report data, per-machine report data, that
 * data's regime and state links, and machine recommendations. InitClass builds the machine-state
 * columns and key, and InitVars binds the column fields to columns looked up by name, so both must
 * agree with the names and order the rest of the table relies on. New rows come from NewRow, which
 * reaches NewRowFromBuilder to produce the typed row class. Add, Find, Remove and the typed
 * row-change events all work on that row class. Rows reach related rows only through relations
 * looked up by name in the table's parent and child relation collections.
 */
namespace Zenledor.VDEOldDatabaseImport {
    public partial class OldDbReports : global::System.Data.DataSet {
        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        public partial class TMACHINE_STATEDataTable : global::System.Data.DataTable, global::System.Collections.IEnumerable {

            /// <summary>
            /// Builds a row from values given in column order and adds it to the table in one step.
            /// The array must line up with the column order set in InitClass: STATE_ID first, then
            /// AGENT_ID through REL_SPEED. A new column or a reordering there shifts every value
            /// here into the wrong column.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TMACHINE_STATERow AddTMACHINE_STATERow(int AGENT_ID, int MACHINE_ID, System.DateTime DATETIME_STATE, int ENUM_ID, int ENUM_GROUP_ID, double VALIDITY, string COMMENTS, double LIFE_LIMIT, int ABS_SPEED_UT_ID, double ABS_SPEED, int REL_SPEED_IT_ID, double REL_SPEED) {
                // NewRow goes through NewRowFromBuilder, which is why the cast to the typed row
                // succeeds. The row is still detached here and, because STATE_ID auto-increments,
                // already holds the next STATE_ID.
                TMACHINE_STATERow rowTMACHINE_STATERow = ((TMACHINE_STATERow)(this.NewRow()));
                // The leading null stands for STATE_ID. ItemArray skips null entries, so the
                // auto-increment value the row already holds is kept; with the default seed 0 and
                // step 1, the first three rows added get 0, 1 and 2. A null COMMENTS is skipped
                // the same way, so that column keeps its DBNull default.
                object[] columnValuesArray = new object[] {
                        null,
                        AGENT_ID,
                        MACHINE_ID,
                        DATETIME_STATE,
                        ENUM_ID,
                        ENUM_GROUP_ID,
                        VALIDITY,
                        COMMENTS,
                        LIFE_LIMIT,
                        ABS_SPEED_UT_ID,
                        ABS_SPEED,
                        REL_SPEED_IT_ID,
                        REL_SPEED};
                // Assigning the whole array checks each value against its column, so a COMMENTS
                // string longer than 4096 characters is rejected here, before the row joins the
                // table.
                rowTMACHINE_STATERow.ItemArray = columnValuesArray;
                // Adding is where the unique key on STATE_ID is enforced: on a duplicate key the
                // call throws and the row is not added. For a successful add, the row-changing and
                // row-changed events fire.
                this.Rows.Add(rowTMACHINE_STATERow);
                return rowTMACHINE_STATERow;
            }
            
            /// <summary>
            /// Looks up a row by primary key through Rows.Find, which depends on the key being made
            /// primary in InitClass. It returns null, rather than throwing, when no row has the
            /// given STATE_ID.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TMACHINE_STATERow FindBySTATE_ID(int STATE_ID) {
                return ((TMACHINE_STATERow)(this.Rows.Find(new object[] {
                            STATE_ID})));
            }
            
            /// <summary>
            /// Enumerates the Rows collection, so a foreach over the table yields the typed row
            /// objects, each castable to TMACHINE_STATERow. Rows marked Deleted but not yet
            /// accepted are included.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public virtual global::System.Collections.IEnumerator GetEnumerator() {
                return this.Rows.GetEnumerator();
            }
            
            /// <summary>
            /// Copies the table's structure without its rows. base.Clone builds the new table
            /// through CreateInstance, so the result is of this class.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public override global::System.Data.DataTable Clone() {
                TMACHINE_STATEDataTable cln = ((TMACHINE_STATEDataTable)(base.Clone()));
                // InitVars points the clone's column fields at the clone's own columns by name;
                // without this step the fields would not refer to the clone's columns.
                cln.InitVars();
                return cln;
            }
            
            /// <summary>
            /// Supplies the instance that base.Clone fills in; returning any other type would make
            /// the cast in Clone fail.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataTable CreateInstance() {
                return new TMACHINE_STATEDataTable();
            }
            
            /// <summary>
            /// Binds each column field to the column of the same name. The string indexer yields
            /// null for a name that is not present, so a renamed column leaves its field null and
            /// fails only later, when code uses that field.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal void InitVars() {
                this.columnSTATE_ID = base.Columns["STATE_ID"];
                this.columnAGENT_ID = base.Columns["AGENT_ID"];
                this.columnMACHINE_ID = base.Columns["MACHINE_ID"];
                this.columnDATETIME_STATE = base.Columns["DATETIME_STATE"];
                this.columnENUM_ID = base.Columns["ENUM_ID"];
                this.columnENUM_GROUP_ID = base.Columns["ENUM_GROUP_ID"];
                this.columnVALIDITY = base.Columns["VALIDITY"];
                this.columnCOMMENTS = base.Columns["COMMENTS"];
                this.columnLIFE_LIMIT = base.Columns["LIFE_LIMIT"];
                this.columnABS_SPEED_UT_ID = base.Columns["ABS_SPEED_UT_ID"];
                this.columnABS_SPEED = base.Columns["ABS_SPEED"];
                this.columnREL_SPEED_IT_ID = base.Columns["REL_SPEED_IT_ID"];
                this.columnREL_SPEED = base.Columns["REL_SPEED"];
            }
            
            /// <summary>
            /// Defines the thirteen columns in the order that AddTMACHINE_STATERow's array relies
            /// on, then the key and the column rules. Only STATE_ID, AGENT_ID, MACHINE_ID,
            /// DATETIME_STATE, ENUM_ID and ENUM_GROUP_ID refuse DBNull. VALIDITY, COMMENTS,
            /// LIFE_LIMIT and the four speed columns accept it.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            private void InitClass() {
                // MappingType.Element writes each column as a child element, not an attribute,
                // when the table is saved as XML.
                this.columnSTATE_ID = new global::System.Data.DataColumn("STATE_ID", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSTATE_ID);
                this.columnAGENT_ID = new global::System.Data.DataColumn("AGENT_ID", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnAGENT_ID);
                this.columnMACHINE_ID = new global::System.Data.DataColumn("MACHINE_ID", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnMACHINE_ID);
                this.columnDATETIME_STATE = new global::System.Data.DataColumn("DATETIME_STATE", typeof(global::System.DateTime), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDATETIME_STATE);
                this.columnENUM_ID = new global::System.Data.DataColumn("ENUM_ID", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnENUM_ID);
                this.columnENUM_GROUP_ID = new global::System.Data.DataColumn("ENUM_GROUP_ID", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnENUM_GROUP_ID);
                this.columnVALIDITY = new global::System.Data.DataColumn("VALIDITY", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnVALIDITY);
                this.columnCOMMENTS = new global::System.Data.DataColumn("COMMENTS", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCOMMENTS);
                this.columnLIFE_LIMIT = new global::System.Data.DataColumn("LIFE_LIMIT", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnLIFE_LIMIT);
                this.columnABS_SPEED_UT_ID = new global::System.Data.DataColumn("ABS_SPEED_UT_ID", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnABS_SPEED_UT_ID);
                this.columnABS_SPEED = new global::System.Data.DataColumn("ABS_SPEED", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnABS_SPEED);
                this.columnREL_SPEED_IT_ID = new global::System.Data.DataColumn("REL_SPEED_IT_ID", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnREL_SPEED_IT_ID);
                this.columnREL_SPEED = new global::System.Data.DataColumn("REL_SPEED", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnREL_SPEED);
                // The final true makes this constraint the table's primary key, which is the index
                // FindBySTATE_ID searches through.
                this.Constraints.Add(new global::System.Data.UniqueConstraint("Constraint1", new global::System.Data.DataColumn[] {
                                this.columnSTATE_ID}, true));
                // STATE_ID is numbered by the table with the default seed and step, giving 0, then
                // 1, 2 and so on, and ReadOnly marks the column as not meant to be edited through
                // the row.
                this.columnSTATE_ID.AutoIncrement = true;
                this.columnSTATE_ID.AllowDBNull = false;
                this.columnSTATE_ID.ReadOnly = true;
                this.columnSTATE_ID.Unique = true;
                this.columnAGENT_ID.AllowDBNull = false;
                this.columnMACHINE_ID.AllowDBNull = false;
                this.columnDATETIME_STATE.AllowDBNull = false;
                this.columnENUM_ID.AllowDBNull = false;
                this.columnENUM_GROUP_ID.AllowDBNull = false;
                // Strings longer than 4096 characters are refused when assigned to COMMENTS. No
                // other column here has a length limit.
                this.columnCOMMENTS.MaxLength = 4096;
            }
            
            /// <summary>
            /// Creates a detached typed row holding defaults and the next STATE_ID. It is not in
            /// the table until passed to Rows.Add, so Find does not see it before then.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TMACHINE_STATERow NewTMACHINE_STATERow() {
                return ((TMACHINE_STATERow)(this.NewRow()));
            }
            
            /// <summary>
            /// DataTable calls this whenever it makes a row, which is why rows obtained from NewRow
            /// in this table are TMACHINE_STATERow instances.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new TMACHINE_STATERow(builder);
            }
            
            /// <summary>
            /// Tells the table which element type to use when it builds row arrays, so arrays it
            /// returns can be cast to TMACHINE_STATERow[].
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Type GetRowType() {
                return typeof(TMACHINE_STATERow);
            }
            
            /// <summary>
            /// Calls the base first, so the standard RowChanged event fires before the typed one.
            /// The typed event is raised only when a handler is attached. It carries the row cast
            /// to TMACHINE_STATERow together with the action, such as Add or Change.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.TMACHINE_STATERowChanged != null)) {
                    this.TMACHINE_STATERowChanged(this, new TMACHINE_STATERowChangeEvent(((TMACHINE_STATERow)(e.Row)), e.Action));
                }
            }
            
            /// <summary>
            /// Fires before a change is applied, so a handler sees the row as it is about to be
            /// changed. An exception thrown by a handler reaches the code that made the change.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.TMACHINE_STATERowChanging != null)) {
                    this.TMACHINE_STATERowChanging(this, new TMACHINE_STATERowChangeEvent(((TMACHINE_STATERow)(e.Row)), e.Action));
                }
            }
            
            /// <summary>
            /// Raised after a row is deleted. A row removed by Delete stays in Rows marked Deleted
            /// until AcceptChanges, and reading its current values then throws.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.TMACHINE_STATERowDeleted != null)) {
                    this.TMACHINE_STATERowDeleted(this, new TMACHINE_STATERowChangeEvent(((TMACHINE_STATERow)(e.Row)), e.Action));
                }
            }
            
            /// <summary>
            /// Raised before a row is deleted, while its values can still be read, in the same
            /// base-first order as the other handlers.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.TMACHINE_STATERowDeleting != null)) {
                    this.TMACHINE_STATERowDeleting(this, new TMACHINE_STATERowChangeEvent(((TMACHINE_STATERow)(e.Row)), e.Action));
                }
            }
            
            /// <summary>
            /// Takes the row out of the table at once instead of marking it Deleted, so no pending
            /// delete remains for a later update to send to a database. The row's Delete method is
            /// the call that keeps a deletion tracked.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void RemoveTMACHINE_STATERow(TMACHINE_STATERow row) {
                this.Rows.Remove(row);
            }
            
            /// <summary>
            /// Describes this table for XML schema export as a complex type. The type is a sequence
            /// that accepts any number of XML Schema elements followed by at least one diffgram
            /// element, plus fixed namespace and tableTypeName attributes. It also puts the whole
            /// dataset's schema into xs, unless a schema already there has the same target
            /// namespace and the same serialized form.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public static global::System.Xml.Schema.XmlSchemaComplexType GetTypedTableSchema(global::System.Xml.Schema.XmlSchemaSet xs) {
                global::System.Xml.Schema.XmlSchemaComplexType type = new global::System.Xml.Schema.XmlSchemaComplexType();
                global::System.Xml.Schema.XmlSchemaSequence sequence = new global::System.Xml.Schema.XmlSchemaSequence();
                // A fresh OldDbReports is created only to read its namespace and its serializable
                // schema.
                OldDbReports ds = new OldDbReports();
                global::System.Xml.Schema.XmlSchemaAny any1 = new global::System.Xml.Schema.XmlSchemaAny();
                any1.Namespace = "http://www.w3.org/2001/XMLSchema";
                any1.MinOccurs = new decimal(0);
                // decimal.MaxValue is how the schema object model expresses maxOccurs as
                // unbounded.
                any1.MaxOccurs = decimal.MaxValue;
                any1.ProcessContents = global::System.Xml.Schema.XmlSchemaContentProcessing.Lax;
                sequence.Items.Add(any1);
                global::System.Xml.Schema.XmlSchemaAny any2 = new global::System.Xml.Schema.XmlSchemaAny();
                any2.Namespace = "urn:schemas-microsoft-com:xml-diffgram-v1";
                // MinOccurs of 1 makes the diffgram element required. Its MaxOccurs stays at the
                // default of 1.
                any2.MinOccurs = new decimal(1);
                any2.ProcessContents = global::System.Xml.Schema.XmlSchemaContentProcessing.Lax;
                sequence.Items.Add(any2);
                global::System.Xml.Schema.XmlSchemaAttribute attribute1 = new global::System.Xml.Schema.XmlSchemaAttribute();
                attribute1.Name = "namespace";
                // Fixed values pin both attributes, so a document claiming another namespace or
                // table type does not match this type.
                attribute1.FixedValue = ds.Namespace;
                type.Attributes.Add(attribute1);
                global::System.Xml.Schema.XmlSchemaAttribute attribute2 = new global::System.Xml.Schema.XmlSchemaAttribute();
                attribute2.Name = "tableTypeName";
                attribute2.FixedValue = "TMACHINE_STATEDataTable";
                type.Attributes.Add(attribute2);
                type.Particle = sequence;
                global::System.Xml.Schema.XmlSchema dsSchema = ds.GetSchemaSerializable();
                // A comparison is needed only when xs already holds schemas for this target
                // namespace; otherwise the schema is added straight away.
                if (xs.Contains(dsSchema.TargetNamespace)) {
                    global::System.IO.MemoryStream s1 = new global::System.IO.MemoryStream();
                    global::System.IO.MemoryStream s2 = new global::System.IO.MemoryStream();
                    try {
                        global::System.Xml.Schema.XmlSchema schema = null;
                        // The dataset schema is written once into s1, and each candidate in xs is
                        // written into s2 for a byte comparison.
                        dsSchema.Write(s1);
                        for (global::System.Collections.IEnumerator schemas = xs.Schemas(dsSchema.TargetNamespace).GetEnumerator(); schemas.MoveNext(); ) {
                            schema = ((global::System.Xml.Schema.XmlSchema)(schemas.Current));
                            // SetLength(0) empties s2, so a shorter candidate is not mixed with
                            // bytes left over from the one before.
                            s2.SetLength(0);
                            schema.Write(s2);
                            // Streams of different length cannot match, so the byte scan runs only
                            // when the lengths agree.
                            if ((s1.Length == s2.Length)) {
                                s1.Position = 0;
                                s2.Position = 0;
                                // The empty loop advances both streams together while the bytes
                                // agree, and stops at the first pair that differs or at the end of
                                // s1.
                                for (; ((s1.Position != s1.Length) 
                                            && (s1.ReadByte() == s2.ReadByte())); ) {
                                    ;
                                }
                                // Reaching the end of s1 counts as a match: the schema is taken as
                                // already present, and the method returns without adding a second
                                // copy.
                                if ((s1.Position == s1.Length)) {
                                    return type;
                                }
                            }
                        }
                    }
                    finally {
                        // Both streams are closed on every path, including the early return inside
                        // the loop.
                        if ((s1 != null)) {
                            s1.Close();
                        }
                        if ((s2 != null)) {
                            s2.Close();
                        }
                    }
                }
                // Reached when xs had no schema for the namespace, or none of them matched; the
                // dataset schema is then added to xs.
                xs.Add(dsSchema);
                return type;
            }
        }
        
        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class TSEGMENT_REPORT_DATARow : global::System.Data.DataRow {
            
            /// <summary>
            /// The owning table, cached in the constructor so each property reaches its column
            /// objects without casting Table again.
            /// </summary>
            private TSEGMENT_REPORT_DATADataTable tableTSEGMENT_REPORT_DATA;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal TSEGMENT_REPORT_DATARow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                // The cast assumes this row is made by a TSEGMENT_REPORT_DATADataTable; a row
                // built by any other table would fail here.
                this.tableTSEGMENT_REPORT_DATA = ((TSEGMENT_REPORT_DATADataTable)(this.Table));
            }
            
            /// <summary>
            /// Reads cast the stored value directly, with no DBNull check, so a DBNull in this
            /// column makes the getter throw InvalidCastException. SEGMENT_ID and the three date
            /// properties below behave the same way.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int REPORT_DATA_ID {
                get {
                    return ((int)(this[this.tableTSEGMENT_REPORT_DATA.REPORT_DATA_IDColumn]));
                }
                set {
                    this[this.tableTSEGMENT_REPORT_DATA.REPORT_DATA_IDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int SEGMENT_ID {
                get {
                    return ((int)(this[this.tableTSEGMENT_REPORT_DATA.SEGMENT_IDColumn]));
                }
                set {
                    this[this.tableTSEGMENT_REPORT_DATA.SEGMENT_IDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public System.DateTime DATETIME_FROM {
                get {
                    return ((global::System.DateTime)(this[this.tableTSEGMENT_REPORT_DATA.DATETIME_FROMColumn]));
                }
                set {
                    this[this.tableTSEGMENT_REPORT_DATA.DATETIME_FROMColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public System.DateTime DATETIME_TO {
                get {
                    return ((global::System.DateTime)(this[this.tableTSEGMENT_REPORT_DATA.DATETIME_TOColumn]));
                }
                set {
                    this[this.tableTSEGMENT_REPORT_DATA.DATETIME_TOColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public System.DateTime DATETIME_UPDATE {
                get {
                    return ((global::System.DateTime)(this[this.tableTSEGMENT_REPORT_DATA.DATETIME_UPDATEColumn]));
                }
                set {
                    this[this.tableTSEGMENT_REPORT_DATA.DATETIME_UPDATEColumn] = value;
                }
            }
            
            /// <summary>
            /// Follows the named child relation to this report's per-machine rows. When the dataset
            /// has no relation of that name, the indexer yields null and an empty array is returned
            /// instead of an error.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TSEGMENT_REPORT_MACHINE_DATARow[] GetTSEGMENT_REPORT_MACHINE_DATARows() {
                if ((this.Table.ChildRelations["TSEGMENT_REPORT_DATA_TSEGMENT_REPORT_MACHINE_DATA"] == null)) {
                    return new TSEGMENT_REPORT_MACHINE_DATARow[0];
                }
                else {
                    // The cast to the typed array works because the child table builds the result
                    // array with its own row type.
                    return ((TSEGMENT_REPORT_MACHINE_DATARow[])(base.GetChildRows(this.Table.ChildRelations["TSEGMENT_REPORT_DATA_TSEGMENT_REPORT_MACHINE_DATA"])));
                }
            }
        }
        
        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class TSEGMENT_REPORT_MACHINE_DATARow : global::System.Data.DataRow {
            
            private TSEGMENT_REPORT_MACHINE_DATADataTable tableTSEGMENT_REPORT_MACHINE_DATA;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal TSEGMENT_REPORT_MACHINE_DATARow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                // The cast ties this row to TSEGMENT_REPORT_MACHINE_DATADataTable. Every property
                // below reaches its column through this cached reference.
                this.tableTSEGMENT_REPORT_MACHINE_DATA = ((TSEGMENT_REPORT_MACHINE_DATADataTable)(this.Table));
            }
            
            /// <summary>
            /// This getter and those of MACHINE_ID, ALARM and WARNING use a plain cast, so a DBNull
            /// in any of them surfaces as InvalidCastException rather than StrongTypingException.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int REPORT_DATA_ID {
                get {
                    return ((int)(this[this.tableTSEGMENT_REPORT_MACHINE_DATA.REPORT_DATA_IDColumn]));
                }
                set {
                    this[this.tableTSEGMENT_REPORT_MACHINE_DATA.REPORT_DATA_IDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int MACHINE_ID {
                get {
                    return ((int)(this[this.tableTSEGMENT_REPORT_MACHINE_DATA.MACHINE_IDColumn]));
                }
                set {
                    this[this.tableTSEGMENT_REPORT_MACHINE_DATA.MACHINE_IDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool ALARM {
                get {
                    return ((bool)(this[this.tableTSEGMENT_REPORT_MACHINE_DATA.ALARMColumn]));
                }
                set {
                    this[this.tableTSEGMENT_REPORT_MACHINE_DATA.ALARMColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool WARNING {
                get {
                    return ((bool)(this[this.tableTSEGMENT_REPORT_MACHINE_DATA.WARNINGColumn]));
                }
                set {
                    this[this.tableTSEGMENT_REPORT_MACHINE_DATA.WARNINGColumn] = value;
                }
            }
            
            /// <summary>
            /// RUNHOURS_ID may hold DBNull, and IsRUNHOURS_IDNull is the check to make before
            /// reading it. Reading it while null turns the InvalidCastException into a
            /// StrongTypingException that names the column and table, with the original kept as the
            /// inner exception.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int RUNHOURS_ID {
                get {
                    try {
                        return ((int)(this[this.tableTSEGMENT_REPORT_MACHINE_DATA.RUNHOURS_IDColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'RUNHOURS_ID\' in table \'TSEGMENT_REPORT_MACHINE_DATA\' is DB" +
                                "Null.", e);
                    }
                }
                set {
                    this[this.tableTSEGMENT_REPORT_MACHINE_DATA.RUNHOURS_IDColumn] = value;
                }
            }
            
            /// <summary>
            /// Same pattern as RUNHOURS_ID, paired with IsRECOM_IDNull and SetRECOM_IDNull.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int RECOM_ID {
                get {
                    try {
                        return ((int)(this[this.tableTSEGMENT_REPORT_MACHINE_DATA.RECOM_IDColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'RECOM_ID\' in table \'TSEGMENT_REPORT_MACHINE_DATA\' is DBNul" +
                                "l.", e);
                    }
                }
                set {
                    this[this.tableTSEGMENT_REPORT_MACHINE_DATA.RECOM_IDColumn] = value;
                }
            }
            
            /// <summary>
            /// Finds the recommendation row through the relation named here. GetParentRow returns
            /// null when no parent row has the key held in the child columns, and the setter copies
            /// the parent's key values into this row's relation columns.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TMACHINE_RECOMRow TMACHINE_RECOMRow {
                get {
                    return ((TMACHINE_RECOMRow)(this.GetParentRow(this.Table.ParentRelations["TMACHINE_RECOM_TSEGMENT_REPORT_MACHINE_DATA"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["TMACHINE_RECOM_TSEGMENT_REPORT_MACHINE_DATA"]);
                }
            }
            
            /// <summary>
            /// Same lookup for the run-hours parent. Which child column links the two rows is
            /// decided by the relation's definition, not by this property.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TMACHINE_RUNHOURSRow TMACHINE_RUNHOURSRow {
                get {
                    return ((TMACHINE_RUNHOURSRow)(this.GetParentRow(this.Table.ParentRelations["TMACHINE_RUNHOURS_TSEGMENT_REPORT_MACHINE_DATA"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["TMACHINE_RUNHOURS_TSEGMENT_REPORT_MACHINE_DATA"]);
                }
            }
            
            /// <summary>
            /// Returns the report row this machine row belongs to, the inverse of
            /// GetTSEGMENT_REPORT_MACHINE_DATARows on that row.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TSEGMENT_REPORT_DATARow TSEGMENT_REPORT_DATARow {
                get {
                    return ((TSEGMENT_REPORT_DATARow)(this.GetParentRow(this.Table.ParentRelations["TSEGMENT_REPORT_DATA_TSEGMENT_REPORT_MACHINE_DATA"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["TSEGMENT_REPORT_DATA_TSEGMENT_REPORT_MACHINE_DATA"]);
                }
            }
            
            /// <summary>
            /// Checks for DBNull without casting, so it does not throw for a null value the way the
            /// RUNHOURS_ID getter does.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsRUNHOURS_IDNull() {
                return this.IsNull(this.tableTSEGMENT_REPORT_MACHINE_DATA.RUNHOURS_IDColumn);
            }
            
            /// <summary>
            /// Stores DBNull, after which the RUNHOURS_ID getter throws StrongTypingException until
            /// a value is set again.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetRUNHOURS_IDNull() {
                this[this.tableTSEGMENT_REPORT_MACHINE_DATA.RUNHOURS_IDColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsRECOM_IDNull() {
                return this.IsNull(this.tableTSEGMENT_REPORT_MACHINE_DATA.RECOM_IDColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetRECOM_IDNull() {
                this[this.tableTSEGMENT_REPORT_MACHINE_DATA.RECOM_IDColumn] = global::System.Convert.DBNull;
            }
            
            /// <summary>
            /// Child lookups by relation name. Both this method and the state lookup below return
            /// an empty array when the relation is absent, so callers need no null check.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TSEGMENT_REPORT_MACHINE_REGIMERow[] GetTSEGMENT_REPORT_MACHINE_REGIMERows() {
                if ((this.Table.ChildRelations["FK_TSEGMENT_REPORT_MACHINE_REGIME_TSEGMENT_REPORT_MACHINE_DATA"] == null)) {
                    return new TSEGMENT_REPORT_MACHINE_REGIMERow[0];
                }
                else {
                    return ((TSEGMENT_REPORT_MACHINE_REGIMERow[])(base.GetChildRows(this.Table.ChildRelations["FK_TSEGMENT_REPORT_MACHINE_REGIME_TSEGMENT_REPORT_MACHINE_DATA"])));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TSEGMENT_REPORT_MACHINE_STATERow[] GetTSEGMENT_REPORT_MACHINE_STATERows() {
                if ((this.Table.ChildRelations["FK_TSEGMENT_REPORT_MACHINE_STATE_TSEGMENT_REPORT_MACHINE_DATA"] == null)) {
                    return new TSEGMENT_REPORT_MACHINE_STATERow[0];
                }
                else {
                    return ((TSEGMENT_REPORT_MACHINE_STATERow[])(base.GetChildRows(this.Table.ChildRelations["FK_TSEGMENT_REPORT_MACHINE_STATE_TSEGMENT_REPORT_MACHINE_DATA"])));
                }
            }
        }
        
        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class TSEGMENT_REPORT_MACHINE_REGIMERow : global::System.Data.DataRow {
            
            private TSEGMENT_REPORT_MACHINE_REGIMEDataTable tableTSEGMENT_REPORT_MACHINE_REGIME;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal TSEGMENT_REPORT_MACHINE_REGIMERow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableTSEGMENT_REPORT_MACHINE_REGIME = ((TSEGMENT_REPORT_MACHINE_REGIMEDataTable)(this.Table));
            }
            
            /// <summary>
            /// All three ids in this row are read with a plain cast and no DBNull check.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int REPORT_DATA_ID {
                get {
                    return ((int)(this[this.tableTSEGMENT_REPORT_MACHINE_REGIME.REPORT_DATA_IDColumn]));
                }
                set {
                    this[this.tableTSEGMENT_REPORT_MACHINE_REGIME.REPORT_DATA_IDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int MACHINE_ID {
                get {
                    return ((int)(this[this.tableTSEGMENT_REPORT_MACHINE_REGIME.MACHINE_IDColumn]));
                }
                set {
                    this[this.tableTSEGMENT_REPORT_MACHINE_REGIME.MACHINE_IDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int REGIME_ID {
                get {
                    return ((int)(this[this.tableTSEGMENT_REPORT_MACHINE_REGIME.REGIME_IDColumn]));
                }
                set {
                    this[this.tableTSEGMENT_REPORT_MACHINE_REGIME.REGIME_IDColumn] = value;
                }
            }
            
            /// <summary>
            /// Returns null when no per-machine data row matches this row's relation columns.
            /// Setting it writes the parent's key values into those columns.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TSEGMENT_REPORT_MACHINE_DATARow TSEGMENT_REPORT_MACHINE_DATARowParent {
                get {
                    return ((TSEGMENT_REPORT_MACHINE_DATARow)(this.GetParentRow(this.Table.ParentRelations["FK_TSEGMENT_REPORT_MACHINE_REGIME_TSEGMENT_REPORT_MACHINE_DATA"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["FK_TSEGMENT_REPORT_MACHINE_REGIME_TSEGMENT_REPORT_MACHINE_DATA"]);
                }
            }
            
            /// <summary>
            /// Links to the regime row through a separate relation. Being a parent relation, it
            /// lets one regime row be the parent of several report rows.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TMACHINE_REGIMERow TMACHINE_REGIMERow {
                get {
                    return ((TMACHINE_REGIMERow)(this.GetParentRow(this.Table.ParentRelations["TMACHINE_REGIME_TSEGMENT_REPORT_MACHINE_REGIME"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["TMACHINE_REGIME_TSEGMENT_REPORT_MACHINE_REGIME"]);
                }
            }
        }
        
        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class TSEGMENT_REPORT_MACHINE_STATERow : global::System.Data.DataRow {
            
            private TSEGMENT_REPORT_MACHINE_STATEDataTable tableTSEGMENT_REPORT_MACHINE_STATE;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal TSEGMENT_REPORT_MACHINE_STATERow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableTSEGMENT_REPORT_MACHINE_STATE = ((TSEGMENT_REPORT_MACHINE_STATEDataTable)(this.Table));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int REPORT_DATA_ID {
                get {
                    return ((int)(this[this.tableTSEGMENT_REPORT_MACHINE_STATE.REPORT_DATA_IDColumn]));
                }
                set {
                    this[this.tableTSEGMENT_REPORT_MACHINE_STATE.REPORT_DATA_IDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int MACHINE_ID {
                get {
                    return ((int)(this[this.tableTSEGMENT_REPORT_MACHINE_STATE.MACHINE_IDColumn]));
                }
                set {
                    this[this.tableTSEGMENT_REPORT_MACHINE_STATE.MACHINE_IDColumn] = value;
                }
            }
            
            /// <summary>
            /// Read with a plain cast, like the other two ids in this row, so DBNull throws
            /// InvalidCastException.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int STATE_ID {
                get {
                    return ((int)(this[this.tableTSEGMENT_REPORT_MACHINE_STATE.STATE_IDColumn]));
                }
                set {
                    this[this.tableTSEGMENT_REPORT_MACHINE_STATE.STATE_IDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TSEGMENT_REPORT_MACHINE_DATARow TSEGMENT_REPORT_MACHINE_DATARowParent {
                get {
                    return ((TSEGMENT_REPORT_MACHINE_DATARow)(this.GetParentRow(this.Table.ParentRelations["FK_TSEGMENT_REPORT_MACHINE_STATE_TSEGMENT_REPORT_MACHINE_DATA"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["FK_TSEGMENT_REPORT_MACHINE_STATE_TSEGMENT_REPORT_MACHINE_DATA"]);
                }
            }
            
            /// <summary>
            /// Parent row in the TMACHINE_STATE table, whose primary key is STATE_ID. Returns null
            /// when no state row matches this row's relation columns.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TMACHINE_STATERow TMACHINE_STATERow {
                get {
                    return ((TMACHINE_STATERow)(this.GetParentRow(this.Table.ParentRelations["TMACHINE_STATE_TSEGMENT_REPORT_MACHINE_STATE"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["TMACHINE_STATE_TSEGMENT_REPORT_MACHINE_STATE"]);
                }
            }
        }
        
        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public partial class TMACHINE_RECOMRow : global::System.Data.DataRow {
            
            private TMACHINE_RECOMDataTable tableTMACHINE_RECOM;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal TMACHINE_RECOMRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                // Caches the owning table so each property below reaches its column without
                // casting Table again.
                this.tableTMACHINE_RECOM = ((TMACHINE_RECOMDataTable)(this.Table));
            }
            
            /// <summary>
            /// Like the other plain accessors, the four properties here cast directly, so DBNull in
            /// any of their columns throws InvalidCastException.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int RECOM_ID {
                get {
                    return ((int)(this[this.tableTMACHINE_RECOM.RECOM_IDColumn]));
                }
                set {
                    this[this.tableTMACHINE_RECOM.RECOM_IDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int AGENT_ID {
                get {
                    return ((int)(this[this.tableTMACHINE_RECOM.AGENT_IDColumn]));
                }
                set {
                    this[this.tableTMACHINE_RECOM.AGENT_IDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int MACHINE_ID {
                get {
                    return ((int)(this[this.tableTMACHINE_RECOM.MACHINE_IDColumn]));
                }
                set {
                    this[this.tableTMACHINE_RECOM.MACHINE_IDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public System.DateTime DATETIME_RECOM {
                get {
                    return ((global::System.DateTime)(this[this.tableTMACHINE_RECOM.DATETIME_RECOMColumn]));
                }
                set {
                    this[this.tableTMACHINE_RECOM.DATETIME_RECOMColumn] = value;
                }
            }
        }
    }
}
