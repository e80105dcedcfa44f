/*
 * Holds the name, value and unit fonts for the trend list as change-tracked values. The interface
 * side is write-only, while reading goes through the public getters on the class, so only code
 * holding the concrete type can read the fonts back. Commit accepts changes on all three wrappers,
 * and the internal events attach listeners directly to each wrapper.
 */
using Zenledor.ApfTrendView.Tools;
using System.Drawing;

namespace Zenledor.ApfTrendView.Model.TrendView
{
    internal sealed class TrendsViewListProp : IApftvo_TrendsViewListProp, IApftvo_Update
    {
      private ChangeTrackingValue<Font> m_NameFont = new ChangeTrackingValue<Font>();
      private ChangeTrackingValue<Font> m_ValueFont = new ChangeTrackingValue<Font>();
      private ChangeTrackingValue<Font> m_UnitFont = new ChangeTrackingValue<Font>();


        #region IApftvo_TrendsViewListProp Members

        /// <summary>
        /// Setter only: an IApftvo_TrendsViewListProp reference cannot read the font back.
        /// </summary>
        Font IApftvo_TrendsViewListProp.NameFont
        {
            set
            {
                m_NameFont.Value = value;
            }
        }

        Font IApftvo_TrendsViewListProp.ValueFont
        {
            set
            {
                m_ValueFont.Value = value;
            }
        }

        Font IApftvo_TrendsViewListProp.UnitFont
        {
            set
            {
                m_UnitFont.Value = value;
            }
        }

        #endregion


        /// <summary>
        /// Returns the wrapper's current value, which is whatever was last set through the
        /// interface.
        /// </summary>
        public Font NameFont
        {
            get
            {
                return m_NameFont.Value;
            }
        }

        public Font ValueFont
        {
            get
            {
                return m_ValueFont.Value;
            }
        }

        public Font UnitFont
        {
            get
            {
                return m_UnitFont.Value;
            }
        }


        #region IApftvo_Update Members

        /// <summary>
        /// Each wrapper needs its own AcceptChanges call here.
        /// </summary>
        void IApftvo_Update.Commit()
        {
            m_NameFont.AcceptChanges();
            m_ValueFont.AcceptChanges();
            m_UnitFont.AcceptChanges();
        }

        #endregion

        #region Property change events

        /// <summary>
        /// Subscriptions are forwarded, not stored, so removal must pass the delegate that was
        /// added.
        /// </summary>
        internal event System.EventHandler<ValueChangedEventArgs<System.Drawing.Font>> NameFontChanged
        {
            add { m_NameFont.ValueChanged += value; }
            remove { m_NameFont.ValueChanged -= value; }
        }

        internal event System.EventHandler<ValueChangedEventArgs<System.Drawing.Font>> ValueFontChanged
        {
            add { m_ValueFont.ValueChanged += value; }
            remove { m_ValueFont.ValueChanged -= value; }
        }

        internal event System.EventHandler<ValueChangedEventArgs<System.Drawing.Font>> UnitFontChanged
        {
            add { m_UnitFont.ValueChanged += value; }
            remove { m_UnitFont.ValueChanged -= value; }
        }

        #endregion
    }
}
