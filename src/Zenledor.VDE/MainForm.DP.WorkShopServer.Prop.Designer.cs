namespace Zenledor.VDE
{
    partial class DPWorkShopServerProp
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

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
            this.components = new System.ComponentModel.Container();
            this.lblShopServer = new System.Windows.Forms.Label();
            this.lblNetCompName = new System.Windows.Forms.Label();
            this.txtNetCompName = new System.Windows.Forms.TextBox();
            this.lblHorzLine1 = new System.Windows.Forms.Label();
            this.txtNetPortNumber = new System.Windows.Forms.TextBox();
            this.lblNetPortNumber = new System.Windows.Forms.Label();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            this.SuspendLayout();
            // 
            // lblShopServer
            // 
            this.lblShopServer.AutoSize = true;
            this.lblShopServer.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.lblShopServer.Location = new System.Drawing.Point(12, 15);
            this.lblShopServer.Name = "lblShopServer";
            this.lblShopServer.Size = new System.Drawing.Size(125, 13);
            this.lblShopServer.TabIndex = 0;
            this.lblShopServer.Text = "Machine shop server";
            // 
            // lblNetCompName
            // 
            this.lblNetCompName.AutoSize = true;
            this.lblNetCompName.Location = new System.Drawing.Point(12, 67);
            this.lblNetCompName.Name = "lblNetCompName";
            this.lblNetCompName.Size = new System.Drawing.Size(133, 13);
            this.lblNetCompName.TabIndex = 1;
            this.lblNetCompName.Text = "Имя компьютера в сети:";
            // 
            // txtNetCompName
            // 
            this.txtNetCompName.Location = new System.Drawing.Point(151, 64);
            this.txtNetCompName.MaxLength = 32;
            this.txtNetCompName.Name = "txtNetCompName";
            this.txtNetCompName.Size = new System.Drawing.Size(187, 20);
            this.txtNetCompName.TabIndex = 2;
            // 
            // lblHorzLine1
            // 
            this.lblHorzLine1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblHorzLine1.Location = new System.Drawing.Point(15, 37);
            this.lblHorzLine1.Name = "lblHorzLine1";
            this.lblHorzLine1.Size = new System.Drawing.Size(430, 2);
            this.lblHorzLine1.TabIndex = 3;
            // 
            // txtNetPortNumber
            // 
            this.txtNetPortNumber.Location = new System.Drawing.Point(395, 64);
            this.txtNetPortNumber.MaxLength = 32;
            this.txtNetPortNumber.Name = "txtNetPortNumber";
            this.txtNetPortNumber.Size = new System.Drawing.Size(47, 20);
            this.txtNetPortNumber.TabIndex = 5;
            // 
            // lblNetPortNumber
            // 
            this.lblNetPortNumber.AutoSize = true;
            this.lblNetPortNumber.Location = new System.Drawing.Point(354, 67);
            this.lblNetPortNumber.Name = "lblNetPortNumber";
            this.lblNetPortNumber.Size = new System.Drawing.Size(35, 13);
            this.lblNetPortNumber.TabIndex = 4;
            this.lblNetPortNumber.Text = "Порт:";
            // 
            // toolTip
            // 
            this.toolTip.IsBalloon = true;
            // 
            // DPWorkShopServerProp
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.txtNetPortNumber);
            this.Controls.Add(this.lblNetPortNumber);
            this.Controls.Add(this.lblHorzLine1);
            this.Controls.Add(this.txtNetCompName);
            this.Controls.Add(this.lblNetCompName);
            this.Controls.Add(this.lblShopServer);
            this.Name = "DPWorkShopServerProp";
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label lblShopServer;
        private System.Windows.Forms.Label lblNetCompName;
        private System.Windows.Forms.TextBox txtNetCompName;
        private System.Windows.Forms.Label lblHorzLine1;
        private System.Windows.Forms.TextBox txtNetPortNumber;
        private System.Windows.Forms.Label lblNetPortNumber;
        private System.Windows.Forms.ToolTip toolTip;
    }
}
