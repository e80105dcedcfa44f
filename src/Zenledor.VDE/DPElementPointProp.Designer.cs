namespace Zenledor.VDE
{
	partial class DPElementPointProp
	{
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be
        /// disposed; otherwise, false.</param>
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DPElementPointProp));
			this.lblHorzLine1 = new System.Windows.Forms.Label();
			this.lblPointCode = new System.Windows.Forms.Label();
			this.lblPointName = new System.Windows.Forms.Label();
			this.lblComment = new System.Windows.Forms.Label();
			this.txtPointCode = new System.Windows.Forms.TextBox();
			this.lblPoint = new System.Windows.Forms.Label();
			this.txtDescription = new System.Windows.Forms.TextBox();
			this.label1 = new System.Windows.Forms.Label();
			this.lblClearance = new System.Windows.Forms.Label();
			this.txtClearance = new System.Windows.Forms.TextBox();
			this.lblClearanceUnit = new System.Windows.Forms.Label();
			this.lblTrnsValue1Unit = new System.Windows.Forms.Label();
			this.txtTrnsValue1 = new System.Windows.Forms.TextBox();
			this.lblTrnsValue1 = new System.Windows.Forms.Label();
			this.lblTrnsValue2Unit = new System.Windows.Forms.Label();
			this.txtTrnsValue2 = new System.Windows.Forms.TextBox();
			this.lblTrnsValue2 = new System.Windows.Forms.Label();
			this.lblRotation = new System.Windows.Forms.Label();
			this.cbRotation = new System.Windows.Forms.ComboBox();
			this.chkSlideBearingGroup = new System.Windows.Forms.CheckBox();
			this.toolTip = new System.Windows.Forms.ToolTip(this.components);
			this.lblRollingBearingsHint = new System.Windows.Forms.Label();
			this.chkGearingGroup = new System.Windows.Forms.CheckBox();
			this.dgvGearing = new System.Windows.Forms.DataGridView();
			this.colGearingName = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.colGearingTeethNumber = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.colGearingRotationNumber = new System.Windows.Forms.DataGridViewComboBoxColumn();
			this.cmnuEditElementGearings = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.mnuAddGearing = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuDeleteGearing = new System.Windows.Forms.ToolStripMenuItem();
			this.lblHorzLineGearing = new System.Windows.Forms.Label();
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
			this.chkRollingBearingGroup = new System.Windows.Forms.CheckBox();
			this.lblHorzLineRollingBearing = new System.Windows.Forms.Label();
			this.chkInverseTrnsValue = new System.Windows.Forms.CheckBox();
			this.tsRBEditing = new System.Windows.Forms.ToolStrip();
			this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			this.tsbDropDownAdd = new System.Windows.Forms.ToolStripDropDownButton();
			this.tsmnuAddRollingBearing = new System.Windows.Forms.ToolStripMenuItem();
			this.tsmnuAddGearing = new System.Windows.Forms.ToolStripMenuItem();
			this.tsbDropDownDelete = new System.Windows.Forms.ToolStripDropDownButton();
			this.tsmnuDeleteRollingBearing = new System.Windows.Forms.ToolStripMenuItem();
			this.tsmnuDeleteGearing = new System.Windows.Forms.ToolStripMenuItem();
			this.img16x16 = new System.Windows.Forms.ImageList(this.components);
			this.img24x24 = new System.Windows.Forms.ImageList(this.components);
			this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
			((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.dgvGearing)).BeginInit();
			this.cmnuEditElementGearings.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.dgvRollingBearing)).BeginInit();
			this.cmnuEditElementRollingBearings.SuspendLayout();
			this.tsRBEditing.SuspendLayout();
			this.SuspendLayout();
			// 
			// lblHorzLine1
			// 
			this.lblHorzLine1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.lblHorzLine1.Location = new System.Drawing.Point(12, 29);
			this.lblHorzLine1.Name = "lblHorzLine1";
			this.lblHorzLine1.Size = new System.Drawing.Size(662, 2);
			this.lblHorzLine1.TabIndex = 44;
			// 
			// lblPointCode
			// 
			this.lblPointCode.AutoSize = true;
			this.lblPointCode.Location = new System.Drawing.Point(9, 40);
			this.lblPointCode.Name = "lblPointCode";
			this.lblPointCode.Size = new System.Drawing.Size(60, 13);
			this.lblPointCode.TabIndex = 45;
			this.lblPointCode.Text = "Код точки:";
			// 
			// lblPointName
			// 
			this.lblPointName.AutoSize = true;
			this.lblPointName.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.lblPointName.Location = new System.Drawing.Point(120, 8);
			this.lblPointName.Name = "lblPointName";
			this.lblPointName.Size = new System.Drawing.Size(46, 13);
			this.lblPointName.TabIndex = 42;
			this.lblPointName.Text = "Точка 1";
			// 
			// lblComment
			// 
			this.lblComment.AutoSize = true;
			this.lblComment.Location = new System.Drawing.Point(9, 61);
			this.lblComment.Name = "lblComment";
			this.lblComment.Size = new System.Drawing.Size(103, 13);
			this.lblComment.TabIndex = 46;
			this.lblComment.Text = "Краткое описание:";
			// 
			// txtPointCode
			// 
			this.txtPointCode.Location = new System.Drawing.Point(123, 37);
			this.txtPointCode.MaxLength = 3;
			this.txtPointCode.Name = "txtPointCode";
			this.txtPointCode.Size = new System.Drawing.Size(48, 20);
			this.txtPointCode.TabIndex = 49;
			this.txtPointCode.Text = "123";
			// 
			// lblPoint
			// 
			this.lblPoint.AutoSize = true;
			this.lblPoint.Location = new System.Drawing.Point(9, 8);
			this.lblPoint.Name = "lblPoint";
			this.lblPoint.Size = new System.Drawing.Size(40, 13);
			this.lblPoint.TabIndex = 51;
			this.lblPoint.Text = "Точка:";
			// 
			// txtDescription
			// 
			this.txtDescription.Location = new System.Drawing.Point(12, 77);
			this.txtDescription.MaxLength = 1024;
			this.txtDescription.Multiline = true;
			this.txtDescription.Name = "txtDescription";
			this.txtDescription.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.txtDescription.Size = new System.Drawing.Size(662, 60);
			this.txtDescription.TabIndex = 53;
			// 
			// label1
			// 
			this.label1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.label1.Location = new System.Drawing.Point(12, 148);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(662, 2);
			this.label1.TabIndex = 54;
			// 
			// lblClearance
			// 
			this.lblClearance.AutoSize = true;
			this.lblClearance.Location = new System.Drawing.Point(29, 186);
			this.lblClearance.Name = "lblClearance";
			this.lblClearance.Size = new System.Drawing.Size(298, 13);
			this.lblClearance.TabIndex = 56;
			this.lblClearance.Text = "_Зазор в подшипнике при центральном положении вала:";
			// 
			// txtClearance
			// 
			this.errorProvider.SetIconAlignment(this.txtClearance, System.Windows.Forms.ErrorIconAlignment.MiddleLeft);
			this.txtClearance.Location = new System.Drawing.Point(328, 183);
			this.txtClearance.Name = "txtClearance";
			this.txtClearance.Size = new System.Drawing.Size(85, 20);
			this.txtClearance.TabIndex = 57;
			// 
			// lblClearanceUnit
			// 
			this.lblClearanceUnit.AutoSize = true;
			this.lblClearanceUnit.Location = new System.Drawing.Point(419, 186);
			this.lblClearanceUnit.Name = "lblClearanceUnit";
			this.lblClearanceUnit.Size = new System.Drawing.Size(35, 13);
			this.lblClearanceUnit.TabIndex = 58;
			this.lblClearanceUnit.Text = "_мкм";
			// 
			// lblTrnsValue1Unit
			// 
			this.lblTrnsValue1Unit.AutoSize = true;
			this.lblTrnsValue1Unit.Location = new System.Drawing.Point(419, 212);
			this.lblTrnsValue1Unit.Name = "lblTrnsValue1Unit";
			this.lblTrnsValue1Unit.Size = new System.Drawing.Size(35, 13);
			this.lblTrnsValue1Unit.TabIndex = 61;
			this.lblTrnsValue1Unit.Text = "_мкм";
			// 
			// txtTrnsValue1
			// 
			this.errorProvider.SetIconAlignment(this.txtTrnsValue1, System.Windows.Forms.ErrorIconAlignment.MiddleLeft);
			this.txtTrnsValue1.Location = new System.Drawing.Point(328, 209);
			this.txtTrnsValue1.Name = "txtTrnsValue1";
			this.txtTrnsValue1.Size = new System.Drawing.Size(85, 20);
			this.txtTrnsValue1.TabIndex = 60;
			// 
			// lblTrnsValue1
			// 
			this.lblTrnsValue1.AutoSize = true;
			this.lblTrnsValue1.Location = new System.Drawing.Point(29, 212);
			this.lblTrnsValue1.Name = "lblTrnsValue1";
			this.lblTrnsValue1.Size = new System.Drawing.Size(261, 13);
			this.lblTrnsValue1.TabIndex = 59;
			this.lblTrnsValue1.Text = "_Показание датчика 1 при состоянии покоя вала:";
			// 
			// lblTrnsValue2Unit
			// 
			this.lblTrnsValue2Unit.AutoSize = true;
			this.lblTrnsValue2Unit.Location = new System.Drawing.Point(419, 238);
			this.lblTrnsValue2Unit.Name = "lblTrnsValue2Unit";
			this.lblTrnsValue2Unit.Size = new System.Drawing.Size(35, 13);
			this.lblTrnsValue2Unit.TabIndex = 64;
			this.lblTrnsValue2Unit.Text = "_мкм";
			// 
			// txtTrnsValue2
			// 
			this.errorProvider.SetIconAlignment(this.txtTrnsValue2, System.Windows.Forms.ErrorIconAlignment.MiddleLeft);
			this.txtTrnsValue2.Location = new System.Drawing.Point(328, 235);
			this.txtTrnsValue2.Name = "txtTrnsValue2";
			this.txtTrnsValue2.Size = new System.Drawing.Size(85, 20);
			this.txtTrnsValue2.TabIndex = 63;
			// 
			// lblTrnsValue2
			// 
			this.lblTrnsValue2.AutoSize = true;
			this.lblTrnsValue2.Location = new System.Drawing.Point(29, 238);
			this.lblTrnsValue2.Name = "lblTrnsValue2";
			this.lblTrnsValue2.Size = new System.Drawing.Size(261, 13);
			this.lblTrnsValue2.TabIndex = 62;
			this.lblTrnsValue2.Text = "_Показание датчика 2 при состоянии покоя вала:";
			// 
			// lblRotation
			// 
			this.lblRotation.AutoSize = true;
			this.lblRotation.Location = new System.Drawing.Point(29, 294);
			this.lblRotation.Name = "lblRotation";
			this.lblRotation.Size = new System.Drawing.Size(229, 13);
			this.lblRotation.TabIndex = 65;
			this.lblRotation.Text = "_Связанная частота вращения (оборотная):";
			// 
			// cbRotation
			// 
			this.cbRotation.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbRotation.FormattingEnabled = true;
			this.cbRotation.Location = new System.Drawing.Point(328, 291);
			this.cbRotation.Name = "cbRotation";
			this.cbRotation.Size = new System.Drawing.Size(85, 21);
			this.cbRotation.TabIndex = 66;
			this.cbRotation.SelectedIndexChanged += new System.EventHandler(this.cbRotation_SelectedIndexChanged);
			// 
			// chkSlideBearingGroup
			// 
			this.chkSlideBearingGroup.AutoSize = true;
			this.chkSlideBearingGroup.Location = new System.Drawing.Point(12, 160);
			this.chkSlideBearingGroup.Name = "chkSlideBearingGroup";
			this.chkSlideBearingGroup.Size = new System.Drawing.Size(155, 17);
			this.chkSlideBearingGroup.TabIndex = 67;
			this.chkSlideBearingGroup.Text = "_Подшипник скольжения";
			this.chkSlideBearingGroup.UseVisualStyleBackColor = true;
			this.chkSlideBearingGroup.CheckedChanged += new System.EventHandler(this.chkSlideBearingGroup_CheckedChanged);
			// 
			// toolTip
			// 
			this.toolTip.IsBalloon = true;
			this.toolTip.ToolTipIcon = System.Windows.Forms.ToolTipIcon.Warning;
			// 
			// chkInverseTrnsValue
			// 
			this.chkInverseTrnsValue.AutoSize = true;
			this.chkInverseTrnsValue.Location = new System.Drawing.Point(32, 264);
			this.chkInverseTrnsValue.Name = "chkInverseTrnsValue";
			this.chkInverseTrnsValue.Size = new System.Drawing.Size(317, 17);
			this.chkInverseTrnsValue.TabIndex = 68;
			this.chkInverseTrnsValue.Text = "_При приближении вала к датчикам их показания растут";
			// 
			// lblHorzLineRollingBearing
			// 
			this.lblHorzLineRollingBearing.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.lblHorzLineRollingBearing.Location = new System.Drawing.Point(12, 325);
			this.lblHorzLineRollingBearing.Name = "lblHorzLineRollingBearing";
			this.lblHorzLineRollingBearing.Size = new System.Drawing.Size(662, 2);
			this.lblHorzLineRollingBearing.TabIndex = 69;
			// 
			// chkRollingBearingGroup
			// 
			this.chkRollingBearingGroup.AutoSize = true;
			this.chkRollingBearingGroup.Location = new System.Drawing.Point(12, 337);
			this.chkRollingBearingGroup.Name = "chkRollingBearingGroup";
			this.chkRollingBearingGroup.Size = new System.Drawing.Size(108, 17);
			this.chkRollingBearingGroup.TabIndex = 70;
			this.chkRollingBearingGroup.Text = "_Rolling Bearings";
			this.chkRollingBearingGroup.UseVisualStyleBackColor = true;
			this.chkRollingBearingGroup.CheckedChanged += new System.EventHandler(this.chkRollingBearingGroup_CheckedChanged);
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
			this.dgvRollingBearing.Location = new System.Drawing.Point(12, 360);
			this.dgvRollingBearing.MultiSelect = false;
			this.dgvRollingBearing.Name = "dgvRollingBearing";
			this.dgvRollingBearing.RowHeadersVisible = false;
			this.dgvRollingBearing.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
			this.dgvRollingBearing.Size = new System.Drawing.Size(662, 146);
			this.dgvRollingBearing.TabIndex = 71;
			this.dgvRollingBearing.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvRollingBearing_CellValueChanged);
			this.dgvRollingBearing.CellMouseLeave += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvRollingBearing_CellMouseLeave);
			this.dgvRollingBearing.RowsAdded += new System.Windows.Forms.DataGridViewRowsAddedEventHandler(this.dgvRollingBearing_RowsAdded);
			this.dgvRollingBearing.CellMouseEnter += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvRollingBearing_CellMouseEnter);
			this.dgvRollingBearing.RowsRemoved += new System.Windows.Forms.DataGridViewRowsRemovedEventHandler(this.dgvRollingBearing_RowsRemoved);
			// 
			// colRollingBearingName
			// 
			this.colRollingBearingName.HeaderText = "_Name";
			this.colRollingBearingName.Name = "colRollingBearingName";
			this.colRollingBearingName.ReadOnly = true;
			this.colRollingBearingName.Width = 160;
			// 
			// colRollingBearingManufacturer
			// 
			this.colRollingBearingManufacturer.HeaderText = "_Manufacturer";
			this.colRollingBearingManufacturer.Name = "colRollingBearingManufacturer";
			this.colRollingBearingManufacturer.ReadOnly = true;
			this.colRollingBearingManufacturer.Width = 130;
			// 
			// colRollingBearingBPFI
			// 
			this.colRollingBearingBPFI.HeaderText = "BPFI";
			this.colRollingBearingBPFI.Name = "colRollingBearingBPFI";
			this.colRollingBearingBPFI.ReadOnly = true;
			this.colRollingBearingBPFI.Width = 70;
			// 
			// colRollingBearingBPFO
			// 
			this.colRollingBearingBPFO.HeaderText = "BPFO";
			this.colRollingBearingBPFO.Name = "colRollingBearingBPFO";
			this.colRollingBearingBPFO.ReadOnly = true;
			this.colRollingBearingBPFO.Width = 70;
			// 
			// colRollingBearingBSF
			// 
			this.colRollingBearingBSF.HeaderText = "BSF";
			this.colRollingBearingBSF.Name = "colRollingBearingBSF";
			this.colRollingBearingBSF.ReadOnly = true;
			this.colRollingBearingBSF.Width = 70;
			// 
			// colRollingBearingFTF
			// 
			this.colRollingBearingFTF.HeaderText = "FTF";
			this.colRollingBearingFTF.Name = "colRollingBearingFTF";
			this.colRollingBearingFTF.ReadOnly = true;
			this.colRollingBearingFTF.Width = 70;
			// 
			// colRollingBearingRotationNumber
			// 
			this.colRollingBearingRotationNumber.HeaderText = "_Rotation";
			this.colRollingBearingRotationNumber.Name = "colRollingBearingRotationNumber";
			this.colRollingBearingRotationNumber.Width = 70;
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
			this.cmnuEditElementRollingBearings.ShowImageMargin = false;
			this.cmnuEditElementRollingBearings.Size = new System.Drawing.Size(170, 48);
			// 
			// mnuAddRollingBearing
			// 
			this.mnuAddRollingBearing.Name = "mnuAddRollingBearing";
			this.mnuAddRollingBearing.Size = new System.Drawing.Size(169, 22);
			this.mnuAddRollingBearing.Text = "Добавить подшипник";
			// 
			// mnuDeleteRollingBearing
			// 
			this.mnuDeleteRollingBearing.Name = "mnuDeleteRollingBearing";
			this.mnuDeleteRollingBearing.Size = new System.Drawing.Size(169, 22);
			this.mnuDeleteRollingBearing.Text = "Удалить подшипник";
			// 
			// lblHorzLineGearing
			// 
			this.lblHorzLineGearing.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.lblHorzLineGearing.Location = new System.Drawing.Point(12, 540);
			this.lblHorzLineGearing.Name = "lblHorzLineGearing";
			this.lblHorzLineGearing.Size = new System.Drawing.Size(662, 2);
			this.lblHorzLineGearing.TabIndex = 72;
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
			this.dgvGearing.ContextMenuStrip = this.cmnuEditElementGearings;
			this.dgvGearing.Location = new System.Drawing.Point(12, 575);
			this.dgvGearing.MultiSelect = false;
			this.dgvGearing.Name = "dgvGearing";
			this.dgvGearing.RowHeadersVisible = false;
			this.dgvGearing.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
			this.dgvGearing.Size = new System.Drawing.Size(662, 146);
			this.dgvGearing.TabIndex = 73;
			this.dgvGearing.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvGearing_CellValueChanged);
			this.dgvGearing.CellValidating += new System.Windows.Forms.DataGridViewCellValidatingEventHandler(this.dgvGearing_CellValidating);
			this.dgvGearing.RowsAdded += new System.Windows.Forms.DataGridViewRowsAddedEventHandler(this.dgvGearing_RowsAdded);
			this.dgvGearing.RowsRemoved += new System.Windows.Forms.DataGridViewRowsRemovedEventHandler(this.dgvGearing_RowsRemoved);
			// 
			// colGearingName
			// 
			this.colGearingName.HeaderText = "Наименование";
			this.colGearingName.Name = "colGearingName";
			this.colGearingName.Width = 350;
			// 
			// colGearingTeethNumber
			// 
			this.colGearingTeethNumber.HeaderText = "Количество зубьев";
			this.colGearingTeethNumber.Name = "colGearingTeethNumber";
			this.colGearingTeethNumber.Width = 220;
			// 
			// colGearingRotationNumber
			// 
			this.colGearingRotationNumber.HeaderText = "Оборотная";
			this.colGearingRotationNumber.Name = "colGearingRotationNumber";
			this.colGearingRotationNumber.Width = 70;
			// 
			// cmnuEditElementGearings
			// 
			this.cmnuEditElementGearings.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuAddGearing,
            this.mnuDeleteGearing});
			this.cmnuEditElementGearings.Name = "cmnuEditElementGearings";
			this.cmnuEditElementGearings.ShowImageMargin = false;
			this.cmnuEditElementGearings.Size = new System.Drawing.Size(221, 48);
			// 
			// mnuAddGearing
			// 
			this.mnuAddGearing.Name = "mnuAddGearing";
			this.mnuAddGearing.Size = new System.Drawing.Size(220, 22);
			this.mnuAddGearing.Text = "Добавить зубчатое зацепление";
			// 
			// mnuDeleteGearing
			// 
			this.mnuDeleteGearing.Name = "mnuDeleteGearing";
			this.mnuDeleteGearing.Size = new System.Drawing.Size(220, 22);
			this.mnuDeleteGearing.Text = "Удалить зубчатое зацепление";
			// 
			// chkGearingGroup
			// 
			this.chkGearingGroup.AutoSize = true;
			this.chkGearingGroup.Location = new System.Drawing.Point(12, 552);
			this.chkGearingGroup.Name = "chkGearingGroup";
			this.chkGearingGroup.Size = new System.Drawing.Size(74, 17);
			this.chkGearingGroup.TabIndex = 74;
			this.chkGearingGroup.Text = "_Gearings";
			this.chkGearingGroup.CheckedChanged += new System.EventHandler(this.chkGearingGroup_CheckedChanged);
			// 
			// tsRBEditing
			// 
			this.tsRBEditing.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripSeparator1,
            this.tsbDropDownAdd,
            this.tsbDropDownDelete});
			this.tsRBEditing.Location = new System.Drawing.Point(0, 0);
			this.tsRBEditing.Name = "tsRBEditing";
			this.tsRBEditing.Size = new System.Drawing.Size(688, 25);
			this.tsRBEditing.TabIndex = 75;
			this.tsRBEditing.Text = "tsRBEditing";
			// 
			// toolStripSeparator1
			// 
			this.toolStripSeparator1.Name = "toolStripSeparator1";
			this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
			// 
			// tsbDropDownAdd
			// 
			this.tsbDropDownAdd.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.tsbDropDownAdd.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmnuAddRollingBearing,
            this.tsmnuAddGearing});
			this.tsbDropDownAdd.Image = ((System.Drawing.Image)(resources.GetObject("tsbDropDownAdd.Image")));
			this.tsbDropDownAdd.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.tsbDropDownAdd.Name = "tsbDropDownAdd";
			this.tsbDropDownAdd.Size = new System.Drawing.Size(29, 22);
			this.tsbDropDownAdd.Text = "toolStripDropDownButton1";
			// 
			// tsmnuAddRollingBearing
			// 
			this.tsmnuAddRollingBearing.Name = "tsmnuAddRollingBearing";
			this.tsmnuAddRollingBearing.Size = new System.Drawing.Size(207, 22);
			this.tsmnuAddRollingBearing.Text = "tsmnuAddRollingBearing";
			// 
			// tsmnuAddGearing
			// 
			this.tsmnuAddGearing.Name = "tsmnuAddGearing";
			this.tsmnuAddGearing.Size = new System.Drawing.Size(207, 22);
			this.tsmnuAddGearing.Text = "tsmnuAddGearing";
			// 
			// tsbDropDownDelete
			// 
			this.tsbDropDownDelete.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.tsbDropDownDelete.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmnuDeleteRollingBearing,
            this.tsmnuDeleteGearing});
			this.tsbDropDownDelete.Image = ((System.Drawing.Image)(resources.GetObject("tsbDropDownDelete.Image")));
			this.tsbDropDownDelete.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.tsbDropDownDelete.Name = "tsbDropDownDelete";
			this.tsbDropDownDelete.Size = new System.Drawing.Size(29, 22);
			this.tsbDropDownDelete.Text = "tsbDropDownDelete";
			// 
			// tsmnuDeleteRollingBearing
			// 
			this.tsmnuDeleteRollingBearing.Name = "tsmnuDeleteRollingBearing";
			this.tsmnuDeleteRollingBearing.Size = new System.Drawing.Size(218, 22);
			this.tsmnuDeleteRollingBearing.Text = "tsmnuDeleteRollingBearing";
			// 
			// tsmnuDeleteGearing
			// 
			this.tsmnuDeleteGearing.Name = "tsmnuDeleteGearing";
			this.tsmnuDeleteGearing.Size = new System.Drawing.Size(218, 22);
			this.tsmnuDeleteGearing.Text = "tsmnuDeleteGearing";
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
			// lblRollingBearingsHint
			// 
			this.lblRollingBearingsHint.AutoSize = true;
			this.lblRollingBearingsHint.Location = new System.Drawing.Point(12, 517);
			this.lblRollingBearingsHint.Name = "lblRollingBearingsHint";
			this.lblRollingBearingsHint.Size = new System.Drawing.Size(111, 13);
			this.lblRollingBearingsHint.TabIndex = 76;
			this.lblRollingBearingsHint.Text = "_Rolling Bearings Hint";
			// 
			// DPElementPointProp
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.lblRollingBearingsHint);
			this.Controls.Add(this.tsRBEditing);
			this.Controls.Add(this.chkGearingGroup);
			this.Controls.Add(this.dgvGearing);
			this.Controls.Add(this.lblHorzLineGearing);
			this.Controls.Add(this.dgvRollingBearing);
			this.Controls.Add(this.chkRollingBearingGroup);
			this.Controls.Add(this.lblHorzLineRollingBearing);
			this.Controls.Add(this.chkInverseTrnsValue);
			this.Controls.Add(this.chkSlideBearingGroup);
			this.Controls.Add(this.cbRotation);
			this.Controls.Add(this.lblRotation);
			this.Controls.Add(this.lblTrnsValue2Unit);
			this.Controls.Add(this.txtTrnsValue2);
			this.Controls.Add(this.lblTrnsValue2);
			this.Controls.Add(this.lblTrnsValue1Unit);
			this.Controls.Add(this.txtTrnsValue1);
			this.Controls.Add(this.lblTrnsValue1);
			this.Controls.Add(this.lblClearanceUnit);
			this.Controls.Add(this.txtClearance);
			this.Controls.Add(this.lblClearance);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.txtDescription);
			this.Controls.Add(this.lblPoint);
			this.Controls.Add(this.txtPointCode);
			this.Controls.Add(this.lblHorzLine1);
			this.Controls.Add(this.lblPointCode);
			this.Controls.Add(this.lblPointName);
			this.Controls.Add(this.lblComment);
			this.Name = "DPElementPointProp";
			this.Size = new System.Drawing.Size(642, 670);
			((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.dgvGearing)).EndInit();
			this.cmnuEditElementGearings.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.dgvRollingBearing)).EndInit();
			this.cmnuEditElementRollingBearings.ResumeLayout(false);
			this.tsRBEditing.ResumeLayout(false);
			this.tsRBEditing.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}

        #endregion

        private System.Windows.Forms.Label lblHorzLine1;
		private System.Windows.Forms.Label lblPointCode;
		private System.Windows.Forms.Label lblPointName;
		private System.Windows.Forms.Label lblComment;
		private System.Windows.Forms.TextBox txtPointCode;
		private System.Windows.Forms.Label lblPoint;
		private System.Windows.Forms.TextBox txtDescription;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label lblClearance;
		private System.Windows.Forms.TextBox txtClearance;
		private System.Windows.Forms.Label lblClearanceUnit;
		private System.Windows.Forms.Label lblTrnsValue1Unit;
		private System.Windows.Forms.TextBox txtTrnsValue1;
		private System.Windows.Forms.Label lblTrnsValue1;
		private System.Windows.Forms.Label lblTrnsValue2Unit;
		private System.Windows.Forms.TextBox txtTrnsValue2;
		private System.Windows.Forms.Label lblTrnsValue2;
		private System.Windows.Forms.Label lblRotation;
		private System.Windows.Forms.ComboBox cbRotation;
		private System.Windows.Forms.CheckBox chkSlideBearingGroup;
        private System.Windows.Forms.ToolTip toolTip;
		private System.Windows.Forms.CheckBox chkInverseTrnsValue;
		private System.Windows.Forms.Label lblHorzLineRollingBearing;
		private System.Windows.Forms.CheckBox chkRollingBearingGroup;
		private System.Windows.Forms.DataGridView dgvRollingBearing;
		private System.Windows.Forms.Label lblHorzLineGearing;
		private System.Windows.Forms.DataGridView dgvGearing;
		private System.Windows.Forms.CheckBox chkGearingGroup;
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
		private System.Windows.Forms.ContextMenuStrip cmnuEditElementGearings;
		private System.Windows.Forms.ToolStripMenuItem mnuAddGearing;
		private System.Windows.Forms.ToolStripMenuItem mnuDeleteGearing;
		private System.Windows.Forms.DataGridViewTextBoxColumn colGearingName;
		private System.Windows.Forms.DataGridViewTextBoxColumn colGearingTeethNumber;
		private System.Windows.Forms.DataGridViewComboBoxColumn colGearingRotationNumber;
		private System.Windows.Forms.ToolStrip tsRBEditing;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
		private System.Windows.Forms.ImageList img16x16;
		private System.Windows.Forms.ImageList img24x24;
		private System.Windows.Forms.ToolStripDropDownButton tsbDropDownAdd;
		private System.Windows.Forms.ToolStripMenuItem tsmnuAddRollingBearing;
		private System.Windows.Forms.ToolStripMenuItem tsmnuAddGearing;
		private System.Windows.Forms.ToolStripDropDownButton tsbDropDownDelete;
		private System.Windows.Forms.ToolStripMenuItem tsmnuDeleteRollingBearing;
		private System.Windows.Forms.ToolStripMenuItem tsmnuDeleteGearing;
        private System.Windows.Forms.Label lblRollingBearingsHint;
        private System.Windows.Forms.ToolTip toolTip1;

	}
}
