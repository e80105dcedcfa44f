/*
 * A property page that shows one machine point and lets the user override, for that point, the
 * slide-bearing, rolling-bearing and gearing settings it inherits from its element point.
 * LoadDataFrom takes a PointNode into m_Point and fills the three panels through the
 * Load*Properties methods, each of which shows the point's own values when they exist and the
 * element point's values otherwise. Edits and reset buttons raise IsChanged, and SaveDataTo writes
 * the slide-bearing text boxes and every rolling-bearing grid row back through m_Point. Adding and
 * deleting rolling bearings goes through Command objects shared by a menu and a toolbar, and
 * adding opens a catalog search form from a lazily created RBDatabaseProcessor. Catalog edits and
 * the rolling-bearing reset only run when the form's server name is exactly "localhost".
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Zenledor.AstdGUITools;
using Zenledor.VDEConnectivity;
using Zenledor.VDEFacade;
using Zenledor.VDECommon;
using Zenledor.VDEHModel;
using System.Drawing;
using Zenledor.RBDatabaseProcessor;
using Zenledor.DomainObjects;
using System.Data.SqlClient;
using System.Data.Common;
using Zenledor.VDECommonGUI;
using Zenledor.VDEDBConfigController;

namespace Zenledor.VDE
{
    internal partial class DPMachinePointProp : DataPage, IRBEvents
    {
        #region Constants and Fields
        private const string LOCAL_SERVER = "localhost";
        /// <summary>
        /// Created on the first add command and reused for later searches; FreeDataLoaded disposes
        /// it and sets it to null, so the next add builds a new one.
        /// </summary>
        private RBDatabaseProcessor.RBDatabaseProcessor m_RBDatabaseProcessor = null;
        public static string CaptionResName = "PropertiesText";
        public static string IconResName = "CommonProp";

        /// <summary>
        /// Set by LoadDataFrom and cleared by FreeDataLoaded; the load, save and reset paths all
        /// dereference it, so they need a loaded point.
        /// </summary>
        private PointNode m_Point = null;
        /// <summary>
        /// Unit abbreviation appended to the element-point values on the slide-bearing panel; it
        /// stays empty for any notation other than metric or imperial.
        /// </summary>
        private string m_UnitName;

        #endregion Constants and Fields

        #region Constructors

        /// <summary>
        /// Wiring happens here, while LocalizeAndLoadImages fills texts, images and column hints
        /// once.
        /// </summary>
        public DPMachinePointProp()
            : base()
        {
            InitializeComponent();

            // Starts blank; CellMouseEnter fills it with the column hint later.
            lblRollingBearingsHint.Text = string.Empty;

            uscPointName.Font = new Font(uscPointName.Font, FontStyle.Bold);

            #region Hook List

            // Each slide-bearing text box gets two handlers: the base page's
            // DataChangedEventHandler and txtValue_TextChanged, which flags bad numbers, clamps
            // the value and enables the slide-bearing reset.
            txtClearance.TextChanged += new EventHandler(DataChangedEventHandler);
            txtClearance.TextChanged += new EventHandler(txtValue_TextChanged);

            txtTrnsValue1.TextChanged += new EventHandler(DataChangedEventHandler);
            txtTrnsValue1.TextChanged += new EventHandler(txtValue_TextChanged);

            txtTrnsValue2.TextChanged += new EventHandler(DataChangedEventHandler);
            txtTrnsValue2.TextChanged += new EventHandler(txtValue_TextChanged);

            chkInverseTrnsValue.CheckedChanged += new EventHandler(DataChangedEventHandler);
            chkInverseTrnsValue.CheckedChanged += new EventHandler(chkInverseTrnsValue_CheckedChanged);

            // One Command drives both the context-menu item and the toolbar button, so they share
            // the execute handler and are enabled or disabled together by
            // CmdAddRollingBearing_Update.
            Command AddRollingBearingCmd = new Command("AddRollingBearing",
                new Command.ExecuteHandler(CmdAddRollingBearing_Execute),
                new Command.UpdateHandler(CmdAddRollingBearing_Update));
            m_PageCmdController.Commands.Add(AddRollingBearingCmd);
            AddRollingBearingCmd.CommandInstances.Add(new object[] { mnuAddRollingBearing,
																	 tsbAddRollingBearing });

            // Same pairing for delete; its update handler also needs a current row.
            Command DeleteRollingBearingCmd = new Command("DeleteRollingBearing",
                new Command.ExecuteHandler(CmdDeleteRollingBearing_Execute),
                new Command.UpdateHandler(CmdDeleteRollingBearing_Update));
            m_PageCmdController.Commands.Add(DeleteRollingBearingCmd);
            DeleteRollingBearingCmd.CommandInstances.Add(new object[] { mnuDeleteRollingBearing,
																		tsbDeleteRollingBearing });
            #endregion Hook List

            btnGearingReset.Visible = false; // пока убираем настройки "шестерней подшипника"
        }

        #endregion Constructors

        #region Properties

        /// <summary>
        /// Runs its body at most once: the end stores a ToolBarIcons in tsRBEditing.Tag, and any
        /// later call sees the non-null Tag and returns at once.
        /// </summary>
        protected override void LocalizeAndLoadImages()
        {
            // Returns when the toolstrip has not been created yet.
            if (tsRBEditing == null)
            {
                return;
            }
            if (tsRBEditing.Tag != null)
            {
                return;
            }

            lblComments.Text = ResourceLoaderStr.GetString("lblShortDescriptionText");
            lblPointCode.Text = ResourceLoaderStr.GetString("DPElementPointPropPointCode");
            lblSlideBearingGroup.Text = ResourceLoaderStr.GetString("DPMachinePointProp_lblSlideBearingGroup");
            btnSlideBearingReset.Text = ResourceLoaderStr.GetString("DPMachinePointProp_btnResetProps");
            lblClearance.Text = ResourceLoaderStr.GetString("DPElementModelPoints_lblClearance");
            // The format's slot is filled with an empty string here; LoadSlideBearingProperties
            // later refills it with the channel's direction and angle when the model point has
            // that channel.
            lblTrnsValue1.Text = string.Format(ResourceLoaderStr.GetString("DPElementModelPoints_lblTrnsValue1Fmt"), "");
            lblTrnsValue2.Text = string.Format(ResourceLoaderStr.GetString("DPElementModelPoints_lblTrnsValue2Fmt"), "");
            chkInverseTrnsValue.Text = ResourceLoaderStr.GetString("DPElementModelPoints_chkInverseTrnsValue");
            lblRotation.Text = ResourceLoaderStr.GetString("DPElementModelPoints_lblRotation");
            lblRollingBearingGroup.Text = ResourceLoaderStr.GetString("DPElementModelPoints_chkRollingBearingGroup");
            colRollingBearingName.HeaderText = ResourceLoaderStr.GetString("DPElementModelPoints_colRollingBearingName");
            colRollingBearingManufacturer.HeaderText = ResourceLoaderStr.GetString("DPElementModelPoints_colRollingBearingManufacturer");
            colRollingBearingRotationNumber.HeaderText = ResourceLoaderStr.GetString("DPMachinePointProp_colRollingBearingRotationNumber");
            btnRollingBearingReset.Text = ResourceLoaderStr.GetString("DPMachinePointProp_btnRollingBearingReset");
            lblGearingGroup.Text = ResourceLoaderStr.GetString("DPElementModelPoints_chkGearingGroup");
            colGearingName.HeaderText = ResourceLoaderStr.GetString("DPElementModelPoints_colGearingName");
            colGearingTeethNumber.HeaderText = ResourceLoaderStr.GetString("DPElementModelPoints_colGearingTeethNumber");
            colGearingRotationNumber.HeaderText = ResourceLoaderStr.GetString("DPMachinePointProp_colGearingRotationNumber");
            btnGearingReset.Text = ResourceLoaderStr.GetString("DPMachinePointProp_btnGearingReset");
            mnuAddRollingBearing.Text = ResourceLoaderStr.GetString("DPElementModelPoints_mnuAddRollingBearing");
            mnuDeleteRollingBearing.Text = ResourceLoaderStr.GetString("DPElementModelPoints_mnuDeleteRollingBearing");

            #region Images

            // Both image lists take the toolbar button's transparent colour so the icons keep one
            // transparency key.
            Color transparentColor = tsbAddRollingBearing.ImageTransparentColor;
            img16x16.Images.Clear();
            img24x24.Images.Clear();

            img16x16.TransparentColor = transparentColor;
            img16x16.Images.Add("ElementPointPropRBAdd", ResourceLoaderGra.GetIcon("RollingBearing").ToBitmap());
            img16x16.Images.Add("ElementPointPropRBDelete", ResourceLoaderGra.GetIcon("RollingBearingDelete").ToBitmap());

            img24x24.TransparentColor = transparentColor;
            img24x24.Images.Add("ElementPointPropRBAdd", ResourceLoaderGra.GetIcon("RollingBearing").ToBitmap());
            img24x24.Images.Add("ElementPointPropRBDelete", ResourceLoaderGra.GetIcon("RollingBearingDelete").ToBitmap());

            tsbAddRollingBearing.ToolTipText = ResourceLoaderStr.GetString("DPElementModelPoints_mnuAddRollingBearing");
            tsbDeleteRollingBearing.ToolTipText = ResourceLoaderStr.GetString("DPElementModelPoints_mnuDeleteRollingBearing");
            tsbAddRollingBearing.Text = ResourceLoaderStr.GetString("butAddText");
            tsbDeleteRollingBearing.Text = ResourceLoaderStr.GetString("butRemoveText");

            // Both icon sizes are kept with the toolstrip; storing the object in Tag also marks
            // localization as done.
            ToolBarIcons toolBarIcons = new ToolBarIcons(img16x16, img24x24);
            tsRBEditing.Tag = toolBarIcons;
            tsRBEditing.ImageList = img16x16;
            tsbAddRollingBearing.ImageKey = "ElementPointPropRBAdd";
            tsbDeleteRollingBearing.ImageKey = "ElementPointPropRBDelete";

            #endregion Images

            #region Column Hints

            // Column Tag holds the hint text that dgvRollingBearing_CellMouseEnter shows; columns
            // without a Tag clear the hint.
            colRollingBearingName.Tag = ResourceLoaderStr.GetString("DPElementModelPoints_colRollingBearingName");
            colRollingBearingManufacturer.Tag = ResourceLoaderStr.GetString("DPElementModelPoints_colRollingBearingManufacturer");
            colRollingBearingBPFI.Tag = ResourceLoaderStr.GetString("DPElementModelPoints_colRollingBearingBPFI_Hint");
            colRollingBearingBPFO.Tag = ResourceLoaderStr.GetString("DPElementModelPoints_colRollingBearingBPFO_Hint");
            colRollingBearingBSF.Tag = ResourceLoaderStr.GetString("DPElementModelPoints_colRollingBearingBSF_Hint");
            colRollingBearingFTF.Tag = ResourceLoaderStr.GetString("DPElementModelPoints_colRollingBearingFTF_Hint");
            colRollingBearingRotationNumber.Tag = ResourceLoaderStr.GetString("DPMachinePointProp_colRollingBearingRotationNumber");

            #endregion Column Hints

            #region Units

            RefTableUnits units = RefTable.UnitsTables;
            m_UnitName = string.Empty;
            // Micron for metric, mil for imperial; any other notation leaves the name empty, so
            // the labels show the number followed by a single space.
            switch (units.GetCurrentNotation())
            {
                case CalcNotations.Metric:
                    m_UnitName = units.GetUnit(UnitTypes.Micron).UnitNameAbbrev;
                    break;
                case CalcNotations.Imperial:
                    m_UnitName = units.GetUnit(UnitTypes.Mil).UnitNameAbbrev;
                    break;
            }

            #endregion Units
        }

        /// <summary>
        /// Returns null once MakeReadOnly has disabled the toolstrip, so the host gets no editing
        /// toolbar for a read-only page.
        /// </summary>
        public override ToolStrip MainToolbar
        {
            get
            {
                if (tsRBEditing.Enabled)
                {
                    return tsRBEditing;
                }
                return null;
            }
        }

        /// <summary>
        /// dataObject must be a PointNode: the cast yields null otherwise, and m_Point is
        /// dereferenced right after.
        /// </summary>
        public override void LoadDataFrom(object dataObject)
        {
            uscPointName.Clear();
            uscPointCode.Clear();
            uscShortDescription.Clear();

            m_Point = dataObject as PointNode;

            ModelPointProperties pointProps = m_Point.ModelPoint.MPointProperties;
            uscPointName.Caption = pointProps.Name;
            uscPointCode.Caption = m_Point.PointCode;
            uscShortDescription.Caption = pointProps.Comments;

            // Fills both rotation combo columns with the names of the linked channels of the
            // parent element, skipping rotations without a channel and names already present;
            // items are only added here, so names from earlier loads stay in the lists.
            foreach (KeyValuePair<Guid, LinkedRotationNode> linkedRotation in m_Point.ParentMachineElement.LinkedRotations)
            {
                if (linkedRotation.Value.LinkedChannel != null)
                {
                    string channelName = linkedRotation.Value.LinkedChannel.ChannelName;
                    if (!colRollingBearingRotationNumber.Items.Contains(channelName))
                    {
                        colRollingBearingRotationNumber.Items.Add(channelName);
                    }
                    if (!colGearingRotationNumber.Items.Contains(channelName))
                    {
                        colGearingRotationNumber.Items.Add(channelName);
                    }
                }
            }

            // Order matters: the slide-bearing load places pnlRollingBearing, and the
            // rolling-bearing load then places pnlGearing relative to pnlRollingBearing's new Y.
            LoadSlideBearingProperties(false);
            LoadRollingBearingProperties(false);
            LoadGearingProperties(false);

            // Filling the boxes and grids fires TextChanged, RowsAdded and CellValueChanged
            // handlers that set IsChanged, so it is cleared last to mark the freshly loaded page
            // as unchanged.
            IsChanged = false;
        }

        /// <summary>
        /// Writes the page back to m_Point, not to dataObject; it returns true once the
        /// slide-bearing values (when present) and all rolling-bearing rows are written.
        /// </summary>
        public override bool SaveDataTo(object dataObject)
        {
            #region Slide bearing properties

            // Without an element-point slide bearing the panel is hidden and nothing is saved for
            // it.
            if (m_Point.ElementPointSlideBearing != null)
            {
                SlideBearingProperties slideBearingProps = new SlideBearingProperties();
                // The text may not parse as a float, because txtValue_TextChanged only flags bad
                // input and does not block it. Such input makes the save return false.
                float clearance, trnsValue1, trnsValue2;
                if (!float.TryParse(txtClearance.Text, out clearance)
                    || !float.TryParse(txtTrnsValue1.Text, out trnsValue1)
                    || !float.TryParse(txtTrnsValue2.Text, out trnsValue2))
                {
                    return false;
                }
                slideBearingProps.Clearance = clearance;
                slideBearingProps.TrnsRefValue1 = trnsValue1;
                slideBearingProps.TrnsRefValue2 = trnsValue2;
                slideBearingProps.TheNearerShaftTheGreaterTrnsValue = chkInverseTrnsValue.Checked;
                m_Point.SetBearingProperties(slideBearingProps);
            }

            #endregion Slide bearing properties

            #region Rolling bearing properties

            // Every grid row becomes a RollingBearingDO and the full list replaces the point's
            // rolling bearings; an empty grid passes an empty list.
            List<RollingBearingDO> rollingBearings = new List<RollingBearingDO>();
            for (int rowIdx = 0; rowIdx < dgvRollingBearing.RowCount; rowIdx++)
            {
                RollingBearingDO rb = new RollingBearingDO();
                DataGridViewRow row = dgvRollingBearing.Rows[rowIdx];

                // The cells are read back the way the load and add paths filled them; Name and the
                // text columns are turned into strings with ToString, the numeric columns with
                // Convert.
                rb.Properties.Name = row.Cells[colRollingBearingName.Index].Value.ToString();
                rb.Properties.BPFI = Convert.ToSingle(row.Cells[colRollingBearingBPFI.Index].Value);
                rb.Properties.BPFO = Convert.ToSingle(row.Cells[colRollingBearingBPFO.Index].Value);
                rb.Properties.BSF = Convert.ToSingle(row.Cells[colRollingBearingBSF.Index].Value);
                rb.Properties.FTF = Convert.ToSingle(row.Cells[colRollingBearingFTF.Index].Value);

                #region Linked Rotation

                // The combo shows a channel name, so the rotation number is found again by name:
                // rotations 1 to Count are scanned and the first one whose linked channel has that
                // name wins. With three rotations whose channels are "A", "B" and "C", a cell
                // showing "B" gives RotationNumber 2.
                if (row.Cells[colRollingBearingRotationNumber.Index].Value != null)
                {
                    string linkedRotationName = row.Cells[colRollingBearingRotationNumber.Index].Value.ToString();
                    if (!string.IsNullOrEmpty(linkedRotationName))
                    {
                        for (int rotationNumber = 1; rotationNumber <= m_Point.ParentMachineElement.LinkedRotations.Count; rotationNumber++)
                        {
                            LinkedRotationNode linkedRotation = m_Point.ParentMachineElement.LinkedRotations[rotationNumber];
                            if ((linkedRotation != null) && (linkedRotation.LinkedChannel != null))
                            {
                                if (linkedRotation.LinkedChannel.ChannelName == linkedRotationName)
                                {
                                    rb.RotationNumber = rotationNumber;
                                    break;
                                }
                            }
                        }
                    }
                }

                // When no channel name matched, such as the no-linked-rotation text,
                // RotationNumber keeps the value RollingBearingDO starts with; zero or below
                // becomes 1, the first rotation.
                if (rb.RotationNumber <= 0)
                {
                    rb.RotationNumber = 1;
                }

                #endregion Linked Rotation

                rb.Properties.BearingManufacturer = row.Cells[colRollingBearingManufacturer.Index].Value.ToString();
                rb.Properties.BearingType = row.Cells[colRollingBearingType.Index].Value.ToString();
                rb.Source = Convert.ToInt32(row.Cells[colRollingBearingSource.Index].Value);
                rb.Properties.AdditionalName = row.Cells[colRollingBearingAdditionalName.Index].Value.ToString();
                rb.Properties.Comments = row.Cells[colRollingBearingComment.Index].Value.ToString();
                rb.Properties.InnerRingDiameter = Convert.ToSingle(row.Cells[colRollingBearingInnerRingDiameter.Index].Value);
                rb.Properties.OuterRingDiameter = Convert.ToSingle(row.Cells[colRollingBearingOuterRingDiameter.Index].Value);
                rb.Properties.ContactAngle = Convert.ToSingle(row.Cells[colRollingBearingContactAngle.Index].Value);
                rb.Properties.RollingElementsDiameter = Convert.ToSingle(row.Cells[colRollingBearingRollingElementsDiameter.Index].Value);
                rb.Properties.RollingElementsNumber = Convert.ToInt32(row.Cells[colRollingBearingRollingElementsNumber.Index].Value);

                rollingBearings.Add(rb);
            }
            // Replaces the point's rolling bearings even when the user changed nothing in the
            // grid.
            m_Point.SetRollingBearingProperties(rollingBearings);

            #endregion Rolling bearing properties

            return true;
        }

        /// <summary>
        /// Drops the point reference and disposes the catalog processor so the next load and the
        /// next add start fresh.
        /// </summary>
        public override void FreeDataLoaded()
        {
            if (m_Point != null)
            {
                m_Point = null;
            }

            if (m_RBDatabaseProcessor != null)
            {
                m_RBDatabaseProcessor.Dispose();
                m_RBDatabaseProcessor = null;
            }
        }

        /// <summary>
        /// Locks every editor and hides the reset buttons; the update handlers read
        /// dgvRollingBearing.ReadOnly, so both rolling-bearing commands become disabled.
        /// </summary>
        public override void MakeReadOnly()
        {
            txtClearance.ReadOnly = true;
            txtTrnsValue1.ReadOnly = true;
            txtTrnsValue2.ReadOnly = true;
            chkInverseTrnsValue.Enabled = false;
            btnSlideBearingReset.Visible = false;

            dgvRollingBearing.ReadOnly = true;
            dgvRollingBearing.AllowUserToDeleteRows = false;
            btnRollingBearingReset.Visible = false;

            dgvGearing.ReadOnly = true;
            btnGearingReset.Visible = false;

            tsRBEditing.Enabled = false;
            tsRBEditing.Visible = false;
            // Removing the context menu takes away right-click add and delete as well.
            dgvRollingBearing.ContextMenuStrip = null;
        }

        #endregion Properties

        #region RBDatabaseProcessorEvents

        /// <summary>
        /// IRBEvents callback from the rolling-bearing catalog: the exception is wrapped in a
        /// VDException and handed to the main form's handler.
        /// </summary>
        public void OnUnhandledException(Exception ex)
        {
            MainForm.TreatVDException(new VDException(ex));
        }

        #endregion RollingBearingDatabaseProcessorEvents

        #region Internal Methods

        /// <summary>
        /// propsReseted true shows the element point's values in the editable boxes instead of the
        /// point's own override; the read-only labels always show the element point's values.
        /// </summary>
        private void LoadSlideBearingProperties(bool propsReseted)
        {
            #region Element point slide bearing properties

            // A hidden slide panel moves the rolling panel up into its place; otherwise the
            // rolling panel goes 3 pixels below it. With the designer layout, 153 + 180 + 3 gives
            // Y = 336.
            pnlSlideBearing.Visible = (m_Point.ElementPointSlideBearing != null);
            if (m_Point.ElementPointSlideBearing == null)
            {
                pnlRollingBearing.Location = new Point(pnlRollingBearing.Location.X, pnlSlideBearing.Location.Y);
                // Returning here skips the tacho label and the editable values, so the boxes keep
                // whatever text they had.
                return;
            }
            else
            {
                pnlRollingBearing.Location = new Point(pnlRollingBearing.Location.X, pnlSlideBearing.Location.Y + pnlSlideBearing.Height + 3);

                SlideBearingDO slideBearing = m_Point.ElementPointSlideBearing;
                SlideBearingProperties slideBearingProps = slideBearing.Properties;

                lblElementPointClearance.Text = slideBearingProps.Clearance + " " + m_UnitName;
                lblElementPointTrnsValue1.Text = slideBearingProps.TrnsRefValue1 + " " + m_UnitName;
                lblElementPointTrnsValue2.Text = slideBearingProps.TrnsRefValue2 + " " + m_UnitName;
                chkElementPointInverseTrnsValue.Checked = slideBearingProps.TheNearerShaftTheGreaterTrnsValue;

                ModelPointNode modelPoint = m_Point.ModelPoint;
                // Channel 1 and channel 2 feed the labels for sensor readings 1 and 2; each label
                // gets a fragment built from the direction symbol and the angle, so a symbol "X"
                // with angle 45 inserts "[X,45°] " into the format.
                if (modelPoint.Channels[1] != null)
                {
                    ChannelProperties chProp = modelPoint.Channels[1].ChProperties;

                    lblTrnsValue1.Text = string.Format(
                        ResourceLoaderStr.GetString("DPElementModelPoints_lblTrnsValue1Fmt"),
                        "[" + RefTable.DirectionTypes.GetDirection(chProp.Direction).NameSymbol + "," + chProp.Angle + "°] ");
                }
                else
                {
                    lblTrnsValue1.Text = string.Format(ResourceLoaderStr.GetString("DPElementModelPoints_lblTrnsValue1Fmt"), "");
                }
                if (modelPoint.Channels[2] != null)
                {
                    ChannelProperties chProp = modelPoint.Channels[2].ChProperties;

                    lblTrnsValue2.Text = string.Format(
                        ResourceLoaderStr.GetString("DPElementModelPoints_lblTrnsValue2Fmt"),
                        "[" + RefTable.DirectionTypes.GetDirection(chProp.Direction).NameSymbol + "," + chProp.Angle + "°] ");
                }
                else
                {
                    lblTrnsValue2.Text = string.Format(ResourceLoaderStr.GetString("DPElementModelPoints_lblTrnsValue2Fmt"), "");
                }
            }

            #endregion Element point slide bearing properties

            #region Element point linked tacho channel

            // Shows the linked tacho channel in normal text, or the no-linked-rotation text in red
            // when the point has none.
            if (m_Point.SlideBearingLinkedTachoChannel != null)
            {
                lblTachoChannelName.Text = m_Point.SlideBearingLinkedTachoChannel.ChannelName;
                lblTachoChannelName.ForeColor = SystemColors.ControlText;
            }
            else
            {
                lblTachoChannelName.Text = ResourceLoaderStr.GetString("DPMachinePointProp_NoLinkedRotation");
                lblTachoChannelName.ForeColor = Color.Red;
            }

            #endregion Element point linked tacho channel

            #region Machine point slide bearing properties

            SlideBearingDO pointSlideBearing;
            // Uses the element point's values when the point has no override of its own or when a
            // reset was asked for.
            if ((m_Point.MachinePointSlideBearing == null) || (propsReseted))
            {
                pointSlideBearing = m_Point.ElementPointSlideBearing;
            }
            else
            {
                pointSlideBearing = m_Point.MachinePointSlideBearing;
            }
            SlideBearingProperties slideBearingProps2 = pointSlideBearing.Properties;

            txtClearance.Text = slideBearingProps2.Clearance.ToString();
            txtTrnsValue1.Text = slideBearingProps2.TrnsRefValue1.ToString();
            txtTrnsValue2.Text = slideBearingProps2.TrnsRefValue2.ToString();
            chkInverseTrnsValue.Checked = slideBearingProps2.TheNearerShaftTheGreaterTrnsValue;

            // Set after the text boxes are filled because their TextChanged handlers turn the
            // reset button on; this line settles it on whether the point has its own override.
            btnSlideBearingReset.Enabled = (m_Point.MachinePointSlideBearing != null);

            #endregion Machine point slide bearing properties
        }

        /// <summary>
        /// Same pattern as the slide bearing: a missing element-point list hides the panel and
        /// moves the gearing panel up, otherwise the gearing panel goes 3 pixels below this one
        /// (336 + 217 + 3 = 556 with the designer sizes).
        /// </summary>
        private void LoadRollingBearingProperties(bool propsReseted)
        {
            #region Element point rolling bearing properties

            pnlRollingBearing.Visible = (m_Point.ElementPointRollingBearings != null);
            if (m_Point.ElementPointRollingBearings == null)
            {
                pnlGearing.Location = new Point(pnlGearing.Location.X, pnlRollingBearing.Location.Y);
                return;
            }
            else
            {
                pnlGearing.Location = new Point(pnlGearing.Location.X, pnlRollingBearing.Location.Y + pnlRollingBearing.Height + 3);
            }

            #endregion Element point rolling bearing properties

            #region Machine point rolling bearing properties

            List<RollingBearingDO> rollingBearings;
            if ((m_Point.MachinePointRollingBearings == null) || (propsReseted))
            {
                rollingBearings = m_Point.ElementPointRollingBearings;
            }
            else
            {
                rollingBearings = m_Point.MachinePointRollingBearings;
            }

            // Clearing and re-adding rows fires RowsRemoved and RowsAdded, which set IsChanged and
            // enable the reset button; callers and the last line of this method settle both.
            dgvRollingBearing.Rows.Clear();
            if (rollingBearings != null)
            {
                foreach (RollingBearingDO rb in rollingBearings)
                {
                    int rowIdx = dgvRollingBearing.Rows.Add();
                    DataGridViewRow row = dgvRollingBearing.Rows[rowIdx];

                    #region DetailedProperties

                    row.Cells[colRollingBearingName.Index].Value = rb.Properties.Name;
                    row.Cells[colRollingBearingBPFI.Index].Value = rb.Properties.BPFI;
                    row.Cells[colRollingBearingBPFO.Index].Value = rb.Properties.BPFO;
                    row.Cells[colRollingBearingBSF.Index].Value = rb.Properties.BSF;
                    row.Cells[colRollingBearingFTF.Index].Value = rb.Properties.FTF;

                    #region Linked Rotation

                    // Rotation numbers index the parent element's linked rotations; a rotation
                    // without a linked channel shows the no-linked-rotation text instead of a
                    // name.
                    LinkedRotationNode linkedRotation = m_Point.ParentMachineElement.LinkedRotations[rb.RotationNumber];
                    string linkedRotationName = string.Empty;
                    if ((linkedRotation != null) && (linkedRotation.LinkedChannel != null))
                    {
                        linkedRotationName = linkedRotation.LinkedChannel.ChannelName;
                    }

                    if (string.IsNullOrEmpty(linkedRotationName))
                    {
                        linkedRotationName = ResourceLoaderStr.GetString("DPMachinePointProp_NoLinkedRotation");
                    }

                    // A combo cell's value has to be one of the column's items, so a name not yet
                    // listed, including the no-linked-rotation text, is added before the cell is
                    // set.
                    if (!colRollingBearingRotationNumber.Items.Contains(linkedRotationName))
                    {
                        colRollingBearingRotationNumber.Items.Add(linkedRotationName);
                    }

                    row.Cells[colRollingBearingRotationNumber.Index].Value = linkedRotationName;

                    #endregion Linked Rotation

                    row.Cells[colRollingBearingManufacturer.Index].Value = rb.Properties.BearingManufacturer;
                    row.Cells[colRollingBearingType.Index].Value = rb.Properties.BearingType;
                    row.Cells[colRollingBearingSource.Index].Value = rb.Source;
                    row.Cells[colRollingBearingAdditionalName.Index].Value = rb.Properties.AdditionalName;
                    row.Cells[colRollingBearingComment.Index].Value = rb.Properties.Comments;
                    row.Cells[colRollingBearingInnerRingDiameter.Index].Value = rb.Properties.InnerRingDiameter;
                    row.Cells[colRollingBearingOuterRingDiameter.Index].Value = rb.Properties.OuterRingDiameter;
                    row.Cells[colRollingBearingContactAngle.Index].Value = rb.Properties.ContactAngle;
                    row.Cells[colRollingBearingRollingElementsDiameter.Index].Value = rb.Properties.RollingElementsDiameter;
                    row.Cells[colRollingBearingRollingElementsNumber.Index].Value = rb.Properties.RollingElementsNumber;

                    #endregion DetailedProperties
                }
            }
            // Set last so the RowsAdded handler's enabling does not stand; the button is only
            // active when the point has its own list.
            btnRollingBearingReset.Enabled = (m_Point.MachinePointRollingBearings != null);

            #endregion Machine point rolling bearing properties
        }

        /// <summary>
        /// Mirrors the rolling-bearing load for gearings; it is last in the layout, so nothing is
        /// moved when its panel is hidden.
        /// </summary>
        private void LoadGearingProperties(bool propsReseted)
        {
            #region Element point gearings properties

            pnlGearing.Visible = (m_Point.ElementPointGearings != null);
            if (m_Point.ElementPointGearings == null)
            {
                return;
            }

            #endregion Element point gearings properties

            #region Machine point gearings properties

            List<GearingDO> gearings;
            if ((m_Point.MachinePointGearings == null) || (propsReseted))
            {
                gearings = m_Point.ElementPointGearings;
            }
            else
            {
                gearings = m_Point.MachinePointGearings;
            }

            dgvGearing.Rows.Clear();
            if (gearings != null)
            {
                foreach (GearingDO g in gearings)
                {
                    int rowIdx = dgvGearing.Rows.Add();
                    DataGridViewRow row = dgvGearing.Rows[rowIdx];

                    #region DetailedProperties

                    row.Cells[colGearingName.Index].Value = g.Properties.Name;
                    row.Cells[colGearingTeethNumber.Index].Value = g.Properties.TeethNumber;

                    #region Linked Rotation

                    // Same name lookup as the rolling bearings, with the no-linked-rotation text
                    // as fallback and added to the combo items before use.
                    LinkedRotationNode linkedRotation = m_Point.ParentMachineElement.LinkedRotations[g.RotationNumber];
                    string linkedRotationName = string.Empty;
                    if ((linkedRotation != null) && (linkedRotation.LinkedChannel != null))
                    {
                        linkedRotationName = linkedRotation.LinkedChannel.ChannelName;
                    }

                    if (string.IsNullOrEmpty(linkedRotationName))
                    {
                        linkedRotationName = ResourceLoaderStr.GetString("DPMachinePointProp_NoLinkedRotation");
                    }

                    if (!colGearingRotationNumber.Items.Contains(linkedRotationName))
                    {
                        colGearingRotationNumber.Items.Add(linkedRotationName);
                    }

                    row.Cells[colGearingRotationNumber.Index].Value = linkedRotationName;

                    #endregion Linked Rotation

                    #endregion DetailedProperties
                }
            }
            // Overrides the enabling done by the RowsAdded handler while rows were filled.
            btnGearingReset.Enabled = (m_Point.MachinePointGearings != null);

            #endregion Machine point gearings properties
        }

        #endregion Internal Methods

        #region UI Events

        /// <summary>
        /// Reloads the element point's slide-bearing values into the boxes, then disables the reset
        /// button and marks the page changed so a save stores those values as the point's own.
        /// </summary>
        private void btnReset_Click(object sender, System.EventArgs e)
        {
            LoadSlideBearingProperties(true);
            // Needed after the reload, because the load enables the button again whenever the
            // point still has an override, and the text changes also enable it.
            this.btnSlideBearingReset.Enabled = false;
            this.IsChanged = true;
        }

        private void btnRollingBearingReset_Click(object sender, System.EventArgs e)
        {
            // The rolling-bearing reset is refused unless the server name is "localhost", the same
            // check the add and delete commands make.
            if (LOCAL_SERVER != MainForm.TheForm.ServerName)
            {
                MessageBox.Show(this, ResourceLoaderStr.GetString("DPElementPointProp_RBDatabaseNoLocal"),
                    null, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }

            LoadRollingBearingProperties(true);
            this.btnRollingBearingReset.Enabled = false;
            this.IsChanged = true;
        }

        private void btnGearingReset_Click(object sender, System.EventArgs e)
        {
            LoadGearingProperties(true);
            this.btnGearingReset.Enabled = false;
            this.IsChanged = true;
        }

        /// <summary>
        /// Shared TextChanged handler of the three slide-bearing boxes: it shows or clears the
        /// error icon and balloon tooltip, clamps the value to the range −1000000 to 1000000 and
        /// enables the slide-bearing reset.
        /// </summary>
        private void txtValue_TextChanged(object sender, EventArgs e)
        {
            TextBox lTxBx = sender as TextBox;
            if (lTxBx == null)
            {
                return;
            }

            // Stays 0 when parsing fails, so the clamping below never changes text that is not a
            // number.
            float txtBoxValue = 0;
            float val;
            // float.TryParse uses the current culture, so the decimal separator the user must type
            // follows the system settings.
            bool parseResult = float.TryParse(lTxBx.Text, out val);

            if (parseResult)
            {
                txtBoxValue = val;
                errorProvider.SetError(lTxBx, "");
                errorProvider.SetError(lTxBx, "");

                // An empty text clears any warning balloon shown for this box.
                ToolTipEx.ShowToolTip(toolTip, lTxBx, "");
            }
            else
            {
                errorProvider.SetError(lTxBx, ResourceLoaderStr.GetString("EnterDigitsText"));

                ToolTipEx.ShowToolTip(toolTip, lTxBx, ResourceLoaderStr.GetString("EnterDigitsText"));
            }

            // set min and max values
            if (txtBoxValue < -1000000)
            {
                txtBoxValue = -1000000;
                // Writing Text raises TextChanged again; the second pass parses the clamped value,
                // which is in range, so the recursion ends there. For example, typing 2500000
                // becomes 1000000.
                lTxBx.Text = txtBoxValue.ToString();
            }
            if (txtBoxValue > 1000000)
            {
                txtBoxValue = 1000000;
                lTxBx.Text = txtBoxValue.ToString();
            }

            // Any edit, valid or not, makes the reset available, including the text changes made
            // while loading; the load settles the button afterwards.
            btnSlideBearingReset.Enabled = true;
        }

        private void chkInverseTrnsValue_CheckedChanged(object sender, EventArgs e)
        {
            btnSlideBearingReset.Enabled = true;
        }

        /// <summary>
        /// The six grid handlers below all mark the page changed and enable the matching reset
        /// button; they also fire while the load methods fill the grids.
        /// </summary>
        private void dgvRollingBearing_RowsAdded(object sender, DataGridViewRowsAddedEventArgs e)
        {
            IsChanged = true;
            btnRollingBearingReset.Enabled = true;
        }

        private void dgvRollingBearing_RowsRemoved(object sender, DataGridViewRowsRemovedEventArgs e)
        {
            IsChanged = true;
            btnRollingBearingReset.Enabled = true;
        }

        private void dgvRollingBearing_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            IsChanged = true;
            btnRollingBearingReset.Enabled = true;
        }

        private void dgvGearing_RowsAdded(object sender, DataGridViewRowsAddedEventArgs e)
        {
            IsChanged = true;
            btnGearingReset.Enabled = true;
        }

        private void dgvGearing_RowsRemoved(object sender, DataGridViewRowsRemovedEventArgs e)
        {
            IsChanged = true;
            btnGearingReset.Enabled = true;
        }

        private void dgvGearing_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            IsChanged = true;
            btnGearingReset.Enabled = true;
        }

        /// <summary>
        /// Shows the hovered column's Tag as the hint under the grid; columns without a string Tag,
        /// and indexes outside the column range, clear it.
        /// </summary>
        private void dgvRollingBearing_CellMouseEnter(object sender, DataGridViewCellEventArgs e)
        {
            string hint = null;
            if ((e.ColumnIndex >= 0) && (e.ColumnIndex < this.dgvRollingBearing.ColumnCount))
            {
                hint = this.dgvRollingBearing.Columns[e.ColumnIndex].Tag as string;
            }

            if (hint != null)
            {
                this.lblRollingBearingsHint.Text = hint;
            }
            else
            {
                this.lblRollingBearingsHint.Text = null;
            }
        }

        /// <summary>
        /// Leaving any cell clears the hint, so the label does not keep showing text after the
        /// pointer leaves.
        /// </summary>
        private void dgvRollingBearing_CellMouseLeave(object sender, DataGridViewCellEventArgs e)
        {
            this.lblRollingBearingsHint.Text = null;
        }

        #endregion UI Events

        #region Commands EventHandlers

        /// <summary>
        /// Opens the catalog search form and adds the selected bearing as a new row; cancelling, or
        /// a selection without a record or without properties, adds nothing.
        /// </summary>
        private void CmdAddRollingBearing_Execute(Command cmd)
        {

            try
            {
                if (LOCAL_SERVER != MainForm.TheForm.ServerName)
                {
                    MessageBox.Show(this, ResourceLoaderStr.GetString("DPElementPointProp_RBDatabaseNoLocal"),
                        null, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    return;
                }

                // The connection string is read by the name "VDERBCatalog" from the application
                // configuration on first use only.
                if (m_RBDatabaseProcessor == null)
                {
                    m_RBDatabaseProcessor = new RBDatabaseProcessor.RBDatabaseProcessor(
                        SqlClientFactory.Instance,
                        System.Configuration.ConfigurationManager.ConnectionStrings["VDERBCatalog"].ConnectionString);
                }
                RBDatabaseProcessor.FormSearch form = m_RBDatabaseProcessor.CreateSearchForm(this);
                if (form.ShowDialog() == DialogResult.OK)
                {
                    RollingBearingRecord rrb = form.GetSelectedRollingBearing();
                    if (rrb != null)
                    {
                        RollingBearingProperties rb = rrb.Properties;
                        if (rb != null)
                        {
                            int rowIdx = dgvRollingBearing.Rows.Add();
                            DataGridViewRow row = dgvRollingBearing.Rows[rowIdx];

                            row.Cells[colRollingBearingName.Index].Value = rb.Name;
                            row.Cells[colRollingBearingBPFI.Index].Value = rb.BPFI;
                            row.Cells[colRollingBearingBPFO.Index].Value = rb.BPFO;
                            row.Cells[colRollingBearingBSF.Index].Value = rb.BSF;
                            row.Cells[colRollingBearingFTF.Index].Value = rb.FTF;
                            // A new row takes the first rotation name in the combo list; with an
                            // empty list the cell stays null and the save falls back to rotation
                            // 1.
                            if (colRollingBearingRotationNumber.Items.Count > 0)
                            {
                                row.Cells[colRollingBearingRotationNumber.Index].Value = colRollingBearingRotationNumber.Items[0].ToString();
                            }
                            row.Cells[colRollingBearingManufacturer.Index].Value = rb.BearingManufacturer;
                            row.Cells[colRollingBearingType.Index].Value = rb.BearingType;
                            // Source is taken from the record rather than from its properties.
                            row.Cells[colRollingBearingSource.Index].Value = rrb.Source;
                            row.Cells[colRollingBearingAdditionalName.Index].Value = rb.AdditionalName;
                            row.Cells[colRollingBearingComment.Index].Value = rb.Comments;
                            row.Cells[colRollingBearingInnerRingDiameter.Index].Value = rb.InnerRingDiameter;
                            row.Cells[colRollingBearingOuterRingDiameter.Index].Value = rb.OuterRingDiameter;
                            row.Cells[colRollingBearingContactAngle.Index].Value = rb.ContactAngle;
                            row.Cells[colRollingBearingRollingElementsDiameter.Index].Value = rb.RollingElementsDiameter;
                            row.Cells[colRollingBearingRollingElementsNumber.Index].Value = rb.RollingElementsNumber;

                            // Moves the current cell to the rotation column so the user can pick
                            // the bearing's rotation next.
                            dgvRollingBearing.CurrentCell = row.Cells[colRollingBearingRotationNumber.Index];
                        }
                    }
                }
            }
            catch (RBException rrb_ex)
            {
                MainForm.TreatVDException(new VDException(rrb_ex));
            }
        }

        /// <summary>
        /// Adding is possible only while the grid is editable and the rolling panel is shown, that
        /// is, when the element point has rolling bearings.
        /// </summary>
        private void CmdAddRollingBearing_Update(Command cmd)
        {
            cmd.Enabled = (!dgvRollingBearing.ReadOnly && pnlRollingBearing.Visible);
        }

        private void CmdDeleteRollingBearing_Execute(Command cmd)
        {
            if (LOCAL_SERVER != MainForm.TheForm.ServerName)
            {
                MessageBox.Show(this, ResourceLoaderStr.GetString("DPElementPointProp_RBDatabaseNoLocal"),
                    null, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }

            // Removing the row fires RowsRemoved, which marks the page changed; the removed
            // bearing leaves the point only on the next save.
            dgvRollingBearing.Rows.Remove(dgvRollingBearing.CurrentRow);
        }

        /// <summary>
        /// Besides the editable and visible checks of the add command, deleting also needs a
        /// current row, so an empty grid disables it.
        /// </summary>
        private void CmdDeleteRollingBearing_Update(Command cmd)
        {
            if (!dgvRollingBearing.ReadOnly && pnlRollingBearing.Visible)
            {
                cmd.Enabled = (this.dgvRollingBearing.CurrentRow != null);
            }
            else
            {
                cmd.Enabled = false;
            }
        }

        #endregion Commands EventHandlers
    }
}
