// Stand-in for the trends view control of src/Astd_TndVO (Astd_TndVO.TrendsView), which cannot
// be built: its native half is not in the tree. Only the members the callers use. It is kept in the
// library, not in stubs/, because it implements the library's own interfaces (Zenledor.Astd_TndDO).
// It draws nothing and keeps what is set on it.
using Zenledor.Astd_TndDO;

namespace Astd_TndVO
{
	/// <summary>
	/// The look of the trends view on one output device (screen or printer).
	/// </summary>
	[System.Serializable]
	internal class TndViewProp : TndStoredProp, ITrendsViewViewProp
	{
		private readonly TndPaneProp m_Panel = new TndPaneProp();
		private readonly TndAxisProp m_Axis = new TndAxisProp();
		private readonly TndLineProp m_LineContinueTrends = new TndLineProp();
		private readonly TndLineProp m_LineDiscreteTrends = new TndLineProp();
		private readonly TndLabelProp m_LabelHand = new TndLabelProp();
		private readonly TndLabelProp m_LabelAuto = new TndLabelProp();
		private readonly TndListProp m_List = new TndListProp();
		private readonly TndDateTimeProp m_DateTime = new TndDateTimeProp();

		public TndViewProp(string place)
			: base(place)
		{
		}

		public ITrendsViewPaneProp Panel
		{
			get { return m_Panel; }
		}

		public ITrendsViewAxisProp Axis
		{
			get { return m_Axis; }
		}

		public ITrendsViewLineProp LineContinueTrends
		{
			get { return m_LineContinueTrends; }
		}

		public ITrendsViewLineProp LineDiscreteTrends
		{
			get { return m_LineDiscreteTrends; }
		}

		public ITrendsViewLabelProp LabelHand
		{
			get { return m_LabelHand; }
		}

		public ITrendsViewLabelProp LabelAuto
		{
			get { return m_LabelAuto; }
		}

		public ITrendsViewListProp List
		{
			get { return m_List; }
		}

		public ITrendsViewDateTimeProp DateTime
		{
			get { return m_DateTime; }
		}
	}
}
