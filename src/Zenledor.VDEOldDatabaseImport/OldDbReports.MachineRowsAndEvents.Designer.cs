#pragma warning disable 1591

namespace Zenledor.VDEOldDatabaseImport {
    
    
    public partial class OldDbReports : global::System.Data.DataSet {
        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        public partial class TMACHINE_RECOMRow : global::System.Data.DataRow {
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int ENUM_ID {
                get {
                    return ((int)(this[this.tableTMACHINE_RECOM.ENUM_IDColumn]));
                }
                set {
                    this[this.tableTMACHINE_RECOM.ENUM_IDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int ENUM_GROUP_ID {
                get {
                    return ((int)(this[this.tableTMACHINE_RECOM.ENUM_GROUP_IDColumn]));
                }
                set {
                    this[this.tableTMACHINE_RECOM.ENUM_GROUP_IDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public double VALIDITY {
                get {
                    try {
                        return ((double)(this[this.tableTMACHINE_RECOM.VALIDITYColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'VALIDITY\' in table \'TMACHINE_RECOM\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableTMACHINE_RECOM.VALIDITYColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string COMMENTS {
                get {
                    try {
                        return ((string)(this[this.tableTMACHINE_RECOM.COMMENTSColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'COMMENTS\' in table \'TMACHINE_RECOM\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableTMACHINE_RECOM.COMMENTSColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int PRIORITY_ENUM_ID {
                get {
                    try {
                        return ((int)(this[this.tableTMACHINE_RECOM.PRIORITY_ENUM_IDColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'PRIORITY_ENUM_ID\' in table \'TMACHINE_RECOM\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableTMACHINE_RECOM.PRIORITY_ENUM_IDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int PRIORITY_ENUM_GROUP_ID {
                get {
                    try {
                        return ((int)(this[this.tableTMACHINE_RECOM.PRIORITY_ENUM_GROUP_IDColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'PRIORITY_ENUM_GROUP_ID\' in table \'TMACHINE_RECOM\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableTMACHINE_RECOM.PRIORITY_ENUM_GROUP_IDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsVALIDITYNull() {
                return this.IsNull(this.tableTMACHINE_RECOM.VALIDITYColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetVALIDITYNull() {
                this[this.tableTMACHINE_RECOM.VALIDITYColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsCOMMENTSNull() {
                return this.IsNull(this.tableTMACHINE_RECOM.COMMENTSColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetCOMMENTSNull() {
                this[this.tableTMACHINE_RECOM.COMMENTSColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsPRIORITY_ENUM_IDNull() {
                return this.IsNull(this.tableTMACHINE_RECOM.PRIORITY_ENUM_IDColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetPRIORITY_ENUM_IDNull() {
                this[this.tableTMACHINE_RECOM.PRIORITY_ENUM_IDColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsPRIORITY_ENUM_GROUP_IDNull() {
                return this.IsNull(this.tableTMACHINE_RECOM.PRIORITY_ENUM_GROUP_IDColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetPRIORITY_ENUM_GROUP_IDNull() {
                this[this.tableTMACHINE_RECOM.PRIORITY_ENUM_GROUP_IDColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TSEGMENT_REPORT_MACHINE_DATARow[] GetTSEGMENT_REPORT_MACHINE_DATARows() {
                if ((this.Table.ChildRelations["TMACHINE_RECOM_TSEGMENT_REPORT_MACHINE_DATA"] == null)) {
                    return new TSEGMENT_REPORT_MACHINE_DATARow[0];
                }
                else {
                    return ((TSEGMENT_REPORT_MACHINE_DATARow[])(base.GetChildRows(this.Table.ChildRelations["TMACHINE_RECOM_TSEGMENT_REPORT_MACHINE_DATA"])));
                }
            }
        }
        
        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public partial class TMACHINE_REGIMERow : global::System.Data.DataRow {
            
            private TMACHINE_REGIMEDataTable tableTMACHINE_REGIME;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal TMACHINE_REGIMERow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableTMACHINE_REGIME = ((TMACHINE_REGIMEDataTable)(this.Table));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int REGIME_ID {
                get {
                    return ((int)(this[this.tableTMACHINE_REGIME.REGIME_IDColumn]));
                }
                set {
                    this[this.tableTMACHINE_REGIME.REGIME_IDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int AGENT_ID {
                get {
                    return ((int)(this[this.tableTMACHINE_REGIME.AGENT_IDColumn]));
                }
                set {
                    this[this.tableTMACHINE_REGIME.AGENT_IDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int MACHINE_ID {
                get {
                    return ((int)(this[this.tableTMACHINE_REGIME.MACHINE_IDColumn]));
                }
                set {
                    this[this.tableTMACHINE_REGIME.MACHINE_IDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public System.DateTime DATETIME_REGIME {
                get {
                    return ((global::System.DateTime)(this[this.tableTMACHINE_REGIME.DATETIME_REGIMEColumn]));
                }
                set {
                    this[this.tableTMACHINE_REGIME.DATETIME_REGIMEColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int ENUM_ID {
                get {
                    return ((int)(this[this.tableTMACHINE_REGIME.ENUM_IDColumn]));
                }
                set {
                    this[this.tableTMACHINE_REGIME.ENUM_IDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int ENUM_GROUP_ID {
                get {
                    return ((int)(this[this.tableTMACHINE_REGIME.ENUM_GROUP_IDColumn]));
                }
                set {
                    this[this.tableTMACHINE_REGIME.ENUM_GROUP_IDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TSEGMENT_REPORT_MACHINE_REGIMERow[] GetTSEGMENT_REPORT_MACHINE_REGIMERows() {
                if ((this.Table.ChildRelations["TMACHINE_REGIME_TSEGMENT_REPORT_MACHINE_REGIME"] == null)) {
                    return new TSEGMENT_REPORT_MACHINE_REGIMERow[0];
                }
                else {
                    return ((TSEGMENT_REPORT_MACHINE_REGIMERow[])(base.GetChildRows(this.Table.ChildRelations["TMACHINE_REGIME_TSEGMENT_REPORT_MACHINE_REGIME"])));
                }
            }
        }
        
        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public partial class TMACHINE_RUNHOURSRow : global::System.Data.DataRow {
            
            private TMACHINE_RUNHOURSDataTable tableTMACHINE_RUNHOURS;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal TMACHINE_RUNHOURSRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableTMACHINE_RUNHOURS = ((TMACHINE_RUNHOURSDataTable)(this.Table));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int RUNHOURS_ID {
                get {
                    return ((int)(this[this.tableTMACHINE_RUNHOURS.RUNHOURS_IDColumn]));
                }
                set {
                    this[this.tableTMACHINE_RUNHOURS.RUNHOURS_IDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int AGENT_ID {
                get {
                    return ((int)(this[this.tableTMACHINE_RUNHOURS.AGENT_IDColumn]));
                }
                set {
                    this[this.tableTMACHINE_RUNHOURS.AGENT_IDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int MACHINE_ID {
                get {
                    return ((int)(this[this.tableTMACHINE_RUNHOURS.MACHINE_IDColumn]));
                }
                set {
                    this[this.tableTMACHINE_RUNHOURS.MACHINE_IDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public System.DateTime DATETIME_RUNHOURS {
                get {
                    return ((global::System.DateTime)(this[this.tableTMACHINE_RUNHOURS.DATETIME_RUNHOURSColumn]));
                }
                set {
                    this[this.tableTMACHINE_RUNHOURS.DATETIME_RUNHOURSColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int RUN_HOURS {
                get {
                    return ((int)(this[this.tableTMACHINE_RUNHOURS.RUN_HOURSColumn]));
                }
                set {
                    this[this.tableTMACHINE_RUNHOURS.RUN_HOURSColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TSEGMENT_REPORT_MACHINE_DATARow[] GetTSEGMENT_REPORT_MACHINE_DATARows() {
                if ((this.Table.ChildRelations["TMACHINE_RUNHOURS_TSEGMENT_REPORT_MACHINE_DATA"] == null)) {
                    return new TSEGMENT_REPORT_MACHINE_DATARow[0];
                }
                else {
                    return ((TSEGMENT_REPORT_MACHINE_DATARow[])(base.GetChildRows(this.Table.ChildRelations["TMACHINE_RUNHOURS_TSEGMENT_REPORT_MACHINE_DATA"])));
                }
            }
        }
        
        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public partial class TMACHINE_STATERow : global::System.Data.DataRow {
            
            private TMACHINE_STATEDataTable tableTMACHINE_STATE;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal TMACHINE_STATERow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableTMACHINE_STATE = ((TMACHINE_STATEDataTable)(this.Table));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int STATE_ID {
                get {
                    return ((int)(this[this.tableTMACHINE_STATE.STATE_IDColumn]));
                }
                set {
                    this[this.tableTMACHINE_STATE.STATE_IDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int AGENT_ID {
                get {
                    return ((int)(this[this.tableTMACHINE_STATE.AGENT_IDColumn]));
                }
                set {
                    this[this.tableTMACHINE_STATE.AGENT_IDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int MACHINE_ID {
                get {
                    return ((int)(this[this.tableTMACHINE_STATE.MACHINE_IDColumn]));
                }
                set {
                    this[this.tableTMACHINE_STATE.MACHINE_IDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public System.DateTime DATETIME_STATE {
                get {
                    return ((global::System.DateTime)(this[this.tableTMACHINE_STATE.DATETIME_STATEColumn]));
                }
                set {
                    this[this.tableTMACHINE_STATE.DATETIME_STATEColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int ENUM_ID {
                get {
                    return ((int)(this[this.tableTMACHINE_STATE.ENUM_IDColumn]));
                }
                set {
                    this[this.tableTMACHINE_STATE.ENUM_IDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int ENUM_GROUP_ID {
                get {
                    return ((int)(this[this.tableTMACHINE_STATE.ENUM_GROUP_IDColumn]));
                }
                set {
                    this[this.tableTMACHINE_STATE.ENUM_GROUP_IDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public double VALIDITY {
                get {
                    try {
                        return ((double)(this[this.tableTMACHINE_STATE.VALIDITYColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'VALIDITY\' in table \'TMACHINE_STATE\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableTMACHINE_STATE.VALIDITYColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string COMMENTS {
                get {
                    try {
                        return ((string)(this[this.tableTMACHINE_STATE.COMMENTSColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'COMMENTS\' in table \'TMACHINE_STATE\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableTMACHINE_STATE.COMMENTSColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public double LIFE_LIMIT {
                get {
                    try {
                        return ((double)(this[this.tableTMACHINE_STATE.LIFE_LIMITColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'LIFE_LIMIT\' in table \'TMACHINE_STATE\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableTMACHINE_STATE.LIFE_LIMITColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int ABS_SPEED_UT_ID {
                get {
                    try {
                        return ((int)(this[this.tableTMACHINE_STATE.ABS_SPEED_UT_IDColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'ABS_SPEED_UT_ID\' in table \'TMACHINE_STATE\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableTMACHINE_STATE.ABS_SPEED_UT_IDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public double ABS_SPEED {
                get {
                    try {
                        return ((double)(this[this.tableTMACHINE_STATE.ABS_SPEEDColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'ABS_SPEED\' in table \'TMACHINE_STATE\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableTMACHINE_STATE.ABS_SPEEDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int REL_SPEED_IT_ID {
                get {
                    try {
                        return ((int)(this[this.tableTMACHINE_STATE.REL_SPEED_IT_IDColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'REL_SPEED_IT_ID\' in table \'TMACHINE_STATE\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableTMACHINE_STATE.REL_SPEED_IT_IDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public double REL_SPEED {
                get {
                    try {
                        return ((double)(this[this.tableTMACHINE_STATE.REL_SPEEDColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'REL_SPEED\' in table \'TMACHINE_STATE\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableTMACHINE_STATE.REL_SPEEDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsVALIDITYNull() {
                return this.IsNull(this.tableTMACHINE_STATE.VALIDITYColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetVALIDITYNull() {
                this[this.tableTMACHINE_STATE.VALIDITYColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsCOMMENTSNull() {
                return this.IsNull(this.tableTMACHINE_STATE.COMMENTSColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetCOMMENTSNull() {
                this[this.tableTMACHINE_STATE.COMMENTSColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsLIFE_LIMITNull() {
                return this.IsNull(this.tableTMACHINE_STATE.LIFE_LIMITColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetLIFE_LIMITNull() {
                this[this.tableTMACHINE_STATE.LIFE_LIMITColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsABS_SPEED_UT_IDNull() {
                return this.IsNull(this.tableTMACHINE_STATE.ABS_SPEED_UT_IDColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetABS_SPEED_UT_IDNull() {
                this[this.tableTMACHINE_STATE.ABS_SPEED_UT_IDColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsABS_SPEEDNull() {
                return this.IsNull(this.tableTMACHINE_STATE.ABS_SPEEDColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetABS_SPEEDNull() {
                this[this.tableTMACHINE_STATE.ABS_SPEEDColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsREL_SPEED_IT_IDNull() {
                return this.IsNull(this.tableTMACHINE_STATE.REL_SPEED_IT_IDColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetREL_SPEED_IT_IDNull() {
                this[this.tableTMACHINE_STATE.REL_SPEED_IT_IDColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsREL_SPEEDNull() {
                return this.IsNull(this.tableTMACHINE_STATE.REL_SPEEDColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetREL_SPEEDNull() {
                this[this.tableTMACHINE_STATE.REL_SPEEDColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TSEGMENT_REPORT_MACHINE_STATERow[] GetTSEGMENT_REPORT_MACHINE_STATERows() {
                if ((this.Table.ChildRelations["TMACHINE_STATE_TSEGMENT_REPORT_MACHINE_STATE"] == null)) {
                    return new TSEGMENT_REPORT_MACHINE_STATERow[0];
                }
                else {
                    return ((TSEGMENT_REPORT_MACHINE_STATERow[])(base.GetChildRows(this.Table.ChildRelations["TMACHINE_STATE_TSEGMENT_REPORT_MACHINE_STATE"])));
                }
            }
        }
        
        /// <summary>
        ///Row event argument class
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public partial class TSEGMENT_REPORT_DATARowChangeEvent : global::System.EventArgs {
            
            private TSEGMENT_REPORT_DATARow eventRow;

            private global::System.Data.DataRowAction eventAction;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TSEGMENT_REPORT_DATARowChangeEvent(TSEGMENT_REPORT_DATARow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TSEGMENT_REPORT_DATARow Row {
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
        public partial class TSEGMENT_REPORT_MACHINE_DATARowChangeEvent : global::System.EventArgs {
            
            private TSEGMENT_REPORT_MACHINE_DATARow eventRow;

            private global::System.Data.DataRowAction eventAction;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TSEGMENT_REPORT_MACHINE_DATARowChangeEvent(TSEGMENT_REPORT_MACHINE_DATARow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TSEGMENT_REPORT_MACHINE_DATARow Row {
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
        public partial class TSEGMENT_REPORT_MACHINE_REGIMERowChangeEvent : global::System.EventArgs {
            
            private TSEGMENT_REPORT_MACHINE_REGIMERow eventRow;

            private global::System.Data.DataRowAction eventAction;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TSEGMENT_REPORT_MACHINE_REGIMERowChangeEvent(TSEGMENT_REPORT_MACHINE_REGIMERow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TSEGMENT_REPORT_MACHINE_REGIMERow Row {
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
        public partial class TSEGMENT_REPORT_MACHINE_STATERowChangeEvent : global::System.EventArgs {
            
            private TSEGMENT_REPORT_MACHINE_STATERow eventRow;

            private global::System.Data.DataRowAction eventAction;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TSEGMENT_REPORT_MACHINE_STATERowChangeEvent(TSEGMENT_REPORT_MACHINE_STATERow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TSEGMENT_REPORT_MACHINE_STATERow Row {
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
        public partial class TMACHINE_RECOMRowChangeEvent : global::System.EventArgs {
            
            private TMACHINE_RECOMRow eventRow;

            private global::System.Data.DataRowAction eventAction;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TMACHINE_RECOMRowChangeEvent(TMACHINE_RECOMRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TMACHINE_RECOMRow Row {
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
        public partial class TMACHINE_REGIMERowChangeEvent : global::System.EventArgs {
            
            private TMACHINE_REGIMERow eventRow;

            private global::System.Data.DataRowAction eventAction;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TMACHINE_REGIMERowChangeEvent(TMACHINE_REGIMERow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TMACHINE_REGIMERow Row {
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
        public partial class TMACHINE_RUNHOURSRowChangeEvent : global::System.EventArgs {
            
            private TMACHINE_RUNHOURSRow eventRow;

            private global::System.Data.DataRowAction eventAction;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TMACHINE_RUNHOURSRowChangeEvent(TMACHINE_RUNHOURSRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TMACHINE_RUNHOURSRow Row {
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
        public partial class TMACHINE_STATERowChangeEvent : global::System.EventArgs {
            
            private TMACHINE_STATERow eventRow;

            private global::System.Data.DataRowAction eventAction;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TMACHINE_STATERowChangeEvent(TMACHINE_STATERow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TMACHINE_STATERow Row {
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
        ///Represents the method that will handle the <see cref="TMACHINE_RECOMRowChanging"/>, <see cref="TMACHINE_RECOMRowChanged"/>, <see cref="TMACHINE_RECOMRowDeleting"/>, or <see cref="TMACHINE_RECOMRowDeleted"/> event.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public delegate void TMACHINE_RECOMRowChangeEventHandler(object sender, TMACHINE_RECOMRowChangeEvent e);
        
        /// <summary>
        ///Represents the method that will handle the <see cref="TMACHINE_REGIMERowChanging"/>, <see cref="TMACHINE_REGIMERowChanged"/>, <see cref="TMACHINE_REGIMERowDeleting"/>, or <see cref="TMACHINE_REGIMERowDeleted"/> event.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public delegate void TMACHINE_REGIMERowChangeEventHandler(object sender, TMACHINE_REGIMERowChangeEvent e);

        /// <summary>
        ///Represents the method that will handle the <see cref="TMACHINE_RUNHOURSRowChanging"/>, <see cref="TMACHINE_RUNHOURSRowChanged"/>, <see cref="TMACHINE_RUNHOURSRowDeleting"/>, or <see cref="TMACHINE_RUNHOURSRowDeleted"/> event.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public delegate void TMACHINE_RUNHOURSRowChangeEventHandler(object sender, TMACHINE_RUNHOURSRowChangeEvent e);
        
        /// <summary>
        ///Represents the method that will handle the <see cref="TMACHINE_STATERowChanging"/>, <see cref="TMACHINE_STATERowChanged"/>, <see cref="TMACHINE_STATERowDeleting"/>, or <see cref="TMACHINE_STATERowDeleted"/> event.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public delegate void TMACHINE_STATERowChangeEventHandler(object sender, TMACHINE_STATERowChangeEvent e);
        
        /// <summary>
        ///Represents the method that will handle the <see cref="TSEGMENT_REPORT_DATARowChanging"/>, <see cref="TSEGMENT_REPORT_DATARowChanged"/>, <see cref="TSEGMENT_REPORT_DATARowDeleting"/>, or <see cref="TSEGMENT_REPORT_DATARowDeleted"/> event.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public delegate void TSEGMENT_REPORT_DATARowChangeEventHandler(object sender, TSEGMENT_REPORT_DATARowChangeEvent e);
        
        /// <summary>
        ///Represents the method that will handle the <see cref="TSEGMENT_REPORT_MACHINE_DATARowChanging"/>, <see cref="TSEGMENT_REPORT_MACHINE_DATARowChanged"/>, <see cref="TSEGMENT_REPORT_MACHINE_DATARowDeleting"/>, or <see cref="TSEGMENT_REPORT_MACHINE_DATARowDeleted"/> event.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public delegate void TSEGMENT_REPORT_MACHINE_DATARowChangeEventHandler(object sender, TSEGMENT_REPORT_MACHINE_DATARowChangeEvent e);
        
        /// <summary>
        ///Represents the method that will handle the <see cref="TSEGMENT_REPORT_MACHINE_REGIMERowChanging"/>, <see cref="TSEGMENT_REPORT_MACHINE_REGIMERowChanged"/>, <see cref="TSEGMENT_REPORT_MACHINE_REGIMERowDeleting"/>, or <see cref="TSEGMENT_REPORT_MACHINE_REGIMERowDeleted"/> event.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public delegate void TSEGMENT_REPORT_MACHINE_REGIMERowChangeEventHandler(object sender, TSEGMENT_REPORT_MACHINE_REGIMERowChangeEvent e);
        
        /// <summary>
        ///Represents the method that will handle the <see cref="TSEGMENT_REPORT_MACHINE_STATERowChanging"/>, <see cref="TSEGMENT_REPORT_MACHINE_STATERowChanged"/>, <see cref="TSEGMENT_REPORT_MACHINE_STATERowDeleting"/>, or <see cref="TSEGMENT_REPORT_MACHINE_STATERowDeleted"/> event.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public delegate void TSEGMENT_REPORT_MACHINE_STATERowChangeEventHandler(object sender, TSEGMENT_REPORT_MACHINE_STATERowChangeEvent e);
    }
}

#pragma warning restore 1591
