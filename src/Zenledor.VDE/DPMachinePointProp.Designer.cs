namespace Zenledor.VDE
{
    internal partial class DPMachinePointProp
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DPMachinePointProp));
            this.uscPointCode = new ToolTipLabel();
            this.uscPointName = new ToolTipLabel();
            this.lblPointCode = new System.Windows.Forms.Label();
            this.lblLine1 = new System.Windows.Forms.Label();
            this.uscShortDescription = new ScrollableLabel();
            this.lblComments = new System.Windows.Forms.Label();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.pnlSlideBearing = new System.Windows.Forms.Panel();
            this.chkElementPointInverseTrnsValue = new System.Windows.Forms.CheckBox();
            this.label5 = new System.Windows.Forms.Label();
            this.chkInverseTrnsValue = new System.Windows.Forms.CheckBox();
            this.label1 = new System.Windows.Forms.Label();
            this.lblSlideBearingGroup = new System.Windows.Forms.Label();
            this.lblElementPointTrnsValue2 = new System.Windows.Forms.Label();
            this.lblElementPointTrnsValue1 = new System.Windows.Forms.Label();
            this.lblTachoChannelName = new System.Windows.Forms.Label();
            this.lblElementPointClearance = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.btnSlideBearingReset = new System.Windows.Forms.Button();
            this.lblRotation = new System.Windows.Forms.Label();
            this.txtTrnsValue2 = new System.Windows.Forms.TextBox();
            this.lblTrnsValue2 = new System.Windows.Forms.Label();
            this.txtTrnsValue1 = new System.Windows.Forms.TextBox();
            this.lblTrnsValue1 = new System.Windows.Forms.Label();
            this.txtClearance = new System.Windows.Forms.TextBox();
            this.lblClearance = new System.Windows.Forms.Label();
            this.pnlRollingBearing = new System.Windows.Forms.Panel();
            this.lblRollingBearingsHint = new System.Windows.Forms.Label();
            this.dgvRollingBearing = new System.Windows.Forms.DataGridView();
            this.colRollingBearingName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colRollingBearingManufacturer = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colRollingBearingBPFI = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colRollingBearingBPFO = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colRollingBearingBSF = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colRollingBearingFTF = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colRollingBearingRotationNumber = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.colRollingBearingType = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colRollingBearingSource = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colRollingBearingAdditionalName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colRollingBearingComment = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colRollingBearingInnerRingDiameter = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colRollingBearingOuterRingDiameter = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colRollingBearingContactAngle = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colRollingBearingRollingElementsDiameter = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colRollingBearingRollingElementsNumber = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.cmnuEditElementRollingBearings = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.mnuAddRollingBearing = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuDeleteRollingBearing = new System.Windows.Forms.ToolStripMenuItem();
            this.lblHorzLineRollingBearing = new System.Windows.Forms.Label();
            this.lblRollingBearingGroup = new System.Windows.Forms.Label();
            this.btnRollingBearingReset = new System.Windows.Forms.Button();
            this.pnlGearing = new System.Windows.Forms.Panel();
            this.dgvGearing = new System.Windows.Forms.DataGridView();
            this.colGearingName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colGearingTeethNumber = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colGearingRotationNumber = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.label6 = new System.Windows.Forms.Label();
            this.lblGearingGroup = new System.Windows.Forms.Label();
            this.btnGearingReset = new System.Windows.Forms.Button();
            this.tsRBEditing = new System.Windows.Forms.ToolStrip();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.tsbAddRollingBearing = new System.Windows.Forms.ToolStripButton();
            this.tsbDeleteRollingBearing = new System.Windows.Forms.ToolStripButton();
            this.img16x16 = new System.Windows.Forms.ImageList(this.components);
            this.img24x24 = new System.Windows.Forms.ImageList(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            this.pnlSlideBearing.SuspendLayout();
            this.pnlRollingBearing.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvRollingBearing)).BeginInit();
            this.cmnuEditElementRollingBearings.SuspendLayout();
            this.pnlGearing.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvGearing)).BeginInit();
            this.tsRBEditing.SuspendLayout();
            this.SuspendLayout();
            // 
            // uscPointCode
            // 
            this.uscPointCode.BackColor = System.Drawing.Color.Transparent;
            this.uscPointCode.Caption = "uscPointCode";
            this.uscPointCode.Ellipsis = ToolTipLabel.enumEllipsisValue.EndEllipsis;
            this.uscPointCode.Location = new System.Drawing.Point(114, 49);
            this.uscPointCode.Name = "uscPointCode";
            this.uscPointCode.ShowToolTip = true;
            this.uscPointCode.Size = new System.Drawing.Size(95, 13);
            this.uscPointCode.TabIndex = 3;
            this.uscPointCode.VerticalAlign = ToolTipLabel.enumVerticalAlign.AlignCenter;
            // 
            // uscPointName
            // 
            this.uscPointName.BackColor = System.Drawing.Color.Transparent;
            this.uscPointName.Caption = "uscPoint";
            this.uscPointName.Ellipsis = ToolTipLabel.enumEllipsisValue.EndEllipsis;
            this.uscPointName.Location = new System.Drawing.Point(12, 14);
            this.uscPointName.Name = "uscPointName";
            this.uscPointName.ShowToolTip = true;
            this.uscPointName.Size = new System.Drawing.Size(400, 13);
            this.uscPointName.TabIndex = 0;
            this.uscPointName.VerticalAlign = ToolTipLabel.enumVerticalAlign.AlignCenter;
            // 
            // lblPointCode
            // 
            this.lblPointCode.AutoSize = true;
            this.lblPointCode.Location = new System.Drawing.Point(12, 49);
            this.lblPointCode.Name = "lblPointCode";
            this.lblPointCode.Size = new System.Drawing.Size(60, 13);
            this.lblPointCode.TabIndex = 2;
            this.lblPointCode.Text = "Код точки:";
            // 
            // lblLine1
            // 
            this.lblLine1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblLine1.Location = new System.Drawing.Point(15, 37);
            this.lblLine1.Name = "lblLine1";
            this.lblLine1.Size = new System.Drawing.Size(662, 2);
            this.lblLine1.TabIndex = 1;
            // 
            // uscShortDescription
            // 
            this.uscShortDescription.BackColor = System.Drawing.Color.Transparent;
            this.uscShortDescription.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.uscShortDescription.Caption = "uscShortDescription";
            this.uscShortDescription.Location = new System.Drawing.Point(15, 92);
            this.uscShortDescription.Name = "uscShortDescription";
            this.uscShortDescription.Size = new System.Drawing.Size(662, 55);
            this.uscShortDescription.TabIndex = 5;
            // 
            // lblComments
            // 
            this.lblComments.AutoSize = true;
            this.lblComments.Location = new System.Drawing.Point(12, 76);
            this.lblComments.Name = "lblComments";
            this.lblComments.Size = new System.Drawing.Size(103, 13);
            this.lblComments.TabIndex = 4;
            this.lblComments.Text = "Краткое описание:";
            // 
            // toolTip
            // 
            this.toolTip.IsBalloon = true;
            this.toolTip.ToolTipIcon = System.Windows.Forms.ToolTipIcon.Warning;
            // 
            // pnlSlideBearing
            // 
            this.pnlSlideBearing.Controls.Add(this.chkElementPointInverseTrnsValue);
            this.pnlSlideBearing.Controls.Add(this.label5);
            this.pnlSlideBearing.Controls.Add(this.chkInverseTrnsValue);
            this.pnlSlideBearing.Controls.Add(this.label1);
            this.pnlSlideBearing.Controls.Add(this.lblSlideBearingGroup);
            this.pnlSlideBearing.Controls.Add(this.lblElementPointTrnsValue2);
            this.pnlSlideBearing.Controls.Add(this.lblElementPointTrnsValue1);
            this.pnlSlideBearing.Controls.Add(this.lblTachoChannelName);
            this.pnlSlideBearing.Controls.Add(this.lblElementPointClearance);
            this.pnlSlideBearing.Controls.Add(this.label4);
            this.pnlSlideBearing.Controls.Add(this.label3);
            this.pnlSlideBearing.Controls.Add(this.label2);
            this.pnlSlideBearing.Controls.Add(this.btnSlideBearingReset);
            this.pnlSlideBearing.Controls.Add(this.lblRotation);
            this.pnlSlideBearing.Controls.Add(this.txtTrnsValue2);
            this.pnlSlideBearing.Controls.Add(this.lblTrnsValue2);
            this.pnlSlideBearing.Controls.Add(this.txtTrnsValue1);
            this.pnlSlideBearing.Controls.Add(this.lblTrnsValue1);
            this.pnlSlideBearing.Controls.Add(this.txtClearance);
            this.pnlSlideBearing.Controls.Add(this.lblClearance);
            this.pnlSlideBearing.Location = new System.Drawing.Point(3, 153);
            this.pnlSlideBearing.Name = "pnlSlideBearing";
            this.pnlSlideBearing.Size = new System.Drawing.Size(671, 180);
            this.pnlSlideBearing.TabIndex = 69;
            // 
            // chkElementPointInverseTrnsValue
            // 
            this.chkElementPointInverseTrnsValue.AutoSize = true;
            this.chkElementPointInverseTrnsValue.Enabled = false;
            this.chkElementPointInverseTrnsValue.Location = new System.Drawing.Point(433, 126);
            this.chkElementPointInverseTrnsValue.Name = "chkElementPointInverseTrnsValue";
            this.chkElementPointInverseTrnsValue.Size = new System.Drawing.Size(15, 14);
            this.chkElementPointInverseTrnsValue.TabIndex = 113;
            this.chkElementPointInverseTrnsValue.UseVisualStyleBackColor = true;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(415, 126);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(12, 13);
            this.label5.TabIndex = 112;
            this.label5.Text = "/";
            // 
            // chkInverseTrnsValue
            // 
            this.chkInverseTrnsValue.AutoSize = true;
            this.chkInverseTrnsValue.Location = new System.Drawing.Point(32, 125);
            this.chkInverseTrnsValue.Name = "chkInverseTrnsValue";
            this.chkInverseTrnsValue.Size = new System.Drawing.Size(317, 17);
            this.chkInverseTrnsValue.TabIndex = 111;
            this.chkInverseTrnsValue.Text = "_При приближении вала к датчикам их показания растут";
            // 
            // label1
            // 
            this.label1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.label1.Location = new System.Drawing.Point(13, 8);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(662, 2);
            this.label1.TabIndex = 110;
            // 
            // lblSlideBearingGroup
            // 
            this.lblSlideBearingGroup.AutoSize = true;
            this.lblSlideBearingGroup.Location = new System.Drawing.Point(9, 21);
            this.lblSlideBearingGroup.Name = "lblSlideBearingGroup";
            this.lblSlideBearingGroup.Size = new System.Drawing.Size(358, 13);
            this.lblSlideBearingGroup.TabIndex = 109;
            this.lblSlideBearingGroup.Text = "_Подшипник скольжения (значения для агрегата / модели агрегата)";
            // 
            // lblElementPointTrnsValue2
            // 
            this.lblElementPointTrnsValue2.Location = new System.Drawing.Point(427, 102);
            this.lblElementPointTrnsValue2.Name = "lblElementPointTrnsValue2";
            this.lblElementPointTrnsValue2.Size = new System.Drawing.Size(78, 13);
            this.lblElementPointTrnsValue2.TabIndex = 108;
            this.lblElementPointTrnsValue2.Text = "label8";
            // 
            // lblElementPointTrnsValue1
            // 
            this.lblElementPointTrnsValue1.Location = new System.Drawing.Point(427, 75);
            this.lblElementPointTrnsValue1.Name = "lblElementPointTrnsValue1";
            this.lblElementPointTrnsValue1.Size = new System.Drawing.Size(78, 13);
            this.lblElementPointTrnsValue1.TabIndex = 107;
            this.lblElementPointTrnsValue1.Text = "label7";
            // 
            // lblTachoChannelName
            // 
            this.lblTachoChannelName.Location = new System.Drawing.Point(328, 155);
            this.lblTachoChannelName.Name = "lblTachoChannelName";
            this.lblTachoChannelName.Size = new System.Drawing.Size(227, 13);
            this.lblTachoChannelName.TabIndex = 106;
            this.lblTachoChannelName.Text = "txt_Не привязана частота вращения";
            // 
            // lblElementPointClearance
            // 
            this.lblElementPointClearance.Location = new System.Drawing.Point(427, 48);
            this.lblElementPointClearance.Name = "lblElementPointClearance";
            this.lblElementPointClearance.Size = new System.Drawing.Size(78, 13);
            this.lblElementPointClearance.TabIndex = 105;
            this.lblElementPointClearance.Text = "label5";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(415, 102);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(12, 13);
            this.label4.TabIndex = 104;
            this.label4.Text = "/";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(415, 75);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(12, 13);
            this.label3.TabIndex = 103;
            this.label3.Text = "/";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(415, 48);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(12, 13);
            this.label2.TabIndex = 102;
            this.label2.Text = "/";
            // 
            // btnSlideBearingReset
            // 
            this.btnSlideBearingReset.Location = new System.Drawing.Point(582, 16);
            this.btnSlideBearingReset.Name = "btnSlideBearingReset";
            this.btnSlideBearingReset.Size = new System.Drawing.Size(75, 23);
            this.btnSlideBearingReset.TabIndex = 101;
            this.btnSlideBearingReset.Text = "Сбросить";
            this.btnSlideBearingReset.UseVisualStyleBackColor = true;
            this.btnSlideBearingReset.Click += new System.EventHandler(this.btnReset_Click);
            // 
            // lblRotation
            // 
            this.lblRotation.AutoSize = true;
            this.lblRotation.Location = new System.Drawing.Point(29, 155);
            this.lblRotation.Name = "lblRotation";
            this.lblRotation.Size = new System.Drawing.Size(229, 13);
            this.lblRotation.TabIndex = 100;
            this.lblRotation.Text = "_Связанная частота вращения (оборотная):";
            // 
            // txtTrnsValue2
            // 
            this.errorProvider.SetIconAlignment(this.txtTrnsValue2, System.Windows.Forms.ErrorIconAlignment.MiddleLeft);
            this.txtTrnsValue2.Location = new System.Drawing.Point(328, 99);
            this.txtTrnsValue2.Name = "txtTrnsValue2";
            this.txtTrnsValue2.Size = new System.Drawing.Size(85, 20);
            this.txtTrnsValue2.TabIndex = 99;
            // 
            // lblTrnsValue2
            // 
            this.lblTrnsValue2.AutoSize = true;
            this.lblTrnsValue2.Location = new System.Drawing.Point(29, 99);
            this.lblTrnsValue2.Name = "lblTrnsValue2";
            this.lblTrnsValue2.Size = new System.Drawing.Size(261, 13);
            this.lblTrnsValue2.TabIndex = 98;
            this.lblTrnsValue2.Text = "_Показание датчика 2 при состоянии покоя вала:";
            // 
            // txtTrnsValue1
            // 
            this.errorProvider.SetIconAlignment(this.txtTrnsValue1, System.Windows.Forms.ErrorIconAlignment.MiddleLeft);
            this.txtTrnsValue1.Location = new System.Drawing.Point(328, 72);
            this.txtTrnsValue1.Name = "txtTrnsValue1";
            this.txtTrnsValue1.Size = new System.Drawing.Size(85, 20);
            this.txtTrnsValue1.TabIndex = 97;
            // 
            // lblTrnsValue1
            // 
            this.lblTrnsValue1.AutoSize = true;
            this.lblTrnsValue1.Location = new System.Drawing.Point(29, 73);
            this.lblTrnsValue1.Name = "lblTrnsValue1";
            this.lblTrnsValue1.Size = new System.Drawing.Size(261, 13);
            this.lblTrnsValue1.TabIndex = 96;
            this.lblTrnsValue1.Text = "_Показание датчика 1 при состоянии покоя вала:";
            // 
            // txtClearance
            // 
            this.errorProvider.SetIconAlignment(this.txtClearance, System.Windows.Forms.ErrorIconAlignment.MiddleLeft);
            this.txtClearance.Location = new System.Drawing.Point(328, 45);
            this.txtClearance.Name = "txtClearance";
            this.txtClearance.Size = new System.Drawing.Size(85, 20);
            this.txtClearance.TabIndex = 95;
            // 
            // lblClearance
            // 
            this.lblClearance.AutoSize = true;
            this.lblClearance.Location = new System.Drawing.Point(29, 47);
            this.lblClearance.Name = "lblClearance";
            this.lblClearance.Size = new System.Drawing.Size(298, 13);
            this.lblClearance.TabIndex = 94;
            this.lblClearance.Text = "_Зазор в подшипнике при центральном положении вала:";
            // 
            // pnlRollingBearing
            // 
            this.pnlRollingBearing.Controls.Add(this.lblRollingBearingsHint);
            this.pnlRollingBearing.Controls.Add(this.dgvRollingBearing);
            this.pnlRollingBearing.Controls.Add(this.lblHorzLineRollingBearing);
            this.pnlRollingBearing.Controls.Add(this.lblRollingBearingGroup);
            this.pnlRollingBearing.Controls.Add(this.btnRollingBearingReset);
            this.pnlRollingBearing.Location = new System.Drawing.Point(3, 336);
            this.pnlRollingBearing.Name = "pnlRollingBearing";
            this.pnlRollingBearing.Size = new System.Drawing.Size(671, 217);
            this.pnlRollingBearing.TabIndex = 70;
            // 
            // lblRollingBearingsHint
            // 
            this.lblRollingBearingsHint.AutoSize = true;
            this.lblRollingBearingsHint.Location = new System.Drawing.Point(9, 202);
            this.lblRollingBearingsHint.Name = "lblRollingBearingsHint";
            this.lblRollingBearingsHint.Size = new System.Drawing.Size(111, 13);
            this.lblRollingBearingsHint.TabIndex = 112;
            this.lblRollingBearingsHint.Text = "_Rolling Bearings Hint";
            // 
            // dgvRollingBearing
            // 
            this.dgvRollingBearing.AllowUserToAddRows = false;
            this.dgvRollingBearing.AllowUserToDeleteRows = false;
            this.dgvRollingBearing.AllowUserToResizeRows = false;
            this.dgvRollingBearing.BackgroundColor = System.Drawing.SystemColors.ControlLightLight;
            this.dgvRollingBearing.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.dgvRollingBearing.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvRollingBearing.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colRollingBearingName,
            this.colRollingBearingManufacturer,
            this.colRollingBearingBPFI,
            this.colRollingBearingBPFO,
            this.colRollingBearingBSF,
            this.colRollingBearingFTF,
            this.colRollingBearingRotationNumber,
            this.colRollingBearingType,
            this.colRollingBearingSource,
            this.colRollingBearingAdditionalName,
            this.colRollingBearingComment,
            this.colRollingBearingInnerRingDiameter,
            this.colRollingBearingOuterRingDiameter,
            this.colRollingBearingContactAngle,
            this.colRollingBearingRollingElementsDiameter,
            this.colRollingBearingRollingElementsNumber});
            this.dgvRollingBearing.ContextMenuStrip = this.cmnuEditElementRollingBearings;
            this.dgvRollingBearing.Location = new System.Drawing.Point(9, 44);
            this.dgvRollingBearing.MultiSelect = false;
            this.dgvRollingBearing.Name = "dgvRollingBearing";
            this.dgvRollingBearing.RowHeadersVisible = false;
            this.dgvRollingBearing.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgvRollingBearing.Size = new System.Drawing.Size(662, 146);
            this.dgvRollingBearing.TabIndex = 111;
            this.dgvRollingBearing.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvRollingBearing_CellValueChanged);
            this.dgvRollingBearing.CellMouseLeave += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvRollingBearing_CellMouseLeave);
            this.dgvRollingBearing.RowsAdded += new System.Windows.Forms.DataGridViewRowsAddedEventHandler(this.dgvRollingBearing_RowsAdded);
            this.dgvRollingBearing.CellMouseEnter += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvRollingBearing_CellMouseEnter);
            this.dgvRollingBearing.RowsRemoved += new System.Windows.Forms.DataGridViewRowsRemovedEventHandler(this.dgvRollingBearing_RowsRemoved);
            // 
            // colRollingBearingName
            // 
            this.colRollingBearingName.HeaderText = "Наименование";
            this.colRollingBearingName.Name = "colRollingBearingName";
            this.colRollingBearingName.ReadOnly = true;
            this.colRollingBearingName.Width = 160;
            // 
            // colRollingBearingManufacturer
            // 
            this.colRollingBearingManufacturer.HeaderText = "Manufacturer";
            this.colRollingBearingManufacturer.Name = "colRollingBearingManufacturer";
            this.colRollingBearingManufacturer.ReadOnly = true;
            this.colRollingBearingManufacturer.Width = 130;
            // 
            // colRollingBearingBPFI
            // 
            this.colRollingBearingBPFI.HeaderText = "BPFI";
            this.colRollingBearingBPFI.Name = "colRollingBearingBPFI";
            this.colRollingBearingBPFI.ReadOnly = true;
            this.colRollingBearingBPFI.Width = 60;
            // 
            // colRollingBearingBPFO
            // 
            this.colRollingBearingBPFO.HeaderText = "BPFO";
            this.colRollingBearingBPFO.Name = "colRollingBearingBPFO";
            this.colRollingBearingBPFO.ReadOnly = true;
            this.colRollingBearingBPFO.Width = 60;
            // 
            // colRollingBearingBSF
            // 
            this.colRollingBearingBSF.HeaderText = "BSF";
            this.colRollingBearingBSF.Name = "colRollingBearingBSF";
            this.colRollingBearingBSF.ReadOnly = true;
            this.colRollingBearingBSF.Width = 60;
            // 
            // colRollingBearingFTF
            // 
            this.colRollingBearingFTF.HeaderText = "FTF";
            this.colRollingBearingFTF.Name = "colRollingBearingFTF";
            this.colRollingBearingFTF.ReadOnly = true;
            this.colRollingBearingFTF.Width = 60;
            // 
            // colRollingBearingRotationNumber
            // 
            this.colRollingBearingRotationNumber.HeaderText = "Оборотная";
            this.colRollingBearingRotationNumber.Name = "colRollingBearingRotationNumber";
            this.colRollingBearingRotationNumber.Width = 110;
            // 
            // colRollingBearingType
            // 
            this.colRollingBearingType.HeaderText = "Type";
            this.colRollingBearingType.Name = "colRollingBearingType";
            this.colRollingBearingType.ReadOnly = true;
            this.colRollingBearingType.Visible = false;
            // 
            // colRollingBearingSource
            // 
            this.colRollingBearingSource.HeaderText = "Source";
            this.colRollingBearingSource.Name = "colRollingBearingSource";
            this.colRollingBearingSource.ReadOnly = true;
            this.colRollingBearingSource.Visible = false;
            // 
            // colRollingBearingAdditionalName
            // 
            this.colRollingBearingAdditionalName.HeaderText = "AdditionalName";
            this.colRollingBearingAdditionalName.Name = "colRollingBearingAdditionalName";
            this.colRollingBearingAdditionalName.ReadOnly = true;
            this.colRollingBearingAdditionalName.Visible = false;
            // 
            // colRollingBearingComment
            // 
            this.colRollingBearingComment.HeaderText = "Comment";
            this.colRollingBearingComment.Name = "colRollingBearingComment";
            this.colRollingBearingComment.ReadOnly = true;
            this.colRollingBearingComment.Visible = false;
            // 
            // colRollingBearingInnerRingDiameter
            // 
            this.colRollingBearingInnerRingDiameter.HeaderText = "InnerRingDiameter";
            this.colRollingBearingInnerRingDiameter.Name = "colRollingBearingInnerRingDiameter";
            this.colRollingBearingInnerRingDiameter.ReadOnly = true;
            this.colRollingBearingInnerRingDiameter.Visible = false;
            // 
            // colRollingBearingOuterRingDiameter
            // 
            this.colRollingBearingOuterRingDiameter.HeaderText = "OuterRingDiameter";
            this.colRollingBearingOuterRingDiameter.Name = "colRollingBearingOuterRingDiameter";
            this.colRollingBearingOuterRingDiameter.ReadOnly = true;
            this.colRollingBearingOuterRingDiameter.Visible = false;
            // 
            // colRollingBearingContactAngle
            // 
            this.colRollingBearingContactAngle.HeaderText = "ContactAngle";
            this.colRollingBearingContactAngle.Name = "colRollingBearingContactAngle";
            this.colRollingBearingContactAngle.ReadOnly = true;
            this.colRollingBearingContactAngle.Visible = false;
            // 
            // colRollingBearingRollingElementsDiameter
            // 
            this.colRollingBearingRollingElementsDiameter.HeaderText = "RollingElementsDiameter";
            this.colRollingBearingRollingElementsDiameter.Name = "colRollingBearingRollingElementsDiameter";
            this.colRollingBearingRollingElementsDiameter.ReadOnly = true;
            this.colRollingBearingRollingElementsDiameter.Visible = false;
            // 
            // colRollingBearingRollingElementsNumber
            // 
            this.colRollingBearingRollingElementsNumber.HeaderText = "RollingElementsNumber";
            this.colRollingBearingRollingElementsNumber.Name = "colRollingBearingRollingElementsNumber";
            this.colRollingBearingRollingElementsNumber.ReadOnly = true;
            this.colRollingBearingRollingElementsNumber.Visible = false;
            // 
            // cmnuEditElementRollingBearings
            // 
            this.cmnuEditElementRollingBearings.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuAddRollingBearing,
            this.mnuDeleteRollingBearing});
            this.cmnuEditElementRollingBearings.Name = "contextMenuStrip1";
            this.cmnuEditElementRollingBearings.Size = new System.Drawing.Size(195, 48);
            // 
            // mnuAddRollingBearing
            // 
            this.mnuAddRollingBearing.Name = "mnuAddRollingBearing";
            this.mnuAddRollingBearing.Size = new System.Drawing.Size(194, 22);
            this.mnuAddRollingBearing.Text = "Добавить подшипник";
            // 
            // mnuDeleteRollingBearing
            // 
            this.mnuDeleteRollingBearing.Name = "mnuDeleteRollingBearing";
            this.mnuDeleteRollingBearing.Size = new System.Drawing.Size(194, 22);
            this.mnuDeleteRollingBearing.Text = "Удалить подшипник";
            // 
            // lblHorzLineRollingBearing
            // 
            this.lblHorzLineRollingBearing.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblHorzLineRollingBearing.Location = new System.Drawing.Point(13, 8);
            this.lblHorzLineRollingBearing.Name = "lblHorzLineRollingBearing";
            this.lblHorzLineRollingBearing.Size = new System.Drawing.Size(662, 2);
            this.lblHorzLineRollingBearing.TabIndex = 110;
            // 
            // lblRollingBearingGroup
            // 
            this.lblRollingBearingGroup.AutoSize = true;
            this.lblRollingBearingGroup.Location = new System.Drawing.Point(9, 21);
            this.lblRollingBearingGroup.Name = "lblRollingBearingGroup";
            this.lblRollingBearingGroup.Size = new System.Drawing.Size(121, 13);
            this.lblRollingBearingGroup.TabIndex = 109;
            this.lblRollingBearingGroup.Text = "_Подшипники качения";
            // 
            // btnRollingBearingReset
            // 
            this.btnRollingBearingReset.Location = new System.Drawing.Point(582, 16);
            this.btnRollingBearingReset.Name = "btnRollingBearingReset";
            this.btnRollingBearingReset.Size = new System.Drawing.Size(75, 23);
            this.btnRollingBearingReset.TabIndex = 101;
            this.btnRollingBearingReset.Text = "Сбросить";
            this.btnRollingBearingReset.UseVisualStyleBackColor = true;
            this.btnRollingBearingReset.Click += new System.EventHandler(this.btnRollingBearingReset_Click);
            // 
            // pnlGearing
            // 
            this.pnlGearing.Controls.Add(this.dgvGearing);
            this.pnlGearing.Controls.Add(this.label6);
            this.pnlGearing.Controls.Add(this.lblGearingGroup);
            this.pnlGearing.Controls.Add(this.btnGearingReset);
            this.pnlGearing.Location = new System.Drawing.Point(3, 557);
            this.pnlGearing.Name = "pnlGearing";
            this.pnlGearing.Size = new System.Drawing.Size(671, 192);
            this.pnlGearing.TabIndex = 71;
            // 
            // dgvGearing
            // 
            this.dgvGearing.AllowUserToAddRows = false;
            this.dgvGearing.AllowUserToDeleteRows = false;
            this.dgvGearing.AllowUserToResizeRows = false;
            this.dgvGearing.BackgroundColor = System.Drawing.SystemColors.ControlLightLight;
            this.dgvGearing.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.dgvGearing.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvGearing.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colGearingName,
            this.colGearingTeethNumber,
            this.colGearingRotationNumber});
            this.dgvGearing.Location = new System.Drawing.Point(9, 44);
            this.dgvGearing.MultiSelect = false;
            this.dgvGearing.Name = "dgvGearing";
            this.dgvGearing.RowHeadersVisible = false;
            this.dgvGearing.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgvGearing.Size = new System.Drawing.Size(662, 146);
            this.dgvGearing.TabIndex = 111;
            this.dgvGearing.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvGearing_CellValueChanged);
            this.dgvGearing.RowsAdded += new System.Windows.Forms.DataGridViewRowsAddedEventHandler(this.dgvGearing_RowsAdded);
            this.dgvGearing.RowsRemoved += new System.Windows.Forms.DataGridViewRowsRemovedEventHandler(this.dgvGearing_RowsRemoved);
            // 
            // colGearingName
            // 
            this.colGearingName.HeaderText = "Наименование";
            this.colGearingName.Name = "colGearingName";
            this.colGearingName.ReadOnly = true;
            this.colGearingName.Width = 330;
            // 
            // colGearingTeethNumber
            // 
            this.colGearingTeethNumber.HeaderText = "Количество зубьев";
            this.colGearingTeethNumber.Name = "colGearingTeethNumber";
            this.colGearingTeethNumber.ReadOnly = true;
            this.colGearingTeethNumber.Width = 200;
            // 
            // colGearingRotationNumber
            // 
            this.colGearingRotationNumber.HeaderText = "Оборотная";
            this.colGearingRotationNumber.Name = "colGearingRotationNumber";
            this.colGearingRotationNumber.ReadOnly = true;
            this.colGearingRotationNumber.Width = 110;
            // 
            // label6
            // 
            this.label6.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.label6.Location = new System.Drawing.Point(13, 8);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(662, 2);
            this.label6.TabIndex = 110;
            // 
            // lblGearingGroup
            // 
            this.lblGearingGroup.AutoSize = true;
            this.lblGearingGroup.Location = new System.Drawing.Point(9, 21);
            this.lblGearingGroup.Name = "lblGearingGroup";
            this.lblGearingGroup.Size = new System.Drawing.Size(124, 13);
            this.lblGearingGroup.TabIndex = 109;
            this.lblGearingGroup.Text = "_Зубчатые зацепления";
            // 
            // btnGearingReset
            // 
            this.btnGearingReset.Location = new System.Drawing.Point(582, 16);
            this.btnGearingReset.Name = "btnGearingReset";
            this.btnGearingReset.Size = new System.Drawing.Size(75, 23);
            this.btnGearingReset.TabIndex = 101;
            this.btnGearingReset.Text = "Сбросить";
            this.btnGearingReset.UseVisualStyleBackColor = true;
            this.btnGearingReset.Click += new System.EventHandler(this.btnGearingReset_Click);
            // 
            // tsRBEditing
            // 
            this.tsRBEditing.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripSeparator1,
            this.tsbAddRollingBearing,
            this.tsbDeleteRollingBearing});
            this.tsRBEditing.Location = new System.Drawing.Point(0, 0);
            this.tsRBEditing.Name = "tsRBEditing";
            this.tsRBEditing.Size = new System.Drawing.Size(691, 25);
            this.tsRBEditing.TabIndex = 76;
            this.tsRBEditing.Text = "tsRBEditing";
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
            // 
            // tsbAddRollingBearing
            // 
            this.tsbAddRollingBearing.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbAddRollingBearing.Image = ((System.Drawing.Image)(resources.GetObject("tsbAddRollingBearing.Image")));
            this.tsbAddRollingBearing.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbAddRollingBearing.Name = "tsbAddRollingBearing";
            this.tsbAddRollingBearing.Size = new System.Drawing.Size(23, 22);
            this.tsbAddRollingBearing.Text = "toolStripButton1";
            // 
            // tsbDeleteRollingBearing
            // 
            this.tsbDeleteRollingBearing.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbDeleteRollingBearing.Image = ((System.Drawing.Image)(resources.GetObject("tsbDeleteRollingBearing.Image")));
            this.tsbDeleteRollingBearing.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbDeleteRollingBearing.Name = "tsbDeleteRollingBearing";
            this.tsbDeleteRollingBearing.Size = new System.Drawing.Size(23, 22);
            this.tsbDeleteRollingBearing.Text = "toolStripButton2";
            // 
            // img16x16
            // 
            this.img16x16.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
            this.img16x16.ImageSize = new System.Drawing.Size(16, 16);
            this.img16x16.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // img24x24
            // 
            this.img24x24.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
            this.img24x24.ImageSize = new System.Drawing.Size(24, 24);
            this.img24x24.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // DPMachinePointProp
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tsRBEditing);
            this.Controls.Add(this.pnlRollingBearing);
            this.Controls.Add(this.uscShortDescription);
            this.Controls.Add(this.pnlSlideBearing);
            this.Controls.Add(this.pnlGearing);
            this.Controls.Add(this.lblComments);
            this.Controls.Add(this.uscPointCode);
            this.Controls.Add(this.uscPointName);
            this.Controls.Add(this.lblPointCode);
            this.Controls.Add(this.lblLine1);
            this.Name = "DPMachinePointProp";
            this.Size = new System.Drawing.Size(662, 711);
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            this.pnlSlideBearing.ResumeLayout(false);
            this.pnlSlideBearing.PerformLayout();
            this.pnlRollingBearing.ResumeLayout(false);
            this.pnlRollingBearing.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvRollingBearing)).EndInit();
            this.cmnuEditElementRollingBearings.ResumeLayout(false);
            this.pnlGearing.ResumeLayout(false);
            this.pnlGearing.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvGearing)).EndInit();
            this.tsRBEditing.ResumeLayout(false);
            this.tsRBEditing.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private ToolTipLabel uscPointCode;
        private ToolTipLabel uscPointName;
        private System.Windows.Forms.Label lblPointCode;
        private System.Windows.Forms.Label lblLine1;
        private ScrollableLabel uscShortDescription;
        private System.Windows.Forms.Label lblComments;
        private System.Windows.Forms.ToolTip toolTip;
        private System.Windows.Forms.Panel pnlSlideBearing;
        private System.Windows.Forms.Label lblSlideBearingGroup;
        private System.Windows.Forms.Label lblElementPointTrnsValue2;
        private System.Windows.Forms.Label lblElementPointTrnsValue1;
        private System.Windows.Forms.Label lblTachoChannelName;
        private System.Windows.Forms.Label lblElementPointClearance;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Button btnSlideBearingReset;
        private System.Windows.Forms.Label lblRotation;
        private System.Windows.Forms.TextBox txtTrnsValue2;
        private System.Windows.Forms.Label lblTrnsValue2;
        private System.Windows.Forms.TextBox txtTrnsValue1;
        private System.Windows.Forms.Label lblTrnsValue1;
        private System.Windows.Forms.TextBox txtClearance;
        private System.Windows.Forms.Label lblClearance;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.CheckBox chkInverseTrnsValue;
        private System.Windows.Forms.CheckBox chkElementPointInverseTrnsValue;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Panel pnlRollingBearing;
        private System.Windows.Forms.Label lblHorzLineRollingBearing;
        private System.Windows.Forms.Label lblRollingBearingGroup;
        private System.Windows.Forms.Button btnRollingBearingReset;
        private System.Windows.Forms.DataGridView dgvRollingBearing;
        private System.Windows.Forms.Panel pnlGearing;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label lblGearingGroup;
        private System.Windows.Forms.Button btnGearingReset;
        private System.Windows.Forms.DataGridView dgvGearing;
        private System.Windows.Forms.ContextMenuStrip cmnuEditElementRollingBearings;
        private System.Windows.Forms.ToolStripMenuItem mnuAddRollingBearing;
        private System.Windows.Forms.ToolStripMenuItem mnuDeleteRollingBearing;
        private System.Windows.Forms.DataGridViewTextBoxColumn colRollingBearingName;
        private System.Windows.Forms.DataGridViewTextBoxColumn colRollingBearingManufacturer;
        private System.Windows.Forms.DataGridViewTextBoxColumn colRollingBearingBPFI;
        private System.Windows.Forms.DataGridViewTextBoxColumn colRollingBearingBPFO;
        private System.Windows.Forms.DataGridViewTextBoxColumn colRollingBearingBSF;
        private System.Windows.Forms.DataGridViewTextBoxColumn colRollingBearingFTF;
        private System.Windows.Forms.DataGridViewComboBoxColumn colRollingBearingRotationNumber;
        private System.Windows.Forms.DataGridViewTextBoxColumn colRollingBearingType;
        private System.Windows.Forms.DataGridViewTextBoxColumn colRollingBearingSource;
        private System.Windows.Forms.DataGridViewTextBoxColumn colRollingBearingAdditionalName;
        private System.Windows.Forms.DataGridViewTextBoxColumn colRollingBearingComment;
        private System.Windows.Forms.DataGridViewTextBoxColumn colRollingBearingInnerRingDiameter;
        private System.Windows.Forms.DataGridViewTextBoxColumn colRollingBearingOuterRingDiameter;
        private System.Windows.Forms.DataGridViewTextBoxColumn colRollingBearingContactAngle;
        private System.Windows.Forms.DataGridViewTextBoxColumn colRollingBearingRollingElementsDiameter;
        private System.Windows.Forms.DataGridViewTextBoxColumn colRollingBearingRollingElementsNumber;
        private System.Windows.Forms.DataGridViewTextBoxColumn colGearingName;
        private System.Windows.Forms.DataGridViewTextBoxColumn colGearingTeethNumber;
        private System.Windows.Forms.DataGridViewComboBoxColumn colGearingRotationNumber;
        private System.Windows.Forms.ToolStrip tsRBEditing;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripButton tsbAddRollingBearing;
        private System.Windows.Forms.ToolStripButton tsbDeleteRollingBearing;
        private System.Windows.Forms.ImageList img16x16;
        private System.Windows.Forms.ImageList img24x24;
        private System.Windows.Forms.Label lblRollingBearingsHint;
    }
}
