/*
 * Edits a portable device node on a data page. It covers the device serial number and comment
 * text. For device types whose reference-table entry allows channel configuration, it also covers
 * the model, serial and sensitivity of up to two transducers, plus a shared sensor unit and a
 * plug-and-play flag. LoadDataFrom copies the node into the controls and lays them out by device
 * type; the TextChanged handlers then check input as it is typed and report problems through
 * errorProvider and a balloon tooltip. IsDataError adds the serial number check, and SaveDataTo
 * writes the controls back into the node. LoadDataFrom must run before IsDataError or the serial
 * number handler, since both use the node it stores.
 */
using System;
using System.Windows.Forms;
using System.Collections;
using System.Drawing;
using Zenledor.DomainObjects;
using Zenledor.VDEHModel;
using Zenledor.VDEFacade;

namespace Zenledor.VDE
{
	internal class DPPortDevProp : DataPage
	{
        /// <summary>
        /// Resource keys for this page's caption and icon, exposed as statics.
        /// </summary>
        public static string CaptionResName = "PropertiesText";
        public static string IconResName = "CommonProp";
 
        /// <summary>
        /// Node handed to LoadDataFrom; IsDataError and DevNumChangedEventHandler ask it whether a
        /// serial number is allowed.
        /// </summary>
        private PortableDeviceNode m_PortableDevice;
        /// <summary>
        /// UnitEntry items built once in the constructor and bound to cboDimension in LoadDataFrom;
        /// the list is also searched there for the sensitivity unit name.
        /// </summary>
        private readonly System.Collections.ArrayList m_unitsAll = new System.Collections.ArrayList();
        /// <summary>
        /// Name of the unit matching transducer 0's SensitivityUnitType; it forms the left half of
        /// the "X/Y" unit labels and stays null if no entry matches.
        /// </summary>
        private string m_UnitNameMV;
        /// <summary>
        /// Last accepted sensitivity text for channel 1, which is what the Sensitivity1 getter
        /// converts. The TextChanged handler updates it only for values &gt;= 0, so rejected text
        /// leaves the previous value in place.
        /// </summary>
        private string m_TextSensitivity1 = "0";
        private string m_TextSensitivity2 = "0";
        /// <summary>
        /// Designer positions of the channel 1 model label and box, captured before any move so a
        /// non-Mute201 load can put model and series back on their own row.
        /// </summary>
        private System.Drawing.Point m_LocationLabel510;
        private System.Drawing.Point m_LocationTxt510;

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Label lblDevModel;
		private System.Windows.Forms.Label lblDevNum;
		private System.Windows.Forms.Label lblDevModelValue;
		private System.Windows.Forms.NumericUpDown nudDevNum;
		private System.Windows.Forms.Label lblShortDescription;
		private System.Windows.Forms.Label lblTransducer;
		private System.Windows.Forms.Label lblDimension;
		private System.Windows.Forms.ComboBox cboDimension;
		private System.Windows.Forms.CheckBox chkPlugNPlay;
		private System.Windows.Forms.Label lblChannel1;
		private System.Windows.Forms.Label lblModel1;
		private System.Windows.Forms.TextBox txtModel1;
		private System.Windows.Forms.Label lblSeries1;
		private System.Windows.Forms.TextBox txtSeries1;
		private System.Windows.Forms.Label lblSensitivity1;
		private System.Windows.Forms.TextBox txtSensitivity1;
		private System.Windows.Forms.Label lblMeasUnit1;
		private System.Windows.Forms.Label lblMeasUnit2;
		private System.Windows.Forms.TextBox txtSensitivity2;
		private System.Windows.Forms.Label lblSensitivity2;
		private System.Windows.Forms.TextBox txtSeries2;
		private System.Windows.Forms.Label lblSeries2;
		private System.Windows.Forms.TextBox txtModel2;
		private System.Windows.Forms.Label lblModel2;
		private System.Windows.Forms.Label lblChannel2;
		private System.Windows.Forms.Label lblLine3;
		private System.Windows.Forms.Label lblLine2;
		private System.Windows.Forms.Label lblLine4;
		private System.Windows.Forms.PictureBox picDev;
		private System.Windows.Forms.ToolTip toolTip;
		private System.Windows.Forms.TextBox txtShortDescription;

		#region Private Properties

		/// <summary>
		/// Write-only: the device type name is only displayed, never read back.
		/// </summary>
		private string DevModel
		{
			set { lblDevModelValue.Text = value; }
		}

		private string ShortDesc
		{
			get { return txtShortDescription.Text; }
			set { txtShortDescription.Text = value; }
		}

        /// <summary>
        /// Casts cboDimension.SelectedValue, so it needs the combo bound to m_unitsAll with
        /// ValueMember "UnitType". Setting it selects the entry whose UnitType equals the value.
        /// </summary>
        public UnitTypes UnitType
        {
            get { return (UnitTypes)cboDimension.SelectedValue; }
            set { cboDimension.SelectedValue = value; }
        }
 
        /// <summary>
        /// Returns "" when nothing is selected, so the unit labels then end in "/".
        /// </summary>
        public string UnitName
        {
            get
            {
                if (cboDimension.SelectedItem == null)
                    return "";
                UnitEntry ue = (UnitEntry)cboDimension.SelectedItem;
                return ue.UnitName;
            }
        }
 
        private bool PlugAndPlay
		{
			get { return chkPlugNPlay.Checked; }
			set { chkPlugNPlay.Checked = value; }
		}

        private string Model1
        {
            get { return txtModel1.Text; }
            set { txtModel1.Text = value; }
        }

        private string Series1
        {
            get { return txtSeries1.Text; }
            set { txtSeries1.Text = value; }
        }

        /// <summary>
        /// Reads the cached string rather than the text box, so text that was typed but rejected is
        /// never saved. While plug-and-play is checked, the setter stores "-1" whatever value it is
        /// given; for example, setting 5.2 yields "-1" in both the cache and the box.
        /// </summary>
        private float Sensitivity1
        {
            get { return Convert.ToSingle(m_TextSensitivity1); }
            set
            {
                m_TextSensitivity1 = chkPlugNPlay.Checked ? "-1" : value.ToString();
                txtSensitivity1.Text = m_TextSensitivity1;
            }
        }

        private string Model2
        {
            get { return txtModel2.Text; }
            set { txtModel2.Text = value; }
        }

        private string Series2
        {
            get { return txtSeries2.Text; }
            set { txtSeries2.Text = value; }
        }

        private float Sensitivity2
        {
            get { return Convert.ToSingle(m_TextSensitivity2); }
            set
            {
                m_TextSensitivity2 = chkPlugNPlay.Checked ? "-1" : value.ToString();
                txtSensitivity2.Text = m_TextSensitivity2;
            }
        }

		#endregion

		/// <summary>
		/// Wires every editable control to the base change and validation handlers, then builds the
		/// unit list from the current notation's VibParams units.
		/// </summary>
		public DPPortDevProp():base()
		{
			InitializeComponent();

			nudDevNum.TextChanged += DataChangedEventHandler;
			nudDevNum.TextChanged += DevNumChangedEventHandler;
			nudDevNum.Validating += DataValidatingEventHandler;
            txtShortDescription.TextChanged += DataChangedEventHandler;
			txtShortDescription.TextChanged += LimitedTextBoxTextChangedEventHandler;
			txtShortDescription.Validating += DataValidatingEventHandler;
		    cboDimension.TextChanged += DataChangedEventHandler;
			txtModel1.TextChanged += DataChangedEventHandler;
			txtModel1.Validating += DataValidatingEventHandler;
			txtSeries1.TextChanged += DataChangedEventHandler;
			txtSeries1.Validating += DataValidatingEventHandler;
			chkPlugNPlay.CheckedChanged += DataChangedEventHandler;
			txtSensitivity1.TextChanged += DataChangedEventHandler;
			txtSensitivity1.Validating += DataValidatingEventHandler;
			txtModel2.TextChanged += DataChangedEventHandler;
			txtModel2.Validating += DataValidatingEventHandler;
			txtSeries2.TextChanged += DataChangedEventHandler;
			txtSeries2.Validating += DataValidatingEventHandler;
			txtSensitivity2.TextChanged += DataChangedEventHandler;
			txtSensitivity2.Validating += DataValidatingEventHandler;

			toolTip.ToolTipTitle = ResourceLoaderStr.GetString("IncorrectDataText");

            foreach (RefTableUnit unit in RefTable.UnitsTables.GetUnits(RefTable.UnitsTables.GetCurrentNotation(), UnitGroups.VibParams))
            {
                UnitTypes ut = unit.UnitID;
                string un = unit.UnitNameAbbrev;
                m_unitsAll.Add(new UnitEntry(ut, un));
            }
			// Must run after InitializeComponent and before any LoadDataFrom, which moves these
			// controls for Mute201 devices.
			m_LocationLabel510 = lblModel1.Location;m_LocationTxt510 = txtModel1.Location;
		}

		protected override void LocalizeAndLoadImages()
		{
			lblDevModel.Text = ResourceLoaderStr.GetString("lblDevModelText");
			lblDevNum.Text = ResourceLoaderStr.GetString("lblDevNumText");
			lblShortDescription.Text = ResourceLoaderStr.GetString("lblShortDescriptionText");
			lblTransducer.Text = ResourceLoaderStr.GetString("lblTransducerText");
		    lblDimension.Text = ResourceLoaderStr.GetString("lblDimensionText");
			chkPlugNPlay.Text = ResourceLoaderStr.GetString("chkPlugNPlayText");
			lblChannel1.Text = ResourceLoaderStr.GetString("lblChannel1Text");
			lblModel1.Text = ResourceLoaderStr.GetString("lblModelText");
			lblSeries1.Text = ResourceLoaderStr.GetString("lblSeriesText");
			lblSensitivity1.Text = ResourceLoaderStr.GetString("lblSensitivityText");
			lblChannel2.Text = ResourceLoaderStr.GetString("lblChannel2Text");
			lblModel2.Text = ResourceLoaderStr.GetString("lblModelText");
			lblSeries2.Text = ResourceLoaderStr.GetString("lblSeriesText");
			lblSensitivity2.Text = ResourceLoaderStr.GetString("lblSensitivityText");
		}

		/// <summary>
		/// Always returns true. Serial number and comment are copied for every device. Transducer
		/// fields are written only when the device type is a RefTablePortableDeviceType with
		/// IsChannelsConf; any other type leaves both flags false.
		/// </summary>
		public override bool SaveDataTo(Object dataObject)
		{
			PortableDeviceNode pdn = (PortableDeviceNode)dataObject;
			PortableDevice pd = pdn.DeviceProperties;

			pd.SerialNumber = nudDevNum.Text;

            pd.Comments = ShortDesc;

			bool isPlugAndPlay = false;
			bool isChannelsConf = false;

		    RefTableDeviceTypes refDeviceTypes = RefTable.DeviceTypes;
		    RefTableDeviceTypeBase refDeviceType = refDeviceTypes.GetDeviceType(pd.DeviceType);
		    if (refDeviceType is RefTablePortableDeviceType)
		    {
		        isPlugAndPlay = ((RefTablePortableDeviceType) refDeviceType).IsPlugAndPlay;
		        isChannelsConf = ((RefTablePortableDeviceType) refDeviceType).IsChannelsConf;
		    }


		    // Index 0 takes the channel 1 fields and index 1 the channel 2 fields. Null slots are
		    // skipped, and any later index gets only the plug-and-play flag and the unit type.
		    if (isChannelsConf)
            {
                Transducer[] transducers = pd.RegularTransducers;
                for (int i = 0; i < transducers.Length; i++)
                {
                    Transducer tr = transducers[i];
                    if (tr != null)
                    {
                        // The plug-and-play flag is copied only when the device type supports it;
                        // otherwise the model keeps its stored value.
                        if(isPlugAndPlay)
                            pd.RegularTransducers[i].Model.IsPlugAndPlay = PlugAndPlay;

                        switch (i)
                        {
                            case 0:
                                {
                                    tr.SerialNumber = Series1;
                                    tr.Sensitivity = Sensitivity1;

                                    tr.Model.Name = Model1;
                                    
                                    break;
                                }
                            case 1:
                                {
                                    tr.SerialNumber = Series2;
                                    tr.Sensitivity = Sensitivity2;

                                    tr.Model.Name = Model2;
                                    
                                    break;
                                }
                        }

                        // The single cboDimension choice is applied to every non-null transducer.
                        tr.Model.SensorUnitType = UnitType;
                    }
                }
            }
			pdn.DeviceProperties = pd;

			return true;
		}

		/// <summary>
		/// Stores the node first, so it is set even when the method returns early because RefTable
		/// is null.
		/// </summary>
		public override void LoadDataFrom(Object dataObject)
		{
			m_PortableDevice = (PortableDeviceNode)dataObject;

			if(RefTable == null) return;

			DataSourceTypes deviceType = m_PortableDevice.DeviceProperties.DeviceType;
		    RefTableDeviceTypes refDeviceTypes = RefTable.DeviceTypes;
		    RefTableDeviceTypeBase refDeviceType = refDeviceTypes.GetDeviceType(deviceType);
			
			DevModel = refDeviceType.DeviceTypeName;

			string s = m_PortableDevice.DeviceProperties.SerialNumber;
			int x;
			// A serial number that does not parse as an int is shown as empty text.
			if (!int.TryParse(m_PortableDevice.DeviceProperties.SerialNumber, out x))
				s = string.Empty;
			nudDevNum.Text = m_PortableDevice.GetFreeSerialNumber((int) nudDevNum.Minimum, (int) nudDevNum.Maximum).ToString();
			nudDevNum.Text = s;
            ShortDesc = m_PortableDevice.DeviceProperties.Comments;

            Bitmap bmp = (Bitmap)refDeviceType.Picture;
			// Magenta pixels in the type picture become transparent before display.
			bmp.MakeTransparent(Color.Magenta);
			picDev.Image = bmp;

            // The combo is bound only when units exist; with an empty list, UnitType cannot read a
            // selected value.
            if (m_unitsAll.Count > 0)
            {
                cboDimension.DataSource = m_unitsAll;
                cboDimension.DisplayMember = "UnitName";
                cboDimension.ValueMember = "UnitType";
            }

			bool isChannelsConf = false;
			bool isTrsUnitSensConf = false;

            if (refDeviceType is RefTablePortableDeviceType)
            {
                isChannelsConf = ((RefTablePortableDeviceType)refDeviceType).IsChannelsConf;
                isTrsUnitSensConf = ((RefTablePortableDeviceType)refDeviceType).IsTrsUnitSensConf;
            }

			// Hides all transducer controls and clears IsChanged; device types without channel
			// configuration stop here, so only the device fields remain visible.
			ShowTransducer1Controls(false);
			ShowTransducer2Controls(false);
			IsChanged = false;
			
			if(!isChannelsConf) return;
			
			if (refDeviceType is RefTablePortableDeviceType)
			    chkPlugNPlay.Visible = ((RefTablePortableDeviceType) refDeviceType).IsPlugAndPlay;
			// Setting PlugAndPlay raises chkPlugNPlay_CheckedChanged when the value changes, which
			// disables the sensitivity boxes. This has to happen before the sensitivities are
			// assigned below, so the setter and TextChanged handlers see the final checkbox state.
			PlugAndPlay = m_PortableDevice.DeviceProperties.RegularTransducers[0].Model.IsPlugAndPlay;

			Transducer[] transducers = m_PortableDevice.DeviceProperties.RegularTransducers;
			// Only slots 0 and 1 have controls; each non-null one shows its channel group and
			// fills it. UnitType is set from whichever slot comes last.
			for (int i = 0; i < transducers.Length; i++)
			{
				Transducer tr = transducers[i];
				if (tr != null)
			    {
					switch(i)
					{
                        case 0:
                            {
                                ShowTransducer1Controls(true);
                                Series1 = tr.SerialNumber;
                                Model1 = tr.Model.Name;
                                Sensitivity1 = tr.Sensitivity;
                                UnitType = tr.Model.SensorUnitType;
                                // If several entries match, the last one wins; if none match,
                                // m_UnitNameMV keeps its earlier value.
                                foreach (UnitEntry ue in m_unitsAll)
                                {
                                    if (ue.UnitType == tr.Model.SensitivityUnitType)
                                    {
										m_UnitNameMV = ue.UnitName;
                                    }
                                }
                                // Assigning the fields raises the TextChanged events wired to
                                // DataChangedEventHandler, so IsChanged is cleared again after
                                // each slot.
                                IsChanged = false;
                                break;
                            }
                        case 1:
                            {
                                ShowTransducer2Controls(true);
                                Series2 = tr.SerialNumber;
                                Model2 = tr.Model.Name;
                                Sensitivity2 = tr.Sensitivity;
                                UnitType = tr.Model.SensorUnitType;
                                IsChanged = false;
                                break;
                            }
					}
				}
			}

			// The unit can be changed only when the type allows unit/sensitivity configuration and
			// plug-and-play is off.
			cboDimension.Enabled = isTrsUnitSensConf && !PlugAndPlay;

			// For example, a sensitivity unit named "A" and a selected unit "B" give the label
			// "A/B".
			lblMeasUnit1.Text = m_UnitNameMV + "/" + UnitName;
			lblMeasUnit2.Text = m_UnitNameMV + "/" + UnitName;

			IsChanged = false;

			// Mute201 shows only the channel 1 model and serial boxes, moved up onto the Dimension
			// row; everything else from the two channel groups is hidden.
			if (deviceType == DataSourceTypes.Mute201)
			{
				lblTransducer.Visible = true;
				lblLine2.Visible = true;

                // Model
				lblModel1.Visible = true;
                txtModel1.Visible = true;
                
                // Series
				lblSeries1.Visible = true;
				txtSeries1.Visible = true;

                // Move Model to position Dimension
				lblModel1.Location = new System.Drawing.Point(lblModel1.Location.X, lblDimension.Location.Y);
				txtModel1.Location = new System.Drawing.Point(txtModel1.Location.X, cboDimension.Location.Y);
					
                // Move Series to position Dimension
				lblSeries1.Location = new System.Drawing.Point(lblSeries1.Location.X, lblDimension.Location.Y);
                txtSeries1.Location = new System.Drawing.Point(txtSeries1.Location.X, cboDimension.Location.Y);

                // Hide Dimension
				lblDimension.Visible = false;
				cboDimension.Visible = false;

				chkPlugNPlay.Visible = false;
				lblChannel1.Visible = false;
				lblSensitivity1.Visible = false;
				txtSensitivity1.Visible = false;
				lblMeasUnit1.Visible = false;
				lblLine3.Visible = false;
				lblMeasUnit2.Visible = false;
				txtSensitivity2.Visible = false;
				lblSensitivity2.Visible = false;
				txtSeries2.Visible = false;
				lblSeries2.Visible = false;
				txtModel2.Visible = false;
				lblModel2.Visible = false;
				lblChannel2.Visible = false;
				lblLine4.Visible = false;
			} else
			{
				// Move Model to position Model
				lblModel1.Location = new System.Drawing.Point(lblModel1.Location.X, m_LocationLabel510.Y);
				txtModel1.Location = new System.Drawing.Point(txtModel1.Location.X, m_LocationTxt510.Y);
					
				// Move Series to position Series
				lblSeries1.Location = new System.Drawing.Point(lblSeries1.Location.X, m_LocationLabel510.Y);
				txtSeries1.Location = new System.Drawing.Point(txtSeries1.Location.X, m_LocationTxt510.Y);
			}
		}

		/// <summary>
		/// Adds the serial number check to the base result: the text must parse as an int and the
		/// node must accept the value.
		/// </summary>
		public override bool IsDataError()
		{
			int x;
			bool isInt32 = int.TryParse(nudDevNum.Text, out x);
			bool devNumError = !isInt32 || (nudDevNum.Value <= 0 && nudDevNum.Value > nudDevNum.Maximum)
				|| !m_PortableDevice.CanHaveSerialNumber((int)nudDevNum.Value);

			return base.IsDataError() || devNumError;
		}

		/// <summary>
		/// Device-level controls: picture, type name, serial number and comment.
		/// </summary>
		public void ShowDeviceControls(bool show)
		{
			lblDevModel.Visible = show;
			lblDevNum.Visible = show;
			lblDevModelValue.Visible = show;
			nudDevNum.Visible = show;
			lblShortDescription.Visible = show;
			txtShortDescription.Visible = show;
			picDev.Visible = show;
		}

		/// <summary>
		/// Includes the controls that both channels share: transducer header, dimension combo,
		/// plug-and-play box and the separator lines above channel 1.
		/// </summary>
		public void ShowTransducer1Controls(bool show)
		{
			lblTransducer.Visible = show;
	        lblDimension.Visible = show;
	        cboDimension.Visible = show;
			chkPlugNPlay.Visible = show;
			lblChannel1.Visible = show;
			lblModel1.Visible = show;
			txtModel1.Visible = show;
			lblSeries1.Visible = show;
			txtSeries1.Visible = show;
			lblSensitivity1.Visible = show;
			txtSensitivity1.Visible = show;
			lblMeasUnit1.Visible = show;
			lblLine2.Visible = show;
			lblLine3.Visible = show;
		}

		/// <summary>
		/// Only channel 2's own controls; the shared unit and plug-and-play controls belong to the
		/// channel 1 group.
		/// </summary>
		public void ShowTransducer2Controls(bool show)
		{
			lblMeasUnit2.Visible = show;
			txtSensitivity2.Visible = show;
			lblSensitivity2.Visible = show;
			txtSeries2.Visible = show;
			lblSeries2.Visible = show;
			txtModel2.Visible = show;
			lblModel2.Visible = show;
			lblChannel2.Visible = show;
			lblLine4.Visible = show;
		}

		public void HideControls()
		{
			ShowDeviceControls(false);
			ShowTransducer1Controls(false);
			ShowTransducer2Controls(false);
		}

	    /// <summary>
	    /// Keeps both "sensitivity unit / sensor unit" labels in step with the selected unit.
	    /// </summary>
	    private void cboDimension_SelectedIndexChanged(object sender, EventArgs e)
	    {
            lblMeasUnit1.Text = m_UnitNameMV + "/" + UnitName;
            lblMeasUnit2.Text = m_UnitNameMV + "/" + UnitName;
        }

		/// <summary>
		/// When checked, the boxes are disabled before the sensitivities are set to -1. The
		/// TextChanged handlers then see a disabled box and accept -1 without an error. Only
		/// channel 1's error is cleared explicitly. When unchecked, everything is re-enabled and
		/// both sensitivities reset to 0.
		/// </summary>
		private void chkPlugNPlay_CheckedChanged(object sender, EventArgs e)
		{
			if(chkPlugNPlay.Checked)
			{
				txtSensitivity1.Enabled = false;
				lblMeasUnit1.Enabled = false;
				txtSensitivity2.Enabled = false;
				lblMeasUnit2.Enabled = false;
				Sensitivity1 = -1;
				Sensitivity2 = -1;

				errorProvider.SetError(txtSensitivity1, "");
				ToolTipEx.ShowToolTip(toolTip, txtSensitivity1, "");
                cboDimension.Enabled = false;

                txtModel1.Enabled = false;
			    txtModel2.Enabled = false;
			    txtSeries1.Enabled = false;
			    txtSeries2.Enabled = false;


            } else
			{
				txtSensitivity1.Enabled = true;
				lblMeasUnit1.Enabled = true;
				txtSensitivity2.Enabled = true;
				lblMeasUnit2.Enabled = true;
				Sensitivity1 = 0;
				Sensitivity2 = 0;

                cboDimension.Enabled = true;

                txtModel1.Enabled = true;
                txtModel2.Enabled = true;
                txtSeries1.Enabled = true;
                txtSeries2.Enabled = true;
			}
		}

		/// <summary>
		/// Trace: "2.5" is accepted and cached. "-1" in a disabled box clears the error and leaves
		/// the cache as the setter left it. "-1" in an enabled box or "-0.5" shows the
		/// positive-digits error. "abc" or "" shows the digits error. Rejected text never reaches
		/// m_TextSensitivity1.
		/// </summary>
		private void txtSensitivity1_TextChanged(object sender, EventArgs e)
		{
			double x;
			bool isDbleGood = double.TryParse(txtSensitivity1.Text, out x);
			if (isDbleGood)
			{
				errorProvider.SetError(txtSensitivity1, "");
				ToolTipEx.ShowToolTip(toolTip, txtSensitivity1, "");

				if (x >= 0)
				{
					m_TextSensitivity1 = txtSensitivity1.Text;
				} else if (x != -1 || (x == -1 && txtSensitivity1.Enabled))
				{
					errorProvider.SetError(txtSensitivity1, ResourceLoaderStr.GetString("EnterPositiveDigitsText"));
					ToolTipEx.ShowToolTip(toolTip, txtSensitivity1, ResourceLoaderStr.GetString("EnterPositiveDigitsText"));
				}
			} else
			{
				errorProvider.SetError(txtSensitivity1, ResourceLoaderStr.GetString("EnterDigitsText"));
				ToolTipEx.ShowToolTip(toolTip, txtSensitivity1, ResourceLoaderStr.GetString("EnterDigitsText"));
			}
		}

		/// <summary>
		/// Same rules as channel 1, applied to txtSensitivity2 and m_TextSensitivity2.
		/// </summary>
		private void txtSensitivity2_TextChanged(object sender, EventArgs e)
		{
			double x;
			bool isDbleGood = double.TryParse(txtSensitivity2.Text, out x);
			if (isDbleGood)
			{
				errorProvider.SetError(txtSensitivity2, "");
				ToolTipEx.ShowToolTip(toolTip, txtSensitivity2, "");
				if (x >= 0)
				{
					m_TextSensitivity2 = txtSensitivity2.Text;
				} else if (x != -1 || (x == -1 && txtSensitivity2.Enabled))
				{
					errorProvider.SetError(txtSensitivity2, ResourceLoaderStr.GetString("EnterPositiveDigitsText"));
					ToolTipEx.ShowToolTip(toolTip, txtSensitivity2, ResourceLoaderStr.GetString("EnterPositiveDigitsText"));
				}
			} else
			{
				errorProvider.SetError(txtSensitivity2, ResourceLoaderStr.GetString("EnterDigitsText"));
				ToolTipEx.ShowToolTip(toolTip, txtSensitivity2, ResourceLoaderStr.GetString("EnterDigitsText"));
			}
		}

		/// <summary>
		/// Runs on every nudDevNum text change. A text that fails to parse shows a range message
		/// that includes nudDevNum.Maximum; a number the node refuses shows the unused-serial
		/// message; otherwise the error is cleared.
		/// </summary>
		private void DevNumChangedEventHandler(object sender, EventArgs e)
		{
			int x;
			bool isInt32 = int.TryParse(nudDevNum.Text, out x);
			if (!isInt32 || (nudDevNum.Value <= 0 && nudDevNum.Value > nudDevNum.Maximum))
			{
				string s = string.Format(ResourceLoaderStr.GetString("EnterPositiveDigitsUpToText"), nudDevNum.Maximum);
				errorProvider.SetError(nudDevNum, s);
				ToolTipEx.ShowToolTip(toolTip, nudDevNum, s);
			}
			else if (!m_PortableDevice.CanHaveSerialNumber((int)nudDevNum.Value))
			{
				string s = ResourceLoaderStr.GetString("EnterUnusedSerialNumber");
				errorProvider.SetError(nudDevNum, s);
				ToolTipEx.ShowToolTip(toolTip, nudDevNum, s);
			}
			else
			{
				errorProvider.SetError(nudDevNum, "");
				ToolTipEx.ShowToolTip(toolTip, nudDevNum, "");
			}
		}

		/// <summary>
		/// Accepts only non-negative integer text: "0" and "42" pass, while "", "-3" and "12a" show
		/// the error.
		/// </summary>
		private void txtSeries1_TextChanged(object sender, EventArgs e)
		{
			int x;
			bool intSucceeded = int.TryParse(txtSeries1.Text, out x);
			if (intSucceeded && x >= 0)
			{
				errorProvider.SetError(txtSeries1, "");
				ToolTipEx.ShowToolTip(toolTip, txtSeries1, "");
			} else
			{
				errorProvider.SetError(txtSeries1, ResourceLoaderStr.GetString("EnterPositiveDigitsText"));
				ToolTipEx.ShowToolTip(toolTip, txtSeries1, ResourceLoaderStr.GetString("EnterPositiveDigitsText"));
			}
		}

		private void txtSeries2_TextChanged(object sender, EventArgs e)
		{
			int x;
			bool intSucceeded = int.TryParse(txtSeries2.Text, out x);
			if (intSucceeded && x >= 0)
			{
				errorProvider.SetError(txtSeries2, "");
				ToolTipEx.ShowToolTip(toolTip, txtSeries2, "");
			} else
			{
				errorProvider.SetError(txtSeries2, ResourceLoaderStr.GetString("EnterPositiveDigitsText"));
				ToolTipEx.ShowToolTip(toolTip, txtSeries2, ResourceLoaderStr.GetString("EnterPositiveDigitsText"));
			}
		}

		/// <summary>
		/// Model names longer than 128 characters are flagged; the same limit is the box's
		/// MaxLength.
		/// </summary>
		private void txtModel1_TextChanged(object sender, EventArgs e)
		{
			if (txtModel1.Text.Length > 128)
			{
				string s = string.Format(ResourceLoaderStr.GetString("NotMoreThanSymbolsText"), 128);
				errorProvider.SetError(txtModel1, s);
				ToolTipEx.ShowToolTip(toolTip, txtModel1, s);
			} else
			{
				errorProvider.SetError(txtModel1, "");
				ToolTipEx.ShowToolTip(toolTip, txtModel1, "");
			}
		}

		private void txtModel2_TextChanged(object sender, EventArgs e)
		{
			if (txtModel2.Text.Length > 128)
			{
				string s = string.Format(ResourceLoaderStr.GetString("NotMoreThanSymbolsText"), 128);
				errorProvider.SetError(txtModel2, s);
				ToolTipEx.ShowToolTip(toolTip, txtModel2, s);
			} else
			{
				errorProvider.SetError(txtModel2, "");
				ToolTipEx.ShowToolTip(toolTip, txtModel2, "");
			}
		}

		/// <summary>
		/// Flags the comment only when it exceeds 1024 characters and the box's MaxLength is above
		/// 1025.
		/// </summary>
		private void txtShortDescription_TextChanged(object sender, EventArgs e)
		{
			bool isSome = txtShortDescription.Text.Length > 1024 && 1025 < txtShortDescription.MaxLength;
			if (isSome)
			{
				string s = string.Format(ResourceLoaderStr.GetString("NotMoreThanSymbolsText"), 1024);
				errorProvider.SetError(txtShortDescription, s);
				ToolTipEx.ShowToolTip(toolTip, txtShortDescription, s);
			} else
			{
				errorProvider.SetError(txtShortDescription, "");
				ToolTipEx.ShowToolTip(toolTip, txtShortDescription, "");
			}
		}

		/// <summary>
		/// Immutable pair bound to cboDimension; its UnitName and UnitType properties are what
		/// DisplayMember and ValueMember name.
		/// </summary>
		private sealed class UnitEntry
        {
            private readonly UnitTypes m_unitType;
            private readonly string m_UnitName;

            public UnitEntry(UnitTypes unitType, string unitName)
            {
                m_unitType = unitType;
                m_UnitName = unitName;
            }

            public UnitTypes UnitType
            {
                get { return m_unitType; }
            }

            public string UnitName
            {
                get { return m_UnitName; }
            }
        }

	    /// <summary>
	    /// Disposes the container that owns the tooltip before the base disposal.
	    /// </summary>
	    protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if(components!=null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Creates the controls, most starting hidden, and limits nudDevNum to 1 through 65000;
		/// LoadDataFrom passes these bounds to GetFreeSerialNumber.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.lblDevModel = new System.Windows.Forms.Label();
			this.lblDevNum = new System.Windows.Forms.Label();
			this.lblDevModelValue = new System.Windows.Forms.Label();
			this.nudDevNum = new System.Windows.Forms.NumericUpDown();
			this.lblShortDescription = new System.Windows.Forms.Label();
			this.lblTransducer = new System.Windows.Forms.Label();
			this.lblDimension = new System.Windows.Forms.Label();
			this.cboDimension = new System.Windows.Forms.ComboBox();
			this.chkPlugNPlay = new System.Windows.Forms.CheckBox();
			this.lblChannel1 = new System.Windows.Forms.Label();
			this.lblModel1 = new System.Windows.Forms.Label();
			this.txtModel1 = new System.Windows.Forms.TextBox();
			this.lblSeries1 = new System.Windows.Forms.Label();
			this.txtSeries1 = new System.Windows.Forms.TextBox();
			this.lblSensitivity1 = new System.Windows.Forms.Label();
			this.txtSensitivity1 = new System.Windows.Forms.TextBox();
			this.lblMeasUnit1 = new System.Windows.Forms.Label();
			this.lblMeasUnit2 = new System.Windows.Forms.Label();
			this.txtSensitivity2 = new System.Windows.Forms.TextBox();
			this.lblSensitivity2 = new System.Windows.Forms.Label();
			this.txtSeries2 = new System.Windows.Forms.TextBox();
			this.lblSeries2 = new System.Windows.Forms.Label();
			this.txtModel2 = new System.Windows.Forms.TextBox();
			this.lblModel2 = new System.Windows.Forms.Label();
			this.lblChannel2 = new System.Windows.Forms.Label();
			this.lblLine3 = new System.Windows.Forms.Label();
			this.lblLine2 = new System.Windows.Forms.Label();
			this.lblLine4 = new System.Windows.Forms.Label();
			this.picDev = new System.Windows.Forms.PictureBox();
			this.toolTip = new System.Windows.Forms.ToolTip(this.components);
			this.txtShortDescription = new System.Windows.Forms.TextBox();
			((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nudDevNum)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.picDev)).BeginInit();
			this.SuspendLayout();
			// 
			// lblDevModel
			// 
			this.lblDevModel.AutoSize = true;
			this.lblDevModel.Location = new System.Drawing.Point(149, 22);
			this.lblDevModel.Name = "lblDevModel";
			this.lblDevModel.Size = new System.Drawing.Size(33, 12);
			this.lblDevModel.TabIndex = 0;
			this.lblDevModel.Text = "label1";
			this.lblDevModel.Visible = false;
			// 
			// lblDevNum
			// 
			this.lblDevNum.AutoSize = true;
			this.lblDevNum.Location = new System.Drawing.Point(149, 49);
			this.lblDevNum.Name = "lblDevNum";
			this.lblDevNum.Size = new System.Drawing.Size(33, 12);
			this.lblDevNum.TabIndex = 1;
			this.lblDevNum.Text = "label1";
			this.lblDevNum.Visible = false;
			// 
			// lblDevModelValue
			// 
			this.lblDevModelValue.AutoSize = true;
			this.lblDevModelValue.Location = new System.Drawing.Point(255, 22);
			this.lblDevModelValue.Name = "lblDevModelValue";
			this.lblDevModelValue.Size = new System.Drawing.Size(33, 12);
			this.lblDevModelValue.TabIndex = 4;
			this.lblDevModelValue.Text = "label1";
			this.lblDevModelValue.Visible = false;
			// 
			// nudDevNum
			// 
			this.nudDevNum.Location = new System.Drawing.Point(258, 47);
			this.nudDevNum.Maximum = new decimal(new int[] {
            65000,
            0,
            0,
            0});
			this.nudDevNum.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
			this.nudDevNum.Name = "nudDevNum";
			this.nudDevNum.Size = new System.Drawing.Size(72, 20);
			this.nudDevNum.TabIndex = 5;
			this.nudDevNum.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
			// 
			// lblShortDescription
			// 
			this.lblShortDescription.AutoSize = true;
			this.lblShortDescription.Location = new System.Drawing.Point(149, 77);
			this.lblShortDescription.Name = "lblShortDescription";
			this.lblShortDescription.Size = new System.Drawing.Size(33, 12);
			this.lblShortDescription.TabIndex = 8;
			this.lblShortDescription.Text = "label1";
			this.lblShortDescription.Visible = false;
			// 
			// lblTransducer
			// 
			this.lblTransducer.AutoSize = true;
			this.lblTransducer.Location = new System.Drawing.Point(23, 208);
			this.lblTransducer.Name = "lblTransducer";
			this.lblTransducer.Size = new System.Drawing.Size(33, 12);
			this.lblTransducer.TabIndex = 10;
			this.lblTransducer.Text = "label1";
			this.lblTransducer.Visible = false;
			// 
			// lblDimension
			// 
			this.lblDimension.AutoSize = true;
			this.lblDimension.Location = new System.Drawing.Point(37, 228);
			this.lblDimension.Name = "lblDimension";
			this.lblDimension.Size = new System.Drawing.Size(33, 12);
			this.lblDimension.TabIndex = 11;
			this.lblDimension.Text = "label1";
			this.lblDimension.Visible = false;
			// 
			// cboDimension
			// 
			this.cboDimension.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboDimension.FormattingEnabled = true;
			this.cboDimension.Location = new System.Drawing.Point(162, 225);
			this.cboDimension.Name = "cboDimension";
			this.cboDimension.Size = new System.Drawing.Size(121, 20);
			this.cboDimension.TabIndex = 12;
			this.cboDimension.Visible = false;
			this.cboDimension.SelectedIndexChanged += new System.EventHandler(this.cboDimension_SelectedIndexChanged);
			// 
			// chkPlugNPlay
			// 
			this.chkPlugNPlay.AutoSize = true;
			this.chkPlugNPlay.Location = new System.Drawing.Point(298, 227);
			this.chkPlugNPlay.Name = "chkPlugNPlay";
			this.chkPlugNPlay.Size = new System.Drawing.Size(78, 16);
			this.chkPlugNPlay.TabIndex = 13;
			this.chkPlugNPlay.Text = "checkBox1";
			this.chkPlugNPlay.UseVisualStyleBackColor = true;
			this.chkPlugNPlay.Visible = false;
			this.chkPlugNPlay.CheckedChanged += new System.EventHandler(this.chkPlugNPlay_CheckedChanged);
			// 
			// lblChannel1
			// 
			this.lblChannel1.AutoSize = true;
			this.lblChannel1.Location = new System.Drawing.Point(37, 264);
			this.lblChannel1.Name = "lblChannel1";
			this.lblChannel1.Size = new System.Drawing.Size(33, 12);
			this.lblChannel1.TabIndex = 14;
			this.lblChannel1.Text = "label1";
			this.lblChannel1.Visible = false;
			// 
			// lblModel1
			// 
			this.lblModel1.AutoSize = true;
			this.lblModel1.Location = new System.Drawing.Point(53, 288);
			this.lblModel1.Name = "lblModel1";
			this.lblModel1.Size = new System.Drawing.Size(33, 12);
			this.lblModel1.TabIndex = 15;
			this.lblModel1.Text = "label1";
			this.lblModel1.Visible = false;
			// 
			// txtModel1
			// 
			this.txtModel1.Location = new System.Drawing.Point(162, 285);
			this.txtModel1.MaxLength = 128;
			this.txtModel1.Name = "txtModel1";
			this.txtModel1.Size = new System.Drawing.Size(121, 20);
			this.txtModel1.TabIndex = 16;
			this.txtModel1.Visible = false;
			this.txtModel1.TextChanged += new System.EventHandler(this.txtModel1_TextChanged);
			// 
			// lblSeries1
			// 
			this.lblSeries1.AutoSize = true;
			this.lblSeries1.Location = new System.Drawing.Point(311, 288);
			this.lblSeries1.Name = "lblSeries1";
			this.lblSeries1.Size = new System.Drawing.Size(33, 12);
			this.lblSeries1.TabIndex = 17;
			this.lblSeries1.Text = "label1";
			this.lblSeries1.Visible = false;
			// 
			// txtSeries1
			// 
			this.txtSeries1.Location = new System.Drawing.Point(375, 285);
			this.txtSeries1.MaxLength = 128;
			this.txtSeries1.Name = "txtSeries1";
			this.txtSeries1.Size = new System.Drawing.Size(103, 20);
			this.txtSeries1.TabIndex = 18;
			this.txtSeries1.Visible = false;
			this.txtSeries1.TextChanged += new System.EventHandler(this.txtSeries1_TextChanged);
			// 
			// lblSensitivity1
			// 
			this.lblSensitivity1.AutoSize = true;
			this.lblSensitivity1.Location = new System.Drawing.Point(53, 327);
			this.lblSensitivity1.Name = "lblSensitivity1";
			this.lblSensitivity1.Size = new System.Drawing.Size(33, 12);
			this.lblSensitivity1.TabIndex = 19;
			this.lblSensitivity1.Text = "label1";
			this.lblSensitivity1.Visible = false;
			// 
			// txtSensitivity1
			// 
			this.txtSensitivity1.Location = new System.Drawing.Point(162, 324);
			this.txtSensitivity1.MaxLength = 32;
			this.txtSensitivity1.Name = "txtSensitivity1";
			this.txtSensitivity1.Size = new System.Drawing.Size(121, 20);
			this.txtSensitivity1.TabIndex = 20;
			this.txtSensitivity1.Visible = false;
			this.txtSensitivity1.TextChanged += new System.EventHandler(this.txtSensitivity1_TextChanged);
			// 
			// lblMeasUnit1
			// 
			this.lblMeasUnit1.AutoSize = true;
			this.lblMeasUnit1.Location = new System.Drawing.Point(295, 327);
			this.lblMeasUnit1.Name = "lblMeasUnit1";
			this.lblMeasUnit1.Size = new System.Drawing.Size(33, 12);
			this.lblMeasUnit1.TabIndex = 21;
			this.lblMeasUnit1.Text = "label1";
			this.lblMeasUnit1.Visible = false;
			// 
			// lblMeasUnit2
			// 
			this.lblMeasUnit2.AutoSize = true;
			this.lblMeasUnit2.Location = new System.Drawing.Point(295, 432);
			this.lblMeasUnit2.Name = "lblMeasUnit2";
			this.lblMeasUnit2.Size = new System.Drawing.Size(33, 12);
			this.lblMeasUnit2.TabIndex = 29;
			this.lblMeasUnit2.Text = "label1";
			this.lblMeasUnit2.Visible = false;
			// 
			// txtSensitivity2
			// 
			this.txtSensitivity2.Location = new System.Drawing.Point(162, 429);
			this.txtSensitivity2.MaxLength = 32;
			this.txtSensitivity2.Name = "txtSensitivity2";
			this.txtSensitivity2.Size = new System.Drawing.Size(121, 20);
			this.txtSensitivity2.TabIndex = 28;
			this.txtSensitivity2.Visible = false;
			this.txtSensitivity2.TextChanged += new System.EventHandler(this.txtSensitivity2_TextChanged);
			// 
			// lblSensitivity2
			// 
			this.lblSensitivity2.AutoSize = true;
			this.lblSensitivity2.Location = new System.Drawing.Point(53, 432);
			this.lblSensitivity2.Name = "lblSensitivity2";
			this.lblSensitivity2.Size = new System.Drawing.Size(33, 12);
			this.lblSensitivity2.TabIndex = 27;
			this.lblSensitivity2.Text = "label1";
			this.lblSensitivity2.Visible = false;
			// 
			// txtSeries2
			// 
			this.txtSeries2.Location = new System.Drawing.Point(375, 394);
			this.txtSeries2.MaxLength = 128;
			this.txtSeries2.Name = "txtSeries2";
			this.txtSeries2.Size = new System.Drawing.Size(103, 20);
			this.txtSeries2.TabIndex = 26;
			this.txtSeries2.Visible = false;
			this.txtSeries2.TextChanged += new System.EventHandler(this.txtSeries2_TextChanged);
			// 
			// lblSeries2
			// 
			this.lblSeries2.AutoSize = true;
			this.lblSeries2.Location = new System.Drawing.Point(311, 397);
			this.lblSeries2.Name = "lblSeries2";
			this.lblSeries2.Size = new System.Drawing.Size(33, 12);
			this.lblSeries2.TabIndex = 25;
			this.lblSeries2.Text = "label1";
			this.lblSeries2.Visible = false;
			// 
			// txtModel2
			// 
			this.txtModel2.Location = new System.Drawing.Point(162, 394);
			this.txtModel2.MaxLength = 128;
			this.txtModel2.Name = "txtModel2";
			this.txtModel2.Size = new System.Drawing.Size(121, 20);
			this.txtModel2.TabIndex = 24;
			this.txtModel2.Visible = false;
			this.txtModel2.TextChanged += new System.EventHandler(this.txtModel2_TextChanged);
			// 
			// lblModel2
			// 
			this.lblModel2.AutoSize = true;
			this.lblModel2.Location = new System.Drawing.Point(53, 397);
			this.lblModel2.Name = "lblModel2";
			this.lblModel2.Size = new System.Drawing.Size(33, 12);
			this.lblModel2.TabIndex = 23;
			this.lblModel2.Text = "label1";
			this.lblModel2.Visible = false;
			// 
			// lblChannel2
			// 
			this.lblChannel2.AutoSize = true;
			this.lblChannel2.Location = new System.Drawing.Point(37, 371);
			this.lblChannel2.Name = "lblChannel2";
			this.lblChannel2.Size = new System.Drawing.Size(33, 12);
			this.lblChannel2.TabIndex = 22;
			this.lblChannel2.Text = "label1";
			this.lblChannel2.Visible = false;
			// 
			// lblLine3
			// 
			this.lblLine3.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.lblLine3.Location = new System.Drawing.Point(51, 270);
			this.lblLine3.Name = "lblLine3";
			this.lblLine3.Size = new System.Drawing.Size(427, 2);
			this.lblLine3.TabIndex = 30;
			// 
			// lblLine2
			// 
			this.lblLine2.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.lblLine2.Location = new System.Drawing.Point(51, 214);
			this.lblLine2.Name = "lblLine2";
			this.lblLine2.Size = new System.Drawing.Size(427, 2);
			this.lblLine2.TabIndex = 32;
			// 
			// lblLine4
			// 
			this.lblLine4.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.lblLine4.Location = new System.Drawing.Point(51, 378);
			this.lblLine4.Name = "lblLine4";
			this.lblLine4.Size = new System.Drawing.Size(427, 2);
			this.lblLine4.TabIndex = 33;
			// 
			// picDev
			// 
			this.picDev.BackColor = System.Drawing.Color.Transparent;
			this.picDev.Location = new System.Drawing.Point(26, 19);
			this.picDev.Name = "picDev";
			this.picDev.Size = new System.Drawing.Size(100, 174);
			this.picDev.TabIndex = 34;
			this.picDev.TabStop = false;
			// 
			// toolTip
			// 
			this.toolTip.IsBalloon = true;
			this.toolTip.ToolTipIcon = System.Windows.Forms.ToolTipIcon.Warning;
			// 
			// txtShortDescription
			// 
			this.txtShortDescription.Location = new System.Drawing.Point(152, 91);
			this.txtShortDescription.MaxLength = 1024;
			this.txtShortDescription.Multiline = true;
			this.txtShortDescription.Name = "txtShortDescription";
			this.txtShortDescription.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.txtShortDescription.Size = new System.Drawing.Size(326, 74);
			this.txtShortDescription.TabIndex = 9;
			this.txtShortDescription.Visible = false;
			this.txtShortDescription.TextChanged += new System.EventHandler(this.txtShortDescription_TextChanged);
			// 
			// DPPortDevProp
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.txtShortDescription);
			this.Controls.Add(this.picDev);
			this.Controls.Add(this.lblMeasUnit2);
			this.Controls.Add(this.txtSensitivity2);
			this.Controls.Add(this.lblSensitivity2);
			this.Controls.Add(this.txtSeries2);
			this.Controls.Add(this.lblSeries2);
			this.Controls.Add(this.txtModel2);
			this.Controls.Add(this.lblModel2);
			this.Controls.Add(this.lblChannel2);
			this.Controls.Add(this.lblMeasUnit1);
			this.Controls.Add(this.txtSensitivity1);
			this.Controls.Add(this.lblSensitivity1);
			this.Controls.Add(this.txtSeries1);
			this.Controls.Add(this.lblSeries1);
			this.Controls.Add(this.txtModel1);
			this.Controls.Add(this.lblModel1);
			this.Controls.Add(this.lblChannel1);
			this.Controls.Add(this.chkPlugNPlay);
			this.Controls.Add(this.cboDimension);
			this.Controls.Add(this.lblDimension);
			this.Controls.Add(this.lblTransducer);
			this.Controls.Add(this.lblShortDescription);
			this.Controls.Add(this.nudDevNum);
			this.Controls.Add(this.lblDevModelValue);
			this.Controls.Add(this.lblDevNum);
			this.Controls.Add(this.lblDevModel);
			this.Controls.Add(this.lblLine4);
			this.Controls.Add(this.lblLine3);
			this.Controls.Add(this.lblLine2);
			this.Name = "DPPortDevProp";
			this.Size = new System.Drawing.Size(498, 494);
			((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nudDevNum)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.picDev)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}

	}
}
