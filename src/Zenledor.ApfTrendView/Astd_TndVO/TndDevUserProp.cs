// Stand-in for the trends view control of src/Astd_TndVO (Astd_TndVO.TrendsView), which cannot
// be built: its native half is not in the tree. Only the members the callers use. It is kept in the
// library, not in stubs/, because it implements the library's own interfaces (Zenledor.Astd_TndDO).
// It draws nothing and keeps what is set on it.
using Zenledor.Astd_TndDO;

namespace Astd_TndVO
{
	/// <summary>
	/// The user settings of one output device (screen or printer).
	/// </summary>
	[System.Serializable]
	internal class TndDevUserProp : TndStoredProp, ITrendsViewDevUserProp
	{
		public TndDevUserProp(string place)
			: base(place)
		{
		}

		public int MaxCountAxeY { get; set; }
	}
}
