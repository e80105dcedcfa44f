/*
 * Shows and edits one machine's properties next to read-only details of its model. LoadDataFrom
 * clears every control, then fills editable text boxes and their matching read-only labels from
 * the node, and resets IsChanged. Each edit goes to DataChangedEventHandler, and the machine code
 * is also checked on every change. MakeReadOnly swaps the text boxes for the labels. SaveDataTo
 * writes the values back to the node and needs an earlier LoadDataFrom, because it uses m_MachNode
 * without a null check.
 */
namespace Zenledor.VDE
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    using Zenledor.DomainObjects;
    using Zenledor.VDEHModel;
    using Zenledor.VDEConnectivity;
    using Zenledor.VDEaxTndVO;

    /// <summary>
    /// Data Page for machine properties - short information about machine.
    /// </summary>
    internal class DPMachineProp : DataPage
    {
        // caption and icon from resources
        public static string CaptionResName = "PropertiesText";
        public static string IconResName = "CommonProp";

        /// <summary>
        /// Set by LoadDataFrom and cleared by FreeDataLoaded; the code validator returns early
        /// while it is null.
        /// </summary>
        private MachineNode m_MachNode;                 // current machine

        private System.ComponentModel.IContainer components;
        private ModelScheme uscModelScheme;
        private System.Windows.Forms.Label lblDescription;
        private System.Windows.Forms.Label lblManufacturer;
        private System.Windows.Forms.Label lblModel;
        private System.Windows.Forms.Label lblLine2;
        private System.Windows.Forms.Label lblLine1;
        private System.Windows.Forms.Label lblMachineCode;
        private System.Windows.Forms.Label lblSerialNumber;
        private System.Windows.Forms.Label lblComments;
        private System.Windows.Forms.TextBox txtMachineCode;
        private System.Windows.Forms.TextBox txtSerialNumber;
        private System.Windows.Forms.TextBox txtShortDescription;
        private System.Windows.Forms.ToolTip toolTip;
        private ToolTipLabel uscMachine;
        private ToolTipLabel uscModel;
        private ToolTipLabel uscModelManufacturer;
        private ScrollableLabel uscModelDescription;
        private ScrollableLabel uscShortDescription;
        private ToolTipLabel uscMachineCode;
        private ToolTipLabel uscSerialNumber;
		/// <summary>
		/// Checked means mail is not sent, so its value is the inverse of the node's IsSendMail on
		/// both load and save.
		/// </summary>
		private System.Windows.Forms.CheckBox chkNotSendMail;

        public DPMachineProp() : base()
        {
            InitializeComponent();

            uscMachine.Font = new Font(uscMachine.Font, FontStyle.Bold);

            txtMachineCode.TextChanged += new EventHandler(DataChangedEventHandler);
            // Machine code has two TextChanged handlers: one marks the page changed, the other
            // checks that the code is valid and free.
            txtMachineCode.TextChanged += new EventHandler(txtMachineCodeTextChanged);
            txtMachineCode.Validating += new CancelEventHandler(DataValidatingEventHandler);

            txtSerialNumber.TextChanged += new EventHandler(DataChangedEventHandler);
            // Serial number and comments get the limited-length handler instead of code
            // validation; their limits are the MaxLength values of 128 and 1024.
            txtSerialNumber.TextChanged += new EventHandler(LimitedTextBoxTextChangedEventHandler);

            txtShortDescription.TextChanged += new EventHandler(DataChangedEventHandler);
            txtShortDescription.TextChanged += new EventHandler(LimitedTextBoxTextChangedEventHandler);

			chkNotSendMail.CheckedChanged += new EventHandler(DataChangedEventHandler);

            // The model picture is for display only.
            uscModelScheme.ReadOnly = true;
        }

        // validate Machine Code
        private void txtMachineCodeTextChanged(object sender, EventArgs e)
        {
            // Text changes made before a machine is loaded are not checked.
            if (m_MachNode == null) return;

            string errorStr = "";
            int machineCode;

            // For example, "abc", "0" and "-5" all give the positive-integer message. "007" parses
            // to 7 and passes only if CanHaveCode(7) allows it. MaxLength 6 keeps the parsed value
            // well inside int range.
            if (int.TryParse(txtMachineCode.Text, out machineCode) && machineCode > 0)
            {
                if (!m_MachNode.CanHaveCode(machineCode))
                    errorStr = ResourceLoaderStr.GetString("DPMachinePropCodeExists");
            }
            else
            {
                errorStr = ResourceLoaderStr.GetString("EnterPositiveIntegerText");
            }

            // An empty errorStr clears the error icon and empties the balloon, so a corrected
            // value removes the earlier warning.
            errorProvider.SetError(txtMachineCode, errorStr);
            ToolTipEx.ShowToolTip(toolTip, txtMachineCode, errorStr);
        }

        // localize control
        protected override void LocalizeAndLoadImages()
        {
            // Replaces the placeholder label texts set in InitializeComponent.
            lblMachineCode.Text = ResourceLoaderStr.GetString("DPMachinePropMachinelblCodeText");
            lblSerialNumber.Text = ResourceLoaderStr.GetString("DPMachinePropSeriallblNumberText");
            lblComments.Text = ResourceLoaderStr.GetString("DPMachineProplblCommentsText");

            lblModel.Text = ResourceLoaderStr.GetString("DPMachineMPlblModelText");
            lblManufacturer.Text = ResourceLoaderStr.GetString("DPMachineMPlblProducerText");
            lblDescription.Text = ResourceLoaderStr.GetString("lblShortDescriptionText");

			chkNotSendMail.Text = ResourceLoaderStr.GetString("DPMachineMPchkSendMailText");

            uscModelScheme.Localize();
        }

        // change controls to readonly text
        public override void MakeReadOnly()
        {
            // Each label sits where its text box is, and LoadDataFrom has already filled it, so
            // the swap needs no reload.
            txtMachineCode.Hide();
            uscMachineCode.Show();
            txtSerialNumber.Hide();
            uscSerialNumber.Show();
            txtShortDescription.Hide();
            uscShortDescription.Show();
			chkNotSendMail.Enabled = false;
        }

        // load data into controls
        public override void LoadDataFrom(object dataObject)
        {
            // clear controls
            uscMachine.Clear();
            // Clearing comes first, so a null or non-machine object leaves a blank page.
            txtMachineCode.Clear();
            uscMachineCode.Clear();
            txtSerialNumber.Clear();
            uscSerialNumber.Clear();
            txtShortDescription.Clear();
            uscShortDescription.Clear();
            uscModel.Clear();
            uscModelManufacturer.Clear();
            uscModelDescription.Clear();

            // save reference to current machine containing
            m_MachNode = dataObject as MachineNode;

            // Returns before IsChanged is reset; later steps assume a machine node.
            if (m_MachNode == null) return;

            // retreives machine properties from VDE server
            Machine machineProperties = m_MachNode.MachineProperties;

            // machine name
            uscMachine.Caption = machineProperties.Name;

            // machine code
            txtMachineCode.Text = machineProperties.Number.ToString();
            // Read-only labels copy the text box values, so both views show the same formatting.
            uscMachineCode.Caption = txtMachineCode.Text;

            // serial number
            txtSerialNumber.Text = machineProperties.SerialNumber;
            uscSerialNumber.Caption = txtSerialNumber.Text;

            // comments
            txtShortDescription.Text = machineProperties.Comments;
            uscShortDescription.Caption = txtShortDescription.Text;


            // Inverted: the box is ticked when mail is off.
            chkNotSendMail.Checked = !m_MachNode.IsSendMail;


            // model
            MachineModel machineModel = m_MachNode.ModelMachine.MMProperties;

            uscModel.Caption = machineModel.Name;
            uscModelManufacturer.Caption = machineModel.Manufacturer;
            uscModelDescription.Caption = machineModel.Comments;

            uscModelScheme.LoadFromStream(machineModel.Picture);

            // Setting the Text values above raised the change handlers, so the flag is cleared
            // only after every field is filled.
            IsChanged = false;
        }

        // rename machine, all connections
        public override void ObjectRenamed(string newName)
        {
            // machine name
            uscMachine.Caption = newName;
        }

        /// <summary>
        /// Save data to machine tree item
        /// </summary>
        /// <param name="dataObject">just null</param>
        public override bool SaveDataTo(object dataObject)
        {
            // The dataObject argument is ignored; all values go to the node kept by LoadDataFrom.
            Machine machineProperties = m_MachNode.MachineProperties;

            // machine code
            machineProperties.Number = Convert.ToInt32(txtMachineCode.Text);

            // serial number
            machineProperties.SerialNumber = txtSerialNumber.Text;

            // comments
            machineProperties.Comments = txtShortDescription.Text;

			// Turns the "do not send" box back into the node's IsSendMail flag.
			m_MachNode.IsSendMail = !chkNotSendMail.Checked;

            //update node (object).
            m_MachNode.MachineProperties = machineProperties;
            return true;
        }

        public override void FreeDataLoaded()
        {
            // Only the reference is dropped; the controls keep showing the old values until the
            // next load.
            m_MachNode = null;
        }

        #region Component Designer generated code

        #region Dispose
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>		
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }

            base.Dispose(disposing);
        }
        #endregion

        #region Window Forms Designer Generated Code
        /// <summary>
        /// Label controls uscShortDescription, uscMachineCode and uscSerialNumber overlay their
        /// text boxes and start hidden until MakeReadOnly shows them.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.uscModelScheme = new ModelScheme();
            this.lblDescription = new System.Windows.Forms.Label();
            this.lblManufacturer = new System.Windows.Forms.Label();
            this.lblModel = new System.Windows.Forms.Label();
            this.lblLine2 = new System.Windows.Forms.Label();
            this.lblLine1 = new System.Windows.Forms.Label();
            this.lblMachineCode = new System.Windows.Forms.Label();
            this.lblSerialNumber = new System.Windows.Forms.Label();
            this.lblComments = new System.Windows.Forms.Label();
            this.txtMachineCode = new System.Windows.Forms.TextBox();
            this.txtSerialNumber = new System.Windows.Forms.TextBox();
            this.txtShortDescription = new System.Windows.Forms.TextBox();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.uscMachine = new ToolTipLabel();
            this.uscModel = new ToolTipLabel();
            this.uscModelManufacturer = new ToolTipLabel();
            this.uscModelDescription = new ScrollableLabel();
            this.uscShortDescription = new ScrollableLabel();
            this.uscMachineCode = new ToolTipLabel();
            this.uscSerialNumber = new ToolTipLabel();
			this.chkNotSendMail = new System.Windows.Forms.CheckBox();
			((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            this.SuspendLayout();
            // 
            // uscModelScheme
            // 
            this.uscModelScheme.AutoSize = true;
            this.uscModelScheme.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.uscModelScheme.Location = new System.Drawing.Point(13, 329);
            this.uscModelScheme.Name = "uscModelScheme";
            this.uscModelScheme.Size = new System.Drawing.Size(406, 250);
            this.uscModelScheme.TabIndex = 15;
            // 
            // lblDescription
            // 
            this.lblDescription.AutoSize = true;
            this.lblDescription.Location = new System.Drawing.Point(12, 252);
            this.lblDescription.Name = "lblDescription";
            this.lblDescription.Size = new System.Drawing.Size(63, 13);
            this.lblDescription.TabIndex = 13;
            this.lblDescription.Text = "Description:";
            // 
            // lblManufacturer
            // 
            this.lblManufacturer.AutoSize = true;
            this.lblManufacturer.Location = new System.Drawing.Point(12, 228);
            this.lblManufacturer.Name = "lblManufacturer";
            this.lblManufacturer.Size = new System.Drawing.Size(73, 13);
            this.lblManufacturer.TabIndex = 11;
            this.lblManufacturer.Text = "Manufacturer:";
            // 
            // lblModel
            // 
            this.lblModel.AutoSize = true;
            this.lblModel.Location = new System.Drawing.Point(12, 204);
            this.lblModel.Name = "lblModel";
            this.lblModel.Size = new System.Drawing.Size(39, 13);
            this.lblModel.TabIndex = 9;
            this.lblModel.Text = "Model:";
            // 
            // lblLine2
            // 
            this.lblLine2.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblLine2.Location = new System.Drawing.Point(15, 197);
            this.lblLine2.Name = "lblLine2";
            this.lblLine2.Size = new System.Drawing.Size(402, 2);
            this.lblLine2.TabIndex = 8;
            this.lblLine2.Text = "lblLine";
            // 
            // lblLine1
            // 
            this.lblLine1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblLine1.Location = new System.Drawing.Point(15, 37);
            this.lblLine1.Name = "lblLine1";
            this.lblLine1.Size = new System.Drawing.Size(402, 2);
            this.lblLine1.TabIndex = 1;
            // 
            // lblMachineCode
            // 
            this.lblMachineCode.AutoSize = true;
            this.lblMachineCode.Location = new System.Drawing.Point(12, 49);
            this.lblMachineCode.Name = "lblMachineCode";
            this.lblMachineCode.Size = new System.Drawing.Size(77, 13);
            this.lblMachineCode.TabIndex = 2;
            this.lblMachineCode.Text = "Код агрегата:";
            // 
            // lblSerialNumber
            // 
            this.lblSerialNumber.AutoSize = true;
            this.lblSerialNumber.Location = new System.Drawing.Point(12, 74);
            this.lblSerialNumber.Name = "lblSerialNumber";
            this.lblSerialNumber.Size = new System.Drawing.Size(94, 13);
            this.lblSerialNumber.TabIndex = 4;
            this.lblSerialNumber.Text = "Серийный носер:";
            // 
            // lblComments
            // 
            this.lblComments.AutoSize = true;
            this.lblComments.Location = new System.Drawing.Point(12, 97);
            this.lblComments.Name = "lblComments";
            this.lblComments.Size = new System.Drawing.Size(80, 13);
            this.lblComments.TabIndex = 6;
            this.lblComments.Text = "Комментарии:";
            // 
            // txtMachineCode
            // 
            this.txtMachineCode.Location = new System.Drawing.Point(114, 46);
            this.txtMachineCode.MaxLength = 6;
            this.txtMachineCode.Name = "txtMachineCode";
            this.txtMachineCode.Size = new System.Drawing.Size(50, 20);
            this.txtMachineCode.TabIndex = 3;
            // 
            // txtSerialNumber
            // 
            this.txtSerialNumber.Location = new System.Drawing.Point(114, 71);
            this.txtSerialNumber.MaxLength = 128;
            this.txtSerialNumber.Name = "txtSerialNumber";
            this.txtSerialNumber.Size = new System.Drawing.Size(302, 20);
            this.txtSerialNumber.TabIndex = 5;
            // 
            // txtShortDescription
            // 
            this.txtShortDescription.Location = new System.Drawing.Point(15, 113);
            this.txtShortDescription.MaxLength = 1024;
            this.txtShortDescription.Multiline = true;
            this.txtShortDescription.Name = "txtShortDescription";
            this.txtShortDescription.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtShortDescription.Size = new System.Drawing.Size(401, 58);
            this.txtShortDescription.TabIndex = 7;
            this.toolTip.IsBalloon = true;
            // 
            // uscMachine
            // 
            this.uscMachine.BackColor = System.Drawing.Color.Transparent;
            this.uscMachine.Caption = "uscMachine";
            this.uscMachine.Ellipsis = ToolTipLabel.enumEllipsisValue.EndEllipsis;
            this.uscMachine.Location = new System.Drawing.Point(12, 14);
            this.uscMachine.Name = "uscMachine";
            this.uscMachine.ShowToolTip = true;
            this.uscMachine.Size = new System.Drawing.Size(400, 13);
            this.uscMachine.TabIndex = 16;
            this.uscMachine.TabStop = false;
            this.uscMachine.VerticalAlign = ToolTipLabel.enumVerticalAlign.AlignCenter;
            // 
            // uscModel
            // 
            this.uscModel.BackColor = System.Drawing.Color.Transparent;
            this.uscModel.Caption = "uscModel";
            this.uscModel.Ellipsis = ToolTipLabel.enumEllipsisValue.EndEllipsis;
            this.uscModel.Location = new System.Drawing.Point(114, 204);
            this.uscModel.Name = "uscModel";
            this.uscModel.ShowToolTip = true;
            this.uscModel.Size = new System.Drawing.Size(301, 13);
            this.uscModel.TabIndex = 17;
            this.uscModel.TabStop = false;
            this.uscModel.VerticalAlign = ToolTipLabel.enumVerticalAlign.AlignCenter;
            // 
            // uscModelManufacturer
            // 
            this.uscModelManufacturer.BackColor = System.Drawing.Color.Transparent;
            this.uscModelManufacturer.Caption = "uscModelManufacturer";
            this.uscModelManufacturer.Ellipsis = ToolTipLabel.enumEllipsisValue.EndEllipsis;
            this.uscModelManufacturer.Location = new System.Drawing.Point(114, 228);
            this.uscModelManufacturer.Name = "uscModelManufacturer";
            this.uscModelManufacturer.ShowToolTip = true;
            this.uscModelManufacturer.Size = new System.Drawing.Size(301, 13);
            this.uscModelManufacturer.TabIndex = 18;
            this.uscModelManufacturer.TabStop = false;
            this.uscModelManufacturer.VerticalAlign = ToolTipLabel.enumVerticalAlign.AlignCenter;
            // 
            // uscModelDescription
            // 
            this.uscModelDescription.BackColor = System.Drawing.Color.Transparent;
            this.uscModelDescription.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.uscModelDescription.Caption = "uscModelDescription";
            this.uscModelDescription.Location = new System.Drawing.Point(15, 268);
            this.uscModelDescription.Name = "uscModelDescription";
            this.uscModelDescription.Size = new System.Drawing.Size(401, 55);
            this.uscModelDescription.TabIndex = 39;
            this.uscModelDescription.TabStop = false;
            // 
            // uscShortDescription
            // 
            this.uscShortDescription.BackColor = System.Drawing.Color.Transparent;
            this.uscShortDescription.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.uscShortDescription.Caption = "uscShortDescription";
            this.uscShortDescription.Location = new System.Drawing.Point(15, 113);
            this.uscShortDescription.Name = "uscShortDescription";
            this.uscShortDescription.Size = new System.Drawing.Size(401, 55);
            this.uscShortDescription.TabIndex = 40;
            this.uscShortDescription.TabStop = false;
            this.uscShortDescription.Visible = false;
            // 
            // uscMachineCode
            // 
            this.uscMachineCode.BackColor = System.Drawing.Color.Transparent;
            this.uscMachineCode.Caption = "uscMachineCode";
            this.uscMachineCode.Ellipsis = ToolTipLabel.enumEllipsisValue.EndEllipsis;
            this.uscMachineCode.Location = new System.Drawing.Point(114, 49);
            this.uscMachineCode.Name = "uscMachineCode";
            this.uscMachineCode.ShowToolTip = true;
            this.uscMachineCode.Size = new System.Drawing.Size(95, 13);
            this.uscMachineCode.TabIndex = 41;
            this.uscMachineCode.TabStop = false;
            this.uscMachineCode.VerticalAlign = ToolTipLabel.enumVerticalAlign.AlignCenter;
            this.uscMachineCode.Visible = false;
            // 
            // uscSerialNumber
            // 
            this.uscSerialNumber.BackColor = System.Drawing.Color.Transparent;
            this.uscSerialNumber.Caption = "uscSerialNumber";
            this.uscSerialNumber.Ellipsis = ToolTipLabel.enumEllipsisValue.EndEllipsis;
            this.uscSerialNumber.Location = new System.Drawing.Point(114, 74);
            this.uscSerialNumber.Name = "uscSerialNumber";
            this.uscSerialNumber.ShowToolTip = true;
            this.uscSerialNumber.Size = new System.Drawing.Size(301, 13);
            this.uscSerialNumber.TabIndex = 42;
            this.uscSerialNumber.TabStop = false;
            this.uscSerialNumber.VerticalAlign = ToolTipLabel.enumVerticalAlign.AlignCenter;
            this.uscSerialNumber.Visible = false;
            // 
            // chkNotSendMail
            // 
            this.chkNotSendMail.AutoSize = true;
            this.chkNotSendMail.Location = new System.Drawing.Point(15, 177);
            this.chkNotSendMail.Name = "chkNotSendMail";
            this.chkNotSendMail.Size = new System.Drawing.Size(203, 17);
            this.chkNotSendMail.TabIndex = 43;
            this.chkNotSendMail.Text = "Рассылать обследования по почте";
            this.chkNotSendMail.UseVisualStyleBackColor = true;
            // 
            // DPMachineProp
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.chkNotSendMail);
            this.Controls.Add(this.uscSerialNumber);
            this.Controls.Add(this.uscMachineCode);
            this.Controls.Add(this.uscShortDescription);
            this.Controls.Add(this.uscModelDescription);
            this.Controls.Add(this.uscModelManufacturer);
            this.Controls.Add(this.uscModel);
            this.Controls.Add(this.uscMachine);
            this.Controls.Add(this.txtShortDescription);
            this.Controls.Add(this.txtSerialNumber);
            this.Controls.Add(this.txtMachineCode);
            this.Controls.Add(this.lblComments);
            this.Controls.Add(this.lblSerialNumber);
            this.Controls.Add(this.lblMachineCode);
            this.Controls.Add(this.lblLine1);
            this.Controls.Add(this.lblLine2);
            this.Controls.Add(this.lblModel);
            this.Controls.Add(this.uscModelScheme);
            this.Controls.Add(this.lblDescription);
            this.Controls.Add(this.lblManufacturer);
            this.Name = "DPMachineProp";
            this.Size = new System.Drawing.Size(434, 637);
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
        #endregion
    }
}
