using System;

namespace Zenledor.VDEFacade
{
    [Serializable]
    public class DivisionDO : BaseDO
    {
        /// <summary>
        /// Properties starts as an empty Division and is never null unless a caller assigns null.
        /// </summary>
        private DomainObjects.Division m_Properties = new DomainObjects.Division();

        /// <summary>
        /// Определяет состояние объекта. Объект изменен? True - да, False - нет.
        /// Данное условие является логическим "ИЛИ" условия из локального состояния объекта (isChanged) и
        /// глобального состояния объекта (IsGlobalChanged)
        /// </summary>
        public override bool IsGlobalChanged
        {
            // The object counts as changed if either the wrapped Division reports a change or this
            // wrapper's own flag is set.
            get { return m_Properties.IsChanged || m_IsGlobalChanged; }
        }

        /// <summary>
        /// Определяет состояние объекта. Объект изменен? True - да, False - нет.
        /// Данное условие является логическим "ИЛИ" условия из локального состояния объекта (isChanged) и
        /// глобального состояния объекта (IsGlobalChanged)
        /// </summary>
        public override bool IsChanged
        {
            get { return m_Properties.IsChanged || m_IsChanged; }
        }

        #region publick properties implementation
        public DomainObjects.Division Properties
        {
            get { return m_Properties; }
            // Replacing the whole Division sets both flags, because the new object's own IsChanged
            // may be false.
            set
            {
                m_Properties = value;
                m_IsGlobalChanged = true;
                m_IsChanged = true;
            }
        }
		#endregion
    }
}
