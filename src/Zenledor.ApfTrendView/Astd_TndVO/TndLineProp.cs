// Stand-in for the trends view control of src/Astd_TndVO (Astd_TndVO.TrendsView), which cannot
// be built: its native half is not in the tree. Only the members the callers use. It is kept in the
// library, not in stubs/, because it implements the library's own interfaces (Zenledor.Astd_TndDO).
// It draws nothing and keeps what is set on it.
using System.Drawing;
using System.Drawing.Drawing2D;
using Zenledor.Astd_TndDO;

namespace Astd_TndVO
{
	/// <summary>
	/// The pens of one kind of trends (continuous or discrete), as last set; the arrays are kept as
	/// given.
	/// </summary>
	[System.Serializable]
	internal class TndLineProp : ITrendsViewLineProp
	{
		public Color[] GraphColor { get; set; }

		public DashStyle[] GraphStyle { get; set; }

		public Color CursorColor { get; set; }

		public int GraphLineWidth { get; set; }

		public int ActiveGraphLineWidth { get; set; }
	}
}
