/*
 * Holds the label text color, back color, transparency flag and text height as change-tracked
 * values behind IApftvo_TrendsViewLabelProp. Each setter writes into its ChangeTrackingValue
 * wrapper. Each internal …Changed event passes subscriptions straight to that wrapper, so
 * notification timing is the wrapper's. Commit, available only through IApftvo_Update, calls
 * AcceptChanges on all four wrappers in turn.
 */
using Zenledor.ApfTrendView.Tools;
using System.Drawing;

namespace Zenledor.ApfTrendView.Model.TrendView
{
    internal sealed class TrendsViewLabelProp : IApftvo_TrendsViewLabelProp, IApftvo_Update
	{
		private ChangeTrackingValue<Color> m_TextColor = new ChangeTrackingValue<Color>();
		private ChangeTrackingValue<Color> m_BackColor = new ChangeTrackingValue<Color>();
		/// <summary>
		/// Transparent is stored independently of BackColor, and nothing here ties the two
		/// together.
		/// </summary>
		private ChangeTrackingValue<bool> m_Transparent = new ChangeTrackingValue<bool>();
		private ChangeTrackingValue<int> m_TextHeight = new ChangeTrackingValue<int>();


        #region IApftvo_TrendsViewLabelProp Members

        /// <summary>
        /// Explicit implementation, so these values are reachable only through the
        /// IApftvo_TrendsViewLabelProp interface.
        /// </summary>
        Color IApftvo_TrendsViewLabelProp.TextColor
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

        Color IApftvo_TrendsViewLabelProp.BackColor
        {
            get
            {
                return m_BackColor.Value;
            }
            set
            {
                m_BackColor.Value = value;
            }
        }

        bool IApftvo_TrendsViewLabelProp.Transparent
        {
            get
            {
                return m_Transparent.Value;
            }
            set
            {
                m_Transparent.Value = value;
            }
        }

        int IApftvo_TrendsViewLabelProp.TextHeight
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

        #endregion

        #region IApftvo_Update Members

        /// <summary>
        /// Covers all four wrappers; a new field left out here is never accepted by Commit.
        /// </summary>
        void IApftvo_Update.Commit()
        {
            m_TextColor.AcceptChanges();
            m_BackColor.AcceptChanges();
            m_Transparent.AcceptChanges();
            m_TextHeight.AcceptChanges();
        }

        #endregion

        #region Property change events

        /// <summary>
        /// The events keep no delegates of their own. Subscribing here subscribes directly to the
        /// wrapper, and unsubscribing needs the same delegate instance.
        /// </summary>
        internal event System.EventHandler<ValueChangedEventArgs<System.Drawing.Color>> TextColorChanged
        {
            add { m_TextColor.ValueChanged += value; }
            remove { m_TextColor.ValueChanged -= value; }
        }

        internal event System.EventHandler<ValueChangedEventArgs<System.Drawing.Color>> BackColorChanged
        {
            add { m_BackColor.ValueChanged += value; }
            remove { m_BackColor.ValueChanged -= value; }
        }

        internal event System.EventHandler<ValueChangedEventArgs<bool>> TransparentChanged
        {
            add { m_Transparent.ValueChanged += value; }
            remove { m_Transparent.ValueChanged -= value; }
        }

        internal event System.EventHandler<ValueChangedEventArgs<System.Int32>> TextHeightChanged
        {
            add { m_TextHeight.ValueChanged += value; }
            remove { m_TextHeight.ValueChanged -= value; }
        }

        #endregion
    }
}
