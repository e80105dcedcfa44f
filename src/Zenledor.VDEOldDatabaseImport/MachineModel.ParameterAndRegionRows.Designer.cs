namespace Zenledor.VDEOldDatabaseImport {
    
    
    /// <summary>
    ///Represents a strongly typed in-memory cache of data.
    ///</summary>
    public partial class MachineModel : global::System.Data.DataSet
    {
        
        public partial class TPARAMETER_SETTINGSRow : global::System.Data.DataRow
        {
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TPARAMS_IN_MM_LINKSRow[] GetTPARAMS_IN_MM_LINKSRowsByFK2_TPARAMS_IN_MM_LINKS() {
                if ((this.Table.ChildRelations["FK2_TPARAMS_IN_MM_LINKS"] == null)) {
                    return new TPARAMS_IN_MM_LINKSRow[0];
                }
                else {
                    return ((TPARAMS_IN_MM_LINKSRow[])(base.GetChildRows(this.Table.ChildRelations["FK2_TPARAMS_IN_MM_LINKS"])));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TPARAMS_IN_MM_LINKSRow[] GetTPARAMS_IN_MM_LINKSRowsByFK3_TPARAMS_IN_MM_LINKS() {
                if ((this.Table.ChildRelations["FK3_TPARAMS_IN_MM_LINKS"] == null)) {
                    return new TPARAMS_IN_MM_LINKSRow[0];
                }
                else {
                    return ((TPARAMS_IN_MM_LINKSRow[])(base.GetChildRows(this.Table.ChildRelations["FK3_TPARAMS_IN_MM_LINKS"])));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TPARAMETER_MM_SETTINGS_LINKSRow[] GetTPARAMETER_MM_SETTINGS_LINKSRows() {
                if ((this.Table.ChildRelations["FK1_TPARAMETER_MM_SETTINGS_LINKS"] == null)) {
                    return new TPARAMETER_MM_SETTINGS_LINKSRow[0];
                }
                else {
                    return ((TPARAMETER_MM_SETTINGS_LINKSRow[])(base.GetChildRows(this.Table.ChildRelations["FK1_TPARAMETER_MM_SETTINGS_LINKS"])));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TREGION_SETTINGSRow[] GetTREGION_SETTINGSRows() {
                if ((this.Table.ChildRelations["FK1_TREGION_SETTINGS"] == null)) {
                    return new TREGION_SETTINGSRow[0];
                }
                else {
                    return ((TREGION_SETTINGSRow[])(base.GetChildRows(this.Table.ChildRelations["FK1_TREGION_SETTINGS"])));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TCHANNEL_PARAMETER_LINKSRow[] GetTCHANNEL_PARAMETER_LINKSRows() {
                if ((this.Table.ChildRelations["FK2_TCHANNEL_PARAMETER_LINKS"] == null)) {
                    return new TCHANNEL_PARAMETER_LINKSRow[0];
                }
                else {
                    return ((TCHANNEL_PARAMETER_LINKSRow[])(base.GetChildRows(this.Table.ChildRelations["FK2_TCHANNEL_PARAMETER_LINKS"])));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TPARAMETERS_FAMILY_LINKSRow[] GetTPARAMETERS_FAMILY_LINKSRows() {
                if ((this.Table.ChildRelations["FK3_TPARAMETERS_FAMILY_LINKS"] == null)) {
                    return new TPARAMETERS_FAMILY_LINKSRow[0];
                }
                else {
                    return ((TPARAMETERS_FAMILY_LINKSRow[])(base.GetChildRows(this.Table.ChildRelations["FK3_TPARAMETERS_FAMILY_LINKS"])));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TFORMULA_SETTINGSRow[] GetTFORMULA_SETTINGSRows() {
                if ((this.Table.ChildRelations["FK1_TFORMULA_SETTINGS"] == null)) {
                    return new TFORMULA_SETTINGSRow[0];
                }
                else {
                    return ((TFORMULA_SETTINGSRow[])(base.GetChildRows(this.Table.ChildRelations["FK1_TFORMULA_SETTINGS"])));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TPARENT_CHANNEL_PARAMETER_LINKSRow[] GetTPARENT_CHANNEL_PARAMETER_LINKSRows() {
                if ((this.Table.ChildRelations["TPARAMETER_SETTINGS_TPARENT_CHANNEL_PARAMETER_LINKS"] == null)) {
                    return new TPARENT_CHANNEL_PARAMETER_LINKSRow[0];
                }
                else {
                    return ((TPARENT_CHANNEL_PARAMETER_LINKSRow[])(base.GetChildRows(this.Table.ChildRelations["TPARAMETER_SETTINGS_TPARENT_CHANNEL_PARAMETER_LINKS"])));
                }
            }
        }
        
        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public partial class TREGION_SETTINGSRow : global::System.Data.DataRow
        {
            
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
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TPARAMETER_SETTINGSRow TPARAMETER_SETTINGSRow {
                get {
                    return ((TPARAMETER_SETTINGSRow)(this.GetParentRow(this.Table.ParentRelations["FK1_TREGION_SETTINGS"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["FK1_TREGION_SETTINGS"]);
                }
            }
        }
        
        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public partial class TPOINT_ELEMENT_MM_LINKSRow : global::System.Data.DataRow
        {
            
            private TPOINT_ELEMENT_MM_LINKSDataTable tableTPOINT_ELEMENT_MM_LINKS;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal TPOINT_ELEMENT_MM_LINKSRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableTPOINT_ELEMENT_MM_LINKS = ((TPOINT_ELEMENT_MM_LINKSDataTable)(this.Table));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public System.Guid POINT_ID {
                get {
                    return ((global::System.Guid)(this[this.tableTPOINT_ELEMENT_MM_LINKS.POINT_IDColumn]));
                }
                set {
                    this[this.tableTPOINT_ELEMENT_MM_LINKS.POINT_IDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public System.Guid ELEMENT_MODEL_IN_MM_SETTING_ID {
                get {
                    return ((global::System.Guid)(this[this.tableTPOINT_ELEMENT_MM_LINKS.ELEMENT_MODEL_IN_MM_SETTING_IDColumn]));
                }
                set {
                    this[this.tableTPOINT_ELEMENT_MM_LINKS.ELEMENT_MODEL_IN_MM_SETTING_IDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TPOINTRow TPOINTRow {
                get {
                    return ((TPOINTRow)(this.GetParentRow(this.Table.ParentRelations["FK1_TPOINT_ELEMENT_MM_LINKS"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["FK1_TPOINT_ELEMENT_MM_LINKS"]);
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TELEMENT_MODEL_IN_MM_SETTINGSRow TELEMENT_MODEL_IN_MM_SETTINGSRow {
                get {
                    return ((TELEMENT_MODEL_IN_MM_SETTINGSRow)(this.GetParentRow(this.Table.ParentRelations["FK2_TPOINT_ELEMENT_MM_LINKS"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["FK2_TPOINT_ELEMENT_MM_LINKS"]);
                }
            }
        }
        
        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public partial class TCHANNEL_PARAMETER_LINKSRow : global::System.Data.DataRow
        {
            
            private TCHANNEL_PARAMETER_LINKSDataTable tableTCHANNEL_PARAMETER_LINKS;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal TCHANNEL_PARAMETER_LINKSRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableTCHANNEL_PARAMETER_LINKS = ((TCHANNEL_PARAMETER_LINKSDataTable)(this.Table));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public System.Guid CHANNEL_SETTING_ID {
                get {
                    return ((global::System.Guid)(this[this.tableTCHANNEL_PARAMETER_LINKS.CHANNEL_SETTING_IDColumn]));
                }
                set {
                    this[this.tableTCHANNEL_PARAMETER_LINKS.CHANNEL_SETTING_IDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public System.Guid PARAMETER_SETTING_ID {
                get {
                    return ((global::System.Guid)(this[this.tableTCHANNEL_PARAMETER_LINKS.PARAMETER_SETTING_IDColumn]));
                }
                set {
                    this[this.tableTCHANNEL_PARAMETER_LINKS.PARAMETER_SETTING_IDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TCHANNEL_SETTINGSRow TCHANNEL_SETTINGSRow {
                get {
                    return ((TCHANNEL_SETTINGSRow)(this.GetParentRow(this.Table.ParentRelations["FK1_TCHANNEL_PARAMETER_LINKS"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["FK1_TCHANNEL_PARAMETER_LINKS"]);
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TPARAMETER_SETTINGSRow TPARAMETER_SETTINGSRow {
                get {
                    return ((TPARAMETER_SETTINGSRow)(this.GetParentRow(this.Table.ParentRelations["FK2_TCHANNEL_PARAMETER_LINKS"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["FK2_TCHANNEL_PARAMETER_LINKS"]);
                }
            }
        }
        
        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public partial class TROTATION_FREQUENCY_LINKSRow : global::System.Data.DataRow
        {
            
            private TROTATION_FREQUENCY_LINKSDataTable tableTROTATION_FREQUENCY_LINKS;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal TROTATION_FREQUENCY_LINKSRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableTROTATION_FREQUENCY_LINKS = ((TROTATION_FREQUENCY_LINKSDataTable)(this.Table));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public System.Guid ROTATION_SETTING_ID {
                get {
                    return ((global::System.Guid)(this[this.tableTROTATION_FREQUENCY_LINKS.ROTATION_SETTING_IDColumn]));
                }
                set {
                    this[this.tableTROTATION_FREQUENCY_LINKS.ROTATION_SETTING_IDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public System.Guid CHANNEL_SETTING_ID {
                get {
                    return ((global::System.Guid)(this[this.tableTROTATION_FREQUENCY_LINKS.CHANNEL_SETTING_IDColumn]));
                }
                set {
                    this[this.tableTROTATION_FREQUENCY_LINKS.CHANNEL_SETTING_IDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public System.Guid ELEMENT_MODEL_IN_MM_SETTING_ID {
                get {
                    return ((global::System.Guid)(this[this.tableTROTATION_FREQUENCY_LINKS.ELEMENT_MODEL_IN_MM_SETTING_IDColumn]));
                }
                set {
                    this[this.tableTROTATION_FREQUENCY_LINKS.ELEMENT_MODEL_IN_MM_SETTING_IDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TCHANNEL_SETTINGSRow TCHANNEL_SETTINGSRow {
                get {
                    return ((TCHANNEL_SETTINGSRow)(this.GetParentRow(this.Table.ParentRelations["FK2_TROTATION_FREQUENCY_LINKS"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["FK2_TROTATION_FREQUENCY_LINKS"]);
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TELEMENT_MODEL_IN_MM_SETTINGSRow TELEMENT_MODEL_IN_MM_SETTINGSRow {
                get {
                    return ((TELEMENT_MODEL_IN_MM_SETTINGSRow)(this.GetParentRow(this.Table.ParentRelations["FK3_TROTATION_FREQUENCY_LINKS"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["FK3_TROTATION_FREQUENCY_LINKS"]);
                }
            }
        }
        
        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public partial class TFORMULA_SETTINGSRow : global::System.Data.DataRow
        {
            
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
        public partial class TPARENT_CHANNEL_PARAMETER_LINKSRow : global::System.Data.DataRow
        {
            
            private TPARENT_CHANNEL_PARAMETER_LINKSDataTable tableTPARENT_CHANNEL_PARAMETER_LINKS;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal TPARENT_CHANNEL_PARAMETER_LINKSRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableTPARENT_CHANNEL_PARAMETER_LINKS = ((TPARENT_CHANNEL_PARAMETER_LINKSDataTable)(this.Table));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public System.Guid CHANNEL_SETTING_ID {
                get {
                    return ((global::System.Guid)(this[this.tableTPARENT_CHANNEL_PARAMETER_LINKS.CHANNEL_SETTING_IDColumn]));
                }
                set {
                    this[this.tableTPARENT_CHANNEL_PARAMETER_LINKS.CHANNEL_SETTING_IDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public System.Guid PARAMETER_SETTING_ID {
                get {
                    return ((global::System.Guid)(this[this.tableTPARENT_CHANNEL_PARAMETER_LINKS.PARAMETER_SETTING_IDColumn]));
                }
                set {
                    this[this.tableTPARENT_CHANNEL_PARAMETER_LINKS.PARAMETER_SETTING_IDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TCHANNEL_SETTINGSRow TCHANNEL_SETTINGSRow {
                get {
                    return ((TCHANNEL_SETTINGSRow)(this.GetParentRow(this.Table.ParentRelations["TCHANNEL_SETTINGS_TPARENT_CHANNEL_PARAMETER_LINKS"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["TCHANNEL_SETTINGS_TPARENT_CHANNEL_PARAMETER_LINKS"]);
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TPARAMETER_SETTINGSRow TPARAMETER_SETTINGSRow {
                get {
                    return ((TPARAMETER_SETTINGSRow)(this.GetParentRow(this.Table.ParentRelations["TPARAMETER_SETTINGS_TPARENT_CHANNEL_PARAMETER_LINKS"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["TPARAMETER_SETTINGS_TPARENT_CHANNEL_PARAMETER_LINKS"]);
                }
            }
        }
        
        /// <summary>
        ///Row event argument class
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class TMACHINE_MODEL_SETTINGSRowChangeEvent : global::System.EventArgs
        {
            
            private TMACHINE_MODEL_SETTINGSRow eventRow;
            
            private global::System.Data.DataRowAction eventAction;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TMACHINE_MODEL_SETTINGSRowChangeEvent(TMACHINE_MODEL_SETTINGSRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TMACHINE_MODEL_SETTINGSRow Row {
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
        public class TONL_DEV_MODEL_MM_SETTING_LINKSRowChangeEvent : global::System.EventArgs
        {
            
            private TONL_DEV_MODEL_MM_SETTING_LINKSRow eventRow;
            
            private global::System.Data.DataRowAction eventAction;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TONL_DEV_MODEL_MM_SETTING_LINKSRowChangeEvent(TONL_DEV_MODEL_MM_SETTING_LINKSRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TONL_DEV_MODEL_MM_SETTING_LINKSRow Row {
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
        public class TONLINE_DEVICE_MODELSRowChangeEvent : global::System.EventArgs
        {
            
            private TONLINE_DEVICE_MODELSRow eventRow;
            
            private global::System.Data.DataRowAction eventAction;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TONLINE_DEVICE_MODELSRowChangeEvent(TONLINE_DEVICE_MODELSRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TONLINE_DEVICE_MODELSRow Row {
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
        public class TONL_DEV_SAU_CH_LINKSRowChangeEvent : global::System.EventArgs
        {
            
            private TONL_DEV_SAU_CH_LINKSRow eventRow;
            
            private global::System.Data.DataRowAction eventAction;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TONL_DEV_SAU_CH_LINKSRowChangeEvent(TONL_DEV_SAU_CH_LINKSRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TONL_DEV_SAU_CH_LINKSRow Row {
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
        public class TONL_DEV_TACHO_CH_LINKSRowChangeEvent : global::System.EventArgs
        {
            
            private TONL_DEV_TACHO_CH_LINKSRow eventRow;
            
            private global::System.Data.DataRowAction eventAction;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TONL_DEV_TACHO_CH_LINKSRowChangeEvent(TONL_DEV_TACHO_CH_LINKSRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TONL_DEV_TACHO_CH_LINKSRow Row {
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
        public partial class TONL_DEV_VIBRO_CH_LINKSRowChangeEvent : global::System.EventArgs
        {
            
            private TONL_DEV_VIBRO_CH_LINKSRow eventRow;
            
            private global::System.Data.DataRowAction eventAction;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TONL_DEV_VIBRO_CH_LINKSRowChangeEvent(TONL_DEV_VIBRO_CH_LINKSRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }
        }
    }
}
