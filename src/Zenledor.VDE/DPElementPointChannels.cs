/*
 * Hosts a data page for viewing and editing the measurement channels of one model point through a
 * PointChannelEditor docked into the left panel. LoadDataFrom fills the header labels and fetches
 * the capabilities of the element model's device type. LoadModelPoint then turns those
 * capabilities and the point's channel nodes into the editor's bounds, defaults and data, and the
 * editor layout is restored from a per-user config file. SaveDataTo reads the editor's data back
 * into a ModelPointDO, and ProcessEditedModelPoint applies it to the node tree: missing channels
 * are flagged deleted, matching ones are updated, ones with an empty identifier are added, and the
 * point is committed. The editor's change event marks the page as changed, and the config is
 * written back when data is freed or the page is destroyed.
 */
#pragma warning disable 1591

using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Windows.Forms;

using Zenledor.AstdGUITools;
using Zenledor.DomainObjects;
using Zenledor.VDECommon;
using Zenledor.VDECommonGUI;
using Zenledor.VDEFacade;
using Zenledor.VDEHModel;
using Zenledor.PointEditors;

namespace Zenledor.VDE
{
    sealed internal partial class DPElementPointChannels : DataPage
    {
        #region Fields

        // Current model point being edited.
        private ModelPointNode m_ModelPoint;

        // Point channel editor for direct working with user.
        private PointChannelEditor m_PointChannelEditor;

        // DevicesCapabilities for active device
        private Zenledor.VDECommon.DeviceCapabilities m_DeviceCap;

        /// <summary>
        /// Reference items for every unit the allowed-unit helpers have met, deduplicated by ID and
        /// handed to the editor through LoadUnits. This class only adds entries and never removes
        /// them, so units gathered while an earlier point was loaded stay in the list.
        /// </summary>
        private readonly List<PERefTItem> m_UsedUnits = new List<PERefTItem>();

        // Configuration file name.
        private readonly string m_CfgFileName = Application.LocalUserAppDataPath 
                                              + @"\..\PointEditor.SignalsEditor.cfg";

        #endregion

        #region Constructors
        /// <summary>
        /// <para>Default constructor.</para>
        /// </summary>
        public DPElementPointChannels()
        {
            // The designer controls must exist first: the editor is parented to panel11 and bound
            // to toolbar items, and the report command is attached to tsbReport.
            InitializeComponent();

            CreatePointChannelEditor();
            // Registers the report command with the page's command controller and makes tsbReport
            // one of its instances.
            InitPointChannelsReport();
        }
        #endregion

        #region Overriden properties
        /// <summary>
        /// Return the root toolbar of the datapage.
        /// </summary>
        public override ToolStrip MainToolbar
        {
            get
            {
                // The toolbar is built lazily: on the first read its Tag is empty and receives a
                // ToolBarIcons object made from both image lists, and later reads return the same
                // toolbar with that Tag unchanged.
                if(tbrDataPageToolbar.Tag == null)
                {
                    ToolBarIcons icons = new ToolBarIcons(img16x16, img24x24);
                    tbrDataPageToolbar.Tag = icons;
                }
                return tbrDataPageToolbar;
            }
        }
        #endregion

        #region Overriden methods

        /// <summary>
        /// Localize all visible elements.        
        /// </summary>
        /// <remarks>Always good to call this after changing language program.</remarks>
        protected override void LocalizeAndLoadImages()
        {
            // Both lists are emptied first, so a repeated call rebuilds them from scratch instead
            // of appending to the previous set.
            img16x16.Images.Clear();
            img24x24.Images.Clear();

            foreach (ToolStripItem item in tbrDataPageToolbar.Items)
            {
                if (item is ToolStripSeparator) continue;
                // Item names carry a three-character prefix that is cut off to form the resource
                // key. For example, tsbReport gives Report, so the bitmaps Report_16x16 and
                // Report_24x24 are stored under the key Report, which also becomes the item's
                // ImageKey. A name shorter than three characters would make Substring throw.
                string nm = item.Name.Substring(3);
                img16x16.Images.Add(nm, ResourceLoaderGra.GetBitmap(nm + "_16x16"));
                img24x24.Images.Add(nm, ResourceLoaderGra.GetBitmap(nm + "_24x24"));
                item.ImageKey = nm;
            }
            // This is assigned after the loop; the toolbar resolves each ImageKey set above
            // against this 16x16 list.
            tbrDataPageToolbar.ImageList = img16x16;

            // Uses the same resource name that CaptionResName holds.
            Text = ResourceLoaderStr.GetString("DPElementPointChannels_Caption");

            foreach (ToolStripItem item in tbrDataPageToolbar.Items)
            {
                if (item is ToolStripSeparator) continue;
                // Text and tooltip come from resources named with the same trimmed key plus _Text
                // and _Hint; tsbUndo, for example, reads Undo_Text and Undo_Hint.
                string nm = item.Name.Substring(3) + "_Text";
                string hint = item.Name.Substring(3) + "_Hint";
                item.Text = ResourceLoaderStr.GetString(nm);
                item.ToolTipText = ResourceLoaderStr.GetString(hint);
            }

            // Drop-down items are not in the toolbar's Items collection, so they need their own
            // pass. tsiOrbit, for instance, reads Orbit_Text and Orbit_Hint; separators are
            // skipped here too.
            foreach (ToolStripItem item in tsdAddSignal.DropDownItems)
            {
                if (item is ToolStripSeparator) continue;
                string nm = item.Name.Substring(3) + "_Text";
                string hint = item.Name.Substring(3) + "_Hint";
                item.Text = ResourceLoaderStr.GetString(nm);
                item.ToolTipText = ResourceLoaderStr.GetString(hint);
            }

            // Drop-down items get their images straight from icons rather than through ImageKey.
            // These are the same direction icons the editor receives in LoadImagesToEditor.
            tsiVert.Image = ResourceLoaderGra.GetIcon("DirectionY").ToBitmap();
            tsiHor.Image = ResourceLoaderGra.GetIcon("DirectionX").ToBitmap();
            tsiAxe.Image = ResourceLoaderGra.GetIcon("DirectionZ").ToBitmap();
            tsiOrbit.Image = ResourceLoaderGra.GetIcon("DirectionX-Y").ToBitmap();


            // Reset so that relabeling and reloading images do not count as a user edit.
            IsChanged = false;
        }
        /// <summary>
        /// <para>Load specified model point.</para>
        /// <para>Called when necessary to start data page operation.</para>
        /// </summary>
        /// <param name="dataObject">Model point object from which to load the data.</param>
        public override void LoadDataFrom(object dataObject)
        {
            // Get model point from data object.
            m_ModelPoint = dataObject as ModelPointNode;
            // Anything that is not a ModelPointNode, null included, leaves m_ModelPoint null.
            // SaveDataTo and the report command then do nothing, while the labels and the editor
            // keep whatever they showed before.
            if (m_ModelPoint == null) return;

            // Assign point info.
            lblPointCaption.Text = ResourceLoaderStr.GetString("DPElementModelPointsPoint") + ":";
            lblPointName.Text = m_ModelPoint.MPointProperties.Name;

            // Assign model info.
            lblElelementModelCaption.Text = ResourceLoaderStr.GetString("ElementModel") + ":";
            lblElelementModelName.Text = m_ModelPoint.ElementModel.ElementModelPropertes.Name;

            // Assign device type name
            lblDeviceTypeCaption.Text = ResourceLoaderStr.GetString("DevTypeText") + ":";
            // The short name comes from the reference table when the table knows the type.
            // Otherwise, the first tool strip piece whose DeviceTypeId equals the enum's integer
            // value supplies a localized name. Failing that, the enum member's own name is shown.
            RefTableDeviceTypeBase deviceType =
                RefTable.DeviceTypes.GetDeviceType(m_ModelPoint.ElementModel.ElementModelPropertes.DeviceType);
            if (deviceType != null)
            {
                lblDeviceTypeName.Text = deviceType.DeviceTypeShortName;
            }
            else
            {
                int DT_Type = (int)m_ModelPoint.ElementModel.ElementModelPropertes.DeviceType;
                IToolStripMenuForDevicesCompatible tsFound = DeviceCapabilitiesSupport.GetFirstToolStripPieceFor(x => x.DeviceTypeId.Equals(DT_Type));
                lblDeviceTypeName.Text = tsFound != null ? tsFound.LocalizedDeviceName : m_ModelPoint.ElementModel.ElementModelPropertes.DeviceType.ToString();
            }

            // Assign some properties.
            cboIsSameMeasurements.Checked = m_ModelPoint.ElementModel.ElementModelPropertes.IsSameMeasures;
            lblIsSameMeasurements.Text = ResourceLoaderStr.GetString("chkSameMeasuresText");

            // Get device capabilities.
            m_DeviceCap = DevicesCapabilitiesAll.Get(m_ModelPoint.ElementModel.ElementModelPropertes.DeviceType);

            // Load model point data to the editor.
            LoadModelPoint(m_ModelPoint);

            // Load editor configuration.
            LoadEditorConfig();

            // Finish.
            IsChanged = false;
            
            // Called on every load that reaches this point, after IsChanged is cleared, with the
            // main form as owner.
            DlgChangePointsWarning.ShowIfNeeded(MainForm.TheForm);
        }

        /// <summary>
        /// <para>Save any changes you need.</para>
        /// <para>It is called when necessary to validate and save changes.</para>
        /// <para>Failure to get the data can rise exception.</para>
        /// </summary>
        /// <param name="dataObject">Not used.</param>
        /// <returns>True if save was successful, false otherwise.</returns>
        public override bool SaveDataTo(object dataObject)
        {
            // With nothing loaded there is nothing to write, and this counts as success. Otherwise
            // the result is true as well; failures such as an unknown signal type in
            // ReadModelPointFromEditor or a non-vibration channel in ProcessEditedModelPoint
            // surface as exceptions instead of false.
            if (m_ModelPoint == null) return true;

            // Get model point.
            ModelPointDO modelPoint = ReadModelPointFromEditor();

            // Process model point.
            ProcessEditedModelPoint(modelPoint);

            // Notify of data change.
            OnExternalDataChanged(null);

            return true;
        }

        /// <summary>
        /// Free resources used by data page.
        /// </summary>
        public override void FreeDataLoaded()
        {
            // Save editor config.
            SaveEditorConfig();

            // Free data.
            m_ModelPoint = null;
        }

        /// <summary>
        /// <para>Free data page from the resources.</para>
        /// <para>Called when necessary to destroy datapage.</para>
        /// </summary>
        public override void BeforeDestroy()
        {
            // Save editor config.
            SaveEditorConfig();

            // Destroy point channel editor.
            DestroyPointChannelEditor();

            // Reached after the config has been saved and the editor destroyed. That order matters
            // because SaveEditorConfig reads the config from m_PointChannelEditor, which
            // DestroyPointChannelEditor sets to null.
            base.BeforeDestroy();
        }        
        /// <summary>
        /// Only the point name label follows a rename; the model point and the editor are not
        /// touched.
        /// </summary>
        public override void ObjectRenamed(string newName)
        {
            lblPointName.Text = newName;
        }
        #endregion
        #region Methods

        /// <summary>
        /// Create point channel editor.
        /// </summary>
        private void CreatePointChannelEditor()
        {
            // The editor fills panel11, the left side of the splitter inside panel1, leaving
            // panel12 on the right.
            m_PointChannelEditor = new PointChannelEditor();
            m_PointChannelEditor.Parent = this.panel11;
            m_PointChannelEditor.Dock = DockStyle.Fill;

            // Every data change the editor reports marks the page as changed;
            // DestroyPointChannelEditor removes this handler again.
            m_PointChannelEditor.DataChangedEvent += new PEDataChangedHandler(OnPEDataChanged);

            LoadImagesToEditor();

            // The four add-signal menu items and the delete, undo and redo buttons are each bound
            // to an editor action. DestroyPointChannelEditor unbinds the same seven actions.
            m_PointChannelEditor.BindToAction(PEUserAction.ADD_SIGNAL_VERTICAL, this.tsiVert);
            m_PointChannelEditor.BindToAction(PEUserAction.ADD_SIGNAL_HORIZONTAL, this.tsiHor);
            m_PointChannelEditor.BindToAction(PEUserAction.ADD_SIGNAL_AXIAL, this.tsiAxe);
            m_PointChannelEditor.BindToAction(PEUserAction.ADD_SIGNAL_ORBIT, this.tsiOrbit);
            m_PointChannelEditor.BindToAction(PEUserAction.DELETE_SIGNALS, this.tsbDelete);
            m_PointChannelEditor.BindToAction(PEUserAction.UNDO_SIGNALS, this.tsbUndo);
            m_PointChannelEditor.BindToAction(PEUserAction.REDO_SIGNALS, this.tsbRedo);
        }

        /// <summary>
        /// Init format of report.
        /// </summary>
        private void InitPointChannelsReport()
        {
            // The command pairs an execute handler with an update handler that sets its enabled
            // state.
            Command cmdPointChannelsReport = new Command(@"DPElementPointChannels.PointChannelsReport",
                   PointChannelsReportExecuteHandler, PointChannelsReportUpdateHandler);
            // m_PageCmdController belongs to the base page. Registering tsbReport as an instance
            // of the command is what makes a click on it run PointChannelsReportExecuteHandler.
            m_PageCmdController.Commands.Add(cmdPointChannelsReport);
            cmdPointChannelsReport.CommandInstances.Add(this.tsbReport);
        }

        /// <summary>
        /// Handle command "PointChannels Report".
        /// </summary>
        /// <param name="cmd">Command that calls the function.</param>
        private void PointChannelsReportExecuteHandler(Command cmd)
        {
            // Does nothing until a point is loaded, even though the update handler keeps the
            // button enabled.
            if (m_ModelPoint == null) return;

            // The report is built from all points of the element model, not just this one; if no
            // table comes back, no report is made.
            ModelPointsDO tbl = m_ModelPoint.ElementModel.GetFullElementModelPoints();

            if (tbl == null) return;

            PointReportsCommon.ElementModelPointReportExecuteHandler(m_ModelPoint,
                PointReportsCommon.PointReportType.ChannelsReport, tbl);
        }

        ///<summary></summary>
        private static void PointChannelsReportUpdateHandler(Command cmd)
        {
            // Enable always.
            cmd.Enabled = true;
        }

        /// <summary>
        /// Destroy point channel editor.
        /// </summary>
        private void DestroyPointChannelEditor()
        {
            // A second call finds the field null and does nothing; an editor that has already been
            // disposed is skipped as well.
            if (m_PointChannelEditor != null && !m_PointChannelEditor.IsDisposed)
            {
                // A new delegate for the same method and target compares equal to the one added,
                // so this removes the handler attached in CreatePointChannelEditor.
                m_PointChannelEditor.DataChangedEvent -= new PEDataChangedHandler(OnPEDataChanged);

                m_PointChannelEditor.UnbindFromAction(PEUserAction.ADD_SIGNAL_VERTICAL);
                m_PointChannelEditor.UnbindFromAction(PEUserAction.ADD_SIGNAL_HORIZONTAL);
                m_PointChannelEditor.UnbindFromAction(PEUserAction.ADD_SIGNAL_AXIAL);
                m_PointChannelEditor.UnbindFromAction(PEUserAction.ADD_SIGNAL_ORBIT);
                m_PointChannelEditor.UnbindFromAction(PEUserAction.DELETE_SIGNALS);
                m_PointChannelEditor.UnbindFromAction(PEUserAction.UNDO_SIGNALS);
                m_PointChannelEditor.UnbindFromAction(PEUserAction.REDO_SIGNALS);

                m_PointChannelEditor.Dispose();
                m_PointChannelEditor = null;
            }
        }

/// <summary>
        /// Load icons for editor.
        /// </summary>
        private void LoadImagesToEditor()
        {
            // Wave and envelope signals get their own icons, and the four direction icons match
            // those shown on the add-signal menu items.
            m_PointChannelEditor.LoadImage(PEImage.WAVE, ResourceLoaderGra.GetIcon("WaveChannel").ToBitmap());
            m_PointChannelEditor.LoadImage(PEImage.ENVELOPE, ResourceLoaderGra.GetIcon("Envelope").ToBitmap());

            m_PointChannelEditor.LoadImage(PEImage.DIRECTION_VERTICAL, ResourceLoaderGra.GetIcon("DirectionY").ToBitmap());
            m_PointChannelEditor.LoadImage(PEImage.DIRECTION_HORIZONTAL, ResourceLoaderGra.GetIcon("DirectionX").ToBitmap());
            m_PointChannelEditor.LoadImage(PEImage.DIRECTION_AXIAL, ResourceLoaderGra.GetIcon("DirectionZ").ToBitmap());
            m_PointChannelEditor.LoadImage(PEImage.DIRECTION_ORBIT, ResourceLoaderGra.GetIcon("DirectionX-Y").ToBitmap());

            // Undo, redo, delete and add-signal use the 16x16 bitmaps under the same resource keys
            // that LocalizeAndLoadImages builds for the toolbar items.
            m_PointChannelEditor.LoadImage(PEImage.UNDO, ResourceLoaderGra.GetBitmap("Undo_16x16"));
            m_PointChannelEditor.LoadImage(PEImage.REDO, ResourceLoaderGra.GetBitmap("Redo_16x16"));
            m_PointChannelEditor.LoadImage(PEImage.DELETE, ResourceLoaderGra.GetBitmap("Delete_16x16"));
            m_PointChannelEditor.LoadImage(PEImage.SIGNAL_ADD, ResourceLoaderGra.GetBitmap("AddSignal_16x16"));

            // Setup the Signal Menu
            m_PointChannelEditor.SetupMenu(true, true);
        }

        /// <summary>
        /// Load model point to the editor.
        /// </summary>
        /// <param name="modelPoint">Model point to load.</param>
        private void LoadModelPoint(ModelPointNode modelPoint)
        {
            // These hold the defaults for new signals. When IsSameMeasures is set, every point of
            // the element model is scanned, and the last wave and last envelope signal met in
            // dictionary order supply the properties. Otherwise both stay null and the device
            // defaults below are used.
            WaveProperties waveProperties = null;
            EnvelopeProperties envelopeProperties = null;

            bool isSameBands = modelPoint.ElementModel.ElementModelPropertes.IsSameBands;

            if (modelPoint.ElementModel.ElementModelPropertes.IsSameMeasures)
            {
                foreach (KeyValuePair<Guid, ModelPointNode> modelPointItem in modelPoint.ElementModel.Points)
                {
                    foreach (KeyValuePair<Guid, ChannelNode> t in modelPointItem.Value.Channels)
                    {
                        WaveNode waveSignal = t.Value.Signal as WaveNode;
                        if (waveSignal != null) waveProperties = waveSignal.WProperties;

                        EnvelopeNode envelopeSignal = t.Value.Signal as EnvelopeNode;
                        if (envelopeSignal != null) envelopeProperties = envelopeSignal.EnvelopeProperties;
                    }
                }
            }

            if (!modelPoint.ElementModel.ElementModelPropertes.IsSameMeasures)
            {
                if (waveProperties != null)
                    waveProperties.Identifier = Guid.Empty;
                if (envelopeProperties != null)
                    envelopeProperties.Identifier = Guid.Empty;
            }

            // Bounds and defaults are built from m_DeviceCap, which LoadDataFrom assigns just
            // before calling this method.
            PEChannelBoundsAndDefaultsDO bd = new PEChannelBoundsAndDefaultsDO();

            // X and Y directions are offered only for devices in the Complex group, and orbits
            // only when a point may carry more than one channel.
            bd.DirectionsXYAvailable = m_DeviceCap.DeviceGroup == DeviceGroups.Complex;

            bd.WaveBD = new PEChannelWaveBoundsAndDefaultsDO();
            bd.WaveBD.CanCreateOrbit = m_DeviceCap.MaxChannelsPerPoint > 1;
            // GetAllowedWaveUnits, and GetAllowedEnvelopeUnits further on, also add to
            // m_UsedUnits. That is why LoadUnits is called only after both have run.
            bd.WaveBD.Units = GetAllowedWaveUnits();
            bd.WaveBD.Samples = GetWaveSamplesList();
            bd.WaveBD.HighFrequencies = GetAllowedHighFrequenciesForWave();
            bd.WaveBD.SyncTypes = GetAllowedSyncTypes();
            bd.WaveBD.AvgTypes = GetAllowedAvgTypes();
            bd.WaveBD.AvgMaxNumber = GetMaxAvgNumber();
            // Must follow the Units assignment, because it is built from that list.
            bd.WaveBD.HighFrequenciesRelated = GetPEHighFrequenciesRelated(bd.WaveBD.Units);

            if (waveProperties != null)
            {
                // A copy of the shared signal's properties, so clearing Identifier below leaves
                // that model node's own properties as they are.
                bd.WaveBD.DefaultProperties = (WaveProperties)waveProperties.Clone();
                // Without shared bands, the copied defaults drop their identifier, so a signal
                // created from them does not carry the source signal's identifier.
                if (!isSameBands)
                {
                    bd.WaveBD.DefaultProperties.Identifier = Guid.Empty;
                }
            }
            else
            {
                // No source signal was found, so the defaults come from the device: its default
                // sample count and frequency range, no averaging (one pass, linear, no sync), and
                // the first unit of its default unit group.
                bd.WaveBD.DefaultProperties = new WaveProperties();

                bd.WaveBD.DefaultProperties.Samples = (int)m_DeviceCap.DefaultSamples;
                bd.WaveBD.DefaultProperties.LowFrequency = m_DeviceCap.DefaultLowerFreq;
                bd.WaveBD.DefaultProperties.HighFrequency = m_DeviceCap.DefaultUpperFreq;
                bd.WaveBD.DefaultProperties.AverageAttenuation = 0;
                bd.WaveBD.DefaultProperties.AverageNumber = 1;
                bd.WaveBD.DefaultProperties.AverageSyncType = SyncTypes.None;
                bd.WaveBD.DefaultProperties.AverageType = AverageTypes.Linear;
                bd.WaveBD.DefaultProperties.UnitType = GetDefaultWaveUnit();

                // Spectrum lines are the sample count divided by 2.56, truncated. For example,
                // 1024 samples give 400 lines, 2048 give 800, and 1000 give 390.
                bd.WaveBD.DefaultProperties.Spectrum.Lines = (int)(m_DeviceCap.DefaultSamples / 2.56);
                bd.WaveBD.DefaultProperties.Spectrum.LowFrequency = 10;
                bd.WaveBD.DefaultProperties.Spectrum.HighFrequency = m_DeviceCap.DefaultUpperFreq;
                bd.WaveBD.DefaultProperties.Spectrum.AverageNumber = 1;
                bd.WaveBD.DefaultProperties.Spectrum.AverageSyncType = SyncTypes.None;
                bd.WaveBD.DefaultProperties.Spectrum.AverageType = AverageTypes.Linear;
                bd.WaveBD.DefaultProperties.Spectrum.UnitType = GetDefaultWaveUnit();
                bd.WaveBD.DefaultProperties.Spectrum.WindowType = WindowTypes.Hanning;
            }

            bd.WaveBD.SpectrumWndTypes = GetAllowedSpectrumWindowTypes();
            bd.WaveBD.SpectrumAvgPercents = GetAllAvgPercents();
            bd.WaveBD.SpectrumAvgTypes = GetAllSpectrumAvgTypes();

            // Without envelope support, EnvelopeBD is left unset and only wave bounds reach the
            // editor.
            if (m_DeviceCap.EnvelopeSupported)
            {
                bd.EnvelopeBD = new PEChannelEnvelopeBoundsAndDefaultsDO();
                bd.EnvelopeBD.Units = GetAllowedEnvelopeUnits();
                bd.EnvelopeBD.Samples = GetEnvelopeSamplesList();
                bd.EnvelopeBD.HighFrequencies = GetAllowedHighFrequenciesForEnvelope();
                bd.EnvelopeBD.SyncTypes = GetAllowedSyncTypes();
                bd.EnvelopeBD.Filters = new List<PEFilterDO>();
                // Each row of EnvFilters contributes one filter, taken from its first entry only.
                // Later entries in a row are not read, and an empty row would make the index
                // throw.
                for (int i = 0; i < m_DeviceCap.EnvFilters.Length; i++)
                {
                    PEFilterDO filter = new PEFilterDO();
                    filter.LowFrequency = m_DeviceCap.EnvFilters[i][0].LowFrequency;
                    filter.HighFrequency = m_DeviceCap.EnvFilters[i][0].HighFrequency;
                    bd.EnvelopeBD.Filters.Add(filter);
                }
                bd.EnvelopeBD.SpectrumWndTypes = GetAllowedSpectrumWindowTypes();
                bd.EnvelopeBD.SpectrumAvgPercents = GetAllAvgPercents();
                bd.EnvelopeBD.SpectrumAvgTypes = GetAllSpectrumAvgTypes();

                if (envelopeProperties != null)
                {
                    bd.EnvelopeBD.DefaultProperties = (EnvelopeProperties)envelopeProperties.Clone();
                    if (!isSameBands)
                    {
                        bd.EnvelopeBD.DefaultProperties.Identifier = Guid.Empty;
                    }
                }
                else
                {
                    bd.EnvelopeBD.DefaultProperties = new EnvelopeProperties();

                    // Envelope spectrum lines follow the same rule as waves: 512 default samples
                    // give 200 lines.
                    bd.EnvelopeBD.DefaultProperties.Samples = (int)m_DeviceCap.EnvDefaultSamples;
                    bd.EnvelopeBD.DefaultProperties.LowFrequency = 0;
                    bd.EnvelopeBD.DefaultProperties.HighFrequency = m_DeviceCap.EnvDefaultUpperFreq;
                    bd.EnvelopeBD.DefaultProperties.UnitType = GetDefaultEnvelopeUnit();

                    bd.EnvelopeBD.DefaultProperties.EnvelopeSpectrum.Lines = (int)(m_DeviceCap.EnvDefaultSamples / 2.56);
                    bd.EnvelopeBD.DefaultProperties.EnvelopeSpectrum.LowFrequency = 0;
                    bd.EnvelopeBD.DefaultProperties.EnvelopeSpectrum.HighFrequency = m_DeviceCap.EnvDefaultUpperFreq;
                    bd.EnvelopeBD.DefaultProperties.EnvelopeSpectrum.AverageNumber = 1;
                    bd.EnvelopeBD.DefaultProperties.EnvelopeSpectrum.AverageSyncType = SyncTypes.None;
                    bd.EnvelopeBD.DefaultProperties.EnvelopeSpectrum.AverageType = AverageTypes.Linear;
                    bd.EnvelopeBD.DefaultProperties.EnvelopeSpectrum.UnitType = GetDefaultEnvelopeUnit();
                    bd.EnvelopeBD.DefaultProperties.EnvelopeSpectrum.WindowType = WindowTypes.Hanning;
                    // Every filter in the device's default envelope filter list is added to the
                    // envelope defaults.
                    for (int i = 0; i < m_DeviceCap.EnvDefaultFilter.Length; i++)
                    {
                        bd.EnvelopeBD.DefaultProperties.AddFilter(m_DeviceCap.EnvDefaultFilter[i]);
                    }
                }
            }

            // The editor receives the bounds first, then the reference items (ID, name, short
            // name, abbreviation) for units, average types, directions, sync types and window
            // types, and the channel data last.
            m_PointChannelEditor.SetBD(bd);
            m_PointChannelEditor.LoadUnits(m_UsedUnits.ToArray());
            m_PointChannelEditor.LoadAverageTypes(GetAllAverageTypes());
            m_PointChannelEditor.LoadDirections(GetAllDirectionTypes());
            m_PointChannelEditor.LoadSyncTypes(GetAllSyncTypes());
            m_PointChannelEditor.LoadWindowTypes(GetAllSpectrumWindowTypes());

            // All wave channels of the point are grouped under one PEWaveDO and all envelope
            // channels under one PEEnvelopeDO. Each channel in turn overwrites its group's
            // Properties, so the last channel in dictionary order supplies the signal settings
            // shown. Channels with any other signal kind are left out.
            PEChannelsDO peChannelsDO = new PEChannelsDO();

            peChannelsDO.Properties = modelPoint.MPointProperties;
            peChannelsDO.Signals = new List<PESignalDO>();
            {
                PEWaveDO peWaveDO = new PEWaveDO();
                peWaveDO.Channels = new List<PEChannelDO>();
                PEEnvelopeDO peEnvelopeDO = new PEEnvelopeDO();
                peEnvelopeDO.Channels = new List<PEChannelDO>();
                // m_ModelPoint is the same node as the modelPoint argument in the call from
                // LoadDataFrom.
                foreach (KeyValuePair<Guid, ChannelNode> channelKey in m_ModelPoint.Channels)
                {
                    ChannelNode channelNode = channelKey.Value;
                    WaveNode cnWaveNode = channelNode.Signal as WaveNode;
                    if (cnWaveNode != null)
                    {
                        peWaveDO.Properties = cnWaveNode.WProperties;
                        PEChannelDO peChannelDO = new PEChannelDO();
                        peChannelDO.Properties = channelNode.ChProperties;
                        peWaveDO.Channels.Add(peChannelDO);
                    }
                    else
                    {
                        EnvelopeNode cnEnvelopeNode = channelNode.Signal as EnvelopeNode;
                        if (cnEnvelopeNode != null)
                        {
                            peEnvelopeDO.Properties = cnEnvelopeNode.EnvelopeProperties;
                            PEChannelDO peChannelDO = new PEChannelDO();
                            peChannelDO.Properties = channelNode.ChProperties;
                            peEnvelopeDO.Channels.Add(peChannelDO);
                        }
                    }
                }
                // Empty groups are omitted, so a point with only wave channels produces a single
                // signal entry.
                if (peWaveDO.Channels.Count != 0) peChannelsDO.Signals.Add(peWaveDO);
                if (peEnvelopeDO.Channels.Count != 0) peChannelsDO.Signals.Add(peEnvelopeDO);

                m_PointChannelEditor.SetData(peChannelsDO);
            }
        }

        /// <summary>
        /// Read model point from the editor.
        /// </summary>
        /// <returns>Model point.</returns>
        private ModelPointDO ReadModelPointFromEditor()
        {
            // Get data.
            PEChannelsDO channels = m_PointChannelEditor.GetData();

            // Each editor signal group is flattened into one VibroChannelDO per channel, each
            // paired with a new signal DO that carries the group's properties. For example, a wave
            // group with two channels plus an envelope group with one gives three channels.
            ModelPointDO result = new ModelPointDO();
            result.Properties = channels.Properties;
            foreach (PESignalDO peSignal in channels.Signals)
            {
                foreach (PEChannelDO peChannel in peSignal.Channels)
                {
                    switch (peSignal.SignalType)
                    {
                        case SignalTypes.Velocity:
                            {
                                VibroChannelDO vibroChannel = new VibroChannelDO();
                                vibroChannel.Properties = peChannel.Properties;
                                WaveDO waveDO = new WaveDO();
                                // The Velocity case expects the group to be a PEWaveDO, and the
                                // Envelope case a PEEnvelopeDO.
                                waveDO.Properties = (peSignal as PEWaveDO).Properties;
                                // The signal type is stamped onto the properties from the case
                                // that matched.
                                waveDO.Properties.SignalType = SignalTypes.Velocity;
                                vibroChannel.SignalDO = waveDO;
                                result.Channels.Add(vibroChannel);
                            }
                            break;
                        case SignalTypes.Envelope:
                            {
                                VibroChannelDO vibroChannel = new VibroChannelDO();
                                vibroChannel.Properties = peChannel.Properties;
                                EnvelopeDO envelopeDO = new EnvelopeDO();
                                envelopeDO.Properties = (peSignal as PEEnvelopeDO).Properties;
                                envelopeDO.Properties.SignalType = SignalTypes.Envelope;
                                vibroChannel.SignalDO = envelopeDO;
                                result.Channels.Add(vibroChannel);
                            }
                            break;
                        // Any other signal type aborts the read with ArgumentException, which
                        // SaveDataTo does not catch.
                        default:
                            throw new ArgumentException(@"Unknow signal type.");
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Process the point to make consistant changes.
        /// </summary>
        /// <remarks>Nothing is trip due to contstraints of changes could be implemented here.</remarks>
        /// <param name="modelPoint"></param>
        private void ProcessEditedModelPoint(ModelPointDO modelPoint)
        {
            // First pass, over the existing channel nodes: a node whose identifier is missing from
            // the edited data is flagged IsDeleted and skipped. Otherwise, its matching edited
            // channel overwrites its properties.
            foreach (KeyValuePair<Guid, ChannelNode> channelKey in m_ModelPoint.Channels)
            {
                if (!CheckChannelExists(modelPoint, channelKey.Value.ChProperties.Identifier))
                {
                    channelKey.Value.IsDeleted = true;
                    continue;
                }
                // Each remaining node is cast to VibroChannelNode and compared with every edited
                // channel; only the channel with the same identifier is applied.
                VibroChannelNode vibroChannelNode = (VibroChannelNode)channelKey.Value;
                foreach (ChannelDO channelDO in modelPoint.Channels)
                {
                    if (channelDO.Properties.Identifier != vibroChannelNode.ChProperties.Identifier) continue;
                    // Despite its name, this holds the VibroChannelDO for either signal type; the
                    // case below casts its SignalDO.
                    VibroChannelDO waveDO = (VibroChannelDO)channelDO;
                    switch (channelDO.SignalType)
                    {
                        case SignalTypes.Velocity:
                            {
                                WaveDO waveSignalDO = (WaveDO)waveDO.SignalDO;
                                WaveNode waveSignal = (WaveNode)vibroChannelNode.Signal;
                                vibroChannelNode.ChProperties = channelDO.Properties;
                                waveSignal.WProperties = waveSignalDO.Properties;
                                // Bands and calculated parameters whose unit falls on the other
                                // side of the standard/non-standard split from the wave's unit
                                // take the wave's unit. For example, with a wave in
                                // MillimeterPerSecond (standard), a band whose unit is outside the
                                // IsStandartUnitType list switches both its parameter and band
                                // properties to MillimeterPerSecond. A band already in the
                                // standard set keeps its own unit.
                                Boolean isStandartUnit = IsStandartUnitType(waveSignal.ParamProperties.UnitType);
                                if (waveSignal.Bands != null)
                                {
                                    foreach (BandNode bandNode in waveSignal.Bands.BandNodes)
                                    {
                                        bool isBandStandartUnit = IsStandartUnitType(bandNode.ParamProperties.UnitType);
                                        if ((isStandartUnit && !isBandStandartUnit) ||
                                           (!isStandartUnit && isBandStandartUnit))
                                        {
                                            // Read into a local, changed and assigned back, so the
                                            // change reaches the node through its setter.
                                            ParameterProperties prop = bandNode.ParamProperties;
                                            prop.UnitType = waveSignal.ParamProperties.UnitType;
                                            bandNode.ParamProperties = prop;
                                            BandProperties bandProp = bandNode.BProperties;
                                            bandProp.UnitType = waveSignal.ParamProperties.UnitType;
                                            bandNode.BProperties = bandProp;
                                        }
                                    }
                                }
                                if (waveSignal.CalcParamNodes != null)
                                {
                                    foreach (UniqueCalcParameterNode calcProp in waveSignal.CalcParamNodes)
                                    {
                                        bool isStandartUnitNew = IsStandartUnitType(calcProp.ParamProperties.UnitType);
                                        if ((isStandartUnit && !isStandartUnitNew) ||
                                            (!isStandartUnit && isStandartUnitNew))
                                        {
                                            // The same pattern is used for the calculated
                                            // parameter, applied to both its ParamProperties and
                                            // its Properties.
                                            ParameterProperties prop = calcProp.ParamProperties;
                                            prop.UnitType = waveSignal.ParamProperties.UnitType;
                                            calcProp.ParamProperties = prop;
                                            prop = calcProp.Properties;
                                            prop.UnitType = waveSignal.ParamProperties.UnitType;
                                            calcProp.Properties = prop;
                                        }
                                    }
                                }
                            }
                            break;

                        case SignalTypes.Envelope:
                            {
                                // Envelope channels only take the new channel and envelope
                                // properties; their units are not reconciled.
                                EnvelopeDO envelopeDO = (EnvelopeDO)waveDO.SignalDO;
                                EnvelopeNode envelope = (EnvelopeNode)vibroChannelNode.Signal;
                                vibroChannelNode.ChProperties = channelDO.Properties;
                                envelope.EnvelopeProperties = envelopeDO.Properties;
                            }
                            break;
                    }
                }
            }

            // Second pass: edited channels whose identifier is Guid.Empty are new and are added to
            // the node tree. Those with an identifier were handled in the first pass.
            foreach (ChannelDO channelDO in modelPoint.Channels)
            {
                VibroChannelDO vibroChannelDO = channelDO as VibroChannelDO;
                // Every edited channel must be a VibroChannelDO; otherwise ArgumentException is
                // thrown.
                if (vibroChannelDO == null)
                    throw new ArgumentException("Model point contain not vibrochannel");
                if (vibroChannelDO.Properties.Identifier != Guid.Empty) continue;

                switch (channelDO.SignalType)
                {
                    case SignalTypes.Velocity:
                    case SignalTypes.Envelope:
                        // Both supported types go through the same AddChannel call with the
                        // channel properties, the signal's SProperties and the signal DO. Any
                        // other type raises NotImplementedException.
                        m_ModelPoint.Channels.AddChannel(vibroChannelDO.Properties, vibroChannelDO.SignalDO.SProperties, vibroChannelDO.SignalDO);
                        break;
                    default:
                        throw new NotImplementedException("Unsupported signal type");
                }
            }

            // Commit model point.
            m_ModelPoint.Commit();
        }

        /// <summary>
        /// Test the unit type, if it is true then it is standart filters set else it is user filters set
        /// </summary>
        /// <param name="testedUnitType"></param>
        /// <returns></returns>
        private Boolean IsStandartUnitType(UnitTypes testedUnitType)
        {
            // Returns true for the nine listed units and false for every other UnitTypes value.
            switch (testedUnitType)
            {
                case UnitTypes.Second:
                case UnitTypes.Micrometer:
                case UnitTypes.ProgramDefinedUnit:
                case UnitTypes.USIL3Unit:
                case UnitTypes.MillimeterPerSecond:
                case UnitTypes.Meter:
                case UnitTypes.MetersPerSecondSquared:
                case UnitTypes.Volt:
                case UnitTypes.Ampere:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Check if specified channel exists is the specified model point.
        /// </summary>
        /// <param name="modelPoint">Model point to test.</param>
        /// <param name="channelSettingID">Channel ID to validate.</param>
        /// <returns>True, if channel exists, false otherwise.</returns>
        private static bool CheckChannelExists(ModelPointDO modelPoint, Guid channelSettingID)
        {
            // A linear scan over the edited channels, comparing identifiers with Guid equality.
            foreach (ChannelDO channelDO in modelPoint.Channels)
            {
                if (channelDO.Properties.Identifier == channelSettingID) return true;
            }
            return false;
        }

        /// <summary>
        /// Get allowed average types for signals.
        /// </summary>
        /// <returns>Av. Typeslist.</returns>
        private List<AverageTypes> GetAllowedAvgTypes()
        {
            List<AverageTypes> res = new List<AverageTypes>();

            // Only uniWAVE and uniPROF get an average type (Linear); every other device gets an
            // empty list.
            if (m_DeviceCap.DeviceType == DataSourceTypes.uniWAVE ||
                m_DeviceCap.DeviceType == DataSourceTypes.uniPROF)
            {
                res.Add(AverageTypes.Linear);
            }

            return res;
        }

        /// <summary>
        /// Gets collection of all available avg types.
        /// </summary>
        /// <returns>Array of PE reference table items.</returns>
        private PERefTItem[] GetAllAverageTypes()
        {
            // Each reference item takes the table's TypeID as its ID and the type's Name in all
            // three name fields.
            List<PERefTItem> res = new List<PERefTItem>();

            RefTableAverages avgTable = RefTable.AverageTypes;
            RefTableAverage[] avg = avgTable.GetAllAverages();
            foreach (RefTableAverage type in avg)
            {
                PERefTItem item = new PERefTItem();
                item.ID = (int)type.TypeID;
                item.Name = type.Name;
                item.ShortName = type.Name;
                item.Abbrev = type.Name;

                res.Add(item);
            }
            return res.ToArray();
        }

        /// <summary>
        /// Get allowed synch types for signals.
        /// </summary>
        /// <returns>Synch Types list.</returns>
        private List<SyncTypes> GetAllowedSyncTypes()
        {
            List<SyncTypes> res = new List<SyncTypes>();

            // uniWAVE and uniPROF allow None, Tachometer and Pulse, and uniREX allows None and
            // Tachometer. Any other device gets an empty list.
            if (m_DeviceCap.DeviceType == DataSourceTypes.uniWAVE ||
                m_DeviceCap.DeviceType == DataSourceTypes.uniPROF)
            {
                res.Add(SyncTypes.None);
                res.Add(SyncTypes.Tachometer);
                res.Add(SyncTypes.Pulse);
            }

            if (m_DeviceCap.DeviceType == DataSourceTypes.uniREX)
            {
                res.Add(SyncTypes.None);
                res.Add(SyncTypes.Tachometer);
            }

            return res;
        }

        /// <summary>
        /// Gets collection of all available synch types.
        /// </summary>
        /// <returns>Array of PE reference table items.</returns>
        private PERefTItem[] GetAllSyncTypes()
        {
            // Same mapping as GetAllAverageTypes, applied to the sync table.
            List<PERefTItem> res = new List<PERefTItem>();

            RefTableSyncs syncsTable = RefTable.SyncTypes;
            RefTableSync[] syncs = syncsTable.GetAllSyncs();
            foreach (RefTableSync type in syncs)
            {
                PERefTItem item = new PERefTItem();
                item.ID = (int)type.TypeID;
                item.Name = type.Name;
                item.ShortName = type.Name;
                item.Abbrev = type.Name;

                res.Add(item);
            }
            return res.ToArray();
        }

        /// <summary>
        /// Get allowed Spectrum window types for signals.
        /// </summary>
        /// <returns>Spectrum Window Types list.</returns>
        private static List<WindowTypes> GetAllowedSpectrumWindowTypes()
        {
            // A new list is built on each call, so changing a returned list does not affect later
            // calls.
            return new List<WindowTypes> { WindowTypes.Rectangular, WindowTypes.Hanning, WindowTypes.FlatTop };
        }

        /// <summary>
        /// Gets collection of all window types.
        /// </summary>
        /// <returns>Array of PE reference table items.</returns>
        private PERefTItem[] GetAllSpectrumWindowTypes()
        {
            // Same mapping as GetAllAverageTypes, applied to the window table. Unlike
            // GetAllowedSpectrumWindowTypes, it lists every window the table holds.
            List<PERefTItem> res = new List<PERefTItem>();

            RefTableWindows winTable = RefTable.WindowTypes;
            RefTableWindow[] windows = winTable.GetAllWindows();
            foreach (RefTableWindow type in windows)
            {
                PERefTItem item = new PERefTItem();
                item.ID = (int)type.TypeID;
                item.Name = type.Name;
                item.ShortName = type.Name;
                item.Abbrev = type.Name;

                res.Add(item);
            }

            return res.ToArray();
        }

        /// <summary>
        /// Get all spectrum average types.
        /// </summary>
        /// <returns>Spectrum average types list.</returns>
        private static List<AverageTypes> GetAllSpectrumAvgTypes()
        {
            // A fixed set; unlike GetAllowedAvgTypes, it does not depend on the device.
            return new List<AverageTypes> { AverageTypes.Linear, AverageTypes.RMS, AverageTypes.Max };
        }

        /// <summary>
        /// Get average percents.
        /// </summary>
        /// <returns></returns>
        private static List<int> GetAllAvgPercents()
        {
            // Fixed percentages offered for spectrum averaging: 0, 25, 50 and 75.
            return new List<int> { 0, 25, 50, 75 };
        }

        /// <summary>
        /// Get Max avg number.
        /// </summary>
        private int GetMaxAvgNumber()
        {
            // 256 for uniWAVE and uniPROF, 0 for any other device.
            int AverageNumber_Max = 0;
            if (m_DeviceCap.DeviceType == DataSourceTypes.uniWAVE ||
                m_DeviceCap.DeviceType == DataSourceTypes.uniPROF)
            {
                AverageNumber_Max = 256;
            }
            return AverageNumber_Max;
        }

        /// <summary>
        /// Gets collection of all direction types.
        /// </summary>
        /// <returns>Array of PE reference table items.</returns>
        private PERefTItem[] GetAllDirectionTypes()
        {
            // Directions map their full name, symbol and abbreviation to Name, ShortName and
            // Abbrev.
            List<PERefTItem> res = new List<PERefTItem>();

            RefTableDirections dirsTable = RefTable.DirectionTypes;
            RefTableDirection[] dirs = dirsTable.GetAllDirections();
            foreach (RefTableDirection type in dirs)
            {
                PERefTItem item = new PERefTItem();
                item.ID = (int)type.TypeID;
                item.Name = type.NameFull;
                item.ShortName = type.NameSymbol;
                item.Abbrev = type.NameAbbrev;

                res.Add(item);
            }
            return res.ToArray();
        }

        /// <summary>
        /// Get allowed high frequencies values for waves.
        /// </summary>
        /// <returns>Upper frequencies list.</returns>
        private List<float> GetAllowedHighFrequenciesForWave()
        {
            // Each of the device's upper frequencies is converted to float, keeping the device's
            // order.
            List<float> res = new List<float>();

            foreach (var i in m_DeviceCap.UpperFreqsArray)
            {
                float tFloat = (float)i;
                res.Add(tFloat);
            }

            return res;
        }

        /// <summary>
        /// Get allowed high frequencies values for envelopes.
        /// </summary>
        /// <returns></returns>
        private List<float> GetAllowedHighFrequenciesForEnvelope()
        {
            // The same conversion, applied to the device's envelope upper frequencies.
            List<float> res = new List<float>();

            foreach (var i in m_DeviceCap.EnvUpperFreqsArray)
            {
                float tFloat = (float)i;
                res.Add(tFloat);
            }

            return res;
        }

        /// <summary>
        /// Gets list of wave samples.
        /// </summary>
        /// <returns>List of integers.</returns>
        private List<int> GetWaveSamplesList()
        {
            // The device's sample counts are converted to int in their original order.
            var res = new List<int>();

            var ss = m_DeviceCap.SamplesArray;
            foreach (var s in ss)
            {
                res.Add((int)s);
            }

            return res;
        }

        /// <summary>
        /// Gets list of wave allowed units types.
        /// </summary>
        /// <returns>List of unit types.</returns>
        private List<UnitTypes> GetAllowedWaveUnits()
        {
            // uniWAVE and uniPROF element models with IsSameBands set and IsSameMeasures clear
            // skip the Accel_Veloc_Displacement_Files group. Every other group of the device
            // contributes its units in the current notation, and in all other cases every group
            // does.
            ElementModel elementModel = m_ModelPoint.ElementModel.ElementModelPropertes;
            List<UnitTypes> res = new List<UnitTypes>();

            // Add standard units.
            bool onlyAccVelDispl = false;
            if ((elementModel.DeviceType == DataSourceTypes.uniWAVE || 
                    elementModel.DeviceType == DataSourceTypes.uniPROF) &&
                (elementModel.IsSameBands && !elementModel.IsSameMeasures))
            {
                onlyAccVelDispl = true;
            }

            RefTableUnits allUnits = RefTable.UnitsTables;
            CalcNotations notation = allUnits.GetCurrentNotation();
            foreach (UnitGroups group in m_DeviceCap.UnitGroupsArray)
            {
                if (!onlyAccVelDispl || group != UnitGroups.Accel_Veloc_Displacement_Files)
                {
                    RefTableUnit[] units = allUnits.GetUnits(notation, group);
                    foreach (RefTableUnit unit in units)
                    {
                        // Every unit goes into the returned list, but its reference item is added
                        // to m_UsedUnits only when no entry with the same ID is there yet.
                        res.Add(unit.UnitID);
                        var item = GetPEUnit(unit);
                        bool isFound = false;
                        foreach (PERefTItem peUnit in m_UsedUnits)
                        {
                            if (peUnit.ID != item.ID) continue;
                            isFound = true;
                            break;
                        }
                        if (!isFound)
                        {
                            m_UsedUnits.Add(item);
                        }
                    }
                }
            }

            return res;
        }

        /// <summary>
        /// Get default unit for wave signal.
        /// </summary>
        /// <returns>Unit type.</returns>
        private UnitTypes GetDefaultWaveUnit()
        {
            RefTableUnits allUnits = RefTable.UnitsTables;
            CalcNotations notation = allUnits.GetCurrentNotation();
            // Takes the first unit of the device's default unit group in the current notation; an
            // empty group would make the index throw.
            RefTableUnit[] units = allUnits.GetUnits(notation, m_DeviceCap.DefaultUnitGroup);
            return units[0].UnitID;
        }

        /// <summary>
        /// Gets list of envelope samples.
        /// </summary>
        /// <returns>List of integers.</returns>
        private List<int> GetEnvelopeSamplesList()
        {
            List<int> res = new List<int>();

            // Cast from uint in the default unchecked context; values up to int.MaxValue carry
            // over unchanged.
            uint[] ss = m_DeviceCap.EnvSamplesArray;
            foreach (uint s in ss)
            {
                res.Add((int)s);
            }

            return res;
        }

        /// <summary>
        /// Gets list of envelope allowed units types.
        /// </summary>
        /// <returns>List of unit types.</returns>
        private List<UnitTypes> GetAllowedEnvelopeUnits()
        {
            // Works like GetAllowedWaveUnits but reads only the Envelope group, with the same
            // deduplicated additions to m_UsedUnits.
            List<UnitTypes> res = new List<UnitTypes>();

            // Add standard units.
            RefTableUnits allUnits = RefTable.UnitsTables;
            CalcNotations notation = allUnits.GetCurrentNotation();
            RefTableUnit[] units = allUnits.GetUnits(notation, UnitGroups.Envelope);
            foreach (RefTableUnit unit in units)
            {
                res.Add(unit.UnitID);
                var item = GetPEUnit(unit);
                bool isFound = false;
                foreach (PERefTItem peUnit in m_UsedUnits)
                {
                    if (peUnit.ID != item.ID) continue;
                    isFound = true;
                    break;
                }
                if (!isFound)
                {
                    m_UsedUnits.Add(item);
                }
            }

            return res;
        }

        /// <summary>
        /// Get default unit for envelope signal.
        /// </summary>
        /// <returns>Unit type.</returns>
        private UnitTypes GetDefaultEnvelopeUnit()
        {
            RefTableUnits allUnits = RefTable.UnitsTables;
            CalcNotations notation = allUnits.GetCurrentNotation();
            // Takes the first unit of the Envelope group in the current notation; an empty group
            // would make the index throw.
            RefTableUnit[] units = allUnits.GetUnits(notation, UnitGroups.Envelope);
            return units[0].UnitID;
        }

        /// <summary>
        /// Create PE reference table item for model unit.
        /// </summary>
        /// <remarks>static</remarks>
        /// <param name="unit">Model unit.</param>
        /// <returns>Created unit.</returns>
        private static PERefTItem GetPEUnit(RefTableUnit unit)
        {
            // Both ShortName and Abbrev receive the unit's abbreviation.
            return new PERefTItem
            {
                ID = (int)unit.UnitID,
                Name = unit.UnitName,
                ShortName = unit.UnitNameAbbrev,
                Abbrev = unit.UnitNameAbbrev,
            };
        }

        /// <summary>
        /// Create PE high frequencies related data.
        /// </summary>
        /// <param name="unitTypes">List of all allowed units.</param>
        /// <returns>Created PE high frequencies related data.</returns>
        private PEHighFrequenciesRelatedDO GetPEHighFrequenciesRelated(List<UnitTypes> unitTypes)
        {
            // Without related data from the device, the editor gets null rather than an empty
            // object.
            if (m_DeviceCap.RelatedData510 == null)
                return null;

            var highFreqsRel = new PEHighFrequenciesRelatedDO();

            // For each allowed unit the device lists, every value in each range's array is added
            // together with the unit and that range's key. For example, a unit mapped to key 10
            // with values 1000 and 2000 adds (1000, unit, 10) and (2000, unit, 10). Units without
            // an entry add nothing.
            foreach (UnitTypes type in unitTypes)
            {
                if (m_DeviceCap.RelatedData510.ContainsKey(type))
                {
                    Dictionary<float, float[]> freqRange = m_DeviceCap.RelatedData510[type];
                    foreach (KeyValuePair<float, float[]> range in freqRange)
                    {
                        foreach (float highFreq in range.Value)
                        {
                            float high = (float)highFreq;
                            highFreqsRel.Add(high, type, range.Key);
                        }
                    }
                }
            }
            return highFreqsRel;
        }

        /// <summary>
        /// Try to load editor configuration from file.
        /// </summary>
        private void LoadEditorConfig()
        {
            // The file sits one folder above Application.LocalUserAppDataPath. If it is missing,
            // the editor keeps its current configuration. Otherwise the whole file is read and
            // decoded with the code page named by VDEConstants.UNICODE_UTF8_PAGE_NUMBER, the same
            // one SaveEditorConfig writes with.
            if (File.Exists(m_CfgFileName))
            {
                using (FileStream fs = new FileStream(m_CfgFileName, FileMode.Open))
                {
                    byte[] data = new byte[fs.Length];
                    fs.Read(data, 0, data.Length);
                    fs.Close();

                    m_PointChannelEditor.SetConfig(Encoding.GetEncoding(VDEConstants.UNICODE_UTF8_PAGE_NUMBER).GetString(data));
                }
            }
        }

        /// <summary>
        /// Save editor settings to file.
        /// </summary>
        private void SaveEditorConfig()
        {
            // FileMode.Create makes the file or truncates an existing one, so each save replaces
            // the previous configuration. This is called from both FreeDataLoaded and
            // BeforeDestroy, and it reads from m_PointChannelEditor, so it has to run while the
            // editor still exists.
            using (FileStream fs = new FileStream(m_CfgFileName, FileMode.Create))
            {
                string str = m_PointChannelEditor.GetConfig();
                byte[] data = Encoding.GetEncoding(VDEConstants.UNICODE_UTF8_PAGE_NUMBER).GetBytes(str);

                fs.Write(data, 0, data.Length);
                fs.Close();
            }
        }

        #endregion

        /// <summary>
        /// Handle PE data updated.
        /// </summary>
        /// <param name="sender">Not used.</param>
        /// <param name="e">EventArgs arguments.</param>
        private void OnPEDataChanged(object sender, EventArgs e)
        {
            // Only sets the flag; LoadDataFrom and LocalizeAndLoadImages clear it again when they
            // finish.
            IsChanged = true;
        }
#pragma warning restore 1591
    }
}
