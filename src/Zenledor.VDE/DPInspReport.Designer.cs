namespace Zenledor.VDE
{
    partial class DPInspReport
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.uscInspReport = new Zenledor.VDEReports.InspReportUserControl();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            this.SuspendLayout();
            // 
            // uscInspReport
            // 
            this.uscInspReport.Dock = System.Windows.Forms.DockStyle.Fill;
            this.uscInspReport.Location = new System.Drawing.Point(0, 0);
            this.uscInspReport.Name = "uscInspReport";
            this.uscInspReport.Size = new System.Drawing.Size(701, 500);
            this.uscInspReport.TabIndex = 0;
            // 
            // DPInspReport
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.uscInspReport);
            this.Name = "DPInspReport";
            this.Size = new System.Drawing.Size(701, 500);
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private VDEReports.InspReportUserControl uscInspReport;
    }
}
