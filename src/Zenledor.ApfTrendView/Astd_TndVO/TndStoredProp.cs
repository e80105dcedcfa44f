// Stand-in for the trends view control of src/Astd_TndVO (Astd_TndVO.TrendsView), which cannot
// be built: its native half is not in the tree. Only the members the callers use. It is kept in the
// library, not in stubs/, because it implements the library's own interfaces (Zenledor.Astd_TndDO).
// It draws nothing and keeps what is set on it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization.Formatters.Binary;
using Zenledor.Astd_TndDO;

namespace Astd_TndVO
{
	/// <summary>
	/// Settings of the trends view that its callers save to and load from a structured storage. The
	/// storage is neither read nor written (the native format of these settings is not known here):
	/// a save keeps a copy of the settings under their place in the view (user, screen, printer), and
	/// a load in the same run gives back the copy the last save of that place kept.
	/// </summary>
	[Serializable]
	internal abstract class TndStoredProp
	{
		private static readonly Dictionary<string, byte[]> s_Saved = new Dictionary<string, byte[]>();

		private readonly string m_Place;

		protected TndStoredProp(string place)
		{
			m_Place = place;
		}

		public void SaveToStorage(IStorage storage)
		{
			using (MemoryStream stream = new MemoryStream())
			{
				new BinaryFormatter().Serialize(stream, this);
				s_Saved[m_Place] = stream.ToArray();
			}
		}

		/// <summary>
		/// Before any save of this place, the settings stay as they are.
		/// </summary>
		public void LoadFromStorage(IStorage storage)
		{
			byte[] saved;
			if (!s_Saved.TryGetValue(m_Place, out saved))
			{
				return;
			}
			object copy = new BinaryFormatter().Deserialize(new MemoryStream(saved));
			foreach (FieldInfo field in GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
			{
				field.SetValue(this, field.GetValue(copy));
			}
		}
	}
}
