namespace Zenledor.VDEOldDatabaseImport {
    
    
    /// <summary>
    ///Represents a strongly typed in-memory cache of data.
    ///</summary>
    public partial class MachineModel : global::System.Data.DataSet {
        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public partial class TONL_DEV_MODEL_MM_SETTING_LINKSRow : global::System.Data.DataRow 
		{
            
            private TONL_DEV_MODEL_MM_SETTING_LINKSDataTable tableTONL_DEV_MODEL_MM_SETTING_LINKS;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal TONL_DEV_MODEL_MM_SETTING_LINKSRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableTONL_DEV_MODEL_MM_SETTING_LINKS = ((TONL_DEV_MODEL_MM_SETTING_LINKSDataTable)(this.Table));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public System.Guid MACHINE_MODEL_SETTING_ID {
                get {
                    return ((global::System.Guid)(this[this.tableTONL_DEV_MODEL_MM_SETTING_LINKS.MACHINE_MODEL_SETTING_IDColumn]));
                }
                set {
                    this[this.tableTONL_DEV_MODEL_MM_SETTING_LINKS.MACHINE_MODEL_SETTING_IDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public System.Guid ONLINE_DEVICE_MODEL_ID {
                get {
                    return ((global::System.Guid)(this[this.tableTONL_DEV_MODEL_MM_SETTING_LINKS.ONLINE_DEVICE_MODEL_IDColumn]));
                }
                set {
                    this[this.tableTONL_DEV_MODEL_MM_SETTING_LINKS.ONLINE_DEVICE_MODEL_IDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TMACHINE_MODEL_SETTINGSRow TMACHINE_MODEL_SETTINGSRow {
                get {
                    return ((TMACHINE_MODEL_SETTINGSRow)(this.GetParentRow(this.Table.ParentRelations["FK1_TONL_DEV_MODEL_MM_SETTING_LINKS"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["FK1_TONL_DEV_MODEL_MM_SETTING_LINKS"]);
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TONLINE_DEVICE_MODELSRow TONLINE_DEVICE_MODELSRow {
                get {
                    return ((TONLINE_DEVICE_MODELSRow)(this.GetParentRow(this.Table.ParentRelations["FK2_TONL_DEV_MODEL_MM_SETTING_LINKS"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["FK2_TONL_DEV_MODEL_MM_SETTING_LINKS"]);
                }
            }
        }
        
        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public partial class TONLINE_DEVICE_MODELSRow : global::System.Data.DataRow 
		{
            
            private TONLINE_DEVICE_MODELSDataTable tableTONLINE_DEVICE_MODELS;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal TONLINE_DEVICE_MODELSRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableTONLINE_DEVICE_MODELS = ((TONLINE_DEVICE_MODELSDataTable)(this.Table));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public System.Guid ONLINE_DEVICE_MODEL_ID {
                get {
                    return ((global::System.Guid)(this[this.tableTONLINE_DEVICE_MODELS.ONLINE_DEVICE_MODEL_IDColumn]));
                }
                set {
                    this[this.tableTONLINE_DEVICE_MODELS.ONLINE_DEVICE_MODEL_IDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int DEVICE_TYPE_ID {
                get {
                    return ((int)(this[this.tableTONLINE_DEVICE_MODELS.DEVICE_TYPE_IDColumn]));
                }
                set {
                    this[this.tableTONLINE_DEVICE_MODELS.DEVICE_TYPE_IDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string NAME {
                get {
                    return ((string)(this[this.tableTONLINE_DEVICE_MODELS.NAMEColumn]));
                }
                set {
                    this[this.tableTONLINE_DEVICE_MODELS.NAMEColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string VERSION {
                get {
                    return ((string)(this[this.tableTONLINE_DEVICE_MODELS.VERSIONColumn]));
                }
                set {
                    this[this.tableTONLINE_DEVICE_MODELS.VERSIONColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string MANUFACTURER {
                get {
                    return ((string)(this[this.tableTONLINE_DEVICE_MODELS.MANUFACTURERColumn]));
                }
                set {
                    this[this.tableTONLINE_DEVICE_MODELS.MANUFACTURERColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string COMMENT {
                get {
                    try {
                        return ((string)(this[this.tableTONLINE_DEVICE_MODELS.COMMENTColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'COMMENT\' in table \'TONLINE_DEVICE_MODELS\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableTONLINE_DEVICE_MODELS.COMMENTColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int ORDER_NUMBER {
                get {
                    return ((int)(this[this.tableTONLINE_DEVICE_MODELS.ORDER_NUMBERColumn]));
                }
                set {
                    this[this.tableTONLINE_DEVICE_MODELS.ORDER_NUMBERColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsCOMMENTNull() {
                return this.IsNull(this.tableTONLINE_DEVICE_MODELS.COMMENTColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetCOMMENTNull() {
                this[this.tableTONLINE_DEVICE_MODELS.COMMENTColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TONL_DEV_MODEL_MM_SETTING_LINKSRow[] GetTONL_DEV_MODEL_MM_SETTING_LINKSRows() {
                if ((this.Table.ChildRelations["FK2_TONL_DEV_MODEL_MM_SETTING_LINKS"] == null)) {
                    return new TONL_DEV_MODEL_MM_SETTING_LINKSRow[0];
                }
                else {
                    return ((TONL_DEV_MODEL_MM_SETTING_LINKSRow[])(base.GetChildRows(this.Table.ChildRelations["FK2_TONL_DEV_MODEL_MM_SETTING_LINKS"])));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TONL_DEV_SAU_CH_LINKSRow[] GetTONL_DEV_SAU_CH_LINKSRows() {
                if ((this.Table.ChildRelations["FK2_TONL_DEV_SAU_CH_LINKS"] == null)) {
                    return new TONL_DEV_SAU_CH_LINKSRow[0];
                }
                else {
                    return ((TONL_DEV_SAU_CH_LINKSRow[])(base.GetChildRows(this.Table.ChildRelations["FK2_TONL_DEV_SAU_CH_LINKS"])));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TONL_DEV_TACHO_CH_LINKSRow[] GetTONL_DEV_TACHO_CH_LINKSRows() {
                if ((this.Table.ChildRelations["FK2_TONL_DEV_TACHO_CH_LINKS"] == null)) {
                    return new TONL_DEV_TACHO_CH_LINKSRow[0];
                }
                else {
                    return ((TONL_DEV_TACHO_CH_LINKSRow[])(base.GetChildRows(this.Table.ChildRelations["FK2_TONL_DEV_TACHO_CH_LINKS"])));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TONL_DEV_VIBRO_CH_LINKSRow[] GetTONL_DEV_VIBRO_CH_LINKSRows() {
                if ((this.Table.ChildRelations["FK2_TONL_DEV_VIBRO_CH_LINKS"] == null)) {
                    return new TONL_DEV_VIBRO_CH_LINKSRow[0];
                }
                else {
                    return ((TONL_DEV_VIBRO_CH_LINKSRow[])(base.GetChildRows(this.Table.ChildRelations["FK2_TONL_DEV_VIBRO_CH_LINKS"])));
                }
            }
        }
        
        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public partial class TONL_DEV_SAU_CH_LINKSRow : global::System.Data.DataRow 
		{
            
            private TONL_DEV_SAU_CH_LINKSDataTable tableTONL_DEV_SAU_CH_LINKS;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal TONL_DEV_SAU_CH_LINKSRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableTONL_DEV_SAU_CH_LINKS = ((TONL_DEV_SAU_CH_LINKSDataTable)(this.Table));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public System.Guid ONLINE_DEVICE_MODEL_ID {
                get {
                    return ((global::System.Guid)(this[this.tableTONL_DEV_SAU_CH_LINKS.ONLINE_DEVICE_MODEL_IDColumn]));
                }
                set {
                    this[this.tableTONL_DEV_SAU_CH_LINKS.ONLINE_DEVICE_MODEL_IDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public System.Guid CHANNEL_SETTING_ID {
                get {
                    return ((global::System.Guid)(this[this.tableTONL_DEV_SAU_CH_LINKS.CHANNEL_SETTING_IDColumn]));
                }
                set {
                    this[this.tableTONL_DEV_SAU_CH_LINKS.CHANNEL_SETTING_IDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public System.Guid POINT_ID {
                get {
                    return ((global::System.Guid)(this[this.tableTONL_DEV_SAU_CH_LINKS.POINT_IDColumn]));
                }
                set {
                    this[this.tableTONL_DEV_SAU_CH_LINKS.POINT_IDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int CHANNEL_NUMBER {
                get {
                    return ((int)(this[this.tableTONL_DEV_SAU_CH_LINKS.CHANNEL_NUMBERColumn]));
                }
                set {
                    this[this.tableTONL_DEV_SAU_CH_LINKS.CHANNEL_NUMBERColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public float MAX_VALUE {
                get {
                    return ((float)(this[this.tableTONL_DEV_SAU_CH_LINKS.MAX_VALUEColumn]));
                }
                set {
                    this[this.tableTONL_DEV_SAU_CH_LINKS.MAX_VALUEColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public float MIN_VALUE {
                get {
                    return ((float)(this[this.tableTONL_DEV_SAU_CH_LINKS.MIN_VALUEColumn]));
                }
                set {
                    this[this.tableTONL_DEV_SAU_CH_LINKS.MIN_VALUEColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TONLINE_DEVICE_MODELSRow TONLINE_DEVICE_MODELSRow {
                get {
                    return ((TONLINE_DEVICE_MODELSRow)(this.GetParentRow(this.Table.ParentRelations["FK2_TONL_DEV_SAU_CH_LINKS"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["FK2_TONL_DEV_SAU_CH_LINKS"]);
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TCHANNEL_SETTINGSRow TCHANNEL_SETTINGSRow {
                get {
                    return ((TCHANNEL_SETTINGSRow)(this.GetParentRow(this.Table.ParentRelations["FK1_TONL_DEV_SAU_CH_LINKS"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["FK1_TONL_DEV_SAU_CH_LINKS"]);
                }
            }
        }
        
        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public partial class TONL_DEV_TACHO_CH_LINKSRow : global::System.Data.DataRow 
		{
            
            private TONL_DEV_TACHO_CH_LINKSDataTable tableTONL_DEV_TACHO_CH_LINKS;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal TONL_DEV_TACHO_CH_LINKSRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableTONL_DEV_TACHO_CH_LINKS = ((TONL_DEV_TACHO_CH_LINKSDataTable)(this.Table));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public System.Guid ONLINE_DEVICE_MODEL_ID {
                get {
                    return ((global::System.Guid)(this[this.tableTONL_DEV_TACHO_CH_LINKS.ONLINE_DEVICE_MODEL_IDColumn]));
                }
                set {
                    this[this.tableTONL_DEV_TACHO_CH_LINKS.ONLINE_DEVICE_MODEL_IDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public System.Guid CHANNEL_SETTING_ID {
                get {
                    return ((global::System.Guid)(this[this.tableTONL_DEV_TACHO_CH_LINKS.CHANNEL_SETTING_IDColumn]));
                }
                set {
                    this[this.tableTONL_DEV_TACHO_CH_LINKS.CHANNEL_SETTING_IDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public System.Guid POINT_ID {
                get {
                    return ((global::System.Guid)(this[this.tableTONL_DEV_TACHO_CH_LINKS.POINT_IDColumn]));
                }
                set {
                    this[this.tableTONL_DEV_TACHO_CH_LINKS.POINT_IDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int CHANNEL_NUMBER {
                get {
                    return ((int)(this[this.tableTONL_DEV_TACHO_CH_LINKS.CHANNEL_NUMBERColumn]));
                }
                set {
                    this[this.tableTONL_DEV_TACHO_CH_LINKS.CHANNEL_NUMBERColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TONLINE_DEVICE_MODELSRow TONLINE_DEVICE_MODELSRow {
                get {
                    return ((TONLINE_DEVICE_MODELSRow)(this.GetParentRow(this.Table.ParentRelations["FK2_TONL_DEV_TACHO_CH_LINKS"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["FK2_TONL_DEV_TACHO_CH_LINKS"]);
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TCHANNEL_SETTINGSRow TCHANNEL_SETTINGSRow {
                get {
                    return ((TCHANNEL_SETTINGSRow)(this.GetParentRow(this.Table.ParentRelations["FK1_TONL_DEV_TACHO_CH_LINKS"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["FK1_TONL_DEV_TACHO_CH_LINKS"]);
                }
            }
        }
        
        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public partial class TONL_DEV_VIBRO_CH_LINKSRow : global::System.Data.DataRow 
		{
            
            private TONL_DEV_VIBRO_CH_LINKSDataTable tableTONL_DEV_VIBRO_CH_LINKS;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal TONL_DEV_VIBRO_CH_LINKSRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableTONL_DEV_VIBRO_CH_LINKS = ((TONL_DEV_VIBRO_CH_LINKSDataTable)(this.Table));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public System.Guid ONLINE_DEVICE_MODEL_ID {
                get {
                    return ((global::System.Guid)(this[this.tableTONL_DEV_VIBRO_CH_LINKS.ONLINE_DEVICE_MODEL_IDColumn]));
                }
                set {
                    this[this.tableTONL_DEV_VIBRO_CH_LINKS.ONLINE_DEVICE_MODEL_IDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public System.Guid CHANNEL_SETTING_ID {
                get {
                    return ((global::System.Guid)(this[this.tableTONL_DEV_VIBRO_CH_LINKS.CHANNEL_SETTING_IDColumn]));
                }
                set {
                    this[this.tableTONL_DEV_VIBRO_CH_LINKS.CHANNEL_SETTING_IDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public System.Guid POINT_ID {
                get {
                    return ((global::System.Guid)(this[this.tableTONL_DEV_VIBRO_CH_LINKS.POINT_IDColumn]));
                }
                set {
                    this[this.tableTONL_DEV_VIBRO_CH_LINKS.POINT_IDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int CHANNEL_NUMBER {
                get {
                    return ((int)(this[this.tableTONL_DEV_VIBRO_CH_LINKS.CHANNEL_NUMBERColumn]));
                }
                set {
                    this[this.tableTONL_DEV_VIBRO_CH_LINKS.CHANNEL_NUMBERColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TONLINE_DEVICE_MODELSRow TONLINE_DEVICE_MODELSRow {
                get {
                    return ((TONLINE_DEVICE_MODELSRow)(this.GetParentRow(this.Table.ParentRelations["FK2_TONL_DEV_VIBRO_CH_LINKS"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["FK2_TONL_DEV_VIBRO_CH_LINKS"]);
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TCHANNEL_SETTINGSRow TCHANNEL_SETTINGSRow {
                get {
                    return ((TCHANNEL_SETTINGSRow)(this.GetParentRow(this.Table.ParentRelations["FK1_TONL_DEV_VIBRO_CH_LINKS"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["FK1_TONL_DEV_VIBRO_CH_LINKS"]);
                }
            }
        }
        
        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public partial class TFAMILYRow : global::System.Data.DataRow 
		{
            
            private TFAMILYDataTable tableTFAMILY;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal TFAMILYRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableTFAMILY = ((TFAMILYDataTable)(this.Table));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public System.Guid FAMILY_ID {
                get {
                    return ((global::System.Guid)(this[this.tableTFAMILY.FAMILY_IDColumn]));
                }
                set {
                    this[this.tableTFAMILY.FAMILY_IDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public System.Guid MACHINE_MODEL_SETTING_ID {
                get {
                    return ((global::System.Guid)(this[this.tableTFAMILY.MACHINE_MODEL_SETTING_IDColumn]));
                }
                set {
                    this[this.tableTFAMILY.MACHINE_MODEL_SETTING_IDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string NAME {
                get {
                    return ((string)(this[this.tableTFAMILY.NAMEColumn]));
                }
                set {
                    this[this.tableTFAMILY.NAMEColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string COMMENT {
                get {
                    try {
                        return ((string)(this[this.tableTFAMILY.COMMENTColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'COMMENT\' in table \'TFAMILY\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableTFAMILY.COMMENTColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int ORDER_NUMBER {
                get {
                    return ((int)(this[this.tableTFAMILY.ORDER_NUMBERColumn]));
                }
                set {
                    this[this.tableTFAMILY.ORDER_NUMBERColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TMACHINE_MODEL_SETTINGSRow TMACHINE_MODEL_SETTINGSRow {
                get {
                    return ((TMACHINE_MODEL_SETTINGSRow)(this.GetParentRow(this.Table.ParentRelations["FK1_TFAMILY"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["FK1_TFAMILY"]);
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsCOMMENTNull() {
                return this.IsNull(this.tableTFAMILY.COMMENTColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetCOMMENTNull() {
                this[this.tableTFAMILY.COMMENTColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TPARAMETERS_FAMILY_LINKSRow[] GetTPARAMETERS_FAMILY_LINKSRows() {
                if ((this.Table.ChildRelations["FK1_TPARAMETERS_FAMILY_LINKS"] == null)) {
                    return new TPARAMETERS_FAMILY_LINKSRow[0];
                }
                else {
                    return ((TPARAMETERS_FAMILY_LINKSRow[])(base.GetChildRows(this.Table.ChildRelations["FK1_TPARAMETERS_FAMILY_LINKS"])));
                }
            }
        }
        
        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public partial class TPOINT_MM_SETTINGS_LINKSRow : global::System.Data.DataRow 
		{
            
            private TPOINT_MM_SETTINGS_LINKSDataTable tableTPOINT_MM_SETTINGS_LINKS;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal TPOINT_MM_SETTINGS_LINKSRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableTPOINT_MM_SETTINGS_LINKS = ((TPOINT_MM_SETTINGS_LINKSDataTable)(this.Table));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public System.Guid POINT_ID {
                get {
                    return ((global::System.Guid)(this[this.tableTPOINT_MM_SETTINGS_LINKS.POINT_IDColumn]));
                }
                set {
                    this[this.tableTPOINT_MM_SETTINGS_LINKS.POINT_IDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public System.Guid MACHINE_MODEL_SETTING_ID {
                get {
                    return ((global::System.Guid)(this[this.tableTPOINT_MM_SETTINGS_LINKS.MACHINE_MODEL_SETTING_IDColumn]));
                }
                set {
                    this[this.tableTPOINT_MM_SETTINGS_LINKS.MACHINE_MODEL_SETTING_IDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TMACHINE_MODEL_SETTINGSRow TMACHINE_MODEL_SETTINGSRow {
                get {
                    return ((TMACHINE_MODEL_SETTINGSRow)(this.GetParentRow(this.Table.ParentRelations["FK2_TPOINT_MM_SETTINGS_LINKS"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["FK2_TPOINT_MM_SETTINGS_LINKS"]);
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TPOINTRow TPOINTRow {
                get {
                    return ((TPOINTRow)(this.GetParentRow(this.Table.ParentRelations["FK1_TPOINT_MM_SETTINGS_LINKS"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["FK1_TPOINT_MM_SETTINGS_LINKS"]);
                }
            }
        }
        
        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public partial class TPARAMETERS_FAMILY_LINKSRow : global::System.Data.DataRow 
		{
            
            private TPARAMETERS_FAMILY_LINKSDataTable tableTPARAMETERS_FAMILY_LINKS;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal TPARAMETERS_FAMILY_LINKSRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableTPARAMETERS_FAMILY_LINKS = ((TPARAMETERS_FAMILY_LINKSDataTable)(this.Table));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public System.Guid PARAMETER_FAMILY_LINK_ID {
                get {
                    return ((global::System.Guid)(this[this.tableTPARAMETERS_FAMILY_LINKS.PARAMETER_FAMILY_LINK_IDColumn]));
                }
                set {
                    this[this.tableTPARAMETERS_FAMILY_LINKS.PARAMETER_FAMILY_LINK_IDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public System.Guid FAMILY_ID {
                get {
                    return ((global::System.Guid)(this[this.tableTPARAMETERS_FAMILY_LINKS.FAMILY_IDColumn]));
                }
                set {
                    this[this.tableTPARAMETERS_FAMILY_LINKS.FAMILY_IDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public System.Guid POINT_ID {
                get {
                    return ((global::System.Guid)(this[this.tableTPARAMETERS_FAMILY_LINKS.POINT_IDColumn]));
                }
                set {
                    this[this.tableTPARAMETERS_FAMILY_LINKS.POINT_IDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public System.Guid PARAMETER_SETTING_ID {
                get {
                    return ((global::System.Guid)(this[this.tableTPARAMETERS_FAMILY_LINKS.PARAMETER_SETTING_IDColumn]));
                }
                set {
                    this[this.tableTPARAMETERS_FAMILY_LINKS.PARAMETER_SETTING_IDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public System.Guid CHANNEL_SETTING_ID {
                get {
                    return ((global::System.Guid)(this[this.tableTPARAMETERS_FAMILY_LINKS.CHANNEL_SETTING_IDColumn]));
                }
                set {
                    this[this.tableTPARAMETERS_FAMILY_LINKS.CHANNEL_SETTING_IDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int ORDER_NUMBER {
                get {
                    return ((int)(this[this.tableTPARAMETERS_FAMILY_LINKS.ORDER_NUMBERColumn]));
                }
                set {
                    this[this.tableTPARAMETERS_FAMILY_LINKS.ORDER_NUMBERColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TFAMILYRow TFAMILYRow {
                get {
                    return ((TFAMILYRow)(this.GetParentRow(this.Table.ParentRelations["FK1_TPARAMETERS_FAMILY_LINKS"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["FK1_TPARAMETERS_FAMILY_LINKS"]);
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TCHANNEL_SETTINGSRow TCHANNEL_SETTINGSRow {
                get {
                    return ((TCHANNEL_SETTINGSRow)(this.GetParentRow(this.Table.ParentRelations["FK4_TPARAMETERS_FAMILY_LINKS"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["FK4_TPARAMETERS_FAMILY_LINKS"]);
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TPOINTRow TPOINTRow {
                get {
                    return ((TPOINTRow)(this.GetParentRow(this.Table.ParentRelations["FK2_TPARAMETERS_FAMILY_LINKS"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["FK2_TPARAMETERS_FAMILY_LINKS"]);
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TPARAMETER_SETTINGSRow TPARAMETER_SETTINGSRow {
                get {
                    return ((TPARAMETER_SETTINGSRow)(this.GetParentRow(this.Table.ParentRelations["FK3_TPARAMETERS_FAMILY_LINKS"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["FK3_TPARAMETERS_FAMILY_LINKS"]);
                }
            }
        }
        
        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public partial class TPOINTRow : global::System.Data.DataRow 
		{
            
            private TPOINTDataTable tableTPOINT;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal TPOINTRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableTPOINT = ((TPOINTDataTable)(this.Table));
            }
        }
    }
}

#pragma warning restore 1591
