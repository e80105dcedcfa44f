namespace Zenledor.VDEOldDatabaseImport {
    /// <summary>
    ///Represents a strongly typed in-memory cache of data.
    ///</summary>
    public partial class Organization : global::System.Data.DataSet {
        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        public partial class TTRANSDUCER_MODELSDataTable : global::System.Data.DataTable, global::System.Collections.IEnumerable {
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            private void InitClass() {
                this.columnTRANSDUCER_MODEL_ID = new global::System.Data.DataColumn("TRANSDUCER_MODEL_ID", typeof(global::System.Guid), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnTRANSDUCER_MODEL_ID);
                this.columnTRANSDUCERMODEL_NAME = new global::System.Data.DataColumn("TRANSDUCERMODEL_NAME", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnTRANSDUCERMODEL_NAME);
                this.columnUNIT_TYPE_ID = new global::System.Data.DataColumn("UNIT_TYPE_ID", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnUNIT_TYPE_ID);
                this.columnSENSITIVITY_UNIT_TYPE_ID = new global::System.Data.DataColumn("SENSITIVITY_UNIT_TYPE_ID", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSENSITIVITY_UNIT_TYPE_ID);
                this.columnTRANSDUCER_TYPE_ID = new global::System.Data.DataColumn("TRANSDUCER_TYPE_ID", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnTRANSDUCER_TYPE_ID);
                this.columnSENSITIVITYDEF = new global::System.Data.DataColumn("SENSITIVITYDEF", typeof(float), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSENSITIVITYDEF);
                this.columnOFFSETDEF = new global::System.Data.DataColumn("OFFSETDEF", typeof(float), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnOFFSETDEF);
                this.columnIS_PLUGANDPLAY = new global::System.Data.DataColumn("IS_PLUGANDPLAY", typeof(short), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIS_PLUGANDPLAY);
                this.columnORDER_ID = new global::System.Data.DataColumn("ORDER_ID", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnORDER_ID);
                this.Constraints.Add(new global::System.Data.UniqueConstraint("Constraint1", new global::System.Data.DataColumn[] {
                                this.columnTRANSDUCER_MODEL_ID}, true));
                this.columnTRANSDUCER_MODEL_ID.AllowDBNull = false;
                this.columnTRANSDUCER_MODEL_ID.Unique = true;
                this.columnTRANSDUCERMODEL_NAME.AllowDBNull = false;
                this.columnTRANSDUCERMODEL_NAME.MaxLength = 128;
                this.columnUNIT_TYPE_ID.AllowDBNull = false;
                this.columnSENSITIVITY_UNIT_TYPE_ID.AllowDBNull = false;
                this.columnTRANSDUCER_TYPE_ID.AllowDBNull = false;
                this.columnSENSITIVITYDEF.AllowDBNull = false;
                this.columnOFFSETDEF.AllowDBNull = false;
                this.columnIS_PLUGANDPLAY.AllowDBNull = false;
                this.columnORDER_ID.AllowDBNull = false;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TTRANSDUCER_MODELSRow NewTTRANSDUCER_MODELSRow() {
                return ((TTRANSDUCER_MODELSRow)(this.NewRow()));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new TTRANSDUCER_MODELSRow(builder);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Type GetRowType() {
                return typeof(TTRANSDUCER_MODELSRow);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.nu != null)) {
                    this.nu(this, new TTRANSDUCER_MODELSRowChangeEvent(((TTRANSDUCER_MODELSRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.nt != null)) {
                    this.nt(this, new TTRANSDUCER_MODELSRowChangeEvent(((TTRANSDUCER_MODELSRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.nw != null)) {
                    this.nw(this, new TTRANSDUCER_MODELSRowChangeEvent(((TTRANSDUCER_MODELSRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.nv != null)) {
                    this.nv(this, new TTRANSDUCER_MODELSRowChangeEvent(((TTRANSDUCER_MODELSRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void RemoveTTRANSDUCER_MODELSRow(TTRANSDUCER_MODELSRow row) {
                this.Rows.Remove(row);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public static global::System.Xml.Schema.XmlSchemaComplexType GetTypedTableSchema(global::System.Xml.Schema.XmlSchemaSet xs) {
                global::System.Xml.Schema.XmlSchemaComplexType type = new global::System.Xml.Schema.XmlSchemaComplexType();
                global::System.Xml.Schema.XmlSchemaSequence sequence = new global::System.Xml.Schema.XmlSchemaSequence();
                Organization ds = new Organization();
                global::System.Xml.Schema.XmlSchemaAny any1 = new global::System.Xml.Schema.XmlSchemaAny();
                any1.Namespace = "http://www.w3.org/2001/XMLSchema";
                any1.MinOccurs = new decimal(0);
                any1.MaxOccurs = decimal.MaxValue;
                any1.ProcessContents = global::System.Xml.Schema.XmlSchemaContentProcessing.Lax;
                sequence.Items.Add(any1);
                global::System.Xml.Schema.XmlSchemaAny any2 = new global::System.Xml.Schema.XmlSchemaAny();
                any2.Namespace = "urn:schemas-microsoft-com:xml-diffgram-v1";
                any2.MinOccurs = new decimal(1);
                any2.ProcessContents = global::System.Xml.Schema.XmlSchemaContentProcessing.Lax;
                sequence.Items.Add(any2);
                global::System.Xml.Schema.XmlSchemaAttribute attribute1 = new global::System.Xml.Schema.XmlSchemaAttribute();
                attribute1.Name = "namespace";
                attribute1.FixedValue = ds.Namespace;
                type.Attributes.Add(attribute1);
                global::System.Xml.Schema.XmlSchemaAttribute attribute2 = new global::System.Xml.Schema.XmlSchemaAttribute();
                attribute2.Name = "tableTypeName";
                attribute2.FixedValue = "TTRANSDUCER_MODELSDataTable";
                type.Attributes.Add(attribute2);
                type.Particle = sequence;
                global::System.Xml.Schema.XmlSchema dsSchema = ds.GetSchemaSerializable();
                if (xs.Contains(dsSchema.TargetNamespace)) {
                    global::System.IO.MemoryStream s1 = new global::System.IO.MemoryStream();
                    global::System.IO.MemoryStream s2 = new global::System.IO.MemoryStream();
                    try {
                        global::System.Xml.Schema.XmlSchema schema = null;
                        dsSchema.Write(s1);
                        for (global::System.Collections.IEnumerator schemas = xs.Schemas(dsSchema.TargetNamespace).GetEnumerator(); schemas.MoveNext(); ) {
                            schema = ((global::System.Xml.Schema.XmlSchema)(schemas.Current));
                            s2.SetLength(0);
                            schema.Write(s2);
                            if ((s1.Length == s2.Length)) {
                                s1.Position = 0;
                                s2.Position = 0;
                                for (; ((s1.Position != s1.Length) 
                                            && (s1.ReadByte() == s2.ReadByte())); ) {
                                    ;
                                }
                                if ((s1.Position == s1.Length)) {
                                    return type;
                                }
                            }
                        }
                    }
                    finally {
                        if ((s1 != null)) {
                            s1.Close();
                        }
                        if ((s2 != null)) {
                            s2.Close();
                        }
                    }
                }
                xs.Add(dsSchema);
                return type;
            }
        }

        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class TORGANIZATIONSRow : global::System.Data.DataRow {
            
            private TORGANIZATIONSDataTable tableTORGANIZATIONS;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal TORGANIZATIONSRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableTORGANIZATIONS = ((TORGANIZATIONSDataTable)(this.Table));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public System.Guid ORGANIZATION_ID {
                get {
                    return ((global::System.Guid)(this[this.tableTORGANIZATIONS.ORGANIZATION_IDColumn]));
                }
                set {
                    this[this.tableTORGANIZATIONS.ORGANIZATION_IDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int CODE {
                get {
                    return ((int)(this[this.tableTORGANIZATIONS.CODEColumn]));
                }
                set {
                    this[this.tableTORGANIZATIONS.CODEColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string NAME {
                get {
                    return ((string)(this[this.tableTORGANIZATIONS.NAMEColumn]));
                }
                set {
                    this[this.tableTORGANIZATIONS.NAMEColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string COMMENT {
                get {
                    return ((string)(this[this.tableTORGANIZATIONS.COMMENTColumn]));
                }
                set {
                    this[this.tableTORGANIZATIONS.COMMENTColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int ORDER_NUMBER {
                get {
                    return ((int)(this[this.tableTORGANIZATIONS.ORDER_NUMBERColumn]));
                }
                set {
                    this[this.tableTORGANIZATIONS.ORDER_NUMBERColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TPLANTSRow[] GetTPLANTSRows() {
                if ((this.Table.ChildRelations["FK1_TPLANTS"] == null)) {
                    return new TPLANTSRow[0];
                }
                else {
                    return ((TPLANTSRow[])(base.GetChildRows(this.Table.ChildRelations["FK1_TPLANTS"])));
                }
            }
        }

        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class TPLANTSRow : global::System.Data.DataRow {
            
            private TPLANTSDataTable tableTPLANTS;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal TPLANTSRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableTPLANTS = ((TPLANTSDataTable)(this.Table));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public System.Guid PLANT_ID {
                get {
                    return ((global::System.Guid)(this[this.tableTPLANTS.PLANT_IDColumn]));
                }
                set {
                    this[this.tableTPLANTS.PLANT_IDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string NAME {
                get {
                    return ((string)(this[this.tableTPLANTS.NAMEColumn]));
                }
                set {
                    this[this.tableTPLANTS.NAMEColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int CODE {
                get {
                    return ((int)(this[this.tableTPLANTS.CODEColumn]));
                }
                set {
                    this[this.tableTPLANTS.CODEColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string COMMENT {
                get {
                    return ((string)(this[this.tableTPLANTS.COMMENTColumn]));
                }
                set {
                    this[this.tableTPLANTS.COMMENTColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int ORDER_NUMBER {
                get {
                    return ((int)(this[this.tableTPLANTS.ORDER_NUMBERColumn]));
                }
                set {
                    this[this.tableTPLANTS.ORDER_NUMBERColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public System.Guid ORGANIZATION_ID {
                get {
                    return ((global::System.Guid)(this[this.tableTPLANTS.ORGANIZATION_IDColumn]));
                }
                set {
                    this[this.tableTPLANTS.ORGANIZATION_IDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TORGANIZATIONSRow TORGANIZATIONSRow {
                get {
                    return ((TORGANIZATIONSRow)(this.GetParentRow(this.Table.ParentRelations["FK1_TPLANTS"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["FK1_TPLANTS"]);
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TSHOPSRow[] GetTSHOPSRows() {
                if ((this.Table.ChildRelations["TPLANTS_TSHOPS"] == null)) {
                    return new TSHOPSRow[0];
                }
                else {
                    return ((TSHOPSRow[])(base.GetChildRows(this.Table.ChildRelations["TPLANTS_TSHOPS"])));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TDIVISIONSRow[] GetTDIVISIONSRows() {
                if ((this.Table.ChildRelations["TPLANTS_TDIVISIONS"] == null)) {
                    return new TDIVISIONSRow[0];
                }
                else {
                    return ((TDIVISIONSRow[])(base.GetChildRows(this.Table.ChildRelations["TPLANTS_TDIVISIONS"])));
                }
            }
        }

        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class TDIVISIONSRow : global::System.Data.DataRow {
            
            private TDIVISIONSDataTable tableTDIVISIONS;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal TDIVISIONSRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableTDIVISIONS = ((TDIVISIONSDataTable)(this.Table));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public System.Guid DIVISION_ID {
                get {
                    return ((global::System.Guid)(this[this.tableTDIVISIONS.DIVISION_IDColumn]));
                }
                set {
                    this[this.tableTDIVISIONS.DIVISION_IDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public System.Guid SUBDIVISION_ID {
                get {
                    return ((global::System.Guid)(this[this.tableTDIVISIONS.SUBDIVISION_IDColumn]));
                }
                set {
                    this[this.tableTDIVISIONS.SUBDIVISION_IDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string NAME {
                get {
                    return ((string)(this[this.tableTDIVISIONS.NAMEColumn]));
                }
                set {
                    this[this.tableTDIVISIONS.NAMEColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int ORDER_NUMBER {
                get {
                    return ((int)(this[this.tableTDIVISIONS.ORDER_NUMBERColumn]));
                }
                set {
                    this[this.tableTDIVISIONS.ORDER_NUMBERColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public System.Guid PLANT_ID {
                get {
                    return ((global::System.Guid)(this[this.tableTDIVISIONS.PLANT_IDColumn]));
                }
                set {
                    this[this.tableTDIVISIONS.PLANT_IDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TPLANTSRow TPLANTSRow {
                get {
                    return ((TPLANTSRow)(this.GetParentRow(this.Table.ParentRelations["TPLANTS_TDIVISIONS"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["TPLANTS_TDIVISIONS"]);
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TDIVISIONSRow TDIVISIONSRowParent {
                get {
                    return ((TDIVISIONSRow)(this.GetParentRow(this.Table.ParentRelations["TDIVISIONS_TDIVISIONS"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["TDIVISIONS_TDIVISIONS"]);
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TSHOPSRow[] GetTSHOPSRows() {
                if ((this.Table.ChildRelations["TDIVISIONS_TSHOPS"] == null)) {
                    return new TSHOPSRow[0];
                }
                else {
                    return ((TSHOPSRow[])(base.GetChildRows(this.Table.ChildRelations["TDIVISIONS_TSHOPS"])));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TDIVISIONSRow[] GetTDIVISIONSRows() {
                if ((this.Table.ChildRelations["TDIVISIONS_TDIVISIONS"] == null)) {
                    return new TDIVISIONSRow[0];
                }
                else {
                    return ((TDIVISIONSRow[])(base.GetChildRows(this.Table.ChildRelations["TDIVISIONS_TDIVISIONS"])));
                }
            }
        }
        
        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class TSHOPSRow : global::System.Data.DataRow {
            
            private TSHOPSDataTable tableTSHOPS;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal TSHOPSRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableTSHOPS = ((TSHOPSDataTable)(this.Table));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public System.Guid SHOP_ID {
                get {
                    return ((global::System.Guid)(this[this.tableTSHOPS.SHOP_IDColumn]));
                }
                set {
                    this[this.tableTSHOPS.SHOP_IDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int CODE {
                get {
                    return ((int)(this[this.tableTSHOPS.CODEColumn]));
                }
                set {
                    this[this.tableTSHOPS.CODEColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int ORDER_NUMBER {
                get {
                    return ((int)(this[this.tableTSHOPS.ORDER_NUMBERColumn]));
                }
                set {
                    this[this.tableTSHOPS.ORDER_NUMBERColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string NAME {
                get {
                    return ((string)(this[this.tableTSHOPS.NAMEColumn]));
                }
                set {
                    this[this.tableTSHOPS.NAMEColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string COMMENT {
                get {
                    return ((string)(this[this.tableTSHOPS.COMMENTColumn]));
                }
                set {
                    this[this.tableTSHOPS.COMMENTColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public System.Guid PLANT_ID {
                get {
                    return ((global::System.Guid)(this[this.tableTSHOPS.PLANT_IDColumn]));
                }
                set {
                    this[this.tableTSHOPS.PLANT_IDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public System.Guid DIVISION_ID {
                get {
                    return ((global::System.Guid)(this[this.tableTSHOPS.DIVISION_IDColumn]));
                }
                set {
                    this[this.tableTSHOPS.DIVISION_IDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TDIVISIONSRow TDIVISIONSRow {
                get {
                    return ((TDIVISIONSRow)(this.GetParentRow(this.Table.ParentRelations["TDIVISIONS_TSHOPS"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["TDIVISIONS_TSHOPS"]);
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TPLANTSRow TPLANTSRow {
                get {
                    return ((TPLANTSRow)(this.GetParentRow(this.Table.ParentRelations["TPLANTS_TSHOPS"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["TPLANTS_TSHOPS"]);
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TSHOP_SERVERSRow[] GetTSHOP_SERVERSRows() {
                if ((this.Table.ChildRelations["FK1_TSHOP_SERVERS"] == null)) {
                    return new TSHOP_SERVERSRow[0];
                }
                else {
                    return ((TSHOP_SERVERSRow[])(base.GetChildRows(this.Table.ChildRelations["FK1_TSHOP_SERVERS"])));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TMACHINESRow[] GetTMACHINESRows() {
                if ((this.Table.ChildRelations["FK2_TMACHINES"] == null)) {
                    return new TMACHINESRow[0];
                }
                else {
                    return ((TMACHINESRow[])(base.GetChildRows(this.Table.ChildRelations["FK2_TMACHINES"])));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TROUTESRow[] GetTROUTESRows() {
                if ((this.Table.ChildRelations["FK1_TROUTES"] == null)) {
                    return new TROUTESRow[0];
                }
                else {
                    return ((TROUTESRow[])(base.GetChildRows(this.Table.ChildRelations["FK1_TROUTES"])));
                }
            }
        }
        
        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class TSHOP_SERVERSRow : global::System.Data.DataRow {
            
            private TSHOP_SERVERSDataTable tableTSHOP_SERVERS;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal TSHOP_SERVERSRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableTSHOP_SERVERS = ((TSHOP_SERVERSDataTable)(this.Table));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public System.Guid SHOP_SERVER_ID {
                get {
                    return ((global::System.Guid)(this[this.tableTSHOP_SERVERS.SHOP_SERVER_IDColumn]));
                }
                set {
                    this[this.tableTSHOP_SERVERS.SHOP_SERVER_IDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string ADDRESS {
                get {
                    return ((string)(this[this.tableTSHOP_SERVERS.ADDRESSColumn]));
                }
                set {
                    this[this.tableTSHOP_SERVERS.ADDRESSColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int ORDER_NUMBER {
                get {
                    return ((int)(this[this.tableTSHOP_SERVERS.ORDER_NUMBERColumn]));
                }
                set {
                    this[this.tableTSHOP_SERVERS.ORDER_NUMBERColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public System.Guid SHOP_ID {
                get {
                    return ((global::System.Guid)(this[this.tableTSHOP_SERVERS.SHOP_IDColumn]));
                }
                set {
                    this[this.tableTSHOP_SERVERS.SHOP_IDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TSHOPSRow TSHOPSRow {
                get {
                    return ((TSHOPSRow)(this.GetParentRow(this.Table.ParentRelations["FK1_TSHOP_SERVERS"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["FK1_TSHOP_SERVERS"]);
                }
            }
        }
        
        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class TROUTE_CHANNEL_LINKSRow : global::System.Data.DataRow {
            
            private TROUTE_CHANNEL_LINKSDataTable tableTROUTE_CHANNEL_LINKS;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal TROUTE_CHANNEL_LINKSRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableTROUTE_CHANNEL_LINKS = ((TROUTE_CHANNEL_LINKSDataTable)(this.Table));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public System.Guid ROUTE_CHANNEL_LINK_ID {
                get {
                    return ((global::System.Guid)(this[this.tableTROUTE_CHANNEL_LINKS.ROUTE_CHANNEL_LINK_IDColumn]));
                }
                set {
                    this[this.tableTROUTE_CHANNEL_LINKS.ROUTE_CHANNEL_LINK_IDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public System.Guid POINT_ID {
                get {
                    return ((global::System.Guid)(this[this.tableTROUTE_CHANNEL_LINKS.POINT_IDColumn]));
                }
                set {
                    this[this.tableTROUTE_CHANNEL_LINKS.POINT_IDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public System.Guid MACHINE_ID {
                get {
                    return ((global::System.Guid)(this[this.tableTROUTE_CHANNEL_LINKS.MACHINE_IDColumn]));
                }
                set {
                    this[this.tableTROUTE_CHANNEL_LINKS.MACHINE_IDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public System.Guid ROUTE_ID {
                get {
                    return ((global::System.Guid)(this[this.tableTROUTE_CHANNEL_LINKS.ROUTE_IDColumn]));
                }
                set {
                    this[this.tableTROUTE_CHANNEL_LINKS.ROUTE_IDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public System.Guid CHANNEL_SETTING_ID {
                get {
                    return ((global::System.Guid)(this[this.tableTROUTE_CHANNEL_LINKS.CHANNEL_SETTING_IDColumn]));
                }
                set {
                    this[this.tableTROUTE_CHANNEL_LINKS.CHANNEL_SETTING_IDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public System.Guid ROTATION_ID {
                get {
                    return ((global::System.Guid)(this[this.tableTROUTE_CHANNEL_LINKS.ROTATION_IDColumn]));
                }
                set {
                    this[this.tableTROUTE_CHANNEL_LINKS.ROTATION_IDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public System.Guid TRANSDUCER_ID {
                get {
                    return ((global::System.Guid)(this[this.tableTROUTE_CHANNEL_LINKS.TRANSDUCER_IDColumn]));
                }
                set {
                    this[this.tableTROUTE_CHANNEL_LINKS.TRANSDUCER_IDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public System.Guid SYNC_CHANNEL_ID {
                get {
                    return ((global::System.Guid)(this[this.tableTROUTE_CHANNEL_LINKS.SYNC_CHANNEL_IDColumn]));
                }
                set {
                    this[this.tableTROUTE_CHANNEL_LINKS.SYNC_CHANNEL_IDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int ORDER_ID {
                get {
                    return ((int)(this[this.tableTROUTE_CHANNEL_LINKS.ORDER_IDColumn]));
                }
                set {
                    this[this.tableTROUTE_CHANNEL_LINKS.ORDER_IDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TROUTESRow TROUTESRow {
                get {
                    return ((TROUTESRow)(this.GetParentRow(this.Table.ParentRelations["FK3_TROUTE_POINT_LINKS"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["FK3_TROUTE_POINT_LINKS"]);
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TMACHINESRow TMACHINESRow {
                get {
                    return ((TMACHINESRow)(this.GetParentRow(this.Table.ParentRelations["TMACHINES_TROUTE_CHANNEL_LINKS"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["TMACHINES_TROUTE_CHANNEL_LINKS"]);
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TTRANSDUCERSRow TTRANSDUCERSRow {
                get {
                    return ((TTRANSDUCERSRow)(this.GetParentRow(this.Table.ParentRelations["TTRANSDUCERS_TROUTE_CHANNEL_LINKS"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["TTRANSDUCERS_TROUTE_CHANNEL_LINKS"]);
                }
            }
        }
        
        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public partial class TMACHINESRow : global::System.Data.DataRow {
            
            private TMACHINESDataTable tableTMACHINES;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal TMACHINESRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableTMACHINES = ((TMACHINESDataTable)(this.Table));
            }
        }
    }
}

#pragma warning restore 1591
