using System;
using System.Collections.Generic;
using System.Collections;

namespace Zenledor.VDEFacade
{
    #region Declaration of the RefTableDataObjects & RefTableDataObject Classes
    /// <summary>
    /// Контроллер, управляющий коллекцией: RefTableDataObjects.m_InstancesDO
    /// </summary>
    [Serializable]
    public class RefTableDataObjects
    {
        # region Private Fields
        /// <summary>
        /// Local copy of the shared type-name-to-key map, filled by UpdateKeysForTypes; a type name
        /// missing here makes CreateInstancesFor raise OnTypeMissed and yield nothing.
        /// </summary>
        private readonly SortedList<string, int> m_KeysOfTypeFullName;
        /// <summary>
        /// The bool marks whether a row has already produced an instance since the last ResetQueue.
        /// Ordering uses RefTableDataObject.CompareTo, so rows are visited in creation (ID) order.
        /// </summary>
        private readonly SortedList<RefTableDataObject, bool> m_InstancesDO;
        # endregion
        #region Events
        public event EventHandler<TypeMissedEventArgs> OnTypeMissed;
        public event EventHandler<InstanceNotCreatedEventArgs> OnInstanceNotCreated;

        #endregion

        public RefTableDataObjects()
        {
            m_KeysOfTypeFullName = new SortedList<string, int>();
            m_InstancesDO = new SortedList<RefTableDataObject, bool>();
        }

        public void AddDataObject(RefTableDataObject refDataObject)
        {
            if (refDataObject == null)
            {
                throw new ArgumentNullException("RefTableDataObjects: refDataObject is null.");
            }
            // A row added twice is kept once; its consumed flag is left unchanged.
            if (!m_InstancesDO.ContainsKey(refDataObject))
            {
                m_InstancesDO.Add(refDataObject, false);
            }
            // Re-copied on every add because keys for new type names are assigned in the static
            // registry when rows are built, after this collection may have been created.
            UpdateKeysForTypes();
        }

        /// <summary>
        /// Only adds keys that are not yet present, so an existing name keeps the key it was first
        /// given.
        /// </summary>
        public void UpdateKeysForTypes()
        {
            foreach (KeyValuePair<string, int> item in RefTableDataObject.KeysOfTypeFullName)
            {
                if (!m_KeysOfTypeFullName.ContainsKey(item.Key))
                {
                    m_KeysOfTypeFullName.Add(item.Key, item.Value);
                }
            }
        }

        /// <summary>
        /// Создание экземпляра типа типа sourceType из первого же элемента коллекции m_InstancesDO,
        /// содержащего ключ sourceType.
        /// </summary>
        /// <param name="sourceType">Тип экземпляра, создаваемого в результате выполнения метода</param>
        /// <returns>Созданный экземпляр типа sourceType</returns>
        public IEnumerable<object> CreateInstancesFor(Type sourceType, IDataObjectFactory factory)
        {
            if (sourceType == null)
            {
                throw new ArgumentNullException("RefTableDataObjects: sourceType is null.");
            }
            if (factory == null)
            {
                throw new ArgumentNullException("RefTableDataObjects: factory is null.");
            }
            // An unknown type raises the event and ends the sequence empty instead of throwing.
            if (!m_KeysOfTypeFullName.ContainsKey(sourceType.FullName))
            {
                if (OnTypeMissed != null)
                {
                    OnTypeMissed(this, new TypeMissedEventArgs(sourceType));
                }
                yield break;
            }
            int key = m_KeysOfTypeFullName[sourceType.FullName];
            // Matching rows are gathered first because the loop below writes to m_InstancesDO, and
            // writing to a SortedList while enumerating it would invalidate the enumerator.
            List<RefTableDataObject> sameDOs = new List<RefTableDataObject>();
            foreach (KeyValuePair<RefTableDataObject, bool> kvpair in m_InstancesDO)
            {
                // Rows already consumed are skipped, so a second enumeration for the same type
                // yields only rows that failed earlier or were added since. Call ResetQueue to
                // make all rows available again.
                if (kvpair.Key.ContainsTypeKey(key) && !kvpair.Value)
                {
                    sameDOs.Add(kvpair.Key);
                }
            }
            foreach (RefTableDataObject element in sameDOs)
            {
                // This is a lazy iterator, so the factory runs, and rows are marked, only as the
                // caller enumerates. Stopping early leaves the remaining rows unconsumed.
                object resulInstance = factory.CreateInstanceFrom(sourceType, element.ValuesByProperyNames);
                if (resulInstance != null)
                {
                    // A row is marked only on success. A row the factory returns null for stays
                    // available and raises OnInstanceNotCreated instead.
                    m_InstancesDO[element] = true;
                    yield return resulInstance;
                }
                else
                {
                    if (OnInstanceNotCreated != null)
                    {
                        OnInstanceNotCreated(this, new InstanceNotCreatedEventArgs(sourceType, element.Text, element.ValuesByProperyNames));
                    }
                }
            }
        }

        /// <summary>
        /// "Обнуление" значений коллекции m_InstancesDO
        /// </summary>
        public void ResetQueue()
        {
            // Keys are copied first because assigning through the indexer while enumerating Keys
            // would invalidate the enumerator.
            RefTableDataObject[] resetList = new RefTableDataObject[m_InstancesDO.Count];
            int i = 0;
            foreach (RefTableDataObject dataObject in m_InstancesDO.Keys)
                resetList[i++] = dataObject;
            foreach (RefTableDataObject element in resetList)
                m_InstancesDO[element] = false;
        }

        /// <summary>
        /// Unlike CreateInstancesFor, this ignores the consumed flag and reports whether any row at
        /// all carries the type. A null type throws NullReferenceException.
        /// </summary>
        public bool ContainsDataFor(Type type)
        {
            
            if (!m_KeysOfTypeFullName.ContainsKey(type.FullName))
            {
                return false;
            }
            int key = m_KeysOfTypeFullName[type.FullName];
            foreach (KeyValuePair<RefTableDataObject, bool> kvpair in m_InstancesDO)
            {
                if (kvpair.Key.ContainsTypeKey(key))
                {
                    return true;
                }
            }
            return false;
        }

        #region Classes for Events
        public class TypeMissedEventArgs : EventArgs
        {
            public readonly Type MissedType;
            public TypeMissedEventArgs(Type missedType)
            {
                MissedType = missedType;
            }
        }
        public class InstanceNotCreatedEventArgs : EventArgs
        {
            public readonly Type InstanceType;
            public readonly string RefTableDataObject_Text;
            public readonly IEnumerable<KeyValuePair<string, object>> ValuesByProperyNames;
            public InstanceNotCreatedEventArgs(Type instanceType, string refTableDO_Text, IEnumerable<KeyValuePair<string, object>> valuesByProperyNames)
            {
                InstanceType = instanceType;
                RefTableDataObject_Text = refTableDO_Text;
                ValuesByProperyNames = valuesByProperyNames;
            }
        }
        #endregion
    }

    /// <summary>
    /// RefTableDataObject - класс, описывающий тип объекта исходной таблицы MSExcel,
    /// создаваемого на основе данной строки таблицы.
    /// </summary>      
    [Serializable]
    public class RefTableDataObject : IComparable
    {
        # region Private Fields
        /// <summary>
        /// Общая для всех экземпляров список ключей - по количеству различных FullName типов C# .
        /// </summary>
        [NonSerialized]
        private static SortedList<string, int> s_KeysOfTypeFullName = new SortedList<string, int>();
        /// <summary>
        /// Счетчик экземпляров RefTableDataObject - с целью идентификации одного экземпляра от другого.
        /// </summary>        
        [NonSerialized]
        private static int s_CurrentID = 0;
        /// <summary>
        /// Shared lock guarding the static counter and the registry across all instances.
        /// </summary>
        private static readonly object s_KeysLock = new object();
        /// <summary>
        /// Each instance gets its own lock object.
        /// </summary>
        private readonly object m_ThreadLock;
        /// <summary>
        /// Keys of every target type this row can produce. A row can feed several types through
        /// AddFullNameOfType.
        /// </summary>
        private readonly List<int> TypeKeys;
        private readonly int m_ID;
        private string m_Text;
        private readonly SortedList<string, object> m_ValuesByProperyNames;


        /// <summary>
        /// Идентификация экземпляра RefTableDataObject.
        /// </summary>
        public int ID
        {
            get { return m_ID; }
        }
        /// <summary>
        /// Описательно представление экземпляра RefTableDataObject (например, номер строки в исходной таблице MSExcel)
        /// </summary>
        public string Text
        {
            get { return m_Text; }
            set { m_Text = value; }
        }
        /// <summary>
        /// Значения атрибутов со своими именами, позволяющие находить элемент структуры (в частности, типа MachineDO) по этим именам.
        /// </summary>
        internal IEnumerable<KeyValuePair<string, object>> ValuesByProperyNames
        {
            get { return m_ValuesByProperyNames; }
        }
        # endregion
        /// <summary>
        /// Конструктор экземпляра.
        /// </summary>
        /// <param name="fullNameOfType">Имя типа экземпляра, создаваемого на основе данного экземпляра RefTableDataObject</param>
        public RefTableDataObject(string fullNameOfType)
        {
            // A null name throws NullReferenceException from Trim rather than
            // ArgumentNullException. A whitespace-only name is rejected.
            if (String.IsNullOrEmpty(fullNameOfType.Trim()))
            {
                throw new ArgumentNullException("RefTableDataObject: fullNameOfType is Empty");
            }
            m_ThreadLock = new object();
            int currentKey = _GetCurrentKey(fullNameOfType, s_KeysLock);
            TypeKeys = new List<int>(1) { currentKey };
            m_ID = _GetID(s_KeysLock);
            // Default description, for example "RefTableDataObject #5" for the sixth instance
            // created in the process.
            m_Text = "RefTableDataObject #" + m_ID.ToString();
            m_ValuesByProperyNames = new SortedList<string, object>();
        }

        #region Auxiliaries methods
        /// <summary>
        /// Перевод FullNameOfType экземпляра данного класса в соответствующий ключ.
        /// </summary>
        /// <param name="fullNameOfType">FullNameOfType экземпляра данного класса</param>
        /// <returns>Ключ, соответствующий FullNameOfType экземпляра данного класса</returns>
        private static int _GetCurrentKey(string fullNameOfType, object threadLock)
        {
            lock (threadLock)
            {
                // Keys are dense and follow first appearance: the first name gets 0, the second 1,
                // and so on. Once assigned, a key never changes for the lifetime of the process.
                if (!s_KeysOfTypeFullName.ContainsKey(fullNameOfType))
                {
                    int key = s_KeysOfTypeFullName.Count;
                    s_KeysOfTypeFullName.Add(fullNameOfType, key);
                }
                return s_KeysOfTypeFullName[fullNameOfType];
            }
        }

        /// <summary>
        /// Получение идентификатора текущего экземпляра.
        /// </summary>
        /// <returns>Идентификатор текущего экземпляра</returns>
        private static int _GetID(object threadLock)
        {

            lock (threadLock)
            {
                // Post-increment, so IDs start at 0 and grow by one per instance.
                return s_CurrentID++;
            }
        }
        /// <summary>
        /// Static data is NonSerialized, so a deserialized copy's TypeKeys match only keys
        /// registered again in the receiving process.
        /// </summary>
        internal static IEnumerable<KeyValuePair<string, int>> KeysOfTypeFullName
        {
            get
            {
                foreach (KeyValuePair<string, int> KVP in s_KeysOfTypeFullName)
                    yield return KVP;
            }
        }
        #endregion

        /// <summary>
        /// Добавление к ключам TypeKeys полного текстового наименования типа создаваемого объекта.
        /// </summary>
        /// <param name="fullNameOfType">Полное наименование типа</param>
        public void AddFullNameOfType(string fullNameOfType)
        {
            if (String.IsNullOrEmpty(fullNameOfType.Trim()))
            {
                throw new ArgumentNullException("RefTableDataObject: fullNameOfType is Empty");
            }
            int key = _GetCurrentKey(fullNameOfType, s_KeysLock);
            if (!TypeKeys.Contains(key))
            {
                TypeKeys.Add(key);
            }
        }

        /// <summary>
        /// Добавление значения атрибута propertyValue и его имени propertyName
        /// </summary>
        /// <param name="propertyName">Имя атрибута propertyValue</param>
        /// <param name="propertyValue">Значение атрибута propertyValue</param>
        public void AddValueByPropertyName(string propertyName, object propertyValue)
        {
            if (String.IsNullOrEmpty(propertyName.Trim()))
            {
                throw new ArgumentNullException("RefTableDataObject: propertyName is Empty");
            }
            // The first value for a name wins; later duplicates are silently ignored.
            if (!m_ValuesByProperyNames.ContainsKey(propertyName))
            {
                m_ValuesByProperyNames.Add(propertyName, propertyValue);
            }
        }
        /// <summary>
        /// Добавление значения атрибута propertyValue и его имени propertyName
        /// </summary>
        /// <param name="propertyName">Имя атрибута propertyValue</param>
        /// <param name="propertyValue">Значение атрибута propertyValue</param>
        public void AddValueByPropertyName(object propertyName, object propertyValue)
        {
            if (propertyName == null)
            {
                throw new ArgumentNullException("RefTableDataObject: propertyName is null");
            }
            // Names are compared as text, so 5 and "5" collide.
            AddValueByPropertyName(propertyName.ToString(), propertyValue);
        }

        /// <summary>
        /// Добавление именованых значений атрибутов
        /// </summary>
        /// <param name="propertyValuesByPropertyNames">Коллекция значений атрибутов со своими именами</param>
        public void AddValuesByPropertyNames(object[,] propertyValuesByPropertyNames)
        {
            // Expects an N×2 array with names in column 0 and values in column 1; any further
            // columns are ignored. A row whose name is null throws.
            for (int i = 0; i <= propertyValuesByPropertyNames.GetUpperBound(0); i++)
            {
                AddValueByPropertyName(propertyValuesByPropertyNames[i, 0], propertyValuesByPropertyNames[i, 1]);
            }
        }
        internal bool ContainsTypeKey(int typeKey)
        {
            return TypeKeys.Contains(typeKey);
        }

        public int CompareTo(object obj)
        {
            // Throws if obj is not a RefTableDataObject. IDs are unique, so distinct rows never
            // compare equal.
            return m_ID.CompareTo(((RefTableDataObject)obj).m_ID);
        }
        #endregion
    }
}
