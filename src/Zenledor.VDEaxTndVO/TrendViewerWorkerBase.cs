/*
 * Connects a trend-drawing control (VdeTndVO and its TrendControl) to archive trend data read
 * through AnalysisModeController, for a trend family held in m_trendsFDDO, which this class reads
 * but never assigns. PrepareControl builds the control once, hooks its cursor, range and save
 * events, and applies colours and file-stored view settings. On every call it then loads per-user
 * settings, rebuilds the trend headers and the numeric-ID map m_TrendsIds, and restores the
 * unchecked trends. That map is the shared link between the control's numeric trend IDs and the
 * parameter objects, and the active-trend lookup, checkbox persistence and CSV, Excel and bitmap
 * export all use it. DestroyControl unhooks everything and writes the view settings back to the
 * shared file.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.IO;
using System.Drawing;
using System.Drawing.Imaging;

using Zenledor.Astd_TndDO;
using Zenledor.DomainObjects;
using Zenledor.VDEFacade;
using Zenledor.VDEHModel;
using Zenledor.VDEConnectivity;
using Zenledor.VDECommon;
using Zenledor.VDEAppControllers;
using Zenledor.VdeTndVOCommon;
using Zenledor.VDETndVO;

namespace Zenledor.VDEaxTndVO
{
    /// <summary>
    /// Holds one control instance at a time in m_Ctrl, along with the per-family lookup tables that
    /// must be rebuilt whenever the trend headers are rebuilt.
    /// </summary>
    public abstract class TrendViewerWorkerBase
    {
        #region Constant Fields

        /// <summary>
        /// LocalUserAppDataPath ends in a per-version folder, so the "\..\" step puts the file one
        /// level up. Every instance of the class and every version of the application therefore
        /// reads and writes the same view-settings file.
        /// </summary>
        public static readonly string ViewPropFileName = System.Windows.Forms.Application.LocalUserAppDataPath +
            @"\..\" + "TrendViewer.ViewProp.cfg";

        /// <summary>
        /// Row limit per exported file part. Both export handlers pass it to GetPartsCount and
        /// Export unless the user chooses a single CSV file.
        /// </summary>
        private const int m_ExportMaxRowCount = 65000;

        #endregion // Constant Fields

        #region Nested Classes

        /// <summary>
        /// Carries the new visible time range. The constructor is internal, so only code in this
        /// assembly raises the event.
        /// </summary>
        public sealed class CurrentTimeRangeChangedEventArgs : System.EventArgs
        {
            public readonly System.DateTime Begin;
            public readonly System.DateTime End;

            internal CurrentTimeRangeChangedEventArgs(System.DateTime begin, System.DateTime end)
            {
                Begin = begin;
                End = end;
            }
        }

        /// <summary>
        /// Wraps a VDException so that failures caught inside control event handlers can reach the
        /// host through VDExceptionHandler rather than being thrown.
        /// </summary>
        public sealed class VDExceptionEventArgs : System.EventArgs
        {
            private readonly VDException m_Exception;

            internal VDExceptionEventArgs(VDException exception)
            {
                m_Exception = exception;
            }

            public VDException Exception { get { return m_Exception; } }
        }

        #endregion // Nested Classes

        #region Events

        /// <summary>
        /// Raised only by CurrentArgRangeChangeEventHandler, and only when the range differs from
        /// the one last reported.
        /// </summary>
        public event System.EventHandler<CurrentTimeRangeChangedEventArgs> CurrentTimeRangeChanged;
        /// <summary>
        /// The export handlers report their failures here. If nobody subscribes, OnVDException
        /// drops the error silently.
        /// </summary>
        public event System.EventHandler<VDExceptionEventArgs> VDExceptionHandler;

        #endregion // Events

        #region Properties

        /// <summary>
        /// Builds a new TrendsFamilyData wrapper on every read from this worker, the current family
        /// and the overall data-presence flag. Callers get a fresh object each time rather than a
        /// cached one.
        /// </summary>
        public TrendsFamilyData TrendsDO
        {
            get
            {
                return new TrendsFamilyData(this, m_trendsFDDO, m_TrendsDataPresence);
            }
        }

        /// <summary>
        /// Null while no family is loaded.
        /// </summary>
        public ShaftCentralLineDO ShaftCentralLine
        {
            get
            {
                if (m_trendsFDDO == null)
                {
                    return null;
                }
                return m_trendsFDDO.ShaftCentralLine;
            }
        }

        /// <summary>
        /// Finds the active continuous trend, asks the archive for its slices over the family's
        /// whole statistics range, and returns the event ID of the slice stamped exactly at the
        /// last cursor time. Every read queries the archive. The control must exist, because
        /// GetActiveTrend reads it.
        /// </summary>
        public System.Guid EventID
        {
            get
            {
                TrendParamBaseDO paramDO = GetActiveTrend();
                if (paramDO == null)
                {
                    return System.Guid.Empty;
                }

                AnalysisModeController amc = m_amc;

                System.Collections.Generic.IDictionary<System.DateTime, TrendsSliceDO> trendSlices =
                    amc.GetArcTrendSlices(new DataIdentifierDO[] { paramDO.DIdentifier },
                    m_trendsFDDO.TrendStatistics.FirstTime, m_trendsFDDO.TrendStatistics.LastTime);

                TrendsSliceDO slice;
                // The match must be exact. Because m_CurrentTime starts at MinValue, reading this
                // before any cursor move normally finds no slice and yields Guid.Empty.
                if (!trendSlices.TryGetValue(m_CurrentTime, out slice))
                {
                    return System.Guid.Empty;
                }

                return slice.EventID;
            }
        }

        #endregion // Properties

        #region Constructor

        /// <summary>
        /// Field initializers have already run, so m_TrendsIds is non-null when it is handed to the
        /// DAO. m_amc must be built before the DAO, which takes it. The cast requires the runtime
        /// type to be ConnectionController, otherwise it throws InvalidCastException.
        /// </summary>
        public TrendViewerWorkerBase(VDEConnectionController connController)
        {
            m_connController = connController;
            m_amc = new AnalysisModeController(m_connController);
            m_refTable = ((ConnectionController)connController).GetReferenceTable();
            m_DAO = new ArcTrendsViewDAO(m_amc, m_TrendsIds);
        }

        #endregion // Constructor

        #region Common Functions

        /// <summary>
        /// Can be called repeatedly. The first call creates the control and adds it to
        /// parentControl, and later calls reuse it. Every call reloads the user settings from
        /// userProp and rebuilds the family, so the byte arrays from SaveSettings round-trip
        /// through here.
        /// </summary>
        public void PrepareControl(Control parentControl, byte[] userProp, byte[] checkBoxes)
        {
            bool createdControl = false;

            if (!IsControlCreated())
            {
                m_Ctrl = new VdeTndVO();

                m_Ctrl.Name = "VdeTndVO";
                m_Ctrl.Size = parentControl.ClientSize;
                m_Ctrl.Dock = DockStyle.Fill;
                // Lets DestroyControl run and clear m_Ctrl when the parent disposes the control,
                // so IsControlCreated stops returning true for a dead control.
                m_Ctrl.Disposed += new EventHandler(ControlDisposed);

                m_Ctrl.TrendControl.CursorChanged += new TrendsViewCursorChangedDelegate(CursorChangeEventHandler);
                m_Ctrl.TrendControl.CurrentArgRangeChanged +=
                    new TrendsViewCurrentArgRangeChangedDelegate(CurrentArgRangeChangeEventHandler);
                m_Ctrl.TrendControl.SaveToBmp += new TrendsViewSaveToBmpDelegate(SaveToBmpEventHandler);
                m_Ctrl.TrendControl.SaveToCsv += new TrendsViewSaveToCsvDelegate(SaveToCsvEventHandler);
                m_Ctrl.TrendControl.SaveToExcel += new TrendsViewSaveToExcelDelegate(SaveToExcelEventHandler);

                // Defaults are applied first and the file's view settings are loaded afterwards,
                // in this order. Both need m_Ctrl, which was assigned above.
                CreatePrimaryTndVOSettings();
                LoadViewProp();

                // The control pulls trend data through this DAO by the numeric IDs that
                // CreateTrendsFamilyHeader assigns.
                m_Ctrl.TrendControl.SetTndViewDAO(m_DAO);

                createdControl = true;
            }

            // Layout and drawing stay suspended while the settings, headers and checkboxes are
            // applied, then resume together at the end.
            parentControl.SuspendLayout();
            m_Ctrl.TrendControl.BeginUpdate();

            if (createdControl)
            {
                // Added only on the creating call, so an existing control is not added to Controls
                // a second time.
                parentControl.Controls.Add(m_Ctrl);
            }

            // Loaded before the family is built, because SaveUserProp remembers the active-trend
            // GUIDs in fields that InitControlWithFamilyData uses below.
            LoadUserProp(userProp);

            TrendsFamilyHeader familyDO = FormFamilyDO();
            InitControlWithFamilyData(familyDO);
            // Must follow the family rebuild, since SetUncheckedTrends maps the stored GUIDs to
            // IDs through m_TrendsIds, which CreateTrendsFamilyHeader has just refilled.
            SetUncheckedTrends(checkBoxes);

            parentControl.ResumeLayout(true);
            m_Ctrl.TrendControl.EndUpdate();
        }

        /// <summary>
        /// Runs while the control is being disposed, when it reports Disposing as true.
        /// DestroyControl therefore takes its branch that only unhooks the handlers and clears the
        /// reference.
        /// </summary>
        private void ControlDisposed(object sender, EventArgs e)
        {
            DestroyControl();
        }

        public bool IsControlCreated()
        {
            return (m_Ctrl != null);
        }

        /// <summary>
        /// Reads m_Ctrl directly, so call it only after IsControlCreated returns true.
        /// </summary>
        public bool IsControlVisible()
        {
            return m_Ctrl.Visible;
        }

        /// <summary>
        /// Removing handlers through new delegate instances works because delegates compare equal
        /// when their target and method match. Disposed is unhooked first so that the Dispose call
        /// below cannot re-enter this method through ControlDisposed.
        /// </summary>
        public void DestroyControl()
        {
            if (m_Ctrl != null)
            {
                m_Ctrl.Disposed -= new EventHandler(ControlDisposed);
                m_Ctrl.TrendControl.CursorChanged -= new TrendsViewCursorChangedDelegate(CursorChangeEventHandler);
                m_Ctrl.TrendControl.CurrentArgRangeChanged -=
                    new TrendsViewCurrentArgRangeChangedDelegate(CurrentArgRangeChangeEventHandler);
                m_Ctrl.TrendControl.SaveToBmp -= new TrendsViewSaveToBmpDelegate(SaveToBmpEventHandler);
                m_Ctrl.TrendControl.SaveToCsv -= new TrendsViewSaveToCsvDelegate(SaveToCsvEventHandler);
                m_Ctrl.TrendControl.SaveToExcel -= new TrendsViewSaveToExcelDelegate(SaveToExcelEventHandler);

                if (!m_Ctrl.Disposing)
                {
                    // Здесь происходит сохранение настроек для TrendViewer.
                    // Если m_Ctrl.Disposing равен true, это означает, 
                    // что контрол находится в разрушении, и в нем возникнет ошибка,
                    // т.к. мы уже начали у него удалять связи с родителем
                    SaveViewProp();

                    // Requires the control to still have a parent. The view settings are saved
                    // before removal, while the control is intact.
                    m_Ctrl.Parent.Controls.Remove(m_Ctrl);
                    m_Ctrl.Dispose();
                }

                // Cleared on both paths, so IsControlCreated returns false and the next
                // PrepareControl builds a new control.
                m_Ctrl = null;
            }
        }

        /// <summary>
        /// Virtual, so derived workers can extend it. Does nothing when no control exists.
        /// </summary>
        public virtual void UpdateToolBarLook()
        {
            if (m_Ctrl != null)
            {
                m_Ctrl.UpdateToolBarLook();
            }
        }

        /// <summary>
        /// Both outputs are null when no control exists. SaveUserProp also records the active
        /// trends' GUIDs in fields, which the next PrepareControl uses to reselect them.
        /// </summary>
        public void SaveSettings(out byte[] userProp, out byte[] checkBoxes)
        {
            userProp = null;
            checkBoxes = null;
            if (!IsControlCreated())
            {
                return;
            }

            SaveUserProp(out userProp);
            GetUncheckedTrends(out checkBoxes);
        }

        /// <summary>
        /// Starts with the inverted pair MaxValue..MinValue, which callers get back when no control
        /// exists or conversion fails.
        /// </summary>
        public void GetCurrentTimeRange(out DateTime begin, out DateTime end)
        {
            begin = DateTime.MaxValue;
            end = DateTime.MinValue;
            if (!IsControlCreated())
            {
                return;
            }

            // The control's arguments are OLE Automation dates: whole days, with the fraction as
            // time of day (.25 is 06:00). FromOADate throws for values outside its range. The
            // empty catch then leaves any output not yet assigned at its default.
            try
            {
                double argBegin = 0;
                double argEnd = 0;
                m_Ctrl.TrendControl.GetCurrentArgRange(out argBegin, out argEnd);
                begin = DateTime.FromOADate(argBegin);
                end = DateTime.FromOADate(argEnd);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Only the active continuous trend is considered. TrendValueCount here is a presence flag,
        /// 1 if the archive reported data in the loaded range and 0 otherwise, not a real count. A
        /// discrete active trend yields false, because ConvertTrendHeader returns null for it.
        /// </summary>
        public bool GetCurrentTrend(out TrendHandlerDO tndHandler)
        {
            tndHandler = null;
            TrendParamBaseDO paramDO = GetActiveTrend();
            if (paramDO == null)
            {
                return false;
            }

            tndHandler = ConvertTrendHeader(paramDO);
            if (tndHandler == null)
            {
                return false;
            }

            if (m_TrendDataPresence.ContainsKey(paramDO))
            {
                tndHandler.TrendValueCount = m_TrendDataPresence[paramDO] ? 1u : 0u;
            }
            else
            {
                tndHandler.TrendValueCount = 0;
            }
            return true;
        }

        /// <summary>
        /// Extends the single-argument overload by loading the trend's values over the family's
        /// whole statistics range through the DAO. On success TrendValueCount becomes the real
        /// number of points. If the first step succeeds and a later one fails, tndHandler stays
        /// filled but the result is false.
        /// </summary>
        public bool GetCurrentTrend(out TrendHandlerDO tndHandler, out List<KeyValuePair<DateTime, float>> tndValues)
        {
            tndValues = null;
            if (!GetCurrentTrend(out tndHandler))
            {
                return false;
            }

            // The numeric ID is found by comparing DataIdentifierDO with ==, and it is 0 when no
            // header matches.
            uint trendId = GetTrendId(tndHandler.DIdentifier);

            TrendsViewArgRange argRange = new TrendsViewArgRange();
            argRange.Begin = m_trendsFDDO.TrendStatistics.FirstTime.ToOADate();
            argRange.End = m_trendsFDDO.TrendStatistics.LastTime.ToOADate();
            argRange.PointCount = -1;

            ITrendData[] trendsData = m_DAO.GetTrendsData(new uint[] { trendId }, ref argRange, null, 0, 0);
            if (trendsData.Length != 1)
            {
                return false;
            }

            tndValues = ConvertTrendValues(trendsData[0]);
            if (tndValues == null)
            {
                return false;
            }

            tndHandler.TrendValueCount = (uint)tndValues.Count;
            return true;
        }

        /// <summary>
        /// Collects one value per time slice for the trend at position tndIndex. If a slice has no
        /// Indexes, its values are dense and position j is the trend index. Otherwise Indexes[j]
        /// gives the trend index of Values[j]. For example, with Indexes {0,3,5}, Values {a,b,c}
        /// and tndIndex 3, the result is b. Slices without the trend add nothing, and only the
        /// first match per slice is taken.
        /// </summary>
        public static List<KeyValuePair<DateTime, float>> GetTrendValues(TrendsFamilyDataDO tndFamily, int tndIndex)
        {
            List<KeyValuePair<DateTime, float>> trendValues = new List<KeyValuePair<DateTime, float>>();
            for (int i = 0; i < tndFamily.Data.Count; i++)
            {
                for (int j = 0; j < tndFamily.Data[i].Values.Count; j++)
                {
                    int index = j;
                    if (tndFamily.Data[i].Indexes != null)
                    {
                        index = tndFamily.Data[i].Indexes[j];
                    }

                    if (index == tndIndex)
                    {
                        trendValues.Add(new KeyValuePair<DateTime, float>(tndFamily.Data[i].TimeStamp,
                            tndFamily.Data[i].Values[j]));
                        break;
                    }
                }
            }
            return trendValues;
        }

        /// <summary>
        /// Always spans the family's full statistics range, not the visible range, and needs a
        /// loaded family.
        /// </summary>
        public IDictionary<DateTime, TrendsSliceDO> GetTrendsSlices(IList<DataIdentifierDO> paramIds)
        {
            IDictionary<DateTime, TrendsSliceDO> trendSlices = m_amc.GetArcTrendSlices(paramIds,
                m_trendsFDDO.TrendStatistics.FirstTime, m_trendsFDDO.TrendStatistics.LastTime);
            return trendSlices;
        }
        #endregion // Common Functions

        #region TrendsView Procedures

        #region Primary TrendViewControl

        /// <summary>
        /// Sets the control's language, line colour palettes and value styles. Any failure is
        /// rethrown as a configuration VDETndVOException. Needs m_Ctrl to exist.
        /// </summary>
        protected void CreatePrimaryTndVOSettings()
        {
            try
            {
                #region Set View Properties Settings

                m_Ctrl.TrendControl.SetLanguage((int)CommonLocaleInfo.GetVdeRunningLanguage());

                // Sixteen screen colours for continuous trends and eight for discrete ones. The
                // control assigns these to lines.
                Color[] screenColor = new Color[] { Color.Black, Color.Maroon, Color.Purple,
                                                    Color.Olive, Color.Navy, Color.Green,
                                                    Color.Teal, Color.Blue, Color.Red,
                                                    Color.Lime, Color.Black, Color.Yellow,
                                                    Color.Blue, Color.Fuchsia, Color.Aqua, Color.Purple};

                Color[] screenColorDisc = new Color[] { Color.Red, Color.Black, Color.Lime, Color.Blue,
                                                        Color.Yellow, Color.Fuchsia, Color.Purple, Color.Lime};

                // FromWin32 reads each value as a Windows COLORREF, with the low byte red and the
                // third byte blue. This one palette is used for both continuous and discrete
                // printed lines.
                Color[] printColour = new Color[] { ColorTranslator.FromWin32(0x00000000),
                                                    ColorTranslator.FromWin32(0x00800000),
                                                    ColorTranslator.FromWin32(0x00FF0000),
                                                    ColorTranslator.FromWin32(0x00000080),
                                                    ColorTranslator.FromWin32(0x00800080),
                                                    ColorTranslator.FromWin32(0x00008000),
                                                    ColorTranslator.FromWin32(0x00808000),
                                                    ColorTranslator.FromWin32(0x00FF00FF),
                                                    ColorTranslator.FromWin32(0x00008080),
                                                    ColorTranslator.FromWin32(0x00808080),
                                                    ColorTranslator.FromWin32(0x0000FF00),
                                                    ColorTranslator.FromWin32(0x00A4A0A0),
                                                    ColorTranslator.FromWin32(0x00FFFF00),
                                                    ColorTranslator.FromWin32(0x00F0CAA6),
                                                    ColorTranslator.FromWin32(0x00C0DCC0),
                                                    ColorTranslator.FromWin32(0x0000FFFF)};

                m_Ctrl.TrendControl.ScreenViewProp.LineContinueTrends.GraphColor = screenColor;
                m_Ctrl.TrendControl.ScreenViewProp.LineDiscreteTrends.GraphColor = screenColorDisc;
                m_Ctrl.TrendControl.PrinterViewProp.LineDiscreteTrends.GraphColor = printColour;
                m_Ctrl.TrendControl.PrinterViewProp.LineContinueTrends.GraphColor = printColour;

                m_Ctrl.TrendControl.LoadValueStyles(TrendViewerCommon.GetValueStylesTable());

                #endregion // Set View Properties Settings
            }
            catch (Exception ex)
            {
                throw new VDETndVOException(ex, OperationType.Configuration);
            }
        }

        #endregion // Primary TrendViewControl

        #region GetSet Methods

        /// <summary>
        /// Saves the unchecked trends as their parameter GUIDs rather than the numeric IDs, which
        /// change on each header rebuild. It packs the GUIDs end to end, 16 bytes each, so three
        /// unchecked trends give 48 bytes. IDs missing from m_TrendsIds are skipped. No unchecked
        /// list gives null, an empty list gives a zero-length array, and any exception gives null.
        /// </summary>
        protected void GetUncheckedTrends(out byte[] ba)
        {
            ba = null;
            if (!IsControlCreated())
            {
                return;
            }
            try
            {
                uint[] ids = m_Ctrl.TrendControl.GetUncheckedTrends();
                if (ids == null)
                {
                    return;
                }

                List<Guid> trendsIDs = new List<Guid>();
                foreach (uint id in ids)
                {
                    if (m_TrendsIds.ContainsKey(id))
                    {
                        trendsIDs.Add(GetTrendGuid(m_TrendsIds[id]));
                    }
                }

                // ToByteArray of any Guid is 16 bytes, so arrlen is always 16.
                int arrlen = Guid.NewGuid().ToByteArray().Length;
                ba = new byte[trendsIDs.Count * arrlen];

                int i = 0;
                foreach (Guid guid in trendsIDs)
                {
                    byte[] guarr = guid.ToByteArray();
                    guarr.CopyTo(ba, i * arrlen);
                    i++;
                }
            }
            catch (Exception)
            {
                ba = null;
            }
        }

        /// <summary>
        /// Reverses GetUncheckedTrends by slicing ba into 16-byte GUIDs. Integer division drops any
        /// trailing partial chunk, so 40 bytes give two GUIDs. GUIDs with no matching trend are
        /// ignored, and the result is true even when nothing matched. Null input leaves the control
        /// untouched. Needs m_Ctrl to exist.
        /// </summary>
        protected bool SetUncheckedTrends(byte[] ba)
        {
            if (ba == null)
            {
                return false;
            }

            int grLen = (Guid.NewGuid().ToByteArray()).Length;

            try
            {
                List<uint> trendIDs = new List<uint>();

                for (int i = 0; i < ba.Length / grLen; i++)
                {
                    byte[] bar = new byte[grLen];
                    Array.Copy(ba, i * grLen, bar, 0, grLen);
                    Guid gu = new Guid(bar);
                    // Every dictionary entry is scanned for each GUID. When several entries share
                    // a GUID, each match appends GetTrendId's answer, which is the first ID found
                    // for that GUID.
                    foreach (KeyValuePair<uint, TrendParamBaseDO> pair in m_TrendsIds)
                    {
                        Guid paramGuid = GetTrendGuid(pair.Value);
                        if (paramGuid == gu)
                        {
                            trendIDs.Add(GetTrendId(paramGuid));
                        }
                    }
                }
                m_Ctrl.TrendControl.SetUncheckedTrends(trendIDs.ToArray());
            }
            catch (Exception ex)
            {
                throw new VDETndVOException(ex, OperationType.LoadConfiguration);
            }
            return true;
        }

        /// <summary>
        /// Reads the shared file, then fills the screen and printer view settings from the same
        /// storage. Exceptions from LoadFromFile are outside the try, so they propagate without the
        /// Initialization wrapper.
        /// </summary>
        protected void LoadViewProp()
        {
            if (!IsControlCreated())
            {
                return;
            }

            StorageWrapper sw = new StorageWrapper();
            sw.LoadFromFile(ViewPropFileName);

            try
            {
                m_Ctrl.TrendControl.ScreenViewProp.LoadFromStorage((Zenledor.Astd_TndDO.IStorage)sw.Storage);
                m_Ctrl.TrendControl.PrinterViewProp.LoadFromStorage((Zenledor.Astd_TndDO.IStorage)sw.Storage);
            }
            catch (Exception ex)
            {
                throw new VDETndVOException(ex, OperationType.Initialization);
            }
        }

        /// <summary>
        /// Writes the screen and then the printer settings, in the order LoadViewProp reads them,
        /// and overwrites the shared file. There is no try, so any failure propagates to
        /// DestroyControl's caller.
        /// </summary>
        protected bool SaveViewProp()
        {
            if (!IsControlCreated())
            {
                return false;
            }

            StorageWrapper sw = new StorageWrapper();

            m_Ctrl.TrendControl.ScreenViewProp.SaveToStorage((Zenledor.Astd_TndDO.IStorage)sw.Storage);
            m_Ctrl.TrendControl.PrinterViewProp.SaveToStorage((Zenledor.Astd_TndDO.IStorage)sw.Storage);

            sw.SaveToFile(ViewPropFileName);

            return true;
        }

        /// <summary>
        /// Restores the general, screen and printer user settings from one byte array, in the order
        /// SaveUserProp writes them. A null array skips everything, including SetBaseUserProp.
        /// </summary>
        protected void LoadUserProp(byte[] propArray)
        {
            if (!IsControlCreated() || propArray == null)
            {
                return;
            }

            try
            {
                StorageWrapper sw = new StorageWrapper();
                sw.AsByteArray = propArray;
                m_Ctrl.TrendControl.UserProp.LoadFromStorage((Zenledor.Astd_TndDO.IStorage)sw.Storage);
                m_Ctrl.TrendControl.ScreenUserProp.LoadFromStorage((Zenledor.Astd_TndDO.IStorage)sw.Storage);
                m_Ctrl.TrendControl.PrinterUserProp.LoadFromStorage((Zenledor.Astd_TndDO.IStorage)sw.Storage);
            }
            catch (Exception ex)
            {
                throw new VDETndVOException(ex, OperationType.LoadConfiguration);
            }

            // Runs only after all three settings loaded without throwing, because a failure above
            // leaves through the throw.
            SetBaseUserProp(m_Ctrl);
        }

        /// <summary>
        /// Virtual hook that derived workers can override. By default it just asks the control to
        /// apply its base user settings.
        /// </summary>
        protected virtual void SetBaseUserProp(VdeTndVO control)
        {
            control.SetBaseUserProp();
        }

        /// <summary>
        /// Produces the byte array that LoadUserProp reads back. It first records the GUIDs of the
        /// active continuous and discrete trends in fields, which live only in memory and not in
        /// propArray. When an active ID is unknown, the matching field keeps its earlier value.
        /// </summary>
        protected void SaveUserProp(out byte[] propArray)
        {
            propArray = null;
            if (!IsControlCreated())
            {
                return;
            }

            try
            {
                uint ctID;
                uint dtID;
                m_Ctrl.TrendControl.GetActiveTrend(out ctID, out dtID);
                if (m_TrendsIds.ContainsKey(ctID))
                {
                    m_CurrentContinuousTrendGuid = GetTrendGuid(m_TrendsIds[ctID]);
                }
                if (m_TrendsIds.ContainsKey(dtID))
                {
                    m_CurrentDiscreteTrendGuid = GetTrendGuid(m_TrendsIds[dtID]);
                }

                StorageWrapper sw = new StorageWrapper();
                m_Ctrl.TrendControl.UserProp.SaveToStorage((Zenledor.Astd_TndDO.IStorage)sw.Storage);
                m_Ctrl.TrendControl.ScreenUserProp.SaveToStorage((Zenledor.Astd_TndDO.IStorage)sw.Storage);
                m_Ctrl.TrendControl.PrinterUserProp.SaveToStorage((Zenledor.Astd_TndDO.IStorage)sw.Storage);
                propArray = sw.AsByteArray;
            }
            catch (Exception ex)
            {
                throw new VDETndVOException(ex, OperationType.SaveConfiguration);
            }
        }

        #endregion // GetSet Methods

        #region Common TrendViewerWorker Routines

        /// <returns>Returns true if paramRegion is not null, otherwise returns false.</returns>
        protected static bool SetParamRegions(IContinueTrendHeader trendHeader, ParamRegionProperties paramRegion)
        {
            // ThresholdPresent is reset first, so flags from an earlier call never survive. Each
            // present level ORs in its flag and copies its value, and levels that are absent keep
            // whatever value the header already held.
            trendHeader.ThresholdPresent = 0;
            if (paramRegion != null)
            {
                if (paramRegion.HaveHighAlarmLevel)
                {
                    trendHeader.ThresholdPresent |= TrendsThresholdFields.HighAlarmLevel;
                    trendHeader.HighAlarmLevel = paramRegion.HighAlarmLevel;
                }
                if (paramRegion.HaveHighWarningLevel)
                {
                    trendHeader.ThresholdPresent |= TrendsThresholdFields.HighWarningLevel;
                    trendHeader.HighWarningLevel = paramRegion.HighWarningLevel;
                }
                if (paramRegion.HaveLowAlarmLevel)
                {
                    trendHeader.ThresholdPresent |= TrendsThresholdFields.LowAlarmLevel;
                    trendHeader.LowAlarmLevel = paramRegion.LowAlarmLevel;
                }
                if (paramRegion.HaveLowWarningLevel)
                {
                    trendHeader.ThresholdPresent |= TrendsThresholdFields.LowWarningLevel;
                    trendHeader.LowWarningLevel = paramRegion.LowWarningLevel;
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// Builds one entry per unit type collected while building the headers. The entry's ID is
        /// the UnitTypes value as an int and its name is the reference table's abbreviation. Needs
        /// m_Ctrl to exist.
        /// </summary>
        protected void LoadUnitsArrayToControl(Dictionary<UnitTypes, UnitLimits> unitLimitsList)
        {
            List<TrendsViewRefTableItem> unitsArray = new List<TrendsViewRefTableItem>();
            foreach (KeyValuePair<UnitTypes, UnitLimits> pair in unitLimitsList)
            {
                RefTableUnit refUnit = m_refTable.UnitsTables.GetUnit(pair.Key);
                TrendsViewRefTableItem tndRefIt = new TrendsViewRefTableItem();
                tndRefIt.ID = (int)pair.Key;
                tndRefIt.Name = refUnit.UnitNameAbbrev;
                unitsArray.Add(tndRefIt);
            }

            m_Ctrl.TrendControl.LoadUnits(unitsArray.ToArray());
        }

        /// <summary>
        /// Rejects a family with no parameters or an inverted statistics range, using a localized
        /// message. The MinValue..MaxValue request is reported as "all data" and any other request
        /// shows its dates. It then narrows the statistics range to the requested window and loads
        /// the discrete tables and presence flags over that narrowed range.
        /// </summary>
        protected void OnAfterLoadFamily(DateTime beginDateTime, DateTime endDateTime)
        {
            #region Check trend data on exist

            if (m_trendsFDDO.Parameters == null || m_trendsFDDO.Parameters.Count <= 0 ||
                m_trendsFDDO.TrendStatistics.FirstTime > m_trendsFDDO.TrendStatistics.LastTime)
            {
                string errMessage = ResourceLoaderStr.GetString("errNoData");

                if (beginDateTime == System.DateTime.MinValue && endDateTime == System.DateTime.MaxValue)
                {
                    errMessage += ResourceLoaderStr.GetString("errNoDataTimeIntervalAllData");
                }
                else
                {
                    string errTimeRange =
                        string.Format(ResourceLoaderStr.GetString("errNoDataTimeInterval"),
                        beginDateTime.ToShortDateString(), endDateTime.ToShortDateString());
                    errMessage += errTimeRange;
                }

                throw new VDETndVOException(OperationType.Initialization, errMessage);
            }

            #endregion // Check trend data on exist

            // Narrowing takes the later start and the earlier end: data from 10:00 to 18:00 with a
            // 12:00 to 20:00 request becomes 12:00 to 18:00.
            if (beginDateTime > m_trendsFDDO.TrendStatistics.FirstTime)
            {
                m_trendsFDDO.TrendStatistics.FirstTime = beginDateTime;
            }

            if (endDateTime < m_trendsFDDO.TrendStatistics.LastTime)
            {
                m_trendsFDDO.TrendStatistics.LastTime = endDateTime;
            }

            LoadDiscreteTrendValues();
            GetTrendDataIsPresence();
        }

        /// <summary>
        /// Загружает таблицы дискретных трендов.
        /// </summary>
        protected void LoadDiscreteTrendValues()
        {
            // Gathers the distinct reference-table IDs of all discrete parameters, fetches every
            // table in one call, and stores each as an item array under its int ID. A table ID
            // missing from the returned dictionary makes the indexer throw KeyNotFoundException.
            m_DiscreteTrendValues.Clear();
            List<DiscreteTrendRefTableIDs> discreteRefTableIDs = new List<DiscreteTrendRefTableIDs>();
            foreach (TrendParamBaseDO paramDO in m_trendsFDDO.Parameters)
            {
                if (paramDO.ParamType == ParameterTypes.Discrete)
                {
                    DiscreteTrendParamDO discParamDO = (DiscreteTrendParamDO)paramDO;
                    DiscreteTrendRefTableIDs refID =
                        TrendViewerCommon.GetRefTableID(discParamDO.DiscreteDIdentifier.DiscreteTrendTag);

                    // The list stays distinct, which keeps the Add into m_DiscreteTrendValues
                    // below from throwing on a repeated key.
                    if (!discreteRefTableIDs.Contains(refID))
                    {
                        discreteRefTableIDs.Add(refID);
                    }
                }
            }

            if (discreteRefTableIDs.Count > 0)
            {
                IDictionary<DiscreteTrendRefTableIDs, ICollection<KeyValuePair<int, string>>> discreteTrendsValues =
                    m_amc.GetDiscreteTrendValues();

                foreach (DiscreteTrendRefTableIDs tableID in discreteRefTableIDs)
                {
                    ICollection<KeyValuePair<int, string>> drefTable = discreteTrendsValues[tableID];

                    List<TrendsViewRefTableItem> tndVOTable = new List<TrendsViewRefTableItem>();
                    // TrendsViewRefTableItem must be a value type, because its fields are assigned
                    // without construction. Add therefore stores a copy, so reusing one local
                    // across iterations is sound.
                    TrendsViewRefTableItem item;
                    foreach (KeyValuePair<int, string> pair in drefTable)
                    {
                        item.ID = pair.Key;
                        item.Name = pair.Value;
                        tndVOTable.Add(item);
                    }

                    m_DiscreteTrendValues.Add((int)tableID, tndVOTable.ToArray());
                }
            }
        }

        /// <summary>
        /// Метод формирует список истинностей наличия данных внутри тренда.
        /// </summary>
        protected void GetTrendDataIsPresence()
        {
            // Refills the per-parameter presence map and the overall flag over the family's
            // current statistics range. The indexer throws if the archive result lacks an
            // identifier. Add throws if the same parameter object appears twice.
            m_TrendDataPresence.Clear();
            m_TrendsDataPresence = false;
            TrendsFamilyDO trendFamily = m_trendsFDDO;
            DataIdentifierDO[] paramIDs = new DataIdentifierDO[trendFamily.Parameters.Count];
            for (int i = 0; i < trendFamily.Parameters.Count; i++)
            {
                paramIDs[i] = trendFamily.Parameters[i].DIdentifier;
            }

            System.Collections.Generic.IDictionary<DataIdentifierDO,bool> trendDataPresences =
                m_amc.GetArcTrendDataPresence(paramIDs, trendFamily.TrendStatistics.FirstTime,
                trendFamily.TrendStatistics.LastTime);

            bool trendDataPresence;
            foreach (TrendParamBaseDO paramDO in trendFamily.Parameters)
            {
                trendDataPresence = trendDataPresences[paramDO.DIdentifier];
                m_TrendDataPresence.Add(paramDO, trendDataPresence);
                // Works as a logical OR: once any parameter has data, the overall flag stays true.
                m_TrendsDataPresence = m_TrendsDataPresence ? true : trendDataPresence;
            }
        }

        /// <summary>
        /// Wraps any failure from building the headers as a FamilyDataForm VDETndVOException.
        /// </summary>
        protected TrendsFamilyHeader FormFamilyDO()
        {
            try
            {
                return CreateTrendsFamilyHeader();
            }
            catch (Exception ex)
            {
                throw new VDETndVOException(ex, OperationType.FamilyDataForm);
            }
        }

        /// <summary>
        /// Turns the family's parameters into control headers and refills m_TrendsIds. The map is
        /// cleared even when no family is loaded, so a null family leaves it empty and returns
        /// null. Continuous parameters without min/max statistics, or rejected by AddUnitLimits,
        /// get no header and no ID. Parameters of other types are skipped as well.
        /// </summary>
        protected TrendsFamilyHeader CreateTrendsFamilyHeader()
        {
            m_TrendsIds.Clear();

            #region Create Families

            if (m_trendsFDDO == null)
            {
                return null;
            }

            #endregion // Create Families

            #region Create TndVO Headers

            #region Range Headeres

            Dictionary<UnitTypes, UnitLimits> unitLimitsList = new Dictionary<UnitTypes, UnitLimits>();

            // IDs start at 1, so 0 never names a header. GetTrendId and InitControlWithFamilyData
            // use 0 to mean no trend.
            uint trndID = 0;
            List<ITrendHeader> headersArray = new List<ITrendHeader>(m_trendsFDDO.Parameters.Count);

            foreach (TrendParamBaseDO paramDO in m_trendsFDDO.Parameters)
            {
                TrendHeader header = null;

                switch (paramDO.ParamType)
                {
                    #region ContinuousTrendHeader

                    case ParameterTypes.Continuous:

                        if (!m_trendsFDDO.TrendStatistics.TrendMinMaxes.ContainsKey(paramDO.DIdentifier))
                        {
                            continue;
                        }

                        TrendMinMax tndMinMax = m_trendsFDDO.TrendStatistics.TrendMinMaxes[paramDO.DIdentifier];
                        ContinuousTrendParamDO paramFullDO = (ContinuousTrendParamDO)paramDO;
                        ContinueTrendHeader contTndHeader = new ContinueTrendHeader();
                        header = contTndHeader;

                        // A true result is relied on to mean unitLimitsList now holds this unit
                        // type, because it is indexed by that key below.
                        if (!CommonRoutines.AddUnitLimits(unitLimitsList, paramFullDO.ParamProps.UnitType,
                            paramFullDO.SignalType, paramFullDO.ParamProps.ParameterValueType))
                        {
                            continue;
                        }

                        contTndHeader.UnitType = (int)paramFullDO.ParamProps.UnitType;

                        SetParamRegions(contTndHeader, paramFullDO.ParamRegion);

                        // The axis starts from the archive min and max, and each bound is replaced
                        // by the unit's fixed limit when one exists. For example, data from 3 to
                        // 97 with a unit high of 100 gives an axis from 3 to 100.
                        float min = (float)tndMinMax.Min;
                        float max = (float)tndMinMax.Max;

                        UnitLimits unitLimits = unitLimitsList[paramFullDO.ParamProps.UnitType];
                        if (unitLimits.m_highIsPresent)
                        {
                            max = unitLimits.m_high;
                        }
                        if (unitLimits.m_lowIsPresent)
                        {
                            min = unitLimits.m_low;
                        }

                        contTndHeader.MinValue = min;
                        contTndHeader.MaxValue = max;

                        #endregion // ContinuousTrendHeader

                        break;

                    #region DiscreteTrendHeader

                    case ParameterTypes.Discrete:
                        DiscreteTrendParamDO discParamDO = (DiscreteTrendParamDO)paramDO;
                        DiscreteTrendHeader discTndHeader = new DiscreteTrendHeader();
                        header = discTndHeader;

                        // Computed the same way as the keys of m_DiscreteTrendValues, so the
                        // control can pair this header with the reference table loaded in
                        // InitControlWithFamilyData.
                        discTndHeader.DiscreteRefTableID =
                            (int)TrendViewerCommon.GetRefTableID(discParamDO.DiscreteDIdentifier.DiscreteTrendTag);

                        break;
                    #endregion // DiscreteTrendHeader
                }

                #region Add TndVO Header

                if (header != null)
                {
                    header.Name = paramDO.ParamProps.Name;
                    // Эта часть кода очень критична к оптимизации по прозводительности, 
                    // т.к. создается огромное кол-во header'ов, и при огромных объемах данных (96 дней)
                    // получается медленная загрузка.
                    // При использовании строки снизу: header.ID = (uint)(headersArray.Count + 1); арая параметров 
                    // 16 тыс., на виртуалке время формирования заняло 33 минуты и 20 секунд, при этом время формирование 
                    // данных по всей базе заняло 6.4 сек
                    // При теке же условиях выше описанных время необходимое для формирования 
                    // trendsFamilyHeader-а с использованием uint-a 1.5 сек
                    header.ID = ++trndID;
                    // This map is what later translates the control's IDs back to parameters for
                    // export, checkboxes and the active trend.
                    m_TrendsIds[header.ID] = paramDO;
                    headersArray.Add((ITrendHeader)header);
                }

                #endregion // Add TndVO Header
            }

            #endregion // Range Headers

            #region TrendsFamilyHeader

            TrendsFamilyHeader trndsFamilyHeader = new TrendsFamilyHeader();
            trndsFamilyHeader.Name = GetFamilyDescription();
            // The finished family title comes from GetFamilyDescription, and the unit list is sent
            // to the control before the header is returned. That step needs m_Ctrl.
            trndsFamilyHeader.ArgUnitType = 0;

            trndsFamilyHeader.TrendHeaders = headersArray.ToArray();
            #endregion // TrendsFamilyHeader

            LoadUnitsArrayToControl(unitLimitsList);

            #endregion // Create TndVO Headers

            return trndsFamilyHeader;
        }

        /// <summary>
        /// Virtual hook. The default supplies an empty name and no machine, which makes the title
        /// below just the empty name.
        /// </summary>
        protected virtual void GetFamilyDescription(out string name, out MachineNode machineNode)
        {
            name = string.Empty;
            machineNode = null;
        }

        /// <summary>
        /// Without a machine it returns the name unchanged. With one, it appends localized lines
        /// for organization, plant, workshop, machine model and machine, the last with no trailing
        /// line break. An empty name becomes a line break first, so the title then opens with blank
        /// lines.
        /// </summary>
        protected string GetFamilyDescription()
        {
            string txtDescription;
            MachineNode machine;
            GetFamilyDescription(out txtDescription, out machine);
            if (machine == null)
            {
                return txtDescription;
            }

            if (string.IsNullOrEmpty(txtDescription))
            {
                txtDescription = "\r\n";
            }

            return txtDescription + "\r\n" +
                string.Format("{0} {1}\r\n", ResourceLoaderStr.GetString("Organization"),
                machine.ParentWorkShop.ParentPlant.ParentOrganization.OrganizationProperties.Name) +
                string.Format("{0} {1}\r\n", ResourceLoaderStr.GetString("Plant"),
                machine.ParentWorkShop.ParentPlant.PlantProperties.Name) +
                string.Format("{0} {1}\r\n", ResourceLoaderStr.GetString("Workshop"),
                machine.ParentWorkShop.WorkShopProperties.Name) +
                string.Format("{0} {1}\r\n", ResourceLoaderStr.GetString("ModelMachine"),
                machine.ModelMachine.MMProperties.Name) +
                string.Format("{0} {1}", ResourceLoaderStr.GetString("Machine"),
                machine.MachineProperties.Name);
        }

        /// <summary>
        /// Sends the discrete reference tables, the time range (only when a header exists), the
        /// active trends and then the family to the control. Failures are wrapped as
        /// FamilyDataLoad. The active trends are looked up by the GUIDs remembered by SaveUserProp,
        /// so a trend that has not been seen yet resolves to 0.
        /// </summary>
        protected void InitControlWithFamilyData(TrendsFamilyHeader familyHeader)
        {
            try
            {
                if (!IsControlCreated())
                {
                    return;
                }
                else
                {
                    foreach (KeyValuePair<int, TrendsViewRefTableItem[]> pair in m_DiscreteTrendValues)
                    {
                        m_Ctrl.TrendControl.LoadDiscreteRefTable(pair.Key, pair.Value);
                    }

                    if (familyHeader != null)
                    {
                        m_Ctrl.TrendControl.SetArgRange(m_trendsFDDO.TrendStatistics.FirstTime.ToOADate(),
                            m_trendsFDDO.TrendStatistics.LastTime.ToOADate());
                    }
                    uint defaultContinuousTrendID = 0;
                    uint defaultDiscreteTrendID = 0;
                    // Every parameter is checked, so when several share a remembered GUID the last
                    // one wins. A parameter that got no header resolves to 0 through GetTrendId.
                    foreach (TrendParamBaseDO paramDO in m_trendsFDDO.Parameters)
                    {
                        if (paramDO.ParamProps.Identifier == m_CurrentContinuousTrendGuid)
                        {
                            defaultContinuousTrendID = GetTrendId(paramDO.DIdentifier);
                        }

                        if (paramDO.ParamProps.Identifier == m_CurrentDiscreteTrendGuid)
                        {
                            defaultDiscreteTrendID = GetTrendId(paramDO.DIdentifier);
                        }
                    }
                    m_Ctrl.TrendControl.SetActiveTrends(defaultContinuousTrendID, defaultDiscreteTrendID);
                    m_Ctrl.TrendControl.SetTrendsFamily(familyHeader);
                }
            }
            catch (Exception ex)
            {
                throw new VDETndVOException(ex, OperationType.FamilyDataLoad);
            }
        }

        /// <summary>
        /// Uses only the continuous active ID. TryGetValue leaves the result null when that ID is 0
        /// or unknown. Needs m_Ctrl to exist.
        /// </summary>
        protected TrendParamBaseDO GetActiveTrend()
        {
            uint cTrendId;
            uint dTrendId;
            m_Ctrl.TrendControl.GetActiveTrend(out cTrendId, out dTrendId);

            TrendParamBaseDO trendParamDO;
            m_TrendsIds.TryGetValue(cTrendId, out trendParamDO);
            return trendParamDO;
        }

        /// <summary>
        /// Only continuous parameters produce a handler. Discrete parameters and any other type
        /// return null, which callers treat as failure.
        /// </summary>
        protected TrendHandlerDO ConvertTrendHeader(TrendParamBaseDO trendParamDO)
        {
            TrendHandlerDO trendHandler = null;
            switch (trendParamDO.ParamType)
            {
                case ParameterTypes.Continuous:
                    trendHandler = new TrendHandlerDO();
                    ContinuousTrendParamDO contTrendParamDO = (ContinuousTrendParamDO)trendParamDO;
                    trendHandler.SignalType = contTrendParamDO.SignalType;
                    trendHandler.DIdentifier = contTrendParamDO.DIdentifier;
                    trendHandler.Parameter = contTrendParamDO.ParamProps;
                    trendHandler.ParamRegion = contTrendParamDO.ParamRegion;
                    trendHandler.TrendValueCount = 0;

                    break;
                case ParameterTypes.Discrete:
                    break;
            }
            return trendHandler;
        }

        /// <summary>
        /// Requires DateTime[] arguments and float[] values, and returns null for any other array
        /// types. Points are paired by index, so FirstValues must be at least as long as Arguments,
        /// and any extra values are ignored.
        /// </summary>
        protected List<System.Collections.Generic.KeyValuePair<System.DateTime, float>> ConvertTrendValues(ITrendData trendData)
        {
            DateTime[] tndValuesTimeStamp = trendData.Arguments as DateTime[];
            if (tndValuesTimeStamp == null)
            {
                return null;
            }
            float[] tndValuesArray = trendData.FirstValues as float[];
            if (tndValuesArray == null)
            {
                return null;
            }

            List<KeyValuePair<DateTime, float>> trendValues =
                new List<KeyValuePair<DateTime, float>>(tndValuesTimeStamp.Length);
            for (int i = 0; i < tndValuesTimeStamp.Length; i++)
            {
                trendValues.Add(new KeyValuePair<DateTime, float>(tndValuesTimeStamp[i], tndValuesArray[i]));
            }

            return trendValues;
        }

        /// <summary>
        /// Linear scan that returns the first key whose parameter has this GUID, in dictionary
        /// enumeration order, or 0 when none does.
        /// </summary>
        protected uint GetTrendId(Guid guid)
        {
            foreach (KeyValuePair<uint, TrendParamBaseDO> pair in m_TrendsIds)
            {
                if (GetTrendGuid(pair.Value) == guid)
                {
                    return pair.Key;
                }
            }
            return 0;
        }

        /// <summary>
        /// Compares identifiers with ==. A null identifier or no match gives 0.
        /// </summary>
        protected uint GetTrendId(DataIdentifierDO idDO)
        {
            if (idDO == null)
            {
                return 0;
            }

            foreach (KeyValuePair<uint, TrendParamBaseDO> pair in m_TrendsIds)
            {
                if (pair.Value.DIdentifier == idDO)
                {
                    return pair.Key;
                }
            }
            return 0;
        }

        /// <summary>
        /// A null parameter maps to Guid.Empty.
        /// </summary>
        protected Guid GetTrendGuid(TrendParamBaseDO idDO)
        {
            if (idDO == null)
            {
                return Guid.Empty;
            }
            return idDO.ParamProps.Identifier;
        }

        /// <summary>
        /// Raises the event synchronously on the calling thread, or does nothing when it has no
        /// subscribers.
        /// </summary>
        protected void OnVDException(VDException ex)
        {
            if (VDExceptionHandler != null)
            {
                VDExceptionHandler(this, new VDExceptionEventArgs(ex));
            }
        }
        #endregion // Common TrendViewerWorker Routines
        #endregion // TrendsView Procedures

        #region Protected Fields

        /// <summary>
        /// Set once in the constructor and used to look up unit abbreviations and by both
        /// exporters.
        /// </summary>
        protected RefTable m_refTable = null;
        protected AnalysisModeController m_amc;
        /// <summary>
        /// Null until a family is supplied. Most methods here assume it is set.
        /// </summary>
        protected TrendsFamilyDO m_trendsFDDO = null;

        #endregion // Protected Fields

        #region Private Fields

        /// <summary>
        /// Null means no control. PrepareControl assigns it and DestroyControl clears it.
        /// </summary>
        private VdeTndVO m_Ctrl = null;
        private VDEConnectionController m_connController = null;
        private ITrendsViewDAO m_DAO;

        /// <summary>
        /// OR of all per-parameter presence flags, recomputed by GetTrendDataIsPresence.
        /// </summary>
        private bool m_TrendsDataPresence = false;

        /// <summary>
        /// The last range reported through CurrentTimeRangeChanged, which starts as default
        /// DateTime.
        /// </summary>
        private DateTime m_CurrentTimeRangeBegin;
        private DateTime m_CurrentTimeRangeEnd;

        /// <summary>
        /// The time at the last cursor position that had a DateTime argument. EventID looks slices
        /// up by it.
        /// </summary>
        private DateTime m_CurrentTime = DateTime.MinValue;

        /// <summary>
        /// Kept in memory across PrepareControl calls so the same trends can be reselected after a
        /// rebuild.
        /// </summary>
        private Guid m_CurrentContinuousTrendGuid = Guid.Empty;
        private Guid m_CurrentDiscreteTrendGuid = Guid.Empty;

        /// <summary>
        /// Maps the control's numeric trend IDs to parameters. It is rebuilt by
        /// CreateTrendsFamilyHeader and was also passed to the DAO in the constructor.
        /// </summary>
        private IDictionary<uint, TrendParamBaseDO> m_TrendsIds = new Dictionary<uint, TrendParamBaseDO>();
        /// <summary>
        /// Keyed by the int form of the discrete reference-table ID.
        /// </summary>
        private IDictionary<int, TrendsViewRefTableItem[]> m_DiscreteTrendValues =
            new Dictionary<int, TrendsViewRefTableItem[]>();

        /// <summary>
        /// Keyed by parameter object. Filled by GetTrendDataIsPresence and read by GetCurrentTrend.
        /// </summary>
        private IDictionary<TrendParamBaseDO, bool> m_TrendDataPresence = new Dictionary<TrendParamBaseDO, bool>();

        #endregion // Private Fields

        #region TrendViewerExport

        /// <summary>
        /// With allTrends, or when the control reports no unchecked list, it returns every family
        /// parameter, including ones that got no header. Otherwise it returns the parameters of
        /// headers not in the unchecked list, so IDs 1 to 4 with {2} unchecked give the parameters
        /// for 1, 3 and 4. Any exception ends the scan and returns whatever was collected.
        /// </summary>
        private IList<TrendParamBaseDO> GetCheckedTrends(bool allTrends)
        {
            if (!IsControlCreated())
            {
                return null;
            }

            IList<TrendParamBaseDO> trendParams = new List<TrendParamBaseDO>();
            try
            {
                uint[] unCheckedTrends = m_Ctrl.TrendControl.GetUncheckedTrends();

                if (allTrends || unCheckedTrends == null)
                {
                    foreach (TrendParamBaseDO paramDO in m_trendsFDDO.Parameters)
                    {
                        trendParams.Add(paramDO);
                    }
                }
                else
                {
                    foreach (KeyValuePair<uint, TrendParamBaseDO> pair in m_TrendsIds)
                    {
                        bool add = true;
                        foreach (uint unChecked in unCheckedTrends)
                        {
                            if (pair.Key == unChecked)
                            {
                                add = false;
                                break;
                            }
                        }

                        if (add)
                        {
                            trendParams.Add(pair.Value);
                        }
                    }
                }
            }
            catch (Exception)
            {}
            return trendParams;
        }

        /// <summary>
        /// Full data means the family's statistics range. Otherwise it is the control's visible
        /// range, which comes back as MaxValue..MinValue when it cannot be read.
        /// </summary>
        private void GetExportTimeRange(bool allData, out DateTime begin, out DateTime end)
        {
            begin = m_trendsFDDO.TrendStatistics.FirstTime;
            end = m_trendsFDDO.TrendStatistics.LastTime;

            if (!allData)
            {
                GetCurrentTimeRange(out begin, out end);
            }
        }

        /// <summary>
        /// Collects what an exporter needs: the chosen parameters, a Family record with the title
        /// and, when a machine is known, its hierarchy names and time-unit label, and raw archive
        /// data for those parameters over the chosen range.
        /// </summary>
        private void GetExportData(bool allTrends, bool allData, out TrendViewerCommon.Family family,
            out IList<TrendParamBaseDO> parameters, out IDictionary<DataIdentifierDO,
            TrendRawDataBaseDO> data)
        {
            // Сначала получаем набор выбранных трендов
            parameters = GetCheckedTrends(allTrends);

            string txtDescription;
            MachineNode machine;
            GetFamilyDescription(out txtDescription, out machine);
            family = new TrendViewerCommon.Family();
            family.FamilyName = txtDescription;
            if (machine != null)
            {
                family.CompanyName = machine.ParentWorkShop.ParentPlant.ParentOrganization.OrganizationProperties.Name;
                family.PlantName = machine.ParentWorkShop.ParentPlant.PlantProperties.Name;
                family.ShopName = machine.ParentWorkShop.WorkShopProperties.Name;
                family.ModelName = machine.ModelMachine.MMProperties.Name;
                family.MachineName = machine.MachineProperties.Name;
                family.ArgUnitName = ResourceLoaderStr.GetString("TrendView_UnitNameTime");
            }

            DataIdentifierDO[] paramIDs = new DataIdentifierDO[parameters.Count];
            for (int i = 0; i < parameters.Count; i++)
            {
                paramIDs[i] = parameters[i].DIdentifier;
            }

            DateTime begin;
            DateTime end;
            GetExportTimeRange(allData, out begin, out end);

            // Затем в соответствии с выбранными тредами и интересующим временным интервалом загружаем данные
            data = m_amc.GetArcTrendsRawData(paramIDs, begin, end);
        }

        /// <summary>
        /// Shows the export dialog, then creates the exporter for the requested type and loads it
        /// with data matching the user's choices. A cancelled dialog returns null with an empty
        /// fileName. Only the CSV and XLS types have exporters here.
        /// </summary>
        private TrendViewerExportBase InitExport(TrendViewerExportForm.ExportType exportType,
            out string fileName)
        {
            fileName = string.Empty;

            #region Пользовательский интерфейс экспорта

            DateTime dateBegin;
            DateTime dateEnd;
            // The dialog always shows the visible range, even though the user may still choose to
            // export all data.
            GetExportTimeRange(false, out dateBegin, out dateEnd);
            string timeRange = string.Format("{0} - {1}", m_Ctrl.FormatDateTime(dateBegin),
                                                      m_Ctrl.FormatDateTime(dateEnd));
            TrendViewerExportForm.ExportSet exportSet;
            // A single-trend layout offers one trend. Otherwise the dialog offers the selected
            // trends when checkboxes are shown, or all trends when they are not.
            if (m_Ctrl.SingleTrendLayout)
            {
                exportSet = TrendViewerExportForm.ExportSet.SingleTrend;
            }
            else
            {
                exportSet = m_Ctrl.TrendControl.ShowCheckBoxes ?
                                TrendViewerExportForm.ExportSet.SelectedTrends :
                                TrendViewerExportForm.ExportSet.AllTrends;
            }

            TrendViewerExportForm exportForm = new TrendViewerExportForm(exportType, exportSet,
                m_Ctrl.TrendControl.GetArgRangeIsAll() ? TrendViewerExportForm.ExportRange.ExportRangeAll :
                TrendViewerExportForm.ExportRange.ExportRangeSelected, timeRange);
            if (exportForm.ShowDialog(m_Ctrl) != DialogResult.OK)
            {
                return null;
            }

            #endregion // Пользовательский интерфейс экспорта

            fileName = exportForm.FileName;

            TrendViewerExportBase exporter = null;

            #region Кодеки экспорта

            switch (exportType)
            {
                case TrendViewerExportForm.ExportType.ExportTypeCSV:
                    exporter = new TrendViewerExportCSV(m_Ctrl, m_refTable);
                    break;
                case TrendViewerExportForm.ExportType.ExportTypeXLS:
                    exporter = new TrendViewerExportExcel(m_Ctrl, m_refTable);
                    break;
            }

            #endregion // Кодеки экспорта

            #region Форматирование набора данных для экспорта

            TrendViewerCommon.Family family;
            IList<TrendParamBaseDO> parameters;
            IDictionary<DataIdentifierDO, TrendRawDataBaseDO> data;
            // Data is gathered only after the dialog, so the user's choice of trends and range
            // decides what is read from the archive.
            GetExportData(exportForm.SaveAllTrends, exportForm.SaveAllData,
                out family, out parameters, out data);


            #endregion // Форматирование набора данных для экспорта

            exporter.Init(family, parameters, data);

            return exporter;
        }

        /// <summary>
        /// Confirms completion with the full chosen file name, shown with the control as owner.
        /// </summary>
        private void ShowExportDone(string fileName)
        {
            MessageBox.Show(m_Ctrl, string.Format(ResourceLoaderStr.GetString("ExportDoneMessage"), fileName),
                ResourceLoaderStr.GetString("ExportDoneCaption"), MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        /// <summary>
        /// Only DateTime arguments update the remembered cursor time. Any other argument type
        /// leaves the last value in place.
        /// </summary>
        private void CursorChangeEventHandler(object sender, TrendsViewCursorChangedEventArgs e)
        {
            if (e.Argument.GetType() == typeof(System.DateTime))
            {
                m_CurrentTime = (System.DateTime)e.Argument;
            }
        }

        /// <summary>
        /// Reads the range back from the control rather than from the event arguments. It updates
        /// the cache before raising the event, so repeated notifications for the same range are
        /// suppressed.
        /// </summary>
        private void CurrentArgRangeChangeEventHandler(object sender, TrendsViewCurrentArgRangeChangedEventArgs e)
        {
            DateTime begin; DateTime end;
            GetCurrentTimeRange(out begin, out end);

            if (m_CurrentTimeRangeBegin != begin || m_CurrentTimeRangeEnd != end)
            {
                m_CurrentTimeRangeBegin = begin;
                m_CurrentTimeRangeEnd = end;

                if (CurrentTimeRangeChanged != null)
                {
                    CurrentTimeRangeChanged(this, new CurrentTimeRangeChangedEventArgs(begin, end));
                }
            }
        }

        /// <summary>
        /// Asks for a file name and saves each bitmap as BMP. One bitmap uses the name as chosen.
        /// Several get numbers from 1 inserted before the extension, so "chart.bmp" with three
        /// bitmaps gives chart1.bmp, chart2.bmp and chart3.bmp. Cancelling or a null bitmap list
        /// does nothing, and errors go to VDExceptionHandler.
        /// </summary>
        private void SaveToBmpEventHandler(object sender, TrendsViewSaveToBmpEventArgs e)
        {
            string fileName = string.Empty;
            try
            {
                if (e.Bitmaps == null)
                {
                    return;
                }
                if (!TrendViewerExportForm.ShowFileDialog(m_Ctrl.Parent, TrendViewerExportForm.ExportType.ExportTypeBMP, out fileName))
                {
                    return;
                }
                string fileNameWoExt = fileName;
                string ext = Path.GetExtension(fileNameWoExt);
                string path = Path.GetDirectoryName(fileNameWoExt);
                fileNameWoExt = Path.GetFileNameWithoutExtension(fileNameWoExt);
                fileNameWoExt = Path.Combine(path, fileNameWoExt);

                if (e.Bitmaps.Length == 1)
                {
                    e.Bitmaps[0].Save(fileNameWoExt + ext, ImageFormat.Bmp);
                }
                else
                {
                    for (int i = 0; i < e.Bitmaps.Length; i++)
                    {
                        e.Bitmaps[i].Save(fileNameWoExt + (i + 1).ToString() + ext, ImageFormat.Bmp);
                    }
                }

                ShowExportDone(fileName);
            }
            catch (Exception ex)
            {
                OnVDException(new VDException(ex, ResourceLoaderStr.GetString("ExportOperationName"),
                    MessageType.FatalError, 0, "SaveToBmpEventHandler",
                    ResourceLoaderStr.GetString("ExportErrorMessage"), ex.Message,
                    ResourceLoaderStr.GetString("ExportErrorRecomendation"),
                    ReportType.Show, DetailType.CurrentInfo));
            }
        }

        /// <summary>
        /// Exports to CSV. When the data needs more than one part at the row limit, the user
        /// chooses between several files and one. Choosing one file sends 0 as the row limit to
        /// Export.
        /// </summary>
        private void SaveToCsvEventHandler(object sender, EventArgs e)
        {
            string fileName = string.Empty;
            try
            {
                TrendViewerExportBase exporter = InitExport(TrendViewerExportForm.ExportType.ExportTypeCSV, out fileName);
                if (exporter == null)
                {
                    return;
                }

                int recCountOnFile = m_ExportMaxRowCount;

                // Despite the name, this holds the number of parts the exporter reports for the
                // row limit, not a row count.
                int recCount = exporter.GetPartsCount(recCountOnFile);
                if (recCount > 1)
                {
                    TrendViewerExportFormCSV expFormCSV = new TrendViewerExportFormCSV(recCount);
                    if (expFormCSV.ShowDialog(m_Ctrl) != DialogResult.OK)
                    {
                        return;
                    }
                    if (expFormCSV.SaveToSingleFile)
                    {
                        recCountOnFile = 0;
                    }
                }

                exporter.Export(fileName, recCountOnFile);

                ShowExportDone(fileName);
            }
            catch (Exception ex)
            {
                OnVDException(new VDException(ex, ResourceLoaderStr.GetString("ExportOperationName"),
                    MessageType.FatalError, 0, "SaveToCsvEventHandler",
                    ResourceLoaderStr.GetString("ExportErrorMessage"), ex.Message,
                    ResourceLoaderStr.GetString("ExportErrorRecomendation"),
                    ReportType.Show, DetailType.CurrentInfo));
            }
        }

        /// <summary>
        /// Exports to Excel. When the data needs more than one part, the user can only confirm or
        /// cancel a warning. Confirming still exports with the row limit, because there is no
        /// single-file option here.
        /// </summary>
        private void SaveToExcelEventHandler(object sender, EventArgs e)
        {
            string fileName = string.Empty;
            try
            {
                TrendViewerExportBase exporter = InitExport(TrendViewerExportForm.ExportType.ExportTypeXLS, out fileName);
                if (exporter == null)
                {
                    return;
                }

                int recCountOnFile = m_ExportMaxRowCount;

                int recCount = exporter.GetPartsCount(recCountOnFile);
                if (recCount > 1)
                {
                    if (MessageBox.Show(m_Ctrl, ResourceLoaderStr.GetString("ExportFormXLS_txtMessage"),
                        ResourceLoaderStr.GetString("ExportFormXLS_Caption"),
                        MessageBoxButtons.OKCancel, MessageBoxIcon.Warning) != DialogResult.OK)
                    {
                        return;
                    }
                }

                exporter.Export(fileName, recCountOnFile);

                ShowExportDone(fileName);
            }
            catch (Exception ex)
            {
                OnVDException(new VDException(ex, ResourceLoaderStr.GetString("ExportOperationName"),
                    MessageType.FatalError, 0, "SaveToExcelEventHandler",
                    ResourceLoaderStr.GetString("ExportErrorMessage"), ex.Message,
                    ResourceLoaderStr.GetString("ExportErrorRecomendation"),
                    ReportType.Show, DetailType.CurrentInfo));
            }
        }

        #endregion // TrendViewerExport
    }
}
