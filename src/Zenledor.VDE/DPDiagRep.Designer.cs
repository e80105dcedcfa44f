using Zenledor.DomainObjects;
using Zenledor.VDEFacade;
using Zenledor.VDEAppControllers;
using Zenledor.VDECommon;
using Zenledor.VDEHModel;
using Zenledor.VDEReports;
using Zenledor.VDEDBConfigController;

using Zenledor.AstdGUITools;
using System.Runtime.Serialization.Formatters.Binary;

namespace Zenledor.VDE
{
	partial class DPDiagRep
	{
		private System.ComponentModel.IContainer components;
		private Zenledor.VDEReports.DiagRepUserControl uscDiagRep;

	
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
            this.uscDiagRep = new Zenledor.VDEReports.DiagRepUserControl();
			((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
			this.SuspendLayout();
			// 
			// uscDiagRep
			// 
            this.uscDiagRep.Dock = System.Windows.Forms.DockStyle.Fill;
            this.uscDiagRep.Location = new System.Drawing.Point(0, 0);
            this.uscDiagRep.Name = "uscDiagRep";
            this.uscDiagRep.Size = new System.Drawing.Size(701, 500);
            this.uscDiagRep.TabIndex = 0;
			// 
			// DPInspReport
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.uscDiagRep);
			this.Name = "DPInspReport";
			this.Size = new System.Drawing.Size(701, 500);
			((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion
	}
}
