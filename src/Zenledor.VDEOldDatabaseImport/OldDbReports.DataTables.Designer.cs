#pragma warning disable 1591

namespace Zenledor.VDEOldDatabaseImport {
    
    
    /// <summary>
    ///Represents a strongly typed in-memory cache of data.
    ///</summary>
    [global::System.Serializable()]
    public partial class OldDbReports : global::System.Data.DataSet {
        
        private TSEGMENT_REPORT_DATADataTable tableTSEGMENT_REPORT_DATA;
        private TSEGMENT_REPORT_MACHINE_DATADataTable tableTSEGMENT_REPORT_MACHINE_DATA;
        private TSEGMENT_REPORT_MACHINE_REGIMEDataTable tableTSEGMENT_REPORT_MACHINE_REGIME;
        private TSEGMENT_REPORT_MACHINE_STATEDataTable tableTSEGMENT_REPORT_MACHINE_STATE;
        private TMACHINE_RECOMDataTable tableTMACHINE_RECOM;
        private TMACHINE_REGIMEDataTable tableTMACHINE_REGIME;
        private TMACHINE_RUNHOURSDataTable tableTMACHINE_RUNHOURS;
        private TMACHINE_STATEDataTable tableTMACHINE_STATE;
        private global::System.Data.DataRelation relationTSEGMENT_REPORT_DATA_TSEGMENT_REPORT_MACHINE_DATA;
        private global::System.Data.DataRelation relationTMACHINE_RECOM_TSEGMENT_REPORT_MACHINE_DATA;
        private global::System.Data.DataRelation relationTMACHINE_RUNHOURS_TSEGMENT_REPORT_MACHINE_DATA;
        private global::System.Data.DataRelation relationFK_TSEGMENT_REPORT_MACHINE_REGIME_TSEGMENT_REPORT_MACHINE_DATA;
        private global::System.Data.DataRelation relationTMACHINE_REGIME_TSEGMENT_REPORT_MACHINE_REGIME;
        private global::System.Data.DataRelation relationFK_TSEGMENT_REPORT_MACHINE_STATE_TSEGMENT_REPORT_MACHINE_DATA;
        private global::System.Data.DataRelation relationTMACHINE_STATE_TSEGMENT_REPORT_MACHINE_STATE;
        private global::System.Data.SchemaSerializationMode _schemaSerializationMode = global::System.Data.SchemaSerializationMode.IncludeSchema;
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public OldDbReports() {
            this.BeginInit();
            this.InitClass();
            global::System.ComponentModel.CollectionChangeEventHandler schemaChangedHandler = new global::System.ComponentModel.CollectionChangeEventHandler(this.SchemaChanged);
            base.Tables.CollectionChanged += schemaChangedHandler;
            base.Relations.CollectionChanged += schemaChangedHandler;
            this.EndInit();
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected OldDbReports(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) : 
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
                if ((ds.Tables["TSEGMENT_REPORT_DATA"] != null)) {
                    base.Tables.Add(new TSEGMENT_REPORT_DATADataTable(ds.Tables["TSEGMENT_REPORT_DATA"]));
                }
                if ((ds.Tables["TSEGMENT_REPORT_MACHINE_DATA"] != null)) {
                    base.Tables.Add(new TSEGMENT_REPORT_MACHINE_DATADataTable(ds.Tables["TSEGMENT_REPORT_MACHINE_DATA"]));
                }
                if ((ds.Tables["TSEGMENT_REPORT_MACHINE_REGIME"] != null)) {
                    base.Tables.Add(new TSEGMENT_REPORT_MACHINE_REGIMEDataTable(ds.Tables["TSEGMENT_REPORT_MACHINE_REGIME"]));
                }
                if ((ds.Tables["TSEGMENT_REPORT_MACHINE_STATE"] != null)) {
                    base.Tables.Add(new TSEGMENT_REPORT_MACHINE_STATEDataTable(ds.Tables["TSEGMENT_REPORT_MACHINE_STATE"]));
                }
                if ((ds.Tables["TMACHINE_RECOM"] != null)) {
                    base.Tables.Add(new TMACHINE_RECOMDataTable(ds.Tables["TMACHINE_RECOM"]));
                }
                if ((ds.Tables["TMACHINE_REGIME"] != null)) {
                    base.Tables.Add(new TMACHINE_REGIMEDataTable(ds.Tables["TMACHINE_REGIME"]));
                }
                if ((ds.Tables["TMACHINE_RUNHOURS"] != null)) {
                    base.Tables.Add(new TMACHINE_RUNHOURSDataTable(ds.Tables["TMACHINE_RUNHOURS"]));
                }
                if ((ds.Tables["TMACHINE_STATE"] != null)) {
                    base.Tables.Add(new TMACHINE_STATEDataTable(ds.Tables["TMACHINE_STATE"]));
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
        public TSEGMENT_REPORT_DATADataTable TSEGMENT_REPORT_DATA {
            get {
                return this.tableTSEGMENT_REPORT_DATA;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.ComponentModel.Browsable(false)]
        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Content)]
        public TSEGMENT_REPORT_MACHINE_DATADataTable TSEGMENT_REPORT_MACHINE_DATA {
            get {
                return this.tableTSEGMENT_REPORT_MACHINE_DATA;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.ComponentModel.Browsable(false)]
        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Content)]
        public TSEGMENT_REPORT_MACHINE_REGIMEDataTable TSEGMENT_REPORT_MACHINE_REGIME {
            get {
                return this.tableTSEGMENT_REPORT_MACHINE_REGIME;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.ComponentModel.Browsable(false)]
        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Content)]
        public TSEGMENT_REPORT_MACHINE_STATEDataTable TSEGMENT_REPORT_MACHINE_STATE {
            get {
                return this.tableTSEGMENT_REPORT_MACHINE_STATE;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.ComponentModel.Browsable(false)]
        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Content)]
        public TMACHINE_RECOMDataTable TMACHINE_RECOM {
            get {
                return this.tableTMACHINE_RECOM;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.ComponentModel.Browsable(false)]
        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Content)]
        public TMACHINE_REGIMEDataTable TMACHINE_REGIME {
            get {
                return this.tableTMACHINE_REGIME;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.ComponentModel.Browsable(false)]
        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Content)]
        public TMACHINE_RUNHOURSDataTable TMACHINE_RUNHOURS {
            get {
                return this.tableTMACHINE_RUNHOURS;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.ComponentModel.Browsable(false)]
        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Content)]
        public TMACHINE_STATEDataTable TMACHINE_STATE {
            get {
                return this.tableTMACHINE_STATE;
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
            OldDbReports cln = ((OldDbReports)(base.Clone()));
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
                if ((ds.Tables["TSEGMENT_REPORT_DATA"] != null)) {
                    base.Tables.Add(new TSEGMENT_REPORT_DATADataTable(ds.Tables["TSEGMENT_REPORT_DATA"]));
                }
                if ((ds.Tables["TSEGMENT_REPORT_MACHINE_DATA"] != null)) {
                    base.Tables.Add(new TSEGMENT_REPORT_MACHINE_DATADataTable(ds.Tables["TSEGMENT_REPORT_MACHINE_DATA"]));
                }
                if ((ds.Tables["TSEGMENT_REPORT_MACHINE_REGIME"] != null)) {
                    base.Tables.Add(new TSEGMENT_REPORT_MACHINE_REGIMEDataTable(ds.Tables["TSEGMENT_REPORT_MACHINE_REGIME"]));
                }
                if ((ds.Tables["TSEGMENT_REPORT_MACHINE_STATE"] != null)) {
                    base.Tables.Add(new TSEGMENT_REPORT_MACHINE_STATEDataTable(ds.Tables["TSEGMENT_REPORT_MACHINE_STATE"]));
                }
                if ((ds.Tables["TMACHINE_RECOM"] != null)) {
                    base.Tables.Add(new TMACHINE_RECOMDataTable(ds.Tables["TMACHINE_RECOM"]));
                }
                if ((ds.Tables["TMACHINE_REGIME"] != null)) {
                    base.Tables.Add(new TMACHINE_REGIMEDataTable(ds.Tables["TMACHINE_REGIME"]));
                }
                if ((ds.Tables["TMACHINE_RUNHOURS"] != null)) {
                    base.Tables.Add(new TMACHINE_RUNHOURSDataTable(ds.Tables["TMACHINE_RUNHOURS"]));
                }
                if ((ds.Tables["TMACHINE_STATE"] != null)) {
                    base.Tables.Add(new TMACHINE_STATEDataTable(ds.Tables["TMACHINE_STATE"]));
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
            this.tableTSEGMENT_REPORT_DATA = ((TSEGMENT_REPORT_DATADataTable)(base.Tables["TSEGMENT_REPORT_DATA"]));
            if ((initTable == true)) {
                if ((this.tableTSEGMENT_REPORT_DATA != null)) {
                    this.tableTSEGMENT_REPORT_DATA.InitVars();
                }
            }
            this.tableTSEGMENT_REPORT_MACHINE_DATA = ((TSEGMENT_REPORT_MACHINE_DATADataTable)(base.Tables["TSEGMENT_REPORT_MACHINE_DATA"]));
            if ((initTable == true)) {
                if ((this.tableTSEGMENT_REPORT_MACHINE_DATA != null)) {
                    this.tableTSEGMENT_REPORT_MACHINE_DATA.InitVars();
                }
            }
            this.tableTSEGMENT_REPORT_MACHINE_REGIME = ((TSEGMENT_REPORT_MACHINE_REGIMEDataTable)(base.Tables["TSEGMENT_REPORT_MACHINE_REGIME"]));
            if ((initTable == true)) {
                if ((this.tableTSEGMENT_REPORT_MACHINE_REGIME != null)) {
                    this.tableTSEGMENT_REPORT_MACHINE_REGIME.InitVars();
                }
            }
            this.tableTSEGMENT_REPORT_MACHINE_STATE = ((TSEGMENT_REPORT_MACHINE_STATEDataTable)(base.Tables["TSEGMENT_REPORT_MACHINE_STATE"]));
            if ((initTable == true)) {
                if ((this.tableTSEGMENT_REPORT_MACHINE_STATE != null)) {
                    this.tableTSEGMENT_REPORT_MACHINE_STATE.InitVars();
                }
            }
            this.tableTMACHINE_RECOM = ((TMACHINE_RECOMDataTable)(base.Tables["TMACHINE_RECOM"]));
            if ((initTable == true)) {
                if ((this.tableTMACHINE_RECOM != null)) {
                    this.tableTMACHINE_RECOM.InitVars();
                }
            }
            this.tableTMACHINE_REGIME = ((TMACHINE_REGIMEDataTable)(base.Tables["TMACHINE_REGIME"]));
            if ((initTable == true)) {
                if ((this.tableTMACHINE_REGIME != null)) {
                    this.tableTMACHINE_REGIME.InitVars();
                }
            }
            this.tableTMACHINE_RUNHOURS = ((TMACHINE_RUNHOURSDataTable)(base.Tables["TMACHINE_RUNHOURS"]));
            if ((initTable == true)) {
                if ((this.tableTMACHINE_RUNHOURS != null)) {
                    this.tableTMACHINE_RUNHOURS.InitVars();
                }
            }
            this.tableTMACHINE_STATE = ((TMACHINE_STATEDataTable)(base.Tables["TMACHINE_STATE"]));
            if ((initTable == true)) {
                if ((this.tableTMACHINE_STATE != null)) {
                    this.tableTMACHINE_STATE.InitVars();
                }
            }
            this.relationTSEGMENT_REPORT_DATA_TSEGMENT_REPORT_MACHINE_DATA = this.Relations["TSEGMENT_REPORT_DATA_TSEGMENT_REPORT_MACHINE_DATA"];
            this.relationTMACHINE_RECOM_TSEGMENT_REPORT_MACHINE_DATA = this.Relations["TMACHINE_RECOM_TSEGMENT_REPORT_MACHINE_DATA"];
            this.relationTMACHINE_RUNHOURS_TSEGMENT_REPORT_MACHINE_DATA = this.Relations["TMACHINE_RUNHOURS_TSEGMENT_REPORT_MACHINE_DATA"];
            this.relationFK_TSEGMENT_REPORT_MACHINE_REGIME_TSEGMENT_REPORT_MACHINE_DATA = this.Relations["FK_TSEGMENT_REPORT_MACHINE_REGIME_TSEGMENT_REPORT_MACHINE_DATA"];
            this.relationTMACHINE_REGIME_TSEGMENT_REPORT_MACHINE_REGIME = this.Relations["TMACHINE_REGIME_TSEGMENT_REPORT_MACHINE_REGIME"];
            this.relationFK_TSEGMENT_REPORT_MACHINE_STATE_TSEGMENT_REPORT_MACHINE_DATA = this.Relations["FK_TSEGMENT_REPORT_MACHINE_STATE_TSEGMENT_REPORT_MACHINE_DATA"];
            this.relationTMACHINE_STATE_TSEGMENT_REPORT_MACHINE_STATE = this.Relations["TMACHINE_STATE_TSEGMENT_REPORT_MACHINE_STATE"];
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void InitClass() {
            this.DataSetName = "OldDbReports";
            this.Prefix = "";
            this.Namespace = "http://tempuri.org/OldDbReports.xsd";
            this.EnforceConstraints = true;
            this.SchemaSerializationMode = global::System.Data.SchemaSerializationMode.IncludeSchema;
            this.tableTSEGMENT_REPORT_DATA = new TSEGMENT_REPORT_DATADataTable();
            base.Tables.Add(this.tableTSEGMENT_REPORT_DATA);
            this.tableTSEGMENT_REPORT_MACHINE_DATA = new TSEGMENT_REPORT_MACHINE_DATADataTable();
            base.Tables.Add(this.tableTSEGMENT_REPORT_MACHINE_DATA);
            this.tableTSEGMENT_REPORT_MACHINE_REGIME = new TSEGMENT_REPORT_MACHINE_REGIMEDataTable();
            base.Tables.Add(this.tableTSEGMENT_REPORT_MACHINE_REGIME);
            this.tableTSEGMENT_REPORT_MACHINE_STATE = new TSEGMENT_REPORT_MACHINE_STATEDataTable();
            base.Tables.Add(this.tableTSEGMENT_REPORT_MACHINE_STATE);
            this.tableTMACHINE_RECOM = new TMACHINE_RECOMDataTable();
            base.Tables.Add(this.tableTMACHINE_RECOM);
            this.tableTMACHINE_REGIME = new TMACHINE_REGIMEDataTable();
            base.Tables.Add(this.tableTMACHINE_REGIME);
            this.tableTMACHINE_RUNHOURS = new TMACHINE_RUNHOURSDataTable();
            base.Tables.Add(this.tableTMACHINE_RUNHOURS);
            this.tableTMACHINE_STATE = new TMACHINE_STATEDataTable();
            base.Tables.Add(this.tableTMACHINE_STATE);
            this.relationTSEGMENT_REPORT_DATA_TSEGMENT_REPORT_MACHINE_DATA = new global::System.Data.DataRelation("TSEGMENT_REPORT_DATA_TSEGMENT_REPORT_MACHINE_DATA", new global::System.Data.DataColumn[] {
                        this.tableTSEGMENT_REPORT_DATA.REPORT_DATA_IDColumn}, new global::System.Data.DataColumn[] {
                        this.tableTSEGMENT_REPORT_MACHINE_DATA.REPORT_DATA_IDColumn}, false);
            this.Relations.Add(this.relationTSEGMENT_REPORT_DATA_TSEGMENT_REPORT_MACHINE_DATA);
            this.relationTMACHINE_RECOM_TSEGMENT_REPORT_MACHINE_DATA = new global::System.Data.DataRelation("TMACHINE_RECOM_TSEGMENT_REPORT_MACHINE_DATA", new global::System.Data.DataColumn[] {
                        this.tableTMACHINE_RECOM.RECOM_IDColumn}, new global::System.Data.DataColumn[] {
                        this.tableTSEGMENT_REPORT_MACHINE_DATA.RECOM_IDColumn}, false);
            this.Relations.Add(this.relationTMACHINE_RECOM_TSEGMENT_REPORT_MACHINE_DATA);
            this.relationTMACHINE_RUNHOURS_TSEGMENT_REPORT_MACHINE_DATA = new global::System.Data.DataRelation("TMACHINE_RUNHOURS_TSEGMENT_REPORT_MACHINE_DATA", new global::System.Data.DataColumn[] {
                        this.tableTMACHINE_RUNHOURS.RUNHOURS_IDColumn}, new global::System.Data.DataColumn[] {
                        this.tableTSEGMENT_REPORT_MACHINE_DATA.RUNHOURS_IDColumn}, false);
            this.Relations.Add(this.relationTMACHINE_RUNHOURS_TSEGMENT_REPORT_MACHINE_DATA);
            this.relationFK_TSEGMENT_REPORT_MACHINE_REGIME_TSEGMENT_REPORT_MACHINE_DATA = new global::System.Data.DataRelation("FK_TSEGMENT_REPORT_MACHINE_REGIME_TSEGMENT_REPORT_MACHINE_DATA", new global::System.Data.DataColumn[] {
                        this.tableTSEGMENT_REPORT_MACHINE_DATA.REPORT_DATA_IDColumn, this.tableTSEGMENT_REPORT_MACHINE_DATA.MACHINE_IDColumn}, new global::System.Data.DataColumn[] {
                        this.tableTSEGMENT_REPORT_MACHINE_REGIME.REPORT_DATA_IDColumn, this.tableTSEGMENT_REPORT_MACHINE_REGIME.MACHINE_IDColumn}, false);
            this.Relations.Add(this.relationFK_TSEGMENT_REPORT_MACHINE_REGIME_TSEGMENT_REPORT_MACHINE_DATA);
            this.relationTMACHINE_REGIME_TSEGMENT_REPORT_MACHINE_REGIME = new global::System.Data.DataRelation("TMACHINE_REGIME_TSEGMENT_REPORT_MACHINE_REGIME", new global::System.Data.DataColumn[] {
                        this.tableTMACHINE_REGIME.REGIME_IDColumn}, new global::System.Data.DataColumn[] {
                        this.tableTSEGMENT_REPORT_MACHINE_REGIME.REGIME_IDColumn}, false);
            this.Relations.Add(this.relationTMACHINE_REGIME_TSEGMENT_REPORT_MACHINE_REGIME);
            this.relationFK_TSEGMENT_REPORT_MACHINE_STATE_TSEGMENT_REPORT_MACHINE_DATA = new global::System.Data.DataRelation("FK_TSEGMENT_REPORT_MACHINE_STATE_TSEGMENT_REPORT_MACHINE_DATA", new global::System.Data.DataColumn[] {
                        this.tableTSEGMENT_REPORT_MACHINE_DATA.REPORT_DATA_IDColumn, this.tableTSEGMENT_REPORT_MACHINE_DATA.MACHINE_IDColumn}, new global::System.Data.DataColumn[] {
                        this.tableTSEGMENT_REPORT_MACHINE_STATE.REPORT_DATA_IDColumn, this.tableTSEGMENT_REPORT_MACHINE_STATE.MACHINE_IDColumn}, false);
            this.Relations.Add(this.relationFK_TSEGMENT_REPORT_MACHINE_STATE_TSEGMENT_REPORT_MACHINE_DATA);
            this.relationTMACHINE_STATE_TSEGMENT_REPORT_MACHINE_STATE = new global::System.Data.DataRelation("TMACHINE_STATE_TSEGMENT_REPORT_MACHINE_STATE", new global::System.Data.DataColumn[] {
                        this.tableTMACHINE_STATE.STATE_IDColumn}, new global::System.Data.DataColumn[] {
                        this.tableTSEGMENT_REPORT_MACHINE_STATE.STATE_IDColumn}, false);
            this.Relations.Add(this.relationTMACHINE_STATE_TSEGMENT_REPORT_MACHINE_STATE);
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void SchemaChanged(object sender, global::System.ComponentModel.CollectionChangeEventArgs e) {
            if ((e.Action == global::System.ComponentModel.CollectionChangeAction.Remove)) {
                this.InitVars();
            }
        }
        
        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        [global::System.Serializable()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public partial class TSEGMENT_REPORT_DATADataTable : global::System.Data.DataTable, global::System.Collections.IEnumerable {
            
            private global::System.Data.DataColumn columnREPORT_DATA_ID;
            
            private global::System.Data.DataColumn columnSEGMENT_ID;
            
            private global::System.Data.DataColumn columnDATETIME_FROM;
            
            private global::System.Data.DataColumn columnDATETIME_TO;
            
            private global::System.Data.DataColumn columnDATETIME_UPDATE;
            
            public event TSEGMENT_REPORT_DATARowChangeEventHandler TSEGMENT_REPORT_DATARowChanging;
            
            public event TSEGMENT_REPORT_DATARowChangeEventHandler TSEGMENT_REPORT_DATARowChanged;
            
            public event TSEGMENT_REPORT_DATARowChangeEventHandler TSEGMENT_REPORT_DATARowDeleting;
            
            public event TSEGMENT_REPORT_DATARowChangeEventHandler TSEGMENT_REPORT_DATARowDeleted;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TSEGMENT_REPORT_DATADataTable() {
                this.TableName = "TSEGMENT_REPORT_DATA";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal TSEGMENT_REPORT_DATADataTable(global::System.Data.DataTable table) {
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
            protected TSEGMENT_REPORT_DATADataTable(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) : 
                    base(info, context) {
                this.InitVars();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn REPORT_DATA_IDColumn {
                get {
                    return this.columnREPORT_DATA_ID;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn SEGMENT_IDColumn {
                get {
                    return this.columnSEGMENT_ID;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn DATETIME_FROMColumn {
                get {
                    return this.columnDATETIME_FROM;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn DATETIME_TOColumn {
                get {
                    return this.columnDATETIME_TO;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn DATETIME_UPDATEColumn {
                get {
                    return this.columnDATETIME_UPDATE;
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
            public TSEGMENT_REPORT_DATARow this[int index] {
                get {
                    return ((TSEGMENT_REPORT_DATARow)(this.Rows[index]));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void AddTSEGMENT_REPORT_DATARow(TSEGMENT_REPORT_DATARow row) {
                this.Rows.Add(row);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public virtual global::System.Collections.IEnumerator GetEnumerator() {
                return this.Rows.GetEnumerator();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public override global::System.Data.DataTable Clone() {
                TSEGMENT_REPORT_DATADataTable cln = ((TSEGMENT_REPORT_DATADataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataTable CreateInstance() {
                return new TSEGMENT_REPORT_DATADataTable();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal void InitVars() {
                this.columnREPORT_DATA_ID = base.Columns["REPORT_DATA_ID"];
                this.columnSEGMENT_ID = base.Columns["SEGMENT_ID"];
                this.columnDATETIME_FROM = base.Columns["DATETIME_FROM"];
                this.columnDATETIME_TO = base.Columns["DATETIME_TO"];
                this.columnDATETIME_UPDATE = base.Columns["DATETIME_UPDATE"];
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            private void InitClass() {
                this.columnREPORT_DATA_ID = new global::System.Data.DataColumn("REPORT_DATA_ID", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnREPORT_DATA_ID);
                this.columnSEGMENT_ID = new global::System.Data.DataColumn("SEGMENT_ID", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSEGMENT_ID);
                this.columnDATETIME_FROM = new global::System.Data.DataColumn("DATETIME_FROM", typeof(global::System.DateTime), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDATETIME_FROM);
                this.columnDATETIME_TO = new global::System.Data.DataColumn("DATETIME_TO", typeof(global::System.DateTime), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDATETIME_TO);
                this.columnDATETIME_UPDATE = new global::System.Data.DataColumn("DATETIME_UPDATE", typeof(global::System.DateTime), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDATETIME_UPDATE);
                this.Constraints.Add(new global::System.Data.UniqueConstraint("Constraint1", new global::System.Data.DataColumn[] {
                                this.columnREPORT_DATA_ID}, true));
                this.columnREPORT_DATA_ID.AutoIncrement = true;
                this.columnREPORT_DATA_ID.AllowDBNull = false;
                this.columnREPORT_DATA_ID.ReadOnly = true;
                this.columnREPORT_DATA_ID.Unique = true;
                this.columnSEGMENT_ID.AllowDBNull = false;
                this.columnDATETIME_FROM.AllowDBNull = false;
                this.columnDATETIME_TO.AllowDBNull = false;
                this.columnDATETIME_UPDATE.AllowDBNull = false;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TSEGMENT_REPORT_DATARow NewTSEGMENT_REPORT_DATARow() {
                return ((TSEGMENT_REPORT_DATARow)(this.NewRow()));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new TSEGMENT_REPORT_DATARow(builder);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Type GetRowType() {
                return typeof(TSEGMENT_REPORT_DATARow);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.TSEGMENT_REPORT_DATARowChanged != null)) {
                    this.TSEGMENT_REPORT_DATARowChanged(this, new TSEGMENT_REPORT_DATARowChangeEvent(((TSEGMENT_REPORT_DATARow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.TSEGMENT_REPORT_DATARowChanging != null)) {
                    this.TSEGMENT_REPORT_DATARowChanging(this, new TSEGMENT_REPORT_DATARowChangeEvent(((TSEGMENT_REPORT_DATARow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.TSEGMENT_REPORT_DATARowDeleted != null)) {
                    this.TSEGMENT_REPORT_DATARowDeleted(this, new TSEGMENT_REPORT_DATARowChangeEvent(((TSEGMENT_REPORT_DATARow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.TSEGMENT_REPORT_DATARowDeleting != null)) {
                    this.TSEGMENT_REPORT_DATARowDeleting(this, new TSEGMENT_REPORT_DATARowChangeEvent(((TSEGMENT_REPORT_DATARow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void RemoveTSEGMENT_REPORT_DATARow(TSEGMENT_REPORT_DATARow row) {
                this.Rows.Remove(row);
            }
        }
        
        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        [global::System.Serializable()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public partial class TSEGMENT_REPORT_MACHINE_DATADataTable : global::System.Data.DataTable, global::System.Collections.IEnumerable {
            
            private global::System.Data.DataColumn columnREPORT_DATA_ID;
            
            private global::System.Data.DataColumn columnMACHINE_ID;
            
            private global::System.Data.DataColumn columnALARM;
            
            private global::System.Data.DataColumn columnWARNING;
            
            private global::System.Data.DataColumn columnRUNHOURS_ID;
            
            private global::System.Data.DataColumn columnRECOM_ID;
            
            public event TSEGMENT_REPORT_MACHINE_DATARowChangeEventHandler TSEGMENT_REPORT_MACHINE_DATARowChanging;
            
            public event TSEGMENT_REPORT_MACHINE_DATARowChangeEventHandler TSEGMENT_REPORT_MACHINE_DATARowChanged;
            
            public event TSEGMENT_REPORT_MACHINE_DATARowChangeEventHandler TSEGMENT_REPORT_MACHINE_DATARowDeleting;
            
            public event TSEGMENT_REPORT_MACHINE_DATARowChangeEventHandler TSEGMENT_REPORT_MACHINE_DATARowDeleted;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TSEGMENT_REPORT_MACHINE_DATADataTable() {
                this.TableName = "TSEGMENT_REPORT_MACHINE_DATA";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal TSEGMENT_REPORT_MACHINE_DATADataTable(global::System.Data.DataTable table) {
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
            protected TSEGMENT_REPORT_MACHINE_DATADataTable(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) : 
                    base(info, context) {
                this.InitVars();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn REPORT_DATA_IDColumn {
                get {
                    return this.columnREPORT_DATA_ID;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn MACHINE_IDColumn {
                get {
                    return this.columnMACHINE_ID;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn ALARMColumn {
                get {
                    return this.columnALARM;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn WARNINGColumn {
                get {
                    return this.columnWARNING;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn RUNHOURS_IDColumn {
                get {
                    return this.columnRUNHOURS_ID;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn RECOM_IDColumn {
                get {
                    return this.columnRECOM_ID;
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
            public TSEGMENT_REPORT_MACHINE_DATARow this[int index] {
                get {
                    return ((TSEGMENT_REPORT_MACHINE_DATARow)(this.Rows[index]));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void AddTSEGMENT_REPORT_MACHINE_DATARow(TSEGMENT_REPORT_MACHINE_DATARow row) {
                this.Rows.Add(row);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public virtual global::System.Collections.IEnumerator GetEnumerator() {
                return this.Rows.GetEnumerator();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public override global::System.Data.DataTable Clone() {
                TSEGMENT_REPORT_MACHINE_DATADataTable cln = ((TSEGMENT_REPORT_MACHINE_DATADataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataTable CreateInstance() {
                return new TSEGMENT_REPORT_MACHINE_DATADataTable();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal void InitVars() {
                this.columnREPORT_DATA_ID = base.Columns["REPORT_DATA_ID"];
                this.columnMACHINE_ID = base.Columns["MACHINE_ID"];
                this.columnALARM = base.Columns["ALARM"];
                this.columnWARNING = base.Columns["WARNING"];
                this.columnRUNHOURS_ID = base.Columns["RUNHOURS_ID"];
                this.columnRECOM_ID = base.Columns["RECOM_ID"];
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            private void InitClass() {
                this.columnREPORT_DATA_ID = new global::System.Data.DataColumn("REPORT_DATA_ID", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnREPORT_DATA_ID);
                this.columnMACHINE_ID = new global::System.Data.DataColumn("MACHINE_ID", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnMACHINE_ID);
                this.columnALARM = new global::System.Data.DataColumn("ALARM", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnALARM);
                this.columnWARNING = new global::System.Data.DataColumn("WARNING", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnWARNING);
                this.columnRUNHOURS_ID = new global::System.Data.DataColumn("RUNHOURS_ID", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnRUNHOURS_ID);
                this.columnRECOM_ID = new global::System.Data.DataColumn("RECOM_ID", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnRECOM_ID);
                this.columnREPORT_DATA_ID.AllowDBNull = false;
                this.columnMACHINE_ID.AllowDBNull = false;
                this.columnALARM.AllowDBNull = false;
                this.columnWARNING.AllowDBNull = false;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TSEGMENT_REPORT_MACHINE_DATARow NewTSEGMENT_REPORT_MACHINE_DATARow() {
                return ((TSEGMENT_REPORT_MACHINE_DATARow)(this.NewRow()));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new TSEGMENT_REPORT_MACHINE_DATARow(builder);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Type GetRowType() {
                return typeof(TSEGMENT_REPORT_MACHINE_DATARow);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.TSEGMENT_REPORT_MACHINE_DATARowChanged != null)) {
                    this.TSEGMENT_REPORT_MACHINE_DATARowChanged(this, new TSEGMENT_REPORT_MACHINE_DATARowChangeEvent(((TSEGMENT_REPORT_MACHINE_DATARow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.TSEGMENT_REPORT_MACHINE_DATARowChanging != null)) {
                    this.TSEGMENT_REPORT_MACHINE_DATARowChanging(this, new TSEGMENT_REPORT_MACHINE_DATARowChangeEvent(((TSEGMENT_REPORT_MACHINE_DATARow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.TSEGMENT_REPORT_MACHINE_DATARowDeleted != null)) {
                    this.TSEGMENT_REPORT_MACHINE_DATARowDeleted(this, new TSEGMENT_REPORT_MACHINE_DATARowChangeEvent(((TSEGMENT_REPORT_MACHINE_DATARow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.TSEGMENT_REPORT_MACHINE_DATARowDeleting != null)) {
                    this.TSEGMENT_REPORT_MACHINE_DATARowDeleting(this, new TSEGMENT_REPORT_MACHINE_DATARowChangeEvent(((TSEGMENT_REPORT_MACHINE_DATARow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void RemoveTSEGMENT_REPORT_MACHINE_DATARow(TSEGMENT_REPORT_MACHINE_DATARow row) {
                this.Rows.Remove(row);
            }
        }
        
        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        [global::System.Serializable()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public partial class TSEGMENT_REPORT_MACHINE_REGIMEDataTable : global::System.Data.DataTable, global::System.Collections.IEnumerable {
            
            private global::System.Data.DataColumn columnREPORT_DATA_ID;
            
            private global::System.Data.DataColumn columnMACHINE_ID;
            
            private global::System.Data.DataColumn columnREGIME_ID;
            
            public event TSEGMENT_REPORT_MACHINE_REGIMERowChangeEventHandler TSEGMENT_REPORT_MACHINE_REGIMERowChanging;
            
            public event TSEGMENT_REPORT_MACHINE_REGIMERowChangeEventHandler TSEGMENT_REPORT_MACHINE_REGIMERowChanged;
            
            public event TSEGMENT_REPORT_MACHINE_REGIMERowChangeEventHandler TSEGMENT_REPORT_MACHINE_REGIMERowDeleting;
            
            public event TSEGMENT_REPORT_MACHINE_REGIMERowChangeEventHandler TSEGMENT_REPORT_MACHINE_REGIMERowDeleted;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TSEGMENT_REPORT_MACHINE_REGIMEDataTable() {
                this.TableName = "TSEGMENT_REPORT_MACHINE_REGIME";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal TSEGMENT_REPORT_MACHINE_REGIMEDataTable(global::System.Data.DataTable table) {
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
            protected TSEGMENT_REPORT_MACHINE_REGIMEDataTable(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) : 
                    base(info, context) {
                this.InitVars();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn REPORT_DATA_IDColumn {
                get {
                    return this.columnREPORT_DATA_ID;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn MACHINE_IDColumn {
                get {
                    return this.columnMACHINE_ID;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn REGIME_IDColumn {
                get {
                    return this.columnREGIME_ID;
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
            public TSEGMENT_REPORT_MACHINE_REGIMERow this[int index] {
                get {
                    return ((TSEGMENT_REPORT_MACHINE_REGIMERow)(this.Rows[index]));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void AddTSEGMENT_REPORT_MACHINE_REGIMERow(TSEGMENT_REPORT_MACHINE_REGIMERow row) {
                this.Rows.Add(row);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public virtual global::System.Collections.IEnumerator GetEnumerator() {
                return this.Rows.GetEnumerator();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public override global::System.Data.DataTable Clone() {
                TSEGMENT_REPORT_MACHINE_REGIMEDataTable cln = ((TSEGMENT_REPORT_MACHINE_REGIMEDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataTable CreateInstance() {
                return new TSEGMENT_REPORT_MACHINE_REGIMEDataTable();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal void InitVars() {
                this.columnREPORT_DATA_ID = base.Columns["REPORT_DATA_ID"];
                this.columnMACHINE_ID = base.Columns["MACHINE_ID"];
                this.columnREGIME_ID = base.Columns["REGIME_ID"];
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            private void InitClass() {
                this.columnREPORT_DATA_ID = new global::System.Data.DataColumn("REPORT_DATA_ID", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnREPORT_DATA_ID);
                this.columnMACHINE_ID = new global::System.Data.DataColumn("MACHINE_ID", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnMACHINE_ID);
                this.columnREGIME_ID = new global::System.Data.DataColumn("REGIME_ID", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnREGIME_ID);
                this.columnREPORT_DATA_ID.AllowDBNull = false;
                this.columnMACHINE_ID.AllowDBNull = false;
                this.columnREGIME_ID.AllowDBNull = false;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TSEGMENT_REPORT_MACHINE_REGIMERow NewTSEGMENT_REPORT_MACHINE_REGIMERow() {
                return ((TSEGMENT_REPORT_MACHINE_REGIMERow)(this.NewRow()));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new TSEGMENT_REPORT_MACHINE_REGIMERow(builder);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Type GetRowType() {
                return typeof(TSEGMENT_REPORT_MACHINE_REGIMERow);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.TSEGMENT_REPORT_MACHINE_REGIMERowChanged != null)) {
                    this.TSEGMENT_REPORT_MACHINE_REGIMERowChanged(this, new TSEGMENT_REPORT_MACHINE_REGIMERowChangeEvent(((TSEGMENT_REPORT_MACHINE_REGIMERow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.TSEGMENT_REPORT_MACHINE_REGIMERowChanging != null)) {
                    this.TSEGMENT_REPORT_MACHINE_REGIMERowChanging(this, new TSEGMENT_REPORT_MACHINE_REGIMERowChangeEvent(((TSEGMENT_REPORT_MACHINE_REGIMERow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.TSEGMENT_REPORT_MACHINE_REGIMERowDeleted != null)) {
                    this.TSEGMENT_REPORT_MACHINE_REGIMERowDeleted(this, new TSEGMENT_REPORT_MACHINE_REGIMERowChangeEvent(((TSEGMENT_REPORT_MACHINE_REGIMERow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.TSEGMENT_REPORT_MACHINE_REGIMERowDeleting != null)) {
                    this.TSEGMENT_REPORT_MACHINE_REGIMERowDeleting(this, new TSEGMENT_REPORT_MACHINE_REGIMERowChangeEvent(((TSEGMENT_REPORT_MACHINE_REGIMERow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void RemoveTSEGMENT_REPORT_MACHINE_REGIMERow(TSEGMENT_REPORT_MACHINE_REGIMERow row) {
                this.Rows.Remove(row);
            }
        }
        
        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        [global::System.Serializable()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public partial class TSEGMENT_REPORT_MACHINE_STATEDataTable : global::System.Data.DataTable, global::System.Collections.IEnumerable {
            
            private global::System.Data.DataColumn columnREPORT_DATA_ID;
            
            private global::System.Data.DataColumn columnMACHINE_ID;
            
            private global::System.Data.DataColumn columnSTATE_ID;
            
            public event TSEGMENT_REPORT_MACHINE_STATERowChangeEventHandler TSEGMENT_REPORT_MACHINE_STATERowChanging;
            
            public event TSEGMENT_REPORT_MACHINE_STATERowChangeEventHandler TSEGMENT_REPORT_MACHINE_STATERowChanged;
            
            public event TSEGMENT_REPORT_MACHINE_STATERowChangeEventHandler TSEGMENT_REPORT_MACHINE_STATERowDeleting;
            
            public event TSEGMENT_REPORT_MACHINE_STATERowChangeEventHandler TSEGMENT_REPORT_MACHINE_STATERowDeleted;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TSEGMENT_REPORT_MACHINE_STATEDataTable() {
                this.TableName = "TSEGMENT_REPORT_MACHINE_STATE";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal TSEGMENT_REPORT_MACHINE_STATEDataTable(global::System.Data.DataTable table) {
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
            protected TSEGMENT_REPORT_MACHINE_STATEDataTable(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) : 
                    base(info, context) {
                this.InitVars();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn REPORT_DATA_IDColumn {
                get {
                    return this.columnREPORT_DATA_ID;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn MACHINE_IDColumn {
                get {
                    return this.columnMACHINE_ID;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn STATE_IDColumn {
                get {
                    return this.columnSTATE_ID;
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
            public TSEGMENT_REPORT_MACHINE_STATERow this[int index] {
                get {
                    return ((TSEGMENT_REPORT_MACHINE_STATERow)(this.Rows[index]));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void AddTSEGMENT_REPORT_MACHINE_STATERow(TSEGMENT_REPORT_MACHINE_STATERow row) {
                this.Rows.Add(row);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public virtual global::System.Collections.IEnumerator GetEnumerator() {
                return this.Rows.GetEnumerator();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public override global::System.Data.DataTable Clone() {
                TSEGMENT_REPORT_MACHINE_STATEDataTable cln = ((TSEGMENT_REPORT_MACHINE_STATEDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataTable CreateInstance() {
                return new TSEGMENT_REPORT_MACHINE_STATEDataTable();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal void InitVars() {
                this.columnREPORT_DATA_ID = base.Columns["REPORT_DATA_ID"];
                this.columnMACHINE_ID = base.Columns["MACHINE_ID"];
                this.columnSTATE_ID = base.Columns["STATE_ID"];
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            private void InitClass() {
                this.columnREPORT_DATA_ID = new global::System.Data.DataColumn("REPORT_DATA_ID", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnREPORT_DATA_ID);
                this.columnMACHINE_ID = new global::System.Data.DataColumn("MACHINE_ID", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnMACHINE_ID);
                this.columnSTATE_ID = new global::System.Data.DataColumn("STATE_ID", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSTATE_ID);
                this.columnREPORT_DATA_ID.AllowDBNull = false;
                this.columnMACHINE_ID.AllowDBNull = false;
                this.columnSTATE_ID.AllowDBNull = false;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TSEGMENT_REPORT_MACHINE_STATERow NewTSEGMENT_REPORT_MACHINE_STATERow() {
                return ((TSEGMENT_REPORT_MACHINE_STATERow)(this.NewRow()));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new TSEGMENT_REPORT_MACHINE_STATERow(builder);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Type GetRowType() {
                return typeof(TSEGMENT_REPORT_MACHINE_STATERow);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.TSEGMENT_REPORT_MACHINE_STATERowChanged != null)) {
                    this.TSEGMENT_REPORT_MACHINE_STATERowChanged(this, new TSEGMENT_REPORT_MACHINE_STATERowChangeEvent(((TSEGMENT_REPORT_MACHINE_STATERow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.TSEGMENT_REPORT_MACHINE_STATERowChanging != null)) {
                    this.TSEGMENT_REPORT_MACHINE_STATERowChanging(this, new TSEGMENT_REPORT_MACHINE_STATERowChangeEvent(((TSEGMENT_REPORT_MACHINE_STATERow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.TSEGMENT_REPORT_MACHINE_STATERowDeleted != null)) {
                    this.TSEGMENT_REPORT_MACHINE_STATERowDeleted(this, new TSEGMENT_REPORT_MACHINE_STATERowChangeEvent(((TSEGMENT_REPORT_MACHINE_STATERow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.TSEGMENT_REPORT_MACHINE_STATERowDeleting != null)) {
                    this.TSEGMENT_REPORT_MACHINE_STATERowDeleting(this, new TSEGMENT_REPORT_MACHINE_STATERowChangeEvent(((TSEGMENT_REPORT_MACHINE_STATERow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void RemoveTSEGMENT_REPORT_MACHINE_STATERow(TSEGMENT_REPORT_MACHINE_STATERow row) {
                this.Rows.Remove(row);
            }
        }
        
        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        [global::System.Serializable()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public partial class TMACHINE_RECOMDataTable : global::System.Data.DataTable, global::System.Collections.IEnumerable {
            
            private global::System.Data.DataColumn columnRECOM_ID;
            
            private global::System.Data.DataColumn columnAGENT_ID;
            
            private global::System.Data.DataColumn columnMACHINE_ID;
            
            private global::System.Data.DataColumn columnDATETIME_RECOM;
            
            private global::System.Data.DataColumn columnENUM_ID;
            
            private global::System.Data.DataColumn columnENUM_GROUP_ID;
            
            private global::System.Data.DataColumn columnVALIDITY;
            
            private global::System.Data.DataColumn columnCOMMENTS;
            
            private global::System.Data.DataColumn columnPRIORITY_ENUM_ID;
            
            private global::System.Data.DataColumn columnPRIORITY_ENUM_GROUP_ID;
            
            public event TMACHINE_RECOMRowChangeEventHandler TMACHINE_RECOMRowChanging;
            
            public event TMACHINE_RECOMRowChangeEventHandler TMACHINE_RECOMRowChanged;
            
            public event TMACHINE_RECOMRowChangeEventHandler TMACHINE_RECOMRowDeleting;
            
            public event TMACHINE_RECOMRowChangeEventHandler TMACHINE_RECOMRowDeleted;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TMACHINE_RECOMDataTable() {
                this.TableName = "TMACHINE_RECOM";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal TMACHINE_RECOMDataTable(global::System.Data.DataTable table) {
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
            protected TMACHINE_RECOMDataTable(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) : 
                    base(info, context) {
                this.InitVars();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn RECOM_IDColumn {
                get {
                    return this.columnRECOM_ID;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn AGENT_IDColumn {
                get {
                    return this.columnAGENT_ID;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn MACHINE_IDColumn {
                get {
                    return this.columnMACHINE_ID;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn DATETIME_RECOMColumn {
                get {
                    return this.columnDATETIME_RECOM;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn ENUM_IDColumn {
                get {
                    return this.columnENUM_ID;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn ENUM_GROUP_IDColumn {
                get {
                    return this.columnENUM_GROUP_ID;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn VALIDITYColumn {
                get {
                    return this.columnVALIDITY;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn COMMENTSColumn {
                get {
                    return this.columnCOMMENTS;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn PRIORITY_ENUM_IDColumn {
                get {
                    return this.columnPRIORITY_ENUM_ID;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn PRIORITY_ENUM_GROUP_IDColumn {
                get {
                    return this.columnPRIORITY_ENUM_GROUP_ID;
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
            public TMACHINE_RECOMRow this[int index] {
                get {
                    return ((TMACHINE_RECOMRow)(this.Rows[index]));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void AddTMACHINE_RECOMRow(TMACHINE_RECOMRow row) {
                this.Rows.Add(row);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public virtual global::System.Collections.IEnumerator GetEnumerator() {
                return this.Rows.GetEnumerator();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public override global::System.Data.DataTable Clone() {
                TMACHINE_RECOMDataTable cln = ((TMACHINE_RECOMDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataTable CreateInstance() {
                return new TMACHINE_RECOMDataTable();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal void InitVars() {
                this.columnRECOM_ID = base.Columns["RECOM_ID"];
                this.columnAGENT_ID = base.Columns["AGENT_ID"];
                this.columnMACHINE_ID = base.Columns["MACHINE_ID"];
                this.columnDATETIME_RECOM = base.Columns["DATETIME_RECOM"];
                this.columnENUM_ID = base.Columns["ENUM_ID"];
                this.columnENUM_GROUP_ID = base.Columns["ENUM_GROUP_ID"];
                this.columnVALIDITY = base.Columns["VALIDITY"];
                this.columnCOMMENTS = base.Columns["COMMENTS"];
                this.columnPRIORITY_ENUM_ID = base.Columns["PRIORITY_ENUM_ID"];
                this.columnPRIORITY_ENUM_GROUP_ID = base.Columns["PRIORITY_ENUM_GROUP_ID"];
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            private void InitClass() {
                this.columnRECOM_ID = new global::System.Data.DataColumn("RECOM_ID", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnRECOM_ID);
                this.columnAGENT_ID = new global::System.Data.DataColumn("AGENT_ID", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnAGENT_ID);
                this.columnMACHINE_ID = new global::System.Data.DataColumn("MACHINE_ID", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnMACHINE_ID);
                this.columnDATETIME_RECOM = new global::System.Data.DataColumn("DATETIME_RECOM", typeof(global::System.DateTime), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDATETIME_RECOM);
                this.columnENUM_ID = new global::System.Data.DataColumn("ENUM_ID", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnENUM_ID);
                this.columnENUM_GROUP_ID = new global::System.Data.DataColumn("ENUM_GROUP_ID", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnENUM_GROUP_ID);
                this.columnVALIDITY = new global::System.Data.DataColumn("VALIDITY", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnVALIDITY);
                this.columnCOMMENTS = new global::System.Data.DataColumn("COMMENTS", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCOMMENTS);
                this.columnPRIORITY_ENUM_ID = new global::System.Data.DataColumn("PRIORITY_ENUM_ID", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnPRIORITY_ENUM_ID);
                this.columnPRIORITY_ENUM_GROUP_ID = new global::System.Data.DataColumn("PRIORITY_ENUM_GROUP_ID", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnPRIORITY_ENUM_GROUP_ID);
                this.Constraints.Add(new global::System.Data.UniqueConstraint("Constraint1", new global::System.Data.DataColumn[] {
                                this.columnRECOM_ID}, true));
                this.columnRECOM_ID.AutoIncrement = true;
                this.columnRECOM_ID.AllowDBNull = false;
                this.columnRECOM_ID.ReadOnly = true;
                this.columnRECOM_ID.Unique = true;
                this.columnAGENT_ID.AllowDBNull = false;
                this.columnMACHINE_ID.AllowDBNull = false;
                this.columnDATETIME_RECOM.AllowDBNull = false;
                this.columnENUM_ID.AllowDBNull = false;
                this.columnENUM_GROUP_ID.AllowDBNull = false;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TMACHINE_RECOMRow NewTMACHINE_RECOMRow() {
                return ((TMACHINE_RECOMRow)(this.NewRow()));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new TMACHINE_RECOMRow(builder);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Type GetRowType() {
                return typeof(TMACHINE_RECOMRow);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.TMACHINE_RECOMRowChanged != null)) {
                    this.TMACHINE_RECOMRowChanged(this, new TMACHINE_RECOMRowChangeEvent(((TMACHINE_RECOMRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.TMACHINE_RECOMRowChanging != null)) {
                    this.TMACHINE_RECOMRowChanging(this, new TMACHINE_RECOMRowChangeEvent(((TMACHINE_RECOMRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.TMACHINE_RECOMRowDeleted != null)) {
                    this.TMACHINE_RECOMRowDeleted(this, new TMACHINE_RECOMRowChangeEvent(((TMACHINE_RECOMRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.TMACHINE_RECOMRowDeleting != null)) {
                    this.TMACHINE_RECOMRowDeleting(this, new TMACHINE_RECOMRowChangeEvent(((TMACHINE_RECOMRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void RemoveTMACHINE_RECOMRow(TMACHINE_RECOMRow row) {
                this.Rows.Remove(row);
            }
        }
        
        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        [global::System.Serializable()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public partial class TMACHINE_REGIMEDataTable : global::System.Data.DataTable, global::System.Collections.IEnumerable {
            
            private global::System.Data.DataColumn columnREGIME_ID;
            
            private global::System.Data.DataColumn columnAGENT_ID;
            
            private global::System.Data.DataColumn columnMACHINE_ID;
            
            private global::System.Data.DataColumn columnDATETIME_REGIME;
            
            private global::System.Data.DataColumn columnENUM_ID;
            
            private global::System.Data.DataColumn columnENUM_GROUP_ID;
            
            public event TMACHINE_REGIMERowChangeEventHandler TMACHINE_REGIMERowChanging;
            
            public event TMACHINE_REGIMERowChangeEventHandler TMACHINE_REGIMERowChanged;
            
            public event TMACHINE_REGIMERowChangeEventHandler TMACHINE_REGIMERowDeleting;
            
            public event TMACHINE_REGIMERowChangeEventHandler TMACHINE_REGIMERowDeleted;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TMACHINE_REGIMEDataTable() {
                this.TableName = "TMACHINE_REGIME";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal TMACHINE_REGIMEDataTable(global::System.Data.DataTable table) {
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
            protected TMACHINE_REGIMEDataTable(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) : 
                    base(info, context) {
                this.InitVars();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn REGIME_IDColumn {
                get {
                    return this.columnREGIME_ID;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn AGENT_IDColumn {
                get {
                    return this.columnAGENT_ID;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn MACHINE_IDColumn {
                get {
                    return this.columnMACHINE_ID;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn DATETIME_REGIMEColumn {
                get {
                    return this.columnDATETIME_REGIME;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn ENUM_IDColumn {
                get {
                    return this.columnENUM_ID;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn ENUM_GROUP_IDColumn {
                get {
                    return this.columnENUM_GROUP_ID;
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
            public TMACHINE_REGIMERow this[int index] {
                get {
                    return ((TMACHINE_REGIMERow)(this.Rows[index]));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void AddTMACHINE_REGIMERow(TMACHINE_REGIMERow row) {
                this.Rows.Add(row);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public virtual global::System.Collections.IEnumerator GetEnumerator() {
                return this.Rows.GetEnumerator();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public override global::System.Data.DataTable Clone() {
                TMACHINE_REGIMEDataTable cln = ((TMACHINE_REGIMEDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataTable CreateInstance() {
                return new TMACHINE_REGIMEDataTable();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal void InitVars() {
                this.columnREGIME_ID = base.Columns["REGIME_ID"];
                this.columnAGENT_ID = base.Columns["AGENT_ID"];
                this.columnMACHINE_ID = base.Columns["MACHINE_ID"];
                this.columnDATETIME_REGIME = base.Columns["DATETIME_REGIME"];
                this.columnENUM_ID = base.Columns["ENUM_ID"];
                this.columnENUM_GROUP_ID = base.Columns["ENUM_GROUP_ID"];
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            private void InitClass() {
                this.columnREGIME_ID = new global::System.Data.DataColumn("REGIME_ID", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnREGIME_ID);
                this.columnAGENT_ID = new global::System.Data.DataColumn("AGENT_ID", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnAGENT_ID);
                this.columnMACHINE_ID = new global::System.Data.DataColumn("MACHINE_ID", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnMACHINE_ID);
                this.columnDATETIME_REGIME = new global::System.Data.DataColumn("DATETIME_REGIME", typeof(global::System.DateTime), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDATETIME_REGIME);
                this.columnENUM_ID = new global::System.Data.DataColumn("ENUM_ID", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnENUM_ID);
                this.columnENUM_GROUP_ID = new global::System.Data.DataColumn("ENUM_GROUP_ID", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnENUM_GROUP_ID);
                this.Constraints.Add(new global::System.Data.UniqueConstraint("Constraint1", new global::System.Data.DataColumn[] {
                                this.columnREGIME_ID}, true));
                this.columnREGIME_ID.AutoIncrement = true;
                this.columnREGIME_ID.AllowDBNull = false;
                this.columnREGIME_ID.ReadOnly = true;
                this.columnREGIME_ID.Unique = true;
                this.columnAGENT_ID.AllowDBNull = false;
                this.columnMACHINE_ID.AllowDBNull = false;
                this.columnDATETIME_REGIME.AllowDBNull = false;
                this.columnENUM_ID.AllowDBNull = false;
                this.columnENUM_GROUP_ID.AllowDBNull = false;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TMACHINE_REGIMERow NewTMACHINE_REGIMERow() {
                return ((TMACHINE_REGIMERow)(this.NewRow()));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new TMACHINE_REGIMERow(builder);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Type GetRowType() {
                return typeof(TMACHINE_REGIMERow);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.TMACHINE_REGIMERowChanged != null)) {
                    this.TMACHINE_REGIMERowChanged(this, new TMACHINE_REGIMERowChangeEvent(((TMACHINE_REGIMERow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.TMACHINE_REGIMERowChanging != null)) {
                    this.TMACHINE_REGIMERowChanging(this, new TMACHINE_REGIMERowChangeEvent(((TMACHINE_REGIMERow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.TMACHINE_REGIMERowDeleted != null)) {
                    this.TMACHINE_REGIMERowDeleted(this, new TMACHINE_REGIMERowChangeEvent(((TMACHINE_REGIMERow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.TMACHINE_REGIMERowDeleting != null)) {
                    this.TMACHINE_REGIMERowDeleting(this, new TMACHINE_REGIMERowChangeEvent(((TMACHINE_REGIMERow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void RemoveTMACHINE_REGIMERow(TMACHINE_REGIMERow row) {
                this.Rows.Remove(row);
            }
        }
        
        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        [global::System.Serializable()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public partial class TMACHINE_RUNHOURSDataTable : global::System.Data.DataTable, global::System.Collections.IEnumerable {
            
            private global::System.Data.DataColumn columnRUNHOURS_ID;
            
            private global::System.Data.DataColumn columnAGENT_ID;
            
            private global::System.Data.DataColumn columnMACHINE_ID;
            
            private global::System.Data.DataColumn columnDATETIME_RUNHOURS;
            
            private global::System.Data.DataColumn columnRUN_HOURS;
            
            public event TMACHINE_RUNHOURSRowChangeEventHandler TMACHINE_RUNHOURSRowChanging;
            
            public event TMACHINE_RUNHOURSRowChangeEventHandler TMACHINE_RUNHOURSRowChanged;
            
            public event TMACHINE_RUNHOURSRowChangeEventHandler TMACHINE_RUNHOURSRowDeleting;
            
            public event TMACHINE_RUNHOURSRowChangeEventHandler TMACHINE_RUNHOURSRowDeleted;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TMACHINE_RUNHOURSDataTable() {
                this.TableName = "TMACHINE_RUNHOURS";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal TMACHINE_RUNHOURSDataTable(global::System.Data.DataTable table) {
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
            protected TMACHINE_RUNHOURSDataTable(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) : 
                    base(info, context) {
                this.InitVars();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn RUNHOURS_IDColumn {
                get {
                    return this.columnRUNHOURS_ID;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn AGENT_IDColumn {
                get {
                    return this.columnAGENT_ID;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn MACHINE_IDColumn {
                get {
                    return this.columnMACHINE_ID;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn DATETIME_RUNHOURSColumn {
                get {
                    return this.columnDATETIME_RUNHOURS;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn RUN_HOURSColumn {
                get {
                    return this.columnRUN_HOURS;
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
            public TMACHINE_RUNHOURSRow this[int index] {
                get {
                    return ((TMACHINE_RUNHOURSRow)(this.Rows[index]));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void AddTMACHINE_RUNHOURSRow(TMACHINE_RUNHOURSRow row) {
                this.Rows.Add(row);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public virtual global::System.Collections.IEnumerator GetEnumerator() {
                return this.Rows.GetEnumerator();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public override global::System.Data.DataTable Clone() {
                TMACHINE_RUNHOURSDataTable cln = ((TMACHINE_RUNHOURSDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataTable CreateInstance() {
                return new TMACHINE_RUNHOURSDataTable();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal void InitVars() {
                this.columnRUNHOURS_ID = base.Columns["RUNHOURS_ID"];
                this.columnAGENT_ID = base.Columns["AGENT_ID"];
                this.columnMACHINE_ID = base.Columns["MACHINE_ID"];
                this.columnDATETIME_RUNHOURS = base.Columns["DATETIME_RUNHOURS"];
                this.columnRUN_HOURS = base.Columns["RUN_HOURS"];
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            private void InitClass() {
                this.columnRUNHOURS_ID = new global::System.Data.DataColumn("RUNHOURS_ID", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnRUNHOURS_ID);
                this.columnAGENT_ID = new global::System.Data.DataColumn("AGENT_ID", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnAGENT_ID);
                this.columnMACHINE_ID = new global::System.Data.DataColumn("MACHINE_ID", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnMACHINE_ID);
                this.columnDATETIME_RUNHOURS = new global::System.Data.DataColumn("DATETIME_RUNHOURS", typeof(global::System.DateTime), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDATETIME_RUNHOURS);
                this.columnRUN_HOURS = new global::System.Data.DataColumn("RUN_HOURS", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnRUN_HOURS);
                this.Constraints.Add(new global::System.Data.UniqueConstraint("Constraint1", new global::System.Data.DataColumn[] {
                                this.columnRUNHOURS_ID}, true));
                this.columnRUNHOURS_ID.AutoIncrement = true;
                this.columnRUNHOURS_ID.AllowDBNull = false;
                this.columnRUNHOURS_ID.ReadOnly = true;
                this.columnRUNHOURS_ID.Unique = true;
                this.columnAGENT_ID.AllowDBNull = false;
                this.columnMACHINE_ID.AllowDBNull = false;
                this.columnDATETIME_RUNHOURS.AllowDBNull = false;
                this.columnRUN_HOURS.AllowDBNull = false;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TMACHINE_RUNHOURSRow NewTMACHINE_RUNHOURSRow() {
                return ((TMACHINE_RUNHOURSRow)(this.NewRow()));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new TMACHINE_RUNHOURSRow(builder);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Type GetRowType() {
                return typeof(TMACHINE_RUNHOURSRow);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.TMACHINE_RUNHOURSRowChanged != null)) {
                    this.TMACHINE_RUNHOURSRowChanged(this, new TMACHINE_RUNHOURSRowChangeEvent(((TMACHINE_RUNHOURSRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.TMACHINE_RUNHOURSRowChanging != null)) {
                    this.TMACHINE_RUNHOURSRowChanging(this, new TMACHINE_RUNHOURSRowChangeEvent(((TMACHINE_RUNHOURSRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.TMACHINE_RUNHOURSRowDeleted != null)) {
                    this.TMACHINE_RUNHOURSRowDeleted(this, new TMACHINE_RUNHOURSRowChangeEvent(((TMACHINE_RUNHOURSRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.TMACHINE_RUNHOURSRowDeleting != null)) {
                    this.TMACHINE_RUNHOURSRowDeleting(this, new TMACHINE_RUNHOURSRowChangeEvent(((TMACHINE_RUNHOURSRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void RemoveTMACHINE_RUNHOURSRow(TMACHINE_RUNHOURSRow row) {
                this.Rows.Remove(row);
            }
        }
        
        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        [global::System.Serializable()]
        [global::System.Xml.Serialization.XmlSchemaProviderAttribute("GetTypedTableSchema")]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public partial class TMACHINE_STATEDataTable : global::System.Data.DataTable, global::System.Collections.IEnumerable {
            
            private global::System.Data.DataColumn columnSTATE_ID;
            
            private global::System.Data.DataColumn columnAGENT_ID;
            
            private global::System.Data.DataColumn columnMACHINE_ID;
            
            private global::System.Data.DataColumn columnDATETIME_STATE;
            
            private global::System.Data.DataColumn columnENUM_ID;
            
            private global::System.Data.DataColumn columnENUM_GROUP_ID;
            
            private global::System.Data.DataColumn columnVALIDITY;
            
            private global::System.Data.DataColumn columnCOMMENTS;
            
            private global::System.Data.DataColumn columnLIFE_LIMIT;
            
            private global::System.Data.DataColumn columnABS_SPEED_UT_ID;
            
            private global::System.Data.DataColumn columnABS_SPEED;
            
            private global::System.Data.DataColumn columnREL_SPEED_IT_ID;
            
            private global::System.Data.DataColumn columnREL_SPEED;
            
            public event TMACHINE_STATERowChangeEventHandler TMACHINE_STATERowChanging;
            
            public event TMACHINE_STATERowChangeEventHandler TMACHINE_STATERowChanged;
            
            public event TMACHINE_STATERowChangeEventHandler TMACHINE_STATERowDeleting;
            
            public event TMACHINE_STATERowChangeEventHandler TMACHINE_STATERowDeleted;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TMACHINE_STATEDataTable() {
                this.TableName = "TMACHINE_STATE";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal TMACHINE_STATEDataTable(global::System.Data.DataTable table) {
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
            protected TMACHINE_STATEDataTable(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) : 
                    base(info, context) {
                this.InitVars();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn STATE_IDColumn {
                get {
                    return this.columnSTATE_ID;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn AGENT_IDColumn {
                get {
                    return this.columnAGENT_ID;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn MACHINE_IDColumn {
                get {
                    return this.columnMACHINE_ID;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn DATETIME_STATEColumn {
                get {
                    return this.columnDATETIME_STATE;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn ENUM_IDColumn {
                get {
                    return this.columnENUM_ID;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn ENUM_GROUP_IDColumn {
                get {
                    return this.columnENUM_GROUP_ID;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn VALIDITYColumn {
                get {
                    return this.columnVALIDITY;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn COMMENTSColumn {
                get {
                    return this.columnCOMMENTS;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn LIFE_LIMITColumn {
                get {
                    return this.columnLIFE_LIMIT;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn ABS_SPEED_UT_IDColumn {
                get {
                    return this.columnABS_SPEED_UT_ID;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn ABS_SPEEDColumn {
                get {
                    return this.columnABS_SPEED;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn REL_SPEED_IT_IDColumn {
                get {
                    return this.columnREL_SPEED_IT_ID;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn REL_SPEEDColumn {
                get {
                    return this.columnREL_SPEED;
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
            public TMACHINE_STATERow this[int index] {
                get {
                    return ((TMACHINE_STATERow)(this.Rows[index]));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void AddTMACHINE_STATERow(TMACHINE_STATERow row) {
                this.Rows.Add(row);
            }
        }
    }
}

#pragma warning restore 1591
