/*
 * Lets the user edit the analysis settings of the current database in a modal dialog and hands
 * them back through typed properties. Each show-mode property maps an enum value onto one radio
 * button of its group and back, so the checked buttons are where these settings live. The time
 * interval is handed to and read from the embedded interval control. The constructor builds the
 * controls, replaces every caption from resource strings and, below work level 4, fixes both
 * inspection groups on show-all. OK and Cancel close the dialog through their DialogResult values,
 * and Enter and Esc are bound to them as accept and cancel buttons.
 */
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Text;
using System.Windows.Forms;
using System.Resources;

using Zenledor.DomainObjects;

using Zenledor.VDEConnectivity;
using Zenledor.VDECommon;
using Zenledor.VDECommonGUI;
using Zenledor.VDERouteMap;


namespace Zenledor.VDE
{
    /// <summary>
    /// Settings dialog for the open database: the analysis time interval, which inspections to show
    /// for signals and for trends, and how measuring points are labelled in the tree and in trends.
    /// Callers set the properties before showing it and read them back after OK.
    /// </summary>
    internal class DatabaseSettings : System.Windows.Forms.Form
    {
        /// <summary>
        /// Обязательная переменная конструктора.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Holds three pages: time interval, inspection show modes and point labelling. The first
        /// page is selected when the dialog opens.
        /// </summary>
        private TabControl tabControl1;
        private TabPage tpTimeInterval;
        private TabPage tpInspectionsShowMode;
        private Panel panel1;
        /// <summary>
        /// Embedded control that holds the edited interval. InitializeComponent gives it a fresh
        /// TimeIntervalForDataAnalysis before any caller assigns TimeInterval.
        /// </summary>
        private TimeIntervalSetup timeIntervalSetupDlg1;
        /// <summary>
        /// Both buttons carry DialogResult values, so clicking either one closes a dialog shown
        /// with ShowDialog without any click handler.
        /// </summary>
        private Button butCancel;
        private Button butOK;
        private GroupBox gbTrendsInspectionsMode;
        private GroupBox gbSignalsInspectionsMode;
        /// <summary>
        /// Signals group: the All, Running and Stopped buttons map to imAll, imRun and imStop in
        /// ShowModeForSignals.
        /// </summary>
        private RadioButton rbSignalsShowStopped;
        private RadioButton rbSignalsShowRunning;
        private RadioButton rbSignalsShowAll;
        /// <summary>
        /// Trends group with the same three modes, read and written by
        /// ShowModeForTrendsAndParameters.
        /// </summary>
        private RadioButton rbTrendsShowStopped;
        private RadioButton rbTrendsShowRunning;
        private RadioButton rbTrendsShowAll;
        private TabPage tpNamesPoints;
        private GroupBox gbNamePointsInTrend;
        private GroupBox gbNamePointsInTree;
        /// <summary>
        /// Tree group with four buttons, one for each NamesPointsShowModes value that
        /// ShowModeNamesPointsForTree handles.
        /// </summary>
        private RadioButton rbNamePointsTreeCode;
        private RadioButton rbNamePointsTreeName;
        /// <summary>
        /// Trend group with the same four modes; its designer default is the code button, not the
        /// name button.
        /// </summary>
        private RadioButton rbNamePointsTrendCodeName;
        private RadioButton rbNamePointsTrendNameCode;
        private RadioButton rbNamePointsTrendCode;
        private RadioButton rbNamePointsTrendName;
        private RadioButton rbNamePointsTreeCodeName;
        private RadioButton rbNamePointsTreeNameCode;
		
		

        #region . Show mode for data analysing .

        /// <summary>
        /// Reads and writes the signals inspection mode as the checked radio button of
        /// gbSignalsInspectionsMode.
        /// </summary>
        public InspectionsShowMode ShowModeForSignals
        {
            // If no button in the group is checked, the getter falls back to imAll, the same value
            // the designer checks by default.
            get
            {
                InspectionsShowMode result = InspectionsShowMode.imAll;
                // Radio buttons in one container check each other off, so at most one test here is
                // true; with Running checked, for example, the chain passes All and returns imRun.
                if (this.rbSignalsShowAll.Checked)
                    result = InspectionsShowMode.imAll;
                else if (this.rbSignalsShowRunning.Checked)
                    result = InspectionsShowMode.imRun;
                else if (this.rbSignalsShowStopped.Checked)
                    result = InspectionsShowMode.imStop;

                return result;
            }

            set
            {
                // A value outside the three handled cases leaves the current selection unchanged,
                // so the getter then returns whatever was checked before.
                switch (value)
                {
                case InspectionsShowMode.imAll:
                    // Checking one radio button makes WinForms clear the others in the same
                    // GroupBox, so no explicit unchecking is needed.
                    this.rbSignalsShowAll.Checked = true;
                    break;
                case InspectionsShowMode.imRun:
                    this.rbSignalsShowRunning.Checked = true;
                    break;
                case InspectionsShowMode.imStop:
                    this.rbSignalsShowStopped.Checked = true;
                    break;
                }
            }
        }
        /// <summary>
        /// Same mapping as ShowModeForSignals, but bound to the trends group; the two groups are
        /// independent radio sets because each sits in its own GroupBox.
        /// </summary>
        public InspectionsShowMode ShowModeForTrendsAndParameters
        {
            get
            {
                // Same fallback as the signals getter: imAll when nothing in the trends group is
                // checked.
                InspectionsShowMode result = InspectionsShowMode.imAll;
                if (this.rbTrendsShowAll.Checked)
                    result = InspectionsShowMode.imAll;
                else if (this.rbTrendsShowRunning.Checked)
                    result = InspectionsShowMode.imRun;
                else if (this.rbTrendsShowStopped.Checked)
                    result = InspectionsShowMode.imStop;

                return result;
            }

            set
            {
                // As with signals, an enum value not listed here leaves the trends selection as it
                // was.
                switch (value)
                {
                case InspectionsShowMode.imAll:
                    this.rbTrendsShowAll.Checked = true;
                    break;
                case InspectionsShowMode.imRun:
                    this.rbTrendsShowRunning.Checked = true;
                    break;
                case InspectionsShowMode.imStop:
                    this.rbTrendsShowStopped.Checked = true;
                    break;
                }
            }
        }

        public TimeIntervalForDataAnalysis TimeInterval
        {
            // Passes straight through to the embedded interval control, so the dialog keeps no
            // copy of its own.
            get { return this.timeIntervalSetupDlg1.TimeIntervalForDataAnalysis; }
            set { this.timeIntervalSetupDlg1.TimeIntervalForDataAnalysis = value; }
        }

        #endregion . Show mode for data analysing .

        public DatabaseSettings()
        {
            //
            // Требуется для поддержки конструктора форм Windows
            //
            InitializeComponent();

            // Skips localization and level checks while the form is opened in the designer, where
            // resources and Program state may not be available.
            if (this.DesignMode)
                return;

            // Every caption is replaced from the resource strings at run time; the designer texts
            // such as "radioButton1" are never shown to the user.
            this.Text = ResourceLoaderStr.GetString("DatabaseSettings_Caption");
            // InitializeComponent must have run first, because every control field is null until
            // it creates them.
            butOK.Text = ResourceLoaderStr.GetString("butOKText");
            butCancel.Text = ResourceLoaderStr.GetString("butCancelText");

            this.timeIntervalSetupDlg1.Text = ResourceLoaderStr.GetString("TimeIntervalSetupDlg_Caption");
            tpTimeInterval.Text = ResourceLoaderStr.GetString("DatabaseSettingsTabPageTimeInterval");
            
            tpInspectionsShowMode.Text = ResourceLoaderStr.GetString("DatabaseSettingsTabPageInspections");
            
            tpNamesPoints.Text = ResourceLoaderStr.GetString("DatabaseSettingsTabPageNamesPoints");
            
            this.gbSignalsInspectionsMode.Text = ResourceLoaderStr.GetString("DatabaseSettingsTabPageInspectionsSignalsGroup");
            // The signals and trends groups use the same three resource keys, so both show
            // identical captions for each mode.
            this.rbSignalsShowAll.Text = ResourceLoaderStr.GetString("DatabaseSettingsTabPageInspectionsShowAll");
            this.rbSignalsShowRunning.Text = ResourceLoaderStr.GetString("DatabaseSettingsTabPageInspectionsShowRunning");
            this.rbSignalsShowStopped.Text = ResourceLoaderStr.GetString("DatabaseSettingsTabPageInspectionsShowStopped");
            
            this.gbTrendsInspectionsMode.Text=ResourceLoaderStr.GetString("DatabaseSettingsTabPageInspectionsTrendsGroup");
            this.rbTrendsShowAll.Text = ResourceLoaderStr.GetString("DatabaseSettingsTabPageInspectionsShowAll");
            this.rbTrendsShowRunning.Text = ResourceLoaderStr.GetString("DatabaseSettingsTabPageInspectionsShowRunning");
            this.rbTrendsShowStopped.Text = ResourceLoaderStr.GetString("DatabaseSettingsTabPageInspectionsShowStopped");
            
            this.gbNamePointsInTree.Text = ResourceLoaderStr.GetString("DatabaseSettingsTabPageNamesPointsTreeGroup");
            // The tree and trend groups likewise share the four label keys, so only the group
            // captions differ between them.
            rbNamePointsTreeName.Text = ResourceLoaderStr.GetString("DatabaseSettingsTabPageNamesPointsName");
            rbNamePointsTreeCode.Text = ResourceLoaderStr.GetString("DatabaseSettingsTabPageNamesPointsCode");
            rbNamePointsTreeNameCode.Text = ResourceLoaderStr.GetString("DatabaseSettingsTabPageNamesPointsNameCode");
            rbNamePointsTreeCodeName.Text = ResourceLoaderStr.GetString("DatabaseSettingsTabPageNamesPointsCodeName");

            this.gbNamePointsInTrend.Text = ResourceLoaderStr.GetString("DatabaseSettingsTabPageNamesPointsTrendGroup");
            rbNamePointsTrendName.Text = ResourceLoaderStr.GetString("DatabaseSettingsTabPageNamesPointsName");
            rbNamePointsTrendCode.Text = ResourceLoaderStr.GetString("DatabaseSettingsTabPageNamesPointsCode");
            rbNamePointsTrendNameCode.Text = ResourceLoaderStr.GetString("DatabaseSettingsTabPageNamesPointsNameCode");
            rbNamePointsTrendCodeName.Text = ResourceLoaderStr.GetString("DatabaseSettingsTabPageNamesPointsCodeName");

            // Below work level 4 both inspection groups are forced to "all" and locked. Because
            // the setters only change Checked and do not re-enable buttons, assigning a show mode
            // after construction still moves the selection on a locked group, so callers should
            // not rely on the lock to keep "all".
            if (Program.WorkLevel < 4)
            {
                // With WorkLevel 3, for example, this block checks All and disables every trends
                // button. At 4 or above it is skipped, and the designer defaults stay editable.
                rbTrendsShowAll.Checked = true;
                rbTrendsShowAll.Enabled = false;
                rbTrendsShowRunning.Enabled = false;
                rbTrendsShowStopped.Enabled = false;

                // The signals group gets the same lock, so ShowModeForSignals returns imAll right
                // after construction at these levels.
                rbSignalsShowAll.Checked = true;
                rbSignalsShowAll.Enabled = false;
                rbSignalsShowRunning.Enabled = false;
                rbSignalsShowStopped.Enabled = false;
            }
        }

        #region . Show mode for Names and Points .

        /// <summary>
        /// Maps the tree group to NamesPointsShowModes, one button per value.
        /// </summary>
        public VDECommon.NamesPointsShowModes ShowModeNamesPointsForTree
        {
            // Checked in the same order as the buttons appear; with none checked the tree defaults
            // to names, matching the designer default.
            get
            {
                // Each test returns at once, so with Code checked the getter returns
                // NamesPointsShowModeCode without looking at the last two buttons.
                if (rbNamePointsTreeName.Checked)
                    return VDECommon.NamesPointsShowModes.NamesPointsShowModeName;
                if (rbNamePointsTreeCode.Checked)
                    return VDECommon.NamesPointsShowModes.NamesPointsShowModeCode;
                if (rbNamePointsTreeNameCode.Checked)
                    return VDECommon.NamesPointsShowModes.NamesPointsShowModeNameCode;
                if (rbNamePointsTreeCodeName.Checked)
                    return VDECommon.NamesPointsShowModes.NamesPointsShowModeCodeName;

                return VDECommon.NamesPointsShowModes.NamesPointsShowModeName;
            }

            set
            {
                // Unknown values leave the previous radio selection in place.
                switch (value)
                {
                case VDECommon.NamesPointsShowModes.NamesPointsShowModeName:
                    // Checking a button clears the other three in gbNamePointsInTree, so the
                    // getter sees exactly this choice afterwards.
                    this.rbNamePointsTreeName.Checked = true;
                    break;
                case VDECommon.NamesPointsShowModes.NamesPointsShowModeCode:
                    this.rbNamePointsTreeCode.Checked = true;
                    break;
                case VDECommon.NamesPointsShowModes.NamesPointsShowModeNameCode:
                    this.rbNamePointsTreeNameCode.Checked = true;
                    break;
                case VDECommon.NamesPointsShowModes.NamesPointsShowModeCodeName:
                    this.rbNamePointsTreeCodeName.Checked = true;
                    break;
                }
            }
        }

        /// <summary>
        /// Trend labelling mode, with the same four-way mapping as the tree property but over
        /// gbNamePointsInTrend.
        /// </summary>
        public VDECommon.NamesPointsShowModes ShowModeNamesPointsForTrend
        {
            // Unlike the tree, the trend fallback is codes (NamesPointsShowModeCode), which matches
            // rbNamePointsTrendCode being the designer default here.
            get
            {
                // As in the tree getter, the first checked button wins; with nothing checked the
                // chain falls through to the Code fallback below.
                if (rbNamePointsTrendName.Checked)
                    return VDECommon.NamesPointsShowModes.NamesPointsShowModeName;
                if (rbNamePointsTrendCode.Checked)
                    return VDECommon.NamesPointsShowModes.NamesPointsShowModeCode;
                if (rbNamePointsTrendNameCode.Checked)
                    return VDECommon.NamesPointsShowModes.NamesPointsShowModeNameCode;
                if (rbNamePointsTrendCodeName.Checked)
                    return VDECommon.NamesPointsShowModes.NamesPointsShowModeCodeName;

                return VDECommon.NamesPointsShowModes.NamesPointsShowModeCode;
            }

            set
            {
                // Unknown values leave the previous radio selection in place.
                switch (value)
                {
                case VDECommon.NamesPointsShowModes.NamesPointsShowModeName:
                    // A setter call made right after construction replaces the designer's default
                    // Code selection.
                    this.rbNamePointsTrendName.Checked = true;
                    break;
                case VDECommon.NamesPointsShowModes.NamesPointsShowModeCode:
                    this.rbNamePointsTrendCode.Checked = true;
                    break;
                case VDECommon.NamesPointsShowModes.NamesPointsShowModeNameCode:
                    this.rbNamePointsTrendNameCode.Checked = true;
                    break;
                case VDECommon.NamesPointsShowModes.NamesPointsShowModeCodeName:
                    this.rbNamePointsTrendCodeName.Checked = true;
                    break;
                }
            }
        }

        #endregion . Show mode for Names and Points .


        /// <summary>
        /// Освободить все используемые ресурсы.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Only the managed path releases the designer container; on the finalizer path the
            // controls are not touched.
            if (disposing)
            {
                // InitializeComponent never assigns components, so it stays null here and the
                // check skips it. The child controls are released through base.Dispose instead.
                if (components != null)
                {
                    components.Dispose();
                }
            }
            // Runs on both paths so that Form can release its own resources, which include the
            // child controls when disposing is true.
            base.Dispose(disposing);
        }
        
        #region . Windows Form Designer generated code .
        /// <summary>
        /// Требуемый метод для поддержки конструктора — не изменяйте
        /// содержимое этого метода с помощью редактора кода.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DatabaseSettings));
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tpTimeInterval = new System.Windows.Forms.TabPage();
            this.timeIntervalSetupDlg1 = new Zenledor.VDE.TimeIntervalSetup();
            this.tpInspectionsShowMode = new System.Windows.Forms.TabPage();
            this.gbTrendsInspectionsMode = new System.Windows.Forms.GroupBox();
            this.rbTrendsShowStopped = new System.Windows.Forms.RadioButton();
            this.rbTrendsShowRunning = new System.Windows.Forms.RadioButton();
            this.rbTrendsShowAll = new System.Windows.Forms.RadioButton();
            this.gbSignalsInspectionsMode = new System.Windows.Forms.GroupBox();
            this.rbSignalsShowStopped = new System.Windows.Forms.RadioButton();
            this.rbSignalsShowRunning = new System.Windows.Forms.RadioButton();
            this.rbSignalsShowAll = new System.Windows.Forms.RadioButton();
            this.tpNamesPoints = new System.Windows.Forms.TabPage();
            this.gbNamePointsInTrend = new System.Windows.Forms.GroupBox();
            this.rbNamePointsTrendCodeName = new System.Windows.Forms.RadioButton();
            this.rbNamePointsTrendNameCode = new System.Windows.Forms.RadioButton();
            this.rbNamePointsTrendCode = new System.Windows.Forms.RadioButton();
            this.rbNamePointsTrendName = new System.Windows.Forms.RadioButton();
            this.gbNamePointsInTree = new System.Windows.Forms.GroupBox();
            this.rbNamePointsTreeCodeName = new System.Windows.Forms.RadioButton();
            this.rbNamePointsTreeNameCode = new System.Windows.Forms.RadioButton();
            this.rbNamePointsTreeCode = new System.Windows.Forms.RadioButton();
            this.rbNamePointsTreeName = new System.Windows.Forms.RadioButton();
            this.panel1 = new System.Windows.Forms.Panel();
            this.butCancel = new System.Windows.Forms.Button();
            this.butOK = new System.Windows.Forms.Button();
            this.tabControl1.SuspendLayout();
            this.tpTimeInterval.SuspendLayout();
            this.tpInspectionsShowMode.SuspendLayout();
            this.gbTrendsInspectionsMode.SuspendLayout();
            this.gbSignalsInspectionsMode.SuspendLayout();
            this.tpNamesPoints.SuspendLayout();
            this.gbNamePointsInTrend.SuspendLayout();
            this.gbNamePointsInTree.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.tpTimeInterval);
            this.tabControl1.Controls.Add(this.tpInspectionsShowMode);
            this.tabControl1.Controls.Add(this.tpNamesPoints);
            this.tabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl1.Location = new System.Drawing.Point(0, 0);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(336, 306);
            this.tabControl1.TabIndex = 0;
            // 
            // tpTimeInterval
            // 
            this.tpTimeInterval.Controls.Add(this.timeIntervalSetupDlg1);
            this.tpTimeInterval.Location = new System.Drawing.Point(4, 22);
            this.tpTimeInterval.Name = "tpTimeInterval";
            this.tpTimeInterval.Padding = new System.Windows.Forms.Padding(3);
            this.tpTimeInterval.Size = new System.Drawing.Size(328, 280);
            this.tpTimeInterval.TabIndex = 0;
            this.tpTimeInterval.Text = "tabPage1";
            this.tpTimeInterval.UseVisualStyleBackColor = true;
            // 
            // timeIntervalSetupDlg1
            // 
            this.timeIntervalSetupDlg1.Location = new System.Drawing.Point(8, 6);
            this.timeIntervalSetupDlg1.Name = "timeIntervalSetupDlg1";
            this.timeIntervalSetupDlg1.Size = new System.Drawing.Size(322, 282);
            this.timeIntervalSetupDlg1.TabIndex = 0;
            this.timeIntervalSetupDlg1.TimeIntervalForDataAnalysis = new Zenledor.VDEConnectivity.TimeIntervalForDataAnalysis();
            // 
            // tpInspectionsShowMode
            // 
            this.tpInspectionsShowMode.Controls.Add(this.gbTrendsInspectionsMode);
            this.tpInspectionsShowMode.Controls.Add(this.gbSignalsInspectionsMode);
            this.tpInspectionsShowMode.Location = new System.Drawing.Point(4, 22);
            this.tpInspectionsShowMode.Name = "tpInspectionsShowMode";
            this.tpInspectionsShowMode.Padding = new System.Windows.Forms.Padding(3);
            this.tpInspectionsShowMode.Size = new System.Drawing.Size(328, 280);
            this.tpInspectionsShowMode.TabIndex = 1;
            this.tpInspectionsShowMode.Text = "tabPage2";
            this.tpInspectionsShowMode.UseVisualStyleBackColor = true;
            // 
            // gbTrendsInspectionsMode
            // 
            this.gbTrendsInspectionsMode.Controls.Add(this.rbTrendsShowStopped);
            this.gbTrendsInspectionsMode.Controls.Add(this.rbTrendsShowRunning);
            this.gbTrendsInspectionsMode.Controls.Add(this.rbTrendsShowAll);
            this.gbTrendsInspectionsMode.Location = new System.Drawing.Point(8, 103);
            this.gbTrendsInspectionsMode.Name = "gbTrendsInspectionsMode";
            this.gbTrendsInspectionsMode.Size = new System.Drawing.Size(308, 96);
            this.gbTrendsInspectionsMode.TabIndex = 1;
            this.gbTrendsInspectionsMode.TabStop = false;
            this.gbTrendsInspectionsMode.Text = "groupBox2";
            // 
            // rbTrendsShowStopped
            // 
            this.rbTrendsShowStopped.AutoSize = true;
            this.rbTrendsShowStopped.Location = new System.Drawing.Point(10, 66);
            this.rbTrendsShowStopped.Name = "rbTrendsShowStopped";
            this.rbTrendsShowStopped.Size = new System.Drawing.Size(85, 17);
            this.rbTrendsShowStopped.TabIndex = 5;
            this.rbTrendsShowStopped.Text = "radioButton3";
            this.rbTrendsShowStopped.UseVisualStyleBackColor = true;
            // 
            // rbTrendsShowRunning
            // 
            this.rbTrendsShowRunning.AutoSize = true;
            this.rbTrendsShowRunning.Location = new System.Drawing.Point(10, 43);
            this.rbTrendsShowRunning.Name = "rbTrendsShowRunning";
            this.rbTrendsShowRunning.Size = new System.Drawing.Size(85, 17);
            this.rbTrendsShowRunning.TabIndex = 4;
            this.rbTrendsShowRunning.Text = "radioButton2";
            this.rbTrendsShowRunning.UseVisualStyleBackColor = true;
            // 
            // rbTrendsShowAll
            // 
            this.rbTrendsShowAll.AutoSize = true;
            this.rbTrendsShowAll.Checked = true;
            this.rbTrendsShowAll.Location = new System.Drawing.Point(10, 20);
            this.rbTrendsShowAll.Name = "rbTrendsShowAll";
            this.rbTrendsShowAll.Size = new System.Drawing.Size(85, 17);
            this.rbTrendsShowAll.TabIndex = 3;
            this.rbTrendsShowAll.TabStop = true;
            this.rbTrendsShowAll.Text = "radioButton1";
            this.rbTrendsShowAll.UseVisualStyleBackColor = true;
            // 
            // gbSignalsInspectionsMode
            // 
            this.gbSignalsInspectionsMode.Controls.Add(this.rbSignalsShowStopped);
            this.gbSignalsInspectionsMode.Controls.Add(this.rbSignalsShowRunning);
            this.gbSignalsInspectionsMode.Controls.Add(this.rbSignalsShowAll);
            this.gbSignalsInspectionsMode.Location = new System.Drawing.Point(8, 6);
            this.gbSignalsInspectionsMode.Name = "gbSignalsInspectionsMode";
            this.gbSignalsInspectionsMode.Size = new System.Drawing.Size(308, 91);
            this.gbSignalsInspectionsMode.TabIndex = 0;
            this.gbSignalsInspectionsMode.TabStop = false;
            this.gbSignalsInspectionsMode.Text = "groupBox1";
            // 
            // rbSignalsShowStopped
            // 
            this.rbSignalsShowStopped.AutoSize = true;
            this.rbSignalsShowStopped.Location = new System.Drawing.Point(10, 65);
            this.rbSignalsShowStopped.Name = "rbSignalsShowStopped";
            this.rbSignalsShowStopped.Size = new System.Drawing.Size(85, 17);
            this.rbSignalsShowStopped.TabIndex = 2;
            this.rbSignalsShowStopped.Text = "radioButton3";
            this.rbSignalsShowStopped.UseVisualStyleBackColor = true;
            // 
            // rbSignalsShowRunning
            // 
            this.rbSignalsShowRunning.AutoSize = true;
            this.rbSignalsShowRunning.Location = new System.Drawing.Point(10, 42);
            this.rbSignalsShowRunning.Name = "rbSignalsShowRunning";
            this.rbSignalsShowRunning.Size = new System.Drawing.Size(85, 17);
            this.rbSignalsShowRunning.TabIndex = 1;
            this.rbSignalsShowRunning.Text = "radioButton2";
            this.rbSignalsShowRunning.UseVisualStyleBackColor = true;
            // 
            // rbSignalsShowAll
            // 
            this.rbSignalsShowAll.AutoSize = true;
            this.rbSignalsShowAll.Checked = true;
            this.rbSignalsShowAll.Location = new System.Drawing.Point(10, 19);
            this.rbSignalsShowAll.Name = "rbSignalsShowAll";
            this.rbSignalsShowAll.Size = new System.Drawing.Size(85, 17);
            this.rbSignalsShowAll.TabIndex = 0;
            this.rbSignalsShowAll.TabStop = true;
            this.rbSignalsShowAll.Text = "radioButton1";
            this.rbSignalsShowAll.UseVisualStyleBackColor = true;
            // 
            // tpNamesPoints
            // 
            this.tpNamesPoints.Controls.Add(this.gbNamePointsInTrend);
            this.tpNamesPoints.Controls.Add(this.gbNamePointsInTree);
            this.tpNamesPoints.Location = new System.Drawing.Point(4, 22);
            this.tpNamesPoints.Name = "tpNamesPoints";
            this.tpNamesPoints.Size = new System.Drawing.Size(328, 280);
            this.tpNamesPoints.TabIndex = 2;
            this.tpNamesPoints.Text = "tabPage3";
            this.tpNamesPoints.UseVisualStyleBackColor = true;
            // 
            // gbNamePointsInTrend
            // 
            this.gbNamePointsInTrend.Controls.Add(this.rbNamePointsTrendCodeName);
            this.gbNamePointsInTrend.Controls.Add(this.rbNamePointsTrendNameCode);
            this.gbNamePointsInTrend.Controls.Add(this.rbNamePointsTrendCode);
            this.gbNamePointsInTrend.Controls.Add(this.rbNamePointsTrendName);
            this.gbNamePointsInTrend.Location = new System.Drawing.Point(8, 124);
            this.gbNamePointsInTrend.Name = "gbNamePointsInTrend";
            this.gbNamePointsInTrend.Size = new System.Drawing.Size(311, 113);
            this.gbNamePointsInTrend.TabIndex = 1;
            this.gbNamePointsInTrend.TabStop = false;
            this.gbNamePointsInTrend.Text = "groupBox2";
            // 
            // rbNamePointsTrendCodeName
            // 
            this.rbNamePointsTrendCodeName.AutoSize = true;
            this.rbNamePointsTrendCodeName.Location = new System.Drawing.Point(7, 89);
            this.rbNamePointsTrendCodeName.Name = "rbNamePointsTrendCodeName";
            this.rbNamePointsTrendCodeName.Size = new System.Drawing.Size(85, 17);
            this.rbNamePointsTrendCodeName.TabIndex = 3;
            this.rbNamePointsTrendCodeName.Text = "radioButton8";
            this.rbNamePointsTrendCodeName.UseVisualStyleBackColor = true;
            // 
            // rbNamePointsTrendNameCode
            // 
            this.rbNamePointsTrendNameCode.AutoSize = true;
            this.rbNamePointsTrendNameCode.Location = new System.Drawing.Point(7, 66);
            this.rbNamePointsTrendNameCode.Name = "rbNamePointsTrendNameCode";
            this.rbNamePointsTrendNameCode.Size = new System.Drawing.Size(85, 17);
            this.rbNamePointsTrendNameCode.TabIndex = 2;
            this.rbNamePointsTrendNameCode.Text = "radioButton7";
            this.rbNamePointsTrendNameCode.UseVisualStyleBackColor = true;
            // 
            // rbNamePointsTrendCode
            // 
            this.rbNamePointsTrendCode.AutoSize = true;
            this.rbNamePointsTrendCode.Checked = true;
            this.rbNamePointsTrendCode.Location = new System.Drawing.Point(7, 43);
            this.rbNamePointsTrendCode.Name = "rbNamePointsTrendCode";
            this.rbNamePointsTrendCode.Size = new System.Drawing.Size(85, 17);
            this.rbNamePointsTrendCode.TabIndex = 1;
            this.rbNamePointsTrendCode.TabStop = true;
            this.rbNamePointsTrendCode.Text = "radioButton6";
            this.rbNamePointsTrendCode.UseVisualStyleBackColor = true;
            // 
            // rbNamePointsTrendName
            // 
            this.rbNamePointsTrendName.AutoSize = true;
            this.rbNamePointsTrendName.Location = new System.Drawing.Point(7, 20);
            this.rbNamePointsTrendName.Name = "rbNamePointsTrendName";
            this.rbNamePointsTrendName.Size = new System.Drawing.Size(85, 17);
            this.rbNamePointsTrendName.TabIndex = 0;
            this.rbNamePointsTrendName.Text = "radioButton5";
            this.rbNamePointsTrendName.UseVisualStyleBackColor = true;
            // 
            // gbNamePointsInTree
            // 
            this.gbNamePointsInTree.Controls.Add(this.rbNamePointsTreeCodeName);
            this.gbNamePointsInTree.Controls.Add(this.rbNamePointsTreeNameCode);
            this.gbNamePointsInTree.Controls.Add(this.rbNamePointsTreeCode);
            this.gbNamePointsInTree.Controls.Add(this.rbNamePointsTreeName);
            this.gbNamePointsInTree.Location = new System.Drawing.Point(9, 4);
            this.gbNamePointsInTree.Name = "gbNamePointsInTree";
            this.gbNamePointsInTree.Size = new System.Drawing.Size(311, 114);
            this.gbNamePointsInTree.TabIndex = 0;
            this.gbNamePointsInTree.TabStop = false;
            this.gbNamePointsInTree.Text = "groupBox1";
            // 
            // rbNamePointsTreeCodeName
            // 
            this.rbNamePointsTreeCodeName.AutoSize = true;
            this.rbNamePointsTreeCodeName.Location = new System.Drawing.Point(7, 89);
            this.rbNamePointsTreeCodeName.Name = "rbNamePointsTreeCodeName";
            this.rbNamePointsTreeCodeName.Size = new System.Drawing.Size(85, 17);
            this.rbNamePointsTreeCodeName.TabIndex = 3;
            this.rbNamePointsTreeCodeName.TabStop = true;
            this.rbNamePointsTreeCodeName.Text = "radioButton4";
            this.rbNamePointsTreeCodeName.UseVisualStyleBackColor = true;
            // 
            // rbNamePointsTreeNameCode
            // 
            this.rbNamePointsTreeNameCode.AutoSize = true;
            this.rbNamePointsTreeNameCode.Location = new System.Drawing.Point(7, 66);
            this.rbNamePointsTreeNameCode.Name = "rbNamePointsTreeNameCode";
            this.rbNamePointsTreeNameCode.Size = new System.Drawing.Size(85, 17);
            this.rbNamePointsTreeNameCode.TabIndex = 2;
            this.rbNamePointsTreeNameCode.TabStop = true;
            this.rbNamePointsTreeNameCode.Text = "radioButton3";
            this.rbNamePointsTreeNameCode.UseVisualStyleBackColor = true;
            // 
            // rbNamePointsTreeCode
            // 
            this.rbNamePointsTreeCode.AutoSize = true;
            this.rbNamePointsTreeCode.Location = new System.Drawing.Point(7, 42);
            this.rbNamePointsTreeCode.Name = "rbNamePointsTreeCode";
            this.rbNamePointsTreeCode.Size = new System.Drawing.Size(85, 17);
            this.rbNamePointsTreeCode.TabIndex = 1;
            this.rbNamePointsTreeCode.TabStop = true;
            this.rbNamePointsTreeCode.Text = "radioButton2";
            this.rbNamePointsTreeCode.UseVisualStyleBackColor = true;
            // 
            // rbNamePointsTreeName
            // 
            this.rbNamePointsTreeName.AutoSize = true;
            this.rbNamePointsTreeName.Checked = true;
            this.rbNamePointsTreeName.Location = new System.Drawing.Point(7, 19);
            this.rbNamePointsTreeName.Name = "rbNamePointsTreeName";
            this.rbNamePointsTreeName.Size = new System.Drawing.Size(85, 17);
            this.rbNamePointsTreeName.TabIndex = 0;
            this.rbNamePointsTreeName.TabStop = true;
            this.rbNamePointsTreeName.Text = "radioButton1";
            this.rbNamePointsTreeName.UseVisualStyleBackColor = true;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.butCancel);
            this.panel1.Controls.Add(this.butOK);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel1.Location = new System.Drawing.Point(0, 306);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(336, 34);
            this.panel1.TabIndex = 1;
            // 
            // butCancel
            // 
            this.butCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.butCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.butCancel.Location = new System.Drawing.Point(254, 7);
            this.butCancel.Name = "butCancel";
            this.butCancel.Size = new System.Drawing.Size(75, 23);
            this.butCancel.TabIndex = 4;
            this.butCancel.Text = "_Отмена";
            this.butCancel.UseVisualStyleBackColor = true;
            // 
            // butOK
            // 
            this.butOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.butOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.butOK.Location = new System.Drawing.Point(173, 7);
            this.butOK.Name = "butOK";
            this.butOK.Size = new System.Drawing.Size(75, 23);
            this.butOK.TabIndex = 3;
            this.butOK.Text = "_OK";
            this.butOK.UseVisualStyleBackColor = true;
            // 
            // DatabaseSettings
            // 
            this.AcceptButton = this.butOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.butCancel;
            this.ClientSize = new System.Drawing.Size(336, 340);
            this.Controls.Add(this.tabControl1);
            this.Controls.Add(this.panel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DatabaseSettings";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "_Настройки анализа данных для текущей БД";
            this.tabControl1.ResumeLayout(false);
            this.tpTimeInterval.ResumeLayout(false);
            this.tpInspectionsShowMode.ResumeLayout(false);
            this.gbTrendsInspectionsMode.ResumeLayout(false);
            this.gbTrendsInspectionsMode.PerformLayout();
            this.gbSignalsInspectionsMode.ResumeLayout(false);
            this.gbSignalsInspectionsMode.PerformLayout();
            this.tpNamesPoints.ResumeLayout(false);
            this.gbNamePointsInTrend.ResumeLayout(false);
            this.gbNamePointsInTrend.PerformLayout();
            this.gbNamePointsInTree.ResumeLayout(false);
            this.gbNamePointsInTree.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
