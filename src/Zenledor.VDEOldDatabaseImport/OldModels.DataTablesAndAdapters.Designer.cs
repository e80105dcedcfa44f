#pragma warning disable 1591

namespace Zenledor.VDEOldDatabaseImport {
    
    
    /// <summary>
    ///Represents a strongly typed in-memory cache of data.
    ///</summary>
    [global::System.Serializable()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    [global::System.ComponentModel.ToolboxItem(true)]
    [global::System.Xml.Serialization.XmlRootAttribute("OldModels")]
    [global::System.ComponentModel.Design.HelpKeywordAttribute("vs.data.DataSet")]
    public partial class OldModels : global::System.Data.DataSet {
        
        private TMODELSDataTable tableTMODELS;
        
        private TSUB_MODELSDataTable tableTSUB_MODELS;
        
        private TPOINT_SETTINGSDataTable tableTPOINT_SETTINGS;
        
        private TPOINTSDataTable tableTPOINTS;
        
        private TPARAM_SETTINGSDataTable tableTPARAM_SETTINGS;
        
        private TPARAM_REGIONSDataTable tableTPARAM_REGIONS;
        
        private TWAVE_SETTINGSDataTable tableTWAVE_SETTINGS;
        
        private TSPECTRUM_SETTINGSDataTable tableTSPECTRUM_SETTINGS;
        
        private TPHASE_SETTINGS_EXDataTable tableTPHASE_SETTINGS_EX;
        
        private TMODEL_VARIABLESDataTable tableTMODEL_VARIABLES;
        
        private TCALCULATED_PARAM_SETTINGSDataTable tableTCALCULATED_PARAM_SETTINGS;
        
        private TCALCULATED_PARAM_PARAM_LINKSDataTable tableTCALCULATED_PARAM_PARAM_LINKS;
        
        private TCALCULATED_PARAM_SPECTRUM_LINKSDataTable tableTCALCULATED_PARAM_SPECTRUM_LINKS;
        
        private TCALCULATED_PARAM_WAVE_LINKSDataTable tableTCALCULATED_PARAM_WAVE_LINKS;
        
        private global::System.Data.DataRelation relationFK_TMODEL_VARIABLES_MODELS;
        
        private global::System.Data.DataRelation relationFK_TSUB_MODELS_PARENT;
        
        private global::System.Data.DataRelation relationFP_TSUB_MODELS_CHILD;
        
        private global::System.Data.DataRelation relationFK_TPOINTS_MODELS;
        
        private global::System.Data.DataRelation relationFK_TPOINTS_SUB_MODELS;
        
        private global::System.Data.DataRelation relationFK_TPOINTS_POINT_SETTINGS;
        
        private global::System.Data.DataRelation relationFK_TPARAM_SETTINGS_POINT;
        
        private global::System.Data.DataRelation relationFK_TWAVE_SETTINGS;
        
        private global::System.Data.DataRelation relationFK_TSPECTRUM_SETTINGS;
        
        private global::System.Data.DataRelation relationTSPECTRUM_SETTINGS_TPARAM_SETTINGS;
        
        private global::System.Data.DataRelation relationFK_TPARAM_REGIONS_SETTINGS;
        
        private global::System.Data.DataRelation relationFK2_TPHASE_SETTINGS_EX_BAND_LINK;
        
        private global::System.Data.DataRelation relationFK_TPHASE_SETTINGS_EX_PHASE_LINK;
        
        private global::System.Data.DataRelation relationFK_TCALCULATED_PARAM_SETTINGS_TPARAM_SETTINGS;
        
        private global::System.Data.DataRelation relationFK_TCALCULATED_PARAM_PARAM_LINKS_PARAM_SETTINGS;
        
        private global::System.Data.DataRelation relationFK_TCALCULATED_PARAM_SPECTRUM_LINKS_PARAM_SETTINGS;
        
        private global::System.Data.DataRelation relationFK_TCALCULATED_PARAM_SPECTRUM_LINKS_SPECTRUM_SETTINGS;
        
        private global::System.Data.DataRelation relationFK_TCALCULATED_PARAM_WAVE_LINKS_PARAM_SETTINGS;
        
        private global::System.Data.DataRelation relationFK_TCALCULATED_PARAM_WAVE_LINKS_WAVE_SETTINGS;
        
        private global::System.Data.SchemaSerializationMode _schemaSerializationMode = global::System.Data.SchemaSerializationMode.IncludeSchema;
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public OldModels() {
            this.BeginInit();
            this.InitClass();
            global::System.ComponentModel.CollectionChangeEventHandler schemaChangedHandler = new global::System.ComponentModel.CollectionChangeEventHandler(this.SchemaChanged);
            base.Tables.CollectionChanged += schemaChangedHandler;
            base.Relations.CollectionChanged += schemaChangedHandler;
            this.EndInit();
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected OldModels(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) : 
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
                if ((ds.Tables["TMODELS"] != null)) {
                    base.Tables.Add(new TMODELSDataTable(ds.Tables["TMODELS"]));
                }
                if ((ds.Tables["TSUB_MODELS"] != null)) {
                    base.Tables.Add(new TSUB_MODELSDataTable(ds.Tables["TSUB_MODELS"]));
                }
                if ((ds.Tables["TPOINT_SETTINGS"] != null)) {
                    base.Tables.Add(new TPOINT_SETTINGSDataTable(ds.Tables["TPOINT_SETTINGS"]));
                }
                if ((ds.Tables["TPOINTS"] != null)) {
                    base.Tables.Add(new TPOINTSDataTable(ds.Tables["TPOINTS"]));
                }
                if ((ds.Tables["TPARAM_SETTINGS"] != null)) {
                    base.Tables.Add(new TPARAM_SETTINGSDataTable(ds.Tables["TPARAM_SETTINGS"]));
                }
                if ((ds.Tables["TPARAM_REGIONS"] != null)) {
                    base.Tables.Add(new TPARAM_REGIONSDataTable(ds.Tables["TPARAM_REGIONS"]));
                }
                if ((ds.Tables["TWAVE_SETTINGS"] != null)) {
                    base.Tables.Add(new TWAVE_SETTINGSDataTable(ds.Tables["TWAVE_SETTINGS"]));
                }
                if ((ds.Tables["TSPECTRUM_SETTINGS"] != null)) {
                    base.Tables.Add(new TSPECTRUM_SETTINGSDataTable(ds.Tables["TSPECTRUM_SETTINGS"]));
                }
                if ((ds.Tables["TPHASE_SETTINGS_EX"] != null)) {
                    base.Tables.Add(new TPHASE_SETTINGS_EXDataTable(ds.Tables["TPHASE_SETTINGS_EX"]));
                }
                if ((ds.Tables["TMODEL_VARIABLES"] != null)) {
                    base.Tables.Add(new TMODEL_VARIABLESDataTable(ds.Tables["TMODEL_VARIABLES"]));
                }
                if ((ds.Tables["TCALCULATED_PARAM_SETTINGS"] != null)) {
                    base.Tables.Add(new TCALCULATED_PARAM_SETTINGSDataTable(ds.Tables["TCALCULATED_PARAM_SETTINGS"]));
                }
                if ((ds.Tables["TCALCULATED_PARAM_PARAM_LINKS"] != null)) {
                    base.Tables.Add(new TCALCULATED_PARAM_PARAM_LINKSDataTable(ds.Tables["TCALCULATED_PARAM_PARAM_LINKS"]));
                }
                if ((ds.Tables["TCALCULATED_PARAM_SPECTRUM_LINKS"] != null)) {
                    base.Tables.Add(new TCALCULATED_PARAM_SPECTRUM_LINKSDataTable(ds.Tables["TCALCULATED_PARAM_SPECTRUM_LINKS"]));
                }
                if ((ds.Tables["TCALCULATED_PARAM_WAVE_LINKS"] != null)) {
                    base.Tables.Add(new TCALCULATED_PARAM_WAVE_LINKSDataTable(ds.Tables["TCALCULATED_PARAM_WAVE_LINKS"]));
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
        public TMODELSDataTable TMODELS {
            get {
                return this.tableTMODELS;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.ComponentModel.Browsable(false)]
        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Content)]
        public TSUB_MODELSDataTable TSUB_MODELS {
            get {
                return this.tableTSUB_MODELS;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.ComponentModel.Browsable(false)]
        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Content)]
        public TPOINT_SETTINGSDataTable TPOINT_SETTINGS {
            get {
                return this.tableTPOINT_SETTINGS;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.ComponentModel.Browsable(false)]
        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Content)]
        public TPOINTSDataTable TPOINTS {
            get {
                return this.tableTPOINTS;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.ComponentModel.Browsable(false)]
        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Content)]
        public TPARAM_SETTINGSDataTable TPARAM_SETTINGS {
            get {
                return this.tableTPARAM_SETTINGS;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.ComponentModel.Browsable(false)]
        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Content)]
        public TPARAM_REGIONSDataTable TPARAM_REGIONS {
            get {
                return this.tableTPARAM_REGIONS;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.ComponentModel.Browsable(false)]
        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Content)]
        public TWAVE_SETTINGSDataTable TWAVE_SETTINGS {
            get {
                return this.tableTWAVE_SETTINGS;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.ComponentModel.Browsable(false)]
        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Content)]
        public TSPECTRUM_SETTINGSDataTable TSPECTRUM_SETTINGS {
            get {
                return this.tableTSPECTRUM_SETTINGS;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.ComponentModel.Browsable(false)]
        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Content)]
        public TPHASE_SETTINGS_EXDataTable TPHASE_SETTINGS_EX {
            get {
                return this.tableTPHASE_SETTINGS_EX;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.ComponentModel.Browsable(false)]
        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Content)]
        public TMODEL_VARIABLESDataTable TMODEL_VARIABLES {
            get {
                return this.tableTMODEL_VARIABLES;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.ComponentModel.Browsable(false)]
        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Content)]
        public TCALCULATED_PARAM_SETTINGSDataTable TCALCULATED_PARAM_SETTINGS {
            get {
                return this.tableTCALCULATED_PARAM_SETTINGS;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.ComponentModel.Browsable(false)]
        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Content)]
        public TCALCULATED_PARAM_PARAM_LINKSDataTable TCALCULATED_PARAM_PARAM_LINKS {
            get {
                return this.tableTCALCULATED_PARAM_PARAM_LINKS;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.ComponentModel.Browsable(false)]
        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Content)]
        public TCALCULATED_PARAM_SPECTRUM_LINKSDataTable TCALCULATED_PARAM_SPECTRUM_LINKS {
            get {
                return this.tableTCALCULATED_PARAM_SPECTRUM_LINKS;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.ComponentModel.Browsable(false)]
        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Content)]
        public TCALCULATED_PARAM_WAVE_LINKSDataTable TCALCULATED_PARAM_WAVE_LINKS {
            get {
                return this.tableTCALCULATED_PARAM_WAVE_LINKS;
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
            OldModels cln = ((OldModels)(base.Clone()));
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
                if ((ds.Tables["TMODELS"] != null)) {
                    base.Tables.Add(new TMODELSDataTable(ds.Tables["TMODELS"]));
                }
                if ((ds.Tables["TSUB_MODELS"] != null)) {
                    base.Tables.Add(new TSUB_MODELSDataTable(ds.Tables["TSUB_MODELS"]));
                }
                if ((ds.Tables["TPOINT_SETTINGS"] != null)) {
                    base.Tables.Add(new TPOINT_SETTINGSDataTable(ds.Tables["TPOINT_SETTINGS"]));
                }
                if ((ds.Tables["TPOINTS"] != null)) {
                    base.Tables.Add(new TPOINTSDataTable(ds.Tables["TPOINTS"]));
                }
                if ((ds.Tables["TPARAM_SETTINGS"] != null)) {
                    base.Tables.Add(new TPARAM_SETTINGSDataTable(ds.Tables["TPARAM_SETTINGS"]));
                }
                if ((ds.Tables["TPARAM_REGIONS"] != null)) {
                    base.Tables.Add(new TPARAM_REGIONSDataTable(ds.Tables["TPARAM_REGIONS"]));
                }
                if ((ds.Tables["TWAVE_SETTINGS"] != null)) {
                    base.Tables.Add(new TWAVE_SETTINGSDataTable(ds.Tables["TWAVE_SETTINGS"]));
                }
                if ((ds.Tables["TSPECTRUM_SETTINGS"] != null)) {
                    base.Tables.Add(new TSPECTRUM_SETTINGSDataTable(ds.Tables["TSPECTRUM_SETTINGS"]));
                }
                if ((ds.Tables["TPHASE_SETTINGS_EX"] != null)) {
                    base.Tables.Add(new TPHASE_SETTINGS_EXDataTable(ds.Tables["TPHASE_SETTINGS_EX"]));
                }
                if ((ds.Tables["TMODEL_VARIABLES"] != null)) {
                    base.Tables.Add(new TMODEL_VARIABLESDataTable(ds.Tables["TMODEL_VARIABLES"]));
                }
                if ((ds.Tables["TCALCULATED_PARAM_SETTINGS"] != null)) {
                    base.Tables.Add(new TCALCULATED_PARAM_SETTINGSDataTable(ds.Tables["TCALCULATED_PARAM_SETTINGS"]));
                }
                if ((ds.Tables["TCALCULATED_PARAM_PARAM_LINKS"] != null)) {
                    base.Tables.Add(new TCALCULATED_PARAM_PARAM_LINKSDataTable(ds.Tables["TCALCULATED_PARAM_PARAM_LINKS"]));
                }
                if ((ds.Tables["TCALCULATED_PARAM_SPECTRUM_LINKS"] != null)) {
                    base.Tables.Add(new TCALCULATED_PARAM_SPECTRUM_LINKSDataTable(ds.Tables["TCALCULATED_PARAM_SPECTRUM_LINKS"]));
                }
                if ((ds.Tables["TCALCULATED_PARAM_WAVE_LINKS"] != null)) {
                    base.Tables.Add(new TCALCULATED_PARAM_WAVE_LINKSDataTable(ds.Tables["TCALCULATED_PARAM_WAVE_LINKS"]));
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
            this.tableTMODELS = ((TMODELSDataTable)(base.Tables["TMODELS"]));
            if ((initTable == true)) {
                if ((this.tableTMODELS != null)) {
                    this.tableTMODELS.InitVars();
                }
            }
            this.tableTSUB_MODELS = ((TSUB_MODELSDataTable)(base.Tables["TSUB_MODELS"]));
            if ((initTable == true)) {
                if ((this.tableTSUB_MODELS != null)) {
                    this.tableTSUB_MODELS.InitVars();
                }
            }
            this.tableTPOINT_SETTINGS = ((TPOINT_SETTINGSDataTable)(base.Tables["TPOINT_SETTINGS"]));
            if ((initTable == true)) {
                if ((this.tableTPOINT_SETTINGS != null)) {
                    this.tableTPOINT_SETTINGS.InitVars();
                }
            }
            this.tableTPOINTS = ((TPOINTSDataTable)(base.Tables["TPOINTS"]));
            if ((initTable == true)) {
                if ((this.tableTPOINTS != null)) {
                    this.tableTPOINTS.InitVars();
                }
            }
            this.tableTPARAM_SETTINGS = ((TPARAM_SETTINGSDataTable)(base.Tables["TPARAM_SETTINGS"]));
            if ((initTable == true)) {
                if ((this.tableTPARAM_SETTINGS != null)) {
                    this.tableTPARAM_SETTINGS.InitVars();
                }
            }
            this.tableTPARAM_REGIONS = ((TPARAM_REGIONSDataTable)(base.Tables["TPARAM_REGIONS"]));
            if ((initTable == true)) {
                if ((this.tableTPARAM_REGIONS != null)) {
                    this.tableTPARAM_REGIONS.InitVars();
                }
            }
            this.tableTWAVE_SETTINGS = ((TWAVE_SETTINGSDataTable)(base.Tables["TWAVE_SETTINGS"]));
            if ((initTable == true)) {
                if ((this.tableTWAVE_SETTINGS != null)) {
                    this.tableTWAVE_SETTINGS.InitVars();
                }
            }
            this.tableTSPECTRUM_SETTINGS = ((TSPECTRUM_SETTINGSDataTable)(base.Tables["TSPECTRUM_SETTINGS"]));
            if ((initTable == true)) {
                if ((this.tableTSPECTRUM_SETTINGS != null)) {
                    this.tableTSPECTRUM_SETTINGS.InitVars();
                }
            }
            this.tableTPHASE_SETTINGS_EX = ((TPHASE_SETTINGS_EXDataTable)(base.Tables["TPHASE_SETTINGS_EX"]));
            if ((initTable == true)) {
                if ((this.tableTPHASE_SETTINGS_EX != null)) {
                    this.tableTPHASE_SETTINGS_EX.InitVars();
                }
            }
            this.tableTMODEL_VARIABLES = ((TMODEL_VARIABLESDataTable)(base.Tables["TMODEL_VARIABLES"]));
            if ((initTable == true)) {
                if ((this.tableTMODEL_VARIABLES != null)) {
                    this.tableTMODEL_VARIABLES.InitVars();
                }
            }
            this.tableTCALCULATED_PARAM_SETTINGS = ((TCALCULATED_PARAM_SETTINGSDataTable)(base.Tables["TCALCULATED_PARAM_SETTINGS"]));
            if ((initTable == true)) {
                if ((this.tableTCALCULATED_PARAM_SETTINGS != null)) {
                    this.tableTCALCULATED_PARAM_SETTINGS.InitVars();
                }
            }
            this.tableTCALCULATED_PARAM_PARAM_LINKS = ((TCALCULATED_PARAM_PARAM_LINKSDataTable)(base.Tables["TCALCULATED_PARAM_PARAM_LINKS"]));
            if ((initTable == true)) {
                if ((this.tableTCALCULATED_PARAM_PARAM_LINKS != null)) {
                    this.tableTCALCULATED_PARAM_PARAM_LINKS.InitVars();
                }
            }
            this.tableTCALCULATED_PARAM_SPECTRUM_LINKS = ((TCALCULATED_PARAM_SPECTRUM_LINKSDataTable)(base.Tables["TCALCULATED_PARAM_SPECTRUM_LINKS"]));
            if ((initTable == true)) {
                if ((this.tableTCALCULATED_PARAM_SPECTRUM_LINKS != null)) {
                    this.tableTCALCULATED_PARAM_SPECTRUM_LINKS.InitVars();
                }
            }
            this.tableTCALCULATED_PARAM_WAVE_LINKS = ((TCALCULATED_PARAM_WAVE_LINKSDataTable)(base.Tables["TCALCULATED_PARAM_WAVE_LINKS"]));
            if ((initTable == true)) {
                if ((this.tableTCALCULATED_PARAM_WAVE_LINKS != null)) {
                    this.tableTCALCULATED_PARAM_WAVE_LINKS.InitVars();
                }
            }
            this.relationFK_TMODEL_VARIABLES_MODELS = this.Relations["FK_TMODEL_VARIABLES_MODELS"];
            this.relationFK_TSUB_MODELS_PARENT = this.Relations["FK_TSUB_MODELS_PARENT"];
            this.relationFP_TSUB_MODELS_CHILD = this.Relations["FP_TSUB_MODELS_CHILD"];
            this.relationFK_TPOINTS_MODELS = this.Relations["FK_TPOINTS_MODELS"];
            this.relationFK_TPOINTS_SUB_MODELS = this.Relations["FK_TPOINTS_SUB_MODELS"];
            this.relationFK_TPOINTS_POINT_SETTINGS = this.Relations["FK_TPOINTS_POINT_SETTINGS"];
            this.relationFK_TPARAM_SETTINGS_POINT = this.Relations["FK_TPARAM_SETTINGS_POINT"];
            this.relationFK_TWAVE_SETTINGS = this.Relations["FK_TWAVE_SETTINGS"];
            this.relationFK_TSPECTRUM_SETTINGS = this.Relations["FK_TSPECTRUM_SETTINGS"];
            this.relationTSPECTRUM_SETTINGS_TPARAM_SETTINGS = this.Relations["TSPECTRUM_SETTINGS_TPARAM_SETTINGS"];
            this.relationFK_TPARAM_REGIONS_SETTINGS = this.Relations["FK_TPARAM_REGIONS_SETTINGS"];
            this.relationFK2_TPHASE_SETTINGS_EX_BAND_LINK = this.Relations["FK2_TPHASE_SETTINGS_EX_BAND_LINK"];
            this.relationFK_TPHASE_SETTINGS_EX_PHASE_LINK = this.Relations["FK_TPHASE_SETTINGS_EX_PHASE_LINK"];
            this.relationFK_TCALCULATED_PARAM_SETTINGS_TPARAM_SETTINGS = this.Relations["FK_TCALCULATED_PARAM_SETTINGS_TPARAM_SETTINGS"];
            this.relationFK_TCALCULATED_PARAM_PARAM_LINKS_PARAM_SETTINGS = this.Relations["FK_TCALCULATED_PARAM_PARAM_LINKS_PARAM_SETTINGS"];
            this.relationFK_TCALCULATED_PARAM_SPECTRUM_LINKS_PARAM_SETTINGS = this.Relations["FK_TCALCULATED_PARAM_SPECTRUM_LINKS_PARAM_SETTINGS"];
            this.relationFK_TCALCULATED_PARAM_SPECTRUM_LINKS_SPECTRUM_SETTINGS = this.Relations["FK_TCALCULATED_PARAM_SPECTRUM_LINKS_SPECTRUM_SETTINGS"];
            this.relationFK_TCALCULATED_PARAM_WAVE_LINKS_PARAM_SETTINGS = this.Relations["FK_TCALCULATED_PARAM_WAVE_LINKS_PARAM_SETTINGS"];
            this.relationFK_TCALCULATED_PARAM_WAVE_LINKS_WAVE_SETTINGS = this.Relations["FK_TCALCULATED_PARAM_WAVE_LINKS_WAVE_SETTINGS"];
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void InitClass() {
            this.DataSetName = "OldModels";
            this.Prefix = "";
            this.Namespace = "http://tempuri.org/OldModels.xsd";
            this.EnforceConstraints = true;
            this.SchemaSerializationMode = global::System.Data.SchemaSerializationMode.IncludeSchema;
            this.tableTMODELS = new TMODELSDataTable();
            base.Tables.Add(this.tableTMODELS);
            this.tableTSUB_MODELS = new TSUB_MODELSDataTable();
            base.Tables.Add(this.tableTSUB_MODELS);
            this.tableTPOINT_SETTINGS = new TPOINT_SETTINGSDataTable();
            base.Tables.Add(this.tableTPOINT_SETTINGS);
            this.tableTPOINTS = new TPOINTSDataTable();
            base.Tables.Add(this.tableTPOINTS);
            this.tableTPARAM_SETTINGS = new TPARAM_SETTINGSDataTable();
            base.Tables.Add(this.tableTPARAM_SETTINGS);
            this.tableTPARAM_REGIONS = new TPARAM_REGIONSDataTable();
            base.Tables.Add(this.tableTPARAM_REGIONS);
            this.tableTWAVE_SETTINGS = new TWAVE_SETTINGSDataTable();
            base.Tables.Add(this.tableTWAVE_SETTINGS);
            this.tableTSPECTRUM_SETTINGS = new TSPECTRUM_SETTINGSDataTable();
            base.Tables.Add(this.tableTSPECTRUM_SETTINGS);
            this.tableTPHASE_SETTINGS_EX = new TPHASE_SETTINGS_EXDataTable();
            base.Tables.Add(this.tableTPHASE_SETTINGS_EX);
            this.tableTMODEL_VARIABLES = new TMODEL_VARIABLESDataTable();
            base.Tables.Add(this.tableTMODEL_VARIABLES);
            this.tableTCALCULATED_PARAM_SETTINGS = new TCALCULATED_PARAM_SETTINGSDataTable();
            base.Tables.Add(this.tableTCALCULATED_PARAM_SETTINGS);
            this.tableTCALCULATED_PARAM_PARAM_LINKS = new TCALCULATED_PARAM_PARAM_LINKSDataTable();
            base.Tables.Add(this.tableTCALCULATED_PARAM_PARAM_LINKS);
            this.tableTCALCULATED_PARAM_SPECTRUM_LINKS = new TCALCULATED_PARAM_SPECTRUM_LINKSDataTable();
            base.Tables.Add(this.tableTCALCULATED_PARAM_SPECTRUM_LINKS);
            this.tableTCALCULATED_PARAM_WAVE_LINKS = new TCALCULATED_PARAM_WAVE_LINKSDataTable();
            base.Tables.Add(this.tableTCALCULATED_PARAM_WAVE_LINKS);
            this.relationFK_TMODEL_VARIABLES_MODELS = new global::System.Data.DataRelation("FK_TMODEL_VARIABLES_MODELS", new global::System.Data.DataColumn[] {
                        this.tableTMODELS.MODEL_IDColumn}, new global::System.Data.DataColumn[] {
                        this.tableTMODEL_VARIABLES.MODEL_IDColumn}, false);
            this.Relations.Add(this.relationFK_TMODEL_VARIABLES_MODELS);
            this.relationFK_TSUB_MODELS_PARENT = new global::System.Data.DataRelation("FK_TSUB_MODELS_PARENT", new global::System.Data.DataColumn[] {
                        this.tableTMODELS.MODEL_IDColumn}, new global::System.Data.DataColumn[] {
                        this.tableTSUB_MODELS.PARENT_MODEL_IDColumn}, false);
            this.Relations.Add(this.relationFK_TSUB_MODELS_PARENT);
            this.relationFP_TSUB_MODELS_CHILD = new global::System.Data.DataRelation("FP_TSUB_MODELS_CHILD", new global::System.Data.DataColumn[] {
                        this.tableTMODELS.MODEL_IDColumn}, new global::System.Data.DataColumn[] {
                        this.tableTSUB_MODELS.CHILD_MODEL_IDColumn}, false);
            this.Relations.Add(this.relationFP_TSUB_MODELS_CHILD);
            this.relationFK_TPOINTS_MODELS = new global::System.Data.DataRelation("FK_TPOINTS_MODELS", new global::System.Data.DataColumn[] {
                        this.tableTMODELS.MODEL_IDColumn}, new global::System.Data.DataColumn[] {
                        this.tableTPOINTS.MODEL_IDColumn}, false);
            this.Relations.Add(this.relationFK_TPOINTS_MODELS);
            this.relationFK_TPOINTS_SUB_MODELS = new global::System.Data.DataRelation("FK_TPOINTS_SUB_MODELS", new global::System.Data.DataColumn[] {
                        this.tableTSUB_MODELS.SUB_MODEL_IDColumn}, new global::System.Data.DataColumn[] {
                        this.tableTPOINTS.SUB_MODEL_IDColumn}, false);
            this.Relations.Add(this.relationFK_TPOINTS_SUB_MODELS);
            this.relationFK_TPOINTS_POINT_SETTINGS = new global::System.Data.DataRelation("FK_TPOINTS_POINT_SETTINGS", new global::System.Data.DataColumn[] {
                        this.tableTPOINT_SETTINGS.POINT_SETTING_IDColumn}, new global::System.Data.DataColumn[] {
                        this.tableTPOINTS.POINT_SETTING_IDColumn}, false);
            this.Relations.Add(this.relationFK_TPOINTS_POINT_SETTINGS);
            this.relationFK_TPARAM_SETTINGS_POINT = new global::System.Data.DataRelation("FK_TPARAM_SETTINGS_POINT", new global::System.Data.DataColumn[] {
                        this.tableTPOINT_SETTINGS.POINT_SETTING_IDColumn}, new global::System.Data.DataColumn[] {
                        this.tableTPARAM_SETTINGS.POINT_SETTING_IDColumn}, false);
            this.Relations.Add(this.relationFK_TPARAM_SETTINGS_POINT);
            this.relationFK_TWAVE_SETTINGS = new global::System.Data.DataRelation("FK_TWAVE_SETTINGS", new global::System.Data.DataColumn[] {
                        this.tableTPOINT_SETTINGS.POINT_SETTING_IDColumn}, new global::System.Data.DataColumn[] {
                        this.tableTWAVE_SETTINGS.POINT_SETTING_IDColumn}, false);
            this.Relations.Add(this.relationFK_TWAVE_SETTINGS);
            this.relationFK_TSPECTRUM_SETTINGS = new global::System.Data.DataRelation("FK_TSPECTRUM_SETTINGS", new global::System.Data.DataColumn[] {
                        this.tableTPOINT_SETTINGS.POINT_SETTING_IDColumn}, new global::System.Data.DataColumn[] {
                        this.tableTSPECTRUM_SETTINGS.POINT_SETTING_IDColumn}, false);
            this.Relations.Add(this.relationFK_TSPECTRUM_SETTINGS);
            this.relationTSPECTRUM_SETTINGS_TPARAM_SETTINGS = new global::System.Data.DataRelation("TSPECTRUM_SETTINGS_TPARAM_SETTINGS", new global::System.Data.DataColumn[] {
                        this.tableTSPECTRUM_SETTINGS.SPECTRUM_SETTING_IDColumn}, new global::System.Data.DataColumn[] {
                        this.tableTPARAM_SETTINGS.SPECTRUM_SETTING_IDColumn}, false);
            this.Relations.Add(this.relationTSPECTRUM_SETTINGS_TPARAM_SETTINGS);
            this.relationFK_TPARAM_REGIONS_SETTINGS = new global::System.Data.DataRelation("FK_TPARAM_REGIONS_SETTINGS", new global::System.Data.DataColumn[] {
                        this.tableTPARAM_SETTINGS.PARAM_SETTING_IDColumn}, new global::System.Data.DataColumn[] {
                        this.tableTPARAM_REGIONS.PARAM_SETTING_IDColumn}, false);
            this.Relations.Add(this.relationFK_TPARAM_REGIONS_SETTINGS);
            this.relationFK2_TPHASE_SETTINGS_EX_BAND_LINK = new global::System.Data.DataRelation("FK2_TPHASE_SETTINGS_EX_BAND_LINK", new global::System.Data.DataColumn[] {
                        this.tableTPARAM_SETTINGS.PARAM_SETTING_IDColumn}, new global::System.Data.DataColumn[] {
                        this.tableTPHASE_SETTINGS_EX.BAND_SETTING_IDColumn}, false);
            this.Relations.Add(this.relationFK2_TPHASE_SETTINGS_EX_BAND_LINK);
            this.relationFK_TPHASE_SETTINGS_EX_PHASE_LINK = new global::System.Data.DataRelation("FK_TPHASE_SETTINGS_EX_PHASE_LINK", new global::System.Data.DataColumn[] {
                        this.tableTPARAM_SETTINGS.PARAM_SETTING_IDColumn}, new global::System.Data.DataColumn[] {
                        this.tableTPHASE_SETTINGS_EX.PHASE_SETTING_IDColumn}, false);
            this.Relations.Add(this.relationFK_TPHASE_SETTINGS_EX_PHASE_LINK);
            this.relationFK_TCALCULATED_PARAM_SETTINGS_TPARAM_SETTINGS = new global::System.Data.DataRelation("FK_TCALCULATED_PARAM_SETTINGS_TPARAM_SETTINGS", new global::System.Data.DataColumn[] {
                        this.tableTPARAM_SETTINGS.PARAM_SETTING_IDColumn}, new global::System.Data.DataColumn[] {
                        this.tableTCALCULATED_PARAM_SETTINGS.PARAM_SETTING_IDColumn}, false);
            this.Relations.Add(this.relationFK_TCALCULATED_PARAM_SETTINGS_TPARAM_SETTINGS);
            this.relationFK_TCALCULATED_PARAM_PARAM_LINKS_PARAM_SETTINGS = new global::System.Data.DataRelation("FK_TCALCULATED_PARAM_PARAM_LINKS_PARAM_SETTINGS", new global::System.Data.DataColumn[] {
                        this.tableTPARAM_SETTINGS.PARAM_SETTING_IDColumn}, new global::System.Data.DataColumn[] {
                        this.tableTCALCULATED_PARAM_PARAM_LINKS.PARAM_SETTING_IDColumn}, false);
            this.Relations.Add(this.relationFK_TCALCULATED_PARAM_PARAM_LINKS_PARAM_SETTINGS);
            this.relationFK_TCALCULATED_PARAM_SPECTRUM_LINKS_PARAM_SETTINGS = new global::System.Data.DataRelation("FK_TCALCULATED_PARAM_SPECTRUM_LINKS_PARAM_SETTINGS", new global::System.Data.DataColumn[] {
                        this.tableTPARAM_SETTINGS.PARAM_SETTING_IDColumn}, new global::System.Data.DataColumn[] {
                        this.tableTCALCULATED_PARAM_SPECTRUM_LINKS.CALC_PARAM_SETTING_IDColumn}, false);
            this.Relations.Add(this.relationFK_TCALCULATED_PARAM_SPECTRUM_LINKS_PARAM_SETTINGS);
            this.relationFK_TCALCULATED_PARAM_SPECTRUM_LINKS_SPECTRUM_SETTINGS = new global::System.Data.DataRelation("FK_TCALCULATED_PARAM_SPECTRUM_LINKS_SPECTRUM_SETTINGS", new global::System.Data.DataColumn[] {
                        this.tableTSPECTRUM_SETTINGS.SPECTRUM_SETTING_IDColumn}, new global::System.Data.DataColumn[] {
                        this.tableTCALCULATED_PARAM_SPECTRUM_LINKS.SPECTRUM_SETTING_IDColumn}, false);
            this.Relations.Add(this.relationFK_TCALCULATED_PARAM_SPECTRUM_LINKS_SPECTRUM_SETTINGS);
            this.relationFK_TCALCULATED_PARAM_WAVE_LINKS_PARAM_SETTINGS = new global::System.Data.DataRelation("FK_TCALCULATED_PARAM_WAVE_LINKS_PARAM_SETTINGS", new global::System.Data.DataColumn[] {
                        this.tableTPARAM_SETTINGS.PARAM_SETTING_IDColumn}, new global::System.Data.DataColumn[] {
                        this.tableTCALCULATED_PARAM_WAVE_LINKS.CALC_PARAM_SETTING_IDColumn}, false);
            this.Relations.Add(this.relationFK_TCALCULATED_PARAM_WAVE_LINKS_PARAM_SETTINGS);
            this.relationFK_TCALCULATED_PARAM_WAVE_LINKS_WAVE_SETTINGS = new global::System.Data.DataRelation("FK_TCALCULATED_PARAM_WAVE_LINKS_WAVE_SETTINGS", new global::System.Data.DataColumn[] {
                        this.tableTWAVE_SETTINGS.WAVE_SETTING_IDColumn}, new global::System.Data.DataColumn[] {
                        this.tableTCALCULATED_PARAM_WAVE_LINKS.WAVE_SETTING_IDColumn}, false);
            this.Relations.Add(this.relationFK_TCALCULATED_PARAM_WAVE_LINKS_WAVE_SETTINGS);
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private bool ShouldSerializeTMODELS() {
            return false;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private bool ShouldSerializeTSUB_MODELS() {
            return false;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private bool ShouldSerializeTPOINT_SETTINGS() {
            return false;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private bool ShouldSerializeTPOINTS() {
            return false;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private bool ShouldSerializeTPARAM_SETTINGS() {
            return false;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private bool ShouldSerializeTPARAM_REGIONS() {
            return false;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private bool ShouldSerializeTWAVE_SETTINGS() {
            return false;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private bool ShouldSerializeTSPECTRUM_SETTINGS() {
            return false;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private bool ShouldSerializeTPHASE_SETTINGS_EX() {
            return false;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private bool ShouldSerializeTMODEL_VARIABLES() {
            return false;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private bool ShouldSerializeTCALCULATED_PARAM_SETTINGS() {
            return false;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private bool ShouldSerializeTCALCULATED_PARAM_PARAM_LINKS() {
            return false;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private bool ShouldSerializeTCALCULATED_PARAM_SPECTRUM_LINKS() {
            return false;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private bool ShouldSerializeTCALCULATED_PARAM_WAVE_LINKS() {
            return false;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void SchemaChanged(object sender, global::System.ComponentModel.CollectionChangeEventArgs e) {
            if ((e.Action == global::System.ComponentModel.CollectionChangeAction.Remove)) {
                this.InitVars();
            }
        }
        
        public delegate void TMODELSRowChangeEventHandler(object sender, TMODELSRowChangeEvent e);
        
        public delegate void TPARAM_SETTINGSRowChangeEventHandler(object sender, TPARAM_SETTINGSRowChangeEvent e);
        
        public delegate void TPARAM_REGIONSRowChangeEventHandler(object sender, TPARAM_REGIONSRowChangeEvent e);
        
        public delegate void TPHASE_SETTINGS_EXRowChangeEventHandler(object sender, TPHASE_SETTINGS_EXRowChangeEvent e);
        
        public delegate void TMODEL_VARIABLESRowChangeEventHandler(object sender, TMODEL_VARIABLESRowChangeEvent e);
        
        public delegate void TCALCULATED_PARAM_SETTINGSRowChangeEventHandler(object sender, TCALCULATED_PARAM_SETTINGSRowChangeEvent e);
        
        public delegate void TCALCULATED_PARAM_PARAM_LINKSRowChangeEventHandler(object sender, TCALCULATED_PARAM_PARAM_LINKSRowChangeEvent e);
        
        public delegate void TCALCULATED_PARAM_SPECTRUM_LINKSRowChangeEventHandler(object sender, TCALCULATED_PARAM_SPECTRUM_LINKSRowChangeEvent e);
        
        public delegate void TCALCULATED_PARAM_WAVE_LINKSRowChangeEventHandler(object sender, TCALCULATED_PARAM_WAVE_LINKSRowChangeEvent e);
        
        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        [global::System.Serializable()]
        public class TMODELSDataTable : global::System.Data.DataTable, global::System.Collections.IEnumerable {
            
            private global::System.Data.DataColumn columnMODEL_ID;
            
            private global::System.Data.DataColumn columnMODEL_NAME;
            
            private global::System.Data.DataColumn columnDATA_SOURCE;
            
            private global::System.Data.DataColumn columnMANUFACTURER;
            
            private global::System.Data.DataColumn columnCOMMENT;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TMODELSDataTable() {
                this.TableName = "TMODELS";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal TMODELSDataTable(global::System.Data.DataTable table) {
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
            protected TMODELSDataTable(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) : 
                    base(info, context) {
                this.InitVars();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn MODEL_IDColumn {
                get {
                    return this.columnMODEL_ID;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn MODEL_NAMEColumn {
                get {
                    return this.columnMODEL_NAME;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn DATA_SOURCEColumn {
                get {
                    return this.columnDATA_SOURCE;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn MANUFACTURERColumn {
                get {
                    return this.columnMANUFACTURER;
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
            public TMODELSRow this[int index] {
                get {
                    return ((TMODELSRow)(this.Rows[index]));
                }
            }
            
            public event TMODELSRowChangeEventHandler TMODELSRowChanging;
            
            public event TMODELSRowChangeEventHandler TMODELSRowChanged;
            
            public event TMODELSRowChangeEventHandler TMODELSRowDeleting;
            
            public event TMODELSRowChangeEventHandler TMODELSRowDeleted;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void AddTMODELSRow(TMODELSRow row) {
                this.Rows.Add(row);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TMODELSRow FindByMODEL_ID(int MODEL_ID) {
                return ((TMODELSRow)(this.Rows.Find(new object[] {
                            MODEL_ID})));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public virtual global::System.Collections.IEnumerator GetEnumerator() {
                return this.Rows.GetEnumerator();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public override global::System.Data.DataTable Clone() {
                TMODELSDataTable cln = ((TMODELSDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataTable CreateInstance() {
                return new TMODELSDataTable();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal void InitVars() {
                this.columnMODEL_ID = base.Columns["MODEL_ID"];
                this.columnMODEL_NAME = base.Columns["MODEL_NAME"];
                this.columnDATA_SOURCE = base.Columns["DATA_SOURCE"];
                this.columnMANUFACTURER = base.Columns["MANUFACTURER"];
                this.columnCOMMENT = base.Columns["COMMENT"];
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            private void InitClass() {
                this.columnMODEL_ID = new global::System.Data.DataColumn("MODEL_ID", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnMODEL_ID);
                this.columnMODEL_NAME = new global::System.Data.DataColumn("MODEL_NAME", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnMODEL_NAME);
                this.columnDATA_SOURCE = new global::System.Data.DataColumn("DATA_SOURCE", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDATA_SOURCE);
                this.columnMANUFACTURER = new global::System.Data.DataColumn("MANUFACTURER", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnMANUFACTURER);
                this.columnCOMMENT = new global::System.Data.DataColumn("COMMENT", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCOMMENT);
                this.Constraints.Add(new global::System.Data.UniqueConstraint("Constraint1", new global::System.Data.DataColumn[] {
                                this.columnMODEL_ID}, true));
                this.columnMODEL_ID.AllowDBNull = false;
                this.columnMODEL_ID.Unique = true;
                this.columnMODEL_NAME.AllowDBNull = false;
                this.columnDATA_SOURCE.AllowDBNull = false;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TMODELSRow NewTMODELSRow() {
                return ((TMODELSRow)(this.NewRow()));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new TMODELSRow(builder);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Type GetRowType() {
                return typeof(TMODELSRow);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.TMODELSRowChanged != null)) {
                    this.TMODELSRowChanged(this, new TMODELSRowChangeEvent(((TMODELSRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.TMODELSRowChanging != null)) {
                    this.TMODELSRowChanging(this, new TMODELSRowChangeEvent(((TMODELSRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.TMODELSRowDeleted != null)) {
                    this.TMODELSRowDeleted(this, new TMODELSRowChangeEvent(((TMODELSRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.TMODELSRowDeleting != null)) {
                    this.TMODELSRowDeleting(this, new TMODELSRowChangeEvent(((TMODELSRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void RemoveTMODELSRow(TMODELSRow row) {
                this.Rows.Remove(row);
            }
        }
        
        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        [global::System.Serializable()]
        public class TSUB_MODELSDataTable : global::System.Data.DataTable, global::System.Collections.IEnumerable {
            
            private global::System.Data.DataColumn columnSUB_MODEL_ID;
            
            private global::System.Data.DataColumn columnPARENT_MODEL_ID;
            
            private global::System.Data.DataColumn columnCHILD_MODEL_ID;
            
            private global::System.Data.DataColumn columnSUB_MODEL_NAME;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TSUB_MODELSDataTable() {
                this.TableName = "TSUB_MODELS";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal TSUB_MODELSDataTable(global::System.Data.DataTable table) {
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
            protected TSUB_MODELSDataTable(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) : 
                    base(info, context) {
                this.InitVars();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn SUB_MODEL_IDColumn {
                get {
                    return this.columnSUB_MODEL_ID;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn PARENT_MODEL_IDColumn {
                get {
                    return this.columnPARENT_MODEL_ID;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn CHILD_MODEL_IDColumn {
                get {
                    return this.columnCHILD_MODEL_ID;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn SUB_MODEL_NAMEColumn {
                get {
                    return this.columnSUB_MODEL_NAME;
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
            public TSUB_MODELSRow this[int index] {
                get {
                    return ((TSUB_MODELSRow)(this.Rows[index]));
                }
            }
            
            public event TSUB_MODELSRowChangeEventHandler TSUB_MODELSRowChanging;
            
            public event TSUB_MODELSRowChangeEventHandler TSUB_MODELSRowChanged;
            
            public event TSUB_MODELSRowChangeEventHandler TSUB_MODELSRowDeleting;
            
            public event TSUB_MODELSRowChangeEventHandler TSUB_MODELSRowDeleted;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void AddTSUB_MODELSRow(TSUB_MODELSRow row) {
                this.Rows.Add(row);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TSUB_MODELSRow FindBySUB_MODEL_ID(int SUB_MODEL_ID) {
                return ((TSUB_MODELSRow)(this.Rows.Find(new object[] {
                            SUB_MODEL_ID})));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public virtual global::System.Collections.IEnumerator GetEnumerator() {
                return this.Rows.GetEnumerator();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public override global::System.Data.DataTable Clone() {
                TSUB_MODELSDataTable cln = ((TSUB_MODELSDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataTable CreateInstance() {
                return new TSUB_MODELSDataTable();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal void InitVars() {
                this.columnSUB_MODEL_ID = base.Columns["SUB_MODEL_ID"];
                this.columnPARENT_MODEL_ID = base.Columns["PARENT_MODEL_ID"];
                this.columnCHILD_MODEL_ID = base.Columns["CHILD_MODEL_ID"];
                this.columnSUB_MODEL_NAME = base.Columns["SUB_MODEL_NAME"];
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            private void InitClass() {
                this.columnSUB_MODEL_ID = new global::System.Data.DataColumn("SUB_MODEL_ID", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSUB_MODEL_ID);
                this.columnPARENT_MODEL_ID = new global::System.Data.DataColumn("PARENT_MODEL_ID", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnPARENT_MODEL_ID);
                this.columnCHILD_MODEL_ID = new global::System.Data.DataColumn("CHILD_MODEL_ID", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCHILD_MODEL_ID);
                this.columnSUB_MODEL_NAME = new global::System.Data.DataColumn("SUB_MODEL_NAME", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSUB_MODEL_NAME);
                this.Constraints.Add(new global::System.Data.UniqueConstraint("Constraint1", new global::System.Data.DataColumn[] {
                                this.columnSUB_MODEL_ID}, true));
                this.columnSUB_MODEL_ID.AllowDBNull = false;
                this.columnSUB_MODEL_ID.Unique = true;
                this.columnPARENT_MODEL_ID.AllowDBNull = false;
                this.columnCHILD_MODEL_ID.AllowDBNull = false;
                this.columnSUB_MODEL_NAME.AllowDBNull = false;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TSUB_MODELSRow NewTSUB_MODELSRow() {
                return ((TSUB_MODELSRow)(this.NewRow()));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new TSUB_MODELSRow(builder);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Type GetRowType() {
                return typeof(TSUB_MODELSRow);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.TSUB_MODELSRowChanged != null)) {
                    this.TSUB_MODELSRowChanged(this, new TSUB_MODELSRowChangeEvent(((TSUB_MODELSRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.TSUB_MODELSRowChanging != null)) {
                    this.TSUB_MODELSRowChanging(this, new TSUB_MODELSRowChangeEvent(((TSUB_MODELSRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.TSUB_MODELSRowDeleted != null)) {
                    this.TSUB_MODELSRowDeleted(this, new TSUB_MODELSRowChangeEvent(((TSUB_MODELSRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.TSUB_MODELSRowDeleting != null)) {
                    this.TSUB_MODELSRowDeleting(this, new TSUB_MODELSRowChangeEvent(((TSUB_MODELSRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void RemoveTSUB_MODELSRow(TSUB_MODELSRow row) {
                this.Rows.Remove(row);
            }
        }
        
        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        [global::System.Serializable()]
        public class TPOINT_SETTINGSDataTable : global::System.Data.DataTable, global::System.Collections.IEnumerable {
            
            private global::System.Data.DataColumn columnPOINT_SETTING_ID;
            
            private global::System.Data.DataColumn columnPOINT_SETTING_NAME;
            
            private global::System.Data.DataColumn columnDIRECTION_TYPE_ID;
            
            private global::System.Data.DataColumn columnPOINT_GROUP_INDEX;
            
            private global::System.Data.DataColumn columnPOINT_CODE_SUFFIX;
            
            private global::System.Data.DataColumn columnIS_CHANGE;
            
            private global::System.Data.DataColumn columnTRANSDUCER_MODEL_ID;
            
            private global::System.Data.DataColumn columnCOMMENT;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TPOINT_SETTINGSDataTable() {
                this.TableName = "TPOINT_SETTINGS";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal TPOINT_SETTINGSDataTable(global::System.Data.DataTable table) {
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
            protected TPOINT_SETTINGSDataTable(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) : 
                    base(info, context) {
                this.InitVars();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn POINT_SETTING_IDColumn {
                get {
                    return this.columnPOINT_SETTING_ID;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn POINT_SETTING_NAMEColumn {
                get {
                    return this.columnPOINT_SETTING_NAME;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn DIRECTION_TYPE_IDColumn {
                get {
                    return this.columnDIRECTION_TYPE_ID;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn POINT_GROUP_INDEXColumn {
                get {
                    return this.columnPOINT_GROUP_INDEX;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn POINT_CODE_SUFFIXColumn {
                get {
                    return this.columnPOINT_CODE_SUFFIX;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn IS_CHANGEColumn {
                get {
                    return this.columnIS_CHANGE;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn TRANSDUCER_MODEL_IDColumn {
                get {
                    return this.columnTRANSDUCER_MODEL_ID;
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
            public TPOINT_SETTINGSRow this[int index] {
                get {
                    return ((TPOINT_SETTINGSRow)(this.Rows[index]));
                }
            }
            
            public event TPOINT_SETTINGSRowChangeEventHandler TPOINT_SETTINGSRowChanging;
            
            public event TPOINT_SETTINGSRowChangeEventHandler TPOINT_SETTINGSRowChanged;
            
            public event TPOINT_SETTINGSRowChangeEventHandler TPOINT_SETTINGSRowDeleting;
            
            public event TPOINT_SETTINGSRowChangeEventHandler TPOINT_SETTINGSRowDeleted;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void AddTPOINT_SETTINGSRow(TPOINT_SETTINGSRow row) {
                this.Rows.Add(row);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TPOINT_SETTINGSRow FindByPOINT_SETTING_ID(int POINT_SETTING_ID) {
                return ((TPOINT_SETTINGSRow)(this.Rows.Find(new object[] {
                            POINT_SETTING_ID})));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public virtual global::System.Collections.IEnumerator GetEnumerator() {
                return this.Rows.GetEnumerator();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public override global::System.Data.DataTable Clone() {
                TPOINT_SETTINGSDataTable cln = ((TPOINT_SETTINGSDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataTable CreateInstance() {
                return new TPOINT_SETTINGSDataTable();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal void InitVars() {
                this.columnPOINT_SETTING_ID = base.Columns["POINT_SETTING_ID"];
                this.columnPOINT_SETTING_NAME = base.Columns["POINT_SETTING_NAME"];
                this.columnDIRECTION_TYPE_ID = base.Columns["DIRECTION_TYPE_ID"];
                this.columnPOINT_GROUP_INDEX = base.Columns["POINT_GROUP_INDEX"];
                this.columnPOINT_CODE_SUFFIX = base.Columns["POINT_CODE_SUFFIX"];
                this.columnIS_CHANGE = base.Columns["IS_CHANGE"];
                this.columnTRANSDUCER_MODEL_ID = base.Columns["TRANSDUCER_MODEL_ID"];
                this.columnCOMMENT = base.Columns["COMMENT"];
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            private void InitClass() {
                this.columnPOINT_SETTING_ID = new global::System.Data.DataColumn("POINT_SETTING_ID", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnPOINT_SETTING_ID);
                this.columnPOINT_SETTING_NAME = new global::System.Data.DataColumn("POINT_SETTING_NAME", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnPOINT_SETTING_NAME);
                this.columnDIRECTION_TYPE_ID = new global::System.Data.DataColumn("DIRECTION_TYPE_ID", typeof(short), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDIRECTION_TYPE_ID);
                this.columnPOINT_GROUP_INDEX = new global::System.Data.DataColumn("POINT_GROUP_INDEX", typeof(short), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnPOINT_GROUP_INDEX);
                this.columnPOINT_CODE_SUFFIX = new global::System.Data.DataColumn("POINT_CODE_SUFFIX", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnPOINT_CODE_SUFFIX);
                this.columnIS_CHANGE = new global::System.Data.DataColumn("IS_CHANGE", typeof(short), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIS_CHANGE);
                this.columnTRANSDUCER_MODEL_ID = new global::System.Data.DataColumn("TRANSDUCER_MODEL_ID", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnTRANSDUCER_MODEL_ID);
                this.columnCOMMENT = new global::System.Data.DataColumn("COMMENT", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCOMMENT);
                this.Constraints.Add(new global::System.Data.UniqueConstraint("Constraint1", new global::System.Data.DataColumn[] {
                                this.columnPOINT_SETTING_ID}, true));
                this.columnPOINT_SETTING_ID.AllowDBNull = false;
                this.columnPOINT_SETTING_ID.Unique = true;
                this.columnPOINT_SETTING_NAME.AllowDBNull = false;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TPOINT_SETTINGSRow NewTPOINT_SETTINGSRow() {
                return ((TPOINT_SETTINGSRow)(this.NewRow()));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new TPOINT_SETTINGSRow(builder);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Type GetRowType() {
                return typeof(TPOINT_SETTINGSRow);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.TPOINT_SETTINGSRowChanged != null)) {
                    this.TPOINT_SETTINGSRowChanged(this, new TPOINT_SETTINGSRowChangeEvent(((TPOINT_SETTINGSRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.TPOINT_SETTINGSRowChanging != null)) {
                    this.TPOINT_SETTINGSRowChanging(this, new TPOINT_SETTINGSRowChangeEvent(((TPOINT_SETTINGSRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.TPOINT_SETTINGSRowDeleted != null)) {
                    this.TPOINT_SETTINGSRowDeleted(this, new TPOINT_SETTINGSRowChangeEvent(((TPOINT_SETTINGSRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.TPOINT_SETTINGSRowDeleting != null)) {
                    this.TPOINT_SETTINGSRowDeleting(this, new TPOINT_SETTINGSRowChangeEvent(((TPOINT_SETTINGSRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void RemoveTPOINT_SETTINGSRow(TPOINT_SETTINGSRow row) {
                this.Rows.Remove(row);
            }
        }
        
        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        [global::System.Serializable()]
        public class TPOINTSDataTable : global::System.Data.DataTable, global::System.Collections.IEnumerable {
            
            private global::System.Data.DataColumn columnPOINT_ID;
            
            private global::System.Data.DataColumn columnMODEL_ID;
            
            private global::System.Data.DataColumn columnPOINT_SETTING_ID;
            
            private global::System.Data.DataColumn columnSUB_MODEL_ID;
            
            private global::System.Data.DataColumn columnMACHINE_ID;
            
            private global::System.Data.DataColumn columnTRANSDUCER_MODEL_ID;
            
            private global::System.Data.DataColumn columnTRANSDUCER_SENCE;
            
            private global::System.Data.DataColumn columnTRANSDUCER_OFFSET;
            
            private global::System.Data.DataColumn columnTRANSDUCER_SERIAL_NUMBER;
            
            private global::System.Data.DataColumn columnPOINT_NAME;
            
            private global::System.Data.DataColumn columnPOINT_NUMBER;
            
            private global::System.Data.DataColumn columnCOMMENT;
            
            private global::System.Data.DataColumn columnSTATE_GROUP_ID;
            
            private global::System.Data.DataColumn columnSTATE_ID;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TPOINTSDataTable() {
                this.TableName = "TPOINTS";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal TPOINTSDataTable(global::System.Data.DataTable table) {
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
            protected TPOINTSDataTable(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) : 
                    base(info, context) {
                this.InitVars();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn POINT_IDColumn {
                get {
                    return this.columnPOINT_ID;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn MODEL_IDColumn {
                get {
                    return this.columnMODEL_ID;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn POINT_SETTING_IDColumn {
                get {
                    return this.columnPOINT_SETTING_ID;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn SUB_MODEL_IDColumn {
                get {
                    return this.columnSUB_MODEL_ID;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn MACHINE_IDColumn {
                get {
                    return this.columnMACHINE_ID;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn TRANSDUCER_MODEL_IDColumn {
                get {
                    return this.columnTRANSDUCER_MODEL_ID;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn TRANSDUCER_SENCEColumn {
                get {
                    return this.columnTRANSDUCER_SENCE;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn TRANSDUCER_OFFSETColumn {
                get {
                    return this.columnTRANSDUCER_OFFSET;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn TRANSDUCER_SERIAL_NUMBERColumn {
                get {
                    return this.columnTRANSDUCER_SERIAL_NUMBER;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn POINT_NAMEColumn {
                get {
                    return this.columnPOINT_NAME;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn POINT_NUMBERColumn {
                get {
                    return this.columnPOINT_NUMBER;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn COMMENTColumn {
                get {
                    return this.columnCOMMENT;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn STATE_GROUP_IDColumn {
                get {
                    return this.columnSTATE_GROUP_ID;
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
            public TPOINTSRow this[int index] {
                get {
                    return ((TPOINTSRow)(this.Rows[index]));
                }
            }
            
            public event TPOINTSRowChangeEventHandler TPOINTSRowChanging;
            
            public event TPOINTSRowChangeEventHandler TPOINTSRowChanged;
            
            public event TPOINTSRowChangeEventHandler TPOINTSRowDeleting;
            
            public event TPOINTSRowChangeEventHandler TPOINTSRowDeleted;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void AddTPOINTSRow(TPOINTSRow row) {
                this.Rows.Add(row);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TPOINTSRow FindByPOINT_ID(int POINT_ID) {
                return ((TPOINTSRow)(this.Rows.Find(new object[] {
                            POINT_ID})));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public virtual global::System.Collections.IEnumerator GetEnumerator() {
                return this.Rows.GetEnumerator();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public override global::System.Data.DataTable Clone() {
                TPOINTSDataTable cln = ((TPOINTSDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataTable CreateInstance() {
                return new TPOINTSDataTable();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal void InitVars() {
                this.columnPOINT_ID = base.Columns["POINT_ID"];
                this.columnMODEL_ID = base.Columns["MODEL_ID"];
                this.columnPOINT_SETTING_ID = base.Columns["POINT_SETTING_ID"];
                this.columnSUB_MODEL_ID = base.Columns["SUB_MODEL_ID"];
                this.columnMACHINE_ID = base.Columns["MACHINE_ID"];
                this.columnTRANSDUCER_MODEL_ID = base.Columns["TRANSDUCER_MODEL_ID"];
                this.columnTRANSDUCER_SENCE = base.Columns["TRANSDUCER_SENCE"];
                this.columnTRANSDUCER_OFFSET = base.Columns["TRANSDUCER_OFFSET"];
                this.columnTRANSDUCER_SERIAL_NUMBER = base.Columns["TRANSDUCER_SERIAL_NUMBER"];
                this.columnPOINT_NAME = base.Columns["POINT_NAME"];
                this.columnPOINT_NUMBER = base.Columns["POINT_NUMBER"];
                this.columnCOMMENT = base.Columns["COMMENT"];
                this.columnSTATE_GROUP_ID = base.Columns["STATE_GROUP_ID"];
                this.columnSTATE_ID = base.Columns["STATE_ID"];
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            private void InitClass() {
                this.columnPOINT_ID = new global::System.Data.DataColumn("POINT_ID", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnPOINT_ID);
                this.columnMODEL_ID = new global::System.Data.DataColumn("MODEL_ID", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnMODEL_ID);
                this.columnPOINT_SETTING_ID = new global::System.Data.DataColumn("POINT_SETTING_ID", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnPOINT_SETTING_ID);
                this.columnSUB_MODEL_ID = new global::System.Data.DataColumn("SUB_MODEL_ID", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSUB_MODEL_ID);
                this.columnMACHINE_ID = new global::System.Data.DataColumn("MACHINE_ID", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnMACHINE_ID);
                this.columnTRANSDUCER_MODEL_ID = new global::System.Data.DataColumn("TRANSDUCER_MODEL_ID", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnTRANSDUCER_MODEL_ID);
                this.columnTRANSDUCER_SENCE = new global::System.Data.DataColumn("TRANSDUCER_SENCE", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnTRANSDUCER_SENCE);
                this.columnTRANSDUCER_OFFSET = new global::System.Data.DataColumn("TRANSDUCER_OFFSET", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnTRANSDUCER_OFFSET);
                this.columnTRANSDUCER_SERIAL_NUMBER = new global::System.Data.DataColumn("TRANSDUCER_SERIAL_NUMBER", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnTRANSDUCER_SERIAL_NUMBER);
                this.columnPOINT_NAME = new global::System.Data.DataColumn("POINT_NAME", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnPOINT_NAME);
                this.columnPOINT_NUMBER = new global::System.Data.DataColumn("POINT_NUMBER", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnPOINT_NUMBER);
                this.columnCOMMENT = new global::System.Data.DataColumn("COMMENT", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCOMMENT);
                this.columnSTATE_GROUP_ID = new global::System.Data.DataColumn("STATE_GROUP_ID", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSTATE_GROUP_ID);
                this.columnSTATE_ID = new global::System.Data.DataColumn("STATE_ID", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSTATE_ID);
                this.Constraints.Add(new global::System.Data.UniqueConstraint("Constraint1", new global::System.Data.DataColumn[] {
                                this.columnPOINT_ID}, true));
                this.columnPOINT_ID.AllowDBNull = false;
                this.columnPOINT_ID.Unique = true;
                this.columnPOINT_SETTING_ID.AllowDBNull = false;
                this.columnPOINT_NAME.AllowDBNull = false;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TPOINTSRow NewTPOINTSRow() {
                return ((TPOINTSRow)(this.NewRow()));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new TPOINTSRow(builder);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Type GetRowType() {
                return typeof(TPOINTSRow);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.TPOINTSRowChanged != null)) {
                    this.TPOINTSRowChanged(this, new TPOINTSRowChangeEvent(((TPOINTSRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.TPOINTSRowChanging != null)) {
                    this.TPOINTSRowChanging(this, new TPOINTSRowChangeEvent(((TPOINTSRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.TPOINTSRowDeleted != null)) {
                    this.TPOINTSRowDeleted(this, new TPOINTSRowChangeEvent(((TPOINTSRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.TPOINTSRowDeleting != null)) {
                    this.TPOINTSRowDeleting(this, new TPOINTSRowChangeEvent(((TPOINTSRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void RemoveTPOINTSRow(TPOINTSRow row) {
                this.Rows.Remove(row);
            }
        }
        
        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        [global::System.Serializable()]
        public class TPARAM_SETTINGSDataTable : global::System.Data.DataTable, global::System.Collections.IEnumerable {
            
            private global::System.Data.DataColumn columnPARAM_SETTING_ID;
            
            private global::System.Data.DataColumn columnPOINT_SETTING_ID;
            
            private global::System.Data.DataColumn columnPARAM_SETTING_NAME;
            
            private global::System.Data.DataColumn columnUNIT_TYPE_ID;
            
            private global::System.Data.DataColumn columnCOMMENT;
            
            private global::System.Data.DataColumn columnBAND_CENTRAL_FREQUENCY;
            
            private global::System.Data.DataColumn columnBAND_TYPE_ID;
            
            private global::System.Data.DataColumn columnBAND_LOW_RANGE;
            
            private global::System.Data.DataColumn columnBAND_HIGH_RANGE;
            
            private global::System.Data.DataColumn columnSPECTRUM_SETTING_ID;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TPARAM_SETTINGSDataTable() {
                this.TableName = "TPARAM_SETTINGS";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal TPARAM_SETTINGSDataTable(global::System.Data.DataTable table) {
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
            protected TPARAM_SETTINGSDataTable(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) : 
                    base(info, context) {
                this.InitVars();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn PARAM_SETTING_IDColumn {
                get {
                    return this.columnPARAM_SETTING_ID;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn POINT_SETTING_IDColumn {
                get {
                    return this.columnPOINT_SETTING_ID;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn PARAM_SETTING_NAMEColumn {
                get {
                    return this.columnPARAM_SETTING_NAME;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn UNIT_TYPE_IDColumn {
                get {
                    return this.columnUNIT_TYPE_ID;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn COMMENTColumn {
                get {
                    return this.columnCOMMENT;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn BAND_CENTRAL_FREQUENCYColumn {
                get {
                    return this.columnBAND_CENTRAL_FREQUENCY;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn BAND_TYPE_IDColumn {
                get {
                    return this.columnBAND_TYPE_ID;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn BAND_LOW_RANGEColumn {
                get {
                    return this.columnBAND_LOW_RANGE;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn BAND_HIGH_RANGEColumn {
                get {
                    return this.columnBAND_HIGH_RANGE;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn SPECTRUM_SETTING_IDColumn {
                get {
                    return this.columnSPECTRUM_SETTING_ID;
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
            public TPARAM_SETTINGSRow this[int index] {
                get {
                    return ((TPARAM_SETTINGSRow)(this.Rows[index]));
                }
            }
            
            public event TPARAM_SETTINGSRowChangeEventHandler TPARAM_SETTINGSRowChanging;
            
            public event TPARAM_SETTINGSRowChangeEventHandler TPARAM_SETTINGSRowChanged;
            
            public event TPARAM_SETTINGSRowChangeEventHandler TPARAM_SETTINGSRowDeleting;
            
            public event TPARAM_SETTINGSRowChangeEventHandler TPARAM_SETTINGSRowDeleted;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void AddTPARAM_SETTINGSRow(TPARAM_SETTINGSRow row) {
                this.Rows.Add(row);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TPARAM_SETTINGSRow FindByPARAM_SETTING_ID(int PARAM_SETTING_ID) {
                return ((TPARAM_SETTINGSRow)(this.Rows.Find(new object[] {
                            PARAM_SETTING_ID})));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public virtual global::System.Collections.IEnumerator GetEnumerator() {
                return this.Rows.GetEnumerator();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public override global::System.Data.DataTable Clone() {
                TPARAM_SETTINGSDataTable cln = ((TPARAM_SETTINGSDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataTable CreateInstance() {
                return new TPARAM_SETTINGSDataTable();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal void InitVars() {
                this.columnPARAM_SETTING_ID = base.Columns["PARAM_SETTING_ID"];
                this.columnPOINT_SETTING_ID = base.Columns["POINT_SETTING_ID"];
                this.columnPARAM_SETTING_NAME = base.Columns["PARAM_SETTING_NAME"];
                this.columnUNIT_TYPE_ID = base.Columns["UNIT_TYPE_ID"];
                this.columnCOMMENT = base.Columns["COMMENT"];
                this.columnBAND_CENTRAL_FREQUENCY = base.Columns["BAND_CENTRAL_FREQUENCY"];
                this.columnBAND_TYPE_ID = base.Columns["BAND_TYPE_ID"];
                this.columnBAND_LOW_RANGE = base.Columns["BAND_LOW_RANGE"];
                this.columnBAND_HIGH_RANGE = base.Columns["BAND_HIGH_RANGE"];
                this.columnSPECTRUM_SETTING_ID = base.Columns["SPECTRUM_SETTING_ID"];
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            private void InitClass() {
                this.columnPARAM_SETTING_ID = new global::System.Data.DataColumn("PARAM_SETTING_ID", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnPARAM_SETTING_ID);
                this.columnPOINT_SETTING_ID = new global::System.Data.DataColumn("POINT_SETTING_ID", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnPOINT_SETTING_ID);
                this.columnPARAM_SETTING_NAME = new global::System.Data.DataColumn("PARAM_SETTING_NAME", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnPARAM_SETTING_NAME);
                this.columnUNIT_TYPE_ID = new global::System.Data.DataColumn("UNIT_TYPE_ID", typeof(short), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnUNIT_TYPE_ID);
                this.columnCOMMENT = new global::System.Data.DataColumn("COMMENT", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCOMMENT);
                this.columnBAND_CENTRAL_FREQUENCY = new global::System.Data.DataColumn("BAND_CENTRAL_FREQUENCY", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnBAND_CENTRAL_FREQUENCY);
                this.columnBAND_TYPE_ID = new global::System.Data.DataColumn("BAND_TYPE_ID", typeof(short), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnBAND_TYPE_ID);
                this.columnBAND_LOW_RANGE = new global::System.Data.DataColumn("BAND_LOW_RANGE", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnBAND_LOW_RANGE);
                this.columnBAND_HIGH_RANGE = new global::System.Data.DataColumn("BAND_HIGH_RANGE", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnBAND_HIGH_RANGE);
                this.columnSPECTRUM_SETTING_ID = new global::System.Data.DataColumn("SPECTRUM_SETTING_ID", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSPECTRUM_SETTING_ID);
                this.Constraints.Add(new global::System.Data.UniqueConstraint("Constraint1", new global::System.Data.DataColumn[] {
                                this.columnPARAM_SETTING_ID}, true));
                this.columnPARAM_SETTING_ID.AllowDBNull = false;
                this.columnPARAM_SETTING_ID.Unique = true;
                this.columnPOINT_SETTING_ID.AllowDBNull = false;
                this.columnPARAM_SETTING_NAME.AllowDBNull = false;
                this.columnBAND_LOW_RANGE.AllowDBNull = false;
                this.columnBAND_HIGH_RANGE.AllowDBNull = false;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TPARAM_SETTINGSRow NewTPARAM_SETTINGSRow() {
                return ((TPARAM_SETTINGSRow)(this.NewRow()));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new TPARAM_SETTINGSRow(builder);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Type GetRowType() {
                return typeof(TPARAM_SETTINGSRow);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.TPARAM_SETTINGSRowChanged != null)) {
                    this.TPARAM_SETTINGSRowChanged(this, new TPARAM_SETTINGSRowChangeEvent(((TPARAM_SETTINGSRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.TPARAM_SETTINGSRowChanging != null)) {
                    this.TPARAM_SETTINGSRowChanging(this, new TPARAM_SETTINGSRowChangeEvent(((TPARAM_SETTINGSRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.TPARAM_SETTINGSRowDeleted != null)) {
                    this.TPARAM_SETTINGSRowDeleted(this, new TPARAM_SETTINGSRowChangeEvent(((TPARAM_SETTINGSRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.TPARAM_SETTINGSRowDeleting != null)) {
                    this.TPARAM_SETTINGSRowDeleting(this, new TPARAM_SETTINGSRowChangeEvent(((TPARAM_SETTINGSRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void RemoveTPARAM_SETTINGSRow(TPARAM_SETTINGSRow row) {
                this.Rows.Remove(row);
            }
        }
        
        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        [global::System.Serializable()]
        public class TPARAM_REGIONSDataTable : global::System.Data.DataTable, global::System.Collections.IEnumerable {
            
            private global::System.Data.DataColumn columnPARAM_REGION_ID;
            
            private global::System.Data.DataColumn columnPARAM_SETTING_ID;
            
            private global::System.Data.DataColumn columnPARAM_REGION_TYPE_ID;
            
            private global::System.Data.DataColumn columnPARAM_REGION_NAME;
            
            private global::System.Data.DataColumn columnIS_ACTIVE;
            
            private global::System.Data.DataColumn columnHIGH_ALARM_LEVEL;
            
            private global::System.Data.DataColumn columnHIGH_WARNING_LEVEL;
            
            private global::System.Data.DataColumn columnLOW_WARNING_LEVEL;
            
            private global::System.Data.DataColumn columnLOW_ALARM_LEVEL;
            
            private global::System.Data.DataColumn columnTIME_INTERVAL;
            
            private global::System.Data.DataColumn columnTIME_DELAY;
            
            private global::System.Data.DataColumn columnHIGH_ALARM_HYSTERESIS;
            
            private global::System.Data.DataColumn columnHIGH_WARNING_HYSTERESIS;
            
            private global::System.Data.DataColumn columnLOW_WARNING_HYSTERESIS;
            
            private global::System.Data.DataColumn columnLOW_ALARM_HYSTERESIS;
            
            private global::System.Data.DataColumn columnLIFE_REMANING;
            
            private global::System.Data.DataColumn columnCOMMENT;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TPARAM_REGIONSDataTable() {
                this.TableName = "TPARAM_REGIONS";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal TPARAM_REGIONSDataTable(global::System.Data.DataTable table) {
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
            protected TPARAM_REGIONSDataTable(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) : 
                    base(info, context) {
                this.InitVars();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn PARAM_REGION_IDColumn {
                get {
                    return this.columnPARAM_REGION_ID;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn PARAM_SETTING_IDColumn {
                get {
                    return this.columnPARAM_SETTING_ID;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn PARAM_REGION_TYPE_IDColumn {
                get {
                    return this.columnPARAM_REGION_TYPE_ID;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn PARAM_REGION_NAMEColumn {
                get {
                    return this.columnPARAM_REGION_NAME;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn IS_ACTIVEColumn {
                get {
                    return this.columnIS_ACTIVE;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn HIGH_ALARM_LEVELColumn {
                get {
                    return this.columnHIGH_ALARM_LEVEL;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn HIGH_WARNING_LEVELColumn {
                get {
                    return this.columnHIGH_WARNING_LEVEL;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn LOW_WARNING_LEVELColumn {
                get {
                    return this.columnLOW_WARNING_LEVEL;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn LOW_ALARM_LEVELColumn {
                get {
                    return this.columnLOW_ALARM_LEVEL;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn TIME_INTERVALColumn {
                get {
                    return this.columnTIME_INTERVAL;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn TIME_DELAYColumn {
                get {
                    return this.columnTIME_DELAY;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn HIGH_ALARM_HYSTERESISColumn {
                get {
                    return this.columnHIGH_ALARM_HYSTERESIS;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn HIGH_WARNING_HYSTERESISColumn {
                get {
                    return this.columnHIGH_WARNING_HYSTERESIS;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn LOW_WARNING_HYSTERESISColumn {
                get {
                    return this.columnLOW_WARNING_HYSTERESIS;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn LOW_ALARM_HYSTERESISColumn {
                get {
                    return this.columnLOW_ALARM_HYSTERESIS;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn LIFE_REMANINGColumn {
                get {
                    return this.columnLIFE_REMANING;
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
            public TPARAM_REGIONSRow this[int index] {
                get {
                    return ((TPARAM_REGIONSRow)(this.Rows[index]));
                }
            }
            
            public event TPARAM_REGIONSRowChangeEventHandler TPARAM_REGIONSRowChanging;
            
            public event TPARAM_REGIONSRowChangeEventHandler TPARAM_REGIONSRowChanged;
            
            public event TPARAM_REGIONSRowChangeEventHandler TPARAM_REGIONSRowDeleting;
            
            public event TPARAM_REGIONSRowChangeEventHandler TPARAM_REGIONSRowDeleted;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void AddTPARAM_REGIONSRow(TPARAM_REGIONSRow row) {
                this.Rows.Add(row);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TPARAM_REGIONSRow FindByPARAM_REGION_ID(int PARAM_REGION_ID) {
                return ((TPARAM_REGIONSRow)(this.Rows.Find(new object[] {
                            PARAM_REGION_ID})));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public virtual global::System.Collections.IEnumerator GetEnumerator() {
                return this.Rows.GetEnumerator();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public override global::System.Data.DataTable Clone() {
                TPARAM_REGIONSDataTable cln = ((TPARAM_REGIONSDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataTable CreateInstance() {
                return new TPARAM_REGIONSDataTable();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal void InitVars() {
                this.columnPARAM_REGION_ID = base.Columns["PARAM_REGION_ID"];
                this.columnPARAM_SETTING_ID = base.Columns["PARAM_SETTING_ID"];
                this.columnPARAM_REGION_TYPE_ID = base.Columns["PARAM_REGION_TYPE_ID"];
                this.columnPARAM_REGION_NAME = base.Columns["PARAM_REGION_NAME"];
                this.columnIS_ACTIVE = base.Columns["IS_ACTIVE"];
                this.columnHIGH_ALARM_LEVEL = base.Columns["HIGH_ALARM_LEVEL"];
                this.columnHIGH_WARNING_LEVEL = base.Columns["HIGH_WARNING_LEVEL"];
                this.columnLOW_WARNING_LEVEL = base.Columns["LOW_WARNING_LEVEL"];
                this.columnLOW_ALARM_LEVEL = base.Columns["LOW_ALARM_LEVEL"];
                this.columnTIME_INTERVAL = base.Columns["TIME_INTERVAL"];
                this.columnTIME_DELAY = base.Columns["TIME_DELAY"];
                this.columnHIGH_ALARM_HYSTERESIS = base.Columns["HIGH_ALARM_HYSTERESIS"];
                this.columnHIGH_WARNING_HYSTERESIS = base.Columns["HIGH_WARNING_HYSTERESIS"];
                this.columnLOW_WARNING_HYSTERESIS = base.Columns["LOW_WARNING_HYSTERESIS"];
                this.columnLOW_ALARM_HYSTERESIS = base.Columns["LOW_ALARM_HYSTERESIS"];
                this.columnLIFE_REMANING = base.Columns["LIFE_REMANING"];
                this.columnCOMMENT = base.Columns["COMMENT"];
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            private void InitClass() {
                this.columnPARAM_REGION_ID = new global::System.Data.DataColumn("PARAM_REGION_ID", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnPARAM_REGION_ID);
                this.columnPARAM_SETTING_ID = new global::System.Data.DataColumn("PARAM_SETTING_ID", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnPARAM_SETTING_ID);
                this.columnPARAM_REGION_TYPE_ID = new global::System.Data.DataColumn("PARAM_REGION_TYPE_ID", typeof(short), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnPARAM_REGION_TYPE_ID);
                this.columnPARAM_REGION_NAME = new global::System.Data.DataColumn("PARAM_REGION_NAME", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnPARAM_REGION_NAME);
                this.columnIS_ACTIVE = new global::System.Data.DataColumn("IS_ACTIVE", typeof(short), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIS_ACTIVE);
                this.columnHIGH_ALARM_LEVEL = new global::System.Data.DataColumn("HIGH_ALARM_LEVEL", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnHIGH_ALARM_LEVEL);
                this.columnHIGH_WARNING_LEVEL = new global::System.Data.DataColumn("HIGH_WARNING_LEVEL", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnHIGH_WARNING_LEVEL);
                this.columnLOW_WARNING_LEVEL = new global::System.Data.DataColumn("LOW_WARNING_LEVEL", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnLOW_WARNING_LEVEL);
                this.columnLOW_ALARM_LEVEL = new global::System.Data.DataColumn("LOW_ALARM_LEVEL", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnLOW_ALARM_LEVEL);
                this.columnTIME_INTERVAL = new global::System.Data.DataColumn("TIME_INTERVAL", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnTIME_INTERVAL);
                this.columnTIME_DELAY = new global::System.Data.DataColumn("TIME_DELAY", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnTIME_DELAY);
                this.columnHIGH_ALARM_HYSTERESIS = new global::System.Data.DataColumn("HIGH_ALARM_HYSTERESIS", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnHIGH_ALARM_HYSTERESIS);
                this.columnHIGH_WARNING_HYSTERESIS = new global::System.Data.DataColumn("HIGH_WARNING_HYSTERESIS", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnHIGH_WARNING_HYSTERESIS);
                this.columnLOW_WARNING_HYSTERESIS = new global::System.Data.DataColumn("LOW_WARNING_HYSTERESIS", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnLOW_WARNING_HYSTERESIS);
                this.columnLOW_ALARM_HYSTERESIS = new global::System.Data.DataColumn("LOW_ALARM_HYSTERESIS", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnLOW_ALARM_HYSTERESIS);
                this.columnLIFE_REMANING = new global::System.Data.DataColumn("LIFE_REMANING", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnLIFE_REMANING);
                this.columnCOMMENT = new global::System.Data.DataColumn("COMMENT", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCOMMENT);
                this.Constraints.Add(new global::System.Data.UniqueConstraint("Constraint1", new global::System.Data.DataColumn[] {
                                this.columnPARAM_REGION_ID}, true));
                this.columnPARAM_REGION_ID.AllowDBNull = false;
                this.columnPARAM_REGION_ID.Unique = true;
                this.columnPARAM_SETTING_ID.AllowDBNull = false;
                this.columnPARAM_REGION_NAME.AllowDBNull = false;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TPARAM_REGIONSRow NewTPARAM_REGIONSRow() {
                return ((TPARAM_REGIONSRow)(this.NewRow()));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new TPARAM_REGIONSRow(builder);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Type GetRowType() {
                return typeof(TPARAM_REGIONSRow);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.TPARAM_REGIONSRowChanged != null)) {
                    this.TPARAM_REGIONSRowChanged(this, new TPARAM_REGIONSRowChangeEvent(((TPARAM_REGIONSRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.TPARAM_REGIONSRowChanging != null)) {
                    this.TPARAM_REGIONSRowChanging(this, new TPARAM_REGIONSRowChangeEvent(((TPARAM_REGIONSRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.TPARAM_REGIONSRowDeleted != null)) {
                    this.TPARAM_REGIONSRowDeleted(this, new TPARAM_REGIONSRowChangeEvent(((TPARAM_REGIONSRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.TPARAM_REGIONSRowDeleting != null)) {
                    this.TPARAM_REGIONSRowDeleting(this, new TPARAM_REGIONSRowChangeEvent(((TPARAM_REGIONSRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void RemoveTPARAM_REGIONSRow(TPARAM_REGIONSRow row) {
                this.Rows.Remove(row);
            }
        }
        
        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        [global::System.Serializable()]
        public class TWAVE_SETTINGSDataTable : global::System.Data.DataTable, global::System.Collections.IEnumerable {
            
            private global::System.Data.DataColumn columnWAVE_SETTING_ID;
            
            private global::System.Data.DataColumn columnWAVE_SETTING_NAME;
            
            private global::System.Data.DataColumn columnPOINT_SETTING_ID;
            
            private global::System.Data.DataColumn columnUNIT_TYPE_ID;
            
            private global::System.Data.DataColumn columnIS_SYNCHRO;
            
            private global::System.Data.DataColumn columnHIGH_FREQUENCY;
            
            private global::System.Data.DataColumn columnSAMPLES;
            
            private global::System.Data.DataColumn columnHIGH_FREQUENCY_SYSTEM;
            
            private global::System.Data.DataColumn columnSAMPLES_SYSTEM;
            
            private global::System.Data.DataColumn columnAVERAGE_TYPE_ID;
            
            private global::System.Data.DataColumn columnAVERAGE_SYNC_TYPE_ID;
            
            private global::System.Data.DataColumn columnAVERAGE_NUMBER;
            
            private global::System.Data.DataColumn columnAVERAGE_ATTENUATION;
            
            private global::System.Data.DataColumn columnCOMMENT;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TWAVE_SETTINGSDataTable() {
                this.TableName = "TWAVE_SETTINGS";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal TWAVE_SETTINGSDataTable(global::System.Data.DataTable table) {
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
            protected TWAVE_SETTINGSDataTable(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) : 
                    base(info, context) {
                this.InitVars();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn WAVE_SETTING_IDColumn {
                get {
                    return this.columnWAVE_SETTING_ID;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn WAVE_SETTING_NAMEColumn {
                get {
                    return this.columnWAVE_SETTING_NAME;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn POINT_SETTING_IDColumn {
                get {
                    return this.columnPOINT_SETTING_ID;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn UNIT_TYPE_IDColumn {
                get {
                    return this.columnUNIT_TYPE_ID;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn IS_SYNCHROColumn {
                get {
                    return this.columnIS_SYNCHRO;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn HIGH_FREQUENCYColumn {
                get {
                    return this.columnHIGH_FREQUENCY;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn SAMPLESColumn {
                get {
                    return this.columnSAMPLES;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn HIGH_FREQUENCY_SYSTEMColumn {
                get {
                    return this.columnHIGH_FREQUENCY_SYSTEM;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn SAMPLES_SYSTEMColumn {
                get {
                    return this.columnSAMPLES_SYSTEM;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn AVERAGE_TYPE_IDColumn {
                get {
                    return this.columnAVERAGE_TYPE_ID;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn AVERAGE_SYNC_TYPE_IDColumn {
                get {
                    return this.columnAVERAGE_SYNC_TYPE_ID;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn AVERAGE_NUMBERColumn {
                get {
                    return this.columnAVERAGE_NUMBER;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn AVERAGE_ATTENUATIONColumn {
                get {
                    return this.columnAVERAGE_ATTENUATION;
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
            public TWAVE_SETTINGSRow this[int index] {
                get {
                    return ((TWAVE_SETTINGSRow)(this.Rows[index]));
                }
            }
            
            public event TWAVE_SETTINGSRowChangeEventHandler TWAVE_SETTINGSRowChanging;
            
            public event TWAVE_SETTINGSRowChangeEventHandler TWAVE_SETTINGSRowChanged;
            
            public event TWAVE_SETTINGSRowChangeEventHandler TWAVE_SETTINGSRowDeleting;
            
            public event TWAVE_SETTINGSRowChangeEventHandler TWAVE_SETTINGSRowDeleted;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void AddTWAVE_SETTINGSRow(TWAVE_SETTINGSRow row) {
                this.Rows.Add(row);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TWAVE_SETTINGSRow FindByWAVE_SETTING_ID(int WAVE_SETTING_ID) {
                return ((TWAVE_SETTINGSRow)(this.Rows.Find(new object[] {
                            WAVE_SETTING_ID})));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public virtual global::System.Collections.IEnumerator GetEnumerator() {
                return this.Rows.GetEnumerator();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public override global::System.Data.DataTable Clone() {
                TWAVE_SETTINGSDataTable cln = ((TWAVE_SETTINGSDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataTable CreateInstance() {
                return new TWAVE_SETTINGSDataTable();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal void InitVars() {
                this.columnWAVE_SETTING_ID = base.Columns["WAVE_SETTING_ID"];
                this.columnWAVE_SETTING_NAME = base.Columns["WAVE_SETTING_NAME"];
                this.columnPOINT_SETTING_ID = base.Columns["POINT_SETTING_ID"];
                this.columnUNIT_TYPE_ID = base.Columns["UNIT_TYPE_ID"];
                this.columnIS_SYNCHRO = base.Columns["IS_SYNCHRO"];
                this.columnHIGH_FREQUENCY = base.Columns["HIGH_FREQUENCY"];
                this.columnSAMPLES = base.Columns["SAMPLES"];
                this.columnHIGH_FREQUENCY_SYSTEM = base.Columns["HIGH_FREQUENCY_SYSTEM"];
                this.columnSAMPLES_SYSTEM = base.Columns["SAMPLES_SYSTEM"];
                this.columnAVERAGE_TYPE_ID = base.Columns["AVERAGE_TYPE_ID"];
                this.columnAVERAGE_SYNC_TYPE_ID = base.Columns["AVERAGE_SYNC_TYPE_ID"];
                this.columnAVERAGE_NUMBER = base.Columns["AVERAGE_NUMBER"];
                this.columnAVERAGE_ATTENUATION = base.Columns["AVERAGE_ATTENUATION"];
                this.columnCOMMENT = base.Columns["COMMENT"];
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            private void InitClass() {
                this.columnWAVE_SETTING_ID = new global::System.Data.DataColumn("WAVE_SETTING_ID", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnWAVE_SETTING_ID);
                this.columnWAVE_SETTING_NAME = new global::System.Data.DataColumn("WAVE_SETTING_NAME", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnWAVE_SETTING_NAME);
                this.columnPOINT_SETTING_ID = new global::System.Data.DataColumn("POINT_SETTING_ID", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnPOINT_SETTING_ID);
                this.columnUNIT_TYPE_ID = new global::System.Data.DataColumn("UNIT_TYPE_ID", typeof(short), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnUNIT_TYPE_ID);
                this.columnIS_SYNCHRO = new global::System.Data.DataColumn("IS_SYNCHRO", typeof(short), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIS_SYNCHRO);
                this.columnHIGH_FREQUENCY = new global::System.Data.DataColumn("HIGH_FREQUENCY", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnHIGH_FREQUENCY);
                this.columnSAMPLES = new global::System.Data.DataColumn("SAMPLES", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSAMPLES);
                this.columnHIGH_FREQUENCY_SYSTEM = new global::System.Data.DataColumn("HIGH_FREQUENCY_SYSTEM", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnHIGH_FREQUENCY_SYSTEM);
                this.columnSAMPLES_SYSTEM = new global::System.Data.DataColumn("SAMPLES_SYSTEM", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSAMPLES_SYSTEM);
                this.columnAVERAGE_TYPE_ID = new global::System.Data.DataColumn("AVERAGE_TYPE_ID", typeof(short), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnAVERAGE_TYPE_ID);
                this.columnAVERAGE_SYNC_TYPE_ID = new global::System.Data.DataColumn("AVERAGE_SYNC_TYPE_ID", typeof(short), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnAVERAGE_SYNC_TYPE_ID);
                this.columnAVERAGE_NUMBER = new global::System.Data.DataColumn("AVERAGE_NUMBER", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnAVERAGE_NUMBER);
                this.columnAVERAGE_ATTENUATION = new global::System.Data.DataColumn("AVERAGE_ATTENUATION", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnAVERAGE_ATTENUATION);
                this.columnCOMMENT = new global::System.Data.DataColumn("COMMENT", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCOMMENT);
                this.Constraints.Add(new global::System.Data.UniqueConstraint("Constraint1", new global::System.Data.DataColumn[] {
                                this.columnWAVE_SETTING_ID}, true));
                this.columnWAVE_SETTING_ID.AllowDBNull = false;
                this.columnWAVE_SETTING_ID.Unique = true;
                this.columnWAVE_SETTING_NAME.AllowDBNull = false;
                this.columnPOINT_SETTING_ID.AllowDBNull = false;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TWAVE_SETTINGSRow NewTWAVE_SETTINGSRow() {
                return ((TWAVE_SETTINGSRow)(this.NewRow()));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new TWAVE_SETTINGSRow(builder);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Type GetRowType() {
                return typeof(TWAVE_SETTINGSRow);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.TWAVE_SETTINGSRowChanged != null)) {
                    this.TWAVE_SETTINGSRowChanged(this, new TWAVE_SETTINGSRowChangeEvent(((TWAVE_SETTINGSRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.TWAVE_SETTINGSRowChanging != null)) {
                    this.TWAVE_SETTINGSRowChanging(this, new TWAVE_SETTINGSRowChangeEvent(((TWAVE_SETTINGSRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.TWAVE_SETTINGSRowDeleted != null)) {
                    this.TWAVE_SETTINGSRowDeleted(this, new TWAVE_SETTINGSRowChangeEvent(((TWAVE_SETTINGSRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.TWAVE_SETTINGSRowDeleting != null)) {
                    this.TWAVE_SETTINGSRowDeleting(this, new TWAVE_SETTINGSRowChangeEvent(((TWAVE_SETTINGSRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void RemoveTWAVE_SETTINGSRow(TWAVE_SETTINGSRow row) {
                this.Rows.Remove(row);
            }
        }
        
        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        [global::System.Serializable()]
        public class TSPECTRUM_SETTINGSDataTable : global::System.Data.DataTable, global::System.Collections.IEnumerable {
            
            private global::System.Data.DataColumn columnSPECTRUM_SETTING_ID;
            
            private global::System.Data.DataColumn columnPOINT_SETTING_ID;
            
            private global::System.Data.DataColumn columnSPECTRUM_SETTING_NAME;
            
            private global::System.Data.DataColumn columnUNIT_TYPE_ID;
            
            private global::System.Data.DataColumn columnSPECTRUM_TYPE_ID;
            
            private global::System.Data.DataColumn columnHIGH_FREQUENCY;
            
            private global::System.Data.DataColumn columnLOW_FREQUENCY;
            
            private global::System.Data.DataColumn columnLINES;
            
            private global::System.Data.DataColumn columnHIGH_FREQUENCY_SYSTEM;
            
            private global::System.Data.DataColumn columnLOW_FREQUENCY_SYSTEM;
            
            private global::System.Data.DataColumn columnLINES_SYSTEM;
            
            private global::System.Data.DataColumn columnWINDOW_TYPE_ID;
            
            private global::System.Data.DataColumn columnOVERLAP_VALUE;
            
            private global::System.Data.DataColumn columnAVERAGE_TYPE_ID;
            
            private global::System.Data.DataColumn columnAVERAGE_SYNC_TYPE_ID;
            
            private global::System.Data.DataColumn columnAVERAGE_ATTENUATION;
            
            private global::System.Data.DataColumn columnAVERAGE_NUMBER;
            
            private global::System.Data.DataColumn columnCOMMENT;
            
            private global::System.Data.DataColumn columnIS_ENVELOPE;
            
            private global::System.Data.DataColumn columnFILTER_CENTER_FREQUENCY;
            
            private global::System.Data.DataColumn columnFILTER_PASSBAND_SETUP_ID;
            
            private global::System.Data.DataColumn columnFILTER_PASSBAND;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TSPECTRUM_SETTINGSDataTable() {
                this.TableName = "TSPECTRUM_SETTINGS";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal TSPECTRUM_SETTINGSDataTable(global::System.Data.DataTable table) {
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
            protected TSPECTRUM_SETTINGSDataTable(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) : 
                    base(info, context) {
                this.InitVars();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn SPECTRUM_SETTING_IDColumn {
                get {
                    return this.columnSPECTRUM_SETTING_ID;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn POINT_SETTING_IDColumn {
                get {
                    return this.columnPOINT_SETTING_ID;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn SPECTRUM_SETTING_NAMEColumn {
                get {
                    return this.columnSPECTRUM_SETTING_NAME;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn UNIT_TYPE_IDColumn {
                get {
                    return this.columnUNIT_TYPE_ID;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn SPECTRUM_TYPE_IDColumn {
                get {
                    return this.columnSPECTRUM_TYPE_ID;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn HIGH_FREQUENCYColumn {
                get {
                    return this.columnHIGH_FREQUENCY;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn LOW_FREQUENCYColumn {
                get {
                    return this.columnLOW_FREQUENCY;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn LINESColumn {
                get {
                    return this.columnLINES;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn HIGH_FREQUENCY_SYSTEMColumn {
                get {
                    return this.columnHIGH_FREQUENCY_SYSTEM;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn LOW_FREQUENCY_SYSTEMColumn {
                get {
                    return this.columnLOW_FREQUENCY_SYSTEM;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn LINES_SYSTEMColumn {
                get {
                    return this.columnLINES_SYSTEM;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn WINDOW_TYPE_IDColumn {
                get {
                    return this.columnWINDOW_TYPE_ID;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn OVERLAP_VALUEColumn {
                get {
                    return this.columnOVERLAP_VALUE;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn AVERAGE_TYPE_IDColumn {
                get {
                    return this.columnAVERAGE_TYPE_ID;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn AVERAGE_SYNC_TYPE_IDColumn {
                get {
                    return this.columnAVERAGE_SYNC_TYPE_ID;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn AVERAGE_ATTENUATIONColumn {
                get {
                    return this.columnAVERAGE_ATTENUATION;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn AVERAGE_NUMBERColumn {
                get {
                    return this.columnAVERAGE_NUMBER;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn COMMENTColumn {
                get {
                    return this.columnCOMMENT;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn IS_ENVELOPEColumn {
                get {
                    return this.columnIS_ENVELOPE;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn FILTER_CENTER_FREQUENCYColumn {
                get {
                    return this.columnFILTER_CENTER_FREQUENCY;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn FILTER_PASSBAND_SETUP_IDColumn {
                get {
                    return this.columnFILTER_PASSBAND_SETUP_ID;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn FILTER_PASSBANDColumn {
                get {
                    return this.columnFILTER_PASSBAND;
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
            public TSPECTRUM_SETTINGSRow this[int index] {
                get {
                    return ((TSPECTRUM_SETTINGSRow)(this.Rows[index]));
                }
            }
            
            public event TSPECTRUM_SETTINGSRowChangeEventHandler TSPECTRUM_SETTINGSRowChanging;
            
            public event TSPECTRUM_SETTINGSRowChangeEventHandler TSPECTRUM_SETTINGSRowChanged;
            
            public event TSPECTRUM_SETTINGSRowChangeEventHandler TSPECTRUM_SETTINGSRowDeleting;
            
            public event TSPECTRUM_SETTINGSRowChangeEventHandler TSPECTRUM_SETTINGSRowDeleted;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void AddTSPECTRUM_SETTINGSRow(TSPECTRUM_SETTINGSRow row) {
                this.Rows.Add(row);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TSPECTRUM_SETTINGSRow FindBySPECTRUM_SETTING_ID(int SPECTRUM_SETTING_ID) {
                return ((TSPECTRUM_SETTINGSRow)(this.Rows.Find(new object[] {
                            SPECTRUM_SETTING_ID})));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public virtual global::System.Collections.IEnumerator GetEnumerator() {
                return this.Rows.GetEnumerator();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public override global::System.Data.DataTable Clone() {
                TSPECTRUM_SETTINGSDataTable cln = ((TSPECTRUM_SETTINGSDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataTable CreateInstance() {
                return new TSPECTRUM_SETTINGSDataTable();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal void InitVars() {
                this.columnSPECTRUM_SETTING_ID = base.Columns["SPECTRUM_SETTING_ID"];
                this.columnPOINT_SETTING_ID = base.Columns["POINT_SETTING_ID"];
                this.columnSPECTRUM_SETTING_NAME = base.Columns["SPECTRUM_SETTING_NAME"];
                this.columnUNIT_TYPE_ID = base.Columns["UNIT_TYPE_ID"];
                this.columnSPECTRUM_TYPE_ID = base.Columns["SPECTRUM_TYPE_ID"];
                this.columnHIGH_FREQUENCY = base.Columns["HIGH_FREQUENCY"];
                this.columnLOW_FREQUENCY = base.Columns["LOW_FREQUENCY"];
                this.columnLINES = base.Columns["LINES"];
                this.columnHIGH_FREQUENCY_SYSTEM = base.Columns["HIGH_FREQUENCY_SYSTEM"];
                this.columnLOW_FREQUENCY_SYSTEM = base.Columns["LOW_FREQUENCY_SYSTEM"];
                this.columnLINES_SYSTEM = base.Columns["LINES_SYSTEM"];
                this.columnWINDOW_TYPE_ID = base.Columns["WINDOW_TYPE_ID"];
                this.columnOVERLAP_VALUE = base.Columns["OVERLAP_VALUE"];
                this.columnAVERAGE_TYPE_ID = base.Columns["AVERAGE_TYPE_ID"];
                this.columnAVERAGE_SYNC_TYPE_ID = base.Columns["AVERAGE_SYNC_TYPE_ID"];
                this.columnAVERAGE_ATTENUATION = base.Columns["AVERAGE_ATTENUATION"];
                this.columnAVERAGE_NUMBER = base.Columns["AVERAGE_NUMBER"];
                this.columnCOMMENT = base.Columns["COMMENT"];
                this.columnIS_ENVELOPE = base.Columns["IS_ENVELOPE"];
                this.columnFILTER_CENTER_FREQUENCY = base.Columns["FILTER_CENTER_FREQUENCY"];
                this.columnFILTER_PASSBAND_SETUP_ID = base.Columns["FILTER_PASSBAND_SETUP_ID"];
                this.columnFILTER_PASSBAND = base.Columns["FILTER_PASSBAND"];
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            private void InitClass() {
                this.columnSPECTRUM_SETTING_ID = new global::System.Data.DataColumn("SPECTRUM_SETTING_ID", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSPECTRUM_SETTING_ID);
                this.columnPOINT_SETTING_ID = new global::System.Data.DataColumn("POINT_SETTING_ID", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnPOINT_SETTING_ID);
                this.columnSPECTRUM_SETTING_NAME = new global::System.Data.DataColumn("SPECTRUM_SETTING_NAME", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSPECTRUM_SETTING_NAME);
                this.columnUNIT_TYPE_ID = new global::System.Data.DataColumn("UNIT_TYPE_ID", typeof(short), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnUNIT_TYPE_ID);
                this.columnSPECTRUM_TYPE_ID = new global::System.Data.DataColumn("SPECTRUM_TYPE_ID", typeof(short), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSPECTRUM_TYPE_ID);
                this.columnHIGH_FREQUENCY = new global::System.Data.DataColumn("HIGH_FREQUENCY", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnHIGH_FREQUENCY);
                this.columnLOW_FREQUENCY = new global::System.Data.DataColumn("LOW_FREQUENCY", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnLOW_FREQUENCY);
                this.columnLINES = new global::System.Data.DataColumn("LINES", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnLINES);
                this.columnHIGH_FREQUENCY_SYSTEM = new global::System.Data.DataColumn("HIGH_FREQUENCY_SYSTEM", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnHIGH_FREQUENCY_SYSTEM);
                this.columnLOW_FREQUENCY_SYSTEM = new global::System.Data.DataColumn("LOW_FREQUENCY_SYSTEM", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnLOW_FREQUENCY_SYSTEM);
                this.columnLINES_SYSTEM = new global::System.Data.DataColumn("LINES_SYSTEM", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnLINES_SYSTEM);
                this.columnWINDOW_TYPE_ID = new global::System.Data.DataColumn("WINDOW_TYPE_ID", typeof(short), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnWINDOW_TYPE_ID);
                this.columnOVERLAP_VALUE = new global::System.Data.DataColumn("OVERLAP_VALUE", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnOVERLAP_VALUE);
                this.columnAVERAGE_TYPE_ID = new global::System.Data.DataColumn("AVERAGE_TYPE_ID", typeof(short), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnAVERAGE_TYPE_ID);
                this.columnAVERAGE_SYNC_TYPE_ID = new global::System.Data.DataColumn("AVERAGE_SYNC_TYPE_ID", typeof(short), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnAVERAGE_SYNC_TYPE_ID);
                this.columnAVERAGE_ATTENUATION = new global::System.Data.DataColumn("AVERAGE_ATTENUATION", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnAVERAGE_ATTENUATION);
                this.columnAVERAGE_NUMBER = new global::System.Data.DataColumn("AVERAGE_NUMBER", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnAVERAGE_NUMBER);
                this.columnCOMMENT = new global::System.Data.DataColumn("COMMENT", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCOMMENT);
                this.columnIS_ENVELOPE = new global::System.Data.DataColumn("IS_ENVELOPE", typeof(short), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIS_ENVELOPE);
                this.columnFILTER_CENTER_FREQUENCY = new global::System.Data.DataColumn("FILTER_CENTER_FREQUENCY", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnFILTER_CENTER_FREQUENCY);
                this.columnFILTER_PASSBAND_SETUP_ID = new global::System.Data.DataColumn("FILTER_PASSBAND_SETUP_ID", typeof(short), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnFILTER_PASSBAND_SETUP_ID);
                this.columnFILTER_PASSBAND = new global::System.Data.DataColumn("FILTER_PASSBAND", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnFILTER_PASSBAND);
                this.Constraints.Add(new global::System.Data.UniqueConstraint("Constraint1", new global::System.Data.DataColumn[] {
                                this.columnSPECTRUM_SETTING_ID}, true));
                this.columnSPECTRUM_SETTING_ID.AllowDBNull = false;
                this.columnSPECTRUM_SETTING_ID.Unique = true;
                this.columnPOINT_SETTING_ID.AllowDBNull = false;
                this.columnSPECTRUM_SETTING_NAME.AllowDBNull = false;
                this.columnHIGH_FREQUENCY.AllowDBNull = false;
                this.columnLOW_FREQUENCY.AllowDBNull = false;
                this.columnLINES.AllowDBNull = false;
                this.columnHIGH_FREQUENCY_SYSTEM.AllowDBNull = false;
                this.columnLOW_FREQUENCY_SYSTEM.AllowDBNull = false;
                this.columnLINES_SYSTEM.AllowDBNull = false;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TSPECTRUM_SETTINGSRow NewTSPECTRUM_SETTINGSRow() {
                return ((TSPECTRUM_SETTINGSRow)(this.NewRow()));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new TSPECTRUM_SETTINGSRow(builder);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Type GetRowType() {
                return typeof(TSPECTRUM_SETTINGSRow);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.TSPECTRUM_SETTINGSRowChanged != null)) {
                    this.TSPECTRUM_SETTINGSRowChanged(this, new TSPECTRUM_SETTINGSRowChangeEvent(((TSPECTRUM_SETTINGSRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.TSPECTRUM_SETTINGSRowChanging != null)) {
                    this.TSPECTRUM_SETTINGSRowChanging(this, new TSPECTRUM_SETTINGSRowChangeEvent(((TSPECTRUM_SETTINGSRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.TSPECTRUM_SETTINGSRowDeleted != null)) {
                    this.TSPECTRUM_SETTINGSRowDeleted(this, new TSPECTRUM_SETTINGSRowChangeEvent(((TSPECTRUM_SETTINGSRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.TSPECTRUM_SETTINGSRowDeleting != null)) {
                    this.TSPECTRUM_SETTINGSRowDeleting(this, new TSPECTRUM_SETTINGSRowChangeEvent(((TSPECTRUM_SETTINGSRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void RemoveTSPECTRUM_SETTINGSRow(TSPECTRUM_SETTINGSRow row) {
                this.Rows.Remove(row);
            }
        }
        
        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        [global::System.Serializable()]
        public class TPHASE_SETTINGS_EXDataTable : global::System.Data.DataTable, global::System.Collections.IEnumerable {
            
            private global::System.Data.DataColumn columnPHASE_SETTING_ID;
            
            private global::System.Data.DataColumn columnBAND_SETTING_ID;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TPHASE_SETTINGS_EXDataTable() {
                this.TableName = "TPHASE_SETTINGS_EX";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal TPHASE_SETTINGS_EXDataTable(global::System.Data.DataTable table) {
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
            protected TPHASE_SETTINGS_EXDataTable(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) : 
                    base(info, context) {
                this.InitVars();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn PHASE_SETTING_IDColumn {
                get {
                    return this.columnPHASE_SETTING_ID;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn BAND_SETTING_IDColumn {
                get {
                    return this.columnBAND_SETTING_ID;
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
            public TPHASE_SETTINGS_EXRow this[int index] {
                get {
                    return ((TPHASE_SETTINGS_EXRow)(this.Rows[index]));
                }
            }
            
            public event TPHASE_SETTINGS_EXRowChangeEventHandler TPHASE_SETTINGS_EXRowChanging;
            
            public event TPHASE_SETTINGS_EXRowChangeEventHandler TPHASE_SETTINGS_EXRowChanged;
            
            public event TPHASE_SETTINGS_EXRowChangeEventHandler TPHASE_SETTINGS_EXRowDeleting;
            
            public event TPHASE_SETTINGS_EXRowChangeEventHandler TPHASE_SETTINGS_EXRowDeleted;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void AddTPHASE_SETTINGS_EXRow(TPHASE_SETTINGS_EXRow row) {
                this.Rows.Add(row);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TPHASE_SETTINGS_EXRow FindByPHASE_SETTING_ID_BAND_SETTING_ID(int PHASE_SETTING_ID, int BAND_SETTING_ID) {
                return ((TPHASE_SETTINGS_EXRow)(this.Rows.Find(new object[] {
                            PHASE_SETTING_ID,
                            BAND_SETTING_ID})));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public virtual global::System.Collections.IEnumerator GetEnumerator() {
                return this.Rows.GetEnumerator();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public override global::System.Data.DataTable Clone() {
                TPHASE_SETTINGS_EXDataTable cln = ((TPHASE_SETTINGS_EXDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataTable CreateInstance() {
                return new TPHASE_SETTINGS_EXDataTable();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal void InitVars() {
                this.columnPHASE_SETTING_ID = base.Columns["PHASE_SETTING_ID"];
                this.columnBAND_SETTING_ID = base.Columns["BAND_SETTING_ID"];
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            private void InitClass() {
                this.columnPHASE_SETTING_ID = new global::System.Data.DataColumn("PHASE_SETTING_ID", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnPHASE_SETTING_ID);
                this.columnBAND_SETTING_ID = new global::System.Data.DataColumn("BAND_SETTING_ID", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnBAND_SETTING_ID);
                this.Constraints.Add(new global::System.Data.UniqueConstraint("Constraint1", new global::System.Data.DataColumn[] {
                                this.columnPHASE_SETTING_ID,
                                this.columnBAND_SETTING_ID}, true));
                this.columnPHASE_SETTING_ID.AllowDBNull = false;
                this.columnBAND_SETTING_ID.AllowDBNull = false;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TPHASE_SETTINGS_EXRow NewTPHASE_SETTINGS_EXRow() {
                return ((TPHASE_SETTINGS_EXRow)(this.NewRow()));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new TPHASE_SETTINGS_EXRow(builder);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Type GetRowType() {
                return typeof(TPHASE_SETTINGS_EXRow);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.TPHASE_SETTINGS_EXRowChanged != null)) {
                    this.TPHASE_SETTINGS_EXRowChanged(this, new TPHASE_SETTINGS_EXRowChangeEvent(((TPHASE_SETTINGS_EXRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.TPHASE_SETTINGS_EXRowChanging != null)) {
                    this.TPHASE_SETTINGS_EXRowChanging(this, new TPHASE_SETTINGS_EXRowChangeEvent(((TPHASE_SETTINGS_EXRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.TPHASE_SETTINGS_EXRowDeleted != null)) {
                    this.TPHASE_SETTINGS_EXRowDeleted(this, new TPHASE_SETTINGS_EXRowChangeEvent(((TPHASE_SETTINGS_EXRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.TPHASE_SETTINGS_EXRowDeleting != null)) {
                    this.TPHASE_SETTINGS_EXRowDeleting(this, new TPHASE_SETTINGS_EXRowChangeEvent(((TPHASE_SETTINGS_EXRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void RemoveTPHASE_SETTINGS_EXRow(TPHASE_SETTINGS_EXRow row) {
                this.Rows.Remove(row);
            }
        }
        
        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        [global::System.Serializable()]
        public class TMODEL_VARIABLESDataTable : global::System.Data.DataTable, global::System.Collections.IEnumerable {
            
            private global::System.Data.DataColumn columnMODEL_ID;
            
            private global::System.Data.DataColumn columnCOMMENT;
            
            private global::System.Data.DataColumn columnDEFAULT_VALUE;
            
            private global::System.Data.DataColumn columnIS_DEFAULT_VALID;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TMODEL_VARIABLESDataTable() {
                this.TableName = "TMODEL_VARIABLES";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal TMODEL_VARIABLESDataTable(global::System.Data.DataTable table) {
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
            protected TMODEL_VARIABLESDataTable(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) : 
                    base(info, context) {
                this.InitVars();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn MODEL_IDColumn {
                get {
                    return this.columnMODEL_ID;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn COMMENTColumn {
                get {
                    return this.columnCOMMENT;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn DEFAULT_VALUEColumn {
                get {
                    return this.columnDEFAULT_VALUE;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn IS_DEFAULT_VALIDColumn {
                get {
                    return this.columnIS_DEFAULT_VALID;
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
            public TMODEL_VARIABLESRow this[int index] {
                get {
                    return ((TMODEL_VARIABLESRow)(this.Rows[index]));
                }
            }
            
            public event TMODEL_VARIABLESRowChangeEventHandler TMODEL_VARIABLESRowChanging;
            
            public event TMODEL_VARIABLESRowChangeEventHandler TMODEL_VARIABLESRowChanged;
            
            public event TMODEL_VARIABLESRowChangeEventHandler TMODEL_VARIABLESRowDeleting;
            
            public event TMODEL_VARIABLESRowChangeEventHandler TMODEL_VARIABLESRowDeleted;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void AddTMODEL_VARIABLESRow(TMODEL_VARIABLESRow row) {
                this.Rows.Add(row);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public virtual global::System.Collections.IEnumerator GetEnumerator() {
                return this.Rows.GetEnumerator();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public override global::System.Data.DataTable Clone() {
                TMODEL_VARIABLESDataTable cln = ((TMODEL_VARIABLESDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataTable CreateInstance() {
                return new TMODEL_VARIABLESDataTable();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal void InitVars() {
                this.columnMODEL_ID = base.Columns["MODEL_ID"];
                this.columnCOMMENT = base.Columns["COMMENT"];
                this.columnDEFAULT_VALUE = base.Columns["DEFAULT_VALUE"];
                this.columnIS_DEFAULT_VALID = base.Columns["IS_DEFAULT_VALID"];
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            private void InitClass() {
                this.columnMODEL_ID = new global::System.Data.DataColumn("MODEL_ID", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnMODEL_ID);
                this.columnCOMMENT = new global::System.Data.DataColumn("COMMENT", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCOMMENT);
                this.columnDEFAULT_VALUE = new global::System.Data.DataColumn("DEFAULT_VALUE", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDEFAULT_VALUE);
                this.columnIS_DEFAULT_VALID = new global::System.Data.DataColumn("IS_DEFAULT_VALID", typeof(short), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIS_DEFAULT_VALID);
                this.columnMODEL_ID.AllowDBNull = false;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TMODEL_VARIABLESRow NewTMODEL_VARIABLESRow() {
                return ((TMODEL_VARIABLESRow)(this.NewRow()));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new TMODEL_VARIABLESRow(builder);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Type GetRowType() {
                return typeof(TMODEL_VARIABLESRow);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.TMODEL_VARIABLESRowChanged != null)) {
                    this.TMODEL_VARIABLESRowChanged(this, new TMODEL_VARIABLESRowChangeEvent(((TMODEL_VARIABLESRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.TMODEL_VARIABLESRowChanging != null)) {
                    this.TMODEL_VARIABLESRowChanging(this, new TMODEL_VARIABLESRowChangeEvent(((TMODEL_VARIABLESRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.TMODEL_VARIABLESRowDeleted != null)) {
                    this.TMODEL_VARIABLESRowDeleted(this, new TMODEL_VARIABLESRowChangeEvent(((TMODEL_VARIABLESRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.TMODEL_VARIABLESRowDeleting != null)) {
                    this.TMODEL_VARIABLESRowDeleting(this, new TMODEL_VARIABLESRowChangeEvent(((TMODEL_VARIABLESRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void RemoveTMODEL_VARIABLESRow(TMODEL_VARIABLESRow row) {
                this.Rows.Remove(row);
            }
        }
        
        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        [global::System.Serializable()]
        public class TCALCULATED_PARAM_SETTINGSDataTable : global::System.Data.DataTable, global::System.Collections.IEnumerable {
            
            private global::System.Data.DataColumn columnPARAM_SETTING_ID;
            
            private global::System.Data.DataColumn columnFORMULA;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TCALCULATED_PARAM_SETTINGSDataTable() {
                this.TableName = "TCALCULATED_PARAM_SETTINGS";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal TCALCULATED_PARAM_SETTINGSDataTable(global::System.Data.DataTable table) {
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
            protected TCALCULATED_PARAM_SETTINGSDataTable(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) : 
                    base(info, context) {
                this.InitVars();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn PARAM_SETTING_IDColumn {
                get {
                    return this.columnPARAM_SETTING_ID;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn FORMULAColumn {
                get {
                    return this.columnFORMULA;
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
            public TCALCULATED_PARAM_SETTINGSRow this[int index] {
                get {
                    return ((TCALCULATED_PARAM_SETTINGSRow)(this.Rows[index]));
                }
            }
            
            public event TCALCULATED_PARAM_SETTINGSRowChangeEventHandler TCALCULATED_PARAM_SETTINGSRowChanging;
            
            public event TCALCULATED_PARAM_SETTINGSRowChangeEventHandler TCALCULATED_PARAM_SETTINGSRowChanged;
            
            public event TCALCULATED_PARAM_SETTINGSRowChangeEventHandler TCALCULATED_PARAM_SETTINGSRowDeleting;
            
            public event TCALCULATED_PARAM_SETTINGSRowChangeEventHandler TCALCULATED_PARAM_SETTINGSRowDeleted;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void AddTCALCULATED_PARAM_SETTINGSRow(TCALCULATED_PARAM_SETTINGSRow row) {
                this.Rows.Add(row);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TCALCULATED_PARAM_SETTINGSRow FindByPARAM_SETTING_ID(int PARAM_SETTING_ID) {
                return ((TCALCULATED_PARAM_SETTINGSRow)(this.Rows.Find(new object[] {
                            PARAM_SETTING_ID})));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public virtual global::System.Collections.IEnumerator GetEnumerator() {
                return this.Rows.GetEnumerator();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public override global::System.Data.DataTable Clone() {
                TCALCULATED_PARAM_SETTINGSDataTable cln = ((TCALCULATED_PARAM_SETTINGSDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataTable CreateInstance() {
                return new TCALCULATED_PARAM_SETTINGSDataTable();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal void InitVars() {
                this.columnPARAM_SETTING_ID = base.Columns["PARAM_SETTING_ID"];
                this.columnFORMULA = base.Columns["FORMULA"];
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            private void InitClass() {
                this.columnPARAM_SETTING_ID = new global::System.Data.DataColumn("PARAM_SETTING_ID", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnPARAM_SETTING_ID);
                this.columnFORMULA = new global::System.Data.DataColumn("FORMULA", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnFORMULA);
                this.Constraints.Add(new global::System.Data.UniqueConstraint("Constraint1", new global::System.Data.DataColumn[] {
                                this.columnPARAM_SETTING_ID}, true));
                this.columnPARAM_SETTING_ID.AllowDBNull = false;
                this.columnPARAM_SETTING_ID.Unique = true;
                this.columnFORMULA.AllowDBNull = false;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TCALCULATED_PARAM_SETTINGSRow NewTCALCULATED_PARAM_SETTINGSRow() {
                return ((TCALCULATED_PARAM_SETTINGSRow)(this.NewRow()));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new TCALCULATED_PARAM_SETTINGSRow(builder);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Type GetRowType() {
                return typeof(TCALCULATED_PARAM_SETTINGSRow);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.TCALCULATED_PARAM_SETTINGSRowChanged != null)) {
                    this.TCALCULATED_PARAM_SETTINGSRowChanged(this, new TCALCULATED_PARAM_SETTINGSRowChangeEvent(((TCALCULATED_PARAM_SETTINGSRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.TCALCULATED_PARAM_SETTINGSRowChanging != null)) {
                    this.TCALCULATED_PARAM_SETTINGSRowChanging(this, new TCALCULATED_PARAM_SETTINGSRowChangeEvent(((TCALCULATED_PARAM_SETTINGSRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.TCALCULATED_PARAM_SETTINGSRowDeleted != null)) {
                    this.TCALCULATED_PARAM_SETTINGSRowDeleted(this, new TCALCULATED_PARAM_SETTINGSRowChangeEvent(((TCALCULATED_PARAM_SETTINGSRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.TCALCULATED_PARAM_SETTINGSRowDeleting != null)) {
                    this.TCALCULATED_PARAM_SETTINGSRowDeleting(this, new TCALCULATED_PARAM_SETTINGSRowChangeEvent(((TCALCULATED_PARAM_SETTINGSRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void RemoveTCALCULATED_PARAM_SETTINGSRow(TCALCULATED_PARAM_SETTINGSRow row) {
                this.Rows.Remove(row);
            }
        }
        
        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        [global::System.Serializable()]
        public class TCALCULATED_PARAM_PARAM_LINKSDataTable : global::System.Data.DataTable, global::System.Collections.IEnumerable {
            
            private global::System.Data.DataColumn columnCALC_PARAM_SETTING_ID;
            
            private global::System.Data.DataColumn columnPARAM_SETTING_ID;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TCALCULATED_PARAM_PARAM_LINKSDataTable() {
                this.TableName = "TCALCULATED_PARAM_PARAM_LINKS";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal TCALCULATED_PARAM_PARAM_LINKSDataTable(global::System.Data.DataTable table) {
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
            protected TCALCULATED_PARAM_PARAM_LINKSDataTable(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) : 
                    base(info, context) {
                this.InitVars();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn CALC_PARAM_SETTING_IDColumn {
                get {
                    return this.columnCALC_PARAM_SETTING_ID;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn PARAM_SETTING_IDColumn {
                get {
                    return this.columnPARAM_SETTING_ID;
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
            public TCALCULATED_PARAM_PARAM_LINKSRow this[int index] {
                get {
                    return ((TCALCULATED_PARAM_PARAM_LINKSRow)(this.Rows[index]));
                }
            }
            
            public event TCALCULATED_PARAM_PARAM_LINKSRowChangeEventHandler TCALCULATED_PARAM_PARAM_LINKSRowChanging;
            
            public event TCALCULATED_PARAM_PARAM_LINKSRowChangeEventHandler TCALCULATED_PARAM_PARAM_LINKSRowChanged;
            
            public event TCALCULATED_PARAM_PARAM_LINKSRowChangeEventHandler TCALCULATED_PARAM_PARAM_LINKSRowDeleting;
            
            public event TCALCULATED_PARAM_PARAM_LINKSRowChangeEventHandler TCALCULATED_PARAM_PARAM_LINKSRowDeleted;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void AddTCALCULATED_PARAM_PARAM_LINKSRow(TCALCULATED_PARAM_PARAM_LINKSRow row) {
                this.Rows.Add(row);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TCALCULATED_PARAM_PARAM_LINKSRow FindByCALC_PARAM_SETTING_ID_PARAM_SETTING_ID(int CALC_PARAM_SETTING_ID, int PARAM_SETTING_ID) {
                return ((TCALCULATED_PARAM_PARAM_LINKSRow)(this.Rows.Find(new object[] {
                            CALC_PARAM_SETTING_ID,
                            PARAM_SETTING_ID})));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public virtual global::System.Collections.IEnumerator GetEnumerator() {
                return this.Rows.GetEnumerator();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public override global::System.Data.DataTable Clone() {
                TCALCULATED_PARAM_PARAM_LINKSDataTable cln = ((TCALCULATED_PARAM_PARAM_LINKSDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataTable CreateInstance() {
                return new TCALCULATED_PARAM_PARAM_LINKSDataTable();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal void InitVars() {
                this.columnCALC_PARAM_SETTING_ID = base.Columns["CALC_PARAM_SETTING_ID"];
                this.columnPARAM_SETTING_ID = base.Columns["PARAM_SETTING_ID"];
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            private void InitClass() {
                this.columnCALC_PARAM_SETTING_ID = new global::System.Data.DataColumn("CALC_PARAM_SETTING_ID", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCALC_PARAM_SETTING_ID);
                this.columnPARAM_SETTING_ID = new global::System.Data.DataColumn("PARAM_SETTING_ID", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnPARAM_SETTING_ID);
                this.Constraints.Add(new global::System.Data.UniqueConstraint("Constraint1", new global::System.Data.DataColumn[] {
                                this.columnCALC_PARAM_SETTING_ID,
                                this.columnPARAM_SETTING_ID}, true));
                this.columnCALC_PARAM_SETTING_ID.AllowDBNull = false;
                this.columnPARAM_SETTING_ID.AllowDBNull = false;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TCALCULATED_PARAM_PARAM_LINKSRow NewTCALCULATED_PARAM_PARAM_LINKSRow() {
                return ((TCALCULATED_PARAM_PARAM_LINKSRow)(this.NewRow()));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new TCALCULATED_PARAM_PARAM_LINKSRow(builder);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Type GetRowType() {
                return typeof(TCALCULATED_PARAM_PARAM_LINKSRow);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.TCALCULATED_PARAM_PARAM_LINKSRowChanged != null)) {
                    this.TCALCULATED_PARAM_PARAM_LINKSRowChanged(this, new TCALCULATED_PARAM_PARAM_LINKSRowChangeEvent(((TCALCULATED_PARAM_PARAM_LINKSRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.TCALCULATED_PARAM_PARAM_LINKSRowChanging != null)) {
                    this.TCALCULATED_PARAM_PARAM_LINKSRowChanging(this, new TCALCULATED_PARAM_PARAM_LINKSRowChangeEvent(((TCALCULATED_PARAM_PARAM_LINKSRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.TCALCULATED_PARAM_PARAM_LINKSRowDeleted != null)) {
                    this.TCALCULATED_PARAM_PARAM_LINKSRowDeleted(this, new TCALCULATED_PARAM_PARAM_LINKSRowChangeEvent(((TCALCULATED_PARAM_PARAM_LINKSRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.TCALCULATED_PARAM_PARAM_LINKSRowDeleting != null)) {
                    this.TCALCULATED_PARAM_PARAM_LINKSRowDeleting(this, new TCALCULATED_PARAM_PARAM_LINKSRowChangeEvent(((TCALCULATED_PARAM_PARAM_LINKSRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void RemoveTCALCULATED_PARAM_PARAM_LINKSRow(TCALCULATED_PARAM_PARAM_LINKSRow row) {
                this.Rows.Remove(row);
            }
        }
        
        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        [global::System.Serializable()]
        public class TCALCULATED_PARAM_SPECTRUM_LINKSDataTable : global::System.Data.DataTable, global::System.Collections.IEnumerable {
            
            private global::System.Data.DataColumn columnCALC_PARAM_SETTING_ID;
            
            private global::System.Data.DataColumn columnSPECTRUM_SETTING_ID;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TCALCULATED_PARAM_SPECTRUM_LINKSDataTable() {
                this.TableName = "TCALCULATED_PARAM_SPECTRUM_LINKS";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal TCALCULATED_PARAM_SPECTRUM_LINKSDataTable(global::System.Data.DataTable table) {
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
            protected TCALCULATED_PARAM_SPECTRUM_LINKSDataTable(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) : 
                    base(info, context) {
                this.InitVars();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn CALC_PARAM_SETTING_IDColumn {
                get {
                    return this.columnCALC_PARAM_SETTING_ID;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn SPECTRUM_SETTING_IDColumn {
                get {
                    return this.columnSPECTRUM_SETTING_ID;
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
            public TCALCULATED_PARAM_SPECTRUM_LINKSRow this[int index] {
                get {
                    return ((TCALCULATED_PARAM_SPECTRUM_LINKSRow)(this.Rows[index]));
                }
            }
            
            public event TCALCULATED_PARAM_SPECTRUM_LINKSRowChangeEventHandler TCALCULATED_PARAM_SPECTRUM_LINKSRowChanging;
            
            public event TCALCULATED_PARAM_SPECTRUM_LINKSRowChangeEventHandler TCALCULATED_PARAM_SPECTRUM_LINKSRowChanged;
            
            public event TCALCULATED_PARAM_SPECTRUM_LINKSRowChangeEventHandler TCALCULATED_PARAM_SPECTRUM_LINKSRowDeleting;
            
            public event TCALCULATED_PARAM_SPECTRUM_LINKSRowChangeEventHandler TCALCULATED_PARAM_SPECTRUM_LINKSRowDeleted;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void AddTCALCULATED_PARAM_SPECTRUM_LINKSRow(TCALCULATED_PARAM_SPECTRUM_LINKSRow row) {
                this.Rows.Add(row);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TCALCULATED_PARAM_SPECTRUM_LINKSRow FindByCALC_PARAM_SETTING_ID_SPECTRUM_SETTING_ID(int CALC_PARAM_SETTING_ID, int SPECTRUM_SETTING_ID) {
                return ((TCALCULATED_PARAM_SPECTRUM_LINKSRow)(this.Rows.Find(new object[] {
                            CALC_PARAM_SETTING_ID,
                            SPECTRUM_SETTING_ID})));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public virtual global::System.Collections.IEnumerator GetEnumerator() {
                return this.Rows.GetEnumerator();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public override global::System.Data.DataTable Clone() {
                TCALCULATED_PARAM_SPECTRUM_LINKSDataTable cln = ((TCALCULATED_PARAM_SPECTRUM_LINKSDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataTable CreateInstance() {
                return new TCALCULATED_PARAM_SPECTRUM_LINKSDataTable();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal void InitVars() {
                this.columnCALC_PARAM_SETTING_ID = base.Columns["CALC_PARAM_SETTING_ID"];
                this.columnSPECTRUM_SETTING_ID = base.Columns["SPECTRUM_SETTING_ID"];
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            private void InitClass() {
                this.columnCALC_PARAM_SETTING_ID = new global::System.Data.DataColumn("CALC_PARAM_SETTING_ID", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCALC_PARAM_SETTING_ID);
                this.columnSPECTRUM_SETTING_ID = new global::System.Data.DataColumn("SPECTRUM_SETTING_ID", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSPECTRUM_SETTING_ID);
                this.Constraints.Add(new global::System.Data.UniqueConstraint("Constraint1", new global::System.Data.DataColumn[] {
                                this.columnCALC_PARAM_SETTING_ID,
                                this.columnSPECTRUM_SETTING_ID}, true));
                this.columnCALC_PARAM_SETTING_ID.AllowDBNull = false;
                this.columnSPECTRUM_SETTING_ID.AllowDBNull = false;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TCALCULATED_PARAM_SPECTRUM_LINKSRow NewTCALCULATED_PARAM_SPECTRUM_LINKSRow() {
                return ((TCALCULATED_PARAM_SPECTRUM_LINKSRow)(this.NewRow()));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new TCALCULATED_PARAM_SPECTRUM_LINKSRow(builder);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Type GetRowType() {
                return typeof(TCALCULATED_PARAM_SPECTRUM_LINKSRow);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.TCALCULATED_PARAM_SPECTRUM_LINKSRowChanged != null)) {
                    this.TCALCULATED_PARAM_SPECTRUM_LINKSRowChanged(this, new TCALCULATED_PARAM_SPECTRUM_LINKSRowChangeEvent(((TCALCULATED_PARAM_SPECTRUM_LINKSRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.TCALCULATED_PARAM_SPECTRUM_LINKSRowChanging != null)) {
                    this.TCALCULATED_PARAM_SPECTRUM_LINKSRowChanging(this, new TCALCULATED_PARAM_SPECTRUM_LINKSRowChangeEvent(((TCALCULATED_PARAM_SPECTRUM_LINKSRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.TCALCULATED_PARAM_SPECTRUM_LINKSRowDeleted != null)) {
                    this.TCALCULATED_PARAM_SPECTRUM_LINKSRowDeleted(this, new TCALCULATED_PARAM_SPECTRUM_LINKSRowChangeEvent(((TCALCULATED_PARAM_SPECTRUM_LINKSRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.TCALCULATED_PARAM_SPECTRUM_LINKSRowDeleting != null)) {
                    this.TCALCULATED_PARAM_SPECTRUM_LINKSRowDeleting(this, new TCALCULATED_PARAM_SPECTRUM_LINKSRowChangeEvent(((TCALCULATED_PARAM_SPECTRUM_LINKSRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void RemoveTCALCULATED_PARAM_SPECTRUM_LINKSRow(TCALCULATED_PARAM_SPECTRUM_LINKSRow row) {
                this.Rows.Remove(row);
            }
        }
        
        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        [global::System.Serializable()]
        public class TCALCULATED_PARAM_WAVE_LINKSDataTable : global::System.Data.DataTable, global::System.Collections.IEnumerable {
            
            private global::System.Data.DataColumn columnCALC_PARAM_SETTING_ID;
            
            private global::System.Data.DataColumn columnWAVE_SETTING_ID;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TCALCULATED_PARAM_WAVE_LINKSDataTable() {
                this.TableName = "TCALCULATED_PARAM_WAVE_LINKS";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal TCALCULATED_PARAM_WAVE_LINKSDataTable(global::System.Data.DataTable table) {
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
            protected TCALCULATED_PARAM_WAVE_LINKSDataTable(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) : 
                    base(info, context) {
                this.InitVars();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn CALC_PARAM_SETTING_IDColumn {
                get {
                    return this.columnCALC_PARAM_SETTING_ID;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn WAVE_SETTING_IDColumn {
                get {
                    return this.columnWAVE_SETTING_ID;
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
            public TCALCULATED_PARAM_WAVE_LINKSRow this[int index] {
                get {
                    return ((TCALCULATED_PARAM_WAVE_LINKSRow)(this.Rows[index]));
                }
            }
            
            public event TCALCULATED_PARAM_WAVE_LINKSRowChangeEventHandler TCALCULATED_PARAM_WAVE_LINKSRowChanging;
            
            public event TCALCULATED_PARAM_WAVE_LINKSRowChangeEventHandler TCALCULATED_PARAM_WAVE_LINKSRowChanged;
            
            public event TCALCULATED_PARAM_WAVE_LINKSRowChangeEventHandler TCALCULATED_PARAM_WAVE_LINKSRowDeleting;
            
            public event TCALCULATED_PARAM_WAVE_LINKSRowChangeEventHandler TCALCULATED_PARAM_WAVE_LINKSRowDeleted;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void AddTCALCULATED_PARAM_WAVE_LINKSRow(TCALCULATED_PARAM_WAVE_LINKSRow row) {
                this.Rows.Add(row);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TCALCULATED_PARAM_WAVE_LINKSRow FindByCALC_PARAM_SETTING_ID_WAVE_SETTING_ID(int CALC_PARAM_SETTING_ID, int WAVE_SETTING_ID) {
                return ((TCALCULATED_PARAM_WAVE_LINKSRow)(this.Rows.Find(new object[] {
                            CALC_PARAM_SETTING_ID,
                            WAVE_SETTING_ID})));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public virtual global::System.Collections.IEnumerator GetEnumerator() {
                return this.Rows.GetEnumerator();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public override global::System.Data.DataTable Clone() {
                TCALCULATED_PARAM_WAVE_LINKSDataTable cln = ((TCALCULATED_PARAM_WAVE_LINKSDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataTable CreateInstance() {
                return new TCALCULATED_PARAM_WAVE_LINKSDataTable();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal void InitVars() {
                this.columnCALC_PARAM_SETTING_ID = base.Columns["CALC_PARAM_SETTING_ID"];
                this.columnWAVE_SETTING_ID = base.Columns["WAVE_SETTING_ID"];
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            private void InitClass() {
                this.columnCALC_PARAM_SETTING_ID = new global::System.Data.DataColumn("CALC_PARAM_SETTING_ID", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCALC_PARAM_SETTING_ID);
                this.columnWAVE_SETTING_ID = new global::System.Data.DataColumn("WAVE_SETTING_ID", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnWAVE_SETTING_ID);
                this.Constraints.Add(new global::System.Data.UniqueConstraint("Constraint1", new global::System.Data.DataColumn[] {
                                this.columnCALC_PARAM_SETTING_ID,
                                this.columnWAVE_SETTING_ID}, true));
                this.columnCALC_PARAM_SETTING_ID.AllowDBNull = false;
                this.columnWAVE_SETTING_ID.AllowDBNull = false;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TCALCULATED_PARAM_WAVE_LINKSRow NewTCALCULATED_PARAM_WAVE_LINKSRow() {
                return ((TCALCULATED_PARAM_WAVE_LINKSRow)(this.NewRow()));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new TCALCULATED_PARAM_WAVE_LINKSRow(builder);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Type GetRowType() {
                return typeof(TCALCULATED_PARAM_WAVE_LINKSRow);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.TCALCULATED_PARAM_WAVE_LINKSRowChanged != null)) {
                    this.TCALCULATED_PARAM_WAVE_LINKSRowChanged(this, new TCALCULATED_PARAM_WAVE_LINKSRowChangeEvent(((TCALCULATED_PARAM_WAVE_LINKSRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.TCALCULATED_PARAM_WAVE_LINKSRowChanging != null)) {
                    this.TCALCULATED_PARAM_WAVE_LINKSRowChanging(this, new TCALCULATED_PARAM_WAVE_LINKSRowChangeEvent(((TCALCULATED_PARAM_WAVE_LINKSRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.TCALCULATED_PARAM_WAVE_LINKSRowDeleted != null)) {
                    this.TCALCULATED_PARAM_WAVE_LINKSRowDeleted(this, new TCALCULATED_PARAM_WAVE_LINKSRowChangeEvent(((TCALCULATED_PARAM_WAVE_LINKSRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.TCALCULATED_PARAM_WAVE_LINKSRowDeleting != null)) {
                    this.TCALCULATED_PARAM_WAVE_LINKSRowDeleting(this, new TCALCULATED_PARAM_WAVE_LINKSRowChangeEvent(((TCALCULATED_PARAM_WAVE_LINKSRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void RemoveTCALCULATED_PARAM_WAVE_LINKSRow(TCALCULATED_PARAM_WAVE_LINKSRow row) {
                this.Rows.Remove(row);
            }
        }
        
        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class TMODELSRow : global::System.Data.DataRow {
            
            private TMODELSDataTable tableTMODELS;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal TMODELSRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableTMODELS = ((TMODELSDataTable)(this.Table));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int MODEL_ID {
                get {
                    return ((int)(this[this.tableTMODELS.MODEL_IDColumn]));
                }
                set {
                    this[this.tableTMODELS.MODEL_IDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string MODEL_NAME {
                get {
                    return ((string)(this[this.tableTMODELS.MODEL_NAMEColumn]));
                }
                set {
                    this[this.tableTMODELS.MODEL_NAMEColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int DATA_SOURCE {
                get {
                    return ((int)(this[this.tableTMODELS.DATA_SOURCEColumn]));
                }
                set {
                    this[this.tableTMODELS.DATA_SOURCEColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string MANUFACTURER {
                get {
                    try {
                        return ((string)(this[this.tableTMODELS.MANUFACTURERColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'MANUFACTURER\' in table \'TMODELS\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableTMODELS.MANUFACTURERColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string COMMENT {
                get {
                    try {
                        return ((string)(this[this.tableTMODELS.COMMENTColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'COMMENT\' in table \'TMODELS\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableTMODELS.COMMENTColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsMANUFACTURERNull() {
                return this.IsNull(this.tableTMODELS.MANUFACTURERColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetMANUFACTURERNull() {
                this[this.tableTMODELS.MANUFACTURERColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsCOMMENTNull() {
                return this.IsNull(this.tableTMODELS.COMMENTColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetCOMMENTNull() {
                this[this.tableTMODELS.COMMENTColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TSUB_MODELSRow[] GetTSUB_MODELSRowsByFK_TSUB_MODELS_PARENT() {
                if ((this.Table.ChildRelations["FK_TSUB_MODELS_PARENT"] == null)) {
                    return new TSUB_MODELSRow[0];
                }
                else {
                    return ((TSUB_MODELSRow[])(base.GetChildRows(this.Table.ChildRelations["FK_TSUB_MODELS_PARENT"])));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TPOINTSRow[] GetTPOINTSRows() {
                if ((this.Table.ChildRelations["FK_TPOINTS_MODELS"] == null)) {
                    return new TPOINTSRow[0];
                }
                else {
                    return ((TPOINTSRow[])(base.GetChildRows(this.Table.ChildRelations["FK_TPOINTS_MODELS"])));
                }
            }
            
        }
                /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class TSUB_MODELSRow : global::System.Data.DataRow {
            
            private TSUB_MODELSDataTable tableTSUB_MODELS;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal TSUB_MODELSRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableTSUB_MODELS = ((TSUB_MODELSDataTable)(this.Table));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int SUB_MODEL_ID {
                get {
                    return ((int)(this[this.tableTSUB_MODELS.SUB_MODEL_IDColumn]));
                }
                set {
                    this[this.tableTSUB_MODELS.SUB_MODEL_IDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int PARENT_MODEL_ID {
                get {
                    return ((int)(this[this.tableTSUB_MODELS.PARENT_MODEL_IDColumn]));
                }
                set {
                    this[this.tableTSUB_MODELS.PARENT_MODEL_IDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int CHILD_MODEL_ID {
                get {
                    return ((int)(this[this.tableTSUB_MODELS.CHILD_MODEL_IDColumn]));
                }
                set {
                    this[this.tableTSUB_MODELS.CHILD_MODEL_IDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string SUB_MODEL_NAME {
                get {
                    return ((string)(this[this.tableTSUB_MODELS.SUB_MODEL_NAMEColumn]));
                }
                set {
                    this[this.tableTSUB_MODELS.SUB_MODEL_NAMEColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TMODELSRow TMODELSRowByFP_TSUB_MODELS_CHILD {
                get {
                    return ((TMODELSRow)(this.GetParentRow(this.Table.ParentRelations["FP_TSUB_MODELS_CHILD"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["FP_TSUB_MODELS_CHILD"]);
                }
            }
            
        }
                /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class TCALCULATED_PARAM_SPECTRUM_LINKSRow : global::System.Data.DataRow {
            
            private TCALCULATED_PARAM_SPECTRUM_LINKSDataTable tableTCALCULATED_PARAM_SPECTRUM_LINKS;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal TCALCULATED_PARAM_SPECTRUM_LINKSRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableTCALCULATED_PARAM_SPECTRUM_LINKS = ((TCALCULATED_PARAM_SPECTRUM_LINKSDataTable)(this.Table));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int CALC_PARAM_SETTING_ID {
                get {
                    return ((int)(this[this.tableTCALCULATED_PARAM_SPECTRUM_LINKS.CALC_PARAM_SETTING_IDColumn]));
                }
                set {
                    this[this.tableTCALCULATED_PARAM_SPECTRUM_LINKS.CALC_PARAM_SETTING_IDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int SPECTRUM_SETTING_ID {
                get {
                    return ((int)(this[this.tableTCALCULATED_PARAM_SPECTRUM_LINKS.SPECTRUM_SETTING_IDColumn]));
                }
                set {
                    this[this.tableTCALCULATED_PARAM_SPECTRUM_LINKS.SPECTRUM_SETTING_IDColumn] = value;
                }
            }
            
        }
                /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class TCALCULATED_PARAM_WAVE_LINKSRow : global::System.Data.DataRow {
            
            private TCALCULATED_PARAM_WAVE_LINKSDataTable tableTCALCULATED_PARAM_WAVE_LINKS;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal TCALCULATED_PARAM_WAVE_LINKSRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableTCALCULATED_PARAM_WAVE_LINKS = ((TCALCULATED_PARAM_WAVE_LINKSDataTable)(this.Table));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int CALC_PARAM_SETTING_ID {
                get {
                    return ((int)(this[this.tableTCALCULATED_PARAM_WAVE_LINKS.CALC_PARAM_SETTING_IDColumn]));
                }
                set {
                    this[this.tableTCALCULATED_PARAM_WAVE_LINKS.CALC_PARAM_SETTING_IDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int WAVE_SETTING_ID {
                get {
                    return ((int)(this[this.tableTCALCULATED_PARAM_WAVE_LINKS.WAVE_SETTING_IDColumn]));
                }
                set {
                    this[this.tableTCALCULATED_PARAM_WAVE_LINKS.WAVE_SETTING_IDColumn] = value;
                }
            }
            
        }
                public partial class TMODEL_VARIABLESRow : global::System.Data.DataRow {
            
            private TMODEL_VARIABLESDataTable tableTMODEL_VARIABLES;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal TMODEL_VARIABLESRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableTMODEL_VARIABLES = ((TMODEL_VARIABLESDataTable)(this.Table));
            }
            
        }
        
        /// <summary>
        ///Row event argument class
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class TMODELSRowChangeEvent : global::System.EventArgs {
            
            private TMODELSRow eventRow;
            
            private global::System.Data.DataRowAction eventAction;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TMODELSRowChangeEvent(TMODELSRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TMODELSRow Row {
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
        public class TSUB_MODELSRowChangeEvent : global::System.EventArgs {
            
            private TSUB_MODELSRow eventRow;
            
            private global::System.Data.DataRowAction eventAction;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TSUB_MODELSRowChangeEvent(TSUB_MODELSRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TSUB_MODELSRow Row {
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
        public class TPOINT_SETTINGSRowChangeEvent : global::System.EventArgs {
            
            private TPOINT_SETTINGSRow eventRow;
            
            private global::System.Data.DataRowAction eventAction;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TPOINT_SETTINGSRowChangeEvent(TPOINT_SETTINGSRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TPOINT_SETTINGSRow Row {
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
        public class TPOINTSRowChangeEvent : global::System.EventArgs {
            
            private TPOINTSRow eventRow;
            
            private global::System.Data.DataRowAction eventAction;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TPOINTSRowChangeEvent(TPOINTSRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TPOINTSRow Row {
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
        public class TPARAM_SETTINGSRowChangeEvent : global::System.EventArgs {
            
            private TPARAM_SETTINGSRow eventRow;
            
            private global::System.Data.DataRowAction eventAction;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TPARAM_SETTINGSRowChangeEvent(TPARAM_SETTINGSRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TPARAM_SETTINGSRow Row {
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
        public class TPARAM_REGIONSRowChangeEvent : global::System.EventArgs {
            
            private TPARAM_REGIONSRow eventRow;
            
            private global::System.Data.DataRowAction eventAction;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TPARAM_REGIONSRowChangeEvent(TPARAM_REGIONSRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TPARAM_REGIONSRow Row {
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
        public class TWAVE_SETTINGSRowChangeEvent : global::System.EventArgs {
            
            private TWAVE_SETTINGSRow eventRow;
            
            private global::System.Data.DataRowAction eventAction;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TWAVE_SETTINGSRowChangeEvent(TWAVE_SETTINGSRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TWAVE_SETTINGSRow Row {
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
        public class TSPECTRUM_SETTINGSRowChangeEvent : global::System.EventArgs {
            
            private TSPECTRUM_SETTINGSRow eventRow;
            
            private global::System.Data.DataRowAction eventAction;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TSPECTRUM_SETTINGSRowChangeEvent(TSPECTRUM_SETTINGSRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TSPECTRUM_SETTINGSRow Row {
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
        public class TPHASE_SETTINGS_EXRowChangeEvent : global::System.EventArgs {
            
            private TPHASE_SETTINGS_EXRow eventRow;
            
            private global::System.Data.DataRowAction eventAction;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TPHASE_SETTINGS_EXRowChangeEvent(TPHASE_SETTINGS_EXRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TPHASE_SETTINGS_EXRow Row {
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
        public class TMODEL_VARIABLESRowChangeEvent : global::System.EventArgs {
            
            private TMODEL_VARIABLESRow eventRow;
            
            private global::System.Data.DataRowAction eventAction;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TMODEL_VARIABLESRowChangeEvent(TMODEL_VARIABLESRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TMODEL_VARIABLESRow Row {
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
        public class TCALCULATED_PARAM_SETTINGSRowChangeEvent : global::System.EventArgs {
            
            private TCALCULATED_PARAM_SETTINGSRow eventRow;
            
            private global::System.Data.DataRowAction eventAction;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TCALCULATED_PARAM_SETTINGSRowChangeEvent(TCALCULATED_PARAM_SETTINGSRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TCALCULATED_PARAM_SETTINGSRow Row {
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
        public class TCALCULATED_PARAM_PARAM_LINKSRowChangeEvent : global::System.EventArgs {
            
            private TCALCULATED_PARAM_PARAM_LINKSRow eventRow;
            
            private global::System.Data.DataRowAction eventAction;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TCALCULATED_PARAM_PARAM_LINKSRowChangeEvent(TCALCULATED_PARAM_PARAM_LINKSRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TCALCULATED_PARAM_PARAM_LINKSRow Row {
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
        public class TCALCULATED_PARAM_SPECTRUM_LINKSRowChangeEvent : global::System.EventArgs {
            
            private TCALCULATED_PARAM_SPECTRUM_LINKSRow eventRow;
            
            private global::System.Data.DataRowAction eventAction;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TCALCULATED_PARAM_SPECTRUM_LINKSRowChangeEvent(TCALCULATED_PARAM_SPECTRUM_LINKSRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TCALCULATED_PARAM_SPECTRUM_LINKSRow Row {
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
        public class TCALCULATED_PARAM_WAVE_LINKSRowChangeEvent : global::System.EventArgs {
            
            private TCALCULATED_PARAM_WAVE_LINKSRow eventRow;
            
            private global::System.Data.DataRowAction eventAction;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TCALCULATED_PARAM_WAVE_LINKSRowChangeEvent(TCALCULATED_PARAM_WAVE_LINKSRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TCALCULATED_PARAM_WAVE_LINKSRow Row {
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

namespace Zenledor.VDEOldDatabaseImport.OldModelsTableAdapters {
    
    
    /// <summary>
    ///Represents the connection and commands used to retrieve and save data.
    ///</summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    [global::System.ComponentModel.ToolboxItem(true)]
    [global::System.ComponentModel.DataObjectAttribute(true)]
    public partial class TMODELSTableAdapter : global::System.ComponentModel.Component {
        
        private global::System.Data.SqlClient.SqlDataAdapter _adapter;
        
        private global::System.Data.SqlClient.SqlConnection _connection;
        
        internal global::System.Data.SqlClient.SqlCommand[] commandCollection;
        
        private bool _clearBeforeFill;
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public TMODELSTableAdapter() {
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
            tableMapping.DataSetTable = "TMODELS";
            tableMapping.ColumnMappings.Add("MODEL_ID", "MODEL_ID");
            tableMapping.ColumnMappings.Add("MODEL_NAME", "MODEL_NAME");
            tableMapping.ColumnMappings.Add("DATA_SOURCE", "DATA_SOURCE");
            tableMapping.ColumnMappings.Add("MANUFACTURER", "MANUFACTURER");
            tableMapping.ColumnMappings.Add("COMMENT", "COMMENT");
            this._adapter.TableMappings.Add(tableMapping);
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void InitCommandCollection() {
            this.commandCollection = new global::System.Data.SqlClient.SqlCommand[1];
            this.commandCollection[0] = new global::System.Data.SqlClient.SqlCommand();
            this.commandCollection[0].Connection = this.Connection;
            this.commandCollection[0].CommandText = "SELECT MODEL_ID, MODEL_NAME, DATA_SOURCE, MANUFACTURER, COMMENT FROM dbo.TMODELS";
            this.commandCollection[0].CommandType = global::System.Data.CommandType.Text;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.ComponentModel.DataObjectMethodAttribute(global::System.ComponentModel.DataObjectMethodType.Fill, true)]
        public virtual int Fill(OldModels.TMODELSDataTable dataTable) {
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
    public partial class TSUB_MODELSTableAdapter : global::System.ComponentModel.Component {
        
        private global::System.Data.SqlClient.SqlDataAdapter _adapter;
        
        private global::System.Data.SqlClient.SqlConnection _connection;
        
        internal global::System.Data.SqlClient.SqlCommand[] commandCollection;
        
        private bool _clearBeforeFill;
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public TSUB_MODELSTableAdapter() {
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
            tableMapping.DataSetTable = "TSUB_MODELS";
            tableMapping.ColumnMappings.Add("SUB_MODEL_ID", "SUB_MODEL_ID");
            tableMapping.ColumnMappings.Add("PARENT_MODEL_ID", "PARENT_MODEL_ID");
            tableMapping.ColumnMappings.Add("CHILD_MODEL_ID", "CHILD_MODEL_ID");
            tableMapping.ColumnMappings.Add("SUB_MODEL_NAME", "SUB_MODEL_NAME");
            this._adapter.TableMappings.Add(tableMapping);
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void InitCommandCollection() {
            this.commandCollection = new global::System.Data.SqlClient.SqlCommand[1];
            this.commandCollection[0] = new global::System.Data.SqlClient.SqlCommand();
            this.commandCollection[0].Connection = this.Connection;
            this.commandCollection[0].CommandText = "SELECT SUB_MODEL_ID, PARENT_MODEL_ID, CHILD_MODEL_ID, SUB_MODEL_NAME FROM dbo.TSUB_MODELS";
            this.commandCollection[0].CommandType = global::System.Data.CommandType.Text;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.ComponentModel.DataObjectMethodAttribute(global::System.ComponentModel.DataObjectMethodType.Fill, true)]
        public virtual int Fill(OldModels.TSUB_MODELSDataTable dataTable) {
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
    public partial class TPOINT_SETTINGSTableAdapter : global::System.ComponentModel.Component {
        
        private global::System.Data.SqlClient.SqlDataAdapter _adapter;
        
        private global::System.Data.SqlClient.SqlConnection _connection;
        
        internal global::System.Data.SqlClient.SqlCommand[] commandCollection;
        
        private bool _clearBeforeFill;
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public TPOINT_SETTINGSTableAdapter() {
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
            tableMapping.DataSetTable = "TPOINT_SETTINGS";
            tableMapping.ColumnMappings.Add("POINT_SETTING_ID", "POINT_SETTING_ID");
            tableMapping.ColumnMappings.Add("POINT_SETTING_NAME", "POINT_SETTING_NAME");
            tableMapping.ColumnMappings.Add("DIRECTION_TYPE_ID", "DIRECTION_TYPE_ID");
            tableMapping.ColumnMappings.Add("POINT_GROUP_INDEX", "POINT_GROUP_INDEX");
            tableMapping.ColumnMappings.Add("POINT_CODE_SUFFIX", "POINT_CODE_SUFFIX");
            tableMapping.ColumnMappings.Add("IS_CHANGE", "IS_CHANGE");
            tableMapping.ColumnMappings.Add("TRANSDUCER_MODEL_ID", "TRANSDUCER_MODEL_ID");
            tableMapping.ColumnMappings.Add("COMMENT", "COMMENT");
            this._adapter.TableMappings.Add(tableMapping);
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void InitCommandCollection() {
            this.commandCollection = new global::System.Data.SqlClient.SqlCommand[1];
            this.commandCollection[0] = new global::System.Data.SqlClient.SqlCommand();
            this.commandCollection[0].Connection = this.Connection;
            this.commandCollection[0].CommandText = "SELECT POINT_SETTING_ID, POINT_SETTING_NAME, DIRECTION_TYPE_ID, POINT_GROUP_INDEX, POINT_CODE_SUFFIX, IS_CHANGE, TRANSDUCER_MODEL_ID, COMMENT FROM dbo.TPOINT_SETTINGS";
            this.commandCollection[0].CommandType = global::System.Data.CommandType.Text;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.ComponentModel.DataObjectMethodAttribute(global::System.ComponentModel.DataObjectMethodType.Fill, true)]
        public virtual int Fill(OldModels.TPOINT_SETTINGSDataTable dataTable) {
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
    public partial class TPOINTSTableAdapter : global::System.ComponentModel.Component {
        
        private global::System.Data.SqlClient.SqlDataAdapter _adapter;
        
        private global::System.Data.SqlClient.SqlConnection _connection;
        
        internal global::System.Data.SqlClient.SqlCommand[] commandCollection;
        
        private bool _clearBeforeFill;
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public TPOINTSTableAdapter() {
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
            tableMapping.DataSetTable = "TPOINTS";
            tableMapping.ColumnMappings.Add("POINT_ID", "POINT_ID");
            tableMapping.ColumnMappings.Add("MODEL_ID", "MODEL_ID");
            tableMapping.ColumnMappings.Add("POINT_SETTING_ID", "POINT_SETTING_ID");
            tableMapping.ColumnMappings.Add("SUB_MODEL_ID", "SUB_MODEL_ID");
            tableMapping.ColumnMappings.Add("MACHINE_ID", "MACHINE_ID");
            tableMapping.ColumnMappings.Add("TRANSDUCER_MODEL_ID", "TRANSDUCER_MODEL_ID");
            tableMapping.ColumnMappings.Add("TRANSDUCER_SENCE", "TRANSDUCER_SENCE");
            tableMapping.ColumnMappings.Add("TRANSDUCER_OFFSET", "TRANSDUCER_OFFSET");
            tableMapping.ColumnMappings.Add("TRANSDUCER_SERIAL_NUMBER", "TRANSDUCER_SERIAL_NUMBER");
            tableMapping.ColumnMappings.Add("POINT_NAME", "POINT_NAME");
            tableMapping.ColumnMappings.Add("POINT_NUMBER", "POINT_NUMBER");
            tableMapping.ColumnMappings.Add("COMMENT", "COMMENT");
            tableMapping.ColumnMappings.Add("STATE_GROUP_ID", "STATE_GROUP_ID");
            tableMapping.ColumnMappings.Add("STATE_ID", "STATE_ID");
            this._adapter.TableMappings.Add(tableMapping);
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void InitCommandCollection() {
            this.commandCollection = new global::System.Data.SqlClient.SqlCommand[1];
            this.commandCollection[0] = new global::System.Data.SqlClient.SqlCommand();
            this.commandCollection[0].Connection = this.Connection;
            this.commandCollection[0].CommandText = "SELECT POINT_ID, MODEL_ID, POINT_SETTING_ID, SUB_MODEL_ID, MACHINE_ID, TRANSDUCER_MODEL_ID, TRANSDUCER_SENCE, TRANSDUCER_OFFSET, TRANSDUCER_SERIAL_NUMBER, POINT_NAME, POINT_NUMBER, COMMENT, STATE_GROUP_ID, STATE_ID FROM dbo.TPOINTS";
            this.commandCollection[0].CommandType = global::System.Data.CommandType.Text;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.ComponentModel.DataObjectMethodAttribute(global::System.ComponentModel.DataObjectMethodType.Fill, true)]
        public virtual int Fill(OldModels.TPOINTSDataTable dataTable) {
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
    public partial class TPARAM_SETTINGSTableAdapter : global::System.ComponentModel.Component {
        
        private global::System.Data.SqlClient.SqlDataAdapter _adapter;
        
        private global::System.Data.SqlClient.SqlConnection _connection;
        
        internal global::System.Data.SqlClient.SqlCommand[] commandCollection;
        
        private bool _clearBeforeFill;
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public TPARAM_SETTINGSTableAdapter() {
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
            tableMapping.DataSetTable = "TPARAM_SETTINGS";
            tableMapping.ColumnMappings.Add("PARAM_SETTING_ID", "PARAM_SETTING_ID");
            tableMapping.ColumnMappings.Add("POINT_SETTING_ID", "POINT_SETTING_ID");
            tableMapping.ColumnMappings.Add("PARAM_SETTING_NAME", "PARAM_SETTING_NAME");
            tableMapping.ColumnMappings.Add("UNIT_TYPE_ID", "UNIT_TYPE_ID");
            tableMapping.ColumnMappings.Add("COMMENT", "COMMENT");
            tableMapping.ColumnMappings.Add("BAND_CENTRAL_FREQUENCY", "BAND_CENTRAL_FREQUENCY");
            tableMapping.ColumnMappings.Add("BAND_TYPE_ID", "BAND_TYPE_ID");
            tableMapping.ColumnMappings.Add("BAND_LOW_RANGE", "BAND_LOW_RANGE");
            tableMapping.ColumnMappings.Add("BAND_HIGH_RANGE", "BAND_HIGH_RANGE");
            tableMapping.ColumnMappings.Add("SPECTRUM_SETTING_ID", "SPECTRUM_SETTING_ID");
            this._adapter.TableMappings.Add(tableMapping);
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void InitCommandCollection() {
            this.commandCollection = new global::System.Data.SqlClient.SqlCommand[1];
            this.commandCollection[0] = new global::System.Data.SqlClient.SqlCommand();
            this.commandCollection[0].Connection = this.Connection;
            this.commandCollection[0].CommandText = "SELECT PARAM_SETTING_ID, POINT_SETTING_ID, PARAM_SETTING_NAME, UNIT_TYPE_ID, COMMENT, BAND_CENTRAL_FREQUENCY, BAND_TYPE_ID, BAND_LOW_RANGE, BAND_HIGH_RANGE, SPECTRUM_SETTING_ID FROM dbo.TPARAM_SETTINGS";
            this.commandCollection[0].CommandType = global::System.Data.CommandType.Text;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.ComponentModel.DataObjectMethodAttribute(global::System.ComponentModel.DataObjectMethodType.Fill, true)]
        public virtual int Fill(OldModels.TPARAM_SETTINGSDataTable dataTable) {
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
    public partial class TPARAM_REGIONSTableAdapter : global::System.ComponentModel.Component {
        
        private global::System.Data.SqlClient.SqlDataAdapter _adapter;
        
        private global::System.Data.SqlClient.SqlConnection _connection;
        
        internal global::System.Data.SqlClient.SqlCommand[] commandCollection;
        
        private bool _clearBeforeFill;
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public TPARAM_REGIONSTableAdapter() {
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
            tableMapping.DataSetTable = "TPARAM_REGIONS";
            tableMapping.ColumnMappings.Add("PARAM_REGION_ID", "PARAM_REGION_ID");
            tableMapping.ColumnMappings.Add("PARAM_SETTING_ID", "PARAM_SETTING_ID");
            tableMapping.ColumnMappings.Add("PARAM_REGION_TYPE_ID", "PARAM_REGION_TYPE_ID");
            tableMapping.ColumnMappings.Add("PARAM_REGION_NAME", "PARAM_REGION_NAME");
            tableMapping.ColumnMappings.Add("IS_ACTIVE", "IS_ACTIVE");
            tableMapping.ColumnMappings.Add("HIGH_ALARM_LEVEL", "HIGH_ALARM_LEVEL");
            tableMapping.ColumnMappings.Add("HIGH_WARNING_LEVEL", "HIGH_WARNING_LEVEL");
            tableMapping.ColumnMappings.Add("LOW_WARNING_LEVEL", "LOW_WARNING_LEVEL");
            tableMapping.ColumnMappings.Add("LOW_ALARM_LEVEL", "LOW_ALARM_LEVEL");
            tableMapping.ColumnMappings.Add("TIME_INTERVAL", "TIME_INTERVAL");
            tableMapping.ColumnMappings.Add("TIME_DELAY", "TIME_DELAY");
            tableMapping.ColumnMappings.Add("HIGH_ALARM_HYSTERESIS", "HIGH_ALARM_HYSTERESIS");
            tableMapping.ColumnMappings.Add("HIGH_WARNING_HYSTERESIS", "HIGH_WARNING_HYSTERESIS");
            tableMapping.ColumnMappings.Add("LOW_WARNING_HYSTERESIS", "LOW_WARNING_HYSTERESIS");
            tableMapping.ColumnMappings.Add("LOW_ALARM_HYSTERESIS", "LOW_ALARM_HYSTERESIS");
            tableMapping.ColumnMappings.Add("LIFE_REMANING", "LIFE_REMANING");
            tableMapping.ColumnMappings.Add("COMMENT", "COMMENT");
            this._adapter.TableMappings.Add(tableMapping);
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void InitCommandCollection() {
            this.commandCollection = new global::System.Data.SqlClient.SqlCommand[1];
            this.commandCollection[0] = new global::System.Data.SqlClient.SqlCommand();
            this.commandCollection[0].Connection = this.Connection;
            this.commandCollection[0].CommandText = "SELECT PARAM_REGION_ID, PARAM_SETTING_ID, PARAM_REGION_TYPE_ID, PARAM_REGION_NAME, IS_ACTIVE, HIGH_ALARM_LEVEL, HIGH_WARNING_LEVEL, LOW_WARNING_LEVEL, LOW_ALARM_LEVEL, TIME_INTERVAL, TIME_DELAY, HIGH_ALARM_HYSTERESIS, HIGH_WARNING_HYSTERESIS, LOW_WARNING_HYSTERESIS, LOW_ALARM_HYSTERESIS, LIFE_REMANING, COMMENT FROM dbo.TPARAM_REGIONS";
            this.commandCollection[0].CommandType = global::System.Data.CommandType.Text;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.ComponentModel.DataObjectMethodAttribute(global::System.ComponentModel.DataObjectMethodType.Fill, true)]
        public virtual int Fill(OldModels.TPARAM_REGIONSDataTable dataTable) {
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
    public partial class TWAVE_SETTINGSTableAdapter : global::System.ComponentModel.Component {
        
        private global::System.Data.SqlClient.SqlDataAdapter _adapter;
        
        private global::System.Data.SqlClient.SqlConnection _connection;
        
        internal global::System.Data.SqlClient.SqlCommand[] commandCollection;
        
        private bool _clearBeforeFill;
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public TWAVE_SETTINGSTableAdapter() {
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
            tableMapping.DataSetTable = "TWAVE_SETTINGS";
            tableMapping.ColumnMappings.Add("WAVE_SETTING_ID", "WAVE_SETTING_ID");
            tableMapping.ColumnMappings.Add("WAVE_SETTING_NAME", "WAVE_SETTING_NAME");
            tableMapping.ColumnMappings.Add("POINT_SETTING_ID", "POINT_SETTING_ID");
            tableMapping.ColumnMappings.Add("UNIT_TYPE_ID", "UNIT_TYPE_ID");
            tableMapping.ColumnMappings.Add("IS_SYNCHRO", "IS_SYNCHRO");
            tableMapping.ColumnMappings.Add("HIGH_FREQUENCY", "HIGH_FREQUENCY");
            tableMapping.ColumnMappings.Add("SAMPLES", "SAMPLES");
            tableMapping.ColumnMappings.Add("HIGH_FREQUENCY_SYSTEM", "HIGH_FREQUENCY_SYSTEM");
            tableMapping.ColumnMappings.Add("SAMPLES_SYSTEM", "SAMPLES_SYSTEM");
            tableMapping.ColumnMappings.Add("AVERAGE_TYPE_ID", "AVERAGE_TYPE_ID");
            tableMapping.ColumnMappings.Add("AVERAGE_SYNC_TYPE_ID", "AVERAGE_SYNC_TYPE_ID");
            tableMapping.ColumnMappings.Add("AVERAGE_NUMBER", "AVERAGE_NUMBER");
            tableMapping.ColumnMappings.Add("AVERAGE_ATTENUATION", "AVERAGE_ATTENUATION");
            tableMapping.ColumnMappings.Add("COMMENT", "COMMENT");
            this._adapter.TableMappings.Add(tableMapping);
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void InitCommandCollection() {
            this.commandCollection = new global::System.Data.SqlClient.SqlCommand[1];
            this.commandCollection[0] = new global::System.Data.SqlClient.SqlCommand();
            this.commandCollection[0].Connection = this.Connection;
            this.commandCollection[0].CommandText = "SELECT WAVE_SETTING_ID, WAVE_SETTING_NAME, POINT_SETTING_ID, UNIT_TYPE_ID, IS_SYNCHRO, HIGH_FREQUENCY, SAMPLES, HIGH_FREQUENCY_SYSTEM, SAMPLES_SYSTEM, AVERAGE_TYPE_ID, AVERAGE_SYNC_TYPE_ID, AVERAGE_NUMBER, AVERAGE_ATTENUATION, COMMENT FROM dbo.TWAVE_SETTINGS";
            this.commandCollection[0].CommandType = global::System.Data.CommandType.Text;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.ComponentModel.DataObjectMethodAttribute(global::System.ComponentModel.DataObjectMethodType.Fill, true)]
        public virtual int Fill(OldModels.TWAVE_SETTINGSDataTable dataTable) {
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
    public partial class TSPECTRUM_SETTINGSTableAdapter : global::System.ComponentModel.Component {
        
        private global::System.Data.SqlClient.SqlDataAdapter _adapter;
        
        private global::System.Data.SqlClient.SqlConnection _connection;
        
        internal global::System.Data.SqlClient.SqlCommand[] commandCollection;
        
        private bool _clearBeforeFill;
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public TSPECTRUM_SETTINGSTableAdapter() {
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
            tableMapping.DataSetTable = "TSPECTRUM_SETTINGS";
            tableMapping.ColumnMappings.Add("SPECTRUM_SETTING_ID", "SPECTRUM_SETTING_ID");
            tableMapping.ColumnMappings.Add("POINT_SETTING_ID", "POINT_SETTING_ID");
            tableMapping.ColumnMappings.Add("SPECTRUM_SETTING_NAME", "SPECTRUM_SETTING_NAME");
            tableMapping.ColumnMappings.Add("UNIT_TYPE_ID", "UNIT_TYPE_ID");
            tableMapping.ColumnMappings.Add("SPECTRUM_TYPE_ID", "SPECTRUM_TYPE_ID");
            tableMapping.ColumnMappings.Add("HIGH_FREQUENCY", "HIGH_FREQUENCY");
            tableMapping.ColumnMappings.Add("LOW_FREQUENCY", "LOW_FREQUENCY");
            tableMapping.ColumnMappings.Add("LINES", "LINES");
            tableMapping.ColumnMappings.Add("HIGH_FREQUENCY_SYSTEM", "HIGH_FREQUENCY_SYSTEM");
            tableMapping.ColumnMappings.Add("LOW_FREQUENCY_SYSTEM", "LOW_FREQUENCY_SYSTEM");
            tableMapping.ColumnMappings.Add("LINES_SYSTEM", "LINES_SYSTEM");
            tableMapping.ColumnMappings.Add("WINDOW_TYPE_ID", "WINDOW_TYPE_ID");
            tableMapping.ColumnMappings.Add("OVERLAP_VALUE", "OVERLAP_VALUE");
            tableMapping.ColumnMappings.Add("AVERAGE_TYPE_ID", "AVERAGE_TYPE_ID");
            tableMapping.ColumnMappings.Add("AVERAGE_SYNC_TYPE_ID", "AVERAGE_SYNC_TYPE_ID");
            tableMapping.ColumnMappings.Add("AVERAGE_ATTENUATION", "AVERAGE_ATTENUATION");
            tableMapping.ColumnMappings.Add("AVERAGE_NUMBER", "AVERAGE_NUMBER");
            tableMapping.ColumnMappings.Add("COMMENT", "COMMENT");
            tableMapping.ColumnMappings.Add("IS_ENVELOPE", "IS_ENVELOPE");
            tableMapping.ColumnMappings.Add("FILTER_CENTER_FREQUENCY", "FILTER_CENTER_FREQUENCY");
            tableMapping.ColumnMappings.Add("FILTER_PASSBAND_SETUP_ID", "FILTER_PASSBAND_SETUP_ID");
            tableMapping.ColumnMappings.Add("FILTER_PASSBAND", "FILTER_PASSBAND");
            this._adapter.TableMappings.Add(tableMapping);
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void InitCommandCollection() {
            this.commandCollection = new global::System.Data.SqlClient.SqlCommand[1];
            this.commandCollection[0] = new global::System.Data.SqlClient.SqlCommand();
            this.commandCollection[0].Connection = this.Connection;
            this.commandCollection[0].CommandText = "SELECT SPECTRUM_SETTING_ID, POINT_SETTING_ID, SPECTRUM_SETTING_NAME, UNIT_TYPE_ID, SPECTRUM_TYPE_ID, HIGH_FREQUENCY, LOW_FREQUENCY, LINES, HIGH_FREQUENCY_SYSTEM, LOW_FREQUENCY_SYSTEM, LINES_SYSTEM, WINDOW_TYPE_ID, OVERLAP_VALUE, AVERAGE_TYPE_ID, AVERAGE_SYNC_TYPE_ID, AVERAGE_ATTENUATION, AVERAGE_NUMBER, COMMENT, IS_ENVELOPE, FILTER_CENTER_FREQUENCY, FILTER_PASSBAND_SETUP_ID, FILTER_PASSBAND FROM dbo.TSPECTRUM_SETTINGS";
            this.commandCollection[0].CommandType = global::System.Data.CommandType.Text;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.ComponentModel.DataObjectMethodAttribute(global::System.ComponentModel.DataObjectMethodType.Fill, true)]
        public virtual int Fill(OldModels.TSPECTRUM_SETTINGSDataTable dataTable) {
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
    public partial class TPHASE_SETTINGS_EXTableAdapter : global::System.ComponentModel.Component {
        
        private global::System.Data.SqlClient.SqlDataAdapter _adapter;
        
        private global::System.Data.SqlClient.SqlConnection _connection;
        
        internal global::System.Data.SqlClient.SqlCommand[] commandCollection;
        
        private bool _clearBeforeFill;
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public TPHASE_SETTINGS_EXTableAdapter() {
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
            tableMapping.DataSetTable = "TPHASE_SETTINGS_EX";
            tableMapping.ColumnMappings.Add("PHASE_SETTING_ID", "PHASE_SETTING_ID");
            tableMapping.ColumnMappings.Add("BAND_SETTING_ID", "BAND_SETTING_ID");
            this._adapter.TableMappings.Add(tableMapping);
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void InitCommandCollection() {
            this.commandCollection = new global::System.Data.SqlClient.SqlCommand[1];
            this.commandCollection[0] = new global::System.Data.SqlClient.SqlCommand();
            this.commandCollection[0].Connection = this.Connection;
            this.commandCollection[0].CommandText = "SELECT PHASE_SETTING_ID, BAND_SETTING_ID FROM dbo.TPHASE_SETTINGS_EX";
            this.commandCollection[0].CommandType = global::System.Data.CommandType.Text;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.ComponentModel.DataObjectMethodAttribute(global::System.ComponentModel.DataObjectMethodType.Fill, true)]
        public virtual int Fill(OldModels.TPHASE_SETTINGS_EXDataTable dataTable) {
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
