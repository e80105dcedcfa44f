/*
 * Shows a modal dialog where the user picks which trends and which data range to export and names
 * the target file. The constructor replaces the designer captions with resource strings and
 * enables or disables the radio buttons to match the export set and range it is given. OK stays
 * disabled until the file name box holds text, and the "..." button fills that box through
 * ShowFileDialog. After the dialog closes with OK, the caller reads the choices from
 * SaveAllTrends, SaveAllData and FileName.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Zenledor.VdeTndVOCommon
{
	/// <summary>
	/// Export options dialog: which trends, which data range and which target file.
	/// </summary>
	public class TrendViewerExportForm : Form
	{
		/// <summary>
		/// Used only to choose the default extension and filter of the save dialog.
		/// </summary>
		public enum ExportType
		{
			ExportTypeBMP,
			ExportTypeCSV,
			ExportTypeXLS
		}

		/// <summary>
		/// With SingleTrend both trend options end up disabled and unchecked, so SaveAllTrends
		/// reads false.
		/// </summary>
		public enum ExportSet
		{
			SingleTrend,
			AllTrends,
			SelectedTrends
		}

		public enum ExportRange
		{
			ExportRangeAll,
			ExportRangeSelected
		}

		/// <summary>
		/// Kept so that butSelectFile_Click can open the save dialog with the right filter.
		/// </summary>
		private ExportType m_ExportType;

		private System.ComponentModel.IContainer components;
		private RadioButton rdoAllTrends;
		private RadioButton rdoSelectedTrends;
		private Button butOk;
		private Button butCancel;
		private Panel panRadio;
		private Panel panel1;
		private RadioButton rdoAllData;
		private RadioButton rdoSelectedRange;
		private TextBox txtRange;
		private Label lblFileName;
		private TextBox txtFileName;
		private Button butSelectFile;

		public TrendViewerExportForm(ExportType exportType, ExportSet exportSet, ExportRange exportRange, string rangeText)
		{ 
            // Must run first, because it creates the controls the following lines write to.
            InitializeComponent();

            m_ExportType = exportType;

			this.Text			= ResourceLoaderStr.GetString("ExportForm_Caption");

            rdoAllTrends.Text	= ResourceLoaderStr.GetString("ExportForm_rdoAllTrends");
			rdoSelectedTrends.Text = ResourceLoaderStr.GetString("ExportForm_rdoSelectedTrends");

			rdoAllData.Text		= ResourceLoaderStr.GetString("ExportForm_rdoAllData");
			rdoSelectedRange.Text = ResourceLoaderStr.GetString("ExportForm_rdoSelectedRange");

			lblFileName.Text	= ResourceLoaderStr.GetString("ExportForm_lblFileName");
            
            butOk.Text			= ResourceLoaderStr.GetString("ExportForm_butOk");
			butCancel.Text		= ResourceLoaderStr.GetString("ExportForm_butCancel");

			// All trends cannot be chosen for a single-trend export, and Selected trends only when
			// a selection exists.
			if (ExportSet.SingleTrend == exportSet)
            {
                rdoAllTrends.Enabled = false;
                rdoAllTrends.Checked = false;
            }

            if (ExportSet.SelectedTrends != exportSet)
                rdoSelectedTrends.Enabled = false;

            // The range text is shown only for reference. txtRange stays disabled, and selecting
            // the range just preselects that radio button.
            if (ExportRange.ExportRangeAll == exportRange)
                rdoSelectedRange.Enabled = false;
			else
				rdoSelectedRange.Checked = true;

            txtRange.Text = rangeText;
            // Runs the handler by hand so OK starts out disabled while no file name has been
            // entered.
            txtFileName_TextChanged(null, null);
        }

        /// <summary>
        /// False when Selected trends is chosen, and also in the SingleTrend case where neither
        /// option is checked.
        /// </summary>
        public bool SaveAllTrends
        {
            get { return rdoAllTrends.Checked; }
        }

        /// <summary>
        /// False means the selected range shown in txtRange was chosen.
        /// </summary>
        public bool SaveAllData
        {
            get { return rdoAllData.Checked; }
        }

        /// <summary>
        /// The raw text of the box, which may be typed by hand and is not checked for a valid path.
        /// </summary>
        public string FileName
        {
            get { return txtFileName.Text; }
        }

        /// <summary>
        /// Static, so callers can also ask for a file name without showing this form.
        /// </summary>
        public static bool ShowFileDialog(IWin32Window dialogOwner, ExportType exportType, out string fileName)
        {
            // Left empty when the user cancels.
            fileName = string.Empty;

            SaveFileDialog dialog = new SaveFileDialog();

            // Any other value leaves no filter or default extension set.
            switch (exportType)
            {
                case ExportType.ExportTypeBMP :
                    dialog.DefaultExt = "bmp";
                    dialog.Filter = ResourceLoaderStr.GetString("ExportFilterBMP");
                    break;
                case ExportType.ExportTypeCSV :
			        dialog.DefaultExt = "csv";
			        dialog.Filter = ResourceLoaderStr.GetString("ExportFilterCSV");
                    break;
                case ExportType.ExportTypeXLS:
			        dialog.DefaultExt = "xls";
			        dialog.Filter = ResourceLoaderStr.GetString("ExportFilterXLS");
                    break;
            }

            // Anything other than OK, including closing the dialog, counts as cancelled.
            if (DialogResult.OK != dialog.ShowDialog(dialogOwner))
            {
                return false;
            }

            fileName = dialog.FileName;

            return true;
        }

        /// <summary>
        /// When the file dialog is cancelled, the name already entered is kept.
        /// </summary>
        private void butSelectFile_Click(object sender, EventArgs e)
        {
            string fileName;

            if (!ShowFileDialog(this, m_ExportType, out fileName))
            {
                return;
            }

            txtFileName.Text = fileName;
        }

        private void txtFileName_TextChanged(object sender, EventArgs e)
        {
            // OK is enabled only for a non-empty name. The text is not checked for a valid path.
            butOk.Enabled = !string.IsNullOrEmpty(txtFileName.Text);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The designer texts set here are replaced by resource strings in the constructor, except
        /// on the "..." button. butOk and butCancel carry DialogResult values, so clicking either
        /// one closes the modal dialog with that result. AcceptButton and CancelButton map Enter
        /// and Esc to them.
        /// </summary>
        private void InitializeComponent()
        {
            this.rdoAllTrends = new RadioButton();
            this.rdoSelectedTrends = new RadioButton();
            this.butOk = new Button();
            this.butCancel = new Button();
            this.panRadio = new Panel();
            this.panel1 = new Panel();
            this.rdoAllData = new RadioButton();
            this.rdoSelectedRange = new RadioButton();
            this.txtRange = new TextBox();
            this.lblFileName = new Label();
            this.txtFileName = new TextBox();
            this.butSelectFile = new Button();
            Label lblSplitter = new Label();
            Label label1 = new Label();
            Label label3 = new Label();
            this.panRadio.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblSplitter
            // 
            lblSplitter.BorderStyle = BorderStyle.Fixed3D;
            lblSplitter.Location = new Point(2, 58);
            lblSplitter.Margin = new Padding(2, 0, 2, 0);
            lblSplitter.Name = "lblSplitter";
            lblSplitter.Size = new Size(368, 2);
            lblSplitter.TabIndex = 4;
            // 
            // label1
            // 
            label1.BorderStyle = BorderStyle.Fixed3D;
            label1.Location = new Point(2, 139);
            label1.Margin = new Padding(2, 0, 2, 0);
            label1.Name = "label1";
            label1.Size = new Size(368, 2);
            label1.TabIndex = 7;
            // 
            // label3
            // 
            label3.BorderStyle = BorderStyle.Fixed3D;
            label3.Location = new Point(2, 198);
            label3.Margin = new Padding(2, 0, 2, 0);
            label3.Name = "label3";
            label3.Size = new Size(368, 2);
            label3.TabIndex = 11;
            // 
            // rdoAllTrends
            // 
            this.rdoAllTrends.AutoSize = true;
            this.rdoAllTrends.Checked = true;
            this.rdoAllTrends.Location = new Point(2, 11);
            this.rdoAllTrends.Margin = new Padding(2);
            this.rdoAllTrends.Name = "rdoAllTrends";
            this.rdoAllTrends.Size = new Size(154, 17);
            this.rdoAllTrends.TabIndex = 0;
            this.rdoAllTrends.TabStop = true;
            this.rdoAllTrends.Text = "Тренды всех параметров";
            this.rdoAllTrends.UseVisualStyleBackColor = true;
            // 
            // rdoSelectedTrends
            // 
            this.rdoSelectedTrends.AutoSize = true;
            this.rdoSelectedTrends.Location = new Point(2, 32);
            this.rdoSelectedTrends.Margin = new Padding(2);
            this.rdoSelectedTrends.Name = "rdoSelectedTrends";
            this.rdoSelectedTrends.Size = new Size(226, 17);
            this.rdoSelectedTrends.TabIndex = 1;
            this.rdoSelectedTrends.TabStop = true;
            this.rdoSelectedTrends.Text = "Только тренды выбранных параметров";
            this.rdoSelectedTrends.UseVisualStyleBackColor = true;
            // 
            // butOk
            // 
            this.butOk.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.butOk.DialogResult = DialogResult.OK;
            this.butOk.Location = new Point(90, 214);
            this.butOk.Margin = new Padding(2);
            this.butOk.Name = "butOk";
            this.butOk.Size = new Size(75, 23);
            this.butOk.TabIndex = 5;
            this.butOk.Text = "ОК";
            this.butOk.UseVisualStyleBackColor = true;
            // 
            // butCancel
            // 
            this.butCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.butCancel.DialogResult = DialogResult.Cancel;
            this.butCancel.Location = new Point(206, 214);
            this.butCancel.Margin = new Padding(2);
            this.butCancel.Name = "butCancel";
            this.butCancel.Size = new Size(75, 23);
            this.butCancel.TabIndex = 6;
            this.butCancel.Text = "Отмена";
            this.butCancel.UseVisualStyleBackColor = true;
            // 
            // panRadio
            // 
            this.panRadio.Controls.Add(this.rdoAllTrends);
            this.panRadio.Controls.Add(this.rdoSelectedTrends);
            this.panRadio.Location = new Point(11, 0);
            this.panRadio.Margin = new Padding(2);
            this.panRadio.Name = "panRadio";
            this.panRadio.Size = new Size(235, 57);
            this.panRadio.TabIndex = 0;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.rdoAllData);
            this.panel1.Controls.Add(this.rdoSelectedRange);
            this.panel1.Location = new Point(11, 62);
            this.panel1.Margin = new Padding(2);
            this.panel1.Name = "panel1";
            this.panel1.Size = new Size(235, 51);
            this.panel1.TabIndex = 1;
            // 
            // rdoAllData
            // 
            this.rdoAllData.AutoSize = true;
            this.rdoAllData.Checked = true;
            this.rdoAllData.Location = new Point(2, 11);
            this.rdoAllData.Margin = new Padding(2);
            this.rdoAllData.Name = "rdoAllData";
            this.rdoAllData.Size = new Size(85, 17);
            this.rdoAllData.TabIndex = 0;
            this.rdoAllData.TabStop = true;
            this.rdoAllData.Text = "Все данные";
            this.rdoAllData.UseVisualStyleBackColor = true;
            // 
            // rdoSelectedRange
            // 
            this.rdoSelectedRange.AutoSize = true;
            this.rdoSelectedRange.Location = new Point(2, 32);
            this.rdoSelectedRange.Margin = new Padding(2);
            this.rdoSelectedRange.Name = "rdoSelectedRange";
            this.rdoSelectedRange.Size = new Size(135, 17);
            this.rdoSelectedRange.TabIndex = 1;
            this.rdoSelectedRange.TabStop = true;
            this.rdoSelectedRange.Text = "Выбранный диапазон";
            this.rdoSelectedRange.UseVisualStyleBackColor = true;
            // 
            // txtRange
            // 
            this.txtRange.Enabled = false;
            this.txtRange.Location = new Point(33, 113);
            this.txtRange.Name = "txtRange";
            this.txtRange.Size = new Size(326, 20);
            this.txtRange.TabIndex = 2;
            // 
            // lblFileName
            // 
            this.lblFileName.AutoSize = true;
            this.lblFileName.Location = new Point(13, 154);
            this.lblFileName.Name = "lblFileName";
            this.lblFileName.Size = new Size(67, 13);
            this.lblFileName.TabIndex = 8;
            this.lblFileName.Text = "Имя файла:";
            // 
            // txtFileName
            // 
            this.txtFileName.Location = new Point(33, 170);
            this.txtFileName.Name = "txtFileName";
            this.txtFileName.Size = new Size(293, 20);
            this.txtFileName.TabIndex = 3;
            this.txtFileName.TextChanged += new EventHandler(this.txtFileName_TextChanged);
            // 
            // butSelectFile
            // 
            this.butSelectFile.Location = new Point(329, 169);
            this.butSelectFile.Name = "butSelectFile";
            this.butSelectFile.Size = new Size(30, 22);
            this.butSelectFile.TabIndex = 4;
            this.butSelectFile.Text = "...";
            this.butSelectFile.UseVisualStyleBackColor = true;
            this.butSelectFile.Click += new EventHandler(this.butSelectFile_Click);
            // 
            // TrendViewerExportForm
            // 
            this.AcceptButton = this.butOk;
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.butCancel;
            this.ClientSize = new Size(371, 247);
            this.Controls.Add(label3);
            this.Controls.Add(this.butSelectFile);
            this.Controls.Add(this.txtFileName);
            this.Controls.Add(this.lblFileName);
            this.Controls.Add(label1);
            this.Controls.Add(this.txtRange);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.panRadio);
            this.Controls.Add(lblSplitter);
            this.Controls.Add(this.butCancel);
            this.Controls.Add(this.butOk);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.Margin = new Padding(2);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "TrendViewerExportForm";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Экспорт данных";
            this.panRadio.ResumeLayout(false);
            this.panRadio.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
