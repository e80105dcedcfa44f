#pragma warning disable 1591

namespace Zenledor.VDEOldDatabaseImport {
    
    
    public partial class OldModels : global::System.Data.DataSet {
        public partial class TWAVE_SETTINGSRow : global::System.Data.DataRow {

			[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public void SetUNIT_TYPE_IDNull() {
				this[this.tableTWAVE_SETTINGS.UNIT_TYPE_IDColumn] = global::System.Convert.DBNull;
			}
			
			[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public bool IsIS_SYNCHRONull() {
				return this.IsNull(this.tableTWAVE_SETTINGS.IS_SYNCHROColumn);
			}
			
			[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public void SetIS_SYNCHRONull() {
				this[this.tableTWAVE_SETTINGS.IS_SYNCHROColumn] = global::System.Convert.DBNull;
			}
			
			[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public bool IsHIGH_FREQUENCYNull() {
				return this.IsNull(this.tableTWAVE_SETTINGS.HIGH_FREQUENCYColumn);
			}
			
			[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public void SetHIGH_FREQUENCYNull() {
				this[this.tableTWAVE_SETTINGS.HIGH_FREQUENCYColumn] = global::System.Convert.DBNull;
			}
			
			[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public bool IsSAMPLESNull() {
				return this.IsNull(this.tableTWAVE_SETTINGS.SAMPLESColumn);
			}
			
			[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public void SetSAMPLESNull() {
				this[this.tableTWAVE_SETTINGS.SAMPLESColumn] = global::System.Convert.DBNull;
			}
			
			[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public bool IsHIGH_FREQUENCY_SYSTEMNull() {
				return this.IsNull(this.tableTWAVE_SETTINGS.HIGH_FREQUENCY_SYSTEMColumn);
			}
			
			[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public void SetHIGH_FREQUENCY_SYSTEMNull() {
				this[this.tableTWAVE_SETTINGS.HIGH_FREQUENCY_SYSTEMColumn] = global::System.Convert.DBNull;
			}
			
			[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public bool IsSAMPLES_SYSTEMNull() {
				return this.IsNull(this.tableTWAVE_SETTINGS.SAMPLES_SYSTEMColumn);
			}
			
			[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public void SetSAMPLES_SYSTEMNull() {
				this[this.tableTWAVE_SETTINGS.SAMPLES_SYSTEMColumn] = global::System.Convert.DBNull;
			}
			
			[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public bool IsAVERAGE_TYPE_IDNull() {
				return this.IsNull(this.tableTWAVE_SETTINGS.AVERAGE_TYPE_IDColumn);
			}
			
			[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public void SetAVERAGE_TYPE_IDNull() {
				this[this.tableTWAVE_SETTINGS.AVERAGE_TYPE_IDColumn] = global::System.Convert.DBNull;
			}
			
			[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public bool IsAVERAGE_SYNC_TYPE_IDNull() {
				return this.IsNull(this.tableTWAVE_SETTINGS.AVERAGE_SYNC_TYPE_IDColumn);
			}
			
			[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public void SetAVERAGE_SYNC_TYPE_IDNull() {
				this[this.tableTWAVE_SETTINGS.AVERAGE_SYNC_TYPE_IDColumn] = global::System.Convert.DBNull;
			}
			
			[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public bool IsAVERAGE_NUMBERNull() {
				return this.IsNull(this.tableTWAVE_SETTINGS.AVERAGE_NUMBERColumn);
			}
			
			[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public void SetAVERAGE_NUMBERNull() {
				this[this.tableTWAVE_SETTINGS.AVERAGE_NUMBERColumn] = global::System.Convert.DBNull;
			}
			
			[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public bool IsAVERAGE_ATTENUATIONNull() {
				return this.IsNull(this.tableTWAVE_SETTINGS.AVERAGE_ATTENUATIONColumn);
			}
			
			[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public void SetAVERAGE_ATTENUATIONNull() {
				this[this.tableTWAVE_SETTINGS.AVERAGE_ATTENUATIONColumn] = global::System.Convert.DBNull;
			}
			
			[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public bool IsCOMMENTNull() {
				return this.IsNull(this.tableTWAVE_SETTINGS.COMMENTColumn);
			}
			
			[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public void SetCOMMENTNull() {
				this[this.tableTWAVE_SETTINGS.COMMENTColumn] = global::System.Convert.DBNull;
			}
			
			[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public TCALCULATED_PARAM_WAVE_LINKSRow[] GetTCALCULATED_PARAM_WAVE_LINKSRows() {
				if ((this.Table.ChildRelations["FK_TCALCULATED_PARAM_WAVE_LINKS_WAVE_SETTINGS"] == null)) {
					return new TCALCULATED_PARAM_WAVE_LINKSRow[0];
				}
				else {
					return ((TCALCULATED_PARAM_WAVE_LINKSRow[])(base.GetChildRows(this.Table.ChildRelations["FK_TCALCULATED_PARAM_WAVE_LINKS_WAVE_SETTINGS"])));
				}
			}
		}

		/// <summary>
		///Represents strongly named DataRow class.
		///</summary>
		[global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
		public class TSPECTRUM_SETTINGSRow : global::System.Data.DataRow {
			
			private TSPECTRUM_SETTINGSDataTable tableTSPECTRUM_SETTINGS;
			
			[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
			internal TSPECTRUM_SETTINGSRow(global::System.Data.DataRowBuilder rb) : 
					base(rb) {
				this.tableTSPECTRUM_SETTINGS = ((TSPECTRUM_SETTINGSDataTable)(this.Table));
			}
			
			[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public int SPECTRUM_SETTING_ID {
				get {
					return ((int)(this[this.tableTSPECTRUM_SETTINGS.SPECTRUM_SETTING_IDColumn]));
				}
				set {
					this[this.tableTSPECTRUM_SETTINGS.SPECTRUM_SETTING_IDColumn] = value;
				}
			}
			
			[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public int POINT_SETTING_ID {
				get {
					return ((int)(this[this.tableTSPECTRUM_SETTINGS.POINT_SETTING_IDColumn]));
				}
				set {
					this[this.tableTSPECTRUM_SETTINGS.POINT_SETTING_IDColumn] = value;
				}
			}
			
			[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public string SPECTRUM_SETTING_NAME {
				get {
					return ((string)(this[this.tableTSPECTRUM_SETTINGS.SPECTRUM_SETTING_NAMEColumn]));
				}
				set {
					this[this.tableTSPECTRUM_SETTINGS.SPECTRUM_SETTING_NAMEColumn] = value;
				}
			}
			
			[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public short UNIT_TYPE_ID {
				get {
					try {
						return ((short)(this[this.tableTSPECTRUM_SETTINGS.UNIT_TYPE_IDColumn]));
					}
					catch (global::System.InvalidCastException e) {
						throw new global::System.Data.StrongTypingException("The value for column \'UNIT_TYPE_ID\' in table \'TSPECTRUM_SETTINGS\' is DBNul" +
								"l.", e);
					}
				}
				set {
					this[this.tableTSPECTRUM_SETTINGS.UNIT_TYPE_IDColumn] = value;
				}
			}
			
			[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public short SPECTRUM_TYPE_ID {
				get {
					try {
						return ((short)(this[this.tableTSPECTRUM_SETTINGS.SPECTRUM_TYPE_IDColumn]));
					}
					catch (global::System.InvalidCastException e) {
						throw new global::System.Data.StrongTypingException("The value for column \'SPECTRUM_TYPE_ID\' in table \'TSPECTRUM_SETTINGS\' is DBNu" +
								"ll.", e);
					}
				}
				set {
					this[this.tableTSPECTRUM_SETTINGS.SPECTRUM_TYPE_IDColumn] = value;
				}
			}
			
			[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public double HIGH_FREQUENCY {
				get {
					return ((double)(this[this.tableTSPECTRUM_SETTINGS.HIGH_FREQUENCYColumn]));
				}
				set {
					this[this.tableTSPECTRUM_SETTINGS.HIGH_FREQUENCYColumn] = value;
				}
			}
			
			[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public double LOW_FREQUENCY {
				get {
					return ((double)(this[this.tableTSPECTRUM_SETTINGS.LOW_FREQUENCYColumn]));
				}
				set {
					this[this.tableTSPECTRUM_SETTINGS.LOW_FREQUENCYColumn] = value;
				}
			}
			
			[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public int LINES {
				get {
					return ((int)(this[this.tableTSPECTRUM_SETTINGS.LINESColumn]));
				}
				set {
					this[this.tableTSPECTRUM_SETTINGS.LINESColumn] = value;
				}
			}
			
			[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public double HIGH_FREQUENCY_SYSTEM {
				get {
					return ((double)(this[this.tableTSPECTRUM_SETTINGS.HIGH_FREQUENCY_SYSTEMColumn]));
				}
				set {
					this[this.tableTSPECTRUM_SETTINGS.HIGH_FREQUENCY_SYSTEMColumn] = value;
				}
			}
			
			[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public double LOW_FREQUENCY_SYSTEM {
				get {
					return ((double)(this[this.tableTSPECTRUM_SETTINGS.LOW_FREQUENCY_SYSTEMColumn]));
				}
				set {
					this[this.tableTSPECTRUM_SETTINGS.LOW_FREQUENCY_SYSTEMColumn] = value;
				}
			}
			
			[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public int LINES_SYSTEM {
				get {
					return ((int)(this[this.tableTSPECTRUM_SETTINGS.LINES_SYSTEMColumn]));
				}
				set {
					this[this.tableTSPECTRUM_SETTINGS.LINES_SYSTEMColumn] = value;
				}
			}
			
			[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public short WINDOW_TYPE_ID {
				get {
					try {
						return ((short)(this[this.tableTSPECTRUM_SETTINGS.WINDOW_TYPE_IDColumn]));
					}
					catch (global::System.InvalidCastException e) {
						throw new global::System.Data.StrongTypingException("The value for column \'WINDOW_TYPE_ID\' in table \'TSPECTRUM_SETTINGS\' is DBNul" +
								"l.", e);
					}
				}
				set {
					this[this.tableTSPECTRUM_SETTINGS.WINDOW_TYPE_IDColumn] = value;
				}
			}
			
			[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public double OVERLAP_VALUE {
				get {
					try {
						return ((double)(this[this.tableTSPECTRUM_SETTINGS.OVERLAP_VALUEColumn]));
					}
					catch (global::System.InvalidCastException e) {
						throw new global::System.Data.StrongTypingException("The value for column \'OVERLAP_VALUE\' in table \'TSPECTRUM_SETTINGS\' is DBNull" +
								".", e);
					}
				}
				set {
					this[this.tableTSPECTRUM_SETTINGS.OVERLAP_VALUEColumn] = value;
				}
			}
			
			[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public short AVERAGE_TYPE_ID {
				get {
					try {
						return ((short)(this[this.tableTSPECTRUM_SETTINGS.AVERAGE_TYPE_IDColumn]));
					}
					catch (global::System.InvalidCastException e) {
						throw new global::System.Data.StrongTypingException("The value for column \'AVERAGE_TYPE_ID\' in table \'TSPECTRUM_SETTINGS\' is DBNu" +
								"ll.", e);
					}
				}
				set {
					this[this.tableTSPECTRUM_SETTINGS.AVERAGE_TYPE_IDColumn] = value;
				}
			}
			
			[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public short AVERAGE_SYNC_TYPE_ID {
				get {
					try {
						return ((short)(this[this.tableTSPECTRUM_SETTINGS.AVERAGE_SYNC_TYPE_IDColumn]));
					}
					catch (global::System.InvalidCastException e) {
						throw new global::System.Data.StrongTypingException("The value for column \'AVERAGE_SYNC_TYPE_ID\' in table \'TSPECTRUM_SETTINGS\' " +
								"is DBNull.", e);
					}
				}
				set {
					this[this.tableTSPECTRUM_SETTINGS.AVERAGE_SYNC_TYPE_IDColumn] = value;
				}
			}
			
			[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public double AVERAGE_ATTENUATION {
				get {
					try {
						return ((double)(this[this.tableTSPECTRUM_SETTINGS.AVERAGE_ATTENUATIONColumn]));
					}
					catch (global::System.InvalidCastException e) {
						throw new global::System.Data.StrongTypingException("The value for column \'AVERAGE_ATTENUATION\' in table \'TSPECTRUM_SETTINGS\' i" +
								"s DBNull.", e);
					}
				}
				set {
					this[this.tableTSPECTRUM_SETTINGS.AVERAGE_ATTENUATIONColumn] = value;
				}
			}
			
			[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public int AVERAGE_NUMBER {
				get {
					try {
						return ((int)(this[this.tableTSPECTRUM_SETTINGS.AVERAGE_NUMBERColumn]));
					}
					catch (global::System.InvalidCastException e) {
						throw new global::System.Data.StrongTypingException("The value for column \'AVERAGE_NUMBER\' in table \'TSPECTRUM_SETTINGS\' is DBN" +
								"ull.", e);
					}
				}
				set {
					this[this.tableTSPECTRUM_SETTINGS.AVERAGE_NUMBERColumn] = value;
				}
			}
			
			[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public string COMMENT {
				get {
					try {
						return ((string)(this[this.tableTSPECTRUM_SETTINGS.COMMENTColumn]));
					}
					catch (global::System.InvalidCastException e) {
						throw new global::System.Data.StrongTypingException("The value for column \'COMMENT\' in table \'TSPECTRUM_SETTINGS\' is DBNull.", e);
					}
				}
				set {
					this[this.tableTSPECTRUM_SETTINGS.COMMENTColumn] = value;
				}
			}
			
			[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public short IS_ENVELOPE {
				get {
					try {
						return ((short)(this[this.tableTSPECTRUM_SETTINGS.IS_ENVELOPEColumn]));
					}
					catch (global::System.InvalidCastException e) {
						throw new global::System.Data.StrongTypingException("The value for column \'IS_ENVELOPE\' in table \'TSPECTRUM_SETTINGS\' is DBNull" +
								".", e);
					}
				}
				set {
					this[this.tableTSPECTRUM_SETTINGS.IS_ENVELOPEColumn] = value;
				}
			}
			
			[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public double FILTER_CENTER_FREQUENCY {
				get {
					try {
						return ((double)(this[this.tableTSPECTRUM_SETTINGS.FILTER_CENTER_FREQUENCYColumn]));
					}
					catch (global::System.InvalidCastException e) {
						throw new global::System.Data.StrongTypingException("The value for column \'FILTER_CENTER_FREQUENCY\' in table \'TSPECTRUM_SETTING" +
								"S\' is DBNull.", e);
					}
				}
				set {
					this[this.tableTSPECTRUM_SETTINGS.FILTER_CENTER_FREQUENCYColumn] = value;
				}
			}
			
			[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public short FILTER_PASSBAND_SETUP_ID {
				get {
					try {
						return ((short)(this[this.tableTSPECTRUM_SETTINGS.FILTER_PASSBAND_SETUP_IDColumn]));
					}
					catch (global::System.InvalidCastException e) {
						throw new global::System.Data.StrongTypingException("The value for column \'FILTER_PASSBAND_SETUP_ID\' in table \'TSPECTRUM_SETTIN" +
								"GS\' is DBNull.", e);
					}
				}
				set {
					this[this.tableTSPECTRUM_SETTINGS.FILTER_PASSBAND_SETUP_IDColumn] = value;
				}
			}
			
			[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public double FILTER_PASSBAND {
				get {
					try {
						return ((double)(this[this.tableTSPECTRUM_SETTINGS.FILTER_PASSBANDColumn]));
					}
					catch (global::System.InvalidCastException e) {
						throw new global::System.Data.StrongTypingException("The value for column \'FILTER_PASSBAND\' in table \'TSPECTRUM_SETTINGS\' is D" +
								"BNull.", e);
					}
				}
				set {
					this[this.tableTSPECTRUM_SETTINGS.FILTER_PASSBANDColumn] = value;
				}
			}
			
			[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public TPOINT_SETTINGSRow TPOINT_SETTINGSRow {
				get {
					return ((TPOINT_SETTINGSRow)(this.GetParentRow(this.Table.ParentRelations["FK_TSPECTRUM_SETTINGS"])));
				}
				set {
					this.SetParentRow(value, this.Table.ParentRelations["FK_TSPECTRUM_SETTINGS"]);
				}
			}
			
			[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public bool IsUNIT_TYPE_IDNull() {
				return this.IsNull(this.tableTSPECTRUM_SETTINGS.UNIT_TYPE_IDColumn);
			}
			
			[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public void SetUNIT_TYPE_IDNull() {
				this[this.tableTSPECTRUM_SETTINGS.UNIT_TYPE_IDColumn] = global::System.Convert.DBNull;
			}
			
			[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public bool IsSPECTRUM_TYPE_IDNull() {
				return this.IsNull(this.tableTSPECTRUM_SETTINGS.SPECTRUM_TYPE_IDColumn);
			}
			
			[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public void SetSPECTRUM_TYPE_IDNull() {
				this[this.tableTSPECTRUM_SETTINGS.SPECTRUM_TYPE_IDColumn] = global::System.Convert.DBNull;
			}
			
			[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public bool IsWINDOW_TYPE_IDNull() {
				return this.IsNull(this.tableTSPECTRUM_SETTINGS.WINDOW_TYPE_IDColumn);
			}
			
			[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public void SetWINDOW_TYPE_IDNull() {
				this[this.tableTSPECTRUM_SETTINGS.WINDOW_TYPE_IDColumn] = global::System.Convert.DBNull;
			}
			
			[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public bool IsOVERLAP_VALUENull() {
				return this.IsNull(this.tableTSPECTRUM_SETTINGS.OVERLAP_VALUEColumn);
			}
			
			[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public void SetOVERLAP_VALUENull() {
				this[this.tableTSPECTRUM_SETTINGS.OVERLAP_VALUEColumn] = global::System.Convert.DBNull;
			}
			
			[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public bool IsAVERAGE_TYPE_IDNull() {
				return this.IsNull(this.tableTSPECTRUM_SETTINGS.AVERAGE_TYPE_IDColumn);
			}
			
			[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public void SetAVERAGE_TYPE_IDNull() {
				this[this.tableTSPECTRUM_SETTINGS.AVERAGE_TYPE_IDColumn] = global::System.Convert.DBNull;
			}
			
			[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public bool IsAVERAGE_SYNC_TYPE_IDNull() {
				return this.IsNull(this.tableTSPECTRUM_SETTINGS.AVERAGE_SYNC_TYPE_IDColumn);
			}
			
			[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public void SetAVERAGE_SYNC_TYPE_IDNull() {
				this[this.tableTSPECTRUM_SETTINGS.AVERAGE_SYNC_TYPE_IDColumn] = global::System.Convert.DBNull;
			}
			
			[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public bool IsAVERAGE_ATTENUATIONNull() {
				return this.IsNull(this.tableTSPECTRUM_SETTINGS.AVERAGE_ATTENUATIONColumn);
			}
			
			[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public void SetAVERAGE_ATTENUATIONNull() {
				this[this.tableTSPECTRUM_SETTINGS.AVERAGE_ATTENUATIONColumn] = global::System.Convert.DBNull;
			}
			
			[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public bool IsAVERAGE_NUMBERNull() {
				return this.IsNull(this.tableTSPECTRUM_SETTINGS.AVERAGE_NUMBERColumn);
			}
			
			[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public void SetAVERAGE_NUMBERNull() {
				this[this.tableTSPECTRUM_SETTINGS.AVERAGE_NUMBERColumn] = global::System.Convert.DBNull;
			}
			
			[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public bool IsCOMMENTNull() {
				return this.IsNull(this.tableTSPECTRUM_SETTINGS.COMMENTColumn);
			}
			
			[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public void SetCOMMENTNull() {
				this[this.tableTSPECTRUM_SETTINGS.COMMENTColumn] = global::System.Convert.DBNull;
			}
			
			[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public bool IsIS_ENVELOPENull() {
				return this.IsNull(this.tableTSPECTRUM_SETTINGS.IS_ENVELOPEColumn);
			}
			
			[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public void SetIS_ENVELOPENull() {
				this[this.tableTSPECTRUM_SETTINGS.IS_ENVELOPEColumn] = global::System.Convert.DBNull;
			}
			
			[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public bool IsFILTER_CENTER_FREQUENCYNull() {
				return this.IsNull(this.tableTSPECTRUM_SETTINGS.FILTER_CENTER_FREQUENCYColumn);
			}
			
			[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public void SetFILTER_CENTER_FREQUENCYNull() {
				this[this.tableTSPECTRUM_SETTINGS.FILTER_CENTER_FREQUENCYColumn] = global::System.Convert.DBNull;
			}
			
			[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public bool IsFILTER_PASSBAND_SETUP_IDNull() {
				return this.IsNull(this.tableTSPECTRUM_SETTINGS.FILTER_PASSBAND_SETUP_IDColumn);
			}
			
			[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public void SetFILTER_PASSBAND_SETUP_IDNull() {
				this[this.tableTSPECTRUM_SETTINGS.FILTER_PASSBAND_SETUP_IDColumn] = global::System.Convert.DBNull;
			}
			
			[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public bool IsFILTER_PASSBANDNull() {
				return this.IsNull(this.tableTSPECTRUM_SETTINGS.FILTER_PASSBANDColumn);
			}
			
			[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public void SetFILTER_PASSBANDNull() {
				this[this.tableTSPECTRUM_SETTINGS.FILTER_PASSBANDColumn] = global::System.Convert.DBNull;
			}
			
			[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public TCALCULATED_PARAM_SPECTRUM_LINKSRow[] GetTCALCULATED_PARAM_SPECTRUM_LINKSRows() {
				if ((this.Table.ChildRelations["FK_TCALCULATED_PARAM_SPECTRUM_LINKS_SPECTRUM_SETTINGS"] == null)) {
					return new TCALCULATED_PARAM_SPECTRUM_LINKSRow[0];
				}
				else {
					return ((TCALCULATED_PARAM_SPECTRUM_LINKSRow[])(base.GetChildRows(this.Table.ChildRelations["FK_TCALCULATED_PARAM_SPECTRUM_LINKS_SPECTRUM_SETTINGS"])));
				}
			}
			
			[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public TPARAM_SETTINGSRow[] GetTPARAM_SETTINGSRows() {
				if ((this.Table.ChildRelations["TSPECTRUM_SETTINGS_TPARAM_SETTINGS"] == null)) {
					return new TPARAM_SETTINGSRow[0];
				}
				else {
					return ((TPARAM_SETTINGSRow[])(base.GetChildRows(this.Table.ChildRelations["TSPECTRUM_SETTINGS_TPARAM_SETTINGS"])));
				}
			}
		}
		
		/// <summary>
		///Represents strongly named DataRow class.
		///</summary>
		[global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
		public class TPHASE_SETTINGS_EXRow : global::System.Data.DataRow {
			
			private TPHASE_SETTINGS_EXDataTable tableTPHASE_SETTINGS_EX;
			
			[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
			internal TPHASE_SETTINGS_EXRow(global::System.Data.DataRowBuilder rb) : 
					base(rb) {
				this.tableTPHASE_SETTINGS_EX = ((TPHASE_SETTINGS_EXDataTable)(this.Table));
			}
			
			[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public int PHASE_SETTING_ID {
				get {
					return ((int)(this[this.tableTPHASE_SETTINGS_EX.PHASE_SETTING_IDColumn]));
				}
				set {
					this[this.tableTPHASE_SETTINGS_EX.PHASE_SETTING_IDColumn] = value;
				}
			}
			
			[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public int BAND_SETTING_ID {
				get {
					return ((int)(this[this.tableTPHASE_SETTINGS_EX.BAND_SETTING_IDColumn]));
				}
				set {
					this[this.tableTPHASE_SETTINGS_EX.BAND_SETTING_IDColumn] = value;
				}
			}
			
			[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public TPARAM_SETTINGSRow TPARAM_SETTINGSRowByFK2_TPHASE_SETTINGS_EX_BAND_LINK {
				get {
					return ((TPARAM_SETTINGSRow)(this.GetParentRow(this.Table.ParentRelations["FK2_TPHASE_SETTINGS_EX_BAND_LINK"])));
				}
				set {
					this.SetParentRow(value, this.Table.ParentRelations["FK2_TPHASE_SETTINGS_EX_BAND_LINK"]);
				}
			}
			
			[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public TPARAM_SETTINGSRow TPARAM_SETTINGSRowByFK_TPHASE_SETTINGS_EX_PHASE_LINK {
				get {
					return ((TPARAM_SETTINGSRow)(this.GetParentRow(this.Table.ParentRelations["FK_TPHASE_SETTINGS_EX_PHASE_LINK"])));
				}
				set {
					this.SetParentRow(value, this.Table.ParentRelations["FK_TPHASE_SETTINGS_EX_PHASE_LINK"]);
				}
			}
		}

		/// <summary>
		///Represents strongly named DataRow class.
		///</summary>
		[global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
		public class TCALCULATED_PARAM_SETTINGSRow : global::System.Data.DataRow {
			
			private TCALCULATED_PARAM_SETTINGSDataTable tableTCALCULATED_PARAM_SETTINGS;
			
			[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
			internal TCALCULATED_PARAM_SETTINGSRow(global::System.Data.DataRowBuilder rb) : 
					base(rb) {
				this.tableTCALCULATED_PARAM_SETTINGS = ((TCALCULATED_PARAM_SETTINGSDataTable)(this.Table));
			}
			
			[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public int PARAM_SETTING_ID {
				get {
					return ((int)(this[this.tableTCALCULATED_PARAM_SETTINGS.PARAM_SETTING_IDColumn]));
				}
				set {
					this[this.tableTCALCULATED_PARAM_SETTINGS.PARAM_SETTING_IDColumn] = value;
				}
			}
			
			[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public string FORMULA {
				get {
					return ((string)(this[this.tableTCALCULATED_PARAM_SETTINGS.FORMULAColumn]));
				}
				set {
					this[this.tableTCALCULATED_PARAM_SETTINGS.FORMULAColumn] = value;
				}
			}
			
			[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public TPARAM_SETTINGSRow TPARAM_SETTINGSRow {
				get {
					return ((TPARAM_SETTINGSRow)(this.GetParentRow(this.Table.ParentRelations["FK_TCALCULATED_PARAM_SETTINGS_TPARAM_SETTINGS"])));
				}
				set {
					this.SetParentRow(value, this.Table.ParentRelations["FK_TCALCULATED_PARAM_SETTINGS_TPARAM_SETTINGS"]);
				}
			}
		}

		/// <summary>
		///Represents strongly named DataRow class.
		///</summary>
		[global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
		public partial class TCALCULATED_PARAM_PARAM_LINKSRow : global::System.Data.DataRow {
			
			private TCALCULATED_PARAM_PARAM_LINKSDataTable tableTCALCULATED_PARAM_PARAM_LINKS;
			
			[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
			internal TCALCULATED_PARAM_PARAM_LINKSRow(global::System.Data.DataRowBuilder rb) : 
					base(rb) {
				this.tableTCALCULATED_PARAM_PARAM_LINKS = ((TCALCULATED_PARAM_PARAM_LINKSDataTable)(this.Table));
			}
			
			[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public int CALC_PARAM_SETTING_ID {
				get {
					return ((int)(this[this.tableTCALCULATED_PARAM_PARAM_LINKS.CALC_PARAM_SETTING_IDColumn]));
				}
				set {
					this[this.tableTCALCULATED_PARAM_PARAM_LINKS.CALC_PARAM_SETTING_IDColumn] = value;
				}
			}
			
			[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public int PARAM_SETTING_ID {
				get {
					return ((int)(this[this.tableTCALCULATED_PARAM_PARAM_LINKS.PARAM_SETTING_IDColumn]));
				}
				set {
					this[this.tableTCALCULATED_PARAM_PARAM_LINKS.PARAM_SETTING_IDColumn] = value;
				}
			}
		}
	}
}

#pragma warning restore 1591
