/*
 * Holds three trend-view layout settings, each wrapped in a ChangeTrackingValue. Interface callers
 * read and write them through Value, while internal listeners subscribe to the wrapper's
 * ValueChanged. Commit calls AcceptChanges on all three, which is the step that finishes an edit
 * of this group.
 */
using System;
using Zenledor.ApfTrendView.Tools;
using Zenledor.Astd_TndDO;

namespace Zenledor.ApfTrendView.Model.TrendView
{
	/// <summary>
	/// Its owner reaches the settings only through the interface and Commit only through
	/// IApftvo_Update, since both are implemented explicitly.
	/// </summary>
	internal sealed class TrendsViewLayout : IApftvo_TrendsViewLayout, IApftvo_Update
	{
		private ChangeTrackingValue<TrendsViewPanelsLayout> m_PanelsLayout = new ChangeTrackingValue<TrendsViewPanelsLayout>();
		private ChangeTrackingValue<bool> m_ShowDiscreteTrends = new ChangeTrackingValue<bool>();
		private ChangeTrackingValue<bool> m_ShowHistogram = new ChangeTrackingValue<bool>();

		/// <summary>
		/// The add and remove accessors attach handlers straight to the field's ValueChanged, so no
		/// handler list is kept here. Handlers fire whenever that wrapper raises the event.
		/// </summary>
		internal event EventHandler<ValueChangedEventArgs<TrendsViewPanelsLayout>> PanelsLayoutChanged
		{
			add { m_PanelsLayout.ValueChanged += value; }
			remove { m_PanelsLayout.ValueChanged -= value; }
		}

		internal event EventHandler<ValueChangedEventArgs<bool>> ShowDiscreteTrendsChanged
		{
			add { m_ShowDiscreteTrends.ValueChanged += value; }
			remove { m_ShowDiscreteTrends.ValueChanged -= value; }
		}

		internal event EventHandler<ValueChangedEventArgs<bool>> ShowHistogramChanged
		{
			add { m_ShowHistogram.ValueChanged += value; }
			remove { m_ShowHistogram.ValueChanged -= value; }
		}

		#region IApftvo_TrendsViewLayout implementation

		TrendsViewPanelsLayout IApftvo_TrendsViewLayout.PanelsLayout
		{
			get { return m_PanelsLayout.Value; }
			set { m_PanelsLayout.Value = value; }
		}

		bool IApftvo_TrendsViewLayout.ShowDiscreteTrends
		{
			get { return m_ShowDiscreteTrends.Value; }
			set { m_ShowDiscreteTrends.Value = value; }
		}

		bool IApftvo_TrendsViewLayout.ShowHistogram
		{
			get { return m_ShowHistogram.Value; }
			set { m_ShowHistogram.Value = value; }
		}

		#endregion IApftvo_TrendsViewLayout implementation

		#region IApftvo_Update Members

		void IApftvo_Update.Commit()
		{
			m_PanelsLayout.AcceptChanges();
			m_ShowDiscreteTrends.AcceptChanges();
			m_ShowHistogram.AcceptChanges();
		}

		#endregion IApftvo_Update Members
	}
}
