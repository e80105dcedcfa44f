namespace Zenledor.VDE
{
	partial class DlgInspectionsExportParams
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
			this.m_pnlFormatToExportContent = new System.Windows.Forms.Panel();
			this.m_rdoDATFormat = new System.Windows.Forms.RadioButton();
			this.m_rdoEXCELFormat = new System.Windows.Forms.RadioButton();
			this.m_chkZIPArchive = new System.Windows.Forms.CheckBox();
			this.m_lblFrom = new System.Windows.Forms.Label();
			this.m_lblTo = new System.Windows.Forms.Label();
			this.m_butOk = new System.Windows.Forms.Button();
			this.m_butCancel = new System.Windows.Forms.Button();
			this.m_rdoAllInspections = new System.Windows.Forms.RadioButton();
			this.m_rdoLastInspection = new System.Windows.Forms.RadioButton();
			this.m_rdoRangeInspectios = new System.Windows.Forms.RadioButton();
			this.m_lblFormatToExport = new System.Windows.Forms.Label();
			this.m_lblSaveAs = new System.Windows.Forms.Label();
			this.m_lblContentToExport = new System.Windows.Forms.Label();
			this.m_pnlExportContent = new System.Windows.Forms.Panel();
			this.m_pnlSaveAsContent = new System.Windows.Forms.Panel();
			this.m_butBrowseForFolder = new System.Windows.Forms.Button();
			this.m_txtFolderName = new System.Windows.Forms.TextBox();
			this.m_rdoSeveralFilesInFolder = new System.Windows.Forms.RadioButton();
			this.m_butBrowseForFile = new System.Windows.Forms.Button();
			this.m_txtFileName = new System.Windows.Forms.TextBox();
			this.m_rdoSingleFile = new System.Windows.Forms.RadioButton();
			this.m_pnlSaveAsSubContent = new System.Windows.Forms.Panel();
			this.m_rdoSingleMachineInspToOneFile = new System.Windows.Forms.RadioButton();
			this.m_rdoAllMachineInspToOneFile = new System.Windows.Forms.RadioButton();
			this.m_chkMakeMonthlySubFolders = new System.Windows.Forms.CheckBox();
			System.Windows.Forms.Label lblLine1 = new System.Windows.Forms.Label();
			System.Windows.Forms.Label lblLine3 = new System.Windows.Forms.Label();
			System.Windows.Forms.Label lblLine2 = new System.Windows.Forms.Label();
			System.Windows.Forms.Label lblLine4 = new System.Windows.Forms.Label();
			this.m_pnlFormatToExportContent.SuspendLayout();
			this.m_pnlExportContent.SuspendLayout();
			this.m_pnlSaveAsContent.SuspendLayout();
			this.m_pnlSaveAsSubContent.SuspendLayout();
			this.SuspendLayout();
			// 
			// lblLine1
			// 
			lblLine1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			lblLine1.Location = new System.Drawing.Point(11, 14);
			lblLine1.Name = "m_lblLine1";
			lblLine1.Size = new System.Drawing.Size(346, 2);
			lblLine1.TabIndex = 28;
			lblLine1.Text = "label1";
			// 
			// lblLine3
			// 
			lblLine3.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			lblLine3.Location = new System.Drawing.Point(11, 276);
			lblLine3.Name = "m_lblLine3";
			lblLine3.Size = new System.Drawing.Size(346, 2);
			lblLine3.TabIndex = 30;
			lblLine3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lblLine2
			// 
			lblLine2.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			lblLine2.Location = new System.Drawing.Point(11, 118);
			lblLine2.Name = "m_lblLine2";
			lblLine2.Size = new System.Drawing.Size(346, 2);
			lblLine2.TabIndex = 32;
			lblLine2.Text = "label5";
			// 
			// lblLine4
			// 
			lblLine4.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			lblLine4.Location = new System.Drawing.Point(14, 469);
			lblLine4.Name = "m_lblLine4";
			lblLine4.Size = new System.Drawing.Size(343, 2);
			lblLine4.TabIndex = 38;
			lblLine4.Text = "label1";
			// 
			// m_pnlFormatToExportContent
			// 
			this.m_pnlFormatToExportContent.Controls.Add(this.m_rdoDATFormat);
			this.m_pnlFormatToExportContent.Controls.Add(this.m_rdoEXCELFormat);
			this.m_pnlFormatToExportContent.Controls.Add(this.m_chkZIPArchive);
			this.m_pnlFormatToExportContent.Location = new System.Drawing.Point(14, 26);
			this.m_pnlFormatToExportContent.Name = "m_pnlFormatToExportContent";
			this.m_pnlFormatToExportContent.Size = new System.Drawing.Size(343, 73);
			this.m_pnlFormatToExportContent.TabIndex = 34;
			// 
			// m_rdoDATFormat
			// 
			this.m_rdoDATFormat.AutoSize = true;
			this.m_rdoDATFormat.Location = new System.Drawing.Point(20, 3);
			this.m_rdoDATFormat.Name = "m_rdoDATFormat";
			this.m_rdoDATFormat.Size = new System.Drawing.Size(252, 17);
			this.m_rdoDATFormat.TabIndex = 0;
			this.m_rdoDATFormat.Text = "Формат программы \"Вибродизайнер\" (*.dat)";
			this.m_rdoDATFormat.UseVisualStyleBackColor = true;
			this.m_rdoDATFormat.CheckedChanged += new System.EventHandler(this.rdoDATFormat_CheckedChanged);
			// 
			// m_rdoEXCELFormat
			// 
			this.m_rdoEXCELFormat.AutoSize = true;
			this.m_rdoEXCELFormat.Location = new System.Drawing.Point(20, 49);
			this.m_rdoEXCELFormat.Name = "m_rdoEXCELFormat";
			this.m_rdoEXCELFormat.Size = new System.Drawing.Size(170, 17);
			this.m_rdoEXCELFormat.TabIndex = 2;
			this.m_rdoEXCELFormat.Text = "Формат Microsoft Excel (*.xls)";
			this.m_rdoEXCELFormat.UseVisualStyleBackColor = true;
			this.m_rdoEXCELFormat.CheckedChanged += new System.EventHandler(this.rdoEXCELFormat_CheckedChanged);
			// 
			// m_chkZIPArchive
			// 
			this.m_chkZIPArchive.AutoSize = true;
			this.m_chkZIPArchive.Location = new System.Drawing.Point(41, 26);
			this.m_chkZIPArchive.Name = "m_chkZIPArchive";
			this.m_chkZIPArchive.Size = new System.Drawing.Size(99, 17);
			this.m_chkZIPArchive.TabIndex = 1;
			this.m_chkZIPArchive.Text = "ZIP-архивация";
			this.m_chkZIPArchive.UseVisualStyleBackColor = true;
			this.m_chkZIPArchive.CheckedChanged += new System.EventHandler(this.chkZIPArchive_CheckedChanged);
			// 
			// m_lblFrom
			// 
			this.m_lblFrom.AutoSize = true;
			this.m_lblFrom.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.m_lblFrom.Location = new System.Drawing.Point(39, 79);
			this.m_lblFrom.Name = "m_lblFrom";
			this.m_lblFrom.Size = new System.Drawing.Size(18, 13);
			this.m_lblFrom.TabIndex = 10;
			this.m_lblFrom.Text = "от";
			this.m_lblFrom.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// m_lblTo
			// 
			this.m_lblTo.AutoSize = true;
			this.m_lblTo.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.m_lblTo.Location = new System.Drawing.Point(38, 107);
			this.m_lblTo.Name = "m_lblTo";
			this.m_lblTo.Size = new System.Drawing.Size(19, 13);
			this.m_lblTo.TabIndex = 11;
			this.m_lblTo.Text = "до";
			this.m_lblTo.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// m_butOk
			// 
			this.m_butOk.Location = new System.Drawing.Point(201, 480);
			this.m_butOk.Name = "m_butOk";
			this.m_butOk.Size = new System.Drawing.Size(75, 23);
			this.m_butOk.TabIndex = 1;
			this.m_butOk.Text = "ОК";
			this.m_butOk.UseVisualStyleBackColor = true;
			this.m_butOk.Click += new System.EventHandler(this.butOk_Click);
			// 
			// m_butCancel
			// 
			this.m_butCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.m_butCancel.Location = new System.Drawing.Point(283, 480);
			this.m_butCancel.Name = "m_butCancel";
			this.m_butCancel.Size = new System.Drawing.Size(75, 23);
			this.m_butCancel.TabIndex = 2;
			this.m_butCancel.Text = "Отмена";
			this.m_butCancel.UseVisualStyleBackColor = true;
			// 
			// m_rdoAllInspections
			// 
			this.m_rdoAllInspections.AutoSize = true;
			this.m_rdoAllInspections.Location = new System.Drawing.Point(20, 26);
			this.m_rdoAllInspections.Name = "m_rdoAllInspections";
			this.m_rdoAllInspections.Size = new System.Drawing.Size(119, 17);
			this.m_rdoAllInspections.TabIndex = 1;
			this.m_rdoAllInspections.Text = "Все обследования";
			this.m_rdoAllInspections.UseVisualStyleBackColor = true;
			this.m_rdoAllInspections.CheckedChanged += new System.EventHandler(this.rdoAllInspections_CheckedChanged);
			// 
			// m_rdoLastInspection
			// 
			this.m_rdoLastInspection.AutoSize = true;
			this.m_rdoLastInspection.Location = new System.Drawing.Point(20, 3);
			this.m_rdoLastInspection.Name = "m_rdoLastInspection";
			this.m_rdoLastInspection.Size = new System.Drawing.Size(218, 17);
			this.m_rdoLastInspection.TabIndex = 0;
			this.m_rdoLastInspection.Text = "Последнее по времени обследование";
			this.m_rdoLastInspection.UseVisualStyleBackColor = true;
			this.m_rdoLastInspection.CheckedChanged += new System.EventHandler(this.rdoLastInspection_CheckedChanged);
			// 
			// m_rdoRangeInspectios
			// 
			this.m_rdoRangeInspectios.AutoSize = true;
			this.m_rdoRangeInspectios.Location = new System.Drawing.Point(20, 49);
			this.m_rdoRangeInspectios.Name = "m_rdoRangeInspectios";
			this.m_rdoRangeInspectios.Size = new System.Drawing.Size(164, 17);
			this.m_rdoRangeInspectios.TabIndex = 2;
			this.m_rdoRangeInspectios.Text = "Обследования в интервале";
			this.m_rdoRangeInspectios.UseVisualStyleBackColor = true;
			this.m_rdoRangeInspectios.CheckedChanged += new System.EventHandler(this.rdoRangeInspectios_CheckedChanged);
			// 
			// m_lblFormatToExport
			// 
			this.m_lblFormatToExport.AutoSize = true;
			this.m_lblFormatToExport.Location = new System.Drawing.Point(8, 7);
			this.m_lblFormatToExport.Name = "m_lblFormatToExport";
			this.m_lblFormatToExport.Size = new System.Drawing.Size(177, 13);
			this.m_lblFormatToExport.TabIndex = 29;
			this.m_lblFormatToExport.Text = "Формат экспортируемых данных";
			this.m_lblFormatToExport.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// m_lblSaveAs
			// 
			this.m_lblSaveAs.AutoSize = true;
			this.m_lblSaveAs.Location = new System.Drawing.Point(11, 269);
			this.m_lblSaveAs.Name = "m_lblSaveAs";
			this.m_lblSaveAs.Size = new System.Drawing.Size(137, 13);
			this.m_lblSaveAs.TabIndex = 31;
			this.m_lblSaveAs.Text = "Сохранить данные в виде";
			this.m_lblSaveAs.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// m_lblContentToExport
			// 
			this.m_lblContentToExport.AutoSize = true;
			this.m_lblContentToExport.Location = new System.Drawing.Point(11, 111);
			this.m_lblContentToExport.Name = "m_lblContentToExport";
			this.m_lblContentToExport.Size = new System.Drawing.Size(171, 13);
			this.m_lblContentToExport.TabIndex = 33;
			this.m_lblContentToExport.Text = "Состав экспортируемых данных";
			this.m_lblContentToExport.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// m_pnlExportContent
			// 
			this.m_pnlExportContent.Controls.Add(this.m_rdoRangeInspectios);
			this.m_pnlExportContent.Controls.Add(this.m_rdoLastInspection);
			this.m_pnlExportContent.Controls.Add(this.m_lblTo);
			this.m_pnlExportContent.Controls.Add(this.m_rdoAllInspections);
			this.m_pnlExportContent.Controls.Add(this.m_lblFrom);
			this.m_pnlExportContent.Location = new System.Drawing.Point(14, 131);
			this.m_pnlExportContent.Name = "m_pnlExportContent";
			this.m_pnlExportContent.Size = new System.Drawing.Size(343, 127);
			this.m_pnlExportContent.TabIndex = 35;
			// 
			// m_pnlSaveAsContent
			// 
			this.m_pnlSaveAsContent.Controls.Add(this.m_butBrowseForFolder);
			this.m_pnlSaveAsContent.Controls.Add(this.m_txtFolderName);
			this.m_pnlSaveAsContent.Controls.Add(this.m_rdoSeveralFilesInFolder);
			this.m_pnlSaveAsContent.Controls.Add(this.m_butBrowseForFile);
			this.m_pnlSaveAsContent.Controls.Add(this.m_txtFileName);
			this.m_pnlSaveAsContent.Controls.Add(this.m_rdoSingleFile);
			this.m_pnlSaveAsContent.Location = new System.Drawing.Point(14, 286);
			this.m_pnlSaveAsContent.Name = "m_pnlSaveAsContent";
			this.m_pnlSaveAsContent.Size = new System.Drawing.Size(343, 98);
			this.m_pnlSaveAsContent.TabIndex = 36;
			// 
			// m_butBrowseForFolder
			// 
			this.m_butBrowseForFolder.Location = new System.Drawing.Point(299, 71);
			this.m_butBrowseForFolder.Name = "m_butBrowseForFolder";
			this.m_butBrowseForFolder.Size = new System.Drawing.Size(35, 23);
			this.m_butBrowseForFolder.TabIndex = 5;
			this.m_butBrowseForFolder.Text = "...";
			this.m_butBrowseForFolder.UseVisualStyleBackColor = true;
			this.m_butBrowseForFolder.Click += new System.EventHandler(this.butBrowseForFolder_Click);
			// 
			// m_txtFolderName
			// 
			this.m_txtFolderName.Location = new System.Drawing.Point(41, 73);
			this.m_txtFolderName.Name = "m_txtFolderName";
			this.m_txtFolderName.ReadOnly = true;
			this.m_txtFolderName.Size = new System.Drawing.Size(251, 20);
			this.m_txtFolderName.TabIndex = 4;
			this.m_txtFolderName.TextChanged += new System.EventHandler(this.txtFolderName_TextChanged);
			// 
			// m_rdoSeveralFilesInFolder
			// 
			this.m_rdoSeveralFilesInFolder.AutoSize = true;
			this.m_rdoSeveralFilesInFolder.Location = new System.Drawing.Point(20, 51);
			this.m_rdoSeveralFilesInFolder.Name = "m_rdoSeveralFilesInFolder";
			this.m_rdoSeveralFilesInFolder.Size = new System.Drawing.Size(169, 17);
			this.m_rdoSeveralFilesInFolder.TabIndex = 3;
			this.m_rdoSeveralFilesInFolder.Text = "Нескольких файлов в папке";
			this.m_rdoSeveralFilesInFolder.UseVisualStyleBackColor = true;
			this.m_rdoSeveralFilesInFolder.CheckedChanged += new System.EventHandler(this.rdoSeveralFilesInFolder_CheckedChanged);
			// 
			// m_butBrowseForFile
			// 
			this.m_butBrowseForFile.Location = new System.Drawing.Point(299, 24);
			this.m_butBrowseForFile.Name = "m_butBrowseForFile";
			this.m_butBrowseForFile.Size = new System.Drawing.Size(35, 23);
			this.m_butBrowseForFile.TabIndex = 2;
			this.m_butBrowseForFile.Text = "...";
			this.m_butBrowseForFile.UseVisualStyleBackColor = true;
			this.m_butBrowseForFile.Click += new System.EventHandler(this.butBrowseForFile_Click);
			// 
			// m_txtFileName
			// 
			this.m_txtFileName.Location = new System.Drawing.Point(42, 26);
			this.m_txtFileName.Name = "m_txtFileName";
			this.m_txtFileName.ReadOnly = true;
			this.m_txtFileName.Size = new System.Drawing.Size(250, 20);
			this.m_txtFileName.TabIndex = 1;
			this.m_txtFileName.TextChanged += new System.EventHandler(this.txtFileName_TextChanged);
			// 
			// m_rdoSingleFile
			// 
			this.m_rdoSingleFile.AutoSize = true;
			this.m_rdoSingleFile.Location = new System.Drawing.Point(20, 4);
			this.m_rdoSingleFile.Name = "m_rdoSingleFile";
			this.m_rdoSingleFile.Size = new System.Drawing.Size(97, 17);
			this.m_rdoSingleFile.TabIndex = 0;
			this.m_rdoSingleFile.Text = "Одного файла";
			this.m_rdoSingleFile.UseVisualStyleBackColor = true;
			this.m_rdoSingleFile.CheckedChanged += new System.EventHandler(this.rdoSingleFile_CheckedChanged);
			// 
			// m_pnlSaveAsSubContent
			// 
			this.m_pnlSaveAsSubContent.Controls.Add(this.m_rdoSingleMachineInspToOneFile);
			this.m_pnlSaveAsSubContent.Controls.Add(this.m_chkMakeMonthlySubFolders);
			this.m_pnlSaveAsSubContent.Controls.Add(this.m_rdoAllMachineInspToOneFile);
			this.m_pnlSaveAsSubContent.Location = new System.Drawing.Point(49, 387);
			this.m_pnlSaveAsSubContent.Name = "m_pnlSaveAsSubContent";
			this.m_pnlSaveAsSubContent.Size = new System.Drawing.Size(308, 79);
			this.m_pnlSaveAsSubContent.TabIndex = 37;
			// 
			// m_rdoSingleMachineInspToOneFile
			// 
			this.m_rdoSingleMachineInspToOneFile.AutoSize = true;
			this.m_rdoSingleMachineInspToOneFile.Location = new System.Drawing.Point(6, 50);
			this.m_rdoSingleMachineInspToOneFile.Name = "m_rdoSingleMachineInspToOneFile";
			this.m_rdoSingleMachineInspToOneFile.Size = new System.Drawing.Size(253, 17);
			this.m_rdoSingleMachineInspToOneFile.TabIndex = 1;
			this.m_rdoSingleMachineInspToOneFile.Text = "Одно обследование агрегата в одном файле";
			this.m_rdoSingleMachineInspToOneFile.UseVisualStyleBackColor = true;
			// 
			// m_rdoAllMachineInspToOneFile
			// 
			this.m_rdoAllMachineInspToOneFile.AutoSize = true;
			this.m_rdoAllMachineInspToOneFile.Location = new System.Drawing.Point(6, 26);
			this.m_rdoAllMachineInspToOneFile.Name = "m_rdoAllMachineInspToOneFile";
			this.m_rdoAllMachineInspToOneFile.Size = new System.Drawing.Size(246, 17);
			this.m_rdoAllMachineInspToOneFile.TabIndex = 0;
			this.m_rdoAllMachineInspToOneFile.Text = "Все обследования агрегата в одном файле";
			this.m_rdoAllMachineInspToOneFile.UseVisualStyleBackColor = true;
			// 
			// m_chkMakeMonthlySubFolders
			// 
			this.m_chkMakeMonthlySubFolders.AutoSize = true;
			this.m_chkMakeMonthlySubFolders.Location = new System.Drawing.Point(6, 3);
			this.m_chkMakeMonthlySubFolders.Name = "m_chkMakeMonthlySubFolders";
			this.m_chkMakeMonthlySubFolders.Size = new System.Drawing.Size(246, 17);
			this.m_chkMakeMonthlySubFolders.TabIndex = 0;
			this.m_chkMakeMonthlySubFolders.Text = "Разложить файлы  в подпапки по месяцам";
			this.m_chkMakeMonthlySubFolders.UseVisualStyleBackColor = true;
			// 
			// DlgInspectionsExportParams
			// 
			this.AcceptButton = this.m_butOk;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.m_butCancel;
			this.ClientSize = new System.Drawing.Size(372, 512);
			this.Controls.Add(lblLine4);
			this.Controls.Add(this.m_pnlSaveAsSubContent);
			this.Controls.Add(this.m_pnlSaveAsContent);
			this.Controls.Add(this.m_lblContentToExport);
			this.Controls.Add(lblLine2);
			this.Controls.Add(this.m_lblSaveAs);
			this.Controls.Add(lblLine3);
			this.Controls.Add(this.m_lblFormatToExport);
			this.Controls.Add(lblLine1);
			this.Controls.Add(this.m_butCancel);
			this.Controls.Add(this.m_butOk);
			this.Controls.Add(this.m_pnlFormatToExportContent);
			this.Controls.Add(this.m_pnlExportContent);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "DlgInspectionsExportParams";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Экспорт обследований";
			this.Load += new System.EventHandler(this.DlgInspectionsExportParams_Load);
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.DlgInspectionsExportParams_FormClosing);
			this.m_pnlFormatToExportContent.ResumeLayout(false);
			this.m_pnlFormatToExportContent.PerformLayout();
			this.m_pnlExportContent.ResumeLayout(false);
			this.m_pnlExportContent.PerformLayout();
			this.m_pnlSaveAsContent.ResumeLayout(false);
			this.m_pnlSaveAsContent.PerformLayout();
			this.m_pnlSaveAsSubContent.ResumeLayout(false);
			this.m_pnlSaveAsSubContent.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion

		private System.Windows.Forms.Label m_lblFrom;
		private System.Windows.Forms.Label m_lblTo;
		private System.Windows.Forms.RadioButton m_rdoDATFormat;
		private System.Windows.Forms.RadioButton m_rdoEXCELFormat;
		private System.Windows.Forms.CheckBox m_chkZIPArchive;
		private System.Windows.Forms.Button m_butOk;
		private System.Windows.Forms.Button m_butCancel;
		private System.Windows.Forms.RadioButton m_rdoAllInspections;
		private System.Windows.Forms.RadioButton m_rdoLastInspection;
		private System.Windows.Forms.RadioButton m_rdoRangeInspectios;
		private System.Windows.Forms.Label m_lblFormatToExport;
		private System.Windows.Forms.Label m_lblSaveAs;
		private System.Windows.Forms.Label m_lblContentToExport;
		private System.Windows.Forms.Panel m_pnlExportContent;
		private System.Windows.Forms.Panel m_pnlSaveAsContent;
		private System.Windows.Forms.TextBox m_txtFileName;
		private System.Windows.Forms.RadioButton m_rdoSingleFile;
		private System.Windows.Forms.Button m_butBrowseForFolder;
		private System.Windows.Forms.TextBox m_txtFolderName;
		private System.Windows.Forms.RadioButton m_rdoSeveralFilesInFolder;
		private System.Windows.Forms.Button m_butBrowseForFile;
		private System.Windows.Forms.Panel m_pnlSaveAsSubContent;
		private System.Windows.Forms.RadioButton m_rdoAllMachineInspToOneFile;
		private System.Windows.Forms.CheckBox m_chkMakeMonthlySubFolders;
		private System.Windows.Forms.RadioButton m_rdoSingleMachineInspToOneFile;
		private System.Windows.Forms.Panel m_pnlFormatToExportContent;
	}
}
