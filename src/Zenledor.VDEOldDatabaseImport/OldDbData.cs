/*
 * Strongly typed row classes for an in-memory System.Data DataSet, each wrapping a DataRow so that
 * cells are read and written through typed properties instead of the untyped indexer. Each row
 * class keeps a reference to its owning typed table, set in an internal constructor that takes a
 * DataRowBuilder, and indexes its cells with that table's column objects. Columns that allow
 * DBNull come with a property whose getter turns the InvalidCastException from a DBNull cell into
 * a StrongTypingException, plus Is…Null and Set…Null methods, so callers test for null before they
 * read. Related rows in other tables are reached through DataRelations looked up by name on each
 * call. Child-row getters return an empty array when the relation is absent, while parent-row
 * properties pass the looked-up relation straight to GetParentRow and SetParentRow.
 */
#pragma warning disable 1591

namespace Zenledor.VDEOldDatabaseImport {
    
    
    public partial class OldDbData : global::System.Data.DataSet {
        
        public partial class TPOINT_EVENTSRow : global::System.Data.DataRow {
            
            /// <summary>
            /// Writes DBNull into the SUB_MACHINE_ID cell through the typed table's column object,
            /// so DataRow.IsNull reports true for that column afterwards; like any indexer write,
            /// this is an ordinary edit to the row and is recorded in its row state until changes
            /// are accepted.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetSUB_MACHINE_IDNull() {
                this[this.tableTPOINT_EVENTS.SUB_MACHINE_IDColumn] = global::System.Convert.DBNull;
            }
            
            /// <summary>
            /// Tests the POINT_EVENT_GROUP_INDEX cell with DataRow.IsNull, passing the column
            /// object rather than its name, so no lookup by name is needed; code that reads the
            /// column as a number needs this check first, because a DBNull cell cannot be unboxed
            /// to a value type.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsPOINT_EVENT_GROUP_INDEXNull() {
                return this.IsNull(this.tableTPOINT_EVENTS.POINT_EVENT_GROUP_INDEXColumn);
            }
            
            /// <summary>
            /// Clears POINT_EVENT_GROUP_INDEX by storing Convert.DBNull, the same value
            /// DataRow.IsNull looks for, so IsPOINT_EVENT_GROUP_INDEXNull returns true right after
            /// this call.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetPOINT_EVENT_GROUP_INDEXNull() {
                this[this.tableTPOINT_EVENTS.POINT_EVENT_GROUP_INDEXColumn] = global::System.Convert.DBNull;
            }
            
            /// <summary>
            /// Same null test as the group index check, applied to the POINT_EVENT_SYNCHRO_INDEX
            /// column.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsPOINT_EVENT_SYNCHRO_INDEXNull() {
                return this.IsNull(this.tableTPOINT_EVENTS.POINT_EVENT_SYNCHRO_INDEXColumn);
            }
            
            /// <summary>
            /// Stores DBNull in POINT_EVENT_SYNCHRO_INDEX; pairs with
            /// IsPOINT_EVENT_SYNCHRO_INDEXNull above.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetPOINT_EVENT_SYNCHRO_INDEXNull() {
                this[this.tableTPOINT_EVENTS.POINT_EVENT_SYNCHRO_INDEXColumn] = global::System.Convert.DBNull;
            }
            
            /// <summary>
            /// Reports whether this event's COMMENT cell holds DBNull; an empty string is a stored
            /// value and gives false.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsCOMMENTNull() {
                return this.IsNull(this.tableTPOINT_EVENTS.COMMENTColumn);
            }
            
            /// <summary>
            /// Stores DBNull in COMMENT, after which IsCOMMENTNull returns true until a string is
            /// assigned again.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetCOMMENTNull() {
                this[this.tableTPOINT_EVENTS.COMMENTColumn] = global::System.Convert.DBNull;
            }
            
            /// <summary>
            /// Returns the TMACHINE_POINT_EVENT_LINKS rows tied to this event by the relation named
            /// FK_TMACHINE_POINT_EVENT_LINKS_P. The relation is looked up by name on every call;
            /// when the DataSet has no relation of that name the collection indexer gives null, and
            /// the method returns an empty array instead of passing null to GetChildRows. With the
            /// relation present but no matching children, GetChildRows also gives an empty array,
            /// so the caller gets an empty array, not null, in both cases.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TMACHINE_POINT_EVENT_LINKSRow[] GetTMACHINE_POINT_EVENT_LINKSRows() {
                if ((this.Table.ChildRelations["FK_TMACHINE_POINT_EVENT_LINKS_P"] == null)) {
                    return new TMACHINE_POINT_EVENT_LINKSRow[0];
                }
                else {
                    // The cast to the typed array succeeds only if the array returned by
                    // GetChildRows was created with the typed row element type; a plain DataRow
                    // array here would throw InvalidCastException.
                    return ((TMACHINE_POINT_EVENT_LINKSRow[])(base.GetChildRows(this.Table.ChildRelations["FK_TMACHINE_POINT_EVENT_LINKS_P"])));
                }
            }
            
            /// <summary>
            /// Child rows in TPARAM_REGION_VALUES reached through FK_TPARAM_REG_POINT_EVENTS, with
            /// the same empty-array result when that relation is not registered.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TPARAM_REGION_VALUESRow[] GetTPARAM_REGION_VALUESRows() {
                if ((this.Table.ChildRelations["FK_TPARAM_REG_POINT_EVENTS"] == null)) {
                    return new TPARAM_REGION_VALUESRow[0];
                }
                else {
                    return ((TPARAM_REGION_VALUESRow[])(base.GetChildRows(this.Table.ChildRelations["FK_TPARAM_REG_POINT_EVENTS"])));
                }
            }
            
            /// <summary>
            /// Child rows in TPARAM_VALUES reached through FK_TPARAM_VALUES_POINT_EVENTS; an absent
            /// relation yields a zero-length array.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TPARAM_VALUESRow[] GetTPARAM_VALUESRows() {
                if ((this.Table.ChildRelations["FK_TPARAM_VALUES_POINT_EVENTS"] == null)) {
                    return new TPARAM_VALUESRow[0];
                }
                else {
                    return ((TPARAM_VALUESRow[])(base.GetChildRows(this.Table.ChildRelations["FK_TPARAM_VALUES_POINT_EVENTS"])));
                }
            }
            
            /// <summary>
            /// TPOINT_EVENT_LINKS has two relations to this table, so the By… suffix picks which
            /// one is followed; this overload uses FK_TPOINT_EVENT_LINKS_C, and the same link row
            /// can show up here for one event and under the _S overload for another.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TPOINT_EVENT_LINKSRow[] GetTPOINT_EVENT_LINKSRowsByFK_TPOINT_EVENT_LINKS_C() {
                if ((this.Table.ChildRelations["FK_TPOINT_EVENT_LINKS_C"] == null)) {
                    return new TPOINT_EVENT_LINKSRow[0];
                }
                else {
                    return ((TPOINT_EVENT_LINKSRow[])(base.GetChildRows(this.Table.ChildRelations["FK_TPOINT_EVENT_LINKS_C"])));
                }
            }
            
            /// <summary>
            /// Counterpart of the _C lookup that follows FK_TPOINT_EVENT_LINKS_S instead; both
            /// return the same row type, so only the method name tells the two sets apart.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TPOINT_EVENT_LINKSRow[] GetTPOINT_EVENT_LINKSRowsByFK_TPOINT_EVENT_LINKS_S() {
                if ((this.Table.ChildRelations["FK_TPOINT_EVENT_LINKS_S"] == null)) {
                    return new TPOINT_EVENT_LINKSRow[0];
                }
                else {
                    return ((TPOINT_EVENT_LINKSRow[])(base.GetChildRows(this.Table.ChildRelations["FK_TPOINT_EVENT_LINKS_S"])));
                }
            }
            
            /// <summary>
            /// Child rows in TSPECTRUM_VALUES reached through FK_TSPECTRUM_VALUES_POINT_EVENT; each
            /// of those rows leads back here through its TPOINT_EVENTSRow property, which uses the
            /// same relation.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TSPECTRUM_VALUESRow[] GetTSPECTRUM_VALUESRows() {
                if ((this.Table.ChildRelations["FK_TSPECTRUM_VALUES_POINT_EVENT"] == null)) {
                    return new TSPECTRUM_VALUESRow[0];
                }
                else {
                    return ((TSPECTRUM_VALUESRow[])(base.GetChildRows(this.Table.ChildRelations["FK_TSPECTRUM_VALUES_POINT_EVENT"])));
                }
            }
            
            /// <summary>
            /// Child rows in TWAVE_VALUES reached through FK_TWAVE_VALUES_POINT_EVENTS, with an
            /// empty array when the relation is missing.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TWAVE_VALUESRow[] GetTWAVE_VALUESRows() {
                if ((this.Table.ChildRelations["FK_TWAVE_VALUES_POINT_EVENTS"] == null)) {
                    return new TWAVE_VALUESRow[0];
                }
                else {
                    return ((TWAVE_VALUESRow[])(base.GetChildRows(this.Table.ChildRelations["FK_TWAVE_VALUES_POINT_EVENTS"])));
                }
            }
        }
        
        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class TPOINT_EVENT_LINKSRow : global::System.Data.DataRow {
            
            /// <summary>
            /// Owning table cast to its typed class once in the constructor, so every property can
            /// reach its column objects without casting Table on each access.
            /// </summary>
            private TPOINT_EVENT_LINKSDataTable tableTPOINT_EVENT_LINKS;
            
            /// <summary>
            /// Internal so that rows are built by their table through a DataRowBuilder rather than
            /// by callers; if the builder belongs to a table of another type, the cast in the body
            /// throws InvalidCastException and no row is produced.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal TPOINT_EVENT_LINKSRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableTPOINT_EVENT_LINKS = ((TPOINT_EVENT_LINKSDataTable)(this.Table));
            }
            
            /// <summary>
            /// Reads CAUSE_POINT_EVENT_ID by unboxing the cell to int; this getter has no DBNull
            /// handling, so a DBNull cell surfaces as a plain InvalidCastException rather than a
            /// StrongTypingException.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int CAUSE_POINT_EVENT_ID {
                get {
                    return ((int)(this[this.tableTPOINT_EVENT_LINKS.CAUSE_POINT_EVENT_IDColumn]));
                }
                set {
                    this[this.tableTPOINT_EVENT_LINKS.CAUSE_POINT_EVENT_IDColumn] = value;
                }
            }
            
            /// <summary>
            /// Same unboxing read as CAUSE_POINT_EVENT_ID, for CONSEQ_POINT_EVENT_ID; the setter
            /// boxes the int and hands it to the DataRow indexer, which applies the column's
            /// constraints.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int CONSEQ_POINT_EVENT_ID {
                get {
                    return ((int)(this[this.tableTPOINT_EVENT_LINKS.CONSEQ_POINT_EVENT_IDColumn]));
                }
                set {
                    this[this.tableTPOINT_EVENT_LINKS.CONSEQ_POINT_EVENT_IDColumn] = value;
                }
            }
            
            /// <summary>
            /// Unboxing to short needs the cell to hold an Int16 exactly: a boxed int holding 3
            /// would not unbox to short 3 and would throw InvalidCastException, so this getter
            /// depends on the column's DataType being Int16.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public short LINK_TYPE_ID {
                get {
                    return ((short)(this[this.tableTPOINT_EVENT_LINKS.LINK_TYPE_IDColumn]));
                }
                set {
                    this[this.tableTPOINT_EVENT_LINKS.LINK_TYPE_IDColumn] = value;
                }
            }
            
            /// <summary>
            /// Reading a DBNull COMMENT casts DBNull to string, which throws InvalidCastException;
            /// the catch rethrows it as a StrongTypingException that names the column and table and
            /// keeps the original as the inner exception. For example, after SetCOMMENTNull the
            /// getter throws while IsCOMMENTNull returns true, so test with IsCOMMENTNull first.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string COMMENT {
                get {
                    try {
                        return ((string)(this[this.tableTPOINT_EVENT_LINKS.COMMENTColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'COMMENT\' in table \'TPOINT_EVENT_LINKS\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableTPOINT_EVENT_LINKS.COMMENTColumn] = value;
                }
            }
            
            /// <summary>
            /// Gets the TPOINT_EVENTS row matched through FK_TPOINT_EVENT_LINKS_C, or null when no
            /// parent row has matching key values; the setter passes the row to SetParentRow, which
            /// copies the parent's key values into the child column of that relation on this row.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TPOINT_EVENTSRow TPOINT_EVENTSRowByFK_TPOINT_EVENT_LINKS_C {
                get {
                    return ((TPOINT_EVENTSRow)(this.GetParentRow(this.Table.ParentRelations["FK_TPOINT_EVENT_LINKS_C"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["FK_TPOINT_EVENT_LINKS_C"]);
                }
            }
            
            /// <summary>
            /// Same as the _C parent property but through FK_TPOINT_EVENT_LINKS_S, so one link row
            /// can point at two different TPOINT_EVENTS rows at once, one per relation.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TPOINT_EVENTSRow TPOINT_EVENTSRowByFK_TPOINT_EVENT_LINKS_S {
                get {
                    return ((TPOINT_EVENTSRow)(this.GetParentRow(this.Table.ParentRelations["FK_TPOINT_EVENT_LINKS_S"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["FK_TPOINT_EVENT_LINKS_S"]);
                }
            }
            
            /// <summary>
            /// Null test for this link's COMMENT, to be called before reading the COMMENT property,
            /// whose getter throws on DBNull.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsCOMMENTNull() {
                return this.IsNull(this.tableTPOINT_EVENT_LINKS.COMMENTColumn);
            }
            
            /// <summary>
            /// Stores DBNull in COMMENT; afterwards the COMMENT getter throws StrongTypingException
            /// until a string is assigned.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetCOMMENTNull() {
                this[this.tableTPOINT_EVENT_LINKS.COMMENTColumn] = global::System.Convert.DBNull;
            }
        }
        
        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class TSPECTRUM_DATARow : global::System.Data.DataRow {
            
            /// <summary>
            /// Typed TSPECTRUM_DATA table, cast from Table in the constructor and used as the
            /// source of every column object below.
            /// </summary>
            private TSPECTRUM_DATADataTable tableTSPECTRUM_DATA;
            
            /// <summary>
            /// Built only through the typed table's DataRowBuilder; the constructor cast fails for
            /// a builder from any other table type.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal TSPECTRUM_DATARow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableTSPECTRUM_DATA = ((TSPECTRUM_DATADataTable)(this.Table));
            }
            
            /// <summary>
            /// Plain unboxing read of the key column with no DBNull handling.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int SPECTRUM_DATA_ID {
                get {
                    return ((int)(this[this.tableTSPECTRUM_DATA.SPECTRUM_DATA_IDColumn]));
                }
                set {
                    this[this.tableTSPECTRUM_DATA.SPECTRUM_DATA_IDColumn] = value;
                }
            }
            
            /// <summary>
            /// Returns the binary cell as a byte array; with no try block, a DBNull cell gives a
            /// bare InvalidCastException instead of a StrongTypingException.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public byte[] SPECTRUM_DATA {
                get {
                    return ((byte[])(this[this.tableTSPECTRUM_DATA.SPECTRUM_DATAColumn]));
                }
                set {
                    this[this.tableTSPECTRUM_DATA.SPECTRUM_DATAColumn] = value;
                }
            }
            
            /// <summary>
            /// A DBNull SPECTRUM_VALIDITY makes the unboxing to short throw, and the catch turns
            /// that into a StrongTypingException naming the column; the cell must hold an Int16 for
            /// a value to come back.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public short SPECTRUM_VALIDITY {
                get {
                    try {
                        return ((short)(this[this.tableTSPECTRUM_DATA.SPECTRUM_VALIDITYColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'SPECTRUM_VALIDITY\' in table \'TSPECTRUM_DATA\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableTSPECTRUM_DATA.SPECTRUM_VALIDITYColumn] = value;
                }
            }
            
            /// <summary>
            /// Null test for SPECTRUM_VALIDITY, needed before reading it because a short cannot
            /// represent DBNull.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsSPECTRUM_VALIDITYNull() {
                return this.IsNull(this.tableTSPECTRUM_DATA.SPECTRUM_VALIDITYColumn);
            }
            
            /// <summary>
            /// Marks SPECTRUM_VALIDITY as DBNull; the typed getter throws until a short is stored
            /// again.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetSPECTRUM_VALIDITYNull() {
                this[this.tableTSPECTRUM_DATA.SPECTRUM_VALIDITYColumn] = global::System.Convert.DBNull;
            }
            
            /// <summary>
            /// TSPECTRUM_VALUES rows that hang from this data row through FK_TSPECTRUM_VALUES, or
            /// an empty array when that relation is absent; the same relation is followed the other
            /// way by TSPECTRUM_VALUESRow.TSPECTRUM_DATARow.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TSPECTRUM_VALUESRow[] GetTSPECTRUM_VALUESRows() {
                if ((this.Table.ChildRelations["FK_TSPECTRUM_VALUES"] == null)) {
                    return new TSPECTRUM_VALUESRow[0];
                }
                else {
                    return ((TSPECTRUM_VALUESRow[])(base.GetChildRows(this.Table.ChildRelations["FK_TSPECTRUM_VALUES"])));
                }
            }
        }
        
        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class TSPECTRUM_VALUESRow : global::System.Data.DataRow {
            
            /// <summary>
            /// Typed TSPECTRUM_VALUES table, captured in the constructor for column access.
            /// </summary>
            private TSPECTRUM_VALUESDataTable tableTSPECTRUM_VALUES;
            
            /// <summary>
            /// Rows come from the typed table's builder; the cast here ties each row to
            /// TSPECTRUM_VALUESDataTable.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal TSPECTRUM_VALUESRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableTSPECTRUM_VALUES = ((TSPECTRUM_VALUESDataTable)(this.Table));
            }
            
            /// <summary>
            /// Key column read by unboxing, with no DBNull handling.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int SPECTRUM_VALUE_ID {
                get {
                    return ((int)(this[this.tableTSPECTRUM_VALUES.SPECTRUM_VALUE_IDColumn]));
                }
                set {
                    this[this.tableTSPECTRUM_VALUES.SPECTRUM_VALUE_IDColumn] = value;
                }
            }
            
            /// <summary>
            /// SPECTRUM_SETTING_ID read as int; a DBNull cell would throw InvalidCastException
            /// directly.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int SPECTRUM_SETTING_ID {
                get {
                    return ((int)(this[this.tableTSPECTRUM_VALUES.SPECTRUM_SETTING_IDColumn]));
                }
                set {
                    this[this.tableTSPECTRUM_VALUES.SPECTRUM_SETTING_IDColumn] = value;
                }
            }
            
            /// <summary>
            /// Holds the point event id this spectrum value belongs to; the getter does not guard
            /// against DBNull.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int POINT_EVENT_ID {
                get {
                    return ((int)(this[this.tableTSPECTRUM_VALUES.POINT_EVENT_IDColumn]));
                }
                set {
                    this[this.tableTSPECTRUM_VALUES.POINT_EVENT_IDColumn] = value;
                }
            }
            
            /// <summary>
            /// SPECTRUM_DATA_ID is the one int column in this row with DBNull handling, so a
            /// spectrum value may exist without a data id; check IsSPECTRUM_DATA_IDNull before
            /// reading, or the getter raises StrongTypingException.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int SPECTRUM_DATA_ID {
                get {
                    try {
                        return ((int)(this[this.tableTSPECTRUM_VALUES.SPECTRUM_DATA_IDColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'SPECTRUM_DATA_ID\' in table \'TSPECTRUM_VALUES\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableTSPECTRUM_VALUES.SPECTRUM_DATA_IDColumn] = value;
                }
            }
            
            /// <summary>
            /// Optional text column: a DBNull cell surfaces as a StrongTypingException that names
            /// TSPECTRUM_VALUES and COMMENT.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string COMMENT {
                get {
                    try {
                        return ((string)(this[this.tableTSPECTRUM_VALUES.COMMENTColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'COMMENT\' in table \'TSPECTRUM_VALUES\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableTSPECTRUM_VALUES.COMMENTColumn] = value;
                }
            }
            
            /// <summary>
            /// Parent TSPECTRUM_DATA row through FK_TSPECTRUM_VALUES, the same relation
            /// GetTSPECTRUM_VALUESRows walks from the parent side; the getter returns null when no
            /// data row has matching key values, and the setter rewrites this row's key column for
            /// that relation.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TSPECTRUM_DATARow TSPECTRUM_DATARow {
                get {
                    return ((TSPECTRUM_DATARow)(this.GetParentRow(this.Table.ParentRelations["FK_TSPECTRUM_VALUES"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["FK_TSPECTRUM_VALUES"]);
                }
            }
            
            /// <summary>
            /// Parent point event through FK_TSPECTRUM_VALUES_POINT_EVENT; assigning a row copies
            /// its key into this row, so the row then appears in that event's
            /// GetTSPECTRUM_VALUESRows result.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TPOINT_EVENTSRow TPOINT_EVENTSRow {
                get {
                    return ((TPOINT_EVENTSRow)(this.GetParentRow(this.Table.ParentRelations["FK_TSPECTRUM_VALUES_POINT_EVENT"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["FK_TSPECTRUM_VALUES_POINT_EVENT"]);
                }
            }
            
            /// <summary>
            /// Null test for SPECTRUM_DATA_ID, the guard to use before reading that property.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsSPECTRUM_DATA_IDNull() {
                return this.IsNull(this.tableTSPECTRUM_VALUES.SPECTRUM_DATA_IDColumn);
            }
            
            /// <summary>
            /// Stores DBNull in SPECTRUM_DATA_ID, after which the SPECTRUM_DATA_ID getter throws
            /// until an int is assigned.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetSPECTRUM_DATA_IDNull() {
                this[this.tableTSPECTRUM_VALUES.SPECTRUM_DATA_IDColumn] = global::System.Convert.DBNull;
            }
            
            /// <summary>
            /// Reports whether COMMENT holds DBNull; an empty string is a stored value and gives
            /// false.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsCOMMENTNull() {
                return this.IsNull(this.tableTSPECTRUM_VALUES.COMMENTColumn);
            }
            
            /// <summary>
            /// Clears COMMENT to DBNull for this spectrum value row.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetCOMMENTNull() {
                this[this.tableTSPECTRUM_VALUES.COMMENTColumn] = global::System.Convert.DBNull;
            }
        }
        
        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class TSUB_MACHINE_EVENTSRow : global::System.Data.DataRow {
            
            /// <summary>
            /// Typed TSUB_MACHINE_EVENTS table, cast once at construction and read by every
            /// accessor.
            /// </summary>
            private TSUB_MACHINE_EVENTSDataTable tableTSUB_MACHINE_EVENTS;
            
            /// <summary>
            /// Reached only through the table's DataRowBuilder; a builder for another table makes
            /// the cast throw.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal TSUB_MACHINE_EVENTSRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableTSUB_MACHINE_EVENTS = ((TSUB_MACHINE_EVENTSDataTable)(this.Table));
            }
            
            /// <summary>
            /// Unboxing read of MACHINE_EVENT_ID with no DBNull guard.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int MACHINE_EVENT_ID {
                get {
                    return ((int)(this[this.tableTSUB_MACHINE_EVENTS.MACHINE_EVENT_IDColumn]));
                }
                set {
                    this[this.tableTSUB_MACHINE_EVENTS.MACHINE_EVENT_IDColumn] = value;
                }
            }
            
            /// <summary>
            /// SUB_MACHINE_ID read directly as int; a DBNull cell would throw InvalidCastException.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int SUB_MACHINE_ID {
                get {
                    return ((int)(this[this.tableTSUB_MACHINE_EVENTS.SUB_MACHINE_IDColumn]));
                }
                set {
                    this[this.tableTSUB_MACHINE_EVENTS.SUB_MACHINE_IDColumn] = value;
                }
            }
            
            /// <summary>
            /// Optional comment: its getter converts the DBNull cast failure into a
            /// StrongTypingException naming TSUB_MACHINE_EVENTS.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string COMMENT {
                get {
                    try {
                        return ((string)(this[this.tableTSUB_MACHINE_EVENTS.COMMENTColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'COMMENT\' in table \'TSUB_MACHINE_EVENTS\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableTSUB_MACHINE_EVENTS.COMMENTColumn] = value;
                }
            }
            
            /// <summary>
            /// Parent TMACHINE_EVENTS row through FK_TSUB_MACHINE_EVENTS_ME, or null when none has
            /// matching key values; setting it copies that row's key into this row.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TMACHINE_EVENTSRow TMACHINE_EVENTSRow {
                get {
                    return ((TMACHINE_EVENTSRow)(this.GetParentRow(this.Table.ParentRelations["FK_TSUB_MACHINE_EVENTS_ME"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["FK_TSUB_MACHINE_EVENTS_ME"]);
                }
            }
            
            /// <summary>
            /// Null test for this row's COMMENT, to call before reading the COMMENT property.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsCOMMENTNull() {
                return this.IsNull(this.tableTSUB_MACHINE_EVENTS.COMMENTColumn);
            }
            
            /// <summary>
            /// Stores DBNull in COMMENT, so IsCOMMENTNull returns true afterwards.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetCOMMENTNull() {
                this[this.tableTSUB_MACHINE_EVENTS.COMMENTColumn] = global::System.Convert.DBNull;
            }
        }
        
        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public partial class TSYNC_DATARow : global::System.Data.DataRow {
            
            /// <summary>
            /// Typed TSYNC_DATA table, cast from Table once so the many column accessors below
            /// avoid repeated casts.
            /// </summary>
            private TSYNC_DATADataTable tableTSYNC_DATA;
            
            /// <summary>
            /// The typed table builds these rows through its DataRowBuilder; the cast binds the row
            /// to TSYNC_DATADataTable.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal TSYNC_DATARow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableTSYNC_DATA = ((TSYNC_DATADataTable)(this.Table));
            }
            
            /// <summary>
            /// Key column read by unboxing, without DBNull handling.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int SYNC_DATA_ID {
                get {
                    return ((int)(this[this.tableTSYNC_DATA.SYNC_DATA_IDColumn]));
                }
                set {
                    this[this.tableTSYNC_DATA.SYNC_DATA_IDColumn] = value;
                }
            }
            
            /// <summary>
            /// WAVE_DATA_ID read as int with no DBNull guard.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int WAVE_DATA_ID {
                get {
                    return ((int)(this[this.tableTSYNC_DATA.WAVE_DATA_IDColumn]));
                }
                set {
                    this[this.tableTSYNC_DATA.WAVE_DATA_IDColumn] = value;
                }
            }
            
            /// <summary>
            /// Nullable int column: DBNull makes the unboxing fail, and the catch rethrows it as
            /// StrongTypingException; check IsPOINT_SETTING_IDNull first.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int POINT_SETTING_ID {
                get {
                    try {
                        return ((int)(this[this.tableTSYNC_DATA.POINT_SETTING_IDColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'POINT_SETTING_ID\' in table \'TSYNC_DATA\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableTSYNC_DATA.POINT_SETTING_IDColumn] = value;
                }
            }
            
            /// <summary>
            /// Binary payload read with no DBNull handling, so an empty cell throws
            /// InvalidCastException rather than giving back null.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public byte[] SYNC_DATA {
                get {
                    return ((byte[])(this[this.tableTSYNC_DATA.SYNC_DATAColumn]));
                }
                set {
                    this[this.tableTSYNC_DATA.SYNC_DATAColumn] = value;
                }
            }
            
            /// <summary>
            /// Optional count; reading it while DBNull throws StrongTypingException, so guard with
            /// IsCOUNTNull.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int COUNT {
                get {
                    try {
                        return ((int)(this[this.tableTSYNC_DATA.COUNTColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'COUNT\' in table \'TSYNC_DATA\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableTSYNC_DATA.COUNTColumn] = value;
                }
            }
            
            /// <summary>
            /// Optional int; the getter turns a DBNull cast failure into StrongTypingException
            /// naming TIME_PRECISION.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int TIME_PRECISION {
                get {
                    try {
                        return ((int)(this[this.tableTSYNC_DATA.TIME_PRECISIONColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'TIME_PRECISION\' in table \'TSYNC_DATA\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableTSYNC_DATA.TIME_PRECISIONColumn] = value;
                }
            }
            
            /// <summary>
            /// Same nullable int pattern as COUNT, for REV_NUMBER.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int REV_NUMBER {
                get {
                    try {
                        return ((int)(this[this.tableTSYNC_DATA.REV_NUMBERColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'REV_NUMBER\' in table \'TSYNC_DATA\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableTSYNC_DATA.REV_NUMBERColumn] = value;
                }
            }
            
            /// <summary>
            /// Nullable int POINT_NUMBER; DBNull reads end in StrongTypingException.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int POINT_NUMBER {
                get {
                    try {
                        return ((int)(this[this.tableTSYNC_DATA.POINT_NUMBERColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'POINT_NUMBER\' in table \'TSYNC_DATA\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableTSYNC_DATA.POINT_NUMBERColumn] = value;
                }
            }
            
            /// <summary>
            /// Unboxes to double, so the cell must hold a Double exactly, and DBNull is reported as
            /// StrongTypingException.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public double RESERVE_1 {
                get {
                    try {
                        return ((double)(this[this.tableTSYNC_DATA.RESERVE_1Column]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'RESERVE_1\' in table \'TSYNC_DATA\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableTSYNC_DATA.RESERVE_1Column] = value;
                }
            }
            
            /// <summary>
            /// Nullable double read in the same way as RESERVE_1.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public double RESERVE_2 {
                get {
                    try {
                        return ((double)(this[this.tableTSYNC_DATA.RESERVE_2Column]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'RESERVE_2\' in table \'TSYNC_DATA\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableTSYNC_DATA.RESERVE_2Column] = value;
                }
            }
            
            /// <summary>
            /// Nullable int read; a DBNull cell throws StrongTypingException naming RESERVE_3.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int RESERVE_3 {
                get {
                    try {
                        return ((int)(this[this.tableTSYNC_DATA.RESERVE_3Column]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'RESERVE_3\' in table \'TSYNC_DATA\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableTSYNC_DATA.RESERVE_3Column] = value;
                }
            }
            
            /// <summary>
            /// Same nullable int pattern for RESERVE_4.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int RESERVE_4 {
                get {
                    try {
                        return ((int)(this[this.tableTSYNC_DATA.RESERVE_4Column]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'RESERVE_4\' in table \'TSYNC_DATA\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableTSYNC_DATA.RESERVE_4Column] = value;
                }
            }
            
            /// <summary>
            /// Same nullable int pattern for RESERVE_5; IsRESERVE_5Null is the guard.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int RESERVE_5 {
                get {
                    try {
                        return ((int)(this[this.tableTSYNC_DATA.RESERVE_5Column]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'RESERVE_5\' in table \'TSYNC_DATA\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableTSYNC_DATA.RESERVE_5Column] = value;
                }
            }
            
            /// <summary>
            /// Same nullable int pattern for RESERVE_6.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int RESERVE_6 {
                get {
                    try {
                        return ((int)(this[this.tableTSYNC_DATA.RESERVE_6Column]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'RESERVE_6\' in table \'TSYNC_DATA\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableTSYNC_DATA.RESERVE_6Column] = value;
                }
            }
            
            /// <summary>
            /// The only string reserve column; DBNull becomes StrongTypingException, while an empty
            /// string is returned as stored.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string RESERVE_7 {
                get {
                    try {
                        return ((string)(this[this.tableTSYNC_DATA.RESERVE_7Column]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'RESERVE_7\' in table \'TSYNC_DATA\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableTSYNC_DATA.RESERVE_7Column] = value;
                }
            }
            
            /// <summary>
            /// Parent TWAVE_DATA row through FK_TSYNC_DATA, or null when no wave data row has
            /// matching key values; assigning one copies its key into this row's column for that
            /// relation.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TWAVE_DATARow TWAVE_DATARow {
                get {
                    return ((TWAVE_DATARow)(this.GetParentRow(this.Table.ParentRelations["FK_TSYNC_DATA"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["FK_TSYNC_DATA"]);
                }
            }
            
            /// <summary>
            /// Null test for POINT_SETTING_ID, the guard before reading that property.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsPOINT_SETTING_IDNull() {
                return this.IsNull(this.tableTSYNC_DATA.POINT_SETTING_IDColumn);
            }
            
            /// <summary>
            /// Stores DBNull in POINT_SETTING_ID.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetPOINT_SETTING_IDNull() {
                this[this.tableTSYNC_DATA.POINT_SETTING_IDColumn] = global::System.Convert.DBNull;
            }
            
            /// <summary>
            /// Reports whether COUNT holds DBNull.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsCOUNTNull() {
                return this.IsNull(this.tableTSYNC_DATA.COUNTColumn);
            }
            
            /// <summary>
            /// Clears COUNT to DBNull; the COUNT getter then throws until an int is stored.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetCOUNTNull() {
                this[this.tableTSYNC_DATA.COUNTColumn] = global::System.Convert.DBNull;
            }
            
            /// <summary>
            /// Null test for TIME_PRECISION.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsTIME_PRECISIONNull() {
                return this.IsNull(this.tableTSYNC_DATA.TIME_PRECISIONColumn);
            }
            
            /// <summary>
            /// Stores DBNull in TIME_PRECISION.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetTIME_PRECISIONNull() {
                this[this.tableTSYNC_DATA.TIME_PRECISIONColumn] = global::System.Convert.DBNull;
            }
            
            /// <summary>
            /// Null test for REV_NUMBER.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsREV_NUMBERNull() {
                return this.IsNull(this.tableTSYNC_DATA.REV_NUMBERColumn);
            }
            
            /// <summary>
            /// Stores DBNull in REV_NUMBER.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetREV_NUMBERNull() {
                this[this.tableTSYNC_DATA.REV_NUMBERColumn] = global::System.Convert.DBNull;
            }
            
            /// <summary>
            /// Null test for POINT_NUMBER.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsPOINT_NUMBERNull() {
                return this.IsNull(this.tableTSYNC_DATA.POINT_NUMBERColumn);
            }
            
            /// <summary>
            /// Stores DBNull in POINT_NUMBER.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetPOINT_NUMBERNull() {
                this[this.tableTSYNC_DATA.POINT_NUMBERColumn] = global::System.Convert.DBNull;
            }
            
            /// <summary>
            /// Null test for the double column RESERVE_1, needed because a double cannot hold
            /// DBNull.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsRESERVE_1Null() {
                return this.IsNull(this.tableTSYNC_DATA.RESERVE_1Column);
            }
            
            /// <summary>
            /// Stores DBNull in RESERVE_1.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetRESERVE_1Null() {
                this[this.tableTSYNC_DATA.RESERVE_1Column] = global::System.Convert.DBNull;
            }
            
            /// <summary>
            /// Null test for RESERVE_2.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsRESERVE_2Null() {
                return this.IsNull(this.tableTSYNC_DATA.RESERVE_2Column);
            }
            
            /// <summary>
            /// Stores DBNull in RESERVE_2.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetRESERVE_2Null() {
                this[this.tableTSYNC_DATA.RESERVE_2Column] = global::System.Convert.DBNull;
            }
            
            /// <summary>
            /// Null test for RESERVE_3.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsRESERVE_3Null() {
                return this.IsNull(this.tableTSYNC_DATA.RESERVE_3Column);
            }
            
            /// <summary>
            /// Stores DBNull in RESERVE_3.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetRESERVE_3Null() {
                this[this.tableTSYNC_DATA.RESERVE_3Column] = global::System.Convert.DBNull;
            }
            
            /// <summary>
            /// Null test for RESERVE_4.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsRESERVE_4Null() {
                return this.IsNull(this.tableTSYNC_DATA.RESERVE_4Column);
            }
            
            /// <summary>
            /// Stores DBNull in RESERVE_4.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetRESERVE_4Null() {
                this[this.tableTSYNC_DATA.RESERVE_4Column] = global::System.Convert.DBNull;
            }
            
            /// <summary>
            /// Null test for RESERVE_5, to call before reading that property.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsRESERVE_5Null() {
                return this.IsNull(this.tableTSYNC_DATA.RESERVE_5Column);
            }
        }
    }
}

#pragma warning restore 1591
