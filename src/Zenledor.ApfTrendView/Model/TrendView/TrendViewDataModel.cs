/*
 * Gathers the sub-models that make up the trend view model and wires all of them to one
 * Astd_TndVO.TrendsView control. Each sub-model object is created together with this instance and
 * lives as long as it does. Initialize hands each sub-model either the control or one of its
 * property groups, and _Finalize tears them down in the reverse order. The IApftvo_TrendsView
 * properties return those same instances, so callers reach the control's settings through them.
 */
using Astd_TndVO;

namespace Zenledor.ApfTrendView.Model.TrendView
{
    internal class TrendViewDataModel : IApftvo_TrendsView
    {
        private TrendsViewInit m_Init = new TrendsViewInit();
        private TrendsViewManager m_Manager = new TrendsViewManager();
        private TrendsViewUserProp m_UserProp = new TrendsViewUserProp();
        /// <summary>
        /// Screen and printer use the same classes for user and view properties. The paired
        /// instances differ only by the boolean given in Initialize: true for the screen fields and
        /// false for the printer ones.
        /// </summary>
        private TrendsViewDevUserProp m_ScreenUserProp = new TrendsViewDevUserProp();
        private TrendsViewDevUserProp m_PrinterUserProp = new TrendsViewDevUserProp();
        private TrendsViewViewProp m_ScreenViewProp = new TrendsViewViewProp();
        private TrendsViewViewProp m_PrinterViewProp = new TrendsViewViewProp();
        private TrendsViewUISetup m_UISetup = new TrendsViewUISetup();
        private TrendsViewRefTables m_RefTables = new TrendsViewRefTables();
        private TrendsViewValueStyles m_ValueStyles = new TrendsViewValueStyles();
        private TrendsViewEvents m_Events = new TrendsViewEvents();


        /// <summary>
        /// Always returns true. If a sub-model's Initialize throws, the sub-models before it stay
        /// initialized and the ones after it are never reached.
        /// </summary>
        public bool Initialize(Astd_TndVO.TrendsView control)
        {
            m_Init.Initialize(control);
            m_Manager.Initialize(control);
            m_UserProp.Initialize(control.UserProp);
            m_ScreenUserProp.Initialize(control.ScreenUserProp, true);
            m_PrinterUserProp.Initialize(control.PrinterUserProp, false);
            m_ScreenViewProp.Initialize(control.ScreenViewProp, true);
            m_PrinterViewProp.Initialize(control.PrinterViewProp, false);
            m_UISetup.Initialize(control);
            m_RefTables.Initialize(control);
            m_ValueStyles.Initialize(control);
            m_Events.Initialize(control);

            return true;
        }

        /// <summary>
        /// Runs in the reverse of the Initialize order, so keep the two lists mirrored when adding
        /// a sub-model.
        /// </summary>
        public void _Finalize()
        {
            m_Events._Finalize();
            m_ValueStyles._Finalize();
            m_RefTables._Finalize();
            m_UISetup._Finalize();
            m_PrinterViewProp._Finalize();
            m_ScreenViewProp._Finalize();
            m_PrinterUserProp._Finalize();
            m_ScreenUserProp._Finalize();
            m_UserProp._Finalize();
            m_Manager._Finalize();
            m_Init._Finalize();
        }


        #region IApftvo_TrendsView Members

        /// <summary>
        /// The getters return the instances created at construction, so they are never null, even
        /// before Initialize. Until Initialize runs, however, they have not been given the control.
        /// </summary>
        public IApftvo_TrendsViewInit Init
        {
            get
            {
                return m_Init ;
            }
        }

        public IApftvo_TrendsViewManager Manager
        {
            get
            {
                return m_Manager ;
            }
        }

        public IApftvo_TrendsViewUserProp UserProp
        {
            get
            {
                return m_UserProp;
            }
        }

        public IApftvo_TrendsViewDevUserProp ScreenUserProp
        {
            get
            {
                return m_ScreenUserProp;
            }
        }

        public IApftvo_TrendsViewDevUserProp PrinterUserProp
        {
            get
            {
                return m_PrinterUserProp;
            }
        }

        public IApftvo_TrendsViewViewProp ScreenViewProp
        {
            get
            {
                return m_ScreenViewProp;
            }
        }

        public IApftvo_TrendsViewViewProp PrinterViewProp
        {
            get
            {
                return m_PrinterViewProp;
            }
        }

        public IApftvo_TrendsViewUISetup UISetup
        {
            get
            {
                return m_UISetup;
            }
        }

        public IApftvo_TrendsViewRefTables RefTables
        {
            get
            {
                return m_RefTables;
            }
        }

        public IApftvo_TrendsViewValueStyles ValueStyles
        {
            get
            {
                return m_ValueStyles;
            }
        }

        public IApftvo_TrendsViewEvents Events
        {
            get
            {
                return m_Events;
            }
        }

        #endregion
    }
}
