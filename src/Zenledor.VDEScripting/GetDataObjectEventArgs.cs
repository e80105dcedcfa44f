/*
 * Carries a requested data object name to GetDataObject handlers and brings back whatever object a
 * handler stores in DataObject, which starts as null.
 */
using System;

namespace Zenledor.VDEScripting
{
    public class GetDataObjectEventArgs: EventArgs
    {
        #region Constructor

        public GetDataObjectEventArgs(string dataObjectName)
        {
            m_Name = dataObjectName;
            m_DataObject = null;
        }

        #endregion

        #region Internal data members

        private string m_Name;
        private object m_DataObject;

        #endregion

        #region Public properties

        public string Name
        {
            get { return m_Name; }
        }

        /// <summary>
        /// If no handler sets this, it stays null, and GetItemInfo then caches a bare object under
        /// the name instead.
        /// </summary>
        public object DataObject
        {
            get { return m_DataObject; }
            set { m_DataObject = value; }
        }

        #endregion
    }
}
