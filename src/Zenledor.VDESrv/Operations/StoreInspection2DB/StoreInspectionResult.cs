/*
 * Holds the outcome of one inspection import: two lists of machine-event GUIDs and flags for
 * errors and warnings. Clear empties both lists and resets both flags, so one instance can be
 * reused.
 */
using System;
using System.Collections.Generic;

namespace Zenledor.VDESrv.Operations.StoreInspection2DB
{
    #region StoreInspectionResult
    sealed class StoreInspectionResult
    {
        public void Clear()
        {
            MachineEventIDList.Clear();
            MachineEventIDListForSend.Clear();

            this.ErrorExists = false;
            this.WarningsExists = false;
        }

        public List<Guid> MachineEventIDList
        {
            get { return m_MachineEventIDList; } 
        }

        public List<Guid> MachineEventIDListForSend
        {
            get { return m_MachineEventIDListForSend; } 
        }
        
        public bool ErrorExists
        {
            get { return m_ErrorExists; } 
            set { m_ErrorExists = value; } 
        }

        public bool WarningsExists
        {
            get { return m_WarningsExists; } 
            set { m_WarningsExists = value; } 
        }

        #region Fields
        /// <summary>
        /// The lists are readonly and exposed only through getters, so callers fill them in place,
        /// and Clear keeps the same list instances.
        /// </summary>
        readonly List<Guid> m_MachineEventIDList = new List<Guid>();
        readonly List<Guid> m_MachineEventIDListForSend = new List<Guid>();
        bool m_ErrorExists;
        bool m_WarningsExists;
        #endregion
    }
    #endregion
}
