/*
 * Holds the two list-box options for showing unchecked continuous and unchecked discrete trends,
 * each in a ChangeTrackingValue read and written through the interface. Internal events forward
 * subscriptions to each wrapper's ValueChanged, and Commit accepts both values in one step.
 */
using System;
using Zenledor.ApfTrendView.Tools;
using Zenledor.Astd_TndDO;


namespace Zenledor.ApfTrendView.Model.TrendView
{
    internal sealed class TrendsViewListBoxProp : IApftvo_TrendsViewListBoxProp, IApftvo_Update
    {
        /// <summary>
        /// Built with the wrappers' parameterless constructors, so both flags hold the wrapper's
        /// default until TrendsViewUserProp loads the control's values.
        /// </summary>
        private ChangeTrackingValue<bool> m_ShowUncheckedContinueTrends = new ChangeTrackingValue<bool>();
        private ChangeTrackingValue<bool> m_ShowUncheckedDiscreteTrends = new ChangeTrackingValue<bool>();

        internal event EventHandler<ValueChangedEventArgs<bool>> ShowUncheckedContinueTrendsChanged
        {
            add { m_ShowUncheckedContinueTrends.ValueChanged += value; }
            remove { m_ShowUncheckedContinueTrends.ValueChanged -= value; }
        }

        internal event EventHandler<ValueChangedEventArgs<bool>> ShowUncheckedDiscreteTrendsChanged
        {
            add { m_ShowUncheckedDiscreteTrends.ValueChanged += value; }
            remove { m_ShowUncheckedDiscreteTrends.ValueChanged -= value; }
        }

        #region IApftvo_TrendsViewListBoxProp members

        bool IApftvo_TrendsViewListBoxProp.ShowUncheckedContinueTrends
        {
            get { return m_ShowUncheckedContinueTrends.Value; }
            set { m_ShowUncheckedContinueTrends.Value = value; }
        }

        bool IApftvo_TrendsViewListBoxProp.ShowUncheckedDiscreteTrends
        {
            get { return m_ShowUncheckedDiscreteTrends.Value; }
            set { m_ShowUncheckedDiscreteTrends.Value = value; }
        }

        #endregion IApftvo_TrendsViewListBoxProp members

        #region IApftvo_Update Members

        /// <summary>
        /// Accepts the continue flag, then the discrete one. Neither step raises BeforeUpdate or
        /// AfterUpdate; only the owning TrendsViewUserProp does that.
        /// </summary>
        void IApftvo_Update.Commit()
        {
            m_ShowUncheckedContinueTrends.AcceptChanges();
            m_ShowUncheckedDiscreteTrends.AcceptChanges();
        }

        #endregion IApftvo_Update Members
    }
}
