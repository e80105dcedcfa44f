using Zenledor.VDEaxPDVO;

namespace Zenledor.VDEaxPDVO
{
    partial class DlgManualRouteDataInput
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
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            this.butBackToPrimaryValues = new System.Windows.Forms.Button();
            this.butOK = new System.Windows.Forms.Button();
            this.butOmitManualInput = new System.Windows.Forms.Button();
            this.dgwMachineParamsData = new System.Windows.Forms.DataGridView();
            this.picIcon = new System.Windows.Forms.PictureBox();
            this.lblInfoMsg = new System.Windows.Forms.Label();
            this.lblRoute = new System.Windows.Forms.Label();
            this.lblRouteName = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.dgwMachineParamsData)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picIcon)).BeginInit();
            this.SuspendLayout();
            // 
            // butBackToPrimaryValues
            // 
            this.butBackToPrimaryValues.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.butBackToPrimaryValues.Location = new System.Drawing.Point(11, 260);
            this.butBackToPrimaryValues.Name = "butBackToPrimaryValues";
            this.butBackToPrimaryValues.Size = new System.Drawing.Size(210, 23);
            this.butBackToPrimaryValues.TabIndex = 1;
            this.butBackToPrimaryValues.Text = "Back to primary values";
            this.butBackToPrimaryValues.UseVisualStyleBackColor = true;
            this.butBackToPrimaryValues.Click += new System.EventHandler(this.butBackToPrimaryValues_Click);
            // 
            // butOK
            // 
            this.butOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.butOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.butOK.Location = new System.Drawing.Point(284, 260);
            this.butOK.Name = "butOK";
            this.butOK.Size = new System.Drawing.Size(75, 23);
            this.butOK.TabIndex = 2;
            this.butOK.Text = "OK";
            this.butOK.UseVisualStyleBackColor = true;
            this.butOK.Click += new System.EventHandler(this.butOK_Click);
            // 
            // butOmitManualInput
            // 
            this.butOmitManualInput.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.butOmitManualInput.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.butOmitManualInput.Location = new System.Drawing.Point(362, 260);
            this.butOmitManualInput.Name = "butOmitManualInput";
            this.butOmitManualInput.Size = new System.Drawing.Size(149, 23);
            this.butOmitManualInput.TabIndex = 3;
            this.butOmitManualInput.Text = "Omit manual input";
            this.butOmitManualInput.UseVisualStyleBackColor = true;
            // 
            // dgwMachineParamsData
            // 
            this.dgwMachineParamsData.AllowUserToAddRows = false;
            this.dgwMachineParamsData.AllowUserToDeleteRows = false;
            this.dgwMachineParamsData.AllowUserToResizeRows = false;
            this.dgwMachineParamsData.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.dgwMachineParamsData.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dgwMachineParamsData.AutoSizeRowsMode = System.Windows.Forms.DataGridViewAutoSizeRowsMode.AllCells;
            this.dgwMachineParamsData.BorderStyle = System.Windows.Forms.BorderStyle.None;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgwMachineParamsData.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle2;
            this.dgwMachineParamsData.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgwMachineParamsData.EditMode = System.Windows.Forms.DataGridViewEditMode.EditOnEnter;
            this.dgwMachineParamsData.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.dgwMachineParamsData.Location = new System.Drawing.Point(12, 77);
            this.dgwMachineParamsData.MultiSelect = false;
            this.dgwMachineParamsData.Name = "dgwMachineParamsData";
            this.dgwMachineParamsData.RowHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.None;
            this.dgwMachineParamsData.RowHeadersVisible = false;
            this.dgwMachineParamsData.RowTemplate.Height = 23;
            this.dgwMachineParamsData.RowTemplate.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.dgwMachineParamsData.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.CellSelect;
            this.dgwMachineParamsData.Size = new System.Drawing.Size(498, 165);
            this.dgwMachineParamsData.TabIndex = 0;
            this.dgwMachineParamsData.CellValidated += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgwMachineParamsData_CellValidated);
            this.dgwMachineParamsData.CellValidating += new System.Windows.Forms.DataGridViewCellValidatingEventHandler(this.dgwMachineParamsData_CellValidating);
            // 
            // picIcon
            // 
            this.picIcon.Location = new System.Drawing.Point(20, 8);
            this.picIcon.Name = "picIcon";
            this.picIcon.Size = new System.Drawing.Size(32, 32);
            this.picIcon.TabIndex = 4;
            this.picIcon.TabStop = false;
            // 
            // lblInfoMsg
            // 
            this.lblInfoMsg.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.lblInfoMsg.AutoEllipsis = true;
            this.lblInfoMsg.Location = new System.Drawing.Point(61, 8);
            this.lblInfoMsg.MinimumSize = new System.Drawing.Size(410, 44);
            this.lblInfoMsg.Name = "lblInfoMsg";
            this.lblInfoMsg.Padding = new System.Windows.Forms.Padding(0, 0, 5, 1);
            this.lblInfoMsg.Size = new System.Drawing.Size(446, 44);
            this.lblInfoMsg.TabIndex = 4;
            this.lblInfoMsg.Text = "Enter each parameter value. Leave the field empty for not to write parameter to DB (hovever rotation values, received from device, will be recorded to DB anyway)";
            this.lblInfoMsg.UseCompatibleTextRendering = true;
            this.lblInfoMsg.UseMnemonic = false;
            // 
            // lblRoute
            // 
            this.lblRoute.AutoEllipsis = true;
            this.lblRoute.Location = new System.Drawing.Point(12, 56);
            this.lblRoute.Name = "lblRoute";
            this.lblRoute.Size = new System.Drawing.Size(136, 17);
            this.lblRoute.TabIndex = 5;
            this.lblRoute.Text = "Route in device:";
            this.lblRoute.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblRoute.UseCompatibleTextRendering = true;
            // 
            // lblRouteName
            // 
            this.lblRouteName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.lblRouteName.AutoEllipsis = true;
            this.lblRouteName.AutoSize = true;
            this.lblRouteName.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.lblRouteName.Location = new System.Drawing.Point(154, 56);
            this.lblRouteName.MinimumSize = new System.Drawing.Size(338, 13);
            this.lblRouteName.Name = "lblRouteName";
            this.lblRouteName.Size = new System.Drawing.Size(338, 17);
            this.lblRouteName.TabIndex = 6;
            this.lblRouteName.Text = "This route...";
            this.lblRouteName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblRouteName.UseCompatibleTextRendering = true;
            // 
            // DlgManualRouteDataInput
            // 
            this.AcceptButton = this.butOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.CancelButton = this.butOmitManualInput;
            this.ClientSize = new System.Drawing.Size(522, 296);
            this.Controls.Add(this.lblRouteName);
            this.Controls.Add(this.lblRoute);
            this.Controls.Add(this.lblInfoMsg);
            this.Controls.Add(this.picIcon);
            this.Controls.Add(this.dgwMachineParamsData);
            this.Controls.Add(this.butOmitManualInput);
            this.Controls.Add(this.butOK);
            this.Controls.Add(this.butBackToPrimaryValues);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(480, 220);
            this.Name = "DlgManualRouteDataInput";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Manually enter parameter values";
            this.Load += new System.EventHandler(this.DlgManualRouteDataInput_Load);
            ((System.ComponentModel.ISupportInitialize)(this.dgwMachineParamsData)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picIcon)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Button butBackToPrimaryValues;
        private System.Windows.Forms.Button butOK;
        private System.Windows.Forms.Button butOmitManualInput;
        private System.Windows.Forms.PictureBox picIcon;
        private System.Windows.Forms.Label lblInfoMsg;
        private System.Windows.Forms.Label lblRoute;
        private System.Windows.Forms.Label lblRouteName;
        private System.Windows.Forms.DataGridView dgwMachineParamsData;


    }
}
