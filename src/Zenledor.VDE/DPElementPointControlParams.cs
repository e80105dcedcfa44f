/*
 * Shows and edits the control parameters of one model point: calculated parameters, spectrum
 * bands, monitoring formulas and their alarm regions, all held in an embedded
 * PointParameterEditor. LoadDataFrom fills the header labels. LoadConstraints then gives the
 * editor its bounds, defaults and unit lists, and GetParametersDO turns the point's first wave
 * channel and first envelope channel into the editor model, whose contents are kept as a snapshot.
 * SaveDataTo reads the editor back, merges it into that snapshot by identifier, flags removed and
 * duplicate items, and passes the result to the point. m_ModelPoint, the snapshot and m_UsedUnits
 * are shared by these steps, and the editor configuration is kept in a file between uses.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Text;
using System.Windows.Forms;
using System.IO;

using Zenledor.AstdGUITools;
using Zenledor.VDEFacade;
using Zenledor.VDECommon;
using Zenledor.VDEHModel;

using Zenledor.DomainObjects;
using Description = Zenledor.DomainObjects.Description;

using Zenledor.PointEditors;
using Zenledor.VDECommonGUI;

namespace Zenledor.VDE
{
    /// <summary>
    /// A data page whose host drives it through its overrides: LoadDataFrom before editing,
    /// SaveDataTo to commit, FreeDataLoaded to release the point and BeforeDestroy before the
    /// control goes away. The editor is built once in the constructor and is only torn down in
    /// BeforeDestroy, so one editor can serve several points loaded one after another.
    /// </summary>
    internal class DPElementPointControlParams : DataPage
    {
        /// <summary>
        /// Resource key of the page title. SaveDataTo also uses it as the caption of the duplicate
        /// question. LocalizeAndLoadImages reads the same key as a literal, so renaming the key
        /// here does not change the page title.
        /// </summary>
        static public string CaptionResName = "DPElementPointControlParams_Title";
        /// <summary>
        /// Icon resource name. It is the same icon that LocalizeAndLoadImages and
        /// LoadImagesToEditor give to parameter items.
        /// </summary>
        static public string IconResName = "ControlParameters";

        /// <summary>
        /// Null until LoadDataFrom receives a ModelPointNode, and null again after FreeDataLoaded.
        /// SaveDataTo and the report command check for null. The constraint, unit and formula
        /// helpers read it without a check, so they must only run while a point is loaded.
        /// </summary>
        private Zenledor.VDEHModel.ModelPointNode m_ModelPoint;
        /// <summary>
        /// Created in the constructor and disposed and set to null in
        /// DeinitializePointParametersEditor. Every method that calls into it, SaveEditorConfig
        /// included, needs it to be alive, which is why BeforeDestroy saves first and tears down
        /// second.
        /// </summary>
        private Zenledor.PointEditors.PointParameterEditor pointParameterEditor;
        /// <summary>
        /// Every unit offered to the editor, with each ID at most once, built by the
        /// GetUnitsDictionary helpers and handed to LoadUnits. It is only appended to and never
        /// cleared, so a later load on the same page also offers units gathered for earlier points.
        /// </summary>
        private readonly List<PERefTItem> m_UsedUnits = new List<PERefTItem>();
        /// <summary>
        /// The file sits one level above the user's local app data folder, so every page of this
        /// kind shares one layout whatever the version folder.
        /// </summary>
        private readonly string m_CfgFileName = Application.LocalUserAppDataPath + "\\..\\" + "PointEditor.ControlParametersEditor.cfg";
        /// <summary>
        /// The editor contents read right after the point was loaded. GetControlParametersForSave
        /// merges into its channel objects and does not copy them, so after a save the snapshot
        /// matches what was handed to the point.
        /// </summary>
        private ModelPointControlParametersDO m_SourceControlParameters = null;
        /// <summary>
        /// Built on the first formula edit and kept for the life of the page, then disposed in
        /// BeforeDestroy.
        /// </summary>
        private MonitoringFormulaEditor m_MFormulaEditor = null;

        /// <summary>
        /// The order matters. InitializeComponent creates panel11 and the toolbar items, and
        /// InitializePointParametersEditor then places the editor in panel11 and binds those items.
        /// InitPointParametersReport adds the report command last.
        /// </summary>
        public DPElementPointControlParams()
        {
            InitializeComponent();
            InitializePointParametersEditor();
            InitPointParametersReport();
        }

        /// <summary>
        /// The toolbar is handed out with a ToolBarIcons object in its Tag, built from both image
        /// lists on the first request. The null test keeps later requests from building a second
        /// one. The lists are passed as objects, so images that LocalizeAndLoadImages loads into
        /// them later are still seen.
        /// </summary>
        public override ToolStrip MainToolbar
        {
            get
            {
                if (tbrDataPageToolbar.Tag == null)
                {
                    ToolBarIcons icons = new ToolBarIcons(img16x16, img24x24);
                    tbrDataPageToolbar.Tag = icons;
                }
                return tbrDataPageToolbar;
            }
        }

        /// <summary>
        /// Resource keys come from control names with the 3-letter prefix removed, for example
        /// tsbCopy gives Copy_16x16, Copy_Text and Copy_Hint. Renaming a control changes its keys.
        /// </summary>
        protected override void LocalizeAndLoadImages()
        {
            // Clearing first lets this method run more than once without adding the same images
            // again.
            img16x16.Images.Clear();
            img24x24.Images.Clear();
            foreach (ToolStripItem item in tbrDataPageToolbar.Items)
            {
                // Separators have no resources, and their names would still be cut by Substring
                // below, so they are skipped.
                if (!(item is ToolStripSeparator))
                {
                    // Every non-separator item name must be at least three characters long, or
                    // Substring throws.
                    string iconName = item.Name.Substring(3);
                    Bitmap bmp16 = ResourceLoaderGra.GetBitmap(iconName + "_16x16");
                    // When a bitmap is missing, nothing is added, but ImageKey is still set below,
                    // so the item simply shows no image from the list.
                    if (bmp16 != null)
                    {
                        img16x16.Images.Add(iconName, bmp16);
                    }
                    Bitmap bmp24 = ResourceLoaderGra.GetBitmap(iconName + "_24x24");
                    if (bmp24 != null)
                    {
                        img24x24.Images.Add(iconName, bmp24);
                    }
                    item.ImageKey = iconName;
                }
            }
            // The toolbar itself draws from the 16-pixel list. The 24-pixel list reaches callers
            // only through the ToolBarIcons that MainToolbar puts in the Tag.
            tbrDataPageToolbar.ImageList = img16x16;

            // Same key as CaptionResName, written out as a literal.
            Text = ResourceLoaderStr.GetString("DPElementPointControlParams_Title");
            foreach (ToolStripItem item in tbrDataPageToolbar.Items)
            {
                if (!(item is ToolStripSeparator))
                {
                    String nameRes = item.Name.Substring(3) + "_Text";
                    String hintRes = item.Name.Substring(3) + "_Hint";
                    item.Text = ResourceLoaderStr.GetString(nameRes);
                    item.ToolTipText = ResourceLoaderStr.GetString(hintRes);
                }
            }
            // Drop-down entries are not in tbrDataPageToolbar.Items, so they get their own pass.
            // Each one gets the same ControlParameters icon.
            foreach (ToolStripItem item in tsbAddParam.DropDownItems)
            {
                if (!(item is ToolStripSeparator))
                {
                    String nameRes = item.Name.Substring(3) + "_Text";
                    String hintRes = item.Name.Substring(3) + "_Hint";
                    item.Text = ResourceLoaderStr.GetString(nameRes);
                    item.ToolTipText = ResourceLoaderStr.GetString(hintRes);
                    item.Image = ResourceLoaderGra.GetIcon("ControlParameters").ToBitmap();
                }
            }
            // This runs after the drop-down loop, which would otherwise overwrite the formula
            // entry's icon with the parameter icon.
            tsiFormula.Image = ResourceLoaderGra.GetIcon("MonitoringFormula").ToBitmap();
            
            // Localizing changes only the page's look, so the page is left marked as unchanged.
            IsChanged = false;
        }

        /// <summary>
        /// The snapshot must be read back from the editor after SetData, not from the node. Save
        /// merges against it by identifier, so the two have to match what the editor holds.
        /// IsChanged is cleared last because loading raises DataChangedEvent.
        /// </summary>
        public override void LoadDataFrom(object dataObject)
        {
            // Any other object, or null, leaves m_ModelPoint null. The page then keeps its old
            // labels and editor contents, and SaveDataTo treats it as having nothing to save.
            m_ModelPoint = dataObject as ModelPointNode;
            if (m_ModelPoint == null)
            {
                return;
            }

            // The caption labels are set again on every load. The name labels show the node's
            // current values, and ObjectRenamed later updates only the point name.
            lblPointCaption.Text = ResourceLoaderStr.GetString("DPElementModelPointsPoint") + ":";
            lblPointName.Text = m_ModelPoint.MPointProperties.Name;
            lblElelementModelCaption.Text = ResourceLoaderStr.GetString("ElementModel") + ":";
            lblElelementModelName.Text = m_ModelPoint.ElementModel.ElementModelPropertes.Name;
            // The check box is disabled in InitializeComponent, so it only shows the element
            // model's IsSameBands flag and is never read back.
            cboIsSameControlParameters.Checked = m_ModelPoint.ElementModel.ElementModelPropertes.IsSameBands;
            lblIsSameControlParameters.Text = ResourceLoaderStr.GetString("chkSameBandsText"); 
            lblDeviceTypeCaption.Text = ResourceLoaderStr.GetString("DevTypeText") + ":";
            
            // The device type name comes from the first of three sources that answers: the
            // reference table, then the device capability definitions, then the enum value's own
            // name.
            RefTableDeviceTypeBase deviceTypeDO = RefTable.DeviceTypes.GetDeviceType(m_ModelPoint.ElementModel.ElementModelPropertes.DeviceType);
            if (deviceTypeDO != null)
            {
                lblDeviceTypeName.Text = deviceTypeDO.DeviceTypeName;
            }
            else
            {
                // The device type is compared as an integer, so the capability lookup finds a
                // definition only when its DeviceTypeId equals that number.
                var DS_Type = (int)m_ModelPoint.ElementModel.ElementModelPropertes.DeviceType;
                var deviceDefinition = DeviceCapabilitiesSupport.GetFirstToolStripPieceFor( x=> x.DeviceTypeId.Equals(DS_Type));
                lblDeviceTypeName.Text = deviceDefinition != null ?
                                         deviceDefinition.LocalizedDeviceName :
                                         m_ModelPoint.ElementModel.ElementModelPropertes.DeviceType.ToString();
            }

            // The constraints must reach the editor before SetData. LoadModelPoint calls them in
            // that order.
            LoadModelPoint(m_ModelPoint);
            
            // сохранение контрольных параметров которые уже загрузились в редактор
            m_SourceControlParameters = ReadControlParametersFromEditor();
            // The editor model carries no point identifier, so it is set on the snapshot here.
            // GetControlParametersForSave then copies it into every result.
            m_SourceControlParameters.ModelPointID = m_ModelPoint.MPointProperties.Identifier;

            // The saved configuration is applied after the data is set. When the file does not
            // exist, the editor keeps its own settings.
            LoadEditorConfig();
            
            IsChanged = false;
        }

        /// <summary>
        /// Returning false cancels the save and keeps the page open. A null m_ModelPoint counts as
        /// nothing to save.
        /// </summary>
        public override bool SaveDataTo(object dataObject)
        {
            // Returning true here lets the host carry on as if the save had worked, though nothing
            // is written.
            if (m_ModelPoint == null)
                return true;

            bool haveDuplicates;
            // The merge already resolves duplicates: new duplicates are removed and stored ones
            // are marked IsToDelete. The question below only asks whether to save that reduced
            // set.
            ModelPointControlParametersDO controlParameters = GetControlParametersForSave(out haveDuplicates);
            if (haveDuplicates)
            {
                DialogResult result = MessageBox.Show(this,
                                                      ResourceLoaderStr.GetString("DPElementModelPoints_ParamDuplicatesQuestion"),
                                                      ResourceLoaderStr.GetString(CaptionResName),
                                                      MessageBoxButtons.YesNo,
                                                      MessageBoxIcon.Question,
                                                      MessageBoxDefaultButton.Button1);
                // Declining leaves both the node and the editor untouched, so the user can fix the
                // duplicates and save again.
                if (result == DialogResult.No)
                    return false;
            }
            // The channel objects passed here belong to m_SourceControlParameters. A second save
            // without reloading therefore merges against what this save produced.
            m_ModelPoint.SetControlParameters(controlParameters);
            return true;
         }

        /// <summary>
        /// Saves the layout before the point is released. SaveEditorConfig needs
        /// pointParameterEditor to be alive.
        /// </summary>
        public override void FreeDataLoaded()
        {
            SaveEditorConfig();
            // The editor is not cleared here, so it still shows the last point until the next
            // LoadDataFrom.
            m_ModelPoint = null;
        }


        /// <summary>
        /// Saves the layout before the editor is disposed, because
        /// DeinitializePointParametersEditor sets it to null.
        /// </summary>
        public override void BeforeDestroy()
        {
            SaveEditorConfig();
            DeinitializePointParametersEditor();
            // The formula editor exists only if a formula was edited on this page, hence the null
            // check.
            if(m_MFormulaEditor != null)
            {
                m_MFormulaEditor.Dispose();
            }
            // The base teardown runs last, after the page's own editor and dialog are gone.
            base.BeforeDestroy();
        }

        /// <summary>
        /// Only the label changes. The snapshot and the editor data do not hold the point name.
        /// </summary>
        public override void ObjectRenamed(string newName)
        {
            lblPointName.Text = newName;
        }

        private void InitializePointParametersEditor()
        {
            // The editor fills panel11, the left-docked panel next to the splitter inside panel1.
            pointParameterEditor = new PointParameterEditor();
            pointParameterEditor.Parent = panel11;
            pointParameterEditor.Dock = DockStyle.Fill;

            // All three handlers are removed in DeinitializePointParametersEditor with matching
            // delegates. A handler added here without removing it there keeps the page referenced
            // by the editor until the editor is disposed.
            pointParameterEditor.DataChangedEvent += new PEDataChangedHandler(OnPEDataChanged);
            pointParameterEditor.EditFormulaEvent += new PEEditFormulaEventHandler(OnPEEditFormula);
            pointParameterEditor.UnhandledExceptionEvent += new PEExceptionHandler(OnPEExceptionHandler);

            // Images and menu setup are loaded before the toolbar bindings below.
            LoadImagesToEditor();

            // Each drop-down entry is tied to the editor action that inserts that kind of
            // parameter, so clicking the entry runs the editor's own command. These sixteen
            // bindings and the seven edit bindings below have matching unbind calls in
            // DeinitializePointParametersEditor. A new binding needs one there too.
            pointParameterEditor.BindToAction(PEUserAction.DataFormAverage, tsiAverage);
            pointParameterEditor.BindToAction(PEUserAction.DataFormPeak, tsiPeak);
            pointParameterEditor.BindToAction(PEUserAction.DataFormPeakPeak, tsiPeakPeak);
            pointParameterEditor.BindToAction(PEUserAction.DataFormCrest, tsiCrest);
            pointParameterEditor.BindToAction(PEUserAction.DataFormKurt, tsiKurtosis);
            pointParameterEditor.BindToAction(PEUserAction.DataFormSkew, tsiSkewness);
            pointParameterEditor.BindToAction(PEUserAction.DataFormEqPeak, tsiEqPeak);
            pointParameterEditor.BindToAction(PEUserAction.DataFormEqPeakPeak, tsiEqPeakPeak);
            pointParameterEditor.BindToAction(PEUserAction.DataFormWaveRms, tsiWaveRms);
            pointParameterEditor.BindToAction(PEUserAction.DataFormAbsBand, tsiAbsoluteBand);
            pointParameterEditor.BindToAction(PEUserAction.DataFormRelBand, tsiRelativeBand);
            pointParameterEditor.BindToAction(PEUserAction.DataFormRelBandPerc, tsiRelativeBandPerc);
            pointParameterEditor.BindToAction(PEUserAction.DataFormRemBand, tsiRemBand);
            pointParameterEditor.BindToAction(PEUserAction.DataFormModFactorPerc, tsiModulFactorPerc);
            pointParameterEditor.BindToAction(PEUserAction.DataFormModFactorHz, tsiModulFactorHz);
            pointParameterEditor.BindToAction(PEUserAction.DataFormFormula, tsiFormula);

            // Edit buttons on the page toolbar drive the editor's clipboard, undo and ordering
            // actions. tsbReport and tsbAddParam are not bound: the report uses a page command,
            // and the drop-down only opens its entries.
            pointParameterEditor.BindToAction(PEUserAction.EditCopy, tsbCopy);
            pointParameterEditor.BindToAction(PEUserAction.EditPaste, tsbPaste);
            pointParameterEditor.BindToAction(PEUserAction.EditDelete, tsbDelete);
            pointParameterEditor.BindToAction(PEUserAction.EditUndo, tsbUndo);
            pointParameterEditor.BindToAction(PEUserAction.EditRedo, tsbRedo);
            pointParameterEditor.BindToAction(PEUserAction.EditMoveUp, tsbMoveUp);
            pointParameterEditor.BindToAction(PEUserAction.EditMoveDown, tsbMoveDown);
        }

        private void InitPointParametersReport()
        {
            // The command pairs the execute handler with an update handler that keeps it enabled,
            // and tsbReport is added as one of the command's instances.
            var cmd = new Command("DPElementPointChannels.PointParametersReport", PointParametersReportExecuteHandler, PointParametersReportUpdateHandler);
            m_PageCmdController.Commands.Add(cmd);
            cmd.CommandInstances.Add(tsbReport);
        }

        private void PointParametersReportExecuteHandler(Command cmd)
        {
            // The button stays enabled without a loaded point, so the handler itself returns
            // early.
            if (m_ModelPoint == null)
            {
                return;
            }
            // A null point list means there is nothing to report, and the command does nothing
            // without a message.
            var mp = m_ModelPoint.ElementModel.GetFullElementModelPoints();
            if (mp == null)
            {
                return;
            }
            PointReportsCommon.ElementModelPointReportExecuteHandler(m_ModelPoint, PointReportsCommon.PointReportType.ParametersReport, mp);
        }

        /// <summary>
        /// Static, and sets Enabled to true in every case. The execute handler is what guards
        /// against having no point.
        /// </summary>
        private static void PointParametersReportUpdateHandler(Command cmd)
        {
            cmd.Enabled = true;
        }

        /// <summary>
        /// Handlers are removed with new delegates of the same target and method, which .NET
        /// matches by equality, so removing them this way works.
        /// </summary>
        private void DeinitializePointParametersEditor()
        {
            // The guard lets this run more than once. After the first call the field is null and
            // later calls do nothing.
            if (pointParameterEditor != null && !(pointParameterEditor.IsDisposed))
            {
                pointParameterEditor.DataChangedEvent -= new PEDataChangedHandler(OnPEDataChanged);
                pointParameterEditor.EditFormulaEvent -= new PEEditFormulaEventHandler(OnPEEditFormula);
                pointParameterEditor.UnhandledExceptionEvent -= new PEExceptionHandler(OnPEExceptionHandler);

                pointParameterEditor.UnbindFromAction(PEUserAction.DataFormAverage);
                pointParameterEditor.UnbindFromAction(PEUserAction.DataFormPeak);
                pointParameterEditor.UnbindFromAction(PEUserAction.DataFormPeakPeak);
                pointParameterEditor.UnbindFromAction(PEUserAction.DataFormCrest);
                pointParameterEditor.UnbindFromAction(PEUserAction.DataFormKurt);
                pointParameterEditor.UnbindFromAction(PEUserAction.DataFormSkew);
                pointParameterEditor.UnbindFromAction(PEUserAction.DataFormEqPeak);
                pointParameterEditor.UnbindFromAction(PEUserAction.DataFormEqPeakPeak);
                pointParameterEditor.UnbindFromAction(PEUserAction.DataFormWaveRms);
                pointParameterEditor.UnbindFromAction(PEUserAction.DataFormAbsBand);
                pointParameterEditor.UnbindFromAction(PEUserAction.DataFormRelBand);
                pointParameterEditor.UnbindFromAction(PEUserAction.DataFormRelBandPerc);
                pointParameterEditor.UnbindFromAction(PEUserAction.DataFormRemBand);
                pointParameterEditor.UnbindFromAction(PEUserAction.DataFormModFactorHz);
                pointParameterEditor.UnbindFromAction(PEUserAction.DataFormModFactorPerc);
                pointParameterEditor.UnbindFromAction(PEUserAction.DataFormFormula);

                pointParameterEditor.UnbindFromAction(PEUserAction.EditCopy);
                pointParameterEditor.UnbindFromAction(PEUserAction.EditPaste);
                pointParameterEditor.UnbindFromAction(PEUserAction.EditDelete);
                pointParameterEditor.UnbindFromAction(PEUserAction.EditUndo);
                pointParameterEditor.UnbindFromAction(PEUserAction.EditRedo);
                pointParameterEditor.UnbindFromAction(PEUserAction.EditMoveUp);
                pointParameterEditor.UnbindFromAction(PEUserAction.EditMoveDown);

                // After Dispose the field is set to null, so SaveEditorConfig and every other
                // editor call must come before this point.
                pointParameterEditor.Dispose();
                pointParameterEditor = null;
            }
        }

        private void OnPEDataChanged(object sender, EventArgs e)
        {
            // Every editor change marks the page as modified. LoadDataFrom clears the flag after
            // loading, because SetData raises this same event.
            IsChanged = true;
        }

        /// <summary>
        /// A single formula editor is built on first use with that event's signal type, then reused
        /// for every later formula on this page, whatever its signal type. If the dialog is not
        /// accepted, Cancel is set, but e.Text still gets whatever is in the editor.
        /// </summary>
        private void OnPEEditFormula(object sender, PEEditFormulaEventArgs e)
        {
            if (m_MFormulaEditor == null)
            {
                // The wait cursor is asked for only when the dialog is first built, not on later
                // edits.
                MainForm.UseWaitCursorForLongOperation();
                // The dialog is tied to the point loaded at the time of the first edit. Its signal
                // type is fixed from then on.
                m_MFormulaEditor = new MonitoringFormulaEditor(m_ModelPoint.Identifier, e.SignalType, false);
            }
            // A null formula from the editor is shown as an empty text.
            m_MFormulaEditor.FormulaText = string.IsNullOrEmpty(e.Text) ? "" : e.Text;
            // The dialog is shown through the editor's service, which controls how it is shown.
            e.Cancel = (e.EditorService.ShowDialog(m_MFormulaEditor) != DialogResult.OK);
            e.Text = m_MFormulaEditor.FormulaText;
        }

        /// <summary>
        /// Editor errors reach MainForm.TreatVDException as VDException. Any other exception is
        /// wrapped first, so MainForm has a single entry point.
        /// </summary>
        static void OnPEExceptionHandler(object sender, Exception e)
        {
            if (e is VDException)
            {
                MainForm.TreatVDException(e as VDException);
            }
            else
            {
                MainForm.TreatVDException(new VDException(e));
            }
        }

        /// <summary>
        /// LoadConstraints reads m_ModelPoint and not its argument, so the field must already hold
        /// the same node.
        /// </summary>
        private void LoadModelPoint(ModelPointNode modelPoint)
        {
            LoadConstraints();
            LoadParameters(modelPoint);
        }

        private void LoadParameters(ModelPointNode modelPoint)
        {
            // A point with no wave channel and no envelope channel yields an empty
            // SignalParameters list.
            PEParametersDO parmDO = GetParametersDO(modelPoint);
            // Adding parameters is disabled when the point has neither a wave nor an envelope
            // channel.
            tsbAddParam.Enabled = (parmDO.SignalParameters.Count != 0);

            // The editor gets objects that share the node's wave and envelope property objects, so
            // edits to those properties can reach the node before any save.
            pointParameterEditor.SetData(parmDO);
        }

        /// <summary>
        /// Builds the editor model from the first wave channel and the first envelope channel only,
        /// and stops once both are found. Any channel that is not a VibroChannelNode throws, even
        /// when the other channels are usable.
        /// </summary>
        private static PEParametersDO GetParametersDO(ModelPointNode modelPoint)
        {
            // Bands and Formulas on both signal objects stay null unless the node has them.
            // CalcParameters is always created.
            PEParametersDO parameters = new PEParametersDO();
            parameters.SignalParameters = new List<PESignalParametersDO>();
            PEWaveParametersDO wave = new PEWaveParametersDO();
            PEEnvelopeParametersDO envelope = new PEEnvelopeParametersDO();
            bool wave_exists = false;
            bool envelope_exists = false;
            // Channel order comes from the dictionary, and it decides which wave and which
            // envelope channel count as first. Later channels of the same signal type are never
            // read.
            foreach (KeyValuePair<Guid, ChannelNode> channelNode in modelPoint.Channels)
            {
                VibroChannelNode vibroChannelNode = channelNode.Value as VibroChannelNode;
                if (vibroChannelNode == null)
                {
                    throw new ArgumentException("Channel is not vibrochannel");
                }

                // A channel holds either a wave or an envelope signal. When neither applies, the
                // channel adds nothing, and the loop goes on.
                WaveNode waveNode = vibroChannelNode.Signal as WaveNode;
                if (waveNode != null && !wave_exists)
                {
                    // The wave and envelope properties here are the node's own objects, not
                    // clones, and the UnitType writes below change the stored node. Band, formula
                    // and calc parameter properties are cloned instead.
                    wave.Properties = waveNode.WProperties;
                    // The wave spectrum unit starts as the wave's own unit and may be replaced
                    // below by a band.
                    wave.Properties.Spectrum.UnitType = waveNode.WProperties.UnitType;
                    
                    if (waveNode.Bands != null)
                    {
                        // wave is filled at most once, so this creates the list exactly once.
                        if (wave.Bands == null)
                        {
                            wave.Bands = new List<PEBandDO>();
                        }
                        foreach (KeyValuePair<Guid, BandNode> bandNode in waveNode.Bands)
                        {
                            // Each band in the node gives one editor band, except relative bands
                            // skipped by the continue statements below.
                            PEBandDO band_item = new PEBandDO();
                            // A band whose value type is the order spectrum sets the spectrum
                            // unit. When several bands do this, the last one wins.
                            if (bandNode.Value.BProperties.ParameterValueType == ValueTypes.vtFNOrderSpectrum)
                            {
                                wave.Properties.Spectrum.UnitType = bandNode.Value.BProperties.UnitType;
                            }
                            // Absolute and remainder bands copy plain BandProperties. Every other
                            // band type goes through the relative branch.
                            switch (bandNode.Value.BProperties.BandType)
                            {
                                case BandTypes.btAbsolute:
                                    BandProperties bProps = bandNode.Value.BProperties;
                                    band_item.Properties = (BandProperties)bProps.Clone();
                                    // The cast requires every band node to be a
                                    // ScalarParameterNode. Otherwise it throws.
                                    band_item.ParamRegions = ConvertRegionsToPERegions(((ScalarParameterNode)bandNode.Value).ParamRegions);
                                    break;
                                case BandTypes.btRemainder:
                                    bProps = bandNode.Value.BProperties;
                                    band_item.Properties = (BandProperties)bProps.Clone();
                                    band_item.ParamRegions = ConvertRegionsToPERegions(((ScalarParameterNode)bandNode.Value).ParamRegions);
                                    break;
                                default:
                                    RelBandNode relBandNode = bandNode.Value as RelBandNode;
                                    // This continue skips to the next band. A relative band that
                                    // lacks RelBandNode or RelBandProperties is left out, not
                                    // added empty.
                                    if (relBandNode == null)
                                        continue;
                                    RelBandProperties relBProps = relBandNode.BProperties as RelBandProperties;
                                    if (relBProps == null)
                                        continue;
                                    band_item.Properties = (RelBandProperties)relBProps.Clone();
                                    band_item.ParamRegions = ConvertRegionsToPERegions(((ScalarParameterNode)relBandNode).ParamRegions);
                                    // The rotation number ties the relative band to one of the
                                    // element model's rotations. LoadConstraints limits it to the
                                    // rotation count.
                                    band_item.RotationNumber = relBandNode.RotationNumber;
                                    // A phase is optional. When present, it travels with the band
                                    // as a calculated parameter that has its own regions.
                                    if (relBandNode.Phase != null)
                                    {
                                        PECalcParameterDO phase_item = new PECalcParameterDO();
                                        phase_item.Properties = (ParameterProperties)relBandNode.Phase.ParamProperties.Clone();
                                        phase_item.ParamRegions = ConvertRegionsToPERegions(((ScalarParameterNode)relBandNode.Phase).ParamRegions);
                                        band_item.Phase = phase_item;
                                    }
                                    break;
                            }
                            wave.Bands.Add(band_item);
                        }
                    }
                    // Remainder links are worked out in a second pass over the finished list. The
                    // lookups still read the node's bands, by the identifier each editor band
                    // copied from its node.
                    if (wave.Bands != null)
                    {
                        foreach (PEBandDO peBand in wave.Bands)
                        {
                            List<int> relBandOrderNumbers = new List<int>();
                            if (peBand.Properties.BandType == BandTypes.btRemainder)
                            {
                                // The lookup reads waveNode.Bands by the band identifier and casts
                                // to RemainBandNode. A remainder band that is not a RemainBandNode
                                // makes rBand null, and the foreach then throws.
                                RemainBandNode rBand = waveNode.Bands[peBand.Properties.Identifier] as RemainBandNode;
                                // Each linked Guid is matched against every band's identifier. A
                                // Guid with no match adds nothing, and two matches add two
                                // numbers. For example, links to bands with order numbers 5 and 3
                                // give the list 3, 5 after the sort below.
                                foreach (Guid relBandGuid in rBand.RelBand)
                                {
                                    foreach (KeyValuePair<Guid, BandNode> bandNode in waveNode.Bands)
                                    {
                                        if (bandNode.Value.ParamProperties.Identifier == relBandGuid)
                                        {
                                            relBandOrderNumbers.Add(bandNode.Value.ParamProperties.OrderNumer);
                                        }
                                    }
                                }
                                // The numbers are sorted so the editor sees relative band
                                // references in ascending order whatever the dictionary order.
                                relBandOrderNumbers.Sort();
                                peBand.RelBandOrderNumbers = relBandOrderNumbers;
                            }
                        }
                    }
                    // Formulas are read from the channel, not the signal, so the wave and envelope
                    // lists each hold that channel's own formulas.
                    if (vibroChannelNode.MonitoringFormulas != null)
                    {
                        if (wave.Formulas == null)
                        {
                            wave.Formulas = new List<PEMonitoringFormulaDO>();
                        }
                        foreach (KeyValuePair<Guid, MonitoringFormulaNode> formulaNode in vibroChannelNode.MonitoringFormulas)
                        {
                            PEMonitoringFormulaDO peFormula = new PEMonitoringFormulaDO();
                            peFormula.Properties = (MonitoringFormulaProperties)formulaNode.Value.MFProperties.Clone();
                            peFormula.ParamRegions = ConvertRegionsToPERegions(((ScalarParameterNode)formulaNode.Value).ParamRegions);
                            wave.Formulas.Add(peFormula);
                        }
                    }
                    // Only calculated parameters that are not null are added, through
                    // AddPECalcParameter.
                    wave.CalcParameters = new List<PECalcParameterDO>();
                    foreach (UniqueCalcParameterNode calcParameterNode in waveNode.CalcParamNodes)
                    {
                        AddPECalcParameter(calcParameterNode, wave.CalcParameters);
                    }
                    // A wave found in an earlier channel than the envelope is listed first.
                    // ReadControlParametersFromEditor keeps this order, and
                    // GetControlParametersForSave later looks channels up by signal type.
                    parameters.SignalParameters.Add(wave);
                    wave_exists = true;
                }

                EnvelopeNode envelopeNode = vibroChannelNode.Signal as EnvelopeNode;
                if (envelopeNode != null && !envelope_exists)
                {
                    // As with the wave, this is the node's own properties object, and the two unit
                    // writes below change the stored node.
                    envelope.Properties = envelopeNode.EnvelopeProperties;
                    // The envelope spectrum unit starts as Gs. A band measuring the modulation
                    // spectrum replaces it, and the last such band wins.
                    envelope.Properties.EnvelopeSpectrum.UnitType = UnitTypes.Gs;
                    
                    if (envelopeNode.ModulationFactors != null)
                    {
                        if (envelope.Bands == null)
                        {
                            envelope.Bands = new List<PEBandDO>();
                        }
                        foreach (KeyValuePair<Guid, BandNode> bandNode in envelopeNode.ModulationFactors)
                        {
                            PEBandDO band_item = new PEBandDO();
                            if (bandNode.Value.BProperties.ParameterValueType == ValueTypes.vtModulationSpectrum)
                            {
                                envelope.Properties.EnvelopeSpectrum.UnitType = bandNode.Value.BProperties.UnitType;
                            }

                            // Only absolute and relative envelope bands are kept. Any other type
                            // goes through the relative branch and is skipped unless it is a
                            // RelBandNode with RelBandProperties.
                            if (bandNode.Value.BProperties.BandType == BandTypes.btAbsolute)
                            {
                                BandProperties bProp = bandNode.Value.BProperties;
                                band_item.Properties = (BandProperties)bProp.Clone();
                                band_item.ParamRegions = ConvertRegionsToPERegions(((ScalarParameterNode)bandNode.Value).ParamRegions);                                
                            }
                            else
                            {
                                RelBandNode relBandNode = bandNode.Value as RelBandNode;
                                if (relBandNode == null)
                                    continue;
                                RelBandProperties relBProps = relBandNode.BProperties as RelBandProperties;
                                if (relBProps == null)
                                    continue;
                                band_item.Properties = (RelBandProperties)relBProps.Clone();
                                band_item.ParamRegions = ConvertRegionsToPERegions(((ScalarParameterNode)relBandNode).ParamRegions);
                                band_item.RotationNumber = relBandNode.RotationNumber;
                                if (relBandNode.Phase != null)
                                {
                                    PECalcParameterDO phase_item = new PECalcParameterDO();
                                    phase_item.Properties = (ParameterProperties)relBandNode.Phase.ParamProperties.Clone();
                                    phase_item.ParamRegions = ConvertRegionsToPERegions(((ScalarParameterNode)relBandNode.Phase).ParamRegions);
                                    band_item.Phase = phase_item;
                                }
                            }
                            envelope.Bands.Add(band_item);
                        }
                    }
                    // The formulas are read from the channel again, so the envelope list has its
                    // own clones, separate from the wave list.
                    if (vibroChannelNode.MonitoringFormulas != null)
                    {
                        if (envelope.Formulas == null)
                        {
                            envelope.Formulas = new List<PEMonitoringFormulaDO>();
                        }
                        foreach (KeyValuePair<Guid, MonitoringFormulaNode> formulaNode in vibroChannelNode.MonitoringFormulas)
                        {
                            PEMonitoringFormulaDO peFormula = new PEMonitoringFormulaDO();
                            peFormula.Properties = (MonitoringFormulaProperties)formulaNode.Value.MFProperties.Clone();
                            peFormula.ParamRegions = ConvertRegionsToPERegions(((ScalarParameterNode)formulaNode.Value).ParamRegions);
                            envelope.Formulas.Add(peFormula);
                        }
                    }
                    envelope.CalcParameters = new List<PECalcParameterDO>();
                    // The envelope offers a single calculated parameter, its crest. A null crest
                    // leaves the list empty.
                    AddPECalcParameter(envelopeNode.Crest, envelope.CalcParameters);
                    parameters.SignalParameters.Add(envelope);
                    envelope_exists = true;
                }

                // Once both signals are filled, the remaining channels are not visited, so a
                // non-vibro channel after that point does not throw.
                if (wave_exists && envelope_exists)
                {
                    break;
                }
            }
            // The result holds zero, one or two signals: at most one wave and at most one
            // envelope.
            return parameters;
        }

        /// <summary>
        /// Cloning the properties keeps editor changes off the node's calculated parameter until
        /// the save hands them back.
        /// </summary>
        private static void AddPECalcParameter(ScalarParameterNode calcParameterNode, ICollection<PECalcParameterDO> peCalcParameters)
        {
            if (calcParameterNode != null)
            {
                PECalcParameterDO peCalcParameter = new PECalcParameterDO();
                peCalcParameter.Properties = (ParameterProperties)calcParameterNode.ParamProperties.Clone();
                peCalcParameter.ParamRegions = ConvertRegionsToPERegions(calcParameterNode.ParamRegions);
                peCalcParameters.Add(peCalcParameter);
            }
        }

        /// <summary>
        /// The keys are fixed PEImage slots. Loading a slot again replaces its image.
        /// </summary>
        private void LoadImagesToEditor()
        {
            pointParameterEditor.LoadImage(PEImage.Envelope, ResourceLoaderGra.GetIcon("Envelope").ToBitmap());
            pointParameterEditor.LoadImage(PEImage.EnvSpectrum, ResourceLoaderGra.GetIcon("EnvSpectrum").ToBitmap());
            pointParameterEditor.LoadImage(PEImage.Formula, ResourceLoaderGra.GetIcon("MonitoringFormula").ToBitmap());
            pointParameterEditor.LoadImage(PEImage.Parameter, ResourceLoaderGra.GetIcon("ControlParameters").ToBitmap());
            pointParameterEditor.LoadImage(PEImage.SigSpectrum, ResourceLoaderGra.GetIcon("SigSpectrum").ToBitmap());
            pointParameterEditor.LoadImage(PEImage.Wave, ResourceLoaderGra.GetIcon("WaveChannel").ToBitmap());
            pointParameterEditor.LoadImage(PEImage.IdDelete, ResourceLoaderGra.GetBitmap("Delete_16x16"));
            pointParameterEditor.LoadImage(PEImage.IdUndo, ResourceLoaderGra.GetBitmap("Undo_16x16"));
            pointParameterEditor.LoadImage(PEImage.IdRedo, ResourceLoaderGra.GetBitmap("Redo_16x16"));
            pointParameterEditor.LoadImage(PEImage.IdCopy, ResourceLoaderGra.GetBitmap("Copy_16x16"));
            pointParameterEditor.LoadImage(PEImage.IdPaste, ResourceLoaderGra.GetBitmap("Paste_16x16"));
            pointParameterEditor.LoadImage(PEImage.IdMoveUp, ResourceLoaderGra.GetBitmap("MoveUp_16x16"));
            pointParameterEditor.LoadImage(PEImage.IdMoveDown, ResourceLoaderGra.GetBitmap("MoveDown_16x16"));
            pointParameterEditor.LoadImage(PEImage.IdDelete, ResourceLoaderGra.GetBitmap("Delete_16x16"));
            pointParameterEditor.LoadImage(PEImage.IdAddSignal, ResourceLoaderGra.GetBitmap("AddSignal_16x16"));
            pointParameterEditor.SetupMenu(true, true);
        }

        /// <summary>
        /// Only each region's properties are cloned, and the editor sees the regions in the
        /// dictionary's order. A null regions node throws at the foreach.
        /// </summary>
        private static List<PEParamRegionDO> ConvertRegionsToPERegions(ParamRegionsNode paramRegions)
        {
            List<PEParamRegionDO> resultConverted = new List<PEParamRegionDO>();

            foreach (KeyValuePair<ParamRegionTypes, ParamRegionNode> paramRegion in paramRegions)
            {
                PEParamRegionDO peParamRegion = new PEParamRegionDO();
                peParamRegion.Properties = (ParamRegionProperties)paramRegion.Value.PRProperties.Clone();
                resultConverted.Add(peParamRegion);
            }
            return resultConverted;
        }

        /// <summary>
        /// This must run before LoadParameters, because the editor needs bounds, defaults and units
        /// before SetData. MaxRotationNumber equals the element model's rotation count, so relative
        /// bands refer to rotations 1 to that count.
        /// </summary>
        private void LoadConstraints()
        {
            // Filled in three steps: point limits here, then the wave part, then the envelope
            // part, before it is handed over in one call.
            PEParamBoundsAndDefaultsDO paramBoundsAndDefaults = new PEParamBoundsAndDefaultsDO();
            // The editor allows at most 48 parameters per point.
            paramBoundsAndDefaults.MaxParametersCount = 48;
            paramBoundsAndDefaults.MaxRotationNumber = m_ModelPoint.ElementModel.Rotations.Count;
            // Both calls set the CanEdit flags and run the unit helpers that fill m_UsedUnits, so
            // they must come before LoadUnits below.
            LoadWaveConstraints(paramBoundsAndDefaults);
            LoadEnvelopeConstraints(paramBoundsAndDefaults);
            pointParameterEditor.SetBD(paramBoundsAndDefaults);

            // The editor's unit list is the union gathered for wave parameters, wave spectrum,
            // envelope parameters and envelope spectrum, each ID at most once.
            pointParameterEditor.LoadUnits(m_UsedUnits.ToArray());
            // The remaining lists come straight from the reference tables and do not depend on the
            // point.
            pointParameterEditor.LoadAverageTypes(GetAllAverageTypes());
            pointParameterEditor.LoadDirections(GetAllDirectionTypes());
            pointParameterEditor.LoadSyncTypes(GetAllSyncTypes());
            pointParameterEditor.LoadWindowTypes(GetAllWindowTypes());
        }

        private void LoadWaveConstraints(PEParamBoundsAndDefaultsDO bounds)
        {
            // The wave editor is enabled when any vibro channel reports a wave signal type.
            // Channels of other kinds are passed over here, unlike in GetParametersDO.
            bool enabledWaveEditor = false;
            foreach (KeyValuePair<Guid, ChannelNode> channel in m_ModelPoint.Channels)
            {
                VibroChannelNode vibroChannel = channel.Value as VibroChannelNode;
                if (vibroChannel == null)
                {
                    continue;
                }
                if (vibroChannel.Signal.SignalType == Zenledor.DomainObjects.SignalTypes.stWave)
                {
                    enabledWaveEditor = true;
                    break;
                }
            }

            bounds.CanEditWaveParams = enabledWaveEditor;
            if (enabledWaveEditor)
            {
                // WaveBD must exist before the unit helper, which writes its ParameterUnits and
                // FormulaUnits.
                bounds.WaveBD = new PEParamSignalBoundsAndDefaultsDO();
                GetUnitsDictionaryForWaveControlParameters(bounds);

                // Each default gets a localized name and its own fresh regions, so changing one
                // default in the editor does not touch another.
                bounds.WaveBD.AverageDefaultProperties = CreateWaveParameterDefaults(ResourceLoaderStr.GetString("DPElementModelPointsParamAverage"), ValueTypes.vtAverage);
                bounds.WaveBD.PeakDefaultProperties = CreateWaveParameterDefaults(ResourceLoaderStr.GetString("DPElementModelPointsParamPeak"), ValueTypes.vtPeak);
                bounds.WaveBD.PeakPeakDefaultProperties = CreateWaveParameterDefaults(ResourceLoaderStr.GetString("DPElementModelPointsParamPkPk"), ValueTypes.vtPeakToPeak);
                bounds.WaveBD.CrestDefaultProperties = CreateWaveParameterDefaults(ResourceLoaderStr.GetString("DPElementModelPointsParamCrest"), ValueTypes.vtCrestFactor);
                bounds.WaveBD.SkewnessDefaultProperties = CreateWaveParameterDefaults(ResourceLoaderStr.GetString("DPElementModelPointsParamSkew"), ValueTypes.vtSkewness);
                bounds.WaveBD.KurtosisDefaultProperties = CreateWaveParameterDefaults(ResourceLoaderStr.GetString("DPElementModelPointsParamKurt"), ValueTypes.vtKurtosis);
                bounds.WaveBD.EqPeakDefaultProperties = CreateWaveParameterDefaults(ResourceLoaderStr.GetString("DPElementModelPointsParamEqPk"), ValueTypes.vtEqPeak);
                bounds.WaveBD.EqPeakPeakDefaultProperties = CreateWaveParameterDefaults(ResourceLoaderStr.GetString("DPElementModelPointsParamEqPkPk"), ValueTypes.vtEqPeakPeak);
                bounds.WaveBD.WaveRmsDefaultProperties = CreateWaveParameterDefaults(ResourceLoaderStr.GetString("DPElementModelPointsParamWaveRms"), ValueTypes.vtWaveRms);
                // The formula default has the value type only to choose its regions. Its unit
                // comes from the wave channel.
                bounds.WaveBD.FormulaDefaultProperties = CreateWaveFormulaDefaults(ResourceLoaderStr.GetString("DPElementModelPointsParamFormula"), ValueTypes.vtMonitoringResult);
                // Each in-band default is a list of three bands (absolute, order in Hz and order
                // in percent) for the same measured quantity.
                bounds.WaveBD.PeakInBandDefaultProperties = CreateWaveBandParameterDefaultsForControlParams(ResourceLoaderStr.GetString("DPElementModelPointsParamPeakInBand"), ValueTypes.vtPeak);
                bounds.WaveBD.PeakPeakInBandDefaultProperties = CreateWaveBandParameterDefaultsForControlParams(ResourceLoaderStr.GetString("DPElementModelPointsParamPkPkInBand"), ValueTypes.vtPeakToPeak);
                bounds.WaveBD.CrestInBandDefaultProperties = CreateWaveBandParameterDefaultsForControlParams(ResourceLoaderStr.GetString("DPElementModelPointsParamCrestInBand"), ValueTypes.vtCrestFactor);
                bounds.WaveBD.SkewnessInBandDefaultProperties = CreateWaveBandParameterDefaultsForControlParams(ResourceLoaderStr.GetString("DPElementModelPointsParamSkewInBand"), ValueTypes.vtSkewness);
                bounds.WaveBD.KurtosisInBandDefaultProperties = CreateWaveBandParameterDefaultsForControlParams(ResourceLoaderStr.GetString("DPElementModelPointsParamKurtInBand"), ValueTypes.vtKurtosis);
                bounds.WaveBD.EqPeakInBandDefaultProperties = CreateWaveBandParameterDefaultsForControlParams(ResourceLoaderStr.GetString("DPElementModelPointsParamEqPkInBand"), ValueTypes.vtEqPeak);
                bounds.WaveBD.EqPeakPeakInBandDefaultProperties = CreateWaveBandParameterDefaultsForControlParams(ResourceLoaderStr.GetString("DPElementModelPointsParamEqPkPkInBand"), ValueTypes.vtEqPeakPeak);

                // SpectrumBD must exist before its units are filled. The four band kinds below are
                // the wave spectrum choices.
                bounds.SpectrumBD = new PEParamSpectrumBoundsAndDefaultsDO();
                GetUnitsDictionaryForWaveSpectrum(bounds);
                bounds.SpectrumBD.AbsBandDefaultProperties = CreateWaveBandDefauls(ResourceLoaderStr.GetString("DPElementModelPointsBandAbsName"), BandTypes.btAbsolute);
                bounds.SpectrumBD.RelHzBandDefaultProperties = CreateWaveBandDefauls(ResourceLoaderStr.GetString("DPElementModelPointsBandRelHzName"), BandTypes.btOrderMultiplierHz);
                bounds.SpectrumBD.RelPercentBandDefaultProperties = CreateWaveBandDefauls(ResourceLoaderStr.GetString("DPElementModelPointsBandRelPercName"), BandTypes.btOrderMultiplierPerc);
                bounds.SpectrumBD.RemainderBandDefaultProperties = CreateWaveBandDefauls(ResourceLoaderStr.GetString("DPElementModelPointsBandRemName"), BandTypes.btRemainder);
            }
        }

        /// <summary>
        /// The envelope spectrum bounds are set even when the point has no envelope channel, unlike
        /// EnvelopeBD, which is left unset in that case.
        /// </summary>
        private void LoadEnvelopeConstraints(PEParamBoundsAndDefaultsDO bounds)
        {
            // Same scan as for the wave, looking for an envelope signal type.
            bool enabledEnvelopeEditor = false;
            foreach (KeyValuePair<Guid, ChannelNode> channel in m_ModelPoint.Channels)
            {
                VibroChannelNode vibroChannel = channel.Value as VibroChannelNode;
                if (vibroChannel == null)
                {
                    continue;
                }
                if (vibroChannel.Signal.SignalType == SignalTypes.stEnvelope)
                {
                    enabledEnvelopeEditor = true;
                    break;
                }
            }
            bounds.CanEditEnvelopeParams = enabledEnvelopeEditor;

            if (enabledEnvelopeEditor)
            {
                // EnvelopeBD is created before the unit helper fills its lists.
                bounds.EnvelopeBD = new PEParamSignalBoundsAndDefaultsDO();
                GetUnitsDictionaryForEnvelopeControlParameters(bounds);

                bounds.EnvelopeBD.CrestDefaultProperties = CreateEnvelopeParameterDefaults(ResourceLoaderStr.GetString("DPElementModelPointsParamCrest"), ValueTypes.vtCrestFactor);
                // The wave formula helper is reused, so the envelope formula default takes its
                // unit from GetWaveUnitType, not from the envelope channel.
                bounds.EnvelopeBD.FormulaDefaultProperties = CreateWaveFormulaDefaults(ResourceLoaderStr.GetString("DPElementModelPointsParamFormula"), ValueTypes.vtMonitoringResult);
                bounds.EnvelopeBD.CrestInBandDefaultProperties = CreateEnvelopeBandParameterDefaults(ResourceLoaderStr.GetString("DPElementModelPointsParamCrestInEnvelopeBand"), ValueTypes.vtCrestFactor);
            }

            bounds.EnvelopeSpectrumBD = new PEParamSpectrumBoundsAndDefaultsDO();
            GetUnitsDictionaryForEnvelopeSpectrum(bounds);
            // The envelope spectrum gets only order bands, in Hz and in percent. No absolute or
            // remainder default is set.
            bounds.EnvelopeSpectrumBD.RelHzBandDefaultProperties = CreateEnvelopeBandDefauls(ResourceLoaderStr.GetString("DPElementModelPointsParamModFactorHz"), BandTypes.btOrderMultiplierHz);
            bounds.EnvelopeSpectrumBD.RelPercentBandDefaultProperties = CreateEnvelopeBandDefauls(ResourceLoaderStr.GetString("DPElementModelPointsParamModFactorPerc"), BandTypes.btOrderMultiplierPerc);
        }

        private PECalcParameterDO CreateWaveParameterDefaults(string defaultName, ValueTypes valueType)
        {
            PECalcParameterDO calcParameter = new PECalcParameterDO();
            calcParameter.ParamRegions = new List<PEParamRegionDO>(0);
            calcParameter.Properties = new ParameterProperties();
            calcParameter.Properties.Name = defaultName;
            // The unit comes from the first wave channel, or m_s2 when there is none.
            calcParameter.Properties.UnitType = GetWaveUnitType();
            calcParameter.Properties.IsCalculated = true;
            calcParameter.ParamRegions = new List<PEParamRegionDO>();
            // The value type decides whether the low levels are enabled, as set out in AddRegions.
            AddRegions(calcParameter.ParamRegions, valueType);
            return calcParameter;
        }

        /// <summary>
        /// Same as the wave version except the unit, which comes from the first envelope channel.
        /// </summary>
        private PECalcParameterDO CreateEnvelopeParameterDefaults(string defaultName, ValueTypes valueType)
        {
            PECalcParameterDO calcParameter = new PECalcParameterDO();
            calcParameter.ParamRegions = new List<PEParamRegionDO>(0);
            calcParameter.Properties = new ParameterProperties();
            calcParameter.Properties.Name = defaultName;
            calcParameter.Properties.UnitType = GetEnvelopeUnitType();
            calcParameter.Properties.IsCalculated = true;
            calcParameter.ParamRegions = new List<PEParamRegionDO>();
            AddRegions(calcParameter.ParamRegions, valueType);
            return calcParameter;
        }

        /// <summary>
        /// Gives three band variants for one measured quantity. The absolute band covers 10 to
        /// 1000. The order band in Hz spans plus or minus 6.25 around rotation 1 times a multiplier
        /// of 1, and the percent order band spans plus or minus 5.
        /// </summary>
        private List<PEBandDO> CreateWaveBandParameterDefaultsForControlParams(string defaultName, ValueTypes valueType)
        {
            // The list order is absolute, then order in Hz, then order in percent. Each band gets
            // its own region list built by AddRegions for the value type.
            List<PEBandDO> peBand = new List<PEBandDO>();

            PEBandDO defAbs = new PEBandDO();
            BandProperties defAbsProp = new BandProperties();
            defAbs.Properties = defAbsProp;
            defAbsProp.BandType = BandTypes.btAbsolute;
            defAbsProp.IsCalculated = true;
            defAbsProp.Name = defaultName;
            defAbsProp.LowBandRange = 10;
            defAbsProp.HighBandRange = 1000;
            defAbsProp.UnitType = GetWaveUnitType();
            defAbsProp.ParameterValueType = valueType;
            defAbs.ParamRegions = new List<PEParamRegionDO>();
            AddRegions(defAbs.ParamRegions, valueType);
            // The absolute default covers a fixed range and needs no rotation. The two order bands
            // below start at rotation 1.
            peBand.Add(defAbs);

            PEBandDO defRelBand = new PEBandDO();
            RelBandProperties defRelBandProp = new RelBandProperties();
            defRelBand.Properties = defRelBandProp;
            defRelBandProp.Name = defaultName;
            defRelBandProp.BandType = BandTypes.btOrderMultiplierHz;
            defRelBandProp.IsCalculated = true;
            defRelBandProp.Name = defaultName;
            defRelBandProp.LowBandRange = 6.25f;
            defRelBandProp.HighBandRange = 6.25f;
            defRelBandProp.UnitType = GetWaveUnitType();
            defRelBandProp.ParameterValueType = valueType;
            defRelBandProp.Multiplier = 1;
            defRelBand.RotationNumber = 1;
            defRelBand.ParamRegions = new List<PEParamRegionDO>();
            AddRegions(defRelBand.ParamRegions, valueType);
            peBand.Add(defRelBand);

            defRelBand = new PEBandDO();
            defRelBandProp = new RelBandProperties();
            defRelBand.Properties = defRelBandProp;
            defRelBandProp.Name = defaultName;
            defRelBandProp.BandType = BandTypes.btOrderMultiplierPerc;
            defRelBandProp.IsCalculated = true;
            defRelBandProp.Name = defaultName;
            defRelBandProp.LowBandRange = 5;
            defRelBandProp.HighBandRange = 5;
            defRelBandProp.UnitType = GetWaveUnitType();
            defRelBandProp.ParameterValueType = valueType;
            defRelBandProp.Multiplier = 1;
            defRelBand.RotationNumber = 1;
            defRelBand.ParamRegions = new List<PEParamRegionDO>();
            AddRegions(defRelBand.ParamRegions, valueType);
            peBand.Add(defRelBand);

            return peBand;
        }

        /// <summary>
        /// Unlike the wave version, only an absolute band is offered for the envelope.
        /// </summary>
        private List<PEBandDO> CreateEnvelopeBandParameterDefaults(string defaultName, ValueTypes valueType)
        {
            List<PEBandDO> peBand = new List<PEBandDO>();
            
            PEBandDO defAbs = new PEBandDO();
            BandProperties defAbsProp = new BandProperties();
            defAbs.Properties = defAbsProp;
            defAbsProp.BandType = BandTypes.btAbsolute;
            defAbsProp.IsCalculated = true;
            defAbsProp.Name = defaultName;
            defAbsProp.LowBandRange = 10;
            defAbsProp.HighBandRange = 1000;
            defAbsProp.UnitType = GetEnvelopeUnitType();
            defAbsProp.ParameterValueType = valueType;
            defAbs.ParamRegions = new List<PEParamRegionDO>();
            AddRegions(defAbs.ParamRegions, valueType);
            peBand.Add(defAbs);
            
            return peBand;
        }     
        
        /// <summary>
        /// A new formula starts with the text "Result = 1", and its regions follow the value type
        /// passed in.
        /// </summary>
        private PEMonitoringFormulaDO CreateWaveFormulaDefaults(string defaultName, ValueTypes valueType)
        {
            PEMonitoringFormulaDO calcParameter = new PEMonitoringFormulaDO();
            calcParameter.ParamRegions = new List<PEParamRegionDO>(0);
            calcParameter.Properties = new MonitoringFormulaProperties();
            calcParameter.Properties.Name = defaultName;
            calcParameter.Properties.UnitType = GetWaveUnitType();
            calcParameter.Properties.Formula = "Result = 1";
            calcParameter.Properties.IsCalculated = true;
            calcParameter.ParamRegions = new List<PEParamRegionDO>();
            AddRegions(calcParameter.ParamRegions, valueType);
            return calcParameter;
        }

        /// <summary>
        /// A band type not handled here returns a PEBandDO with null Properties.
        /// </summary>
        private PEBandDO CreateWaveBandDefauls(string defaultName, BandTypes bandType)
        {
            // The band type chooses both the properties class and the regions. Absolute bands get
            // fixed high levels from AddRegionsToAbsBands, and the other types get limits left
            // unset from AddRegionsToBands.
            PEBandDO peBand = new PEBandDO();
            switch (bandType)
            {
                case BandTypes.btAbsolute:
                    BandProperties defAbsProps = new BandProperties();
                    peBand.Properties = defAbsProps;
                    defAbsProps.BandType = BandTypes.btAbsolute;
                    defAbsProps.IsCalculated = true;
                    defAbsProps.Name = defaultName;
                    defAbsProps.LowBandRange = 10;
                    defAbsProps.HighBandRange = 1000;
                    defAbsProps.UnitType = GetWaveUnitType();
                    peBand.ParamRegions = new List<PEParamRegionDO>();
                    AddRegionsToAbsBands(peBand.ParamRegions);
                    break;
                case BandTypes.btOrderMultiplierHz:
                    // The order bands start at the first rotation with a multiplier of 1. The low
                    // and high ranges are the same, so the band sits evenly around the order
                    // frequency.
                    peBand.RotationNumber = 1;
                    RelBandProperties defRelBandProps = new RelBandProperties();
                    peBand.Properties = defRelBandProps;
                    defRelBandProps.BandType = BandTypes.btOrderMultiplierHz;
                    defRelBandProps.IsCalculated = true;
                    defRelBandProps.Name = defaultName;
                    defRelBandProps.LowBandRange = 6.25f;
                    defRelBandProps.HighBandRange = 6.25f;
                    defRelBandProps.UnitType = GetWaveUnitType();
                    defRelBandProps.Multiplier = 1;
                    peBand.ParamRegions = new List<PEParamRegionDO>();
                    AddRegionsToBands(peBand.ParamRegions);
                    break;
                case BandTypes.btOrderMultiplierPerc:
                    peBand.RotationNumber = 1;
                    defRelBandProps = new RelBandProperties();
                    peBand.Properties = defRelBandProps;
                    defRelBandProps.BandType = BandTypes.btOrderMultiplierPerc;
                    defRelBandProps.IsCalculated = true;
                    defRelBandProps.Name = defaultName;
                    defRelBandProps.LowBandRange = 5;
                    defRelBandProps.HighBandRange = 5;
                    defRelBandProps.UnitType = GetWaveUnitType();
                    defRelBandProps.Multiplier = 1;
                    peBand.ParamRegions = new List<PEParamRegionDO>();
                    AddRegionsToBands(peBand.ParamRegions);
                    break;
                case BandTypes.btRemainder:
                    // The remainder default starts with an empty link list, because
                    // ReadControlParametersFromEditor reads RelBandOrderNumbers of every remainder
                    // band without a null check.
                    peBand.RelBandOrderNumbers = new List<int>();
                    defAbsProps = new BandProperties();
                    peBand.Properties = defAbsProps;
                    defAbsProps.BandType = BandTypes.btRemainder;
                    defAbsProps.IsCalculated = true;
                    defAbsProps.Name = defaultName;
                    defAbsProps.LowBandRange = 10;
                    defAbsProps.HighBandRange = 1000;
                    defAbsProps.UnitType = GetWaveUnitType();
                    peBand.ParamRegions = new List<PEParamRegionDO>();
                    AddRegionsToBands(peBand.ParamRegions);
                    break;
                default:
                    break;
            }
            return peBand;
        }

        /// <summary>
        /// Envelope order bands are set to Gs and to the modulation spectrum value type. Because of
        /// that value type, GetParametersDO takes the envelope spectrum unit from these bands when
        /// the point is loaded again.
        /// </summary>
        private PEBandDO CreateEnvelopeBandDefauls(string defaultName, BandTypes bandType)
        {
            PEBandDO peBand = new PEBandDO();
            switch (bandType)
            {
                case BandTypes.btOrderMultiplierHz:
                    peBand.RotationNumber = 1;
                    RelBandProperties defRelBandProps = new RelBandProperties();
                    peBand.Properties = defRelBandProps;
                    defRelBandProps.BandType = BandTypes.btOrderMultiplierHz;
                    defRelBandProps.IsCalculated = true;
                    defRelBandProps.Name = defaultName;
                    defRelBandProps.LowBandRange = 6.25f;
                    defRelBandProps.HighBandRange = 6.25f;
                    defRelBandProps.UnitType = UnitTypes.Gs;
                    defRelBandProps.Multiplier = 1;
                    defRelBandProps.ParameterValueType = ValueTypes.vtModulationSpectrum;
                    peBand.ParamRegions = new List<PEParamRegionDO>();
                    AddRegionsToBands(peBand.ParamRegions);
                    break;
                case BandTypes.btOrderMultiplierPerc:
                    peBand.RotationNumber = 1;
                    defRelBandProps = new RelBandProperties();
                    peBand.Properties = defRelBandProps;
                    defRelBandProps.BandType = BandTypes.btOrderMultiplierPerc;
                    defRelBandProps.IsCalculated = true;
                    defRelBandProps.Name = defaultName;
                    defRelBandProps.LowBandRange = 5;
                    defRelBandProps.HighBandRange = 5;
                    defRelBandProps.UnitType = UnitTypes.Gs;
                    defRelBandProps.Multiplier = 1;
                    defRelBandProps.ParameterValueType = ValueTypes.vtModulationSpectrum;
                    peBand.ParamRegions = new List<PEParamRegionDO>();
                    AddRegionsToBands(peBand.ParamRegions);
                    break;
                default:
                    break;
            }
            return peBand;
        }

        /// <summary>
        /// Every default parameter gets three regions: plain, absolute-difference and
        /// relative-difference. High levels are always enabled. Low levels are off only for
        /// spectrum, peak and peak-to-peak values. All levels start as NaN, so no limit is set.
        /// </summary>
        private static void AddRegions(ICollection<PEParamRegionDO> regions, ValueTypes valueType)
        {
            // For example, vtPeak gives false, so the low warning and alarm flags are off, while
            // vtCrestFactor gives true.
            bool lowerAlertAndWarning = !(valueType == ValueTypes.vtFNOrderSpectrum ||
                valueType == ValueTypes.vtPeak ||
                valueType == ValueTypes.vtPeakToPeak);


            // The three regions differ only in their properties class. Their level settings are
            // the same.
            PEParamRegionDO defaultRegion = new PEParamRegionDO();
            defaultRegion.Properties = new ParamRegionProperties();
            defaultRegion.Properties.HaveHighWarningLevel = true;
            defaultRegion.Properties.HighWarningLevel = float.NaN;
            defaultRegion.Properties.HaveHighAlarmLevel = true;
            defaultRegion.Properties.HighAlarmLevel = float.NaN;
            defaultRegion.Properties.HaveLowWarningLevel = lowerAlertAndWarning;
            defaultRegion.Properties.LowWarningLevel = float.NaN;
            defaultRegion.Properties.HaveLowAlarmLevel = lowerAlertAndWarning;
            defaultRegion.Properties.LowAlarmLevel = float.NaN;
            regions.Add(defaultRegion);

            defaultRegion = new PEParamRegionDO();
            defaultRegion.Properties = new AbsDiffParamRegionProperties();
            defaultRegion.Properties.HaveHighWarningLevel = true;
            defaultRegion.Properties.HighWarningLevel = float.NaN;
            defaultRegion.Properties.HaveHighAlarmLevel = true;
            defaultRegion.Properties.HighAlarmLevel = float.NaN;
            defaultRegion.Properties.HaveLowWarningLevel = lowerAlertAndWarning;
            defaultRegion.Properties.LowWarningLevel = float.NaN;
            defaultRegion.Properties.HaveLowAlarmLevel = lowerAlertAndWarning;
            defaultRegion.Properties.LowAlarmLevel = float.NaN;
            regions.Add(defaultRegion);

            defaultRegion = new PEParamRegionDO();
            defaultRegion.Properties = new RelDiffParamRegionProperties();
            defaultRegion.Properties.HaveHighWarningLevel = true;
            defaultRegion.Properties.HighWarningLevel = float.NaN;
            defaultRegion.Properties.HaveHighAlarmLevel = true;
            defaultRegion.Properties.HighAlarmLevel = float.NaN;
            defaultRegion.Properties.HaveLowWarningLevel = lowerAlertAndWarning;
            defaultRegion.Properties.LowWarningLevel = float.NaN;
            defaultRegion.Properties.HaveLowAlarmLevel = lowerAlertAndWarning;
            defaultRegion.Properties.LowAlarmLevel = float.NaN;
            regions.Add(defaultRegion);
        }

        /// <summary>
        /// Absolute spectrum bands get a plain region with warning at 12 and alarm at 24. Their
        /// difference regions have no low levels.
        /// </summary>
        private static void AddRegionsToAbsBands(ICollection<PEParamRegionDO> regions)
        {
            // The plain region sets only high levels. Its low-level fields keep whatever a new
            // ParamRegionProperties holds.
            PEParamRegionDO defaultRegion = new PEParamRegionDO();
            defaultRegion.Properties = new ParamRegionProperties();
            defaultRegion.Properties.HaveHighWarningLevel = true;
            defaultRegion.Properties.HighWarningLevel = 12;
            defaultRegion.Properties.HaveHighAlarmLevel = true;
            defaultRegion.Properties.HighAlarmLevel = 24;
            regions.Add(defaultRegion);

            defaultRegion = new PEParamRegionDO();
            defaultRegion.Properties = new AbsDiffParamRegionProperties();
            defaultRegion.Properties.HaveHighWarningLevel = true;
            defaultRegion.Properties.HighWarningLevel = float.NaN;
            defaultRegion.Properties.HaveHighAlarmLevel = true;
            defaultRegion.Properties.HighAlarmLevel = float.NaN;
            defaultRegion.Properties.HaveLowWarningLevel = false;
            defaultRegion.Properties.LowWarningLevel = float.NaN;
            defaultRegion.Properties.HaveLowAlarmLevel = false;
            defaultRegion.Properties.LowAlarmLevel = float.NaN;
            regions.Add(defaultRegion);

            defaultRegion = new PEParamRegionDO();
            defaultRegion.Properties = new RelDiffParamRegionProperties();
            defaultRegion.Properties.HaveHighWarningLevel = true;
            defaultRegion.Properties.HighWarningLevel = float.NaN;
            defaultRegion.Properties.HaveHighAlarmLevel = true;
            defaultRegion.Properties.HighAlarmLevel = float.NaN;
            defaultRegion.Properties.HaveLowWarningLevel = false;
            defaultRegion.Properties.LowWarningLevel = float.NaN;
            defaultRegion.Properties.HaveLowAlarmLevel = false;
            defaultRegion.Properties.LowAlarmLevel = float.NaN;
            regions.Add(defaultRegion);
        }

        private static void AddRegionsToBands(ICollection<PEParamRegionDO> regions)
        {
            // Unlike AddRegions, the plain region sets no low flags, while both difference regions
            // turn the low levels on, all left at NaN.
            PEParamRegionDO defaultRegion = new PEParamRegionDO();
            defaultRegion.Properties = new ParamRegionProperties();
            defaultRegion.Properties.HaveHighWarningLevel = true;
            defaultRegion.Properties.HighWarningLevel = float.NaN;
            defaultRegion.Properties.HaveHighAlarmLevel = true;
            defaultRegion.Properties.HighAlarmLevel = float.NaN;
            regions.Add(defaultRegion);

            defaultRegion = new PEParamRegionDO();
            defaultRegion.Properties = new AbsDiffParamRegionProperties();
            defaultRegion.Properties.HaveHighWarningLevel = true;
            defaultRegion.Properties.HighWarningLevel = float.NaN;
            defaultRegion.Properties.HaveHighAlarmLevel = true;
            defaultRegion.Properties.HighAlarmLevel = float.NaN;
            defaultRegion.Properties.HaveLowWarningLevel = true;
            defaultRegion.Properties.LowWarningLevel = float.NaN;
            defaultRegion.Properties.HaveLowAlarmLevel = true;
            defaultRegion.Properties.LowAlarmLevel = float.NaN;
            regions.Add(defaultRegion);

            defaultRegion = new PEParamRegionDO();
            defaultRegion.Properties = new RelDiffParamRegionProperties();
            defaultRegion.Properties.HaveHighWarningLevel = true;
            defaultRegion.Properties.HighWarningLevel = float.NaN;
            defaultRegion.Properties.HaveHighAlarmLevel = true;
            defaultRegion.Properties.HighAlarmLevel = float.NaN;
            defaultRegion.Properties.HaveLowWarningLevel = true;
            defaultRegion.Properties.LowWarningLevel = float.NaN;
            defaultRegion.Properties.HaveLowAlarmLevel = true;
            defaultRegion.Properties.LowAlarmLevel = float.NaN;
            regions.Add(defaultRegion);
        }

        /// <summary>
        /// Both unit lookups fall back to m_s2 when the point has no channel of that signal type.
        /// </summary>
        private UnitTypes GetWaveUnitType()
        {
            // The first vibro channel that reports a wave signal type decides. A channel reporting
            // stWave whose signal is not a WaveNode is passed over, and the search goes on.
            foreach (KeyValuePair<Guid, ChannelNode> channel in m_ModelPoint.Channels)
            {
                VibroChannelNode vibroChannel = channel.Value as VibroChannelNode;
                if (vibroChannel == null)
                {
                    continue;
                }
                if (vibroChannel.Signal.SignalType == SignalTypes.stWave)
                {
                    WaveNode waveNode = vibroChannel.Signal as WaveNode;
                    if (waveNode != null)
                    {
                        return waveNode.WProperties.UnitType;
                    }
                }
            }
            return UnitTypes.m_s2;
        }

        /// <summary>
        /// Same search for the envelope signal type.
        /// </summary>
        private UnitTypes GetEnvelopeUnitType()
        {
            foreach (KeyValuePair<Guid, ChannelNode> channel in m_ModelPoint.Channels)
            {
                VibroChannelNode vibroChannel = channel.Value as VibroChannelNode;
                if (vibroChannel == null)
                {
                    continue;
                }
                if (vibroChannel.Signal.SignalType == SignalTypes.stEnvelope)
                {
                    EnvelopeNode envelopeNode = vibroChannel.Signal as EnvelopeNode;
                    if (envelopeNode != null)
                    {
                        return envelopeNode.EnvelopeProperties.UnitType;
                    }
                }
            }
            return UnitTypes.m_s2;
        }

        private static PERefTItem GetPEUnit(RefTableUnit unit)
        {
            // Both ShortName and Abbrev take the unit abbreviation. The integer ID is what every
            // duplicate check on m_UsedUnits compares.
            return new PERefTItem { ID = (int)unit.UnitID, Name = unit.UnitName, ShortName = unit.UnitNameAbbrev, Abbrev = unit.UnitNameAbbrev };
        }

        /// <summary>
        /// Reads the unit from the first channel. It throws if that channel is not a
        /// VibroChannelNode. With no channels, vibroChannelNode stays null and the call after the
        /// loop throws. A signal that is not a WaveNode is cast to EnvelopeNode.
        /// </summary>
        private UnitTypes GetPointUnitType()
        {
            VibroChannelNode vibroChannelNode = null;
            foreach (KeyValuePair<Guid, ChannelNode> channelNode in m_ModelPoint.Channels)
            {
                vibroChannelNode = channelNode.Value as VibroChannelNode;
                if (vibroChannelNode != null)
                {
                    break;
                }
                throw new ArgumentException("Channel is not vibrochannel");
            }
            UnitTypes result = UnitTypes.NotAssigned;
            // Which channel comes first depends on dictionary order, so a point with both a wave
            // and an envelope channel can yield either unit.
            if (vibroChannelNode.Signal is WaveNode)
            {
                result = ((WaveNode)vibroChannelNode.Signal).WProperties.UnitType;
            }
            else
            {
                result = ((EnvelopeNode)vibroChannelNode.Signal).EnvelopeProperties.UnitType;
            }
            return result;
        }

        /// <summary>
        /// Wave parameter units are those in the device's unit groups that are on the same side of
        /// the standard/non-standard split as the point's own unit. Formula units also get the
        /// extra formula units. m_UsedUnits gathers every unit offered, each ID once, for
        /// LoadUnits.
        /// </summary>
        private void GetUnitsDictionaryForWaveControlParameters(PEParamBoundsAndDefaultsDO paramBoundsAndDefaults)
        {
            RefTableUnits refTableUnits = RefTable.UnitsTables;
            var curNotation = refTableUnits.GetCurrentNotation();
            var unitsList = new List<RefTableUnit>();
            // The unit groups the device supports bound the choice, and each group is read in the
            // current notation.
            var unitGroupsArray = DevicesCapabilitiesAll.Get(m_ModelPoint.ElementModel.ElementModelPropertes.DeviceType).UnitGroupsArray;
            var pointUnitType = GetPointUnitType();
            bool pointUnitTypeIsStandard = IsStandartUnitType(pointUnitType);
            foreach (UnitGroups unitGroup in unitGroupsArray)
            {
                RefTableUnit[] units = refTableUnits.GetUnits(curNotation, unitGroup);
                foreach (RefTableUnit unit in units)
                {
                    // For example, a point in mm_s keeps only the units listed in
                    // IsStandartUnitType, while a point in Gs keeps only units outside that list.
                    if (pointUnitTypeIsStandard && IsStandartUnitType(unit.UnitID))
                    {
                        unitsList.Add(unit);
                    }
                    else if (!pointUnitTypeIsStandard & !(IsStandartUnitType(unit.UnitID)))
                    {
                        unitsList.Add(unit);
                    }
                }
            }

            // This runs before the editor lists are built, so ParameterUnits and FormulaUnits see
            // the reduced list.
            RefreshUnits(unitsList);

            // Both lists are made new on each call. Every surviving unit goes into both, and only
            // formula units get the extras added below.
            paramBoundsAndDefaults.WaveBD.ParameterUnits = new List<UnitTypes>();
            paramBoundsAndDefaults.WaveBD.FormulaUnits = new List<UnitTypes>();
            foreach (RefTableUnit unit in unitsList)
            {
                paramBoundsAndDefaults.WaveBD.ParameterUnits.Add(unit.UnitID);
                paramBoundsAndDefaults.WaveBD.FormulaUnits.Add(unit.UnitID);
                PERefTItem pe_refunit = GetPEUnit(unit);
                bool unit_is_allready_added = false;
                // The duplicate check is a linear scan by ID, repeated for each unit.
                foreach (PERefTItem item in m_UsedUnits)
                {
                    if (item.ID == pe_refunit.ID)
                    {
                        unit_is_allready_added = true;
                        break;
                    }
                }
                if (!unit_is_allready_added)
                {
                    m_UsedUnits.Add(pe_refunit);
                }
            }

            // The extra formula units are offered only for formulas, not for plain parameters, and
            // are added to m_UsedUnits so the editor can show them.
            foreach (UnitTypes unitTypes in MonitoringFormulaUnits.AdditionalFormulaUnits)
            {
                paramBoundsAndDefaults.WaveBD.FormulaUnits.Add(unitTypes);
                PERefTItem pe_unit = GetPEUnit(refTableUnits.GetUnit(unitTypes));
                bool unit_is_allready_added = false;
                foreach (PERefTItem item in m_UsedUnits)
                {
                    if (item.ID == pe_unit.ID)
                    {
                        unit_is_allready_added = true;
                        break;
                    }
                }
                if (!unit_is_allready_added)
                {
                    m_UsedUnits.Add(pe_unit);
                }
            }
        }

        /// <summary>
        /// The comment below says this keeps only the units that belong to the signal. The loop
        /// stops at the first non-standard unit. If none are found, the list is left as it is.
        /// Otherwise the list shrinks until one item is left, deleting every item in front of the
        /// first entry that has the same UnitID.
        /// </summary>
        private void RefreshUnits(List<RefTableUnit> all_units)
        {
            //метод просеивает список, оставляя тот единицы измерения, которым присущ сигнал
            bool this_unit_type_is_not_standard = false;
            UnitTypes this_unit_type = UnitTypes.NotAssigned;
            // Traced for the list mm_s, Gs, degr: Gs is the first unit outside the standard list,
            // so this_unit_type becomes Gs. The loop below removes mm_s, keeps Gs at index 0, then
            // removes degr, leaving Gs alone. Because the caller has already kept only units on
            // the point's side of the split, a point with a non-standard unit is offered just the
            // first such unit found.
            foreach (RefTableUnit unit in all_units)
            {
                this_unit_type = unit.UnitID;
                if (!this_unit_type_is_not_standard && !IsStandartUnitType(this_unit_type))
                {
                    this_unit_type_is_not_standard = true;
                    break;
                }
            }
            if (!this_unit_type_is_not_standard)
                return;

            //преобразование списка
            for (int pLoop = 0; (all_units.Count > 1); ) //пока в списке больше одного юнита
            {
                if (all_units[pLoop].UnitID.Equals(this_unit_type))
                {
                    // Once the kept unit sits at index 0, the loop looks only at index 1 and
                    // removes whatever is there.
                    pLoop = 1;
                }
                else
                {
                    all_units.Remove(all_units[pLoop]);
                }
            }
        }

        /// <summary>
        /// These units count as standard. Any other unit, NotAssigned included, is non-standard,
        /// and unit lists are split on this.
        /// </summary>
        private bool IsStandartUnitType(UnitTypes testedUnitType)
        {
            switch (testedUnitType)
            {
                case UnitTypes.m_s2:
                case UnitTypes.mm_s:
                case UnitTypes.mkm:
                case UnitTypes.m:
                case UnitTypes.rpm:
                case UnitTypes.Hz:
                case UnitTypes.qmm:
                case UnitTypes.g:
                case UnitTypes.kg:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// The same standard and non-standard split as for wave parameters, but without
        /// RefreshUnits, so a non-standard point offers every non-standard unit of its device
        /// groups for the spectrum.
        /// </summary>
        private void GetUnitsDictionaryForWaveSpectrum(PEParamBoundsAndDefaultsDO paramBoundsAndDefaults)
        {
            RefTableUnits refTableUnits = RefTable.UnitsTables;
            var curNotation = refTableUnits.GetCurrentNotation();
            var pointUnitType = GetPointUnitType();
            bool pointUnitTypeIsStandard = IsStandartUnitType(pointUnitType);
            var unitGroupsArray = DevicesCapabilitiesAll.Get(m_ModelPoint.ElementModel.ElementModelPropertes.DeviceType).UnitGroupsArray;
            paramBoundsAndDefaults.SpectrumBD.Units = new List<UnitTypes>();

            foreach (UnitGroups unitGroup in unitGroupsArray)
            {
                RefTableUnit[] units = refTableUnits.GetUnits(curNotation, unitGroup);
                foreach (RefTableUnit unit in units)
                {
                    var unitIsStandartType = IsStandartUnitType(unit.UnitID);
                    if ((pointUnitTypeIsStandard) && !(unitIsStandartType))
                        continue;
                    if (!(pointUnitTypeIsStandard) && unitIsStandartType)
                        continue;

                    // A unit present in two groups is added to Units twice, but it goes into
                    // m_UsedUnits only once.
                    paramBoundsAndDefaults.SpectrumBD.Units.Add(unit.UnitID);
                    PERefTItem peUnit = GetPEUnit(unit);
                    bool unit_is_allready_added = false;
                    foreach (PERefTItem item in m_UsedUnits)
                    {
                        if (item.ID == peUnit.ID)
                        {
                            unit_is_allready_added = true;
                            break;
                        }
                    }
                    if (!unit_is_allready_added)
                    {
                        m_UsedUnits.Add(peUnit);
                    }
                }
            }
        }

        /// <summary>
        /// The envelope spectrum offers only Gs.
        /// </summary>
        private void GetUnitsDictionaryForEnvelopeSpectrum(PEParamBoundsAndDefaultsDO paramBoundsAndDefaults)
        {
            RefTableUnits refTableUnits = RefTable.UnitsTables;
            var curNotation = refTableUnits.GetCurrentNotation();
            paramBoundsAndDefaults.EnvelopeSpectrumBD.Units = new List<UnitTypes>();
            // Gs is the only unit, and the loop below exists only to add it to m_UsedUnits if it
            // is not already there.
            paramBoundsAndDefaults.EnvelopeSpectrumBD.Units.Add(UnitTypes.Gs);

            foreach (UnitTypes ut in paramBoundsAndDefaults.EnvelopeSpectrumBD.Units)
            {
                bool unit_is_allready_added = false;
                foreach (PERefTItem item in m_UsedUnits)
                {
                    if (item.ID == (int)ut)
                    {
                        unit_is_allready_added = true;
                        break;
                    }
                }
                if (!unit_is_allready_added)
                {
                    m_UsedUnits.Add(GetPEUnit(refTableUnits.GetUnit(ut)));
                }
            }
        }

        /// <summary>
        /// Envelope parameters take their units only from the Epsilon group, whatever the device.
        /// </summary>
        private void GetUnitsDictionaryForEnvelopeControlParameters(PEParamBoundsAndDefaultsDO paramBoundsAndDefaults)
        {
            RefTableUnits refTableUnits = RefTable.UnitsTables;
            var curNotation = refTableUnits.GetCurrentNotation();
            // The group is fixed, so the device capabilities play no part for envelope parameters.
            RefTableUnit[] units = refTableUnits.GetUnits(curNotation, UnitGroups.Epsilon);
            paramBoundsAndDefaults.EnvelopeBD.ParameterUnits = new List<UnitTypes>();
            paramBoundsAndDefaults.EnvelopeBD.FormulaUnits = new List<UnitTypes>();
            foreach (RefTableUnit unit in units)
            {
                paramBoundsAndDefaults.EnvelopeBD.ParameterUnits.Add(unit.UnitID);
                paramBoundsAndDefaults.EnvelopeBD.FormulaUnits.Add(unit.UnitID);
                PERefTItem peUnit = GetPEUnit(unit);
                bool unit_is_allready_added = false;
                foreach (PERefTItem item in m_UsedUnits)
                {
                    if (item.ID == peUnit.ID)
                    {
                        unit_is_allready_added = true;
                        break;
                    }
                }
                if (!unit_is_allready_added)
                {
                    m_UsedUnits.Add(peUnit);
                }
            }
            // As for the wave, the extra units go only to the formula list and to m_UsedUnits.
            foreach (UnitTypes unitTypes in MonitoringFormulaUnits.AdditionalFormulaUnits)
            {
                paramBoundsAndDefaults.EnvelopeBD.FormulaUnits.Add(unitTypes);
                PERefTItem peUnit = GetPEUnit(refTableUnits.GetUnit(unitTypes));
                bool unit_is_allready_added = false;
                foreach (PERefTItem item in m_UsedUnits)
                {
                    if (item.ID == peUnit.ID)
                    {
                        unit_is_allready_added = true;
                        break;
                    }
                }
                if (!unit_is_allready_added)
                {
                    m_UsedUnits.Add(peUnit);
                }
            }
        }

        /// <summary>
        /// Each reference table is turned into PERefTItem values with the integer type ID.
        /// Averages, syncs and windows use their single name for all three name fields, while
        /// directions give full, symbol and short forms.
        /// </summary>
        private PERefTItem[] GetAllAverageTypes()
        {
            List<PERefTItem> items = new List<PERefTItem>();
            RefTableAverages av_table = RefTable.AverageTypes;
            RefTableAverage[] averages = av_table.GetAllAverages();
            foreach (RefTableAverage av in averages)
            {
                PERefTItem item = new PERefTItem();
                item.ID = (int) av.TypeID;
                item.Name = av.Name;
                item.ShortName = av.Name;
                item.Abbrev = av.Name;
                items.Add(item);
            }
            return items.ToArray();
        }

        private PERefTItem[] GetAllDirectionTypes()
        {
            List<PERefTItem> items = new List<PERefTItem>();
            RefTableDirections dir_table = RefTable.DirectionTypes;
            RefTableDirection[] directions = dir_table.GetAllDirections();
            foreach (RefTableDirection dir in directions)
            {
                PERefTItem item = new PERefTItem();
                item.ID = (int)dir.TypeID;
                item.Name = dir.NameFull;
                item.ShortName = dir.NameSymbol;
                item.Abbrev = dir.NameAbbrev;
                items.Add(item);
            }
            return items.ToArray();
        }

        private PERefTItem[] GetAllSyncTypes()
        {
            List<PERefTItem> items = new List<PERefTItem>();
            RefTableSyncs sync_table = RefTable.SyncTypes;
            RefTableSync[] syncs = sync_table.GetAllSyncs();
            foreach (RefTableSync sync in syncs)
            {
                PERefTItem item = new PERefTItem();
                item.ID = (int)sync.TypeID;
                item.Name = sync.Name;
                item.ShortName = sync.Name;
                item.Abbrev = sync.Name;
                items.Add(item);
            }
            return items.ToArray();
        }

        private PERefTItem[] GetAllWindowTypes()
        {
            List<PERefTItem> items = new List<PERefTItem>();
            RefTableWindows win_table = RefTable.WindowTypes;
            RefTableWindow[] windows = win_table.GetAllWindows();
            foreach (RefTableWindow win in windows)
            {
                PERefTItem item = new PERefTItem();
                item.ID = (int)win.TypeID;
                item.Name = win.Name;
                item.ShortName = win.Name;
                item.Abbrev = win.Name;
                items.Add(item);
            }
            return items.ToArray();
        }

        /// <summary>
        /// Turns the editor's data into storage objects, one channel per signal in editor order.
        /// The properties objects are shared with the editor, not cloned, so later changes to them
        /// show on both sides.
        /// </summary>
        private ModelPointControlParametersDO ReadControlParametersFromEditor()
        {
            PEParametersDO peParameters = pointParameterEditor.GetData();
            ModelPointControlParametersDO controlParameters = new ModelPointControlParametersDO();
            // One channel per signal in the editor, so the array has zero, one or two slots, in
            // the editor's order.
            controlParameters.ControlParameters = new ChannelControlParametersDO[peParameters.SignalParameters.Count];
            uint pos = 0;
            foreach (PESignalParametersDO signal in peParameters.SignalParameters)
            {
                controlParameters.ControlParameters[pos] = new ChannelControlParametersDO();
                controlParameters.ControlParameters[pos].SignalType = signal.SignalType;
                pos++;
            }
            pos = 0;
            foreach (PESignalParametersDO signal in peParameters.SignalParameters)
            {
                SignalTypes signalType = signal.SignalType;
                ChannelControlParametersDO channel = controlParameters.ControlParameters[pos];
                channel.Bands = new List<BandDO>();
                channel.CalcParameters = new List<CalcParameterDO>();
                channel.Formulas = new List<MonitoringFormulaDO>();
                channel.SignalType = signalType;
                
                // Bands
                foreach (PEBandDO peBand in signal.Bands)
                {
                    BandDO bandDO = new BandDO();
                    
                    // Any band whose properties are RelBandProperties is treated as relative here.
                    // A relative band that has no phase but measures spectrum, peak, peak-to-peak
                    // or their equivalents gets a new phase parameter in degrees. Its calculated
                    // flag matches the band's.
                    if (peBand.Properties is RelBandProperties)
                    {
                        // The editor band keeps its own order rotation number.
                        bandDO.Properties = peBand.Properties as RelBandProperties;
                        bandDO.RotationNumber = peBand.RotationNumber;
                        if (peBand.Phase != null)
                        {
                            bandDO.Phase = new CalcParameterDO();
                            // Only the phase properties are carried over.
                            bandDO.Phase.Properties = peBand.Phase.Properties;
                        }
                        else if (bandDO.Properties.ParameterValueType.Equals( ValueTypes.vtFNOrderSpectrum) ||
                                 bandDO.Properties.ParameterValueType.Equals( ValueTypes.vtPeak) ||
                                 bandDO.Properties.ParameterValueType.Equals( ValueTypes.vtPeakToPeak) ||
                                 bandDO.Properties.ParameterValueType.Equals( ValueTypes.vtEqPeak) ||
                                 bandDO.Properties.ParameterValueType.Equals( ValueTypes.vtEqPeakPeak)
                                )
                        {
                            bandDO.Phase = new CalcParameterDO();
                            bandDO.Phase.Properties = new ParameterProperties();
                            bandDO.Phase.Properties.IsCalculated = bandDO.Properties.IsCalculated;
                            bandDO.Phase.Properties.ParameterValueType = ValueTypes.vtPhase;
                            bandDO.Phase.Properties.UnitType = UnitTypes.degr;
                        }
                    }
                    else
                    {
                        bandDO.Properties = peBand.Properties;
                    }
                    // Regions with no level enabled are left out at this step.
                    bandDO.ParamRegion = GetRegionsFromEditor(peBand.ParamRegions);
                    channel.Bands.Add(bandDO);
                }
                
                //  RelBands
                for (int loop = 0; loop < channel.Bands.Count; ++loop)
                {
                    var bandDO = channel.Bands[loop];
                    if (bandDO.Properties.BandType == BandTypes.btRemainder)
                    {
                        // Remainder bands name their relative bands by OrderNumer. Every band with
                        // that number is linked, so two bands sharing a number are both added.
                        foreach (int loop_loop in signal.Bands[loop].RelBandOrderNumbers)
                        {
                            foreach (BandDO band in channel.Bands)
                            {
                                if (band.Properties.OrderNumer == loop_loop)
                                {
                                    bandDO.RelBands.Add(band);
                                }
                            }
                        }
                    }
                }
                
                // Formulas
                foreach (PEMonitoringFormulaDO peFormula in signal.Formulas)
                {
                    MonitoringFormulaDO formulaDO = new MonitoringFormulaDO();
                    formulaDO.Properties = peFormula.Properties;
                    formulaDO.ParamRegion = GetRegionsFromEditor(peFormula.ParamRegions);
                    channel.Formulas.Add(formulaDO);
                }

                // CalcParameters
                foreach (PECalcParameterDO peCalcParameter in signal.CalcParameters)
                {
                    CalcParameterDO calcParameterDO = new CalcParameterDO();
                    calcParameterDO.Properties = peCalcParameter.Properties;
                    calcParameterDO.ParamRegion = GetRegionsFromEditor(peCalcParameter.ParamRegions);
                    channel.CalcParameters.Add(calcParameterDO);
                }
                pos++;
            }
            return controlParameters;
        }

        /// <summary>
        /// Merges the editor state into the snapshot taken at load, not into a fresh copy, so
        /// stored items keep their identifiers. An item still in the editor takes the edited
        /// properties. A stored item the editor no longer has is marked IsToDelete rather than
        /// removed. Items with an empty Guid identifier count as new and are appended. The result
        /// always holds two channels, wave at index 0 and envelope at index 1, even when the point
        /// has only one signal type.
        /// </summary>
        private ModelPointControlParametersDO GetControlParametersForSave(out bool haveDuplicates)
        {
            haveDuplicates = false;
            ModelPointControlParametersDO result = new ModelPointControlParametersDO();
            // Fixed at two slots to match the types array below; adding a signal type needs both
            // changed together.
            result.ControlParameters = new ChannelControlParametersDO[2];
            // The identifier comes from the snapshot, which LoadDataFrom set from the node.
            result.ModelPointID = m_SourceControlParameters.ModelPointID;

            // A fresh read on each save, so edits made since the last save are seen.
            ModelPointControlParametersDO currentControlParameters = ReadControlParametersFromEditor();

            // Wave always goes to slot 0 and envelope to slot 1, matching the result array.
            SignalTypes[] types = new[] { SignalTypes.stWave, SignalTypes.stEnvelope };
            for (int loop = 0; loop < types.Length; ++loop)
            {
                SignalTypes signalType = types[loop];
                
                // A channel missing from the snapshot is replaced by an empty one, so its Bands,
                // CalcParameters and Formulas may be null; the null checks below depend on this.
                ChannelControlParametersDO sourceControlParametersChannel = FindChannel(m_SourceControlParameters, signalType) ??
                                                                            new ChannelControlParametersDO();
                sourceControlParametersChannel.SignalType = signalType;
                result.ControlParameters[loop] = sourceControlParametersChannel;
                // A channel missing from the editor gets an empty object here, whose lists are
                // empty, so every stored item of that channel is marked for deletion below.
                ChannelControlParametersDO currentControlParametersChannel = FindChannel(currentControlParameters, signalType) ??
                                                                             new ChannelControlParametersDO();
                currentControlParametersChannel.SignalType = signalType;

                // Bands
                if (sourceControlParametersChannel.Bands != null)
                {
                    // An index loop is used because the matched entry is written through the list
                    // index.
                    for(int loop_loop = 0; loop_loop < sourceControlParametersChannel.Bands.Count; ++loop_loop)
                    {
                        BandDO sourceParameterBand = sourceControlParametersChannel.Bands[loop_loop];
                        bool needToDelete = true;
                        // Identifiers are compared directly. A stored item with an empty
                        // identifier matches the first new editor item, before the RemoveAll below
                        // drops it.
                        foreach (BandDO currentParameterBand in currentControlParametersChannel.Bands)
                        {
                            if (currentParameterBand.Properties.Identifier == sourceParameterBand.Properties.Identifier)
                            {
                                needToDelete = false;
                                // A stored phase is replaced only when one side lacks it. When
                                // both sides have a phase, the stored phase object and its regions
                                // are kept, and the editor's phase properties are not copied over.
                                if (sourceControlParametersChannel.Bands[loop_loop].Phase == null || currentParameterBand.Phase == null)
                                {
                                    sourceControlParametersChannel.Bands[loop_loop].Phase = currentParameterBand.Phase;
                                }
                                // The stored item takes the editor's properties object itself, so
                                // it keeps the stored identifier but holds the editor's values.
                                sourceControlParametersChannel.Bands[loop_loop].Properties = currentParameterBand.Properties;
                                // The links are the BandDO objects built by
                                // ReadControlParametersFromEditor, not the snapshot's own entries.
                                sourceControlParametersChannel.Bands[loop_loop].RelBands = currentParameterBand.RelBands;
                                sourceControlParametersChannel.Bands[loop_loop].RotationNumber = currentParameterBand.RotationNumber;
                                // The stored region list is updated in place and keeps its
                                // identifiers, as ProcessRegions describes.
                                ProcessRegions(sourceControlParametersChannel.Bands[loop_loop].ParamRegion, currentParameterBand.ParamRegion);
                                break;
                            }
                        }
                        if (needToDelete)
                        {
                            // Marked items stay in the list so the point can delete them from
                            // storage.
                            sourceParameterBand.IsToDelete = true;
                        }
                    }
                }
                if (sourceControlParametersChannel.Bands == null)
                {
                    sourceControlParametersChannel.Bands = new List<BandDO>();
                }
                else
                {
                    // New items from an earlier save sit in the snapshot with an empty identifier;
                    // they are dropped here so the loop below does not add them twice.
                    sourceControlParametersChannel.Bands.RemoveAll(delegate(BandDO a) { return a.Properties.Identifier.Equals(Guid.Empty); } );
                }

                // The matching pass above compares by identifier, so new items share Guid.Empty
                // and could all match each other. They are kept out of that pass and added only
                // here.
                foreach (BandDO currentParameterBand in currentControlParametersChannel.Bands)
                {
                    // New bands go after the stored ones, in editor order.
                    if (currentParameterBand.Properties.Identifier == Guid.Empty)
                    {
                        sourceControlParametersChannel.Bands.Add(currentParameterBand);
                    }
                }
                
                // CalcParameters
                if (sourceControlParametersChannel.CalcParameters != null)
                {
                    // Same match, mark and append steps as for bands, without phase, rotation or
                    // links.
                    for (int loop_loop = 0; loop_loop < sourceControlParametersChannel.CalcParameters.Count; ++loop_loop)
                    {
                        CalcParameterDO sourceCalcParameter = sourceControlParametersChannel.CalcParameters[loop_loop];
                        bool needToDelete = true;
                        foreach (CalcParameterDO currentCalcParameter in currentControlParametersChannel.CalcParameters)
                        {
                            if (currentCalcParameter.Properties.Identifier == sourceCalcParameter.Properties.Identifier)
                            {
                                needToDelete = false;
                                sourceControlParametersChannel.CalcParameters[loop_loop].Properties = currentCalcParameter.Properties;
                                ProcessRegions(sourceControlParametersChannel.CalcParameters[loop_loop].ParamRegion, currentCalcParameter.ParamRegion);
                                break;
                            }
                        }
                        if (needToDelete)
                        {
                            sourceCalcParameter.IsToDelete = true;
                        }
                    }                    
                }
                if (sourceControlParametersChannel.CalcParameters == null)
                {
                    sourceControlParametersChannel.CalcParameters = new List<CalcParameterDO>();
                }
                else
                {
                    sourceControlParametersChannel.CalcParameters.RemoveAll(delegate(CalcParameterDO a) { return a.Properties.Identifier.Equals(Guid.Empty); });
                }

                foreach (CalcParameterDO currentCalcParameter in currentControlParametersChannel.CalcParameters)
                {
                    if (currentCalcParameter.Properties.Identifier == Guid.Empty)
                    {
                        sourceControlParametersChannel.CalcParameters.Add(currentCalcParameter);
                    }
                }

                // Formulas
                if (sourceControlParametersChannel.Formulas != null)
                {
                    // Formulas follow the same steps again.
                    for (int loop_loop= 0; loop_loop < sourceControlParametersChannel.Formulas.Count; ++loop_loop)
                    {
                        MonitoringFormulaDO sourceFormula = sourceControlParametersChannel.Formulas[loop_loop];
                        bool needToDelete = true;
                        foreach (MonitoringFormulaDO currentFormula in currentControlParametersChannel.Formulas)
                        {
                            if (currentFormula.Properties.Identifier == sourceFormula.Properties.Identifier)
                            {
                                needToDelete = false;
                                sourceControlParametersChannel.Formulas[loop_loop].Properties = currentFormula.Properties;
                                ProcessRegions(sourceControlParametersChannel.Formulas[loop_loop].ParamRegion, currentFormula.ParamRegion);
                                break;
                            }
                        }
                        if (needToDelete)
                        {
                            sourceFormula.IsToDelete = true;
                        }
                    }                    
                }
                if (sourceControlParametersChannel.Formulas == null)
                {
                    sourceControlParametersChannel.Formulas = new List<MonitoringFormulaDO>();
                }
                else
                {
                    sourceControlParametersChannel.Formulas.RemoveAll(delegate(MonitoringFormulaDO a) { return a.Properties.Identifier.Equals(Guid.Empty); });
                }

                foreach (MonitoringFormulaDO currentFormula in currentControlParametersChannel.Formulas)
                {
                    if (currentFormula.Properties.Identifier == Guid.Empty)
                    {
                        sourceControlParametersChannel.Formulas.Add(currentFormula);
                    }
                }

                // check for duplicates
                for (int loop_loop = 0; loop_loop < sourceControlParametersChannel.Bands.Count; ++loop_loop)
                {
                    // Only bands are checked for duplicates. Calculated parameters and formulas
                    // are not. Items already marked for deletion are skipped on both sides.
                    BandDO band = sourceControlParametersChannel.Bands[loop_loop];
                    if (band.IsToDelete)
                        continue;

                    // The inner index runs backwards so that RemoveAt does not shift the bands
                    // still to be checked in this pass.
                    for (int inner_loop = sourceControlParametersChannel.Bands.Count - 1; inner_loop > loop_loop; inner_loop--)
                    {
                        // Each band is compared with every later band. For bands A (stored), B
                        // (new) and C (stored), where A equals B and A equals C, B is removed, C
                        // is marked IsToDelete and A is kept, so the earlier band in the list
                        // wins.
                        BandDO innerBand = sourceControlParametersChannel.Bands[inner_loop];
                        if (innerBand.IsToDelete)
                            continue;

                        // What counts as equal is decided by ParameterEquals on the properties,
                        // with both rotation numbers passed in.
                        if (band.Properties.ParameterEquals(band.RotationNumber, innerBand.Properties, innerBand.RotationNumber))
                        {
                            // The flag is set whether the duplicate is removed or marked, so
                            // SaveDataTo asks in both cases.
                            haveDuplicates = true;
                            if (innerBand.Properties.Identifier == Guid.Empty)
                            {
                                sourceControlParametersChannel.Bands.RemoveAt(inner_loop);
                                // A removed relative band may still appear in a remainder band's
                                // RelBands list, so it is taken out of every list that holds it.
                                if (innerBand.Properties is RelBandProperties)
                                {
                                    for (int loop_loop_loop = 0; loop_loop_loop < sourceControlParametersChannel.Bands.Count; ++loop_loop_loop)
                                    {
                                        if (sourceControlParametersChannel.Bands[loop_loop_loop].RelBands != null)
                                        {
                                            sourceControlParametersChannel.Bands[loop_loop_loop].RelBands.Remove(innerBand);
                                        }
                                    }
                                } 
                            }
                            else
                            {
                                // A stored duplicate cannot just be dropped, since it exists in
                                // storage, so it is marked for deletion.
                                innerBand.IsToDelete = true;
                            }
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Updates the stored regions in place by identifier, and marks the ones the editor no
        /// longer has as IsToDelete. Every editor region with an empty identifier is added as a
        /// new region; new regions left from an earlier save are dropped first.
        /// </summary>
        private static void ProcessRegions(List<ParamRegionDO> oldRegions, IEnumerable<ParamRegionDO> editorRegions)
        {                      
            // The cleanup has to come first, or a new region kept from an earlier save could take
            // an edited region's properties in the matching loop.
            oldRegions.RemoveAll(delegate(ParamRegionDO a) { return a.Properties.Identifier.Equals(Guid.Empty); });
            foreach (ParamRegionDO oldRegion in oldRegions)
            {
                bool needToDelete = true;
                foreach (ParamRegionDO editorRegion in editorRegions)
                {
                    if (oldRegion.Properties.Identifier == editorRegion.Properties.Identifier)
                    {
                        needToDelete = false;
                        oldRegion.Properties = editorRegion.Properties;
                        break;
                    }
                }
                // The flag is written in both cases, so a region marked in an earlier save is
                // cleared again once the editor has it back.
                oldRegion.IsToDelete = needToDelete;
            }


            foreach (ParamRegionDO editorRegion in editorRegions)
            {
                if (editorRegion.Properties.Identifier == Guid.Empty)
                {
                    // New regions are added as the editor's own objects and not copied.
                    oldRegions.Add(editorRegion);
                }
            }
        }

        /// <summary>
        /// A region with none of its four levels enabled is left out, so turning off every limit
        /// removes that region from the saved set.
        /// </summary>
        private static List<ParamRegionDO> GetRegionsFromEditor(IEnumerable<PEParamRegionDO> paramRegions)
        {
            List<ParamRegionDO> result = new List<ParamRegionDO>();
            if (paramRegions != null)
            {
                foreach (PEParamRegionDO peParamRegion in paramRegions)
                {
                    // Only the Have flags are tested. A region whose flags are on but whose levels
                    // are NaN, as the defaults are, is still kept.
                    if (peParamRegion.Properties.HaveHighAlarmLevel || peParamRegion.Properties.HaveHighWarningLevel || peParamRegion.Properties.HaveLowAlarmLevel || peParamRegion.Properties.HaveLowWarningLevel)
                    {
                        ParamRegionDO paramRegionDO = new ParamRegionDO();
                        // The properties object is shared, so later edits to it in the editor also
                        // change this region.
                        paramRegionDO.Properties = peParamRegion.Properties;
                        result.Add(paramRegionDO);
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// The first channel with the signal type wins, and null is returned when there is none.
        /// Every caller replaces null with an empty channel.
        /// </summary>
        private static ChannelControlParametersDO FindChannel(ModelPointControlParametersDO modelPoint, SignalTypes signalType)
        {
            foreach (ChannelControlParametersDO channel in modelPoint.ControlParameters)
            {
                // Both sides are cast to int before comparing.
                if ((int)channel.SignalType == (int) signalType)
                {
                    return channel;
                }
            }
            return null;
        }

        /// <summary>
        /// The layout is stored as UTF-8 text (code page 65001).
        /// </summary>
        private void LoadEditorConfig()
        {
            // Without the file, the editor keeps the configuration it already has.
            if (File.Exists(m_CfgFileName))
            {
                using (FileStream fileStream = new FileStream(m_CfgFileName, FileMode.Open)) 
                {
                    byte[] buffer = new byte[fileStream.Length];
                    // A single Read call is trusted to fill the whole buffer.
                    fileStream.Read(buffer, 0, buffer.Length);
                    fileStream.Close();
                    // The whole file is decoded as one string and passed to the editor unchanged.
                    pointParameterEditor.SetConfig(Encoding.GetEncoding(65001).GetString(buffer));
                }
            }
        }

        /// <summary>
        /// FileMode.Create truncates the file, so an exception in GetConfig leaves it empty.
        /// </summary>
        private void SaveEditorConfig()
        {            
            // The same path is written by every page of this kind, so the last page to save sets
            // the configuration the next one loads.
            using (FileStream fileStream = new FileStream(m_CfgFileName, FileMode.Create))
            {
                string config = pointParameterEditor.GetConfig();
                // GetBytes writes no byte order mark, so LoadEditorConfig can decode the whole
                // file with GetString.
                byte[] toWrite = Encoding.GetEncoding(65001).GetBytes(config);
                fileStream.Write(toWrite, 0, toWrite.Length);
                fileStream.Close();
            }
        }

        #region Component Designer generated code

        /// <summary>
        /// Owns the two image lists and disposes them in Dispose.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ImageList img16x16;
        private System.Windows.Forms.ImageList img24x24;
        private System.Windows.Forms.Label lblHorzLine2;
        private System.Windows.Forms.Label lblDeviceTypeName;
        private System.Windows.Forms.Label lblDeviceTypeCaption;
        private System.Windows.Forms.Label lblHorzLine1;
        private System.Windows.Forms.Label lblIsSameControlParameters;
        private System.Windows.Forms.CheckBox cboIsSameControlParameters;
        private System.Windows.Forms.Label lblPointName;
        private System.Windows.Forms.Label lblPointCaption;
        private System.Windows.Forms.Label lblElelementModelName;
        private System.Windows.Forms.Label lblElelementModelCaption;
        /// <summary>
        /// Protected, unlike the other controls, and handed out by MainToolbar.
        /// </summary>
        protected System.Windows.Forms.ToolStrip tbrDataPageToolbar;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
        private System.Windows.Forms.ToolStripButton tsbReport;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        /// <summary>
        /// The entries of this drop-down are localized in a separate loop, and its Enabled state
        /// follows whether the point has any signal.
        /// </summary>
        private System.Windows.Forms.ToolStripDropDownButton tsbAddParam;
        private System.Windows.Forms.ToolStripMenuItem tsiAverage;
        private System.Windows.Forms.ToolStripMenuItem tsiPeak;
        private System.Windows.Forms.ToolStripMenuItem tsiPeakPeak;
        private System.Windows.Forms.ToolStripMenuItem tsiCrest;
        private System.Windows.Forms.ToolStripMenuItem tsiSkewness;
        private System.Windows.Forms.ToolStripMenuItem tsiKurtosis;
        private System.Windows.Forms.ToolStripMenuItem tsiFormula;
        private System.Windows.Forms.ToolStripMenuItem tsiAbsoluteBand;
        private System.Windows.Forms.ToolStripMenuItem tsiRelativeBandPerc;
        private System.Windows.Forms.ToolStripMenuItem tsiRelativeBand;
        private System.Windows.Forms.ToolStripMenuItem tsiRemBand;
        private System.Windows.Forms.ToolStripMenuItem tsiModulFactorPerc;
        private System.Windows.Forms.ToolStripMenuItem tsiModulFactorHz;
        private System.Windows.Forms.ToolStripButton tsbDelete;
        private System.Windows.Forms.ToolStripButton tsbUndo;
        private System.Windows.Forms.ToolStripButton tsbRedo;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripButton tsbCopy;
        private System.Windows.Forms.ToolStripButton tsbPaste;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripButton tsbMoveUp;
        private System.Windows.Forms.ToolStripButton tsbMoveDown;
        /// <summary>
        /// Holds the editor panel and the splitter, and fills the page below the header.
        /// </summary>
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Splitter splitter;
        private System.Windows.Forms.Panel panel12;
        /// <summary>
        /// The editor is placed here at run time and docks to fill it.
        /// </summary>
        private System.Windows.Forms.Panel panel11;
        private System.Windows.Forms.ToolStripMenuItem tsiEqPeak;
        private System.Windows.Forms.ToolStripMenuItem tsiEqPeakPeak;
        private System.Windows.Forms.ToolStripMenuItem tsiWaveRms;

        /// <summary>
        /// Only the components container is disposed here. The point editor and the formula dialog
        /// are released in BeforeDestroy.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates and lays out the header labels, the toolbar and the panels. The drop-down's item
        /// order here is the menu order. The texts set here are replaced when LocalizeAndLoadImages
        /// and LoadDataFrom run.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DPElementPointControlParams));
            this.img16x16 = new System.Windows.Forms.ImageList(this.components);
            this.img24x24 = new System.Windows.Forms.ImageList(this.components);
            this.lblHorzLine2 = new System.Windows.Forms.Label();
            this.lblDeviceTypeName = new System.Windows.Forms.Label();
            this.lblDeviceTypeCaption = new System.Windows.Forms.Label();
            this.lblHorzLine1 = new System.Windows.Forms.Label();
            this.lblIsSameControlParameters = new System.Windows.Forms.Label();
            this.cboIsSameControlParameters = new System.Windows.Forms.CheckBox();
            this.lblPointName = new System.Windows.Forms.Label();
            this.lblPointCaption = new System.Windows.Forms.Label();
            this.lblElelementModelName = new System.Windows.Forms.Label();
            this.lblElelementModelCaption = new System.Windows.Forms.Label();
            this.tbrDataPageToolbar = new System.Windows.Forms.ToolStrip();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.tsbReport = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.tsbAddParam = new System.Windows.Forms.ToolStripDropDownButton();
            this.tsiAverage = new System.Windows.Forms.ToolStripMenuItem();
            this.tsiPeak = new System.Windows.Forms.ToolStripMenuItem();
            this.tsiPeakPeak = new System.Windows.Forms.ToolStripMenuItem();
            this.tsiCrest = new System.Windows.Forms.ToolStripMenuItem();
            this.tsiSkewness = new System.Windows.Forms.ToolStripMenuItem();
            this.tsiKurtosis = new System.Windows.Forms.ToolStripMenuItem();
            this.tsiEqPeak = new System.Windows.Forms.ToolStripMenuItem();
            this.tsiEqPeakPeak = new System.Windows.Forms.ToolStripMenuItem();
            this.tsiFormula = new System.Windows.Forms.ToolStripMenuItem();
            this.tsiAbsoluteBand = new System.Windows.Forms.ToolStripMenuItem();
            this.tsiRelativeBandPerc = new System.Windows.Forms.ToolStripMenuItem();
            this.tsiRelativeBand = new System.Windows.Forms.ToolStripMenuItem();
            this.tsiRemBand = new System.Windows.Forms.ToolStripMenuItem();
            this.tsiModulFactorPerc = new System.Windows.Forms.ToolStripMenuItem();
            this.tsiModulFactorHz = new System.Windows.Forms.ToolStripMenuItem();
            this.tsbDelete = new System.Windows.Forms.ToolStripButton();
            this.tsbUndo = new System.Windows.Forms.ToolStripButton();
            this.tsbRedo = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.tsbCopy = new System.Windows.Forms.ToolStripButton();
            this.tsbPaste = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.tsbMoveUp = new System.Windows.Forms.ToolStripButton();
            this.tsbMoveDown = new System.Windows.Forms.ToolStripButton();
            this.panel1 = new System.Windows.Forms.Panel();
            this.panel12 = new System.Windows.Forms.Panel();
            this.splitter = new System.Windows.Forms.Splitter();
            this.panel11 = new System.Windows.Forms.Panel();
            this.tsiWaveRms = new System.Windows.Forms.ToolStripMenuItem();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            this.tbrDataPageToolbar.SuspendLayout();
            this.panel1.SuspendLayout();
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
            // lblHorzLine2
            // 
            this.lblHorzLine2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.lblHorzLine2.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblHorzLine2.Location = new System.Drawing.Point(12, 108);
            this.lblHorzLine2.Name = "lblHorzLine2";
            this.lblHorzLine2.Size = new System.Drawing.Size(596, 2);
            this.lblHorzLine2.TabIndex = 33;
            // 
            // lblDeviceTypeName
            // 
            this.lblDeviceTypeName.AutoSize = true;
            this.lblDeviceTypeName.Location = new System.Drawing.Point(120, 61);
            this.lblDeviceTypeName.Name = "lblDeviceTypeName";
            this.lblDeviceTypeName.Size = new System.Drawing.Size(57, 13);
            this.lblDeviceTypeName.TabIndex = 32;
            this.lblDeviceTypeName.Text = "СТД-3300";
            // 
            // lblDeviceTypeCaption
            // 
            this.lblDeviceTypeCaption.AutoSize = true;
            this.lblDeviceTypeCaption.Location = new System.Drawing.Point(9, 61);
            this.lblDeviceTypeCaption.Name = "lblDeviceTypeCaption";
            this.lblDeviceTypeCaption.Size = new System.Drawing.Size(74, 13);
            this.lblDeviceTypeCaption.TabIndex = 31;
            this.lblDeviceTypeCaption.Text = "Тип прибора:";
            // 
            // lblHorzLine1
            // 
            this.lblHorzLine1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.lblHorzLine1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblHorzLine1.Location = new System.Drawing.Point(12, 29);
            this.lblHorzLine1.Name = "lblHorzLine1";
            this.lblHorzLine1.Size = new System.Drawing.Size(596, 2);
            this.lblHorzLine1.TabIndex = 30;
            // 
            // lblIsSameControlParameters
            // 
            this.lblIsSameControlParameters.AutoSize = true;
            this.lblIsSameControlParameters.Location = new System.Drawing.Point(33, 85);
            this.lblIsSameControlParameters.Name = "lblIsSameControlParameters";
            this.lblIsSameControlParameters.Size = new System.Drawing.Size(237, 13);
            this.lblIsSameControlParameters.TabIndex = 29;
            this.lblIsSameControlParameters.Text = "Одинаковый набор контрольных параметров";
            // 
            // cboIsSameControlParameters
            // 
            this.cboIsSameControlParameters.AutoSize = true;
            this.cboIsSameControlParameters.Enabled = false;
            this.cboIsSameControlParameters.Location = new System.Drawing.Point(14, 85);
            this.cboIsSameControlParameters.Name = "cboIsSameControlParameters";
            this.cboIsSameControlParameters.Size = new System.Drawing.Size(15, 14);
            this.cboIsSameControlParameters.TabIndex = 28;
            this.cboIsSameControlParameters.UseVisualStyleBackColor = true;
            // 
            // lblPointName
            // 
            this.lblPointName.AutoSize = true;
            this.lblPointName.Location = new System.Drawing.Point(120, 8);
            this.lblPointName.Name = "lblPointName";
            this.lblPointName.Size = new System.Drawing.Size(46, 13);
            this.lblPointName.TabIndex = 27;
            this.lblPointName.Text = "Точка 1";
            // 
            // lblPointCaption
            // 
            this.lblPointCaption.AutoSize = true;
            this.lblPointCaption.Location = new System.Drawing.Point(9, 8);
            this.lblPointCaption.Name = "lblPointCaption";
            this.lblPointCaption.Size = new System.Drawing.Size(99, 13);
            this.lblPointCaption.TabIndex = 26;
            this.lblPointCaption.Text = "Точка измерения:";
            // 
            // lblElelementModelName
            // 
            this.lblElelementModelName.AutoSize = true;
            this.lblElelementModelName.Location = new System.Drawing.Point(120, 40);
            this.lblElelementModelName.Name = "lblElelementModelName";
            this.lblElelementModelName.Size = new System.Drawing.Size(107, 13);
            this.lblElelementModelName.TabIndex = 25;
            this.lblElelementModelName.Text = "Модель элемента 1";
            // 
            // lblElelementModelCaption
            // 
            this.lblElelementModelCaption.AutoSize = true;
            this.lblElelementModelCaption.Location = new System.Drawing.Point(9, 40);
            this.lblElelementModelCaption.Name = "lblElelementModelCaption";
            this.lblElelementModelCaption.Size = new System.Drawing.Size(101, 13);
            this.lblElelementModelCaption.TabIndex = 24;
            this.lblElelementModelCaption.Text = "Модель элемента:";
            // 
            // tbrDataPageToolbar
            // 
            this.tbrDataPageToolbar.BackColor = System.Drawing.SystemColors.Control;
            this.tbrDataPageToolbar.Dock = System.Windows.Forms.DockStyle.None;
            this.tbrDataPageToolbar.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.tbrDataPageToolbar.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripSeparator4,
            this.tsbReport,
            this.toolStripSeparator1,
            this.tsbAddParam,
            this.tsbDelete,
            this.tsbUndo,
            this.tsbRedo,
            this.toolStripSeparator3,
            this.tsbCopy,
            this.tsbPaste,
            this.toolStripSeparator2,
            this.tsbMoveUp,
            this.tsbMoveDown});
            this.tbrDataPageToolbar.Location = new System.Drawing.Point(73, 49);
            this.tbrDataPageToolbar.Name = "tbrDataPageToolbar";
            this.tbrDataPageToolbar.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            this.tbrDataPageToolbar.Size = new System.Drawing.Size(519, 38);
            this.tbrDataPageToolbar.TabIndex = 34;
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            this.toolStripSeparator4.Size = new System.Drawing.Size(6, 38);
            // 
            // tsbReport
            // 
            this.tsbReport.Image = ((System.Drawing.Image)(resources.GetObject("tsbReport.Image")));
            this.tsbReport.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbReport.Name = "tsbReport";
            this.tsbReport.Size = new System.Drawing.Size(43, 35);
            this.tsbReport.Text = "Отчет";
            this.tsbReport.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 38);
            // 
            // tsbAddParam
            // 
            this.tsbAddParam.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbAddParam.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsiAverage,
            this.tsiWaveRms,
            this.tsiPeak,
            this.tsiPeakPeak,
            this.tsiCrest,
            this.tsiSkewness,
            this.tsiKurtosis,
            this.tsiEqPeak,
            this.tsiEqPeakPeak,
            this.tsiFormula,
            this.tsiAbsoluteBand,
            this.tsiRelativeBandPerc,
            this.tsiRelativeBand,
            this.tsiRemBand,
            this.tsiModulFactorPerc,
            this.tsiModulFactorHz});
            this.tsbAddParam.Image = ((System.Drawing.Image)(resources.GetObject("tsbAddParam.Image")));
            this.tsbAddParam.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbAddParam.Name = "tsbAddParam";
            this.tsbAddParam.Size = new System.Drawing.Size(29, 35);
            this.tsbAddParam.Text = "toolStripDropDownButton1";
            // 
            // tsiAverage
            // 
            this.tsiAverage.Name = "tsiAverage";
            this.tsiAverage.Size = new System.Drawing.Size(225, 22);
            this.tsiAverage.Text = "Среднее";
            // 
            // tsiPeak
            // 
            this.tsiPeak.Name = "tsiPeak";
            this.tsiPeak.Size = new System.Drawing.Size(225, 22);
            this.tsiPeak.Text = "Амплитутда";
            // 
            // tsiPeakPeak
            // 
            this.tsiPeakPeak.Name = "tsiPeakPeak";
            this.tsiPeakPeak.Size = new System.Drawing.Size(225, 22);
            this.tsiPeakPeak.Text = "Размах";
            // 
            // tsiCrest
            // 
            this.tsiCrest.Name = "tsiCrest";
            this.tsiCrest.Size = new System.Drawing.Size(225, 22);
            this.tsiCrest.Text = "Пик-фактор";
            // 
            // tsiSkewness
            // 
            this.tsiSkewness.Name = "tsiSkewness";
            this.tsiSkewness.Size = new System.Drawing.Size(225, 22);
            this.tsiSkewness.Text = "Асимметрия";
            // 
            // tsiKurtosis
            // 
            this.tsiKurtosis.Name = "tsiKurtosis";
            this.tsiKurtosis.Size = new System.Drawing.Size(225, 22);
            this.tsiKurtosis.Text = "Эксцесс";
            // 
            // tsiEqPeak
            // 
            this.tsiEqPeak.Name = "tsiEqPeak";
            this.tsiEqPeak.Size = new System.Drawing.Size(225, 22);
            this.tsiEqPeak.Text = "Эквив. Пик";
            // 
            // tsiEqPeakPeak
            // 
            this.tsiEqPeakPeak.Name = "tsiEqPeakPeak";
            this.tsiEqPeakPeak.Size = new System.Drawing.Size(225, 22);
            this.tsiEqPeakPeak.Text = "Эквив. Пик-Пик";
            // 
            // tsiFormula
            // 
            this.tsiFormula.Name = "tsiFormula";
            this.tsiFormula.Size = new System.Drawing.Size(225, 22);
            this.tsiFormula.Text = "Формула";
            // 
            // tsiAbsoluteBand
            // 
            this.tsiAbsoluteBand.Name = "tsiAbsoluteBand";
            this.tsiAbsoluteBand.Size = new System.Drawing.Size(225, 22);
            this.tsiAbsoluteBand.Text = "Абсолютная полоса";
            // 
            // tsiRelativeBandPerc
            // 
            this.tsiRelativeBandPerc.Name = "tsiRelativeBandPerc";
            this.tsiRelativeBandPerc.Size = new System.Drawing.Size(225, 22);
            this.tsiRelativeBandPerc.Text = "Относительная полоса (%)";
            // 
            // tsiRelativeBand
            // 
            this.tsiRelativeBand.Name = "tsiRelativeBand";
            this.tsiRelativeBand.Size = new System.Drawing.Size(225, 22);
            this.tsiRelativeBand.Text = "Относительная полоса (Гц)";
            // 
            // tsiRemBand
            // 
            this.tsiRemBand.Name = "tsiRemBand";
            this.tsiRemBand.Size = new System.Drawing.Size(225, 22);
            this.tsiRemBand.Text = "Полоса-остаток";
            // 
            // tsiModulFactorPerc
            // 
            this.tsiModulFactorPerc.Name = "tsiModulFactorPerc";
            this.tsiModulFactorPerc.Size = new System.Drawing.Size(225, 22);
            this.tsiModulFactorPerc.Text = "Фактор-модуляции (%)";
            // 
            // tsiModulFactorHz
            // 
            this.tsiModulFactorHz.Name = "tsiModulFactorHz";
            this.tsiModulFactorHz.Size = new System.Drawing.Size(225, 22);
            this.tsiModulFactorHz.Text = "Фактор модуляции (Гц)";
            // 
            // tsbDelete
            // 
            this.tsbDelete.Image = ((System.Drawing.Image)(resources.GetObject("tsbDelete.Image")));
            this.tsbDelete.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbDelete.Name = "tsbDelete";
            this.tsbDelete.Size = new System.Drawing.Size(55, 35);
            this.tsbDelete.Text = "Удалить";
            this.tsbDelete.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            // 
            // tsbUndo
            // 
            this.tsbUndo.Image = ((System.Drawing.Image)(resources.GetObject("tsbUndo.Image")));
            this.tsbUndo.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbUndo.Name = "tsbUndo";
            this.tsbUndo.Size = new System.Drawing.Size(65, 35);
            this.tsbUndo.Text = "Отменить";
            this.tsbUndo.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            // 
            // tsbRedo
            // 
            this.tsbRedo.Image = ((System.Drawing.Image)(resources.GetObject("tsbRedo.Image")));
            this.tsbRedo.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbRedo.Name = "tsbRedo";
            this.tsbRedo.Size = new System.Drawing.Size(55, 35);
            this.tsbRedo.Text = "Вернуть";
            this.tsbRedo.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(6, 38);
            // 
            // tsbCopy
            // 
            this.tsbCopy.Image = ((System.Drawing.Image)(resources.GetObject("tsbCopy.Image")));
            this.tsbCopy.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbCopy.Name = "tsbCopy";
            this.tsbCopy.Size = new System.Drawing.Size(76, 35);
            this.tsbCopy.Text = "Копировать";
            this.tsbCopy.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.tsbCopy.ToolTipText = "Переместить вверх";
            // 
            // tsbPaste
            // 
            this.tsbPaste.Image = ((System.Drawing.Image)(resources.GetObject("tsbPaste.Image")));
            this.tsbPaste.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbPaste.Name = "tsbPaste";
            this.tsbPaste.Size = new System.Drawing.Size(59, 35);
            this.tsbPaste.Text = "Вставить";
            this.tsbPaste.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.tsbPaste.ToolTipText = "Переместить вниз";
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(6, 38);
            // 
            // tsbMoveUp
            // 
            this.tsbMoveUp.Image = ((System.Drawing.Image)(resources.GetObject("tsbMoveUp.Image")));
            this.tsbMoveUp.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbMoveUp.Name = "tsbMoveUp";
            this.tsbMoveUp.Size = new System.Drawing.Size(42, 35);
            this.tsbMoveUp.Text = "Вверх";
            this.tsbMoveUp.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            // 
            // tsbMoveDown
            // 
            this.tsbMoveDown.Image = ((System.Drawing.Image)(resources.GetObject("tsbMoveDown.Image")));
            this.tsbMoveDown.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbMoveDown.Name = "tsbMoveDown";
            this.tsbMoveDown.Size = new System.Drawing.Size(37, 35);
            this.tsbMoveDown.Text = "Вниз";
            this.tsbMoveDown.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            // 
            // panel1
            // 
            this.panel1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.panel1.AutoScroll = true;
            this.panel1.Controls.Add(this.panel12);
            this.panel1.Controls.Add(this.splitter);
            this.panel1.Controls.Add(this.panel11);
            this.panel1.Location = new System.Drawing.Point(12, 120);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(600, 410);
            this.panel1.TabIndex = 35;
            // 
            // panel12
            // 
            this.panel12.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel12.Location = new System.Drawing.Point(593, 0);
            this.panel12.Name = "panel12";
            this.panel12.Size = new System.Drawing.Size(7, 410);
            this.panel12.TabIndex = 0;
            // 
            // splitter
            // 
            this.splitter.Location = new System.Drawing.Point(590, 0);
            this.splitter.MinExtra = 4;
            this.splitter.MinSize = 250;
            this.splitter.Name = "splitter";
            this.splitter.Size = new System.Drawing.Size(3, 410);
            this.splitter.TabIndex = 1;
            this.splitter.TabStop = false;
            // 
            // panel11
            // 
            this.panel11.Dock = System.Windows.Forms.DockStyle.Left;
            this.panel11.Location = new System.Drawing.Point(0, 0);
            this.panel11.Name = "panel11";
            this.panel11.Size = new System.Drawing.Size(590, 410);
            this.panel11.TabIndex = 2;
            // 
            // tsiWaveRms
            // 
            this.tsiWaveRms.Name = "tsiWaveRms";
            this.tsiWaveRms.Size = new System.Drawing.Size(225, 22);
            this.tsiWaveRms.Text = "СКЗ сигнала";
            // 
            // DPElementPointControlParams
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.tbrDataPageToolbar);
            this.Controls.Add(this.lblHorzLine2);
            this.Controls.Add(this.lblDeviceTypeName);
            this.Controls.Add(this.lblDeviceTypeCaption);
            this.Controls.Add(this.lblHorzLine1);
            this.Controls.Add(this.lblIsSameControlParameters);
            this.Controls.Add(this.cboIsSameControlParameters);
            this.Controls.Add(this.lblPointName);
            this.Controls.Add(this.lblPointCaption);
            this.Controls.Add(this.lblElelementModelName);
            this.Controls.Add(this.lblElelementModelCaption);
            this.Name = "DPElementPointControlParams";
            this.Size = new System.Drawing.Size(620, 544);
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            this.tbrDataPageToolbar.ResumeLayout(false);
            this.tbrDataPageToolbar.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

    }
}
