#pragma warning disable 1591

namespace Zenledor.VDEOldDatabaseImport {
    
    
    /// <summary>
    ///Represents a strongly typed in-memory cache of data.
    ///</summary>
    public partial class MachineModel : global::System.Data.DataSet {
        
        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        public partial class TPOINTRow : global::System.Data.DataRow {
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Guid POINT_ID {
                get {
                    return ((global::System.Guid)(this[this.tableTPOINT.POINT_IDColumn]));
                }
                set {
                    this[this.tableTPOINT.POINT_IDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int SHORT_POINT_ID {
                get {
                    return ((int)(this[this.tableTPOINT.SHORT_POINT_IDColumn]));
                }
                set {
                    this[this.tableTPOINT.SHORT_POINT_IDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Guid POINT_SETTING_ID {
                get {
                    return ((global::System.Guid)(this[this.tableTPOINT.POINT_SETTING_IDColumn]));
                }
                set {
                    this[this.tableTPOINT.POINT_SETTING_IDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int POINT_NUMBER {
                get {
                    return ((int)(this[this.tableTPOINT.POINT_NUMBERColumn]));
                }
                set {
                    this[this.tableTPOINT.POINT_NUMBERColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string COMMENT {
                get {
                    try {
                        return ((string)(this[this.tableTPOINT.COMMENTColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'COMMENT\' in table \'TPOINT\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableTPOINT.COMMENTColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TPOINT_SETTINGSRow TPOINT_SETTINGSRow {
                get {
                    return ((TPOINT_SETTINGSRow)(this.GetParentRow(this.Table.ParentRelations["FK1_TPOINT"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["FK1_TPOINT"]);
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsCOMMENTNull() {
                return this.IsNull(this.tableTPOINT.COMMENTColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetCOMMENTNull() {
                this[this.tableTPOINT.COMMENTColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TPOINT_MM_SETTINGS_LINKSRow[] GetTPOINT_MM_SETTINGS_LINKSRows() {
                if ((this.Table.ChildRelations["FK1_TPOINT_MM_SETTINGS_LINKS"] == null)) {
                    return new TPOINT_MM_SETTINGS_LINKSRow[0];
                }
                else {
                    return ((TPOINT_MM_SETTINGS_LINKSRow[])(this.GetChildRows(this.Table.ChildRelations["FK1_TPOINT_MM_SETTINGS_LINKS"])));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TPOINT_ELEMENT_MM_LINKSRow[] GetTPOINT_ELEMENT_MM_LINKSRows() {
                if ((this.Table.ChildRelations["FK1_TPOINT_ELEMENT_MM_LINKS"] == null)) {
                    return new TPOINT_ELEMENT_MM_LINKSRow[0];
                }
                else {
                    return ((TPOINT_ELEMENT_MM_LINKSRow[])(this.GetChildRows(this.Table.ChildRelations["FK1_TPOINT_ELEMENT_MM_LINKS"])));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TPARAMETERS_FAMILY_LINKSRow[] GetTPARAMETERS_FAMILY_LINKSRows() {
                if ((this.Table.ChildRelations["FK2_TPARAMETERS_FAMILY_LINKS"] == null)) {
                    return new TPARAMETERS_FAMILY_LINKSRow[0];
                }
                else {
                    return ((TPARAMETERS_FAMILY_LINKSRow[])(this.GetChildRows(this.Table.ChildRelations["FK2_TPARAMETERS_FAMILY_LINKS"])));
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
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TPOINTRow[] GetTPOINTRows() {
                if ((this.Table.ChildRelations["FK1_TPOINT"] == null)) {
                    return new TPOINTRow[0];
                }
                else {
                    return ((TPOINTRow[])(this.GetChildRows(this.Table.ChildRelations["FK1_TPOINT"])));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TCHANNEL_SETTINGSRow[] GetTCHANNEL_SETTINGSRows() {
                if ((this.Table.ChildRelations["FK1_TCHANNEL_SETTINGS"] == null)) {
                    return new TCHANNEL_SETTINGSRow[0];
                }
                else {
                    return ((TCHANNEL_SETTINGSRow[])(this.GetChildRows(this.Table.ChildRelations["FK1_TCHANNEL_SETTINGS"])));
                }
            }
        }
        
        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public partial class TELEMENT_MODEL_IN_MM_SETTINGSRow : global::System.Data.DataRow {
            
            private TELEMENT_MODEL_IN_MM_SETTINGSDataTable tableTELEMENT_MODEL_IN_MM_SETTINGS;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal TELEMENT_MODEL_IN_MM_SETTINGSRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableTELEMENT_MODEL_IN_MM_SETTINGS = ((TELEMENT_MODEL_IN_MM_SETTINGSDataTable)(this.Table));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Guid ELEMENT_MODEL_IN_MM_SETTING_ID {
                get {
                    return ((global::System.Guid)(this[this.tableTELEMENT_MODEL_IN_MM_SETTINGS.ELEMENT_MODEL_IN_MM_SETTING_IDColumn]));
                }
                set {
                    this[this.tableTELEMENT_MODEL_IN_MM_SETTINGS.ELEMENT_MODEL_IN_MM_SETTING_IDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string NAME {
                get {
                    return ((string)(this[this.tableTELEMENT_MODEL_IN_MM_SETTINGS.NAMEColumn]));
                }
                set {
                    this[this.tableTELEMENT_MODEL_IN_MM_SETTINGS.NAMEColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int ORDER_NUMBER {
                get {
                    return ((int)(this[this.tableTELEMENT_MODEL_IN_MM_SETTINGS.ORDER_NUMBERColumn]));
                }
                set {
                    this[this.tableTELEMENT_MODEL_IN_MM_SETTINGS.ORDER_NUMBERColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Guid MACHINE_MODEL_SETTING_ID {
                get {
                    return ((global::System.Guid)(this[this.tableTELEMENT_MODEL_IN_MM_SETTINGS.MACHINE_MODEL_SETTING_IDColumn]));
                }
                set {
                    this[this.tableTELEMENT_MODEL_IN_MM_SETTINGS.MACHINE_MODEL_SETTING_IDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Guid ELEMENT_MODEL_SETTING_ID {
                get {
                    return ((global::System.Guid)(this[this.tableTELEMENT_MODEL_IN_MM_SETTINGS.ELEMENT_MODEL_SETTING_IDColumn]));
                }
                set {
                    this[this.tableTELEMENT_MODEL_IN_MM_SETTINGS.ELEMENT_MODEL_SETTING_IDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TMACHINE_MODEL_SETTINGSRow TMACHINE_MODEL_SETTINGSRow {
                get {
                    return ((TMACHINE_MODEL_SETTINGSRow)(this.GetParentRow(this.Table.ParentRelations["FK1_TELEMENT_MODEL_IN_MM_SETTINGS"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["FK1_TELEMENT_MODEL_IN_MM_SETTINGS"]);
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TPOINT_ELEMENT_MM_LINKSRow[] GetTPOINT_ELEMENT_MM_LINKSRows() {
                if ((this.Table.ChildRelations["FK2_TPOINT_ELEMENT_MM_LINKS"] == null)) {
                    return new TPOINT_ELEMENT_MM_LINKSRow[0];
                }
                else {
                    return ((TPOINT_ELEMENT_MM_LINKSRow[])(this.GetChildRows(this.Table.ChildRelations["FK2_TPOINT_ELEMENT_MM_LINKS"])));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TROTATION_FREQUENCY_LINKSRow[] GetTROTATION_FREQUENCY_LINKSRows() {
                if ((this.Table.ChildRelations["FK3_TROTATION_FREQUENCY_LINKS"] == null)) {
                    return new TROTATION_FREQUENCY_LINKSRow[0];
                }
                else {
                    return ((TROTATION_FREQUENCY_LINKSRow[])(this.GetChildRows(this.Table.ChildRelations["FK3_TROTATION_FREQUENCY_LINKS"])));
                }
            }
        }
        
        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public partial class TPARAMS_IN_MM_LINKSRow : global::System.Data.DataRow {
            
            private TPARAMS_IN_MM_LINKSDataTable tableTPARAMS_IN_MM_LINKS;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal TPARAMS_IN_MM_LINKSRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableTPARAMS_IN_MM_LINKS = ((TPARAMS_IN_MM_LINKSDataTable)(this.Table));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Guid MACHINE_MODEL_SETTING_ID {
                get {
                    return ((global::System.Guid)(this[this.tableTPARAMS_IN_MM_LINKS.MACHINE_MODEL_SETTING_IDColumn]));
                }
                set {
                    this[this.tableTPARAMS_IN_MM_LINKS.MACHINE_MODEL_SETTING_IDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Guid SRC_PARAMETER_SETTING_ID {
                get {
                    return ((global::System.Guid)(this[this.tableTPARAMS_IN_MM_LINKS.SRC_PARAMETER_SETTING_IDColumn]));
                }
                set {
                    this[this.tableTPARAMS_IN_MM_LINKS.SRC_PARAMETER_SETTING_IDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Guid DST_PARAMETER_SETTING_ID {
                get {
                    return ((global::System.Guid)(this[this.tableTPARAMS_IN_MM_LINKS.DST_PARAMETER_SETTING_IDColumn]));
                }
                set {
                    this[this.tableTPARAMS_IN_MM_LINKS.DST_PARAMETER_SETTING_IDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TMACHINE_MODEL_SETTINGSRow TMACHINE_MODEL_SETTINGSRow {
                get {
                    return ((TMACHINE_MODEL_SETTINGSRow)(this.GetParentRow(this.Table.ParentRelations["FK1_TPARAMS_IN_MM_LINKS"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["FK1_TPARAMS_IN_MM_LINKS"]);
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TPARAMETER_SETTINGSRow TPARAMETER_SETTINGSRowByFK2_TPARAMS_IN_MM_LINKS {
                get {
                    return ((TPARAMETER_SETTINGSRow)(this.GetParentRow(this.Table.ParentRelations["FK2_TPARAMS_IN_MM_LINKS"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["FK2_TPARAMS_IN_MM_LINKS"]);
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TPARAMETER_SETTINGSRow TPARAMETER_SETTINGSRowByFK3_TPARAMS_IN_MM_LINKS {
                get {
                    return ((TPARAMETER_SETTINGSRow)(this.GetParentRow(this.Table.ParentRelations["FK3_TPARAMS_IN_MM_LINKS"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["FK3_TPARAMS_IN_MM_LINKS"]);
                }
            }
        }
        
        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public partial class TPARAMETER_MM_SETTINGS_LINKSRow : global::System.Data.DataRow {
            
            private TPARAMETER_MM_SETTINGS_LINKSDataTable tableTPARAMETER_MM_SETTINGS_LINKS;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal TPARAMETER_MM_SETTINGS_LINKSRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableTPARAMETER_MM_SETTINGS_LINKS = ((TPARAMETER_MM_SETTINGS_LINKSDataTable)(this.Table));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Guid PARAMETER_SETTING_ID {
                get {
                    return ((global::System.Guid)(this[this.tableTPARAMETER_MM_SETTINGS_LINKS.PARAMETER_SETTING_IDColumn]));
                }
                set {
                    this[this.tableTPARAMETER_MM_SETTINGS_LINKS.PARAMETER_SETTING_IDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Guid MACHINE_MODEL_SETTING_ID {
                get {
                    return ((global::System.Guid)(this[this.tableTPARAMETER_MM_SETTINGS_LINKS.MACHINE_MODEL_SETTING_IDColumn]));
                }
                set {
                    this[this.tableTPARAMETER_MM_SETTINGS_LINKS.MACHINE_MODEL_SETTING_IDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TMACHINE_MODEL_SETTINGSRow TMACHINE_MODEL_SETTINGSRow {
                get {
                    return ((TMACHINE_MODEL_SETTINGSRow)(this.GetParentRow(this.Table.ParentRelations["FK2_TPARAMETER_MM_SETTINGS_LINKS"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["FK2_TPARAMETER_MM_SETTINGS_LINKS"]);
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TPARAMETER_SETTINGSRow TPARAMETER_SETTINGSRow {
                get {
                    return ((TPARAMETER_SETTINGSRow)(this.GetParentRow(this.Table.ParentRelations["FK1_TPARAMETER_MM_SETTINGS_LINKS"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["FK1_TPARAMETER_MM_SETTINGS_LINKS"]);
                }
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
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TPOINT_SETTINGSRow TPOINT_SETTINGSRow {
                get {
                    return ((TPOINT_SETTINGSRow)(this.GetParentRow(this.Table.ParentRelations["FK1_TCHANNEL_SETTINGS"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["FK1_TCHANNEL_SETTINGS"]);
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TONL_DEV_SAU_CH_LINKSRow[] GetTONL_DEV_SAU_CH_LINKSRows() {
                if ((this.Table.ChildRelations["FK1_TONL_DEV_SAU_CH_LINKS"] == null)) {
                    return new TONL_DEV_SAU_CH_LINKSRow[0];
                }
                else {
                    return ((TONL_DEV_SAU_CH_LINKSRow[])(this.GetChildRows(this.Table.ChildRelations["FK1_TONL_DEV_SAU_CH_LINKS"])));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TONL_DEV_TACHO_CH_LINKSRow[] GetTONL_DEV_TACHO_CH_LINKSRows() {
                if ((this.Table.ChildRelations["FK1_TONL_DEV_TACHO_CH_LINKS"] == null)) {
                    return new TONL_DEV_TACHO_CH_LINKSRow[0];
                }
                else {
                    return ((TONL_DEV_TACHO_CH_LINKSRow[])(this.GetChildRows(this.Table.ChildRelations["FK1_TONL_DEV_TACHO_CH_LINKS"])));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TONL_DEV_VIBRO_CH_LINKSRow[] GetTONL_DEV_VIBRO_CH_LINKSRows() {
                if ((this.Table.ChildRelations["FK1_TONL_DEV_VIBRO_CH_LINKS"] == null)) {
                    return new TONL_DEV_VIBRO_CH_LINKSRow[0];
                }
                else {
                    return ((TONL_DEV_VIBRO_CH_LINKSRow[])(this.GetChildRows(this.Table.ChildRelations["FK1_TONL_DEV_VIBRO_CH_LINKS"])));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TCHANNEL_PARAMETER_LINKSRow[] GetTCHANNEL_PARAMETER_LINKSRows() {
                if ((this.Table.ChildRelations["FK1_TCHANNEL_PARAMETER_LINKS"] == null)) {
                    return new TCHANNEL_PARAMETER_LINKSRow[0];
                }
                else {
                    return ((TCHANNEL_PARAMETER_LINKSRow[])(this.GetChildRows(this.Table.ChildRelations["FK1_TCHANNEL_PARAMETER_LINKS"])));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TROTATION_FREQUENCY_LINKSRow[] GetTROTATION_FREQUENCY_LINKSRows() {
                if ((this.Table.ChildRelations["FK2_TROTATION_FREQUENCY_LINKS"] == null)) {
                    return new TROTATION_FREQUENCY_LINKSRow[0];
                }
                else {
                    return ((TROTATION_FREQUENCY_LINKSRow[])(this.GetChildRows(this.Table.ChildRelations["FK2_TROTATION_FREQUENCY_LINKS"])));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TPARAMETERS_FAMILY_LINKSRow[] GetTPARAMETERS_FAMILY_LINKSRows() {
                if ((this.Table.ChildRelations["FK4_TPARAMETERS_FAMILY_LINKS"] == null)) {
                    return new TPARAMETERS_FAMILY_LINKSRow[0];
                }
                else {
                    return ((TPARAMETERS_FAMILY_LINKSRow[])(this.GetChildRows(this.Table.ChildRelations["FK4_TPARAMETERS_FAMILY_LINKS"])));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TPARENT_CHANNEL_PARAMETER_LINKSRow[] GetTPARENT_CHANNEL_PARAMETER_LINKSRows() {
                if ((this.Table.ChildRelations["TCHANNEL_SETTINGS_TPARENT_CHANNEL_PARAMETER_LINKS"] == null)) {
                    return new TPARENT_CHANNEL_PARAMETER_LINKSRow[0];
                }
                else {
                    return ((TPARENT_CHANNEL_PARAMETER_LINKSRow[])(this.GetChildRows(this.Table.ChildRelations["TCHANNEL_SETTINGS_TPARENT_CHANNEL_PARAMETER_LINKS"])));
                }
            }
        }
        
        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public partial class TPARAMETER_SETTINGSRow : global::System.Data.DataRow {
            
            private TPARAMETER_SETTINGSDataTable tableTPARAMETER_SETTINGS;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal TPARAMETER_SETTINGSRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableTPARAMETER_SETTINGS = ((TPARAMETER_SETTINGSDataTable)(this.Table));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Guid PARAMETER_SETTING_ID {
                get {
                    return ((global::System.Guid)(this[this.tableTPARAMETER_SETTINGS.PARAMETER_SETTING_IDColumn]));
                }
                set {
                    this[this.tableTPARAMETER_SETTINGS.PARAMETER_SETTING_IDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int VALUE_TYPE_ID {
                get {
                    return ((int)(this[this.tableTPARAMETER_SETTINGS.VALUE_TYPE_IDColumn]));
                }
                set {
                    this[this.tableTPARAMETER_SETTINGS.VALUE_TYPE_IDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int UNIT_TYPE_ID {
                get {
                    return ((int)(this[this.tableTPARAMETER_SETTINGS.UNIT_TYPE_IDColumn]));
                }
                set {
                    this[this.tableTPARAMETER_SETTINGS.UNIT_TYPE_IDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string NAME {
                get {
                    return ((string)(this[this.tableTPARAMETER_SETTINGS.NAMEColumn]));
                }
                set {
                    this[this.tableTPARAMETER_SETTINGS.NAMEColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string COMMENT {
                get {
                    try {
                        return ((string)(this[this.tableTPARAMETER_SETTINGS.COMMENTColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'COMMENT\' in table \'TPARAMETER_SETTINGS\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableTPARAMETER_SETTINGS.COMMENTColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int ORDER_ID {
                get {
                    return ((int)(this[this.tableTPARAMETER_SETTINGS.ORDER_IDColumn]));
                }
                set {
                    this[this.tableTPARAMETER_SETTINGS.ORDER_IDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int DATA_TYPE_ID {
                get {
                    return ((int)(this[this.tableTPARAMETER_SETTINGS.DATA_TYPE_IDColumn]));
                }
                set {
                    this[this.tableTPARAMETER_SETTINGS.DATA_TYPE_IDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int DATA_SIZE_ID {
                get {
                    return ((int)(this[this.tableTPARAMETER_SETTINGS.DATA_SIZE_IDColumn]));
                }
                set {
                    this[this.tableTPARAMETER_SETTINGS.DATA_SIZE_IDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int SIGNAL_TYPE_ID {
                get {
                    return ((int)(this[this.tableTPARAMETER_SETTINGS.SIGNAL_TYPE_IDColumn]));
                }
                set {
                    this[this.tableTPARAMETER_SETTINGS.SIGNAL_TYPE_IDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public short IS_CALCULATED {
                get {
                    return ((short)(this[this.tableTPARAMETER_SETTINGS.IS_CALCULATEDColumn]));
                }
                set {
                    this[this.tableTPARAMETER_SETTINGS.IS_CALCULATEDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsCOMMENTNull() {
                return this.IsNull(this.tableTPARAMETER_SETTINGS.COMMENTColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetCOMMENTNull() {
                this[this.tableTPARAMETER_SETTINGS.COMMENTColumn] = global::System.Convert.DBNull;
            }
        }
    }
}

#pragma warning restore 1591
