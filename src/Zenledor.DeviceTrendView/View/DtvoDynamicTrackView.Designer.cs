using System;
using System.Collections.Generic;
using System.Windows.Forms;

using Zenledor.DeviceTrendView.Model;

namespace Zenledor.DeviceTrendView.View
{
    internal partial class DtvoDynamicTrackView : DtvoTrackView
    {
        #region Подготовка компонента к работе

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DtvoDynamicTrackView));
            this.tslParameter = new System.Windows.Forms.ToolStripLabel();
            this.tcbParameter = new System.Windows.Forms.ToolStripComboBox();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.tslTimeRange = new System.Windows.Forms.ToolStripLabel();
            ToolStrip tbrMainToolbar = new ToolStrip();
            ((System.ComponentModel.ISupportInitialize)(this.m_ActiveX)).BeginInit();
            tbrMainToolbar.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_ActiveX
            // 
            this.m_ActiveX.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("m_ActiveX.OcxState")));
            this.m_ActiveX.Size = new System.Drawing.Size(523, 363);
            // 
            // tbrMainToolbar
            // 
            tbrMainToolbar.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            tbrMainToolbar.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tslParameter,
            this.tcbParameter,
            this.toolStripSeparator1,
            this.tslTimeRange});
            tbrMainToolbar.Location = new System.Drawing.Point(0, 0);
            tbrMainToolbar.Name = "tbrMainToolbar";
            tbrMainToolbar.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            tbrMainToolbar.Size = new System.Drawing.Size(523, 25);
            tbrMainToolbar.TabIndex = 0;
            // 
            // tslParameter
            // 
            this.tslParameter.Name = "tslParameter";
            this.tslParameter.Size = new System.Drawing.Size(60, 22);
            this.tslParameter.Text = "Параметр:";
            // 
            // tcbParameter
            // 
            this.tcbParameter.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.tcbParameter.Name = "tcbParameter";
            this.tcbParameter.Size = new System.Drawing.Size(280, 25);
            this.tcbParameter.SelectedIndexChanged += new System.EventHandler(this.tcbParameter_SelectedIndexChanged);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
            // 
            // tslTimeRange
            // 
            this.tslTimeRange.Name = "tslTimeRange";
            this.tslTimeRange.Size = new System.Drawing.Size(15, 22);
            this.tslTimeRange.Text = "[]";
            // 
            // DtvoDynamicTrackView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(tbrMainToolbar);
            this.Name = "DtvoDynamicTrackView";
            this.Size = new System.Drawing.Size(523, 388);
            this.Load += new System.EventHandler(this.DtvoDynamicTrackView_Load);
            ((System.ComponentModel.ISupportInitialize)(this.m_ActiveX)).EndInit();
            tbrMainToolbar.ResumeLayout(false);
            tbrMainToolbar.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion

        #region Поля UserControl'а

        private ToolStripSeparator toolStripSeparator1;
        private ToolStripLabel tslTimeRange;
        private ToolStripLabel tslParameter;
        private ToolStripComboBox tcbParameter;
        private System.ComponentModel.IContainer components = null;

        #endregion
    }
}
