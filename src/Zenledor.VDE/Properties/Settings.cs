/*
 * Exposes the client's remembered choices and window layout as typed properties over the framework
 * settings store. Each property reads and writes one entry of the base indexer under a key equal
 * to its own name. When no value is stored, the text of its DefaultSettingValue attribute is
 * converted to the property's type. One shared instance, reached through Default, is created when
 * the class is first used and is marked for synchronized access. Only AppDefaultDBSystemOfUnits is
 * application-scoped and has no setter; every other property is user-scoped, with both getter and
 * setter.
 */
namespace Zenledor.VDE.Properties {
    
    /// <summary>
    /// The client's own settings, kept per user by the settings provider of the framework;
    /// AppDefaultDBSystemOfUnits is read-only (application scope).
    /// </summary>
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        /// <summary>
        /// Synchronized marks the instance so the base indexer locks on each read and write, and it
        /// hands back that same object, which is why the cast to Settings holds. The field is set
        /// when the type is first touched.
        /// </summary>
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        /// <summary>
        /// Every caller gets this one instance, so a value set through Default by one form is what
        /// the next reader sees, even before anything is persisted.
        /// </summary>
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }

        /// <summary>
        /// The unit system of a new database when the user chose none (1: metric).
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1")]
        public int AppDefaultDBSystemOfUnits {
            get {
                // The value comes from the application configuration or, failing that, from the
                // default "1" converted to int. The key string must equal the property name,
                // because the base class looks the entry up by that name and throws
                // SettingsPropertyNotFoundException when none matches. Renaming one without the
                // other breaks this getter.
                return ((int)(this["AppDefaultDBSystemOfUnits"]));
            }
        }

        /// <summary>
        /// The unit system the user chose for a new database; 0: none chosen.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int UserDefaultDBSystemOfUnits {
            get {
                // The stored value is unboxed to int. Its default of 0 lets a caller tell "not
                // chosen" from a real choice before falling back on AppDefaultDBSystemOfUnits.
                return ((int)(this["UserDefaultDBSystemOfUnits"]));
            }
            set {
                // Writing through the indexer first raises the base class's SettingChanging event,
                // which a handler can cancel, and then PropertyChanged. The new value is held in
                // memory and reaches the user's store only when the settings are saved.
                this["UserDefaultDBSystemOfUnits"] = value;
            }
        }

        /// <summary>
        /// The default "Normal" is the name of a FormWindowState member, and it is turned into that
        /// enum value when nothing is stored.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Normal")]
        public global::System.Windows.Forms.FormWindowState MainForm_WindowState {
            get {
                // The unboxing cast works because the base class keeps each value as the
                // property's declared type, here FormWindowState.
                return ((global::System.Windows.Forms.FormWindowState)(this["MainForm_WindowState"]));
            }
            set {
                this["MainForm_WindowState"] = value;
            }
        }

        /// <summary>
        /// The name of the mode command active when the program closed.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("ModeAnalysis")]
        public string MainForm_ProgramMode {
            get {
                // A string setting, so the default "ModeAnalysis" is returned as is, with no
                // conversion.
                return ((string)(this["MainForm_ProgramMode"]));
            }
            set {
                this["MainForm_ProgramMode"] = value;
            }
        }

        /// <summary>
        /// The default text "False" is converted to the bool false.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool MainForm_IsDbOpened {
            get {
                return ((bool)(this["MainForm_IsDbOpened"]));
            }
            set {
                this["MainForm_IsDbOpened"] = value;
            }
        }

        /// <summary>
        /// This is the only bool setting in the class whose default is true; every other bool here
        /// starts as false.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool ToolBar_SmallIcons {
            get {
                return ((bool)(this["ToolBar_SmallIcons"]));
            }
            set {
                this["ToolBar_SmallIcons"] = value;
            }
        }

        /// <summary>
        /// Stored as an int with default 1. The getter unboxes with (int), so the stored value must
        /// be an int and not a bool.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1")]
        public int ToolBar_ShowText {
            get {
                return ((int)(this["ToolBar_ShowText"]));
            }
            set {
                this["ToolBar_ShowText"] = value;
            }
        }

        /// <summary>
        /// The width of the structure panel; -1: never saved, the designer width is kept.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("-1")]
        public int ModeWindow1DB_DBStructWidth {
            get {
                // The getter does no range check. A stored 250 comes back as 250, and zero or any
                // negative value passes through unchanged.
                return ((int)(this["ModeWindow1DB_DBStructWidth"]));
            }
            set {
                this["ModeWindow1DB_DBStructWidth"] = value;
            }
        }

        /// <summary>
        /// The default is empty text, which the getter returns unchanged.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string ManageDB_ArchiveFolder {
            get {
                return ((string)(this["ManageDB_ArchiveFolder"]));
            }
            set {
                this["ManageDB_ArchiveFolder"] = value;
            }
        }

        /// <summary>
        /// This flag and the next four ModeAnalysis flags each default to false and are separate
        /// entries, so setting one leaves the others as they are.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool ModeAnalysis_ObjectPropPagesActive {
            get {
                return ((bool)(this["ModeAnalysis_ObjectPropPagesActive"]));
            }
            set {
                this["ModeAnalysis_ObjectPropPagesActive"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool ModeAnalysis_ViewMachineFormulas {
            get {
                return ((bool)(this["ModeAnalysis_ViewMachineFormulas"]));
            }
            set {
                this["ModeAnalysis_ViewMachineFormulas"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool ModeAnalysis_ViewObjectProp {
            get {
                return ((bool)(this["ModeAnalysis_ViewObjectProp"]));
            }
            set {
                this["ModeAnalysis_ViewObjectProp"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool ModeAnalysis_ViewObjectTips {
            get {
                return ((bool)(this["ModeAnalysis_ViewObjectTips"]));
            }
            set {
                this["ModeAnalysis_ViewObjectTips"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool ModeAnalysis_ViewRegimeParams {
            get {
                return ((bool)(this["ModeAnalysis_ViewRegimeParams"]));
            }
            set {
                this["ModeAnalysis_ViewRegimeParams"] = value;
            }
        }

        /// <summary>
        /// This entry and the next four LastDataPage entries each default to empty text and hold
        /// one string apiece. The getter hands the stored text back unchanged.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string LastDataPage_ConfigElements {
            get {
                return ((string)(this["LastDataPage_ConfigElements"]));
            }
            set {
                this["LastDataPage_ConfigElements"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string LastDataPage_ConfigMachines {
            get {
                return ((string)(this["LastDataPage_ConfigMachines"]));
            }
            set {
                this["LastDataPage_ConfigMachines"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string LastDataPage_ConfigPlants {
            get {
                return ((string)(this["LastDataPage_ConfigPlants"]));
            }
            set {
                this["LastDataPage_ConfigPlants"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string LastDataPage_ModeAnalysis {
            get {
                return ((string)(this["LastDataPage_ModeAnalysis"]));
            }
            set {
                this["LastDataPage_ModeAnalysis"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string LastDataPage_ModeRT {
            get {
                return ((string)(this["LastDataPage_ModeRT"]));
            }
            set {
                this["LastDataPage_ModeRT"] = value;
            }
        }

        /// <summary>
        /// Defaults to false, so until another value is stored this reads as not ascending.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool InspectionList_IsSortOrderAscending {
            get {
                return ((bool)(this["InspectionList_IsSortOrderAscending"]));
            }
            set {
                this["InspectionList_IsSortOrderAscending"] = value;
            }
        }

        /// <summary>
        /// This width and the next two each default to 100 and are stored separately, so changing
        /// one column's width writes one entry only.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("100")]
        public int DPMachineParamValues_ColumnWidth_Name {
            get {
                return ((int)(this["DPMachineParamValues_ColumnWidth_Name"]));
            }
            set {
                this["DPMachineParamValues_ColumnWidth_Name"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("100")]
        public int DPMachineParamValues_ColumnWidth_Unit {
            get {
                return ((int)(this["DPMachineParamValues_ColumnWidth_Unit"]));
            }
            set {
                this["DPMachineParamValues_ColumnWidth_Unit"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("100")]
        public int DPMachineParamValues_ColumnWidth_Value {
            get {
                return ((int)(this["DPMachineParamValues_ColumnWidth_Value"]));
            }
            set {
                this["DPMachineParamValues_ColumnWidth_Value"] = value;
            }
        }

        /// <summary>
        /// How far back the real-time shaft centre line keeps data, in seconds.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("60")]
        public double DPRtShaftCL_ShaftCLCacheTimeSpanInSecond {
            get {
                // A double, so fractional spans survive: a stored 0.5 comes back as 0.5, and the
                // default text "60" is read as 60.0.
                return ((double)(this["DPRtShaftCL_ShaftCLCacheTimeSpanInSecond"]));
            }
            set {
                this["DPRtShaftCL_ShaftCLCacheTimeSpanInSecond"] = value;
            }
        }

        /// <summary>
        /// The eight ExportInspections entries, from this one through MakeMonthlyFolders, have
        /// these defaults: the three ids are 0, the two dates are the earliest DateTime, the file
        /// and folder are empty text and the flag is false.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int ExportInspections_Format_ID {
            get {
                return ((int)(this["ExportInspections_Format_ID"]));
            }
            set {
                this["ExportInspections_Format_ID"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int ExportInspections_Range_ID {
            get {
                return ((int)(this["ExportInspections_Range_ID"]));
            }
            set {
                this["ExportInspections_Range_ID"] = value;
            }
        }

        /// <summary>
        /// The default text is the earliest value DateTime can hold, so an unset value reads as
        /// DateTime.MinValue.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0001-01-01T00:00:00")]
        public global::System.DateTime ExportInspections_Range_From {
            get {
                return ((global::System.DateTime)(this["ExportInspections_Range_From"]));
            }
            set {
                this["ExportInspections_Range_From"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0001-01-01T00:00:00")]
        public global::System.DateTime ExportInspections_Range_To {
            // No check links this value to ExportInspections_Range_From, so a To earlier than From
            // is stored as given.
            get {
                return ((global::System.DateTime)(this["ExportInspections_Range_To"]));
            }
            set {
                this["ExportInspections_Range_To"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int ExportInspections_Storage_ID {
            get {
                return ((int)(this["ExportInspections_Storage_ID"]));
            }
            set {
                this["ExportInspections_Storage_ID"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string ExportInspections_Storage_File {
            get {
                return ((string)(this["ExportInspections_Storage_File"]));
            }
            set {
                this["ExportInspections_Storage_File"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string ExportInspections_Storage_Folder {
            get {
                return ((string)(this["ExportInspections_Storage_Folder"]));
            }
            set {
                this["ExportInspections_Storage_Folder"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool ExportInspections_Storage_MakeMonthlyFolders {
            // Defaults to false, converted from the text "False".
            get {
                return ((bool)(this["ExportInspections_Storage_MakeMonthlyFolders"]));
            }
            set {
                // Like every setter here, this changes the shared in-memory value at once;
                // persisting it is a separate save of the settings.
                this["ExportInspections_Storage_MakeMonthlyFolders"] = value;
            }
        }
    }
}
