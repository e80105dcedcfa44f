// Stand-in for the trends view control of src/Astd_TndVO (Astd_TndVO.TrendsView), which cannot
// be built: its native half is not in the tree. Only the members the callers use. It is kept in the
// library, not in stubs/, because it implements the library's own interfaces (Zenledor.Astd_TndDO).
// It draws nothing and keeps what is set on it.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Zenledor.Astd_TndDO;

namespace Astd_TndVO
{
	/// <summary>
	/// A trends view that draws nothing. It keeps the family, the DAO, the ranges, the active and
	/// unchecked trends, the reference tables, the images and bound actions and every other setting
	/// given to it (see GetSetting). It asks its DAO for the data of the family's trends and keeps it
	/// (see GetTrendData). A click on a bound button raises the event of its action where the work is
	/// the caller's (saving, playing); the actions that only change the drawing do nothing.
	/// </summary>
	public class TrendsView : UserControl, ITrendsView, ITrendsViewEvents, ITrendsViewUISetup,
		ITrendsViewRefTables, ITrendsViewValueStyles
	{
		private readonly TndUserProp m_UserProp = new TndUserProp();
		private readonly TndDevUserProp m_ScreenUserProp = new TndDevUserProp("ScreenUserProp");
		private readonly TndDevUserProp m_PrinterUserProp = new TndDevUserProp("PrinterUserProp");
		private readonly TndViewProp m_ScreenViewProp = new TndViewProp("ScreenViewProp");
		private readonly TndViewProp m_PrinterViewProp = new TndViewProp("PrinterViewProp");

		private readonly Dictionary<string, object[]> m_Settings = new Dictionary<string, object[]>();
		private readonly Dictionary<TrendsViewUserAction, object> m_BoundActions = new Dictionary<TrendsViewUserAction, object>();
		private readonly Dictionary<TrendsViewImage, Image> m_Images = new Dictionary<TrendsViewImage, Image>();
		private readonly Dictionary<int, TrendsViewRefTableItem[]> m_DiscreteRefTables = new Dictionary<int, TrendsViewRefTableItem[]>();
		private readonly Dictionary<uint, ITrendData> m_TrendsData = new Dictionary<uint, ITrendData>();
		private readonly Dictionary<uint, TndHistogramMask> m_HistogramMasks = new Dictionary<uint, TndHistogramMask>();
		private object m_AcquiredWith;
		private bool m_Updating;

		private double m_ArgBegin;
		private double m_ArgEnd;
		private double m_CurrentArgBegin;
		private double m_CurrentArgEnd;
		private double m_MaxArgRange;
		private uint m_ActiveContinueID;
		private uint m_ActiveDiscreteID;
		private uint[] m_UncheckedTrends = new uint[0];

		/// <summary>
		/// The DAO given by SetTndViewDAO.
		/// </summary>
		public ITrendsViewDAO TndViewDAO { get; private set; }

		/// <summary>
		/// The family given by SetTrendsFamily.
		/// </summary>
		public ITrendsFamilyHeader TrendsFamily { get; private set; }

		public int LanguageID { get; private set; }

		public TrendsViewRefTableItem[] Units { get; private set; }

		public TrendsViewValueStyle[] ValueStyles { get; private set; }

		public TrendsViewExternalEvent[] ExternalEvents { get; private set; }

		/// <summary>
		/// The arguments of the last call of the setter named name, or null when it was not called.
		/// </summary>
		public object[] GetSetting(string name)
		{
			object[] args;
			m_Settings.TryGetValue(name, out args);
			return args;
		}

		/// <summary>
		/// The control bound to the action, or null.
		/// </summary>
		public object GetBoundControl(TrendsViewUserAction actionID)
		{
			object button;
			m_BoundActions.TryGetValue(actionID, out button);
			return button;
		}

		/// <summary>
		/// The image loaded for the id, or null.
		/// </summary>
		public Image GetImage(TrendsViewImage imageID)
		{
			Image img;
			m_Images.TryGetValue(imageID, out img);
			return img;
		}

		/// <summary>
		/// The dictionary loaded under the id, or null.
		/// </summary>
		public TrendsViewRefTableItem[] GetDiscreteRefTable(int id)
		{
			TrendsViewRefTableItem[] items;
			m_DiscreteRefTables.TryGetValue(id, out items);
			return items;
		}

		/// <summary>
		/// The data the DAO gave for the trend, or null.
		/// </summary>
		public ITrendData GetTrendData(uint trendID)
		{
			ITrendData data;
			m_TrendsData.TryGetValue(trendID, out data);
			return data;
		}

		private void Remember(string name, params object[] args)
		{
			m_Settings[name] = args;
		}

		/// <summary>
		/// Asks the DAO, as Astd_TndVO's view object does (TrendViewObject.AcquireData), for the
		/// data of the family's trends that have none kept or that were got over another range,
		/// with other prognosis depths or another histogram choice, and keeps it. The histogram
		/// masks sent are the bars of each trend's last histogram. Nothing is asked between
		/// BeginUpdate and EndUpdate, nor without a DAO or a family.
		/// </summary>
		private void AcquireData()
		{
			if (m_Updating || TndViewDAO == null || TrendsFamily == null || TrendsFamily.TrendHeaders == null)
			{
				return;
			}
			TrendsViewArgRange range = new TrendsViewArgRange();
			range.Begin = m_ArgBegin;
			range.End = m_ArgEnd;
			// One point a pixel of the view's width.
			range.PointCount = Math.Max(1, Width);
			bool histogram = m_UserProp.Layout.ShowHistogram;
			// There is no prognosis dialog here: the depths are the most the callers allow (0: none).
			object acquireWith = Tuple.Create(range, MaxShortPrognosisDepth, MaxLongPrognosisDepth, histogram);
			if (!acquireWith.Equals(m_AcquiredWith))
			{
				m_TrendsData.Clear();
				m_AcquiredWith = acquireWith;
			}

			List<uint> ids = new List<uint>();
			List<ITrendHistogramMask> masks = new List<ITrendHistogramMask>();
			foreach (ITrendHeader header in TrendsFamily.TrendHeaders)
			{
				if (header != null && !m_TrendsData.ContainsKey(header.ID))
				{
					TndHistogramMask mask;
					m_HistogramMasks.TryGetValue(header.ID, out mask);
					ids.Add(header.ID);
					masks.Add(histogram ? mask : null);
				}
			}
			if (ids.Count == 0)
			{
				return;
			}
			ITrendData[] data = TndViewDAO.GetTrendsData(ids.ToArray(), ref range, masks.ToArray(), MaxShortPrognosisDepth, MaxLongPrognosisDepth);
			ITrendHistogram[] histograms = histogram ? TndViewDAO.GetHistograms(ids.ToArray(), ref range) : null;
			// Trends the DAO gave no data for are asked for again next time.
			for (int i = 0; data != null && i < Math.Min(ids.Count, data.Length); i++)
			{
				m_TrendsData[ids[i]] = data[i];
				ITrendHistogram bars = histograms != null && i < histograms.Length ? histograms[i] : null;
				if (bars == null || bars.Bars == null || bars.Bars.Length == 0)
				{
					m_HistogramMasks.Remove(ids[i]);
				}
				else if (!m_HistogramMasks.ContainsKey(ids[i]) || !m_HistogramMasks[ids[i]].Fits(bars))
				{
					m_HistogramMasks[ids[i]] = new TndHistogramMask(bars);
				}
			}
		}

		private void BoundItemClick(object sender, EventArgs e)
		{
			foreach (KeyValuePair<TrendsViewUserAction, object> bound in m_BoundActions)
			{
				if (bound.Value != sender)
				{
					continue;
				}
				switch (bound.Key)
				{
					case TrendsViewUserAction.SaveToBmp:
						if (SaveToBmp != null)
						{
							Bitmap bitmap = new Bitmap(Math.Max(1, Width), Math.Max(1, Height));
							DrawToBitmap(bitmap, new Rectangle(Point.Empty, bitmap.Size));
							SaveToBmp(this, new TrendsViewSaveToBmpEventArgs(new Bitmap[] { bitmap }));
						}
						break;
					case TrendsViewUserAction.SaveToExcel:
						if (SaveToExcel != null)
						{
							SaveToExcel(this, EventArgs.Empty);
						}
						break;
					case TrendsViewUserAction.SaveToCsv:
						if (SaveToCsv != null)
						{
							SaveToCsv(this, EventArgs.Empty);
						}
						break;
					case TrendsViewUserAction.PlayStart:
					case TrendsViewUserAction.PlayStop:
						if (PlayStateChanged != null)
						{
							PlayStateChanged(this, new TrendsViewPlayStateChangedEventArgs(bound.Key == TrendsViewUserAction.PlayStart));
						}
						break;
				}
			}
		}

		#region ITrendsView

		public ITrendsViewUserProp UserProp
		{
			get { return m_UserProp; }
		}

		public ITrendsViewDevUserProp ScreenUserProp
		{
			get { return m_ScreenUserProp; }
		}

		public ITrendsViewDevUserProp PrinterUserProp
		{
			get { return m_PrinterUserProp; }
		}

		public ITrendsViewViewProp ScreenViewProp
		{
			get { return m_ScreenViewProp; }
		}

		public ITrendsViewViewProp PrinterViewProp
		{
			get { return m_PrinterViewProp; }
		}

		public int MaxLongPrognosisDepth { get; set; }

		public int MaxShortPrognosisDepth { get; set; }

		public void SetTndViewDAO(ITrendsViewDAO dao)
		{
			TndViewDAO = dao;
		}

		public void SetTrendsFamily(ITrendsFamilyHeader familyHeader)
		{
			TrendsFamily = familyHeader;
			m_TrendsData.Clear();
			m_HistogramMasks.Clear();
			AcquireData();
		}

		public void SetArgRange(double begin, double end)
		{
			m_ArgBegin = begin;
			m_ArgEnd = end;
			AcquireData();
		}

		public void GetArgRange(out double begin, out double end)
		{
			begin = m_ArgBegin;
			end = m_ArgEnd;
		}

		public void SetCurrentArgRange(double begin, double end)
		{
			m_CurrentArgBegin = begin;
			m_CurrentArgEnd = end;
		}

		public void GetCurrentArgRange(out double begin, out double end)
		{
			begin = m_CurrentArgBegin;
			end = m_CurrentArgEnd;
		}

		public void SetMaxArgRange(double value)
		{
			m_MaxArgRange = value;
		}

		public void GetMaxArgRange(out double value)
		{
			value = m_MaxArgRange;
		}

		/// <summary>
		/// True when the displayed range covers the whole range to be loaded.
		/// </summary>
		public bool GetArgRangeIsAll()
		{
			return m_CurrentArgBegin <= m_ArgBegin && m_CurrentArgEnd >= m_ArgEnd;
		}

		public void SetLanguage(int langID)
		{
			LanguageID = langID;
		}

		/// <summary>
		/// The ids of the family's trends that are not unchecked, in the order of its headers.
		/// </summary>
		public uint[] GetCurrentTrends()
		{
			List<uint> ids = new List<uint>();
			if (TrendsFamily != null && TrendsFamily.TrendHeaders != null)
			{
				foreach (ITrendHeader header in TrendsFamily.TrendHeaders)
				{
					if (header != null && System.Array.IndexOf(m_UncheckedTrends, header.ID) < 0)
					{
						ids.Add(header.ID);
					}
				}
			}
			return ids.ToArray();
		}

		public void SetActiveTrends(uint continueID, uint discreteID)
		{
			m_ActiveContinueID = continueID;
			m_ActiveDiscreteID = discreteID;
		}

		public void GetActiveTrend(out uint continueID, out uint discreteID)
		{
			continueID = m_ActiveContinueID;
			discreteID = m_ActiveDiscreteID;
		}

		public uint[] GetUncheckedTrends()
		{
			return (uint[])m_UncheckedTrends.Clone();
		}

		/// <summary>
		/// A null array checks every trend.
		/// </summary>
		public void SetUncheckedTrends(uint[] trendIDs)
		{
			m_UncheckedTrends = trendIDs == null ? new uint[0] : (uint[])trendIDs.Clone();
		}

		public void LoadExternalEventList(TrendsViewExternalEvent[] events)
		{
			ExternalEvents = events;
		}

		public void BeginUpdate()
		{
			m_Updating = true;
		}

		public void EndUpdate()
		{
			m_Updating = false;
			AcquireData();
		}

		#endregion

		#region ITrendsViewEvents

		public TrendsViewCurrentArgRangeChangedDelegate CurrentArgRangeChanged { get; set; }

		public TrendsViewCursorChangedDelegate CursorChanged { get; set; }

		public TrendsViewExternalEventMouseClickDelegate ExternalEventMouseClick { get; set; }

		public TrendsViewSaveToBmpDelegate SaveToBmp { get; set; }

		public TrendsViewSaveToExcelDelegate SaveToExcel { get; set; }

		public TrendsViewSaveToCsvDelegate SaveToCsv { get; set; }

		public TrendsViewPlayStateChangedDelegate PlayStateChanged { get; set; }

		#endregion

		#region ITrendsViewUISetup

		/// <summary>
		/// A null button unbinds the action.
		/// </summary>
		public void BindToAction(TrendsViewUserAction actionID, object button)
		{
			if (button == null)
			{
				m_BoundActions.Remove(actionID);
			}
			else
			{
				m_BoundActions[actionID] = button;
				ToolStripItem item = button as ToolStripItem;
				if (item != null)
				{
					item.Click -= BoundItemClick;
					item.Click += BoundItemClick;
				}
			}
		}

		public void UnbindFromAction(TrendsViewUserAction actionID)
		{
			m_BoundActions.Remove(actionID);
		}

		public void LoadImages(TrendsViewImage imageID, Image img)
		{
			m_Images[imageID] = img;
		}

		public void EnableMenuPrognosis(bool enabled)
		{
			Remember("EnableMenuPrognosis", enabled);
		}

		public void EnableMenuExternalEvents(bool enabled)
		{
			Remember("EnableMenuExternalEvents", enabled);
		}

		public void EnableMenuDiscreteTrends(bool enabled)
		{
			Remember("EnableMenuDiscreteTrends", enabled);
		}

		public void EnableMenuHistogram(bool enabled)
		{
			Remember("EnableMenuHistogram", enabled);
		}

		public void EnableMenuExportCsv(bool enabled)
		{
			Remember("EnableMenuExportCsv", enabled);
		}

		public void EnableMenuExportExcel(bool enabled)
		{
			Remember("EnableMenuExportExcel", enabled);
		}

		public void SetSingleTrendLayout(bool single)
		{
			Remember("SetSingleTrendLayout", single);
		}

		public bool ShowCheckBoxes { get; set; }

		public void EnableHideUncheckedContinueTrends(bool enabled)
		{
			Remember("EnableHideUncheckedContinueTrends", enabled);
		}

		public void EnableHideUncheckedDiscreteTrends(bool enabled)
		{
			Remember("EnableHideUncheckedDiscreteTrends", enabled);
		}

		#endregion

		#region ITrendsViewRefTables

		public void LoadUnits(TrendsViewRefTableItem[] items)
		{
			Units = items;
		}

		public void LoadDiscreteRefTable(int id, TrendsViewRefTableItem[] items)
		{
			m_DiscreteRefTables[id] = items;
		}

		public void LoadThresholdLabels(string highWarningLevel, string lowWarningLevel, string highAlarmLevel, string lowAlarmLevel)
		{
			Remember("LoadThresholdLabels", highWarningLevel, lowWarningLevel, highAlarmLevel, lowAlarmLevel);
		}

		#endregion

		#region ITrendsViewValueStyles

		public void LoadValueStyles(TrendsViewValueStyle[] items)
		{
			ValueStyles = items;
		}

		#endregion
	}
}
