#pragma warning disable 1591

namespace Zenledor.VDEOldDatabaseImport {
    
    
    /// <summary>
    ///Represents a strongly typed in-memory cache of data.
    ///</summary>
    [global::System.Serializable()]
    public partial class ElementModel : global::System.Data.DataSet {
        
        private TELEMENT_MODEL_SETTINGSDataTable tableTELEMENT_MODEL_SETTINGS;
        private TPOINT_EM_SETTINGS_LINKSDataTable tableTPOINT_EM_SETTINGS_LINKS;
        private TPOINT_SETTINGSDataTable tableTPOINT_SETTINGS;
        private TCHANNEL_SETTINGSDataTable tableTCHANNEL_SETTINGS;
        private TCHANNEL_PARAMETER_LINKSDataTable tableTCHANNEL_PARAMETER_LINKS;
        private TSPECTRUM_SETTINGSDataTable tableTSPECTRUM_SETTINGS;
        private TWAVE_SETTINGSDataTable tableTWAVE_SETTINGS;
        private TPARAMETER_SETTINGSDataTable tableTPARAMETER_SETTINGS;
        private TPARAMS_IN_EM_LINKSDataTable tableTPARAMS_IN_EM_LINKS;
        private TROTATION_SETTINGSDataTable tableTROTATION_SETTINGS;
        private TPHASE_SETTINGSDataTable tableTPHASE_SETTINGS;
        private TFORMULA_SETTINGSDataTable tableTFORMULA_SETTINGS;
        private TBAND_SETTINGSDataTable tableTBAND_SETTINGS;
        private TREGION_SETTINGSDataTable tableTREGION_SETTINGS;
        private TRELBAND_SETTINGSDataTable tableTRELBAND_SETTINGS;
        private TREMBAND_SETTINGSDataTable tableTREMBAND_SETTINGS;
        private TREMBAND_RELBAND_LINKSDataTable tableTREMBAND_RELBAND_LINKS;
        private TPARENT_CHANNEL_PARAMETER_LINKSDataTable tableTPARENT_CHANNEL_PARAMETER_LINKS;
        private global::System.Data.DataRelation relationFK2_TPOINT_SETTINGS_ME_LINKS;
        private global::System.Data.DataRelation relationFK1_TPOINT_SETTINGS_ME_LINKS;
        private global::System.Data.DataRelation relationFK1_TCHANNEL_SETTINGS;
        private global::System.Data.DataRelation relationFK1_TCHANNEL_PARAMETER_LINKS;
        private global::System.Data.DataRelation relationFK1_TSPECTRUM_SETTINGS;
        private global::System.Data.DataRelation relationFK2_TCHANNEL_PARAMETER_LINKS;
        private global::System.Data.DataRelation relationFK1_TWAVE_SETTINGS;
        private global::System.Data.DataRelation relationFK1_TPARAMS_IN_EM_LINKS;
        private global::System.Data.DataRelation relationFK2_TPARAMS_IN_EM_LINKS;
        private global::System.Data.DataRelation relationFK3_TPARAMS_IN_EM_LINKS;
        private global::System.Data.DataRelation relationFK1_TROTATION_SETTINGS;
        private global::System.Data.DataRelation relationFK1_TPHASE_SETTINGS;
        private global::System.Data.DataRelation relationFK1_TFORMULA_SETTINGS;
        private global::System.Data.DataRelation relationFK1_TBAND_SETTINGS;
        private global::System.Data.DataRelation relationFK1_TREGION_SETTINGS;
        private global::System.Data.DataRelation relationFK1_TRELBAND_SETTINGS;
        private global::System.Data.DataRelation relationFK2_TRELBAND_SETTINGS;
        private global::System.Data.DataRelation relationFK1_TREMBAND_SETTINGS;
        private global::System.Data.DataRelation relationFK1_TREMBAND_RELBAND_LINKS;
        private global::System.Data.DataRelation relationFK2_TREMBAND_RELBAND_LINKS;
        private global::System.Data.DataRelation relationFK1_TPARENT_CHANNEL_PARAMETER_LINKS;
        private global::System.Data.DataRelation relationFK2_TPARENT_CHANNEL_PARAMETER_LINKS;
        private global::System.Data.SchemaSerializationMode _schemaSerializationMode = global::System.Data.SchemaSerializationMode.IncludeSchema;
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public ElementModel() {
            this.BeginInit();
            this.InitClass();
            global::System.ComponentModel.CollectionChangeEventHandler schemaChangedHandler = new global::System.ComponentModel.CollectionChangeEventHandler(this.SchemaChanged);
            base.Tables.CollectionChanged += schemaChangedHandler;
            base.Relations.CollectionChanged += schemaChangedHandler;
            this.EndInit();
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected ElementModel(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) : 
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
                if ((ds.Tables["TELEMENT_MODEL_SETTINGS"] != null)) {
                    base.Tables.Add(new TELEMENT_MODEL_SETTINGSDataTable(ds.Tables["TELEMENT_MODEL_SETTINGS"]));
                }
                if ((ds.Tables["TPOINT_EM_SETTINGS_LINKS"] != null)) {
                    base.Tables.Add(new TPOINT_EM_SETTINGS_LINKSDataTable(ds.Tables["TPOINT_EM_SETTINGS_LINKS"]));
                }
                if ((ds.Tables["TPOINT_SETTINGS"] != null)) {
                    base.Tables.Add(new TPOINT_SETTINGSDataTable(ds.Tables["TPOINT_SETTINGS"]));
                }
                if ((ds.Tables["TCHANNEL_SETTINGS"] != null)) {
                    base.Tables.Add(new TCHANNEL_SETTINGSDataTable(ds.Tables["TCHANNEL_SETTINGS"]));
                }
                if ((ds.Tables["TCHANNEL_PARAMETER_LINKS"] != null)) {
                    base.Tables.Add(new TCHANNEL_PARAMETER_LINKSDataTable(ds.Tables["TCHANNEL_PARAMETER_LINKS"]));
                }
                if ((ds.Tables["TSPECTRUM_SETTINGS"] != null)) {
                    base.Tables.Add(new TSPECTRUM_SETTINGSDataTable(ds.Tables["TSPECTRUM_SETTINGS"]));
                }
                if ((ds.Tables["TWAVE_SETTINGS"] != null)) {
                    base.Tables.Add(new TWAVE_SETTINGSDataTable(ds.Tables["TWAVE_SETTINGS"]));
                }
                if ((ds.Tables["TPARAMETER_SETTINGS"] != null)) {
                    base.Tables.Add(new TPARAMETER_SETTINGSDataTable(ds.Tables["TPARAMETER_SETTINGS"]));
                }
                if ((ds.Tables["TPARAMS_IN_EM_LINKS"] != null)) {
                    base.Tables.Add(new TPARAMS_IN_EM_LINKSDataTable(ds.Tables["TPARAMS_IN_EM_LINKS"]));
                }
                if ((ds.Tables["TROTATION_SETTINGS"] != null)) {
                    base.Tables.Add(new TROTATION_SETTINGSDataTable(ds.Tables["TROTATION_SETTINGS"]));
                }
                if ((ds.Tables["TPHASE_SETTINGS"] != null)) {
                    base.Tables.Add(new TPHASE_SETTINGSDataTable(ds.Tables["TPHASE_SETTINGS"]));
                }
                if ((ds.Tables["TFORMULA_SETTINGS"] != null)) {
                    base.Tables.Add(new TFORMULA_SETTINGSDataTable(ds.Tables["TFORMULA_SETTINGS"]));
                }
                if ((ds.Tables["TBAND_SETTINGS"] != null)) {
                    base.Tables.Add(new TBAND_SETTINGSDataTable(ds.Tables["TBAND_SETTINGS"]));
                }
                if ((ds.Tables["TREGION_SETTINGS"] != null)) {
                    base.Tables.Add(new TREGION_SETTINGSDataTable(ds.Tables["TREGION_SETTINGS"]));
                }
                if ((ds.Tables["TRELBAND_SETTINGS"] != null)) {
                    base.Tables.Add(new TRELBAND_SETTINGSDataTable(ds.Tables["TRELBAND_SETTINGS"]));
                }
                if ((ds.Tables["TREMBAND_SETTINGS"] != null)) {
                    base.Tables.Add(new TREMBAND_SETTINGSDataTable(ds.Tables["TREMBAND_SETTINGS"]));
                }
                if ((ds.Tables["TREMBAND_RELBAND_LINKS"] != null)) {
                    base.Tables.Add(new TREMBAND_RELBAND_LINKSDataTable(ds.Tables["TREMBAND_RELBAND_LINKS"]));
                }
                if ((ds.Tables["TPARENT_CHANNEL_PARAMETER_LINKS"] != null)) {
                    base.Tables.Add(new TPARENT_CHANNEL_PARAMETER_LINKSDataTable(ds.Tables["TPARENT_CHANNEL_PARAMETER_LINKS"]));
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
        public TELEMENT_MODEL_SETTINGSDataTable TELEMENT_MODEL_SETTINGS {
            get {
                return this.tableTELEMENT_MODEL_SETTINGS;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.ComponentModel.Browsable(false)]
        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Content)]
        public TPOINT_EM_SETTINGS_LINKSDataTable TPOINT_EM_SETTINGS_LINKS {
            get {
                return this.tableTPOINT_EM_SETTINGS_LINKS;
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
        public TCHANNEL_SETTINGSDataTable TCHANNEL_SETTINGS {
            get {
                return this.tableTCHANNEL_SETTINGS;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.ComponentModel.Browsable(false)]
        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Content)]
        public TCHANNEL_PARAMETER_LINKSDataTable TCHANNEL_PARAMETER_LINKS {
            get {
                return this.tableTCHANNEL_PARAMETER_LINKS;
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
        public TWAVE_SETTINGSDataTable TWAVE_SETTINGS {
            get {
                return this.tableTWAVE_SETTINGS;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.ComponentModel.Browsable(false)]
        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Content)]
        public TPARAMETER_SETTINGSDataTable TPARAMETER_SETTINGS {
            get {
                return this.tableTPARAMETER_SETTINGS;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.ComponentModel.Browsable(false)]
        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Content)]
        public TPARAMS_IN_EM_LINKSDataTable TPARAMS_IN_EM_LINKS {
            get {
                return this.tableTPARAMS_IN_EM_LINKS;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.ComponentModel.Browsable(false)]
        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Content)]
        public TROTATION_SETTINGSDataTable TROTATION_SETTINGS {
            get {
                return this.tableTROTATION_SETTINGS;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.ComponentModel.Browsable(false)]
        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Content)]
        public TPHASE_SETTINGSDataTable TPHASE_SETTINGS {
            get {
                return this.tableTPHASE_SETTINGS;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.ComponentModel.Browsable(false)]
        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Content)]
        public TFORMULA_SETTINGSDataTable TFORMULA_SETTINGS {
            get {
                return this.tableTFORMULA_SETTINGS;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.ComponentModel.Browsable(false)]
        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Content)]
        public TBAND_SETTINGSDataTable TBAND_SETTINGS {
            get {
                return this.tableTBAND_SETTINGS;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.ComponentModel.Browsable(false)]
        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Content)]
        public TREGION_SETTINGSDataTable TREGION_SETTINGS {
            get {
                return this.tableTREGION_SETTINGS;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.ComponentModel.Browsable(false)]
        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Content)]
        public TRELBAND_SETTINGSDataTable TRELBAND_SETTINGS {
            get {
                return this.tableTRELBAND_SETTINGS;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.ComponentModel.Browsable(false)]
        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Content)]
        public TREMBAND_SETTINGSDataTable TREMBAND_SETTINGS {
            get {
                return this.tableTREMBAND_SETTINGS;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.ComponentModel.Browsable(false)]
        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Content)]
        public TREMBAND_RELBAND_LINKSDataTable TREMBAND_RELBAND_LINKS {
            get {
                return this.tableTREMBAND_RELBAND_LINKS;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.ComponentModel.Browsable(false)]
        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Content)]
        public TPARENT_CHANNEL_PARAMETER_LINKSDataTable TPARENT_CHANNEL_PARAMETER_LINKS {
            get {
                return this.tableTPARENT_CHANNEL_PARAMETER_LINKS;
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
            ElementModel cln = ((ElementModel)(base.Clone()));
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
                if ((ds.Tables["TELEMENT_MODEL_SETTINGS"] != null)) {
                    base.Tables.Add(new TELEMENT_MODEL_SETTINGSDataTable(ds.Tables["TELEMENT_MODEL_SETTINGS"]));
                }
                if ((ds.Tables["TPOINT_EM_SETTINGS_LINKS"] != null)) {
                    base.Tables.Add(new TPOINT_EM_SETTINGS_LINKSDataTable(ds.Tables["TPOINT_EM_SETTINGS_LINKS"]));
                }
                if ((ds.Tables["TPOINT_SETTINGS"] != null)) {
                    base.Tables.Add(new TPOINT_SETTINGSDataTable(ds.Tables["TPOINT_SETTINGS"]));
                }
                if ((ds.Tables["TCHANNEL_SETTINGS"] != null)) {
                    base.Tables.Add(new TCHANNEL_SETTINGSDataTable(ds.Tables["TCHANNEL_SETTINGS"]));
                }
                if ((ds.Tables["TCHANNEL_PARAMETER_LINKS"] != null)) {
                    base.Tables.Add(new TCHANNEL_PARAMETER_LINKSDataTable(ds.Tables["TCHANNEL_PARAMETER_LINKS"]));
                }
                if ((ds.Tables["TSPECTRUM_SETTINGS"] != null)) {
                    base.Tables.Add(new TSPECTRUM_SETTINGSDataTable(ds.Tables["TSPECTRUM_SETTINGS"]));
                }
                if ((ds.Tables["TWAVE_SETTINGS"] != null)) {
                    base.Tables.Add(new TWAVE_SETTINGSDataTable(ds.Tables["TWAVE_SETTINGS"]));
                }
                if ((ds.Tables["TPARAMETER_SETTINGS"] != null)) {
                    base.Tables.Add(new TPARAMETER_SETTINGSDataTable(ds.Tables["TPARAMETER_SETTINGS"]));
                }
                if ((ds.Tables["TPARAMS_IN_EM_LINKS"] != null)) {
                    base.Tables.Add(new TPARAMS_IN_EM_LINKSDataTable(ds.Tables["TPARAMS_IN_EM_LINKS"]));
                }
                if ((ds.Tables["TROTATION_SETTINGS"] != null)) {
                    base.Tables.Add(new TROTATION_SETTINGSDataTable(ds.Tables["TROTATION_SETTINGS"]));
                }
                if ((ds.Tables["TPHASE_SETTINGS"] != null)) {
                    base.Tables.Add(new TPHASE_SETTINGSDataTable(ds.Tables["TPHASE_SETTINGS"]));
                }
                if ((ds.Tables["TFORMULA_SETTINGS"] != null)) {
                    base.Tables.Add(new TFORMULA_SETTINGSDataTable(ds.Tables["TFORMULA_SETTINGS"]));
                }
                if ((ds.Tables["TBAND_SETTINGS"] != null)) {
                    base.Tables.Add(new TBAND_SETTINGSDataTable(ds.Tables["TBAND_SETTINGS"]));
                }
                if ((ds.Tables["TREGION_SETTINGS"] != null)) {
                    base.Tables.Add(new TREGION_SETTINGSDataTable(ds.Tables["TREGION_SETTINGS"]));
                }
                if ((ds.Tables["TRELBAND_SETTINGS"] != null)) {
                    base.Tables.Add(new TRELBAND_SETTINGSDataTable(ds.Tables["TRELBAND_SETTINGS"]));
                }
                if ((ds.Tables["TREMBAND_SETTINGS"] != null)) {
                    base.Tables.Add(new TREMBAND_SETTINGSDataTable(ds.Tables["TREMBAND_SETTINGS"]));
                }
                if ((ds.Tables["TREMBAND_RELBAND_LINKS"] != null)) {
                    base.Tables.Add(new TREMBAND_RELBAND_LINKSDataTable(ds.Tables["TREMBAND_RELBAND_LINKS"]));
                }
                if ((ds.Tables["TPARENT_CHANNEL_PARAMETER_LINKS"] != null)) {
                    base.Tables.Add(new TPARENT_CHANNEL_PARAMETER_LINKSDataTable(ds.Tables["TPARENT_CHANNEL_PARAMETER_LINKS"]));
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
        
        public delegate void TELEMENT_MODEL_SETTINGSRowChangeEventHandler(object sender, TELEMENT_MODEL_SETTINGSRowChangeEvent e);
        
        public delegate void TPOINT_EM_SETTINGS_LINKSRowChangeEventHandler(object sender, TPOINT_EM_SETTINGS_LINKSRowChangeEvent e);
        
        public delegate void TPOINT_SETTINGSRowChangeEventHandler(object sender, TPOINT_SETTINGSRowChangeEvent e);
        
        public delegate void TCHANNEL_SETTINGSRowChangeEventHandler(object sender, TCHANNEL_SETTINGSRowChangeEvent e);
        
        public delegate void TCHANNEL_PARAMETER_LINKSRowChangeEventHandler(object sender, TCHANNEL_PARAMETER_LINKSRowChangeEvent e);
        
        public delegate void TSPECTRUM_SETTINGSRowChangeEventHandler(object sender, TSPECTRUM_SETTINGSRowChangeEvent e);
        
        public delegate void TWAVE_SETTINGSRowChangeEventHandler(object sender, TWAVE_SETTINGSRowChangeEvent e);
        
        public delegate void TPARAMETER_SETTINGSRowChangeEventHandler(object sender, TPARAMETER_SETTINGSRowChangeEvent e);
        
        public delegate void TPARAMS_IN_EM_LINKSRowChangeEventHandler(object sender, TPARAMS_IN_EM_LINKSRowChangeEvent e);
        
        public delegate void TROTATION_SETTINGSRowChangeEventHandler(object sender, TROTATION_SETTINGSRowChangeEvent e);
        
        public delegate void TPHASE_SETTINGSRowChangeEventHandler(object sender, TPHASE_SETTINGSRowChangeEvent e);
        
        public delegate void TFORMULA_SETTINGSRowChangeEventHandler(object sender, TFORMULA_SETTINGSRowChangeEvent e);
        
        public delegate void TBAND_SETTINGSRowChangeEventHandler(object sender, TBAND_SETTINGSRowChangeEvent e);
        
        public delegate void TREGION_SETTINGSRowChangeEventHandler(object sender, TREGION_SETTINGSRowChangeEvent e);
        
        public delegate void TRELBAND_SETTINGSRowChangeEventHandler(object sender, TRELBAND_SETTINGSRowChangeEvent e);
        
        public delegate void TREMBAND_SETTINGSRowChangeEventHandler(object sender, TREMBAND_SETTINGSRowChangeEvent e);
        
        public delegate void TREMBAND_RELBAND_LINKSRowChangeEventHandler(object sender, TREMBAND_RELBAND_LINKSRowChangeEvent e);
        
        public delegate void TPARENT_CHANNEL_PARAMETER_LINKSRowChangeEventHandler(object sender, TPARENT_CHANNEL_PARAMETER_LINKSRowChangeEvent e);
        
        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        [global::System.Serializable()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public partial class TELEMENT_MODEL_SETTINGSDataTable : global::System.Data.DataTable, global::System.Collections.IEnumerable {
            
            private global::System.Data.DataColumn columnELEMENT_MODEL_SETTING_ID;
            
            private global::System.Data.DataColumn columnNAME;
            
            private global::System.Data.DataColumn columnPICTURE;
            
            private global::System.Data.DataColumn columnMANUFACTURER;
            
            private global::System.Data.DataColumn columnCOMMENT;
            
            private global::System.Data.DataColumn columnORDER_ID;
            
            private global::System.Data.DataColumn columnDEVICE_TYPE_ID;
            
            private global::System.Data.DataColumn columnIS_SAME_MEASURES;
            
            private global::System.Data.DataColumn columnIS_SAME_BANDS;
            
            public event TELEMENT_MODEL_SETTINGSRowChangeEventHandler TELEMENT_MODEL_SETTINGSRowChanging;
            
            public event TELEMENT_MODEL_SETTINGSRowChangeEventHandler TELEMENT_MODEL_SETTINGSRowChanged;
            
            public event TELEMENT_MODEL_SETTINGSRowChangeEventHandler TELEMENT_MODEL_SETTINGSRowDeleting;
            
            public event TELEMENT_MODEL_SETTINGSRowChangeEventHandler TELEMENT_MODEL_SETTINGSRowDeleted;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TELEMENT_MODEL_SETTINGSDataTable() {
                this.TableName = "TELEMENT_MODEL_SETTINGS";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal TELEMENT_MODEL_SETTINGSDataTable(global::System.Data.DataTable table) {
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
            protected TELEMENT_MODEL_SETTINGSDataTable(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) : 
                    base(info, context) {
                this.InitVars();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn ELEMENT_MODEL_SETTING_IDColumn {
                get {
                    return this.columnELEMENT_MODEL_SETTING_ID;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn NAMEColumn {
                get {
                    return this.columnNAME;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn PICTUREColumn {
                get {
                    return this.columnPICTURE;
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
            public global::System.Data.DataColumn ORDER_IDColumn {
                get {
                    return this.columnORDER_ID;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn DEVICE_TYPE_IDColumn {
                get {
                    return this.columnDEVICE_TYPE_ID;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn IS_SAME_MEASURESColumn {
                get {
                    return this.columnIS_SAME_MEASURES;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn IS_SAME_BANDSColumn {
                get {
                    return this.columnIS_SAME_BANDS;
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
            public TELEMENT_MODEL_SETTINGSRow this[int index] {
                get {
                    return ((TELEMENT_MODEL_SETTINGSRow)(this.Rows[index]));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void AddTELEMENT_MODEL_SETTINGSRow(TELEMENT_MODEL_SETTINGSRow row) {
                this.Rows.Add(row);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TELEMENT_MODEL_SETTINGSRow FindByELEMENT_MODEL_SETTING_ID(global::System.Guid ELEMENT_MODEL_SETTING_ID) {
                return ((TELEMENT_MODEL_SETTINGSRow)(this.Rows.Find(new object[] {
                            ELEMENT_MODEL_SETTING_ID})));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public virtual global::System.Collections.IEnumerator GetEnumerator() {
                return this.Rows.GetEnumerator();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public override global::System.Data.DataTable Clone() {
                TELEMENT_MODEL_SETTINGSDataTable cln = ((TELEMENT_MODEL_SETTINGSDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataTable CreateInstance() {
                return new TELEMENT_MODEL_SETTINGSDataTable();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal void InitVars() {
                this.columnELEMENT_MODEL_SETTING_ID = base.Columns["ELEMENT_MODEL_SETTING_ID"];
                this.columnNAME = base.Columns["NAME"];
                this.columnPICTURE = base.Columns["PICTURE"];
                this.columnMANUFACTURER = base.Columns["MANUFACTURER"];
                this.columnCOMMENT = base.Columns["COMMENT"];
                this.columnORDER_ID = base.Columns["ORDER_ID"];
                this.columnDEVICE_TYPE_ID = base.Columns["DEVICE_TYPE_ID"];
                this.columnIS_SAME_MEASURES = base.Columns["IS_SAME_MEASURES"];
                this.columnIS_SAME_BANDS = base.Columns["IS_SAME_BANDS"];
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            private void InitClass() {
                this.columnELEMENT_MODEL_SETTING_ID = new global::System.Data.DataColumn("ELEMENT_MODEL_SETTING_ID", typeof(global::System.Guid), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnELEMENT_MODEL_SETTING_ID);
                this.columnNAME = new global::System.Data.DataColumn("NAME", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnNAME);
                this.columnPICTURE = new global::System.Data.DataColumn("PICTURE", typeof(byte[]), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnPICTURE);
                this.columnMANUFACTURER = new global::System.Data.DataColumn("MANUFACTURER", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnMANUFACTURER);
                this.columnCOMMENT = new global::System.Data.DataColumn("COMMENT", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCOMMENT);
                this.columnORDER_ID = new global::System.Data.DataColumn("ORDER_ID", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnORDER_ID);
                this.columnDEVICE_TYPE_ID = new global::System.Data.DataColumn("DEVICE_TYPE_ID", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDEVICE_TYPE_ID);
                this.columnIS_SAME_MEASURES = new global::System.Data.DataColumn("IS_SAME_MEASURES", typeof(short), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIS_SAME_MEASURES);
                this.columnIS_SAME_BANDS = new global::System.Data.DataColumn("IS_SAME_BANDS", typeof(short), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIS_SAME_BANDS);
                this.Constraints.Add(new global::System.Data.UniqueConstraint("Constraint1", new global::System.Data.DataColumn[] {
                                this.columnELEMENT_MODEL_SETTING_ID}, true));
                this.columnELEMENT_MODEL_SETTING_ID.AllowDBNull = false;
                this.columnELEMENT_MODEL_SETTING_ID.Unique = true;
                this.columnNAME.AllowDBNull = false;
                this.columnMANUFACTURER.AllowDBNull = false;
                this.columnORDER_ID.AllowDBNull = false;
                this.columnDEVICE_TYPE_ID.AllowDBNull = false;
                this.columnIS_SAME_MEASURES.AllowDBNull = false;
                this.columnIS_SAME_BANDS.AllowDBNull = false;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TELEMENT_MODEL_SETTINGSRow NewTELEMENT_MODEL_SETTINGSRow() {
                return ((TELEMENT_MODEL_SETTINGSRow)(this.NewRow()));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new TELEMENT_MODEL_SETTINGSRow(builder);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Type GetRowType() {
                return typeof(TELEMENT_MODEL_SETTINGSRow);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.TELEMENT_MODEL_SETTINGSRowChanged != null)) {
                    this.TELEMENT_MODEL_SETTINGSRowChanged(this, new TELEMENT_MODEL_SETTINGSRowChangeEvent(((TELEMENT_MODEL_SETTINGSRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.TELEMENT_MODEL_SETTINGSRowChanging != null)) {
                    this.TELEMENT_MODEL_SETTINGSRowChanging(this, new TELEMENT_MODEL_SETTINGSRowChangeEvent(((TELEMENT_MODEL_SETTINGSRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.TELEMENT_MODEL_SETTINGSRowDeleted != null)) {
                    this.TELEMENT_MODEL_SETTINGSRowDeleted(this, new TELEMENT_MODEL_SETTINGSRowChangeEvent(((TELEMENT_MODEL_SETTINGSRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.TELEMENT_MODEL_SETTINGSRowDeleting != null)) {
                    this.TELEMENT_MODEL_SETTINGSRowDeleting(this, new TELEMENT_MODEL_SETTINGSRowChangeEvent(((TELEMENT_MODEL_SETTINGSRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void RemoveTELEMENT_MODEL_SETTINGSRow(TELEMENT_MODEL_SETTINGSRow row) {
                this.Rows.Remove(row);
            }
        }
        
        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        [global::System.Serializable()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public partial class TPOINT_EM_SETTINGS_LINKSDataTable : global::System.Data.DataTable, global::System.Collections.IEnumerable {
            
            private global::System.Data.DataColumn columnPOINT_SETTING_ID;
            
            private global::System.Data.DataColumn columnELEMENT_MODEL_SETTING_ID;
            
            public event TPOINT_EM_SETTINGS_LINKSRowChangeEventHandler TPOINT_EM_SETTINGS_LINKSRowChanging;
            
            public event TPOINT_EM_SETTINGS_LINKSRowChangeEventHandler TPOINT_EM_SETTINGS_LINKSRowChanged;
            
            public event TPOINT_EM_SETTINGS_LINKSRowChangeEventHandler TPOINT_EM_SETTINGS_LINKSRowDeleting;
            
            public event TPOINT_EM_SETTINGS_LINKSRowChangeEventHandler TPOINT_EM_SETTINGS_LINKSRowDeleted;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TPOINT_EM_SETTINGS_LINKSDataTable() {
                this.TableName = "TPOINT_EM_SETTINGS_LINKS";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal TPOINT_EM_SETTINGS_LINKSDataTable(global::System.Data.DataTable table) {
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
            protected TPOINT_EM_SETTINGS_LINKSDataTable(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) : 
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
            public global::System.Data.DataColumn ELEMENT_MODEL_SETTING_IDColumn {
                get {
                    return this.columnELEMENT_MODEL_SETTING_ID;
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
            public TPOINT_EM_SETTINGS_LINKSRow this[int index] {
                get {
                    return ((TPOINT_EM_SETTINGS_LINKSRow)(this.Rows[index]));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void AddTPOINT_EM_SETTINGS_LINKSRow(TPOINT_EM_SETTINGS_LINKSRow row) {
                this.Rows.Add(row);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public virtual global::System.Collections.IEnumerator GetEnumerator() {
                return this.Rows.GetEnumerator();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public override global::System.Data.DataTable Clone() {
                TPOINT_EM_SETTINGS_LINKSDataTable cln = ((TPOINT_EM_SETTINGS_LINKSDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataTable CreateInstance() {
                return new TPOINT_EM_SETTINGS_LINKSDataTable();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal void InitVars() {
                this.columnPOINT_SETTING_ID = base.Columns["POINT_SETTING_ID"];
                this.columnELEMENT_MODEL_SETTING_ID = base.Columns["ELEMENT_MODEL_SETTING_ID"];
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            private void InitClass() {
                this.columnPOINT_SETTING_ID = new global::System.Data.DataColumn("POINT_SETTING_ID", typeof(global::System.Guid), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnPOINT_SETTING_ID);
                this.columnELEMENT_MODEL_SETTING_ID = new global::System.Data.DataColumn("ELEMENT_MODEL_SETTING_ID", typeof(global::System.Guid), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnELEMENT_MODEL_SETTING_ID);
                this.columnPOINT_SETTING_ID.AllowDBNull = false;
                this.columnELEMENT_MODEL_SETTING_ID.AllowDBNull = false;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TPOINT_EM_SETTINGS_LINKSRow NewTPOINT_EM_SETTINGS_LINKSRow() {
                return ((TPOINT_EM_SETTINGS_LINKSRow)(this.NewRow()));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new TPOINT_EM_SETTINGS_LINKSRow(builder);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Type GetRowType() {
                return typeof(TPOINT_EM_SETTINGS_LINKSRow);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.TPOINT_EM_SETTINGS_LINKSRowChanged != null)) {
                    this.TPOINT_EM_SETTINGS_LINKSRowChanged(this, new TPOINT_EM_SETTINGS_LINKSRowChangeEvent(((TPOINT_EM_SETTINGS_LINKSRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.TPOINT_EM_SETTINGS_LINKSRowChanging != null)) {
                    this.TPOINT_EM_SETTINGS_LINKSRowChanging(this, new TPOINT_EM_SETTINGS_LINKSRowChangeEvent(((TPOINT_EM_SETTINGS_LINKSRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.TPOINT_EM_SETTINGS_LINKSRowDeleted != null)) {
                    this.TPOINT_EM_SETTINGS_LINKSRowDeleted(this, new TPOINT_EM_SETTINGS_LINKSRowChangeEvent(((TPOINT_EM_SETTINGS_LINKSRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.TPOINT_EM_SETTINGS_LINKSRowDeleting != null)) {
                    this.TPOINT_EM_SETTINGS_LINKSRowDeleting(this, new TPOINT_EM_SETTINGS_LINKSRowChangeEvent(((TPOINT_EM_SETTINGS_LINKSRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void RemoveTPOINT_EM_SETTINGS_LINKSRow(TPOINT_EM_SETTINGS_LINKSRow row) {
                this.Rows.Remove(row);
            }
        }
        
        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        [global::System.Serializable()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public partial class TPOINT_SETTINGSDataTable : global::System.Data.DataTable, global::System.Collections.IEnumerable {
            
            private global::System.Data.DataColumn columnPOINT_SETTING_ID;
            
            private global::System.Data.DataColumn columnNAME;
            
            private global::System.Data.DataColumn columnSUFFIX;
            
            private global::System.Data.DataColumn columnCOMMENT;
            
            private global::System.Data.DataColumn columnORDER_ID;
            
            public event TPOINT_SETTINGSRowChangeEventHandler TPOINT_SETTINGSRowChanging;
            
            public event TPOINT_SETTINGSRowChangeEventHandler TPOINT_SETTINGSRowChanged;
            
            public event TPOINT_SETTINGSRowChangeEventHandler TPOINT_SETTINGSRowDeleting;
            
            public event TPOINT_SETTINGSRowChangeEventHandler TPOINT_SETTINGSRowDeleted;
            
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
            public global::System.Data.DataColumn NAMEColumn {
                get {
                    return this.columnNAME;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn SUFFIXColumn {
                get {
                    return this.columnSUFFIX;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn COMMENTColumn {
                get {
                    return this.columnCOMMENT;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn ORDER_IDColumn {
                get {
                    return this.columnORDER_ID;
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
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void AddTPOINT_SETTINGSRow(TPOINT_SETTINGSRow row) {
                this.Rows.Add(row);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TPOINT_SETTINGSRow FindByPOINT_SETTING_ID(global::System.Guid POINT_SETTING_ID) {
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
                this.columnNAME = base.Columns["NAME"];
                this.columnSUFFIX = base.Columns["SUFFIX"];
                this.columnCOMMENT = base.Columns["COMMENT"];
                this.columnORDER_ID = base.Columns["ORDER_ID"];
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            private void InitClass() {
                this.columnPOINT_SETTING_ID = new global::System.Data.DataColumn("POINT_SETTING_ID", typeof(global::System.Guid), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnPOINT_SETTING_ID);
                this.columnNAME = new global::System.Data.DataColumn("NAME", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnNAME);
                this.columnSUFFIX = new global::System.Data.DataColumn("SUFFIX", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSUFFIX);
                this.columnCOMMENT = new global::System.Data.DataColumn("COMMENT", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCOMMENT);
                this.columnORDER_ID = new global::System.Data.DataColumn("ORDER_ID", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnORDER_ID);
                this.Constraints.Add(new global::System.Data.UniqueConstraint("Constraint1", new global::System.Data.DataColumn[] {
                                this.columnPOINT_SETTING_ID}, true));
                this.columnPOINT_SETTING_ID.AllowDBNull = false;
                this.columnPOINT_SETTING_ID.Unique = true;
                this.columnNAME.AllowDBNull = false;
                this.columnSUFFIX.AllowDBNull = false;
                this.columnORDER_ID.AllowDBNull = false;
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
        [global::System.Serializable()]
        [global::System.Xml.Serialization.XmlSchemaProviderAttribute("GetTypedTableSchema")]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public partial class TCHANNEL_SETTINGSDataTable : global::System.Data.DataTable, global::System.Collections.IEnumerable {
            
            private global::System.Data.DataColumn columnCHANNEL_SETTING_ID;
            
            private global::System.Data.DataColumn columnNAME;
            
            private global::System.Data.DataColumn columnDIRECTION_TYPE_ID;
            
            private global::System.Data.DataColumn columnSYNCRO_GROUP_ID;
            
            private global::System.Data.DataColumn columnCHANNEL_NUMBER;
            
            private global::System.Data.DataColumn columnPOINT_SETTING_ID;
            
            public event TCHANNEL_SETTINGSRowChangeEventHandler TCHANNEL_SETTINGSRowChanging;
            
            public event TCHANNEL_SETTINGSRowChangeEventHandler TCHANNEL_SETTINGSRowChanged;
            
            public event TCHANNEL_SETTINGSRowChangeEventHandler TCHANNEL_SETTINGSRowDeleting;
            
            public event TCHANNEL_SETTINGSRowChangeEventHandler TCHANNEL_SETTINGSRowDeleted;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TCHANNEL_SETTINGSDataTable() {
                this.TableName = "TCHANNEL_SETTINGS";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal TCHANNEL_SETTINGSDataTable(global::System.Data.DataTable table) {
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
            protected TCHANNEL_SETTINGSDataTable(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) : 
                    base(info, context) {
                this.InitVars();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn CHANNEL_SETTING_IDColumn {
                get {
                    return this.columnCHANNEL_SETTING_ID;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn NAMEColumn {
                get {
                    return this.columnNAME;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn DIRECTION_TYPE_IDColumn {
                get {
                    return this.columnDIRECTION_TYPE_ID;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn SYNCRO_GROUP_IDColumn {
                get {
                    return this.columnSYNCRO_GROUP_ID;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn CHANNEL_NUMBERColumn {
                get {
                    return this.columnCHANNEL_NUMBER;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn POINT_SETTING_IDColumn {
                get {
                    return this.columnPOINT_SETTING_ID;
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
            public TCHANNEL_SETTINGSRow this[int index] {
                get {
                    return ((TCHANNEL_SETTINGSRow)(this.Rows[index]));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void AddTCHANNEL_SETTINGSRow(TCHANNEL_SETTINGSRow row) {
                this.Rows.Add(row);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public virtual global::System.Collections.IEnumerator GetEnumerator() {
                return this.Rows.GetEnumerator();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public override global::System.Data.DataTable Clone() {
                TCHANNEL_SETTINGSDataTable cln = ((TCHANNEL_SETTINGSDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataTable CreateInstance() {
                return new TCHANNEL_SETTINGSDataTable();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal void InitVars() {
                this.columnCHANNEL_SETTING_ID = base.Columns["CHANNEL_SETTING_ID"];
                this.columnNAME = base.Columns["NAME"];
                this.columnDIRECTION_TYPE_ID = base.Columns["DIRECTION_TYPE_ID"];
                this.columnSYNCRO_GROUP_ID = base.Columns["SYNCRO_GROUP_ID"];
                this.columnCHANNEL_NUMBER = base.Columns["CHANNEL_NUMBER"];
                this.columnPOINT_SETTING_ID = base.Columns["POINT_SETTING_ID"];
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            private void InitClass() {
                this.columnCHANNEL_SETTING_ID = new global::System.Data.DataColumn("CHANNEL_SETTING_ID", typeof(global::System.Guid), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCHANNEL_SETTING_ID);
                this.columnNAME = new global::System.Data.DataColumn("NAME", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnNAME);
                this.columnDIRECTION_TYPE_ID = new global::System.Data.DataColumn("DIRECTION_TYPE_ID", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDIRECTION_TYPE_ID);
                this.columnSYNCRO_GROUP_ID = new global::System.Data.DataColumn("SYNCRO_GROUP_ID", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSYNCRO_GROUP_ID);
                this.columnCHANNEL_NUMBER = new global::System.Data.DataColumn("CHANNEL_NUMBER", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCHANNEL_NUMBER);
                this.columnPOINT_SETTING_ID = new global::System.Data.DataColumn("POINT_SETTING_ID", typeof(global::System.Guid), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnPOINT_SETTING_ID);
                this.Constraints.Add(new global::System.Data.UniqueConstraint("Constraint1", new global::System.Data.DataColumn[] {
                                this.columnCHANNEL_SETTING_ID}, true));
                this.columnCHANNEL_SETTING_ID.AllowDBNull = false;
                this.columnCHANNEL_SETTING_ID.Unique = true;
                this.columnNAME.AllowDBNull = false;
                this.columnDIRECTION_TYPE_ID.AllowDBNull = false;
                this.columnSYNCRO_GROUP_ID.AllowDBNull = false;
                this.columnCHANNEL_NUMBER.AllowDBNull = false;
                this.columnPOINT_SETTING_ID.AllowDBNull = false;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TCHANNEL_SETTINGSRow NewTCHANNEL_SETTINGSRow() {
                return ((TCHANNEL_SETTINGSRow)(this.NewRow()));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new TCHANNEL_SETTINGSRow(builder);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Type GetRowType() {
                return typeof(TCHANNEL_SETTINGSRow);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.TCHANNEL_SETTINGSRowChanged != null)) {
                    this.TCHANNEL_SETTINGSRowChanged(this, new TCHANNEL_SETTINGSRowChangeEvent(((TCHANNEL_SETTINGSRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.TCHANNEL_SETTINGSRowChanging != null)) {
                    this.TCHANNEL_SETTINGSRowChanging(this, new TCHANNEL_SETTINGSRowChangeEvent(((TCHANNEL_SETTINGSRow)(e.Row)), e.Action));
                }
            }
        }
        
        public partial class TSPECTRUM_SETTINGSDataTable : global::System.Data.DataTable, global::System.Collections.IEnumerable {
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal void InitVars() {
                this.columnSPECTRUM_SETTING_ID = base.Columns["SPECTRUM_SETTING_ID"];
                this.columnWAVE_SETTING_ID = base.Columns["WAVE_SETTING_ID"];
                this.columnSPECTRUM_TYPE_ID = base.Columns["SPECTRUM_TYPE_ID"];
                this.columnSPECTRUM_HIGH_FREQUENCY = base.Columns["SPECTRUM_HIGH_FREQUENCY"];
                this.columnSPECTRUM_LOW_FREQUENCY = base.Columns["SPECTRUM_LOW_FREQUENCY"];
                this.columnLINES = base.Columns["LINES"];
                this.columnWINDOW_TYPE_ID = base.Columns["WINDOW_TYPE_ID"];
                this.columnOVERLAP_VALUE = base.Columns["OVERLAP_VALUE"];
                this.columnSPECTRUM_AVERAGE_TYPE_ID = base.Columns["SPECTRUM_AVERAGE_TYPE_ID"];
                this.columnSPECTRUM_AVERAGE_SYNC_TYPE_ID = base.Columns["SPECTRUM_AVERAGE_SYNC_TYPE_ID"];
                this.columnSPECTRUM_AVERAGE_ATTENUATION = base.Columns["SPECTRUM_AVERAGE_ATTENUATION"];
                this.columnSPECTRUM_AVERAGE_NUMBER = base.Columns["SPECTRUM_AVERAGE_NUMBER"];
                this.columnCOMMENT = base.Columns["COMMENT"];
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            private void InitClass() {
                this.columnSPECTRUM_SETTING_ID = new global::System.Data.DataColumn("SPECTRUM_SETTING_ID", typeof(global::System.Guid), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSPECTRUM_SETTING_ID);
                this.columnWAVE_SETTING_ID = new global::System.Data.DataColumn("WAVE_SETTING_ID", typeof(global::System.Guid), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnWAVE_SETTING_ID);
                this.columnSPECTRUM_TYPE_ID = new global::System.Data.DataColumn("SPECTRUM_TYPE_ID", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSPECTRUM_TYPE_ID);
                this.columnSPECTRUM_HIGH_FREQUENCY = new global::System.Data.DataColumn("SPECTRUM_HIGH_FREQUENCY", typeof(float), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSPECTRUM_HIGH_FREQUENCY);
                this.columnSPECTRUM_LOW_FREQUENCY = new global::System.Data.DataColumn("SPECTRUM_LOW_FREQUENCY", typeof(float), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSPECTRUM_LOW_FREQUENCY);
                this.columnLINES = new global::System.Data.DataColumn("LINES", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnLINES);
                this.columnWINDOW_TYPE_ID = new global::System.Data.DataColumn("WINDOW_TYPE_ID", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnWINDOW_TYPE_ID);
                this.columnOVERLAP_VALUE = new global::System.Data.DataColumn("OVERLAP_VALUE", typeof(float), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnOVERLAP_VALUE);
                this.columnSPECTRUM_AVERAGE_TYPE_ID = new global::System.Data.DataColumn("SPECTRUM_AVERAGE_TYPE_ID", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSPECTRUM_AVERAGE_TYPE_ID);
                this.columnSPECTRUM_AVERAGE_SYNC_TYPE_ID = new global::System.Data.DataColumn("SPECTRUM_AVERAGE_SYNC_TYPE_ID", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSPECTRUM_AVERAGE_SYNC_TYPE_ID);
                this.columnSPECTRUM_AVERAGE_ATTENUATION = new global::System.Data.DataColumn("SPECTRUM_AVERAGE_ATTENUATION", typeof(float), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSPECTRUM_AVERAGE_ATTENUATION);
                this.columnSPECTRUM_AVERAGE_NUMBER = new global::System.Data.DataColumn("SPECTRUM_AVERAGE_NUMBER", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSPECTRUM_AVERAGE_NUMBER);
                this.columnCOMMENT = new global::System.Data.DataColumn("COMMENT", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCOMMENT);
                this.Constraints.Add(new global::System.Data.UniqueConstraint("Constraint1", new global::System.Data.DataColumn[] {
                                this.columnSPECTRUM_SETTING_ID}, true));
                this.columnSPECTRUM_SETTING_ID.AllowDBNull = false;
                this.columnSPECTRUM_SETTING_ID.Unique = true;
                this.columnWAVE_SETTING_ID.AllowDBNull = false;
                this.columnSPECTRUM_TYPE_ID.AllowDBNull = false;
                this.columnSPECTRUM_HIGH_FREQUENCY.AllowDBNull = false;
                this.columnSPECTRUM_LOW_FREQUENCY.AllowDBNull = false;
                this.columnLINES.AllowDBNull = false;
                this.columnWINDOW_TYPE_ID.AllowDBNull = false;
                this.columnOVERLAP_VALUE.AllowDBNull = false;
                this.columnSPECTRUM_AVERAGE_TYPE_ID.AllowDBNull = false;
                this.columnSPECTRUM_AVERAGE_SYNC_TYPE_ID.AllowDBNull = false;
                this.columnSPECTRUM_AVERAGE_ATTENUATION.AllowDBNull = false;
                this.columnSPECTRUM_AVERAGE_NUMBER.AllowDBNull = false;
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
        [global::System.Serializable()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public partial class TWAVE_SETTINGSDataTable : global::System.Data.DataTable, global::System.Collections.IEnumerable {
            
            private global::System.Data.DataColumn columnWAVE_SETTING_ID;
            
            private global::System.Data.DataColumn columnPARAMETER_SETTING_ID;
            
            private global::System.Data.DataColumn columnIS_SYNCRO;
            
            private global::System.Data.DataColumn columnWAVE_HIGH_FREQUENCY;
            
            private global::System.Data.DataColumn columnWAVE_LOW_FREQUENCY;
            
            private global::System.Data.DataColumn columnSAMPLES;
            
            private global::System.Data.DataColumn columnWAVE_AVERAGE_TYPE_ID;
            
            private global::System.Data.DataColumn columnWAVE_AVERAGE_SYNC_TYPE_ID;
            
            private global::System.Data.DataColumn columnWAVE_AVERAGE_NUMBER;
            
            private global::System.Data.DataColumn columnWAVE_AVERAGE_ATTENUATION;
            
            public event TWAVE_SETTINGSRowChangeEventHandler TWAVE_SETTINGSRowChanging;
            
            public event TWAVE_SETTINGSRowChangeEventHandler TWAVE_SETTINGSRowChanged;
            
            public event TWAVE_SETTINGSRowChangeEventHandler TWAVE_SETTINGSRowDeleting;
            
            public event TWAVE_SETTINGSRowChangeEventHandler TWAVE_SETTINGSRowDeleted;
            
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
            public global::System.Data.DataColumn PARAMETER_SETTING_IDColumn {
                get {
                    return this.columnPARAMETER_SETTING_ID;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn IS_SYNCROColumn {
                get {
                    return this.columnIS_SYNCRO;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn WAVE_HIGH_FREQUENCYColumn {
                get {
                    return this.columnWAVE_HIGH_FREQUENCY;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn WAVE_LOW_FREQUENCYColumn {
                get {
                    return this.columnWAVE_LOW_FREQUENCY;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn SAMPLESColumn {
                get {
                    return this.columnSAMPLES;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn WAVE_AVERAGE_TYPE_IDColumn {
                get {
                    return this.columnWAVE_AVERAGE_TYPE_ID;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn WAVE_AVERAGE_SYNC_TYPE_IDColumn {
                get {
                    return this.columnWAVE_AVERAGE_SYNC_TYPE_ID;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn WAVE_AVERAGE_NUMBERColumn {
                get {
                    return this.columnWAVE_AVERAGE_NUMBER;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn WAVE_AVERAGE_ATTENUATIONColumn {
                get {
                    return this.columnWAVE_AVERAGE_ATTENUATION;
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
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void AddTWAVE_SETTINGSRow(TWAVE_SETTINGSRow row) {
                this.Rows.Add(row);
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
                this.columnPARAMETER_SETTING_ID = base.Columns["PARAMETER_SETTING_ID"];
                this.columnIS_SYNCRO = base.Columns["IS_SYNCRO"];
                this.columnWAVE_HIGH_FREQUENCY = base.Columns["WAVE_HIGH_FREQUENCY"];
                this.columnWAVE_LOW_FREQUENCY = base.Columns["WAVE_LOW_FREQUENCY"];
                this.columnSAMPLES = base.Columns["SAMPLES"];
                this.columnWAVE_AVERAGE_TYPE_ID = base.Columns["WAVE_AVERAGE_TYPE_ID"];
                this.columnWAVE_AVERAGE_SYNC_TYPE_ID = base.Columns["WAVE_AVERAGE_SYNC_TYPE_ID"];
                this.columnWAVE_AVERAGE_NUMBER = base.Columns["WAVE_AVERAGE_NUMBER"];
                this.columnWAVE_AVERAGE_ATTENUATION = base.Columns["WAVE_AVERAGE_ATTENUATION"];
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            private void InitClass() {
                this.columnWAVE_SETTING_ID = new global::System.Data.DataColumn("WAVE_SETTING_ID", typeof(global::System.Guid), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnWAVE_SETTING_ID);
                this.columnPARAMETER_SETTING_ID = new global::System.Data.DataColumn("PARAMETER_SETTING_ID", typeof(global::System.Guid), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnPARAMETER_SETTING_ID);
                this.columnIS_SYNCRO = new global::System.Data.DataColumn("IS_SYNCRO", typeof(short), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIS_SYNCRO);
                this.columnWAVE_HIGH_FREQUENCY = new global::System.Data.DataColumn("WAVE_HIGH_FREQUENCY", typeof(float), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnWAVE_HIGH_FREQUENCY);
                this.columnWAVE_LOW_FREQUENCY = new global::System.Data.DataColumn("WAVE_LOW_FREQUENCY", typeof(float), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnWAVE_LOW_FREQUENCY);
                this.columnSAMPLES = new global::System.Data.DataColumn("SAMPLES", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSAMPLES);
                this.columnWAVE_AVERAGE_TYPE_ID = new global::System.Data.DataColumn("WAVE_AVERAGE_TYPE_ID", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnWAVE_AVERAGE_TYPE_ID);
                this.columnWAVE_AVERAGE_SYNC_TYPE_ID = new global::System.Data.DataColumn("WAVE_AVERAGE_SYNC_TYPE_ID", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnWAVE_AVERAGE_SYNC_TYPE_ID);
                this.columnWAVE_AVERAGE_NUMBER = new global::System.Data.DataColumn("WAVE_AVERAGE_NUMBER", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnWAVE_AVERAGE_NUMBER);
                this.columnWAVE_AVERAGE_ATTENUATION = new global::System.Data.DataColumn("WAVE_AVERAGE_ATTENUATION", typeof(float), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnWAVE_AVERAGE_ATTENUATION);
                this.Constraints.Add(new global::System.Data.UniqueConstraint("Constraint1", new global::System.Data.DataColumn[] {
                                this.columnWAVE_SETTING_ID}, true));
                this.columnWAVE_SETTING_ID.AllowDBNull = false;
                this.columnWAVE_SETTING_ID.Unique = true;
                this.columnPARAMETER_SETTING_ID.AllowDBNull = false;
                this.columnIS_SYNCRO.AllowDBNull = false;
                this.columnWAVE_HIGH_FREQUENCY.AllowDBNull = false;
                this.columnWAVE_LOW_FREQUENCY.AllowDBNull = false;
                this.columnSAMPLES.AllowDBNull = false;
                this.columnWAVE_AVERAGE_TYPE_ID.AllowDBNull = false;
                this.columnWAVE_AVERAGE_SYNC_TYPE_ID.AllowDBNull = false;
                this.columnWAVE_AVERAGE_NUMBER.AllowDBNull = false;
                this.columnWAVE_AVERAGE_ATTENUATION.AllowDBNull = false;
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
        [global::System.Serializable()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public partial class TPARAMETER_SETTINGSDataTable : global::System.Data.DataTable, global::System.Collections.IEnumerable {
            
            private global::System.Data.DataColumn columnPARAMETER_SETTING_ID;
            
            private global::System.Data.DataColumn columnVALUE_TYPE_ID;
            
            private global::System.Data.DataColumn columnUNIT_TYPE_ID;
            
            private global::System.Data.DataColumn columnNAME;
            
            private global::System.Data.DataColumn columnCOMMENT;
            
            private global::System.Data.DataColumn columnORDER_ID;
            
            private global::System.Data.DataColumn columnDATA_TYPE_ID;
            
            private global::System.Data.DataColumn columnDATA_SIZE_ID;
            
            private global::System.Data.DataColumn columnSIGNAL_TYPE_ID;
            
            private global::System.Data.DataColumn columnIS_CALCULATED;
            
            public event TPARAMETER_SETTINGSRowChangeEventHandler TPARAMETER_SETTINGSRowChanging;
            
            public event TPARAMETER_SETTINGSRowChangeEventHandler TPARAMETER_SETTINGSRowChanged;
            
            public event TPARAMETER_SETTINGSRowChangeEventHandler TPARAMETER_SETTINGSRowDeleting;
            
            public event TPARAMETER_SETTINGSRowChangeEventHandler TPARAMETER_SETTINGSRowDeleted;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TPARAMETER_SETTINGSDataTable() {
                this.TableName = "TPARAMETER_SETTINGS";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal TPARAMETER_SETTINGSDataTable(global::System.Data.DataTable table) {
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
            protected TPARAMETER_SETTINGSDataTable(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) : 
                    base(info, context) {
                this.InitVars();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn PARAMETER_SETTING_IDColumn {
                get {
                    return this.columnPARAMETER_SETTING_ID;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn VALUE_TYPE_IDColumn {
                get {
                    return this.columnVALUE_TYPE_ID;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn UNIT_TYPE_IDColumn {
                get {
                    return this.columnUNIT_TYPE_ID;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn NAMEColumn {
                get {
                    return this.columnNAME;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn COMMENTColumn {
                get {
                    return this.columnCOMMENT;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn ORDER_IDColumn {
                get {
                    return this.columnORDER_ID;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn DATA_TYPE_IDColumn {
                get {
                    return this.columnDATA_TYPE_ID;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn DATA_SIZE_IDColumn {
                get {
                    return this.columnDATA_SIZE_ID;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn SIGNAL_TYPE_IDColumn {
                get {
                    return this.columnSIGNAL_TYPE_ID;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn IS_CALCULATEDColumn {
                get {
                    return this.columnIS_CALCULATED;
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
            public TPARAMETER_SETTINGSRow this[int index] {
                get {
                    return ((TPARAMETER_SETTINGSRow)(this.Rows[index]));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void AddTPARAMETER_SETTINGSRow(TPARAMETER_SETTINGSRow row) {
                this.Rows.Add(row);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public virtual global::System.Collections.IEnumerator GetEnumerator() {
                return this.Rows.GetEnumerator();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public override global::System.Data.DataTable Clone() {
                TPARAMETER_SETTINGSDataTable cln = ((TPARAMETER_SETTINGSDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataTable CreateInstance() {
                return new TPARAMETER_SETTINGSDataTable();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal void InitVars() {
                this.columnPARAMETER_SETTING_ID = base.Columns["PARAMETER_SETTING_ID"];
                this.columnVALUE_TYPE_ID = base.Columns["VALUE_TYPE_ID"];
                this.columnUNIT_TYPE_ID = base.Columns["UNIT_TYPE_ID"];
                this.columnNAME = base.Columns["NAME"];
                this.columnCOMMENT = base.Columns["COMMENT"];
                this.columnORDER_ID = base.Columns["ORDER_ID"];
                this.columnDATA_TYPE_ID = base.Columns["DATA_TYPE_ID"];
                this.columnDATA_SIZE_ID = base.Columns["DATA_SIZE_ID"];
                this.columnSIGNAL_TYPE_ID = base.Columns["SIGNAL_TYPE_ID"];
                this.columnIS_CALCULATED = base.Columns["IS_CALCULATED"];
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            private void InitClass() {
                this.columnPARAMETER_SETTING_ID = new global::System.Data.DataColumn("PARAMETER_SETTING_ID", typeof(global::System.Guid), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnPARAMETER_SETTING_ID);
                this.columnVALUE_TYPE_ID = new global::System.Data.DataColumn("VALUE_TYPE_ID", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnVALUE_TYPE_ID);
                this.columnUNIT_TYPE_ID = new global::System.Data.DataColumn("UNIT_TYPE_ID", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnUNIT_TYPE_ID);
                this.columnNAME = new global::System.Data.DataColumn("NAME", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnNAME);
                this.columnCOMMENT = new global::System.Data.DataColumn("COMMENT", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCOMMENT);
                this.columnORDER_ID = new global::System.Data.DataColumn("ORDER_ID", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnORDER_ID);
                this.columnDATA_TYPE_ID = new global::System.Data.DataColumn("DATA_TYPE_ID", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDATA_TYPE_ID);
                this.columnDATA_SIZE_ID = new global::System.Data.DataColumn("DATA_SIZE_ID", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDATA_SIZE_ID);
                this.columnSIGNAL_TYPE_ID = new global::System.Data.DataColumn("SIGNAL_TYPE_ID", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSIGNAL_TYPE_ID);
                this.columnIS_CALCULATED = new global::System.Data.DataColumn("IS_CALCULATED", typeof(short), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIS_CALCULATED);
                this.Constraints.Add(new global::System.Data.UniqueConstraint("Constraint1", new global::System.Data.DataColumn[] {
                                this.columnPARAMETER_SETTING_ID}, true));
                this.columnPARAMETER_SETTING_ID.AllowDBNull = false;
                this.columnPARAMETER_SETTING_ID.Unique = true;
                this.columnVALUE_TYPE_ID.AllowDBNull = false;
                this.columnUNIT_TYPE_ID.AllowDBNull = false;
                this.columnNAME.AllowDBNull = false;
                this.columnORDER_ID.AllowDBNull = false;
                this.columnDATA_TYPE_ID.AllowDBNull = false;
                this.columnDATA_SIZE_ID.AllowDBNull = false;
                this.columnSIGNAL_TYPE_ID.AllowDBNull = false;
                this.columnIS_CALCULATED.AllowDBNull = false;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TPARAMETER_SETTINGSRow NewTPARAMETER_SETTINGSRow() {
                return ((TPARAMETER_SETTINGSRow)(this.NewRow()));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new TPARAMETER_SETTINGSRow(builder);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Type GetRowType() {
                return typeof(TPARAMETER_SETTINGSRow);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.TPARAMETER_SETTINGSRowChanged != null)) {
                    this.TPARAMETER_SETTINGSRowChanged(this, new TPARAMETER_SETTINGSRowChangeEvent(((TPARAMETER_SETTINGSRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.TPARAMETER_SETTINGSRowChanging != null)) {
                    this.TPARAMETER_SETTINGSRowChanging(this, new TPARAMETER_SETTINGSRowChangeEvent(((TPARAMETER_SETTINGSRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.TPARAMETER_SETTINGSRowDeleted != null)) {
                    this.TPARAMETER_SETTINGSRowDeleted(this, new TPARAMETER_SETTINGSRowChangeEvent(((TPARAMETER_SETTINGSRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.TPARAMETER_SETTINGSRowDeleting != null)) {
                    this.TPARAMETER_SETTINGSRowDeleting(this, new TPARAMETER_SETTINGSRowChangeEvent(((TPARAMETER_SETTINGSRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void RemoveTPARAMETER_SETTINGSRow(TPARAMETER_SETTINGSRow row) {
                this.Rows.Remove(row);
            }
        }
        
        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        [global::System.Serializable()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public partial class TPARAMS_IN_EM_LINKSDataTable : global::System.Data.DataTable, global::System.Collections.IEnumerable {
            
            private global::System.Data.DataColumn columnELEMENT_MODEL_SETTING_ID;
            
            private global::System.Data.DataColumn columnSRC_PARAMETER_SETTING_ID;
            
            private global::System.Data.DataColumn columnDST_PARAMETER_SETTING_ID;
            
            public event TPARAMS_IN_EM_LINKSRowChangeEventHandler TPARAMS_IN_EM_LINKSRowChanging;
            
            public event TPARAMS_IN_EM_LINKSRowChangeEventHandler TPARAMS_IN_EM_LINKSRowChanged;
            
            public event TPARAMS_IN_EM_LINKSRowChangeEventHandler TPARAMS_IN_EM_LINKSRowDeleting;
            
            public event TPARAMS_IN_EM_LINKSRowChangeEventHandler TPARAMS_IN_EM_LINKSRowDeleted;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TPARAMS_IN_EM_LINKSDataTable() {
                this.TableName = "TPARAMS_IN_EM_LINKS";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal TPARAMS_IN_EM_LINKSDataTable(global::System.Data.DataTable table) {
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
            protected TPARAMS_IN_EM_LINKSDataTable(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) : 
                    base(info, context) {
                this.InitVars();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn ELEMENT_MODEL_SETTING_IDColumn {
                get {
                    return this.columnELEMENT_MODEL_SETTING_ID;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn SRC_PARAMETER_SETTING_IDColumn {
                get {
                    return this.columnSRC_PARAMETER_SETTING_ID;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn DST_PARAMETER_SETTING_IDColumn {
                get {
                    return this.columnDST_PARAMETER_SETTING_ID;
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
            public TPARAMS_IN_EM_LINKSRow this[int index] {
                get {
                    return ((TPARAMS_IN_EM_LINKSRow)(this.Rows[index]));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void AddTPARAMS_IN_EM_LINKSRow(TPARAMS_IN_EM_LINKSRow row) {
                this.Rows.Add(row);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public virtual global::System.Collections.IEnumerator GetEnumerator() {
                return this.Rows.GetEnumerator();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public override global::System.Data.DataTable Clone() {
                TPARAMS_IN_EM_LINKSDataTable cln = ((TPARAMS_IN_EM_LINKSDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataTable CreateInstance() {
                return new TPARAMS_IN_EM_LINKSDataTable();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal void InitVars() {
                this.columnELEMENT_MODEL_SETTING_ID = base.Columns["ELEMENT_MODEL_SETTING_ID"];
                this.columnSRC_PARAMETER_SETTING_ID = base.Columns["SRC_PARAMETER_SETTING_ID"];
                this.columnDST_PARAMETER_SETTING_ID = base.Columns["DST_PARAMETER_SETTING_ID"];
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            private void InitClass() {
                this.columnELEMENT_MODEL_SETTING_ID = new global::System.Data.DataColumn("ELEMENT_MODEL_SETTING_ID", typeof(global::System.Guid), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnELEMENT_MODEL_SETTING_ID);
                this.columnSRC_PARAMETER_SETTING_ID = new global::System.Data.DataColumn("SRC_PARAMETER_SETTING_ID", typeof(global::System.Guid), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSRC_PARAMETER_SETTING_ID);
                this.columnDST_PARAMETER_SETTING_ID = new global::System.Data.DataColumn("DST_PARAMETER_SETTING_ID", typeof(global::System.Guid), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDST_PARAMETER_SETTING_ID);
                this.columnELEMENT_MODEL_SETTING_ID.AllowDBNull = false;
                this.columnSRC_PARAMETER_SETTING_ID.AllowDBNull = false;
                this.columnDST_PARAMETER_SETTING_ID.AllowDBNull = false;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TPARAMS_IN_EM_LINKSRow NewTPARAMS_IN_EM_LINKSRow() {
                return ((TPARAMS_IN_EM_LINKSRow)(this.NewRow()));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new TPARAMS_IN_EM_LINKSRow(builder);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Type GetRowType() {
                return typeof(TPARAMS_IN_EM_LINKSRow);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.TPARAMS_IN_EM_LINKSRowChanged != null)) {
                    this.TPARAMS_IN_EM_LINKSRowChanged(this, new TPARAMS_IN_EM_LINKSRowChangeEvent(((TPARAMS_IN_EM_LINKSRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.TPARAMS_IN_EM_LINKSRowChanging != null)) {
                    this.TPARAMS_IN_EM_LINKSRowChanging(this, new TPARAMS_IN_EM_LINKSRowChangeEvent(((TPARAMS_IN_EM_LINKSRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.TPARAMS_IN_EM_LINKSRowDeleted != null)) {
                    this.TPARAMS_IN_EM_LINKSRowDeleted(this, new TPARAMS_IN_EM_LINKSRowChangeEvent(((TPARAMS_IN_EM_LINKSRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.TPARAMS_IN_EM_LINKSRowDeleting != null)) {
                    this.TPARAMS_IN_EM_LINKSRowDeleting(this, new TPARAMS_IN_EM_LINKSRowChangeEvent(((TPARAMS_IN_EM_LINKSRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void RemoveTPARAMS_IN_EM_LINKSRow(TPARAMS_IN_EM_LINKSRow row) {
                this.Rows.Remove(row);
            }
        }
        
        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        [global::System.Serializable()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public partial class TROTATION_SETTINGSDataTable : global::System.Data.DataTable, global::System.Collections.IEnumerable {
            
            private global::System.Data.DataColumn columnROTATION_SETTING_ID;
            
            private global::System.Data.DataColumn columnELEMENT_MODEL_SETTING_ID;
            
            private global::System.Data.DataColumn columnCOMMENT;
            
            private global::System.Data.DataColumn columnROTATION_NUMBER;
            
            public event TROTATION_SETTINGSRowChangeEventHandler TROTATION_SETTINGSRowChanging;
            
            public event TROTATION_SETTINGSRowChangeEventHandler TROTATION_SETTINGSRowChanged;
            
            public event TROTATION_SETTINGSRowChangeEventHandler TROTATION_SETTINGSRowDeleting;
            
            public event TROTATION_SETTINGSRowChangeEventHandler TROTATION_SETTINGSRowDeleted;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TROTATION_SETTINGSDataTable() {
                this.TableName = "TROTATION_SETTINGS";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal TROTATION_SETTINGSDataTable(global::System.Data.DataTable table) {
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
            protected TROTATION_SETTINGSDataTable(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) : 
                    base(info, context) {
                this.InitVars();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn ROTATION_SETTING_IDColumn {
                get {
                    return this.columnROTATION_SETTING_ID;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn ELEMENT_MODEL_SETTING_IDColumn {
                get {
                    return this.columnELEMENT_MODEL_SETTING_ID;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn COMMENTColumn {
                get {
                    return this.columnCOMMENT;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn ROTATION_NUMBERColumn {
                get {
                    return this.columnROTATION_NUMBER;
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
            public TROTATION_SETTINGSRow this[int index] {
                get {
                    return ((TROTATION_SETTINGSRow)(this.Rows[index]));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void AddTROTATION_SETTINGSRow(TROTATION_SETTINGSRow row) {
                this.Rows.Add(row);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public virtual global::System.Collections.IEnumerator GetEnumerator() {
                return this.Rows.GetEnumerator();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public override global::System.Data.DataTable Clone() {
                TROTATION_SETTINGSDataTable cln = ((TROTATION_SETTINGSDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataTable CreateInstance() {
                return new TROTATION_SETTINGSDataTable();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal void InitVars() {
                this.columnROTATION_SETTING_ID = base.Columns["ROTATION_SETTING_ID"];
                this.columnELEMENT_MODEL_SETTING_ID = base.Columns["ELEMENT_MODEL_SETTING_ID"];
                this.columnCOMMENT = base.Columns["COMMENT"];
                this.columnROTATION_NUMBER = base.Columns["ROTATION_NUMBER"];
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            private void InitClass() {
                this.columnROTATION_SETTING_ID = new global::System.Data.DataColumn("ROTATION_SETTING_ID", typeof(global::System.Guid), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnROTATION_SETTING_ID);
                this.columnELEMENT_MODEL_SETTING_ID = new global::System.Data.DataColumn("ELEMENT_MODEL_SETTING_ID", typeof(global::System.Guid), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnELEMENT_MODEL_SETTING_ID);
                this.columnCOMMENT = new global::System.Data.DataColumn("COMMENT", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCOMMENT);
                this.columnROTATION_NUMBER = new global::System.Data.DataColumn("ROTATION_NUMBER", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnROTATION_NUMBER);
                this.Constraints.Add(new global::System.Data.UniqueConstraint("Constraint1", new global::System.Data.DataColumn[] {
                                this.columnROTATION_SETTING_ID}, true));
                this.columnROTATION_SETTING_ID.AllowDBNull = false;
                this.columnROTATION_SETTING_ID.Unique = true;
                this.columnELEMENT_MODEL_SETTING_ID.AllowDBNull = false;
                this.columnROTATION_NUMBER.AllowDBNull = false;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TROTATION_SETTINGSRow NewTROTATION_SETTINGSRow() {
                return ((TROTATION_SETTINGSRow)(this.NewRow()));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new TROTATION_SETTINGSRow(builder);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Type GetRowType() {
                return typeof(TROTATION_SETTINGSRow);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.TROTATION_SETTINGSRowChanged != null)) {
                    this.TROTATION_SETTINGSRowChanged(this, new TROTATION_SETTINGSRowChangeEvent(((TROTATION_SETTINGSRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.TROTATION_SETTINGSRowChanging != null)) {
                    this.TROTATION_SETTINGSRowChanging(this, new TROTATION_SETTINGSRowChangeEvent(((TROTATION_SETTINGSRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.TROTATION_SETTINGSRowDeleted != null)) {
                    this.TROTATION_SETTINGSRowDeleted(this, new TROTATION_SETTINGSRowChangeEvent(((TROTATION_SETTINGSRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.TROTATION_SETTINGSRowDeleting != null)) {
                    this.TROTATION_SETTINGSRowDeleting(this, new TROTATION_SETTINGSRowChangeEvent(((TROTATION_SETTINGSRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void RemoveTROTATION_SETTINGSRow(TROTATION_SETTINGSRow row) {
                this.Rows.Remove(row);
            }
        }
        
        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        [global::System.Serializable()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public partial class TPHASE_SETTINGSDataTable : global::System.Data.DataTable, global::System.Collections.IEnumerable {
            
            private global::System.Data.DataColumn columnPHASE_SETTING_ID;
            
            private global::System.Data.DataColumn columnPARAMETER_SETTING_ID;
            
            public event TPHASE_SETTINGSRowChangeEventHandler TPHASE_SETTINGSRowChanging;
            
            public event TPHASE_SETTINGSRowChangeEventHandler TPHASE_SETTINGSRowChanged;
            
            public event TPHASE_SETTINGSRowChangeEventHandler TPHASE_SETTINGSRowDeleting;
            
            public event TPHASE_SETTINGSRowChangeEventHandler TPHASE_SETTINGSRowDeleted;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TPHASE_SETTINGSDataTable() {
                this.TableName = "TPHASE_SETTINGS";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal TPHASE_SETTINGSDataTable(global::System.Data.DataTable table) {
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
            protected TPHASE_SETTINGSDataTable(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) : 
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
            public global::System.Data.DataColumn PARAMETER_SETTING_IDColumn {
                get {
                    return this.columnPARAMETER_SETTING_ID;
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
            public TPHASE_SETTINGSRow this[int index] {
                get {
                    return ((TPHASE_SETTINGSRow)(this.Rows[index]));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void AddTPHASE_SETTINGSRow(TPHASE_SETTINGSRow row) {
                this.Rows.Add(row);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public virtual global::System.Collections.IEnumerator GetEnumerator() {
                return this.Rows.GetEnumerator();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public override global::System.Data.DataTable Clone() {
                TPHASE_SETTINGSDataTable cln = ((TPHASE_SETTINGSDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataTable CreateInstance() {
                return new TPHASE_SETTINGSDataTable();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal void InitVars() {
                this.columnPHASE_SETTING_ID = base.Columns["PHASE_SETTING_ID"];
                this.columnPARAMETER_SETTING_ID = base.Columns["PARAMETER_SETTING_ID"];
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            private void InitClass() {
                this.columnPHASE_SETTING_ID = new global::System.Data.DataColumn("PHASE_SETTING_ID", typeof(global::System.Guid), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnPHASE_SETTING_ID);
                this.columnPARAMETER_SETTING_ID = new global::System.Data.DataColumn("PARAMETER_SETTING_ID", typeof(global::System.Guid), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnPARAMETER_SETTING_ID);
                this.Constraints.Add(new global::System.Data.UniqueConstraint("Constraint1", new global::System.Data.DataColumn[] {
                                this.columnPHASE_SETTING_ID}, true));
                this.columnPHASE_SETTING_ID.AllowDBNull = false;
                this.columnPHASE_SETTING_ID.Unique = true;
                this.columnPARAMETER_SETTING_ID.AllowDBNull = false;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TPHASE_SETTINGSRow NewTPHASE_SETTINGSRow() {
                return ((TPHASE_SETTINGSRow)(this.NewRow()));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new TPHASE_SETTINGSRow(builder);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Type GetRowType() {
                return typeof(TPHASE_SETTINGSRow);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.TPHASE_SETTINGSRowChanged != null)) {
                    this.TPHASE_SETTINGSRowChanged(this, new TPHASE_SETTINGSRowChangeEvent(((TPHASE_SETTINGSRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.TPHASE_SETTINGSRowChanging != null)) {
                    this.TPHASE_SETTINGSRowChanging(this, new TPHASE_SETTINGSRowChangeEvent(((TPHASE_SETTINGSRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.TPHASE_SETTINGSRowDeleted != null)) {
                    this.TPHASE_SETTINGSRowDeleted(this, new TPHASE_SETTINGSRowChangeEvent(((TPHASE_SETTINGSRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.TPHASE_SETTINGSRowDeleting != null)) {
                    this.TPHASE_SETTINGSRowDeleting(this, new TPHASE_SETTINGSRowChangeEvent(((TPHASE_SETTINGSRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void RemoveTPHASE_SETTINGSRow(TPHASE_SETTINGSRow row) {
                this.Rows.Remove(row);
            }
        }
        
        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        [global::System.Serializable()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public partial class TFORMULA_SETTINGSDataTable : global::System.Data.DataTable, global::System.Collections.IEnumerable {
            
            private global::System.Data.DataColumn columnFORMULA_SETTING_ID;
            
            private global::System.Data.DataColumn columnPARAMETER_SETTING_ID;
            
            private global::System.Data.DataColumn columnFORMULA;
            
            public event TFORMULA_SETTINGSRowChangeEventHandler TFORMULA_SETTINGSRowChanging;
            
            public event TFORMULA_SETTINGSRowChangeEventHandler TFORMULA_SETTINGSRowChanged;
            
            public event TFORMULA_SETTINGSRowChangeEventHandler TFORMULA_SETTINGSRowDeleting;
            
            public event TFORMULA_SETTINGSRowChangeEventHandler TFORMULA_SETTINGSRowDeleted;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TFORMULA_SETTINGSDataTable() {
                this.TableName = "TFORMULA_SETTINGS";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal TFORMULA_SETTINGSDataTable(global::System.Data.DataTable table) {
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
            protected TFORMULA_SETTINGSDataTable(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) : 
                    base(info, context) {
                this.InitVars();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn FORMULA_SETTING_IDColumn {
                get {
                    return this.columnFORMULA_SETTING_ID;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn PARAMETER_SETTING_IDColumn {
                get {
                    return this.columnPARAMETER_SETTING_ID;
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
            public TFORMULA_SETTINGSRow this[int index] {
                get {
                    return ((TFORMULA_SETTINGSRow)(this.Rows[index]));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void AddTFORMULA_SETTINGSRow(TFORMULA_SETTINGSRow row) {
                this.Rows.Add(row);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public virtual global::System.Collections.IEnumerator GetEnumerator() {
                return this.Rows.GetEnumerator();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public override global::System.Data.DataTable Clone() {
                TFORMULA_SETTINGSDataTable cln = ((TFORMULA_SETTINGSDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataTable CreateInstance() {
                return new TFORMULA_SETTINGSDataTable();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal void InitVars() {
                this.columnFORMULA_SETTING_ID = base.Columns["FORMULA_SETTING_ID"];
                this.columnPARAMETER_SETTING_ID = base.Columns["PARAMETER_SETTING_ID"];
                this.columnFORMULA = base.Columns["FORMULA"];
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            private void InitClass() {
                this.columnFORMULA_SETTING_ID = new global::System.Data.DataColumn("FORMULA_SETTING_ID", typeof(global::System.Guid), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnFORMULA_SETTING_ID);
                this.columnPARAMETER_SETTING_ID = new global::System.Data.DataColumn("PARAMETER_SETTING_ID", typeof(global::System.Guid), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnPARAMETER_SETTING_ID);
                this.columnFORMULA = new global::System.Data.DataColumn("FORMULA", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnFORMULA);
                this.Constraints.Add(new global::System.Data.UniqueConstraint("Constraint1", new global::System.Data.DataColumn[] {
                                this.columnFORMULA_SETTING_ID}, true));
                this.columnFORMULA_SETTING_ID.AllowDBNull = false;
                this.columnFORMULA_SETTING_ID.Unique = true;
                this.columnPARAMETER_SETTING_ID.AllowDBNull = false;
                this.columnFORMULA.AllowDBNull = false;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TFORMULA_SETTINGSRow NewTFORMULA_SETTINGSRow() {
                return ((TFORMULA_SETTINGSRow)(this.NewRow()));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new TFORMULA_SETTINGSRow(builder);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Type GetRowType() {
                return typeof(TFORMULA_SETTINGSRow);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.TFORMULA_SETTINGSRowChanged != null)) {
                    this.TFORMULA_SETTINGSRowChanged(this, new TFORMULA_SETTINGSRowChangeEvent(((TFORMULA_SETTINGSRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.TFORMULA_SETTINGSRowChanging != null)) {
                    this.TFORMULA_SETTINGSRowChanging(this, new TFORMULA_SETTINGSRowChangeEvent(((TFORMULA_SETTINGSRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.TFORMULA_SETTINGSRowDeleted != null)) {
                    this.TFORMULA_SETTINGSRowDeleted(this, new TFORMULA_SETTINGSRowChangeEvent(((TFORMULA_SETTINGSRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.TFORMULA_SETTINGSRowDeleting != null)) {
                    this.TFORMULA_SETTINGSRowDeleting(this, new TFORMULA_SETTINGSRowChangeEvent(((TFORMULA_SETTINGSRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void RemoveTFORMULA_SETTINGSRow(TFORMULA_SETTINGSRow row) {
                this.Rows.Remove(row);
            }
        }
        
        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        [global::System.Serializable()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public partial class TBAND_SETTINGSDataTable : global::System.Data.DataTable, global::System.Collections.IEnumerable {
            
            private global::System.Data.DataColumn columnBAND_SETTING_ID;
            
            private global::System.Data.DataColumn columnPARAMETER_SETTING_ID;
            
            private global::System.Data.DataColumn columnLOW_BAND_RANGE;
            
            private global::System.Data.DataColumn columnHIGH_BAND_RANGE;
            
            private global::System.Data.DataColumn columnBAND_TYPE_ID;
            
            public event TBAND_SETTINGSRowChangeEventHandler TBAND_SETTINGSRowChanging;
            
            public event TBAND_SETTINGSRowChangeEventHandler TBAND_SETTINGSRowChanged;
            
            public event TBAND_SETTINGSRowChangeEventHandler TBAND_SETTINGSRowDeleting;
            
            public event TBAND_SETTINGSRowChangeEventHandler TBAND_SETTINGSRowDeleted;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TBAND_SETTINGSDataTable() {
                this.TableName = "TBAND_SETTINGS";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal TBAND_SETTINGSDataTable(global::System.Data.DataTable table) {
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
            protected TBAND_SETTINGSDataTable(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) : 
                    base(info, context) {
                this.InitVars();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn BAND_SETTING_IDColumn {
                get {
                    return this.columnBAND_SETTING_ID;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn PARAMETER_SETTING_IDColumn {
                get {
                    return this.columnPARAMETER_SETTING_ID;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn LOW_BAND_RANGEColumn {
                get {
                    return this.columnLOW_BAND_RANGE;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn HIGH_BAND_RANGEColumn {
                get {
                    return this.columnHIGH_BAND_RANGE;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn BAND_TYPE_IDColumn {
                get {
                    return this.columnBAND_TYPE_ID;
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
            public TBAND_SETTINGSRow this[int index] {
                get {
                    return ((TBAND_SETTINGSRow)(this.Rows[index]));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void AddTBAND_SETTINGSRow(TBAND_SETTINGSRow row) {
                this.Rows.Add(row);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public virtual global::System.Collections.IEnumerator GetEnumerator() {
                return this.Rows.GetEnumerator();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public override global::System.Data.DataTable Clone() {
                TBAND_SETTINGSDataTable cln = ((TBAND_SETTINGSDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataTable CreateInstance() {
                return new TBAND_SETTINGSDataTable();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal void InitVars() {
                this.columnBAND_SETTING_ID = base.Columns["BAND_SETTING_ID"];
                this.columnPARAMETER_SETTING_ID = base.Columns["PARAMETER_SETTING_ID"];
                this.columnLOW_BAND_RANGE = base.Columns["LOW_BAND_RANGE"];
                this.columnHIGH_BAND_RANGE = base.Columns["HIGH_BAND_RANGE"];
                this.columnBAND_TYPE_ID = base.Columns["BAND_TYPE_ID"];
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            private void InitClass() {
                this.columnBAND_SETTING_ID = new global::System.Data.DataColumn("BAND_SETTING_ID", typeof(global::System.Guid), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnBAND_SETTING_ID);
                this.columnPARAMETER_SETTING_ID = new global::System.Data.DataColumn("PARAMETER_SETTING_ID", typeof(global::System.Guid), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnPARAMETER_SETTING_ID);
                this.columnLOW_BAND_RANGE = new global::System.Data.DataColumn("LOW_BAND_RANGE", typeof(float), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnLOW_BAND_RANGE);
                this.columnHIGH_BAND_RANGE = new global::System.Data.DataColumn("HIGH_BAND_RANGE", typeof(float), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnHIGH_BAND_RANGE);
                this.columnBAND_TYPE_ID = new global::System.Data.DataColumn("BAND_TYPE_ID", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnBAND_TYPE_ID);
                this.Constraints.Add(new global::System.Data.UniqueConstraint("Constraint1", new global::System.Data.DataColumn[] {
                                this.columnBAND_SETTING_ID}, true));
                this.columnBAND_SETTING_ID.AllowDBNull = false;
                this.columnBAND_SETTING_ID.Unique = true;
                this.columnPARAMETER_SETTING_ID.AllowDBNull = false;
                this.columnLOW_BAND_RANGE.AllowDBNull = false;
                this.columnHIGH_BAND_RANGE.AllowDBNull = false;
                this.columnBAND_TYPE_ID.AllowDBNull = false;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TBAND_SETTINGSRow NewTBAND_SETTINGSRow() {
                return ((TBAND_SETTINGSRow)(this.NewRow()));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new TBAND_SETTINGSRow(builder);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Type GetRowType() {
                return typeof(TBAND_SETTINGSRow);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.TBAND_SETTINGSRowChanged != null)) {
                    this.TBAND_SETTINGSRowChanged(this, new TBAND_SETTINGSRowChangeEvent(((TBAND_SETTINGSRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.TBAND_SETTINGSRowChanging != null)) {
                    this.TBAND_SETTINGSRowChanging(this, new TBAND_SETTINGSRowChangeEvent(((TBAND_SETTINGSRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.TBAND_SETTINGSRowDeleted != null)) {
                    this.TBAND_SETTINGSRowDeleted(this, new TBAND_SETTINGSRowChangeEvent(((TBAND_SETTINGSRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.TBAND_SETTINGSRowDeleting != null)) {
                    this.TBAND_SETTINGSRowDeleting(this, new TBAND_SETTINGSRowChangeEvent(((TBAND_SETTINGSRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void RemoveTBAND_SETTINGSRow(TBAND_SETTINGSRow row) {
                this.Rows.Remove(row);
            }
        }
        
        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        [global::System.Serializable()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public partial class TREGION_SETTINGSDataTable : global::System.Data.DataTable, global::System.Collections.IEnumerable {
            
            private global::System.Data.DataColumn columnREGION_SETTING_ID;
            
            private global::System.Data.DataColumn columnPARAMETER_SETTING_ID;
            
            private global::System.Data.DataColumn columnPARAM_REGION_TYPE_ID;
            
            private global::System.Data.DataColumn columnIS_ACTIVE;
            
            private global::System.Data.DataColumn columnHIGH_ALARM_LEVEL;
            
            private global::System.Data.DataColumn columnHIGH_WARNING_LEVEL;
            
            private global::System.Data.DataColumn columnLOW_ALARM_LEVEL;
            
            private global::System.Data.DataColumn columnLOW_WARNING_LEVEL;
            
            private global::System.Data.DataColumn columnHAVE_HIGH_ALARM_LEVEL;
            
            private global::System.Data.DataColumn columnHAVE_HIGH_WARNING_LEVEL;
            
            private global::System.Data.DataColumn columnHAVE_LOW_ALARM_LEVEL;
            
            private global::System.Data.DataColumn columnHAVE_LOW_WARNING_LEVEL;
            
            private global::System.Data.DataColumn columnTIME_INTERVAL;
            
            private global::System.Data.DataColumn columnTIME_DELAY;
            
            private global::System.Data.DataColumn columnHIGH_ALARM_HYSTERESIS;
            
            private global::System.Data.DataColumn columnLOW_ALARM_HYSTERESIS;
            
            private global::System.Data.DataColumn columnHIGH_WARNING_HYSTERESIS;
            
            private global::System.Data.DataColumn columnLOW_WARNING_HYSTERESIS;
            
            private global::System.Data.DataColumn columnLIFE_REMAINING;
            
            public event TREGION_SETTINGSRowChangeEventHandler TREGION_SETTINGSRowChanging;
            
            public event TREGION_SETTINGSRowChangeEventHandler TREGION_SETTINGSRowChanged;
            
            public event TREGION_SETTINGSRowChangeEventHandler TREGION_SETTINGSRowDeleting;
            
            public event TREGION_SETTINGSRowChangeEventHandler TREGION_SETTINGSRowDeleted;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TREGION_SETTINGSDataTable() {
                this.TableName = "TREGION_SETTINGS";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal TREGION_SETTINGSDataTable(global::System.Data.DataTable table) {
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
            protected TREGION_SETTINGSDataTable(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) : 
                    base(info, context) {
                this.InitVars();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn REGION_SETTING_IDColumn {
                get {
                    return this.columnREGION_SETTING_ID;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn PARAMETER_SETTING_IDColumn {
                get {
                    return this.columnPARAMETER_SETTING_ID;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn PARAM_REGION_TYPE_IDColumn {
                get {
                    return this.columnPARAM_REGION_TYPE_ID;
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
            public global::System.Data.DataColumn LOW_ALARM_LEVELColumn {
                get {
                    return this.columnLOW_ALARM_LEVEL;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn LOW_WARNING_LEVELColumn {
                get {
                    return this.columnLOW_WARNING_LEVEL;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn HAVE_HIGH_ALARM_LEVELColumn {
                get {
                    return this.columnHAVE_HIGH_ALARM_LEVEL;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn HAVE_HIGH_WARNING_LEVELColumn {
                get {
                    return this.columnHAVE_HIGH_WARNING_LEVEL;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn HAVE_LOW_ALARM_LEVELColumn {
                get {
                    return this.columnHAVE_LOW_ALARM_LEVEL;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn HAVE_LOW_WARNING_LEVELColumn {
                get {
                    return this.columnHAVE_LOW_WARNING_LEVEL;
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
            public global::System.Data.DataColumn LOW_ALARM_HYSTERESISColumn {
                get {
                    return this.columnLOW_ALARM_HYSTERESIS;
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
            public global::System.Data.DataColumn LIFE_REMAININGColumn {
                get {
                    return this.columnLIFE_REMAINING;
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
            public TREGION_SETTINGSRow this[int index] {
                get {
                    return ((TREGION_SETTINGSRow)(this.Rows[index]));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void AddTREGION_SETTINGSRow(TREGION_SETTINGSRow row) {
                this.Rows.Add(row);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public virtual global::System.Collections.IEnumerator GetEnumerator() {
                return this.Rows.GetEnumerator();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public override global::System.Data.DataTable Clone() {
                TREGION_SETTINGSDataTable cln = ((TREGION_SETTINGSDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataTable CreateInstance() {
                return new TREGION_SETTINGSDataTable();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal void InitVars() {
                this.columnREGION_SETTING_ID = base.Columns["REGION_SETTING_ID"];
                this.columnPARAMETER_SETTING_ID = base.Columns["PARAMETER_SETTING_ID"];
                this.columnPARAM_REGION_TYPE_ID = base.Columns["PARAM_REGION_TYPE_ID"];
                this.columnIS_ACTIVE = base.Columns["IS_ACTIVE"];
                this.columnHIGH_ALARM_LEVEL = base.Columns["HIGH_ALARM_LEVEL"];
                this.columnHIGH_WARNING_LEVEL = base.Columns["HIGH_WARNING_LEVEL"];
                this.columnLOW_ALARM_LEVEL = base.Columns["LOW_ALARM_LEVEL"];
                this.columnLOW_WARNING_LEVEL = base.Columns["LOW_WARNING_LEVEL"];
                this.columnHAVE_HIGH_ALARM_LEVEL = base.Columns["HAVE_HIGH_ALARM_LEVEL"];
                this.columnHAVE_HIGH_WARNING_LEVEL = base.Columns["HAVE_HIGH_WARNING_LEVEL"];
                this.columnHAVE_LOW_ALARM_LEVEL = base.Columns["HAVE_LOW_ALARM_LEVEL"];
                this.columnHAVE_LOW_WARNING_LEVEL = base.Columns["HAVE_LOW_WARNING_LEVEL"];
                this.columnTIME_INTERVAL = base.Columns["TIME_INTERVAL"];
                this.columnTIME_DELAY = base.Columns["TIME_DELAY"];
                this.columnHIGH_ALARM_HYSTERESIS = base.Columns["HIGH_ALARM_HYSTERESIS"];
                this.columnLOW_ALARM_HYSTERESIS = base.Columns["LOW_ALARM_HYSTERESIS"];
                this.columnHIGH_WARNING_HYSTERESIS = base.Columns["HIGH_WARNING_HYSTERESIS"];
                this.columnLOW_WARNING_HYSTERESIS = base.Columns["LOW_WARNING_HYSTERESIS"];
                this.columnLIFE_REMAINING = base.Columns["LIFE_REMAINING"];
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            private void InitClass() {
                this.columnREGION_SETTING_ID = new global::System.Data.DataColumn("REGION_SETTING_ID", typeof(global::System.Guid), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnREGION_SETTING_ID);
                this.columnPARAMETER_SETTING_ID = new global::System.Data.DataColumn("PARAMETER_SETTING_ID", typeof(global::System.Guid), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnPARAMETER_SETTING_ID);
                this.columnPARAM_REGION_TYPE_ID = new global::System.Data.DataColumn("PARAM_REGION_TYPE_ID", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnPARAM_REGION_TYPE_ID);
                this.columnIS_ACTIVE = new global::System.Data.DataColumn("IS_ACTIVE", typeof(short), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIS_ACTIVE);
                this.columnHIGH_ALARM_LEVEL = new global::System.Data.DataColumn("HIGH_ALARM_LEVEL", typeof(float), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnHIGH_ALARM_LEVEL);
                this.columnHIGH_WARNING_LEVEL = new global::System.Data.DataColumn("HIGH_WARNING_LEVEL", typeof(float), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnHIGH_WARNING_LEVEL);
                this.columnLOW_ALARM_LEVEL = new global::System.Data.DataColumn("LOW_ALARM_LEVEL", typeof(float), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnLOW_ALARM_LEVEL);
                this.columnLOW_WARNING_LEVEL = new global::System.Data.DataColumn("LOW_WARNING_LEVEL", typeof(float), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnLOW_WARNING_LEVEL);
                this.columnHAVE_HIGH_ALARM_LEVEL = new global::System.Data.DataColumn("HAVE_HIGH_ALARM_LEVEL", typeof(short), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnHAVE_HIGH_ALARM_LEVEL);
                this.columnHAVE_HIGH_WARNING_LEVEL = new global::System.Data.DataColumn("HAVE_HIGH_WARNING_LEVEL", typeof(short), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnHAVE_HIGH_WARNING_LEVEL);
                this.columnHAVE_LOW_ALARM_LEVEL = new global::System.Data.DataColumn("HAVE_LOW_ALARM_LEVEL", typeof(short), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnHAVE_LOW_ALARM_LEVEL);
                this.columnHAVE_LOW_WARNING_LEVEL = new global::System.Data.DataColumn("HAVE_LOW_WARNING_LEVEL", typeof(short), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnHAVE_LOW_WARNING_LEVEL);
                this.columnTIME_INTERVAL = new global::System.Data.DataColumn("TIME_INTERVAL", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnTIME_INTERVAL);
                this.columnTIME_DELAY = new global::System.Data.DataColumn("TIME_DELAY", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnTIME_DELAY);
                this.columnHIGH_ALARM_HYSTERESIS = new global::System.Data.DataColumn("HIGH_ALARM_HYSTERESIS", typeof(float), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnHIGH_ALARM_HYSTERESIS);
                this.columnLOW_ALARM_HYSTERESIS = new global::System.Data.DataColumn("LOW_ALARM_HYSTERESIS", typeof(float), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnLOW_ALARM_HYSTERESIS);
                this.columnHIGH_WARNING_HYSTERESIS = new global::System.Data.DataColumn("HIGH_WARNING_HYSTERESIS", typeof(float), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnHIGH_WARNING_HYSTERESIS);
                this.columnLOW_WARNING_HYSTERESIS = new global::System.Data.DataColumn("LOW_WARNING_HYSTERESIS", typeof(float), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnLOW_WARNING_HYSTERESIS);
                this.columnLIFE_REMAINING = new global::System.Data.DataColumn("LIFE_REMAINING", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnLIFE_REMAINING);
                this.Constraints.Add(new global::System.Data.UniqueConstraint("Constraint1", new global::System.Data.DataColumn[] {
                                this.columnREGION_SETTING_ID}, true));
                this.columnREGION_SETTING_ID.AllowDBNull = false;
                this.columnREGION_SETTING_ID.Unique = true;
                this.columnPARAMETER_SETTING_ID.AllowDBNull = false;
                this.columnPARAM_REGION_TYPE_ID.AllowDBNull = false;
                this.columnIS_ACTIVE.AllowDBNull = false;
                this.columnHIGH_ALARM_LEVEL.AllowDBNull = false;
                this.columnHIGH_WARNING_LEVEL.AllowDBNull = false;
                this.columnLOW_ALARM_LEVEL.AllowDBNull = false;
                this.columnLOW_WARNING_LEVEL.AllowDBNull = false;
                this.columnHAVE_HIGH_ALARM_LEVEL.AllowDBNull = false;
                this.columnHAVE_HIGH_WARNING_LEVEL.AllowDBNull = false;
                this.columnHAVE_LOW_ALARM_LEVEL.AllowDBNull = false;
                this.columnHAVE_LOW_WARNING_LEVEL.AllowDBNull = false;
                this.columnTIME_INTERVAL.AllowDBNull = false;
                this.columnTIME_DELAY.AllowDBNull = false;
                this.columnHIGH_ALARM_HYSTERESIS.AllowDBNull = false;
                this.columnLOW_ALARM_HYSTERESIS.AllowDBNull = false;
                this.columnHIGH_WARNING_HYSTERESIS.AllowDBNull = false;
                this.columnLOW_WARNING_HYSTERESIS.AllowDBNull = false;
                this.columnLIFE_REMAINING.AllowDBNull = false;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TREGION_SETTINGSRow NewTREGION_SETTINGSRow() {
                return ((TREGION_SETTINGSRow)(this.NewRow()));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new TREGION_SETTINGSRow(builder);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Type GetRowType() {
                return typeof(TREGION_SETTINGSRow);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.TREGION_SETTINGSRowChanged != null)) {
                    this.TREGION_SETTINGSRowChanged(this, new TREGION_SETTINGSRowChangeEvent(((TREGION_SETTINGSRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.TREGION_SETTINGSRowChanging != null)) {
                    this.TREGION_SETTINGSRowChanging(this, new TREGION_SETTINGSRowChangeEvent(((TREGION_SETTINGSRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.TREGION_SETTINGSRowDeleted != null)) {
                    this.TREGION_SETTINGSRowDeleted(this, new TREGION_SETTINGSRowChangeEvent(((TREGION_SETTINGSRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.TREGION_SETTINGSRowDeleting != null)) {
                    this.TREGION_SETTINGSRowDeleting(this, new TREGION_SETTINGSRowChangeEvent(((TREGION_SETTINGSRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void RemoveTREGION_SETTINGSRow(TREGION_SETTINGSRow row) {
                this.Rows.Remove(row);
            }
        }
        
        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        [global::System.Serializable()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public partial class TRELBAND_SETTINGSDataTable : global::System.Data.DataTable, global::System.Collections.IEnumerable {
            
            private global::System.Data.DataColumn columnRELBAND_SETTING_ID;
            
            private global::System.Data.DataColumn columnROTATION_SETTING_ID;
            
            private global::System.Data.DataColumn columnBAND_SETTING_ID;
            
            private global::System.Data.DataColumn columnKOEFFICIENT;
            
            private global::System.Data.DataColumn columnTYPE_RANGES_ID;
            
            public event TRELBAND_SETTINGSRowChangeEventHandler TRELBAND_SETTINGSRowChanging;
            
            public event TRELBAND_SETTINGSRowChangeEventHandler TRELBAND_SETTINGSRowChanged;
            
            public event TRELBAND_SETTINGSRowChangeEventHandler TRELBAND_SETTINGSRowDeleting;
            
            public event TRELBAND_SETTINGSRowChangeEventHandler TRELBAND_SETTINGSRowDeleted;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TRELBAND_SETTINGSDataTable() {
                this.TableName = "TRELBAND_SETTINGS";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal TRELBAND_SETTINGSDataTable(global::System.Data.DataTable table) {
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
            protected TRELBAND_SETTINGSDataTable(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) : 
                    base(info, context) {
                this.InitVars();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn RELBAND_SETTING_IDColumn {
                get {
                    return this.columnRELBAND_SETTING_ID;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn ROTATION_SETTING_IDColumn {
                get {
                    return this.columnROTATION_SETTING_ID;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn BAND_SETTING_IDColumn {
                get {
                    return this.columnBAND_SETTING_ID;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn KOEFFICIENTColumn {
                get {
                    return this.columnKOEFFICIENT;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn TYPE_RANGES_IDColumn {
                get {
                    return this.columnTYPE_RANGES_ID;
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
            public TRELBAND_SETTINGSRow this[int index] {
                get {
                    return ((TRELBAND_SETTINGSRow)(this.Rows[index]));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void AddTRELBAND_SETTINGSRow(TRELBAND_SETTINGSRow row) {
                this.Rows.Add(row);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public virtual global::System.Collections.IEnumerator GetEnumerator() {
                return this.Rows.GetEnumerator();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public override global::System.Data.DataTable Clone() {
                TRELBAND_SETTINGSDataTable cln = ((TRELBAND_SETTINGSDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataTable CreateInstance() {
                return new TRELBAND_SETTINGSDataTable();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal void InitVars() {
                this.columnRELBAND_SETTING_ID = base.Columns["RELBAND_SETTING_ID"];
                this.columnROTATION_SETTING_ID = base.Columns["ROTATION_SETTING_ID"];
                this.columnBAND_SETTING_ID = base.Columns["BAND_SETTING_ID"];
                this.columnKOEFFICIENT = base.Columns["KOEFFICIENT"];
                this.columnTYPE_RANGES_ID = base.Columns["TYPE_RANGES_ID"];
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            private void InitClass() {
                this.columnRELBAND_SETTING_ID = new global::System.Data.DataColumn("RELBAND_SETTING_ID", typeof(global::System.Guid), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnRELBAND_SETTING_ID);
                this.columnROTATION_SETTING_ID = new global::System.Data.DataColumn("ROTATION_SETTING_ID", typeof(global::System.Guid), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnROTATION_SETTING_ID);
                this.columnBAND_SETTING_ID = new global::System.Data.DataColumn("BAND_SETTING_ID", typeof(global::System.Guid), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnBAND_SETTING_ID);
                this.columnKOEFFICIENT = new global::System.Data.DataColumn("KOEFFICIENT", typeof(float), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnKOEFFICIENT);
                this.columnTYPE_RANGES_ID = new global::System.Data.DataColumn("TYPE_RANGES_ID", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnTYPE_RANGES_ID);
                this.Constraints.Add(new global::System.Data.UniqueConstraint("Constraint1", new global::System.Data.DataColumn[] {
                                this.columnRELBAND_SETTING_ID}, true));
                this.columnRELBAND_SETTING_ID.AllowDBNull = false;
                this.columnRELBAND_SETTING_ID.Unique = true;
                this.columnROTATION_SETTING_ID.AllowDBNull = false;
                this.columnBAND_SETTING_ID.AllowDBNull = false;
                this.columnKOEFFICIENT.AllowDBNull = false;
                this.columnTYPE_RANGES_ID.AllowDBNull = false;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TRELBAND_SETTINGSRow NewTRELBAND_SETTINGSRow() {
                return ((TRELBAND_SETTINGSRow)(this.NewRow()));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new TRELBAND_SETTINGSRow(builder);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Type GetRowType() {
                return typeof(TRELBAND_SETTINGSRow);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.TRELBAND_SETTINGSRowChanged != null)) {
                    this.TRELBAND_SETTINGSRowChanged(this, new TRELBAND_SETTINGSRowChangeEvent(((TRELBAND_SETTINGSRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.TRELBAND_SETTINGSRowChanging != null)) {
                    this.TRELBAND_SETTINGSRowChanging(this, new TRELBAND_SETTINGSRowChangeEvent(((TRELBAND_SETTINGSRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.TRELBAND_SETTINGSRowDeleted != null)) {
                    this.TRELBAND_SETTINGSRowDeleted(this, new TRELBAND_SETTINGSRowChangeEvent(((TRELBAND_SETTINGSRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.TRELBAND_SETTINGSRowDeleting != null)) {
                    this.TRELBAND_SETTINGSRowDeleting(this, new TRELBAND_SETTINGSRowChangeEvent(((TRELBAND_SETTINGSRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void RemoveTRELBAND_SETTINGSRow(TRELBAND_SETTINGSRow row) {
                this.Rows.Remove(row);
            }
        }
        
        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        [global::System.Serializable()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public partial class TREMBAND_SETTINGSDataTable : global::System.Data.DataTable, global::System.Collections.IEnumerable {
            
            private global::System.Data.DataColumn columnREMBAND_SETTING_ID;
            
            private global::System.Data.DataColumn columnBAND_SETTING_ID;
            
            public event TREMBAND_SETTINGSRowChangeEventHandler TREMBAND_SETTINGSRowChanging;
            
            public event TREMBAND_SETTINGSRowChangeEventHandler TREMBAND_SETTINGSRowChanged;
            
            public event TREMBAND_SETTINGSRowChangeEventHandler TREMBAND_SETTINGSRowDeleting;
            
            public event TREMBAND_SETTINGSRowChangeEventHandler TREMBAND_SETTINGSRowDeleted;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TREMBAND_SETTINGSDataTable() {
                this.TableName = "TREMBAND_SETTINGS";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal TREMBAND_SETTINGSDataTable(global::System.Data.DataTable table) {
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
            protected TREMBAND_SETTINGSDataTable(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) : 
                    base(info, context) {
                this.InitVars();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn REMBAND_SETTING_IDColumn {
                get {
                    return this.columnREMBAND_SETTING_ID;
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
            public TREMBAND_SETTINGSRow this[int index] {
                get {
                    return ((TREMBAND_SETTINGSRow)(this.Rows[index]));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void AddTREMBAND_SETTINGSRow(TREMBAND_SETTINGSRow row) {
                this.Rows.Add(row);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public virtual global::System.Collections.IEnumerator GetEnumerator() {
                return this.Rows.GetEnumerator();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public override global::System.Data.DataTable Clone() {
                TREMBAND_SETTINGSDataTable cln = ((TREMBAND_SETTINGSDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataTable CreateInstance() {
                return new TREMBAND_SETTINGSDataTable();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal void InitVars() {
                this.columnREMBAND_SETTING_ID = base.Columns["REMBAND_SETTING_ID"];
                this.columnBAND_SETTING_ID = base.Columns["BAND_SETTING_ID"];
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            private void InitClass() {
                this.columnREMBAND_SETTING_ID = new global::System.Data.DataColumn("REMBAND_SETTING_ID", typeof(global::System.Guid), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnREMBAND_SETTING_ID);
                this.columnBAND_SETTING_ID = new global::System.Data.DataColumn("BAND_SETTING_ID", typeof(global::System.Guid), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnBAND_SETTING_ID);
                this.Constraints.Add(new global::System.Data.UniqueConstraint("Constraint1", new global::System.Data.DataColumn[] {
                                this.columnREMBAND_SETTING_ID}, true));
                this.columnREMBAND_SETTING_ID.AllowDBNull = false;
                this.columnREMBAND_SETTING_ID.Unique = true;
                this.columnBAND_SETTING_ID.AllowDBNull = false;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TREMBAND_SETTINGSRow NewTREMBAND_SETTINGSRow() {
                return ((TREMBAND_SETTINGSRow)(this.NewRow()));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new TREMBAND_SETTINGSRow(builder);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Type GetRowType() {
                return typeof(TREMBAND_SETTINGSRow);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.TREMBAND_SETTINGSRowChanged != null)) {
                    this.TREMBAND_SETTINGSRowChanged(this, new TREMBAND_SETTINGSRowChangeEvent(((TREMBAND_SETTINGSRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.TREMBAND_SETTINGSRowChanging != null)) {
                    this.TREMBAND_SETTINGSRowChanging(this, new TREMBAND_SETTINGSRowChangeEvent(((TREMBAND_SETTINGSRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.TREMBAND_SETTINGSRowDeleted != null)) {
                    this.TREMBAND_SETTINGSRowDeleted(this, new TREMBAND_SETTINGSRowChangeEvent(((TREMBAND_SETTINGSRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.TREMBAND_SETTINGSRowDeleting != null)) {
                    this.TREMBAND_SETTINGSRowDeleting(this, new TREMBAND_SETTINGSRowChangeEvent(((TREMBAND_SETTINGSRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void RemoveTREMBAND_SETTINGSRow(TREMBAND_SETTINGSRow row) {
                this.Rows.Remove(row);
            }
        }
        
        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        [global::System.Serializable()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public partial class TREMBAND_RELBAND_LINKSDataTable : global::System.Data.DataTable, global::System.Collections.IEnumerable {
            
            private global::System.Data.DataColumn columnREMBAND_SETTING_ID;
            
            private global::System.Data.DataColumn columnBAND_SETTING_ID;
            
            public event TREMBAND_RELBAND_LINKSRowChangeEventHandler TREMBAND_RELBAND_LINKSRowChanging;
            
            public event TREMBAND_RELBAND_LINKSRowChangeEventHandler TREMBAND_RELBAND_LINKSRowChanged;
            
            public event TREMBAND_RELBAND_LINKSRowChangeEventHandler TREMBAND_RELBAND_LINKSRowDeleting;
            
            public event TREMBAND_RELBAND_LINKSRowChangeEventHandler TREMBAND_RELBAND_LINKSRowDeleted;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TREMBAND_RELBAND_LINKSDataTable() {
                this.TableName = "TREMBAND_RELBAND_LINKS";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal TREMBAND_RELBAND_LINKSDataTable(global::System.Data.DataTable table) {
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
            protected TREMBAND_RELBAND_LINKSDataTable(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) : 
                    base(info, context) {
                this.InitVars();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn REMBAND_SETTING_IDColumn {
                get {
                    return this.columnREMBAND_SETTING_ID;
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
            public TREMBAND_RELBAND_LINKSRow this[int index] {
                get {
                    return ((TREMBAND_RELBAND_LINKSRow)(this.Rows[index]));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void AddTREMBAND_RELBAND_LINKSRow(TREMBAND_RELBAND_LINKSRow row) {
                this.Rows.Add(row);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public virtual global::System.Collections.IEnumerator GetEnumerator() {
                return this.Rows.GetEnumerator();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public override global::System.Data.DataTable Clone() {
                TREMBAND_RELBAND_LINKSDataTable cln = ((TREMBAND_RELBAND_LINKSDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataTable CreateInstance() {
                return new TREMBAND_RELBAND_LINKSDataTable();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal void InitVars() {
                this.columnREMBAND_SETTING_ID = base.Columns["REMBAND_SETTING_ID"];
                this.columnBAND_SETTING_ID = base.Columns["BAND_SETTING_ID"];
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            private void InitClass() {
                this.columnREMBAND_SETTING_ID = new global::System.Data.DataColumn("REMBAND_SETTING_ID", typeof(global::System.Guid), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnREMBAND_SETTING_ID);
                this.columnBAND_SETTING_ID = new global::System.Data.DataColumn("BAND_SETTING_ID", typeof(global::System.Guid), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnBAND_SETTING_ID);
                this.columnREMBAND_SETTING_ID.AllowDBNull = false;
                this.columnBAND_SETTING_ID.AllowDBNull = false;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TREMBAND_RELBAND_LINKSRow NewTREMBAND_RELBAND_LINKSRow() {
                return ((TREMBAND_RELBAND_LINKSRow)(this.NewRow()));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new TREMBAND_RELBAND_LINKSRow(builder);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Type GetRowType() {
                return typeof(TREMBAND_RELBAND_LINKSRow);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.TREMBAND_RELBAND_LINKSRowChanged != null)) {
                    this.TREMBAND_RELBAND_LINKSRowChanged(this, new TREMBAND_RELBAND_LINKSRowChangeEvent(((TREMBAND_RELBAND_LINKSRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.TREMBAND_RELBAND_LINKSRowChanging != null)) {
                    this.TREMBAND_RELBAND_LINKSRowChanging(this, new TREMBAND_RELBAND_LINKSRowChangeEvent(((TREMBAND_RELBAND_LINKSRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.TREMBAND_RELBAND_LINKSRowDeleted != null)) {
                    this.TREMBAND_RELBAND_LINKSRowDeleted(this, new TREMBAND_RELBAND_LINKSRowChangeEvent(((TREMBAND_RELBAND_LINKSRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.TREMBAND_RELBAND_LINKSRowDeleting != null)) {
                    this.TREMBAND_RELBAND_LINKSRowDeleting(this, new TREMBAND_RELBAND_LINKSRowChangeEvent(((TREMBAND_RELBAND_LINKSRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void RemoveTREMBAND_RELBAND_LINKSRow(TREMBAND_RELBAND_LINKSRow row) {
                this.Rows.Remove(row);
            }
        }
        
        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        [global::System.Serializable()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public partial class TPARENT_CHANNEL_PARAMETER_LINKSDataTable : global::System.Data.DataTable, global::System.Collections.IEnumerable {
            
            private global::System.Data.DataColumn columnCHANNEL_SETTING_ID;
            
            private global::System.Data.DataColumn columnPARAMETER_SETTING_ID;
            
            public event TPARENT_CHANNEL_PARAMETER_LINKSRowChangeEventHandler TPARENT_CHANNEL_PARAMETER_LINKSRowChanging;
            
            public event TPARENT_CHANNEL_PARAMETER_LINKSRowChangeEventHandler TPARENT_CHANNEL_PARAMETER_LINKSRowChanged;
            
            public event TPARENT_CHANNEL_PARAMETER_LINKSRowChangeEventHandler TPARENT_CHANNEL_PARAMETER_LINKSRowDeleting;
            
            public event TPARENT_CHANNEL_PARAMETER_LINKSRowChangeEventHandler TPARENT_CHANNEL_PARAMETER_LINKSRowDeleted;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TPARENT_CHANNEL_PARAMETER_LINKSDataTable() {
                this.TableName = "TPARENT_CHANNEL_PARAMETER_LINKS";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal TPARENT_CHANNEL_PARAMETER_LINKSDataTable(global::System.Data.DataTable table) {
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
            protected TPARENT_CHANNEL_PARAMETER_LINKSDataTable(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) : 
                    base(info, context) {
                this.InitVars();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn CHANNEL_SETTING_IDColumn {
                get {
                    return this.columnCHANNEL_SETTING_ID;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn PARAMETER_SETTING_IDColumn {
                get {
                    return this.columnPARAMETER_SETTING_ID;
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
            public TPARENT_CHANNEL_PARAMETER_LINKSRow this[int index] {
                get {
                    return ((TPARENT_CHANNEL_PARAMETER_LINKSRow)(this.Rows[index]));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void AddTPARENT_CHANNEL_PARAMETER_LINKSRow(TPARENT_CHANNEL_PARAMETER_LINKSRow row) {
                this.Rows.Add(row);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public virtual global::System.Collections.IEnumerator GetEnumerator() {
                return this.Rows.GetEnumerator();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public override global::System.Data.DataTable Clone() {
                TPARENT_CHANNEL_PARAMETER_LINKSDataTable cln = ((TPARENT_CHANNEL_PARAMETER_LINKSDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataTable CreateInstance() {
                return new TPARENT_CHANNEL_PARAMETER_LINKSDataTable();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal void InitVars() {
                this.columnCHANNEL_SETTING_ID = base.Columns["CHANNEL_SETTING_ID"];
                this.columnPARAMETER_SETTING_ID = base.Columns["PARAMETER_SETTING_ID"];
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            private void InitClass() {
                this.columnCHANNEL_SETTING_ID = new global::System.Data.DataColumn("CHANNEL_SETTING_ID", typeof(global::System.Guid), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCHANNEL_SETTING_ID);
                this.columnPARAMETER_SETTING_ID = new global::System.Data.DataColumn("PARAMETER_SETTING_ID", typeof(global::System.Guid), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnPARAMETER_SETTING_ID);
                this.columnCHANNEL_SETTING_ID.AllowDBNull = false;
                this.columnPARAMETER_SETTING_ID.AllowDBNull = false;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TPARENT_CHANNEL_PARAMETER_LINKSRow NewTPARENT_CHANNEL_PARAMETER_LINKSRow() {
                return ((TPARENT_CHANNEL_PARAMETER_LINKSRow)(this.NewRow()));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new TPARENT_CHANNEL_PARAMETER_LINKSRow(builder);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Type GetRowType() {
                return typeof(TPARENT_CHANNEL_PARAMETER_LINKSRow);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.TPARENT_CHANNEL_PARAMETER_LINKSRowChanged != null)) {
                    this.TPARENT_CHANNEL_PARAMETER_LINKSRowChanged(this, new TPARENT_CHANNEL_PARAMETER_LINKSRowChangeEvent(((TPARENT_CHANNEL_PARAMETER_LINKSRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.TPARENT_CHANNEL_PARAMETER_LINKSRowChanging != null)) {
                    this.TPARENT_CHANNEL_PARAMETER_LINKSRowChanging(this, new TPARENT_CHANNEL_PARAMETER_LINKSRowChangeEvent(((TPARENT_CHANNEL_PARAMETER_LINKSRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.TPARENT_CHANNEL_PARAMETER_LINKSRowDeleted != null)) {
                    this.TPARENT_CHANNEL_PARAMETER_LINKSRowDeleted(this, new TPARENT_CHANNEL_PARAMETER_LINKSRowChangeEvent(((TPARENT_CHANNEL_PARAMETER_LINKSRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.TPARENT_CHANNEL_PARAMETER_LINKSRowDeleting != null)) {
                    this.TPARENT_CHANNEL_PARAMETER_LINKSRowDeleting(this, new TPARENT_CHANNEL_PARAMETER_LINKSRowChangeEvent(((TPARENT_CHANNEL_PARAMETER_LINKSRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void RemoveTPARENT_CHANNEL_PARAMETER_LINKSRow(TPARENT_CHANNEL_PARAMETER_LINKSRow row) {
                this.Rows.Remove(row);
            }
        }
        
        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public partial class TELEMENT_MODEL_SETTINGSRow : global::System.Data.DataRow {
            
            private TELEMENT_MODEL_SETTINGSDataTable tableTELEMENT_MODEL_SETTINGS;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal TELEMENT_MODEL_SETTINGSRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableTELEMENT_MODEL_SETTINGS = ((TELEMENT_MODEL_SETTINGSDataTable)(this.Table));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Guid ELEMENT_MODEL_SETTING_ID {
                get {
                    return ((global::System.Guid)(this[this.tableTELEMENT_MODEL_SETTINGS.ELEMENT_MODEL_SETTING_IDColumn]));
                }
                set {
                    this[this.tableTELEMENT_MODEL_SETTINGS.ELEMENT_MODEL_SETTING_IDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string NAME {
                get {
                    return ((string)(this[this.tableTELEMENT_MODEL_SETTINGS.NAMEColumn]));
                }
                set {
                    this[this.tableTELEMENT_MODEL_SETTINGS.NAMEColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public byte[] PICTURE {
                get {
                    try {
                        return ((byte[])(this[this.tableTELEMENT_MODEL_SETTINGS.PICTUREColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'PICTURE\' in table \'TELEMENT_MODEL_SETTINGS\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableTELEMENT_MODEL_SETTINGS.PICTUREColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string MANUFACTURER {
                get {
                    return ((string)(this[this.tableTELEMENT_MODEL_SETTINGS.MANUFACTURERColumn]));
                }
                set {
                    this[this.tableTELEMENT_MODEL_SETTINGS.MANUFACTURERColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string COMMENT {
                get {
                    try {
                        return ((string)(this[this.tableTELEMENT_MODEL_SETTINGS.COMMENTColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'COMMENT\' in table \'TELEMENT_MODEL_SETTINGS\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableTELEMENT_MODEL_SETTINGS.COMMENTColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int ORDER_ID {
                get {
                    return ((int)(this[this.tableTELEMENT_MODEL_SETTINGS.ORDER_IDColumn]));
                }
                set {
                    this[this.tableTELEMENT_MODEL_SETTINGS.ORDER_IDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int DEVICE_TYPE_ID {
                get {
                    return ((int)(this[this.tableTELEMENT_MODEL_SETTINGS.DEVICE_TYPE_IDColumn]));
                }
                set {
                    this[this.tableTELEMENT_MODEL_SETTINGS.DEVICE_TYPE_IDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public short IS_SAME_MEASURES {
                get {
                    return ((short)(this[this.tableTELEMENT_MODEL_SETTINGS.IS_SAME_MEASURESColumn]));
                }
                set {
                    this[this.tableTELEMENT_MODEL_SETTINGS.IS_SAME_MEASURESColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public short IS_SAME_BANDS {
                get {
                    return ((short)(this[this.tableTELEMENT_MODEL_SETTINGS.IS_SAME_BANDSColumn]));
                }
                set {
                    this[this.tableTELEMENT_MODEL_SETTINGS.IS_SAME_BANDSColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsPICTURENull() {
                return this.IsNull(this.tableTELEMENT_MODEL_SETTINGS.PICTUREColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetPICTURENull() {
                this[this.tableTELEMENT_MODEL_SETTINGS.PICTUREColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsCOMMENTNull() {
                return this.IsNull(this.tableTELEMENT_MODEL_SETTINGS.COMMENTColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetCOMMENTNull() {
                this[this.tableTELEMENT_MODEL_SETTINGS.COMMENTColumn] = global::System.Convert.DBNull;
            }
        }
        
        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public partial class TPOINT_EM_SETTINGS_LINKSRow : global::System.Data.DataRow {
            
            private TPOINT_EM_SETTINGS_LINKSDataTable tableTPOINT_EM_SETTINGS_LINKS;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal TPOINT_EM_SETTINGS_LINKSRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableTPOINT_EM_SETTINGS_LINKS = ((TPOINT_EM_SETTINGS_LINKSDataTable)(this.Table));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Guid POINT_SETTING_ID {
                get {
                    return ((global::System.Guid)(this[this.tableTPOINT_EM_SETTINGS_LINKS.POINT_SETTING_IDColumn]));
                }
                set {
                    this[this.tableTPOINT_EM_SETTINGS_LINKS.POINT_SETTING_IDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Guid ELEMENT_MODEL_SETTING_ID {
                get {
                    return ((global::System.Guid)(this[this.tableTPOINT_EM_SETTINGS_LINKS.ELEMENT_MODEL_SETTING_IDColumn]));
                }
                set {
                    this[this.tableTPOINT_EM_SETTINGS_LINKS.ELEMENT_MODEL_SETTING_IDColumn] = value;
                }
            }
        }
        
        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public partial class TPOINT_SETTINGSRow : global::System.Data.DataRow {
            
            private TPOINT_SETTINGSDataTable tableTPOINT_SETTINGS;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal TPOINT_SETTINGSRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableTPOINT_SETTINGS = ((TPOINT_SETTINGSDataTable)(this.Table));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Guid POINT_SETTING_ID {
                get {
                    return ((global::System.Guid)(this[this.tableTPOINT_SETTINGS.POINT_SETTING_IDColumn]));
                }
                set {
                    this[this.tableTPOINT_SETTINGS.POINT_SETTING_IDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string NAME {
                get {
                    return ((string)(this[this.tableTPOINT_SETTINGS.NAMEColumn]));
                }
                set {
                    this[this.tableTPOINT_SETTINGS.NAMEColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string SUFFIX {
                get {
                    return ((string)(this[this.tableTPOINT_SETTINGS.SUFFIXColumn]));
                }
                set {
                    this[this.tableTPOINT_SETTINGS.SUFFIXColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string COMMENT {
                get {
                    try {
                        return ((string)(this[this.tableTPOINT_SETTINGS.COMMENTColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'COMMENT\' in table \'TPOINT_SETTINGS\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableTPOINT_SETTINGS.COMMENTColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int ORDER_ID {
                get {
                    return ((int)(this[this.tableTPOINT_SETTINGS.ORDER_IDColumn]));
                }
                set {
                    this[this.tableTPOINT_SETTINGS.ORDER_IDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsCOMMENTNull() {
                return this.IsNull(this.tableTPOINT_SETTINGS.COMMENTColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetCOMMENTNull() {
                this[this.tableTPOINT_SETTINGS.COMMENTColumn] = global::System.Convert.DBNull;
            }
        }
        
        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public partial class TCHANNEL_SETTINGSRow : global::System.Data.DataRow {
            
            private TCHANNEL_SETTINGSDataTable tableTCHANNEL_SETTINGS;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal TCHANNEL_SETTINGSRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableTCHANNEL_SETTINGS = ((TCHANNEL_SETTINGSDataTable)(this.Table));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Guid CHANNEL_SETTING_ID {
                get {
                    return ((global::System.Guid)(this[this.tableTCHANNEL_SETTINGS.CHANNEL_SETTING_IDColumn]));
                }
                set {
                    this[this.tableTCHANNEL_SETTINGS.CHANNEL_SETTING_IDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string NAME {
                get {
                    return ((string)(this[this.tableTCHANNEL_SETTINGS.NAMEColumn]));
                }
                set {
                    this[this.tableTCHANNEL_SETTINGS.NAMEColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int DIRECTION_TYPE_ID {
                get {
                    return ((int)(this[this.tableTCHANNEL_SETTINGS.DIRECTION_TYPE_IDColumn]));
                }
                set {
                    this[this.tableTCHANNEL_SETTINGS.DIRECTION_TYPE_IDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int SYNCRO_GROUP_ID {
                get {
                    return ((int)(this[this.tableTCHANNEL_SETTINGS.SYNCRO_GROUP_IDColumn]));
                }
                set {
                    this[this.tableTCHANNEL_SETTINGS.SYNCRO_GROUP_IDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int CHANNEL_NUMBER {
                get {
                    return ((int)(this[this.tableTCHANNEL_SETTINGS.CHANNEL_NUMBERColumn]));
                }
                set {
                    this[this.tableTCHANNEL_SETTINGS.CHANNEL_NUMBERColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Guid POINT_SETTING_ID {
                get {
                    return ((global::System.Guid)(this[this.tableTCHANNEL_SETTINGS.POINT_SETTING_IDColumn]));
                }
                set {
                    this[this.tableTCHANNEL_SETTINGS.POINT_SETTING_IDColumn] = value;
                }
            }
        }
        
        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public partial class TCHANNEL_PARAMETER_LINKSRow : global::System.Data.DataRow {
            
            private TCHANNEL_PARAMETER_LINKSDataTable tableTCHANNEL_PARAMETER_LINKS;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal TCHANNEL_PARAMETER_LINKSRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableTCHANNEL_PARAMETER_LINKS = ((TCHANNEL_PARAMETER_LINKSDataTable)(this.Table));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Guid CHANNEL_SETTING_ID {
                get {
                    return ((global::System.Guid)(this[this.tableTCHANNEL_PARAMETER_LINKS.CHANNEL_SETTING_IDColumn]));
                }
                set {
                    this[this.tableTCHANNEL_PARAMETER_LINKS.CHANNEL_SETTING_IDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Guid PARAMETER_SETTING_ID {
                get {
                    return ((global::System.Guid)(this[this.tableTCHANNEL_PARAMETER_LINKS.PARAMETER_SETTING_IDColumn]));
                }
                set {
                    this[this.tableTCHANNEL_PARAMETER_LINKS.PARAMETER_SETTING_IDColumn] = value;
                }
            }
        }
        
        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public partial class TSPECTRUM_SETTINGSRow : global::System.Data.DataRow {
            
            private TSPECTRUM_SETTINGSDataTable tableTSPECTRUM_SETTINGS;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal TSPECTRUM_SETTINGSRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableTSPECTRUM_SETTINGS = ((TSPECTRUM_SETTINGSDataTable)(this.Table));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Guid SPECTRUM_SETTING_ID {
                get {
                    return ((global::System.Guid)(this[this.tableTSPECTRUM_SETTINGS.SPECTRUM_SETTING_IDColumn]));
                }
                set {
                    this[this.tableTSPECTRUM_SETTINGS.SPECTRUM_SETTING_IDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Guid WAVE_SETTING_ID {
                get {
                    return ((global::System.Guid)(this[this.tableTSPECTRUM_SETTINGS.WAVE_SETTING_IDColumn]));
                }
                set {
                    this[this.tableTSPECTRUM_SETTINGS.WAVE_SETTING_IDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int SPECTRUM_TYPE_ID {
                get {
                    return ((int)(this[this.tableTSPECTRUM_SETTINGS.SPECTRUM_TYPE_IDColumn]));
                }
                set {
                    this[this.tableTSPECTRUM_SETTINGS.SPECTRUM_TYPE_IDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public float SPECTRUM_HIGH_FREQUENCY {
                get {
                    return ((float)(this[this.tableTSPECTRUM_SETTINGS.SPECTRUM_HIGH_FREQUENCYColumn]));
                }
                set {
                    this[this.tableTSPECTRUM_SETTINGS.SPECTRUM_HIGH_FREQUENCYColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public float SPECTRUM_LOW_FREQUENCY {
                get {
                    return ((float)(this[this.tableTSPECTRUM_SETTINGS.SPECTRUM_LOW_FREQUENCYColumn]));
                }
                set {
                    this[this.tableTSPECTRUM_SETTINGS.SPECTRUM_LOW_FREQUENCYColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int LINES {
                get {
                    return ((int)(this[this.tableTSPECTRUM_SETTINGS.LINESColumn]));
                }
                set {
                    this[this.tableTSPECTRUM_SETTINGS.LINESColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int WINDOW_TYPE_ID {
                get {
                    return ((int)(this[this.tableTSPECTRUM_SETTINGS.WINDOW_TYPE_IDColumn]));
                }
                set {
                    this[this.tableTSPECTRUM_SETTINGS.WINDOW_TYPE_IDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public float OVERLAP_VALUE {
                get {
                    return ((float)(this[this.tableTSPECTRUM_SETTINGS.OVERLAP_VALUEColumn]));
                }
                set {
                    this[this.tableTSPECTRUM_SETTINGS.OVERLAP_VALUEColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int SPECTRUM_AVERAGE_TYPE_ID {
                get {
                    return ((int)(this[this.tableTSPECTRUM_SETTINGS.SPECTRUM_AVERAGE_TYPE_IDColumn]));
                }
                set {
                    this[this.tableTSPECTRUM_SETTINGS.SPECTRUM_AVERAGE_TYPE_IDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int SPECTRUM_AVERAGE_SYNC_TYPE_ID {
                get {
                    return ((int)(this[this.tableTSPECTRUM_SETTINGS.SPECTRUM_AVERAGE_SYNC_TYPE_IDColumn]));
                }
                set {
                    this[this.tableTSPECTRUM_SETTINGS.SPECTRUM_AVERAGE_SYNC_TYPE_IDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public float SPECTRUM_AVERAGE_ATTENUATION {
                get {
                    return ((float)(this[this.tableTSPECTRUM_SETTINGS.SPECTRUM_AVERAGE_ATTENUATIONColumn]));
                }
                set {
                    this[this.tableTSPECTRUM_SETTINGS.SPECTRUM_AVERAGE_ATTENUATIONColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int SPECTRUM_AVERAGE_NUMBER {
                get {
                    return ((int)(this[this.tableTSPECTRUM_SETTINGS.SPECTRUM_AVERAGE_NUMBERColumn]));
                }
                set {
                    this[this.tableTSPECTRUM_SETTINGS.SPECTRUM_AVERAGE_NUMBERColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string COMMENT {
                get {
                    try {
                        return ((string)(this[this.tableTSPECTRUM_SETTINGS.COMMENTColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'COMMENT\' in table \'TSPECTRUM_SETTINGS\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableTSPECTRUM_SETTINGS.COMMENTColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsCOMMENTNull() {
                return this.IsNull(this.tableTSPECTRUM_SETTINGS.COMMENTColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetCOMMENTNull() {
                this[this.tableTSPECTRUM_SETTINGS.COMMENTColumn] = global::System.Convert.DBNull;
            }
        }
        
        public partial class TWAVE_SETTINGSRow : global::System.Data.DataRow {
            
            private TWAVE_SETTINGSDataTable tableTWAVE_SETTINGS;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal TWAVE_SETTINGSRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableTWAVE_SETTINGS = ((TWAVE_SETTINGSDataTable)(this.Table));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Guid WAVE_SETTING_ID {
                get {
                    return ((global::System.Guid)(this[this.tableTWAVE_SETTINGS.WAVE_SETTING_IDColumn]));
                }
                set {
                    this[this.tableTWAVE_SETTINGS.WAVE_SETTING_IDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Guid PARAMETER_SETTING_ID {
                get {
                    return ((global::System.Guid)(this[this.tableTWAVE_SETTINGS.PARAMETER_SETTING_IDColumn]));
                }
                set {
                    this[this.tableTWAVE_SETTINGS.PARAMETER_SETTING_IDColumn] = value;
                }
            }
        }
        
        public partial class TREGION_SETTINGSRow : global::System.Data.DataRow {
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public float HIGH_WARNING_LEVEL {
                get {
                    return ((float)(this[this.tableTREGION_SETTINGS.HIGH_WARNING_LEVELColumn]));
                }
                set {
                    this[this.tableTREGION_SETTINGS.HIGH_WARNING_LEVELColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public float LOW_ALARM_LEVEL {
                get {
                    return ((float)(this[this.tableTREGION_SETTINGS.LOW_ALARM_LEVELColumn]));
                }
                set {
                    this[this.tableTREGION_SETTINGS.LOW_ALARM_LEVELColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public float LOW_WARNING_LEVEL {
                get {
                    return ((float)(this[this.tableTREGION_SETTINGS.LOW_WARNING_LEVELColumn]));
                }
                set {
                    this[this.tableTREGION_SETTINGS.LOW_WARNING_LEVELColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public short HAVE_HIGH_ALARM_LEVEL {
                get {
                    return ((short)(this[this.tableTREGION_SETTINGS.HAVE_HIGH_ALARM_LEVELColumn]));
                }
                set {
                    this[this.tableTREGION_SETTINGS.HAVE_HIGH_ALARM_LEVELColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public short HAVE_HIGH_WARNING_LEVEL {
                get {
                    return ((short)(this[this.tableTREGION_SETTINGS.HAVE_HIGH_WARNING_LEVELColumn]));
                }
                set {
                    this[this.tableTREGION_SETTINGS.HAVE_HIGH_WARNING_LEVELColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public short HAVE_LOW_ALARM_LEVEL {
                get {
                    return ((short)(this[this.tableTREGION_SETTINGS.HAVE_LOW_ALARM_LEVELColumn]));
                }
                set {
                    this[this.tableTREGION_SETTINGS.HAVE_LOW_ALARM_LEVELColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public short HAVE_LOW_WARNING_LEVEL {
                get {
                    return ((short)(this[this.tableTREGION_SETTINGS.HAVE_LOW_WARNING_LEVELColumn]));
                }
                set {
                    this[this.tableTREGION_SETTINGS.HAVE_LOW_WARNING_LEVELColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int TIME_INTERVAL {
                get {
                    return ((int)(this[this.tableTREGION_SETTINGS.TIME_INTERVALColumn]));
                }
                set {
                    this[this.tableTREGION_SETTINGS.TIME_INTERVALColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int TIME_DELAY {
                get {
                    return ((int)(this[this.tableTREGION_SETTINGS.TIME_DELAYColumn]));
                }
                set {
                    this[this.tableTREGION_SETTINGS.TIME_DELAYColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public float HIGH_ALARM_HYSTERESIS {
                get {
                    return ((float)(this[this.tableTREGION_SETTINGS.HIGH_ALARM_HYSTERESISColumn]));
                }
                set {
                    this[this.tableTREGION_SETTINGS.HIGH_ALARM_HYSTERESISColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public float LOW_ALARM_HYSTERESIS {
                get {
                    return ((float)(this[this.tableTREGION_SETTINGS.LOW_ALARM_HYSTERESISColumn]));
                }
                set {
                    this[this.tableTREGION_SETTINGS.LOW_ALARM_HYSTERESISColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public float HIGH_WARNING_HYSTERESIS {
                get {
                    return ((float)(this[this.tableTREGION_SETTINGS.HIGH_WARNING_HYSTERESISColumn]));
                }
                set {
                    this[this.tableTREGION_SETTINGS.HIGH_WARNING_HYSTERESISColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public float LOW_WARNING_HYSTERESIS {
                get {
                    return ((float)(this[this.tableTREGION_SETTINGS.LOW_WARNING_HYSTERESISColumn]));
                }
                set {
                    this[this.tableTREGION_SETTINGS.LOW_WARNING_HYSTERESISColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int LIFE_REMAINING {
                get {
                    return ((int)(this[this.tableTREGION_SETTINGS.LIFE_REMAININGColumn]));
                }
                set {
                    this[this.tableTREGION_SETTINGS.LIFE_REMAININGColumn] = value;
                }
            }
        }
        
        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public partial class TRELBAND_SETTINGSRow : global::System.Data.DataRow {
            
            private TRELBAND_SETTINGSDataTable tableTRELBAND_SETTINGS;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal TRELBAND_SETTINGSRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableTRELBAND_SETTINGS = ((TRELBAND_SETTINGSDataTable)(this.Table));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Guid RELBAND_SETTING_ID {
                get {
                    return ((global::System.Guid)(this[this.tableTRELBAND_SETTINGS.RELBAND_SETTING_IDColumn]));
                }
                set {
                    this[this.tableTRELBAND_SETTINGS.RELBAND_SETTING_IDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Guid ROTATION_SETTING_ID {
                get {
                    return ((global::System.Guid)(this[this.tableTRELBAND_SETTINGS.ROTATION_SETTING_IDColumn]));
                }
                set {
                    this[this.tableTRELBAND_SETTINGS.ROTATION_SETTING_IDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Guid BAND_SETTING_ID {
                get {
                    return ((global::System.Guid)(this[this.tableTRELBAND_SETTINGS.BAND_SETTING_IDColumn]));
                }
                set {
                    this[this.tableTRELBAND_SETTINGS.BAND_SETTING_IDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public float KOEFFICIENT {
                get {
                    return ((float)(this[this.tableTRELBAND_SETTINGS.KOEFFICIENTColumn]));
                }
                set {
                    this[this.tableTRELBAND_SETTINGS.KOEFFICIENTColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int TYPE_RANGES_ID {
                get {
                    return ((int)(this[this.tableTRELBAND_SETTINGS.TYPE_RANGES_IDColumn]));
                }
                set {
                    this[this.tableTRELBAND_SETTINGS.TYPE_RANGES_IDColumn] = value;
                }
            }
        }
        
        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public partial class TREMBAND_SETTINGSRow : global::System.Data.DataRow {
            
            private TREMBAND_SETTINGSDataTable tableTREMBAND_SETTINGS;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal TREMBAND_SETTINGSRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableTREMBAND_SETTINGS = ((TREMBAND_SETTINGSDataTable)(this.Table));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Guid REMBAND_SETTING_ID {
                get {
                    return ((global::System.Guid)(this[this.tableTREMBAND_SETTINGS.REMBAND_SETTING_IDColumn]));
                }
                set {
                    this[this.tableTREMBAND_SETTINGS.REMBAND_SETTING_IDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Guid BAND_SETTING_ID {
                get {
                    return ((global::System.Guid)(this[this.tableTREMBAND_SETTINGS.BAND_SETTING_IDColumn]));
                }
                set {
                    this[this.tableTREMBAND_SETTINGS.BAND_SETTING_IDColumn] = value;
                }
            }
        }
        
        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public partial class TREMBAND_RELBAND_LINKSRow : global::System.Data.DataRow {
            
            private TREMBAND_RELBAND_LINKSDataTable tableTREMBAND_RELBAND_LINKS;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal TREMBAND_RELBAND_LINKSRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableTREMBAND_RELBAND_LINKS = ((TREMBAND_RELBAND_LINKSDataTable)(this.Table));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Guid REMBAND_SETTING_ID {
                get {
                    return ((global::System.Guid)(this[this.tableTREMBAND_RELBAND_LINKS.REMBAND_SETTING_IDColumn]));
                }
                set {
                    this[this.tableTREMBAND_RELBAND_LINKS.REMBAND_SETTING_IDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Guid BAND_SETTING_ID {
                get {
                    return ((global::System.Guid)(this[this.tableTREMBAND_RELBAND_LINKS.BAND_SETTING_IDColumn]));
                }
                set {
                    this[this.tableTREMBAND_RELBAND_LINKS.BAND_SETTING_IDColumn] = value;
                }
            }
        }
        
        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public partial class TPARENT_CHANNEL_PARAMETER_LINKSRow : global::System.Data.DataRow {
            
            private TPARENT_CHANNEL_PARAMETER_LINKSDataTable tableTPARENT_CHANNEL_PARAMETER_LINKS;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal TPARENT_CHANNEL_PARAMETER_LINKSRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableTPARENT_CHANNEL_PARAMETER_LINKS = ((TPARENT_CHANNEL_PARAMETER_LINKSDataTable)(this.Table));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Guid CHANNEL_SETTING_ID {
                get {
                    return ((global::System.Guid)(this[this.tableTPARENT_CHANNEL_PARAMETER_LINKS.CHANNEL_SETTING_IDColumn]));
                }
                set {
                    this[this.tableTPARENT_CHANNEL_PARAMETER_LINKS.CHANNEL_SETTING_IDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Guid PARAMETER_SETTING_ID {
                get {
                    return ((global::System.Guid)(this[this.tableTPARENT_CHANNEL_PARAMETER_LINKS.PARAMETER_SETTING_IDColumn]));
                }
                set {
                    this[this.tableTPARENT_CHANNEL_PARAMETER_LINKS.PARAMETER_SETTING_IDColumn] = value;
                }
            }
        }
        
        /// <summary>
        ///Row event argument class
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class TELEMENT_MODEL_SETTINGSRowChangeEvent : global::System.EventArgs {
            
            private TELEMENT_MODEL_SETTINGSRow eventRow;
            
            private global::System.Data.DataRowAction eventAction;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TELEMENT_MODEL_SETTINGSRowChangeEvent(TELEMENT_MODEL_SETTINGSRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TELEMENT_MODEL_SETTINGSRow Row {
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
        public class TPOINT_EM_SETTINGS_LINKSRowChangeEvent : global::System.EventArgs {
            
            private TPOINT_EM_SETTINGS_LINKSRow eventRow;
            
            private global::System.Data.DataRowAction eventAction;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TPOINT_EM_SETTINGS_LINKSRowChangeEvent(TPOINT_EM_SETTINGS_LINKSRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TPOINT_EM_SETTINGS_LINKSRow Row {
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
        public class TCHANNEL_SETTINGSRowChangeEvent : global::System.EventArgs {
            
            private TCHANNEL_SETTINGSRow eventRow;
            
            private global::System.Data.DataRowAction eventAction;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TCHANNEL_SETTINGSRowChangeEvent(TCHANNEL_SETTINGSRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TCHANNEL_SETTINGSRow Row {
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
        public class TCHANNEL_PARAMETER_LINKSRowChangeEvent : global::System.EventArgs {
            
            private TCHANNEL_PARAMETER_LINKSRow eventRow;
            
            private global::System.Data.DataRowAction eventAction;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TCHANNEL_PARAMETER_LINKSRowChangeEvent(TCHANNEL_PARAMETER_LINKSRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TCHANNEL_PARAMETER_LINKSRow Row {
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
        public class TPARAMETER_SETTINGSRowChangeEvent : global::System.EventArgs {
            
            private TPARAMETER_SETTINGSRow eventRow;
            
            private global::System.Data.DataRowAction eventAction;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TPARAMETER_SETTINGSRowChangeEvent(TPARAMETER_SETTINGSRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TPARAMETER_SETTINGSRow Row {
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
        public class TPARAMS_IN_EM_LINKSRowChangeEvent : global::System.EventArgs {
            
            private TPARAMS_IN_EM_LINKSRow eventRow;
            
            private global::System.Data.DataRowAction eventAction;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TPARAMS_IN_EM_LINKSRowChangeEvent(TPARAMS_IN_EM_LINKSRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TPARAMS_IN_EM_LINKSRow Row {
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
        public class TROTATION_SETTINGSRowChangeEvent : global::System.EventArgs {
            
            private TROTATION_SETTINGSRow eventRow;
            
            private global::System.Data.DataRowAction eventAction;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TROTATION_SETTINGSRowChangeEvent(TROTATION_SETTINGSRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TROTATION_SETTINGSRow Row {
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
        public class TPHASE_SETTINGSRowChangeEvent : global::System.EventArgs {
            
            private TPHASE_SETTINGSRow eventRow;
            
            private global::System.Data.DataRowAction eventAction;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TPHASE_SETTINGSRowChangeEvent(TPHASE_SETTINGSRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TPHASE_SETTINGSRow Row {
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
        public class TFORMULA_SETTINGSRowChangeEvent : global::System.EventArgs {
            
            private TFORMULA_SETTINGSRow eventRow;
            
            private global::System.Data.DataRowAction eventAction;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TFORMULA_SETTINGSRowChangeEvent(TFORMULA_SETTINGSRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TFORMULA_SETTINGSRow Row {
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
        public class TBAND_SETTINGSRowChangeEvent : global::System.EventArgs {
            
            private TBAND_SETTINGSRow eventRow;
            
            private global::System.Data.DataRowAction eventAction;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TBAND_SETTINGSRowChangeEvent(TBAND_SETTINGSRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TBAND_SETTINGSRow Row {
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
        public class TREGION_SETTINGSRowChangeEvent : global::System.EventArgs {
            
            private TREGION_SETTINGSRow eventRow;
            
            private global::System.Data.DataRowAction eventAction;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TREGION_SETTINGSRowChangeEvent(TREGION_SETTINGSRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TREGION_SETTINGSRow Row {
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
        public class TRELBAND_SETTINGSRowChangeEvent : global::System.EventArgs {
            
            private TRELBAND_SETTINGSRow eventRow;
            
            private global::System.Data.DataRowAction eventAction;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TRELBAND_SETTINGSRowChangeEvent(TRELBAND_SETTINGSRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TRELBAND_SETTINGSRow Row {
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
        public class TREMBAND_SETTINGSRowChangeEvent : global::System.EventArgs {
            
            private TREMBAND_SETTINGSRow eventRow;
            
            private global::System.Data.DataRowAction eventAction;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TREMBAND_SETTINGSRowChangeEvent(TREMBAND_SETTINGSRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TREMBAND_SETTINGSRow Row {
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
        public class TREMBAND_RELBAND_LINKSRowChangeEvent : global::System.EventArgs {
            
            private TREMBAND_RELBAND_LINKSRow eventRow;
            
            private global::System.Data.DataRowAction eventAction;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TREMBAND_RELBAND_LINKSRowChangeEvent(TREMBAND_RELBAND_LINKSRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TREMBAND_RELBAND_LINKSRow Row {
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
        public class TPARENT_CHANNEL_PARAMETER_LINKSRowChangeEvent : global::System.EventArgs {
            
            private TPARENT_CHANNEL_PARAMETER_LINKSRow eventRow;
            
            private global::System.Data.DataRowAction eventAction;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TPARENT_CHANNEL_PARAMETER_LINKSRowChangeEvent(TPARENT_CHANNEL_PARAMETER_LINKSRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TPARENT_CHANNEL_PARAMETER_LINKSRow Row {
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
