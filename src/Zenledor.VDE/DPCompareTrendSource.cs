/*
 * Implements a data page whose toolbar offers one command that copies the currently shown trend to
 * the clipboard for comparison. The trend comes from m_tv, which derived pages supply. The
 * command's update handler enables the button only when m_tv has a visible, created control
 * showing a trend with values. The execute handler turns that trend, its points and the machine
 * from GetCurrentMachine into a TrendTransferDO through a lazily created CompareTrendDataSource.
 * Derived pages extend the command list through CreateAdditionalTrendCommands and fold their own
 * toolbars into this one through MergeToolBarWithChild.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;


using Zenledor.VDEFacade;
using Zenledor.VDECommonGUI;
using Zenledor.VDEaxTndVO;
using Zenledor.VDECompare;
using Zenledor.VDEHModel;
using Zenledor.AstdGUITools;
using Zenledor.VDECommon;
using Zenledor.VDEConnectivity;

namespace Zenledor.VDE
{
    /// <summary>
    /// Base Class for "Параметрические тренды" and "Ф(t)-тренды" pages
    /// </summary>
    internal class DPCompareTrendSource : DataPage
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ToolStrip tbrCompareTrendToolbar;
        private System.Windows.Forms.ToolStripButton tsbCopyTrend;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ImageList img16x16;
        private System.Windows.Forms.ImageList img24x24;

        /// <summary>
        /// Trend viewer that supplies the current trend; while null, the copy command stays
        /// disabled and the execute path returns nothing.
        /// </summary>
        protected TrendViewerWorkerBase m_tv;
        /// <summary>
        /// Created on the first copy and reused for later ones.
        /// </summary>
        CompareTrendDataSource m_CompareTrendDataSource;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DPCompareTrendSource));
            this.tbrCompareTrendToolbar = new System.Windows.Forms.ToolStrip();
            this.tsbCopyTrend = new System.Windows.Forms.ToolStripButton();
            this.img16x16 = new System.Windows.Forms.ImageList(this.components);
            this.img24x24 = new System.Windows.Forms.ImageList(this.components);
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            this.tbrCompareTrendToolbar.SuspendLayout();
            this.SuspendLayout();
            // 
            // tbrCompareTrendToolbar
            // 
            this.tbrCompareTrendToolbar.BackColor = System.Drawing.SystemColors.Control;
            this.tbrCompareTrendToolbar.Dock = System.Windows.Forms.DockStyle.None;
            this.tbrCompareTrendToolbar.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.tbrCompareTrendToolbar.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            toolStripSeparator1,
            this.tsbCopyTrend});
            this.tbrCompareTrendToolbar.Location = new System.Drawing.Point(235, 232);
            this.tbrCompareTrendToolbar.Name = "tbrCompareTrendToolbar";
            this.tbrCompareTrendToolbar.Size = new System.Drawing.Size(120, 36);
            this.tbrCompareTrendToolbar.TabIndex = 0;
            // 
            // tsbCopyTrend
            // 
            this.tsbCopyTrend.Image = ((System.Drawing.Image)(resources.GetObject("tsbCopyTrend.Image")));
            this.tsbCopyTrend.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbCopyTrend.Name = "tsbCopyTrend";
            this.tsbCopyTrend.Size = new System.Drawing.Size(80, 33);
            this.tsbCopyTrend.Text = "Копир. тренд";
            this.tsbCopyTrend.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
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
            // DPCompareTrendSource
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tbrCompareTrendToolbar);
            this.Name = "DPCompareTrendSource";
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            this.tbrCompareTrendToolbar.ResumeLayout(false);
            this.tbrCompareTrendToolbar.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        public DPCompareTrendSource()
        {
            InitializeComponent();

            if (!this.DesignMode)
            {
                // At run time the toolbar is moved outside the visible area of the page; callers
                // reach it through MainToolbar.
                tbrCompareTrendToolbar.Location = new System.Drawing.Point(-100, -100);
            }
        }

        public override ToolStrip MainToolbar
        {
            get { return tbrCompareTrendToolbar; }
        }

        public override void UpdateToolBarLook()
        {
            if (m_tv != null)
            {
                m_tv.UpdateToolBarLook();
            }
        }

        /// <summary>
        /// Runs its body once per toolbar: the Tag set at the end marks the images and texts as
        /// loaded, so later calls return early.
        /// </summary>
        protected override void LocalizeAndLoadImages()
        {
            if (tbrCompareTrendToolbar == null)
                return;
            if (tbrCompareTrendToolbar.Tag != null)
                return;
            img16x16.Images.Clear();
            img24x24.Images.Clear();

            img16x16.Images.Add("ClipboardTrend", ResourceLoaderGra.GetBitmap("ClipboardTrend_16x16"));
            img24x24.Images.Add("ClipboardTrend", ResourceLoaderGra.GetBitmap("ClipboardTrend_24x24"));

            // Bundles both icon sizes on the toolbar's Tag so the 16x16 or 24x24 set can be picked
            // later.
            ToolBarIcons tagInfo = new ToolBarIcons(img16x16, img24x24);
            tbrCompareTrendToolbar.Tag = tagInfo;

            tsbCopyTrend.Text = ResourceLoaderStr.GetString("tsbCopyTrendText");
            tsbCopyTrend.ToolTipText = ResourceLoaderStr.GetString("tsbCopyTrendToolTipText");

            tbrCompareTrendToolbar.ImageList = this.img16x16;
            tsbCopyTrend.ImageKey = "ClipboardTrend";
        }

        /// <summary>
        /// GetTrendToCompare passes the result to MakeTrendTransferDO, so copying needs a derived
        /// page that overrides this; the base version throws.
        /// </summary>
        protected virtual MachineNode GetCurrentMachine()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        protected virtual void CreateAdditionalTrendCommands()
        {
            // Clearing first means an override must call this base version before adding its own
            // commands, or they would be removed.
            m_PageCmdController.Commands.Clear();

            Command cmd;

            cmd = new Command("DPCompareTrendSource.CopyTrend",
                new Command.ExecuteHandler(CopyTrendCmdExecuteHandler),
                new Command.UpdateHandler(CopyTrendCmdUpdateHandler));
            this.m_PageCmdController.Commands.Add(cmd);
            // Binding the button to the command lets the update handler drive its enabled state.
            cmd.CommandInstances.Add(tsbCopyTrend);
        }

        protected void MergeToolBarWithChild(ToolStrip childToolBar)
        {
            if ((childToolBar == null) || (tbrCompareTrendToolbar == null))
                return;
            // Moves the child's items into this page's toolbar and then lays that toolbar out
            // again.
            ToolBarTools.MergeToolStrips(childToolBar, tbrCompareTrendToolbar);
            ToolBarTools.SetupToolbar(tbrCompareTrendToolbar, 0);
        }

        /// <summary>
        /// Used for the enabled state, so it also requires the viewer control to be created and
        /// visible, which GetTrendToCompare does not check.
        /// </summary>
        private bool HasTrendToCompare()
        {
            if (m_tv == null)
                return false;
            if (!m_tv.IsControlCreated())
                return false;
            if (!m_tv.IsControlVisible())
                return false;

            TrendHandlerDO trendHandlerDO;
            if (!m_tv.GetCurrentTrend(out trendHandlerDO))
                return false;
            // A trend with zero values counts as nothing to copy.
            if (trendHandlerDO.TrendValueCount == 0)
                return false;

            return true;
        }

        private TrendTransferDO GetTrendToCompare()
        {
            if (m_tv == null)
                return null;

            TrendHandlerDO trendHandlerDO;
            List<KeyValuePair<DateTime, float>> trendPoints;
            if (!m_tv.GetCurrentTrend(out trendHandlerDO, out trendPoints))
                return null;

            if (trendHandlerDO.TrendValueCount == 0)
                return null;

            if (m_CompareTrendDataSource == null)
            {
                m_CompareTrendDataSource = new CompareTrendDataSource();
            }

            return m_CompareTrendDataSource.MakeTrendTransferDO(trendHandlerDO, trendPoints, GetCurrentMachine());
        }

        private void CopyTrendCmdExecuteHandler(Command cmd)
        {
            try
            {
                TrendTransferDO trendTransferDO = GetTrendToCompare();
                if (trendTransferDO != null)
                {
                    // The transfer object is placed on the clipboard; a null result leaves the
                    // clipboard unchanged.
                    Clipboard.SetDataObject(trendTransferDO);
                }
            }
            catch (VDException ex)
            {
                MainForm.TreatVDException(ex);
            }
        }

        private void CopyTrendCmdUpdateHandler(Command cmd)
        {
            cmd.Enabled = HasTrendToCompare();
        }

    }


}
