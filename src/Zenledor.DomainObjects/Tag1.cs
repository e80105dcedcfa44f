using System;

namespace Zenledor.DomainObjects
{
	/// <summary>
	/// A tag of a 64-bit trend file (Astd3TndFile3): the integer tag TagConverter packs and its
	/// text ID. After EnableReadOnly a set throws NotSupportedException.
	/// </summary>
	[Serializable]
	public class Tag1
	{
		private long m_TagID;
		private string m_TagTextID = string.Empty;
		private bool m_IsReadOnly;

		public Tag1()
		{
		}

		public Tag1(long tagID)
		{
			m_TagID = tagID;
		}

		public long TagID
		{
			get { return m_TagID; }
			set { CheckModify(); m_TagID = value; }
		}

		public string TagTextID
		{
			get { return m_TagTextID; }
			set { CheckModify(); m_TagTextID = value; }
		}

		public void EnableReadOnly()
		{
			m_IsReadOnly = true;
		}

		private void CheckModify()
		{
			if (m_IsReadOnly)
			{
				throw new NotSupportedException("The object is read-only.");
			}
		}
	}
}
