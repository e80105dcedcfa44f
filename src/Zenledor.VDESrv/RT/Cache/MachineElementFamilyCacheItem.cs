using System;
using System.Collections.Generic;
using Zenledor.VDFObjects;

namespace Zenledor.VDESrv.RT.Cache
{
    /// <summary>
    /// Кэш одного элемента сущности "Механизм", построенный на основании данных "семейства зависимых таблиц"
    /// </summary>
    sealed class MachineElementFamilyCacheItem
    {
        readonly Guid m_ElementID;
        bool m_UpdatedVersionInCurrentSession;
        int m_CacheVersion = 1;
        List<TrendHandlerCacheItem> m_Trends = new List<TrendHandlerCacheItem>();
        Dictionary<uint, APFDataCacheItem> m_APFLinks = new Dictionary<uint, APFDataCacheItem>();

        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="elementID">ID элемента сущности "Механизм", для которого строится данный кэш</param>
        public MachineElementFamilyCacheItem( Guid elementID )
        {
            m_ElementID = elementID;
        }


        /// <summary>
        /// ID элемента сущности "Механизм", для которого строится данный кэш
        /// </summary>
        public Guid ElementId
        {
            get { return m_ElementID; }
        }

        /// <summary>
        /// Текущая версия кэша
        /// </summary>
        public int CacheVersion
        {
            get { return m_CacheVersion; }
            set
            {
                m_CacheVersion = value;
            }
        }

        /// <summary>
        /// Получить кэш трендов
        /// </summary>
        public List<TrendHandlerCacheItem> Trends
        {
            get { return m_Trends; }
        }

        /// <summary>
        /// Получить кэш связей АФЧХ
        /// </summary>
        public Dictionary<uint, APFDataCacheItem> ApfLinks
        {
            get { return m_APFLinks; }
        }
        /// <summary>
        /// Начало обновления кэша
        /// </summary>
        public void BeginUpdate()
        {
            // Opens an update session so that the version is raised at most once in it.
            m_UpdatedVersionInCurrentSession = false;
        }

        /// <summary>
        /// Repeat calls within one session after BeginUpdate do nothing.
        /// </summary>
        public void IncrementVersion()
        {
            if (!m_UpdatedVersionInCurrentSession)
            {
                m_CacheVersion++;
                m_UpdatedVersionInCurrentSession = true;
            }
        }

        /// <summary>
        /// Очищает кэш для элемента сущности "Механизм"
        /// </summary>
        public void DropCachedTrends()
        {
            m_Trends = null;
            m_Trends = new List<TrendHandlerCacheItem>();
            m_APFLinks = null;
            m_APFLinks = new Dictionary<uint, APFDataCacheItem>();
        }

    }
}
