namespace Zenledor.VDEaxPDVO {
	partial class DlgLSCPointsToMachineLink {
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing) {
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			this.lblRouteName = new System.Windows.Forms.Label();
			this.lblRoute = new System.Windows.Forms.Label();
			this.lblInfoMsg = new System.Windows.Forms.Label();
			this.picIcon = new System.Windows.Forms.PictureBox();
			this.butCancelImport = new System.Windows.Forms.Button();
			this.butUndoChanges = new System.Windows.Forms.Button();
			this.butImportToDB = new System.Windows.Forms.Button();
			((System.ComponentModel.ISupportInitialize)(this.picIcon)).BeginInit();
			this.SuspendLayout();
			// 
			// lblRouteName
			// 
			this.lblRouteName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.lblRouteName.AutoEllipsis = true;
			this.lblRouteName.AutoSize = true;
			this.lblRouteName.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.lblRouteName.Location = new System.Drawing.Point(153, 57);
			this.lblRouteName.MinimumSize = new System.Drawing.Size(338, 13);
			this.lblRouteName.Name = "lblRouteName";
			this.lblRouteName.Size = new System.Drawing.Size(338, 17);
			this.lblRouteName.TabIndex = 29;
			this.lblRouteName.Text = "This route...";
			this.lblRouteName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.lblRouteName.UseCompatibleTextRendering = true;
			// 
			// lblRoute
			// 
			this.lblRoute.AutoEllipsis = true;
			this.lblRoute.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.lblRoute.Location = new System.Drawing.Point(11, 57);
			this.lblRoute.Name = "lblRoute";
			this.lblRoute.Size = new System.Drawing.Size(136, 17);
			this.lblRoute.TabIndex = 28;
			this.lblRoute.Text = "Route in device:";
			this.lblRoute.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.lblRoute.UseCompatibleTextRendering = true;
			// 
			// lblInfoMsg
			// 
			this.lblInfoMsg.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.lblInfoMsg.AutoEllipsis = true;
			this.lblInfoMsg.Location = new System.Drawing.Point(59, 9);
			this.lblInfoMsg.MinimumSize = new System.Drawing.Size(410, 44);
			this.lblInfoMsg.Name = "lblInfoMsg";
			this.lblInfoMsg.Padding = new System.Windows.Forms.Padding(0, 0, 5, 1);
			this.lblInfoMsg.Size = new System.Drawing.Size(609, 45);
			this.lblInfoMsg.TabIndex = 26;
			this.lblInfoMsg.Text = "Put against each point appropriate machine from DB. Change point name, if necessar" +
				"y. Then, import data to DB.";
			this.lblInfoMsg.UseCompatibleTextRendering = true;
			this.lblInfoMsg.UseMnemonic = false;
			// 
			// picIcon
			// 
			this.picIcon.Location = new System.Drawing.Point(17, 9);
			this.picIcon.Name = "picIcon";
			this.picIcon.Size = new System.Drawing.Size(32, 32);
			this.picIcon.TabIndex = 27;
			this.picIcon.TabStop = false;
			// 
			// butCancelImport
			// 
			this.butCancelImport.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.butCancelImport.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.butCancelImport.Location = new System.Drawing.Point(533, 250);
			this.butCancelImport.Name = "butCancelImport";
			this.butCancelImport.Size = new System.Drawing.Size(136, 23);
			this.butCancelImport.TabIndex = 25;
			this.butCancelImport.Text = "Cancel Import";
			this.butCancelImport.UseVisualStyleBackColor = true;
			// 
			// butUndoChanges
			// 
			this.butUndoChanges.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.butUndoChanges.Location = new System.Drawing.Point(381, 250);
			this.butUndoChanges.Name = "butUndoChanges";
			this.butUndoChanges.Size = new System.Drawing.Size(149, 23);
			this.butUndoChanges.TabIndex = 24;
			this.butUndoChanges.Text = "Undo Changes";
			this.butUndoChanges.UseVisualStyleBackColor = true;
			this.butUndoChanges.Click += new System.EventHandler(this.butUndoChanges_Click);
			// 
			// butImportToDB
			// 
			this.butImportToDB.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.butImportToDB.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.butImportToDB.Location = new System.Drawing.Point(237, 250);
			this.butImportToDB.Name = "butImportToDB";
			this.butImportToDB.Size = new System.Drawing.Size(141, 23);
			this.butImportToDB.TabIndex = 23;
			this.butImportToDB.Text = "Import to DB";
			this.butImportToDB.UseVisualStyleBackColor = true;
			this.butImportToDB.Click += new System.EventHandler(this.butImportToDB_Click);
			// 
			// DlgLSCPointsToMachineLink
			// 
			this.AcceptButton = this.butImportToDB;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.CancelButton = this.butCancelImport;
			this.ClientSize = new System.Drawing.Size(680, 283);
			this.Controls.Add(this.lblRouteName);
			this.Controls.Add(this.lblRoute);
			this.Controls.Add(this.lblInfoMsg);
			this.Controls.Add(this.picIcon);
			this.Controls.Add(this.butCancelImport);
			this.Controls.Add(this.butUndoChanges);
			this.Controls.Add(this.butImportToDB);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.MinimumSize = new System.Drawing.Size(560, 200);
			this.Name = "DlgLSCPointsToMachineLink";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Form2";
			((System.ComponentModel.ISupportInitialize)(this.picIcon)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion
		private System.Windows.Forms.Label lblRouteName;
		private System.Windows.Forms.Label lblRoute;
		private System.Windows.Forms.Label lblInfoMsg;
		private System.Windows.Forms.PictureBox picIcon;
		private System.Windows.Forms.Button butCancelImport;
		private System.Windows.Forms.Button butUndoChanges;
		private System.Windows.Forms.Button butImportToDB;
	}
}
