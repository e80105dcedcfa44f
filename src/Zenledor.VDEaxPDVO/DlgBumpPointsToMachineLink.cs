/*
 * Shows the route points read from data files in a dialog and lets the user pick a machine of the
 * target workshop for each point and edit its name. On import it writes the machine number, the
 * organization, plant and workshop codes, and the point name into each matched file. The
 * constructor splits names into parallel arrays by row index. Load builds the four columns and
 * then the rows, and Undo rebuilds the rows from those arrays. The validation handlers enable
 * Import only while every point name is valid, and MachinesAssigned records whether any row shows
 * a real machine.
 */
using System;
using System.Collections.Generic;
using Zenledor.VDEHModel;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using Zenledor.Astd3DataFiles;


namespace Zenledor.VDEaxPDVO
{
	/// <summary>
	/// The dialog window for machine and OOFR points link reassigning
	/// </summary>
	internal sealed class DlgBumpPointsToMachineLink: Form
	{
		readonly WorkShopNode							m_TargetWorkShop;
		
		/// <summary>
		/// Filled by the import click with the path of each row whose machine matched one in the
		/// workshop, in row order.
		/// </summary>
		public List<string>								ImportedFiles;
		
		/// <summary>
		/// Parallel arrays: index i holds the data for names[i] and for grid row i.
		/// </summary>
		readonly string[]								m_Machines;
		readonly string[]								m_Points;
		readonly string[]								m_DataFiles;
		readonly uint[]									m_PointsCount;
		
		/// <summary>
		/// True if machines assigned to at least one point
		/// </summary>
		public bool										MachinesAssigned;
		
		private IContainer								components;
		
		/// <summary>
		/// The dialog constructor
		/// </summary>
		/// <param name="nodeWorkShop">machine point link will be assigned with</param>
		/// <param name="names">OOFR Route names [DataFile][Route Machine name][Route point name]</param>
		/// <param name="PointsCount">Number of Points in the Route Point, READ from File</param>
		public DlgBumpPointsToMachineLink(WorkShopNode nodeWorkShop, IList<string[]> names, uint[] PointsCount)
		{
			m_TargetWorkShop = nodeWorkShop;
			
			InitializeComponent();
			
			m_Machines = new string[names.Count];
			m_Points = new string[names.Count];
			m_DataFiles = new string[names.Count];
			m_PointsCount=new uint[names.Count];
			
			for (int i = 0; i < names.Count; ++i)
			{
				m_DataFiles[i] = names[i][0];
				m_Machines[i] = names[i][1];
				m_Points[i] = names[i][2];
				m_PointsCount[i]=PointsCount[i];
			}
			
			ImportedFiles = new List<string>();
			MachinesAssigned = true;
		}
		
		/// <summary>
		/// The columns must exist before LoadPointInfoToGrid, because rows are added by position
		/// and take column 3's NullValue as their default.
		/// </summary>
		void	DlgOOFRPointsToMachineLink_Load(object sender, EventArgs e)
		{
			LocalizeAndLoadImages();
			CreateDataGridColumns();
			LoadPointInfoToGrid();
		}
		
		/// <summary>
		/// Columns sit at fixed indexes: 0 count, 1 editable point name, 2 route machine, 3
		/// machine. The other handlers read cells by these numbers. Machines is indexed from 1.
		/// NullValue is set to the not-defined text and then replaced by the first machine when
		/// there is one. For machines A and B the items are [not defined, A, B] and rows default to
		/// A; with no machines the default stays not defined.
		/// </summary>
		void CreateDataGridColumns()
		{
			DataGridViewColumn col3 = new DataGridViewTextBoxColumn();
			col3.Name = ResourceLoaderStr.GetString("colText_OOFRPointNum");
			col3.HeaderText = ResourceLoaderStr.GetString("colText_OOFRPointNum");
			col3.DataPropertyName = "";
			col3.SortMode =  DataGridViewColumnSortMode.NotSortable;
			col3.ReadOnly = true;
			col3.CellTemplate.Style.BackColor = Color.FromName("Control");
			col3.HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;
			col3.CellTemplate.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;
			dgwRoutePointsData.Columns.Insert(0,col3);
			
			DataGridViewColumn col = new DataGridViewTextBoxColumn();
			col.Name = ResourceLoaderStr.GetString("colText_OOFRPointName");
			col.HeaderText = ResourceLoaderStr.GetString("colText_OOFRPointName");
			col.DataPropertyName = "";
			col.SortMode = DataGridViewColumnSortMode.NotSortable;
			col.HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;
			col.CellTemplate.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;
			dgwRoutePointsData.Columns.Insert(1,col);
			
			DataGridViewColumn col2 = new DataGridViewTextBoxColumn();
			col2.Name = ResourceLoaderStr.GetString("colText_OOFRRouteMachineName");
			col2.HeaderText = ResourceLoaderStr.GetString("colText_OOFRRouteMachineName");
			col2.DataPropertyName = "";
			col2.SortMode =  DataGridViewColumnSortMode.NotSortable;
			col2.ReadOnly = true;
			col2.CellTemplate.Style.BackColor = Color.FromName("Control");
			col2.HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;
			col2.CellTemplate.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;
			dgwRoutePointsData.Columns.Insert(2,col2);
			
			DataGridViewComboBoxColumn col1 = new DataGridViewComboBoxColumn();
			col1.Name = ResourceLoaderStr.GetString("colText_OOFRDBMachineName");
			col1.HeaderText = ResourceLoaderStr.GetString("colText_OOFRDBMachineName");
			col1.DataPropertyName = "";
			col1.SortMode = DataGridViewColumnSortMode.NotSortable;
			col1.DisplayStyle = DataGridViewComboBoxDisplayStyle.ComboBox;
			col1.FlatStyle = FlatStyle.Popup;
			col1.Resizable = DataGridViewTriState.False;
			col1.DisplayMember = "Name";
			col1.ValueMember = "SelectedValue";
			col1.HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;
			// Add a default node
			col1.Items.Add(ResourceLoaderStr.GetString("itemName_OOFRDBNotDefined"));
			col1.DefaultCellStyle.NullValue = ResourceLoaderStr.GetString("itemName_OOFRDBNotDefined");
			// Add Machine/Workshop combobox to the target WS
			for (int i = 1; i <= m_TargetWorkShop.Machines.Count; ++i)
			{
				// add target workshop machine
				col1.Items.Add(m_TargetWorkShop.Machines[i].MachineProperties.Name);
				
				// Set first input as default machine value
				if (i==1) 					
					col1.DefaultCellStyle.NullValue = 	m_TargetWorkShop.Machines[i].MachineProperties.Name;
			}
			dgwRoutePointsData.Columns.Insert(3,col1);
			
			dgwRoutePointsData.Columns[0].Width=70;
		}
		
		void LocalizeAndLoadImages()
		{
			Text = ResourceLoaderStr.GetString("dlgText_ConfirmOOFRPointsImport");
						
			picIcon.Image = SystemIcons.Information.ToBitmap();
			
			butUndoChanges.Text = ResourceLoaderStr.GetString("btnText_OOFRUndoChanges");
			butImportToDB.Text = ResourceLoaderStr.GetString("btnText_OOFRImportToDB");
			butCancelImport.Text = ResourceLoaderStr.GetString("btnText_OOFRCancelImport");
			
			lblInfoMsg.Text = ResourceLoaderStr.GetString("lblText_OOFRInfoText");
			lblRoute.Text = ResourceLoaderStr.GetString("lblText_OOFRDeviceRoute");
			lblRouteName.Text=ResourceLoaderStr.GetString("lblText_BumpDeviceRouteName");
		}
		
		void m_butUndoChanges_Click(object sender, EventArgs e)
		{
			dgwRoutePointsData.Rows.Clear();
			LoadPointInfoToGrid();
		}
		
		/// <summary>
		/// Each row gets [count, point name, route machine, default machine]. Rows.Add returns the
		/// new row's index, which is used to set Tag to the array index.
		/// </summary>
		void LoadPointInfoToGrid()
		{
			for (int i = 0; i < m_Machines.Length; ++i)
			{
				object[] temp = { m_PointsCount[i], m_Points[i], m_Machines[i],dgwRoutePointsData.Columns[3].DefaultCellStyle.NullValue };
				dgwRoutePointsData.Rows[dgwRoutePointsData.Rows.Add(temp)].Tag=i;
			}
		}
		
		/// <summary>
		/// For each row, the text shown in column 3 is compared with the workshop's machine names,
		/// and the first match wins. A row showing not defined matches no machine, so its file is
		/// skipped. m_DataFiles is indexed by row number, which holds because rows cannot be
		/// sorted, added or deleted. For rows [P1→A, P2→not defined], ImportedFiles becomes
		/// [file0].
		/// </summary>
		void m_butImportToDB_Click(object sender, EventArgs e)
		{
			for (int rowCounter = 0; rowCounter < dgwRoutePointsData.Rows.Count; rowCounter++)
			{
				if (dgwRoutePointsData.Rows[rowCounter].Cells[3].FormattedValue!=null)
				{
					// Find the selected machine in the target WS
					for (int i = 1; i <= m_TargetWorkShop.Machines.Count; ++i)
					{
						if (m_TargetWorkShop.Machines[i].MachineProperties.Name == dgwRoutePointsData.Rows[rowCounter].Cells[3].FormattedValue.ToString())
						{
							ImportedFiles.Add(m_DataFiles[rowCounter]);
							// The machine number written to the file comes from the parent machine
							// of the workshop entry's model machine.
							MachineNode selMachine = m_TargetWorkShop.Machines[i].ModelMachine.ParentMachine;
							Astd3BumpDeviceDataFile	bumpDataFile = null;
							try
							{
								bumpDataFile = new Astd3BumpDeviceDataFile();
								
								bumpDataFile.Open(m_DataFiles[rowCounter], Astd3DataFileLib.E_ASTD3_FILE_OPEN_MODE.E_ASTD3_FILE_OPEN_READ_WRITE);
								bumpDataFile.MachineID = (uint)selMachine.MachineProperties.Number;
								Astd3DataFileLib.ASTD3_SYSTEM_ID systemID = new Astd3DataFileLib.ASTD3_SYSTEM_ID();
								systemID.OrganizationCode = (uint)m_TargetWorkShop.ParentPlant.ParentOrganization.OrganizationProperties.Code;
								systemID.PlantCode = (uint)m_TargetWorkShop.ParentPlant.PlantProperties.Code;
								systemID.WorkShopCode = (uint)m_TargetWorkShop.WorkShopProperties.Code;
								bumpDataFile.SystemID = systemID;
								// The point name is taken from column 1, so edits made in the grid
								// reach the file.
								bumpDataFile.PointName = dgwRoutePointsData.Rows[rowCounter].Cells[1].FormattedValue.ToString();
								bumpDataFile.Close();
								
							}finally{
								bumpDataFile.Close();
							}

							break;
						}
					}
				}
			}
		}
		
		/// <summary>
		/// Only column 1 is checked. An invalid value is not rejected; the cell just gets
		/// ErrorText, which CellValidated then reads. Empty text and text over 128 characters each
		/// set their own message.
		/// </summary>
		void dgwRoutePointsData_CellValidating(object sender, DataGridViewCellValidatingEventArgs e)
		{
			//If this is not editable, the validation is unnecessary.
			if (e.ColumnIndex != 1)
				return;
			
			//Clear the error text of the cell
			dgwRoutePointsData.Rows[e.RowIndex].Cells[e.ColumnIndex].ErrorText = "";
			
			if (e.FormattedValue.ToString().Equals(string.Empty))
				dgwRoutePointsData.Rows[e.RowIndex].Cells[e.ColumnIndex].ErrorText = ResourceLoaderStr.GetString("editError_NameIsEmptyOOFRPoint");
			
			if (e.FormattedValue.ToString().Length > 128)
				dgwRoutePointsData.Rows[e.RowIndex].Cells[e.ColumnIndex].ErrorText = ResourceLoaderStr.GetString("editError_NameTooLong");
		}
		
		/// <summary>
		/// Scans every row, not only the edited cell, so Import is enabled only while every name is
		/// non-empty and has no error text.
		/// </summary>
		void dgwRoutePointsData_CellValidated(object sender, DataGridViewCellEventArgs e)
		{
			//Verify that there are no cells containing errors
			Boolean valid = true;
			
			for (int i = 0; i < dgwRoutePointsData.Rows.Count; i++) {
				if ( (dgwRoutePointsData.Rows[i].Cells[1].Value == null || dgwRoutePointsData.Rows[i].Cells[1].Value.ToString() == string.Empty) ||
				    dgwRoutePointsData.Rows[i].Cells[1].ErrorText.Length > 0) {
					//There is a cell containing an error
					valid = false;
					break;
				}
			}
			
			butImportToDB.Enabled = valid;
		}
		
		/// <summary>
		/// Set to false first, so it ends true only when some row's column 3 shows something other
		/// than the not-defined text.
		/// </summary>
		void dgwRoutePointsData_Validated(object sender, EventArgs e)
		{
			//Verify that there is at least one cell with value in combobox
			MachinesAssigned = false;
			for (int i = 0; i < dgwRoutePointsData.Rows.Count; i++) {
				DataGridViewCell cell = dgwRoutePointsData.Rows[i].Cells[3];
				string defValue = ResourceLoaderStr.GetString("itemName_OOFRDBNotDefined");
				
				if ( cell.FormattedValue != null &&
				    cell.FormattedValue.ToString() != defValue) {
					//There is a cell containing machine name from DB
					MachinesAssigned = true;
					break;
				}
			}
		}
		
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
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
			DataGridViewCellStyle dataGridViewCellStyle2 = new DataGridViewCellStyle();
			this.lblRouteName = new System.Windows.Forms.Label();
			this.lblRoute = new System.Windows.Forms.Label();
			this.lblInfoMsg = new System.Windows.Forms.Label();
			this.picIcon = new System.Windows.Forms.PictureBox();
			this.dgwRoutePointsData = new System.Windows.Forms.DataGridView();
			this.butCancelImport = new System.Windows.Forms.Button();
			this.butUndoChanges = new System.Windows.Forms.Button();
			this.butImportToDB = new System.Windows.Forms.Button();
			((System.ComponentModel.ISupportInitialize)(this.picIcon)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.dgwRoutePointsData)).BeginInit();
			this.SuspendLayout();
			// 
			// lblRouteName
			// 
			this.lblRouteName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
			            | System.Windows.Forms.AnchorStyles.Right)));
			this.lblRouteName.AutoEllipsis = true;
			this.lblRouteName.AutoSize = true;
			this.lblRouteName.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.lblRouteName.Location = new System.Drawing.Point(154, 60);
			this.lblRouteName.MinimumSize = new System.Drawing.Size(338, 13);
			this.lblRouteName.Name = "lblRouteName";
			this.lblRouteName.Size = new System.Drawing.Size(338, 17);
			this.lblRouteName.TabIndex = 14;
			this.lblRouteName.Text = "This route...";
			this.lblRouteName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.lblRouteName.UseCompatibleTextRendering = true;
			// 
			// lblRoute
			// 
			this.lblRoute.AutoEllipsis = true;
			this.lblRoute.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.lblRoute.Location = new System.Drawing.Point(12, 60);
			this.lblRoute.Name = "lblRoute";
			this.lblRoute.Size = new System.Drawing.Size(136, 17);
			this.lblRoute.TabIndex = 13;
			this.lblRoute.Text = "Route in device:";
			this.lblRoute.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.lblRoute.UseCompatibleTextRendering = true;
			// 
			// lblInfoMsg
			// 
			this.lblInfoMsg.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
			            | System.Windows.Forms.AnchorStyles.Right)));
			this.lblInfoMsg.AutoEllipsis = true;
			this.lblInfoMsg.Location = new System.Drawing.Point(60, 12);
			this.lblInfoMsg.MinimumSize = new System.Drawing.Size(410, 44);
			this.lblInfoMsg.Name = "lblInfoMsg";
			this.lblInfoMsg.Padding = new System.Windows.Forms.Padding(0, 0, 5, 1);
			this.lblInfoMsg.Size = new System.Drawing.Size(481, 45);
			this.lblInfoMsg.TabIndex = 11;
			this.lblInfoMsg.Text = "Put against each point appropriate machine from DB. Change point name, if necessa" +
			"ry. Then, import data to DB.";
			this.lblInfoMsg.UseCompatibleTextRendering = true;
			this.lblInfoMsg.UseMnemonic = false;
			// 
			// picIcon
			// 
			this.picIcon.Location = new System.Drawing.Point(18, 12);
			this.picIcon.Name = "picIcon";
			this.picIcon.Size = new System.Drawing.Size(32, 32);
			this.picIcon.TabIndex = 12;
			this.picIcon.TabStop = false;
			// 
			// dgwRoutePointsData
			// 
			this.dgwRoutePointsData.AllowUserToAddRows = false;
			this.dgwRoutePointsData.AllowUserToDeleteRows = false;
			this.dgwRoutePointsData.AllowUserToResizeRows = false;
			this.dgwRoutePointsData.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
			            | System.Windows.Forms.AnchorStyles.Left) 
			            | System.Windows.Forms.AnchorStyles.Right)));
			this.dgwRoutePointsData.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
			this.dgwRoutePointsData.AutoSizeRowsMode = System.Windows.Forms.DataGridViewAutoSizeRowsMode.AllCells;
			this.dgwRoutePointsData.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.dgwRoutePointsData.ClipboardCopyMode = System.Windows.Forms.DataGridViewClipboardCopyMode.EnableWithoutHeaderText;
			dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
			dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Control;
			dataGridViewCellStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.WindowText;
			dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
			dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
			dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
			this.dgwRoutePointsData.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle2;
			this.dgwRoutePointsData.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.dgwRoutePointsData.EditMode = System.Windows.Forms.DataGridViewEditMode.EditOnEnter;
			this.dgwRoutePointsData.Location = new System.Drawing.Point(12, 81);
			this.dgwRoutePointsData.MultiSelect = false;
			this.dgwRoutePointsData.Name = "dgwRoutePointsData";
			this.dgwRoutePointsData.RowHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.None;
			this.dgwRoutePointsData.RowHeadersVisible = false;
			this.dgwRoutePointsData.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.CellSelect;
			this.dgwRoutePointsData.Size = new System.Drawing.Size(529, 162);
			this.dgwRoutePointsData.TabIndex = 0;
			this.dgwRoutePointsData.Validated += new System.EventHandler(this.dgwRoutePointsData_Validated);
			this.dgwRoutePointsData.CellValidated += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgwRoutePointsData_CellValidated);
			this.dgwRoutePointsData.CellValidating += new System.Windows.Forms.DataGridViewCellValidatingEventHandler(this.dgwRoutePointsData_CellValidating);
			// 
			// butCancelImport
			// 
			this.butCancelImport.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.butCancelImport.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.butCancelImport.Location = new System.Drawing.Point(406, 253);
			this.butCancelImport.Name = "butCancelImport";
			this.butCancelImport.Size = new System.Drawing.Size(136, 23);
			this.butCancelImport.TabIndex = 3;
			this.butCancelImport.Text = "Cancel Import";
			this.butCancelImport.UseVisualStyleBackColor = true;
			// 
			// butUndoChanges
			// 
			this.butUndoChanges.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.butUndoChanges.Location = new System.Drawing.Point(254, 253);
			this.butUndoChanges.Name = "butUndoChanges";
			this.butUndoChanges.Size = new System.Drawing.Size(149, 23);
			this.butUndoChanges.TabIndex = 2;
			this.butUndoChanges.Text = "Undo Changes";
			this.butUndoChanges.UseVisualStyleBackColor = true;
			this.butUndoChanges.Click += new System.EventHandler(this.m_butUndoChanges_Click);
			// 
			// butImportToDB
			// 
			this.butImportToDB.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.butImportToDB.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.butImportToDB.Location = new System.Drawing.Point(110, 253);
			this.butImportToDB.Name = "butImportToDB";
			this.butImportToDB.Size = new System.Drawing.Size(141, 23);
			this.butImportToDB.TabIndex = 1;
			this.butImportToDB.Text = "Import to DB";
			this.butImportToDB.UseVisualStyleBackColor = true;
			this.butImportToDB.Click += new System.EventHandler(this.m_butImportToDB_Click);
			// 
			// DlgBumpPointsToMachineLink
			// 
			this.AcceptButton = this.butImportToDB;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.CancelButton = this.butCancelImport;
			this.ClientSize = new System.Drawing.Size(552, 283);
			this.Controls.Add(this.lblRouteName);
			this.Controls.Add(this.lblRoute);
			this.Controls.Add(this.lblInfoMsg);
			this.Controls.Add(this.picIcon);
			this.Controls.Add(this.dgwRoutePointsData);
			this.Controls.Add(this.butCancelImport);
			this.Controls.Add(this.butUndoChanges);
			this.Controls.Add(this.butImportToDB);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.MinimumSize = new System.Drawing.Size(560, 200);
			this.Name = "DlgBumpPointsToMachineLink";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Confirm data import";
			this.Load += new System.EventHandler(this.DlgOOFRPointsToMachineLink_Load);
			((System.ComponentModel.ISupportInitialize)(this.picIcon)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.dgwRoutePointsData)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		private Label lblRouteName;
		private Label lblRoute;
		private Label lblInfoMsg;
		private PictureBox picIcon;
		private DataGridView dgwRoutePointsData;
		private Button butCancelImport;
		private Button butUndoChanges;
		private Button butImportToDB;
		#endregion
	}
}
