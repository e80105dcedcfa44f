/*
 * Declares and builds the correlation toolbar with its three buttons, separator and two image
 * lists, and disposes the component container that owns the image lists.
 */
using System.Collections.Generic;
using System.Windows.Forms;

namespace Zenledor.VDE
{
	/// <summary>
	/// Base Class for "Параметрические тренды" and "Ф(t)-тренды" pages
	/// </summary>
	partial class DPCorrelationTrendSource: DPCompareTrendSource
	{
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.ToolStrip tbrCorrelationTrendToolbar;
        private System.Windows.Forms.ToolStripButton tsbTrendR2RCorrel;
        private System.Windows.Forms.ToolStripButton tsbTrendR2VCorrel;
        private System.Windows.Forms.ToolStripButton tsbTrendV2VCorrel;
        private System.Windows.Forms.ImageList img16x16;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
		private System.Windows.Forms.ImageList img24x24;

		/// <summary>
		/// Disposes this class's own container and then lets the base class dispose its own.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DPCorrelationTrendSource));
			this.tbrCorrelationTrendToolbar = new System.Windows.Forms.ToolStrip();
			this.tsbTrendR2RCorrel = new System.Windows.Forms.ToolStripButton();
            this.tsbTrendR2VCorrel = new System.Windows.Forms.ToolStripButton();
            this.tsbTrendV2VCorrel = new System.Windows.Forms.ToolStripButton();
			this.img16x16 = new System.Windows.Forms.ImageList(this.components);
			this.img24x24 = new System.Windows.Forms.ImageList(this.components);
			this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
			this.tbrCorrelationTrendToolbar.SuspendLayout();
			this.SuspendLayout();
			// 
			// tbrCorrelationTrendToolbar
			// 
			this.tbrCorrelationTrendToolbar.BackColor = System.Drawing.SystemColors.Control;
			this.tbrCorrelationTrendToolbar.Dock = System.Windows.Forms.DockStyle.None;
			this.tbrCorrelationTrendToolbar.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripSeparator1,
            this.tsbTrendR2RCorrel,
            this.tsbTrendR2VCorrel,
            this.tsbTrendV2VCorrel});
			this.tbrCorrelationTrendToolbar.Location = new System.Drawing.Point(160, 267);
			this.tbrCorrelationTrendToolbar.Name = "tbrCorrelationTrendToolbar";
			this.tbrCorrelationTrendToolbar.Size = new System.Drawing.Size(227, 36);
			this.tbrCorrelationTrendToolbar.TabIndex = 0;
			// 
			// tsbTrendR2RCorrel
			// 
			this.tsbTrendR2RCorrel.Image = ((System.Drawing.Image)(resources.GetObject("tsbTrendR2RCorrel.Image")));
			this.tsbTrendR2RCorrel.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.tsbTrendR2RCorrel.Name = "tsbTrendR2RCorrel";
			this.tsbTrendR2RCorrel.Size = new System.Drawing.Size(61, 33);
			this.tsbTrendR2RCorrel.Text = "Корр. R-R";
			this.tsbTrendR2RCorrel.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
			// 
			// tsbTrendR2VCorrel
			// 
			this.tsbTrendR2VCorrel.Image = ((System.Drawing.Image)(resources.GetObject("tsbTrendR2VCorrel.Image")));
			this.tsbTrendR2VCorrel.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.tsbTrendR2VCorrel.Name = "tsbTrendR2VCorrel";
			this.tsbTrendR2VCorrel.Size = new System.Drawing.Size(60, 33);
            this.tsbTrendR2VCorrel.Text = "Корр. R-V";
			this.tsbTrendR2VCorrel.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
			// 
			// tsbTrendV2VCorrel
			// 
			this.tsbTrendV2VCorrel.Image = ((System.Drawing.Image)(resources.GetObject("tsbTrendV2VCorrel.Image")));
			this.tsbTrendV2VCorrel.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.tsbTrendV2VCorrel.Name = "tsbTrendV2VCorrel";
			this.tsbTrendV2VCorrel.Size = new System.Drawing.Size(59, 33);
            this.tsbTrendV2VCorrel.Text = "Корр. V-V";
			this.tsbTrendV2VCorrel.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
			// 
			// img16x16
			// 
			this.img16x16.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
			this.img16x16.ImageSize = new System.Drawing.Size(16, 16);
			this.img16x16.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// img24x24
			// 
			this.img24x24.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
			this.img24x24.ImageSize = new System.Drawing.Size(24, 24);
			this.img24x24.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// toolStripSeparator1
			// 
			this.toolStripSeparator1.Name = "toolStripSeparator1";
			this.toolStripSeparator1.Size = new System.Drawing.Size(6, 36);
			// 
			// DPCorrelationTrendSource
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.tbrCorrelationTrendToolbar);
			this.Name = "DPCorrelationTrendSource";
			this.Controls.SetChildIndex(this.tbrCorrelationTrendToolbar, 0);
			((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
			this.tbrCorrelationTrendToolbar.ResumeLayout(false);
			this.tbrCorrelationTrendToolbar.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
