/*
 * Holds one trends family together with a flag for whether trend data is present and a time-keyed
 * dictionary of trend slices. The family and flag are fixed at construction. Slices starts as an
 * empty dictionary and stays empty until LoadTrendsSlices asks the worker supplied at construction
 * for the slices of the given identifiers.
 */
using System;
using System.Collections.Generic;
using Zenledor.VDEConnectivity;
using Zenledor.VdeTndVOCommon;
using Zenledor.VDEFacade;
using Zenledor.VDEAppControllers;

namespace Zenledor.VDEaxTndVO
{
    public sealed class TrendsFamilyData
    {
        #region constructors

        public TrendsFamilyData( TrendViewerWorkerBase tv, TrendsFamilyDO family, bool trendsDataPresence )
        {
            m_tv = tv;
            m_Family = family;
            m_TrendsDataPresence = trendsDataPresence;
        }

        #endregion constructors

        #region properties

        public TrendsFamilyDO Family
        {
            get { return m_Family; }
        }

        public bool TrendsDataPresence
        {
            get { return m_TrendsDataPresence; }
        }

        public IDictionary<DateTime, TrendsSliceDO> Slices
        {
            get { return m_TrendsSlices; }
        }

        #endregion properties

        #region methods

        public void LoadTrendsSlices( IList<DataIdentifierDO> paramIds )
        {
            // Replaces the whole dictionary instead of merging, so slices from an earlier load are
            // dropped, and a reference taken earlier from Slices still points to the old
            // dictionary.
            m_TrendsSlices = m_tv.GetTrendsSlices(paramIds);
        }

        #endregion methods

        #region implementation

        /// <summary>
        /// Starts empty rather than null so that Slices can be read safely before any load.
        /// </summary>
        private IDictionary<DateTime, TrendsSliceDO> m_TrendsSlices = new Dictionary<DateTime, TrendsSliceDO>();
        private TrendsFamilyDO m_Family;
        private bool m_TrendsDataPresence;
        private TrendViewerWorkerBase m_tv;

        #endregion implementation
    }
}
