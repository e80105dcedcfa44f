/*
 * Keeps user display preferences for the trend view: a fixed-cursor flag, the track frequency
 * unit, the track sort order, and two nested groups for label options and additional-line
 * visibility. Each setting lives in a ChangeTrackingValue that starts with an explicit default.
 * Callers write through the explicit IApftvo setters, while internal code reads through internal
 * getters and subscribes through internal Changed events that forward to the wrapper. Commit
 * raises a cancellable BeforeUpdate, accepts the model's own three values, then the labels and
 * additional-lines groups, and finally raises AfterUpdate.
 */
using System;
using Zenledor.ApfTrendView.Tools;

namespace Zenledor.ApfTrendView.Model
{
    internal sealed class UserPropModel : IApftvo_UserProp, IApftvo_Update, IApftvo_UpdateEvents
    {
        /// <summary>
        /// Internal read-only view of the flag; its only writer is IApftvo_UserProp.SetFixedCursor.
        /// </summary>
        internal bool FixedCursor { get { return m_FixedCursor.Value; } }

        internal ApftvoFrequencyUnits TrackFrequencyUnit
        {
            get { return m_TrackFrequencyUnit.Value; }
        }

        internal bool TrackSortType { get { return m_TrackSortType.Value; } }

        /// <summary>
        /// Returns the concrete nested type so internal code can reach its internal getters and
        /// Changed events. The interface property below returns the same instance typed as
        /// IApftvo_LabelsProp.
        /// </summary>
        internal ApftvoLabelsProp LabelsProp
        {
            get { return m_LabelsProp; }
        }

        internal ApftvoAdditionalLinesShowing AdditionalLinesShowing
        {
            get { return m_AdditionalLinesShowing; }
        }

        /// <summary>
        /// Handlers go straight onto the wrapper's ValueChanged, so adding or removing here changes
        /// the wrapper's own subscriber list.
        /// </summary>
        internal event EventHandler<ValueChangedEventArgs<bool>> FixedCursorChanged
        {
            add { m_FixedCursor.ValueChanged += value; }
            remove { m_FixedCursor.ValueChanged -= value; }
        }

        internal event EventHandler<ValueChangedEventArgs<ApftvoFrequencyUnits>> TrackFrequencyUnitChanged
        {
            add { m_TrackFrequencyUnit.ValueChanged += value; }
            remove { m_TrackFrequencyUnit.ValueChanged -= value; }
        }

        internal event EventHandler<ValueChangedEventArgs<bool>> TrackSortTypeChanged
        {
            add { m_TrackSortType.ValueChanged += value; }
            remove { m_TrackSortType.ValueChanged -= value; }
        }

        /// <summary>
        /// Defaults are: fixed cursor off, frequency in ApftvoFrequencyUnits.Hz, and sort type
        /// true, the value SetTrackSortType receives as its ascending argument. All five fields are
        /// readonly, so the wrappers and nested groups live as long as the model, and subscriptions
        /// to them are never cut off by a replacement.
        /// </summary>
        private readonly ChangeTrackingValue<bool>                 m_FixedCursor           = new ChangeTrackingValue<bool>(false);
        private readonly ChangeTrackingValue<ApftvoFrequencyUnits> m_TrackFrequencyUnit    = new ChangeTrackingValue<ApftvoFrequencyUnits>(ApftvoFrequencyUnits.Hz);
        private readonly ChangeTrackingValue<bool>                 m_TrackSortType         = new ChangeTrackingValue<bool>(true);
        private readonly ApftvoAdditionalLinesShowing              m_AdditionalLinesShowing= new ApftvoAdditionalLinesShowing();
        private readonly ApftvoLabelsProp                          m_LabelsProp            = new ApftvoLabelsProp();
        
        #region IApftvo_UserProp Members

        IApftvo_LabelsProp IApftvo_UserProp.LabelsProp
        {
            get { return LabelsProp; }
        }

        IApftvo_AdditionalLinesShowing IApftvo_UserProp.AdditionalLinesShowing
        {
            get { return AdditionalLinesShowing; }
        }

        /// <summary>
        /// Only writes the wrapper's Value; the AcceptChanges call for it runs only in Commit.
        /// </summary>
        void IApftvo_UserProp.SetFixedCursor(bool fixedCursor)
        {
            m_FixedCursor.Value = fixedCursor;
        }

        void IApftvo_UserProp.SetTrackFrequencyUnit(ApftvoFrequencyUnits unit)
        {
            m_TrackFrequencyUnit.Value = unit;
        }

        void IApftvo_UserProp.SetTrackSortType(bool ascending)
        {
            m_TrackSortType.Value = ascending;
        }

        #endregion IApftvo_UserProp Members

        #region IApftvo_Update Members

        /// <summary>
        /// BeforeUpdate comes first, so a cancellation (thrown as an exception) stops before any
        /// AcceptChanges and leaves every value unaccepted, nested ones included. AfterUpdate runs
        /// only after all five parts have been accepted.
        /// </summary>
        void IApftvo_Update.Commit()
        {
            OnBeforeUpdate();

            m_FixedCursor.AcceptChanges();
            m_TrackFrequencyUnit.AcceptChanges();
            m_TrackSortType.AcceptChanges();

            ((IApftvo_Update) m_LabelsProp).Commit();
            ((IApftvo_Update) m_AdditionalLinesShowing).Commit();

            OnAfterUpdate();
        }

        #endregion IApftvo_Update Members

        #region IApftvo_UpdateEvents Members

        private EventHandler<CancelUpdateEventArgs> m_BeforeUpdate;

        public event EventHandler<CancelUpdateEventArgs> BeforeUpdate
        {
            add
            {
                // The lock guards the read-modify-write of Delegate.Combine. Without it, two
                // concurrent adds could each combine with the same old delegate and one handler
                // would be dropped.
                lock (this)
                {
                    m_BeforeUpdate = (EventHandler<CancelUpdateEventArgs>) Delegate.Combine(m_BeforeUpdate, value);
                }
            }
            remove
            {
                lock (this)
                {
                    m_BeforeUpdate = (EventHandler<CancelUpdateEventArgs>) Delegate.Remove(m_BeforeUpdate, value);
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
                    m_AfterUpdate = (EventHandler<UpdateEventArgs>) Delegate.Combine(m_AfterUpdate, value);
                }
            }
            remove
            {
                lock (this)
                {
                    m_AfterUpdate = (EventHandler<UpdateEventArgs>) Delegate.Remove(m_AfterUpdate, value);
                }
            }
        }

        private void OnBeforeUpdate()
        {
            // Takes a snapshot of the delegate, so the null check and the invocation see the same
            // list even if a handler unsubscribes on another thread.
            EventHandler<CancelUpdateEventArgs> beforeUpdate = m_BeforeUpdate;

            if (beforeUpdate != null)
            {
                // Every handler gets this one args object. Any of them may leave a CancelReason,
                // but it is thrown only after the whole invocation list has run, so later handlers
                // still execute.
                var e = new CancelUpdateEventArgs(ApftvoModelType.UserProp);
                beforeUpdate(this, e);

                // The exception object comes from the handler and is thrown as is, so Commit's
                // caller receives that handler's exception type.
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
                // Raised only after a commit that was not cancelled. Beyond the model type, no
                // information about which values changed is passed.
                afterUpdate(this, new UpdateEventArgs(ApftvoModelType.UserProp));
            }
        }

        #endregion IApftvo_UpdateEvents Members

        #region Nested AdditionalLinesShowing Type: ApftvoAdditionalLinesShowing

        /// <summary>
        /// Seven visibility flags, all false initially. Like the labels group, it has no
        /// BeforeUpdate or AfterUpdate of its own. UserPropModel.Commit calls its Commit after the
        /// parent's own values; calling Commit directly through IApftvo_Update skips the parent's
        /// events.
        /// </summary>
        internal class ApftvoAdditionalLinesShowing : IApftvo_AdditionalLinesShowing, IApftvo_Update
        {
            internal bool LevelLinesVisible { get { return m_LevelLinesVisible.Value; } }
            internal bool TrendApproximationLineVisible { get { return m_TrendApproximationLineVisible.Value; } }
            internal bool TrendPrognosisLineVisible { get { return m_TrendPrognosisLineVisible.Value; } }
            internal bool TrackBaseVectorVisible { get { return m_TrackBaseVectorVisible.Value; } }
            internal bool TrackDispersionCircleVisible { get { return m_TrackDispersionCircleVisible.Value; } }
            internal bool TrackDifferentialVectorVisible { get { return m_TrackDifferentialVectorVisible.Value; } }
            internal bool TrackAutoLabelsVisible { get { return m_TrackAutoLabelsVisible.Value; } }

            /// <summary>
            /// Each event forwards to the matching flag's wrapper, so a listener can react to a
            /// single flag rather than to the whole group.
            /// </summary>
            internal event EventHandler<ValueChangedEventArgs<bool>> LevelLinesVisibleChanged
            {
                add { m_LevelLinesVisible.ValueChanged += value; }
                remove { m_LevelLinesVisible.ValueChanged -= value; }
            }

            internal event EventHandler<ValueChangedEventArgs<bool>> TrendApproximationLineVisibleChanged
            {
                add { m_TrendApproximationLineVisible.ValueChanged += value; }
                remove { m_TrendApproximationLineVisible.ValueChanged -= value; }
            }

            internal event EventHandler<ValueChangedEventArgs<bool>> TrendPrognosisLineVisibleChanged
            {
                add { m_TrendPrognosisLineVisible.ValueChanged += value; }
                remove { m_TrendPrognosisLineVisible.ValueChanged -= value; }
            }

            internal event EventHandler<ValueChangedEventArgs<bool>> TrackBaseVectorVisibleChanged
            {
                add { m_TrackBaseVectorVisible.ValueChanged += value; }
                remove { m_TrackBaseVectorVisible.ValueChanged -= value; }
            }

            internal event EventHandler<ValueChangedEventArgs<bool>> TrackDispersionCircleVisibleChanged
            {
                add { m_TrackDispersionCircleVisible.ValueChanged += value; }
                remove { m_TrackDispersionCircleVisible.ValueChanged -= value; }
            }

            internal event EventHandler<ValueChangedEventArgs<bool>> TrackDifferentialVectorVisibleChanged
            {
                add { m_TrackDifferentialVectorVisible.ValueChanged += value; }
                remove { m_TrackDifferentialVectorVisible.ValueChanged -= value; }
            }

            internal event EventHandler<ValueChangedEventArgs<bool>> TrackAutoLabelsVisibleChanged
            {
                add { m_TrackAutoLabelsVisible.ValueChanged += value; }
                remove { m_TrackAutoLabelsVisible.ValueChanged -= value; }
            }

            /// <summary>
            /// All seven start false, and each is written only by its matching interface setter
            /// below.
            /// </summary>
            private readonly ChangeTrackingValue<bool> m_LevelLinesVisible               = new ChangeTrackingValue<bool>(false);
            private readonly ChangeTrackingValue<bool> m_TrendApproximationLineVisible   = new ChangeTrackingValue<bool>(false);
            private readonly ChangeTrackingValue<bool> m_TrendPrognosisLineVisible       = new ChangeTrackingValue<bool>(false);
            private readonly ChangeTrackingValue<bool> m_TrackBaseVectorVisible          = new ChangeTrackingValue<bool>(false);
            private readonly ChangeTrackingValue<bool> m_TrackDispersionCircleVisible    = new ChangeTrackingValue<bool>(false);
            private readonly ChangeTrackingValue<bool> m_TrackDifferentialVectorVisible  = new ChangeTrackingValue<bool>(false);
            private readonly ChangeTrackingValue<bool> m_TrackAutoLabelsVisible          = new ChangeTrackingValue<bool>(false);
            #region IApftvo_AdditionalLinesShowing Members

            /// <summary>
            /// Writes the Value only; AcceptChanges for it waits until this group's Commit.
            /// </summary>
            void IApftvo_AdditionalLinesShowing.SetLevelLinesVisible(bool visible)
            {
                m_LevelLinesVisible.Value = visible;
            }

            void IApftvo_AdditionalLinesShowing.SetTrendApproximationLineVisible(bool visible)
            {
                m_TrendApproximationLineVisible.Value = visible;
            }

            void IApftvo_AdditionalLinesShowing.SetTrendPrognosisLineVisible(bool visible)
            {
                m_TrendPrognosisLineVisible.Value = visible;
            }

            void IApftvo_AdditionalLinesShowing.SetTrackBaseVectorVisible(bool visible)
            {
                m_TrackBaseVectorVisible.Value = visible;
            }

            void IApftvo_AdditionalLinesShowing.SetTrackDispersionCircleVisible(bool visible)
            {
                m_TrackDispersionCircleVisible.Value = visible;
            }

            void IApftvo_AdditionalLinesShowing.SetTrackDifferentialVectorVisible(bool visible)
            {
                m_TrackDifferentialVectorVisible.Value = visible;
            }

            void IApftvo_AdditionalLinesShowing.SetTrackAutoLabelsVisible(bool visible)
            {
                m_TrackAutoLabelsVisible.Value = visible;
            }

            #endregion IApftvo_AdditionalLinesShowing Members

            #region IApftvo_Update Members

            /// <summary>
            /// Lists every flag in the group. A flag added to this class must also be accepted
            /// here, or no commit will ever accept it.
            /// </summary>
            void IApftvo_Update.Commit()
            {
                m_LevelLinesVisible.AcceptChanges();
                m_TrendApproximationLineVisible.AcceptChanges();
                m_TrendPrognosisLineVisible.AcceptChanges();
                m_TrackBaseVectorVisible.AcceptChanges();
                m_TrackDispersionCircleVisible.AcceptChanges();
                m_TrackDifferentialVectorVisible.AcceptChanges();
                m_TrackAutoLabelsVisible.AcceptChanges();
            }

            #endregion IApftvo_Update Members
        }

        #endregion

        #region Nested LabelsProp Type: ApftvoLabelsProp

        /// <summary>
        /// Label options: Direction starts true, ValueVisible true and ArgumentVisible false.
        /// SetDirection names its argument vertical, so true is what it receives for vertical.
        /// </summary>
        internal class ApftvoLabelsProp : IApftvo_LabelsProp, IApftvo_Update
        {
            internal bool Direction { get { return m_Direction.Value; } }
            internal bool ValueVisible { get { return m_ValueVisible.Value; } }
            internal bool ArgumentVisible { get { return m_ArgumentVisible.Value; } }

            internal event EventHandler<ValueChangedEventArgs<bool>> DirectionChanged
            {
                add { m_Direction.ValueChanged += value; }
                remove { m_Direction.ValueChanged -= value; }
            }

            internal event EventHandler<ValueChangedEventArgs<bool>> ValueVisibleChanged
            {
                add { m_ValueVisible.ValueChanged += value; }
                remove { m_ValueVisible.ValueChanged -= value; }
            }

            internal event EventHandler<ValueChangedEventArgs<bool>> ArgumentVisibleChanged
            {
                add { m_ArgumentVisible.ValueChanged += value; }
                remove { m_ArgumentVisible.ValueChanged -= value; }
            }

            /// <summary>
            /// These defaults hold until the matching setter writes a new Value.
            /// </summary>
            private readonly ChangeTrackingValue<bool> m_Direction       = new ChangeTrackingValue<bool>(true);
            private readonly ChangeTrackingValue<bool> m_ValueVisible    = new ChangeTrackingValue<bool>(true);
            private readonly ChangeTrackingValue<bool> m_ArgumentVisible = new ChangeTrackingValue<bool>(false);
            #region IApftvo_LabelsProp Members

            /// <summary>
            /// Only sets the wrapper's Value; the change is accepted when this group's Commit runs.
            /// </summary>
            void IApftvo_LabelsProp.SetDirection(bool vertical)
            {
                m_Direction.Value = vertical;
            }

            void IApftvo_LabelsProp.SetValueVisible(bool visible)
            {
                m_ValueVisible.Value = visible;
            }

            void IApftvo_LabelsProp.SetArgumentVisible(bool visible)
            {
                m_ArgumentVisible.Value = visible;
            }

            #endregion IApftvo_LabelsProp Members

            #region IApftvo_Update Members

            /// <summary>
            /// UserPropModel.Commit reaches the label options only through this method, so any new
            /// option must be accepted here as well.
            /// </summary>
            void IApftvo_Update.Commit()
            {
                m_Direction.AcceptChanges();
                m_ValueVisible.AcceptChanges();
                m_ArgumentVisible.AcceptChanges();
            }

            #endregion IApftvo_Update Members
        }

        #endregion
    }
}
