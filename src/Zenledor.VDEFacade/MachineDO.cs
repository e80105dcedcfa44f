using System;

namespace Zenledor.VDEFacade
{
    [Serializable]
    public class MachineDO : BaseDO
    {
        #region data members
        private DomainObjects.Machine m_Properties = new DomainObjects.Machine();
        private Guid m_MachineModelID = Guid.Empty;
        private int m_ShortMachineID = 0;
        /// <summary>
        /// Mail sending is on by default.
        /// </summary>
        private bool m_IsSendMail = true;

        #endregion
        #region public interface

        #region public properties of class
        /// <summary>
        /// Определяет состояние объекта. Объект изменен? True - да, False - нет.
        /// Данное условие является логическим "ИЛИ" условия из локального состояния объекта (isChanged) и
        /// глобального состояния объекта (IsGlobalChanged)
        /// </summary>
        public override bool IsChanged
        {
            // Changed if either the wrapped Machine or this wrapper's own flag reports a change.
            get { return m_Properties.IsChanged || m_IsChanged; }
        }

        /// <summary>
        /// Определяет состояние объекта. Объект изменен? True - да, False - нет.
        /// Данное условие является логическим "ИЛИ" условия из локального состояния объекта (isChanged) и
        /// глобального состояния объекта (IsGlobalChanged)
        /// </summary>
        public override bool IsGlobalChanged
        {
            get { return m_Properties.IsChanged || m_IsGlobalChanged; }
        }
        #endregion

        #region Public Properties implementation
        public DomainObjects.Machine Properties
        {
            get { return m_Properties; }
            set
            {
                m_Properties = value;
                m_IsChanged = true;
                m_IsGlobalChanged = true;
            }
        }

        public Guid MachineModelID
        {
            get { return m_MachineModelID; }
            set
            {
                // Setting the model marks both flags even when the value is unchanged.
                m_MachineModelID = value;
                m_IsChanged = true;
                m_IsGlobalChanged = true;
            }
        }

        /// <summary>
        /// Unlike MachineModelID, setting ShortMachineId or IsSendMail leaves both change flags
        /// untouched.
        /// </summary>
        public int ShortMachineId
        {
            get { return m_ShortMachineID; }
            set { m_ShortMachineID = value; }
        }
        public bool IsSendMail
        {
            get { return m_IsSendMail; }
            set { m_IsSendMail = value; }
        }

        #endregion
        #endregion
    }
}
