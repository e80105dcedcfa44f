#pragma warning disable 1591

namespace Zenledor.VDEOldDatabaseImport {
    
    
    /// <summary>
    ///Represents a strongly typed in-memory cache of data.
    ///</summary>
    [global::System.Serializable()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    [global::System.ComponentModel.ToolboxItem(true)]
    [global::System.Xml.Serialization.XmlRootAttribute("OldDbData")]
    [global::System.ComponentModel.Design.HelpKeywordAttribute("vs.data.DataSet")]
    public partial class OldDbData : global::System.Data.DataSet {
        
        private TMACHINE_EVENTSDataTable tableTMACHINE_EVENTS;
        
        private TMACHINE_EVENT_LINKSDataTable tableTMACHINE_EVENT_LINKS;
        
        private TMACHINE_EV_PARAM_REG_LINKSDataTable tableTMACHINE_EV_PARAM_REG_LINKS;
        
        private TMACHINE_POINT_EVENT_LINKSDataTable tableTMACHINE_POINT_EVENT_LINKS;
        
        private TPARAM_REGION_VALUESDataTable tableTPARAM_REGION_VALUES;
        
        private TPARAM_VALUESDataTable tableTPARAM_VALUES;
        
        private TPOINT_EVENTSDataTable tableTPOINT_EVENTS;
        
        private TPOINT_EVENT_LINKSDataTable tableTPOINT_EVENT_LINKS;
        
        private TSPECTRUM_DATADataTable tableTSPECTRUM_DATA;
        
        private TSPECTRUM_VALUESDataTable tableTSPECTRUM_VALUES;
        
        private TSUB_MACHINE_EVENTSDataTable tableTSUB_MACHINE_EVENTS;
        
        private TSYNC_DATADataTable tableTSYNC_DATA;
        
        private TWAVE_DATADataTable tableTWAVE_DATA;
        
        private TWAVE_VALUESDataTable tableTWAVE_VALUES;
        
        private global::System.Data.DataRelation relationFK_TMACHINE_EVENT_LINKS_C;
        
        private global::System.Data.DataRelation relationFK_TMACHINE_EVENT_LINKS_S;
        
        private global::System.Data.DataRelation relationFK_TMACH_EV_PARAM_REG_LINKS_ME;
        
        private global::System.Data.DataRelation relationFK_TMACHINE_POINT_EVENT_LINKS_M;
        
        private global::System.Data.DataRelation relationFK_TSUB_MACHINE_EVENTS_ME;
        
        private global::System.Data.DataRelation relationFK_TMACHINE_POINT_EVENT_LINKS_P;
        
        private global::System.Data.DataRelation relationFK_TPARAM_REG_POINT_EVENTS;
        
        private global::System.Data.DataRelation relationFK_TPARAM_VALUES_POINT_EVENTS;
        
        private global::System.Data.DataRelation relationFK_TPOINT_EVENT_LINKS_C;
        
        private global::System.Data.DataRelation relationFK_TPOINT_EVENT_LINKS_S;
        
        private global::System.Data.DataRelation relationFK_TSPECTRUM_VALUES_POINT_EVENT;
        
        private global::System.Data.DataRelation relationFK_TWAVE_VALUES_POINT_EVENTS;
        
        private global::System.Data.DataRelation relationFK_TSPECTRUM_VALUES;
        
        private global::System.Data.DataRelation relationFK_TSYNC_DATA;
        
        private global::System.Data.SchemaSerializationMode _schemaSerializationMode = global::System.Data.SchemaSerializationMode.IncludeSchema;
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public OldDbData() {
            this.BeginInit();
            this.InitClass();
            global::System.ComponentModel.CollectionChangeEventHandler schemaChangedHandler = new global::System.ComponentModel.CollectionChangeEventHandler(this.SchemaChanged);
            base.Tables.CollectionChanged += schemaChangedHandler;
            base.Relations.CollectionChanged += schemaChangedHandler;
            this.EndInit();
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected OldDbData(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) : 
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
                if ((ds.Tables["TMACHINE_EVENTS"] != null)) {
                    base.Tables.Add(new TMACHINE_EVENTSDataTable(ds.Tables["TMACHINE_EVENTS"]));
                }
                if ((ds.Tables["TMACHINE_EVENT_LINKS"] != null)) {
                    base.Tables.Add(new TMACHINE_EVENT_LINKSDataTable(ds.Tables["TMACHINE_EVENT_LINKS"]));
                }
                if ((ds.Tables["TMACHINE_EV_PARAM_REG_LINKS"] != null)) {
                    base.Tables.Add(new TMACHINE_EV_PARAM_REG_LINKSDataTable(ds.Tables["TMACHINE_EV_PARAM_REG_LINKS"]));
                }
                if ((ds.Tables["TMACHINE_POINT_EVENT_LINKS"] != null)) {
                    base.Tables.Add(new TMACHINE_POINT_EVENT_LINKSDataTable(ds.Tables["TMACHINE_POINT_EVENT_LINKS"]));
                }
                if ((ds.Tables["TPARAM_REGION_VALUES"] != null)) {
                    base.Tables.Add(new TPARAM_REGION_VALUESDataTable(ds.Tables["TPARAM_REGION_VALUES"]));
                }
                if ((ds.Tables["TPARAM_VALUES"] != null)) {
                    base.Tables.Add(new TPARAM_VALUESDataTable(ds.Tables["TPARAM_VALUES"]));
                }
                if ((ds.Tables["TPOINT_EVENTS"] != null)) {
                    base.Tables.Add(new TPOINT_EVENTSDataTable(ds.Tables["TPOINT_EVENTS"]));
                }
                if ((ds.Tables["TPOINT_EVENT_LINKS"] != null)) {
                    base.Tables.Add(new TPOINT_EVENT_LINKSDataTable(ds.Tables["TPOINT_EVENT_LINKS"]));
                }
                if ((ds.Tables["TSPECTRUM_DATA"] != null)) {
                    base.Tables.Add(new TSPECTRUM_DATADataTable(ds.Tables["TSPECTRUM_DATA"]));
                }
                if ((ds.Tables["TSPECTRUM_VALUES"] != null)) {
                    base.Tables.Add(new TSPECTRUM_VALUESDataTable(ds.Tables["TSPECTRUM_VALUES"]));
                }
                if ((ds.Tables["TSUB_MACHINE_EVENTS"] != null)) {
                    base.Tables.Add(new TSUB_MACHINE_EVENTSDataTable(ds.Tables["TSUB_MACHINE_EVENTS"]));
                }
                if ((ds.Tables["TSYNC_DATA"] != null)) {
                    base.Tables.Add(new TSYNC_DATADataTable(ds.Tables["TSYNC_DATA"]));
                }
                if ((ds.Tables["TWAVE_DATA"] != null)) {
                    base.Tables.Add(new TWAVE_DATADataTable(ds.Tables["TWAVE_DATA"]));
                }
                if ((ds.Tables["TWAVE_VALUES"] != null)) {
                    base.Tables.Add(new TWAVE_VALUESDataTable(ds.Tables["TWAVE_VALUES"]));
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
        public TMACHINE_EVENTSDataTable TMACHINE_EVENTS {
            get {
                return this.tableTMACHINE_EVENTS;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.ComponentModel.Browsable(false)]
        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Content)]
        public TMACHINE_EVENT_LINKSDataTable TMACHINE_EVENT_LINKS {
            get {
                return this.tableTMACHINE_EVENT_LINKS;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.ComponentModel.Browsable(false)]
        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Content)]
        public TMACHINE_EV_PARAM_REG_LINKSDataTable TMACHINE_EV_PARAM_REG_LINKS {
            get {
                return this.tableTMACHINE_EV_PARAM_REG_LINKS;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.ComponentModel.Browsable(false)]
        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Content)]
        public TMACHINE_POINT_EVENT_LINKSDataTable TMACHINE_POINT_EVENT_LINKS {
            get {
                return this.tableTMACHINE_POINT_EVENT_LINKS;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.ComponentModel.Browsable(false)]
        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Content)]
        public TPARAM_REGION_VALUESDataTable TPARAM_REGION_VALUES {
            get {
                return this.tableTPARAM_REGION_VALUES;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.ComponentModel.Browsable(false)]
        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Content)]
        public TPARAM_VALUESDataTable TPARAM_VALUES {
            get {
                return this.tableTPARAM_VALUES;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.ComponentModel.Browsable(false)]
        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Content)]
        public TPOINT_EVENTSDataTable TPOINT_EVENTS {
            get {
                return this.tableTPOINT_EVENTS;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.ComponentModel.Browsable(false)]
        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Content)]
        public TPOINT_EVENT_LINKSDataTable TPOINT_EVENT_LINKS {
            get {
                return this.tableTPOINT_EVENT_LINKS;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.ComponentModel.Browsable(false)]
        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Content)]
        public TSPECTRUM_DATADataTable TSPECTRUM_DATA {
            get {
                return this.tableTSPECTRUM_DATA;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.ComponentModel.Browsable(false)]
        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Content)]
        public TSPECTRUM_VALUESDataTable TSPECTRUM_VALUES {
            get {
                return this.tableTSPECTRUM_VALUES;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.ComponentModel.Browsable(false)]
        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Content)]
        public TSUB_MACHINE_EVENTSDataTable TSUB_MACHINE_EVENTS {
            get {
                return this.tableTSUB_MACHINE_EVENTS;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.ComponentModel.Browsable(false)]
        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Content)]
        public TSYNC_DATADataTable TSYNC_DATA {
            get {
                return this.tableTSYNC_DATA;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.ComponentModel.Browsable(false)]
        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Content)]
        public TWAVE_DATADataTable TWAVE_DATA {
            get {
                return this.tableTWAVE_DATA;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.ComponentModel.Browsable(false)]
        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Content)]
        public TWAVE_VALUESDataTable TWAVE_VALUES {
            get {
                return this.tableTWAVE_VALUES;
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
            OldDbData cln = ((OldDbData)(base.Clone()));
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
                if ((ds.Tables["TMACHINE_EVENTS"] != null)) {
                    base.Tables.Add(new TMACHINE_EVENTSDataTable(ds.Tables["TMACHINE_EVENTS"]));
                }
                if ((ds.Tables["TMACHINE_EVENT_LINKS"] != null)) {
                    base.Tables.Add(new TMACHINE_EVENT_LINKSDataTable(ds.Tables["TMACHINE_EVENT_LINKS"]));
                }
                if ((ds.Tables["TMACHINE_EV_PARAM_REG_LINKS"] != null)) {
                    base.Tables.Add(new TMACHINE_EV_PARAM_REG_LINKSDataTable(ds.Tables["TMACHINE_EV_PARAM_REG_LINKS"]));
                }
                if ((ds.Tables["TMACHINE_POINT_EVENT_LINKS"] != null)) {
                    base.Tables.Add(new TMACHINE_POINT_EVENT_LINKSDataTable(ds.Tables["TMACHINE_POINT_EVENT_LINKS"]));
                }
                if ((ds.Tables["TPARAM_REGION_VALUES"] != null)) {
                    base.Tables.Add(new TPARAM_REGION_VALUESDataTable(ds.Tables["TPARAM_REGION_VALUES"]));
                }
                if ((ds.Tables["TPARAM_VALUES"] != null)) {
                    base.Tables.Add(new TPARAM_VALUESDataTable(ds.Tables["TPARAM_VALUES"]));
                }
                if ((ds.Tables["TPOINT_EVENTS"] != null)) {
                    base.Tables.Add(new TPOINT_EVENTSDataTable(ds.Tables["TPOINT_EVENTS"]));
                }
                if ((ds.Tables["TPOINT_EVENT_LINKS"] != null)) {
                    base.Tables.Add(new TPOINT_EVENT_LINKSDataTable(ds.Tables["TPOINT_EVENT_LINKS"]));
                }
                if ((ds.Tables["TSPECTRUM_DATA"] != null)) {
                    base.Tables.Add(new TSPECTRUM_DATADataTable(ds.Tables["TSPECTRUM_DATA"]));
                }
                if ((ds.Tables["TSPECTRUM_VALUES"] != null)) {
                    base.Tables.Add(new TSPECTRUM_VALUESDataTable(ds.Tables["TSPECTRUM_VALUES"]));
                }
                if ((ds.Tables["TSUB_MACHINE_EVENTS"] != null)) {
                    base.Tables.Add(new TSUB_MACHINE_EVENTSDataTable(ds.Tables["TSUB_MACHINE_EVENTS"]));
                }
                if ((ds.Tables["TSYNC_DATA"] != null)) {
                    base.Tables.Add(new TSYNC_DATADataTable(ds.Tables["TSYNC_DATA"]));
                }
                if ((ds.Tables["TWAVE_DATA"] != null)) {
                    base.Tables.Add(new TWAVE_DATADataTable(ds.Tables["TWAVE_DATA"]));
                }
                if ((ds.Tables["TWAVE_VALUES"] != null)) {
                    base.Tables.Add(new TWAVE_VALUESDataTable(ds.Tables["TWAVE_VALUES"]));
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
            this.tableTMACHINE_EVENTS = ((TMACHINE_EVENTSDataTable)(base.Tables["TMACHINE_EVENTS"]));
            if ((initTable == true)) {
                if ((this.tableTMACHINE_EVENTS != null)) {
                    this.tableTMACHINE_EVENTS.InitVars();
                }
            }
            this.tableTMACHINE_EVENT_LINKS = ((TMACHINE_EVENT_LINKSDataTable)(base.Tables["TMACHINE_EVENT_LINKS"]));
            if ((initTable == true)) {
                if ((this.tableTMACHINE_EVENT_LINKS != null)) {
                    this.tableTMACHINE_EVENT_LINKS.InitVars();
                }
            }
            this.tableTMACHINE_EV_PARAM_REG_LINKS = ((TMACHINE_EV_PARAM_REG_LINKSDataTable)(base.Tables["TMACHINE_EV_PARAM_REG_LINKS"]));
            if ((initTable == true)) {
                if ((this.tableTMACHINE_EV_PARAM_REG_LINKS != null)) {
                    this.tableTMACHINE_EV_PARAM_REG_LINKS.InitVars();
                }
            }
            this.tableTMACHINE_POINT_EVENT_LINKS = ((TMACHINE_POINT_EVENT_LINKSDataTable)(base.Tables["TMACHINE_POINT_EVENT_LINKS"]));
            if ((initTable == true)) {
                if ((this.tableTMACHINE_POINT_EVENT_LINKS != null)) {
                    this.tableTMACHINE_POINT_EVENT_LINKS.InitVars();
                }
            }
            this.tableTPARAM_REGION_VALUES = ((TPARAM_REGION_VALUESDataTable)(base.Tables["TPARAM_REGION_VALUES"]));
            if ((initTable == true)) {
                if ((this.tableTPARAM_REGION_VALUES != null)) {
                    this.tableTPARAM_REGION_VALUES.InitVars();
                }
            }
            this.tableTPARAM_VALUES = ((TPARAM_VALUESDataTable)(base.Tables["TPARAM_VALUES"]));
            if ((initTable == true)) {
                if ((this.tableTPARAM_VALUES != null)) {
                    this.tableTPARAM_VALUES.InitVars();
                }
            }
            this.tableTPOINT_EVENTS = ((TPOINT_EVENTSDataTable)(base.Tables["TPOINT_EVENTS"]));
            if ((initTable == true)) {
                if ((this.tableTPOINT_EVENTS != null)) {
                    this.tableTPOINT_EVENTS.InitVars();
                }
            }
            this.tableTPOINT_EVENT_LINKS = ((TPOINT_EVENT_LINKSDataTable)(base.Tables["TPOINT_EVENT_LINKS"]));
            if ((initTable == true)) {
                if ((this.tableTPOINT_EVENT_LINKS != null)) {
                    this.tableTPOINT_EVENT_LINKS.InitVars();
                }
            }
            this.tableTSPECTRUM_DATA = ((TSPECTRUM_DATADataTable)(base.Tables["TSPECTRUM_DATA"]));
            if ((initTable == true)) {
                if ((this.tableTSPECTRUM_DATA != null)) {
                    this.tableTSPECTRUM_DATA.InitVars();
                }
            }
            this.tableTSPECTRUM_VALUES = ((TSPECTRUM_VALUESDataTable)(base.Tables["TSPECTRUM_VALUES"]));
            if ((initTable == true)) {
                if ((this.tableTSPECTRUM_VALUES != null)) {
                    this.tableTSPECTRUM_VALUES.InitVars();
                }
            }
            this.tableTSUB_MACHINE_EVENTS = ((TSUB_MACHINE_EVENTSDataTable)(base.Tables["TSUB_MACHINE_EVENTS"]));
            if ((initTable == true)) {
                if ((this.tableTSUB_MACHINE_EVENTS != null)) {
                    this.tableTSUB_MACHINE_EVENTS.InitVars();
                }
            }
            this.tableTSYNC_DATA = ((TSYNC_DATADataTable)(base.Tables["TSYNC_DATA"]));
            if ((initTable == true)) {
                if ((this.tableTSYNC_DATA != null)) {
                    this.tableTSYNC_DATA.InitVars();
                }
            }
            this.tableTWAVE_DATA = ((TWAVE_DATADataTable)(base.Tables["TWAVE_DATA"]));
            if ((initTable == true)) {
                if ((this.tableTWAVE_DATA != null)) {
                    this.tableTWAVE_DATA.InitVars();
                }
            }
            this.tableTWAVE_VALUES = ((TWAVE_VALUESDataTable)(base.Tables["TWAVE_VALUES"]));
            if ((initTable == true)) {
                if ((this.tableTWAVE_VALUES != null)) {
                    this.tableTWAVE_VALUES.InitVars();
                }
            }
            this.relationFK_TMACHINE_EVENT_LINKS_C = this.Relations["FK_TMACHINE_EVENT_LINKS_C"];
            this.relationFK_TMACHINE_EVENT_LINKS_S = this.Relations["FK_TMACHINE_EVENT_LINKS_S"];
            this.relationFK_TMACH_EV_PARAM_REG_LINKS_ME = this.Relations["FK_TMACH_EV_PARAM_REG_LINKS_ME"];
            this.relationFK_TMACHINE_POINT_EVENT_LINKS_M = this.Relations["FK_TMACHINE_POINT_EVENT_LINKS_M"];
            this.relationFK_TSUB_MACHINE_EVENTS_ME = this.Relations["FK_TSUB_MACHINE_EVENTS_ME"];
            this.relationFK_TMACHINE_POINT_EVENT_LINKS_P = this.Relations["FK_TMACHINE_POINT_EVENT_LINKS_P"];
            this.relationFK_TPARAM_REG_POINT_EVENTS = this.Relations["FK_TPARAM_REG_POINT_EVENTS"];
            this.relationFK_TPARAM_VALUES_POINT_EVENTS = this.Relations["FK_TPARAM_VALUES_POINT_EVENTS"];
            this.relationFK_TPOINT_EVENT_LINKS_C = this.Relations["FK_TPOINT_EVENT_LINKS_C"];
            this.relationFK_TPOINT_EVENT_LINKS_S = this.Relations["FK_TPOINT_EVENT_LINKS_S"];
            this.relationFK_TSPECTRUM_VALUES_POINT_EVENT = this.Relations["FK_TSPECTRUM_VALUES_POINT_EVENT"];
            this.relationFK_TWAVE_VALUES_POINT_EVENTS = this.Relations["FK_TWAVE_VALUES_POINT_EVENTS"];
            this.relationFK_TSPECTRUM_VALUES = this.Relations["FK_TSPECTRUM_VALUES"];
            this.relationFK_TSYNC_DATA = this.Relations["FK_TSYNC_DATA"];
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void InitClass() {
            this.DataSetName = "OldDbData";
            this.Prefix = "";
            this.Namespace = "http://tempuri.org/OldDbData.xsd";
            this.EnforceConstraints = true;
            this.SchemaSerializationMode = global::System.Data.SchemaSerializationMode.IncludeSchema;
            this.tableTMACHINE_EVENTS = new TMACHINE_EVENTSDataTable();
            base.Tables.Add(this.tableTMACHINE_EVENTS);
            this.tableTMACHINE_EVENT_LINKS = new TMACHINE_EVENT_LINKSDataTable();
            base.Tables.Add(this.tableTMACHINE_EVENT_LINKS);
            this.tableTMACHINE_EV_PARAM_REG_LINKS = new TMACHINE_EV_PARAM_REG_LINKSDataTable();
            base.Tables.Add(this.tableTMACHINE_EV_PARAM_REG_LINKS);
            this.tableTMACHINE_POINT_EVENT_LINKS = new TMACHINE_POINT_EVENT_LINKSDataTable();
            base.Tables.Add(this.tableTMACHINE_POINT_EVENT_LINKS);
            this.tableTPARAM_REGION_VALUES = new TPARAM_REGION_VALUESDataTable();
            base.Tables.Add(this.tableTPARAM_REGION_VALUES);
            this.tableTPARAM_VALUES = new TPARAM_VALUESDataTable();
            base.Tables.Add(this.tableTPARAM_VALUES);
            this.tableTPOINT_EVENTS = new TPOINT_EVENTSDataTable();
            base.Tables.Add(this.tableTPOINT_EVENTS);
            this.tableTPOINT_EVENT_LINKS = new TPOINT_EVENT_LINKSDataTable();
            base.Tables.Add(this.tableTPOINT_EVENT_LINKS);
            this.tableTSPECTRUM_DATA = new TSPECTRUM_DATADataTable();
            base.Tables.Add(this.tableTSPECTRUM_DATA);
            this.tableTSPECTRUM_VALUES = new TSPECTRUM_VALUESDataTable();
            base.Tables.Add(this.tableTSPECTRUM_VALUES);
            this.tableTSUB_MACHINE_EVENTS = new TSUB_MACHINE_EVENTSDataTable();
            base.Tables.Add(this.tableTSUB_MACHINE_EVENTS);
            this.tableTSYNC_DATA = new TSYNC_DATADataTable();
            base.Tables.Add(this.tableTSYNC_DATA);
            this.tableTWAVE_DATA = new TWAVE_DATADataTable();
            base.Tables.Add(this.tableTWAVE_DATA);
            this.tableTWAVE_VALUES = new TWAVE_VALUESDataTable();
            base.Tables.Add(this.tableTWAVE_VALUES);
            this.relationFK_TMACHINE_EVENT_LINKS_C = new global::System.Data.DataRelation("FK_TMACHINE_EVENT_LINKS_C", new global::System.Data.DataColumn[] {
                        this.tableTMACHINE_EVENTS.MACHINE_EVENT_IDColumn}, new global::System.Data.DataColumn[] {
                        this.tableTMACHINE_EVENT_LINKS.CAUSE_MACHINE_EVENT_IDColumn}, false);
            this.Relations.Add(this.relationFK_TMACHINE_EVENT_LINKS_C);
            this.relationFK_TMACHINE_EVENT_LINKS_S = new global::System.Data.DataRelation("FK_TMACHINE_EVENT_LINKS_S", new global::System.Data.DataColumn[] {
                        this.tableTMACHINE_EVENTS.MACHINE_EVENT_IDColumn}, new global::System.Data.DataColumn[] {
                        this.tableTMACHINE_EVENT_LINKS.CONSEQ_MACHINE_EVENT_IDColumn}, false);
            this.Relations.Add(this.relationFK_TMACHINE_EVENT_LINKS_S);
            this.relationFK_TMACH_EV_PARAM_REG_LINKS_ME = new global::System.Data.DataRelation("FK_TMACH_EV_PARAM_REG_LINKS_ME", new global::System.Data.DataColumn[] {
                        this.tableTMACHINE_EVENTS.MACHINE_EVENT_IDColumn}, new global::System.Data.DataColumn[] {
                        this.tableTMACHINE_EV_PARAM_REG_LINKS.MACHINE_EVENT_IDColumn}, false);
            this.Relations.Add(this.relationFK_TMACH_EV_PARAM_REG_LINKS_ME);
            this.relationFK_TMACHINE_POINT_EVENT_LINKS_M = new global::System.Data.DataRelation("FK_TMACHINE_POINT_EVENT_LINKS_M", new global::System.Data.DataColumn[] {
                        this.tableTMACHINE_EVENTS.MACHINE_EVENT_IDColumn}, new global::System.Data.DataColumn[] {
                        this.tableTMACHINE_POINT_EVENT_LINKS.MACHINE_EVENT_IDColumn}, false);
            this.Relations.Add(this.relationFK_TMACHINE_POINT_EVENT_LINKS_M);
            this.relationFK_TSUB_MACHINE_EVENTS_ME = new global::System.Data.DataRelation("FK_TSUB_MACHINE_EVENTS_ME", new global::System.Data.DataColumn[] {
                        this.tableTMACHINE_EVENTS.MACHINE_EVENT_IDColumn}, new global::System.Data.DataColumn[] {
                        this.tableTSUB_MACHINE_EVENTS.MACHINE_EVENT_IDColumn}, false);
            this.Relations.Add(this.relationFK_TSUB_MACHINE_EVENTS_ME);
            this.relationFK_TMACHINE_POINT_EVENT_LINKS_P = new global::System.Data.DataRelation("FK_TMACHINE_POINT_EVENT_LINKS_P", new global::System.Data.DataColumn[] {
                        this.tableTPOINT_EVENTS.POINT_EVENT_IDColumn}, new global::System.Data.DataColumn[] {
                        this.tableTMACHINE_POINT_EVENT_LINKS.POINT_EVENT_IDColumn}, false);
            this.Relations.Add(this.relationFK_TMACHINE_POINT_EVENT_LINKS_P);
            this.relationFK_TPARAM_REG_POINT_EVENTS = new global::System.Data.DataRelation("FK_TPARAM_REG_POINT_EVENTS", new global::System.Data.DataColumn[] {
                        this.tableTPOINT_EVENTS.POINT_EVENT_IDColumn}, new global::System.Data.DataColumn[] {
                        this.tableTPARAM_REGION_VALUES.POINT_EVENT_IDColumn}, false);
            this.Relations.Add(this.relationFK_TPARAM_REG_POINT_EVENTS);
            this.relationFK_TPARAM_VALUES_POINT_EVENTS = new global::System.Data.DataRelation("FK_TPARAM_VALUES_POINT_EVENTS", new global::System.Data.DataColumn[] {
                        this.tableTPOINT_EVENTS.POINT_EVENT_IDColumn}, new global::System.Data.DataColumn[] {
                        this.tableTPARAM_VALUES.POINT_EVENT_IDColumn}, false);
            this.Relations.Add(this.relationFK_TPARAM_VALUES_POINT_EVENTS);
            this.relationFK_TPOINT_EVENT_LINKS_C = new global::System.Data.DataRelation("FK_TPOINT_EVENT_LINKS_C", new global::System.Data.DataColumn[] {
                        this.tableTPOINT_EVENTS.POINT_EVENT_IDColumn}, new global::System.Data.DataColumn[] {
                        this.tableTPOINT_EVENT_LINKS.CAUSE_POINT_EVENT_IDColumn}, false);
            this.Relations.Add(this.relationFK_TPOINT_EVENT_LINKS_C);
            this.relationFK_TPOINT_EVENT_LINKS_S = new global::System.Data.DataRelation("FK_TPOINT_EVENT_LINKS_S", new global::System.Data.DataColumn[] {
                        this.tableTPOINT_EVENTS.POINT_EVENT_IDColumn}, new global::System.Data.DataColumn[] {
                        this.tableTPOINT_EVENT_LINKS.CONSEQ_POINT_EVENT_IDColumn}, false);
            this.Relations.Add(this.relationFK_TPOINT_EVENT_LINKS_S);
            this.relationFK_TSPECTRUM_VALUES_POINT_EVENT = new global::System.Data.DataRelation("FK_TSPECTRUM_VALUES_POINT_EVENT", new global::System.Data.DataColumn[] {
                        this.tableTPOINT_EVENTS.POINT_EVENT_IDColumn}, new global::System.Data.DataColumn[] {
                        this.tableTSPECTRUM_VALUES.POINT_EVENT_IDColumn}, false);
            this.Relations.Add(this.relationFK_TSPECTRUM_VALUES_POINT_EVENT);
            this.relationFK_TWAVE_VALUES_POINT_EVENTS = new global::System.Data.DataRelation("FK_TWAVE_VALUES_POINT_EVENTS", new global::System.Data.DataColumn[] {
                        this.tableTPOINT_EVENTS.POINT_EVENT_IDColumn}, new global::System.Data.DataColumn[] {
                        this.tableTWAVE_VALUES.POINT_EVENT_IDColumn}, false);
            this.Relations.Add(this.relationFK_TWAVE_VALUES_POINT_EVENTS);
            this.relationFK_TSPECTRUM_VALUES = new global::System.Data.DataRelation("FK_TSPECTRUM_VALUES", new global::System.Data.DataColumn[] {
                        this.tableTSPECTRUM_DATA.SPECTRUM_DATA_IDColumn}, new global::System.Data.DataColumn[] {
                        this.tableTSPECTRUM_VALUES.SPECTRUM_DATA_IDColumn}, false);
            this.Relations.Add(this.relationFK_TSPECTRUM_VALUES);
            this.relationFK_TSYNC_DATA = new global::System.Data.DataRelation("FK_TSYNC_DATA", new global::System.Data.DataColumn[] {
                        this.tableTWAVE_DATA.WAVE_DATA_IDColumn}, new global::System.Data.DataColumn[] {
                        this.tableTSYNC_DATA.WAVE_DATA_IDColumn}, false);
            this.Relations.Add(this.relationFK_TSYNC_DATA);
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private bool ShouldSerializeTMACHINE_EVENTS() {
            return false;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private bool ShouldSerializeTMACHINE_EVENT_LINKS() {
            return false;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private bool ShouldSerializeTMACHINE_EV_PARAM_REG_LINKS() {
            return false;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private bool ShouldSerializeTMACHINE_POINT_EVENT_LINKS() {
            return false;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private bool ShouldSerializeTPARAM_REGION_VALUES() {
            return false;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private bool ShouldSerializeTPARAM_VALUES() {
            return false;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private bool ShouldSerializeTPOINT_EVENTS() {
            return false;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private bool ShouldSerializeTPOINT_EVENT_LINKS() {
            return false;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private bool ShouldSerializeTSPECTRUM_DATA() {
            return false;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private bool ShouldSerializeTSPECTRUM_VALUES() {
            return false;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private bool ShouldSerializeTSUB_MACHINE_EVENTS() {
            return false;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private bool ShouldSerializeTSYNC_DATA() {
            return false;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private bool ShouldSerializeTWAVE_DATA() {
            return false;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private bool ShouldSerializeTWAVE_VALUES() {
            return false;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void SchemaChanged(object sender, global::System.ComponentModel.CollectionChangeEventArgs e) {
            if ((e.Action == global::System.ComponentModel.CollectionChangeAction.Remove)) {
                this.InitVars();
            }
        }
        
        public delegate void TMACHINE_EVENTSRowChangeEventHandler(object sender, TMACHINE_EVENTSRowChangeEvent e);
        
        public delegate void TMACHINE_EVENT_LINKSRowChangeEventHandler(object sender, TMACHINE_EVENT_LINKSRowChangeEvent e);
        
        public delegate void TMACHINE_EV_PARAM_REG_LINKSRowChangeEventHandler(object sender, TMACHINE_EV_PARAM_REG_LINKSRowChangeEvent e);
        
        public delegate void TMACHINE_POINT_EVENT_LINKSRowChangeEventHandler(object sender, TMACHINE_POINT_EVENT_LINKSRowChangeEvent e);
        
        public delegate void TPARAM_REGION_VALUESRowChangeEventHandler(object sender, TPARAM_REGION_VALUESRowChangeEvent e);
        
        public delegate void TPARAM_VALUESRowChangeEventHandler(object sender, TPARAM_VALUESRowChangeEvent e);
        
        public delegate void TPOINT_EVENTSRowChangeEventHandler(object sender, TPOINT_EVENTSRowChangeEvent e);
        
        public delegate void TPOINT_EVENT_LINKSRowChangeEventHandler(object sender, TPOINT_EVENT_LINKSRowChangeEvent e);
        
        public delegate void TSPECTRUM_DATARowChangeEventHandler(object sender, TSPECTRUM_DATARowChangeEvent e);
        
        public delegate void TSPECTRUM_VALUESRowChangeEventHandler(object sender, TSPECTRUM_VALUESRowChangeEvent e);
        
        public delegate void TSUB_MACHINE_EVENTSRowChangeEventHandler(object sender, TSUB_MACHINE_EVENTSRowChangeEvent e);
        
        public delegate void TSYNC_DATARowChangeEventHandler(object sender, TSYNC_DATARowChangeEvent e);
        
        public delegate void TWAVE_DATARowChangeEventHandler(object sender, TWAVE_DATARowChangeEvent e);
        
        public delegate void TWAVE_VALUESRowChangeEventHandler(object sender, TWAVE_VALUESRowChangeEvent e);
        
        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        [global::System.Serializable()]
        public class TMACHINE_EVENTSDataTable : global::System.Data.DataTable, global::System.Collections.IEnumerable {
            
            private global::System.Data.DataColumn columnMACHINE_EVENT_ID;
            
            private global::System.Data.DataColumn columnMACHINE_ID;
            
            private global::System.Data.DataColumn columnENUM_ID;
            
            private global::System.Data.DataColumn columnAGENT_ID;
            
            private global::System.Data.DataColumn columnEVENT_TIME;
            
            private global::System.Data.DataColumn columnCOMMENT;
            
            private global::System.Data.DataColumn columnPREV_EVENT_ID;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TMACHINE_EVENTSDataTable() {
                this.TableName = "TMACHINE_EVENTS";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal TMACHINE_EVENTSDataTable(global::System.Data.DataTable table) {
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
            protected TMACHINE_EVENTSDataTable(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) : 
                    base(info, context) {
                this.InitVars();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn MACHINE_EVENT_IDColumn {
                get {
                    return this.columnMACHINE_EVENT_ID;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn MACHINE_IDColumn {
                get {
                    return this.columnMACHINE_ID;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn ENUM_IDColumn {
                get {
                    return this.columnENUM_ID;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn AGENT_IDColumn {
                get {
                    return this.columnAGENT_ID;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn EVENT_TIMEColumn {
                get {
                    return this.columnEVENT_TIME;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn COMMENTColumn {
                get {
                    return this.columnCOMMENT;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn PREV_EVENT_IDColumn {
                get {
                    return this.columnPREV_EVENT_ID;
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
            public TMACHINE_EVENTSRow this[int index] {
                get {
                    return ((TMACHINE_EVENTSRow)(this.Rows[index]));
                }
            }
            
            public event TMACHINE_EVENTSRowChangeEventHandler TMACHINE_EVENTSRowChanging;
            
            public event TMACHINE_EVENTSRowChangeEventHandler TMACHINE_EVENTSRowChanged;
            
            public event TMACHINE_EVENTSRowChangeEventHandler TMACHINE_EVENTSRowDeleting;
            
            public event TMACHINE_EVENTSRowChangeEventHandler TMACHINE_EVENTSRowDeleted;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void AddTMACHINE_EVENTSRow(TMACHINE_EVENTSRow row) {
                this.Rows.Add(row);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TMACHINE_EVENTSRow FindByMACHINE_EVENT_ID(int MACHINE_EVENT_ID) {
                return ((TMACHINE_EVENTSRow)(this.Rows.Find(new object[] {
                            MACHINE_EVENT_ID})));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public virtual global::System.Collections.IEnumerator GetEnumerator() {
                return this.Rows.GetEnumerator();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public override global::System.Data.DataTable Clone() {
                TMACHINE_EVENTSDataTable cln = ((TMACHINE_EVENTSDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataTable CreateInstance() {
                return new TMACHINE_EVENTSDataTable();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal void InitVars() {
                this.columnMACHINE_EVENT_ID = base.Columns["MACHINE_EVENT_ID"];
                this.columnMACHINE_ID = base.Columns["MACHINE_ID"];
                this.columnENUM_ID = base.Columns["ENUM_ID"];
                this.columnAGENT_ID = base.Columns["AGENT_ID"];
                this.columnEVENT_TIME = base.Columns["EVENT_TIME"];
                this.columnCOMMENT = base.Columns["COMMENT"];
                this.columnPREV_EVENT_ID = base.Columns["PREV_EVENT_ID"];
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            private void InitClass() {
                this.columnMACHINE_EVENT_ID = new global::System.Data.DataColumn("MACHINE_EVENT_ID", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnMACHINE_EVENT_ID);
                this.columnMACHINE_ID = new global::System.Data.DataColumn("MACHINE_ID", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnMACHINE_ID);
                this.columnENUM_ID = new global::System.Data.DataColumn("ENUM_ID", typeof(short), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnENUM_ID);
                this.columnAGENT_ID = new global::System.Data.DataColumn("AGENT_ID", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnAGENT_ID);
                this.columnEVENT_TIME = new global::System.Data.DataColumn("EVENT_TIME", typeof(global::System.DateTime), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnEVENT_TIME);
                this.columnCOMMENT = new global::System.Data.DataColumn("COMMENT", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCOMMENT);
                this.columnPREV_EVENT_ID = new global::System.Data.DataColumn("PREV_EVENT_ID", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnPREV_EVENT_ID);
                this.Constraints.Add(new global::System.Data.UniqueConstraint("Constraint1", new global::System.Data.DataColumn[] {
                                this.columnMACHINE_EVENT_ID}, true));
                this.columnMACHINE_EVENT_ID.AllowDBNull = false;
                this.columnMACHINE_EVENT_ID.Unique = true;
                this.columnMACHINE_ID.AllowDBNull = false;
                this.columnENUM_ID.AllowDBNull = false;
                this.columnEVENT_TIME.AllowDBNull = false;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TMACHINE_EVENTSRow NewTMACHINE_EVENTSRow() {
                return ((TMACHINE_EVENTSRow)(this.NewRow()));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new TMACHINE_EVENTSRow(builder);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Type GetRowType() {
                return typeof(TMACHINE_EVENTSRow);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.TMACHINE_EVENTSRowChanged != null)) {
                    this.TMACHINE_EVENTSRowChanged(this, new TMACHINE_EVENTSRowChangeEvent(((TMACHINE_EVENTSRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.TMACHINE_EVENTSRowChanging != null)) {
                    this.TMACHINE_EVENTSRowChanging(this, new TMACHINE_EVENTSRowChangeEvent(((TMACHINE_EVENTSRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.TMACHINE_EVENTSRowDeleted != null)) {
                    this.TMACHINE_EVENTSRowDeleted(this, new TMACHINE_EVENTSRowChangeEvent(((TMACHINE_EVENTSRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.TMACHINE_EVENTSRowDeleting != null)) {
                    this.TMACHINE_EVENTSRowDeleting(this, new TMACHINE_EVENTSRowChangeEvent(((TMACHINE_EVENTSRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void RemoveTMACHINE_EVENTSRow(TMACHINE_EVENTSRow row) {
                this.Rows.Remove(row);
            }
        }
        
        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        [global::System.Serializable()]
        public class TMACHINE_EVENT_LINKSDataTable : global::System.Data.DataTable, global::System.Collections.IEnumerable {
            
            private global::System.Data.DataColumn columnCAUSE_MACHINE_EVENT_ID;
            
            private global::System.Data.DataColumn columnCONSEQ_MACHINE_EVENT_ID;
            
            private global::System.Data.DataColumn columnLINK_TYPE_ID;
            
            private global::System.Data.DataColumn columnCOMMENT;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TMACHINE_EVENT_LINKSDataTable() {
                this.TableName = "TMACHINE_EVENT_LINKS";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal TMACHINE_EVENT_LINKSDataTable(global::System.Data.DataTable table) {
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
            protected TMACHINE_EVENT_LINKSDataTable(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) : 
                    base(info, context) {
                this.InitVars();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn CAUSE_MACHINE_EVENT_IDColumn {
                get {
                    return this.columnCAUSE_MACHINE_EVENT_ID;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn CONSEQ_MACHINE_EVENT_IDColumn {
                get {
                    return this.columnCONSEQ_MACHINE_EVENT_ID;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn LINK_TYPE_IDColumn {
                get {
                    return this.columnLINK_TYPE_ID;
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
            public TMACHINE_EVENT_LINKSRow this[int index] {
                get {
                    return ((TMACHINE_EVENT_LINKSRow)(this.Rows[index]));
                }
            }
            
            public event TMACHINE_EVENT_LINKSRowChangeEventHandler TMACHINE_EVENT_LINKSRowChanging;
            
            public event TMACHINE_EVENT_LINKSRowChangeEventHandler TMACHINE_EVENT_LINKSRowChanged;
            
            public event TMACHINE_EVENT_LINKSRowChangeEventHandler TMACHINE_EVENT_LINKSRowDeleting;
            
            public event TMACHINE_EVENT_LINKSRowChangeEventHandler TMACHINE_EVENT_LINKSRowDeleted;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void AddTMACHINE_EVENT_LINKSRow(TMACHINE_EVENT_LINKSRow row) {
                this.Rows.Add(row);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TMACHINE_EVENT_LINKSRow FindByCAUSE_MACHINE_EVENT_ID_CONSEQ_MACHINE_EVENT_ID(int CAUSE_MACHINE_EVENT_ID, int CONSEQ_MACHINE_EVENT_ID) {
                return ((TMACHINE_EVENT_LINKSRow)(this.Rows.Find(new object[] {
                            CAUSE_MACHINE_EVENT_ID,
                            CONSEQ_MACHINE_EVENT_ID})));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public virtual global::System.Collections.IEnumerator GetEnumerator() {
                return this.Rows.GetEnumerator();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public override global::System.Data.DataTable Clone() {
                TMACHINE_EVENT_LINKSDataTable cln = ((TMACHINE_EVENT_LINKSDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataTable CreateInstance() {
                return new TMACHINE_EVENT_LINKSDataTable();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal void InitVars() {
                this.columnCAUSE_MACHINE_EVENT_ID = base.Columns["CAUSE_MACHINE_EVENT_ID"];
                this.columnCONSEQ_MACHINE_EVENT_ID = base.Columns["CONSEQ_MACHINE_EVENT_ID"];
                this.columnLINK_TYPE_ID = base.Columns["LINK_TYPE_ID"];
                this.columnCOMMENT = base.Columns["COMMENT"];
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            private void InitClass() {
                this.columnCAUSE_MACHINE_EVENT_ID = new global::System.Data.DataColumn("CAUSE_MACHINE_EVENT_ID", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCAUSE_MACHINE_EVENT_ID);
                this.columnCONSEQ_MACHINE_EVENT_ID = new global::System.Data.DataColumn("CONSEQ_MACHINE_EVENT_ID", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCONSEQ_MACHINE_EVENT_ID);
                this.columnLINK_TYPE_ID = new global::System.Data.DataColumn("LINK_TYPE_ID", typeof(short), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnLINK_TYPE_ID);
                this.columnCOMMENT = new global::System.Data.DataColumn("COMMENT", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCOMMENT);
                this.Constraints.Add(new global::System.Data.UniqueConstraint("Constraint1", new global::System.Data.DataColumn[] {
                                this.columnCAUSE_MACHINE_EVENT_ID,
                                this.columnCONSEQ_MACHINE_EVENT_ID}, true));
                this.columnCAUSE_MACHINE_EVENT_ID.AllowDBNull = false;
                this.columnCONSEQ_MACHINE_EVENT_ID.AllowDBNull = false;
                this.columnLINK_TYPE_ID.AllowDBNull = false;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TMACHINE_EVENT_LINKSRow NewTMACHINE_EVENT_LINKSRow() {
                return ((TMACHINE_EVENT_LINKSRow)(this.NewRow()));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new TMACHINE_EVENT_LINKSRow(builder);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Type GetRowType() {
                return typeof(TMACHINE_EVENT_LINKSRow);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.TMACHINE_EVENT_LINKSRowChanged != null)) {
                    this.TMACHINE_EVENT_LINKSRowChanged(this, new TMACHINE_EVENT_LINKSRowChangeEvent(((TMACHINE_EVENT_LINKSRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.TMACHINE_EVENT_LINKSRowChanging != null)) {
                    this.TMACHINE_EVENT_LINKSRowChanging(this, new TMACHINE_EVENT_LINKSRowChangeEvent(((TMACHINE_EVENT_LINKSRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.TMACHINE_EVENT_LINKSRowDeleted != null)) {
                    this.TMACHINE_EVENT_LINKSRowDeleted(this, new TMACHINE_EVENT_LINKSRowChangeEvent(((TMACHINE_EVENT_LINKSRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.TMACHINE_EVENT_LINKSRowDeleting != null)) {
                    this.TMACHINE_EVENT_LINKSRowDeleting(this, new TMACHINE_EVENT_LINKSRowChangeEvent(((TMACHINE_EVENT_LINKSRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void RemoveTMACHINE_EVENT_LINKSRow(TMACHINE_EVENT_LINKSRow row) {
                this.Rows.Remove(row);
            }
        }
        
        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        [global::System.Serializable()]
        public class TMACHINE_EV_PARAM_REG_LINKSDataTable : global::System.Data.DataTable, global::System.Collections.IEnumerable {
            
            private global::System.Data.DataColumn columnMACHINE_EVENT_ID;
            
            private global::System.Data.DataColumn columnPARAM_REGION_ID;
            
            private global::System.Data.DataColumn columnLINK_TYPE_ID;
            
            private global::System.Data.DataColumn columnCOMMENT;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TMACHINE_EV_PARAM_REG_LINKSDataTable() {
                this.TableName = "TMACHINE_EV_PARAM_REG_LINKS";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal TMACHINE_EV_PARAM_REG_LINKSDataTable(global::System.Data.DataTable table) {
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
            protected TMACHINE_EV_PARAM_REG_LINKSDataTable(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) : 
                    base(info, context) {
                this.InitVars();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn MACHINE_EVENT_IDColumn {
                get {
                    return this.columnMACHINE_EVENT_ID;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn PARAM_REGION_IDColumn {
                get {
                    return this.columnPARAM_REGION_ID;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn LINK_TYPE_IDColumn {
                get {
                    return this.columnLINK_TYPE_ID;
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
            public TMACHINE_EV_PARAM_REG_LINKSRow this[int index] {
                get {
                    return ((TMACHINE_EV_PARAM_REG_LINKSRow)(this.Rows[index]));
                }
            }
            
            public event TMACHINE_EV_PARAM_REG_LINKSRowChangeEventHandler TMACHINE_EV_PARAM_REG_LINKSRowChanging;
            
            public event TMACHINE_EV_PARAM_REG_LINKSRowChangeEventHandler TMACHINE_EV_PARAM_REG_LINKSRowChanged;
            
            public event TMACHINE_EV_PARAM_REG_LINKSRowChangeEventHandler TMACHINE_EV_PARAM_REG_LINKSRowDeleting;
            
            public event TMACHINE_EV_PARAM_REG_LINKSRowChangeEventHandler TMACHINE_EV_PARAM_REG_LINKSRowDeleted;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void AddTMACHINE_EV_PARAM_REG_LINKSRow(TMACHINE_EV_PARAM_REG_LINKSRow row) {
                this.Rows.Add(row);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TMACHINE_EV_PARAM_REG_LINKSRow FindByMACHINE_EVENT_ID_PARAM_REGION_ID(int MACHINE_EVENT_ID, int PARAM_REGION_ID) {
                return ((TMACHINE_EV_PARAM_REG_LINKSRow)(this.Rows.Find(new object[] {
                            MACHINE_EVENT_ID,
                            PARAM_REGION_ID})));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public virtual global::System.Collections.IEnumerator GetEnumerator() {
                return this.Rows.GetEnumerator();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public override global::System.Data.DataTable Clone() {
                TMACHINE_EV_PARAM_REG_LINKSDataTable cln = ((TMACHINE_EV_PARAM_REG_LINKSDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataTable CreateInstance() {
                return new TMACHINE_EV_PARAM_REG_LINKSDataTable();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal void InitVars() {
                this.columnMACHINE_EVENT_ID = base.Columns["MACHINE_EVENT_ID"];
                this.columnPARAM_REGION_ID = base.Columns["PARAM_REGION_ID"];
                this.columnLINK_TYPE_ID = base.Columns["LINK_TYPE_ID"];
                this.columnCOMMENT = base.Columns["COMMENT"];
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            private void InitClass() {
                this.columnMACHINE_EVENT_ID = new global::System.Data.DataColumn("MACHINE_EVENT_ID", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnMACHINE_EVENT_ID);
                this.columnPARAM_REGION_ID = new global::System.Data.DataColumn("PARAM_REGION_ID", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnPARAM_REGION_ID);
                this.columnLINK_TYPE_ID = new global::System.Data.DataColumn("LINK_TYPE_ID", typeof(short), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnLINK_TYPE_ID);
                this.columnCOMMENT = new global::System.Data.DataColumn("COMMENT", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCOMMENT);
                this.Constraints.Add(new global::System.Data.UniqueConstraint("Constraint1", new global::System.Data.DataColumn[] {
                                this.columnMACHINE_EVENT_ID,
                                this.columnPARAM_REGION_ID}, true));
                this.columnMACHINE_EVENT_ID.AllowDBNull = false;
                this.columnPARAM_REGION_ID.AllowDBNull = false;
                this.columnLINK_TYPE_ID.AllowDBNull = false;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TMACHINE_EV_PARAM_REG_LINKSRow NewTMACHINE_EV_PARAM_REG_LINKSRow() {
                return ((TMACHINE_EV_PARAM_REG_LINKSRow)(this.NewRow()));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new TMACHINE_EV_PARAM_REG_LINKSRow(builder);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Type GetRowType() {
                return typeof(TMACHINE_EV_PARAM_REG_LINKSRow);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.TMACHINE_EV_PARAM_REG_LINKSRowChanged != null)) {
                    this.TMACHINE_EV_PARAM_REG_LINKSRowChanged(this, new TMACHINE_EV_PARAM_REG_LINKSRowChangeEvent(((TMACHINE_EV_PARAM_REG_LINKSRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.TMACHINE_EV_PARAM_REG_LINKSRowChanging != null)) {
                    this.TMACHINE_EV_PARAM_REG_LINKSRowChanging(this, new TMACHINE_EV_PARAM_REG_LINKSRowChangeEvent(((TMACHINE_EV_PARAM_REG_LINKSRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.TMACHINE_EV_PARAM_REG_LINKSRowDeleted != null)) {
                    this.TMACHINE_EV_PARAM_REG_LINKSRowDeleted(this, new TMACHINE_EV_PARAM_REG_LINKSRowChangeEvent(((TMACHINE_EV_PARAM_REG_LINKSRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.TMACHINE_EV_PARAM_REG_LINKSRowDeleting != null)) {
                    this.TMACHINE_EV_PARAM_REG_LINKSRowDeleting(this, new TMACHINE_EV_PARAM_REG_LINKSRowChangeEvent(((TMACHINE_EV_PARAM_REG_LINKSRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void RemoveTMACHINE_EV_PARAM_REG_LINKSRow(TMACHINE_EV_PARAM_REG_LINKSRow row) {
                this.Rows.Remove(row);
            }
        }
        
        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        [global::System.Serializable()]
        public class TMACHINE_POINT_EVENT_LINKSDataTable : global::System.Data.DataTable, global::System.Collections.IEnumerable {
            
            private global::System.Data.DataColumn columnMACHINE_EVENT_ID;
            
            private global::System.Data.DataColumn columnPOINT_EVENT_ID;
            
            private global::System.Data.DataColumn columnLINK_TYPE_ID;
            
            private global::System.Data.DataColumn columnCOMMENT;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TMACHINE_POINT_EVENT_LINKSDataTable() {
                this.TableName = "TMACHINE_POINT_EVENT_LINKS";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal TMACHINE_POINT_EVENT_LINKSDataTable(global::System.Data.DataTable table) {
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
            protected TMACHINE_POINT_EVENT_LINKSDataTable(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) : 
                    base(info, context) {
                this.InitVars();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn MACHINE_EVENT_IDColumn {
                get {
                    return this.columnMACHINE_EVENT_ID;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn POINT_EVENT_IDColumn {
                get {
                    return this.columnPOINT_EVENT_ID;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn LINK_TYPE_IDColumn {
                get {
                    return this.columnLINK_TYPE_ID;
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
            public TMACHINE_POINT_EVENT_LINKSRow this[int index] {
                get {
                    return ((TMACHINE_POINT_EVENT_LINKSRow)(this.Rows[index]));
                }
            }
            
            public event TMACHINE_POINT_EVENT_LINKSRowChangeEventHandler TMACHINE_POINT_EVENT_LINKSRowChanging;
            
            public event TMACHINE_POINT_EVENT_LINKSRowChangeEventHandler TMACHINE_POINT_EVENT_LINKSRowChanged;
            
            public event TMACHINE_POINT_EVENT_LINKSRowChangeEventHandler TMACHINE_POINT_EVENT_LINKSRowDeleting;
            
            public event TMACHINE_POINT_EVENT_LINKSRowChangeEventHandler TMACHINE_POINT_EVENT_LINKSRowDeleted;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void AddTMACHINE_POINT_EVENT_LINKSRow(TMACHINE_POINT_EVENT_LINKSRow row) {
                this.Rows.Add(row);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TMACHINE_POINT_EVENT_LINKSRow FindByMACHINE_EVENT_ID_POINT_EVENT_ID(int MACHINE_EVENT_ID, int POINT_EVENT_ID) {
                return ((TMACHINE_POINT_EVENT_LINKSRow)(this.Rows.Find(new object[] {
                            MACHINE_EVENT_ID,
                            POINT_EVENT_ID})));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public virtual global::System.Collections.IEnumerator GetEnumerator() {
                return this.Rows.GetEnumerator();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public override global::System.Data.DataTable Clone() {
                TMACHINE_POINT_EVENT_LINKSDataTable cln = ((TMACHINE_POINT_EVENT_LINKSDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataTable CreateInstance() {
                return new TMACHINE_POINT_EVENT_LINKSDataTable();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal void InitVars() {
                this.columnMACHINE_EVENT_ID = base.Columns["MACHINE_EVENT_ID"];
                this.columnPOINT_EVENT_ID = base.Columns["POINT_EVENT_ID"];
                this.columnLINK_TYPE_ID = base.Columns["LINK_TYPE_ID"];
                this.columnCOMMENT = base.Columns["COMMENT"];
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            private void InitClass() {
                this.columnMACHINE_EVENT_ID = new global::System.Data.DataColumn("MACHINE_EVENT_ID", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnMACHINE_EVENT_ID);
                this.columnPOINT_EVENT_ID = new global::System.Data.DataColumn("POINT_EVENT_ID", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnPOINT_EVENT_ID);
                this.columnLINK_TYPE_ID = new global::System.Data.DataColumn("LINK_TYPE_ID", typeof(short), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnLINK_TYPE_ID);
                this.columnCOMMENT = new global::System.Data.DataColumn("COMMENT", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCOMMENT);
                this.Constraints.Add(new global::System.Data.UniqueConstraint("Constraint1", new global::System.Data.DataColumn[] {
                                this.columnMACHINE_EVENT_ID,
                                this.columnPOINT_EVENT_ID}, true));
                this.columnMACHINE_EVENT_ID.AllowDBNull = false;
                this.columnPOINT_EVENT_ID.AllowDBNull = false;
                this.columnLINK_TYPE_ID.AllowDBNull = false;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TMACHINE_POINT_EVENT_LINKSRow NewTMACHINE_POINT_EVENT_LINKSRow() {
                return ((TMACHINE_POINT_EVENT_LINKSRow)(this.NewRow()));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new TMACHINE_POINT_EVENT_LINKSRow(builder);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Type GetRowType() {
                return typeof(TMACHINE_POINT_EVENT_LINKSRow);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.TMACHINE_POINT_EVENT_LINKSRowChanged != null)) {
                    this.TMACHINE_POINT_EVENT_LINKSRowChanged(this, new TMACHINE_POINT_EVENT_LINKSRowChangeEvent(((TMACHINE_POINT_EVENT_LINKSRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.TMACHINE_POINT_EVENT_LINKSRowChanging != null)) {
                    this.TMACHINE_POINT_EVENT_LINKSRowChanging(this, new TMACHINE_POINT_EVENT_LINKSRowChangeEvent(((TMACHINE_POINT_EVENT_LINKSRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.TMACHINE_POINT_EVENT_LINKSRowDeleted != null)) {
                    this.TMACHINE_POINT_EVENT_LINKSRowDeleted(this, new TMACHINE_POINT_EVENT_LINKSRowChangeEvent(((TMACHINE_POINT_EVENT_LINKSRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.TMACHINE_POINT_EVENT_LINKSRowDeleting != null)) {
                    this.TMACHINE_POINT_EVENT_LINKSRowDeleting(this, new TMACHINE_POINT_EVENT_LINKSRowChangeEvent(((TMACHINE_POINT_EVENT_LINKSRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void RemoveTMACHINE_POINT_EVENT_LINKSRow(TMACHINE_POINT_EVENT_LINKSRow row) {
                this.Rows.Remove(row);
            }
        }
        
        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        [global::System.Serializable()]
        public class TPARAM_REGION_VALUESDataTable : global::System.Data.DataTable, global::System.Collections.IEnumerable {
            
            private global::System.Data.DataColumn columnPARAM_REGION_VALUE_ID;
            
            private global::System.Data.DataColumn columnPARAM_REGION_ID;
            
            private global::System.Data.DataColumn columnPOINT_EVENT_ID;
            
            private global::System.Data.DataColumn columnALARM_ENUM_ID;
            
            private global::System.Data.DataColumn columnCOMMENT;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TPARAM_REGION_VALUESDataTable() {
                this.TableName = "TPARAM_REGION_VALUES";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal TPARAM_REGION_VALUESDataTable(global::System.Data.DataTable table) {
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
            protected TPARAM_REGION_VALUESDataTable(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) : 
                    base(info, context) {
                this.InitVars();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn PARAM_REGION_VALUE_IDColumn {
                get {
                    return this.columnPARAM_REGION_VALUE_ID;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn PARAM_REGION_IDColumn {
                get {
                    return this.columnPARAM_REGION_ID;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn POINT_EVENT_IDColumn {
                get {
                    return this.columnPOINT_EVENT_ID;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn ALARM_ENUM_IDColumn {
                get {
                    return this.columnALARM_ENUM_ID;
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
            public TPARAM_REGION_VALUESRow this[int index] {
                get {
                    return ((TPARAM_REGION_VALUESRow)(this.Rows[index]));
                }
            }
            
            public event TPARAM_REGION_VALUESRowChangeEventHandler TPARAM_REGION_VALUESRowChanging;
            
            public event TPARAM_REGION_VALUESRowChangeEventHandler TPARAM_REGION_VALUESRowChanged;
            
            public event TPARAM_REGION_VALUESRowChangeEventHandler TPARAM_REGION_VALUESRowDeleting;
            
            public event TPARAM_REGION_VALUESRowChangeEventHandler TPARAM_REGION_VALUESRowDeleted;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void AddTPARAM_REGION_VALUESRow(TPARAM_REGION_VALUESRow row) {
                this.Rows.Add(row);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TPARAM_REGION_VALUESRow FindByPARAM_REGION_VALUE_ID(int PARAM_REGION_VALUE_ID) {
                return ((TPARAM_REGION_VALUESRow)(this.Rows.Find(new object[] {
                            PARAM_REGION_VALUE_ID})));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public virtual global::System.Collections.IEnumerator GetEnumerator() {
                return this.Rows.GetEnumerator();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public override global::System.Data.DataTable Clone() {
                TPARAM_REGION_VALUESDataTable cln = ((TPARAM_REGION_VALUESDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataTable CreateInstance() {
                return new TPARAM_REGION_VALUESDataTable();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal void InitVars() {
                this.columnPARAM_REGION_VALUE_ID = base.Columns["PARAM_REGION_VALUE_ID"];
                this.columnPARAM_REGION_ID = base.Columns["PARAM_REGION_ID"];
                this.columnPOINT_EVENT_ID = base.Columns["POINT_EVENT_ID"];
                this.columnALARM_ENUM_ID = base.Columns["ALARM_ENUM_ID"];
                this.columnCOMMENT = base.Columns["COMMENT"];
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            private void InitClass() {
                this.columnPARAM_REGION_VALUE_ID = new global::System.Data.DataColumn("PARAM_REGION_VALUE_ID", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnPARAM_REGION_VALUE_ID);
                this.columnPARAM_REGION_ID = new global::System.Data.DataColumn("PARAM_REGION_ID", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnPARAM_REGION_ID);
                this.columnPOINT_EVENT_ID = new global::System.Data.DataColumn("POINT_EVENT_ID", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnPOINT_EVENT_ID);
                this.columnALARM_ENUM_ID = new global::System.Data.DataColumn("ALARM_ENUM_ID", typeof(short), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnALARM_ENUM_ID);
                this.columnCOMMENT = new global::System.Data.DataColumn("COMMENT", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCOMMENT);
                this.Constraints.Add(new global::System.Data.UniqueConstraint("Constraint1", new global::System.Data.DataColumn[] {
                                this.columnPARAM_REGION_VALUE_ID}, true));
                this.columnPARAM_REGION_VALUE_ID.AllowDBNull = false;
                this.columnPARAM_REGION_VALUE_ID.Unique = true;
                this.columnPARAM_REGION_ID.AllowDBNull = false;
                this.columnPOINT_EVENT_ID.AllowDBNull = false;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TPARAM_REGION_VALUESRow NewTPARAM_REGION_VALUESRow() {
                return ((TPARAM_REGION_VALUESRow)(this.NewRow()));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new TPARAM_REGION_VALUESRow(builder);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Type GetRowType() {
                return typeof(TPARAM_REGION_VALUESRow);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.TPARAM_REGION_VALUESRowChanged != null)) {
                    this.TPARAM_REGION_VALUESRowChanged(this, new TPARAM_REGION_VALUESRowChangeEvent(((TPARAM_REGION_VALUESRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.TPARAM_REGION_VALUESRowChanging != null)) {
                    this.TPARAM_REGION_VALUESRowChanging(this, new TPARAM_REGION_VALUESRowChangeEvent(((TPARAM_REGION_VALUESRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.TPARAM_REGION_VALUESRowDeleted != null)) {
                    this.TPARAM_REGION_VALUESRowDeleted(this, new TPARAM_REGION_VALUESRowChangeEvent(((TPARAM_REGION_VALUESRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.TPARAM_REGION_VALUESRowDeleting != null)) {
                    this.TPARAM_REGION_VALUESRowDeleting(this, new TPARAM_REGION_VALUESRowChangeEvent(((TPARAM_REGION_VALUESRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void RemoveTPARAM_REGION_VALUESRow(TPARAM_REGION_VALUESRow row) {
                this.Rows.Remove(row);
            }
        }
        
        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        [global::System.Serializable()]
        public class TPARAM_VALUESDataTable : global::System.Data.DataTable, global::System.Collections.IEnumerable {
            
            private global::System.Data.DataColumn columnPARAM_VALUE_ID;
            
            private global::System.Data.DataColumn columnPARAM_SETTING_ID;
            
            private global::System.Data.DataColumn columnPOINT_EVENT_ID;
            
            private global::System.Data.DataColumn columnPARAM_GROUP_INDEX;
            
            private global::System.Data.DataColumn columnPARAM_VALUE;
            
            private global::System.Data.DataColumn columnCOMMENT;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TPARAM_VALUESDataTable() {
                this.TableName = "TPARAM_VALUES";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal TPARAM_VALUESDataTable(global::System.Data.DataTable table) {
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
            protected TPARAM_VALUESDataTable(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) : 
                    base(info, context) {
                this.InitVars();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn PARAM_VALUE_IDColumn {
                get {
                    return this.columnPARAM_VALUE_ID;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn PARAM_SETTING_IDColumn {
                get {
                    return this.columnPARAM_SETTING_ID;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn POINT_EVENT_IDColumn {
                get {
                    return this.columnPOINT_EVENT_ID;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn PARAM_GROUP_INDEXColumn {
                get {
                    return this.columnPARAM_GROUP_INDEX;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn PARAM_VALUEColumn {
                get {
                    return this.columnPARAM_VALUE;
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
            public TPARAM_VALUESRow this[int index] {
                get {
                    return ((TPARAM_VALUESRow)(this.Rows[index]));
                }
            }
            
            public event TPARAM_VALUESRowChangeEventHandler TPARAM_VALUESRowChanging;
            
            public event TPARAM_VALUESRowChangeEventHandler TPARAM_VALUESRowChanged;
            
            public event TPARAM_VALUESRowChangeEventHandler TPARAM_VALUESRowDeleting;
            
            public event TPARAM_VALUESRowChangeEventHandler TPARAM_VALUESRowDeleted;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void AddTPARAM_VALUESRow(TPARAM_VALUESRow row) {
                this.Rows.Add(row);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TPARAM_VALUESRow FindByPARAM_VALUE_ID(int PARAM_VALUE_ID) {
                return ((TPARAM_VALUESRow)(this.Rows.Find(new object[] {
                            PARAM_VALUE_ID})));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public virtual global::System.Collections.IEnumerator GetEnumerator() {
                return this.Rows.GetEnumerator();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public override global::System.Data.DataTable Clone() {
                TPARAM_VALUESDataTable cln = ((TPARAM_VALUESDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataTable CreateInstance() {
                return new TPARAM_VALUESDataTable();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal void InitVars() {
                this.columnPARAM_VALUE_ID = base.Columns["PARAM_VALUE_ID"];
                this.columnPARAM_SETTING_ID = base.Columns["PARAM_SETTING_ID"];
                this.columnPOINT_EVENT_ID = base.Columns["POINT_EVENT_ID"];
                this.columnPARAM_GROUP_INDEX = base.Columns["PARAM_GROUP_INDEX"];
                this.columnPARAM_VALUE = base.Columns["PARAM_VALUE"];
                this.columnCOMMENT = base.Columns["COMMENT"];
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            private void InitClass() {
                this.columnPARAM_VALUE_ID = new global::System.Data.DataColumn("PARAM_VALUE_ID", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnPARAM_VALUE_ID);
                this.columnPARAM_SETTING_ID = new global::System.Data.DataColumn("PARAM_SETTING_ID", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnPARAM_SETTING_ID);
                this.columnPOINT_EVENT_ID = new global::System.Data.DataColumn("POINT_EVENT_ID", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnPOINT_EVENT_ID);
                this.columnPARAM_GROUP_INDEX = new global::System.Data.DataColumn("PARAM_GROUP_INDEX", typeof(short), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnPARAM_GROUP_INDEX);
                this.columnPARAM_VALUE = new global::System.Data.DataColumn("PARAM_VALUE", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnPARAM_VALUE);
                this.columnCOMMENT = new global::System.Data.DataColumn("COMMENT", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCOMMENT);
                this.Constraints.Add(new global::System.Data.UniqueConstraint("Constraint1", new global::System.Data.DataColumn[] {
                                this.columnPARAM_VALUE_ID}, true));
                this.columnPARAM_VALUE_ID.AllowDBNull = false;
                this.columnPARAM_VALUE_ID.Unique = true;
                this.columnPARAM_SETTING_ID.AllowDBNull = false;
                this.columnPOINT_EVENT_ID.AllowDBNull = false;
                this.columnPARAM_VALUE.AllowDBNull = false;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TPARAM_VALUESRow NewTPARAM_VALUESRow() {
                return ((TPARAM_VALUESRow)(this.NewRow()));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new TPARAM_VALUESRow(builder);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Type GetRowType() {
                return typeof(TPARAM_VALUESRow);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.TPARAM_VALUESRowChanged != null)) {
                    this.TPARAM_VALUESRowChanged(this, new TPARAM_VALUESRowChangeEvent(((TPARAM_VALUESRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.TPARAM_VALUESRowChanging != null)) {
                    this.TPARAM_VALUESRowChanging(this, new TPARAM_VALUESRowChangeEvent(((TPARAM_VALUESRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.TPARAM_VALUESRowDeleted != null)) {
                    this.TPARAM_VALUESRowDeleted(this, new TPARAM_VALUESRowChangeEvent(((TPARAM_VALUESRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.TPARAM_VALUESRowDeleting != null)) {
                    this.TPARAM_VALUESRowDeleting(this, new TPARAM_VALUESRowChangeEvent(((TPARAM_VALUESRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void RemoveTPARAM_VALUESRow(TPARAM_VALUESRow row) {
                this.Rows.Remove(row);
            }
        }
        
        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        [global::System.Serializable()]
        public class TPOINT_EVENTSDataTable : global::System.Data.DataTable, global::System.Collections.IEnumerable {
            
            private global::System.Data.DataColumn columnPOINT_EVENT_ID;
            
            private global::System.Data.DataColumn columnPOINT_SETTING_ID;
            
            private global::System.Data.DataColumn columnMACHINE_ID;
            
            private global::System.Data.DataColumn columnSUB_MACHINE_ID;
            
            private global::System.Data.DataColumn columnPOINT_EVENT_TIME;
            
            private global::System.Data.DataColumn columnPOINT_EVENT_GROUP_INDEX;
            
            private global::System.Data.DataColumn columnPOINT_EVENT_SYNCHRO_INDEX;
            
            private global::System.Data.DataColumn columnCOMMENT;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TPOINT_EVENTSDataTable() {
                this.TableName = "TPOINT_EVENTS";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal TPOINT_EVENTSDataTable(global::System.Data.DataTable table) {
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
            protected TPOINT_EVENTSDataTable(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) : 
                    base(info, context) {
                this.InitVars();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn POINT_EVENT_IDColumn {
                get {
                    return this.columnPOINT_EVENT_ID;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn POINT_SETTING_IDColumn {
                get {
                    return this.columnPOINT_SETTING_ID;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn MACHINE_IDColumn {
                get {
                    return this.columnMACHINE_ID;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn SUB_MACHINE_IDColumn {
                get {
                    return this.columnSUB_MACHINE_ID;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn POINT_EVENT_TIMEColumn {
                get {
                    return this.columnPOINT_EVENT_TIME;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn POINT_EVENT_GROUP_INDEXColumn {
                get {
                    return this.columnPOINT_EVENT_GROUP_INDEX;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn POINT_EVENT_SYNCHRO_INDEXColumn {
                get {
                    return this.columnPOINT_EVENT_SYNCHRO_INDEX;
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
            public TPOINT_EVENTSRow this[int index] {
                get {
                    return ((TPOINT_EVENTSRow)(this.Rows[index]));
                }
            }
            
            public event TPOINT_EVENTSRowChangeEventHandler TPOINT_EVENTSRowChanging;
            
            public event TPOINT_EVENTSRowChangeEventHandler TPOINT_EVENTSRowChanged;
            
            public event TPOINT_EVENTSRowChangeEventHandler TPOINT_EVENTSRowDeleting;
            
            public event TPOINT_EVENTSRowChangeEventHandler TPOINT_EVENTSRowDeleted;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void AddTPOINT_EVENTSRow(TPOINT_EVENTSRow row) {
                this.Rows.Add(row);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TPOINT_EVENTSRow FindByPOINT_EVENT_ID(int POINT_EVENT_ID) {
                return ((TPOINT_EVENTSRow)(this.Rows.Find(new object[] {
                            POINT_EVENT_ID})));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public virtual global::System.Collections.IEnumerator GetEnumerator() {
                return this.Rows.GetEnumerator();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public override global::System.Data.DataTable Clone() {
                TPOINT_EVENTSDataTable cln = ((TPOINT_EVENTSDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataTable CreateInstance() {
                return new TPOINT_EVENTSDataTable();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal void InitVars() {
                this.columnPOINT_EVENT_ID = base.Columns["POINT_EVENT_ID"];
                this.columnPOINT_SETTING_ID = base.Columns["POINT_SETTING_ID"];
                this.columnMACHINE_ID = base.Columns["MACHINE_ID"];
                this.columnSUB_MACHINE_ID = base.Columns["SUB_MACHINE_ID"];
                this.columnPOINT_EVENT_TIME = base.Columns["POINT_EVENT_TIME"];
                this.columnPOINT_EVENT_GROUP_INDEX = base.Columns["POINT_EVENT_GROUP_INDEX"];
                this.columnPOINT_EVENT_SYNCHRO_INDEX = base.Columns["POINT_EVENT_SYNCHRO_INDEX"];
                this.columnCOMMENT = base.Columns["COMMENT"];
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            private void InitClass() {
                this.columnPOINT_EVENT_ID = new global::System.Data.DataColumn("POINT_EVENT_ID", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnPOINT_EVENT_ID);
                this.columnPOINT_SETTING_ID = new global::System.Data.DataColumn("POINT_SETTING_ID", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnPOINT_SETTING_ID);
                this.columnMACHINE_ID = new global::System.Data.DataColumn("MACHINE_ID", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnMACHINE_ID);
                this.columnSUB_MACHINE_ID = new global::System.Data.DataColumn("SUB_MACHINE_ID", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSUB_MACHINE_ID);
                this.columnPOINT_EVENT_TIME = new global::System.Data.DataColumn("POINT_EVENT_TIME", typeof(global::System.DateTime), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnPOINT_EVENT_TIME);
                this.columnPOINT_EVENT_GROUP_INDEX = new global::System.Data.DataColumn("POINT_EVENT_GROUP_INDEX", typeof(short), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnPOINT_EVENT_GROUP_INDEX);
                this.columnPOINT_EVENT_SYNCHRO_INDEX = new global::System.Data.DataColumn("POINT_EVENT_SYNCHRO_INDEX", typeof(short), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnPOINT_EVENT_SYNCHRO_INDEX);
                this.columnCOMMENT = new global::System.Data.DataColumn("COMMENT", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCOMMENT);
                this.Constraints.Add(new global::System.Data.UniqueConstraint("Constraint1", new global::System.Data.DataColumn[] {
                                this.columnPOINT_EVENT_ID}, true));
                this.columnPOINT_EVENT_ID.AllowDBNull = false;
                this.columnPOINT_EVENT_ID.Unique = true;
                this.columnMACHINE_ID.AllowDBNull = false;
                this.columnPOINT_EVENT_TIME.AllowDBNull = false;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TPOINT_EVENTSRow NewTPOINT_EVENTSRow() {
                return ((TPOINT_EVENTSRow)(this.NewRow()));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new TPOINT_EVENTSRow(builder);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Type GetRowType() {
                return typeof(TPOINT_EVENTSRow);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.TPOINT_EVENTSRowChanged != null)) {
                    this.TPOINT_EVENTSRowChanged(this, new TPOINT_EVENTSRowChangeEvent(((TPOINT_EVENTSRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.TPOINT_EVENTSRowChanging != null)) {
                    this.TPOINT_EVENTSRowChanging(this, new TPOINT_EVENTSRowChangeEvent(((TPOINT_EVENTSRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.TPOINT_EVENTSRowDeleted != null)) {
                    this.TPOINT_EVENTSRowDeleted(this, new TPOINT_EVENTSRowChangeEvent(((TPOINT_EVENTSRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.TPOINT_EVENTSRowDeleting != null)) {
                    this.TPOINT_EVENTSRowDeleting(this, new TPOINT_EVENTSRowChangeEvent(((TPOINT_EVENTSRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void RemoveTPOINT_EVENTSRow(TPOINT_EVENTSRow row) {
                this.Rows.Remove(row);
            }
        }
        
        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        [global::System.Serializable()]
        public class TPOINT_EVENT_LINKSDataTable : global::System.Data.DataTable, global::System.Collections.IEnumerable {
            
            private global::System.Data.DataColumn columnCAUSE_POINT_EVENT_ID;
            
            private global::System.Data.DataColumn columnCONSEQ_POINT_EVENT_ID;
            
            private global::System.Data.DataColumn columnLINK_TYPE_ID;
            
            private global::System.Data.DataColumn columnCOMMENT;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TPOINT_EVENT_LINKSDataTable() {
                this.TableName = "TPOINT_EVENT_LINKS";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal TPOINT_EVENT_LINKSDataTable(global::System.Data.DataTable table) {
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
            protected TPOINT_EVENT_LINKSDataTable(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) : 
                    base(info, context) {
                this.InitVars();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn CAUSE_POINT_EVENT_IDColumn {
                get {
                    return this.columnCAUSE_POINT_EVENT_ID;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn CONSEQ_POINT_EVENT_IDColumn {
                get {
                    return this.columnCONSEQ_POINT_EVENT_ID;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn LINK_TYPE_IDColumn {
                get {
                    return this.columnLINK_TYPE_ID;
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
            public TPOINT_EVENT_LINKSRow this[int index] {
                get {
                    return ((TPOINT_EVENT_LINKSRow)(this.Rows[index]));
                }
            }
            
            public event TPOINT_EVENT_LINKSRowChangeEventHandler TPOINT_EVENT_LINKSRowChanging;
            
            public event TPOINT_EVENT_LINKSRowChangeEventHandler TPOINT_EVENT_LINKSRowChanged;
            
            public event TPOINT_EVENT_LINKSRowChangeEventHandler TPOINT_EVENT_LINKSRowDeleting;
            
            public event TPOINT_EVENT_LINKSRowChangeEventHandler TPOINT_EVENT_LINKSRowDeleted;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void AddTPOINT_EVENT_LINKSRow(TPOINT_EVENT_LINKSRow row) {
                this.Rows.Add(row);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TPOINT_EVENT_LINKSRow FindByCAUSE_POINT_EVENT_ID_CONSEQ_POINT_EVENT_ID(int CAUSE_POINT_EVENT_ID, int CONSEQ_POINT_EVENT_ID) {
                return ((TPOINT_EVENT_LINKSRow)(this.Rows.Find(new object[] {
                            CAUSE_POINT_EVENT_ID,
                            CONSEQ_POINT_EVENT_ID})));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public virtual global::System.Collections.IEnumerator GetEnumerator() {
                return this.Rows.GetEnumerator();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public override global::System.Data.DataTable Clone() {
                TPOINT_EVENT_LINKSDataTable cln = ((TPOINT_EVENT_LINKSDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataTable CreateInstance() {
                return new TPOINT_EVENT_LINKSDataTable();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal void InitVars() {
                this.columnCAUSE_POINT_EVENT_ID = base.Columns["CAUSE_POINT_EVENT_ID"];
                this.columnCONSEQ_POINT_EVENT_ID = base.Columns["CONSEQ_POINT_EVENT_ID"];
                this.columnLINK_TYPE_ID = base.Columns["LINK_TYPE_ID"];
                this.columnCOMMENT = base.Columns["COMMENT"];
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            private void InitClass() {
                this.columnCAUSE_POINT_EVENT_ID = new global::System.Data.DataColumn("CAUSE_POINT_EVENT_ID", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCAUSE_POINT_EVENT_ID);
                this.columnCONSEQ_POINT_EVENT_ID = new global::System.Data.DataColumn("CONSEQ_POINT_EVENT_ID", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCONSEQ_POINT_EVENT_ID);
                this.columnLINK_TYPE_ID = new global::System.Data.DataColumn("LINK_TYPE_ID", typeof(short), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnLINK_TYPE_ID);
                this.columnCOMMENT = new global::System.Data.DataColumn("COMMENT", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCOMMENT);
                this.Constraints.Add(new global::System.Data.UniqueConstraint("Constraint1", new global::System.Data.DataColumn[] {
                                this.columnCAUSE_POINT_EVENT_ID,
                                this.columnCONSEQ_POINT_EVENT_ID}, true));
                this.columnCAUSE_POINT_EVENT_ID.AllowDBNull = false;
                this.columnCONSEQ_POINT_EVENT_ID.AllowDBNull = false;
                this.columnLINK_TYPE_ID.AllowDBNull = false;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TPOINT_EVENT_LINKSRow NewTPOINT_EVENT_LINKSRow() {
                return ((TPOINT_EVENT_LINKSRow)(this.NewRow()));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new TPOINT_EVENT_LINKSRow(builder);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Type GetRowType() {
                return typeof(TPOINT_EVENT_LINKSRow);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.TPOINT_EVENT_LINKSRowChanged != null)) {
                    this.TPOINT_EVENT_LINKSRowChanged(this, new TPOINT_EVENT_LINKSRowChangeEvent(((TPOINT_EVENT_LINKSRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.TPOINT_EVENT_LINKSRowChanging != null)) {
                    this.TPOINT_EVENT_LINKSRowChanging(this, new TPOINT_EVENT_LINKSRowChangeEvent(((TPOINT_EVENT_LINKSRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.TPOINT_EVENT_LINKSRowDeleted != null)) {
                    this.TPOINT_EVENT_LINKSRowDeleted(this, new TPOINT_EVENT_LINKSRowChangeEvent(((TPOINT_EVENT_LINKSRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.TPOINT_EVENT_LINKSRowDeleting != null)) {
                    this.TPOINT_EVENT_LINKSRowDeleting(this, new TPOINT_EVENT_LINKSRowChangeEvent(((TPOINT_EVENT_LINKSRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void RemoveTPOINT_EVENT_LINKSRow(TPOINT_EVENT_LINKSRow row) {
                this.Rows.Remove(row);
            }
        }
        
        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        [global::System.Serializable()]
        public class TSPECTRUM_DATADataTable : global::System.Data.DataTable, global::System.Collections.IEnumerable {
            
            private global::System.Data.DataColumn columnSPECTRUM_DATA_ID;
            
            private global::System.Data.DataColumn columnSPECTRUM_DATA;
            
            private global::System.Data.DataColumn columnSPECTRUM_VALIDITY;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TSPECTRUM_DATADataTable() {
                this.TableName = "TSPECTRUM_DATA";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal TSPECTRUM_DATADataTable(global::System.Data.DataTable table) {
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
            protected TSPECTRUM_DATADataTable(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) : 
                    base(info, context) {
                this.InitVars();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn SPECTRUM_DATA_IDColumn {
                get {
                    return this.columnSPECTRUM_DATA_ID;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn SPECTRUM_DATAColumn {
                get {
                    return this.columnSPECTRUM_DATA;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn SPECTRUM_VALIDITYColumn {
                get {
                    return this.columnSPECTRUM_VALIDITY;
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
            public TSPECTRUM_DATARow this[int index] {
                get {
                    return ((TSPECTRUM_DATARow)(this.Rows[index]));
                }
            }
            
            public event TSPECTRUM_DATARowChangeEventHandler TSPECTRUM_DATARowChanging;
            
            public event TSPECTRUM_DATARowChangeEventHandler TSPECTRUM_DATARowChanged;
            
            public event TSPECTRUM_DATARowChangeEventHandler TSPECTRUM_DATARowDeleting;
            
            public event TSPECTRUM_DATARowChangeEventHandler TSPECTRUM_DATARowDeleted;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void AddTSPECTRUM_DATARow(TSPECTRUM_DATARow row) {
                this.Rows.Add(row);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TSPECTRUM_DATARow FindBySPECTRUM_DATA_ID(int SPECTRUM_DATA_ID) {
                return ((TSPECTRUM_DATARow)(this.Rows.Find(new object[] {
                            SPECTRUM_DATA_ID})));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public virtual global::System.Collections.IEnumerator GetEnumerator() {
                return this.Rows.GetEnumerator();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public override global::System.Data.DataTable Clone() {
                TSPECTRUM_DATADataTable cln = ((TSPECTRUM_DATADataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataTable CreateInstance() {
                return new TSPECTRUM_DATADataTable();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal void InitVars() {
                this.columnSPECTRUM_DATA_ID = base.Columns["SPECTRUM_DATA_ID"];
                this.columnSPECTRUM_DATA = base.Columns["SPECTRUM_DATA"];
                this.columnSPECTRUM_VALIDITY = base.Columns["SPECTRUM_VALIDITY"];
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            private void InitClass() {
                this.columnSPECTRUM_DATA_ID = new global::System.Data.DataColumn("SPECTRUM_DATA_ID", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSPECTRUM_DATA_ID);
                this.columnSPECTRUM_DATA = new global::System.Data.DataColumn("SPECTRUM_DATA", typeof(byte[]), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSPECTRUM_DATA);
                this.columnSPECTRUM_VALIDITY = new global::System.Data.DataColumn("SPECTRUM_VALIDITY", typeof(short), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSPECTRUM_VALIDITY);
                this.Constraints.Add(new global::System.Data.UniqueConstraint("Constraint1", new global::System.Data.DataColumn[] {
                                this.columnSPECTRUM_DATA_ID}, true));
                this.columnSPECTRUM_DATA_ID.AllowDBNull = false;
                this.columnSPECTRUM_DATA_ID.Unique = true;
                this.columnSPECTRUM_DATA.AllowDBNull = false;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TSPECTRUM_DATARow NewTSPECTRUM_DATARow() {
                return ((TSPECTRUM_DATARow)(this.NewRow()));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new TSPECTRUM_DATARow(builder);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Type GetRowType() {
                return typeof(TSPECTRUM_DATARow);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.TSPECTRUM_DATARowChanged != null)) {
                    this.TSPECTRUM_DATARowChanged(this, new TSPECTRUM_DATARowChangeEvent(((TSPECTRUM_DATARow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.TSPECTRUM_DATARowChanging != null)) {
                    this.TSPECTRUM_DATARowChanging(this, new TSPECTRUM_DATARowChangeEvent(((TSPECTRUM_DATARow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.TSPECTRUM_DATARowDeleted != null)) {
                    this.TSPECTRUM_DATARowDeleted(this, new TSPECTRUM_DATARowChangeEvent(((TSPECTRUM_DATARow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.TSPECTRUM_DATARowDeleting != null)) {
                    this.TSPECTRUM_DATARowDeleting(this, new TSPECTRUM_DATARowChangeEvent(((TSPECTRUM_DATARow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void RemoveTSPECTRUM_DATARow(TSPECTRUM_DATARow row) {
                this.Rows.Remove(row);
            }
        }
        
        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        [global::System.Serializable()]
        public class TSPECTRUM_VALUESDataTable : global::System.Data.DataTable, global::System.Collections.IEnumerable {
            
            private global::System.Data.DataColumn columnSPECTRUM_VALUE_ID;
            
            private global::System.Data.DataColumn columnSPECTRUM_SETTING_ID;
            
            private global::System.Data.DataColumn columnPOINT_EVENT_ID;
            
            private global::System.Data.DataColumn columnSPECTRUM_DATA_ID;
            
            private global::System.Data.DataColumn columnCOMMENT;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TSPECTRUM_VALUESDataTable() {
                this.TableName = "TSPECTRUM_VALUES";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal TSPECTRUM_VALUESDataTable(global::System.Data.DataTable table) {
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
            protected TSPECTRUM_VALUESDataTable(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) : 
                    base(info, context) {
                this.InitVars();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn SPECTRUM_VALUE_IDColumn {
                get {
                    return this.columnSPECTRUM_VALUE_ID;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn SPECTRUM_SETTING_IDColumn {
                get {
                    return this.columnSPECTRUM_SETTING_ID;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn POINT_EVENT_IDColumn {
                get {
                    return this.columnPOINT_EVENT_ID;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn SPECTRUM_DATA_IDColumn {
                get {
                    return this.columnSPECTRUM_DATA_ID;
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
            public TSPECTRUM_VALUESRow this[int index] {
                get {
                    return ((TSPECTRUM_VALUESRow)(this.Rows[index]));
                }
            }
            
            public event TSPECTRUM_VALUESRowChangeEventHandler TSPECTRUM_VALUESRowChanging;
            
            public event TSPECTRUM_VALUESRowChangeEventHandler TSPECTRUM_VALUESRowChanged;
            
            public event TSPECTRUM_VALUESRowChangeEventHandler TSPECTRUM_VALUESRowDeleting;
            
            public event TSPECTRUM_VALUESRowChangeEventHandler TSPECTRUM_VALUESRowDeleted;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void AddTSPECTRUM_VALUESRow(TSPECTRUM_VALUESRow row) {
                this.Rows.Add(row);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TSPECTRUM_VALUESRow FindBySPECTRUM_VALUE_ID(int SPECTRUM_VALUE_ID) {
                return ((TSPECTRUM_VALUESRow)(this.Rows.Find(new object[] {
                            SPECTRUM_VALUE_ID})));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public virtual global::System.Collections.IEnumerator GetEnumerator() {
                return this.Rows.GetEnumerator();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public override global::System.Data.DataTable Clone() {
                TSPECTRUM_VALUESDataTable cln = ((TSPECTRUM_VALUESDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataTable CreateInstance() {
                return new TSPECTRUM_VALUESDataTable();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal void InitVars() {
                this.columnSPECTRUM_VALUE_ID = base.Columns["SPECTRUM_VALUE_ID"];
                this.columnSPECTRUM_SETTING_ID = base.Columns["SPECTRUM_SETTING_ID"];
                this.columnPOINT_EVENT_ID = base.Columns["POINT_EVENT_ID"];
                this.columnSPECTRUM_DATA_ID = base.Columns["SPECTRUM_DATA_ID"];
                this.columnCOMMENT = base.Columns["COMMENT"];
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            private void InitClass() {
                this.columnSPECTRUM_VALUE_ID = new global::System.Data.DataColumn("SPECTRUM_VALUE_ID", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSPECTRUM_VALUE_ID);
                this.columnSPECTRUM_SETTING_ID = new global::System.Data.DataColumn("SPECTRUM_SETTING_ID", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSPECTRUM_SETTING_ID);
                this.columnPOINT_EVENT_ID = new global::System.Data.DataColumn("POINT_EVENT_ID", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnPOINT_EVENT_ID);
                this.columnSPECTRUM_DATA_ID = new global::System.Data.DataColumn("SPECTRUM_DATA_ID", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSPECTRUM_DATA_ID);
                this.columnCOMMENT = new global::System.Data.DataColumn("COMMENT", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCOMMENT);
                this.Constraints.Add(new global::System.Data.UniqueConstraint("Constraint1", new global::System.Data.DataColumn[] {
                                this.columnSPECTRUM_VALUE_ID}, true));
                this.columnSPECTRUM_VALUE_ID.AllowDBNull = false;
                this.columnSPECTRUM_VALUE_ID.Unique = true;
                this.columnSPECTRUM_SETTING_ID.AllowDBNull = false;
                this.columnPOINT_EVENT_ID.AllowDBNull = false;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TSPECTRUM_VALUESRow NewTSPECTRUM_VALUESRow() {
                return ((TSPECTRUM_VALUESRow)(this.NewRow()));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new TSPECTRUM_VALUESRow(builder);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Type GetRowType() {
                return typeof(TSPECTRUM_VALUESRow);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.TSPECTRUM_VALUESRowChanged != null)) {
                    this.TSPECTRUM_VALUESRowChanged(this, new TSPECTRUM_VALUESRowChangeEvent(((TSPECTRUM_VALUESRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.TSPECTRUM_VALUESRowChanging != null)) {
                    this.TSPECTRUM_VALUESRowChanging(this, new TSPECTRUM_VALUESRowChangeEvent(((TSPECTRUM_VALUESRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.TSPECTRUM_VALUESRowDeleted != null)) {
                    this.TSPECTRUM_VALUESRowDeleted(this, new TSPECTRUM_VALUESRowChangeEvent(((TSPECTRUM_VALUESRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.TSPECTRUM_VALUESRowDeleting != null)) {
                    this.TSPECTRUM_VALUESRowDeleting(this, new TSPECTRUM_VALUESRowChangeEvent(((TSPECTRUM_VALUESRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void RemoveTSPECTRUM_VALUESRow(TSPECTRUM_VALUESRow row) {
                this.Rows.Remove(row);
            }
        }
        
        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        [global::System.Serializable()]
        public class TSUB_MACHINE_EVENTSDataTable : global::System.Data.DataTable, global::System.Collections.IEnumerable {
            
            private global::System.Data.DataColumn columnMACHINE_EVENT_ID;
            
            private global::System.Data.DataColumn columnSUB_MACHINE_ID;
            
            private global::System.Data.DataColumn columnCOMMENT;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TSUB_MACHINE_EVENTSDataTable() {
                this.TableName = "TSUB_MACHINE_EVENTS";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal TSUB_MACHINE_EVENTSDataTable(global::System.Data.DataTable table) {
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
            protected TSUB_MACHINE_EVENTSDataTable(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) : 
                    base(info, context) {
                this.InitVars();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn MACHINE_EVENT_IDColumn {
                get {
                    return this.columnMACHINE_EVENT_ID;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn SUB_MACHINE_IDColumn {
                get {
                    return this.columnSUB_MACHINE_ID;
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
            public TSUB_MACHINE_EVENTSRow this[int index] {
                get {
                    return ((TSUB_MACHINE_EVENTSRow)(this.Rows[index]));
                }
            }
            
            public event TSUB_MACHINE_EVENTSRowChangeEventHandler TSUB_MACHINE_EVENTSRowChanging;
            
            public event TSUB_MACHINE_EVENTSRowChangeEventHandler TSUB_MACHINE_EVENTSRowChanged;
            
            public event TSUB_MACHINE_EVENTSRowChangeEventHandler TSUB_MACHINE_EVENTSRowDeleting;
            
            public event TSUB_MACHINE_EVENTSRowChangeEventHandler TSUB_MACHINE_EVENTSRowDeleted;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void AddTSUB_MACHINE_EVENTSRow(TSUB_MACHINE_EVENTSRow row) {
                this.Rows.Add(row);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TSUB_MACHINE_EVENTSRow FindByMACHINE_EVENT_ID_SUB_MACHINE_ID(int MACHINE_EVENT_ID, int SUB_MACHINE_ID) {
                return ((TSUB_MACHINE_EVENTSRow)(this.Rows.Find(new object[] {
                            MACHINE_EVENT_ID,
                            SUB_MACHINE_ID})));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public virtual global::System.Collections.IEnumerator GetEnumerator() {
                return this.Rows.GetEnumerator();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public override global::System.Data.DataTable Clone() {
                TSUB_MACHINE_EVENTSDataTable cln = ((TSUB_MACHINE_EVENTSDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataTable CreateInstance() {
                return new TSUB_MACHINE_EVENTSDataTable();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal void InitVars() {
                this.columnMACHINE_EVENT_ID = base.Columns["MACHINE_EVENT_ID"];
                this.columnSUB_MACHINE_ID = base.Columns["SUB_MACHINE_ID"];
                this.columnCOMMENT = base.Columns["COMMENT"];
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            private void InitClass() {
                this.columnMACHINE_EVENT_ID = new global::System.Data.DataColumn("MACHINE_EVENT_ID", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnMACHINE_EVENT_ID);
                this.columnSUB_MACHINE_ID = new global::System.Data.DataColumn("SUB_MACHINE_ID", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSUB_MACHINE_ID);
                this.columnCOMMENT = new global::System.Data.DataColumn("COMMENT", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCOMMENT);
                this.Constraints.Add(new global::System.Data.UniqueConstraint("Constraint1", new global::System.Data.DataColumn[] {
                                this.columnMACHINE_EVENT_ID,
                                this.columnSUB_MACHINE_ID}, true));
                this.columnMACHINE_EVENT_ID.AllowDBNull = false;
                this.columnSUB_MACHINE_ID.AllowDBNull = false;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TSUB_MACHINE_EVENTSRow NewTSUB_MACHINE_EVENTSRow() {
                return ((TSUB_MACHINE_EVENTSRow)(this.NewRow()));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new TSUB_MACHINE_EVENTSRow(builder);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Type GetRowType() {
                return typeof(TSUB_MACHINE_EVENTSRow);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.TSUB_MACHINE_EVENTSRowChanged != null)) {
                    this.TSUB_MACHINE_EVENTSRowChanged(this, new TSUB_MACHINE_EVENTSRowChangeEvent(((TSUB_MACHINE_EVENTSRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.TSUB_MACHINE_EVENTSRowChanging != null)) {
                    this.TSUB_MACHINE_EVENTSRowChanging(this, new TSUB_MACHINE_EVENTSRowChangeEvent(((TSUB_MACHINE_EVENTSRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.TSUB_MACHINE_EVENTSRowDeleted != null)) {
                    this.TSUB_MACHINE_EVENTSRowDeleted(this, new TSUB_MACHINE_EVENTSRowChangeEvent(((TSUB_MACHINE_EVENTSRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.TSUB_MACHINE_EVENTSRowDeleting != null)) {
                    this.TSUB_MACHINE_EVENTSRowDeleting(this, new TSUB_MACHINE_EVENTSRowChangeEvent(((TSUB_MACHINE_EVENTSRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void RemoveTSUB_MACHINE_EVENTSRow(TSUB_MACHINE_EVENTSRow row) {
                this.Rows.Remove(row);
            }
        }
        
        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        [global::System.Serializable()]
        public class TSYNC_DATADataTable : global::System.Data.DataTable, global::System.Collections.IEnumerable {
            
            private global::System.Data.DataColumn columnSYNC_DATA_ID;
            
            private global::System.Data.DataColumn columnWAVE_DATA_ID;
            
            private global::System.Data.DataColumn columnPOINT_SETTING_ID;
            
            private global::System.Data.DataColumn columnSYNC_DATA;
            
            private global::System.Data.DataColumn columnCOUNT;
            
            private global::System.Data.DataColumn columnTIME_PRECISION;
            
            private global::System.Data.DataColumn columnREV_NUMBER;
            
            private global::System.Data.DataColumn columnPOINT_NUMBER;
            
            private global::System.Data.DataColumn columnRESERVE_1;
            
            private global::System.Data.DataColumn columnRESERVE_2;
            
            private global::System.Data.DataColumn columnRESERVE_3;
            
            private global::System.Data.DataColumn columnRESERVE_4;
            
            private global::System.Data.DataColumn columnRESERVE_5;
            
            private global::System.Data.DataColumn columnRESERVE_6;
            
            private global::System.Data.DataColumn columnRESERVE_7;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TSYNC_DATADataTable() {
                this.TableName = "TSYNC_DATA";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal TSYNC_DATADataTable(global::System.Data.DataTable table) {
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
            protected TSYNC_DATADataTable(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) : 
                    base(info, context) {
                this.InitVars();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn SYNC_DATA_IDColumn {
                get {
                    return this.columnSYNC_DATA_ID;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn WAVE_DATA_IDColumn {
                get {
                    return this.columnWAVE_DATA_ID;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn POINT_SETTING_IDColumn {
                get {
                    return this.columnPOINT_SETTING_ID;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn SYNC_DATAColumn {
                get {
                    return this.columnSYNC_DATA;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn COUNTColumn {
                get {
                    return this.columnCOUNT;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn TIME_PRECISIONColumn {
                get {
                    return this.columnTIME_PRECISION;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn REV_NUMBERColumn {
                get {
                    return this.columnREV_NUMBER;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn POINT_NUMBERColumn {
                get {
                    return this.columnPOINT_NUMBER;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn RESERVE_1Column {
                get {
                    return this.columnRESERVE_1;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn RESERVE_2Column {
                get {
                    return this.columnRESERVE_2;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn RESERVE_3Column {
                get {
                    return this.columnRESERVE_3;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn RESERVE_4Column {
                get {
                    return this.columnRESERVE_4;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn RESERVE_5Column {
                get {
                    return this.columnRESERVE_5;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn RESERVE_6Column {
                get {
                    return this.columnRESERVE_6;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn RESERVE_7Column {
                get {
                    return this.columnRESERVE_7;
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
            public TSYNC_DATARow this[int index] {
                get {
                    return ((TSYNC_DATARow)(this.Rows[index]));
                }
            }
            
            public event TSYNC_DATARowChangeEventHandler TSYNC_DATARowChanging;
            
            public event TSYNC_DATARowChangeEventHandler TSYNC_DATARowChanged;
            
            public event TSYNC_DATARowChangeEventHandler TSYNC_DATARowDeleting;
            
            public event TSYNC_DATARowChangeEventHandler TSYNC_DATARowDeleted;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void AddTSYNC_DATARow(TSYNC_DATARow row) {
                this.Rows.Add(row);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TSYNC_DATARow FindBySYNC_DATA_ID(int SYNC_DATA_ID) {
                return ((TSYNC_DATARow)(this.Rows.Find(new object[] {
                            SYNC_DATA_ID})));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public virtual global::System.Collections.IEnumerator GetEnumerator() {
                return this.Rows.GetEnumerator();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public override global::System.Data.DataTable Clone() {
                TSYNC_DATADataTable cln = ((TSYNC_DATADataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataTable CreateInstance() {
                return new TSYNC_DATADataTable();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal void InitVars() {
                this.columnSYNC_DATA_ID = base.Columns["SYNC_DATA_ID"];
                this.columnWAVE_DATA_ID = base.Columns["WAVE_DATA_ID"];
                this.columnPOINT_SETTING_ID = base.Columns["POINT_SETTING_ID"];
                this.columnSYNC_DATA = base.Columns["SYNC_DATA"];
                this.columnCOUNT = base.Columns["COUNT"];
                this.columnTIME_PRECISION = base.Columns["TIME_PRECISION"];
                this.columnREV_NUMBER = base.Columns["REV_NUMBER"];
                this.columnPOINT_NUMBER = base.Columns["POINT_NUMBER"];
                this.columnRESERVE_1 = base.Columns["RESERVE_1"];
                this.columnRESERVE_2 = base.Columns["RESERVE_2"];
                this.columnRESERVE_3 = base.Columns["RESERVE_3"];
                this.columnRESERVE_4 = base.Columns["RESERVE_4"];
                this.columnRESERVE_5 = base.Columns["RESERVE_5"];
                this.columnRESERVE_6 = base.Columns["RESERVE_6"];
                this.columnRESERVE_7 = base.Columns["RESERVE_7"];
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            private void InitClass() {
                this.columnSYNC_DATA_ID = new global::System.Data.DataColumn("SYNC_DATA_ID", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSYNC_DATA_ID);
                this.columnWAVE_DATA_ID = new global::System.Data.DataColumn("WAVE_DATA_ID", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnWAVE_DATA_ID);
                this.columnPOINT_SETTING_ID = new global::System.Data.DataColumn("POINT_SETTING_ID", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnPOINT_SETTING_ID);
                this.columnSYNC_DATA = new global::System.Data.DataColumn("SYNC_DATA", typeof(byte[]), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSYNC_DATA);
                this.columnCOUNT = new global::System.Data.DataColumn("COUNT", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCOUNT);
                this.columnTIME_PRECISION = new global::System.Data.DataColumn("TIME_PRECISION", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnTIME_PRECISION);
                this.columnREV_NUMBER = new global::System.Data.DataColumn("REV_NUMBER", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnREV_NUMBER);
                this.columnPOINT_NUMBER = new global::System.Data.DataColumn("POINT_NUMBER", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnPOINT_NUMBER);
                this.columnRESERVE_1 = new global::System.Data.DataColumn("RESERVE_1", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnRESERVE_1);
                this.columnRESERVE_2 = new global::System.Data.DataColumn("RESERVE_2", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnRESERVE_2);
                this.columnRESERVE_3 = new global::System.Data.DataColumn("RESERVE_3", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnRESERVE_3);
                this.columnRESERVE_4 = new global::System.Data.DataColumn("RESERVE_4", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnRESERVE_4);
                this.columnRESERVE_5 = new global::System.Data.DataColumn("RESERVE_5", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnRESERVE_5);
                this.columnRESERVE_6 = new global::System.Data.DataColumn("RESERVE_6", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnRESERVE_6);
                this.columnRESERVE_7 = new global::System.Data.DataColumn("RESERVE_7", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnRESERVE_7);
                this.Constraints.Add(new global::System.Data.UniqueConstraint("Constraint1", new global::System.Data.DataColumn[] {
                                this.columnSYNC_DATA_ID}, true));
                this.columnSYNC_DATA_ID.AllowDBNull = false;
                this.columnSYNC_DATA_ID.Unique = true;
                this.columnWAVE_DATA_ID.AllowDBNull = false;
                this.columnSYNC_DATA.AllowDBNull = false;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TSYNC_DATARow NewTSYNC_DATARow() {
                return ((TSYNC_DATARow)(this.NewRow()));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new TSYNC_DATARow(builder);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Type GetRowType() {
                return typeof(TSYNC_DATARow);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.TSYNC_DATARowChanged != null)) {
                    this.TSYNC_DATARowChanged(this, new TSYNC_DATARowChangeEvent(((TSYNC_DATARow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.TSYNC_DATARowChanging != null)) {
                    this.TSYNC_DATARowChanging(this, new TSYNC_DATARowChangeEvent(((TSYNC_DATARow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.TSYNC_DATARowDeleted != null)) {
                    this.TSYNC_DATARowDeleted(this, new TSYNC_DATARowChangeEvent(((TSYNC_DATARow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.TSYNC_DATARowDeleting != null)) {
                    this.TSYNC_DATARowDeleting(this, new TSYNC_DATARowChangeEvent(((TSYNC_DATARow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void RemoveTSYNC_DATARow(TSYNC_DATARow row) {
                this.Rows.Remove(row);
            }
        }
        
        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        [global::System.Serializable()]
        public class TWAVE_DATADataTable : global::System.Data.DataTable, global::System.Collections.IEnumerable {
            
            private global::System.Data.DataColumn columnWAVE_DATA_ID;
            
            private global::System.Data.DataColumn columnWAVE_VALIDITY;
            
            private global::System.Data.DataColumn columnWAVE_DATA;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TWAVE_DATADataTable() {
                this.TableName = "TWAVE_DATA";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal TWAVE_DATADataTable(global::System.Data.DataTable table) {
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
            protected TWAVE_DATADataTable(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) : 
                    base(info, context) {
                this.InitVars();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn WAVE_DATA_IDColumn {
                get {
                    return this.columnWAVE_DATA_ID;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn WAVE_VALIDITYColumn {
                get {
                    return this.columnWAVE_VALIDITY;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn WAVE_DATAColumn {
                get {
                    return this.columnWAVE_DATA;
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
            public TWAVE_DATARow this[int index] {
                get {
                    return ((TWAVE_DATARow)(this.Rows[index]));
                }
            }
            
            public event TWAVE_DATARowChangeEventHandler TWAVE_DATARowChanging;
            
            public event TWAVE_DATARowChangeEventHandler TWAVE_DATARowChanged;
            
            public event TWAVE_DATARowChangeEventHandler TWAVE_DATARowDeleting;
            
            public event TWAVE_DATARowChangeEventHandler TWAVE_DATARowDeleted;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void AddTWAVE_DATARow(TWAVE_DATARow row) {
                this.Rows.Add(row);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TWAVE_DATARow FindByWAVE_DATA_ID(int WAVE_DATA_ID) {
                return ((TWAVE_DATARow)(this.Rows.Find(new object[] {
                            WAVE_DATA_ID})));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public virtual global::System.Collections.IEnumerator GetEnumerator() {
                return this.Rows.GetEnumerator();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public override global::System.Data.DataTable Clone() {
                TWAVE_DATADataTable cln = ((TWAVE_DATADataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataTable CreateInstance() {
                return new TWAVE_DATADataTable();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal void InitVars() {
                this.columnWAVE_DATA_ID = base.Columns["WAVE_DATA_ID"];
                this.columnWAVE_VALIDITY = base.Columns["WAVE_VALIDITY"];
                this.columnWAVE_DATA = base.Columns["WAVE_DATA"];
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            private void InitClass() {
                this.columnWAVE_DATA_ID = new global::System.Data.DataColumn("WAVE_DATA_ID", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnWAVE_DATA_ID);
                this.columnWAVE_VALIDITY = new global::System.Data.DataColumn("WAVE_VALIDITY", typeof(short), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnWAVE_VALIDITY);
                this.columnWAVE_DATA = new global::System.Data.DataColumn("WAVE_DATA", typeof(byte[]), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnWAVE_DATA);
                this.Constraints.Add(new global::System.Data.UniqueConstraint("Constraint1", new global::System.Data.DataColumn[] {
                                this.columnWAVE_DATA_ID}, true));
                this.columnWAVE_DATA_ID.AllowDBNull = false;
                this.columnWAVE_DATA_ID.Unique = true;
                this.columnWAVE_DATA.AllowDBNull = false;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TWAVE_DATARow NewTWAVE_DATARow() {
                return ((TWAVE_DATARow)(this.NewRow()));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new TWAVE_DATARow(builder);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Type GetRowType() {
                return typeof(TWAVE_DATARow);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.TWAVE_DATARowChanged != null)) {
                    this.TWAVE_DATARowChanged(this, new TWAVE_DATARowChangeEvent(((TWAVE_DATARow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.TWAVE_DATARowChanging != null)) {
                    this.TWAVE_DATARowChanging(this, new TWAVE_DATARowChangeEvent(((TWAVE_DATARow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.TWAVE_DATARowDeleted != null)) {
                    this.TWAVE_DATARowDeleted(this, new TWAVE_DATARowChangeEvent(((TWAVE_DATARow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.TWAVE_DATARowDeleting != null)) {
                    this.TWAVE_DATARowDeleting(this, new TWAVE_DATARowChangeEvent(((TWAVE_DATARow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void RemoveTWAVE_DATARow(TWAVE_DATARow row) {
                this.Rows.Remove(row);
            }
        }
        
        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        [global::System.Serializable()]
        public class TWAVE_VALUESDataTable : global::System.Data.DataTable, global::System.Collections.IEnumerable {
            
            private global::System.Data.DataColumn columnWAVE_VALUE_ID;
            
            private global::System.Data.DataColumn columnWAVE_SETTING_ID;
            
            private global::System.Data.DataColumn columnPOINT_EVENT_ID;
            
            private global::System.Data.DataColumn columnWAVE_DATA_ID;
            
            private global::System.Data.DataColumn columnCOMMENT;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TWAVE_VALUESDataTable() {
                this.TableName = "TWAVE_VALUES";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal TWAVE_VALUESDataTable(global::System.Data.DataTable table) {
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
            protected TWAVE_VALUESDataTable(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) : 
                    base(info, context) {
                this.InitVars();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn WAVE_VALUE_IDColumn {
                get {
                    return this.columnWAVE_VALUE_ID;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn WAVE_SETTING_IDColumn {
                get {
                    return this.columnWAVE_SETTING_ID;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn POINT_EVENT_IDColumn {
                get {
                    return this.columnPOINT_EVENT_ID;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn WAVE_DATA_IDColumn {
                get {
                    return this.columnWAVE_DATA_ID;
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
            public TWAVE_VALUESRow this[int index] {
                get {
                    return ((TWAVE_VALUESRow)(this.Rows[index]));
                }
            }
            
            public event TWAVE_VALUESRowChangeEventHandler TWAVE_VALUESRowChanging;
            
            public event TWAVE_VALUESRowChangeEventHandler TWAVE_VALUESRowChanged;
            
            public event TWAVE_VALUESRowChangeEventHandler TWAVE_VALUESRowDeleting;
            
            public event TWAVE_VALUESRowChangeEventHandler TWAVE_VALUESRowDeleted;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void AddTWAVE_VALUESRow(TWAVE_VALUESRow row) {
                this.Rows.Add(row);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TWAVE_VALUESRow FindByWAVE_VALUE_ID(int WAVE_VALUE_ID) {
                return ((TWAVE_VALUESRow)(this.Rows.Find(new object[] {
                            WAVE_VALUE_ID})));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public virtual global::System.Collections.IEnumerator GetEnumerator() {
                return this.Rows.GetEnumerator();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public override global::System.Data.DataTable Clone() {
                TWAVE_VALUESDataTable cln = ((TWAVE_VALUESDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataTable CreateInstance() {
                return new TWAVE_VALUESDataTable();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal void InitVars() {
                this.columnWAVE_VALUE_ID = base.Columns["WAVE_VALUE_ID"];
                this.columnWAVE_SETTING_ID = base.Columns["WAVE_SETTING_ID"];
                this.columnPOINT_EVENT_ID = base.Columns["POINT_EVENT_ID"];
                this.columnWAVE_DATA_ID = base.Columns["WAVE_DATA_ID"];
                this.columnCOMMENT = base.Columns["COMMENT"];
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            private void InitClass() {
                this.columnWAVE_VALUE_ID = new global::System.Data.DataColumn("WAVE_VALUE_ID", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnWAVE_VALUE_ID);
                this.columnWAVE_SETTING_ID = new global::System.Data.DataColumn("WAVE_SETTING_ID", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnWAVE_SETTING_ID);
                this.columnPOINT_EVENT_ID = new global::System.Data.DataColumn("POINT_EVENT_ID", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnPOINT_EVENT_ID);
                this.columnWAVE_DATA_ID = new global::System.Data.DataColumn("WAVE_DATA_ID", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnWAVE_DATA_ID);
                this.columnCOMMENT = new global::System.Data.DataColumn("COMMENT", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCOMMENT);
                this.Constraints.Add(new global::System.Data.UniqueConstraint("Constraint1", new global::System.Data.DataColumn[] {
                                this.columnWAVE_VALUE_ID}, true));
                this.columnWAVE_VALUE_ID.AllowDBNull = false;
                this.columnWAVE_VALUE_ID.Unique = true;
                this.columnWAVE_SETTING_ID.AllowDBNull = false;
                this.columnPOINT_EVENT_ID.AllowDBNull = false;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TWAVE_VALUESRow NewTWAVE_VALUESRow() {
                return ((TWAVE_VALUESRow)(this.NewRow()));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new TWAVE_VALUESRow(builder);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Type GetRowType() {
                return typeof(TWAVE_VALUESRow);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.TWAVE_VALUESRowChanged != null)) {
                    this.TWAVE_VALUESRowChanged(this, new TWAVE_VALUESRowChangeEvent(((TWAVE_VALUESRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.TWAVE_VALUESRowChanging != null)) {
                    this.TWAVE_VALUESRowChanging(this, new TWAVE_VALUESRowChangeEvent(((TWAVE_VALUESRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.TWAVE_VALUESRowDeleted != null)) {
                    this.TWAVE_VALUESRowDeleted(this, new TWAVE_VALUESRowChangeEvent(((TWAVE_VALUESRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.TWAVE_VALUESRowDeleting != null)) {
                    this.TWAVE_VALUESRowDeleting(this, new TWAVE_VALUESRowChangeEvent(((TWAVE_VALUESRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void RemoveTWAVE_VALUESRow(TWAVE_VALUESRow row) {
                this.Rows.Remove(row);
            }
        }
        
        public partial class TMACHINE_EVENTSRow : global::System.Data.DataRow {
            
            private TMACHINE_EVENTSDataTable tableTMACHINE_EVENTS;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal TMACHINE_EVENTSRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableTMACHINE_EVENTS = ((TMACHINE_EVENTSDataTable)(this.Table));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int MACHINE_EVENT_ID {
                get {
                    return ((int)(this[this.tableTMACHINE_EVENTS.MACHINE_EVENT_IDColumn]));
                }
                set {
                    this[this.tableTMACHINE_EVENTS.MACHINE_EVENT_IDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int MACHINE_ID {
                get {
                    return ((int)(this[this.tableTMACHINE_EVENTS.MACHINE_IDColumn]));
                }
                set {
                    this[this.tableTMACHINE_EVENTS.MACHINE_IDColumn] = value;
                }
            }
            
        }
                /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class TWAVE_DATARow : global::System.Data.DataRow {
            
            private TWAVE_DATADataTable tableTWAVE_DATA;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal TWAVE_DATARow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableTWAVE_DATA = ((TWAVE_DATADataTable)(this.Table));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int WAVE_DATA_ID {
                get {
                    return ((int)(this[this.tableTWAVE_DATA.WAVE_DATA_IDColumn]));
                }
                set {
                    this[this.tableTWAVE_DATA.WAVE_DATA_IDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public short WAVE_VALIDITY {
                get {
                    try {
                        return ((short)(this[this.tableTWAVE_DATA.WAVE_VALIDITYColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'WAVE_VALIDITY\' in table \'TWAVE_DATA\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableTWAVE_DATA.WAVE_VALIDITYColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public byte[] WAVE_DATA {
                get {
                    return ((byte[])(this[this.tableTWAVE_DATA.WAVE_DATAColumn]));
                }
                set {
                    this[this.tableTWAVE_DATA.WAVE_DATAColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsWAVE_VALIDITYNull() {
                return this.IsNull(this.tableTWAVE_DATA.WAVE_VALIDITYColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetWAVE_VALIDITYNull() {
                this[this.tableTWAVE_DATA.WAVE_VALIDITYColumn] = global::System.Convert.DBNull;
            }
            
        }
                /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class TWAVE_VALUESRow : global::System.Data.DataRow {
            
            private TWAVE_VALUESDataTable tableTWAVE_VALUES;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal TWAVE_VALUESRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableTWAVE_VALUES = ((TWAVE_VALUESDataTable)(this.Table));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int WAVE_VALUE_ID {
                get {
                    return ((int)(this[this.tableTWAVE_VALUES.WAVE_VALUE_IDColumn]));
                }
                set {
                    this[this.tableTWAVE_VALUES.WAVE_VALUE_IDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int WAVE_SETTING_ID {
                get {
                    return ((int)(this[this.tableTWAVE_VALUES.WAVE_SETTING_IDColumn]));
                }
                set {
                    this[this.tableTWAVE_VALUES.WAVE_SETTING_IDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int POINT_EVENT_ID {
                get {
                    return ((int)(this[this.tableTWAVE_VALUES.POINT_EVENT_IDColumn]));
                }
                set {
                    this[this.tableTWAVE_VALUES.POINT_EVENT_IDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int WAVE_DATA_ID {
                get {
                    try {
                        return ((int)(this[this.tableTWAVE_VALUES.WAVE_DATA_IDColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'WAVE_DATA_ID\' in table \'TWAVE_VALUES\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableTWAVE_VALUES.WAVE_DATA_IDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string COMMENT {
                get {
                    try {
                        return ((string)(this[this.tableTWAVE_VALUES.COMMENTColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'COMMENT\' in table \'TWAVE_VALUES\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableTWAVE_VALUES.COMMENTColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsWAVE_DATA_IDNull() {
                return this.IsNull(this.tableTWAVE_VALUES.WAVE_DATA_IDColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetWAVE_DATA_IDNull() {
                this[this.tableTWAVE_VALUES.WAVE_DATA_IDColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsCOMMENTNull() {
                return this.IsNull(this.tableTWAVE_VALUES.COMMENTColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetCOMMENTNull() {
                this[this.tableTWAVE_VALUES.COMMENTColumn] = global::System.Convert.DBNull;
            }
            
        }
        
        /// <summary>
        ///Row event argument class
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class TMACHINE_EVENTSRowChangeEvent : global::System.EventArgs {
            
            private TMACHINE_EVENTSRow eventRow;
            
            private global::System.Data.DataRowAction eventAction;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TMACHINE_EVENTSRowChangeEvent(TMACHINE_EVENTSRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TMACHINE_EVENTSRow Row {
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
        public class TMACHINE_EVENT_LINKSRowChangeEvent : global::System.EventArgs {
            
            private TMACHINE_EVENT_LINKSRow eventRow;
            
            private global::System.Data.DataRowAction eventAction;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TMACHINE_EVENT_LINKSRowChangeEvent(TMACHINE_EVENT_LINKSRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TMACHINE_EVENT_LINKSRow Row {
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
        public class TMACHINE_EV_PARAM_REG_LINKSRowChangeEvent : global::System.EventArgs {
            
            private TMACHINE_EV_PARAM_REG_LINKSRow eventRow;
            
            private global::System.Data.DataRowAction eventAction;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TMACHINE_EV_PARAM_REG_LINKSRowChangeEvent(TMACHINE_EV_PARAM_REG_LINKSRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TMACHINE_EV_PARAM_REG_LINKSRow Row {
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
        public class TMACHINE_POINT_EVENT_LINKSRowChangeEvent : global::System.EventArgs {
            
            private TMACHINE_POINT_EVENT_LINKSRow eventRow;
            
            private global::System.Data.DataRowAction eventAction;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TMACHINE_POINT_EVENT_LINKSRowChangeEvent(TMACHINE_POINT_EVENT_LINKSRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TMACHINE_POINT_EVENT_LINKSRow Row {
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
        public class TPARAM_REGION_VALUESRowChangeEvent : global::System.EventArgs {
            
            private TPARAM_REGION_VALUESRow eventRow;
            
            private global::System.Data.DataRowAction eventAction;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TPARAM_REGION_VALUESRowChangeEvent(TPARAM_REGION_VALUESRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TPARAM_REGION_VALUESRow Row {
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
        public class TPARAM_VALUESRowChangeEvent : global::System.EventArgs {
            
            private TPARAM_VALUESRow eventRow;
            
            private global::System.Data.DataRowAction eventAction;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TPARAM_VALUESRowChangeEvent(TPARAM_VALUESRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TPARAM_VALUESRow Row {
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
        public class TPOINT_EVENTSRowChangeEvent : global::System.EventArgs {
            
            private TPOINT_EVENTSRow eventRow;
            
            private global::System.Data.DataRowAction eventAction;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TPOINT_EVENTSRowChangeEvent(TPOINT_EVENTSRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TPOINT_EVENTSRow Row {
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
        public class TPOINT_EVENT_LINKSRowChangeEvent : global::System.EventArgs {
            
            private TPOINT_EVENT_LINKSRow eventRow;
            
            private global::System.Data.DataRowAction eventAction;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TPOINT_EVENT_LINKSRowChangeEvent(TPOINT_EVENT_LINKSRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TPOINT_EVENT_LINKSRow Row {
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
        public class TSPECTRUM_DATARowChangeEvent : global::System.EventArgs {
            
            private TSPECTRUM_DATARow eventRow;
            
            private global::System.Data.DataRowAction eventAction;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TSPECTRUM_DATARowChangeEvent(TSPECTRUM_DATARow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TSPECTRUM_DATARow Row {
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
        public class TSPECTRUM_VALUESRowChangeEvent : global::System.EventArgs {
            
            private TSPECTRUM_VALUESRow eventRow;
            
            private global::System.Data.DataRowAction eventAction;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TSPECTRUM_VALUESRowChangeEvent(TSPECTRUM_VALUESRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TSPECTRUM_VALUESRow Row {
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
        public class TSUB_MACHINE_EVENTSRowChangeEvent : global::System.EventArgs {
            
            private TSUB_MACHINE_EVENTSRow eventRow;
            
            private global::System.Data.DataRowAction eventAction;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TSUB_MACHINE_EVENTSRowChangeEvent(TSUB_MACHINE_EVENTSRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TSUB_MACHINE_EVENTSRow Row {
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
        public class TSYNC_DATARowChangeEvent : global::System.EventArgs {
            
            private TSYNC_DATARow eventRow;
            
            private global::System.Data.DataRowAction eventAction;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TSYNC_DATARowChangeEvent(TSYNC_DATARow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TSYNC_DATARow Row {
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
        public class TWAVE_DATARowChangeEvent : global::System.EventArgs {
            
            private TWAVE_DATARow eventRow;
            
            private global::System.Data.DataRowAction eventAction;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TWAVE_DATARowChangeEvent(TWAVE_DATARow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TWAVE_DATARow Row {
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
        public class TWAVE_VALUESRowChangeEvent : global::System.EventArgs {
            
            private TWAVE_VALUESRow eventRow;
            
            private global::System.Data.DataRowAction eventAction;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TWAVE_VALUESRowChangeEvent(TWAVE_VALUESRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TWAVE_VALUESRow Row {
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

#pragma warning restore 1591
