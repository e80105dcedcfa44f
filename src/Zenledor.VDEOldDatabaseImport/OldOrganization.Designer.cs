#pragma warning disable 1591

namespace Zenledor.VDEOldDatabaseImport {
    
    
    /// <summary>
    ///Represents a strongly typed in-memory cache of data.
    ///</summary>
    [global::System.Serializable()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    [global::System.ComponentModel.ToolboxItem(true)]
    [global::System.Xml.Serialization.XmlRootAttribute("OldOrganization")]
    [global::System.ComponentModel.Design.HelpKeywordAttribute("vs.data.DataSet")]
    public partial class OldOrganization : global::System.Data.DataSet {
        
        private TPLANTSDataTable tableTPLANTS;
        
        private TSEGMENTSDataTable tableTSEGMENTS;
        
        private TMACHINESDataTable tableTMACHINES;
        
        private TSUB_MACHINESDataTable tableTSUB_MACHINES;
        
        private global::System.Data.DataRelation relationFK_TSEGMENTS_PLANTS;
        
        private global::System.Data.DataRelation relationFK_TSEGMENTS_PARENT;
        
        private global::System.Data.DataRelation relationFK_TMACHINES_SEGMENTS;
        
        private global::System.Data.DataRelation relationFK_TSUB_MACHINES_MACHINES;
        
        private global::System.Data.SchemaSerializationMode _schemaSerializationMode = global::System.Data.SchemaSerializationMode.IncludeSchema;
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public OldOrganization() {
            this.BeginInit();
            this.InitClass();
            global::System.ComponentModel.CollectionChangeEventHandler schemaChangedHandler = new global::System.ComponentModel.CollectionChangeEventHandler(this.SchemaChanged);
            base.Tables.CollectionChanged += schemaChangedHandler;
            base.Relations.CollectionChanged += schemaChangedHandler;
            this.EndInit();
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected OldOrganization(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) : 
                base(info, context, false) {
            if ((this.IsBinarySerialized(info, context) == true)) {
                this.InitVars(false);
                global::System.ComponentModel.CollectionChangeEventHandler schemaChangedHandler1 = new global::System.ComponentModel.CollectionChangeEventHandler(this.SchemaChanged);
                this.Tables.CollectionChanged += schemaChangedHandler1;
                this.Relations.CollectionChanged += schemaChangedHandler1;
                return;
            }
            string strSchema = ((string)(info.GetValue("XmlSchema", typeof(string))));
            if ((this.DetermineSchemaSerializationMode(info, context) == global::System.Data.SchemaSerializationMode.IncludeSchema)) {
                global::System.Data.DataSet ds = new global::System.Data.DataSet();
                ds.ReadXmlSchema(new global::System.Xml.XmlTextReader(new global::System.IO.StringReader(strSchema)));
                if ((ds.Tables["TPLANTS"] != null)) {
                    base.Tables.Add(new TPLANTSDataTable(ds.Tables["TPLANTS"]));
                }
                if ((ds.Tables["TSEGMENTS"] != null)) {
                    base.Tables.Add(new TSEGMENTSDataTable(ds.Tables["TSEGMENTS"]));
                }
                if ((ds.Tables["TMACHINES"] != null)) {
                    base.Tables.Add(new TMACHINESDataTable(ds.Tables["TMACHINES"]));
                }
                if ((ds.Tables["TSUB_MACHINES"] != null)) {
                    base.Tables.Add(new TSUB_MACHINESDataTable(ds.Tables["TSUB_MACHINES"]));
                }
                this.DataSetName = ds.DataSetName;
                this.Prefix = ds.Prefix;
                this.Namespace = ds.Namespace;
                this.Locale = ds.Locale;
                this.CaseSensitive = ds.CaseSensitive;
                this.EnforceConstraints = ds.EnforceConstraints;
                this.Merge(ds, false, global::System.Data.MissingSchemaAction.Add);
                this.InitVars();
            }
            else {
                this.ReadXmlSchema(new global::System.Xml.XmlTextReader(new global::System.IO.StringReader(strSchema)));
            }
            this.GetSerializationData(info, context);
            global::System.ComponentModel.CollectionChangeEventHandler schemaChangedHandler = new global::System.ComponentModel.CollectionChangeEventHandler(this.SchemaChanged);
            base.Tables.CollectionChanged += schemaChangedHandler;
            this.Relations.CollectionChanged += schemaChangedHandler;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.ComponentModel.Browsable(false)]
        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Content)]
        public TPLANTSDataTable TPLANTS {
            get {
                return this.tableTPLANTS;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.ComponentModel.Browsable(false)]
        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Content)]
        public TSEGMENTSDataTable TSEGMENTS {
            get {
                return this.tableTSEGMENTS;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.ComponentModel.Browsable(false)]
        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Content)]
        public TMACHINESDataTable TMACHINES {
            get {
                return this.tableTMACHINES;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.ComponentModel.Browsable(false)]
        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Content)]
        public TSUB_MACHINESDataTable TSUB_MACHINES {
            get {
                return this.tableTSUB_MACHINES;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.ComponentModel.BrowsableAttribute(true)]
        [global::System.ComponentModel.DesignerSerializationVisibilityAttribute(global::System.ComponentModel.DesignerSerializationVisibility.Visible)]
        public override global::System.Data.SchemaSerializationMode SchemaSerializationMode {
            get {
                return this._schemaSerializationMode;
            }
            set {
                this._schemaSerializationMode = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.ComponentModel.DesignerSerializationVisibilityAttribute(global::System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public new global::System.Data.DataTableCollection Tables {
            get {
                return base.Tables;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.ComponentModel.DesignerSerializationVisibilityAttribute(global::System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public new global::System.Data.DataRelationCollection Relations {
            get {
                return base.Relations;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected override void InitializeDerivedDataSet() {
            this.BeginInit();
            this.InitClass();
            this.EndInit();
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public override global::System.Data.DataSet Clone() {
            OldOrganization cln = ((OldOrganization)(base.Clone()));
            cln.InitVars();
            cln.SchemaSerializationMode = this.SchemaSerializationMode;
            return cln;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected override bool ShouldSerializeTables() {
            return false;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected override bool ShouldSerializeRelations() {
            return false;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected override void ReadXmlSerializable(global::System.Xml.XmlReader reader) {
            if ((this.DetermineSchemaSerializationMode(reader) == global::System.Data.SchemaSerializationMode.IncludeSchema)) {
                this.Reset();
                global::System.Data.DataSet ds = new global::System.Data.DataSet();
                ds.ReadXml(reader);
                if ((ds.Tables["TPLANTS"] != null)) {
                    base.Tables.Add(new TPLANTSDataTable(ds.Tables["TPLANTS"]));
                }
                if ((ds.Tables["TSEGMENTS"] != null)) {
                    base.Tables.Add(new TSEGMENTSDataTable(ds.Tables["TSEGMENTS"]));
                }
                if ((ds.Tables["TMACHINES"] != null)) {
                    base.Tables.Add(new TMACHINESDataTable(ds.Tables["TMACHINES"]));
                }
                if ((ds.Tables["TSUB_MACHINES"] != null)) {
                    base.Tables.Add(new TSUB_MACHINESDataTable(ds.Tables["TSUB_MACHINES"]));
                }
                this.DataSetName = ds.DataSetName;
                this.Prefix = ds.Prefix;
                this.Namespace = ds.Namespace;
                this.Locale = ds.Locale;
                this.CaseSensitive = ds.CaseSensitive;
                this.EnforceConstraints = ds.EnforceConstraints;
                this.Merge(ds, false, global::System.Data.MissingSchemaAction.Add);
                this.InitVars();
            }
            else {
                this.ReadXml(reader);
                this.InitVars();
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected override global::System.Xml.Schema.XmlSchema GetSchemaSerializable() {
            global::System.IO.MemoryStream stream = new global::System.IO.MemoryStream();
            this.WriteXmlSchema(new global::System.Xml.XmlTextWriter(stream, null));
            stream.Position = 0;
            return global::System.Xml.Schema.XmlSchema.Read(new global::System.Xml.XmlTextReader(stream), null);
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        internal void InitVars() {
            this.InitVars(true);
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        internal void InitVars(bool initTable) {
            this.tableTPLANTS = ((TPLANTSDataTable)(base.Tables["TPLANTS"]));
            if ((initTable == true)) {
                if ((this.tableTPLANTS != null)) {
                    this.tableTPLANTS.InitVars();
                }
            }
            this.tableTSEGMENTS = ((TSEGMENTSDataTable)(base.Tables["TSEGMENTS"]));
            if ((initTable == true)) {
                if ((this.tableTSEGMENTS != null)) {
                    this.tableTSEGMENTS.InitVars();
                }
            }
            this.tableTMACHINES = ((TMACHINESDataTable)(base.Tables["TMACHINES"]));
            if ((initTable == true)) {
                if ((this.tableTMACHINES != null)) {
                    this.tableTMACHINES.InitVars();
                }
            }
            this.tableTSUB_MACHINES = ((TSUB_MACHINESDataTable)(base.Tables["TSUB_MACHINES"]));
            if ((initTable == true)) {
                if ((this.tableTSUB_MACHINES != null)) {
                    this.tableTSUB_MACHINES.InitVars();
                }
            }
            this.relationFK_TSEGMENTS_PLANTS = this.Relations["FK_TSEGMENTS_PLANTS"];
            this.relationFK_TSEGMENTS_PARENT = this.Relations["FK_TSEGMENTS_PARENT"];
            this.relationFK_TMACHINES_SEGMENTS = this.Relations["FK_TMACHINES_SEGMENTS"];
            this.relationFK_TSUB_MACHINES_MACHINES = this.Relations["FK_TSUB_MACHINES_MACHINES"];
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void InitClass() {
            this.DataSetName = "OldOrganization";
            this.Prefix = "";
            this.Namespace = "http://tempuri.org/OldOrganization.xsd";
            this.EnforceConstraints = true;
            this.SchemaSerializationMode = global::System.Data.SchemaSerializationMode.IncludeSchema;
            this.tableTPLANTS = new TPLANTSDataTable();
            base.Tables.Add(this.tableTPLANTS);
            this.tableTSEGMENTS = new TSEGMENTSDataTable();
            base.Tables.Add(this.tableTSEGMENTS);
            this.tableTMACHINES = new TMACHINESDataTable();
            base.Tables.Add(this.tableTMACHINES);
            this.tableTSUB_MACHINES = new TSUB_MACHINESDataTable();
            base.Tables.Add(this.tableTSUB_MACHINES);
            this.relationFK_TSEGMENTS_PLANTS = new global::System.Data.DataRelation("FK_TSEGMENTS_PLANTS", new global::System.Data.DataColumn[] {
                        this.tableTPLANTS.PLANT_IDColumn}, new global::System.Data.DataColumn[] {
                        this.tableTSEGMENTS.PLANT_IDColumn}, false);
            this.Relations.Add(this.relationFK_TSEGMENTS_PLANTS);
            this.relationFK_TSEGMENTS_PARENT = new global::System.Data.DataRelation("FK_TSEGMENTS_PARENT", new global::System.Data.DataColumn[] {
                        this.tableTSEGMENTS.SEGMENT_IDColumn}, new global::System.Data.DataColumn[] {
                        this.tableTSEGMENTS.PARENT_SEGMENT_IDColumn}, false);
            this.Relations.Add(this.relationFK_TSEGMENTS_PARENT);
            this.relationFK_TMACHINES_SEGMENTS = new global::System.Data.DataRelation("FK_TMACHINES_SEGMENTS", new global::System.Data.DataColumn[] {
                        this.tableTSEGMENTS.SEGMENT_IDColumn}, new global::System.Data.DataColumn[] {
                        this.tableTMACHINES.SEGMENT_IDColumn}, false);
            this.Relations.Add(this.relationFK_TMACHINES_SEGMENTS);
            this.relationFK_TSUB_MACHINES_MACHINES = new global::System.Data.DataRelation("FK_TSUB_MACHINES_MACHINES", new global::System.Data.DataColumn[] {
                        this.tableTMACHINES.MACHINE_IDColumn}, new global::System.Data.DataColumn[] {
                        this.tableTSUB_MACHINES.MACHINE_IDColumn}, false);
            this.Relations.Add(this.relationFK_TSUB_MACHINES_MACHINES);
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private bool ShouldSerializeTPLANTS() {
            return false;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private bool ShouldSerializeTSEGMENTS() {
            return false;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private bool ShouldSerializeTMACHINES() {
            return false;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private bool ShouldSerializeTSUB_MACHINES() {
            return false;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void SchemaChanged(object sender, global::System.ComponentModel.CollectionChangeEventArgs e) {
            if ((e.Action == global::System.ComponentModel.CollectionChangeAction.Remove)) {
                this.InitVars();
            }
        }
        
        public delegate void TPLANTSRowChangeEventHandler(object sender, TPLANTSRowChangeEvent e);
        
        public delegate void TSEGMENTSRowChangeEventHandler(object sender, TSEGMENTSRowChangeEvent e);
        
        public delegate void TMACHINESRowChangeEventHandler(object sender, TMACHINESRowChangeEvent e);
        
        public delegate void TSUB_MACHINESRowChangeEventHandler(object sender, TSUB_MACHINESRowChangeEvent e);
        
        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        [global::System.Serializable()]
        public class TPLANTSDataTable : global::System.Data.DataTable, global::System.Collections.IEnumerable {
            
            private global::System.Data.DataColumn columnPLANT_ID;
            
            private global::System.Data.DataColumn columnPLANT_NAME;
            
            private global::System.Data.DataColumn columnPLANT_CODE;
            
            private global::System.Data.DataColumn columnCOMMENT;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TPLANTSDataTable() {
                this.TableName = "TPLANTS";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal TPLANTSDataTable(global::System.Data.DataTable table) {
                this.TableName = table.TableName;
                if ((table.CaseSensitive != table.DataSet.CaseSensitive)) {
                    this.CaseSensitive = table.CaseSensitive;
                }
                if ((table.Locale.ToString() != table.DataSet.Locale.ToString())) {
                    this.Locale = table.Locale;
                }
                if ((table.Namespace != table.DataSet.Namespace)) {
                    this.Namespace = table.Namespace;
                }
                this.Prefix = table.Prefix;
                this.MinimumCapacity = table.MinimumCapacity;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected TPLANTSDataTable(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) : 
                    base(info, context) {
                this.InitVars();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn PLANT_IDColumn {
                get {
                    return this.columnPLANT_ID;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn PLANT_NAMEColumn {
                get {
                    return this.columnPLANT_NAME;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn PLANT_CODEColumn {
                get {
                    return this.columnPLANT_CODE;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn COMMENTColumn {
                get {
                    return this.columnCOMMENT;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.ComponentModel.Browsable(false)]
            public int Count {
                get {
                    return this.Rows.Count;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TPLANTSRow this[int index] {
                get {
                    return ((TPLANTSRow)(this.Rows[index]));
                }
            }
            
            public event TPLANTSRowChangeEventHandler TPLANTSRowChanging;
            
            public event TPLANTSRowChangeEventHandler TPLANTSRowChanged;
            
            public event TPLANTSRowChangeEventHandler TPLANTSRowDeleting;
            
            public event TPLANTSRowChangeEventHandler TPLANTSRowDeleted;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void AddTPLANTSRow(TPLANTSRow row) {
                this.Rows.Add(row);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TPLANTSRow FindByPLANT_ID(int PLANT_ID) {
                return ((TPLANTSRow)(this.Rows.Find(new object[] {
                            PLANT_ID})));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public virtual global::System.Collections.IEnumerator GetEnumerator() {
                return this.Rows.GetEnumerator();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public override global::System.Data.DataTable Clone() {
                TPLANTSDataTable cln = ((TPLANTSDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataTable CreateInstance() {
                return new TPLANTSDataTable();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal void InitVars() {
                this.columnPLANT_ID = base.Columns["PLANT_ID"];
                this.columnPLANT_NAME = base.Columns["PLANT_NAME"];
                this.columnPLANT_CODE = base.Columns["PLANT_CODE"];
                this.columnCOMMENT = base.Columns["COMMENT"];
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            private void InitClass() {
                this.columnPLANT_ID = new global::System.Data.DataColumn("PLANT_ID", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnPLANT_ID);
                this.columnPLANT_NAME = new global::System.Data.DataColumn("PLANT_NAME", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnPLANT_NAME);
                this.columnPLANT_CODE = new global::System.Data.DataColumn("PLANT_CODE", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnPLANT_CODE);
                this.columnCOMMENT = new global::System.Data.DataColumn("COMMENT", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCOMMENT);
                this.Constraints.Add(new global::System.Data.UniqueConstraint("Constraint1", new global::System.Data.DataColumn[] {
                                this.columnPLANT_ID}, true));
                this.columnPLANT_ID.AllowDBNull = false;
                this.columnPLANT_ID.Unique = true;
                this.columnPLANT_NAME.AllowDBNull = false;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TPLANTSRow NewTPLANTSRow() {
                return ((TPLANTSRow)(this.NewRow()));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new TPLANTSRow(builder);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Type GetRowType() {
                return typeof(TPLANTSRow);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.TPLANTSRowChanged != null)) {
                    this.TPLANTSRowChanged(this, new TPLANTSRowChangeEvent(((TPLANTSRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.TPLANTSRowChanging != null)) {
                    this.TPLANTSRowChanging(this, new TPLANTSRowChangeEvent(((TPLANTSRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.TPLANTSRowDeleted != null)) {
                    this.TPLANTSRowDeleted(this, new TPLANTSRowChangeEvent(((TPLANTSRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.TPLANTSRowDeleting != null)) {
                    this.TPLANTSRowDeleting(this, new TPLANTSRowChangeEvent(((TPLANTSRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void RemoveTPLANTSRow(TPLANTSRow row) {
                this.Rows.Remove(row);
            }
        }
        
        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        [global::System.Serializable()]
        public class TSEGMENTSDataTable : global::System.Data.DataTable, global::System.Collections.IEnumerable {
            
            private global::System.Data.DataColumn columnSEGMENT_ID;
            
            private global::System.Data.DataColumn columnPLANT_ID;
            
            private global::System.Data.DataColumn columnPARENT_SEGMENT_ID;
            
            private global::System.Data.DataColumn columnSEGMENT_TYPE_ID;
            
            private global::System.Data.DataColumn columnSEGMENT_NAME;
            
            private global::System.Data.DataColumn columnSEGMENT_CODE;
            
            private global::System.Data.DataColumn columnCOMMENT;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TSEGMENTSDataTable() {
                this.TableName = "TSEGMENTS";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal TSEGMENTSDataTable(global::System.Data.DataTable table) {
                this.TableName = table.TableName;
                if ((table.CaseSensitive != table.DataSet.CaseSensitive)) {
                    this.CaseSensitive = table.CaseSensitive;
                }
                if ((table.Locale.ToString() != table.DataSet.Locale.ToString())) {
                    this.Locale = table.Locale;
                }
                if ((table.Namespace != table.DataSet.Namespace)) {
                    this.Namespace = table.Namespace;
                }
                this.Prefix = table.Prefix;
                this.MinimumCapacity = table.MinimumCapacity;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected TSEGMENTSDataTable(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) : 
                    base(info, context) {
                this.InitVars();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn SEGMENT_IDColumn {
                get {
                    return this.columnSEGMENT_ID;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn PLANT_IDColumn {
                get {
                    return this.columnPLANT_ID;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn PARENT_SEGMENT_IDColumn {
                get {
                    return this.columnPARENT_SEGMENT_ID;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn SEGMENT_TYPE_IDColumn {
                get {
                    return this.columnSEGMENT_TYPE_ID;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn SEGMENT_NAMEColumn {
                get {
                    return this.columnSEGMENT_NAME;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn SEGMENT_CODEColumn {
                get {
                    return this.columnSEGMENT_CODE;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn COMMENTColumn {
                get {
                    return this.columnCOMMENT;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.ComponentModel.Browsable(false)]
            public int Count {
                get {
                    return this.Rows.Count;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TSEGMENTSRow this[int index] {
                get {
                    return ((TSEGMENTSRow)(this.Rows[index]));
                }
            }
            
            public event TSEGMENTSRowChangeEventHandler TSEGMENTSRowChanging;
            
            public event TSEGMENTSRowChangeEventHandler TSEGMENTSRowChanged;
            
            public event TSEGMENTSRowChangeEventHandler TSEGMENTSRowDeleting;
            
            public event TSEGMENTSRowChangeEventHandler TSEGMENTSRowDeleted;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void AddTSEGMENTSRow(TSEGMENTSRow row) {
                this.Rows.Add(row);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TSEGMENTSRow FindBySEGMENT_ID(int SEGMENT_ID) {
                return ((TSEGMENTSRow)(this.Rows.Find(new object[] {
                            SEGMENT_ID})));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public virtual global::System.Collections.IEnumerator GetEnumerator() {
                return this.Rows.GetEnumerator();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public override global::System.Data.DataTable Clone() {
                TSEGMENTSDataTable cln = ((TSEGMENTSDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataTable CreateInstance() {
                return new TSEGMENTSDataTable();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal void InitVars() {
                this.columnSEGMENT_ID = base.Columns["SEGMENT_ID"];
                this.columnPLANT_ID = base.Columns["PLANT_ID"];
                this.columnPARENT_SEGMENT_ID = base.Columns["PARENT_SEGMENT_ID"];
                this.columnSEGMENT_TYPE_ID = base.Columns["SEGMENT_TYPE_ID"];
                this.columnSEGMENT_NAME = base.Columns["SEGMENT_NAME"];
                this.columnSEGMENT_CODE = base.Columns["SEGMENT_CODE"];
                this.columnCOMMENT = base.Columns["COMMENT"];
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            private void InitClass() {
                this.columnSEGMENT_ID = new global::System.Data.DataColumn("SEGMENT_ID", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSEGMENT_ID);
                this.columnPLANT_ID = new global::System.Data.DataColumn("PLANT_ID", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnPLANT_ID);
                this.columnPARENT_SEGMENT_ID = new global::System.Data.DataColumn("PARENT_SEGMENT_ID", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnPARENT_SEGMENT_ID);
                this.columnSEGMENT_TYPE_ID = new global::System.Data.DataColumn("SEGMENT_TYPE_ID", typeof(short), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSEGMENT_TYPE_ID);
                this.columnSEGMENT_NAME = new global::System.Data.DataColumn("SEGMENT_NAME", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSEGMENT_NAME);
                this.columnSEGMENT_CODE = new global::System.Data.DataColumn("SEGMENT_CODE", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSEGMENT_CODE);
                this.columnCOMMENT = new global::System.Data.DataColumn("COMMENT", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCOMMENT);
                this.Constraints.Add(new global::System.Data.UniqueConstraint("Constraint1", new global::System.Data.DataColumn[] {
                                this.columnSEGMENT_ID}, true));
                this.columnSEGMENT_ID.AllowDBNull = false;
                this.columnSEGMENT_ID.Unique = true;
                this.columnPLANT_ID.AllowDBNull = false;
                this.columnSEGMENT_TYPE_ID.AllowDBNull = false;
                this.columnSEGMENT_NAME.AllowDBNull = false;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TSEGMENTSRow NewTSEGMENTSRow() {
                return ((TSEGMENTSRow)(this.NewRow()));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new TSEGMENTSRow(builder);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Type GetRowType() {
                return typeof(TSEGMENTSRow);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.TSEGMENTSRowChanged != null)) {
                    this.TSEGMENTSRowChanged(this, new TSEGMENTSRowChangeEvent(((TSEGMENTSRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.TSEGMENTSRowChanging != null)) {
                    this.TSEGMENTSRowChanging(this, new TSEGMENTSRowChangeEvent(((TSEGMENTSRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.TSEGMENTSRowDeleted != null)) {
                    this.TSEGMENTSRowDeleted(this, new TSEGMENTSRowChangeEvent(((TSEGMENTSRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.TSEGMENTSRowDeleting != null)) {
                    this.TSEGMENTSRowDeleting(this, new TSEGMENTSRowChangeEvent(((TSEGMENTSRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void RemoveTSEGMENTSRow(TSEGMENTSRow row) {
                this.Rows.Remove(row);
            }
        }
        
        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        [global::System.Serializable()]
        public class TMACHINESDataTable : global::System.Data.DataTable, global::System.Collections.IEnumerable {
            
            private global::System.Data.DataColumn columnMACHINE_ID;
            
            private global::System.Data.DataColumn columnSEGMENT_ID;
            
            private global::System.Data.DataColumn columnMODEL_ID;
            
            private global::System.Data.DataColumn columnMACHINE_NAME;
            
            private global::System.Data.DataColumn columnMACHINE_CODE;
            
            private global::System.Data.DataColumn columnSERIAL_NUMBER;
            
            private global::System.Data.DataColumn columnCOMMENT;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TMACHINESDataTable() {
                this.TableName = "TMACHINES";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal TMACHINESDataTable(global::System.Data.DataTable table) {
                this.TableName = table.TableName;
                if ((table.CaseSensitive != table.DataSet.CaseSensitive)) {
                    this.CaseSensitive = table.CaseSensitive;
                }
                if ((table.Locale.ToString() != table.DataSet.Locale.ToString())) {
                    this.Locale = table.Locale;
                }
                if ((table.Namespace != table.DataSet.Namespace)) {
                    this.Namespace = table.Namespace;
                }
                this.Prefix = table.Prefix;
                this.MinimumCapacity = table.MinimumCapacity;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected TMACHINESDataTable(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) : 
                    base(info, context) {
                this.InitVars();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn MACHINE_IDColumn {
                get {
                    return this.columnMACHINE_ID;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn SEGMENT_IDColumn {
                get {
                    return this.columnSEGMENT_ID;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn MODEL_IDColumn {
                get {
                    return this.columnMODEL_ID;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn MACHINE_NAMEColumn {
                get {
                    return this.columnMACHINE_NAME;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn MACHINE_CODEColumn {
                get {
                    return this.columnMACHINE_CODE;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn SERIAL_NUMBERColumn {
                get {
                    return this.columnSERIAL_NUMBER;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn COMMENTColumn {
                get {
                    return this.columnCOMMENT;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.ComponentModel.Browsable(false)]
            public int Count {
                get {
                    return this.Rows.Count;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TMACHINESRow this[int index] {
                get {
                    return ((TMACHINESRow)(this.Rows[index]));
                }
            }
            
            public event TMACHINESRowChangeEventHandler TMACHINESRowChanging;
            
            public event TMACHINESRowChangeEventHandler TMACHINESRowChanged;
            
            public event TMACHINESRowChangeEventHandler TMACHINESRowDeleting;
            
            public event TMACHINESRowChangeEventHandler TMACHINESRowDeleted;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void AddTMACHINESRow(TMACHINESRow row) {
                this.Rows.Add(row);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TMACHINESRow FindByMACHINE_ID(int MACHINE_ID) {
                return ((TMACHINESRow)(this.Rows.Find(new object[] {
                            MACHINE_ID})));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public virtual global::System.Collections.IEnumerator GetEnumerator() {
                return this.Rows.GetEnumerator();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public override global::System.Data.DataTable Clone() {
                TMACHINESDataTable cln = ((TMACHINESDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataTable CreateInstance() {
                return new TMACHINESDataTable();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal void InitVars() {
                this.columnMACHINE_ID = base.Columns["MACHINE_ID"];
                this.columnSEGMENT_ID = base.Columns["SEGMENT_ID"];
                this.columnMODEL_ID = base.Columns["MODEL_ID"];
                this.columnMACHINE_NAME = base.Columns["MACHINE_NAME"];
                this.columnMACHINE_CODE = base.Columns["MACHINE_CODE"];
                this.columnSERIAL_NUMBER = base.Columns["SERIAL_NUMBER"];
                this.columnCOMMENT = base.Columns["COMMENT"];
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            private void InitClass() {
                this.columnMACHINE_ID = new global::System.Data.DataColumn("MACHINE_ID", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnMACHINE_ID);
                this.columnSEGMENT_ID = new global::System.Data.DataColumn("SEGMENT_ID", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSEGMENT_ID);
                this.columnMODEL_ID = new global::System.Data.DataColumn("MODEL_ID", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnMODEL_ID);
                this.columnMACHINE_NAME = new global::System.Data.DataColumn("MACHINE_NAME", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnMACHINE_NAME);
                this.columnMACHINE_CODE = new global::System.Data.DataColumn("MACHINE_CODE", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnMACHINE_CODE);
                this.columnSERIAL_NUMBER = new global::System.Data.DataColumn("SERIAL_NUMBER", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSERIAL_NUMBER);
                this.columnCOMMENT = new global::System.Data.DataColumn("COMMENT", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCOMMENT);
                this.Constraints.Add(new global::System.Data.UniqueConstraint("Constraint1", new global::System.Data.DataColumn[] {
                                this.columnMACHINE_ID}, true));
                this.columnMACHINE_ID.AllowDBNull = false;
                this.columnMACHINE_ID.Unique = true;
                this.columnSEGMENT_ID.AllowDBNull = false;
                this.columnMACHINE_NAME.AllowDBNull = false;
                this.columnMACHINE_CODE.AllowDBNull = false;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TMACHINESRow NewTMACHINESRow() {
                return ((TMACHINESRow)(this.NewRow()));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new TMACHINESRow(builder);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Type GetRowType() {
                return typeof(TMACHINESRow);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.TMACHINESRowChanged != null)) {
                    this.TMACHINESRowChanged(this, new TMACHINESRowChangeEvent(((TMACHINESRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.TMACHINESRowChanging != null)) {
                    this.TMACHINESRowChanging(this, new TMACHINESRowChangeEvent(((TMACHINESRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.TMACHINESRowDeleted != null)) {
                    this.TMACHINESRowDeleted(this, new TMACHINESRowChangeEvent(((TMACHINESRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.TMACHINESRowDeleting != null)) {
                    this.TMACHINESRowDeleting(this, new TMACHINESRowChangeEvent(((TMACHINESRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void RemoveTMACHINESRow(TMACHINESRow row) {
                this.Rows.Remove(row);
            }
        }
        
        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        [global::System.Serializable()]
        public class TSUB_MACHINESDataTable : global::System.Data.DataTable, global::System.Collections.IEnumerable {
            
            private global::System.Data.DataColumn columnSUB_MACHINE_ID;
            
            private global::System.Data.DataColumn columnMACHINE_ID;
            
            private global::System.Data.DataColumn columnSUB_MODEL_ID;
            
            private global::System.Data.DataColumn columnSERIAL_NUMBER;
            
            private global::System.Data.DataColumn columnCOMMENT;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TSUB_MACHINESDataTable() {
                this.TableName = "TSUB_MACHINES";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal TSUB_MACHINESDataTable(global::System.Data.DataTable table) {
                this.TableName = table.TableName;
                if ((table.CaseSensitive != table.DataSet.CaseSensitive)) {
                    this.CaseSensitive = table.CaseSensitive;
                }
                if ((table.Locale.ToString() != table.DataSet.Locale.ToString())) {
                    this.Locale = table.Locale;
                }
                if ((table.Namespace != table.DataSet.Namespace)) {
                    this.Namespace = table.Namespace;
                }
                this.Prefix = table.Prefix;
                this.MinimumCapacity = table.MinimumCapacity;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected TSUB_MACHINESDataTable(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) : 
                    base(info, context) {
                this.InitVars();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn SUB_MACHINE_IDColumn {
                get {
                    return this.columnSUB_MACHINE_ID;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn MACHINE_IDColumn {
                get {
                    return this.columnMACHINE_ID;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn SUB_MODEL_IDColumn {
                get {
                    return this.columnSUB_MODEL_ID;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn SERIAL_NUMBERColumn {
                get {
                    return this.columnSERIAL_NUMBER;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn COMMENTColumn {
                get {
                    return this.columnCOMMENT;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.ComponentModel.Browsable(false)]
            public int Count {
                get {
                    return this.Rows.Count;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TSUB_MACHINESRow this[int index] {
                get {
                    return ((TSUB_MACHINESRow)(this.Rows[index]));
                }
            }
            
            public event TSUB_MACHINESRowChangeEventHandler TSUB_MACHINESRowChanging;
            
            public event TSUB_MACHINESRowChangeEventHandler TSUB_MACHINESRowChanged;
            
            public event TSUB_MACHINESRowChangeEventHandler TSUB_MACHINESRowDeleting;
            
            public event TSUB_MACHINESRowChangeEventHandler TSUB_MACHINESRowDeleted;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void AddTSUB_MACHINESRow(TSUB_MACHINESRow row) {
                this.Rows.Add(row);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TSUB_MACHINESRow FindBySUB_MACHINE_ID(int SUB_MACHINE_ID) {
                return ((TSUB_MACHINESRow)(this.Rows.Find(new object[] {
                            SUB_MACHINE_ID})));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public virtual global::System.Collections.IEnumerator GetEnumerator() {
                return this.Rows.GetEnumerator();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public override global::System.Data.DataTable Clone() {
                TSUB_MACHINESDataTable cln = ((TSUB_MACHINESDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataTable CreateInstance() {
                return new TSUB_MACHINESDataTable();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal void InitVars() {
                this.columnSUB_MACHINE_ID = base.Columns["SUB_MACHINE_ID"];
                this.columnMACHINE_ID = base.Columns["MACHINE_ID"];
                this.columnSUB_MODEL_ID = base.Columns["SUB_MODEL_ID"];
                this.columnSERIAL_NUMBER = base.Columns["SERIAL_NUMBER"];
                this.columnCOMMENT = base.Columns["COMMENT"];
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            private void InitClass() {
                this.columnSUB_MACHINE_ID = new global::System.Data.DataColumn("SUB_MACHINE_ID", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSUB_MACHINE_ID);
                this.columnMACHINE_ID = new global::System.Data.DataColumn("MACHINE_ID", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnMACHINE_ID);
                this.columnSUB_MODEL_ID = new global::System.Data.DataColumn("SUB_MODEL_ID", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSUB_MODEL_ID);
                this.columnSERIAL_NUMBER = new global::System.Data.DataColumn("SERIAL_NUMBER", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSERIAL_NUMBER);
                this.columnCOMMENT = new global::System.Data.DataColumn("COMMENT", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCOMMENT);
                this.Constraints.Add(new global::System.Data.UniqueConstraint("Constraint1", new global::System.Data.DataColumn[] {
                                this.columnSUB_MACHINE_ID}, true));
                this.columnSUB_MACHINE_ID.AllowDBNull = false;
                this.columnSUB_MACHINE_ID.Unique = true;
                this.columnMACHINE_ID.AllowDBNull = false;
                this.columnSUB_MODEL_ID.AllowDBNull = false;
                this.columnSERIAL_NUMBER.AllowDBNull = false;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TSUB_MACHINESRow NewTSUB_MACHINESRow() {
                return ((TSUB_MACHINESRow)(this.NewRow()));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new TSUB_MACHINESRow(builder);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Type GetRowType() {
                return typeof(TSUB_MACHINESRow);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.TSUB_MACHINESRowChanged != null)) {
                    this.TSUB_MACHINESRowChanged(this, new TSUB_MACHINESRowChangeEvent(((TSUB_MACHINESRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.TSUB_MACHINESRowChanging != null)) {
                    this.TSUB_MACHINESRowChanging(this, new TSUB_MACHINESRowChangeEvent(((TSUB_MACHINESRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.TSUB_MACHINESRowDeleted != null)) {
                    this.TSUB_MACHINESRowDeleted(this, new TSUB_MACHINESRowChangeEvent(((TSUB_MACHINESRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.TSUB_MACHINESRowDeleting != null)) {
                    this.TSUB_MACHINESRowDeleting(this, new TSUB_MACHINESRowChangeEvent(((TSUB_MACHINESRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void RemoveTSUB_MACHINESRow(TSUB_MACHINESRow row) {
                this.Rows.Remove(row);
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
            public int PLANT_ID {
                get {
                    return ((int)(this[this.tableTPLANTS.PLANT_IDColumn]));
                }
                set {
                    this[this.tableTPLANTS.PLANT_IDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string PLANT_NAME {
                get {
                    return ((string)(this[this.tableTPLANTS.PLANT_NAMEColumn]));
                }
                set {
                    this[this.tableTPLANTS.PLANT_NAMEColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string PLANT_CODE {
                get {
                    try {
                        return ((string)(this[this.tableTPLANTS.PLANT_CODEColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'PLANT_CODE\' in table \'TPLANTS\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableTPLANTS.PLANT_CODEColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string COMMENT {
                get {
                    try {
                        return ((string)(this[this.tableTPLANTS.COMMENTColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'COMMENT\' in table \'TPLANTS\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableTPLANTS.COMMENTColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsPLANT_CODENull() {
                return this.IsNull(this.tableTPLANTS.PLANT_CODEColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetPLANT_CODENull() {
                this[this.tableTPLANTS.PLANT_CODEColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsCOMMENTNull() {
                return this.IsNull(this.tableTPLANTS.COMMENTColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetCOMMENTNull() {
                this[this.tableTPLANTS.COMMENTColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TSEGMENTSRow[] GetTSEGMENTSRows() {
                if ((this.Table.ChildRelations["FK_TSEGMENTS_PLANTS"] == null)) {
                    return new TSEGMENTSRow[0];
                }
                else {
                    return ((TSEGMENTSRow[])(base.GetChildRows(this.Table.ChildRelations["FK_TSEGMENTS_PLANTS"])));
                }
            }
            
        }
                /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class TSEGMENTSRow : global::System.Data.DataRow {
            
            private TSEGMENTSDataTable tableTSEGMENTS;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal TSEGMENTSRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableTSEGMENTS = ((TSEGMENTSDataTable)(this.Table));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int SEGMENT_ID {
                get {
                    return ((int)(this[this.tableTSEGMENTS.SEGMENT_IDColumn]));
                }
                set {
                    this[this.tableTSEGMENTS.SEGMENT_IDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int PLANT_ID {
                get {
                    return ((int)(this[this.tableTSEGMENTS.PLANT_IDColumn]));
                }
                set {
                    this[this.tableTSEGMENTS.PLANT_IDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int PARENT_SEGMENT_ID {
                get {
                    try {
                        return ((int)(this[this.tableTSEGMENTS.PARENT_SEGMENT_IDColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'PARENT_SEGMENT_ID\' in table \'TSEGMENTS\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableTSEGMENTS.PARENT_SEGMENT_IDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public short SEGMENT_TYPE_ID {
                get {
                    return ((short)(this[this.tableTSEGMENTS.SEGMENT_TYPE_IDColumn]));
                }
                set {
                    this[this.tableTSEGMENTS.SEGMENT_TYPE_IDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string SEGMENT_NAME {
                get {
                    return ((string)(this[this.tableTSEGMENTS.SEGMENT_NAMEColumn]));
                }
                set {
                    this[this.tableTSEGMENTS.SEGMENT_NAMEColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string SEGMENT_CODE {
                get {
                    try {
                        return ((string)(this[this.tableTSEGMENTS.SEGMENT_CODEColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'SEGMENT_CODE\' in table \'TSEGMENTS\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableTSEGMENTS.SEGMENT_CODEColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string COMMENT {
                get {
                    try {
                        return ((string)(this[this.tableTSEGMENTS.COMMENTColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'COMMENT\' in table \'TSEGMENTS\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableTSEGMENTS.COMMENTColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsPARENT_SEGMENT_IDNull() {
                return this.IsNull(this.tableTSEGMENTS.PARENT_SEGMENT_IDColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetPARENT_SEGMENT_IDNull() {
                this[this.tableTSEGMENTS.PARENT_SEGMENT_IDColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsSEGMENT_CODENull() {
                return this.IsNull(this.tableTSEGMENTS.SEGMENT_CODEColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetSEGMENT_CODENull() {
                this[this.tableTSEGMENTS.SEGMENT_CODEColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsCOMMENTNull() {
                return this.IsNull(this.tableTSEGMENTS.COMMENTColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetCOMMENTNull() {
                this[this.tableTSEGMENTS.COMMENTColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TSEGMENTSRow[] GetTSEGMENTSRows() {
                if ((this.Table.ChildRelations["FK_TSEGMENTS_PARENT"] == null)) {
                    return new TSEGMENTSRow[0];
                }
                else {
                    return ((TSEGMENTSRow[])(base.GetChildRows(this.Table.ChildRelations["FK_TSEGMENTS_PARENT"])));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TMACHINESRow[] GetTMACHINESRows() {
                if ((this.Table.ChildRelations["FK_TMACHINES_SEGMENTS"] == null)) {
                    return new TMACHINESRow[0];
                }
                else {
                    return ((TMACHINESRow[])(base.GetChildRows(this.Table.ChildRelations["FK_TMACHINES_SEGMENTS"])));
                }
            }
            
        }
                /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class TMACHINESRow : global::System.Data.DataRow {
            
            private TMACHINESDataTable tableTMACHINES;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal TMACHINESRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableTMACHINES = ((TMACHINESDataTable)(this.Table));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int MACHINE_ID {
                get {
                    return ((int)(this[this.tableTMACHINES.MACHINE_IDColumn]));
                }
                set {
                    this[this.tableTMACHINES.MACHINE_IDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int SEGMENT_ID {
                get {
                    return ((int)(this[this.tableTMACHINES.SEGMENT_IDColumn]));
                }
                set {
                    this[this.tableTMACHINES.SEGMENT_IDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int MODEL_ID {
                get {
                    try {
                        return ((int)(this[this.tableTMACHINES.MODEL_IDColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'MODEL_ID\' in table \'TMACHINES\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableTMACHINES.MODEL_IDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string MACHINE_NAME {
                get {
                    return ((string)(this[this.tableTMACHINES.MACHINE_NAMEColumn]));
                }
                set {
                    this[this.tableTMACHINES.MACHINE_NAMEColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string MACHINE_CODE {
                get {
                    return ((string)(this[this.tableTMACHINES.MACHINE_CODEColumn]));
                }
                set {
                    this[this.tableTMACHINES.MACHINE_CODEColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string SERIAL_NUMBER {
                get {
                    try {
                        return ((string)(this[this.tableTMACHINES.SERIAL_NUMBERColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'SERIAL_NUMBER\' in table \'TMACHINES\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableTMACHINES.SERIAL_NUMBERColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string COMMENT {
                get {
                    try {
                        return ((string)(this[this.tableTMACHINES.COMMENTColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'COMMENT\' in table \'TMACHINES\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableTMACHINES.COMMENTColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsMODEL_IDNull() {
                return this.IsNull(this.tableTMACHINES.MODEL_IDColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetMODEL_IDNull() {
                this[this.tableTMACHINES.MODEL_IDColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsSERIAL_NUMBERNull() {
                return this.IsNull(this.tableTMACHINES.SERIAL_NUMBERColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetSERIAL_NUMBERNull() {
                this[this.tableTMACHINES.SERIAL_NUMBERColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsCOMMENTNull() {
                return this.IsNull(this.tableTMACHINES.COMMENTColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetCOMMENTNull() {
                this[this.tableTMACHINES.COMMENTColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TSUB_MACHINESRow[] GetTSUB_MACHINESRows() {
                if ((this.Table.ChildRelations["FK_TSUB_MACHINES_MACHINES"] == null)) {
                    return new TSUB_MACHINESRow[0];
                }
                else {
                    return ((TSUB_MACHINESRow[])(base.GetChildRows(this.Table.ChildRelations["FK_TSUB_MACHINES_MACHINES"])));
                }
            }
            
        }
                /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class TSUB_MACHINESRow : global::System.Data.DataRow {
            
            private TSUB_MACHINESDataTable tableTSUB_MACHINES;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal TSUB_MACHINESRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableTSUB_MACHINES = ((TSUB_MACHINESDataTable)(this.Table));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int SUB_MACHINE_ID {
                get {
                    return ((int)(this[this.tableTSUB_MACHINES.SUB_MACHINE_IDColumn]));
                }
                set {
                    this[this.tableTSUB_MACHINES.SUB_MACHINE_IDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int MACHINE_ID {
                get {
                    return ((int)(this[this.tableTSUB_MACHINES.MACHINE_IDColumn]));
                }
                set {
                    this[this.tableTSUB_MACHINES.MACHINE_IDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int SUB_MODEL_ID {
                get {
                    return ((int)(this[this.tableTSUB_MACHINES.SUB_MODEL_IDColumn]));
                }
                set {
                    this[this.tableTSUB_MACHINES.SUB_MODEL_IDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string SERIAL_NUMBER {
                get {
                    return ((string)(this[this.tableTSUB_MACHINES.SERIAL_NUMBERColumn]));
                }
                set {
                    this[this.tableTSUB_MACHINES.SERIAL_NUMBERColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string COMMENT {
                get {
                    try {
                        return ((string)(this[this.tableTSUB_MACHINES.COMMENTColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'COMMENT\' in table \'TSUB_MACHINES\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableTSUB_MACHINES.COMMENTColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsCOMMENTNull() {
                return this.IsNull(this.tableTSUB_MACHINES.COMMENTColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetCOMMENTNull() {
                this[this.tableTSUB_MACHINES.COMMENTColumn] = global::System.Convert.DBNull;
            }
            
        }
        
        /// <summary>
        ///Row event argument class
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class TPLANTSRowChangeEvent : global::System.EventArgs {
            
            private TPLANTSRow eventRow;
            
            private global::System.Data.DataRowAction eventAction;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TPLANTSRowChangeEvent(TPLANTSRow row, global::System.Data.DataRowAction action) {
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
            public global::System.Data.DataRowAction Action {
                get {
                    return this.eventAction;
                }
            }
        }
        
        /// <summary>
        ///Row event argument class
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class TSEGMENTSRowChangeEvent : global::System.EventArgs {
            
            private TSEGMENTSRow eventRow;
            
            private global::System.Data.DataRowAction eventAction;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TSEGMENTSRowChangeEvent(TSEGMENTSRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TSEGMENTSRow Row {
                get {
                    return this.eventRow;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataRowAction Action {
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
            
            private TMACHINESRow eventRow;
            
            private global::System.Data.DataRowAction eventAction;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TMACHINESRowChangeEvent(TMACHINESRow row, global::System.Data.DataRowAction action) {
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
            public global::System.Data.DataRowAction Action {
                get {
                    return this.eventAction;
                }
            }
        }
        
        /// <summary>
        ///Row event argument class
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class TSUB_MACHINESRowChangeEvent : global::System.EventArgs {
            
            private TSUB_MACHINESRow eventRow;
            
            private global::System.Data.DataRowAction eventAction;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TSUB_MACHINESRowChangeEvent(TSUB_MACHINESRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TSUB_MACHINESRow Row {
                get {
                    return this.eventRow;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataRowAction Action {
                get {
                    return this.eventAction;
                }
            }
        }
        
    }
}

namespace Zenledor.VDEOldDatabaseImport.OldOrganizationTableAdapters {
    
    
    /// <summary>
    ///Represents the connection and commands used to retrieve and save data.
    ///</summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    [global::System.ComponentModel.ToolboxItem(true)]
    [global::System.ComponentModel.DataObjectAttribute(true)]
    public partial class TPLANTSTableAdapter : global::System.ComponentModel.Component {
        
        private global::System.Data.SqlClient.SqlDataAdapter _adapter;
        
        private global::System.Data.SqlClient.SqlConnection _connection;
        
        internal global::System.Data.SqlClient.SqlCommand[] commandCollection;
        
        private bool _clearBeforeFill;
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public TPLANTSTableAdapter() {
            this.ClearBeforeFill = true;
            this.InitCommandCollection();
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Data.SqlClient.SqlDataAdapter Adapter {
            get {
                if ((this._adapter == null)) {
                    this.InitAdapter();
                }
                return this._adapter;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        internal global::System.Data.SqlClient.SqlConnection Connection {
            get {
                return this._connection;
            }
            set {
                this._connection = value;
                for (int i = 0; (i < this.commandCollection.Length); i = (i + 1)) {
                    if ((this.commandCollection[i] != null)) {
                        ((global::System.Data.SqlClient.SqlCommand)(this.commandCollection[i])).Connection = value;
                    }
                }
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public bool ClearBeforeFill {
            get {
                return this._clearBeforeFill;
            }
            set {
                this._clearBeforeFill = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void InitAdapter() {
            this._adapter = new global::System.Data.SqlClient.SqlDataAdapter();
            global::System.Data.Common.DataTableMapping tableMapping = new global::System.Data.Common.DataTableMapping();
            tableMapping.SourceTable = "Table";
            tableMapping.DataSetTable = "TPLANTS";
            tableMapping.ColumnMappings.Add("PLANT_ID", "PLANT_ID");
            tableMapping.ColumnMappings.Add("PLANT_NAME", "PLANT_NAME");
            tableMapping.ColumnMappings.Add("PLANT_CODE", "PLANT_CODE");
            tableMapping.ColumnMappings.Add("COMMENT", "COMMENT");
            this._adapter.TableMappings.Add(tableMapping);
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void InitCommandCollection() {
            this.commandCollection = new global::System.Data.SqlClient.SqlCommand[1];
            this.commandCollection[0] = new global::System.Data.SqlClient.SqlCommand();
            this.commandCollection[0].Connection = this.Connection;
            this.commandCollection[0].CommandText = "SELECT PLANT_ID, PLANT_NAME, PLANT_CODE, COMMENT FROM dbo.TPLANTS";
            this.commandCollection[0].CommandType = global::System.Data.CommandType.Text;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.ComponentModel.DataObjectMethodAttribute(global::System.ComponentModel.DataObjectMethodType.Fill, true)]
        public virtual int Fill(OldOrganization.TPLANTSDataTable dataTable) {
            this.Adapter.SelectCommand = this.commandCollection[0];
            if ((this.ClearBeforeFill == true)) {
                dataTable.Clear();
            }
            int returnValue = this.Adapter.Fill(dataTable);
            return returnValue;
        }
    }
    
    /// <summary>
    ///Represents the connection and commands used to retrieve and save data.
    ///</summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    [global::System.ComponentModel.ToolboxItem(true)]
    [global::System.ComponentModel.DataObjectAttribute(true)]
    public partial class TSEGMENTSTableAdapter : global::System.ComponentModel.Component {
        
        private global::System.Data.SqlClient.SqlDataAdapter _adapter;
        
        private global::System.Data.SqlClient.SqlConnection _connection;
        
        internal global::System.Data.SqlClient.SqlCommand[] commandCollection;
        
        private bool _clearBeforeFill;
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public TSEGMENTSTableAdapter() {
            this.ClearBeforeFill = true;
            this.InitCommandCollection();
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Data.SqlClient.SqlDataAdapter Adapter {
            get {
                if ((this._adapter == null)) {
                    this.InitAdapter();
                }
                return this._adapter;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        internal global::System.Data.SqlClient.SqlConnection Connection {
            get {
                return this._connection;
            }
            set {
                this._connection = value;
                for (int i = 0; (i < this.commandCollection.Length); i = (i + 1)) {
                    if ((this.commandCollection[i] != null)) {
                        ((global::System.Data.SqlClient.SqlCommand)(this.commandCollection[i])).Connection = value;
                    }
                }
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public bool ClearBeforeFill {
            get {
                return this._clearBeforeFill;
            }
            set {
                this._clearBeforeFill = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void InitAdapter() {
            this._adapter = new global::System.Data.SqlClient.SqlDataAdapter();
            global::System.Data.Common.DataTableMapping tableMapping = new global::System.Data.Common.DataTableMapping();
            tableMapping.SourceTable = "Table";
            tableMapping.DataSetTable = "TSEGMENTS";
            tableMapping.ColumnMappings.Add("SEGMENT_ID", "SEGMENT_ID");
            tableMapping.ColumnMappings.Add("PLANT_ID", "PLANT_ID");
            tableMapping.ColumnMappings.Add("PARENT_SEGMENT_ID", "PARENT_SEGMENT_ID");
            tableMapping.ColumnMappings.Add("SEGMENT_TYPE_ID", "SEGMENT_TYPE_ID");
            tableMapping.ColumnMappings.Add("SEGMENT_NAME", "SEGMENT_NAME");
            tableMapping.ColumnMappings.Add("SEGMENT_CODE", "SEGMENT_CODE");
            tableMapping.ColumnMappings.Add("COMMENT", "COMMENT");
            this._adapter.TableMappings.Add(tableMapping);
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void InitCommandCollection() {
            this.commandCollection = new global::System.Data.SqlClient.SqlCommand[1];
            this.commandCollection[0] = new global::System.Data.SqlClient.SqlCommand();
            this.commandCollection[0].Connection = this.Connection;
            this.commandCollection[0].CommandText = "SELECT SEGMENT_ID, PLANT_ID, PARENT_SEGMENT_ID, SEGMENT_TYPE_ID, SEGMENT_NAME, SEGMENT_CODE, COMMENT FROM dbo.TSEGMENTS";
            this.commandCollection[0].CommandType = global::System.Data.CommandType.Text;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.ComponentModel.DataObjectMethodAttribute(global::System.ComponentModel.DataObjectMethodType.Fill, true)]
        public virtual int Fill(OldOrganization.TSEGMENTSDataTable dataTable) {
            this.Adapter.SelectCommand = this.commandCollection[0];
            if ((this.ClearBeforeFill == true)) {
                dataTable.Clear();
            }
            int returnValue = this.Adapter.Fill(dataTable);
            return returnValue;
        }
    }
    
    /// <summary>
    ///Represents the connection and commands used to retrieve and save data.
    ///</summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    [global::System.ComponentModel.ToolboxItem(true)]
    [global::System.ComponentModel.DataObjectAttribute(true)]
    public partial class TMACHINESTableAdapter : global::System.ComponentModel.Component {
        
        private global::System.Data.SqlClient.SqlDataAdapter _adapter;
        
        private global::System.Data.SqlClient.SqlConnection _connection;
        
        internal global::System.Data.SqlClient.SqlCommand[] commandCollection;
        
        private bool _clearBeforeFill;
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public TMACHINESTableAdapter() {
            this.ClearBeforeFill = true;
            this.InitCommandCollection();
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Data.SqlClient.SqlDataAdapter Adapter {
            get {
                if ((this._adapter == null)) {
                    this.InitAdapter();
                }
                return this._adapter;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        internal global::System.Data.SqlClient.SqlConnection Connection {
            get {
                return this._connection;
            }
            set {
                this._connection = value;
                for (int i = 0; (i < this.commandCollection.Length); i = (i + 1)) {
                    if ((this.commandCollection[i] != null)) {
                        ((global::System.Data.SqlClient.SqlCommand)(this.commandCollection[i])).Connection = value;
                    }
                }
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public bool ClearBeforeFill {
            get {
                return this._clearBeforeFill;
            }
            set {
                this._clearBeforeFill = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void InitAdapter() {
            this._adapter = new global::System.Data.SqlClient.SqlDataAdapter();
            global::System.Data.Common.DataTableMapping tableMapping = new global::System.Data.Common.DataTableMapping();
            tableMapping.SourceTable = "Table";
            tableMapping.DataSetTable = "TMACHINES";
            tableMapping.ColumnMappings.Add("MACHINE_ID", "MACHINE_ID");
            tableMapping.ColumnMappings.Add("SEGMENT_ID", "SEGMENT_ID");
            tableMapping.ColumnMappings.Add("MODEL_ID", "MODEL_ID");
            tableMapping.ColumnMappings.Add("MACHINE_NAME", "MACHINE_NAME");
            tableMapping.ColumnMappings.Add("MACHINE_CODE", "MACHINE_CODE");
            tableMapping.ColumnMappings.Add("SERIAL_NUMBER", "SERIAL_NUMBER");
            tableMapping.ColumnMappings.Add("COMMENT", "COMMENT");
            this._adapter.TableMappings.Add(tableMapping);
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void InitCommandCollection() {
            this.commandCollection = new global::System.Data.SqlClient.SqlCommand[1];
            this.commandCollection[0] = new global::System.Data.SqlClient.SqlCommand();
            this.commandCollection[0].Connection = this.Connection;
            this.commandCollection[0].CommandText = "SELECT MACHINE_ID, SEGMENT_ID, MODEL_ID, MACHINE_NAME, MACHINE_CODE, SERIAL_NUMBER, COMMENT FROM dbo.TMACHINES";
            this.commandCollection[0].CommandType = global::System.Data.CommandType.Text;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.ComponentModel.DataObjectMethodAttribute(global::System.ComponentModel.DataObjectMethodType.Fill, true)]
        public virtual int Fill(OldOrganization.TMACHINESDataTable dataTable) {
            this.Adapter.SelectCommand = this.commandCollection[0];
            if ((this.ClearBeforeFill == true)) {
                dataTable.Clear();
            }
            int returnValue = this.Adapter.Fill(dataTable);
            return returnValue;
        }
    }
    
    /// <summary>
    ///Represents the connection and commands used to retrieve and save data.
    ///</summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    [global::System.ComponentModel.ToolboxItem(true)]
    [global::System.ComponentModel.DataObjectAttribute(true)]
    public partial class TSUB_MACHINESTableAdapter : global::System.ComponentModel.Component {
        
        private global::System.Data.SqlClient.SqlDataAdapter _adapter;
        
        private global::System.Data.SqlClient.SqlConnection _connection;
        
        internal global::System.Data.SqlClient.SqlCommand[] commandCollection;
        
        private bool _clearBeforeFill;
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public TSUB_MACHINESTableAdapter() {
            this.ClearBeforeFill = true;
            this.InitCommandCollection();
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Data.SqlClient.SqlDataAdapter Adapter {
            get {
                if ((this._adapter == null)) {
                    this.InitAdapter();
                }
                return this._adapter;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        internal global::System.Data.SqlClient.SqlConnection Connection {
            get {
                return this._connection;
            }
            set {
                this._connection = value;
                for (int i = 0; (i < this.commandCollection.Length); i = (i + 1)) {
                    if ((this.commandCollection[i] != null)) {
                        ((global::System.Data.SqlClient.SqlCommand)(this.commandCollection[i])).Connection = value;
                    }
                }
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public bool ClearBeforeFill {
            get {
                return this._clearBeforeFill;
            }
            set {
                this._clearBeforeFill = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void InitAdapter() {
            this._adapter = new global::System.Data.SqlClient.SqlDataAdapter();
            global::System.Data.Common.DataTableMapping tableMapping = new global::System.Data.Common.DataTableMapping();
            tableMapping.SourceTable = "Table";
            tableMapping.DataSetTable = "TSUB_MACHINES";
            tableMapping.ColumnMappings.Add("SUB_MACHINE_ID", "SUB_MACHINE_ID");
            tableMapping.ColumnMappings.Add("MACHINE_ID", "MACHINE_ID");
            tableMapping.ColumnMappings.Add("SUB_MODEL_ID", "SUB_MODEL_ID");
            tableMapping.ColumnMappings.Add("SERIAL_NUMBER", "SERIAL_NUMBER");
            tableMapping.ColumnMappings.Add("COMMENT", "COMMENT");
            this._adapter.TableMappings.Add(tableMapping);
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void InitCommandCollection() {
            this.commandCollection = new global::System.Data.SqlClient.SqlCommand[1];
            this.commandCollection[0] = new global::System.Data.SqlClient.SqlCommand();
            this.commandCollection[0].Connection = this.Connection;
            this.commandCollection[0].CommandText = "SELECT SUB_MACHINE_ID, MACHINE_ID, SUB_MODEL_ID, SERIAL_NUMBER, COMMENT FROM dbo.TSUB_MACHINES";
            this.commandCollection[0].CommandType = global::System.Data.CommandType.Text;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.ComponentModel.DataObjectMethodAttribute(global::System.ComponentModel.DataObjectMethodType.Fill, true)]
        public virtual int Fill(OldOrganization.TSUB_MACHINESDataTable dataTable) {
            this.Adapter.SelectCommand = this.commandCollection[0];
            if ((this.ClearBeforeFill == true)) {
                dataTable.Clear();
            }
            int returnValue = this.Adapter.Fill(dataTable);
            return returnValue;
        }
    }
    
}

#pragma warning restore 1591
