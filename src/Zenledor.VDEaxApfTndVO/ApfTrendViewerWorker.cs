/*
 * Hosts an ApfTrendViewControl inside a WinForms parent and acts as the layer between it and the
 * trend domain objects. CreateActiveX must run first: it builds the control, subscribes to its
 * events and hands it a FastTrendsViewDAO. After that, SetupMode styles it and LoadTrends pushes
 * in a FastTrendsFamilyDO, turning it into family data, unit descriptors and trend headers. The
 * control's time-range and cursor events are raised again as this class's own events. Its CSV and
 * Excel export requests are served from the loaded family, with failures reported through
 * VDExceptionHandler. The remaining methods save and restore view and user properties and the
 * checked and active trend selections, matching parameters across loads by properties, tag ID or
 * checksum.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Runtime.Serialization.Formatters.Binary;

using Zenledor.ApfTrendView;
using Zenledor.Astd_TndDO;
using Zenledor.VdeTndVOCommon;

using Zenledor.DomainObjects;
using Zenledor.VDECommon;
using Zenledor.VDECommonGUI;
using Zenledor.VDEConnectivity;
using Zenledor.VDEFacade;





namespace Zenledor.VDEaxApfTndVO {

    /// <summary>
    /// m_ViewObject is null before CreateActiveX and after DestroyActiveX. Some public members
    /// check for that and return defaults, while SetupToolBar, LoadTrends, LoadUncheckedParams,
    /// SaveUncheckedParams and SaveActiveParameters cast it straight away, so they are only usable
    /// while the control exists.
    /// </summary>
    public class ApfTrendViewerWorker {
        /// <summary>
        /// Sizes the per-trend color and pen-style arrays and caps how many continuous trends
        /// CreateContinuousTrends loads. SetupTrendStyles fills exactly two blocks of 18, so it
        /// relies on this being 36.
        /// </summary>
        private const int					s_MaxTrendCount = 36;
        /// <summary>
        /// Sent to SetActiveTrends for either trend kind when no parameter in the list matches the
        /// saved active parameter.
        /// </summary>
        private const uint					INVALID_PARAM_ID = 0;
        /// <summary>
        /// One day. CreateActiveX adds it to OLE Automation date zero and converts back, giving 1.0
        /// (days) as the control's maximum argument range.
        /// </summary>
        private static readonly TimeSpan	s_MaxTimeRange = new TimeSpan(1, 0, 0, 0);
        /// <summary>
        /// Smallest allowed gap between a continuous header's MinValue and MaxValue. Anything
        /// narrower is widened in CreateMainViewFamily to a span of 1 below the maximum.
        /// </summary>
        private const double				AXE_RANGE_MIN = 0.0001;

        private ApfTrendViewControl				m_ViewObject;
        /// <summary>
        /// Created once per worker and given to the control in CreateActiveX. It receives the raw
        /// sample arrays in LoadTrends, and the same instance is kept across destroy and recreate
        /// cycles.
        /// </summary>
        private FastTrendsViewDAO				m_TrendsViewDAO;
        /// <summary>
        /// Cursor position as an OLE Automation date (days as a double). It stays 0 until the
        /// control first reports a cursor move.
        /// </summary>
        private double							m_CurrentCursorTime;
        private readonly RefTable				m_RefTable;
        /// <summary>
        /// Set only by LoadTrends. The export path reads its parameters, raw data and family info,
        /// so exporting needs a prior LoadTrends.
        /// </summary>
        private FastTrendsFamilyDO				m_Trends;

        public event EventHandler<CurrentTimeRangeChangedEventArgs>	CurrentTimeRangeChanged;
        public event EventHandler<CursorPositionChangedEventArgs>    CursorPositionChanged;
        public event EventHandler<VDExceptionEventArgs> VDExceptionHandler;

        public ApfTrendViewerWorker(RefTable refTable) {
            m_TrendsViewDAO = new FastTrendsViewDAO();
            m_RefTable = refTable;
        }

        /// <summary>
        /// Exposes the hosted control as a plain Control. It is null whenever no control has been
        /// created.
        /// </summary>
        public Control ActiveX {
            get {
                return m_ViewObject;
            }
        }

        public double CurrentCursorTime {
            get {
                return m_CurrentCursorTime;
            }
        }

        /// <summary>
        /// Raises the control's current-range change again with this worker as sender, copying
        /// Begin and End unchanged.
        /// </summary>
        private void ApftvoCurrentTimeRangeChangedEventHandler(ApftvoCurrentTimeRangeChangedEventArgs e) {
            if (CurrentTimeRangeChanged != null) {
                CurrentTimeRangeChanged(this, new CurrentTimeRangeChangedEventArgs(e.Begin, e.End));
            }
        }

        /// <summary>
        /// Stores the cursor time as an OLE Automation date before raising CursorPositionChanged. A
        /// subscriber reading CurrentCursorTime inside the event therefore already sees the new
        /// value.
        /// </summary>
        private void ApftvoCursorPositionChangedEventHandler(object sender, TrendsViewCursorPositionChangedEventArgs e) {
            m_CurrentCursorTime = e.CursorDateTime.ToOADate();
            if (CursorPositionChanged != null) {
                CursorPositionChanged(this, new CursorPositionChangedEventArgs(e.CursorDateTime));
            }
        }

        /// <summary>
        /// Cycles the 16 base colors across all 36 trend slots by index modulo 16. For example,
        /// slot 16 is Teal again and slot 35 gets colors[3], Lime. The same array goes to screen
        /// and printer, then one Commit applies both.
        /// </summary>
        private void SetupTrendColors() {
            Color[] colors = {
				Color.Teal, Color.Navy, Color.Red, Color.Lime, Color.Black, Color.Yellow, 
				Color.Maroon, Color.Fuchsia, Color.Aqua, Color.Purple, Color.Green, Color.BlueViolet, 
				Color.Olive, Color.Blue, Color.LightGreen, Color.Coral
			};

            Color[] trendColors = new Color[s_MaxTrendCount];
            for (int i = 0; i < s_MaxTrendCount; i++) {
                trendColors[i] = colors[i % colors.Length];
            }

            IApftvo_ViewProp prop = ((IApfTrendViewObject)m_ViewObject).ViewProp;
            prop.Screen.LineProp.SetTrendColors(trendColors);
            prop.Printer.LineProp.SetTrendColors(trendColors);
            prop.Commit();
        }

        /// <summary>
        /// Slots 0–17 are solid and slots 18–35 dash-dot, written pairwise by one loop of 18 steps.
        /// Screen and printer get the same styles before Commit.
        /// </summary>
        private void SetupTrendStyles() {
            ApftvoPenStyle[] trendStyles = new ApftvoPenStyle[s_MaxTrendCount];
            for (int i = 0; i < 18; i++) {
                trendStyles[i]      = ApftvoPenStyle.Solid;
                trendStyles[i + 18] = ApftvoPenStyle.DashDot;
            }

            IApftvo_ViewProp prop = ((IApfTrendViewObject)m_ViewObject).ViewProp;
            prop.Screen.LineProp.SetTrendStyles(trendStyles);
            prop.Printer.LineProp.SetTrendStyles(trendStyles);
            prop.Commit();
        }

        /// <summary>
        /// Turns the toolbar text setting into the control's button text style. Any value other
        /// than the three known constants throws, which propagates out of SetupToolBar or
        /// UpdateToolBarLook.
        /// </summary>
        private ApftvoButtonTextStyle GetButtonTextStyleFrom(int showText) {
            switch (showText) {
                case ToolBarSettings.SHOW_ICON:        return ApftvoButtonTextStyle.None;
                case ToolBarSettings.SHOW_TEXT_ICON:   return ApftvoButtonTextStyle.Bottom;
                case ToolBarSettings.SHOW_TEXT:        return ApftvoButtonTextStyle.Right;
                default:                               throw new Exception("Unexpected current settings tollbar show text = " + showText);
            }
        }

        /// <summary>
        /// The date part follows the current UI thread culture's short date pattern. The time part
        /// is fixed 24-hour with milliseconds shown. The font size is truncated after adding 1, so
        /// 8.0 gives 9.
        /// </summary>
        private void SetupArgZone(float fontSize) {
            IApftvo_Configuration config = ((IApfTrendViewObject)m_ViewObject).Configuration;
            config.TrendArgZoneProp.Visible = true;

            DateTimeFormatInfo dtFormatInfo = Thread.CurrentThread.CurrentUICulture.DateTimeFormat;
            config.TrendArgZoneProp.DateFormat = dtFormatInfo.ShortDatePattern;
            config.TrendArgZoneProp.TimeFormat = "HH:mm:ss";
            config.TrendArgZoneProp.MSecVisible = true;
            config.TrendArgZoneProp.TextColor = Color.Black;
            config.Fonts.TrendArgZoneFont = new Font("Microsoft Sans Serif", (int)(fontSize + 1));
            config.Commit();
        }

        /// <summary>
        /// Places the parameter list at the side rather than the bottom, with fixed minimum sizes.
        /// All three list fonts are the base size plus 6, truncated to an int.
        /// </summary>
        private void SetupParameterList(float fontSize) {
            IApftvo_Configuration config = ((IApfTrendViewObject)m_ViewObject).Configuration;
            config.ListBottom = false;
            config.ListMinHeight = 70;
            config.ListMinWidth = 150;
            config.TrendDataLength = 4;
            config.Fonts.DataNameFont = new Font("Microsoft Sans Serif", (int)(fontSize + 6), FontStyle.Bold);
            config.Fonts.TrendUnitFont = new Font("Tahoma", (int)(fontSize + 6));
            config.Fonts.DataValueFont = new Font("Arial", (int)(fontSize + 6), FontStyle.Bold);
            config.Commit();
        }

        /// <summary>
        /// Line widths, level-line, axis and pane appearance apply to the screen properties only,
        /// unlike colors and styles, which also go to the printer. The axis text height is the base
        /// size plus 9.
        /// </summary>
        private void SetupLines(float fontSize) {
            IApftvo_ViewProp vProp = ((IApfTrendViewObject)m_ViewObject).ViewProp;
            vProp.Screen.LineProp.SetTrendActiveWidth(4);
            vProp.Screen.LineProp.SetTrendNonActiveWidth(1);
            vProp.Screen.LineProp.SetTrendLevelLineColor(Color.Silver);
            vProp.Screen.LineProp.SetTrendLevelLineWidth(4);
            vProp.Screen.LineProp.SetTrendLevelLineStyle(ApftvoPenStyle.Solid);
            vProp.Screen.AxisProp.SetColor(Color.White);
            vProp.Screen.AxisProp.SetTextColor(Color.White);
            vProp.Screen.AxisProp.SetTextHeight((int)fontSize + 9);
            vProp.Screen.PaneProp.SetBackColor(Color.Gray);
            vProp.Screen.PaneProp.SetFrameColor(Color.White);
            vProp.Screen.PaneProp.SetGridVisible(true);
            vProp.Commit();
        }

        /// <summary>
        /// Each reference table becomes a TrendsViewRefTableItem array in the collection's
        /// enumeration order. It is loaded under its DiscreteTrendRefTableIDs key cast to int, and
        /// an empty collection loads an empty table.
        /// </summary>
        private void LoadRefTables(IDictionary
                <DiscreteTrendRefTableIDs, ICollection<KeyValuePair<int, string>>> refTables) {
            foreach (KeyValuePair<DiscreteTrendRefTableIDs, ICollection<KeyValuePair<int, string>>> refTable in refTables) {
                ICollection<KeyValuePair<int, string>> refTableItems = refTable.Value;
                TrendsViewRefTableItem[] items = new TrendsViewRefTableItem[refTableItems.Count];

                int i = 0;
                foreach (KeyValuePair<int, string> pair in refTableItems) {
                    items[i].ID = pair.Key;
                    items[i++].Name = pair.Value;
                }
                ((IApftvo_TrendsView)m_ViewObject).RefTables.LoadDiscreteRefTable((int)refTable.Key, items);
            }
        }

        /// <summary>
        /// Builds one item per unit descriptor already present in the family, keyed by unit ID and
        /// named from the descriptor. LoadTrends calls this after the family data is committed so
        /// that the IDs match.
        /// </summary>
        private void LoadUnits(IApftvFamilyData family) {
            TrendsViewRefTableItem[] units = new TrendsViewRefTableItem[family.UnitDescriptorIds.Length];
            for (uint i = 0; i < family.UnitDescriptorIds.Length; i++) {
                uint unitId = family.UnitDescriptorIds[i];
                IApftvUnitDescriptor descriptor = family.GetUnitDescriptor(unitId);
                units[i].ID = (int)unitId;
                units[i].Name = descriptor.Name;
            }
            ((IApftvo_TrendsView)m_ViewObject).RefTables.LoadUnits(units);
        }

        /// <summary>
        /// The four localized strings are passed in the order warning plus, warning minus, alarm
        /// plus, alarm minus. The control receives them positionally.
        /// </summary>
        private void LoadThresholdLabels() {
            ((IApftvo_TrendsView)m_ViewObject).RefTables.LoadThresholdLabels(
                ResourceLoaderStr.GetString("Threshold_WarningPlus"),
                ResourceLoaderStr.GetString("Threshold_WarningMinus"),
                ResourceLoaderStr.GetString("Threshold_AlarmPlus"),
                ResourceLoaderStr.GetString("Threshold_AlarmMinus")
                );
        }

        /// <summary>
        /// The ExportDoneMessage resource is used as a format string with the file name as its only
        /// argument.
        /// </summary>
        private void ShowExportDone(string fileName) {
            MessageBox.Show(m_ViewObject,
                string.Format(ResourceLoaderStr.GetString("ExportDoneMessage"), fileName),
                ResourceLoaderStr.GetString("ExportDoneCaption"),
                MessageBoxButtons.OK,
                MessageBoxIcon.Information);
        }

        /// <summary>
        /// A null exporter means the user cancelled the export form, so nothing is written. When
        /// the data needs more than one 65000-row part, a second dialog lets the user cancel or
        /// choose a single file; that choice passes 0 as the row limit instead. Any exception is
        /// wrapped in a warning VDException and raised through VDExceptionHandler rather than
        /// rethrown.
        /// </summary>
        private void SaveToCsvEventHandler(object sender, EventArgs e) {
            string fileName = string.Empty;
            try {
                FastTrendViewerExportBase exporter = InitExport(TrendViewerExportForm.ExportType.ExportTypeCSV, out fileName);
                if (exporter == null) {
                    return;
                }
                int maxRowsInFile = 65000;
                int parts = exporter.GetPartsCount(maxRowsInFile);
                if (parts > 1) {
                    TrendViewerExportFormCSV form = new TrendViewerExportFormCSV(parts);
                    if (form.ShowDialog(m_ViewObject) != DialogResult.OK) {
                        return;
                    }
                    if (form.SaveToSingleFile) {
                        maxRowsInFile = 0;
                    }
                }
                exporter.Export(fileName, maxRowsInFile);
                ShowExportDone(fileName);
            }
            catch (Exception exception) {
                OnVDException(new VDException(exception, ResourceLoaderStr.GetString("ExportOperationName"),
                    MessageType.TYPE_WARNING, 0, "SaveToCsvEventHandler",
                    ResourceLoaderStr.GetString("ExportErrorMessage"),
                    exception.Message,
                    ResourceLoaderStr.GetString("ExportErrorRecomendation"), ReportType.RT_ALWAYS, DetailType.DT_NONE));
            }
        }
        /// <summary>
        /// Uses the same 65000-row limit as CSV but offers no single-file option. If more than one
        /// part is needed, the user can only accept the split with OK or abandon with Cancel.
        /// Errors are reported the same way as in the CSV handler.
        /// </summary>
        private void SaveToExcelEventHandler(object sender, EventArgs e) {
            string fileName = string.Empty;
            try {
                FastTrendViewerExportBase exporter = InitExport(TrendViewerExportForm.ExportType.ExportTypeXLS, out fileName);
                if (exporter == null) {
                    return;
                }
                int maxRowsInFile = 65000;
                int parts = exporter.GetPartsCount(maxRowsInFile);
                if (parts > 1) {
                    DialogResult result = MessageBox.Show(m_ViewObject, 
                        ResourceLoaderStr.GetString("ExportFormXLS_txtMessage"),
                        ResourceLoaderStr.GetString("ExportFormXLS_Caption"),
                        MessageBoxButtons.OKCancel,
                        MessageBoxIcon.Warning);

                    if (result != DialogResult.OK) {
                        return;
                    }
                }
                exporter.Export(fileName, maxRowsInFile);
                ShowExportDone(fileName);
            }
            catch (Exception exception) {
                OnVDException(new VDException(exception, ResourceLoaderStr.GetString("ExportOperationName"),
                    MessageType.TYPE_WARNING, 0, "SaveToExcelEventHandler",
                    ResourceLoaderStr.GetString("ExportErrorMessage"), 
                    exception.Message,
                    ResourceLoaderStr.GetString("ExportErrorRecomendation"), ReportType.RT_ALWAYS, DetailType.DT_NONE));
            }
        }

        /// <summary>
        /// Preselects the form from the control's state. It suggests selected trends when
        /// checkboxes are shown and all trends otherwise, and the whole range when the control's
        /// argument range is the full one. On cancel it returns null and fileName stays empty.
        /// Otherwise it builds the exporter for the requested format and loads it with the family
        /// header, chosen trends and time-sliced data.
        /// </summary>
        private FastTrendViewerExportBase InitExport(TrendViewerExportForm.ExportType exportType, out string fileName) {
            fileName = string.Empty;

            string timeRangeText = GetTimeRangeText();
            TrendViewerExportForm.ExportSet exportSet = ((IApfTrendViewObject)m_ViewObject).Configuration.ShowCheckBoxes ?
                TrendViewerExportForm.ExportSet.SelectedTrends : TrendViewerExportForm.ExportSet.AllTrends;
            TrendViewerExportForm.ExportRange exportRange = ((IApftvo_TrendsView)m_ViewObject).Manager.GetArgRangeIsAll() ?
                TrendViewerExportForm.ExportRange.ExportRangeAll : TrendViewerExportForm.ExportRange.ExportRangeSelected;

            TrendViewerExportForm form = new TrendViewerExportForm(exportType, exportSet, exportRange, timeRangeText);
            if (form.ShowDialog(m_ViewObject) != DialogResult.OK) {
                return null;
            }

            fileName = form.FileName;

            FastTrendViewerExportBase exporter = null;
            switch (exportType) {
                case TrendViewerExportForm.ExportType.ExportTypeCSV:
                    exporter = new FastTrendViewerExportCSV(m_ViewObject, m_RefTable);
                    break;
                case TrendViewerExportForm.ExportType.ExportTypeXLS:
                    exporter = new FastTrendViewerExportExcel(m_ViewObject, m_RefTable);
                    break;
            }

            TrendViewerCommon.Family family;
            IDictionary<uint, FastTrendParamBaseDO> checkedTrends;
            IDictionary<uint, TrendRawDataBaseDO> data;
            GetExportData(form.SaveAllTrends, form.SaveAllData, out family, out checkedTrends, out data);

            exporter.Init(family, checkedTrends, data);
            return exporter;
        }

        /// <summary>
        /// Picks the trends first and then slices raw data only for their IDs, so unchecked trends
        /// never reach the exporter. The family header fields are copied from the loaded family,
        /// and the argument unit name is a localized resource string.
        /// </summary>
        private void GetExportData(bool allTrends, bool allData, out TrendViewerCommon.Family family, 
            out IDictionary<uint, FastTrendParamBaseDO> checkedTrends, 
            out IDictionary<uint, TrendRawDataBaseDO> data) {
            checkedTrends = GetCheckedTrends(allTrends);

            family = new TrendViewerCommon.Family();
            family.FamilyName = m_Trends.Family.Name;
            family.CompanyName = m_Trends.Family.OrganizationName;
            family.PlantName = m_Trends.Family.PlantName;
            family.ShopName = m_Trends.Family.ShopName;
            family.ModelName = m_Trends.Family.ModelName;
            family.MachineName = m_Trends.Family.MachineName;
            family.ArgUnitName = ResourceLoaderStr.GetString("TrendView_UnitNameTime");

            DateTime startTime;
            DateTime endTime;
            GetExportTimeRange(allData, out startTime, out endTime);

            data = GetFastTrendsRawData(checkedTrends.Keys, startTime, endTime);
        }

        /// <summary>
        /// Returns copies of each checked trend's samples inside the export window. The bounds are
        /// converted to FILETIME after only relabeling their Kind as Utc, which keeps the
        /// wall-clock value. That mirrors CreateContinuousTrends, which reads stored FILETIMEs with
        /// FromFileTimeUtc and relabels them Local. GetSourceIndexes supplies a start and an end
        /// index that the loops treat as half-open, [Key, Value).
        /// </summary>
        private IDictionary<uint, TrendRawDataBaseDO> GetFastTrendsRawData(
            ICollection<uint> checkedTrends, DateTime beginTime, DateTime endTime) {
            IDictionary<uint, TrendRawDataBaseDO> trendRawData = new Dictionary<uint, TrendRawDataBaseDO>();

            long copyBegin = DateTime.SpecifyKind(beginTime, DateTimeKind.Utc).ToFileTimeUtc();
            long copyEnd = DateTime.SpecifyKind(endTime, DateTimeKind.Utc).ToFileTimeUtc();

            foreach (KeyValuePair<uint, TrendRawDataBaseDO> rawDada in m_Trends.RawData) {
                // Raw data for trends outside the checked set is skipped, so the result's keys are
                // a subset of checkedTrends.
                if (!checkedTrends.Contains(rawDada.Key)) {
                    continue;
                }

                KeyValuePair<int, int> sourceIndexes = FastTrendsViewDAO.GetSourceIndexes(rawDada.Value, copyBegin, copyEnd);
                int source_idx_1 = sourceIndexes.Key;
                int source_idx_2 = sourceIndexes.Value;

                TrendRawDataBaseDO trendRawValue;
                switch (rawDada.Value.ParamType) {
                    case ParameterTypes.Continuous: {
                            ContinuousTrendRawDataDO continuousRawValue = (ContinuousTrendRawDataDO)rawDada.Value; 
                            List<long> times = new List<long>();
                            List<sbyte> states = new List<sbyte>();
                            List<float> values = new List<float>();
                            List<sbyte> validates = new List<sbyte>();
                            // Continuous samples marked INVALID are dropped. The four parallel
                            // arrays are filled together, so they keep equal lengths in the copy.
                            for (int idx = source_idx_1; idx < source_idx_2; idx++) {
                                if (continuousRawValue.Validities[idx] == (sbyte) ValidityDataTypes.INVALID) {
                                    continue;
                                }
                                times.Add(continuousRawValue.Times[idx]);
                                states.Add(continuousRawValue.States[idx]);
                                values.Add(continuousRawValue.Values[idx]);
                                validates.Add(continuousRawValue.Validities[idx]);
                            }

                            trendRawValue = new ContinuousTrendRawDataDO {
                                Times = times.ToArray(),
                                States = states.ToArray(),
                                Values = values.ToArray(),
                                Validities = validates.ToArray()
                            };
                            break;
                        }
                    // Discrete samples are copied without any validity filtering, unlike
                    // continuous ones.
                    case ParameterTypes.Discrete: {
                            DiscreteTrendRawDataDO discreteRawValue = (DiscreteTrendRawDataDO)rawDada.Value;
                            List<long> times = new List<long>();
                            List<int> values = new List<int>();
                            List<sbyte> validates = new List<sbyte>();
                            for (int idx = source_idx_1; idx < source_idx_2; idx++) {
                                times.Add(discreteRawValue.Times[idx]);
                                values.Add(discreteRawValue.Values[idx]);
                                validates.Add(discreteRawValue.Validities[idx]);
                            }

                            trendRawValue = new DiscreteTrendRawDataDO {
                                Times = times.ToArray(),
                                Values = values.ToArray(),
                                Validities = validates.ToArray()
                            };
                            break;
                        }
                    // Any other parameter type throws. The exception reaches the Save handler's
                    // catch and is reported as an export warning.
                    default:
                        throw new Exception("Unexpected ParamType:" + rawDada.Value.ParamType);
                }

                trendRawData.Add(rawDada.Key, trendRawValue);
            }

            return trendRawData;
        }

        /// <summary>
        /// Returns an empty map when no control exists. With allTrends set, or when the control
        /// reports no unchecked list, every loaded parameter is returned. Otherwise it returns
        /// every parameter whose ID is not in the unchecked list. Any exception is swallowed, and
        /// whatever was added before it is returned.
        /// </summary>
        private IDictionary<uint, FastTrendParamBaseDO> GetCheckedTrends(bool allTrends) {
            IDictionary<uint, FastTrendParamBaseDO> trends = new Dictionary<uint, FastTrendParamBaseDO>();
            if (m_ViewObject == null) {
                return trends;
            }

            try {
                IApftvo_TrendsViewManager manager = ((IApftvo_TrendsView)m_ViewObject).Manager;
                uint[] uncheckedTrends = manager.GetUncheckedTrends();
                if(allTrends || uncheckedTrends == null) {
                    //Export all
                    foreach (KeyValuePair<uint, FastTrendParamBaseDO> parameters in m_Trends.Parameters) {
                        trends.Add(parameters.Key, parameters.Value);
                    }
                    return trends;
                }
                
                // List.Contains is a linear search, so this filter costs the parameter count times
                // the unchecked count.
                List<uint> uncheckedList = new List<uint>(uncheckedTrends);
                foreach (KeyValuePair<uint, FastTrendParamBaseDO> parameters in m_Trends.Parameters) {
                    if (uncheckedList.Contains(parameters.Key)) {
                        continue;
                    }

                    trends.Add(parameters.Key, parameters.Value);
                }
            }
            catch (Exception) {
            }

            return trends;
        }

        /// <summary>
        /// Formats the control's current range as "begin - end" using the screen date-time format.
        /// It returns an empty string without a control, and the text is only shown in the export
        /// form.
        /// </summary>
        private string GetTimeRangeText() {
            if (m_ViewObject == null) {
                return string.Empty;
            }

            string dtFormat = ((IApftvo_TrendsView)m_ViewObject).ScreenViewProp.DateTime.DateTimeFormat;
            DateTime currentTimeRangeBegin;
            DateTime currentTimeRangeEnd;
            GetCurrentTimeRange(out currentTimeRangeBegin, out currentTimeRangeEnd);
            return string.Format("{0} - {1}", currentTimeRangeBegin.ToString(dtFormat),
                currentTimeRangeEnd.ToString(dtFormat));
        }

        /// <summary>
        /// allData selects the control's full argument range, converted from OLE Automation dates.
        /// Otherwise the currently displayed range is used.
        /// </summary>
        private void GetExportTimeRange(bool allData, out DateTime begin, out DateTime end) {
            if (allData) {
                double beginD, endD;
                ((IApftvo_TrendsView)m_ViewObject).Manager.GetArgRange(out beginD, out endD);
                begin = DateTime.FromOADate(beginD);
                end = DateTime.FromOADate(endD);
            } else {
                GetCurrentTimeRange(out begin, out end);
            }
        }
        #region LoadActiveParameters
        /// <summary>
        /// Matches a continuous parameter by the full comparison in CompareContinuousParameters:
        /// signal type, full property set and, for APF signal types, order number.
        /// LoadActiveParametersByProperties uses it.
        /// </summary>
        private class ContinuousParamPropertiesEquation : IEquatable<ContinuousFastTrendParamDO> {
            private readonly ContinuousFastTrendParamDO m_Param;

            public ContinuousParamPropertiesEquation(ContinuousFastTrendParamDO param) {
                m_Param = param;
            }

            public bool Equals(ContinuousFastTrendParamDO other) {
                return CompareContinuousParameters(m_Param, other);
            }
        }

        /// <summary>
        /// Matches a continuous parameter only by ParamProps.Name, so renumbered or otherwise
        /// changed parameters with the same name still match. LoadActiveParametersByNames uses it.
        /// </summary>
        private class ContinuousParamNamesEquation : IEquatable<ContinuousFastTrendParamDO> {
            private readonly ContinuousFastTrendParamDO m_Param;

            public ContinuousParamNamesEquation(ContinuousFastTrendParamDO param) {
                m_Param = param;
            }

            public bool Equals(ContinuousFastTrendParamDO other) {
                return m_Param.ParamProps.Name == other.ParamProps.Name;
            }

        }

        /// <summary>
        /// Takes the first continuous parameter accepted by the matcher and the first discrete one
        /// with the same tag ID. Each result is the parameter's order number, which is the trend ID
        /// the control knows. A null matcher or null discrete parameter leaves that side at
        /// INVALID_PARAM_ID. SetActiveTrends is always called, so passing nothing for both resets
        /// the active trends.
        /// </summary>
        private void LoadActiveParameters(FastTrendParamBaseDO[] parameters, 
            IEquatable<ContinuousFastTrendParamDO> continuousParamEquation, DiscreteFastTrendParamDO discreteActiveParam) {
            uint contActiveParamId = INVALID_PARAM_ID;
            uint discrActiveParamId = INVALID_PARAM_ID;

            if (continuousParamEquation != null) {
                foreach (FastTrendParamBaseDO param in parameters) {
                    if (param.ParamType == ParameterTypes.Continuous &&
                        continuousParamEquation.Equals((ContinuousFastTrendParamDO)param)) {
                        contActiveParamId = (uint)param.ParamProps.OrderNumer;
                        break;
                    }
                }
            }

            if (discreteActiveParam != null) {
                foreach (FastTrendParamBaseDO param in parameters) {
                    if (param.ParamType == ParameterTypes.Discrete &&
                        CompareDiscreteParameters((DiscreteFastTrendParamDO)param, discreteActiveParam)) {
                            discrActiveParamId = (uint)param.ParamProps.OrderNumer;
                            break;
                    }
                }
            }

            IApftvo_TrendsViewManager manager = ((IApftvo_TrendsView)m_ViewObject).Manager;
            manager.SetActiveTrends(contActiveParamId, discrActiveParamId);
        }
        #endregion
        /// <summary>
        /// Copies the delegate to a local first so that an unsubscribe between the null check and
        /// the call cannot leave it null.
        /// </summary>
        protected void OnVDException(VDException ex) {
            EventHandler<VDExceptionEventArgs> handler = VDExceptionHandler;
            if (handler != null) {
                handler(this, new VDExceptionEventArgs(ex));
            }
        }
        #region CreateAciveX
        /// <summary>
        /// On a repeat call the existing control is only cleared, reparented and docked. refTables
        /// is ignored, and the event subscriptions from the first call stay in place. The first
        /// call creates the control, attaches it under a suspended layout, disables the histogram,
        /// sets the language, wires the events, then loads labels, value styles, reference tables,
        /// the DAO and the maximum range.
        /// </summary>
        public void CreateActiveX(Control parentControl,
            IDictionary<DiscreteTrendRefTableIDs, ICollection<KeyValuePair<int, string>>> refTables) {
            if (m_ViewObject != null) {
                IApftvo_Data data = ((IApfTrendViewObject)m_ViewObject).Data;
                data.Clear();
                data.Commit();
                m_ViewObject.Refresh();
                m_ViewObject.Parent = parentControl;
                m_ViewObject.Dock = DockStyle.Fill;
                m_ViewObject.TabIndex = 0;
                return;
            }

            m_ViewObject = new ApfTrendViewControl();

            // Layout is suspended while the control is docked and added so the parent lays out
            // once with the final settings.
            parentControl.SuspendLayout();
            m_ViewObject.Dock = DockStyle.Fill;
            m_ViewObject.TabIndex = 0;
            parentControl.Controls.Add(m_ViewObject);
            parentControl.ResumeLayout(true);
            parentControl.PerformLayout();


            IApfTrendViewObject  mainObj = m_ViewObject;
            IApftvo_TrendsView   trendView = m_ViewObject;

            trendView.UISetup.EnableMenuHistogram(false );
            trendView.UserProp.Layout.ShowHistogram = false;

            IApftvo_Init init = mainObj.Init;
            // The culture's LCID is masked to its low 16 bits so that it fits the ushort Language
            // property.
            init.Language = (ushort)(Application.CurrentCulture.LCID & 0x0000FFFF);
            init.Commit();


            // The four subscriptions made here are the ones DestroyActiveX removes.
            mainObj.DataState.CurrentTimeRangeChanged += ApftvoCurrentTimeRangeChangedEventHandler;

            trendView.Events.CursorPositionChanged += ApftvoCursorPositionChangedEventHandler;

            trendView.Events.SaveToCsv += SaveToCsvEventHandler;
            trendView.Events.SaveToExcel += SaveToExcelEventHandler;

            LoadThresholdLabels();
            trendView.ValueStyles.LoadValueStyles(TrendViewerCommon.GetValueStylesTable());

            LoadRefTables(refTables);


            // Not to free allocated memory for m_TrendsViewDAO
            ((IApftvo_TrendsView)m_ViewObject).Manager.SetTndViewDAO(m_TrendsViewDAO);

            ((IApftvo_TrendsView)m_ViewObject).Manager.SetMaxArgRange((DateTime.FromOADate(0) + s_MaxTimeRange).ToOADate());
        }

        /// <summary>
        /// Unsubscribes the same four handlers before ShutDown, so no worker event fires during
        /// teardown. The control is then removed from its parent and disposed, and the field is
        /// nulled so CreateActiveX will build a new one. It assumes the control still has a parent.
        /// </summary>
        public void DestroyActiveX() {
            if (m_ViewObject != null) {

                IApfTrendViewObject mainObj = m_ViewObject;
                IApftvo_TrendsView  trendView = m_ViewObject;

				trendView.Events.SaveToExcel -= SaveToExcelEventHandler;

				trendView.Events.SaveToCsv -= SaveToCsvEventHandler;
                
				trendView.Events.CursorPositionChanged -= ApftvoCursorPositionChangedEventHandler;


                mainObj.DataState.CurrentTimeRangeChanged -= ApftvoCurrentTimeRangeChangedEventHandler;


                mainObj.ShutDown();

                m_ViewObject.Parent.Controls.Remove(m_ViewObject);
                m_ViewObject.Dispose();
                m_ViewObject = null;
            }
        }

        #endregion CreateAciveX

        /// <summary>
        /// Same settings as UpdateToolBarLook but without the null check. SetupMode calls it right
        /// after the control exists.
        /// </summary>
        public void SetupToolBar() {
            IApftvo_Configuration  mainObj = ((IApfTrendViewObject)m_ViewObject).Configuration;
            ToolBarSettings settings = ToolBarSettings.Current;

            mainObj.Toolbars.ButtonLargeImages = !settings.SmallIcons;
            mainObj.Toolbars.ButtonTextStyle = GetButtonTextStyleFrom(settings.ShowText);
            mainObj.Commit();
        }

        /// <summary>
        /// Meant to be called when the toolbar settings change. Without a control it does nothing.
        /// </summary>
        public void UpdateToolBarLook() {
            if (m_ViewObject != null) {
                IApftvo_Configuration mainObj = ((IApfTrendViewObject)m_ViewObject).Configuration;
                ToolBarSettings settings = ToolBarSettings.Current;

                mainObj.Toolbars.ButtonLargeImages = !settings.SmallIcons;
                mainObj.Toolbars.ButtonTextStyle = GetButtonTextStyleFrom(settings.ShowText);
                mainObj.Commit();
            }
        }

        /// <summary>
        /// Returns quietly when there is no control, the file does not exist or it cannot be
        /// opened. It runs before the fixed Setup calls in SetupMode, so those calls win over
        /// anything loaded here.
        /// </summary>
        public void LoadViewProp(string cfgName) {
            if (m_ViewObject == null) {
                return;
            }

            if (!File.Exists(cfgName)) {
                return;
            }

            FileStream stream;

            try {
                stream = new FileStream(cfgName, FileMode.Open);
            }
            catch {
                return;
            }

            IApftvo_PropStorage  storage = ((IApfTrendViewObject)m_ViewObject).PropStorage;
            storage.LoadViewProp(stream);

            stream.Close();
        }

        /// <summary>
        /// Opens with OpenOrCreate, so a missing file is created. Only FileNotFoundException is
        /// caught here; other I/O exceptions reach the caller.
        /// </summary>
        public void SaveViewProp(string cfgName) {
            if (m_ViewObject == null) {
                return;
            }

            FileStream stream;

            try {
                stream = new FileStream(cfgName, FileMode.OpenOrCreate);
            }
            catch (FileNotFoundException) {
                return;
            }

            IApftvo_PropStorage  storage = ((IApfTrendViewObject)m_ViewObject).PropStorage;
            storage.SaveViewProp(stream);

            stream.Close();
        }

        /// <summary>
        /// Loading user properties can change both the control's ranges, so the full range is read
        /// first and restored afterwards. If the loaded current range already lies inside the full
        /// range, it is kept. Otherwise a window of the same length is moved to the nearer end.
        /// With full range [10,20], loaded [8,12] becomes [10,14], and loaded [18,25] becomes
        /// [13,20]. Loaded [30,32] overlaps nothing and is shorter, so the whole [10,20] is shown.
        /// </summary>
        public void LoadUserProp(byte[] propArray) {
            if (propArray == null) {
                return;
            }
            if(m_ViewObject == null) {
                return;
            }
            IApftvo_TrendsViewManager manager = ((IApftvo_TrendsView)m_ViewObject).Manager;

            double beginR, endR;
            manager.GetArgRange(out beginR, out endR);

            using (MemoryStream stream = new MemoryStream(propArray)) {
                IApftvo_PropStorage storage = ((IApfTrendViewObject)m_ViewObject).PropStorage;
                storage.LoadUserProp(stream);
            }
            double begin, end;
            manager.GetCurrentArgRange(out begin, out end);
            manager.SetArgRange(beginR, endR);
            if (beginR <= begin && end <= endR) {
                return;
            }

            double length = end - begin;
            double newBegin = beginR;
            double newEnd = endR;
            if ((begin < endR && beginR < end) || (length >= (endR - beginR))) {
                newEnd = newBegin + length;
                if (begin > beginR) {
                    newEnd = endR;
                    newBegin = newEnd - length;
                }
            }
            manager.SetCurrentArgRange(newBegin, newEnd);
        }

        /// <summary>
        /// Leaves propArray null when no control exists, so callers must handle null. Otherwise it
        /// holds the whole serialized user property stream.
        /// </summary>
        public void SaveUserProp(out byte[] propArray) {
            propArray = null;

            if (m_ViewObject == null) {
                return;
            }

            using (MemoryStream stream = new MemoryStream()) {
                IApftvo_PropStorage  storage = ((IApfTrendViewObject)m_ViewObject).PropStorage;
                storage.SaveUserProp(stream);

                propArray = stream.ToArray();
                stream.Close();
            }
        }

        /// <summary>
        /// Empties the control's data and commits. m_Trends and the DAO's raw data are left as they
        /// were.
        /// </summary>
        public void ClearData() {
            if (m_ViewObject == null) {
                return;
            }

            IApftvo_Data data = ((IApfTrendViewObject)m_ViewObject).Data;
            data.Clear();
            data.Commit();
        }

        /// <summary>
        /// Without a control it returns the inverted pair MaxValue..MinValue, so begin &gt; end
        /// signals that no range is available.
        /// </summary>
        public void GetCurrentTimeRange(out DateTime begin, out DateTime end) {
            begin = DateTime.MaxValue;
            end = DateTime.MinValue;
            if (m_ViewObject == null) {
                return;
            }
            ((IApfTrendViewObject)m_ViewObject).DataState.GetCurrentTimeRange(out begin, out end);
        }

        public void SetCurrentTimeRange(DateTime begin, DateTime end) {
            if (m_ViewObject != null) {
                ((IApfTrendViewObject)m_ViewObject).DataState.SetCurrentTimeRange(begin, end);
            }
        }

        /// <summary>
        /// Reports the full argument range rather than the displayed one, using the same inverted
        /// sentinel when no control exists.
        /// </summary>
        public void GetAllTimeRange(out DateTime begin, out DateTime end) {
            begin = DateTime.MaxValue;
            end = DateTime.MinValue;
            if (m_ViewObject == null) {
                return;
            }

            double beginD, endD;
            ((IApftvo_TrendsView)m_ViewObject).Manager.GetArgRange(out beginD, out endD);
            begin = DateTime.FromOADate(beginD);
            end = DateTime.FromOADate(endD);
        }

        /// <summary>
        /// Loads saved view properties first, then applies the fixed settings on top. The font size
        /// is truncated before each call, so 8.25 gives argument-zone font 9, list fonts 14 and
        /// axis text 17.
        /// </summary>
        public void SetupMode(float fontSize, string cfgName) {
            LoadViewProp(cfgName);

            SetupToolBar();
            SetupArgZone((int)fontSize);
            SetupParameterList((int)fontSize);
            SetupTrendStyles();
            SetupTrendColors();
            SetupLines((int)fontSize);
        }


        /// <summary>
        /// Requires CreateActiveX first. The DAO gets the raw data before the family is committed,
        /// and units are loaded from the committed family before the trend headers are built. Both
        /// the full and the current ranges are set to the statistics' begin and end times.
        /// </summary>
        public void LoadTrends(FastTrendsFamilyDO trends, RefTableUnits refTableUnits) {
            m_Trends = trends;

            m_TrendsViewDAO.SetFastTrendsRawData(trends.RawData);

            IApftvFamilyData familyData = CreateFamily(trends, refTableUnits);
            IApftvo_Data data = ((IApfTrendViewObject)m_ViewObject).Data;
            data.FamilyData = familyData;
            data.Commit();

            LoadUnits(familyData);

            Apftvo_FamilyHeader family = CreateMainViewFamily(familyData.FamilyDescriptor, trends);

            IApftvo_TrendsViewManager manager = ((IApftvo_TrendsView)m_ViewObject).Manager;
            manager.SetTrendsFamily(family);
            double begin;
            double end;

            DateTime beginTime = trends.TrendStatistics.BeginTime;
            begin = beginTime.ToOADate();
            end = trends.TrendStatistics.EndTime.ToOADate();

            manager.SetArgRange(begin, end);
            manager.SetCurrentArgRange(begin, end);
        }

        /// <summary>
        /// Maps saved unchecked parameters onto the current ones with CompareParameters and sends
        /// their order numbers to the control. Each current parameter is added at most once, thanks
        /// to the break. A null uncheckedTrendParams sends an empty array, which leaves every trend
        /// checked. A null parameters array changes nothing.
        /// </summary>
        public void LoadUncheckedParams(FastTrendParamBaseDO[] parameters, List<FastTrendParamBaseDO> uncheckedTrendParams) {
            if (parameters == null) {
                return;
            }
            IApftvo_TrendsViewManager manager = ((IApftvo_TrendsView)m_ViewObject).Manager;

            //1. Load unchecked trend list
            List<uint> uncheckedParamsIDs = new List<uint>(uncheckedTrendParams != null ? uncheckedTrendParams.Count : 0);
            if (uncheckedTrendParams != null) {
                foreach (FastTrendParamBaseDO param in parameters) {
                    foreach (FastTrendParamBaseDO uncheckedParam in uncheckedTrendParams) {
                        if (!CompareParameters(param, uncheckedParam)) {
                            continue;
                        }

                        uncheckedParamsIDs.Add((uint)param.ParamProps.OrderNumer);
                        break;
                    }
                }
            }
            manager.SetUncheckedTrends(uncheckedParamsIDs.ToArray());
        }

        /// <summary>
        /// Builds a fresh list with a deep copy of each parameter whose order number the control
        /// reports as unchecked. Parameters that CompareParameters treats as equal collapse into
        /// one entry, and a later checked one removes an earlier unchecked copy. For example, if A
        /// is unchecked and an equal A' is checked, A is added and then removed. A null parameters
        /// array leaves the output null.
        /// </summary>
        public void SaveUncheckedParams(FastTrendParamBaseDO[] parameters, out List<FastTrendParamBaseDO> uncheckedTrendParams) {
            IApftvo_TrendsViewManager manager = ((IApftvo_TrendsView)m_ViewObject).Manager;
            uncheckedTrendParams = null;
            //1. Save unchecked trend list
            if (parameters == null) {
                return;
            }

            uncheckedTrendParams = new List<FastTrendParamBaseDO>(parameters.Length);
            uint[] uncheckedTrends = manager.GetUncheckedTrends() ?? new uint[0];
            foreach (FastTrendParamBaseDO param in parameters) {
                bool saveTrend = (Array.IndexOf(uncheckedTrends, (uint)param.ParamProps.OrderNumer) < 0);
                FastTrendParamBaseDO currentUncheckTrend = null;
                foreach (FastTrendParamBaseDO trend in uncheckedTrendParams) {
                    if (CompareParameters(param, trend)) {
                        currentUncheckTrend = trend;
                    }
                }
                if (!saveTrend && currentUncheckTrend == null) {
                    FastTrendParamBaseDO paramEx = DeepCopy<FastTrendParamBaseDO>(param);
                    uncheckedTrendParams.Add(paramEx);
                }
                if (saveTrend && currentUncheckTrend != null) {
                    uncheckedTrendParams.Remove(currentUncheckTrend);
                }
            }
        }

        /// <summary>
        /// Looks up the control's active continuous and discrete trend IDs by order number and
        /// returns the matching parameters without copying. If several parameters share an order
        /// number, the last one wins. Each output stays null when nothing matches.
        /// </summary>
        public void SaveActiveParameters(FastTrendParamBaseDO[] parameters, 
            out ContinuousFastTrendParamDO continuousActiveParam, out DiscreteFastTrendParamDO discreteActiveParam) {
            IApftvo_TrendsViewManager manager = ((IApftvo_TrendsView)m_ViewObject).Manager;
            continuousActiveParam = null;
            discreteActiveParam = null;
            if (parameters == null) {
                return;
            }

            uint contActiveParam, discrActiveParam;
            manager.GetActiveTrends(out contActiveParam, out discrActiveParam);

            foreach (FastTrendParamBaseDO param in parameters) {
                if (param.ParamProps.OrderNumer == contActiveParam) {
                    continuousActiveParam = (ContinuousFastTrendParamDO)param;
                }
                if (param.ParamProps.OrderNumer == discrActiveParam) {
                    discreteActiveParam = (DiscreteFastTrendParamDO)param;
                }
            }
        }

        /// <summary>
        /// Restores the active trends with continuous matching on the full property set. A null
        /// continuous parameter leaves the continuous side unset.
        /// </summary>
        public void LoadActiveParametersByProperties(FastTrendParamBaseDO[] parameters, 
            ContinuousFastTrendParamDO continuousActiveParam, DiscreteFastTrendParamDO discreteActiveParam) {
            ContinuousParamPropertiesEquation continuousParamEquation = null;
            if(continuousActiveParam != null) {
                continuousParamEquation = new ContinuousParamPropertiesEquation(continuousActiveParam);
            }

            LoadActiveParameters(parameters, continuousParamEquation, discreteActiveParam);
        }

        /// <summary>
        /// Same as LoadActiveParametersByProperties, but the continuous active trend is matched by
        /// name only.
        /// </summary>
        public void LoadActiveParametersByNames(FastTrendParamBaseDO[] parameters, 
            ContinuousFastTrendParamDO continuousActiveParam, DiscreteFastTrendParamDO discreteActiveParam) {
            ContinuousParamNamesEquation continuousParamEquation = null;
            if(continuousActiveParam != null) {
                continuousParamEquation = new ContinuousParamNamesEquation(continuousActiveParam);
            }

            LoadActiveParameters(parameters, continuousParamEquation, discreteActiveParam);
        }

        /// <summary>
        /// Returns deep copies in the collection's enumeration order, so later changes to the
        /// originals do not reach the cached array.
        /// </summary>
        public static FastTrendParamBaseDO[] MakeTrendsParameterConfigurationCache(ICollection<FastTrendParamBaseDO> parameters) {
            FastTrendParamBaseDO[] ret = new FastTrendParamBaseDO[parameters.Count];

            int i = 0;
            foreach (FastTrendParamBaseDO param in parameters) {
                FastTrendParamBaseDO paramEx = DeepCopy<FastTrendParamBaseDO>(param);
                ret[i++] = paramEx;
            }
            return ret;
        }

        /// <summary>
        /// Selects as unchecked every parameter whose checksum appears in hashes. A null hashes
        /// list selects none. The active parameters are found by exact checksum, and the last match
        /// wins. All outputs are deep copies, and uncheckedParams is never null.
        /// </summary>
        public static void GetParametersByHash(FastTrendParamBaseDO[] parameters, List<int> hashes, 
            int continuousActiveHash, int discreteActiveHash, 
            out List<FastTrendParamBaseDO> uncheckedParams,
            out ContinuousFastTrendParamDO continuousActiveParam,
            out DiscreteFastTrendParamDO discreteActiveParam) {
			uncheckedParams = new List<FastTrendParamBaseDO>(parameters != null ? parameters.Length : 0);
            continuousActiveParam = null;
			discreteActiveParam = null;

            if (parameters == null) {
                return;
            }
            if (hashes != null) {
                foreach (FastTrendParamBaseDO param in parameters) {
                    if (hashes.IndexOf(param.GetCheckSum()) < 0) {
                        continue;
                    }
                    FastTrendParamBaseDO paramEx = DeepCopy<FastTrendParamBaseDO>(param);
                    uncheckedParams.Add(paramEx);
                }
            }
            foreach (FastTrendParamBaseDO param in parameters) {
                int hash = param.GetCheckSum();
                if (continuousActiveHash == hash) {
                    continuousActiveParam = DeepCopy<ContinuousFastTrendParamDO>((ContinuousFastTrendParamDO)param);
                }
                if (discreteActiveHash == hash) {
                    discreteActiveParam = DeepCopy<DiscreteFastTrendParamDO>((DiscreteFastTrendParamDO)param);
                }
            }
        }

        /// <summary>
        /// Keeps any stored checksum that matches no parameter in allParams, then appends the
        /// checksums of the current unchecked parameters. With allParams checksums {1,2,3},
        /// unchecked {2} and current {2,7}, 7 is kept, the old 2 is dropped and 2 is appended,
        /// giving [7,2]. A null allParams returns an empty list.
        /// </summary>
        public static List<int> UpdateHashesByHandlers(FastTrendParamBaseDO[] allParams, 
            List<FastTrendParamBaseDO> uncheckedParams, List<int> currentHashes) {
            List<int> hashes = new List<int>();
            if (allParams == null) {
                return hashes;
            }

            //Save current unused data
            int[] allToCheckSums = new int[allParams.Length];
            int i = 0;
            foreach (FastTrendParamBaseDO param in allParams) {
                allToCheckSums[i++] = param.GetCheckSum();
            }
            int[] uncheckHashSums = new int[uncheckedParams.Count];
            i = 0;
            foreach (FastTrendParamBaseDO param in uncheckedParams) {
                uncheckHashSums[i++] = param.GetCheckSum();
            }

            if (currentHashes != null) {
                foreach (int hash in currentHashes) {
                    if (Array.IndexOf(allToCheckSums, hash) < 0) {
                        hashes.Add(hash); //family from other db
                    }
                }
            }

            hashes.AddRange(uncheckHashSums);

            return hashes;
        }

        /// <summary>
        /// Parameters of different types never match. For a shared type, the type-specific
        /// comparison decides, and a type outside Continuous and Discrete throws ArgumentException.
        /// </summary>
        static private bool CompareParameters(FastTrendParamBaseDO param1, FastTrendParamBaseDO param2) {
            if (param1.ParamType != param2.ParamType) {
                return false;
            }

            switch (param1.ParamType) {
                case ParameterTypes.Continuous:
                    return CompareContinuousParameters((ContinuousFastTrendParamDO)param1, (ContinuousFastTrendParamDO)param2);
                case ParameterTypes.Discrete:
                    return CompareDiscreteParameters((DiscreteFastTrendParamDO)param1, (DiscreteFastTrendParamDO)param2);
                default:
                    throw new ArgumentException("ParamType = " + param1.ParamType);
            }
        }

        /// <summary>
        /// Requires equal signal types and equal full property sets. For APF amplitude and APF
        /// order signals the order numbers must also match; other signal types ignore the order
        /// number.
        /// </summary>
        static private bool CompareContinuousParameters(ContinuousFastTrendParamDO param1, ContinuousFastTrendParamDO param2) {
            if (param1.SignalType != param2.SignalType) {
                return false;
            }

            EquatableParameterProperties paramProps1 = new EquatableParameterProperties(param1.ParamProps);
            EquatableParameterProperties paramProps2 = new EquatableParameterProperties(param2.ParamProps);
            if (!paramProps1.EqualsByFullPropSet(paramProps2)) {
                return false;
            }

            switch (param1.SignalType) {
                case Zenledor.DomainObjects.SignalTypes.SIGNALTYPE_APF_AMPL:
                case Zenledor.DomainObjects.SignalTypes.SIGNALTYPE_APF_ORDER:
                    return param1.ParamProps.OrderNumer == param2.ParamProps.OrderNumer;
                default:
                    return true;
            }
        }

        /// <summary>
        /// Discrete parameters are considered the same whenever their tag IDs are equal, whatever
        /// their other properties.
        /// </summary>
        private static bool CompareDiscreteParameters(DiscreteFastTrendParamDO param1, DiscreteFastTrendParamDO param2) {
            return param1.TagID == param2.TagID;
        }

        /// <summary>
        /// Round-trips the object through BinaryFormatter in memory, producing a new, independent
        /// object graph. Every type in the graph must be serializable, or Serialize throws.
        /// </summary>
        static private T DeepCopy<T>(T obj) {
            object ret = null;
            using (MemoryStream stream = new MemoryStream()) {
                BinaryFormatter formatter = new BinaryFormatter();
                formatter.Serialize(stream, obj);
                stream.Position = 0;

                ret = (T)formatter.Deserialize(stream);
                stream.Close();
            }
            return (T)ret;
        }

        /// <summary>
        /// Fills one header per parameter in ParametersOrder order, keyed by parameter ID, into an
        /// array sized by the parameter count. Continuous headers get their axis range from
        /// statistics, adjusted by unit limits, plus threshold levels and presence flags. Discrete
        /// headers get the reference table tied to their tag ID.
        /// </summary>
        static private Apftvo_FamilyHeader CreateMainViewFamily(IApftvFamilyDescriptor descriptor, FastTrendsFamilyDO trends) {
            TrendHeader[] headers = new TrendHeader[trends.Parameters.Count];
            int i = 0;
            foreach (uint id in trends.ParametersOrder) {
                TrendHeader header = null;
                FastTrendParamBaseDO paramDO = trends.Parameters[id];
                switch (paramDO.ParamType) {
                    case ParameterTypes.Continuous: {
                        ContinueTrendHeader continueTrendHeader = new ContinueTrendHeader();
                        header = continueTrendHeader;
                        continueTrendHeader.UnitType = (int)paramDO.ParamProps.UnitType;
                        continueTrendHeader.MinValue = (float)trends.TrendStatistics.TrendMinMaxes[id].Min;
                        continueTrendHeader.MaxValue = (float)trends.TrendStatistics.TrendMinMaxes[id].Max;

                        UnitLimits limits = new UnitLimits();
                        CommonRoutines.GetUnitLimits(paramDO.ParamProps.UnitType, 
                            ((ContinuousFastTrendParamDO)paramDO).SignalType, paramDO.ParamProps.ParameterValueType, ref limits);

                        // if limits are wrong, we need to calc by actual data
                        if (continueTrendHeader.MaxValue < continueTrendHeader.MinValue) {
                            continueTrendHeader.MinValue = 0;
                            if (limits.m_highIsPresent) {
                                continueTrendHeader.MinValue = limits.m_high;
                            }
                            continueTrendHeader.MaxValue = 0;
                            if (limits.m_lowIsPresent) {
                                continueTrendHeader.MaxValue = limits.m_low;
                            }
                        }
                        // Present unit limits always replace the statistics. With limits 0 and
                        // 100, a stats range of [2,40] becomes [0,100].
                        if (limits.m_lowIsPresent) {
                            continueTrendHeader.MinValue = limits.m_low;
                        }
                        if (limits.m_highIsPresent) {
                            continueTrendHeader.MaxValue = limits.m_high;
                        }
                        // prevent zero axe range
                        if(Math.Abs(continueTrendHeader.MaxValue - continueTrendHeader.MinValue) < AXE_RANGE_MIN) {
                            continueTrendHeader.MinValue = continueTrendHeader.MaxValue - 1;
                        }

                        ParamRegionProperties paramRegion = ((ContinuousFastTrendParamDO)paramDO).ParamRegion;
                        // All four levels are copied as they are. ThresholdPresent marks which of
                        // them are real, since an absent level's value is still carried.
                        continueTrendHeader.HighAlarmLevel = paramRegion.HighAlarmLevel;
                        continueTrendHeader.LowAlarmLevel = paramRegion.LowAlarmLevel;
                        continueTrendHeader.HighWarningLevel = paramRegion.HighWarningLevel;
                        continueTrendHeader.LowWarningLevel = paramRegion.LowWarningLevel;

                        continueTrendHeader.ThresholdPresent = TrendsThresholdFields.None;
                        if (paramRegion.HaveHighAlarmLevel) {
                            continueTrendHeader.ThresholdPresent |= TrendsThresholdFields.HighAlarmLevel;
                        }
                        if (paramRegion.HaveLowAlarmLevel) {
                            continueTrendHeader.ThresholdPresent |= TrendsThresholdFields.LowAlarmLevel;
                        }
                        if (paramRegion.HaveHighWarningLevel) {
                            continueTrendHeader.ThresholdPresent |= TrendsThresholdFields.HighWarningLevel;
                        }
                        if (paramRegion.HaveLowWarningLevel) {
                            continueTrendHeader.ThresholdPresent |= TrendsThresholdFields.LowWarningLevel;
                        }
                        break;
                    }
                    case ParameterTypes.Discrete: {
                        DiscreteTrendHeader discreteTrendHeader = new DiscreteTrendHeader();
                        header = discreteTrendHeader;
                        long paramTagID = ((DiscreteFastTrendParamDO)paramDO).TagID;
                        discreteTrendHeader.DiscreteRefTableID = (int)TrendViewerCommon.GetRefTableID(paramTagID);
                        break;
                    }
                    default:
                        throw new ArgumentException("ParamType = " + paramDO.ParamType);
                }
                // ID and Name are set after the switch, so every header type shares them.
                header.ID = id;
                header.Name = paramDO.ParamProps.Name;
                headers[i++] = header;
            }

            return new Apftvo_FamilyHeader { TrendHeaders = headers, FamilyDescriptor = descriptor };
        }


        /// <summary>
        /// The order matters: LoadAPFLinks reads familyData.TrendsIds, which only contains trends
        /// once CreateContinuousTrends has added them. Discrete parameters get no trend entry here;
        /// they appear only as headers.
        /// </summary>
        static private IApftvFamilyData CreateFamily(FastTrendsFamilyDO trends, RefTableUnits refTableUnits) {
            IApftvFamilyData familyData = new FamilyDataImpl();

            familyData.FamilyDescriptor = CreateFamilyDescriptor(trends.Family);

            CreateContinuousTrends(trends, refTableUnits, familyData);

            LoadAPFLinks(trends, familyData);

            return familyData;
        }

        /// <summary>
        /// Copies names and IDs from the cached family info, casting each numeric ID to uint.
        /// </summary>
        static private IApftvFamilyDescriptor CreateFamilyDescriptor(FamilyInfoCacheItem familyInfo) {
            IApftvFamilyDescriptor descriptor = new FamilyDescriptorImpl();   

            descriptor.FamilyId = (uint)familyInfo.FamilyNumber;
            descriptor.FamilyName = familyInfo.Name;

            descriptor.MachineName = familyInfo.MachineName;
            descriptor.MachineId = (uint)familyInfo.MachineId;
 
            descriptor.ModelName = familyInfo.ModelName;
            descriptor.ModelId = (uint)familyInfo.ModelId;

            descriptor.ShopName = familyInfo.ShopName;
            descriptor.ShopId = (uint)familyInfo.ShopId;

            descriptor.PlantName = familyInfo.PlantName;
            descriptor.PlantId = (uint)familyInfo.PlantId;

            descriptor.OrganizationName = familyInfo.OrganizationName;
            descriptor.OrganizationId = (uint)familyInfo.OrganizationId;

            return descriptor;
        }

        /// <summary>
        /// The first pass collects unit limits from at most s_MaxTrendCount continuous parameters;
        /// the increment before the comparison makes the 37th stop the loop. One unit descriptor is
        /// created per distinct unit type found. The second pass loads trends, skipping without
        /// counting any parameter whose unit type was not collected, and stops again past the cap.
        /// </summary>
        static private void CreateContinuousTrends(FastTrendsFamilyDO trends, RefTableUnits refTableUnits, IApftvFamilyData familyData) {
            Dictionary<UnitTypes, UnitLimits> unitsDictionary = new Dictionary<UnitTypes, UnitLimits>();

            // Add units for continuous ontrends only
            int num_trends = 0;
            foreach (uint key in trends.ParametersOrder) {
                FastTrendParamBaseDO paramDO = trends.Parameters[key];
                if (paramDO.ParamType != ParameterTypes.Continuous) {
                    continue;
                }
                if (++num_trends > s_MaxTrendCount) {
                    break;
                }
                ContinuousFastTrendParamDO contFastTrendParamDO = (ContinuousFastTrendParamDO)paramDO;
                CommonRoutines.AddUnitLimits(unitsDictionary, contFastTrendParamDO.ParamProps.UnitType, 
                    contFastTrendParamDO.SignalType, contFastTrendParamDO.ParamProps.ParameterValueType);
            }

            // Create unit descriptions
            foreach (KeyValuePair<UnitTypes, UnitLimits> unit in unitsDictionary) {
                UnitTypes unitType = unit.Key;
                // refTableUnits may have no entry for a unit type. CreateUnit then names the unit
                // by its numeric value.
                RefTableUnit refTableUnitType = refTableUnits.GetUnit(unitType);
                familyData.AddUnitDescriptor((uint)(int)unitType, CreateUnit(unitType, refTableUnitType, unit.Value));
            }

            num_trends = 0;
            foreach (uint key in trends.ParametersOrder) {
                FastTrendParamBaseDO paramDO = trends.Parameters[key];
                if (paramDO.ParamType != ParameterTypes.Continuous) {
                    continue;
                }

                if (!unitsDictionary.ContainsKey(paramDO.ParamProps.UnitType)) {
                    continue;
                }

                if (++num_trends > s_MaxTrendCount) {
                    break;
                }

                ContinuousFastTrendParamDO contFastTrendParamDO = (ContinuousFastTrendParamDO)paramDO;
                // Assumes the raw data stored under each continuous parameter's key is continuous,
                // because of the cast.
                ContinuousTrendRawDataDO contFastTrendRawDataDO = (ContinuousTrendRawDataDO)trends.RawData[key];

                IApftvTrend trend = CreateContinuousTrend(contFastTrendParamDO);

                trend.TimeArray = new DateTime[contFastTrendRawDataDO.Times.Length];
                for(int i = 0; i < contFastTrendRawDataDO.Times.Length; i++) {
                    // Reads each FILETIME as UTC and then relabels it Local without shifting the
                    // clock value. This is the reverse of the relabeling in GetFastTrendsRawData.
                    trend.TimeArray[i] = DateTime.SpecifyKind(DateTime.FromFileTimeUtc(contFastTrendRawDataDO.Times[i]), DateTimeKind.Local);
                }

				// A sample counts as OK only when its validity is VALID or ALARMED. Every other
				// validity value leaves m_OK false, so the control treats the sample as not good.
				trend.DataArray = new ApftvTrendData[contFastTrendRawDataDO.Values.Length];
				for (int i = 0; i < trend.DataArray.Length; i++) {
					trend.DataArray[i].m_Data = contFastTrendRawDataDO.Values[i];
					trend.DataArray[i].m_OK = false;
					// VALID | ALARMED
					switch((ValidityDataTypes)contFastTrendRawDataDO.Validities[i]) {
						case ValidityDataTypes.VALID:
						case ValidityDataTypes.ALARMED:
							trend.DataArray[i].m_OK = true;
							break;
					}
				}

                // Trends are keyed by the parameter ID, which is the order number, matching the
                // IDs used for active and unchecked trends.
                familyData.AddTrend(trend.ParameterDescriptor.ParameterId, trend);
            }
        }

        /// <summary>
        /// Wraps the parameter descriptor in a new trend. The time and data arrays are filled by
        /// the caller.
        /// </summary>
        static private IApftvTrend CreateContinuousTrend(ContinuousFastTrendParamDO paramDO) {
            IApftvParameterDescriptor descriptor = CreateContinuousParameter(paramDO);
            IApftvTrend res = new TrendImpl();
            res.ParameterDescriptor = descriptor;
            return res;
        }

        /// <summary>
        /// Adds an APF track only when its band, frequency and phase parameters are all loaded
        /// trends. Links that touch discrete parameters, or continuous ones beyond the trend cap,
        /// are dropped.
        /// </summary>
        static private void LoadAPFLinks(FastTrendsFamilyDO trends, IApftvFamilyData familyData) {
            uint[] parameters_ids = familyData.TrendsIds;

            foreach (DeviceAPFData instance in trends.ApfLinks) {

                if (Array.IndexOf(parameters_ids, instance.BandParameterID) < 0 ||
                    Array.IndexOf(parameters_ids, instance.FreqParameterID) < 0 ||
                    Array.IndexOf(parameters_ids, instance.PhaseParameterID) < 0) {
                    continue;
                }

                familyData.AddTrackParameters(CreateTrackParameters(instance));
            }

        }

        /// <summary>
        /// The link's band parameter becomes the track's amplitude parameter; frequency and phase
        /// map directly.
        /// </summary>
        static private IApftvTrackParameters CreateTrackParameters(DeviceAPFData apfLink) {
            IApftvTrackParameters trackParameters = new TrackParametersImpl();
            trackParameters.AmplParameterId = apfLink.BandParameterID;
            trackParameters.FreqParameterId = apfLink.FreqParameterID;
            trackParameters.PhaseParameterId = apfLink.PhaseParameterID;
            return trackParameters;

        }

        /// <summary>
        /// Only present limits are written, and each sets its FixedMin or FixedMax flag on top of a
        /// cleared mask. A unit with no limits therefore has ActiveDataRangeLimits equal to 0.
        /// </summary>
        static private IApftvUnitDescriptor CreateUnit(UnitTypes unitType, RefTableUnit refTableUnitType, UnitLimits limits) {
            IApftvUnitDescriptor descriptor = new UnitDescriptorImpl();
            descriptor.Id = (uint)(int)unitType;
            descriptor.Name = (refTableUnitType != null) ? refTableUnitType.UnitNameAbbrev : ((uint)unitType).ToString();

            IApftvUnitDataRangeLimits rangeLimits = descriptor.DataRangeLimits;
            rangeLimits.ActiveDataRangeLimits = 0;
            if (limits.m_lowIsPresent) {
                rangeLimits.DataRangeMin = limits.m_low;
                rangeLimits.ActiveDataRangeLimits |= ApftvUnitDataRangeLimits.FixedMin;
            }
            if (limits.m_highIsPresent) {
                rangeLimits.DataRangeMax = limits.m_high;
                rangeLimits.ActiveDataRangeLimits |= ApftvUnitDataRangeLimits.FixedMax;
            }
            return descriptor;
        }

        /// <summary>
        /// The parameter ID is the order number, and the unit ID is the unit type's integer value,
        /// the same ID CreateUnit gives the unit descriptor. Only the threshold levels that are
        /// present are written and flagged in ActiveRegions.
        /// </summary>
        static private IApftvParameterDescriptor CreateContinuousParameter(ContinuousFastTrendParamDO paramDO) {
            IApftvParameterDescriptor descriptor = new ParameterDescriptorImpl();
            descriptor.Name = paramDO.ParamProps.Name;
            descriptor.ParameterId = (uint)paramDO.ParamProps.OrderNumer;
            descriptor.UnitId = (uint)(int)paramDO.ParamProps.UnitType;
            IApftvParameterRegions regions = descriptor.Regions;
            if (paramDO.ParamRegion.HaveHighAlarmLevel) {
                regions.AlarmLevelHigh =  paramDO.ParamRegion.HighAlarmLevel;
                regions.ActiveRegions |= ApftvParameterRegions.HighAlarmLevel;
            }
            if (paramDO.ParamRegion.HaveHighWarningLevel) {
                regions.WarningLevelHigh =  paramDO.ParamRegion.HighWarningLevel;
                regions.ActiveRegions |= ApftvParameterRegions.HighWarningLevel;
            }
            if (paramDO.ParamRegion.HaveLowWarningLevel) {
                regions.WarningLevelLow =  paramDO.ParamRegion.LowWarningLevel;
                regions.ActiveRegions |= ApftvParameterRegions.LowWarningLevel;
            }
            if (paramDO.ParamRegion.HaveLowAlarmLevel) {
                regions.AlarmLevelLow =  paramDO.ParamRegion.LowAlarmLevel;
                regions.ActiveRegions |= ApftvParameterRegions.LowAlarmLevel;
            }
            return descriptor;
        }
        #region Download variables
        /// <summary>
        /// Carries the control's new displayed range to CurrentTimeRangeChanged subscribers. It can
        /// only be constructed inside this assembly.
        /// </summary>
        public sealed class CurrentTimeRangeChangedEventArgs : EventArgs {
            public readonly DateTime Begin;
            public readonly DateTime End;

            internal CurrentTimeRangeChangedEventArgs(DateTime begin, DateTime end) {
                Begin = begin;
                End = end;
            }
        }

        /// <summary>
        /// Carries the cursor time as a DateTime, while the worker keeps the same moment as an OLE
        /// Automation date in CurrentCursorTime.
        /// </summary>
        public sealed class CursorPositionChangedEventArgs : EventArgs {
            public readonly DateTime Time;

            internal CursorPositionChangedEventArgs(DateTime time) {
                Time = time;
            }
        }

        /// <summary>
        /// Wraps the VDException built by the export handlers so subscribers can show or log it.
        /// </summary>
        public sealed class VDExceptionEventArgs : EventArgs {
            private readonly VDException m_Exception;
            internal VDExceptionEventArgs(VDException exception) {
                m_Exception = exception;
            }

            public VDException Exception {
                get {
                    return m_Exception;
                }
            }
        }

        #endregion
    }
}
