/*
 * Serves as the base for typed readers that pull single named values for one fixed key out of a
 * shared DataObjectsRepository. A subclass chooses at construction either the latest version or a
 * fixed version number. Its properties call GetValueForKey, which checks that the key has data and
 * then asks the repository for the newest value at or below the chosen version.
 */
using System;

namespace Zenledor.VDESrv
{
	public abstract class DataProvider<T> where T : IComparable
	{
		#region [ Атрибуты ]

		protected readonly DataObjectsRepository<T> m_Repository;
		protected readonly T m_T_Key;

		protected readonly uint m_VersionKey;
		protected readonly bool m_GetDataForLastVersion;

		#endregion

		#region [ Конструкторы класса ]

		protected DataProvider(T key_T, DataObjectsRepository<T> repository)
		{
			if (key_T == null)
			{
				throw new ArgumentNullException(
					"DataProvider: Ссылка на ключ типа не может быть null."
				);
			}
			if (repository == null)
			{
				throw new ArgumentNullException(
					"DataProvider: Ссылка на репозиторий не может быть null."
				);
			}
			m_T_Key = key_T;
			m_Repository = repository;
			m_VersionKey = 0;
			// The flag, not the number, selects the latest-version path, so version 0 here is
			// never looked up.
			m_GetDataForLastVersion = true;
		}

		protected DataProvider(T key_T, DataObjectsRepository<T> repository, uint versionKey)
			: this(key_T, repository)
		{
			// The chained constructor has already set the latest-version defaults, and these
			// readonly fields are overwritten while still inside construction.
			m_GetDataForLastVersion = false;
			m_VersionKey = versionKey;
		}

		#endregion

		protected object
		GetValueForKey(string valueKey)
		{
			// Checked first because an absent key, or one with only type names, would otherwise
			// fail deeper with a less specific exception.
			if (!m_Repository.HasData(m_T_Key))
			{
				throw new ArgumentOutOfRangeException(
					string.Format("DataProvider: Для ключа типа \"{0}\" - {1} в репозитории отсутствуют данные.", typeof(T).Name, m_T_Key)
				);
			}
			if (!m_GetDataForLastVersion)
				return m_Repository.GetValueForVersion(m_T_Key, m_VersionKey, valueKey);
			return m_Repository.GetValueForLastVersion(m_T_Key, valueKey);
		}
	}
}
