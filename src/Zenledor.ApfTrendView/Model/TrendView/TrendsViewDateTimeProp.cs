/*
 * Holds the date, time and combined date-time format strings as change-tracked values behind
 * IApftvo_TrendsViewDateTimeProp. Interface setters write into ChangeTrackingValue wrappers, and
 * the internal events attach listeners directly to each wrapper's ValueChanged. Commit, reached
 * only through IApftvo_Update, accepts changes on all three wrappers together.
 */
using Zenledor.ApfTrendView.Tools;

namespace Zenledor.ApfTrendView.Model.TrendView
{
    internal sealed class TrendsViewDateTimeProp : IApftvo_TrendsViewDateTimeProp, IApftvo_Update
    {
      private ChangeTrackingValue<string> m_DateFormat = new ChangeTrackingValue<string>();
      private ChangeTrackingValue<string> m_TimeFormat = new ChangeTrackingValue<string>();
      private ChangeTrackingValue<string> m_DateTimeFormat = new ChangeTrackingValue<string>();


        #region IApftvo_TrendsViewDateTimeProp Members

        /// <summary>
        /// Explicit implementation: only code holding an IApftvo_TrendsViewDateTimeProp can read or
        /// set the formats. Any string, including null, is passed to the wrapper without a check.
        /// </summary>
        string IApftvo_TrendsViewDateTimeProp.DateFormat
        {
            get
            {
                return m_DateFormat.Value;
            }
            set
            {
                m_DateFormat.Value = value;
            }
        }

        string IApftvo_TrendsViewDateTimeProp.TimeFormat
        {
            get
            {
                return m_TimeFormat.Value;
            }
            set
            {
                m_TimeFormat.Value = value;
            }
        }

        string IApftvo_TrendsViewDateTimeProp.DateTimeFormat
        {
            get
            {
                return m_DateTimeFormat.Value;
            }
            set
            {
                m_DateTimeFormat.Value = value;
            }
        }

        #endregion

        #region IApftvo_Update Members

        /// <summary>
        /// A format field added later needs its own line here, or Commit leaves it out.
        /// </summary>
        void IApftvo_Update.Commit()
        {
            m_DateFormat.AcceptChanges();
            m_TimeFormat.AcceptChanges();
            m_DateTimeFormat.AcceptChanges();
        }

        #endregion

        #region Property change events

        /// <summary>
        /// Add and remove forward to the wrapper, so this class stores no handlers itself.
        /// </summary>
        internal event System.EventHandler<ValueChangedEventArgs<System.String>> DateFormatChanged
        {
            add { m_DateFormat.ValueChanged += value; }
            remove { m_DateFormat.ValueChanged -= value; }
        }

        internal event System.EventHandler<ValueChangedEventArgs<System.String>> TimeFormatChanged
        {
            add { m_TimeFormat.ValueChanged += value; }
            remove { m_TimeFormat.ValueChanged -= value; }
        }

        internal event System.EventHandler<ValueChangedEventArgs<System.String>> DateTimeFormatChanged
        {
            add { m_DateTimeFormat.ValueChanged += value; }
            remove { m_DateTimeFormat.ValueChanged -= value; }
        }
        #endregion
    }
}
