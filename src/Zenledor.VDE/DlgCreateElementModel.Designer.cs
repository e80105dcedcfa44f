using Zenledor.DomainObjects;
namespace Zenledor.VDE
{
    partial class DlgCreateElementModel
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Button butOk;
        private System.Windows.Forms.Button butCancel;
        
        private System.Windows.Forms.Label lblSelectDevice;
        private System.Windows.Forms.ComboBox cboDeviceTypes;

        private System.Windows.Forms.ToolTip tipHint;
        private System.Windows.Forms.CheckBox chkSameMeasures;
        private System.Windows.Forms.CheckBox chkSameBands;
        private System.Windows.Forms.Label lblHorzLine;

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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.butOk = new System.Windows.Forms.Button();
            this.butCancel = new System.Windows.Forms.Button();
            this.lblSelectDevice = new System.Windows.Forms.Label();
            this.cboDeviceTypes = new System.Windows.Forms.ComboBox();
            this.chkSameMeasures = new System.Windows.Forms.CheckBox();
            this.chkSameBands = new System.Windows.Forms.CheckBox();
            this.tipHint = new System.Windows.Forms.ToolTip(this.components);
            this.lblHorzLine = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // butOk
            // 
            this.butOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.butOk.Location = new System.Drawing.Point(190, 108);
            this.butOk.Name = "butOk";
            this.butOk.Size = new System.Drawing.Size(75, 23);
            this.butOk.TabIndex = 4;
            this.butOk.Text = "ОК";
            this.butOk.UseVisualStyleBackColor = true;
            // 
            // butCancel
            // 
            this.butCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.butCancel.Location = new System.Drawing.Point(271, 108);
            this.butCancel.Name = "butCancel";
            this.butCancel.Size = new System.Drawing.Size(75, 23);
            this.butCancel.TabIndex = 5;
            this.butCancel.Text = "Отмена";
            this.butCancel.UseVisualStyleBackColor = true;
            // 
            // lblSelectDevice
            // 
            this.lblSelectDevice.AutoSize = true;
            this.lblSelectDevice.Location = new System.Drawing.Point(12, 9);
            this.lblSelectDevice.Name = "lblSelectDevice";
            this.lblSelectDevice.Size = new System.Drawing.Size(289, 13);
            this.lblSelectDevice.TabIndex = 2;
            this.lblSelectDevice.Text = "Выберите тип прибора, используемого для измерений:";
            // 
            // cboDeviceTypes
            // 
            this.cboDeviceTypes.DisplayMember = "Comments";
            this.cboDeviceTypes.DropDownHeight = 150;
            this.cboDeviceTypes.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboDeviceTypes.FormattingEnabled = true;
            this.cboDeviceTypes.IntegralHeight = false;
            this.cboDeviceTypes.Location = new System.Drawing.Point(16, 25);
            this.cboDeviceTypes.Name = "cboDeviceTypes";
            this.cboDeviceTypes.Size = new System.Drawing.Size(330, 21);
            this.cboDeviceTypes.TabIndex = 1;
            this.cboDeviceTypes.ValueMember = "Comments";
            this.cboDeviceTypes.SelectionChangeCommitted += new System.EventHandler(cboDeviceTypesSelectionChangeCommittedEventHandler);
            // 
            // chkSameMeasures
            // 
            this.chkSameMeasures.AutoSize = true;
            this.chkSameMeasures.Location = new System.Drawing.Point(15, 52);
            this.chkSameMeasures.Name = "chkSameMeasures";
            this.chkSameMeasures.Size = new System.Drawing.Size(277, 17);
            this.chkSameMeasures.TabIndex = 2;
            this.chkSameMeasures.Text = "Одинаковые свойства измерения для всех точек";
            this.tipHint.SetToolTip(this.chkSameMeasures, "У всех создаваемых точек измерения свойства измерения сигнала будут одинаковы.\n" +
                    "Изменение любого свойства будет автоматически отражаться на всех точках.");
            this.chkSameMeasures.UseVisualStyleBackColor = true;
            // 
            // chkSameBands
            // 
            this.chkSameBands.AutoSize = true;
            this.chkSameBands.Location = new System.Drawing.Point(15, 75);
            this.chkSameBands.Name = "chkSameBands";
            this.chkSameBands.Size = new System.Drawing.Size(334, 17);
            this.chkSameBands.TabIndex = 3;
            this.chkSameBands.Text = "Одинаковый набор контрольных параметров для всех точек";
            this.chkSameBands.UseVisualStyleBackColor = true;
            // 
            // lblHorzLine
            // 
            this.lblHorzLine.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblHorzLine.Location = new System.Drawing.Point(15, 98);
            this.lblHorzLine.Name = "lblHorzLine";
            this.lblHorzLine.Size = new System.Drawing.Size(330, 2);
            this.lblHorzLine.TabIndex = 6;
            // 
            // DlgCreateElementModel
            // 
            this.AcceptButton = this.butOk;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.butCancel;
            this.ClientSize = new System.Drawing.Size(356, 140);
            this.Controls.Add(this.lblHorzLine);
            this.Controls.Add(this.chkSameBands);
            this.Controls.Add(this.chkSameMeasures);
            this.Controls.Add(this.cboDeviceTypes);
            this.Controls.Add(this.lblSelectDevice);
            this.Controls.Add(this.butCancel);
            this.Controls.Add(this.butOk);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DlgCreateElementModel";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Создание новой модели элемента";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
