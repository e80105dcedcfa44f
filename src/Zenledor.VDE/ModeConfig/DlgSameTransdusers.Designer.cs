namespace Zenledor.VDE.ModeConfig {
    partial class DlgSameTransdusers {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose( bool disposing ) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose( disposing );
        }
        #region Windows Form Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.butOK = new System.Windows.Forms.Button();
            this.butCancel = new System.Windows.Forms.Button();
            this.txtOffset1 = new System.Windows.Forms.TextBox();
            this.txtSensitivity1 = new System.Windows.Forms.TextBox();
            this.lblOffsetHint1 = new System.Windows.Forms.Label();
            this.lblSensitivityHint1 = new System.Windows.Forms.Label();
            this.lblOffset = new System.Windows.Forms.Label();
            this.lblSensitivity = new System.Windows.Forms.Label();
            this.txtSerialNumber1 = new System.Windows.Forms.TextBox();
            this.lblSerialNumber = new System.Windows.Forms.Label();
            this.cboTransducerModel1 = new System.Windows.Forms.ComboBox();
            this.lblChannel1Header1 = new System.Windows.Forms.Label();
            this.lblChannel2Header1 = new System.Windows.Forms.Label();
            this.cboTransducerModel2 = new System.Windows.Forms.ComboBox();
            this.txtSerialNumber2 = new System.Windows.Forms.TextBox();
            this.txtOffset2 = new System.Windows.Forms.TextBox();
            this.txtSensitivity2 = new System.Windows.Forms.TextBox();
            this.lblOffsetHint2 = new System.Windows.Forms.Label();
            this.lblSensitivityHint2 = new System.Windows.Forms.Label();
            this.lblTransduser = new System.Windows.Forms.Label();
            this.lblDelimiter = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // butOK
            // 
            this.butOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.butOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.butOK.Location = new System.Drawing.Point( 402, 150 );
            this.butOK.Name = "butOK";
            this.butOK.Size = new System.Drawing.Size( 75, 21 );
            this.butOK.TabIndex = 0;
            this.butOK.Text = "OK";
            this.butOK.UseVisualStyleBackColor = true;
            // 
            // butCancel
            // 
            this.butCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.butCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.butCancel.Location = new System.Drawing.Point( 483, 150 );
            this.butCancel.Name = "butCancel";
            this.butCancel.Size = new System.Drawing.Size( 75, 21 );
            this.butCancel.TabIndex = 1;
            this.butCancel.Text = "Cancel";
            this.butCancel.UseVisualStyleBackColor = true;
            // 
            // txtOffset1
            // 
            this.txtOffset1.Location = new System.Drawing.Point( 118, 88 );
            this.txtOffset1.Name = "txtOffset1";
            this.txtOffset1.Size = new System.Drawing.Size( 155, 20 );
            this.txtOffset1.TabIndex = 4;
            this.txtOffset1.Text = "0";
            this.txtOffset1.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtOffset1.TextChanged += new System.EventHandler( this.txtOffset1_TextChanged );
            // 
            // txtSensitivity1
            // 
            this.txtSensitivity1.Location = new System.Drawing.Point( 118, 60 );
            this.txtSensitivity1.Name = "txtSensitivity1";
            this.txtSensitivity1.Size = new System.Drawing.Size( 155, 20 );
            this.txtSensitivity1.TabIndex = 3;
            this.txtSensitivity1.Text = "0";
            this.txtSensitivity1.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtSensitivity1.TextChanged += new System.EventHandler( this.txtSensitivity1_TextChanged );
            // 
            // lblOffsetHint1
            // 
            this.lblOffsetHint1.AutoSize = true;
            this.lblOffsetHint1.Location = new System.Drawing.Point( 279, 90 );
            this.lblOffsetHint1.Name = "lblOffsetHint1";
            this.lblOffsetHint1.Size = new System.Drawing.Size( 33, 12 );
            this.lblOffsetHint1.TabIndex = 21;
            this.lblOffsetHint1.Text = "label2";
            // 
            // lblSensitivityHint1
            // 
            this.lblSensitivityHint1.AutoSize = true;
            this.lblSensitivityHint1.Location = new System.Drawing.Point( 279, 63 );
            this.lblSensitivityHint1.Name = "lblSensitivityHint1";
            this.lblSensitivityHint1.Size = new System.Drawing.Size( 33, 12 );
            this.lblSensitivityHint1.TabIndex = 20;
            this.lblSensitivityHint1.Text = "label1";
            // 
            // lblOffset
            // 
            this.lblOffset.AutoSize = true;
            this.lblOffset.Location = new System.Drawing.Point( 15, 90 );
            this.lblOffset.Name = "lblOffset";
            this.lblOffset.Size = new System.Drawing.Size( 36, 12 );
            this.lblOffset.TabIndex = 19;
            this.lblOffset.Text = "Offset";
            // 
            // lblSensitivity
            // 
            this.lblSensitivity.AutoSize = true;
            this.lblSensitivity.Location = new System.Drawing.Point( 15, 63 );
            this.lblSensitivity.Name = "lblSensitivity";
            this.lblSensitivity.Size = new System.Drawing.Size( 54, 12 );
            this.lblSensitivity.TabIndex = 18;
            this.lblSensitivity.Text = "Sensitivity";
            // 
            // txtSerialNumber1
            // 
            this.txtSerialNumber1.Location = new System.Drawing.Point( 118, 115 );
            this.txtSerialNumber1.Name = "txtSerialNumber1";
            this.txtSerialNumber1.Size = new System.Drawing.Size( 155, 20 );
            this.txtSerialNumber1.TabIndex = 5;
            this.txtSerialNumber1.Text = "0";
            this.txtSerialNumber1.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // lblSerialNumber
            // 
            this.lblSerialNumber.AutoSize = true;
            this.lblSerialNumber.Location = new System.Drawing.Point( 15, 118 );
            this.lblSerialNumber.Name = "lblSerialNumber";
            this.lblSerialNumber.Size = new System.Drawing.Size( 51, 12 );
            this.lblSerialNumber.TabIndex = 25;
            this.lblSerialNumber.Text = "Serial No.";
            // 
            // cboTransducerModel1
            // 
            this.cboTransducerModel1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboTransducerModel1.FormattingEnabled = true;
            this.cboTransducerModel1.Location = new System.Drawing.Point( 118, 32 );
            this.cboTransducerModel1.Name = "cboTransducerModel1";
            this.cboTransducerModel1.Size = new System.Drawing.Size( 155, 20 );
            this.cboTransducerModel1.TabIndex = 2;
            this.cboTransducerModel1.SelectedIndexChanged += new System.EventHandler( this.cboTransducerModel1_SelectedIndexChanged );
            // 
            // lblChannel1Header1
            // 
            this.lblChannel1Header1.Location = new System.Drawing.Point( 118, 8 );
            this.lblChannel1Header1.Name = "lblChannel1Header1";
            this.lblChannel1Header1.Size = new System.Drawing.Size( 155, 18 );
            this.lblChannel1Header1.TabIndex = 27;
            this.lblChannel1Header1.Text = "Channel 1";
            this.lblChannel1Header1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblChannel2Header1
            // 
            this.lblChannel2Header1.Location = new System.Drawing.Point( 347, 8 );
            this.lblChannel2Header1.Name = "lblChannel2Header1";
            this.lblChannel2Header1.Size = new System.Drawing.Size( 155, 18 );
            this.lblChannel2Header1.TabIndex = 35;
            this.lblChannel2Header1.Text = "Channel 2";
            this.lblChannel2Header1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // cboTransducerModel2
            // 
            this.cboTransducerModel2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboTransducerModel2.FormattingEnabled = true;
            this.cboTransducerModel2.Location = new System.Drawing.Point( 347, 32 );
            this.cboTransducerModel2.Name = "cboTransducerModel2";
            this.cboTransducerModel2.Size = new System.Drawing.Size( 155, 20 );
            this.cboTransducerModel2.TabIndex = 6;
            this.cboTransducerModel2.SelectedIndexChanged += new System.EventHandler( this.cboTransducerModel2_SelectedIndexChanged );
            // 
            // txtSerialNumber2
            // 
            this.txtSerialNumber2.Location = new System.Drawing.Point( 347, 115 );
            this.txtSerialNumber2.Name = "txtSerialNumber2";
            this.txtSerialNumber2.Size = new System.Drawing.Size( 155, 20 );
            this.txtSerialNumber2.TabIndex = 9;
            this.txtSerialNumber2.Text = "0";
            this.txtSerialNumber2.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // txtOffset2
            // 
            this.txtOffset2.Location = new System.Drawing.Point( 347, 88 );
            this.txtOffset2.Name = "txtOffset2";
            this.txtOffset2.Size = new System.Drawing.Size( 155, 20 );
            this.txtOffset2.TabIndex = 8;
            this.txtOffset2.Text = "0";
            this.txtOffset2.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtOffset2.TextChanged += new System.EventHandler( this.txtOffset2_TextChanged );
            // 
            // txtSensitivity2
            // 
            this.txtSensitivity2.Location = new System.Drawing.Point( 347, 60 );
            this.txtSensitivity2.Name = "txtSensitivity2";
            this.txtSensitivity2.Size = new System.Drawing.Size( 155, 20 );
            this.txtSensitivity2.TabIndex = 7;
            this.txtSensitivity2.Text = "0";
            this.txtSensitivity2.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtSensitivity2.TextChanged += new System.EventHandler( this.txtSensitivity2_TextChanged );
            // 
            // lblOffsetHint2
            // 
            this.lblOffsetHint2.AutoSize = true;
            this.lblOffsetHint2.Location = new System.Drawing.Point( 508, 90 );
            this.lblOffsetHint2.Name = "lblOffsetHint2";
            this.lblOffsetHint2.Size = new System.Drawing.Size( 33, 12 );
            this.lblOffsetHint2.TabIndex = 30;
            this.lblOffsetHint2.Text = "label2";
            // 
            // lblSensitivityHint2
            // 
            this.lblSensitivityHint2.AutoSize = true;
            this.lblSensitivityHint2.Location = new System.Drawing.Point( 508, 63 );
            this.lblSensitivityHint2.Name = "lblSensitivityHint2";
            this.lblSensitivityHint2.Size = new System.Drawing.Size( 33, 12 );
            this.lblSensitivityHint2.TabIndex = 29;
            this.lblSensitivityHint2.Text = "label1";
            // 
            // lblTransduser
            // 
            this.lblTransduser.AutoSize = true;
            this.lblTransduser.Location = new System.Drawing.Point( 15, 35 );
            this.lblTransduser.Name = "lblTransduser";
            this.lblTransduser.Size = new System.Drawing.Size( 61, 12 );
            this.lblTransduser.TabIndex = 37;
            this.lblTransduser.Text = "Transduser";
            // 
            // lblDelimiter
            // 
            this.lblDelimiter.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblDelimiter.Location = new System.Drawing.Point( 6, 141 );
            this.lblDelimiter.Name = "lblDelimiter";
            this.lblDelimiter.Size = new System.Drawing.Size( 558, 2 );
            this.lblDelimiter.TabIndex = 38;
            this.lblDelimiter.Text = "label1";
            // 
            // DlgSameTransdusers
            // 
            this.AcceptButton = this.butOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF( 6F, 12F );
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.butCancel;
            this.ClientSize = new System.Drawing.Size( 570, 181 );
            this.Controls.Add( this.lblDelimiter );
            this.Controls.Add( this.lblTransduser );
            this.Controls.Add( this.lblChannel2Header1 );
            this.Controls.Add( this.cboTransducerModel2 );
            this.Controls.Add( this.txtSerialNumber2 );
            this.Controls.Add( this.txtOffset2 );
            this.Controls.Add( this.txtSensitivity2 );
            this.Controls.Add( this.lblOffsetHint2 );
            this.Controls.Add( this.lblSensitivityHint2 );
            this.Controls.Add( this.lblChannel1Header1 );
            this.Controls.Add( this.cboTransducerModel1 );
            this.Controls.Add( this.lblSerialNumber );
            this.Controls.Add( this.txtSerialNumber1 );
            this.Controls.Add( this.txtOffset1 );
            this.Controls.Add( this.txtSensitivity1 );
            this.Controls.Add( this.lblOffsetHint1 );
            this.Controls.Add( this.lblSensitivityHint1 );
            this.Controls.Add( this.lblOffset );
            this.Controls.Add( this.lblSensitivity );
            this.Controls.Add( this.butOK );
            this.Controls.Add( this.butCancel );
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DlgSameTransdusers";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "DlgSameTrandusers";
            this.ResumeLayout( false );
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Button butOK;
        private System.Windows.Forms.Button butCancel;
        private System.Windows.Forms.TextBox txtOffset1;
        private System.Windows.Forms.TextBox txtSensitivity1;
        private System.Windows.Forms.Label lblOffsetHint1;
        private System.Windows.Forms.Label lblSensitivityHint1;
        private System.Windows.Forms.Label lblOffset;
        private System.Windows.Forms.Label lblSensitivity;
        private System.Windows.Forms.TextBox txtSerialNumber1;
        private System.Windows.Forms.Label lblSerialNumber;
        private System.Windows.Forms.ComboBox cboTransducerModel1;
        private System.Windows.Forms.Label lblChannel1Header1;
        private System.Windows.Forms.Label lblChannel2Header1;
        private System.Windows.Forms.ComboBox cboTransducerModel2;
        private System.Windows.Forms.TextBox txtSerialNumber2;
        private System.Windows.Forms.TextBox txtOffset2;
        private System.Windows.Forms.TextBox txtSensitivity2;
        private System.Windows.Forms.Label lblOffsetHint2;
        private System.Windows.Forms.Label lblSensitivityHint2;
        private System.Windows.Forms.Label lblTransduser;
        private System.Windows.Forms.Label lblDelimiter;

    }
}
