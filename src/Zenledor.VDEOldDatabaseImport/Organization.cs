/*
 * Gives the Organization DataSet strongly typed rows for machines, routes, elements, online
 * devices, recommendations, transducers and transducer models, so columns are read and written as
 * Guid, int, short, float or string rather than object. Each row class holds its own typed table
 * and indexes itself by that table's column objects, so every accessor goes through the ordinary
 * DataRow indexer. Parent properties and Get...Rows methods follow DataRelations looked up by
 * name: shops to machines and routes, machines to elements, online devices and route channel
 * links, and transducer models to transducers. The RowChangeEvent classes pair one row with the
 * DataRowAction that touched it.
 */
namespace Zenledor.VDEOldDatabaseImport {
    using System;
    using System.Data;
    using System.Xml.Serialization;
    
    
    public partial class Organization : DataSet {
        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        public partial class TMACHINESRow : DataRow {

            /// <summary>
            /// The getter unboxes the stored object straight to Guid, so a DBNull cell throws a
            /// bare InvalidCastException; unlike COMMENT, nothing checks for null first or swaps in
            /// a clearer exception.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Guid MACHINE_ID {
                get {
                    // this.tableTMACHINES supplies the DataColumn object, so the lookup is by
                    // column reference and no search by name string is done on each read.
                    return ((global::System.Guid)(this[this.tableTMACHINES.MACHINE_IDColumn]));
                }
                set {
                    // Writes go through the DataRow indexer, which converts the value to the
                    // column's DataType and applies the column and table constraints, so any
                    // rejection surfaces as an exception at this assignment.
                    this[this.tableTMACHINES.MACHINE_IDColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string NAME {
                get {
                    // A cast from DBNull to string fails, so NAME must hold a value before it is
                    // read; this getter has no null guard.
                    return ((string)(this[this.tableTMACHINES.NAMEColumn]));
                }
                set {
                    this[this.tableTMACHINES.NAMEColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string SERIAL_NUMBER {
                get {
                    // Same unguarded read as NAME: a serial number left as DBNull throws
                    // InvalidCastException on access instead of returning null.
                    return ((string)(this[this.tableTMACHINES.SERIAL_NUMBERColumn]));
                }
                set {
                    this[this.tableTMACHINES.SERIAL_NUMBERColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int NUMBER {
                get {
                    // Unboxing to int works only when the cell holds a boxed Int32; a boxed long
                    // or short stored there would throw instead of converting.
                    return ((int)(this[this.tableTMACHINES.NUMBERColumn]));
                }
                set {
                    this[this.tableTMACHINES.NUMBERColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int ORDER_ID {
                get {
                    // ORDER_ID comes back as a raw int; nothing in this class sorts or compares
                    // rows by it.
                    return ((int)(this[this.tableTMACHINES.ORDER_IDColumn]));
                }
                set {
                    this[this.tableTMACHINES.ORDER_IDColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Guid MACHINE_MODEL_SETTING_ID {
                get {
                    // Read with the same DBNull rule as MACHINE_ID; the Guid is returned as stored
                    // and is not resolved to another row here.
                    return ((global::System.Guid)(this[this.tableTMACHINES.MACHINE_MODEL_SETTING_IDColumn]));
                }
                set {
                    this[this.tableTMACHINES.MACHINE_MODEL_SETTING_IDColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Guid SHOP_ID {
                get {
                    // Returned as a plain Guid; the shop row object is reached through the
                    // TSHOPSRow property, which goes by the FK2_TMACHINES relation and does not
                    // read this value.
                    return ((global::System.Guid)(this[this.tableTMACHINES.SHOP_IDColumn]));
                }
                set {
                    this[this.tableTMACHINES.SHOP_IDColumn] = value;
                }
            }

            /// <summary>
            /// Nullable column: reading DBNull here raises StrongTypingException, so callers test
            /// IsCOMMENTNull before reading and use SetCOMMENTNull to clear the value.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string COMMENT {
                get {
                    try {
                        return ((string)(this[this.tableTMACHINES.COMMENTColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        // Every InvalidCastException is reported as a DBNull comment, even one
                        // caused by a non-string value, and the original is kept as
                        // InnerException.
                        throw new global::System.Data.StrongTypingException("The value for column \'COMMENT\' in table \'TMACHINES\' is DBNull.", e);
                    }
                }
                set {
                    // Assigning a string stores it through the indexer; SetCOMMENTNull is the
                    // explicit way this class offers to put DBNull back.
                    this[this.tableTMACHINES.COMMENTColumn] = value;
                }
            }

            /// <summary>
            /// The relation is looked up by name on every access; GetParentRow returns the shop
            /// whose key matches this row's foreign-key values, or null when none does, and the
            /// cast lets null through.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TSHOPSRow TSHOPSRow {
                get {
                    return ((TSHOPSRow)(this.GetParentRow(this.Table.ParentRelations["FK2_TMACHINES"])));
                }
                set {
                    // SetParentRow copies the given shop's key values into this row's child
                    // columns of FK2_TMACHINES, so the link is stored as foreign-key values, not
                    // as an object reference.
                    this.SetParentRow(value, this.Table.ParentRelations["FK2_TMACHINES"]);
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsCOMMENTNull() {
                // DataRow.IsNull tests the cell for DBNull, the same condition that makes the
                // COMMENT getter throw.
                return this.IsNull(this.tableTMACHINES.COMMENTColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetCOMMENTNull() {
                // Convert.DBNull is DBNull.Value, so after this call IsCOMMENTNull returns true
                // and COMMENT throws until a string is assigned again.
                this[this.tableTMACHINES.COMMENTColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TROUTE_CHANNEL_LINKSRow[] GetTROUTE_CHANNEL_LINKSRows() {
                // A missing relation yields an empty array rather than null or an exception, so
                // callers can loop over the result without checking.
                if ((this.Table.ChildRelations["TMACHINES_TROUTE_CHANNEL_LINKS"] == null)) {
                    return new TROUTE_CHANNEL_LINKSRow[0];
                }
                else {
                    // GetChildRows collects the rows whose foreign key matches this machine's key;
                    // the cast to the typed array succeeds only when the returned array already
                    // has TROUTE_CHANNEL_LINKSRow as its element type.
                    return ((TROUTE_CHANNEL_LINKSRow[])(base.GetChildRows(this.Table.ChildRelations["TMACHINES_TROUTE_CHANNEL_LINKS"])));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TELEMENTSRow[] GetTELEMENTSRows() {
                // Same empty-array fallback; elements whose machine key is DBNull or names another
                // machine are not returned.
                if ((this.Table.ChildRelations["TMACHINES_TELEMENTS"] == null)) {
                    return new TELEMENTSRow[0];
                }
                else {
                    // Pairs with TELEMENTSRow.TMACHINESRow: both walk TMACHINES_TELEMENTS, this
                    // one from parent to children and that one back.
                    return ((TELEMENTSRow[])(base.GetChildRows(this.Table.ChildRelations["TMACHINES_TELEMENTS"])));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TONLINE_DEVICESRow[] GetTONLINE_DEVICESRows() {
                // FK2_TONLINE_DEVICES is the same name TONLINE_DEVICESRow.TMACHINESRow uses, so a
                // relation renamed in one place has to be renamed in both.
                if ((this.Table.ChildRelations["FK2_TONLINE_DEVICES"] == null)) {
                    return new TONLINE_DEVICESRow[0];
                }
                else {
                    // No ordering by LOGICAL_NUMBER or PORT is applied here; devices come back in
                    // whatever order GetChildRows yields.
                    return ((TONLINE_DEVICESRow[])(base.GetChildRows(this.Table.ChildRelations["FK2_TONLINE_DEVICES"])));
                }
            }        
        }
        
        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class TROUTESRow : DataRow {
            /// <summary>
            /// Typed alias of this.Table, set once in the constructor so every accessor reaches
            /// columns such as ROUTE_IDColumn without recasting Table.
            /// </summary>
            private TROUTESDataTable tableTROUTES;
            
            /// <summary>
            /// Taking a DataRowBuilder means callers cannot construct a route directly; rows come
            /// from the table, for example through NewRow or a fill, and are then added to it.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal TROUTESRow(DataRowBuilder rb) : 
                    base(rb) {
                // The cast throws InvalidCastException if the builder's table is not a
                // TROUTESDataTable, which ties this row class to that one table type.
                this.tableTROUTES = ((TROUTESDataTable)(this.Table));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Guid ROUTE_ID {
                get {
                    // ROUTE_ID is unboxed to Guid, so a route row whose ROUTE_ID is still DBNull
                    // throws on first read.
                    return ((global::System.Guid)(this[this.tableTROUTES.ROUTE_IDColumn]));
                }
                set {
                    this[this.tableTROUTES.ROUTE_IDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public short IS_ROTATIONS_INPUT {
                get {
                    // Stored as a short rather than bool; this class gives no meaning to
                    // particular values and only unboxes a boxed Int16.
                    return ((short)(this[this.tableTROUTES.IS_ROTATIONS_INPUTColumn]));
                }
                set {
                    this[this.tableTROUTES.IS_ROTATIONS_INPUTColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public short IS_REGIME_INPUT {
                get {
                    // Same short pattern as IS_ROTATIONS_INPUT; a boxed int in the cell would make
                    // this unboxing throw.
                    return ((short)(this[this.tableTROUTES.IS_REGIME_INPUTColumn]));
                }
                set {
                    this[this.tableTROUTES.IS_REGIME_INPUTColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int DEVICE_TYPE_ID {
                get {
                    // The type id is returned as a bare int and is not checked against any set of
                    // device types here.
                    return ((int)(this[this.tableTROUTES.DEVICE_TYPE_IDColumn]));
                }
                set {
                    this[this.tableTROUTES.DEVICE_TYPE_IDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string NAME {
                get {
                    // Unguarded string read: a DBNull route name throws InvalidCastException
                    // rather than returning null.
                    return ((string)(this[this.tableTROUTES.NAMEColumn]));
                }
                set {
                    this[this.tableTROUTES.NAMEColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int ORDER_ID {
                get {
                    // ORDER_ID is kept per route as an int; nothing in this class orders routes by
                    // it.
                    return ((int)(this[this.tableTROUTES.ORDER_IDColumn]));
                }
                set {
                    this[this.tableTROUTES.ORDER_IDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Guid SHOP_ID {
                get {
                    // Read as a Guid; the shop row object is reached separately through TSHOPSRow
                    // and the FK1_TROUTES relation.
                    return ((global::System.Guid)(this[this.tableTROUTES.SHOP_IDColumn]));
                }
                set {
                    this[this.tableTROUTES.SHOP_IDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TSHOPSRow TSHOPSRow {
                get {
                    // Routes and machines each have their own relation to shops, FK1_TROUTES here
                    // and FK2_TMACHINES on machines, so a shop's routes and machines are found
                    // independently.
                    return ((TSHOPSRow)(this.GetParentRow(this.Table.ParentRelations["FK1_TROUTES"])));
                }
                set {
                    // Assigning a shop rewrites this route's foreign-key columns for FK1_TROUTES
                    // with that shop's key values.
                    this.SetParentRow(value, this.Table.ParentRelations["FK1_TROUTES"]);
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TROUTE_CHANNEL_LINKSRow[] GetTROUTE_CHANNEL_LINKSRows() {
                // Child links are found through the relation named FK3_TROUTE_POINT_LINKS, while
                // the result is typed as route channel link rows.
                if ((this.Table.ChildRelations["FK3_TROUTE_POINT_LINKS"] == null)) {
                    return new TROUTE_CHANNEL_LINKSRow[0];
                }
                else {
                    // The cast to TROUTE_CHANNEL_LINKSRow[] holds only if that relation's child
                    // rows come back in an array of that row type; any other element type throws
                    // InvalidCastException here.
                    return ((TROUTE_CHANNEL_LINKSRow[])(base.GetChildRows(this.Table.ChildRelations["FK3_TROUTE_POINT_LINKS"])));
                }
            }
        }
        
        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class TELEMENTSRow : DataRow {
            /// <summary>
            /// Cached typed table, as in the other row classes, giving access to ELEMENT_IDColumn
            /// and the other columns.
            /// </summary>
            private TELEMENTSDataTable tableTELEMENTS;
            
            /// <summary>
            /// Internal constructor fed by a DataRowBuilder, so element rows only ever originate in
            /// their own table.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal TELEMENTSRow(DataRowBuilder rb) : 
                    base(rb) {
                // Throws InvalidCastException when the row is built for a table of another type.
                this.tableTELEMENTS = ((TELEMENTSDataTable)(this.Table));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Guid ELEMENT_ID {
                get {
                    // Unguarded Guid read; DBNull in ELEMENT_ID throws InvalidCastException.
                    return ((global::System.Guid)(this[this.tableTELEMENTS.ELEMENT_IDColumn]));
                }
                set {
                    this[this.tableTELEMENTS.ELEMENT_IDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Guid ELEMENT_MODEL_IN_MM_SETTING_ID {
                get {
                    // The setting id is returned as stored; this class does not look up what it
                    // refers to.
                    return ((global::System.Guid)(this[this.tableTELEMENTS.ELEMENT_MODEL_IN_MM_SETTING_IDColumn]));
                }
                set {
                    this[this.tableTELEMENTS.ELEMENT_MODEL_IN_MM_SETTING_IDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Guid MACHINE_ID {
                get {
                    // The machine row object comes from the TMACHINESRow property, which resolves
                    // through TMACHINES_TELEMENTS rather than by reading this value.
                    return ((global::System.Guid)(this[this.tableTELEMENTS.MACHINE_IDColumn]));
                }
                set {
                    this[this.tableTELEMENTS.MACHINE_IDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string SERIAL_NUMBER {
                get {
                    // SERIAL_NUMBER has no null guard, unlike COMMENT, so a DBNull value surfaces
                    // as InvalidCastException.
                    return ((string)(this[this.tableTELEMENTS.SERIAL_NUMBERColumn]));
                }
                set {
                    this[this.tableTELEMENTS.SERIAL_NUMBERColumn] = value;
                }
            }
            
            /// <summary>
            /// Nullable text column with the same contract as the machine COMMENT: check
            /// IsCOMMENTNull before reading.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string COMMENT {
                get {
                    try {
                        return ((string)(this[this.tableTELEMENTS.COMMENTColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        // Any InvalidCastException here is reported as a DBNull COMMENT in
                        // TELEMENTS, with the original kept as InnerException.
                        throw new global::System.Data.StrongTypingException("The value for column \'COMMENT\' in table \'TELEMENTS\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableTELEMENTS.COMMENTColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TMACHINESRow TMACHINESRow {
                get {
                    // Returns the owning machine, or null when no machine row matches the
                    // element's key values; the cast preserves null.
                    return ((TMACHINESRow)(this.GetParentRow(this.Table.ParentRelations["TMACHINES_TELEMENTS"])));
                }
                set {
                    // Setting this rewrites the element's foreign-key values for
                    // TMACHINES_TELEMENTS, so the new machine's GetTELEMENTSRows then includes
                    // this element.
                    this.SetParentRow(value, this.Table.ParentRelations["TMACHINES_TELEMENTS"]);
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsCOMMENTNull() {
                // Lets callers test COMMENT for DBNull before the getter turns it into a
                // StrongTypingException.
                return this.IsNull(this.tableTELEMENTS.COMMENTColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetCOMMENTNull() {
                // Writes DBNull.Value, the state IsCOMMENTNull reports as true.
                this[this.tableTELEMENTS.COMMENTColumn] = global::System.Convert.DBNull;
            }
        }
        
        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class TONLINE_DEVICESRow : DataRow {
            /// <summary>
            /// Typed alias of this.Table for online device rows, set in the constructor.
            /// </summary>
            private TONLINE_DEVICESDataTable tableTONLINE_DEVICES;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal TONLINE_DEVICESRow(DataRowBuilder rb) : 
                    base(rb) {
                // Fails with InvalidCastException unless the owning table is a
                // TONLINE_DEVICESDataTable.
                this.tableTONLINE_DEVICES = ((TONLINE_DEVICESDataTable)(this.Table));
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Guid ONLINE_DEVICE_ID {
                get {
                    // Guid unboxing; a DBNull device id throws InvalidCastException.
                    return ((global::System.Guid)(this[this.tableTONLINE_DEVICES.ONLINE_DEVICE_IDColumn]));
                }
                set {
                    this[this.tableTONLINE_DEVICES.ONLINE_DEVICE_IDColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string SERIAL_NUMBER {
                get {
                    // Unguarded string read; a DBNull serial number throws InvalidCastException.
                    return ((string)(this[this.tableTONLINE_DEVICES.SERIAL_NUMBERColumn]));
                }
                set {
                    this[this.tableTONLINE_DEVICES.SERIAL_NUMBERColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int PORT {
                get {
                    // PORT, SPEED and ADDRESS are bare ints read by unboxing with no range checks
                    // in this class; a stored 0 or negative value comes back unchanged.
                    return ((int)(this[this.tableTONLINE_DEVICES.PORTColumn]));
                }
                set {
                    this[this.tableTONLINE_DEVICES.PORTColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int SPEED {
                get {
                    return ((int)(this[this.tableTONLINE_DEVICES.SPEEDColumn]));
                }
                set {
                    this[this.tableTONLINE_DEVICES.SPEEDColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int ADDRESS {
                get {
                    return ((int)(this[this.tableTONLINE_DEVICES.ADDRESSColumn]));
                }
                set {
                    this[this.tableTONLINE_DEVICES.ADDRESSColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Guid ONLINE_DEVICE_MODEL_ID {
                get {
                    // The model id is returned as stored; this class has no navigation to a model
                    // row.
                    return ((global::System.Guid)(this[this.tableTONLINE_DEVICES.ONLINE_DEVICE_MODEL_IDColumn]));
                }
                set {
                    this[this.tableTONLINE_DEVICES.ONLINE_DEVICE_MODEL_IDColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Guid MACHINE_ID {
                get {
                    // Machine key as a Guid; the machine row object comes from TMACHINESRow
                    // through FK2_TONLINE_DEVICES.
                    return ((global::System.Guid)(this[this.tableTONLINE_DEVICES.MACHINE_IDColumn]));
                }
                set {
                    this[this.tableTONLINE_DEVICES.MACHINE_IDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int LOGICAL_NUMBER {
                get {
                    // LOGICAL_NUMBER is an int separate from PORT and ADDRESS; this class does not
                    // check it for uniqueness across devices.
                    return ((int)(this[this.tableTONLINE_DEVICES.LOGICAL_NUMBERColumn]));
                }
                set {
                    this[this.tableTONLINE_DEVICES.LOGICAL_NUMBERColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TMACHINESRow TMACHINESRow {
                get {
                    // Looks up FK2_TONLINE_DEVICES by name on each access and returns null when no
                    // machine row matches.
                    return ((TMACHINESRow)(this.GetParentRow(this.Table.ParentRelations["FK2_TONLINE_DEVICES"])));
                }
                set {
                    // Reassigning the machine rewrites this device's foreign-key values, moving it
                    // into another machine's GetTONLINE_DEVICESRows result.
                    this.SetParentRow(value, this.Table.ParentRelations["FK2_TONLINE_DEVICES"]);
                }
            }        
        }
        
        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class TRECOMENDATIONSRow : DataRow {
            /// <summary>
            /// Cached typed table for recommendation rows.
            /// </summary>
            private TRECOMENDATIONSDataTable tableTRECOMENDATIONS;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal TRECOMENDATIONSRow(DataRowBuilder rb) : 
                    base(rb) {
                // The cast ties the row to TRECOMENDATIONSDataTable and throws for any other table
                // type.
                this.tableTRECOMENDATIONS = ((TRECOMENDATIONSDataTable)(this.Table));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Guid RECOMENDATION_ID {
                get {
                    // Guid unboxing; DBNull throws InvalidCastException.
                    return ((global::System.Guid)(this[this.tableTRECOMENDATIONS.RECOMENDATION_IDColumn]));
                }
                set {
                    this[this.tableTRECOMENDATIONS.RECOMENDATION_IDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string RECOMENDATION_NAME {
                get {
                    // The name has no null guard, and the class has no relations: it is only an id
                    // and a name.
                    return ((string)(this[this.tableTRECOMENDATIONS.RECOMENDATION_NAMEColumn]));
                }
                set {
                    this[this.tableTRECOMENDATIONS.RECOMENDATION_NAMEColumn] = value;
                }
            }
        }
        
        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class TTRANSDUCERSRow : DataRow {
            /// <summary>
            /// Cached typed table for transducer rows.
            /// </summary>
            private TTRANSDUCERSDataTable tableTTRANSDUCERS;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal TTRANSDUCERSRow(DataRowBuilder rb) : 
                    base(rb) {
                // The cast ties the row to TTRANSDUCERSDataTable and throws for any other table
                // type.
                this.tableTTRANSDUCERS = ((TTRANSDUCERSDataTable)(this.Table));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Guid TRANSDUCER_ID {
                get {
                    return ((global::System.Guid)(this[this.tableTTRANSDUCERS.TRANSDUCER_IDColumn]));
                }
                set {
                    this[this.tableTTRANSDUCERS.TRANSDUCER_IDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Guid TRANSDUCER_MODEL_ID {
                get {
                    return ((global::System.Guid)(this[this.tableTTRANSDUCERS.TRANSDUCER_MODEL_IDColumn]));
                }
                set {
                    this[this.tableTTRANSDUCERS.TRANSDUCER_MODEL_IDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public float SENSITIVITY {
                get {
                    // Unboxing needs a boxed Single; a Double in the cell throws
                    // InvalidCastException instead of narrowing.
                    return ((float)(this[this.tableTTRANSDUCERS.SENSITIVITYColumn]));
                }
                set {
                    this[this.tableTTRANSDUCERS.SENSITIVITYColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public float OFFSET {
                get {
                    // Same float unboxing as SENSITIVITY; no arithmetic combining SENSITIVITY and
                    // OFFSET happens here.
                    return ((float)(this[this.tableTTRANSDUCERS.OFFSETColumn]));
                }
                set {
                    this[this.tableTTRANSDUCERS.OFFSETColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string SERIAL_NUMBER {
                get {
                    // Unguarded read; a DBNull serial number throws InvalidCastException.
                    return ((string)(this[this.tableTTRANSDUCERS.SERIAL_NUMBERColumn]));
                }
                set {
                    this[this.tableTTRANSDUCERS.SERIAL_NUMBERColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TTRANSDUCER_MODELSRow TTRANSDUCER_MODELSRow {
                get {
                    // Returns the transducer's model row through FK1_TTRANSDUCERS, or null when no
                    // model matches.
                    return ((TTRANSDUCER_MODELSRow)(this.GetParentRow(this.Table.ParentRelations["FK1_TTRANSDUCERS"])));
                }
                set {
                    // Setting a model rewrites this transducer's foreign-key values for
                    // FK1_TTRANSDUCERS, the relation the model's GetTTRANSDUCERSRows reads from
                    // the other side.
                    this.SetParentRow(value, this.Table.ParentRelations["FK1_TTRANSDUCERS"]);
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TROUTE_CHANNEL_LINKSRow[] GetTROUTE_CHANNEL_LINKSRows() {
                // Empty array when the table has no child relation of that name.
                if ((this.Table.ChildRelations["TTRANSDUCERS_TROUTE_CHANNEL_LINKS"] == null)) {
                    return new TROUTE_CHANNEL_LINKSRow[0];
                }
                else {
                    // Channel links reached from a transducer come through
                    // TTRANSDUCERS_TROUTE_CHANNEL_LINKS, separate from those reached from machines
                    // or routes.
                    return ((TROUTE_CHANNEL_LINKSRow[])(base.GetChildRows(this.Table.ChildRelations["TTRANSDUCERS_TROUTE_CHANNEL_LINKS"])));
                }
            }
        }
        
        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class TTRANSDUCER_MODELSRow : DataRow {
            /// <summary>
            /// Cached typed table for transducer model rows.
            /// </summary>
            private TTRANSDUCER_MODELSDataTable tableTTRANSDUCER_MODELS;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal TTRANSDUCER_MODELSRow(DataRowBuilder rb) : 
                    base(rb) {
                // The cast ties the row to TTRANSDUCER_MODELSDataTable and throws for any other
                // table type.
                this.tableTTRANSDUCER_MODELS = ((TTRANSDUCER_MODELSDataTable)(this.Table));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Guid TRANSDUCER_MODEL_ID {
                get {
                    return ((global::System.Guid)(this[this.tableTTRANSDUCER_MODELS.TRANSDUCER_MODEL_IDColumn]));
                }
                set {
                    this[this.tableTTRANSDUCER_MODELS.TRANSDUCER_MODEL_IDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string TRANSDUCERMODEL_NAME {
                get {
                    // Unguarded model name read; DBNull throws InvalidCastException.
                    return ((string)(this[this.tableTTRANSDUCER_MODELS.TRANSDUCERMODEL_NAMEColumn]));
                }
                set {
                    this[this.tableTTRANSDUCER_MODELS.TRANSDUCERMODEL_NAMEColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int UNIT_TYPE_ID {
                get {
                    // UNIT_TYPE_ID and SENSITIVITY_UNIT_TYPE_ID are separate int ids; this class
                    // maps neither to a unit.
                    return ((int)(this[this.tableTTRANSDUCER_MODELS.UNIT_TYPE_IDColumn]));
                }
                set {
                    this[this.tableTTRANSDUCER_MODELS.UNIT_TYPE_IDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int SENSITIVITY_UNIT_TYPE_ID {
                get {
                    return ((int)(this[this.tableTTRANSDUCER_MODELS.SENSITIVITY_UNIT_TYPE_IDColumn]));
                }
                set {
                    this[this.tableTTRANSDUCER_MODELS.SENSITIVITY_UNIT_TYPE_IDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int TRANSDUCER_TYPE_ID {
                get {
                    return ((int)(this[this.tableTTRANSDUCER_MODELS.TRANSDUCER_TYPE_IDColumn]));
                }
                set {
                    this[this.tableTTRANSDUCER_MODELS.TRANSDUCER_TYPE_IDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public float SENSITIVITYDEF {
                get {
                    // Float unboxing; the stored value is returned unchanged and is not applied to
                    // any transducer here.
                    return ((float)(this[this.tableTTRANSDUCER_MODELS.SENSITIVITYDEFColumn]));
                }
                set {
                    this[this.tableTTRANSDUCER_MODELS.SENSITIVITYDEFColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public float OFFSETDEF {
                get {
                    return ((float)(this[this.tableTTRANSDUCER_MODELS.OFFSETDEFColumn]));
                }
                set {
                    this[this.tableTTRANSDUCER_MODELS.OFFSETDEFColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public short IS_PLUGANDPLAY {
                get {
                    // Another short-valued column, read by unboxing a boxed Int16 with no
                    // interpretation here.
                    return ((short)(this[this.tableTTRANSDUCER_MODELS.IS_PLUGANDPLAYColumn]));
                }
                set {
                    this[this.tableTTRANSDUCER_MODELS.IS_PLUGANDPLAYColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int ORDER_ID {
                get {
                    // ORDER_ID per model as an int; nothing in this class sorts by it.
                    return ((int)(this[this.tableTTRANSDUCER_MODELS.ORDER_IDColumn]));
                }
                set {
                    this[this.tableTTRANSDUCER_MODELS.ORDER_IDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TTRANSDUCERSRow[] GetTTRANSDUCERSRows() {
                // Empty array when FK1_TTRANSDUCERS is absent from the table's child relations.
                if ((this.Table.ChildRelations["FK1_TTRANSDUCERS"] == null)) {
                    return new TTRANSDUCERSRow[0];
                }
                else {
                    // Reverse direction of TTRANSDUCERSRow.TTRANSDUCER_MODELSRow: the same
                    // FK1_TTRANSDUCERS relation yields every transducer whose key values match
                    // this model.
                    return ((TTRANSDUCERSRow[])(base.GetChildRows(this.Table.ChildRelations["FK1_TTRANSDUCERS"])));
                }
            }
        }
        
        /// <summary>
        ///Row event argument class
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class TORGANIZATIONSRowChangeEvent : global::System.EventArgs {
            /// <summary>
            /// The row and action are captured at construction and never reassigned; the class
            /// exposes no setters.
            /// </summary>
            private TORGANIZATIONSRow eventRow;
            private DataRowAction eventAction;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TORGANIZATIONSRowChangeEvent(TORGANIZATIONSRow row, DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TORGANIZATIONSRow Row {
                get {
                    // Returns the same row object the event was built with, so a handler sees its
                    // state at handling time, not a snapshot.
                    return this.eventRow;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public DataRowAction Action {
                get {
                    // The DataRowAction value names the change, such as Add, Change, Delete,
                    // Commit or Rollback.
                    return this.eventAction;
                }
            }
        }
        
        /// <summary>
        ///Row event argument class
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class TPLANTSRowChangeEvent : global::System.EventArgs {
            /// <summary>
            /// Same row-and-action pair as the organization event, typed to TPLANTSRow.
            /// </summary>
            private TPLANTSRow eventRow;
            private DataRowAction eventAction;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TPLANTSRowChangeEvent(TPLANTSRow row, DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TPLANTSRow Row {
                get {
                    return this.eventRow;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public DataRowAction Action {
                get {
                    return this.eventAction;
                }
            }
        }
        
        /// <summary>
        ///Row event argument class
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class TDIVISIONSRowChangeEvent : global::System.EventArgs {
            /// <summary>
            /// Carries a TDIVISIONSRow with its action; both are fixed once constructed.
            /// </summary>
            private TDIVISIONSRow eventRow;
            private DataRowAction eventAction;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TDIVISIONSRowChangeEvent(TDIVISIONSRow row, DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TDIVISIONSRow Row {
                get {
                    return this.eventRow;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public DataRowAction Action {
                get {
                    return this.eventAction;
                }
            }
        }
        
        /// <summary>
        ///Row event argument class
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class TSHOPSRowChangeEvent : global::System.EventArgs {
            /// <summary>
            /// Carries a TSHOPSRow, so a handler can use the shop's typed row without casting.
            /// </summary>
            private TSHOPSRow eventRow;
            private DataRowAction eventAction;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TSHOPSRowChangeEvent(TSHOPSRow row, DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TSHOPSRow Row {
                get {
                    return this.eventRow;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public DataRowAction Action {
                get {
                    return this.eventAction;
                }
            }
        }
        
        /// <summary>
        ///Row event argument class
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class TSHOP_SERVERSRowChangeEvent : global::System.EventArgs {
            /// <summary>
            /// Row-and-action pair typed to TSHOP_SERVERSRow, set only through the constructor.
            /// </summary>
            private TSHOP_SERVERSRow eventRow;
            private DataRowAction eventAction;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TSHOP_SERVERSRowChangeEvent(TSHOP_SERVERSRow row, DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TSHOP_SERVERSRow Row {
                get {
                    return this.eventRow;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public DataRowAction Action {
                get {
                    return this.eventAction;
                }
            }
        }
        
        /// <summary>
        ///Row event argument class
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class TROUTE_CHANNEL_LINKSRowChangeEvent : global::System.EventArgs {
            /// <summary>
            /// Carries a TROUTE_CHANNEL_LINKSRow, the row type that machines, routes and
            /// transducers each return from their GetTROUTE_CHANNEL_LINKSRows methods.
            /// </summary>
            private TROUTE_CHANNEL_LINKSRow eventRow;
            private DataRowAction eventAction;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TROUTE_CHANNEL_LINKSRowChangeEvent(TROUTE_CHANNEL_LINKSRow row, DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TROUTE_CHANNEL_LINKSRow Row {
                get {
                    return this.eventRow;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public DataRowAction Action {
                get {
                    return this.eventAction;
                }
            }
        }
        
        /// <summary>
        ///Row event argument class
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class TMACHINESRowChangeEvent : global::System.EventArgs {
            /// <summary>
            /// Carries a TMACHINESRow, so a handler reaches the machine's typed columns and child
            /// lookups such as GetTELEMENTSRows without casting.
            /// </summary>
            private TMACHINESRow eventRow;
            private DataRowAction eventAction;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TMACHINESRowChangeEvent(TMACHINESRow row, DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TMACHINESRow Row {
                get {
                    return this.eventRow;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public DataRowAction Action {
                get {
                    return this.eventAction;
                }
            }
        }
        
        /// <summary>
        ///Row event argument class
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class TROUTESRowChangeEvent : global::System.EventArgs {
            /// <summary>
            /// Carries a TROUTESRow with its action, giving handlers the route's typed columns and
            /// its TSHOPSRow parent.
            /// </summary>
            private TROUTESRow eventRow;
            private DataRowAction eventAction;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TROUTESRowChangeEvent(TROUTESRow row, DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TROUTESRow Row {
                get {
                    return this.eventRow;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public DataRowAction Action {
                get {
                    return this.eventAction;
                }
            }
        }
        
        /// <summary>
        ///Row event argument class
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class TELEMENTSRowChangeEvent : global::System.EventArgs {
            /// <summary>
            /// Carries a TELEMENTSRow, whose TMACHINESRow property leads a handler back to the
            /// owning machine.
            /// </summary>
            private TELEMENTSRow eventRow;
            private DataRowAction eventAction;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TELEMENTSRowChangeEvent(TELEMENTSRow row, DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TELEMENTSRow Row {
                get {
                    return this.eventRow;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public DataRowAction Action {
                get {
                    return this.eventAction;
                }
            }
        }
    }
}
