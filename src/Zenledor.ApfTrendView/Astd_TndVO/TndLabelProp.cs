// Stand-in for the trends view control of src/Astd_TndVO (Astd_TndVO.TrendsView), which cannot
// be built: its native half is not in the tree. Only the members the callers use. It is kept in the
// library, not in stubs/, because it implements the library's own interfaces (Zenledor.Astd_TndDO).
// It draws nothing and keeps what is set on it.
using System.Drawing;
using Zenledor.Astd_TndDO;

namespace Astd_TndVO
{
	/// <summary>
	/// The look of one kind of labels (hand-set or automatic), as last set.
	/// </summary>
	[System.Serializable]
	internal class TndLabelProp : ITrendsViewLabelProp
	{
		public Color TextColor { get; set; }

		public Color BackColor { get; set; }

		public bool Transparent { get; set; }

		public int TextHeight { get; set; }
	}
}
