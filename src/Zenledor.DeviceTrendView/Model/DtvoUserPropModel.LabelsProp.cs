/*
 * Holds three label settings for the trend view, each in a ChangeTrackingValue<bool>: the
 * direction flag, where true means vertical per the setter's parameter, and whether the value and
 * the argument are shown. The setters reached through IDtvo_LabelsProp only assign the wrapped
 * Value, and IDtvo_Update.Commit accepts all three. The internal getters and events read from and
 * forward to the same fields, and the parent DtvoUserPropModel commits this object from its own
 * Commit.
 */
using System;
using Zenledor.ApfTrendView.Tools;

namespace Zenledor.DeviceTrendView.Model
{
    internal sealed partial class DtvoUserPropModel
    {
        internal class DtvoLabelsProp : IDtvo_LabelsProp, IDtvo_Update
        {
            /// <summary>
            /// The defaults are vertical labels, with the value shown and the argument hidden.
            /// </summary>
            private readonly ChangeTrackingValue<bool> m_Direction = new ChangeTrackingValue<bool>(true);
            private readonly ChangeTrackingValue<bool> m_ValueVisible = new ChangeTrackingValue<bool>(true);
            private readonly ChangeTrackingValue<bool> m_ArgumentVisible = new ChangeTrackingValue<bool>(false);

            #region IDtvo_LabelsProp
            void IDtvo_LabelsProp.SetDirection(bool vertical)
            {
                m_Direction.Value = vertical;
            }

            void IDtvo_LabelsProp.SetValueVisible(bool visible)
            {
                m_ValueVisible.Value = visible;
            }

            void IDtvo_LabelsProp.SetArgumentVisible(bool visible)
            {
                m_ArgumentVisible.Value = visible;
            }
            #endregion

            #region IDtvo_Update
            /// <summary>
            /// The parent's Commit calls this after accepting its own three values and before
            /// committing DtvoAdditionalLinesShowing; this method raises no update events of its
            /// own.
            /// </summary>
            void IDtvo_Update.Commit()
            {
                //Если есть незафиксированные изменения, зафиксируем их
                m_Direction.AcceptChanges();
                m_ValueVisible.AcceptChanges();
                m_ArgumentVisible.AcceptChanges();
            }
            #endregion //IDtvo_Update

            #region Your code: properties, methods and other
            /// <summary>
            /// Direction is a bool where true means vertical, as set through
            /// SetDirection(vertical). Any other orientation would need a different type here and
            /// in the interface.
            /// </summary>
            internal bool Direction
            {
                get { return m_Direction.Value; }
            }

            internal bool ValueVisible
            {
                get { return m_ValueVisible.Value; }
            }

            internal bool ArgumentVisible
            {
                get { return m_ArgumentVisible.Value; }
            }

            #region DrawObjectsChanged Event

            /// <summary>
            /// Subscription is forwarded to the wrapped value's ValueChanged, so the wrapped value
            /// raises this event, not this class.
            /// </summary>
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
            #endregion //DrawObjectsChanged Event
            #endregion //Your code: properties, methods and other
        }
    }
}
