// Stand-in for the trends view control of src/Astd_TndVO (Astd_TndVO.TrendsView), which cannot
// be built: its native half is not in the tree. Only the members the callers use. It is kept in the
// library, not in stubs/, because it implements the library's own interfaces (Zenledor.Astd_TndDO).
// It draws nothing and keeps what is set on it.
using Zenledor.Astd_TndDO;

namespace Astd_TndVO
{
	/// <summary>
	/// The user settings of the trends view: layout, trend lists and cursor.
	/// </summary>
	[System.Serializable]
	internal class TndUserProp : TndStoredProp, ITrendsViewUserProp
	{
		private readonly TndLayout m_Layout = new TndLayout();
		private readonly TndListBoxProp m_ListBox = new TndListBoxProp();
		private readonly TndCursorProp m_Cursor = new TndCursorProp();

		public TndUserProp()
			: base("UserProp")
		{
		}

		public ITrendsViewLayout Layout
		{
			get { return m_Layout; }
		}

		public ITrendsViewListBoxProp ListBox
		{
			get { return m_ListBox; }
		}

		public ITrendsViewCursorProp Cursor
		{
			get { return m_Cursor; }
		}
	}
}
