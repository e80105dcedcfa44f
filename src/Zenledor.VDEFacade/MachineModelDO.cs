/*
 * Holds a machine model's description and its list of elements, with two change flags. IsChanged
 * reflects only the model's own properties. IsGlobalChanged is also true when any element reports
 * a global change. The setters of Properties and ModelElements mark the flags.
 */
using System;
using System.Collections.Generic;

using Zenledor.DomainObjects;

namespace Zenledor.VDEFacade
{
    [Serializable]
    public class MachineModelDO : BaseDO
    {
        private MachineModel m_Properties = new MachineModel();
        private List<MachineModelElementDO> m_ModelElements = new List<MachineModelElementDO>();

        private bool m_UsedInMachine;

        public override bool IsChanged
        {
            get { return ((Description)m_Properties).IsChanged || m_IsChanged; }
        }

        public override bool IsGlobalChanged
        {
            get
            {
                // Example: with three elements and unchanged properties, a global change in the
                // second element returns true at i = 1 without checking the rest.
                for (int i = 0; i < m_ModelElements.Count; i++)
                {
                    if (m_ModelElements[i].IsGlobalChanged)
                        return true;
                }
                return ((Description)m_Properties).IsChanged || m_IsGlobalChanged;
            }
        }

        public List<MachineModelElementDO> ModelElements
        {
            get { return m_ModelElements; }
            set
            {
                // Replacing the list marks only the global flag; adding to or removing from the
                // returned list marks nothing here.
                m_ModelElements = value;
                m_IsGlobalChanged = true;
            }
        }

        public MachineModel Properties
        {
            get { return m_Properties; }
            set
            {
                m_Properties = value;
                m_IsChanged = true;
                m_IsGlobalChanged = true;
            }
        }

        /// <summary>
        /// Работают ли данные ModelElements модели с машиной сейчас (При ипользовании модели) или нет (при редактировании).
        /// </summary>
        public bool UsedInMachine
        {
            get { return m_UsedInMachine; }
            set { m_UsedInMachine = value; }
        }
    }
}
