// Stand-in for the trends view control of part 018_AstdTndVO (Astd_TndVO.TrendsView), which cannot
// be built: its native half is not in the tree. Only the members the callers use. It is kept in the
// library, not in stubs/, because it implements the library's own interfaces (Zenledor.Astd_TndDO,
// part 017). It draws nothing and keeps what is set on it.
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Zenledor.Astd_TndDO;

namespace Astd_TndVO
{
	/// <summary>
	/// A trends view that draws nothing. It keeps the family, the DAO, the ranges, the active and
	/// unchecked trends, the reference tables, the images and bound actions and every other setting
	/// given to it (see GetSetting). It raises no events, as nobody works in it.
	/// </summary>
	public class TrendsView : UserControl, ITrendsView, ITrendsViewEvents, ITrendsViewUISetup,
		ITrendsViewRefTables, ITrendsViewValueStyles
	{
		private readonly TndUserProp m_UserProp = new TndUserProp();
		private readonly TndDevUserProp m_ScreenUserProp = new TndDevUserProp();
		private readonly TndDevUserProp m_PrinterUserProp = new TndDevUserProp();
		private readonly TndViewProp m_ScreenViewProp = new TndViewProp();
		private readonly TndViewProp m_PrinterViewProp = new TndViewProp();

		private readonly Dictionary<string, object[]> m_Settings = new Dictionary<string, object[]>();
		private readonly Dictionary<TrendsViewUserAction, object> m_BoundActions = new Dictionary<TrendsViewUserAction, object>();
		private readonly Dictionary<TrendsViewImage, Image> m_Images = new Dictionary<TrendsViewImage, Image>();
		private readonly Dictionary<int, TrendsViewRefTableItem[]> m_DiscreteRefTables = new Dictionary<int, TrendsViewRefTableItem[]>();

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

		private void Remember(string name, params object[] args)
		{
			m_Settings[name] = args;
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
		}

		public void SetArgRange(double begin, double end)
		{
			m_ArgBegin = begin;
			m_ArgEnd = end;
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
		}

		public void EndUpdate()
		{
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
