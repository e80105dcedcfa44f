/*
 * Edits one model point in a data page: its code and description, an optional slide bearing with
 * clearance and two sensor reference readings, and lists of rolling bearings and gearings that are
 * each tied to a rotation labelled N1, N2 and so on. LoadDataFrom fills the controls from a
 * ModelPointNode and clears IsChanged last. SaveDataTo reads the controls back into new data
 * objects and hands them to the node in one SetModelPointProperties call. FreeDataLoaded empties
 * the grids and disposes the catalog processor. The three group check boxes show or hide their
 * sections and move the later sections, so layout is recomputed from top to bottom. Four commands
 * add and remove grid rows, and rolling bearing edits are refused unless the server name is
 * localhost.
 */
using System;
using System.Data;
using System.Drawing;
using System.Text;
using System.Collections.Generic;
using System.Windows.Forms;

using Zenledor.AstdGUITools;
using Zenledor.VDEFacade;
using Zenledor.DomainObjects;
using Zenledor.VDEHModel;
using Zenledor.VDECommonGUI;
using Zenledor.VDEConnectivity;
using Zenledor.RBDatabaseProcessor;

namespace Zenledor.VDE
{
	internal partial class DPElementPointProp : DataPage, IRBEvents
	{
		/// <summary>
		/// The rolling bearing check box handler and both rolling bearing commands compare this
		/// with MainForm.TheForm.ServerName using C# string inequality, which is ordinal and
		/// case-sensitive, so only an exact match lets them proceed.
		/// </summary>
		private const string LOCAL_SERVER = "localhost";

		/// <summary>
		/// Created on the first add rolling bearing command and reused after that. FreeDataLoaded
		/// disposes it and sets it back to null, so the next add builds a fresh one.
		/// </summary>
		private Zenledor.RBDatabaseProcessor.RBDatabaseProcessor m_RBDatabaseProcessor;

		public DPElementPointProp()
		{
			// Must run first, because every line below refers to controls that it creates.
			InitializeComponent();
			
			//	Labels "Roling Bearings" hints
			lblRollingBearingsHint.Text = String.Empty;
			
	        // special handler for limited textbox events
            txtDescription.TextChanged += new EventHandler(DataChangedEventHandler);
			// Each text box gets two TextChanged handlers, which run in the order they are added:
			// first the inherited change handler, then a check. The description and point code
			// boxes use the inherited LimitedTextBoxTextChangedEventHandler. The three numeric
			// boxes below use txtValue_TextChanged instead.
			txtDescription.TextChanged += new EventHandler(LimitedTextBoxTextChangedEventHandler);
            
            txtPointCode.TextChanged += new EventHandler(DataChangedEventHandler);
            txtPointCode.TextChanged += new EventHandler(LimitedTextBoxTextChangedEventHandler);

			txtClearance.TextChanged += new EventHandler(DataChangedEventHandler);
			// txtValue_TextChanged can rewrite the text when the value is out of range. That
			// raises TextChanged again, so both handlers run a second time.
			txtClearance.TextChanged += new EventHandler(txtValue_TextChanged);
			
			txtTrnsValue1.TextChanged += new EventHandler(DataChangedEventHandler);
			txtTrnsValue1.TextChanged += new EventHandler(txtValue_TextChanged);
		
			txtTrnsValue2.TextChanged += new EventHandler(DataChangedEventHandler);
            txtTrnsValue2.TextChanged += new EventHandler(txtValue_TextChanged);

			// The check box gets only the inherited change handler, with no value check.
			chkInverseTrnsValue.CheckedChanged += new EventHandler(DataChangedEventHandler);

			#region Commands declaration
			// Each command pairs an execute handler with an update handler that sets cmd.Enabled.
			// The instance list binds the context menu item and the toolbar drop-down item to the
			// same command, so both behave alike.
			m_PageCmdController.Commands.Add(new Command("AddRollingBearing", new Command.ExecuteHandler(CmdAddRollingBearing_Execute), new Command.UpdateHandler(CmdAddRollingBearing_Update)));
            m_PageCmdController.Commands["AddRollingBearing"].CommandInstances.Add(new object[] { mnuAddRollingBearing, tsmnuAddRollingBearing });

			m_PageCmdController.Commands.Add(new Command("DeleteRollingBearing", new Command.ExecuteHandler(CmdDeleteRollingBearing_Execute), new Command.UpdateHandler(CmdDeleteRollingBearing_Update)));
			m_PageCmdController.Commands["DeleteRollingBearing"].CommandInstances.Add(new object[] { mnuDeleteRollingBearing, tsmnuDeleteRollingBearing });

			m_PageCmdController.Commands.Add(new Command("AddGearing", new Command.ExecuteHandler(CmdAddGearing_Execute), new Command.UpdateHandler(CmdAddGearing_Update)));
            m_PageCmdController.Commands["AddGearing"].CommandInstances.Add(new object[] { mnuAddGearing, tsmnuAddGearing });

			m_PageCmdController.Commands.Add(new Command("DeleteGearing", new Command.ExecuteHandler(CmdDeleteGearing_Execute), new Command.UpdateHandler(CmdDeleteGearing_Update)));
			m_PageCmdController.Commands["DeleteGearing"].CommandInstances.Add(new object[] { mnuDeleteGearing, tsmnuDeleteGearing });
			#endregion
		}

		#region Localization
		
		/// <summary>
		/// The body runs only once per page. tsRBEditing.Tag stays null until the end of the first
		/// run stores the ToolBarIcons object there, so later calls return at the second check.
		/// </summary>
		protected override void LocalizeAndLoadImages()
		{
			// Returns early if the designer controls have not been created yet.
			if (tsRBEditing == null)
				return;

			if (tsRBEditing.Tag != null)
				return;

            lblComment.Text = ResourceLoaderStr.GetString("lblShortDescriptionText");
            lblPointCode.Text = ResourceLoaderStr.GetString("DPElementPointPropPointCode");
			lblPoint.Text = ResourceLoaderStr.GetString("DPElementModelPointsPoint") + ":";
			chkSlideBearingGroup.Text =  ResourceLoaderStr.GetString("DPElementModelPoints_cbSlideBearingGroup");
			lblClearance.Text = ResourceLoaderStr.GetString("DPElementModelPoints_lblClearance");
			// The format string takes one argument, the sensor direction and angle prefix. It is
			// left empty here, and LoadDataFrom fills it from the point's channels.
			lblTrnsValue1.Text = String.Format(ResourceLoaderStr.GetString("DPElementModelPoints_lblTrnsValue1Fmt"), "");
			lblTrnsValue2.Text = String.Format(ResourceLoaderStr.GetString("DPElementModelPoints_lblTrnsValue2Fmt"), "");
			chkInverseTrnsValue.Text = ResourceLoaderStr.GetString("DPElementModelPoints_chkInverseTrnsValue");
			lblRotation.Text = ResourceLoaderStr.GetString("DPElementModelPoints_lblRotation");

			chkRollingBearingGroup.Text =  ResourceLoaderStr.GetString("DPElementModelPoints_chkRollingBearingGroup");
			colRollingBearingName.HeaderText = ResourceLoaderStr.GetString("DPElementModelPoints_colRollingBearingName");
			colRollingBearingManufacturer.HeaderText = ResourceLoaderStr.GetString("DPElementModelPoints_colRollingBearingManufacturer");
			colRollingBearingRotationNumber.HeaderText = ResourceLoaderStr.GetString("DPElementModelPoints_colRollingBearingRotationNumber");

			chkGearingGroup.Text = ResourceLoaderStr.GetString("DPElementModelPoints_chkGearingGroup");
			colGearingName.HeaderText = ResourceLoaderStr.GetString("DPElementModelPoints_colGearingName");
			colGearingTeethNumber.HeaderText = ResourceLoaderStr.GetString("DPElementModelPoints_colGearingTeethNumber");
			colGearingRotationNumber.HeaderText = ResourceLoaderStr.GetString("DPElementModelPoints_colGearingRotationNumber");

			mnuAddRollingBearing.Text = ResourceLoaderStr.GetString("DPElementModelPoints_mnuAddRollingBearing");
			mnuDeleteRollingBearing.Text = ResourceLoaderStr.GetString("DPElementModelPoints_mnuDeleteRollingBearing");
			mnuAddGearing.Text = ResourceLoaderStr.GetString("DPElementModelPoints_mnuAddGearing");
			mnuDeleteGearing.Text = ResourceLoaderStr.GetString("DPElementModelPoints_mnuDeleteGearing");
			
			// Both image lists take the drop-down button's transparent color, so the loaded
			// bitmaps use the same transparency key as the designer image.
			Color color = tsbDropDownAdd.ImageTransparentColor;

			// The lists are cleared before adding, so each holds just the two keyed images that
			// the toolbar buttons select by ImageKey further down.
			img16x16.Images.Clear();
			img24x24.Images.Clear();
			
			img16x16.TransparentColor = color;
			img16x16.Images.Add("ElementPointPropItemAdd", ResourceLoaderGra.GetBitmap("AddSignal_16x16"));
			img16x16.Images.Add("ElementPointPropItemDelete", ResourceLoaderGra.GetBitmap("Delete_16x16"));

			img24x24.TransparentColor = color;
			img24x24.Images.Add("ElementPointPropItemAdd", ResourceLoaderGra.GetBitmap("AddSignal_16x16"));
			img24x24.Images.Add("ElementPointPropItemDelete", ResourceLoaderGra.GetBitmap("Delete_24x24"));

			// Tool Bar
			tsbDropDownAdd.Text = ResourceLoaderStr.GetString("butAddText");
			tsbDropDownDelete.Text = ResourceLoaderStr.GetString("butRemoveText");

			tsbDropDownAdd.ToolTipText = ResourceLoaderStr.GetString("DPElementModelPoints_tsbDropDownAdd");
			tsbDropDownDelete.ToolTipText = ResourceLoaderStr.GetString("DPElementModelPoints_tsbDropDownDelete");

			tsmnuAddRollingBearing.Text = ResourceLoaderStr.GetString("DPElementModelPoints_mnuAddRollingBearing");
			tsmnuAddGearing.Text = ResourceLoaderStr.GetString("DPElementModelPoints_mnuAddGearing");
			tsmnuDeleteRollingBearing.Text = ResourceLoaderStr.GetString("DPElementModelPoints_mnuDeleteRollingBearing");
			tsmnuDeleteGearing.Text = ResourceLoaderStr.GetString("DPElementModelPoints_mnuDeleteGearing");

			tsmnuAddRollingBearing.ToolTipText = ResourceLoaderStr.GetString("DPElementModelPoints_mnuAddRollingBearing");
			tsmnuAddGearing.ToolTipText = ResourceLoaderStr.GetString("DPElementModelPoints_mnuAddGearing");
			tsmnuDeleteRollingBearing.ToolTipText = ResourceLoaderStr.GetString("DPElementModelPoints_mnuDeleteRollingBearing");
			tsmnuDeleteGearing.ToolTipText = ResourceLoaderStr.GetString("DPElementModelPoints_mnuDeleteGearing");

			#region Tool bar icons
			// Wraps both image lists. Storing the wrapper in tsRBEditing.Tag keeps the icons with
			// the toolbar and also marks localization as done for the guard at the top.
			ToolBarIcons toolStripIcons = new ToolBarIcons(img16x16, img24x24);
		
			tsRBEditing.Tag = toolStripIcons;
			// The toolbar starts out using the 16 by 16 list.
			tsRBEditing.ImageList = img16x16;
			tsbDropDownAdd.ImageKey = "ElementPointPropItemAdd";
			tsbDropDownDelete.ImageKey = "ElementPointPropItemDelete";
			tsmnuAddRollingBearing.Image = ResourceLoaderGra.GetIcon("RollingBearing").ToBitmap();
			tsmnuAddGearing.Image = ResourceLoaderGra.GetIcon("Gearing").ToBitmap();
			tsmnuDeleteRollingBearing.Image = ResourceLoaderGra.GetIcon("RollingBearingDelete").ToBitmap();
			tsmnuDeleteGearing.Image = ResourceLoaderGra.GetIcon("GearingDelete").ToBitmap();
			#endregion

			#region Rolling bearings label hints
			// Each column's Tag holds the hint text that dgvRollingBearing_CellMouseEnter shows in
			// lblRollingBearingsHint. Columns with no string Tag show no hint.
			colRollingBearingName.Tag = ResourceLoaderStr.GetString("DPElementModelPoints_colRollingBearingName");
			colRollingBearingManufacturer.Tag = ResourceLoaderStr.GetString("DPElementModelPoints_colRollingBearingManufacturer");
			colRollingBearingBPFI.Tag = ResourceLoaderStr.GetString("DPElementModelPoints_colRollingBearingBPFI_Hint");
			colRollingBearingBPFO.Tag = ResourceLoaderStr.GetString("DPElementModelPoints_colRollingBearingBPFO_Hint");
			colRollingBearingBSF.Tag = ResourceLoaderStr.GetString("DPElementModelPoints_colRollingBearingBSF_Hint");
			colRollingBearingFTF.Tag = ResourceLoaderStr.GetString("DPElementModelPoints_colRollingBearingFTF_Hint");
			colRollingBearingRotationNumber.Tag = ResourceLoaderStr.GetString("DPElementModelPoints_colRollingBearingRotationNumber");
			#endregion

			#region Get unit strings
			// Picks the unit abbreviation for the current notation: micron for metric and mil for
			// English. For any other notation unitName stays empty, and so do the three unit
			// labels.
			RefTableUnits targetUnits = RefTable.UnitsTables;
			string unitName = string.Empty;

			switch (targetUnits.GetCurrentNotation())
			{
				case CalcNotations.Metric:	unitName = targetUnits.GetUnit(UnitTypes.UMICRON).UnitNameAbbrev;
													break;

				case CalcNotations.English:	unitName = targetUnits.GetUnit(UnitTypes.UMIL).UnitNameAbbrev;
													break;
			}

			lblClearanceUnit.Text	= unitName;
			lblTrnsValue1Unit.Text = unitName;
			lblTrnsValue2Unit.Text = unitName;
			#endregion
			
		}

		#endregion


		/// <summary>
		/// Reports an error when any gearing cell still carries ErrorText from
		/// dgvGearing_CellValidating, or when the base check finds one. The inner break leaves only
		/// the cell loop, so later rows are still scanned, and the result stays the same.
		/// </summary>
		public override bool IsDataError()
		{
			bool isError = false;

			foreach (DataGridViewRow row in dgvGearing.Rows)
			{
				foreach (DataGridViewCell cell in row.Cells)
				{
					if (!String.IsNullOrEmpty(cell.ErrorText))
					{
						isError = true;
						break;
					}
				}
			}

			if (base.IsDataError() || isError)
				return true;

			return false;
		}

		#region Public interface
		
		/// <summary>
		/// Resource keys for this page's caption and icon.
		/// </summary>
		public static string CaptionResName = "PropertiesText";
		public static string IconResName = "CommonProp";

		/// <summary>
		/// Gives the page host the rolling bearing and gearing toolbar as this page's main toolbar.
		/// </summary>
		public override ToolStrip MainToolbar {
			get {
				return tsRBEditing;
			}
		}

		/// <summary>
		/// Resets every field to its default, rebuilds the rotation lists, then copies the node's
		/// point properties, optional slide bearing, rolling bearings and gearings into the
		/// controls. dataObject has to be a ModelPointNode, because the as cast gives null for
		/// anything else and the code then uses the result.
		/// </summary>
		public override void LoadDataFrom(object dataObject)
		{
			lblPointName.Text = "";
			txtPointCode.Text = "";
			txtDescription.Text = "";
			txtClearance.Text = "0.00";
			txtTrnsValue1.Text = "0.00";
			txtTrnsValue2.Text = "0.00";
			
			// The combo box and both grid combo columns must hold the same labels in the same
			// order. Saving turns a label back into a number by its position, so N1 at index 0
			// means rotation 1.
			cbRotation.Items.Clear();
			cbRotation.Items.Add("N1");
			cbRotation.SelectedIndex = 0;
			colRollingBearingRotationNumber.Items.Clear();
			colRollingBearingRotationNumber.Items.Add("N1");
			colGearingRotationNumber.Items.Clear();
			colGearingRotationNumber.Items.Add("N1");

			ModelPointNode modelPointNode = dataObject as ModelPointNode;

			lblPointName.Text = modelPointNode.MPointProperties.Name;
			txtPointCode.Text = modelPointNode.MPointProperties.Suffix;
			txtDescription.Text = modelPointNode.MPointProperties.Comments;

			// Adds N2 through N plus the rotation count. With three rotations every list becomes
			// N1, N2, N3, and with zero or one rotation only N1 remains.
			for (int i = 2; i <= modelPointNode.ElementModel.Rotations.Count; i++)
			{
				cbRotation.Items.Add("N" + i);
				colRollingBearingRotationNumber.Items.Add("N" + i);
				colGearingRotationNumber.Items.Add("N" + i);
			}

			SlideBearingDO slideBearingDO = modelPointNode.SlideBearing;
			
			if (slideBearingDO != null)
			{
				chkSlideBearingGroup.Checked = true;

				SlideBearingProperties slideBearingProperties = slideBearingDO.Properties;
				ChannelProperties channelPropertiesValue1;
				ChannelProperties channelPropertiesValue2;

				txtClearance.Text = slideBearingProperties.Clearance.ToString();
				txtTrnsValue1.Text = slideBearingProperties.TrnsRefValue1.ToString();
				txtTrnsValue2.Text = slideBearingProperties.TrnsRefValue2.ToString();
				chkInverseTrnsValue.Checked = slideBearingProperties.TheNearerShaftTheGreaterTrnsValue;
				// RotationNumber is 1-based and maps to index RotationNumber - 1, so rotation 2
				// selects N2 at index 1.
				cbRotation.SelectedIndex = slideBearingDO.RotationNumber - 1;

				// Channels 1 and 2 supply the direction symbol and angle put into the sensor
				// labels. A direction symbol X with angle 45 gives the prefix "[X,45°] ", and a
				// missing channel leaves the prefix empty.
				if (modelPointNode.Channels[1] != null)
				{
					channelPropertiesValue1 = modelPointNode.Channels[1].ChProperties;
					lblTrnsValue1.Text = String.Format(ResourceLoaderStr.GetString("DPElementModelPoints_lblTrnsValue1Fmt"), "[" + RefTable.DirectionTypes.GetDirection(channelPropertiesValue1.Direction).NameSymbol + "," + channelPropertiesValue1.Angle + "°] ");
				}
				else
					lblTrnsValue1.Text = String.Format(ResourceLoaderStr.GetString("DPElementModelPoints_lblTrnsValue1Fmt"), "");

				if (modelPointNode.Channels[2] != null)
				{
					channelPropertiesValue2 = modelPointNode.Channels[2].ChProperties;
					lblTrnsValue2.Text = String.Format(ResourceLoaderStr.GetString("DPElementModelPoints_lblTrnsValue2Fmt"), "[" + RefTable.DirectionTypes.GetDirection(channelPropertiesValue2.Direction).NameSymbol + "," + channelPropertiesValue2.Angle + "°] ");
				}
				else
					lblTrnsValue2.Text = String.Format(ResourceLoaderStr.GetString("DPElementModelPoints_lblTrnsValue2Fmt"), "");
			}
			else 
				chkSlideBearingGroup.Checked = false;

			List<RollingBearingDO> rollingBearings = modelPointNode.RollingBearings;
			
			if (rollingBearings != null)
			{
				// Sets the check box without raising its handler, so loading skips the localhost
				// check and its warning.
				SetRollingBearingGroupCheck(rollingBearings.Count > 0);
				dgvRollingBearing.Rows.Clear();

				foreach (RollingBearingDO rollingBearingDO in rollingBearings)
				{
					// Rows are added blank and filled cell by cell. RowsAdded and every
					// CellValueChanged set IsChanged, which is why it is cleared only at the end
					// of the method.
					int index = dgvRollingBearing.Rows.Add();
					DataGridViewRow row = dgvRollingBearing.Rows[index];
					
					row.Cells[colRollingBearingName.Index].Value = rollingBearingDO.Properties.Name;
					row.Cells[colRollingBearingBPFI.Index].Value = rollingBearingDO.Properties.BPFI;
					row.Cells[colRollingBearingBPFO.Index].Value = rollingBearingDO.Properties.BPFO;
					row.Cells[colRollingBearingBSF.Index].Value = rollingBearingDO.Properties.BSF;
					row.Cells[colRollingBearingFTF.Index].Value = rollingBearingDO.Properties.FTF;
					// Stored as label text, for example rotation 3 becomes N3, and it must match
					// one of the combo column's items.
					row.Cells[colRollingBearingRotationNumber.Index].Value = "N" + rollingBearingDO.RotationNumber.ToString();

					// The hidden columns hold the rest of the bearing data, so SaveDataTo can
					// rebuild a complete RollingBearingDO from the row alone.
					row.Cells[colRollingBearingManufacturer.Index].Value = rollingBearingDO.Properties.BearingManufacturer;
					row.Cells[colRollingBearingType.Index].Value = rollingBearingDO.Properties.BearingType;
					row.Cells[colRollingBearingSource.Index].Value = rollingBearingDO.Source;
					row.Cells[colRollingBearingAdditionalName.Index].Value = rollingBearingDO.Properties.AdditionalName;
					row.Cells[colRollingBearingComment.Index].Value = rollingBearingDO.Properties.Comments;
					row.Cells[colRollingBearingInnerRingDiameter.Index].Value = rollingBearingDO.Properties.InnerRingDiameter;
					row.Cells[colRollingBearingOuterRingDiameter.Index].Value = rollingBearingDO.Properties.OuterRingDiameter;
					row.Cells[colRollingBearingContactAngle.Index].Value = rollingBearingDO.Properties.ContactAngle;
					row.Cells[colRollingBearingRollingElementsDiameter.Index].Value = rollingBearingDO.Properties.RollingElementsDiameter;
					row.Cells[colRollingBearingRollingElementsNumber.Index].Value = rollingBearingDO.Properties.RollingElementsNumber;
				}
			}
			else
			{
				dgvRollingBearing.Rows.Clear();
				SetRollingBearingGroupCheck(false);
			}

			List<GearingDO> gearings = modelPointNode.Gearings;

			if (gearings != null)
			{
				// Set directly, so chkGearingGroup_CheckedChanged runs here when the state
				// changes, and it is called again below in any case.
				chkGearingGroup.Checked = gearings.Count > 0;
				dgvGearing.Rows.Clear();

				foreach (GearingDO gearingDO in gearings)
				{
					int index = dgvGearing.Rows.Add();
					DataGridViewRow row = dgvGearing.Rows[index];

					row.Cells[colGearingName.Index].Value = gearingDO.Properties.Name;
					row.Cells[colGearingTeethNumber.Index].Value = gearingDO.Properties.TeethNumber;
					row.Cells[colGearingRotationNumber.Index].Value = "N" + gearingDO.RotationNumber.ToString();
				}
			}
			else
			{
				dgvGearing.Rows.Clear();
				chkGearingGroup.Checked = false;
			}

			// The handlers are called explicitly so visibility and positions are applied even when
			// no check state changed. They go from top to bottom because each section is placed
			// relative to the one above it.
			chkSlideBearingGroup_CheckedChanged(this, EventArgs.Empty);
			RefreshRBControls();
			chkGearingGroup_CheckedChanged(this, EventArgs.Empty);
			
			// Cleared last, because the handlers and grid events above all set IsChanged to true.
			IsChanged = false;
		}

		/// <summary>
		/// Builds new data objects from the controls and passes them to the node in one
		/// SetModelPointProperties call. If a gearing row lacks a name or a teeth number, the user
		/// is warned and the method returns false before that call. The point code is trimmed, and
		/// the description is kept exactly as typed.
		/// </summary>
		public override bool SaveDataTo(object dataObject)
		{
			ModelPointNode modelPointNode = dataObject as ModelPointNode;

			ModelPointProperties modelPointProperties = modelPointNode.MPointProperties;

			modelPointProperties.Suffix = txtPointCode.Text.Trim();
			modelPointProperties.Comments = txtDescription.Text;

			// An unchecked slide bearing is sent as an object flagged IsToDelete, not as null.
			SlideBearingDO slideBearingDO = new SlideBearingDO();
			
			if (!chkSlideBearingGroup.Checked)
			{
				slideBearingDO.IsToDelete = true;
			}
			else
			{
				// Convert.ToSingle parses with the current culture. txtValue_TextChanged marks
				// text that float.TryParse rejects, and that parse uses the same culture.
				slideBearingDO.Properties.Clearance = Convert.ToSingle(txtClearance.Text);
				slideBearingDO.Properties.TrnsRefValue1 = Convert.ToSingle(txtTrnsValue1.Text);
				slideBearingDO.Properties.TrnsRefValue2 = Convert.ToSingle(txtTrnsValue2.Text);
				slideBearingDO.Properties.TheNearerShaftTheGreaterTrnsValue = chkInverseTrnsValue.Checked;
				// Turns the index back into a 1-based rotation, so index 0 (N1) saves 1.
				slideBearingDO.RotationNumber = cbRotation.SelectedIndex + 1;
			}

			// Stays null when the group is unchecked, so the node receives null. A checked group
			// with no rows gives an empty list.
			List<RollingBearingDO> rollingBearings = null;
			
			if (chkRollingBearingGroup.Checked)
			{
				rollingBearings = new List<RollingBearingDO>();

				for (int i = 0; i < dgvRollingBearing.RowCount; i++)
				{
					RollingBearingDO rollingBearingDO = new RollingBearingDO();
					DataGridViewRow row = dgvRollingBearing.Rows[i];

					rollingBearingDO.Properties.Name = row.Cells[colRollingBearingName.Index].Value.ToString();
					rollingBearingDO.Properties.BPFI = Convert.ToSingle(row.Cells[colRollingBearingBPFI.Index].Value);
					rollingBearingDO.Properties.BPFO = Convert.ToSingle(row.Cells[colRollingBearingBPFO.Index].Value);
					rollingBearingDO.Properties.BSF = Convert.ToSingle(row.Cells[colRollingBearingBSF.Index].Value);
					rollingBearingDO.Properties.FTF = Convert.ToSingle(row.Cells[colRollingBearingFTF.Index].Value);
					string rotationString =  row.Cells[colRollingBearingRotationNumber.Index].Value.ToString();
					if (!String.IsNullOrEmpty(rotationString))
						rollingBearingDO.RotationNumber = colRollingBearingRotationNumber.Items.IndexOf(rotationString) + 1;
					
					rollingBearingDO.Properties.BearingManufacturer = row.Cells[colRollingBearingManufacturer.Index].Value.ToString();
					rollingBearingDO.Properties.BearingType = row.Cells[colRollingBearingType.Index].Value.ToString();
					rollingBearingDO.Source = Convert.ToInt32(row.Cells[colRollingBearingSource.Index].Value);
					rollingBearingDO.Properties.AdditionalName = row.Cells[colRollingBearingAdditionalName.Index].Value.ToString();
					rollingBearingDO.Properties.Comments = row.Cells[colRollingBearingComment.Index].Value.ToString();
					rollingBearingDO.Properties.InnerRingDiameter = Convert.ToSingle(row.Cells[colRollingBearingInnerRingDiameter.Index].Value);
					rollingBearingDO.Properties.OuterRingDiameter = Convert.ToSingle(row.Cells[colRollingBearingOuterRingDiameter.Index].Value);
					rollingBearingDO.Properties.ContactAngle = Convert.ToSingle(row.Cells[colRollingBearingContactAngle.Index].Value);
					rollingBearingDO.Properties.RollingElementsDiameter = Convert.ToSingle(row.Cells[colRollingBearingRollingElementsDiameter.Index].Value);
					rollingBearingDO.Properties.RollingElementsNumber = Convert.ToInt32(row.Cells[colRollingBearingRollingElementsNumber.Index].Value);

					rollingBearings.Add(rollingBearingDO);
				}
			}
			
			List<GearingDO> gearings = null;
			
			if (chkGearingGroup.Checked)
			{
				gearings = new List<GearingDO>();
				
				for (int i = 0; i < dgvGearing.RowCount; i++)
				{
					GearingDO gearingDO = new GearingDO();
					DataGridViewRow row = dgvGearing.Rows[i];

					// Every gearing row needs a non-empty name and a teeth number. The first row
					// missing either one stops the save with a warning, and the rows collected
					// before it are discarded along with the list.
					if (row.Cells[colGearingName.Index].Value != null)
					{
						gearingDO.Properties.Name = row.Cells[colGearingName.Index].Value.ToString();
					
						if (String.IsNullOrEmpty(gearingDO.Properties.Name))
						{
							MessageBox.Show(this, ResourceLoaderStr.GetString("DPElementPointProp_MissedGearingName"), null, MessageBoxButtons.OK, MessageBoxIcon.Warning);
							return false;
						}

						if (row.Cells[colGearingTeethNumber.Index].Value != null)
						{
							// The cell holds either the int placed by CmdAddGearing_Execute or
							// LoadDataFrom, or text the user typed, which
							// dgvGearing_CellValidating checks as an int.
							gearingDO.Properties.TeethNumber = Convert.ToInt32(row.Cells[colGearingTeethNumber.Index].Value);

							string rotationString =  row.Cells[colGearingRotationNumber.Index].Value.ToString();
							if (!String.IsNullOrEmpty(rotationString))
								gearingDO.RotationNumber = colGearingRotationNumber.Items.IndexOf(rotationString) + 1;
							
							gearings.Add(gearingDO);
						}
						else
						{
							MessageBox.Show(this, ResourceLoaderStr.GetString("DPElementPointProp_MissedTeethNumber"), null, MessageBoxButtons.OK, MessageBoxIcon.Warning);
							return false;
						}
					}
					else
					{
						MessageBox.Show(this, ResourceLoaderStr.GetString("DPElementPointProp_MissedGearingName"), null, MessageBoxButtons.OK, MessageBoxIcon.Warning);
						return false;
					}
				}
			}

			// Rolling bearings and gearings are null here when their groups are unchecked.
			modelPointNode.SetModelPointProperties(modelPointProperties, slideBearingDO, rollingBearings, gearings);

			return true;
		}

		/// <summary>
		/// Empties both grids and disposes the catalog processor. The next add rolling bearing
		/// command then creates a new processor.
		/// </summary>
		public override void FreeDataLoaded()
		{
			dgvRollingBearing.Rows.Clear();
			dgvGearing.Rows.Clear();

			if (m_RBDatabaseProcessor != null)
			{
				m_RBDatabaseProcessor.Dispose();
				m_RBDatabaseProcessor = null;
			}
		}

		public override void ObjectRenamed(string newName)
		{
			lblPointName.Text = newName;
		}

		/// <summary>
		/// Callback from IRBEvents that wraps the exception in a VDException and passes it to the
		/// main form's handler.
		/// </summary>
		public void OnUnhandledException(Exception ex)
		{
			MainForm.TreatVDException(new VDException(ex));
		}

		#endregion

		#region Private interface

		/// <summary>
		/// Shows or hides the slide bearing fields, then moves the rolling bearing section just
		/// below whichever control now ends that area. With the designer sizes, when checked,
		/// cbRotation ends at 291 + 21 = 312, so the line goes to 321, the check box to 333 and the
		/// grid to 356. When unchecked, the check box ends at 160 + 17 = 177, so the line moves up
		/// to 186.
		/// </summary>
		private void chkSlideBearingGroup_CheckedChanged(object sender, EventArgs e)
		{
			bool visible = chkSlideBearingGroup.Checked;

			txtClearance.Visible = visible;
			txtTrnsValue1.Visible = visible;
			txtTrnsValue2.Visible = visible;
			cbRotation.Visible = visible;

			lblClearance.Visible = visible;
			lblClearanceUnit.Visible = visible;
			lblTrnsValue1.Visible = visible;
			lblTrnsValue1Unit.Visible = visible;
			lblTrnsValue2.Visible = visible;
			lblTrnsValue2Unit.Visible = visible;
			chkInverseTrnsValue.Visible = visible;
			lblRotation.Visible = visible;

			int y;
			if (!chkSlideBearingGroup.Checked)
				y = chkSlideBearingGroup.Location.Y + chkSlideBearingGroup.Height;
			else
				y = cbRotation.Location.Y + cbRotation.Height;

			lblHorzLineRollingBearing.Location = new Point(lblHorzLineRollingBearing.Location.X, y + 9);
			chkRollingBearingGroup.Location = new Point(chkRollingBearingGroup.Location.X, lblHorzLineRollingBearing.Location.Y + 12);
			dgvRollingBearing.Location = new Point(dgvRollingBearing.Location.X, chkRollingBearingGroup.Location.Y + 23);

			// Called after the move, so the gearing section follows the rolling bearing section's
			// new position.
			RefreshRBControls();
			
			IsChanged = true;
		}

		/// <summary>
		/// Sets or clears an error icon and a balloon tip depending on whether the text parses as a
		/// float, then clamps parsed values to the range -1e6 to 1e6 by rewriting the text. For
		/// example, 2500000 becomes 1000000. That rewrite raises TextChanged again, and the second
		/// pass finds the value in range. Text that fails to parse leaves value at 0, so it is
		/// never rewritten.
		/// </summary>
		private void txtValue_TextChanged(object sender, System.EventArgs e)
		{
			TextBox textBox = sender as TextBox;
			if (textBox == null) 
				return;

			float value = 0;

			float txtValue;
			bool isCorrect = float.TryParse(textBox.Text, out txtValue);

			if (isCorrect)
			{
				value = Convert.ToSingle(txtValue);
				
				errorProvider.SetError(textBox, "");
				errorProvider.SetError(textBox, "");

				ToolTipEx.ShowToolTip(toolTip, textBox, "");
			}
			else
			{
				errorProvider.SetError(textBox, ResourceLoaderStr.GetString("EnterDigitsText"));
				
				ToolTipEx.ShowToolTip(toolTip, textBox, ResourceLoaderStr.GetString("EnterDigitsText"));
			}

			if (value < -1e+06f)
			{
                value = -1e+06f;
                textBox.Text = value.ToString();
            }

            if (value > 1e+06f)
            {
                value = 1e+06f;
                textBox.Text = value.ToString();
            }
		}

		private void cbRotation_SelectedIndexChanged(object sender, EventArgs e)
		{
			IsChanged = true;
		}

		/// <summary>
		/// Changes the check box with its handler detached, so no localhost check or warning runs.
		/// Loading uses it, and so does the handler when it undoes a rejected click.
		/// </summary>
		private void SetRollingBearingGroupCheck(bool value)
		{
			chkRollingBearingGroup.CheckedChanged -= new EventHandler(chkRollingBearingGroup_CheckedChanged);
			chkRollingBearingGroup.Checked = value;
			chkRollingBearingGroup.CheckedChanged += new EventHandler(chkRollingBearingGroup_CheckedChanged);
		}

		/// <summary>
		/// Shows the grid and hint only when the group is checked, then places the gearing section
		/// below them. With the grid at y 356 and height 146, y is 502, so the hint goes to 513,
		/// the gearing line to 538, its check box to 550 and its grid to 573. When unchecked, the
		/// gearing line sits 9 pixels below the check box. This method also sets IsChanged.
		/// </summary>
		private void RefreshRBControls()
		{
			dgvRollingBearing.Visible = chkRollingBearingGroup.Checked;
			dgvRollingBearing.Enabled = chkRollingBearingGroup.Checked;
			lblRollingBearingsHint.Visible = chkRollingBearingGroup.Checked;

			int y;
			if (!chkRollingBearingGroup.Checked)
				y = chkRollingBearingGroup.Location.Y + chkRollingBearingGroup.Height;
			else
				y = dgvRollingBearing.Location.Y + dgvRollingBearing.Height;

			if (chkRollingBearingGroup.Checked)
			{
				lblRollingBearingsHint.Location = new Point(lblRollingBearingsHint.Location.X, y + 11);
				lblHorzLineGearing.Location = new Point(lblHorzLineGearing.Location.X, y + 36);
			}
			else
			{
				lblHorzLineGearing.Location = new Point(lblHorzLineGearing.Location.X, y + 9);
			}

			chkGearingGroup.Location = new Point(chkGearingGroup.Location.X, lblHorzLineGearing.Location.Y + 12);
			dgvGearing.Location = new Point(dgvGearing.Location.X, chkGearingGroup.Location.Y + 23);
			
			IsChanged = true;
		}

		/// <summary>
		/// On a server other than localhost, the click is reverted through
		/// SetRollingBearingGroupCheck, which does not re-enter this handler, and the user is
		/// warned. The layout is not refreshed then, because the state is back to what it was.
		/// </summary>
		private void chkRollingBearingGroup_CheckedChanged(object sender, EventArgs e)
		{
			if (LOCAL_SERVER != MainForm.TheForm.ServerName)
			{
				SetRollingBearingGroupCheck(!chkRollingBearingGroup.Checked);
				MessageBox.Show(this, ResourceLoaderStr.GetString("DPElementPointProp_RBDatabaseNoLocal"), null, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
			}

			RefreshRBControls();
		}

		private void chkGearingGroup_CheckedChanged(object sender, EventArgs e)
		{
			dgvGearing.Visible = chkGearingGroup.Checked;
			dgvGearing.Enabled = chkGearingGroup.Checked;

			IsChanged = true;
		}

		private void dgvRollingBearing_RowsAdded(object sender, DataGridViewRowsAddedEventArgs e)
		{
			IsChanged = true;
		}

		private void dgvRollingBearing_RowsRemoved(object sender, DataGridViewRowsRemovedEventArgs e)
		{
			IsChanged = true;
		}

		private void dgvRollingBearing_CellValueChanged(object sender, DataGridViewCellEventArgs e)
		{
			IsChanged = true;
		}

		/// <summary>
		/// Gives each new gearing row the first rotation label, N1, before the caller fills in the
		/// name and teeth number. LoadDataFrom then overwrites it with the stored rotation.
		/// </summary>
		private void dgvGearing_RowsAdded(object sender, DataGridViewRowsAddedEventArgs e)
		{
			IsChanged = true;
			
			if (e.RowCount > 0)
			{
				DataGridViewRow newRow = dgvGearing.Rows[e.RowIndex];
				if (colGearingRotationNumber.Items.Count > 0)
					newRow.Cells[colGearingRotationNumber.Index].Value = colGearingRotationNumber.Items[0].ToString();
			}
		}

		private void dgvGearing_RowsRemoved(object sender, DataGridViewRowsRemovedEventArgs e)
		{
			IsChanged = true;
		}

		private void dgvGearing_CellValueChanged(object sender, DataGridViewCellEventArgs e)
		{
			IsChanged = true;
		}

		/// <summary>
		/// A name cell must be non-empty and a teeth cell must parse as an int. A cell that fails
		/// gets ErrorText, which IsDataError later reports, and the edit is ended. When the page's
		/// CausesValidation is false the cancel is dropped, so focus can leave the cell while its
		/// ErrorText remains.
		/// </summary>
		private void dgvGearing_CellValidating(object sender, DataGridViewCellValidatingEventArgs e)
		{
			if (e.ColumnIndex == colGearingName.Index)
			{
				if (String.IsNullOrEmpty(e.FormattedValue.ToString()))
				{
					e.Cancel = true;
				}
			}
			else if (e.ColumnIndex == colGearingTeethNumber.Index)
			{
				int val;
				if (!int.TryParse(e.FormattedValue.ToString(), out val))
				{
					e.Cancel = true;
				}
			}

			// This runs for every column, so validating the rotation column, which is never
			// cancelled, clears any ErrorText it had.
			DataGridViewCell cell = dgvGearing.Rows[e.RowIndex].Cells[e.ColumnIndex];
			if (e.Cancel)
			{
				cell.ErrorText = ResourceLoaderStr.GetString("IncorrectDataText");
				dgvGearing.EndEdit();
			}
			else
			{
				cell.ErrorText = "";
			}

			if (!CausesValidation)
				e.Cancel = false;
		}

		/// <summary>
		/// A negative or out-of-range column index gives no hint.
		/// </summary>
		private void dgvRollingBearing_CellMouseEnter(object sender, DataGridViewCellEventArgs e)
		{
			string hintString = null;
			
			if (e.ColumnIndex >= 0 && e.ColumnIndex < dgvRollingBearing.ColumnCount)
				hintString = dgvRollingBearing.Columns[e.ColumnIndex].Tag as string;

			if (hintString != null)
				lblRollingBearingsHint.Text = hintString;
			else
				lblRollingBearingsHint.Text = null;
		}

		private void dgvRollingBearing_CellMouseLeave(object sender, DataGridViewCellEventArgs e)
		{
			lblRollingBearingsHint.Text = null;
		}


		/// <summary>
		/// Opens the catalog search form and appends the chosen bearing as a new row. On first use
		/// the processor is built on the SQL Server client factory, using the VDERBCatalog
		/// connection string from the application configuration. Checking the group here runs its
		/// handler, which shows the grid and moves the gearing section. A new row starts at the
		/// first rotation label. An RBException goes to the main form's error handler, and other
		/// exceptions propagate.
		/// </summary>
		private void CmdAddRollingBearing_Execute(Command cmd)
		{
			try
			{
				if (LOCAL_SERVER != MainForm.TheForm.ServerName)
				{
					MessageBox.Show(this, ResourceLoaderStr.GetString("DPElementPointProp_RBDatabaseNoLocal"), null, MessageBoxButtons.OK, MessageBoxIcon.Warning);
					return;
				}

				if (m_RBDatabaseProcessor == null)
					m_RBDatabaseProcessor = new Zenledor.RBDatabaseProcessor.RBDatabaseProcessor(System.Data.SqlClient.SqlClientFactory.Instance, 
						System.Configuration.ConfigurationManager.ConnectionStrings["VDERBCatalog"].ConnectionString);

				FormSearch searchForm = m_RBDatabaseProcessor.CreateSearchForm(this);

				if (searchForm.ShowDialog() == DialogResult.OK)
				{
					RollingBearingRecord selectedBearingRecord = searchForm.GetSelectedRollingBearing();
					if (selectedBearingRecord != null)
					{
						if (!chkRollingBearingGroup.Checked)
							chkRollingBearingGroup.Checked = true;

						RollingBearingProperties properties = selectedBearingRecord.Properties;
						
						if (properties != null)
						{
							int index = dgvRollingBearing.Rows.Add();
							DataGridViewRow row = dgvRollingBearing.Rows[index];

							row.Cells[colRollingBearingName.Index].Value = properties.Name;
							row.Cells[colRollingBearingBPFI.Index].Value = properties.BPFI;
							row.Cells[colRollingBearingBPFO.Index].Value = properties.BPFO;
							row.Cells[colRollingBearingBSF.Index].Value = properties.BSF;
							row.Cells[colRollingBearingFTF.Index].Value = properties.FTF;
							if (colRollingBearingRotationNumber.Items.Count > 0)
								row.Cells[colRollingBearingRotationNumber.Index].Value = colRollingBearingRotationNumber.Items[0].ToString();
					
							row.Cells[colRollingBearingManufacturer.Index].Value = properties.BearingManufacturer;
							row.Cells[colRollingBearingType.Index].Value = properties.BearingType;
							row.Cells[colRollingBearingSource.Index].Value = selectedBearingRecord.Source;
							row.Cells[colRollingBearingAdditionalName.Index].Value = properties.AdditionalName;
							row.Cells[colRollingBearingComment.Index].Value = properties.Comments;
							row.Cells[colRollingBearingInnerRingDiameter.Index].Value = properties.InnerRingDiameter;
							row.Cells[colRollingBearingOuterRingDiameter.Index].Value = properties.OuterRingDiameter;
							row.Cells[colRollingBearingContactAngle.Index].Value = properties.ContactAngle;
							row.Cells[colRollingBearingRollingElementsDiameter.Index].Value = properties.RollingElementsDiameter;
							row.Cells[colRollingBearingRollingElementsNumber.Index].Value = properties.RollingElementsNumber;

							// Moves the current cell to the rotation cell, the only editable
							// column, so the user can pick a different rotation straight away.
							dgvRollingBearing.CurrentCell = row.Cells[colRollingBearingRotationNumber.Index];
						}
					}
				}
			}
			catch (RBException ex)
			{
				MainForm.TreatVDException(new VDException(ex));
			}
		}

		private void CmdAddRollingBearing_Update(Command cmd)
		{
			cmd.Enabled = true;
		}

		/// <summary>
		/// Removes the current row. The update handler enables this command only while a current
		/// row exists.
		/// </summary>
		private void CmdDeleteRollingBearing_Execute(Command cmd)
		{
			if (LOCAL_SERVER != MainForm.TheForm.ServerName)
			{
				MessageBox.Show(this, ResourceLoaderStr.GetString("DPElementPointProp_RBDatabaseNoLocal"), null, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
			}
			
			dgvRollingBearing.Rows.Remove(dgvRollingBearing.CurrentRow);
		}

		/// <summary>
		/// Also refreshes the toolbar delete drop-down, which is enabled when either delete command
		/// is enabled.
		/// </summary>
		private void CmdDeleteRollingBearing_Update(Command cmd)
		{
			cmd.Enabled = dgvRollingBearing.CurrentRow != null;
			_SetEnabledMenuButton();
		}

		/// <summary>
		/// Finds the first default name not already used, made of the resource name, a space and a
		/// number. If rows already carry numbers 1 and 2, the loop settles on 3. The check compares
		/// whole cell text, so a name the user typed blocks a number only when it matches exactly.
		/// The new row gets 100 teeth, and dgvGearing_RowsAdded gives it rotation N1.
		/// </summary>
		private void CmdAddGearing_Execute(Command cmd)
		{
			// Checking the group first makes the grid visible through its handler.
			if (!chkGearingGroup.Checked)
				chkGearingGroup.Checked = true;
			
			int gearingNumber = 1;
			string defGearingName = ResourceLoaderStr.GetString("DPElementPointProp_DefaultGearingName") + " " + gearingNumber.ToString();
			bool isExist = true;
			while (isExist)
			{
				isExist = false;
				for (int i = 0; i < dgvGearing.RowCount; i++)
				{
					DataGridViewRow row = dgvGearing.Rows[i];
					if (Convert.ToString(row.Cells[colGearingName.Index].Value) == defGearingName)
					{
						isExist = true;
						break;
					}
				}

				if (isExist)
				{
					gearingNumber++;
					defGearingName = ResourceLoaderStr.GetString("DPElementPointProp_DefaultGearingName") + " " + gearingNumber.ToString();
				}
			}

			int index = dgvGearing.Rows.Add();
			DataGridViewRow addedRow = dgvGearing.Rows[index];
			addedRow.Cells[colGearingName.Index].Value = defGearingName;
			addedRow.Cells[colGearingTeethNumber.Index].Value = 100;
		}

		private void CmdAddGearing_Update(Command cmd)
		{
			cmd.Enabled = true;
		}

		private void CmdDeleteGearing_Execute(Command cmd)
		{
			dgvGearing.Rows.Remove(dgvGearing.CurrentRow);
		}

		private void CmdDeleteGearing_Update(Command cmd)
		{
			cmd.Enabled = dgvGearing.CurrentRow != null;
			_SetEnabledMenuButton();
		}

		/// <summary>
		/// Each delete update handler calls this after setting its own command's state. The result
		/// therefore combines that new state with the other command's most recent one.
		/// </summary>
		private void _SetEnabledMenuButton()
		{
			tsbDropDownDelete.Enabled = m_PageCmdController.Commands["DeleteRollingBearing"].Enabled
				|| m_PageCmdController.Commands["DeleteGearing"].Enabled;
		}

		#endregion
	}
}
