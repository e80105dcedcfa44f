/*
 * Serializable reference table of machine states keyed by state type. RefTableMachineStates keeps
 * entries in a SortedDictionary by the type's int value and its getters hand out clones, so stored
 * entries cannot be changed through what they return.
 */
using System;
using System.Collections.Generic;
using Zenledor.DomainObjects;

namespace Zenledor.VDEFacade
{
    [Serializable]
    public class RefTableMachineState
    {
        int m_TypeID;
        public MachineStateTypes TypeID 
        { 
            // Stored as an int and converted back through EnumerationConverter on every read.
            get { return (MachineStateTypes)EnumerationConverter.ConvertToEnumValue(typeof(MachineStateTypes), m_TypeID); }
            set { m_TypeID = (int)value; }
        }
        public string Name;

        #region Cloning
        public virtual object Clone()
        {
            // Copies the int directly, skipping the enum conversion.
            return new RefTableMachineState() { m_TypeID = this.m_TypeID, Name = this.Name };
        }
        #endregion Cloning
    }
        
    [Serializable]
    public class RefTableMachineStates
    {
        SortedDictionary<int, RefTableMachineState> m_arrMachineStates = new SortedDictionary<int, RefTableMachineState>();

        public RefTableMachineState[] GetAllMachineStates()
        {
            RefTableMachineState[] items = new RefTableMachineState[m_arrMachineStates.Count];
            int i = 0;
            foreach (KeyValuePair<int, RefTableMachineState> item in m_arrMachineStates)
            {
                // Entries come out in ascending type value order, each as a fresh clone.
                items[i++] = (RefTableMachineState)item.Value.Clone();
            }
            return items;
        }

        public void AddMachineState(RefTableMachineState state)
        {
            // The given instance itself is stored; Add throws ArgumentException if that state type
            // is already present.
            m_arrMachineStates.Add((int)state.TypeID, state);
        }

        public RefTableMachineState GetMachineState(MachineStateTypes stateType)
        {
            RefTableMachineState state = null;
            // Null for a type not in the table.
            if (!m_arrMachineStates.TryGetValue((int)stateType, out state))
                return null;

            return (RefTableMachineState)state.Clone();
        }
    }

}
