// Stand-in for the trends view control of src/Astd_TndVO (Astd_TndVO.TrendsView), which cannot
// be built: its native half is not in the tree. Only the members the callers use. It is kept in the
// library, not in stubs/, because it implements the library's own interfaces (Zenledor.Astd_TndDO).
// It draws nothing and keeps what is set on it.
using Zenledor.Astd_TndDO;

namespace Astd_TndVO
{
	/// <summary>
	/// The date and time formats of the argument axis, as last set. A view always has a date and time
	/// format: until one is set it is the culture's general one ("G").
	/// </summary>
	[System.Serializable]
	internal class TndDateTimeProp : ITrendsViewDateTimeProp
	{
		public string DateFormat { get; set; }

		public string TimeFormat { get; set; }

		private string m_DateTimeFormat = "G";

		public string DateTimeFormat
		{
			get { return m_DateTimeFormat; }
			set { m_DateTimeFormat = value; }
		}
	}
}
