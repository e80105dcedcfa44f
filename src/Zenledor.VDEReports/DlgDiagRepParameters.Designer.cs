namespace Zenledor.VDEReports
{
    partial class DlgDiagRepParameters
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

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.butCancel = new System.Windows.Forms.Button();
            this.butOK = new System.Windows.Forms.Button();
            this.groDataAlert = new System.Windows.Forms.GroupBox();
            this.cbMachines = new System.Windows.Forms.CheckBox();
            this.groTimeInterval = new System.Windows.Forms.GroupBox();
            this.lblIntervalSplit = new System.Windows.Forms.Label();
            this.dtPickTo = new System.Windows.Forms.DateTimePicker();
            this.dtPickFrom = new System.Windows.Forms.DateTimePicker();
            this.rdoLastDataInterval = new System.Windows.Forms.RadioButton();
            this.rdoLast24Hours = new System.Windows.Forms.RadioButton();
            this.groDataAlert.SuspendLayout();
            this.groTimeInterval.SuspendLayout();
            this.SuspendLayout();
            // 
            // butCancel
            // 
            this.butCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.butCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.butCancel.Location = new System.Drawing.Point(258, 162);
            this.butCancel.Name = "butCancel";
            this.butCancel.Size = new System.Drawing.Size(75, 23);
            this.butCancel.TabIndex = 12;
            this.butCancel.Text = "Cancel";
            this.butCancel.UseVisualStyleBackColor = true;
            // 
            // butOK
            // 
            this.butOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.butOK.Location = new System.Drawing.Point(177, 162);
            this.butOK.Name = "butOK";
            this.butOK.Size = new System.Drawing.Size(75, 23);
            this.butOK.TabIndex = 11;
            this.butOK.Text = "OK";
            this.butOK.UseVisualStyleBackColor = true;
            this.butOK.Click += new System.EventHandler(this.butOK_Click);
            // 
            // groDataAlert
            // 
            this.groDataAlert.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.groDataAlert.Controls.Add(this.cbMachines);
            this.groDataAlert.Location = new System.Drawing.Point(6, 111);
            this.groDataAlert.Name = "groDataAlert";
            this.groDataAlert.Size = new System.Drawing.Size(327, 45);
            this.groDataAlert.TabIndex = 10;
            this.groDataAlert.TabStop = false;
            this.groDataAlert.Text = "Data alert";
            // 
            // cbMachines
            // 
            this.cbMachines.Dock = System.Windows.Forms.DockStyle.Fill;
            this.cbMachines.Location = new System.Drawing.Point(3, 16);
            this.cbMachines.Name = "cbMachines";
            this.cbMachines.Padding = new System.Windows.Forms.Padding(15, 0, 0, 0);
            this.cbMachines.Size = new System.Drawing.Size(321, 26);
            this.cbMachines.TabIndex = 0;
            this.cbMachines.Text = "По агрегатам со сработавшими уставками";
            this.cbMachines.UseVisualStyleBackColor = true;
            // 
            // groTimeInterval
            // 
            this.groTimeInterval.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.groTimeInterval.Controls.Add(this.lblIntervalSplit);
            this.groTimeInterval.Controls.Add(this.dtPickTo);
            this.groTimeInterval.Controls.Add(this.dtPickFrom);
            this.groTimeInterval.Controls.Add(this.rdoLastDataInterval);
            this.groTimeInterval.Controls.Add(this.rdoLast24Hours);
            this.groTimeInterval.Location = new System.Drawing.Point(6, 12);
            this.groTimeInterval.Name = "groTimeInterval";
            this.groTimeInterval.Size = new System.Drawing.Size(327, 94);
            this.groTimeInterval.TabIndex = 9;
            this.groTimeInterval.TabStop = false;
            this.groTimeInterval.Text = "Time Interval";
            // 
            // lblIntervalSplit
            // 
            this.lblIntervalSplit.AutoSize = true;
            this.lblIntervalSplit.Location = new System.Drawing.Point(166, 68);
            this.lblIntervalSplit.Name = "lblIntervalSplit";
            this.lblIntervalSplit.Size = new System.Drawing.Size(12, 13);
            this.lblIntervalSplit.TabIndex = 7;
            this.lblIntervalSplit.Text = "–";
            // 
            // dtPickTo
            // 
            this.dtPickTo.CustomFormat = "dd.MM.yyyy HH:mm";
            this.dtPickTo.Enabled = false;
            this.dtPickTo.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dtPickTo.Location = new System.Drawing.Point(185, 64);
            this.dtPickTo.MaxDate = new System.DateTime(2500, 1, 1, 0, 0, 0, 0);
            this.dtPickTo.MinDate = new System.DateTime(1980, 1, 1, 0, 0, 0, 0);
            this.dtPickTo.Name = "dtPickTo";
            this.dtPickTo.Size = new System.Drawing.Size(125, 20);
            this.dtPickTo.TabIndex = 6;
            // 
            // dtPickFrom
            // 
            this.dtPickFrom.CustomFormat = "dd.MM.yyyy HH:mm";
            this.dtPickFrom.Enabled = false;
            this.dtPickFrom.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dtPickFrom.Location = new System.Drawing.Point(35, 64);
            this.dtPickFrom.MaxDate = new System.DateTime(2500, 1, 1, 0, 0, 0, 0);
            this.dtPickFrom.MinDate = new System.DateTime(1980, 1, 1, 0, 0, 0, 0);
            this.dtPickFrom.Name = "dtPickFrom";
            this.dtPickFrom.Size = new System.Drawing.Size(125, 20);
            this.dtPickFrom.TabIndex = 5;
            this.dtPickFrom.Value = new System.DateTime(2008, 11, 6, 0, 0, 0, 0);
            // 
            // rdoLastDataInterval
            // 
            this.rdoLastDataInterval.AutoSize = true;
            this.rdoLastDataInterval.Location = new System.Drawing.Point(16, 42);
            this.rdoLastDataInterval.Name = "rdoLastDataInterval";
            this.rdoLastDataInterval.Size = new System.Drawing.Size(103, 17);
            this.rdoLastDataInterval.TabIndex = 2;
            this.rdoLastDataInterval.Text = "Interval last data";
            this.rdoLastDataInterval.UseVisualStyleBackColor = true;
            this.rdoLastDataInterval.CheckedChanged += new System.EventHandler(this.rdoTime_CheckedChanged);
            // 
            // rdoLast24Hours
            // 
            this.rdoLast24Hours.AutoSize = true;
            this.rdoLast24Hours.Checked = true;
            this.rdoLast24Hours.Location = new System.Drawing.Point(16, 19);
            this.rdoLast24Hours.Name = "rdoLast24Hours";
            this.rdoLast24Hours.Size = new System.Drawing.Size(160, 17);
            this.rdoLast24Hours.TabIndex = 0;
            this.rdoLast24Hours.TabStop = true;
            this.rdoLast24Hours.Text = "Machine last inspection data";
            this.rdoLast24Hours.UseVisualStyleBackColor = true;
            this.rdoLast24Hours.CheckedChanged += new System.EventHandler(this.rdoTime_CheckedChanged);
            // 
            // DlgDiagRepParameters
            // 
            this.AcceptButton = this.butOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.butCancel;
            this.ClientSize = new System.Drawing.Size(339, 191);
            this.Controls.Add(this.butCancel);
            this.Controls.Add(this.butOK);
            this.Controls.Add(this.groDataAlert);
            this.Controls.Add(this.groTimeInterval);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DlgDiagRepParameters";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "DlgDiagRepParameters";
            this.groDataAlert.ResumeLayout(false);
            this.groTimeInterval.ResumeLayout(false);
            this.groTimeInterval.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.Button butCancel;
        private System.Windows.Forms.Button butOK;
        private System.Windows.Forms.GroupBox groDataAlert;
        private System.Windows.Forms.GroupBox groTimeInterval;
        private System.Windows.Forms.RadioButton rdoLastDataInterval;
        private System.Windows.Forms.RadioButton rdoLast24Hours;
        private System.Windows.Forms.CheckBox cbMachines;
        private System.Windows.Forms.Label lblIntervalSplit;
        private System.Windows.Forms.DateTimePicker dtPickTo;
        private System.Windows.Forms.DateTimePicker dtPickFrom;
    }
}
