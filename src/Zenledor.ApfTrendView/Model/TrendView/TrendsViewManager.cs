/*
 * Adapts IApftvo_TrendsViewManager onto the ITrendsView handed to Initialize. It forwards argument
 * ranges, trend selection, prognosis depths, the data object, external events and update brackets
 * without changing them. The one member with logic of its own is SetTrendsFamily. It turns the
 * family descriptor into a single localized text and copies the header into a core
 * TrendsFamilyHeader before passing it on.
 */
using System.Text;
using Zenledor.Astd_TndDO;
using Zenledor.ApfTrendView.Tools;

namespace Zenledor.ApfTrendView.Model.TrendView
{
    internal sealed class TrendsViewManager : IApftvo_TrendsViewManager
    {
        private ITrendsView m_TrendsView;

        /// <summary>
        /// Always returns true. Every interface member needs this to have run first, since
        /// m_TrendsView is otherwise null and the first member call throws NullReferenceException.
        /// </summary>
        public bool Initialize(ITrendsView trendsView)
        {
            m_TrendsView = trendsView;
            return true;
        }

        /// <summary>
        /// Does nothing and keeps the reference, so members still reach the view after finalizing.
        /// </summary>
        public void _Finalize()
        {
        }

        #region IApftvo_TrendsViewManager Members

        int IApftvo_TrendsViewManager.MaxLongPrognosisDepth
        {
            get
            {
                return m_TrendsView.MaxLongPrognosisDepth;
            }
            set
            {
                m_TrendsView.MaxLongPrognosisDepth = value;
            }
        }

        int IApftvo_TrendsViewManager.MaxShortPrognosisDepth
        {
            get
            {
                return m_TrendsView.MaxShortPrognosisDepth;
            }
            set
            {
                m_TrendsView.MaxShortPrognosisDepth = value;
            }
        }

        void IApftvo_TrendsViewManager.SetTndViewDAO(ITrendsViewDAO dataObject)
        {
            m_TrendsView.SetTndViewDAO(dataObject);
        }

        void IApftvo_TrendsViewManager.SetTrendsFamily(Apftvo_FamilyHeader header)
        {
            IApftvFamilyDescriptor desc = header.FamilyDescriptor;
            // Each segment is a resource label, " : " and the value, separated by ";  ", and the
            // last segment ends with ";" only. For example, if the family-name label resolves to
            // "Family" and FamilyName is "F1", the text begins "Family : F1;  ". A null descriptor
            // field formats as empty text, but header.FamilyDescriptor itself must not be null.
            string familyDescription = string.Format(
                ResourceLoaderStr.GetString("familyDesc_FamilyName") + " : {0};  " +
                ResourceLoaderStr.GetString("familyDesc_OrganizationName") + " : {1};  " +
                ResourceLoaderStr.GetString("familyDesc_PlantName") + " : {2};  " +
                ResourceLoaderStr.GetString("familyDesc_ShopName") + " : {3};  " +
                ResourceLoaderStr.GetString("familyDesc_MachineModelName") + " : {4};  " +
                ResourceLoaderStr.GetString("familyDesc_MachineName") + " : {5};",
                desc.FamilyName,
                desc.OrganizationName,
                desc.PlantName,
                desc.ShopName,
                desc.ModelName,
                desc.MachineName);

            // ArgUnitType and TrendHeaders are carried over as given; only Name is built here.
            ITrendsFamilyHeader coreHeader = new TrendsFamilyHeader();
            coreHeader.ArgUnitType = header.ArgUnitType;
            coreHeader.Name = familyDescription;
            coreHeader.TrendHeaders = header.TrendHeaders;

            m_TrendsView.SetTrendsFamily(coreHeader);
        }

        void IApftvo_TrendsViewManager.SetArgRange(double begin, double end)
        {
            m_TrendsView.SetArgRange(begin, end);
        }

        void IApftvo_TrendsViewManager.GetArgRange(out double begin, out double end)
        {
            m_TrendsView.GetArgRange(out begin, out end);
        }

        bool IApftvo_TrendsViewManager.GetArgRangeIsAll()
        {
            return m_TrendsView.GetArgRangeIsAll();
        }

        void IApftvo_TrendsViewManager.SetCurrentArgRange(double begin, double end)
        {
            m_TrendsView.SetCurrentArgRange(begin, end);
        }

        void IApftvo_TrendsViewManager.GetCurrentArgRange(out double begin, out double end)
        {
            m_TrendsView.GetCurrentArgRange(out begin, out end);
        }

        void IApftvo_TrendsViewManager.SetMaxArgRange(double value)
        {
            m_TrendsView.SetMaxArgRange(value);
        }

        void IApftvo_TrendsViewManager.GetMaxArgRange(out double value)
        {
            m_TrendsView.GetMaxArgRange(out value);
        }

        uint[] IApftvo_TrendsViewManager.GetCurrentTrends()
        {
            return m_TrendsView.GetCurrentTrends();
        }

        void IApftvo_TrendsViewManager.SetActiveTrends(uint continueID, uint discreteID)
        {
            m_TrendsView.SetActiveTrends(continueID, discreteID);
        }

        /// <summary>
        /// Forwards to GetActiveTrend, the singular method name on ITrendsView.
        /// </summary>
        void IApftvo_TrendsViewManager.GetActiveTrends(out uint continueID, out uint discreteID)
        {
            m_TrendsView.GetActiveTrend(out continueID, out discreteID);
        }

        uint[] IApftvo_TrendsViewManager.GetUncheckedTrends()
        {
            return m_TrendsView.GetUncheckedTrends();
        }

        void IApftvo_TrendsViewManager.SetUncheckedTrends(uint[] trendIDs)
        {
            m_TrendsView.SetUncheckedTrends(trendIDs);
        }

        void IApftvo_TrendsViewManager.LoadExternalEventList(TrendsViewExternalEvent[] events)
        {
            m_TrendsView.LoadExternalEventList(events);
        }


        /// <summary>
        /// Passed straight through; this class keeps no count of BeginUpdate and EndUpdate calls.
        /// </summary>
        void IApftvo_TrendsViewManager.BeginUpdate()
        {
            m_TrendsView.BeginUpdate();
        }

        void IApftvo_TrendsViewManager.EndUpdate()
        {
            m_TrendsView.EndUpdate();
        }
        #endregion
    }
}
