using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Zenledor.VDEaxPDVO
{
	partial class DlgOOFRPointsToMachineLink
	{
		private IContainer components;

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
			DataGridViewCellStyle headerStyle = new DataGridViewCellStyle();
			lblRouteName = new Label();
			lblRoute = new Label();
			lblInfoMsg = new Label();
			picIcon = new PictureBox();
			dgwRoutePointsData = new DataGridView();
			butCancelImport = new Button();
			butUndoChanges = new Button();
			butImportToDB = new Button();
			((ISupportInitialize)picIcon).BeginInit();
			((ISupportInitialize)dgwRoutePointsData).BeginInit();
			SuspendLayout();
			// 
			// lblRouteName
			// 
			lblRouteName.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			lblRouteName.AutoEllipsis = true;
			lblRouteName.AutoSize = true;
			lblRouteName.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(204)));
			lblRouteName.Location = new Point(154, 60);
			lblRouteName.MinimumSize = new Size(338, 13);
			lblRouteName.Name = "lblRouteName";
			lblRouteName.Size = new Size(338, 17);
			lblRouteName.TabIndex = 14;
			lblRouteName.Text = "This route...";
			lblRouteName.TextAlign = ContentAlignment.MiddleLeft;
			lblRouteName.UseCompatibleTextRendering = true;
			// 
			// lblRoute
			// 
			lblRoute.AutoEllipsis = true;
			lblRoute.ImageAlign = ContentAlignment.MiddleLeft;
			lblRoute.Location = new Point(12, 60);
			lblRoute.Name = "lblRoute";
			lblRoute.Size = new Size(136, 17);
			lblRoute.TabIndex = 13;
			lblRoute.Text = "Route in device:";
			lblRoute.TextAlign = ContentAlignment.MiddleLeft;
			lblRoute.UseCompatibleTextRendering = true;
			// 
			// lblInfoMsg
			// 
			lblInfoMsg.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			lblInfoMsg.AutoEllipsis = true;
			lblInfoMsg.Location = new Point(60, 12);
			lblInfoMsg.MinimumSize = new Size(410, 44);
			lblInfoMsg.Name = "lblInfoMsg";
			lblInfoMsg.Padding = new Padding(0, 0, 5, 1);
			lblInfoMsg.Size = new Size(481, 45);
			lblInfoMsg.TabIndex = 11;
			lblInfoMsg.Text = "Put against each point appropriate machine from DB. Change point name, if necessary. Then, import data to DB.";
			lblInfoMsg.UseCompatibleTextRendering = true;
			lblInfoMsg.UseMnemonic = false;
			// 
			// picIcon
			// 
			picIcon.Location = new Point(18, 12);
			picIcon.Name = "picIcon";
			picIcon.Size = new Size(32, 32);
			picIcon.TabIndex = 12;
			picIcon.TabStop = false;
			// 
			// dgwRoutePointsData
			// 
			dgwRoutePointsData.AllowUserToAddRows = false;
			dgwRoutePointsData.AllowUserToDeleteRows = false;
			dgwRoutePointsData.AllowUserToResizeRows = false;
			dgwRoutePointsData.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			dgwRoutePointsData.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
			dgwRoutePointsData.AutoSizeRowsMode = DataGridViewAutoSizeRowsMode.AllCells;
			dgwRoutePointsData.BorderStyle = BorderStyle.None;
			dgwRoutePointsData.ClipboardCopyMode = DataGridViewClipboardCopyMode.EnableWithoutHeaderText;
			headerStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
			headerStyle.BackColor = SystemColors.Control;
			headerStyle.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(204)));
			headerStyle.ForeColor = SystemColors.WindowText;
			headerStyle.SelectionBackColor = SystemColors.Highlight;
			headerStyle.SelectionForeColor = SystemColors.HighlightText;
			headerStyle.WrapMode = DataGridViewTriState.False;
			dgwRoutePointsData.ColumnHeadersDefaultCellStyle = headerStyle;
			dgwRoutePointsData.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			dgwRoutePointsData.EditMode = DataGridViewEditMode.EditOnEnter;
			dgwRoutePointsData.Location = new Point(12, 81);
			dgwRoutePointsData.MultiSelect = false;
			dgwRoutePointsData.Name = "dgwRoutePointsData";
			dgwRoutePointsData.RowHeadersBorderStyle = DataGridViewHeaderBorderStyle.None;
			dgwRoutePointsData.RowHeadersVisible = false;
			dgwRoutePointsData.SelectionMode = DataGridViewSelectionMode.CellSelect;
			dgwRoutePointsData.Size = new Size(529, 162);
			dgwRoutePointsData.TabIndex = 0;
			dgwRoutePointsData.Validated += new EventHandler(dgwRoutePointsData_Validated);
			dgwRoutePointsData.CellValidated += new DataGridViewCellEventHandler(dgwRoutePointsData_CellValidated);
			dgwRoutePointsData.CellValidating += new DataGridViewCellValidatingEventHandler(dgwRoutePointsData_CellValidating);
			// 
			// butCancelImport
			// 
			butCancelImport.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			butCancelImport.DialogResult = DialogResult.Cancel;
			butCancelImport.Location = new Point(406, 253);
			butCancelImport.Name = "butCancelImport";
			butCancelImport.Size = new Size(136, 23);
			butCancelImport.TabIndex = 3;
			butCancelImport.Text = "Cancel Import";
			butCancelImport.UseVisualStyleBackColor = true;
			// 
			// butUndoChanges
			// 
			butUndoChanges.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			butUndoChanges.Location = new Point(254, 253);
			butUndoChanges.Name = "butUndoChanges";
			butUndoChanges.Size = new Size(149, 23);
			butUndoChanges.TabIndex = 2;
			butUndoChanges.Text = "Undo Changes";
			butUndoChanges.UseVisualStyleBackColor = true;
			butUndoChanges.Click += new EventHandler(m_butUndoChanges_Click);
			// 
			// butImportToDB
			// 
			butImportToDB.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			butImportToDB.DialogResult = DialogResult.OK;
			butImportToDB.Location = new Point(110, 253);
			butImportToDB.Name = "butImportToDB";
			butImportToDB.Size = new Size(141, 23);
			butImportToDB.TabIndex = 1;
			butImportToDB.Text = "Import to DB";
			butImportToDB.UseVisualStyleBackColor = true;
			butImportToDB.Click += new EventHandler(m_butImportToDB_Click);
			// 
			// DlgOOFRPointsToMachineLink
			// 
			AcceptButton = butImportToDB;
			AutoScaleDimensions = new SizeF(6F, 13F);
			AutoScaleMode = AutoScaleMode.Font;
			AutoSizeMode = AutoSizeMode.GrowAndShrink;
			CancelButton = butCancelImport;
			ClientSize = new Size(552, 283);
			Controls.Add(lblRouteName);
			Controls.Add(lblRoute);
			Controls.Add(lblInfoMsg);
			Controls.Add(picIcon);
			Controls.Add(dgwRoutePointsData);
			Controls.Add(butCancelImport);
			Controls.Add(butUndoChanges);
			Controls.Add(butImportToDB);
			MaximizeBox = false;
			MinimizeBox = false;
			MinimumSize = new Size(560, 200);
			Name = "DlgOOFRPointsToMachineLink";
			ShowIcon = false;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			Text = "Confirm data import";
			Load += new EventHandler(DlgOOFRPointsToMachineLink_Load);
			((ISupportInitialize)picIcon).EndInit();
			((ISupportInitialize)dgwRoutePointsData).EndInit();
			ResumeLayout(false);
			PerformLayout();
		}
		#endregion

		private Label lblRouteName;
		private Label lblRoute;
		private Label lblInfoMsg;
		private PictureBox picIcon;
		private DataGridView dgwRoutePointsData;
		private Button butCancelImport;
		private Button butUndoChanges;
		private Button butImportToDB;
	}
}
