/*
 * Holds the trends-view cursor flags as three change-tracked booleans. The interface setters only
 * stage a value, and the getters return the last committed one. Commit accepts the three flags in
 * turn, so each staged flag raises its change event in that order. The internal events store no
 * handlers themselves; they forward subscriptions to the tracked values.
 */
using System;

using Zenledor.ApfTrendView.Tools;

namespace Zenledor.ApfTrendView.Model.TrendView
{
    /// <summary>
    /// Модель свойств визуализации курсора в программе визуализации трендов.
    /// </summary>
    /// <seealso cref="IApftvo_TrendsViewCursorProp"/>
    /// <seealso cref="IApftvo_Update"/>
    sealed internal class TrendsViewCursorProp : IApftvo_TrendsViewCursorProp, IApftvo_Update
    {
        #region IApftvo_TrendsViewCursorProp Members

        bool IApftvo_TrendsViewCursorProp.ShowCursor
        {
            [System.Diagnostics.DebuggerStepThrough()]
            get { return m_ShowCursor.Value; }

            [System.Diagnostics.DebuggerStepThrough()]
            set { m_ShowCursor.Value = value; }
        }

        bool IApftvo_TrendsViewCursorProp.FixedCursor
        {
            [System.Diagnostics.DebuggerStepThrough()]
            get { return m_FixedCursor.Value; }

            [System.Diagnostics.DebuggerStepThrough()]
            set { m_FixedCursor.Value = value; }
        }

        bool IApftvo_TrendsViewCursorProp.ShowCursorLabels
        {
            [System.Diagnostics.DebuggerStepThrough()]
            get { return m_ShowCursorLabels.Value; }

            [System.Diagnostics.DebuggerStepThrough()]
            set { m_ShowCursorLabels.Value = value; }
        }

        /// <summary>
        /// Unlike TrendsViewDevUserProp, no BeforeUpdate or AfterUpdate events surround this
        /// commit, so nothing can veto it. A staged flag fires ValueChanged here even when the
        /// staged value equals the old one.
        /// </summary>
        void IApftvo_Update.Commit()
        {
            m_ShowCursor.AcceptChanges();
            m_FixedCursor.AcceptChanges();
            m_ShowCursorLabels.AcceptChanges();
        }

        #endregion IApftvo_TrendsViewCursorProp Members

        #region Cursor Properties

        /// <summary>
        /// Handlers are attached to the tracked value itself, so the sender they receive is that
        /// ChangeTrackingValue&lt;bool&gt; and not this model.
        /// </summary>
        internal event EventHandler<ValueChangedEventArgs<bool>> ShowCursorChanged
        {
            [System.Diagnostics.DebuggerStepThrough()]
            add
            {
                m_ShowCursor.ValueChanged += value;
            }

            [System.Diagnostics.DebuggerStepThrough()]
            remove
            {
                m_ShowCursor.ValueChanged -= value;
            }
        }

        internal event EventHandler<ValueChangedEventArgs<bool>> FixedCursorChanged
        {
            [System.Diagnostics.DebuggerStepThrough()]
            add
            {
                m_FixedCursor.ValueChanged += value;
            }

            [System.Diagnostics.DebuggerStepThrough()]
            remove
            {
                m_FixedCursor.ValueChanged -= value;
            }
        }

        internal event EventHandler<ValueChangedEventArgs<bool>> ShowCursorLabelsChanged
        {
            [System.Diagnostics.DebuggerStepThrough()]
            add
            {
                m_ShowCursorLabels.ValueChanged += value;
            }

            [System.Diagnostics.DebuggerStepThrough()]
            remove
            {
                m_ShowCursorLabels.ValueChanged -= value;
            }
        }

        #endregion Cursor Properties

        /// <summary>
        /// Each flag starts at false, the default of bool, with nothing staged.
        /// </summary>
        private ChangeTrackingValue<bool> m_ShowCursor = new ChangeTrackingValue<bool>();
        private ChangeTrackingValue<bool> m_FixedCursor = new ChangeTrackingValue<bool>();
        private ChangeTrackingValue<bool> m_ShowCursorLabels = new ChangeTrackingValue<bool>();
    }
}
