// Stand-in for the trends view control of src/Astd_TndVO (Astd_TndVO.TrendsView), which cannot
// be built: its native half is not in the tree. Only the members the callers use. It is kept in the
// library, not in stubs/, because it implements the library's own interfaces (Zenledor.Astd_TndDO).
// It draws nothing and keeps what is set on it.
using System.Collections.Generic;
using Zenledor.Astd_TndDO;

namespace Astd_TndVO
{
	/// <summary>
	/// The fonts of the trend list. Each font is kept as the arguments of its last setter call (see
	/// GetSetting).
	/// </summary>
	[System.Serializable]
	internal class TndListProp : ITrendsViewListProp
	{
		private readonly Dictionary<string, object[]> m_Settings = new Dictionary<string, object[]>();

		/// <summary>
		/// The arguments of the last call of the setter named name, or null when it was not called.
		/// </summary>
		public object[] GetSetting(string name)
		{
			object[] args;
			m_Settings.TryGetValue(name, out args);
			return args;
		}

		public void SetNameFont(string name, int size, bool isBold, bool isItalic, bool isUnderline)
		{
			m_Settings["SetNameFont"] = new object[] { name, size, isBold, isItalic, isUnderline };
		}

		public void SetValueFont(string name, int size, bool isBold, bool isItalic, bool isUnderline)
		{
			m_Settings["SetValueFont"] = new object[] { name, size, isBold, isItalic, isUnderline };
		}

		public void SetUnitFont(string name, int size, bool isBold, bool isItalic, bool isUnderline)
		{
			m_Settings["SetUnitFont"] = new object[] { name, size, isBold, isItalic, isUnderline };
		}
	}
}
