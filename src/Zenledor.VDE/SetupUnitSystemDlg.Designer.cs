namespace Zenledor.VDE
{
    partial class SetupUnitSystemDlg
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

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
            this.butOk = new System.Windows.Forms.Button();
            this.butCancel = new System.Windows.Forms.Button();
            this.rdoImperial = new System.Windows.Forms.RadioButton();
            this.lblHLine1 = new System.Windows.Forms.Label();
            this.lblHLine2 = new System.Windows.Forms.Label();
            this.lblRefV0 = new System.Windows.Forms.Label();
            this.lblRefA0 = new System.Windows.Forms.Label();
            this.lblRef = new System.Windows.Forms.Label();
            this.lblRefA2 = new System.Windows.Forms.Label();
            this.lblRefV2 = new System.Windows.Forms.Label();
            this.lblRefA3 = new System.Windows.Forms.Label();
            this.lblRefV3 = new System.Windows.Forms.Label();
            this.lblRefA1 = new System.Windows.Forms.Label();
            this.lblRefV1 = new System.Windows.Forms.Label();
            this.rdoMetric = new System.Windows.Forms.RadioButton();
            this.SuspendLayout();
            // 
            // butOk
            // 
            this.butOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.butOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.butOk.Location = new System.Drawing.Point(109, 169);
            this.butOk.Name = "butOk";
            this.butOk.Size = new System.Drawing.Size(75, 23);
            this.butOk.TabIndex = 2;
            this.butOk.Text = "&OK";
            this.butOk.UseVisualStyleBackColor = true;
            // 
            // butCancel
            // 
            this.butCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.butCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.butCancel.Location = new System.Drawing.Point(190, 169);
            this.butCancel.Name = "butCancel";
            this.butCancel.Size = new System.Drawing.Size(75, 23);
            this.butCancel.TabIndex = 3;
            this.butCancel.Text = "Cancel";
            this.butCancel.UseVisualStyleBackColor = true;
            // 
            // rdoImperial
            // 
            this.rdoImperial.AutoSize = true;
            this.rdoImperial.Location = new System.Drawing.Point(12, 44);
            this.rdoImperial.Name = "rdoImperial";
            this.rdoImperial.Size = new System.Drawing.Size(230, 17);
            this.rdoImperial.TabIndex = 1;
            this.rdoImperial.TabStop = true;
            this.rdoImperial.Text = "Imperial  (Foot-Pound-Second):  g, in/s, mils";
            this.rdoImperial.UseVisualStyleBackColor = true;
            // 
            // lblHLine1
            // 
            this.lblHLine1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblHLine1.Location = new System.Drawing.Point(12, 76);
            this.lblHLine1.Name = "lblHLine1";
            this.lblHLine1.Size = new System.Drawing.Size(350, 2);
            this.lblHLine1.TabIndex = 4;
            // 
            // lblHLine2
            // 
            this.lblHLine2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.lblHLine2.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblHLine2.Location = new System.Drawing.Point(12, 156);
            this.lblHLine2.Name = "lblHLine2";
            this.lblHLine2.Size = new System.Drawing.Size(350, 2);
            this.lblHLine2.TabIndex = 5;
            // 
            // lblRefV0
            // 
            this.lblRefV0.AutoSize = true;
            this.lblRefV0.Location = new System.Drawing.Point(28, 131);
            this.lblRefV0.Name = "lblRefV0";
            this.lblRefV0.Size = new System.Drawing.Size(45, 13);
            this.lblRefV0.TabIndex = 8;
            this.lblRefV0.Text = "0 VdB =";
            // 
            // lblRefA0
            // 
            this.lblRefA0.AutoSize = true;
            this.lblRefA0.Location = new System.Drawing.Point(28, 109);
            this.lblRefA0.Name = "lblRefA0";
            this.lblRefA0.Size = new System.Drawing.Size(45, 13);
            this.lblRefA0.TabIndex = 7;
            this.lblRefA0.Text = "0 AdB =";
            // 
            // lblRef
            // 
            this.lblRef.AutoSize = true;
            this.lblRef.Location = new System.Drawing.Point(12, 87);
            this.lblRef.Name = "lblRef";
            this.lblRef.Size = new System.Drawing.Size(130, 13);
            this.lblRef.TabIndex = 9;
            this.lblRef.Text = "dB Reference (ISO 1683):";
            // 
            // lblRefA2
            // 
            this.lblRefA2.AutoSize = true;
            this.lblRefA2.Location = new System.Drawing.Point(110, 103);
            this.lblRefA2.Name = "lblRefA2";
            this.lblRefA2.Size = new System.Drawing.Size(16, 13);
            this.lblRefA2.TabIndex = 10;
            this.lblRefA2.Text = "-7";
            // 
            // lblRefV2
            // 
            this.lblRefV2.AutoSize = true;
            this.lblRefV2.Location = new System.Drawing.Point(110, 126);
            this.lblRefV2.Name = "lblRefV2";
            this.lblRefV2.Size = new System.Drawing.Size(16, 13);
            this.lblRefV2.TabIndex = 11;
            this.lblRefV2.Text = "-7";
            // 
            // lblRefA3
            // 
            this.lblRefA3.AutoSize = true;
            this.lblRefA3.Location = new System.Drawing.Point(127, 109);
            this.lblRefA3.Name = "lblRefA3";
            this.lblRefA3.Size = new System.Drawing.Size(13, 13);
            this.lblRefA3.TabIndex = 12;
            this.lblRefA3.Text = "g";
            // 
            // lblRefV3
            // 
            this.lblRefV3.AutoSize = true;
            this.lblRefV3.Location = new System.Drawing.Point(127, 131);
            this.lblRefV3.Name = "lblRefV3";
            this.lblRefV3.Size = new System.Drawing.Size(25, 13);
            this.lblRefV3.TabIndex = 12;
            this.lblRefV3.Text = "in/s";
            // 
            // lblRefA1
            // 
            this.lblRefA1.AutoSize = true;
            this.lblRefA1.Location = new System.Drawing.Point(69, 109);
            this.lblRefA1.Name = "lblRefA1";
            this.lblRefA1.Size = new System.Drawing.Size(45, 13);
            this.lblRefA1.TabIndex = 13;
            this.lblRefA1.Text = "1.0 x 10";
            // 
            // lblRefV1
            // 
            this.lblRefV1.AutoSize = true;
            this.lblRefV1.Location = new System.Drawing.Point(69, 131);
            this.lblRefV1.Name = "lblRefV1";
            this.lblRefV1.Size = new System.Drawing.Size(45, 13);
            this.lblRefV1.TabIndex = 13;
            this.lblRefV1.Text = "3.9 x 10";
            // 
            // rdoMetric
            // 
            this.rdoMetric.AutoSize = true;
            this.rdoMetric.Checked = true;
            this.rdoMetric.Location = new System.Drawing.Point(12, 12);
            this.rdoMetric.Name = "rdoMetric";
            this.rdoMetric.Size = new System.Drawing.Size(285, 17);
            this.rdoMetric.TabIndex = 0;
            this.rdoMetric.TabStop = true;
            this.rdoMetric.Text = "Metric  (International System of Units):  m/s2, mm/s, \u00B5m";
            this.rdoMetric.UseVisualStyleBackColor = true;
            this.rdoMetric.CheckedChanged += new System.EventHandler(this.RadioButton_CheckedChanged);
            // 
            // SetupUnitSystemDlg
            // 
            this.AcceptButton = this.butOk;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.butCancel;
            this.CausesValidation = false;
            this.ClientSize = new System.Drawing.Size(374, 204);
            this.Controls.Add(this.lblRefV1);
            this.Controls.Add(this.lblRefA1);
            this.Controls.Add(this.lblRefV3);
            this.Controls.Add(this.lblRefA3);
            this.Controls.Add(this.lblRefV0);
            this.Controls.Add(this.lblRefV2);
            this.Controls.Add(this.lblRefA2);
            this.Controls.Add(this.lblRef);
            this.Controls.Add(this.lblRefA0);
            this.Controls.Add(this.lblHLine2);
            this.Controls.Add(this.lblHLine1);
            this.Controls.Add(this.rdoImperial);
            this.Controls.Add(this.rdoMetric);
            this.Controls.Add(this.butCancel);
            this.Controls.Add(this.butOk);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SetupUnitSystemDlg";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "System of Units";
            this.Shown += new System.EventHandler(this.Form_Shown);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Button butOk;
        private System.Windows.Forms.Button butCancel;
        private System.Windows.Forms.RadioButton rdoMetric;
        private System.Windows.Forms.RadioButton rdoImperial;
        private System.Windows.Forms.Label lblHLine1;
        private System.Windows.Forms.Label lblHLine2;
        private System.Windows.Forms.Label lblRefV0;
        private System.Windows.Forms.Label lblRefA0;
        private System.Windows.Forms.Label lblRef;
        private System.Windows.Forms.Label lblRefA2;
        private System.Windows.Forms.Label lblRefV2;
        private System.Windows.Forms.Label lblRefA3;
        private System.Windows.Forms.Label lblRefV3;
        private System.Windows.Forms.Label lblRefA1;
        private System.Windows.Forms.Label lblRefV1;
    }
}
