/*
 * Caches, for one device node, file metadata and orbit data keyed by data creation time, plus a
 * check flag for each metadata entry. AddRegionDeviceFileMetaData registers new metadata, gives
 * each a false flag and raises ListDeviceFileMetaDataChanged with only the new items. ItemChecked
 * returns cached orbit data or asks the device node to load it for the current seance, then reads
 * it back from m_Datas. A stored seance key lets RemoveDeletedSeanceKey empty the whole cache when
 * that key is reported deleted.
 */
using System; using Zenledor.VDEConnectivity; 
using System.Collections.Generic; 

namespace Zenledor.VDERealtime
{
    public class Cashe_OrbitDataFromDevice
    {
        private readonly RTOnlineDeviceNode m_DeviceNode;

        private readonly object m_Locker;

        /// <summary>
        /// Orbit data per creation time; filled through AddInspection, at most one entry per time.
        /// </summary>
        private readonly Dictionary<DateTime, OrbitDO> m_Datas;
        private readonly Dictionary<DateTime, DeviceFileMetaDataDO> m_DeviceFileMetaData;
        /// <summary>
        /// Holds one flag per key of m_DeviceFileMetaData, since both are added in the same step
        /// and cleared together.
        /// </summary>
        private readonly Dictionary<DateTime, bool> m_DataChecks;

        private string m_SeanceKey;

        public Cashe_OrbitDataFromDevice(RTOnlineDeviceNode device_node)
        {
            m_Datas = new Dictionary<DateTime, OrbitDO>();
            m_DeviceFileMetaData = new Dictionary<DateTime, DeviceFileMetaDataDO>();
            m_DataChecks = new Dictionary<DateTime, bool>();

            m_DeviceNode = device_node;
            m_SeanceKey = "";
            m_Locker = new Object();
        }

        /// <summary>
        /// Stores nothing itself; it only raises ListChanged with the whole list if at least one
        /// item's creation time has no orbit data yet. With T1 cached and input [T1, T2], T2 is
        /// missing, so the handler receives both items; an empty list never raises it.
        /// </summary>
        public virtual void UpdateData(List<DeviceFileMetaDataDO> data)
        {
            Boolean b_pointContains = false;

            lock(m_Locker)
            {
                for(int i = 0;i < data.Count; i++)
                {
                    if(!m_Datas.ContainsKey(data[i].DataCreationTime))
                    {
                        b_pointContains = true;
                    }
                }

                if(null != ListChanged)
                {
                    if(b_pointContains)
                    {
                        ListChanged(data);
                    }
                }
            }
        }

        public delegate void ListChangedEvent(List<DeviceFileMetaDataDO> data);

        public event ListChangedEvent ListChanged;

        public Dictionary<DateTime, OrbitDO> Datas
        {
            get
            {
                return m_Datas;
            }
        }

        /// <summary>
        /// Exposes the live dictionary, so callers see and can change the cache's own flags.
        /// </summary>
        public Dictionary<DateTime, Boolean> DataChecks
        {
            get
            {
                return m_DataChecks;
            }
        }

        public void UncheckAll()
        {
            lock(m_Locker)
            {
                // Iterating the metadata keys touches every flag, because the two dictionaries
                // share the same keys.
                foreach(DateTime key in m_DeviceFileMetaData.Keys)
                {
                    m_DataChecks[key] = false;
                }
            }
        }

        /// <summary>
        /// Returns a snapshot; later changes to the flags do not show up in it.
        /// </summary>
        public Dictionary<DateTime, Boolean> DataChecksCopy
        {
            get
            {
                return new Dictionary<DateTime, bool>(m_DataChecks);
            }
        }

        private Dictionary<DateTime, DeviceFileMetaDataDO> DeviceFileMetaData
        {
            get
            {
                return m_DeviceFileMetaData;
            }
        }

        public IEnumerable<DateTime> GetDataCreationTimeCollection()
        {
            IEnumerable<DateTime> result;

            lock(m_Locker)
            {
                // Copying the keys under the lock lets callers enumerate the result without
                // holding m_Locker.
                result = new List<DateTime>(m_DeviceFileMetaData.Keys);
            }

            return result;
        }

        public DeviceFileMetaDataDO GetDeviceFileMetaData(DateTime creationTime)
        {
            DeviceFileMetaDataDO result;

            lock(m_Locker)
            {
                if(m_DeviceFileMetaData.ContainsKey(creationTime))
                {
                    result = m_DeviceFileMetaData[creationTime];
                }
                else
                {
                    // A missing creation time is reported by throwing rather than by returning
                    // null.
                    throw new Exception(String.Format("Not exist value <{0}> in data creation time collection!!!",creationTime.ToString()));
                }
            }

            return result;
        }

        public void AddRegionDeviceFileMetaData(IEnumerable<DeviceFileMetaDataDO> datas)
        {
            List<DeviceFileMetaDataDO> changedItems = new List<DeviceFileMetaDataDO>();

            lock(m_Locker)
            {
                // The ContainsKey test runs before every Add, so items already cached or repeated
                // in the same batch are skipped. With T1 cached and input [T1, T2, T2], only the
                // first T2 is added and reported.
                foreach(DeviceFileMetaDataDO dataItem in datas)
                {
                    if(!m_DeviceFileMetaData.ContainsKey(dataItem.DataCreationTime))
                    {
                        m_DeviceFileMetaData.Add(dataItem.DataCreationTime,dataItem);
                        m_DataChecks.Add(dataItem.DataCreationTime,false);
                        changedItems.Add(dataItem);
                    }
                }
            }

            // The event is raised after the lock is released and only when something new was
            // added.
            if(changedItems.Count > 0)
            {
                OnListDeviceFileMetaDataChanged(changedItems);
            }
        }

        /// <summary>
        /// The first inspection for a creation time wins; later ones are ignored and return false.
        /// </summary>
        public Boolean AddInspection(DeviceFileMetaDataDO data_item,OrbitDO inspection)
        {
            if(!m_Datas.ContainsKey(data_item.DataCreationTime))
            {
                m_Datas.Add(data_item.DataCreationTime,inspection);
                return true;
            }

            return false;
        }

        public OrbitDO ItemChecked(RTPointNode node,DeviceFileMetaDataDO data_item)
        {
            OrbitDO result;

            lock(m_Locker)
            {
                if(m_Datas.ContainsKey(data_item.DataCreationTime))
                {
                    result = m_Datas[data_item.DataCreationTime];
                }
                else
                {
                    try
                    {
                        // The lock stays held during this device call. A true result is expected
                        // to leave an entry in m_Datas; if none is there, the lookup throws and
                        // the catch returns null.
                        if(m_DeviceNode.UpdateInspectionDataCurrentSeance(node, data_item))
                        {
                            result = m_Datas[data_item.DataCreationTime];
                        }
                        else
                        {
                            result = null;
                        }
                    }
                    catch
                    {
                        result = null;
                    }
                }
            }

            return result;
        }

        public void StoreCurrentSeanceKey(String seanceKey)
        {
            m_SeanceKey = seanceKey;
        }

        public void RemoveDeletedSeanceKey(String seanceKey)
        {
            // Comparing upper-cased strings makes the key match case-insensitive.
            if(m_SeanceKey.ToUpper().Equals(seanceKey.ToUpper()))
            {
                Clear();
            }
        }

        /// <summary>
        /// Empties all three dictionaries and forgets the seance key, so later lookups start from
        /// nothing.
        /// </summary>
        internal void Clear()
        {
            lock(m_Locker)
            {
                m_Datas.Clear();
                m_DataChecks.Clear();
                m_DeviceFileMetaData.Clear();

                m_SeanceKey = "";
            }
        }

        public delegate void ListDeviceFileMetaDataChangedHandler(object sender,ListDeviceFileMetaDataChangedArgs arg);

        /// <summary>
        /// Carries the list of newly added metadata items to ListDeviceFileMetaDataChanged
        /// handlers.
        /// </summary>
        public class ListDeviceFileMetaDataChangedArgs : EventArgs
        {
            private List<DeviceFileMetaDataDO> m_Data;

            public ListDeviceFileMetaDataChangedArgs(List<DeviceFileMetaDataDO> data)
            {
                m_Data = data;
            }

            public List<DeviceFileMetaDataDO> Data
            {
                get
                {
                    return m_Data;
                }
            }
        }

        public event ListDeviceFileMetaDataChangedHandler ListDeviceFileMetaDataChanged;

        private void OnListDeviceFileMetaDataChanged(List<DeviceFileMetaDataDO> datas)
        {
            // Raising only when a handler is attached avoids invoking a null delegate.
            if(null != ListDeviceFileMetaDataChanged)
            {
                ListDeviceFileMetaDataChanged(this,new ListDeviceFileMetaDataChangedArgs(datas));
            }
        }
    }
}
