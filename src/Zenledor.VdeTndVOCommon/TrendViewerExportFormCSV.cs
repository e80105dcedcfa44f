/*
 * A modal dialog asking whether a CSV export goes to one file or is split into parts; the
 * constructor builds the controls, then fills in localized texts, and the caller reads
 * SaveToSingleFile after OK.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Zenledor.VdeTndVOCommon
{
	/// <summary>
	/// Asked when a CSV export would take more than one file at the row limit: write everything
	/// to one file, or split it into the given number of parts (the default).
	/// </summary>
	public class TrendViewerExportFormCSV : Form
	{
		private Label lblMessage;
		private RadioButton rdoSplitFiles;
		private RadioButton rdoSingleFile;
		private Button butOk;
		private Button butCancel;

		public TrendViewerExportFormCSV(int partsCount)
		{
			// Must run first: the controls stay null until it creates them.
			InitializeComponent();

			this.Text			= ResourceLoaderStr.GetString("ExportFormCSV_Caption");
			// partsCount fills the message's first format placeholder.
			lblMessage.Text		= string.Format(ResourceLoaderStr.GetString("ExportFormCSV_txtMessage"), partsCount);
			rdoSplitFiles.Text	= ResourceLoaderStr.GetString("ExportFormCSV_rdoSplitFiles");
			rdoSingleFile.Text	= ResourceLoaderStr.GetString("ExportFormCSV_rdoSingleFile");
			butOk.Text			= ResourceLoaderStr.GetString("ExportForm_butOk");
			butCancel.Text		= ResourceLoaderStr.GetString("ExportForm_butCancel");
		}

		/// <summary>
		/// False unless the user picks the single-file option, since splitting starts checked.
		/// </summary>
		public bool SaveToSingleFile
		{
			get { return rdoSingleFile.Checked; }
		}

		private void InitializeComponent()
		{
			this.lblMessage = new Label();
			this.rdoSplitFiles = new RadioButton();
			this.rdoSingleFile = new RadioButton();
			this.butOk = new Button();
			this.butCancel = new Button();
			this.SuspendLayout();
			// 
			// lblMessage
			// 
			this.lblMessage.Location = new Point(11, 9);
			this.lblMessage.Name = "lblMessage";
			this.lblMessage.Size = new Size(350, 40);
			this.lblMessage.TabIndex = 0;
			// 
			// rdoSplitFiles
			// 
			this.rdoSplitFiles.AutoSize = true;
			this.rdoSplitFiles.Checked = true;
			this.rdoSplitFiles.Location = new Point(13, 55);
			this.rdoSplitFiles.Name = "rdoSplitFiles";
			this.rdoSplitFiles.TabIndex = 1;
			this.rdoSplitFiles.TabStop = true;
			this.rdoSplitFiles.UseVisualStyleBackColor = true;
			// 
			// rdoSingleFile
			// 
			this.rdoSingleFile.AutoSize = true;
			this.rdoSingleFile.Location = new Point(13, 78);
			this.rdoSingleFile.Name = "rdoSingleFile";
			this.rdoSingleFile.TabIndex = 2;
			this.rdoSingleFile.UseVisualStyleBackColor = true;
			// 
			// butOk
			// 
			this.butOk.DialogResult = DialogResult.OK;
			this.butOk.Location = new Point(90, 110);
			this.butOk.Name = "butOk";
			this.butOk.Size = new Size(75, 23);
			this.butOk.TabIndex = 3;
			this.butOk.UseVisualStyleBackColor = true;
			// 
			// butCancel
			// 
			this.butCancel.DialogResult = DialogResult.Cancel;
			this.butCancel.Location = new Point(206, 110);
			this.butCancel.Name = "butCancel";
			this.butCancel.Size = new Size(75, 23);
			this.butCancel.TabIndex = 4;
			this.butCancel.UseVisualStyleBackColor = true;
			// 
			// TrendViewerExportFormCSV
			// 
			this.AcceptButton = this.butOk;
			this.CancelButton = this.butCancel;
			this.ClientSize = new Size(372, 145);
			this.Controls.Add(this.lblMessage);
			this.Controls.Add(this.rdoSplitFiles);
			this.Controls.Add(this.rdoSingleFile);
			this.Controls.Add(this.butOk);
			this.Controls.Add(this.butCancel);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "TrendViewerExportFormCSV";
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
