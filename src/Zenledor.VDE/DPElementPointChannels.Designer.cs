#pragma warning disable 1591

namespace Zenledor.VDE
{
    partial class DPElementPointChannels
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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DPElementPointChannels));
            this.img16x16 = new System.Windows.Forms.ImageList(this.components);
            this.img24x24 = new System.Windows.Forms.ImageList(this.components);
            this.panel1 = new System.Windows.Forms.Panel();
            this.panel12 = new System.Windows.Forms.Panel();
            this.splitter = new System.Windows.Forms.Splitter();
            this.panel11 = new System.Windows.Forms.Panel();
            this.tbrDataPageToolbar = new System.Windows.Forms.ToolStrip();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.tsbReport = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.tsdAddSignal = new System.Windows.Forms.ToolStripDropDownButton();
            this.tsiVert = new System.Windows.Forms.ToolStripMenuItem();
            this.tsiHor = new System.Windows.Forms.ToolStripMenuItem();
            this.tsiAxe = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.tsiOrbit = new System.Windows.Forms.ToolStripMenuItem();
            this.tsbDelete = new System.Windows.Forms.ToolStripButton();
            this.tsbUndo = new System.Windows.Forms.ToolStripButton();
            this.tsbRedo = new System.Windows.Forms.ToolStripButton();
            this.lblElelementModelCaption = new System.Windows.Forms.Label();
            this.lblElelementModelName = new System.Windows.Forms.Label();
            this.lblPointCaption = new System.Windows.Forms.Label();
            this.lblPointName = new System.Windows.Forms.Label();
            this.cboIsSameMeasurements = new System.Windows.Forms.CheckBox();
            this.lblIsSameMeasurements = new System.Windows.Forms.Label();
            this.lblHorzLine1 = new System.Windows.Forms.Label();
            this.lblDeviceTypeName = new System.Windows.Forms.Label();
            this.lblDeviceTypeCaption = new System.Windows.Forms.Label();
            this.lblHorzLine2 = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            this.panel1.SuspendLayout();
            this.tbrDataPageToolbar.SuspendLayout();
            this.SuspendLayout();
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
            // panel1
            // 
            this.panel1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panel1.AutoScroll = true;
            this.panel1.Controls.Add(this.panel12);
            this.panel1.Controls.Add(this.splitter);
            this.panel1.Controls.Add(this.panel11);
            this.panel1.Location = new System.Drawing.Point(12, 120);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(600, 340);
            this.panel1.TabIndex = 10;
            // 
            // panel12
            // 
            this.panel12.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel12.Location = new System.Drawing.Point(479, 0);
            this.panel12.Name = "panel12";
            this.panel12.Size = new System.Drawing.Size(121, 340);
            this.panel12.TabIndex = 5;
            // 
            // splitter
            // 
            this.splitter.Location = new System.Drawing.Point(476, 0);
            this.splitter.MinExtra = 4;
            this.splitter.MinSize = 250;
            this.splitter.Name = "splitter";
            this.splitter.Size = new System.Drawing.Size(3, 340);
            this.splitter.TabIndex = 4;
            this.splitter.TabStop = false;
            // 
            // panel11
            // 
            this.panel11.Dock = System.Windows.Forms.DockStyle.Left;
            this.panel11.Location = new System.Drawing.Point(0, 0);
            this.panel11.Name = "panel11";
            this.panel11.Size = new System.Drawing.Size(476, 340);
            this.panel11.TabIndex = 3;
            // 
            // tbrDataPageToolbar
            // 
            this.tbrDataPageToolbar.AllowMerge = false;
            this.tbrDataPageToolbar.BackColor = System.Drawing.SystemColors.Control;
            this.tbrDataPageToolbar.Dock = System.Windows.Forms.DockStyle.None;
            this.tbrDataPageToolbar.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.tbrDataPageToolbar.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripSeparator1,
            this.tsbReport,
            this.toolStripSeparator2,
            this.tsdAddSignal,
            this.tsbDelete,
            this.tsbUndo,
            this.tsbRedo});
            this.tbrDataPageToolbar.Location = new System.Drawing.Point(262, 40);
            this.tbrDataPageToolbar.Name = "tbrDataPageToolbar";
            this.tbrDataPageToolbar.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            this.tbrDataPageToolbar.ShowItemToolTips = false;
            this.tbrDataPageToolbar.Size = new System.Drawing.Size(256, 36);
            this.tbrDataPageToolbar.TabIndex = 17;
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 36);
            // 
            // tsbReport
            // 
            this.tsbReport.Image = ((System.Drawing.Image)(resources.GetObject("tsbReport.Image")));
            this.tsbReport.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbReport.Name = "tsbReport";
            this.tsbReport.Size = new System.Drawing.Size(43, 33);
            this.tsbReport.Text = "Отчет";
            this.tsbReport.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(6, 36);
            // 
            // tsdAddSignal
            // 
            this.tsdAddSignal.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsdAddSignal.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsiVert,
            this.tsiHor,
            this.tsiAxe,
            this.toolStripSeparator3,
            this.tsiOrbit});
            this.tsdAddSignal.Image = ((System.Drawing.Image)(resources.GetObject("tsdAddSignal.Image")));
            this.tsdAddSignal.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsdAddSignal.Name = "tsdAddSignal";
            this.tsdAddSignal.Size = new System.Drawing.Size(29, 33);
            this.tsdAddSignal.Text = "toolStripDropDownButton1";
            // 
            // tsiVert
            // 
            this.tsiVert.Name = "tsiVert";
            this.tsiVert.Size = new System.Drawing.Size(150, 22);
            this.tsiVert.Text = "Вертикаль";
            // 
            // tsiHor
            // 
            this.tsiHor.Name = "tsiHor";
            this.tsiHor.Size = new System.Drawing.Size(150, 22);
            this.tsiHor.Text = "Горизонталь";
            // 
            // tsiAxe
            // 
            this.tsiAxe.Name = "tsiAxe";
            this.tsiAxe.Size = new System.Drawing.Size(150, 22);
            this.tsiAxe.Text = "Осевое";
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(147, 6);
            // 
            // tsiOrbit
            // 
            this.tsiOrbit.Name = "tsiOrbit";
            this.tsiOrbit.Size = new System.Drawing.Size(150, 22);
            this.tsiOrbit.Text = "Орбиту";
            // 
            // tsbDelete
            // 
            this.tsbDelete.Image = ((System.Drawing.Image)(resources.GetObject("tsbDelete.Image")));
            this.tsbDelete.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbDelete.Name = "tsbDelete";
            this.tsbDelete.Size = new System.Drawing.Size(55, 33);
            this.tsbDelete.Text = "Удалить";
            this.tsbDelete.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            // 
            // tsbUndo
            // 
            this.tsbUndo.Image = ((System.Drawing.Image)(resources.GetObject("tsbUndo.Image")));
            this.tsbUndo.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbUndo.Name = "tsbUndo";
            this.tsbUndo.Size = new System.Drawing.Size(61, 33);
            this.tsbUndo.Text = "Отменить";
            this.tsbUndo.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            // 
            // tsbRedo
            // 
            this.tsbRedo.Image = ((System.Drawing.Image)(resources.GetObject("tsbRedo.Image")));
            this.tsbRedo.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbRedo.Name = "tsbRedo";
            this.tsbRedo.Size = new System.Drawing.Size(53, 33);
            this.tsbRedo.Text = "Вернуть";
            this.tsbRedo.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            // 
            // lblElelementModelCaption
            // 
            this.lblElelementModelCaption.AutoSize = true;
            this.lblElelementModelCaption.Location = new System.Drawing.Point(9, 40);
            this.lblElelementModelCaption.Name = "lblElelementModelCaption";
            this.lblElelementModelCaption.Size = new System.Drawing.Size(101, 13);
            this.lblElelementModelCaption.TabIndex = 11;
            this.lblElelementModelCaption.Text = "Модель элемента:";
            // 
            // lblElelementModelName
            // 
            this.lblElelementModelName.AutoSize = true;
            this.lblElelementModelName.Location = new System.Drawing.Point(120, 40);
            this.lblElelementModelName.Name = "lblElelementModelName";
            this.lblElelementModelName.Size = new System.Drawing.Size(107, 13);
            this.lblElelementModelName.TabIndex = 12;
            this.lblElelementModelName.Text = "Модель элемента 1";
            // 
            // lblPointCaption
            // 
            this.lblPointCaption.AutoSize = true;
            this.lblPointCaption.Location = new System.Drawing.Point(9, 8);
            this.lblPointCaption.Name = "lblPointCaption";
            this.lblPointCaption.Size = new System.Drawing.Size(99, 13);
            this.lblPointCaption.TabIndex = 13;
            this.lblPointCaption.Text = "Точка измерения:";
            // 
            // lblPointName
            // 
            this.lblPointName.AutoSize = true;
            this.lblPointName.Location = new System.Drawing.Point(120, 8);
            this.lblPointName.Name = "lblPointName";
            this.lblPointName.Size = new System.Drawing.Size(46, 13);
            this.lblPointName.TabIndex = 14;
            this.lblPointName.Text = "Точка 1";
            // 
            // cboIsSameMeasurements
            // 
            this.cboIsSameMeasurements.AutoSize = true;
            this.cboIsSameMeasurements.Enabled = false;
            this.cboIsSameMeasurements.Location = new System.Drawing.Point(14, 85);
            this.cboIsSameMeasurements.Name = "cboIsSameMeasurements";
            this.cboIsSameMeasurements.Size = new System.Drawing.Size(15, 14);
            this.cboIsSameMeasurements.TabIndex = 15;
            this.cboIsSameMeasurements.UseVisualStyleBackColor = true;
            // 
            // lblIsSameMeasurements
            // 
            this.lblIsSameMeasurements.AutoSize = true;
            this.lblIsSameMeasurements.Location = new System.Drawing.Point(33, 85);
            this.lblIsSameMeasurements.Name = "lblIsSameMeasurements";
            this.lblIsSameMeasurements.Size = new System.Drawing.Size(237, 13);
            this.lblIsSameMeasurements.TabIndex = 16;
            this.lblIsSameMeasurements.Text = "Одинаковые свойства измерения всех точек";
            // 
            // lblHorzLine1
            // 
            this.lblHorzLine1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblHorzLine1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblHorzLine1.Location = new System.Drawing.Point(12, 29);
            this.lblHorzLine1.Name = "lblHorzLine1";
            this.lblHorzLine1.Size = new System.Drawing.Size(596, 2);
            this.lblHorzLine1.TabIndex = 17;
            // 
            // lblDeviceTypeName
            // 
            this.lblDeviceTypeName.AutoSize = true;
            this.lblDeviceTypeName.Location = new System.Drawing.Point(120, 61);
            this.lblDeviceTypeName.Name = "lblDeviceTypeName";
            this.lblDeviceTypeName.Size = new System.Drawing.Size(57, 13);
            this.lblDeviceTypeName.TabIndex = 19;
            this.lblDeviceTypeName.Text = "СТД-3300";
            // 
            // lblDeviceTypeCaption
            // 
            this.lblDeviceTypeCaption.AutoSize = true;
            this.lblDeviceTypeCaption.Location = new System.Drawing.Point(9, 61);
            this.lblDeviceTypeCaption.Name = "lblDeviceTypeCaption";
            this.lblDeviceTypeCaption.Size = new System.Drawing.Size(74, 13);
            this.lblDeviceTypeCaption.TabIndex = 18;
            this.lblDeviceTypeCaption.Text = "Тип прибора:";
            // 
            // lblHorzLine2
            // 
            this.lblHorzLine2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblHorzLine2.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblHorzLine2.Location = new System.Drawing.Point(12, 108);
            this.lblHorzLine2.Name = "lblHorzLine2";
            this.lblHorzLine2.Size = new System.Drawing.Size(596, 2);
            this.lblHorzLine2.TabIndex = 20;
            // 
            // DPElementPointChannels
            // 
            this.BackColor = System.Drawing.Color.Transparent;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tbrDataPageToolbar);
            this.Controls.Add(this.lblHorzLine2);
            this.Controls.Add(this.lblDeviceTypeName);
            this.Controls.Add(this.lblDeviceTypeCaption);
            this.Controls.Add(this.lblHorzLine1);
            this.Controls.Add(this.lblIsSameMeasurements);
            this.Controls.Add(this.cboIsSameMeasurements);
            this.Controls.Add(this.lblPointName);
            this.Controls.Add(this.lblPointCaption);
            this.Controls.Add(this.lblElelementModelName);
            this.Controls.Add(this.lblElelementModelCaption);
            this.Controls.Add(this.panel1);
            this.Name = "DPElementPointChannels";
            this.Size = new System.Drawing.Size(620, 544);
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            this.panel1.ResumeLayout(false);
            this.tbrDataPageToolbar.ResumeLayout(false);
            this.tbrDataPageToolbar.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.ImageList img16x16;
        private System.Windows.Forms.ImageList img24x24;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Label lblElelementModelCaption;
        private System.Windows.Forms.Label lblElelementModelName;
        private System.Windows.Forms.Label lblPointCaption;
        private System.Windows.Forms.Label lblPointName;
        private System.Windows.Forms.CheckBox cboIsSameMeasurements;
        private System.Windows.Forms.Label lblIsSameMeasurements;
        private System.Windows.Forms.ToolStrip tbrDataPageToolbar;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripButton tsbDelete;
        private System.Windows.Forms.ToolStripButton tsbUndo;
        private System.Windows.Forms.ToolStripButton tsbRedo;
        private System.Windows.Forms.Label lblHorzLine1;
        private System.Windows.Forms.Label lblDeviceTypeName;
        private System.Windows.Forms.Label lblDeviceTypeCaption;
        private System.Windows.Forms.Label lblHorzLine2;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripDropDownButton tsdAddSignal;
        private System.Windows.Forms.ToolStripMenuItem tsiVert;
        private System.Windows.Forms.ToolStripMenuItem tsiHor;
        private System.Windows.Forms.ToolStripMenuItem tsiAxe;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripMenuItem tsiOrbit;
        private System.Windows.Forms.ToolStripButton tsbReport;
        private System.Windows.Forms.Panel panel11;
        private System.Windows.Forms.Splitter splitter;
        private System.Windows.Forms.Panel panel12;

        /// <summary>Name of the resource of the page's caption.</summary>
        public static string CaptionResName = "DPElementPointChannels_Caption";
        /// <summary>Name of the resource of the page's icon.</summary>
        public static string IconResName = "WaveChannel";
    }
}
#pragma warning restore 1591
