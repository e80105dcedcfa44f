namespace Zenledor.VDE
{
    partial class PointChannelTabs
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
            this.panViewer = new System.Windows.Forms.Panel();
            this.tabChannels = new System.Windows.Forms.TabControl();
            System.Windows.Forms.TabPage tabPage1 = new System.Windows.Forms.TabPage();
            this.tabChannels.SuspendLayout();
            this.SuspendLayout();
            // 
            // panViewer
            // 
            this.panViewer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panViewer.Location = new System.Drawing.Point(0, 33);
            this.panViewer.Name = "panViewer";
            this.panViewer.Size = new System.Drawing.Size(432, 423);
            this.panViewer.TabIndex = 1;
            // 
            // tabPage1
            // 
            tabPage1.Location = new System.Drawing.Point(4, 22);
            tabPage1.Name = "tabPage1";
            tabPage1.Size = new System.Drawing.Size(424, 7);
            tabPage1.TabIndex = 1;
            tabPage1.Text = " ";
            // 
            // tabChannels
            // 
            this.tabChannels.Controls.Add(tabPage1);
            this.tabChannels.Dock = System.Windows.Forms.DockStyle.Top;
            this.tabChannels.Location = new System.Drawing.Point(0, 0);
            this.tabChannels.Name = "tabChannels";
            this.tabChannels.SelectedIndex = 0;
            this.tabChannels.Size = new System.Drawing.Size(432, 33);
            this.tabChannels.TabIndex = 0;
            this.tabChannels.Selected += new System.Windows.Forms.TabControlEventHandler(this.tabChannels_Selected);
            this.tabChannels.MouseDown += new System.Windows.Forms.MouseEventHandler(this.tabChannels_MouseDown);
            this.tabChannels.Deselecting += new System.Windows.Forms.TabControlCancelEventHandler(this.tabChannels_Deselecting);
            // 
            // PointChannelTabs
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panViewer);
            this.Controls.Add(this.tabChannels);
            this.Name = "PointChannelTabs";
            this.Size = new System.Drawing.Size(432, 456);
            this.Load += new System.EventHandler(this.PointChannelTabs_Load);
            this.tabChannels.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        public System.Windows.Forms.Panel panViewer;
        private System.Windows.Forms.TabControl tabChannels;
    }
}
