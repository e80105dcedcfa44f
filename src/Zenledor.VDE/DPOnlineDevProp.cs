/*
 * Shows and edits one device of a machine model on a WinForms data page: its name and type
 * picture, serial and logical number, address/port/baud rate or DNS/TCP/FTP settings, and three
 * channel grids (vibro, tacho, parameter). LoadDataFrom picks a mode from the object it receives.
 * A ModelOnlineDeviceNode lets the user assign channels through a popup tree (vibro) and context
 * menus (tacho, parameter). An OnlineDeviceNode fills the connection fields and makes the grids
 * read-only. Each assignment puts the channel into the row's Cells[0].Tag and into the model
 * node's channel array at the same index, then rebuilds the popup tree and menus so channels
 * already used here or by other devices of the machine model are grayed. SaveDataTo writes the
 * edits back and commits the model node, and FreeDataLoaded uncommits it and drops the references,
 * so every load is paired with a save or free.
 */
#region

using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Zenledor.VDECommonGUI;
using Zenledor.VDEFacade;
using Zenledor.VDEHModel;
using Zenledor.DomainObjects;

#endregion

namespace Zenledor.VDE
{
	/// <summary>
	/// Overrides the DataPage hooks for localizing, loading, saving, freeing and read-only display.
	/// SaveDataTo and most handlers use the nodes stored by LoadDataFrom, so a successful load must
	/// come first.
	/// </summary>
	internal class DPOnlineDevProp : DataPage
	{
		#region Members

		public static String CaptionResName = "PropertiesText";
		public static String IconResName = "CommonProp";

		

		/// <summary>
		/// Model-side device whose Vibro, Tacho and SAU channel arrays are edited. LoadDataFrom
		/// sets it either directly or from m_onlineDevNode.ModelDevice, so after a successful load
		/// it is never null.
		/// </summary>
		private ModelOnlineDeviceNode m_modelOnlineDeviceNode;

		/// <summary>
		/// Set only when an OnlineDeviceNode was loaded. A non-null value is the read-only mode
		/// switch checked by the vibro mouse handler and by the Delete key handlers.
		/// </summary>
		private OnlineDeviceNode m_onlineDevNode;

		/// <summary>
		/// Image list shared by the popup tree and both context menus. Icons are added lazily by
		/// key, so each key is loaded from resources once. Each constructor replaces the list.
		/// </summary>
		private static ImageList m_Images16x16;

		private System.ComponentModel.IContainer components;
		private PictureBox picOnlineDev;
		private Label lblDevType;
		private Label lblSerialNumber;
		private TextBox txtSerialNumber;
		/// <summary>
		/// Set from the device type in InitializeVibroChannelsSelection. When true,
		/// UpdatePopupTreeViewNodes first looks up a reference machine element so that elements
		/// with different signal settings are grayed.
		/// </summary>
		private bool m_is2060or2160;
		/// <summary>
		/// Reference element for IsCompatibleConfiguration, set by SearchFirstAssignChannelElement.
		/// When it is null, every element counts as compatible.
		/// </summary>
		private MachineModelElementNode m_machModeElNode;
		/// <summary>
		/// Point-number text captured in CellBeginEdit. The CellEndEdit handlers restore it when
		/// the new number is already used by another point. One field serves all three grids
		/// because only one cell is edited at a time.
		/// </summary>
		private String m_PrevASTD2PointNumber;
		private ContextMenuStrip cmnuParamChannels;
		private ContextMenuStrip cmnuTachoChannels;
		private Panel panConnectionParams;
		private ContextMenuStrip cmnuVibroChannels;
		private ComboBox cboSpeed;
		private Label lblSpeed;
		private NumericUpDown nudPort;
		private Label lblPort;
		private Label lblLine1;
		private Panel panChannels;
		private DataGridView dgvVibroChannels;
		private Label lblVibroChannels;
		private Label lblLine2;
		private DataGridView dgvTachoChannels;
		private Label lblParamChannels;
		private DataGridView dgvParamChannels;
		private Label lblTachoChannels;
		/// <summary>
		/// Becomes true once at least one channel node has been added to the popup tree.
		/// ShowPopupTreeViewVibro shows the popup only in that case, so an empty tree never pops
		/// up.
		/// </summary>
		private bool m_ShowPopupTree;
		private Label lblParamChRange;
		private Label lblLine3;
		private Label lblName;
        private ToolTip toolTip;
	    private TextBox txtLogicalNumber;
	    private Label lblLogicalNumber;
		/// <summary>
		/// Popup for picking vibro channels, created once per page.
		/// InitializeVibroChannelsSelection rebuilds its nodes on every load.
		/// </summary>
		private readonly PopupTreeViewSelector m_PopupTreeViewVibro = new PopupTreeViewSelector();
        /// <summary>
        /// Grid widths and the parameter grid's left position, captured after InitializeComponent.
        /// SwitchColumnASTD2PointNumber adds 120 px to these base values rather than to the current
        /// ones, so repeated switching never accumulates.
        /// </summary>
        private readonly Int32 m_DefaultLeftDataGridsWidth;
        private readonly Int32 m_DefaultSauDataGridWidth;
        private readonly Int32 m_RegimeTableDefaultLeft;
	    private Label lblSpeedROValue;
	    private Label lblPortROValue;
	    private Label lblAddressROValue;
	    private NumericUpDown nudAddress;
	    private Label lblAddress;
        private ToolTipLabel uscDevName;
        private ToolTipLabel uscDevType;
		private DataGridViewTextBoxColumn colVibroChNumber;
		private DataGridViewTextBoxColumn colVibroChCode;
		private DataGridViewTextBoxColumn colVibroChName;
		private DataGridViewTextBoxColumn colVibroASTD2PointNumber;
		private DataGridViewTextBoxColumn colTachoChNumber;
		private DataGridViewTextBoxColumn colTachoChName;
		private DataGridViewTextBoxColumn colTachoASTD2PointNumber;
		private DataGridViewTextBoxColumn colParamChNumber;
		private DataGridViewTextBoxColumn colParamChName;
		private DataGridViewTextBoxColumn colParamChMin;
		private DataGridViewTextBoxColumn colParamChMax;
		private DataGridViewTextBoxColumn colSauASTD2PointNumber;
		private Panel panelConnectionFTP_Params;
		private Label label7;
		private Label lbl_TCP_Port;
		private TextBox txt_DNS_Name;
		private Label lbl_DNS_Name;
		private Label lbl_FTP_Port;
		private Label lblFTP_Port;
		private NumericUpDown nudFTP_Port;
		private Label lblTCP_Port;
		private NumericUpDown nudTCP_Port;
		private Label lbl_DNS_NameDescription;
        /// <summary>
        /// One-shot flag: the first layout pass moves the controls up by 25 px. Both LoadDataFrom's
        /// model branch and SetupControlsForDevice clear it, so the shift happens at most once per
        /// instance, whichever path runs first.
        /// </summary>
        private Boolean m_FirstReallocateControls = true;
        /// <summary>
        /// Range applied to the TCP and FTP NumericUpDowns. The cell formatter also uses
        /// MIN_PORT_NUMBER (1) as the smallest point number it displays.
        /// </summary>
        private const Int32 MIN_PORT_NUMBER = 1;
        private const Int32 MAX_PORT_NUMBER = 65536;
        /// <summary>
        /// Ports used when the stored TCP or FTP port is negative.
        /// </summary>
        private const Int32 DEFAULT_TCP_PORT_NUMBER = 30000;
        private const Int32 DEFAULT_FTP_PORT_NUMBER = 21;

		#endregion
        
		#region Constructor

		/// <summary>
		/// Builds the designer controls, then adjusts them. The order matters: the widths captured
		/// at the end must be the designer values before any column switching.
		/// </summary>
		public DPOnlineDevProp()
		{
			InitializeComponent();

			// Replaces the Min/Max header cells with the subclass that exposes border widths.
			// AlignChannelGrids casts these header cells to TDataGridViewColumnHeaderCell, so the
			// replacement must stay.
			colParamChMin.HeaderCell = new TDataGridViewColumnHeaderCell();
			colParamChMax.HeaderCell = new TDataGridViewColumnHeaderCell();

		    // Builds a copy of each label's font with Regular style, so the name and type values
		    // appear in normal weight.
		    uscDevName.Font = new Font(uscDevName.Font, FontStyle.Regular);
            uscDevType.Font = new Font(uscDevType.Font, FontStyle.Regular);


			// Starts in the model-device layout with the serial, logical-number and connection
			// controls hidden. MakeNotModelOnlineDevProp switches the layout later when an
			// OnlineDeviceNode is loaded.
			SetupControlsForDeviceModel();
			// Any cell value change in the three grids goes through the inherited
			// DataChangedEventHandler.
			dgvVibroChannels.CellValueChanged += DataChangedEventHandler;
			dgvTachoChannels.CellValueChanged += DataChangedEventHandler;
			dgvParamChannels.CellValueChanged += DataChangedEventHandler;

			m_Images16x16 = new ImageList { ColorDepth = ColorDepth.Depth24Bit, ImageSize = new Size(16, 16) };

		    // Must run after InitializeComponent and before any SwitchColumnASTD2PointNumber call,
		    // because these become the base sizes.
		    m_DefaultLeftDataGridsWidth = dgvVibroChannels.Width;
            m_DefaultSauDataGridWidth = dgvParamChannels.Width;
            m_RegimeTableDefaultLeft = dgvParamChannels.Left;
		}

		#endregion

		/// <summary>
		/// Loads label and column header texts from string resources and registers the disabled
		/// parameter icon.
		/// </summary>
		protected override void LocalizeAndLoadImages()
		{
			lblName.Text = ResourceLoaderStr.GetString("ODlblDevNameText");
            lblDevType.Text = ResourceLoaderStr.GetString("ODlblDevTypeText");

			lblSerialNumber.Text = ResourceLoaderStr.GetString("ODlblSerialNumberText");
            lblLogicalNumber.Text = ResourceLoaderStr.GetString("ODlblLogicalNumberText");
			lblAddress.Text = ResourceLoaderStr.GetString("ODlblAddressText");
			lblPort.Text = ResourceLoaderStr.GetString("ODlblPortText");
			lblSpeed.Text = ResourceLoaderStr.GetString("ODlblSpeedText");
            
            this.lbl_DNS_Name.Text = ResourceLoaderStr.GetString("ODlbl_DNS_NameText");
            this.lbl_TCP_Port.Text = ResourceLoaderStr.GetString("ODlbl_TCP_PortText");
            this.lbl_FTP_Port.Text = ResourceLoaderStr.GetString("ODlbl_FTP_PortText");

			lblVibroChannels.Text = ResourceLoaderStr.GetString("ODlblVibroChannelsText");
			lblParamChannels.Text = ResourceLoaderStr.GetString("ODlblParamChannelsText");
			lblTachoChannels.Text = ResourceLoaderStr.GetString("ODlblTachoChannelsText");

			colVibroChNumber.HeaderText = ResourceLoaderStr.GetString("DPMachineOnlineDev_colNumber");
			colVibroChCode.HeaderText = ResourceLoaderStr.GetString("DPMachineOnlineDev_colVibroChCode");
			colVibroChName.HeaderText = ResourceLoaderStr.GetString("DPMachineOnlineDev_colVibroChName");

			colTachoChNumber.HeaderText = ResourceLoaderStr.GetString("DPMachineOnlineDev_colNumber");
			colTachoChName.HeaderText = ResourceLoaderStr.GetString("DPMachineOnlineDev_colTachoChName");

			colParamChNumber.HeaderText = ResourceLoaderStr.GetString("DPMachineOnlineDev_colNumber");
			colParamChName.HeaderText = ResourceLoaderStr.GetString("DPMachineOnlineDev_colParamChName");

			lblParamChRange.Text = ResourceLoaderStr.GetString("DPMachineOnlineDev_colParamChRange");
			// The leading newline puts Min/Max on the second header line. The first line stays
			// free for lblParamChRange, which AlignChannelGrids places across both columns.
			colParamChMin.HeaderText = "\n" + ResourceLoaderStr.GetString("DPMachineOnlineDev_colParamChMin");
			colParamChMax.HeaderText = "\n" + ResourceLoaderStr.GetString("DPMachineOnlineDev_colParamChMax");
            colVibroASTD2PointNumber.HeaderText = ResourceLoaderStr.GetString("DPMachineOnlineDev_colASTD2PointNumber");
            colTachoASTD2PointNumber.HeaderText = ResourceLoaderStr.GetString("DPMachineOnlineDev_colASTD2PointNumber");
            colSauASTD2PointNumber.HeaderText = ResourceLoaderStr.GetString("DPMachineOnlineDev_colASTD2PointNumber");

			// UpdatePopupTreeViewNode builds disabled icon keys as iconName + "_Disabled". For
			// "PointPar" the disabled image is made here from the normal icon. Other "_Disabled"
			// keys are loaded from resources by name in AssignIconToTreeNode.
			m_Images16x16.Images.Add("PointPar_Disabled", IconTools.DisableIcon(ResourceLoaderGra.GetIcon("PointPar")));
		    
		}





		/// <summary>
		/// Turns editable fields into display-only ones. Text boxes become borderless and
		/// read-only, and numeric and combo editors are hidden while their RO labels show instead.
		/// Change and validation handlers are unhooked so displayed text cannot mark the page
		/// changed.
		/// </summary>
		public override void MakeReadOnly()
		{
			txtSerialNumber.ReadOnly = true;
            txtSerialNumber.BorderStyle = BorderStyle.None;
			// Without a border the text would sit lower than its label, so it is moved to the
			// label's top.
			txtSerialNumber.Top = lblSerialNumber.Top;
			txtSerialNumber.TextChanged -= DataChangedEventHandler;
			txtSerialNumber.TextChanged -= LimitedTextBoxTextChangedEventHandler;

		    this.txtLogicalNumber.ReadOnly = true;
		    this.txtLogicalNumber.BorderStyle = BorderStyle.None;
		    this.txtLogicalNumber.Top = this.lblLogicalNumber.Top;
		    this.txtLogicalNumber.Validating -= DataValidatingEventHandler;
		    this.txtLogicalNumber.TextChanged -= DataChangedEventHandler;
		    this.txtLogicalNumber.TextChanged -= LimitedTextBoxTextChangedEventHandler;

		    this.nudAddress.Visible = false;
		    this.lblAddressROValue.Visible = true;

		    this.nudPort.Visible = false;
		    this.lblPortROValue.Visible = true;

		    this.cboSpeed.Visible = false;
		    this.lblSpeedROValue.Visible = true;
            
            this.txt_DNS_Name.ReadOnly = true;
            this.txt_DNS_Name.BorderStyle = BorderStyle.None;
            this.txt_DNS_Name.Top = this.lbl_DNS_Name.Top;
            // The DNS name is shown through lbl_DNS_NameDescription at the same vertical position
            // instead of through the hidden text box.
            this.txt_DNS_Name.Visible = false;
            
            this.lbl_DNS_NameDescription.Visible = true;
            this.lbl_DNS_NameDescription.Top = this.lbl_DNS_Name.Top;

		    this.lblTCP_Port.Visible = true;
            this.nudTCP_Port.Visible = false;
            this.lblFTP_Port.Visible = true;
            this.nudFTP_Port.Visible = false;
		}

		/// <summary>
		/// Fills the page from either node type. Then it builds the vibro popup tree, fills the
		/// three grids row by row, builds the tacho and parameter context menus, and aligns the
		/// grids.
		/// </summary>
		public override void LoadDataFrom(Object dataObject)
		{
			// Only one of these casts can succeed. Any other object, or null, leaves the page
			// untouched.
			m_modelOnlineDeviceNode = dataObject as ModelOnlineDeviceNode;
			m_onlineDevNode = dataObject as OnlineDeviceNode;

			if (m_modelOnlineDeviceNode == null && m_onlineDevNode == null)
				return;

			Boolean isTower;

			if (m_modelOnlineDeviceNode == null)
			{
				// Online-device mode: the model node comes from the online device, and the
				// connection fields and read-only grids are set up before the channel grids are
				// filled.
				m_modelOnlineDeviceNode = m_onlineDevNode.ModelDevice;
				isTower = (m_modelOnlineDeviceNode.DevModelProperties.DeviceType == DataSourceTypes.TowerMonitor);
				MakeNotModelOnlineDevProp();
			}
			else
			{
				isTower = (m_modelOnlineDeviceNode.DevModelProperties.DeviceType == DataSourceTypes.TowerMonitor);
				// In model mode the point-number columns are hidden for non-tower devices.
				// SwitchColumnASTD2PointNumber below then sets the final visibility from isTower
				// for both modes.
				if (!isTower)
				{
					this.colVibroASTD2PointNumber.Visible = false;
					this.colTachoASTD2PointNumber.Visible = false;
					this.colSauASTD2PointNumber.Visible = false;
				}
                if (m_FirstReallocateControls)
                {
                    m_FirstReallocateControls = false;
                    // In model mode SetupControlsForDevice is not called, so the one-time 25 px
                    // upward shift is applied here to the channel panel only.
                    this.panChannels.Top -= 25;
                }
			}
		    
            SwitchColumnASTD2PointNumber(isTower);

		    DataSourceTypes deviceType = m_modelOnlineDeviceNode.DevModelProperties.DeviceType;

			RefTableDeviceTypes dt = RefTable.DeviceTypes;
			RefTableDeviceTypeBase dts = dt.GetDeviceType(deviceType);
		    // The device-type picture is cast to Bitmap, and magenta is made transparent before it
		    // is shown.
		    Bitmap b = (Bitmap)dts.Picture;

		    if (b != null)
		    {
		        b.MakeTransparent(Color.Magenta);
		        picOnlineDev.Image = b;
		    }

            this.uscDevName.Caption = m_modelOnlineDeviceNode.DevModelProperties.Name;
            this.uscDevType.Caption = dts.DeviceTypeName;

			MachineModelNode machModel = m_modelOnlineDeviceNode.ParentMachineModel;

		    // Layout is suspended while rows are added one by one, then resumed.
		    this.dgvVibroChannels.SuspendLayout();
			dgvVibroChannels.Rows.Clear();
			{
				ChannelNode[] vibroChannels = m_modelOnlineDeviceNode.VibroChannels;
                // One row per array slot, including null slots. Column 0 shows the 1-based slot
                // number. For example, an 8-slot array gives rows 1 to 8. Null slots keep a null
                // Cells[0].Tag, which the other handlers treat as an unassigned row.
                for (Int32 i = 0; i < vibroChannels.Length; i++)
				{
                    dgvVibroChannels.Rows.Add();
                    dgvVibroChannels.Rows[i].Selected = false;
                    dgvVibroChannels.Rows[i].Cells[0].Value = i + 1;
                    ChannelNode cn = vibroChannels[i];
				    if (cn != null)
				    {
                        dgvVibroChannels.Rows[i].Cells[0].Tag = cn;
                        dgvVibroChannels.Rows[i].Cells[1].Value = cn.ChannelCode;
                        dgvVibroChannels.Rows[i].Cells[2].Value = cn.ChannelName;
                        dgvVibroChannels.Rows[i].Cells[3].Value = cn.ASTD2PointNumber;
				    }
				}
			}
		    this.dgvVibroChannels.ResumeLayout();

            // In model mode the first row is preselected, so the Apps key and context actions have
            // a single selected row to act on. In online mode nothing is selected.
            if (dgvVibroChannels.Rows.Count > 0 && m_onlineDevNode == null)
                dgvVibroChannels.Rows[0].Selected = true;
            
			// Must run after the vibro grid is filled, because the tree's graying reads the
			// channels now in the grid's Cells[0].Tag.
			InitializeVibroChannelsSelection();

		    this.dgvTachoChannels.SuspendLayout();
			dgvTachoChannels.Rows.Clear();
			{
				TachoChannelNode[] tachoChannels = m_modelOnlineDeviceNode.TachoChannels;

                for (Int32 i = 0; i < tachoChannels.Length; i++)
                {
                    dgvTachoChannels.Rows.Add();
                    dgvTachoChannels.Rows[i].Selected = false;
                    dgvTachoChannels.Rows[i].Cells[0].Value = i + 1;
                    TachoChannelNode cn = tachoChannels[i];
                    if (cn != null)
                    {
                        dgvTachoChannels.Rows[i].Cells[0].Tag = cn;
                        dgvTachoChannels.Rows[i].Cells[1].Value = cn.ChannelName;
                        dgvTachoChannels.Rows[i].Cells[2].Value = cn.ASTD2PointNumber;
                    }
                }
			}
		    this.dgvTachoChannels.ResumeLayout();

            if (dgvTachoChannels.Rows.Count > 0 && m_onlineDevNode == null)
                dgvTachoChannels.Rows[0].Selected = true;

			cmnuTachoChannels.Items.Clear();
			cmnuTachoChannels.ImageList = m_Images16x16;

			// One menu entry per tacho point of the machine model, labeled "code (name)". The
			// channel is the one the point's Channels indexer returns for -1, and it is kept in
			// the item's Tag.
			foreach (PointNode pn in machModel.TachoPoints.PointNodes)
			{
				ModelPointNode mpn = pn.ModelPoint;
				TachoChannelNode chanNode = (TachoChannelNode) mpn.Channels[-1];
				String mnuEntry = chanNode.ChannelCode + " (" + chanNode.ChannelName + ")";

				ToolStripItem tsi = cmnuTachoChannels.Items.Add(mnuEntry);
				tsi.Tag = chanNode;

				AddIconToImageList("RotationFreq");
				tsi.ImageKey = "RotationFreq";
			}

			// The separator and the delete item are added last and start hidden. The CellMouseDown
			// handlers toggle exactly the last two items, so nothing may be appended after them.
			ToolStripItem tachoSeparator = cmnuTachoChannels.Items.Add("-");
			tachoSeparator.Tag = null;
			tachoSeparator.Visible = false;
			{
				ToolStripItem tsi = cmnuTachoChannels.Items.Add(ResourceLoaderStr.GetString("mnuEditDeleteText"));
				// The integer tag tells the delete item apart from channel items (ChannelNode tag)
				// and the separator (null tag) when the item-clicked handler checks it.
				tsi.Tag = 1; // Просто признак для меню
				tsi.Visible = false;
			}

			// Disables entries whose channel is already in this grid, in the vibro grid, or bound
			// by another device.
			UpdateContextMenuItems(cmnuTachoChannels, dgvTachoChannels);


			RegimeChannelNode[] saus = m_modelOnlineDeviceNode.SAUChannels;
            // Without SAU slots the parameter grid and its range header are hidden. The grid
            // itself is not cleared in that case.
            if (saus.Length == 0)
			{
				HideParamChannels();
			}
			else
			{
				ShowParamChannels();
				dgvParamChannels.SuspendLayout();
				dgvParamChannels.Rows.Clear();
				// All rows are added in one call, then each row is filled. Min and max come from
				// the model node by slot index, not from the channel.
				dgvParamChannels.Rows.Add(saus.Length);
				for (Int32 i = 0; i < saus.Length; i++)
				{
					dgvParamChannels.Rows[i].Selected = false;
					dgvParamChannels.Rows[i].Cells[0].Value = i + 1;
					RegimeChannelNode chanNode = saus[i];
					if (chanNode != null)
					{
						dgvParamChannels.Rows[i].Cells[0].Tag = chanNode;
						dgvParamChannels.Rows[i].Cells[1].Value = chanNode.ChannelName;
						dgvParamChannels.Rows[i].Cells[2].Value = m_modelOnlineDeviceNode.GetSauMin(i);
						dgvParamChannels.Rows[i].Cells[3].Value = m_modelOnlineDeviceNode.GetSauMax(i);
                        dgvParamChannels.Rows[i].Cells[4].Value = chanNode.ASTD2PointNumber;
					}
				}
				dgvParamChannels.ResumeLayout();
			}

            // Like the other grids, the first row is preselected only in model mode.
            if (dgvParamChannels.Rows.Count > 0 && m_onlineDevNode == null)
                dgvParamChannels.Rows[0].Selected = true;

			cmnuParamChannels.Items.Clear();
			cmnuParamChannels.ImageList = m_Images16x16;

			foreach (PointNode pn in machModel.RegimePoints.PointNodes)
			{
				ModelPointNode mpn = pn.ModelPoint;
				RegimeChannelNode chanNode = (RegimeChannelNode) mpn.Channels[-1];
				String mnuEntry = chanNode.ChannelCode + " (" + chanNode.ChannelName + ")";

				ToolStripItem tsi = cmnuParamChannels.Items.Add(mnuEntry);
				tsi.Tag = chanNode;

				AddIconToImageList("PointPar");
				tsi.ImageKey = "PointPar";
			}

			ToolStripItem paramSeparator = cmnuParamChannels.Items.Add("-");
			paramSeparator.Tag = null;
			paramSeparator.Visible = false;
			{
				ToolStripItem tsi = cmnuParamChannels.Items.Add(ResourceLoaderStr.GetString("mnuEditDeleteText"));
				tsi.Tag = 1; // Просто признак для меню
				tsi.Visible = false;
			}

			UpdateContextMenuItems(cmnuParamChannels, dgvParamChannels);

			// Alignment depends on the final row counts, so it runs after all grids are filled.
			AlignChannelGrids();
			// Reset last, after all cells are filled and every CellValueChanged from filling has
			// fired.
			IsChanged = false;
		}

		/// <summary>
		/// Only the displayed name changes. The model node is left alone.
		/// </summary>
		public override void ObjectRenamed(String newName)
		{
            this.uscDevName.Caption = newName;
		}


		/// <summary>
		/// Writes the edited fields back and commits the model node. It returns true in every path.
		/// </summary>
		public override Boolean SaveDataTo(Object dataObject)
		{
			if (m_onlineDevNode != null)
			{
				OnlineDevice onlineDevice = m_onlineDevNode.DeviceProperties;
				onlineDevice.SerialNumber = txtSerialNumber.Text;
			    // The logical number is parsed from the text box.
			    // txtLogicalNumberChangedEventHandler only shows an error for invalid text; it
			    // does not block it.
			    onlineDevice.LogicalNumber = int.Parse(txtLogicalNumber.Text);

				if (m_modelOnlineDeviceNode.DevModelProperties.DeviceType != DataSourceTypes.TowerMonitor)
				{
					onlineDevice.Address = (Int32)nudAddress.Value;
					onlineDevice.Port = (Int32)nudPort.Value;
					// The baud rate is taken from the combo's text, so a typed value is saved as
					// well as a listed one.
					onlineDevice.BaudRate = int.Parse(cboSpeed.Text);

                    // Only the EtherNet group carries DNS and TCP/FTP ports.
                    // InitializeControlsForExtendedOnlineDevices has already required its
                    // DeviceProperties to be an ExtendedOnlineDevice.
                    if (m_onlineDevNode.DeviceGroup.Equals(DeviceGroups.EtherNet))
                    {
                        ExtendedOnlineDevice ext_device = onlineDevice as ExtendedOnlineDevice;
                        ext_device.DNS_Name = this.txt_DNS_Name.Text;
                        ext_device.TCP_Port = (int)nudTCP_Port.Value;
                        ext_device.FTP_Port = (int)nudFTP_Port.Value;
                    }
				}
				else
				{
					// Tower monitors store no serial connection, so address, port and baud rate
					// are all saved as 0.
					onlineDevice.Address = 0;
				    onlineDevice.Port = 0;
					onlineDevice.BaudRate = 0;
				}

				// The edited object is assigned back through the property setter.
				m_onlineDevNode.DeviceProperties = onlineDevice;
			}

			// For every non-tower device, each assigned vibro, tacho and SAU channel gets point
			// number -1. Point numbers therefore survive a save only for tower monitors, which are
			// the only devices that show the point-number column.
			if (m_modelOnlineDeviceNode != null && m_modelOnlineDeviceNode.DevModelProperties.DeviceType != DataSourceTypes.TowerMonitor)
			{
				foreach (ChannelNode chNode in m_modelOnlineDeviceNode.VibroChannels)
				{
					if (chNode != null)
						chNode.ASTD2PointNumber = -1;
				}

				foreach (TachoChannelNode chNode in m_modelOnlineDeviceNode.TachoChannels)
				{
					if (chNode != null)
						chNode.ASTD2PointNumber = -1;
				}

				foreach (RegimeChannelNode chNode in m_modelOnlineDeviceNode.SAUChannels)
				{
					if (chNode != null)
						chNode.ASTD2PointNumber = -1;
				}
			}

			// Commit pairs with the UnCommit in FreeDataLoaded.
			m_modelOnlineDeviceNode.Commit();

			return true;
		}

		/// <summary>
		/// Undoes the load. UnCommit runs only if a model node was loaded, then all node references
		/// are cleared so the page holds no model objects.
		/// </summary>
		public override void FreeDataLoaded()
		{
			if (m_modelOnlineDeviceNode != null)
			{
				m_modelOnlineDeviceNode.UnCommit();
				m_modelOnlineDeviceNode = null;
			}

			m_machModeElNode = null;
			m_onlineDevNode = null;
		}

		/// <summary>
		/// Checks the key first, so the icon is read from resources only once per key.
		/// </summary>
		private static void AddIconToImageList(String IconName)
		{
			if (!m_Images16x16.Images.ContainsKey(IconName))
				m_Images16x16.Images.Add(IconName, ResourceLoaderGra.GetIcon(IconName));
		}

		/// <summary>
		/// Also sets SelectedImageKey, so the icon stays the same when the node is selected.
		/// </summary>
		private static void AssignIconToTreeNode(String iconName, TreeNode treeNode)
		{
			if (!m_Images16x16.Images.ContainsKey(iconName))
				m_Images16x16.Images.Add(iconName, ResourceLoaderGra.GetIcon(iconName));

			treeNode.ImageKey = iconName;
			treeNode.SelectedImageKey = iconName;
		}

		/// <summary>
		/// Sets up online-device mode: fills serial and logical number, picks the connection layout
		/// from the device group, and locks the channel grids.
		/// </summary>
		private void MakeNotModelOnlineDevProp()
		{
			OnlineDevice onlineDevice = m_onlineDevNode.DeviceProperties;
			// The text is set before the handlers are attached, so the initial fill does not count
			// as a user change.
			txtSerialNumber.Text = onlineDevice.SerialNumber;
			txtSerialNumber.TextChanged += DataChangedEventHandler;
			txtSerialNumber.TextChanged += LimitedTextBoxTextChangedEventHandler;
            txtLogicalNumber.Text = onlineDevice.LogicalNumber.ToString();
            // Acyclic devices get the COM-style panel, except tower monitors, which show channels
            // only. EtherNet devices get the DNS/TCP/FTP panel. Any other group throws.
            switch (m_onlineDevNode.DeviceGroup)
            {
                case DeviceGroups.Acyclic:
                    InitializeControlsForOnlineDevices();
                    SetupControlsForDevice((m_onlineDevNode.ModelDevice.DevModelProperties.DeviceType).Equals(DataSourceTypes.TowerMonitor)
                        ? DesignSettings.ShowChannelsOnly
                        : DesignSettings.ShowChannelsAndCOMSettings
                    );
                    break;
                case DeviceGroups.EtherNet:
                    InitializeControlsForExtendedOnlineDevices();
                    SetupControlsForDevice(DesignSettings.ShowChannelsAndFTPSettings);
                    break;
                default:
                    throw new NotSupportedException("DPOnlineDevProp: Нет кода для работы с данной группой приборов");
            };

			// All three grids become read-only, lose their context menus and use the inherited
			// read-only cell color. In this mode channels can only be viewed.
			DataGridViewCellStyle dsStyle = new DataGridViewCellStyle {BackColor = s_ColorReadOnlyCell};

			dgvVibroChannels.ReadOnly = true;
			dgvVibroChannels.ContextMenuStrip = null;
			dgvVibroChannels.DefaultCellStyle = dsStyle;

			dgvParamChannels.ReadOnly = true;
			dgvParamChannels.ContextMenuStrip = null;
			dgvParamChannels.DefaultCellStyle = dsStyle;

			dgvTachoChannels.ReadOnly = true;
			dgvTachoChannels.ContextMenuStrip = null;
			dgvTachoChannels.DefaultCellStyle = dsStyle;
		}

        /// <summary>
        /// Fills and hooks the address, port and baud-rate controls. Tower monitors only get the
        /// channels-only layout and return before any handler is attached.
        /// </summary>
        private void InitializeControlsForOnlineDevices()
        {
            OnlineDevice onlineDevice = m_onlineDevNode.DeviceProperties;

            if (m_modelOnlineDeviceNode.DevModelProperties.DeviceType.Equals(DataSourceTypes.TowerMonitor))
            {
                SetupControlsForDevice(DesignSettings.ShowChannelsOnly);
                return;
            }

            txtLogicalNumber.Validating += DataValidatingEventHandler;
            txtLogicalNumber.TextChanged += DataChangedEventHandler;
            txtLogicalNumber.TextChanged += txtLogicalNumberChangedEventHandler;

            // NumericUpDown rejects values outside Minimum..Maximum, and the designer sets both
            // address and port to 0..128. Values are assigned before the handlers are hooked, so
            // they don't fire change events.
            nudAddress.Value = onlineDevice.Address;
            lblAddressROValue.Text = onlineDevice.Address.ToString();
            nudPort.Value = onlineDevice.Port;
            lblPortROValue.Text = onlineDevice.Port.ToString();

            cboSpeed.Text = onlineDevice.BaudRate.ToString();
            // The RO label copies the combo text, so read-only mode shows the same string that was
            // loaded.
            lblSpeedROValue.Text = cboSpeed.Text;

            nudAddress.Validating += DataValidatingEventHandler;
            nudAddress.TextChanged += DataChangedEventHandler;
            nudAddress.TextChanged += nudAddressChangedEventHandler;

            nudPort.Validating += DataValidatingEventHandler;
            nudPort.TextChanged += DataChangedEventHandler;
            nudPort.TextChanged += nudPortChangedEventHandler;

            cboSpeed.Validating += DataValidatingEventHandler;
            cboSpeed.TextChanged += DataChangedEventHandler;
            cboSpeed.TextChanged += cboSpeedChangedEventHandler;

            // These baud rates are suggestions. Any positive integer can be typed, and
            // cboSpeedChangedEventHandler validates it.
            cboSpeed.Items.AddRange("93750,115200,187500,230400,460800,500000".Split(','));
        }

        /// <summary>
        /// Adds the DNS and TCP/FTP port fields on top of the common setup. It throws if the device
        /// object is not an ExtendedOnlineDevice.
        /// </summary>
        private void InitializeControlsForExtendedOnlineDevices()
        {
            InitializeControlsForOnlineDevices();
            
            ExtendedOnlineDevice ext_device = m_onlineDevNode.DeviceProperties as ExtendedOnlineDevice;
            if (ext_device == null)
                throw new NotImplementedException("DPOnlineDevProp: Ошибка преобразования типа.");

            // The range is widened before the values are set. The designer Maximum is 128, so
            // assigning 30000 or a stored port first would be rejected.
            this.nudTCP_Port.Minimum = MIN_PORT_NUMBER;
            this.nudTCP_Port.Maximum = MAX_PORT_NUMBER;
            this.nudFTP_Port.Minimum = MIN_PORT_NUMBER;
            this.nudFTP_Port.Maximum = MAX_PORT_NUMBER;
            
            // A negative stored port means unset, so the defaults apply. For example, TCP_Port -1
            // shows 30000 and FTP_Port -1 shows 21. The RO labels copy the resulting values.
            this.nudTCP_Port.Value = ext_device.TCP_Port < 0 ? DEFAULT_TCP_PORT_NUMBER : ext_device.TCP_Port;
            this.lblTCP_Port.Text = this.nudTCP_Port.Value.ToString();
            this.nudFTP_Port.Value = ext_device.FTP_Port < 0 ? DEFAULT_FTP_PORT_NUMBER : ext_device.FTP_Port;
            this.lblFTP_Port.Text = this.nudFTP_Port.Value.ToString();
            this.txt_DNS_Name.Text = ext_device.DNS_Name;
            this.lbl_DNS_NameDescription.Text = ext_device.DNS_Name;

            // The same validating and change handlers go on the DNS box and both port editors.
            Control[] event_supply_control_array = 
                            new Control[]{this.txt_DNS_Name, this.nudTCP_Port, this.nudFTP_Port};
            foreach (Control current_control in event_supply_control_array)
            {
                current_control.Validating += DataValidatingEventHandler;
                current_control.TextChanged += DataChangedEventHandler;
            }

            // Reuses the port handler, which checks the sender's own Maximum (65536 here).
            this.nudTCP_Port.TextChanged += nudPortChangedEventHandler;
            this.nudFTP_Port.TextChanged += nudPortChangedEventHandler;
            
            this.txt_DNS_Name.TextChanged += LimitedTextBoxTextChangedEventHandler;
            this.txt_DNS_Name.TextChanged += this.txt_DNS_Name_ChangedEventHandler;
            this.txt_DNS_Name.LostFocus += this.txt_DNS_Name_ChangedEventHandler;
            // Runs the DNS check once right away, so an empty stored name is flagged before the
            // user types anything.
            this.txt_DNS_Name_ChangedEventHandler(this.txt_DNS_Name, EventArgs.Empty);
        }

		/// <summary>
		/// Enables or disables each channel entry of a tacho or parameter menu. An entry is
		/// disabled, with a tooltip, when its channel's LocalGuid matches a channel in the given
		/// grid, in the vibro grid, or in the list bound by other devices. Entries without a
		/// ChannelNode tag (separator, delete) are skipped. For example, if tacho channel T sits in
		/// row 2, T's menu entry is grayed with the already-linked text.
		/// </summary>
		private void UpdateContextMenuItems(ToolStrip cmnuChannels, DataGridView dgvChannels)
		{
			String message = String.Empty;
			String tooltip = String.Empty;
			List<ChannelNode> disableChennelNode = new List<ChannelNode>();

			// The menu instance decides which list of bound channels is collected and which text
			// is shown.
			if (cmnuChannels == cmnuTachoChannels)
			{
				GetToBeDisabledTachoChannels(disableChennelNode);
				message = ResourceLoaderStr.GetString("DPMachineOnlineDev_RotationAlreadyLinked");
				tooltip = ResourceLoaderStr.GetString("DPMachineOnlineDev_RotationAlreadyLinked");
			}
			else if (cmnuChannels == cmnuParamChannels)
			{
				GetToBeDisabledRegimeChannels(disableChennelNode);
				message = ResourceLoaderStr.GetString("DPMachineOnlineDev_RegimeParameterAlreadyLinked");
				tooltip = ResourceLoaderStr.GetString("DPMachineOnlineDev_RegimeParameterAlreadyLinked");
			}

			foreach (ToolStripItem tsItem in cmnuChannels.Items)
			{
				if (tsItem.Tag is ChannelNode)
				{

					ChannelNode sourceChannelNode = (ChannelNode) tsItem.Tag;

					tsItem.Enabled = true;

					foreach (DataGridViewRow dr in dgvChannels.Rows)
					{
						ChannelNode chNode = null;
						if (dr.Cells[0].Tag is ChannelNode)
							chNode = (ChannelNode) dr.Cells[0].Tag;

						if (chNode != null && chNode.LocalGuid == sourceChannelNode.LocalGuid)
						{
							tsItem.Enabled = false;
							tsItem.ToolTipText = message;
						}
					}

					foreach (DataGridViewRow dr in dgvVibroChannels.Rows)
					{
						ChannelNode chNode = null;
						if (dr.Cells[0].Tag is ChannelNode)
							chNode = (ChannelNode) dr.Cells[0].Tag;

						if (chNode != null && chNode.LocalGuid == sourceChannelNode.LocalGuid)
						{
							tsItem.Enabled = false;
							tsItem.ToolTipText = message;
						}
					}

					foreach (ChannelNode node in disableChennelNode)
					{
						if(node.LocalGuid == sourceChannelNode.LocalGuid)
						{
							tsItem.Enabled = false;
							tsItem.ToolTipText = tooltip;
						}
					}
				}
			}
		}

		/// <summary>
		/// Walks the popup tree's top-level nodes and stops once one of them reports a match.
		/// </summary>
		private void MemoFirstAssignChannelElement(TreeViewSelectorBase tresChannels)
		{
			foreach (TreeNode tnNode in tresChannels.TreeView.Nodes)
			{
				if (SearchFirstAssignChannelElement(tnNode))
					break;
			}
		}

		/// <summary>
		/// Marks every child of a machine element node as incompatible with gray text, a warning
		/// icon and a tooltip. The element node itself keeps its look. Other tag types are ignored.
		/// </summary>
		private static void DisableIncompatibleConfiguredElement(TreeNode treeNode)
		{
			if (!(treeNode.Tag is MachineModelElementNode))
				return;

			foreach (TreeNode node in treeNode.Nodes)
			{
				node.ForeColor = SystemColors.GrayText;
				node.ToolTipText = ResourceLoaderStr.GetString("DPMachineOnlineDev_DiffConfiguration");
				AssignIconToTreeNode("Point_Warned", node);
			}
		}

		/// <summary>
		/// Two elements are compatible when the WaveNode of the first channel of the first point
		/// has the same unit, high frequency and sample count in both. "First" means the first
		/// entry the dictionaries enumerate. For example, a reference at 1000 Hz with 2048 samples
		/// and a candidate at 1000 Hz with 4096 samples gives false. With no reference element, the
		/// result is true.
		/// </summary>
		private static Boolean IsCompatibleConfiguration(MachineModelElementNode machModelElNodeMemo,
														 MachineModelElementNode machModelElNode)
		{
			if (machModelElNodeMemo == null)
				return true;

			PointNode pointNode = null;
			ChannelNode chanNode = null;

			// The loop breaks right away; it only picks the first entry.
			foreach (KeyValuePair<Guid, PointNode> kvPoint in machModelElNodeMemo.Points)
			{
				pointNode = kvPoint.Value;
				break;
			}

			foreach (KeyValuePair<Guid, ChannelNode> kvChannels in pointNode.ModelPoint.Channels)
			{
				chanNode = kvChannels.Value;
				break;
			}

			//chanNode выбранного "старого" сигнала характерного параметра
			WaveNode wvnMemo = chanNode.Signal as WaveNode;
			// The reference signal's settings are kept before the two locals are reused for the
			// candidate element.
			UnitTypes unit = wvnMemo.WProperties.UnitType;
			Single hfrec = wvnMemo.WProperties.HighFrequency;
			Int32 samples = wvnMemo.WProperties.Samples;


			pointNode = null;
			chanNode = null;

			foreach (KeyValuePair<Guid, PointNode> kvPoint in machModelElNode.Points)
			{
				pointNode = kvPoint.Value;
				break;
			}

			foreach (KeyValuePair<Guid, ChannelNode> kvChannels in pointNode.ModelPoint.Channels)
			{
				chanNode = kvChannels.Value;
				break;
			}

			//chanNode "нового" сигнала характерного параметра
			WaveNode wvn = chanNode.Signal as WaveNode;

			UnitTypes curUnit = wvn.WProperties.UnitType;
			Single curHfrec = wvn.WProperties.HighFrequency;
			Int32 curSamples = wvn.WProperties.Samples;

			//единицы измерения должны быть одинаковыми
			if (unit != curUnit)
				return false;

			//максимальная частота должна быть одинаковой
			if (hfrec != curHfrec)
				return false;

			//количество точек должно быть одинаковым
			if (samples != curSamples)
				return false;

			// Reached only when unit, frequency and sample count all match.
			return true;
		}

		/// <summary>
		/// Recurses into the children first; the child calls can set m_machModeElNode as a side
		/// effect. It returns true only when this node's own tag is a channel whose LocalGuid is
		/// found in the vibro grid. The element is then stored as the reference.
		/// </summary>
		private Boolean SearchFirstAssignChannelElement(TreeNode treeNode)
		{
			foreach (TreeNode node in treeNode.Nodes)
				SearchFirstAssignChannelElement(node);

			if (treeNode.Tag is ChannelNode)
			{
				ChannelNode chanNode = (ChannelNode) treeNode.Tag;

				foreach (DataGridViewRow dr in dgvVibroChannels.Rows)
				{
					ChannelNode chNode = null;
					if (dr.Cells[0].Tag is ChannelNode)
						chNode = (ChannelNode) dr.Cells[0].Tag;

					if (chNode != null && chNode.LocalGuid == chanNode.LocalGuid)
					{
						// Walks up from the channel to its model point, then to the point, then to
						// the machine element that owns it.
						ModelPointNode pointNode = chNode.ParentModelPoint;
						PointNode refNode = pointNode.ParentPoint;
						m_machModeElNode = refNode.ParentMachineElement;
						return true;
					}
				}
			}

			return false;
		}

		/// <summary>
		/// Recomputes the grayed state of the whole popup tree. It clears the reference element,
		/// finds it again for 2060/2160 devices, collects channels bound elsewhere (for the vibro
		/// popup only), then updates each top-level node.
		/// </summary>
		private void UpdatePopupTreeViewNodes(TreeViewSelectorBase tresChannels, DataGridView dgvChannels)
		{
			m_machModeElNode = null;

			//if для устройств 2060 и 2160 обнуляется сравнение. Так как необходимо для всех
			//элементов узлов searchFirstAssignChannelElement записать первое зачение curMachModelElNode
			//при котором прибор был успешно сохранен в конфигурацию.
			if (m_is2060or2160)
				MemoFirstAssignChannelElement(m_PopupTreeViewVibro);

			List<ChannelNode> disableChennelNode = new List<ChannelNode>();
			if (tresChannels == m_PopupTreeViewVibro)
				GetToBeDisabledVibroChannels(disableChennelNode);

			// Every top-level node is processed, including the regime-parameter group whose tag is
			// Guid.Empty.
			foreach (TreeNode tnNode in tresChannels.TreeView.Nodes)
				UpdatePopupTreeViewNode(tnNode, dgvChannels, disableChennelNode);
		}

		/// <summary>
		/// An incompatible element has its children grayed and is not descended into. Otherwise
		/// children are processed first. A channel node is reset to normal and grayed again if it
		/// is in the given grid (matched by LocalGuid), in the parameter grid (matched by
		/// reference), or in the bound list.
		/// </summary>
		private void UpdatePopupTreeViewNode(TreeNode treeNode, DataGridView dgvChannels, IEnumerable<ChannelNode> lstdisableChennelNode)
		{
			if ((treeNode.Tag is MachineModelElementNode) && (!IsCompatibleConfiguration(m_machModeElNode, (MachineModelElementNode) treeNode.Tag)))
			{
				DisableIncompatibleConfiguredElement(treeNode);
				return;
			}

			foreach (TreeNode node in treeNode.Nodes)
				UpdatePopupTreeViewNode(node, dgvChannels, lstdisableChennelNode);

			if (treeNode.Tag is ChannelNode)
			{
				ChannelNode chanNode = (ChannelNode) treeNode.Tag;

				treeNode.ForeColor = SystemColors.ControlText;
				treeNode.ToolTipText = "";

				// A channel under a machine element uses the "Point" icon and the different-point
				// message. A channel under the regime group uses "PointPar" and the already-linked
				// message. The disabled icon key adds "_Disabled" to either name.
				String iconName = treeNode.Parent.Tag is MachineModelElementNode ? "Point" : "PointPar";
				String message = treeNode.Parent.Tag is MachineModelElementNode ? "DPMachineOnlineDev_DiffPoint" : "DPMachineOnlineDev_RegimeParameterAlreadyLinked";
				AssignIconToTreeNode(iconName, treeNode);

				foreach (DataGridViewRow dr in dgvChannels.Rows)
				{
					// The text is reset before these checks, so a channel freed since the last
					// update turns normal again.
					ChannelNode chNode = dr.Cells[0].Tag as ChannelNode;

					if (chNode != null && chNode.LocalGuid == chanNode.LocalGuid)
					{
						treeNode.ForeColor = SystemColors.GrayText;
						AssignIconToTreeNode(iconName + "_Disabled", treeNode);
						treeNode.ToolTipText = ResourceLoaderStr.GetString(message);
					}
				}

				foreach (DataGridViewRow dr in dgvParamChannels.Rows)
				{
					ChannelNode chNode = dr.Cells[0].Tag as ChannelNode;

					if (chNode != null && chNode == chanNode)
					{
						treeNode.ForeColor = SystemColors.GrayText;
						AssignIconToTreeNode(iconName + "_Disabled", treeNode);
						treeNode.ToolTipText = ResourceLoaderStr.GetString(message);
					}
				}

				foreach (ChannelNode node in lstdisableChennelNode)
				{
					if(node.LocalGuid == chanNode.LocalGuid)
					{
						treeNode.ForeColor = SystemColors.GrayText;
						AssignIconToTreeNode(iconName + "_Disabled", treeNode);
						treeNode.ToolTipText = ResourceLoaderStr.GetString(message);
					}
				}
			}
		}

		/// <summary>
		/// Collects vibro-tree channels that may not be picked for this device. These are every
		/// RegimeChannelNode in any device's SAU slots, including this device. For other devices
		/// they also include every vibro channel on the model point of each vibro channel they use,
		/// and regime channels placed in their vibro slots. So one vibro channel of a point taken
		/// by another device blocks all vibro channels of that point here.
		/// </summary>
		private void GetToBeDisabledVibroChannels(ICollection<ChannelNode> channelsToBeDisabledList)
		{
			MachineModelNode machModelNode = m_modelOnlineDeviceNode.ParentMachineModel;

			foreach (KeyValuePair<Guid, ModelOnlineDeviceNode> mod in machModelNode.ModelOnlineDevices)
			{
				ModelOnlineDeviceNode modOnlineDeviceNode = mod.Value;

				foreach (ChannelNode regimeChannel in modOnlineDeviceNode.SAUChannels)
				{
					RegimeChannelNode regChannelNode = regimeChannel as RegimeChannelNode;
					if (regChannelNode != null)
						channelsToBeDisabledList.Add(regChannelNode);
				}

				if (m_modelOnlineDeviceNode != modOnlineDeviceNode)
				{
					foreach (ChannelNode channelNode in modOnlineDeviceNode.VibroChannels)
					{
						// A type test, so null slots in VibroChannels are skipped.
						if (channelNode is VibroChannelNode)
						{
							ModelPointNode modelPoint = channelNode.ParentModelPoint;

							foreach (KeyValuePair<Guid, ChannelNode> chanNode in modelPoint.Channels)
							{
								ChannelNode cn = chanNode.Value;

								if (cn is VibroChannelNode)
									channelsToBeDisabledList.Add(cn);
							}
						}

						if (channelNode is RegimeChannelNode)
							channelsToBeDisabledList.Add(channelNode);
					}
				}
			}
		}

		/// <summary>
		/// Collects tacho channels blocked for this device: every tacho channel on the model point
		/// of each tacho channel used by another device. This device's own assignments are checked
		/// through the grid instead.
		/// </summary>
		private void GetToBeDisabledTachoChannels(ICollection<ChannelNode> channelsToBeDisabledList)
		{
			MachineModelNode machModelNode = m_modelOnlineDeviceNode.ParentMachineModel;

			foreach (KeyValuePair<Guid, ModelOnlineDeviceNode> mod in machModelNode.ModelOnlineDevices)
			{
				ModelOnlineDeviceNode modOnlineDeviceNode = mod.Value;

				if (m_modelOnlineDeviceNode != modOnlineDeviceNode)
				{
					foreach (TachoChannelNode channelNode in modOnlineDeviceNode.TachoChannels)
					{
						if (channelNode != null)
						{
							ModelPointNode modelPoint = channelNode.ParentModelPoint;

							foreach (KeyValuePair<Guid, ChannelNode> chanNode in modelPoint.Channels)
							{
								ChannelNode cn = chanNode.Value;
								if (cn is TachoChannelNode)
									channelsToBeDisabledList.Add(cn);
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Collects regime channels blocked for the parameter menu. From every device, this one
		/// included, it takes all regime channels on points whose regime channel sits in a vibro
		/// slot. From other devices it also takes all regime channels on points of their SAU
		/// channels. A regime channel added to this device's vibro grid therefore cannot also go
		/// into its parameter grid.
		/// </summary>
		private void GetToBeDisabledRegimeChannels(ICollection<ChannelNode> channelsToBeDisabledList)
		{
			MachineModelNode machModelNode = m_modelOnlineDeviceNode.ParentMachineModel;

			foreach (KeyValuePair<Guid, ModelOnlineDeviceNode> mod in machModelNode.ModelOnlineDevices)
			{
				ModelOnlineDeviceNode modOnlineDeviceNode = mod.Value;

				foreach (ChannelNode regimeChannel in modOnlineDeviceNode.VibroChannels)
				{
					RegimeChannelNode regChannelNode = regimeChannel as RegimeChannelNode;
					if (regChannelNode != null)
					{
						ModelPointNode modelPoint = regChannelNode.ParentModelPoint;

						foreach (KeyValuePair<Guid, ChannelNode> chanNode in modelPoint.Channels)
						{
							ChannelNode cn = chanNode.Value;
							if (cn is RegimeChannelNode)
								channelsToBeDisabledList.Add(cn);
						}
					}
				}

				if (m_modelOnlineDeviceNode != modOnlineDeviceNode)
				{
					foreach (RegimeChannelNode channelNode in modOnlineDeviceNode.SAUChannels)
					{
						if (channelNode != null)
						{
							ModelPointNode modelPoint = channelNode.ParentModelPoint;

							foreach (KeyValuePair<Guid, ChannelNode> chanNode in modelPoint.Channels)
							{
								ChannelNode cn = chanNode.Value;
								if (cn is RegimeChannelNode)
									channelsToBeDisabledList.Add(cn);
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Rebuilds the vibro popup tree for the current device. It lists matching machine elements
		/// with their wave-signal channels in configured order, adds a regime-parameter group for
		/// AMS and tower devices, and then applies the graying.
		/// </summary>
		private void InitializeVibroChannelsSelection()
		{
			m_ShowPopupTree = false;

			// Clicking a tree node assigns it to the selected row. The popup button removes the
			// row's channel.
			m_PopupTreeViewVibro.TreeNodeClickHandler = AddVibroChannel;
			m_PopupTreeViewVibro.ButtonClickHandler = RemoveVibroChannel;

			m_PopupTreeViewVibro.TreeView.ImageList = m_Images16x16;
			m_PopupTreeViewVibro.TreeView.ShowNodeToolTips = true;
			m_PopupTreeViewVibro.TreeView.ShowLines = true;
			m_PopupTreeViewVibro.TreeView.ShowRootLines = false;
			m_PopupTreeViewVibro.ButtonText = ResourceLoaderStr.GetString("butRemoveText");

			TreeNodeCollection treeNodes = m_PopupTreeViewVibro.TreeView.Nodes;
			treeNodes.Clear();
			MachineModelNode machModelNode = m_modelOnlineDeviceNode.ParentMachineModel;
			MachineModelElementsNode machModelElsNode = machModelNode.Elements;
			DataSourceTypes devType = m_modelOnlineDeviceNode.DevModelProperties.DeviceType;

			m_is2060or2160 = (devType == DataSourceTypes.Nimbus2060 || devType == DataSourceTypes.Nimbus2160);

			// Elements go into an array by OrderNumer - 1, so the tree follows the configured
			// order, not dictionary order. OrderNumer values must be 1..Count. For example,
			// elements numbered 2 and 1 end up as [element 1, element 2].
			MachineModelElementNode[] machModelElNode = new MachineModelElementNode[machModelElsNode.Count];
			foreach (KeyValuePair<Guid, MachineModelElementNode> mdr in machModelElsNode)
			{
				MachineModelElementNode curMachModelElNode = mdr.Value;

				machModelElNode[curMachModelElNode.MMEProperties.OrderNumer - 1] = curMachModelElNode;
			}

			foreach (MachineModelElementNode curMachModelElNode in machModelElNode)
			{
				ElementModelNode elNode = curMachModelElNode.Model;
				DataSourceTypes elType = elNode.ElementModelPropertes.DeviceType;
				// An element counts as having an online source when its own type belongs to the
				// Acyclic device group.
				Boolean elHavingOnline = RefTable.DeviceTypes.GetDeviceType(elType).DeviceGroupID == DeviceGroups.Acyclic;

				// An element appears when its type equals the device type. A tower monitor also
				// accepts every element whose type is in the Acyclic group.
				if (elType == devType || (devType == DataSourceTypes.TowerMonitor && elHavingOnline))
				{
					TreeNode tn = treeNodes.Add(curMachModelElNode.MMEProperties.Name);
					tn.Tag = curMachModelElNode;
					AssignIconToTreeNode(curMachModelElNode.IconName, tn);

					PointNode[] pntNode = new PointNode[curMachModelElNode.Points.Count];

					foreach (KeyValuePair<Guid, PointNode> ptd in curMachModelElNode.Points)
					{
						PointNode curPntNode = ptd.Value;
						// Points are ordered the same way by PointOrderNumber - 1, and channels
						// below by OrderNumer - 1.
						pntNode[curPntNode.ModelPoint.MPointProperties.PointOrderNumber - 1] = curPntNode;
					}

					foreach (PointNode pn in pntNode)
					{
						ChannelNode[] chanNodes = new ChannelNode[pn.ModelPoint.Channels.Count];

						foreach (KeyValuePair<Guid, ChannelNode> dd in pn.ModelPoint.Channels)
						{
							ChannelNode curChanNode = dd.Value;
							chanNodes[curChanNode.ChProperties.OrderNumer - 1] = curChanNode;
						}

						foreach (ChannelNode chanNode in chanNodes)
						{
							// Only channels whose signal is a WaveNode are offered. A point
							// without any still gets no node, but its element node stays.
							if (chanNode.Signal is WaveNode)
							{
								m_ShowPopupTree = true;
								String text = chanNode.ChannelCode + " (" + chanNode.ChannelName + ")";
								TreeNode subNode = tn.Nodes.Add(text, text);
								subNode.Tag = chanNode;
							}
						}
					}
				}
			}

			// AMS and tower devices may also take regime parameters as vibro channels. They appear
			// under a group node tagged Guid.Empty, which is not a MachineModelElementNode, so the
			// compatibility check skips it.
			if (m_modelOnlineDeviceNode.DevModelProperties.DeviceType == DataSourceTypes.AMS || m_modelOnlineDeviceNode.DevModelProperties.DeviceType == DataSourceTypes.TowerMonitor)
			{
				if (machModelNode.RegimePoints.Count > 0)
				{
					TreeNode tn = treeNodes.Add(ResourceLoaderStr.GetString("DPMachineRegimeParamsCaption"));
					tn.Tag = Guid.Empty;
					AssignIconToTreeNode("RegimeParameters", tn);

					foreach (PointNode pNode in machModelNode.RegimePoints.PointNodes)
					{
						ChannelNode chanNode = pNode.ModelPoint.Channels[-1];
						m_ShowPopupTree = true;
						String text = chanNode.ChannelCode + " (" + chanNode.ChannelName + ")";
						TreeNode subNode = tn.Nodes.Add(text, text);
						subNode.Tag = chanNode;
					}
				}
			}

			// Graying needs the grid contents, so it runs after LoadDataFrom has filled the vibro
			// grid.
			UpdatePopupTreeViewNodes(m_PopupTreeViewVibro, dgvVibroChannels);
		}

		/// <summary>
		/// Shows the serial field and stacks the panels for the chosen layout. The channel panel
		/// always goes under the last visible panel, or to the connection panel's top when no
		/// connection panel is shown. Unknown values throw.
		/// </summary>
		private void SetupControlsForDevice(DesignSettings fShowConnectionParams)
		{
			lblSerialNumber.Visible = true;
			txtSerialNumber.Visible = true;

			switch (fShowConnectionParams)
			{
				case DesignSettings.ShowChannelsOnly:
					txtLogicalNumber.Visible = false;
					lblLogicalNumber.Visible = false;
					panConnectionParams.Visible = false;
					panelConnectionFTP_Params.Visible = false;
					panChannels.Top = panConnectionParams.Top;
					break;

				case DesignSettings.ShowAll:
					txtLogicalNumber.Visible = true;
					lblLogicalNumber.Visible = true;
					panConnectionParams.Visible = true;
					panelConnectionFTP_Params.Visible = false;
					// The FTP panel is hidden here but placed under the COM panel, so the channel
					// panel starts below both.
					this.panelConnectionFTP_Params.Top = this.panConnectionParams.Bottom;
					panChannels.Top = this.panelConnectionFTP_Params.Bottom;
					break;

				case DesignSettings.ShowChannelsAndCOMSettings:
					txtLogicalNumber.Visible = true;
					lblLogicalNumber.Visible = true;
					panConnectionParams.Visible = true;
					panelConnectionFTP_Params.Visible = false;
					panChannels.Top = panConnectionParams.Bottom;
					break;

                case DesignSettings.ShowChannelsAndFTPSettings:
                    txtLogicalNumber.Visible = true;
                    lblLogicalNumber.Visible = true;
                    panConnectionParams.Visible = false;
                    panelConnectionFTP_Params.Visible = true;
                    // The FTP panel takes the COM panel's slot, so no gap is left for the hidden
                    // COM panel.
                    this.panelConnectionFTP_Params.Top = this.panConnectionParams.Top;
                    panChannels.Top = this.panelConnectionFTP_Params.Bottom;
                    break;

				default: throw new NotSupportedException("DPOnlineDevProp.SetupControlsForDevice - нет кода для обработки значения.");
			}
			// The first call moves every stacked control up 25 px. This runs after the positions
			// above are set, so the relative stacking is kept.
			if (m_FirstReallocateControls)
			{
				m_FirstReallocateControls = false;
				
				txtSerialNumber.Top -= 25;
				lblSerialNumber.Top -= 25;
				txtLogicalNumber.Top -= 25;
				lblLogicalNumber.Top -= 25;
				panConnectionParams.Top -= 25;
				panelConnectionFTP_Params.Top -= 25;
                panChannels.Top -= 25;
			}
			// Forces a repaint after the layout change.
			this.Update();
		}

        /// <summary>
        /// Скрывает линию конфигурации и оставляет только добавление каналов.
        /// </summary>
        private void SetupControlsForDeviceModel()
        {
            lblSerialNumber.Visible = false;
            txtSerialNumber.Visible = false;
            lblLogicalNumber.Visible = false;
            txtLogicalNumber.Visible = false;
            panConnectionParams.Visible = false;
            panelConnectionFTP_Params.Visible = false;
            // With the connection panels hidden, the channel panel moves up to the connection
            // panel's top.
            this.panChannels.Top = this.panConnectionParams.Top;
            this.Update();
        }

		/// <summary>
		/// Hides the parameter grid, its label, range header and line together, so no header is
		/// left floating without its grid.
		/// </summary>
		private void HideParamChannels()
		{
			lblParamChannels.Visible = false;
			dgvParamChannels.Visible = false;
			lblParamChRange.Visible = false;
			lblLine3.Visible = false;
		}

		private void ShowParamChannels()
		{
			lblParamChannels.Visible = true;
			dgvParamChannels.Visible = true;
			lblParamChRange.Visible = true;
			lblLine3.Visible = true;
		}

		/// <summary>
		/// Fits the vibro and tacho grids to their rows, stacks the tacho grid under the vibro
		/// grid, stretches the parameter grid over both, and centers the range header over the Min
		/// and Max columns.
		/// </summary>
		private void AlignChannelGrids()
		{
			DataGridViewTools.AlignDataGridViewHeightToRowsHeight(dgvVibroChannels);

			// Align Tachos Label & Tachos Grid
			lblTachoChannels.Top = dgvVibroChannels.Bottom + 7;
			// Uses the same gap as between the vibro label and its grid. With the designer values
			// the label ends at 10 + 13 = 23 and the grid starts at 26, so the gap is 3 px.
			dgvTachoChannels.Top = lblTachoChannels.Bottom + (dgvVibroChannels.Top - lblVibroChannels.Bottom);

			// Align Tachos Grid Height
			DataGridViewTools.AlignDataGridViewHeightToRowsHeight(dgvTachoChannels);

			// Align Regimes Grid
			dgvParamChannels.Height = dgvTachoChannels.Bottom - dgvVibroChannels.Top;

			// BorderWidths returns the left, top, right and bottom border widths in X, Y, Width
			// and Height, so Left here is the left border width.
			Rectangle cr = ((TDataGridViewColumnHeaderCell)colParamChMin.HeaderCell).GetColumnHeaderBorderWidths();

			Int32 borderWidth = cr.Left;

		    // Row index -1 gives the header cell of column 2 (Min). The label starts at that
		    // header's left edge plus its left border.
		    this.lblLine3.Left = this.lblParamChRange.Left = dgvParamChannels.Left +
		                                                     dgvParamChannels.GetCellDisplayRectangle(2, -1, true).Left + borderWidth;
			
            // The width covers both columns less the Min left border and the Max right border.
            // With 65 px columns and 1 px borders that gives 65 + 65 - 1 - 1 = 128.
            this.lblLine3.Width = this.lblParamChRange.Width = colParamChMin.Width + colParamChMax.Width -
			                                             borderWidth - ((TDataGridViewColumnHeaderCell)colParamChMax.HeaderCell).GetColumnHeaderBorderWidths().Width;
		}

		/// <summary>
		/// Selects the clicked row and places the popup near the click. The Remove button shows
		/// only for an assigned row. The popup is kept inside the screen working area and shown
		/// only if the tree has channels.
		/// </summary>
		private void ShowPopupTreeViewVibro(Int32 nRow, Int32 nCol, Int32 x, Int32 y)
		{
			dgvVibroChannels.Rows[nRow].Selected = true;
			dgvVibroChannels.Rows[nRow].Cells[nCol].Selected = true;

			m_PopupTreeViewVibro.ButtonVisible = (dgvVibroChannels.Rows[nRow].Cells[0].Tag != null);

            Rectangle r = dgvVibroChannels.GetCellDisplayRectangle(nCol, nRow, true);

            // The popup is narrower than the grid by two widths of the first column. With the
            // default 250 px grid and 30 px number column, that is 250 - 60 = 190 px.
            m_PopupTreeViewVibro.Width = dgvVibroChannels.Width - 2 * dgvVibroChannels.GetCellDisplayRectangle(0, 0, true).Width;

            m_PopupTreeViewVibro.Location =
                dgvVibroChannels.PointToScreen(new Point(r.Left + x - 10, r.Top + y + 5));

			// If out of the bottom margin then try to fit to up coordinate
			if (m_PopupTreeViewVibro.Bottom > SystemInformation.WorkingArea.Bottom)
			{
				// If there is room above, the popup flips upward by its own height. Otherwise its
				// height shrinks by the overflow.
				if (m_PopupTreeViewVibro.Top - m_PopupTreeViewVibro.Height > 0)
					m_PopupTreeViewVibro.Top -= m_PopupTreeViewVibro.Height;
				else
					m_PopupTreeViewVibro.Height -= m_PopupTreeViewVibro.Bottom - SystemInformation.WorkingArea.Bottom;
			}

			// If out of the right margin then try to fit to left coordinate
			if (m_PopupTreeViewVibro.Right > SystemInformation.WorkingArea.Right)
			{
				// The same rule applies horizontally: shift left by its width if that stays on
				// screen, otherwise narrow it.
				if (m_PopupTreeViewVibro.Left - m_PopupTreeViewVibro.Width > 0)
					m_PopupTreeViewVibro.Left -= m_PopupTreeViewVibro.Width;
				else
					m_PopupTreeViewVibro.Width -= m_PopupTreeViewVibro.Right - SystemInformation.WorkingArea.Right;
			}

			m_PopupTreeViewVibro.TreeView.ExpandAll();

			if (m_ShowPopupTree)
				m_PopupTreeViewVibro.Show();
		}

		/// <summary>
		/// Tree-click handler that puts a channel into the selected vibro row. It returns false
		/// when exactly one row is not selected, when the node is not a channel, or when the node
		/// is gray, since gray text is how the tree marks unavailable channels.
		/// </summary>
		private Boolean AddVibroChannel(TreeNode treeNode)
		{
			DataGridViewSelectedRowCollection selRows = dgvVibroChannels.SelectedRows;
			Int32 numSel = selRows.Count;
			if (numSel != 1)
				return false;

			DataGridViewRow dr = selRows[0];
			if (!(treeNode.Tag is ChannelNode))
				return false;

			if (treeNode.ForeColor == SystemColors.GrayText)
				return false;

			ChannelNode chanNode = (ChannelNode) treeNode.Tag;

			// Display values
			dr.Cells[0].Tag = chanNode;
			dr.Cells[1].Value = chanNode.ChannelCode;
			dr.Cells[2].Value = chanNode.ChannelName;


			// Inherits the point number from a channel already in this device on the same parent
			// point but with a different channel identifier. If several match, the last one wins;
			// if none, -1. For example, if channel X of point P holds 5 and channel Y of P is
			// added, Y's row gets 5.
			Int32 maxUseOfPoint = -1;
			Boolean checkPoinId;
			
			foreach (ChannelNode chNode in m_modelOnlineDeviceNode.VibroChannels)
			{
				if (chNode != null)
				{
					checkPoinId = ((StructNode)chNode.ParentModelPoint.ParentPoint).Identifier == ((StructNode) chanNode.ParentModelPoint.ParentPoint).Identifier;

					Boolean chType = chNode.ChProperties.Identifier != chanNode.ChProperties.Identifier;

						if (checkPoinId && chType)
				    {
					    maxUseOfPoint = chNode.ASTD2PointNumber;
				    }
				}
			}

			dr.Cells[3].Value = maxUseOfPoint;

			chanNode.ASTD2PointNumber = maxUseOfPoint;

			
			// The model slot index equals the row index, which keeps the grid and the
			// VibroChannels array aligned.
			m_modelOnlineDeviceNode.VibroChannels[dr.Index] = chanNode;

			// A vibro pick can take a regime parameter, so the parameter menu is refreshed along
			// with the tree.
			UpdatePopupTreeViewNodes(m_PopupTreeViewVibro, dgvVibroChannels);
			UpdateContextMenuItems(cmnuParamChannels, dgvParamChannels);

			// Grays the clicked node at once, so a second click on it is rejected by the color
			// check above.
			treeNode.ForeColor = SystemColors.GrayText;
			return true;
		}

		/// <summary>
		/// Clears the selected vibro row and its model slot. It does nothing when the slot is
		/// already empty or exactly one row is not selected. Focus goes back to the popup tree in
		/// every case.
		/// </summary>
		private void RemoveVibroChannel()
		{
			DataGridViewSelectedRowCollection selRows = dgvVibroChannels.SelectedRows;
			Int32 numSel = selRows.Count;
			if (numSel == 1)
			{
				DataGridViewRow dr = selRows[0];

				// Emptiness is read from the model slot, not from the row's tag. Both are kept in
				// step by index.
				ChannelNode chNode = m_modelOnlineDeviceNode.VibroChannels[dr.Index];
				if (chNode == null)
				{
					return;
				}

				dr.Cells[0].Tag = null;
				dr.Cells[1].Value = "";
				dr.Cells[2].Value = "";
				dr.Cells[3].Value = "";

				m_modelOnlineDeviceNode.VibroChannels[dr.Index] = null;

				UpdatePopupTreeViewNodes(m_PopupTreeViewVibro, dgvVibroChannels);
				UpdateContextMenuItems(cmnuParamChannels, dgvParamChannels);
			}

			m_PopupTreeViewVibro.TreeView.Select();
		}

		/// <summary>
		/// Clears the selected tacho row and model slot after resetting the channel's point number
		/// to -1. Without the reset, a channel picked again later would show its old number, since
		/// the menu handler copies ASTD2PointNumber into the row.
		/// </summary>
		private void RemoveTachoChannel()
		{
			DataGridViewSelectedRowCollection selRows = dgvTachoChannels.SelectedRows;
			Int32 numSel = selRows.Count;
			if (numSel != 1)
			{
				return;
			}

			DataGridViewRow dr = selRows[0];
		    TachoChannelNode tachoChNode = m_modelOnlineDeviceNode.TachoChannels[dr.Index];
			if (tachoChNode == null)
			{
				return;
			}

		    tachoChNode.ASTD2PointNumber = -1;

			dr.Cells[0].Tag = null;
			dr.Cells[1].Value = "";
			dr.Cells[2].Value = "";

			// The menu is refreshed from the already cleared grid. GetToBeDisabledTachoChannels
			// looks only at other devices, so clearing the slot afterwards does not change the
			// result.
			UpdateContextMenuItems(cmnuTachoChannels, dgvTachoChannels);

			m_modelOnlineDeviceNode.TachoChannels[dr.Index] = null;
		}

		/// <summary>
		/// Clears the selected parameter row and model slot after resetting its point number. The
		/// vibro tree is refreshed too, because regime channels also appear there.
		/// </summary>
		private void RemoveSAUChannel()
		{
			DataGridViewSelectedRowCollection selRows = dgvParamChannels.SelectedRows;
			Int32 numSel = selRows.Count;
			if (numSel != 1)
			{
				return;
			}

			DataGridViewRow dr = selRows[0];

		    RegimeChannelNode regChNode = m_modelOnlineDeviceNode.SAUChannels[dr.Index];
			if (regChNode == null)
			{
				return;
			}

		    regChNode.ASTD2PointNumber = -1;

			dr.Cells[0].Tag = null;
			dr.Cells[1].Value = "";
			dr.Cells[2].Value = "";
			dr.Cells[3].Value = "";
            dr.Cells[4].Value = "";

			UpdateContextMenuItems(cmnuParamChannels, dgvParamChannels);

		    m_modelOnlineDeviceNode.SAUChannels[dr.Index] = null;

		    UpdateContextMenuItems(cmnuParamChannels, dgvParamChannels);
		    UpdatePopupTreeViewNodes(m_PopupTreeViewVibro, dgvVibroChannels);
		}

	    /// <summary>
	    /// Shows or hides the three point-number columns at a fixed 120 px. The grids are widened
	    /// by the same amount, and the parameter grid moves right so it doesn't overlap the wider
	    /// left grids. For example, the vibro width goes 250 to 370 and the parameter left 270 to
	    /// 390.
	    /// </summary>
	    private void SwitchColumnASTD2PointNumber(bool showColumn)
	    {
            this.SuspendLayout();
	        this.colVibroASTD2PointNumber.Visible = showColumn;
            this.colVibroASTD2PointNumber.Width = 120;
            this.colVibroASTD2PointNumber.MinimumWidth = 120;
	        this.colTachoASTD2PointNumber.Visible = showColumn;
	        this.colTachoASTD2PointNumber.Width = 120;
	        this.colTachoASTD2PointNumber.MinimumWidth = 120;
            this.colSauASTD2PointNumber.Visible = showColumn;
            this.colSauASTD2PointNumber.Width = 120;
            this.colSauASTD2PointNumber.MinimumWidth = 120;

            if (showColumn)
            {
                this.dgvTachoChannels.Width = m_DefaultLeftDataGridsWidth + 120;
                this.dgvVibroChannels.Width = m_DefaultLeftDataGridsWidth + 120;
                this.dgvParamChannels.Width = m_DefaultSauDataGridWidth + 120;

                this.dgvParamChannels.Left = m_RegimeTableDefaultLeft + 120;
            }
            else
            {
                this.dgvVibroChannels.Width = m_DefaultLeftDataGridsWidth;
                this.dgvTachoChannels.Width = m_DefaultLeftDataGridsWidth;
                this.dgvParamChannels.Width = m_DefaultSauDataGridWidth;

                this.dgvParamChannels.Left = m_RegimeTableDefaultLeft;
            }

            this.lblParamChannels.Left = dgvParamChannels.Left;
            // The separator line ends at the parameter grid's right edge.
            this.lblLine2.Width = this.dgvParamChannels.Left + this.dgvParamChannels.Width;
            this.ResumeLayout();
	    }


		#region EventHandlers Of Vibro ChannelsGrid

		/// <summary>
		/// In model mode only, a right click on a data row opens the channel popup at the mouse
		/// position. Header clicks (row -1) and other buttons only focus the grid.
		/// </summary>
		private void dgvVibroChannels_CellMouseDown(Object sender, DataGridViewCellMouseEventArgs e)
		{
		    if (m_onlineDevNode != null)
		        return;

			dgvVibroChannels.Focus();

			Int32 nRow = e.RowIndex;
			Int32 nCol = e.ColumnIndex;
			if (nRow < 0 || e.Button != MouseButtons.Right)
			{
				return;
			}

			ShowPopupTreeViewVibro(nRow, nCol, e.X, e.Y);
		}

		/// <summary>
		/// Delete removes the selected row's channel. The Apps (menu) key opens the popup at column
		/// 1 with a 15 px offset. Both are ignored in online mode.
		/// </summary>
		private void dgvVibroChannels_KeyDown(Object sender, KeyEventArgs e)
		{
            if (m_onlineDevNode != null)
                return;
			if (e.KeyCode == Keys.Delete && m_onlineDevNode == null)
				RemoveVibroChannel();

			if (e.KeyCode == Keys.Apps && dgvVibroChannels.Focused)
			{
				DataGridViewSelectedRowCollection sr = dgvVibroChannels.SelectedRows;
				Int32 numSel = sr.Count;
				if (numSel != 1)
				{
					return;
				}

				DataGridViewRow dr = sr[0];

				ShowPopupTreeViewVibro(dr.Index, 1, 15, 15);
			}
		}

		/// <summary>
		/// Blocks edits on unassigned rows and remembers the point-number text (column 3) in case
		/// CellEndEdit has to restore it.
		/// </summary>
		private void dgvVibroChannels_CellBeginEdit(Object sender, DataGridViewCellCancelEventArgs e)
		{
			if (dgvVibroChannels.Rows[e.RowIndex].Cells[0].Tag == null)
			{
				e.Cancel = true;
				return;
			}

		    m_PrevASTD2PointNumber = "";

		    if (dgvVibroChannels.Rows[e.RowIndex].Cells[3].Value != null)
		        m_PrevASTD2PointNumber = dgvVibroChannels.Rows[e.RowIndex].Cells[3].Value.ToString();
		}

		#endregion

        #region EventHandlers of TachoGrid

        /// <summary>
        /// A channel entry assigns that tacho channel to the selected row and model slot, carrying
        /// over its stored point number. The delete entry (tag 1) removes the row's channel.
        /// Without exactly one selected row nothing happens.
        /// </summary>
        private void cmnuTachoChannels_ItemClicked(Object sender, ToolStripItemClickedEventArgs e)
        {
            ToolStripItem tsi = e.ClickedItem;

            DataGridViewSelectedRowCollection selRows = dgvTachoChannels.SelectedRows;
            Int32 numSel = selRows.Count;
            if (numSel != 1)
            {
                return;
            }

            DataGridViewRow dr = selRows[0];

            if (tsi.Tag is ChannelNode)
            {
                ChannelNode chNode = (ChannelNode)tsi.Tag;

                // Display values
                dr.Cells[0].Tag = chNode;
                dr.Cells[1].Value = chNode.ChannelName;
                dr.Cells[2].Value = chNode.ASTD2PointNumber;

                // Store node value
                m_modelOnlineDeviceNode.TachoChannels[dr.Index] = (TachoChannelNode)chNode;

                UpdateContextMenuItems(cmnuTachoChannels, dgvTachoChannels);

                // Disables the picked entry at once, on top of what the refresh just did.
                tsi.Enabled = false;
            }
            else if ((int)tsi.Tag == 1)
            {
                RemoveTachoChannel();
            }
        }

        /// <summary>
        /// Selects the clicked row with any mouse button. The last two menu items (separator and
        /// delete) are shown only when that row holds a channel. The count check skips menus that
        /// lack them.
        /// </summary>
        private void dgvTachoChannels_CellMouseDown(Object sender, DataGridViewCellMouseEventArgs e)
        {
            dgvTachoChannels.Focus();

            Int32 nRow = e.RowIndex;
            Int32 nCol = e.ColumnIndex;
            if (nRow < 0)
            {
                return;
            }

            dgvTachoChannels.Rows[nRow].Selected = true;
            dgvTachoChannels.Rows[nRow].Cells[nCol].Selected = true;

            if (dgvTachoChannels.Rows[nRow].Cells[0].Tag != null)
            {
                // For visible representing the context menu items
                Int32 count = cmnuTachoChannels.Items.Count;

                if (count > 1)
                {
                    cmnuTachoChannels.Items[count - 2].Visible = true;
                    cmnuTachoChannels.Items[count - 1].Visible = true;
                }
            }
            else
            {
                // For invisible representing the context menu items
                Int32 count = cmnuTachoChannels.Items.Count;

                if (count > 1)
                {
                    cmnuTachoChannels.Items[count - 2].Visible = false;
                    cmnuTachoChannels.Items[count - 1].Visible = false;
                }
            }
        }

        /// <summary>
        /// Delete removes only in model mode.
        /// </summary>
        private void dgvTachoChannels_KeyDown(Object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Delete && m_onlineDevNode == null)
                RemoveTachoChannel();
        }

        /// <summary>
        /// Blocks edits on unassigned rows and remembers the point-number text (column 2) for a
        /// possible restore.
        /// </summary>
        private void dgvTachoChannels_CellBeginEdit(Object sender, DataGridViewCellCancelEventArgs e)
        {
            if (dgvTachoChannels.Rows[e.RowIndex].Cells[0].Tag == null)
            {
                e.Cancel = true;
                return;
            }

            m_PrevASTD2PointNumber = "";

            if (dgvTachoChannels.Rows[e.RowIndex].Cells[2].Value != null)
                m_PrevASTD2PointNumber = dgvTachoChannels.Rows[e.RowIndex].Cells[2].Value.ToString();
        }

        #endregion

		#region EventHandlers Of Regime Grid

		/// <summary>
		/// A channel entry puts a regime channel into the selected row with a default range of 0 to
		/// 100, set in both the cells and the model by row index. The delete entry removes it. The
		/// vibro tree is refreshed because it lists regime channels too.
		/// </summary>
		private void cmnuParamChannels_ItemClicked(Object sender, ToolStripItemClickedEventArgs e)
		{
			ToolStripItem tsi = e.ClickedItem;

			DataGridViewSelectedRowCollection selRows = dgvParamChannels.SelectedRows;
			Int32 numSel = selRows.Count;
			if (numSel != 1)
			{
				return;
			}

			DataGridViewRow dr = selRows[0];
			if (tsi.Tag is ChannelNode)
			{
				ChannelNode chNode = (ChannelNode) tsi.Tag;

				// Display values
				dr.Cells[0].Tag = chNode;
				dr.Cells[1].Value = chNode.ChannelName;
				dr.Cells[2].Value = 0.0f;
				dr.Cells[3].Value = 100.0f;
                dr.Cells[4].Value = chNode.ASTD2PointNumber;

				m_modelOnlineDeviceNode.SetSauMin(dr.Index, 0);
				m_modelOnlineDeviceNode.SetSauMax(dr.Index, 100);

				// Store node value
				m_modelOnlineDeviceNode.SAUChannels[dr.Index] = (RegimeChannelNode) chNode;

				UpdateContextMenuItems(cmnuParamChannels, dgvParamChannels);
				UpdatePopupTreeViewNodes(m_PopupTreeViewVibro, dgvVibroChannels);

			    tsi.Enabled = false;
			}
			else if ((Int32) tsi.Tag == 1)
			{
				RemoveSAUChannel();
			}
		}

		/// <summary>
		/// Same row selection and delete-item visibility rule as the tacho grid.
		/// </summary>
		private void dgvParamChannels_CellMouseDown(Object sender, DataGridViewCellMouseEventArgs e)
		{
			dgvParamChannels.Focus();

			Int32 nRow = e.RowIndex;
			Int32 nCol = e.ColumnIndex;
			if (nRow < 0)
			{
				return;
			}

			dgvParamChannels.Rows[nRow].Selected = true;
			dgvParamChannels.Rows[nRow].Cells[nCol].Selected = true;

			if (dgvParamChannels.Rows[nRow].Cells[0].Tag != null)
			{
				// For visible representing the context menu items
				Int32 count = cmnuParamChannels.Items.Count;

				if (count > 1)
				{
					cmnuParamChannels.Items[count - 2].Visible = true;
					cmnuParamChannels.Items[count - 1].Visible = true;
				}
			}
			else
			{
				// For invisible representing the context menu items
				Int32 count = cmnuParamChannels.Items.Count;

				if (count > 1)
				{
					cmnuParamChannels.Items[count - 2].Visible = false;
					cmnuParamChannels.Items[count - 1].Visible = false;
				}
			}
		}

		/// <summary>
		/// Delete removes only in model mode.
		/// </summary>
		private void dgvParamChannels_KeyDown(Object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Delete && m_onlineDevNode == null)
				RemoveSAUChannel();
		}

		/// <summary>
		/// Blocks edits on unassigned rows and remembers the point-number text (column 4), which is
		/// the last column here.
		/// </summary>
		private void dgvParamChannels_CellBeginEdit(Object sender, DataGridViewCellCancelEventArgs e)
		{
			if (dgvParamChannels.Rows[e.RowIndex].Cells[0].Tag == null)
			{
				e.Cancel = true;
				return;
			}

		    m_PrevASTD2PointNumber = "";

            if (dgvParamChannels.Rows[e.RowIndex].Cells[4].Value != null)
                m_PrevASTD2PointNumber = dgvParamChannels.Rows[e.RowIndex].Cells[4].Value.ToString();
		}

		#endregion

	    /// <summary>
	    /// A logical number must parse as a positive integer and be one CanHaveLogicalNumber allows
	    /// within the parent machine. The message goes to both the error provider and the balloon
	    /// tooltip. An empty message clears both.
	    /// </summary>
	    private void txtLogicalNumberChangedEventHandler(object sender, EventArgs e)
	    {
            String ToolTipText = "";

	        Int32 logicalNumber;
	        bool res = int.TryParse(this.txtLogicalNumber.Text, out logicalNumber);

	        if (res && logicalNumber > 0)
            {
                if (!m_onlineDevNode.CanHaveLogicalNumber(m_onlineDevNode.ParentMachine.MachineProperties.Identifier, logicalNumber))
                {
                    ToolTipText = ResourceLoaderStr.GetString("DPMachineOnlineDev_LogicalNumberExists");
                }
            }
            else
	        {
                ToolTipText = ResourceLoaderStr.GetString("EnterPositiveIntegerText");
            }

            this.errorProvider.SetError(this.txtLogicalNumber, ToolTipText);
            ToolTipEx.ShowToolTip(this.toolTip, this.txtLogicalNumber, ToolTipText);
        }

        /// <summary>
        /// Accepts text that parses to 0..Maximum (128 from the designer). Otherwise it shows a
        /// tooltip naming the maximum. Only the tooltip is used here, not the error provider.
        /// </summary>
        private void nudAddressChangedEventHandler(Object sender, EventArgs e)
        {
            Int32 nValue = 0;
            if (int.TryParse(this.nudAddress.Text, out nValue) && 0 <= nValue && nValue <= this.nudAddress.Maximum)
            {
                ToolTipEx.ShowToolTip(this.toolTip, this.nudAddress, string.Empty);
            }
            else
            {
                String ToolTipText = string.Format(ResourceLoaderStr.GetString("EnterPositiveDigitsUpToText"), this.nudAddress.Maximum);
                ToolTipEx.ShowToolTip(this.toolTip, this.nudAddress, ToolTipText);
            }
        }

        /// <summary>
        /// Shared by nudPort and both network port editors. The upper bound is the sender's
        /// Maximum: 128 for nudPort and 65536 for TCP/FTP.
        /// </summary>
        private void nudPortChangedEventHandler(Object sender, EventArgs e)
        {
            NumericUpDown control = sender as NumericUpDown;
            if (control == null)
                return;

            Int32 nValue = 0;
            if (int.TryParse(control.Text, out nValue) && 0 <= nValue && nValue <= control.Maximum)
            {
                ToolTipEx.ShowToolTip(this.toolTip, control, string.Empty);
            }
            else
            {
                String ToolTipText = string.Format(ResourceLoaderStr.GetString("EnterPositiveDigitsUpToText"), control.Maximum);
                ToolTipEx.ShowToolTip(this.toolTip, control, ToolTipText);
            }
        }

        /// <summary>
        /// Any positive integer is a valid baud rate, listed or not. Errors go to both the error
        /// provider and the tooltip.
        /// </summary>
        private void cboSpeedChangedEventHandler(object sender, EventArgs e)
        {
            Int32 nValue = 0;
            if (int.TryParse(this.cboSpeed.Text, out nValue) && nValue > 0)
            {
                this.errorProvider.SetError(this.cboSpeed, string.Empty);
                ToolTipEx.ShowToolTip(this.toolTip, this.cboSpeed, string.Empty);
            }
            else
            {
                String ToolTipText = ResourceLoaderStr.GetString("EnterPositiveDigitsText");
                this.errorProvider.SetError(this.cboSpeed, ToolTipText);
                ToolTipEx.ShowToolTip(this.toolTip, this.cboSpeed, ToolTipText);
            }
        }

		/// <summary>
		/// Validates a typed vibro point number. An unassigned row goes back to -1, and text that
		/// is not a number becomes -1. A number already used by another point is refused and the
		/// previous value restored. An accepted number goes to every vibro channel of the same
		/// model point and parent point, in the model array and in the grid rows. For example, if
		/// rows 1 and 2 hold channels of point P, typing 7 in row 1 also sets row 2 to 7.
		/// </summary>
		private void dgvVibroChannels_CellEndEdit(Object sender, DataGridViewCellEventArgs e)
		{
			ChannelNode chNode = dgvVibroChannels.Rows[e.RowIndex].Cells[0].Tag as ChannelNode;

			if (chNode == null)
			{
                dgvVibroChannels.Rows[e.RowIndex].Cells[3].Value = -1;
				return;
			}

            String strValue = string.Empty;
            if (dgvVibroChannels.Rows[e.RowIndex].Cells[3].Value != null)
                strValue = dgvVibroChannels.Rows[e.RowIndex].Cells[3].Value.ToString();
            
            Int32 pointNumber;
			if (!int.TryParse(strValue, out pointNumber))
			{
                chNode.ASTD2PointNumber = -1;
                pointNumber = -1;
			}

            // Availability is checked against the parent point's identifier, so channels of the
            // same point may share the number.
            if (!CheckAvailabilityNumber(pointNumber, chNode.ParentModelPoint.ParentPoint.Identifier))
			{
                chNode.ASTD2PointNumber = int.TryParse(m_PrevASTD2PointNumber, out pointNumber) ? pointNumber : -1;
                dgvVibroChannels.Rows[e.RowIndex].Cells[3].Value = m_PrevASTD2PointNumber;
				return;
			}

		    // The model array is updated first, then the grid rows, so channels present in both
		    // end up with the same number.
		    foreach (ChannelNode cNode in m_modelOnlineDeviceNode.VibroChannels)
		    {
                if (cNode != null 
                    && cNode.ParentModelPoint.MPointProperties.Identifier == chNode.ParentModelPoint.MPointProperties.Identifier 
                    && cNode.ParentModelPoint.ParentPoint.Identifier == chNode.ParentModelPoint.ParentPoint.Identifier)
		        {
		            cNode.ASTD2PointNumber = pointNumber;
		        }
		    }

            foreach (DataGridViewRow dataGridViewRow in this.dgvVibroChannels.Rows)
            {
                ChannelNode cNode = dataGridViewRow.Cells[0].Tag as ChannelNode;
                if (cNode != null
                    && cNode.ParentModelPoint.MPointProperties.Identifier == chNode.ParentModelPoint.MPointProperties.Identifier
                    && cNode.ParentModelPoint.ParentPoint.Identifier == chNode.ParentModelPoint.ParentPoint.Identifier)
                {
                    dataGridViewRow.Cells[3].Value = pointNumber;
                    cNode.ASTD2PointNumber = pointNumber;
                }
            }
		}

        /// <summary>
        /// -1 means unassigned and never conflicts. Any other number must be unused by channels of
        /// other points in all three grids.
        /// </summary>
        private bool CheckAvailabilityNumber(int pointNumber, Guid parentPointID)
        {
            if (pointNumber == -1)
                return true;

            if (!CheckAvaibilityInGrid(pointNumber, parentPointID, dgvVibroChannels))
                return false;
            if (!CheckAvaibilityInGrid(pointNumber, parentPointID, dgvTachoChannels))
                return false;
            if (!CheckAvaibilityInGrid(pointNumber, parentPointID, dgvParamChannels))
                return false;

            return true;
        }

        /// <summary>
        /// Returns false at the first row whose channel belongs to a different parent point and
        /// already has this number, after telling the user in a message box. Rows without a channel
        /// are skipped.
        /// </summary>
        private static bool CheckAvaibilityInGrid(int pointNumber, Guid parentPointID, DataGridView grid)
        {
            foreach (DataGridViewRow row in grid.Rows)
            {
                ChannelNode chNode = row.Cells[0].Tag as ChannelNode;
                if (chNode != null
                    && chNode.ParentModelPoint.ParentPoint.Identifier != parentPointID
                    && chNode.ASTD2PointNumber == pointNumber)
                {
                    MessageBox.Show(ResourceLoaderStr.GetString("DPMachineOnlineDev_ASTD2PointNumberUsedText"),
                        ResourceLoaderStr.GetString("DPMachineOnlineDev_ASTD2PointNumberUsedCaption"), MessageBoxButtons.OK,
                        MessageBoxIcon.Information);
                    return false;
                }
            }
            return true;
        }

		/// <summary>
		/// Stores the typed tacho point number, or -1 if it is not a number, then checks it. On a
		/// conflict the previous text and number come back.
		/// </summary>
		private void dgvTachoChannels_CellEndEdit(Object sender, DataGridViewCellEventArgs e)
		{
			ChannelNode chNode = dgvTachoChannels.Rows[e.RowIndex].Cells[0].Tag as ChannelNode;

			if (chNode == null)
			{
                dgvTachoChannels.Rows[e.RowIndex].Cells[2].Value = -1;
				return;
			}

            String strValue = string.Empty;
            if (dgvTachoChannels.Rows[e.RowIndex].Cells[2].Value != null)
                strValue = dgvTachoChannels.Rows[e.RowIndex].Cells[2].Value.ToString();

            Int32 pointNumber = 0;
			if (!int.TryParse(strValue, out pointNumber))
			{
				chNode.ASTD2PointNumber = -1;
			}
            else
            {
                chNode.ASTD2PointNumber = pointNumber;
            }

            if (!CheckAvailabilityNumber(pointNumber, chNode.ParentModelPoint.ParentPoint.Identifier))
			{
				chNode.ASTD2PointNumber = int.TryParse(m_PrevASTD2PointNumber, out pointNumber) ? pointNumber : -1;
                dgvTachoChannels.Rows[e.RowIndex].Cells[2].Value = m_PrevASTD2PointNumber;
			}
		}

        /// <summary>
        /// Checks the point number first for any edited column. Then it keeps the range ordered: a
        /// Min edit must stay below Max, otherwise it becomes Max - 1. A Max edit must stay above
        /// Min, otherwise it becomes Min + 1. For example, Max 100 and a typed Min of 150 give 99;
        /// Min 0 and a typed Max of -5 give 1. Unparsable input falls into the same correction.
        /// </summary>
        private void dgvParamChannels_CellEndEdit(Object sender, DataGridViewCellEventArgs e)
        {
            ChannelNode chNode = dgvParamChannels.Rows[e.RowIndex].Cells[0].Tag as ChannelNode;
            if (chNode == null)
            {

                dgvParamChannels.Rows[e.RowIndex].Cells[4].Value = -1;
                return;
            }

            String strValue = string.Empty;
            if (dgvParamChannels.Rows[e.RowIndex].Cells[4].Value != null)
                strValue = dgvParamChannels.Rows[e.RowIndex].Cells[4].Value.ToString();

            Int32 pointNumber;
            if (!int.TryParse(strValue, out pointNumber))
            {
                chNode.ASTD2PointNumber = -1;
            }
            else
            {
                chNode.ASTD2PointNumber = pointNumber;
            }

            if (!CheckAvailabilityNumber(pointNumber,chNode.ParentModelPoint.ParentPoint.Identifier))
            {
                chNode.ASTD2PointNumber = int.TryParse(m_PrevASTD2PointNumber, out pointNumber) ? pointNumber : -1;
                dgvParamChannels.Rows[e.RowIndex].Cells[4].Value = m_PrevASTD2PointNumber;
                return;
            }

            if (e.ColumnIndex == 2)
            {
                if (dgvParamChannels.CurrentRow.Cells[3].Value == null)
                    return;

                Single maxValue = Single.Parse(dgvParamChannels.CurrentRow.Cells[3].Value.ToString());
                Single inputValue = maxValue;

                DataGridViewCell tempDataGridViewCell = dgvParamChannels.CurrentRow.Cells[2];
                Boolean isCorrectSetValue = !(tempDataGridViewCell.Value == null);
                if (isCorrectSetValue)
                    isCorrectSetValue = Single.TryParse(tempDataGridViewCell.Value.ToString(),
                                                                     out inputValue);

                if (isCorrectSetValue)
                    isCorrectSetValue = inputValue < maxValue;

                if (!isCorrectSetValue)
                    tempDataGridViewCell.Value = maxValue - 1;
                else
                    tempDataGridViewCell.Value = inputValue;

                // Update regime range
                m_modelOnlineDeviceNode.SetSauMin(dgvParamChannels.CurrentRow.Index, (Single)tempDataGridViewCell.Value);
            }

            if (e.ColumnIndex == 3)
            {
                if (dgvParamChannels.CurrentRow.Cells[2].Value == null)
                    return;

                Single minValue = float.Parse(dgvParamChannels.CurrentRow.Cells[2].Value.ToString());
                Single inputValue = minValue;

                DataGridViewCell tempDataGridViewCell = dgvParamChannels.CurrentRow.Cells[3];
                Boolean isCorrectSetValue = !(tempDataGridViewCell.Value == null);
                if (isCorrectSetValue)
                    isCorrectSetValue = Single.TryParse(tempDataGridViewCell.Value.ToString(), 
                                                                     out inputValue);
                if (isCorrectSetValue)
                    isCorrectSetValue = inputValue > minValue;

                if (!isCorrectSetValue)
                    tempDataGridViewCell.Value = minValue + 1;
                else
                    tempDataGridViewCell.Value = inputValue;

                // Update regime range
                m_modelOnlineDeviceNode.SetSauMax(dgvParamChannels.CurrentRow.Index, (Single)tempDataGridViewCell.Value);
            }
        }

        /// <summary>
        /// Formats only the last column of each grid, which is the point-number column. A null
        /// value is left as is. A non-number, or an integer below 1 such as -1, is shown blank. For
        /// example, -1 shows "" and 12 shows 12.
        /// </summary>
        private void dgvChannelsGrid_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            DataGridView dataGrid = sender as DataGridView;
            if(dataGrid == null)
                return;

            if (e.ColumnIndex != dataGrid.ColumnCount - 1)
                return;

            Int32 pointNumber = -1;
            
            if (e.Value == null)
                return;
            if (!string.IsNullOrEmpty(e.Value.ToString()) && !int.TryParse(e.Value.ToString(), out pointNumber))
            {
                e.Value = string.Empty;
                e.FormattingApplied = true;
            }

            // An empty string keeps pointNumber at -1, so it also lands here and stays blank.
            if (pointNumber < MIN_PORT_NUMBER)
            {
                e.Value = string.Empty;
                e.FormattingApplied = true;
            }
            
        }

        /// <summary>
        /// Flags a DNS name that is empty or only whitespace on both the text box and the read-only
        /// description label, so the error is visible in either mode.
        /// </summary>
        private void txt_DNS_Name_ChangedEventHandler(object sender, EventArgs e)
        {
            TextBox textBox = sender as TextBox;
            if (textBox == null)
                return;

            String ToolTipText = "";

            if (textBox.Text.Trim().Length == 0)
                ToolTipText = ResourceLoaderStr.GetString("EnterDNSDeviceName");

            this.errorProvider.SetError(textBox, ToolTipText);
            this.errorProvider.SetError(this.lbl_DNS_NameDescription, ToolTipText);
            ToolTipEx.ShowToolTip(this.toolTip, textBox, ToolTipText);
        }

		/// <summary>
		/// Disposes the designer component container, which owns the context menus and the tooltip,
		/// then calls the base class.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code

		/// <summary>
		/// Designer layout. The sizes and ranges set here (NumericUpDown Maximum 128, number
		/// columns 30 px, grids 250 and 334 px wide) are the starting values that the constructor
		/// captures and later code adjusts.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			DataGridViewCellStyle dataGridViewCellStyle1 = new DataGridViewCellStyle();
			DataGridViewCellStyle dataGridViewCellStyle2 = new DataGridViewCellStyle();
			DataGridViewCellStyle dataGridViewCellStyle3 = new DataGridViewCellStyle();
			DataGridViewCellStyle dataGridViewCellStyle4 = new DataGridViewCellStyle();
			DataGridViewCellStyle dataGridViewCellStyle5 = new DataGridViewCellStyle();
			DataGridViewCellStyle dataGridViewCellStyle6 = new DataGridViewCellStyle();
			DataGridViewCellStyle dataGridViewCellStyle7 = new DataGridViewCellStyle();
			DataGridViewCellStyle dataGridViewCellStyle8 = new DataGridViewCellStyle();
			DataGridViewCellStyle dataGridViewCellStyle9 = new DataGridViewCellStyle();
			DataGridViewCellStyle dataGridViewCellStyle10 = new DataGridViewCellStyle();
			DataGridViewCellStyle dataGridViewCellStyle11 = new DataGridViewCellStyle();
			DataGridViewCellStyle dataGridViewCellStyle12 = new DataGridViewCellStyle();
			this.picOnlineDev = new PictureBox();
			this.lblDevType = new Label();
			this.lblSerialNumber = new Label();
			this.txtSerialNumber = new TextBox();
			this.cmnuParamChannels = new ContextMenuStrip(this.components);
			this.cmnuTachoChannels = new ContextMenuStrip(this.components);
			this.panConnectionParams = new Panel();
			this.lblAddressROValue = new Label();
			this.nudAddress = new NumericUpDown();
			this.lblAddress = new Label();
			this.lblSpeedROValue = new Label();
			this.lblPortROValue = new Label();
			this.cboSpeed = new ComboBox();
			this.lblSpeed = new Label();
			this.nudPort = new NumericUpDown();
			this.lblPort = new Label();
			this.lblLine1 = new Label();
			this.panChannels = new Panel();
			this.lblLine3 = new Label();
			this.lblParamChRange = new Label();
			this.dgvVibroChannels = new DataGridView();
			this.colVibroChNumber = new DataGridViewTextBoxColumn();
			this.colVibroChCode = new DataGridViewTextBoxColumn();
			this.colVibroChName = new DataGridViewTextBoxColumn();
			this.colVibroASTD2PointNumber = new DataGridViewTextBoxColumn();
			this.cmnuVibroChannels = new ContextMenuStrip(this.components);
			this.lblVibroChannels = new Label();
			this.lblLine2 = new Label();
			this.dgvTachoChannels = new DataGridView();
			this.colTachoChNumber = new DataGridViewTextBoxColumn();
			this.colTachoChName = new DataGridViewTextBoxColumn();
			this.colTachoASTD2PointNumber = new DataGridViewTextBoxColumn();
			this.lblParamChannels = new Label();
			this.dgvParamChannels = new DataGridView();
			this.colParamChNumber = new DataGridViewTextBoxColumn();
			this.colParamChName = new DataGridViewTextBoxColumn();
			this.colParamChMin = new DataGridViewTextBoxColumn();
			this.colParamChMax = new DataGridViewTextBoxColumn();
			this.colSauASTD2PointNumber = new DataGridViewTextBoxColumn();
			this.lblTachoChannels = new Label();
			this.lblName = new Label();
			this.toolTip = new ToolTip(this.components);
			this.txtLogicalNumber = new TextBox();
			this.lblLogicalNumber = new Label();
			this.uscDevName = new ToolTipLabel();
			this.uscDevType = new ToolTipLabel();
			this.panelConnectionFTP_Params = new Panel();
			this.lblFTP_Port = new Label();
			this.nudFTP_Port = new NumericUpDown();
			this.lblTCP_Port = new Label();
			this.nudTCP_Port = new NumericUpDown();
			this.lbl_FTP_Port = new Label();
			this.lbl_TCP_Port = new Label();
			this.txt_DNS_Name = new TextBox();
			this.lbl_DNS_Name = new Label();
			this.label7 = new Label();
			this.lbl_DNS_NameDescription = new Label();
			((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.picOnlineDev)).BeginInit();
			this.panConnectionParams.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudAddress)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nudPort)).BeginInit();
			this.panChannels.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.dgvVibroChannels)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.dgvTachoChannels)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.dgvParamChannels)).BeginInit();
			this.panelConnectionFTP_Params.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudFTP_Port)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nudTCP_Port)).BeginInit();
			this.SuspendLayout();

			this.picOnlineDev.Location = new Point(16, 19);
			this.picOnlineDev.Name = "picOnlineDev";
			this.picOnlineDev.Size = new Size(122, 96);
			this.picOnlineDev.TabIndex = 1;
			this.picOnlineDev.TabStop = false;

			this.lblDevType.AutoSize = true;
			this.lblDevType.Location = new Point(155, 47);
			this.lblDevType.Name = "lblDevType";
			this.lblDevType.Size = new Size(67, 13);
			this.lblDevType.TabIndex = 1;
			this.lblDevType.Text = "Device type:";

			this.lblSerialNumber.AutoSize = true;
			this.lblSerialNumber.Location = new Point(155, 97);
			this.lblSerialNumber.Name = "lblSerialNumber";
			this.lblSerialNumber.Size = new Size(73, 13);
			this.lblSerialNumber.TabIndex = 3;
			this.lblSerialNumber.Text = "SerialNumber:";

			this.txtSerialNumber.Location = new Point(265, 93);
			this.txtSerialNumber.MaxLength = 32;
			this.txtSerialNumber.Name = "txtSerialNumber";
			this.txtSerialNumber.Size = new Size(100, 20);
			this.txtSerialNumber.TabIndex = 1;

			this.cmnuParamChannels.Name = "cmnuParamChannels";
			this.cmnuParamChannels.Size = new Size(61, 4);
			this.cmnuParamChannels.ItemClicked += new ToolStripItemClickedEventHandler(this.cmnuParamChannels_ItemClicked);

			this.cmnuTachoChannels.Name = "cmnuTachoChannels";
			this.cmnuTachoChannels.Size = new Size(61, 4);
			this.cmnuTachoChannels.ItemClicked += new ToolStripItemClickedEventHandler(this.cmnuTachoChannels_ItemClicked);

			this.panConnectionParams.AutoSize = true;
			this.panConnectionParams.Controls.Add(this.lblAddressROValue);
			this.panConnectionParams.Controls.Add(this.nudAddress);
			this.panConnectionParams.Controls.Add(this.lblAddress);
			this.panConnectionParams.Controls.Add(this.lblSpeedROValue);
			this.panConnectionParams.Controls.Add(this.lblPortROValue);
			this.panConnectionParams.Controls.Add(this.cboSpeed);
			this.panConnectionParams.Controls.Add(this.lblSpeed);
			this.panConnectionParams.Controls.Add(this.nudPort);
			this.panConnectionParams.Controls.Add(this.lblPort);
			this.panConnectionParams.Controls.Add(this.lblLine1);
			this.panConnectionParams.Location = new Point(11, 144);
			this.panConnectionParams.Name = "panConnectionParams";
			this.panConnectionParams.Size = new Size(607, 39);
			this.panConnectionParams.TabIndex = 19;

			this.lblAddressROValue.AutoSize = true;
			this.lblAddressROValue.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(204)));
			this.lblAddressROValue.Location = new Point(152, 12);
			this.lblAddressROValue.Name = "lblAddressROValue";
			this.lblAddressROValue.Size = new Size(34, 13);
			this.lblAddressROValue.TabIndex = 21;
			this.lblAddressROValue.Text = "Value";
			this.lblAddressROValue.Visible = false;

			this.nudAddress.Location = new Point(157, 10);
			this.nudAddress.Maximum = new decimal(new int[] { 128, 0, 0, 0 });
			this.nudAddress.Name = "nudAddress";
			this.nudAddress.Size = new Size(43, 20);
			this.nudAddress.TabIndex = 19;
			this.nudAddress.Value = new decimal(new int[] { 128, 0, 0, 0 });

			this.lblAddress.AutoSize = true;
			this.lblAddress.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(204)));
			this.lblAddress.Location = new Point(103, 12);
			this.lblAddress.Name = "lblAddress";
			this.lblAddress.Size = new Size(48, 13);
			this.lblAddress.TabIndex = 20;
			this.lblAddress.Text = "Address:";

			this.lblSpeedROValue.AutoSize = true;
			this.lblSpeedROValue.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(204)));
			this.lblSpeedROValue.Location = new Point(298, 12);
			this.lblSpeedROValue.Name = "lblSpeedROValue";
			this.lblSpeedROValue.Size = new Size(34, 13);
			this.lblSpeedROValue.TabIndex = 18;
			this.lblSpeedROValue.Text = "Value";
			this.lblSpeedROValue.Visible = false;

			this.lblPortROValue.AutoSize = true;
			this.lblPortROValue.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(204)));
			this.lblPortROValue.Location = new Point(42, 12);
			this.lblPortROValue.Name = "lblPortROValue";
			this.lblPortROValue.Size = new Size(34, 13);
			this.lblPortROValue.TabIndex = 17;
			this.lblPortROValue.Text = "Value";
			this.lblPortROValue.Visible = false;

			this.cboSpeed.FormattingEnabled = true;
			this.cboSpeed.Location = new Point(301, 9);
			this.cboSpeed.MaxLength = 6;
			this.cboSpeed.Name = "cboSpeed";
			this.cboSpeed.Size = new Size(79, 21);
			this.cboSpeed.TabIndex = 14;

			this.lblSpeed.AutoSize = true;
			this.lblSpeed.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(204)));
			this.lblSpeed.Location = new Point(213, 12);
			this.lblSpeed.Name = "lblSpeed";
			this.lblSpeed.Size = new Size(82, 13);
			this.lblSpeed.TabIndex = 18;
			this.lblSpeed.Text = "Скорость, бод:";

			this.nudPort.Location = new Point(45, 10);
			this.nudPort.Maximum = new decimal(new int[] { 128, 0, 0, 0 });
			this.nudPort.Name = "nudPort";
			this.nudPort.Size = new Size(43, 20);
			this.nudPort.TabIndex = 13;
			this.nudPort.Value = new decimal(new int[] { 128, 0, 0, 0 });

			this.lblPort.AutoSize = true;
			this.lblPort.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(204)));
			this.lblPort.Location = new Point(6, 12);
			this.lblPort.Name = "lblPort";
			this.lblPort.Size = new Size(29, 13);
			this.lblPort.TabIndex = 17;
			this.lblPort.Text = "Port:";

			this.lblLine1.BorderStyle = BorderStyle.Fixed3D;
			this.lblLine1.Location = new Point(4, 2);
			this.lblLine1.Name = "lblLine1";
			this.lblLine1.Size = new Size(600, 2);
			this.lblLine1.TabIndex = 15;

			this.panChannels.AutoSize = true;
			this.panChannels.Controls.Add(this.lblLine3);
			this.panChannels.Controls.Add(this.lblParamChRange);
			this.panChannels.Controls.Add(this.dgvVibroChannels);
			this.panChannels.Controls.Add(this.lblVibroChannels);
			this.panChannels.Controls.Add(this.lblLine2);
			this.panChannels.Controls.Add(this.dgvTachoChannels);
			this.panChannels.Controls.Add(this.lblParamChannels);
			this.panChannels.Controls.Add(this.dgvParamChannels);
			this.panChannels.Controls.Add(this.lblTachoChannels);
			this.panChannels.Location = new Point(11, 220);
			this.panChannels.Name = "panChannels";
			this.panChannels.Size = new Size(607, 438);
			this.panChannels.TabIndex = 20;

			this.lblLine3.BorderStyle = BorderStyle.Fixed3D;
			this.lblLine3.Location = new Point(475, 43);
			this.lblLine3.Name = "lblLine3";
			this.lblLine3.Size = new Size(128, 2);
			this.lblLine3.TabIndex = 27;

			this.lblParamChRange.BackColor = SystemColors.Control;
			this.lblParamChRange.Location = new Point(475, 29);
			this.lblParamChRange.Name = "lblParamChRange";
			this.lblParamChRange.Padding = new Padding(0, 0, 0, 2);
			this.lblParamChRange.Size = new Size(126, 15);
			this.lblParamChRange.TabIndex = 26;
			this.lblParamChRange.Text = "Диапазон измерения";
			this.lblParamChRange.TextAlign = ContentAlignment.MiddleCenter;

			this.dgvVibroChannels.AllowUserToAddRows = false;
			this.dgvVibroChannels.AllowUserToDeleteRows = false;
			this.dgvVibroChannels.AllowUserToResizeColumns = false;
			this.dgvVibroChannels.AllowUserToResizeRows = false;
			this.dgvVibroChannels.BackgroundColor = SystemColors.Control;
			this.dgvVibroChannels.BorderStyle = BorderStyle.Fixed3D;
			this.dgvVibroChannels.ClipboardCopyMode = DataGridViewClipboardCopyMode.Disable;
			this.dgvVibroChannels.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.dgvVibroChannels.Columns.AddRange(new DataGridViewColumn[] {
				this.colVibroChNumber,
				this.colVibroChCode,
				this.colVibroChName,
				this.colVibroASTD2PointNumber});
			this.dgvVibroChannels.ContextMenuStrip = this.cmnuVibroChannels;
			this.dgvVibroChannels.EnableHeadersVisualStyles = false;
			this.dgvVibroChannels.Location = new Point(7, 26);
			this.dgvVibroChannels.MultiSelect = false;
			this.dgvVibroChannels.Name = "dgvVibroChannels";
			this.dgvVibroChannels.RowHeadersVisible = false;
			this.dgvVibroChannels.RowTemplate.Height = 18;
			this.dgvVibroChannels.ScrollBars = ScrollBars.None;
			this.dgvVibroChannels.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
			this.dgvVibroChannels.ShowCellToolTips = false;
			this.dgvVibroChannels.Size = new Size(250, 308);
			this.dgvVibroChannels.TabIndex = 19;
			this.dgvVibroChannels.CellBeginEdit += new DataGridViewCellCancelEventHandler(this.dgvVibroChannels_CellBeginEdit);
			this.dgvVibroChannels.CellMouseDown += new DataGridViewCellMouseEventHandler(this.dgvVibroChannels_CellMouseDown);
			this.dgvVibroChannels.CellFormatting += new DataGridViewCellFormattingEventHandler(this.dgvChannelsGrid_CellFormatting);
			this.dgvVibroChannels.CellEndEdit += new DataGridViewCellEventHandler(this.dgvVibroChannels_CellEndEdit);
			this.dgvVibroChannels.KeyDown += new KeyEventHandler(this.dgvVibroChannels_KeyDown);

			dataGridViewCellStyle1.BackColor = SystemColors.Control;
			dataGridViewCellStyle1.ForeColor = SystemColors.ControlText;
			dataGridViewCellStyle1.SelectionBackColor = SystemColors.Control;
			dataGridViewCellStyle1.SelectionForeColor = SystemColors.ControlText;
			this.colVibroChNumber.DefaultCellStyle = dataGridViewCellStyle1;
			this.colVibroChNumber.Frozen = true;
			this.colVibroChNumber.HeaderText = "№";
			this.colVibroChNumber.Name = "colVibroChNumber";
			this.colVibroChNumber.ReadOnly = true;
			this.colVibroChNumber.Resizable = DataGridViewTriState.False;
			this.colVibroChNumber.SortMode = DataGridViewColumnSortMode.NotSortable;
			this.colVibroChNumber.Width = 30;

			dataGridViewCellStyle2.SelectionBackColor = Color.LightYellow;
			dataGridViewCellStyle2.SelectionForeColor = SystemColors.ControlText;
			this.colVibroChCode.DefaultCellStyle = dataGridViewCellStyle2;
			this.colVibroChCode.HeaderText = "Point code";
			this.colVibroChCode.Name = "colVibroChCode";
			this.colVibroChCode.ReadOnly = true;
			this.colVibroChCode.Resizable = DataGridViewTriState.False;
			this.colVibroChCode.SortMode = DataGridViewColumnSortMode.NotSortable;
			this.colVibroChCode.Width = 75;

			this.colVibroChName.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
			dataGridViewCellStyle3.SelectionBackColor = Color.LightYellow;
			dataGridViewCellStyle3.SelectionForeColor = SystemColors.ControlText;
			this.colVibroChName.DefaultCellStyle = dataGridViewCellStyle3;
			this.colVibroChName.HeaderText = "Point Name";
			this.colVibroChName.Name = "colVibroChName";
			this.colVibroChName.ReadOnly = true;
			this.colVibroChName.Resizable = DataGridViewTriState.False;
			this.colVibroChName.SortMode = DataGridViewColumnSortMode.NotSortable;

			this.colVibroASTD2PointNumber.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
			dataGridViewCellStyle4.SelectionBackColor = Color.LightYellow;
			dataGridViewCellStyle4.SelectionForeColor = SystemColors.ControlText;
			this.colVibroASTD2PointNumber.DefaultCellStyle = dataGridViewCellStyle4;
			this.colVibroASTD2PointNumber.HeaderText = "Номер точки ЦС";
			this.colVibroASTD2PointNumber.MinimumWidth = 100;
			this.colVibroASTD2PointNumber.Name = "colVibroASTD2PointNumber";
			this.colVibroASTD2PointNumber.Resizable = DataGridViewTriState.False;
			this.colVibroASTD2PointNumber.SortMode = DataGridViewColumnSortMode.NotSortable;
			this.colVibroASTD2PointNumber.Visible = false;

			this.cmnuVibroChannels.Name = "cmnuVibroChannels";
			this.cmnuVibroChannels.Size = new Size(61, 4);

			this.lblVibroChannels.AutoSize = true;
			this.lblVibroChannels.Location = new Point(6, 10);
			this.lblVibroChannels.Name = "lblVibroChannels";
			this.lblVibroChannels.Size = new Size(78, 13);
			this.lblVibroChannels.TabIndex = 23;
			this.lblVibroChannels.Text = "VibroChannels:";

			this.lblLine2.BorderStyle = BorderStyle.Fixed3D;
			this.lblLine2.Location = new Point(4, 2);
			this.lblLine2.Name = "lblLine2";
			this.lblLine2.Size = new Size(600, 2);
			this.lblLine2.TabIndex = 22;

			this.dgvTachoChannels.AllowUserToAddRows = false;
			this.dgvTachoChannels.AllowUserToDeleteRows = false;
			this.dgvTachoChannels.AllowUserToResizeColumns = false;
			this.dgvTachoChannels.AllowUserToResizeRows = false;
			this.dgvTachoChannels.BackgroundColor = SystemColors.Control;
			this.dgvTachoChannels.BorderStyle = BorderStyle.Fixed3D;
			this.dgvTachoChannels.ClipboardCopyMode = DataGridViewClipboardCopyMode.Disable;
			this.dgvTachoChannels.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.dgvTachoChannels.Columns.AddRange(new DataGridViewColumn[] {
				this.colTachoChNumber,
				this.colTachoChName,
				this.colTachoASTD2PointNumber});
			this.dgvTachoChannels.ContextMenuStrip = this.cmnuTachoChannels;
			this.dgvTachoChannels.EnableHeadersVisualStyles = false;
			this.dgvTachoChannels.Location = new Point(7, 358);
			this.dgvTachoChannels.MultiSelect = false;
			this.dgvTachoChannels.Name = "dgvTachoChannels";
			this.dgvTachoChannels.RowHeadersVisible = false;
			this.dgvTachoChannels.RowTemplate.Height = 18;
			this.dgvTachoChannels.ScrollBars = ScrollBars.None;
			this.dgvTachoChannels.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
			this.dgvTachoChannels.ShowCellToolTips = false;
			this.dgvTachoChannels.Size = new Size(250, 74);
			this.dgvTachoChannels.TabIndex = 20;
			this.dgvTachoChannels.CellBeginEdit += new DataGridViewCellCancelEventHandler(this.dgvTachoChannels_CellBeginEdit);
			this.dgvTachoChannels.CellMouseDown += new DataGridViewCellMouseEventHandler(this.dgvTachoChannels_CellMouseDown);
			this.dgvTachoChannels.CellFormatting += new DataGridViewCellFormattingEventHandler(this.dgvChannelsGrid_CellFormatting);
			this.dgvTachoChannels.CellEndEdit += new DataGridViewCellEventHandler(this.dgvTachoChannels_CellEndEdit);
			this.dgvTachoChannels.KeyDown += new KeyEventHandler(this.dgvTachoChannels_KeyDown);

			dataGridViewCellStyle5.BackColor = SystemColors.Control;
			dataGridViewCellStyle5.SelectionBackColor = SystemColors.Control;
			dataGridViewCellStyle5.SelectionForeColor = SystemColors.ControlText;
			this.colTachoChNumber.DefaultCellStyle = dataGridViewCellStyle5;
			this.colTachoChNumber.Frozen = true;
			this.colTachoChNumber.HeaderText = "№";
			this.colTachoChNumber.Name = "colTachoChNumber";
			this.colTachoChNumber.ReadOnly = true;
			this.colTachoChNumber.Resizable = DataGridViewTriState.False;
			this.colTachoChNumber.SortMode = DataGridViewColumnSortMode.NotSortable;
			this.colTachoChNumber.Width = 30;

			this.colTachoChName.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
			dataGridViewCellStyle6.SelectionBackColor = Color.LightYellow;
			dataGridViewCellStyle6.SelectionForeColor = SystemColors.ControlText;
			this.colTachoChName.DefaultCellStyle = dataGridViewCellStyle6;
			this.colTachoChName.HeaderText = "Parameter Name";
			this.colTachoChName.Name = "colTachoChName";
			this.colTachoChName.ReadOnly = true;
			this.colTachoChName.Resizable = DataGridViewTriState.False;
			this.colTachoChName.SortMode = DataGridViewColumnSortMode.NotSortable;

			this.colTachoASTD2PointNumber.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
			dataGridViewCellStyle7.SelectionBackColor = Color.LightYellow;
			dataGridViewCellStyle7.SelectionForeColor = SystemColors.ControlText;
			this.colTachoASTD2PointNumber.DefaultCellStyle = dataGridViewCellStyle7;
			this.colTachoASTD2PointNumber.HeaderText = "Номер точки в ЦС";
			this.colTachoASTD2PointNumber.MinimumWidth = 100;
			this.colTachoASTD2PointNumber.Name = "colTachoASTD2PointNumber";
			this.colTachoASTD2PointNumber.Resizable = DataGridViewTriState.False;
			this.colTachoASTD2PointNumber.SortMode = DataGridViewColumnSortMode.NotSortable;
			this.colTachoASTD2PointNumber.Visible = false;

			this.lblParamChannels.AutoSize = true;
			this.lblParamChannels.Location = new Point(270, 10);
			this.lblParamChannels.Name = "lblParamChannels";
			this.lblParamChannels.Size = new Size(143, 13);
			this.lblParamChannels.TabIndex = 24;
			this.lblParamChannels.Text = "Параметрические каналы:";

			this.dgvParamChannels.AllowUserToAddRows = false;
			this.dgvParamChannels.AllowUserToDeleteRows = false;
			this.dgvParamChannels.AllowUserToResizeColumns = false;
			this.dgvParamChannels.AllowUserToResizeRows = false;
			this.dgvParamChannels.BackgroundColor = SystemColors.Control;
			this.dgvParamChannels.BorderStyle = BorderStyle.Fixed3D;
			this.dgvParamChannels.ClipboardCopyMode = DataGridViewClipboardCopyMode.Disable;
			this.dgvParamChannels.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.dgvParamChannels.Columns.AddRange(new DataGridViewColumn[] {
				this.colParamChNumber,
				this.colParamChName,
				this.colParamChMin,
				this.colParamChMax,
				this.colSauASTD2PointNumber});
			this.dgvParamChannels.ContextMenuStrip = this.cmnuParamChannels;
			this.dgvParamChannels.EnableHeadersVisualStyles = false;
			this.dgvParamChannels.Location = new Point(270, 26);
			this.dgvParamChannels.MultiSelect = false;
			this.dgvParamChannels.Name = "dgvParamChannels";
			this.dgvParamChannels.RowHeadersVisible = false;
			this.dgvParamChannels.RowTemplate.Height = 18;
			this.dgvParamChannels.ScrollBars = ScrollBars.Vertical;
			this.dgvParamChannels.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
			this.dgvParamChannels.ShowCellToolTips = false;
			this.dgvParamChannels.Size = new Size(334, 406);
			this.dgvParamChannels.TabIndex = 21;
			this.dgvParamChannels.CellBeginEdit += new DataGridViewCellCancelEventHandler(this.dgvParamChannels_CellBeginEdit);
			this.dgvParamChannels.CellMouseDown += new DataGridViewCellMouseEventHandler(this.dgvParamChannels_CellMouseDown);
			this.dgvParamChannels.CellFormatting += new DataGridViewCellFormattingEventHandler(this.dgvChannelsGrid_CellFormatting);
			this.dgvParamChannels.CellEndEdit += new DataGridViewCellEventHandler(this.dgvParamChannels_CellEndEdit);
			this.dgvParamChannels.KeyDown += new KeyEventHandler(this.dgvParamChannels_KeyDown);

			dataGridViewCellStyle8.BackColor = SystemColors.Control;
			dataGridViewCellStyle8.SelectionBackColor = SystemColors.Control;
			dataGridViewCellStyle8.SelectionForeColor = SystemColors.ControlText;
			this.colParamChNumber.DefaultCellStyle = dataGridViewCellStyle8;
			this.colParamChNumber.Frozen = true;
			this.colParamChNumber.HeaderText = "№";
			this.colParamChNumber.Name = "colParamChNumber";
			this.colParamChNumber.ReadOnly = true;
			this.colParamChNumber.Resizable = DataGridViewTriState.False;
			this.colParamChNumber.SortMode = DataGridViewColumnSortMode.NotSortable;
			this.colParamChNumber.Width = 30;

			this.colParamChName.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
			dataGridViewCellStyle9.SelectionBackColor = Color.LightYellow;
			dataGridViewCellStyle9.SelectionForeColor = SystemColors.ControlText;
			this.colParamChName.DefaultCellStyle = dataGridViewCellStyle9;
			this.colParamChName.Frozen = true;
			this.colParamChName.HeaderText = "Parameter Name";
			this.colParamChName.Name = "colParamChName";
			this.colParamChName.ReadOnly = true;
			this.colParamChName.Resizable = DataGridViewTriState.False;
			this.colParamChName.SortMode = DataGridViewColumnSortMode.NotSortable;
			this.colParamChName.Width = 171;

			dataGridViewCellStyle10.SelectionBackColor = Color.LightYellow;
			dataGridViewCellStyle10.SelectionForeColor = SystemColors.ControlText;
			dataGridViewCellStyle10.WrapMode = DataGridViewTriState.False;
			this.colParamChMin.DefaultCellStyle = dataGridViewCellStyle10;
			this.colParamChMin.Frozen = true;
			this.colParamChMin.HeaderText = "\nMin.";
			this.colParamChMin.MaxInputLength = 32;
			this.colParamChMin.Name = "colParamChMin";
			this.colParamChMin.Resizable = DataGridViewTriState.False;
			this.colParamChMin.SortMode = DataGridViewColumnSortMode.NotSortable;
			this.colParamChMin.Width = 65;

			dataGridViewCellStyle11.SelectionBackColor = Color.LightYellow;
			dataGridViewCellStyle11.SelectionForeColor = SystemColors.ControlText;
			this.colParamChMax.DefaultCellStyle = dataGridViewCellStyle11;
			this.colParamChMax.Frozen = true;
			this.colParamChMax.HeaderText = "\nMax.";
			this.colParamChMax.MaxInputLength = 32;
			this.colParamChMax.Name = "colParamChMax";
			this.colParamChMax.Resizable = DataGridViewTriState.False;
			this.colParamChMax.SortMode = DataGridViewColumnSortMode.NotSortable;
			this.colParamChMax.Width = 65;

			this.colSauASTD2PointNumber.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
			dataGridViewCellStyle12.SelectionBackColor = Color.LightYellow;
			dataGridViewCellStyle12.SelectionForeColor = SystemColors.ControlText;
			this.colSauASTD2PointNumber.DefaultCellStyle = dataGridViewCellStyle12;
			this.colSauASTD2PointNumber.HeaderText = "Номер точки";
			this.colSauASTD2PointNumber.Name = "colSauASTD2PointNumber";
			this.colSauASTD2PointNumber.Resizable = DataGridViewTriState.False;
			this.colSauASTD2PointNumber.SortMode = DataGridViewColumnSortMode.NotSortable;
			this.colSauASTD2PointNumber.Visible = false;

			this.lblTachoChannels.AutoSize = true;
			this.lblTachoChannels.Location = new Point(6, 342);
			this.lblTachoChannels.Name = "lblTachoChannels";
			this.lblTachoChannels.Size = new Size(72, 13);
			this.lblTachoChannels.TabIndex = 25;
			this.lblTachoChannels.Text = "Тахоканалы:";

			this.lblName.AutoSize = true;
			this.lblName.Location = new Point(155, 22);
			this.lblName.Name = "lblName";
			this.lblName.Size = new Size(75, 13);
			this.lblName.TabIndex = 21;
			this.lblName.Text = "Device Name:";

			this.toolTip.IsBalloon = true;

			this.txtLogicalNumber.Location = new Point(265, 120);
			this.txtLogicalNumber.MaxLength = 6;
			this.txtLogicalNumber.Name = "txtLogicalNumber";
			this.txtLogicalNumber.Size = new Size(50, 20);
			this.txtLogicalNumber.TabIndex = 1;

			this.lblLogicalNumber.AutoSize = true;
			this.lblLogicalNumber.Location = new Point(155, 123);
			this.lblLogicalNumber.Name = "lblLogicalNumber";
			this.lblLogicalNumber.Size = new Size(71, 13);
			this.lblLogicalNumber.TabIndex = 3;
			this.lblLogicalNumber.Text = "Device code:";

			this.uscDevName.BackColor = Color.Transparent;
			this.uscDevName.Caption = "Имя узла прибора";
			this.uscDevName.Ellipsis = ToolTipLabel.enumEllipsisValue.EndEllipsis;
			this.uscDevName.Location = new Point(265, 22);
			this.uscDevName.Name = "uscDevName";
			this.uscDevName.ShowToolTip = true;
			this.uscDevName.Size = new Size(254, 13);
			this.uscDevName.TabIndex = 23;
			this.uscDevName.TabStop = false;
			this.uscDevName.VerticalAlign = ToolTipLabel.enumVerticalAlign.AlignCenter;

			this.uscDevType.BackColor = Color.Transparent;
			this.uscDevType.Caption = "Тип прибора";
			this.uscDevType.Ellipsis = ToolTipLabel.enumEllipsisValue.EndEllipsis;
			this.uscDevType.Location = new Point(265, 47);
			this.uscDevType.Name = "uscDevType";
			this.uscDevType.ShowToolTip = true;
			this.uscDevType.Size = new Size(254, 13);
			this.uscDevType.TabIndex = 24;
			this.uscDevType.TabStop = false;
			this.uscDevType.VerticalAlign = ToolTipLabel.enumVerticalAlign.AlignCenter;

			this.panelConnectionFTP_Params.AutoSize = true;
			this.panelConnectionFTP_Params.Controls.Add(this.lblFTP_Port);
			this.panelConnectionFTP_Params.Controls.Add(this.nudFTP_Port);
			this.panelConnectionFTP_Params.Controls.Add(this.lblTCP_Port);
			this.panelConnectionFTP_Params.Controls.Add(this.nudTCP_Port);
			this.panelConnectionFTP_Params.Controls.Add(this.lbl_FTP_Port);
			this.panelConnectionFTP_Params.Controls.Add(this.lbl_TCP_Port);
			this.panelConnectionFTP_Params.Controls.Add(this.lbl_DNS_Name);
			this.panelConnectionFTP_Params.Controls.Add(this.label7);
			this.panelConnectionFTP_Params.Controls.Add(this.lbl_DNS_NameDescription);
			this.panelConnectionFTP_Params.Controls.Add(this.txt_DNS_Name);
			this.panelConnectionFTP_Params.Location = new Point(11, 180);
			this.panelConnectionFTP_Params.Name = "panelConnectionFTP_Params";
			this.panelConnectionFTP_Params.Size = new Size(607, 39);
			this.panelConnectionFTP_Params.TabIndex = 19;

			this.lblFTP_Port.AutoSize = true;
			this.lblFTP_Port.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(204)));
			this.lblFTP_Port.Location = new Point(513, 13);
			this.lblFTP_Port.Name = "lblFTP_Port";
			this.lblFTP_Port.Size = new Size(34, 13);
			this.lblFTP_Port.TabIndex = 23;
			this.lblFTP_Port.Text = "Value";
			this.lblFTP_Port.Visible = false;

			this.nudFTP_Port.Location = new Point(513, 11);
			this.nudFTP_Port.Maximum = new decimal(new int[] { 128, 0, 0, 0 });
			this.nudFTP_Port.Name = "nudFTP_Port";
			this.nudFTP_Port.Size = new Size(61, 20);
			this.nudFTP_Port.TabIndex = 22;
			this.nudFTP_Port.Value = new decimal(new int[] { 128, 0, 0, 0 });

			this.lblTCP_Port.AutoSize = true;
			this.lblTCP_Port.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(204)));
			this.lblTCP_Port.Location = new Point(385, 13);
			this.lblTCP_Port.Name = "lblTCP_Port";
			this.lblTCP_Port.Size = new Size(34, 13);
			this.lblTCP_Port.TabIndex = 23;
			this.lblTCP_Port.Text = "Value";
			this.lblTCP_Port.Visible = false;

			this.nudTCP_Port.Location = new Point(385, 11);
			this.nudTCP_Port.Maximum = new decimal(new int[] { 128, 0, 0, 0 });
			this.nudTCP_Port.Name = "nudTCP_Port";
			this.nudTCP_Port.Size = new Size(61, 20);
			this.nudTCP_Port.TabIndex = 22;
			this.nudTCP_Port.Value = new decimal(new int[] { 128, 0, 0, 0 });

			this.lbl_FTP_Port.AutoSize = true;
			this.lbl_FTP_Port.Location = new Point(454, 13);
			this.lbl_FTP_Port.Name = "lbl_FTP_Port";
			this.lbl_FTP_Port.Size = new Size(53, 13);
			this.lbl_FTP_Port.TabIndex = 18;
			this.lbl_FTP_Port.Text = "FTP порт";

			this.lbl_TCP_Port.AutoSize = true;
			this.lbl_TCP_Port.Location = new Point(325, 13);
			this.lbl_TCP_Port.Name = "lbl_TCP_Port";
			this.lbl_TCP_Port.Size = new Size(54, 13);
			this.lbl_TCP_Port.TabIndex = 18;
			this.lbl_TCP_Port.Text = "TCP порт";

			this.txt_DNS_Name.Location = new Point(107, 12);
			this.txt_DNS_Name.MaxLength = 32;
			this.txt_DNS_Name.Name = "txt_DNS_Name";
			this.txt_DNS_Name.Size = new Size(212, 20);
			this.txt_DNS_Name.TabIndex = 17;

			this.lbl_DNS_Name.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom)
				| AnchorStyles.Left)
				| AnchorStyles.Right)));
			this.lbl_DNS_Name.AutoSize = true;
			this.lbl_DNS_Name.Location = new Point(5, 13);
			this.lbl_DNS_Name.Name = "lbl_DNS_Name";
			this.lbl_DNS_Name.Size = new Size(98, 13);
			this.lbl_DNS_Name.TabIndex = 16;
			this.lbl_DNS_Name.Text = "DNS имя прибора";

			this.label7.BorderStyle = BorderStyle.Fixed3D;
			this.label7.Location = new Point(4, 2);
			this.label7.Name = "label7";
			this.label7.Size = new Size(600, 2);
			this.label7.TabIndex = 15;

			this.lbl_DNS_NameDescription.AutoSize = true;
			this.lbl_DNS_NameDescription.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(204)));
			this.lbl_DNS_NameDescription.Location = new Point(107, 16);
			this.lbl_DNS_NameDescription.Name = "lbl_DNS_NameDescription";
			this.lbl_DNS_NameDescription.Size = new Size(34, 13);
			this.lbl_DNS_NameDescription.TabIndex = 24;
			this.lbl_DNS_NameDescription.Text = "Value";
			this.lbl_DNS_NameDescription.Visible = false;

			this.AutoScaleDimensions = new SizeF(6F, 13F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.Controls.Add(this.lblName);
			this.Controls.Add(this.picOnlineDev);
			this.Controls.Add(this.uscDevType);
			this.Controls.Add(this.uscDevName);
			this.Controls.Add(this.panChannels);
			this.Controls.Add(this.panConnectionParams);
			this.Controls.Add(this.lblSerialNumber);
			this.Controls.Add(this.txtSerialNumber);
			this.Controls.Add(this.panelConnectionFTP_Params);
			this.Controls.Add(this.lblLogicalNumber);
			this.Controls.Add(this.txtLogicalNumber);
			this.Controls.Add(this.lblDevType);
			this.Name = "DPOnlineDevProp";
			this.Size = new Size(637, 683);
			((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.picOnlineDev)).EndInit();
			this.panConnectionParams.ResumeLayout(false);
			this.panConnectionParams.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudAddress)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nudPort)).EndInit();
			this.panChannels.ResumeLayout(false);
			this.panChannels.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.dgvVibroChannels)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.dgvTachoChannels)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.dgvParamChannels)).EndInit();
			this.panelConnectionFTP_Params.ResumeLayout(false);
			this.panelConnectionFTP_Params.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudFTP_Port)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nudTCP_Port)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion

		#region Header cell with border widths

		/// <summary>
		/// Exposes the protected BorderWidths for the grid's current advanced header border style.
		/// The result packs the left, top, right and bottom widths into X, Y, Width and Height.
		/// </summary>
		private class TDataGridViewColumnHeaderCell : DataGridViewColumnHeaderCell
		{
			public Rectangle GetColumnHeaderBorderWidths()
			{
				return BorderWidths(DataGridView.AdvancedColumnHeadersBorderStyle);
			}
		}

		#endregion

		/// <summary>
		/// Layout choices for SetupControlsForDevice. Each one decides which connection panels are
		/// visible and where the channel panel is stacked.
		/// </summary>
		private enum DesignSettings
		{
			ShowAll = 0,
			ShowChannelsOnly,
			ShowChannelsAndCOMSettings,
            ShowChannelsAndFTPSettings
		}
	}
}
