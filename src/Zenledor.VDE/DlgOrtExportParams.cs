/*
 * Lets the user pick which points to export and a destination file, and hands both back to the
 * caller. The constructor fills the checked list and a parallel list of flags. Load then reads the
 * folder and file name from application settings, checks either one point or all of them, and
 * switches the OK rules on. After that, a click on the list sets m_NeedUpdate so that ItemCheck
 * keeps the select-all box and the OK button in step, while the select-all box changes items in
 * bulk with that handler off. Browsing writes the chosen folder and name back to settings, and
 * butOk_Click gathers the checked names before closing with OK.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;

namespace Zenledor.VDE
{
    /// <summary>
    /// Export dialog: the caller reads Destination and m_ChoosedPointsNames after it closes with
    /// DialogResult.OK. Folder and file name are kept in application settings, so they carry over
    /// between uses.
    /// </summary>
    internal class DlgOrtExportParams : System.Windows.Forms.Form
    {
        private System.Windows.Forms.Button butOk;
        private System.Windows.Forms.Button butCancel;
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Set once in the constructor and read only by Load, to choose between checking one point
        /// and checking all of them.
        /// </summary>
        private readonly bool m_NodeIsPoint;
        /// <summary>
        /// Gate read by EnforceRules: Suspend makes it return at once without touching the OK
        /// button.
        /// </summary>
        private enum RulesGuard { Suspend, Enforce }
        /// <summary>
        /// Starts as Suspend, the enum's first and default value, until Load switches it to Enforce
        /// at its end.
        /// </summary>
        private RulesGuard m_Rules;

        #region Locals
        private string m_PointName;
        private string m_DlgTitle;
        private string m_ImportFilter;

        /// <summary>
        /// Filled only by butOk_Click, which clears it first, so pressing OK again after answering
        /// No does not add duplicate names.
        /// </summary>
        public List<string> m_ChoosedPointsNames;
        /// <summary>
        /// One flag per list item at the same index; only the ItemCheck handler writes to it.
        /// </summary>
        private List<bool> m_ChoosedPointsIndexes;
        /// <summary>
        /// False until the first click on the list; SelectAllBox_Click resets it to false.
        /// </summary>
        private bool m_NeedUpdate;
        private System.Windows.Forms.Label lblSaveAs;
        private System.Windows.Forms.Panel pnlExportContent;
        private System.Windows.Forms.Panel pnlSaveAsContent;
        private System.Windows.Forms.TextBox txtFileName;
        private System.Windows.Forms.Button butBrowseForFile;
        private System.Windows.Forms.CheckedListBox chklstORTPointsList;
        private System.Windows.Forms.CheckBox chkSelectAllBox;
        private System.Windows.Forms.Label lblPointsExportedText;
        /// <summary>
        /// When non-empty, Load copies it over the remembered file name.
        /// </summary>
        private readonly string m_singleExportFileName;
        #endregion;
        #region Controls
        private System.Windows.Forms.SaveFileDialog sfdBrowseForFile;
        /// <summary>
        /// Shows the path passed to the constructor with a path ellipsis and a tooltip; the path is
        /// not used to build Destination.
        /// </summary>
        private ToolTipLabel ttlblExportMachineName;
        #endregion;

        /// <summary>
        /// selectedNodeIsMachine is stored in m_NodeIsPoint; when true, Load checks only the point
        /// whose name equals Name. Every entry of Point_Names gets one list item and one false slot
        /// in m_ChoosedPointsIndexes, so both stay the same length.
        /// </summary>
        public DlgOrtExportParams(bool selectedNodeIsMachine, List<string> Point_Names, string Name, string path, string title, string importFilter, string singleExportFileName)
        {
            
            m_NodeIsPoint = selectedNodeIsMachine;
            
            // Creates the list, the label and the save dialog, so it must run before the lines
            // below use them.
            InitializeComponent();

            m_PointName = Name;
            m_DlgTitle = title;
            m_ImportFilter = importFilter;
            m_NeedUpdate = false;

            m_ChoosedPointsNames = new List<string>();
            m_ChoosedPointsIndexes = new List<bool>();

            this.ttlblExportMachineName.Caption = path;

            m_singleExportFileName = singleExportFileName;

            for (int i = 0; i < Point_Names.Count; i++)
            {
                m_ChoosedPointsIndexes.Add(false);
                this.chklstORTPointsList.Items.Add(Point_Names[i]);
            }
            // Replaces the SaveFileDialog made in InitializeComponent; Load and the browse handler
            // configure this new instance.
            sfdBrowseForFile = new SaveFileDialog();
        }

        private void DlgORTExportParams_Load(object sender, System.EventArgs e)
        {
            // A non-empty singleExportFileName replaces the remembered file name before the text
            // box is filled from settings.
            if (!string.IsNullOrEmpty(m_singleExportFileName))
            {
                Properties.Settings.Default.ExportInspections_Storage_File = m_singleExportFileName;
            }

            // Rules stay suspended while Load sets check states, so EnforceRules does nothing in
            // between; they are switched on and applied once at the end.
            m_Rules = RulesGuard.Suspend;
            string exportFolder = Properties.Settings.Default.ExportInspections_Storage_Folder;
            // An empty or vanished remembered folder falls back to the process's current
            // directory, so Path.Combine always gets a folder.
            if (string.IsNullOrEmpty(exportFolder) || !Directory.Exists(exportFolder))
            {
                Properties.Settings.Default.ExportInspections_Storage_Folder = Directory.GetCurrentDirectory();
            }

            // Read again because the fallback above may have replaced the stored folder.
            exportFolder = Properties.Settings.Default.ExportInspections_Storage_Folder;
            string exportFile = Properties.Settings.Default.ExportInspections_Storage_File;
            // With no remembered file name the box stays empty, which keeps OK disabled until a
            // file is chosen.
            txtFileName.Text = !string.IsNullOrEmpty(exportFile) ? Path.Combine(exportFolder, exportFile) : "";

            Text = m_DlgTitle;
            // Captions come from resource strings and override the designer texts.
            butOk.Text = ResourceLoaderStr.GetString("butOKText");
            butCancel.Text = ResourceLoaderStr.GetString("butCancelText");

            chkSelectAllBox.Text = ResourceLoaderStr.GetString("mnuSelectAllText");
            lblSaveAs.Text = ResourceLoaderStr.GetString("ORTFileExportDlg_SaveToFile");
            lblPointsExportedText.Text = ResourceLoaderStr.GetString("ORTFileExportDlg_PointsExportedText");

            // With AddExtension on, a name typed without an extension gets the filter's extension.
            sfdBrowseForFile.AddExtension = true;
            sfdBrowseForFile.ValidateNames = true;
            
            if (m_NodeIsPoint) // Selected node is a point
            {
                // m_NeedUpdate is still false here, so the ItemCheck handler ignores these
                // programmatic changes. Every item named m_PointName is checked; with duplicates
                // the last one is scrolled to and selected.
                for (int i = 0; i < chklstORTPointsList.Items.Count; i++)
                {
                    // Each item is unchecked first, so only items matching m_PointName stay
                    // checked.
                    chklstORTPointsList.SetItemChecked(i, false);
                    if (chklstORTPointsList.Items[i].Equals(m_PointName))
                    {
                        chklstORTPointsList.SetItemChecked(i,true);
                        chklstORTPointsList.TopIndex = i;
                        chklstORTPointsList.SelectedIndex = i;
                    }
                }
                chklstORTPointsList.Update();

                // Indeterminate marks a partial selection, even when the list holds only this one
                // point.
                chkSelectAllBox.CheckState = CheckState.Indeterminate;
                // Set here from the path alone; EnforceRules at the end of Load also takes the
                // checked count into account.
                butOk.Enabled = !string.IsNullOrEmpty(txtFileName.Text);
            }
            else  // Selected node is a machine
            {
                for (int i = 0; i < chklstORTPointsList.Items.Count; i++)
                    chklstORTPointsList.SetItemChecked(i, true);
                // With an empty list nothing gets checked, so EnforceRules below disables OK
                // because CheckedIndices is empty.
                chkSelectAllBox.CheckState = CheckState.Checked;
            }

            m_Rules = RulesGuard.Enforce;
            // One recompute now that the check states are final. Example: path set and one point
            // checked gives OK enabled.
            EnforceRules();
        }

        private void DlgORTExportParams_FormClosing(object sender, FormClosingEventArgs e)
        {
            // FormClosing runs on every close, Cancel included. An empty box leaves the setting
            // unchanged, and only the name part of the path is stored, not the folder.
            if (!string.IsNullOrEmpty(txtFileName.Text))
            {
                Properties.Settings.Default.ExportInspections_Storage_File = Path.GetFileName(txtFileName.Text);
            }
        }

        /// <summary>
        /// OK needs both a file path and at least one checked point.
        /// </summary>
        private void EnforceRules()
        {
            if (m_Rules == RulesGuard.Suspend)
            {
                return;
            }
            // Pending layout is flushed, then held while OK changes, and resumed with an immediate
            // layout pass.
            PerformLayout();
            SuspendLayout();

            // Example: a path is set but 0 points are checked, so OK is disabled.
            butOk.Enabled = !string.IsNullOrEmpty(txtFileName.Text) && chklstORTPointsList.CheckedIndices.Count > 0;
            ResumeLayout(true);
        }

        /// <summary>
        /// Adds ".zip" to the stored file name when it is missing, so reading this property also
        /// changes the setting. The suffix check is case-sensitive, so "a.ZIP" becomes "a.ZIP.zip".
        /// </summary>
        public string Destination
        {
            get
            {
                if(!Properties.Settings.Default.ExportInspections_Storage_File.EndsWith(".zip", StringComparison.Ordinal))
                    Properties.Settings.Default.ExportInspections_Storage_File = Properties.Settings.Default.ExportInspections_Storage_File + ".zip";

                // Built from settings rather than the text box. Both show the same folder and
                // name, because Load and browse set them from the same values; the ".zip" suffix
                // added above is the only difference.
                return Path.Combine(Properties.Settings.Default.ExportInspections_Storage_Folder, Properties.Settings.Default.ExportInspections_Storage_File);
            }
        }

        /// <summary>
        /// Gives the caller the list control itself, not a copy of its items.
        /// </summary>
        public CheckedListBox Points
        {
            get
            {
                return chklstORTPointsList;
            }
        }

        private void butBrowseForFile_Click(object sender, System.EventArgs e)
        {
            // Opens at the remembered folder with the remembered name filled in.
            sfdBrowseForFile.InitialDirectory = Properties.Settings.Default.ExportInspections_Storage_Folder;
            sfdBrowseForFile.FileName = Properties.Settings.Default.ExportInspections_Storage_File;
            sfdBrowseForFile.OverwritePrompt = true;
            sfdBrowseForFile.Title = m_DlgTitle;
            sfdBrowseForFile.Filter = m_ImportFilter;
            if (sfdBrowseForFile.ShowDialog(this) == DialogResult.OK)
            {
                // The chosen path is split into folder and name in settings, so Destination and
                // the next Load use it.
                Properties.Settings.Default.ExportInspections_Storage_Folder = Path.GetDirectoryName(sfdBrowseForFile.FileName);
                Properties.Settings.Default.ExportInspections_Storage_File = Path.GetFileName(sfdBrowseForFile.FileName);
                txtFileName.Text = sfdBrowseForFile.FileName;

                // OK is rechecked now that the box holds a path.
                m_Rules = RulesGuard.Enforce;
                EnforceRules();
            }
        }



        /// <summary>
        /// Names are gathered before the overwrite prompt. Answering No leaves DialogResult unset,
        /// so the dialog stays open for another choice.
        /// </summary>
        private void butOk_Click(object sender, System.EventArgs e)
        {
            // Cleared so that only the current checks are returned.
            m_ChoosedPointsNames.Clear();
            for (int i = 0; i < chklstORTPointsList.Items.Count; i++)
            {
                if (chklstORTPointsList.GetItemChecked(i))
                {
                    // Each item is the string added in the constructor, so ToString gives that
                    // point name back.
                    m_ChoosedPointsNames.Add(chklstORTPointsList.Items[i].ToString());
                }
            }

            if (File.Exists(txtFileName.Text))
            {
                // The default button is No, so pressing Enter does not overwrite the file.
                if (MessageBox.Show(this,
                                    string.Format(ResourceLoaderStr.GetString("InspFileExport_FileExistsText"), Path.GetFileName(txtFileName.Text)),
                                    ResourceLoaderStr.GetString("InspFileExport_FileExistsCaption"),
                                    MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2) ==
                    DialogResult.Yes)
                {
                    DialogResult = DialogResult.OK;
                }
            }
            else
            {
                // Setting DialogResult on a modal form closes it and returns OK to the caller.
                DialogResult = DialogResult.OK;
            }
        }

        private void txtFileName_TextChanged(object sender, System.EventArgs e)
        {
            // Forces a layout pass on the save-as panel after the path text changes.
            pnlSaveAsContent.SuspendLayout();
            pnlSaveAsContent.ResumeLayout(true);
        }

        /// <summary>
        /// ItemCheck fires before the item's state changes, so CheckedIndices still holds the old
        /// state and e.NewValue gives the new one. Only changes made after a click on the list are
        /// handled, because m_NeedUpdate is set in ORTPointsList_Click.
        /// </summary>
        private void ORTPointsList_ItemCheck(object sender, System.Windows.Forms.ItemCheckEventArgs e)
        {
            if (m_NeedUpdate)
            {
                for (int i = 0; i < chklstORTPointsList.Items.Count; i++)
                {
                    // Copies the states from before the change into the flag list; the changing
                    // index is then set from e.NewValue below.
                    m_ChoosedPointsIndexes[i] = chklstORTPointsList.GetItemChecked(i);
                }
                if (e.NewValue == CheckState.Unchecked)
                {
                    m_ChoosedPointsIndexes[e.Index] = false;

                    int CheckedCount = -1;
                    
                    // The old count minus the item being unchecked. Example: 3 checked before, 2
                    // after.
                    CheckedCount = chklstORTPointsList.CheckedIndices.Count - 1; // текущее состояние убранного чека

                    butOk.Enabled = !string.IsNullOrEmpty(txtFileName.Text) && CheckedCount > 0;

                    // Example: 1 checked before, and unchecking it gives 0, so select-all becomes
                    // Unchecked and OK is disabled.
                    if (CheckedCount > 0)
                    {
                        chkSelectAllBox.CheckState = CheckState.Indeterminate;
                        butOk.Enabled = !string.IsNullOrEmpty(txtFileName.Text);
                    }
                    else
                    {
                        chkSelectAllBox.CheckState = CheckState.Unchecked;
                        butOk.Enabled = false;
                    }

                    return;
                }

                // если будет проставлен чек, то определяю нужно ли обновлять SelAllCheckbox
                if (chklstORTPointsList.CheckedIndices.Count == chklstORTPointsList.Items.Count - 1)
                { // CheckedIndices.Count - значение до проставления чека
                    chkSelectAllBox.CheckState = CheckState.Checked;
                }
                else
                {
                    chkSelectAllBox.CheckState = CheckState.Indeterminate;
                }

                // The flag for the item being checked is set here, since the copy above held its
                // old unchecked state.
                m_ChoosedPointsIndexes[e.Index] = true;
                butOk.Enabled = !string.IsNullOrEmpty(txtFileName.Text);
            }
            
        }

        /// <summary>
        /// The list handler is turned off so the bulk changes below do not update the select-all
        /// box one item at a time. It switches back on at the next click on the list.
        /// </summary>
        private void SelectAllBox_Click(object sender, System.EventArgs e)
        {
            m_NeedUpdate = false;

            // A ThreeState box with AutoCheck has already moved to its next state when Click
            // fires, so this reads the state after the click.
            if (chkSelectAllBox.CheckState == CheckState.Checked)
            {
                for (int i = 0; i < chklstORTPointsList.Items.Count; i++) // всем ставлю галки
                {
                    chklstORTPointsList.SetItemCheckState(i, CheckState.Checked);
                }

                butOk.Enabled = !string.IsNullOrEmpty(txtFileName.Text);
            }
            else if (chkSelectAllBox.CheckState == CheckState.Unchecked)
            { 
                for (int i = 0; i < chklstORTPointsList.Items.Count; i++) // всем убираю галки
                {
                    chklstORTPointsList.SetItemCheckState(i, CheckState.Unchecked);
                }

                butOk.Enabled = false;
            }
            else if (chkSelectAllBox.CheckState == CheckState.Indeterminate)
            {
                // Clicking a Checked box moves it to Indeterminate, which is handled here as clear
                // all. Example: all checked, click, then every item is unchecked and the box is
                // forced to Unchecked.
                chkSelectAllBox.CheckState = CheckState.Unchecked;
                
                for (int i = 0; i < chklstORTPointsList.Items.Count; i++)
                {
                    chklstORTPointsList.SetItemCheckState(i, CheckState.Unchecked);
                }

                butOk.Enabled = false;
            }
        }


        /// <summary>
        /// This marks the next ItemCheck as coming from the user. CheckOnClick is on, so one click
        /// checks the item.
        /// </summary>
        private void ORTPointsList_Click(object sender, System.EventArgs e)
        {
            m_NeedUpdate = true;

            // The box state is recomputed from the list's own checked count, so it does not depend
            // on ItemCheck having done its work. Example: 2 of 5 checked gives Indeterminate.
            int checkedCount = chklstORTPointsList.CheckedIndices.Count;
            if (checkedCount == 0)
            {
                chkSelectAllBox.CheckState = CheckState.Unchecked;
            }
            else if (checkedCount == chklstORTPointsList.Items.Count)
            {
                chkSelectAllBox.CheckState = CheckState.Checked;
            }
            else
            {
                chkSelectAllBox.CheckState = CheckState.Indeterminate;
            }
            // Also refreshes OK, which covers the first click, when ItemCheck ran with
            // m_NeedUpdate still false.
            EnforceRules();
        }

        protected override void Dispose(bool disposing)
        {
            // The component container is released only on the disposing path; the base class
            // disposes the controls.
            if (disposing)
            {
                if (components != null) 
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout: OK is the AcceptButton and Cancel, which carries DialogResult.Cancel,
        /// is the CancelButton, so Enter and Esc map to them. The path box is read-only, so its
        /// text changes only through Load or browse. The select-all box is ThreeState, and the list
        /// checks items on click.
        /// </summary>
        private void InitializeComponent()
        {
            System.Windows.Forms.Label lblHline3;
            System.Windows.Forms.Label lblHline4;
            this.components = new System.ComponentModel.Container();
            this.butOk = new System.Windows.Forms.Button();
            this.butCancel = new System.Windows.Forms.Button();
            lblHline3 = new System.Windows.Forms.Label();
            lblHline4 = new System.Windows.Forms.Label();
            this.lblSaveAs = new System.Windows.Forms.Label();
            this.pnlExportContent = new System.Windows.Forms.Panel();
            this.ttlblExportMachineName = new Zenledor.VDE.ToolTipLabel();
            this.chkSelectAllBox = new System.Windows.Forms.CheckBox();
            this.chklstORTPointsList = new System.Windows.Forms.CheckedListBox();
            this.lblPointsExportedText = new System.Windows.Forms.Label();
            this.pnlSaveAsContent = new System.Windows.Forms.Panel();
            this.butBrowseForFile = new System.Windows.Forms.Button();
            this.txtFileName = new System.Windows.Forms.TextBox();
            this.sfdBrowseForFile = new System.Windows.Forms.SaveFileDialog();
            this.pnlExportContent.SuspendLayout();
            this.pnlSaveAsContent.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblHline3
            // 
            lblHline3.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            lblHline3.Location = new System.Drawing.Point(14, 208);
            lblHline3.Name = "lblLine3";
            lblHline3.Size = new System.Drawing.Size(342, 2);
            lblHline3.TabIndex = 30;
            lblHline3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblHline4
            // 
            lblHline4.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            lblHline4.Location = new System.Drawing.Point(14, 260);
            lblHline4.Name = "lblLine4";
            lblHline4.Size = new System.Drawing.Size(342, 2);
            lblHline4.TabIndex = 38;
            lblHline4.Text = "label1";
            // 
            // butOk
            // 
            this.butOk.Location = new System.Drawing.Point(198, 273);
            this.butOk.Name = "butOk";
            this.butOk.Size = new System.Drawing.Size(75, 23);
            this.butOk.TabIndex = 1;
            this.butOk.Text = "ОК";
            this.butOk.UseVisualStyleBackColor = true;
            this.butOk.Click += new System.EventHandler(this.butOk_Click);
            // 
            // butCancel
            // 
            this.butCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.butCancel.Location = new System.Drawing.Point(279, 273);
            this.butCancel.Name = "butCancel";
            this.butCancel.Size = new System.Drawing.Size(75, 23);
            this.butCancel.TabIndex = 2;
            this.butCancel.Text = "Отмена";
            this.butCancel.UseVisualStyleBackColor = true;
            // 
            // lblSaveAs
            // 
            this.lblSaveAs.AutoSize = true;
            this.lblSaveAs.Location = new System.Drawing.Point(13, 201);
            this.lblSaveAs.Name = "lblSaveAs";
            this.lblSaveAs.Size = new System.Drawing.Size(104, 13);
            this.lblSaveAs.TabIndex = 31;
            this.lblSaveAs.Text = "Сохранить данные ";
            this.lblSaveAs.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // pnlExportContent
            // 
            this.pnlExportContent.Controls.Add(this.ttlblExportMachineName);
            this.pnlExportContent.Controls.Add(this.chkSelectAllBox);
            this.pnlExportContent.Controls.Add(this.chklstORTPointsList);
            this.pnlExportContent.Location = new System.Drawing.Point(11, 9);
            this.pnlExportContent.Name = "pnlExportContent";
            this.pnlExportContent.Size = new System.Drawing.Size(343, 191);
            this.pnlExportContent.TabIndex = 35;
            // 
            // ttlblExportMachineName
            // 
            this.ttlblExportMachineName.AutoSize = true;
            this.ttlblExportMachineName.BackColor = System.Drawing.Color.Transparent;
            this.ttlblExportMachineName.Caption = "ToolTipLabel";
            this.ttlblExportMachineName.Ellipsis = Zenledor.VDE.ToolTipLabel.enumEllipsisValue.PathEllipsis;
            this.ttlblExportMachineName.Location = new System.Drawing.Point(17, 16);
            this.ttlblExportMachineName.Name = "ttlblExportMachineName";
            this.ttlblExportMachineName.ShowToolTip = true;
            this.ttlblExportMachineName.Size = new System.Drawing.Size(300, 21);
            this.ttlblExportMachineName.TabIndex = 6;
            this.ttlblExportMachineName.VerticalAlign = Zenledor.VDE.ToolTipLabel.enumVerticalAlign.AlignCenter;
            // 
            // chkSelectAllBox
            // 
            this.chkSelectAllBox.AutoSize = true;
            this.chkSelectAllBox.Location = new System.Drawing.Point(3, 171);
            this.chkSelectAllBox.Name = "chkSelectAllBox";
            this.chkSelectAllBox.Size = new System.Drawing.Size(45, 17);
            this.chkSelectAllBox.TabIndex = 4;
            this.chkSelectAllBox.Text = "Всё";
            this.chkSelectAllBox.ThreeState = true;
            this.chkSelectAllBox.UseVisualStyleBackColor = true;
            this.chkSelectAllBox.Click += new System.EventHandler(this.SelectAllBox_Click);
            // 
            // chklstORTPointsList
            // 
            this.chklstORTPointsList.CheckOnClick = true;
            this.chklstORTPointsList.FormattingEnabled = true;
            this.chklstORTPointsList.HorizontalScrollbar = true;
            this.chklstORTPointsList.Location = new System.Drawing.Point(3, 40);
            this.chklstORTPointsList.Name = "chklstORTPointsList";
            this.chklstORTPointsList.Size = new System.Drawing.Size(334, 124);
            this.chklstORTPointsList.TabIndex = 3;
            this.chklstORTPointsList.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.ORTPointsList_ItemCheck);
            this.chklstORTPointsList.Click += new System.EventHandler(this.ORTPointsList_Click);
            // 
            // lblPointsExportedText
            // 
            this.lblPointsExportedText.AutoSize = true;
            this.lblPointsExportedText.Location = new System.Drawing.Point(14, 9);
            this.lblPointsExportedText.Name = "lblPointsExportedText";
            this.lblPointsExportedText.Size = new System.Drawing.Size(257, 13);
            this.lblPointsExportedText.TabIndex = 5;
            this.lblPointsExportedText.Text = "Будут экпортированы следующие точки агрегата";
            // 
            // pnlSaveAsContent
            // 
            this.pnlSaveAsContent.Controls.Add(this.butBrowseForFile);
            this.pnlSaveAsContent.Controls.Add(this.txtFileName);
            this.pnlSaveAsContent.Location = new System.Drawing.Point(11, 219);
            this.pnlSaveAsContent.Name = "pnlSaveAsContent";
            this.pnlSaveAsContent.Size = new System.Drawing.Size(343, 38);
            this.pnlSaveAsContent.TabIndex = 36;
            // 
            // butBrowseForFile
            // 
            this.butBrowseForFile.Location = new System.Drawing.Point(311, 3);
            this.butBrowseForFile.Name = "butBrowseForFile";
            this.butBrowseForFile.Size = new System.Drawing.Size(26, 26);
            this.butBrowseForFile.TabIndex = 2;
            this.butBrowseForFile.Text = "...";
            this.butBrowseForFile.UseVisualStyleBackColor = true;
            this.butBrowseForFile.Click += new System.EventHandler(this.butBrowseForFile_Click);
            // 
            // txtFileName
            // 
            this.txtFileName.Location = new System.Drawing.Point(17, 7);
            this.txtFileName.Name = "txtFileName";
            this.txtFileName.ReadOnly = true;
            this.txtFileName.Size = new System.Drawing.Size(283, 20);
            this.txtFileName.TabIndex = 1;
            this.txtFileName.TextChanged += new System.EventHandler(this.txtFileName_TextChanged);
            // 
            // DlgOrtExportParams
            // 
            this.AcceptButton = this.butOk;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.butCancel;
            this.ClientSize = new System.Drawing.Size(363, 301);
            this.Controls.Add(lblHline4);
            this.Controls.Add(this.lblPointsExportedText);
            this.Controls.Add(this.pnlSaveAsContent);
            this.Controls.Add(this.lblSaveAs);
            this.Controls.Add(lblHline3);
            this.Controls.Add(this.butCancel);
            this.Controls.Add(this.butOk);
            this.Controls.Add(this.pnlExportContent);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DlgOrtExportParams";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Экспорт точек вне маршрута...";
            this.Load += new System.EventHandler(this.DlgORTExportParams_Load);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.DlgORTExportParams_FormClosing);
            this.pnlExportContent.ResumeLayout(false);
            this.pnlExportContent.PerformLayout();
            this.pnlSaveAsContent.ResumeLayout(false);
            this.pnlSaveAsContent.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
