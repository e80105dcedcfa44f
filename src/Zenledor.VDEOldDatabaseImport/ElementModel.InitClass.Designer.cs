namespace Zenledor.VDEOldDatabaseImport {
    
    
    /// <summary>
    ///Represents a strongly typed in-memory cache of data.
    ///</summary>
    public partial class ElementModel : global::System.Data.DataSet {
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        internal void InitVars(bool initTable) {
            this.tableTELEMENT_MODEL_SETTINGS = ((TELEMENT_MODEL_SETTINGSDataTable)(base.Tables["TELEMENT_MODEL_SETTINGS"]));
            if ((initTable == true)) {
                if ((this.tableTELEMENT_MODEL_SETTINGS != null)) {
                    this.tableTELEMENT_MODEL_SETTINGS.InitVars();
                }
            }
            this.tableTPOINT_EM_SETTINGS_LINKS = ((TPOINT_EM_SETTINGS_LINKSDataTable)(base.Tables["TPOINT_EM_SETTINGS_LINKS"]));
            if ((initTable == true)) {
                if ((this.tableTPOINT_EM_SETTINGS_LINKS != null)) {
                    this.tableTPOINT_EM_SETTINGS_LINKS.InitVars();
                }
            }
            this.tableTPOINT_SETTINGS = ((TPOINT_SETTINGSDataTable)(base.Tables["TPOINT_SETTINGS"]));
            if ((initTable == true)) {
                if ((this.tableTPOINT_SETTINGS != null)) {
                    this.tableTPOINT_SETTINGS.InitVars();
                }
            }
            this.tableTCHANNEL_SETTINGS = ((TCHANNEL_SETTINGSDataTable)(base.Tables["TCHANNEL_SETTINGS"]));
            if ((initTable == true)) {
                if ((this.tableTCHANNEL_SETTINGS != null)) {
                    this.tableTCHANNEL_SETTINGS.InitVars();
                }
            }
            this.tableTCHANNEL_PARAMETER_LINKS = ((TCHANNEL_PARAMETER_LINKSDataTable)(base.Tables["TCHANNEL_PARAMETER_LINKS"]));
            if ((initTable == true)) {
                if ((this.tableTCHANNEL_PARAMETER_LINKS != null)) {
                    this.tableTCHANNEL_PARAMETER_LINKS.InitVars();
                }
            }
            this.tableTSPECTRUM_SETTINGS = ((TSPECTRUM_SETTINGSDataTable)(base.Tables["TSPECTRUM_SETTINGS"]));
            if ((initTable == true)) {
                if ((this.tableTSPECTRUM_SETTINGS != null)) {
                    this.tableTSPECTRUM_SETTINGS.InitVars();
                }
            }
            this.tableTWAVE_SETTINGS = ((TWAVE_SETTINGSDataTable)(base.Tables["TWAVE_SETTINGS"]));
            if ((initTable == true)) {
                if ((this.tableTWAVE_SETTINGS != null)) {
                    this.tableTWAVE_SETTINGS.InitVars();
                }
            }
            this.tableTPARAMETER_SETTINGS = ((TPARAMETER_SETTINGSDataTable)(base.Tables["TPARAMETER_SETTINGS"]));
            if ((initTable == true)) {
                if ((this.tableTPARAMETER_SETTINGS != null)) {
                    this.tableTPARAMETER_SETTINGS.InitVars();
                }
            }
            this.tableTPARAMS_IN_EM_LINKS = ((TPARAMS_IN_EM_LINKSDataTable)(base.Tables["TPARAMS_IN_EM_LINKS"]));
            if ((initTable == true)) {
                if ((this.tableTPARAMS_IN_EM_LINKS != null)) {
                    this.tableTPARAMS_IN_EM_LINKS.InitVars();
                }
            }
            this.tableTROTATION_SETTINGS = ((TROTATION_SETTINGSDataTable)(base.Tables["TROTATION_SETTINGS"]));
            if ((initTable == true)) {
                if ((this.tableTROTATION_SETTINGS != null)) {
                    this.tableTROTATION_SETTINGS.InitVars();
                }
            }
            this.tableTPHASE_SETTINGS = ((TPHASE_SETTINGSDataTable)(base.Tables["TPHASE_SETTINGS"]));
            if ((initTable == true)) {
                if ((this.tableTPHASE_SETTINGS != null)) {
                    this.tableTPHASE_SETTINGS.InitVars();
                }
            }
            this.tableTFORMULA_SETTINGS = ((TFORMULA_SETTINGSDataTable)(base.Tables["TFORMULA_SETTINGS"]));
            if ((initTable == true)) {
                if ((this.tableTFORMULA_SETTINGS != null)) {
                    this.tableTFORMULA_SETTINGS.InitVars();
                }
            }
            this.tableTBAND_SETTINGS = ((TBAND_SETTINGSDataTable)(base.Tables["TBAND_SETTINGS"]));
            if ((initTable == true)) {
                if ((this.tableTBAND_SETTINGS != null)) {
                    this.tableTBAND_SETTINGS.InitVars();
                }
            }
            this.tableTREGION_SETTINGS = ((TREGION_SETTINGSDataTable)(base.Tables["TREGION_SETTINGS"]));
            if ((initTable == true)) {
                if ((this.tableTREGION_SETTINGS != null)) {
                    this.tableTREGION_SETTINGS.InitVars();
                }
            }
            this.tableTRELBAND_SETTINGS = ((TRELBAND_SETTINGSDataTable)(base.Tables["TRELBAND_SETTINGS"]));
            if ((initTable == true)) {
                if ((this.tableTRELBAND_SETTINGS != null)) {
                    this.tableTRELBAND_SETTINGS.InitVars();
                }
            }
            this.tableTREMBAND_SETTINGS = ((TREMBAND_SETTINGSDataTable)(base.Tables["TREMBAND_SETTINGS"]));
            if ((initTable == true)) {
                if ((this.tableTREMBAND_SETTINGS != null)) {
                    this.tableTREMBAND_SETTINGS.InitVars();
                }
            }
            this.tableTREMBAND_RELBAND_LINKS = ((TREMBAND_RELBAND_LINKSDataTable)(base.Tables["TREMBAND_RELBAND_LINKS"]));
            if ((initTable == true)) {
                if ((this.tableTREMBAND_RELBAND_LINKS != null)) {
                    this.tableTREMBAND_RELBAND_LINKS.InitVars();
                }
            }
            this.tableTPARENT_CHANNEL_PARAMETER_LINKS = ((TPARENT_CHANNEL_PARAMETER_LINKSDataTable)(base.Tables["TPARENT_CHANNEL_PARAMETER_LINKS"]));
            if ((initTable == true)) {
                if ((this.tableTPARENT_CHANNEL_PARAMETER_LINKS != null)) {
                    this.tableTPARENT_CHANNEL_PARAMETER_LINKS.InitVars();
                }
            }
            this.relationFK2_TPOINT_SETTINGS_ME_LINKS = base.Relations["FK2_TPOINT_SETTINGS_ME_LINKS"];
            this.relationFK1_TPOINT_SETTINGS_ME_LINKS = base.Relations["FK1_TPOINT_SETTINGS_ME_LINKS"];
            this.relationFK1_TCHANNEL_SETTINGS = base.Relations["FK1_TCHANNEL_SETTINGS"];
            this.relationFK1_TCHANNEL_PARAMETER_LINKS = base.Relations["FK1_TCHANNEL_PARAMETER_LINKS"];
            this.relationFK1_TSPECTRUM_SETTINGS = base.Relations["FK1_TSPECTRUM_SETTINGS"];
            this.relationFK2_TCHANNEL_PARAMETER_LINKS = base.Relations["FK2_TCHANNEL_PARAMETER_LINKS"];
            this.relationFK1_TWAVE_SETTINGS = base.Relations["FK1_TWAVE_SETTINGS"];
            this.relationFK1_TPARAMS_IN_EM_LINKS = base.Relations["FK1_TPARAMS_IN_EM_LINKS"];
            this.relationFK2_TPARAMS_IN_EM_LINKS = base.Relations["FK2_TPARAMS_IN_EM_LINKS"];
            this.relationFK3_TPARAMS_IN_EM_LINKS = base.Relations["FK3_TPARAMS_IN_EM_LINKS"];
            this.relationFK1_TROTATION_SETTINGS = base.Relations["FK1_TROTATION_SETTINGS"];
            this.relationFK1_TPHASE_SETTINGS = base.Relations["FK1_TPHASE_SETTINGS"];
            this.relationFK1_TFORMULA_SETTINGS = base.Relations["FK1_TFORMULA_SETTINGS"];
            this.relationFK1_TBAND_SETTINGS = base.Relations["FK1_TBAND_SETTINGS"];
            this.relationFK1_TREGION_SETTINGS = base.Relations["FK1_TREGION_SETTINGS"];
            this.relationFK1_TRELBAND_SETTINGS = base.Relations["FK1_TRELBAND_SETTINGS"];
            this.relationFK2_TRELBAND_SETTINGS = base.Relations["FK2_TRELBAND_SETTINGS"];
            this.relationFK1_TREMBAND_SETTINGS = base.Relations["FK1_TREMBAND_SETTINGS"];
            this.relationFK1_TREMBAND_RELBAND_LINKS = base.Relations["FK1_TREMBAND_RELBAND_LINKS"];
            this.relationFK2_TREMBAND_RELBAND_LINKS = base.Relations["FK2_TREMBAND_RELBAND_LINKS"];
            this.relationFK1_TPARENT_CHANNEL_PARAMETER_LINKS = base.Relations["FK1_TPARENT_CHANNEL_PARAMETER_LINKS"];
            this.relationFK2_TPARENT_CHANNEL_PARAMETER_LINKS = base.Relations["FK2_TPARENT_CHANNEL_PARAMETER_LINKS"];
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void InitClass() {
            this.DataSetName = "ElementModel";
            this.Prefix = "";
            this.Namespace = "http://tempuri.org/ElementModel.xsd";
            this.EnforceConstraints = true;
            this.SchemaSerializationMode = global::System.Data.SchemaSerializationMode.IncludeSchema;
            this.tableTELEMENT_MODEL_SETTINGS = new TELEMENT_MODEL_SETTINGSDataTable();
            base.Tables.Add(this.tableTELEMENT_MODEL_SETTINGS);
            this.tableTPOINT_EM_SETTINGS_LINKS = new TPOINT_EM_SETTINGS_LINKSDataTable();
            base.Tables.Add(this.tableTPOINT_EM_SETTINGS_LINKS);
            this.tableTPOINT_SETTINGS = new TPOINT_SETTINGSDataTable();
            base.Tables.Add(this.tableTPOINT_SETTINGS);
            this.tableTCHANNEL_SETTINGS = new TCHANNEL_SETTINGSDataTable();
            base.Tables.Add(this.tableTCHANNEL_SETTINGS);
            this.tableTCHANNEL_PARAMETER_LINKS = new TCHANNEL_PARAMETER_LINKSDataTable();
            base.Tables.Add(this.tableTCHANNEL_PARAMETER_LINKS);
            this.tableTSPECTRUM_SETTINGS = new TSPECTRUM_SETTINGSDataTable();
            base.Tables.Add(this.tableTSPECTRUM_SETTINGS);
            this.tableTWAVE_SETTINGS = new TWAVE_SETTINGSDataTable();
            base.Tables.Add(this.tableTWAVE_SETTINGS);
            this.tableTPARAMETER_SETTINGS = new TPARAMETER_SETTINGSDataTable();
            base.Tables.Add(this.tableTPARAMETER_SETTINGS);
            this.tableTPARAMS_IN_EM_LINKS = new TPARAMS_IN_EM_LINKSDataTable();
            base.Tables.Add(this.tableTPARAMS_IN_EM_LINKS);
            this.tableTROTATION_SETTINGS = new TROTATION_SETTINGSDataTable();
            base.Tables.Add(this.tableTROTATION_SETTINGS);
            this.tableTPHASE_SETTINGS = new TPHASE_SETTINGSDataTable();
            base.Tables.Add(this.tableTPHASE_SETTINGS);
            this.tableTFORMULA_SETTINGS = new TFORMULA_SETTINGSDataTable();
            base.Tables.Add(this.tableTFORMULA_SETTINGS);
            this.tableTBAND_SETTINGS = new TBAND_SETTINGSDataTable();
            base.Tables.Add(this.tableTBAND_SETTINGS);
            this.tableTREGION_SETTINGS = new TREGION_SETTINGSDataTable();
            base.Tables.Add(this.tableTREGION_SETTINGS);
            this.tableTRELBAND_SETTINGS = new TRELBAND_SETTINGSDataTable();
            base.Tables.Add(this.tableTRELBAND_SETTINGS);
            this.tableTREMBAND_SETTINGS = new TREMBAND_SETTINGSDataTable();
            base.Tables.Add(this.tableTREMBAND_SETTINGS);
            this.tableTREMBAND_RELBAND_LINKS = new TREMBAND_RELBAND_LINKSDataTable();
            base.Tables.Add(this.tableTREMBAND_RELBAND_LINKS);
            this.tableTPARENT_CHANNEL_PARAMETER_LINKS = new TPARENT_CHANNEL_PARAMETER_LINKSDataTable();
            base.Tables.Add(this.tableTPARENT_CHANNEL_PARAMETER_LINKS);
            this.relationFK2_TPOINT_SETTINGS_ME_LINKS = new global::System.Data.DataRelation("FK2_TPOINT_SETTINGS_ME_LINKS", new global::System.Data.DataColumn[] {
                        this.tableTELEMENT_MODEL_SETTINGS.ELEMENT_MODEL_SETTING_IDColumn}, new global::System.Data.DataColumn[] {
                        this.tableTPOINT_EM_SETTINGS_LINKS.ELEMENT_MODEL_SETTING_IDColumn}, false);
            this.Relations.Add(this.relationFK2_TPOINT_SETTINGS_ME_LINKS);
            this.relationFK1_TPOINT_SETTINGS_ME_LINKS = new global::System.Data.DataRelation("FK1_TPOINT_SETTINGS_ME_LINKS", new global::System.Data.DataColumn[] {
                        this.tableTPOINT_SETTINGS.POINT_SETTING_IDColumn}, new global::System.Data.DataColumn[] {
                        this.tableTPOINT_EM_SETTINGS_LINKS.POINT_SETTING_IDColumn}, false);
            this.Relations.Add(this.relationFK1_TPOINT_SETTINGS_ME_LINKS);
            this.relationFK1_TCHANNEL_SETTINGS = new global::System.Data.DataRelation("FK1_TCHANNEL_SETTINGS", new global::System.Data.DataColumn[] {
                        this.tableTPOINT_SETTINGS.POINT_SETTING_IDColumn}, new global::System.Data.DataColumn[] {
                        this.tableTCHANNEL_SETTINGS.POINT_SETTING_IDColumn}, false);
            this.Relations.Add(this.relationFK1_TCHANNEL_SETTINGS);
            this.relationFK1_TCHANNEL_PARAMETER_LINKS = new global::System.Data.DataRelation("FK1_TCHANNEL_PARAMETER_LINKS", new global::System.Data.DataColumn[] {
                        this.tableTCHANNEL_SETTINGS.CHANNEL_SETTING_IDColumn}, new global::System.Data.DataColumn[] {
                        this.tableTCHANNEL_PARAMETER_LINKS.CHANNEL_SETTING_IDColumn}, false);
            this.Relations.Add(this.relationFK1_TCHANNEL_PARAMETER_LINKS);
            this.relationFK1_TSPECTRUM_SETTINGS = new global::System.Data.DataRelation("FK1_TSPECTRUM_SETTINGS", new global::System.Data.DataColumn[] {
                        this.tableTWAVE_SETTINGS.WAVE_SETTING_IDColumn}, new global::System.Data.DataColumn[] {
                        this.tableTSPECTRUM_SETTINGS.WAVE_SETTING_IDColumn}, false);
            this.Relations.Add(this.relationFK1_TSPECTRUM_SETTINGS);
            this.relationFK2_TCHANNEL_PARAMETER_LINKS = new global::System.Data.DataRelation("FK2_TCHANNEL_PARAMETER_LINKS", new global::System.Data.DataColumn[] {
                        this.tableTPARAMETER_SETTINGS.PARAMETER_SETTING_IDColumn}, new global::System.Data.DataColumn[] {
                        this.tableTCHANNEL_PARAMETER_LINKS.PARAMETER_SETTING_IDColumn}, false);
            this.Relations.Add(this.relationFK2_TCHANNEL_PARAMETER_LINKS);
            this.relationFK1_TWAVE_SETTINGS = new global::System.Data.DataRelation("FK1_TWAVE_SETTINGS", new global::System.Data.DataColumn[] {
                        this.tableTPARAMETER_SETTINGS.PARAMETER_SETTING_IDColumn}, new global::System.Data.DataColumn[] {
                        this.tableTWAVE_SETTINGS.PARAMETER_SETTING_IDColumn}, false);
            this.Relations.Add(this.relationFK1_TWAVE_SETTINGS);
            this.relationFK1_TPARAMS_IN_EM_LINKS = new global::System.Data.DataRelation("FK1_TPARAMS_IN_EM_LINKS", new global::System.Data.DataColumn[] {
                        this.tableTELEMENT_MODEL_SETTINGS.ELEMENT_MODEL_SETTING_IDColumn}, new global::System.Data.DataColumn[] {
                        this.tableTPARAMS_IN_EM_LINKS.ELEMENT_MODEL_SETTING_IDColumn}, false);
            this.Relations.Add(this.relationFK1_TPARAMS_IN_EM_LINKS);
            this.relationFK2_TPARAMS_IN_EM_LINKS = new global::System.Data.DataRelation("FK2_TPARAMS_IN_EM_LINKS", new global::System.Data.DataColumn[] {
                        this.tableTPARAMETER_SETTINGS.PARAMETER_SETTING_IDColumn}, new global::System.Data.DataColumn[] {
                        this.tableTPARAMS_IN_EM_LINKS.SRC_PARAMETER_SETTING_IDColumn}, false);
            this.Relations.Add(this.relationFK2_TPARAMS_IN_EM_LINKS);
            this.relationFK3_TPARAMS_IN_EM_LINKS = new global::System.Data.DataRelation("FK3_TPARAMS_IN_EM_LINKS", new global::System.Data.DataColumn[] {
                        this.tableTPARAMETER_SETTINGS.PARAMETER_SETTING_IDColumn}, new global::System.Data.DataColumn[] {
                        this.tableTPARAMS_IN_EM_LINKS.DST_PARAMETER_SETTING_IDColumn}, false);
            this.Relations.Add(this.relationFK3_TPARAMS_IN_EM_LINKS);
            this.relationFK1_TROTATION_SETTINGS = new global::System.Data.DataRelation("FK1_TROTATION_SETTINGS", new global::System.Data.DataColumn[] {
                        this.tableTELEMENT_MODEL_SETTINGS.ELEMENT_MODEL_SETTING_IDColumn}, new global::System.Data.DataColumn[] {
                        this.tableTROTATION_SETTINGS.ELEMENT_MODEL_SETTING_IDColumn}, false);
            this.Relations.Add(this.relationFK1_TROTATION_SETTINGS);
            this.relationFK1_TPHASE_SETTINGS = new global::System.Data.DataRelation("FK1_TPHASE_SETTINGS", new global::System.Data.DataColumn[] {
                        this.tableTPARAMETER_SETTINGS.PARAMETER_SETTING_IDColumn}, new global::System.Data.DataColumn[] {
                        this.tableTPHASE_SETTINGS.PARAMETER_SETTING_IDColumn}, false);
            this.Relations.Add(this.relationFK1_TPHASE_SETTINGS);
            this.relationFK1_TFORMULA_SETTINGS = new global::System.Data.DataRelation("FK1_TFORMULA_SETTINGS", new global::System.Data.DataColumn[] {
                        this.tableTPARAMETER_SETTINGS.PARAMETER_SETTING_IDColumn}, new global::System.Data.DataColumn[] {
                        this.tableTFORMULA_SETTINGS.PARAMETER_SETTING_IDColumn}, false);
            this.Relations.Add(this.relationFK1_TFORMULA_SETTINGS);
            this.relationFK1_TBAND_SETTINGS = new global::System.Data.DataRelation("FK1_TBAND_SETTINGS", new global::System.Data.DataColumn[] {
                        this.tableTPARAMETER_SETTINGS.PARAMETER_SETTING_IDColumn}, new global::System.Data.DataColumn[] {
                        this.tableTBAND_SETTINGS.PARAMETER_SETTING_IDColumn}, false);
            this.Relations.Add(this.relationFK1_TBAND_SETTINGS);
            this.relationFK1_TREGION_SETTINGS = new global::System.Data.DataRelation("FK1_TREGION_SETTINGS", new global::System.Data.DataColumn[] {
                        this.tableTPARAMETER_SETTINGS.PARAMETER_SETTING_IDColumn}, new global::System.Data.DataColumn[] {
                        this.tableTREGION_SETTINGS.PARAMETER_SETTING_IDColumn}, false);
            this.Relations.Add(this.relationFK1_TREGION_SETTINGS);
            this.relationFK1_TRELBAND_SETTINGS = new global::System.Data.DataRelation("FK1_TRELBAND_SETTINGS", new global::System.Data.DataColumn[] {
                        this.tableTROTATION_SETTINGS.ROTATION_SETTING_IDColumn}, new global::System.Data.DataColumn[] {
                        this.tableTRELBAND_SETTINGS.ROTATION_SETTING_IDColumn}, false);
            this.Relations.Add(this.relationFK1_TRELBAND_SETTINGS);
            this.relationFK2_TRELBAND_SETTINGS = new global::System.Data.DataRelation("FK2_TRELBAND_SETTINGS", new global::System.Data.DataColumn[] {
                        this.tableTBAND_SETTINGS.BAND_SETTING_IDColumn}, new global::System.Data.DataColumn[] {
                        this.tableTRELBAND_SETTINGS.BAND_SETTING_IDColumn}, false);
            this.Relations.Add(this.relationFK2_TRELBAND_SETTINGS);
            this.relationFK1_TREMBAND_SETTINGS = new global::System.Data.DataRelation("FK1_TREMBAND_SETTINGS", new global::System.Data.DataColumn[] {
                        this.tableTBAND_SETTINGS.BAND_SETTING_IDColumn}, new global::System.Data.DataColumn[] {
                        this.tableTREMBAND_SETTINGS.BAND_SETTING_IDColumn}, false);
            this.Relations.Add(this.relationFK1_TREMBAND_SETTINGS);
            this.relationFK1_TREMBAND_RELBAND_LINKS = new global::System.Data.DataRelation("FK1_TREMBAND_RELBAND_LINKS", new global::System.Data.DataColumn[] {
                        this.tableTREMBAND_SETTINGS.REMBAND_SETTING_IDColumn}, new global::System.Data.DataColumn[] {
                        this.tableTREMBAND_RELBAND_LINKS.REMBAND_SETTING_IDColumn}, false);
            this.Relations.Add(this.relationFK1_TREMBAND_RELBAND_LINKS);
            this.relationFK2_TREMBAND_RELBAND_LINKS = new global::System.Data.DataRelation("FK2_TREMBAND_RELBAND_LINKS", new global::System.Data.DataColumn[] {
                        this.tableTBAND_SETTINGS.BAND_SETTING_IDColumn}, new global::System.Data.DataColumn[] {
                        this.tableTREMBAND_RELBAND_LINKS.BAND_SETTING_IDColumn}, false);
            this.Relations.Add(this.relationFK2_TREMBAND_RELBAND_LINKS);
            this.relationFK1_TPARENT_CHANNEL_PARAMETER_LINKS = new global::System.Data.DataRelation("FK1_TPARENT_CHANNEL_PARAMETER_LINKS", new global::System.Data.DataColumn[] {
                        this.tableTCHANNEL_SETTINGS.CHANNEL_SETTING_IDColumn}, new global::System.Data.DataColumn[] {
                        this.tableTPARENT_CHANNEL_PARAMETER_LINKS.CHANNEL_SETTING_IDColumn}, false);
            this.Relations.Add(this.relationFK1_TPARENT_CHANNEL_PARAMETER_LINKS);
            this.relationFK2_TPARENT_CHANNEL_PARAMETER_LINKS = new global::System.Data.DataRelation("FK2_TPARENT_CHANNEL_PARAMETER_LINKS", new global::System.Data.DataColumn[] {
                        this.tableTPARAMETER_SETTINGS.PARAMETER_SETTING_IDColumn}, new global::System.Data.DataColumn[] {
                        this.tableTPARENT_CHANNEL_PARAMETER_LINKS.PARAMETER_SETTING_IDColumn}, false);
            this.Relations.Add(this.relationFK2_TPARENT_CHANNEL_PARAMETER_LINKS);
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private bool ShouldSerializeTELEMENT_MODEL_SETTINGS() {
            return false;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private bool ShouldSerializeTPOINT_EM_SETTINGS_LINKS() {
            return false;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private bool ShouldSerializeTPOINT_SETTINGS() {
            return false;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private bool ShouldSerializeTCHANNEL_SETTINGS() {
            return false;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private bool ShouldSerializeTCHANNEL_PARAMETER_LINKS() {
            return false;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private bool ShouldSerializeTSPECTRUM_SETTINGS() {
            return false;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private bool ShouldSerializeTWAVE_SETTINGS() {
            return false;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private bool ShouldSerializeTPARAMETER_SETTINGS() {
            return false;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private bool ShouldSerializeTPARAMS_IN_EM_LINKS() {
            return false;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private bool ShouldSerializeTROTATION_SETTINGS() {
            return false;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private bool ShouldSerializeTPHASE_SETTINGS() {
            return false;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private bool ShouldSerializeTFORMULA_SETTINGS() {
            return false;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private bool ShouldSerializeTBAND_SETTINGS() {
            return false;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private bool ShouldSerializeTREGION_SETTINGS() {
            return false;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private bool ShouldSerializeTRELBAND_SETTINGS() {
            return false;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private bool ShouldSerializeTREMBAND_SETTINGS() {
            return false;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private bool ShouldSerializeTREMBAND_RELBAND_LINKS() {
            return false;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private bool ShouldSerializeTPARENT_CHANNEL_PARAMETER_LINKS() {
            return false;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void SchemaChanged(object sender, global::System.ComponentModel.CollectionChangeEventArgs e) {
            if ((e.Action == global::System.ComponentModel.CollectionChangeAction.Remove)) {
                this.InitVars();
            }
        }
    }
}
#pragma warning restore 1591
