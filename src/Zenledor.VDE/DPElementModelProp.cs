/*
 * Shows one element model as a property page and writes the editable parts back. LoadDataFrom
 * reads the model from an ElementModelNode and fills the name, the device type, two read-only
 * flags, the manufacturer, the short description and the picture, then clears IsChanged. Edits to
 * the two text boxes and to the picture call DataChangedEventHandler. SaveDataTo copies only the
 * manufacturer, the description and the picture back into the node. MakeReadOnly swaps the text
 * boxes for label controls that LoadDataFrom has already filled with the same text.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Zenledor.VDEHModel;
using Zenledor.VDEFacade;

namespace Zenledor.VDE
{
    class DPElementModelProp : DataPage
    {
        #region Constants
        public static string CaptionResName = "PropertiesText";
        public static string IconResName = "CommonProp";
        #endregion // Constants

        #region Controls
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label lblShortDescription;
        private System.Windows.Forms.TextBox txtShortDesc;
        private System.Windows.Forms.Label lblModel;
        private System.Windows.Forms.Label lblDeviceType;
        private System.Windows.Forms.Label lblManufacturer;
        private System.Windows.Forms.TextBox txtManufacturer;
        private System.Windows.Forms.CheckBox chkSameBands;
        private System.Windows.Forms.CheckBox chkSameMeasures;
        private System.Windows.Forms.Label lblHorzLine1;
        private System.Windows.Forms.Label lblHorzLine2;
        /// <summary>
        /// Picture editor; LoadDataFrom and SaveDataTo move its image through the model's Picture
        /// stream, and its ImageChanged event marks the page as changed.
        /// </summary>
        private ModelScheme uscModelScheme;
        private System.Windows.Forms.ToolStrip tsDeviceType;
        private System.Windows.Forms.ToolStripDropDownButton butDeviceType;
        private System.Windows.Forms.ContextMenuStrip cmnuDeviceType;
        private System.Windows.Forms.ToolStripMenuItem dev1;
        private System.Windows.Forms.ToolStripMenuItem dev2;
        private ToolTipLabel uscModel;
        private ToolTipLabel uscDeviceType;
        private ToolTipLabel uscManufacturer;
        private ScrollableLabel uscShortDesc;
        #endregion // Controls

        #region Construction
        public DPElementModelProp()
        {
            InitializeComponent();

            // Builds a new Font from each label's current font with Regular style, so these two
            // value labels drop any inherited bold or italic.
            uscDeviceType.Font = new System.Drawing.Font(uscDeviceType.Font, System.Drawing.FontStyle.Regular);
            uscModel.Font = new System.Drawing.Font(uscModel.Font, System.Drawing.FontStyle.Regular);

            txtManufacturer.TextChanged += new System.EventHandler(DataChangedEventHandler);
            // Each text box gets two handlers, and they run in the order added: first the change
            // flag, then the length-limit handler.
            txtManufacturer.TextChanged += new System.EventHandler(LimitedTextBoxTextChangedEventHandler);

            txtShortDesc.TextChanged += new System.EventHandler(DataChangedEventHandler);
            txtShortDesc.TextChanged += new System.EventHandler(LimitedTextBoxTextChangedEventHandler);

            uscModelScheme.ImageChanged += new System.EventHandler(DataChangedEventHandler);

            // Hidden from the start, so the device type cannot be changed from this page.
            tsDeviceType.Hide();
        }
        #endregion // Construction

        #region Overrides of DataPage
        protected override void LocalizeAndLoadImages()
        {
            lblModel.Text = ResourceLoaderStr.GetString("DPElementModelProp_lblModelText"); // "Модель:"
            lblDeviceType.Text = ResourceLoaderStr.GetString("DPElementModelProp_lblDeviceTypeText"); // "Тип прибора:"
            butDeviceType.Text = ResourceLoaderStr.GetString("DPElementModelProp_butDeviceTypeText"); // "Изменить"
            // Right-aligns the strip with the separator line, 1 pixel inside its right edge. With
            // the layout values, the line's right edge is 12 + 402 = 414 and the strip is 71 wide,
            // so Left = 414 - 71 - 1 = 342.
            tsDeviceType.Left = lblHorzLine1.Right - tsDeviceType.Width - 1;
            chkSameBands.Text = ResourceLoaderStr.GetString("chkSameBandsText"); // "Одинаковый набор полос для всех точек"
            chkSameMeasures.Text = ResourceLoaderStr.GetString("chkSameMeasuresText"); // "Одинаковые свойства измерения для всех точек"

            lblManufacturer.Text = ResourceLoaderStr.GetString("DPElementModelProp_lblManufacturerText"); // "Производитель:"
            lblShortDescription.Text = ResourceLoaderStr.GetString("DPElementModelProp_lblShortDescriptionText"); // "Краткое описание:"

            uscModelScheme.Localize();
        }
        
        public override void MakeReadOnly()
        {
            // The check boxes are disabled when the controls are created, so only the text boxes,
            // the device-type strip and the picture need handling here.
            tsDeviceType.Hide();
            txtManufacturer.Hide();
            uscManufacturer.Show();
            txtShortDesc.Hide();
            uscShortDesc.Show();
            
            uscModelScheme.ReadOnly = true;
        }
        
        public override void LoadDataFrom(object dataObject)
        {
            // Clears all fields first, so an object that is not an ElementModelNode leaves the
            // page blank. That early return also skips the IsChanged reset at the end.
            uscModel.Clear();
            uscDeviceType.Clear();
            txtManufacturer.Clear();
            txtShortDesc.Clear();
            uscShortDesc.Clear();

            try
            {
                ElementModelNode elem_model_node = dataObject as ElementModelNode;
                if (elem_model_node == null)
                    return;

                DomainObjects.ElementModel elem_model = elem_model_node.ElementModelPropertes;

                uscModel.Caption = elem_model.Name;
                // Resolves the display name in three steps: the reference table, then the first
                // tool-strip piece whose DeviceTypeId matches, then the raw DeviceType value as
                // text.
                RefTableDeviceTypeBase refDevice = RefTable.DeviceTypes.GetDeviceType(elem_model.DeviceType);
                if (refDevice != null)
                {
                    uscDeviceType.Caption = refDevice.DeviceTypeName;
                }
                else
                {
                    IToolStripMenuForDevicesCompatible tsiDevice =
                        DeviceCapabilitiesSupport.GetFirstToolStripPieceFor(
                        x=> x.DeviceTypeId.Equals((int)elem_model.DeviceType));
                    uscDeviceType.Caption = tsiDevice != null ? tsiDevice.LocalizedDeviceName : elem_model.DeviceType.ToString();
                }

                chkSameMeasures.Checked = elem_model.IsSameMeasures;
                chkSameBands.Checked = elem_model.IsSameBands;

                if (elem_model.Manufacturer != null)
                    txtManufacturer.Text = elem_model.Manufacturer;

                // A null Manufacturer leaves the box empty after Clear; the label copies the box
                // either way, so both always match.
                uscManufacturer.Caption = txtManufacturer.Text;

                if (elem_model.Comments != null)
                    txtShortDesc.Text = elem_model.Comments;

                uscShortDesc.Caption = txtShortDesc.Text;

                uscModelScheme.LoadFromStream(elem_model.Picture);
            }
            catch (VDException ex)
            {
                MainForm.TreatVDException(ex);
                return; 
            }
            
            // Needed because setting the text boxes above raises DataChangedEventHandler. It is
            // not reached when a VDException was handled.
            IsChanged = false;
        }

        public override void ObjectRenamed(string newName)
        {
            // Updates only the caption; SaveDataTo never writes the model name.
            uscModel.Caption = newName;
        }
        /// <summary>
        /// Returns true on every path, including a non-node object and a handled VDException. It
        /// writes back the manufacturer, the comments and the picture, then assigns the model to
        /// the node's property again.
        /// </summary>
        public override bool SaveDataTo(object dataObject)
        {
            try
            {
                ElementModelNode elem_model_node = dataObject as ElementModelNode;
                if (elem_model_node == null)
                    return true;

                {
                    DomainObjects.ElementModel elem_model = elem_model_node.ElementModelPropertes;

                    elem_model.Manufacturer = txtManufacturer.Text;
                    elem_model.Comments = txtShortDesc.Text;

                    uscModelScheme.SaveToStream(elem_model.Picture);

                    elem_model_node.ElementModelPropertes = elem_model;
                }
            }
            catch (VDException ex)
            {
                MainForm.TreatVDException(ex);
            }
            
            return true;
        }

        #endregion // Overrides of DataPage

        #region Component Designer generated code
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                // The container owns cmnuDeviceType, which was created with it.
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Text limits are 128 characters for the manufacturer and 1024 for the description.
        /// uscManufacturer and uscShortDesc sit over their text boxes and stay hidden until
        /// MakeReadOnly.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.lblShortDescription = new System.Windows.Forms.Label();
            this.txtShortDesc = new System.Windows.Forms.TextBox();
            this.lblModel = new System.Windows.Forms.Label();
            this.lblDeviceType = new System.Windows.Forms.Label();
            this.lblManufacturer = new System.Windows.Forms.Label();
            this.txtManufacturer = new System.Windows.Forms.TextBox();
            this.chkSameBands = new System.Windows.Forms.CheckBox();
            this.chkSameMeasures = new System.Windows.Forms.CheckBox();
            this.lblHorzLine1 = new System.Windows.Forms.Label();
            this.lblHorzLine2 = new System.Windows.Forms.Label();
            this.uscModelScheme = new ModelScheme();
            this.tsDeviceType = new System.Windows.Forms.ToolStrip();
            this.butDeviceType = new System.Windows.Forms.ToolStripDropDownButton();
            this.cmnuDeviceType = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.dev1 = new System.Windows.Forms.ToolStripMenuItem();
            this.dev2 = new System.Windows.Forms.ToolStripMenuItem();
            this.uscModel = new ToolTipLabel();
            this.uscDeviceType = new ToolTipLabel();
            this.uscManufacturer = new ToolTipLabel();
            this.uscShortDesc = new ScrollableLabel();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            this.tsDeviceType.SuspendLayout();
            this.cmnuDeviceType.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblShortDescription
            // 
            this.lblShortDescription.AutoSize = true;
            this.lblShortDescription.Location = new System.Drawing.Point(9, 149);
            this.lblShortDescription.Name = "lblShortDescription";
            this.lblShortDescription.Size = new System.Drawing.Size(103, 13);
            this.lblShortDescription.TabIndex = 10;
            this.lblShortDescription.Text = "Краткое описание:";
            // 
            // txtShortDesc
            // 
            this.txtShortDesc.Location = new System.Drawing.Point(12, 165);
            this.txtShortDesc.MaxLength = 1024;
            this.txtShortDesc.Multiline = true;
            this.txtShortDesc.Name = "txtShortDesc";
            this.txtShortDesc.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtShortDesc.Size = new System.Drawing.Size(402, 58);
            this.txtShortDesc.TabIndex = 11;
            // 
            // lblModel
            // 
            this.lblModel.AutoSize = true;
            this.lblModel.Location = new System.Drawing.Point(9, 8);
            this.lblModel.Name = "lblModel";
            this.lblModel.Size = new System.Drawing.Size(49, 13);
            this.lblModel.TabIndex = 0;
            this.lblModel.Text = "Модель:";
            // 
            // lblDeviceType
            // 
            this.lblDeviceType.AutoSize = true;
            this.lblDeviceType.Location = new System.Drawing.Point(9, 40);
            this.lblDeviceType.Name = "lblDeviceType";
            this.lblDeviceType.Size = new System.Drawing.Size(74, 13);
            this.lblDeviceType.TabIndex = 3;
            this.lblDeviceType.Text = "Тип прибора:";
            // 
            // lblManufacturer
            // 
            this.lblManufacturer.AutoSize = true;
            this.lblManufacturer.Location = new System.Drawing.Point(9, 125);
            this.lblManufacturer.Name = "lblManufacturer";
            this.lblManufacturer.Size = new System.Drawing.Size(89, 13);
            this.lblManufacturer.TabIndex = 8;
            this.lblManufacturer.Text = "Производитель:";
            // 
            // txtManufacturer
            // 
            this.txtManufacturer.Location = new System.Drawing.Point(104, 122);
            this.txtManufacturer.MaxLength = 128;
            this.txtManufacturer.Name = "txtManufacturer";
            this.txtManufacturer.Size = new System.Drawing.Size(310, 20);
            this.txtManufacturer.TabIndex = 9;
            this.txtManufacturer.WordWrap = false;
            // 
            // chkSameBands
            // 
            this.chkSameBands.AutoSize = true;
            this.chkSameBands.Enabled = false;
            this.chkSameBands.Location = new System.Drawing.Point(14, 87);
            this.chkSameBands.Name = "chkSameBands";
            this.chkSameBands.Size = new System.Drawing.Size(234, 17);
            this.chkSameBands.TabIndex = 6;
            this.chkSameBands.Text = "Одинаковый набор полос для всех точек";
            this.chkSameBands.UseVisualStyleBackColor = true;
            // 
            // chkSameMeasures
            // 
            this.chkSameMeasures.AutoSize = true;
            this.chkSameMeasures.Enabled = false;
            this.chkSameMeasures.Location = new System.Drawing.Point(14, 64);
            this.chkSameMeasures.Name = "chkSameMeasures";
            this.chkSameMeasures.Size = new System.Drawing.Size(277, 17);
            this.chkSameMeasures.TabIndex = 5;
            this.chkSameMeasures.Text = "Одинаковые свойства измерения для всех точек";
            this.chkSameMeasures.UseVisualStyleBackColor = true;
            // 
            // lblHorzLine1
            // 
            this.lblHorzLine1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblHorzLine1.Location = new System.Drawing.Point(12, 29);
            this.lblHorzLine1.Name = "lblHorzLine1";
            this.lblHorzLine1.Size = new System.Drawing.Size(402, 2);
            this.lblHorzLine1.TabIndex = 2;
            // 
            // lblHorzLine2
            // 
            this.lblHorzLine2.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblHorzLine2.Location = new System.Drawing.Point(12, 112);
            this.lblHorzLine2.Name = "lblHorzLine2";
            this.lblHorzLine2.Size = new System.Drawing.Size(402, 2);
            this.lblHorzLine2.TabIndex = 7;
            // 
            // uscModelScheme
            // 
            this.uscModelScheme.AutoSize = true;
            this.uscModelScheme.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.uscModelScheme.Location = new System.Drawing.Point(11, 229);
            this.uscModelScheme.Name = "uscModelScheme";
            this.uscModelScheme.Size = new System.Drawing.Size(406, 250);
            this.uscModelScheme.TabIndex = 12;
            // 
            // tsDeviceType
            // 
            this.tsDeviceType.Dock = System.Windows.Forms.DockStyle.None;
            this.tsDeviceType.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.tsDeviceType.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.butDeviceType});
            this.tsDeviceType.Location = new System.Drawing.Point(342, 31);
            this.tsDeviceType.Name = "tsDeviceType";
            this.tsDeviceType.ShowItemToolTips = false;
            this.tsDeviceType.Size = new System.Drawing.Size(71, 25);
            this.tsDeviceType.TabIndex = 14;
            this.tsDeviceType.Text = "toolStrip1";
            // 
            // butDeviceType
            // 
            this.butDeviceType.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.butDeviceType.DropDown = this.cmnuDeviceType;
            this.butDeviceType.Name = "butDeviceType";
            this.butDeviceType.Size = new System.Drawing.Size(68, 22);
            this.butDeviceType.Text = "Изменить";
            // 
            // cmnuDeviceType
            // 
            this.cmnuDeviceType.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.dev1,
            this.dev2});
            this.cmnuDeviceType.Name = "cmnuDeviceType";
            this.cmnuDeviceType.ShowImageMargin = false;
            this.cmnuDeviceType.ShowItemToolTips = false;
            this.cmnuDeviceType.Size = new System.Drawing.Size(81, 48);
            // 
            // dev1
            // 
            this.dev1.Name = "dev1";
            this.dev1.ShowShortcutKeys = false;
            this.dev1.Size = new System.Drawing.Size(80, 22);
            this.dev1.Text = "Device1";
            // 
            // dev2
            // 
            this.dev2.Name = "dev2";
            this.dev2.ShowShortcutKeys = false;
            this.dev2.Size = new System.Drawing.Size(80, 22);
            this.dev2.Text = "Device2";
            // 
            // uscModel
            // 
            this.uscModel.BackColor = System.Drawing.Color.Transparent;
            this.uscModel.Caption = "uscModel";
            this.uscModel.Ellipsis = ToolTipLabel.enumEllipsisValue.EndEllipsis;
            this.uscModel.Location = new System.Drawing.Point(104, 8);
            this.uscModel.Name = "uscModel";
            this.uscModel.ShowToolTip = true;
            this.uscModel.Size = new System.Drawing.Size(309, 13);
            this.uscModel.TabIndex = 1;
            this.uscModel.TabStop = false;
            this.uscModel.VerticalAlign = ToolTipLabel.enumVerticalAlign.AlignCenter;
            // 
            // uscDeviceType
            // 
            this.uscDeviceType.AutoValidate = System.Windows.Forms.AutoValidate.Disable;
            this.uscDeviceType.BackColor = System.Drawing.Color.Transparent;
            this.uscDeviceType.Caption = "uscDeviceType";
            this.uscDeviceType.Ellipsis = ToolTipLabel.enumEllipsisValue.EndEllipsis;
            this.uscDeviceType.Location = new System.Drawing.Point(104, 40);
            this.uscDeviceType.Name = "uscDeviceType";
            this.uscDeviceType.ShowToolTip = true;
            this.uscDeviceType.Size = new System.Drawing.Size(309, 13);
            this.uscDeviceType.TabIndex = 2;
            this.uscDeviceType.TabStop = false;
            this.uscDeviceType.VerticalAlign = ToolTipLabel.enumVerticalAlign.AlignCenter;
            // 
            // uscManufacturer
            // 
            this.uscManufacturer.BackColor = System.Drawing.Color.Transparent;
            this.uscManufacturer.Caption = "uscManufacturer";
            this.uscManufacturer.Ellipsis = ToolTipLabel.enumEllipsisValue.EndEllipsis;
            this.uscManufacturer.Location = new System.Drawing.Point(104, 125);
            this.uscManufacturer.Name = "uscManufacturer";
            this.uscManufacturer.ShowToolTip = true;
            this.uscManufacturer.Size = new System.Drawing.Size(309, 13);
            this.uscManufacturer.TabIndex = 15;
            this.uscManufacturer.TabStop = false;
            this.uscManufacturer.VerticalAlign = ToolTipLabel.enumVerticalAlign.AlignCenter;
            this.uscManufacturer.Visible = false;
            // 
            // uscShortDesc
            // 
            this.uscShortDesc.BackColor = System.Drawing.Color.Transparent;
            this.uscShortDesc.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.uscShortDesc.Caption = "uscShortDescription";
            this.uscShortDesc.Location = new System.Drawing.Point(12, 165);
            this.uscShortDesc.Name = "uscShortDesc";
            this.uscShortDesc.Size = new System.Drawing.Size(401, 55);
            this.uscShortDesc.TabIndex = 41;
            this.uscShortDesc.TabStop = false;
            this.uscShortDesc.Visible = false;
            // 
            // DPElementModelProp
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.uscShortDesc);
            this.Controls.Add(this.uscManufacturer);
            this.Controls.Add(this.uscModel);
            this.Controls.Add(this.tsDeviceType);
            this.Controls.Add(this.lblHorzLine2);
            this.Controls.Add(this.uscModelScheme);
            this.Controls.Add(this.lblHorzLine1);
            this.Controls.Add(this.chkSameBands);
            this.Controls.Add(this.chkSameMeasures);
            this.Controls.Add(this.txtManufacturer);
            this.Controls.Add(this.lblManufacturer);
            this.Controls.Add(this.lblDeviceType);
            this.Controls.Add(this.lblModel);
            this.Controls.Add(this.txtShortDesc);
            this.Controls.Add(this.lblShortDescription);
            this.Controls.Add(this.uscDeviceType);
            this.Name = "DPElementModelProp";
            this.Size = new System.Drawing.Size(459, 501);
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            this.tsDeviceType.ResumeLayout(false);
            this.tsDeviceType.PerformLayout();
            this.cmnuDeviceType.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion // Component Designer generated code
    }
}
