/*
 * Root of the user-preference model. It owns the label and additional-line groups plus three
 * values of its own (fixed cursor, track frequency unit and track sort order), all wrapped in
 * ChangeTrackingValue. Changes arrive through the IDtvo_UserProp setters and are accepted in one
 * IDtvo_Update.Commit. That Commit first raises BeforeUpdate, where a handler may veto by setting
 * CancelReason, then accepts its own values and the two child groups, and finally raises
 * AfterUpdate. Both update events carry DtvoModelType.UserProp.
 */
using System;
using Zenledor.ApfTrendView.Tools;

namespace Zenledor.DeviceTrendView.Model
{
    internal sealed partial class DtvoUserPropModel : IDtvo_UserProp, IDtvo_Update, IDtvo_UpdateEvents
    {
        /// <summary>
        /// The child groups are created once and never replaced, so references handed out through
        /// LabelsProp and AdditionalLinesShowing stay the same for the model's lifetime.
        /// </summary>
        private readonly DtvoLabelsProp m_LabelsProp = new DtvoLabelsProp();
        private readonly DtvoAdditionalLinesShowing m_AdditionalLinesShowing = new DtvoAdditionalLinesShowing();
        private readonly ChangeTrackingValue<bool> m_FixedCursor = new ChangeTrackingValue<bool>(false);
        private readonly ChangeTrackingValue<DtvoFrequencyUnits> m_TrackFrequencyUnit = new ChangeTrackingValue<DtvoFrequencyUnits>(DtvoFrequencyUnits.Hz);
        /// <summary>
        /// true means ascending, matching SetTrackSortType's parameter name.
        /// </summary>
        private readonly ChangeTrackingValue<bool> m_TrackSortType = new ChangeTrackingValue<bool>(true);

        #region IDtvo_UserProp
        IDtvo_LabelsProp IDtvo_UserProp.LabelsProp
        {
            get { return LabelsProp; }
        }

        IDtvo_AdditionalLinesShowing IDtvo_UserProp.AdditionalLinesShowing
        {
            get { return AdditionalLinesShowing; }
        }

        void IDtvo_UserProp.SetFixedCursor(bool fixedCursor)
        {
            m_FixedCursor.Value = fixedCursor;
        }

        void IDtvo_UserProp.SetTrackFrequencyUnit(DtvoFrequencyUnits unit)
        {
            m_TrackFrequencyUnit.Value = unit;
        }

        void IDtvo_UserProp.SetTrackSortType(bool ascending)
        {
            m_TrackSortType.Value = ascending;
        }
        #endregion

        #region IDtvo_Update
        /// <summary>
        /// If a BeforeUpdate handler cancels, the throw happens before any AcceptChanges call, so
        /// no value in this model or its children is accepted and AfterUpdate is not raised.
        /// </summary>
        void IDtvo_Update.Commit()
        {
            OnBeforeUpdate();

            m_FixedCursor.AcceptChanges();
            m_TrackFrequencyUnit.AcceptChanges();
            m_TrackSortType.AcceptChanges();

            ((IDtvo_Update)m_LabelsProp).Commit();
            ((IDtvo_Update)m_AdditionalLinesShowing).Commit();

            // AfterUpdate is raised only after every AcceptChanges call in this model and both
            // children has returned.
            OnAfterUpdate();
        }
        #endregion //IDtvo_Update

        #region IDtvo_UpdateEvents
        #region BeforeUpdate
        private EventHandler<CancelUpdateEventArgs> m_BeforeUpdate;

        public event EventHandler<CancelUpdateEventArgs> BeforeUpdate
        {
            // MethodImplOptions.Synchronized locks the instance during add and remove, so
            // concurrent subscriptions do not interleave inside the read-combine-write of += and
            // -=.
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add { m_BeforeUpdate += value; }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove { m_BeforeUpdate -= value; }
        }

        private void OnBeforeUpdate()
        {
            // The delegate is copied to a local first, so a handler removed on another thread
            // between the null check and the call cannot cause a NullReferenceException.
            var beforeUpdate = m_BeforeUpdate;
            if (beforeUpdate != null)
            {
                // One args object is shared by every handler in the invocation list, so
                // CancelReason holds whatever the last handler to touch it left. For example, if
                // the first handler sets an exception and the second sets it back to null, the
                // update goes ahead.
                var args = new CancelUpdateEventArgs(DtvoModelType.UserProp);
                beforeUpdate(this, args);

                // The exception object the handler supplied is thrown as is, out of Commit, to
                // whoever called it.
                if (args.CancelReason != null)
                    throw args.CancelReason;
            }
        }
        #endregion //BeforeUpdate

        #region AfterUpdate
        private EventHandler<UpdateEventArgs> m_AfterUpdate;

        public event EventHandler<UpdateEventArgs> AfterUpdate
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add { m_AfterUpdate += value; }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove { m_AfterUpdate -= value; }
        }

        private void OnAfterUpdate()
        {
            // This uses the same local copy as OnBeforeUpdate; AfterUpdate has no cancel path.
            var afterUpdate = m_AfterUpdate;
            if (afterUpdate != null)
                afterUpdate(this, new UpdateEventArgs(DtvoModelType.UserProp));
        }
        #endregion //AfterUpdate
        #endregion //IDtvo_UpdateEvents

        #region Your code: properties, methods and other
        /// <summary>
        /// Exposes the concrete child so internal code can read its getters and subscribe to its
        /// events; changing its values still goes through the IDtvo_LabelsProp interface.
        /// </summary>
        internal DtvoLabelsProp LabelsProp
        {
            get { return m_LabelsProp; }
        }

        internal DtvoAdditionalLinesShowing AdditionalLinesShowing
        {
            get { return m_AdditionalLinesShowing; }
        }

        internal bool FixedCursor
        {
            get { return m_FixedCursor.Value; }
        }

        internal DtvoFrequencyUnits TrackFrequencyUnit
        {
            get { return m_TrackFrequencyUnit.Value; }
        }

        internal bool TrackSortType
        {
            get { return m_TrackSortType.Value; }
        }

        /// <summary>
        /// These events forward directly to the wrapped values, like the children's events.
        /// BeforeUpdate and AfterUpdate differ because they keep their own delegate fields.
        /// </summary>
        internal event EventHandler<ValueChangedEventArgs<bool>> FixedCursorChanged
        {
            add { m_FixedCursor.ValueChanged += value; }
            remove { m_FixedCursor.ValueChanged -= value; }
        }

        internal event EventHandler<ValueChangedEventArgs<DtvoFrequencyUnits>> TrackFrequencyUnitChanged
        {
            add { m_TrackFrequencyUnit.ValueChanged += value; }
            remove { m_TrackFrequencyUnit.ValueChanged -= value; }
        }

        internal event EventHandler<ValueChangedEventArgs<bool>> TrackSortTypeChanged
        {
            add { m_TrackSortType.ValueChanged += value; }
            remove { m_TrackSortType.ValueChanged -= value; }
        }
        #endregion //Your code: properties, methods and other
    }
}
