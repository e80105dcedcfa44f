/*
 * Bundles a database's properties with the disc total and free sizes, a creation date and per-key
 * data part statistics, and can produce a copy of itself. Every setter raises both change flags,
 * and both flags also report changes inside the database properties.
 */
using System;
using System.Collections.Generic;
using Zenledor.DomainObjects;

namespace Zenledor.VDEFacade
{
    [Serializable]
    public class DBPropertiesDO : BaseDO,ICloneable
    {
        private Zenledor.DomainObjects.Database m_Properties = new Zenledor.DomainObjects.Database();
        private long m_DiscTotalSize = 0;
        private long m_DiscFreeSize = 0;
        /// <summary>
        /// The dictionary itself can't be replaced; callers fill it through DataPartInfo, and
        /// editing its entries raises no change flag.
        /// </summary>
        private readonly Dictionary<string, DataPartInfo> m_DataPartInfo = new Dictionary<string, DataPartInfo>();
        private DateTime m_DateCreated = new DateTime();

        public override bool IsGlobalChanged
        {
            get
            {
                return m_Properties.IsChanged || m_IsGlobalChanged;
            }
        }
        public override bool IsChanged
        {
            get
            {
                return m_Properties.IsChanged || m_IsChanged;
            }
        }

        public Zenledor.DomainObjects.Database Properties { get { return m_Properties; } set { m_Properties = value; m_IsGlobalChanged = true; m_IsChanged = true; } }
        public long DiscTotalSize { get { return m_DiscTotalSize; } set { m_DiscTotalSize = value; m_IsGlobalChanged = true; m_IsChanged = true; } }
        public long DiscFreeSize { get { return m_DiscFreeSize; } set { m_DiscFreeSize = value; m_IsGlobalChanged = true; m_IsChanged = true; } }
        public Dictionary<string, DataPartInfo> DataPartInfo { get { return m_DataPartInfo; } }
        public DateTime DateCreated { get { return m_DateCreated; } set { m_DateCreated = value; m_IsGlobalChanged = true; m_IsChanged = true; } }

        //-----------------------IClonable members Begin-------------------------
        public object Clone()
        {
            // The copy is filled through the property setters, so it starts with both change flags
            // raised.
            DBPropertiesDO pRes = new DBPropertiesDO();

            // The same Database instance is assigned, so the copy and the source share one
            // properties object.
            pRes.Properties = m_Properties;
            pRes.DiscTotalSize = m_DiscTotalSize;
            pRes.DiscFreeSize = m_DiscFreeSize;
            pRes.DateCreated = m_DateCreated;

            // Each data part gets a new DataPartInfo with the same size and file count, so editing
            // the copy's entries leaves the source untouched.
            foreach (KeyValuePair<string, DataPartInfo> it in m_DataPartInfo)
            {
                DataPartInfo pData = new DataPartInfo();
                pData.FilesCount = it.Value.FilesCount;
                pData.Size = it.Value.Size;
                pRes.DataPartInfo.Add(it.Key, pData);
            }
                

            return pRes;
        }
        //-----------------------IClonable members End-------------------------
    }
}
