/*
 * Hosts the catalogue viewer in a dialog and narrows its rows with three filters. The manufacturer
 * and type combo boxes refresh the rows at once, while the name box refreshes them only after a
 * one-second pause in typing. Choosing a manufacturer also refills the type list. OK is enabled
 * only while a row is current, and the grid column layout is loaded when the form opens and saved
 * when it closes.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Zenledor.DomainObjects;

namespace Zenledor.RBDatabaseProcessor
{
	/**************************************************************************
	// FormSearch
	//
	// Search form: filters the catalogue by manufacturer, type and name and
	// returns the chosen bearing (OK or a double click on a row)
	*/
	public class FormSearch : Form
	{
		/**********************************************************************
		// Members
		*/
		private RBDatabaseViewer   m_DatabaseViewer;
		/// <summary>
		/// Blocks RefreshData until the constructor has filled the combo boxes.
		/// </summary>
		private bool               m_EnableRefreshData = false;

		/**********************************************************************
		// Designer members
		*/
		private IContainer components = null;
		private ComboBox   cboManufacturer;
		private ComboBox   cboType;
		private Panel      pnlViewer;
		private Label      lblManufacturer;
		private Label      lblType;
		private TextBox    txtName;
		private Label      lblName;
		private Button     butOK;
		private Button     butCancel;
		private Timer      timerRefresh;

		/**********************************************************************
		// Constructor
		*/
		internal FormSearch(RBDatabaseViewer databaseViewer)
		{
			InitializeComponent();

			// The viewer is owned by this form and docked into pnlViewer, so it fills the
			// resizable panel area.
			m_DatabaseViewer        = databaseViewer;
			m_DatabaseViewer.Owner  = this;
			m_DatabaseViewer.Parent = pnlViewer;
			m_DatabaseViewer.Dock   = DockStyle.Fill;

			this.Text            = ResourceLoaderStr.GetString("FormSearchCaption");
			lblManufacturer.Text = ResourceLoaderStr.GetString("SearchOnManufacturer1");
			lblType.Text         = ResourceLoaderStr.GetString("SearchOnType1");
			lblName.Text         = ResourceLoaderStr.GetString("SearchOnName1");
			butOK.Text           = ResourceLoaderStr.GetString("OK");
			butCancel.Text       = ResourceLoaderStr.GetString("Cancel");

			m_DatabaseViewer.SelectedChanged     += new EventHandler(DatabaseViewer_SelectedChanged);
			// A double click on a row chooses it, instead of editing it.
			m_DatabaseViewer.SelectedDoubleClick += new EventHandler(DatabaseViewer_SelectedDoubleClick);

			// The type list is filled only by the manufacturer combo's change handler, and until
			// the flag is set below, any refresh those changes ask for is ignored.
			m_DatabaseViewer.FillManufacturers(null, cboManufacturer, null);

			m_EnableRefreshData = true;
			// This is the first real refresh, run once after both combo boxes hold their items.
			RefreshData(true);

			XmlSettings xmlSettings = new XmlSettings();
			m_DatabaseViewer.SetColumnsData(xmlSettings.GetGridColumns());
			UpdateButtons();
		}

		/**********************************************************************
		// GetSelectedRollingBearing
		//
		// The bearing of the current row, null when no row is current
		*/
		public RollingBearingRecord GetSelectedRollingBearing()
		{
			return DbDataConverter.ConvertToRBProps(m_DatabaseViewer.GetSelected() as DataRow);
		}

		/**********************************************************************
		// Refresh data
		//
		// Same filter as the manager form
		*/
		private void RefreshData(bool forceUpdate)
		{
			if (!m_EnableRefreshData)
				return;

			string filter = null;

			// Each chosen combo adds one condition, joined by AND through CombineFilterAnd; a
			// filter that is still null means nothing was chosen.
			ManufacturerRecordV1 manufacturer = m_DatabaseViewer.GetSelectedManufacturer(cboManufacturer);
			if (manufacturer != null)
				filter = DbHelper.CombineFilterAnd(filter, "TROLLING_BEARINGS.MANUFACTURER_ID=" + manufacturer.MANUFACTURER_ID);

			TypeRecordV1 type = m_DatabaseViewer.GetSelectedType(cboType);
			if (type != null)
				filter = DbHelper.CombineFilterAnd(filter, "TROLLING_BEARINGS.ROLLING_BEARING_TYPE_ID=" + type.ROLLING_BEARING_TYPE_ID);

			if (!string.IsNullOrEmpty(txtName.Text)) {
				// Quotes are doubled so that the text stays inside the SQL literal; for example
				// "O'R" becomes "%O''R%".
				string nameMask = "%" + txtName.Text.Replace("'", "''") + "%";
				// The two LIKE tests are wrapped in parentheses so that their OR stays inside the
				// AND with the other conditions.
				string strFilter = "(TROLLING_BEARINGS.NAME LIKE '" + nameMask + "'" +
								   " OR TROLLING_BEARINGS.ADDITIONAL_NAME LIKE '" + nameMask + "')";

				filter = DbHelper.CombineFilterAnd(filter, strFilter);
			}

			m_DatabaseViewer.RefreshData(forceUpdate, filter);
			UpdateButtons();
		}

		private void UpdateButtons()
		{
			// This is called after every refresh and every change of selection, because either one
			// can leave no row current.
			butOK.Enabled = m_DatabaseViewer.GetSelected() != null;
		}

		private void DatabaseViewer_SelectedChanged(object sender, EventArgs e)
		{
			UpdateButtons();
		}

		private void DatabaseViewer_SelectedDoubleClick(object sender, EventArgs e)
		{
			// A double click on no row does nothing, so OK is never returned without a bearing to
			// read back.
			if (m_DatabaseViewer.GetSelected() == null)
				return;

			DialogResult = DialogResult.OK;
			Close();
		}

		private void cboManufacturer_SelectedIndexChanged(object sender, EventArgs e)
		{
			// The type list is refilled before the refresh so that the type filter is read from
			// the new manufacturer's list.
			m_DatabaseViewer.FillTypes(null, cboType, cboManufacturer);
			RefreshData(false);
		}

		private void cboType_SelectedIndexChanged(object sender, EventArgs e)
		{
			RefreshData(false);
		}

		private void txtName_TextChanged(object sender, EventArgs e)
		{
			// Restarting the one-second timer on each keystroke puts off the refresh until typing
			// stops.
			timerRefresh.Stop();
			timerRefresh.Start();
		}

		private void timerRefresh_Tick(object sender, EventArgs e)
		{
			// The timer is stopped first so that each pause in typing gives exactly one refresh.
			timerRefresh.Stop();
			RefreshData(false);
		}

		private void FormSearch_FormClosing(object sender, FormClosingEventArgs e)
		{
			// The layout is saved on every close, Cancel included, and is read back by the
			// constructor the next time the form opens.
			XmlSettings xmlSettings = new XmlSettings();

			xmlSettings.SetGridColumns(m_DatabaseViewer.GetColumnsData());
			xmlSettings.SaveFile();
		}

		protected override void Dispose(bool disposing)
		{
			// The refresh timer was created inside components, so it is disposed here together
			// with them.
			if (disposing && components != null)
				components.Dispose();

			base.Dispose(disposing);
		}

		/**********************************************************************
		// InitializeComponent
		//
		*/
		private void InitializeComponent()
		{
			components      = new Container();
			cboManufacturer = new ComboBox();
			cboType         = new ComboBox();
			pnlViewer       = new Panel();
			lblManufacturer = new Label();
			lblType         = new Label();
			txtName         = new TextBox();
			lblName         = new Label();
			butOK           = new Button();
			butCancel       = new Button();
			timerRefresh    = new Timer(components);
			this.SuspendLayout();

			// cboManufacturer
			cboManufacturer.Anchor            = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			cboManufacturer.DropDownStyle     = ComboBoxStyle.DropDownList;
			cboManufacturer.FormattingEnabled = true;
			cboManufacturer.Location          = new Point(214, 10);
			cboManufacturer.Name              = "cboManufacturer";
			cboManufacturer.Size              = new Size(569, 21);
			cboManufacturer.TabIndex          = 0;
			cboManufacturer.SelectedIndexChanged += new EventHandler(cboManufacturer_SelectedIndexChanged);

			// cboType
			cboType.Anchor            = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			cboType.DropDownStyle     = ComboBoxStyle.DropDownList;
			cboType.FormattingEnabled = true;
			cboType.Location          = new Point(214, 37);
			cboType.Name              = "cboType";
			cboType.Size              = new Size(569, 21);
			cboType.TabIndex          = 1;
			cboType.SelectedIndexChanged += new EventHandler(cboType_SelectedIndexChanged);

			// txtName
			txtName.Anchor   = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			txtName.Location = new Point(214, 64);
			txtName.Name     = "txtName";
			txtName.Size     = new Size(569, 20);
			txtName.TabIndex = 2;
			txtName.TextChanged += new EventHandler(txtName_TextChanged);

			// lblManufacturer
			lblManufacturer.Location = new Point(8, 13);
			lblManufacturer.Name     = "lblManufacturer";
			lblManufacturer.Size     = new Size(197, 13);

			// lblType
			lblType.Location = new Point(8, 40);
			lblType.Name     = "lblType";
			lblType.Size     = new Size(197, 13);

			// lblName
			lblName.Location = new Point(8, 67);
			lblName.Name     = "lblName";
			lblName.Size     = new Size(197, 13);

			// pnlViewer
			pnlViewer.Anchor   = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			pnlViewer.Location = new Point(8, 97);
			pnlViewer.Name     = "pnlViewer";
			pnlViewer.Size     = new Size(775, 420);
			pnlViewer.TabIndex = 3;

			// butOK
			butOK.Anchor       = AnchorStyles.Bottom | AnchorStyles.Right;
			butOK.DialogResult = DialogResult.OK;
			butOK.Location     = new Point(627, 527);
			butOK.Name         = "butOK";
			butOK.Size         = new Size(75, 23);
			butOK.TabIndex     = 4;

			// butCancel
			butCancel.Anchor       = AnchorStyles.Bottom | AnchorStyles.Right;
			butCancel.DialogResult = DialogResult.Cancel;
			butCancel.Location     = new Point(708, 527);
			butCancel.Name         = "butCancel";
			butCancel.Size         = new Size(75, 23);
			butCancel.TabIndex     = 5;

			// timerRefresh
			timerRefresh.Interval = 1000;
			timerRefresh.Tick    += new EventHandler(timerRefresh_Tick);

			// FormSearch
			this.AcceptButton        = butOK;
			this.CancelButton        = butCancel;
			this.AutoScaleDimensions = new SizeF(6f, 13f);
			this.AutoScaleMode       = AutoScaleMode.Font;
			this.ClientSize          = new Size(792, 562);
			this.Controls.Add(txtName);
			this.Controls.Add(cboType);
			this.Controls.Add(lblName);
			this.Controls.Add(lblType);
			this.Controls.Add(lblManufacturer);
			this.Controls.Add(cboManufacturer);
			this.Controls.Add(pnlViewer);
			this.Controls.Add(butOK);
			this.Controls.Add(butCancel);
			this.Name          = "FormSearch";
			this.StartPosition = FormStartPosition.CenterParent;
			this.FormClosing  += new FormClosingEventHandler(FormSearch_FormClosing);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
