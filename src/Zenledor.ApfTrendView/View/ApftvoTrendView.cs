using System;
using System.Drawing;
using System.Windows.Forms;
using ASTD_TrendsView;
using Zenledor.ApfTrendView.Model;
using Zenledor.ApfTrendView.Tools;

namespace Zenledor.ApfTrendView.View
{
    /// <summary>
    /// User control that hosts the trends view ActiveX control (ASTD_TrendsView) and keeps its
    /// trend list and screen pens in step with the configuration and view models: each value is
    /// pushed once when the control is built, and again whenever the model raises its change event.
    /// Derived views override the setters to keep settings of their own.
    /// </summary>
    internal class ApftvoTrendView : UserControl
    {
        #region fields
        protected readonly ConfigurationModel m_ConfigurationModel;
        protected readonly ViewPropModel m_ViewPropModel;
        protected readonly UserPropModel m_UserPropModel;
        protected readonly InitPropModel m_InitPropModel;
        protected readonly DataModel m_DataModel;

        private System.Windows.Forms.Panel pnlActiveX;

        /// <summary>
        /// The chart's ActiveX host, created in InitializeActiveX. It lives inside pnlActiveX and
        /// fills it.
        /// </summary>
        protected System.Windows.Forms.AxHost m_ActiveX = null;

        /// <summary>
        /// The chart's view object, taken from the host after EndInit. Its other interfaces
        /// (ITrendsListProp, IDataScreenProp, IViewProp, ...) are reached by casts.
        /// </summary>
        protected ITrendsViewX m_ViewObject = null;

        /// <summary>
        /// True only between ActivateControl and DeactivateControl.
        /// </summary>
        protected bool m_Activated = false;
        #endregion

        #region constructor
        /// <summary>
        /// Builds only the layout and the ActiveX host; the models stay null.
        /// </summary>
        public ApftvoTrendView()
        {
            InitializeComponent();
            InitializeActiveX();
        }

        /// <summary>
        /// The models are kept by reference. Their current values are pushed before subscribing, so
        /// the chart starts from the model state and later changes arrive through events.
        /// </summary>
        public ApftvoTrendView(InitPropModel initPropModel,
            ConfigurationModel configurationModel,
            ViewPropModel viewPropModel,
            UserPropModel userPropModel,
            DataModel dataModel)
            : this()
        {
            m_InitPropModel = initPropModel;
            m_ConfigurationModel = configurationModel;
            m_ViewPropModel = viewPropModel;
            m_UserPropModel = userPropModel;
            m_DataModel = dataModel;

            RefreshView();
            SubscribeToEvents();
        }
        #endregion

        #region functions
        private void InitializeComponent()
        {
            this.pnlActiveX = new System.Windows.Forms.Panel();
            this.SuspendLayout();
            // 
            // pnlActiveX
            // 
            this.pnlActiveX.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlActiveX.Location = new System.Drawing.Point(0, 0);
            this.pnlActiveX.Name = "pnlActiveX";
            this.pnlActiveX.Size = new System.Drawing.Size(495, 376);
            this.pnlActiveX.TabIndex = 0;
            // 
            // ApftvoTrendView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.pnlActiveX);
            this.Name = "ApftvoTrendView";
            this.Size = new System.Drawing.Size(495, 376);
            this.ResumeLayout(false);
        }

        private void InitializeActiveX()
        {
            m_ActiveX = null;
            m_ViewObject = null;
            this.pnlActiveX.SuspendLayout();

            m_ActiveX = new AxASTD_TrendsView.AxTrendsViewXWrapper();
            ((System.ComponentModel.ISupportInitialize)(m_ActiveX)).BeginInit();
            m_ActiveX.Dock = System.Windows.Forms.DockStyle.Fill;
            m_ActiveX.TabIndex = 0;
            this.pnlActiveX.Controls.Add(m_ActiveX);
            ((System.ComponentModel.ISupportInitialize)(m_ActiveX)).EndInit();

            this.pnlActiveX.ResumeLayout(true);
            this.pnlActiveX.PerformLayout();

            // The view object exists only after EndInit and after the host is parented.
            m_ViewObject = (ITrendsViewX)m_ActiveX.GetOcx();
        }

        /// <summary>
        /// Unsubscribing drops this control from the models' event lists, so a model that outlives
        /// it does not call into its released chart.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                UnsubscribeFromEvents();
            }
            base.Dispose(disposing);
        }

        private void RefreshView()
        {
            SetConfigurationModelShowCheckBoxes(m_ConfigurationModel.ShowCheckBoxes);
            SetConfigurationModelListBottom(m_ConfigurationModel.ListBottom);
            SetConfigurationModelListMinWidth(m_ConfigurationModel.ListMinWidth);
            SetConfigurationModelListMinHeight(m_ConfigurationModel.ListMinHeight);

            SetViewPropModelScreenLineTrendColorsAndStyles(m_ViewPropModel.Screen.LineProp.TrendColors, m_ViewPropModel.Screen.LineProp.TrendStyles);
        }

        private void SubscribeToEvents()
        {
            m_ConfigurationModel.ShowCheckBoxesChanged += ConfigurationModel_ShowCheckBoxesChanged;
            m_ConfigurationModel.ListBottomChanged += ConfigurationModel_ListBottomChanged;
            m_ConfigurationModel.ListMinWidthChanged += ConfigurationModel_ListMinWidthChanged;
            m_ConfigurationModel.ListMinHeightChanged += ConfigurationModel_ListMinHeightChanged;

            m_ViewPropModel.Screen.LineProp.TrendColorsChanged += ViewPropModel_Screen_LineTrendColorsChanged;
            m_ViewPropModel.Screen.LineProp.TrendStylesChanged += ViewPropModel_Screen_LineTrendStylesChanged;
        }

        private void UnsubscribeFromEvents()
        {
            // The models are null when the parameterless constructor was used.
            if (m_ConfigurationModel == null)
            {
                return;
            }

            m_ConfigurationModel.ShowCheckBoxesChanged -= ConfigurationModel_ShowCheckBoxesChanged;
            m_ConfigurationModel.ListBottomChanged -= ConfigurationModel_ListBottomChanged;
            m_ConfigurationModel.ListMinWidthChanged -= ConfigurationModel_ListMinWidthChanged;
            m_ConfigurationModel.ListMinHeightChanged -= ConfigurationModel_ListMinHeightChanged;

            m_ViewPropModel.Screen.LineProp.TrendColorsChanged -= ViewPropModel_Screen_LineTrendColorsChanged;
            m_ViewPropModel.Screen.LineProp.TrendStylesChanged -= ViewPropModel_Screen_LineTrendStylesChanged;
        }
        #endregion

        #region Configuration: list
        protected virtual void SetConfigurationModelShowCheckBoxes(bool show)
        {
            ((ITrendsListProp)m_ViewObject).showCheckBoxes(show);
        }

        private void ConfigurationModel_ShowCheckBoxesChanged(object sender, ValueChangedEventArgs<bool> e)
        {
            SetConfigurationModelShowCheckBoxes(e.NewValue);
        }

        protected virtual void SetConfigurationModelListBottom(bool bottom)
        {
            ((ITrendsListProp)m_ViewObject).setListBottom(bottom);
        }

        private void ConfigurationModel_ListBottomChanged(object sender, ValueChangedEventArgs<bool> e)
        {
            SetConfigurationModelListBottom(e.NewValue);
        }

        protected virtual void SetConfigurationModelListMinWidth(int width)
        {
            ((ITrendsListProp)m_ViewObject).setMinListWidth(width);
        }

        private void ConfigurationModel_ListMinWidthChanged(object sender, ValueChangedEventArgs<int> e)
        {
            SetConfigurationModelListMinWidth(e.NewValue);
        }

        protected virtual void SetConfigurationModelListMinHeight(int height)
        {
            ((ITrendsListProp)m_ViewObject).setMinListHeight(height);
        }

        private void ConfigurationModel_ListMinHeightChanged(object sender, ValueChangedEventArgs<int> e)
        {
            SetConfigurationModelListMinHeight(e.NewValue);
        }
        #endregion

        #region ViewProp: screen trend pens
        /// <summary>
        /// Colours and styles are sent as one pair of arrays; while either is null nothing is sent.
        /// Colours go as Win32 COLORREF values, styles as GDI pen styles.
        /// </summary>
        protected virtual void SetViewPropModelScreenLineTrendColorsAndStyles(Color[] colors, ApftvoPenStyle[] styles)
        {
            if (colors == null || styles == null)
            {
                return;
            }
            ((IDataScreenProp)m_ViewObject).setTrendsProp_scr(
                Array.ConvertAll<Color, int>(colors, ColorTranslator.ToWin32),
                Array.ConvertAll<ApftvoPenStyle, int>(styles, ValueConverter.ApftvoPenStyleToePenStyle));
        }

        private void ViewPropModel_Screen_LineTrendColorsChanged(object sender, ValueChangedEventArgs<Color[]> e)
        {
            SetViewPropModelScreenLineTrendColorsAndStyles(e.NewValue, m_ViewPropModel.Screen.LineProp.TrendStyles);
        }

        private void ViewPropModel_Screen_LineTrendStylesChanged(object sender, ValueChangedEventArgs<ApftvoPenStyle[]> e)
        {
            SetViewPropModelScreenLineTrendColorsAndStyles(m_ViewPropModel.Screen.LineProp.TrendColors, e.NewValue);
        }
        #endregion

        #region view
        /// <summary>
        /// Derived views override this to tell the view kinds apart.
        /// </summary>
        public virtual ApftvoView ViewType
        {
            get
            {
                return ApftvoView.ParameterDependenceFromTimeView;
            }
        }

        /// <summary>
        /// Starts the chart in the init model's language with the user and view settings of the
        /// derived view's storages; drag and drop stays off, so the data changes only through
        /// LoadData. A repeated activation first deactivates.
        /// </summary>
        public virtual void ActivateControl()
        {
            DeactivateControl();

            m_ViewObject.init(null, m_InitPropModel.Language, null, UserPropStorage);
            ((IViewProp)m_ViewObject).loadProp(ViewPropStorage);

            IDragDropProp dragDrop = (IDragDropProp)m_ViewObject;
            dragDrop.enableDragDropAdd(false);
            dragDrop.enableDragDropDelete(false);

            m_Activated = true;
        }

        /// <summary>
        /// Saves the view settings to the derived view's storage and marks the chart inactive.
        /// </summary>
        public virtual void DeactivateControl()
        {
            if (m_Activated)
            {
                ((IViewProp)m_ViewObject).saveProp(ViewPropStorage);
                m_Activated = false;
            }
        }

        /// <summary>
        /// The storage for user settings; null here, derived views supply their own.
        /// </summary>
        protected virtual UnsafeNativeMethods.IStorage UserPropStorage
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// The storage for view settings; null here, derived views supply their own.
        /// </summary>
        protected virtual UnsafeNativeMethods.IStorage ViewPropStorage
        {
            get
            {
                return null;
            }
        }
        #endregion

        #region Data
        /// <summary>
        /// Shows the family: the chart is cleared and the family loaded. When the chart showed a
        /// family before, only the trends then shown stay shown. A null family leaves the chart
        /// empty.
        /// </summary>
        protected void LoadData(IOLEFamilyData familyData)
        {
            ITrendsFamily view = (ITrendsFamily)m_ViewObject;
            if (familyData == null)
            {
                ClearData();
                return;
            }

            TagID_Array shownTrends = null;
            object currentFamily;
            view.getFamily(out currentFamily);
            if (currentFamily != null)
            {
                object list;
                view.getShowingTrends(out list);
                shownTrends = (TagID_Array)list;
            }

            ClearData();
            view.loadFamily(familyData);

            if (shownTrends == null)
            {
                return;
            }
            for (ushort i = 0; i < familyData.TagCount; i++)
            {
                Trend trend = familyData.get_TrendByIndex(i);
                if (trend != null)
                {
                    uint tagId = trend.Header.Data.fTagID;
                    view.showTrend(tagId, HasInTagIDArray(shownTrends, tagId));
                }
            }
        }

        /// <summary>
        /// Removes the shown family from the chart.
        /// </summary>
        protected void ClearData()
        {
            ((ITrendsFamily)m_ViewObject).clearData();
        }

        private static bool HasInTagIDArray(TagID_Array tagIDArray, uint tagId)
        {
            for (int i = 0; i < tagIDArray.OLE_GetCount(); i++)
            {
                if (tagIDArray.get_OLE_GetAt(i) == tagId)
                {
                    return true;
                }
            }
            return false;
        }
        #endregion
    }
}
