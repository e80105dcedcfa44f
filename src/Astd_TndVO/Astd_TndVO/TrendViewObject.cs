/*
 * Keeps the trends of one family header for a trends view. SetTrendsFamilyHeader splits the
 * header's trend headers into continuous and discrete trend arrays. Reference tables for units,
 * discrete values and value styles are loaded separately and looked up by ID. AcquireData asks the
 * DAO for data only for trends whose cached data is missing or was taken for another range,
 * reconciles each histogram mask, and stores a TrendDataWrapper on each trend. Visibility is
 * driven by arrays of unchecked trend IDs. ButtonExt and CheckBoxExt are controls that cannot take
 * focus.
 */
using System;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using Zenledor.Astd_TndDO;

namespace Astd_TndVO
{
    internal class TrendViewObject : IDisposable
    {
        /// <summary>
        /// Callback signatures. The senders are raw pointers, which the On methods forward
        /// unchanged.
        /// </summary>
        public unsafe delegate void PanelFocusChangedEventHandler(void* sender);

        public unsafe delegate void CursorValuesChangedEventHandler(void* sender);

        public delegate void CurrentArgRangeChangedEventHandler();

        public unsafe delegate void TrendActiveChangedEventHandler(void* sender, TrendBase trend);

        public unsafe delegate void PopupMenuEventHandler(void* sender, System.Drawing.Point pt);

        public TrendViewObject()
        {
            m_HistogramMaskChanged = false;
            // Clear gives both trend arrays an empty value, so the ContinueTrends and
            // DiscreteTrends properties are non-null from construction onward.
            Clear();
            m_DiscreteRefTables = new List<RefTable>();
        }

        ~TrendViewObject()
        {
            Dispose(false);
        }

        public void SetDAO(Zenledor.Astd_TndDO.ITrendsViewDAO dao)
        {
            m_DAO = dao;
        }

        public ITrendsFamilyHeader GetTrendsFamilyHeader()
        {
            ITrendsFamilyHeader RetVal = m_TrendsFamilyHeader;
            return RetVal;
        }

        /// <summary>
        /// The old trends are disposed before the null check. A null header therefore leaves empty
        /// arrays and keeps the previous m_ArgumentsType. Each header is tested against both
        /// interfaces, so one implementing both lands in both arrays. Numbering is separate per
        /// kind and follows header order. Example: headers C, D, C with both flags give continuous
        /// trends 0 and 1 and discrete trend 0.
        /// </summary>
        public void SetTrendsFamilyHeader(ITrendsFamilyHeader trendsFamilyHeader, [MarshalAs(UnmanagedType.U1)] bool setContinue, [MarshalAs(UnmanagedType.U1)] bool setDiscrete)
        {
            int i;
            int nContTrend;
            int nDiscrTrend;
            IDiscreteTrendHeader discreteTrendHeader;
            IContinueTrendHeader pContinueTrendHeader;
            List<DiscreteTrend> discreteTrends;
            List<ContinueTrend> continueTrends = null;
            discreteTrends = null;
            pContinueTrendHeader = null;
            discreteTrendHeader = null;

            m_TrendsFamilyHeader = trendsFamilyHeader;
            Clear();

            if ((trendsFamilyHeader == null))
            {
                return;
            }

            nContTrend = 0;
            nDiscrTrend = 0;
            if ((trendsFamilyHeader.TrendHeaders != null))
            {
                continueTrends = new List<ContinueTrend>();
                discreteTrends = new List<DiscreteTrend>();
                for (i = 0; i < trendsFamilyHeader.TrendHeaders.Length; i++)
                {
                    if (setContinue)
                    {
                        pContinueTrendHeader = trendsFamilyHeader.TrendHeaders[i] as IContinueTrendHeader;
                        if ((pContinueTrendHeader != null))
                        {
                            continueTrends.Add(new ContinueTrend(nContTrend++, pContinueTrendHeader));
                        }
                    }
                    if (setDiscrete)
                    {
                        discreteTrendHeader = trendsFamilyHeader.TrendHeaders[i] as IDiscreteTrendHeader;
                        if ((discreteTrendHeader != null))
                        {
                            discreteTrends.Add(new DiscreteTrend(nDiscrTrend++, discreteTrendHeader));
                        }
                    }
                }
                m_ContinueTrends = continueTrends.ToArray();
                m_DiscreteTrends = discreteTrends.ToArray();
            }
            // Argument unit type 0 selects date arguments; any other value selects 32-bit integer
            // arguments.
            m_ArgumentsType = m_TrendsFamilyHeader.ArgUnitType == 0
                                  ? VARENUM.VT_DATE
                                  : VARENUM.VT_I4;
        }

        public void LoadUnits(TrendsViewRefTableItem[] items)
        {
            m_UnitsRefTable = items;
        }

        /// <summary>
        /// Item IDs must rise by exactly one from the first item. For example, 3,4,5 passes and 3,5
        /// throws. Arrays of zero or one item are always accepted. Repeating an id appends another
        /// table, and GetDiscreteRefTableByID then returns the first one added.
        /// </summary>
        public void LoadDiscreteRefTable(int id, TrendsViewRefTableItem[] items)
        {
            int i;
            RefTable refTable = null;
            if ((items == null))
            {
                throw new ArgumentException();
            }
            if ((items.Length >= 2))
            {
                int nextID = items[0].ID;
                for (i = 1; i < items.Length; i++)
                {
                    nextID++;
                    if (items[i].ID != nextID)
                    {
                        throw new ArgumentException("Значения идентификаторов словаря должны идти по возрастанию с шагом 1");
                    }
                }
            }
            refTable = new RefTable();
            refTable.ID = id;
            refTable.Items = items;
            m_DiscreteRefTables.Add(refTable);
        }

        public void LoadValueStyles(TrendsViewValueStyle[] items)
        {
            m_ValueStyleRefTable = items;
        }

        public TrendBase[] ContinueTrends
        {
            get
            {
                // Returns the internal array itself, so changes to its elements are seen by this
                // object.
                TrendBase[] RetVal = m_ContinueTrends;
                return RetVal;
            }
        }

        public TrendBase[] DiscreteTrends
        {
            get
            {
                TrendBase[] RetVal = m_DiscreteTrends;
                return RetVal;
            }
        }

        public VARENUM ArgumentsType
        {
            get
            {
                VARENUM RetVal = m_ArgumentsType;
                return RetVal;
            }
        }

        public bool HistogramMaskChanged
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                bool RetVal = m_HistogramMaskChanged;
                return RetVal;
            }
            [param: MarshalAs(UnmanagedType.U1)]
            set
            {
                m_HistogramMaskChanged = value;
            }
        }

        /// <summary>
        /// Empty with no header. Unit type 0 uses localized resource string 1244; any other type is
        /// looked up in the units table.
        /// </summary>
        public string ArgumentUnitName
        {
            get
            {
                string RetVal;
                if ((m_TrendsFamilyHeader == null))
                {
                    RetVal = "";
                }
                else if (m_TrendsFamilyHeader.ArgUnitType == 0)
                {
                    RetVal = ResourceLoader.loadLocaleString(1244u);
                }
                else
                {
                    RetVal = GetUnitNameByID(m_TrendsFamilyHeader.ArgUnitType);
                }
                return RetVal;
            }
        }

        /// <summary>
        /// Linear search; the first matching ID wins. Returns an empty string when no table is
        /// loaded or nothing matches.
        /// </summary>
        public string GetUnitNameByID(int id)
        {
            int i;
            if ((m_UnitsRefTable == null))
            {
                return "";
            }
            for (i = 0; i < m_UnitsRefTable.Length; i++)
            {
                if ((m_UnitsRefTable[i].ID == id))
                {
                    return m_UnitsRefTable[i].Name;
                }
            }
            return "";
        }

        public TrendsViewRefTableItem[] GetDiscreteRefTableByID(int id)
        {
            int i;
            for (i = 0; i < m_DiscreteRefTables.Count; i++)
            {
                if ((m_DiscreteRefTables[i].ID == id))
                {
                    return m_DiscreteRefTables[i].Items;
                }
            }
            return null;
        }

        /// <summary>
        /// The top two bits are cleared before comparing. Example: 0xC0000007 and 7 both find style
        /// 7. Returns null when no style matches.
        /// </summary>
        public ValueType GetValueStyleByID(uint id)
        {
            int i;
            id = id & ~0xC0000000;
            for (i = 0; i < m_ValueStyleRefTable.Length; i++)
            {
                if (m_ValueStyleRefTable[i].ID == id)
                {
                    return (ValueType)m_ValueStyleRefTable[i];
                }
            }
            return null;
        }

        /// <summary>
        /// Continuous trends are searched before discrete ones, and the first match wins.
        /// </summary>
        public TrendBase GetTrendByID(uint id)
        {
            int i;
            for (i = 0; i < ContinueTrends.Length; i++)
            {
                if (ContinueTrends[i].TndHeader.ID == id)
                {
                    return ContinueTrends[i];
                }
            }
            for (i = 0; i < DiscreteTrends.Length; i++)
            {
                if (DiscreteTrends[i].TndHeader.ID == id)
                {
                    return DiscreteTrends[i];
                }
            }
            return null;
        }

        /// <summary>
        /// Continuous IDs come first, then discrete ones. Passing this result to
        /// SetUncheckedConinueTrends and SetUncheckedDiscreteTrends restores the same visibility.
        /// </summary>
        public uint[] GetUncheckedTrends()
        {
            int i;
            List<uint> ids = null;
            int ii = 0;
            TrendBase trend = null;
            TrendBase trend_ = null;

            ids = new List<uint>();

            for (ii = 0; ii < ContinueTrends.Length; ii++)
            {
                trend_ = ContinueTrends[ii];
                if (!trend_.Visible)
                {
                    ids.Add(trend_.TndHeader.ID);
                }
            }
            for (i = 0; i < DiscreteTrends.Length; i++)
            {
                trend = DiscreteTrends[i];
                if (!trend.Visible)
                {
                    ids.Add(trend.TndHeader.ID);
                }
            }
            return ids.ToArray();
        }

        /// <summary>
        /// Hides the listed continuous trends and shows all the others. The given active trend is
        /// kept while visible, otherwise the first visible continuous trend is returned, or null if
        /// none is visible.
        /// </summary>
        public TrendBase SetUncheckedConinueTrends(uint[] trendIDs, TrendBase activeTrend)
        {
            int i;
            for (i = 0; i < ContinueTrends.Length; i++)
            {
                SetUncheckedTrend(ContinueTrends[i], trendIDs);
            }
            if (activeTrend != null && activeTrend.Visible)
            {
                return activeTrend;
            }
            for (i = 0; i < ContinueTrends.Length; i++)
            {
                if (ContinueTrends[i].Visible)
                {
                    return ContinueTrends[i];
                }
            }
            return null;
        }

        /// <summary>
        /// Same rules as SetUncheckedConinueTrends, applied to the discrete trends.
        /// </summary>
        public TrendBase SetUncheckedDiscreteTrends(uint[] trendIDs, TrendBase activeTrend)
        {
            int i;
            for (i = 0; i < DiscreteTrends.Length; i++)
            {
                SetUncheckedTrend(DiscreteTrends[i], trendIDs);
            }
            if (activeTrend != null && activeTrend.Visible)
            {
                return activeTrend;
            }
            for (i = 0; i < DiscreteTrends.Length; i++)
            {
                if (DiscreteTrends[i].Visible)
                {
                    return DiscreteTrends[i];
                }
            }
            return null;
        }

        public void SetUncheckedTrend(TrendBase trend, uint[] trendIDs)
        {
            int i;
            bool isVisible = true;
            // A null list makes the trend visible.
            if (trendIDs != null)
            {
                for (i = 0; i < trendIDs.Length; i++)
                {
                    if (trend.TndHeader.ID == trendIDs[i])
                    {
                        isVisible = false;
                        break;
                    }
                }
            }
            trend.Visible = isVisible;
        }

        public void Clear()
        {
            int i;

            // Called from the constructor before any array exists, so these null checks skip
            // disposal there. Only trends implementing IDisposable are disposed.
            if (ContinueTrends != null)
            {
                for (i = 0; i < ContinueTrends.Length; i++)
                {
                    var t = ContinueTrends[i] as IDisposable;
                    if (t != null)
                    {
                        t.Dispose();
                    }
                }
            }
            if (DiscreteTrends != null)
            {
                for (i = 0; i < DiscreteTrends.Length; i++)
                {
                    var t = DiscreteTrends[i] as IDisposable;
                    if (t != null)
                    {
                        t.Dispose();
                    }
                }
            }
            m_ContinueTrends = new ContinueTrend[0] { };
            m_DiscreteTrends = new DiscreteTrend[0] { };
        }

        /// <summary>
        /// Returns false without a DAO or header, or when every trend already holds data for this
        /// range. Otherwise it returns true, even if the DAO returns no data.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public bool AcquireData(double begin, double end, int pointCount, double shortPrognosisDepth, double longPrognosisDepth, [MarshalAs(UnmanagedType.U1)] bool ascquireHistogram)
        {
            int i;
            TrendHistogramMask histogramMask;
            ITrendHistogram histogram;
            TrendAcquireRange acquireRange = null;
            int id;
            List<TrendBase> trends = null;
            uint[] ids = null;
            int iHistogram = 0;
            TrendBase trend = null;
            ITrendHistogram[] histograms = null;
            ITrendData[] trendsData = null;
            ITrendHistogramMask[] masks = null;

            trendsData = null;
            histograms = null;
            trend = null;
            histogram = null;
            histogramMask = null;

            if ((m_DAO == null || (m_TrendsFamilyHeader == null)))
            {
                return false;
            }

            acquireRange = new TrendAcquireRange();
            acquireRange.ArgRange.Begin = begin;
            acquireRange.ArgRange.End = end;
            acquireRange.ArgRange.PointCount = pointCount;
            acquireRange.ShortPrognosisDepth = shortPrognosisDepth;
            acquireRange.LongPrognosisDepth = longPrognosisDepth;
            acquireRange.AscquireHistogram = ascquireHistogram;

            trends = GetAcquireTrendList(acquireRange);
            if (trends.Count <= 0)
            {
                return false;
            }

            ids = new uint[trends.Count];
            masks = new ITrendHistogramMask[trends.Count];
            for (id = 0; id < ids.Length; id++)
            {
                ids[id] = trends[id].TndHeader.ID;
                // An existing mask is sent only when histograms are requested and the trend
                // already has BarEnabled. Otherwise null keeps the arrays parallel to ids.
                if (ascquireHistogram && trends[id].HistogramMask.BarEnabled != null)
                {
                    masks[id] = trends[id].HistogramMask;
                }
                else
                {
                    masks[id] = null;
                }
            }
            // Results are matched to trends by position. Only the shorter count is processed, so
            // trends beyond it keep the null TrendData set by GetAcquireTrendList.
            trendsData = m_DAO.GetTrendsData(ids, ref acquireRange.ArgRange, masks, shortPrognosisDepth, longPrognosisDepth);
            histograms = null;
            if (ascquireHistogram)
            {
                histograms = m_DAO.GetHistograms(ids, ref acquireRange.ArgRange);
            }

            if (trendsData != null)
            {
                int l = Math.Min(trends.Count, trendsData.Length);
                for (i = 0; i < l; i++)
                {
                    trend = trends[i];
                    histogram = null;
                    if (ascquireHistogram && histograms.Length > i)
                    {
                        histogram = histograms[i];
                    }
                    histogramMask = trend.HistogramMask;
                    if ((histogram != null && histogram.Bars != null && (histogram.Bars.Length > 0)))
                    {
                        if (histogramMask.BarEnabled != null)
                        {
                            // The mask is kept only if its bar count, BeginArg and DeltaArg all
                            // match the new histogram. Example: a 10-bar mask against 12 bars is
                            // replaced by 12 enabled bars with the histogram's arguments.
                            if (histogramMask.BarEnabled.Length != histogram.Bars.Length || histogramMask.BeginArg != histogram.BeginArg || histogramMask.DeltaArg != histogram.DeltaArg)
                            {
                                histogramMask.BarEnabled = null;
                            }
                        }
                        if (histogramMask.BarEnabled == null)
                        {
                            histogramMask.BarEnabled = new bool[histogram.Bars.Length];
                            for (iHistogram = 0; iHistogram < histogramMask.BarEnabled.Length; iHistogram++)
                            {
                                histogramMask.BarEnabled[iHistogram] = true;
                            }
                            histogramMask.BeginArg = histogram.BeginArg;
                            histogramMask.DeltaArg = histogram.DeltaArg;
                        }
                    }
                    else
                    {
                        // Without histogram bars the trend has no mask bars.
                        histogramMask.BarEnabled = null;
                    }
                    trend.TrendData = new TrendDataWrapper(trend, trendsData[i], histogram, this.ArgumentsType, trend.ValuesType, acquireRange);
                }
            }
            // The mask change is now reflected in the fetched data. A repeated call with an equal
            // range therefore selects no trends and returns false.
            this.HistogramMaskChanged = false;
            return true;
        }

        /// <summary>
        /// Selects trends that need fetching and clears their old data first. A changed histogram
        /// mask selects every trend; otherwise selection depends on missing data or a range that is
        /// not Equals to acquireRange.
        /// </summary>
        public List<TrendBase> GetAcquireTrendList(TrendAcquireRange acquireRange)
        {
            int i;
            List<TrendBase> RetVal = null;
            RetVal = new List<TrendBase>(m_ContinueTrends.Length + m_DiscreteTrends.Length);
            for (i = 0; i < ContinueTrends.Length; i++)
            {
                if ((ContinueTrends[i].TrendData == null) || (HistogramMaskChanged || !ContinueTrends[i].TrendData.AcquireRange.Equals(acquireRange)))
                {
                    ContinueTrends[i].TrendData = null;
                    RetVal.Add(ContinueTrends[i]);
                }
            }
            for (i = 0; i < DiscreteTrends.Length; i++)
            {
                if ((DiscreteTrends[i].TrendData == null) || (HistogramMaskChanged || !DiscreteTrends[i].TrendData.AcquireRange.Equals(acquireRange)))
                {
                    DiscreteTrends[i].TrendData = null;
                    RetVal.Add(DiscreteTrends[i]);
                }
            }
            return RetVal;
        }

        /// <summary>
        /// Each On method raises its delegate only when one is assigned.
        /// </summary>
        public unsafe void OnTrendsCursorChanged(void* sender)
        {
            if ((TrendsCursorValuesChanged != null))
            {
                TrendsCursorValuesChanged(sender);
            }
        }

        public void OnTrendsCurrentArgRangeChanged()
        {
            if ((TrendsCurrentArgRangeChanged != null))
            {
                this.TrendsCurrentArgRangeChanged();
            }
        }

        public unsafe void OnTrendActiveChanged(void* sender, TrendBase trend)
        {
            if ((TrendActiveChanged != null))
            {
                TrendActiveChanged(sender, trend);
            }
        }

        public PanelFocusChangedEventHandler TrendsPanelFocusChanged;

        public CursorValuesChangedEventHandler TrendsCursorValuesChanged;

        public CurrentArgRangeChangedEventHandler TrendsCurrentArgRangeChanged;

        public TrendActiveChangedEventHandler TrendActiveChanged;

        public PopupMenuEventHandler PopupMenuX;

        public PopupMenuEventHandler PopupMenuY;

        public PopupMenuEventHandler PopupMenuPict;

        Zenledor.Astd_TndDO.ITrendsViewDAO m_DAO;

        Zenledor.Astd_TndDO.ITrendsFamilyHeader m_TrendsFamilyHeader;

        TrendBase[] m_ContinueTrends;

        TrendBase[] m_DiscreteTrends;

        VARENUM m_ArgumentsType;

        bool m_HistogramMaskChanged;

        TrendsViewRefTableItem[] m_UnitsRefTable;

        List<RefTable> m_DiscreteRefTables;

        TrendsViewValueStyle[] m_ValueStyleRefTable;

        /// <summary>
        /// Discrete value table registered by LoadDiscreteRefTable under its ID.
        /// </summary>
        class RefTable
        {
            public int ID;
            public TrendsViewRefTableItem[] Items;
        }

        protected virtual unsafe void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            // Both paths end in Clear, which disposes the trend objects.
            if ((disposing))
            {
                DisposeTrends();
            }
            else
            {
                ReleaseTrends();
            }
        }

        unsafe void ReleaseTrends()
        {
            Clear();
        }

        unsafe void DisposeTrends()
        {
            ReleaseTrends();
        }

        public unsafe void Dispose()
        {
            this.Dispose(true);
            // Suppressing finalization stops the finalizer from running Clear a second time.
            GC.SuppressFinalize(this);
        }
    }

    internal class ButtonExt : System.Windows.Forms.Button
    {
        public ButtonExt()
        {
            bool flag = false;
            try
            {
                // Clearing Selectable keeps the control from taking focus. If setup throws, the
                // control is disposed and the exception still propagates.
                this.SetStyle(System.Windows.Forms.ControlStyles.Selectable, false);
                this.UpdateStyles();
                flag = true;
            }
            finally
            {
                if (!flag)
                {
                    base.Dispose(true);
                }
            }
        }
    }

    internal class CheckBoxExt : System.Windows.Forms.CheckBox
    {
        public CheckBoxExt()
        {
            bool flag = false;
            try
            {
                // Same pattern as ButtonExt: the check box cannot take focus and is disposed if
                // setup throws.
                this.SetStyle(System.Windows.Forms.ControlStyles.Selectable, false);
                this.UpdateStyles();
                flag = true;
            }
            finally
            {
                if (!flag)
                {
                    base.Dispose(true);
                }
            }
        }
    }
}
