/*
 * Lists the element models returned by the structure configuration controller and lets the user
 * pick one to add. The constructor localizes the captions and fills the list, and each row shows a
 * model name and a device type name with the model identifier in its Tag. When exactly one row is
 * selected, the handler looks that identifier up in the stored model collection, exposes the node
 * through SelectedElementModelNode and enables the add button. Clicking that button or
 * double-clicking a row raises ElementSelected and does not close the form, so the subscriber
 * reads the selection and decides what follows.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using Zenledor.DomainObjects;
using Zenledor.VDECommon;
using Zenledor.VDEHModel;
using Zenledor.VDEFacade;
using Zenledor.VDEaxME;


namespace Zenledor.VDE
{
	internal sealed class DlgAddElementToMachine: Form
	{
		/// <summary>
		/// Raised from the add button; the button is enabled only while one row is selected, so
		/// handlers can read SelectedElementModelNode at that point.
		/// </summary>
		public event EventHandler ElementSelected;

		private readonly VDEStructureConfigController m_StructCfgController;
		private readonly RefTableDeviceTypes m_DevTypesTable;

		/// <summary>
		/// Collection keyed by model identifier, kept so the selection handler can turn a row's Tag
		/// back into its node.
		/// </summary>
		private ElementModelsNode m_ElementModels;
		/// <summary>
		/// Current selection; null while no row is selected.
		/// </summary>
		private ElementModelNode m_ElModelNode;

		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.Button butOK;
		private System.Windows.Forms.Button butCancel;
		private System.Windows.Forms.ListView lstvMachineElement;

		public ElementModelNode SelectedElementModelNode
		{
			get { return m_ElModelNode; }
		}
		public DlgAddElementToMachine(VDEStructureConfigController structCfgController, RefTableDeviceTypes devTypesTable)
		{
			m_StructCfgController = structCfgController;
			m_DevTypesTable = devTypesTable;
			InitializeComponent();
			Text = ResourceLoaderStr.GetString("DlgAddElementToMachineText");
			butOK.Text = ResourceLoaderStr.GetString("butAddText");
			// Stays disabled until a row selection sets m_ElModelNode.
			butOK.Enabled = false;
			butCancel.Text = ResourceLoaderStr.GetString("butCloseText2");
			FillListView();
		}
		private void FillListView()
		{
			lstvMachineElement.Columns[0].Text = ResourceLoaderStr.GetString("DlgAddElementToMachineModelNameText");
			lstvMachineElement.Columns[1].Text = ResourceLoaderStr.GetString("DlgAddElementToMachineDeviceTypeText");
			// A width of -2 makes the ListView size this last column to its header and the
			// remaining width.
			lstvMachineElement.Columns[1].Width = -2;
			lstvMachineElement.BeginUpdate();
			lstvMachineElement.Items.Clear();
			// Must be assigned before any row can be selected, because the selection handler
			// indexes this collection with the row Tag.
			m_ElementModels = m_StructCfgController.GetElementModelsList(Guid.Empty);
			foreach (KeyValuePair<Guid, ElementModelNode> kvp in m_ElementModels)
			{
				ElementModel elModel = kvp.Value.ElementModelPropertes;
				string devTypeName;
				// The name comes from the reference table first, then from the first capability
				// record with the same device type, and finally from the raw device type value as
				// text.
				RefTableDeviceTypeBase devType = m_DevTypesTable.GetDeviceType(elModel.DeviceType);
				if (devType != null)
					devTypeName = devType.DeviceTypeShortName;
				else
				{
					DevicesCapabilities2 dc = DeviceCapabilitiesSupport.GetFirstDevicesCapabilities2For((DevicesCapabilities2 x) => { return x.DeviceType.Equals(elModel.DeviceType); });
					devTypeName = dc != null ? dc.DeviceName : elModel.DeviceType.ToString();
				}
				ListViewItem lvi = new ListViewItem(elModel.Name);
				lvi.SubItems.Add(devTypeName);
				// The identifier stored here is the key looked up in m_ElementModels on selection.
				lvi.Tag = elModel.Identifier;
				lstvMachineElement.Items.Add(lvi);
			}
			// Setting ascending order after filling sorts the existing rows by the model name
			// column.
			lstvMachineElement.Sorting = SortOrder.Ascending;
			lstvMachineElement.EndUpdate();
		}
		private void lstvMachineElement_SelectedIndexChanged(object sender, EventArgs e)
		{
			// MultiSelect is off, so the count is 0 or 1; the event also fires with 0 while the
			// selection changes, which resets the node and disables the button.
			if (lstvMachineElement.SelectedItems.Count == 1)
			{
				ListViewItem lvi = lstvMachineElement.SelectedItems[0];
				Guid elmId = (Guid)lvi.Tag;
				m_ElModelNode = m_ElementModels[elmId];
				butOK.Enabled = true;
			}
			else
			{
				m_ElModelNode = null;
				butOK.Enabled = false;
			}
		}
		private void butOK_Click(object sender, EventArgs e)
		{
			RaiseElementSelected(new EventArgs());
		}
		private void DlgAddElementToMachine_Shown(object sender, EventArgs e)
		{
			// Preselecting the first row raises SelectedIndexChanged, so the add button is enabled
			// and Enter works at once.
			if (lstvMachineElement.Items.Count == 0)
				return;
			if (lstvMachineElement.SelectedIndices.Count == 0)
			{
				lstvMachineElement.Items[0].Selected = true;
				lstvMachineElement.Items[0].Focused = true;
			}
			else
				lstvMachineElement.SelectedItems[0].EnsureVisible();
			ActiveControl = lstvMachineElement;
		}
		private void lstvMachineElement_MouseDoubleClick(object sender, MouseEventArgs e)
		{
			// The double-click goes through the button, so it takes the same path as a click on
			// Add.
			butOK.PerformClick();
		}
		private void RaiseElementSelected(EventArgs e)
		{
			if (ElementSelected != null)
				ElementSelected(this, e);
		}
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
				components.Dispose();
			base.Dispose(disposing);
		}
		private void InitializeComponent()
		{
			this.butOK = new System.Windows.Forms.Button();
			this.butCancel = new System.Windows.Forms.Button();
			this.lstvMachineElement = new System.Windows.Forms.ListView();
			System.Windows.Forms.ColumnHeader colModelName = new System.Windows.Forms.ColumnHeader();
			System.Windows.Forms.ColumnHeader colDeviceType = new System.Windows.Forms.ColumnHeader();
			this.SuspendLayout();
			// colModelName
			colModelName.Text = "Модель элемента";
			colModelName.Width = 160;
			// colDeviceType
			colDeviceType.Text = "Тип прибора";
			colDeviceType.Width = 173;
			// butOK
			this.butOK.Location = new System.Drawing.Point(192, 185);
			this.butOK.Name = "butOK";
			this.butOK.Size = new System.Drawing.Size(75, 23);
			this.butOK.TabIndex = 2;
			this.butOK.Text = "OK";
			this.butOK.UseVisualStyleBackColor = true;
			this.butOK.Click += new System.EventHandler(this.butOK_Click);
			// butCancel
			this.butCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.butCancel.Location = new System.Drawing.Point(274, 185);
			this.butCancel.Name = "butCancel";
			this.butCancel.Size = new System.Drawing.Size(75, 23);
			this.butCancel.TabIndex = 3;
			this.butCancel.Text = "Cancel";
			this.butCancel.UseVisualStyleBackColor = true;
			// lstvMachineElement
			this.lstvMachineElement.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] { colModelName, colDeviceType });
			this.lstvMachineElement.FullRowSelect = true;
			this.lstvMachineElement.GridLines = true;
			this.lstvMachineElement.HideSelection = false;
			this.lstvMachineElement.Location = new System.Drawing.Point(12, 12);
			this.lstvMachineElement.MultiSelect = false;
			this.lstvMachineElement.Name = "lstvMachineElement";
			this.lstvMachineElement.Size = new System.Drawing.Size(337, 167);
			this.lstvMachineElement.TabIndex = 1;
			this.lstvMachineElement.UseCompatibleStateImageBehavior = false;
			this.lstvMachineElement.View = System.Windows.Forms.View.Details;
			this.lstvMachineElement.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.lstvMachineElement_MouseDoubleClick);
			this.lstvMachineElement.SelectedIndexChanged += new System.EventHandler(this.lstvMachineElement_SelectedIndexChanged);
			// DlgAddElementToMachine
			this.AcceptButton = this.butOK;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.butCancel;
			this.ClientSize = new System.Drawing.Size(361, 216);
			this.Controls.Add(this.lstvMachineElement);
			this.Controls.Add(this.butCancel);
			this.Controls.Add(this.butOK);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "DlgAddElementToMachine";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "DlgAddElementToMachine";
			this.Shown += new System.EventHandler(this.DlgAddElementToMachine_Shown);
			this.ResumeLayout(false);
		}
	}

}
