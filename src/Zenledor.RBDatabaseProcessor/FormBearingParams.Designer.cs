namespace Zenledor.RBDatabaseProcessor
{
	partial class FormBearingParams
	{
		/// <summary>
		/// 清理所有正在使用的资源。
		/// </summary>
		/// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows 窗体设计器生成的代码
		/// <summary>
		/// 设计器支持所需的方法 - 不要
		/// 使用代码编辑器修改此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.cboManufacturer = new System.Windows.Forms.ComboBox();
			this.lblManufacturer = new System.Windows.Forms.Label();
			this.cboType = new System.Windows.Forms.ComboBox();
			this.lblType = new System.Windows.Forms.Label();
			this.lblName = new System.Windows.Forms.Label();
			this.txtName = new System.Windows.Forms.TextBox();
			this.grpGeomerty = new System.Windows.Forms.GroupBox();
			this.lblContactAngle = new System.Windows.Forms.Label();
			this.lblElementsD = new System.Windows.Forms.Label();
			this.lblElementsNum = new System.Windows.Forms.Label();
			this.lblOuterD = new System.Windows.Forms.Label();
			this.lblInnerD = new System.Windows.Forms.Label();
			this.nudElementsNum = new System.Windows.Forms.NumericUpDown();
			this.butAddManufacturer = new System.Windows.Forms.Button();
			this.butAddType = new System.Windows.Forms.Button();
			this.grpTypicalFrequencies = new System.Windows.Forms.GroupBox();
			this.lblFTF = new System.Windows.Forms.Label();
			this.lblBSF = new System.Windows.Forms.Label();
			this.butCalc = new System.Windows.Forms.Button();
			this.lblBPFO = new System.Windows.Forms.Label();
			this.lblBPFI = new System.Windows.Forms.Label();
			this.lblComment = new System.Windows.Forms.Label();
			this.txtComment = new System.Windows.Forms.TextBox();
			this.butOK = new System.Windows.Forms.Button();
			this.butCancel = new System.Windows.Forms.Button();
			this.txtInnerD = new System.Windows.Forms.TextBox();
			this.txtContactAngle = new System.Windows.Forms.TextBox();
			this.txtElementsD = new System.Windows.Forms.TextBox();
			this.txtOuterD = new System.Windows.Forms.TextBox();
			this.lblNameAdd = new System.Windows.Forms.Label();
			this.txtNameAdd = new System.Windows.Forms.TextBox();
			this.txtBPFI = new System.Windows.Forms.TextBox();
			this.txtFTF = new System.Windows.Forms.TextBox();
			this.txtBSF = new System.Windows.Forms.TextBox();
			this.txtBPFO = new System.Windows.Forms.TextBox();
			this.toolTip = new System.Windows.Forms.ToolTip(this.components);
			this.grpGeomerty.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudElementsNum)).BeginInit();
			this.grpTypicalFrequencies.SuspendLayout();
			this.SuspendLayout();
			// 
			// cboManufacturer
			// 
			this.cboManufacturer.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.cboManufacturer.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboManufacturer.FormattingEnabled = true;
			this.cboManufacturer.Location = new System.Drawing.Point(108, 12);
			this.cboManufacturer.Name = "cboManufacturer";
			this.cboManufacturer.Size = new System.Drawing.Size(218, 21);
			this.cboManufacturer.TabIndex = 0;
			this.cboManufacturer.SelectedIndexChanged += new System.EventHandler(this.cboManufacturer_SelectedIndexChanged);
			// 
			// lblManufacturer
			// 
			this.lblManufacturer.AutoSize = true;
			this.lblManufacturer.Location = new System.Drawing.Point(13, 15);
			this.lblManufacturer.Name = "lblManufacturer";
			this.lblManufacturer.Size = new System.Drawing.Size(80, 13);
			this.lblManufacturer.TabIndex = 1;
			this.lblManufacturer.Text = "lblManufacturer";
			// 
			// cboType
			// 
			this.cboType.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.cboType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboType.FormattingEnabled = true;
			this.cboType.Location = new System.Drawing.Point(108, 39);
			this.cboType.Name = "cboType";
			this.cboType.Size = new System.Drawing.Size(218, 21);
			this.cboType.TabIndex = 2;
			// 
			// lblType
			// 
			this.lblType.AutoSize = true;
			this.lblType.Location = new System.Drawing.Point(13, 42);
			this.lblType.Name = "lblType";
			this.lblType.Size = new System.Drawing.Size(41, 13);
			this.lblType.TabIndex = 1;
			this.lblType.Text = "lblType";
			// 
			// lblName
			// 
			this.lblName.AutoSize = true;
			this.lblName.Location = new System.Drawing.Point(13, 70);
			this.lblName.Name = "lblName";
			this.lblName.Size = new System.Drawing.Size(45, 13);
			this.lblName.TabIndex = 1;
			this.lblName.Text = "lblName";
			// 
			// txtName
			// 
			this.txtName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.txtName.Location = new System.Drawing.Point(108, 67);
			this.txtName.Name = "txtName";
			this.txtName.Size = new System.Drawing.Size(314, 20);
			this.txtName.TabIndex = 4;
			// 
			// grpGeomerty
			// 
			this.grpGeomerty.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.grpGeomerty.Controls.Add(this.txtContactAngle);
			this.grpGeomerty.Controls.Add(this.txtElementsD);
			this.grpGeomerty.Controls.Add(this.txtOuterD);
			this.grpGeomerty.Controls.Add(this.txtInnerD);
			this.grpGeomerty.Controls.Add(this.lblContactAngle);
			this.grpGeomerty.Controls.Add(this.lblElementsD);
			this.grpGeomerty.Controls.Add(this.lblElementsNum);
			this.grpGeomerty.Controls.Add(this.lblOuterD);
			this.grpGeomerty.Controls.Add(this.lblInnerD);
			this.grpGeomerty.Controls.Add(this.nudElementsNum);
			this.grpGeomerty.Location = new System.Drawing.Point(12, 119);
			this.grpGeomerty.Name = "grpGeomerty";
			this.grpGeomerty.Size = new System.Drawing.Size(219, 152);
			this.grpGeomerty.TabIndex = 6;
			this.grpGeomerty.TabStop = false;
			this.grpGeomerty.Text = "grpGeomerty";
			// 
			// lblContactAngle
			// 
			this.lblContactAngle.Location = new System.Drawing.Point(6, 126);
			this.lblContactAngle.Name = "lblContactAngle";
			this.lblContactAngle.Size = new System.Drawing.Size(82, 13);
			this.lblContactAngle.TabIndex = 1;
			this.lblContactAngle.Text = "lblContactAngle";
			this.lblContactAngle.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// lblElementsD
			// 
			this.lblElementsD.Location = new System.Drawing.Point(6, 100);
			this.lblElementsD.Name = "lblElementsD";
			this.lblElementsD.Size = new System.Drawing.Size(82, 13);
			this.lblElementsD.TabIndex = 1;
			this.lblElementsD.Text = "lblElementsD";
			this.lblElementsD.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// lblElementsNum
			// 
			this.lblElementsNum.Location = new System.Drawing.Point(6, 74);
			this.lblElementsNum.Name = "lblElementsNum";
			this.lblElementsNum.Size = new System.Drawing.Size(82, 13);
			this.lblElementsNum.TabIndex = 1;
			this.lblElementsNum.Text = "lblElementsNum";
			this.lblElementsNum.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// lblOuterD
			// 
			this.lblOuterD.Location = new System.Drawing.Point(6, 48);
			this.lblOuterD.Name = "lblOuterD";
			this.lblOuterD.Size = new System.Drawing.Size(82, 13);
			this.lblOuterD.TabIndex = 1;
			this.lblOuterD.Text = "lblOuterD";
			this.lblOuterD.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// lblInnerD
			// 
			this.lblInnerD.Location = new System.Drawing.Point(6, 22);
			this.lblInnerD.Name = "lblInnerD";
			this.lblInnerD.Size = new System.Drawing.Size(82, 13);
			this.lblInnerD.TabIndex = 1;
			this.lblInnerD.Text = "lblInnerD";
			this.lblInnerD.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// nudElementsNum
			// 
			this.nudElementsNum.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.nudElementsNum.Location = new System.Drawing.Point(94, 71);
			this.nudElementsNum.Maximum = new decimal(new int[] {
            1000000,
            0,
            0,
            0});
			this.nudElementsNum.Name = "nudElementsNum";
			this.nudElementsNum.Size = new System.Drawing.Size(116, 20);
			this.nudElementsNum.TabIndex = 2;
			this.nudElementsNum.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
			this.nudElementsNum.ValueChanged += new System.EventHandler(this.value_Changed);
			// 
			// butAddManufacturer
			// 
			this.butAddManufacturer.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.butAddManufacturer.Location = new System.Drawing.Point(332, 10);
			this.butAddManufacturer.Name = "butAddManufacturer";
			this.butAddManufacturer.Size = new System.Drawing.Size(90, 23);
			this.butAddManufacturer.TabIndex = 1;
			this.butAddManufacturer.Text = "butAddManufacturer";
			this.butAddManufacturer.UseVisualStyleBackColor = true;
			this.butAddManufacturer.Click += new System.EventHandler(this.butAddManufacturer_Click);
			// 
			// butAddType
			// 
			this.butAddType.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.butAddType.Location = new System.Drawing.Point(332, 37);
			this.butAddType.Name = "butAddType";
			this.butAddType.Size = new System.Drawing.Size(90, 23);
			this.butAddType.TabIndex = 3;
			this.butAddType.Text = "butAddType";
			this.butAddType.UseVisualStyleBackColor = true;
			this.butAddType.Click += new System.EventHandler(this.butAddType_Click);
			// 
			// grpTypicalFrequencies
			// 
			this.grpTypicalFrequencies.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.grpTypicalFrequencies.Controls.Add(this.txtFTF);
			this.grpTypicalFrequencies.Controls.Add(this.txtBSF);
			this.grpTypicalFrequencies.Controls.Add(this.txtBPFO);
			this.grpTypicalFrequencies.Controls.Add(this.txtBPFI);
			this.grpTypicalFrequencies.Controls.Add(this.lblFTF);
			this.grpTypicalFrequencies.Controls.Add(this.lblBSF);
			this.grpTypicalFrequencies.Controls.Add(this.butCalc);
			this.grpTypicalFrequencies.Controls.Add(this.lblBPFO);
			this.grpTypicalFrequencies.Controls.Add(this.lblBPFI);
			this.grpTypicalFrequencies.Location = new System.Drawing.Point(241, 119);
			this.grpTypicalFrequencies.Name = "grpTypicalFrequencies";
			this.grpTypicalFrequencies.Size = new System.Drawing.Size(179, 152);
			this.grpTypicalFrequencies.TabIndex = 7;
			this.grpTypicalFrequencies.TabStop = false;
			this.grpTypicalFrequencies.Text = "grpTypicalFrequencies";
			// 
			// lblFTF
			// 
			this.lblFTF.Location = new System.Drawing.Point(6, 100);
			this.lblFTF.Name = "lblFTF";
			this.lblFTF.Size = new System.Drawing.Size(45, 13);
			this.lblFTF.TabIndex = 0;
			this.lblFTF.Text = "lblFTF";
			this.lblFTF.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// lblBSF
			// 
			this.lblBSF.Location = new System.Drawing.Point(6, 74);
			this.lblBSF.Name = "lblBSF";
			this.lblBSF.Size = new System.Drawing.Size(45, 13);
			this.lblBSF.TabIndex = 0;
			this.lblBSF.Text = "lblBSF";
			this.lblBSF.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// butCalc
			// 
			this.butCalc.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.butCalc.Location = new System.Drawing.Point(6, 123);
			this.butCalc.Name = "butCalc";
			this.butCalc.Size = new System.Drawing.Size(167, 23);
			this.butCalc.TabIndex = 0;
			this.butCalc.Text = "butCalc";
			this.butCalc.UseVisualStyleBackColor = true;
			this.butCalc.Click += new System.EventHandler(this.butCalc_Click);
			// 
			// lblBPFO
			// 
			this.lblBPFO.Location = new System.Drawing.Point(6, 48);
			this.lblBPFO.Name = "lblBPFO";
			this.lblBPFO.Size = new System.Drawing.Size(45, 13);
			this.lblBPFO.TabIndex = 0;
			this.lblBPFO.Text = "lblBPFO";
			this.lblBPFO.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// lblBPFI
			// 
			this.lblBPFI.Location = new System.Drawing.Point(6, 22);
			this.lblBPFI.Name = "lblBPFI";
			this.lblBPFI.Size = new System.Drawing.Size(45, 13);
			this.lblBPFI.TabIndex = 0;
			this.lblBPFI.Text = "lblBPFI";
			this.lblBPFI.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// lblComment
			// 
			this.lblComment.AutoSize = true;
			this.lblComment.Location = new System.Drawing.Point(11, 280);
			this.lblComment.Name = "lblComment";
			this.lblComment.Size = new System.Drawing.Size(61, 13);
			this.lblComment.TabIndex = 1;
			this.lblComment.Text = "lblComment";
			// 
			// txtComment
			// 
			this.txtComment.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.txtComment.Location = new System.Drawing.Point(106, 277);
			this.txtComment.Name = "txtComment";
			this.txtComment.Size = new System.Drawing.Size(314, 20);
			this.txtComment.TabIndex = 8;
			// 
			// butOK
			// 
			this.butOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.butOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.butOK.Location = new System.Drawing.Point(236, 309);
			this.butOK.Name = "butOK";
			this.butOK.Size = new System.Drawing.Size(90, 23);
			this.butOK.TabIndex = 9;
			this.butOK.Text = "butOK";
			this.butOK.UseVisualStyleBackColor = true;
			this.butOK.Click += new System.EventHandler(this.butOK_Click);
			// 
			// butCancel
			// 
			this.butCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.butCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.butCancel.Location = new System.Drawing.Point(332, 309);
			this.butCancel.Name = "butCancel";
			this.butCancel.Size = new System.Drawing.Size(90, 23);
			this.butCancel.TabIndex = 10;
			this.butCancel.Text = "butCancel";
			this.butCancel.UseVisualStyleBackColor = true;
			// 
			// lblNameAdd
			// 
			this.lblNameAdd.AutoSize = true;
			this.lblNameAdd.Location = new System.Drawing.Point(13, 96);
			this.lblNameAdd.Name = "lblNameAdd";
			this.lblNameAdd.Size = new System.Drawing.Size(64, 13);
			this.lblNameAdd.TabIndex = 1;
			this.lblNameAdd.Text = "lblNameAdd";
			// 
			// txtNameAdd
			// 
			this.txtNameAdd.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.txtNameAdd.Location = new System.Drawing.Point(108, 93);
			this.txtNameAdd.Name = "txtNameAdd";
			this.txtNameAdd.Size = new System.Drawing.Size(314, 20);
			this.txtNameAdd.TabIndex = 5;
			// 
			// txtInnerD
			// 
			this.txtInnerD.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.txtInnerD.Location = new System.Drawing.Point(94, 19);
			this.txtInnerD.Name = "txtInnerD";
			this.txtInnerD.Size = new System.Drawing.Size(116, 20);
			this.txtInnerD.TabIndex = 0;
			this.txtInnerD.TextChanged += new System.EventHandler(this.value_Changed);
			// 
			// txtContactAngle
			// 
			this.txtContactAngle.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.txtContactAngle.Location = new System.Drawing.Point(94, 123);
			this.txtContactAngle.Name = "txtContactAngle";
			this.txtContactAngle.Size = new System.Drawing.Size(116, 20);
			this.txtContactAngle.TabIndex = 4;
			this.txtContactAngle.TextChanged += new System.EventHandler(this.value_Changed);
			// 
			// txtElementsD
			// 
			this.txtElementsD.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.txtElementsD.Location = new System.Drawing.Point(94, 97);
			this.txtElementsD.Name = "txtElementsD";
			this.txtElementsD.Size = new System.Drawing.Size(116, 20);
			this.txtElementsD.TabIndex = 3;
			this.txtElementsD.TextChanged += new System.EventHandler(this.value_Changed);
			// 
			// txtOuterD
			// 
			this.txtOuterD.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.txtOuterD.Location = new System.Drawing.Point(94, 45);
			this.txtOuterD.Name = "txtOuterD";
			this.txtOuterD.Size = new System.Drawing.Size(116, 20);
			this.txtOuterD.TabIndex = 1;
			this.txtOuterD.TextChanged += new System.EventHandler(this.value_Changed);
			// 
			// txtBPFI
			// 
			this.txtBPFI.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.txtBPFI.Location = new System.Drawing.Point(57, 19);
			this.txtBPFI.Name = "txtBPFI";
			this.txtBPFI.Size = new System.Drawing.Size(116, 20);
			this.txtBPFI.TabIndex = 0;
			// 
			// txtFTF
			// 
			this.txtFTF.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.txtFTF.Location = new System.Drawing.Point(57, 97);
			this.txtFTF.Name = "txtFTF";
			this.txtFTF.Size = new System.Drawing.Size(116, 20);
			this.txtFTF.TabIndex = 3;
			// 
			// txtBSF
			// 
			this.txtBSF.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.txtBSF.Location = new System.Drawing.Point(57, 71);
			this.txtBSF.Name = "txtBSF";
			this.txtBSF.Size = new System.Drawing.Size(116, 20);
			this.txtBSF.TabIndex = 2;
			// 
			// txtBPFO
			// 
			this.txtBPFO.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.txtBPFO.Location = new System.Drawing.Point(57, 45);
			this.txtBPFO.Name = "txtBPFO";
			this.txtBPFO.Size = new System.Drawing.Size(116, 20);
			this.txtBPFO.TabIndex = 1;
			// 
			// toolTip
			// 
			this.toolTip.AutoPopDelay = 60000;
			this.toolTip.InitialDelay = 500;
			this.toolTip.ReshowDelay = 100;
			// 
			// FormBearingParams
			// 
			this.AcceptButton = this.butOK;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.butCancel;
			this.ClientSize = new System.Drawing.Size(437, 344);
			this.Controls.Add(this.butOK);
			this.Controls.Add(this.butCancel);
			this.Controls.Add(this.grpTypicalFrequencies);
			this.Controls.Add(this.butAddType);
			this.Controls.Add(this.butAddManufacturer);
			this.Controls.Add(this.grpGeomerty);
			this.Controls.Add(this.txtComment);
			this.Controls.Add(this.lblComment);
			this.Controls.Add(this.txtNameAdd);
			this.Controls.Add(this.lblNameAdd);
			this.Controls.Add(this.txtName);
			this.Controls.Add(this.lblName);
			this.Controls.Add(this.lblType);
			this.Controls.Add(this.lblManufacturer);
			this.Controls.Add(this.cboType);
			this.Controls.Add(this.cboManufacturer);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FormBearingParams";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.grpGeomerty.ResumeLayout(false);
			this.grpGeomerty.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudElementsNum)).EndInit();
			this.grpTypicalFrequencies.ResumeLayout(false);
			this.grpTypicalFrequencies.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		private System.ComponentModel.IContainer components = null;

		private System.Windows.Forms.ComboBox cboManufacturer;
		private System.Windows.Forms.Label lblManufacturer;
		private System.Windows.Forms.ComboBox cboType;
		private System.Windows.Forms.Label lblType;
		private System.Windows.Forms.Label lblName;
		private System.Windows.Forms.TextBox txtName;
		private System.Windows.Forms.GroupBox grpGeomerty;
		private System.Windows.Forms.Label lblContactAngle;
		private System.Windows.Forms.Label lblElementsD;
		private System.Windows.Forms.Label lblElementsNum;
		private System.Windows.Forms.Label lblOuterD;
		private System.Windows.Forms.Label lblInnerD;
		private System.Windows.Forms.NumericUpDown nudElementsNum;
		private System.Windows.Forms.Button butAddManufacturer;
		private System.Windows.Forms.Button butAddType;
		private System.Windows.Forms.GroupBox grpTypicalFrequencies;
		private System.Windows.Forms.Label lblBSF;
		private System.Windows.Forms.Label lblBPFO;
		private System.Windows.Forms.Label lblBPFI;
		private System.Windows.Forms.Label lblFTF;
		private System.Windows.Forms.Label lblComment;
		private System.Windows.Forms.TextBox txtComment;
		private System.Windows.Forms.Button butCalc;
		private System.Windows.Forms.Button butOK;
		private System.Windows.Forms.Button butCancel;
		private System.Windows.Forms.TextBox txtInnerD;
		private System.Windows.Forms.TextBox txtContactAngle;
		private System.Windows.Forms.TextBox txtElementsD;
		private System.Windows.Forms.TextBox txtOuterD;
		private System.Windows.Forms.Label lblNameAdd;
		private System.Windows.Forms.TextBox txtNameAdd;
		private System.Windows.Forms.TextBox txtBPFI;
		private System.Windows.Forms.TextBox txtFTF;
		private System.Windows.Forms.TextBox txtBSF;
		private System.Windows.Forms.TextBox txtBPFO;
		private System.Windows.Forms.ToolTip toolTip;
	}
}
