using System.Windows.Forms;

namespace Zenledor.VDE
{
    internal partial class DPRtMachineTrends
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
            this.cboFamilies = new System.Windows.Forms.ComboBox();
            this.lblFamily = new System.Windows.Forms.Label();
            this.panel1 = new Panel();
            this.cbExtendedList = new System.Windows.Forms.CheckBox();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            this.SuspendLayout();
            // 
            // cboFamilies
            //
            this.cboFamilies.Anchor = ((System.Windows.Forms.AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Left) 
							| AnchorStyles.Right))));
            this.cboFamilies.DisplayMember = "Name";
            this.cboFamilies.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboFamilies.FormattingEnabled = true;
            this.cboFamilies.Location = new System.Drawing.Point(75, 3);
            this.cboFamilies.Name = "cboFamilies";
            this.cboFamilies.Size = new System.Drawing.Size(300, 21);
            this.cboFamilies.TabIndex = 0;
            this.cboFamilies.SelectedIndexChanged += new System.EventHandler(this.cboFamilies_SelectedIndexChanged);
            this.cboFamilies.TextChanged += new System.EventHandler(cboFamilies_TextChanged);
            // 
            // lblFamily
            // 
            this.lblFamily.AutoSize = true;
            this.lblFamily.Location = new System.Drawing.Point(4, 6);
            this.lblFamily.Name = "lblFamily";
            this.lblFamily.Size = new System.Drawing.Size(61, 13);
            this.lblFamily.TabIndex = 1;
            this.lblFamily.Text = "Семейство";
            //
            // panel1
            //
            this.panel1.Anchor = ((System.Windows.Forms.AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left) 
							| AnchorStyles.Right)));
            this.panel1.Location = new System.Drawing.Point(7, 30);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(568, 436);
            this.panel1.TabIndex = 2;
            // 
            // cbExtendedList
            // 
            this.cbExtendedList.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right))));
            this.cbExtendedList.Location = new System.Drawing.Point(381, 6);
            this.cbExtendedList.Name = "cbExtendedList";
            this.cbExtendedList.Size = new System.Drawing.Size(194, 17);
            this.cbExtendedList.TabIndex = 3;
            this.cbExtendedList.Text = "checkBox1";
            this.cbExtendedList.UseVisualStyleBackColor = true;
            this.cbExtendedList.CheckedChanged += new System.EventHandler(this.cbExtendedList_CheckedChanged);
            // 
            // DPRtMachineTrends
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.cbExtendedList);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.lblFamily);
            this.Controls.Add(this.cboFamilies);
            this.Name = "DPRtMachineTrends";
            this.Size = new System.Drawing.Size(578, 469);
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.ComboBox cboFamilies;
        private System.Windows.Forms.Label lblFamily;
        private CheckBox cbExtendedList;
        private Panel panel1;
    }
}
