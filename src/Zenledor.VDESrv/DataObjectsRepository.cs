/*
 * Keeps versioned property data for objects identified by keys of type T. Each key owns a nested
 * VersionedLayer holding two version-sorted lists: one of property name/value entries and one of
 * type full names. Writers add entries at a version number, and the first write for a key creates
 * its layer. Readers ask for a given or the latest version, and the layer rebuilds state from
 * every version up to that one, with newer entries taking precedence. An unknown key makes the
 * dictionary- and list-returning reads give null and the Has checks give false, while the
 * single-value getters throw; a layer with type names but no data entries makes last-version data
 * reads throw.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Zenledor.VDESrv
{
	/// <summary>
	/// T is only used as a dictionary key, so lookups rely on its Equals and GetHashCode; nothing
	/// in this class compares keys through IComparable.
	/// </summary>
	public class DataObjectsRepository<T> where T : IComparable
	{
		/// <summary>
		/// Holds one layer per key; any Add method creates the layer on first write, and ClearData
		/// drops every layer at once.
		/// </summary>
		Dictionary<T, VersionedLayer> m_VersionedDataFor_T;


		public DataObjectsRepository()
		{
			m_VersionedDataFor_T = new Dictionary<T, VersionedLayer>();
		}

		public void
		ClearData()
		{
			m_VersionedDataFor_T.Clear();
		}

		public Dictionary<string, object>
		GetFullDataForLastVersionBy(T key_T)
		{
			// An unknown key yields null; a known key with no data entries still throws inside the
			// layer, because the last data version of an empty list cannot be read.
			if (!m_VersionedDataFor_T.ContainsKey(key_T))
				return null;
			return m_VersionedDataFor_T[key_T].GetFullDataForLastVersion();
		}

		public object
		GetValueForLastVersion(T key_T, string valueKey)
		{
			if (!m_VersionedDataFor_T.ContainsKey(key_T))
			{
				// Unlike the dictionary-returning getters, a missing key throws here, since a null
				// return could not be told apart from a stored null value.
				throw new ArgumentOutOfRangeException(
					string.Format("DataObjectsRepository<{0}>: Отсутствует ключ типа \"{1}\".",
								  typeof(T).Name, key_T)
					);
			}
			return m_VersionedDataFor_T[key_T].GetValueForLastVersion(valueKey);
		}

		public List<string>
		GetAllDataTypeFullNamesForLastVersionBy(T key_T)
		{
			if (!m_VersionedDataFor_T.ContainsKey(key_T))
				return null;
			return m_VersionedDataFor_T[key_T].GetAllDataTypeFullNamesForLastVersion();
		}

		public Dictionary<string, object>
		GetFullDataForVersionBy(T key_T, uint versionKey)
		{
			if (!m_VersionedDataFor_T.ContainsKey(key_T))
				return null;
			return m_VersionedDataFor_T[key_T].GetFullDataForVersion(versionKey);
		}

		public object
		GetValueForVersion(T key_T, uint versionKey, string valueKey)
		{
			if (!m_VersionedDataFor_T.ContainsKey(key_T))
			{
				throw new ArgumentOutOfRangeException(
					string.Format("DataObjectsRepository<{0}>: Отсутствует ключ типа \"{1}\".",
								  typeof(T).Name, key_T)
				);
			}
			return m_VersionedDataFor_T[key_T].GetValueForVersion(versionKey, valueKey);
		}

		public List<string>
		GetAllDataTypeFullNamesForVersionBy(T key_T, uint versionKey)
		{
			if (!m_VersionedDataFor_T.ContainsKey(key_T))
				return null;
			return m_VersionedDataFor_T[key_T].GetAllDataTypeFullNamesForVersion(versionKey);
		}

		public void
		AddValueByPropertyNameFor(T key_T, uint versionKey, string propertyName, object propertyValue)
		{
			// The first write for a key creates its layer; later writes reuse the same layer.
			if (!m_VersionedDataFor_T.ContainsKey(key_T))
				m_VersionedDataFor_T.Add(key_T, new VersionedLayer());
			m_VersionedDataFor_T[key_T].AddValueByPropertyName(versionKey, propertyName, propertyValue);
		}

		public void
		AddValueByPropertyNameFor(T key_T, uint versionKey, object propertyName, object propertyValue)
		{
			if (!m_VersionedDataFor_T.ContainsKey(key_T))
				m_VersionedDataFor_T.Add(key_T, new VersionedLayer());
			m_VersionedDataFor_T[key_T].AddValueByPropertyName(versionKey, propertyName, propertyValue);
		}

		public void
		AddValueByPropertyNameFor(IEnumerable<T> kes_T, uint versionKey, object propertyName, object propertyValue)
		{
			// Applies the same name and value at the same version to every key in the sequence,
			// creating layers for new keys; if one key throws, the keys before it stay written.
			if (kes_T == null)
			{
				throw new ArgumentNullException(
					string.Format("DataObjectsRepository<{0}>: Коллекция ключей не может быть null.", typeof(T).Name)
					);
			}
			foreach (T key_T in kes_T)
				AddValueByPropertyNameFor(key_T, versionKey, propertyName, propertyValue);
		}

		public void
		AddValueByPropertyNameFor(IEnumerable<T> kes_T, uint versionKey, string propertyName, object propertyValue)
		{
			if (kes_T == null)
				throw new ArgumentNullException(
					string.Format("DataObjectsRepository<{0}>: Коллекция ключей не может быть null.", typeof(T).Name)
					);
			foreach (T key_T in kes_T)
				AddValueByPropertyNameFor(key_T, versionKey, propertyName, propertyValue);
		}

		public void
		AddValuesByPropertyNamesFor(T key_T, uint versionKey, object[,] propertyValuesByPropertyNames)
		{
			// Each row of the array is one entry, with column 0 holding the name and column 1 the
			// value.
			if (!m_VersionedDataFor_T.ContainsKey(key_T))
				m_VersionedDataFor_T.Add(key_T, new VersionedLayer());
			m_VersionedDataFor_T[key_T].AddValuesByPropertyNames(versionKey, propertyValuesByPropertyNames);
		}

		public void
		AddValuesByPropertyNamesFor(IEnumerable<T> kes_T, uint versionKey, object[,] propertyValuesByPropertyNames)
		{
			if (kes_T == null)
			{
				throw new ArgumentNullException(
					string.Format("DataObjectsRepository<{0}>: Коллекция ключей не может быть null.", typeof(T).Name)
					);
			}
			foreach (T key_T in kes_T)
				AddValuesByPropertyNamesFor(key_T, versionKey, propertyValuesByPropertyNames);
		}

		public void
		AddDataTypeFullNameFor(T key_T, uint versionKey, string DataTypeFullName)
		{
			if (!m_VersionedDataFor_T.ContainsKey(key_T))
				m_VersionedDataFor_T.Add(key_T, new VersionedLayer());
			m_VersionedDataFor_T[key_T].AddDataTypeFullName(versionKey, DataTypeFullName);
		}

		public void
		AddDataTypeFullNamesFor(T key_T, uint versionKey, IEnumerable<string> DataTypeFullNames)
		{
			if (!m_VersionedDataFor_T.ContainsKey(key_T))
				m_VersionedDataFor_T.Add(key_T, new VersionedLayer());
			m_VersionedDataFor_T[key_T].AddDataTypeFullNames(versionKey, DataTypeFullNames);
		}

		public Dictionary<string, object>
		GetDataChangesForVersion(T key_T, uint versionKey)
		{
			// Returns only the entries recorded at the nearest version not above versionKey, not
			// the merged state; the dictionary is the stored one, so a caller changing it alters
			// the repository.
			if (!m_VersionedDataFor_T.ContainsKey(key_T))
				return null;
			return m_VersionedDataFor_T[key_T].GetDataChangesForVersion(versionKey);
		}
		public List<string>
		GetDataTypeFullNamesForVersion(T key_T, uint versionKey)
		{
			// Returns only the name list of the nearest version not above versionKey, whereas
			// GetAllDataTypeFullNamesForVersionBy merges every earlier list.
			if (!m_VersionedDataFor_T.ContainsKey(key_T))
				return null;
			return m_VersionedDataFor_T[key_T].GetDataTypeFullNamesForVersion(versionKey);
		}

		public IEnumerable<KeyValuePair<T, Dictionary<string, object>>> FullDataForLastVersion
		{
			// Evaluated lazily, with one merged dictionary per key as enumeration reaches it; a
			// key without data entries throws when reached, and adding a key mid-enumeration makes
			// the dictionary enumerator throw InvalidOperationException.
			get
			{
				foreach (KeyValuePair<T, VersionedLayer> KVP in m_VersionedDataFor_T)
					yield return new KeyValuePair<T, Dictionary<string, object>>(KVP.Key, KVP.Value.GetFullDataForLastVersion());
			}
		}

		public uint
		GetLastKeyForData(T key_T)
		{
			// There is no key check here: an unknown key throws KeyNotFoundException from the
			// dictionary indexer, and a layer without data entries throws from LastKeyForData.
			return m_VersionedDataFor_T[key_T].LastKeyForData;
		}
		public uint
		GetLastKeyForTypeFullNames(T key_T)
		{
			return m_VersionedDataFor_T[key_T].LastKeyForTypeFullNames;
		}

		public bool
		HasData(T key_T)
		{
			if (!m_VersionedDataFor_T.ContainsKey(key_T))
				return false;
			return m_VersionedDataFor_T[key_T].HasData;
		}
		public bool
		HasTypeFullNames(T key_T)
		{
			if (!m_VersionedDataFor_T.ContainsKey(key_T))
				return false;
			return m_VersionedDataFor_T[key_T].HasTypeFullNames;
		}



		/// <summary>
		/// Keeps the history for one key: each version number maps to the entries written at that
		/// version only, and reads rebuild state by walking versions in SortedList ascending order.
		/// </summary>
		class VersionedLayer
		{
			readonly SortedList<uint, Dictionary<string, object>> m_VersionedChangedData;
			readonly SortedList<uint, List<string>> m_VersionedDataTypeFullNames;


			internal VersionedLayer()
			{
				m_VersionedChangedData =
					new SortedList<uint, Dictionary<string, object>>();
				m_VersionedDataTypeFullNames =
					new SortedList<uint, List<string>>();
			}

			public void
			ClearAllData()
			{
				m_VersionedChangedData.Clear();
				m_VersionedDataTypeFullNames.Clear();
			}


			public void
			AddValueByPropertyName(uint versionKey, string propertyName, object propertyValue)
			{
				if (String.IsNullOrEmpty(propertyName))
				{
					throw new ArgumentNullException(
						"VersionedLayer: Значение строкового ключа не может быть пустым."
					);
				}
				// Within one version the first value for a name wins and a repeated name is
				// ignored, so a newer value has to go to a higher version, where reads give it
				// precedence.
				if (!m_VersionedChangedData.ContainsKey(versionKey))
					m_VersionedChangedData.Add(versionKey, new Dictionary<string, object>());
				if (!m_VersionedChangedData[versionKey].ContainsKey(propertyName))
					m_VersionedChangedData[versionKey].Add(propertyName, propertyValue);
			}

			public void
			AddValueByPropertyName(uint versionKey, object propertyName, object propertyValue)
			{
				if (propertyName == null)
				{
					throw new ArgumentNullException(
						"VersionedLayer: Значение строкового ключа не может быть null."
					);
				}
				// Converting with ToString means an object whose text is empty is rejected by the
				// string overload.
				AddValueByPropertyName(versionKey, propertyName.ToString(), propertyValue);
			}

			public void
			AddValuesByPropertyNames(uint versionKey, object[,] propertyValuesByPropertyNames)
			{
				if (propertyValuesByPropertyNames == null)
				{
					throw new ArgumentNullException(
						"VersionedLayer: ссылка на массив данных не может быть null."
					);
				}
				// Walks rows 0 to GetUpperBound(0) and reads columns 0 and 1 only; for example
				// {{"A",1},{"B",2}} adds A=1 and B=2. A null name in a later row throws after the
				// earlier rows are already stored.
				for (int i = 0; i <= propertyValuesByPropertyNames.GetUpperBound(0); i++)
					AddValueByPropertyName(
						versionKey,
						propertyValuesByPropertyNames[i, 0],
						propertyValuesByPropertyNames[i, 1]
					);
			}

			public void
			AddDataTypeFullName(uint versionKey, string DataTypeFullName)
			{
				if (String.IsNullOrEmpty(DataTypeFullName))
				{
					throw new ArgumentNullException(
						"VersionedLayer: Полное наименование типа не может быть пустым."
					);
				}
				if (!m_VersionedDataTypeFullNames.ContainsKey(versionKey))
					m_VersionedDataTypeFullNames.Add(versionKey, new List<string>());
				// Each name is kept once per version; Contains makes every add linear in the list
				// length.
				if (!m_VersionedDataTypeFullNames[versionKey].Contains(DataTypeFullName))
					m_VersionedDataTypeFullNames[versionKey].Add(DataTypeFullName);
			}

			public void
			AddDataTypeFullNames(uint versionKey, IEnumerable<string> DataTypeFullNames)
			{
				if (DataTypeFullNames == null)
				{
					throw new ArgumentNullException(
						"VersionedLayer: ссылка на коллекцию полных наименований типов не может быть null."
					);
				}
				// The version's list is created even for an empty sequence, so HasTypeFullNames
				// becomes true while GetAllDataTypeFullNamesForVersion can still find no names and
				// throw.
				if (!m_VersionedDataTypeFullNames.ContainsKey(versionKey))
					m_VersionedDataTypeFullNames.Add(versionKey, new List<string>());
				foreach (string DataTypeFullName in DataTypeFullNames)
					if (!m_VersionedDataTypeFullNames[versionKey].Contains(DataTypeFullName))
						m_VersionedDataTypeFullNames[versionKey].Add(DataTypeFullName);
			}

			
			public Dictionary<string, object>
			GetDataChangesForVersion(uint versionKey)
			{
				return m_VersionedChangedData[_GetVersionKeyForData(versionKey)];
			}
			public List<string>
			GetDataTypeFullNamesForVersion(uint versionKey)
			{
				return m_VersionedDataTypeFullNames[_GetVersionKeyForTypeFullNames(versionKey)];
			}

			/// <summary>
			/// A version is readable when at least one data version exists and versionKey is not
			/// below the first one; any higher value, even past the last version, is valid and
			/// resolves to the entries stored up to it.
			/// </summary>
			public bool
			IsValidVersionKeyForData(uint versionKey)
			{
				if (m_VersionedChangedData.Count.Equals(0))
					return false;
				return (_FirstKeyForData <= versionKey);
			}
			public bool
			IsValidVersionKeyForTypeFullNames(uint versionKey)
			{
				if (m_VersionedDataTypeFullNames.Count.Equals(0))
					return false;
				return (_FirstKeyForTypeFullNames <= versionKey);
			}

			public Dictionary<string, object>
			GetFullDataForVersion(uint versionKey)
			{
				if (!IsValidVersionKeyForData(versionKey))
				{
					throw new ArgumentOutOfRangeException(
						"VersionedLayer: Заданный ключ версии находится вне диапазона ключей словаря."
					);
				}
				uint[] keys = _GetPreviousKeysForVersionKey(versionKey);
				Dictionary<string, object> fullDataForVersion =
					new Dictionary<string, object>();
				// Merges from newest to oldest among versions up to versionKey, keeping the first
				// value seen per name so newer versions override. For example, with version 1
				// {A=1,B=2} and version 3 {A=5}, versionKey 2 gives {A=1,B=2}, versionKey 4 gives
				// {A=5,B=2}, and versionKey 0 throws.
				for (int i = keys.Length - 1; i >= 0; i--)
					foreach (KeyValuePair<string, object> pair in m_VersionedChangedData[keys[i]])
					{
						if (!fullDataForVersion.ContainsKey(pair.Key))
							fullDataForVersion.Add(pair.Key, pair.Value);
					}
				// A new dictionary is built on each call, unlike GetDataChangesForVersion, which
				// hands out the stored one.
				return fullDataForVersion;
			}

			public Dictionary<string, object>
			GetFullDataForLastVersion()
			{
				return GetFullDataForVersion(LastKeyForData);
			}

			public object
			GetValueForVersion(uint versionKey, string valueKey)
			{
				if (!IsValidVersionKeyForData(versionKey))
					throw new ArgumentOutOfRangeException(
						"VersionedLayer: Заданный ключ версии находится вне диапазона ключей словаря."
					);

				if (String.IsNullOrEmpty(valueKey))
					throw new ArgumentOutOfRangeException(
						"VersionedLayer: Строковый ключ искомого значения не может быть пустым."
					);

				uint[] keys = _GetPreviousKeysForVersionKey(versionKey);
				// Uses the same newest-first search but stops at the first version that holds the
				// name; in the example above, at versionKey 4 A is 5 and B is 2.
				for (int i = keys.Length - 1; i >= 0; i--)
					if (m_VersionedChangedData[keys[i]].ContainsKey(valueKey))
						return m_VersionedChangedData[keys[i]][valueKey];
				// A name never written up to this version is an error rather than a null result.
				throw new ArgumentOutOfRangeException(
					string.Format(
						"VersionedLayer: Для заданной версии \"{0}\" отсутствует значение для строкового ключа \"{1}\".",
						versionKey,
						valueKey
					)
				);
			}

			public object
			GetValueForLastVersion(string valueKey)
			{
				return GetValueForVersion(LastKeyForData, valueKey);
			}

			public List<string>
			GetAllDataTypeFullNamesForVersion(uint versionKey)
			{
				if (!IsValidVersionKeyForTypeFullNames(versionKey))
					throw new ArgumentOutOfRangeException(
						"VersionedLayer: Заданный ключ находится вне диапазона ключей словаря."
					);

				// Unlike the data merge, names are collected oldest first as a union, so a name
				// from an earlier version stays listed even when later versions omit it; the order
				// is order of first appearance.
				List<string> values = new List<string>();
				foreach (uint key in m_VersionedDataTypeFullNames.Keys)
				{
					if (key > versionKey)
						break;
					foreach (string val in m_VersionedDataTypeFullNames[key])
						if (!values.Contains(val))
							values.Add(val);
				}
				// Reached only when every contributing version holds an empty list, which
				// AddDataTypeFullNames can create.
				if (values.Count.Equals(0))
				{
					throw new ArgumentOutOfRangeException(
						"VersionedLayer: Список полных наименований типов объектов не содержит ни одного значения."
					);
				}
				return values;
			}
			public List<string>
			GetAllDataTypeFullNamesForLastVersion()
			{
				return GetAllDataTypeFullNamesForVersion(LastKeyForTypeFullNames);
			}


			private uint
			_GetVersionKeyForData(uint versionKey)
			{
				if (!IsValidVersionKeyForData(versionKey))
				{
					throw new ArgumentOutOfRangeException(
						"VersionedLayer: Заданный ключ находится вне диапазона ключей словаря."
					);
				}
				// An exact hit returns at once; otherwise the loop keeps the greatest stored
				// version below versionKey, so versions 1 and 3 with versionKey 2 give 1.
				if (m_VersionedChangedData.ContainsKey(versionKey))
					return versionKey;

				uint key = _FirstKeyForData;
				foreach (uint buferKey in m_VersionedChangedData.Keys)
				{
					if (buferKey > versionKey)
						break;
					key = buferKey;
				}
				return key;
			}
			private uint
			_GetVersionKeyForTypeFullNames(uint versionKey)
			{
				if (!IsValidVersionKeyForTypeFullNames(versionKey))
				{
					throw new ArgumentOutOfRangeException(
						"VersionedLayer: Заданный ключ находится вне диапазона ключей словаря."
					);
				}
				if (m_VersionedDataTypeFullNames.ContainsKey(versionKey))
					return versionKey;

				uint key = _FirstKeyForTypeFullNames;
				foreach (uint buferKey in m_VersionedDataTypeFullNames.Keys)
				{
					if (buferKey > versionKey)
						break;
					key = buferKey;
				}
				return key;
			}

			private uint[]
			_GetPreviousKeysForVersionKey(uint versionKey)
			{
				// Relies on SortedList keys being ascending: the loop stops at the first key above
				// versionKey and returns every stored version up to and including it, oldest
				// first.
				List<uint> keys = new List<uint>(m_VersionedChangedData.Count);
				foreach (uint key in m_VersionedChangedData.Keys)
				{
					if (key > versionKey)
						break;
					keys.Add(key);
				}
				return keys.ToArray();
			}


			/// <summary>
			/// Read only after a Count check, because Keys[0] on an empty list throws.
			/// </summary>
			private uint
			_FirstKeyForData
			{
				get
				{
					return m_VersionedChangedData.Keys[0];
				}
			}
			private uint
			_FirstKeyForTypeFullNames
			{
				get
				{
					return m_VersionedDataTypeFullNames.Keys[0];
				}
			}

			/// <summary>
			/// Throws ArgumentOutOfRangeException when no data version exists, since the index
			/// becomes -1; callers guard with HasData.
			/// </summary>
			public uint
			LastKeyForData
			{
				get
				{
					return m_VersionedChangedData.Keys[m_VersionedChangedData.Count - 1];
				}
			}
			public uint
			LastKeyForTypeFullNames
			{
				get
				{
					return m_VersionedDataTypeFullNames.Keys[m_VersionedDataTypeFullNames.Count - 1];
				}
			}

			public bool
			HasData
			{
				get
				{
					return (m_VersionedChangedData.Count > 0);
				}
			}
			public bool
			HasTypeFullNames
			{
				get
				{
					return (m_VersionedDataTypeFullNames.Count > 0);
				}
			}
		}
	}
}
