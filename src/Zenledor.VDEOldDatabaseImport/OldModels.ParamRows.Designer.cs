namespace Zenledor.VDEOldDatabaseImport {
    
    
    public partial class OldModels : global::System.Data.DataSet {
        
        public partial class TPARAM_SETTINGSRow : global::System.Data.DataRow {

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetCOMMENTNull() {
                this[this.tableTPARAM_SETTINGS.COMMENTColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsBAND_CENTRAL_FREQUENCYNull() {
                return this.IsNull(this.tableTPARAM_SETTINGS.BAND_CENTRAL_FREQUENCYColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetBAND_CENTRAL_FREQUENCYNull() {
                this[this.tableTPARAM_SETTINGS.BAND_CENTRAL_FREQUENCYColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsBAND_TYPE_IDNull() {
                return this.IsNull(this.tableTPARAM_SETTINGS.BAND_TYPE_IDColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetBAND_TYPE_IDNull() {
                this[this.tableTPARAM_SETTINGS.BAND_TYPE_IDColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsSPECTRUM_SETTING_IDNull() {
                return this.IsNull(this.tableTPARAM_SETTINGS.SPECTRUM_SETTING_IDColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetSPECTRUM_SETTING_IDNull() {
                this[this.tableTPARAM_SETTINGS.SPECTRUM_SETTING_IDColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TPARAM_REGIONSRow[] GetTPARAM_REGIONSRows() {
                if ((this.Table.ChildRelations["FK_TPARAM_REGIONS_SETTINGS"] == null)) {
                    return new TPARAM_REGIONSRow[0];
                }
                else {
                    return ((TPARAM_REGIONSRow[])(base.GetChildRows(this.Table.ChildRelations["FK_TPARAM_REGIONS_SETTINGS"])));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TCALCULATED_PARAM_SETTINGSRow[] GetTCALCULATED_PARAM_SETTINGSRows() {
                if ((this.Table.ChildRelations["FK_TCALCULATED_PARAM_SETTINGS_TPARAM_SETTINGS"] == null)) {
                    return new TCALCULATED_PARAM_SETTINGSRow[0];
                }
                else {
                    return ((TCALCULATED_PARAM_SETTINGSRow[])(base.GetChildRows(this.Table.ChildRelations["FK_TCALCULATED_PARAM_SETTINGS_TPARAM_SETTINGS"])));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TCALCULATED_PARAM_PARAM_LINKSRow[] GetTCALCULATED_PARAM_PARAM_LINKSRows() {
                if ((this.Table.ChildRelations["FK_TCALCULATED_PARAM_PARAM_LINKS_PARAM_SETTINGS"] == null)) {
                    return new TCALCULATED_PARAM_PARAM_LINKSRow[0];
                }
                else {
                    return ((TCALCULATED_PARAM_PARAM_LINKSRow[])(base.GetChildRows(this.Table.ChildRelations["FK_TCALCULATED_PARAM_PARAM_LINKS_PARAM_SETTINGS"])));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TCALCULATED_PARAM_SPECTRUM_LINKSRow[] GetTCALCULATED_PARAM_SPECTRUM_LINKSRows() {
                if ((this.Table.ChildRelations["FK_TCALCULATED_PARAM_SPECTRUM_LINKS_PARAM_SETTINGS"] == null)) {
                    return new TCALCULATED_PARAM_SPECTRUM_LINKSRow[0];
                }
                else {
                    return ((TCALCULATED_PARAM_SPECTRUM_LINKSRow[])(base.GetChildRows(this.Table.ChildRelations["FK_TCALCULATED_PARAM_SPECTRUM_LINKS_PARAM_SETTINGS"])));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TCALCULATED_PARAM_WAVE_LINKSRow[] GetTCALCULATED_PARAM_WAVE_LINKSRows() {
                if ((this.Table.ChildRelations["FK_TCALCULATED_PARAM_WAVE_LINKS_PARAM_SETTINGS"] == null)) {
                    return new TCALCULATED_PARAM_WAVE_LINKSRow[0];
                }
                else {
                    return ((TCALCULATED_PARAM_WAVE_LINKSRow[])(base.GetChildRows(this.Table.ChildRelations["FK_TCALCULATED_PARAM_WAVE_LINKS_PARAM_SETTINGS"])));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TPHASE_SETTINGS_EXRow[] GetTPHASE_SETTINGS_EXRowsByFK2_TPHASE_SETTINGS_EX_BAND_LINK() {
                if ((this.Table.ChildRelations["FK2_TPHASE_SETTINGS_EX_BAND_LINK"] == null)) {
                    return new TPHASE_SETTINGS_EXRow[0];
                }
                else {
                    return ((TPHASE_SETTINGS_EXRow[])(base.GetChildRows(this.Table.ChildRelations["FK2_TPHASE_SETTINGS_EX_BAND_LINK"])));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TPHASE_SETTINGS_EXRow[] GetTPHASE_SETTINGS_EXRowsByFK_TPHASE_SETTINGS_EX_PHASE_LINK() {
                if ((this.Table.ChildRelations["FK_TPHASE_SETTINGS_EX_PHASE_LINK"] == null)) {
                    return new TPHASE_SETTINGS_EXRow[0];
                }
                else {
                    return ((TPHASE_SETTINGS_EXRow[])(base.GetChildRows(this.Table.ChildRelations["FK_TPHASE_SETTINGS_EX_PHASE_LINK"])));
                }
            }
        }
        
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class TPARAM_REGIONSRow : global::System.Data.DataRow {
            
            private TPARAM_REGIONSDataTable tableTPARAM_REGIONS;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal TPARAM_REGIONSRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableTPARAM_REGIONS = ((TPARAM_REGIONSDataTable)(this.Table));
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int PARAM_REGION_ID {
                get {
                    return ((int)(this[this.tableTPARAM_REGIONS.PARAM_REGION_IDColumn]));
                }
                set {
                    this[this.tableTPARAM_REGIONS.PARAM_REGION_IDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int PARAM_SETTING_ID {
                get {
                    return ((int)(this[this.tableTPARAM_REGIONS.PARAM_SETTING_IDColumn]));
                }
                set {
                    this[this.tableTPARAM_REGIONS.PARAM_SETTING_IDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public short PARAM_REGION_TYPE_ID {
                get {
                    try {
                        return ((short)(this[this.tableTPARAM_REGIONS.PARAM_REGION_TYPE_IDColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'PARAM_REGION_TYPE_ID\' in table \'TPARAM_REGIONS\' is DBNull" +
                                ".", e);
                    }
                }
                set {
                    this[this.tableTPARAM_REGIONS.PARAM_REGION_TYPE_IDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string PARAM_REGION_NAME {
                get {
                    return ((string)(this[this.tableTPARAM_REGIONS.PARAM_REGION_NAMEColumn]));
                }
                set {
                    this[this.tableTPARAM_REGIONS.PARAM_REGION_NAMEColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public short IS_ACTIVE {
                get {
                    try {
                        return ((short)(this[this.tableTPARAM_REGIONS.IS_ACTIVEColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'IS_ACTIVE\' in table \'TPARAM_REGIONS\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableTPARAM_REGIONS.IS_ACTIVEColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public double HIGH_ALARM_LEVEL {
                get {
                    try {
                        return ((double)(this[this.tableTPARAM_REGIONS.HIGH_ALARM_LEVELColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'HIGH_ALARM_LEVEL\' in table \'TPARAM_REGIONS\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableTPARAM_REGIONS.HIGH_ALARM_LEVELColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public double HIGH_WARNING_LEVEL {
                get {
                    try {
                        return ((double)(this[this.tableTPARAM_REGIONS.HIGH_WARNING_LEVELColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'HIGH_WARNING_LEVEL\' in table \'TPARAM_REGIONS\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableTPARAM_REGIONS.HIGH_WARNING_LEVELColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public double LOW_WARNING_LEVEL {
                get {
                    try {
                        return ((double)(this[this.tableTPARAM_REGIONS.LOW_WARNING_LEVELColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'LOW_WARNING_LEVEL\' in table \'TPARAM_REGIONS\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableTPARAM_REGIONS.LOW_WARNING_LEVELColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public double LOW_ALARM_LEVEL {
                get {
                    try {
                        return ((double)(this[this.tableTPARAM_REGIONS.LOW_ALARM_LEVELColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'LOW_ALARM_LEVEL\' in table \'TPARAM_REGIONS\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableTPARAM_REGIONS.LOW_ALARM_LEVELColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int TIME_INTERVAL {
                get {
                    try {
                        return ((int)(this[this.tableTPARAM_REGIONS.TIME_INTERVALColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'TIME_INTERVAL\' in table \'TPARAM_REGIONS\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableTPARAM_REGIONS.TIME_INTERVALColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int TIME_DELAY {
                get {
                    try {
                        return ((int)(this[this.tableTPARAM_REGIONS.TIME_DELAYColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'TIME_DELAY\' in table \'TPARAM_REGIONS\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableTPARAM_REGIONS.TIME_DELAYColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public double HIGH_ALARM_HYSTERESIS {
                get {
                    try {
                        return ((double)(this[this.tableTPARAM_REGIONS.HIGH_ALARM_HYSTERESISColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'HIGH_ALARM_HYSTERESIS\' in table \'TPARAM_REGIONS\' is DBNull." +
                                "", e);
                    }
                }
                set {
                    this[this.tableTPARAM_REGIONS.HIGH_ALARM_HYSTERESISColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public double HIGH_WARNING_HYSTERESIS {
                get {
                    try {
                        return ((double)(this[this.tableTPARAM_REGIONS.HIGH_WARNING_HYSTERESISColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'HIGH_WARNING_HYSTERESIS\' in table \'TPARAM_REGIONS\' is DBNu" +
                                "ll.", e);
                    }
                }
                set {
                    this[this.tableTPARAM_REGIONS.HIGH_WARNING_HYSTERESISColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public double LOW_WARNING_HYSTERESIS {
                get {
                    try {
                        return ((double)(this[this.tableTPARAM_REGIONS.LOW_WARNING_HYSTERESISColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'LOW_WARNING_HYSTERESIS\' in table \'TPARAM_REGIONS\' is DBNul" +
                                "l.", e);
                    }
                }
                set {
                    this[this.tableTPARAM_REGIONS.LOW_WARNING_HYSTERESISColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public double LOW_ALARM_HYSTERESIS {
                get {
                    try {
                        return ((double)(this[this.tableTPARAM_REGIONS.LOW_ALARM_HYSTERESISColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'LOW_ALARM_HYSTERESIS\' in table \'TPARAM_REGIONS\' is DBNull" +
                                ".", e);
                    }
                }
                set {
                    this[this.tableTPARAM_REGIONS.LOW_ALARM_HYSTERESISColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int LIFE_REMANING {
                get {
                    try {
                        return ((int)(this[this.tableTPARAM_REGIONS.LIFE_REMANINGColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'LIFE_REMANING\' in table \'TPARAM_REGIONS\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableTPARAM_REGIONS.LIFE_REMANINGColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string COMMENT {
                get {
                    try {
                        return ((string)(this[this.tableTPARAM_REGIONS.COMMENTColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'COMMENT\' in table \'TPARAM_REGIONS\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableTPARAM_REGIONS.COMMENTColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TPARAM_SETTINGSRow TPARAM_SETTINGSRow {
                get {
                    return ((TPARAM_SETTINGSRow)(this.GetParentRow(this.Table.ParentRelations["FK_TPARAM_REGIONS_SETTINGS"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["FK_TPARAM_REGIONS_SETTINGS"]);
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsPARAM_REGION_TYPE_IDNull() {
                return this.IsNull(this.tableTPARAM_REGIONS.PARAM_REGION_TYPE_IDColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetPARAM_REGION_TYPE_IDNull() {
                this[this.tableTPARAM_REGIONS.PARAM_REGION_TYPE_IDColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsIS_ACTIVENull() {
                return this.IsNull(this.tableTPARAM_REGIONS.IS_ACTIVEColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetIS_ACTIVENull() {
                this[this.tableTPARAM_REGIONS.IS_ACTIVEColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsHIGH_ALARM_LEVELNull() {
                return this.IsNull(this.tableTPARAM_REGIONS.HIGH_ALARM_LEVELColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetHIGH_ALARM_LEVELNull() {
                this[this.tableTPARAM_REGIONS.HIGH_ALARM_LEVELColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsHIGH_WARNING_LEVELNull() {
                return this.IsNull(this.tableTPARAM_REGIONS.HIGH_WARNING_LEVELColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetHIGH_WARNING_LEVELNull() {
                this[this.tableTPARAM_REGIONS.HIGH_WARNING_LEVELColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsLOW_WARNING_LEVELNull() {
                return this.IsNull(this.tableTPARAM_REGIONS.LOW_WARNING_LEVELColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetLOW_WARNING_LEVELNull() {
                this[this.tableTPARAM_REGIONS.LOW_WARNING_LEVELColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsLOW_ALARM_LEVELNull() {
                return this.IsNull(this.tableTPARAM_REGIONS.LOW_ALARM_LEVELColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetLOW_ALARM_LEVELNull() {
                this[this.tableTPARAM_REGIONS.LOW_ALARM_LEVELColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsTIME_INTERVALNull() {
                return this.IsNull(this.tableTPARAM_REGIONS.TIME_INTERVALColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetTIME_INTERVALNull() {
                this[this.tableTPARAM_REGIONS.TIME_INTERVALColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsTIME_DELAYNull() {
                return this.IsNull(this.tableTPARAM_REGIONS.TIME_DELAYColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetTIME_DELAYNull() {
                this[this.tableTPARAM_REGIONS.TIME_DELAYColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsHIGH_ALARM_HYSTERESISNull() {
                return this.IsNull(this.tableTPARAM_REGIONS.HIGH_ALARM_HYSTERESISColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetHIGH_ALARM_HYSTERESISNull() {
                this[this.tableTPARAM_REGIONS.HIGH_ALARM_HYSTERESISColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsHIGH_WARNING_HYSTERESISNull() {
                return this.IsNull(this.tableTPARAM_REGIONS.HIGH_WARNING_HYSTERESISColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetHIGH_WARNING_HYSTERESISNull() {
                this[this.tableTPARAM_REGIONS.HIGH_WARNING_HYSTERESISColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsLOW_WARNING_HYSTERESISNull() {
                return this.IsNull(this.tableTPARAM_REGIONS.LOW_WARNING_HYSTERESISColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetLOW_WARNING_HYSTERESISNull() {
                this[this.tableTPARAM_REGIONS.LOW_WARNING_HYSTERESISColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsLOW_ALARM_HYSTERESISNull() {
                return this.IsNull(this.tableTPARAM_REGIONS.LOW_ALARM_HYSTERESISColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetLOW_ALARM_HYSTERESISNull() {
                this[this.tableTPARAM_REGIONS.LOW_ALARM_HYSTERESISColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsLIFE_REMANINGNull() {
                return this.IsNull(this.tableTPARAM_REGIONS.LIFE_REMANINGColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetLIFE_REMANINGNull() {
                this[this.tableTPARAM_REGIONS.LIFE_REMANINGColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsCOMMENTNull() {
                return this.IsNull(this.tableTPARAM_REGIONS.COMMENTColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetCOMMENTNull() {
                this[this.tableTPARAM_REGIONS.COMMENTColumn] = global::System.Convert.DBNull;
            }
        }
        
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public partial class TWAVE_SETTINGSRow : global::System.Data.DataRow {
            
            private TWAVE_SETTINGSDataTable tableTWAVE_SETTINGS;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal TWAVE_SETTINGSRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableTWAVE_SETTINGS = ((TWAVE_SETTINGSDataTable)(this.Table));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int WAVE_SETTING_ID {
                get {
                    return ((int)(this[this.tableTWAVE_SETTINGS.WAVE_SETTING_IDColumn]));
                }
                set {
                    this[this.tableTWAVE_SETTINGS.WAVE_SETTING_IDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string WAVE_SETTING_NAME {
                get {
                    return ((string)(this[this.tableTWAVE_SETTINGS.WAVE_SETTING_NAMEColumn]));
                }
                set {
                    this[this.tableTWAVE_SETTINGS.WAVE_SETTING_NAMEColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int POINT_SETTING_ID {
                get {
                    return ((int)(this[this.tableTWAVE_SETTINGS.POINT_SETTING_IDColumn]));
                }
                set {
                    this[this.tableTWAVE_SETTINGS.POINT_SETTING_IDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public short UNIT_TYPE_ID {
                get {
                    try {
                        return ((short)(this[this.tableTWAVE_SETTINGS.UNIT_TYPE_IDColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'UNIT_TYPE_ID\' in table \'TWAVE_SETTINGS\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableTWAVE_SETTINGS.UNIT_TYPE_IDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public short IS_SYNCHRO {
                get {
                    try {
                        return ((short)(this[this.tableTWAVE_SETTINGS.IS_SYNCHROColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'IS_SYNCHRO\' in table \'TWAVE_SETTINGS\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableTWAVE_SETTINGS.IS_SYNCHROColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public double HIGH_FREQUENCY {
                get {
                    try {
                        return ((double)(this[this.tableTWAVE_SETTINGS.HIGH_FREQUENCYColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'HIGH_FREQUENCY\' in table \'TWAVE_SETTINGS\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableTWAVE_SETTINGS.HIGH_FREQUENCYColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int SAMPLES {
                get {
                    try {
                        return ((int)(this[this.tableTWAVE_SETTINGS.SAMPLESColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'SAMPLES\' in table \'TWAVE_SETTINGS\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableTWAVE_SETTINGS.SAMPLESColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public double HIGH_FREQUENCY_SYSTEM {
                get {
                    try {
                        return ((double)(this[this.tableTWAVE_SETTINGS.HIGH_FREQUENCY_SYSTEMColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'HIGH_FREQUENCY_SYSTEM\' in table \'TWAVE_SETTINGS\' is DBNull." +
                                "", e);
                    }
                }
                set {
                    this[this.tableTWAVE_SETTINGS.HIGH_FREQUENCY_SYSTEMColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int SAMPLES_SYSTEM {
                get {
                    try {
                        return ((int)(this[this.tableTWAVE_SETTINGS.SAMPLES_SYSTEMColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'SAMPLES_SYSTEM\' in table \'TWAVE_SETTINGS\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableTWAVE_SETTINGS.SAMPLES_SYSTEMColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public short AVERAGE_TYPE_ID {
                get {
                    try {
                        return ((short)(this[this.tableTWAVE_SETTINGS.AVERAGE_TYPE_IDColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'AVERAGE_TYPE_ID\' in table \'TWAVE_SETTINGS\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableTWAVE_SETTINGS.AVERAGE_TYPE_IDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public short AVERAGE_SYNC_TYPE_ID {
                get {
                    try {
                        return ((short)(this[this.tableTWAVE_SETTINGS.AVERAGE_SYNC_TYPE_IDColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'AVERAGE_SYNC_TYPE_ID\' in table \'TWAVE_SETTINGS\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableTWAVE_SETTINGS.AVERAGE_SYNC_TYPE_IDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int AVERAGE_NUMBER {
                get {
                    try {
                        return ((int)(this[this.tableTWAVE_SETTINGS.AVERAGE_NUMBERColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'AVERAGE_NUMBER\' in table \'TWAVE_SETTINGS\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableTWAVE_SETTINGS.AVERAGE_NUMBERColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public double AVERAGE_ATTENUATION {
                get {
                    try {
                        return ((double)(this[this.tableTWAVE_SETTINGS.AVERAGE_ATTENUATIONColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'AVERAGE_ATTENUATION\' in table \'TWAVE_SETTINGS\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableTWAVE_SETTINGS.AVERAGE_ATTENUATIONColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string COMMENT {
                get {
                    try {
                        return ((string)(this[this.tableTWAVE_SETTINGS.COMMENTColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'COMMENT\' in table \'TWAVE_SETTINGS\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableTWAVE_SETTINGS.COMMENTColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TPOINT_SETTINGSRow TPOINT_SETTINGSRow {
                get {
                    return ((TPOINT_SETTINGSRow)(this.GetParentRow(this.Table.ParentRelations["FK_TWAVE_SETTINGS"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["FK_TWAVE_SETTINGS"]);
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsUNIT_TYPE_IDNull() {
                return this.IsNull(this.tableTWAVE_SETTINGS.UNIT_TYPE_IDColumn);
            }
        }
    }
}

#pragma warning restore 1591
