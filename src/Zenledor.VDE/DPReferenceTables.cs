/*
 * Shows a database node's recommendations as a grid of code and name, lets the user add, edit and
 * delete entries that are not system ones, and writes the edits back into the recommendations
 * node. LoadDataFrom fills the rows and stores each row's RecomendationDO in its Tag. Grid edits
 * reach the node through TryUpdateRow, which runs on selection change, during code sorting and in
 * SaveDataTo; SaveDataTo then commits, while FreeDataLoaded uncommits and drops the node.
 * CellValidating records the failing cell, which IsDataError reports. The read-only flag is read
 * while rows are loaded, so MakeReadOnly locks rows only if it runs before LoadDataFrom.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Zenledor.VDEConnectivity;
using System.ComponentModel;
using Zenledor.VDEHModel;
using System.Drawing;
using Zenledor.VDECommonGUI;
using System.Resources;

namespace Zenledor.VDE
{
	internal class DPReferenceTables : DataPage
	{
		#region Public fields
		public static string CaptionResName = "DPReferenceTables_PageCaption";
		public static string IconResName = "References";
		#endregion

		#region Private fields
		/// <summary>
		/// Static, so all page instances share one list, and every construction adds the icon to it
		/// again through LocalizeAndLoadImages.
		/// </summary>
		private static readonly ImageList m_imgIcons = new ImageList();
		/// <summary>
		/// Set by LoadDataFrom and cleared by FreeDataLoaded; butAdd_Click, TryUpdateRow and
		/// SaveDataTo dereference it without a null check.
		/// </summary>
		private RecomendationsNode m_recomsNode = null;
		private bool m_isReadOnly = false;
		/// <summary>
		/// Index of the row whose edits TryUpdateRow copies back; set by the RowLeave event and by
		/// SaveDataTo.
		/// </summary>
		private int rowLeave;
		private int rowEnter;
		/// <summary>
		/// Codes below this value pass validation only on system rows, and new entries start at
		/// this value.
		/// </summary>
		private readonly int m_FirstNotSysRecomNum = 100; //Первый номер не системной рекомендации
		/// <summary>
		/// Cell that failed the latest validation; while it is non-null, IsDataError returns true.
		/// </summary>
		private DataGridViewCell m_ErrCell = null;
		#endregion

		#region ctor
		public DPReferenceTables()
		{
			InitializeComponent();

			LocalizeAndLoadImages();
		}
		#endregion

		#region Private Methods
		/// <summary>
		/// Enables delete for the selected row unless its item is a system or used one. When
		/// read-only or nothing is selected it returns early and leaves the button state unchanged.
		/// </summary>
		private void UpdateButtons()
		{
			if (m_isReadOnly) 
				return;

			if (dgvRecom.SelectedRows.Count <= 0) 
				return;
			
			butDelete.Enabled = true;

			DataGridViewRow row = dgvRecom.SelectedRows[0];
			if (row != null)
			{
				RecomendationDO docIt = (RecomendationDO)row.Tag;
				if (docIt != null)
				{
					if (docIt.IsSystem || docIt.IsUsed) 
						butDelete.Enabled = false;
				}
			}
		}

		/// <summary>
		/// Copies the grid's code and name for row rowLeave into the node when they differ.
		/// Example: the row shows 105 and "X" while the item holds 104, so UpdateRecomendation(104,
		/// 105, "X") is called before the item is updated, which lets the node find the entry by
		/// its old code. A code that does not parse becomes 0.
		/// </summary>
		private void TryUpdateRow()
		{
			// rowLeave can point past the end after a delete or a reload.
			if (rowLeave >= dgvRecom.Rows.Count)
				return;

			RecomendationDO docIt = (RecomendationDO)dgvRecom.Rows[rowLeave].Tag;
			if (docIt != null)
			{
				if (docIt.IsSystem)
					return;

				string name = String.Empty;
				if (dgvRecom.Rows[rowLeave].Cells[1].Value != null)
					name = dgvRecom.Rows[rowLeave].Cells[1].Value.ToString();

				int code;
				int.TryParse((dgvRecom.Rows[rowLeave].Cells[0].Value.ToString()), out code);
				if (docIt.Code != code || !docIt.Name.Equals(name))
				{
					IsChanged = true;
					m_recomsNode.UpdateRecomendation(docIt.Code, code, name);
					docIt.Code = code;
					docIt.Name = name;
				}
			}
		}

		/// <summary>
		/// Removes the item from the node first and then its grid row. System items are skipped,
		/// but the page is still marked changed.
		/// </summary>
		private void DeleteRecomendation()
		{
			if (dgvRecom.SelectedRows.Count <= 0)
				return;

			RecomendationDO docIt = (RecomendationDO)dgvRecom.SelectedRows[0].Tag;
			if (docIt != null)
			{
				if (!docIt.IsSystem)
				{
					int code = docIt.Code;
					m_recomsNode.DeleteRecomendation(code);
					dgvRecom.Rows.Remove(dgvRecom.SelectedRows[0]);
				}
			}

			DataGridViewTools.AlignDataGridViewHeightToRowsHeight(dgvRecom);
			IsChanged = true;
		}
		#endregion

		#region DataPage members
		/// <summary>
		/// The toolbar's Tag acts as a marker, so its images and texts are built only once;
		/// afterwards it holds a ToolBarIcons with both image sizes.
		/// </summary>
		protected override void LocalizeAndLoadImages()
		{
			IconTools.AddIconFromResources(m_imgIcons, "Recommendations");

			tabReferenceTables.ImageList = m_imgIcons;
			tabReferenceTables.TabPages[0].ImageKey = "Recommendations";
			tabReferenceTables.TabPages[0].Text = ResourceLoaderStr.GetString("DPReferenceTables_RecomTabCaptionPageCaption");

			dgvRecom.Columns[0].HeaderText = ResourceLoaderStr.GetString("DPReferenceTables_RecomCodeHeader");
			dgvRecom.Columns[0].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
			dgvRecom.Columns[0].AutoSizeMode = DataGridViewAutoSizeColumnMode.ColumnHeader;
			dgvRecom.Columns[1].HeaderText = ResourceLoaderStr.GetString("DPReferenceTables_RecomNameHeader");
			IsChanged = false;

			if (tsEditing != null)
			{
				if (tsEditing.Tag == null)
				{
					// The designer sets butAdd's transparent colour, and both image lists reuse
					// it.
					Color colorForTransparent = butAdd.ImageTransparentColor;

					img16x16.Images.Clear();
					img24x24.Images.Clear();

					img16x16.TransparentColor = colorForTransparent;
					img16x16.Images.Add("RecomAdd", ResourceLoaderGra.GetBitmap("RecomAdd"));
					img16x16.Images.Add("RecomRemove", ResourceLoaderGra.GetBitmap("RecomRemove"));

					img24x24.TransparentColor = colorForTransparent;
					img24x24.Images.Add("RecomAdd", ResourceLoaderGra.GetBitmap("RecomAdd_24x24"));
					img24x24.Images.Add("RecomRemove", ResourceLoaderGra.GetBitmap("RecomRemove_24x24"));

					butAdd.Text = ResourceLoaderStr.GetString("mnuEditAddText");
					butDelete.Text = ResourceLoaderStr.GetString("mnuEditDeleteText");

					ToolBarIcons toolBarIcons = new ToolBarIcons(img16x16, img24x24);
					tsEditing.Tag = toolBarIcons;

					tsEditing.ImageList = img16x16;
					butAdd.ImageKey = "RecomAdd";
					butDelete.ImageKey = "RecomRemove";
				}
			}
		}

		/// <summary>
		/// Returning null keeps the host from showing the editing toolbar when the page is
		/// read-only.
		/// </summary>
		public override ToolStrip MainToolbar
		{
			get
			{
				if (m_isReadOnly) return null;
				return tsEditing;
			}
		}

		public override void MakeReadOnly()
		{
			m_isReadOnly = true;
			tsEditing.Visible = false;
		}

		/// <summary>
		/// Ignores any object that is not a DatabaseNode. A row is locked, with a Control
		/// background, when the page is read-only or its item is a system one. The deletability
		/// text from IsCanDelete becomes the tooltip. The rows are sorted by code at the end, which
		/// goes through dgvRecom_SortCompare.
		/// </summary>
		public override void LoadDataFrom(object dataObject)
		{
			DatabaseNode databaseNode = dataObject as DatabaseNode;
			if (databaseNode == null) 
				return;

			IsChanged = false;
			dgvRecom.Rows.Clear();

			m_recomsNode = databaseNode.Recomendations;
			int countRecoms = m_recomsNode.Count;
			dgvRecom.Rows.Add(countRecoms);

			for (int i = 0; i < countRecoms; i++)
			{
				dgvRecom.Rows[i].Cells[0].ValueType = Type.GetType("Int32");
				dgvRecom.Rows[i].Cells[0].Value = m_recomsNode[i].Code;
				dgvRecom.Rows[i].Cells[1].Value = m_recomsNode[i].Name;
				
				bool isReadOnly = (m_isReadOnly)? m_isReadOnly : m_recomsNode[i].IsSystem;

				dgvRecom.Rows[i].Cells[0].ReadOnly = isReadOnly;
				dgvRecom.Rows[i].Cells[1].ReadOnly = isReadOnly;

				if (isReadOnly)
				{
					dgvRecom.Rows[i].DefaultCellStyle.BackColor = SystemColors.Control;
					dgvRecom.Rows[i].DefaultCellStyle.SelectionBackColor = SystemColors.Control;
				}

				if (!m_isReadOnly)
				{
					string toolTip = string.Empty;
					m_recomsNode.IsCanDelete(m_recomsNode[i].Code, out toolTip);
					dgvRecom.Rows[i].Cells[0].ToolTipText = toolTip;
					dgvRecom.Rows[i].Cells[1].ToolTipText = toolTip;
				}

				// Binds the row to its item; every other handler casts Tag back to
				// RecomendationDO.
				dgvRecom.Rows[i].Tag = m_recomsNode[i];
			}

			if (dgvRecom.Columns[0] != null)
				dgvRecom.Sort(dgvRecom.Columns[0], System.ComponentModel.ListSortDirection.Ascending);

			DataGridViewTools.AlignDataGridViewHeightToRowsHeight(dgvRecom);
			UpdateButtons();
		}

		public override void ObjectRenamed(string newName)
		{
		}

		/// <summary>
		/// The current row's edits may not have been flushed yet because no selection change has
		/// happened, so it is pointed at and flushed before Commit. In read-only mode it returns
		/// true without committing.
		/// </summary>
		public override bool SaveDataTo(object dataObject)
		{
			if (m_isReadOnly) 
				return true;

			MainForm.UseWaitCursorForLongOperation();

			#region Try to ged last update
			if (dgvRecom.CurrentRow != null)
				rowLeave = dgvRecom.CurrentRow.Index;
			TryUpdateRow();
			#endregion

			m_recomsNode.Commit();
			return true;
		}

		public override void FreeDataLoaded()
		{
			if (m_recomsNode != null)
			{
				m_recomsNode.UnCommit();
				m_recomsNode = null;
			}
		}

		public override bool IsDataError()
		{
			return (m_ErrCell != null);
		}
		#endregion

		#region Controls Events
		/// <summary>
		/// Picks the next code as the highest existing code plus one, but at least 100. Examples:
		/// codes 1, 2 and 3 give 100; codes 1, 100 and 107 give 108; an empty list gives 100. The
		/// name is the localized prefix followed by the code.
		/// </summary>
		private void butAdd_Click(object sender, EventArgs e)
		{
			int max = -1;
			foreach (RecomendationDO docIt in m_recomsNode)
			{
				if (docIt.Code > max)
					max = docIt.Code;
			}

			if (max < m_FirstNotSysRecomNum)
				max = m_FirstNotSysRecomNum;
			else
				max++;

			string name = ResourceLoaderStr.GetString("DPReferenceTables_NewRecom");
			name += max.ToString();

			// The node count before adding serves both as the new grid row index and as the new
			// item's index in the node.
			int rowNum = m_recomsNode.Count;
			m_recomsNode.AddRecomendation(max, name);
			dgvRecom.Rows.Add(1);
			dgvRecom.Rows[rowNum].Cells[0].ValueType = Type.GetType("Int32");
			dgvRecom.Rows[rowNum].Cells[0].Value = max;
			dgvRecom.Rows[rowNum].Cells[1].Value = name;
			dgvRecom.Rows[rowNum].Cells[0].ReadOnly = false;
			dgvRecom.Rows[rowNum].Cells[1].ReadOnly = false;
			dgvRecom.Rows[rowNum].Tag = m_recomsNode[rowNum];
			dgvRecom.Rows[rowNum].Cells[1].Selected = true;

			DataGridViewTools.AlignDataGridViewHeightToRowsHeight(dgvRecom);
			IsChanged = true;
		}

		private void butDelete_Click(object sender, EventArgs e)
		{
			DeleteRecomendation();
		}

		private void dgvRecom_RowLeave(object sender, DataGridViewCellEventArgs e)
		{
			rowLeave = e.RowIndex;
		}

		private void dgvRecom_RowEnter(object sender, DataGridViewCellEventArgs e)
		{
			rowEnter = e.RowIndex;
		}

		/// <summary>
		/// RowLeave has already stored the row being left, so TryUpdateRow flushes that row's
		/// edits.
		/// </summary>
		private void dgvRecom_SelectionChanged(object sender, EventArgs e)
		{
			UpdateButtons();
			TryUpdateRow();
		}

		/// <summary>
		/// Code column: the value must parse as an int, be at least 100 on non-system rows, and
		/// differ from every other row's stored code; for example 50 on a user row fails. Name
		/// column: the value must differ exactly from every other row's stored name. Comparison
		/// uses the items' Tag values, not the displayed cells.
		/// </summary>
		private void dgvRecom_CellValidating(object sender, DataGridViewCellValidatingEventArgs e)
		{
			#region Checks
			if (m_isReadOnly) 
				return;
			#endregion

			int colindex = e.ColumnIndex;
			switch(colindex)
			{
				case 0:
				{
					string strValue = (string)e.FormattedValue;
					int value;
					bool isInteger = Int32.TryParse(strValue, out value);
					if (isInteger)
					{
						if (((RecomendationDO)dgvRecom.Rows[e.RowIndex].Tag).IsSystem || value >= m_FirstNotSysRecomNum)
						{
							foreach (DataGridViewRow row in dgvRecom.Rows)
							{
								if (row != dgvRecom.Rows[e.RowIndex])
								{
									if (((RecomendationDO)row.Tag).Code == value)
									{
										e.Cancel = true;
										break;
									}
								}
							}						
						}
						else
						{
							e.Cancel = true;
						}
					}
					else
						e.Cancel = true;
				}
				break;
				case 1:
				{
					string strValue = (string)e.FormattedValue;
					foreach (DataGridViewRow row in dgvRecom.Rows)
					{
						if (row != dgvRecom.Rows[e.RowIndex])
						{
							if (((RecomendationDO)row.Tag).Name == strValue)
							{
								e.Cancel = true;
								break;
							}
						}
					}
				}
				break;
				default:
				break;
			}		
					
			// Name errors use InputErr2; any other column uses InputErr1 formatted with the
			// minimum code.
			string mesError = String.Format(ResourceLoaderStr.GetString("DPReferenceTables_InputErr1"), 
											m_FirstNotSysRecomNum.ToString());
			if (e.ColumnIndex == 1)
			{
				mesError = ResourceLoaderStr.GetString("DPReferenceTables_InputErr2");
			}

			DataGridViewCell cell = dgvRecom.Rows[e.RowIndex].Cells[e.ColumnIndex];
			if (e.Cancel)
			{
				m_ErrCell = cell;
				cell.ErrorText = mesError;
				dgvRecom.EndEdit();
			}
			else
			{
				cell.ErrorText = "";
				m_ErrCell = null;
			}
		}

		private void dgvRecom_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
		{
		}

		/// <summary>
		/// Marks the page changed as soon as any cell is edited, before validation runs.
		/// </summary>
		private void dgvRecom_CurrentCellDirtyStateChanged(object sender, EventArgs e)
		{
			if (!m_isReadOnly)
				IsChanged = true;
		}

		/// <summary>
		/// Follows the delete button's enabled state, so system or used rows can't be deleted by
		/// key either.
		/// </summary>
		private void dgvRecom_KeyDown(object sender, KeyEventArgs e)
		{
			if (!m_isReadOnly && e.KeyCode == Keys.Delete && butDelete.Enabled)
			{
				DeleteRecomendation();
			}
		}

		/// <summary>
		/// Handles only the code column. isInt1 and isInt2 are true when a value is not an Int32,
		/// such as text after editing, and then it is parsed; otherwise it is unboxed. The custom
		/// result applies only when at least one value was parsed; otherwise the default comparison
		/// runs. A row matching rowLeave is flushed first.
		/// </summary>
		private void dgvRecom_SortCompare(object sender, DataGridViewSortCompareEventArgs e)
		{
			if (e.Column.Index == 0)
			{
				Type type1 = e.CellValue1.GetType();
				Type type2 = e.CellValue2.GetType();
				bool isInt1 = type1 != Type.GetType("System.Int32") && type1 != Type.GetType("Int32");
				bool isInt2 = type2 != Type.GetType("System.Int32") && type2 != Type.GetType("Int32");
				int num1 = -1;
				if (isInt1)
				{
					int.TryParse(e.CellValue1.ToString(), out num1);
				}
				else
				{
					num1 = (int)e.CellValue1;
				}

				int num2 = -1;
				if (isInt2)
				{
					int.TryParse(e.CellValue2.ToString(), out num2);	
				}
				else
				{
					num2 = (int)e.CellValue2;
				}

				if (isInt1 || isInt2)
				{
					if (rowLeave == e.RowIndex1 || rowLeave == e.RowIndex2)
					{
						TryUpdateRow();
					}					
					e.SortResult = num1 - num2;
					e.Handled = true;
				}
			}
		}
		#endregion

		#region Dispose
		/// <summary>
		/// Disposes the designer's component container along with its image lists and tooltip.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		#endregion

		#region Component Designer generated code
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.TabPage tabPage1;
		private System.Windows.Forms.TabControl tabReferenceTables;
		private ToolStrip tsEditing;
		private ToolStripButton butAdd;
		private ToolStripButton butDelete;
		private DataGridView dgvRecom;
		private ToolTip tipComment;
		private DataGridViewTextBoxColumn Column1;
		private DataGridViewTextBoxColumn Column2;
		private ImageList img16x16;
		private ImageList img24x24;
		private ToolStripSeparator toolStripSeparator1;

		/// <summary>
		/// Builds a single-selection, full-row grid with no user row adding or deleting, plus the
		/// add and delete toolbar, and wires the event handlers above.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle5 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle6 = new System.Windows.Forms.DataGridViewCellStyle();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DPReferenceTables));
			this.tabPage1 = new System.Windows.Forms.TabPage();
			this.dgvRecom = new System.Windows.Forms.DataGridView();
			this.Column1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.Column2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.tsEditing = new System.Windows.Forms.ToolStrip();
			this.butAdd = new System.Windows.Forms.ToolStripButton();
			this.butDelete = new System.Windows.Forms.ToolStripButton();
			this.tabReferenceTables = new System.Windows.Forms.TabControl();
			this.tipComment = new System.Windows.Forms.ToolTip(this.components);
			this.img16x16 = new System.Windows.Forms.ImageList(this.components);
			this.img24x24 = new System.Windows.Forms.ImageList(this.components);
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
			this.tabPage1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.dgvRecom)).BeginInit();
			this.tsEditing.SuspendLayout();
			this.tabReferenceTables.SuspendLayout();
			this.SuspendLayout();
			// 
			// tabPage1
			// 
			this.tabPage1.Controls.Add(this.dgvRecom);
			this.tabPage1.Controls.Add(this.tsEditing);
			this.tabPage1.Location = new System.Drawing.Point(4, 22);
			this.tabPage1.Name = "tabPage1";
			this.tabPage1.Padding = new System.Windows.Forms.Padding(3);
			this.tabPage1.Size = new System.Drawing.Size(492, 474);
			this.tabPage1.TabIndex = 0;
			this.tabPage1.Text = "tabPage1";
			this.tabPage1.UseVisualStyleBackColor = true;
			// 
			// dgvRecom
			// 
			this.dgvRecom.AllowUserToAddRows = false;
			this.dgvRecom.AllowUserToDeleteRows = false;
			this.dgvRecom.AllowUserToResizeRows = false;
			this.dgvRecom.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
			this.dgvRecom.BackgroundColor = System.Drawing.SystemColors.Control;
			this.dgvRecom.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.dgvRecom.ClipboardCopyMode = System.Windows.Forms.DataGridViewClipboardCopyMode.Disable;
			dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
			dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
			dataGridViewCellStyle1.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
			dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
			dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
			dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
			this.dgvRecom.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
			this.dgvRecom.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.dgvRecom.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.Column1,
            this.Column2});
			dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
			dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Window;
			dataGridViewCellStyle2.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
			dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
			dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
			dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
			this.dgvRecom.DefaultCellStyle = dataGridViewCellStyle2;
			this.dgvRecom.Dock = System.Windows.Forms.DockStyle.Top;
			this.dgvRecom.EnableHeadersVisualStyles = false;
			this.dgvRecom.Location = new System.Drawing.Point(3, 47);
			this.dgvRecom.MultiSelect = false;
			this.dgvRecom.Name = "dgvRecom";
			dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
			dataGridViewCellStyle3.BackColor = System.Drawing.SystemColors.Control;
			dataGridViewCellStyle3.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			dataGridViewCellStyle3.ForeColor = System.Drawing.SystemColors.WindowText;
			dataGridViewCellStyle3.SelectionBackColor = System.Drawing.SystemColors.Highlight;
			dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
			dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
			this.dgvRecom.RowHeadersDefaultCellStyle = dataGridViewCellStyle3;
			this.dgvRecom.RowHeadersVisible = false;
			dataGridViewCellStyle4.SelectionBackColor = System.Drawing.SystemColors.AppWorkspace;
			this.dgvRecom.RowsDefaultCellStyle = dataGridViewCellStyle4;
			this.dgvRecom.RowTemplate.Height = 23;
			this.dgvRecom.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
			this.dgvRecom.Size = new System.Drawing.Size(486, 96);
			this.dgvRecom.TabIndex = 4;
			this.dgvRecom.SortCompare += new System.Windows.Forms.DataGridViewSortCompareEventHandler(this.dgvRecom_SortCompare);
			this.dgvRecom.RowEnter += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvRecom_RowEnter);
			this.dgvRecom.CellFormatting += new System.Windows.Forms.DataGridViewCellFormattingEventHandler(this.dgvRecom_CellFormatting);
			this.dgvRecom.RowLeave += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvRecom_RowLeave);
			this.dgvRecom.CellValidating += new System.Windows.Forms.DataGridViewCellValidatingEventHandler(this.dgvRecom_CellValidating);
			this.dgvRecom.CurrentCellDirtyStateChanged += new System.EventHandler(this.dgvRecom_CurrentCellDirtyStateChanged);
			this.dgvRecom.KeyDown += new System.Windows.Forms.KeyEventHandler(this.dgvRecom_KeyDown);
			this.dgvRecom.SelectionChanged += new System.EventHandler(this.dgvRecom_SelectionChanged);
			// 
			// Column1
			// 
			this.Column1.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.ColumnHeader;
			dataGridViewCellStyle5.BackColor = System.Drawing.SystemColors.Window;
			dataGridViewCellStyle5.ForeColor = System.Drawing.SystemColors.ControlText;
			dataGridViewCellStyle5.SelectionBackColor = System.Drawing.SystemColors.Window;
			dataGridViewCellStyle5.SelectionForeColor = System.Drawing.SystemColors.ControlText;
			this.Column1.DefaultCellStyle = dataGridViewCellStyle5;
			this.Column1.FillWeight = 1F;
			this.Column1.HeaderText = "Код";
			this.Column1.MinimumWidth = 50;
			this.Column1.Name = "Column1";
			this.Column1.Resizable = System.Windows.Forms.DataGridViewTriState.False;
			this.Column1.Width = 52;
			// 
			// Column2
			// 
			this.Column2.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
			dataGridViewCellStyle6.BackColor = System.Drawing.SystemColors.Window;
			dataGridViewCellStyle6.SelectionBackColor = System.Drawing.SystemColors.Window;
			dataGridViewCellStyle6.SelectionForeColor = System.Drawing.SystemColors.ControlText;
			this.Column2.DefaultCellStyle = dataGridViewCellStyle6;
			this.Column2.FillWeight = 1F;
			this.Column2.HeaderText = "Рекомендация";
			this.Column2.MaxInputLength = 128;
			this.Column2.MinimumWidth = 50;
			this.Column2.Name = "Column2";
			this.Column2.Resizable = System.Windows.Forms.DataGridViewTriState.False;
			// 
            // tsEditing
            // 
            this.tsEditing.AllowMerge = false;
			this.tsEditing.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.tsEditing.ImageScalingSize = new System.Drawing.Size(24, 24);
            this.tsEditing.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripSeparator1,
            this.butAdd,
            this.butDelete});
            this.tsEditing.Location = new System.Drawing.Point(3, 3);
            this.tsEditing.Name = "tsEditing";
            this.tsEditing.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            this.tsEditing.Size = new System.Drawing.Size(486, 44);
            this.tsEditing.TabIndex = 1;
            this.tsEditing.Text = "toolStrip1";
			// 
			// butAdd
			// 
			this.butAdd.AutoSize = false;
			this.butAdd.Image = ((System.Drawing.Image)(resources.GetObject("butAdd.Image")));
			this.butAdd.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.butAdd.Name = "butAdd";
			this.butAdd.Size = new System.Drawing.Size(60, 41);
			this.butAdd.Text = "Добавить";
			this.butAdd.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
			this.butAdd.Click += new System.EventHandler(this.butAdd_Click);
			// 
			// butDelete
			// 
			this.butDelete.AutoSize = false;
			this.butDelete.Image = ((System.Drawing.Image)(resources.GetObject("butDelete.Image")));
			this.butDelete.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.butDelete.Name = "butDelete";
			this.butDelete.Size = new System.Drawing.Size(60, 41);
			this.butDelete.Text = "Удалить";
			this.butDelete.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
			this.butDelete.Click += new System.EventHandler(this.butDelete_Click);
			// 
			// tabReferenceTables
			// 
			this.tabReferenceTables.Controls.Add(this.tabPage1);
			this.tabReferenceTables.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tabReferenceTables.Location = new System.Drawing.Point(0, 0);
			this.tabReferenceTables.Name = "tabReferenceTables";
			this.tabReferenceTables.SelectedIndex = 0;
			this.tabReferenceTables.Size = new System.Drawing.Size(500, 500);
			this.tabReferenceTables.TabIndex = 0;
			// 
			// img16x16
			// 
			this.img16x16.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
			this.img16x16.ImageSize = new System.Drawing.Size(16, 16);
			this.img16x16.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// img24x24
			// 
			this.img24x24.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
			this.img24x24.ImageSize = new System.Drawing.Size(24, 24);
			this.img24x24.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// toolStripSeparator1
			// 
			this.toolStripSeparator1.Name = "toolStripSeparator1";
			this.toolStripSeparator1.Size = new System.Drawing.Size(6, 44);
			// 
			// DPReferenceTables
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.tabReferenceTables);
			this.Name = "DPReferenceTables";
			((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
			this.tabPage1.ResumeLayout(false);
			this.tabPage1.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.dgvRecom)).EndInit();
			this.tsEditing.ResumeLayout(false);
			this.tsEditing.PerformLayout();
			this.tabReferenceTables.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
