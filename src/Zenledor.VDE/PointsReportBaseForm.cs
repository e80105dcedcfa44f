/*
 * Shows a report window whose tab control fills the area above a bottom-docked panel holding one
 * Close button. The constructor builds the controls, sets the localized caption and button text,
 * hands the inner tab control to PointReportsCommon for setup, then places the button. Each resize
 * places the button again, and clicking it closes the form.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Zenledor.VDE
{
    internal class PointsReportBaseForm : Form
    {
        private System.ComponentModel.IContainer components = null;
        private PointReportTabs pointReportTabs;
        private Button CloseButton;
        private Panel ButtonsPanel;

        public PointsReportBaseForm()
        {
            InitializeComponent();

            string str;
            str = ResourceLoaderStr.GetString("PointsForm_Settings");
            str += " - ";
            str += ResourceLoaderStr.GetString("PointsForm_Channels");

            this.Text = str;
            CloseButton.Text = ResourceLoaderStr.GetString("PointsForm_Close");
			// InitializeComponent must run before this line, because pointReportTabs is created
			// there.
			PointReportsCommon.InitElementModelReportTabs(pointReportTabs.GetTabControl());
			
			//выполнить выравнивание кнопок
			AllignCloseButton();
        }

        /// <summary>
        /// The close button is placed 3 pixels from the panel's right and top edges. Example: panel
        /// 842 and button 75 give x = 764.
        /// </summary>
        private void AllignCloseButton()
        {
        	//установить положение кнопок по нижнему краю справа
        	int panelWidth = ButtonsPanel.Size.Width;
        	int panelHeight = ButtonsPanel.Size.Height;
        	
        	int buttonWidth = CloseButton.Size.Width;
        	int buttonHeight = CloseButton.Size.Height;
        	
        	CloseButton.Location =
        		new Point(panelWidth - buttonWidth - 3, 
        		          3);
        }
        
        /// <summary>
        /// ButtonsPanel is docked to the bottom and changes width with the form, so the button has
        /// to be placed again on every resize.
        /// </summary>
        private void PointsReportBaseForm_Resize(object sender, EventArgs e)
		{
        	AllignCloseButton();
		}

        private void CloseButton_Click(object sender, EventArgs e)
		{
        	Close();
		}
        




        /// <summary>
        /// Returns the instance created in InitializeComponent, so changes made through it show in
        /// this form.
        /// </summary>
        public PointReportTabs GetPointReportTabs()
        {
            return this.pointReportTabs;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// ButtonsPanel is added after the filling tab control, so WinForms docks it first and the
        /// tabs take only the space left above it.
        /// </summary>
        private void InitializeComponent()
        {
            this.pointReportTabs = new PointReportTabs();
            this.CloseButton = new System.Windows.Forms.Button();
            this.ButtonsPanel = new System.Windows.Forms.Panel();
            this.ButtonsPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // pointReportTabs
            // 
            this.pointReportTabs.AutoSize = true;
            this.pointReportTabs.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pointReportTabs.Location = new System.Drawing.Point(0, 0);
            this.pointReportTabs.Name = "pointReportTabs";
            this.pointReportTabs.Size = new System.Drawing.Size(842, 437);
            this.pointReportTabs.TabIndex = 0;
            this.pointReportTabs.Parent = this;
            // 
            // CloseButton
            // 
            this.CloseButton.Location = new System.Drawing.Point(763, 6);
            this.CloseButton.Name = "CloseButton";
            this.CloseButton.Size = new System.Drawing.Size(75, 23);
            this.CloseButton.TabIndex = 1;
            this.CloseButton.Text = "Close Button";
            this.CloseButton.UseVisualStyleBackColor = true;
            this.CloseButton.Click += new System.EventHandler(this.CloseButton_Click);
            // 
            // ButtonsPanel
            // 
            this.ButtonsPanel.Controls.Add(this.CloseButton);
            this.ButtonsPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.ButtonsPanel.Location = new System.Drawing.Point(0, 437);
            this.ButtonsPanel.Name = "ButtonsPanel";
            this.ButtonsPanel.Size = new System.Drawing.Size(842, 36);
            this.ButtonsPanel.TabIndex = 1;
            // 
            // PointsReportBaseForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(842, 473);
            this.Controls.Add(this.pointReportTabs);
            this.Controls.Add(this.ButtonsPanel);
            this.DoubleBuffered = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(220, 150);
            this.Name = "PointsReportBaseForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Text = "PointsReportBaseForm";
            this.Resize += new System.EventHandler(this.PointsReportBaseForm_Resize);
            this.ButtonsPanel.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
