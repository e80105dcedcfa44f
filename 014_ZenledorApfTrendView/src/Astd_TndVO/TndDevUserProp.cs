// Stand-in for the trends view control of part 018_AstdTndVO (Astd_TndVO.TrendsView), which cannot
// be built: its native half is not in the tree. Only the members the callers use. It is kept in the
// library, not in stubs/, because it implements the library's own interfaces (Zenledor.Astd_TndDO,
// part 017). It draws nothing and keeps what is set on it.
using Zenledor.Astd_TndDO;

namespace Astd_TndVO
{
	/// <summary>
	/// The user settings of one output device (screen or printer). The storage is neither read nor
	/// written: the native format of these settings is not known here.
	/// </summary>
	internal class TndDevUserProp : ITrendsViewDevUserProp
	{
		public int MaxCountAxeY { get; set; }

		public void LoadFromStorage(IStorage storage)
		{
		}

		public void SaveToStorage(IStorage storage)
		{
		}
	}
}
