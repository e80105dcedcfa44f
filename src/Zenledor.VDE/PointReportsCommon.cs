/*
 * Builds two report controls, one for a point's channels and one for its parameters, and fills
 * them for an element model, a machine element, a whole machine or a single machine point. Each
 * entry point creates both controls with reference dictionaries and images, then restores the
 * saved layout from a per-user config file. It then sets column visibility from device
 * capabilities, turns domain objects or hierarchy-model nodes into point, element and machine
 * report objects, loads them, and docks the chosen control in the tab panel. The order matters:
 * column visibility is set after the config is loaded, so it wins over the saved layout. The
 * dialog entry point saves the layout only after the modal window closes. The static
 * ChoosenReportType and the config file names are shared by every caller.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Resources;
using Zenledor.DomainObjects;
using Zenledor.VDEFacade;


namespace Zenledor.VDE
{
    /// <summary>
    /// Holds only static members, so all report state outside the controls themselves lives in the
    /// static fields below and is shared process-wide.
    /// </summary>
    class PointReportsCommon
    {
        #region === Auxiliary Data ===

        /// <summary>
        /// The numeric values double as tab page indexes: AppearPointReportTabs selects
        /// TabPages[(int)selReport], and InitElementModelReportTabs treats page 0 as channels and
        /// page 1 as parameters, so the enum, the tab order and these values must stay in step.
        /// </summary>
        public enum PointReportType { ChannelsReport = 0, ParametersReport = 1 };

        // current type of point report
        public static PointReportType ChoosenReportType = PointReportType.ChannelsReport;

        // Names of report config files
        public static string m_CfgElementPointsChannels = Application.LocalUserAppDataPath + @"\..\PointReport.ElementPointsChannels.cfg";
        /// <summary>
        /// Every config path goes through the parent folder of Application.LocalUserAppDataPath, so
        /// the files sit one level above the per-user application data folder. They therefore do
        /// not change when that folder's last path segment does. Each report kind has its own file,
        /// so a channel layout and a parameter layout never overwrite each other.
        /// </summary>
        public static string m_CfgElementPointsParameters = Application.LocalUserAppDataPath + @"\..\PointReport.ElementPointsParameters.cfg";
        public static string m_CfgMachinePointChannels = Application.LocalUserAppDataPath + @"\..\PointReport.MachinePointChannels.cfg";
        public static string m_CfgMachinePointParameters = Application.LocalUserAppDataPath + @"\..\PointReport.MachinePointParameters.cfg";
        public static string m_CfgMachineChannels = Application.LocalUserAppDataPath + @"\..\PointReport.MachineChannels.cfg";
        public static string m_CfgMachineParameters = Application.LocalUserAppDataPath + @"\..\PointReport.MachineParameters.cfg";

        // Name of resourses for PointReportTabs
        private static string CaptionResNameCP = "DPElementPointControlParams_Title";
        /// <summary>
        /// These are resource keys, not display text. InitElementModelReportTabs resolves them
        /// through ResourceLoaderStr and ResourceLoaderGra, and it also uses the icon names as
        /// ImageList keys.
        /// </summary>
        private static string IconResNameCP = "ControlParameters";
        private static string CaptionResNameCH = "DPElementPointChannels_Caption";
        private static string IconResNameCH = "WaveChannel";

        #endregion

        #region === Initialize Data Classes ===

        /// <summary>
        /// Temporary bundle gathered from one point before InitPointReportChannels turns it into a
        /// PRPointDO. Signal properties come from the first wave or envelope channel found, while
        /// the channel property lists collect every matching channel.
        /// </summary>
        public class PointChannelInitData {

            /// <summary>
            /// Model-point properties; copied to PRPointDO.Properties only when not null.
            /// </summary>
            public ModelPointProperties mpProps;

            public WaveProperties waveProps;
            public EnvelopeProperties envelopeProps;

            /// <summary>
            /// Both lists must be created before InitPointReportChannels runs, because it reads
            /// their Count without a null check; every producer in this class creates them first.
            /// </summary>
            public System.Collections.Generic.List<ChannelProperties> waveChannelPropsList;
            public System.Collections.Generic.List<ChannelProperties> envelopeChannelPropsList;

            /// <summary>
            /// Left null when no machine point is paired with the model point, which happens in
            /// element-model reports or when the machine-point array length does not match.
            /// </summary>
            public MachinePoint machinePoint;
        }

        /// <summary>
        /// Temporary bundle for one point's parameters: for each of wave and envelope it holds the
        /// signal properties plus bands, monitoring formulas and calculation parameters, each with
        /// its parameter regions. InitPointReportParameters flattens it into PRParametersDO items.
        /// </summary>
        public class PointParameterInitData {

            /// <summary>
            /// One monitoring formula with its regions; regions stays null when the source has
            /// none, and HandleParamRegions then leaves the report item without regions.
            /// </summary>
            public class FormulaReport {
                public MonitoringFormulaProperties mFormula;
                public System.Collections.Generic.List<ParamRegionProperties> regions;
            }

            /// <summary>
            /// One band row. RotationNumber is display text, not a number: either "N" followed by
            /// the rotation index or the name of the model point that owns the linked tacho
            /// channel.
            /// </summary>
            public class BandReport {
                public BandProperties bandProps;
                public System.Collections.Generic.List<ParamRegionProperties> regions;
                public string RotationNumber;
                public ParameterProperties PhaseProp;
                /// <summary>
                /// Sorted order numbers of the bands that a remaining band refers to, e.g.
                /// references to bands numbered 3, 1 and 2 are stored as 1, 2, 3.
                /// </summary>
                public System.Collections.Generic.List<int> RelBandOrderNumbers;
            }

            /// <summary>
            /// One calculation parameter, e.g. a wave calc parameter or the envelope crest
            /// parameter, with its regions.
            /// </summary>
            public class CalcParamReport {
                public ParameterProperties calcProps;
                public System.Collections.Generic.List<ParamRegionProperties> regions;
            }

            /// <summary>
            /// These flags decide whether InitPointReportParameters emits a wave or an envelope
            /// parameter group at all, so a signal with properties but the flag unset would be left
            /// out.
            /// </summary>
            public bool bWaveAssigned;
            public bool bEnvelopeAssigned;

            public ModelPointProperties mpProps;

            public WaveProperties waveProps;
            public EnvelopeProperties envelopeProps;

            public System.Collections.Generic.List<FormulaReport> waveFormulas;
            public System.Collections.Generic.List<FormulaReport> envelopeFormulas;

            public System.Collections.Generic.List<BandReport> waveBands;
            public System.Collections.Generic.List<BandReport> envelopeBands;

            public System.Collections.Generic.List<CalcParamReport> waveCalcParams;
            public System.Collections.Generic.List<CalcParamReport> envelopeCalcParams;

            public MachinePoint machinePoint;

        }

        #endregion

        #region === Report tables data ===

        /// <summary>
        /// Converts every non-null unit in the reference table into a report dictionary item,
        /// skipping null entries. The item is added to the list before its fields are filled, which
        /// works because the list holds the reference. ShortName reuses the abbreviation, so units
        /// have no separate short name.
        /// </summary>
        public static Zenledor.PointReports.PRRefTItem[] GetUnitsDictionary() {
            System.Collections.Generic.List<Zenledor.PointReports.PRRefTItem> itemList =
                        new System.Collections.Generic.List<Zenledor.PointReports.PRRefTItem>();

            // A null array from GetAllUnits would throw on Length; the method relies on the
            // reference table always returning an array.
            RefTableUnit[] units = ModeWindow1DB.RefTable.UnitsTables.GetAllUnits();
            for (int N = 0; N < units.Length; ++N)
            {
                if (units[N] != null)
                {
                    Zenledor.PointReports.PRRefTItem refTItem = new Zenledor.PointReports.PRRefTItem();
                    itemList.Add(refTItem);
                    refTItem.ID = (int)units[N].UnitID;
                    refTItem.Name = units[N].UnitName;
                    refTItem.Abbrev = units[N].UnitNameAbbrev;
                    refTItem.ShortName = refTItem.Abbrev;
                }
            }

            return itemList.ToArray();
        }

        /// <summary>
        /// Same conversion for measurement directions, except that ShortName comes from the
        /// direction's symbol and Abbrev from its own abbreviation, so all four text fields can
        /// differ.
        /// </summary>
        public static Zenledor.PointReports.PRRefTItem[] GetDirectionDictionary() {
            System.Collections.Generic.List<Zenledor.PointReports.PRRefTItem> itemList =
                        new System.Collections.Generic.List<Zenledor.PointReports.PRRefTItem>();

            RefTableDirection[] directions = ModeWindow1DB.RefTable.DirectionTypes.GetAllDirections();
            for (int N = 0; N < directions.Length; ++N)
            {
                if (directions[N] != null)
                {
                    Zenledor.PointReports.PRRefTItem refTItem = new Zenledor.PointReports.PRRefTItem();
                    itemList.Add(refTItem);
                    refTItem.ID = (int)directions[N].TypeID;
                    refTItem.Name = directions[N].NameFull;
                    refTItem.ShortName = directions[N].NameSymbol;
                    refTItem.Abbrev = directions[N].NameAbbrev;
                }
            }

            return itemList.ToArray();
        }

        /// <summary>
        /// Converts averaging types; only ID and Name exist in the source, so ShortName copies Name
        /// and Abbrev is left unset.
        /// </summary>
        public static Zenledor.PointReports.PRRefTItem[] GetAverageTypesDictionary() {
            System.Collections.Generic.List<Zenledor.PointReports.PRRefTItem> itemList =
                        new System.Collections.Generic.List<Zenledor.PointReports.PRRefTItem>();

            RefTableAverage[] average = ModeWindow1DB.RefTable.AverageTypes.GetAllAverages();
            for (int N = 0; N < average.Length; ++N)
            {
                if (average[N] != null)
                {
                    Zenledor.PointReports.PRRefTItem refTItem = new Zenledor.PointReports.PRRefTItem();
                    itemList.Add(refTItem);
                    refTItem.ID = (int)average[N].TypeID;
                    refTItem.Name = average[N].Name;
                    refTItem.ShortName = refTItem.Name;
                }
            }

            return itemList.ToArray();
        }

        /// <summary>
        /// Converts synchronization types with the same ID/Name pattern as averaging types; Abbrev
        /// is left unset.
        /// </summary>
        public static Zenledor.PointReports.PRRefTItem[] GetSyncTypesDictionary() {
            System.Collections.Generic.List<Zenledor.PointReports.PRRefTItem> itemList =
                        new System.Collections.Generic.List<Zenledor.PointReports.PRRefTItem>();

            RefTableSync[] sync = ModeWindow1DB.RefTable.SyncTypes.GetAllSyncs();
            for (int N = 0; N < sync.Length; ++N)
            {
                if (sync[N] != null)
                {
                    Zenledor.PointReports.PRRefTItem refTItem = new Zenledor.PointReports.PRRefTItem();
                    itemList.Add(refTItem);
                    refTItem.ID = (int)sync[N].TypeID;
                    refTItem.Name = sync[N].Name;
                    refTItem.ShortName = refTItem.Name;
                }
            }

            return itemList.ToArray();
        }

        /// <summary>
        /// Converts window types with the same ID/Name pattern. Only the channel report loads this
        /// dictionary; the parameter report never receives it.
        /// </summary>
        public static Zenledor.PointReports.PRRefTItem[] GetWindowTypesDictionary() {
            System.Collections.Generic.List<Zenledor.PointReports.PRRefTItem> itemList =
                        new System.Collections.Generic.List<Zenledor.PointReports.PRRefTItem>();

            RefTableWindow[] window = ModeWindow1DB.RefTable.WindowTypes.GetAllWindows();
            for (int N = 0; N < window.Length; ++N)
            {
                if (window[N] != null)
                {
                    Zenledor.PointReports.PRRefTItem refTItem = new Zenledor.PointReports.PRRefTItem();
                    itemList.Add(refTItem);
                    refTItem.ID = (int)window[N].TypeID;
                    refTItem.Name = window[N].Name;
                    refTItem.ShortName = refTItem.Name;
                }
            }

            return itemList.ToArray();
        }

        #endregion

        #region === Report Functions ===

        /// <summary>
        /// Both report controls send their unhandled exceptions here, and only the exception
        /// message is shown in a message box; the stack and inner exceptions are not shown.
        /// </summary>
        public static void OnPRExceptionEvent(object sender, System.Exception e) {
            MessageBox.Show(e.Message);
        }

        /// <summary>
        /// Creates a new channel report, fills its lookup dictionaries and images, and hooks the
        /// exception handler. When parent is null the control is returned unparented and never made
        /// visible here. Every caller in this class passes null and lets AppearPointReportTabs
        /// parent it later.
        /// </summary>
        public static void CreatePointChannelReport(
                out Zenledor.PointReports.PointChannelReport pointChannelReport, Control parent) {

            pointChannelReport = new Zenledor.PointReports.PointChannelReport();

            // The dictionaries are loaded before any data so the report can resolve unit,
            // direction, sync, averaging and window IDs when points arrive.
            pointChannelReport.LoadUnits(GetUnitsDictionary());
            pointChannelReport.LoadDirections(GetDirectionDictionary());
            pointChannelReport.LoadSyncTypes(GetSyncTypesDictionary());
            pointChannelReport.LoadAverageTypes(GetAverageTypesDictionary());
            pointChannelReport.LoadWindowTypes(GetWindowTypesDictionary());

            // Icons are converted with ToBitmap while the two vibro point images come straight
            // from bitmaps; each PRImage slot gets exactly one image.
            pointChannelReport.LoadImage(Zenledor.PointReports.PRImage.Machine,
                ResourceLoaderGra.GetIcon("Machine").ToBitmap());
            pointChannelReport.LoadImage(Zenledor.PointReports.PRImage.MachineElement,
                ResourceLoaderGra.GetIcon("MachineElement").ToBitmap());
            pointChannelReport.LoadImage(Zenledor.PointReports.PRImage.VibroAcc,
                ResourceLoaderGra.GetBitmap("1ChannelPoint"));
            pointChannelReport.LoadImage(Zenledor.PointReports.PRImage.VibroSVel,
                ResourceLoaderGra.GetBitmap("2ChannelPoint"));
            pointChannelReport.LoadImage(Zenledor.PointReports.PRImage.WaveChannel,
                ResourceLoaderGra.GetIcon("WaveChannel").ToBitmap());
            pointChannelReport.LoadImage(Zenledor.PointReports.PRImage.Envelope,
                ResourceLoaderGra.GetIcon("Envelope").ToBitmap());
            pointChannelReport.LoadImage(Zenledor.PointReports.PRImage.Parameter,
                ResourceLoaderGra.GetIcon("Parameter").ToBitmap());
            pointChannelReport.LoadImage(Zenledor.PointReports.PRImage.MonitoringFormula,
                ResourceLoaderGra.GetIcon("MonitoringFormula").ToBitmap());

            // Removing the handler before adding it keeps at most one subscription of
            // OnPRExceptionEvent, so an exception never opens two message boxes.
            pointChannelReport.UnhandledExceptionEvent -= new Zenledor.PointReports.PRExceptionHandler(
                                                                                            OnPRExceptionEvent);
            pointChannelReport.UnhandledExceptionEvent += new Zenledor.PointReports.PRExceptionHandler(
                                                                                            OnPRExceptionEvent);

            // Without a parent the control stays unattached and keeps its default visibility; the
            // data loading that follows does not need it on screen.
            if (parent == null)
                return;

            // Only a control without a parent is docked. It is hidden while it is parented and
            // docked and then shown, so it never appears undocked inside the new parent.
            if (pointChannelReport.Parent == null)
            {
                pointChannelReport.Visible = false;
                pointChannelReport.Parent = parent;
                pointChannelReport.Dock = DockStyle.Fill;
            }

            pointChannelReport.Visible = true;
        }

        /// <summary>
        /// Parameter counterpart of CreatePointChannelReport, with the same dictionary, image,
        /// exception and parenting steps. It adds the show-formula hook and skips the window-type
        /// dictionary.
        /// </summary>
        public static void CreatePointParameterReport(
                out Zenledor.PointReports.PointParameterReport pointParameterReport, Control parent) {

            pointParameterReport = new Zenledor.PointReports.PointParameterReport();

            pointParameterReport.LoadUnits(GetUnitsDictionary());
            pointParameterReport.LoadDirections(GetDirectionDictionary());
            pointParameterReport.LoadSyncTypes(GetSyncTypesDictionary());
            pointParameterReport.LoadAverageTypes(GetAverageTypesDictionary());

            pointParameterReport.LoadImage(Zenledor.PointReports.PRImage.Machine,
                ResourceLoaderGra.GetIcon("Machine").ToBitmap());
            pointParameterReport.LoadImage(Zenledor.PointReports.PRImage.MachineElement,
                ResourceLoaderGra.GetIcon("MachineElement").ToBitmap());
            pointParameterReport.LoadImage(Zenledor.PointReports.PRImage.VibroAcc,
                ResourceLoaderGra.GetBitmap("1ChannelPoint"));
            pointParameterReport.LoadImage(Zenledor.PointReports.PRImage.VibroSVel,
                ResourceLoaderGra.GetBitmap("2ChannelPoint"));
            pointParameterReport.LoadImage(Zenledor.PointReports.PRImage.WaveChannel,
                ResourceLoaderGra.GetIcon("WaveChannel").ToBitmap());
            pointParameterReport.LoadImage(Zenledor.PointReports.PRImage.Envelope,
                ResourceLoaderGra.GetIcon("Envelope").ToBitmap());
            pointParameterReport.LoadImage(Zenledor.PointReports.PRImage.Parameter,
                ResourceLoaderGra.GetIcon("Parameter").ToBitmap());
            pointParameterReport.LoadImage(Zenledor.PointReports.PRImage.MonitoringFormula,
                ResourceLoaderGra.GetIcon("MonitoringFormula").ToBitmap());

            pointParameterReport.UnhandledExceptionEvent -= new Zenledor.PointReports.PRExceptionHandler(
                                                                                            OnPRExceptionEvent);
            pointParameterReport.UnhandledExceptionEvent += new Zenledor.PointReports.PRExceptionHandler(
                                                                                            OnPRExceptionEvent);

            // The same remove-then-add pattern keeps OnPRShowFormula subscribed at most once, so
            // clicking a formula opens only one editor.
            pointParameterReport.ShowFormulaEvent -= new Zenledor.PointReports.PRShowFormulaEventHandler(
                                                                                              OnPRShowFormula);
            pointParameterReport.ShowFormulaEvent += new Zenledor.PointReports.PRShowFormulaEventHandler(
                                                                                              OnPRShowFormula);

            if (parent == null)
                return;

            if (pointParameterReport.Parent == null)
            {
                pointParameterReport.Visible = false;
                pointParameterReport.Parent = parent;
                pointParameterReport.Dock = DockStyle.Fill;
            }

            pointParameterReport.Visible = true;
        }

        /// <summary>
        /// Builds both reports for one element model from its model points, without any machine
        /// points. Steps run in order: create, restore layout, apply device columns, convert
        /// points, bind, and show. Any null input or null intermediate list stops the method before
        /// the tabs are filled, so the tabs keep their old content.
        /// </summary>
        public static void LoadElementModelReport(
                    PointReportTabs pointReportTabs,
                    PointReportType selReport,
                    Zenledor.VDEHModel.ElementModelNode elementModel,
                    ModelPointDO[] modelPoints) {
            // modelPoints may be empty but not null; an empty array yields an element with no
            // points.
            if (pointReportTabs == null || elementModel == null || modelPoints == null)
                return;

            Zenledor.PointReports.PointChannelReport pointChannelReport = null;
            Zenledor.PointReports.PointParameterReport pointParameterReport = null;

            // Point channel report data binding.
            System.Collections.Generic.List<Zenledor.PointReports.PRPointDO> prChannelsList = null;
            // Passing null for the parent keeps the control detached until AppearPointReportTabs
            // docks it in the viewer panel.
            CreatePointChannelReport(out pointChannelReport, null);
            if (pointChannelReport == null)
                return;
            LoadChannelsReportConfig(pointChannelReport, m_CfgElementPointsChannels);
            // Column visibility is applied after the saved config is loaded, so the device's tacho
            // and envelope support always wins over a stale saved layout.
            UpdateElementPointChannelReportColumns(elementModel, pointChannelReport);

            // Point parameters report data binding.
            System.Collections.Generic.List<Zenledor.PointReports.PRPointDO> prParametersList = null;
            CreatePointParameterReport(out pointParameterReport, null);
            if (pointParameterReport == null)
                return;
            LoadParametersReportConfig(pointParameterReport, m_CfgElementPointsParameters);
            
            // get elementModel point report channels list
            GetElementModelPointsChannels(modelPoints, null, out prChannelsList);
            // GetElementModelPointsChannels always assigns a new list, so this check only guards
            // against a future change to that method.
            if (prChannelsList == null)
                return;

            // get elementModel point report parameters list
            GetElementModelPointsParameters(modelPoints, null, null, out prParametersList);
            if (prParametersList == null)
                return;

            // Point channels report data bingding
            LoadElementModelChannelReport(pointChannelReport, elementModel, null, prChannelsList);

            // Point parameters report data bingding
            LoadElementModelParameterReport(pointParameterReport, elementModel, null, prParametersList);

            // Shows the tab chosen by the caller. The machine-element and machine variants use the
            // static ChoosenReportType instead.
            AppearPointReportTabs(pointReportTabs, selReport, pointChannelReport, pointParameterReport);
        }

        /// <summary>
        /// Like LoadElementModelReport, but each model point is paired by array index with a
        /// machine point, and band rotations are resolved through the machine element's linked
        /// tacho channels.
        /// </summary>
        public static void LoadMachineElementModelReport(
                    PointReportTabs pointReportTabs,
                    Zenledor.VDEHModel.MachineModelElementNode machineElementModel,
                    ModelPointDO[] modelPoints,
                    MachinePoint[] machinePoints) {
            if (pointReportTabs == null || machineElementModel == null || modelPoints == null)
                return;
            // Pairing is purely positional, so both arrays must have the same length: with 3 model
            // points, exactly 3 machine points, machinePoints[i] belonging to modelPoints[i].
            if (machinePoints == null || machinePoints.Length != modelPoints.Length)
                return;

            // The report describes the element model behind this machine element, so it reuses the
            // element-point config files and device-based columns.
            Zenledor.VDEHModel.ElementModelNode elementModel = machineElementModel.Model;
            if (elementModel == null)
                return;

            Zenledor.PointReports.PointChannelReport pointChannelReport = null;
            Zenledor.PointReports.PointParameterReport pointParameterReport = null;

            // Point channel report data binding.
            System.Collections.Generic.List<Zenledor.PointReports.PRPointDO> prChannelsList = null;
            CreatePointChannelReport(out pointChannelReport, null);
            if (pointChannelReport == null)
                return;
            LoadChannelsReportConfig(pointChannelReport, m_CfgElementPointsChannels);
            UpdateElementPointChannelReportColumns(elementModel, pointChannelReport);

            // Point parameters report data binding.
            System.Collections.Generic.List<Zenledor.PointReports.PRPointDO> prParametersList = null;
            CreatePointParameterReport(out pointParameterReport, null);
            if (pointParameterReport == null)
                return;
            LoadParametersReportConfig(pointParameterReport, m_CfgElementPointsParameters);

            // get elementModel point report channels list
            GetElementModelPointsChannels(modelPoints, machinePoints, out prChannelsList);
            if (prChannelsList == null)
                return;

            // get elementModel point report parameters list
            GetElementModelPointsParameters(modelPoints, machinePoints, machineElementModel, out prParametersList);
            if (prParametersList == null)
                return;

            // Point channels report data bingding
            LoadElementModelChannelReport(pointChannelReport, elementModel, machineElementModel, prChannelsList);

            // Point parameters report data bingding
            LoadElementModelParameterReport(pointParameterReport, elementModel, machineElementModel, prParametersList);

            // Uses the shared static selection, so whatever a caller last stored in
            // ChoosenReportType decides which tab opens first.
            AppearPointReportTabs(pointReportTabs, ChoosenReportType, pointChannelReport, pointParameterReport);
        }

        /// <summary>
        /// Builds both reports for a whole machine, one element group per machine-model element. It
        /// uses its own config files. The machine node, when given, supplies the displayed machine
        /// name; otherwise the machine model's name is used.
        /// </summary>
        public static void LoadMachineReport(
                    PointReportTabs pointReportTabs,
                    Zenledor.VDEHModel.MachineModelNode machineModel,
                    Zenledor.VDEHModel.MachineNode machine,
                    Zenledor.VDEConnectivity.MachinePointsDO machinePointsDO) {

            // machine may be null; only the model and the point lookup object are required.
            if (pointReportTabs == null || machineModel == null || machinePointsDO == null)
                return;

            Zenledor.PointReports.PointChannelReport pointChannelReport = null;
            Zenledor.PointReports.PointParameterReport pointParameterReport = null;

            // Point channel report data binding.
            // initalize data for report binding
            CreatePointChannelReport(out pointChannelReport, null);
            // Unlike the element reports, columns here depend on every element's device: a column
            // is shown if any element's device supports it.
            if (pointChannelReport == null)
                return;
            // load report view initialazing by a saved config file
            LoadChannelsReportConfig(pointChannelReport, m_CfgMachineChannels);
            // all column display according with assigned device to each element model
            UpdateMachinePointChannelReportConfig(machineModel, pointChannelReport);

            // Point parameters report data binding.
            CreatePointParameterReport(out pointParameterReport, null);
            if (pointParameterReport == null)
                return;
            // No device-based column update runs for the parameter report; its layout comes only
            // from the saved config.
            LoadParametersReportConfig(pointParameterReport, m_CfgMachineParameters);

            // Get machine model channels and parameters report data
            System.Collections.Generic.List<Zenledor.PointReports.PRElementDO> prChannelsList =
                new System.Collections.Generic.List<Zenledor.PointReports.PRElementDO>();
            System.Collections.Generic.List<Zenledor.PointReports.PRElementDO> prParametersList =
                new System.Collections.Generic.List<Zenledor.PointReports.PRElementDO>();

            // Each machine-model element becomes one PRElementDO in each report. A null element, a
            // missing model, or a failed lookup returns from the whole method, so no tabs are
            // filled at all instead of showing a partial machine.
            foreach (System.Collections.Generic.KeyValuePair<Guid, Zenledor.VDEHModel.MachineModelElementNode>
                        idName in machineModel.Elements)
            {
                Zenledor.VDEHModel.MachineModelElementNode machineElementModel = idName.Value;
                // This return leaves the method entirely, not just the loop, and the two reports
                // that were already created are never shown.
                if (machineElementModel == null)
                    return;
                Zenledor.VDEHModel.ElementModelNode elementModel = machineElementModel.Model;
                if (elementModel == null)
                    return;
                ModelPointDO[] modelPoints = null;
                Zenledor.DomainObjects.MachinePoint[] machinePoints = null;
                System.Collections.Generic.List<Zenledor.PointReports.PRPointDO> prChannelsListME = null;
                System.Collections.Generic.List<Zenledor.PointReports.PRPointDO> prParametersListME = null;
                // The lookup chain goes machine element ID to its machine points, machine element
                // ID to element model ID, then element model ID to model points. Only the first
                // miss is tolerated.
                if (machinePointsDO.m_EMAToMachinePoints.TryGetValue(
                                machineElementModel.Identifier, out machinePoints))
                {
                    Guid emIdentifier;
                    if (machinePointsDO.m_EMAToEM.TryGetValue(
                            machineElementModel.Identifier, out emIdentifier))
                    {
                        // A machine element that has machine points but no model points for its
                        // element model aborts the whole report.
                        if (!machinePointsDO.m_EMToModelPoints.TryGetValue(emIdentifier, out modelPoints))
                            return;
                    }
                    else
                        return;
                }
                else
                {
                    // An element with no machine points still appears in both reports, but with an
                    // empty point list, because the empty arrays flow through the converters
                    // unchanged.
                    modelPoints = new ModelPointDO[0];
                    machinePoints = new Zenledor.DomainObjects.MachinePoint[0];
                }
                // get elementModel point report channels list
                GetElementModelPointsChannels(modelPoints, machinePoints, out prChannelsListME);
                // The lengths of modelPoints and machinePoints are not compared here; when they
                // differ, the converters leave every point's machine-point data unset instead of
                // pairing them.
                if (prChannelsListME == null)
                    return;
                // get elementModel point report parameters list
                GetElementModelPointsParameters(modelPoints, machinePoints,
                        machineElementModel, out prParametersListME);
                if (prParametersListME == null)
                    return;
                // get elementModel report channels list
                Zenledor.PointReports.PRElementDO prElementChannel = null;
                // The same element builders as the single-element reports are used, so the visible
                // name and order number come from the machine element.
                GetElementModelChannelsPR(elementModel, machineElementModel, prChannelsListME, out prElementChannel);
                if (prElementChannel == null)
                    return;
                prChannelsList.Add(prElementChannel);
                // get elementModel report parameters list
                Zenledor.PointReports.PRElementDO prElementParameter = null;
                GetElementModelParametersPR(elementModel, machineElementModel,
                        prParametersListME, out prElementParameter);
                if (prElementParameter == null)
                    return;
                prParametersList.Add(prElementParameter);
            }

            // Point channels report data bingding
            LoadMachineChannelsReport(pointChannelReport, machineModel, machine, prChannelsList);

            // Point parameters report data bingding
            LoadMachineParametersReport(pointParameterReport, machineModel, machine, prParametersList);
            
            // Both reports get the same machine-level PRMachineDO structure and the same element
            // order as machineModel.Elements enumerates.
            AppearPointReportTabs(pointReportTabs, ChoosenReportType, pointChannelReport, pointParameterReport);
        }

        /// <summary>
        /// Opens a modal report window for the element model that owns the given model point,
        /// listing every model point of modelPointsDO. It saves both layouts after the window
        /// closes.
        /// </summary>
        public static void ElementModelPointReportExecuteHandler(
                Zenledor.VDEHModel.ModelPointNode m_ModelPoint,
                PointReportType selReport,
                ModelPointsDO modelPointsDO) {
            if (modelPointsDO == null || modelPointsDO.ModelPoints == null ||
                m_ModelPoint == null || m_ModelPoint.ElementModel == null)
                return;

            // A fresh form is created per call, so report controls and their data are never reused
            // between invocations.
            PointsReportBaseForm report = new PointsReportBaseForm();
            PointReportTabs reportTabs = report.GetPointReportTabs();
            if(reportTabs == null)
                return;

            LoadElementModelReport(reportTabs, selReport, m_ModelPoint.ElementModel, modelPointsDO.ModelPoints);
            report.Text = ResourceLoaderStr.GetString("BaseReportForm_Caption");
            // ShowDialog blocks until the user closes the window; the config is saved afterwards,
            // so column changes made in the dialog are the ones persisted.
            report.ShowDialog();

            // Save report config
            SaveChannelsReportConfig(reportTabs.pointChannelReport, m_CfgElementPointsChannels);
            // The report controls are read back from reportTabs because LoadElementModelReport may
            // have returned early without assigning them. In that case the save methods see null
            // and skip writing, which keeps the existing config files.
            SaveParametersReportConfig(reportTabs.pointParameterReport, m_CfgElementPointsParameters);

            // Only the tabs control is disposed here; the form object is left to its own lifetime.
            reportTabs.Dispose();
            reportTabs = null;
        }

        /// <summary>
        /// Sets captions and icons of the first two tab pages of the report tab control. It assumes
        /// page 0 is channels and page 1 is parameters, matching PointReportType. Any missing page,
        /// caption or icon leaves all tabs unchanged because the method returns before assigning
        /// anything.
        /// </summary>
        public static void InitElementModelReportTabs(TabControl tabControl) {
            if (tabControl == null)
                return;

            // TabPages[0] and [1] are indexed directly, so a control with fewer than two pages
            // throws here rather than returning.
            TabPage tabCh = tabControl.TabPages[0];
            TabPage tabPa = tabControl.TabPages[1];
            if (tabCh == null || tabPa == null)
                return;

            string captionCh = ResourceLoaderStr.GetString(CaptionResNameCH);
            string captionPa = ResourceLoaderStr.GetString(CaptionResNameCP);
            if (captionCh == null || captionPa == null)
                return;

            // A null icon would make ImageList.Images.Add fail, so both icons are checked before
            // the ImageList is created.
            Icon iconCh = ResourceLoaderGra.GetIcon(IconResNameCH);
            Icon iconPa = ResourceLoaderGra.GetIcon(IconResNameCP);
            if (iconCh == null || iconPa == null)
                return;

            tabCh.Text = captionCh;
            tabPa.Text = captionPa;

            // A new ImageList replaces any earlier one on each call. Images go in channels first,
            // parameters second, which is what makes indexes 0 and 1 below correct.
            tabControl.ImageList = new ImageList();
            tabControl.ImageList.Images.Add(IconResNameCH, iconCh);
            tabControl.ImageList.Images.Add(IconResNameCP, iconPa);

            tabCh.ImageIndex = 0;
            tabPa.ImageIndex = 1;
        }

        /// <summary>
        /// Fills an existing channel report with a single machine point built from hierarchy-model
        /// nodes, not domain objects. It then sets column visibility from the kind of point node.
        /// </summary>
        public static void LoadMachinePointChannelReport(
                Zenledor.VDEHModel.PointNode point,
                Zenledor.PointReports.PointChannelReport pointChannelReport) {
            if (point == null || pointChannelReport == null)
                return;
            // Builds the same PointChannelInitData as the element-model path. point.ModelPoint is
            // dereferenced without a check, so a point with no model point throws here.
            PointChannelInitData pData = new PointChannelInitData();
            bool bWaveAssigned  = false;
            bool bEnvelopeAssigned = false;
            pData.waveChannelPropsList = new System.Collections.Generic.List<ChannelProperties>();
            pData.envelopeChannelPropsList = new System.Collections.Generic.List<ChannelProperties>();
            pData.mpProps = point.ModelPoint.MPointProperties;
            pData.machinePoint = point.Properties;
            // Any channel node counts here, not only vibro channels. Signal properties are taken
            // from the first wave and first envelope channel met, while every channel's properties
            // are collected, e.g. three wave channels give one WaveProperties and three channel
            // rows.
            foreach (System.Collections.Generic.KeyValuePair<Guid, Zenledor.VDEHModel.ChannelNode> idCh in point.ModelPoint.Channels)
            {
                Zenledor.VDEHModel.ChannelNode cNode = idCh.Value;
                if (cNode != null)
                {
                    Zenledor.VDEHModel.WaveNode waveChNode = cNode.Signal as Zenledor.VDEHModel.WaveNode;
                    if (waveChNode != null)
                    {
                        // Later wave channels never replace the first one's signal properties, so
                        // all rows of one point share one set of wave settings.
                        if (!bWaveAssigned)
                        {
                            pData.waveProps = waveChNode.WProperties;
                            bWaveAssigned = true;
                        }

                        ChannelProperties cp = cNode.ChProperties;
                        if (cp != null)
                            pData.waveChannelPropsList.Add(cp);
                    }

                    Zenledor.VDEHModel.EnvelopeNode enChNode = cNode.Signal as Zenledor.VDEHModel.EnvelopeNode;
                    if (enChNode != null)
                    {
                        if (!bEnvelopeAssigned)
                        {
                            pData.envelopeProps = enChNode.EnvelopeProperties;
                            bEnvelopeAssigned = true;
                        }

                        ChannelProperties cp = cNode.ChProperties;
                        if (cp != null)
                            pData.envelopeChannelPropsList.Add(cp);
                    }
                }
            }

            // InitPointReportChannels always returns an object, so the null test never skips
            // loading; the report receives a one-point list.
            Zenledor.PointReports.PRPointDO prPoint = null;
            InitPointReportChannels(pData, out prPoint);
            if (prPoint != null)
            {
                System.Collections.Generic.List<Zenledor.PointReports.PRPointDO> pointsList =
                                    new System.Collections.Generic.List<Zenledor.PointReports.PRPointDO>();
                pointsList.Add(prPoint);
                pointChannelReport.LoadPoints(pointsList);
                // The column sets depend on the point node type, tested most specific first. Route
                // points show every column except Synchronization. Long-signal points keep only
                // WaveWindowing and Direct. Other points show all columns and then apply device
                // capabilities.
                if (point is Zenledor.VDEHModel.OutRoutePointNode)
                {
                    pointChannelReport.ShowHideColumns(Zenledor.PointReports.PRColumns.EnvelopePeak, true);
                    pointChannelReport.ShowHideColumns(Zenledor.PointReports.PRColumns.WaveWindowing, true);
                    pointChannelReport.ShowHideColumns(Zenledor.PointReports.PRColumns.EnvelopePeakNumber, true);
                    pointChannelReport.ShowHideColumns(Zenledor.PointReports.PRColumns.EnvelopeRMS, true);
                    pointChannelReport.ShowHideColumns(Zenledor.PointReports.PRColumns.EnvelopeWaveformBuffering, true);
                    pointChannelReport.ShowHideColumns(Zenledor.PointReports.PRColumns.Tacho, true);
                    pointChannelReport.ShowHideColumns(Zenledor.PointReports.PRColumns.Direct, true);
                    pointChannelReport.ShowHideColumns(Zenledor.PointReports.PRColumns.EnvelopeWindowing, true);
                    pointChannelReport.ShowHideColumns(Zenledor.PointReports.PRColumns.Synchronization, false);
                }
                else if (point is Zenledor.VDEHModel.LongSignalPointNode)
                {
                    // Long-signal points hide every envelope column, Tacho and Synchronization, so
                    // only wave windowing and direct values remain visible.
                    pointChannelReport.ShowHideColumns(Zenledor.PointReports.PRColumns.EnvelopePeak, false);
                    pointChannelReport.ShowHideColumns(Zenledor.PointReports.PRColumns.WaveWindowing, true);
                    pointChannelReport.ShowHideColumns(Zenledor.PointReports.PRColumns.EnvelopePeakNumber, false);
                    pointChannelReport.ShowHideColumns(Zenledor.PointReports.PRColumns.EnvelopeRMS, false);
                    pointChannelReport.ShowHideColumns(Zenledor.PointReports.PRColumns.EnvelopeWaveformBuffering, false);
                    pointChannelReport.ShowHideColumns(Zenledor.PointReports.PRColumns.Tacho, false);
                    pointChannelReport.ShowHideColumns(Zenledor.PointReports.PRColumns.Direct, true);
                    pointChannelReport.ShowHideColumns(Zenledor.PointReports.PRColumns.EnvelopeWindowing, false);
                    pointChannelReport.ShowHideColumns(Zenledor.PointReports.PRColumns.Synchronization, false);
                }
                else
                {
                    // All columns are shown first so that the device update that follows can hide
                    // only Tacho or EnvelopePeak; swapping these steps would undo the device-based
                    // hiding.
                    pointChannelReport.ShowHideColumns(Zenledor.PointReports.PRColumns.EnvelopePeak, true);
                    pointChannelReport.ShowHideColumns(Zenledor.PointReports.PRColumns.WaveWindowing, true);
                    pointChannelReport.ShowHideColumns(Zenledor.PointReports.PRColumns.EnvelopePeakNumber, true);
                    pointChannelReport.ShowHideColumns(Zenledor.PointReports.PRColumns.EnvelopeRMS, true);
                    pointChannelReport.ShowHideColumns(Zenledor.PointReports.PRColumns.EnvelopeWaveformBuffering, true);
                    pointChannelReport.ShowHideColumns(Zenledor.PointReports.PRColumns.Tacho, true);
                    pointChannelReport.ShowHideColumns(Zenledor.PointReports.PRColumns.Direct, true);
                    pointChannelReport.ShowHideColumns(Zenledor.PointReports.PRColumns.EnvelopeWindowing, true);
                    pointChannelReport.ShowHideColumns(Zenledor.PointReports.PRColumns.Synchronization, true);
                    // Reads the device type of the element model the point belongs to; this is the
                    // only branch where the device decides column visibility.
                    UpdateElementPointChannelReportColumns(point.ModelPoint.ElementModel, pointChannelReport);
                }
                // Refresh runs only after both data and column visibility are set, so the grid
                // redraws once with its final layout.
                pointChannelReport.Refresh();
            }
        }

        /// <summary>
        /// Fills an existing parameter report with one machine point from hierarchy-model nodes.
        /// Only vibro channels count, and the first wave and first envelope vibro channel supply
        /// all of the data.
        /// </summary>
        public static void LoadMachinePointParametersReport(
                            Zenledor.VDEHModel.PointNode point,
                            Zenledor.PointReports.PointParameterReport pointParameterReport) {
            if (point == null || pointParameterReport == null)
                return;

            // The flags are reset explicitly; InitPointReportParameters later uses them to decide
            // which groups to emit.
            PointParameterInitData pData = new PointParameterInitData();
            
            pData.bWaveAssigned  = false;
            pData.bEnvelopeAssigned = false;
            pData.machinePoint = point.Properties;
            pData.mpProps = point.ModelPoint.MPointProperties;
            foreach (System.Collections.Generic.KeyValuePair<Guid, Zenledor.VDEHModel.ChannelNode> idCh in point.ModelPoint.Channels)
            {
                // Non-vibro channel nodes are skipped because only vibro channels carry monitoring
                // formulas, bands and calculation parameters here.
                Zenledor.VDEHModel.VibroChannelNode vibroChNode = idCh.Value as Zenledor.VDEHModel.VibroChannelNode;

                if (vibroChNode != null)
                {
                    Zenledor.VDEHModel.WaveNode waveChNode = vibroChNode.Signal as Zenledor.VDEHModel.WaveNode;
                    // The flag makes this block run once, so formulas, calc parameters and bands
                    // come from the first wave vibro channel only.
                    if (!pData.bWaveAssigned && waveChNode != null)
                    {
                        // wave properties:
                        pData.waveProps = waveChNode.WProperties;

                        // wave formulas:
                        pData.waveFormulas = new System.Collections.Generic.List<PointParameterInitData.FormulaReport>();
                        GetMachinePointFormula(vibroChNode.MonitoringFormulas, pData.waveFormulas);

                        // wave calculation parameters
                        pData.waveCalcParams = new System.Collections.Generic.List<PointParameterInitData.CalcParamReport>();
                        // Each unique calculation parameter node becomes one report entry, and
                        // null results are dropped.
                        foreach (Zenledor.VDEHModel.UniqueCalcParameterNode prop in waveChNode.CalcParamNodes)
                        {
                            PointParameterInitData.CalcParamReport calcParam;
                            GetMachinePointCalcParameter(prop, out calcParam);
                            if(calcParam != null)
                                pData.waveCalcParams.Add(calcParam);
                        }

                        // wave bands
                        GetMachinePointBands(point, waveChNode.Bands, out pData.waveBands);

                        // Setting the flag last means a wave channel that failed part-way would
                        // not be marked; in normal flow it marks the point as having a wave group.
                        pData.bWaveAssigned = true;
                    }

                    // Envelope data comes from the same vibro channel's formulas, so a channel
                    // whose signal is an envelope supplies both its envelope properties and its
                    // monitoring formulas.
                    Zenledor.VDEHModel.EnvelopeNode envelopeChNode = vibroChNode.Signal as Zenledor.VDEHModel.EnvelopeNode;
                    if (!pData.bEnvelopeAssigned && envelopeChNode != null)
                    {
                        // envelope properties:
                        pData.envelopeProps = envelopeChNode.EnvelopeProperties;

                        // envelope formulas:
                        pData.envelopeFormulas = new System.Collections.Generic.List<PointParameterInitData.FormulaReport>();
                        GetMachinePointFormula(vibroChNode.MonitoringFormulas, pData.envelopeFormulas);

                        // envelope calculation parameter:
                        pData.envelopeCalcParams = new System.Collections.Generic.List<PointParameterInitData.CalcParamReport>();
                        PointParameterInitData.CalcParamReport calcParam;
                        // An envelope has one calculation parameter, the crest node, instead of a
                        // collection, so the list holds at most one entry.
                        GetMachinePointCalcParameter(envelopeChNode.Crest, out calcParam);
                        if (calcParam != null)
                            pData.envelopeCalcParams.Add(calcParam);

                        // envelope bands
                        GetMachinePointBands(point, envelopeChNode.ModulationFactors, out pData.envelopeBands);

                        pData.bEnvelopeAssigned = true;
                    }
                }
            }

            // As in the channel path, the object built here always exists, so the report always
            // gets a one-point list.
            Zenledor.PointReports.PRPointDO prPoint = null;
            InitPointReportParameters(pData, out prPoint);
            if (prPoint != null)
            {
                System.Collections.Generic.List<Zenledor.PointReports.PRPointDO> pointsList =
                    new System.Collections.Generic.List<Zenledor.PointReports.PRPointDO>();
                pointsList.Add(prPoint);
                pointParameterReport.LoadPoints(pointsList);
                pointParameterReport.Refresh();
            }
        }

        // Channel report configurations 
        public static void LoadChannelsReportConfig(
                Zenledor.PointReports.PointChannelReport pointChannelReport, string m_CfgFileName) {
            // A disposed control is skipped as well as a null one, so a report closed by its
            // window is never touched.
            if (pointChannelReport == null || pointChannelReport.IsDisposed)
                return;

            // A missing config file is not an error; the report keeps its default layout.
            if (System.IO.File.Exists(m_CfgFileName))
            {
                using (System.IO.FileStream stream = new System.IO.FileStream(m_CfgFileName, System.IO.FileMode.Open))
                {
                    // The whole file is read into one buffer sized to the stream length, so the
                    // config is expected to be small.
                    byte[] cfgBytes = new byte[stream.Length];
                    stream.Read(cfgBytes, 0, cfgBytes.Length);
                    stream.Close();
                    // The same code page 65001 encoding is used for load and save, so the text
                    // written by SaveChannelsReportConfig is read back unchanged.
                    pointChannelReport.SetConfig(System.Text.Encoding.GetEncoding(65001).GetString(cfgBytes));
                }
            }
        }

        /// <summary>
        /// Writes the report's current layout text to the file. FileMode.Create replaces any
        /// earlier content completely, so a shorter config leaves no old bytes behind. Null or
        /// disposed reports are skipped and the file is left untouched.
        /// </summary>
        public static void SaveChannelsReportConfig(
                Zenledor.PointReports.PointChannelReport pointChannelReport, string m_CfgFileName) {
            if (pointChannelReport == null || pointChannelReport.IsDisposed)
                return;

            // The file is opened before GetConfig runs, so an exception from GetConfig leaves a
            // newly truncated, empty config file.
            using (System.IO.FileStream stream = new System.IO.FileStream(m_CfgFileName, System.IO.FileMode.Create))
            {
                string config = pointChannelReport.GetConfig();
                byte[] cfgBytes = System.Text.Encoding.GetEncoding(65001).GetBytes(config);
                stream.Write(cfgBytes, 0, cfgBytes.Length);
                stream.Close();
            }
        }

        // Parameters report configurations 
        public static void LoadParametersReportConfig(
                Zenledor.PointReports.PointParameterReport pointParameterReport, string m_CfgFileName) {
            // Parameter-report twin of LoadChannelsReportConfig, with the same missing-file and
            // disposed-control handling and the same encoding.
            if (pointParameterReport == null || pointParameterReport.IsDisposed)
                return;

            if (System.IO.File.Exists(m_CfgFileName))
            {
                using (System.IO.FileStream stream = new System.IO.FileStream(m_CfgFileName, System.IO.FileMode.Open))
                {
                    byte[] cfgBytes = new byte[stream.Length];
                    stream.Read(cfgBytes, 0, cfgBytes.Length);
                    stream.Close();
                    pointParameterReport.SetConfig(System.Text.Encoding.GetEncoding(65001).GetString(cfgBytes));
                }
            }
        }

        /// <summary>
        /// Parameter-report twin of SaveChannelsReportConfig; it truncates and rewrites the file
        /// with the report's current layout.
        /// </summary>
        public static void SaveParametersReportConfig(
                Zenledor.PointReports.PointParameterReport pointParameterReport, string m_CfgFileName) {
            if (pointParameterReport == null || pointParameterReport.IsDisposed)
                return;

            using (System.IO.FileStream stream = new System.IO.FileStream(m_CfgFileName, System.IO.FileMode.Create))
            {
                string config = pointParameterReport.GetConfig();
                byte[] cfgBytes = System.Text.Encoding.GetEncoding(65001).GetBytes(config);
                stream.Write(cfgBytes, 0, cfgBytes.Length);
                stream.Close();
            }
        }

        #endregion

        #region === Private ===
        /// <summary>
        /// Handler for a formula link clicked in the parameter report. It opens a fresh monitoring
        /// formula editor, not tied to any stored formula or signal type, shows the clicked text
        /// modally and disposes the editor afterwards.
        /// </summary>
        private static void OnPRShowFormula(object sender, Zenledor.PointReports.PRShowFormulaEventArgs e) {
            MainForm.UseWaitCursorForLongOperation();
            MonitoringFormulaEditor mfEditor = new MonitoringFormulaEditor(
                                                                    Guid.Empty, SignalTypes.NotSignal, true);
            // A null or empty text is replaced by "" so the editor never receives null.
            mfEditor.FormulaText = String.IsNullOrEmpty(e.Text) ? "" : e.Text;
            mfEditor.ShowDialog();
            mfEditor.Dispose();
        }

        /// <summary>
        /// Sets only the Tacho and EnvelopePeak columns from the element model's device
        /// capabilities and leaves every other column as it was.
        /// </summary>
        private static void UpdateElementPointChannelReportColumns(
                Zenledor.VDEHModel.ElementModelNode elementModelNode,
                Zenledor.PointReports.PointChannelReport pointChannelReport) {
            if (elementModelNode == null || pointChannelReport == null)
                return;

            // Capabilities are looked up by device type; the result is used without a null check,
            // so every device type in use must have an entry.
            Zenledor.VDECommon.DeviceCapabilities devCaps = Zenledor.VDECommon.DevicesCapabilitiesAll.Get(elementModelNode.ElementModelPropertes.DeviceType);
            pointChannelReport.ShowHideColumns(Zenledor.PointReports.PRColumns.Tacho, devCaps.HasTachoChannels);
            // EnvelopePeak is shown when the device supports envelopes, and also for the two
            // listed data source types even when their capabilities do not say so.
            pointChannelReport.ShowHideColumns(Zenledor.PointReports.PRColumns.EnvelopePeak,
                devCaps.EnvelopeSupported || devCaps.DeviceType == DataSourceTypes.MUX4chIS ||
                                             devCaps.DeviceType == DataSourceTypes.SD02);
        }

        /// <summary>
        /// Machine-wide version of the device column update: it ORs capabilities over every machine
        /// element, so a column stays visible if at least one element's device needs it.
        /// </summary>
        private static void UpdateMachinePointChannelReportConfig(
                Zenledor.VDEHModel.MachineModelNode machineModel,
                Zenledor.PointReports.PointChannelReport pointChannelReport) {
            if (machineModel == null || pointChannelReport == null)
                return;

            // Both flags start false, so a machine with no elements hides both the Tacho and
            // EnvelopePeak columns.
            bool bTachoChannel = false;
            bool bEnvelopeChannel = false;
            foreach (System.Collections.Generic.KeyValuePair<Guid, Zenledor.VDEHModel.MachineModelElementNode> data
                        in machineModel.Elements)
            {
                // Each element's Model is read without a null check, unlike the later loop in
                // LoadMachineReport.
                Zenledor.VDEHModel.ElementModelNode elementModelNode = data.Value.Model;
                Zenledor.VDECommon.DeviceCapabilities devCaps = Zenledor.VDECommon.DevicesCapabilitiesAll.Get(elementModelNode.ElementModelPropertes.DeviceType);
                if (devCaps.HasTachoChannels)
                    bTachoChannel = true;
                if (devCaps.EnvelopeSupported || 
                        devCaps.DeviceType == DataSourceTypes.MUX4chIS ||
                        devCaps.DeviceType == DataSourceTypes.SD02)
                    bEnvelopeChannel = true;
            }

            // Visibility is set in both directions, so a column shown by a saved config is hidden
            // when no element's device needs it.
            if (bTachoChannel)
                pointChannelReport.ShowHideColumns(Zenledor.PointReports.PRColumns.Tacho, true);
            else
                pointChannelReport.ShowHideColumns(Zenledor.PointReports.PRColumns.Tacho, false);

            if (bEnvelopeChannel)
                pointChannelReport.ShowHideColumns(Zenledor.PointReports.PRColumns.EnvelopePeak, true);
            else
                pointChannelReport.ShowHideColumns(Zenledor.PointReports.PRColumns.EnvelopePeak, false);
        }

        /// <summary>
        /// Turns one PointChannelInitData into a PRPointDO with at most one wave and one envelope
        /// signal, in that order. Each signal holds one PRChannelDO per collected channel property.
        /// A signal is left out when it has no channels or no signal properties.
        /// </summary>
        private static void InitPointReportChannels(
                PointChannelInitData pData, out Zenledor.PointReports.PRPointDO prPointDO) {
            // The signal list is created even when empty, so Signals is never null on the result,
            // even for a point with no usable channels.
            System.Collections.Generic.List<Zenledor.PointReports.PRSignalDO> signalReportList =
                    new System.Collections.Generic.List<Zenledor.PointReports.PRSignalDO>();
            // Wave channels:
            if (pData.waveChannelPropsList.Count > 0 && pData.waveProps != null)
            {
                Zenledor.PointReports.PRWaveDO waveDO = new Zenledor.PointReports.PRWaveDO();
                signalReportList.Add(waveDO);
                waveDO.Channels = new System.Collections.Generic.List<Zenledor.PointReports.PRChannelDO>();

                // Every channel of the signal shares these properties; per-channel settings live
                // only in each PRChannelDO.
                waveDO.Properties = pData.waveProps;

                for (int N = 0; N < pData.waveChannelPropsList.Count; ++N)
                {
                    Zenledor.PointReports.PRChannelDO prChannel = new Zenledor.PointReports.PRChannelDO();
                    waveDO.Channels.Add(prChannel);
                    prChannel.Properties = pData.waveChannelPropsList[N];
                }
            }
            // Envelope channels:
            if (pData.envelopeChannelPropsList.Count > 0 && pData.envelopeProps != null)
            {
                Zenledor.PointReports.PREnvelopeDO envelopeDO = new Zenledor.PointReports.PREnvelopeDO();
                signalReportList.Add(envelopeDO);
                envelopeDO.Channels = new System.Collections.Generic.List<Zenledor.PointReports.PRChannelDO>();

                envelopeDO.Properties = pData.envelopeProps;

                for (int N = 0; N < pData.envelopeChannelPropsList.Count; ++N)
                {
                    Zenledor.PointReports.PRChannelDO prChannel = new Zenledor.PointReports.PRChannelDO();
                    envelopeDO.Channels.Add(prChannel);
                    prChannel.Properties = pData.envelopeChannelPropsList[N];
                }
            }
            // The result object is always created, so the callers' null checks on it always pass.
            prPointDO = new Zenledor.PointReports.PRPointDO();

            // Null sources leave the report object's own defaults in place instead of overwriting
            // them with null.
            if (pData.machinePoint != null)
                prPointDO.MachinePointProps = pData.machinePoint;
            if (pData.mpProps != null)
                prPointDO.Properties = pData.mpProps;
            prPointDO.Signals = signalReportList;
        }

        /// <summary>
        /// Flattens PointParameterInitData into a PRPointDO with a wave and an envelope parameter
        /// group in that order, each emitted only when its flag is set. Within a group the items go
        /// in fixed order: bands, then formulas, then calculation parameters.
        /// </summary>
        private static void InitPointReportParameters(
                                PointParameterInitData pData, out Zenledor.PointReports.PRPointDO prPointDO) {
            System.Collections.Generic.List<Zenledor.PointReports.PRParametersDO> parametersReportList =
                        new System.Collections.Generic.List<Zenledor.PointReports.PRParametersDO>();
            // Only the flag decides whether the wave group appears, so a wave signal with no
            // bands, formulas or calc parameters still yields an empty group.
            if (pData.bWaveAssigned)
            {
                Zenledor.PointReports.PRWaveParametersDO waveParameters = new Zenledor.PointReports.PRWaveParametersDO();
                parametersReportList.Add(waveParameters);
                waveParameters.Properties = pData.waveProps;

                waveParameters.Items = new System.Collections.Generic.List<Zenledor.PointReports.PRParameterDO>();

                // wave bands data
                HandleParametersBands(pData.waveBands, waveParameters);

                // wave formulas data
                HandleParametersFormulas(pData.waveFormulas, waveParameters);
                
                // wave calculation parameters
                HandleCalculationParameters(pData.waveCalcParams, waveParameters);
            }

            // Envelope items follow the same bands, formulas, calc parameters order, so rows line
            // up the same way under both signals.
            if (pData.bEnvelopeAssigned)
            {
                Zenledor.PointReports.PREnvelopeParametersDO envelopeParameters = new Zenledor.PointReports.PREnvelopeParametersDO();
                parametersReportList.Add(envelopeParameters);
                envelopeParameters.Properties = pData.envelopeProps;

                envelopeParameters.Items = new System.Collections.Generic.List<Zenledor.PointReports.PRParameterDO>();

                // envelope bands data
                HandleParametersBands(pData.envelopeBands, envelopeParameters);

                // envelope formulas data
                HandleParametersFormulas(pData.envelopeFormulas, envelopeParameters);

                // envelope calculation parameters
                HandleCalculationParameters(pData.envelopeCalcParams, envelopeParameters);
            }
            // Parameters is always assigned, possibly to an empty list when neither signal was
            // found.
            prPointDO = new Zenledor.PointReports.PRPointDO();

            if (pData.machinePoint != null)
                prPointDO.MachinePointProps = pData.machinePoint;
            if (pData.mpProps != null)
                prPointDO.Properties = pData.mpProps;
            prPointDO.Parameters = parametersReportList;
        }

        /// <summary>
        /// Appends one PRBandDO per band report to the group's Items list. Rotation is copied only
        /// for relative bands. Phase becomes its own calculation parameter object, and regions come
        /// last.
        /// </summary>
        private static void HandleParametersBands(
                                    System.Collections.Generic.List<PointParameterInitData.BandReport> Bands,
                                    Zenledor.PointReports.PRParametersDO handleDO) {
            // A null or empty band list, or a group without Items, adds nothing; a group that
            // reaches here from InitPointReportParameters always has Items set.
            if (Bands != null && Bands.Count > 0 && handleDO != null && handleDO.Items != null)
            {
                for (int N = 0; N < Bands.Count; ++N)
                {
                    Zenledor.PointReports.PRBandDO bandDO = new Zenledor.PointReports.PRBandDO();
                    handleDO.Items.Add(bandDO);

                    // Only relative bands have a rotation to show; an absolute band keeps Rotation
                    // unset even if RotationNumber was filled.
                    RelBandProperties relBandProp = Bands[N].bandProps as RelBandProperties;
                    if (relBandProp != null)
                    {
                        bandDO.Properties = relBandProp;
                        bandDO.Rotation = Bands[N].RotationNumber;
                    }
                    else
                    {
                        bandDO.Properties = Bands[N].bandProps;
                    }

                    // Order numbers and phase are copied only when present, so bandDO keeps its
                    // own defaults for bands without them.
                    if (Bands[N].RelBandOrderNumbers != null)
                        bandDO.RelBandOrderNumbers = Bands[N].RelBandOrderNumbers;

                    // The phase is wrapped in a new PRCalcParameterDO so the report can show it
                    // like any other calculation parameter.
                    if (Bands[N].PhaseProp != null)
                    {
                        bandDO.Phase = new Zenledor.PointReports.PRCalcParameterDO();
                        bandDO.Phase.Properties = Bands[N].PhaseProp;
                    }

                    // parameter regions data for a band
                    HandleParamRegions(Bands[N].regions, bandDO);
                }
            }
        }

        /// <summary>
        /// Appends one PRMonitoringFormulaDO per formula report with its properties and regions.
        /// The order is the order of the formula list, which was already de-duplicated by its
        /// builder.
        /// </summary>
        private static void HandleParametersFormulas(
                                    System.Collections.Generic.List<PointParameterInitData.FormulaReport> Formulas,
                                    Zenledor.PointReports.PRParametersDO handleDO) {
            // The guard matches the band handler, so null or empty formula lists leave Items
            // unchanged.
            if (Formulas != null && Formulas.Count > 0 && handleDO != null && handleDO.Items != null)
            {
                for (int N = 0; N < Formulas.Count; ++N)
                {
                    Zenledor.PointReports.PRMonitoringFormulaDO formulaDO = new Zenledor.PointReports.PRMonitoringFormulaDO();
                    handleDO.Items.Add(formulaDO);

                    formulaDO.Properties = Formulas[N].mFormula;

                    // parameter regions data for a formula
                    HandleParamRegions(Formulas[N].regions, formulaDO);
                }
            }
        }

        /// <summary>
        /// Appends one PRCalcParameterDO per calculation parameter report, in list order, with its
        /// regions.
        /// </summary>
        private static void HandleCalculationParameters(
                                System.Collections.Generic.List<PointParameterInitData.CalcParamReport> CalcParams,
                                Zenledor.PointReports.PRParametersDO handleDO) {
            if (CalcParams != null && CalcParams.Count > 0 && handleDO != null && handleDO.Items != null)
            {
                for (int N = 0; N < CalcParams.Count; ++N)
                {
                    Zenledor.PointReports.PRCalcParameterDO calcParamDO = new Zenledor.PointReports.PRCalcParameterDO();
                    handleDO.Items.Add(calcParamDO);

                    calcParamDO.Properties = CalcParams[N].calcProps;

                    // parameter regions data for a calc' param'
                    HandleParamRegions(CalcParams[N].regions, calcParamDO);
                }
            }
        }

        /// <summary>
        /// Copies region properties into new PRParamRegionDO objects on the given parameter item. A
        /// null or empty list leaves ParamRegions unset rather than assigning an empty list.
        /// </summary>
        private static void HandleParamRegions(
                                System.Collections.Generic.List<ParamRegionProperties> regions,
                                Zenledor.PointReports.PRParameterDO parameterDO) {
            // The converters return null for "no regions", so this early return is the normal path
            // for parameters without regions.
            if (parameterDO == null || regions == null || regions.Count == 0)
                return;

            // A fresh list replaces any regions the item already had.
            parameterDO.ParamRegions = new System.Collections.Generic.List<Zenledor.PointReports.PRParamRegionDO>();
            for (int N = 0; N < regions.Count; ++N)
            {
                Zenledor.PointReports.PRParamRegionDO paRegionDO = new Zenledor.PointReports.PRParamRegionDO();
                parameterDO.ParamRegions.Add(paRegionDO);

                paRegionDO.Properties = regions[N];
            }
        }

        /// <summary>
        /// Converts model-point domain objects into channel report points, pairing each with a
        /// machine point by index when the arrays match in length. The output list is always
        /// created, even for null input. A point missing channels or properties is skipped, so the
        /// output can be shorter than the input.
        /// </summary>
        private static void GetElementModelPointsChannels(
                ModelPointDO[] modelPointsDO, Zenledor.DomainObjects.MachinePoint[] machinePoints,
                out System.Collections.Generic.List<Zenledor.PointReports.PRPointDO> prPointsList) {
            // Assigned before the null check so the out parameter is always a usable list and the
            // callers' null checks never fire.
            prPointsList = new System.Collections.Generic.List<Zenledor.PointReports.PRPointDO>();

            if (modelPointsDO == null)
                return;

            // The index N drives both arrays at once; that is why the machine-point array must
            // line up position by position with the model points.
            for (int N = 0; N < modelPointsDO.Length; ++N)
            {
                ModelPointDO mpDO = modelPointsDO[N];
                if (mpDO != null && mpDO.Channels != null && mpDO.Properties != null)
                {
                    Zenledor.DomainObjects.MachinePoint mp = null;
                    // On a length mismatch every point gets no machine point, rather than pairing
                    // only some of them.
                    if (machinePoints != null && machinePoints.Length == modelPointsDO.Length)
                        mp = machinePoints[N];

                    PointChannelInitData pData = new PointChannelInitData();

                    bool bWaveAssigned = false;
                    bool bEnvelopeAssigned = false;

                    pData.waveChannelPropsList = new System.Collections.Generic.List<ChannelProperties>();
                    pData.envelopeChannelPropsList = new System.Collections.Generic.List<ChannelProperties>();

                    pData.mpProps = mpDO.Properties;
                    if (mp != null)
                        pData.machinePoint = mp;

                    // Only vibro channels count. For each one, the wave or envelope signal decides
                    // which list gets its channel properties; the first channel of each kind also
                    // supplies the signal properties.
                    for (int Ch = 0; Ch < mpDO.Channels.Count; ++Ch)
                    {
                        VibroChannelDO vibroChannelDO = mpDO.Channels[Ch] as VibroChannelDO;

                        if (vibroChannelDO != null)
                        {
                            WaveDO waveDO = vibroChannelDO.SignalDO as WaveDO;
                            if (waveDO != null)
                            {
                                // The first wave channel wins; e.g. two wave channels give one
                                // WaveProperties from the first and two channel rows.
                                if (!bWaveAssigned)
                                {
                                    pData.waveProps = waveDO.Properties;
                                    bWaveAssigned = true;
                                }

                                ChannelProperties cp = vibroChannelDO.Properties;
                                if (cp != null)
                                    pData.waveChannelPropsList.Add(cp);
                            }

                            EnvelopeDO enDO = vibroChannelDO.SignalDO as EnvelopeDO;
                            if (enDO != null)
                            {
                                if (!bEnvelopeAssigned)
                                {
                                    pData.envelopeProps = enDO.Properties;
                                    bEnvelopeAssigned = true;
                                }

                                ChannelProperties cp = vibroChannelDO.Properties;
                                if (cp != null)
                                    pData.envelopeChannelPropsList.Add(cp);
                            }
                        }
                    }

                    Zenledor.PointReports.PRPointDO prPoint = null;
                    // The converter always returns an object, so every accepted model point
                    // produces exactly one report point.
                    InitPointReportChannels(pData, out prPoint);
                    if (prPoint != null)
                        prPointsList.Add(prPoint);
                }
            }
        }

        /// <summary>
        /// Converts model-point domain objects into parameter report points, using only the first
        /// wave and first envelope vibro channel of each point. Band rotations resolve to tacho
        /// point names only when machineElementModel is given. Null input gives an empty list;
        /// points without channels or properties are skipped.
        /// </summary>
        private static void GetElementModelPointsParameters(
                ModelPointDO[] modelPointsDO, Zenledor.DomainObjects.MachinePoint[] machinePoints,
                Zenledor.VDEHModel.MachineModelElementNode machineElementModel,
                out System.Collections.Generic.List<Zenledor.PointReports.PRPointDO> prPointsList) {
            prPointsList = new System.Collections.Generic.List<Zenledor.PointReports.PRPointDO>();

            if (modelPointsDO == null)
                return;

            for (int N = 0; N < modelPointsDO.Length; ++N)
            {
                ModelPointDO mpDO = modelPointsDO[N];
                if (mpDO != null && mpDO.Channels != null && mpDO.Properties != null)
                {
                    Zenledor.DomainObjects.MachinePoint mp = null;
                    if (machinePoints != null && machinePoints.Length == modelPointsDO.Length)
                        mp = machinePoints[N];

                    PointParameterInitData pData = new PointParameterInitData();
                    
                    pData.bWaveAssigned = false;
                    pData.bEnvelopeAssigned = false;

                    pData.mpProps = mpDO.Properties;
                    if (mp != null)
                        pData.machinePoint = mp;

                    for (int Ch = 0; Ch < mpDO.Channels.Count; ++Ch)
                    {
                        VibroChannelDO vibroChannelDO = mpDO.Channels[Ch] as VibroChannelDO;

                        if (vibroChannelDO != null)
                        {
                            // Get wave channel data
                            WaveDO waveDO = vibroChannelDO.SignalDO as WaveDO;
                            // The assigned flag means later wave channels of the same point are
                            // ignored entirely, including their formulas and bands.
                            if (waveDO != null && !pData.bWaveAssigned)
                            {
                                // wave properties:
                                pData.waveProps = waveDO.Properties;

                                // wave formulas:
                                if (waveDO.Formulas != null && waveDO.Formulas.Count > 0)
                                {
                                    // Formulas are de-duplicated by DOIdentifier and the first
                                    // occurrence wins; e.g. three formulas where two share an ID
                                    // give two report formulas.
                                    System.Collections.Generic.Dictionary<Guid, MonitoringFormulaDO> waveFormulasDic =
                                                            new  System.Collections.Generic.Dictionary<Guid, MonitoringFormulaDO>();
                                    for (int F = 0; F < waveDO.Formulas.Count; ++F)
                                    {
                                        Guid id = waveDO.Formulas[F].DOIdentifier;
                                        // ContainsKey before Add keeps Dictionary.Add from
                                        // throwing on a repeated identifier.
                                        if (!waveFormulasDic.ContainsKey(id))
                                            waveFormulasDic.Add(id, waveDO.Formulas[F]);
                                    }

                                    pData.waveFormulas = new System.Collections.Generic.List<PointParameterInitData.FormulaReport>();
                                    foreach (System.Collections.Generic.KeyValuePair<Guid, MonitoringFormulaDO> data in waveFormulasDic)
                                    {
                                        MonitoringFormulaDO mFormulaDO = data.Value;
                                        PointParameterInitData.FormulaReport fReport = new PointParameterInitData.FormulaReport();
                                        pData.waveFormulas.Add(fReport);
                                        fReport.mFormula = mFormulaDO.Properties;
                                        MDOConvertParameterRegions(mFormulaDO.ParamRegion, out fReport.regions);
                                    }
                                }

                                // wave calculation parameters
                                if (waveDO.CalcParameters != null && waveDO.CalcParameters.Count > 0)
                                {
                                    // Calculation parameters are not de-duplicated; each entry
                                    // becomes one report row with its regions.
                                    pData.waveCalcParams = new System.Collections.Generic.List<PointParameterInitData.CalcParamReport>();
                                    for (int C = 0; C < waveDO.CalcParameters.Count; ++C)
                                    {
                                        PointParameterInitData.CalcParamReport calcParam =
                                                        new PointParameterInitData.CalcParamReport();
                                        pData.waveCalcParams.Add(calcParam);
                                        calcParam.calcProps = waveDO.CalcParameters[C].Properties;
                                        MDOConvertParameterRegions(waveDO.CalcParameters[C].ParamRegion, out calcParam.regions);
                                    }
                                }

                                // wave bands
                                if (waveDO.Bands != null && waveDO.Bands.Count > 0)
                                {
                                    pData.waveBands = new System.Collections.Generic.List<PointParameterInitData.BandReport>();
                                    for (int B = 0; B < waveDO.Bands.Count; ++B)
                                    {
                                        PointParameterInitData.BandReport band =
                                                        new PointParameterInitData.BandReport();
                                        pData.waveBands.Add(band);
                                        band.bandProps = waveDO.Bands[B].Properties;

                                        // RotationNumber 0 or below means no rotation, and the
                                        // band's RotationNumber text then stays null. A positive
                                        // value is first shown as "N" plus the number, e.g. 2
                                        // gives "N2".
                                        if (waveDO.Bands[B].RotationNumber > 0)
                                        {
                                            band.RotationNumber = "N" + waveDO.Bands[B].RotationNumber;

                                            // With a machine element, the text is replaced by the
                                            // name of the model point that owns the linked tacho
                                            // channel. Without one, as in element-model reports,
                                            // the "N2" form stays.
                                            if (machineElementModel != null)
                                            {
                                                bool bLinked = false;
                                                Zenledor.VDEHModel.LinkedRotationNode rotation =
                                                            machineElementModel.LinkedRotations[waveDO.Bands[B].RotationNumber];
                                                
                                                if (rotation != null)
                                                {
                                                    Zenledor.VDEHModel.TachoChannelNode tcNode = rotation.LinkedChannel;
                                                    if (tcNode != null && tcNode.ParentModelPoint != null)
                                                    {
                                                        band.RotationNumber = tcNode.ParentModelPoint.MPointProperties.Name;
                                                        bLinked = true;
                                                    }
                                                }

                                                // Within a machine element, an unlinked rotation
                                                // shows nothing instead of "N2", so only resolved
                                                // tacho links appear in machine reports.
                                                if (!bLinked)
                                                    band.RotationNumber = null;
                                            }
                                        }
                                        if (waveDO.Bands[B].Phase != null)
                                            band.PhaseProp = waveDO.Bands[B].Phase.Properties;
                                        // Related bands are reduced to their order numbers and
                                        // sorted ascending, e.g. related bands 5 and 2 give 2, 5;
                                        // nothing is assigned when there are none.
                                        if (waveDO.Bands[B].RelBands != null
                                                && waveDO.Bands[B].RelBands.Count > 0)
                                        {
                                            System.Collections.Generic.List<int> relOrderNumbers =
                                                                new System.Collections.Generic.List<int>();
                                            for (int O = 0; O < waveDO.Bands[B].RelBands.Count; ++O)
                                            {
                                                BandDO bandDO = waveDO.Bands[B].RelBands[O];
                                                relOrderNumbers.Add(bandDO.Properties.OrderNumer);
                                            }
                                            if (relOrderNumbers.Count > 0)
                                            {
                                                // The Count test always passes here because the loop
                                                // added one number per related band; sorting makes
                                                // the display independent of storage order.
                                                relOrderNumbers.Sort();
                                                band.RelBandOrderNumbers = relOrderNumbers;
                                            }
                                        }
                                        // Regions become null when the band has none, which
                                        // HandleParamRegions treats as no regions.
                                        MDOConvertParameterRegions(waveDO.Bands[B].ParamRegion, out band.regions);

                                    }
                                }

                                pData.bWaveAssigned = true;
                            }

                            // Get envelope channel data
                            EnvelopeDO enveDO = vibroChannelDO.SignalDO as EnvelopeDO;
                            // The envelope branch mirrors the wave branch, with the same
                            // first-channel rule and formula de-duplication by DOIdentifier.
                            if (enveDO != null && !pData.bEnvelopeAssigned)
                            {
                                // signal properties:
                                pData.envelopeProps = enveDO.Properties;

                                // envelope formulas:
                                if (enveDO.Formulas != null && enveDO.Formulas.Count > 0)
                                {
                                    System.Collections.Generic.Dictionary<Guid, MonitoringFormulaDO> enveFormulasDic =
                                                            new System.Collections.Generic.Dictionary<Guid, MonitoringFormulaDO>();
                                    for (int F = 0; F < enveDO.Formulas.Count; ++F)
                                    {
                                        Guid id = enveDO.Formulas[F].DOIdentifier;
                                        if (!enveFormulasDic.ContainsKey(id))
                                            enveFormulasDic.Add(id, enveDO.Formulas[F]);
                                    }

                                    pData.envelopeFormulas = new System.Collections.Generic.List<PointParameterInitData.FormulaReport>();
                                    foreach (System.Collections.Generic.KeyValuePair<Guid, MonitoringFormulaDO> data in enveFormulasDic)
                                    {
                                        MonitoringFormulaDO mFormulaDO = data.Value;
                                        PointParameterInitData.FormulaReport fReport = new PointParameterInitData.FormulaReport();
                                        pData.envelopeFormulas.Add(fReport);
                                        fReport.mFormula = mFormulaDO.Properties;
                                        MDOConvertParameterRegions(mFormulaDO.ParamRegion, out fReport.regions);
                                    }
                                }

                                // envelope calculation parameters
                                if (enveDO.CalcParameters != null && enveDO.CalcParameters.Count > 0)
                                {
                                    pData.envelopeCalcParams = new System.Collections.Generic.List<PointParameterInitData.CalcParamReport>();
                                    for (int C = 0; C < enveDO.CalcParameters.Count; ++C)
                                    {
                                        PointParameterInitData.CalcParamReport calcParam =
                                                        new PointParameterInitData.CalcParamReport();
                                        pData.envelopeCalcParams.Add(calcParam);
                                        calcParam.calcProps = enveDO.CalcParameters[C].Properties;
                                        MDOConvertParameterRegions(enveDO.CalcParameters[C].ParamRegion, out calcParam.regions);
                                    }
                                }

                                // envelope bands
                                if (enveDO.Bands != null && enveDO.Bands.Count > 0)
                                {
                                    pData.envelopeBands = new System.Collections.Generic.List<PointParameterInitData.BandReport>();
                                    for (int B = 0; B < enveDO.Bands.Count; ++B)
                                    {
                                        PointParameterInitData.BandReport band =
                                                        new PointParameterInitData.BandReport();
                                        pData.envelopeBands.Add(band);
                                        band.bandProps = enveDO.Bands[B].Properties;

                                        // Envelope bands get the same rotation text rules as wave
                                        // bands: "N" plus the number, then the tacho point name or
                                        // null inside a machine element. Phase and related band
                                        // numbers are not read for envelope bands.
                                        if (enveDO.Bands[B].RotationNumber > 0)
                                        {
                                            band.RotationNumber = "N" + enveDO.Bands[B].RotationNumber;

                                            if (machineElementModel != null)
                                            {
                                                bool bLinked = false;
                                                Zenledor.VDEHModel.LinkedRotationNode rotation =
                                                            machineElementModel.LinkedRotations[enveDO.Bands[B].RotationNumber];
                                                if (rotation != null)
                                                {
                                                    Zenledor.VDEHModel.TachoChannelNode tcNode = rotation.LinkedChannel;
                                                    if (tcNode != null && tcNode.ParentModelPoint != null)
                                                    {
                                                        band.RotationNumber = tcNode.ParentModelPoint.MPointProperties.Name;
                                                        bLinked = true;
                                                    }
                                                }

                                                if (!bLinked)
                                                    band.RotationNumber = null;
                                            }
                                        }

                                        // Envelope band regions use the same conversion, so a band
                                        // without regions keeps regions null.
                                        MDOConvertParameterRegions(enveDO.Bands[B].ParamRegion, out band.regions);
                                    }
                                }

                                pData.bEnvelopeAssigned = true;
                            }
                        }
                    }

                    Zenledor.PointReports.PRPointDO prPoint = null;
                    InitPointReportParameters(pData, out prPoint);
                    if (prPoint != null)
                        prPointsList.Add(prPoint);
                }
            }
        }

        /// <summary>
        /// Wraps a single element's channel points into a one-element list and loads it into the
        /// channel report. It returns without loading when any argument the element needs is null.
        /// </summary>
        private static void LoadElementModelChannelReport(
                Zenledor.PointReports.PointChannelReport pointChannelReport,
                Zenledor.VDEHModel.ElementModelNode elementModel,
                Zenledor.VDEHModel.MachineModelElementNode machineElementModel,
                System.Collections.Generic.List<Zenledor.PointReports.PRPointDO> prChannelsList) {
            if (pointChannelReport == null || elementModel == null || prChannelsList == null)
                return;
            System.Collections.Generic.List<Zenledor.PointReports.PRElementDO> elementsList =
                            new System.Collections.Generic.List<Zenledor.PointReports.PRElementDO>();
            Zenledor.PointReports.PRElementDO prElement = null;
            GetElementModelChannelsPR(elementModel, machineElementModel, prChannelsList, out prElement);
            if (prElement == null)
                return;
            elementsList.Add(prElement);
            pointChannelReport.LoadElements(elementsList);
        }

        /// <summary>
        /// Builds the element-level node that groups point rows. Its name and order number come
        /// from the machine element when one is given, otherwise its name comes from the element
        /// model. prElement stays null only when elementModel or the point list is null.
        /// </summary>
        private static void GetElementModelChannelsPR(
                Zenledor.VDEHModel.ElementModelNode elementModel,
                Zenledor.VDEHModel.MachineModelElementNode machineElementModel,
                System.Collections.Generic.List<Zenledor.PointReports.PRPointDO> prChannelsList,
                out Zenledor.PointReports.PRElementDO prElement) {
            prElement = null;

            if (elementModel == null || prChannelsList == null)
                return;

            prElement = new Zenledor.PointReports.PRElementDO();
            prElement.ModelProperties = elementModel.ElementModelPropertes;

            // The element model's own name is used only outside a machine context.
            if (machineElementModel == null)
            {
                prElement.VisibleName = elementModel.NodeName;
            }
            else
            {
                prElement.VisibleName = machineElementModel.NodeName;
                // The machine element's order number is written onto the ModelProperties object
                // taken from the element model, so the element sorts by its position in the
                // machine.
                prElement.ModelProperties.OrderNumer = machineElementModel.MMEProperties.OrderNumer;
            }

            // The point list is shared by reference, not copied, so later changes to it show up in
            // the report element.
            prElement.Points = prChannelsList;
        }

        /// <summary>
        /// Parameter twin of LoadElementModelChannelReport: it wraps one element's parameter points
        /// and loads them into the parameter report.
        /// </summary>
        private static void LoadElementModelParameterReport(
                Zenledor.PointReports.PointParameterReport pointParameterReport,
                Zenledor.VDEHModel.ElementModelNode ElementModel,
                Zenledor.VDEHModel.MachineModelElementNode machineElementModel,
                System.Collections.Generic.List<Zenledor.PointReports.PRPointDO> prParameterList) {
            if (pointParameterReport == null || ElementModel == null || prParameterList == null)
                return;
            System.Collections.Generic.List<Zenledor.PointReports.PRElementDO> elementsList =
                            new System.Collections.Generic.List<Zenledor.PointReports.PRElementDO>();
            Zenledor.PointReports.PRElementDO prElement = null;
            GetElementModelParametersPR(ElementModel, machineElementModel, prParameterList, out prElement);
            if (prElement == null)
                return;
            elementsList.Add(prElement);
            pointParameterReport.LoadElements(elementsList);
        }

        /// <summary>
        /// Parameter twin of GetElementModelChannelsPR, with the same naming and order-number rules
        /// for the element node.
        /// </summary>
        private static void GetElementModelParametersPR(
                Zenledor.VDEHModel.ElementModelNode elementModel,
                Zenledor.VDEHModel.MachineModelElementNode machineElementModel,
                System.Collections.Generic.List<Zenledor.PointReports.PRPointDO> prParametersList,
                out Zenledor.PointReports.PRElementDO prElement) {
            prElement = null;

            if (elementModel == null || prParametersList == null)
                return;

            prElement = new Zenledor.PointReports.PRElementDO();
            prElement.ModelProperties = elementModel.ElementModelPropertes;

            if (machineElementModel == null)
            {
                prElement.VisibleName = elementModel.NodeName;
            }
            else
            {
                prElement.VisibleName = machineElementModel.NodeName;
                prElement.ModelProperties.OrderNumer = machineElementModel.MMEProperties.OrderNumer;
            }
            prElement.Points = prParametersList;
        }

        /// <summary>
        /// Wraps all element nodes into a single PRMachineDO and loads it into the channel report.
        /// machineModel is dereferenced when machine is null, so one of the two must be set.
        /// </summary>
        private static void LoadMachineChannelsReport(
                Zenledor.PointReports.PointChannelReport pointChannelReport,
                Zenledor.VDEHModel.MachineModelNode machineModel,
                Zenledor.VDEHModel.MachineNode machine,
                System.Collections.Generic.List<Zenledor.PointReports.PRElementDO> prChannelsList) {
            System.Collections.Generic.List<Zenledor.PointReports.PRMachineDO> machinesList =
                            new System.Collections.Generic.List<Zenledor.PointReports.PRMachineDO>();

            Zenledor.PointReports.PRMachineDO prMachine = new Zenledor.PointReports.PRMachineDO();
            machinesList.Add(prMachine);

            // The machine instance's name is preferred; the model's name is the fallback for
            // reports without a concrete machine.
            if (machine == null)
            {
                prMachine.VisibleName = machineModel.NodeName;
            }
            else
            {
                prMachine.VisibleName = machine.NodeName;
            }

            prMachine.Elements = prChannelsList;
            // The report always receives exactly one machine.
            pointChannelReport.LoadMachines(machinesList);
        }

        /// <summary>
        /// Parameter twin of LoadMachineChannelsReport, using the same single-machine wrapping and
        /// naming rule.
        /// </summary>
        private static void LoadMachineParametersReport(
                Zenledor.PointReports.PointParameterReport pointParameterReport,
                Zenledor.VDEHModel.MachineModelNode machineModel,
                Zenledor.VDEHModel.MachineNode machine,
                System.Collections.Generic.List<Zenledor.PointReports.PRElementDO> prParametersList) {
            System.Collections.Generic.List<Zenledor.PointReports.PRMachineDO> machinesList =
                            new System.Collections.Generic.List<Zenledor.PointReports.PRMachineDO>();

            Zenledor.PointReports.PRMachineDO prMachine = new Zenledor.PointReports.PRMachineDO();
            machinesList.Add(prMachine);

            if (machine == null)
            {
                prMachine.VisibleName = machineModel.NodeName;
            }
            else
            {
                prMachine.VisibleName = machine.NodeName;
            }

            prMachine.Elements = prParametersList;
            pointParameterReport.LoadMachines(machinesList);
        }

        /// <summary>
        /// Extracts region properties from domain region objects, skipping null entries. It returns
        /// null for a null or empty input instead of an empty list.
        /// </summary>
        private static void MDOConvertParameterRegions(
                System.Collections.Generic.List<ParamRegionDO> regionsDO,
                out System.Collections.Generic.List<ParamRegionProperties> regionsList) {
            regionsList = null;

            // Count can never be negative, so "<= 0" acts as an emptiness test.
            if (regionsDO == null || regionsDO.Count <= 0)
                return;

            regionsList = new System.Collections.Generic.List<ParamRegionProperties>();
            for (int N = 0; N < regionsDO.Count; ++N)
            {
                // Null entries are dropped, so the result can be shorter than the input; a list of
                // only nulls yields an empty, non-null list.
                if (regionsDO[N] != null)
                {
                    regionsList.Add(regionsDO[N].Properties);
                }
            }
        }

        /// <summary>
        /// Builds band reports from hierarchy-model band nodes for one machine point. Relative
        /// bands get a rotation name from the point's parent machine element and an optional phase.
        /// Remaining bands get the sorted order numbers of the bands they refer to. A null or empty
        /// node collection gives a null list.
        /// </summary>
        private static void GetMachinePointBands(
                Zenledor.VDEHModel.PointNode point,
                Zenledor.VDEHModel.BandsNode bandsNodes,
                out System.Collections.Generic.List<PointParameterInitData.BandReport> bandsList) {
            bandsList = null;
            // Null, not empty, signals "no bands", and HandleParametersBands accepts both.
            if (bandsNodes == null || bandsNodes.Count == 0)
                return;

            bandsList = new System.Collections.Generic.List<PointParameterInitData.BandReport>();
            foreach (System.Collections.Generic.KeyValuePair<Guid, Zenledor.VDEHModel.BandNode> data in bandsNodes)
            {
                PointParameterInitData.BandReport band =
                            new PointParameterInitData.BandReport();
                bandsList.Add(band);

                // Band properties
                band.bandProps = data.Value.BProperties;

                // Get band rotation number
                Zenledor.VDEHModel.RelBandNode rBand = data.Value as Zenledor.VDEHModel.RelBandNode;
                // Only relative band nodes carry a rotation number and phase; other band kinds
                // skip this block.
                if (rBand != null)
                {
                    // Unlike the domain-object path there is no "N" fallback: without a parent
                    // machine element or a linked tacho channel, RotationNumber stays null.
                    if (point.ParentMachineElement != null && rBand.RotationNumber > 0)
                    {
                        Zenledor.VDEHModel.LinkedRotationNode rotation =
                                            point.ParentMachineElement.LinkedRotations[rBand.RotationNumber];
                        if (rotation != null)
                        {
                            Zenledor.VDEHModel.TachoChannelNode tcNode = rotation.LinkedChannel;
                            if (tcNode != null && tcNode.ParentModelPoint != null)
                                band.RotationNumber = tcNode.ParentModelPoint.MPointProperties.Name;
                        }
                    }

                    // The phase is copied whether or not the rotation resolved.
                    if (rBand.Phase != null)
                        band.PhaseProp = rBand.Phase.Properties;
                }

                // Relative bands order numbers
                Zenledor.VDEHModel.RemainBandNode rmBand = data.Value as Zenledor.VDEHModel.RemainBandNode;
                // A remaining band lists the IDs of other bands; each ID is matched against every
                // band in this same collection, so IDs pointing outside it add nothing.
                if (rmBand != null)
                {
                    System.Collections.Generic.List<int> orderNumbers = 
                                                new System.Collections.Generic.List<int>();
                    // The inner scan runs once per referenced ID, so with r references and b bands
                    // the cost is r × b comparisons, and a match on several bands adds all of
                    // their numbers.
                    foreach (Guid relBandId in rmBand.RelBand)
                    {
                        foreach (System.Collections.Generic.KeyValuePair<Guid, Zenledor.VDEHModel.BandNode> idBn in bandsNodes)
                        {
                            if (idBn.Value.ParamProperties.Identifier == relBandId)
                                orderNumbers.Add(idBn.Value.ParamProperties.OrderNumer);
                        }
                    }
                    // The list is sorted and assigned even when empty, so a remaining band with no
                    // matches gets an empty list rather than null.
                    orderNumbers.Sort();
                    band.RelBandOrderNumbers = orderNumbers;
                }

                // Paramater regions list
                System.Collections.Generic.List<ParamRegionProperties> prProps = null;
                // Regions are assigned only when present, so band.regions stays null otherwise.
                HMConvertParameterRegions(data.Value.ParamRegions, out prProps);
                if (prProps != null)
                    band.regions = prProps;
            }
        }

        /// <summary>
        /// Wraps one calculation parameter node with its regions. A null node gives a null report,
        /// which both callers drop.
        /// </summary>
        private static void GetMachinePointCalcParameter(
                Zenledor.VDEHModel.CalcParameterNode calcNode,
                out PointParameterInitData.CalcParamReport calcReport) {
            calcReport = null;
            if (calcNode != null)
            {
                calcReport = new PointParameterInitData.CalcParamReport();
                calcReport.calcProps = calcNode.Properties;
                calcReport.regions = null;
                HMConvertParameterRegions(calcNode.ParamRegions, out calcReport.regions);
            }
        }

        /// <summary>
        /// Appends one formula report per distinct formula identifier in the node collection to the
        /// caller's list. The first node with a given identifier wins and null nodes are skipped.
        /// Nothing is added when the collection is null or empty or the target list is null.
        /// </summary>
        private static void GetMachinePointFormula(
                Zenledor.VDEHModel.MonitoringFormulasNode Formulas,
                System.Collections.Generic.List<PointParameterInitData.FormulaReport> fReports) {
            // The target list must be created by the caller; it is appended to, never replaced.
            if (Formulas != null && Formulas.Count > 0 && fReports != null)
            {
                // Prepare formulas from HM structure
                System.Collections.Generic.Dictionary<Guid, Zenledor.VDEHModel.MonitoringFormulaNode> Formulars =
                            new System.Collections.Generic.Dictionary<Guid, Zenledor.VDEHModel.MonitoringFormulaNode>();
                foreach(System.Collections.Generic.KeyValuePair<Guid, Zenledor.VDEHModel.MonitoringFormulaNode> idMF 
                            in Formulas)
                {
                    Zenledor.VDEHModel.MonitoringFormulaNode mFormula = idMF.Value;
                    if(mFormula != null)
                    {
                        // Formulas are keyed by the node's own Identifier, not by the collection
                        // key, which is what lets duplicates collapse.
                        if (!Formulars.ContainsKey(mFormula.Identifier))
                        {
                            Formulars.Add(mFormula.Identifier, mFormula);
                        }
                    }
                }

                // Create report formulas
                foreach (System.Collections.Generic.KeyValuePair<Guid, Zenledor.VDEHModel.MonitoringFormulaNode> idMF
                            in Formulars)
                {
                    // Each distinct formula gives exactly one report with its properties and
                    // regions, null when it has no regions.
                    PointParameterInitData.FormulaReport fReport =
                            new PointParameterInitData.FormulaReport();
                    fReports.Add(fReport);

                    Zenledor.VDEHModel.MonitoringFormulaNode mFormula = idMF.Value;

                    // formula properties
                    fReport.mFormula = mFormula.MFProperties;
                    
                    // formula regions
                    fReport.regions = null;
                    HMConvertParameterRegions(mFormula.ParamRegions, out fReport.regions);
                }
            }
        }

        /// <summary>
        /// Collects the properties of every region node in the collection and returns null when it
        /// is null or empty, matching the domain-object converter's convention.
        /// </summary>
        private static void HMConvertParameterRegions(
                Zenledor.VDEHModel.ParamRegionsNode regionsNode,
                out System.Collections.Generic.List<ParamRegionProperties> regionsList) {
            regionsList = null;
            if (regionsNode != null && regionsNode.Count > 0)
            {
                regionsList = new System.Collections.Generic.List<ParamRegionProperties>();
                // Region nodes are enumerated by region type; no null check is made on the node
                // values.
                foreach (System.Collections.Generic.KeyValuePair<ParamRegionTypes, Zenledor.VDEHModel.ParamRegionNode>
                                data in regionsNode)
                {
                    regionsList.Add(data.Value.PRProperties);
                }
            }
        }

        /// <summary>
        /// Stores both reports on the tab control holder and docks only the selected one in the
        /// viewer panel. The other report stays detached until something else parents it. The
        /// selected tab index comes from the enum value, so both must keep the same order.
        /// </summary>
        public static void AppearPointReportTabs(
                    PointReportTabs pointReportTabs,
                    PointReportType selReport,
                    Zenledor.PointReports.PointChannelReport pointChannelReport,
                    Zenledor.PointReports.PointParameterReport pointParameterReport) {
            // Without a viewer panel or tab control nothing is stored, so the holder keeps its
            // previous reports.
            Panel panViewer = pointReportTabs.GetPanViewer();
            if (panViewer == null)
                return;

            TabControl tabControl = pointReportTabs.GetTabControl();
            if (tabControl == null)
                return;

            // Both reports are stored before docking so the dialog handler can later read them
            // back and save their configs.
            pointReportTabs.pointChannelReport = pointChannelReport;
            pointReportTabs.pointParameterReport = pointParameterReport;

            // Setting SelectedTab by index throws if the tab control has fewer pages than the enum
            // value needs.
            tabControl.SelectedTab = tabControl.TabPages[(int)selReport];

            // The first test compares int values and the second compares enum values; both work
            // because the enum has an int base. Exactly one branch runs for the two defined
            // values.
            if ((int)selReport == (int)PointReportType.ChannelsReport)
            {
                pointReportTabs.pointChannelReport.Parent = panViewer;
                pointReportTabs.pointChannelReport.Dock = DockStyle.Fill;
                pointReportTabs.pointChannelReport.Visible = true;
            }

            // The parameter report must be non-null here; the load methods only reach this call
            // after creating both reports.
            if (selReport == PointReportType.ParametersReport)
            {
                pointReportTabs.pointParameterReport.Parent = panViewer;
                pointReportTabs.pointParameterReport.Dock = DockStyle.Fill;
                pointReportTabs.pointParameterReport.Visible = true;
            }
        }

        #endregion
    }
}
