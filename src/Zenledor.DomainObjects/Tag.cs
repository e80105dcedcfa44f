using System;

namespace Zenledor.DomainObjects
{
	/// <summary>
	/// A tag of an ASTD2/ASTD3 trend file: the 16-bit tag ID the device gives a parameter (held as
	/// uint), its text prefix and name. After EnableReadOnly a set throws NotSupportedException.
	/// </summary>
	[Serializable]
	public class Tag
	{
		private uint m_TagID;
		private string m_TagPrefix = string.Empty;
		private string m_Name = string.Empty;
		private bool m_IsReadOnly;

		public uint TagID
		{
			get { return m_TagID; }
			set { CheckModify(); m_TagID = value; }
		}

		public string TagPrefix
		{
			get { return m_TagPrefix; }
			set { CheckModify(); m_TagPrefix = value; }
		}

		/// <summary>
		/// The parameter name an ASTD2 file stores after the tag ID.
		/// </summary>
		public string Name
		{
			get { return m_Name; }
			set { CheckModify(); m_Name = value; }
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
