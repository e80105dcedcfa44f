namespace Zenledor.PointEditors
{
    partial class PointParameterEditor
    {
        private System.ComponentModel.IContainer components;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.cmnuSignalMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.createSignalMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem8 = new System.Windows.Forms.ToolStripSeparator();
            this.pasteParameterMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
            this.undoMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.redoMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.cmnuSignalSubMenuCreate = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.createAverageMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.createPeakMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.creatPeakPeakMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.createCrestMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.createSkewnessMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.createKurtosisMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.createEqPeakMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.createEqPeakPeakMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.createWaveRmsMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.createFormulaMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.treView = new System.Windows.Forms.TreeView();
            this.imgList = new System.Windows.Forms.ImageList(this.components);
            this.cmnuParameterMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.createParameterMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem7 = new System.Windows.Forms.ToolStripSeparator();
            this.moveUpParameterMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.moveDownParameterMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem4 = new System.Windows.Forms.ToolStripSeparator();
            this.deleteParameterMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem5 = new System.Windows.Forms.ToolStripSeparator();
            this.copyParameterMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.pasteParameterMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem6 = new System.Windows.Forms.ToolStripSeparator();
            this.undoMenuItem4 = new System.Windows.Forms.ToolStripMenuItem();
            this.redoMenuItem4 = new System.Windows.Forms.ToolStripMenuItem();
            this.cmnuSpectrumMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.createBandMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem10 = new System.Windows.Forms.ToolStripSeparator();
            this.pasteParameterMenuItem2 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripSeparator();
            this.undoMenuItem2 = new System.Windows.Forms.ToolStripMenuItem();
            this.redoMenuItem2 = new System.Windows.Forms.ToolStripMenuItem();
            this.cmnuSpectrumSubMenuCreate = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.createAbsBandMenuItem2 = new System.Windows.Forms.ToolStripMenuItem();
            this.createRelBandPerMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.createRelBandHzMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.createRemainderMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.cmnuEnvelopeSpectrumMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.createBandMenuItem2 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem3 = new System.Windows.Forms.ToolStripSeparator();
            this.pasteParameterMenuItem3 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem11 = new System.Windows.Forms.ToolStripSeparator();
            this.undoMenuItem3 = new System.Windows.Forms.ToolStripMenuItem();
            this.redoMenuItem3 = new System.Windows.Forms.ToolStripMenuItem();
            this.cmnuEnvelopeSpectrumSubMenuCreate = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.createModulationFactorPerMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.createModulationFactorHzMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.propertyGrid = new System.Windows.Forms.PropertyGrid();
            this.splitter1 = new System.Windows.Forms.Splitter();
            this.cmnuSignalMenu.SuspendLayout();
            this.cmnuSignalSubMenuCreate.SuspendLayout();
            this.cmnuParameterMenu.SuspendLayout();
            this.cmnuSpectrumMenu.SuspendLayout();
            this.cmnuSpectrumSubMenuCreate.SuspendLayout();
            this.cmnuEnvelopeSpectrumMenu.SuspendLayout();
            this.cmnuEnvelopeSpectrumSubMenuCreate.SuspendLayout();
            this.SuspendLayout();
            // 
            // cmnuSignalMenu
            // 
            this.cmnuSignalMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.createSignalMenuItem,
            this.toolStripMenuItem8,
            this.pasteParameterMenuItem1,
            this.toolStripMenuItem1,
            this.undoMenuItem1,
            this.redoMenuItem1});
            this.cmnuSignalMenu.Name = "cmnuWaveMenu";
            this.cmnuSignalMenu.Size = new System.Drawing.Size(259, 126);
            // 
            // createSignalMenuItem
            // 
            this.createSignalMenuItem.DropDown = this.cmnuSignalSubMenuCreate;
            this.createSignalMenuItem.Name = "createSignalMenuItem";
            this.createSignalMenuItem.Size = new System.Drawing.Size(258, 22);
            this.createSignalMenuItem.Text = "createSignalMenuItem";
            // 
            // toolStripMenuItem8
            // 
            this.toolStripMenuItem8.Name = "toolStripMenuItem8";
            this.toolStripMenuItem8.Size = new System.Drawing.Size(255, 6);
            // 
            // pasteParameterMenuItem1
            // 
            this.pasteParameterMenuItem1.Name = "pasteParameterMenuItem1";
            this.pasteParameterMenuItem1.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.V)));
            this.pasteParameterMenuItem1.Size = new System.Drawing.Size(258, 22);
            this.pasteParameterMenuItem1.Text = "pasteParameterMenuItem1";
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Size = new System.Drawing.Size(255, 6);
            // 
            // undoMenuItem1
            // 
            this.undoMenuItem1.Name = "undoMenuItem1";
            this.undoMenuItem1.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Z)));
            this.undoMenuItem1.Size = new System.Drawing.Size(258, 22);
            this.undoMenuItem1.Text = "undoMenuItem1";
            // 
            // redoMenuItem1
            // 
            this.redoMenuItem1.Name = "redoMenuItem1";
            this.redoMenuItem1.ShortcutKeys = ((System.Windows.Forms.Keys)(((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Shift) 
            | System.Windows.Forms.Keys.Z)));
            this.redoMenuItem1.Size = new System.Drawing.Size(258, 22);
            this.redoMenuItem1.Text = "redoMenuItem1";
            // 
            // cmnuSignalSubMenuCreate
            // 
            this.cmnuSignalSubMenuCreate.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.createAverageMenuItem,
            this.createWaveRmsMenuItem,
            this.createPeakMenuItem,
            this.creatPeakPeakMenuItem,
            this.createCrestMenuItem,
            this.createSkewnessMenuItem,
            this.createKurtosisMenuItem,
            this.createEqPeakMenuItem,
            this.createEqPeakPeakMenuItem,
            this.createFormulaMenuItem});
            this.cmnuSignalSubMenuCreate.Name = "cmnuSignalSubMenuCreate";
            this.cmnuSignalSubMenuCreate.OwnerItem = this.createSignalMenuItem;
            this.cmnuSignalSubMenuCreate.Size = new System.Drawing.Size(225, 246);
            // 
            // createAverageMenuItem
            // 
            this.createAverageMenuItem.Name = "createAverageMenuItem";
            this.createAverageMenuItem.Size = new System.Drawing.Size(224, 22);
            this.createAverageMenuItem.Text = "createAverageMenuItem";
            // 
            // createPeakMenuItem
            // 
            this.createPeakMenuItem.Name = "createPeakMenuItem";
            this.createPeakMenuItem.Size = new System.Drawing.Size(224, 22);
            this.createPeakMenuItem.Text = "createPeakMenuItem";
            // 
            // creatPeakPeakMenuItem
            // 
            this.creatPeakPeakMenuItem.Name = "creatPeakPeakMenuItem";
            this.creatPeakPeakMenuItem.Size = new System.Drawing.Size(224, 22);
            this.creatPeakPeakMenuItem.Text = "creatPeakPeakMenuItem";
            // 
            // createCrestMenuItem
            // 
            this.createCrestMenuItem.Name = "createCrestMenuItem";
            this.createCrestMenuItem.Size = new System.Drawing.Size(224, 22);
            this.createCrestMenuItem.Text = "createCrestMenuItem";
            // 
            // createSkewnessMenuItem
            // 
            this.createSkewnessMenuItem.Name = "createSkewnessMenuItem";
            this.createSkewnessMenuItem.Size = new System.Drawing.Size(224, 22);
            this.createSkewnessMenuItem.Text = "createSkewnessMenuItem";
            // 
            // createKurtosisMenuItem
            // 
            this.createKurtosisMenuItem.Name = "createKurtosisMenuItem";
            this.createKurtosisMenuItem.Size = new System.Drawing.Size(224, 22);
            this.createKurtosisMenuItem.Text = "createKurtosisMenuItem";
            // 
            // createEqPeakMenuItem
            // 
            this.createEqPeakMenuItem.Name = "createEqPeakMenuItem";
            this.createEqPeakMenuItem.Size = new System.Drawing.Size(224, 22);
            this.createEqPeakMenuItem.Text = "createEqPeakMenuItem";
            // 
            // createEqPeakPeakMenuItem
            // 
            this.createEqPeakPeakMenuItem.Name = "createEqPeakPeakMenuItem";
            this.createEqPeakPeakMenuItem.Size = new System.Drawing.Size(224, 22);
            this.createEqPeakPeakMenuItem.Text = "createEqPeakPeakMenuItem";
            // 
            // createWaveRmsMenuItem
            // 
            this.createWaveRmsMenuItem.Name = "createWaveRmsMenuItem";
            this.createWaveRmsMenuItem.Size = new System.Drawing.Size(224, 22);
            this.createWaveRmsMenuItem.Text = "createWaveRmsMenuItem";
            // 
            // createFormulaMenuItem
            // 
            this.createFormulaMenuItem.Name = "createFormulaMenuItem";
            this.createFormulaMenuItem.Size = new System.Drawing.Size(224, 22);
            this.createFormulaMenuItem.Text = "createFormulaMenuItem";
            // 
            // treView
            // 
            this.treView.Dock = System.Windows.Forms.DockStyle.Left;
            this.treView.HideSelection = false;
            this.treView.ImageIndex = 0;
            this.treView.ImageList = this.imgList;
            this.treView.Location = new System.Drawing.Point(0, 0);
            this.treView.Name = "treView";
            this.treView.SelectedImageIndex = 0;
            this.treView.ShowNodeToolTips = true;
            this.treView.Size = new System.Drawing.Size(344, 390);
            this.treView.TabIndex = 1;
            this.treView.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treView_AfterSelect);
            this.treView.MouseDown += new System.Windows.Forms.MouseEventHandler(this.treView_MouseDown);
            this.treView.BeforeSelect += new System.Windows.Forms.TreeViewCancelEventHandler(this.treView_BeforeSelect);
            // 
            // imgList
            // 
            this.imgList.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
            this.imgList.ImageSize = new System.Drawing.Size(16, 16);
            this.imgList.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // cmnuParameterMenu
            // 
            this.cmnuParameterMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.createParameterMenuItem,
            this.toolStripMenuItem7,
            this.moveUpParameterMenuItem,
            this.moveDownParameterMenuItem,
            this.toolStripMenuItem4,
            this.deleteParameterMenuItem,
            this.toolStripMenuItem5,
            this.copyParameterMenuItem,
            this.pasteParameterMenuItem,
            this.toolStripMenuItem6,
            this.undoMenuItem4,
            this.redoMenuItem4});
            this.cmnuParameterMenu.Name = "cmnuWaveMenu";
            this.cmnuParameterMenu.Size = new System.Drawing.Size(310, 204);
            // 
            // createParameterMenuItem
            // 
            this.createParameterMenuItem.Name = "createParameterMenuItem";
            this.createParameterMenuItem.Size = new System.Drawing.Size(309, 22);
            this.createParameterMenuItem.Text = "createParameterMenuItem";
            // 
            // toolStripMenuItem7
            // 
            this.toolStripMenuItem7.Name = "toolStripMenuItem7";
            this.toolStripMenuItem7.Size = new System.Drawing.Size(306, 6);
            // 
            // moveUpParameterMenuItem
            // 
            this.moveUpParameterMenuItem.Name = "moveUpParameterMenuItem";
            this.moveUpParameterMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Up)));
            this.moveUpParameterMenuItem.Size = new System.Drawing.Size(309, 22);
            this.moveUpParameterMenuItem.Text = "moveUpParameterMenuItem";
            // 
            // moveDownParameterMenuItem
            // 
            this.moveDownParameterMenuItem.Name = "moveDownParameterMenuItem";
            this.moveDownParameterMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Down)));
            this.moveDownParameterMenuItem.Size = new System.Drawing.Size(309, 22);
            this.moveDownParameterMenuItem.Text = "moveDownParameterMenuItem";
            // 
            // toolStripMenuItem4
            // 
            this.toolStripMenuItem4.Name = "toolStripMenuItem4";
            this.toolStripMenuItem4.Size = new System.Drawing.Size(306, 6);
            // 
            // deleteParameterMenuItem
            // 
            this.deleteParameterMenuItem.Name = "deleteParameterMenuItem";
            this.deleteParameterMenuItem.ShortcutKeys = System.Windows.Forms.Keys.Delete;
            this.deleteParameterMenuItem.Size = new System.Drawing.Size(309, 22);
            this.deleteParameterMenuItem.Text = "deleteParameterMenuItem";
            // 
            // toolStripMenuItem5
            // 
            this.toolStripMenuItem5.Name = "toolStripMenuItem5";
            this.toolStripMenuItem5.Size = new System.Drawing.Size(306, 6);
            // 
            // copyParameterMenuItem
            // 
            this.copyParameterMenuItem.Name = "copyParameterMenuItem";
            this.copyParameterMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.C)));
            this.copyParameterMenuItem.Size = new System.Drawing.Size(309, 22);
            this.copyParameterMenuItem.Text = "copyParameterMenuItem";
            // 
            // pasteParameterMenuItem
            // 
            this.pasteParameterMenuItem.Name = "pasteParameterMenuItem";
            this.pasteParameterMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.V)));
            this.pasteParameterMenuItem.Size = new System.Drawing.Size(309, 22);
            this.pasteParameterMenuItem.Text = "pasteParameterMenuItem";
            // 
            // toolStripMenuItem6
            // 
            this.toolStripMenuItem6.Name = "toolStripMenuItem6";
            this.toolStripMenuItem6.Size = new System.Drawing.Size(306, 6);
            // 
            // undoMenuItem4
            // 
            this.undoMenuItem4.Name = "undoMenuItem4";
            this.undoMenuItem4.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Z)));
            this.undoMenuItem4.Size = new System.Drawing.Size(309, 22);
            this.undoMenuItem4.Text = "undoMenuItem4";
            // 
            // redoMenuItem4
            // 
            this.redoMenuItem4.Name = "redoMenuItem4";
            this.redoMenuItem4.ShortcutKeys = ((System.Windows.Forms.Keys)(((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Shift) 
            | System.Windows.Forms.Keys.Z)));
            this.redoMenuItem4.Size = new System.Drawing.Size(309, 22);
            this.redoMenuItem4.Text = "redoMenuItem4";
            // 
            // cmnuSpectrumMenu
            // 
            this.cmnuSpectrumMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.createBandMenuItem1,
            this.toolStripMenuItem10,
            this.pasteParameterMenuItem2,
            this.toolStripMenuItem2,
            this.undoMenuItem2,
            this.redoMenuItem2});
            this.cmnuSpectrumMenu.Name = "cmnuWaveMenu";
            this.cmnuSpectrumMenu.Size = new System.Drawing.Size(259, 104);
            // 
            // createBandMenuItem1
            // 
            this.createBandMenuItem1.DropDown = this.cmnuSpectrumSubMenuCreate;
            this.createBandMenuItem1.Name = "createBandMenuItem1";
            this.createBandMenuItem1.Size = new System.Drawing.Size(258, 22);
            this.createBandMenuItem1.Text = "createBandMenuItem1";
            // 
            // toolStripMenuItem10
            // 
            this.toolStripMenuItem10.Name = "toolStripMenuItem10";
            this.toolStripMenuItem10.Size = new System.Drawing.Size(255, 6);
            // 
            // pasteParameterMenuItem2
            // 
            this.pasteParameterMenuItem2.Name = "pasteParameterMenuItem2";
            this.pasteParameterMenuItem2.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.V)));
            this.pasteParameterMenuItem2.Size = new System.Drawing.Size(258, 22);
            this.pasteParameterMenuItem2.Text = "pasteParameterMenuItem2";
            // 
            // toolStripMenuItem2
            // 
            this.toolStripMenuItem2.Name = "toolStripMenuItem2";
            this.toolStripMenuItem2.Size = new System.Drawing.Size(255, 6);
            // 
            // undoMenuItem2
            // 
            this.undoMenuItem2.Name = "undoMenuItem2";
            this.undoMenuItem2.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Z)));
            this.undoMenuItem2.Size = new System.Drawing.Size(258, 22);
            this.undoMenuItem2.Text = "undoMenuItem2";
            // 
            // redoMenuItem2
            // 
            this.redoMenuItem2.Name = "redoMenuItem2";
            this.redoMenuItem2.ShortcutKeys = ((System.Windows.Forms.Keys)(((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Shift) 
            | System.Windows.Forms.Keys.Z)));
            this.redoMenuItem2.Size = new System.Drawing.Size(258, 22);
            this.redoMenuItem2.Text = "redoMenuItem2";
            // 
            // cmnuSpectrumSubMenuCreate
            // 
            this.cmnuSpectrumSubMenuCreate.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.createAbsBandMenuItem2,
            this.createRelBandPerMenuItem1,
            this.createRelBandHzMenuItem1,
            this.createRemainderMenuItem});
            this.cmnuSpectrumSubMenuCreate.Name = "cmnuSpectrumSubMenuCreate";
            this.cmnuSpectrumSubMenuCreate.OwnerItem = this.createBandMenuItem1;
            this.cmnuSpectrumSubMenuCreate.Size = new System.Drawing.Size(228, 92);
            // 
            // createAbsBandMenuItem2
            // 
            this.createAbsBandMenuItem2.Name = "createAbsBandMenuItem2";
            this.createAbsBandMenuItem2.Size = new System.Drawing.Size(227, 22);
            this.createAbsBandMenuItem2.Text = "createAbsBandMenuItem2";
            // 
            // createRelBandPerMenuItem1
            // 
            this.createRelBandPerMenuItem1.Name = "createRelBandPerMenuItem1";
            this.createRelBandPerMenuItem1.Size = new System.Drawing.Size(227, 22);
            this.createRelBandPerMenuItem1.Text = "createRelBandPerMenuItem1";
            // 
            // createRelBandHzMenuItem1
            // 
            this.createRelBandHzMenuItem1.Name = "createRelBandHzMenuItem1";
            this.createRelBandHzMenuItem1.Size = new System.Drawing.Size(227, 22);
            this.createRelBandHzMenuItem1.Text = "createRelBandHzMenuItem1";
            // 
            // createRemainderMenuItem
            // 
            this.createRemainderMenuItem.Name = "createRemainderMenuItem";
            this.createRemainderMenuItem.Size = new System.Drawing.Size(227, 22);
            this.createRemainderMenuItem.Text = "createRemainderMenuItem";
            // 
            // cmnuEnvelopeSpectrumMenu
            // 
            this.cmnuEnvelopeSpectrumMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.createBandMenuItem2,
            this.toolStripMenuItem3,
            this.pasteParameterMenuItem3,
            this.toolStripMenuItem11,
            this.undoMenuItem3,
            this.redoMenuItem3});
            this.cmnuEnvelopeSpectrumMenu.Name = "cmnuWaveMenu";
            this.cmnuEnvelopeSpectrumMenu.Size = new System.Drawing.Size(259, 104);
            // 
            // createBandMenuItem2
            // 
            this.createBandMenuItem2.DropDown = this.cmnuEnvelopeSpectrumSubMenuCreate;
            this.createBandMenuItem2.Name = "createBandMenuItem2";
            this.createBandMenuItem2.Size = new System.Drawing.Size(258, 22);
            this.createBandMenuItem2.Text = "createBandMenuItem2";
            // 
            // toolStripMenuItem3
            // 
            this.toolStripMenuItem3.Name = "toolStripMenuItem3";
            this.toolStripMenuItem3.Size = new System.Drawing.Size(255, 6);
            // 
            // pasteParameterMenuItem3
            // 
            this.pasteParameterMenuItem3.Name = "pasteParameterMenuItem3";
            this.pasteParameterMenuItem3.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.V)));
            this.pasteParameterMenuItem3.Size = new System.Drawing.Size(258, 22);
            this.pasteParameterMenuItem3.Text = "pasteParameterMenuItem3";
            // 
            // toolStripMenuItem11
            // 
            this.toolStripMenuItem11.Name = "toolStripMenuItem11";
            this.toolStripMenuItem11.Size = new System.Drawing.Size(255, 6);
            // 
            // undoMenuItem3
            // 
            this.undoMenuItem3.Name = "undoMenuItem3";
            this.undoMenuItem3.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Z)));
            this.undoMenuItem3.Size = new System.Drawing.Size(258, 22);
            this.undoMenuItem3.Text = "undoMenuItem3";
            // 
            // redoMenuItem3
            // 
            this.redoMenuItem3.Name = "redoMenuItem3";
            this.redoMenuItem3.ShortcutKeys = ((System.Windows.Forms.Keys)(((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Shift) 
            | System.Windows.Forms.Keys.Z)));
            this.redoMenuItem3.Size = new System.Drawing.Size(258, 22);
            this.redoMenuItem3.Text = "redoMenuItem3";
            // 
            // cmnuEnvelopeSpectrumSubMenuCreate
            // 
            this.cmnuEnvelopeSpectrumSubMenuCreate.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.createModulationFactorPerMenuItem,
            this.createModulationFactorHzMenuItem});
            this.cmnuEnvelopeSpectrumSubMenuCreate.Name = "cmnuEnvelopeSpectrumSubMenuCreate";
            this.cmnuEnvelopeSpectrumSubMenuCreate.OwnerItem = this.createBandMenuItem2;
            this.cmnuEnvelopeSpectrumSubMenuCreate.Size = new System.Drawing.Size(274, 48);
            // 
            // createModulationFactorPerMenuItem
            // 
            this.createModulationFactorPerMenuItem.Name = "createModulationFactorPerMenuItem";
            this.createModulationFactorPerMenuItem.Size = new System.Drawing.Size(273, 22);
            this.createModulationFactorPerMenuItem.Text = "createModulationFactorPerMenuItem";
            // 
            // createModulationFactorHzMenuItem
            // 
            this.createModulationFactorHzMenuItem.Name = "createModulationFactorHzMenuItem";
            this.createModulationFactorHzMenuItem.Size = new System.Drawing.Size(273, 22);
            this.createModulationFactorHzMenuItem.Text = "createModulationFactorHzMenuItem";
            // 
            // propertyGrid
            // 
            this.propertyGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.propertyGrid.LineColor = System.Drawing.SystemColors.Control;
            this.propertyGrid.Location = new System.Drawing.Point(347, 0);
            this.propertyGrid.Name = "propertyGrid";
            this.propertyGrid.PropertySort = System.Windows.Forms.PropertySort.Categorized;
            this.propertyGrid.Size = new System.Drawing.Size(133, 390);
            this.propertyGrid.TabIndex = 6;
            this.propertyGrid.ToolbarVisible = false;
            this.propertyGrid.PropertyValueChanged += new System.Windows.Forms.PropertyValueChangedEventHandler(this.propertyGrid_PropertyValueChanged);
            // 
            // splitter1
            // 
            this.splitter1.Location = new System.Drawing.Point(344, 0);
            this.splitter1.Name = "splitter1";
            this.splitter1.Size = new System.Drawing.Size(3, 390);
            this.splitter1.TabIndex = 5;
            this.splitter1.TabStop = false;
            // 
            // PointParameterEditor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.propertyGrid);
            this.Controls.Add(this.splitter1);
            this.Controls.Add(this.treView);
            this.Name = "PointParameterEditor";
            this.Size = new System.Drawing.Size(480, 390);
            this.cmnuSignalMenu.ResumeLayout(false);
            this.cmnuSignalSubMenuCreate.ResumeLayout(false);
            this.cmnuParameterMenu.ResumeLayout(false);
            this.cmnuSpectrumMenu.ResumeLayout(false);
            this.cmnuSpectrumSubMenuCreate.ResumeLayout(false);
            this.cmnuEnvelopeSpectrumMenu.ResumeLayout(false);
            this.cmnuEnvelopeSpectrumSubMenuCreate.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.ContextMenuStrip cmnuSignalMenu;
        private System.Windows.Forms.TreeView treView;
        private System.Windows.Forms.ImageList imgList;
        private System.Windows.Forms.ToolStripMenuItem createSignalMenuItem;
        private System.Windows.Forms.ContextMenuStrip cmnuParameterMenu;
        private System.Windows.Forms.ToolStripMenuItem deleteParameterMenuItem;
        private System.Windows.Forms.ContextMenuStrip cmnuSpectrumMenu;
        private System.Windows.Forms.ContextMenuStrip cmnuEnvelopeSpectrumMenu;
        private System.Windows.Forms.ToolStripMenuItem createBandMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem createBandMenuItem2;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem undoMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem redoMenuItem1;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem2;
        private System.Windows.Forms.ToolStripMenuItem undoMenuItem2;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem3;
        private System.Windows.Forms.ToolStripMenuItem undoMenuItem3;
        private System.Windows.Forms.ToolStripMenuItem redoMenuItem2;
        private System.Windows.Forms.ToolStripMenuItem redoMenuItem3;
        private System.Windows.Forms.ToolStripMenuItem moveUpParameterMenuItem;
        private System.Windows.Forms.ToolStripMenuItem moveDownParameterMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem4;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem5;
        private System.Windows.Forms.ToolStripMenuItem copyParameterMenuItem;
        private System.Windows.Forms.ToolStripMenuItem pasteParameterMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem6;
        private System.Windows.Forms.ToolStripMenuItem undoMenuItem4;
        private System.Windows.Forms.ToolStripMenuItem redoMenuItem4;
        private System.Windows.Forms.PropertyGrid propertyGrid;
        private System.Windows.Forms.Splitter splitter1;
        private System.Windows.Forms.ContextMenuStrip cmnuSignalSubMenuCreate;
        private System.Windows.Forms.ToolStripMenuItem createAverageMenuItem;
        private System.Windows.Forms.ToolStripMenuItem createPeakMenuItem;
        private System.Windows.Forms.ToolStripMenuItem creatPeakPeakMenuItem;
        private System.Windows.Forms.ToolStripMenuItem createCrestMenuItem;
        private System.Windows.Forms.ToolStripMenuItem createSkewnessMenuItem;
        private System.Windows.Forms.ToolStripMenuItem createKurtosisMenuItem;
        private System.Windows.Forms.ToolStripMenuItem createFormulaMenuItem;
        private System.Windows.Forms.ContextMenuStrip cmnuEnvelopeSpectrumSubMenuCreate;
        private System.Windows.Forms.ContextMenuStrip cmnuSpectrumSubMenuCreate;
        private System.Windows.Forms.ToolStripMenuItem createModulationFactorPerMenuItem;
        private System.Windows.Forms.ToolStripMenuItem createModulationFactorHzMenuItem;
        private System.Windows.Forms.ToolStripMenuItem createParameterMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem7;
        private System.Windows.Forms.ToolStripMenuItem createAbsBandMenuItem2;
        private System.Windows.Forms.ToolStripMenuItem createRelBandPerMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem createRelBandHzMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem createRemainderMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem8;
        private System.Windows.Forms.ToolStripMenuItem pasteParameterMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem pasteParameterMenuItem2;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem10;
        private System.Windows.Forms.ToolStripMenuItem pasteParameterMenuItem3;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem11;
        private System.Windows.Forms.ToolStripMenuItem createEqPeakPeakMenuItem;
        private System.Windows.Forms.ToolStripMenuItem createEqPeakMenuItem;
        private System.Windows.Forms.ToolStripMenuItem createWaveRmsMenuItem;
    }
}
