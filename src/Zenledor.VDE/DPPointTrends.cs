/*
 * Shows trends for one measurement point in channel tabs, with toolbar commands to jump to the
 * point's spectrum and to toggle a shaft centerline window. LoadDataFrom stores the point, caches
 * whether the shaft window may be offered, and rebuilds the tabs. Showing a tab creates the trend
 * viewer worker m_tv on first use and reuses it afterwards. Each shown tab initializes m_tv for
 * its channel and the user's time interval, then builds trend correlations from its data. Hiding a
 * tab or freeing data disposes the correlations and writes the viewer settings back into per-user
 * byte arrays. The command update handlers read m_tv state to set visibility and enabled state.
 */
#region Using directives
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using Zenledor.AstdGUITools;
using Zenledor.DomainObjects;
using Zenledor.VDEaxTndVO;
using Zenledor.VDEConnectivity;
using Zenledor.VDEFacade;
using Zenledor.VDEHModel;
using Zenledor.VDEReports;
using Zenledor.VDETrendCorrelations;

#endregion

namespace Zenledor.VDE
{
    internal class DPPointTrends : DPCorrelationTrendSource
    {
        public static String CaptionResName = "DPTrendsText";
        public static String IconResName = "Trends";

        /// <summary>
        /// Point shown by the page; null until LoadDataFrom receives a PointNode, and cleared again
        /// at the end of FreeDataLoaded.
        /// </summary>
        PointNode m_PointNodeLoaded;
        /// <summary>
        /// Cached result of ShaftCLWindow.CanShowForPoint for the loaded point; sets the shaft
        /// button's visibility and gates reloading the shaft window when a tab is shown.
        /// </summary>
        bool m_CanShowShaftCL;

        private System.ComponentModel.IContainer components;
        private PointChannelTabs pointChannelTabs;
        private ToolStrip tbrPointTrendToolbar;
        private ToolStripButton tsbTrendGotoSpectrum;
        private ImageList img16x16;
        private ImageList img24x24;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripButton tsbShowShaftCL;

        /// <summary>
        /// Order matters: the designer controls must exist before commands bind to the toolbar
        /// buttons, and their text and images are set before the toolbar is merged into the child
        /// toolbar.
        /// </summary>
        public DPPointTrends()
            : base()
        {
            InitializeComponent();
            CreateAdditionalTrendCommands();
            LocalizeAndLoadImages();
            MergeToolBarWithChild(tbrPointTrendToolbar);
        }

        /// <summary>
        /// Key for the shared viewer properties: the parent machine's identifier for out-of-route
        /// points, otherwise the identifier of the parent machine element's model, so points under
        /// the same key share one settings blob.
        /// </summary>
        private Guid UserPropNodeId
        {
            get
            {
                if (m_PointNodeLoaded is OutRoutePointNode)
                    return ((OutRoutePointNode)m_PointNodeLoaded).ParentMachine.Identifier;
                else
                    return m_PointNodeLoaded.ParentMachineElement.Model.Identifier;
            }
        }
        /// <summary>
        /// Opaque viewer properties keyed by UserPropNodeId; handed to PrepareControl and written
        /// back by SaveTrendViewerSettings.
        /// </summary>
        private Byte[] CurrentTndvoUserProp
        {
            get { return ModeWindow1DB.CurrentDBUserSettings.TndVOUserProps[UserPropNodeId]; }
            set { ModeWindow1DB.CurrentDBUserSettings.TndVOUserProps[UserPropNodeId] = value; }
        }
        /// <summary>
        /// Checkbox state keyed per point through MachinePointUniqueIdGenerator, so unlike the
        /// properties above it is not shared between points.
        /// </summary>
        private Byte[] CurrentTndvoCheckboxes
        {
            get { return ModeWindow1DB.CurrentDBUserSettings.TndVOCheckboxesPoint[DatabaseUserSettings.MachinePointUniqueIdGenerator(m_PointNodeLoaded)]; }
            set { ModeWindow1DB.CurrentDBUserSettings.TndVOCheckboxesPoint[DatabaseUserSettings.MachinePointUniqueIdGenerator(m_PointNodeLoaded)] = value; }
        }

        protected override MachineNode GetCurrentMachine()
        {
            return m_PointNodeLoaded.ParentMachine;
        }

        /// <summary>
        /// Returns early while the toolbar field is still null, and once Tag holds the
        /// ToolBarIcons, so the images and texts are loaded only once per toolbar.
        /// </summary>
        protected override void LocalizeAndLoadImages()
        {
            base.LocalizeAndLoadImages();

            if (tbrPointTrendToolbar == null)
                return;
            if (tbrPointTrendToolbar.Tag != null)
                return;

            // Designer-added images are removed so that the keyed entries below are the only ones
            // in each list.
            img16x16.Images.Clear();
            img24x24.Images.Clear();

            // Each image is added under the same key to both lists, so an ImageKey resolves
            // whichever list size the toolbar uses.
            img16x16.Images.Add("TndToSpec", ResourceLoaderGra.GetBitmap("TndToSpec_16x16"));
            img24x24.Images.Add("TndToSpec", ResourceLoaderGra.GetBitmap("TndToSpec_24x24"));

            img16x16.Images.Add("ShaftCL", ResourceLoaderGra.GetBitmap("ShaftCL_16x16"));
            img24x24.Images.Add("ShaftCL", ResourceLoaderGra.GetBitmap("ShaftCL_24x24"));

            // The icons object stored in Tag doubles as the marker tested by the early return
            // above.
            Zenledor.VDECommonGUI.ToolBarIcons icons = new Zenledor.VDECommonGUI.ToolBarIcons(img16x16, img24x24);
            tbrPointTrendToolbar.Tag = icons;
            tbrPointTrendToolbar.ImageList = img16x16;

            tsbTrendGotoSpectrum.Text = ResourceLoaderStr.GetString("tsbTrendGotoSpectrumText");
            tsbTrendGotoSpectrum.ToolTipText = ResourceLoaderStr.GetString("tsbTrendGotoSpectrumToolTip");
            tsbTrendGotoSpectrum.ImageKey = "TndToSpec";

            tsbShowShaftCL.Text = ResourceLoaderStr.GetString("tsbShowShaftCLText");
            tsbShowShaftCL.ToolTipText = ResourceLoaderStr.GetString("tsbShowShaftCLToolTip");
            tsbShowShaftCL.ImageKey = "ShaftCL";
        }

        /// <summary>
        /// Each command is added to the page controller and bound to its toolbar button; its update
        /// handler sets Visible, Enabled and Checked, and its execute handler does the work.
        /// </summary>
        protected override void CreateAdditionalTrendCommands()
        {
            base.CreateAdditionalTrendCommands();

            Command cmd;

            m_PageCmdController.Commands.Add(cmd = new Command("TrendGotoSpectrum",
                new Command.ExecuteHandler(TrendGotoSpectrumCmdExecuteHandler),
                new Command.UpdateHandler(TrendGotoSpectrumCmdUpdateHandler)));
            cmd.CommandInstances.Add(tsbTrendGotoSpectrum);

            m_PageCmdController.Commands.Add(cmd = new Command("ShowShaftCL",
                new Command.ExecuteHandler(ShowShaftCLCmdExecuteHandler),
                new Command.UpdateHandler(ShowShaftCLCmdUpdateHandler)));
            cmd.CommandInstances.Add(tsbShowShaftCL);

        }

        /// <summary>
        /// Hiding the page hides the shaft centerline window but leaves its data loaded.
        /// </summary>
        protected override void OnVisibleChanged(System.EventArgs e)
        {
            if (!this.Visible)
            {
                ShaftCLWindow.HideWin();
            }
            base.OnVisibleChanged(e);
        }

        public override void LoadDataFrom(Object dataObject)
        {
            // An argument that is not a PointNode leaves the field null, and the method returns
            // without touching tabs or subscribing.
            m_PointNodeLoaded = dataObject as PointNode;

            if (m_PointNodeLoaded == null) return;

            m_CanShowShaftCL = ShaftCLWindow.CanShowForPoint(m_PointNodeLoaded);


            // Only out-of-route points carry a signal type; all other points get Undefined.
            OutRoutePointNode outPoint = m_PointNodeLoaded as OutRoutePointNode;
            pointChannelTabs.SetSignalType(outPoint == null ? SignalTypes.Undefined : outPoint.SignalType);

            pointChannelTabs.RenewTabPages(m_PointNodeLoaded);

            // Each call must be matched by FreeDataLoaded, which removes this handler; a delegate
            // made from the same method compares equal, so removing it through a new instance
            // works.
            ModeWindow1DB.CurrentDBUserSettings.TimeIntervalChanged += new EventHandler<EventArgs>(TimeIntervalChangedEventHandler);
        }
        /// <summary>
        /// Shaft data is freed even when no point is loaded; the rest runs only for a loaded point.
        /// </summary>
        public override void FreeDataLoaded()
        {
            ShaftCLWindow.FreeData();

            if (m_PointNodeLoaded == null) return;

            ModeWindow1DB.CurrentDBUserSettings.TimeIntervalChanged -= new EventHandler<EventArgs>(TimeIntervalChangedEventHandler);
            if (m_TrendCorrelations != null)
            {
                m_TrendCorrelations.Dispose();
                m_TrendCorrelations = null;
            }
            // Must run before the point is cleared, because the settings setters compute their
            // keys from m_PointNodeLoaded.
            SaveTrendViewerSettings();
            m_PointNodeLoaded = null;
        }

        public override void ObjectRenamed(String newName)
        {
            pointChannelTabs.RenewTabPages(m_PointNodeLoaded);
        }

        /// <summary>
        /// The viewer's events are removed before DestroyControl so no callbacks reach the page
        /// afterwards; the shared worker lives until this call.
        /// </summary>
        public override void BeforeDestroy()
        {
            ShaftCLWindow.HideWin();
            ShaftCLWindow.FreeData();

            if (m_tv != null)
            {
                m_tv.CurrentTimeRangeChanged -= new EventHandler<TrendViewerWorkerBase.CurrentTimeRangeChangedEventArgs>(TVCurrentTimeRangeChangedEventHandler);
                m_tv.VDExceptionHandler -= new EventHandler<TrendViewerWorkerBase.VDExceptionEventArgs>(VDExceptionEventHandler);
                m_tv.DestroyControl();
                m_tv = null;
            }

            base.BeforeDestroy();
        }
        private void SaveTrendViewerSettings()
        {
            // A null output keeps the stored value, so a viewer that returns nothing does not
            // erase earlier settings.
            if (m_tv == null) return;

            Byte[] bytesTndvoUserProp;
            Byte[] bytesTndvoCheckboxes;
            m_tv.SaveSettings(out bytesTndvoUserProp, out bytesTndvoCheckboxes);

            if (bytesTndvoUserProp != null)
                CurrentTndvoUserProp = bytesTndvoUserProp;
            if (bytesTndvoCheckboxes != null)
                CurrentTndvoCheckboxes = bytesTndvoCheckboxes;
        }
        private void pointChannelTabs_TabPageShown(object sender, PointChannelTabs.ChannelTabEventArgs e)
        {
            // A tab without data has no channel, so nothing is loaded.
            if (e.TabData == null)
                return;

            try
            {
                // Создание ActiveX

                if (m_tv == null)
                    m_tv = new TrendViewerWorkerPoint(MainForm.CurConnectController);
                // Initialization runs on every shown tab with that tab's channel, direction and
                // the user's time interval; false means nothing to show, so the shaft data is
                // freed and the viewer is not prepared.
                if (!((TrendViewerWorkerPoint)m_tv).InitDataForFamilyForming(m_PointNodeLoaded, e.TabData.СhannelId, e.TabData.DirType,
                    ModeWindow1DB.CurrentDBUserSettings.TimeInterval.Begin, ModeWindow1DB.CurrentDBUserSettings.TimeInterval.End,
                    ModeWindow1DB.CurrentDBUserSettings.ShowModeNamesPointForTrend))
                {
                    ShaftCLWindow.FreeData();
                    return;
                }

                // Clears any message left by an earlier failure before the viewer is placed in the
                // panel.
                DataPage.ShowHideMessageLabel(pointChannelTabs.panViewer, "");

                m_tv.PrepareControl(pointChannelTabs.panViewer, CurrentTndvoUserProp, CurrentTndvoCheckboxes);
                // Removing before adding keeps exactly one subscription, even though the same
                // worker is prepared on every tab show.
                m_tv.CurrentTimeRangeChanged -= new EventHandler<TrendViewerWorkerBase.CurrentTimeRangeChangedEventArgs>(TVCurrentTimeRangeChangedEventHandler);
                m_tv.CurrentTimeRangeChanged += new EventHandler<TrendViewerWorkerBase.CurrentTimeRangeChangedEventArgs>(TVCurrentTimeRangeChangedEventHandler);
                m_tv.VDExceptionHandler -= new EventHandler<TrendViewerWorkerBase.VDExceptionEventArgs>(VDExceptionEventHandler);
                m_tv.VDExceptionHandler += new EventHandler<TrendViewerWorkerBase.VDExceptionEventArgs>(VDExceptionEventHandler);

                // Correlations are rebuilt from the viewer's trend data on each shown tab and
                // disposed when the tab hides.
                m_TrendCorrelations = new TrendCorrelations(m_tv.TrendsDO, GetCurrentMachine(), RefTable.UnitsTables);

                // An open shaft window follows the newly shown channel, or closes when it cannot
                // be shown for it.
                if (ShaftCLWindow.IsShowing())
                {
                    // Raising Idle before the Enabled check is meant to let command states be
                    // refreshed for the newly prepared viewer.
                    Application.RaiseIdle(EventArgs.Empty);

                    if (m_CanShowShaftCL && m_PageCmdController.Commands["ShowShaftCL"].Enabled)
                    {
                        DateTime begin;
                        DateTime end;
                        m_tv.GetCurrentTimeRange(out begin, out end);
                        ShaftCLWindow.ShowAndLoadMainGraph(m_PointNodeLoaded, m_tv.ShaftCentralLine, begin, end, false);
                    }
                    else
                    {
                        ShaftCLWindow.HideWin();
                    }
                }
            }
            catch (Zenledor.VDEaxTndVO.VDETndVOException ex)
            {
                // Viewer failures are shown as text in the panel instead of propagating.
                DataPage.ShowHideMessageLabel(pointChannelTabs.panViewer, ex.Message);
                ShaftCLWindow.FreeData();
            }

        }

        /// <summary>
        /// Runs before the next tab shows, so its PrepareControl reads the settings just saved
        /// here.
        /// </summary>
        private void pointChannelTabs_TabPageHiding(object sender, PointChannelTabs.ChannelTabEventArgs e)
        {
            if (m_TrendCorrelations != null)
            {
                m_TrendCorrelations.Dispose();
                m_TrendCorrelations = null;
            }
            SaveTrendViewerSettings();
        }

        private void TimeIntervalChangedEventHandler(Object sender, EventArgs e)
        {
            // A change of the user's time interval rebuilds the tabs for the loaded point.
            if (m_PointNodeLoaded == null) return;

            pointChannelTabs.RenewTabPages(m_PointNodeLoaded);
        }

        /// <summary>
        /// Selects the signals page in the parent TabControl and asks it for the spectrum of the
        /// current direction and event. The selection is checked afterwards because assigning
        /// SelectedTab can leave a different tab selected.
        /// </summary>
        private void TrendGotoSpectrumCmdExecuteHandler(Command cmd)
        {
            // Перейти к спектру

            TabControl tabControl = this.Parent.Parent as TabControl;
            if (tabControl == null) return;
            PointChannelTabs.ChannelTabData tabData = pointChannelTabs.CurrentTabData;
            // Without tab data the direction passed on is Undefined.
            DirectionTypes dirType = tabData != null ? tabData.DirType : DirectionTypes.Undefined;
            TabPage tabSignals = tabControl.TabPages["Zenledor.VDE.DPPointSignals"];
            tabControl.SelectedTab = tabSignals;
            if (tabControl.SelectedTab != tabSignals) return;
            DPPointSignals dpSigs = tabSignals.Tag as DPPointSignals;
            if (dpSigs != null) dpSigs.ShowSpectrum(dirType, m_tv.EventID);
        }
        /// <summary>
        /// True only when the viewer control exists, is visible, has a current trend, and that
        /// trend's parameter has one of the listed value types.
        /// </summary>
        private bool CanGotoSpectrumOnCurrentTrend()
        {
            if (m_tv == null)
                return false;
            if (!m_tv.IsControlCreated())
                return false;
            if (!m_tv.IsControlVisible())
                return false;

            TrendHandlerDO currentTrend;
            m_tv.GetCurrentTrend(out currentTrend);
            if (currentTrend == null)
                return false;
            ParameterProperties parameter = currentTrend.Parameter;

            return parameter.ParameterValueType == ValueTypes.Acceleration
                || parameter.ParameterValueType == ValueTypes.Displacement
                || parameter.ParameterValueType == ValueTypes.DisplacementPeakToPeak
                || parameter.ParameterValueType == ValueTypes.Envelope
                || parameter.ParameterValueType == ValueTypes.Velocity
                || parameter.ParameterValueType == ValueTypes.SignalAccelerationScale
                || parameter.ParameterValueType == ValueTypes.SignalDisplacementScale
                || parameter.ParameterValueType == ValueTypes.SignalEnvelopeScale
                || parameter.ParameterValueType == ValueTypes.SignalScale
                || parameter.ParameterValueType == ValueTypes.SignalVelocityScale
                || parameter.ParameterValueType == ValueTypes.BitStatus;
        }
        /// <summary>
        /// Below Medium work level the command is hidden and disabled; otherwise it is visible only
        /// when hosted in a TabControl that has the signals page.
        /// </summary>
        private void TrendGotoSpectrumCmdUpdateHandler(Command cmd)
        {
            if (Program.WorkLevel < InterfaceWorkLevel.Medium)
            {
                cmd.Visible = false;
                cmd.Enabled = false;
                return;
            }

            cmd.Visible = this.Parent != null && this.Parent.Parent is TabControl &&
                ((TabControl)this.Parent.Parent).TabPages.ContainsKey("Zenledor.VDE.DPPointSignals");
            cmd.Enabled = CanGotoSpectrumOnCurrentTrend();
        }

        /// <summary>
        /// Toggles the window: an open one is hidden and its data freed; otherwise it loads for the
        /// viewer's current time range. Other exceptions are wrapped in VDException so one handler
        /// treats every failure.
        /// </summary>
        private void ShowShaftCLCmdExecuteHandler(Command cmd)
        {
            MainForm.UseWaitCursorForLongOperation();
            try
            {
                if (ShaftCLWindow.IsShowing())
                {
                    ShaftCLWindow.HideWin();
                    ShaftCLWindow.FreeData();
                    return;
                }
                DateTime begin;
                DateTime end;
                m_tv.GetCurrentTimeRange(out begin, out end);
                ShaftCLWindow.ShowAndLoadMainGraph(m_PointNodeLoaded, m_tv.ShaftCentralLine, begin, end, false);
            }
            catch (VDException ex)
            {
                MainForm.TreatVDException(ex);
            }
            catch (Exception ex)
            {
                MainForm.TreatVDException(new VDException(ex));
            }
        }
        private void ShowShaftCLCmdUpdateHandler(Command cmd)
        {
            cmd.Visible = m_CanShowShaftCL;
            // Enabled needs a created viewer whose shaft centerline has at least one date; Checked
            // mirrors whether the window is open.
            cmd.Enabled = m_tv != null && m_tv.IsControlCreated() && m_tv.ShaftCentralLine != null &&
                m_tv.ShaftCentralLine.Date.Length != 0;
            cmd.Checked = ShaftCLWindow.IsShowing();
        }
        /// <summary>
        /// Keeps an open shaft window in step with the viewer's time range.
        /// </summary>
        private void TVCurrentTimeRangeChangedEventHandler(Object sender, TrendViewerWorkerBase.CurrentTimeRangeChangedEventArgs e)
        {
            if (ShaftCLWindow.IsShowing())
            {
                MainForm.UseWaitCursorForLongOperation();
                DateTime begin;
                DateTime end;
                m_tv.GetCurrentTimeRange(out begin, out end);
                ShaftCLWindow.ShowAndLoadMainGraph(m_PointNodeLoaded, m_tv.ShaftCentralLine, begin, end, false);
            }
        }
        private void VDExceptionEventHandler(Object sender, TrendViewerWorkerBase.VDExceptionEventArgs e)
        {
            MainForm.TreatVDException(e.Exception);
        }

        protected override void Dispose(bool disposing)
        {
            // The container owns the two image lists created in InitializeComponent.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DPPointTrends));
            this.pointChannelTabs = new PointChannelTabs();
            this.tbrPointTrendToolbar = new System.Windows.Forms.ToolStrip();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.tsbTrendGotoSpectrum = new System.Windows.Forms.ToolStripButton();
            this.tsbShowShaftCL = new System.Windows.Forms.ToolStripButton();
            this.img16x16 = new System.Windows.Forms.ImageList(this.components);
            this.img24x24 = new System.Windows.Forms.ImageList(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            this.tbrPointTrendToolbar.SuspendLayout();
            this.SuspendLayout();
            // 
            // pointChannelTabs
            // 
            this.pointChannelTabs.AutoSize = true;
            this.pointChannelTabs.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pointChannelTabs.Location = new System.Drawing.Point(0, 0);
            this.pointChannelTabs.Name = "pointChannelTabs";
            this.pointChannelTabs.Size = new System.Drawing.Size(500, 500);
            this.pointChannelTabs.TabIndex = 0;
            this.pointChannelTabs.TabPageShown += new System.EventHandler<PointChannelTabs.ChannelTabEventArgs>(this.pointChannelTabs_TabPageShown);
            this.pointChannelTabs.TabPageHiding += new System.EventHandler<PointChannelTabs.ChannelTabEventArgs>(this.pointChannelTabs_TabPageHiding);
            // 
            // tbrPointTrendToolbar
            // 
            this.tbrPointTrendToolbar.Dock = System.Windows.Forms.DockStyle.None;
            this.tbrPointTrendToolbar.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripSeparator1,
            this.tsbTrendGotoSpectrum,
            this.tsbShowShaftCL});
            this.tbrPointTrendToolbar.Location = new System.Drawing.Point(170, 224);
            this.tbrPointTrendToolbar.Name = "tbrPointTrendToolbar";
            this.tbrPointTrendToolbar.Size = new System.Drawing.Size(136, 36);
            this.tbrPointTrendToolbar.TabIndex = 1;
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 36);
            // 
            // tsbTrendGotoSpectrum
            // 
            this.tsbTrendGotoSpectrum.Image = ((System.Drawing.Image)(resources.GetObject("tsbTrendGotoSpectrum.Image")));
            this.tsbTrendGotoSpectrum.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbTrendGotoSpectrum.Name = "tsbTrendGotoSpectrum";
            this.tsbTrendGotoSpectrum.Size = new System.Drawing.Size(48, 33);
            this.tsbTrendGotoSpectrum.Text = "Спектр";
            this.tsbTrendGotoSpectrum.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            // 
            // tsbShowShaftCL
            // 
            this.tsbShowShaftCL.Image = ((System.Drawing.Image)(resources.GetObject("tsbShowShaftCL.Image")));
            this.tsbShowShaftCL.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbShowShaftCL.Name = "tsbShowShaftCL";
            this.tsbShowShaftCL.Size = new System.Drawing.Size(70, 33);
            this.tsbShowShaftCL.Text = "Центр вала";
            this.tsbShowShaftCL.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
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
            // DPPointTrends
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tbrPointTrendToolbar);
            this.Controls.Add(this.pointChannelTabs);
            this.Name = "DPPointTrends";
            this.Controls.SetChildIndex(this.pointChannelTabs, 0);
            this.Controls.SetChildIndex(this.tbrPointTrendToolbar, 0);
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            this.tbrPointTrendToolbar.ResumeLayout(false);
            this.tbrPointTrendToolbar.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

    }
}
