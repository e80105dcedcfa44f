namespace Zenledor.VDEOldDatabaseImport {
    
    
    /// <summary>
    ///Represents a strongly typed in-memory cache of data.
    ///</summary>
    public partial class OldDbData : global::System.Data.DataSet {
        public partial class TMACHINE_EVENTSRow : global::System.Data.DataRow {

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public short ENUM_ID {
                get {
                    return ((short)(this[this.tableTMACHINE_EVENTS.ENUM_IDColumn]));
                }
                set {
                    this[this.tableTMACHINE_EVENTS.ENUM_IDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int AGENT_ID {
                get {
                    try {
                        return ((int)(this[this.tableTMACHINE_EVENTS.AGENT_IDColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'AGENT_ID\' in table \'TMACHINE_EVENTS\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableTMACHINE_EVENTS.AGENT_IDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public System.DateTime EVENT_TIME {
                get {
                    return ((global::System.DateTime)(this[this.tableTMACHINE_EVENTS.EVENT_TIMEColumn]));
                }
                set {
                    this[this.tableTMACHINE_EVENTS.EVENT_TIMEColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string COMMENT {
                get {
                    try {
                        return ((string)(this[this.tableTMACHINE_EVENTS.COMMENTColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'COMMENT\' in table \'TMACHINE_EVENTS\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableTMACHINE_EVENTS.COMMENTColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int PREV_EVENT_ID {
                get {
                    try {
                        return ((int)(this[this.tableTMACHINE_EVENTS.PREV_EVENT_IDColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'PREV_EVENT_ID\' in table \'TMACHINE_EVENTS\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableTMACHINE_EVENTS.PREV_EVENT_IDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsAGENT_IDNull() {
                return this.IsNull(this.tableTMACHINE_EVENTS.AGENT_IDColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetAGENT_IDNull() {
                this[this.tableTMACHINE_EVENTS.AGENT_IDColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsCOMMENTNull() {
                return this.IsNull(this.tableTMACHINE_EVENTS.COMMENTColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetCOMMENTNull() {
                this[this.tableTMACHINE_EVENTS.COMMENTColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsPREV_EVENT_IDNull() {
                return this.IsNull(this.tableTMACHINE_EVENTS.PREV_EVENT_IDColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetPREV_EVENT_IDNull() {
                this[this.tableTMACHINE_EVENTS.PREV_EVENT_IDColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TMACHINE_EVENT_LINKSRow[] GetTMACHINE_EVENT_LINKSRowsByFK_TMACHINE_EVENT_LINKS_C() {
                if ((this.Table.ChildRelations["FK_TMACHINE_EVENT_LINKS_C"] == null)) {
                    return new TMACHINE_EVENT_LINKSRow[0];
                }
                else {
                    return ((TMACHINE_EVENT_LINKSRow[])(base.GetChildRows(this.Table.ChildRelations["FK_TMACHINE_EVENT_LINKS_C"])));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TMACHINE_EVENT_LINKSRow[] GetTMACHINE_EVENT_LINKSRowsByFK_TMACHINE_EVENT_LINKS_S() {
                if ((this.Table.ChildRelations["FK_TMACHINE_EVENT_LINKS_S"] == null)) {
                    return new TMACHINE_EVENT_LINKSRow[0];
                }
                else {
                    return ((TMACHINE_EVENT_LINKSRow[])(base.GetChildRows(this.Table.ChildRelations["FK_TMACHINE_EVENT_LINKS_S"])));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TMACHINE_EV_PARAM_REG_LINKSRow[] GetTMACHINE_EV_PARAM_REG_LINKSRows() {
                if ((this.Table.ChildRelations["FK_TMACH_EV_PARAM_REG_LINKS_ME"] == null)) {
                    return new TMACHINE_EV_PARAM_REG_LINKSRow[0];
                }
                else {
                    return ((TMACHINE_EV_PARAM_REG_LINKSRow[])(base.GetChildRows(this.Table.ChildRelations["FK_TMACH_EV_PARAM_REG_LINKS_ME"])));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TMACHINE_POINT_EVENT_LINKSRow[] GetTMACHINE_POINT_EVENT_LINKSRows() {
                if ((this.Table.ChildRelations["FK_TMACHINE_POINT_EVENT_LINKS_M"] == null)) {
                    return new TMACHINE_POINT_EVENT_LINKSRow[0];
                }
                else {
                    return ((TMACHINE_POINT_EVENT_LINKSRow[])(base.GetChildRows(this.Table.ChildRelations["FK_TMACHINE_POINT_EVENT_LINKS_M"])));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TSUB_MACHINE_EVENTSRow[] GetTSUB_MACHINE_EVENTSRows() {
                if ((this.Table.ChildRelations["FK_TSUB_MACHINE_EVENTS_ME"] == null)) {
                    return new TSUB_MACHINE_EVENTSRow[0];
                }
                else {
                    return ((TSUB_MACHINE_EVENTSRow[])(base.GetChildRows(this.Table.ChildRelations["FK_TSUB_MACHINE_EVENTS_ME"])));
                }
            }
        }
        
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class TMACHINE_EVENT_LINKSRow : global::System.Data.DataRow {
            
            private TMACHINE_EVENT_LINKSDataTable tableTMACHINE_EVENT_LINKS;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal TMACHINE_EVENT_LINKSRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableTMACHINE_EVENT_LINKS = ((TMACHINE_EVENT_LINKSDataTable)(this.Table));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int CAUSE_MACHINE_EVENT_ID {
                get {
                    return ((int)(this[this.tableTMACHINE_EVENT_LINKS.CAUSE_MACHINE_EVENT_IDColumn]));
                }
                set {
                    this[this.tableTMACHINE_EVENT_LINKS.CAUSE_MACHINE_EVENT_IDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int CONSEQ_MACHINE_EVENT_ID {
                get {
                    return ((int)(this[this.tableTMACHINE_EVENT_LINKS.CONSEQ_MACHINE_EVENT_IDColumn]));
                }
                set {
                    this[this.tableTMACHINE_EVENT_LINKS.CONSEQ_MACHINE_EVENT_IDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public short LINK_TYPE_ID {
                get {
                    return ((short)(this[this.tableTMACHINE_EVENT_LINKS.LINK_TYPE_IDColumn]));
                }
                set {
                    this[this.tableTMACHINE_EVENT_LINKS.LINK_TYPE_IDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string COMMENT {
                get {
                    try {
                        return ((string)(this[this.tableTMACHINE_EVENT_LINKS.COMMENTColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'COMMENT\' in table \'TMACHINE_EVENT_LINKS\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableTMACHINE_EVENT_LINKS.COMMENTColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TMACHINE_EVENTSRow TMACHINE_EVENTSRowByFK_TMACHINE_EVENT_LINKS_C {
                get {
                    return ((TMACHINE_EVENTSRow)(this.GetParentRow(this.Table.ParentRelations["FK_TMACHINE_EVENT_LINKS_C"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["FK_TMACHINE_EVENT_LINKS_C"]);
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TMACHINE_EVENTSRow TMACHINE_EVENTSRowByFK_TMACHINE_EVENT_LINKS_S {
                get {
                    return ((TMACHINE_EVENTSRow)(this.GetParentRow(this.Table.ParentRelations["FK_TMACHINE_EVENT_LINKS_S"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["FK_TMACHINE_EVENT_LINKS_S"]);
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsCOMMENTNull() {
                return this.IsNull(this.tableTMACHINE_EVENT_LINKS.COMMENTColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetCOMMENTNull() {
                this[this.tableTMACHINE_EVENT_LINKS.COMMENTColumn] = global::System.Convert.DBNull;
            }
        }
        
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class TMACHINE_EV_PARAM_REG_LINKSRow : global::System.Data.DataRow {
            
            private TMACHINE_EV_PARAM_REG_LINKSDataTable tableTMACHINE_EV_PARAM_REG_LINKS;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal TMACHINE_EV_PARAM_REG_LINKSRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableTMACHINE_EV_PARAM_REG_LINKS = ((TMACHINE_EV_PARAM_REG_LINKSDataTable)(this.Table));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int MACHINE_EVENT_ID {
                get {
                    return ((int)(this[this.tableTMACHINE_EV_PARAM_REG_LINKS.MACHINE_EVENT_IDColumn]));
                }
                set {
                    this[this.tableTMACHINE_EV_PARAM_REG_LINKS.MACHINE_EVENT_IDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int PARAM_REGION_ID {
                get {
                    return ((int)(this[this.tableTMACHINE_EV_PARAM_REG_LINKS.PARAM_REGION_IDColumn]));
                }
                set {
                    this[this.tableTMACHINE_EV_PARAM_REG_LINKS.PARAM_REGION_IDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public short LINK_TYPE_ID {
                get {
                    return ((short)(this[this.tableTMACHINE_EV_PARAM_REG_LINKS.LINK_TYPE_IDColumn]));
                }
                set {
                    this[this.tableTMACHINE_EV_PARAM_REG_LINKS.LINK_TYPE_IDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string COMMENT {
                get {
                    try {
                        return ((string)(this[this.tableTMACHINE_EV_PARAM_REG_LINKS.COMMENTColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'COMMENT\' in table \'TMACHINE_EV_PARAM_REG_LINKS\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableTMACHINE_EV_PARAM_REG_LINKS.COMMENTColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TMACHINE_EVENTSRow TMACHINE_EVENTSRow {
                get {
                    return ((TMACHINE_EVENTSRow)(this.GetParentRow(this.Table.ParentRelations["FK_TMACH_EV_PARAM_REG_LINKS_ME"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["FK_TMACH_EV_PARAM_REG_LINKS_ME"]);
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsCOMMENTNull() {
                return this.IsNull(this.tableTMACHINE_EV_PARAM_REG_LINKS.COMMENTColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetCOMMENTNull() {
                this[this.tableTMACHINE_EV_PARAM_REG_LINKS.COMMENTColumn] = global::System.Convert.DBNull;
            }
        }
        
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class TMACHINE_POINT_EVENT_LINKSRow : global::System.Data.DataRow {
            
            private TMACHINE_POINT_EVENT_LINKSDataTable tableTMACHINE_POINT_EVENT_LINKS;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal TMACHINE_POINT_EVENT_LINKSRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableTMACHINE_POINT_EVENT_LINKS = ((TMACHINE_POINT_EVENT_LINKSDataTable)(this.Table));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int MACHINE_EVENT_ID {
                get {
                    return ((int)(this[this.tableTMACHINE_POINT_EVENT_LINKS.MACHINE_EVENT_IDColumn]));
                }
                set {
                    this[this.tableTMACHINE_POINT_EVENT_LINKS.MACHINE_EVENT_IDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int POINT_EVENT_ID {
                get {
                    return ((int)(this[this.tableTMACHINE_POINT_EVENT_LINKS.POINT_EVENT_IDColumn]));
                }
                set {
                    this[this.tableTMACHINE_POINT_EVENT_LINKS.POINT_EVENT_IDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public short LINK_TYPE_ID {
                get {
                    return ((short)(this[this.tableTMACHINE_POINT_EVENT_LINKS.LINK_TYPE_IDColumn]));
                }
                set {
                    this[this.tableTMACHINE_POINT_EVENT_LINKS.LINK_TYPE_IDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string COMMENT {
                get {
                    try {
                        return ((string)(this[this.tableTMACHINE_POINT_EVENT_LINKS.COMMENTColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'COMMENT\' in table \'TMACHINE_POINT_EVENT_LINKS\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableTMACHINE_POINT_EVENT_LINKS.COMMENTColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TMACHINE_EVENTSRow TMACHINE_EVENTSRow {
                get {
                    return ((TMACHINE_EVENTSRow)(this.GetParentRow(this.Table.ParentRelations["FK_TMACHINE_POINT_EVENT_LINKS_M"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["FK_TMACHINE_POINT_EVENT_LINKS_M"]);
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TPOINT_EVENTSRow TPOINT_EVENTSRow {
                get {
                    return ((TPOINT_EVENTSRow)(this.GetParentRow(this.Table.ParentRelations["FK_TMACHINE_POINT_EVENT_LINKS_P"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["FK_TMACHINE_POINT_EVENT_LINKS_P"]);
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsCOMMENTNull() {
                return this.IsNull(this.tableTMACHINE_POINT_EVENT_LINKS.COMMENTColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetCOMMENTNull() {
                this[this.tableTMACHINE_POINT_EVENT_LINKS.COMMENTColumn] = global::System.Convert.DBNull;
            }
        }
        
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class TPARAM_REGION_VALUESRow : global::System.Data.DataRow {
            
            private TPARAM_REGION_VALUESDataTable tableTPARAM_REGION_VALUES;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal TPARAM_REGION_VALUESRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableTPARAM_REGION_VALUES = ((TPARAM_REGION_VALUESDataTable)(this.Table));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int PARAM_REGION_VALUE_ID {
                get {
                    return ((int)(this[this.tableTPARAM_REGION_VALUES.PARAM_REGION_VALUE_IDColumn]));
                }
                set {
                    this[this.tableTPARAM_REGION_VALUES.PARAM_REGION_VALUE_IDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int PARAM_REGION_ID {
                get {
                    return ((int)(this[this.tableTPARAM_REGION_VALUES.PARAM_REGION_IDColumn]));
                }
                set {
                    this[this.tableTPARAM_REGION_VALUES.PARAM_REGION_IDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int POINT_EVENT_ID {
                get {
                    return ((int)(this[this.tableTPARAM_REGION_VALUES.POINT_EVENT_IDColumn]));
                }
                set {
                    this[this.tableTPARAM_REGION_VALUES.POINT_EVENT_IDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public short ALARM_ENUM_ID {
                get {
                    try {
                        return ((short)(this[this.tableTPARAM_REGION_VALUES.ALARM_ENUM_IDColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'ALARM_ENUM_ID\' in table \'TPARAM_REGION_VALUES\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableTPARAM_REGION_VALUES.ALARM_ENUM_IDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string COMMENT {
                get {
                    try {
                        return ((string)(this[this.tableTPARAM_REGION_VALUES.COMMENTColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'COMMENT\' in table \'TPARAM_REGION_VALUES\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableTPARAM_REGION_VALUES.COMMENTColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TPOINT_EVENTSRow TPOINT_EVENTSRow {
                get {
                    return ((TPOINT_EVENTSRow)(this.GetParentRow(this.Table.ParentRelations["FK_TPARAM_REG_POINT_EVENTS"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["FK_TPARAM_REG_POINT_EVENTS"]);
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsALARM_ENUM_IDNull() {
                return this.IsNull(this.tableTPARAM_REGION_VALUES.ALARM_ENUM_IDColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetALARM_ENUM_IDNull() {
                this[this.tableTPARAM_REGION_VALUES.ALARM_ENUM_IDColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsCOMMENTNull() {
                return this.IsNull(this.tableTPARAM_REGION_VALUES.COMMENTColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetCOMMENTNull() {
                this[this.tableTPARAM_REGION_VALUES.COMMENTColumn] = global::System.Convert.DBNull;
            }
        }
        
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class TPARAM_VALUESRow : global::System.Data.DataRow {
            
            private TPARAM_VALUESDataTable tableTPARAM_VALUES;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal TPARAM_VALUESRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableTPARAM_VALUES = ((TPARAM_VALUESDataTable)(this.Table));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int PARAM_VALUE_ID {
                get {
                    return ((int)(this[this.tableTPARAM_VALUES.PARAM_VALUE_IDColumn]));
                }
                set {
                    this[this.tableTPARAM_VALUES.PARAM_VALUE_IDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int PARAM_SETTING_ID {
                get {
                    return ((int)(this[this.tableTPARAM_VALUES.PARAM_SETTING_IDColumn]));
                }
                set {
                    this[this.tableTPARAM_VALUES.PARAM_SETTING_IDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int POINT_EVENT_ID {
                get {
                    return ((int)(this[this.tableTPARAM_VALUES.POINT_EVENT_IDColumn]));
                }
                set {
                    this[this.tableTPARAM_VALUES.POINT_EVENT_IDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public short PARAM_GROUP_INDEX {
                get {
                    try {
                        return ((short)(this[this.tableTPARAM_VALUES.PARAM_GROUP_INDEXColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'PARAM_GROUP_INDEX\' in table \'TPARAM_VALUES\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableTPARAM_VALUES.PARAM_GROUP_INDEXColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public double PARAM_VALUE {
                get {
                    return ((double)(this[this.tableTPARAM_VALUES.PARAM_VALUEColumn]));
                }
                set {
                    this[this.tableTPARAM_VALUES.PARAM_VALUEColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string COMMENT {
                get {
                    try {
                        return ((string)(this[this.tableTPARAM_VALUES.COMMENTColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'COMMENT\' in table \'TPARAM_VALUES\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableTPARAM_VALUES.COMMENTColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TPOINT_EVENTSRow TPOINT_EVENTSRow {
                get {
                    return ((TPOINT_EVENTSRow)(this.GetParentRow(this.Table.ParentRelations["FK_TPARAM_VALUES_POINT_EVENTS"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["FK_TPARAM_VALUES_POINT_EVENTS"]);
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsPARAM_GROUP_INDEXNull() {
                return this.IsNull(this.tableTPARAM_VALUES.PARAM_GROUP_INDEXColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetPARAM_GROUP_INDEXNull() {
                this[this.tableTPARAM_VALUES.PARAM_GROUP_INDEXColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsCOMMENTNull() {
                return this.IsNull(this.tableTPARAM_VALUES.COMMENTColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetCOMMENTNull() {
                this[this.tableTPARAM_VALUES.COMMENTColumn] = global::System.Convert.DBNull;
            }
        }
        
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public partial class TPOINT_EVENTSRow : global::System.Data.DataRow {
            
            private TPOINT_EVENTSDataTable tableTPOINT_EVENTS;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal TPOINT_EVENTSRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableTPOINT_EVENTS = ((TPOINT_EVENTSDataTable)(this.Table));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int POINT_EVENT_ID {
                get {
                    return ((int)(this[this.tableTPOINT_EVENTS.POINT_EVENT_IDColumn]));
                }
                set {
                    this[this.tableTPOINT_EVENTS.POINT_EVENT_IDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int POINT_SETTING_ID {
                get {
                    try {
                        return ((int)(this[this.tableTPOINT_EVENTS.POINT_SETTING_IDColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'POINT_SETTING_ID\' in table \'TPOINT_EVENTS\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableTPOINT_EVENTS.POINT_SETTING_IDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int MACHINE_ID {
                get {
                    return ((int)(this[this.tableTPOINT_EVENTS.MACHINE_IDColumn]));
                }
                set {
                    this[this.tableTPOINT_EVENTS.MACHINE_IDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int SUB_MACHINE_ID {
                get {
                    try {
                        return ((int)(this[this.tableTPOINT_EVENTS.SUB_MACHINE_IDColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'SUB_MACHINE_ID\' in table \'TPOINT_EVENTS\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableTPOINT_EVENTS.SUB_MACHINE_IDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public System.DateTime POINT_EVENT_TIME {
                get {
                    return ((global::System.DateTime)(this[this.tableTPOINT_EVENTS.POINT_EVENT_TIMEColumn]));
                }
                set {
                    this[this.tableTPOINT_EVENTS.POINT_EVENT_TIMEColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public short POINT_EVENT_GROUP_INDEX {
                get {
                    try {
                        return ((short)(this[this.tableTPOINT_EVENTS.POINT_EVENT_GROUP_INDEXColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'POINT_EVENT_GROUP_INDEX\' in table \'TPOINT_EVENTS\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableTPOINT_EVENTS.POINT_EVENT_GROUP_INDEXColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public short POINT_EVENT_SYNCHRO_INDEX {
                get {
                    try {
                        return ((short)(this[this.tableTPOINT_EVENTS.POINT_EVENT_SYNCHRO_INDEXColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'POINT_EVENT_SYNCHRO_INDEX\' in table \'TPOINT_EVENTS\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableTPOINT_EVENTS.POINT_EVENT_SYNCHRO_INDEXColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string COMMENT {
                get {
                    try {
                        return ((string)(this[this.tableTPOINT_EVENTS.COMMENTColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'COMMENT\' in table \'TPOINT_EVENTS\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableTPOINT_EVENTS.COMMENTColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsPOINT_SETTING_IDNull() {
                return this.IsNull(this.tableTPOINT_EVENTS.POINT_SETTING_IDColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetPOINT_SETTING_IDNull() {
                this[this.tableTPOINT_EVENTS.POINT_SETTING_IDColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsSUB_MACHINE_IDNull() {
                return this.IsNull(this.tableTPOINT_EVENTS.SUB_MACHINE_IDColumn);
            }
        }
    }
}
