/*
 * Mirrors a control's user properties into three child groups (layout, list box and cursor) and
 * commits them as one update. Initialize stores the control's ITrendsViewUserProp, copies its
 * current values into the children and then runs Commit, so it must precede any direct call to
 * LoadValuesFromControl. Commit raises BeforeUpdate, where a handler can cancel by supplying an
 * exception, then commits each child in turn and raises AfterUpdate.
 */
using System;
using Zenledor.ApfTrendView.Tools;
using Zenledor.Astd_TndDO;

namespace Zenledor.ApfTrendView.Model.TrendView
{
    internal sealed class TrendsViewUserProp : IApftvo_TrendsViewUserProp, IApftvo_Update, IApftvo_UpdateEvents
    {
        #region IApftvo_TrendsViewUserProp members

        /// <summary>
        /// Always returns true. A null argument makes the first property read inside
        /// SetDefaultValues throw. Handlers already attached to BeforeUpdate or AfterUpdate before
        /// this call receive the initial commit.
        /// </summary>
        public bool Initialize(ITrendsViewUserProp trendsViewUserProp)
        {
            m_TrendsViewUserProp = trendsViewUserProp;
            SetDefaultValues();
            return true;
        }

        public void _Finalize()
        {
        }

        /// <summary>
        /// The children are created once with the object and nothing here replaces them, so the
        /// references returned by Layout, ListBox and Cursor stay the live instances across
        /// Initialize and every commit.
        /// </summary>
        private TrendsViewLayout m_Layout = new TrendsViewLayout();
        private TrendsViewListBoxProp m_ListBox = new TrendsViewListBoxProp();
        private TrendsViewCursorProp m_Cursor = new TrendsViewCursorProp();
        #endregion IApftvo_TrendsViewUserProp members

        #region IApftvo_TrendsViewUserProp Members

        IApftvo_TrendsViewLayout IApftvo_TrendsViewUserProp.Layout
        {
            get { return m_Layout; }
        }

        IApftvo_TrendsViewListBoxProp IApftvo_TrendsViewUserProp.ListBox
        {
            get { return m_ListBox; }
        }

        IApftvo_TrendsViewCursorProp IApftvo_TrendsViewUserProp.Cursor
        {
            get { return m_Cursor; }
        }

        #endregion IApftvo_TrendsViewUserProp Members

        #region IApftvo_Update Members

        /// <summary>
        /// The children commit only if no BeforeUpdate handler cancels. When one does, the thrown
        /// exception leaves all three groups unaccepted and AfterUpdate is not raised.
        /// </summary>
        void IApftvo_Update.Commit()
        {
            OnBeforeUpdate();

            ((IApftvo_Update)m_Layout).Commit();
            ((IApftvo_Update)m_ListBox).Commit();
            ((IApftvo_Update)m_Cursor).Commit();

            OnAfterUpdate();
        }

        #endregion IApftvo_Update Members

        #region IApftvo_UpdateEvents Members

        private EventHandler<CancelUpdateEventArgs> m_BeforeUpdate;

        public event EventHandler<CancelUpdateEventArgs> BeforeUpdate
        {
            add
            {
                // The lock serialises Delegate.Combine and Remove on this instance, so two threads
                // subscribing at once cannot lose a handler.
                lock (this)
                {
                    m_BeforeUpdate = (EventHandler<CancelUpdateEventArgs>)Delegate.Combine(m_BeforeUpdate, value);
                }
            }
            remove
            {
                lock (this)
                {
                    m_BeforeUpdate = (EventHandler<CancelUpdateEventArgs>)Delegate.Remove(m_BeforeUpdate, value);
                }
            }
        }

        private EventHandler<UpdateEventArgs> m_AfterUpdate;

        public event EventHandler<UpdateEventArgs> AfterUpdate
        {
            add
            {
                lock (this)
                {
                    m_AfterUpdate = (EventHandler<UpdateEventArgs>)Delegate.Combine(m_AfterUpdate, value);
                }
            }
            remove
            {
                lock (this)
                {
                    m_AfterUpdate = (EventHandler<UpdateEventArgs>)Delegate.Remove(m_AfterUpdate, value);
                }
            }
        }

        private void OnBeforeUpdate()
        {
            // Copying to a local means that a handler removed on another thread between the null
            // check and the call cannot leave a null delegate to invoke.
            EventHandler<CancelUpdateEventArgs> beforeUpdate = m_BeforeUpdate;

            if (beforeUpdate != null)
            {
                var e = new CancelUpdateEventArgs(ApftvoModelType.UserProp);
                // All handlers share one args object, and the cancel reason is checked only after
                // every handler in the list has run.
                beforeUpdate(this, e);

                if (e.CancelReason != null)
                {
                    throw e.CancelReason;
                }
            }
        }

        private void OnAfterUpdate()
        {
            EventHandler<UpdateEventArgs> afterUpdate = m_AfterUpdate;

            if (afterUpdate != null)
            {
                afterUpdate(this, new UpdateEventArgs(ApftvoModelType.UserProp));
            }
        }

        #endregion IApftvo_UpdateEvents Members

        #region methods

        /// <summary>
        /// Copies eight values from the control: three layout, two list-box and three cursor
        /// settings. Writes go through the children's interfaces, the same path external callers
        /// use. Nothing here calls Commit, so a direct caller must commit afterwards. It needs
        /// Initialize first, because m_TrendsViewUserProp is null until then.
        /// </summary>
        public void LoadValuesFromControl()
        {
            IApftvo_TrendsViewLayout l = m_Layout;
            l.PanelsLayout = m_TrendsViewUserProp.Layout.PanelsLayout;
            l.ShowDiscreteTrends = m_TrendsViewUserProp.Layout.ShowDiscreteTrends;
            l.ShowHistogram = m_TrendsViewUserProp.Layout.ShowHistogram;

            IApftvo_TrendsViewListBoxProp o = m_ListBox;
            o.ShowUncheckedContinueTrends = m_TrendsViewUserProp.ListBox.ShowUncheckedContinueTrends;
            o.ShowUncheckedDiscreteTrends = m_TrendsViewUserProp.ListBox.ShowUncheckedDiscreteTrends;

            IApftvo_TrendsViewCursorProp cur = m_Cursor;
            cur.ShowCursor = m_TrendsViewUserProp.Cursor.ShowCursor;
            cur.FixedCursor = m_TrendsViewUserProp.Cursor.FixedCursor;
            cur.ShowCursorLabels = m_TrendsViewUserProp.Cursor.ShowCursorLabels;
        }

        /// <summary>
        /// Values are loaded before the commit, so AcceptChanges accepts the control's values
        /// rather than the wrappers' defaults.
        /// </summary>
        private void SetDefaultValues()
        {
            LoadValuesFromControl();
            ((IApftvo_Update)this).Commit();
        }

        #endregion

        #region member fields

        private ITrendsViewUserProp m_TrendsViewUserProp;

        #endregion
    }
}
