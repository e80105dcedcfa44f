#pragma warning disable 1591

namespace Zenledor.VDEOldDatabaseImport {
    
    
    public partial class ElementModel : global::System.Data.DataSet {
        public partial class TWAVE_SETTINGSRow : global::System.Data.DataRow {
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public short IS_SYNCRO {
                get {
                    return ((short)(this[this.tableTWAVE_SETTINGS.IS_SYNCROColumn]));
                }
                set {
                    this[this.tableTWAVE_SETTINGS.IS_SYNCROColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public float WAVE_HIGH_FREQUENCY {
                get {
                    return ((float)(this[this.tableTWAVE_SETTINGS.WAVE_HIGH_FREQUENCYColumn]));
                }
                set {
                    this[this.tableTWAVE_SETTINGS.WAVE_HIGH_FREQUENCYColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public float WAVE_LOW_FREQUENCY {
                get {
                    return ((float)(this[this.tableTWAVE_SETTINGS.WAVE_LOW_FREQUENCYColumn]));
                }
                set {
                    this[this.tableTWAVE_SETTINGS.WAVE_LOW_FREQUENCYColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int SAMPLES {
                get {
                    return ((int)(this[this.tableTWAVE_SETTINGS.SAMPLESColumn]));
                }
                set {
                    this[this.tableTWAVE_SETTINGS.SAMPLESColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int WAVE_AVERAGE_TYPE_ID {
                get {
                    return ((int)(this[this.tableTWAVE_SETTINGS.WAVE_AVERAGE_TYPE_IDColumn]));
                }
                set {
                    this[this.tableTWAVE_SETTINGS.WAVE_AVERAGE_TYPE_IDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int WAVE_AVERAGE_SYNC_TYPE_ID {
                get {
                    return ((int)(this[this.tableTWAVE_SETTINGS.WAVE_AVERAGE_SYNC_TYPE_IDColumn]));
                }
                set {
                    this[this.tableTWAVE_SETTINGS.WAVE_AVERAGE_SYNC_TYPE_IDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int WAVE_AVERAGE_NUMBER {
                get {
                    return ((int)(this[this.tableTWAVE_SETTINGS.WAVE_AVERAGE_NUMBERColumn]));
                }
                set {
                    this[this.tableTWAVE_SETTINGS.WAVE_AVERAGE_NUMBERColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public float WAVE_AVERAGE_ATTENUATION {
                get {
                    return ((float)(this[this.tableTWAVE_SETTINGS.WAVE_AVERAGE_ATTENUATIONColumn]));
                }
                set {
                    this[this.tableTWAVE_SETTINGS.WAVE_AVERAGE_ATTENUATIONColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TPARAMETER_SETTINGSRow TPARAMETER_SETTINGSRow {
                get {
                    return ((TPARAMETER_SETTINGSRow)(this.GetParentRow(this.Table.ParentRelations["FK1_TWAVE_SETTINGS"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["FK1_TWAVE_SETTINGS"]);
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TSPECTRUM_SETTINGSRow[] GetTSPECTRUM_SETTINGSRows() {
                if ((this.Table.ChildRelations["FK1_TSPECTRUM_SETTINGS"] == null)) {
                    return new TSPECTRUM_SETTINGSRow[0];
                }
                else {
                    return ((TSPECTRUM_SETTINGSRow[])(this.GetChildRows(this.Table.ChildRelations["FK1_TSPECTRUM_SETTINGS"])));
                }
            }
        }
        
        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class TPARAMETER_SETTINGSRow : global::System.Data.DataRow {
            
            private TPARAMETER_SETTINGSDataTable tableTPARAMETER_SETTINGS;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal TPARAMETER_SETTINGSRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableTPARAMETER_SETTINGS = ((TPARAMETER_SETTINGSDataTable)(this.Table));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public System.Guid PARAMETER_SETTING_ID {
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
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TCHANNEL_PARAMETER_LINKSRow[] GetTCHANNEL_PARAMETER_LINKSRows() {
                if ((this.Table.ChildRelations["FK2_TCHANNEL_PARAMETER_LINKS"] == null)) {
                    return new TCHANNEL_PARAMETER_LINKSRow[0];
                }
                else {
                    return ((TCHANNEL_PARAMETER_LINKSRow[])(this.GetChildRows(this.Table.ChildRelations["FK2_TCHANNEL_PARAMETER_LINKS"])));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TWAVE_SETTINGSRow[] GetTWAVE_SETTINGSRows() {
                if ((this.Table.ChildRelations["FK1_TWAVE_SETTINGS"] == null)) {
                    return new TWAVE_SETTINGSRow[0];
                }
                else {
                    return ((TWAVE_SETTINGSRow[])(this.GetChildRows(this.Table.ChildRelations["FK1_TWAVE_SETTINGS"])));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TPARAMS_IN_EM_LINKSRow[] GetTPARAMS_IN_EM_LINKSRowsByFK2_TPARAMS_IN_EM_LINKS() {
                if ((this.Table.ChildRelations["FK2_TPARAMS_IN_EM_LINKS"] == null)) {
                    return new TPARAMS_IN_EM_LINKSRow[0];
                }
                else {
                    return ((TPARAMS_IN_EM_LINKSRow[])(this.GetChildRows(this.Table.ChildRelations["FK2_TPARAMS_IN_EM_LINKS"])));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TPARAMS_IN_EM_LINKSRow[] GetTPARAMS_IN_EM_LINKSRowsByFK3_TPARAMS_IN_EM_LINKS() {
                if ((this.Table.ChildRelations["FK3_TPARAMS_IN_EM_LINKS"] == null)) {
                    return new TPARAMS_IN_EM_LINKSRow[0];
                }
                else {
                    return ((TPARAMS_IN_EM_LINKSRow[])(this.GetChildRows(this.Table.ChildRelations["FK3_TPARAMS_IN_EM_LINKS"])));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TPHASE_SETTINGSRow[] GetTPHASE_SETTINGSRows() {
                if ((this.Table.ChildRelations["FK1_TPHASE_SETTINGS"] == null)) {
                    return new TPHASE_SETTINGSRow[0];
                }
                else {
                    return ((TPHASE_SETTINGSRow[])(this.GetChildRows(this.Table.ChildRelations["FK1_TPHASE_SETTINGS"])));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TFORMULA_SETTINGSRow[] GetTFORMULA_SETTINGSRows() {
                if ((this.Table.ChildRelations["FK1_TFORMULA_SETTINGS"] == null)) {
                    return new TFORMULA_SETTINGSRow[0];
                }
                else {
                    return ((TFORMULA_SETTINGSRow[])(this.GetChildRows(this.Table.ChildRelations["FK1_TFORMULA_SETTINGS"])));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TBAND_SETTINGSRow[] GetTBAND_SETTINGSRows() {
                if ((this.Table.ChildRelations["FK1_TBAND_SETTINGS"] == null)) {
                    return new TBAND_SETTINGSRow[0];
                }
                else {
                    return ((TBAND_SETTINGSRow[])(this.GetChildRows(this.Table.ChildRelations["FK1_TBAND_SETTINGS"])));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TREGION_SETTINGSRow[] GetTREGION_SETTINGSRows() {
                if ((this.Table.ChildRelations["FK1_TREGION_SETTINGS"] == null)) {
                    return new TREGION_SETTINGSRow[0];
                }
                else {
                    return ((TREGION_SETTINGSRow[])(this.GetChildRows(this.Table.ChildRelations["FK1_TREGION_SETTINGS"])));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TPARENT_CHANNEL_PARAMETER_LINKSRow[] GetTPARENT_CHANNEL_PARAMETER_LINKSRows() {
                if ((this.Table.ChildRelations["FK2_TPARENT_CHANNEL_PARAMETER_LINKS"] == null)) {
                    return new TPARENT_CHANNEL_PARAMETER_LINKSRow[0];
                }
                else {
                    return ((TPARENT_CHANNEL_PARAMETER_LINKSRow[])(this.GetChildRows(this.Table.ChildRelations["FK2_TPARENT_CHANNEL_PARAMETER_LINKS"])));
                }
            }
        }
        
        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class TPARAMS_IN_EM_LINKSRow : global::System.Data.DataRow {
            
            private TPARAMS_IN_EM_LINKSDataTable tableTPARAMS_IN_EM_LINKS;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal TPARAMS_IN_EM_LINKSRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableTPARAMS_IN_EM_LINKS = ((TPARAMS_IN_EM_LINKSDataTable)(this.Table));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public System.Guid ELEMENT_MODEL_SETTING_ID {
                get {
                    return ((global::System.Guid)(this[this.tableTPARAMS_IN_EM_LINKS.ELEMENT_MODEL_SETTING_IDColumn]));
                }
                set {
                    this[this.tableTPARAMS_IN_EM_LINKS.ELEMENT_MODEL_SETTING_IDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public System.Guid SRC_PARAMETER_SETTING_ID {
                get {
                    return ((global::System.Guid)(this[this.tableTPARAMS_IN_EM_LINKS.SRC_PARAMETER_SETTING_IDColumn]));
                }
                set {
                    this[this.tableTPARAMS_IN_EM_LINKS.SRC_PARAMETER_SETTING_IDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public System.Guid DST_PARAMETER_SETTING_ID {
                get {
                    return ((global::System.Guid)(this[this.tableTPARAMS_IN_EM_LINKS.DST_PARAMETER_SETTING_IDColumn]));
                }
                set {
                    this[this.tableTPARAMS_IN_EM_LINKS.DST_PARAMETER_SETTING_IDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TELEMENT_MODEL_SETTINGSRow TELEMENT_MODEL_SETTINGSRow {
                get {
                    return ((TELEMENT_MODEL_SETTINGSRow)(this.GetParentRow(this.Table.ParentRelations["FK1_TPARAMS_IN_EM_LINKS"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["FK1_TPARAMS_IN_EM_LINKS"]);
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TPARAMETER_SETTINGSRow TPARAMETER_SETTINGSRowByFK2_TPARAMS_IN_EM_LINKS {
                get {
                    return ((TPARAMETER_SETTINGSRow)(this.GetParentRow(this.Table.ParentRelations["FK2_TPARAMS_IN_EM_LINKS"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["FK2_TPARAMS_IN_EM_LINKS"]);
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TPARAMETER_SETTINGSRow TPARAMETER_SETTINGSRowByFK3_TPARAMS_IN_EM_LINKS {
                get {
                    return ((TPARAMETER_SETTINGSRow)(this.GetParentRow(this.Table.ParentRelations["FK3_TPARAMS_IN_EM_LINKS"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["FK3_TPARAMS_IN_EM_LINKS"]);
                }
            }
        }
        
        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class TROTATION_SETTINGSRow : global::System.Data.DataRow {
            
            private TROTATION_SETTINGSDataTable tableTROTATION_SETTINGS;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal TROTATION_SETTINGSRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableTROTATION_SETTINGS = ((TROTATION_SETTINGSDataTable)(this.Table));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public System.Guid ROTATION_SETTING_ID {
                get {
                    return ((global::System.Guid)(this[this.tableTROTATION_SETTINGS.ROTATION_SETTING_IDColumn]));
                }
                set {
                    this[this.tableTROTATION_SETTINGS.ROTATION_SETTING_IDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public System.Guid ELEMENT_MODEL_SETTING_ID {
                get {
                    return ((global::System.Guid)(this[this.tableTROTATION_SETTINGS.ELEMENT_MODEL_SETTING_IDColumn]));
                }
                set {
                    this[this.tableTROTATION_SETTINGS.ELEMENT_MODEL_SETTING_IDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string COMMENT {
                get {
                    try {
                        return ((string)(this[this.tableTROTATION_SETTINGS.COMMENTColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'COMMENT\' in table \'TROTATION_SETTINGS\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableTROTATION_SETTINGS.COMMENTColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int ROTATION_NUMBER {
                get {
                    return ((int)(this[this.tableTROTATION_SETTINGS.ROTATION_NUMBERColumn]));
                }
                set {
                    this[this.tableTROTATION_SETTINGS.ROTATION_NUMBERColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TELEMENT_MODEL_SETTINGSRow TELEMENT_MODEL_SETTINGSRow {
                get {
                    return ((TELEMENT_MODEL_SETTINGSRow)(this.GetParentRow(this.Table.ParentRelations["FK1_TROTATION_SETTINGS"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["FK1_TROTATION_SETTINGS"]);
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsCOMMENTNull() {
                return this.IsNull(this.tableTROTATION_SETTINGS.COMMENTColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetCOMMENTNull() {
                this[this.tableTROTATION_SETTINGS.COMMENTColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TRELBAND_SETTINGSRow[] GetTRELBAND_SETTINGSRows() {
                if ((this.Table.ChildRelations["FK1_TRELBAND_SETTINGS"] == null)) {
                    return new TRELBAND_SETTINGSRow[0];
                }
                else {
                    return ((TRELBAND_SETTINGSRow[])(this.GetChildRows(this.Table.ChildRelations["FK1_TRELBAND_SETTINGS"])));
                }
            }
        }
        
        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class TPHASE_SETTINGSRow : global::System.Data.DataRow {
            
            private TPHASE_SETTINGSDataTable tableTPHASE_SETTINGS;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal TPHASE_SETTINGSRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableTPHASE_SETTINGS = ((TPHASE_SETTINGSDataTable)(this.Table));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public System.Guid PHASE_SETTING_ID {
                get {
                    return ((global::System.Guid)(this[this.tableTPHASE_SETTINGS.PHASE_SETTING_IDColumn]));
                }
                set {
                    this[this.tableTPHASE_SETTINGS.PHASE_SETTING_IDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public System.Guid PARAMETER_SETTING_ID {
                get {
                    return ((global::System.Guid)(this[this.tableTPHASE_SETTINGS.PARAMETER_SETTING_IDColumn]));
                }
                set {
                    this[this.tableTPHASE_SETTINGS.PARAMETER_SETTING_IDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TPARAMETER_SETTINGSRow TPARAMETER_SETTINGSRow {
                get {
                    return ((TPARAMETER_SETTINGSRow)(this.GetParentRow(this.Table.ParentRelations["FK1_TPHASE_SETTINGS"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["FK1_TPHASE_SETTINGS"]);
                }
            }
        }
        
        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class TFORMULA_SETTINGSRow : global::System.Data.DataRow {
            
            private TFORMULA_SETTINGSDataTable tableTFORMULA_SETTINGS;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal TFORMULA_SETTINGSRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableTFORMULA_SETTINGS = ((TFORMULA_SETTINGSDataTable)(this.Table));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public System.Guid FORMULA_SETTING_ID {
                get {
                    return ((global::System.Guid)(this[this.tableTFORMULA_SETTINGS.FORMULA_SETTING_IDColumn]));
                }
                set {
                    this[this.tableTFORMULA_SETTINGS.FORMULA_SETTING_IDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public System.Guid PARAMETER_SETTING_ID {
                get {
                    return ((global::System.Guid)(this[this.tableTFORMULA_SETTINGS.PARAMETER_SETTING_IDColumn]));
                }
                set {
                    this[this.tableTFORMULA_SETTINGS.PARAMETER_SETTING_IDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string FORMULA {
                get {
                    return ((string)(this[this.tableTFORMULA_SETTINGS.FORMULAColumn]));
                }
                set {
                    this[this.tableTFORMULA_SETTINGS.FORMULAColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TPARAMETER_SETTINGSRow TPARAMETER_SETTINGSRow {
                get {
                    return ((TPARAMETER_SETTINGSRow)(this.GetParentRow(this.Table.ParentRelations["FK1_TFORMULA_SETTINGS"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["FK1_TFORMULA_SETTINGS"]);
                }
            }
        }
        
        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class TBAND_SETTINGSRow : global::System.Data.DataRow {
            
            private TBAND_SETTINGSDataTable tableTBAND_SETTINGS;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal TBAND_SETTINGSRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableTBAND_SETTINGS = ((TBAND_SETTINGSDataTable)(this.Table));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public System.Guid BAND_SETTING_ID {
                get {
                    return ((global::System.Guid)(this[this.tableTBAND_SETTINGS.BAND_SETTING_IDColumn]));
                }
                set {
                    this[this.tableTBAND_SETTINGS.BAND_SETTING_IDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public System.Guid PARAMETER_SETTING_ID {
                get {
                    return ((global::System.Guid)(this[this.tableTBAND_SETTINGS.PARAMETER_SETTING_IDColumn]));
                }
                set {
                    this[this.tableTBAND_SETTINGS.PARAMETER_SETTING_IDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public float LOW_BAND_RANGE {
                get {
                    return ((float)(this[this.tableTBAND_SETTINGS.LOW_BAND_RANGEColumn]));
                }
                set {
                    this[this.tableTBAND_SETTINGS.LOW_BAND_RANGEColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public float HIGH_BAND_RANGE {
                get {
                    return ((float)(this[this.tableTBAND_SETTINGS.HIGH_BAND_RANGEColumn]));
                }
                set {
                    this[this.tableTBAND_SETTINGS.HIGH_BAND_RANGEColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int BAND_TYPE_ID {
                get {
                    return ((int)(this[this.tableTBAND_SETTINGS.BAND_TYPE_IDColumn]));
                }
                set {
                    this[this.tableTBAND_SETTINGS.BAND_TYPE_IDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TPARAMETER_SETTINGSRow TPARAMETER_SETTINGSRow {
                get {
                    return ((TPARAMETER_SETTINGSRow)(this.GetParentRow(this.Table.ParentRelations["FK1_TBAND_SETTINGS"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["FK1_TBAND_SETTINGS"]);
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TRELBAND_SETTINGSRow[] GetTRELBAND_SETTINGSRows() {
                if ((this.Table.ChildRelations["FK2_TRELBAND_SETTINGS"] == null)) {
                    return new TRELBAND_SETTINGSRow[0];
                }
                else {
                    return ((TRELBAND_SETTINGSRow[])(this.GetChildRows(this.Table.ChildRelations["FK2_TRELBAND_SETTINGS"])));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TREMBAND_SETTINGSRow[] GetTREMBAND_SETTINGSRows() {
                if ((this.Table.ChildRelations["FK1_TREMBAND_SETTINGS"] == null)) {
                    return new TREMBAND_SETTINGSRow[0];
                }
                else {
                    return ((TREMBAND_SETTINGSRow[])(this.GetChildRows(this.Table.ChildRelations["FK1_TREMBAND_SETTINGS"])));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TREMBAND_RELBAND_LINKSRow[] GetTREMBAND_RELBAND_LINKSRows() {
                if ((this.Table.ChildRelations["FK2_TREMBAND_RELBAND_LINKS"] == null)) {
                    return new TREMBAND_RELBAND_LINKSRow[0];
                }
                else {
                    return ((TREMBAND_RELBAND_LINKSRow[])(this.GetChildRows(this.Table.ChildRelations["FK2_TREMBAND_RELBAND_LINKS"])));
                }
            }
        }
        
        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public partial class TREGION_SETTINGSRow : global::System.Data.DataRow {
            
            private TREGION_SETTINGSDataTable tableTREGION_SETTINGS;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal TREGION_SETTINGSRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableTREGION_SETTINGS = ((TREGION_SETTINGSDataTable)(this.Table));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public System.Guid REGION_SETTING_ID {
                get {
                    return ((global::System.Guid)(this[this.tableTREGION_SETTINGS.REGION_SETTING_IDColumn]));
                }
                set {
                    this[this.tableTREGION_SETTINGS.REGION_SETTING_IDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public System.Guid PARAMETER_SETTING_ID {
                get {
                    return ((global::System.Guid)(this[this.tableTREGION_SETTINGS.PARAMETER_SETTING_IDColumn]));
                }
                set {
                    this[this.tableTREGION_SETTINGS.PARAMETER_SETTING_IDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int PARAM_REGION_TYPE_ID {
                get {
                    return ((int)(this[this.tableTREGION_SETTINGS.PARAM_REGION_TYPE_IDColumn]));
                }
                set {
                    this[this.tableTREGION_SETTINGS.PARAM_REGION_TYPE_IDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public short IS_ACTIVE {
                get {
                    return ((short)(this[this.tableTREGION_SETTINGS.IS_ACTIVEColumn]));
                }
                set {
                    this[this.tableTREGION_SETTINGS.IS_ACTIVEColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public float HIGH_ALARM_LEVEL {
                get {
                    return ((float)(this[this.tableTREGION_SETTINGS.HIGH_ALARM_LEVELColumn]));
                }
                set {
                    this[this.tableTREGION_SETTINGS.HIGH_ALARM_LEVELColumn] = value;
                }
            }
        }
    }
}

#pragma warning restore 1591
