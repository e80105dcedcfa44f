namespace Zenledor.VDE
{
    partial class DPMachineElementLnkProp
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private ModelScheme uscModelScheme;
        private System.Windows.Forms.Label lblHorzLine1;
        private System.Windows.Forms.CheckBox chkSameBands;
        private System.Windows.Forms.CheckBox chkSameMeasures;
        private System.Windows.Forms.Label lblManufacturer;
        private System.Windows.Forms.Label lblDeviceType;
        private System.Windows.Forms.Label lblModel;
        private System.Windows.Forms.Label lblShortDescription;
        private System.Windows.Forms.Label lblSerialNumber;
        private System.Windows.Forms.TextBox txtSerialNumber;
        private System.Windows.Forms.TextBox txtShortDescription;
        private System.Windows.Forms.Label lblComments;
        private ToolTipLabel uscElementName;
        private ToolTipLabel uscModel;
        private ToolTipLabel uscDeviceType;
        private ToolTipLabel uscManufacturer;
        private ToolTipLabel uscSerialNumber;
        private ScrollableLabel uscModelDescription;
        private System.Windows.Forms.Label label1;
        private ScrollableLabel uscShortDescription;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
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
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.uscModelScheme = new Zenledor.VDE.ModelScheme();
            this.lblHorzLine1 = new System.Windows.Forms.Label();
            this.chkSameBands = new System.Windows.Forms.CheckBox();
            this.chkSameMeasures = new System.Windows.Forms.CheckBox();
            this.lblManufacturer = new System.Windows.Forms.Label();
            this.lblDeviceType = new System.Windows.Forms.Label();
            this.lblModel = new System.Windows.Forms.Label();
            this.lblShortDescription = new System.Windows.Forms.Label();
            this.lblSerialNumber = new System.Windows.Forms.Label();
            this.txtSerialNumber = new System.Windows.Forms.TextBox();
            this.txtShortDescription = new System.Windows.Forms.TextBox();
            this.lblComments = new System.Windows.Forms.Label();
            this.uscElementName = new Zenledor.VDE.ToolTipLabel();
            this.uscModel = new Zenledor.VDE.ToolTipLabel();
            this.uscDeviceType = new Zenledor.VDE.ToolTipLabel();
            this.uscManufacturer = new Zenledor.VDE.ToolTipLabel();
            this.uscSerialNumber = new Zenledor.VDE.ToolTipLabel();
            this.uscModelDescription = new Zenledor.VDE.ScrollableLabel();
            this.label1 = new System.Windows.Forms.Label();
            this.uscShortDescription = new Zenledor.VDE.ScrollableLabel();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            this.SuspendLayout();
            // 
            // uscModelScheme
            // 
            this.uscModelScheme.AutoSize = true;
            this.uscModelScheme.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.uscModelScheme.Location = new System.Drawing.Point(14, 362);
            this.uscModelScheme.Name = "uscModelScheme";
            this.uscModelScheme.Size = new System.Drawing.Size(406, 250);
            this.uscModelScheme.TabIndex = 25;
            // 
            // lblHorzLine1
            // 
            this.lblHorzLine1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblHorzLine1.Location = new System.Drawing.Point(15, 158);
            this.lblHorzLine1.Name = "lblHorzLine1";
            this.lblHorzLine1.Size = new System.Drawing.Size(402, 2);
            this.lblHorzLine1.TabIndex = 15;
            // 
            // chkSameBands
            // 
            this.chkSameBands.AutoSize = true;
            this.chkSameBands.Enabled = false;
            this.chkSameBands.Location = new System.Drawing.Point(17, 231);
            this.chkSameBands.Name = "chkSameBands";
            this.chkSameBands.Size = new System.Drawing.Size(234, 17);
            this.chkSameBands.TabIndex = 19;
            this.chkSameBands.Text = "Одинаковый набор полос для всех точек";
            this.chkSameBands.UseVisualStyleBackColor = true;
            // 
            // chkSameMeasures
            // 
            this.chkSameMeasures.AutoSize = true;
            this.chkSameMeasures.Enabled = false;
            this.chkSameMeasures.Location = new System.Drawing.Point(17, 208);
            this.chkSameMeasures.Name = "chkSameMeasures";
            this.chkSameMeasures.Size = new System.Drawing.Size(277, 17);
            this.chkSameMeasures.TabIndex = 18;
            this.chkSameMeasures.Text = "Одинаковые свойства измерения для всех точек";
            this.chkSameMeasures.UseVisualStyleBackColor = true;
            // 
            // lblManufacturer
            // 
            this.lblManufacturer.AutoSize = true;
            this.lblManufacturer.Location = new System.Drawing.Point(12, 261);
            this.lblManufacturer.Name = "lblManufacturer";
            this.lblManufacturer.Size = new System.Drawing.Size(89, 13);
            this.lblManufacturer.TabIndex = 21;
            this.lblManufacturer.Text = "Производитель:";
            // 
            // lblDeviceType
            // 
            this.lblDeviceType.AutoSize = true;
            this.lblDeviceType.Location = new System.Drawing.Point(12, 187);
            this.lblDeviceType.Name = "lblDeviceType";
            this.lblDeviceType.Size = new System.Drawing.Size(74, 13);
            this.lblDeviceType.TabIndex = 16;
            this.lblDeviceType.Text = "Тип прибора:";
            // 
            // lblModel
            // 
            this.lblModel.AutoSize = true;
            this.lblModel.Location = new System.Drawing.Point(12, 166);
            this.lblModel.Name = "lblModel";
            this.lblModel.Size = new System.Drawing.Size(49, 13);
            this.lblModel.TabIndex = 13;
            this.lblModel.Text = "Модель:";
            // 
            // lblShortDescription
            // 
            this.lblShortDescription.AutoSize = true;
            this.lblShortDescription.Location = new System.Drawing.Point(12, 285);
            this.lblShortDescription.Name = "lblShortDescription";
            this.lblShortDescription.Size = new System.Drawing.Size(103, 13);
            this.lblShortDescription.TabIndex = 23;
            this.lblShortDescription.Text = "Краткое описание:";
            // 
            // lblSerialNumber
            // 
            this.lblSerialNumber.AutoSize = true;
            this.lblSerialNumber.Location = new System.Drawing.Point(12, 49);
            this.lblSerialNumber.Name = "lblSerialNumber";
            this.lblSerialNumber.Size = new System.Drawing.Size(96, 13);
            this.lblSerialNumber.TabIndex = 29;
            this.lblSerialNumber.Text = "Серийный номер:";
            // 
            // txtSerialNumber
            // 
            this.txtSerialNumber.Location = new System.Drawing.Point(114, 46);
            this.txtSerialNumber.MaxLength = 128;
            this.txtSerialNumber.Name = "txtSerialNumber";
            this.txtSerialNumber.Size = new System.Drawing.Size(302, 20);
            this.txtSerialNumber.TabIndex = 30;
            this.txtSerialNumber.WordWrap = false;
            // 
            // txtShortDescription
            // 
            this.txtShortDescription.Location = new System.Drawing.Point(15, 91);
            this.txtShortDescription.MaxLength = 1024;
            this.txtShortDescription.Multiline = true;
            this.txtShortDescription.Name = "txtShortDescription";
            this.txtShortDescription.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtShortDescription.Size = new System.Drawing.Size(401, 58);
            this.txtShortDescription.TabIndex = 32;
            // 
            // lblComments
            // 
            this.lblComments.AutoSize = true;
            this.lblComments.Location = new System.Drawing.Point(12, 75);
            this.lblComments.Name = "lblComments";
            this.lblComments.Size = new System.Drawing.Size(80, 13);
            this.lblComments.TabIndex = 31;
            this.lblComments.Text = "Комментарии:";
            // 
            // uscElementName
            // 
            this.uscElementName.BackColor = System.Drawing.Color.Transparent;
            this.uscElementName.Caption = "uscElementName";
            this.uscElementName.Ellipsis = Zenledor.VDE.ToolTipLabel.enumEllipsisValue.EndEllipsis;
            this.uscElementName.Location = new System.Drawing.Point(12, 14);
            this.uscElementName.Name = "uscElementName";
            this.uscElementName.ShowToolTip = true;
            this.uscElementName.Size = new System.Drawing.Size(400, 13);
            this.uscElementName.TabIndex = 33;
            this.uscElementName.TabStop = false;
            this.uscElementName.VerticalAlign = Zenledor.VDE.ToolTipLabel.enumVerticalAlign.AlignCenter;
            // 
            // uscModel
            // 
            this.uscModel.BackColor = System.Drawing.Color.Transparent;
            this.uscModel.Caption = "uscModel";
            this.uscModel.Ellipsis = Zenledor.VDE.ToolTipLabel.enumEllipsisValue.EndEllipsis;
            this.uscModel.Location = new System.Drawing.Point(114, 166);
            this.uscModel.Name = "uscModel";
            this.uscModel.ShowToolTip = true;
            this.uscModel.Size = new System.Drawing.Size(302, 13);
            this.uscModel.TabIndex = 34;
            this.uscModel.TabStop = false;
            this.uscModel.VerticalAlign = Zenledor.VDE.ToolTipLabel.enumVerticalAlign.AlignCenter;
            // 
            // uscDeviceType
            // 
            this.uscDeviceType.BackColor = System.Drawing.Color.Transparent;
            this.uscDeviceType.Caption = "uscDeviceType";
            this.uscDeviceType.Ellipsis = Zenledor.VDE.ToolTipLabel.enumEllipsisValue.EndEllipsis;
            this.uscDeviceType.Location = new System.Drawing.Point(114, 187);
            this.uscDeviceType.Name = "uscDeviceType";
            this.uscDeviceType.ShowToolTip = true;
            this.uscDeviceType.Size = new System.Drawing.Size(302, 13);
            this.uscDeviceType.TabIndex = 35;
            this.uscDeviceType.TabStop = false;
            this.uscDeviceType.VerticalAlign = Zenledor.VDE.ToolTipLabel.enumVerticalAlign.AlignCenter;
            // 
            // uscManufacturer
            // 
            this.uscManufacturer.BackColor = System.Drawing.Color.Transparent;
            this.uscManufacturer.Caption = "uscModelManufacturer";
            this.uscManufacturer.Ellipsis = Zenledor.VDE.ToolTipLabel.enumEllipsisValue.EndEllipsis;
            this.uscManufacturer.Location = new System.Drawing.Point(114, 261);
            this.uscManufacturer.Name = "uscManufacturer";
            this.uscManufacturer.ShowToolTip = true;
            this.uscManufacturer.Size = new System.Drawing.Size(302, 13);
            this.uscManufacturer.TabIndex = 36;
            this.uscManufacturer.TabStop = false;
            this.uscManufacturer.VerticalAlign = Zenledor.VDE.ToolTipLabel.enumVerticalAlign.AlignCenter;
            // 
            // uscSerialNumber
            // 
            this.uscSerialNumber.BackColor = System.Drawing.Color.Transparent;
            this.uscSerialNumber.Caption = "uscSerialNumber";
            this.uscSerialNumber.Ellipsis = Zenledor.VDE.ToolTipLabel.enumEllipsisValue.EndEllipsis;
            this.uscSerialNumber.Location = new System.Drawing.Point(114, 49);
            this.uscSerialNumber.Name = "uscSerialNumber";
            this.uscSerialNumber.ShowToolTip = true;
            this.uscSerialNumber.Size = new System.Drawing.Size(302, 13);
            this.uscSerialNumber.TabIndex = 37;
            this.uscSerialNumber.TabStop = false;
            this.uscSerialNumber.VerticalAlign = Zenledor.VDE.ToolTipLabel.enumVerticalAlign.AlignCenter;
            this.uscSerialNumber.Visible = false;
            // 
            // uscModelDescription
            // 
            this.uscModelDescription.BackColor = System.Drawing.Color.Transparent;
            this.uscModelDescription.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.uscModelDescription.Caption = "uscModelDescription";
            this.uscModelDescription.Location = new System.Drawing.Point(15, 301);
            this.uscModelDescription.Name = "uscModelDescription";
            this.uscModelDescription.Size = new System.Drawing.Size(401, 55);
            this.uscModelDescription.TabIndex = 38;
            // 
            // label1
            // 
            this.label1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.label1.Location = new System.Drawing.Point(15, 37);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(402, 2);
            this.label1.TabIndex = 39;
            // 
            // uscShortDescription
            // 
            this.uscShortDescription.BackColor = System.Drawing.Color.Transparent;
            this.uscShortDescription.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.uscShortDescription.Caption = "uscShortDescription";
            this.uscShortDescription.Location = new System.Drawing.Point(15, 91);
            this.uscShortDescription.Name = "uscShortDescription";
            this.uscShortDescription.Size = new System.Drawing.Size(401, 55);
            this.uscShortDescription.TabIndex = 38;
            this.uscShortDescription.Visible = false;
            // 
            // DPMachineElementLnkProp
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.label1);
            this.Controls.Add(this.uscShortDescription);
            this.Controls.Add(this.uscModelDescription);
            this.Controls.Add(this.uscSerialNumber);
            this.Controls.Add(this.uscManufacturer);
            this.Controls.Add(this.uscDeviceType);
            this.Controls.Add(this.uscModel);
            this.Controls.Add(this.uscElementName);
            this.Controls.Add(this.txtShortDescription);
            this.Controls.Add(this.lblComments);
            this.Controls.Add(this.txtSerialNumber);
            this.Controls.Add(this.lblSerialNumber);
            this.Controls.Add(this.uscModelScheme);
            this.Controls.Add(this.lblHorzLine1);
            this.Controls.Add(this.chkSameBands);
            this.Controls.Add(this.chkSameMeasures);
            this.Controls.Add(this.lblManufacturer);
            this.Controls.Add(this.lblDeviceType);
            this.Controls.Add(this.lblModel);
            this.Controls.Add(this.lblShortDescription);
            this.Name = "DPMachineElementLnkProp";
            this.Size = new System.Drawing.Size(444, 628);
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
