/*
 * Shows a modal yes/no warning about a database setting. The constructor replaces the designer
 * texts with localized strings. The Yes and No buttons set DialogResult to Yes and No, Enter
 * accepts Yes and Escape maps to No. After the dialog closes, DontShowThisDialog reports the
 * checkbox state.
 */
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;

namespace Zenledor.VDE
{
    /// <summary> Dialog for pre open of DB (some settings). </summary>
    internal class DlgRepairDbSqlProperties : Form
    {
        private System.ComponentModel.IContainer components = null;
        private Button btnNo;
        private Button btnYes;
        private TextBox txtMessage;
        private PictureBox picIcon;
        private CheckBox chkDontShowThisDialog;

        /// <summary>
        /// Creates a new dialog.
        /// </summary>
        public DlgRepairDbSqlProperties()
        {
            InitializeComponent();

            // The icon is taken from the system warning icon at run time, not from a designer
            // resource.
            picIcon.Image = SystemIcons.Warning.ToBitmap();

            this.Text = ResourceLoaderStr.GetString("DlgRepairDbSqlProperties.Text");
            this.txtMessage.Text = ResourceLoaderStr.GetString("DlgRepairDbSqlProperties.txtMessage");
            this.chkDontShowThisDialog.Text = ResourceLoaderStr.GetString("DlgRepairDbSqlProperties.chkDontShowThisDialog");
            this.btnYes.Text = ResourceLoaderStr.GetString("butYesText");
            this.btnNo.Text = ResourceLoaderStr.GetString("butNoText");
        }

        /// <summary> Check if user don't want see this dialog never (checked a control). </summary>
        public bool DontShowThisDialog 
        {
            // Read after ShowDialog returns; its value does not depend on which button was
            // pressed.
            get { return chkDontShowThisDialog.Checked; }
        }
        
        /// <summary>
        /// Releases unmanaged resources and performs other cleanup operations before disposal.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.btnNo = new System.Windows.Forms.Button();
            this.btnYes = new System.Windows.Forms.Button();
            this.txtMessage = new System.Windows.Forms.TextBox();
            this.picIcon = new System.Windows.Forms.PictureBox();
            this.chkDontShowThisDialog = new System.Windows.Forms.CheckBox();
            ((System.ComponentModel.ISupportInitialize)(this.picIcon)).BeginInit();
            this.SuspendLayout();
            // 
            // btnNo
            // 
            this.btnNo.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnNo.DialogResult = System.Windows.Forms.DialogResult.No;
            this.btnNo.Location = new System.Drawing.Point(382, 189);
            this.btnNo.Margin = new System.Windows.Forms.Padding(4);
            this.btnNo.Name = "btnNo";
            this.btnNo.Size = new System.Drawing.Size(100, 28);
            this.btnNo.TabIndex = 43;
            this.btnNo.Text = "Нет";
            this.btnNo.UseVisualStyleBackColor = true;
            // 
            // btnYes
            // 
            this.btnYes.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnYes.DialogResult = System.Windows.Forms.DialogResult.Yes;
            this.btnYes.Location = new System.Drawing.Point(274, 189);
            this.btnYes.Margin = new System.Windows.Forms.Padding(4);
            this.btnYes.Name = "btnYes";
            this.btnYes.Size = new System.Drawing.Size(100, 28);
            this.btnYes.TabIndex = 42;
            this.btnYes.Text = "Да";
            this.btnYes.UseVisualStyleBackColor = true;
            // 
            // txtMessage
            // 
            this.txtMessage.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtMessage.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.txtMessage.Location = new System.Drawing.Point(71, 12);
            this.txtMessage.Multiline = true;
            this.txtMessage.Name = "txtMessage";
            this.txtMessage.ReadOnly = true;
            this.txtMessage.Size = new System.Drawing.Size(370, 91);
            this.txtMessage.TabIndex = 45;
            this.txtMessage.Text = "Для БД установлен режим автоматического закрытия (AUTO_CLOSE), что может замедлит" +
                "ь работу с ней.\r\n\r\nВыключить этот режим?";
            // 
            // picIcon
            // 
            this.picIcon.Location = new System.Drawing.Point(12, 29);
            this.picIcon.Name = "picIcon";
            this.picIcon.Size = new System.Drawing.Size(32, 32);
            this.picIcon.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.picIcon.TabIndex = 46;
            this.picIcon.TabStop = false;
            // 
            // chkDontShowThisDialog
            // 
            this.chkDontShowThisDialog.AutoSize = true;
            this.chkDontShowThisDialog.Location = new System.Drawing.Point(12, 135);
            this.chkDontShowThisDialog.Name = "chkDontShowThisDialog";
            this.chkDontShowThisDialog.Size = new System.Drawing.Size(233, 21);
            this.chkDontShowThisDialog.TabIndex = 47;
            this.chkDontShowThisDialog.Text = "Не показывать это сообщение";
            this.chkDontShowThisDialog.UseVisualStyleBackColor = true;
            // 
            // DlgRepairDbSqlProperties
            // 
            this.AcceptButton = this.btnYes;
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnNo;
            this.ClientSize = new System.Drawing.Size(495, 230);
            this.Controls.Add(this.chkDontShowThisDialog);
            this.Controls.Add(this.picIcon);
            this.Controls.Add(this.txtMessage);
            this.Controls.Add(this.btnNo);
            this.Controls.Add(this.btnYes);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DlgRepairDbSqlProperties";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Открытие БД";
            ((System.ComponentModel.ISupportInitialize)(this.picIcon)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

    }
}
