/*
 * Holds the trend line appearance as change-tracked values: a color array and a dash-style array
 * for the graphs, the cursor color, and the normal and active line widths. Interface setters write
 * into ChangeTrackingValue wrappers, which own the values and their change notifications. The
 * internal events only attach listeners to those wrappers. Commit, reached through IApftvo_Update,
 * accepts changes on all five wrappers.
 */
using Zenledor.ApfTrendView.Tools;
using System.Drawing;
using System.Drawing.Drawing2D;
 
namespace Zenledor.ApfTrendView.Model.TrendView
{
    internal sealed class TrendsViewLineProp : IApftvo_TrendsViewLineProp, IApftvo_Update
	{

		/// <summary>
		/// GraphColor and GraphStyle are separate arrays. Nothing in this class relates their
		/// lengths or checks either of them for null.
		/// </summary>
		private ChangeTrackingValue<Color[]> m_GraphColor = new ChangeTrackingValue<Color[]>();
		private ChangeTrackingValue<DashStyle[]> m_GraphStyle = new ChangeTrackingValue<DashStyle[]>();
		private ChangeTrackingValue<Color> m_CursorColor = new ChangeTrackingValue<Color>();
		/// <summary>
		/// The normal and active widths are independent ints; no range or ordering between them is
		/// checked.
		/// </summary>
		private ChangeTrackingValue<int> m_GraphLineWidth = new ChangeTrackingValue<int>();
		private ChangeTrackingValue<int> m_ActiveGraphLineWidth = new ChangeTrackingValue<int>();

        #region IApftvo_TrendsViewLineProp Members

        /// <summary>
        /// Explicit implementation, so these members are reached only through
        /// IApftvo_TrendsViewLineProp.
        /// </summary>
        Color[] IApftvo_TrendsViewLineProp.GraphColor
        {
            get
            {
                return m_GraphColor.Value;
            }
            set
            {
                m_GraphColor.Value = value;
            }
        }

        DashStyle[] IApftvo_TrendsViewLineProp.GraphStyle
        {
            get
            {
                return m_GraphStyle.Value;
            }
            set
            {
                m_GraphStyle.Value = value;
            }
        }

        Color IApftvo_TrendsViewLineProp.CursorColor
        {
            get
            {
                return m_CursorColor.Value;
            }
            set
            {
                m_CursorColor.Value = value;
            }
        }

        int IApftvo_TrendsViewLineProp.GraphLineWidth
        {
            get
            {
                return m_GraphLineWidth.Value;
            }
            set
            {
                m_GraphLineWidth.Value = value;
            }
        }

        int IApftvo_TrendsViewLineProp.ActiveGraphLineWidth
        {
            get
            {
                return m_ActiveGraphLineWidth.Value;
            }
            set
            {
                m_ActiveGraphLineWidth.Value = value;
            }
        }

        #endregion

        #region IApftvo_Update Members

        /// <summary>
        /// Must list every wrapper; a field missing here is skipped when Commit runs.
        /// </summary>
        void IApftvo_Update.Commit()
        {
            m_GraphColor.AcceptChanges();
            m_GraphStyle.AcceptChanges();
            m_CursorColor.AcceptChanges();
            m_GraphLineWidth.AcceptChanges();
            m_ActiveGraphLineWidth.AcceptChanges();
        }

        #endregion

        #region Property change events

        /// <summary>
        /// Handlers go straight to each wrapper's ValueChanged, and this class raises no events of
        /// its own.
        /// </summary>
        internal event System.EventHandler<ValueChangedEventArgs<Color[]>> GraphColorChanged
        {
            add { m_GraphColor.ValueChanged += value; }
            remove { m_GraphColor.ValueChanged -= value; }
        }

        internal event System.EventHandler<ValueChangedEventArgs<DashStyle[]>> GraphStyleChanged
        {
            add { m_GraphStyle.ValueChanged += value; }
            remove { m_GraphStyle.ValueChanged -= value; }
        }

        internal event System.EventHandler<ValueChangedEventArgs<Color>> CursorColorChanged
        {
            add { m_CursorColor.ValueChanged += value; }
            remove { m_CursorColor.ValueChanged -= value; }
        }

        internal event System.EventHandler<ValueChangedEventArgs<System.Int32>> GraphLineWidthChanged
        {
            add { m_GraphLineWidth.ValueChanged += value; }
            remove { m_GraphLineWidth.ValueChanged -= value; }
        }

        internal event System.EventHandler<ValueChangedEventArgs<System.Int32>> ActiveGraphLineWidthChanged
        {
            add { m_ActiveGraphLineWidth.ValueChanged += value; }
            remove { m_ActiveGraphLineWidth.ValueChanged -= value; }
        }
        #endregion
    }
}
