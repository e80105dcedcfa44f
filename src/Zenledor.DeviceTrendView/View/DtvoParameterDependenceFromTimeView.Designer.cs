using System;
using System.Collections.Generic;

namespace Zenledor.DeviceTrendView.View
{
    internal class DtvoParameterDependenceFromTimeView : DtvoTrendView
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Constructor.
        /// </summary>
        public DtvoParameterDependenceFromTimeView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="initPropModel">Model composing init props neccessary to construct this view.</param>
        /// <param name="configurationModel">The data model.</param>
        /// <param name="viewPropModel">The data model.</param>
        /// <param name="userPropModel">The data model.</param>
        /// <param name="dataModel">The data model.</param>
        public DtvoParameterDependenceFromTimeView(Zenledor.DeviceTrendView.Model.DtvoInitPropModel initPropModel,
                                            Zenledor.DeviceTrendView.Model.DtvoConfigurationModel configurationModel,
                                            Zenledor.DeviceTrendView.Model.DtvoViewPropModel viewPropModel,
                                            Zenledor.DeviceTrendView.Model.DtvoUserPropModel userPropModel,
                                            Zenledor.DeviceTrendView.Model.DtvoDataModel dataModel)
            : base(initPropModel, configurationModel, viewPropModel, userPropModel, dataModel)
        {
            InitializeComponent();
            SubscribeToEvents();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                    components.Dispose();
                UnsubscribeFromEvents();
            }
            base.Dispose(disposing);
        }

        #region Logic

        /// <summary>
        /// Subscribes to the needed events.
        /// </summary>
        private void SubscribeToEvents()
        {
            SubscribeToDataEvents();
            SubscribeToActiveXEvents();
        }

        /// <summary>
        /// Unsubscribes from the needed events.
        /// </summary>
        private void UnsubscribeFromEvents()
        {
            UnsubscribeFromDataEvents();
        }

        /// <summary>
        /// Subscribes to the events of the data model
        /// </summary>
        private void SubscribeToDataEvents()
        {
            m_DataModel.FamilyDataChanged += DataModel_FamilyDataChanged;
            m_DataModel.ParameterDependenceFromTimeChanged += DataModel_ParameterDependenceFromTimeChanged;
        }

        /// <summary>
        /// Unsubscribes from the events of the data model
        /// </summary>
        private void UnsubscribeFromDataEvents()
        {
            if (m_DataModel == null)
                return;

            m_DataModel.FamilyDataChanged -= DataModel_FamilyDataChanged;
            m_DataModel.ParameterDependenceFromTimeChanged -= DataModel_ParameterDependenceFromTimeChanged;
        }

        /// <summary>
        /// Subscribes to the events of the TrendsViewX AxtiveX
        /// </summary>
        private void SubscribeToActiveXEvents()
        {
            AxASTD_TrendsView.AxTrendsViewX trendsViewAx = (AxASTD_TrendsView.AxTrendsViewX)m_ActiveX;
            System.Diagnostics.Debug.Assert(trendsViewAx != null);

            trendsViewAx.OnScaleX += new AxASTD_TrendsView.ITrendsViewXEvents_OnScaleXEventHandler(TrendsViewAx_OnScaleX);
            trendsViewAx.TrendDataChange += new AxASTD_TrendsView.ITrendsViewXEvents_TrendDataChangeEventHandler(TrendsViewAx_OnTrendDataChange);
        }

        #endregion //Logic


        #region Properties

        /// <summary>
        /// Returns the the view type of this view
        /// </summary>
        public override DtvoView ViewType
        {
            get { return DtvoView.ParameterDependenceFromTimeView; }
        }
        /// <summary>
        /// See root class for documentation.
        /// </summary>
        public override void ActivateControl()
        {
            base.ActivateControl();
            ASTD_TrendsView.ITrendsListProp l_ViewObject = m_ViewObject as ASTD_TrendsView.ITrendsListProp;
            System.Diagnostics.Debug.Assert(l_ViewObject != null);
            l_ViewObject.setListBottom(false);
            l_ViewObject.showCheckBoxes(true);
        }
        #endregion //Properties

        #region ViewProps

        /// <summary>
        /// returns the user prop storage
        /// </summary>
        protected override ApfTrendView.Tools.UnsafeNativeMethods.IStorage UserPropStorage
        {
            get
            {
                if (m_InitPropModel.UserPropStorage == null)
                    return null;
                else
                    return m_InitPropModel.UserPropStorage.ParameterDependenceFromTimeViewStorage;
            }
        }

        /// <summary>
        /// returns the view props storage
        /// </summary>
        protected override ApfTrendView.Tools.UnsafeNativeMethods.IStorage ViewPropStorage
        {
            get
            {
                if (m_InitPropModel.ViewPropStorage == null)
                    return null;
                else
                    return m_InitPropModel.ViewPropStorage.ParameterDependenceFromTimeViewStorage;
            }
        }
        #endregion //ViewProps


        #region Event Handler

        void DataModel_ParameterDependenceFromTimeChanged(object sender,
                ApfTrendView.Tools.ValueChangedEventArgs<ASTD_TrendsView.IOLEFamilyData> e)
        {
            LoadData(e.NewValue);
        }

        void DataModel_FamilyDataChanged(object sender, ApfTrendView.Tools.ValueChangedEventArgs<IDtvFamilyData> e)
        {
            System.Collections.Generic.KeyValuePair<DateTime, DateTime> l_ActiveTimeRange;

            if (e.NewValue != null)
            {
                DateTime[] l_CombinedTimeArray = e.NewValue.TimeArray;
                if (l_CombinedTimeArray != null && l_CombinedTimeArray.Length > 0)
                {
                    l_ActiveTimeRange = new KeyValuePair<DateTime, DateTime>(l_CombinedTimeArray[0], l_CombinedTimeArray[l_CombinedTimeArray.Length - 1]);
                    SetActiveTimeRange(l_ActiveTimeRange);
                }
            }
            else
            {
                SetActiveTimeRange(new KeyValuePair<DateTime, DateTime>());
            }
        }

        void TrendsViewAx_OnScaleX(object sender, AxASTD_TrendsView.ITrendsViewXEvents_OnScaleXEvent e)
        {
            SetActiveTimeRange(new KeyValuePair<DateTime, DateTime>(DateTime.FromOADate(e.dBegin), DateTime.FromOADate(e.dEnd)));
        }

        void TrendsViewAx_OnTrendDataChange(object sender, AxASTD_TrendsView.ITrendsViewXEvents_TrendDataChangeEvent e)
        {
            if (m_Activated)
            {
                IDtvo_TrendsParameterState stateProvider = m_DataModel;
                if (stateProvider != null)
                	m_DataModel.UpdateDataByTrendsParameter();
            }

            if (e.isTrendCh)
            {
                IDtvo_TrendsParameterState stateProvider = m_DataModel;

                if (stateProvider != null && e.curGrName != null)
                {
                    stateProvider.SetActiveParameter(e.curGrName.ToCharArray(), true);
                }
            }

            if (e.isTimeArg && m_Activated)
            {
                double l_Min, l_Max;
                m_ViewObject.GetArgCurrentRange(out l_Min, out l_Max);

                DateTime l_Start = DateTime.FromOADate(l_Min);
                DateTime l_End = DateTime.FromOADate(l_Max);

                if (l_Start.Year < 1990 || l_End.Year < 1990)
                    return;

                if (m_DataModel.FamilyData == null || m_DataModel.FamilyData.TimeArray == null)
                    return;

                if (m_DataModel.FamilyData.TimeArray.Length == 0)
                    return;

                if (l_Start < m_DataModel.FamilyData.TimeArray[0])
                    l_Start = m_DataModel.FamilyData.TimeArray[0];

                if (l_End > m_DataModel.FamilyData.TimeArray[m_DataModel.FamilyData.TimeArray.Length - 1])
                    l_End = m_DataModel.FamilyData.TimeArray[m_DataModel.FamilyData.TimeArray.Length - 1];

                SetActiveTimeRange(new KeyValuePair<DateTime, DateTime>(l_Start, l_End));

                if (!e.isTrendCh)
                {
                    DateTime l_CurrDate = DateTime.FromOADate(e.vArg);
                    if (l_CurrDate >= m_DataModel.FamilyData.TimeArray[0] &&
                        l_CurrDate <= m_DataModel.FamilyData.TimeArray[m_DataModel.FamilyData.TimeArray.Length - 1])
                        SetCursorPosition(l_CurrDate);
                }
            }
        }

        #endregion // Event Handler

        #region Internal

        /// <summary>
        /// Returns the trend id of the trend that is descriebed by its unique name
        /// </summary>
        /// <param name="trendName">the unique trend description, e.g. "DL_Flow_150"</param>
        /// <returns>the trend id</returns>
        private uint FindTrendIdByName(string trendName)
        {
            if (m_DataModel.FamilyData == null)
                return uint.MaxValue;

            uint[] l_TrendIds = m_DataModel.FamilyData.TrendsIds;
            if (l_TrendIds == null)
                return uint.MaxValue;
            foreach (uint l_TrendId in l_TrendIds)
            {
                if (m_DataModel.FamilyData.ContainsTrend(l_TrendId) == false)
                    continue;

                IDtvTrend l_CurrentTrend = m_DataModel.FamilyData.GetTrend(l_TrendId);
                if (l_CurrentTrend == null)
                    continue;
                if (l_CurrentTrend.ParameterDescriptor == null)
                    continue;
                if (l_CurrentTrend.ParameterDescriptor.Name.Equals(trendName) == true)
                    return l_TrendId;
            }
            return uint.MaxValue;
        }

        internal KeyValuePair<DateTime, DateTime> ActiveTimeRange
        {
            get { return m_ActiveTimeRange; }
        }

        internal int CursorPosIndex
        {
            get { return m_CursorPosIndex; }
        }

        void SetActiveTimeRange(KeyValuePair<DateTime, DateTime> range)
        {
            if (range.Equals(m_ActiveTimeRange))
                return;

            m_ActiveTimeRange = range;

            OnActiveTimeRangeChanged(m_ActiveTimeRange);
        }

        void SetCursorPosition(DateTime currDate)
        {
            int l_Index = ApfTrendView.Tools.SearchUtils<DateTime>.BinaryApproxSearch(m_DataModel.FamilyData.TimeArray, 0, m_DataModel.FamilyData.TimeArray.Length, currDate, new ApfTrendView.Tools.ApproxDateTimeComparer(-1));

            if (l_Index < 0 || m_CursorPosIndex == l_Index)
                return;

            m_CursorPosIndex = l_Index;

            OnCursorPositionChanged(m_CursorPosIndex);
        }

        void OnActiveTimeRangeChanged(KeyValuePair<DateTime, DateTime> range)
        {
            EventHandler<ApfTrendView.Tools.ValueChangedEventArgs<KeyValuePair<DateTime, DateTime>>> eh = ActiveTimeRangeChanged;
            if (eh != null)
            {
                eh(this, new ApfTrendView.Tools.ValueChangedEventArgs<KeyValuePair<DateTime, DateTime>>(range));
            }
        }

        void OnCursorPositionChanged(int index)
        {
            EventHandler<ApfTrendView.Tools.ValueChangedEventArgs<int>> eh = CursorPositionChanged;
            if (eh != null)
                eh(this, new ApfTrendView.Tools.ValueChangedEventArgs<int>(index));

        }

        /// <summary>
        /// Event when the active time range is changed
        /// </summary>
        internal event EventHandler<ApfTrendView.Tools.ValueChangedEventArgs<KeyValuePair<DateTime, DateTime>>> ActiveTimeRangeChanged;

        internal event EventHandler<ApfTrendView.Tools.ValueChangedEventArgs<int>> CursorPositionChanged;

        KeyValuePair<DateTime,DateTime> m_ActiveTimeRange;
        int m_CursorPosIndex;

        #endregion

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "DtvoParameterDependenceFromTimeView";
            this.ResumeLayout(false);
        }

        #endregion
    }
}
