/*
 * Shows the vibration points of one imported route in a grid, lets the user rename each point and
 * choose a workshop machine for it, then writes those choices back into the same point objects.
 * The constructor trims each point's name and indexes the point by order number. Load builds the
 * four columns and fills the rows. Undo refills the rows from the point objects, and Import reads
 * each row back through its Tag. Cell validation marks empty names and disables the import button,
 * and grid validation sets MachinesAssigned.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Zenledor.AstdFilesCommon;
using Zenledor.DomainObjects;
using Zenledor.VDEHModel;

namespace Zenledor.VDEaxPDVO
{
	internal sealed partial class DlgOOFRPointsToMachineLink : Form
	{
		#region Constructors
		/// <summary>
		/// SortedDictionary.Add throws an ArgumentException if two points share an order number,
		/// and the sorted keys put the rows in ascending order number.
		/// </summary>
		public DlgOOFRPointsToMachineLink(WorkShopNode nodeWorkShop, IRouteData routeData)
		{
			m_TargetWorkShop = nodeWorkShop;

			// Build dictionary of IVibroPointData with point order number as its Key
			// Add to dictionary - trimmed(!), important - point name
			foreach (IVibroPointData vibroPoint in routeData.VibroPoints)
			{
				// This changes the caller's point objects before the dialog is shown, so names
				// stay trimmed even if the import is cancelled.
				vibroPoint.ModelPointProperties.Name = vibroPoint.ModelPointProperties.Name.TrimEnd();
				m_RouteDataVibroPoints.Add(vibroPoint.ModelPointProperties.OrderNumer, vibroPoint);
			}
			
			InitializeComponent();

			// Stays true until the grid's Validated event runs for the first time.
			MachinesAssigned = true;
		}
		#endregion //Constructors


		#region EventsHandlers
		private void DlgOOFRPointsToMachineLink_Load(object sender, EventArgs e)
		{
			LocalizeAndLoadImages();
			CreateDataGridColumns();
			LoadPointInfoToGrid();
		}

		private void m_butUndoChanges_Click(object sender, EventArgs e)
		{
			// Clearing first keeps rows from being duplicated. The point objects are only written
			// on import, so reloading throws away all edits and resets every machine cell to the
			// column default.
			dgwRoutePointsData.Rows.Clear();
			LoadPointInfoToGrid();
		}

		private void m_butImportToDB_Click(object sender, EventArgs e)
		{
			// Update all IVibroPointData

			for (int i = 0; i < dgwRoutePointsData.Rows.Count; ++i)
			{
				IVibroPointData  vp = (IVibroPointData) dgwRoutePointsData.Rows[i].Tag;
				// Column 0 is read-only, so the parse only sees the number loaded into the grid.
				vp.MachinePoint.Number = int.Parse(dgwRoutePointsData.Rows[i].Cells[0].Value.ToString());						
				vp.ModelPointProperties.Name = dgwRoutePointsData.Rows[i].Cells[1].Value.ToString();																																																
				// FormattedValue is used because a machine cell left untouched has a null Value
				// and shows the column's NullValue text.
				vp.MachineName = dgwRoutePointsData.Rows[i].Cells[3].FormattedValue.ToString();

				// Choosing the "not defined" item clears both the machine ID and the machine name.
				if (ResourceLoaderStr.GetString("itemName_OOFRDBNotDefined").Equals(vp.MachineName))
				{
					vp.MachineID = 0;
					vp.MachineName = string.Empty;
				}
				else
				{
					// Machines are indexed from 1 to Count. The first name that matches wins, and
					// if none matches, MachineID keeps its earlier value.
					for (int j = 1; j <= m_TargetWorkShop.Machines.Count; ++j)
					{
						if (m_TargetWorkShop.Machines[j].MachineProperties.Name == dgwRoutePointsData.Rows[i].Cells[3].FormattedValue.ToString())
						{
							vp.MachineID = (uint) m_TargetWorkShop.Machines[j].MachineProperties.Number;
							break;
						}
					}
				}
			}
		}

		private void dgwRoutePointsData_CellValidating(object sender, DataGridViewCellValidatingEventArgs e)
		{
			if (e.ColumnIndex !=1)
			{
				// Do not check other columns then Point Name column
				return;
			}

			// Only ErrorText is set and e.Cancel is never set, so the user can still leave the
			// cell. A name made only of spaces is not empty and passes.
			dgwRoutePointsData.Rows[e.RowIndex].Cells[e.ColumnIndex].ErrorText = string.Empty;
			
			if (string.Empty.Equals(e.FormattedValue.ToString()))
			{
				dgwRoutePointsData.Rows[e.RowIndex].Cells[e.ColumnIndex].ErrorText
					= ResourceLoaderStr.GetString("editError_NameIsEmptyOOFRPoint");
			}
		}

		private void dgwRoutePointsData_CellValidated(object sender, DataGridViewCellEventArgs e)
		{
			bool bDataValid = true;
            
			// Every row is rescanned after each cell validation. One null or empty name anywhere,
			// for example in row 2 of 5, disables the import button.
			for (int i = 0; ( i < dgwRoutePointsData.Rows.Count) && ( bDataValid ); ++i)
			{
				if (dgwRoutePointsData.Rows[i].Cells[1].Value == null || dgwRoutePointsData.Rows[i].Cells[1].Value.ToString() == string.Empty)
				{
					bDataValid = false;
					break;
				}
			}

			butImportToDB.Enabled = bDataValid;
		}

		private void dgwRoutePointsData_Validated(object sender, EventArgs e)
		{
			// Becomes true as soon as one row shows a machine other than "not defined". Three rows
			// that are all "not defined" leave it false.
			MachinesAssigned = false;
			
			for (int i = 0, j = dgwRoutePointsData.Rows.Count; i < j; ++i)
			{
				DataGridViewCell commandCell = dgwRoutePointsData.Rows[i].Cells[3];
				string businessName =  ResourceLoaderStr.GetString("itemName_OOFRDBNotDefined");

				if ((commandCell.FormattedValue != null) && (commandCell.FormattedValue.ToString() != businessName))
				{
					MachinesAssigned = true;
					return;
				}
			}
		}
		#endregion //EventsHandlers


		#region Methods
		/// <summary>
		/// Create data columns for Device Data grid
		/// </summary>
		private void CreateDataGridColumns()
		{
			// Column #1
			DataGridViewTextBoxColumn col1 = new DataGridViewTextBoxColumn();
			
			col1.Name = ResourceLoaderStr.GetString("colText_OOFRPointNum");
			col1.HeaderText = ResourceLoaderStr.GetString("colText_OOFRPointNum");
			col1.DataPropertyName = "";
			col1.SortMode = DataGridViewColumnSortMode.NotSortable;
			col1.ReadOnly = true;
			// The read-only columns are shaded in the system control colour.
			col1.CellTemplate.Style.BackColor = Color.FromName("Control");
			col1.HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;
			col1.CellTemplate.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;
			dgwRoutePointsData.Columns.Insert(0, col1);

			// Column #2
			DataGridViewTextBoxColumn col2 = new DataGridViewTextBoxColumn();

			col2.Name = ResourceLoaderStr.GetString("colText_OOFRPointName");
			col2.HeaderText = ResourceLoaderStr.GetString("colText_OOFRPointName");
			col2.DataPropertyName = "";
			col2.SortMode = DataGridViewColumnSortMode.NotSortable;
			col2.HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;
			col2.CellTemplate.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;
			dgwRoutePointsData.Columns.Insert(1, col2);

			// Column #3
			DataGridViewTextBoxColumn col3 = new DataGridViewTextBoxColumn();

			col3.Name = ResourceLoaderStr.GetString("colText_OOFRRouteMachineName");
			col3.HeaderText = ResourceLoaderStr.GetString("colText_OOFRRouteMachineName");
			col3.DataPropertyName = "";
			col3.SortMode = DataGridViewColumnSortMode.NotSortable;
			col3.ReadOnly = true;
			col3.CellTemplate.Style.BackColor = Color.FromName("Control");
			col3.HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;
			col3.CellTemplate.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;
			dgwRoutePointsData.Columns.Insert(2, col3);

			// Column #4
			DataGridViewComboBoxColumn col4 = new DataGridViewComboBoxColumn();

			col4.Name = ResourceLoaderStr.GetString("colText_OOFRDBMachineName");
			col4.HeaderText = ResourceLoaderStr.GetString("colText_OOFRDBMachineName");
			col4.DataPropertyName = "";
			col4.SortMode = DataGridViewColumnSortMode.NotSortable;
			col4.DisplayStyle = DataGridViewComboBoxDisplayStyle.ComboBox;
			col4.FlatStyle = FlatStyle.Popup;
			col4.Resizable = DataGridViewTriState.False;
			col4.DisplayMember = "Name";
			col4.ValueMember = "SelectedValue";
			col4.HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;
			col4.Items.Add(ResourceLoaderStr.GetString("itemName_OOFRDBNotDefined"));
			// This stays the default only when the workshop has no machines. Otherwise the first
			// machine's name replaces it.
			col4.DefaultCellStyle.NullValue = ResourceLoaderStr.GetString("itemName_OOFRDBNotDefined");

			//  All machines names from machine list
			for (int i = 1; i <= m_TargetWorkShop.Machines.Count; ++i)
			{
				col4.Items.Add(m_TargetWorkShop.Machines[i].MachineProperties.Name);
				
				//  Select the first item by default 
				if (i == 1)
				{
					col4.DefaultCellStyle.NullValue = m_TargetWorkShop.Machines[i].MachineProperties.Name;
				}
			}

			dgwRoutePointsData.Columns.Insert(3, col4);

			// Set the initial column width
			dgwRoutePointsData.Columns[0].Width = 70;
		}

		/// <summary>
		/// Localize the interface texts and load dialog images
		/// </summary>
		private void LocalizeAndLoadImages()
		{
			// Localize the interface texts
			Text = ResourceLoaderStr.GetString("dlgText_ConfirmOOFRPointsImport");
			picIcon.Image = SystemIcons.Information.ToBitmap();
			butUndoChanges.Text = ResourceLoaderStr.GetString("btnText_OOFRUndoChanges");
			butImportToDB.Text = ResourceLoaderStr.GetString("btnText_OOFRImportToDB");
			butCancelImport.Text = ResourceLoaderStr.GetString("btnText_OOFRCancelImport");
			lblInfoMsg.Text = ResourceLoaderStr.GetString("lblText_OOFRInfoText");
			lblRoute.Text = ResourceLoaderStr.GetString("lblText_OOFRDeviceRoute");
			lblRouteName.Text = ResourceLoaderStr.GetString("lblText_OOFRDeviceRouteName");
		}

		/// <summary>
		/// Load route point info to grid
		/// </summary>
		private void LoadPointInfoToGrid()
		{
			foreach (KeyValuePair<int, IVibroPointData> kvpVP in m_RouteDataVibroPoints)
			{
				IVibroPointData vp = kvpVP.Value;

				// Gives a point that has an empty identifier a new one. This also changes the
				// caller's object, and later reloads keep the identifier it got.
				if (vp.MachinePoint.Identifier.Equals(Guid.Empty))
				{
					vp.MachinePoint.Identifier = Guid.NewGuid();
				}

				// The first element assigns Number to itself and so leaves it unchanged. The
				// fourth cell gets the column default, so every row starts on the first machine or
				// on "not defined".
				object[] rowData = new object[] { vp.MachinePoint.Number = vp.MachinePoint.Number, vp.ModelPointProperties.Name, vp.MachineName, dgwRoutePointsData.Columns[3].DefaultCellStyle.NullValue };
				// The Tag ties the row to its point object, which is how Import finds the object
				// to update.
				dgwRoutePointsData.Rows[dgwRoutePointsData.Rows.Add(rowData)].Tag = vp;
			}
		}
		#endregion //Methods


		#region Class members
		
		private readonly WorkShopNode m_TargetWorkShop;
		/// <summary>
		/// The keys are the points' order numbers.
		/// </summary>
		private readonly SortedDictionary<int, IVibroPointData> m_RouteDataVibroPoints = new SortedDictionary<int, IVibroPointData>();

		/// <summary>
		/// A public field that the caller can read after the dialog closes.
		/// </summary>
		public bool MachinesAssigned;
		#endregion //Class members
	}
}
