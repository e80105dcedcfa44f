#pragma warning disable 1591

namespace Zenledor.VDEOldDatabaseImport {
    
    
    public partial class OldModels : global::System.Data.DataSet {
        
        public partial class TMODEL_VARIABLESRow : global::System.Data.DataRow {
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string COMMENT {
                get {
                    try {
                        return ((string)(this[this.tableTMODEL_VARIABLES.COMMENTColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'COMMENT\' in table \'TMODEL_VARIABLES\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableTMODEL_VARIABLES.COMMENTColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TMODELSRow TMODELSRow {
                get {
                    return ((TMODELSRow)(this.GetParentRow(this.Table.ParentRelations["FK_TMODEL_VARIABLES_MODELS"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["FK_TMODEL_VARIABLES_MODELS"]);
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsDEFAULT_VALUENull() {
                return this.IsNull(this.tableTMODEL_VARIABLES.DEFAULT_VALUEColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetDEFAULT_VALUENull() {
                this[this.tableTMODEL_VARIABLES.DEFAULT_VALUEColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsIS_DEFAULT_VALIDNull() {
                return this.IsNull(this.tableTMODEL_VARIABLES.IS_DEFAULT_VALIDColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetIS_DEFAULT_VALIDNull() {
                this[this.tableTMODEL_VARIABLES.IS_DEFAULT_VALIDColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsCOMMENTNull() {
                return this.IsNull(this.tableTMODEL_VARIABLES.COMMENTColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetCOMMENTNull() {
                this[this.tableTMODEL_VARIABLES.COMMENTColumn] = global::System.Convert.DBNull;
            }
        }
        
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public partial class TPOINT_SETTINGSRow : global::System.Data.DataRow {
            
            private TPOINT_SETTINGSDataTable tableTPOINT_SETTINGS;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal TPOINT_SETTINGSRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableTPOINT_SETTINGS = ((TPOINT_SETTINGSDataTable)(this.Table));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int POINT_SETTING_ID {
                get {
                    return ((int)(this[this.tableTPOINT_SETTINGS.POINT_SETTING_IDColumn]));
                }
                set {
                    this[this.tableTPOINT_SETTINGS.POINT_SETTING_IDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string POINT_SETTING_NAME {
                get {
                    return ((string)(this[this.tableTPOINT_SETTINGS.POINT_SETTING_NAMEColumn]));
                }
                set {
                    this[this.tableTPOINT_SETTINGS.POINT_SETTING_NAMEColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public short DIRECTION_TYPE_ID {
                get {
                    try {
                        return ((short)(this[this.tableTPOINT_SETTINGS.DIRECTION_TYPE_IDColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'DIRECTION_TYPE_ID\' in table \'TPOINT_SETTINGS\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableTPOINT_SETTINGS.DIRECTION_TYPE_IDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public short POINT_GROUP_INDEX {
                get {
                    try {
                        return ((short)(this[this.tableTPOINT_SETTINGS.POINT_GROUP_INDEXColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'POINT_GROUP_INDEX\' in table \'TPOINT_SETTINGS\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableTPOINT_SETTINGS.POINT_GROUP_INDEXColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string POINT_CODE_SUFFIX {
                get {
                    try {
                        return ((string)(this[this.tableTPOINT_SETTINGS.POINT_CODE_SUFFIXColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'POINT_CODE_SUFFIX\' in table \'TPOINT_SETTINGS\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableTPOINT_SETTINGS.POINT_CODE_SUFFIXColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public short IS_CHANGE {
                get {
                    try {
                        return ((short)(this[this.tableTPOINT_SETTINGS.IS_CHANGEColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'IS_CHANGE\' in table \'TPOINT_SETTINGS\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableTPOINT_SETTINGS.IS_CHANGEColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int TRANSDUCER_MODEL_ID {
                get {
                    try {
                        return ((int)(this[this.tableTPOINT_SETTINGS.TRANSDUCER_MODEL_IDColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'TRANSDUCER_MODEL_ID\' in table \'TPOINT_SETTINGS\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableTPOINT_SETTINGS.TRANSDUCER_MODEL_IDColumn] = value;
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
            public bool IsDIRECTION_TYPE_IDNull() {
                return this.IsNull(this.tableTPOINT_SETTINGS.DIRECTION_TYPE_IDColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetDIRECTION_TYPE_IDNull() {
                this[this.tableTPOINT_SETTINGS.DIRECTION_TYPE_IDColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsPOINT_GROUP_INDEXNull() {
                return this.IsNull(this.tableTPOINT_SETTINGS.POINT_GROUP_INDEXColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetPOINT_GROUP_INDEXNull() {
                this[this.tableTPOINT_SETTINGS.POINT_GROUP_INDEXColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsPOINT_CODE_SUFFIXNull() {
                return this.IsNull(this.tableTPOINT_SETTINGS.POINT_CODE_SUFFIXColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetPOINT_CODE_SUFFIXNull() {
                this[this.tableTPOINT_SETTINGS.POINT_CODE_SUFFIXColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsIS_CHANGENull() {
                return this.IsNull(this.tableTPOINT_SETTINGS.IS_CHANGEColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetIS_CHANGENull() {
                this[this.tableTPOINT_SETTINGS.IS_CHANGEColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsTRANSDUCER_MODEL_IDNull() {
                return this.IsNull(this.tableTPOINT_SETTINGS.TRANSDUCER_MODEL_IDColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetTRANSDUCER_MODEL_IDNull() {
                this[this.tableTPOINT_SETTINGS.TRANSDUCER_MODEL_IDColumn] = global::System.Convert.DBNull;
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
            public TPARAM_SETTINGSRow[] GetTPARAM_SETTINGSRows() {
                if ((this.Table.ChildRelations["FK_TPARAM_SETTINGS_POINT"] == null)) {
                    return new TPARAM_SETTINGSRow[0];
                }
                else {
                    return ((TPARAM_SETTINGSRow[])(base.GetChildRows(this.Table.ChildRelations["FK_TPARAM_SETTINGS_POINT"])));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TWAVE_SETTINGSRow[] GetTWAVE_SETTINGSRows() {
                if ((this.Table.ChildRelations["FK_TWAVE_SETTINGS"] == null)) {
                    return new TWAVE_SETTINGSRow[0];
                }
                else {
                    return ((TWAVE_SETTINGSRow[])(base.GetChildRows(this.Table.ChildRelations["FK_TWAVE_SETTINGS"])));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TSPECTRUM_SETTINGSRow[] GetTSPECTRUM_SETTINGSRows() {
                if ((this.Table.ChildRelations["FK_TSPECTRUM_SETTINGS"] == null)) {
                    return new TSPECTRUM_SETTINGSRow[0];
                }
                else {
                    return ((TSPECTRUM_SETTINGSRow[])(base.GetChildRows(this.Table.ChildRelations["FK_TSPECTRUM_SETTINGS"])));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TPOINTSRow[] GetTPOINTSRows() {
                if ((this.Table.ChildRelations["FK_TPOINTS_POINT_SETTINGS"] == null)) {
                    return new TPOINTSRow[0];
                }
                else {
                    return ((TPOINTSRow[])(base.GetChildRows(this.Table.ChildRelations["FK_TPOINTS_POINT_SETTINGS"])));
                }
            }
        }
        
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public partial class TPOINTSRow : global::System.Data.DataRow {
            
            private TPOINTSDataTable tableTPOINTS;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal TPOINTSRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableTPOINTS = ((TPOINTSDataTable)(this.Table));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int POINT_ID {
                get {
                    return ((int)(this[this.tableTPOINTS.POINT_IDColumn]));
                }
                set {
                    this[this.tableTPOINTS.POINT_IDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int MODEL_ID {
                get {
                    try {
                        return ((int)(this[this.tableTPOINTS.MODEL_IDColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'MODEL_ID\' in table \'TPOINTS\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableTPOINTS.MODEL_IDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int POINT_SETTING_ID {
                get {
                    return ((int)(this[this.tableTPOINTS.POINT_SETTING_IDColumn]));
                }
                set {
                    this[this.tableTPOINTS.POINT_SETTING_IDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int SUB_MODEL_ID {
                get {
                    try {
                        return ((int)(this[this.tableTPOINTS.SUB_MODEL_IDColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'SUB_MODEL_ID\' in table \'TPOINTS\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableTPOINTS.SUB_MODEL_IDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int MACHINE_ID {
                get {
                    try {
                        return ((int)(this[this.tableTPOINTS.MACHINE_IDColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'MACHINE_ID\' in table \'TPOINTS\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableTPOINTS.MACHINE_IDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int TRANSDUCER_MODEL_ID {
                get {
                    try {
                        return ((int)(this[this.tableTPOINTS.TRANSDUCER_MODEL_IDColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'TRANSDUCER_MODEL_ID\' in table \'TPOINTS\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableTPOINTS.TRANSDUCER_MODEL_IDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public double TRANSDUCER_SENCE {
                get {
                    try {
                        return ((double)(this[this.tableTPOINTS.TRANSDUCER_SENCEColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'TRANSDUCER_SENCE\' in table \'TPOINTS\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableTPOINTS.TRANSDUCER_SENCEColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public double TRANSDUCER_OFFSET {
                get {
                    try {
                        return ((double)(this[this.tableTPOINTS.TRANSDUCER_OFFSETColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'TRANSDUCER_OFFSET\' in table \'TPOINTS\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableTPOINTS.TRANSDUCER_OFFSETColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string TRANSDUCER_SERIAL_NUMBER {
                get {
                    try {
                        return ((string)(this[this.tableTPOINTS.TRANSDUCER_SERIAL_NUMBERColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'TRANSDUCER_SERIAL_NUMBER\' in table \'TPOINTS\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableTPOINTS.TRANSDUCER_SERIAL_NUMBERColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string POINT_NAME {
                get {
                    return ((string)(this[this.tableTPOINTS.POINT_NAMEColumn]));
                }
                set {
                    this[this.tableTPOINTS.POINT_NAMEColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int POINT_NUMBER {
                get {
                    try {
                        return ((int)(this[this.tableTPOINTS.POINT_NUMBERColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'POINT_NUMBER\' in table \'TPOINTS\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableTPOINTS.POINT_NUMBERColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string COMMENT {
                get {
                    try {
                        return ((string)(this[this.tableTPOINTS.COMMENTColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'COMMENT\' in table \'TPOINTS\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableTPOINTS.COMMENTColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int STATE_GROUP_ID {
                get {
                    try {
                        return ((int)(this[this.tableTPOINTS.STATE_GROUP_IDColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'STATE_GROUP_ID\' in table \'TPOINTS\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableTPOINTS.STATE_GROUP_IDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int STATE_ID {
                get {
                    try {
                        return ((int)(this[this.tableTPOINTS.STATE_IDColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'STATE_ID\' in table \'TPOINTS\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableTPOINTS.STATE_IDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TSUB_MODELSRow TSUB_MODELSRow {
                get {
                    return ((TSUB_MODELSRow)(this.GetParentRow(this.Table.ParentRelations["FK_TPOINTS_SUB_MODELS"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["FK_TPOINTS_SUB_MODELS"]);
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TPOINT_SETTINGSRow TPOINT_SETTINGSRow {
                get {
                    return ((TPOINT_SETTINGSRow)(this.GetParentRow(this.Table.ParentRelations["FK_TPOINTS_POINT_SETTINGS"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["FK_TPOINTS_POINT_SETTINGS"]);
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TMODELSRow TMODELSRow {
                get {
                    return ((TMODELSRow)(this.GetParentRow(this.Table.ParentRelations["FK_TPOINTS_MODELS"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["FK_TPOINTS_MODELS"]);
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsMODEL_IDNull() {
                return this.IsNull(this.tableTPOINTS.MODEL_IDColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetMODEL_IDNull() {
                this[this.tableTPOINTS.MODEL_IDColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsSUB_MODEL_IDNull() {
                return this.IsNull(this.tableTPOINTS.SUB_MODEL_IDColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetSUB_MODEL_IDNull() {
                this[this.tableTPOINTS.SUB_MODEL_IDColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsMACHINE_IDNull() {
                return this.IsNull(this.tableTPOINTS.MACHINE_IDColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetMACHINE_IDNull() {
                this[this.tableTPOINTS.MACHINE_IDColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsTRANSDUCER_MODEL_IDNull() {
                return this.IsNull(this.tableTPOINTS.TRANSDUCER_MODEL_IDColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetTRANSDUCER_MODEL_IDNull() {
                this[this.tableTPOINTS.TRANSDUCER_MODEL_IDColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsTRANSDUCER_SENCENull() {
                return this.IsNull(this.tableTPOINTS.TRANSDUCER_SENCEColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetTRANSDUCER_SENCENull() {
                this[this.tableTPOINTS.TRANSDUCER_SENCEColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsTRANSDUCER_OFFSETNull() {
                return this.IsNull(this.tableTPOINTS.TRANSDUCER_OFFSETColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetTRANSDUCER_OFFSETNull() {
                this[this.tableTPOINTS.TRANSDUCER_OFFSETColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsTRANSDUCER_SERIAL_NUMBERNull() {
                return this.IsNull(this.tableTPOINTS.TRANSDUCER_SERIAL_NUMBERColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetTRANSDUCER_SERIAL_NUMBERNull() {
                this[this.tableTPOINTS.TRANSDUCER_SERIAL_NUMBERColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsPOINT_NUMBERNull() {
                return this.IsNull(this.tableTPOINTS.POINT_NUMBERColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetPOINT_NUMBERNull() {
                this[this.tableTPOINTS.POINT_NUMBERColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsCOMMENTNull() {
                return this.IsNull(this.tableTPOINTS.COMMENTColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetCOMMENTNull() {
                this[this.tableTPOINTS.COMMENTColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsSTATE_GROUP_IDNull() {
                return this.IsNull(this.tableTPOINTS.STATE_GROUP_IDColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetSTATE_GROUP_IDNull() {
                this[this.tableTPOINTS.STATE_GROUP_IDColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsSTATE_IDNull() {
                return this.IsNull(this.tableTPOINTS.STATE_IDColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetSTATE_IDNull() {
                this[this.tableTPOINTS.STATE_IDColumn] = global::System.Convert.DBNull;
            }
        }
        
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public partial class TPARAM_SETTINGSRow : global::System.Data.DataRow {
            
            private TPARAM_SETTINGSDataTable tableTPARAM_SETTINGS;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal TPARAM_SETTINGSRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableTPARAM_SETTINGS = ((TPARAM_SETTINGSDataTable)(this.Table));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int PARAM_SETTING_ID {
                get {
                    return ((int)(this[this.tableTPARAM_SETTINGS.PARAM_SETTING_IDColumn]));
                }
                set {
                    this[this.tableTPARAM_SETTINGS.PARAM_SETTING_IDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int POINT_SETTING_ID {
                get {
                    return ((int)(this[this.tableTPARAM_SETTINGS.POINT_SETTING_IDColumn]));
                }
                set {
                    this[this.tableTPARAM_SETTINGS.POINT_SETTING_IDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string PARAM_SETTING_NAME {
                get {
                    return ((string)(this[this.tableTPARAM_SETTINGS.PARAM_SETTING_NAMEColumn]));
                }
                set {
                    this[this.tableTPARAM_SETTINGS.PARAM_SETTING_NAMEColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public short UNIT_TYPE_ID {
                get {
                    try {
                        return ((short)(this[this.tableTPARAM_SETTINGS.UNIT_TYPE_IDColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'UNIT_TYPE_ID\' in table \'TPARAM_SETTINGS\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableTPARAM_SETTINGS.UNIT_TYPE_IDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string COMMENT {
                get {
                    try {
                        return ((string)(this[this.tableTPARAM_SETTINGS.COMMENTColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'COMMENT\' in table \'TPARAM_SETTINGS\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableTPARAM_SETTINGS.COMMENTColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string BAND_CENTRAL_FREQUENCY {
                get {
                    try {
                        return ((string)(this[this.tableTPARAM_SETTINGS.BAND_CENTRAL_FREQUENCYColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'BAND_CENTRAL_FREQUENCY\' in table \'TPARAM_SETTINGS\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableTPARAM_SETTINGS.BAND_CENTRAL_FREQUENCYColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public short BAND_TYPE_ID {
                get {
                    try {
                        return ((short)(this[this.tableTPARAM_SETTINGS.BAND_TYPE_IDColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'BAND_TYPE_ID\' in table \'TPARAM_SETTINGS\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableTPARAM_SETTINGS.BAND_TYPE_IDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public double BAND_LOW_RANGE {
                get {
                    return ((double)(this[this.tableTPARAM_SETTINGS.BAND_LOW_RANGEColumn]));
                }
                set {
                    this[this.tableTPARAM_SETTINGS.BAND_LOW_RANGEColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public double BAND_HIGH_RANGE {
                get {
                    return ((double)(this[this.tableTPARAM_SETTINGS.BAND_HIGH_RANGEColumn]));
                }
                set {
                    this[this.tableTPARAM_SETTINGS.BAND_HIGH_RANGEColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int SPECTRUM_SETTING_ID {
                get {
                    try {
                        return ((int)(this[this.tableTPARAM_SETTINGS.SPECTRUM_SETTING_IDColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'SPECTRUM_SETTING_ID\' in table \'TPARAM_SETTINGS\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableTPARAM_SETTINGS.SPECTRUM_SETTING_IDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TPOINT_SETTINGSRow TPOINT_SETTINGSRow {
                get {
                    return ((TPOINT_SETTINGSRow)(this.GetParentRow(this.Table.ParentRelations["FK_TPARAM_SETTINGS_POINT"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["FK_TPARAM_SETTINGS_POINT"]);
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TSPECTRUM_SETTINGSRow TSPECTRUM_SETTINGSRow {
                get {
                    return ((TSPECTRUM_SETTINGSRow)(this.GetParentRow(this.Table.ParentRelations["TSPECTRUM_SETTINGS_TPARAM_SETTINGS"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["TSPECTRUM_SETTINGS_TPARAM_SETTINGS"]);
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsUNIT_TYPE_IDNull() {
                return this.IsNull(this.tableTPARAM_SETTINGS.UNIT_TYPE_IDColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetUNIT_TYPE_IDNull() {
                this[this.tableTPARAM_SETTINGS.UNIT_TYPE_IDColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsCOMMENTNull() {
                return this.IsNull(this.tableTPARAM_SETTINGS.COMMENTColumn);
            }
        }
    }
}

#pragma warning restore 1591
