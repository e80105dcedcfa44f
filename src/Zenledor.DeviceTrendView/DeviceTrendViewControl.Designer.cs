using System.Windows.Forms;

namespace Zenledor.DeviceTrendView {
    partial class DeviceTrendViewControl {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

      #region Component Designer generated code

        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            this.pnlViews = new System.Windows.Forms.Panel();
            this.pnlMainToolbar = new System.Windows.Forms.Panel();
            this.btnDynamicTrackView = new System.Windows.Forms.Button();
            this.btnStationaryTrackView = new System.Windows.Forms.Button();
            this.btnParameterDependenceFromFreqView = new System.Windows.Forms.Button();
            this.tipMainToolbar = new System.Windows.Forms.ToolTip(this.components);
            this.pnlMainToolbar.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlViews
            // 
            this.pnlViews.AutoScroll = true;
            this.pnlViews.AutoSize = true;
            this.pnlViews.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlViews.Location = new System.Drawing.Point(0, 30);
            this.pnlViews.Name = "pnlViews";
            this.pnlViews.Size = new System.Drawing.Size(500, 450);
            this.pnlViews.TabIndex = 1;
            // 
            // pnlMainToolbar
            // 
            this.pnlMainToolbar.Controls.Add(this.btnDynamicTrackView);
            this.pnlMainToolbar.Controls.Add(this.btnStationaryTrackView);
            this.pnlMainToolbar.Controls.Add(this.btnParameterDependenceFromFreqView);
            this.pnlMainToolbar.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlMainToolbar.Location = new System.Drawing.Point(0, 0);
            this.pnlMainToolbar.MinimumSize = new System.Drawing.Size(500, 30);
            this.pnlMainToolbar.Name = "pnlMainToolbar";
            this.pnlMainToolbar.Size = new System.Drawing.Size(500, 30);
            this.pnlMainToolbar.TabIndex = 0;
            this.pnlMainToolbar.MouseLeave += new System.EventHandler(this.OnToolBarMouseLeave);
            this.pnlMainToolbar.MouseMove += new System.Windows.Forms.MouseEventHandler(this.OnToolBarMouseMove);
            // 
            // btnDynamicTrackView
            // 
            this.btnDynamicTrackView.Enabled = false;
            this.btnDynamicTrackView.Location = new System.Drawing.Point(5, 4);
            this.btnDynamicTrackView.Name = "btnDynamicTrackView";
            this.btnDynamicTrackView.Size = new System.Drawing.Size(160, 23);
            this.btnDynamicTrackView.TabIndex = 0;
            this.btnDynamicTrackView.Text = "АФЧХ выбега";
            this.btnDynamicTrackView.UseVisualStyleBackColor = true;
            this.btnDynamicTrackView.Click += new System.EventHandler(this.ViewSelected);
            // 
            // btnStationaryTrackView
            // 
            this.btnStationaryTrackView.Enabled = false;
            this.btnStationaryTrackView.Location = new System.Drawing.Point(337, 4);
            this.btnStationaryTrackView.Name = "btnStationaryTrackView";
            this.btnStationaryTrackView.Size = new System.Drawing.Size(160, 23);
            this.btnStationaryTrackView.TabIndex = 2;
            this.btnStationaryTrackView.Text = "Диаграмма Найквиста";
            this.btnStationaryTrackView.UseVisualStyleBackColor = true;
            this.btnStationaryTrackView.Click += new System.EventHandler(this.ViewSelected);
            // 
            // btnParameterDependenceFromFreqView
            // 
            this.btnParameterDependenceFromFreqView.Enabled = false;
            this.btnParameterDependenceFromFreqView.Location = new System.Drawing.Point(171, 4);
            this.btnParameterDependenceFromFreqView.Name = "btnParameterDependenceFromFreqView";
            this.btnParameterDependenceFromFreqView.Size = new System.Drawing.Size(160, 23);
            this.btnParameterDependenceFromFreqView.TabIndex = 1;
            this.btnParameterDependenceFromFreqView.Text = "Зависимость от частоты";
            this.btnParameterDependenceFromFreqView.UseVisualStyleBackColor = true;
            this.btnParameterDependenceFromFreqView.Click += new System.EventHandler(this.ViewSelected);
            // 
            // DeviceTrendViewControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScroll = true;
            this.AutoSize = true;
            this.Controls.Add(this.pnlViews);
            this.Controls.Add(this.pnlMainToolbar);
            this.DoubleBuffered = true;
            this.Name = "DeviceTrendViewControl";
            this.Size = new System.Drawing.Size(500, 480);
            this.pnlMainToolbar.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

      #endregion

        private Panel pnlViews;
        private Panel pnlMainToolbar;
        private Button btnDynamicTrackView;
        private Button btnStationaryTrackView;
        private Button btnParameterDependenceFromFreqView;
        private ToolTip tipMainToolbar;
    }
}
