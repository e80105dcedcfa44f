/*
 * Forwards the trends-view language setting to the control object captured by Initialize; the
 * value is applied immediately on set, with no staging.
 */
namespace Zenledor.ApfTrendView.Model.TrendView
{
    /// <summary>
    /// Модель установки значений переменных интерфейса программы визуализации
    /// трендов, которые отвечают за инициализацию.
    /// </summary>
    sealed internal class TrendsViewInit : IApftvo_TrendsViewInit
    {
        #region IApftvo_Initailizable Members

        public bool Initialize(Zenledor.Astd_TndDO.ITrendsView trendsView)
        {
            m_TrendsView = trendsView;

            return true;
        }

        public void _Finalize()
        {
        }

        #endregion

        private Zenledor.Astd_TndDO.ITrendsView m_TrendsView;

        #region IApftvo_TrendsViewInit Members

        int IApftvo_TrendsViewInit.LanguageID
        {
            [System.Diagnostics.DebuggerStepThrough()]
            set
            {
                // Initialize must have run first; otherwise m_TrendsView is null and this call
                // throws NullReferenceException.
                m_TrendsView.SetLanguage(value);
            }
        }

        #endregion IApftvo_TrendsViewInit Members
    }
}
