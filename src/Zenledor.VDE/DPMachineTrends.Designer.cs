namespace Zenledor.VDE
{
    partial class DPMachineTrends
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        System.ComponentModel.IContainer components = null;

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

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.lblFamily = new System.Windows.Forms.Label();
            this.cboFamilies = new System.Windows.Forms.ComboBox();
            this.panTndVO = new System.Windows.Forms.Panel();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            this.SuspendLayout();
            // 
            // lblFamily
            // 
            this.lblFamily.AutoSize = true;
            this.lblFamily.Location = new System.Drawing.Point(16, 14);
            this.lblFamily.Name = "lblFamily";
            this.lblFamily.Size = new System.Drawing.Size(35, 13);
            this.lblFamily.TabIndex = 0;
            this.lblFamily.Text = "label1";
            // 
            // cboFamilies
            // 
            this.cboFamilies.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cboFamilies.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboFamilies.FormattingEnabled = true;
            this.cboFamilies.Location = new System.Drawing.Point(112, 11);
            this.cboFamilies.Name = "cboFamilies";
            this.cboFamilies.Size = new System.Drawing.Size(359, 21);
            this.cboFamilies.TabIndex = 1;
            this.cboFamilies.SelectedIndexChanged += new System.EventHandler(this.cboFamilies_SelectedIndexChanged);
            // 
            // panTndVO
            // 
            this.panTndVO.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panTndVO.AutoSize = true;
            this.panTndVO.Location = new System.Drawing.Point(0, 38);
            this.panTndVO.Name = "panTndVO";
            this.panTndVO.Size = new System.Drawing.Size(483, 459);
            this.panTndVO.TabIndex = 2;
            // 
            // DPMachineTrends
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panTndVO);
            this.Controls.Add(this.cboFamilies);
            this.Controls.Add(this.lblFamily);
            this.Name = "DPMachineTrends";
            this.Size = new System.Drawing.Size(483, 500);
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label lblFamily;
        private System.Windows.Forms.ComboBox cboFamilies;
        private System.Windows.Forms.Panel panTndVO;
    }
}
