namespace Zenledor.VDEOldDatabaseImport {
    
    
    /// <summary>
    ///Represents a strongly typed in-memory cache of data.
    ///</summary>
    public partial class MachineModel : global::System.Data.DataSet {
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        private void InitClass() {
            this.DataSetName = "MachineModel";
            this.Prefix = "";
            this.Namespace = "http://tempuri.org/MachineModel.xsd";
            this.EnforceConstraints = true;
            this.SchemaSerializationMode = global::System.Data.SchemaSerializationMode.IncludeSchema;
            this.tableTMACHINE_MODEL_SETTINGS = new TMACHINE_MODEL_SETTINGSDataTable();
            base.Tables.Add(this.tableTMACHINE_MODEL_SETTINGS);
            this.tableTONL_DEV_MODEL_MM_SETTING_LINKS = new TONL_DEV_MODEL_MM_SETTING_LINKSDataTable();
            base.Tables.Add(this.tableTONL_DEV_MODEL_MM_SETTING_LINKS);
            this.tableTONLINE_DEVICE_MODELS = new TONLINE_DEVICE_MODELSDataTable();
            base.Tables.Add(this.tableTONLINE_DEVICE_MODELS);
            this.tableTONL_DEV_SAU_CH_LINKS = new TONL_DEV_SAU_CH_LINKSDataTable();
            base.Tables.Add(this.tableTONL_DEV_SAU_CH_LINKS);
            this.tableTONL_DEV_TACHO_CH_LINKS = new TONL_DEV_TACHO_CH_LINKSDataTable();
            base.Tables.Add(this.tableTONL_DEV_TACHO_CH_LINKS);
            this.tableTONL_DEV_VIBRO_CH_LINKS = new TONL_DEV_VIBRO_CH_LINKSDataTable();
            base.Tables.Add(this.tableTONL_DEV_VIBRO_CH_LINKS);
            this.tableTFAMILY = new TFAMILYDataTable();
            base.Tables.Add(this.tableTFAMILY);
            this.tableTPOINT_MM_SETTINGS_LINKS = new TPOINT_MM_SETTINGS_LINKSDataTable();
            base.Tables.Add(this.tableTPOINT_MM_SETTINGS_LINKS);
            this.tableTPARAMETERS_FAMILY_LINKS = new TPARAMETERS_FAMILY_LINKSDataTable();
            base.Tables.Add(this.tableTPARAMETERS_FAMILY_LINKS);
            this.tableTPOINT = new TPOINTDataTable();
            base.Tables.Add(this.tableTPOINT);
            this.tableTPOINT_SETTINGS = new TPOINT_SETTINGSDataTable();
            base.Tables.Add(this.tableTPOINT_SETTINGS);
            this.tableTELEMENT_MODEL_IN_MM_SETTINGS = new TELEMENT_MODEL_IN_MM_SETTINGSDataTable();
            base.Tables.Add(this.tableTELEMENT_MODEL_IN_MM_SETTINGS);
            this.tableTPARAMS_IN_MM_LINKS = new TPARAMS_IN_MM_LINKSDataTable();
            base.Tables.Add(this.tableTPARAMS_IN_MM_LINKS);
            this.tableTPARAMETER_MM_SETTINGS_LINKS = new TPARAMETER_MM_SETTINGS_LINKSDataTable();
            base.Tables.Add(this.tableTPARAMETER_MM_SETTINGS_LINKS);
            this.tableTCHANNEL_SETTINGS = new TCHANNEL_SETTINGSDataTable();
            base.Tables.Add(this.tableTCHANNEL_SETTINGS);
            this.tableTPARAMETER_SETTINGS = new TPARAMETER_SETTINGSDataTable();
            base.Tables.Add(this.tableTPARAMETER_SETTINGS);
            this.tableTREGION_SETTINGS = new TREGION_SETTINGSDataTable();
            base.Tables.Add(this.tableTREGION_SETTINGS);
            this.tableTPOINT_ELEMENT_MM_LINKS = new TPOINT_ELEMENT_MM_LINKSDataTable();
            base.Tables.Add(this.tableTPOINT_ELEMENT_MM_LINKS);
            this.tableTCHANNEL_PARAMETER_LINKS = new TCHANNEL_PARAMETER_LINKSDataTable();
            base.Tables.Add(this.tableTCHANNEL_PARAMETER_LINKS);
            this.tableTROTATION_FREQUENCY_LINKS = new TROTATION_FREQUENCY_LINKSDataTable();
            base.Tables.Add(this.tableTROTATION_FREQUENCY_LINKS);
            this.tableTFORMULA_SETTINGS = new TFORMULA_SETTINGSDataTable();
            base.Tables.Add(this.tableTFORMULA_SETTINGS);
            this.tableTPARENT_CHANNEL_PARAMETER_LINKS = new TPARENT_CHANNEL_PARAMETER_LINKSDataTable();
            base.Tables.Add(this.tableTPARENT_CHANNEL_PARAMETER_LINKS);
            this.relationFK1_TONL_DEV_MODEL_MM_SETTING_LINKS = new global::System.Data.DataRelation("FK1_TONL_DEV_MODEL_MM_SETTING_LINKS", new global::System.Data.DataColumn[] {
                        this.tableTMACHINE_MODEL_SETTINGS.MACHINE_MODEL_SETTING_IDColumn}, new global::System.Data.DataColumn[] {
                        this.tableTONL_DEV_MODEL_MM_SETTING_LINKS.MACHINE_MODEL_SETTING_IDColumn}, false);
            this.Relations.Add(this.relationFK1_TONL_DEV_MODEL_MM_SETTING_LINKS);
            this.relationFK2_TONL_DEV_MODEL_MM_SETTING_LINKS = new global::System.Data.DataRelation("FK2_TONL_DEV_MODEL_MM_SETTING_LINKS", new global::System.Data.DataColumn[] {
                        this.tableTONLINE_DEVICE_MODELS.ONLINE_DEVICE_MODEL_IDColumn}, new global::System.Data.DataColumn[] {
                        this.tableTONL_DEV_MODEL_MM_SETTING_LINKS.ONLINE_DEVICE_MODEL_IDColumn}, false);
            this.Relations.Add(this.relationFK2_TONL_DEV_MODEL_MM_SETTING_LINKS);
            this.relationFK2_TONL_DEV_SAU_CH_LINKS = new global::System.Data.DataRelation("FK2_TONL_DEV_SAU_CH_LINKS", new global::System.Data.DataColumn[] {
                        this.tableTONLINE_DEVICE_MODELS.ONLINE_DEVICE_MODEL_IDColumn}, new global::System.Data.DataColumn[] {
                        this.tableTONL_DEV_SAU_CH_LINKS.ONLINE_DEVICE_MODEL_IDColumn}, false);
            this.Relations.Add(this.relationFK2_TONL_DEV_SAU_CH_LINKS);
            this.relationFK2_TONL_DEV_TACHO_CH_LINKS = new global::System.Data.DataRelation("FK2_TONL_DEV_TACHO_CH_LINKS", new global::System.Data.DataColumn[] {
                        this.tableTONLINE_DEVICE_MODELS.ONLINE_DEVICE_MODEL_IDColumn}, new global::System.Data.DataColumn[] {
                        this.tableTONL_DEV_TACHO_CH_LINKS.ONLINE_DEVICE_MODEL_IDColumn}, false);
            this.Relations.Add(this.relationFK2_TONL_DEV_TACHO_CH_LINKS);
            this.relationFK2_TONL_DEV_VIBRO_CH_LINKS = new global::System.Data.DataRelation("FK2_TONL_DEV_VIBRO_CH_LINKS", new global::System.Data.DataColumn[] {
                        this.tableTONLINE_DEVICE_MODELS.ONLINE_DEVICE_MODEL_IDColumn}, new global::System.Data.DataColumn[] {
                        this.tableTONL_DEV_VIBRO_CH_LINKS.ONLINE_DEVICE_MODEL_IDColumn}, false);
            this.Relations.Add(this.relationFK2_TONL_DEV_VIBRO_CH_LINKS);
            this.relationFK1_TFAMILY = new global::System.Data.DataRelation("FK1_TFAMILY", new global::System.Data.DataColumn[] {
                        this.tableTMACHINE_MODEL_SETTINGS.MACHINE_MODEL_SETTING_IDColumn}, new global::System.Data.DataColumn[] {
                        this.tableTFAMILY.MACHINE_MODEL_SETTING_IDColumn}, false);
            this.Relations.Add(this.relationFK1_TFAMILY);
            this.relationFK2_TPOINT_MM_SETTINGS_LINKS = new global::System.Data.DataRelation("FK2_TPOINT_MM_SETTINGS_LINKS", new global::System.Data.DataColumn[] {
                        this.tableTMACHINE_MODEL_SETTINGS.MACHINE_MODEL_SETTING_IDColumn}, new global::System.Data.DataColumn[] {
                        this.tableTPOINT_MM_SETTINGS_LINKS.MACHINE_MODEL_SETTING_IDColumn}, false);
            this.Relations.Add(this.relationFK2_TPOINT_MM_SETTINGS_LINKS);
            this.relationFK1_TPARAMETERS_FAMILY_LINKS = new global::System.Data.DataRelation("FK1_TPARAMETERS_FAMILY_LINKS", new global::System.Data.DataColumn[] {
                        this.tableTFAMILY.FAMILY_IDColumn}, new global::System.Data.DataColumn[] {
                        this.tableTPARAMETERS_FAMILY_LINKS.FAMILY_IDColumn}, false);
            this.Relations.Add(this.relationFK1_TPARAMETERS_FAMILY_LINKS);
            this.relationFK1_TPOINT_MM_SETTINGS_LINKS = new global::System.Data.DataRelation("FK1_TPOINT_MM_SETTINGS_LINKS", new global::System.Data.DataColumn[] {
                        this.tableTPOINT.POINT_IDColumn}, new global::System.Data.DataColumn[] {
                        this.tableTPOINT_MM_SETTINGS_LINKS.POINT_IDColumn}, false);
            this.Relations.Add(this.relationFK1_TPOINT_MM_SETTINGS_LINKS);
            this.relationFK1_TPOINT = new global::System.Data.DataRelation("FK1_TPOINT", new global::System.Data.DataColumn[] {
                        this.tableTPOINT_SETTINGS.POINT_SETTING_IDColumn}, new global::System.Data.DataColumn[] {
                        this.tableTPOINT.POINT_SETTING_IDColumn}, false);
            this.Relations.Add(this.relationFK1_TPOINT);
            this.relationFK1_TELEMENT_MODEL_IN_MM_SETTINGS = new global::System.Data.DataRelation("FK1_TELEMENT_MODEL_IN_MM_SETTINGS", new global::System.Data.DataColumn[] {
                        this.tableTMACHINE_MODEL_SETTINGS.MACHINE_MODEL_SETTING_IDColumn}, new global::System.Data.DataColumn[] {
                        this.tableTELEMENT_MODEL_IN_MM_SETTINGS.MACHINE_MODEL_SETTING_IDColumn}, false);
            this.Relations.Add(this.relationFK1_TELEMENT_MODEL_IN_MM_SETTINGS);
            this.relationFK1_TPARAMS_IN_MM_LINKS = new global::System.Data.DataRelation("FK1_TPARAMS_IN_MM_LINKS", new global::System.Data.DataColumn[] {
                        this.tableTMACHINE_MODEL_SETTINGS.MACHINE_MODEL_SETTING_IDColumn}, new global::System.Data.DataColumn[] {
                        this.tableTPARAMS_IN_MM_LINKS.MACHINE_MODEL_SETTING_IDColumn}, false);
            this.Relations.Add(this.relationFK1_TPARAMS_IN_MM_LINKS);
            this.relationFK2_TPARAMETER_MM_SETTINGS_LINKS = new global::System.Data.DataRelation("FK2_TPARAMETER_MM_SETTINGS_LINKS", new global::System.Data.DataColumn[] {
                        this.tableTMACHINE_MODEL_SETTINGS.MACHINE_MODEL_SETTING_IDColumn}, new global::System.Data.DataColumn[] {
                        this.tableTPARAMETER_MM_SETTINGS_LINKS.MACHINE_MODEL_SETTING_IDColumn}, false);
            this.Relations.Add(this.relationFK2_TPARAMETER_MM_SETTINGS_LINKS);
            this.relationFK1_TONL_DEV_SAU_CH_LINKS = new global::System.Data.DataRelation("FK1_TONL_DEV_SAU_CH_LINKS", new global::System.Data.DataColumn[] {
                        this.tableTCHANNEL_SETTINGS.CHANNEL_SETTING_IDColumn}, new global::System.Data.DataColumn[] {
                        this.tableTONL_DEV_SAU_CH_LINKS.CHANNEL_SETTING_IDColumn}, false);
            this.Relations.Add(this.relationFK1_TONL_DEV_SAU_CH_LINKS);
            this.relationFK1_TONL_DEV_TACHO_CH_LINKS = new global::System.Data.DataRelation("FK1_TONL_DEV_TACHO_CH_LINKS", new global::System.Data.DataColumn[] {
                        this.tableTCHANNEL_SETTINGS.CHANNEL_SETTING_IDColumn}, new global::System.Data.DataColumn[] {
                        this.tableTONL_DEV_TACHO_CH_LINKS.CHANNEL_SETTING_IDColumn}, false);
            this.Relations.Add(this.relationFK1_TONL_DEV_TACHO_CH_LINKS);
            this.relationFK1_TONL_DEV_VIBRO_CH_LINKS = new global::System.Data.DataRelation("FK1_TONL_DEV_VIBRO_CH_LINKS", new global::System.Data.DataColumn[] {
                        this.tableTCHANNEL_SETTINGS.CHANNEL_SETTING_IDColumn}, new global::System.Data.DataColumn[] {
                        this.tableTONL_DEV_VIBRO_CH_LINKS.CHANNEL_SETTING_IDColumn}, false);
            this.Relations.Add(this.relationFK1_TONL_DEV_VIBRO_CH_LINKS);
            this.relationFK1_TCHANNEL_SETTINGS = new global::System.Data.DataRelation("FK1_TCHANNEL_SETTINGS", new global::System.Data.DataColumn[] {
                        this.tableTPOINT_SETTINGS.POINT_SETTING_IDColumn}, new global::System.Data.DataColumn[] {
                        this.tableTCHANNEL_SETTINGS.POINT_SETTING_IDColumn}, false);
            this.Relations.Add(this.relationFK1_TCHANNEL_SETTINGS);
            this.relationFK2_TPARAMS_IN_MM_LINKS = new global::System.Data.DataRelation("FK2_TPARAMS_IN_MM_LINKS", new global::System.Data.DataColumn[] {
                        this.tableTPARAMETER_SETTINGS.PARAMETER_SETTING_IDColumn}, new global::System.Data.DataColumn[] {
                        this.tableTPARAMS_IN_MM_LINKS.SRC_PARAMETER_SETTING_IDColumn}, false);
            this.Relations.Add(this.relationFK2_TPARAMS_IN_MM_LINKS);
            this.relationFK3_TPARAMS_IN_MM_LINKS = new global::System.Data.DataRelation("FK3_TPARAMS_IN_MM_LINKS", new global::System.Data.DataColumn[] {
                        this.tableTPARAMETER_SETTINGS.PARAMETER_SETTING_IDColumn}, new global::System.Data.DataColumn[] {
                        this.tableTPARAMS_IN_MM_LINKS.DST_PARAMETER_SETTING_IDColumn}, false);
            this.Relations.Add(this.relationFK3_TPARAMS_IN_MM_LINKS);
            this.relationFK1_TPARAMETER_MM_SETTINGS_LINKS = new global::System.Data.DataRelation("FK1_TPARAMETER_MM_SETTINGS_LINKS", new global::System.Data.DataColumn[] {
                        this.tableTPARAMETER_SETTINGS.PARAMETER_SETTING_IDColumn}, new global::System.Data.DataColumn[] {
                        this.tableTPARAMETER_MM_SETTINGS_LINKS.PARAMETER_SETTING_IDColumn}, false);
            this.Relations.Add(this.relationFK1_TPARAMETER_MM_SETTINGS_LINKS);
            this.relationFK1_TREGION_SETTINGS = new global::System.Data.DataRelation("FK1_TREGION_SETTINGS", new global::System.Data.DataColumn[] {
                        this.tableTPARAMETER_SETTINGS.PARAMETER_SETTING_IDColumn}, new global::System.Data.DataColumn[] {
                        this.tableTREGION_SETTINGS.PARAMETER_SETTING_IDColumn}, false);
            this.Relations.Add(this.relationFK1_TREGION_SETTINGS);
            this.relationFK1_TPOINT_ELEMENT_MM_LINKS = new global::System.Data.DataRelation("FK1_TPOINT_ELEMENT_MM_LINKS", new global::System.Data.DataColumn[] {
                        this.tableTPOINT.POINT_IDColumn}, new global::System.Data.DataColumn[] {
                        this.tableTPOINT_ELEMENT_MM_LINKS.POINT_IDColumn}, false);
            this.Relations.Add(this.relationFK1_TPOINT_ELEMENT_MM_LINKS);
            this.relationFK2_TPOINT_ELEMENT_MM_LINKS = new global::System.Data.DataRelation("FK2_TPOINT_ELEMENT_MM_LINKS", new global::System.Data.DataColumn[] {
                        this.tableTELEMENT_MODEL_IN_MM_SETTINGS.ELEMENT_MODEL_IN_MM_SETTING_IDColumn}, new global::System.Data.DataColumn[] {
                        this.tableTPOINT_ELEMENT_MM_LINKS.ELEMENT_MODEL_IN_MM_SETTING_IDColumn}, false);
            this.Relations.Add(this.relationFK2_TPOINT_ELEMENT_MM_LINKS);
            this.relationFK1_TCHANNEL_PARAMETER_LINKS = new global::System.Data.DataRelation("FK1_TCHANNEL_PARAMETER_LINKS", new global::System.Data.DataColumn[] {
                        this.tableTCHANNEL_SETTINGS.CHANNEL_SETTING_IDColumn}, new global::System.Data.DataColumn[] {
                        this.tableTCHANNEL_PARAMETER_LINKS.CHANNEL_SETTING_IDColumn}, false);
            this.Relations.Add(this.relationFK1_TCHANNEL_PARAMETER_LINKS);
            this.relationFK2_TCHANNEL_PARAMETER_LINKS = new global::System.Data.DataRelation("FK2_TCHANNEL_PARAMETER_LINKS", new global::System.Data.DataColumn[] {
                        this.tableTPARAMETER_SETTINGS.PARAMETER_SETTING_IDColumn}, new global::System.Data.DataColumn[] {
                        this.tableTCHANNEL_PARAMETER_LINKS.PARAMETER_SETTING_IDColumn}, false);
            this.Relations.Add(this.relationFK2_TCHANNEL_PARAMETER_LINKS);
            this.relationFK2_TROTATION_FREQUENCY_LINKS = new global::System.Data.DataRelation("FK2_TROTATION_FREQUENCY_LINKS", new global::System.Data.DataColumn[] {
                        this.tableTCHANNEL_SETTINGS.CHANNEL_SETTING_IDColumn}, new global::System.Data.DataColumn[] {
                        this.tableTROTATION_FREQUENCY_LINKS.CHANNEL_SETTING_IDColumn}, false);
            this.Relations.Add(this.relationFK2_TROTATION_FREQUENCY_LINKS);
            this.relationFK4_TPARAMETERS_FAMILY_LINKS = new global::System.Data.DataRelation("FK4_TPARAMETERS_FAMILY_LINKS", new global::System.Data.DataColumn[] {
                        this.tableTCHANNEL_SETTINGS.CHANNEL_SETTING_IDColumn}, new global::System.Data.DataColumn[] {
                        this.tableTPARAMETERS_FAMILY_LINKS.CHANNEL_SETTING_IDColumn}, false);
            this.Relations.Add(this.relationFK4_TPARAMETERS_FAMILY_LINKS);
            this.relationFK2_TPARAMETERS_FAMILY_LINKS = new global::System.Data.DataRelation("FK2_TPARAMETERS_FAMILY_LINKS", new global::System.Data.DataColumn[] {
                        this.tableTPOINT.POINT_IDColumn}, new global::System.Data.DataColumn[] {
                        this.tableTPARAMETERS_FAMILY_LINKS.POINT_IDColumn}, false);
            this.Relations.Add(this.relationFK2_TPARAMETERS_FAMILY_LINKS);
            this.relationFK3_TPARAMETERS_FAMILY_LINKS = new global::System.Data.DataRelation("FK3_TPARAMETERS_FAMILY_LINKS", new global::System.Data.DataColumn[] {
                        this.tableTPARAMETER_SETTINGS.PARAMETER_SETTING_IDColumn}, new global::System.Data.DataColumn[] {
                        this.tableTPARAMETERS_FAMILY_LINKS.PARAMETER_SETTING_IDColumn}, false);
            this.Relations.Add(this.relationFK3_TPARAMETERS_FAMILY_LINKS);
            this.relationFK3_TROTATION_FREQUENCY_LINKS = new global::System.Data.DataRelation("FK3_TROTATION_FREQUENCY_LINKS", new global::System.Data.DataColumn[] {
                        this.tableTELEMENT_MODEL_IN_MM_SETTINGS.ELEMENT_MODEL_IN_MM_SETTING_IDColumn}, new global::System.Data.DataColumn[] {
                        this.tableTROTATION_FREQUENCY_LINKS.ELEMENT_MODEL_IN_MM_SETTING_IDColumn}, false);
            this.Relations.Add(this.relationFK3_TROTATION_FREQUENCY_LINKS);
            this.relationFK1_TFORMULA_SETTINGS = new global::System.Data.DataRelation("FK1_TFORMULA_SETTINGS", new global::System.Data.DataColumn[] {
                        this.tableTPARAMETER_SETTINGS.PARAMETER_SETTING_IDColumn}, new global::System.Data.DataColumn[] {
                        this.tableTFORMULA_SETTINGS.PARAMETER_SETTING_IDColumn}, false);
            this.Relations.Add(this.relationFK1_TFORMULA_SETTINGS);
            this.relationTCHANNEL_SETTINGS_TPARENT_CHANNEL_PARAMETER_LINKS = new global::System.Data.DataRelation("TCHANNEL_SETTINGS_TPARENT_CHANNEL_PARAMETER_LINKS", new global::System.Data.DataColumn[] {
                        this.tableTCHANNEL_SETTINGS.CHANNEL_SETTING_IDColumn}, new global::System.Data.DataColumn[] {
                        this.tableTPARENT_CHANNEL_PARAMETER_LINKS.CHANNEL_SETTING_IDColumn}, false);
            this.Relations.Add(this.relationTCHANNEL_SETTINGS_TPARENT_CHANNEL_PARAMETER_LINKS);
            this.relationTPARAMETER_SETTINGS_TPARENT_CHANNEL_PARAMETER_LINKS = new global::System.Data.DataRelation("TPARAMETER_SETTINGS_TPARENT_CHANNEL_PARAMETER_LINKS", new global::System.Data.DataColumn[] {
                        this.tableTPARAMETER_SETTINGS.PARAMETER_SETTING_IDColumn}, new global::System.Data.DataColumn[] {
                        this.tableTPARENT_CHANNEL_PARAMETER_LINKS.PARAMETER_SETTING_IDColumn}, false);
            this.Relations.Add(this.relationTPARAMETER_SETTINGS_TPARENT_CHANNEL_PARAMETER_LINKS);
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        private bool ShouldSerializeTMACHINE_MODEL_SETTINGS() {
            return false;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        private bool ShouldSerializeTONL_DEV_MODEL_MM_SETTING_LINKS() {
            return false;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        private bool ShouldSerializeTONLINE_DEVICE_MODELS() {
            return false;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        private bool ShouldSerializeTONL_DEV_SAU_CH_LINKS() {
            return false;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        private bool ShouldSerializeTONL_DEV_TACHO_CH_LINKS() {
            return false;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        private bool ShouldSerializeTONL_DEV_VIBRO_CH_LINKS() {
            return false;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        private bool ShouldSerializeTFAMILY() {
            return false;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        private bool ShouldSerializeTPOINT_MM_SETTINGS_LINKS() {
            return false;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        private bool ShouldSerializeTPARAMETERS_FAMILY_LINKS() {
            return false;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        private bool ShouldSerializeTPOINT() {
            return false;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        private bool ShouldSerializeTPOINT_SETTINGS() {
            return false;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        private bool ShouldSerializeTELEMENT_MODEL_IN_MM_SETTINGS() {
            return false;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        private bool ShouldSerializeTPARAMS_IN_MM_LINKS() {
            return false;
        }
    }
}
#pragma warning restore 1591
