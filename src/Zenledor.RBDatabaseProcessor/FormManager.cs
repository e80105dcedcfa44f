/*
 * Hosts a database viewer grid inside a panel and drives it from a menu, two drop-down filters and
 * a name text box. Any filter change goes to RefreshData, which builds an SQL condition from the
 * current selections and passes it to the viewer; typing in the name box is delayed through a
 * one-second timer. Menu commands open dialogs, import or export files, or write through the
 * viewer's DbHelper, then refill the combo boxes and refresh the grid. DbHelper's
 * DatabaseVersionChanged flag controls whether Save is enabled and whether closing asks to save.
 * Grid column layout is read from XmlSettings in the constructor and written back when the form
 * closes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Reflection;
using System.Windows.Forms;

namespace Zenledor.RBDatabaseProcessor
{
	/**************************************************************************
	// C_FormManager
	//
	// Manager form
	*/
	internal class FormManager : Form
	{
		/**********************************************************************
		// Integration with external components
		*/			
		public event EventHandler OnSaveData;

		/**********************************************************************
		// Members
		*/
		private RBDatabaseViewer   m_DatabaseViewer;
		/// <summary>
		/// Stays false until the constructor has wired and filled everything; RefreshData returns
		/// at once while it is false, so filter events raised during setup do not query the
		/// database.
		/// </summary>
		private bool               m_EnableRefreshData = false;
		/// <summary>
		/// Set to false when the user ticks the checkbox and confirms with the first button. The
		/// flag lives only in this instance, so the question returns each time a new form is
		/// created.
		/// </summary>
		private bool               m_ShowOnDeleteManufacturerMessage = true;
		/// <summary>
		/// Same rule as the manufacturer flag, but for deleting types.
		/// </summary>
		private bool               m_ShowOnDeleteTypeMessage = true;

		/**********************************************************************
		// Designer members
		*/
		private IContainer                components = null;
		private ToolStripMenuItem         tsmiFile;
		private MenuStrip                 mnuMain;
		private ToolStripSeparator        toolStripSeparator1;
		private ToolStripMenuItem         tsmiExit;
		/// <summary>
		/// Multiselect is set in InitializeComponent, so FileNames can hold several files. The
		/// Filter is rewritten before each import.
		/// </summary>
		private OpenFileDialog            ofdImport;
		private ComboBox                  cboManufacturer;
		private ComboBox                  cboType;
		private Panel                     pnlViewer;
		private Label                     lblManufacturer;
		private Label                     lblType;
		private TextBox                   txtName;
		private Label                     lblName;
		private ToolStripMenuItem         tsmiEdit;
		private ToolStripMenuItem         tsmiView;
		private ToolStripMenuItem         tsmiHelp;
		private ToolStripMenuItem         tsmiAbout;
		/// <summary>
		/// Runs at 1000 ms and is restarted on every keystroke in txtName, so the name filter
		/// applies only after typing pauses.
		/// </summary>
		private Timer                     timerRefresh;
		private ToolStripMenuItem         tsmiImport;
		private ToolStripMenuItem         tsmiImportTypeFAG;
		private ToolStripMenuItem         tsmiExport;
		private ToolStripMenuItem         tsmiImportTypeRussian;
		private ToolStripSeparator        toolStripMenuItem1;
		private ToolStripMenuItem         tsmiManufacturers;
		private ToolStripMenuItem         tsmiTypes;
		private ToolStripSeparator        toolStripMenuItem2;
		private ToolStripMenuItem         tsmiBearings;
		private ToolStripMenuItem         tsmiManufacturerAdd;
		private ToolStripMenuItem         tsmiManufacturerEdit;
		private ToolStripMenuItem         tsmiTypeAdd;
		private ToolStripMenuItem         tsmiTypeEdit;
		private ToolStripMenuItem         tsmiTypeDelete;
		private ToolStripMenuItem         tsmiBearingAdd;
		private ToolStripMenuItem         tsmiBearingEdit;
		private ToolStripMenuItem         tsmiBearingDelete;
		private ToolStripMenuItem         tsmiImportUser;
		private ToolStripSeparator        toolStripMenuItem3;
		private ToolStripMenuItem         tsmiSelectColumns;
		private ToolStripMenuItem         tsmiFileSave;
		private ToolStripMenuItem         tsmiManufacturerDelete;

		/**********************************************************************
		// Constructor
		*/
		public FormManager(RBDatabaseViewer databaseViewer)
		{
			// Must run first: every later line uses controls it creates.
			InitializeComponent();

			// Paints the image margin of the menu drop-downs with a horizontal gradient from white
			// to the system control colour.
			mnuMain.Renderer.RenderImageMargin += delegate(object sender, ToolStripRenderEventArgs e) {
				LinearGradientBrush brush = new LinearGradientBrush(e.AffectedBounds, Color.White, SystemColors.Control, LinearGradientMode.Horizontal);
				e.Graphics.FillRectangle(brush, e.AffectedBounds);
			};

			// The window icon is the one associated with the entry assembly's executable file.
			this.Icon = Icon.ExtractAssociatedIcon(System.Reflection.Assembly.GetEntryAssembly().Location);

			// The viewer is docked to fill pnlViewer. pnlViewer is anchored on all four sides, so
			// the grid resizes with the form.
			m_DatabaseViewer        = databaseViewer;
			m_DatabaseViewer.Owner  = this;
			m_DatabaseViewer.Parent = pnlViewer;
			m_DatabaseViewer.Dock   = DockStyle.Fill;

			// Replaces the placeholder texts set in InitializeComponent with strings from the
			// resource loader.
			this.Text = ResourceLoaderStr.GetString("FormManagerCaption");
			tsmiFile.Text               = ResourceLoaderStr.GetString("MenuItemFile");
			tsmiFileSave.Text           = ResourceLoaderStr.GetString("MenuItemFileSave");
			tsmiExit.Text               = ResourceLoaderStr.GetString("MenuItemExit");
			tsmiEdit.Text               = ResourceLoaderStr.GetString("MenuItemEdit");
			tsmiImport.Text             = ResourceLoaderStr.GetString("MenuItemImport");
			tsmiImportUser.Text         = ResourceLoaderStr.GetString("MenuItemImportUser");
			tsmiImportTypeFAG.Text      = ResourceLoaderStr.GetString("MenuItemImportTypeFAG");
			tsmiImportTypeRussian.Text  = ResourceLoaderStr.GetString("MenuItemImportTypeRussian");
			tsmiExport.Text             = ResourceLoaderStr.GetString("MenuItemExport");
			tsmiManufacturers.Text      = ResourceLoaderStr.GetString("MenuItemManufacturers");
			tsmiManufacturerAdd.Text    = ResourceLoaderStr.GetString("Add");
			tsmiManufacturerEdit.Text   = ResourceLoaderStr.GetString("Edit");
			tsmiManufacturerDelete.Text = ResourceLoaderStr.GetString("Delete");
			tsmiTypes.Text              = ResourceLoaderStr.GetString("MenuItemTypes");
			tsmiTypeAdd.Text            = ResourceLoaderStr.GetString("Add");
			tsmiTypeEdit.Text           = ResourceLoaderStr.GetString("Edit");
			tsmiTypeDelete.Text         = ResourceLoaderStr.GetString("Delete");
			tsmiBearings.Text           = ResourceLoaderStr.GetString("MenuItemBearings");
			tsmiBearingAdd.Text         = ResourceLoaderStr.GetString("Add");
			tsmiBearingEdit.Text        = ResourceLoaderStr.GetString("Edit");
			tsmiBearingDelete.Text      = ResourceLoaderStr.GetString("Delete");
			tsmiView.Text               = ResourceLoaderStr.GetString("MenuItemView");
			tsmiSelectColumns.Text      = ResourceLoaderStr.GetString("MenuItemSelectColumns");
			tsmiHelp.Text               = ResourceLoaderStr.GetString("MenuItemHelp");
			tsmiAbout.Text              = ResourceLoaderStr.GetString("MenuItemAbout");
			lblManufacturer.Text        = ResourceLoaderStr.GetString("SearchOnManufacturer1");
			lblType.Text                = ResourceLoaderStr.GetString("SearchOnType1");
			lblName.Text                = ResourceLoaderStr.GetString("SearchOnName1");

			// The viewer's own add, edit and delete requests go to the same handlers as the
			// Bearings menu items, so both paths behave the same.
			m_DatabaseViewer.SelectedChanged         += new EventHandler(DatabaseViewer_SelectedChanged);
			m_DatabaseViewer.OnRecordAdd             += new EventHandler(tsmiBearingAdd_Click);
			m_DatabaseViewer.OnRecordEdit            += new EventHandler(tsmiBearingEdit_Click);
			m_DatabaseViewer.OnRecordDelete          += new EventHandler(tsmiBearingDelete_Click);
			// Keeps the Save menu item's enabled state in step with the database's changed flag.
			m_DatabaseViewer.DbHelper.DatabaseVersionChangedUpdate += new EventHandler(DbHelper_DatabaseVersionChangedUpdate);

			// Called directly once to set the initial enabled state of Save before any change
			// event arrives.
			DbHelper_DatabaseVersionChangedUpdate(null, null);
			// Fills the manufacturer list with nothing to preselect. This runs while
			// m_EnableRefreshData is still false, so no query is made yet.
			m_DatabaseViewer.FillManufacturers(null, cboManufacturer, null);

			// Refresh is enabled only now. The first RefreshData forces a query with whatever
			// filters the combos hold after filling.
			m_EnableRefreshData = true;
			RefreshData(true);

			// Restores the grid column layout saved by FormManager_FormClosing.
			XmlSettings xmlSettings = new XmlSettings();
			m_DatabaseViewer.SetColumnsData(xmlSettings.GetGridColumns());
		}

		/**********************************************************************
		// Import third part files
		*/
		private void ImportThirdPartyFiles(FileImportThirdParty fileImport)
		{
			// Parses the chosen files with the given importer, writes the collected data through
			// DbImportData, then refills the lists and refreshes the grid. Clicking Cancel in the
			// file dialog does nothing.
			fileImport.SetOwnerForm(this);
			// The mask serves as both the description and the pattern. For example, a mask of
			// "*.txt" gives the filter "*.txt|*.txt".
			ofdImport.Filter = string.Format("{0}|{0}", fileImport.GetFileMask());

			if (ofdImport.ShowDialog(this) == DialogResult.OK) {
				// The using block restores the cursor on every exit path, including the return in
				// the catch.
				using (WaitCursor wc = new WaitCursor(this)) {
					try {
						// The files are parsed first, then written. The lists are refilled
						// afterwards because an import can add manufacturers and types.
						fileImport.ImportFromFiles(ofdImport.FileNames);
						DbImportData importDataWriter = new DbImportData(m_DatabaseViewer.DbHelper);
						importDataWriter.Import(fileImport.GetImportData(), this, true);
						m_DatabaseViewer.FillManufacturers(null, cboManufacturer, cboType);
						RefreshData(true);

						// Inserted and updated counts come from the database writer; the error
						// count comes from the file parser.
						string msg = string.Format(ResourceLoaderStr.GetString("FileImportStatistic"),
													importDataWriter.Statistics.Inserted,
													importDataWriter.Statistics.Updated,
													fileImport.Statistics.Errors);
						MessageBox.Show(this, msg, Text);
					} catch(Exception e1) {
						// Any failure while parsing, writing or refreshing is reported here, and
						// then no statistics message is shown.
						MessageBoxHelper.Show(this, Text, e1, MessageBoxIcon.Exclamation);
						return;
					}
				}
			}
		}

		/**********************************************************************
		// Refresh data
		//
		// Do new query in database and refresh grid
		*/
		private void RefreshData(bool forceUpdate)
		{
			// Don't make it yet (avoid unnecessary processing)
			if (!m_EnableRefreshData)
				return;

			// Stays null if no criterion is set, and the viewer then receives a null filter. Each
			// selected criterion is joined to the others with CombineFilterAnd, so all of them
			// must match.
			string filter = null;

			// Combine filter for manufacturer
			ManufacturerRecordV1 manufacturer = m_DatabaseViewer.GetSelectedManufacturer(cboManufacturer);
			// Only a real manufacturer selection adds a condition; for example, id 5 adds
			// "TROLLING_BEARINGS.MANUFACTURER_ID=5".
			if (manufacturer != null)
				filter = DbHelper.CombineFilterAnd(filter, "TROLLING_BEARINGS.MANUFACTURER_ID=" + manufacturer.MANUFACTURER_ID);

			// Combine filter for type
			TypeRecordV1 type = m_DatabaseViewer.GetSelectedType(cboType);
			// Only a real type selection adds a condition, built on the type id the same way.
			if (type != null)
				filter = DbHelper.CombineFilterAnd(filter, "TROLLING_BEARINGS.ROLLING_BEARING_TYPE_ID=" + type.ROLLING_BEARING_TYPE_ID);

			// Combine filter for name
			if (!string.IsNullOrEmpty(txtName.Text)) {
				// Single quotes are doubled, which is how SQL writes a quote inside a literal, and
				// the text is wrapped in % so it matches anywhere. For example, O'Ring becomes
				// '%O''Ring%'.
				string nameMask = "%" + txtName.Text.Replace("'", "''") + "%";
				// A row matches if either its name or its additional name contains the text.
				string strFilter = "(TROLLING_BEARINGS.NAME LIKE '" + nameMask + "'" + 
								   " OR TROLLING_BEARINGS.ADDITIONAL_NAME LIKE '" + nameMask + "')";

				filter = DbHelper.CombineFilterAnd(filter, strFilter);
			}

			// Query database and refresh grid
			m_DatabaseViewer.RefreshData(forceUpdate, filter);
		}

		/**********************************************************************
		// UpdateMenuItems
		//
		*/
		private void UpdateMenuItems()
		{
			// Manufacturer edit and delete need a selected manufacturer. Type add needs one too,
			// because a new type takes that manufacturer's id. Bearing add is never disabled here.
			tsmiManufacturerEdit.Enabled   = m_DatabaseViewer.GetSelectedManufacturer(cboManufacturer) != null;
			tsmiManufacturerDelete.Enabled = tsmiManufacturerEdit.Enabled;

			tsmiTypeAdd.Enabled = tsmiManufacturerEdit.Enabled;
			// Type edit and delete need a selected type, and bearing edit and delete need a
			// selected grid row.
			tsmiTypeEdit.Enabled  = m_DatabaseViewer.GetSelectedType(cboType) != null;
			tsmiTypeDelete.Enabled = tsmiTypeEdit.Enabled;

			tsmiBearingEdit.Enabled   = m_DatabaseViewer.GetSelected() != null;
			tsmiBearingDelete.Enabled = tsmiBearingEdit.Enabled;
		}

		/**********************************************************************
		// Save database
		*/
		private bool SaveDatabase()
		{
			// Stays true unless closing, saving or reopening throws.
			bool result = true;

			// Close database connections (force save database)
			try {
				// Closes the connection before OnSaveData is raised. The changed flag is cleared
				// only when a handler is attached, so with no subscriber the database still counts
				// as unsaved.
				m_DatabaseViewer.DbHelper.Connection.Close();
				if (OnSaveData != null) {
					OnSaveData(this, new EventArgs());
					m_DatabaseViewer.DbHelper.DatabaseVersionChanged = false;
				}
			} catch(Exception e) {
				result = false;
				MessageBoxHelper.Show(this, Text, e, MessageBoxIcon.Exclamation);
			}

			// Reopen database connections
			try {
				// Reopens even if the save failed, so the form can keep working. Each failing step
				// shows its own message, so the user may see two.
				m_DatabaseViewer.DbHelper.Connection.Open();
			} catch(Exception e) {
				result = false;
				MessageBoxHelper.Show(this, Text, e, MessageBoxIcon.Exclamation);
			}

			return result;
		}

		/**********************************************************************
		// FormManager_FormClosing
		//
		// Check if database need to be updated before closing form
		*/
		private void FormManager_FormClosing(object sender, FormClosingEventArgs e)
		{
			// Asks only when there are unsaved changes. Yes saves, and cancels the close if the
			// save fails; No closes without saving; Cancel keeps the form open.
			if (m_DatabaseViewer.DbHelper.DatabaseVersionChanged) {
				DialogResult res = MessageBox.Show(this, ResourceLoaderStr.GetString("SaveDatabaseChanges"), Text,
													MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
				if      (res == DialogResult.Yes   ) e.Cancel = !SaveDatabase();
				else if (res == DialogResult.Cancel) e.Cancel = true;
			}

			// Write changes in settings file
			if (!e.Cancel) {
				// The column layout is written only when the form really closes.
				XmlSettings xmlSettings = new XmlSettings();

				xmlSettings.SetGridColumns(m_DatabaseViewer.GetColumnsData());
				xmlSettings.SaveFile();
			}
		}

		/**********************************************************************
		// DatabaseViewer_SelectedChanged
		//
		*/
		private void DatabaseViewer_SelectedChanged(object sender, EventArgs e)
		{
			UpdateMenuItems();
		}

		/**********************************************************************
		// DbHelper_DatabaseVersionChangedUpdate
		//
		*/
		private void DbHelper_DatabaseVersionChangedUpdate(object sender, EventArgs e)
		{
			// Save is enabled exactly while the database is marked as changed.
			tsmiFileSave.Enabled = m_DatabaseViewer.DbHelper.DatabaseVersionChanged;
		}

		/**********************************************************************
		// tsmiFileSave_Click
		//
		// File save submenu click
		*/
		private void tsmiFileSave_Click(object sender, EventArgs e)
		{
			SaveDatabase();
		}

		/**********************************************************************
		// tsmiExit_Click
		//
		// Exit submenu click
		*/
		private void tsmiExit_Click(object sender, EventArgs e)
		{
			// Close raises FormClosing, so the save question still applies.
			Close();
		}
		/**********************************************************************
		// tsmiImportUser_Click
		//
		// Import user datas
		*/
		private void tsmiImportUser_Click(object sender, EventArgs e)
		{
			// Lists and grid are reloaded only when FileImport reports success.
			if (m_DatabaseViewer.FileImport()) {
				m_DatabaseViewer.FillManufacturers(null, cboManufacturer, cboType);
				RefreshData(true);
			}
		}

		/**********************************************************************
		// tsmiImportTypeFAG_Click
		//
		// Import third party FAG datas
		*/
		private void tsmiImportTypeFAG_Click(object sender, EventArgs e)
		{
			// Each click uses a new importer, so statistics from a previous import do not carry
			// over.
			ImportThirdPartyFiles(new FileImportFAG());
		}

		/**********************************************************************
		// tsmiImportTypeRussian_Click
		//
		// Import third party Russian datas
		*/
		private void tsmiImportTypeRussian_Click(object sender, EventArgs e)
		{
			ImportThirdPartyFiles(new FileImportRussian());
		}

		/**********************************************************************
		// tsmiExport_Click
		//
		// Export table of rolling bearings in textfile
		*/
		private void tsmiExport_Click(object sender, EventArgs e)
		{
			// The viewer handles the whole export.
			m_DatabaseViewer.FileExport();
		}

		/**********************************************************************
		// tsmiAbout_Click
		//
		// About submenu click
		*/
		private void tsmiAbout_Click(object sender, EventArgs e)
		{
			// Each field is filled only if the entry assembly carries the matching attribute;
			// otherwise it keeps its default.
			AstdTools_AboutDlg.CAboutDlgParam p = new AstdTools_AboutDlg.CAboutDlgParam();

			AssemblyCopyrightAttribute copyrightAttribute = GetAssemblyAttribute(typeof(AssemblyCopyrightAttribute)) as AssemblyCopyrightAttribute;
			if (copyrightAttribute != null)
				p.Copyright = copyrightAttribute.Copyright;

			AssemblyFileVersionAttribute fileVersionAttribute = GetAssemblyAttribute(typeof(AssemblyFileVersionAttribute)) as AssemblyFileVersionAttribute;
			if (fileVersionAttribute != null)
				p.Version = fileVersionAttribute.Version;

			AssemblyProductAttribute productAttribute = GetAssemblyAttribute(typeof(AssemblyProductAttribute)) as AssemblyProductAttribute;
			if (productAttribute != null)
				p.ProgName = productAttribute.Product;

			AstdTools_AboutDlg.ShowAboutDlg(ref p);
		}

		/**********************************************************************
		// GetAssemblyAttribute
		//
		*/
		private object GetAssemblyAttribute(Type type)
		{
			// Inherited attributes are not searched. The first attribute found is returned, or
			// null if there is none.
			object[] attributes = System.Reflection.Assembly.GetEntryAssembly().GetCustomAttributes(type, false);
			if (attributes.Length > 0)
				return attributes[0];
			else
				return null;
		}

		/**********************************************************************
		// cboManufacturer_SelectedIndexChanged
		//
		// Filter on manufacturer
		*/
		private void cboManufacturer_SelectedIndexChanged(object sender, EventArgs e)
		{
			// The type list is rebuilt first, so UpdateMenuItems and RefreshData see the new type
			// selection. Changing the filter does not force a query.
			m_DatabaseViewer.FillTypes(null, cboType, cboManufacturer);
			UpdateMenuItems();
			RefreshData(false);
		}

		/**********************************************************************
		// cboType_SelectedIndexChanged
		//
		// Filter on type
		*/
		private void cboType_SelectedIndexChanged(object sender, EventArgs e)
		{
			// A type change only updates the menu and refreshes the grid without forcing a query.
			UpdateMenuItems();
			RefreshData(false);
		}

		/**********************************************************************
		// txtName_TextChanged
		//
		// Filter on name
		*/
		private void txtName_TextChanged(object sender, EventArgs e)
		{
			// Stop followed by Start restarts the full interval. For example, typing "6204"
			// quickly gives one refresh, one second after the last key.
			timerRefresh.Stop();
			timerRefresh.Start();
		}

		/**********************************************************************
		// timerRefresh_Tick
		//
		*/
		private void timerRefresh_Tick(object sender, EventArgs e)
		{
			// Stopping first makes each pause in typing produce exactly one refresh.
			timerRefresh.Stop();
			RefreshData(false);
		}

		/**********************************************************************
		// tsmiManufacturerAdd_Click
		//
		*/
		private void tsmiManufacturerAdd_Click(object sender, EventArgs e)
		{
			// The dialog fills this record. Any result other than Cancel counts as success, and
			// the record's MANUFACTURER_ID is then used to preselect the new entry.
			ManufacturerRecordV1 record = new ManufacturerRecordV1();
			FormManufacturerParams frm = new FormManufacturerParams(m_DatabaseViewer.DbHelper, FormManufacturerParams.Mode.Add, record);
			if (frm.ShowDialog() != DialogResult.Cancel) {
				m_DatabaseViewer.FillManufacturers(record.MANUFACTURER_ID, cboManufacturer, cboType);
			}
		}

		/**********************************************************************
		// tsmiManufacturerEdit_Click
		//
		*/
		private void tsmiManufacturerEdit_Click(object sender, EventArgs e)
		{
			// Returns silently when nothing is selected; UpdateMenuItems also disables the item in
			// that case.
			ManufacturerRecordV1 record = m_DatabaseViewer.GetSelectedManufacturer(cboManufacturer);
			if (record == null)
				return;

			FormManufacturerParams frm = new FormManufacturerParams(m_DatabaseViewer.DbHelper, FormManufacturerParams.Mode.Edit, record);
			if (frm.ShowDialog() != DialogResult.Cancel) {
				// The edited manufacturer is selected again, and the grid is re-queried with a
				// forced refresh.
				m_DatabaseViewer.FillManufacturers(record.MANUFACTURER_ID, cboManufacturer, cboType);
				RefreshData(true);
			}
		}

		/**********************************************************************
		// tsmiManufacturerDelete_Click
		//
		*/
		private void tsmiManufacturerDelete_Click(object sender, EventArgs e)
		{
			// Nothing happens without a selected manufacturer.
			ManufacturerRecordV1 record = m_DatabaseViewer.GetSelectedManufacturer(cboManufacturer);
			if (record == null)
				return;

			// The question is asked only while the flag is set. Any answer other than index 0
			// cancels the delete.
			if (m_ShowOnDeleteManufacturerMessage) {
				MessageBoxEx.Parameters msgPrm = new MessageBoxEx.Parameters();
				// The caption is taken from whichever form is active at the moment.
				msgPrm.Caption     = Form.ActiveForm.Text;
				msgPrm.Text        = ResourceLoaderStr.GetString("DeleteManufacturer");
				msgPrm.Buttons     = MessageBoxEx.Btns_YesNo;
				msgPrm.ButtonIndex = 0;
				msgPrm.CheckBox    = ResourceLoaderStr.GetString("NotAskAnyMore");
				msgPrm.Icon        = MessageBoxIcon.Question;

				if (MessageBoxEx.Show(this, msgPrm) != 0)
					return;

				m_ShowOnDeleteManufacturerMessage = !msgPrm.CheckBoxChecked;
			}

			// The delete runs in a transaction. If DeleteRBManufacturer returns false, the user is
			// told, and the transaction is still committed. On success the database version is
			// raised, which marks it as changed, and the lists are refilled. Any exception rolls
			// the transaction back.
			try {
				m_DatabaseViewer.DbHelper.BeginTransaction();
				if (!m_DatabaseViewer.DbHelper.DeleteRBManufacturer(record)) {
					MessageBox.Show(this, ResourceLoaderStr.GetString("ImpossibleDeleteManufacturer"), Text,
									MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				} else {
					m_DatabaseViewer.DbHelper.IncDatabaseVersion();
					m_DatabaseViewer.FillManufacturers(null, cboManufacturer, cboType);
				}
				m_DatabaseViewer.DbHelper.TransactionCommit();
			} catch(Exception exc) {
				m_DatabaseViewer.DbHelper.TransactionRollback();
				MessageBoxHelper.Show(this, Text, exc, MessageBoxIcon.Exclamation);
			}
		}

		/**********************************************************************
		// tsmiTypeAdd_Click
		//
		*/
		private void tsmiTypeAdd_Click(object sender, EventArgs e)
		{
			// Throws instead of returning when no manufacturer is selected; UpdateMenuItems keeps
			// this item disabled in that state.
			ManufacturerRecordV1 manufacturer = m_DatabaseViewer.GetSelectedManufacturer(cboManufacturer);
			if (manufacturer == null)
				throw new Exception(ResourceLoaderStr.GetString("NeedSelectManufacturer"));

			TypeRecordV1 record  = new TypeRecordV1();
			// The new type is tied to the selected manufacturer before the dialog opens.
			record.MANUFACTURER_ID = manufacturer.MANUFACTURER_ID;
			FormTypeParams frm = new FormTypeParams(m_DatabaseViewer.DbHelper, FormTypeParams.Mode.Add, record);
			if (frm.ShowDialog() != DialogResult.Cancel) {
				// The new type is selected after the list is refilled.
				m_DatabaseViewer.FillTypes(record.ROLLING_BEARING_TYPE_ID, cboType, cboManufacturer);
			}
		}

		/**********************************************************************
		// tsmiTypeEdit_Click
		//
		*/
		private void tsmiTypeEdit_Click(object sender, EventArgs e)
		{
			// Editing a type needs both a selected manufacturer, which throws if missing, and a
			// selected type, which returns silently if missing.
			ManufacturerRecordV1 manufacturer = m_DatabaseViewer.GetSelectedManufacturer(cboManufacturer);
			if (manufacturer == null)
				throw new Exception(ResourceLoaderStr.GetString("NeedSelectManufacturer"));

			TypeRecordV1 record = m_DatabaseViewer.GetSelectedType(cboType);
			if (record == null)
				return;

			FormTypeParams frm = new FormTypeParams(m_DatabaseViewer.DbHelper, FormTypeParams.Mode.Edit, record);
			if (frm.ShowDialog() != DialogResult.Cancel)  {
				m_DatabaseViewer.FillTypes(record.ROLLING_BEARING_TYPE_ID, cboType, cboManufacturer);
				// A forced refresh re-queries the grid after the edit.
				RefreshData(true);
			}
		}

		/**********************************************************************
		// tsmiTypeDelete_Click
		//
		*/
		private void tsmiTypeDelete_Click(object sender, EventArgs e)
		{
			// Same preconditions as editing a type.
			ManufacturerRecordV1 manufacturer = m_DatabaseViewer.GetSelectedManufacturer(cboManufacturer);
			if (manufacturer == null)
				throw new Exception(ResourceLoaderStr.GetString("NeedSelectManufacturer"));

			TypeRecordV1 type = m_DatabaseViewer.GetSelectedType(cboType);
			if (type == null)
				return;

			// Confirmation works as for manufacturers, using its own "do not ask" flag.
			if (m_ShowOnDeleteTypeMessage) {
				MessageBoxEx.Parameters msgPrm = new MessageBoxEx.Parameters();
				msgPrm.Caption     = Form.ActiveForm.Text;
				msgPrm.Text        = ResourceLoaderStr.GetString("DeleteType");
				msgPrm.Buttons     = MessageBoxEx.Btns_YesNo;
				msgPrm.ButtonIndex = 0;
				msgPrm.CheckBox    = ResourceLoaderStr.GetString("NotAskAnyMore");
				msgPrm.Icon        = MessageBoxIcon.Question;

				if (MessageBoxEx.Show(this, msgPrm) != 0)
					return;

				m_ShowOnDeleteTypeMessage = !msgPrm.CheckBoxChecked;
			}

			// Same transaction pattern as deleting a manufacturer: a refused delete is still
			// committed, and a successful one raises the version and refills the type list.
			try {
				m_DatabaseViewer.DbHelper.BeginTransaction();
				if (!m_DatabaseViewer.DbHelper.DeleteRBType(type)) {
					MessageBox.Show(this, ResourceLoaderStr.GetString("ImpossibleDeleteType"), Text,
									MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				} else {
					m_DatabaseViewer.DbHelper.IncDatabaseVersion();
					m_DatabaseViewer.FillTypes(null, cboType, cboManufacturer);
				}
				m_DatabaseViewer.DbHelper.TransactionCommit();
			} catch(Exception exc) {
				m_DatabaseViewer.DbHelper.TransactionRollback();
				MessageBoxHelper.Show(this, Text, exc, MessageBoxIcon.Exclamation);
			}
		}

		/**********************************************************************
		// tsmiBearingAdd_Click
		//
		*/
		private void tsmiBearingAdd_Click(object sender, EventArgs e)
		{
			// 0 is passed to RecordAdd for a manufacturer or type that is not selected.
			int manufacturerId = 0;
			ManufacturerRecordV1 manufacturer = m_DatabaseViewer.GetSelectedManufacturer(cboManufacturer);
			if (manufacturer != null)
				manufacturerId = manufacturer.MANUFACTURER_ID;

			int typeId = 0;
			TypeRecordV1 type = m_DatabaseViewer.GetSelectedType(cboType);
			if (type != null)
				typeId = type.ROLLING_BEARING_TYPE_ID;

			// The lists are refilled only when RecordAdd reports success, with no id to preselect.
			if (m_DatabaseViewer.RecordAdd(manufacturerId, typeId))
				m_DatabaseViewer.FillManufacturers(null, cboManufacturer, cboType);
		}

		/**********************************************************************
		// tsmiBearingEdit_Click
		//
		*/
		private void tsmiBearingEdit_Click(object sender, EventArgs e)
		{
			// The lists are refilled only when RecordEdit reports success.
			if (m_DatabaseViewer.RecordEdit())
				m_DatabaseViewer.FillManufacturers(null, cboManufacturer, cboType);
		}

		/**********************************************************************
		// tsmiBearingDelete_Click
		//
		*/
		private void tsmiBearingDelete_Click(object sender, EventArgs e)
		{
			// The viewer does the delete and its confirmation. The combo lists are not refilled
			// afterwards.
			m_DatabaseViewer.RecordDelete();
		}

		/**********************************************************************
		// tsmiSelectColumns_Click
		//
		*/
		private void tsmiSelectColumns_Click(object sender, EventArgs e)
		{
			// The same array is given to the dialog and then back to the viewer, so any change has
			// to be made in that array's elements.
			GridColumnData[] data = m_DatabaseViewer.GetColumnsData();
			FormColumnsEdit frm = new FormColumnsEdit(data);
			if (frm.ShowDialog() != DialogResult.Cancel) 
				m_DatabaseViewer.SetColumnsData(data);
		}

		/**********************************************************************
		// Dispose
		//
		*/
		protected override void Dispose(bool disposing)
		{
			// components owns timerRefresh, which was created with it, so the timer is disposed
			// here.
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
			components             = new Container();
			tsmiFile               = new ToolStripMenuItem();
			tsmiFileSave           = new ToolStripMenuItem();
			toolStripSeparator1    = new ToolStripSeparator();
			tsmiExit               = new ToolStripMenuItem();
			mnuMain                = new MenuStrip();
			tsmiEdit               = new ToolStripMenuItem();
			tsmiImport             = new ToolStripMenuItem();
			tsmiImportUser         = new ToolStripMenuItem();
			toolStripMenuItem3     = new ToolStripSeparator();
			tsmiImportTypeFAG      = new ToolStripMenuItem();
			tsmiImportTypeRussian  = new ToolStripMenuItem();
			tsmiExport             = new ToolStripMenuItem();
			toolStripMenuItem1     = new ToolStripSeparator();
			tsmiManufacturers      = new ToolStripMenuItem();
			tsmiManufacturerAdd    = new ToolStripMenuItem();
			tsmiManufacturerEdit   = new ToolStripMenuItem();
			tsmiManufacturerDelete = new ToolStripMenuItem();
			tsmiTypes              = new ToolStripMenuItem();
			tsmiTypeAdd            = new ToolStripMenuItem();
			tsmiTypeEdit           = new ToolStripMenuItem();
			tsmiTypeDelete         = new ToolStripMenuItem();
			toolStripMenuItem2     = new ToolStripSeparator();
			tsmiBearings           = new ToolStripMenuItem();
			tsmiBearingAdd         = new ToolStripMenuItem();
			tsmiBearingEdit        = new ToolStripMenuItem();
			tsmiBearingDelete      = new ToolStripMenuItem();
			tsmiView               = new ToolStripMenuItem();
			tsmiSelectColumns      = new ToolStripMenuItem();
			tsmiHelp               = new ToolStripMenuItem();
			tsmiAbout              = new ToolStripMenuItem();
			ofdImport              = new OpenFileDialog();
			cboManufacturer        = new ComboBox();
			cboType                = new ComboBox();
			pnlViewer              = new Panel();
			lblManufacturer        = new Label();
			lblType                = new Label();
			txtName                = new TextBox();
			lblName                = new Label();
			timerRefresh           = new Timer(components);
			mnuMain.SuspendLayout();
			this.SuspendLayout();

			// tsmiFile
			tsmiFile.DropDownItems.AddRange(new ToolStripItem[] { tsmiFileSave, toolStripSeparator1, tsmiExit });
			tsmiFile.Name = "tsmiFile";
			tsmiFile.Size = new Size(64, 20);
			tsmiFile.Text = "tsmiFile";

			// tsmiFileSave
			tsmiFileSave.Name   = "tsmiFileSave";
			tsmiFileSave.Size   = new Size(161, 22);
			tsmiFileSave.Text   = "tsmiFileSave";
			tsmiFileSave.Click += new EventHandler(tsmiFileSave_Click);

			// toolStripSeparator1
			toolStripSeparator1.Name = "toolStripSeparator1";
			toolStripSeparator1.Size = new Size(158, 6);

			// tsmiExit
			tsmiExit.Name   = "tsmiExit";
			tsmiExit.Size   = new Size(161, 22);
			tsmiExit.Text   = "tsmiExit";
			tsmiExit.Click += new EventHandler(tsmiExit_Click);

			// mnuMain
			mnuMain.Items.AddRange(new ToolStripItem[] { tsmiFile, tsmiEdit, tsmiView, tsmiHelp });
			mnuMain.Location   = new Point(0, 0);
			mnuMain.Name       = "mnuMain";
			mnuMain.RenderMode = ToolStripRenderMode.System;
			mnuMain.Size       = new Size(792, 24);
			mnuMain.TabIndex   = 14;

			// tsmiEdit
			tsmiEdit.DropDownItems.AddRange(new ToolStripItem[] { tsmiImport, tsmiExport, toolStripMenuItem1, tsmiManufacturers, tsmiTypes, toolStripMenuItem2, tsmiBearings });
			tsmiEdit.Name = "tsmiEdit";
			tsmiEdit.Size = new Size(65, 20);
			tsmiEdit.Text = "tsmiEdit";

			// tsmiImport
			tsmiImport.DropDownItems.AddRange(new ToolStripItem[] { tsmiImportUser, toolStripMenuItem3, tsmiImportTypeFAG, tsmiImportTypeRussian });
			tsmiImport.Name = "tsmiImport";
			tsmiImport.Size = new Size(195, 22);
			tsmiImport.Text = "tsmiImport";

			// tsmiImportUser
			tsmiImportUser.Name   = "tsmiImportUser";
			tsmiImportUser.Size   = new Size(223, 22);
			tsmiImportUser.Text   = "tsmiImportUser";
			tsmiImportUser.Click += new EventHandler(tsmiImportUser_Click);

			// toolStripMenuItem3
			toolStripMenuItem3.Name = "toolStripMenuItem3";
			toolStripMenuItem3.Size = new Size(220, 6);

			// tsmiImportTypeFAG
			tsmiImportTypeFAG.Name   = "tsmiImportTypeFAG";
			tsmiImportTypeFAG.Size   = new Size(223, 22);
			tsmiImportTypeFAG.Text   = "tsmiImportTypeFAG";
			tsmiImportTypeFAG.Click += new EventHandler(tsmiImportTypeFAG_Click);

			// tsmiImportTypeRussian
			tsmiImportTypeRussian.Name   = "tsmiImportTypeRussian";
			tsmiImportTypeRussian.Size   = new Size(223, 22);
			tsmiImportTypeRussian.Text   = "tsmiImportTypeRussian";
			tsmiImportTypeRussian.Click += new EventHandler(tsmiImportTypeRussian_Click);

			// tsmiExport
			tsmiExport.Name   = "tsmiExport";
			tsmiExport.Size   = new Size(195, 22);
			tsmiExport.Text   = "tsmiExport";
			tsmiExport.Click += new EventHandler(tsmiExport_Click);

			// toolStripMenuItem1
			toolStripMenuItem1.Name = "toolStripMenuItem1";
			toolStripMenuItem1.Size = new Size(192, 6);

			// tsmiManufacturers
			tsmiManufacturers.DropDownItems.AddRange(new ToolStripItem[] { tsmiManufacturerAdd, tsmiManufacturerEdit, tsmiManufacturerDelete });
			tsmiManufacturers.Name = "tsmiManufacturers";
			tsmiManufacturers.Size = new Size(195, 22);
			tsmiManufacturers.Text = "tsmiManufacturers";

			// tsmiManufacturerAdd
			tsmiManufacturerAdd.Name   = "tsmiManufacturerAdd";
			tsmiManufacturerAdd.Size   = new Size(225, 22);
			tsmiManufacturerAdd.Text   = "tsmiManufacturerAdd";
			tsmiManufacturerAdd.Click += new EventHandler(tsmiManufacturerAdd_Click);

			// tsmiManufacturerEdit
			tsmiManufacturerEdit.Name   = "tsmiManufacturerEdit";
			tsmiManufacturerEdit.Size   = new Size(225, 22);
			tsmiManufacturerEdit.Text   = "tsmiManufacturerEdit";
			tsmiManufacturerEdit.Click += new EventHandler(tsmiManufacturerEdit_Click);

			// tsmiManufacturerDelete
			tsmiManufacturerDelete.Name   = "tsmiManufacturerDelete";
			tsmiManufacturerDelete.Size   = new Size(225, 22);
			tsmiManufacturerDelete.Text   = "tsmiManufacturerDelete";
			tsmiManufacturerDelete.Click += new EventHandler(tsmiManufacturerDelete_Click);

			// tsmiTypes
			tsmiTypes.DropDownItems.AddRange(new ToolStripItem[] { tsmiTypeAdd, tsmiTypeEdit, tsmiTypeDelete });
			tsmiTypes.Name = "tsmiTypes";
			tsmiTypes.Size = new Size(195, 22);
			tsmiTypes.Text = "tsmiTypes";

			// tsmiTypeAdd
			tsmiTypeAdd.Name   = "tsmiTypeAdd";
			tsmiTypeAdd.Size   = new Size(177, 22);
			tsmiTypeAdd.Text   = "tsmiTypeAdd";
			tsmiTypeAdd.Click += new EventHandler(tsmiTypeAdd_Click);

			// tsmiTypeEdit
			tsmiTypeEdit.Name   = "tsmiTypeEdit";
			tsmiTypeEdit.Size   = new Size(177, 22);
			tsmiTypeEdit.Text   = "tsmiTypeEdit";
			tsmiTypeEdit.Click += new EventHandler(tsmiTypeEdit_Click);

			// tsmiTypeDelete
			tsmiTypeDelete.Name   = "tsmiTypeDelete";
			tsmiTypeDelete.Size   = new Size(177, 22);
			tsmiTypeDelete.Text   = "tsmiTypeDelete";
			tsmiTypeDelete.Click += new EventHandler(tsmiTypeDelete_Click);

			// toolStripMenuItem2
			toolStripMenuItem2.Name = "toolStripMenuItem2";
			toolStripMenuItem2.Size = new Size(192, 6);

			// tsmiBearings
			tsmiBearings.DropDownItems.AddRange(new ToolStripItem[] { tsmiBearingAdd, tsmiBearingEdit, tsmiBearingDelete });
			tsmiBearings.Name = "tsmiBearings";
			tsmiBearings.Size = new Size(195, 22);
			tsmiBearings.Text = "tsmiBearings";

			// tsmiBearingAdd
			tsmiBearingAdd.Name   = "tsmiBearingAdd";
			tsmiBearingAdd.Size   = new Size(192, 22);
			tsmiBearingAdd.Text   = "tsmiBearingAdd";
			tsmiBearingAdd.Click += new EventHandler(tsmiBearingAdd_Click);

			// tsmiBearingEdit
			tsmiBearingEdit.Name   = "tsmiBearingEdit";
			tsmiBearingEdit.Size   = new Size(192, 22);
			tsmiBearingEdit.Text   = "tsmiBearingEdit";
			tsmiBearingEdit.Click += new EventHandler(tsmiBearingEdit_Click);

			// tsmiBearingDelete
			tsmiBearingDelete.Name   = "tsmiBearingDelete";
			tsmiBearingDelete.Size   = new Size(192, 22);
			tsmiBearingDelete.Text   = "tsmiBearingDelete";
			tsmiBearingDelete.Click += new EventHandler(tsmiBearingDelete_Click);

			// tsmiView
			tsmiView.DropDownItems.AddRange(new ToolStripItem[] { tsmiSelectColumns });
			tsmiView.Name = "tsmiView";
			tsmiView.Size = new Size(72, 20);
			tsmiView.Text = "tsmiView";

			// tsmiSelectColumns
			tsmiSelectColumns.Name   = "tsmiSelectColumns";
			tsmiSelectColumns.Size   = new Size(197, 22);
			tsmiSelectColumns.Text   = "tsmiSelectColumns";
			tsmiSelectColumns.Click += new EventHandler(tsmiSelectColumns_Click);

			// tsmiHelp
			tsmiHelp.DropDownItems.AddRange(new ToolStripItem[] { tsmiAbout });
			tsmiHelp.Name = "tsmiHelp";
			tsmiHelp.Size = new Size(69, 20);
			tsmiHelp.Text = "tsmiHelp";

			// tsmiAbout
			tsmiAbout.Name   = "tsmiAbout";
			tsmiAbout.Size   = new Size(146, 22);
			tsmiAbout.Text   = "tsmiAbout";
			tsmiAbout.Click += new EventHandler(tsmiAbout_Click);

			// ofdImport
			ofdImport.Multiselect     = true;
			ofdImport.ReadOnlyChecked = true;

			// cboManufacturer
			cboManufacturer.Anchor            = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			cboManufacturer.DropDownStyle     = ComboBoxStyle.DropDownList;
			cboManufacturer.FormattingEnabled = true;
			cboManufacturer.Location          = new Point(214, 34);
			cboManufacturer.Margin            = new Padding(6, 3, 6, 3);
			cboManufacturer.Name              = "cboManufacturer";
			cboManufacturer.Size              = new Size(569, 21);
			cboManufacturer.TabIndex          = 0;
			cboManufacturer.SelectedIndexChanged += new EventHandler(cboManufacturer_SelectedIndexChanged);

			// cboType
			cboType.Anchor            = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			cboType.DropDownStyle     = ComboBoxStyle.DropDownList;
			cboType.FormattingEnabled = true;
			cboType.Location          = new Point(214, 61);
			cboType.Margin            = new Padding(6, 3, 6, 3);
			cboType.Name              = "cboType";
			cboType.Size              = new Size(569, 21);
			cboType.TabIndex          = 1;
			cboType.SelectedIndexChanged += new EventHandler(cboType_SelectedIndexChanged);

			// pnlViewer
			pnlViewer.Anchor   = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			pnlViewer.Location = new Point(8, 121);
			pnlViewer.Margin   = new Padding(0);
			pnlViewer.Name     = "pnlViewer";
			pnlViewer.Size     = new Size(775, 432);
			pnlViewer.TabIndex = 3;

			// lblManufacturer
			lblManufacturer.Location = new Point(8, 37);
			lblManufacturer.Name     = "lblManufacturer";
			lblManufacturer.Size     = new Size(197, 13);
			lblManufacturer.TabIndex = 0;
			lblManufacturer.Text     = "lblManufacturer";

			// lblType
			lblType.Location = new Point(8, 64);
			lblType.Name     = "lblType";
			lblType.Size     = new Size(197, 13);
			lblType.TabIndex = 0;
			lblType.Text     = "lblType";

			// txtName
			txtName.Anchor   = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			txtName.Location = new Point(214, 88);
			txtName.Margin   = new Padding(6, 3, 6, 3);
			txtName.Name     = "txtName";
			txtName.Size     = new Size(569, 20);
			txtName.TabIndex = 2;
			txtName.TextChanged += new EventHandler(txtName_TextChanged);

			// lblName
			lblName.Location = new Point(8, 91);
			lblName.Name     = "lblName";
			lblName.Size     = new Size(197, 13);
			lblName.TabIndex = 0;
			lblName.Text     = "lblName";

			// timerRefresh
			timerRefresh.Interval = 1000;
			timerRefresh.Tick    += new EventHandler(timerRefresh_Tick);

			// FormManager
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
			this.Controls.Add(mnuMain);
			this.Name          = "FormManager";
			this.StartPosition = FormStartPosition.CenterScreen;
			this.FormClosing  += new FormClosingEventHandler(FormManager_FormClosing);
			mnuMain.ResumeLayout(false);
			mnuMain.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
