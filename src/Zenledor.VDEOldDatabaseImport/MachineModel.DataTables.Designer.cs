#pragma warning disable 1591

namespace Zenledor.VDEOldDatabaseImport {
    
    
    /// <summary>
    ///Represents a strongly typed in-memory cache of data.
    ///</summary>
    [global::System.Serializable()]
    public partial class MachineModel : global::System.Data.DataSet {
        
        private TMACHINE_MODEL_SETTINGSDataTable tableTMACHINE_MODEL_SETTINGS;
        private TONL_DEV_MODEL_MM_SETTING_LINKSDataTable tableTONL_DEV_MODEL_MM_SETTING_LINKS;
        private TONLINE_DEVICE_MODELSDataTable tableTONLINE_DEVICE_MODELS;
        private TONL_DEV_SAU_CH_LINKSDataTable tableTONL_DEV_SAU_CH_LINKS;
        private TONL_DEV_TACHO_CH_LINKSDataTable tableTONL_DEV_TACHO_CH_LINKS;
        private TONL_DEV_VIBRO_CH_LINKSDataTable tableTONL_DEV_VIBRO_CH_LINKS;
        private TFAMILYDataTable tableTFAMILY;
        private TPOINT_MM_SETTINGS_LINKSDataTable tableTPOINT_MM_SETTINGS_LINKS;
        private TPARAMETERS_FAMILY_LINKSDataTable tableTPARAMETERS_FAMILY_LINKS;
        private TPOINTDataTable tableTPOINT;
        private TPOINT_SETTINGSDataTable tableTPOINT_SETTINGS;
        private TELEMENT_MODEL_IN_MM_SETTINGSDataTable tableTELEMENT_MODEL_IN_MM_SETTINGS;
        private TPARAMS_IN_MM_LINKSDataTable tableTPARAMS_IN_MM_LINKS;
        private TPARAMETER_MM_SETTINGS_LINKSDataTable tableTPARAMETER_MM_SETTINGS_LINKS;
        private TCHANNEL_SETTINGSDataTable tableTCHANNEL_SETTINGS;
        private TPARAMETER_SETTINGSDataTable tableTPARAMETER_SETTINGS;
        private TREGION_SETTINGSDataTable tableTREGION_SETTINGS;
        private TPOINT_ELEMENT_MM_LINKSDataTable tableTPOINT_ELEMENT_MM_LINKS;
        private TCHANNEL_PARAMETER_LINKSDataTable tableTCHANNEL_PARAMETER_LINKS;
        private TROTATION_FREQUENCY_LINKSDataTable tableTROTATION_FREQUENCY_LINKS;
        private TFORMULA_SETTINGSDataTable tableTFORMULA_SETTINGS;
        private TPARENT_CHANNEL_PARAMETER_LINKSDataTable tableTPARENT_CHANNEL_PARAMETER_LINKS;
        private global::System.Data.DataRelation relationFK1_TONL_DEV_MODEL_MM_SETTING_LINKS;
        private global::System.Data.DataRelation relationFK2_TONL_DEV_MODEL_MM_SETTING_LINKS;
        private global::System.Data.DataRelation relationFK2_TONL_DEV_SAU_CH_LINKS;
        private global::System.Data.DataRelation relationFK2_TONL_DEV_TACHO_CH_LINKS;
        private global::System.Data.DataRelation relationFK2_TONL_DEV_VIBRO_CH_LINKS;
        private global::System.Data.DataRelation relationFK1_TFAMILY;
        private global::System.Data.DataRelation relationFK2_TPOINT_MM_SETTINGS_LINKS;
        private global::System.Data.DataRelation relationFK1_TPARAMETERS_FAMILY_LINKS;
        private global::System.Data.DataRelation relationFK1_TPOINT_MM_SETTINGS_LINKS;
        private global::System.Data.DataRelation relationFK1_TPOINT;
        private global::System.Data.DataRelation relationFK1_TELEMENT_MODEL_IN_MM_SETTINGS;
        private global::System.Data.DataRelation relationFK1_TPARAMS_IN_MM_LINKS;
        private global::System.Data.DataRelation relationFK2_TPARAMETER_MM_SETTINGS_LINKS;
        private global::System.Data.DataRelation relationFK1_TONL_DEV_SAU_CH_LINKS;
        private global::System.Data.DataRelation relationFK1_TONL_DEV_TACHO_CH_LINKS;
        private global::System.Data.DataRelation relationFK1_TONL_DEV_VIBRO_CH_LINKS;
        private global::System.Data.DataRelation relationFK1_TCHANNEL_SETTINGS;
        private global::System.Data.DataRelation relationFK2_TPARAMS_IN_MM_LINKS;
        private global::System.Data.DataRelation relationFK3_TPARAMS_IN_MM_LINKS;
        private global::System.Data.DataRelation relationFK1_TPARAMETER_MM_SETTINGS_LINKS;
        private global::System.Data.DataRelation relationFK1_TREGION_SETTINGS;
        private global::System.Data.DataRelation relationFK1_TPOINT_ELEMENT_MM_LINKS;
        private global::System.Data.DataRelation relationFK2_TPOINT_ELEMENT_MM_LINKS;
        private global::System.Data.DataRelation relationFK1_TCHANNEL_PARAMETER_LINKS;
        private global::System.Data.DataRelation relationFK2_TCHANNEL_PARAMETER_LINKS;
        private global::System.Data.DataRelation relationFK2_TROTATION_FREQUENCY_LINKS;
        private global::System.Data.DataRelation relationFK4_TPARAMETERS_FAMILY_LINKS;
        private global::System.Data.DataRelation relationFK2_TPARAMETERS_FAMILY_LINKS;
        private global::System.Data.DataRelation relationFK3_TPARAMETERS_FAMILY_LINKS;
        private global::System.Data.DataRelation relationFK3_TROTATION_FREQUENCY_LINKS;
        private global::System.Data.DataRelation relationFK1_TFORMULA_SETTINGS;
        private global::System.Data.DataRelation relationTCHANNEL_SETTINGS_TPARENT_CHANNEL_PARAMETER_LINKS;
        private global::System.Data.DataRelation relationTPARAMETER_SETTINGS_TPARENT_CHANNEL_PARAMETER_LINKS;
        private global::System.Data.SchemaSerializationMode _schemaSerializationMode = global::System.Data.SchemaSerializationMode.IncludeSchema;
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public MachineModel() {
            this.BeginInit();
            this.InitClass();
            global::System.ComponentModel.CollectionChangeEventHandler schemaChangedHandler = new global::System.ComponentModel.CollectionChangeEventHandler(this.SchemaChanged);
            base.Tables.CollectionChanged += schemaChangedHandler;
            base.Relations.CollectionChanged += schemaChangedHandler;
            this.EndInit();
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected MachineModel(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) : 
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
                if ((ds.Tables["TMACHINE_MODEL_SETTINGS"] != null)) {
                    base.Tables.Add(new TMACHINE_MODEL_SETTINGSDataTable(ds.Tables["TMACHINE_MODEL_SETTINGS"]));
                }
                if ((ds.Tables["TONL_DEV_MODEL_MM_SETTING_LINKS"] != null)) {
                    base.Tables.Add(new TONL_DEV_MODEL_MM_SETTING_LINKSDataTable(ds.Tables["TONL_DEV_MODEL_MM_SETTING_LINKS"]));
                }
                if ((ds.Tables["TONLINE_DEVICE_MODELS"] != null)) {
                    base.Tables.Add(new TONLINE_DEVICE_MODELSDataTable(ds.Tables["TONLINE_DEVICE_MODELS"]));
                }
                if ((ds.Tables["TONL_DEV_SAU_CH_LINKS"] != null)) {
                    base.Tables.Add(new TONL_DEV_SAU_CH_LINKSDataTable(ds.Tables["TONL_DEV_SAU_CH_LINKS"]));
                }
                if ((ds.Tables["TONL_DEV_TACHO_CH_LINKS"] != null)) {
                    base.Tables.Add(new TONL_DEV_TACHO_CH_LINKSDataTable(ds.Tables["TONL_DEV_TACHO_CH_LINKS"]));
                }
                if ((ds.Tables["TONL_DEV_VIBRO_CH_LINKS"] != null)) {
                    base.Tables.Add(new TONL_DEV_VIBRO_CH_LINKSDataTable(ds.Tables["TONL_DEV_VIBRO_CH_LINKS"]));
                }
                if ((ds.Tables["TFAMILY"] != null)) {
                    base.Tables.Add(new TFAMILYDataTable(ds.Tables["TFAMILY"]));
                }
                if ((ds.Tables["TPOINT_MM_SETTINGS_LINKS"] != null)) {
                    base.Tables.Add(new TPOINT_MM_SETTINGS_LINKSDataTable(ds.Tables["TPOINT_MM_SETTINGS_LINKS"]));
                }
                if ((ds.Tables["TPARAMETERS_FAMILY_LINKS"] != null)) {
                    base.Tables.Add(new TPARAMETERS_FAMILY_LINKSDataTable(ds.Tables["TPARAMETERS_FAMILY_LINKS"]));
                }
                if ((ds.Tables["TPOINT"] != null)) {
                    base.Tables.Add(new TPOINTDataTable(ds.Tables["TPOINT"]));
                }
                if ((ds.Tables["TPOINT_SETTINGS"] != null)) {
                    base.Tables.Add(new TPOINT_SETTINGSDataTable(ds.Tables["TPOINT_SETTINGS"]));
                }
                if ((ds.Tables["TELEMENT_MODEL_IN_MM_SETTINGS"] != null)) {
                    base.Tables.Add(new TELEMENT_MODEL_IN_MM_SETTINGSDataTable(ds.Tables["TELEMENT_MODEL_IN_MM_SETTINGS"]));
                }
                if ((ds.Tables["TPARAMS_IN_MM_LINKS"] != null)) {
                    base.Tables.Add(new TPARAMS_IN_MM_LINKSDataTable(ds.Tables["TPARAMS_IN_MM_LINKS"]));
                }
                if ((ds.Tables["TPARAMETER_MM_SETTINGS_LINKS"] != null)) {
                    base.Tables.Add(new TPARAMETER_MM_SETTINGS_LINKSDataTable(ds.Tables["TPARAMETER_MM_SETTINGS_LINKS"]));
                }
                if ((ds.Tables["TCHANNEL_SETTINGS"] != null)) {
                    base.Tables.Add(new TCHANNEL_SETTINGSDataTable(ds.Tables["TCHANNEL_SETTINGS"]));
                }
                if ((ds.Tables["TPARAMETER_SETTINGS"] != null)) {
                    base.Tables.Add(new TPARAMETER_SETTINGSDataTable(ds.Tables["TPARAMETER_SETTINGS"]));
                }
                if ((ds.Tables["TREGION_SETTINGS"] != null)) {
                    base.Tables.Add(new TREGION_SETTINGSDataTable(ds.Tables["TREGION_SETTINGS"]));
                }
                if ((ds.Tables["TPOINT_ELEMENT_MM_LINKS"] != null)) {
                    base.Tables.Add(new TPOINT_ELEMENT_MM_LINKSDataTable(ds.Tables["TPOINT_ELEMENT_MM_LINKS"]));
                }
                if ((ds.Tables["TCHANNEL_PARAMETER_LINKS"] != null)) {
                    base.Tables.Add(new TCHANNEL_PARAMETER_LINKSDataTable(ds.Tables["TCHANNEL_PARAMETER_LINKS"]));
                }
                if ((ds.Tables["TROTATION_FREQUENCY_LINKS"] != null)) {
                    base.Tables.Add(new TROTATION_FREQUENCY_LINKSDataTable(ds.Tables["TROTATION_FREQUENCY_LINKS"]));
                }
                if ((ds.Tables["TFORMULA_SETTINGS"] != null)) {
                    base.Tables.Add(new TFORMULA_SETTINGSDataTable(ds.Tables["TFORMULA_SETTINGS"]));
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
        public TMACHINE_MODEL_SETTINGSDataTable TMACHINE_MODEL_SETTINGS {
            get {
                return this.tableTMACHINE_MODEL_SETTINGS;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.ComponentModel.Browsable(false)]
        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Content)]
        public TONL_DEV_MODEL_MM_SETTING_LINKSDataTable TONL_DEV_MODEL_MM_SETTING_LINKS {
            get {
                return this.tableTONL_DEV_MODEL_MM_SETTING_LINKS;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.ComponentModel.Browsable(false)]
        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Content)]
        public TONLINE_DEVICE_MODELSDataTable TONLINE_DEVICE_MODELS {
            get {
                return this.tableTONLINE_DEVICE_MODELS;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.ComponentModel.Browsable(false)]
        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Content)]
        public TONL_DEV_SAU_CH_LINKSDataTable TONL_DEV_SAU_CH_LINKS {
            get {
                return this.tableTONL_DEV_SAU_CH_LINKS;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.ComponentModel.Browsable(false)]
        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Content)]
        public TONL_DEV_TACHO_CH_LINKSDataTable TONL_DEV_TACHO_CH_LINKS {
            get {
                return this.tableTONL_DEV_TACHO_CH_LINKS;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.ComponentModel.Browsable(false)]
        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Content)]
        public TONL_DEV_VIBRO_CH_LINKSDataTable TONL_DEV_VIBRO_CH_LINKS {
            get {
                return this.tableTONL_DEV_VIBRO_CH_LINKS;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.ComponentModel.Browsable(false)]
        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Content)]
        public TFAMILYDataTable TFAMILY {
            get {
                return this.tableTFAMILY;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.ComponentModel.Browsable(false)]
        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Content)]
        public TPOINT_MM_SETTINGS_LINKSDataTable TPOINT_MM_SETTINGS_LINKS {
            get {
                return this.tableTPOINT_MM_SETTINGS_LINKS;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.ComponentModel.Browsable(false)]
        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Content)]
        public TPARAMETERS_FAMILY_LINKSDataTable TPARAMETERS_FAMILY_LINKS {
            get {
                return this.tableTPARAMETERS_FAMILY_LINKS;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.ComponentModel.Browsable(false)]
        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Content)]
        public TPOINTDataTable TPOINT {
            get {
                return this.tableTPOINT;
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
        public TELEMENT_MODEL_IN_MM_SETTINGSDataTable TELEMENT_MODEL_IN_MM_SETTINGS {
            get {
                return this.tableTELEMENT_MODEL_IN_MM_SETTINGS;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.ComponentModel.Browsable(false)]
        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Content)]
        public TPARAMS_IN_MM_LINKSDataTable TPARAMS_IN_MM_LINKS {
            get {
                return this.tableTPARAMS_IN_MM_LINKS;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.ComponentModel.Browsable(false)]
        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Content)]
        public TPARAMETER_MM_SETTINGS_LINKSDataTable TPARAMETER_MM_SETTINGS_LINKS {
            get {
                return this.tableTPARAMETER_MM_SETTINGS_LINKS;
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
        public TPARAMETER_SETTINGSDataTable TPARAMETER_SETTINGS {
            get {
                return this.tableTPARAMETER_SETTINGS;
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
        public TPOINT_ELEMENT_MM_LINKSDataTable TPOINT_ELEMENT_MM_LINKS {
            get {
                return this.tableTPOINT_ELEMENT_MM_LINKS;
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
        public TROTATION_FREQUENCY_LINKSDataTable TROTATION_FREQUENCY_LINKS {
            get {
                return this.tableTROTATION_FREQUENCY_LINKS;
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
            MachineModel cln = ((MachineModel)(base.Clone()));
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
        private void SchemaChanged(object sender, global::System.ComponentModel.CollectionChangeEventArgs e) {
            if ((e.Action == global::System.ComponentModel.CollectionChangeAction.Remove)) {
                this.InitVars();
            }
        }
        
        public delegate void TMACHINE_MODEL_SETTINGSRowChangeEventHandler(object sender, TMACHINE_MODEL_SETTINGSRowChangeEvent e);
        
        public delegate void TONL_DEV_MODEL_MM_SETTING_LINKSRowChangeEventHandler(object sender, TONL_DEV_MODEL_MM_SETTING_LINKSRowChangeEvent e);
        
        public delegate void TONLINE_DEVICE_MODELSRowChangeEventHandler(object sender, TONLINE_DEVICE_MODELSRowChangeEvent e);
        
        public delegate void TONL_DEV_SAU_CH_LINKSRowChangeEventHandler(object sender, TONL_DEV_SAU_CH_LINKSRowChangeEvent e);
        
        public delegate void TONL_DEV_TACHO_CH_LINKSRowChangeEventHandler(object sender, TONL_DEV_TACHO_CH_LINKSRowChangeEvent e);
        
        public delegate void TONL_DEV_VIBRO_CH_LINKSRowChangeEventHandler(object sender, TONL_DEV_VIBRO_CH_LINKSRowChangeEvent e);
        
        public delegate void TFAMILYRowChangeEventHandler(object sender, TFAMILYRowChangeEvent e);
        
        public delegate void TPOINT_MM_SETTINGS_LINKSRowChangeEventHandler(object sender, TPOINT_MM_SETTINGS_LINKSRowChangeEvent e);
        
        public delegate void TPARAMETERS_FAMILY_LINKSRowChangeEventHandler(object sender, TPARAMETERS_FAMILY_LINKSRowChangeEvent e);
        
        public delegate void TPOINTRowChangeEventHandler(object sender, TPOINTRowChangeEvent e);
        
        public delegate void TPOINT_SETTINGSRowChangeEventHandler(object sender, TPOINT_SETTINGSRowChangeEvent e);
        
        public delegate void TELEMENT_MODEL_IN_MM_SETTINGSRowChangeEventHandler(object sender, TELEMENT_MODEL_IN_MM_SETTINGSRowChangeEvent e);
        
        public delegate void TPARAMS_IN_MM_LINKSRowChangeEventHandler(object sender, TPARAMS_IN_MM_LINKSRowChangeEvent e);
        
        public delegate void TPARAMETER_MM_SETTINGS_LINKSRowChangeEventHandler(object sender, TPARAMETER_MM_SETTINGS_LINKSRowChangeEvent e);
        
        public delegate void TCHANNEL_SETTINGSRowChangeEventHandler(object sender, TCHANNEL_SETTINGSRowChangeEvent e);
        
        public delegate void TPARAMETER_SETTINGSRowChangeEventHandler(object sender, TPARAMETER_SETTINGSRowChangeEvent e);
        
        public delegate void TREGION_SETTINGSRowChangeEventHandler(object sender, TREGION_SETTINGSRowChangeEvent e);
        
        public delegate void TPOINT_ELEMENT_MM_LINKSRowChangeEventHandler(object sender, TPOINT_ELEMENT_MM_LINKSRowChangeEvent e);
        
        public delegate void TCHANNEL_PARAMETER_LINKSRowChangeEventHandler(object sender, TCHANNEL_PARAMETER_LINKSRowChangeEvent e);
        
        public delegate void TROTATION_FREQUENCY_LINKSRowChangeEventHandler(object sender, TROTATION_FREQUENCY_LINKSRowChangeEvent e);
        
        public delegate void TFORMULA_SETTINGSRowChangeEventHandler(object sender, TFORMULA_SETTINGSRowChangeEvent e);
        
        public delegate void TPARENT_CHANNEL_PARAMETER_LINKSRowChangeEventHandler(object sender, TPARENT_CHANNEL_PARAMETER_LINKSRowChangeEvent e);
        
        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        [global::System.Serializable()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public partial class TMACHINE_MODEL_SETTINGSDataTable : global::System.Data.DataTable, global::System.Collections.IEnumerable {
            
            private global::System.Data.DataColumn columnMACHINE_MODEL_SETTING_ID;
            
            private global::System.Data.DataColumn columnNAME;
            
            private global::System.Data.DataColumn columnCOMMENT;
            
            private global::System.Data.DataColumn columnPICTURE;
            
            private global::System.Data.DataColumn columnMANUFACTURER;
            
            private global::System.Data.DataColumn columnORDER_NUMBER;
            
            public event TMACHINE_MODEL_SETTINGSRowChangeEventHandler TMACHINE_MODEL_SETTINGSRowChanging;
            
            public event TMACHINE_MODEL_SETTINGSRowChangeEventHandler TMACHINE_MODEL_SETTINGSRowChanged;
            
            public event TMACHINE_MODEL_SETTINGSRowChangeEventHandler TMACHINE_MODEL_SETTINGSRowDeleting;
            
            public event TMACHINE_MODEL_SETTINGSRowChangeEventHandler TMACHINE_MODEL_SETTINGSRowDeleted;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TMACHINE_MODEL_SETTINGSDataTable() {
                this.TableName = "TMACHINE_MODEL_SETTINGS";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal TMACHINE_MODEL_SETTINGSDataTable(global::System.Data.DataTable table) {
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
            protected TMACHINE_MODEL_SETTINGSDataTable(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) : 
                    base(info, context) {
                this.InitVars();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn MACHINE_MODEL_SETTING_IDColumn {
                get {
                    return this.columnMACHINE_MODEL_SETTING_ID;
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
            public global::System.Data.DataColumn ORDER_NUMBERColumn {
                get {
                    return this.columnORDER_NUMBER;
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
            public TMACHINE_MODEL_SETTINGSRow this[int index] {
                get {
                    return ((TMACHINE_MODEL_SETTINGSRow)(this.Rows[index]));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void AddTMACHINE_MODEL_SETTINGSRow(TMACHINE_MODEL_SETTINGSRow row) {
                this.Rows.Add(row);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public virtual global::System.Collections.IEnumerator GetEnumerator() {
                return this.Rows.GetEnumerator();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public override global::System.Data.DataTable Clone() {
                TMACHINE_MODEL_SETTINGSDataTable cln = ((TMACHINE_MODEL_SETTINGSDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataTable CreateInstance() {
                return new TMACHINE_MODEL_SETTINGSDataTable();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal void InitVars() {
                this.columnMACHINE_MODEL_SETTING_ID = base.Columns["MACHINE_MODEL_SETTING_ID"];
                this.columnNAME = base.Columns["NAME"];
                this.columnCOMMENT = base.Columns["COMMENT"];
                this.columnPICTURE = base.Columns["PICTURE"];
                this.columnMANUFACTURER = base.Columns["MANUFACTURER"];
                this.columnORDER_NUMBER = base.Columns["ORDER_NUMBER"];
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            private void InitClass() {
                this.columnMACHINE_MODEL_SETTING_ID = new global::System.Data.DataColumn("MACHINE_MODEL_SETTING_ID", typeof(global::System.Guid), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnMACHINE_MODEL_SETTING_ID);
                this.columnNAME = new global::System.Data.DataColumn("NAME", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnNAME);
                this.columnCOMMENT = new global::System.Data.DataColumn("COMMENT", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCOMMENT);
                this.columnPICTURE = new global::System.Data.DataColumn("PICTURE", typeof(byte[]), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnPICTURE);
                this.columnMANUFACTURER = new global::System.Data.DataColumn("MANUFACTURER", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnMANUFACTURER);
                this.columnORDER_NUMBER = new global::System.Data.DataColumn("ORDER_NUMBER", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnORDER_NUMBER);
                this.Constraints.Add(new global::System.Data.UniqueConstraint("Constraint1", new global::System.Data.DataColumn[] {
                                this.columnMACHINE_MODEL_SETTING_ID}, true));
                this.columnMACHINE_MODEL_SETTING_ID.AllowDBNull = false;
                this.columnMACHINE_MODEL_SETTING_ID.Unique = true;
                this.columnNAME.AllowDBNull = false;
                this.columnMANUFACTURER.AllowDBNull = false;
                this.columnORDER_NUMBER.AllowDBNull = false;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TMACHINE_MODEL_SETTINGSRow NewTMACHINE_MODEL_SETTINGSRow() {
                return ((TMACHINE_MODEL_SETTINGSRow)(this.NewRow()));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new TMACHINE_MODEL_SETTINGSRow(builder);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Type GetRowType() {
                return typeof(TMACHINE_MODEL_SETTINGSRow);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.TMACHINE_MODEL_SETTINGSRowChanged != null)) {
                    this.TMACHINE_MODEL_SETTINGSRowChanged(this, new TMACHINE_MODEL_SETTINGSRowChangeEvent(((TMACHINE_MODEL_SETTINGSRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.TMACHINE_MODEL_SETTINGSRowChanging != null)) {
                    this.TMACHINE_MODEL_SETTINGSRowChanging(this, new TMACHINE_MODEL_SETTINGSRowChangeEvent(((TMACHINE_MODEL_SETTINGSRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.TMACHINE_MODEL_SETTINGSRowDeleted != null)) {
                    this.TMACHINE_MODEL_SETTINGSRowDeleted(this, new TMACHINE_MODEL_SETTINGSRowChangeEvent(((TMACHINE_MODEL_SETTINGSRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.TMACHINE_MODEL_SETTINGSRowDeleting != null)) {
                    this.TMACHINE_MODEL_SETTINGSRowDeleting(this, new TMACHINE_MODEL_SETTINGSRowChangeEvent(((TMACHINE_MODEL_SETTINGSRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void RemoveTMACHINE_MODEL_SETTINGSRow(TMACHINE_MODEL_SETTINGSRow row) {
                this.Rows.Remove(row);
            }
        }
        
        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        [global::System.Serializable()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public partial class TONL_DEV_MODEL_MM_SETTING_LINKSDataTable : global::System.Data.DataTable, global::System.Collections.IEnumerable {
            
            private global::System.Data.DataColumn columnMACHINE_MODEL_SETTING_ID;
            
            private global::System.Data.DataColumn columnONLINE_DEVICE_MODEL_ID;
            
            public event TONL_DEV_MODEL_MM_SETTING_LINKSRowChangeEventHandler TONL_DEV_MODEL_MM_SETTING_LINKSRowChanging;
            
            public event TONL_DEV_MODEL_MM_SETTING_LINKSRowChangeEventHandler TONL_DEV_MODEL_MM_SETTING_LINKSRowChanged;
            
            public event TONL_DEV_MODEL_MM_SETTING_LINKSRowChangeEventHandler TONL_DEV_MODEL_MM_SETTING_LINKSRowDeleting;
            
            public event TONL_DEV_MODEL_MM_SETTING_LINKSRowChangeEventHandler TONL_DEV_MODEL_MM_SETTING_LINKSRowDeleted;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TONL_DEV_MODEL_MM_SETTING_LINKSDataTable() {
                this.TableName = "TONL_DEV_MODEL_MM_SETTING_LINKS";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal TONL_DEV_MODEL_MM_SETTING_LINKSDataTable(global::System.Data.DataTable table) {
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
            protected TONL_DEV_MODEL_MM_SETTING_LINKSDataTable(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) : 
                    base(info, context) {
                this.InitVars();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn MACHINE_MODEL_SETTING_IDColumn {
                get {
                    return this.columnMACHINE_MODEL_SETTING_ID;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn ONLINE_DEVICE_MODEL_IDColumn {
                get {
                    return this.columnONLINE_DEVICE_MODEL_ID;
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
            public TONL_DEV_MODEL_MM_SETTING_LINKSRow this[int index] {
                get {
                    return ((TONL_DEV_MODEL_MM_SETTING_LINKSRow)(this.Rows[index]));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void AddTONL_DEV_MODEL_MM_SETTING_LINKSRow(TONL_DEV_MODEL_MM_SETTING_LINKSRow row) {
                this.Rows.Add(row);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public virtual global::System.Collections.IEnumerator GetEnumerator() {
                return this.Rows.GetEnumerator();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public override global::System.Data.DataTable Clone() {
                TONL_DEV_MODEL_MM_SETTING_LINKSDataTable cln = ((TONL_DEV_MODEL_MM_SETTING_LINKSDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataTable CreateInstance() {
                return new TONL_DEV_MODEL_MM_SETTING_LINKSDataTable();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal void InitVars() {
                this.columnMACHINE_MODEL_SETTING_ID = base.Columns["MACHINE_MODEL_SETTING_ID"];
                this.columnONLINE_DEVICE_MODEL_ID = base.Columns["ONLINE_DEVICE_MODEL_ID"];
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            private void InitClass() {
                this.columnMACHINE_MODEL_SETTING_ID = new global::System.Data.DataColumn("MACHINE_MODEL_SETTING_ID", typeof(global::System.Guid), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnMACHINE_MODEL_SETTING_ID);
                this.columnONLINE_DEVICE_MODEL_ID = new global::System.Data.DataColumn("ONLINE_DEVICE_MODEL_ID", typeof(global::System.Guid), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnONLINE_DEVICE_MODEL_ID);
                this.columnMACHINE_MODEL_SETTING_ID.AllowDBNull = false;
                this.columnONLINE_DEVICE_MODEL_ID.AllowDBNull = false;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TONL_DEV_MODEL_MM_SETTING_LINKSRow NewTONL_DEV_MODEL_MM_SETTING_LINKSRow() {
                return ((TONL_DEV_MODEL_MM_SETTING_LINKSRow)(this.NewRow()));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new TONL_DEV_MODEL_MM_SETTING_LINKSRow(builder);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Type GetRowType() {
                return typeof(TONL_DEV_MODEL_MM_SETTING_LINKSRow);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.TONL_DEV_MODEL_MM_SETTING_LINKSRowChanged != null)) {
                    this.TONL_DEV_MODEL_MM_SETTING_LINKSRowChanged(this, new TONL_DEV_MODEL_MM_SETTING_LINKSRowChangeEvent(((TONL_DEV_MODEL_MM_SETTING_LINKSRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.TONL_DEV_MODEL_MM_SETTING_LINKSRowChanging != null)) {
                    this.TONL_DEV_MODEL_MM_SETTING_LINKSRowChanging(this, new TONL_DEV_MODEL_MM_SETTING_LINKSRowChangeEvent(((TONL_DEV_MODEL_MM_SETTING_LINKSRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.TONL_DEV_MODEL_MM_SETTING_LINKSRowDeleted != null)) {
                    this.TONL_DEV_MODEL_MM_SETTING_LINKSRowDeleted(this, new TONL_DEV_MODEL_MM_SETTING_LINKSRowChangeEvent(((TONL_DEV_MODEL_MM_SETTING_LINKSRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.TONL_DEV_MODEL_MM_SETTING_LINKSRowDeleting != null)) {
                    this.TONL_DEV_MODEL_MM_SETTING_LINKSRowDeleting(this, new TONL_DEV_MODEL_MM_SETTING_LINKSRowChangeEvent(((TONL_DEV_MODEL_MM_SETTING_LINKSRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void RemoveTONL_DEV_MODEL_MM_SETTING_LINKSRow(TONL_DEV_MODEL_MM_SETTING_LINKSRow row) {
                this.Rows.Remove(row);
            }
        }
        
        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        [global::System.Serializable()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public partial class TONLINE_DEVICE_MODELSDataTable : global::System.Data.DataTable, global::System.Collections.IEnumerable {
            
            private global::System.Data.DataColumn columnONLINE_DEVICE_MODEL_ID;
            
            private global::System.Data.DataColumn columnDEVICE_TYPE_ID;
            
            private global::System.Data.DataColumn columnNAME;
            
            private global::System.Data.DataColumn columnVERSION;
            
            private global::System.Data.DataColumn columnMANUFACTURER;
            
            private global::System.Data.DataColumn columnCOMMENT;
            
            private global::System.Data.DataColumn columnORDER_NUMBER;
            
            public event TONLINE_DEVICE_MODELSRowChangeEventHandler TONLINE_DEVICE_MODELSRowChanging;
            
            public event TONLINE_DEVICE_MODELSRowChangeEventHandler TONLINE_DEVICE_MODELSRowChanged;
            
            public event TONLINE_DEVICE_MODELSRowChangeEventHandler TONLINE_DEVICE_MODELSRowDeleting;
            
            public event TONLINE_DEVICE_MODELSRowChangeEventHandler TONLINE_DEVICE_MODELSRowDeleted;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TONLINE_DEVICE_MODELSDataTable() {
                this.TableName = "TONLINE_DEVICE_MODELS";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal TONLINE_DEVICE_MODELSDataTable(global::System.Data.DataTable table) {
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
            protected TONLINE_DEVICE_MODELSDataTable(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) : 
                    base(info, context) {
                this.InitVars();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn ONLINE_DEVICE_MODEL_IDColumn {
                get {
                    return this.columnONLINE_DEVICE_MODEL_ID;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn DEVICE_TYPE_IDColumn {
                get {
                    return this.columnDEVICE_TYPE_ID;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn NAMEColumn {
                get {
                    return this.columnNAME;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn VERSIONColumn {
                get {
                    return this.columnVERSION;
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
            public global::System.Data.DataColumn ORDER_NUMBERColumn {
                get {
                    return this.columnORDER_NUMBER;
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
            public TONLINE_DEVICE_MODELSRow this[int index] {
                get {
                    return ((TONLINE_DEVICE_MODELSRow)(this.Rows[index]));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void AddTONLINE_DEVICE_MODELSRow(TONLINE_DEVICE_MODELSRow row) {
                this.Rows.Add(row);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public virtual global::System.Collections.IEnumerator GetEnumerator() {
                return this.Rows.GetEnumerator();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public override global::System.Data.DataTable Clone() {
                TONLINE_DEVICE_MODELSDataTable cln = ((TONLINE_DEVICE_MODELSDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataTable CreateInstance() {
                return new TONLINE_DEVICE_MODELSDataTable();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal void InitVars() {
                this.columnONLINE_DEVICE_MODEL_ID = base.Columns["ONLINE_DEVICE_MODEL_ID"];
                this.columnDEVICE_TYPE_ID = base.Columns["DEVICE_TYPE_ID"];
                this.columnNAME = base.Columns["NAME"];
                this.columnVERSION = base.Columns["VERSION"];
                this.columnMANUFACTURER = base.Columns["MANUFACTURER"];
                this.columnCOMMENT = base.Columns["COMMENT"];
                this.columnORDER_NUMBER = base.Columns["ORDER_NUMBER"];
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            private void InitClass() {
                this.columnONLINE_DEVICE_MODEL_ID = new global::System.Data.DataColumn("ONLINE_DEVICE_MODEL_ID", typeof(global::System.Guid), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnONLINE_DEVICE_MODEL_ID);
                this.columnDEVICE_TYPE_ID = new global::System.Data.DataColumn("DEVICE_TYPE_ID", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDEVICE_TYPE_ID);
                this.columnNAME = new global::System.Data.DataColumn("NAME", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnNAME);
                this.columnVERSION = new global::System.Data.DataColumn("VERSION", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnVERSION);
                this.columnMANUFACTURER = new global::System.Data.DataColumn("MANUFACTURER", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnMANUFACTURER);
                this.columnCOMMENT = new global::System.Data.DataColumn("COMMENT", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCOMMENT);
                this.columnORDER_NUMBER = new global::System.Data.DataColumn("ORDER_NUMBER", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnORDER_NUMBER);
                this.Constraints.Add(new global::System.Data.UniqueConstraint("Constraint1", new global::System.Data.DataColumn[] {
                                this.columnONLINE_DEVICE_MODEL_ID}, true));
                this.columnONLINE_DEVICE_MODEL_ID.AllowDBNull = false;
                this.columnONLINE_DEVICE_MODEL_ID.Unique = true;
                this.columnDEVICE_TYPE_ID.AllowDBNull = false;
                this.columnNAME.AllowDBNull = false;
                this.columnVERSION.AllowDBNull = false;
                this.columnMANUFACTURER.AllowDBNull = false;
                this.columnORDER_NUMBER.AllowDBNull = false;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TONLINE_DEVICE_MODELSRow NewTONLINE_DEVICE_MODELSRow() {
                return ((TONLINE_DEVICE_MODELSRow)(this.NewRow()));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new TONLINE_DEVICE_MODELSRow(builder);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Type GetRowType() {
                return typeof(TONLINE_DEVICE_MODELSRow);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.TONLINE_DEVICE_MODELSRowChanged != null)) {
                    this.TONLINE_DEVICE_MODELSRowChanged(this, new TONLINE_DEVICE_MODELSRowChangeEvent(((TONLINE_DEVICE_MODELSRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.TONLINE_DEVICE_MODELSRowChanging != null)) {
                    this.TONLINE_DEVICE_MODELSRowChanging(this, new TONLINE_DEVICE_MODELSRowChangeEvent(((TONLINE_DEVICE_MODELSRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.TONLINE_DEVICE_MODELSRowDeleted != null)) {
                    this.TONLINE_DEVICE_MODELSRowDeleted(this, new TONLINE_DEVICE_MODELSRowChangeEvent(((TONLINE_DEVICE_MODELSRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.TONLINE_DEVICE_MODELSRowDeleting != null)) {
                    this.TONLINE_DEVICE_MODELSRowDeleting(this, new TONLINE_DEVICE_MODELSRowChangeEvent(((TONLINE_DEVICE_MODELSRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void RemoveTONLINE_DEVICE_MODELSRow(TONLINE_DEVICE_MODELSRow row) {
                this.Rows.Remove(row);
            }
        }
        
        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        [global::System.Serializable()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public partial class TONL_DEV_SAU_CH_LINKSDataTable : global::System.Data.DataTable, global::System.Collections.IEnumerable {
            
            private global::System.Data.DataColumn columnONLINE_DEVICE_MODEL_ID;
            
            private global::System.Data.DataColumn columnCHANNEL_SETTING_ID;
            
            private global::System.Data.DataColumn columnPOINT_ID;
            
            private global::System.Data.DataColumn columnCHANNEL_NUMBER;
            
            private global::System.Data.DataColumn columnMAX_VALUE;
            
            private global::System.Data.DataColumn columnMIN_VALUE;
            
            public event TONL_DEV_SAU_CH_LINKSRowChangeEventHandler TONL_DEV_SAU_CH_LINKSRowChanging;
            
            public event TONL_DEV_SAU_CH_LINKSRowChangeEventHandler TONL_DEV_SAU_CH_LINKSRowChanged;
            
            public event TONL_DEV_SAU_CH_LINKSRowChangeEventHandler TONL_DEV_SAU_CH_LINKSRowDeleting;
            
            public event TONL_DEV_SAU_CH_LINKSRowChangeEventHandler TONL_DEV_SAU_CH_LINKSRowDeleted;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TONL_DEV_SAU_CH_LINKSDataTable() {
                this.TableName = "TONL_DEV_SAU_CH_LINKS";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal TONL_DEV_SAU_CH_LINKSDataTable(global::System.Data.DataTable table) {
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
            protected TONL_DEV_SAU_CH_LINKSDataTable(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) : 
                    base(info, context) {
                this.InitVars();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn ONLINE_DEVICE_MODEL_IDColumn {
                get {
                    return this.columnONLINE_DEVICE_MODEL_ID;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn CHANNEL_SETTING_IDColumn {
                get {
                    return this.columnCHANNEL_SETTING_ID;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn POINT_IDColumn {
                get {
                    return this.columnPOINT_ID;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn CHANNEL_NUMBERColumn {
                get {
                    return this.columnCHANNEL_NUMBER;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn MAX_VALUEColumn {
                get {
                    return this.columnMAX_VALUE;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn MIN_VALUEColumn {
                get {
                    return this.columnMIN_VALUE;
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
            public TONL_DEV_SAU_CH_LINKSRow this[int index] {
                get {
                    return ((TONL_DEV_SAU_CH_LINKSRow)(this.Rows[index]));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void AddTONL_DEV_SAU_CH_LINKSRow(TONL_DEV_SAU_CH_LINKSRow row) {
                this.Rows.Add(row);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public virtual global::System.Collections.IEnumerator GetEnumerator() {
                return this.Rows.GetEnumerator();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public override global::System.Data.DataTable Clone() {
                TONL_DEV_SAU_CH_LINKSDataTable cln = ((TONL_DEV_SAU_CH_LINKSDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataTable CreateInstance() {
                return new TONL_DEV_SAU_CH_LINKSDataTable();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal void InitVars() {
                this.columnONLINE_DEVICE_MODEL_ID = base.Columns["ONLINE_DEVICE_MODEL_ID"];
                this.columnCHANNEL_SETTING_ID = base.Columns["CHANNEL_SETTING_ID"];
                this.columnPOINT_ID = base.Columns["POINT_ID"];
                this.columnCHANNEL_NUMBER = base.Columns["CHANNEL_NUMBER"];
                this.columnMAX_VALUE = base.Columns["MAX_VALUE"];
                this.columnMIN_VALUE = base.Columns["MIN_VALUE"];
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            private void InitClass() {
                this.columnONLINE_DEVICE_MODEL_ID = new global::System.Data.DataColumn("ONLINE_DEVICE_MODEL_ID", typeof(global::System.Guid), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnONLINE_DEVICE_MODEL_ID);
                this.columnCHANNEL_SETTING_ID = new global::System.Data.DataColumn("CHANNEL_SETTING_ID", typeof(global::System.Guid), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCHANNEL_SETTING_ID);
                this.columnPOINT_ID = new global::System.Data.DataColumn("POINT_ID", typeof(global::System.Guid), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnPOINT_ID);
                this.columnCHANNEL_NUMBER = new global::System.Data.DataColumn("CHANNEL_NUMBER", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCHANNEL_NUMBER);
                this.columnMAX_VALUE = new global::System.Data.DataColumn("MAX_VALUE", typeof(float), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnMAX_VALUE);
                this.columnMIN_VALUE = new global::System.Data.DataColumn("MIN_VALUE", typeof(float), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnMIN_VALUE);
                this.columnONLINE_DEVICE_MODEL_ID.AllowDBNull = false;
                this.columnCHANNEL_SETTING_ID.AllowDBNull = false;
                this.columnPOINT_ID.AllowDBNull = false;
                this.columnCHANNEL_NUMBER.AllowDBNull = false;
                this.columnMAX_VALUE.AllowDBNull = false;
                this.columnMIN_VALUE.AllowDBNull = false;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TONL_DEV_SAU_CH_LINKSRow NewTONL_DEV_SAU_CH_LINKSRow() {
                return ((TONL_DEV_SAU_CH_LINKSRow)(this.NewRow()));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new TONL_DEV_SAU_CH_LINKSRow(builder);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Type GetRowType() {
                return typeof(TONL_DEV_SAU_CH_LINKSRow);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.TONL_DEV_SAU_CH_LINKSRowChanged != null)) {
                    this.TONL_DEV_SAU_CH_LINKSRowChanged(this, new TONL_DEV_SAU_CH_LINKSRowChangeEvent(((TONL_DEV_SAU_CH_LINKSRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.TONL_DEV_SAU_CH_LINKSRowChanging != null)) {
                    this.TONL_DEV_SAU_CH_LINKSRowChanging(this, new TONL_DEV_SAU_CH_LINKSRowChangeEvent(((TONL_DEV_SAU_CH_LINKSRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.TONL_DEV_SAU_CH_LINKSRowDeleted != null)) {
                    this.TONL_DEV_SAU_CH_LINKSRowDeleted(this, new TONL_DEV_SAU_CH_LINKSRowChangeEvent(((TONL_DEV_SAU_CH_LINKSRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.TONL_DEV_SAU_CH_LINKSRowDeleting != null)) {
                    this.TONL_DEV_SAU_CH_LINKSRowDeleting(this, new TONL_DEV_SAU_CH_LINKSRowChangeEvent(((TONL_DEV_SAU_CH_LINKSRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void RemoveTONL_DEV_SAU_CH_LINKSRow(TONL_DEV_SAU_CH_LINKSRow row) {
                this.Rows.Remove(row);
            }
        }
        
        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        [global::System.Serializable()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public partial class TONL_DEV_TACHO_CH_LINKSDataTable : global::System.Data.DataTable, global::System.Collections.IEnumerable {
            
            private global::System.Data.DataColumn columnONLINE_DEVICE_MODEL_ID;
            
            private global::System.Data.DataColumn columnCHANNEL_SETTING_ID;
            
            private global::System.Data.DataColumn columnPOINT_ID;
            
            private global::System.Data.DataColumn columnCHANNEL_NUMBER;
            
            public event TONL_DEV_TACHO_CH_LINKSRowChangeEventHandler TONL_DEV_TACHO_CH_LINKSRowChanging;
            
            public event TONL_DEV_TACHO_CH_LINKSRowChangeEventHandler TONL_DEV_TACHO_CH_LINKSRowChanged;
            
            public event TONL_DEV_TACHO_CH_LINKSRowChangeEventHandler TONL_DEV_TACHO_CH_LINKSRowDeleting;
            
            public event TONL_DEV_TACHO_CH_LINKSRowChangeEventHandler TONL_DEV_TACHO_CH_LINKSRowDeleted;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TONL_DEV_TACHO_CH_LINKSDataTable() {
                this.TableName = "TONL_DEV_TACHO_CH_LINKS";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal TONL_DEV_TACHO_CH_LINKSDataTable(global::System.Data.DataTable table) {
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
            protected TONL_DEV_TACHO_CH_LINKSDataTable(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) : 
                    base(info, context) {
                this.InitVars();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn ONLINE_DEVICE_MODEL_IDColumn {
                get {
                    return this.columnONLINE_DEVICE_MODEL_ID;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn CHANNEL_SETTING_IDColumn {
                get {
                    return this.columnCHANNEL_SETTING_ID;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn POINT_IDColumn {
                get {
                    return this.columnPOINT_ID;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn CHANNEL_NUMBERColumn {
                get {
                    return this.columnCHANNEL_NUMBER;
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
            public TONL_DEV_TACHO_CH_LINKSRow this[int index] {
                get {
                    return ((TONL_DEV_TACHO_CH_LINKSRow)(this.Rows[index]));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void AddTONL_DEV_TACHO_CH_LINKSRow(TONL_DEV_TACHO_CH_LINKSRow row) {
                this.Rows.Add(row);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public virtual global::System.Collections.IEnumerator GetEnumerator() {
                return this.Rows.GetEnumerator();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public override global::System.Data.DataTable Clone() {
                TONL_DEV_TACHO_CH_LINKSDataTable cln = ((TONL_DEV_TACHO_CH_LINKSDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataTable CreateInstance() {
                return new TONL_DEV_TACHO_CH_LINKSDataTable();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal void InitVars() {
                this.columnONLINE_DEVICE_MODEL_ID = base.Columns["ONLINE_DEVICE_MODEL_ID"];
                this.columnCHANNEL_SETTING_ID = base.Columns["CHANNEL_SETTING_ID"];
                this.columnPOINT_ID = base.Columns["POINT_ID"];
                this.columnCHANNEL_NUMBER = base.Columns["CHANNEL_NUMBER"];
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            private void InitClass() {
                this.columnONLINE_DEVICE_MODEL_ID = new global::System.Data.DataColumn("ONLINE_DEVICE_MODEL_ID", typeof(global::System.Guid), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnONLINE_DEVICE_MODEL_ID);
                this.columnCHANNEL_SETTING_ID = new global::System.Data.DataColumn("CHANNEL_SETTING_ID", typeof(global::System.Guid), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCHANNEL_SETTING_ID);
                this.columnPOINT_ID = new global::System.Data.DataColumn("POINT_ID", typeof(global::System.Guid), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnPOINT_ID);
                this.columnCHANNEL_NUMBER = new global::System.Data.DataColumn("CHANNEL_NUMBER", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCHANNEL_NUMBER);
                this.columnONLINE_DEVICE_MODEL_ID.AllowDBNull = false;
                this.columnCHANNEL_SETTING_ID.AllowDBNull = false;
                this.columnPOINT_ID.AllowDBNull = false;
                this.columnCHANNEL_NUMBER.AllowDBNull = false;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TONL_DEV_TACHO_CH_LINKSRow NewTONL_DEV_TACHO_CH_LINKSRow() {
                return ((TONL_DEV_TACHO_CH_LINKSRow)(this.NewRow()));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new TONL_DEV_TACHO_CH_LINKSRow(builder);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Type GetRowType() {
                return typeof(TONL_DEV_TACHO_CH_LINKSRow);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.TONL_DEV_TACHO_CH_LINKSRowChanged != null)) {
                    this.TONL_DEV_TACHO_CH_LINKSRowChanged(this, new TONL_DEV_TACHO_CH_LINKSRowChangeEvent(((TONL_DEV_TACHO_CH_LINKSRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.TONL_DEV_TACHO_CH_LINKSRowChanging != null)) {
                    this.TONL_DEV_TACHO_CH_LINKSRowChanging(this, new TONL_DEV_TACHO_CH_LINKSRowChangeEvent(((TONL_DEV_TACHO_CH_LINKSRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.TONL_DEV_TACHO_CH_LINKSRowDeleted != null)) {
                    this.TONL_DEV_TACHO_CH_LINKSRowDeleted(this, new TONL_DEV_TACHO_CH_LINKSRowChangeEvent(((TONL_DEV_TACHO_CH_LINKSRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.TONL_DEV_TACHO_CH_LINKSRowDeleting != null)) {
                    this.TONL_DEV_TACHO_CH_LINKSRowDeleting(this, new TONL_DEV_TACHO_CH_LINKSRowChangeEvent(((TONL_DEV_TACHO_CH_LINKSRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void RemoveTONL_DEV_TACHO_CH_LINKSRow(TONL_DEV_TACHO_CH_LINKSRow row) {
                this.Rows.Remove(row);
            }
        }
        
        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        [global::System.Serializable()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public partial class TONL_DEV_VIBRO_CH_LINKSDataTable : global::System.Data.DataTable, global::System.Collections.IEnumerable {
            
            private global::System.Data.DataColumn columnONLINE_DEVICE_MODEL_ID;
            
            private global::System.Data.DataColumn columnCHANNEL_SETTING_ID;
            
            private global::System.Data.DataColumn columnPOINT_ID;
            
            private global::System.Data.DataColumn columnCHANNEL_NUMBER;
            
            public event TONL_DEV_VIBRO_CH_LINKSRowChangeEventHandler TONL_DEV_VIBRO_CH_LINKSRowChanging;
            
            public event TONL_DEV_VIBRO_CH_LINKSRowChangeEventHandler TONL_DEV_VIBRO_CH_LINKSRowChanged;
            
            public event TONL_DEV_VIBRO_CH_LINKSRowChangeEventHandler TONL_DEV_VIBRO_CH_LINKSRowDeleting;
            
            public event TONL_DEV_VIBRO_CH_LINKSRowChangeEventHandler TONL_DEV_VIBRO_CH_LINKSRowDeleted;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TONL_DEV_VIBRO_CH_LINKSDataTable() {
                this.TableName = "TONL_DEV_VIBRO_CH_LINKS";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal TONL_DEV_VIBRO_CH_LINKSDataTable(global::System.Data.DataTable table) {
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
            protected TONL_DEV_VIBRO_CH_LINKSDataTable(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) : 
                    base(info, context) {
                this.InitVars();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn ONLINE_DEVICE_MODEL_IDColumn {
                get {
                    return this.columnONLINE_DEVICE_MODEL_ID;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn CHANNEL_SETTING_IDColumn {
                get {
                    return this.columnCHANNEL_SETTING_ID;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn POINT_IDColumn {
                get {
                    return this.columnPOINT_ID;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn CHANNEL_NUMBERColumn {
                get {
                    return this.columnCHANNEL_NUMBER;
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
            public TONL_DEV_VIBRO_CH_LINKSRow this[int index] {
                get {
                    return ((TONL_DEV_VIBRO_CH_LINKSRow)(this.Rows[index]));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void AddTONL_DEV_VIBRO_CH_LINKSRow(TONL_DEV_VIBRO_CH_LINKSRow row) {
                this.Rows.Add(row);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public virtual global::System.Collections.IEnumerator GetEnumerator() {
                return this.Rows.GetEnumerator();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public override global::System.Data.DataTable Clone() {
                TONL_DEV_VIBRO_CH_LINKSDataTable cln = ((TONL_DEV_VIBRO_CH_LINKSDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataTable CreateInstance() {
                return new TONL_DEV_VIBRO_CH_LINKSDataTable();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal void InitVars() {
                this.columnONLINE_DEVICE_MODEL_ID = base.Columns["ONLINE_DEVICE_MODEL_ID"];
                this.columnCHANNEL_SETTING_ID = base.Columns["CHANNEL_SETTING_ID"];
                this.columnPOINT_ID = base.Columns["POINT_ID"];
                this.columnCHANNEL_NUMBER = base.Columns["CHANNEL_NUMBER"];
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            private void InitClass() {
                this.columnONLINE_DEVICE_MODEL_ID = new global::System.Data.DataColumn("ONLINE_DEVICE_MODEL_ID", typeof(global::System.Guid), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnONLINE_DEVICE_MODEL_ID);
                this.columnCHANNEL_SETTING_ID = new global::System.Data.DataColumn("CHANNEL_SETTING_ID", typeof(global::System.Guid), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCHANNEL_SETTING_ID);
                this.columnPOINT_ID = new global::System.Data.DataColumn("POINT_ID", typeof(global::System.Guid), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnPOINT_ID);
                this.columnCHANNEL_NUMBER = new global::System.Data.DataColumn("CHANNEL_NUMBER", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCHANNEL_NUMBER);
                this.columnONLINE_DEVICE_MODEL_ID.AllowDBNull = false;
                this.columnCHANNEL_SETTING_ID.AllowDBNull = false;
                this.columnPOINT_ID.AllowDBNull = false;
                this.columnCHANNEL_NUMBER.AllowDBNull = false;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TONL_DEV_VIBRO_CH_LINKSRow NewTONL_DEV_VIBRO_CH_LINKSRow() {
                return ((TONL_DEV_VIBRO_CH_LINKSRow)(this.NewRow()));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new TONL_DEV_VIBRO_CH_LINKSRow(builder);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Type GetRowType() {
                return typeof(TONL_DEV_VIBRO_CH_LINKSRow);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.TONL_DEV_VIBRO_CH_LINKSRowChanged != null)) {
                    this.TONL_DEV_VIBRO_CH_LINKSRowChanged(this, new TONL_DEV_VIBRO_CH_LINKSRowChangeEvent(((TONL_DEV_VIBRO_CH_LINKSRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.TONL_DEV_VIBRO_CH_LINKSRowChanging != null)) {
                    this.TONL_DEV_VIBRO_CH_LINKSRowChanging(this, new TONL_DEV_VIBRO_CH_LINKSRowChangeEvent(((TONL_DEV_VIBRO_CH_LINKSRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.TONL_DEV_VIBRO_CH_LINKSRowDeleted != null)) {
                    this.TONL_DEV_VIBRO_CH_LINKSRowDeleted(this, new TONL_DEV_VIBRO_CH_LINKSRowChangeEvent(((TONL_DEV_VIBRO_CH_LINKSRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.TONL_DEV_VIBRO_CH_LINKSRowDeleting != null)) {
                    this.TONL_DEV_VIBRO_CH_LINKSRowDeleting(this, new TONL_DEV_VIBRO_CH_LINKSRowChangeEvent(((TONL_DEV_VIBRO_CH_LINKSRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void RemoveTONL_DEV_VIBRO_CH_LINKSRow(TONL_DEV_VIBRO_CH_LINKSRow row) {
                this.Rows.Remove(row);
            }
        }
        
        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        [global::System.Serializable()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public partial class TFAMILYDataTable : global::System.Data.DataTable, global::System.Collections.IEnumerable {
            
            private global::System.Data.DataColumn columnFAMILY_ID;
            
            private global::System.Data.DataColumn columnMACHINE_MODEL_SETTING_ID;
            
            private global::System.Data.DataColumn columnNAME;
            
            private global::System.Data.DataColumn columnCOMMENT;
            
            private global::System.Data.DataColumn columnORDER_NUMBER;
            
            public event TFAMILYRowChangeEventHandler TFAMILYRowChanging;
            
            public event TFAMILYRowChangeEventHandler TFAMILYRowChanged;
            
            public event TFAMILYRowChangeEventHandler TFAMILYRowDeleting;
            
            public event TFAMILYRowChangeEventHandler TFAMILYRowDeleted;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TFAMILYDataTable() {
                this.TableName = "TFAMILY";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal TFAMILYDataTable(global::System.Data.DataTable table) {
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
            protected TFAMILYDataTable(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) : 
                    base(info, context) {
                this.InitVars();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn FAMILY_IDColumn {
                get {
                    return this.columnFAMILY_ID;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn MACHINE_MODEL_SETTING_IDColumn {
                get {
                    return this.columnMACHINE_MODEL_SETTING_ID;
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
            public global::System.Data.DataColumn ORDER_NUMBERColumn {
                get {
                    return this.columnORDER_NUMBER;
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
            public TFAMILYRow this[int index] {
                get {
                    return ((TFAMILYRow)(this.Rows[index]));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void AddTFAMILYRow(TFAMILYRow row) {
                this.Rows.Add(row);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public virtual global::System.Collections.IEnumerator GetEnumerator() {
                return this.Rows.GetEnumerator();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public override global::System.Data.DataTable Clone() {
                TFAMILYDataTable cln = ((TFAMILYDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataTable CreateInstance() {
                return new TFAMILYDataTable();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal void InitVars() {
                this.columnFAMILY_ID = base.Columns["FAMILY_ID"];
                this.columnMACHINE_MODEL_SETTING_ID = base.Columns["MACHINE_MODEL_SETTING_ID"];
                this.columnNAME = base.Columns["NAME"];
                this.columnCOMMENT = base.Columns["COMMENT"];
                this.columnORDER_NUMBER = base.Columns["ORDER_NUMBER"];
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            private void InitClass() {
                this.columnFAMILY_ID = new global::System.Data.DataColumn("FAMILY_ID", typeof(global::System.Guid), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnFAMILY_ID);
                this.columnMACHINE_MODEL_SETTING_ID = new global::System.Data.DataColumn("MACHINE_MODEL_SETTING_ID", typeof(global::System.Guid), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnMACHINE_MODEL_SETTING_ID);
                this.columnNAME = new global::System.Data.DataColumn("NAME", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnNAME);
                this.columnCOMMENT = new global::System.Data.DataColumn("COMMENT", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCOMMENT);
                this.columnORDER_NUMBER = new global::System.Data.DataColumn("ORDER_NUMBER", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnORDER_NUMBER);
                this.Constraints.Add(new global::System.Data.UniqueConstraint("Constraint1", new global::System.Data.DataColumn[] {
                                this.columnFAMILY_ID}, true));
                this.columnFAMILY_ID.AllowDBNull = false;
                this.columnFAMILY_ID.Unique = true;
                this.columnMACHINE_MODEL_SETTING_ID.AllowDBNull = false;
                this.columnNAME.AllowDBNull = false;
                this.columnORDER_NUMBER.AllowDBNull = false;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TFAMILYRow NewTFAMILYRow() {
                return ((TFAMILYRow)(this.NewRow()));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new TFAMILYRow(builder);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Type GetRowType() {
                return typeof(TFAMILYRow);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.TFAMILYRowChanged != null)) {
                    this.TFAMILYRowChanged(this, new TFAMILYRowChangeEvent(((TFAMILYRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.TFAMILYRowChanging != null)) {
                    this.TFAMILYRowChanging(this, new TFAMILYRowChangeEvent(((TFAMILYRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.TFAMILYRowDeleted != null)) {
                    this.TFAMILYRowDeleted(this, new TFAMILYRowChangeEvent(((TFAMILYRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.TFAMILYRowDeleting != null)) {
                    this.TFAMILYRowDeleting(this, new TFAMILYRowChangeEvent(((TFAMILYRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void RemoveTFAMILYRow(TFAMILYRow row) {
                this.Rows.Remove(row);
            }
        }
        
        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        [global::System.Serializable()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public partial class TPOINT_MM_SETTINGS_LINKSDataTable : global::System.Data.DataTable, global::System.Collections.IEnumerable {
            
            private global::System.Data.DataColumn columnPOINT_ID;
            
            private global::System.Data.DataColumn columnMACHINE_MODEL_SETTING_ID;
            
            public event TPOINT_MM_SETTINGS_LINKSRowChangeEventHandler TPOINT_MM_SETTINGS_LINKSRowChanging;
            
            public event TPOINT_MM_SETTINGS_LINKSRowChangeEventHandler TPOINT_MM_SETTINGS_LINKSRowChanged;
            
            public event TPOINT_MM_SETTINGS_LINKSRowChangeEventHandler TPOINT_MM_SETTINGS_LINKSRowDeleting;
            
            public event TPOINT_MM_SETTINGS_LINKSRowChangeEventHandler TPOINT_MM_SETTINGS_LINKSRowDeleted;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TPOINT_MM_SETTINGS_LINKSDataTable() {
                this.TableName = "TPOINT_MM_SETTINGS_LINKS";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal TPOINT_MM_SETTINGS_LINKSDataTable(global::System.Data.DataTable table) {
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
            protected TPOINT_MM_SETTINGS_LINKSDataTable(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) : 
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
            public global::System.Data.DataColumn MACHINE_MODEL_SETTING_IDColumn {
                get {
                    return this.columnMACHINE_MODEL_SETTING_ID;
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
            public TPOINT_MM_SETTINGS_LINKSRow this[int index] {
                get {
                    return ((TPOINT_MM_SETTINGS_LINKSRow)(this.Rows[index]));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void AddTPOINT_MM_SETTINGS_LINKSRow(TPOINT_MM_SETTINGS_LINKSRow row) {
                this.Rows.Add(row);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public virtual global::System.Collections.IEnumerator GetEnumerator() {
                return this.Rows.GetEnumerator();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public override global::System.Data.DataTable Clone() {
                TPOINT_MM_SETTINGS_LINKSDataTable cln = ((TPOINT_MM_SETTINGS_LINKSDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataTable CreateInstance() {
                return new TPOINT_MM_SETTINGS_LINKSDataTable();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal void InitVars() {
                this.columnPOINT_ID = base.Columns["POINT_ID"];
                this.columnMACHINE_MODEL_SETTING_ID = base.Columns["MACHINE_MODEL_SETTING_ID"];
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            private void InitClass() {
                this.columnPOINT_ID = new global::System.Data.DataColumn("POINT_ID", typeof(global::System.Guid), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnPOINT_ID);
                this.columnMACHINE_MODEL_SETTING_ID = new global::System.Data.DataColumn("MACHINE_MODEL_SETTING_ID", typeof(global::System.Guid), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnMACHINE_MODEL_SETTING_ID);
                this.columnPOINT_ID.AllowDBNull = false;
                this.columnMACHINE_MODEL_SETTING_ID.AllowDBNull = false;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TPOINT_MM_SETTINGS_LINKSRow NewTPOINT_MM_SETTINGS_LINKSRow() {
                return ((TPOINT_MM_SETTINGS_LINKSRow)(this.NewRow()));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new TPOINT_MM_SETTINGS_LINKSRow(builder);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Type GetRowType() {
                return typeof(TPOINT_MM_SETTINGS_LINKSRow);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.TPOINT_MM_SETTINGS_LINKSRowChanged != null)) {
                    this.TPOINT_MM_SETTINGS_LINKSRowChanged(this, new TPOINT_MM_SETTINGS_LINKSRowChangeEvent(((TPOINT_MM_SETTINGS_LINKSRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.TPOINT_MM_SETTINGS_LINKSRowChanging != null)) {
                    this.TPOINT_MM_SETTINGS_LINKSRowChanging(this, new TPOINT_MM_SETTINGS_LINKSRowChangeEvent(((TPOINT_MM_SETTINGS_LINKSRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.TPOINT_MM_SETTINGS_LINKSRowDeleted != null)) {
                    this.TPOINT_MM_SETTINGS_LINKSRowDeleted(this, new TPOINT_MM_SETTINGS_LINKSRowChangeEvent(((TPOINT_MM_SETTINGS_LINKSRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.TPOINT_MM_SETTINGS_LINKSRowDeleting != null)) {
                    this.TPOINT_MM_SETTINGS_LINKSRowDeleting(this, new TPOINT_MM_SETTINGS_LINKSRowChangeEvent(((TPOINT_MM_SETTINGS_LINKSRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void RemoveTPOINT_MM_SETTINGS_LINKSRow(TPOINT_MM_SETTINGS_LINKSRow row) {
                this.Rows.Remove(row);
            }
        }
        
        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        [global::System.Serializable()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public partial class TPARAMETERS_FAMILY_LINKSDataTable : global::System.Data.DataTable, global::System.Collections.IEnumerable {
            
            private global::System.Data.DataColumn columnPARAMETER_FAMILY_LINK_ID;
            
            private global::System.Data.DataColumn columnFAMILY_ID;
            
            private global::System.Data.DataColumn columnPOINT_ID;
            
            private global::System.Data.DataColumn columnPARAMETER_SETTING_ID;
            
            private global::System.Data.DataColumn columnCHANNEL_SETTING_ID;
            
            private global::System.Data.DataColumn columnORDER_NUMBER;
            
            public event TPARAMETERS_FAMILY_LINKSRowChangeEventHandler TPARAMETERS_FAMILY_LINKSRowChanging;
            
            public event TPARAMETERS_FAMILY_LINKSRowChangeEventHandler TPARAMETERS_FAMILY_LINKSRowChanged;
            
            public event TPARAMETERS_FAMILY_LINKSRowChangeEventHandler TPARAMETERS_FAMILY_LINKSRowDeleting;
            
            public event TPARAMETERS_FAMILY_LINKSRowChangeEventHandler TPARAMETERS_FAMILY_LINKSRowDeleted;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TPARAMETERS_FAMILY_LINKSDataTable() {
                this.TableName = "TPARAMETERS_FAMILY_LINKS";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal TPARAMETERS_FAMILY_LINKSDataTable(global::System.Data.DataTable table) {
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
            protected TPARAMETERS_FAMILY_LINKSDataTable(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) : 
                    base(info, context) {
                this.InitVars();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn PARAMETER_FAMILY_LINK_IDColumn {
                get {
                    return this.columnPARAMETER_FAMILY_LINK_ID;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn FAMILY_IDColumn {
                get {
                    return this.columnFAMILY_ID;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn POINT_IDColumn {
                get {
                    return this.columnPOINT_ID;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn PARAMETER_SETTING_IDColumn {
                get {
                    return this.columnPARAMETER_SETTING_ID;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn CHANNEL_SETTING_IDColumn {
                get {
                    return this.columnCHANNEL_SETTING_ID;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn ORDER_NUMBERColumn {
                get {
                    return this.columnORDER_NUMBER;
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
            public TPARAMETERS_FAMILY_LINKSRow this[int index] {
                get {
                    return ((TPARAMETERS_FAMILY_LINKSRow)(this.Rows[index]));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void AddTPARAMETERS_FAMILY_LINKSRow(TPARAMETERS_FAMILY_LINKSRow row) {
                this.Rows.Add(row);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public virtual global::System.Collections.IEnumerator GetEnumerator() {
                return this.Rows.GetEnumerator();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public override global::System.Data.DataTable Clone() {
                TPARAMETERS_FAMILY_LINKSDataTable cln = ((TPARAMETERS_FAMILY_LINKSDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataTable CreateInstance() {
                return new TPARAMETERS_FAMILY_LINKSDataTable();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal void InitVars() {
                this.columnPARAMETER_FAMILY_LINK_ID = base.Columns["PARAMETER_FAMILY_LINK_ID"];
                this.columnFAMILY_ID = base.Columns["FAMILY_ID"];
                this.columnPOINT_ID = base.Columns["POINT_ID"];
                this.columnPARAMETER_SETTING_ID = base.Columns["PARAMETER_SETTING_ID"];
                this.columnCHANNEL_SETTING_ID = base.Columns["CHANNEL_SETTING_ID"];
                this.columnORDER_NUMBER = base.Columns["ORDER_NUMBER"];
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            private void InitClass() {
                this.columnPARAMETER_FAMILY_LINK_ID = new global::System.Data.DataColumn("PARAMETER_FAMILY_LINK_ID", typeof(global::System.Guid), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnPARAMETER_FAMILY_LINK_ID);
                this.columnFAMILY_ID = new global::System.Data.DataColumn("FAMILY_ID", typeof(global::System.Guid), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnFAMILY_ID);
                this.columnPOINT_ID = new global::System.Data.DataColumn("POINT_ID", typeof(global::System.Guid), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnPOINT_ID);
                this.columnPARAMETER_SETTING_ID = new global::System.Data.DataColumn("PARAMETER_SETTING_ID", typeof(global::System.Guid), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnPARAMETER_SETTING_ID);
                this.columnCHANNEL_SETTING_ID = new global::System.Data.DataColumn("CHANNEL_SETTING_ID", typeof(global::System.Guid), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCHANNEL_SETTING_ID);
                this.columnORDER_NUMBER = new global::System.Data.DataColumn("ORDER_NUMBER", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnORDER_NUMBER);
                this.Constraints.Add(new global::System.Data.UniqueConstraint("Constraint1", new global::System.Data.DataColumn[] {
                                this.columnPARAMETER_FAMILY_LINK_ID}, true));
                this.columnPARAMETER_FAMILY_LINK_ID.AllowDBNull = false;
                this.columnPARAMETER_FAMILY_LINK_ID.Unique = true;
                this.columnFAMILY_ID.AllowDBNull = false;
                this.columnPOINT_ID.AllowDBNull = false;
                this.columnPARAMETER_SETTING_ID.AllowDBNull = false;
                this.columnCHANNEL_SETTING_ID.AllowDBNull = false;
                this.columnORDER_NUMBER.AllowDBNull = false;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TPARAMETERS_FAMILY_LINKSRow NewTPARAMETERS_FAMILY_LINKSRow() {
                return ((TPARAMETERS_FAMILY_LINKSRow)(this.NewRow()));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new TPARAMETERS_FAMILY_LINKSRow(builder);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Type GetRowType() {
                return typeof(TPARAMETERS_FAMILY_LINKSRow);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.TPARAMETERS_FAMILY_LINKSRowChanged != null)) {
                    this.TPARAMETERS_FAMILY_LINKSRowChanged(this, new TPARAMETERS_FAMILY_LINKSRowChangeEvent(((TPARAMETERS_FAMILY_LINKSRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.TPARAMETERS_FAMILY_LINKSRowChanging != null)) {
                    this.TPARAMETERS_FAMILY_LINKSRowChanging(this, new TPARAMETERS_FAMILY_LINKSRowChangeEvent(((TPARAMETERS_FAMILY_LINKSRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.TPARAMETERS_FAMILY_LINKSRowDeleted != null)) {
                    this.TPARAMETERS_FAMILY_LINKSRowDeleted(this, new TPARAMETERS_FAMILY_LINKSRowChangeEvent(((TPARAMETERS_FAMILY_LINKSRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.TPARAMETERS_FAMILY_LINKSRowDeleting != null)) {
                    this.TPARAMETERS_FAMILY_LINKSRowDeleting(this, new TPARAMETERS_FAMILY_LINKSRowChangeEvent(((TPARAMETERS_FAMILY_LINKSRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void RemoveTPARAMETERS_FAMILY_LINKSRow(TPARAMETERS_FAMILY_LINKSRow row) {
                this.Rows.Remove(row);
            }
        }
        
        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        [global::System.Serializable()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public partial class TPOINTDataTable : global::System.Data.DataTable, global::System.Collections.IEnumerable {
            
            private global::System.Data.DataColumn columnPOINT_ID;
            
            private global::System.Data.DataColumn columnSHORT_POINT_ID;
            
            private global::System.Data.DataColumn columnPOINT_SETTING_ID;
            
            private global::System.Data.DataColumn columnPOINT_NUMBER;
            
            private global::System.Data.DataColumn columnCOMMENT;
            
            public event TPOINTRowChangeEventHandler TPOINTRowChanging;
            
            public event TPOINTRowChangeEventHandler TPOINTRowChanged;
            
            public event TPOINTRowChangeEventHandler TPOINTRowDeleting;
            
            public event TPOINTRowChangeEventHandler TPOINTRowDeleted;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TPOINTDataTable() {
                this.TableName = "TPOINT";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal TPOINTDataTable(global::System.Data.DataTable table) {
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
            protected TPOINTDataTable(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) : 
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
            public global::System.Data.DataColumn SHORT_POINT_IDColumn {
                get {
                    return this.columnSHORT_POINT_ID;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn POINT_SETTING_IDColumn {
                get {
                    return this.columnPOINT_SETTING_ID;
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
            [global::System.ComponentModel.Browsable(false)]
            public int Count {
                get {
                    return this.Rows.Count;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TPOINTRow this[int index] {
                get {
                    return ((TPOINTRow)(this.Rows[index]));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void AddTPOINTRow(TPOINTRow row) {
                this.Rows.Add(row);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public virtual global::System.Collections.IEnumerator GetEnumerator() {
                return this.Rows.GetEnumerator();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public override global::System.Data.DataTable Clone() {
                TPOINTDataTable cln = ((TPOINTDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataTable CreateInstance() {
                return new TPOINTDataTable();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal void InitVars() {
                this.columnPOINT_ID = base.Columns["POINT_ID"];
                this.columnSHORT_POINT_ID = base.Columns["SHORT_POINT_ID"];
                this.columnPOINT_SETTING_ID = base.Columns["POINT_SETTING_ID"];
                this.columnPOINT_NUMBER = base.Columns["POINT_NUMBER"];
                this.columnCOMMENT = base.Columns["COMMENT"];
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            private void InitClass() {
                this.columnPOINT_ID = new global::System.Data.DataColumn("POINT_ID", typeof(global::System.Guid), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnPOINT_ID);
                this.columnSHORT_POINT_ID = new global::System.Data.DataColumn("SHORT_POINT_ID", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSHORT_POINT_ID);
                this.columnPOINT_SETTING_ID = new global::System.Data.DataColumn("POINT_SETTING_ID", typeof(global::System.Guid), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnPOINT_SETTING_ID);
                this.columnPOINT_NUMBER = new global::System.Data.DataColumn("POINT_NUMBER", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnPOINT_NUMBER);
                this.columnCOMMENT = new global::System.Data.DataColumn("COMMENT", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCOMMENT);
                this.Constraints.Add(new global::System.Data.UniqueConstraint("Constraint1", new global::System.Data.DataColumn[] {
                                this.columnPOINT_ID}, true));
                this.columnPOINT_ID.AllowDBNull = false;
                this.columnPOINT_ID.Unique = true;
                this.columnSHORT_POINT_ID.AllowDBNull = false;
                this.columnPOINT_SETTING_ID.AllowDBNull = false;
                this.columnPOINT_NUMBER.AllowDBNull = false;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TPOINTRow NewTPOINTRow() {
                return ((TPOINTRow)(this.NewRow()));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new TPOINTRow(builder);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Type GetRowType() {
                return typeof(TPOINTRow);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.TPOINTRowChanged != null)) {
                    this.TPOINTRowChanged(this, new TPOINTRowChangeEvent(((TPOINTRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.TPOINTRowChanging != null)) {
                    this.TPOINTRowChanging(this, new TPOINTRowChangeEvent(((TPOINTRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.TPOINTRowDeleted != null)) {
                    this.TPOINTRowDeleted(this, new TPOINTRowChangeEvent(((TPOINTRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.TPOINTRowDeleting != null)) {
                    this.TPOINTRowDeleting(this, new TPOINTRowChangeEvent(((TPOINTRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void RemoveTPOINTRow(TPOINTRow row) {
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
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public partial class TELEMENT_MODEL_IN_MM_SETTINGSDataTable : global::System.Data.DataTable, global::System.Collections.IEnumerable {
            
            private global::System.Data.DataColumn columnELEMENT_MODEL_IN_MM_SETTING_ID;
            
            private global::System.Data.DataColumn columnNAME;
            
            private global::System.Data.DataColumn columnORDER_NUMBER;
            
            private global::System.Data.DataColumn columnMACHINE_MODEL_SETTING_ID;
            
            private global::System.Data.DataColumn columnELEMENT_MODEL_SETTING_ID;
            
            public event TELEMENT_MODEL_IN_MM_SETTINGSRowChangeEventHandler TELEMENT_MODEL_IN_MM_SETTINGSRowChanging;
            
            public event TELEMENT_MODEL_IN_MM_SETTINGSRowChangeEventHandler TELEMENT_MODEL_IN_MM_SETTINGSRowChanged;
            
            public event TELEMENT_MODEL_IN_MM_SETTINGSRowChangeEventHandler TELEMENT_MODEL_IN_MM_SETTINGSRowDeleting;
            
            public event TELEMENT_MODEL_IN_MM_SETTINGSRowChangeEventHandler TELEMENT_MODEL_IN_MM_SETTINGSRowDeleted;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TELEMENT_MODEL_IN_MM_SETTINGSDataTable() {
                this.TableName = "TELEMENT_MODEL_IN_MM_SETTINGS";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal TELEMENT_MODEL_IN_MM_SETTINGSDataTable(global::System.Data.DataTable table) {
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
            protected TELEMENT_MODEL_IN_MM_SETTINGSDataTable(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) : 
                    base(info, context) {
                this.InitVars();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn ELEMENT_MODEL_IN_MM_SETTING_IDColumn {
                get {
                    return this.columnELEMENT_MODEL_IN_MM_SETTING_ID;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn NAMEColumn {
                get {
                    return this.columnNAME;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn ORDER_NUMBERColumn {
                get {
                    return this.columnORDER_NUMBER;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn MACHINE_MODEL_SETTING_IDColumn {
                get {
                    return this.columnMACHINE_MODEL_SETTING_ID;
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
            public TELEMENT_MODEL_IN_MM_SETTINGSRow this[int index] {
                get {
                    return ((TELEMENT_MODEL_IN_MM_SETTINGSRow)(this.Rows[index]));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void AddTELEMENT_MODEL_IN_MM_SETTINGSRow(TELEMENT_MODEL_IN_MM_SETTINGSRow row) {
                this.Rows.Add(row);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public virtual global::System.Collections.IEnumerator GetEnumerator() {
                return this.Rows.GetEnumerator();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public override global::System.Data.DataTable Clone() {
                TELEMENT_MODEL_IN_MM_SETTINGSDataTable cln = ((TELEMENT_MODEL_IN_MM_SETTINGSDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataTable CreateInstance() {
                return new TELEMENT_MODEL_IN_MM_SETTINGSDataTable();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal void InitVars() {
                this.columnELEMENT_MODEL_IN_MM_SETTING_ID = base.Columns["ELEMENT_MODEL_IN_MM_SETTING_ID"];
                this.columnNAME = base.Columns["NAME"];
                this.columnORDER_NUMBER = base.Columns["ORDER_NUMBER"];
                this.columnMACHINE_MODEL_SETTING_ID = base.Columns["MACHINE_MODEL_SETTING_ID"];
                this.columnELEMENT_MODEL_SETTING_ID = base.Columns["ELEMENT_MODEL_SETTING_ID"];
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            private void InitClass() {
                this.columnELEMENT_MODEL_IN_MM_SETTING_ID = new global::System.Data.DataColumn("ELEMENT_MODEL_IN_MM_SETTING_ID", typeof(global::System.Guid), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnELEMENT_MODEL_IN_MM_SETTING_ID);
                this.columnNAME = new global::System.Data.DataColumn("NAME", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnNAME);
                this.columnORDER_NUMBER = new global::System.Data.DataColumn("ORDER_NUMBER", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnORDER_NUMBER);
                this.columnMACHINE_MODEL_SETTING_ID = new global::System.Data.DataColumn("MACHINE_MODEL_SETTING_ID", typeof(global::System.Guid), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnMACHINE_MODEL_SETTING_ID);
                this.columnELEMENT_MODEL_SETTING_ID = new global::System.Data.DataColumn("ELEMENT_MODEL_SETTING_ID", typeof(global::System.Guid), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnELEMENT_MODEL_SETTING_ID);
                this.Constraints.Add(new global::System.Data.UniqueConstraint("Constraint1", new global::System.Data.DataColumn[] {
                                this.columnELEMENT_MODEL_IN_MM_SETTING_ID}, true));
                this.columnELEMENT_MODEL_IN_MM_SETTING_ID.AllowDBNull = false;
                this.columnELEMENT_MODEL_IN_MM_SETTING_ID.Unique = true;
                this.columnNAME.AllowDBNull = false;
                this.columnORDER_NUMBER.AllowDBNull = false;
                this.columnMACHINE_MODEL_SETTING_ID.AllowDBNull = false;
                this.columnELEMENT_MODEL_SETTING_ID.AllowDBNull = false;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TELEMENT_MODEL_IN_MM_SETTINGSRow NewTELEMENT_MODEL_IN_MM_SETTINGSRow() {
                return ((TELEMENT_MODEL_IN_MM_SETTINGSRow)(this.NewRow()));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new TELEMENT_MODEL_IN_MM_SETTINGSRow(builder);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Type GetRowType() {
                return typeof(TELEMENT_MODEL_IN_MM_SETTINGSRow);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.TELEMENT_MODEL_IN_MM_SETTINGSRowChanged != null)) {
                    this.TELEMENT_MODEL_IN_MM_SETTINGSRowChanged(this, new TELEMENT_MODEL_IN_MM_SETTINGSRowChangeEvent(((TELEMENT_MODEL_IN_MM_SETTINGSRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.TELEMENT_MODEL_IN_MM_SETTINGSRowChanging != null)) {
                    this.TELEMENT_MODEL_IN_MM_SETTINGSRowChanging(this, new TELEMENT_MODEL_IN_MM_SETTINGSRowChangeEvent(((TELEMENT_MODEL_IN_MM_SETTINGSRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.TELEMENT_MODEL_IN_MM_SETTINGSRowDeleted != null)) {
                    this.TELEMENT_MODEL_IN_MM_SETTINGSRowDeleted(this, new TELEMENT_MODEL_IN_MM_SETTINGSRowChangeEvent(((TELEMENT_MODEL_IN_MM_SETTINGSRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.TELEMENT_MODEL_IN_MM_SETTINGSRowDeleting != null)) {
                    this.TELEMENT_MODEL_IN_MM_SETTINGSRowDeleting(this, new TELEMENT_MODEL_IN_MM_SETTINGSRowChangeEvent(((TELEMENT_MODEL_IN_MM_SETTINGSRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void RemoveTELEMENT_MODEL_IN_MM_SETTINGSRow(TELEMENT_MODEL_IN_MM_SETTINGSRow row) {
                this.Rows.Remove(row);
            }
        }
        
        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        [global::System.Serializable()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public partial class TPARAMS_IN_MM_LINKSDataTable : global::System.Data.DataTable, global::System.Collections.IEnumerable {
            
            private global::System.Data.DataColumn columnMACHINE_MODEL_SETTING_ID;
            
            private global::System.Data.DataColumn columnSRC_PARAMETER_SETTING_ID;
            
            private global::System.Data.DataColumn columnDST_PARAMETER_SETTING_ID;
            
            public event TPARAMS_IN_MM_LINKSRowChangeEventHandler TPARAMS_IN_MM_LINKSRowChanging;
            
            public event TPARAMS_IN_MM_LINKSRowChangeEventHandler TPARAMS_IN_MM_LINKSRowChanged;
            
            public event TPARAMS_IN_MM_LINKSRowChangeEventHandler TPARAMS_IN_MM_LINKSRowDeleting;
            
            public event TPARAMS_IN_MM_LINKSRowChangeEventHandler TPARAMS_IN_MM_LINKSRowDeleted;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TPARAMS_IN_MM_LINKSDataTable() {
                this.TableName = "TPARAMS_IN_MM_LINKS";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal TPARAMS_IN_MM_LINKSDataTable(global::System.Data.DataTable table) {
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
            protected TPARAMS_IN_MM_LINKSDataTable(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) : 
                    base(info, context) {
                this.InitVars();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn MACHINE_MODEL_SETTING_IDColumn {
                get {
                    return this.columnMACHINE_MODEL_SETTING_ID;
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
            public TPARAMS_IN_MM_LINKSRow this[int index] {
                get {
                    return ((TPARAMS_IN_MM_LINKSRow)(this.Rows[index]));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void AddTPARAMS_IN_MM_LINKSRow(TPARAMS_IN_MM_LINKSRow row) {
                this.Rows.Add(row);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public virtual global::System.Collections.IEnumerator GetEnumerator() {
                return this.Rows.GetEnumerator();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public override global::System.Data.DataTable Clone() {
                TPARAMS_IN_MM_LINKSDataTable cln = ((TPARAMS_IN_MM_LINKSDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataTable CreateInstance() {
                return new TPARAMS_IN_MM_LINKSDataTable();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal void InitVars() {
                this.columnMACHINE_MODEL_SETTING_ID = base.Columns["MACHINE_MODEL_SETTING_ID"];
                this.columnSRC_PARAMETER_SETTING_ID = base.Columns["SRC_PARAMETER_SETTING_ID"];
                this.columnDST_PARAMETER_SETTING_ID = base.Columns["DST_PARAMETER_SETTING_ID"];
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            private void InitClass() {
                this.columnMACHINE_MODEL_SETTING_ID = new global::System.Data.DataColumn("MACHINE_MODEL_SETTING_ID", typeof(global::System.Guid), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnMACHINE_MODEL_SETTING_ID);
                this.columnSRC_PARAMETER_SETTING_ID = new global::System.Data.DataColumn("SRC_PARAMETER_SETTING_ID", typeof(global::System.Guid), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSRC_PARAMETER_SETTING_ID);
                this.columnDST_PARAMETER_SETTING_ID = new global::System.Data.DataColumn("DST_PARAMETER_SETTING_ID", typeof(global::System.Guid), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDST_PARAMETER_SETTING_ID);
                this.columnMACHINE_MODEL_SETTING_ID.AllowDBNull = false;
                this.columnSRC_PARAMETER_SETTING_ID.AllowDBNull = false;
                this.columnDST_PARAMETER_SETTING_ID.AllowDBNull = false;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TPARAMS_IN_MM_LINKSRow NewTPARAMS_IN_MM_LINKSRow() {
                return ((TPARAMS_IN_MM_LINKSRow)(this.NewRow()));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new TPARAMS_IN_MM_LINKSRow(builder);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Type GetRowType() {
                return typeof(TPARAMS_IN_MM_LINKSRow);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.TPARAMS_IN_MM_LINKSRowChanged != null)) {
                    this.TPARAMS_IN_MM_LINKSRowChanged(this, new TPARAMS_IN_MM_LINKSRowChangeEvent(((TPARAMS_IN_MM_LINKSRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.TPARAMS_IN_MM_LINKSRowChanging != null)) {
                    this.TPARAMS_IN_MM_LINKSRowChanging(this, new TPARAMS_IN_MM_LINKSRowChangeEvent(((TPARAMS_IN_MM_LINKSRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.TPARAMS_IN_MM_LINKSRowDeleted != null)) {
                    this.TPARAMS_IN_MM_LINKSRowDeleted(this, new TPARAMS_IN_MM_LINKSRowChangeEvent(((TPARAMS_IN_MM_LINKSRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.TPARAMS_IN_MM_LINKSRowDeleting != null)) {
                    this.TPARAMS_IN_MM_LINKSRowDeleting(this, new TPARAMS_IN_MM_LINKSRowChangeEvent(((TPARAMS_IN_MM_LINKSRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void RemoveTPARAMS_IN_MM_LINKSRow(TPARAMS_IN_MM_LINKSRow row) {
                this.Rows.Remove(row);
            }
        }
        
        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        [global::System.Serializable()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public partial class TPARAMETER_MM_SETTINGS_LINKSDataTable : global::System.Data.DataTable, global::System.Collections.IEnumerable {
            
            private global::System.Data.DataColumn columnPARAMETER_SETTING_ID;
            
            private global::System.Data.DataColumn columnMACHINE_MODEL_SETTING_ID;
            
            public event TPARAMETER_MM_SETTINGS_LINKSRowChangeEventHandler TPARAMETER_MM_SETTINGS_LINKSRowChanging;
            
            public event TPARAMETER_MM_SETTINGS_LINKSRowChangeEventHandler TPARAMETER_MM_SETTINGS_LINKSRowChanged;
            
            public event TPARAMETER_MM_SETTINGS_LINKSRowChangeEventHandler TPARAMETER_MM_SETTINGS_LINKSRowDeleting;
            
            public event TPARAMETER_MM_SETTINGS_LINKSRowChangeEventHandler TPARAMETER_MM_SETTINGS_LINKSRowDeleted;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TPARAMETER_MM_SETTINGS_LINKSDataTable() {
                this.TableName = "TPARAMETER_MM_SETTINGS_LINKS";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal TPARAMETER_MM_SETTINGS_LINKSDataTable(global::System.Data.DataTable table) {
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
            protected TPARAMETER_MM_SETTINGS_LINKSDataTable(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) : 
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
            public global::System.Data.DataColumn MACHINE_MODEL_SETTING_IDColumn {
                get {
                    return this.columnMACHINE_MODEL_SETTING_ID;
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
            public TPARAMETER_MM_SETTINGS_LINKSRow this[int index] {
                get {
                    return ((TPARAMETER_MM_SETTINGS_LINKSRow)(this.Rows[index]));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void AddTPARAMETER_MM_SETTINGS_LINKSRow(TPARAMETER_MM_SETTINGS_LINKSRow row) {
                this.Rows.Add(row);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public virtual global::System.Collections.IEnumerator GetEnumerator() {
                return this.Rows.GetEnumerator();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public override global::System.Data.DataTable Clone() {
                TPARAMETER_MM_SETTINGS_LINKSDataTable cln = ((TPARAMETER_MM_SETTINGS_LINKSDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataTable CreateInstance() {
                return new TPARAMETER_MM_SETTINGS_LINKSDataTable();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal void InitVars() {
                this.columnPARAMETER_SETTING_ID = base.Columns["PARAMETER_SETTING_ID"];
                this.columnMACHINE_MODEL_SETTING_ID = base.Columns["MACHINE_MODEL_SETTING_ID"];
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            private void InitClass() {
                this.columnPARAMETER_SETTING_ID = new global::System.Data.DataColumn("PARAMETER_SETTING_ID", typeof(global::System.Guid), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnPARAMETER_SETTING_ID);
                this.columnMACHINE_MODEL_SETTING_ID = new global::System.Data.DataColumn("MACHINE_MODEL_SETTING_ID", typeof(global::System.Guid), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnMACHINE_MODEL_SETTING_ID);
                this.columnPARAMETER_SETTING_ID.AllowDBNull = false;
                this.columnMACHINE_MODEL_SETTING_ID.AllowDBNull = false;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TPARAMETER_MM_SETTINGS_LINKSRow NewTPARAMETER_MM_SETTINGS_LINKSRow() {
                return ((TPARAMETER_MM_SETTINGS_LINKSRow)(this.NewRow()));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new TPARAMETER_MM_SETTINGS_LINKSRow(builder);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Type GetRowType() {
                return typeof(TPARAMETER_MM_SETTINGS_LINKSRow);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.TPARAMETER_MM_SETTINGS_LINKSRowChanged != null)) {
                    this.TPARAMETER_MM_SETTINGS_LINKSRowChanged(this, new TPARAMETER_MM_SETTINGS_LINKSRowChangeEvent(((TPARAMETER_MM_SETTINGS_LINKSRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.TPARAMETER_MM_SETTINGS_LINKSRowChanging != null)) {
                    this.TPARAMETER_MM_SETTINGS_LINKSRowChanging(this, new TPARAMETER_MM_SETTINGS_LINKSRowChangeEvent(((TPARAMETER_MM_SETTINGS_LINKSRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.TPARAMETER_MM_SETTINGS_LINKSRowDeleted != null)) {
                    this.TPARAMETER_MM_SETTINGS_LINKSRowDeleted(this, new TPARAMETER_MM_SETTINGS_LINKSRowChangeEvent(((TPARAMETER_MM_SETTINGS_LINKSRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.TPARAMETER_MM_SETTINGS_LINKSRowDeleting != null)) {
                    this.TPARAMETER_MM_SETTINGS_LINKSRowDeleting(this, new TPARAMETER_MM_SETTINGS_LINKSRowChangeEvent(((TPARAMETER_MM_SETTINGS_LINKSRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void RemoveTPARAMETER_MM_SETTINGS_LINKSRow(TPARAMETER_MM_SETTINGS_LINKSRow row) {
                this.Rows.Remove(row);
            }
        }
        
        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        [global::System.Serializable()]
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
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.TCHANNEL_SETTINGSRowDeleted != null)) {
                    this.TCHANNEL_SETTINGSRowDeleted(this, new TCHANNEL_SETTINGSRowChangeEvent(((TCHANNEL_SETTINGSRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.TCHANNEL_SETTINGSRowDeleting != null)) {
                    this.TCHANNEL_SETTINGSRowDeleting(this, new TCHANNEL_SETTINGSRowChangeEvent(((TCHANNEL_SETTINGSRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void RemoveTCHANNEL_SETTINGSRow(TCHANNEL_SETTINGSRow row) {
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
        public partial class TPOINT_ELEMENT_MM_LINKSDataTable : global::System.Data.DataTable, global::System.Collections.IEnumerable {
            
            private global::System.Data.DataColumn columnPOINT_ID;
            
            private global::System.Data.DataColumn columnELEMENT_MODEL_IN_MM_SETTING_ID;
            
            public event TPOINT_ELEMENT_MM_LINKSRowChangeEventHandler TPOINT_ELEMENT_MM_LINKSRowChanging;
            
            public event TPOINT_ELEMENT_MM_LINKSRowChangeEventHandler TPOINT_ELEMENT_MM_LINKSRowChanged;
            
            public event TPOINT_ELEMENT_MM_LINKSRowChangeEventHandler TPOINT_ELEMENT_MM_LINKSRowDeleting;
            
            public event TPOINT_ELEMENT_MM_LINKSRowChangeEventHandler TPOINT_ELEMENT_MM_LINKSRowDeleted;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TPOINT_ELEMENT_MM_LINKSDataTable() {
                this.TableName = "TPOINT_ELEMENT_MM_LINKS";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal TPOINT_ELEMENT_MM_LINKSDataTable(global::System.Data.DataTable table) {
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
            protected TPOINT_ELEMENT_MM_LINKSDataTable(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) : 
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
            public global::System.Data.DataColumn ELEMENT_MODEL_IN_MM_SETTING_IDColumn {
                get {
                    return this.columnELEMENT_MODEL_IN_MM_SETTING_ID;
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
            public TPOINT_ELEMENT_MM_LINKSRow this[int index] {
                get {
                    return ((TPOINT_ELEMENT_MM_LINKSRow)(this.Rows[index]));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void AddTPOINT_ELEMENT_MM_LINKSRow(TPOINT_ELEMENT_MM_LINKSRow row) {
                this.Rows.Add(row);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public virtual global::System.Collections.IEnumerator GetEnumerator() {
                return this.Rows.GetEnumerator();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public override global::System.Data.DataTable Clone() {
                TPOINT_ELEMENT_MM_LINKSDataTable cln = ((TPOINT_ELEMENT_MM_LINKSDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataTable CreateInstance() {
                return new TPOINT_ELEMENT_MM_LINKSDataTable();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal void InitVars() {
                this.columnPOINT_ID = base.Columns["POINT_ID"];
                this.columnELEMENT_MODEL_IN_MM_SETTING_ID = base.Columns["ELEMENT_MODEL_IN_MM_SETTING_ID"];
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            private void InitClass() {
                this.columnPOINT_ID = new global::System.Data.DataColumn("POINT_ID", typeof(global::System.Guid), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnPOINT_ID);
                this.columnELEMENT_MODEL_IN_MM_SETTING_ID = new global::System.Data.DataColumn("ELEMENT_MODEL_IN_MM_SETTING_ID", typeof(global::System.Guid), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnELEMENT_MODEL_IN_MM_SETTING_ID);
                this.columnPOINT_ID.AllowDBNull = false;
                this.columnELEMENT_MODEL_IN_MM_SETTING_ID.AllowDBNull = false;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TPOINT_ELEMENT_MM_LINKSRow NewTPOINT_ELEMENT_MM_LINKSRow() {
                return ((TPOINT_ELEMENT_MM_LINKSRow)(this.NewRow()));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new TPOINT_ELEMENT_MM_LINKSRow(builder);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Type GetRowType() {
                return typeof(TPOINT_ELEMENT_MM_LINKSRow);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.TPOINT_ELEMENT_MM_LINKSRowChanged != null)) {
                    this.TPOINT_ELEMENT_MM_LINKSRowChanged(this, new TPOINT_ELEMENT_MM_LINKSRowChangeEvent(((TPOINT_ELEMENT_MM_LINKSRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.TPOINT_ELEMENT_MM_LINKSRowChanging != null)) {
                    this.TPOINT_ELEMENT_MM_LINKSRowChanging(this, new TPOINT_ELEMENT_MM_LINKSRowChangeEvent(((TPOINT_ELEMENT_MM_LINKSRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.TPOINT_ELEMENT_MM_LINKSRowDeleted != null)) {
                    this.TPOINT_ELEMENT_MM_LINKSRowDeleted(this, new TPOINT_ELEMENT_MM_LINKSRowChangeEvent(((TPOINT_ELEMENT_MM_LINKSRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.TPOINT_ELEMENT_MM_LINKSRowDeleting != null)) {
                    this.TPOINT_ELEMENT_MM_LINKSRowDeleting(this, new TPOINT_ELEMENT_MM_LINKSRowChangeEvent(((TPOINT_ELEMENT_MM_LINKSRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void RemoveTPOINT_ELEMENT_MM_LINKSRow(TPOINT_ELEMENT_MM_LINKSRow row) {
                this.Rows.Remove(row);
            }
        }
        
        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        [global::System.Serializable()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public partial class TCHANNEL_PARAMETER_LINKSDataTable : global::System.Data.DataTable, global::System.Collections.IEnumerable {
            
            private global::System.Data.DataColumn columnCHANNEL_SETTING_ID;
            
            private global::System.Data.DataColumn columnPARAMETER_SETTING_ID;
            
            public event TCHANNEL_PARAMETER_LINKSRowChangeEventHandler TCHANNEL_PARAMETER_LINKSRowChanging;
            
            public event TCHANNEL_PARAMETER_LINKSRowChangeEventHandler TCHANNEL_PARAMETER_LINKSRowChanged;
            
            public event TCHANNEL_PARAMETER_LINKSRowChangeEventHandler TCHANNEL_PARAMETER_LINKSRowDeleting;
            
            public event TCHANNEL_PARAMETER_LINKSRowChangeEventHandler TCHANNEL_PARAMETER_LINKSRowDeleted;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TCHANNEL_PARAMETER_LINKSDataTable() {
                this.TableName = "TCHANNEL_PARAMETER_LINKS";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal TCHANNEL_PARAMETER_LINKSDataTable(global::System.Data.DataTable table) {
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
            protected TCHANNEL_PARAMETER_LINKSDataTable(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) : 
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
            public TCHANNEL_PARAMETER_LINKSRow this[int index] {
                get {
                    return ((TCHANNEL_PARAMETER_LINKSRow)(this.Rows[index]));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void AddTCHANNEL_PARAMETER_LINKSRow(TCHANNEL_PARAMETER_LINKSRow row) {
                this.Rows.Add(row);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public virtual global::System.Collections.IEnumerator GetEnumerator() {
                return this.Rows.GetEnumerator();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public override global::System.Data.DataTable Clone() {
                TCHANNEL_PARAMETER_LINKSDataTable cln = ((TCHANNEL_PARAMETER_LINKSDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataTable CreateInstance() {
                return new TCHANNEL_PARAMETER_LINKSDataTable();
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
            public TCHANNEL_PARAMETER_LINKSRow NewTCHANNEL_PARAMETER_LINKSRow() {
                return ((TCHANNEL_PARAMETER_LINKSRow)(this.NewRow()));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new TCHANNEL_PARAMETER_LINKSRow(builder);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Type GetRowType() {
                return typeof(TCHANNEL_PARAMETER_LINKSRow);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.TCHANNEL_PARAMETER_LINKSRowChanged != null)) {
                    this.TCHANNEL_PARAMETER_LINKSRowChanged(this, new TCHANNEL_PARAMETER_LINKSRowChangeEvent(((TCHANNEL_PARAMETER_LINKSRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.TCHANNEL_PARAMETER_LINKSRowChanging != null)) {
                    this.TCHANNEL_PARAMETER_LINKSRowChanging(this, new TCHANNEL_PARAMETER_LINKSRowChangeEvent(((TCHANNEL_PARAMETER_LINKSRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.TCHANNEL_PARAMETER_LINKSRowDeleted != null)) {
                    this.TCHANNEL_PARAMETER_LINKSRowDeleted(this, new TCHANNEL_PARAMETER_LINKSRowChangeEvent(((TCHANNEL_PARAMETER_LINKSRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.TCHANNEL_PARAMETER_LINKSRowDeleting != null)) {
                    this.TCHANNEL_PARAMETER_LINKSRowDeleting(this, new TCHANNEL_PARAMETER_LINKSRowChangeEvent(((TCHANNEL_PARAMETER_LINKSRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void RemoveTCHANNEL_PARAMETER_LINKSRow(TCHANNEL_PARAMETER_LINKSRow row) {
                this.Rows.Remove(row);
            }
        }
        
        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        [global::System.Serializable()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public partial class TROTATION_FREQUENCY_LINKSDataTable : global::System.Data.DataTable, global::System.Collections.IEnumerable {
            
            private global::System.Data.DataColumn columnROTATION_SETTING_ID;
            
            private global::System.Data.DataColumn columnCHANNEL_SETTING_ID;
            
            private global::System.Data.DataColumn columnELEMENT_MODEL_IN_MM_SETTING_ID;
            
            public event TROTATION_FREQUENCY_LINKSRowChangeEventHandler TROTATION_FREQUENCY_LINKSRowChanging;
            
            public event TROTATION_FREQUENCY_LINKSRowChangeEventHandler TROTATION_FREQUENCY_LINKSRowChanged;
            
            public event TROTATION_FREQUENCY_LINKSRowChangeEventHandler TROTATION_FREQUENCY_LINKSRowDeleting;
            
            public event TROTATION_FREQUENCY_LINKSRowChangeEventHandler TROTATION_FREQUENCY_LINKSRowDeleted;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TROTATION_FREQUENCY_LINKSDataTable() {
                this.TableName = "TROTATION_FREQUENCY_LINKS";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal TROTATION_FREQUENCY_LINKSDataTable(global::System.Data.DataTable table) {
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
            protected TROTATION_FREQUENCY_LINKSDataTable(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) : 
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
            public global::System.Data.DataColumn CHANNEL_SETTING_IDColumn {
                get {
                    return this.columnCHANNEL_SETTING_ID;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn ELEMENT_MODEL_IN_MM_SETTING_IDColumn {
                get {
                    return this.columnELEMENT_MODEL_IN_MM_SETTING_ID;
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
            public TROTATION_FREQUENCY_LINKSRow this[int index] {
                get {
                    return ((TROTATION_FREQUENCY_LINKSRow)(this.Rows[index]));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void AddTROTATION_FREQUENCY_LINKSRow(TROTATION_FREQUENCY_LINKSRow row) {
                this.Rows.Add(row);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public virtual global::System.Collections.IEnumerator GetEnumerator() {
                return this.Rows.GetEnumerator();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public override global::System.Data.DataTable Clone() {
                TROTATION_FREQUENCY_LINKSDataTable cln = ((TROTATION_FREQUENCY_LINKSDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataTable CreateInstance() {
                return new TROTATION_FREQUENCY_LINKSDataTable();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal void InitVars() {
                this.columnROTATION_SETTING_ID = base.Columns["ROTATION_SETTING_ID"];
                this.columnCHANNEL_SETTING_ID = base.Columns["CHANNEL_SETTING_ID"];
                this.columnELEMENT_MODEL_IN_MM_SETTING_ID = base.Columns["ELEMENT_MODEL_IN_MM_SETTING_ID"];
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            private void InitClass() {
                this.columnROTATION_SETTING_ID = new global::System.Data.DataColumn("ROTATION_SETTING_ID", typeof(global::System.Guid), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnROTATION_SETTING_ID);
                this.columnCHANNEL_SETTING_ID = new global::System.Data.DataColumn("CHANNEL_SETTING_ID", typeof(global::System.Guid), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCHANNEL_SETTING_ID);
                this.columnELEMENT_MODEL_IN_MM_SETTING_ID = new global::System.Data.DataColumn("ELEMENT_MODEL_IN_MM_SETTING_ID", typeof(global::System.Guid), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnELEMENT_MODEL_IN_MM_SETTING_ID);
                this.columnROTATION_SETTING_ID.AllowDBNull = false;
                this.columnCHANNEL_SETTING_ID.AllowDBNull = false;
                this.columnELEMENT_MODEL_IN_MM_SETTING_ID.AllowDBNull = false;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TROTATION_FREQUENCY_LINKSRow NewTROTATION_FREQUENCY_LINKSRow() {
                return ((TROTATION_FREQUENCY_LINKSRow)(this.NewRow()));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new TROTATION_FREQUENCY_LINKSRow(builder);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Type GetRowType() {
                return typeof(TROTATION_FREQUENCY_LINKSRow);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.TROTATION_FREQUENCY_LINKSRowChanged != null)) {
                    this.TROTATION_FREQUENCY_LINKSRowChanged(this, new TROTATION_FREQUENCY_LINKSRowChangeEvent(((TROTATION_FREQUENCY_LINKSRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.TROTATION_FREQUENCY_LINKSRowChanging != null)) {
                    this.TROTATION_FREQUENCY_LINKSRowChanging(this, new TROTATION_FREQUENCY_LINKSRowChangeEvent(((TROTATION_FREQUENCY_LINKSRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.TROTATION_FREQUENCY_LINKSRowDeleted != null)) {
                    this.TROTATION_FREQUENCY_LINKSRowDeleted(this, new TROTATION_FREQUENCY_LINKSRowChangeEvent(((TROTATION_FREQUENCY_LINKSRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.TROTATION_FREQUENCY_LINKSRowDeleting != null)) {
                    this.TROTATION_FREQUENCY_LINKSRowDeleting(this, new TROTATION_FREQUENCY_LINKSRowChangeEvent(((TROTATION_FREQUENCY_LINKSRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void RemoveTROTATION_FREQUENCY_LINKSRow(TROTATION_FREQUENCY_LINKSRow row) {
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
        public partial class TMACHINE_MODEL_SETTINGSRow : global::System.Data.DataRow {
            
            private TMACHINE_MODEL_SETTINGSDataTable tableTMACHINE_MODEL_SETTINGS;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal TMACHINE_MODEL_SETTINGSRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableTMACHINE_MODEL_SETTINGS = ((TMACHINE_MODEL_SETTINGSDataTable)(this.Table));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Guid MACHINE_MODEL_SETTING_ID {
                get {
                    return ((global::System.Guid)(this[this.tableTMACHINE_MODEL_SETTINGS.MACHINE_MODEL_SETTING_IDColumn]));
                }
                set {
                    this[this.tableTMACHINE_MODEL_SETTINGS.MACHINE_MODEL_SETTING_IDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string NAME {
                get {
                    return ((string)(this[this.tableTMACHINE_MODEL_SETTINGS.NAMEColumn]));
                }
                set {
                    this[this.tableTMACHINE_MODEL_SETTINGS.NAMEColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string COMMENT {
                get {
                    try {
                        return ((string)(this[this.tableTMACHINE_MODEL_SETTINGS.COMMENTColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'COMMENT\' in table \'TMACHINE_MODEL_SETTINGS\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableTMACHINE_MODEL_SETTINGS.COMMENTColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public byte[] PICTURE {
                get {
                    try {
                        return ((byte[])(this[this.tableTMACHINE_MODEL_SETTINGS.PICTUREColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'PICTURE\' in table \'TMACHINE_MODEL_SETTINGS\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableTMACHINE_MODEL_SETTINGS.PICTUREColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string MANUFACTURER {
                get {
                    return ((string)(this[this.tableTMACHINE_MODEL_SETTINGS.MANUFACTURERColumn]));
                }
                set {
                    this[this.tableTMACHINE_MODEL_SETTINGS.MANUFACTURERColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int ORDER_NUMBER {
                get {
                    return ((int)(this[this.tableTMACHINE_MODEL_SETTINGS.ORDER_NUMBERColumn]));
                }
                set {
                    this[this.tableTMACHINE_MODEL_SETTINGS.ORDER_NUMBERColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsCOMMENTNull() {
                return this.IsNull(this.tableTMACHINE_MODEL_SETTINGS.COMMENTColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetCOMMENTNull() {
                this[this.tableTMACHINE_MODEL_SETTINGS.COMMENTColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsPICTURENull() {
                return this.IsNull(this.tableTMACHINE_MODEL_SETTINGS.PICTUREColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetPICTURENull() {
                this[this.tableTMACHINE_MODEL_SETTINGS.PICTUREColumn] = global::System.Convert.DBNull;
            }
        }
        
        public partial class TONL_DEV_VIBRO_CH_LINKSRowChangeEvent : global::System.EventArgs {
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TONL_DEV_VIBRO_CH_LINKSRow Row {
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
        public class TFAMILYRowChangeEvent : global::System.EventArgs {
            
            private TFAMILYRow eventRow;
            
            private global::System.Data.DataRowAction eventAction;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TFAMILYRowChangeEvent(TFAMILYRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TFAMILYRow Row {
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
        public class TPOINT_MM_SETTINGS_LINKSRowChangeEvent : global::System.EventArgs {
            
            private TPOINT_MM_SETTINGS_LINKSRow eventRow;
            
            private global::System.Data.DataRowAction eventAction;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TPOINT_MM_SETTINGS_LINKSRowChangeEvent(TPOINT_MM_SETTINGS_LINKSRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TPOINT_MM_SETTINGS_LINKSRow Row {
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
        public class TPARAMETERS_FAMILY_LINKSRowChangeEvent : global::System.EventArgs {
            
            private TPARAMETERS_FAMILY_LINKSRow eventRow;
            
            private global::System.Data.DataRowAction eventAction;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TPARAMETERS_FAMILY_LINKSRowChangeEvent(TPARAMETERS_FAMILY_LINKSRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TPARAMETERS_FAMILY_LINKSRow Row {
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
        public class TPOINTRowChangeEvent : global::System.EventArgs {
            
            private TPOINTRow eventRow;
            
            private global::System.Data.DataRowAction eventAction;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TPOINTRowChangeEvent(TPOINTRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TPOINTRow Row {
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
        public class TELEMENT_MODEL_IN_MM_SETTINGSRowChangeEvent : global::System.EventArgs {
            
            private TELEMENT_MODEL_IN_MM_SETTINGSRow eventRow;
            
            private global::System.Data.DataRowAction eventAction;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TELEMENT_MODEL_IN_MM_SETTINGSRowChangeEvent(TELEMENT_MODEL_IN_MM_SETTINGSRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TELEMENT_MODEL_IN_MM_SETTINGSRow Row {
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
        public class TPARAMS_IN_MM_LINKSRowChangeEvent : global::System.EventArgs {
            
            private TPARAMS_IN_MM_LINKSRow eventRow;
            
            private global::System.Data.DataRowAction eventAction;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TPARAMS_IN_MM_LINKSRowChangeEvent(TPARAMS_IN_MM_LINKSRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TPARAMS_IN_MM_LINKSRow Row {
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
        public class TPARAMETER_MM_SETTINGS_LINKSRowChangeEvent : global::System.EventArgs {
            
            private TPARAMETER_MM_SETTINGS_LINKSRow eventRow;
            
            private global::System.Data.DataRowAction eventAction;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TPARAMETER_MM_SETTINGS_LINKSRowChangeEvent(TPARAMETER_MM_SETTINGS_LINKSRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TPARAMETER_MM_SETTINGS_LINKSRow Row {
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
        public class TPOINT_ELEMENT_MM_LINKSRowChangeEvent : global::System.EventArgs {
            
            private TPOINT_ELEMENT_MM_LINKSRow eventRow;
            
            private global::System.Data.DataRowAction eventAction;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TPOINT_ELEMENT_MM_LINKSRowChangeEvent(TPOINT_ELEMENT_MM_LINKSRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TPOINT_ELEMENT_MM_LINKSRow Row {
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
        public class TROTATION_FREQUENCY_LINKSRowChangeEvent : global::System.EventArgs {
            
            private TROTATION_FREQUENCY_LINKSRow eventRow;
            
            private global::System.Data.DataRowAction eventAction;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TROTATION_FREQUENCY_LINKSRowChangeEvent(TROTATION_FREQUENCY_LINKSRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TROTATION_FREQUENCY_LINKSRow Row {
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
