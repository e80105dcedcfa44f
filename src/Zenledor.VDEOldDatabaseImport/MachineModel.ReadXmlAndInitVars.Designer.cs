namespace Zenledor.VDEOldDatabaseImport {
    /// <summary>
    ///Represents a strongly typed in-memory cache of data.
    ///</summary>
    public partial class MachineModel : global::System.Data.DataSet
    {
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected override void ReadXmlSerializable(global::System.Xml.XmlReader reader) {
            if ((this.DetermineSchemaSerializationMode(reader) == global::System.Data.SchemaSerializationMode.IncludeSchema)) {
                this.Reset();
                global::System.Data.DataSet ds = new global::System.Data.DataSet();
                ds.ReadXml(reader);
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
            this.tableTMACHINE_MODEL_SETTINGS = ((TMACHINE_MODEL_SETTINGSDataTable)(base.Tables["TMACHINE_MODEL_SETTINGS"]));
            if ((initTable == true)) {
                if ((this.tableTMACHINE_MODEL_SETTINGS != null)) {
                    this.tableTMACHINE_MODEL_SETTINGS.InitVars();
                }
            }
            this.tableTONL_DEV_MODEL_MM_SETTING_LINKS = ((TONL_DEV_MODEL_MM_SETTING_LINKSDataTable)(base.Tables["TONL_DEV_MODEL_MM_SETTING_LINKS"]));
            if ((initTable == true)) {
                if ((this.tableTONL_DEV_MODEL_MM_SETTING_LINKS != null)) {
                    this.tableTONL_DEV_MODEL_MM_SETTING_LINKS.InitVars();
                }
            }
            this.tableTONLINE_DEVICE_MODELS = ((TONLINE_DEVICE_MODELSDataTable)(base.Tables["TONLINE_DEVICE_MODELS"]));
            if ((initTable == true)) {
                if ((this.tableTONLINE_DEVICE_MODELS != null)) {
                    this.tableTONLINE_DEVICE_MODELS.InitVars();
                }
            }
            this.tableTONL_DEV_SAU_CH_LINKS = ((TONL_DEV_SAU_CH_LINKSDataTable)(base.Tables["TONL_DEV_SAU_CH_LINKS"]));
            if ((initTable == true)) {
                if ((this.tableTONL_DEV_SAU_CH_LINKS != null)) {
                    this.tableTONL_DEV_SAU_CH_LINKS.InitVars();
                }
            }
            this.tableTONL_DEV_TACHO_CH_LINKS = ((TONL_DEV_TACHO_CH_LINKSDataTable)(base.Tables["TONL_DEV_TACHO_CH_LINKS"]));
            if ((initTable == true)) {
                if ((this.tableTONL_DEV_TACHO_CH_LINKS != null)) {
                    this.tableTONL_DEV_TACHO_CH_LINKS.InitVars();
                }
            }
            this.tableTONL_DEV_VIBRO_CH_LINKS = ((TONL_DEV_VIBRO_CH_LINKSDataTable)(base.Tables["TONL_DEV_VIBRO_CH_LINKS"]));
            if ((initTable == true)) {
                if ((this.tableTONL_DEV_VIBRO_CH_LINKS != null)) {
                    this.tableTONL_DEV_VIBRO_CH_LINKS.InitVars();
                }
            }
            this.tableTFAMILY = ((TFAMILYDataTable)(base.Tables["TFAMILY"]));
            if ((initTable == true)) {
                if ((this.tableTFAMILY != null)) {
                    this.tableTFAMILY.InitVars();
                }
            }
            this.tableTPOINT_MM_SETTINGS_LINKS = ((TPOINT_MM_SETTINGS_LINKSDataTable)(base.Tables["TPOINT_MM_SETTINGS_LINKS"]));
            if ((initTable == true)) {
                if ((this.tableTPOINT_MM_SETTINGS_LINKS != null)) {
                    this.tableTPOINT_MM_SETTINGS_LINKS.InitVars();
                }
            }
            this.tableTPARAMETERS_FAMILY_LINKS = ((TPARAMETERS_FAMILY_LINKSDataTable)(base.Tables["TPARAMETERS_FAMILY_LINKS"]));
            if ((initTable == true)) {
                if ((this.tableTPARAMETERS_FAMILY_LINKS != null)) {
                    this.tableTPARAMETERS_FAMILY_LINKS.InitVars();
                }
            }
            this.tableTPOINT = ((TPOINTDataTable)(base.Tables["TPOINT"]));
            if ((initTable == true)) {
                if ((this.tableTPOINT != null)) {
                    this.tableTPOINT.InitVars();
                }
            }
            this.tableTPOINT_SETTINGS = ((TPOINT_SETTINGSDataTable)(base.Tables["TPOINT_SETTINGS"]));
            if ((initTable == true)) {
                if ((this.tableTPOINT_SETTINGS != null)) {
                    this.tableTPOINT_SETTINGS.InitVars();
                }
            }
            this.tableTELEMENT_MODEL_IN_MM_SETTINGS = ((TELEMENT_MODEL_IN_MM_SETTINGSDataTable)(base.Tables["TELEMENT_MODEL_IN_MM_SETTINGS"]));
            if ((initTable == true)) {
                if ((this.tableTELEMENT_MODEL_IN_MM_SETTINGS != null)) {
                    this.tableTELEMENT_MODEL_IN_MM_SETTINGS.InitVars();
                }
            }
            this.tableTPARAMS_IN_MM_LINKS = ((TPARAMS_IN_MM_LINKSDataTable)(base.Tables["TPARAMS_IN_MM_LINKS"]));
            if ((initTable == true)) {
                if ((this.tableTPARAMS_IN_MM_LINKS != null)) {
                    this.tableTPARAMS_IN_MM_LINKS.InitVars();
                }
            }
            this.tableTPARAMETER_MM_SETTINGS_LINKS = ((TPARAMETER_MM_SETTINGS_LINKSDataTable)(base.Tables["TPARAMETER_MM_SETTINGS_LINKS"]));
            if ((initTable == true)) {
                if ((this.tableTPARAMETER_MM_SETTINGS_LINKS != null)) {
                    this.tableTPARAMETER_MM_SETTINGS_LINKS.InitVars();
                }
            }
            this.tableTCHANNEL_SETTINGS = ((TCHANNEL_SETTINGSDataTable)(base.Tables["TCHANNEL_SETTINGS"]));
            if ((initTable == true)) {
                if ((this.tableTCHANNEL_SETTINGS != null)) {
                    this.tableTCHANNEL_SETTINGS.InitVars();
                }
            }
            this.tableTPARAMETER_SETTINGS = ((TPARAMETER_SETTINGSDataTable)(base.Tables["TPARAMETER_SETTINGS"]));
            if ((initTable == true)) {
                if ((this.tableTPARAMETER_SETTINGS != null)) {
                    this.tableTPARAMETER_SETTINGS.InitVars();
                }
            }
            this.tableTREGION_SETTINGS = ((TREGION_SETTINGSDataTable)(base.Tables["TREGION_SETTINGS"]));
            if ((initTable == true)) {
                if ((this.tableTREGION_SETTINGS != null)) {
                    this.tableTREGION_SETTINGS.InitVars();
                }
            }
            this.tableTPOINT_ELEMENT_MM_LINKS = ((TPOINT_ELEMENT_MM_LINKSDataTable)(base.Tables["TPOINT_ELEMENT_MM_LINKS"]));
            if ((initTable == true)) {
                if ((this.tableTPOINT_ELEMENT_MM_LINKS != null)) {
                    this.tableTPOINT_ELEMENT_MM_LINKS.InitVars();
                }
            }
            this.tableTCHANNEL_PARAMETER_LINKS = ((TCHANNEL_PARAMETER_LINKSDataTable)(base.Tables["TCHANNEL_PARAMETER_LINKS"]));
            if ((initTable == true)) {
                if ((this.tableTCHANNEL_PARAMETER_LINKS != null)) {
                    this.tableTCHANNEL_PARAMETER_LINKS.InitVars();
                }
            }
            this.tableTROTATION_FREQUENCY_LINKS = ((TROTATION_FREQUENCY_LINKSDataTable)(base.Tables["TROTATION_FREQUENCY_LINKS"]));
            if ((initTable == true)) {
                if ((this.tableTROTATION_FREQUENCY_LINKS != null)) {
                    this.tableTROTATION_FREQUENCY_LINKS.InitVars();
                }
            }
            this.tableTFORMULA_SETTINGS = ((TFORMULA_SETTINGSDataTable)(base.Tables["TFORMULA_SETTINGS"]));
            if ((initTable == true)) {
                if ((this.tableTFORMULA_SETTINGS != null)) {
                    this.tableTFORMULA_SETTINGS.InitVars();
                }
            }
            this.tableTPARENT_CHANNEL_PARAMETER_LINKS = ((TPARENT_CHANNEL_PARAMETER_LINKSDataTable)(base.Tables["TPARENT_CHANNEL_PARAMETER_LINKS"]));
            if ((initTable == true)) {
                if ((this.tableTPARENT_CHANNEL_PARAMETER_LINKS != null)) {
                    this.tableTPARENT_CHANNEL_PARAMETER_LINKS.InitVars();
                }
            }
            this.relationFK1_TONL_DEV_MODEL_MM_SETTING_LINKS = this.Relations["FK1_TONL_DEV_MODEL_MM_SETTING_LINKS"];
            this.relationFK2_TONL_DEV_MODEL_MM_SETTING_LINKS = this.Relations["FK2_TONL_DEV_MODEL_MM_SETTING_LINKS"];
            this.relationFK2_TONL_DEV_SAU_CH_LINKS = this.Relations["FK2_TONL_DEV_SAU_CH_LINKS"];
            this.relationFK2_TONL_DEV_TACHO_CH_LINKS = this.Relations["FK2_TONL_DEV_TACHO_CH_LINKS"];
            this.relationFK2_TONL_DEV_VIBRO_CH_LINKS = this.Relations["FK2_TONL_DEV_VIBRO_CH_LINKS"];
            this.relationFK1_TFAMILY = this.Relations["FK1_TFAMILY"];
            this.relationFK2_TPOINT_MM_SETTINGS_LINKS = this.Relations["FK2_TPOINT_MM_SETTINGS_LINKS"];
            this.relationFK1_TPARAMETERS_FAMILY_LINKS = this.Relations["FK1_TPARAMETERS_FAMILY_LINKS"];
            this.relationFK1_TPOINT_MM_SETTINGS_LINKS = this.Relations["FK1_TPOINT_MM_SETTINGS_LINKS"];
            this.relationFK1_TPOINT = this.Relations["FK1_TPOINT"];
            this.relationFK1_TELEMENT_MODEL_IN_MM_SETTINGS = this.Relations["FK1_TELEMENT_MODEL_IN_MM_SETTINGS"];
            this.relationFK1_TPARAMS_IN_MM_LINKS = this.Relations["FK1_TPARAMS_IN_MM_LINKS"];
            this.relationFK2_TPARAMETER_MM_SETTINGS_LINKS = this.Relations["FK2_TPARAMETER_MM_SETTINGS_LINKS"];
            this.relationFK1_TONL_DEV_SAU_CH_LINKS = this.Relations["FK1_TONL_DEV_SAU_CH_LINKS"];
            this.relationFK1_TONL_DEV_TACHO_CH_LINKS = this.Relations["FK1_TONL_DEV_TACHO_CH_LINKS"];
            this.relationFK1_TONL_DEV_VIBRO_CH_LINKS = this.Relations["FK1_TONL_DEV_VIBRO_CH_LINKS"];
            this.relationFK1_TCHANNEL_SETTINGS = this.Relations["FK1_TCHANNEL_SETTINGS"];
            this.relationFK2_TPARAMS_IN_MM_LINKS = this.Relations["FK2_TPARAMS_IN_MM_LINKS"];
            this.relationFK3_TPARAMS_IN_MM_LINKS = this.Relations["FK3_TPARAMS_IN_MM_LINKS"];
            this.relationFK1_TPARAMETER_MM_SETTINGS_LINKS = this.Relations["FK1_TPARAMETER_MM_SETTINGS_LINKS"];
            this.relationFK1_TREGION_SETTINGS = this.Relations["FK1_TREGION_SETTINGS"];
            this.relationFK1_TPOINT_ELEMENT_MM_LINKS = this.Relations["FK1_TPOINT_ELEMENT_MM_LINKS"];
            this.relationFK2_TPOINT_ELEMENT_MM_LINKS = this.Relations["FK2_TPOINT_ELEMENT_MM_LINKS"];
            this.relationFK1_TCHANNEL_PARAMETER_LINKS = this.Relations["FK1_TCHANNEL_PARAMETER_LINKS"];
            this.relationFK2_TCHANNEL_PARAMETER_LINKS = this.Relations["FK2_TCHANNEL_PARAMETER_LINKS"];
            this.relationFK2_TROTATION_FREQUENCY_LINKS = this.Relations["FK2_TROTATION_FREQUENCY_LINKS"];
            this.relationFK4_TPARAMETERS_FAMILY_LINKS = this.Relations["FK4_TPARAMETERS_FAMILY_LINKS"];
            this.relationFK2_TPARAMETERS_FAMILY_LINKS = this.Relations["FK2_TPARAMETERS_FAMILY_LINKS"];
            this.relationFK3_TPARAMETERS_FAMILY_LINKS = this.Relations["FK3_TPARAMETERS_FAMILY_LINKS"];
            this.relationFK3_TROTATION_FREQUENCY_LINKS = this.Relations["FK3_TROTATION_FREQUENCY_LINKS"];
            this.relationFK1_TFORMULA_SETTINGS = this.Relations["FK1_TFORMULA_SETTINGS"];
            this.relationTCHANNEL_SETTINGS_TPARENT_CHANNEL_PARAMETER_LINKS = this.Relations["TCHANNEL_SETTINGS_TPARENT_CHANNEL_PARAMETER_LINKS"];
            this.relationTPARAMETER_SETTINGS_TPARENT_CHANNEL_PARAMETER_LINKS = this.Relations["TPARAMETER_SETTINGS_TPARENT_CHANNEL_PARAMETER_LINKS"];
        }
    }
}
