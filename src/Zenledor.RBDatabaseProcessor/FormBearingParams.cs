/*
 * Shows a dialog that adds or edits one rolling-bearing row held in a DataRow. The constructor
 * localizes the labels, fills the manufacturer list, which in turn fills the type list, and then
 * copies the row's columns into the inputs. Editing a geometry field re-runs the calculator to
 * enable or disable the calculate button. The calculate button writes the computed frequencies
 * into the text boxes. OK checks the choices, and in Add mode looks for a duplicate, before
 * writing every field back into the same DataRow for the caller to use.
 */
using System;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

using System.Data;
using System.Data.Common;

namespace Zenledor.RBDatabaseProcessor
{
	internal partial class FormBearingParams : Form
	{
		/// <summary>
		/// Database access, shared with the child add-manufacturer and add-type dialogs and used
		/// for the list queries and the duplicate check.
		/// </summary>
		private DbHelper			m_DbHelper;
		/// <summary>
		/// Add changes the title and turns on the duplicate-name check in butOK_Click; Edit does
		/// neither.
		/// </summary>
		private Mode				m_Mode;
		/// <summary>
		/// Row owned by the caller. It supplies the starting values and receives the edited values
		/// on OK, so its column names must match those read and written here.
		/// </summary>
		private DataRow				m_Record;

		public FormBearingParams(DbHelper dbHelper, Mode mode, DataRow record)
		{
			this.InitializeComponent();

			m_DbHelper = dbHelper;
			m_Mode = mode;
			m_Record = record;

			switch (m_Mode)
			{
				case Mode.Add:	this.Text = ResourceLoaderStr.GetString("FormBearingAdd");		break;
				case Mode.Edit:	this.Text = ResourceLoaderStr.GetString("FormBearingEdit");		break;
			}

			lblManufacturer.Text = ResourceLoaderStr.GetString("EditManufacturer");
			lblType.Text = ResourceLoaderStr.GetString("EditBearingType");
			lblName.Text = ResourceLoaderStr.GetString("EditBearingName");
			lblNameAdd.Text = ResourceLoaderStr.GetString("EditBearingNameAdd");
			lblComment.Text = ResourceLoaderStr.GetString("EditComment");

			butAddManufacturer.Text = ResourceLoaderStr.GetString("Add");
			butAddType.Text = ResourceLoaderStr.GetString("Add");

			grpGeomerty.Text = ResourceLoaderStr.GetString("Geomerty");
			lblInnerD.Text = ResourceLoaderStr.GetString("InnerRingDiameter");
			lblOuterD.Text = ResourceLoaderStr.GetString("OuterRingDiameter");
			lblElementsNum.Text = ResourceLoaderStr.GetString("RollingElementsNumber");
			lblElementsD.Text = ResourceLoaderStr.GetString("RollingElementsDiameter");
			lblContactAngle.Text = ResourceLoaderStr.GetString("ContactAngle");

			grpTypicalFrequencies.Text = ResourceLoaderStr.GetString("TypicalFrequencies");
			lblBPFI.Text = ResourceLoaderStr.GetString("BPFI");
			lblBPFO.Text = ResourceLoaderStr.GetString("BPFO");
			lblBSF.Text = ResourceLoaderStr.GetString("BSF");
			lblFTF.Text = ResourceLoaderStr.GetString("FTF");
			butCalc.Text = ResourceLoaderStr.GetString("CalcTypicalFrequencies");

			butOK.Text = ResourceLoaderStr.GetString("OK");
			butCancel.Text = ResourceLoaderStr.GetString("Cancel");

			toolTip.SetToolTip(lblManufacturer, ResourceLoaderStr.GetString("FieldManufacturerName_Hint"));
			toolTip.SetToolTip(cboManufacturer, ResourceLoaderStr.GetString("FieldManufacturerName_Hint"));
			toolTip.SetToolTip(lblType, ResourceLoaderStr.GetString("FieldTypeName_Hint"));
			toolTip.SetToolTip(cboType, ResourceLoaderStr.GetString("FieldTypeName_Hint"));
			toolTip.SetToolTip(lblName, ResourceLoaderStr.GetString("FieldBearingName_Hint"));
			toolTip.SetToolTip(txtName, ResourceLoaderStr.GetString("FieldBearingName_Hint"));
			toolTip.SetToolTip(lblNameAdd, ResourceLoaderStr.GetString("FieldBearingNameAdd_Hint"));
			toolTip.SetToolTip(txtNameAdd, ResourceLoaderStr.GetString("FieldBearingNameAdd_Hint"));
			toolTip.SetToolTip(lblComment, ResourceLoaderStr.GetString("FieldTypeComment_Hint"));
			toolTip.SetToolTip(txtComment, ResourceLoaderStr.GetString("FieldTypeComment_Hint"));

			toolTip.SetToolTip(lblInnerD, ResourceLoaderStr.GetString("FieldTypeInnerRingDiameter_Hint"));
			toolTip.SetToolTip(txtInnerD, ResourceLoaderStr.GetString("FieldTypeInnerRingDiameter_Hint"));
			toolTip.SetToolTip(lblOuterD, ResourceLoaderStr.GetString("FieldTypeOuterRingDiameter_Hint"));
			toolTip.SetToolTip(txtOuterD, ResourceLoaderStr.GetString("FieldTypeOuterRingDiameter_Hint"));
			toolTip.SetToolTip(lblElementsNum, ResourceLoaderStr.GetString("FieldTypeRollingElementsNumber_Hint"));
			toolTip.SetToolTip(nudElementsNum, ResourceLoaderStr.GetString("FieldTypeRollingElementsNumber_Hint"));
			toolTip.SetToolTip(lblElementsD, ResourceLoaderStr.GetString("FieldTypeRollingElementsDiameter_Hint"));
			toolTip.SetToolTip(txtElementsD, ResourceLoaderStr.GetString("FieldTypeRollingElementsDiameter_Hint"));
			toolTip.SetToolTip(lblContactAngle, ResourceLoaderStr.GetString("FieldTypeContactAngle_Hint"));
			toolTip.SetToolTip(txtContactAngle, ResourceLoaderStr.GetString("FieldTypeContactAngle_Hint"));

			toolTip.SetToolTip(lblBPFI, ResourceLoaderStr.GetString("FieldTypeBPFI_Hint"));
			toolTip.SetToolTip(txtBPFI, ResourceLoaderStr.GetString("FieldTypeBPFI_Hint"));
			toolTip.SetToolTip(lblBPFO, ResourceLoaderStr.GetString("FieldTypeBPFO_Hint"));
			toolTip.SetToolTip(txtBPFO, ResourceLoaderStr.GetString("FieldTypeBPFO_Hint"));
			toolTip.SetToolTip(lblBSF, ResourceLoaderStr.GetString("FieldTypeBSF_Hint"));
			toolTip.SetToolTip(txtBSF, ResourceLoaderStr.GetString("FieldTypeBSF_Hint"));
			toolTip.SetToolTip(lblFTF, ResourceLoaderStr.GetString("FieldTypeFTF_Hint"));
			toolTip.SetToolTip(txtFTF, ResourceLoaderStr.GetString("FieldTypeFTF_Hint"));

			// Must run before the text fields are loaded. Selecting a manufacturer raises
			// SelectedIndexChanged, which refills the type list, and FillManufacturers then calls
			// FillTypes once more.
			FillManufacturers(null);

			txtName.MaxLength = DbHelper.StrNameMaxLength;
			// Assigning the geometry text boxes below raises TextChanged and so value_Changed;
			// half-filled inputs make the calculation throw, which value_Changed catches.
			txtName.Text = DbDataConverter.ToString(m_Record["NAME"]);
			txtNameAdd.MaxLength = DbHelper.StrNameMaxLength;
			txtNameAdd.Text = DbDataConverter.ToString(m_Record["ADDITIONAL_NAME"]);
			txtComment.MaxLength = DbHelper.StrCommentMaxLength;
			txtComment.Text = DbDataConverter.ToString(m_Record["COMMENT"]);

			txtBPFI.Text = DbDataConverter.ToString(m_Record["BPFI"]);
			txtBPFO.Text = DbDataConverter.ToString(m_Record["BPFO"]);
			txtBSF.Text = DbDataConverter.ToString(m_Record["BSF"]);
			txtFTF.Text = DbDataConverter.ToString(m_Record["FTF"]);

			txtInnerD.Text = DbDataConverter.ToString(m_Record["INNER_RING_DIAMETER"]);
			txtOuterD.Text = DbDataConverter.ToString(m_Record["OUTER_RING_DIAMETER"]);
			txtContactAngle.Text = DbDataConverter.ToString(m_Record["CONTACT_ANGLE"]);
			txtElementsD.Text = DbDataConverter.ToString(m_Record["ROLLING_ELEMENTS_DIAMETER"]);

			Object nudValue = m_Record["ROLLING_ELEMENTS_NUMBER"];
			// A DBNull count leaves the designer default of 1 in the up-down control.
			if (nudValue != DBNull.Value)
				nudElementsNum.Value = Convert.ToInt32(nudValue);

			// Sets the starting enabled state and tooltip of butCalc even if no TextChanged event
			// fired, for example when every loaded text is empty.
			this.value_Changed(null, null);

			// These handlers show the butCalc tooltip by hand. Mouse moves over the button reach
			// the group box, for instance while the button is disabled, so the hint explaining why
			// it is disabled can still appear.
			grpTypicalFrequencies.MouseMove += new MouseEventHandler(grpTypicalFrequencies_MouseMove);
			grpTypicalFrequencies.MouseLeave += new EventHandler(grpTypicalFrequencies_MouseLeave);
		}

		private void UpdateControls()
		{
			// A type can only be added under a selected manufacturer, so butAddType_Click does not
			// normally reach its own guard.
			butAddType.Enabled = (cboManufacturer.SelectedItem != null);
		}

		private Boolean ManufacturerIsSelected(out ManufacturerRecordV1 record)
		{
			if (cboManufacturer.SelectedItem != null)
			{
				// Compares the exact runtime type, so an item of a derived type counts as not
				// selected.
				if (cboManufacturer.SelectedItem.GetType() == typeof(ManufacturerRecordV1))
				{
					record = (ManufacturerRecordV1)cboManufacturer.SelectedItem;
					return true;
				}
			}
			// Assigns a default record only to satisfy the out parameter; callers must check the
			// return value before using it.
			record = new ManufacturerRecordV1();
			return false;
		}

		private Boolean TypeIsSelected(out TypeRecordV1 record)
		{
			if (cboType.SelectedItem != null)
			{
				if (cboType.SelectedItem.GetType() == typeof(TypeRecordV1))
				{
					record = (TypeRecordV1)cboType.SelectedItem;
					return true;
				}
			}
			record = new TypeRecordV1();
			return false;
		}

		/// <summary>
		/// A null id means the id is taken from the row's MANUFACTURER_ID. If that is DBNull, the
		/// first manufacturer in the list is used. With an empty list and a DBNull id nothing is
		/// selected, and FillTypes leaves the type list empty.
		/// </summary>
		private void FillManufacturers(Object manufacturerId)
		{
			cboManufacturer.Items.Clear();

			ManufacturerRecordV1[] manufacturer = m_DbHelper.GetRBManufacturers();
			for (Int32 i = 0; i < manufacturer.Length; i++)
				cboManufacturer.Items.Add(manufacturer[i]);

			if (manufacturerId == null)
				manufacturerId = m_Record["MANUFACTURER_ID"];

			if (manufacturerId == DBNull.Value)
			{
				if (manufacturer.Length > 0)
					manufacturerId = manufacturer[0].MANUFACTURER_ID;
			}

			if (manufacturerId != DBNull.Value)
				this.SelectManufcturer(Convert.ToInt32(manufacturerId));

			FillTypes(null);
		}

		/// <summary>
		/// Selects the item whose id matches. If none matches, it falls back to the first item, so
		/// an id missing from the database still leaves a manufacturer selected when any exist.
		/// </summary>
		private void SelectManufcturer(Int32 manufacturerId)
		{
			for (Int32 i = 0; i < cboManufacturer.Items.Count; i++)
			{
				ManufacturerRecordV1 record = (ManufacturerRecordV1)cboManufacturer.Items[i];
				if (record.MANUFACTURER_ID == manufacturerId)
				{
					cboManufacturer.SelectedIndex = i;
					return;
				}
			}
			if (cboManufacturer.Items.Count > 0)
				cboManufacturer.SelectedIndex = 0;
		}

		/// <summary>
		/// The same null-then-row-then-first-item rule as FillManufacturers, applied to
		/// ROLLING_BEARING_TYPE_ID. Types are loaded only while a manufacturer is selected. After
		/// switching manufacturers, the row's old type id usually does not match, and SelectType
		/// falls back to the first type of the new manufacturer.
		/// </summary>
		private void FillTypes(Object typeId)
		{
			cboType.Items.Clear();

			ManufacturerRecordV1 manufacturer;
			if (this.ManufacturerIsSelected(out manufacturer))
			{
				TypeRecordV1[] type = m_DbHelper.GetRBTypes(manufacturer.MANUFACTURER_ID);
				for (Int32 i = 0; i < type.Length; i++)
					cboType.Items.Add(type[i]);

				if (typeId == null)
					typeId = m_Record["ROLLING_BEARING_TYPE_ID"];

				if (typeId == DBNull.Value)
				{
					if (type.Length > 0)
						typeId = type[0].ROLLING_BEARING_TYPE_ID;
				}

				if (typeId != DBNull.Value)
					this.SelectType(Convert.ToInt32(typeId));
			}
			UpdateControls();
		}

		private void SelectType(Int32 typeId)
		{
			for (Int32 i = 0; i < cboType.Items.Count; i++)
			{
				TypeRecordV1 record = (TypeRecordV1)cboType.Items[i];
				if (record.ROLLING_BEARING_TYPE_ID == typeId)
				{
					cboType.SelectedIndex = i;
					return;
				}
			}
			if (cboType.Items.Count > 0)
				cboType.SelectedIndex = 0;
		}

		private void grpTypicalFrequencies_MouseMove(Object sender, MouseEventArgs e)
		{
			Control child = grpTypicalFrequencies.GetChildAtPoint(e.Location);
			if (child == butCalc)
			{
				// Tag acts as a shown flag so that each mouse move does not call Show again; any
				// non-null value means the tooltip is currently visible.
				if (butCalc.Tag == null)
				{
					String toolTipStr = toolTip.GetToolTip(butCalc);
					Point pos = butCalc.PointToClient(Cursor.Position);
					// Places the tip at the pointer's position inside butCalc, half a cursor
					// height lower so that it is not drawn under the cursor.
					toolTip.Show(toolTipStr, butCalc, pos.X, pos.Y + this.Cursor.Size.Height / 2);
					butCalc.Tag = toolTip;
				}
			}
			else
			{
				if (butCalc.Tag != null)
				{
					toolTip.Hide(butCalc);
					butCalc.Tag = null;
				}
			}
		}

		/// <summary>
		/// Hides a tip shown by MouseMove when the pointer leaves the group without first passing
		/// over another child.
		/// </summary>
		private void grpTypicalFrequencies_MouseLeave(Object sender, EventArgs e)
		{
			if (butCalc.Tag != null)
			{
				toolTip.Hide(butCalc);
				butCalc.Tag = null;
			}
		}

		private void cboManufacturer_SelectedIndexChanged(Object sender, EventArgs e)
		{
			// Clears the type selection before the list is rebuilt for the new manufacturer.
			cboType.SelectedIndex = -1;
			this.FillTypes(null);
		}

		/// <summary>
		/// Parses the four geometry text boxes with the current culture and the up-down count, then
		/// lets Calculator fill the frequency fields of the record. An empty or non-numeric box
		/// makes Convert.ToSingle throw FormatException, and the exception passes to the caller.
		/// </summary>
		private BearingRecordV1 CalculateParams()
		{
			BearingRecordV1 paramsRecord = new BearingRecordV1();

			paramsRecord.INNER_RING_DIAMETER = Convert.ToSingle(txtInnerD.Text);
			paramsRecord.OUTER_RING_DIAMETER = Convert.ToSingle(txtOuterD.Text);
			paramsRecord.CONTACT_ANGLE = Convert.ToSingle(txtContactAngle.Text);
			paramsRecord.ROLLING_ELEMENTS_DIAMETER = Convert.ToSingle(txtElementsD.Text);
			paramsRecord.ROLLING_ELEMENTS_NUMBER = Convert.ToInt32(nudElementsNum.Value);

			Calculator.CalculateParams(paramsRecord);

			return paramsRecord;
		}

		/// <summary>
		/// Shared handler for every geometry input. For example, with txtInnerD empty the parse
		/// throws, enable stays false, and butCalc is disabled with the disabled-state hint.
		/// </summary>
		private void value_Changed(Object sender, EventArgs e)
		{
			Boolean enable = false;
			try
			{
				BearingRecordV1 paramsRecord = this.CalculateParams();
				enable = Calculator.ParamsIsCalculated(paramsRecord);
			}
			catch (Exception) { }

			butCalc.Enabled = enable;
			toolTip.SetToolTip(butCalc, ResourceLoaderStr.GetString(
				butCalc.Enabled ? "CalcBearingParamsEnableHint" : "CalcBearingParamsDisableHint"));
		}

		/// <summary>
		/// butOK carries DialogResult.OK, so the dialog closes after this handler unless a catch
		/// block resets DialogResult to None, which keeps the dialog open for correction.
		/// </summary>
		private void butOK_Click(object sender, EventArgs e)
		{
			try
			{
				ManufacturerRecordV1 manufacturer;
				if (!this.ManufacturerIsSelected(out manufacturer))
					throw new RBException(ResourceLoaderStr.GetString("NeedSelectManufacturer"));

				TypeRecordV1 type;
				if (!this.TypeIsSelected(out type))
					throw new RBException(ResourceLoaderStr.GetString("NeedSelectType"));

				// Trim rejects a name made only of spaces: for "   " Trim gives "" and the check
				// raises BearingNameMustBeNotEmpty.
				if (String.IsNullOrEmpty(txtName.Text) || String.IsNullOrEmpty(txtName.Text.Trim()))
					throw new RBException(ResourceLoaderStr.GetString("BearingNameMustBeNotEmpty"));

				if (m_Mode == Mode.Add)
				{
					// Looks up an existing bearing with the same name, manufacturer and current
					// source. Only whether the reader returns any row matters, and the reader is
					// closed before the row is changed.
					DbCommand cmd = m_DbHelper.CreateSelectByKeyRollingBearingCommand();
					cmd.Parameters["NAME"].Value = txtName.Text;
					cmd.Parameters["MANUFACTURER_ID"].Value = manufacturer.MANUFACTURER_ID;
					cmd.Parameters["SOURCE"].Value = m_DbHelper.CurrentSource;
					DbDataReader reader = cmd.ExecuteReader();
					Boolean hasRows = reader.Read();
					reader.Close();
					if (hasRows)
						throw new RBException(ResourceLoaderStr.GetString("BearingAlreadyExists"));
				}

				// A new row gets a fresh Guid key; an existing key is kept, so Edit never changes
				// the identity.
				if (m_Record["ROLLING_BEARING_ID"] == DBNull.Value)
					m_Record["ROLLING_BEARING_ID"] = Guid.NewGuid();
				m_Record["NAME"] = txtName.Text;
				m_Record["ADDITIONAL_NAME"] = txtNameAdd.Text;
				m_Record["MANUFACTURER_ID"] = manufacturer.MANUFACTURER_ID;
				m_Record["MANUFACTURER_NAME"] = manufacturer.MANUFACTURER_NAME;
				m_Record["ROLLING_BEARING_TYPE_ID"] = type.ROLLING_BEARING_TYPE_ID;
				m_Record["ROLLING_BEARING_TYPE_NAME"] = type.ROLLING_BEARING_TYPE_NAME;
				m_Record["SOURCE"] = m_DbHelper.CurrentSource;
				m_Record["COMMENT"] = txtComment.Text;

				// The frequency columns pass false and the geometry columns pass true as the
				// second argument of ToDbSingle.
				m_Record["BPFI"] = DbDataConverter.ToDbSingle(txtBPFI.Text, false);
				m_Record["BPFO"] = DbDataConverter.ToDbSingle(txtBPFO.Text, false);
				m_Record["BSF"] = DbDataConverter.ToDbSingle(txtBSF.Text, false);
				m_Record["FTF"] = DbDataConverter.ToDbSingle(txtFTF.Text, false);

				m_Record["INNER_RING_DIAMETER"] = DbDataConverter.ToDbSingle(txtInnerD.Text, true);
				m_Record["OUTER_RING_DIAMETER"] = DbDataConverter.ToDbSingle(txtOuterD.Text, true);
				m_Record["CONTACT_ANGLE"] = DbDataConverter.ToDbSingle(txtContactAngle.Text, true);
				m_Record["ROLLING_ELEMENTS_DIAMETER"] = DbDataConverter.ToDbSingle(txtElementsD.Text, true);
				m_Record["ROLLING_ELEMENTS_NUMBER"] = nudElementsNum.Value;
			}
			catch (RBException ex)
			{
				this.DialogResult = DialogResult.None;
				MessageBox.Show(this, ex.Message, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
			}
			catch (Exception ex)
			{
				this.DialogResult = DialogResult.None;
				MessageBoxHelper.Show(this, this.Text, ex, MessageBoxIcon.Warning);
			}
		}

		/// <summary>
		/// Checks the frequencies stored in the row, not those shown in the text boxes, to decide
		/// whether to ask before overwriting. Declining the question leaves the text boxes as they
		/// were.
		/// </summary>
		private void butCalc_Click(object sender, EventArgs e)
		{
			try
			{
				BearingRecordV1 paramsRecord = new BearingRecordV1();
				paramsRecord.BPFI = DbDataConverter.ToSingle(m_Record["BPFI"]);
				paramsRecord.BPFO = DbDataConverter.ToSingle(m_Record["BPFO"]);
				paramsRecord.BSF = DbDataConverter.ToSingle(m_Record["BSF"]);
				paramsRecord.FTF = DbDataConverter.ToSingle(m_Record["FTF"]);
				if (Calculator.ParamsIsCalculated(paramsRecord))
				{
					if (MessageBox.Show(this, ResourceLoaderStr.GetString("RecalcBearingParams"),
						Form.ActiveForm.Text, MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
						return;
				}

				// The results go only into the text boxes. The row gets them when OK copies those
				// boxes back.
				paramsRecord = this.CalculateParams();
				txtBPFI.Text = DbDataConverter.ToString(paramsRecord.BPFI);
				txtBPFO.Text = DbDataConverter.ToString(paramsRecord.BPFO);
				txtBSF.Text = DbDataConverter.ToString(paramsRecord.BSF);
				txtFTF.Text = DbDataConverter.ToString(paramsRecord.FTF);
			}
			catch (Exception ex)
			{
				MessageBoxHelper.Show(this, this.Text, ex, MessageBoxIcon.Warning);
			}
		}

		/// <summary>
		/// After the child dialog closes with any result other than Cancel, the list is reloaded
		/// and the id found in record afterwards is selected. If it matches nothing,
		/// SelectManufcturer falls back to the first manufacturer.
		/// </summary>
		private void butAddManufacturer_Click(object sender, EventArgs e)
		{
			ManufacturerRecordV1 record = new ManufacturerRecordV1();
			FormManufacturerParams form = new FormManufacturerParams(m_DbHelper, FormManufacturerParams.Mode.Add, record);
			if (form.ShowDialog() != DialogResult.Cancel)
			{
				this.FillManufacturers(record.MANUFACTURER_ID);
			}
		}

		private void butAddType_Click(object sender, EventArgs e)
		{
			ManufacturerRecordV1 manufacturer;
			if (!this.ManufacturerIsSelected(out manufacturer))
				throw new Exception(ResourceLoaderStr.GetString("NeedSelectManufacturer"));

			TypeRecordV1 record = new TypeRecordV1();
			record.MANUFACTURER_ID = manufacturer.MANUFACTURER_ID;
			// The new type is created under the currently selected manufacturer. After a
			// non-Cancel result the type list is rebuilt for that manufacturer and the new type id
			// is selected.
			FormTypeParams form = new FormTypeParams(m_DbHelper, FormTypeParams.Mode.Add, record);
			if (form.ShowDialog() != DialogResult.Cancel)
			{
				this.FillTypes(record.ROLLING_BEARING_TYPE_ID);
			}
		}

		#region Public enum Mode

		public enum Mode
		{
			Add,
			Edit
		}

		#endregion
	}
}
