namespace Zenledor.VDE
{
    partial class PointReportTabs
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

        #region Windows Form Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.tabControl = new System.Windows.Forms.TabControl();
            this.tabPageControlParams = new System.Windows.Forms.TabPage();
            this.panViewer = new System.Windows.Forms.Panel();
            System.Windows.Forms.TabPage tabPageChannels = new System.Windows.Forms.TabPage();
            this.tabControl.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabPageChannels
            // 
            tabPageChannels.Location = new System.Drawing.Point(4, 22);
            tabPageChannels.Name = "tabPageChannels";
            tabPageChannels.Size = new System.Drawing.Size(424, 7);
            tabPageChannels.TabIndex = 1;
            tabPageChannels.Text = " tabPageChannels";
            tabPageChannels.UseVisualStyleBackColor = true;
            // 
            // tabControl
            // 
            this.tabControl.Controls.Add(tabPageChannels);
            this.tabControl.Controls.Add(this.tabPageControlParams);
            this.tabControl.Dock = System.Windows.Forms.DockStyle.Top;
            this.tabControl.Location = new System.Drawing.Point(0, 0);
            this.tabControl.Name = "tabControl";
            this.tabControl.SelectedIndex = 0;
            this.tabControl.Size = new System.Drawing.Size(432, 33);
            this.tabControl.TabIndex = 0;
            this.tabControl.Selected += new System.Windows.Forms.TabControlEventHandler(this.tabChannels_Selected);
            this.tabControl.MouseDown += new System.Windows.Forms.MouseEventHandler(this.tabChannels_MouseDown);
            this.tabControl.Deselecting += new System.Windows.Forms.TabControlCancelEventHandler(this.tabChannels_Deselecting);
            // 
            // tabPageControlParams
            // 
            this.tabPageControlParams.Location = new System.Drawing.Point(4, 22);
            this.tabPageControlParams.Name = "tabPageControlParams";
            this.tabPageControlParams.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageControlParams.Size = new System.Drawing.Size(424, 7);
            this.tabPageControlParams.TabIndex = 2;
            this.tabPageControlParams.Text = "tabPageControlParams";
            this.tabPageControlParams.UseVisualStyleBackColor = true;
            // 
            // panViewer
            // 
            this.panViewer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panViewer.Location = new System.Drawing.Point(0, 33);
            this.panViewer.Name = "panViewer";
            this.panViewer.Size = new System.Drawing.Size(432, 423);
            this.panViewer.TabIndex = 2;
            // 
            // PointReportTabs
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panViewer);
            this.Controls.Add(this.tabControl);
            this.DoubleBuffered = true;
            this.Name = "PointReportTabs";
            this.Size = new System.Drawing.Size(432, 456);
            this.Load += new System.EventHandler(this.PointReportTabs_Load);
            this.tabControl.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.TabControl tabControl;
        public System.Windows.Forms.Panel panViewer;
        private System.Windows.Forms.TabPage tabPageControlParams;
    }
}
