/*
 * Holds the on/off flags for seven optional overlays of the trend view. Each flag lives in its own
 * ChangeTrackingValue<bool>, and every flag starts false. Writers use the
 * IDtvo_AdditionalLinesShowing setters, which only assign the wrapped Value. Readers use the
 * internal getters or subscribe to the per-flag change events, whose handlers attach directly to
 * the wrapped value. IDtvo_Update.Commit calls AcceptChanges on every flag, and the enclosing
 * DtvoUserPropModel runs it from its own Commit, between its BeforeUpdate and AfterUpdate events.
 */
using System;
using Zenledor.ApfTrendView.Tools;

namespace Zenledor.DeviceTrendView.Model
{
    internal sealed partial class DtvoUserPropModel
    {
        /// <summary>
        /// The setters are explicit interface members, so code holding this concrete type sees only
        /// read-only properties and must cast to IDtvo_AdditionalLinesShowing to change a flag.
        /// </summary>
        internal class DtvoAdditionalLinesShowing : IDtvo_AdditionalLinesShowing, IDtvo_Update
        {
            /// <summary>
            /// Each field is readonly and created here, so handlers attached through the events
            /// below stay bound to the same wrapped instance for the object's lifetime; all seven
            /// flags start hidden (false).
            /// </summary>
            private readonly ChangeTrackingValue<bool> m_LevelLinesVisible = new ChangeTrackingValue<bool>(false);
            private readonly ChangeTrackingValue<bool> m_TrendApproximationLineVisible = new ChangeTrackingValue<bool>(false);
            private readonly ChangeTrackingValue<bool> m_TrendPrognosisLineVisible = new ChangeTrackingValue<bool>(false);
            private readonly ChangeTrackingValue<bool> m_TrackBaseVectorVisible = new ChangeTrackingValue<bool>(false);
            private readonly ChangeTrackingValue<bool> m_TrackDispersionCircleVisible = new ChangeTrackingValue<bool>(false);
            private readonly ChangeTrackingValue<bool> m_TrackDifferentialVectorVisible = new ChangeTrackingValue<bool>(false);
            private readonly ChangeTrackingValue<bool> m_TrackAutoLabelsVisible = new ChangeTrackingValue<bool>(false);

            #region IDtvo_AdditionalLinesShowing
            /// <summary>
            /// Like the other six setters, this one only stores the new flag; within this class
            /// AcceptChanges is called only from Commit.
            /// </summary>
            void IDtvo_AdditionalLinesShowing.SetLevelLinesVisible(bool visible)
            {
                m_LevelLinesVisible.Value = visible;
            }

            void IDtvo_AdditionalLinesShowing.SetTrendApproximationLineVisible(bool visible)
            {
                m_TrendApproximationLineVisible.Value = visible;
            }

            void IDtvo_AdditionalLinesShowing.SetTrendPrognosisLineVisible(bool visible)
            {
                m_TrendPrognosisLineVisible.Value = visible;
            }

            void IDtvo_AdditionalLinesShowing.SetTrackBaseVectorVisible(bool visible)
            {
                m_TrackBaseVectorVisible.Value = visible;
            }

            void IDtvo_AdditionalLinesShowing.SetTrackDispersionCircleVisible(bool visible)
            {
                m_TrackDispersionCircleVisible.Value = visible;
            }

            void IDtvo_AdditionalLinesShowing.SetTrackDifferentialVectorVisible(bool visible)
            {
                m_TrackDifferentialVectorVisible.Value = visible;
            }

            void IDtvo_AdditionalLinesShowing.SetTrackAutoLabelsVisible(bool visible)
            {
                m_TrackAutoLabelsVisible.Value = visible;
            }
            #endregion

            #region IDtvo_Update
            /// <summary>
            /// Accepts all seven flags in a fixed order. It raises no update events itself; when
            /// the parent model commits, this runs after the parent has accepted its own values and
            /// after the labels group.
            /// </summary>
            void IDtvo_Update.Commit()
            {
                //Если есть незафиксированные изменения, зафиксируем их
                m_LevelLinesVisible.AcceptChanges();
                m_TrendApproximationLineVisible.AcceptChanges();
                m_TrendPrognosisLineVisible.AcceptChanges();
                m_TrackBaseVectorVisible.AcceptChanges();
                m_TrackDispersionCircleVisible.AcceptChanges();
                m_TrackDifferentialVectorVisible.AcceptChanges();
                // A flag added to this class needs its own AcceptChanges call here, because Commit
                // is the only place in this class where pending values are accepted.
                m_TrackAutoLabelsVisible.AcceptChanges();
            }
            #endregion //IDtvo_Update

            #region Your code: properties, methods and other
            /// <summary>
            /// Each getter returns the wrapped Value as it currently stands; nothing here checks
            /// whether that value has been committed.
            /// </summary>
            internal bool LevelLinesVisible
            {
                get { return m_LevelLinesVisible.Value; }
            }

            internal bool TrendApproximationLineVisible
            {
                get { return m_TrendApproximationLineVisible.Value; }
            }

            internal bool TrendPrognosisLineVisible
            {
                get { return m_TrendPrognosisLineVisible.Value; }
            }

            internal bool TrackBaseVectorVisible
            {
                get { return m_TrackBaseVectorVisible.Value; }
            }

            internal bool TrackDispersionCircleVisible
            {
                get { return m_TrackDispersionCircleVisible.Value; }
            }

            internal bool TrackDifferentialVectorVisible
            {
                get { return m_TrackDifferentialVectorVisible.Value; }
            }

            internal bool TrackAutoLabelsVisible
            {
                get { return m_TrackAutoLabelsVisible.Value; }
            }
            #region DrawObjectsChanged Event

            /// <summary>
            /// The custom add and remove forward the handler to the wrapped value's ValueChanged,
            /// so this class keeps no delegate of its own. Unsubscribing needs the same delegate
            /// instance that was added.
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

            /// <summary>
            /// Each event is tied only to the field of the same name. Adding a flag means adding a
            /// field, a setter, a Commit line, a getter and an event like this one.
            /// </summary>
            internal event EventHandler<ValueChangedEventArgs<bool>> TrackAutoLabelsVisibleChanged
            {
                add { m_TrackAutoLabelsVisible.ValueChanged += value; }
                remove { m_TrackAutoLabelsVisible.ValueChanged -= value; }
            }
            #endregion //DrawObjectsChanged Event
            #endregion //Your code: properties, methods and other
        }
    }
}
