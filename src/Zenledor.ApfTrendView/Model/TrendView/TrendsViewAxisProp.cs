/*
 * Holds the axis color, text color, text height and scaling color as change-tracked values behind
 * IApftvo_TrendsViewAxisProp. Each interface setter writes into its ChangeTrackingValue wrapper.
 * Each internal …Changed event passes subscriptions straight to that wrapper's ValueChanged, so
 * this class raises nothing itself and the wrapper decides when listeners hear of a change.
 * Commit, reached through IApftvo_Update, calls AcceptChanges on all four wrappers.
 */
using Zenledor.ApfTrendView.Tools;
using System.Drawing;

namespace Zenledor.ApfTrendView.Model.TrendView
{
    internal sealed class TrendsViewAxisProp : IApftvo_TrendsViewAxisProp, IApftvo_Update
	{

		private ChangeTrackingValue<Color> m_AxisColor = new ChangeTrackingValue<Color>();
		private ChangeTrackingValue<Color> m_TextColor = new ChangeTrackingValue<Color>();
		/// <summary>
		/// Text height is a plain int, and no range is checked in this class.
		/// </summary>
		private ChangeTrackingValue<int> m_TextHeight = new ChangeTrackingValue<int>();
		private ChangeTrackingValue<Color> m_ScalingColor = new ChangeTrackingValue<Color>();

        #region IApftvo_TrendsViewAxisProp Members

        /// <summary>
        /// Implemented explicitly, so these properties can be read or set only through an
        /// IApftvo_TrendsViewAxisProp reference.
        /// </summary>
        Color IApftvo_TrendsViewAxisProp.AxisColor
        {
            get
            {
                return m_AxisColor.Value;
            }
            set
            {
                m_AxisColor.Value = value;
            }

        }

        Color IApftvo_TrendsViewAxisProp.TextColor
        {
            get
            {
                return m_TextColor.Value;
            }
            set
            {
                m_TextColor.Value = value;
            }
        }

        int IApftvo_TrendsViewAxisProp.TextHeight
        {
            get
            {
                return m_TextHeight.Value;
            }
            set
            {
                m_TextHeight.Value = value;
            }
        }

        Color IApftvo_TrendsViewAxisProp.ScalingColor
        {
            get
            {
                return m_ScalingColor.Value;
            }
            set
            {
                m_ScalingColor.Value = value;
            }
        }

        #endregion

        #region IApftvo_Update Members

        /// <summary>
        /// A newly added tracked field also needs its own AcceptChanges call here, or Commit skips
        /// it.
        /// </summary>
        void IApftvo_Update.Commit()
        {
            m_AxisColor.AcceptChanges();
            m_TextColor.AcceptChanges();
            m_TextHeight.AcceptChanges();
            m_ScalingColor.AcceptChanges();
        }

        #endregion

        #region Property change events

        /// <summary>
        /// No backing delegate lives in this class. Removing a handler must pass the same delegate
        /// that was added, so the wrapper can find it.
        /// </summary>
        internal event System.EventHandler<ValueChangedEventArgs<System.Drawing.Color>> AxisColorChanged
        {
            add { m_AxisColor.ValueChanged += value; }
            remove { m_AxisColor.ValueChanged -= value; }
        }

        internal event System.EventHandler<ValueChangedEventArgs<System.Drawing.Color>> TextColorChanged
        {
            add { m_TextColor.ValueChanged += value; }
            remove { m_TextColor.ValueChanged -= value; }
        }

        internal event System.EventHandler<ValueChangedEventArgs<System.Int32>> TextHeightChanged
        {
            add { m_TextHeight.ValueChanged += value; }
            remove { m_TextHeight.ValueChanged -= value; }
        }

        internal event System.EventHandler<ValueChangedEventArgs<System.Drawing.Color>> ScalingColorChanged
        {
            add { m_ScalingColor.ValueChanged += value; }
            remove { m_ScalingColor.ValueChanged -= value; }
        }

        #endregion
    }
}
